/*
 * Starts the configuration program by running a MainForm until that window closes.
 */
using System;
using System.Windows.Forms;

namespace CoreConfig
{
    /// <summary>
    /// The configuration program's entry point.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must come before any form is created, or it throws.
            Application.SetCompatibleTextRenderingDefault(false);

            Application.Run(new MainForm());
        }
    }
}
