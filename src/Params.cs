/*
 * Collects source and destination folders, a copy mode and comma-separated file patterns, and
 * saves them to CCopy.xml for the copier to use on the next start. Both browse buttons share one
 * folder dialog, and saving calls their handlers to prompt for any folder left empty. A successful
 * save closes the form, while a failure is shown in a message box and the form stays open.
 */
namespace CCopy
{
    using System;
    using System.Windows.Forms;
    using System.Xml;

    public class Params : Form
    {
        private Label source_label;
        private TextBox source_textBox;
        private Button source_button;
        private Label destination_label;
        private TextBox destination_textBox;
        private Button destination_button;
        /// <summary>
        /// Shared by both browse buttons, so each handler sets the description before showing the
        /// dialog.
        /// </summary>
        private FolderBrowserDialog folderBrowserDialog;
        private Label method_label;
        private ComboBox method_comboBox;
        private Label files_label;
        private TextBox files_textBox;
        private Label line_label;
        private LinkLabel fenrevia_linkLabel;
        private Button copy_button;
        private Button save_button;
        private System.ComponentModel.IContainer components = null;

        public Params()
        {
            this.InitializeComponent();
            // Starts on the first mode, so saving without touching the list writes overwrite True.
            this.method_comboBox.SelectedIndex = 0;
        }

        private void source_button_Click(object sender, EventArgs e)
        {
            this.folderBrowserDialog.Description = "Vyberte zdrojový adresár";
            if (this.folderBrowserDialog.ShowDialog() == DialogResult.OK)
                this.source_textBox.Text = this.folderBrowserDialog.SelectedPath;
        }

        private void destination_button_Click(object sender, EventArgs e)
        {
            this.folderBrowserDialog.Description = "Vyberte cieľový adresár";
            if (this.folderBrowserDialog.ShowDialog() == DialogResult.OK)
                this.destination_textBox.Text = this.folderBrowserDialog.SelectedPath;
        }

        private void fenrevia_linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(@"http://vendor.example");
        }

        private void save_button_Click(object sender, EventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(this.source_textBox.Text))
                {
                    // Opens the source dialog as if its button had been pressed; that handler does
                    // not use the null sender and arguments.
                    this.source_button_Click(null, null);

                    // Still empty means the dialog was cancelled, so nothing is saved and the form
                    // stays open.
                    if (String.IsNullOrEmpty(this.source_textBox.Text))
                        return;
                }

                if (String.IsNullOrEmpty(this.destination_textBox.Text))
                {
                    this.destination_button_Click(null, null);
                    
                    if (String.IsNullOrEmpty(this.destination_textBox.Text))
                        return;
                }
                
                // Builds a ccopy root holding source, destination and a files element, whose
                // overwrite attribute and file children are what the copier reads.
                XmlDocument document = new XmlDocument();
                XmlNode node = document.CreateXmlDeclaration("1.0", "utf-8", null);
                document.AppendChild(node);
                node = document.CreateElement(@"ccopy");
                document.AppendChild(node);
                node = document.CreateElement(@"source");
                node.InnerText = this.source_textBox.Text;
                document.DocumentElement.AppendChild(node);
                node = document.CreateElement(@"destination");
                node.InnerText = this.destination_textBox.Text;
                document.DocumentElement.AppendChild(node);
                node = document.CreateElement(@"files");
                document.DocumentElement.AppendChild(node);
                XmlAttribute attribute = document.CreateAttribute("overwrite");

                // Index 0 writes True and index 1 writes False. The copier parses this with
                // Boolean.Parse and, on False, copies a file only when the destination copy is
                // older.
                if (this.method_comboBox.SelectedIndex == 0)
                    attribute.InnerText = true.ToString();
                else
                    attribute.InnerText = false.ToString();

                document.DocumentElement["files"].Attributes.Append(attribute);

                // Splits only on commas and then trims each entry: "*.jpg, ,a.exe" gives *.jpg, an
                // empty entry that is skipped, and a.exe, so two file elements are written.
                string[] files = this.files_textBox.Text.Split(',');

                for (int i = 0; i < files.Length; ++i)
                {
                    string file = files[i].Trim();

                    if (!String.IsNullOrEmpty(file))
                    {
                        node = document.CreateElement("file");
                        node.InnerText = file;
                        document.DocumentElement["files"].AppendChild(node);
                    }
                }

