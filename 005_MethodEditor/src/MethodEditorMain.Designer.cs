using System.Windows.Forms;
using CustomUIControls;
namespace MethodEditor
{
    partial class MethodEditorMain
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MethodEditorMain));
            this.rbnMethodEditor = new C1.Win.C1Ribbon.C1Ribbon();
            this.ribbonApplicationMenu1 = new C1.Win.C1Ribbon.RibbonApplicationMenu();
            this.ribbonConfigToolBar1 = new C1.Win.C1Ribbon.RibbonConfigToolBar();
            this.ribbonQat1 = new C1.Win.C1Ribbon.RibbonQat();
            this.rbnTabFile = new C1.Win.C1Ribbon.RibbonTab();
            this.rbnGrpFile = new C1.Win.C1Ribbon.RibbonGroup();
            this.butNew = new C1.Win.C1Ribbon.RibbonButton();
            this.butSave = new C1.Win.C1Ribbon.RibbonButton();
            this.butSaveAs = new C1.Win.C1Ribbon.RibbonButton();
            this.butOpen = new C1.Win.C1Ribbon.RibbonButton();
            this.butDelete = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonToolBar1 = new C1.Win.C1Ribbon.RibbonToolBar();
            this.rbnGrpView = new C1.Win.C1Ribbon.RibbonGroup();
            this.butView = new C1.Win.C1Ribbon.RibbonButton();
            this.rbnGrpPrintPreview = new C1.Win.C1Ribbon.RibbonGroup();
            this.butPreview = new C1.Win.C1Ribbon.RibbonButton();
            this.butPrint = new C1.Win.C1Ribbon.RibbonButton();
            this.rbnGrpMethodImpExp = new C1.Win.C1Ribbon.RibbonGroup();
            this.butMethodImport = new C1.Win.C1Ribbon.RibbonButton();
            this.butMethodExport = new C1.Win.C1Ribbon.RibbonButton();
            this.rbnTabHelp = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroup1 = new C1.Win.C1Ribbon.RibbonGroup();
            this.rbnBtnContent = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup2 = new C1.Win.C1Ribbon.RibbonGroup();
            this.rbnBtnAbout = new C1.Win.C1Ribbon.RibbonButton();
            this.rbnTabExit = new C1.Win.C1Ribbon.RibbonTab();
            this.cdCoreMain = new C1.Win.C1Command.C1CommandDock();
            this.dtCoreMain = new C1.Win.C1Command.C1DockingTab();
            this.dtProject = new C1.Win.C1Command.C1DockingTabPage();
            this.sizerProject = new C1.Win.C1Sizer.C1Sizer();
            this.trvProject = new CustomUIControls.SHTreeView();
            this.imgListProject = new System.Windows.Forms.ImageList(this.components);
            this.statusBarGbl = new C1.Win.C1Ribbon.C1StatusBar();
            ((System.ComponentModel.ISupportInitialize)(this.rbnMethodEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cdCoreMain)).BeginInit();
            this.cdCoreMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtCoreMain)).BeginInit();
            this.dtCoreMain.SuspendLayout();
            this.dtProject.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sizerProject)).BeginInit();
            this.sizerProject.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarGbl)).BeginInit();
            this.SuspendLayout();
            // 
            // rbnMethodEditor
            // 
            this.rbnMethodEditor.ApplicationMenuHolder = this.ribbonApplicationMenu1;
            this.rbnMethodEditor.ConfigToolBarHolder = this.ribbonConfigToolBar1;
            this.rbnMethodEditor.Location = new System.Drawing.Point(0, 0);
            this.rbnMethodEditor.Name = "rbnMethodEditor";
            this.rbnMethodEditor.QatHolder = this.ribbonQat1;
            this.rbnMethodEditor.Size = new System.Drawing.Size(1033, 156);
            this.rbnMethodEditor.Tabs.Add(this.rbnTabFile);
            this.rbnMethodEditor.Tabs.Add(this.rbnTabHelp);
            this.rbnMethodEditor.Tabs.Add(this.rbnTabExit);
            this.rbnMethodEditor.ToolTipSettings.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.rbnMethodEditor.ToolTipSettings.Images.Add(new C1.Win.C1Ribbon.ImageEntry("new_16x16.ico", null));
            this.rbnMethodEditor.ToolTipSettings.Images.Add(new C1.Win.C1Ribbon.ImageEntry("edit_16x16.ico", ((System.Drawing.Image)(resources.GetObject("rbnMethodEditor.ToolTipSettings.Images")))));
            this.rbnMethodEditor.ToolTipSettings.Images.Add(new C1.Win.C1Ribbon.ImageEntry("exit.ico", ((System.Drawing.Image)(resources.GetObject("rbnMethodEditor.ToolTipSettings.Images1")))));
            this.rbnMethodEditor.ToolTipSettings.Images.Add(new C1.Win.C1Ribbon.ImageEntry("Preview.ico", ((System.Drawing.Image)(resources.GetObject("rbnMethodEditor.ToolTipSettings.Images2")))));
            this.rbnMethodEditor.ToolTipSettings.Images.Add(new C1.Win.C1Ribbon.ImageEntry("preview.png", ((System.Drawing.Image)(resources.GetObject("rbnMethodEditor.ToolTipSettings.Images3")))));
            this.rbnMethodEditor.ToolTipSettings.Images.Add(new C1.Win.C1Ribbon.ImageEntry("exit.png", ((System.Drawing.Image)(resources.GetObject("rbnMethodEditor.ToolTipSettings.Images4")))));
            this.rbnMethodEditor.ToolTipSettings.InitialDelay = 2000;
            this.rbnMethodEditor.ToolTipSettings.IsBalloon = true;
            this.rbnMethodEditor.ToolTipSettings.ShowAlways = true;
            this.rbnMethodEditor.Click += new System.EventHandler(this.rbnMethodEditor_Click);
            // 
            // ribbonApplicationMenu1
            // 
            this.ribbonApplicationMenu1.Name = "ribbonApplicationMenu1";
            this.ribbonApplicationMenu1.Visible = false;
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
            this.rbnTabFile.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.rbnTabFile.Groups.Add(this.rbnGrpFile);
            this.rbnTabFile.Groups.Add(this.rbnGrpView);
            this.rbnTabFile.Groups.Add(this.rbnGrpPrintPreview);
            this.rbnTabFile.Groups.Add(this.rbnGrpMethodImpExp);
            this.rbnTabFile.Name = "rbnTabFile";
            this.rbnTabFile.Text = "&Method";
            // 
            // rbnGrpFile
            // 
            this.rbnGrpFile.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.rbnGrpFile.Image = ((System.Drawing.Image)(resources.GetObject("rbnGrpFile.Image")));
            this.rbnGrpFile.Items.Add(this.butNew);
            this.rbnGrpFile.Items.Add(this.butSave);
            this.rbnGrpFile.Items.Add(this.butSaveAs);
            this.rbnGrpFile.Items.Add(this.butOpen);
            this.rbnGrpFile.Items.Add(this.butDelete);
            this.rbnGrpFile.Items.Add(this.ribbonToolBar1);
            this.rbnGrpFile.Name = "rbnGrpFile";
            // 
            // butNew
            // 
            this.butNew.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butNew.LargeImage = ((System.Drawing.Image)(resources.GetObject("butNew.LargeImage")));
            this.butNew.Name = "butNew";
            this.butNew.SmallImage = ((System.Drawing.Image)(resources.GetObject("butNew.SmallImage")));
            this.butNew.Text = "&New";
            this.butNew.ToolTip = "Create new method";
            this.butNew.Click += new System.EventHandler(this.rbnBtnNew_Click);
            // 
            // butSave
            // 
            this.butSave.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butSave.LargeImage = ((System.Drawing.Image)(resources.GetObject("butSave.LargeImage")));
            this.butSave.Name = "butSave";
            this.butSave.SmallImage = ((System.Drawing.Image)(resources.GetObject("butSave.SmallImage")));
            this.butSave.Text = "&Save";
            this.butSave.ToolTip = "Save method";
            this.butSave.Click += new System.EventHandler(this.rbnBtnSave_Click);
            // 
            // butSaveAs
            // 
            this.butSaveAs.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butSaveAs.Name = "butSaveAs";
            this.butSaveAs.SmallImage = ((System.Drawing.Image)(resources.GetObject("butSaveAs.SmallImage")));
            this.butSaveAs.Text = "S&ave As";
            this.butSaveAs.ToolTip = "Save as file with new name of method";
            this.butSaveAs.Click += new System.EventHandler(this.rbnBtnSaveAs_Click);
            // 
            // butOpen
            // 
            this.butOpen.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butOpen.Name = "butOpen";
            this.butOpen.SmallImage = ((System.Drawing.Image)(resources.GetObject("butOpen.SmallImage")));
            this.butOpen.Text = "&Open";
            this.butOpen.ToolTip = "Open method ";
            this.butOpen.Click += new System.EventHandler(this.rbnBtnOpen_Click);
            // 
            // butDelete
            // 
            this.butDelete.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butDelete.Name = "butDelete";
            this.butDelete.SmallImage = ((System.Drawing.Image)(resources.GetObject("butDelete.SmallImage")));
            this.butDelete.Text = "&Delete";
            this.butDelete.ToolTip = "Delete method";
            this.butDelete.Click += new System.EventHandler(this.rbnBtnDelete_Click);
            // 
            // ribbonToolBar1
            // 
            this.ribbonToolBar1.Name = "ribbonToolBar1";
            // 
            // rbnGrpView
            // 
            this.rbnGrpView.Items.Add(this.butView);
            this.rbnGrpView.Name = "rbnGrpView";
            this.rbnGrpView.Visible = false;
            // 
            // butView
            // 
            this.butView.LargeImage = ((System.Drawing.Image)(resources.GetObject("butView.LargeImage")));
            this.butView.Name = "butView";
            this.butView.SmallImage = ((System.Drawing.Image)(resources.GetObject("butView.SmallImage")));
            this.butView.Text = "&View";
            this.butView.ToolTip = "View methods with open and delete functionality";
            this.butView.Click += new System.EventHandler(this.rbnBtnView_Click);
            // 
            // rbnGrpPrintPreview
            // 
            this.rbnGrpPrintPreview.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.rbnGrpPrintPreview.Items.Add(this.butPreview);
            this.rbnGrpPrintPreview.Items.Add(this.butPrint);
            this.rbnGrpPrintPreview.Name = "rbnGrpPrintPreview";
            // 
            // butPreview
            // 
            this.butPreview.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butPreview.LargeImage = ((System.Drawing.Image)(resources.GetObject("butPreview.LargeImage")));
            this.butPreview.Name = "butPreview";
            this.butPreview.Text = "P&review";
            this.butPreview.ToolTip = "preview the methods";
            this.butPreview.Click += new System.EventHandler(this.ribbonButton1_Click);
            // 
            // butPrint
            // 
            this.butPrint.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butPrint.LargeImage = ((System.Drawing.Image)(resources.GetObject("butPrint.LargeImage")));
            this.butPrint.Name = "butPrint";
            this.butPrint.SmallImage = ((System.Drawing.Image)(resources.GetObject("butPrint.SmallImage")));
            this.butPrint.Text = "&Print";
            this.butPrint.ToolTip = "Print the methods";
            this.butPrint.Click += new System.EventHandler(this.rbnbtnPrint_Click);
            // 
            // rbnGrpMethodImpExp
            // 
            this.rbnGrpMethodImpExp.Items.Add(this.butMethodImport);
            this.rbnGrpMethodImpExp.Items.Add(this.butMethodExport);
            this.rbnGrpMethodImpExp.Name = "rbnGrpMethodImpExp";
            // 
            // butMethodImport
            // 
            this.butMethodImport.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butMethodImport.LargeImage = ((System.Drawing.Image)(resources.GetObject("butMethodImport.LargeImage")));
            this.butMethodImport.Name = "butMethodImport";
            this.butMethodImport.SmallImage = ((System.Drawing.Image)(resources.GetObject("butMethodImport.SmallImage")));
            this.butMethodImport.Text = "Import";
            this.butMethodImport.ToolTip = "Import method";
            this.butMethodImport.Click += new System.EventHandler(this.butMethodImport_Click);
            // 
            // butMethodExport
            // 
            this.butMethodExport.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butMethodExport.LargeImage = ((System.Drawing.Image)(resources.GetObject("butMethodExport.LargeImage")));
            this.butMethodExport.Name = "butMethodExport";
            this.butMethodExport.SmallImage = ((System.Drawing.Image)(resources.GetObject("butMethodExport.SmallImage")));
            this.butMethodExport.Text = "Export";
            this.butMethodExport.ToolTip = "Export method";
            this.butMethodExport.Click += new System.EventHandler(this.butMethodExport_Click);
            // 
            // rbnTabHelp
            // 
            this.rbnTabHelp.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.rbnTabHelp.Groups.Add(this.ribbonGroup1);
            this.rbnTabHelp.Groups.Add(this.ribbonGroup2);
            this.rbnTabHelp.Name = "rbnTabHelp";
            this.rbnTabHelp.Text = "&Help";
            // 
            // ribbonGroup1
            // 
            this.ribbonGroup1.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.ribbonGroup1.Items.Add(this.rbnBtnContent);
            this.ribbonGroup1.Name = "ribbonGroup1";
            // 
            // rbnBtnContent
            // 
            this.rbnBtnContent.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.rbnBtnContent.LargeImage = ((System.Drawing.Image)(resources.GetObject("rbnBtnContent.LargeImage")));
            this.rbnBtnContent.Name = "rbnBtnContent";
            this.rbnBtnContent.SmallImage = ((System.Drawing.Image)(resources.GetObject("rbnBtnContent.SmallImage")));
            this.rbnBtnContent.Text = "ServiceLink Help";
            this.rbnBtnContent.Click += new System.EventHandler(this.rbnBtnContent_Click);
            // 
            // ribbonGroup2
            // 
            this.ribbonGroup2.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.ribbonGroup2.Items.Add(this.rbnBtnAbout);
            this.ribbonGroup2.Name = "ribbonGroup2";
            // 
            // rbnBtnAbout
            // 
            this.rbnBtnAbout.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.rbnBtnAbout.LargeImage = ((System.Drawing.Image)(resources.GetObject("rbnBtnAbout.LargeImage")));
            this.rbnBtnAbout.Name = "rbnBtnAbout";
            this.rbnBtnAbout.SmallImage = ((System.Drawing.Image)(resources.GetObject("rbnBtnAbout.SmallImage")));
            this.rbnBtnAbout.Text = "About ServiceLink";
            this.rbnBtnAbout.Click += new System.EventHandler(this.rbnBtnAbout_Click);
            // 
            // rbnTabExit
            // 
            this.rbnTabExit.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.rbnTabExit.Name = "rbnTabExit";
            this.rbnTabExit.Text = "Exit";
            this.rbnTabExit.Visible = false;
            // 
            // cdCoreMain
            // 
            this.cdCoreMain.Controls.Add(this.dtCoreMain);
            this.cdCoreMain.Dock = System.Windows.Forms.DockStyle.Left;
            this.cdCoreMain.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cdCoreMain.Id = 2;
            this.cdCoreMain.Location = new System.Drawing.Point(0, 156);
            this.cdCoreMain.Name = "cdCoreMain";
            this.cdCoreMain.Size = new System.Drawing.Size(173, 556);
            this.cdCoreMain.Visible = false;
            // 
            // dtCoreMain
            // 
            this.dtCoreMain.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.dtCoreMain.Animate = false;
            this.dtCoreMain.AutoHiding = true;
            this.dtCoreMain.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dtCoreMain.CanAutoHide = true;
            this.dtCoreMain.CanMoveTabs = true;
            this.dtCoreMain.Controls.Add(this.dtProject);
            this.dtCoreMain.Location = new System.Drawing.Point(0, 0);
            this.dtCoreMain.Name = "dtCoreMain";
            this.dtCoreMain.SelectedIndex = 2;
            this.dtCoreMain.ShowCaption = true;
            this.dtCoreMain.ShowSingleTab = false;
            this.dtCoreMain.ShowToolTips = true;
            this.dtCoreMain.Size = new System.Drawing.Size(173, 556);
            this.dtCoreMain.SplitterWidth = 1;
            this.dtCoreMain.TabIndex = 0;
            this.dtCoreMain.TabSizeMode = C1.Win.C1Command.TabSizeModeEnum.FillAllTabs;
            this.dtCoreMain.TabsSpacing = 5;
            this.dtCoreMain.TabStyle = C1.Win.C1Command.TabStyleEnum.VS2010;
            this.dtCoreMain.VisualStyle = C1.Win.C1Command.VisualStyle.Office2010Blue;
            this.dtCoreMain.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
            // 
            // dtProject
            // 
            this.dtProject.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(250)))));
            this.dtProject.CaptionVisible = true;
            this.dtProject.Controls.Add(this.sizerProject);
            this.dtProject.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtProject.Location = new System.Drawing.Point(0, 0);
            this.dtProject.Name = "dtProject";
            this.dtProject.Size = new System.Drawing.Size(172, 555);
            this.dtProject.TabBackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.dtProject.TabBackColorSelected = System.Drawing.SystemColors.GradientInactiveCaption;
            this.dtProject.TabForeColorSelected = System.Drawing.SystemColors.ControlText;
            this.dtProject.TabIndex = 2;
            this.dtProject.Text = "Methods";
            // 
            // sizerProject
            // 
            this.sizerProject.Controls.Add(this.trvProject);
            this.sizerProject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerProject.GridDefinition = "98.501872659176:False:False;\t95.3488372093023:False:False;";
            this.sizerProject.Location = new System.Drawing.Point(0, 21);
            this.sizerProject.Name = "sizerProject";
            this.sizerProject.Size = new System.Drawing.Size(172, 534);
            this.sizerProject.TabIndex = 3;
            // 
            // trvProject
            // 
            this.trvProject.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(250)))));
            this.trvProject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvProject.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trvProject.Location = new System.Drawing.Point(0, 0);
            this.trvProject.Name = "trvProject";
            this.trvProject.Size = new System.Drawing.Size(172, 534);
            this.trvProject.TabIndex = 1;
            this.trvProject.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvProject_AfterSelect);
            this.trvProject.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvProject_NodeMouseClick);
            // 
            // imgListProject
            // 
            this.imgListProject.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListProject.ImageStream")));
            this.imgListProject.Images.Add(new System.Drawing.Bitmap(1, 1)); // the plain resx holds no image stream: a blank placeholder for image 0
            this.imgListProject.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListProject.Images.SetKeyName(0, "218.png");
            // 
            // statusBarGbl
            // 
            this.statusBarGbl.Location = new System.Drawing.Point(0, 712);
            this.statusBarGbl.Name = "statusBarGbl";
            this.statusBarGbl.Size = new System.Drawing.Size(1033, 23);
            // 
            // MethodEditorMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(250)))));
            this.ClientSize = new System.Drawing.Size(1033, 735);
            this.Controls.Add(this.cdCoreMain);
            this.Controls.Add(this.rbnMethodEditor);
            this.Controls.Add(this.statusBarGbl);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "MethodEditorMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Method Editor";
            this.Load += new System.EventHandler(this.MethodEditorMain_Load);
            ((System.ComponentModel.ISupportInitialize)(this.rbnMethodEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cdCoreMain)).EndInit();
            this.cdCoreMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtCoreMain)).EndInit();
            this.dtCoreMain.ResumeLayout(false);
            this.dtProject.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sizerProject)).EndInit();
            this.sizerProject.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarGbl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


        private C1.Win.C1Ribbon.RibbonApplicationMenu ribbonApplicationMenu1;
        private C1.Win.C1Ribbon.RibbonConfigToolBar ribbonConfigToolBar1;
        private C1.Win.C1Ribbon.RibbonQat ribbonQat1;
        private C1.Win.C1Ribbon.RibbonButton butNew;
        private C1.Win.C1Ribbon.RibbonButton butSave;
        private C1.Win.C1Ribbon.RibbonTab rbnTabFile;
        private C1.Win.C1Ribbon.RibbonGroup rbnGrpFile;
        private C1.Win.C1Ribbon.RibbonButton butSaveAs;
        private C1.Win.C1Ribbon.RibbonButton butOpen;
        private C1.Win.C1Ribbon.RibbonButton butDelete;
        private C1.Win.C1Ribbon.RibbonToolBar ribbonToolBar1;
        private C1.Win.C1Ribbon.RibbonGroup rbnGrpView;
        private C1.Win.C1Ribbon.RibbonButton butView;
        private C1.Win.C1Ribbon.RibbonTab rbnTabHelp;
        private C1.Win.C1Ribbon.RibbonGroup rbnGrpPrintPreview;
        private C1.Win.C1Ribbon.RibbonButton butPreview;
        private C1.Win.C1Command.C1DockingTab dtCoreMain;
        private C1.Win.C1Sizer.C1Sizer sizerProject;
        private System.Windows.Forms.ImageList imgListProject;
        public C1.Win.C1Ribbon.C1Ribbon rbnMethodEditor;
        private C1.Win.C1Ribbon.RibbonTab rbnTabExit;
        private SHTreeView trvProject;
        public C1.Win.C1Ribbon.C1StatusBar statusBarGbl;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup1;
        private C1.Win.C1Ribbon.RibbonButton rbnBtnContent;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup2;
        private C1.Win.C1Ribbon.RibbonButton rbnBtnAbout;
        public C1.Win.C1Command.C1CommandDock cdCoreMain;
        public C1.Win.C1Command.C1DockingTabPage dtProject;
        private C1.Win.C1Ribbon.RibbonGroup rbnGrpMethodImpExp;
        private C1.Win.C1Ribbon.RibbonButton butMethodImport;
        private C1.Win.C1Ribbon.RibbonButton butMethodExport;
        private C1.Win.C1Ribbon.RibbonButton butPrint;
    }
}
