using System;
using System.Collections.Generic;
using System.IO;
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

        public static object Call(object target, string name, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethods(All).Single(m => m.Name == name && m.GetParameters().Length == args.Length);
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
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
        public int Count;
        public readonly List<string> Captions = new List<string>();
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
                        Count++;
                        Captions.Add(form.Text);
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
                // The dialog takes the chosen names as they are (Windows-style paths, which its
                // own name box would join to its current folder) and ends with OK.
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