                // A relative path, so the file lands in the current directory, where Program looks
                // for it to start copying on the next launch.
                document.Save(@"CCopy.xml");

                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"Chyba", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Params));
            this.source_label = new System.Windows.Forms.Label();
            this.source_textBox = new System.Windows.Forms.TextBox();
            this.source_button = new System.Windows.Forms.Button();
            this.destination_label = new System.Windows.Forms.Label();
            this.destination_textBox = new System.Windows.Forms.TextBox();
            this.destination_button = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.method_label = new System.Windows.Forms.Label();
            this.method_comboBox = new System.Windows.Forms.ComboBox();
            this.files_label = new System.Windows.Forms.Label();
            this.files_textBox = new System.Windows.Forms.TextBox();
            this.line_label = new System.Windows.Forms.Label();
            this.fenrevia_linkLabel = new System.Windows.Forms.LinkLabel();
            this.copy_button = new System.Windows.Forms.Button();
            this.save_button = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.source_label.AutoSize = true;
            this.source_label.Location = new System.Drawing.Point(12, 9);
            this.source_label.Name = "source_label";
            this.source_label.Size = new System.Drawing.Size(250, 13);
            this.source_label.TabIndex = 0;
            this.source_label.Text = "Vyberte adresár, z ktorého budú súbory kopírované";
            this.source_textBox.Location = new System.Drawing.Point(12, 25);
            this.source_textBox.Name = "source_textBox";
            this.source_textBox.Size = new System.Drawing.Size(439, 20);
            this.source_textBox.TabIndex = 1;
            this.source_textBox.TabStop = false;
            this.source_button.Location = new System.Drawing.Point(457, 23);
            this.source_button.Name = "source_button";
            this.source_button.Size = new System.Drawing.Size(75, 23);
            this.source_button.TabIndex = 2;
            this.source_button.Text = "...";
            this.source_button.UseVisualStyleBackColor = true;
            this.source_button.Click += new System.EventHandler(this.source_button_Click);
            this.destination_label.AutoSize = true;
            this.destination_label.Location = new System.Drawing.Point(12, 50);
            this.destination_label.Name = "destination_label";
            this.destination_label.Size = new System.Drawing.Size(257, 13);
            this.destination_label.TabIndex = 3;
            this.destination_label.Text = "Vyberte adresár, do ktorého budú súbory kopírované";
            this.destination_textBox.Location = new System.Drawing.Point(12, 66);
            this.destination_textBox.Name = "destination_textBox";
            this.destination_textBox.Size = new System.Drawing.Size(439, 20);
            this.destination_textBox.TabIndex = 4;
            this.destination_textBox.TabStop = false;
            this.destination_button.Location = new System.Drawing.Point(457, 64);
            this.destination_button.Name = "destination_button";
            this.destination_button.Size = new System.Drawing.Size(75, 23);
            this.destination_button.TabIndex = 5;
            this.destination_button.Text = "...";
            this.destination_button.UseVisualStyleBackColor = true;
            this.destination_button.Click += new System.EventHandler(this.destination_button_Click);
            this.method_label.AutoSize = true;
            this.method_label.Location = new System.Drawing.Point(12, 91);
            this.method_label.Name = "method_label";
            this.method_label.Size = new System.Drawing.Size(140, 13);
            this.method_label.TabIndex = 6;
            this.method_label.Text = "Vyberte spôsob kopírovania";
            this.method_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.method_comboBox.FormattingEnabled = true;
            this.method_comboBox.Items.AddRange(new object[] {
            "Kopírovať a prepísať",
            "Kopírovať a prepísať iba staršie"});
            this.method_comboBox.Location = new System.Drawing.Point(12, 107);
            this.method_comboBox.Name = "method_comboBox";
            this.method_comboBox.Size = new System.Drawing.Size(439, 21);
            this.method_comboBox.TabIndex = 7;
            this.files_label.AutoSize = true;
            this.files_label.Location = new System.Drawing.Point(12, 133);
            this.files_label.Name = "files_label";
            this.files_label.Size = new System.Drawing.Size(329, 13);
            this.files_label.TabIndex = 8;
            this.files_label.Text = "Zadajte názvy súborov, ktoré sa budú kopírovať ( priklad.exe, *.jpg )";
            this.files_textBox.Location = new System.Drawing.Point(12, 149);
            this.files_textBox.Multiline = true;
            this.files_textBox.Name = "files_textBox";
            this.files_textBox.Size = new System.Drawing.Size(520, 69);
            this.files_textBox.TabIndex = 9;
            this.files_textBox.Text = "*.*";
            this.line_label.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.line_label.Location = new System.Drawing.Point(12, 222);
            this.line_label.Name = "line_label";
            this.line_label.Size = new System.Drawing.Size(520, 2);
            this.line_label.TabIndex = 10;
            this.fenrevia_linkLabel.AutoSize = true;
            this.fenrevia_linkLabel.Location = new System.Drawing.Point(12, 232);
            this.fenrevia_linkLabel.Name = "fenrevia_linkLabel";
            this.fenrevia_linkLabel.Size = new System.Drawing.Size(72, 13);
            this.fenrevia_linkLabel.TabIndex = 11;
            this.fenrevia_linkLabel.TabStop = true;
            this.fenrevia_linkLabel.Text = "www.vendor.example";
            this.fenrevia_linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.fenrevia_linkLabel_LinkClicked);
            this.copy_button.Enabled = false;
            this.copy_button.Location = new System.Drawing.Point(376, 227);
            this.copy_button.Name = "copy_button";
            this.copy_button.Size = new System.Drawing.Size(75, 23);
            this.copy_button.TabIndex = 12;
            this.copy_button.Text = "Kopírovať";
            this.copy_button.UseVisualStyleBackColor = true;
            this.save_button.Location = new System.Drawing.Point(457, 227);
            this.save_button.Name = "save_button";
            this.save_button.Size = new System.Drawing.Size(75, 23);
            this.save_button.TabIndex = 13;
            this.save_button.Text = "Uložiť";
            this.save_button.UseVisualStyleBackColor = true;
            this.save_button.Click += new System.EventHandler(this.save_button_Click);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(544, 262);
            base.Controls.Add(this.save_button);
            base.Controls.Add(this.copy_button);
            base.Controls.Add(this.fenrevia_linkLabel);
            base.Controls.Add(this.line_label);
            base.Controls.Add(this.files_textBox);
            base.Controls.Add(this.files_label);
            base.Controls.Add(this.method_comboBox);
            base.Controls.Add(this.method_label);
            base.Controls.Add(this.destination_button);
            base.Controls.Add(this.destination_textBox);
            base.Controls.Add(this.destination_label);
            base.Controls.Add(this.source_button);
            base.Controls.Add(this.source_textBox);
            base.Controls.Add(this.source_label);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            base.MaximizeBox = false;
            base.Name = "Params";
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Parametre";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
