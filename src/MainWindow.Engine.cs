/*
 * The per-message engine behind every converter. ReadFolderStructure handles one folder of a
 * source storage and then calls itself for each subfolder, so one call from a converter walks a
 * whole file. A folder's items are read only when its tree path (the Tag that AddStorageFolderNodes
 * gave its node: file path, backslash, root name, and a backslash before each folder below the
 * root) is among the paths checked in the tree (ListSelectedPath); its subfolders are always
 * walked, since a child can be checked under an unchecked parent. Each item passes the message
 * filters first (when the filter box is checked) and is then written the way the calling
 * converter's mode asks for:
 *   0            into the output storage (currentStorage), folders mirrored, split by size;
 *   3            mail as an HTML page from the page template, contacts through the contact template;
 *   4, 12        mail appended to one mbox file per folder (12 in the mail client's profile layout);
 *   10           mail as a document of the new Notes database;
 *   11, 24       mail uploaded into the Exchange folder;
 *   17, 23       one CSV line per item in one file per folder (23's file is wrapped up afterwards);
 *   18, 19       contacts (18), appointments and tasks (19) in their own form, one file per folder;
 *   21           mail uploaded to the IMAP folder through whichever client was passed;
 *   26           the addresses found in mail and tasks, one file per folder;
 *   all others   each mail item as its own message file, named by BuildOutputFileName (22 also
 *                lists each folder and file in the package's index).
 * A folder's target travels down the walk in the parameters: the output folder of the storage
 * (mode 0 finds it again by path, since a split replaces the storage), the folder's output path
 * for the file modes, the IMAP folder name for mode 21, the Exchange folder for 11 and 24.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Imap;
using Resources;

namespace WelneLix
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// strDestination is this folder's output path (the converter's output folder for the
        /// root) or, for mode 21, its IMAP folder name; strCurrentFolder is the folder's path below
        /// the root, "" for the root itself. A stop request ends the walk and sets
        /// walkStopped; an item that fails is logged and sets itemsSkipped.
        /// </summary>
        private void ReadFolderStructure(int mode, FolderInfo folderInfo, PersonalStorage pst, FolderInfo targetFolder, string strDestination,
            string strSourceFile, string strCurrentFolder, ExchangeFolderInfo exchangeFolder, ImapClient imapClient, Chilkat.Imap chilkatClient,
            MailBee.ImapMail.Imap mailBeeClient)
        {
            bool isRoot = strCurrentFolder.Length == 0;
            bool isFileMode = mode != 0 && mode != 10 && mode != 11 && mode != 21 && mode != 24;
            string strRootName = pst.RootFolder.DisplayName.Length > 0 ? pst.RootFolder.DisplayName : StringResources.GetString(41782);
            string strTreePath = strSourceFile + '\\' + strRootName;
            if (!isRoot)
                strTreePath = strTreePath + '\\' + strCurrentFolder;

            // The output storage's folder for this source is found again by path from the folder
            // that the converter made (or that a split made since), adding what is missing.
            if (mode == 0)
            {
                if (isRoot)
                    currentFolderInfo = targetFolder;
                targetFolder = currentFolderInfo;
                if (!isRoot)
                {
                    foreach (string strName in strCurrentFolder.Split('\\'))
                        targetFolder = targetFolder.GetSubFolder(strName) ?? targetFolder.AddSubFolder(strName, folderInfo.ContainerClass);
                }
            }
            else if (isFileMode && mode != 12 && !isRoot)
            {
                Directory.CreateDirectory(strDestination);
                if (mode == 22)
                    PackageIndex.WriteOPIM(strDestination, OPIMType.Directory);
            }

            if (ListSelectedPath.Contains(strTreePath))
            {
                ShowCurrentPath(strTreePath);
                foreach (MessageInfo messageInfo in folderInfo.GetContents())
                {
                    // A stop request that arrives inside a file ends the walk; the converter then
                    // cleans up and starts again, and the new start ends at once on the request.
                    if (stopRequested)
                    {
                        walkStopped = true;
                        return;
                    }
                    try
                    {
                        MapiMessage mapiMessage = pst.ExtractMessage(messageInfo);
                        if (filterCheckBox.Checked && !MatchesFilter(mapiMessage, mapiMessage.SenderEmailAddress, mapiMessage.DeliveryTime))
                            continue;
                        IMapiMessageItem item = mapiMessage.ToMapiMessageItem();
                        bool isMail = item == mapiMessage;
                        MailMessage mailMessage = mapiMessage.ToMailMessage();
                        string strFile;
                        switch (mode)
                        {
                            case 0:
                                // Duplicates (same folder, class, subject, time and sender) are
                                // kept out; the list is emptied per file when each source keeps
                                // its own folder.
                                CheckPstSize(ref targetFolder, strTreePath, strCurrentFolder, folderInfo);
                                string strKey = strCurrentFolder + '\n' + mapiMessage.MessageClass + '\n' + mapiMessage.Subject + '\n'
                                    + mapiMessage.DeliveryTime.Ticks + '\n' + mapiMessage.SenderEmailAddress;
                                if (!convertedItems.Add(strKey))
                                    continue;
                                targetFolder.AddMessage(mapiMessage);
                                break;
                            case 3:
                                if (item is MapiContact)
                                {
                                    // The contact writer counts the contacts it writes itself.
                                    ExportContactToFile((MapiContact)item, strDestination + ".html");
                                    continue;
                                }
                                if (!isMail)
                                    continue;
                                strFile = UniqueFileName(strDestination, BuildOutputFileName(mapiMessage, mailMessage, processedCount), ".html");
                                ExportMessageToHtml(mailMessage, mapiMessage, strFile, strDestination);
                                break;
                            case 4:
                            case 12:
                                // mboxrd: a "From " line opens each message, and a body line that
                                // starts with "From " (after any '>') gets one more '>'.
                                if (!isMail)
                                    continue;
                                strFile = mode == 4 ? strDestination + ".mbox" : isRoot ? currentOutputPath : strDestination;
                                string strMbox = "From " + (mapiMessage.SenderEmailAddress.Length > 0 ? mapiMessage.SenderEmailAddress : "MAILER-DAEMON") + " "
                                    + mapiMessage.DeliveryTime.ToUniversalTime().ToString("ddd MMM dd HH:mm:ss yyyy", CultureInfo.InvariantCulture) + "\n"
                                    + Regex.Replace(MessageSource(mapiMessage), "^(>*From )", ">$1", RegexOptions.Multiline) + "\n";
                                File.AppendAllText(strFile, strMbox, Encoding.GetEncoding(28591));
                                break;
                            case 10:
                                if (!isMail)
                                    continue;
                                Domino.NotesDocument document = newMailDatabase.CreateDocument();
                                document.ReplaceItemValue("Form", "Memo");
                                document.ReplaceItemValue("Subject", mapiMessage.Subject);
                                document.ReplaceItemValue("From", mailMessage.From.ToString());
                                document.ReplaceItemValue("SendTo", mailMessage.To.ToString());
                                document.ReplaceItemValue("PostedDate", mapiMessage.DeliveryTime);
                                document.ReplaceItemValue("Body", mapiMessage.Body);
                                document.Save(true, false);
                                if (!isRoot)
                                    document.PutInFolder(strCurrentFolder);
                                break;
                            case 11:
                            case 24:
                                if (!isMail)
                                    continue;
                                Client.AppendMessage(exchangeFolder.Uri, mailMessage);
                                break;
                            case 17:
                            case 23:
                                string strLine = item is MapiContact ? BuildContactLine((MapiContact)item)
                                    : item is MapiCalendar ? BuildCalendarLine((MapiCalendar)item)
                                    : item is MapiTask ? BuildTaskLine((MapiTask)item)
                                    : BuildMessageLine(mapiMessage, mapiMessage.MessageClass, MessageSource(mapiMessage));
                                File.AppendAllText(strDestination + ".csv", strLine + Environment.NewLine);
                                break;
                            case 18:
                            case 19:
                                if (mode == 18 ? !(item is MapiContact) : !(item is MapiCalendar || item is MapiTask))
                                    continue;
                                using (FileStream stream = new FileStream(strDestination + (mode == 18 ? ".vcf" : ".ics"), FileMode.Append))
                                    mapiMessage.Save(stream);
                                break;
                            case 21:
                                if (!isMail)
                                    continue;
                                // The Chilkat client never gets here: its unlock refuses
                                // before the job starts.
                                if (imapClient != null)
                                    imapClient.AppendMessage(strDestination, mailMessage);
                                else
                                {
                                    MailBee.Mime.MailMessage mailBeeMessage = new MailBee.Mime.MailMessage();
                                    mailBeeMessage.LoadMessage(Encoding.GetEncoding(28591).GetBytes(MessageSource(mapiMessage)));
                                    mailBeeClient.UploadMessage(mailBeeMessage, strDestination);
                                }
                                break;
                            case 26:
                                string strAddresses = item is MapiTask ? FormatTaskAsCsvLine((MapiTask)item)
                                    : isMail ? CollectMessageAddresses(mapiMessage, mailMessage, strSourceFile) : null;
                                if (strAddresses == null)
                                    continue;
                                File.AppendAllText(strDestination + ".csv", strAddresses);
                                break;
                            default:
                                if (!isMail)
                                    continue;
                                strFile = UniqueFileName(strDestination, BuildOutputFileName(mapiMessage, mailMessage, processedCount), ".eml");
                                mailMessage.Save(strFile);
                                if (mode == 22)
                                    PackageIndex.WriteOPIM(strFile, OPIMType.Text);
                                break;
                        }
                        processedCount++;
                    }
                    catch (Exception ex)
                    {
                        itemsSkipped = true;
                        AppendLogLine(strTreePath + " " + ex.Message);
                    }
                }
            }

            // Each subfolder gets its target from this one's before the walk goes down into it.
            foreach (FolderInfo subFolder in folderInfo.GetSubFolders())
            {
                if (stopRequested)
                {
                    walkStopped = true;
                    return;
                }
                string strName = subFolder.DisplayName.Length > 0 ? subFolder.DisplayName : StringResources.GetString(41782);
                string strSubFolder = isRoot ? strName : strCurrentFolder + '\\' + strName;
                string strSubDestination = strDestination + StringResources.GetString(5528) + strName;
                ExchangeFolderInfo subExchangeFolder = exchangeFolder;
                try
                {
                    if (mode == 12 && !isRoot)
                    {
                        // The mail client keeps a folder's subfolders in a directory named like
                        // its mbox file plus a suffix.
                        Directory.CreateDirectory(strDestination + StringResources.GetString(5574));
                        strSubDestination = strDestination + StringResources.GetString(5574) + StringResources.GetString(5528) + strName;
                    }
                    else if (mode == 21)
                    {
                        strSubDestination = strDestination.Length == 0 ? strName
                            : strDestination + (imapSeparator != "" ? imapSeparator : StringResources.GetString(23818)) + strName;
                        if (imapClient != null)
                        {
                            if (!imapClient.ExistFolder(strSubDestination))
                                imapClient.CreateFolder(strSubDestination);
                        }
                        else if (chilkatClient != null)
                            chilkatClient.CreateMailbox(strSubDestination);
                        else if (mailBeeClient.DownloadFolders(false, null, strSubDestination).Count == 0)
                            mailBeeClient.CreateFolder(strSubDestination);
                    }
                    else if (mode == 11 || mode == 24)
                        EnsureExchangeFolders(mode, impersonatedMailbox, ref subExchangeFolder, strSubFolder, subFolder, strName, false, false, false, false, false, false);
                }
                catch (Exception ex)
                {
                    AppendLogLine(strTreePath + '\\' + strName + " " + ex.Message);
                }
                ReadFolderStructure(mode, subFolder, pst, null, strSubDestination, strSourceFile, strSubFolder, subExchangeFolder, imapClient, chilkatClient, mailBeeClient);
                if (walkStopped)
                    return;
            }

            // At the end of a file the bar moves on by one file, labelled with that file.
            if (isRoot)
            {
                progressFileName = strSourceFile;
                ShowStatusMessage(srcPstFiles.IndexOf(strSourceFile) + 1);
            }
        }

        /// <summary>
        /// The path for a new item file in a folder's output path; a name taken already gets the
        /// item count appended.
        /// </summary>
        private string UniqueFileName(string strFolder, string strName, string strExtension)
        {
            string strFile = strFolder + StringResources.GetString(5528) + strName + strExtension;
            if (File.Exists(strFile))
                strFile = strFolder + StringResources.GetString(5528) + strName + StringResources.GetString(15485) + processedCount + strExtension;
            return strFile;
        }

        /// <summary>
        /// The item as its file holds it (the MIME text of a mail message), one character per
        /// byte, so it can be written back byte for byte.
        /// </summary>
        private string MessageSource(MapiMessage mapiMessage)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                mapiMessage.Save(stream);
                return Encoding.GetEncoding(28591).GetString(stream.ToArray());
            }
        }
    }
}
