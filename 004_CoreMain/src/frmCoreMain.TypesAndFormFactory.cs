/*
 * Adds shared application-exit flags, a parameter holder for controllers and a set of event
 * delegate types to the main MDI form, and supplies a factory that opens child forms by name.
 * FormFactory.ShowForms first looks among the parent's open MDI children for a form whose Name
 * matches, and brings it forward. Only when none matches does it ask ShowUserControl to build one
 * by reflection from a type in the CoreMain namespace, then attaches the new form to the parent,
 * fills the client area and lists it in the status bar.
 */
#region Using directives

using CoreMain.Controls;
using CoreMain.InterfaceDefinitions;
using System;
using System.Windows.Forms;

#endregion Using directives

namespace CoreMain
{
    public partial class frmCoreMain : SHForms
    {
        #region Static Data and Properties

        public static bool BApplicationExit = false;
        public static bool BAlreadyAskedForExit = false;

        #endregion Static Data and Properties

        #region Nested Types

        /// <summary>
        /// Bundles a controller with its two strings; the setters are private and only the
        /// constructor assigns them, so an instance does not change after creation.
        /// </summary>
        internal class ControllerInitParams
        {
            internal ControllerInitParams(IController controller, string initData, string additionalData)
            {
                Controller = controller;
                InitData = initData;
                AdditionalData = additionalData;
            }

            public IController Controller { get; private set; }

            public string InitData { get; private set; }

            public string AdditionalData { get; private set; }
        }

        #endregion Nested Types

        #region Delegates

        public delegate void DelAbortQueueEvent(object sender, EventArgs e);

        public delegate void DelAddSamplesEventInRuntable(object sender, EventArgs e);

        public delegate void DelCopyMethodFromProjectEvent(object sender, EventArgs e);
        public delegate void DelCreateNewProjectEvent(object sender, EventArgs e);

        public delegate void DelDeleteEventRunTable(object sender, EventArgs e);

        public delegate void DelDeleteProjectEvent(object sender, EventArgs e);

        /// <summary>
        /// Unlike most delegates here, this one passes a device GUID string instead of EventArgs.
        /// </summary>
        public delegate void DelDeviceRunTableEvent(object sender, string devGuid);

        public delegate void DelDownEventQueue(object sender, EventArgs e);

        public delegate void DelEditEventRunTable(object sender, EventArgs e);

        public delegate void DelEditProjectEvent(object sender, EventArgs e);

        public delegate void DelExportRunTableEvent(object sender, EventArgs e);

        public delegate void DelImportRunTableEvent(object sender, EventArgs e);

        public delegate void DelOpenProjectEvent(object sender, EventArgs e);

        public delegate void DelOpenResultFile(object sender, EventArgs e);

        public delegate void DelOpenRuntable(object sender, EventArgs e);

        public delegate void DelPasteMethodToProjectEvent(object sender, EventArgs e);

        public delegate void DelPauseQueueEvent(object sender, EventArgs e);

        public delegate void DelPreviewRunTableEvent(object sender, EventArgs e);

        public delegate void DelPrintRunTable(object sender, EventArgs e);

        /// <summary>
        /// Carries TreeViewEventArgs rather than EventArgs, so handlers see the tree node that was
        /// selected.
        /// </summary>
        public delegate void DelProjectAfterClick(Object sender, TreeViewEventArgs e);

        /// <summary>
        /// This Event is for mouse click on a Project Node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void DelProjectnodeMouseClick(object sender, TreeNodeMouseClickEventArgs e);

        public delegate void DelSaveAsEventRunTable(object sender, EventArgs e);

        public delegate void DelSaveAsProjectEvent(object sender, EventArgs e);

        public delegate void DelSaveEventRunTable(object sender, EventArgs e);

        public delegate void DelSelectVialEvent(object sender, EventArgs e);

        public delegate void DelStartQueueEvent(object sender, EventArgs e);

        public delegate void DelStopQueueEvent(object sender, EventArgs e);

        public delegate void DelSubmitRuntable(object sender, EventArgs e);

        public delegate void DelThreadStartEvent(object sender, EventArgs e);

        public delegate void DelUpEventQueue(object sender, EventArgs e);

        #endregion Delegates
    }

    public class FormFactory
    {
        /// <summary>
        /// Static initializer, so the resource value is read once when the type is first used and
        /// PrjName then returns that stored value.
        /// </summary>
        static string PROJ_NAME = CoreMain.Properties.Resources.AppName;
        public static string PrjName
        {
            get
            {
                return PROJ_NAME;
            }
        }
        public static SHForms ShowForms(string strFormName, frmCoreMain mdiParent)
        {
            System.Windows.Forms.Form[] controlsList = mdiParent.MdiChildren;
            foreach (System.Windows.Forms.Form child in controlsList)
            {
                // The match ignores case, so a request for "FRMABC" reuses an open child named
                // "frmAbc", whereas creating a new form goes by the exact type name.
                if (string.Compare(child.Name, strFormName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    child.Visible = true;
                    // A minimized child is restored before focusing; otherwise it would stay
                    // collapsed although Visible is true.
                    if (child.WindowState == FormWindowState.Minimized) child.WindowState = FormWindowState.Normal;
                    child.Focus();
                    return (SHForms)child;
                }
            }
            SHForms oSHForms = ShowUserControl(strFormName);
            // The main form comes back as the shared instance rather than a new child, so it is
            // only shown and focused and never made an MDI child.
            if (object.ReferenceEquals(oSHForms, mdiParent))
            {
                oSHForms.Show();
                oSHForms.Focus();
                return oSHForms;
            }
            // A null result, from an unknown type or a form with an empty Name, skips setup and is
            // passed back to the caller as null.
            if (oSHForms != null)
            {
                oSHForms.MdiParent = mdiParent;
                oSHForms.Dock = DockStyle.Fill;
                oSHForms.Show();
                mdiParent.AddInStatusBar(oSHForms.Name, oSHForms.Text);
                // Forces Normal state after Show so the docked child fills the parent instead of
                // opening maximized or minimized.
                if (oSHForms.WindowState != FormWindowState.Normal) oSHForms.WindowState = FormWindowState.Normal;
            }
            return oSHForms;
        }
        public static SHForms ShowUserControl(string strUserControlName)
        {
            // The calling assembly is the one whose types are searched; called from ShowForms,
            // that is the assembly holding this code.
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetCallingAssembly();
            string fullFormName = "CoreMain." + strUserControlName;
            // The main form is special-cased to its single Instance instead of being constructed
            // again.
            if (strUserControlName == "frmCoreMain") return frmCoreMain.Instance;
            // Assembly.CreateInstance returns null when no type has this exact name; a type that
            // is not an SHForms makes the cast throw.
            SHForms form = (SHForms)asm.CreateInstance(fullFormName);
            // A created form without a Name is rejected, since ShowForms relies on Name to find
            // the form again and to label it in the status bar.
            if (form != null && string.IsNullOrEmpty(form.Name)) return null;
            return form;
        }
    }
}
