/*
 * The form's controls and their layout. The main tab control holds three pages: the source page
 * (source path, browse buttons, the default-folder choice and the folder tree with its scan
 * controls), the options page (output kind, name format, output path or server login, options,
 * address fields and message filters, progress) and the mailbox mapping page (mailboxMapGrid). The
 * action button below the tabs drives the wizard.
 */
namespace WelneLix
{
    partial class MainWindow
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainTabs = new System.Windows.Forms.TabControl();
            this.sourceTabPage = new System.Windows.Forms.TabPage();
            this.sourceLabel = new System.Windows.Forms.Label();
            this.pathTextBox = new System.Windows.Forms.TextBox();
            this.browseFilesButton = new System.Windows.Forms.Button();
            this.browseFolderButton = new System.Windows.Forms.Button();
            this.useDefaultDirRadioButton = new System.Windows.Forms.RadioButton();
            this.directoryLabel = new System.Windows.Forms.Label();
            this.chooseSourceRadioButton = new System.Windows.Forms.RadioButton();
            this.folderTree = new System.Windows.Forms.TreeView();
            this.treeImageList = new System.Windows.Forms.ImageList(this.components);
            this.skipJunkFoldersCheckBox = new System.Windows.Forms.CheckBox();
            this.scanButton = new System.Windows.Forms.Button();
            this.scanGroupBox = new System.Windows.Forms.GroupBox();
            this.scanIndicator = new System.Windows.Forms.Label();
            this.scanProgressBar = new System.Windows.Forms.ProgressBar();
            this.stopScanButton = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            this.optionsTabPage = new System.Windows.Forms.TabPage();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.kindLabel = new System.Windows.Forms.Label();
            this.outputKindComboBox = new System.Windows.Forms.ComboBox();
            this.nameFormatLabel = new System.Windows.Forms.Label();
            this.nameFormatComboBox = new System.Windows.Forms.ComboBox();
            this.pathLabel = new System.Windows.Forms.Label();
            this.outputPathBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.userLabel = new System.Windows.Forms.Label();
            this.UserNameTextBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.PasswordTextBox = new System.Windows.Forms.TextBox();
            this.hostLabel = new System.Windows.Forms.Label();
            this.HostTextBox = new System.Windows.Forms.TextBox();
            this.portLabel = new System.Windows.Forms.Label();
            this.PortTextBox = new System.Windows.Forms.TextBox();
            this.helpTextLabel = new System.Windows.Forms.Label();
            this.helpLinkLabel = new System.Windows.Forms.LinkLabel();
            this.rdbDefaultLabel = new System.Windows.Forms.RadioButton();
            this.rdbCurrentLabel = new System.Windows.Forms.RadioButton();
            this.txtCurrentLabel = new System.Windows.Forms.TextBox();
            this.chkMergeIntoSingleFile = new System.Windows.Forms.CheckBox();
            this.attachmentModeLabel = new System.Windows.Forms.Label();
            this.cmbAttachmentMode = new System.Windows.Forms.ComboBox();
            this.dateFilterLabel = new System.Windows.Forms.Label();
            this.cmbDateFilter = new System.Windows.Forms.ComboBox();
            this.optionsTabControl = new System.Windows.Forms.TabControl();
            this.generalTabPage = new System.Windows.Forms.TabPage();
            this.useSourceFolderCheckBox = new System.Windows.Forms.CheckBox();
            this.noSubfolderCheckBox = new System.Windows.Forms.CheckBox();
            this.noTargetFolderCheckBox = new System.Windows.Forms.CheckBox();
            this.useChilkatCheckBox = new System.Windows.Forms.CheckBox();
            this.perMailboxCheckBox = new System.Windows.Forms.CheckBox();
            this.perMailboxNoteLabel = new System.Windows.Forms.Label();
            this.useRootUriCheckBox = new System.Windows.Forms.CheckBox();
            this.linkedOptionCheckBox = new System.Windows.Forms.CheckBox();
            this.splitCheckBox = new System.Windows.Forms.CheckBox();
            this.limitSizeCheckBox = new System.Windows.Forms.CheckBox();
            this.cbPstSize = new System.Windows.Forms.ComboBox();
            this.mergeOptionCheckBox = new System.Windows.Forms.CheckBox();
            this.hierarchyPanel = new System.Windows.Forms.Panel();
            this.keepHierarchyRadioButton = new System.Windows.Forms.RadioButton();
            this.mergeFoldersRadioButton = new System.Windows.Forms.RadioButton();
            this.enableOptionCheckBox = new System.Windows.Forms.CheckBox();
            this.ckTranslateFolders = new System.Windows.Forms.CheckBox();
            this.cbFolderLanguage = new System.Windows.Forms.ComboBox();
            this.addressTabPage = new System.Windows.Forms.TabPage();
            this.messageFilterTabPage = new System.Windows.Forms.TabPage();
            this.headerCheckBox = new System.Windows.Forms.CheckBox();
            this.senderCheckBox = new System.Windows.Forms.CheckBox();
            this.toCheckBox = new System.Windows.Forms.CheckBox();
            this.ccCheckBox = new System.Windows.Forms.CheckBox();
            this.bccCheckBox = new System.Windows.Forms.CheckBox();
            this.bodyCheckBox = new System.Windows.Forms.CheckBox();
            this.extraFieldCheckBox1 = new System.Windows.Forms.CheckBox();
            this.extraFieldCheckBox2 = new System.Windows.Forms.CheckBox();
            this.filterTabPage = new System.Windows.Forms.TabPage();
            this.filterGroupBox = new System.Windows.Forms.GroupBox();
            this.filterCheckBox = new System.Windows.Forms.CheckBox();
            this.filterPanel = new System.Windows.Forms.Panel();
            this.filterHeader = new System.Windows.Forms.Label();
            this.dateCheckBox = new System.Windows.Forms.CheckBox();
            this.dateFromPicker = new System.Windows.Forms.DateTimePicker();
            this.dateRangeLabel = new System.Windows.Forms.Label();
            this.dateToPicker = new System.Windows.Forms.DateTimePicker();
            this.senderFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.senderTextBox = new System.Windows.Forms.TextBox();
            this.recipientCheckBox = new System.Windows.Forms.CheckBox();
            this.recipientTextBox = new System.Windows.Forms.TextBox();
            this.subjectCheckBox = new System.Windows.Forms.CheckBox();
            this.subjectTextBox = new System.Windows.Forms.TextBox();
            this.keywordCheckBox = new System.Windows.Forms.CheckBox();
            this.keywordTextBox = new System.Windows.Forms.TextBox();
            this.folderCheckBox = new System.Windows.Forms.CheckBox();
            this.folderTextBox = new System.Windows.Forms.TextBox();
            this.filterOptionCheckBox = new System.Windows.Forms.CheckBox();
            this.extraOptionsCheckBox = new System.Windows.Forms.CheckBox();
            this.extraOptionCheckBox1 = new System.Windows.Forms.CheckBox();
            this.extraOptionCheckBox2 = new System.Windows.Forms.CheckBox();
            this.extraOptionCheckBox3 = new System.Windows.Forms.CheckBox();
            this.finalOptionCheckBox = new System.Windows.Forms.CheckBox();
            this.loadFiltersButton = new System.Windows.Forms.Button();
            this.saveFiltersButton = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.progressLabel = new System.Windows.Forms.Label();
            this.currentPathLabel = new System.Windows.Forms.Label();
            this.mailboxMapTabPage = new System.Windows.Forms.TabPage();
            this.mailboxMapGrid = new System.Windows.Forms.DataGridView();
            this.sourceColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mailboxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mappingColumn = new System.Windows.Forms.DataGridViewButtonColumn();
            this.backButton = new System.Windows.Forms.Button();
            this.startUploadButton = new System.Windows.Forms.Button();
            this.openHelpLinkLabel = new System.Windows.Forms.LinkLabel();
            this.firstLinkLabel = new System.Windows.Forms.LinkLabel();
            this.secondLinkLabel = new System.Windows.Forms.LinkLabel();
            this.thirdLinkLabel = new System.Windows.Forms.LinkLabel();
            this.websiteLinkLabel = new System.Windows.Forms.LinkLabel();
            this.homePageLinkLabel = new System.Windows.Forms.LinkLabel();
            this.reportButton = new System.Windows.Forms.Button();
            this.actionButton = new System.Windows.Forms.Button();
            this.rowMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.scanWorker = new System.ComponentModel.BackgroundWorker();
            this.connectWorker = new System.ComponentModel.BackgroundWorker();
            this.openPstDialog = new System.Windows.Forms.OpenFileDialog();
            this.openSettingsDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveSettingsDialog = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.destFolderDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.mainTabs.SuspendLayout();
            this.sourceTabPage.SuspendLayout();
            this.scanGroupBox.SuspendLayout();
            this.optionsTabPage.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.optionsTabControl.SuspendLayout();
            this.generalTabPage.SuspendLayout();
            this.hierarchyPanel.SuspendLayout();
            this.addressTabPage.SuspendLayout();
            this.filterTabPage.SuspendLayout();
            this.filterGroupBox.SuspendLayout();
            this.filterPanel.SuspendLayout();
            this.mailboxMapTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mailboxMapGrid)).BeginInit();
            this.SuspendLayout();
            // mainTabs
            this.mainTabs.Controls.Add(this.sourceTabPage);
            this.mainTabs.Controls.Add(this.optionsTabPage);
            this.mainTabs.Controls.Add(this.mailboxMapTabPage);
            this.mainTabs.Location = new System.Drawing.Point(8, 8);
            this.mainTabs.Name = "mainTabs";
            this.mainTabs.SelectedIndex = 0;
            this.mainTabs.Size = new System.Drawing.Size(904, 620);
            this.mainTabs.SelectedIndexChanged += new System.EventHandler(this.ValidateSelections);
            // sourceTabPage
            this.sourceTabPage.Controls.Add(this.sourceLabel);
            this.sourceTabPage.Controls.Add(this.pathTextBox);
            this.sourceTabPage.Controls.Add(this.browseFilesButton);
            this.sourceTabPage.Controls.Add(this.browseFolderButton);
            this.sourceTabPage.Controls.Add(this.useDefaultDirRadioButton);
            this.sourceTabPage.Controls.Add(this.directoryLabel);
            this.sourceTabPage.Controls.Add(this.chooseSourceRadioButton);
            this.sourceTabPage.Controls.Add(this.folderTree);
            this.sourceTabPage.Controls.Add(this.skipJunkFoldersCheckBox);
            this.sourceTabPage.Controls.Add(this.scanButton);
            this.sourceTabPage.Controls.Add(this.scanGroupBox);
            this.sourceTabPage.Controls.Add(this.statusLabel);
            this.sourceTabPage.Name = "sourceTabPage";
            this.sourceTabPage.Text = "Source";
            // sourceLabel
            this.sourceLabel.AutoSize = true;
            this.sourceLabel.Location = new System.Drawing.Point(12, 12);
            this.sourceLabel.Name = "sourceLabel";
            this.sourceLabel.Text = "Storage files or folder to convert:";
            // pathTextBox
            this.pathTextBox.Location = new System.Drawing.Point(12, 32);
            this.pathTextBox.Name = "pathTextBox";
            this.pathTextBox.Size = new System.Drawing.Size(600, 20);
            // browseFilesButton
            this.browseFilesButton.Location = new System.Drawing.Point(620, 30);
            this.browseFilesButton.Name = "browseFilesButton";
            this.browseFilesButton.Size = new System.Drawing.Size(130, 25);
            this.browseFilesButton.Text = "Browse files...";
            this.browseFilesButton.Click += new System.EventHandler(this.BrowseSourceFiles);
            // browseFolderButton
            this.browseFolderButton.Location = new System.Drawing.Point(756, 30);
            this.browseFolderButton.Name = "browseFolderButton";
            this.browseFolderButton.Size = new System.Drawing.Size(130, 25);
            this.browseFolderButton.Text = "Browse folder...";
            this.browseFolderButton.Click += new System.EventHandler(this.BrowseSourceFolder);
            // useDefaultDirRadioButton
            this.useDefaultDirRadioButton.AutoSize = true;
            this.useDefaultDirRadioButton.Location = new System.Drawing.Point(12, 66);
            this.useDefaultDirRadioButton.Name = "useDefaultDirRadioButton";
            this.useDefaultDirRadioButton.Text = "Use the default folder:";
            this.useDefaultDirRadioButton.Click += new System.EventHandler(this.UseTextBoxDirectory);
            // directoryLabel
            this.directoryLabel.Location = new System.Drawing.Point(220, 68);
            this.directoryLabel.Name = "directoryLabel";
            this.directoryLabel.Size = new System.Drawing.Size(666, 20);
            this.directoryLabel.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            // chooseSourceRadioButton
            this.chooseSourceRadioButton.AutoSize = true;
            this.chooseSourceRadioButton.Checked = true;
            this.chooseSourceRadioButton.Location = new System.Drawing.Point(12, 90);
            this.chooseSourceRadioButton.Name = "chooseSourceRadioButton";
            this.chooseSourceRadioButton.TabStop = true;
            this.chooseSourceRadioButton.Text = "Pick files or a folder";
            this.chooseSourceRadioButton.Click += new System.EventHandler(this.ResetSourceSelection);
            // folderTree
            this.folderTree.CheckBoxes = true;
            this.folderTree.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.folderTree.HideSelection = false;
            this.folderTree.ImageIndex = 0;
            this.folderTree.ImageList = this.treeImageList;
            this.folderTree.Location = new System.Drawing.Point(12, 120);
            this.folderTree.Name = "folderTree";
            this.folderTree.SelectedImageIndex = 0;
            this.folderTree.Size = new System.Drawing.Size(660, 420);
            this.folderTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.OnTreeNodeAfterCheck);
            this.folderTree.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.OnDrawTreeNode);
            // treeImageList
            this.treeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.treeImageList.ImageSize = new System.Drawing.Size(16, 16);
            for (int i = 0; i < 24; i++)
                this.treeImageList.Images.Add(new System.Drawing.Bitmap(16, 16));
            // skipJunkFoldersCheckBox
            this.skipJunkFoldersCheckBox.Location = new System.Drawing.Point(684, 120);
            this.skipJunkFoldersCheckBox.Name = "skipJunkFoldersCheckBox";
            this.skipJunkFoldersCheckBox.Size = new System.Drawing.Size(200, 36);
            this.skipJunkFoldersCheckBox.Text = "Skip junk and system folders";
            // scanButton
            this.scanButton.Location = new System.Drawing.Point(684, 162);
            this.scanButton.Name = "scanButton";
            this.scanButton.Size = new System.Drawing.Size(200, 28);
            this.scanButton.Text = "Scan again";
            this.scanButton.Click += new System.EventHandler(this.ResetTreeAndStartScan);
            // scanGroupBox
            this.scanGroupBox.Controls.Add(this.scanIndicator);
            this.scanGroupBox.Controls.Add(this.scanProgressBar);
            this.scanGroupBox.Controls.Add(this.stopScanButton);
            this.scanGroupBox.Location = new System.Drawing.Point(684, 200);
            this.scanGroupBox.Name = "scanGroupBox";
            this.scanGroupBox.Size = new System.Drawing.Size(200, 120);
            this.scanGroupBox.Text = "Scan";
            this.scanGroupBox.Visible = false;
            // scanIndicator
            this.scanIndicator.Location = new System.Drawing.Point(10, 22);
            this.scanIndicator.Name = "scanIndicator";
            this.scanIndicator.Size = new System.Drawing.Size(180, 20);
            this.scanIndicator.Text = "Scanning the files...";
            // scanProgressBar
            this.scanProgressBar.Location = new System.Drawing.Point(10, 46);
            this.scanProgressBar.Name = "scanProgressBar";
            this.scanProgressBar.Size = new System.Drawing.Size(180, 20);
            this.scanProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // stopScanButton
            this.stopScanButton.Location = new System.Drawing.Point(10, 78);
            this.stopScanButton.Name = "stopScanButton";
            this.stopScanButton.Size = new System.Drawing.Size(180, 28);
            this.stopScanButton.Text = "Stop scan";
            this.stopScanButton.Click += new System.EventHandler(this.ConfirmRebuild);
            // statusLabel
            this.statusLabel.Location = new System.Drawing.Point(12, 550);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(872, 20);
            this.statusLabel.Text = "Ready";
            // optionsTabPage
            this.optionsTabPage.Controls.Add(this.mainPanel);
            this.optionsTabPage.Name = "optionsTabPage";
            this.optionsTabPage.Text = "Options";
            // mainPanel
            this.mainPanel.Controls.Add(this.kindLabel);
            this.mainPanel.Controls.Add(this.outputKindComboBox);
            this.mainPanel.Controls.Add(this.nameFormatLabel);
            this.mainPanel.Controls.Add(this.nameFormatComboBox);
            this.mainPanel.Controls.Add(this.pathLabel);
            this.mainPanel.Controls.Add(this.outputPathBox);
            this.mainPanel.Controls.Add(this.browseButton);
            this.mainPanel.Controls.Add(this.userLabel);
            this.mainPanel.Controls.Add(this.UserNameTextBox);
            this.mainPanel.Controls.Add(this.passwordLabel);
            this.mainPanel.Controls.Add(this.PasswordTextBox);
            this.mainPanel.Controls.Add(this.hostLabel);
            this.mainPanel.Controls.Add(this.HostTextBox);
            this.mainPanel.Controls.Add(this.portLabel);
            this.mainPanel.Controls.Add(this.PortTextBox);
            this.mainPanel.Controls.Add(this.helpTextLabel);
            this.mainPanel.Controls.Add(this.helpLinkLabel);
            this.mainPanel.Controls.Add(this.rdbDefaultLabel);
            this.mainPanel.Controls.Add(this.rdbCurrentLabel);
            this.mainPanel.Controls.Add(this.txtCurrentLabel);
            this.mainPanel.Controls.Add(this.chkMergeIntoSingleFile);
            this.mainPanel.Controls.Add(this.attachmentModeLabel);
            this.mainPanel.Controls.Add(this.cmbAttachmentMode);
            this.mainPanel.Controls.Add(this.dateFilterLabel);
            this.mainPanel.Controls.Add(this.cmbDateFilter);
            this.mainPanel.Controls.Add(this.optionsTabControl);
            this.mainPanel.Controls.Add(this.progressBar);
            this.mainPanel.Controls.Add(this.progressLabel);
            this.mainPanel.Controls.Add(this.currentPathLabel);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Name = "mainPanel";
            // kindLabel
            this.kindLabel.AutoSize = true;
            this.kindLabel.Location = new System.Drawing.Point(12, 12);
            this.kindLabel.Name = "kindLabel";
            this.kindLabel.Text = "Convert to:";
            // outputKindComboBox
            this.outputKindComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.outputKindComboBox.Items.AddRange(new object[] {
            "EML message files (kind 0)",
            "EML message files (kind 1)",
            "EML message files (kind 2)",
            "EML message files (kind 3)",
            "Merge or split storage files into a new PST",
            "MBOX file per folder",
            "HTML pages (kind 6)",
            "HTML pages (kind 7)",
            "EML message files (kind 8)",
            "EML message files (kind 9)",
            "EML message files (kind 10)",
            "EML message files (kind 11)",
            "CSV list of items",
            "vCard contacts",
            "iCalendar appointments and tasks",
            "EML message files (kind 15)",
            "EML message files (kind 16)",
            "EML message files (kind 17)",
            "EML message files (kind 18)",
            "EML message files (kind 19)",
            "E-mail addresses found in the messages",
            "EML message files (kind 21)",
            "Lotus Notes mail databases (NSF)",
            "Compressed archive per file (tar.gz)",
            "EML message files (kind 24)",
            "Mail client profile (mbox, roaming data folder)",
            "Mail client profile (mbox, local data folder)",
            "Mac mail archive (OLM)",
            "MBOX files",
            "IMAP upload: Gmail",
            "Office 365 upload (user name and password)",
            "IMAP upload: iCloud",
            "Office 365 upload (sign-in)",
            "Exchange server upload (kind 33)",
            "Exchange server upload (kind 34)",
            "IMAP upload: G Suite",
            "IMAP upload: Outlook.com",
            "IMAP upload: other provider",
            "IMAP upload: custom server and port"});
            this.outputKindComboBox.Location = new System.Drawing.Point(12, 30);
            this.outputKindComboBox.MaxDropDownItems = 20;
            this.outputKindComboBox.Name = "outputKindComboBox";
            this.outputKindComboBox.Size = new System.Drawing.Size(420, 21);
            this.outputKindComboBox.SelectedIndexChanged += new System.EventHandler(this.ShowWizardStep);
            // nameFormatLabel
            this.nameFormatLabel.AutoSize = true;
            this.nameFormatLabel.Location = new System.Drawing.Point(12, 62);
            this.nameFormatLabel.Name = "nameFormatLabel";
            this.nameFormatLabel.Text = "File name format:";
            // nameFormatComboBox
            this.nameFormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.nameFormatComboBox.Items.AddRange(new object[] {
            "Subject - day month year",
            "From - subject - year month day",
            "From - subject - day month year",
            "Day month year - from - subject",
            "Year month day hour minute second - from - subject",
            "Year month day hour minute",
            "From - year month day hour minute",
            "Month day year - subject - from",
            "Year month day - from - subject",
            "Year month day hour minute second - from",
            "Running number"});
            this.nameFormatComboBox.Location = new System.Drawing.Point(12, 80);
            this.nameFormatComboBox.Name = "nameFormatComboBox";
            this.nameFormatComboBox.Size = new System.Drawing.Size(420, 21);
            this.nameFormatComboBox.SelectedIndexChanged += new System.EventHandler(this.OnNameFormatChanged);
            // pathLabel
            this.pathLabel.AutoSize = true;
            this.pathLabel.Location = new System.Drawing.Point(12, 114);
            this.pathLabel.Name = "pathLabel";
            this.pathLabel.Text = "Output folder:";
            // outputPathBox
            this.outputPathBox.Location = new System.Drawing.Point(12, 132);
            this.outputPathBox.Name = "outputPathBox";
            this.outputPathBox.Size = new System.Drawing.Size(326, 20);
            // browseButton
            this.browseButton.Location = new System.Drawing.Point(344, 130);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(88, 25);
            this.browseButton.Text = "Browse...";
            this.browseButton.Click += new System.EventHandler(this.BrowseOutputFolder);
            // userLabel
            this.userLabel.AutoSize = true;
            this.userLabel.Location = new System.Drawing.Point(12, 114);
            this.userLabel.Name = "userLabel";
            this.userLabel.Text = "User name:";
            this.userLabel.Visible = false;
            // UserNameTextBox
            this.UserNameTextBox.Location = new System.Drawing.Point(12, 132);
            this.UserNameTextBox.Name = "UserNameTextBox";
            this.UserNameTextBox.Size = new System.Drawing.Size(420, 20);
            this.UserNameTextBox.Visible = false;
            // passwordLabel
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new System.Drawing.Point(12, 162);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Text = "Password:";
            this.passwordLabel.Visible = false;
            // PasswordTextBox
            this.PasswordTextBox.Location = new System.Drawing.Point(12, 180);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.Size = new System.Drawing.Size(420, 20);
            this.PasswordTextBox.UseSystemPasswordChar = true;
            this.PasswordTextBox.Visible = false;
            // hostLabel
            this.hostLabel.AutoSize = true;
            this.hostLabel.Location = new System.Drawing.Point(12, 210);
            this.hostLabel.Name = "hostLabel";
            this.hostLabel.Text = "Server:";
            this.hostLabel.Visible = false;
            // HostTextBox
            this.HostTextBox.Location = new System.Drawing.Point(12, 228);
            this.HostTextBox.Name = "HostTextBox";
            this.HostTextBox.Size = new System.Drawing.Size(310, 20);
            this.HostTextBox.Visible = false;
            // portLabel
            this.portLabel.AutoSize = true;
            this.portLabel.Location = new System.Drawing.Point(330, 210);
            this.portLabel.Name = "portLabel";
            this.portLabel.Text = "Port:";
            this.portLabel.Visible = false;
            // PortTextBox
            this.PortTextBox.Location = new System.Drawing.Point(330, 228);
            this.PortTextBox.Name = "PortTextBox";
            this.PortTextBox.Size = new System.Drawing.Size(102, 20);
            this.PortTextBox.Visible = false;
            // helpTextLabel
            this.helpTextLabel.Location = new System.Drawing.Point(12, 262);
            this.helpTextLabel.Name = "helpTextLabel";
            this.helpTextLabel.Size = new System.Drawing.Size(420, 36);
            this.helpTextLabel.Text = "The account may need IMAP access turned on first.";
            this.helpTextLabel.Visible = false;
            // helpLinkLabel
            this.helpLinkLabel.AutoSize = true;
            this.helpLinkLabel.Location = new System.Drawing.Point(12, 300);
            this.helpLinkLabel.Name = "helpLinkLabel";
            this.helpLinkLabel.Text = "How to turn on access";
            this.helpLinkLabel.Visible = false;
            this.helpLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenServerHelpLink);
            // rdbDefaultLabel
            this.rdbDefaultLabel.AutoSize = true;
            this.rdbDefaultLabel.Checked = true;
            this.rdbDefaultLabel.Location = new System.Drawing.Point(12, 336);
            this.rdbDefaultLabel.Name = "rdbDefaultLabel";
            this.rdbDefaultLabel.TabStop = true;
            this.rdbDefaultLabel.Text = "Default output name";
            // rdbCurrentLabel
            this.rdbCurrentLabel.AutoSize = true;
            this.rdbCurrentLabel.Location = new System.Drawing.Point(12, 360);
            this.rdbCurrentLabel.Name = "rdbCurrentLabel";
            this.rdbCurrentLabel.Text = "Custom output name:";
            // txtCurrentLabel
            this.txtCurrentLabel.Location = new System.Drawing.Point(170, 358);
            this.txtCurrentLabel.Name = "txtCurrentLabel";
            this.txtCurrentLabel.Size = new System.Drawing.Size(262, 20);
            // chkMergeIntoSingleFile
            this.chkMergeIntoSingleFile.AutoSize = true;
            this.chkMergeIntoSingleFile.Location = new System.Drawing.Point(12, 386);
            this.chkMergeIntoSingleFile.Name = "chkMergeIntoSingleFile";
            this.chkMergeIntoSingleFile.Text = "Merge into a single file";
            // attachmentModeLabel
            this.attachmentModeLabel.AutoSize = true;
            this.attachmentModeLabel.Location = new System.Drawing.Point(12, 418);
            this.attachmentModeLabel.Name = "attachmentModeLabel";
            this.attachmentModeLabel.Text = "Attachments:";
            // cmbAttachmentMode
            this.cmbAttachmentMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAttachmentMode.Items.AddRange(new object[] {
            "Default"});
            this.cmbAttachmentMode.Location = new System.Drawing.Point(110, 414);
            this.cmbAttachmentMode.Name = "cmbAttachmentMode";
            this.cmbAttachmentMode.Size = new System.Drawing.Size(200, 21);
            // dateFilterLabel
            this.dateFilterLabel.AutoSize = true;
            this.dateFilterLabel.Location = new System.Drawing.Point(12, 448);
            this.dateFilterLabel.Name = "dateFilterLabel";
            this.dateFilterLabel.Text = "Dates:";
            // cmbDateFilter
            this.cmbDateFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDateFilter.Items.AddRange(new object[] {
            "All dates"});
            this.cmbDateFilter.Location = new System.Drawing.Point(110, 444);
            this.cmbDateFilter.Name = "cmbDateFilter";
            this.cmbDateFilter.Size = new System.Drawing.Size(200, 21);
            // optionsTabControl
            this.optionsTabControl.Controls.Add(this.generalTabPage);
            this.optionsTabControl.Controls.Add(this.addressTabPage);
            this.optionsTabControl.Controls.Add(this.messageFilterTabPage);
            this.optionsTabControl.Controls.Add(this.filterTabPage);
            this.optionsTabControl.Location = new System.Drawing.Point(450, 12);
            this.optionsTabControl.Name = "optionsTabControl";
            this.optionsTabControl.SelectedIndex = 0;
            this.optionsTabControl.Size = new System.Drawing.Size(434, 456);
            // generalTabPage
            this.generalTabPage.Controls.Add(this.useSourceFolderCheckBox);
            this.generalTabPage.Controls.Add(this.noSubfolderCheckBox);
            this.generalTabPage.Controls.Add(this.noTargetFolderCheckBox);
            this.generalTabPage.Controls.Add(this.useChilkatCheckBox);
            this.generalTabPage.Controls.Add(this.perMailboxCheckBox);
            this.generalTabPage.Controls.Add(this.perMailboxNoteLabel);
            this.generalTabPage.Controls.Add(this.useRootUriCheckBox);
            this.generalTabPage.Controls.Add(this.linkedOptionCheckBox);
            this.generalTabPage.Controls.Add(this.splitCheckBox);
            this.generalTabPage.Controls.Add(this.limitSizeCheckBox);
            this.generalTabPage.Controls.Add(this.cbPstSize);
            this.generalTabPage.Controls.Add(this.mergeOptionCheckBox);
            this.generalTabPage.Controls.Add(this.hierarchyPanel);
            this.generalTabPage.Controls.Add(this.enableOptionCheckBox);
            this.generalTabPage.Controls.Add(this.ckTranslateFolders);
            this.generalTabPage.Controls.Add(this.cbFolderLanguage);
            this.generalTabPage.Name = "generalTabPage";
            this.generalTabPage.Text = "Options";
            // useSourceFolderCheckBox
            this.useSourceFolderCheckBox.Location = new System.Drawing.Point(8, 8);
            this.useSourceFolderCheckBox.Name = "useSourceFolderCheckBox";
            this.useSourceFolderCheckBox.Size = new System.Drawing.Size(410, 20);
            this.useSourceFolderCheckBox.Text = "Write the output next to the source files";
            this.useSourceFolderCheckBox.CheckedChanged += new System.EventHandler(this.HandleSourceCheckChanged);
            // noSubfolderCheckBox
            this.noSubfolderCheckBox.Location = new System.Drawing.Point(8, 32);
            this.noSubfolderCheckBox.Name = "noSubfolderCheckBox";
            this.noSubfolderCheckBox.Size = new System.Drawing.Size(410, 20);
            this.noSubfolderCheckBox.Text = "Write into the output folder itself (no subfolder per file)";
            // noTargetFolderCheckBox
            this.noTargetFolderCheckBox.Location = new System.Drawing.Point(8, 56);
            this.noTargetFolderCheckBox.Name = "noTargetFolderCheckBox";
            this.noTargetFolderCheckBox.Size = new System.Drawing.Size(410, 20);
            this.noTargetFolderCheckBox.Text = "Upload into the target root (no folder per file)";
            this.noTargetFolderCheckBox.Visible = false;
            // useChilkatCheckBox
            this.useChilkatCheckBox.Location = new System.Drawing.Point(8, 80);
            this.useChilkatCheckBox.Name = "useChilkatCheckBox";
            this.useChilkatCheckBox.Size = new System.Drawing.Size(410, 20);
            this.useChilkatCheckBox.Text = "Use the second IMAP library";
            this.useChilkatCheckBox.Visible = false;
            // perMailboxCheckBox
            this.perMailboxCheckBox.Location = new System.Drawing.Point(8, 104);
            this.perMailboxCheckBox.Name = "perMailboxCheckBox";
            this.perMailboxCheckBox.Size = new System.Drawing.Size(410, 20);
            this.perMailboxCheckBox.Text = "Map each source file to a mailbox";
            this.perMailboxCheckBox.Visible = false;
            this.perMailboxCheckBox.CheckedChanged += new System.EventHandler(this.UpdateActionCaption);
            // perMailboxNoteLabel
            this.perMailboxNoteLabel.Location = new System.Drawing.Point(26, 126);
            this.perMailboxNoteLabel.Name = "perMailboxNoteLabel";
            this.perMailboxNoteLabel.Size = new System.Drawing.Size(392, 30);
            this.perMailboxNoteLabel.Text = "The mailboxes are listed for mapping after the sign-in.";
            this.perMailboxNoteLabel.Visible = false;
            // useRootUriCheckBox
            this.useRootUriCheckBox.Location = new System.Drawing.Point(8, 160);
            this.useRootUriCheckBox.Name = "useRootUriCheckBox";
            this.useRootUriCheckBox.Size = new System.Drawing.Size(410, 20);
            this.useRootUriCheckBox.Text = "Upload under the mailbox root";
            this.useRootUriCheckBox.Visible = false;
            this.useRootUriCheckBox.CheckedChanged += new System.EventHandler(this.ToggleLinkedOption);
            // linkedOptionCheckBox
            this.linkedOptionCheckBox.Location = new System.Drawing.Point(8, 184);
            this.linkedOptionCheckBox.Name = "linkedOptionCheckBox";
            this.linkedOptionCheckBox.Size = new System.Drawing.Size(410, 20);
            this.linkedOptionCheckBox.Text = "Upload under the other top folder";
            this.linkedOptionCheckBox.Visible = false;
            this.linkedOptionCheckBox.CheckedChanged += new System.EventHandler(this.ToggleLinkedPanel);
            // splitCheckBox
            this.splitCheckBox.Location = new System.Drawing.Point(8, 216);
            this.splitCheckBox.Name = "splitCheckBox";
            this.splitCheckBox.Size = new System.Drawing.Size(410, 20);
            this.splitCheckBox.Text = "Split the output";
            // limitSizeCheckBox
            this.limitSizeCheckBox.Location = new System.Drawing.Point(8, 240);
            this.limitSizeCheckBox.Name = "limitSizeCheckBox";
            this.limitSizeCheckBox.Size = new System.Drawing.Size(226, 20);
            this.limitSizeCheckBox.Text = "Limit each output file to:";
            this.limitSizeCheckBox.CheckedChanged += new System.EventHandler(this.TogglePstSizeEnabled);
            // cbPstSize
            this.cbPstSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPstSize.Enabled = false;
            this.cbPstSize.Items.AddRange(new object[] {
            "2 GB",
            "5 GB",
            "10 GB",
            "20 GB"});
            this.cbPstSize.Location = new System.Drawing.Point(240, 238);
            this.cbPstSize.Name = "cbPstSize";
            this.cbPstSize.Size = new System.Drawing.Size(120, 21);
            this.cbPstSize.SelectedIndexChanged += new System.EventHandler(this.OnPstSizeChanged);
            // mergeOptionCheckBox
            this.mergeOptionCheckBox.Location = new System.Drawing.Point(8, 266);
            this.mergeOptionCheckBox.Name = "mergeOptionCheckBox";
            this.mergeOptionCheckBox.Size = new System.Drawing.Size(410, 20);
            this.mergeOptionCheckBox.Text = "Merge option";
            // hierarchyPanel
            this.hierarchyPanel.Controls.Add(this.keepHierarchyRadioButton);
            this.hierarchyPanel.Controls.Add(this.mergeFoldersRadioButton);
            this.hierarchyPanel.Location = new System.Drawing.Point(8, 290);
            this.hierarchyPanel.Name = "hierarchyPanel";
            this.hierarchyPanel.Size = new System.Drawing.Size(410, 24);
            // keepHierarchyRadioButton
            this.keepHierarchyRadioButton.AutoSize = true;
            this.keepHierarchyRadioButton.Location = new System.Drawing.Point(0, 2);
            this.keepHierarchyRadioButton.Name = "keepHierarchyRadioButton";
            this.keepHierarchyRadioButton.Text = "One folder per source file";
            // mergeFoldersRadioButton
            this.mergeFoldersRadioButton.AutoSize = true;
            this.mergeFoldersRadioButton.Checked = true;
            this.mergeFoldersRadioButton.Location = new System.Drawing.Point(200, 2);
            this.mergeFoldersRadioButton.Name = "mergeFoldersRadioButton";
            this.mergeFoldersRadioButton.TabStop = true;
            this.mergeFoldersRadioButton.Text = "All sources in one folder";
            // enableOptionCheckBox
            this.enableOptionCheckBox.Location = new System.Drawing.Point(8, 320);
            this.enableOptionCheckBox.Name = "enableOptionCheckBox";
            this.enableOptionCheckBox.Size = new System.Drawing.Size(410, 20);
            this.enableOptionCheckBox.Text = "Extra option";
            // ckTranslateFolders
            this.ckTranslateFolders.Location = new System.Drawing.Point(8, 350);
            this.ckTranslateFolders.Name = "ckTranslateFolders";
            this.ckTranslateFolders.Size = new System.Drawing.Size(226, 20);
            this.ckTranslateFolders.Text = "Translate standard folder names:";
            this.ckTranslateFolders.CheckedChanged += new System.EventHandler(this.ToggleFolderLanguageEnabled);
            // cbFolderLanguage
            this.cbFolderLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFolderLanguage.Enabled = false;
            this.cbFolderLanguage.Items.AddRange(new object[] {
            "None",
            "Language 1",
            "Language 2",
            "Language 3",
            "Language 4",
            "Language 5",
            "Language 6",
            "Language 7",
            "Language 8",
            "Language 9",
            "Language 10"});
            this.cbFolderLanguage.Location = new System.Drawing.Point(240, 348);
            this.cbFolderLanguage.Name = "cbFolderLanguage";
            this.cbFolderLanguage.Size = new System.Drawing.Size(160, 21);
            this.cbFolderLanguage.SelectedIndexChanged += new System.EventHandler(this.OnFolderLanguageChanged);
            // addressTabPage
            this.addressTabPage.Controls.Add(this.headerCheckBox);
            this.addressTabPage.Controls.Add(this.senderCheckBox);
            this.addressTabPage.Controls.Add(this.toCheckBox);
            this.addressTabPage.Controls.Add(this.ccCheckBox);
            this.addressTabPage.Controls.Add(this.bccCheckBox);
            this.addressTabPage.Controls.Add(this.bodyCheckBox);
            this.addressTabPage.Controls.Add(this.extraFieldCheckBox1);
            this.addressTabPage.Controls.Add(this.extraFieldCheckBox2);
            this.addressTabPage.Name = "addressTabPage";
            this.addressTabPage.Text = "Address fields";
            // headerCheckBox
            this.headerCheckBox.Location = new System.Drawing.Point(8, 8);
            this.headerCheckBox.Name = "headerCheckBox";
            this.headerCheckBox.Size = new System.Drawing.Size(410, 20);
            this.headerCheckBox.Text = "Header (all address fields)";
            this.headerCheckBox.CheckedChanged += new System.EventHandler(this.SetAllOptionsChecked);
            // senderCheckBox
            this.senderCheckBox.Location = new System.Drawing.Point(24, 32);
            this.senderCheckBox.Name = "senderCheckBox";
            this.senderCheckBox.Size = new System.Drawing.Size(394, 20);
            this.senderCheckBox.Text = "Sender";
            // toCheckBox
            this.toCheckBox.Location = new System.Drawing.Point(24, 56);
            this.toCheckBox.Name = "toCheckBox";
            this.toCheckBox.Size = new System.Drawing.Size(394, 20);
            this.toCheckBox.Text = "To";
            // ccCheckBox
            this.ccCheckBox.Location = new System.Drawing.Point(24, 80);
            this.ccCheckBox.Name = "ccCheckBox";
            this.ccCheckBox.Size = new System.Drawing.Size(394, 20);
            this.ccCheckBox.Text = "Cc";
            // bccCheckBox
            this.bccCheckBox.Location = new System.Drawing.Point(24, 104);
            this.bccCheckBox.Name = "bccCheckBox";
            this.bccCheckBox.Size = new System.Drawing.Size(394, 20);
            this.bccCheckBox.Text = "Bcc";
            // bodyCheckBox
            this.bodyCheckBox.Location = new System.Drawing.Point(24, 128);
            this.bodyCheckBox.Name = "bodyCheckBox";
            this.bodyCheckBox.Size = new System.Drawing.Size(394, 20);
            this.bodyCheckBox.Text = "Message body";
            // extraFieldCheckBox1
            this.extraFieldCheckBox1.Location = new System.Drawing.Point(24, 152);
            this.extraFieldCheckBox1.Name = "extraFieldCheckBox1";
            this.extraFieldCheckBox1.Size = new System.Drawing.Size(394, 20);
            this.extraFieldCheckBox1.Text = "Subject";
            // extraFieldCheckBox2
            this.extraFieldCheckBox2.Location = new System.Drawing.Point(24, 176);
            this.extraFieldCheckBox2.Name = "extraFieldCheckBox2";
            this.extraFieldCheckBox2.Size = new System.Drawing.Size(394, 20);
            this.extraFieldCheckBox2.Text = "Attachments";
            // filterTabPage
            this.filterTabPage.Controls.Add(this.filterGroupBox);
            this.filterTabPage.Name = "filterTabPage";
            this.filterTabPage.Text = "Server filters";
            // filterGroupBox
            // messageFilterTabPage
            this.messageFilterTabPage.Controls.Add(this.filterCheckBox);
            this.messageFilterTabPage.Controls.Add(this.filterPanel);
            this.messageFilterTabPage.Controls.Add(this.filterHeader);
            this.messageFilterTabPage.Controls.Add(this.dateCheckBox);
            this.messageFilterTabPage.Controls.Add(this.dateFromPicker);
            this.messageFilterTabPage.Controls.Add(this.dateRangeLabel);
            this.messageFilterTabPage.Controls.Add(this.dateToPicker);
            this.messageFilterTabPage.Controls.Add(this.senderFilterCheckBox);
            this.messageFilterTabPage.Controls.Add(this.senderTextBox);
            this.messageFilterTabPage.Controls.Add(this.recipientCheckBox);
            this.messageFilterTabPage.Controls.Add(this.recipientTextBox);
            this.messageFilterTabPage.Controls.Add(this.subjectCheckBox);
            this.messageFilterTabPage.Controls.Add(this.subjectTextBox);
            this.messageFilterTabPage.Controls.Add(this.keywordCheckBox);
            this.messageFilterTabPage.Controls.Add(this.keywordTextBox);
            this.messageFilterTabPage.Controls.Add(this.folderCheckBox);
            this.messageFilterTabPage.Controls.Add(this.folderTextBox);
            this.messageFilterTabPage.Controls.Add(this.filterOptionCheckBox);
            this.messageFilterTabPage.Controls.Add(this.loadFiltersButton);
            this.messageFilterTabPage.Controls.Add(this.saveFiltersButton);
            this.messageFilterTabPage.Name = "messageFilterTabPage";
            this.messageFilterTabPage.Text = "Filters";
            this.filterGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filterGroupBox.Name = "filterGroupBox";
            this.filterGroupBox.Text = "Message filters";
            // filterCheckBox
            this.filterCheckBox.Location = new System.Drawing.Point(10, 20);
            this.filterCheckBox.Name = "filterCheckBox";
            this.filterCheckBox.Size = new System.Drawing.Size(400, 20);
            this.filterCheckBox.Text = "Convert only the messages that match";
            this.filterCheckBox.CheckedChanged += new System.EventHandler(this.SetOptionsVisibility);
            // filterPanel
            this.filterPanel.Controls.Add(this.extraOptionsCheckBox);
            this.filterPanel.Controls.Add(this.extraOptionCheckBox1);
            this.filterPanel.Controls.Add(this.extraOptionCheckBox2);
            this.filterPanel.Controls.Add(this.extraOptionCheckBox3);
            this.filterPanel.Controls.Add(this.finalOptionCheckBox);
            this.filterPanel.Location = new System.Drawing.Point(10, 266);
            this.filterPanel.Name = "filterPanel";
            this.filterPanel.Size = new System.Drawing.Size(400, 118);
            // filterHeader
            this.filterHeader.Location = new System.Drawing.Point(10, 46);
            this.filterHeader.Name = "filterHeader";
            this.filterHeader.Size = new System.Drawing.Size(390, 18);
            this.filterHeader.Text = "Keep the messages that match every checked field:";
            this.filterHeader.Visible = false;
            // dateCheckBox
            this.dateCheckBox.Location = new System.Drawing.Point(10, 70);
            this.dateCheckBox.Name = "dateCheckBox";
            this.dateCheckBox.Size = new System.Drawing.Size(100, 20);
            this.dateCheckBox.Text = "Date from";
            this.dateCheckBox.Visible = false;
            // dateFromPicker
            this.dateFromPicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateFromPicker.Location = new System.Drawing.Point(114, 68);
            this.dateFromPicker.Name = "dateFromPicker";
            this.dateFromPicker.Size = new System.Drawing.Size(120, 20);
            this.dateFromPicker.Visible = false;
            // dateRangeLabel
            this.dateRangeLabel.Location = new System.Drawing.Point(240, 72);
            this.dateRangeLabel.Name = "dateRangeLabel";
            this.dateRangeLabel.Size = new System.Drawing.Size(24, 18);
            this.dateRangeLabel.Text = "to";
            this.dateRangeLabel.Visible = false;
            // dateToPicker
            this.dateToPicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateToPicker.Location = new System.Drawing.Point(268, 68);
            this.dateToPicker.Name = "dateToPicker";
            this.dateToPicker.Size = new System.Drawing.Size(120, 20);
            this.dateToPicker.Visible = false;
            // senderFilterCheckBox
            this.senderFilterCheckBox.Location = new System.Drawing.Point(10, 100);
            this.senderFilterCheckBox.Name = "senderFilterCheckBox";
            this.senderFilterCheckBox.Size = new System.Drawing.Size(100, 20);
            this.senderFilterCheckBox.Text = "Sender";
            this.senderFilterCheckBox.Visible = false;
            // senderTextBox
            this.senderTextBox.Location = new System.Drawing.Point(114, 98);
            this.senderTextBox.Name = "senderTextBox";
            this.senderTextBox.Size = new System.Drawing.Size(274, 20);
            this.senderTextBox.Visible = false;
            // recipientCheckBox
            this.recipientCheckBox.Location = new System.Drawing.Point(10, 128);
            this.recipientCheckBox.Name = "recipientCheckBox";
            this.recipientCheckBox.Size = new System.Drawing.Size(100, 20);
            this.recipientCheckBox.Text = "Recipient";
            this.recipientCheckBox.Visible = false;
            // recipientTextBox
            this.recipientTextBox.Location = new System.Drawing.Point(114, 126);
            this.recipientTextBox.Name = "recipientTextBox";
            this.recipientTextBox.Size = new System.Drawing.Size(274, 20);
            this.recipientTextBox.Visible = false;
            // subjectCheckBox
            this.subjectCheckBox.Location = new System.Drawing.Point(10, 156);
            this.subjectCheckBox.Name = "subjectCheckBox";
            this.subjectCheckBox.Size = new System.Drawing.Size(100, 20);
            this.subjectCheckBox.Text = "Subject";
            this.subjectCheckBox.Visible = false;
            // subjectTextBox
            this.subjectTextBox.Location = new System.Drawing.Point(114, 154);
            this.subjectTextBox.Name = "subjectTextBox";
            this.subjectTextBox.Size = new System.Drawing.Size(274, 20);
            this.subjectTextBox.Visible = false;
            // keywordCheckBox
            this.keywordCheckBox.Location = new System.Drawing.Point(10, 184);
            this.keywordCheckBox.Name = "keywordCheckBox";
            this.keywordCheckBox.Size = new System.Drawing.Size(100, 20);
            this.keywordCheckBox.Text = "Keyword";
            this.keywordCheckBox.Visible = false;
            // keywordTextBox
            this.keywordTextBox.Location = new System.Drawing.Point(114, 182);
            this.keywordTextBox.Name = "keywordTextBox";
            this.keywordTextBox.Size = new System.Drawing.Size(274, 20);
            this.keywordTextBox.Visible = false;
            // folderCheckBox
            this.folderCheckBox.Location = new System.Drawing.Point(10, 212);
            this.folderCheckBox.Name = "folderCheckBox";
            this.folderCheckBox.Size = new System.Drawing.Size(100, 20);
            this.folderCheckBox.Text = "Folder name";
            // folderTextBox
            this.folderTextBox.Location = new System.Drawing.Point(114, 210);
            this.folderTextBox.Name = "folderTextBox";
            this.folderTextBox.Size = new System.Drawing.Size(274, 20);
            // filterOptionCheckBox
            this.filterOptionCheckBox.Location = new System.Drawing.Point(10, 242);
            this.filterOptionCheckBox.Name = "filterOptionCheckBox";
            this.filterOptionCheckBox.Size = new System.Drawing.Size(380, 20);
            this.filterOptionCheckBox.Text = "Filter option";
            this.filterOptionCheckBox.Visible = false;
            // extraOptionsCheckBox
            this.extraOptionsCheckBox.Location = new System.Drawing.Point(0, 0);
            this.extraOptionsCheckBox.Name = "extraOptionsCheckBox";
            this.extraOptionsCheckBox.Size = new System.Drawing.Size(380, 20);
            this.extraOptionsCheckBox.Text = "More options";
            this.extraOptionsCheckBox.CheckedChanged += new System.EventHandler(this.SetExtraOptionsVisibility);
            // extraOptionCheckBox1
            this.extraOptionCheckBox1.Location = new System.Drawing.Point(16, 24);
            this.extraOptionCheckBox1.Name = "extraOptionCheckBox1";
            this.extraOptionCheckBox1.Size = new System.Drawing.Size(364, 20);
            this.extraOptionCheckBox1.Text = "Option 1";
            this.extraOptionCheckBox1.Visible = false;
            // extraOptionCheckBox2
            this.extraOptionCheckBox2.Location = new System.Drawing.Point(16, 48);
            this.extraOptionCheckBox2.Name = "extraOptionCheckBox2";
            this.extraOptionCheckBox2.Size = new System.Drawing.Size(364, 20);
            this.extraOptionCheckBox2.Text = "Option 2";
            this.extraOptionCheckBox2.Visible = false;
            // extraOptionCheckBox3
            this.extraOptionCheckBox3.Location = new System.Drawing.Point(16, 72);
            this.extraOptionCheckBox3.Name = "extraOptionCheckBox3";
            this.extraOptionCheckBox3.Size = new System.Drawing.Size(364, 20);
            this.extraOptionCheckBox3.Text = "Option 3";
            this.extraOptionCheckBox3.Visible = false;
            // finalOptionCheckBox
            this.finalOptionCheckBox.Location = new System.Drawing.Point(0, 96);
            this.finalOptionCheckBox.Name = "finalOptionCheckBox";
            this.finalOptionCheckBox.Size = new System.Drawing.Size(380, 20);
            this.finalOptionCheckBox.Text = "Final option";
            // loadFiltersButton
            this.loadFiltersButton.Location = new System.Drawing.Point(10, 388);
            this.loadFiltersButton.Name = "loadFiltersButton";
            this.loadFiltersButton.Size = new System.Drawing.Size(120, 25);
            this.loadFiltersButton.Text = "Load filters...";
            this.loadFiltersButton.Click += new System.EventHandler(this.LoadSettingsFromFile);
            // saveFiltersButton
            this.saveFiltersButton.Location = new System.Drawing.Point(136, 388);
            this.saveFiltersButton.Name = "saveFiltersButton";
            this.saveFiltersButton.Size = new System.Drawing.Size(120, 25);
            this.saveFiltersButton.Text = "Save filters...";
            this.saveFiltersButton.Click += new System.EventHandler(this.SaveSettingsToFile);
            // progressBar
            this.progressBar.Location = new System.Drawing.Point(12, 478);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(872, 20);
            this.progressBar.Visible = false;
            // progressLabel
            this.progressLabel.Location = new System.Drawing.Point(12, 502);
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Size = new System.Drawing.Size(872, 20);
            this.progressLabel.Visible = false;
            // currentPathLabel
            this.currentPathLabel.Location = new System.Drawing.Point(12, 526);
            this.currentPathLabel.Name = "currentPathLabel";
            this.currentPathLabel.Size = new System.Drawing.Size(872, 40);
            this.currentPathLabel.Visible = false;
            // mailboxMapTabPage
            this.mailboxMapTabPage.Controls.Add(this.mailboxMapGrid);
            this.mailboxMapTabPage.Controls.Add(this.backButton);
            this.mailboxMapTabPage.Controls.Add(this.startUploadButton);
            this.mailboxMapTabPage.Name = "mailboxMapTabPage";
            this.mailboxMapTabPage.Text = "Mailboxes";
            // mailboxMapGrid
            this.mailboxMapGrid.AllowUserToAddRows = false;
            this.mailboxMapGrid.AllowUserToDeleteRows = false;
            this.mailboxMapGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.mailboxMapGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.sourceColumn,
            this.mailboxColumn,
            this.mappingColumn});
            this.mailboxMapGrid.Location = new System.Drawing.Point(12, 12);
            this.mailboxMapGrid.Name = "mailboxMapGrid";
            this.mailboxMapGrid.RowHeadersVisible = false;
            this.mailboxMapGrid.Size = new System.Drawing.Size(872, 520);
            this.mailboxMapGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.ShowRowContextMenu);
            // sourceColumn
            this.sourceColumn.HeaderText = "Source";
            this.sourceColumn.Name = "sourceColumn";
            this.sourceColumn.ReadOnly = true;
            // mailboxColumn
            this.mailboxColumn.HeaderText = "Target mailbox";
            this.mailboxColumn.Name = "mailboxColumn";
            this.mailboxColumn.ReadOnly = true;
            // mappingColumn
            this.mappingColumn.HeaderText = "Change mailbox";
            this.mappingColumn.Name = "mappingColumn";
            // backButton
            this.backButton.Location = new System.Drawing.Point(12, 540);
            this.backButton.Name = "backButton";
            this.backButton.Size = new System.Drawing.Size(100, 30);
            this.backButton.Text = "Back";
            this.backButton.Click += new System.EventHandler(this.ResetFormLayout);
            // startUploadButton
            this.startUploadButton.Enabled = false;
            this.startUploadButton.Location = new System.Drawing.Point(764, 540);
            this.startUploadButton.Name = "startUploadButton";
            this.startUploadButton.Size = new System.Drawing.Size(120, 30);
            this.startUploadButton.Text = "Start upload";
            this.startUploadButton.Click += new System.EventHandler(this.ValidateAndStartConversion);
            // openHelpLinkLabel
            this.openHelpLinkLabel.AutoSize = true;
            this.openHelpLinkLabel.Location = new System.Drawing.Point(12, 646);
            this.openHelpLinkLabel.Name = "openHelpLinkLabel";
            this.openHelpLinkLabel.Text = "Help";
            this.openHelpLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenHelpLink);
            // firstLinkLabel
            this.firstLinkLabel.AutoSize = true;
            this.firstLinkLabel.Location = new System.Drawing.Point(60, 646);
            this.firstLinkLabel.Name = "firstLinkLabel";
            this.firstLinkLabel.Text = "Web page 1";
            this.firstLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenFirstLink);
            // secondLinkLabel
            this.secondLinkLabel.AutoSize = true;
            this.secondLinkLabel.Location = new System.Drawing.Point(140, 646);
            this.secondLinkLabel.Name = "secondLinkLabel";
            this.secondLinkLabel.Text = "Web page 2";
            this.secondLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenSecondLink);
            // thirdLinkLabel
            this.thirdLinkLabel.AutoSize = true;
            this.thirdLinkLabel.Location = new System.Drawing.Point(220, 646);
            this.thirdLinkLabel.Name = "thirdLinkLabel";
            this.thirdLinkLabel.Text = "Web page 3";
            this.thirdLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenThirdLink);
            // websiteLinkLabel
            this.websiteLinkLabel.AutoSize = true;
            this.websiteLinkLabel.Location = new System.Drawing.Point(300, 646);
            this.websiteLinkLabel.Name = "websiteLinkLabel";
            this.websiteLinkLabel.Text = "Website";
            this.websiteLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenWebsiteClick);
            // homePageLinkLabel
            this.homePageLinkLabel.AutoSize = true;
            this.homePageLinkLabel.Location = new System.Drawing.Point(366, 646);
            this.homePageLinkLabel.Name = "homePageLinkLabel";
            this.homePageLinkLabel.Text = "Home page";
            this.homePageLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenWebsite);
            // reportButton
            this.reportButton.Location = new System.Drawing.Point(640, 638);
            this.reportButton.Name = "reportButton";
            this.reportButton.Size = new System.Drawing.Size(140, 32);
            this.reportButton.Text = "Open report tool";
            this.reportButton.Click += new System.EventHandler(this.OpenReportClick);
            // actionButton
            this.actionButton.Location = new System.Drawing.Point(792, 638);
            this.actionButton.Name = "actionButton";
            this.actionButton.Size = new System.Drawing.Size(120, 32);
            this.actionButton.Text = "Next";
            this.actionButton.Click += new System.EventHandler(this.ConvertButtonClick);
            // rowMenuStrip
            this.rowMenuStrip.Name = "rowMenuStrip";
            // scanWorker
            this.scanWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.LoadTreeInBackground);
            // connectWorker
            this.connectWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.ConversionDoWork);
            // openPstDialog
            this.openPstDialog.Filter = "Storage files (*.pst;*.ost)|*.pst;*.ost|All files (*.*)|*.*";
            this.openPstDialog.Multiselect = true;
            this.openPstDialog.Title = "Pick storage files";
            // openSettingsDialog
            this.openSettingsDialog.Filter = "All files (*.*)|*.*";
            this.openSettingsDialog.Title = "Load filter settings";
            // saveSettingsDialog
            this.saveSettingsDialog.Filter = "All files (*.*)|*.*";
            this.saveSettingsDialog.Title = "Save filter settings";
            // saveFileDialog
            this.saveFileDialog.Title = "Save the output as";
            // destFolderDialog
            this.destFolderDialog.Description = "Choose the output folder";
            // MainWindow
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(920, 680);
            this.Controls.Add(this.mainTabs);
            this.Controls.Add(this.openHelpLinkLabel);
            this.Controls.Add(this.firstLinkLabel);
            this.Controls.Add(this.secondLinkLabel);
            this.Controls.Add(this.thirdLinkLabel);
            this.Controls.Add(this.websiteLinkLabel);
            this.Controls.Add(this.homePageLinkLabel);
            this.Controls.Add(this.reportButton);
            this.Controls.Add(this.actionButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Mail conversion wizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.mainTabs.ResumeLayout(false);
            this.sourceTabPage.ResumeLayout(false);
            this.sourceTabPage.PerformLayout();
            this.scanGroupBox.ResumeLayout(false);
            this.optionsTabPage.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.optionsTabControl.ResumeLayout(false);
            this.generalTabPage.ResumeLayout(false);
            this.hierarchyPanel.ResumeLayout(false);
            this.hierarchyPanel.PerformLayout();
            this.addressTabPage.ResumeLayout(false);
            this.filterTabPage.ResumeLayout(false);
            this.filterGroupBox.ResumeLayout(false);
            this.filterPanel.ResumeLayout(false);
            this.filterPanel.PerformLayout();
            this.mailboxMapTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mailboxMapGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TabControl mainTabs;
        private System.Windows.Forms.TabPage sourceTabPage;
        private System.Windows.Forms.Label sourceLabel;
        private System.Windows.Forms.TextBox pathTextBox;
        private System.Windows.Forms.Button browseFilesButton;
        private System.Windows.Forms.Button browseFolderButton;
        private System.Windows.Forms.RadioButton useDefaultDirRadioButton;
        private System.Windows.Forms.Label directoryLabel;
        private System.Windows.Forms.RadioButton chooseSourceRadioButton;
        private System.Windows.Forms.ImageList treeImageList;
        private System.Windows.Forms.CheckBox skipJunkFoldersCheckBox;
        private System.Windows.Forms.Button scanButton;
        private System.Windows.Forms.GroupBox scanGroupBox;
        private System.Windows.Forms.Label scanIndicator;
        private System.Windows.Forms.ProgressBar scanProgressBar;
        private System.Windows.Forms.Button stopScanButton;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.TabPage optionsTabPage;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Label kindLabel;
        private System.Windows.Forms.ComboBox outputKindComboBox;
        private System.Windows.Forms.Label nameFormatLabel;
        private System.Windows.Forms.ComboBox nameFormatComboBox;
        private System.Windows.Forms.Label pathLabel;
        private System.Windows.Forms.TextBox outputPathBox;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.Label userLabel;
        private System.Windows.Forms.TextBox UserNameTextBox;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox PasswordTextBox;
        private System.Windows.Forms.Label hostLabel;
        private System.Windows.Forms.TextBox HostTextBox;
        private System.Windows.Forms.Label portLabel;
        private System.Windows.Forms.TextBox PortTextBox;
        private System.Windows.Forms.Label helpTextLabel;
        private System.Windows.Forms.LinkLabel helpLinkLabel;
        private System.Windows.Forms.RadioButton rdbDefaultLabel;
        private System.Windows.Forms.RadioButton rdbCurrentLabel;
        private System.Windows.Forms.TextBox txtCurrentLabel;
        private System.Windows.Forms.CheckBox chkMergeIntoSingleFile;
        private System.Windows.Forms.Label attachmentModeLabel;
        private System.Windows.Forms.ComboBox cmbAttachmentMode;
        private System.Windows.Forms.Label dateFilterLabel;
        private System.Windows.Forms.ComboBox cmbDateFilter;
        private System.Windows.Forms.TabControl optionsTabControl;
        private System.Windows.Forms.TabPage generalTabPage;
        private System.Windows.Forms.CheckBox useSourceFolderCheckBox;
        private System.Windows.Forms.CheckBox noSubfolderCheckBox;
        private System.Windows.Forms.CheckBox noTargetFolderCheckBox;
        private System.Windows.Forms.CheckBox useChilkatCheckBox;
        private System.Windows.Forms.CheckBox perMailboxCheckBox;
        private System.Windows.Forms.Label perMailboxNoteLabel;
        private System.Windows.Forms.CheckBox useRootUriCheckBox;
        private System.Windows.Forms.CheckBox linkedOptionCheckBox;
        private System.Windows.Forms.CheckBox splitCheckBox;
        private System.Windows.Forms.CheckBox limitSizeCheckBox;
        private System.Windows.Forms.ComboBox cbPstSize;
        private System.Windows.Forms.CheckBox mergeOptionCheckBox;
        private System.Windows.Forms.Panel hierarchyPanel;
        private System.Windows.Forms.RadioButton keepHierarchyRadioButton;
        private System.Windows.Forms.RadioButton mergeFoldersRadioButton;
        private System.Windows.Forms.CheckBox enableOptionCheckBox;
        private System.Windows.Forms.CheckBox ckTranslateFolders;
        private System.Windows.Forms.ComboBox cbFolderLanguage;
        private System.Windows.Forms.TabPage addressTabPage;
        private System.Windows.Forms.TabPage messageFilterTabPage;
        private System.Windows.Forms.CheckBox headerCheckBox;
        private System.Windows.Forms.CheckBox senderCheckBox;
        private System.Windows.Forms.CheckBox toCheckBox;
        private System.Windows.Forms.CheckBox ccCheckBox;
        private System.Windows.Forms.CheckBox bccCheckBox;
        private System.Windows.Forms.CheckBox bodyCheckBox;
        private System.Windows.Forms.CheckBox extraFieldCheckBox1;
        private System.Windows.Forms.CheckBox extraFieldCheckBox2;
        private System.Windows.Forms.TabPage filterTabPage;
        private System.Windows.Forms.GroupBox filterGroupBox;
        private System.Windows.Forms.CheckBox filterCheckBox;
        private System.Windows.Forms.Panel filterPanel;
        private System.Windows.Forms.Label filterHeader;
        private System.Windows.Forms.CheckBox dateCheckBox;
        private System.Windows.Forms.DateTimePicker dateFromPicker;
        private System.Windows.Forms.Label dateRangeLabel;
        private System.Windows.Forms.DateTimePicker dateToPicker;
        private System.Windows.Forms.CheckBox senderFilterCheckBox;
        private System.Windows.Forms.TextBox senderTextBox;
        private System.Windows.Forms.CheckBox recipientCheckBox;
        private System.Windows.Forms.TextBox recipientTextBox;
        private System.Windows.Forms.CheckBox subjectCheckBox;
        private System.Windows.Forms.TextBox subjectTextBox;
        private System.Windows.Forms.CheckBox keywordCheckBox;
        private System.Windows.Forms.TextBox keywordTextBox;
        private System.Windows.Forms.CheckBox folderCheckBox;
        private System.Windows.Forms.TextBox folderTextBox;
        private System.Windows.Forms.CheckBox filterOptionCheckBox;
        private System.Windows.Forms.CheckBox extraOptionsCheckBox;
        private System.Windows.Forms.CheckBox extraOptionCheckBox1;
        private System.Windows.Forms.CheckBox extraOptionCheckBox2;
        private System.Windows.Forms.CheckBox extraOptionCheckBox3;
        private System.Windows.Forms.CheckBox finalOptionCheckBox;
        private System.Windows.Forms.Button loadFiltersButton;
        private System.Windows.Forms.Button saveFiltersButton;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label progressLabel;
        private System.Windows.Forms.Label currentPathLabel;
        private System.Windows.Forms.TabPage mailboxMapTabPage;
        private System.Windows.Forms.DataGridView mailboxMapGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn sourceColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn mailboxColumn;
        private System.Windows.Forms.DataGridViewButtonColumn mappingColumn;
        private System.Windows.Forms.Button backButton;
        private System.Windows.Forms.Button startUploadButton;
        private System.Windows.Forms.LinkLabel openHelpLinkLabel;
        private System.Windows.Forms.LinkLabel firstLinkLabel;
        private System.Windows.Forms.LinkLabel secondLinkLabel;
        private System.Windows.Forms.LinkLabel thirdLinkLabel;
        private System.Windows.Forms.LinkLabel websiteLinkLabel;
        private System.Windows.Forms.LinkLabel homePageLinkLabel;
        private System.Windows.Forms.Button reportButton;
        private System.Windows.Forms.Button actionButton;
        private System.Windows.Forms.ContextMenuStrip rowMenuStrip;
        private System.ComponentModel.BackgroundWorker scanWorker;
        private System.ComponentModel.BackgroundWorker connectWorker;
        private System.Windows.Forms.OpenFileDialog openPstDialog;
        private System.Windows.Forms.OpenFileDialog openSettingsDialog;
        private System.Windows.Forms.SaveFileDialog saveSettingsDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.FolderBrowserDialog destFolderDialog;
    }
}
