/*
 * The form's plain state, its constructor, and the wizard methods that the other parts call:
 * UpdateWizardStep shows the page for the step counter, GetCheckedPaths collects the checked
 * tree paths, and the small helpers below serve the converters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.PersonalInfo;
using Aspose.Email.Storage.Pst;
using Microsoft.Identity.Client;
using Resources;

namespace WelneLix
{
    public partial class MainWindow : Form
    {
        // Connection state of the Exchange, Office 365 and IMAP targets.
        private IEWSClient Client;
        private ExchangeMailboxInfo mailboxInfo;
        private ExchangeMailboxInfo selectedMailboxInfo;
        private Contact[] mailboxes;
        private bool hasMailboxes;
        private ExchangeFolderInfo exchangeRootFolder;
        private string impersonatedMailbox;
        private IPublicClientApplication EWSClientApplication;
        private Aspose.Email.Clients.OAuthNetworkCredential EWSCred;
        private string selectedEWSEnd;
        // The sign-in application id is a fixed value of the program that this tree does not
        // hold, so it is empty here; the sign-in stand-in checks no application id.
        private string clientId = string.Empty;
        private string Host;
        private int ServerPort;
        private string UserName;
        private string Password;
        private string imapSeparator;
        private int imapLibrary;
        private Aspose.Email.Clients.Imap.ImapClient asposeImapClient;
        private Chilkat.Imap chilkatImap;
        private MailBee.ImapMail.Imap mailBeeImap;
        private bool DebugLogging;
        private bool FolderCreated;

        // Notes target.
        private Domino.NotesSession notesSession;
        private Domino.NotesDatabase newMailDatabase;
        private Domino.NotesDatabase previousDatabase;
        private string targetDatabasePath;

        // Wizard and job state.
        private int OutputKind;
        private int wizardStep = 2;
        private int folderLanguageIndex;
        private int nameFormat;
        private int splitSizeIndex;
        private int splitPartNumber;
        private int processedCount;
        private bool stopRequested;
        private bool walkStopped;
        private bool restartRequested;
        private bool itemsSkipped;
        private bool outputSplit;
        private bool filesPicked;
        private bool skipPstSearch;
        private bool profileFolderFound;
        private Thread workerThread;
        private TreeNode lastTreeNode;
        private Random random = new Random();
        private string infoText;
        private string messageBoxTitle;
        private string licenseText;
        private string progressFileName = string.Empty;
        private string commandArguments = string.Empty;

        // Paths.
        private string strSourceDirectory = string.Empty;
        private string treeRootPath;
        private string strInstallationPath;
        private string defaultFolderName;
        private string defaultOutputPath;
        private string workFolderPath;
        private string outputPath;
        private string lastOutputPath;
        private string storeDisplayName;
        private PersonalStorage currentStorage;
        private FolderInfo currentFolderInfo;
        private string currentSourcePath;
        private string currentTargetPath;
        private string currentOutputPath;
        private string currentFileName;
        private string archiveFilePath;
        private string jobSourceDirectory;
        private string selectedOutputPath;
        private string profileFolderPath;
        private string rootFolderName;

        // Collections.
        private List<string> srcPstFiles = new List<string>();
        private List<string> mailboxNames = new List<string>();
        private List<string> mailboxAddresses = new List<string>();
        private List<string> seenAddresses = new List<string>();
        private HashSet<string> convertedItems = new HashSet<string>();
        private List<string> ListSelectedPath = new List<string>();
        private List<FolderInfoClass> folders = new List<FolderInfoClass>();

        public MainWindow()
        {
            InitializeComponent();
            messageBoxTitle = Text;
            // The program's own folder holds its data files; reports and the tree's work folder
            // live in a folder of its own under the user's data folder. The report path is a
            // name prefix inside the report folder, since the log and result file names are
            // appended to it directly.
            strInstallationPath = Application.StartupPath;
            string dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WelneLix");
            Directory.CreateDirectory(Path.Combine(dataFolder, "Reports"));
            reportFolderPath = Path.Combine(dataFolder, "Reports", "Report");
            workFolderPath = Path.Combine(dataFolder, "Work");
            scanWorker.RunWorkerCompleted += OnScanCompleted;
            RegisterLicenses();
            InitializeDefaults();
            UpdateWizardStep(wizardStep);
        }

        /// <summary>
        /// Shows the page for the step counter: up to step 3 the source page with the tree, from
        /// step 4 on the options page where the job is chosen and started.
        /// </summary>
        private void UpdateWizardStep(int newStep)
        {
            mainTabs.SelectedIndex = newStep >= 4 ? 1 : 0;
        }

        /// <summary>
        /// The scan's end gives the scan button back, which the scan start disabled.
        /// </summary>
        private void OnScanCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            scanButton.Enabled = true;
        }

        /// <summary>
        /// Collects, depth first, the Tag of every checked node: a file path, or a file path
        /// followed by a backslash and the folder path inside that file.
        /// </summary>
        private List<string> GetCheckedPaths(TreeNodeCollection nodes)
        {
            List<string> paths = new List<string>();
            foreach (TreeNode node in nodes)
            {
                if (node.Checked && node.Tag != null)
                    paths.Add(node.Tag.ToString());
                paths.AddRange(GetCheckedPaths(node.Nodes));
            }
            return paths;
        }

        /// <summary>
        /// Called when the server throttles or cannot resolve a mailbox: asks the running
        /// conversion to stop before its next file, as a Yes to the stop question does.
        /// </summary>
        private void MakeExitGracefully()
        {
            stopRequested = true;
        }

        /// <summary>
        /// Puts the wizard back on its first page with an empty selection.
        /// </summary>
        private void ResetFormDefaults()
        {
            folderTree.Nodes.Clear();
            srcPstFiles.Clear();
            mailboxNames.Clear();
            wizardStep = 2;
            UpdateWizardStep(wizardStep);
        }

        /// <summary>
        /// Copies a folder with its files and subfolders, as they stand before the copy, to the
        /// destination (which may lie inside it).
        /// </summary>
        private void CopyFile(string source, string destination)
        {
            string[] directories = Directory.GetDirectories(source, "*", SearchOption.AllDirectories);
            string[] files = Directory.GetFiles(source, "*", SearchOption.AllDirectories);
            Directory.CreateDirectory(destination);
            foreach (string directory in directories)
                Directory.CreateDirectory(destination + directory.Substring(source.Length));
            foreach (string file in files)
                File.Copy(file, destination + file.Substring(source.Length), true);
        }

        /// <summary>
        /// Writes a job's stage into the log: -1 when packing (or the Notes job) starts, -2 when
        /// a step has finished, -3 when the converted files are moved.
        /// </summary>
        private void WriteToMainLog(int code)
        {
            string stage = code == -1 ? "Started" : code == -2 ? "Finished" : code == -3 ? "Moving files" : code.ToString();
            AppendLogLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + stage);
        }
    }
}
