using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace WelneLix.Tests
{
    /// <summary>
    /// Reaches the form's private members, pumps the message loop while the form's workers run,
    /// and answers the modal boxes the code shows, from outside the code.
    /// </summary>
    internal static class Ui
    {
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object target, string name)
        {
            FieldInfo field = target.GetType().GetField(name, All);
            if (field != null)
                return (T)field.GetValue(target);
            return (T)target.GetType().GetProperty(name, All).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, All).SetValue(target, value);
        }

        /// <summary>Pumps messages until the condition holds or the time runs out.</summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                if (condition())
                    return true;
                Thread.Sleep(20);
            }
            return condition();
        }

        /// <summary>A new main window, created and shown as Program.Main does.</summary>
        public static MainWindow Open()
        {
            MainWindow window = new MainWindow();
            window.Show();
            Application.DoEvents();
            return window;
        }

        /// <summary>
        /// Writes a storage file in the stand-in's form (a ZIP archive); each entry is "path" for
        /// a folder or "path=text" for a file. Returns its path as Mono's file dialog gives it.
        /// </summary>
        public static string Store(string path, params string[] entries)
        {
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
                foreach (string entry in entries)
                {
                    string[] parts = entry.Split(new[] { '=' }, 2);
                    ZipArchiveEntry zipEntry = zip.CreateEntry(parts[0]);
                    if (parts.Length == 2)
                        using (var writer = new StreamWriter(zipEntry.Open()))
                            writer.Write(parts[1]);
                }
            return path;
        }

        /// <summary>The form the program keeps a path in: Windows-style, at backslashes.</summary>
        public static string Win(string path) => path.Replace('/', '\\');

        /// <summary>Picks the files in the open-file dialog ("Browse files..."), as '/' paths.</summary>
        public static void Pick(MainWindow window, params string[] files)
        {
            using (new Modals { FileName = string.Join(" ", files.Select(f => "\"" + f + "\"")) })
                Get<Button>(window, "browseFilesButton").PerformClick();
        }

        /// <summary>Presses Next on the source step and waits for the scan's end.</summary>
        public static void Scan(MainWindow window)
        {
            Get<Button>(window, "actionButton").PerformClick();
            if (!WaitFor(() => !Get<System.ComponentModel.BackgroundWorker>(window, "scanWorker").IsBusy && Get<Button>(window, "scanButton").Enabled))
                throw new TimeoutException("scan");
        }

        /// <summary>The tree node whose tag is the given path (Windows-style), or null.</summary>
        public static TreeNode Node(MainWindow window, string tag) => Node(Get<TreeView>(window, "folderTree").Nodes, tag);

        static TreeNode Node(TreeNodeCollection nodes, string tag)
        {
            foreach (TreeNode node in nodes)
            {
                TreeNode found = tag.Equals(node.Tag) ? node : Node(node.Nodes, tag);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// On a fresh window: picks the files, scans them, checks the nodes of the given paths
        /// (the picked files' own paths by default) and presses Next to the options page.
        /// </summary>
        public static MainWindow Select(string[] files, params string[] checkedPaths)
        {
            MainWindow window = Open();
            Pick(window, files);
            Scan(window);
            foreach (string path in checkedPaths.Length == 0 ? files : checkedPaths)
                Node(window, Win(path)).Checked = true;
            Get<Button>(window, "actionButton").PerformClick();
            if (Get<int>(window, "wizardStep") != 4)
                throw new InvalidOperationException("the source step was not confirmed");
            return window;
        }

        /// <summary>
        /// Presses the action button and waits until the connection and the job's thread have
        /// ended and the condition holds.
        /// </summary>
        public static void Start(MainWindow window, Func<bool> done)
        {
            Get<Button>(window, "actionButton").PerformClick();
            WaitFor(() => !Get<System.ComponentModel.BackgroundWorker>(window, "connectWorker").IsBusy, 60000);
            WaitFor(() => { Thread worker = Get<Thread>(window, "workerThread"); return (worker == null || !worker.IsAlive) && done(); }, 60000);
            WaitFor(() => false, 300);
        }

        /// <summary>The string the program's table gives at the offset (to compare, never to spell out).</summary>
        public static string Table(int offset) => (string)typeof(MainWindow).Assembly.GetType("Resources.StringResources").GetMethod("GetString", All).Invoke(null, new object[] { offset });

        /// <summary>A new empty folder under the system's temporary folder.</summary>
        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "wl" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    /// <summary>
    /// While alive, closes every modal window the code opens (message boxes, on any thread) with
    /// the given answer, and counts them.
    /// </summary>
    internal sealed class Modals : IDisposable
    {
        private readonly System.Threading.Timer timer;
        private readonly Dictionary<Form, DateTime> seen = new Dictionary<Form, DateTime>();
        public DialogResult Answer;
        // The file names a file dialog returns (one, or several each in quotes) and the folder a
        // folder dialog returns (null: they are closed with Answer like any other box).
        public string FileName;
        public int Count => Captions.Count;
        public readonly List<string> Captions = new List<string>();
        /// <summary>The message boxes' texts.</summary>
        public readonly List<string> Texts = new List<string>();
        /// <summary>Where the owner windows of the boxes stood.</summary>
        public readonly List<System.Drawing.Point> Owners = new List<System.Drawing.Point>();

        public Modals(DialogResult answer = DialogResult.OK)
        {
            Answer = answer;
            timer = new System.Threading.Timer(_ => Sweep(), null, 200, 200);
        }

        private void Sweep()
        {
            Form[] open;
            try
            {
                open = Application.OpenForms.Cast<Form>().ToArray();
            }
            catch
            {
                return;
            }
            foreach (Form form in open)
            {
                if (!form.Modal || !form.IsHandleCreated || !form.Visible)
                    continue;
                // A box still open a second after its answer (a dialog not ready yet) is
                // answered again; it is counted once.
                lock (seen)
                {
                    DateTime last;
                    if (seen.TryGetValue(form, out last) && DateTime.Now - last < TimeSpan.FromSeconds(1))
                        continue;
                    if (!seen.ContainsKey(form))
                    {
                        Captions.Add(form.Text);
                        Texts.Add(form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) as string);
                        if (form.Owner != null)
                            Owners.Add(form.Owner.Location);
                    }
                    seen[form] = DateTime.Now;
                }
                try
                {
                    form.BeginInvoke(new MethodInvoker(() => { try { if (!form.IsDisposed) Respond(form); } catch { } }));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// A file dialog returns the names in FileName; a folder dialog gets FileName as its selected folder and its OK button
        /// pressed; any other box is closed with Answer.
        /// </summary>
        private void Respond(Form form)
        {
            FieldInfo ownerField = form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
            object dialog = ownerField?.GetValue(form);
            if (FileName != null && dialog is FileDialog)
            {
                // The dialog takes the chosen names as Mono's dialog gives them ('/' paths) and
                // ends with OK.
                string[] names = FileName.Contains("\"") ? FileName.Split('"').Where((n, i) => i % 2 == 1).ToArray() : new[] { FileName };
                typeof(FileDialog).GetField("fileNames", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog, names);
                typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog, true);
                form.DialogResult = DialogResult.OK;
            }
            else if (FileName != null && dialog is FolderBrowserDialog)
            {
                ((FolderBrowserDialog)dialog).SelectedPath = FileName;
                form.Controls.OfType<Button>().First(b => b.DialogResult == DialogResult.OK || b.Text == "OK").PerformClick();
            }
            else
            {
                form.DialogResult = Answer;
                form.Close();
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
