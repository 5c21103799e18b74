/*
 * Reads CCopy.xml on a worker thread and, once per saved file pattern, copies matching files from
 * the source tree into the destination tree, mirroring its subfolders. The constructor creates the
 * thread and the Shown handler starts it. Closing the window by hand aborts the copy, and a
 * failure is reported in a message box.
 */
namespace CCopy
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Xml;
    using System.IO;

    /// <summary>
    /// Window with a marquee bar that copies on a worker thread started once it is shown; the
    /// process exits when that thread finishes.
    /// </summary>
    public class Progress : Form
    {
        private ProgressBar progress_progressBar;
        private System.Threading.Thread thread;
        /// <summary>
        /// The full destination path without a trailing separator, set before any Copy call so that
        /// Copy can skip that folder. For example, "C:\out\" becomes "C:\out", which matches a
        /// subfolder's FullName.
        /// </summary>
        private string destinationPath;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Progress));
            this.progress_progressBar = new ProgressBar();
            this.SuspendLayout();
            this.progress_progressBar.Location = new System.Drawing.Point(12, 12);
            this.progress_progressBar.Name = "progress_progressBar";
            this.progress_progressBar.Size = new System.Drawing.Size(260, 23);
            this.progress_progressBar.Style = ProgressBarStyle.Marquee;
            this.progress_progressBar.TabIndex = 0;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(284, 47);
            base.Controls.Add(this.progress_progressBar);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "Progress";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Kopíruje sa...";
            base.TopMost = true;
            this.ResumeLayout(false);
            base.FormClosing += new FormClosingEventHandler(this.Progress_FormClosing);
            base.Shown += new EventHandler(this.Progress_Shown);
        }

        private IContainer components = null;

        public Progress()
        {
            this.InitializeComponent();
            thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.BeginCopy));
        }

        private void Progress_Shown(object sender, EventArgs e)
        {
            // Started only once the message loop runs, so that the Application.Exit at the end of
            // even a short copy finds this window and closes it.
            thread.Start();
        }

        private void Progress_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user stops the copy. The Application.Exit at the end of
            // BeginCopy closes the window with a different reason, so the finishing thread is not
            // aborted.
            if (e.CloseReason == CloseReason.UserClosing)
                thread.Abort();
        }

        private void BeginCopy()
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(@"CCopy.xml");
                this.destinationPath = Path.GetFullPath(document.SelectSingleNode(@"ccopy/destination").InnerText).TrimEnd(Path.DirectorySeparatorChar);

                // Each file element starts a separate walk of the whole tree, so two patterns mean
                // two passes.
                foreach (XmlNode file in document.SelectSingleNode(@"ccopy/files").ChildNodes)
                {
                    // Boolean.Parse accepts the True or False written by Params in any letter
                    // case. A missing or different value throws, and the error ends up in the
                    // message box.
                    this.Copy(new DirectoryInfo(document.SelectSingleNode(@"ccopy/source").InnerText), new DirectoryInfo(document.SelectSingleNode(@"ccopy/destination").InnerText), file.InnerText, Boolean.Parse(document.SelectSingleNode(@"ccopy/files").Attributes["overwrite"].Value));
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // A topmost owner keeps the error box above the topmost progress window.
                Form form = new Form();
                form.TopMost = true;

                MessageBox.Show(form, ex.Message, @"Chyba", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            Application.Exit();
        }

        /// <summary>
        /// Copies files matching the pattern, then recurses into every subfolder but the
        /// destination, creating each target folder first, even when nothing in it matches.
        /// </summary>
        private void Copy(DirectoryInfo source, DirectoryInfo destination, string pattern, bool overwrite)
        {
            if (!destination.Exists)
            {
                destination.Create();
            }

            // Matches only files directly in this folder; the recursion below handles subfolders.
            FileInfo[] files = source.GetFiles(pattern);

            for (int i = 0; i < files.Length; ++i)
            {
                FileInfo sourceFile = files[i];
                string path = Path.Combine(destination.FullName, sourceFile.Name);

                if (!overwrite && File.Exists(path))
                {
                    // For example, a destination copy written at 10:00 is skipped when the source
                    // is from 09:00 and replaced when it is from 11:00. Equal times are skipped
                    // too.
                    if (File.GetLastWriteTime(path) >= sourceFile.LastWriteTime)
                    {
                        continue;
                    }
                }

                // Overwrites any existing target. This is reached in overwrite mode, when the
                // target is missing, or when the target is older.
                sourceFile.CopyTo(path, true);
            }

            DirectoryInfo[] subfolders = source.GetDirectories();

            for (int i = 0; i < subfolders.Length; ++i)
            {
                DirectoryInfo sourceFolder = subfolders[i];

                // A destination inside the source is not copied into itself.
                if (sourceFolder.FullName == this.destinationPath)
                {
                    continue;
                }

                this.Copy(sourceFolder, new DirectoryInfo(Path.Combine(destination.FullName, sourceFolder.Name)), pattern, overwrite);
            }
        }
    }
}
