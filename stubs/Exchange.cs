/*
 * Stand-in for the Exchange Web Services client of Aspose.Email (namespaces
 * Aspose.Email.Clients, .Clients.Exchange and .Clients.Exchange.WebService), with only the members
 * the program calls. No Exchange server can be had, so the mailboxes are kept in a local folder
 * named by the environment variable WELNELIX_EWS_STORE:
 *   <store>/users             one "address:password" line per user who may log in;
 *   <store>/<address>/        one folder per mailbox, named by its SMTP address, holding the
 *                             standard folders (Inbox, Drafts, Sent Items, ...) and any created;
 *   <folder>/<n>.eml          one file per item appended.
 * Folder URIs are the folders' full paths. The endpoint URL is ignored. A client made from a
 * sign-in token (stubs/SignIn.cs) opens the mailbox of the account that the token names, when that
 * address has a line in the users file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Aspose.Email.PersonalInfo;

namespace Aspose.Email.Clients
{
    public class OAuthNetworkCredential : NetworkCredential
    {
        public OAuthNetworkCredential(string accessToken) : base(string.Empty, accessToken) { }
    }
}

namespace Aspose.Email.Clients.Exchange
{
    public enum ExchangeFolderType
    {
        Appointment,
        Contact
    }

    public class ExchangeFolderInfo
    {
        public string Uri { get; internal set; }
    }

    public class ExchangeMailboxInfo
    {
        internal ExchangeMailboxInfo(string root)
        {
            RootUri = root;
        }

        public string RootUri { get; private set; }
        public string InboxUri { get { return Path.Combine(RootUri, "Inbox"); } }
        public string DeletedItemsUri { get { return Path.Combine(RootUri, "Deleted Items"); } }
        public string DraftsUri { get { return Path.Combine(RootUri, "Drafts"); } }
        public string SentItemsUri { get { return Path.Combine(RootUri, "Sent Items"); } }
        public string OutboxUri { get { return Path.Combine(RootUri, "Outbox"); } }
        public string JournalUri { get { return Path.Combine(RootUri, "Journal"); } }
        public string CalendarUri { get { return Path.Combine(RootUri, "Calendar"); } }
        public string ContactsUri { get { return Path.Combine(RootUri, "Contacts"); } }
        public string NotesUri { get { return Path.Combine(RootUri, "Notes"); } }
        public string TasksUri { get { return Path.Combine(RootUri, "Tasks"); } }
    }
}

namespace Aspose.Email.Clients.Exchange.WebService
{
    using Aspose.Email.Clients.Exchange;

    public enum ItemChoice
    {
        SmtpAddress
    }

    public interface IEWSClient : IDisposable
    {
        bool UseSlashAsFolderSeparator { get; set; }
        ExchangeMailboxInfo GetMailboxInfo();
        ExchangeMailboxInfo GetMailboxInfo(string mailbox);
        Contact[] GetMailboxes();
        void ImpersonateUser(ItemChoice choice, string address);
        ExchangeFolderInfo GetFolderInfo(string folderUri);
        ExchangeFolderInfo CreateFolder(string parentUri, string folderName);
        ExchangeFolderInfo CreateFolder(string parentUri, string folderName, ExchangeFolderType folderType);
        bool FolderExists(string parentUri, string folderName, out ExchangeFolderInfo folder);
        string AppendMessage(string folderUri, MailMessage message);
    }

    public static class EWSClient
    {
        public static IEWSClient GetEWSClient(string url, ICredentials credentials)
        {
            NetworkCredential credential = credentials as NetworkCredential;
            if (credential == null)
                throw new InvalidOperationException("No credentials were given.");
            if (credentials is OAuthNetworkCredential)
                return new LocalEwsClient(credential.Password.Split(' ')[0], null);
            return new LocalEwsClient(credential.UserName, credential.Password);
        }

        public static IEWSClient GetEWSClient(string url, string userName, string password)
        {
            return new LocalEwsClient(userName, password);
        }

        /// <summary>The program passes the domain and the user name apart: user@domain logs in.</summary>
        public static IEWSClient GetEWSClient(string url, string domain, string password, string userName)
        {
            return new LocalEwsClient(userName.Length > 0 ? userName + "@" + domain : domain, password);
        }
    }

    internal sealed class LocalEwsClient : IEWSClient
    {
        private static readonly string[] standardFolders = { "Inbox", "Deleted Items", "Drafts", "Sent Items", "Outbox", "Journal", "Calendar", "Contacts", "Notes", "Tasks" };
        private readonly string store;
        private string mailbox;

        /// <summary>A null password is a signed-in account: its address need only be a user.</summary>
        internal LocalEwsClient(string user, string password)
        {
            store = Environment.GetEnvironmentVariable("WELNELIX_EWS_STORE");
            if (string.IsNullOrEmpty(store) || !Directory.Exists(store))
                throw new InvalidOperationException("The Exchange store is not reachable.");
            string usersFile = Path.Combine(store, "users");
            if (!File.Exists(usersFile) || !File.ReadAllLines(usersFile).Any(l => l.StartsWith(user + ":", StringComparison.OrdinalIgnoreCase)
                && (password == null || l.Substring(user.Length + 1) == password)))
                throw new UnauthorizedAccessException("The login was refused.");
            mailbox = user;
        }

        public bool UseSlashAsFolderSeparator { get; set; }

        public ExchangeMailboxInfo GetMailboxInfo()
        {
            return GetMailboxInfo(mailbox);
        }

        public ExchangeMailboxInfo GetMailboxInfo(string address)
        {
            string root = Path.Combine(store, address);
            if (!Directory.Exists(root) && !string.Equals(address, mailbox, StringComparison.OrdinalIgnoreCase))
                throw new InvalidOperationException("The SMTP address could not be resolved: " + address);
            foreach (string folder in standardFolders)
                Directory.CreateDirectory(Path.Combine(root, folder));
            return new ExchangeMailboxInfo(root);
        }

        public Contact[] GetMailboxes()
        {
            return Directory.GetDirectories(store).Select(d =>
            {
                string address = Path.GetFileName(d);
                Contact contact = new Contact { DisplayName = address.Split('@')[0] };
                contact.EmailAddresses.Add(new EmailAddress { Address = address });
                return contact;
            }).ToArray();
        }

        public void ImpersonateUser(ItemChoice choice, string address)
        {
            if (!Directory.Exists(Path.Combine(store, address)))
                throw new InvalidOperationException("The SMTP address could not be resolved: " + address);
            mailbox = address;
        }

        public ExchangeFolderInfo GetFolderInfo(string folderUri)
        {
            if (!Directory.Exists(folderUri))
                throw new DirectoryNotFoundException("The folder does not exist: " + folderUri);
            return new ExchangeFolderInfo { Uri = folderUri };
        }

        /// <summary>The folder's path below its parent: a '/' in the name is a level only with UseSlashAsFolderSeparator.</summary>
        private string PathOf(string parentUri, string folderName)
        {
            return Path.Combine(parentUri, folderName.Replace('/', UseSlashAsFolderSeparator ? Path.DirectorySeparatorChar : '_'));
        }

        public ExchangeFolderInfo CreateFolder(string parentUri, string folderName)
        {
            string path = PathOf(GetFolderInfo(parentUri).Uri, folderName);
            if (Directory.Exists(path))
                throw new InvalidOperationException("A folder with the specified name already exists.");
            Directory.CreateDirectory(path);
            return GetFolderInfo(path);
        }

        public ExchangeFolderInfo CreateFolder(string parentUri, string folderName, ExchangeFolderType folderType)
        {
            return CreateFolder(parentUri, folderName);
        }

        public bool FolderExists(string parentUri, string folderName, out ExchangeFolderInfo folder)
        {
            string path = PathOf(parentUri, folderName);
            folder = Directory.Exists(path) ? new ExchangeFolderInfo { Uri = path } : null;
            return folder != null;
        }

        public string AppendMessage(string folderUri, MailMessage message)
        {
            string path = Path.Combine(GetFolderInfo(folderUri).Uri, (Directory.GetFiles(folderUri, "*.eml").Length + 1).ToString("D6") + ".eml");
            message.Save(path);
            return path;
        }

        /// <summary>A local store holds no connection, so there is nothing to release.</summary>
        public void Dispose()
        {
        }
    }
}
