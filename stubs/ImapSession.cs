/*
 * Shared by the IMAP stand-ins (Aspose.Email.Clients.Imap.ImapClient, MailBee.ImapMail.Imap,
 * Chilkat.Imap): one MailKit connection to a real IMAP server, with folders addressed by their
 * full path and the server's own hierarchy delimiter. The program fixes the server of several
 * kinds itself (a host from its table, port 993); when the environment variable
 * WELNELIX_IMAP_SERVER holds "host:port", every connection goes to that server instead, with
 * SSL only where the server offers it (a local test server has none). Unset, nothing changes.
 */
using System;
using System.Linq;
using MailKit;
using MailKit.Security;
using MimeKit;

namespace Stubs
{
    internal sealed class ImapSession : IDisposable
    {
        private readonly MailKit.Net.Imap.ImapClient client = new MailKit.Net.Imap.ImapClient();

        public int Timeout { set { client.Timeout = value; } }

        public bool IsConnected { get { return client.IsConnected; } }

        public void Connect(string host, int port, bool ssl)
        {
            string server = Environment.GetEnvironmentVariable("WELNELIX_IMAP_SERVER");
            if (!string.IsNullOrEmpty(server))
            {
                int colon = server.LastIndexOf(':');
                client.Connect(server.Substring(0, colon), int.Parse(server.Substring(colon + 1)), SecureSocketOptions.Auto);
                return;
            }
            client.Connect(host, port, ssl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.Auto);
        }

        public void Login(string user, string password)
        {
            client.Authenticate(user, password);
        }

        public string Delimiter
        {
            get { return client.PersonalNamespaces.Count > 0 ? client.PersonalNamespaces[0].DirectorySeparator.ToString() : "/"; }
        }

        public IMailFolder Folder(string path)
        {
            return string.Equals(path, "INBOX", StringComparison.OrdinalIgnoreCase) ? client.Inbox : client.GetFolder(path);
        }

        public bool Exists(string path)
        {
            try
            {
                Folder(path);
                return true;
            }
            catch (FolderNotFoundException)
            {
                return false;
            }
        }

        /// <summary>Creates the folder, and any missing parent on its path.</summary>
        public IMailFolder Create(string path)
        {
            char delimiter = Delimiter[0];
            IMailFolder folder = client.GetFolder(client.PersonalNamespaces[0]);
            foreach (string name in path.Split(delimiter))
            {
                IMailFolder child = folder.GetSubfolders().FirstOrDefault(f => f.Name == name);
                folder = child ?? folder.Create(name, true);
            }
            return folder;
        }

        public void Delete(string path)
        {
            Folder(path).Delete();
        }

        public System.Collections.Generic.IEnumerable<IMailFolder> List()
        {
            return client.GetFolders(client.PersonalNamespaces[0]);
        }

        public void Append(string path, MimeMessage message)
        {
            Folder(path).Append(message);
        }

        public void Disconnect()
        {
            if (client.IsConnected)
                client.Disconnect(true);
        }

        public void Dispose()
        {
            Disconnect();
            client.Dispose();
        }
    }
}
