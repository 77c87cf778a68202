using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using Xunit;

namespace WelneLix.Tests
{
    /// <summary>
    /// The converters and the per-message engine, each started from a fresh window as a user
    /// does, on a storage file made here: Inbox (two messages) with Work (one), Sent Items (one),
    /// a contact, an appointment and a task. The table's path separator is a marker, so the
    /// engine's folders and files sit beside the output folder, named after it: out, the
    /// separator, the file name, the separator, the folder name, and so on.
    /// </summary>
    public class EngineTests : IDisposable
    {
        readonly string dir = Ui.TempDir();
        readonly string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        MainWindow window;
        // What the scan says of the damaged file picked beside the storage file (its error).
        string damagedError;

        static readonly string S = Ui.Table(5528), D = Ui.Table(15485);

        // Entry n is the table offset of the label that the log header gives kind n.
        static readonly int[] KindLabels =
        {
            3740, 3775, 3810, 3847, 3882, 3917, 3954, 3991, 4026, 4061, 4096, 4131, 4194, 4229, 4268, 4303, 4340, 4375, 4410, 4447,
            4482, 4553, 4588, 4639, 4680, 4723, 4774, 4861, 4920, 4991, 5030, 5081, 5120, 5169, 5228, 5301, 5344, 5391, 5450
        };

