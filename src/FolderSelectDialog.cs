using System;
using System.Windows.Forms;

namespace FolderSelect
{
    /// <summary>
    /// A folder picker owned by a window handle. ShowDialog returns true when the user confirms a
    /// folder, and FileName then holds its full path.
    /// </summary>
    public class FolderSelectDialog
    {
        public string FileName { get; private set; }

        public bool ShowDialog(IntPtr owner)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(Control.FromHandle(owner)) != DialogResult.OK)
                    return false;
                // Mono's dialog gives a '/' path: it becomes a '\' path (a no-op on Windows).
                FileName = dialog.SelectedPath.Replace('/', '\\');
                return true;
            }
        }
    }
}
