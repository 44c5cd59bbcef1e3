using System;
using System.Reflection;
using CoreConfig.Properties;
using System.Windows.Forms;
using CoreConfig.Controls;

namespace CoreConfig
{
    /// <summary>
    /// A factory class that instantiates a form instance
    /// whose form name is unknown during compile time and whose assembly is the calling assembly
    /// </summary>
    public class FormFactory
    {
        public static string PrjName = Resources.AppName;
        public static SHForms ShowForms(string strFormName, MainForm theMDIParent)
        {
            // Name matching ignores case, so an open screen is reused instead of opening a second
            // copy.
            foreach (Form mdiForm in theMDIParent.MdiChildren)
            {
                if (string.Compare(mdiForm.Name, strFormName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Throws InvalidCastException if a child with that name is not an SHForms.
                    return (SHForms)mdiForm;
                }
            }

            SHForms newForm = ShowUserControl(strFormName);
            if (newForm != null)
            {
                newForm.MdiParent = theMDIParent;
                newForm.Dock = DockStyle.Fill;
                newForm.Show();

				// clear the text of the form.  The default text is derived from the name of the UserControl
	            newForm.Text = string.Empty;
	            
				// Status bar entry is added after the text is cleared, so it receives the empty
				// text.
				theMDIParent.AddInStatusBar(newForm.Name, newForm.Text);

	            if(newForm.WindowState != FormWindowState.Normal)
					newForm.WindowState = FormWindowState.Normal;
            }
            return newForm;
        }

        public static SHForms ShowUserControl(string strUserControlName)
        {
            //instrospection is done inside this method
            Assembly asm = Assembly.GetCallingAssembly();

            // Only types in the CoreConfig namespace can be created; an unknown name gives null,
            // and the caller then shows nothing.
            string strFullUserControlName = "CoreConfig." + strUserControlName;
            SHForms SHForm = (SHForms)asm.CreateInstance(strFullUserControlName);
            return SHForm;
        }
    }
}
