/*
 * Tests drive the settings form and the copy window through their controls and the CCopy.xml file
 * they share. The save test fills in the form, clicks save and reads the XML back. The copy tests
 * build dated files under "in" and "out", write CCopy.xml directly and run the copy window to
 * completion before checking the destination.
 */
namespace CCopy.Tests
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using NUnit.Framework;

    /// <summary>
    /// Each test runs in a fresh working folder, since CCopy.xml is a relative path.
    /// </summary>
    [TestFixture]
    public class JobTests
    {
        private string folder;
        private string previous;

        [SetUp]
        public void SetUp()
        {
            // Saved so TearDown can step out of the temporary folder before deleting it.
            this.previous = Directory.GetCurrentDirectory();
            // A random name keeps test runs from sharing a folder.
            this.folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(this.folder);
            Directory.SetCurrentDirectory(this.folder);
        }

        [TearDown]
        public void TearDown()
        {
            // Restored first, since Windows will not delete a folder that is a process's current
            // directory.
            Directory.SetCurrentDirectory(this.previous);
            Directory.Delete(this.folder, true);
        }

        [Test]
        public void SaveWritesSettingsAndCloses()
        {
            Params form = new Params();
            // Showing the form makes its buttons selectable, which PerformClick requires before it
            // raises Click.
            form.Show();
            form.Controls["source_textBox"].Text = "in";
            form.Controls["destination_textBox"].Text = "out";
            ((ComboBox)form.Controls["method_comboBox"]).SelectedIndex = 1;
            // The blank entry between the commas must be dropped and the spaces trimmed, leaving
            // the two file nodes checked below.
            form.Controls["files_textBox"].Text = "a.exe, ,*.jpg";

            ((Button)form.Controls["save_button"]).PerformClick();

            XmlDocument document = new XmlDocument();
            document.Load("CCopy.xml");
            Assert.AreEqual("in", document.SelectSingleNode("ccopy/source").InnerText);
            Assert.AreEqual("out", document.SelectSingleNode("ccopy/destination").InnerText);
            // Index 1 of the method list must save overwrite as False.
            Assert.AreEqual("False", document.SelectSingleNode("ccopy/files/@overwrite").Value);
            XmlNodeList files = document.SelectNodes("ccopy/files/file");
            Assert.AreEqual(2, files.Count);
            Assert.AreEqual("a.exe", files[0].InnerText);
            Assert.AreEqual("*.jpg", files[1].InnerText);
            // Saving also closes and disposes the form.
            Assert.IsTrue(form.IsDisposed);
        }

        [Test]
        public void CopyTakesEachPatternThroughTheTreeAndKeepsNewerTargets()
        {
            // Source files are two hours old; out/sub/kept.jpg is newer (one hour) and
            // out/sub/old.jpg is older (three hours).
            this.Write("in/a.exe", -2);
            this.Write("in/skip.txt", -2);
            this.Write("in/sub/b.jpg", -2);
            this.Write("in/sub/kept.jpg", -2);
            this.Write("in/sub/old.jpg", -2);
            // An empty folder must still be recreated under the destination.
            Directory.CreateDirectory("in/empty");
            this.Write("out/sub/kept.jpg", -1);
            this.Write("out/sub/old.jpg", -3);
            this.Settings(false, "out");

            // Application.Run blocks until the Progress window closes, so the asserts see the
            // finished copy.
            Application.Run(new Progress());

            Assert.IsTrue(File.Exists("out/a.exe"));
            Assert.IsTrue(File.Exists("out/sub/b.jpg"));
            Assert.IsTrue(Directory.Exists("out/empty"));
            Assert.IsFalse(File.Exists("out/skip.txt"));
            // Without overwrite, the newer target keeps its own text.
            Assert.AreEqual("out/sub/kept.jpg", File.ReadAllText("out/sub/kept.jpg"));
            Assert.AreEqual("in/sub/old.jpg", File.ReadAllText("out/sub/old.jpg"));
        }

        [Test]
        public void CopyWithOverwriteReplacesNewerTargets()
        {
            this.Write("in/a.exe", -2);
            // The target is newer, yet overwrite set to true must still replace it.
            this.Write("out/a.exe", -1);
            this.Settings(true, "out");

            Application.Run(new Progress());

            Assert.AreEqual("in/a.exe", File.ReadAllText("out/a.exe"));
        }

        [Test]
        public void CopyLeavesOutADestinationInsideTheSource()
        {
            this.Write("in/sub/b.jpg", -2);
            this.Settings(true, "in/out");

            Application.Run(new Progress());

            Assert.IsTrue(File.Exists("in/out/sub/b.jpg"));
            // The destination lies inside the source, so it must not be copied into itself.
            Assert.IsFalse(Directory.Exists("in/out/out"));
        }

        /// <summary>
        /// Writes a file holding its own path, dated the given number of hours ago.
        /// </summary>
        private void Write(string path, int hours)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, path);
            // Negative hours date the file in the past.
            File.SetLastWriteTime(path, DateTime.Now.AddHours(hours));
        }

        private void Settings(bool overwrite, string destination)
        {
            // Concatenating the bool writes True or False, the same form the save test reads back.
            File.WriteAllText("CCopy.xml", "<ccopy><source>in</source><destination>" + destination + "</destination><files overwrite=\"" + overwrite + "\"><file>a.exe</file><file>*.jpg</file></files></ccopy>");
        }
    }
}
