namespace CoreMain
{
	partial class frmPerformanceCounter
	{
		private C1.Win.C1Input.C1PictureBox picBoxHelp;
		private CustomUIControls.SHButton butDelete;
		private CustomUIControls.SHButton butExport;
		private CustomUIControls.SHButton butReset;
		private CustomUIControls.SHButton butShow;
		private CustomUIControls.SHLabel lblTotal;
		private CustomUIControls.SHLabel lblFail;
		private CustomUIControls.SHLabel lblTotalVal;
		private CustomUIControls.SHLabel lblFailVal;
		private System.Windows.Forms.CheckBox cbxShowUntil;
		private System.Windows.Forms.CheckBox cbxShowFrom;
		private C1.Win.C1Input.C1DateEdit dateTo;
		private C1.Win.C1Input.C1DateEdit dateFrom;
		private CustomUIControls.SHLabel lblSampleCount;
		private CustomUIControls.SHLabel lblFailedCount;
		private System.Windows.Forms.ListView performanceListView;
		private System.Windows.Forms.ColumnHeader colDateHeader;
		private System.Windows.Forms.ColumnHeader colTimeHeader;
		private System.Windows.Forms.ColumnHeader colProjectHeader;
		private System.Windows.Forms.ColumnHeader colRuntableNameHeader;
		private System.Windows.Forms.ColumnHeader colMethodHeader;
		private System.Windows.Forms.ColumnHeader colSampleIDHeader;
		private System.Windows.Forms.ColumnHeader colDescriptionHeader;
		private System.Windows.Forms.ImageList images;

		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Method required for Windows Forms designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPerformanceCounter));
			this.images = new System.Windows.Forms.ImageList(this.components);
			this.performanceListView = new System.Windows.Forms.ListView();
			this.colDateHeader = new System.Windows.Forms.ColumnHeader();
			this.colTimeHeader = new System.Windows.Forms.ColumnHeader();
			this.colProjectHeader = new System.Windows.Forms.ColumnHeader();
			this.colRuntableNameHeader = new System.Windows.Forms.ColumnHeader();
			this.colMethodHeader = new System.Windows.Forms.ColumnHeader();
			this.colSampleIDHeader = new System.Windows.Forms.ColumnHeader();
			this.colDescriptionHeader = new System.Windows.Forms.ColumnHeader();
			this.lblFailedCount = new CustomUIControls.SHLabel();
			this.lblSampleCount = new CustomUIControls.SHLabel();
			this.cbxShowUntil = new System.Windows.Forms.CheckBox();
			this.cbxShowFrom = new System.Windows.Forms.CheckBox();
			this.dateTo = new C1.Win.C1Input.C1DateEdit();
			this.dateFrom = new C1.Win.C1Input.C1DateEdit();
			this.lblFailVal = new CustomUIControls.SHLabel();
			this.lblTotalVal = new CustomUIControls.SHLabel();
			this.butDelete = new CustomUIControls.SHButton();
			this.butExport = new CustomUIControls.SHButton();
			this.butReset = new CustomUIControls.SHButton();
			this.butShow = new CustomUIControls.SHButton();
			this.lblTotal = new CustomUIControls.SHLabel();
			this.lblFail = new CustomUIControls.SHLabel();
			this.picBoxHelp = new C1.Win.C1Input.C1PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.lblFailedCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblSampleCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateTo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateFrom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblFailVal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblTotalVal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblTotal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblFail)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picBoxHelp)).BeginInit();
			this.SuspendLayout();
			// 
			// images
			// 
			this.images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("images.ImageStream")));
