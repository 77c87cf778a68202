/*
 * Turns Aspose.Email MAPI items (messages, tasks, calendar entries and contacts) into
 * comma-separated rows, one method per item type. Each method returns the row as a string and adds
 * no line terminator. Each property read sits in its own try/catch, and a failing read writes an
 * empty quoted field, so later columns keep their positions. The file also holds a helper that
 * builds random capital-letter text from the form's `random` field. A file-move routine copies a
 * file into a new one between a header and a trailer, then deletes the source; the header includes
 * the form's `processedCount`.
 */
namespace WelneLix
{
    using System;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using Aspose.Email.Mapi;

    public partial class MainWindow : Form
    {
        /// <summary>
        /// Builds six columns in this order: delivery time, subject, body, sender, the MessageDAT
        /// text and the MessageMIME text. Each value is wrapped in double quotes and followed by a
        /// comma. For example, a subject of Say "hi" becomes "Say ""hi""", in the row.
        /// </summary>
        private string BuildMessageLine(MapiMessage mapiMessage, string MessageDAT, string MessageMIME)
        {
            // The row grows by concatenation, so if the outer catch fires, whatever was appended
            // so far is still returned.
            string ColumnValues = string.Empty;
            string Quote = "\"";
            char Comma = ',';

            // This marker text is stripped from the body, the sender and both passed-in strings,
            // but not from the subject.
            string SkipText = "Property4096";

            try
            {
                //Delivery
                DateTime DeliveryTime;
                try
                {
                    // DeliveryTime.ToString() uses the current culture, so the date format depends
                    // on the machine's regional settings.
                    DeliveryTime = mapiMessage.DeliveryTime;
                    ColumnValues += Quote + DeliveryTime.ToString() + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }

                //Subject
                try
                {
                    // Embedded quotes are doubled, as CSV quoting requires. A null Subject throws
                    // here and is caught, which yields an empty quoted field.
                    ColumnValues += Quote + mapiMessage.Subject.Replace(Quote, Quote + Quote) + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }

                try
                {
                    //Body
                    var strBody = mapiMessage.Body;
                    // The marker is removed before the length check, so the 32500 limit applies to
                    // the text that remains.
                    strBody = strBody.Replace(SkipText, "");

                    // A 40000-character body keeps its first 32500 characters. Quote doubling runs
                    // afterwards, so the written field can end up longer than 32500.
                    if (strBody.Length > 32500)
                    {
                        strBody = strBody.Remove(32500);
                    }
                    ColumnValues += Quote + strBody.Replace(Quote, Quote + Quote) + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }

                try
                {
                    //Sender Address
                    var SenderAddress = mapiMessage.SenderEmailAddress;
                    // When SenderName is non-empty and differs from the address, the field becomes
                    // Name <address>. Otherwise only the address is used.
                    if (!string.IsNullOrEmpty(mapiMessage.SenderName) && mapiMessage.SenderName != mapiMessage.SenderEmailAddress)
                        SenderAddress = mapiMessage.SenderName + " <" + mapiMessage.SenderEmailAddress + ">";
                    SenderAddress = SenderAddress.Replace(SkipText, "");
                    // Apostrophes are replaced with the literal text [AMPERSAND]. Double quotes in
                    // this field are not doubled.
                    SenderAddress = SenderAddress.Replace("'", "[AMPERSAND]");
                    ColumnValues += Quote + SenderAddress + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }

                try
                {
                    //MessageClass
                    string strMessageClass = MessageDAT;
                    // MessageDAT gets the same marker removal and apostrophe replacement as the
                    // sender. A null argument throws and produces an empty field.
                    strMessageClass = strMessageClass.Replace(SkipText, "");
                    strMessageClass = strMessageClass.Replace("'", "[AMPERSAND]");
                    ColumnValues += Quote + strMessageClass + Quote + Comma;

                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }

                try
                {
                    //Message Source
                    string strMessageSource = MessageMIME;

                    strMessageSource = strMessageSource.Replace(SkipText, "");
                    strMessageSource = strMessageSource.Replace("'", "[AMPERSAND]");
                    // The MIME text is the only field here that gets marker removal, apostrophe
                    // replacement and quote doubling together. It is not truncated.
                    ColumnValues += Quote + strMessageSource.Replace(Quote, Quote + Quote) + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }
            }
            catch
            {
            }

            // Every field ends with a comma, so the row ends with a trailing comma and no newline.
            return ColumnValues;
        }

