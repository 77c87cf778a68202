/*
 * Stand-ins for the IMAP clients of three outside libraries (Aspose.Email.Clients.Imap,
 * MailBee.ImapMail, Chilkat.Imap), with only the members the program calls. Each hands on to
 * MailKit (Stubs.ImapSession) against a real IMAP server. Also the licence hook of Aspose.Email
 * (which refuses every key), MailBee's licence key, logger and MIME message (over MimeKit), and
 * the namespaces the program imports without taking a type from them.
 */
using System;
using System.IO;
using System.Linq;
using Stubs;

namespace Aspose.Email
{
    public class License
    {
        /// <summary>No key is valid for this stand-in: the licence check refuses.</summary>
        public void SetLicense(Stream stream)
        {
            throw new InvalidOperationException("The licence was refused.");
        }
    }
}

namespace Aspose.Email.Clients.Imap
{
    public class ImapFolderInfo
    {
    }

    /// <summary>Connects and logs in on first use, so a Timeout set after construction applies.</summary>
    public class ImapClient : IDisposable
    {
        private readonly ImapSession session = new ImapSession();
        private readonly string host, user, password;
        private readonly int port;

        public ImapClient(string host, int port, string user, string password)
        {
            this.host = host;
            this.port = port;
            this.user = user;
            this.password = password;
        }

        public int Timeout { set { session.Timeout = value; } }

        private ImapSession Open()
        {
            if (!session.IsConnected)
            {
                session.Connect(host, port, port == 993);
                session.Login(user, password);
            }
            return session;
        }

        public string Delimiter { get { return Open().Delimiter; } }

        public ImapFolderInfo GetFolderInfo(string folderName)
        {
            Open().Folder(folderName);
            return new ImapFolderInfo();
        }

        public bool ExistFolder(string folderName) { return Open().Exists(folderName); }

        public void CreateFolder(string folderName) { Open().Create(folderName); }

        public void DeleteFolder(string folderName) { Open().Delete(folderName); }

        public void AppendMessage(string folderName, MailMessage message) { Open().Append(folderName, message.Mime); }

        public void Dispose() { session.Dispose(); }
    }
}

namespace Aspose.Email.Clients.Smtp { internal class Placeholder { } }
namespace Aspose.Email.Clients.Pop3 { internal class Placeholder { } }

namespace MailBee
{
    public static class Global
    {
        /// <summary>Only stored; this stand-in checks no key.</summary>
        public static string LicenseKey { get; set; }
    }

    public class Logger
    {
        public bool Enabled { get; set; }
        public string Filename { get; set; }
        public long MaxSize { get; set; }
    }
}

namespace MailBee.Mime
{
    /// <summary>A message read from its MIME text; MimeKit parses it.</summary>
    public class MailMessage
    {
        internal MimeKit.MimeMessage Mime { get; private set; }

        public bool LoadMessage(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
                Mime = MimeKit.MimeMessage.Load(stream);
            return true;
        }
    }
}

namespace MailBee.SmtpMail { internal class Placeholder { } }
namespace MailBee.Pop3Mail { internal class Placeholder { } }
namespace MailBee.Outlook { internal class Placeholder { } }
namespace MailBee.EnterpriseObjects { internal class Placeholder { } }

namespace MailBee.ImapMail
{
    public class Folder
    {
        public string Delimiter { get; internal set; }
    }

    public class FolderCollection : System.Collections.Generic.List<Folder> { }

    public class Imap
    {
        private readonly ImapSession session = new ImapSession();

        public Logger Log { get; } = new Logger();

        /// <summary>A connection that fails throws MailKit's error; a refused login answers false.</summary>
        public bool Connect(string host, int port)
        {
            session.Connect(host, port, port == 993);
            return true;
        }

        public bool Login(string user, string password)
        {
            try
            {
                session.Login(user, password);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>Throws when the folder does not exist.</summary>
        public bool SelectFolder(string folderName)
        {
            session.Folder(folderName).Open(MailKit.FolderAccess.ReadOnly);
            return true;
        }

        /// <summary>The folders whose full name is the given one, or all folders for an empty name.</summary>
        public FolderCollection DownloadFolders(bool subscribedOnly, string parentFolder, string folderName)
        {
            FolderCollection result = new FolderCollection();
            foreach (var folder in session.List())
                if (string.IsNullOrEmpty(folderName) || folder.FullName == folderName)
                    result.Add(new Folder { Delimiter = folder.DirectorySeparator.ToString() });
            return result;
        }

        public bool CreateFolder(string folderName)
        {
            session.Create(folderName);
            return true;
        }

        public bool DeleteFolder(string folderName)
        {
            session.Delete(folderName);
            return true;
        }

        public bool UploadMessage(MailBee.Mime.MailMessage message, string folderName)
        {
            session.Append(folderName, message.Mime);
            return true;
        }

        public bool Disconnect()
        {
            session.Disconnect();
            return true;
        }
    }
}

namespace Chilkat
{
    /// <summary>
    /// The licence check refuses every key; the rest hands on to MailKit. A failed call answers
    /// false.
    /// </summary>
    public class Imap
    {
        private readonly ImapSession session = new ImapSession();

        private bool Run(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool UnlockComponent(string key) { return false; }

        public bool Ssl { get; set; }
        public int Port { get; set; }

        public bool Connect(string host) { return Run(() => session.Connect(host, Port, Ssl)); }

        public bool Login(string user, string password) { return Run(() => session.Login(user, password)); }

        public string SeparatorChar { get { return session.Delimiter; } }

        public bool CreateMailbox(string name) { return Run(() => session.Create(name)); }

        public bool DeleteMailbox(string name) { return Run(() => session.Delete(name)); }

        public bool Disconnect() { session.Disconnect(); return true; }
    }
}
