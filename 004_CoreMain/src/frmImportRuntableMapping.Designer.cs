namespace CoreMain
{
    partial class frmImportRuntableMapping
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImportRuntableMapping));
            this.pnlGridData = new System.Windows.Forms.Panel();
            this.flxgrdColumnsCollection = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.butOpen = new CustomUIControls.SHButton();
            this.butImport = new CustomUIControls.SHButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.picBoxHelp = new C1.Win.C1Input.C1PictureBox();
            this.pnlGridData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flxgrdColumnsCollection)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlGridData
            // 
            this.pnlGridData.Controls.Add(this.flxgrdColumnsCollection);
            this.pnlGridData.Controls.Add(this.butOpen);
            this.pnlGridData.Controls.Add(this.butImport);
            this.pnlGridData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGridData.Location = new System.Drawing.Point(0, 0);
            this.pnlGridData.Margin = new System.Windows.Forms.Padding(20);
            this.pnlGridData.Name = "pnlGridData";
            this.pnlGridData.Padding = new System.Windows.Forms.Padding(20, 20, 20, 60);
            this.pnlGridData.Size = new System.Drawing.Size(595, 555);
            this.pnlGridData.TabIndex = 0;
            // 
            // flxgrdColumnsCollection
            // 
            this.flxgrdColumnsCollection.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.Both;
            this.flxgrdColumnsCollection.AutoClipboard = true;
            this.flxgrdColumnsCollection.AutoGenerateColumns = false;
            this.flxgrdColumnsCollection.ColumnInfo = "3,1,0,0,0,90,Columns:1{Width:260;Name:\"GridColumns\";Caption:\"Runtable Columns\";}\t2" +
    "{Name:\"FileColumns\";Caption:\"File Columns\";}\t";
            this.flxgrdColumnsCollection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flxgrdColumnsCollection.ExtendLastCol = true;
            this.flxgrdColumnsCollection.Location = new System.Drawing.Point(20, 20);
            this.flxgrdColumnsCollection.Name = "flxgrdColumnsCollection";
            this.flxgrdColumnsCollection.Rows.Count = 1;
            this.flxgrdColumnsCollection.Rows.DefaultSize = 18;
            this.flxgrdColumnsCollection.ShowCellLabels = true;
            this.flxgrdColumnsCollection.ShowErrors = true;
            this.flxgrdColumnsCollection.Size = new System.Drawing.Size(555, 475);
            this.flxgrdColumnsCollection.StyleInfo = resources.GetString("flxgrdColumnsCollection.StyleInfo");
            this.flxgrdColumnsCollection.TabIndex = 0;
            this.flxgrdColumnsCollection.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
            // 
            // butOpen
            // 
            this.butOpen.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.butOpen.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butOpen.Location = new System.Drawing.Point(407, 520);
            this.butOpen.Name = "butOpen";
            this.butOpen.Size = new System.Drawing.Size(75, 23);
            this.butOpen.TabIndex = 1;
            this.butOpen.Text = "&Open";
            this.butOpen.UseVisualStyleBackColor = true;
            this.butOpen.Click += new System.EventHandler(this.ButOpenClick);
            // 
            // butImport
            // 
            this.butImport.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.butImport.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butImport.Location = new System.Drawing.Point(500, 520);
            this.butImport.Name = "butImport";
            this.butImport.Size = new System.Drawing.Size(75, 23);
            this.butImport.TabIndex = 2;
            this.butImport.Text = "&Import";
            this.butImport.UseVisualStyleBackColor = true;
            this.butImport.Click += new System.EventHandler(this.ButImportClick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.picBoxHelp);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(595, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(22, 555);
            this.panel1.TabIndex = 1;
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
            this.picBoxHelp.Click += new System.EventHandler(this.PicBoxHelpClick);
            // 
            // frmImportRuntableMapping
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(250)))));
            this.ClientSize = new System.Drawing.Size(617, 555);
            this.Controls.Add(this.pnlGridData);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmImportRuntableMapping";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Import Runtable Mapping";
            this.Load += new System.EventHandler(this.FrmImportRuntableMappingLoad);
            this.pnlGridData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.flxgrdColumnsCollection)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxHelp)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel pnlGridData;
        private CustomUIControls.SHButton butImport;
        private CustomUIControls.SHButton butOpen;
        private C1.Win.C1FlexGrid.C1FlexGrid flxgrdRuntable;
        private C1.Win.C1FlexGrid.C1FlexGrid flxgrdColumnsCollection;
        private System.Windows.Forms.Panel panel1;
        private C1.Win.C1Input.C1PictureBox picBoxHelp;

    }
}
