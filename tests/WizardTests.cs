using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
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
            // Closing asks the blank exit question, and a Yes ends the process: dispose instead.
            foreach (MainWindow window in windows)
                window.Dispose();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
        }

        // The program takes paths apart at backslashes, as on Windows; MONO_IOMAP lets them reach
        // the disk.
        static string Win(string path) => path.Replace('/', '\\');

        const string Mail = "From: alice@example.com\r\nSubject: Hello\r\n\r\nText\r\n";

        /// <summary>
        /// Writes a storage file in the stand-in's form (a ZIP archive); each entry is "path" for
        /// a folder or "path=text" for a file.
        /// </summary>
        string Store(string name, params string[] entries)
        {
            string path = Path.Combine(dir, name);
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
                foreach (string entry in entries)
                {
                    string[] parts = entry.Split(new[] { '=' }, 2);
                    ZipArchiveEntry zipEntry = zip.CreateEntry(parts[0]);
                    if (parts.Length == 2)
                        using (var writer = new StreamWriter(zipEntry.Open()))
                            writer.Write(parts[1]);
                }
            return Win(path);
        }

        // A named store: Inbox (two messages) with Work (one), and Contacts (one contact).
        string StoreA(string name = "a.pst") => Store(name, ".store=Mail A", "Inbox/1.eml=" + Mail, "Inbox/2.eml=" + Mail,
            "Inbox/Work/1.eml=" + Mail, "Contacts/.class=IPF.Contact", "Contacts/1.vcf=BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Erin\r\nEND:VCARD\r\n");

        // A store without a display name: Archive (one message).
        string StoreB(string name = "b.pst") => Store(name, "Archive/1.eml=" + Mail);

        MainWindow Open()
        {
            MainWindow window = Ui.Open();
            windows.Add(window);
            return window;
        }

        static void Click(MainWindow window, string button) => Ui.Get<Button>(window, button).PerformClick();

        static int Step(MainWindow window) => Ui.Get<int>(window, "remainingAttempts");

        static TreeView Tree(MainWindow window) => Ui.Get<TreeView>(window, "folderTree");

        /// <summary>Picks the files in the open-file dialog ("Browse files...").</summary>
        static void Pick(MainWindow window, params string[] files)
        {
            using (new Modals { FileName = string.Join(" ", files.Select(f => "\"" + f + "\"")) })
                Click(window, "convertButton");
        }

        /// <summary>Presses Next on the source step and waits for the scan's end.</summary>
        static void Scan(MainWindow window)
        {
            Click(window, "actionButton");
            Assert.True(Ui.WaitFor(() => !Ui.Get<System.ComponentModel.BackgroundWorker>(window, "scanWorker").IsBusy && Ui.Get<Button>(window, "scanButton").Enabled));
        }

        static TreeNode Node(MainWindow window, params string[] texts)
        {
            TreeNodeCollection nodes = Tree(window).Nodes;
            TreeNode node = null;
            foreach (string text in texts)
                nodes = (node = nodes.Cast<TreeNode>().Single(n => n.Text == text)).Nodes;
            return node;
        }

        // The tree, one line per node: depth, text, icon and tag.
        static string[] Lines(TreeNodeCollection nodes, string indent = "")
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { indent + n.Text + " |" + n.ImageIndex + "| " + n.Tag }.Concat(Lines(n.Nodes, indent + "  "))).ToArray();
        }

        /// <summary>Picks a storage file, scans it, checks its node and confirms the source step.</summary>
        MainWindow Select(string store)
        {
            MainWindow window = Open();
            Pick(window, store);
            Scan(window);
            Node(window, Environment.MachineName, Win(dir), store.Substring(store.LastIndexOf('\\') + 1)).Checked = true;
            Click(window, "actionButton");
            Assert.Equal(4, Step(window));
            return window;
        }

        [Fact]
        public void PickedFilesAreScannedIntoTheTree()
        {
            string a = StoreA(), b = StoreB();
            MainWindow window = Open();
            Pick(window, a, b);
            Assert.Equal(Win(dir), Ui.Get<TextBox>(window, "pathTextBox").Text);
            Scan(window);
            // Labels are name + count (the table's separators are blank); every folder gets icon
            // 3, since an empty keyword is contained in every name. The nameless root of b is
            // kept (KeepJunkFolders unchecked) and labelled by its count alone.
            Assert.Equal(new[]
            {
                Environment.MachineName + " |21| ",
                "  " + Win(dir) + " |0| " + Win(dir),
                "    a.pst |23| " + a,
                "      Mail A0 |3| " + a + "\\Mail A",
                "        Contacts1 |3| " + a + "\\Mail A\\Contacts",
                "        Inbox2 |3| " + a + "\\Mail A\\Inbox",
                "          Work1 |3| " + a + "\\Mail A\\Inbox\\Work",
                "    b.pst |23| " + b,
                "      0 |3| " + b + "\\",
                "        Archive1 |3| " + b + "\\\\Archive",
            }, Lines(Tree(window).Nodes));
            Assert.False(Ui.Get<GroupBox>(window, "optionsGroupBox").Visible);
        }

        [Fact]
        public void ChosenSourceFolderFindsNoFiles()
        {
            StoreA();
            MainWindow window = Open();
            using (new Modals { FileName = Win(dir) })
                Click(window, "exitButton");
            Assert.Equal(Win(dir), Ui.Get<TextBox>(window, "pathTextBox").Text);
            Scan(window);
            // The file search pattern is a blank table value, so the folder shows no files.
            Assert.Equal(new[] { Environment.MachineName + " |21| ", "  " + Win(dir) + " |0| " + Win(dir) }, Lines(Tree(window).Nodes));
            Node(window, Environment.MachineName, Win(dir)).Checked = true;
            Click(window, "actionButton");
            Assert.Empty(Ui.Get<List<string>>(window, "srcMboxFiles"));
        }

        [Fact]
        public void StopRequestEndsTheScan()
        {
            string store = Store("big.pst", Enumerable.Range(0, 600).Select(i => "Folder" + i + "/").ToArray());
            MainWindow window = Open();
            Pick(window, store);
            using (var modals = new Modals(DialogResult.Yes))
            {
                Click(window, "actionButton");
                Click(window, "stopScanButton");
                Assert.True(Ui.WaitFor(() => Ui.Get<Button>(window, "scanButton").Enabled));
                Assert.Equal(1, modals.Count);
            }
            // The walk stopped at a folder: the store's root and only some of its 600 folders
            // are in the tree; the stop flag is cleared for the next scan.
            Assert.InRange(Lines(Node(window, Environment.MachineName, Win(dir), "big.pst").Nodes).Length, 0, 600);
            Assert.False(Ui.Get<bool>(window, "skipPstSearch"));
        }

        [Fact]
        public void ChildrenFollowTheirParentBothWays()
        {
            MainWindow window = Open();
            Pick(window, StoreA());
            Scan(window);
            TreeNode file = Node(window, Environment.MachineName, Win(dir), "a.pst");
            file.Checked = true;
            Assert.All(new[] { "Mail A0", "Inbox2", "Work1", "Contacts1" }, text => Assert.True(Find(file, text).Checked));
            Find(file, "Inbox2").Checked = false;
            Assert.False(Find(file, "Work1").Checked);
            Assert.True(Find(file, "Contacts1").Checked);
        }

        static TreeNode Find(TreeNode node, string text) => node.Nodes.Find(text, true).Single();

        [Fact]
        public void StepsShowTheirPagesAndWarnOnEmptyChoices()
        {
            string a = StoreA();
            MainWindow window = Open();
            TabControl tabs = Ui.Get<TabControl>(window, "mainTabs");
            Assert.Equal(0, tabs.SelectedIndex);
            // No source yet: a warning, and the wizard stays.
            using (var modals = new Modals())
            {
                Click(window, "actionButton");
                Assert.Equal(1, modals.Count);
            }
            Assert.Equal(2, Step(window));
            Pick(window, a);
            Click(window, "actionButton");
            Assert.Equal(3, Step(window));
            Assert.False(Ui.Get<Button>(window, "scanButton").Enabled);
            Assert.True(Ui.WaitFor(() => Ui.Get<Button>(window, "scanButton").Enabled));
            // Nothing checked: a warning, and the wizard stays on the tree.
            using (var modals = new Modals())
            {
                Click(window, "actionButton");
                Assert.Equal(1, modals.Count);
            }
            Assert.Equal(3, Step(window));
            Assert.Equal(0, tabs.SelectedIndex);
            Node(window, Environment.MachineName, Win(dir), "a.pst", "Mail A0", "Inbox2").Checked = true;
            Click(window, "actionButton");
            Assert.Equal(4, Step(window));
            Assert.Equal(1, tabs.SelectedIndex);
            Assert.Equal(new[] { a + "\\Mail A\\Inbox", a + "\\Mail A\\Inbox\\Work" }, Ui.Get<List<string>>(window, "ListSelectedPath"));
            Assert.Equal(new[] { a }, Ui.Get<List<string>>(window, "srcMboxFiles"));
        }

        [Fact]
        public void CheckedPathsResolveToDistinctFiles()
        {
            string a = StoreA(), old = StoreB("a.pst.old"), b = StoreB();
            MainWindow window = Open();
            Pick(window, a, old, b);
            Scan(window);
            // The folder node's check spreads to every file and folder below it.
            Node(window, Environment.MachineName, Win(dir)).Checked = true;
            Click(window, "actionButton");
            // Folder paths are cut back to their file and each file is kept once; the folder
            // itself is no file and is dropped. A label that starts with an earlier one is
            // left out.
            Assert.Equal(new[] { a, old, b }, Ui.Get<List<string>>(window, "srcMboxFiles"));
            Assert.Equal(new[] { "a.pst", "b.pst" }, Ui.Get<List<string>>(window, "mailboxNames"));
        }

        [Fact]
        public void JunkRuleLeavesOutTheNamelessRoot()
        {
            string a = StoreA(), b = StoreB();
            MainWindow window = Open();
            Ui.Get<CheckBox>(window, "KeepJunkFolders").Checked = true;
            Pick(window, a, b);
            Scan(window);
            // All junk names are blank table values, so only b's nameless root matches: its
            // folders hang under the file node, with paths that skip the root.
            Assert.Equal(new[] { "Mail A0" }, Node(window, Environment.MachineName, Win(dir), "a.pst").Nodes.Cast<TreeNode>().Select(n => n.Text));
            TreeNode archive = Node(window, Environment.MachineName, Win(dir), "b.pst", "Archive1");
            Assert.Equal(b + "\\Archive", archive.Tag);
        }

        [Fact]
        public void OutputKindShowsThePathOrTheLogin()
        {
            MainWindow window = Open();
            Ui.Get<TabControl>(window, "mainTabs").SelectedIndex = 1;
            ComboBox kinds = Ui.Get<ComboBox>(window, "sourceComboBox");
            Func<string, bool> shown = name => Ui.Get<Control>(window, name).Visible;

            kinds.SelectedIndex = 1;
            Assert.True(shown("outputPathBox") && shown("browseButton") && shown("folderComboBox"));
            Assert.False(shown("UserNameTextBox") || shown("PasswordTextBox") || shown("HostTextBox"));
            // The default output path is the desktop plus a timestamp (the separators are blank).
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            Assert.StartsWith(desktop, Ui.Get<TextBox>(window, "outputPathBox").Text);
            Assert.InRange((DateTime.Now - DateTime.Parse(Ui.Get<TextBox>(window, "outputPathBox").Text.Substring(desktop.Length))).TotalMinutes, 0, 2);

            kinds.SelectedIndex = 33;
            Assert.False(shown("outputPathBox") || shown("browseButton") || shown("PortTextBox"));
            Assert.True(shown("UserNameTextBox") && shown("PasswordTextBox") && shown("HostTextBox") && shown("perMailboxCheckBox"));

            kinds.SelectedIndex = 32;
            Assert.True(shown("UserNameTextBox"));
            Assert.False(shown("PasswordTextBox") || shown("HostTextBox"));
        }

        [Fact]
        public void EmptyFilterFieldWarnsAndNothingStarts()
        {
            MainWindow window = Select(StoreA());
            // The filter panel is enabled when a kind with filters is chosen while the filter
            // box is checked.
            Ui.Get<CheckBox>(window, "filterCheckBox").Checked = true;
            Ui.Get<ComboBox>(window, "sourceComboBox").SelectedIndex = 29;
            Assert.True(Ui.Get<Panel>(window, "filterPanel").Enabled);
            string log = Path.Combine(dir, "data", "WelneLix", "Reports", "Report");
            using (var modals = new Modals(DialogResult.Yes))
            {
                // The caption that tells a start from a stop is blank like the one compared, so
                // the first press asks the (blank) stop question and checks nothing.
                Click(window, "actionButton");
                Assert.True(Ui.Get<bool>(window, "ConvertEnabled"));
                Assert.Equal(1, modals.Count);
                // After a run ends (ResetUi) the press starts: each checked filter with an empty
                // field warns, in order, and nothing is logged or started.
                Ui.Call(window, "ResetUi");
                string[,] filters = { { "subjectCheckBox", "subjectTextBox" }, { "senderCheckBox2", "senderTextBox" }, { "recipientCheckBox", "recipientTextBox" }, { "folderCheckBox", "folderTextBox" } };
                for (int i = 0; i < 4; i++)
                {
                    Ui.Get<CheckBox>(window, filters[i, 0]).Checked = true;
                    Click(window, "actionButton");
                    Assert.Equal(2 + i, modals.Count);
                    Ui.Get<TextBox>(window, filters[i, 1]).Text = "x";
                }
                Assert.False(Ui.Get<bool>(window, "ConvertEnabled"));
                Assert.Null(Ui.Get<System.Threading.Thread>(window, "workerThread"));
                Assert.False(File.Exists(log));
            }
        }

        [Fact]
        public void FilterSettingsFileHoldsOnlyTheTexts()
        {
            MainWindow window = Open();
            Ui.Get<TabControl>(window, "mainTabs").SelectedIndex = 1;
            Ui.Get<TabControl>(window, "optionsTabControl").SelectedTab = Ui.Get<TabPage>(window, "messageFilterTabPage");
            // The filter panel is enabled when a kind with filters is chosen while the filter
            // box is checked.
            Ui.Get<CheckBox>(window, "filterCheckBox").Checked = true;
            Ui.Get<ComboBox>(window, "sourceComboBox").SelectedIndex = 29;
            Ui.Get<CheckBox>(window, "senderCheckBox2").Checked = true;
            Ui.Get<TextBox>(window, "senderTextBox").Text = "alice";
            Ui.Get<CheckBox>(window, "subjectCheckBox").Checked = true;
            Ui.Get<TextBox>(window, "subjectTextBox").Text = "Budget plan";
            string file = Path.Combine(dir, "filters.txt");
            using (var modals = new Modals { FileName = Win(file) })
            {
                Click(window, "saveFiltersButton");
                Assert.Equal(new[] { "Save filter settings", window.Text }, modals.Captions);
                // Header, flags and separators are blank table values: the file holds the
                // checked filters' texts run together.
                Assert.Equal("aliceBudget plan", Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(file))));

                Ui.Get<CheckBox>(window, "senderCheckBox2").Checked = false;
                Ui.Get<TextBox>(window, "senderTextBox").Text = "";
                Click(window, "loadFiltersButton");
                // Read back, the texts split at white space give too few fields: the (blank)
                // error box, and the boxes stay as they were before loading.
                Assert.Equal(new[] { "Save filter settings", window.Text, "Load filter settings", window.Text }, modals.Captions);
                Assert.False(Ui.Get<CheckBox>(window, "senderCheckBox2").Checked);
                Assert.Equal("", Ui.Get<TextBox>(window, "senderTextBox").Text);
                Assert.True(Ui.Get<CheckBox>(window, "subjectCheckBox").Checked);
            }
        }

        [Fact]
        public void StartWritesTheRunHeaderToTheLog()
        {
            MainWindow window = Select(StoreA());
            // The start comes after a finished run's ResetUi (see the filter test); the kind is
            // the window's default, 4, whose thread is never made (the kind group's value is blank).
            Ui.Call(window, "ResetUi");
            string output = Path.Combine(dir, "out");
            Ui.Get<TextBox>(window, "outputPathBox").Text = Win(output);
            using (var modals = new Modals())
            {
                Click(window, "actionButton");
                Assert.True(Ui.WaitFor(() => modals.Count == 1));
            }
            // Separator line, prefix + time, separator, kind label: all but the time are blank.
            string[] lines = File.ReadAllLines(Path.Combine(dir, "data", "WelneLix", "Reports", "Report"));
            Assert.Equal(4, lines.Length);
            Assert.InRange((DateTime.Now - DateTime.Parse(lines[1])).TotalMinutes, 0, 2);
            Assert.Equal("", lines[0] + lines[2] + lines[3]);
            Assert.True(Directory.Exists(output));
            Assert.Null(Ui.Get<System.Threading.Thread>(window, "workerThread"));
        }
    }
}
