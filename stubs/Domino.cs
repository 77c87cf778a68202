/*
 * Plain stand-in for Lotus Notes/Domino, a host program that can't be had here. It lets the
 * program's Notes calls run: a database is a folder, its access list a text file in it, each
 * document a text file of "item: value" lines, and folders.txt lists "folder<TAB>document file"
 * for each document put in a folder.
 */
using System;
using System.IO;
using System.Text;

namespace Domino
{
    public enum ACLLEVEL
    {
        ACLLEVEL_READER
    }

    public interface NotesSession
    {
        void Initialize(string password);
        string NotesVersion { get; }
        NotesDatabase GetDatabase(string server, string fileName, bool createOnFail);
    }

    public class NotesSessionClass : NotesSession
    {
        public void Initialize(string password) { }

        public string NotesVersion { get { return "Notes/Domino 9.0.1"; } }

        public NotesDatabase GetDatabase(string server, string fileName, bool createOnFail)
        {
            return new NotesDatabase(fileName);
        }
    }

    public class NotesDatabase
    {
        private readonly string folder;
        private int documents;

        internal NotesDatabase(string filePath)
        {
            folder = filePath;
        }

        /// <summary>Makes a new database at the path: a folder that will hold its documents.</summary>
        public NotesDatabase CreateFromTemplate(string server, string fileName, bool inherit, object maxSize)
        {
            Directory.CreateDirectory(fileName);
            return new NotesDatabase(fileName);
        }

        public void GrantAccess(string name, ACLLEVEL level)
        {
            File.AppendAllText(Path.Combine(folder, "acl.txt"), name + ": " + level + "\r\n");
        }

        public NotesDocument CreateDocument()
        {
            return new NotesDocument(Path.Combine(folder, (++documents).ToString("D6") + ".txt"));
        }
    }

    public class NotesDocument
    {
        private readonly string path;
        private readonly System.Collections.Generic.Dictionary<string, string> items = new System.Collections.Generic.Dictionary<string, string>();

        internal NotesDocument(string path)
        {
            this.path = path;
        }

        public void ReplaceItemValue(string name, object value)
        {
            items[name] = Convert.ToString(value);
        }

        public void PutInFolder(string folderName)
        {
            File.AppendAllText(Path.Combine(Path.GetDirectoryName(path), "folders.txt"), folderName + "\t" + Path.GetFileName(path) + "\r\n");
        }

        public bool Save(bool force, bool makeResponse)
        {
            StringBuilder text = new StringBuilder();
            foreach (var item in items)
                text.Append(item.Key).Append(": ").Append(item.Value).Append("\r\n");
            File.WriteAllText(path, text.ToString());
            return true;
        }
    }
}
