/*
 * SHMessageBox is a modal message dialog built on a ribbon form that replaces the standard message
 * box with its own button sets and icon choices. Each static Show overload creates a fresh
 * instance and copies the text, title, button set and icon into its properties. It then hands the
 * instance to SetDataOnMessage, which fills the label and caption, lets ButtonText show, label and
 * place up to three buttons, picks a picture for the icon and calls ShowDialog. The click handlers
 * map the caption of the clicked button back to a DialogResult and close the form, and that result
 * flows out of ShowDialog to the caller, which disposes the instance in its finally block.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1Command;
using C1.Win.C1Ribbon;
using System.Resources;
using C1.Win.C1Input;
using System.Drawing;


namespace CustomUIControls
{
    /// <summary>
    /// Button captions tie ButtonText to the click handlers: a caption set in one must match a
    /// string compared in the other, ignoring case, or the click leaves DialogResult unchanged.
    /// </summary>
    public class SHMessageBox : C1RibbonForm
    {
        #region Components

        /// <summary>
        /// These controls are created in InitializeComponent; the static helpers reach them through
        /// the instance passed in, since private members are visible anywhere within the class.
        /// </summary>
        private SHLabel lblText;
        private SHButton btnFirst;
        private SHButton btnSecond;
        private SHButton btnThird;
        private PictureBox PicBox;

        private SHPanel pnlButtons;
        private SHPanel panIcon;
        private SHPanel panLabel;

        #endregion
        /// <summary>
        /// Backing values for the properties. When a Show overload leaves them unset, the defaults
        /// give an empty caption and text, a single OK button and no picture.
        /// </summary>
        string mTitle = string.Empty;
        string mText = string.Empty;
        MessageBoxButtons mButtons = MessageBoxButtons.OK;
        MessageBoxIcons mIcons = MessageBoxIcons.None;

        /// <summary>
        /// Component container checked in Dispose; it is disposed only when not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public SHMessageBox()
        {
            InitializeComponent();

            // Starting result set before the dialog is shown. The click handlers overwrite it only
            // when a caption matches one of their strings.
            this.DialogResult = DialogResult.Cancel;
        }


        #region Public Properity
        /// <summary>
        /// It has no access modifier, so it is private and only the Show overloads set it;
        /// SetDataOnMessage copies it into the window caption.
        /// </summary>
        string Title
        {
            get { return mTitle; }
            set { mTitle = value; }
        }

        public string MessageText
        {
            get { return mText; }
            set { mText = value; }
        }

        public MessageBoxButtons MessageButtons
        {
            get { return mButtons; }
            set { mButtons = value; }
        }

        public MessageBoxIcons MessageIcons
        {
            get { return mIcons; }
            set { mIcons = value; }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Shows text only, with the defaults: OK button, no picture, no owner and an empty
        /// caption, because Title is never set here.
        /// </summary>
        public static DialogResult Show(string text)
        {
            SHMessageBox theSHMessageBox = null;
            DialogResult DialogResultAnswer;

            try
            {
                theSHMessageBox = new SHMessageBox();

                theSHMessageBox.MessageText = text;

                DialogResultAnswer = SetDataOnMessage(null, theSHMessageBox);

                return DialogResultAnswer;
            }
            catch (Exception)
            {
               
                throw;
            }
            finally
            {
                // A form shown with ShowDialog is not disposed when it closes, so each overload
                // disposes its own instance once the result has been read; the result is a plain
                // enum value and stays valid.
                theSHMessageBox.Dispose();
            }
          

            
        }


        /// <summary>
        /// Delegates to the three-argument overload with the OK button set.
        /// </summary>
        public static DialogResult Show(string text, string title)
        {
            return Show(text, title, MessageBoxButtons.OK);
        }

        public static DialogResult Show(string text, string title, MessageBoxButtons buttons)
        {
            SHMessageBox theSHMessageBox = null;
            // The initial Cancel only satisfies definite assignment: every path that reaches the
            // return has it overwritten by SetDataOnMessage, and an exception leaves the method
            // through the rethrow instead.
            DialogResult DialogResultAnswer = DialogResult.Cancel;
            try
            {
                theSHMessageBox = new SHMessageBox();

                theSHMessageBox.Title = title;
                theSHMessageBox.MessageText = text;
                theSHMessageBox.MessageButtons = buttons;

                DialogResultAnswer = SetDataOnMessage(null, theSHMessageBox);
             

            }
            catch (Exception)
            {
                
                throw;
            }
            finally
            {
                theSHMessageBox.Dispose();
            }
               

            return DialogResultAnswer;
        }


        /// <summary>
        /// Same as the three-argument overload plus an icon. It has no catch block, so exceptions
        /// propagate after the finally has disposed the form.
        /// </summary>
        public static DialogResult Show(string text, string title, MessageBoxButtons buttons, MessageBoxIcons icons)
        {
            SHMessageBox theSHMessageBox = null;
            DialogResult DialogResultAnswer = DialogResult.Cancel;
            try
            {
                theSHMessageBox = new SHMessageBox();

                theSHMessageBox.Title = title;
                theSHMessageBox.MessageText = text;
                theSHMessageBox.MessageButtons = buttons;
                theSHMessageBox.MessageIcons = icons;


                DialogResultAnswer = SetDataOnMessage(null, theSHMessageBox);
            }
            finally
            {
                theSHMessageBox.Dispose();
            }
                


            return DialogResultAnswer;
        }


        /// <summary>
        /// The only overload that passes an owner, so the dialog is modal to that window; every
        /// other overload passes null and gets the parameterless ShowDialog.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string title, MessageBoxButtons buttons, MessageBoxIcons icons)
        {
            SHMessageBox theSHMessageBox = null;
            DialogResult DialogResultAnswer = DialogResult.Cancel;

            try
            {
                theSHMessageBox = new SHMessageBox();

                theSHMessageBox.Title = title;
                theSHMessageBox.MessageText = text;
                theSHMessageBox.MessageButtons = buttons;
                theSHMessageBox.MessageIcons = icons;


                DialogResultAnswer = SetDataOnMessage(owner, theSHMessageBox);
            }
            catch (Exception)
            {
                
                throw;
            }
            finally
            {
                theSHMessageBox.Dispose();
            }
           

            return DialogResultAnswer;
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Both fills the form and runs it. It must be given a fresh, not yet shown instance, and
        /// it blocks until the dialog closes, returning the DialogResult the click handlers left on
        /// the form.
        /// </summary>
        static DialogResult SetDataOnMessage(IWin32Window owner, SHMessageBox theSHMessageBox)
        {
            DialogResult DialogResultAnswer = DialogResult.Cancel;

            try
            {
                // Text is the window caption inherited from the form, separate from the private
                // Title property that feeds it.
                theSHMessageBox.Text = theSHMessageBox.Title;
                theSHMessageBox.lblText.Text = theSHMessageBox.MessageText;

                // Buttons are configured before ShowDialog so their visibility, captions and
                // positions are in place when the form first appears.
                ButtonText(theSHMessageBox);

                try
                {
                    // Two values with the same number always give equal ToString results, so this
                    // acts as a value comparison. Aliases such as Critical or Info therefore land
                    // in the Error and Information branches, while Hand and None match no branch
                    // and leave the picture box empty.
                    if (theSHMessageBox.MessageIcons.ToString() == MessageBoxIcons.Question.ToString())
                    {
                        theSHMessageBox.PicBox.Image = ImageCollection.Question.ToBitmap();
                    }
                    else if (theSHMessageBox.MessageIcons.ToString() == MessageBoxIcons.Error.ToString())
                    {
                        theSHMessageBox.PicBox.Image = ImageCollection.Error.ToBitmap();
                    }
                    else if (theSHMessageBox.MessageIcons.ToString() == MessageBoxIcons.Exclamation.ToString())
                    {
                        theSHMessageBox.PicBox.Image = ImageCollection.Exclamation.ToBitmap();
                    }
                    else if (theSHMessageBox.MessageIcons.ToString() == MessageBoxIcons.Warning.ToString())
                    {
                        // Warning reuses the Exclamation picture.
                        theSHMessageBox.PicBox.Image = ImageCollection.Exclamation.ToBitmap();
                    }
                    else if (theSHMessageBox.MessageIcons.ToString() == MessageBoxIcons.Asterisk.ToString())
                    {
                        // Asterisk reuses the Question picture.
                        theSHMessageBox.PicBox.Image = ImageCollection.Question.ToBitmap();
                    }
                    else if (theSHMessageBox.MessageIcons.ToString() == MessageBoxIcons.Stop.ToString())
                    {
                        theSHMessageBox.PicBox.Image = ImageCollection.Stop.ToBitmap();
                    }
                    else if (theSHMessageBox.MessageIcons.ToString() == MessageBoxIcons.Information.ToString())
                    {
                        theSHMessageBox.PicBox.Image = ImageCollection.Information.ToBitmap();
                    }
                }
                catch (Exception)
                {
                    
                    throw;
                }

                // Blocks until a click handler calls Close or the user closes the window; the
                // value returned is the form's DialogResult at that moment.
                DialogResultAnswer = (owner == null ? theSHMessageBox.ShowDialog() : theSHMessageBox.ShowDialog(owner));
            }
            catch (Exception)
            {
                
                throw;
            }
            finally
            {
                
            }
            
            return DialogResultAnswer;
        }


        /// <summary>
        /// Sets visibility, caption and horizontal position of the three buttons for the chosen
        /// set. The ampersand in each caption marks the access key, and the click handlers compare
        /// against these exact captions, so a caption changed here needs the matching change there.
        /// </summary>
        static void ButtonText(SHMessageBox theSHMessageBox)
        {
            if (theSHMessageBox.MessageButtons.ToString() == MessageBoxButtons.OK.ToString())
            {
                theSHMessageBox.btnFirst.Visible = true;
                theSHMessageBox.btnSecond.Visible = false;
                theSHMessageBox.btnThird.Visible = false;

                theSHMessageBox.btnFirst.Text = "&Ok";
              

                // Point(int) takes X from the low 16 bits and Y from the high 16, so Y becomes 0.
                // Centring at the designed panel width 432 with a 75-wide button gives X = 216 -
                // 37 = 179.
                theSHMessageBox.btnFirst.Location = new System.Drawing.Point(theSHMessageBox.pnlButtons.Width / 2 - theSHMessageBox.btnFirst.Width / 2);
            }
            else if (theSHMessageBox.MessageButtons.ToString() == MessageBoxButtons.Iunderstand.ToString())
            {
                theSHMessageBox.btnFirst.Visible = true;
                theSHMessageBox.btnSecond.Visible = false;
                theSHMessageBox.btnThird.Visible = false;

                theSHMessageBox.btnFirst.Text = "&Ok";


                theSHMessageBox.btnFirst.Location = new System.Drawing.Point(theSHMessageBox.pnlButtons.Width / 2 - theSHMessageBox.btnFirst.Width / 2);

            }
            else if (theSHMessageBox.MessageButtons.ToString() == MessageBoxButtons.OKCancel.ToString())
            {
                theSHMessageBox.btnFirst.Visible = true;
                theSHMessageBox.btnSecond.Visible = true;
                theSHMessageBox.btnThird.Visible = false;

                theSHMessageBox.btnFirst.Text = "&Ok";
                theSHMessageBox.btnSecond.Text = "&Cancel";

                // First button at a quarter of the panel width, second a further quarter plus 15
                // pixels. With width 432 that is X 108 and 231, leaving a 48-pixel gap between the
                // 75-wide buttons; Y is 0 as in the OK case.
                theSHMessageBox.btnFirst.Location = new System.Drawing.Point(theSHMessageBox.pnlButtons.Width / 4);
                theSHMessageBox.btnSecond.Location = new System.Drawing.Point(theSHMessageBox.pnlButtons.Width / 4 + theSHMessageBox.pnlButtons.Width / 4 + 15);
            }
            else if (theSHMessageBox.MessageButtons.ToString() == MessageBoxButtons.YesNo.ToString())
            {
                theSHMessageBox.btnFirst.Visible = true;
                theSHMessageBox.btnSecond.Visible = true;
                theSHMessageBox.btnThird.Visible = false;

                theSHMessageBox.btnFirst.Text = "&Yes";
                theSHMessageBox.btnSecond.Text = "&No";

                theSHMessageBox.btnFirst.Location = new System.Drawing.Point(theSHMessageBox.pnlButtons.Width / 4);
                theSHMessageBox.btnSecond.Location = new System.Drawing.Point(theSHMessageBox.pnlButtons.Width / 4 + theSHMessageBox.pnlButtons.Width / 4 + 15);
            }
            else if (theSHMessageBox.MessageButtons.ToString() == MessageBoxButtons.YesNoCancel.ToString())
            {
                // Three-button sets change no Location, so the designer positions X 92, 177 and
                // 264 stay in effect.
                theSHMessageBox.btnFirst.Visible = true;
                theSHMessageBox.btnSecond.Visible = true;
                theSHMessageBox.btnThird.Visible = true;

                theSHMessageBox.btnFirst.Text = "&Yes";
                theSHMessageBox.btnSecond.Text = "&No";
                theSHMessageBox.btnThird.Text = "&Cancel";

            }
            else if (theSHMessageBox.MessageButtons.ToString() == MessageBoxButtons.SaveDontSave.ToString())
            {
                theSHMessageBox.btnFirst.Visible = true;
                theSHMessageBox.btnSecond.Visible = true;
                theSHMessageBox.btnThird.Visible = false;

                theSHMessageBox.btnFirst.Text = "&Save";
                // The lower-case caption still matches the handler's comparisons, which upper-case
                // both sides.
                theSHMessageBox.btnSecond.Text = "&Don't save";

                theSHMessageBox.btnFirst.Location = new System.Drawing.Point(theSHMessageBox.pnlButtons.Width / 4);
                theSHMessageBox.btnSecond.Location = new System.Drawing.Point(theSHMessageBox.pnlButtons.Width / 4 + theSHMessageBox.pnlButtons.Width / 4 + 15);
            }
            else if (theSHMessageBox.MessageButtons.ToString() == MessageBoxButtons.StartqueueStaypaused.ToString())
            {
                theSHMessageBox.btnFirst.Visible = true;
                theSHMessageBox.btnSecond.Visible = true;
                theSHMessageBox.btnThird.Visible = false;

                theSHMessageBox.btnFirst.Text = "&Start queue";
                theSHMessageBox.btnSecond.Text = "Stay &paused";

                theSHMessageBox.btnFirst.Location = new System.Drawing.Point(theSHMessageBox.pnlButtons.Width / 4);
                theSHMessageBox.btnSecond.Location = new System.Drawing.Point(theSHMessageBox.pnlButtons.Width / 4 + theSHMessageBox.pnlButtons.Width / 4 + 15);
            }
            else if (theSHMessageBox.MessageButtons.ToString() == MessageBoxButtons.ReplaceKeep.ToString())
            {
                theSHMessageBox.btnFirst.Visible = true;
                theSHMessageBox.btnSecond.Visible = true;
                theSHMessageBox.btnThird.Visible = false;

                theSHMessageBox.btnFirst.Text = "&Replace";
                theSHMessageBox.btnSecond.Text = "&Keep";

                theSHMessageBox.btnFirst.Location = new System.Drawing.Point(theSHMessageBox.pnlButtons.Width / 4);
                theSHMessageBox.btnSecond.Location = new System.Drawing.Point(theSHMessageBox.pnlButtons.Width / 4 + theSHMessageBox.pnlButtons.Width / 4 + 15);
            }
            else if (theSHMessageBox.MessageButtons.ToString() == MessageBoxButtons.ExitDont.ToString())
            {
                theSHMessageBox.btnFirst.Visible = true;
                theSHMessageBox.btnSecond.Visible = true;
                theSHMessageBox.btnThird.Visible = false;

                // ExitDont shows Quit captions: btnFirst_Click maps &Quit to Yes, and
                // btnSecond_Click maps &Don't quit to No.
                theSHMessageBox.btnFirst.Text = "&Quit";
                theSHMessageBox.btnSecond.Text = "&Don't quit";

                theSHMessageBox.btnFirst.Location = new System.Drawing.Point(theSHMessageBox.pnlButtons.Width / 4);
                theSHMessageBox.btnSecond.Location = new System.Drawing.Point(theSHMessageBox.pnlButtons.Width / 4 + theSHMessageBox.pnlButtons.Width / 4 + 15);
            }
            else if (theSHMessageBox.MessageButtons.ToString() == MessageBoxButtons.RemoveKeep.ToString())
            {
                theSHMessageBox.btnFirst.Visible = true;
                theSHMessageBox.btnSecond.Visible = true;
                theSHMessageBox.btnThird.Visible = false;

                theSHMessageBox.btnFirst.Text = "&Remove";
                theSHMessageBox.btnSecond.Text = "&Keep";

                theSHMessageBox.btnFirst.Location = new System.Drawing.Point(theSHMessageBox.pnlButtons.Width / 4);
                theSHMessageBox.btnSecond.Location = new System.Drawing.Point(theSHMessageBox.pnlButtons.Width / 4 + theSHMessageBox.pnlButtons.Width / 4 + 15);
            }
            else if (theSHMessageBox.MessageButtons.ToString() == MessageBoxButtons.SaveExitCancel.ToString())
            {
                theSHMessageBox.btnFirst.Visible = true;
                theSHMessageBox.btnSecond.Visible = true;
                theSHMessageBox.btnThird.Visible = true;

                theSHMessageBox.btnFirst.Text = "&Save";
                // Here the second button reads &Quit, which btnSecond_Click maps to No. Save gives
                // Yes, and the third button's result is whatever btnThird_Click leaves.
                theSHMessageBox.btnSecond.Text = "&Quit";
                theSHMessageBox.btnThird.Text = "&Cancel";

            }


        }

        /// <summary>
        /// Maps the first button's caption to a result, ignoring case: &amp;Ok gives OK and every
        /// other listed caption gives Yes. An unmatched caption leaves DialogResult as it is before
        /// Close.
        /// </summary>
        private void btnFirst_Click(object sender, EventArgs e)
        {
            if (btnFirst.Text.ToUpper() == "&Ok".ToUpper())
            {
                this.DialogResult = DialogResult.OK;
            }
            else if (btnFirst.Text.ToUpper() == "&Yes".ToUpper())
            {
                this.DialogResult = DialogResult.Yes;
            }
            else if (btnFirst.Text.ToUpper() == "&Save".ToUpper())
            {
                this.DialogResult = DialogResult.Yes;
            }
            else if (btnFirst.Text.ToUpper() == "&Replace".ToUpper())
            {
                this.DialogResult = DialogResult.Yes;
            }
            else if (btnFirst.Text.ToUpper() == "E&xit".ToUpper())
            {
                this.DialogResult = DialogResult.Yes;
            }
            else if (btnFirst.Text.ToUpper() == "&Quit".ToUpper())
            {
                this.DialogResult = DialogResult.Yes;
            }
            else if (btnFirst.Text.ToUpper() == "&Remove".ToUpper())
            {
                this.DialogResult = DialogResult.Yes;
            }
            else if (btnFirst.Text.ToUpper() == "&Start queue".ToUpper())
            {
                this.DialogResult = DialogResult.Yes;
            }
            this.Close();
        }

        /// <summary>
        /// Every match in this handler yields No. The later independent if statements can only set
        /// No again, so their order does not change the result.
        /// </summary>
        private void btnSecond_Click(object sender, EventArgs e)
        {
            if (btnSecond.Text.ToUpper() == "&No".ToUpper())
            {
                this.DialogResult = DialogResult.No;
            }
            else if (btnSecond.Text.ToUpper() == "&Don't Save".ToUpper())
            {
                this.DialogResult = DialogResult.No;
            }
            else if (btnSecond.Text.ToUpper() == "&Keep".ToUpper())
            {
                this.DialogResult = DialogResult.No;
            }
            else if (btnSecond.Text.ToUpper() == "&Don't quit".ToUpper())
            {
                this.DialogResult = DialogResult.No;
            }
            else if (btnSecond.Text.ToUpper() == "E&xit".ToUpper())
            {
                this.DialogResult = DialogResult.No;
            }
            else if (btnSecond.Text.ToUpper() == "&Quit".ToUpper())
            {
                this.DialogResult = DialogResult.No;
            }

            if (btnFirst.Text.ToUpper() == "&Cancel".ToUpper())
            {
                this.DialogResult = DialogResult.No;
            }

            if (btnSecond.Text.ToUpper() == "&Don't save".ToUpper())
            {
                this.DialogResult = DialogResult.No;
            }
            if (btnSecond.Text.ToUpper() == "Stay &paused".ToUpper())
            {
                this.DialogResult = DialogResult.No;
            }
            this.Close();
        }

        /// <summary>
        /// Sets Cancel only when the first button's caption reads &amp;Cancel; otherwise the form
        /// closes with DialogResult unchanged.
        /// </summary>
        private void btnThird_Click(object sender, EventArgs e)
        {
            if (btnFirst.Text.ToUpper() == "&Cancel".ToUpper())
            {
                this.DialogResult = DialogResult.Cancel;
            }
            this.Close();
        }

        /// <summary>
        /// Turns on label auto-sizing and adds 20 pixels to the form height. Each call adds another
        /// 20, so repeated calls keep growing the form.
        /// </summary>
        static void SetMessageBoxWidthAndHeight(SHMessageBox theSHMessageBox)
        {
            theSHMessageBox.lblText.AutoSize = true;

            theSHMessageBox.Height = theSHMessageBox.Height + 20;

        }

        #endregion

        #region Dispose

        /// <summary>
        /// Frees the component container on an explicit dispose, then lets the base form release
        /// its child controls and window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region "Properties"
        /// <summary>
        /// Defines the labels buttons on this to be displayed.
        /// </summary>
        public enum MessageBoxButtons
        {
            OK,             // Shows OK Button
            OKCancel,       // Shows OK, and Cancel Buttons
            YesNo,          // Shows Yes and No Buttons
            YesNoCancel,
            SaveDontSave,
            ReplaceKeep,
            ExitDont,
            SaveExitCancel,
            RemoveKeep,
            StartqueueStaypaused,
            Iunderstand,
            /// <summary>
            /// Has the same number as YesNoCancel, so ButtonText's comparison treats it as
            /// YesNoCancel.
            /// </summary>
            YesNoCancelDefaultCancel = YesNoCancel
        }

        /// <summary>
        /// Defines the kind of icon used in the messagebox.
        /// </summary>
        public enum MessageBoxIcons
        {
            /// <summary>
            /// Values number from 0 in declaration order; the aliases below reuse those numbers
            /// instead of adding new ones.
            /// </summary>
            Asterisk,
            Error,
            Exclamation,
            Hand,
            Information,
            None,
            Question,
            Stop,
            Warning,
            /// <summary>
            /// Each alias equals an existing member, so SetDataOnMessage draws that member's
            /// picture for it: Huh and Critical show the Error picture, for example.
            /// </summary>
            ERROR = Error, Critical = Error, Huh = Error, WARNING = Warning, ExclamationWarning = Warning,
            Info = Information, InformationInformation = Information, InformationRes = Information,
            QuestionQuestion = Question, ExclamationExclamation = Exclamation
        }
        #endregion

        #region Code

        /// <summary>
        /// Builds the layout: panIcon is docked left at 51 wide and pnlButtons docked bottom at 35
        /// high. Docking runs in reverse order of addition, so panLabel, added first with Fill,
        /// takes the remaining 381 by 92 and holds the message label.
        /// </summary>
        private void InitializeComponent()
        {
            this.panLabel = new CustomUIControls.SHPanel();
            this.lblText = new CustomUIControls.SHLabel();
            this.panIcon = new CustomUIControls.SHPanel();
            this.PicBox = new System.Windows.Forms.PictureBox();
            this.pnlButtons = new CustomUIControls.SHPanel();
            this.btnSecond = new CustomUIControls.SHButton();
            this.btnFirst = new CustomUIControls.SHButton();
            this.btnThird = new CustomUIControls.SHButton();
            this.panLabel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblText)).BeginInit();
            this.panIcon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox)).BeginInit();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panLabel
            // 
            this.panLabel.AutoSize = true;
            this.panLabel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(250)))));
            this.panLabel.Controls.Add(this.lblText);
            this.panLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panLabel.Location = new System.Drawing.Point(51, 0);
            this.panLabel.Name = "panLabel";
            this.panLabel.Size = new System.Drawing.Size(381, 92);
            this.panLabel.TabIndex = 7;
            // 
            // lblText
            // 
            this.lblText.BackColor = System.Drawing.Color.Transparent;
            this.lblText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblText.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblText.ForeColor = System.Drawing.Color.Black;
            this.lblText.Location = new System.Drawing.Point(0, 0);
            this.lblText.Name = "lblText";
            this.lblText.Padding = new System.Windows.Forms.Padding(5);
            this.lblText.Size = new System.Drawing.Size(381, 92);
            this.lblText.TabIndex = 0;
            this.lblText.Tag = null;
            this.lblText.Text = "lblText";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblText.TextDetached = true;
            this.lblText.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // panIcon
            // 
            this.panIcon.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(250)))));
            this.panIcon.Controls.Add(this.PicBox);
            this.panIcon.Dock = System.Windows.Forms.DockStyle.Left;
            this.panIcon.Location = new System.Drawing.Point(0, 0);
            this.panIcon.Name = "panIcon";
            this.panIcon.Size = new System.Drawing.Size(51, 92);
            this.panIcon.TabIndex = 6;
            // 
            // PicBox
            // 
            this.PicBox.Location = new System.Drawing.Point(6, 18);
            this.PicBox.Name = "PicBox";
            this.PicBox.Size = new System.Drawing.Size(40, 35);
            this.PicBox.TabIndex = 4;
            this.PicBox.TabStop = false;
            // 
            // pnlButtons
            // 
            this.pnlButtons.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(250)))));
            this.pnlButtons.Controls.Add(this.btnSecond);
            this.pnlButtons.Controls.Add(this.btnFirst);
            this.pnlButtons.Controls.Add(this.btnThird);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 92);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(432, 35);
            this.pnlButtons.TabIndex = 5;
            // 
            // btnSecond
            // 
            this.btnSecond.Location = new System.Drawing.Point(177, 3);
            this.btnSecond.Name = "btnSecond";
            this.btnSecond.Size = new System.Drawing.Size(75, 23);
            this.btnSecond.TabIndex = 2;
            this.btnSecond.UseVisualStyleBackColor = true;
            this.btnSecond.Click += new System.EventHandler(this.btnSecond_Click);
            // 
            // btnFirst
            // 
            this.btnFirst.Location = new System.Drawing.Point(92, 3);
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.Size = new System.Drawing.Size(75, 23);
            this.btnFirst.TabIndex = 1;
            this.btnFirst.UseVisualStyleBackColor = true;
            this.btnFirst.Click += new System.EventHandler(this.btnFirst_Click);
            // 
            // btnThird
            // 
            this.btnThird.Location = new System.Drawing.Point(264, 3);
            this.btnThird.Name = "btnThird";
            this.btnThird.Size = new System.Drawing.Size(75, 23);
            this.btnThird.TabIndex = 3;
            this.btnThird.UseVisualStyleBackColor = true;
            this.btnThird.Click += new System.EventHandler(this.btnThird_Click);
            // 
            // SHMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackgroundColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(432, 127);
            this.Controls.Add(this.panLabel);
            this.Controls.Add(this.panIcon);
            this.Controls.Add(this.pnlButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SHMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.panLabel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lblText)).EndInit();
            this.panIcon.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PicBox)).EndInit();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
