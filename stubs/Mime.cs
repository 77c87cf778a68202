/*
 * Stand-in for the MIME message types of Aspose.Email (namespaces Aspose.Email,
 * Aspose.Email.Mime and Aspose.Email.PersonalInfo), with only the members the program calls.
 * A MailMessage is a thin wrapper over a MimeKit MimeMessage: loading, saving and every field
 * hand on to MimeKit. Other stand-ins of this library reach the MimeMessage through the
 * internal Mime field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;

namespace Aspose.Email
{
    public class MailMessage
    {
        internal readonly MimeMessage Mime;

        internal MailMessage(MimeMessage mime)
        {
            Mime = mime;
        }

        public static MailMessage Load(string path)
        {
            return new MailMessage(MimeMessage.Load(path));
        }

        public static MailMessage Load(Stream stream)
        {
            return new MailMessage(MimeMessage.Load(stream));
        }

        // A message without a Subject header has an empty subject.
        public string Subject => Mime.Subject ?? string.Empty;

        public MailAddressCollection From => new MailAddressCollection(Mime.From);

        public MailAddressCollection To => new MailAddressCollection(Mime.To);

        public MailAddressCollection CC => new MailAddressCollection(Mime.Cc);

        public MailAddressCollection Bcc => new MailAddressCollection(Mime.Bcc);

        // The Date header in local time; DateTime.MinValue when the header is missing.
        public DateTime Date => LocalDate(Mime);

        internal static DateTime LocalDate(MimeMessage mime)
        {
            return mime.Date == DateTimeOffset.MinValue ? DateTime.MinValue : mime.Date.LocalDateTime;
        }

        public List<Attachment> Attachments => Mime.Attachments.Select(e => new Attachment(e)).ToList();

        // Writes the message as an .eml file.
        public void Save(string path)
        {
            Mime.WriteTo(path);
        }
    }

    /// <summary>One mailbox of an address header. User is the part before the @.</summary>
    public class MailAddress
    {
        readonly MailboxAddress mailbox;

        internal MailAddress(MailboxAddress mailbox)
        {
            this.mailbox = mailbox;
        }

        public string Address => mailbox.Address;

        public string User => mailbox.LocalPart;

        public override string ToString() => mailbox.Address;
    }

    /// <summary>The mailboxes of one address header (groups are opened up), e.g. From or To.</summary>
    public class MailAddressCollection
    {
        readonly List<MailAddress> addresses;

        internal MailAddressCollection(InternetAddressList list)
        {
            addresses = list.Mailboxes.Select(m => new MailAddress(m)).ToList();
        }

        public int Count => addresses.Count;

        public MailAddress this[int index] => addresses[index];

        // The addresses joined by ", ".
        public override string ToString() => string.Join(", ", addresses);
    }

    public class Attachment
    {
        readonly MimeEntity entity;

        internal Attachment(MimeEntity entity)
        {
            this.entity = entity;
        }

        public string Name => FileNameOf(entity);

        public Aspose.Email.Mime.ContentType ContentType => new Aspose.Email.Mime.ContentType(entity.ContentType.MimeType);

        public void Save(string path)
        {
            SaveEntity(entity, path);
        }

        internal static string FileNameOf(MimeEntity entity)
        {
            return entity.ContentDisposition?.FileName ?? entity.ContentType.Name;
        }

        // Writes the decoded content of a part, or a whole attached message as .eml.
        internal static void SaveEntity(MimeEntity entity, string path)
        {
            using (var stream = File.Create(path))
            {
                if (entity is MessagePart message)
                    message.Message.WriteTo(stream);
                else
                    ((MimePart)entity).Content.DecodeTo(stream);
            }
        }
    }
}

namespace Aspose.Email.Mime
{
    public class ContentType
    {
        internal ContentType(string mediaType)
        {
            MediaType = mediaType;
        }

        // The type and subtype, e.g. "image/png".
        public string MediaType { get; }
    }
}

namespace Aspose.Email.PersonalInfo
{
    /// <summary>A person or mailbox with its addresses, e.g. one mailbox of an Exchange server.</summary>
    public class Contact
    {
        public string DisplayName { get; set; }

        public EmailAddressList EmailAddresses { get; } = new EmailAddressList();
    }

    public class EmailAddressList : List<EmailAddress>
    {
    }

    public class EmailAddress
    {
        public string Address { get; set; }
    }
}
