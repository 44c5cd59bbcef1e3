/*
 * Shows a plate or card-rack layout read from an XML plate definition, lets the user assign
 * runtable samples to its wells, and writes the chosen positions back into the runtable grid. On
 * Load, GetPlateDefintionXml matches a definition file to the plate type. CalculatePlateDimensions
 * then scales the vial table to the screen, and GenerateVials turns each well into a vial control
 * whose context menu lists sample numbers. Checking a menu item runs SelectDeselectVial, which
 * records the sample row and its position string in the static theSelectedList hashtable; the
 * sample is then removed from every other vial's menu. Apply copies theSelectedList into the grid
 * columns and clears rows that have no entry, while in intermediate mode the menus are disabled
 * and Ok only closes with DialogResult.OK. The normal mode stores "plate:well" values, and the
 * DBSA mode stores rack:card:spot ids and draws extra rack and card labels.
 */
using BusinessLayer;

using C1.Win.C1List;

using CoreMain.Controls;
using CoreMain.InterfaceDefinitions;

using CustomUIControls;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using DialogResult = System.Windows.Forms.DialogResult;

namespace CoreMain
{
    /// <summary>
    /// Dialog to select the sample positions on a plate for the runtable samples.
    /// </summary>
    public class frmVialPositionDialog : Controls.SHForms
    {
        #region Declarations
        #region Public
        /// <summary>
        /// Wraps iSelectedPlateNo. ButApplyClick resets it to 1 before writing the grid, so a value
        /// set by the caller does not survive an Apply.
        /// </summary>
        public int PlateNo 
        { 
            get 
            {
                return iSelectedPlateNo;
            } 
            set 
            {
                iSelectedPlateNo = value;
            } 
        }
        /// <summary>
        /// Switches the dialog between its two modes. It picks the context-menu builder, the value
        /// stored per sample (bare well id or "plate:well id"), the grid columns Apply writes, the
        /// rack and card labels GenerateVials draws, and the card animation. BeforeShow also uses
        /// it to hide the plate-position combo.
        /// </summary>
        public bool IsForDBSA
        {
            get;
            set;
        }
        /// <summary>
        /// Write-only and must be set before Load. Load shows it in lblPlateType and splits it on
        /// spaces to find the plate definition file, so a value without a space finds no file and
        /// the dialog cancels itself.
        /// </summary>
        public string PlateType { set { strPlateType = value; } }
        /// <summary>
        /// Load resets this to false. Every SelectDeselectVial call that finds its vial control
        /// sets it to true, even when a later click undoes the selection.
        /// </summary>
        public bool IsModified { get { return isModified; } }
        #endregion

        #region Private
        /// <summary>
        /// next free sample number
        /// </summary>
        private int iSampleNumber = 1;

        /// <summary>
        /// plate number
        /// </summary>
        private int iSelectedPlateNo;

        /// <summary>
        /// plate type
        /// </summary>
        private string strPlateType = String.Empty;

        /// <summary>
        /// pixels per column/row when the plate is fitted to the screen
        /// </summary>
        private double bestFitPixelsPerColRow;

        /// <summary>
        /// scaled width of the wells area
        /// </summary>
        private double actualScreenWidth;

        /// <summary>
        /// scaled height of the wells area
        /// </summary>
        private double actualScreenHeight;

        /// <summary>
        /// distance between wells
        /// </summary>
        private double actualPixelsPerColRow;

        /// <summary>
        /// Third table of the plate definition XML, with one row per well and the columns id, x, y,
        /// shape and either d or dx/dy. GenerateVials adds the vial controls in this row order
        /// before any label, which lets ResetSelectedSamplePositions address them by row index.
        /// </summary>
        private System.Data.DataTable dtVialPostions;

        /// <summary>
        /// get the primary screen height
        /// </summary>
        private double dScreenHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 20;
        
        /// <summary>
        /// excludes taskbar from primary monitor
        /// </summary>
        private readonly double dScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - 20;

        /// <summary>
        /// Get the row count, col count
        /// </summary>
        private int iRows;
        /// <summary>
        /// Set in GenerateVialsBasedOnDimension: iCols is the number of wells that share the first
        /// row's y value, and iRows is the total row count divided by it (integer division).
        /// </summary>
        private int iCols;

        //Compares available space (on monitor) to actual height and width of the plate.
        //Further scales to maximize the plate.
        private double actualScalingFactor;

        //Compares available space (on monitor) to pixels between vials
        //Further scales to maximize the plate.
        private double bestFitScalingFactor;

        /// <summary>
        /// Read through IsModified so the caller can tell whether the user touched any assignment
        /// in this session.
        /// </summary>
        private bool isModified = false;

        /// <summary>
        /// When true, vial clicks are ignored, every context-menu item is disabled, and Ok takes
        /// the place of Apply, so the dialog only displays the existing assignments.
        /// </summary>
        private bool isIntermediateScreen;

        /// <summary>
        /// DBSA label positions collected while the vials are generated. They are turned into Label
        /// controls only after every vial has been added, so the labels sit above the vials.
        /// </summary>
        List<PositionStorage> spotPosInfo;

        /// <summary>
        /// For showing cards and racks on screen.
        /// </summary>
        frmCardAni frmAnimation = null;
        #endregion

        /// <summary>
        /// color of the holder
        /// </summary>
        private Color trayBackColor;

        /// <summary>
        /// selected runtable grid
        /// </summary>
        private C1.Win.C1FlexGrid.C1FlexGrid theRuntableGrid;
        #region Properties

        /// <summary>
        /// For setting and reading selected runtable grid.
        /// </summary>
        public C1.Win.C1FlexGrid.C1FlexGrid RuntableGrid
        {
            // Every loop over this grid runs from row 1 to Rows.Count - 2 and uses the grid row
            // index as the sample number and as the key in theSelectedList. For example, a grid
            // with 12 rows gives samples 1 to 10.
            get
            {
                return theRuntableGrid;
            }
            set
            {
                theRuntableGrid = value;
            }
        }
        /// <summary>
        /// Selected vials
        /// </summary>
        public Hashtable SelectedVials
        {
            get
            {
                // Returns the static hashtable itself, so the caller sees the dialog's changes
                // directly and there is no separate result to copy back.
                return theSelectedList;
            }
            // theSelectedList is static, so this setter replaces the selection seen by every
            // instance of the dialog, not only this one.
            set
            {
                theSelectedList = value;
            }
        }
        /// <summary>
        /// Property to handle intermediate screen (Dispense/Aspiration/Dilution).
        /// </summary>
        public bool IsIntermediateScreen
        {
            get
            {
                return isIntermediateScreen;
            }
            // Must be set before Load, because the button layout and the Enabled state of every
            // menu item are fixed while the plate is generated.
            set
            {
                isIntermediateScreen = value;
            }
        }

        /// <summary>
        /// Runtable info
        /// </summary>
        public IRunTableInfo theIRunTableInfo = null;
        #endregion

        /// <summary>
        /// Handler to store selected vials in the form.
        ///                          Key                            Value
        /// normal mode without link   (IntegerSource Row No),   "Plate position:Sample position"
        /// DBSA without link          (IntegerSource Row No),   Sample position
        /// </summary>
        private static Hashtable theSelectedList;

        /// <summary>
        /// List to store deleted sample numbers
        /// </summary>
        private List<int> theDeletedNumberList;

        #endregion
        /// <summary>
        /// Direct user32 entry point. GenerateVials reaches it only through the wrapper below,
        /// which turns a missing library into a false result.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "LockWindowUpdate")]
        private static extern bool NativeLockWindowUpdate(IntPtr hWndLock);

        // Without user32 (Mono on Linux) the window is drawn unlocked.
        public static bool LockWindowUpdate(IntPtr hWndLock)
        {
            // GenerateVials ignores the returned value, so a failed lock does not stop the vials
            // from being built.
            try { return NativeLockWindowUpdate(hWndLock); }
            catch (DllNotFoundException) { return false; }
            catch (EntryPointNotFoundException) { return false; }
        }
        #region Public methods
        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// Initialize all variables and components
        /// </remarks>
        public frmVialPositionDialog()
        {
            // The designer code creates the bottom bar, the labels and the buttons but not
            // panVialPosition. That panel is built in GenerateVials while Load runs.
            InitializeComponent();
        }
        #endregion Public methods

        #region Events
        /// <summary>
        /// form closed event used for terminating animation form
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event argument</param>     
        private void FrmVialPositionDialogFormClosed(object sender, FormClosedEventArgs e)
        {
            // The animation window exists only in DBSA mode and is opened in Load with this dialog
            // as owner. It is closed from both FormClosing and FormClosed.
            if (frmAnimation != null) frmAnimation.Close();
        }

        /// <summary>
        /// form closing event to closing the animation form
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event argument</param>
        private void FrmVialPositionDialogFormClosing(object sender, FormClosingEventArgs e)
        {
            if (frmAnimation != null) frmAnimation.Close();
        }

