namespace CoreMain
{
    partial class frmResultsView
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmResultsView));
            this.rbnMethodEditor = new C1.Win.C1Ribbon.C1Ribbon();
            this.ribbonApplicationMenu1 = new C1.Win.C1Ribbon.RibbonApplicationMenu();
            this.ribbonConfigToolBar1 = new C1.Win.C1Ribbon.RibbonConfigToolBar();
            this.ribbonQat1 = new C1.Win.C1Ribbon.RibbonQat();
            this.rbnTabFile = new C1.Win.C1Ribbon.RibbonTab();
            this.rbnGrpView = new C1.Win.C1Ribbon.RibbonGroup();
            this.butSaveAsHTML = new C1.Win.C1Ribbon.RibbonButton();
            this.rbnGrpPrint = new C1.Win.C1Ribbon.RibbonGroup();
            this.butPrintResults = new C1.Win.C1Ribbon.RibbonButton();
            this.butPrintAll = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup1 = new C1.Win.C1Ribbon.RibbonGroup();
            this.butLeft = new C1.Win.C1Ribbon.RibbonButton();
            this.butRight = new C1.Win.C1Ribbon.RibbonButton();
            this.wbResults = new System.Windows.Forms.WebBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.rbnMethodEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // rbnMethodEditor
            // 
            this.rbnMethodEditor.ApplicationMenuHolder = this.ribbonApplicationMenu1;
            this.rbnMethodEditor.ConfigToolBarHolder = this.ribbonConfigToolBar1;
            this.rbnMethodEditor.Location = new System.Drawing.Point(0, 0);
            this.rbnMethodEditor.Name = "rbnMethodEditor";
            this.rbnMethodEditor.QatHolder = this.ribbonQat1;
            this.rbnMethodEditor.Size = new System.Drawing.Size(839, 156);
            this.rbnMethodEditor.Tabs.Add(this.rbnTabFile);
            this.rbnMethodEditor.ToolTipSettings.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.rbnMethodEditor.ToolTipSettings.Images.Add(new C1.Win.C1Ribbon.ImageEntry("new_16x16.ico", ((System.Drawing.Image)(null))));
            this.rbnMethodEditor.ToolTipSettings.Images.Add(new C1.Win.C1Ribbon.ImageEntry("edit_16x16.ico", ((System.Drawing.Image)(resources.GetObject("rbnMethodEditor.ToolTipSettings.Images")))));
            this.rbnMethodEditor.ToolTipSettings.Images.Add(new C1.Win.C1Ribbon.ImageEntry("exit.ico", ((System.Drawing.Image)(resources.GetObject("rbnMethodEditor.ToolTipSettings.Images1")))));
            this.rbnMethodEditor.ToolTipSettings.Images.Add(new C1.Win.C1Ribbon.ImageEntry("Preview.ico", ((System.Drawing.Image)(resources.GetObject("rbnMethodEditor.ToolTipSettings.Images2")))));
            this.rbnMethodEditor.ToolTipSettings.Images.Add(new C1.Win.C1Ribbon.ImageEntry("preview.png", ((System.Drawing.Image)(resources.GetObject("rbnMethodEditor.ToolTipSettings.Images3")))));
            this.rbnMethodEditor.ToolTipSettings.Images.Add(new C1.Win.C1Ribbon.ImageEntry("exit.png", ((System.Drawing.Image)(resources.GetObject("rbnMethodEditor.ToolTipSettings.Images4")))));
            this.rbnMethodEditor.ToolTipSettings.InitialDelay = 2000;
            this.rbnMethodEditor.ToolTipSettings.IsBalloon = true;
            this.rbnMethodEditor.ToolTipSettings.ShowAlways = true;
            // 
            // ribbonApplicationMenu1
            // 
            this.ribbonApplicationMenu1.Name = "ribbonApplicationMenu1";
            this.ribbonApplicationMenu1.Win7Look = true;
            // 
            // ribbonConfigToolBar1
            // 
            this.ribbonConfigToolBar1.Name = "ribbonConfigToolBar1";
            // 
            // ribbonQat1
            // 
            this.ribbonQat1.Name = "ribbonQat1";
            // 
            // rbnTabFile
            // 
            this.rbnTabFile.Groups.Add(this.rbnGrpView);
            this.rbnTabFile.Groups.Add(this.rbnGrpPrint);
            this.rbnTabFile.Groups.Add(this.ribbonGroup1);
            this.rbnTabFile.Name = "rbnTabFile";
            this.rbnTabFile.Text = "Result";
            // 
            // rbnGrpView
            // 
            this.rbnGrpView.Items.Add(this.butSaveAsHTML);
            this.rbnGrpView.Name = "rbnGrpView";
            // 
            // butSaveAsHTML
            // 
            this.butSaveAsHTML.LargeImage = global::CoreMain.Properties.Resources.save;
            this.butSaveAsHTML.Name = "butSaveAsHTML";
            this.butSaveAsHTML.SmallImage = ((System.Drawing.Image)(resources.GetObject("butSaveAsHTML.SmallImage")));
            this.butSaveAsHTML.Text = "Save as HMTL";
            this.butSaveAsHTML.ToolTip = "save file as html format";
            this.butSaveAsHTML.Click += new System.EventHandler(this.ButSaveAsHTMLClick);
            // 
            // rbnGrpPrint
            // 
            this.rbnGrpPrint.Items.Add(this.butPrintResults);
            this.rbnGrpPrint.Items.Add(this.butPrintAll);
            this.rbnGrpPrint.Name = "rbnGrpPrint";
            // 
            // butPrintResults
            // 
            this.butPrintResults.LargeImage = ((System.Drawing.Image)(resources.GetObject("butPrintResults.LargeImage")));
            this.butPrintResults.Name = "butPrintResults";
            this.butPrintResults.Text = "Print";
            this.butPrintResults.ToolTip = "Print results";
            this.butPrintResults.Click += new System.EventHandler(this.ButPrintResultsClick);
            // 
            // butPrintAll
            // 
            this.butPrintAll.LargeImage = ((System.Drawing.Image)(resources.GetObject("butPrintAll.LargeImage")));
            this.butPrintAll.Name = "butPrintAll";
            this.butPrintAll.SmallImage = ((System.Drawing.Image)(resources.GetObject("butPrintAll.SmallImage")));
            this.butPrintAll.Text = "Print All";
            this.butPrintAll.Click += new System.EventHandler(this.ButPrintAllClick);
            // 
            // ribbonGroup1
            // 
            this.ribbonGroup1.Items.Add(this.butLeft);
            this.ribbonGroup1.Items.Add(this.butRight);
            this.ribbonGroup1.Name = "ribbonGroup1";
            // 
            // butLeft
            // 
            this.butLeft.Enabled = false;
            this.butLeft.LargeImage = ((System.Drawing.Image)(resources.GetObject("butLeft.LargeImage")));
            this.butLeft.Name = "butLeft";
            this.butLeft.SmallImage = ((System.Drawing.Image)(resources.GetObject("butLeft.SmallImage")));
            this.butLeft.Text = "Back";
            this.butLeft.Click += new System.EventHandler(this.ButLeftClick);
            // 
            // butRight
            // 
            this.butRight.Enabled = false;
            this.butRight.LargeImage = ((System.Drawing.Image)(resources.GetObject("butRight.LargeImage")));
            this.butRight.Name = "butRight";
            this.butRight.SmallImage = ((System.Drawing.Image)(resources.GetObject("butRight.SmallImage")));
            this.butRight.Text = "Next";
            this.butRight.Click += new System.EventHandler(this.ButRightClick);
            // 
            // wbResults
            // 
            this.wbResults.AllowWebBrowserDrop = false;
            this.wbResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbResults.IsWebBrowserContextMenuEnabled = false;
            this.wbResults.Location = new System.Drawing.Point(0, 156);
            this.wbResults.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbResults.Name = "wbResults";
            this.wbResults.Size = new System.Drawing.Size(839, 564);
            this.wbResults.TabIndex = 4;
            this.wbResults.WebBrowserShortcutsEnabled = false;
            // 
            // frmResultsView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackgroundColor = System.Drawing.Color.FromArgb(234, 241, 250);
            this.ClientSize = new System.Drawing.Size(839, 720);
            this.Controls.Add(this.wbResults);
            this.Controls.Add(this.rbnMethodEditor);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "frmResultsView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Result View";
            this.Load += new System.EventHandler(this.ResultsViewLoad);
            ((System.ComponentModel.ISupportInitialize)(this.rbnMethodEditor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public C1.Win.C1Ribbon.C1Ribbon rbnMethodEditor;
        private C1.Win.C1Ribbon.RibbonApplicationMenu ribbonApplicationMenu1;
        private C1.Win.C1Ribbon.RibbonConfigToolBar ribbonConfigToolBar1;
        private C1.Win.C1Ribbon.RibbonQat ribbonQat1;
        private C1.Win.C1Ribbon.RibbonTab rbnTabFile;
        private C1.Win.C1Ribbon.RibbonGroup rbnGrpView;
        private C1.Win.C1Ribbon.RibbonButton butSaveAsHTML;
        private C1.Win.C1Ribbon.RibbonGroup rbnGrpPrint;
        private C1.Win.C1Ribbon.RibbonButton butPrintResults;
        private System.Windows.Forms.WebBrowser wbResults;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup1;
        private C1.Win.C1Ribbon.RibbonButton butLeft;
        private C1.Win.C1Ribbon.RibbonButton butRight;
        private C1.Win.C1Ribbon.RibbonButton butPrintAll;
    }
}