        /// <summary>
        /// Builds four columns in this order: subject, start date, due date and body. It uses the
        /// same quoting, marker removal and 32500-character truncation as BuildMessageLine.
        /// </summary>
        private string BuildTaskLine(MapiTask task)
        {
            string ColumnValues = string.Empty;
            string Quote = "\"";
            char Comma = ',';

            string SkipText = "Property4096";

            try
            {
                //Subject
                try
                {
                    ColumnValues += Quote + task.Subject.Replace(Quote, Quote + Quote) + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }

                try
                {
                    // The start date's culture-formatted string is compared with a fixed literal.
                    // The match therefore only succeeds when the current culture produces exactly
                    // that format. On a match, the fixed text below is written in place of the
                    // date.
                    if (task.StartDate.ToString() == "1/1/2080 4:00:00 AM")
                    {
                        ColumnValues += Quote + "99/99/9999 12:00:00 AM" + Quote + Comma;
                    }
                    else
                    {
                        DateTime StartDate = task.StartDate;
                        ColumnValues += Quote + StartDate.ToString() + Quote + Comma;
                    }
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }

                try
                {
                    //DueDate
                    DateTime DueDate = task.DueDate;
                    // The due date has no special case; it is written in the current culture's
                    // format.
                    ColumnValues += Quote + DueDate.ToString() + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }

                try
                {
                    //Body
                    var strBody = task.Body;
                    // Marker removal happens before truncation, as in the message body.
                    strBody = strBody.Replace(SkipText, "");

                    if (strBody.Length > 32500)
                    {
                        strBody = strBody.Remove(32500);
                    }
                    ColumnValues += Quote + strBody.Replace(Quote, Quote + Quote) + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }
            }
            catch
            {
            }

            return ColumnValues;
        }

        /// <summary>
        /// Builds twelve columns in this order: subject, start, end, all-day, reminder set,
        /// reminder file, two empty columns, billing, first category, location and mileage. Only
        /// the subject has its quotes doubled.
        /// </summary>
        private string BuildCalendarLine(MapiCalendar calendar)
        {
            string ColumnValues = string.Empty;
            string Quote = "\"";
            char Comma = ',';

            try
            {
                //Subject
                try
                {
                    ColumnValues += Quote + calendar.Subject.Replace(Quote, Quote + Quote) + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }

                try
                {
                    //StartDate
                    DateTime StartDate = calendar.StartDate;
                    // Like the other dates in this file, it is formatted with the current culture.
                    ColumnValues += Quote + StartDate.ToString() + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }

                try
                {
                    //EndDate
                    DateTime EndDate = calendar.EndDate;
                    ColumnValues += Quote + EndDate.ToString() + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }

                try
                {
                    //IsAllDayEvent
                    bool IsAllDayEvent = calendar.IsAllDay;
                    // bool.ToString() gives "True" or "False".
                    ColumnValues += Quote + IsAllDayEvent.ToString() + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }

                try
                {
                    //ReminderSet
                    bool ReminderSet = calendar.ReminderSet;

                    // These literals are the same text that bool.ToString() would produce, as in
                    // the all-day column.
                    if (ReminderSet)
                    {
                        ColumnValues += Quote + "True" + Quote + Comma;
                    }
                    else
                    {
                        ColumnValues += Quote + "False" + Quote + Comma;
                    }
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }


                try
                {
                    //ReminderTime
                    string ReminderFileParameter = calendar.ReminderFileParameter;
                    // Concatenating a null string adds nothing, so a null value gives an empty
                    // quoted field without throwing.
                    ColumnValues += Quote + ReminderFileParameter + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }

                // Two bare commas add two empty, unquoted columns between the reminder file and
                // billing. Removing either one shifts every later column.
                ColumnValues += Comma;
                ColumnValues += Comma;


                try
                {
                    //Billing
                    string strBilling = calendar.Billing;
                    ColumnValues += Quote + strBilling + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }

                try
                {
                    //Categories
                    var CategoryArray = calendar.Categories;
                    // Only the first category is written. An empty array throws
                    // IndexOutOfRangeException and a null one throws NullReferenceException; both
                    // are caught and give an empty field.
                    ColumnValues += Quote + CategoryArray[0] + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }

                try
                {
                    //Location
                    string strLocation = calendar.Location;
                    ColumnValues += Quote + strLocation + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }

                try
                {
                    //Mileage
                    string strMileage = calendar.Mileage;
                    ColumnValues += Quote + strMileage + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }

            }
            catch
            {
            }

            return ColumnValues;
        }

