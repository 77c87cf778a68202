using System;
using System.Windows.Forms;

namespace WelneLix
{
    internal static class Program
    {
        /// <summary>
        /// Starts the wizard on a single-threaded apartment, which the file and folder dialogs
        /// need.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainWindow());
        }
    }
}
