using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MailKit;
using MailKit.Security;
using Xunit;

namespace WelneLix.Tests
{
    /// <summary>
    /// The server kinds, driven from the window: IMAP upload to the local dovecot that
    /// tests/imap.sh starts (host and port from WELNELIX_IMAP_HOST and WELNELIX_IMAP_PORT,
    /// user from tests/data/users), Exchange upload into the EWS stand-in's local store (a
    /// temporary folder named by WELNELIX_EWS_STORE), and the Notes converter. What arrived is read
    /// back with MailKit or from the store's folders.
    /// </summary>
    public class ServerTests : IDisposable
    {
        readonly string dir = Ui.TempDir();
        readonly string ews;
        readonly string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        readonly string ewsHome = Environment.GetEnvironmentVariable("WELNELIX_EWS_STORE");
        readonly List<MainWindow> windows = new List<MainWindow>();
        // Each test's storage file has a name of its own, which names its folder on the server.
        readonly string name = "box" + Guid.NewGuid().ToString("N").Substring(0, 6);

        static readonly string Host = Environment.GetEnvironmentVariable("WELNELIX_IMAP_HOST") ?? "127.0.0.1";
        static readonly string Port = Environment.GetEnvironmentVariable("WELNELIX_IMAP_PORT") ?? "10143";
        const string User = "tester@example.com", Secret = "secret";

