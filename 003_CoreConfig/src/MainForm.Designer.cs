namespace CoreConfig
{
    public partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel panel1;
        public CustomUIControls.SHButton butConfigSave;
        public CustomUIControls.SHButton butConfigEdit;
        public CustomUIControls.SHButton butConfigNew;
        public CustomUIControls.SHButton butconfigDelete;
        public CustomUIControls.SHButton butconfigSaveAs;
        public CustomUIControls.SHButton butConfigView;
        private C1.Win.C1Command.C1DockingTab dtCoreConfig;
        private C1.Win.C1Command.C1DockingTabPage dtConfiguration;
        private C1.Win.C1Sizer.C1Sizer sizerConfig;
        private C1.Win.C1Command.C1CommandDock cdCoreConfig;
        public C1.Win.C1Ribbon.C1StatusBar statusBarGbl;
        public C1.Win.C1Ribbon.C1Ribbon rbnConfiguration;
        private C1.Win.C1Ribbon.RibbonApplicationMenu ribbonApplicationMenu1;
        private C1.Win.C1Ribbon.RibbonConfigToolBar ribbonConfigToolBar1;
        private C1.Win.C1Ribbon.RibbonQat ribbonQat1;
        private C1.Win.C1Ribbon.RibbonTab rbnTabConfiguration;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup1;
        private C1.Win.C1Ribbon.RibbonButton butOpenProject;
        private C1.Win.C1Ribbon.RibbonTab rbnTabPerformanceLog;
        private C1.Win.C1Ribbon.RibbonTab rbnTabError;
        private C1.Win.C1Ribbon.RibbonTab rbnTabHelp;
        private C1.Win.C1Ribbon.RibbonGroup rbnContent;
        private C1.Win.C1Ribbon.RibbonButton rbnBtnContent;
        private C1.Win.C1Ribbon.RibbonGroup rbnAbout;
        private C1.Win.C1Ribbon.RibbonButton rbnBtnAbout;
        private C1.Win.C1Ribbon.RibbonTab rbnTabExit;
        private C1.Win.C1Ribbon.RibbonGroup rbnGrpFile;
        private C1.Win.C1Ribbon.RibbonButton butNew;
        private C1.Win.C1Ribbon.RibbonButton butSave;
        private C1.Win.C1Ribbon.RibbonButton butSaveAs;
        private C1.Win.C1Ribbon.RibbonButton butEdit;
        private C1.Win.C1Ribbon.RibbonButton butDelete;
        private C1.Win.C1Ribbon.RibbonToolBar ribbonToolBar1;
        private C1.Win.C1Ribbon.RibbonGroup rbnGrpView;
        private C1.Win.C1Ribbon.RibbonButton butView;
        private C1.Win.C1Ribbon.RibbonGroup rbnGrpActive;
        private C1.Win.C1Ribbon.RibbonButton butActive;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbnConfiguration = new C1.Win.C1Ribbon.C1Ribbon();
            this.ribbonApplicationMenu1 = new C1.Win.C1Ribbon.RibbonApplicationMenu();
            this.ribbonConfigToolBar1 = new C1.Win.C1Ribbon.RibbonConfigToolBar();
            this.ribbonQat1 = new C1.Win.C1Ribbon.RibbonQat();
            this.rbnTabConfiguration = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroup1 = new C1.Win.C1Ribbon.RibbonGroup();
            this.butOpenProject = new C1.Win.C1Ribbon.RibbonButton();
            this.rbnGrpFile = new C1.Win.C1Ribbon.RibbonGroup();
            this.butNew = new C1.Win.C1Ribbon.RibbonButton();
            this.butSave = new C1.Win.C1Ribbon.RibbonButton();
            this.butSaveAs = new C1.Win.C1Ribbon.RibbonButton();
            this.butEdit = new C1.Win.C1Ribbon.RibbonButton();
            this.butDelete = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonToolBar1 = new C1.Win.C1Ribbon.RibbonToolBar();
            this.rbnGrpView = new C1.Win.C1Ribbon.RibbonGroup();
            this.butView = new C1.Win.C1Ribbon.RibbonButton();
            this.rbnGrpActive = new C1.Win.C1Ribbon.RibbonGroup();
            this.butActive = new C1.Win.C1Ribbon.RibbonButton();
            this.rbnTabPerformanceLog = new C1.Win.C1Ribbon.RibbonTab();
            this.rbnTabError = new C1.Win.C1Ribbon.RibbonTab();
            this.rbnTabHelp = new C1.Win.C1Ribbon.RibbonTab();
            this.rbnContent = new C1.Win.C1Ribbon.RibbonGroup();
            this.rbnBtnContent = new C1.Win.C1Ribbon.RibbonButton();
            this.rbnAbout = new C1.Win.C1Ribbon.RibbonGroup();
            this.rbnBtnAbout = new C1.Win.C1Ribbon.RibbonButton();
            this.rbnTabExit = new C1.Win.C1Ribbon.RibbonTab();
            this.cdCoreConfig = new C1.Win.C1Command.C1CommandDock();
            this.dtCoreConfig = new C1.Win.C1Command.C1DockingTab();
            this.dtConfiguration = new C1.Win.C1Command.C1DockingTabPage();
            this.sizerConfig = new C1.Win.C1Sizer.C1Sizer();
            this.butConfigView = new CustomUIControls.SHButton();
            this.butConfigNew = new CustomUIControls.SHButton();
            this.butconfigDelete = new CustomUIControls.SHButton();
            this.butConfigEdit = new CustomUIControls.SHButton();
            this.butconfigSaveAs = new CustomUIControls.SHButton();
            this.butConfigSave = new CustomUIControls.SHButton();
            this.statusBarGbl = new C1.Win.C1Ribbon.C1StatusBar();
            ((System.ComponentModel.ISupportInitialize)(this.rbnConfiguration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cdCoreConfig)).BeginInit();
            this.cdCoreConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtCoreConfig)).BeginInit();
            this.dtCoreConfig.SuspendLayout();
            this.dtConfiguration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sizerConfig)).BeginInit();
            this.sizerConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarGbl)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(193, 40);
            this.panel1.TabIndex = 29;
            // 
            // rbnConfiguration
            // 
            this.rbnConfiguration.ApplicationMenuHolder = this.ribbonApplicationMenu1;
            this.rbnConfiguration.ConfigToolBarHolder = this.ribbonConfigToolBar1;
            this.rbnConfiguration.Location = new System.Drawing.Point(10, 0);
            this.rbnConfiguration.Name = "rbnConfiguration";
            this.rbnConfiguration.QatHolder = this.ribbonQat1;
            this.rbnConfiguration.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.rbnConfiguration.Size = new System.Drawing.Size(743, 156);
            this.rbnConfiguration.Tabs.Add(this.rbnTabConfiguration);
            this.rbnConfiguration.Tabs.Add(this.rbnTabPerformanceLog);
            this.rbnConfiguration.Tabs.Add(this.rbnTabError);
            this.rbnConfiguration.Tabs.Add(this.rbnTabHelp);
            this.rbnConfiguration.Tabs.Add(this.rbnTabExit);
            this.rbnConfiguration.ToolTipSettings.IsBalloon = true;
            this.rbnConfiguration.ToolTipSettings.ShowAlways = true;
            this.rbnConfiguration.Click += new System.EventHandler(this.rbnConfiguration_Click);
            // 
            // ribbonApplicationMenu1
            // 
            this.ribbonApplicationMenu1.DropDownWidth = 100;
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
            // rbnTabConfiguration
            // 
            this.rbnTabConfiguration.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.rbnTabConfiguration.Groups.Add(this.ribbonGroup1);
            this.rbnTabConfiguration.Groups.Add(this.rbnGrpFile);
            this.rbnTabConfiguration.Groups.Add(this.rbnGrpView);
            this.rbnTabConfiguration.Groups.Add(this.rbnGrpActive);
            this.rbnTabConfiguration.Name = "rbnTabConfiguration";
            this.rbnTabConfiguration.Text = "&Configuration";
            // 
            // ribbonGroup1
            // 
            this.ribbonGroup1.Items.Add(this.butOpenProject);
            this.ribbonGroup1.Name = "ribbonGroup1";
            this.ribbonGroup1.Visible = false;
            // 
            // butOpenProject
            // 
            this.butOpenProject.LargeImage = ((System.Drawing.Image)(resources.GetObject("butOpenProject.LargeImage")));
            this.butOpenProject.Name = "butOpenProject";
            this.butOpenProject.SmallImage = ((System.Drawing.Image)(resources.GetObject("butOpenProject.SmallImage")));
            this.butOpenProject.Text = "Open ";
            this.butOpenProject.ToolTip = "Open project";
            // 
            // rbnGrpFile
            // 
            this.rbnGrpFile.Image = ((System.Drawing.Image)(resources.GetObject("rbnGrpFile.Image")));
            this.rbnGrpFile.Items.Add(this.butNew);
            this.rbnGrpFile.Items.Add(this.butSave);
            this.rbnGrpFile.Items.Add(this.butSaveAs);
            this.rbnGrpFile.Items.Add(this.butEdit);
            this.rbnGrpFile.Items.Add(this.butDelete);
            this.rbnGrpFile.Items.Add(this.ribbonToolBar1);
            this.rbnGrpFile.Name = "rbnGrpFile";
            // 
            // butNew
            // 
            this.butNew.LargeImage = ((System.Drawing.Image)(resources.GetObject("butNew.LargeImage")));
            this.butNew.Name = "butNew";
            this.butNew.SmallImage = ((System.Drawing.Image)(resources.GetObject("butNew.SmallImage")));
            this.butNew.Text = "New";
            this.butNew.ToolTip = "Create new system configuration";
            this.butNew.Click += new System.EventHandler(this.rbnBtnNew_Click);
            // 
            // butSave
            // 
            this.butSave.LargeImage = ((System.Drawing.Image)(resources.GetObject("butSave.LargeImage")));
            this.butSave.Name = "butSave";
            this.butSave.SmallImage = ((System.Drawing.Image)(resources.GetObject("butSave.SmallImage")));
            this.butSave.Text = "Save";
            this.butSave.ToolTip = "Save system configuration";
            this.butSave.Click += new System.EventHandler(this.rbnBtnSave_Click);
            // 
            // butSaveAs
            // 
            this.butSaveAs.Name = "butSaveAs";
            this.butSaveAs.SmallImage = ((System.Drawing.Image)(resources.GetObject("butSaveAs.SmallImage")));
            this.butSaveAs.Text = "Save As";
            this.butSaveAs.ToolTip = "Save  configuration with different name ";
            this.butSaveAs.Click += new System.EventHandler(this.rbnBtnSaveAs_Click);
            // 
            // butEdit
            // 
            this.butEdit.Name = "butEdit";
            this.butEdit.SmallImage = ((System.Drawing.Image)(resources.GetObject("butEdit.SmallImage")));
            this.butEdit.Text = "Edit";
            this.butEdit.ToolTip = "Edit system configuration";
            this.butEdit.Click += new System.EventHandler(this.rbnBtnEdit_Click);
            // 
            // butDelete
            // 
            this.butDelete.Name = "butDelete";
            this.butDelete.SmallImage = ((System.Drawing.Image)(resources.GetObject("butDelete.SmallImage")));
            this.butDelete.Text = "Delete";
            this.butDelete.ToolTip = "Delete system configuration";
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
            // 
            // butView
            // 
            this.butView.LargeImage = ((System.Drawing.Image)(resources.GetObject("butView.LargeImage")));
            this.butView.Name = "butView";
            this.butView.SmallImage = ((System.Drawing.Image)(resources.GetObject("butView.SmallImage")));
            this.butView.Text = "View";
            this.butView.ToolTip = "View configuration and set active configuration.";
            this.butView.Click += new System.EventHandler(this.rbnBtnView_Click);
            // 
            // rbnGrpActive
            // 
            this.rbnGrpActive.Items.Add(this.butActive);
            this.rbnGrpActive.Name = "rbnGrpActive";
            // 
            // butActive
            // 
            this.butActive.LargeImage = ((System.Drawing.Image)(resources.GetObject("butActive.LargeImage")));
            this.butActive.Name = "butActive";
            this.butActive.Text = "Activate";
            this.butActive.ToolTip = "Activate device configuration";
            this.butActive.Click += new System.EventHandler(this.rbnBtnActive_Click);
            // 
            // rbnTabPerformanceLog
            // 
            this.rbnTabPerformanceLog.Name = "rbnTabPerformanceLog";
            this.rbnTabPerformanceLog.Text = "Performance Counter";
            this.rbnTabPerformanceLog.Visible = false;
            // 
            // rbnTabError
            // 
            this.rbnTabError.Name = "rbnTabError";
            this.rbnTabError.Text = "Error Viewer";
            this.rbnTabError.Visible = false;
            // 
            // rbnTabHelp
            // 
            this.rbnTabHelp.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.rbnTabHelp.Groups.Add(this.rbnContent);
            this.rbnTabHelp.Groups.Add(this.rbnAbout);
            this.rbnTabHelp.Name = "rbnTabHelp";
            this.rbnTabHelp.Text = "Help";
            // 
            // rbnContent
            // 
            this.rbnContent.Items.Add(this.rbnBtnContent);
            this.rbnContent.Name = "rbnContent";
            // 
            // rbnBtnContent
            // 
            this.rbnBtnContent.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.rbnBtnContent.LargeImage = ((System.Drawing.Image)(resources.GetObject("rbnBtnContent.LargeImage")));
            this.rbnBtnContent.Name = "rbnBtnContent";
            this.rbnBtnContent.SmallImage = ((System.Drawing.Image)(resources.GetObject("rbnBtnContent.SmallImage")));
            this.rbnBtnContent.Text = "Help on ServiceLink configuration";
            this.rbnBtnContent.Click += new System.EventHandler(this.rbnBtnContent_Click);
            // 
            // rbnAbout
            // 
            this.rbnAbout.Items.Add(this.rbnBtnAbout);
            this.rbnAbout.Name = "rbnAbout";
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
            // cdCoreConfig
            // 
            this.cdCoreConfig.Controls.Add(this.dtCoreConfig);
            this.cdCoreConfig.Dock = System.Windows.Forms.DockStyle.Left;
            this.cdCoreConfig.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cdCoreConfig.Id = 2;
            this.cdCoreConfig.Location = new System.Drawing.Point(0, 0);
            this.cdCoreConfig.Name = "cdCoreConfig";
            this.cdCoreConfig.Size = new System.Drawing.Size(10, 447);
            this.cdCoreConfig.Visible = false;
            // 
            // dtCoreConfig
            // 
            this.dtCoreConfig.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.dtCoreConfig.AutoHiding = true;
            this.dtCoreConfig.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dtCoreConfig.CanAutoHide = true;
            this.dtCoreConfig.CanMoveTabs = true;
            this.dtCoreConfig.Controls.Add(this.dtConfiguration);
            this.dtCoreConfig.Location = new System.Drawing.Point(0, 0);
            this.dtCoreConfig.Name = "dtCoreConfig";
            this.dtCoreConfig.ShowCaption = true;
            this.dtCoreConfig.ShowSingleTab = false;
            this.dtCoreConfig.ShowToolTips = true;
            this.dtCoreConfig.Size = new System.Drawing.Size(10, 447);
            this.dtCoreConfig.SplitterWidth = 1;
            this.dtCoreConfig.TabIndex = 30;
            this.dtCoreConfig.TabSizeMode = C1.Win.C1Command.TabSizeModeEnum.Fit;
            this.dtCoreConfig.TabsSpacing = 5;
            this.dtCoreConfig.TabStyle = C1.Win.C1Command.TabStyleEnum.Office2010;
            this.dtCoreConfig.VisualStyle = C1.Win.C1Command.VisualStyle.Custom;
            this.dtCoreConfig.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
            this.dtCoreConfig.AutoHidingChanged += new System.EventHandler(this.dtCoreConfig_AutoHidingChanged);
            // 
            // dtConfiguration
            // 
            this.dtConfiguration.BackColor = System.Drawing.Color.FromArgb(234, 241, 250);
            this.dtConfiguration.CaptionVisible = true;
            this.dtConfiguration.Controls.Add(this.sizerConfig);
            this.dtConfiguration.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.dtConfiguration.Location = new System.Drawing.Point(0, 0);
            this.dtConfiguration.Name = "dtConfiguration";
            this.dtConfiguration.Size = new System.Drawing.Size(9, 446);
            this.dtConfiguration.TabBackColor = System.Drawing.Color.FromArgb(234, 241, 250);
            this.dtConfiguration.TabBackColorSelected = System.Drawing.Color.FromArgb(234, 241, 250);
            this.dtConfiguration.TabForeColorSelected = System.Drawing.SystemColors.ControlText;
            this.dtConfiguration.TabIndex = 2;
            this.dtConfiguration.TabStop = false;
            this.dtConfiguration.Text = "Configuration";
            // 
            // sizerConfig
            // 
            this.sizerConfig.Controls.Add(this.butConfigView);
            this.sizerConfig.Controls.Add(this.butConfigNew);
            this.sizerConfig.Controls.Add(this.butconfigDelete);
            this.sizerConfig.Controls.Add(this.butConfigEdit);
            this.sizerConfig.Controls.Add(this.butconfigSaveAs);
            this.sizerConfig.Controls.Add(this.butConfigSave);
            this.sizerConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerConfig.GridDefinition = resources.GetString("sizerConfig.GridDefinition");
            this.sizerConfig.Location = new System.Drawing.Point(0, 21);
            this.sizerConfig.Name = "sizerConfig";
            this.sizerConfig.Size = new System.Drawing.Size(9, 425);
            this.sizerConfig.TabIndex = 1;
            // 
            // butConfigView
            // 
            this.butConfigView.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butConfigView.Location = new System.Drawing.Point(4, 198);
            this.butConfigView.Name = "butConfigView";
            this.butConfigView.Size = new System.Drawing.Size(1, 32);
            this.butConfigView.TabIndex = 29;
            this.butConfigView.Text = "View Configuration";
            this.butConfigView.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butConfigView.UseVisualStyleBackColor = true;
            this.butConfigView.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.butConfigView.Click += new System.EventHandler(this.butConfigView_Click);
            // 
            // butConfigNew
            // 
            this.butConfigNew.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butConfigNew.Location = new System.Drawing.Point(4, 4);
            this.butConfigNew.Name = "butConfigNew";
            this.butConfigNew.Size = new System.Drawing.Size(1, 36);
            this.butConfigNew.TabIndex = 15;
            this.butConfigNew.Text = "Create New Configuration";
            this.butConfigNew.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butConfigNew.UseMnemonic = false;
            this.butConfigNew.UseVisualStyleBackColor = true;
            this.butConfigNew.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.butConfigNew.Click += new System.EventHandler(this.btnNewSystemConfig_Click);
            // 
            // butconfigDelete
            // 
            this.butconfigDelete.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butconfigDelete.Location = new System.Drawing.Point(4, 161);
            this.butconfigDelete.Name = "butconfigDelete";
            this.butconfigDelete.Size = new System.Drawing.Size(1, 33);
            this.butconfigDelete.TabIndex = 26;
            this.butconfigDelete.Text = "Delete Configuration";
            this.butconfigDelete.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butconfigDelete.UseVisualStyleBackColor = true;
            this.butconfigDelete.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.butconfigDelete.Click += new System.EventHandler(this.btnconfigDelete_Click);
            // 
            // butConfigEdit
            // 
            this.butConfigEdit.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butConfigEdit.Location = new System.Drawing.Point(4, 44);
            this.butConfigEdit.Name = "butConfigEdit";
            this.butConfigEdit.Size = new System.Drawing.Size(1, 34);
            this.butConfigEdit.TabIndex = 23;
            this.butConfigEdit.Text = "Edit Configuration";
            this.butConfigEdit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butConfigEdit.UseVisualStyleBackColor = true;
            this.butConfigEdit.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.butConfigEdit.Click += new System.EventHandler(this.btnConfigEdit_Click);
            // 
            // butconfigSaveAs
            // 
            this.butconfigSaveAs.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butconfigSaveAs.Location = new System.Drawing.Point(4, 124);
            this.butconfigSaveAs.Name = "butconfigSaveAs";
            this.butconfigSaveAs.Size = new System.Drawing.Size(1, 33);
            this.butconfigSaveAs.TabIndex = 25;
            this.butconfigSaveAs.Text = "Save Configuration As...";
            this.butconfigSaveAs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butconfigSaveAs.UseVisualStyleBackColor = true;
            this.butconfigSaveAs.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.butconfigSaveAs.Click += new System.EventHandler(this.btnconfigSaveAs_Click);
            // 
            // butConfigSave
            // 
            this.butConfigSave.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.butConfigSave.Location = new System.Drawing.Point(4, 82);
            this.butConfigSave.Name = "butConfigSave";
            this.butConfigSave.Size = new System.Drawing.Size(1, 38);
            this.butConfigSave.TabIndex = 24;
            this.butConfigSave.Text = "Save Configuration";
            this.butConfigSave.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butConfigSave.UseVisualStyleBackColor = true;
            this.butConfigSave.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.butConfigSave.Click += new System.EventHandler(this.btnConfigSave_Click);
            // 
            // statusBarGbl
            // 
            this.statusBarGbl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusBarGbl.Location = new System.Drawing.Point(0, 447);
            this.statusBarGbl.Name = "statusBarGbl";
            this.statusBarGbl.Size = new System.Drawing.Size(753, 23);
            this.statusBarGbl.ToolTipSettings.IsBalloon = true;
            this.statusBarGbl.ToolTipSettings.ShowAlways = true;
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundColor = System.Drawing.Color.FromArgb(234, 241, 250);
            this.ClientSize = new System.Drawing.Size(753, 470);
            this.Controls.Add(this.rbnConfiguration);
            this.Controls.Add(this.cdCoreConfig);
            this.Controls.Add(this.statusBarGbl);
            this.Font = new System.Drawing.Font("Tahoma", 8.5F);
            this.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configuration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.rbnConfiguration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cdCoreConfig)).EndInit();
            this.cdCoreConfig.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtCoreConfig)).EndInit();
            this.dtCoreConfig.ResumeLayout(false);
            this.dtConfiguration.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sizerConfig)).EndInit();
            this.sizerConfig.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarGbl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
