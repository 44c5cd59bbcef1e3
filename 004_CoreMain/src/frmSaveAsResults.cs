/*
 * Dialog that asks for a result name and confirms it for a save. A caller can preset ResultName,
 * which Load copies into the text box. Save rejects blank names and names containing certain
 * characters, then looks for an existing .htm file of that name in the current project's Results
 * folder and asks before replacing it. The dialog only closes with OK once the name passes these
 * checks, and it writes no file itself.
 */
using System;
using System.Windows.Forms;
using System.IO;
using CustomUIControls;


namespace CoreMain
{
    public class frmSaveAsResults : Controls.SHForms
    {
        #region Variables

        /// <summary>
        /// Backs ResultName: holds the caller's preset name before showing, and the text as typed
        /// (untrimmed) after Save.
        /// </summary>
        private string strResultName = string.Empty;
        private System.ComponentModel.IContainer components = null;

        private SHLabel lblRuntable;
        private SHButton butCancel;
        private SHButton butSaveAs;
        private SHTextBox texResultName;

        #endregion

        #region public variables

        public string ResultName
        {
            get
            {
                return strResultName;
            }
            set
            {
                strResultName = value;
            }

        }

        #endregion

        public frmSaveAsResults()
        {
            InitializeComponent();
        }

        #region Events

        void ButSaveAsClick(object sender, EventArgs e)
        {
            // Stored before validation, so ResultName holds the latest typed text even if a check
            // fails and the user then cancels.
            strResultName = texResultName.Text;
            if (texResultName.Text.Trim() == string.Empty)
            {
                SHMessageBox.Show("Please select a result first ", FormFactory.PrjName,
                              SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                texResultName.Focus();
            }
            else if (texResultName.Text.Contains("*") || texResultName.Text.Contains(":") || texResultName.Text.Contains("/")
                || texResultName.Text.Contains(@"\") || texResultName.Text.Contains("?") || texResultName.Text.Contains("."))
            {
                // Only these six characters are rejected; spaces and other punctuation pass.
                SHMessageBox.Show("Special characters, like *,:,/,\\,?,. are not allowed in result name ", FormFactory.PrjName,
                              SHMessageBox.MessageBoxButtons.OK, SHMessageBox.MessageBoxIcons.Warning);
                texResultName.Focus();
            }
            else
            {
                // For the name "Run1" this gives ProjectLocation/<current
                // project>/Results/Run1.htm, using the platform's separator.
                string resultDir = BusinessLayer.Utils.ProjectLocation() + Path.DirectorySeparatorChar + BusinessLayer.Utils.GetCurrentProject() + Path.DirectorySeparatorChar +
                 "Results" + Path.DirectorySeparatorChar;
                string filename = resultDir + texResultName.Text.Trim() + ".htm";
                string resultName = texResultName.Text.Trim();
                if (File.Exists(filename))
                {
                    DialogResult res =
                        SHMessageBox.Show(resultName + " already exists, do you want to replace it?", FormFactory.PrjName,
                                          SHMessageBox.MessageBoxButtons.OKCancel, SHMessageBox.MessageBoxIcons.Question);
                    // Declining leaves the dialog open and DialogResult unset, so the user can
                    // edit the name.
                    if (res == DialogResult.Cancel || res == DialogResult.No)
                        return;
                }
                // Setting DialogResult to OK is what lets a ShowDialog caller tell a confirmed
                // save from a cancel.
                DialogResult = DialogResult.OK;
                Close();
            }


        }
        void ButCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        void FrmSaveAsResultsLoad(object sender, EventArgs e)
        {
            texResultName.Text = strResultName;
            texResultName.Focus();
        }
        #endregion

        private void FrmSaveAsResultsShown(object sender, EventArgs e)
        {
            // Focus is set again here because a Focus call in Load can fail while the form is not
            // yet visible.
            texResultName.Focus();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSaveAsResults));
            this.lblRuntable = new SHLabel();
            this.butCancel = new SHButton();
            this.butSaveAs = new SHButton();
            this.texResultName = new SHTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.lblRuntable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.texResultName)).BeginInit();
            this.SuspendLayout();
            // 
            // lblRuntable
            // 
            this.lblRuntable.AutoSize = true;
            this.lblRuntable.BackColor = System.Drawing.Color.Transparent;
            this.lblRuntable.BorderColor = System.Drawing.Color.Empty;
            this.lblRuntable.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.lblRuntable.ForeColor = System.Drawing.Color.Black;
            this.lblRuntable.Location = new System.Drawing.Point(33, 27);
            this.lblRuntable.Name = "lblRuntable";
            this.lblRuntable.Size = new System.Drawing.Size(97, 14);
            this.lblRuntable.TabIndex = 0;
            this.lblRuntable.Tag = null;
            this.lblRuntable.Text = "Result file name:";
            this.lblRuntable.TextDetached = true;
            this.lblRuntable.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // butCancel
            // 
            this.butCancel.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butCancel.Location = new System.Drawing.Point(258, 73);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 23);
            this.butCancel.TabIndex = 3;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.ButCancelClick);
            // 
            // butSaveAs
            // 
            this.butSaveAs.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butSaveAs.Location = new System.Drawing.Point(158, 73);
            this.butSaveAs.Name = "butSaveAs";
            this.butSaveAs.Size = new System.Drawing.Size(75, 23);
            this.butSaveAs.TabIndex = 2;
            this.butSaveAs.Text = "Save";
            this.butSaveAs.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.butSaveAs.UseVisualStyleBackColor = true;
            this.butSaveAs.Click += new System.EventHandler(this.ButSaveAsClick);
            // 
            // texResultName
            // 
            this.texResultName.AutoSize = false;
            this.texResultName.BackColor = System.Drawing.Color.White;
            this.texResultName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.texResultName.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.texResultName.Location = new System.Drawing.Point(158, 23);
            this.texResultName.Name = "texResultName";
            this.texResultName.Size = new System.Drawing.Size(175, 23);
            this.texResultName.TabIndex = 1;
            this.texResultName.Tag = null;
            this.texResultName.TextDetached = true;
            this.texResultName.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // frmSaveAsResults
            // 
            this.AcceptButton = this.butSaveAs;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackgroundColor = System.Drawing.Color.FromArgb(234, 241, 250);
            this.ClientSize = new System.Drawing.Size(411, 119);
            this.Controls.Add(this.lblRuntable);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butSaveAs);
            this.Controls.Add(this.texResultName);
            this.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSaveAsResults";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Save As";
            this.Load += new System.EventHandler(this.FrmSaveAsResultsLoad);
            this.Shown += new System.EventHandler(this.FrmSaveAsResultsShown);
            ((System.ComponentModel.ISupportInitialize)(this.lblRuntable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.texResultName)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
