using System.Windows.Forms;
using C1.Win.C1Command;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using C1.Win.C1List;
using C1.Win.C1Ribbon;

namespace CustomUIControls
{
    /// <summary>
    /// Base of the programs' forms (their Controls.SHForms classes) and of the dialogs built on it.
    /// </summary>
    public class SHForms : C1RibbonForm
    {
    }

    /// <summary>
    /// The suite's push button.
    /// </summary>
    public class SHButton : C1Button
    {
    }

    /// <summary>
    /// The suite's label.
    /// </summary>
    public class SHLabel : C1Label
    {
    }

    /// <summary>
    /// The suite's panel.
    /// </summary>
    public class SHPanel : Panel
    {
    }

    /// <summary>
    /// The suite's text box.
    /// </summary>
    public class SHTextBox : C1TextBox
    {
    }

    /// <summary>
    /// The suite's drop-down list.
    /// </summary>
    public class SHComboBox : C1Combo
    {
    }

    /// <summary>
    /// The suite's list box.
    /// </summary>
    public class SHListBox : C1List
    {
    }

    /// <summary>
    /// The suite's grid.
    /// </summary>
    public class SHFlexGrid : C1FlexGrid
    {
    }

    /// <summary>
    /// The suite's docking tab.
    /// </summary>
    public class SHDockingTab : C1DockingTab
    {
    }

    /// <summary>
    /// The suite's tree view.
    /// </summary>
    public class SHTreeView : TreeView
    {
    }
}

namespace CustomUIControls.Dataflex
{
    /// <summary>
    /// Holds this namespace, which callers name in a using directive only.
    /// </summary>
    public static class DataflexNamespace
    {
    }
}

namespace CustomUIControls.FlexInDialogs
{
    /// <summary>
    /// Holds this namespace, which callers name in a using directive only.
    /// </summary>
    public static class FlexInDialogsNamespace
    {
    }
}
