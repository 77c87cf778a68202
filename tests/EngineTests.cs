using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using Xunit;

namespace WelneLix.Tests
{
    /// <summary>
    /// The converters and the per-message engine, each run the way the window starts it, on a
    /// storage file made here: Inbox (two messages), Sent Items (one), a contact, an appointment
    /// and a task. Output paths lose their separators (the table is blank), so the engine's files
    /// sit beside the output folder, named after it: out, then the folder name, then the item.
    /// </summary>
    public class EngineTests
    {
        readonly string dir = Ui.TempDir();

        // The paths the program gets are written with backslashes, as on Windows, and reach the
        // disk through MONO_IOMAP.
        static string Win(string path) => path.Replace('/', '\\');

        string Out => Win(Path.Combine(dir, "out"));

        // Names of the files and folders beside the output folder that start with its name.
        string[] Written(string pattern) => Directory.GetFileSystemEntries(dir, pattern).Select(Path.GetFileName).OrderBy(n => n).ToArray();

        static string Mail(string from, string subject, string date, string body) =>
            "From: " + from + "\r\nTo: carol@example.com\r\nSubject: " + subject + "\r\nDate: " + date + "\r\nMessage-ID: <" + Guid.NewGuid() + "@example.com>\r\n" +
            "Content-Type: text/plain; charset=utf-8\r\n\r\n" + body + "\r\n";

        string MakeStore(int extraMessages = 0)
        {
            string path = Path.Combine(dir, "box.pst");
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                void Add(string name, string text)
                {
                    using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
                        writer.Write(text);
                }
                Add("Inbox/1.eml", Mail("alice@example.com", "Budget plan", "Fri, 01 Mar 2024 10:00:00 +0000", "Numbers for March."));
                Add("Inbox/2.eml", Mail("bob@example.com", "Lunch", "Sat, 02 Mar 2024 12:00:00 +0000", "At noon."));
                for (int i = 0; i < extraMessages; i++)
                    Add("Inbox/x" + i + ".eml", Mail("dan@example.com", "Note " + i, "Sun, 03 Mar 2024 08:00:00 +0000", "Text " + i));
                Add("Sent Items/1.eml", Mail("carol@example.com", "Re: Budget plan", "Mon, 04 Mar 2024 09:00:00 +0000", "Thanks."));
                Add("Contacts/.class", "IPF.Contact");
                Add("Contacts/1.vcf", "BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Erin Moss\r\nN:Moss;Erin;;;\r\nEMAIL:erin@example.com\r\nNOTE:Met at the fair\r\nEND:VCARD\r\n");
                Add("Calendar/.class", "IPF.Appointment");
                Add("Calendar/1.ics", "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:e1\r\nSUMMARY:Review meeting\r\nDTSTART:20240305T100000Z\r\nDTEND:20240305T110000Z\r\nLOCATION:Room 4\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");
                Add("Tasks/.class", "IPF.Task");
                Add("Tasks/1.ics", "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VTODO\r\nUID:t1\r\nSUMMARY:File the report\r\nDUE:20240310T170000Z\r\nEND:VTODO\r\nEND:VCALENDAR\r\n");
            }
            return Win(path);
        }

        /// <summary>
        /// Picks the storage file, scans it into the tree, checks its node (the folders follow)
        /// and confirms the source step, as a user does.
        /// </summary>
        static MainWindow Select(string store)
        {
            MainWindow window = Ui.Open();
            Ui.Get<OpenFileDialog>(window, "openFileDialog1").FileName = store;
            Ui.Set(window, "isPathDirty", true);
            Ui.Get<TextBox>(window, "pathTextBox").Text = store.Substring(0, store.LastIndexOf('\\'));
            Ui.Call(window, "ConvertButtonClick", null, EventArgs.Empty);
            TreeView tree = Ui.Get<TreeView>(window, "folderTree");
            TreeNode fileNode = null;
            Assert.True(Ui.WaitFor(() => (fileNode = Find(tree.Nodes, store)) != null && Ui.Get<Button>(window, "scanButton").Enabled));
            fileNode.Checked = true;
            Ui.Call(window, "ConvertButtonClick", null, EventArgs.Empty);
            Assert.Equal(new[] { store }, Ui.Get<System.Collections.Generic.List<string>>(window, "srcMboxFiles"));
            return window;
        }

