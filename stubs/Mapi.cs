/*
 * Stand-in for Aspose.Email.Mapi, the item model of a personal storage, with only the members
 * the program calls (and the few its per-message engine needs to read and write items).
 * A mail message (MapiMessage) is a thin wrapper over a MimeKit MimeMessage. A contact
 * (MapiContact), appointment (MapiCalendar) or task (MapiTask) keeps itself as the vCard or
 * iCalendar text it was read from (the storage form, see Storage.cs), and its fields are read
 * from that text by the small reader at the end of this file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;
using MimeKit.Text;

namespace Aspose.Email.Mapi
{
    public enum BodyContentType
    {
        PlainText,
        Html
    }

    /// <summary>The MAPI property tags the program asks an attachment for.</summary>
    public static class MapiPropertyTag
    {
        public const long PR_ATTACH_CONTENT_ID = 0x3712001E;
        public const long PR_ATTACH_CONTENT_ID_W = 0x3712001F;
    }

    public class MapiProperty
    {
        readonly string value;

        internal MapiProperty(string value)
        {
            this.value = value;
        }

        public string GetString() => value;
    }

    public class MapiPropertyCollection : Dictionary<long, MapiProperty>
    {
    }

    /// <summary>An item of a storage folder: a mail message, contact, appointment or task.</summary>
    public interface IMapiMessageItem
    {
        string Subject { get; }
        string Body { get; }
        // IPM.Note, IPM.Contact, IPM.Appointment or IPM.Task.
        string MessageClass { get; }
    }

    /// <summary>
    /// An item as it is read from a storage folder. A mail message wraps its MIME message. A
    /// contact, appointment or task holds its vCard or iCalendar text instead: its Subject, Body
    /// and MessageClass are the item's, ToMapiMessageItem gives the typed item, and the mail-only
    /// fields are those of an empty message (no sender, recipients, date or attachments).
    /// </summary>
    public class MapiMessage : IMapiMessageItem
    {
        readonly MimeMessage mime;
        internal readonly Card Card;

        MapiMessage(MimeMessage mime, Card card)
        {
            this.mime = mime;
            Card = card;
        }

        // Reads an item file of a storage: .eml as MIME, .vcf and .ics as card text.
        internal static MapiMessage Load(Stream stream, string extension)
        {
            if (extension == ".eml")
                return new MapiMessage(MimeMessage.Load(stream), null);
            return new MapiMessage(new MimeMessage(), new Card(new StreamReader(stream).ReadToEnd()));
        }

        public MailMessage ToMailMessage()
        {
            return new MailMessage(mime);
        }

        // The typed item: a MapiContact, MapiCalendar or MapiTask, or this message for mail.
        public IMapiMessageItem ToMapiMessageItem()
        {
            if (Card == null)
                return this;
            if (Card.Kind == "VCARD")
                return new MapiContact(Card);
            if (Card.Kind == "VTODO")
                return new MapiTask(Card);
            return new MapiCalendar(Card);
        }

        public string MessageClass => Card == null ? "IPM.Note" : Card.MessageClass;

        public string Subject => Card == null ? mime.Subject ?? string.Empty : ToMapiMessageItem().Subject;

        // The plain-text body; a message with only an HTML body gets the text of that body.
        public string Body
        {
            get
            {
                if (Card != null)
                    return ToMapiMessageItem().Body;
                if (mime.TextBody != null || mime.HtmlBody == null)
                    return mime.TextBody ?? string.Empty;
                var text = new StringBuilder();
                var tokenizer = new HtmlTokenizer(new StringReader(mime.HtmlBody));
                while (tokenizer.ReadNextToken(out HtmlToken token))
                {
                    if (token is HtmlDataToken data && !(token is HtmlScriptDataToken))
                        text.Append(data.Data);
                }
                return text.ToString();
            }
        }

        public string BodyHtml => mime.HtmlBody ?? string.Empty;

        public BodyContentType BodyType => mime.HtmlBody != null ? BodyContentType.Html : BodyContentType.PlainText;

        public string SenderEmailAddress => Sender?.Address ?? string.Empty;

        public string SenderName => Sender?.Name ?? string.Empty;

        MailboxAddress Sender => mime.From.Mailboxes.FirstOrDefault() ?? mime.Sender;

        // The names (or, for a mailbox without one, the addresses) of the To header, joined by "; ".
        public string DisplayTo => string.Join("; ", mime.To.Mailboxes.Select(m => string.IsNullOrEmpty(m.Name) ? m.Address : m.Name));

        // The Date header in local time; DateTime.MinValue when there is none.
        public DateTime DeliveryTime => MailMessage.LocalDate(mime);

        // The attachments and the inline non-text parts, such as embedded images.
        public List<MapiAttachment> Attachments => mime.BodyParts.Where(p => p.IsAttachment || !(p is TextPart)).Select(p => new MapiAttachment(p)).ToList();

        // The extension of the item's file: .eml, .vcf or .ics.
        internal string Extension => Card == null ? ".eml" : Card.Kind == "VCARD" ? ".vcf" : ".ics";

        // Writes the item in its own form: MIME for mail, vCard or iCalendar text otherwise (the
        // engine reads a message's MIME text this way).
        public void Save(Stream stream)
        {
            if (Card == null)
            {
                mime.WriteTo(stream);
                return;
            }
            byte[] bytes = new UTF8Encoding(false).GetBytes(Card.Text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    public class MapiAttachment
    {
        readonly MimeEntity entity;

        internal MapiAttachment(MimeEntity entity)
        {
            this.entity = entity;
        }

        // The three names are the part's file name, or null when it has none.
        public string DisplayName => Attachment.FileNameOf(entity);

        public string LongFileName => Attachment.FileNameOf(entity);

        public string FileName => Attachment.FileNameOf(entity);

        // The file name's extension with its dot, e.g. ".png"; null when there is no file name.
        public string Extension => FileName == null ? null : Path.GetExtension(FileName);

        public string MimeTag => entity.ContentType.MimeType;

        // Holds PR_ATTACH_CONTENT_ID_W when the part has a Content-Id.
        public MapiPropertyCollection Properties
        {
            get
            {
                var properties = new MapiPropertyCollection();
                if (entity.ContentId != null)
                    properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID_W] = new MapiProperty(entity.ContentId);
                return properties;
            }
        }

        public void Save(string path)
        {
            Attachment.SaveEntity(entity, path);
        }
    }

    /// <summary>A contact, appointment or task, kept as its vCard or iCalendar text.</summary>
    public abstract class MapiCardItem : IMapiMessageItem
    {
        internal readonly Card Card;

        internal MapiCardItem(Card card)
        {
            Card = card;
        }

        // FN of a vCard, SUMMARY of an event or task.
        public string Subject => Card.Value(Card.Kind == "VCARD" ? "FN" : "SUMMARY");

        // NOTE of a vCard, DESCRIPTION of an event or task.
        public string Body => Card.Value(Card.Kind == "VCARD" ? "NOTE" : "DESCRIPTION");

        public string MessageClass => Card.MessageClass;
    }

    /// <summary>An appointment: the first VEVENT of an iCalendar text.</summary>
    public class MapiCalendar : MapiCardItem
    {
        internal MapiCalendar(Card card) : base(card)
        {
        }

        public DateTime StartDate => Card.Date("DTSTART");

        public DateTime EndDate => Card.Date("DTEND");

        // A start given as a date without a time.
        public bool IsAllDay => Card.Get("DTSTART")?.Length == 8;

        // The event has an alarm (a VALARM with its TRIGGER).
        public bool ReminderSet => Card.Get("VALARM.TRIGGER") != null;

        // The sound file of the alarm (its ATTACH).
        public string ReminderFileParameter => Card.Value("VALARM.ATTACH");

        public string Location => Card.Value("LOCATION");

        public string[] Categories => Card.Get("CATEGORIES") == null ? new string[0] : Card.Split(Card.Get("CATEGORIES"), ',');

        public string Billing => Card.Value("X-BILLING");

        public string Mileage => Card.Value("X-MILEAGE");
    }

    /// <summary>A task: the first VTODO of an iCalendar text.</summary>
    public class MapiTask : MapiCardItem
    {
        internal MapiTask(Card card) : base(card)
        {
        }

        public DateTime StartDate => Card.Date("DTSTART");

        public DateTime DueDate => Card.Date("DUE");
    }

    /// <summary>
    /// A contact: the first VCARD of a vCard text. N gives the name parts, ORG the company and
    /// department, ADR;TYPE=WORK and ADR;TYPE=HOME the addresses, TEL with WORK, HOME, CELL and
    /// FAX types the numbers, the first EMAIL the e-mail address, GENDER and NOTE the rest.
    /// </summary>
    public class MapiContact : MapiCardItem
    {
        internal MapiContact(Card card) : base(card)
        {
        }

        public BodyContentType BodyType => BodyContentType.PlainText;

        // A vCard has no HTML body.
        public string BodyHtml => null;

        public ContactName NameInfo
        {
            get
            {
                string[] n = Card.Parts("N", 5);
                return new ContactName { Surname = n[0], GivenName = n[1], MiddleName = n[2], DisplayNamePrefix = n[3], Generation = n[4] };
            }
        }

        public ContactWork ProfessionalInfo
        {
            get
            {
                string[] org = Card.Parts("ORG", 2);
                return new ContactWork { CompanyName = org[0], DepartmentName = org[1], Title = Card.Value("TITLE") };
            }
        }

        public ContactAddresses PhysicalAddresses => new ContactAddresses { WorkAddress = Address("WORK"), HomeAddress = Address("HOME") };

        ContactAddress Address(string type)
        {
            string[] adr = Card.Parts("ADR", 7, type);
            return new ContactAddress { Street = adr[2], City = adr[3], StateOrProvince = adr[4], PostalCode = adr[5], Country = adr[6] };
        }

        public ContactElectronicAddresses ElectronicAddresses => new ContactElectronicAddresses
        {
            Email1 = new ContactElectronicAddress { EmailAddress = Card.Value("EMAIL") },
            BusinessFax = new ContactElectronicAddress { FaxNumber = Card.Value("TEL", "WORK", "FAX") },
            HomeFax = new ContactElectronicAddress { FaxNumber = Card.Value("TEL", "HOME", "FAX") }
        };

        public ContactPhones Telephones => new ContactPhones
        {
            BusinessTelephoneNumber = Card.Value("TEL", "WORK", "!FAX"),
            HomeTelephoneNumber = Card.Value("TEL", "HOME", "!FAX"),
            MobileTelephoneNumber = Card.Value("TEL", "CELL")
        };

        public ContactPersonal PersonalInfo => new ContactPersonal { Gender = Card.Parts("GENDER", 1)[0], Notes = Card.Value("NOTE") };
    }

    public class ContactName
    {
        public string DisplayNamePrefix { get; internal set; }
        public string GivenName { get; internal set; }
        public string MiddleName { get; internal set; }
        public string Surname { get; internal set; }
        public string Generation { get; internal set; }
    }

    public class ContactWork
    {
        public string CompanyName { get; internal set; }
        public string DepartmentName { get; internal set; }
        public string Title { get; internal set; }
    }

    public class ContactAddresses
    {
        public ContactAddress WorkAddress { get; internal set; }
        public ContactAddress HomeAddress { get; internal set; }
    }

    public class ContactAddress
    {
        public string Street { get; internal set; }
        public string City { get; internal set; }
        public string StateOrProvince { get; internal set; }
        public string PostalCode { get; internal set; }
        public string Country { get; internal set; }
    }

    public class ContactElectronicAddresses
    {
        public ContactElectronicAddress Email1 { get; internal set; }
        public ContactElectronicAddress BusinessFax { get; internal set; }
        public ContactElectronicAddress HomeFax { get; internal set; }
    }

    public class ContactElectronicAddress
    {
        public string EmailAddress { get; internal set; }
        public string FaxNumber { get; internal set; }
    }

    public class ContactPhones
    {
        public string BusinessTelephoneNumber { get; internal set; }
        public string HomeTelephoneNumber { get; internal set; }
        public string MobileTelephoneNumber { get; internal set; }
    }

    public class ContactPersonal
    {
        // The sex of GENDER as written there, e.g. M or F.
        public string Gender { get; internal set; }
        public string Notes { get; internal set; }
    }

    /// <summary>
    /// Reads the text of a vCard (.vcf, versions 3.0 and 4.0) or an iCalendar (.ics) file. Both
    /// are lines of NAME;PARAMETERS:VALUE, where a line starting with a space or tab continues
    /// the one before. Only the first VCARD, VEVENT or VTODO is read; the properties of a
    /// component inside it (an alarm) are kept under that component's name, e.g. VALARM.TRIGGER.
    /// A vCard group prefix (item1.EMAIL) is dropped. Quoted-printable values are not decoded.
    /// </summary>
    internal class Card
    {
        internal readonly string Text;
        // VCARD, VEVENT or VTODO; null when the text holds none of them.
        internal readonly string Kind;
        // Name, parameters (upper case) and raw value of each property.
        readonly List<string[]> properties = new List<string[]>();

        internal Card(string text)
        {
            Text = text;
            string inner = null;
            string unfolded = text.Replace("\r\n", "\n").Replace("\n ", "").Replace("\n\t", "");
            foreach (string line in unfolded.Split('\n'))
            {
                int colon = line.IndexOf(':');
                if (colon < 0)
                    continue;
                string[] head = line.Substring(0, colon).Split(new[] { ';' }, 2);
                string name = head[0].Substring(head[0].IndexOf('.') + 1).ToUpperInvariant();
                string value = line.Substring(colon + 1);
                if (name == "BEGIN" && Kind == null)
                {
                    string kind = value.Trim().ToUpperInvariant();
                    if (kind == "VCARD" || kind == "VEVENT" || kind == "VTODO")
                        Kind = kind;
                }
                else if (Kind == null)
                    continue;
                else if (name == "BEGIN")
                    inner = value.Trim().ToUpperInvariant();
                else if (name == "END" && inner != null)
                    inner = null;
                else if (name == "END")
                    break;
                else
                    properties.Add(new[] { inner == null ? name : inner + "." + name, head.Length > 1 ? head[1].ToUpperInvariant() : "", value });
            }
        }

        internal string MessageClass => Kind == "VCARD" ? "IPM.Contact" : Kind == "VTODO" ? "IPM.Task" : "IPM.Appointment";

        // The raw value of the first property of that name whose parameters hold every one of
        // the types (a type written "!FAX" must be absent); null when there is none.
        internal string Get(string name, params string[] types)
        {
            foreach (string[] property in properties)
            {
                if (property[0] == name && types.All(t => t[0] == '!' ? !property[1].Contains(t.Substring(1)) : property[1].Contains(t)))
                    return property[2];
            }
            return null;
        }

        // The text of a property with its escapes (\n \, \; \\) undone.
        internal string Value(string name, params string[] types)
        {
            string raw = Get(name, types);
            return raw == null ? null : string.Join(";", Split(raw, ';'));
        }

        // The parts of a structured value (N, ORG, ADR), at least count of them (null if absent).
        internal string[] Parts(string name, int count, params string[] types)
        {
            string raw = Get(name, types);
            string[] parts = raw == null ? new string[0] : Split(raw, ';');
            Array.Resize(ref parts, Math.Max(count, parts.Length));
            return parts;
        }

        // Splits a raw value at the separators that are not escaped and undoes the escapes.
        internal static string[] Split(string raw, char separator)
        {
            var parts = new List<string>();
            var part = new StringBuilder();
            for (int i = 0; i < raw.Length; i++)
            {
                if (raw[i] == '\\' && i + 1 < raw.Length)
                {
                    char c = raw[++i];
                    part.Append(c == 'n' || c == 'N' ? '\n' : c);
                }
                else if (raw[i] == separator)
                {
                    parts.Add(part.ToString());
                    part.Clear();
                }
                else
                    part.Append(raw[i]);
            }
            parts.Add(part.ToString());
            return parts.ToArray();
        }

        // A date or date-time value in local time: UTC times (ending in Z) are converted, others
        // (floating or with a TZID) are taken as local. DateTime.MinValue when absent.
        internal DateTime Date(string name)
        {
            string raw = Get(name);
            if (raw == null)
                return DateTime.MinValue;
            raw = raw.Trim();
            return DateTime.ParseExact(raw, new[] { "yyyyMMdd'T'HHmmss'Z'", "yyyyMMdd'T'HHmmss", "yyyyMMdd" }, CultureInfo.InvariantCulture,
                raw.EndsWith("Z") ? DateTimeStyles.AssumeUniversal : DateTimeStyles.AssumeLocal);
        }
    }
}