        public EngineTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(dir, "data"));
        }

        public void Dispose()
        {
            window?.Dispose();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
        }

        string Out => Path.Combine(dir, "out");

        // A path the engine joins with the table's separator.
        static string P(params string[] parts) => string.Join(S, parts);

        // Names of the files and folders in the test's folder that fit the pattern.
        string[] Written(string pattern) => Directory.GetFileSystemEntries(dir, pattern).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();

        string Read(string name) => File.ReadAllText(Path.Combine(dir, name));

        static string Mail(string from, string subject, string date, string body) =>
            "From: " + from + "\r\nTo: carol@example.com\r\nSubject: " + subject + "\r\nDate: " + date + "\r\nMessage-ID: <" + Guid.NewGuid() + "@example.com>\r\n" +
            "Content-Type: text/plain; charset=utf-8\r\n\r\n" + body + "\r\n";

        /// <summary>
        /// Makes the storage file, picks it and a damaged one (not a ZIP archive), scans them,
        /// checks them and goes on to the options.
        /// </summary>
        void Select(int extraMessages = 0, params string[] more)
        {
            var entries = new[]
            {
                "Inbox/1.eml=" + Mail("alice@example.com", "Budget plan", "Fri, 01 Mar 2024 10:00:00 +0000", "Numbers for March."),
                "Inbox/2.eml=" + Mail("bob@example.com", "Lunch", "Sat, 02 Mar 2024 12:00:00 +0000", "At noon."),
                "Inbox/Work/1.eml=" + Mail("dan@example.com", "Plan", "Sun, 03 Mar 2024 08:00:00 +0000", "Steps."),
                "Sent Items/1.eml=" + Mail("carol@example.com", "Re: Budget plan", "Mon, 04 Mar 2024 09:00:00 +0000", "Thanks."),
                "Contacts/.class=IPF.Contact",
                "Contacts/1.vcf=BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Erin Moss\r\nN:Moss;Erin;;;\r\nEMAIL:erin@example.com\r\nNOTE:Met at the fair\r\nEND:VCARD\r\n",
                "Calendar/.class=IPF.Appointment",
                "Calendar/1.ics=BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:e1\r\nSUMMARY:Review meeting\r\nDTSTART:20240305T100000Z\r\nDTEND:20240305T110000Z\r\nLOCATION:Room 4\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n",
                "Tasks/.class=IPF.Task",
                "Tasks/1.ics=BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VTODO\r\nUID:t1\r\nSUMMARY:File the report\r\nDUE:20240310T170000Z\r\nEND:VTODO\r\nEND:VCALENDAR\r\n",
            };
            string[] extra = Enumerable.Range(0, extraMessages).Select(i => "Inbox/x" + i + ".eml=" + Mail("dan@example.com", "Note " + i, "Sun, 03 Mar 2024 08:00:00 +0000", "Text " + i)).ToArray();
            string[] files = { Ui.Store(Path.Combine(dir, "box.pst"), entries.Concat(extra).Concat(more).ToArray()), Path.Combine(dir, "damaged.pst") };
            File.WriteAllText(files[1], "not a storage file");
            window = Ui.Open();
            Ui.Pick(window, files);
            using (var modals = new Modals())
            {
                Ui.Scan(window);
                damagedError = modals.Texts.Single().Replace(Ui.Table(50995), "");
            }
            foreach (string file in files)
                Ui.Node(window, Ui.Win(file)).Checked = true;
            Ui.Get<Button>(window, "actionButton").PerformClick();
        }

        /// <summary>
        /// Chooses the output kind, types the output folder, presses the action button and
        /// waits for the job's end and its boxes.
        /// </summary>
        void Run(int kind, Modals modals, string output = null)
        {
            Ui.Get<ComboBox>(window, "outputKindComboBox").SelectedIndex = kind;
            Ui.Get<TextBox>(window, "outputPathBox").Text = Ui.Win(output ?? Out);
            Ui.Start(window, () => modals.Count > 0);
            // The damaged file's error is shown, not dropped before the end message.
            Assert.Contains(damagedError, modals.Texts);
        }

        [Theory]
        [InlineData(0)]  // ConvertFoldersMode1
        [InlineData(1)]  // ConvertFoldersMode2 (also kinds 2 and 11)
        [InlineData(3)]  // ConvertFoldersMode20
        [InlineData(8)]  // ConvertFoldersMode6
        [InlineData(9)]  // ConvertFoldersMode7
        [InlineData(10)] // ConvertFoldersMode8
        [InlineData(15)] // ConvertFoldersMode25 (kinds 15-19)
        [InlineData(21)] // ConvertFoldersMode5
        [InlineData(24)] // ConvertFoldersMode16
        public void MessageFileKindsWriteOneFilePerMessage(int kind)
        {
            Select();
            using (var modals = new Modals())
            {
                Run(kind, modals);
                // The damaged file's error, the end message, then the failed start of the hidden
                // viewer program.
                Assert.Equal(Ui.Table(27261) + Ui.Table(27330) + Ui.Win(Out), modals.Texts[1]);
            }
            // One file per message, named subject-day-month-year with the table's separators;
            // mail only, so the contact, appointment and task folders stay empty.
            string[] files = Written("out*.eml");
            Assert.Equal(new[]
            {
                P("out", "box.pst", "Inbox", "Budget plan-01" + D + "03" + D + "2024.eml"),
                P("out", "box.pst", "Inbox", "Lunch-02" + D + "03" + D + "2024.eml"),
                P("out", "box.pst", "Inbox", "Work", "Plan-03" + D + "03" + D + "2024.eml"),
                P("out", "box.pst", "Sent Items", "Re_ Budget plan-04" + D + "03" + D + "2024.eml"),
            }.OrderBy(n => n, StringComparer.Ordinal), files);
            Assert.Contains("Numbers for March.", Read(files.First(f => f.Contains("Budget plan-01"))));
            // The run's header in the log: separator line, prefix and time, separator line, the
            // kind's label.
            string[] log = File.ReadAllLines(Path.Combine(dir, "data", "WelneLix", "Reports", "Report" + Ui.Table(3479)));
            Assert.Equal(new[] { Ui.Table(3582), Ui.Table(3541) + Ui.Table(3508), Ui.Table(3582), Ui.Table(KindLabels[kind]) }, log.Take(4));
        }

        [Fact]
        public void MboxKindWritesOneMboxPerFolder()
        {
            Select();
            using (var modals = new Modals())
            {
                Run(5, modals); // ConvertToMbox
                // The end message's owner stands just past the screen's right and bottom edges.
                Rectangle screen = SystemInformation.VirtualScreen;
                Assert.Contains(new Point(screen.Right + 10, screen.Bottom + 10), modals.Owners);
            }
            Assert.Equal(new[] { P("out", "box.pst", "Inbox.mbox"), P("out", "box.pst", "Inbox", "Work.mbox"), P("out", "box.pst", "Sent Items.mbox") }
                .OrderBy(n => n, StringComparer.Ordinal), Written("*.mbox"));
            string mbox = Read(P("out", "box.pst", "Inbox.mbox"));
            Assert.Equal(2, mbox.Split('\n').Count(l => l.StartsWith("From ")));
            Assert.StartsWith("From alice@example.com Fri Mar 01 10:00:00 2024\n", mbox);
            Assert.Contains("Subject: Lunch", mbox);
        }

        [Fact]
        public void HtmlKindWritesOnePagePerMessage()
        {
            Select(0, "Inbox/3.eml=" + Mail("r&d@example.com", "Q&A <draft>", "Tue, 05 Mar 2024 09:00:00 +0000", "Ask."));
            // The page template ships beside the program; the program's start folder is where
            // the program lies, not the test runner's.
            Ui.Set(window, "strInstallationPath", Ui.Win(Path.GetDirectoryName(typeof(MainWindow).Assembly.Location)));
            using (var modals = new Modals())
            {
                Run(6, modals); // ConvertToHtml (also kind 7)
                // The contact page's template is not beside the program here: the contact's
                // export tells so.
                Assert.Contains(modals.Texts, t => t != null && t.Contains(Ui.Table(33686)));
            }
            Assert.Equal(5, Written("*.html").Length);
            string page = Read(P("out", "box.pst", "Inbox", "Budget plan-01" + D + "03" + D + "2024.html"));
            Assert.Contains("<dt class=\"mailbox-Subject\">Subject:</dt>\nBudget plan</dd>", page);
            Assert.Contains("Numbers for March.", page);
            page = Read(Written("*Q&A*.html").Single());
            Assert.Contains("<dt class=\"mailbox-Subject\">Subject:</dt>\nQ&amp;A &lt;draft&gt;</dd>", page);
            Assert.Contains("r&amp;d@example.com", page);
        }

        [Fact]
        public void CsvKindWritesOneLinePerItem()
        {
            Select(0, "Inbox/3.eml=" + Mail("bob@example.com", "Vote", "Tue, 05 Mar 2024 09:00:00 +0000", "Say \"yes\", then go."));
            using (var modals = new Modals())
                Run(12, modals); // ConvertToCsv
            Assert.Equal(new[] { "Calendar", "Contacts", "Inbox", P("Inbox", "Work"), "Sent Items", "Tasks" }.Select(f => P("out", "box.pst", f + ".csv")), Written("*.csv"));
            Assert.StartsWith("\"" + new DateTime(2024, 3, 1, 10, 0, 0, DateTimeKind.Utc).ToLocalTime() + "\",\"Budget plan\",\"Numbers for March.",
                Read(P("out", "box.pst", "Inbox.csv")));
            Assert.Contains(",\"Say \"\"yes\"\", then go.", Read(P("out", "box.pst", "Inbox.csv")));
            Assert.Contains("\"Review meeting\"", Read(P("out", "box.pst", "Calendar.csv")));
            Assert.StartsWith("\"File the report\",", Read(P("out", "box.pst", "Tasks.csv")));
            Assert.Contains("\"Met at the fair\"", Read(P("out", "box.pst", "Contacts.csv")));
        }

        [Fact]
        public void ContactKindWritesTheContactsOfEachFolder()
        {
            Select();
            using (var modals = new Modals())
                Run(13, modals); // ConvertContacts
            Assert.Equal(new[] { P("out", "box.pst", "Contacts.vcf") }, Written("*.vcf"));
            Assert.Contains("FN:Erin Moss", Read(P("out", "box.pst", "Contacts.vcf")));
        }

        [Fact]
        public void CalendarKindWritesTheAppointmentsAndTasksOfEachFolder()
        {
            Select();
            using (var modals = new Modals())
                Run(14, modals); // ConvertCalendarItems
            Assert.Equal(new[] { P("out", "box.pst", "Calendar.ics"), P("out", "box.pst", "Tasks.ics") }, Written("*.ics"));
            Assert.Contains("SUMMARY:Review meeting", Read(P("out", "box.pst", "Calendar.ics")));
            Assert.Contains("BEGIN:VTODO", Read(P("out", "box.pst", "Tasks.ics")));
        }

        [Fact]
        public void AddressKindListsEachAddressOnceEveryRun()
        {
            Select(0, "Inbox/3.eml=" + Mail("joann@example.com", "Hello", "Sat, 02 Mar 2024 13:00:00 +0000", "Hi."),
                "Inbox/4.eml=" + Mail("ann@example.com", "Hello again", "Sat, 02 Mar 2024 14:00:00 +0000", "Hi."));
            string[] first, second;
            using (var modals = new Modals())
            {
                Run(20, modals); // ExtractAddresses
                // The damaged file's error, the end message and the viewer's failed start are
                // all answered before the second run.
                Ui.WaitFor(() => modals.Count >= 3);
                first = Written("out*.csv").Select(f => Read(f)).ToArray();
            }
            // A second run in the same window lists the same addresses again.
            using (var modals = new Modals())
                Run(20, modals, Path.Combine(dir, "again"));
            second = Written("again*.csv").Select(f => Read(f)).ToArray();
            Assert.Contains("alice@example.com", first[0]);
            // An address inside another one is still its own address.
            Assert.Contains(Ui.Table(41734) + "ann@example.com", string.Concat(first));
            Assert.Equal(first, second);
        }

        [Fact]
        public void TarKindLeavesItsFolderWhenThePackerIsRefused()
        {
            Select();
            using (var modals = new Modals())
                Run(23, modals); // ConvertToTarGz
            // The work folder is the output path plus a suffix; the packer's licence is refused,
            // so the messages stay there and no archive is made.
            string work = "out" + Ui.Table(5540);
            Assert.Equal(4, Written(work + "*.eml").Length);
            Assert.Contains(P(work, "box.pst", "Inbox", "Lunch-02" + D + "03" + D + "2024.eml"), Written(work + "*.eml"));
            Assert.Empty(Directory.GetFiles(dir, "*.gz"));
        }

        [Fact]
        public void PackageKindWritesItsSkeletonAndTheMessages()
        {
            Select();
            using (var modals = new Modals())
                Run(27, modals); // ConvertAndZip
            // The package's skeleton files and its messages sit beside the output folder; the
            // zip packer's licence is refused, so no archive is made.
            string work = "out" + Ui.Table(49732);
            Assert.Equal(4, Written(work + "*.eml").Length);
            Assert.True(File.Exists(Path.Combine(dir, "out" + Ui.Table(49627))));
            Assert.Empty(Directory.GetFiles(dir, "*.zip"));
        }

        [Theory]
        [InlineData(25)]
        [InlineData(26)]
        public void ProfileKindsWriteIntoTheProfileFolderFound(int kind)
        {
            // The mail client's profile folder, where the kind looks for it: under the user's
            // settings folder (kind 25, the first folder whose name ends as the table says) or
            // under the local data folder (kind 26).
            string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(dir, "config"));
            string found = kind == 25 ? Path.Combine(dir, "config") + Ui.Table(19352) + "/x" + Ui.Table(19621) : Path.Combine(dir, "data") + Ui.Table(19821);
            string profile = found + Ui.Table(19638);
            Directory.CreateDirectory(found);
            if (kind == 26)
                Directory.CreateDirectory(profile);
            try
            {
                Select();
                using (var modals = new Modals())
                {
                    Ui.Get<ComboBox>(window, "outputKindComboBox").SelectedIndex = kind;
                    Assert.Equal(0, modals.Count);
                    Assert.Equal(profile, Ui.Get<TextBox>(window, "outputPathBox").Text);
                    Ui.Start(window, () => modals.Count > 0);
                    Assert.Contains(damagedError, modals.Texts);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            }
            // The run's marker file and its folder beside it; in the folder, an mbox file per
            // mail folder, a subfolder's inside its parent's suffixed directory.
            string export = profile + S + Ui.Table(5555) + Ui.Table(3508);
            Assert.True(File.Exists(export));
            string mail = Path.Combine(export + Ui.Table(5574), "box.pst" + Ui.Table(5574));
            string inbox = File.ReadAllText(mail + S + "Inbox");
            Assert.Equal(2, inbox.Split('\n').Count(l => l.StartsWith("From ")));
            Assert.Contains("Subject: Plan", File.ReadAllText(mail + S + "Inbox" + Ui.Table(5574) + S + "Work"));
        }

        [Fact]
        public void CsvDataKindWritesItsListsAndCopiesThemForTheReport()
        {
            Select();
            using (var modals = new Modals())
                Run(28, modals); // ConvertToFolders
            // The lists go into a folder inside the output folder; the wrap-up copies the whole
            // output folder to the report copy beside it.
            string data = Path.Combine(Out, Ui.Table(50130) + "box.pst");
            Assert.Contains("Budget plan", File.ReadAllText(data + S + "Inbox.csv"));
            string copy = Out + S + Ui.Table(50325) + Ui.Table(3508) + Ui.Table(50374);
            Func<string, string[]> tree = root => Directory.GetFiles(root, "*", SearchOption.AllDirectories).Select(f => f.Substring(root.Length)).OrderBy(f => f).ToArray();
            Assert.Contains("/" + Ui.Table(50130) + "box.pst" + S + "Inbox.csv", tree(Out));
            Assert.Equal(tree(Out), tree(copy));
        }

        [Fact]
        public void StorageKindMergesIntoANewStorage()
        {
            Select();
            using (var modals = new Modals())
                Run(4, modals); // MergeIntoPst
            using (PersonalStorage merged = PersonalStorage.FromFile(Path.Combine(dir, P("out", "box" + Ui.Table(17835)))))
            {
                FolderInfo box = merged.RootFolder.GetSubFolder("box");
                Assert.Equal(new[] { "Budget plan", "Lunch" }, box.GetSubFolder("Inbox").GetContents().Select(m => merged.ExtractMessage(m).Subject).ToArray());
                Assert.Single(box.GetSubFolder("Inbox").GetSubFolder("Work").GetContents());
                Assert.Single(box.GetSubFolder("Sent Items").GetContents());
                Assert.Equal("IPF.Contact", box.GetSubFolder("Contacts").ContainerClass);
                Assert.Equal("Erin Moss", merged.ExtractMessage(box.GetSubFolder("Contacts").GetContents()[0]).Subject);
                Assert.Single(box.GetSubFolder("Tasks").GetContents());
            }
        }

        [Fact]
        public void FiltersKeepOnlyMatchingMessages()
        {
            Select();
            Ui.Get<ComboBox>(window, "outputKindComboBox").SelectedIndex = 4;
            Ui.Get<CheckBox>(window, "filterCheckBox").Checked = true;
            Ui.Get<CheckBox>(window, "subjectCheckBox").Checked = true;
            Ui.Get<TextBox>(window, "subjectTextBox").Text = "budget";
            Ui.Get<CheckBox>(window, "senderFilterCheckBox").Checked = true;
            Ui.Get<TextBox>(window, "senderTextBox").Text = "alice";
            Ui.Get<CheckBox>(window, "dateCheckBox").Checked = true;
            Ui.Get<DateTimePicker>(window, "dateFromPicker").Value = Ui.Get<DateTimePicker>(window, "dateToPicker").Value = new DateTime(2024, 3, 1);
            using (var modals = new Modals())
                Run(4, modals);
            // All filters must match: the reply has the subject but another sender; the date
            // range is the plan's one day, both ends included.
            using (PersonalStorage merged = PersonalStorage.FromFile(Path.Combine(dir, P("out", "box" + Ui.Table(17835)))))
            {
                FolderInfo box = merged.RootFolder.GetSubFolder("box");
                Assert.Equal(new[] { "Budget plan" }, box.GetSubFolder("Inbox").GetContents().Select(m => merged.ExtractMessage(m).Subject).ToArray());
                Assert.Empty(box.GetSubFolder("Sent Items").GetContents());
            }
        }

        [Fact]
        public void StopQuestionDuringARunEndsTheWalk()
        {
            Select(400);
            using (var modals = new Modals(DialogResult.Yes))
            {
                Ui.Get<ComboBox>(window, "outputKindComboBox").SelectedIndex = 1;
                Ui.Get<TextBox>(window, "outputPathBox").Text = Ui.Win(Out);
                Button action = Ui.Get<Button>(window, "actionButton");
                action.PerformClick();
                Thread worker = Ui.Get<Thread>(window, "workerThread");
                Assert.True(Ui.WaitFor(() => Written("out*.eml").Length > 0));
                // While the job runs the same button asks whether to stop; Yes.
                action.PerformClick();
                Assert.Equal(Ui.Table(3040), modals.Texts[0]);
                Assert.True(Ui.WaitFor(() => !worker.IsAlive, 60000));
                Assert.True(Ui.WaitFor(() => modals.Count >= 2));
            }
            // The walk stopped short of the 404 messages, the restarted run ended at its first
            // file on the same request, and its end reset the state.
            Assert.InRange(Written("out*.eml").Length, 1, 403);
            Assert.Empty(Written(P("out", "box.pst", "Sent Items", "*.eml")));
            Assert.False(Ui.Get<bool>(window, "walkStopped"));
            Assert.False(Ui.Get<bool>(window, "stopRequested"));
            Assert.Null(Ui.Get<Thread>(window, "workerThread"));
        }
    }
}