        public ServerTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(dir, "data"));
            ews = Path.Combine(dir, "ews");
            Directory.CreateDirectory(ews);
            File.WriteAllText(Path.Combine(ews, "users"), User + ":" + Secret + "\n");
            Environment.SetEnvironmentVariable("WELNELIX_EWS_STORE", ews);
        }

        public void Dispose()
        {
            // Closing asks the exit question, and a Yes ends the process: dispose instead.
            foreach (MainWindow window in windows)
                window.Dispose();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            Environment.SetEnvironmentVariable("WELNELIX_EWS_STORE", ewsHome);
            Environment.SetEnvironmentVariable("WELNELIX_SIGNIN_ACCOUNT", null);
            Environment.SetEnvironmentVariable("WELNELIX_IMAP_SERVER", null);
        }

        static string Mail(string subject) => "From: alice@example.com\r\nTo: tester@example.com\r\nSubject: " + subject + "\r\n\r\nText\r\n";

        /// <summary>A storage file: Inbox (two messages) with Work (one), and Archive (one).</summary>
        string Store(string file) => Ui.Store(Path.Combine(dir, file + ".pst"), ".store=Mail", "Inbox/1.eml=" + Mail("Budget"),
            "Inbox/2.eml=" + Mail("Lunch"), "Inbox/Work/1.eml=" + Mail("Plan"), "Archive/1.eml=" + Mail("Old"));

        /// <summary>What arrives of that file with only its Inbox checked: every folder, and the checked ones' messages.</summary>
        static readonly Dictionary<string, string[]> InboxTree = new Dictionary<string, string[]>
        {
            [""] = new string[0],
            ["Inbox"] = new[] { "Budget", "Lunch" },
            ["Inbox/Work"] = new[] { "Plan" },
            ["Archive"] = new string[0],
        };

        /// <summary>
        /// On a fresh window: picks the storage files, scans them, checks the given paths (the
        /// files by default), goes on to the options and chooses the kind.
        /// </summary>
        MainWindow Select(int kind, string[] files, params string[] checkedPaths)
        {
            MainWindow window = Ui.Select(files, checkedPaths);
            windows.Add(window);
            Ui.Get<ComboBox>(window, "outputKindComboBox").SelectedIndex = kind;
            return window;
        }

        static void Type(MainWindow window, string user, string password, string host = "", string port = "")
        {
            Ui.Get<TextBox>(window, "UserNameTextBox").Text = user;
            Ui.Get<TextBox>(window, "PasswordTextBox").Text = password;
            Ui.Get<TextBox>(window, "HostTextBox").Text = host;
            Ui.Get<TextBox>(window, "PortTextBox").Text = port;
        }

        /// <summary>
        /// The server's folders below the one named after the file (or the given top folder), each
        /// with its messages' subjects.
        /// </summary>
        Dictionary<string, string[]> Uploaded(string top = null)
        {
            top = top ?? name;
            using (var client = new MailKit.Net.Imap.ImapClient())
            {
                client.Connect(Host, int.Parse(Port), SecureSocketOptions.None);
                client.Authenticate(User, Secret);
                var folders = new Dictionary<string, string[]>();
                foreach (IMailFolder folder in client.GetFolders(client.PersonalNamespaces[0]))
                {
                    int at = (folder.FullName + "/").IndexOf(top + "/");
                    if (at == -1)
                        continue;
                    folder.Open(FolderAccess.ReadOnly);
                    folders[folder.FullName.Substring(Math.Min(at + top.Length + 1, folder.FullName.Length))] =
                        Enumerable.Range(0, folder.Count).Select(i => folder.GetMessage(i).Subject).OrderBy(s => s).ToArray();
                }
                return folders;
            }
        }

        [Fact]
        public void ImapUploadPutsTheCheckedFoldersIntoTheTargetTree()
        {
            string store = Store(name);
            MainWindow window = Select(38, new[] { store }, store + "\\Mail\\Inbox");
            Type(window, User, Secret, Host, Port);
            using (var modals = new Modals())
                Ui.Start(window, () => modals.Count > 0);
            // The target is the output name folder, then the file's folder, then
            // the storage's folders; every folder is made, only checked ones get their messages.
            Assert.Equal(InboxTree, Uploaded());
            Assert.Equal("Convert", Ui.Get<Button>(window, "actionButton").Text);
        }

        [Theory]
        [InlineData(false, Secret, false, 2)]  // empty host: the warning, once per library tried
        [InlineData(true, "wrong", false, 1)]  // refused login: the connection error
        [InlineData(true, Secret, true, 1)]    // second library: its unlock is refused
        public void ImapStartThatFailsShowsTheCodesMessages(bool host, string password, bool chilkat, int boxes)
        {
            string store = Store(name);
            MainWindow window = Select(38, new[] { store }, store);
            Type(window, User, password, host ? Host : "", Port);
            Ui.Get<CheckBox>(window, "useChilkatCheckBox").Checked = chilkat;
            using (var modals = new Modals())
            {
                Ui.Start(window, () => modals.Count >= boxes);
                Assert.Equal(boxes, modals.Count);
            }
            Assert.Null(Ui.Get<Thread>(window, "workerThread"));
            Assert.Empty(Uploaded());
            // The refused unlock returns without ResetUi: the caption stays the running one.
            Assert.Equal(chilkat ? Ui.Table(3031) : "Convert", Ui.Get<Button>(window, "actionButton").Text);
        }

        [Theory]
        [InlineData(29, 2)] // the connection box, then the help link (a hidden path) fails into the outer box
        [InlineData(31, 2)]
        [InlineData(35, 2)]
        [InlineData(36, 1)]
        [InlineData(37, 1)] // after both fallback hosts
        public void HiddenHostKindsEndInTheConnectionError(int kind, int boxes)
        {
            string store = Store(name);
            MainWindow window = Select(kind, new[] { store }, store);
            Type(window, User, Secret);
            using (var modals = new Modals())
            {
                Ui.Start(window, () => modals.Count >= boxes);
                Assert.Equal(boxes, modals.Count);
            }
            Assert.Null(Ui.Get<Thread>(window, "workerThread"));
            Assert.Equal("Convert", Ui.Get<Button>(window, "actionButton").Text);
        }

        [Fact]
        public void FixedServerKindUploadsToTheServerTheSettingNames()
        {
            string store = Store(name);
            MainWindow window = Select(36, new[] { store }, store + "\\Mail\\Inbox");
            Type(window, User, Secret);
            Environment.SetEnvironmentVariable("WELNELIX_IMAP_SERVER", Host + ":" + Port);
            using (var modals = new Modals())
                Ui.Start(window, () => modals.Count > 0);
            // This kind puts the storage's folders straight below its own target folder (a table
            // prefix before the output name), without the file's folder.
            Assert.Equal(InboxTree, Uploaded(Ui.Table(26739) + Ui.Table(3156) + Ui.Table(5487) + Ui.Table(3508)));
        }

        /// <summary>Every item file in the store, as its path below the mailbox's folder.</summary>
        string[] Arrived(string mailbox) => Directory.Exists(Path.Combine(ews, mailbox))
            ? Directory.GetFiles(Path.Combine(ews, mailbox), "*.eml", SearchOption.AllDirectories).Select(f => f.Substring(ews.Length + mailbox.Length + 2)).OrderBy(f => f).ToArray()
            : new string[0];

        [Theory]
        [InlineData(30)] // the sign-in routine with a password, then UploadToOffice365 (mode 11)
        [InlineData(32)] // the Office 365 sign-in of the account the setting names, then the same
        [InlineData(33)] // the Exchange server login, then UploadToExchange (mode 24)
        public void ExchangeUploadPutsTheFileIntoTheMailbox(int kind)
        {
            string store = Store(name);
            MainWindow window = Select(kind, new[] { store }, store);
            // Kind 32 asks for the address only; its sign-in (the stand-in) gives the account.
            Type(window, User, kind == 32 ? "" : Secret, Host);
            Environment.SetEnvironmentVariable("WELNELIX_SIGNIN_ACCOUNT", User);
            using (var modals = new Modals())
                Ui.Start(window, () => modals.Count > 0);
            // The file's folder is made under the mailbox root, below the output name (the
            // default name and time, as the table gives them); the storage's folders follow as
            // in the file, the first level joined to the file's folder with the table's
            // separator.
            string file = Ui.Table(3156) + Ui.Table(5487) + Ui.Table(3508) + "/" + name + Ui.Table(23818);
            Assert.Equal(new[] { file + "Archive: Old", file + "Inbox: Budget", file + "Inbox: Lunch", file + "Inbox/Work: Plan" }.OrderBy(s => s, StringComparer.Ordinal),
                Arrived(User).Select(i => Path.GetDirectoryName(i) + ": " + MimeKit.MimeMessage.Load(Path.Combine(ews, User, i)).Subject).OrderBy(s => s, StringComparer.Ordinal));
        }

        [Theory]
        [InlineData(33, "wrong")] // the store refuses the login
        [InlineData(32, "")]      // no account signs in: the sign-in ends as a cancelled one
        [InlineData(32, "", "nobody@example.com")] // the account signs in, but the address typed is no mailbox
        public void ExchangeLoginThatFailsShowsTheCodesMessage(int kind, string password, string user = User)
        {
            string store = Store(name);
            MainWindow window = Select(kind, new[] { store }, store);
            Type(window, user, password, Host);
            if (user != User)
                Environment.SetEnvironmentVariable("WELNELIX_SIGNIN_ACCOUNT", User);
            using (var modals = new Modals())
            {
                Ui.Start(window, () => modals.Count > 0);
                Assert.StartsWith(kind == 32 ? Ui.Table(57616) : "Please verify all data", Assert.Single(modals.Texts));
            }
            Assert.Null(Ui.Get<Thread>(window, "workerThread"));
            Assert.Empty(Arrived(User));
        }

        [Fact]
        public void PerMailboxMappingSkipsFilesWhoseMailboxIsUnknown()
        {
            // With 100 mailboxes or more the picker opens; closed without a choice, it lists all.
            foreach (string mailbox in new[] { "alice", "bob", "carol" }.Concat(Enumerable.Range(0, 100).Select(i => "user" + i)))
                Directory.CreateDirectory(Path.Combine(ews, mailbox + "@example.com"));
            string alice = Store("alice"), bob = Store("bob");
            MainWindow window = Select(33, new[] { alice, bob }, alice, bob);
            Ui.Get<CheckBox>(window, "perMailboxCheckBox").Checked = true;
            Type(window, User, Secret, Host);
            DataGridView grid = Ui.Get<DataGridView>(window, "mailboxMapGrid");
            ContextMenuStrip menu = Ui.Get<ContextMenuStrip>(window, "rowMenuStrip");
            using (var modals = new Modals())
            {
                Ui.Start(window, () => grid.Rows.Count == 2);
                Assert.Equal(new[] { "Pick mailboxes" }, modals.Captions);
                Assert.Equal(104, menu.Items.Count);
                // Each file is mapped to the mailbox whose name its own name starts with.
                Assert.Equal(new[] { "alice.pst", "alice (alice@example.com)", "bob.pst", "bob (bob@example.com)" },
                    grid.Rows.Cast<DataGridViewRow>().SelectMany(r => new[] { r.Cells[0].Value, r.Cells[1].Value }));
                // The row menu (a click in the third column) maps bob's file to carol instead.
                typeof(DataGridView).GetMethod("OnCellClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(grid, new object[] { new DataGridViewCellEventArgs(2, 1) });
                menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "carol (carol@example.com)").PerformClick();
                menu.Close();
                Assert.Equal("carol (carol@example.com)", grid.Rows[1].Cells[1].Value);

                Ui.Get<Button>(window, "startUploadButton").PerformClick();
                Thread worker = Ui.Get<Thread>(window, "workerThread");
                Assert.True(Ui.WaitFor(() => !worker.IsAlive && modals.Count > 1, 60000));
            }
            // The address is read out of "name (address)" at a table value that the label does
            // not hold, so the whole label is taken: no mailbox has it, and each file is skipped.
            Assert.Equal(new[] { "alice (alice@example.com)", "carol (carol@example.com)" }, Ui.Get<List<string>>(window, "mailboxAddresses"));
            Assert.Empty(new[] { "alice", "bob", "carol" }.SelectMany(m => Arrived(m + "@example.com")));
        }

        [Fact]
        public void NotesKindWritesEachMessageAsADocument()
        {
            string store = Store(name);
            MainWindow window = Ui.Select(new[] { store }, store + "\\Mail\\Inbox");
            windows.Add(window);
            // Choosing the kind ends in the save dialog's filter, a table value that is no valid
            // filter (WinForms shows the error); the kind's start is set by then.
            Assert.Throws<ArgumentException>(() => Ui.Get<ComboBox>(window, "outputKindComboBox").SelectedIndex = 22);
            string output = Path.Combine(dir, "out");
            Ui.Get<TextBox>(window, "outputPathBox").Text = Ui.Win(output);
            using (var modals = new Modals())
            {
                Ui.Start(window, () => modals.Count > 0);
                Assert.StartsWith("Conversion Process Complete. " + Environment.NewLine + "All E-Mail Messages were converted.", modals.Texts[0]);
            }
            // The new database is made from the template as <file>.nsf in the output folder.
            string database = Path.Combine(output, name + ".nsf");
            Assert.Equal("System Administrator: ACLLEVEL_READER", File.ReadAllText(Path.Combine(database, "acl.txt")).Trim());
            string[] documents = Directory.GetFiles(database, "0*.txt").OrderBy(f => f).ToArray();
            Assert.Equal(new[] { "Budget", "Lunch", "Plan" }, documents.Select(d => File.ReadAllLines(d).Single(l => l.StartsWith("Subject: ")).Substring(9)).OrderBy(s => s));
            Assert.All(documents, d => Assert.Contains("Form: Memo", File.ReadAllLines(d)));
            Assert.Equal(new[] { "Inbox", "Inbox", "Inbox\\Work" }, File.ReadAllLines(Path.Combine(database, "folders.txt")).Select(l => l.Split('\t')[0]).OrderBy(f => f));
        }
    }
}
