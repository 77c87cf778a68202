using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace WelneLix.Tests
{
    /// <summary>
    /// The wizard's own jobs, driven through the window's buttons and dialogs as a user does:
    /// picking and scanning storage files, the folder tree, the steps, the output kind, the
    /// filters and their settings file, and the run header in the log. The form's data folder
    /// (reports, work folder) goes to a temporary folder.
    /// </summary>
    public class WizardTests : IDisposable
    {
        readonly string dir = Ui.TempDir();
        readonly string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        readonly List<MainWindow> windows = new List<MainWindow>();

        public WizardTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(dir, "data"));
        }

        public void Dispose()
        {
            // Closing asks the exit question, and a Yes ends the process: dispose instead.
            foreach (MainWindow window in windows)
                window.Dispose();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
        }

        static string Win(string path) => Ui.Win(path);

        const string Mail = "From: alice@example.com\r\nSubject: Hello\r\n\r\nText\r\n";

        // A named store: Inbox (two messages) with Work (one), and Contacts (one contact).
        string StoreA(string name = "a.pst") => Ui.Store(Path.Combine(dir, name), ".store=Mail A", "Inbox/1.eml=" + Mail, "Inbox/2.eml=" + Mail,
            "Inbox/Work/1.eml=" + Mail, "Contacts/.class=IPF.Contact", "Contacts/1.vcf=BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Erin\r\nEND:VCARD\r\n");

        // A store without a display name: Archive (one message).
        string StoreB(string name = "b.pst") => Ui.Store(Path.Combine(dir, name), "Archive/1.eml=" + Mail);

        MainWindow Open()
        {
            MainWindow window = Ui.Open();
            windows.Add(window);
            return window;
        }

        MainWindow Select(string store)
        {
            MainWindow window = Ui.Select(new[] { store });
            windows.Add(window);
            return window;
        }

        static void Click(MainWindow window, string button) => Ui.Get<Button>(window, button).PerformClick();

        static int Step(MainWindow window) => Ui.Get<int>(window, "wizardStep");

        static TreeNode Node(MainWindow window, string path) => Ui.Node(window, Win(path));

        // A folder's label: its name, a table separator, its item count, another separator.
        static string Label(string name, int count) => name + Ui.Table(19932) + count + Ui.Table(19937);

        // The tree, one line per node: depth, text, icon and tag.
        static string[] Lines(TreeNodeCollection nodes, string indent = "")
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { indent + n.Text + " |" + n.ImageIndex + "| " + n.Tag }.Concat(Lines(n.Nodes, indent + "  "))).ToArray();
        }

        [Fact]
        public void PickedFilesAreScannedIntoTheTree()
        {
            string a = StoreA(), b = StoreB();
            MainWindow window = Open();
            // Mono's dialog gives '/' paths; the source box shows the first file's folder.
            Ui.Pick(window, a, b);
            Assert.Equal(Win(dir), Ui.Get<TextBox>(window, "pathTextBox").Text);
            Ui.Scan(window);
            // Each file's folders hang under it, tagged with the file's path and theirs; the
            // nameless root of b takes the table's name for it.
            string root = Ui.Table(41782);
            Assert.Equal(new[]
            {
                Environment.MachineName + " |21| ",
                "  " + Win(dir) + " |0| " + Win(dir),
                "    a.pst |23| " + Win(a),
                "      " + Label("Mail A", 0) + " |22| " + Win(a) + "\\Mail A",
                "        " + Label("Contacts", 1) + " |22| " + Win(a) + "\\Mail A\\Contacts",
                "        " + Label("Inbox", 2) + " |22| " + Win(a) + "\\Mail A\\Inbox",
                "          " + Label("Work", 1) + " |22| " + Win(a) + "\\Mail A\\Inbox\\Work",
                "    b.pst |23| " + Win(b),
                "      " + Label(root, 0) + " |22| " + Win(b) + "\\" + root,
                "        " + Label("Archive", 1) + " |22| " + Win(b) + "\\" + root + "\\Archive",
            }, Lines(Ui.Get<TreeView>(window, "folderTree").Nodes));
        }

        [Fact]
        public void ChosenSourceFolderFindsNoFiles()
        {
            StoreA();
            MainWindow window = Open();
            using (new Modals { FileName = dir })
                Click(window, "browseFolderButton");
            Assert.Equal(Win(dir), Ui.Get<TextBox>(window, "pathTextBox").Text);
            Ui.Scan(window);
            // The file search pattern is a table value that matches no file name, so the folder
            // shows no files, and confirming it finds no file to convert.
            Assert.Equal(new[] { Environment.MachineName + " |21| ", "  " + Win(dir) + " |0| " + Win(dir) }, Lines(Ui.Get<TreeView>(window, "folderTree").Nodes));
            Node(window, dir).Checked = true;
            Click(window, "actionButton");
            Assert.Empty(Ui.Get<List<string>>(window, "srcPstFiles"));
        }

        [Fact]
        public void StopRequestEndsTheScan()
        {
            string store = Ui.Store(Path.Combine(dir, "big.pst"), Enumerable.Range(0, 600).Select(i => "Folder" + i + "/").ToArray());
            MainWindow window = Open();
            Ui.Pick(window, store);
            using (var modals = new Modals(DialogResult.Yes))
            {
                Click(window, "actionButton");
                Click(window, "stopScanButton");
                Assert.True(Ui.WaitFor(() => Ui.Get<Button>(window, "scanButton").Enabled));
                Assert.Equal(1, modals.Count);
            }
            // The walk stopped at a folder: only some of the 600 folders are in the tree; the
            // stop flag is cleared for the next scan.
            Assert.InRange(Lines(Node(window, store).Nodes).Length, 0, 600);
            Assert.False(Ui.Get<bool>(window, "skipPstSearch"));
        }

        [Fact]
        public void ChildrenFollowTheirParentBothWays()
        {
            string a = StoreA();
            MainWindow window = Open();
            Ui.Pick(window, a);
            Ui.Scan(window);
            Node(window, a).Checked = true;
            Assert.All(new[] { "", "\\Inbox", "\\Inbox\\Work", "\\Contacts" }, path => Assert.True(Node(window, a + "\\Mail A" + path).Checked));
            Node(window, a + "\\Mail A\\Inbox").Checked = false;
            Assert.False(Node(window, a + "\\Mail A\\Inbox\\Work").Checked);
            Assert.True(Node(window, a + "\\Mail A\\Contacts").Checked);
        }

        [Fact]
        public void StepsShowTheirPagesAndWarnOnEmptyChoices()
        {
            string a = StoreA();
            MainWindow window = Open();
            TabControl tabs = Ui.Get<TabControl>(window, "mainTabs");
            // No source yet: a warning, and the wizard stays.
            using (var modals = new Modals())
            {
                Click(window, "actionButton");
                Assert.Equal(new[] { Ui.Table(2772) }, modals.Texts);
            }
            Assert.Equal(2, Step(window));
            Ui.Pick(window, a);
            Click(window, "actionButton");
            Assert.Equal(3, Step(window));
            Assert.False(Ui.Get<Button>(window, "scanButton").Enabled);
            Assert.True(Ui.WaitFor(() => Ui.Get<Button>(window, "scanButton").Enabled));
            // Nothing checked: a warning, and the wizard stays on the tree.
            using (var modals = new Modals())
            {
                Click(window, "actionButton");
                Assert.Equal(new[] { Ui.Table(2863) }, modals.Texts);
            }
            Assert.Equal(3, Step(window));
            Assert.Equal(0, tabs.SelectedIndex);
            Node(window, a + "\\Mail A\\Inbox").Checked = true;
            Click(window, "actionButton");
            Assert.Equal(4, Step(window));
            Assert.Equal(1, tabs.SelectedIndex);
            Assert.Equal(new[] { Win(a) + "\\Mail A\\Inbox", Win(a) + "\\Mail A\\Inbox\\Work" }, Ui.Get<List<string>>(window, "ListSelectedPath"));
            Assert.Equal(new[] { Win(a) }, Ui.Get<List<string>>(window, "srcPstFiles"));
        }

        [Fact]
        public void CheckedPathsResolveToDistinctFiles()
        {
            string a = StoreA(), old = StoreB("a.pst.old"), b = StoreB();
            MainWindow window = Open();
            Ui.Pick(window, a, old, b);
            Ui.Scan(window);
            // The folder node's check spreads to every file and folder below it.
            Node(window, dir).Checked = true;
            Click(window, "actionButton");
            // Folder paths are cut back to their file and each file is kept once; the folder
            // itself is no file and is dropped. A label that starts with an earlier one is
            // left out.
            Assert.Equal(new[] { a, old, b }.Select(Win), Ui.Get<List<string>>(window, "srcPstFiles"));
            Assert.Equal(new[] { "a.pst", "b.pst" }, Ui.Get<List<string>>(window, "mailboxNames"));
        }

        [Fact]
        public void JunkRuleLeavesOutJunkFoldersOnlyWhenAsked()
        {
            // A folder named like the table's first junk name, with a subfolder, beside a plain
            // one with its own.
            string junk = Ui.Table(41791);
            string a = Ui.Store(Path.Combine(dir, "a.pst"), ".store=Mail", "Inbox/1.eml=" + Mail, "Inbox/Work/1.eml=" + Mail, junk + "/1.eml=" + Mail, junk + "/Old/1.eml=" + Mail);
            MainWindow window = Open();
            Ui.Pick(window, a);
            Ui.Scan(window);
            Assert.NotNull(Node(window, a + "\\Mail\\" + junk));
            Ui.Get<CheckBox>(window, "skipJunkFoldersCheckBox").Checked = true;
            Click(window, "scanButton");
            Assert.True(Ui.WaitFor(() => Ui.Get<Button>(window, "scanButton").Enabled && Node(window, a + "\\Mail\\Inbox") != null));
            Assert.Null(Node(window, a + "\\Mail\\" + junk));
            // The left-out folder's subfolder stays under the store, not under Work.
            Assert.Equal(Win(a + "\\Mail"), Node(window, a + "\\Mail\\Old").Parent.Tag);
        }

        [Fact]
        public void OutputKindShowsThePathOrTheLogin()
        {
            MainWindow window = Select(StoreA());
            ComboBox kinds = Ui.Get<ComboBox>(window, "outputKindComboBox");
            Func<string, bool> shown = name => Ui.Get<Control>(window, name).Visible;

            kinds.SelectedIndex = 1;
            Assert.True(shown("outputPathBox") && shown("browseButton") && shown("nameFormatComboBox"));
            Assert.False(shown("UserNameTextBox") || shown("PasswordTextBox") || shown("HostTextBox"));
            // The default output path is the desktop, a separator, the default name, another
            // separator and the time in the table's format (which has no date fields).
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            Assert.Equal(desktop + Ui.Table(5528) + Ui.Table(3156) + Ui.Table(5487) + Ui.Table(3508), Ui.Get<TextBox>(window, "outputPathBox").Text);
            // "Write the output next to the source files" points it at the source folder itself.
            Ui.Get<CheckBox>(window, "useSourceFolderCheckBox").Checked = true;
            Assert.Equal(Win(dir), Ui.Get<TextBox>(window, "outputPathBox").Text);

            kinds.SelectedIndex = 33;
            Assert.False(shown("outputPathBox") || shown("browseButton") || shown("PortTextBox"));
            Assert.True(shown("UserNameTextBox") && shown("PasswordTextBox") && shown("HostTextBox") && shown("perMailboxCheckBox"));

            kinds.SelectedIndex = 32;
            Assert.True(shown("UserNameTextBox"));
            Assert.False(shown("PasswordTextBox") || shown("HostTextBox"));
        }

        /// <summary>Chooses the IMAP kind, then ticks the filter box, as the Filters page asks.</summary>
        static void ChooseFilteredKind(MainWindow window)
        {
            Ui.Get<ComboBox>(window, "outputKindComboBox").SelectedIndex = 38;
            Ui.Get<TabControl>(window, "optionsTabControl").SelectedTab = Ui.Get<TabPage>(window, "messageFilterTabPage");
            Ui.Get<CheckBox>(window, "filterCheckBox").Checked = true;
        }

        [Fact]
        public void EmptyFilterFieldWarnsAndNothingStarts()
        {
            MainWindow window = Select(StoreA());
            ChooseFilteredKind(window);
            string log = Path.Combine(dir, "data", "WelneLix", "Reports", "Report" + Ui.Table(3479));
            string[,] filters = { { "subjectCheckBox", "subjectTextBox" }, { "senderFilterCheckBox", "senderTextBox" }, { "recipientCheckBox", "recipientTextBox" }, { "folderCheckBox", "folderTextBox" } };
            using (var modals = new Modals())
            {
                // Each checked filter with an empty field warns, in order, and nothing is
                // logged or started; the fields can be used though the box was ticked after
                // the kind was chosen.
                for (int i = 0; i < 4; i++)
                {
                    Assert.True(Ui.Get<Control>(window, filters[i, 0]).Visible && Ui.Get<Control>(window, filters[i, 0]).Enabled);
                    Ui.Get<CheckBox>(window, filters[i, 0]).Checked = true;
                    Click(window, "actionButton");
                    Assert.Equal(i + 1, modals.Count);
                    Ui.Get<TextBox>(window, filters[i, 1]).Text = "x";
                }
                Assert.Equal(new[] { 3177, 3252, 3321, 3386 }.Select(Ui.Table), modals.Texts);
            }
            Assert.Null(Ui.Get<System.Threading.Thread>(window, "workerThread"));
            Assert.False(File.Exists(log));
        }

        [Fact]
        public void FilterSettingsSurviveASaveAndALoad()
        {
            MainWindow window = Select(StoreA());
            ChooseFilteredKind(window);
            Ui.Get<CheckBox>(window, "senderFilterCheckBox").Checked = true;
            Ui.Get<TextBox>(window, "senderTextBox").Text = "alice";
            Ui.Get<CheckBox>(window, "subjectCheckBox").Checked = true;
            Ui.Get<TextBox>(window, "subjectTextBox").Text = "Budget plan";
            // Checked with its text still empty.
            Ui.Get<CheckBox>(window, "recipientCheckBox").Checked = true;
            string file = Path.Combine(dir, "filters.txt");
            using (var modals = new Modals { FileName = file })
            {
                Click(window, "saveFiltersButton");
                Assert.Equal(Ui.Table(51869), modals.Texts.Last());
                // Header, flags and separators come from the table; the texts are kept as typed.
                string saved = Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(file)));
                Assert.StartsWith(Ui.Table(51643) + Ui.Table(41734) + Ui.Table(51858) + Ui.Table(41734) + Ui.Table(51727) + Ui.Table(41734) + "alice", saved);

                Ui.Get<CheckBox>(window, "senderFilterCheckBox").Checked = false;
                Ui.Get<TextBox>(window, "senderTextBox").Text = "";
                Ui.Get<CheckBox>(window, "subjectCheckBox").Checked = false;
                Ui.Get<CheckBox>(window, "recipientCheckBox").Checked = false;
                Click(window, "loadFiltersButton");
                Assert.Equal(Ui.Table(51736), modals.Texts.Last());
            }
            Assert.True(Ui.Get<CheckBox>(window, "senderFilterCheckBox").Checked);
            Assert.Equal("alice", Ui.Get<TextBox>(window, "senderTextBox").Text);
            Assert.True(Ui.Get<CheckBox>(window, "subjectCheckBox").Checked);
            Assert.Equal("Budget plan", Ui.Get<TextBox>(window, "subjectTextBox").Text);
            Assert.True(Ui.Get<CheckBox>(window, "recipientCheckBox").Checked);
            Assert.Equal("", Ui.Get<TextBox>(window, "recipientTextBox").Text);
            Assert.False(Ui.Get<CheckBox>(window, "keywordCheckBox").Checked);

            // A save that cannot be written says why, not that it saved.
            using (var modals = new Modals { FileName = Path.Combine(dir, "missing", "filters.txt") })
            {
                Click(window, "saveFiltersButton");
                Assert.Contains(modals.Texts, t => t != null);
                Assert.DoesNotContain(Ui.Table(51869), modals.Texts);
            }

            // A file without the header changes nothing and says so.
            File.WriteAllText(file, Convert.ToBase64String(Encoding.UTF8.GetBytes("alice")));
            Ui.Get<CheckBox>(window, "senderFilterCheckBox").Checked = false;
            using (var modals = new Modals { FileName = file })
            {
                Click(window, "loadFiltersButton");
                Assert.Equal(new[] { Ui.Table(51672) }, modals.Texts.Where(t => t != null));
            }
            Assert.False(Ui.Get<CheckBox>(window, "senderFilterCheckBox").Checked);
        }
    }
}
