/*
 * Starts in copy mode when CCopy.xml exists in the current directory, and otherwise opens the
 * settings form that writes it.
 */
namespace CCopy
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (File.Exists(@"CCopy.xml"))
                Application.Run(new Progress());
            else
                Application.Run(new Params());
        }
    }
}