        #region Form
        /// <summary>
        /// Setting the vial rack from the xml data definition,based on the plate data given.
        /// Scaling and placing the vials on the screen.
        /// Proper error handling and instant help added.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event argument</param>        
        private void FrmVialPositionDialogLoad(object sender, EventArgs e)
        {
            try
            {
                // Starts every session as unmodified, so IsModified reports only the clicks made
                // in this showing of the dialog.
                isModified = false;
                // Reserves room for the bottom button bar plus a margin, because
                // CalculatePlateDimensions clamps the scaled plate height to dScreenHeight and the
                // bar is added below the wells.
                dScreenHeight = dScreenHeight - panBottom.Height - 20;
                Cursor.Current = Cursors.WaitCursor;
                // Later steps read theRuntableGrid.Rows to build menus and count samples, so a
                // missing grid is replaced by an empty one instead of being left null.
                if (theRuntableGrid == null)
                {
                    theRuntableGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
                }
                //Assigning PlateType & PlateNo
                PlateNo = iSelectedPlateNo;
                PlateType = strPlateType;
                lblPlateType.Text = strPlateType;
                
                lblPlateType.BringToFront();
                lblPlateTypeName.BringToFront();

                // The combo is made visible in both modes here. BeforeShow hides it again for
                // DBSA, where plate positions are not used.
                lblPlateposition.Visible = true;
                cbxPlateposition.Visible = true;
                cbxPlateposition.DisplayMember = "PlateNo";
                cbxPlateposition.ValueMember = "PlateNo";
                cbxPlateposition.DropDownStyle = ComboBoxStyle.DropDownList;
                // DisplayMember and ValueMember are set before DataSource so the items show the
                // PlateNo column. GetPlatePositions returns null when no runtable info was given,
                // and the combo then stays empty.
                cbxPlateposition.DataSource = GetPlatePositions();

                // Showing the plate
                bool isPlateLoaded = GetPlateDefintionXml(strPlateType);

                Cursor.Current = Cursors.Default;
                // Without a definition there is nothing to show, so the dialog returns Cancel and
                // closes before BeforeShow runs.
                if (!isPlateLoaded)
                {
                    SHMessageBox.Show("Plate definition not available for the selected plate type.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Hand);
                    DialogResult = DialogResult.Cancel;
                    Close();
                    return;
                }
                // In intermediate mode Ok takes over Apply's cell (column 6) and Apply, which the
                // designer leaves hidden, moves to column 0. The result is one visible confirm
                // button that closes with OK and writes nothing to the grid.
                if (isIntermediateScreen)
                {
                    Point theApplyButtonLocation = butApply.Location;
                    butApply.Location = new Point(0, 0);
                    butOk.Location = theApplyButtonLocation;
                    butOk.Visible = true;
                    panBottom.Controls.RemoveByKey(butApply.Name);
                    panBottom.Controls.RemoveByKey(butOk.Name);
                    panBottom.Controls.Add(butOk, 6, 0);
                    panBottom.Controls.Add(butApply, 0, 0);
                    butOk.Focus();
                }
                else
                {
                    // In normal mode Apply is the visible confirm button. It is also the form's
                    // AcceptButton, so Enter runs ButApplyClick.
                    butApply.Visible = true;
                }
                // BeforeShow sizes and centres the form from panVialPosition, so it must run after
                // GetPlateDefintionXml has built that panel.
                BeforeShow(); // get location calculations from BeforeShow
                // The animation is started with the dialog's bounds, which BeforeShow has just
                // set.
                if (IsForDBSA)
                {
                    if (frmAnimation == null) frmAnimation = new frmCardAni();
                    frmAnimation.Show(this);
                    frmAnimation.startAnimation(this.Left, this.Top, this.Height, this.Width);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown, but the dialog stays open with whatever part of the
                // plate was built.
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                    SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        ///  After the plate data is being extracted from the xml,
        /// Code to calculate the col size, no of cols and how many vials plate type can hold.
        /// Adding the vials on the well places on the Panel tray.
        /// </summary>
        /// <param name="iPlateWidth">Width of the plate being loaded</param>
        /// <param name="iPlateHeight">Height of the plate being loaded</param>
        private void GenerateVialsBasedOnDimension(int iPlateWidth, int iPlateHeight)
        {
            // The well size is read from the first vial row only. A "d" column means round wells
            // with equal X and Y size, otherwise dx and dy are used. A failed TryParse leaves the
            // size at 0.
            double iVialDimensionX, iVialDimensionY;
            //Calculating row count, column count on screen based on the given well 
            //plate dimesions
            if (dtVialPostions.Columns.Contains("d"))
            {
                double.TryParse(dtVialPostions.Rows[0]["d"].ToString(), out iVialDimensionX);
                iVialDimensionY = iVialDimensionX;
            }
            else
            {
                double.TryParse(dtVialPostions.Rows[0]["dx"].ToString(), out iVialDimensionX);
                double.TryParse(dtVialPostions.Rows[0]["dy"].ToString(), out iVialDimensionY);
            }
            // Counts wells in the first row by matching the first row's y value. For example, 96
            // wells where 12 share the first y give iCols 12 and iRows 96 / 12 = 8.
            string strYType = dtVialPostions.Rows[0]["y"].ToString();
            DataRow[] rows = dtVialPostions.Select("y='" + strYType + "'");
            iCols = rows.Length;
            iRows = dtVialPostions.Rows.Count / iCols;

            // Sets the scaling fields (actualScalingFactor, bestFitScalingFactor and the pixel
            // sizes) that GenerateVials reads to size the panel and place each vial.
            CalculatePlateDimensions(ref iVialDimensionX, ref iVialDimensionY, iPlateHeight, iPlateWidth);

            // GenerateVials takes height before width, the reverse of this method's own parameter
            // order.
            GenerateVials(iPlateHeight, iPlateWidth);
        }

        #region Vial Events
        /// <summary>
        /// Shows the position of the vial as tooltip on mouse hover
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event argument</param>    
        private void TempC1GaugeMouseHover(object sender, EventArgs e)
        {
            try
            {
                // Tag holds the well id assigned in GenerateVials, so the tooltip shows the
                // position name. A new tooltip component is created on each hover.
                Control rb = (Control)sender;
                C1.Win.C1SuperTooltip.C1SuperTooltip tempC1ToolTip = new C1.Win.C1SuperTooltip.C1SuperTooltip();
                string strTagInfo = rb.Tag.ToString();
                tempC1ToolTip.SetToolTip(rb, strTagInfo);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                    SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// Informs the user when a vial without available samples is clicked and all samples
        /// of the runtable are already selected.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event argument</param> 
        private void TempC1GaugeClick(object sender, EventArgs e)
        {
            // Intermediate screens are read-only, so clicks never show the message.
            if (isIntermediateScreen) return;
            try
            {
                Control rb = (Control)sender;
                // IsParent is false when the vial's context menu has no items. That happens once
                // every sample has been taken by other vials, because their rows are removed from
                // all other menus.
                if (!rb.ContextMenu.IsParent)
                {
                    // The number of samples is Rows.Count - 2, matching the sample loops
                    // elsewhere. With 12 grid rows, the message appears once 10 rows are in
                    // theSelectedList.
                    if (theSelectedList != null && theSelectedList.Count >= (theRuntableGrid.Rows.Count - 2))
                    {
                        SHMessageBox.Show("You have already selected all samples in the runtable.", FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
            SHMessageBox.MessageBoxIcons.Hand);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                    SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// Selects and deselects vial positions. This can be called from the vial context menu item click event or from the text changed event
        /// of PlatePosition combo. For normal mode, the source plate id has to be mentioned for single mode.
        /// </summary>
        /// <param name="vialPosition">Vial position selected</param>
        /// <param name="rowNo">Row number in the runtable</param>
        private void SelectDeselectVial(string vialPosition, string rowNo)
        {
            try
            {
                // Both collections are created lazily, because the caller may open the dialog
                // without passing a selection through SelectedVials.
                if (theSelectedList == null)
                    theSelectedList = new Hashtable();
                if (theDeletedNumberList == null)
                    theDeletedNumberList = new List<int>();

                // Vial controls are named by their well id, so the menu's Tag finds the vial.
                // Label controls and unknown ids give null and leave everything unchanged.
                SHVialControl b = panVialPosition.Controls[vialPosition] as SHVialControl;

                if (b == null)
                    return;

                isModified = true;

                int iCount = 0;
                // The menu item has already been toggled when this runs, so counting checked items
                // gives the state after the click. For example, a vial holding sample 3 whose menu
                // now also has 5 checked counts 2 and becomes Multi with 5 added; unchecking 3
                // instead counts 0 and empties the vial.
                if (b.Selected == VialSelection.Single)
                {
                    iCount = iCount + b.ContextMenu.MenuItems.Cast<MenuItem>().Count(item => item.Checked);
                    // RowInRuntable is set to the clicked row before the outcome is known, and the
                    // else branch below resets it to -1 when the vial ends up empty.
                    b.RowInRuntable = int.Parse(rowNo);
                    if (iCount > 1)
                    {
                        b.Selected = VialSelection.Multi;
                        if (IsForDBSA)
                        {
                            if (!theSelectedList.ContainsKey(int.Parse(rowNo)))
                                theSelectedList.Add(b.RowInRuntable, b.Tag);
                        }
                        else
                        {
                            // Normal-mode values are "plate position text:well id", which
                            // ButApplyClick splits on ':' into the Plate position and Sample
                            // position columns.
                            string strSelectedSourceId = cbxPlateposition.Text;
                            string strSource = strSelectedSourceId + ":" + b.Tag;
                            if (!theSelectedList.ContainsKey(int.Parse(rowNo)))
                                theSelectedList.Add(int.Parse(rowNo), strSource);
                        }
                    }
                    else
                    {
                        // No checked items remain on a single-sample vial, so its row leaves the
                        // selection and the vial returns to unselected.
                        if (theSelectedList.ContainsKey(int.Parse(rowNo)))
                            theSelectedList.Remove(int.Parse(rowNo));
                        b.Selected = VialSelection.None;
                        theDeletedNumberList.Add(int.Parse(rowNo));
                        b.RowInRuntable = -1;
                    }
                }
                else if (b.Selected == VialSelection.Multi)
                {
                    // The first checked item in the menu becomes the vial's RowInRuntable, so a
                    // Multi vial always points at one of its remaining samples.
                    foreach (MenuItem m in b.ContextMenu.MenuItems)
                    {
                        if (m.Checked)
                        {
                            iCount = iCount + 1;
                            if (iCount == 1)
                                b.RowInRuntable = int.Parse(m.Text);
                        }
                    }

                    // With more than one sample still checked, ContainsKey decides the direction.
                    // A newly checked row is added, and an unchecked row that is still a key is
                    // removed. For example, a vial with 3, 5 and 7 where 7 is unchecked counts 2
                    // and removes 7.
                    if (iCount > 1)
                    {
                        b.RowInRuntable = int.Parse(rowNo);
                        string strSelected = cbxPlateposition.Text;
                        // DBSA stores the bare well id, while normal mode prefixes the current
                        // plate position, the same formats as the Single and None branches.
                        string strSource = IsForDBSA ? b.Tag.ToString() : strSelected + ":" + b.Tag;
                        if (!theSelectedList.ContainsKey(int.Parse(rowNo)))
                            theSelectedList.Add(int.Parse(rowNo), strSource);
                        else
                            theSelectedList.Remove(int.Parse(rowNo));
                    }

                    else
                    {
                        // Only one sample remains, so the released row is removed and the vial
                        // drops back to Single, keeping the row found by the loop above. For
                        // example, a vial with 3 and 5 where 5 is unchecked keeps 3.
                        if (theSelectedList.ContainsKey(int.Parse(rowNo)))
                            theSelectedList.Remove(int.Parse(rowNo));
                        b.Selected = VialSelection.Single;
                        theDeletedNumberList.Add(int.Parse(rowNo));
                    }
                }
                else
                {
                    // An empty vial gets its first sample.
                    b.Selected = VialSelection.Single;
                    // Advances iSampleNumber past keys that are already taken and stops at the
                    // first free number, checking at most Count keys. For example, keys 1, 2 and 4
                    // with iSampleNumber 1 end with iSampleNumber 3.
                    for (int i = 0; i < theSelectedList.Count; i++)
                    {
                        if (theSelectedList.ContainsKey(iSampleNumber))
                            iSampleNumber = iSampleNumber + 1;
                        else
                            break;
                    }
                    b.RowInRuntable = int.Parse(rowNo);
                    if (IsForDBSA)
                    {
                        // Unlike the ContainsKey-guarded calls above, Hashtable.Add throws
                        // ArgumentException when the row is already a key, and the catch below
                        // shows that message.
                        theSelectedList.Add(b.RowInRuntable, b.Tag);
                    }
                    else
                    {
                        string strSelectedSourceId = cbxPlateposition.Text;
                        string strSource = strSelectedSourceId + ":" + b.Tag;
                        theSelectedList.Add(b.RowInRuntable, strSource);
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure, including int.Parse on a non-numeric menu text, is logged and
                // shown. The menu item keeps the checked state it was given before this call.
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                    SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #region Button Events

        /// <summary>
        /// Clear the runtable grid values and reassigns the selected values in the context menu.
        /// Sets the values into the runtable on apply
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event argument</param> 
        private void ButApplyClick(object sender, EventArgs e)
        {
            try
            {
                // Without a grid or a selection there is nothing to write, and the dialog also
                // stays open because Close is never reached.
                if (RuntableGrid == null)
                    return;

                if (theSelectedList == null)
                    return;

                iSelectedPlateNo = 1;

                // Sample rows are 1 to Rows.Count - 2, and the grid row index is the key looked up
                // in theSelectedList.
                for (int i = 1; i < theRuntableGrid.Rows.Count - 1; i++)
                {
                    int sampleID = i;
                    if (theSelectedList.ContainsKey(sampleID))
                    {
                        // Values are colon-separated, "rack:card:spot" for DBSA and "plate:well"
                        // otherwise. The number of parts picks the branch below, and any other
                        // count leaves the row as it was.
                        string[] strPositionData = theSelectedList[sampleID].ToString().Split(':');
                        if (IsForDBSA && strPositionData.Length == 3)
                        {
                            theRuntableGrid.SetData(i, "Spot position", strPositionData[2]);
                            theRuntableGrid.SetData(i, "Filter card", strPositionData[1]);
                            // Rack "A" is not written over an existing "00", the reverse of
                            // ShowAlreadySelectedVials, which reads "00" as "A". For example, a
                            // row holding "00" with selection "A:03:12" gets Spot position 12 and
                            // Filter card 03 and keeps Card rack 00.
                            if ((theRuntableGrid.Rows[i]["Card rack"]).ToString() != "00" || strPositionData[0] != "A")
                                theRuntableGrid.SetData(i, "Card rack", strPositionData[0]);
                        }
                        else if (strPositionData.Length == 2)
                        {
                            theRuntableGrid.SetData(i, "Sample position", strPositionData[1]);
                            theRuntableGrid.SetData(i, "Plate position", strPositionData[0]);
                        }
                    }
                    else
                    {
                        // Rows with no entry in the selection are cleared, so deselecting a sample
                        // here also removes its position from the grid.
                        theRuntableGrid.SetData(i, "Sample position", string.Empty);
                        theRuntableGrid.SetData(i, "Plate position", string.Empty);
                        if (IsForDBSA)
                        {
                            theRuntableGrid.SetData(i, "Spot position", string.Empty);
                            theRuntableGrid.SetData(i, "Filter card", string.Empty);
                            theRuntableGrid.SetData(i, "Card rack", string.Empty);
                        }
                    }
                }

                // Apply's designer DialogResult is OK, so the dialog returns OK after the grid has
                // been written.
                Close();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                    SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// Closes the runtable form on the cancel button click with DialogResult as cancel.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event argument</param> 
        private void ButCancelClick(object sender, EventArgs e)
        {
            // Nothing is written to the grid, but the changes already made to the static
            // theSelectedList during this session remain in it.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Instant help
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event argument</param> 
        private void PicBoxHelpClick1(object sender, EventArgs e)
        {
            try
            {
                // Opens the help topic shared with the runtable editor, tied to this window's
                // handle.
                Utils.ShowHelp(this.Handle, Utils.SHHelpEnumarator.shrEditRuntable);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                    SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Reading the right plate definition from the file present in the PlateTypes folder, based
        /// on the plate type selected.
        /// </summary>
        /// <param name="plateType">selected plate type</param>
        /// <returns>true if file is corresponding to selected plate type, otherwise false</returns>
        private bool GetPlateDefintionXml(string plateType)
        {
            bool isValid = false;

            // The type name is split on spaces to build the file-name fragment. Two parts use the
            // first word, and three or more join the first three words, so "Tray 48 Slot" looks
            // for "Tray48Slot". A single word finds no file.
            string[] strPlateTypeParts = plateType.Split(' ');
            if (strPlateTypeParts.Length >= 2)
            {
                // Definition files are read from the PlateTypes subfolder of the driver info
                // location. A missing or empty folder returns false.
                string strFileLocation = Utils.DriverInfoLocation();
                string strPlateDefFolder = strFileLocation + Path.DirectorySeparatorChar + "PlateTypes";

                if (Directory.Exists(strPlateDefFolder))
                {
                    DirectoryInfo dir = new DirectoryInfo(strPlateDefFolder);
                    FileInfo[] fileInfo = dir.GetFiles();
                    if (fileInfo.Length != 0)
                    {
                        foreach (FileInfo file in fileInfo)
                        {
                            string fileName;
                            if (strPlateTypeParts.Length == 2)
                                fileName = strPlateTypeParts[0];
                            else
                                fileName = strPlateTypeParts[0] + strPlateTypeParts[1] + strPlateTypeParts[2];

                            // Matching is a substring test on the file name, so the first file
                            // found that contains the fragment and passes the filters below is
                            // used.
                            if (file.Name.Contains(fileName))
                            {
                                // A plate type that mentions "rack" in any letter case only
                                // accepts files whose names also contain "rack".
                                if (plateType.IndexOf("rack", StringComparison.OrdinalIgnoreCase) >= 0 &&
                                    file.Name.IndexOf("rack", StringComparison.OrdinalIgnoreCase) < 0)
                                {
                                    continue;
                                }
                                // The "_pt" suffix marks portrait layouts. The system setting
                                // decides whether only those files or only the others are
                                // accepted.
                                if (SystemController.IsUsingPortraitPlates && !file.Name.Contains("_pt"))
                                {
                                    continue;
                                }

                                // If we need landscape plates we skip the portrait resolution plates
                                if (!SystemController.IsUsingPortraitPlates && file.Name.Contains("_pt"))
                                {
                                    continue;
                                }

                                DataSet ds = new DataSet();
                                // DTD processing is ignored and no XmlResolver is set, so ReadXml
                                // loads the file without fetching external resources.
                                XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                                using (XmlReader reader = XmlReader.Create(strPlateDefFolder + Path.DirectorySeparatorChar + file.Name, readerSettings))
                                {
                                    ds.ReadXml(reader);
                                }
                                // A usable definition has exactly three tables: plate definition,
                                // instrument parameters and vial positions. A file with any other
                                // table count is skipped and the search continues.
                                if (ds.Tables.Count == 3)
                                {
                                    DataTable dtPlateDefinition = ds.Tables[0];
                                    DataTable dtInstrumentParams = ds.Tables[1];
                                    dtVialPostions = ds.Tables[2];

                                    // Convert.ToInt32 throws on a missing or non-numeric size, and
                                    // that exception reaches the catch in Load.
                                    int iPlateHeight = Convert.ToInt32(dtInstrumentParams.Rows[0]["height"].ToString());
                                    int iPlateWidth = Convert.ToInt32(dtInstrumentParams.Rows[0]["width"].ToString());

                                    // The tray colour is optional. Without it, trayBackColor keeps
                                    // its default value and the panel is coloured with it in
                                    // GenerateVials and the Shown handler.
                                    if (dtPlateDefinition.Columns.Contains("backgroundColor"))
                                    {
                                        string strBackgroundColor = Convert.ToString(dtPlateDefinition.Rows[0]["backgroundColor"]);
                                        if (strBackgroundColor != String.Empty)
                                            trayBackColor = HexStringToColor(strBackgroundColor);
                                    }

                                    // An empty position table still counts as a valid plate, but
                                    // then no vials are generated.
                                    if (dtVialPostions != null && dtVialPostions.Rows.Count > 0)
                                    {
                                        GenerateVialsBasedOnDimension(iPlateWidth, iPlateHeight);
                                    }
                                    // The first matching file wins, and the loop ends here.
                                    isValid = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// Converts "RRGGBB" text into an opaque colour and returns Color.Empty for anything that
        /// does not reduce to exactly six hex digits. For example, "#1A2B3C" gives (26, 43, 60).
        /// </summary>
        public static Color HexStringToColor(string hexColor)
        {
            string hc = ExtractHexDigits(hexColor);
            // Any count other than six is rejected. For example, "0x1A2B3C" reduces to "01A2B3C"
            // (seven digits) and gives Color.Empty.
            if (hc.Length != 6)
            {
                return Color.Empty;
            }
            string r = hc.Substring(0, 2);
            string g = hc.Substring(2, 2);
            string b = hc.Substring(4, 2);
            Color color;
            try
            {
                int ri = Int32.Parse(r, System.Globalization.NumberStyles.HexNumber);
                int gi = Int32.Parse(g, System.Globalization.NumberStyles.HexNumber);
                int bi = Int32.Parse(b, System.Globalization.NumberStyles.HexNumber);
                // FromArgb with three components produces full alpha.
                color = Color.FromArgb(ri, gi, bi);
            }
            catch
            {
                // Parse failures also give Color.Empty instead of an exception.
                return Color.Empty;
            }
            return color;
        }

        /// <summary>
        /// Keeps only the characters 0-9, a-f and A-F, tested one by one, so "#ff00AA" becomes
        /// "ff00AA" and other letters are dropped as well.
        /// </summary>
        public static string ExtractHexDigits(string input)
        {
            // remove any characters that are not hex digits (like #)
            Regex isHexDigit = new Regex("[abcdefABCDEF\\d]+", RegexOptions.Compiled);
            string newnum = "";
            foreach (char c in input)
            {
                if (isHexDigit.IsMatch(c.ToString(CultureInfo.InvariantCulture)))
                    newnum += c.ToString(CultureInfo.InvariantCulture);
            }
            return newnum;
        }
        #region Calulations
        /// <summary>
        /// Method to calculate the various widths, size and margins to accomadate the wells
        /// </summary>
        /// <param name="iVialDimensionX">width of the well</param>
        /// <param name="iVialDimensionY">height of the well</param>
        /// <param name="iPlateHeight">height of the plate</param>
        /// <param name="iPlateWidth">width of the plate</param>
        private void CalculatePlateDimensions(ref double iVialDimensionX, ref double iVialDimensionY, int iPlateHeight,
            int iPlateWidth)
        {
            // DPI is taken from this form's graphics, so the plate's physical size is converted
            // for the monitor the form was created on.
            Graphics g = this.CreateGraphics();
            double dpiX = g.DpiX;
            double dpiY = g.DpiY;

            // Plate sizes are in units of 2540 per inch. At 96 DPI, a width of 12700 is 5 inches,
            // giving 480 pixels.
            int scaledPlateWidthInPixel = (int)(dpiX * (iPlateWidth / 2540d));
            int scaledPlateHeight = (int)(dpiY * (iPlateHeight / 2540d));

            // The scaled plate is clamped to the usable screen area reduced in Load, so a large
            // plate shrinks instead of running off-screen.
            int iScaledPlateWidth = (scaledPlateWidthInPixel > dScreenWidth) ? (int)dScreenWidth : scaledPlateWidthInPixel;
            int iScaledPlateHeight = (scaledPlateHeight > dScreenHeight) ? (int)dScreenHeight : scaledPlateHeight;

            // Footprints of all rows and all columns, in plate units, used below to work out how
            // many well pitches fit into the scaled area.
            double actualPixelsPerRow = iVialDimensionY * iRows;
            double actualPixelsPerColumn = iVialDimensionX * iCols;

            // Pixels per plate unit along each axis. The smaller one is used so the plate fits
            // both ways. For example, 480 / 12700 and 336 / 8890 both give about 0.0378.
            double periodicScalingFactorHeight = ((double)iScaledPlateHeight / (double)iPlateHeight);
            double periodicScalingFactorWidth = ((double)iScaledPlateWidth / (double)iPlateWidth);

            if (periodicScalingFactorHeight < periodicScalingFactorWidth)
                actualScalingFactor = periodicScalingFactorHeight;
            else
                actualScalingFactor = periodicScalingFactorWidth;

            // Here, we are calculating the periodic height and width based on row and column as well as row and column count. But this is actually wrong.
            // This only works if the height and width has equal rows and columns.

            actualPixelsPerColRow = iVialDimensionY * actualScalingFactor;
            // With a pitch of 900 units and 8 rows, a factor of 0.0378 gives about 34 pixels per
            // well and 272 pixels for all rows.
            actualScreenHeight = actualPixelsPerColRow * iRows;
            actualScreenWidth = actualPixelsPerColRow * iCols;

            // Best fit compares the scaled area with the well footprint per axis, and the smaller
            // ratio keeps every row and column inside the plate area.
            double scaledRowsPerDimension = ((double)iScaledPlateHeight / actualPixelsPerRow);

            double scaledColsPerDimension = ((double)iScaledPlateWidth / actualPixelsPerColumn);

            if (scaledRowsPerDimension > scaledColsPerDimension)
            {
                bestFitScalingFactor = scaledColsPerDimension;

                bestFitPixelsPerColRow = iVialDimensionX * bestFitScalingFactor;
            }
            else
            {
                bestFitScalingFactor = scaledRowsPerDimension;
                bestFitPixelsPerColRow = iVialDimensionY * bestFitScalingFactor;
            }

            // If the wells at the plain plate scale would overflow the scaled plate area, the
            // best-fit pitch replaces it. Both out parameters get the same square pitch.
            if ((actualScreenHeight > iScaledPlateHeight) || (actualScreenWidth > iScaledPlateWidth))
            {
                iVialDimensionX = bestFitPixelsPerColRow;
                iVialDimensionY = bestFitPixelsPerColRow;
            }
            else
            {
                iVialDimensionX = actualPixelsPerColRow;
                iVialDimensionY = actualPixelsPerColRow;
            }

        }
        #endregion

        /// <summary>
        /// Select the vials which are already in runtable - if  any - and shows in the vial location holders.
        /// </summary>
        private void ShowAlreadySelectedVials()
        {
            // Runs after GenerateVials and after each plate-position change, marking stored
            // assignments on the vial controls that exist now.
            foreach (int rowNoInRuntable in theSelectedList.Keys)
            {
                string[] positionData = theSelectedList[rowNoInRuntable].ToString().Split(':');
                // Three parts means a DBSA rack:card:spot value. Two-part normal-mode values are
                // handled by the block further down.
                if (positionData.Count() == 3)
                {
                    // A stored rack of "00" is shown on rack A, the reverse of the check in
                    // ButApplyClick.
                    if (positionData[0] == "00")
                        positionData[0] = "A";
                    string jointIdentifier;
                    // A spot of "*" means the whole card is the sample. It is drawn on the card's
                    // spot "01" control with the CardAsSample state.
                    bool isCard = positionData[2] == "*";
                    if (!isCard)
                        jointIdentifier = positionData[0] + ":" + positionData[1] + ":" + positionData[2];
                    else
                        jointIdentifier = positionData[0] + ":" + positionData[1] + ":" + "01";

                    // Values whose id has no control on this layout, such as those from another
                    // plate definition, are skipped.
                    SHVialControl thePosition = panVialPosition.Controls[jointIdentifier] as SHVialControl;
                    if (thePosition == null) continue;

                    // The id must occur exactly once in the position table before the vial is
                    // marked.
                    DataRow[] rows = dtVialPostions.Select("id='" + jointIdentifier + "'");
                    if (rows.Length == 1)
                    {
                        {
                            thePosition.RowInRuntable = rowNoInRuntable;
                            if (!isCard)
                            {
                                // A vial that is already Single or Multi becomes Multi when
                                // another stored row points at it, so one well can show several
                                // samples.
                                if (thePosition.Selected == VialSelection.Single || thePosition.Selected == VialSelection.Multi)
                                    thePosition.Selected = VialSelection.Multi;
                                else
                                    thePosition.Selected = VialSelection.Single;
                            }
                            else
                            {
                                thePosition.Selected = VialSelection.CardAsSample;
                            }
                        }
                    }
                }
                // Normal-mode values are shown only when their plate part equals the current combo
                // text, so switching plates shows only that plate's assignments.
                if (panVialPosition.Controls.ContainsKey(positionData[1]) && cbxPlateposition.Text == positionData[0])
                {
                    SHVialControl thePosition = panVialPosition.Controls[positionData[1]] as SHVialControl;
                    if (thePosition == null) continue;

                    DataRow[] rows = dtVialPostions.Select("id='" + positionData[1] + "'");
                    if (rows.Length == 1)
                    {
                        {
                            thePosition.RowInRuntable = rowNoInRuntable;
                            if (thePosition.Selected == VialSelection.Single || thePosition.Selected == VialSelection.Multi)
                                thePosition.Selected = VialSelection.Multi;
                            else
                                thePosition.Selected = VialSelection.Single;
                        }
                    }
                }
            }
        }

        /// <summary>
        ///  Generates vials on panel tray with every well in a unique name plus position
        /// </summary>        
        /// <param name="iPlateHeight">height of the plate</param>
        /// <param name="iPlateWidth">width of the plate</param>
        private void GenerateVials(int iPlateHeight, int iPlateWidth)
        {
            // Clears any previous vials by unhooking handlers and menus before disposing them.
            // Because the designer code never creates panVialPosition, the first call finds it
            // null and skips this block.
            if (Controls.Count > 0)
            {
                if (panVialPosition != null)
                {
                    Control panel = panVialPosition;
                    if (panel.Controls.Count > 0)
                    {
                        List<Control> lstVialPositions = new List<Control>();
                        // Controls are first copied to a list because removing them while
                        // enumerating panel.Controls would change the collection being enumerated.
                        foreach (Control rb in panel.Controls)
                        {
                            rb.Click -= TempC1GaugeClick;
                            rb.MouseHover -= TempC1GaugeMouseHover;
                            rb.Tag = null;
                            rb.ContextMenu = null;
                            lstVialPositions.Add(rb);
                        }
                        foreach (Control rb in lstVialPositions)
                        {
                            panel.Controls.Remove(rb);
                            rb.Dispose();
                        }
                    }
                    panel.Dispose();
                }
            }
            // The smaller of the two scaling factors is used for both the panel size and every
            // vial position.
            double finalScalingFactor;
            if (bestFitScalingFactor > actualScalingFactor)
                finalScalingFactor = actualScalingFactor;
            else
                finalScalingFactor = bestFitScalingFactor;

            if (panVialPosition == null)
            {
                panVialPosition = new SHPanel();
                panVialPosition.BackColor = trayBackColor;
                // The panel height includes the bottom bar height, because BeforeShow sets the
                // form height to this panel's height alone.
                panVialPosition.Height = (int)(iPlateHeight * finalScalingFactor) + panBottom.Height;
                panVialPosition.Width = (int)(iPlateWidth * finalScalingFactor);
                panVialPosition.ForeColor = Color.FromArgb(75, 139, 188);
                panVialPosition.BringToFront();
                panVialPosition.Name = "panVialPosition";
            }

            // Column indexes are looked up once, and "d" is used for both axes when present,
            // matching GenerateVialsBasedOnDimension.
            int indexShape = dtVialPostions.Columns.IndexOf("shape");
            int indexPointX = dtVialPostions.Columns.IndexOf("x");
            int indexPointY = dtVialPostions.Columns.IndexOf("y");
            int indexD = dtVialPostions.Columns.IndexOf("d");
            int indexDX;
            int indexDY;
            if (indexD < 0)
            {
                indexDX = dtVialPostions.Columns.IndexOf("dx");
                indexDY = dtVialPostions.Columns.IndexOf("dy");
            }
            else
            {
                indexDX = indexDY = indexD;
            }

            int indexID = dtVialPostions.Columns.IndexOf("id");
            try
            {
                // Window drawing is locked while hundreds of controls may be added, and the
                // finally block below always unlocks it.
                LockWindowUpdate((IntPtr)this.Handle);
                // A new label list is started for each build, so regenerating does not repeat
                // labels from an earlier build.
                if (IsForDBSA) spotPosInfo = new List<PositionStorage>();
                for (int iRow = 0; iRow < dtVialPostions.Rows.Count; iRow++)
                {
                    DataRow row = dtVialPostions.Rows[iRow];

                    string strShape = row[indexShape].ToString();
                    // int.Parse throws on non-integer coordinates and stops the loop. The
                    // exception goes to Load's catch after the finally block has unlocked drawing.
                    int xPos = int.Parse(row[indexPointX].ToString());
                    int yPos = int.Parse(row[indexPointY].ToString());
                    int dx = int.Parse(row[indexDX].ToString());
                    int dy = int.Parse(row[indexDY].ToString());

                    // x and y in the file are well centres, so half the size is subtracted to get
                    // the top-left corner before scaling. For example, x 1400 with dx 600 gives
                    // 1100, and a factor of 0.04 turns that into 44 with a size of 24.
                    xPos = xPos - (dx / 2);
                    yPos = yPos - (dy / 2);

                    xPos = (int)(xPos * finalScalingFactor);
                    yPos = (int)(yPos * finalScalingFactor);
                    dx = (int)(dx * finalScalingFactor);
                    dy = (int)(dy * finalScalingFactor);

                    SHVialControl theVialControl;

                    // A shape containing "rect" gives a rectangular vial, "box" gives a
                    // rectangular vial with DBSA colours, and anything else gives a round vial.
                    if (strShape.ToLower().Contains("rect"))
                    {
                        theVialControl = new RectVialControl();
                    }
                    else if (strShape.ToLower().Contains("box"))
                    {
                        theVialControl = new RectVialControl();
                        theVialControl.SetDBSAColors();
                    }
                    else
                    {
                        theVialControl = new RoundVialControl();
                    }

                    theVialControl.Location = new Point(xPos, yPos);
                    theVialControl.Size = new System.Drawing.Size(dx, dy);

                    theVialControl.Click += TempC1GaugeClick;
                    theVialControl.MouseHover += TempC1GaugeMouseHover;

                    // The well id becomes both Tag and Name. Name lets SelectDeselectVial and
                    // ShowAlreadySelectedVials find the control by id, and Tag is what menus and
                    // tooltips compare against.
                    theVialControl.Tag = row[indexID].ToString();
                    theVialControl.Name = theVialControl.Tag.ToString();
                    // Each vial gets its own menu built from the current selection, listing its
                    // own samples plus every unassigned one.
                    theVialControl.ContextMenu = GetSamplesAvailableForSelection(theVialControl.Tag.ToString());
                    panVialPosition.Controls.Add(theVialControl);

                    if (IsForDBSA)
                    {
                        // Label offsets are relative to the scaled vial: card numbers to the left,
                        // rack card marks just above or below it, and the rack letter to the upper
                        // right.
                        int txPosCard = xPos - dx;
                        int txPosRack = xPos + (dx / 4);
                        int txPosRackGap = 18;
                        int tyPosRackUp = yPos - txPosRackGap;
                        int tyPosRackDown = yPos + txPosRackGap;
                        int txPosRackId = xPos + dx + 10;
                        int tyPosRackId = yPos - 40;

                        Color theColorId = Color.DarkOliveGreen;
                        // Vial rows are counted from 1 and grouped in blocks of 96, so 96 + 1 is
                        // the first row of the second block. Rack letters A to D mark the first
                        // row of each block, and the numbered card labels appear only in the first
                        // block.
                        switch (iRow + 1)
                        {
                            case 1:
                                spotPosInfo.Add(CreatePositionStorage(txPosCard, yPos, "1", "CardPosition4", 10, theColorId, true));
                                spotPosInfo.Add(CreatePositionStorage(txPosRack, tyPosRackUp, "4", "RackCardFirstPos4", 7, theColorId, false));
                                spotPosInfo.Add(CreatePositionStorage(txPosRackId, tyPosRackId, "A", "RackA", 16, Color.Black, true));
                                break;
                            case 96 + 1:
                                spotPosInfo.Add(CreatePositionStorage(txPosRack, tyPosRackUp, "4", "RackCardFirstPos4", 7, theColorId, false));
                                spotPosInfo.Add(CreatePositionStorage(txPosRackId, tyPosRackId, "B", "RackB", 16, Color.Black, true));
                                break;
                            case 2 * 96 + 1:
                                spotPosInfo.Add(CreatePositionStorage(txPosRack, tyPosRackUp, "4", "RackCardFirstPos4", 7, theColorId, false));
                                spotPosInfo.Add(CreatePositionStorage(txPosRackId, tyPosRackId, "C", "RackC", 16, Color.Black, true));
                                break;
                            case 3 * 96 + 1:
                                spotPosInfo.Add(CreatePositionStorage(txPosRack, tyPosRackUp, "4", "RackCardFirstPos4", 7, theColorId, false));
                                spotPosInfo.Add(CreatePositionStorage(txPosRackId, tyPosRackId, "D", "RackD", 16, Color.Black, true));
                                break;
                            case 4:
                            case 96 + 4:
                            case 2 * 96 + 4:
                            case 3 * 96 + 4:
                                spotPosInfo.Add(CreatePositionStorage(txPosRack, tyPosRackUp, "1", "RackCardFirstPos1", 7, theColorId, false));
                                break;
                            case 96 - 3:
                                spotPosInfo.Add(CreatePositionStorage(txPosCard, yPos, "24", "CardPosition24", 10, theColorId, true));
                                spotPosInfo.Add(CreatePositionStorage(txPosRack, tyPosRackDown, "4", "RackCardLastPos4", 7, theColorId, false));
                                break;
                            case 2 * 96 - 3:
                            case 3 * 96 - 3:
                            case 4 * 96 - 3:
                                spotPosInfo.Add(CreatePositionStorage(txPosRack, tyPosRackDown, "4", "RackCardLastPos4", 7, theColorId, false));
                                break;
                            case 96 - 0:
                            case 2 * 96 - 0:
                            case 3 * 96 - 0:
                            case 4 * 96 - 0:
                                spotPosInfo.Add(CreatePositionStorage(txPosRack, tyPosRackDown, "1", "RackCardLastPos1", 7, theColorId, false));
                                break;
                            case 37:
                                spotPosInfo.Add(CreatePositionStorage(txPosCard, yPos, "10", "CardPosition10", 10, theColorId, true));
                                break;
                            case 77:
                                spotPosInfo.Add(CreatePositionStorage(txPosCard, yPos, "20", "CardPosition20", 10, theColorId, true));
                                break;
                            default:
                                break;
                        }
                    }
                }
                // Labels are added after all vials so the vials stay at the front of
                // panVialPosition.Controls, which ResetSelectedSamplePositions relies on. The
                // labels have no Tag or ContextMenu, and the menu-update loops skip them for that
                // reason.
                if (IsForDBSA)
                {
                    foreach (PositionStorage x in spotPosInfo)
                    {
                        Label theText = new Label() { Text = x.theText, Location = new Point(x.posX, x.posY) };
                        theText.Font = new Font(theText.Font.Name, x.fontSize, FontStyle.Bold);
                        theText.ForeColor = x.fontColor;
                        theText.AutoSize = true;
                        panVialPosition.Controls.Add(theText);
                        // BringToFront keeps the labels above any vial they overlap.
                        theText.BringToFront();
                    }
                }

                // The panel joins the form only now, after it is filled, while drawing is still
                // locked.
                Controls.Add(panVialPosition);

                // Assignments passed in through SelectedVials are marked on the new vials before
                // the form is shown.
                if (theSelectedList != null && theSelectedList.Count > 0)
                    ShowAlreadySelectedVials();
            }
            finally
            {
                LockWindowUpdate(IntPtr.Zero);
            }
        }

        /// <summary>
        /// Bundles one label's position, text, key, font size, colour and bold flag for the label
        /// loop in GenerateVials.
        /// </summary>
        private static PositionStorage CreatePositionStorage(int xPos, int yPos, string textInfo, string unique, int size, Color color, bool bold)
        {
            PositionStorage x = new PositionStorage()
            {
                posX = xPos,
                posY = yPos,
                theText = textInfo,
                uniqueID = unique,
                fontSize = size,
                fontColor = color,
                isBold = bold
            };
            return x;
        }

        #region Combo Events

        /// <summary>
        /// Reset the positions when the selected item value changes.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event argument</param> 
        private void CbxPlatepositionTextChanged(object sender, EventArgs e)
        {
            // The previous cursor is restored in finally, even if the reset fails.
            Cursor curret = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Setting the combo's DataSource in Load may raise this event before any plate
                // exists, so the calls inside are guarded by checks for a loaded position table
                // and existing vials.
                try
                {
                    // Reset the values in the grid vials and
                    if (dtVialPostions != null && dtVialPostions.Rows.Count > 0)
                        ResetSelectedSamplePositions();
                    // Recheck the selected vials for showing
                    if (panVialPosition != null && panVialPosition.Controls.Count > 0 && theSelectedList != null && theSelectedList.Count > 0)
                        ShowAlreadySelectedVials();
                }
                catch (Exception ex)
                {
                    ErrorLog.WriteErrorToFile(ex);
                    SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                                      SHMessageBox.MessageBoxIcons.Error);
                }
            }
            finally
            {
                Cursor.Current = curret;
            }
        }

        /// <summary>
        /// Resets the already selected positions for controls with row no, selected and context menu item into instantial state.
        /// </summary>
        private void ResetSelectedSamplePositions()
        {
            for (int i = 0; i < dtVialPostions.Rows.Count; i++)
            {
                // Controls are addressed by index, which matches the position table order because
                // the vials were added first. A null result skips non-vial controls.
                SHVialControl b = panVialPosition.Controls[i] as SHVialControl;

                if (b == null)
                    continue;

                b.Selected = VialSelection.None;
                b.RowInRuntable = -1;
                // Rebuilding the menu applies the current combo text, so normal-mode check marks
                // follow the newly chosen plate.
                b.ContextMenu = GetSamplesAvailableForSelection(b.Tag.ToString());
            }
        }

        /// <summary>
        /// Gets plate positions and add it to combobox.
        /// </summary>
        /// <returns>plate position list with plate number as char</returns>
        private DataTable GetPlatePositions()
        {
            // Returns null without runtable info. It returns a table with no columns when there is
            // no "Plate position" column of list type.
            if (theIRunTableInfo == null)
                return null;

            DataTable theTableInfo = new DataTable();
            foreach (IRunTableColumn iRunTableInfo in theIRunTableInfo)
            {
                // The column is matched by name, ignoring case and surrounding spaces, and only
                // the first match is used.
                if (String.Compare(iRunTableInfo.GetColumnName.ToUpper().Trim(), "PLATE POSITION", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    switch (iRunTableInfo.GetColumnType)
                    {
                        // Only list-type columns supply choices. Each list item becomes one
                        // PlateNo row for the combo.
                        case ColumnType.SBP_COLUMN_TYPE_LIST:
                            theTableInfo.Columns.Add("PlateNo");
                            foreach (String listItem in iRunTableInfo.GetListItems)
                            {
                                DataRow newRow = theTableInfo.NewRow();
                                newRow["PlateNo"] = listItem;
                                theTableInfo.Rows.Add(newRow);
                            }
                            break;
                    }
                    break;
                }
            }
            return theTableInfo;
        }

        #endregion

        #region ContextMenu
        /// <summary>
        /// The menu's Tag holds the well id, and SelectDeselectSamplePosition reads it back through
        /// menuItem.Parent.Tag to find the vial.
        /// </summary>
        private ContextMenu GetSamplesAvailableForSelection(string vialPosition)
        {
            ContextMenu theContextMenu = new ContextMenu() { Tag = vialPosition };
            if (IsForDBSA)
                GetSamplesContextMenuForDBSA(vialPosition, theContextMenu);
            else
                GetSamplesContextMenuForAutosampler(vialPosition, theContextMenu);
            // Items are sorted by numeric text so sample 10 follows 9 and not 1.
            SortContextMenu(theContextMenu);
            return theContextMenu;
        }

        /// <summary>
        /// Gets sampled which are available for selection into context menu dynamically, based on provided position available.
        /// </summary>
        /// <param name="vialPosition">Vial position</param>
        /// <param name="theContextMenu">Created context menu</param>
        private void GetSamplesContextMenuForDBSA(string vialPosition, ContextMenu theContextMenu)
        {
            // For each sample row the menu gets a checked item if the stored value equals this
            // well id, no item if the sample belongs to another well, and an unchecked item if it
            // is free.
            for (int i = 1; i < theRuntableGrid.Rows.Count - 1; i++)
            {
                // The Hashtable indexer returns null for a missing key, so unassigned rows go to
                // the else branch.
                if (theSelectedList != null && theSelectedList[i] != null)
                {
                    if (theSelectedList[i].ToString() == vialPosition)
                    {
                        MenuItem newMenuItem = new MenuItem(i.ToString(CultureInfo.InvariantCulture))
                        {
                            Checked = true,
                            Enabled = !IsIntermediateScreen,
                            Name = i.ToString(CultureInfo.InvariantCulture)
                        };
                        newMenuItem.Click += TheMenuItemClick;
                        // Every 20th item starts a new menu column. For example, 45 items break
                        // before items 21 and 41.
                        if (theContextMenu.MenuItems.Count > 0 && theContextMenu.MenuItems.Count % 20 == 0)
                            newMenuItem.BarBreak = true;
                        theContextMenu.MenuItems.Add(newMenuItem);
                    }
                }
                // If the sample is not being selected, then add the menu item
                else
                {
                    MenuItem newMenuItem = new MenuItem(i.ToString(CultureInfo.InvariantCulture))
                    {
                        Checked = false,
                        Enabled = !IsIntermediateScreen,
                        Name = i.ToString(CultureInfo.InvariantCulture)
                    };
                    newMenuItem.Click += TheMenuItemClick;
                    if (theContextMenu.MenuItems.Count > 0 && theContextMenu.MenuItems.Count % 20 == 0)
                        newMenuItem.BarBreak = true;
                    theContextMenu.MenuItems.Add(newMenuItem);
                }
            }
        }

        /// <summary>
        /// Gets samples into context menu used in normal autosamplers.
        /// </summary>
        /// <param name="vialPosition">Vial position</param>
        /// <param name="theContextMenu">Created context menu item</param>
        private void GetSamplesContextMenuForAutosampler(string vialPosition, ContextMenu theContextMenu)
        {
            // Same rules as the DBSA builder, but the stored value is compared with "combo
            // text:well id" ignoring case. A sample assigned on another plate therefore shows on
            // no vial of this plate.
            for (int i = 1; i < theRuntableGrid.Rows.Count - 1; i++)
            {
                string strSelected = cbxPlateposition.Text;
                if (theSelectedList != null && theSelectedList[i] != null)
                {
                    string strSource = strSelected + ":" + vialPosition;
                    if (String.Compare(theSelectedList[i].ToString(), strSource, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        MenuItem newMenuItem = new MenuItem(i.ToString(CultureInfo.InvariantCulture))
                                                   {
                                                       Checked = true,
                                                       Enabled = !IsIntermediateScreen,
                                                       Name = i.ToString(CultureInfo.InvariantCulture)
                                                   };
                        newMenuItem.Click += TheMenuItemClick;
                        if (theContextMenu.MenuItems.Count > 0 && theContextMenu.MenuItems.Count % 20 == 0)
                            newMenuItem.BarBreak = true;
                        theContextMenu.MenuItems.Add(newMenuItem);
                    }
                }
                // if it is not being selected, then add the menu item
                else
                {
                    MenuItem newMenuItem = new MenuItem(i.ToString(CultureInfo.InvariantCulture))
                                               {
                                                   Checked = false,
                                                   Enabled = !IsIntermediateScreen,
                                                   Name = i.ToString(CultureInfo.InvariantCulture)
                                               };
                    newMenuItem.Click += TheMenuItemClick;
                    if (theContextMenu.MenuItems.Count > 0 && theContextMenu.MenuItems.Count % 20 == 0)
                        newMenuItem.BarBreak = true;
                    theContextMenu.MenuItems.Add(newMenuItem);
                }
            }
        }

        /// <summary>
        /// The menu items event handler, which handles the select/deselect
        /// </summary>
        /// <param name="source">source</param>
        /// <param name="e">Event argument</param>
        private void TheMenuItemClick(object source, System.EventArgs e)
        {
            // Every sample menu item uses this handler. Errors are logged and shown instead of
            // reaching the menu system.
            try
            {
                SelectDeselectSamplePosition(source);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                    SHMessageBox.MessageBoxIcons.Error);
            }
        }

        /// <summary>
        /// Selects and deselects samples. Also adds/removes corresponding context menu across the positions
        /// </summary>
        /// <param name="source">source</param>
        private void SelectDeselectSamplePosition(object source)
        {
            MenuItem menuItem = (MenuItem)source;
            // The Checked flag is flipped before SelectDeselectVial runs, because that method
            // counts checked items to decide the vial's new state.
            if (menuItem.Checked)
            {
                menuItem.Checked = false;
                SelectDeselectVial(menuItem.Parent.Tag.ToString(), menuItem.Text);
                // A released sample becomes available again on every other vial.
                AddMenuItemInAvailableList(menuItem);
            }
            else
            {
                menuItem.Checked = true;
                SelectDeselectVial(menuItem.Parent.Tag.ToString(), menuItem.Text);
                // A taken sample is removed from every other vial's menu, so each sample can be
                // assigned to only one well.
                RemoveMenuItemFromAvailableList(menuItem.Parent.Tag.ToString(), menuItem.Text);
            }
        }

        /// <summary>
        /// Removes selected menu item from the other positions
        /// </summary>
        /// <param name="vialPosition">Vial position</param>
        /// <param name="menuItemToBeRemoved">Menu item to be removed</param>
        private void RemoveMenuItemFromAvailableList(string vialPosition, string menuItemToBeRemoved)
        {
            // Removal is by item Name, which is the sample number text. The clicked vial keeps its
            // own item.
            for (int i = 0; i < panVialPosition.Controls.Count; i++)
            {
                Control theControl = panVialPosition.Controls[i];
                // Labels and other controls without Tag or menu are skipped.
                if (theControl.Tag == null || theControl.ContextMenu == null)
                    continue;

                if (string.Compare(theControl.Tag.ToString(), vialPosition, StringComparison.OrdinalIgnoreCase) != 0)
                    theControl.ContextMenu.MenuItems.RemoveByKey(menuItemToBeRemoved);
            }
        }

        /// <summary>
        /// Auto-unchecked item to be added
        /// </summary>
        /// <param name="menuItemToBeAdded">Menu item to be added</param>
        private void AddMenuItemInAvailableList(MenuItem menuItemToBeAdded)
        {
            // MenuItems.Contains compares MenuItem instances, so the owning vial keeps its
            // original item and every other vial with a menu gets a fresh unchecked copy.
            for (int i = 0; i < panVialPosition.Controls.Count; i++)
            {
                if (panVialPosition.Controls[i].ContextMenu == null)
                    continue;
                if (!panVialPosition.Controls[i].ContextMenu.MenuItems.Contains(menuItemToBeAdded))
                {
                    MenuItem newMenuItem = new MenuItem(menuItemToBeAdded.Text) { Name = menuItemToBeAdded.Text, Checked = false };
                    newMenuItem.Click += TheMenuItemClick;
                    // Uses the same 20-item column break as the menu builders.
                    if (panVialPosition.Controls[i].ContextMenu.MenuItems.Count > 0 && panVialPosition.Controls[i].ContextMenu.MenuItems.Count % 20 == 0)
                        newMenuItem.BarBreak = true;
                    panVialPosition.Controls[i].ContextMenu.MenuItems.Add(newMenuItem);
                    SortMenu(panVialPosition.Controls[i]);
                }
            }
        }

        /// <summary>
        /// Sorting menu items
        /// </summary>
        /// <param name="aControl">control to be applied sorting</param>
        private void SortMenu(Control aControl)
        {
            // Copies the items into an array, sorts them numerically with SortMenuItems, and
            // passes the sorted array back to the menu with AddRange.
            MenuItem[] ns = new MenuItem[aControl.ContextMenu.MenuItems.Count];

            for (int i = 0; i < ns.Length; i++)
            {
                ns[i] = aControl.ContextMenu.MenuItems[i];
            }
            SortMenuItems order = new SortMenuItems();
            Array.Sort(ns, order);
            aControl.ContextMenu.MenuItems.AddRange(ns);

        }

        /// <summary>
        /// Sorts the entire context menu items
        /// </summary>
        /// <param name="theContextMenu">Context menu items</param>
        private void SortContextMenu(ContextMenu theContextMenu)
        {
            // Same numeric sort as SortMenu, applied to a newly built menu before it is attached
            // to a vial.
            MenuItem[] ns = new MenuItem[theContextMenu.MenuItems.Count];

            for (int i = 0; i < ns.Length; i++)
                ns[i] = theContextMenu.MenuItems[i];
            SortMenuItems order = new SortMenuItems();
            Array.Sort(ns, order);
            theContextMenu.MenuItems.AddRange(ns);

        }

        /// <summary>
        /// A class created to order the items in the context menu
        /// </summary>
        private class SortMenuItems : IComparer
        {
            /// <summary>
            /// Both items must have integer text, because int.Parse throws on anything else. All
            /// sample items are named from row numbers.
            /// </summary>
            public int Compare(object x, object y)
            {
                MenuItem tabX = (MenuItem)x;
                MenuItem tabY = (MenuItem)y;

                return Int32.Parse(tabX.Text).CompareTo(Int32.Parse(tabY.Text));
            }
        }

        #endregion

        /// <summary>
        /// Instant OK button event handler.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event argument</param>  
        private void ButOkClick(object sender, EventArgs e)
        {
            // In intermediate mode Ok returns OK without touching the grid.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Set the size and location of the form before showing it
        /// </summary>
	    public void BeforeShow()
	    {
	        try
	        {
                // The vial panel starts at y 24, directly below panel1, which the designer docks
                // at the top with a height of 24.
                panVialPosition.Location = new Point(4, 24);
                // At least as wide as the bottom bar, so that Apply and Cancel stay in view.
                Width = Math.Max(panVialPosition.Width, butCancel.Right + 8);
                // The panel height already includes the bottom bar height, which GenerateVials
                // adds.
                Height = panVialPosition.Height;
                // Centres the form on the primary screen's working area. For example, a 1200-wide
                // form on a 1920-wide area gives a left of (1900 - 1200) / 2 = 350.
                double h = Screen.PrimaryScreen.WorkingArea.Height;
                double w = Screen.PrimaryScreen.WorkingArea.Width - 20;
                double dH = h - Height;
                double dW = w - Width;
                Location = new Point((int)(dW / 2), (int)(dH / 2));
                // Plate position choice is hidden in DBSA mode, where stored values carry no plate
                // part.
                cbxPlateposition.Visible = lblPlateposition.Visible = !IsForDBSA;
                if (isIntermediateScreen)
                    butOk.Focus();

	        }
            catch (Exception ex)
            {
                ErrorLog.WriteErrorToFile(ex);
                SHMessageBox.Show(ex.Message, FormFactory.PrjName, SHMessageBox.MessageBoxButtons.OK,
                    SHMessageBox.MessageBoxIcons.Error);
            }
        }

        #endregion

        private void FrmVialPositionDialogShown(object sender, EventArgs e)
        {
            // Applies the tray colour again once the form is shown.
            if (panVialPosition != null) panVialPosition.BackColor = trayBackColor;
        }

        #region DisposeOfUnmanagedObjects
        /// <summary>
        /// Makes repeated Dispose calls skip the cleanup below.
        /// </summary>
        private bool isDisposed = false;

        /// <summary>
        /// Releases the resource which is being created in the form
        /// </summary>
        /// <param name="disposing">disposable controls</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!isDisposed)
                {
                    // The vial controls were created in code and not through components, so they
                    // are unhooked, removed and disposed here one by one.
                    if (disposing && panVialPosition != null)
                    {
                        if (panVialPosition.Controls != null && panVialPosition.Controls.Count > 0)
                        {
                            // Controls are copied into a list first because they are removed from
                            // the collection inside the second loop.
                            List<Control> lstVialPositions = new List<Control>();
                            foreach (Control rb in panVialPosition.Controls)
                            {
                                rb.Click -= TempC1GaugeClick;
                                rb.MouseHover -= TempC1GaugeMouseHover;
                                rb.Tag = null;
                                rb.ContextMenu = null;
                                lstVialPositions.Add(rb);
                            }
                            foreach (Control rb in lstVialPositions)
                            {
                                panVialPosition.Controls.Remove(rb);
                                rb.Dispose();
                            }
                        }
                        panVialPosition.Dispose();
                    }

                    if (disposing && (components != null))
                    {
                        components.Dispose();
                    }
                }
            }
            finally
            {
                isDisposed = true;
                // The base class is always disposed, even if the cleanup above throws.
                base.Dispose(disposing);
            }
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Not created in InitializeComponent. GenerateVials builds it, fills it with vial controls
        /// and adds it to the form.
        /// </summary>
        private CustomUIControls.SHPanel panVialPosition;
        private C1.Win.C1Input.C1Button butApply;
        private C1.Win.C1Input.C1Button butCancel;
        private C1.Win.C1Input.C1PictureBox picBoxHelp;
        public CustomUIControls.SHLabel lblPlateposition;
        public System.Windows.Forms.ComboBox cbxPlateposition;
        private C1.Win.C1Input.C1Button butOk;
        public CustomUIControls.SHLabel lblPlateTypeName;
        /// <summary>
        /// Eight-column bottom bar. Load moves Ok into column 6 and Apply into column 0 for
        /// intermediate screens, and Cancel stays in column 7.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel panBottom;
        public CustomUIControls.SHLabel lblPlateType;
        /// <summary>
        /// Top strip holding the plate type labels. Its height of 24 is why BeforeShow places the
        /// vial panel at y 24.
        /// </summary>
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmVialPositionDialog));
            this.butApply = new C1.Win.C1Input.C1Button();
            this.butCancel = new C1.Win.C1Input.C1Button();
            this.picBoxHelp = new C1.Win.C1Input.C1PictureBox();
            this.lblPlateposition = new CustomUIControls.SHLabel();
            this.cbxPlateposition = new System.Windows.Forms.ComboBox();
            this.butOk = new C1.Win.C1Input.C1Button();
            this.lblPlateTypeName = new CustomUIControls.SHLabel();
            this.panBottom = new System.Windows.Forms.TableLayoutPanel();
            this.lblPlateType = new CustomUIControls.SHLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPlateposition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPlateTypeName)).BeginInit();
            this.panBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblPlateType)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // butApply
            // 
            this.butApply.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butApply.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butApply.Location = new System.Drawing.Point(705, 3);
            this.butApply.Name = "butApply";
            this.butApply.Size = new System.Drawing.Size(84, 23);
            this.butApply.TabIndex = 3;
            this.butApply.Text = "Apply";
            this.butApply.UseVisualStyleBackColor = true;
            this.butApply.Visible = false;
            this.butApply.Click += new System.EventHandler(this.ButApplyClick);
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butCancel.Location = new System.Drawing.Point(798, 3);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(84, 23);
            this.butCancel.TabIndex = 4;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.ButCancelClick);
            // 
            // picBoxHelp
            // 
            this.picBoxHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picBoxHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picBoxHelp.Image = ((System.Drawing.Image)(resources.GetObject("picBoxHelp.Image")));
            this.picBoxHelp.Location = new System.Drawing.Point(893, 1);
            this.picBoxHelp.Name = "picBoxHelp";
            this.picBoxHelp.Size = new System.Drawing.Size(17, 18);
            this.picBoxHelp.TabIndex = 18;
            this.picBoxHelp.TabStop = false;
            this.picBoxHelp.Click += new System.EventHandler(this.PicBoxHelpClick1);
            // 
            // lblPlateposition
            // 
            this.lblPlateposition.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblPlateposition.AutoSize = true;
            this.lblPlateposition.BackColor = System.Drawing.Color.Transparent;
            this.lblPlateposition.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblPlateposition.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.lblPlateposition.ForeColor = System.Drawing.Color.Black;
            this.lblPlateposition.Location = new System.Drawing.Point(531, 8);
            this.lblPlateposition.Margin = new System.Windows.Forms.Padding(0);
            this.lblPlateposition.Name = "lblPlateposition";
            this.lblPlateposition.Size = new System.Drawing.Size(84, 14);
            this.lblPlateposition.TabIndex = 0;
            this.lblPlateposition.Tag = null;
            this.lblPlateposition.Text = "Plate position:";
            this.lblPlateposition.TextDetached = true;
            this.lblPlateposition.Visible = false;
            this.lblPlateposition.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // cbxPlateposition
            // 
            this.cbxPlateposition.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.cbxPlateposition.FormattingEnabled = true;
            this.cbxPlateposition.Location = new System.Drawing.Point(619, 3);
            this.cbxPlateposition.Name = "cbxPlateposition";
            this.cbxPlateposition.Size = new System.Drawing.Size(80, 21);
            this.cbxPlateposition.TabIndex = 1;
            this.cbxPlateposition.Visible = false;
            this.cbxPlateposition.TextChanged += new System.EventHandler(this.CbxPlatepositionTextChanged);
            // 
            // butOk
            // 
            this.butOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butOk.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butOk.Location = new System.Drawing.Point(264, 3);
            this.butOk.Name = "butOk";
            this.butOk.Size = new System.Drawing.Size(84, 23);
            this.butOk.TabIndex = 2;
            this.butOk.Text = "Ok";
            this.butOk.UseVisualStyleBackColor = true;
            this.butOk.Visible = false;
            this.butOk.Click += new System.EventHandler(this.ButOkClick);
            // 
            // lblPlateTypeName
            // 
            this.lblPlateTypeName.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
            this.lblPlateTypeName.AutoSize = true;
            this.lblPlateTypeName.BackColor = System.Drawing.Color.Transparent;
            this.lblPlateTypeName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblPlateTypeName.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.lblPlateTypeName.ForeColor = System.Drawing.Color.Black;
            this.lblPlateTypeName.Location = new System.Drawing.Point(9, 4);
            this.lblPlateTypeName.Margin = new System.Windows.Forms.Padding(0);
            this.lblPlateTypeName.Name = "lblPlateTypeName";
            this.lblPlateTypeName.Size = new System.Drawing.Size(67, 14);
            this.lblPlateTypeName.TabIndex = 19;
            this.lblPlateTypeName.Tag = null;
            this.lblPlateTypeName.Text = "Plate type:";
            this.lblPlateTypeName.TextDetached = true;
            this.lblPlateTypeName.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // panBottom
            // 
            this.panBottom.ColumnCount = 8;
            this.panBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 261F));
            this.panBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 67F));
            this.panBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 98F));
            this.panBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 85F));
            this.panBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 86F));
            this.panBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 93F));
            this.panBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 92F));
            this.panBottom.Controls.Add(this.butCancel, 7, 0);
            this.panBottom.Controls.Add(this.cbxPlateposition, 5, 0);
            this.panBottom.Controls.Add(this.lblPlateposition, 4, 0);
            this.panBottom.Controls.Add(this.butOk, 1, 0);
            this.panBottom.Controls.Add(this.butApply, 6, 0);
            this.panBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panBottom.Location = new System.Drawing.Point(0, 248);
            this.panBottom.Name = "panBottom";
            this.panBottom.RowCount = 1;
            this.panBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panBottom.Size = new System.Drawing.Size(887, 30);
            this.panBottom.TabIndex = 22;
            // 
            // lblPlateType
            // 
            this.lblPlateType.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPlateType.AutoSize = true;
            this.lblPlateType.BackColor = System.Drawing.Color.Transparent;
            this.lblPlateType.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblPlateType.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Bold);
            this.lblPlateType.ForeColor = System.Drawing.Color.Black;
            this.lblPlateType.Location = new System.Drawing.Point(79, 4);
            this.lblPlateType.Name = "lblPlateType";
            this.lblPlateType.Size = new System.Drawing.Size(70, 14);
            this.lblPlateType.TabIndex = 20;
            this.lblPlateType.Tag = null;
            this.lblPlateType.Text = "Plate type";
            this.lblPlateType.TextDetached = true;
            this.lblPlateType.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblPlateTypeName);
            this.panel1.Controls.Add(this.lblPlateType);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(887, 24);
            this.panel1.TabIndex = 23;
            // 
            // frmVialPositionDialog
            // 
            this.AcceptButton = this.butApply;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(234, 241, 250);
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(887, 278);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panBottom);
            this.Controls.Add(this.picBoxHelp);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmVialPositionDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Sample positions";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmVialPositionDialogFormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmVialPositionDialogFormClosed);
            this.Load += new System.EventHandler(this.FrmVialPositionDialogLoad);
            this.Shown += new System.EventHandler(this.FrmVialPositionDialogShown);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPlateposition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPlateTypeName)).EndInit();
            this.panBottom.ResumeLayout(false);
            this.panBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblPlateType)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
