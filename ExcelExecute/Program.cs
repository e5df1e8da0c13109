using System;
using System.Windows.Forms;

namespace ExcelExecute
{
    internal static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // All the work runs in the Form1 constructor, so showing the form and exiting ends the
            // process without a message loop.
            var form = new Form1();
            form.Show();
            Application.Exit();
        }
    }
}
