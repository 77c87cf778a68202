/*
 * Fills an HTML template with one message's contents and writes the result to a file.
 * ExportMessageToHtml copies the template to fileName, reads it into one string, then runs a fixed
 * series of steps, each in its own try block: attachment markup, body text, CC, From, To, subject,
 * three date lines, and an extra HTML body placeholder. Each step finds a marker in the string
 * with IndexOf, removes or inserts around it, and passes the changed string to the next step. A
 * step whose marker is missing throws inside its own try and is skipped, so later steps still run.
 * IsPathInsideFolder guards every attachment write. The finished string is written back over
 * fileName as UTF-8.
 */
using System;
using System.IO;
using Aspose.Email;
using Aspose.Email.Mapi;
using Resources;

namespace WelneLix
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Takes msg for the attachments and the address lists, and mapiMsg for the body, subject,
        /// delivery time and inline attachments. strDestinationAttachmentFilePath is the folder
        /// that receives a MergeWizard subfolder holding the saved files.
        /// </summary>
        void ExportMessageToHtml(Aspose.Email.MailMessage msg, Aspose.Email.Mapi.MapiMessage mapiMsg, string fileName, string strDestinationAttachmentFilePath)
        {
            try
            {
                // The template is read from a fixed relative location under the installation path
                // kept on the form.
                string strInsertMailBodyForMergeAndEmbedImageFilePath = strInstallationPath + "\\" + @"MergeWizard\Resources\InsertMailBodyForMergeAndEmbedImage.txt";

                // Overwrites any existing fileName, so every run starts from a fresh template
                // rather than from an earlier export.
                System.IO.File.Copy(strInsertMailBodyForMergeAndEmbedImageFilePath, fileName, true);

                byte[] byteData = System.IO.File.ReadAllBytes(fileName);

                string strFileContent = System.Text.Encoding.UTF8.GetString(byteData);

                // The resource string placed on both sides of every field value written below.
                string strFieldQuote = StringResources.GetString(33478);

                /// Embed attached images
                try
                {
                    // Collects the whole attachment block. It stays empty when neither message has
                    // attachments, and in that case nothing is inserted at the end of this
                    // section.
                    string strSearchEmbedImages = string.Empty;

                    string strAttachmentPath = strDestinationAttachmentFilePath + "\\" + @"MergeWizard";

                    // The folder is created and the opening tag written only when at least one
                    // message has attachments, which matches the test at the end of this section.
                    if ((msg.Attachments.Count > 0 || mapiMsg.Attachments.Count > 0))
                    {
                        if (!System.IO.Directory.Exists(strAttachmentPath))
                        {
                            System.IO.Directory.CreateDirectory(strAttachmentPath);
                        }

                        try
                        {
                            string strOpenImgs = "<CENTER>";

                            strSearchEmbedImages = strOpenImgs + '\n';
                        }
                        catch { }
                    }

                    /// Embed the images
                    foreach (MapiAttachment ma in mapiMsg.Attachments)
                    {
                        // Only inline attachments whose display name appears in the HTML body are
                        // saved and described here. The others are handled only if they also
                        // appear in msg.Attachments.
                        if (mapiMsg.BodyHtml.Contains(ma.DisplayName))
                        {
                            try
                            {
                                string strContentID = string.Empty;

                                try
                                {
                                    // The non-W Content-ID property is preferred. Any failure
                                    // reading it leaves strContentID empty, and the attachment is
                                    // still exported.
                                    if (ma.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID) || ma.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID_W))
                                    {
                                        strContentID = ma.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID) ? ma.Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID].GetString() : ma.Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID_W].GetString();
                                    }
                                }
                                catch { }

                                // Name fallback order is LongFileName, then DisplayName, then
                                // FileName.
                                string fname = string.Empty;
                                if (ma.LongFileName != null)
                                    fname = ma.LongFileName;
                                else if (ma.DisplayName != null)
                                    fname = ma.DisplayName;
                                else if (ma.FileName != null)
                                    fname = ma.FileName;
                                string attachmentSaveFile = strAttachmentPath + "\\" + fname;
                                // Skips any attachment whose resolved save path falls outside the
                                // MergeWizard folder, for example a name with ".." segments. No
                                // file is written for it and it gets no markup.
                                if (!IsPathInsideFolder(attachmentSaveFile, strAttachmentPath))
                                    continue;
                                ma.Save(attachmentSaveFile);
                                // The description is built only when the file really exists after
                                // Save, so the byte count below comes from the saved file.
                                if (System.IO.File.Exists(attachmentSaveFile))
                                {
                                    long attachmentbyteCount = new FileInfo(attachmentSaveFile).Length;

                                    string strEmbedImageCODE = StringResources.GetString(36271) + '\n';

                                    string attachmentFileType = string.Empty;
                                    // If no Extension is set, the type is the text after the last
                                    // dot of the name: "photo.large.png" gives "png", and a name
                                    // with no dot gives an empty type.
                                    if (ma.Extension != null)
                                    {
                                        attachmentFileType = ma.Extension;
                                    }
                                    else
                                    {
                                        int index = fname.LastIndexOf(".");//get the last index of . to get the file extention
                                        if (index != -1)
                                        {
                                            attachmentFileType = fname.Substring(index + 1);
                                        }
                                    }

                                    strEmbedImageCODE = strEmbedImageCODE + StringResources.GetString(36350) + strFieldQuote + attachmentFileType + strFieldQuote + '\n';
                                    // The byte count is formatted with the pattern held in
                                    // resource 36411.
                                    strEmbedImageCODE = strEmbedImageCODE + "byte length of image or file: " + strFieldQuote + attachmentbyteCount.ToString(StringResources.GetString(36411)) + strFieldQuote + '\n';

                                    // The Content-ID line appears only for inline attachments that
                                    // have one. The msg loop below never writes it.
                                    if (strContentID.Length > 0)
                                    {
                                        strEmbedImageCODE = strEmbedImageCODE + "Content-ID: " + strFieldQuote + strContentID + strFieldQuote + '\n';
                                    }

                                    strEmbedImageCODE = strEmbedImageCODE + "Content-MediaType: " + strFieldQuote + ma.MimeTag.ToString() + strFieldQuote + '\n';
                                    strEmbedImageCODE = strEmbedImageCODE + "Image or file name: " + strFieldQuote + fname + strFieldQuote + '\n';

                                    string filePath = string.Empty;
                                    string destinationAttachmentFilePath = attachmentSaveFile;

                                    // Cuts the output box's text plus one separator from the front
                                    // to get a relative path. With the box set to C:\Out and a
                                    // file at C:\Out\MergeWizard\a.png, the result is
                                    // MergeWizard\a.png. If the save path is shorter than that
                                    // prefix, Remove throws, and this attachment's markup is
                                    // dropped even though its file was saved.
                                    filePath = destinationAttachmentFilePath.Remove(0, outputPathBox.Text.Length + 1);
                                    filePath = filePath.Replace("\\", @"\");

                                    // Every entry ends with its own closing tags, and the block as
                                    // a whole is closed again after both loops.
                                    strEmbedImageCODE = strEmbedImageCODE + "Image or file path: " + strFieldQuote + filePath + strFieldQuote + "</IMG>" + "</P>" + "</CENTER>";

                                    strSearchEmbedImages = strSearchEmbedImages + strEmbedImageCODE;
                                }
                            }
                            catch { }
                        }
                    }

                    /// Embed the attachments
                    foreach (Attachment attachment in msg.Attachments)
                    {
                        try
                        {
                            // Every attachment of msg is saved and described, with no check
                            // against the body. The path check below works the same way as in the
                            // inline loop.
                            string attachmentSaveFile = strAttachmentPath + "\\" + attachment.Name;
                            if (!IsPathInsideFolder(attachmentSaveFile, strAttachmentPath))
                                continue;
                            attachment.Save(attachmentSaveFile);
                            if (System.IO.File.Exists(attachmentSaveFile))
                            {
                                long attachmentbyteCount = new FileInfo(attachmentSaveFile).Length;

                                string strEmbedImageCODE = StringResources.GetString(36271) + '\n';

                                string attachmentFileType = string.Empty;

                                // The type comes only from the name here, taking the text after
                                // the last dot, or nothing when there is no dot.
                                int index = attachment.Name.LastIndexOf(".");//get the last index of . to get the file extention

                                if (index != -1)
                                {
                                    attachmentFileType = attachment.Name.Substring(index + 1);
                                }

                                strEmbedImageCODE = strEmbedImageCODE + StringResources.GetString(36350) + strFieldQuote + attachmentFileType + strFieldQuote + '\n';
                                strEmbedImageCODE = strEmbedImageCODE + "byte length of image or file: " + strFieldQuote + attachmentbyteCount.ToString(StringResources.GetString(36411)) + strFieldQuote + '\n';

                                // The media type comes from the attachment's ContentType here, not
                                // from a MIME tag.
                                strEmbedImageCODE = strEmbedImageCODE + "Content-MediaType: " + strFieldQuote + attachment.ContentType.MediaType.ToString() + strFieldQuote + '\n';
                                strEmbedImageCODE = strEmbedImageCODE + "Image or file name: " + strFieldQuote + attachment.Name + strFieldQuote + '\n';

                                string filePath = string.Empty;

                                string destinationAttachmentFilePath = attachmentSaveFile;

                                filePath = destinationAttachmentFilePath.Remove(0, outputPathBox.Text.Length + 1);
                                filePath = filePath.Replace("\\", @"\");

                                strEmbedImageCODE = strEmbedImageCODE + "Image or file path: " + strFieldQuote + filePath + strFieldQuote + "</IMG>" + "</P>" + "</CENTER>";

                                strSearchEmbedImages = strSearchEmbedImages + strEmbedImageCODE;
                            }
                        }
                        catch { }
                    }
                    // Appends the closing tag to the block opened above and places the whole block
                    // just before the plain-text body tag. The body step then finds that tag after
                    // the block, so the block is not removed with it.
                    if (((msg.Attachments.Count > 0) || (mapiMsg.Attachments.Count > 0)))
                    {
                        strSearchEmbedImages = strSearchEmbedImages + "</CENTER>";

                        string strBodyTextTag = "<pre id=\"body-text-show\" class=\"body-text-show\">";

                        int intBodyStartIndex = strFileContent.IndexOf(strBodyTextTag, 0);

                        // If the tag is absent, IndexOf gives -1 and Insert throws. The outer
                        // catch then leaves the content without the block, although the attachment
                        // files stay on disk.
                        strFileContent = strFileContent.Insert(intBodyStartIndex, strSearchEmbedImages);
                    }
                }
                catch { }

                /// Insert the body text
                #region body text
                try
                {
                    string strBodyCSearchStart = string.Empty;
                    string strBodyCSearchEnd = string.Empty;

                    // Chooses which pre element of the template gets the body: a separate one for
                    // HTML bodies, the id-tagged one otherwise.
                    if (mapiMsg.BodyType == Aspose.Email.Mapi.BodyContentType.Html)
                    {
                        strBodyCSearchStart = "<pre class=\"body-text-show-html-clean\">";
                        strBodyCSearchEnd = "</pre>";
                    }
                    else
                    {
                        strBodyCSearchStart = "<pre id=\"body-text-show\" class=\"body-text-show\">";
                        strBodyCSearchEnd = "</pre>";
                    }

                    int intbodyStartIndex = 0;
                    int intbodyEndIndex = 0;

                    intbodyStartIndex = strFileContent.IndexOf(strBodyCSearchStart, 0);
                    // The end search starts at the opening tag, so it matches the first closing
                    // pre after it and not an earlier one.
                    intbodyEndIndex = strFileContent.IndexOf(strBodyCSearchEnd, intbodyStartIndex);
                    intbodyEndIndex += strBodyCSearchEnd.Length;

                    // Removes the opening tag, the old contents and the closing tag together. The
                    // same span is rebuilt below at the same index.
                    strFileContent = strFileContent.Remove(intbodyStartIndex, intbodyEndIndex - intbodyStartIndex);

                    string strWriteBody = string.Empty;

                    string strBodyMesg = string.Empty;

                    if (mapiMsg.BodyType == Aspose.Email.Mapi.BodyContentType.Html)
                        strBodyMesg = mapiMsg.BodyHtml;
                    else
                        strBodyMesg = mapiMsg.Body;

                    // Rewrites every angle bracket so the body's own markup is kept as text. The
                    // order matters: the second replacement adds a "<" inside "</XXXmlclass>",
                    // which running "<" second would rewrite again. For example, "<b>" becomes
                    // "<!XXXmlclass= b</XXXmlclass>".
                    strBodyMesg = strBodyMesg.Replace("<", "<!XXXmlclass= ");
                    strBodyMesg = strBodyMesg.Replace(">", "</XXXmlclass>");

                    // The opening tag is followed by a newline before the body.
                    strWriteBody = strBodyCSearchStart + '\n' + strBodyMesg + strBodyCSearchEnd;

                    strFileContent = strFileContent.Insert(intbodyStartIndex, strWriteBody);
                }
                catch { }
                #endregion

                /// Insert the CC names and emails
                try
                {

                    string strInsertCcNames = string.Empty;

                    // The line breaks before and after the CC spans are added only when there is
                    // at least one CC address. An empty CC list inserts nothing.
                    if (msg.CC.Count > 0)
                    {
                        strInsertCcNames = "<BR/><BR/>";
                    }

                    for (int ccList = 0; ccList < msg.CC.Count; ccList++)
                    {
                        // Names and addresses are HTML-encoded so that characters such as < or &
                        // in them become entities.
                        string strCcName = System.Net.WebUtility.HtmlEncode(msg.CC[ccList].User);
                        string strCcEmail = System.Net.WebUtility.HtmlEncode(msg.CC[ccList].Address);

                        strInsertCcNames = strInsertCcNames + @"<span class=""mailbox-ToEmail"">";
                        // Each recipient span holds resource 35428 with the quoted address, then
                        // resource 37036 with the quoted name.
                        strInsertCcNames = strInsertCcNames + StringResources.GetString(35428) + strFieldQuote + strCcEmail + strFieldQuote + '\n';
                        strInsertCcNames = strInsertCcNames + StringResources.GetString(37036) + strFieldQuote + strCcName + strFieldQuote + '\n';
                        strInsertCcNames = strInsertCcNames + @"</span>";
                    }

                    if (msg.CC.Count > 0)
                    {
                        strInsertCcNames = strInsertCcNames + "<BR/><BR/><BR/>";
                    }
                
                    if (msg.CC.Count > 0 && strInsertCcNames.Length > 0)
                    {
                        // The CC block goes just before the To marker. The To step below removes
                        // from that marker onward, so the CC block placed in front of it survives.
                        string strFindToNames = StringResources.GetString(37241);
                        int intstartIndex = strFileContent.IndexOf(strFindToNames, 0);
                        strFileContent = strFileContent.Insert(intstartIndex, strInsertCcNames);
                    }
                }
                catch { }

                /// Insert the From names and emails
                try
                {
                    // Removes everything from the From heading through the first "</dd>" after it.
                    // The rebuilt text starts with resource 37412 instead of the heading string,
                    // and it ends with the same "</dd>".
                    string strFromNameSearchStart = "<dt class=\"mailbox-From\">From:</dt>";
                    string strFromNameSearchEnd = "</dd>";
                    int intStartIndex = 0;
                    int intEndIndex = 0;

                    intStartIndex = strFileContent.IndexOf(strFromNameSearchStart, 0);
                    intEndIndex = strFileContent.IndexOf(strFromNameSearchEnd, intStartIndex);
                    intEndIndex += strFromNameSearchEnd.Length;

                    strFileContent = strFileContent.Remove(intStartIndex, intEndIndex - intStartIndex);

                    string strInsertFromNames = StringResources.GetString(37412);

                    // One span per sender. An empty From list leaves only the resource prefix and
                    // the closing tag.
                    for (int fromList = 0; fromList < msg.From.Count; fromList++)
                    {
                        string strFromName = System.Net.WebUtility.HtmlEncode(msg.From[fromList].User);
                        string strFromEmail = System.Net.WebUtility.HtmlEncode(msg.From[fromList].Address);

                        strInsertFromNames = strInsertFromNames + @"<span class=""mailbox-ToEmail"">";
                        strInsertFromNames = strInsertFromNames + StringResources.GetString(35428) + strFieldQuote + strFromEmail + strFieldQuote + '\n';
                        strInsertFromNames = strInsertFromNames + StringResources.GetString(37036) + strFieldQuote + strFromName + strFieldQuote + '\n';
                        strInsertFromNames = strInsertFromNames + @"</span>";
                    }

                    strInsertFromNames = strInsertFromNames + strFromNameSearchEnd;

                    strFileContent = strFileContent.Insert(intStartIndex, strInsertFromNames);
                }
                catch { }

                /// Insert the To names and emails
                try
                {
                    // The marker here is a resource string, the same one the CC step used to place
                    // its block.
                    string strToNameSearchStart = StringResources.GetString(37241);
                    string strToNameSearchEnd = "</dd>";
                    int intStartIndex = 0;
                    int intEndIndex = 0;

                    intStartIndex = strFileContent.IndexOf(strToNameSearchStart, 0);
                    intEndIndex = strFileContent.IndexOf(strToNameSearchEnd, intStartIndex);
                    intEndIndex += strToNameSearchEnd.Length;

                    strFileContent = strFileContent.Remove(intStartIndex, intEndIndex - intStartIndex);

                    // Rebuilt the same way as From: resource 37570, one span per To address, then
                    // "</dd>".
                    string strInsertToNames = StringResources.GetString(37570);

                    for (int toList = 0; toList < msg.To.Count; toList++)
                    {
                        string strToName = System.Net.WebUtility.HtmlEncode(msg.To[toList].User);
                        string strToEmail = System.Net.WebUtility.HtmlEncode(msg.To[toList].Address);

                        strInsertToNames = strInsertToNames + @"<span class=""mailbox-ToEmail"">";
                        strInsertToNames = strInsertToNames + StringResources.GetString(35428) + strFieldQuote + strToEmail + strFieldQuote + '\n';
                        strInsertToNames = strInsertToNames + StringResources.GetString(37036) + strFieldQuote + strToName + strFieldQuote + '\n';
                        strInsertToNames = strInsertToNames + @"</span>";

                    }

                    strInsertToNames = strInsertToNames + strToNameSearchEnd;

                    strFileContent = strFileContent.Insert(intStartIndex, strInsertToNames);
                }
                catch { }

                /// Insert the Subject line
                try
                {
                    string strSubjectSearchStart = "<dt class=\"mailbox-Subject\">Subject:</dt>";
                    string strSubjectSearchEnd = "</dd>";
                    int intStartIndex = 0;
                    int intEndIndex = 0;

                    intStartIndex = strFileContent.IndexOf(strSubjectSearchStart, 0);
                    intEndIndex = strFileContent.IndexOf(strSubjectSearchEnd, intStartIndex);
                    intEndIndex += strSubjectSearchEnd.Length;

                    strFileContent = strFileContent.Remove(intStartIndex, intEndIndex - intStartIndex);

                    string strInsertSubjectName = string.Empty;

                    // The subject is HTML-encoded. The heading is written back, followed by a
                    // newline and the subject.
                    strInsertSubjectName = strSubjectSearchStart + '\n' + System.Net.WebUtility.HtmlEncode(mapiMsg.Subject) + strSubjectSearchEnd;

                    strFileContent = strFileContent.Insert(intStartIndex, strInsertSubjectName);
                }
                catch { }

                /// Insert the dates/times the message was sent, received and created.
                #region Insert the dates/times.
                try
                {
                    // Each of the three date entries is rebuilt separately from its own heading,
                    // so a template missing one heading loses only that entry.
                    string strSearchStart = "<dt class=\"mailbox-DateTimeSent\">Date:</dt>";
                    string strSearchEnd = "</dd>";
                    int intStartIndex = 0;
                    int intEndIndex = 0;

                    intStartIndex = strFileContent.IndexOf(strSearchStart, 0);
                    intEndIndex = strFileContent.IndexOf(strSearchEnd, intStartIndex);
                    intEndIndex += strSearchEnd.Length;

                    strFileContent = strFileContent.Remove(intStartIndex, intEndIndex - intStartIndex);

                    // Date and time parts are joined without zero padding, with two spaces between
                    // date and time, so a minute of 5 prints as 5, not 05.
                    string strDateTime = mapiMsg.DeliveryTime.Year.ToString() + "/" + mapiMsg.DeliveryTime.Month.ToString() + "/" + mapiMsg.DeliveryTime.Day.ToString() + "  " + mapiMsg.DeliveryTime.Hour.ToString() + ":" + mapiMsg.DeliveryTime.Minute.ToString() + ":" + mapiMsg.DeliveryTime.Second.ToString();

                    string strInsertName = string.Empty;

                    strInsertName = strSearchStart + '\n' + strDateTime + strSearchEnd;

                    strFileContent = strFileContent.Insert(intStartIndex, strInsertName);
                }
                catch { }

                try
                {
                    // The received entry is filled from DeliveryTime in the same format as the
                    // sent entry.
                    string strSearchStart = "<dt class=\"mailbox-DateTimeReceived\">Date:</dt>";
                    string strSearchEnd = "</dd>";
                    int intStartIndex = 0;
                    int intEndIndex = 0;

                    intStartIndex = strFileContent.IndexOf(strSearchStart, 0);
                    intEndIndex = strFileContent.IndexOf(strSearchEnd, intStartIndex);
                    intEndIndex += strSearchEnd.Length;

                    strFileContent = strFileContent.Remove(intStartIndex, intEndIndex - intStartIndex);

                    string strDateTime = mapiMsg.DeliveryTime.Year.ToString() + "/" + mapiMsg.DeliveryTime.Month.ToString() + "/" + mapiMsg.DeliveryTime.Day.ToString() + "  " + mapiMsg.DeliveryTime.Hour.ToString() + ":" + mapiMsg.DeliveryTime.Minute.ToString() + ":" + mapiMsg.DeliveryTime.Second.ToString();

                    string strInsertName = string.Empty;

                    strInsertName = strSearchStart + '\n' + strDateTime + strSearchEnd;

                    strFileContent = strFileContent.Insert(intStartIndex, strInsertName);
                }
                catch { }

                try
                {
                    // The created entry is also filled from DeliveryTime, in the same format.
                    string strSearchStart = "<dt class=\"mailbox-DateTimeCreated\">Date:</dt>";
                    string strSearchEnd = "</dd>";
                    int intStartIndex = 0;
                    int intEndIndex = 0;

                    intStartIndex = strFileContent.IndexOf(strSearchStart, 0);
                    intEndIndex = strFileContent.IndexOf(strSearchEnd, intStartIndex);
                    intEndIndex += strSearchEnd.Length;

                    strFileContent = strFileContent.Remove(intStartIndex, intEndIndex - intStartIndex);

                    string strDateTime = mapiMsg.DeliveryTime.Year.ToString() + "/" + mapiMsg.DeliveryTime.Month.ToString() + "/" + mapiMsg.DeliveryTime.Day.ToString() + "  " + mapiMsg.DeliveryTime.Hour.ToString() + ":" + mapiMsg.DeliveryTime.Minute.ToString() + ":" + mapiMsg.DeliveryTime.Second.ToString();

                    string strInsertName = string.Empty;

                    strInsertName = strSearchStart + '\n' + strDateTime + strSearchEnd;

                    strFileContent = strFileContent.Insert(intStartIndex, strInsertName);
                }
                catch { }
                #endregion

                // For HTML bodies only, a second pre element is cleared and filled with a fixed
                // label. The body itself went into the clean pre element earlier.
                if (mapiMsg.BodyType == Aspose.Email.Mapi.BodyContentType.Html)
                {
                    try
                    {
                        string strBodySearchStart = "<pre id=\"body-text-show-html\" class=\"body-text-show-html\">";
                        string strBodySearchEnd = "</pre>";

                        int intStartIndex = 0;
                        int intEndIndex = 0;

                        intStartIndex = strFileContent.IndexOf(strBodySearchStart, 0);
                        intEndIndex = strFileContent.IndexOf(strBodySearchEnd, intStartIndex);
                        intEndIndex += strBodySearchEnd.Length;

                        strFileContent = strFileContent.Remove(intStartIndex, intEndIndex - intStartIndex);

                        string strBodyText = string.Empty;

                        strBodyText = strBodySearchStart + "body text:" + strBodySearchEnd;

                        strFileContent = strFileContent.Insert(intStartIndex, strBodyText);
                    }
                    catch { }
                }

                // Replaces the copied template with the filled content. Encoding.GetBytes writes
                // no byte-order mark.
                System.IO.File.WriteAllBytes(fileName, System.Text.Encoding.UTF8.GetBytes(strFileContent));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Both paths are made absolute first, so "." and ".." segments are resolved before they
        /// are compared.
        /// </summary>
        private static bool IsPathInsideFolder(string filePath, string folderPath)
        {
            // Trims any trailing separators, then appends exactly one. That way
            // "C:\Out\MergeWizard" does not match "C:\Out\MergeWizardX\a.png", and the folder path
            // itself does not count as inside it.
            string folder = Path.GetFullPath(folderPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // The comparison ignores case, so "C:\OUT\MergeWizard\a.png" counts as inside
            // "C:\Out\MergeWizard".
            return Path.GetFullPath(filePath).StartsWith(folder, StringComparison.OrdinalIgnoreCase);
        }
    }
}
