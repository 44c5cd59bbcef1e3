/*
 * Starts the desktop application: it hooks two global exception handlers, sets up visual styles
 * and runs the main form until it closes, showing unhandled non-UI-thread exceptions in an error
 * dialog.
 */
using System;
using System.Windows.Forms;
using BusinessLayer;

namespace CoreMain
{
    /// <summary>
    /// 应用程序类。
    /// </summary>
    static class Program
    {
        /// <summary>
        /// 应用程序入口函数
        /// </summary>
        [STAThread]
        static void Main()
        {
            // 全局异常处理
            ThreadExceptionHandler exceptionHandler = new ThreadExceptionHandler();
            Application.ThreadException += exceptionHandler.ApplicationThreadException;
            // UI-thread exceptions go to the handler object above; this handler catches those
            // raised on other threads.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;

            Application.EnableVisualStyles();
            // Must run before any window is created, so it stays ahead of Application.Run.
            Application.SetCompatibleTextRenderingDefault(false);

            Application.Run(new frmCoreMain());
        }

        /// <summary>
        /// 全局异常处理
        /// </summary>
        static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = e.ExceptionObject as Exception;
            // ExceptionObject need not be an Exception; in that case no dialog is shown.
            if (ex != null)
            {
                string msg = "Unhandled Exception:\n\n" + ex.Message + "\n\n" + ex.GetType() + "\n\nStack Trace:\n" + ex.StackTrace;
                MessageBox.Show(msg, "Application Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
