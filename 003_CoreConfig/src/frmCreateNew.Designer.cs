namespace CoreConfig
{
    partial class frmCreateNew
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCreateNew));
            this.butConfigure = new CustomUIControls.SHButton();
            this.butLeftShift = new CustomUIControls.SHButton();
            this.butRightShift = new CustomUIControls.SHButton();
            this.lbxSelectedDevices = new CustomUIControls.SHListBox();
            this.lbxAvailableDevices = new CustomUIControls.SHListBox();
            this.cbxDeviceType = new CustomUIControls.SHComboBox();
            this.lblDeviceType = new CustomUIControls.SHLabel();
            this.lblCofigurationHeader = new CustomUIControls.SHLabel();
            this.panConfiguration = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.butClear = new CustomUIControls.SHButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.picBoxHelp = new C1.Win.C1Input.C1PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.lbxSelectedDevices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbxAvailableDevices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxDeviceType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblDeviceType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCofigurationHeader)).BeginInit();
            this.panConfiguration.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // butConfigure
            // 
            this.butConfigure.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butConfigure.Location = new System.Drawing.Point(623, 1);
            this.butConfigure.Name = "butConfigure";
            this.butConfigure.Size = new System.Drawing.Size(75, 23);
            this.butConfigure.TabIndex = 11;
            this.butConfigure.Text = "&Configure";
            this.butConfigure.UseVisualStyleBackColor = true;
            this.butConfigure.Click += new System.EventHandler(this.BtnConfigureClick);
            // 
            // butLeftShift
            // 
            this.butLeftShift.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butLeftShift.Location = new System.Drawing.Point(363, 126);
            this.butLeftShift.Name = "butLeftShift";
            this.butLeftShift.Size = new System.Drawing.Size(75, 23);
            this.butLeftShift.TabIndex = 8;
            this.butLeftShift.Text = "&<<";
            this.butLeftShift.UseVisualStyleBackColor = true;
            this.butLeftShift.Click += new System.EventHandler(this.btnLeftShift_Click);
            // 
            // butRightShift
            // 
            this.butRightShift.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butRightShift.Location = new System.Drawing.Point(363, 84);
            this.butRightShift.Name = "butRightShift";
            this.butRightShift.Size = new System.Drawing.Size(75, 23);
            this.butRightShift.TabIndex = 7;
            this.butRightShift.Text = "&>>";
            this.butRightShift.UseVisualStyleBackColor = true;
            this.butRightShift.Click += new System.EventHandler(this.btnRightShift_Click);
            // 
            // lbxSelectedDevices
            // 
            this.lbxSelectedDevices.AddItemSeparator = ';';
            this.lbxSelectedDevices.Caption = "Selected Devices";
            this.lbxSelectedDevices.CaptionHeight = 0;
            this.lbxSelectedDevices.CellTips = C1.Win.C1List.CellTipEnum.Floating;
            this.lbxSelectedDevices.ColumnCaptionHeight = 17;
            this.lbxSelectedDevices.ColumnFooterHeight = 17;
            this.lbxSelectedDevices.DeadAreaBackColor = System.Drawing.SystemColors.ActiveBorder;
            this.lbxSelectedDevices.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.lbxSelectedDevices.Images.Add(((System.Drawing.Image)(resources.GetObject("lbxSelectedDevices.Images"))));
            this.lbxSelectedDevices.ItemHeight = 48;
            this.lbxSelectedDevices.Location = new System.Drawing.Point(521, 37);
            this.lbxSelectedDevices.MatchEntryTimeout = ((long)(2000));
            this.lbxSelectedDevices.Name = "lbxSelectedDevices";
            this.lbxSelectedDevices.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.lbxSelectedDevices.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.lbxSelectedDevices.PreviewInfo.ZoomFactor = 75;
            this.lbxSelectedDevices.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("lbxSelectedDevices.PrintInfo.PageSettings")));
            this.lbxSelectedDevices.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lbxSelectedDevices.ShowHeaderCheckBox = false;
            this.lbxSelectedDevices.Size = new System.Drawing.Size(258, 178);
            this.lbxSelectedDevices.TabIndex = 10;
            this.lbxSelectedDevices.Text = "shListBox2";
            this.lbxSelectedDevices.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lbxSelectedDevices.FetchRowStyle += new C1.Win.C1List.FetchRowStyleEventHandler(this.lstBoxSelectedDevices_FetchRowStyle);
            this.lbxSelectedDevices.FetchCellTips += new C1.Win.C1List.FetchCellTipsEventHandler(this.lbxSelectedDevices_FetchCellTips);
            this.lbxSelectedDevices.DoubleClick += new System.EventHandler(this.lstBoxSelectedDevices_DoubleClick);
            this.lbxSelectedDevices.PropBag = resources.GetString("lbxSelectedDevices.PropBag");
            // 
            // lbxAvailableDevices
            // 
            this.lbxAvailableDevices.AddItemSeparator = ';';
            this.lbxAvailableDevices.Caption = "Available Devices";
            this.lbxAvailableDevices.CaptionHeight = 0;
            this.lbxAvailableDevices.CellTips = C1.Win.C1List.CellTipEnum.Floating;
            this.lbxAvailableDevices.ColumnCaptionHeight = 17;
            this.lbxAvailableDevices.ColumnFooterHeight = 17;
            this.lbxAvailableDevices.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbxAvailableDevices.DeadAreaBackColor = System.Drawing.SystemColors.ActiveBorder;
            this.lbxAvailableDevices.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.lbxAvailableDevices.Images.Add(((System.Drawing.Image)(resources.GetObject("lbxAvailableDevices.Images"))));
            this.lbxAvailableDevices.ItemHeight = 48;
            this.lbxAvailableDevices.Location = new System.Drawing.Point(2, 37);
            this.lbxAvailableDevices.MatchEntryTimeout = ((long)(2000));
            this.lbxAvailableDevices.Name = "lbxAvailableDevices";
            this.lbxAvailableDevices.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.lbxAvailableDevices.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.lbxAvailableDevices.PreviewInfo.ZoomFactor = 75;
            this.lbxAvailableDevices.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("lbxAvailableDevices.PrintInfo.PageSettings")));
            this.lbxAvailableDevices.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lbxAvailableDevices.ShowHeaderCheckBox = false;
            this.lbxAvailableDevices.Size = new System.Drawing.Size(258, 177);
            this.lbxAvailableDevices.TabIndex = 6;
            this.lbxAvailableDevices.Text = "Devices";
            this.lbxAvailableDevices.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
            this.lbxAvailableDevices.FetchRowStyle += new C1.Win.C1List.FetchRowStyleEventHandler(this.lstBoxAvailableDevices_FetchRowStyle);
            this.lbxAvailableDevices.FetchCellTips += new C1.Win.C1List.FetchCellTipsEventHandler(this.lbxAvailableDevices_FetchCellTips);
            this.lbxAvailableDevices.DoubleClick += new System.EventHandler(this.lstBoxAvailableDevices_DoubleClick);
            this.lbxAvailableDevices.PropBag = resources.GetString("lbxAvailableDevices.PropBag");
            // 
            // cbxDeviceType
            // 
            this.cbxDeviceType.AddItemSeparator = ';';
            this.cbxDeviceType.Caption = "";
            this.cbxDeviceType.CaptionHeight = 17;
            this.cbxDeviceType.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.cbxDeviceType.ColumnCaptionHeight = 17;
            this.cbxDeviceType.ColumnFooterHeight = 17;
            this.cbxDeviceType.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.cbxDeviceType.EditorBackColor = System.Drawing.SystemColors.Window;
            this.cbxDeviceType.EditorFont = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxDeviceType.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.cbxDeviceType.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.cbxDeviceType.Images.Add(((System.Drawing.Image)(resources.GetObject("cbxDeviceType.Images"))));
            this.cbxDeviceType.ItemHeight = 15;
            this.cbxDeviceType.Location = new System.Drawing.Point(112, 8);
            this.cbxDeviceType.MatchEntryTimeout = ((long)(2000));
            this.cbxDeviceType.MaxDropDownItems = ((short)(5));
            this.cbxDeviceType.MaxLength = 32767;
            this.cbxDeviceType.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.cbxDeviceType.Name = "cbxDeviceType";
            this.cbxDeviceType.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.cbxDeviceType.Size = new System.Drawing.Size(138, 23);
            this.cbxDeviceType.TabIndex = 4;
            this.cbxDeviceType.Text = "----Please Select-------------";
            this.cbxDeviceType.RowChange += new System.EventHandler(this.cmbDeviceType_RowChange);
            this.cbxDeviceType.FetchRowStyle += new C1.Win.C1List.FetchRowStyleEventHandler(this.cbxDeviceType_FetchRowStyle);
            this.cbxDeviceType.PropBag = resources.GetString("cbxDeviceType.PropBag");
            // 
            // lblDeviceType
            // 
            this.lblDeviceType.AutoSize = true;
            this.lblDeviceType.BackColor = System.Drawing.Color.Transparent;
            this.lblDeviceType.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblDeviceType.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.lblDeviceType.ForeColor = System.Drawing.Color.Black;
            this.lblDeviceType.Location = new System.Drawing.Point(2, 12);
            this.lblDeviceType.Name = "lblDeviceType";
            this.lblDeviceType.Size = new System.Drawing.Size(76, 14);
            this.lblDeviceType.TabIndex = 3;
            this.lblDeviceType.Tag = null;
            this.lblDeviceType.Text = "Device type:";
            this.lblDeviceType.TextDetached = true;
            this.lblDeviceType.Value = "";
            this.lblDeviceType.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // lblCofigurationHeader
            // 
            this.lblCofigurationHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblCofigurationHeader.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblCofigurationHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCofigurationHeader.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.lblCofigurationHeader.ForeColor = System.Drawing.Color.Black;
            this.lblCofigurationHeader.Location = new System.Drawing.Point(0, 0);
            this.lblCofigurationHeader.Name = "lblCofigurationHeader";
            this.lblCofigurationHeader.Size = new System.Drawing.Size(782, 42);
            this.lblCofigurationHeader.TabIndex = 0;
            this.lblCofigurationHeader.Tag = null;
            this.lblCofigurationHeader.Text = "Create new system configuration.";
            this.lblCofigurationHeader.TextDetached = true;
            this.lblCofigurationHeader.Value = "";
            this.lblCofigurationHeader.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // panConfiguration
            // 
            this.panConfiguration.AutoScroll = true;
            this.panConfiguration.Controls.Add(this.panel3);
            this.panConfiguration.Controls.Add(this.panel4);
            this.panConfiguration.Controls.Add(this.panel2);
            this.panConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panConfiguration.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.panConfiguration.Location = new System.Drawing.Point(0, 0);
            this.panConfiguration.Margin = new System.Windows.Forms.Padding(20);
            this.panConfiguration.Name = "panConfiguration";
            this.panConfiguration.Padding = new System.Windows.Forms.Padding(20, 10, 0, 10);
            this.panConfiguration.Size = new System.Drawing.Size(802, 303);
            this.panConfiguration.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.cbxDeviceType);
            this.panel3.Controls.Add(this.lbxAvailableDevices);
            this.panel3.Controls.Add(this.lbxSelectedDevices);
            this.panel3.Controls.Add(this.lblDeviceType);
            this.panel3.Controls.Add(this.butLeftShift);
            this.panel3.Controls.Add(this.butRightShift);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(20, 52);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(782, 215);
            this.panel3.TabIndex = 14;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.butClear);
            this.panel4.Controls.Add(this.butConfigure);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel4.Location = new System.Drawing.Point(20, 267);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(782, 26);
            this.panel4.TabIndex = 15;
            // 
            // butClear
            // 
            this.butClear.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butClear.Location = new System.Drawing.Point(704, 1);
            this.butClear.Name = "butClear";
            this.butClear.Size = new System.Drawing.Size(75, 23);
            this.butClear.TabIndex = 12;
            this.butClear.Text = "C&lear";
            this.butClear.UseVisualStyleBackColor = true;
            this.butClear.Click += new System.EventHandler(this.butClear_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblCofigurationHeader);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(20, 10);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(782, 42);
            this.panel2.TabIndex = 13;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.picBoxHelp);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(802, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(22, 303);
            this.panel1.TabIndex = 17;
            // 
            // picBoxHelp
            // 
            this.picBoxHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picBoxHelp.Image = ((System.Drawing.Image)(resources.GetObject("picBoxHelp.Image")));
            this.picBoxHelp.Location = new System.Drawing.Point(3, 3);
            this.picBoxHelp.Name = "picBoxHelp";
            this.picBoxHelp.Size = new System.Drawing.Size(15, 18);
            this.picBoxHelp.TabIndex = 15;
            this.picBoxHelp.TabStop = false;
            this.picBoxHelp.Click += new System.EventHandler(this.picBoxHelp_Click);
            // 
            // frmCreateNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(250)))));
            this.ClientSize = new System.Drawing.Size(824, 303);
            this.Controls.Add(this.panConfiguration);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmCreateNew";
            this.Tag = "rbnTabConfiguration";
            this.Text = "Create New Configuration";
            this.Activated += new System.EventHandler(this.frmCreateNew_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmCreateNew_FormClosing);
            this.Load += new System.EventHandler(this.frmCreateNew_Load);
            ((System.ComponentModel.ISupportInitialize)(this.lbxSelectedDevices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbxAvailableDevices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxDeviceType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblDeviceType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCofigurationHeader)).EndInit();
            this.panConfiguration.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxHelp)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private CustomUIControls.SHLabel lblCofigurationHeader;
        private CustomUIControls.SHLabel lblDeviceType;
        private CustomUIControls.SHComboBox cbxDeviceType;
        private CustomUIControls.SHListBox lbxAvailableDevices;
        private CustomUIControls.SHListBox lbxSelectedDevices;
        private CustomUIControls.SHButton butRightShift;
        private CustomUIControls.SHButton butLeftShift;
        private CustomUIControls.SHButton butConfigure;
        private System.Windows.Forms.Panel panConfiguration;
        private CustomUIControls.SHButton butClear;
        private System.Windows.Forms.Panel panel1;
        private C1.Win.C1Input.C1PictureBox picBoxHelp;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;


    }
}
