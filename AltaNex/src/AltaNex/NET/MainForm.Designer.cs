namespace AltaNex.NET
{
    partial class MainForm
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.bestandToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nieuwProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nieuwBladToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.sluitenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.opslaanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.opslaanAlsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.verzendenNaarT3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.recentGeopendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bladToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.vakToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bibliotheekToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kMDG1BladenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exporterenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bibliotheekToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.afsluitenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bewerkenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.knippenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kopierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.plakkenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.wissenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dragCellToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.instellingenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.themasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.beeldToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.doorBladenNavigerenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.invoegenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bladToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.indexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSide = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.recentFilesTSB = new System.Windows.Forms.ToolStripDropDownButton();
            this.saveSetTSB = new System.Windows.Forms.ToolStripButton();
            this.documentHandlerTSB = new System.Windows.Forms.ToolStripDropDownButton();
            this.deviceCommunicationTSB = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.newPageTSB = new System.Windows.Forms.ToolStripButton();
            this.pagePropertiesTSB = new System.Windows.Forms.ToolStripButton();
            this.pageAppearanceTSB = new System.Windows.Forms.ToolStripDropDownButton();
            this.pageHandlerTSB = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.addImageTSB = new System.Windows.Forms.ToolStripButton();
            this.addSymbolTSB = new System.Windows.Forms.ToolStripButton();
            this.addSymbolStixTSB = new System.Windows.Forms.ToolStripButton();
            this.addTextTSB = new System.Windows.Forms.ToolStripButton();
            this.editBorderTSB = new System.Windows.Forms.ToolStripButton();
            this.editBackgroundTSB = new System.Windows.Forms.ToolStripButton();
            this.navigateToPageTSB = new System.Windows.Forms.ToolStripButton();
            this.addActionTSB = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.toolInfo = new System.Windows.Forms.ToolStripButton();
            this.navigationToggleTSB = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.editThemeTSB = new System.Windows.Forms.ToolStripButton();
            this.libraryManagerTSB = new System.Windows.Forms.ToolStripDropDownButton();
            this.documentManagerTSB = new System.Windows.Forms.ToolStripDropDownButton();
            this.recordAudioTSB = new System.Windows.Forms.ToolStripButton();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.autoSaveTimer = new System.Windows.Forms.Timer(this.components);
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.actionExecutionTimer = new System.Windows.Forms.Timer(this.components);
            this.openFileDialogMain = new System.Windows.Forms.OpenFileDialog();
            this.toolStripTouch = new System.Windows.Forms.ToolStrip();
            this.deviceCommunicationTOP = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.addImageTOP = new System.Windows.Forms.ToolStripButton();
            this.addSymbolTOP = new System.Windows.Forms.ToolStripButton();
            this.addSymboN2YlTOP = new System.Windows.Forms.ToolStripButton();
            this.addTextTOP = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.KeyBoardTop = new System.Windows.Forms.ToolStripButton();
            this.menuStrip1.SuspendLayout();
            this.toolStripSide.SuspendLayout();
            this.toolStripTouch.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bestandToolStripMenuItem,
            this.bewerkenToolStripMenuItem,
            this.beeldToolStripMenuItem,
            this.invoegenToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1024, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Visible = false;
            this.menuStrip1.Click += new System.EventHandler(this.menuStrip1_Click);
            // 
            // bestandToolStripMenuItem
            // 
            this.bestandToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.openToolStripMenuItem1,
            this.sluitenToolStripMenuItem,
            this.opslaanToolStripMenuItem,
            this.opslaanAlsToolStripMenuItem,
            this.toolStripSeparator1,
            this.verzendenNaarT3ToolStripMenuItem,
            this.toolStripSeparator2,
            this.recentGeopendToolStripMenuItem,
            this.toolStripSeparator8,
            this.importToolStripMenuItem,
            this.exporterenToolStripMenuItem,
            this.toolStripSeparator9,
            this.afsluitenToolStripMenuItem});
            this.bestandToolStripMenuItem.Name = "bestandToolStripMenuItem";
            this.bestandToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.bestandToolStripMenuItem.Text = "Bestand";
            this.bestandToolStripMenuItem.Click += new System.EventHandler(this.bestandToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nieuwProjectToolStripMenuItem,
            this.nieuwBladToolStripMenuItem});
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.openToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.openToolStripMenuItem.Text = "&Nieuw";
            // 
            // nieuwProjectToolStripMenuItem
            // 
            this.nieuwProjectToolStripMenuItem.Name = "nieuwProjectToolStripMenuItem";
            this.nieuwProjectToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.nieuwProjectToolStripMenuItem.Text = "Nieuw Project";
            this.nieuwProjectToolStripMenuItem.Click += new System.EventHandler(this.nieuwProjectToolStripMenuItem_Click);
            // 
            // nieuwBladToolStripMenuItem
            // 
            this.nieuwBladToolStripMenuItem.Name = "nieuwBladToolStripMenuItem";
            this.nieuwBladToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.nieuwBladToolStripMenuItem.Text = "Nieuw Blad";
            this.nieuwBladToolStripMenuItem.Click += new System.EventHandler(this.nieuwBladToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem1
            // 
            this.openToolStripMenuItem1.Name = "openToolStripMenuItem1";
            this.openToolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openToolStripMenuItem1.Size = new System.Drawing.Size(171, 22);
            this.openToolStripMenuItem1.Text = "&Openen";
            this.openToolStripMenuItem1.Click += new System.EventHandler(this.openToolStripMenuItem1_Click);
            // 
            // sluitenToolStripMenuItem
            // 
            this.sluitenToolStripMenuItem.Name = "sluitenToolStripMenuItem";
            this.sluitenToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.sluitenToolStripMenuItem.Text = "Sluiten";
            this.sluitenToolStripMenuItem.Click += new System.EventHandler(this.sluitenToolStripMenuItem_Click);
            // 
            // opslaanToolStripMenuItem
            // 
            this.opslaanToolStripMenuItem.Name = "opslaanToolStripMenuItem";
            this.opslaanToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.opslaanToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.opslaanToolStripMenuItem.Text = "Op&slaan";
            this.opslaanToolStripMenuItem.Click += new System.EventHandler(this.Click_SaveProject);
            // 
            // opslaanAlsToolStripMenuItem
            // 
            this.opslaanAlsToolStripMenuItem.Name = "opslaanAlsToolStripMenuItem";
            this.opslaanAlsToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.opslaanAlsToolStripMenuItem.Text = "Opslaan &Als";
            this.opslaanAlsToolStripMenuItem.Click += new System.EventHandler(this.opslaanAlsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(168, 6);
            // 
            // verzendenNaarT3ToolStripMenuItem
            // 
            this.verzendenNaarT3ToolStripMenuItem.Name = "verzendenNaarT3ToolStripMenuItem";
            this.verzendenNaarT3ToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.verzendenNaarT3ToolStripMenuItem.Text = "Verzenden naar T3";
            this.verzendenNaarT3ToolStripMenuItem.Click += new System.EventHandler(this.verzendenNaarT3ToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(168, 6);
            // 
            // recentGeopendToolStripMenuItem
            // 
            this.recentGeopendToolStripMenuItem.Name = "recentGeopendToolStripMenuItem";
            this.recentGeopendToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.recentGeopendToolStripMenuItem.Text = "Recent geopend";
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(168, 6);
            // 
            // importToolStripMenuItem
            // 
            this.importToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bladToolStripMenuItem,
            this.vakToolStripMenuItem,
            this.bibliotheekToolStripMenuItem,
            this.kMDG1BladenToolStripMenuItem});
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            this.importToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.importToolStripMenuItem.Text = "Importeren";
            // 
            // bladToolStripMenuItem
            // 
            this.bladToolStripMenuItem.Enabled = false;
            this.bladToolStripMenuItem.Name = "bladToolStripMenuItem";
            this.bladToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.bladToolStripMenuItem.Text = "Blad";
            this.bladToolStripMenuItem.Click += new System.EventHandler(this.bladToolStripMenuItem_Click);
            // 
            // vakToolStripMenuItem
            // 
            this.vakToolStripMenuItem.Enabled = false;
            this.vakToolStripMenuItem.Name = "vakToolStripMenuItem";
            this.vakToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.vakToolStripMenuItem.Text = "Vak";
            this.vakToolStripMenuItem.Click += new System.EventHandler(this.vakToolStripMenuItem_Click);
            // 
            // bibliotheekToolStripMenuItem
            // 
            this.bibliotheekToolStripMenuItem.Enabled = false;
            this.bibliotheekToolStripMenuItem.Name = "bibliotheekToolStripMenuItem";
            this.bibliotheekToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.bibliotheekToolStripMenuItem.Text = "Bibliotheek";
            this.bibliotheekToolStripMenuItem.Click += new System.EventHandler(this.bibliotheekToolStripMenuItem_Click);
            // 
            // kMDG1BladenToolStripMenuItem
            // 
            this.kMDG1BladenToolStripMenuItem.Name = "kMDG1BladenToolStripMenuItem";
            this.kMDG1BladenToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.kMDG1BladenToolStripMenuItem.Text = "KMDG1 bladen";
            this.kMDG1BladenToolStripMenuItem.Click += new System.EventHandler(this.kMDG1BladenToolStripMenuItem_Click);
            // 
            // exporterenToolStripMenuItem
            // 
            this.exporterenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bibliotheekToolStripMenuItem1});
            this.exporterenToolStripMenuItem.Enabled = false;
            this.exporterenToolStripMenuItem.Name = "exporterenToolStripMenuItem";
            this.exporterenToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.exporterenToolStripMenuItem.Text = "Exporteren";
            // 
            // bibliotheekToolStripMenuItem1
            // 
            this.bibliotheekToolStripMenuItem1.Name = "bibliotheekToolStripMenuItem1";
            this.bibliotheekToolStripMenuItem1.Size = new System.Drawing.Size(133, 22);
            this.bibliotheekToolStripMenuItem1.Text = "Bibliotheek";
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(168, 6);
            // 
            // afsluitenToolStripMenuItem
            // 
            this.afsluitenToolStripMenuItem.Name = "afsluitenToolStripMenuItem";
            this.afsluitenToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.afsluitenToolStripMenuItem.Text = "Afsluiten";
            // 
            // bewerkenToolStripMenuItem
            // 
            this.bewerkenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.knippenToolStripMenuItem,
            this.kopierenToolStripMenuItem,
            this.plakkenToolStripMenuItem,
            this.toolStripSeparator4,
            this.wissenToolStripMenuItem,
            this.dragCellToolStripMenuItem,
            this.toolStripSeparator13,
            this.instellingenToolStripMenuItem,
            this.themasToolStripMenuItem});
            this.bewerkenToolStripMenuItem.Name = "bewerkenToolStripMenuItem";
            this.bewerkenToolStripMenuItem.Size = new System.Drawing.Size(70, 20);
            this.bewerkenToolStripMenuItem.Text = "Bewerken";
            // 
            // knippenToolStripMenuItem
            // 
            this.knippenToolStripMenuItem.Name = "knippenToolStripMenuItem";
            this.knippenToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.knippenToolStripMenuItem.Text = "Knippen";
            // 
            // kopierenToolStripMenuItem
            // 
            this.kopierenToolStripMenuItem.Name = "kopierenToolStripMenuItem";
            this.kopierenToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.kopierenToolStripMenuItem.Text = "Kopieren";
            // 
            // plakkenToolStripMenuItem
            // 
            this.plakkenToolStripMenuItem.Name = "plakkenToolStripMenuItem";
            this.plakkenToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.plakkenToolStripMenuItem.Text = "Plakken";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(167, 6);
            // 
            // wissenToolStripMenuItem
            // 
            this.wissenToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("wissenToolStripMenuItem.Image")));
            this.wissenToolStripMenuItem.Name = "wissenToolStripMenuItem";
            this.wissenToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.wissenToolStripMenuItem.Text = "Wissen";
            // 
            // dragCellToolStripMenuItem
            // 
            this.dragCellToolStripMenuItem.CheckOnClick = true;
            this.dragCellToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("dragCellToolStripMenuItem.Image")));
            this.dragCellToolStripMenuItem.Name = "dragCellToolStripMenuItem";
            this.dragCellToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.dragCellToolStripMenuItem.Text = "Vakken verslepen?";
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(167, 6);
            // 
            // instellingenToolStripMenuItem
            // 
            this.instellingenToolStripMenuItem.Name = "instellingenToolStripMenuItem";
            this.instellingenToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.instellingenToolStripMenuItem.Text = "Instellingen";
            // 
            // themasToolStripMenuItem
            // 
            this.themasToolStripMenuItem.Name = "themasToolStripMenuItem";
            this.themasToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.themasToolStripMenuItem.Text = "Thema\'s";
            // 
            // beeldToolStripMenuItem
            // 
            this.beeldToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuInfo,
            this.doorBladenNavigerenToolStripMenuItem});
            this.beeldToolStripMenuItem.Name = "beeldToolStripMenuItem";
            this.beeldToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.beeldToolStripMenuItem.Text = "Beeld";
            // 
            // menuInfo
            // 
            this.menuInfo.CheckOnClick = true;
            this.menuInfo.Name = "menuInfo";
            this.menuInfo.Size = new System.Drawing.Size(194, 22);
            this.menuInfo.Text = "Rasterinfo tonen";
            this.menuInfo.CheckedChanged += new System.EventHandler(this.menuInfo_CheckedChanged);
            // 
            // doorBladenNavigerenToolStripMenuItem
            // 
            this.doorBladenNavigerenToolStripMenuItem.CheckOnClick = true;
            this.doorBladenNavigerenToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("doorBladenNavigerenToolStripMenuItem.Image")));
            this.doorBladenNavigerenToolStripMenuItem.Name = "doorBladenNavigerenToolStripMenuItem";
            this.doorBladenNavigerenToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.doorBladenNavigerenToolStripMenuItem.Text = "Door bladen navigeren";
            // 
            // invoegenToolStripMenuItem
            // 
            this.invoegenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bladToolStripMenuItem1});
            this.invoegenToolStripMenuItem.Name = "invoegenToolStripMenuItem";
            this.invoegenToolStripMenuItem.Size = new System.Drawing.Size(68, 20);
            this.invoegenToolStripMenuItem.Text = "Invoegen";
            // 
            // bladToolStripMenuItem1
            // 
            this.bladToolStripMenuItem1.Name = "bladToolStripMenuItem1";
            this.bladToolStripMenuItem1.Size = new System.Drawing.Size(97, 22);
            this.bladToolStripMenuItem1.Text = "Blad";
            this.bladToolStripMenuItem1.Click += new System.EventHandler(this.bladToolStripMenuItem1_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.indexToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // indexToolStripMenuItem
            // 
            this.indexToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("indexToolStripMenuItem.Image")));
            this.indexToolStripMenuItem.Name = "indexToolStripMenuItem";
            this.indexToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.indexToolStripMenuItem.Text = "Help Index";
            this.indexToolStripMenuItem.Click += new System.EventHandler(this.indexToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("aboutToolStripMenuItem.Image")));
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.aboutToolStripMenuItem.Text = "Over KMDCreate";
            // 
            // toolStripSide
            // 
            this.toolStripSide.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripSide.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolStripSide.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripSide.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStripSide.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator3,
            this.recentFilesTSB,
            this.saveSetTSB,
            this.documentHandlerTSB,
            this.deviceCommunicationTSB,
            this.toolStripSeparator11,
            this.newPageTSB,
            this.pagePropertiesTSB,
            this.pageAppearanceTSB,
            this.pageHandlerTSB,
            this.toolStripSeparator5,
            this.addImageTSB,
            this.addSymbolTSB,
            this.addSymbolStixTSB,
            this.addTextTSB,
            this.editBorderTSB,
            this.editBackgroundTSB,
            this.navigateToPageTSB,
            this.addActionTSB,
            this.toolStripSeparator10,
            this.toolInfo,
            this.navigationToggleTSB,
            this.toolStripSeparator6,
            this.editThemeTSB,
            this.libraryManagerTSB,
            this.documentManagerTSB,
            this.recordAudioTSB});
            this.toolStripSide.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.toolStripSide.Location = new System.Drawing.Point(0, 0);
            this.toolStripSide.Name = "toolStripSide";
            this.toolStripSide.Padding = new System.Windows.Forms.Padding(0);
            this.toolStripSide.Size = new System.Drawing.Size(44, 600);
            this.toolStripSide.Stretch = true;
            this.toolStripSide.TabIndex = 1;
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(43, 6);
            // 
            // recentFilesTSB
            // 
            this.recentFilesTSB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.recentFilesTSB.Image = ((System.Drawing.Image)(resources.GetObject("recentFilesTSB.Image")));
            this.recentFilesTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.recentFilesTSB.Name = "recentFilesTSB";
            this.recentFilesTSB.ShowDropDownArrow = false;
            this.recentFilesTSB.Size = new System.Drawing.Size(43, 24);
            this.recentFilesTSB.Text = "toolStripDropDownButton1";
            this.recentFilesTSB.ToolTipText = "Recent geopend";
            this.recentFilesTSB.DropDownOpening += new System.EventHandler(this.recentFilesTSB_DropDownOpening);
            // 
            // saveSetTSB
            // 
            this.saveSetTSB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveSetTSB.Image = ((System.Drawing.Image)(resources.GetObject("saveSetTSB.Image")));
            this.saveSetTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveSetTSB.Name = "saveSetTSB";
            this.saveSetTSB.Size = new System.Drawing.Size(43, 24);
            this.saveSetTSB.Text = "toolStripButton1";
            this.saveSetTSB.ToolTipText = "De huidige Bladenset Opslaan";
            this.saveSetTSB.Click += new System.EventHandler(this.saveDocumentTSB_Click);
            // 
            // documentHandlerTSB
            // 
            this.documentHandlerTSB.Image = ((System.Drawing.Image)(resources.GetObject("documentHandlerTSB.Image")));
            this.documentHandlerTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.documentHandlerTSB.Name = "documentHandlerTSB";
            this.documentHandlerTSB.ShowDropDownArrow = false;
            this.documentHandlerTSB.Size = new System.Drawing.Size(43, 24);
            this.documentHandlerTSB.ToolTipText = "Bladenset beheer";
            this.documentHandlerTSB.DropDownOpening += new System.EventHandler(this.documentHandlerTSB_DropDownOpening);
            // 
            // deviceCommunicationTSB
            // 
            this.deviceCommunicationTSB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deviceCommunicationTSB.Image = ((System.Drawing.Image)(resources.GetObject("deviceCommunicationTSB.Image")));
            this.deviceCommunicationTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deviceCommunicationTSB.Name = "deviceCommunicationTSB";
            this.deviceCommunicationTSB.ShowDropDownArrow = false;
            this.deviceCommunicationTSB.Size = new System.Drawing.Size(43, 24);
            this.deviceCommunicationTSB.ToolTipText = "Verzenden naar T3";
            this.deviceCommunicationTSB.Click += new System.EventHandler(this.deviceCommunicationTSB_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(43, 6);
            // 
            // newPageTSB
            // 
            this.newPageTSB.Image = ((System.Drawing.Image)(resources.GetObject("newPageTSB.Image")));
            this.newPageTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newPageTSB.Margin = new System.Windows.Forms.Padding(10, 1, 10, 2);
            this.newPageTSB.Name = "newPageTSB";
            this.newPageTSB.Size = new System.Drawing.Size(23, 24);
            this.newPageTSB.Tag = "";
            this.newPageTSB.ToolTipText = "Nieuw blad";
            this.newPageTSB.Click += new System.EventHandler(this.newPageTSB_Click);
            // 
            // pagePropertiesTSB
            // 
            this.pagePropertiesTSB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pagePropertiesTSB.Image = ((System.Drawing.Image)(resources.GetObject("pagePropertiesTSB.Image")));
            this.pagePropertiesTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pagePropertiesTSB.Name = "pagePropertiesTSB";
            this.pagePropertiesTSB.Size = new System.Drawing.Size(43, 24);
            this.pagePropertiesTSB.ToolTipText = "Blad instellen";
            this.pagePropertiesTSB.Click += new System.EventHandler(this.pagePropertiesTSB_Click);
            // 
            // pageAppearanceTSB
            // 
            this.pageAppearanceTSB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pageAppearanceTSB.Image = ((System.Drawing.Image)(resources.GetObject("pageAppearanceTSB.Image")));
            this.pageAppearanceTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pageAppearanceTSB.Name = "pageAppearanceTSB";
            this.pageAppearanceTSB.ShowDropDownArrow = false;
            this.pageAppearanceTSB.Size = new System.Drawing.Size(43, 24);
            this.pageAppearanceTSB.ToolTipText = "Blad uiterlijk";
            this.pageAppearanceTSB.DropDownOpening += new System.EventHandler(this.pageAppearanceTSB_DropDownOpening);
            // 
            // pageHandlerTSB
            // 
            this.pageHandlerTSB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pageHandlerTSB.ForeColor = System.Drawing.SystemColors.Control;
            this.pageHandlerTSB.Image = ((System.Drawing.Image)(resources.GetObject("pageHandlerTSB.Image")));
            this.pageHandlerTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pageHandlerTSB.Name = "pageHandlerTSB";
            this.pageHandlerTSB.ShowDropDownArrow = false;
            this.pageHandlerTSB.Size = new System.Drawing.Size(43, 24);
            this.pageHandlerTSB.ToolTipText = "Blad beheer";
            this.pageHandlerTSB.DropDownOpening += new System.EventHandler(this.pageHandlerTSB_DropDownOpening);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(43, 6);
            // 
            // addImageTSB
            // 
            this.addImageTSB.Image = ((System.Drawing.Image)(resources.GetObject("addImageTSB.Image")));
            this.addImageTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addImageTSB.Name = "addImageTSB";
            this.addImageTSB.Size = new System.Drawing.Size(43, 24);
            this.addImageTSB.ToolTipText = "Afbeelding invoegen";
            this.addImageTSB.Click += new System.EventHandler(this.addImageTSB_Click);
            // 
            // addSymbolTSB
            // 
            this.addSymbolTSB.Image = ((System.Drawing.Image)(resources.GetObject("addSymbolTSB.Image")));
            this.addSymbolTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addSymbolTSB.Name = "addSymbolTSB";
            this.addSymbolTSB.Size = new System.Drawing.Size(43, 24);
            this.addSymbolTSB.ToolTipText = "Symbool invoegen";
            this.addSymbolTSB.Click += new System.EventHandler(this.addSymbolTSB_Click);
            // 
            // addSymbolStixTSB
            // 
            this.addSymbolStixTSB.Image = ((System.Drawing.Image)(resources.GetObject("addSymbolStixTSB.Image")));
            this.addSymbolStixTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addSymbolStixTSB.Name = "addSymbolStixTSB";
            this.addSymbolStixTSB.Size = new System.Drawing.Size(43, 24);
            this.addSymbolStixTSB.ToolTipText = "Symbool invoegen";
            this.addSymbolStixTSB.Click += new System.EventHandler(this.addSymbolStixTSB_Click);
            // 
            // addTextTSB
            // 
            this.addTextTSB.Image = ((System.Drawing.Image)(resources.GetObject("addTextTSB.Image")));
            this.addTextTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addTextTSB.Name = "addTextTSB";
            this.addTextTSB.Size = new System.Drawing.Size(43, 24);
            this.addTextTSB.ToolTipText = "Tekst invoegen";
            this.addTextTSB.Click += new System.EventHandler(this.addTextTSB_Click);
            // 
            // editBorderTSB
            // 
            this.editBorderTSB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editBorderTSB.Image = ((System.Drawing.Image)(resources.GetObject("editBorderTSB.Image")));
            this.editBorderTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editBorderTSB.Name = "editBorderTSB";
            this.editBorderTSB.Size = new System.Drawing.Size(43, 24);
            this.editBorderTSB.Text = "toolStripButton1";
            this.editBorderTSB.ToolTipText = "Rand aanpassen";
            this.editBorderTSB.Click += new System.EventHandler(this.editBorderTSB_Click);
            // 
            // editBackgroundTSB
            // 
            this.editBackgroundTSB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editBackgroundTSB.Image = ((System.Drawing.Image)(resources.GetObject("editBackgroundTSB.Image")));
            this.editBackgroundTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editBackgroundTSB.Name = "editBackgroundTSB";
            this.editBackgroundTSB.Size = new System.Drawing.Size(43, 24);
            this.editBackgroundTSB.Text = "toolStripButton2";
            this.editBackgroundTSB.ToolTipText = "Achtergrond aanpassen";
            this.editBackgroundTSB.Click += new System.EventHandler(this.editBackgroundTSB_Click);
            // 
            // navigateToPageTSB
            // 
            this.navigateToPageTSB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.navigateToPageTSB.Image = ((System.Drawing.Image)(resources.GetObject("navigateToPageTSB.Image")));
            this.navigateToPageTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.navigateToPageTSB.Name = "navigateToPageTSB";
            this.navigateToPageTSB.Size = new System.Drawing.Size(43, 24);
            this.navigateToPageTSB.Text = "toolStripButton2";
            this.navigateToPageTSB.ToolTipText = "Bladverwijzer invoegen";
            this.navigateToPageTSB.Click += new System.EventHandler(this.navigateToPageTSB_Click);
            // 
            // addActionTSB
            // 
            this.addActionTSB.Image = ((System.Drawing.Image)(resources.GetObject("addActionTSB.Image")));
            this.addActionTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addActionTSB.Name = "addActionTSB";
            this.addActionTSB.ShowDropDownArrow = false;
            this.addActionTSB.Size = new System.Drawing.Size(43, 24);
            this.addActionTSB.ToolTipText = "Actie toevoegen";
            this.addActionTSB.Click += new System.EventHandler(this.addActionTSB_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(43, 6);
            // 
            // toolInfo
            // 
            this.toolInfo.CheckOnClick = true;
            this.toolInfo.Image = ((System.Drawing.Image)(resources.GetObject("toolInfo.Image")));
            this.toolInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolInfo.Name = "toolInfo";
            this.toolInfo.Size = new System.Drawing.Size(43, 24);
            this.toolInfo.ToolTipText = "Rasterinfo";
            this.toolInfo.CheckedChanged += new System.EventHandler(this.toolInfo_CheckedChanged);
            // 
            // navigationToggleTSB
            // 
            this.navigationToggleTSB.CheckOnClick = true;
            this.navigationToggleTSB.Image = ((System.Drawing.Image)(resources.GetObject("navigationToggleTSB.Image")));
            this.navigationToggleTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.navigationToggleTSB.Name = "navigationToggleTSB";
            this.navigationToggleTSB.Size = new System.Drawing.Size(43, 24);
            this.navigationToggleTSB.ToolTipText = "Navigatie";
            this.navigationToggleTSB.Click += new System.EventHandler(this.navigationToggleTSB_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(43, 6);
            // 
            // editThemeTSB
            // 
            this.editThemeTSB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editThemeTSB.Image = ((System.Drawing.Image)(resources.GetObject("editThemeTSB.Image")));
            this.editThemeTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editThemeTSB.Name = "editThemeTSB";
            this.editThemeTSB.Size = new System.Drawing.Size(43, 24);
            this.editThemeTSB.Text = "Thema\'s bewerken";
            this.editThemeTSB.Click += new System.EventHandler(this.editThemeTSB_Click);
            // 
            // libraryManagerTSB
            // 
            this.libraryManagerTSB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.libraryManagerTSB.Image = ((System.Drawing.Image)(resources.GetObject("libraryManagerTSB.Image")));
            this.libraryManagerTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.libraryManagerTSB.Name = "libraryManagerTSB";
            this.libraryManagerTSB.ShowDropDownArrow = false;
            this.libraryManagerTSB.Size = new System.Drawing.Size(43, 24);
            this.libraryManagerTSB.ToolTipText = "Bibliotheek beheer";
            this.libraryManagerTSB.DropDownOpening += new System.EventHandler(this.libraryManagerTSB_DropDownOpening);
            // 
            // documentManagerTSB
            // 
            this.documentManagerTSB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.documentManagerTSB.Image = ((System.Drawing.Image)(resources.GetObject("documentManagerTSB.Image")));
            this.documentManagerTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.documentManagerTSB.Name = "documentManagerTSB";
            this.documentManagerTSB.ShowDropDownArrow = false;
            this.documentManagerTSB.Size = new System.Drawing.Size(43, 24);
            this.documentManagerTSB.ToolTipText = "bladenset beheer";
            this.documentManagerTSB.DropDownOpening += new System.EventHandler(this.documentManagerTSB_DropDownOpening);
            // 
            // recordAudioTSB
            // 
            this.recordAudioTSB.Checked = true;
            this.recordAudioTSB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.recordAudioTSB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.recordAudioTSB.Image = ((System.Drawing.Image)(resources.GetObject("recordAudioTSB.Image")));
            this.recordAudioTSB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.recordAudioTSB.Name = "recordAudioTSB";
            this.recordAudioTSB.Size = new System.Drawing.Size(24, 24);
            this.recordAudioTSB.Text = "Spraak opname";
            this.recordAudioTSB.ToolTipText = "Spraak opname onder een vak";
            this.recordAudioTSB.Visible = false;
            this.recordAudioTSB.Click += new System.EventHandler(this.recordAudioTSB_Click);
            // 
            // splitter2
            // 
            this.splitter2.BackColor = System.Drawing.SystemColors.Control;
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter2.Location = new System.Drawing.Point(1022, 0);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(2, 600);
            this.splitter2.TabIndex = 6;
            this.splitter2.TabStop = false;
            this.splitter2.MouseEnter += new System.EventHandler(this.splitter2_MouseEnter);
            // 
            // folderBrowserDialog
            // 
            this.folderBrowserDialog.Description = "Selecteer een locatie";
            // 
            // autoSaveTimer
            // 
            this.autoSaveTimer.Interval = 300000;
            this.autoSaveTimer.Tick += new System.EventHandler(this.autoSaveTimer_Tick);
            // 
            // printDialog1
            // 
            this.printDialog1.UseEXDialog = true;
            // 
            // actionExecutionTimer
            // 
            this.actionExecutionTimer.Enabled = true;
            this.actionExecutionTimer.Tick += new System.EventHandler(this.actionExecutionTimer_Tick);
            // 
            // openFileDialogMain
            // 
            this.openFileDialogMain.FileName = "openFileDialog1";
            // 
            // toolStripTouch
            // 
            this.toolStripTouch.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolStripTouch.Enabled = false;
            this.toolStripTouch.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripTouch.ImageScalingSize = new System.Drawing.Size(64, 64);
            this.toolStripTouch.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deviceCommunicationTOP,
            this.toolStripSeparator7,
            this.addImageTOP,
            this.addSymbolTOP,
            this.addSymboN2YlTOP,
            this.addTextTOP,
            this.toolStripSeparator12,
            this.KeyBoardTop});
            this.toolStripTouch.Location = new System.Drawing.Point(44, 0);
            this.toolStripTouch.Name = "toolStripTouch";
            this.toolStripTouch.Size = new System.Drawing.Size(69, 600);
            this.toolStripTouch.TabIndex = 8;
            this.toolStripTouch.Text = "toolStripTouch";
            this.toolStripTouch.Visible = false;
            // 
            // deviceCommunicationTOP
            // 
            this.deviceCommunicationTOP.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deviceCommunicationTOP.Image = ((System.Drawing.Image)(resources.GetObject("deviceCommunicationTOP.Image")));
            this.deviceCommunicationTOP.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deviceCommunicationTOP.Name = "deviceCommunicationTOP";
            this.deviceCommunicationTOP.ShowDropDownArrow = false;
            this.deviceCommunicationTOP.Size = new System.Drawing.Size(66, 68);
            this.deviceCommunicationTOP.ToolTipText = "Verzenden naar T3";
            this.deviceCommunicationTOP.Click += new System.EventHandler(this.deviceCommunicationTOP_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(66, 6);
            // 
            // addImageTOP
            // 
            this.addImageTOP.Image = ((System.Drawing.Image)(resources.GetObject("addImageTOP.Image")));
            this.addImageTOP.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addImageTOP.Name = "addImageTOP";
            this.addImageTOP.Size = new System.Drawing.Size(66, 68);
            this.addImageTOP.ToolTipText = "Afbeelding invoegen";
            this.addImageTOP.Click += new System.EventHandler(this.addImageTSB_Click);
            // 
            // addSymbolTOP
            // 
            this.addSymbolTOP.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addSymbolTOP.Image = ((System.Drawing.Image)(resources.GetObject("addSymbolTOP.Image")));
            this.addSymbolTOP.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addSymbolTOP.Name = "addSymbolTOP";
            this.addSymbolTOP.Size = new System.Drawing.Size(66, 68);
            this.addSymbolTOP.Text = "Symbool";
            this.addSymbolTOP.ToolTipText = "Handicom Symbool invoegen";
            this.addSymbolTOP.Click += new System.EventHandler(this.addSymbolTSB_Click);
            // 
            // addSymboN2YlTOP
            // 
            this.addSymboN2YlTOP.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addSymboN2YlTOP.Image = ((System.Drawing.Image)(resources.GetObject("addSymboN2YlTOP.Image")));
            this.addSymboN2YlTOP.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addSymboN2YlTOP.Name = "addSymboN2YlTOP";
            this.addSymboN2YlTOP.Size = new System.Drawing.Size(66, 68);
            this.addSymboN2YlTOP.Text = "Symbool";
            this.addSymboN2YlTOP.ToolTipText = "SymbolStix symbool invoegen";
            this.addSymboN2YlTOP.Click += new System.EventHandler(this.addSymbolN2YTSB_Click);
            // 
            // addTextTOP
            // 
            this.addTextTOP.Image = ((System.Drawing.Image)(resources.GetObject("addTextTOP.Image")));
            this.addTextTOP.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addTextTOP.Name = "addTextTOP";
            this.addTextTOP.Size = new System.Drawing.Size(66, 68);
            this.addTextTOP.ToolTipText = "Tekst invoegen";
            this.addTextTOP.Click += new System.EventHandler(this.addTextTSB_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(66, 6);
            // 
            // KeyBoardTop
            // 
            this.KeyBoardTop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.KeyBoardTop.Image = ((System.Drawing.Image)(resources.GetObject("KeyBoardTop.Image")));
            this.KeyBoardTop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.KeyBoardTop.Name = "KeyBoardTop";
            this.KeyBoardTop.Size = new System.Drawing.Size(66, 68);
            this.KeyBoardTop.Text = "ToetsenBord";
            this.KeyBoardTop.ToolTipText = "Toon het Onscreen toesenbord";
            this.KeyBoardTop.Click += new System.EventHandler(this.KeyBoardTop_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(1024, 600);
            this.Controls.Add(this.toolStripTouch);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.toolStripSide);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "KmdCreate 2.0";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.ResizeBegin += new System.EventHandler(this.MainForm_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.MainForm_ResizeEnd);
            this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
            this.Move += new System.EventHandler(this.MainForm_Move);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStripSide.ResumeLayout(false);
            this.toolStripSide.PerformLayout();
            this.toolStripTouch.ResumeLayout(false);
            this.toolStripTouch.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