this.images.Images.AddStrip(new System.Drawing.Bitmap(48, 16)); // the plain resx holds no image stream: blank placeholders for the 3 images named below
			this.images.TransparentColor = System.Drawing.Color.Transparent;
			this.images.Images.SetKeyName(0, "check.png");
			this.images.Images.SetKeyName(1, "warning.png");
			this.images.Images.SetKeyName(2, "error.png");
			// 
			// performanceListView
			// 
			this.performanceListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.colDateHeader,
				this.colTimeHeader,
				this.colProjectHeader,
				this.colRuntableNameHeader,
				this.colMethodHeader,
				this.colSampleIDHeader,
				this.colDescriptionHeader});
			this.performanceListView.Location = new System.Drawing.Point(32, 198);
			this.performanceListView.Name = "performanceListView";
			this.performanceListView.Size = new System.Drawing.Size(871, 463);
			this.performanceListView.SmallImageList = this.images;
			this.performanceListView.TabIndex = 46;
			this.performanceListView.UseCompatibleStateImageBehavior = false;
			this.performanceListView.View = System.Windows.Forms.View.Details;
			this.performanceListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.PerformanceListViewColumnClick);
			// 
			// colDateHeader
			// 
			this.colDateHeader.Text = "Date";
			this.colDateHeader.Width = 100;
			// 
			// colTimeHeader
			// 
			this.colTimeHeader.Text = "Time";
			this.colTimeHeader.Width = 80;
			// 
			// colProjectHeader
			// 
			this.colProjectHeader.Text = "Project";
			this.colProjectHeader.Width = 120;
			// 
			// colRuntableNameHeader
			// 
			this.colRuntableNameHeader.Text = "RuntableName";
			this.colRuntableNameHeader.Width = 120;
			// 
			// colMethodHeader
			// 
			this.colMethodHeader.Text = "Method";
			this.colMethodHeader.Width = 120;
			// 
			// colSampleIDHeader
			// 
			this.colSampleIDHeader.Text = "SampleID";
			// 
			// colDescriptionHeader
			// 
			this.colDescriptionHeader.Text = "Description";
			this.colDescriptionHeader.Width = 373;
			// 
			// lblFailedCount
			// 
			this.lblFailedCount.BackColor = System.Drawing.Color.Transparent;
			this.lblFailedCount.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lblFailedCount.Font = new System.Drawing.Font("Tahoma", 8.5F);
			this.lblFailedCount.ForeColor = System.Drawing.Color.Black;
			this.lblFailedCount.Location = new System.Drawing.Point(127, 166);
			this.lblFailedCount.Name = "lblFailedCount";
			this.lblFailedCount.Size = new System.Drawing.Size(29, 14);
			this.lblFailedCount.TabIndex = 45;
			this.lblFailedCount.Tag = null;
			this.lblFailedCount.Text = "0";
			this.lblFailedCount.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lblFailedCount.TextDetached = true;
			this.lblFailedCount.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
			// 
			// lblSampleCount
			// 
			this.lblSampleCount.BackColor = System.Drawing.Color.Transparent;
			this.lblSampleCount.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lblSampleCount.Font = new System.Drawing.Font("Tahoma", 8.5F);
			this.lblSampleCount.ForeColor = System.Drawing.Color.Black;
			this.lblSampleCount.Location = new System.Drawing.Point(127, 137);
			this.lblSampleCount.Name = "lblSampleCount";
			this.lblSampleCount.Size = new System.Drawing.Size(29, 14);
			this.lblSampleCount.TabIndex = 44;
			this.lblSampleCount.Tag = null;
			this.lblSampleCount.Text = "0";
			this.lblSampleCount.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lblSampleCount.TextDetached = true;
			this.lblSampleCount.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
			// 
			// cbxShowUntil
			// 
			this.cbxShowUntil.AutoSize = true;
			this.cbxShowUntil.Font = new System.Drawing.Font("Tahoma", 8.5F);
			this.cbxShowUntil.Location = new System.Drawing.Point(32, 56);
			this.cbxShowUntil.Name = "cbxShowUntil";
			this.cbxShowUntil.Size = new System.Drawing.Size(166, 18);
			this.cbxShowUntil.TabIndex = 41;
			this.cbxShowUntil.Text = "Show failed samples until:";
			this.cbxShowUntil.UseVisualStyleBackColor = true;
			this.cbxShowUntil.CheckedChanged += new System.EventHandler(this.CbxShowUntilCheckedChanged);
			// 
			// cbxShowFrom
			// 
			this.cbxShowFrom.AutoSize = true;
			this.cbxShowFrom.Font = new System.Drawing.Font("Tahoma", 8.5F);
			this.cbxShowFrom.Location = new System.Drawing.Point(32, 24);
			this.cbxShowFrom.Name = "cbxShowFrom";
			this.cbxShowFrom.Size = new System.Drawing.Size(168, 18);
			this.cbxShowFrom.TabIndex = 40;
			this.cbxShowFrom.Text = "Show failed samples from:";
			this.cbxShowFrom.UseVisualStyleBackColor = true;
			this.cbxShowFrom.CheckedChanged += new System.EventHandler(this.CbxShowFromCheckedChanged);
			// 
			// dateTo
			// 
			this.dateTo.AutoCompleteCustomSource.AddRange(new string[] {
				"Jan",
				"Feb",
				"Mar",
				"Apr",
				"May",
				"Jun",
				"Jul",
				"Aug",
				"Sep",
				"Oct",
				"Nov",
				"Dec"});
			this.dateTo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.dateTo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
			this.dateTo.AutoSize = false;
			this.dateTo.BackColor = System.Drawing.Color.White;
			this.dateTo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dateTo.Calendar.Font = new System.Drawing.Font("Tahoma", 8F);
			this.dateTo.Calendar.ShowClearButton = false;
			this.dateTo.Calendar.ShowToday = true;
			this.dateTo.Calendar.ShowTodayButton = false;
			this.dateTo.Calendar.VisualStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
			this.dateTo.Calendar.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
			this.dateTo.DisplayFormat.CustomFormat = "dd-MMM-yyyy";
			this.dateTo.DisplayFormat.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
			this.dateTo.DisplayFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)((((C1.Win.C1Input.FormatInfoInheritFlags.NullText | C1.Win.C1Input.FormatInfoInheritFlags.EmptyAsNull) 
				| C1.Win.C1Input.FormatInfoInheritFlags.TrimStart) 
				| C1.Win.C1Input.FormatInfoInheritFlags.TrimEnd)));
			this.dateTo.EditFormat.CustomFormat = "dd-MMM-yyyy";
			this.dateTo.EditFormat.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
			this.dateTo.EditFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)((((C1.Win.C1Input.FormatInfoInheritFlags.NullText | C1.Win.C1Input.FormatInfoInheritFlags.EmptyAsNull) 
				| C1.Win.C1Input.FormatInfoInheritFlags.TrimStart) 
				| C1.Win.C1Input.FormatInfoInheritFlags.TrimEnd)));
			this.dateTo.Enabled = false;
			this.dateTo.ErrorInfo.ErrorMessage = "Please enter a valid date";
			this.dateTo.Font = new System.Drawing.Font("Tahoma", 8.5F);
			this.dateTo.Location = new System.Drawing.Point(202, 56);
			this.dateTo.Name = "dateTo";
			this.dateTo.ParseInfo.CustomFormat = "dd-MMM-yyyy";
			this.dateTo.ParseInfo.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
			this.dateTo.ParseInfo.Inherit = ((C1.Win.C1Input.ParseInfoInheritFlags)((((((C1.Win.C1Input.ParseInfoInheritFlags.CaseSensitive | C1.Win.C1Input.ParseInfoInheritFlags.NullText) 
				| C1.Win.C1Input.ParseInfoInheritFlags.EmptyAsNull) 
				| C1.Win.C1Input.ParseInfoInheritFlags.ErrorMessage) 
				| C1.Win.C1Input.ParseInfoInheritFlags.TrimStart) 
				| C1.Win.C1Input.ParseInfoInheritFlags.TrimEnd)));
			this.dateTo.Size = new System.Drawing.Size(224, 23);
			this.dateTo.TabIndex = 43;
			this.dateTo.Tag = null;
			this.dateTo.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
			// 
			// dateFrom
			// 
			this.dateFrom.AutoCompleteCustomSource.AddRange(new string[] {
				"Jan",
				"Feb",
				"Mar",
				"Apr",
				"May",
				"Jun",
				"Jul",
				"Aug",
				"Sep",
				"Oct",
				"Nov",
				"Dec"});
			this.dateFrom.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.dateFrom.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
			this.dateFrom.AutoSize = false;
			this.dateFrom.BackColor = System.Drawing.Color.White;
			this.dateFrom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dateFrom.Calendar.Font = new System.Drawing.Font("Tahoma", 8F);
			this.dateFrom.Calendar.ShowClearButton = false;
			this.dateFrom.Calendar.ShowToday = true;
			this.dateFrom.Calendar.ShowTodayButton = false;
			this.dateFrom.Calendar.VisualStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
			this.dateFrom.Calendar.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
			this.dateFrom.DisplayFormat.CustomFormat = "dd-MMM-yyyy";
			this.dateFrom.DisplayFormat.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
			this.dateFrom.DisplayFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)((((C1.Win.C1Input.FormatInfoInheritFlags.NullText | C1.Win.C1Input.FormatInfoInheritFlags.EmptyAsNull) 
				| C1.Win.C1Input.FormatInfoInheritFlags.TrimStart) 
				| C1.Win.C1Input.FormatInfoInheritFlags.TrimEnd)));
			this.dateFrom.EditFormat.CustomFormat = "dd-MMM-yyyy";
			this.dateFrom.EditFormat.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
			this.dateFrom.EditFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)((((C1.Win.C1Input.FormatInfoInheritFlags.NullText | C1.Win.C1Input.FormatInfoInheritFlags.EmptyAsNull) 
				| C1.Win.C1Input.FormatInfoInheritFlags.TrimStart) 
				| C1.Win.C1Input.FormatInfoInheritFlags.TrimEnd)));
			this.dateFrom.Enabled = false;
			this.dateFrom.ErrorInfo.ErrorMessage = "Please enter a valid date";
			this.dateFrom.Font = new System.Drawing.Font("Tahoma", 8.5F);
			this.dateFrom.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
			this.dateFrom.Location = new System.Drawing.Point(202, 24);
			this.dateFrom.Name = "dateFrom";
			this.dateFrom.ParseInfo.CustomFormat = "dd-MMM-yyyy";
			this.dateFrom.ParseInfo.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
			this.dateFrom.ParseInfo.Inherit = ((C1.Win.C1Input.ParseInfoInheritFlags)((((((C1.Win.C1Input.ParseInfoInheritFlags.CaseSensitive | C1.Win.C1Input.ParseInfoInheritFlags.NullText) 
				| C1.Win.C1Input.ParseInfoInheritFlags.EmptyAsNull) 
				| C1.Win.C1Input.ParseInfoInheritFlags.ErrorMessage) 
				| C1.Win.C1Input.ParseInfoInheritFlags.TrimStart) 
				| C1.Win.C1Input.ParseInfoInheritFlags.TrimEnd)));
			this.dateFrom.Size = new System.Drawing.Size(224, 23);
			this.dateFrom.TabIndex = 42;
			this.dateFrom.Tag = null;
			this.dateFrom.Value = new System.DateTime(2012, 10, 5, 0, 0, 0, 0);
			this.dateFrom.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
			// 
			// lblFailVal
			// 
			this.lblFailVal.AutoSize = true;
			this.lblFailVal.BackColor = System.Drawing.Color.Transparent;
			this.lblFailVal.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lblFailVal.Font = new System.Drawing.Font("Tahoma", 8.5F);
			this.lblFailVal.ForeColor = System.Drawing.Color.Black;
			this.lblFailVal.Location = new System.Drawing.Point(346, 128);
			this.lblFailVal.Name = "lblFailVal";
			this.lblFailVal.Size = new System.Drawing.Size(0, 14);
			this.lblFailVal.TabIndex = 8;
			this.lblFailVal.Tag = null;
			this.lblFailVal.TextDetached = true;
			this.lblFailVal.Visible = false;
			this.lblFailVal.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
			// 
			// lblTotalVal
			// 
			this.lblTotalVal.AutoSize = true;
			this.lblTotalVal.BackColor = System.Drawing.Color.Transparent;
			this.lblTotalVal.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lblTotalVal.Font = new System.Drawing.Font("Tahoma", 8.5F);
			this.lblTotalVal.ForeColor = System.Drawing.Color.Black;
			this.lblTotalVal.Location = new System.Drawing.Point(134, 128);
			this.lblTotalVal.Name = "lblTotalVal";
			this.lblTotalVal.Size = new System.Drawing.Size(0, 14);
			this.lblTotalVal.TabIndex = 6;
			this.lblTotalVal.Tag = null;
			this.lblTotalVal.TextDetached = true;
			this.lblTotalVal.Visible = false;
			this.lblTotalVal.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
			// 
			// butDelete
			// 
			this.butDelete.Font = new System.Drawing.Font("Tahoma", 8.5F);
			this.butDelete.Location = new System.Drawing.Point(408, 12);
			this.butDelete.Name = "butDelete";
			this.butDelete.Size = new System.Drawing.Size(92, 23);
			this.butDelete.TabIndex = 11;
			this.butDelete.Text = "Delete";
			this.butDelete.UseVisualStyleBackColor = true;
			this.butDelete.Visible = false;
			// 
			// butExport
			// 
			this.butExport.Font = new System.Drawing.Font("Tahoma", 8.5F);
			this.butExport.Location = new System.Drawing.Point(295, 92);
			this.butExport.Name = "butExport";
			this.butExport.Size = new System.Drawing.Size(92, 23);
			this.butExport.TabIndex = 10;
			this.butExport.Text = "Export To CSV";
			this.butExport.UseVisualStyleBackColor = true;
			this.butExport.Click += new System.EventHandler(this.ButExportClick);
			// 
			// butReset
			// 
			this.butReset.Font = new System.Drawing.Font("Tahoma", 8.5F);
			this.butReset.Location = new System.Drawing.Point(163, 92);
			this.butReset.Name = "butReset";
			this.butReset.Size = new System.Drawing.Size(92, 23);
			this.butReset.TabIndex = 12;
			this.butReset.Text = "Reset";
			this.butReset.UseVisualStyleBackColor = true;
			this.butReset.Click += new System.EventHandler(this.ButResetClick);
			// 
			// butShow
			// 
			this.butShow.Font = new System.Drawing.Font("Tahoma", 8.5F);
			this.butShow.Location = new System.Drawing.Point(32, 92);
			this.butShow.Name = "butShow";
			this.butShow.Size = new System.Drawing.Size(92, 23);
			this.butShow.TabIndex = 9;
			this.butShow.Text = "Show ";
			this.butShow.UseVisualStyleBackColor = true;
			this.butShow.Click += new System.EventHandler(this.ButShowClick);
			// 
			// lblTotal
			// 
			this.lblTotal.AutoSize = true;
			this.lblTotal.BackColor = System.Drawing.Color.Transparent;
			this.lblTotal.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lblTotal.Font = new System.Drawing.Font("Tahoma", 8.5F);
			this.lblTotal.ForeColor = System.Drawing.Color.Black;
			this.lblTotal.Location = new System.Drawing.Point(39, 137);
			this.lblTotal.Name = "lblTotal";
			this.lblTotal.Size = new System.Drawing.Size(85, 14);
			this.lblTotal.TabIndex = 5;
			this.lblTotal.Tag = null;
			this.lblTotal.Text = "Total samples:";
			this.lblTotal.TextDetached = true;
			this.lblTotal.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
			// 
			// lblFail
			// 
			this.lblFail.AutoSize = true;
			this.lblFail.BackColor = System.Drawing.Color.Transparent;
			this.lblFail.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lblFail.Font = new System.Drawing.Font("Tahoma", 8.5F);
			this.lblFail.ForeColor = System.Drawing.Color.Black;
			this.lblFail.Location = new System.Drawing.Point(39, 166);
			this.lblFail.Name = "lblFail";
			this.lblFail.Size = new System.Drawing.Size(87, 14);
			this.lblFail.TabIndex = 7;
			this.lblFail.Tag = null;
			this.lblFail.Text = "Failed samples:";
			this.lblFail.TextDetached = true;
			this.lblFail.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
			// 
			// picBoxHelp
			// 
			this.picBoxHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.picBoxHelp.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picBoxHelp.Image = ((System.Drawing.Image)(resources.GetObject("picBoxHelp.Image")));
			this.picBoxHelp.Location = new System.Drawing.Point(925, 0);
			this.picBoxHelp.Name = "picBoxHelp";
			this.picBoxHelp.Size = new System.Drawing.Size(15, 18);
			this.picBoxHelp.TabIndex = 39;
			this.picBoxHelp.TabStop = false;
			this.picBoxHelp.Click += new System.EventHandler(this.PicBoxHelpClick);
			// 
			// frmPerformanceCounter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundColor = System.Drawing.Color.FromArgb(234, 241, 250);
			this.ClientSize = new System.Drawing.Size(942, 694);
			this.Controls.Add(this.performanceListView);
			this.Controls.Add(this.lblFailedCount);
			this.Controls.Add(this.lblSampleCount);
			this.Controls.Add(this.cbxShowUntil);
			this.Controls.Add(this.cbxShowFrom);
			this.Controls.Add(this.dateTo);
			this.Controls.Add(this.dateFrom);
			this.Controls.Add(this.lblFailVal);
			this.Controls.Add(this.lblTotalVal);
			this.Controls.Add(this.butDelete);
			this.Controls.Add(this.butExport);
			this.Controls.Add(this.butReset);
			this.Controls.Add(this.butShow);
			this.Controls.Add(this.lblTotal);
			this.Controls.Add(this.lblFail);
			this.Controls.Add(this.picBoxHelp);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmPerformanceCounter";
			this.Text = "Performance Counter";
			this.Load += new System.EventHandler(this.FrmPerformanceCounterLoad);
			((System.ComponentModel.ISupportInitialize)(this.lblFailedCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblSampleCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateTo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateFrom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblFailVal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblTotalVal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblTotal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblFail)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picBoxHelp)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