        static TreeNode Find(TreeNodeCollection nodes, string tag)
        {
            foreach (TreeNode node in nodes)
            {
                if (tag.Equals(node.Tag))
                    return node;
                TreeNode found = Find(node.Nodes, tag);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Chooses the output kind, comes back to the "Convert" caption that a finished run
        /// leaves (ResetUi), types the output folder and presses the button; then waits until the
        /// job's thread has ended.
        /// </summary>
        void Run(MainWindow window, int kind, Modals modals, Action<MainWindow> options = null)
        {
            Ui.Get<ComboBox>(window, "sourceComboBox").SelectedIndex = kind;
            Ui.Call(window, "ResetUi");
            Ui.Get<TextBox>(window, "outputPathBox").Text = Out;
            Ui.Get<CheckBox>(window, "CreateSubfolderCheckBox").Checked = true;
            options?.Invoke(window);
            Ui.Call(window, "ConvertButtonClick", null, EventArgs.Empty);
            Thread worker = Ui.Get<Thread>(window, "workerThread");
            Assert.NotNull(worker);
            Assert.True(Ui.WaitFor(() => !worker.IsAlive && modals.Count > 0, 60000));
            Ui.WaitFor(() => false, 300);
        }

        [Theory]
        [InlineData(0)]  // ConvertFoldersMode1
        [InlineData(1)]  // ConvertFilesFormat2 (also kinds 2 and 11)
        [InlineData(3)]  // ConvertPstFilesDepth20
        [InlineData(8)]  // ConvertFoldersMode6
        [InlineData(9)]  // ConvertPstFilesDepth7
        [InlineData(10)] // ConvertPstFilesDepth8
        [InlineData(15)] // ConvertAllFoldersMode25 (kinds 15-19)
        [InlineData(21)] // ConvertFoldersMode5
        [InlineData(24)] // ConvertFilesFormat16
        public void MessageFileKindsWriteOneFilePerMessage(int kind)
        {
            MainWindow window = Select(MakeStore());
            using (var modals = new Modals())
                Run(window, kind, modals);
            Assert.Equal(new[] { "outInboxBudget plan-01032024.eml", "outInboxLunch-02032024.eml" }, Written("outInbox*.eml"));
            Assert.Equal(new[] { "outSent ItemsRe_ Budget plan-04032024.eml" }, Written("outSent Items*.eml"));
            // Mail only: the contact, appointment and task folders stay empty.
            Assert.Equal(3, Written("*.eml").Length);
            Assert.Contains("Numbers for March.", File.ReadAllText(Path.Combine(dir, "outInboxBudget plan-01032024.eml")));
            window.Dispose();
        }

        [Fact]
        public void MboxKindWritesOneMboxPerFolder()
        {
            MainWindow window = Select(MakeStore());
            using (var modals = new Modals())
            {
                Run(window, 5, modals); // ConvertPstFilesDepth4
                // The end message's owner stands just past the screen's right and bottom edges.
                Rectangle screen = SystemInformation.VirtualScreen;
                Assert.Contains(new Point(screen.Right + 10, screen.Bottom + 10), modals.Owners);
            }
            Assert.Equal(new[] { "outInbox.mbox", "outSent Items.mbox" }, Written("*.mbox"));
            string mbox = File.ReadAllText(Path.Combine(dir, "outInbox.mbox"));
            Assert.Equal(2, mbox.Split('\n').Count(l => l.StartsWith("From ")));
            Assert.StartsWith("From alice@example.com Fri Mar 01 10:00:00 2024\n", mbox);
            Assert.Contains("Subject: Lunch", mbox);
            window.Dispose();
        }

        [Fact]
        public void HtmlKindWritesOnePagePerMessage()
        {
            MainWindow window = Select(MakeStore());
            // The page template ships beside the program, which here is the test's folder.
            Ui.Set(window, "strInstallationPath", Win(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/')));
            using (var modals = new Modals())
                Run(window, 6, modals); // ConvertMailboxes (also kind 7)
            // This converter always makes a folder per file: the output path plus the file name.
            Assert.Equal(new[] { "outbox.pstInboxBudget plan-01032024.html", "outbox.pstInboxLunch-02032024.html" }, Written("outbox.pstInbox*.html"));
            string page = File.ReadAllText(Path.Combine(dir, "outbox.pstInboxBudget plan-01032024.html"));
            Assert.Contains("<dt class=\"mailbox-Subject\">Subject:</dt>\nBudget plan</dd>", page);
            Assert.Contains("Numbers for March.", page);
            // The contact template's path is the installation folder itself (blank table), so
            // no contact file is written.
            Assert.False(File.Exists(Path.Combine(dir, "outbox.pstContacts.html")));
            window.Dispose();
        }

        [Fact]
        public void CsvKindWritesOneLinePerItem()
        {
            MainWindow window = Select(MakeStore());
            using (var modals = new Modals())
                Run(window, 12, modals); // ConvertFilesFormat17
            Assert.Equal(new[] { "outCalendar.csv", "outContacts.csv", "outInbox.csv", "outSent Items.csv", "outTasks.csv" }, Written("*.csv"));
            Assert.StartsWith("\"" + new DateTime(2024, 3, 1, 10, 0, 0, DateTimeKind.Utc).ToLocalTime() + "\",\"Budget plan\",\"Numbers for March.",
                File.ReadAllText(Path.Combine(dir, "outInbox.csv")));
            Assert.Contains("\"Review meeting\"", File.ReadAllText(Path.Combine(dir, "outCalendar.csv")));
            Assert.StartsWith("\"File the report\",", File.ReadAllText(Path.Combine(dir, "outTasks.csv")));
            Assert.Contains("\"Met at the fair\"", File.ReadAllText(Path.Combine(dir, "outContacts.csv")));
            window.Dispose();
        }

        [Fact]
        public void ContactKindWritesTheContactsOfEachFolder()
        {
            MainWindow window = Select(MakeStore());
            using (var modals = new Modals())
                Run(window, 13, modals); // ConvertFilesFormat18
            Assert.Equal(new[] { "outContacts.vcf" }, Written("*.vcf"));
            Assert.Contains("FN:Erin Moss", File.ReadAllText(Path.Combine(dir, "outContacts.vcf")));
            window.Dispose();
        }

        [Fact]
        public void CalendarKindWritesTheAppointmentsAndTasksOfEachFolder()
        {
            MainWindow window = Select(MakeStore());
            using (var modals = new Modals())
                Run(window, 14, modals); // ConvertFilesFormat19
            Assert.Equal(new[] { "outCalendar.ics", "outTasks.ics" }, Written("*.ics"));
            Assert.Contains("SUMMARY:Review meeting", File.ReadAllText(Path.Combine(dir, "outCalendar.ics")));
            Assert.Contains("BEGIN:VTODO", File.ReadAllText(Path.Combine(dir, "outTasks.ics")));
            window.Dispose();
        }

        [Fact]
        public void AddressKindWritesOneListPerFolder()
        {
            MainWindow window = Select(MakeStore());
            using (var modals = new Modals())
                Run(window, 20, modals); // ConvertAllFoldersMode26
            // The address collectors first strip a table value from each address, which throws
            // on the blank value, so the lists stay empty.
            Assert.Equal(new[] { "outInbox.csv", "outSent Items.csv", "outTasks.csv" }, Written("*.csv"));
            Assert.Equal(0, new FileInfo(Path.Combine(dir, "outInbox.csv")).Length);
            window.Dispose();
        }

        [Fact]
        public void TarKindLeavesItsFolderWhenThePackerIsRefused()
        {
            MainWindow window = Select(MakeStore());
            using (var modals = new Modals())
            {
                Run(window, 23, modals); // ConvertToTarGz
                // Each file's folder is the output path plus the file name; the packer's
                // licence is refused, so the folder stays and no archive is made.
                Assert.Equal(new[] { "outbox.pstInboxBudget plan-01032024.eml", "outbox.pstInboxLunch-02032024.eml" }, Written("outbox.pstInbox*.eml"));
                Assert.Empty(Directory.GetFiles(dir, "*.gz"));
            }
            window.Dispose();
        }

        [Fact]
        public void PackageKindStopsAtItsFirstSkeletonFile()
        {
            MainWindow window = Select(MakeStore());
            using (var modals = new Modals())
            {
                Ui.Get<ComboBox>(window, "sourceComboBox").SelectedIndex = 27; // ConvertAndZip
                Ui.Call(window, "ResetUi");
                Ui.Get<TextBox>(window, "outputPathBox").Text = Out;
                Ui.Call(window, "ConvertButtonClick", null, EventArgs.Empty);
                Thread worker = Ui.Get<Thread>(window, "workerThread");
                Assert.True(Ui.WaitFor(() => !worker.IsAlive && modals.Count > 0));
            }
            // The skeleton's first file name is blank, so the writer is pointed at the output
            // folder itself and the job ends in its error box before any message.
            Assert.Empty(Written("*.eml"));
            window.Dispose();
        }

        [Fact]
        public void ProfileKindsStopAtTheirMarkerFile()
        {
            MainWindow window = Select(MakeStore());
            using (var modals = new Modals())
            {
                Ui.Get<ComboBox>(window, "sourceComboBox").SelectedIndex = 25; // ConvertMailboxFolders (also 26)
                Ui.Call(window, "ResetUi");
                Ui.Get<TextBox>(window, "outputPathBox").Text = Out;
                Ui.Call(window, "ConvertButtonClick", null, EventArgs.Empty);
                Assert.True(Ui.WaitFor(() => modals.Count > 0));
                // The marker's name is the export root plus a timestamp with '/' in it, so
                // creating it fails and no job starts.
                Assert.Null(Ui.Get<Thread>(window, "workerThread"));
            }
            window.Dispose();
        }

        [Fact]
        public void CsvDataKindWritesItsLinesAndThenRemovesTheOutputFolder()
        {
            MainWindow window = Select(MakeStore());
            using (var watcher = new FileSystemWatcher(dir) { IncludeSubdirectories = true })
            using (var modals = new Modals())
            {
                var created = new System.Collections.Concurrent.ConcurrentBag<string>();
                watcher.Created += (s, e) => created.Add(e.Name);
                watcher.EnableRaisingEvents = true;
                Run(window, 28, modals); // ConvertToFolders
                Ui.WaitFor(() => false, 500);
                // With the subfolder box checked the data folder is the output folder itself.
                Assert.Contains(Path.Combine("out", "Inbox.csv"), created);
            }
            // The data folder's name is blank, so the clean-up deletes the output folder itself.
            Assert.False(Directory.Exists(Path.Combine(dir, "out")));
            window.Dispose();
        }

        [Fact]
        public void StorageKindMergesIntoANewStorage()
        {
            MainWindow window = Select(MakeStore());
            Ui.Get<ComboBox>(window, "sourceComboBox").SelectedIndex = 4;
            Ui.Get<TextBox>(window, "outputPathBox").Text = Out;
            using (var modals = new Modals())
            {
                // Kind 4 has no thread of its own with the blank table; started as the window
                // would start it.
                Thread worker = new Thread(() => Ui.Call(window, "ConvertMboxFilesToPst"));
                Ui.Set(window, "workerThread", worker);
                worker.Start();
                Assert.True(Ui.WaitFor(() => !worker.IsAlive && modals.Count > 0));
            }
            using (PersonalStorage merged = PersonalStorage.FromFile(Path.Combine(dir, "outbox")))
            {
                FolderInfo box = merged.RootFolder.GetSubFolder("box");
                Assert.Equal(new[] { "Budget plan", "Lunch" }, box.GetSubFolder("Inbox").GetContents().Select(m => m.Subject).ToArray());
                Assert.Single(box.GetSubFolder("Sent Items").GetContents());
                Assert.Equal("IPF.Contact", box.GetSubFolder("Contacts").ContainerClass);
                Assert.Equal("Erin Moss", merged.ExtractMessage(box.GetSubFolder("Contacts").GetContents()[0]).Subject);
                Assert.Single(box.GetSubFolder("Tasks").GetContents());
            }
            window.Dispose();
        }

        [Fact]
        public void StorageOverTheSizeLimitGoesOnInANewOne()
        {
            MainWindow window = Select(MakeStore());
            string first = Path.Combine(dir, "merged.pst");
            string big = Path.Combine(dir, "big");
            using (var stream = new FileStream(big, FileMode.Create))
                stream.SetLength(3L << 30); // sparse: over the 2 GB limit
            PersonalStorage output = PersonalStorage.Create(first, FileFormatVersion.Unicode);
            Ui.Set(window, "currentStorage", output);
            Ui.Set(window, "outputPath", first);
            Ui.Set(window, "lastOutputPath", big);
            Ui.Set(window, "storeDisplayName", "merged");
            string source = Ui.Get<System.Collections.Generic.List<string>>(window, "srcMboxFiles")[0];
            Ui.Set(window, "currentSourcePath", source);
            using (PersonalStorage src = PersonalStorage.FromFile(source))
                Ui.Call(window, "ReadFolderStructure", 0, src.RootFolder, src, output.RootFolder.AddSubFolder("box"), "", source, "", null, null, null, null);
            Ui.Get<PersonalStorage>(window, "currentStorage").Dispose();
            File.Delete(big);
            // The first message found the storage too big: it and all after it went into
            // merged + "1" (the hidden suffixes are blank), under a folder named after the source.
            using (PersonalStorage second = PersonalStorage.FromFile(Path.Combine(dir, "merged1")))
            {
                FolderInfo box = second.RootFolder.GetSubFolder("box");
                Assert.Equal(2, box.GetSubFolder("Inbox").GetContents().Count);
                Assert.Single(box.GetSubFolder("Sent Items").GetContents());
            }
            using (PersonalStorage firstStore = PersonalStorage.FromFile(first))
                Assert.Empty(firstStore.RootFolder.GetSubFolder("box").GetSubFolder("Inbox").GetContents());
            window.Dispose();
        }

        [Fact]
        public void FiltersKeepOnlyMatchingMessages()
        {
            MainWindow window = Select(MakeStore());
            using (var modals = new Modals())
                Run(window, 1, modals, w =>
                {
                    Ui.Get<CheckBox>(w, "filterCheckBox").Checked = true;
                    Ui.Get<CheckBox>(w, "subjectCheckBox").Checked = true;
                    Ui.Get<TextBox>(w, "subjectTextBox").Text = "budget";
                    Ui.Get<CheckBox>(w, "senderCheckBox2").Checked = true;
                    Ui.Get<TextBox>(w, "senderTextBox").Text = "alice";
                });
            // Both filters must match: the reply has the subject but another sender.
            Assert.Equal(new[] { "outInboxBudget plan-01032024.eml" }, Written("*.eml"));
            window.Dispose();
        }

        [Fact]
        public void StopInsideAFileEndsTheWalkAndTheRestartEndsTheJob()
        {
            MainWindow window = Select(MakeStore(400));
            using (var modals = new Modals(DialogResult.Yes))
            {
                Ui.Get<ComboBox>(window, "sourceComboBox").SelectedIndex = 1;
                Ui.Call(window, "ResetUi");
                Ui.Get<TextBox>(window, "outputPathBox").Text = Out;
                Ui.Get<CheckBox>(window, "CreateSubfolderCheckBox").Checked = true;
                Ui.Call(window, "ConvertButtonClick", null, EventArgs.Empty);
                Thread worker = Ui.Get<Thread>(window, "workerThread");
                Assert.True(Ui.WaitFor(() => Written("outInbox*.eml").Length > 0));
                // The stop question (its caption is the job's), answered Yes.
                Ui.Call(window, "ConvertButtonClick", null, EventArgs.Empty);
                Assert.True(Ui.WaitFor(() => !worker.IsAlive, 60000));
                Assert.True(Ui.WaitFor(() => modals.Count >= 2));
            }
            // The walk stopped short of the 402 Inbox messages, the restarted run ended at its
            // first file on the same request, and its end reset the state.
            Assert.InRange(Written("outInbox*.eml").Length, 1, 401);
            Assert.Empty(Written("outSent Items*.eml"));
            Assert.False(Ui.Get<bool>(window, "ConversionComplete"));
            Assert.False(Ui.Get<bool>(window, "ConvertEnabled"));
            Assert.Null(Ui.Get<Thread>(window, "workerThread"));
            window.Dispose();
        }
    }
}
