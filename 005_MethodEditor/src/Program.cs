using System;
using System.Windows.Forms;

namespace MethodEditor
{
    /// <summary>
    /// The method editor's entry point. MethodEditorMain reads the command line itself
    /// (a method file as the first argument, /sc: and /proj: anywhere).
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Application.Run(new MethodEditorMain());
        }
    }
}
