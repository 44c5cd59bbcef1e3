using System.Threading;
using System.Windows.Forms;

namespace BusinessLayer
{
    /// <summary>
    /// Handles exceptions that reach the UI thread's message loop: logs them and tells the user.
    /// </summary>
    public class ThreadExceptionHandler
    {
        public void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ErrorLog.WriteErrorToFile(e.Exception);
            MessageBox.Show(e.Exception.Message, "Application Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
