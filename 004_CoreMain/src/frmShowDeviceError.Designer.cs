namespace CoreMain
{
    partial class frmShowDeviceError
    {
        private System.ComponentModel.IContainer components = null;
        private CustomUIControls.SHLabel lblDeviceError;
        private CustomUIControls.SHPanel shPanel1;
        private CustomUIControls.SHPanel shPanel2;
        private CustomUIControls.SHButton butOk;
        private CustomUIControls.SHPanel panIcon;
        public System.Windows.Forms.PictureBox PicBox;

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
            this.shPanel1 = new CustomUIControls.SHPanel();
            this.lblDeviceError = new CustomUIControls.SHLabel();
            this.shPanel2 = new CustomUIControls.SHPanel();
            this.butOk = new CustomUIControls.SHButton();
            this.panIcon = new CustomUIControls.SHPanel();
            this.PicBox = new System.Windows.Forms.PictureBox();
            this.shPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblDeviceError)).BeginInit();
            this.shPanel2.SuspendLayout();
            this.panIcon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicBox)).BeginInit();
            this.SuspendLayout();
            // 
            // shPanel1
            // 
            this.shPanel1.AutoScroll = true;
            this.shPanel1.BackColor = System.Drawing.Color.FromArgb(234, 241, 250);
            this.shPanel1.Controls.Add(this.lblDeviceError);
            this.shPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.shPanel1.Location = new System.Drawing.Point(50, 0);
            this.shPanel1.Name = "shPanel1";
            this.shPanel1.Padding = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.shPanel1.Size = new System.Drawing.Size(205, 84);
            this.shPanel1.TabIndex = 4;
            // 
            // lblDeviceError
            // 
            this.lblDeviceError.BackColor = System.Drawing.Color.Transparent;
            this.lblDeviceError.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDeviceError.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.lblDeviceError.ForeColor = System.Drawing.Color.Black;
            this.lblDeviceError.Location = new System.Drawing.Point(5, 5);
            this.lblDeviceError.Name = "lblDeviceError";
            this.lblDeviceError.Size = new System.Drawing.Size(200, 79);
            this.lblDeviceError.TabIndex = 3;
            this.lblDeviceError.Tag = null;
            this.lblDeviceError.Text = "Device Error";
            this.lblDeviceError.TextDetached = true;
            this.lblDeviceError.Value = "";
            this.lblDeviceError.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // shPanel2
            // 
            this.shPanel2.AutoScroll = true;
            this.shPanel2.BackColor = System.Drawing.Color.FromArgb(234, 241, 250);
            this.shPanel2.Controls.Add(this.butOk);
            this.shPanel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.shPanel2.Location = new System.Drawing.Point(50, 84);
            this.shPanel2.Name = "shPanel2";
            this.shPanel2.Size = new System.Drawing.Size(205, 31);
            this.shPanel2.TabIndex = 5;
            // 
            // butOk
            // 
            this.butOk.Location = new System.Drawing.Point(38, 3);
            this.butOk.Name = "butOk";
            this.butOk.Size = new System.Drawing.Size(75, 23);
            this.butOk.TabIndex = 0;
            this.butOk.Text = "Ok";
            this.butOk.UseVisualStyleBackColor = true;
            this.butOk.Click += new System.EventHandler(this.ButOkClick);
            // 
            // panIcon
            // 
            this.panIcon.BackColor = System.Drawing.Color.FromArgb(234, 241, 250);
            this.panIcon.Controls.Add(this.PicBox);
            this.panIcon.Dock = System.Windows.Forms.DockStyle.Left;
            this.panIcon.Location = new System.Drawing.Point(0, 0);
            this.panIcon.Name = "panIcon";
            this.panIcon.Padding = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.panIcon.Size = new System.Drawing.Size(50, 115);
            this.panIcon.TabIndex = 7;
            // 
            // PicBox
            // 
            this.PicBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PicBox.Location = new System.Drawing.Point(10, 5);
            this.PicBox.Name = "PicBox";
            this.PicBox.Size = new System.Drawing.Size(40, 110);
            this.PicBox.TabIndex = 4;
            this.PicBox.TabStop = false;
            // 
            // frmShowDeviceError
            // 
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.Alert;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundColor = System.Drawing.Color.FromArgb(234, 241, 250);
            this.ClientSize = new System.Drawing.Size(255, 115);
            this.Controls.Add(this.shPanel1);
            this.Controls.Add(this.shPanel2);
            this.Controls.Add(this.panIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmShowDeviceError";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Device error notification";
            this.Load += new System.EventHandler(this.FrmShowDeviceErrorLoad);
            this.Leave += new System.EventHandler(this.FrmShowDeviceErrorLeave);
            this.shPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lblDeviceError)).EndInit();
            this.shPanel2.ResumeLayout(false);
            this.panIcon.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PicBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
