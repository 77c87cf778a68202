/*
 * Stand-in for Aspose.Email.Storage.Pst, the personal-storage files, with only the members the
 * program calls (and the few its per-message engine needs to read and write items). It also
 * gives the namespaces Aspose.Email.Storage, Aspose.Email.Storage.Mbox and Aspose.Email.Outlook,
 * which the program imports without taking a type from them.
 *
 * No served package reads or writes the real personal-storage format, so a storage file here is
 * a ZIP archive in a plain form of its own:
 *   - each directory is a folder, and nested directories are its subfolders; the top level of
 *     the archive is the root folder. An empty folder is a directory entry ("Inbox/");
 *   - each file in a directory is one item of that folder: a mail message as an .eml file
 *     (MIME), a contact as a .vcf file (vCard 3.0 or 4.0), an appointment or a task as an .ics
 *     file (iCalendar holding a VEVENT or a VTODO). One item per file: only the first contact,
 *     event or task of a file is read. Files with other extensions are not items;
 *   - a text file ".class" in a directory gives the folder's container class: IPF.Note,
 *     IPF.Contact, IPF.Appointment or IPF.Task. Without it the folder is a mail folder (IPF.Note);
 *   - a text file ".store" at the top level gives the store's display name, which is also the
 *     root folder's name; without it the name is empty.
 * Appointment fields that iCalendar has no property for are kept as X-BILLING and X-MILEAGE.
 * FromFile opens a file for reading only. Create writes a new file, and every folder and item
 * added goes into it at once (the file grows as it is written); after Dispose it can be opened
 * again with FromFile.
 *
 * Making one by hand, e.g. a mail folder with a message and a contact folder with a contact:
 *   mkdir -p store/Inbox store/Contacts && cp message.eml store/Inbox/ && cp person.vcf store/Contacts/
 *   printf 'My mail' > store/.store && printf IPF.Contact > store/Contacts/.class
 *   (cd store && zip -r ../mail.pst .)
 * and `unzip -l mail.pst` lists what a storage holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Aspose.Email.Mapi;
using MimeKit;

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion
    {
        Unicode
    }

    public class PersonalStorage : IDisposable
    {
        internal readonly ZipArchive Zip;
        internal string DisplayName = string.Empty;

        PersonalStorage(ZipArchive zip)
        {
            Zip = zip;
            RootFolder = new FolderInfo(this, null, string.Empty, null);
            Store = new MessageStore(this);
        }

        public FolderInfo RootFolder { get; }

        public MessageStore Store { get; }

        /// <summary>Opens a storage file for reading; a file that is no ZIP archive throws.</summary>
        public static PersonalStorage FromFile(string path)
        {
            var stream = File.OpenRead(path);
            PersonalStorage storage;
            try
            {
                storage = new PersonalStorage(new ZipArchive(stream, ZipArchiveMode.Read));
            }
            catch
            {
                stream.Dispose();
                throw;
            }
            // Every entry path names its folders; the last part is an item, a .class or .store
            // file, or empty for a directory entry.
            foreach (ZipArchiveEntry entry in storage.Zip.Entries)
            {
                string[] names = entry.FullName.Split('/');
                FolderInfo folder = storage.RootFolder;
                for (int i = 0; i < names.Length - 1; i++)
                    folder = folder.GetSubFolder(names[i]) ?? new FolderInfo(storage, folder, names[i], null);
                string name = names[names.Length - 1];
                string extension = Path.GetExtension(name).ToLowerInvariant();
                if (name == ".store" && folder == storage.RootFolder)
                    storage.DisplayName = ReadText(entry);
                else if (name == ".class")
                    folder.containerClass = ReadText(entry);
                else if (extension == ".eml" || extension == ".vcf" || extension == ".ics")
                    folder.Items.Add(entry);
            }
            return storage;
        }

        /// <summary>Creates (or overwrites) a storage file for writing.</summary>
        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            return new PersonalStorage(new ZipArchive(File.Create(path), ZipArchiveMode.Create));
        }

        // Reads an item of a folder (from GetContents).
        public MapiMessage ExtractMessage(MessageInfo info)
        {
            using (Stream stream = info.Entry.Open())
                return MapiMessage.Load(stream, Path.GetExtension(info.Entry.Name).ToLowerInvariant());
        }

        // Closes the file; a storage made by Create is complete on disk only after this.
        public void Dispose()
        {
            Zip.Dispose();
        }

        static string ReadText(ZipArchiveEntry entry)
        {
            using (var reader = new StreamReader(entry.Open()))
                return reader.ReadToEnd().Trim();
        }

        internal void WriteText(string entryName, string text)
        {
            using (var writer = new StreamWriter(Zip.CreateEntry(entryName).Open()))
                writer.Write(text);
        }
    }

    public class MessageStore
    {
        readonly PersonalStorage storage;

        internal MessageStore(PersonalStorage storage)
        {
            this.storage = storage;
        }

        // Writes the ".store" entry (the last one written counts when the file is read).
        public void ChangeDisplayName(string name)
        {
            storage.WriteText(".store", name);
            storage.DisplayName = name;
        }
    }

    public class FolderInfo
    {
        readonly PersonalStorage storage;
        readonly FolderInfo parent;
        readonly string name;
        internal string containerClass;
        readonly List<FolderInfo> subFolders = new List<FolderInfo>();
        internal readonly List<ZipArchiveEntry> Items = new List<ZipArchiveEntry>();

        internal FolderInfo(PersonalStorage storage, FolderInfo parent, string name, string containerClass)
        {
            this.storage = storage;
            this.parent = parent;
            this.name = name;
            this.containerClass = containerClass;
            parent?.subFolders.Add(this);
        }

        // The root folder carries the store's display name.
        public string DisplayName => parent == null ? storage.DisplayName : name;

        public string ContainerClass => containerClass ?? "IPF.Note";

        public int ContentCount => Items.Count;

        public bool HasSubFolders => subFolders.Count > 0;

        public List<FolderInfo> GetSubFolders() => new List<FolderInfo>(subFolders);

        // Names are matched without regard to case; null when there is no such folder.
        public FolderInfo GetSubFolder(string name) => subFolders.Find(f => string.Equals(f.name, name, StringComparison.OrdinalIgnoreCase));

        public FolderInfo AddSubFolder(string name) => AddSubFolder(name, null);

        // Throws when a subfolder of that name exists already (the callers then try another name).
        public FolderInfo AddSubFolder(string name, string containerClass)
        {
            if (GetSubFolder(name) != null)
                throw new InvalidOperationException("The folder \"" + name + "\" exists already.");
            string path = EntryPath + name + "/";
            storage.Zip.CreateEntry(path);
            if (containerClass != null)
                storage.WriteText(path + ".class", containerClass);
            return new FolderInfo(storage, this, name, containerClass);
        }

        // The folder names from the root down, each after a backslash, e.g. \Inbox\Projects.
        public string RetrieveFullPath() => parent == null ? string.Empty : parent.RetrieveFullPath() + "\\" + name;

        string EntryPath => parent == null ? string.Empty : parent.EntryPath + name + "/";

        // The folder's items in archive order.
        public List<MessageInfo> GetContents() => Items.Select(e => new MessageInfo(e)).ToList();

        // Writes the item as the folder's next file: 000001.eml, 000002.vcf and so on.
        public void AddMessage(MapiMessage message)
        {
            ZipArchiveEntry entry = storage.Zip.CreateEntry(EntryPath + (Items.Count + 1).ToString("D6") + message.Extension);
            using (Stream stream = entry.Open())
                message.Save(stream);
            Items.Add(entry);
        }
    }

    /// <summary>One item of a folder, as listed by GetContents; PersonalStorage.ExtractMessage reads it.</summary>
    public class MessageInfo
    {
        internal readonly ZipArchiveEntry Entry;

        internal MessageInfo(ZipArchiveEntry entry)
        {
            Entry = entry;
        }
    }
}

namespace Aspose.Email.Storage
{
    // Only imported by the program.
    static class NamespacePlaceholder
    {
    }
}

namespace Aspose.Email.Storage.Mbox
{
    // Only imported by the program.
    static class NamespacePlaceholder
    {
    }
}

namespace Aspose.Email.Outlook
{
    // Only imported by the program.
    static class NamespacePlaceholder
    {
    }
}
