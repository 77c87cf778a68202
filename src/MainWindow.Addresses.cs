/*
 * Pulls e-mail addresses out of MAPI messages and tasks, with the form's check boxes choosing
 * which parts are searched. ExtractEmails runs a regular expression over free text, and it feeds
 * the body scan in CollectMessageAddresses and the scan of a composed task line in
 * FormatTaskAsCsvLine. Both callers clean each candidate in the same steps, drop any ending in one
 * of four resource-defined suffixes, and check it against the shared seenAddresses list. They
 * append each new address to that list, and nothing here clears it, so an address reported once is
 * not returned again by later calls on the same form. Both return the new addresses, each followed
 * by a resource-defined separator, and swallow every exception so that a failure only skips the
 * section it happened in.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Aspose.Email;
using Aspose.Email.Mapi;
using MailBee.Mime;
using System.Linq;
using Resources;

namespace WelneLix
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Returns the matches of a resource-defined pattern in the order they first appear, with
        /// exact repeats removed. A null argument makes Regex.Match throw, so callers wrap the call
        /// in try/catch.
        /// </summary>
        public List<string> ExtractEmails(string textToScrape)
        {
            // The pattern is built anew on every call and matches without regard to case.
            Regex r = new Regex(StringResources.GetString(41657), RegexOptions.IgnoreCase);

            Match m;
            List<string> res = new List<string>();
            m = r.Match(textToScrape);
            while (m.Success)
            {
                // List.Contains compares ordinally and is case-sensitive, so matches that differ
                // only in case are both kept here. The callers' case-insensitive check against
                // seenAddresses removes those later.
                if (!res.Contains(m.Value))
                    res.Add(m.Value);
                // NextMatch continues after the end of the current match, so overlapping matches
                // are not returned.
                m = m.NextMatch();
            }
            return res;
        }
        /// <summary>
        /// Gathers addresses from the sender, then To, CC and Bcc, then the body, in that fixed
        /// order. The sender and body come from mapiMessage and the recipients from mailMessage, so
        /// both must describe the same message. An earlier section claims an address first, so a
        /// person who is both sender and recipient is reported only once, as the sender. Returns an
        /// empty string when the header box is unchecked, when every section is off, or when every
        /// candidate was already seen.
        /// </summary>
        private string CollectMessageAddresses(Aspose.Email.Mapi.MapiMessage mapiMessage, Aspose.Email.MailMessage mailMessage, string sourceName)
        {
            // Result accumulator. Each accepted address is appended followed by the separator, so
            // a non-empty result always ends with one separator.
            string sMailAddress = string.Empty;
            try
            {
                string sSeperator;
                string sMail = string.Empty;
                string firstWord = string.Empty;
                string wrappedFirstWord;
                int spacePos;
                string seenAddress;
                bool MailExistCheck;
                int ii;
                string address;
                int x;
                List<String> emails;
                // Every section below is gated by this box together with its own box; with it
                // unchecked none of them runs.
                if (headerCheckBox.Checked)
                {
                    sSeperator = StringResources.GetString(41734);
                    #region sendermail
                    // Each section has its own try/catch, so an exception in one, such as a null
                    // sender address, abandons only that section while the later ones still run.
                    try
                    {
                        if (senderCheckBox.Checked)
                        {
                            // A null SenderEmailAddress makes the Replace below throw, and the
                            // catch then skips the sender entirely.
                            sMail = mapiMessage.SenderEmailAddress;
                            // Strips every occurrence of a resource-defined substring before any
                            // test, so the length check and suffix checks see the cleaned text.
                            sMail = sMail.Replace(StringResources.GetString(33478), "");
                            // The same acceptance test is repeated in every section: the text must
                            // be non-empty and must not end with any of four resource-defined
                            // suffixes, compared ignoring case.
                            if (sMail.Length > 0 && !sMail.EndsWith(StringResources.GetString(41739), StringComparison.OrdinalIgnoreCase) && !sMail.EndsWith(StringResources.GetString(41748), StringComparison.OrdinalIgnoreCase) && !sMail.EndsWith(StringResources.GetString(41757), StringComparison.OrdinalIgnoreCase) && !sMail.EndsWith(StringResources.GetString(41766), StringComparison.OrdinalIgnoreCase))
                            {
                                firstWord = string.Empty;
                                // Only the first space matters. For "ab cd ef", spacePos is 2 and
                                // firstWord is "ab".
                                spacePos = sMail.IndexOf(' ');
                                if (spacePos != -1)
                                {
                                    firstWord = sMail.Substring(0, spacePos);
                                    // The first word is wrapped in two resource-defined strings.
                                    // When that wrapped form occurs anywhere in the text, ignoring
                                    // case, every exact-case occurrence is removed. Because
                                    // IndexOf ignores case and Replace does not, a match that
                                    // differs in case passes this test but is left in place.
                                    wrappedFirstWord = StringResources.GetString(41777) + firstWord + StringResources.GetString(33484);
                                    if (sMail.IndexOf(wrappedFirstWord, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        sMail = sMail.Replace(wrappedFirstWord, "");
                                    }
                                }
                                // Linear duplicate scan over the shared list, ignoring case. It
                                // stops at the first seen entry equal either to the whole cleaned
                                // text or to firstWord. An empty firstWord, meaning there was no
                                // space, skips the second test.
                                MailExistCheck = false;
                                for (ii = 0; ii < seenAddresses.Count; ii++)
                                {
                                    seenAddress = seenAddresses[ii];
                                    if (string.Equals(seenAddress, sMail, StringComparison.OrdinalIgnoreCase))
                                    {
                                        MailExistCheck = true;
                                        break;
                                    }
                                    // Example: if "ab" was stored earlier, a later candidate "ab
                                    // cd" is treated as already seen, even though the full text
                                    // differs.
                                    if (firstWord.Length > 0)
                                    {
                                        if (string.Equals(seenAddress, firstWord, StringComparison.OrdinalIgnoreCase))
                                        {
                                            MailExistCheck = true;
                                            break;
                                        }
                                    }
                                }
                                // Only unseen candidates are both remembered and returned. Adding
                                // to seenAddresses here is what keeps later sections and later
                                // calls from repeating this address.
                                if (!MailExistCheck)
                                {
                                    seenAddresses.Add(sMail);
                                    sMailAddress = sMailAddress + sMail + sSeperator;
                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                    #endregion
                    #region to

                    // The To, CC and Bcc sections run the same steps as the sender section, but
                    // over each recipient in turn. The text of a recipient is whatever its
                    // ToString produces.
                    try
                    {
                        if (toCheckBox.Checked)
                        {
                            address = string.Empty;
                            // Each iteration has its own try/catch, so one recipient that throws
                            // is skipped and the loop goes on with the next index.
                            for (x = 0; x < mailMessage.To.Count; x++)
                            {
                                try
                                {
                                    // address is reassigned at the start of each iteration, so a
                                    // value left over from a failed earlier recipient is never
                                    // reused.
                                    address = mailMessage.To[x].ToString();
                                    address = address.Replace(StringResources.GetString(33478), "");
                                    if (address.Length > 0 && !address.EndsWith(StringResources.GetString(41739), StringComparison.OrdinalIgnoreCase) && !address.EndsWith(StringResources.GetString(41748), StringComparison.OrdinalIgnoreCase) && !address.EndsWith(StringResources.GetString(41757), StringComparison.OrdinalIgnoreCase) && !address.EndsWith(StringResources.GetString(41766), StringComparison.OrdinalIgnoreCase))
                                    {
                                        // firstWord must be reset for each candidate. Otherwise a
                                        // first word from an earlier recipient would still be
                                        // compared in the duplicate scan below.
                                        firstWord = string.Empty;
                                        spacePos = address.IndexOf(' ');
                                        if (spacePos != -1)
                                        {
                                            firstWord = address.Substring(0, spacePos);
                                            wrappedFirstWord = StringResources.GetString(41777) + firstWord + StringResources.GetString(33484);
                                            if (address.IndexOf(wrappedFirstWord, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                address = address.Replace(wrappedFirstWord, "");
                                            }
                                        }
                                        MailExistCheck = false;
                                        for (ii = 0; ii < seenAddresses.Count; ii++)
                                        {
                                            seenAddress = seenAddresses[ii];
                                            if (string.Equals(seenAddress, address, StringComparison.OrdinalIgnoreCase))
                                            {
                                                MailExistCheck = true;
                                                break;
                                            }
                                            if (firstWord.Length > 0)
                                            {
                                                if (string.Equals(seenAddress, firstWord, StringComparison.OrdinalIgnoreCase))
                                                {
                                                    MailExistCheck = true;
                                                    break;
                                                }
                                            }
                                        }
                                        if (!MailExistCheck)
                                        {
                                            // Appending to seenAddresses does not affect the To
                                            // collection being looped over, so the loop bounds
                                            // stay valid.
                                            seenAddresses.Add(address);
                                            sMailAddress = sMailAddress + address + sSeperator;
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }

                    }
                    catch
                    {
                    }
                    #endregion
                    #region cc
                    // CC recipients follow the same path as To. Any address already taken from the
                    // sender or To is skipped.
                    try
                    {
                        if (ccCheckBox.Checked)
                        {
                            address = string.Empty;
                            // A null mailMessage throws here on .CC, and the outer catch then
                            // skips the whole CC section.
                            for (x = 0; x < mailMessage.CC.Count; x++)
                            {
                                try
                                {
                                    address = mailMessage.CC[x].ToString();
                                    address = address.Replace(StringResources.GetString(33478), "");
                                    if (address.Length > 0 && !address.EndsWith(StringResources.GetString(41739), StringComparison.OrdinalIgnoreCase) && !address.EndsWith(StringResources.GetString(41748), StringComparison.OrdinalIgnoreCase) && !address.EndsWith(StringResources.GetString(41757), StringComparison.OrdinalIgnoreCase) && !address.EndsWith(StringResources.GetString(41766), StringComparison.OrdinalIgnoreCase))
                                    {
                                        firstWord = string.Empty;
                                        spacePos = address.IndexOf(' ');
                                        if (spacePos != -1)
                                        {
                                            firstWord = address.Substring(0, spacePos);
                                            wrappedFirstWord = StringResources.GetString(41777) + firstWord + StringResources.GetString(33484);
                                            if (address.IndexOf(wrappedFirstWord, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                address = address.Replace(wrappedFirstWord, "");
                                            }
                                        }
                                        MailExistCheck = false;
                                        for (ii = 0; ii < seenAddresses.Count; ii++)
                                        {
                                            seenAddress = seenAddresses[ii];
                                            if (string.Equals(seenAddress, address, StringComparison.OrdinalIgnoreCase))
                                            {
                                                MailExistCheck = true;
                                                break;
                                            }
                                            if (firstWord.Length > 0)
                                            {
                                                if (string.Equals(seenAddress, firstWord, StringComparison.OrdinalIgnoreCase))
                                                {
                                                    MailExistCheck = true;
                                                    break;
                                                }
                                            }
                                        }
                                        if (!MailExistCheck)
                                        {
                                            seenAddresses.Add(address);
                                            sMailAddress = sMailAddress + address + sSeperator;
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    #endregion
                    #region Bcc
                    // Bcc is handled last of the recipient lists, so it yields only addresses that
                    // are not in the sender, To or CC sections and were not seen in earlier calls.
                    try
                    {
                        if (bccCheckBox.Checked)
                        {
                            address = string.Empty;
                            for (x = 0; x < mailMessage.Bcc.Count; x++)
                            {
                                try
                                {
                                    address = mailMessage.Bcc[x].ToString();
                                    address = address.Replace(StringResources.GetString(33478), "");
                                    if (address.Length > 0 && !address.EndsWith(StringResources.GetString(41739), StringComparison.OrdinalIgnoreCase) && !address.EndsWith(StringResources.GetString(41748), StringComparison.OrdinalIgnoreCase) && !address.EndsWith(StringResources.GetString(41757), StringComparison.OrdinalIgnoreCase) && !address.EndsWith(StringResources.GetString(41766), StringComparison.OrdinalIgnoreCase))
                                    {
                                        firstWord = string.Empty;
                                        spacePos = address.IndexOf(' ');
                                        if (spacePos != -1)
                                        {
                                            firstWord = address.Substring(0, spacePos);
                                            wrappedFirstWord = StringResources.GetString(41777) + firstWord + StringResources.GetString(33484);
                                            if (address.IndexOf(wrappedFirstWord, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                address = address.Replace(wrappedFirstWord, "");
                                            }
                                        }
                                        MailExistCheck = false;
                                        for (ii = 0; ii < seenAddresses.Count; ii++)
                                        {
                                            seenAddress = seenAddresses[ii];
                                            if (string.Equals(seenAddress, address, StringComparison.OrdinalIgnoreCase))
                                            {
                                                MailExistCheck = true;
                                                break;
                                            }
                                            if (firstWord.Length > 0)
                                            {
                                                if (string.Equals(seenAddress, firstWord, StringComparison.OrdinalIgnoreCase))
                                                {
                                                    MailExistCheck = true;
                                                    break;
                                                }
                                            }
                                        }
                                        if (!MailExistCheck)
                                        {
                                            seenAddresses.Add(address);
                                            sMailAddress = sMailAddress + address + sSeperator;
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                    #endregion
                    #region BODY
                    // The body is searched last. Free text can contain many addresses, and any
                    // found in the headers are already in seenAddresses and are skipped.
                    try
                    {
                        if (bodyCheckBox.Checked)
                        {
                            string converted = mapiMessage.Body;
                            // The same substring is removed from the whole body before matching,
                            // and then again from each match below. The second removal has an
                            // effect only if a match could still contain that substring.
                            converted = converted.Replace(StringResources.GetString(33478), "");
                            try
                            {
                                // Matches come back in order of appearance and already free of
                                // exact repeats. Each one then goes through the same acceptance,
                                // trimming and duplicate steps as the header addresses.
                                emails = ExtractEmails(converted);
                                for (x = 0; x < emails.Count; x++)
                                {
                                    try
                                    {
                                        address = emails[x];
                                        address = address.Replace(StringResources.GetString(33478), "");
                                        if (address.Length > 0 && !address.EndsWith(StringResources.GetString(41739), StringComparison.OrdinalIgnoreCase) && !address.EndsWith(StringResources.GetString(41748), StringComparison.OrdinalIgnoreCase) && !address.EndsWith(StringResources.GetString(41757), StringComparison.OrdinalIgnoreCase) && !address.EndsWith(StringResources.GetString(41766), StringComparison.OrdinalIgnoreCase))
                                        {
                                            firstWord = string.Empty;
                                            spacePos = address.IndexOf(' ');
                                            if (spacePos != -1)
                                            {
                                                firstWord = address.Substring(0, spacePos);
                                                wrappedFirstWord = StringResources.GetString(41777) + firstWord + StringResources.GetString(33484);
                                                if (address.IndexOf(wrappedFirstWord, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                {
                                                    address = address.Replace(wrappedFirstWord, "");
                                                }
                                            }
                                            MailExistCheck = false;
                                            for (ii = 0; ii < seenAddresses.Count; ii++)
                                            {
                                                seenAddress = seenAddresses[ii];
                                                if (string.Equals(seenAddress, address, StringComparison.OrdinalIgnoreCase))
                                                {
                                                    MailExistCheck = true;
                                                    break;
                                                }
                                                if (firstWord.Length > 0)
                                                {
                                                    if (string.Equals(seenAddress, firstWord, StringComparison.OrdinalIgnoreCase))
                                                    {
                                                        MailExistCheck = true;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (!MailExistCheck)
                                            {
                                                seenAddresses.Add(address);
                                                sMailAddress = sMailAddress + address + sSeperator;
                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                    catch
                    {
                    }
                    #endregion
                }
            }
            catch
            {

            }
            // Also reached when the outer catch swallows an exception. In that case, whatever was
            // gathered before the failure is returned.
            return sMailAddress;
        }
        /// <summary>
        /// Builds a quoted, comma-separated line from the task's subject, start date, due date and
        /// body. It then empties the result and runs the address search over that composed line, so
        /// the method returns only the new addresses found in those four fields, joined by the
        /// separator, and not the CSV text itself.
        /// </summary>
        private string FormatTaskAsCsvLine(Aspose.Email.Mapi.MapiTask task)
        {
            // This first holds the composed line. It is moved into sBody and cleared before the
            // address scan begins.
            string sMailAddress = string.Empty;
            string sSeperator;

            try
            {
                string sBody;
                DateTime dtConverted;
                char cQuote, cComma;
                try
                {

                    // Quote and comma characters used to build each field as "value",. A field
                    // whose read fails is written as "", so the line keeps four fields either way.
                    cQuote = '"';
                    cComma = ',';
                    try
                    {
                        // A null Subject concatenates as empty text and does not throw, so this
                        // yields "" for a missing subject.
                        sMailAddress = sMailAddress + cQuote + task.Subject + cQuote + cComma; ;
                    }
                    catch
                    {
                        sMailAddress = sMailAddress + cQuote + cQuote + cComma;
                    }
                    #region start date
                    try
                    {
                        // The start date's default string form is compared with a resource string.
                        // On a match a fixed resource text is written in place of the date;
                        // otherwise the date itself is written.
                        if (task.StartDate.ToString() == StringResources.GetString(33490))
                            sMailAddress = sMailAddress + cQuote + StringResources.GetString(33529) + cQuote + cComma;
                        else
                        {
                            dtConverted = task.StartDate;
                            // The DateTime is turned into text by concatenation, which uses the
                            // current culture's default format.
                            sMailAddress = sMailAddress + cQuote + dtConverted + cQuote + cComma;
                        }
                    }
                    catch
                    {
                        sMailAddress = sMailAddress + cQuote + cQuote + cComma;
                    }
                    #endregion
                    #region due date
                    try
                    {
                        // Unlike the start date, the due date has no special case and is always
                        // written as the formatted DateTime.
                        dtConverted = task.DueDate;
                        sMailAddress = sMailAddress + cQuote + dtConverted + cQuote + cComma;
                    }
                    catch
                    {
                        sMailAddress = sMailAddress + cQuote + cQuote + cComma;
                    }
                    #endregion
                    #region body
                    try
                    {
                        sBody = task.Body;
                        // A null Body throws here, and the catch writes an empty quoted field in
                        // its place.
                        sBody = sBody.Replace(StringResources.GetString(33478), "");
                        // Remove(32500) keeps the first 32500 characters, so a body of 40000
                        // characters adds only 32500 to the line and any addresses past that point
                        // are never found.
                        if (sBody.Length > 32500) sBody = sBody.Remove(32500);
                        sMailAddress = sMailAddress + cQuote + sBody + cQuote + cComma;
                    }
                    catch
                    {
                        sMailAddress = sMailAddress + cQuote + cQuote + cComma;
                    }
                    #endregion
                }
                catch
                {

                }

                // Second phase. The composed line is scanned for addresses with the same
                // acceptance, trimming and seenAddresses checks used for messages.
                try
                {
                    // The separator is only read here, so it is assigned just before the loop that
                    // uses it.
                    sSeperator = StringResources.GetString(41734);
                    sBody = sMailAddress;
                    sMailAddress = string.Empty;
                    // The quotes and commas added above stay in the scanned text. Any effect they
                    // have depends only on the resource-defined pattern.
                    sBody = sBody.Replace(StringResources.GetString(33478), "");
                    try
                    {
                        // All four fields are searched together. An address that appears in both
                        // the subject and the body is returned once, because ExtractEmails drops
                        // exact repeats and seenAddresses drops the rest.
                        List<String> emails = ExtractEmails(sBody);
                        for (int x = 0; x < emails.Count; x++)
                        {
                            try
                            {
                                string address = emails[x];
                                address = address.Replace(StringResources.GetString(33478), "");
                                if (address.Length > 0 && !address.EndsWith(StringResources.GetString(41739), StringComparison.OrdinalIgnoreCase) && !address.EndsWith(StringResources.GetString(41748), StringComparison.OrdinalIgnoreCase) && !address.EndsWith(StringResources.GetString(41757), StringComparison.OrdinalIgnoreCase) && !address.EndsWith(StringResources.GetString(41766), StringComparison.OrdinalIgnoreCase))
                                {
                                    string firstWord = string.Empty;
                                    int spacePos = address.IndexOf(' ');
                                    if (spacePos != -1)
                                    {
                                        firstWord = address.Substring(0, spacePos);
                                        string wrappedFirstWord = StringResources.GetString(41777) + firstWord + StringResources.GetString(33484);
                                        if (address.IndexOf(wrappedFirstWord, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            address = address.Replace(wrappedFirstWord, "");
                                        }
                                    }
                                    // This duplicate check reads and extends the same list as
                                    // CollectMessageAddresses, so an address first seen in a
                                    // message is not returned again from a task, and the reverse.
                                    bool MailExistCheck = false;
                                    for (int ii = 0; ii < seenAddresses.Count; ii++)
                                    {
                                        string seenAddress = seenAddresses[ii];
                                        if (string.Equals(seenAddress, address, StringComparison.OrdinalIgnoreCase))
                                        {
                                            MailExistCheck = true;
                                            break;
                                        }
                                        if (firstWord.Length > 0)
                                        {
                                            if (string.Equals(seenAddress, firstWord, StringComparison.OrdinalIgnoreCase))
                                            {
                                                MailExistCheck = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (!MailExistCheck)
                                    {
                                        seenAddresses.Add(address);
                                        // Each new address is followed by the separator, which
                                        // matches the result format of CollectMessageAddresses.
                                        sMailAddress = sMailAddress + address + sSeperator;
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                    catch
                    {

                    }
                }
                catch
                {

                }
            }
            catch
            {

            }
            // This is an empty string when the task fields yield no unseen address or when the
            // scan throws before any address is added.
            return sMailAddress;
        }
    }
}