        /// <summary>
        /// Builds a long fixed-position contact row. In each try/catch group, the catch writes as
        /// many empty fields as its try would append. Bare commas fill columns that have no source,
        /// and the literal [EMAIL] sits at fixed positions. The position of every comma matters:
        /// adding or removing one moves all later columns.
        /// </summary>
        private string BuildContactLine(MapiContact Item)
        {
            string ColumnValues = string.Empty;
            string Quote = "\"";
            char Comma = ',';

            try
            {
                //Name
                try
                {
                    // Null name parts concatenate as empty text. If NameInfo itself is null, the
                    // first line throws before anything is appended, and the catch then writes all
                    // six empty fields.
                    ColumnValues += Quote + Item.NameInfo.DisplayNamePrefix + Quote + Comma;
                    ColumnValues += Quote + Item.NameInfo.GivenName + Quote + Comma;
                    ColumnValues += Quote + Item.NameInfo.MiddleName + Quote + Comma;
                    ColumnValues += Quote + Item.NameInfo.Surname + Quote + Comma;
                    // The fifth name column joins the given name and surname with a space. When
                    // both are missing, the field holds a single space.
                    ColumnValues += Quote + Item.NameInfo.GivenName + ' ' + Item.NameInfo.Surname + Quote + Comma;
                    ColumnValues += Quote + Item.NameInfo.Generation + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                    ColumnValues += Quote + Quote + Comma;
                    ColumnValues += Quote + Quote + Comma;
                    ColumnValues += Quote + Quote + Comma;
                    ColumnValues += Quote + Quote + Comma;
                    ColumnValues += Quote + Quote + Comma;
                }
                try
                {
                    //Company
                    ColumnValues += Quote + Item.ProfessionalInfo.CompanyName + Quote + Comma;
                    ColumnValues += Quote + Item.ProfessionalInfo.DepartmentName + Quote + Comma;
                    ColumnValues += Quote + Item.ProfessionalInfo.Title + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                    ColumnValues += Quote + Quote + Comma;
                    ColumnValues += Quote + Quote + Comma;
                }
                //Work street
                try
                {
                    // The street goes in its own try so that a failure here still leaves the two
                    // empty columns after it in place.
                    ColumnValues += Quote + Item.PhysicalAddresses.WorkAddress.Street + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }
                ColumnValues += Comma;
                ColumnValues += Comma;
                //Work address
                try
                {
                    // City, state, postal code and country share one try. A null WorkAddress
                    // throws on the first line, before any append, and the catch writes four empty
                    // fields.
                    ColumnValues += Quote + Item.PhysicalAddresses.WorkAddress.City + Quote + Comma;
                    ColumnValues += Quote + Item.PhysicalAddresses.WorkAddress.StateOrProvince + Quote + Comma;
                    ColumnValues += Quote + Item.PhysicalAddresses.WorkAddress.PostalCode + Quote + Comma;
                    ColumnValues += Quote + Item.PhysicalAddresses.WorkAddress.Country + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                    ColumnValues += Quote + Quote + Comma;
                    ColumnValues += Quote + Quote + Comma;
                    ColumnValues += Quote + Quote + Comma;
                }
                //Home street
                try
                {
                    ColumnValues += Quote + Item.PhysicalAddresses.HomeAddress.Street + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }
                // As with the work address, two empty columns follow the home street.
                ColumnValues += Comma;
                ColumnValues += Comma;
                //Home address
                try
                {
                    ColumnValues += Quote + Item.PhysicalAddresses.HomeAddress.City + Quote + Comma;
                    ColumnValues += Quote + Item.PhysicalAddresses.HomeAddress.StateOrProvince + Quote + Comma;
                    ColumnValues += Quote + Item.PhysicalAddresses.HomeAddress.PostalCode + Quote + Comma;
                    ColumnValues += Quote + Item.PhysicalAddresses.HomeAddress.Country + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                    ColumnValues += Quote + Quote + Comma;
                    ColumnValues += Quote + Quote + Comma;
                    ColumnValues += Quote + Quote + Comma;
                }
                // Eight empty columns with no source come before the fax number.
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                try
                {
                    // The fax and business phone share one try. If ElectronicAddresses or
                    // BusinessFax is null, the first line throws before appending, and both
                    // columns come out empty.
                    ColumnValues += Quote + Item.ElectronicAddresses.BusinessFax.FaxNumber + Quote + Comma;
                    ColumnValues += Quote + Item.Telephones.BusinessTelephoneNumber + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                    ColumnValues += Quote + Quote + Comma;
                }
                // Five empty columns separate the business phone from the home phone.
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                try
                {
                    ColumnValues += Quote + Item.Telephones.HomeTelephoneNumber + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }
                // Two empty columns separate the home phone from the mobile phone.
                ColumnValues += Comma;
                ColumnValues += Comma;
                try
                {
                    ColumnValues += Quote + Item.Telephones.MobileTelephoneNumber + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                // These fixed columns are written the same way for every contact: an empty quoted
                // field, the literal [EMAIL], two empty columns, then [EMAIL] again.
                ColumnValues += Quote + "" + Quote + Comma;
                ColumnValues += Quote + "[EMAIL]" + Quote + Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Quote + "[EMAIL]" + Quote + Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;

                try
                {
                    // Only Email1 is read. Any failure in the chain, such as a null Email1, gives
                    // an empty field.
                    ColumnValues += Quote + Item.ElectronicAddresses.Email1.EmailAddress + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }

                // After the e-mail address come a fixed [EMAIL], an empty quoted field and six
                // bare columns.
                ColumnValues += Quote + "[EMAIL]" + Quote + Comma;
                ColumnValues += Quote + "" + Quote + Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                try
                {
                    // Gender is written through string concatenation's conversion of the value to
                    // text.
                    ColumnValues += Quote + Item.PersonalInfo.Gender + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }
                // Ten empty columns come before the notes, which form the final column.
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                ColumnValues += Comma;
                try
                {
                    // Notes get the same treatment as message bodies: marker removal, truncation
                    // to 32500 characters, then quote doubling.
                    string StrNotes = Item.PersonalInfo.Notes;
                    StrNotes = StrNotes.Replace("Property4096", "");
                    if (StrNotes.Length > 32500)
                    {
                        StrNotes = StrNotes.Remove(32500);
                    }
                    ColumnValues += Quote + StrNotes.Replace(Quote, Quote + Quote) + Quote + Comma;
                }
                catch
                {
                    ColumnValues += Quote + Quote + Comma;
                }
            }
            catch
            {
            }

            // As with the other builders, the row ends with a trailing comma.
            return ColumnValues;
        }

        /// <summary>
        /// Returns Size characters, each drawn from the shared `random` field. A Size of zero or
        /// less returns an empty string.
        /// </summary>
        private string GenerateRandomText(int Size)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < Size; i++)
            {
                // 26 * NextDouble() lies in [0, 26), so adding 65 and flooring gives 65 to 90,
                // which is 'A' to 'Z'. For example, 0.5 gives 78, which is 'N'.
                char ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));
                builder.Append(ch);
            }
            return builder.ToString().ToUpper();
        }

        public void MoveFile(string source, string destination)
        {
            // 2^19 is 524288 bytes. This size serves as both the copy buffer and the FileStream
            // buffer.
            int max = (int)Math.Pow(2, 19); //512kb
            byte[] buffer = new byte[max];

            // Both streams are opened with FileShare.None, and FileMode.Create overwrites any
            // existing destination. The source is opened first, so a missing source throws before
            // the destination is created.
            using (var fileInputStream = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.None, max))
            using (var reader = new BinaryReader(fileInputStream))
            using (var fileOutputStream = new FileStream(destination, FileMode.Create, FileAccess.Write, FileShare.None, max))
            using (var writer = new BinaryWriter(fileOutputStream))
            {

                string header = "PST,,Delivery Time,Subject,Body,Sender Address,MessageClass,Message Source,Encrypted Body";
                // processedCount, the marker and ">" follow "Encrypted Body" directly, with no
                // separator or newline. With processedCount 12 the header ends "...Encrypted
                // Body12Property4096>".
                header = header + processedCount + "Property4096" + ">";

                // Encoding.UTF8.GetBytes writes only the text bytes, with no byte-order mark, so
                // the header is the first thing in the file.
                byte[] headerBytes = System.Text.Encoding.UTF8.GetBytes(header);
                writer.Write(headerBytes);

                while (true)
                {
                    // The loop ends when Read returns 0. Only readBytes bytes are written, so the
                    // last partial chunk is not padded.
                    var readBytes = reader.Read(buffer, 0, max);
                    if (readBytes == 0)
                        break;

                    writer.Write(buffer, 0, readBytes);
                }

                // Ten 'Z' bytes are appended after the copied contents, marking the file's end.
                string strTrailer = "ZZZZZZZZZZ";
                var byteTrailer = System.Text.Encoding.UTF8.GetBytes(strTrailer);
                writer.Write(byteTrailer);
            }

            // The source is deleted only after the using block has closed all four streams. If any
            // earlier step throws, the source file stays in place.
            File.Delete(source);
        }
    }
}
