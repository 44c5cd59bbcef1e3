/*
 * Opens named MDI child windows inside the main editor window. A request first reuses and focuses
 * any open child whose Name matches. Otherwise a form is created by reflection from a type named
 * after it in the MethodEditor namespace, given a status bar entry, then docked and shown.
 * Exceptions are rethrown to the caller.
 */
namespace MethodEditor
{
    using BusinessLayer;
    using MethodEditor.Controls;
    using MethodEditor.Properties;
    using System;
    using System.Reflection;
    using System.Windows.Forms;

    public class FormFactory
    {
        public static string CurrentProject
        {
            get
            {
                try
                {
                    // Read from the application config on every get, so nothing is cached here.
                    string appConfig = GeneralFunctions.GetAppConfig("CurrentProject");
                    return appConfig;

                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns null when no type matches the name, because ShowUserControl then returns null
        /// and the showing steps are skipped.
        /// </summary>
        public static SHForms ShowForms(string strFormName, MethodEditorMain MDIParent)
        {

            SHForms frm = null;
            try
            {
                foreach (Form child in MDIParent.MdiChildren)
                {
                    if (child.Name == strFormName)
                    {
                        frm = (SHForms)child;
                        frm.Focus();
                        return frm;
                    }
                }

                frm = FormFactory.ShowUserControl(strFormName);
                if (frm != null)
                {
                    if (MDIParent.ActiveMdiChild != null)
                    {
                        if (MDIParent.ActiveMdiChild.Name != strFormName)
                        {

                            // Passing true searches nested controls as well. On a match, the newly
                            // created instance is returned without being parented or shown.
                            if (MDIParent.Controls.Find(strFormName, true).Length > 0)
                                return frm;//Do not initialize new forms but show firtst form
                            else
                                MDIParent.AddInstatusBar(frm.Name, frm.Text);//Form loaded and not exist in controls collections, create tool baar
                        }
                        else
                        {
                            MDIParent.ActiveMdiChild.Focus();
                            return (SHForms)MDIParent.ActiveMdiChild;
                        }
                    }
                    else
                    {
                        // With no active child, the new form always gets a status bar entry.
                        MDIParent.AddInstatusBar(frm.Name, frm.Text);
                    }
                    frm.MdiParent = MDIParent;
                    frm.Dock = DockStyle.Fill;
                    frm.Show();
                    // The status bar entry above received the form's title before it is cleared
                    // here.
                    frm.Text = "";
                    frm.WindowState = FormWindowState.Normal;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return frm;
        }

        public static SHForms ShowUserControl(string strUserControlName)
        {

            SHForms ucCtrl = null;
            string Extn = string.Empty;
            Assembly asmCallingassembly = null;
            AssemblyName asmAssemblyName = null;
            string entry = "";
            try
            {
                // The instance comes from the assembly of the method that called ShowUserControl.
                // For example, "Foo" resolves to type "MethodEditor.Foo".
                asmCallingassembly = Assembly.GetCallingAssembly();
                asmAssemblyName = asmCallingassembly.GetName();
                entry = "MethodEditor." + strUserControlName;//Always Select Primary Dll/Assembly
                // CreateInstance yields null when the type is not found; a type that is not
                // SHForms makes the cast throw.
                ucCtrl = (SHForms)asmCallingassembly.CreateInstance(entry);             

            }
            catch (Exception)
            {             
                throw;
            }
            return ucCtrl;
        }

        public static string PrjName = Resources.AppName;
        private static string mCurrentProject = string.Empty;


    }
}
