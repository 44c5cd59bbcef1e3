using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using BusinessLayer;
using CoreMain.Properties;

namespace SplashScreenSpace
{
    /// <summary>
    /// The start-up window with a status line. ShowSplashScreen runs the window's message loop on
    /// the thread that calls it; UdpateStatusText and CloseSplashScreen may be called from any
    /// thread, before, while or after the window is shown. Nothing is shown when the program was
    /// started with /DisableSplash.
    /// </summary>
    public static class SplashScreen
    {
        private static readonly object syncObj = new object();
        private static Form splashForm;
        private static Label lblStatus;
        private static bool closeRequested;
        private static string statusText = string.Empty;
        private static readonly System.Threading.ManualResetEvent closed = new System.Threading.ManualResetEvent(false);

        public static void ShowSplashScreen()
        {
            foreach (string arg in Environment.GetCommandLineArgs())
                if (arg.StartsWith(Utils.ARGUMENT_DISABLE_SPLASH, true, CultureInfo.InvariantCulture))
                    return;

            Form form;
            lock (syncObj)
            {
                if (closeRequested)
                    return;
                form = new Form
                {
                    FormBorderStyle = FormBorderStyle.None,
                    StartPosition = FormStartPosition.CenterScreen,
                    ClientSize = new Size(400, 120),
                    BackColor = Color.White,
                    ShowInTaskbar = false,
                    TopMost = true,
                    Text = Resources.AppName
                };
                var lblTitle = new Label
                {
                    Text = Resources.AppName,
                    Font = new Font(FontFamily.GenericSansSerif, 16f, FontStyle.Bold),
                    Location = new Point(20, 25),
                    AutoSize = true
                };
                lblStatus = new Label { Text = statusText, Location = new Point(20, 80), Size = new Size(360, 20) };
                form.Controls.Add(lblTitle);
                form.Controls.Add(lblStatus);
                splashForm = form;
            }
            Application.Run(form);
            lock (syncObj)
            {
                splashForm = null;
                lblStatus = null;
            }
            closed.Set();
        }

        public static void UdpateStatusText(string text)
        {
            lock (syncObj)
            {
                statusText = text;
                if (splashForm != null && splashForm.IsHandleCreated)
                    splashForm.BeginInvoke(new MethodInvoker(delegate { if (lblStatus != null) lblStatus.Text = text; }));
            }
        }

        /// <summary>
        /// Closes the window and waits (at most two seconds) until its thread is done with it, so
        /// that no two threads draw at the same time afterwards.
        /// </summary>
        public static void CloseSplashScreen()
        {
            lock (syncObj)
            {
                closeRequested = true;
                if (splashForm == null)
                    return;
                Form form = splashForm;
                if (form.IsHandleCreated)
                    form.BeginInvoke(new MethodInvoker(form.Close));
                else
                    form.Load += delegate { form.Close(); };
            }
            closed.WaitOne(2000);
        }
    }
}
