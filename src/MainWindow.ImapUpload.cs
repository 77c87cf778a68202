/*
 * Uploads each file in srcPstFiles to an IMAP server. Each file is opened with Aspose
 * PersonalStorage, and its root folder goes to ReadFolderStructure along with a live connection
 * from one of three client libraries. The Chilkat checkbox selects Chilkat; otherwise imapLibrary
 * selects Aspose's ImapClient when it is 0 and MailBee for any other value. For every file the
 * method logs in, reads the server's hierarchy separator into the shared imapSeparator field, and
 * builds a target folder under the output path unless the no-target option is checked. It also
 * stores the connection in a form field before the walk. The stopRequested and walkStopped flags
 * end the loop, and a completed pass writes summary log lines, shows a result dialog and may open
 * a report file.
 */
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Clients.Pop3;
using Aspose.Email.Clients.Smtp;
using Aspose.Email.Storage.Mbox;
using Aspose.Email.Storage.Pst;
using MailBee.ImapMail;
using MailBee.Mime;
using MailBee.SmtpMail;
using Resources;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Identity.Client;

namespace WelneLix
{
    public partial class MainWindow : Form
    {
        #region MBOXTOIMAP
        /// <summary>
        /// Returns early with a dialog on most failures. Every early return calls ResetUi, except
        /// the two Chilkat unlock failures, which return right after their dialog.
        /// </summary>
        private void UploadToImap()
        {
            try
            {
                // The index only advances at the bottom of the loop body. Leaving early uses break
                // (stop or restart) or return (error), so no file is counted twice within one
                // pass.
                int i = 0;
                while (i < srcPstFiles.Count)
                {
                    try
                    {
                        // Logging the file name is best effort. A failure to build or append the
                        // line is swallowed so it cannot stop the upload of this file.
                        try
                        {
                            string s = StringResources.GetString(27014) + this.srcPstFiles[i];
                            AppendLogLine(s);
                        }
                        catch
                        {
                        }

                        // The Chilkat checkbox takes priority over imapLibrary. When it is
                        // checked, the Aspose/MailBee branch below is never entered for any file.
                        if (useChilkatCheckBox.Checked)
                        {
                            Chilkat.Imap imap = null;
                            bool success = false;

                            try
                            {
                                imap = new Chilkat.Imap();
                                // The unlock call and a thrown exception lead to the same dialog.
                                // Both return without calling ResetUi.
                                success = imap.UnlockComponent(StringResources.GetString(24613));
                            }
                            catch
                            {
                                MessageBoxButtons button = MessageBoxButtons.OK;
                                DialogResult result = MessageBox.Show(StringResources.GetString(24668), messageBoxTitle, button, MessageBoxIcon.Error);
                                return;
                            }

                            if (!success)
                            {
                                MessageBoxButtons button = MessageBoxButtons.OK;
                                DialogResult result = MessageBox.Show(StringResources.GetString(24668), messageBoxTitle, button, MessageBoxIcon.Error);
                                return;
                            }

                            // SSL is forced on for the Chilkat connection, and the port always
                            // comes from ServerPort.
                            imap.Ssl = true;
                            imap.Port = ServerPort;

                            bool connected = imap.Connect(this.Host);

                            // status starts as true so the check after this block can tell a
                            // failed connect from a failed login. If Connect fails, only the
                            // connected flag is false.
                            bool status = true;
                            if (connected == true)
                            {
                                status = imap.Login(this.UserName, this.Password);

                                if (status == true)
                                {
                                    try
                                    {
                                        // imapSeparator is a form field, so the value learned here
                                        // carries over to later files and to the other branches.
                                        // If the property throws, the earlier value stays.
                                        if (imap.SeparatorChar != null)
                                            imapSeparator = imap.SeparatorChar;
                                    }
                                    catch
                                    {
                                    }

                                    PersonalStorage personalStorage = null;

                                    // Checked only after login succeeds. Breaking here skips the
                                    // walk and falls through to the completion block, which
                                    // reports the stopped outcome.
                                    if (stopRequested)
                                        break;

                                    string sFolderName = string.Empty;
                                    // The folder name is the file name minus its last four
                                    // characters, for example "C:\\mail\\Inbox.pst" gives "Inbox".
                                    // A path without a backslash leaves the name empty. A file
                                    // name shorter than four characters makes Substring throw,
                                    // which the per-file catch turns into a dialog and ResetUi.
                                    int pos = this.srcPstFiles[i].LastIndexOf('\\');
                                    if (pos != -1)
                                    {
                                        sFolderName = this.srcPstFiles[i].Substring(pos + 1);
                                        sFolderName = sFolderName.Substring(0, sFolderName.Length - 4);
                                    }

                                    string IMAPfoldername = outputPathBox.Text;

                                    try
                                    {
                                        if (!noTargetFolderCheckBox.Checked)
                                        {
                                            // With OutputKind 36 no folder is created.
                                            // IMAPfoldername stays the raw output path text, and
                                            // status keeps the login result (true), so the walk
                                            // still runs.
                                            if (OutputKind != 36)
                                            {
                                                if (imapSeparator != "")
                                                {
                                                    // Only when the server separator equals resource
                                                    // 26863 are dots in the file-derived name replaced
                                                    // with underscores before the name is appended.
                                                    if (imapSeparator == StringResources.GetString(26863))
                                                    {
                                                        sFolderName = sFolderName.Replace('.', '_');
                                                    }
                                                    IMAPfoldername = IMAPfoldername + imapSeparator + sFolderName;
                                                }
                                                else
                                                {
                                                    // With no separator known from the server, resource
                                                    // 23818 is used as the joining text.
                                                    IMAPfoldername = IMAPfoldername + StringResources.GetString(23818) + sFolderName;
                                                }
                                                status = imap.CreateMailbox(IMAPfoldername);
                                                // Fallback when the nested mailbox cannot be
                                                // created. The code prefixes the output path with
                                                // resource 26739 and creates that mailbox. If that
                                                // succeeds, it writes the new path back to the
                                                // output box and sets FolderCreated, then creates
                                                // the child joined with resource 26863. Because the
                                                // box now holds the prefixed path, the next file
                                                // starts from it.
                                                if (status == false)
                                                {
                                                    IMAPfoldername = StringResources.GetString(26739) + outputPathBox.Text;
                                                    status = imap.CreateMailbox(IMAPfoldername);
                                                    if (status == true)
                                                    {
                                                        SetOutputPathText(IMAPfoldername);
                                                        FolderCreated = true;
                                                        if (FolderCreated == true)
                                                        {
                                                            sFolderName = sFolderName.Replace('.', '_');
                                                        }
                                                        IMAPfoldername = IMAPfoldername + StringResources.GetString(26863) + sFolderName;
                                                        status = imap.CreateMailbox(IMAPfoldername);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // The no-target case builds and creates the nested
                                            // mailbox the same way as the target case, but without
                                            // the OutputKind 36 exclusion.
                                            if (imapSeparator != "")
                                            {
                                                if (imapSeparator == StringResources.GetString(26863))
                                                {
                                                    sFolderName = sFolderName.Replace('.', '_');
                                                }
                                                IMAPfoldername = IMAPfoldername + imapSeparator + sFolderName;
                                            }
                                            else
                                            {
                                                IMAPfoldername = IMAPfoldername + StringResources.GetString(23818) + sFolderName;
                                            }
                                            status = imap.CreateMailbox(IMAPfoldername);
                                            if (status == false)
                                            {
                                                IMAPfoldername = StringResources.GetString(26739) + outputPathBox.Text;
                                                status = imap.CreateMailbox(IMAPfoldername);
                                                if (status == true)
                                                {
                                                    SetOutputPathText(IMAPfoldername);
                                                    FolderCreated = true;
                                                    IMAPfoldername = IMAPfoldername + StringResources.GetString(26863) + sFolderName;
                                                    status = imap.CreateMailbox(IMAPfoldername);
                                                }
                                            }
                                            // After the create steps, the built mailbox is deleted
                                            // and the name cleared. ReadFolderStructure therefore
                                            // receives an empty target folder for this file.
                                            // status still reflects the last create call.
                                            imap.DeleteMailbox(IMAPfoldername);
                                            IMAPfoldername = string.Empty;
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    // status is the result of the last CreateMailbox call, or of
                                    // Login when no create ran. Any failing create that the
                                    // fallback could not recover leads to the error dialog below.
                                    if (status == true)
                                    {
                                        //open direct locally and upload
                                        currentSourcePath = this.srcPstFiles[i];
                                        // The Chilkat connection is stored in a form field and is
                                        // also passed as the tenth argument below.
                                        chilkatImap = imap;

                                        // The storage is opened fresh for each file and disposed
                                        // after the walk. The walk receives the root folder, the
                                        // computed target folder and the source path.
                                        personalStorage = PersonalStorage.FromFile(this.srcPstFiles[i]);
                                        ReadFolderStructure(21, personalStorage.RootFolder, personalStorage, null, IMAPfoldername, this.srcPstFiles[i], "", exchangeRootFolder, null, imap, null);
                                        personalStorage.Dispose();

                                        // walkStopped means the walk ended early. Breaking here
                                        // leads to the else branch at the end, which starts a new
                                        // pass.
                                        if (walkStopped)
                                            break;

                                        try
                                        {
                                            imap.Disconnect();
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else
                                    {
                                        MessageBoxButtons button = MessageBoxButtons.OK;

                                        // The dialog depends on OutputKind. Kinds 29 and 35 also
                                        // start resource 25699 through Process.Start, and 31
                                        // starts resource 26304. Kinds 36 to 38 only show resource
                                        // 26425, and any other kind gets no dialog before the
                                        // reset.
                                        if (OutputKind == 29 || OutputKind == 35)
                                        {
                                            string msg = StringResources.GetString(25233);
                                            MessageBox.Show(msg, messageBoxTitle, button, MessageBoxIcon.Exclamation);
                                            Process.Start(new ProcessStartInfo(StringResources.GetString(25699)));
                                        }
                                        else if (OutputKind == 31)
                                        {
                                            MessageBox.Show(StringResources.GetString(25798), messageBoxTitle, button, MessageBoxIcon.Exclamation);
                                            Process.Start(StringResources.GetString(26304));
                                        }
                                        else if (OutputKind == 36 || OutputKind == 37 || OutputKind == 38)
                                        {
                                            MessageBox.Show(StringResources.GetString(26425), messageBoxTitle, button, MessageBoxIcon.Exclamation);
                                        }

                                        ResetUi();

                                        return;
                                    }
                                }
                            }
                            // Reached after a successful upload only with both flags true, so
                            // nothing happens then. It fires when the connection or login failed,
                            // because a failed create already returned above.
                            if (!connected || !status)
                            {
                                MessageBox.Show(StringResources.GetString(26425), messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                ResetUi();
                                return;
                            }
                        }
                        else
                        {
                            string IMAPfoldername = outputPathBox.Text;
                            PersonalStorage personalStorage = null;
                            ImapClient exIMAPClient = null;
                            // An instance is created here so the variable is never null in either
                            // branch. The MailBee branch replaces it with a fresh instance.
                            Imap mailBeeImap = new Imap();

                            if (stopRequested)
                                break;

                            string sFolderName = string.Empty;
                            int pos = this.srcPstFiles[i].LastIndexOf('\\');
                            if (pos != -1)
                            {
                                sFolderName = this.srcPstFiles[i].Substring(pos + 1);
                                sFolderName = sFolderName.Substring(0, sFolderName.Length - 4);
                            }

                            // FolderCreated is set by the Chilkat fallback and is never cleared in
                            // this method. Once it is true, dots in every later file name become
                            // underscores here, even before the separator is known.
                            if (FolderCreated == true)
                            {
                                sFolderName = sFolderName.Replace('.', '_');
                            }
                            if (imapLibrary == 0)
                            {
                                // The Aspose client receives host, port and credentials in its
                                // constructor. No separate connect or login call appears here.
                                exIMAPClient = new ImapClient(Host, ServerPort, UserName, Password);
                                exIMAPClient.Timeout = 400000;

                                try
                                {
                                    // Same rule as the Chilkat branch. Only a non-null delimiter
                                    // overwrites the shared separator, and an exception keeps the
                                    // previous one.
                                    if (exIMAPClient.Delimiter != null)
                                        imapSeparator = exIMAPClient.Delimiter;
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (!noTargetFolderCheckBox.Checked)
                                    {
                                        // The separator test comes before the OutputKind test
                                        // here. With a known separator the name is extended even
                                        // for kind 36. Without one, kind 36 keeps the plain output
                                        // path.
                                        if (imapSeparator != "")
                                        {
                                            if (imapSeparator == StringResources.GetString(26863))
                                            {
                                                sFolderName = sFolderName.Replace('.', '_');
                                            }
                                            IMAPfoldername = IMAPfoldername + imapSeparator + sFolderName;
                                        }
                                        else
                                        {

                                            if (OutputKind != 36)
                                            {
                                                // With no separator, resource 26863 joins the name
                                                // if the Chilkat fallback ran earlier
                                                // (FolderCreated); otherwise resource 23818 does.
                                                if (FolderCreated == true)
                                                    IMAPfoldername = IMAPfoldername + StringResources.GetString(26863) + sFolderName;
                                                else
                                                    IMAPfoldername = IMAPfoldername + StringResources.GetString(23818) + sFolderName;
                                            }
                                        }

                                        // The folder is created only when missing. Any exception
                                        // from these calls is swallowed, and the walk then runs
                                        // against the name as built.
                                        if (!exIMAPClient.ExistFolder(IMAPfoldername))
                                        {
                                            exIMAPClient.CreateFolder(IMAPfoldername);
                                        }
                                    }
                                    else
                                    {
                                        // With no target folder, the folder named by the output
                                        // box text is deleted and the target cleared, so the walk
                                        // gets an empty folder name.
                                        exIMAPClient.DeleteFolder(IMAPfoldername);
                                        IMAPfoldername = string.Empty;
                                    }
                                }
                                catch
                                {
                                }

                                // Stored in a form field next to the exIMAPClient argument passed
                                // to ReadFolderStructure.
                                asposeImapClient = exIMAPClient;
                            }
                            else
                            {
                                try
                                {
                                    mailBeeImap = new MailBee.ImapMail.Imap();
                                    try
                                    {
                                        // 5 * 0x400 * 0x400 is 5,242,880 bytes, the log size cap.
                                        // The log file goes into reportFolderPath under the name
                                        // from resource 26711.
                                        if (DebugLogging)
                                        {
                                            mailBeeImap.Log.Enabled = true;
                                            mailBeeImap.Log.Filename = reportFolderPath + StringResources.GetString(26711);
                                            mailBeeImap.Log.MaxSize = 5 * 0x400 * 0x400;
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    if (mailBeeImap.Connect(this.Host, ServerPort))
                                    {
                                        if (mailBeeImap.Login(this.UserName, this.Password))
                                        {

                                            try
                                            {
                                                FolderCollection folders;
                                                // Only the first returned folder's delimiter is
                                                // used. With no folders, or on an exception, the
                                                // separator from an earlier file or branch is kept.
                                                folders = mailBeeImap.DownloadFolders(false, string.Empty, string.Empty);
                                                if ((folders.Count > 0) && (folders[0].Delimiter != null))
                                                {
                                                    imapSeparator = folders[0].Delimiter;
                                                }
                                            }
                                            catch
                                            {

                                            }

                                            if (!noTargetFolderCheckBox.Checked)
                                            {
                                                if (OutputKind != 36)
                                                {
                                                    if (imapSeparator != "")
                                                    {
                                                        if (imapSeparator == StringResources.GetString(26863))
                                                        {
                                                            sFolderName = sFolderName.Replace('.', '_');
                                                        }
                                                        IMAPfoldername = IMAPfoldername + imapSeparator + sFolderName;
                                                    }
                                                    else
                                                    {
                                                        if (FolderCreated == true)
                                                            IMAPfoldername = IMAPfoldername + StringResources.GetString(26863) + sFolderName;
                                                        else
                                                            IMAPfoldername = IMAPfoldername + StringResources.GetString(23818) + sFolderName;
                                                    }
                                                }

                                                // The built name is passed as the folder pattern. An
                                                // empty result is treated as "folder does not
                                                // exist".
                                                var existingFolders = mailBeeImap.DownloadFolders(false, null, IMAPfoldername);
                                                if (existingFolders.Count == 0)
                                                {
                                                    try
                                                    {
                                                        mailBeeImap.CreateFolder(IMAPfoldername);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        // When the error text contains resource 27841, '@'
                                                        // becomes '_' and three resource substrings are
                                                        // removed before a single retry. If the retry
                                                        // throws, it reaches the branch's catch, which shows
                                                        // the message and returns. Any other create error is
                                                        // swallowed, and the walk continues with the name
                                                        // unchanged.
                                                        if (ex.Message.IndexOf(StringResources.GetString(27841)) != -1)
                                                        {
                                                            IMAPfoldername = IMAPfoldername.Replace('@', '_');
                                                            IMAPfoldername = IMAPfoldername.Replace(StringResources.GetString(27958), "");
                                                            IMAPfoldername = IMAPfoldername.Replace(StringResources.GetString(27961), "");
                                                            IMAPfoldername = IMAPfoldername.Replace(StringResources.GetString(27964), "");
                                                            mailBeeImap.CreateFolder(IMAPfoldername);
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Mirrors the Aspose branch. The folder named by the
                                                // output box text is deleted, and the upload
                                                // proceeds with an empty target.
                                                mailBeeImap.DeleteFolder(IMAPfoldername);
                                                IMAPfoldername = string.Empty;
                                            }

                                            // The field now refers to the connected instance, so
                                            // it matches the mailBeeImap argument passed to
                                            // ReadFolderStructure.
                                            this.mailBeeImap = mailBeeImap;

                                            try
                                            {
                                                // Applies the same log settings again, with the same
                                                // size cap and file, to the instance that is now
                                                // logged in and stored in the field.
                                                if (DebugLogging)
                                                {
                                                    mailBeeImap.Log.Enabled = true;
                                                    mailBeeImap.Log.Filename = reportFolderPath + StringResources.GetString(26711);
                                                    mailBeeImap.Log.MaxSize = 5 * 0x400 * 0x400;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        else
                                        {
                                            // A failed login and a failed connect (below) both
                                            // show resource 26425 and reset the UI, ending the
                                            // whole run rather than skipping to the next file.
                                            MessageBox.Show(StringResources.GetString(26425), messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                            ResetUi();
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show(StringResources.GetString(26425), messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        ResetUi();
                                        return;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message);
                                    ResetUi();
                                    return;
                                }
                            }


                            // Shared with the rest of the form, like the connection fields. It is
                            // set before the storage is opened so it names the file being
                            // processed.
                            currentSourcePath = this.srcPstFiles[i];
                            personalStorage = PersonalStorage.FromFile(this.srcPstFiles[i]);

                            // Both client variables are passed. exIMAPClient is null in the
                            // MailBee branch, and mailBeeImap is a connected instance only in the
                            // MailBee branch.
                            ReadFolderStructure(21, personalStorage.RootFolder, personalStorage, null, IMAPfoldername, this.srcPstFiles[i], "", exchangeRootFolder, exIMAPClient, null, mailBeeImap);

                            personalStorage.Dispose();

                            // Breaking before cleanup leaves this file's connection open while the
                            // else branch at the end starts a new pass.
                            if (walkStopped)
                                break;

                            try
                            {
                                // Cleanup follows imapLibrary: the Aspose client is disposed and
                                // the MailBee session is disconnected. Errors here are swallowed
                                // so they cannot fail a file that already uploaded.
                                if (imapLibrary == 0)
                                    exIMAPClient.Dispose();
                                else
                                    mailBeeImap.Disconnect();
                            }
                            catch
                            {
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // Any error not handled inside a branch ends the run with the exception
                        // text and a reset. The remaining files are not attempted.
                        MessageBox.Show(ex.Message);
                        ResetUi();
                        return;
                    }
                    i = i + 1;
                }

                // Reached when every file was processed or the loop broke on stopRequested. A
                // walkStopped break goes to the else branch instead.
                if (!walkStopped)
                {
                    string msg = string.Empty;
                    // The base message records whether the run was stopped (resource 27222) or
                    // completed (resource 27261).
                    if (stopRequested)
                    {
                        msg = StringResources.GetString(27222);
                    }
                    else
                    {
                        msg = StringResources.GetString(27261);
                    }
                    // The output box is read again here, so it includes any prefix the Chilkat
                    // fallback wrote. With no target folder, the text is cleared and only the
                    // kind-specific resource is appended.
                    string target = outputPathBox.Text.Trim();
                    if (noTargetFolderCheckBox.Checked)
                    {
                        target = "";
                        // Each of OutputKind 29, 31, 35, 36, 37 and 38 appends its own resource
                        // text. Any other value leaves the message as the base text alone.
                        if (OutputKind == 29)
                        {
                            msg += StringResources.GetString(27967) + target;
                        }
                        else if (OutputKind == 35)
                        {
                            msg += StringResources.GetString(28131) + target;
                        }
                        else if (OutputKind == 31)
                        {
                            msg += StringResources.GetString(28299) + target;
                        }
                        else if (OutputKind == 36)
                        {
                            msg += StringResources.GetString(28463) + target;
                        }
                        else if (OutputKind == 37)
                        {
                            msg += StringResources.GetString(28635) + target;
                        }
                        else if (OutputKind == 38)
                        {
                            msg += StringResources.GetString(28819) + target;
                        }

                    }
                    else
                    {
                        if (OutputKind == 29)
                        {
                            msg += StringResources.GetString(28971) + target;
                        }
                        else if (OutputKind == 35)
                        {
                            msg += StringResources.GetString(29103) + target;
                        }
                        else if (OutputKind == 31)
                        {
                            msg += StringResources.GetString(29239) + target;
                        }
                        else if (OutputKind == 36)
                        {
                            msg += StringResources.GetString(29371) + target;
                        }
                        else if (OutputKind == 37)
                        {
                            msg += StringResources.GetString(29511) + target;
                        }
                        else if (OutputKind == 38)
                        {
                            msg += StringResources.GetString(29663) + target;
                        }
                    }
                    try
                    {
                        string logLine = string.Empty;
                        // The log line follows the same OutputKind mapping as the message, with a
                        // separate set of resources. For any other kind, an empty line is
                        // appended.
                        if (OutputKind == 29)
                        {
                            logLine = StringResources.GetString(29782) + target;
                        }
                        else if (OutputKind == 35)
                        {
                            logLine = StringResources.GetString(29813) + target;
                        }
                        else if (OutputKind == 31)
                        {
                            logLine = StringResources.GetString(29848) + target;
                        }
                        else if (OutputKind == 36)
                        {
                            logLine = StringResources.GetString(29879) + target;
                        }
                        else if (OutputKind == 37)
                        {
                            logLine = StringResources.GetString(29918) + target;
                        }
                        else if (OutputKind == 38)
                        {
                            logLine = StringResources.GetString(29969) + target;
                        }
                        AppendLogLine(logLine);
                        // After the summary line, one more line records the stopped or completed
                        // outcome. Logging failures in this block are swallowed so the dialogs
                        // below still appear.
                        if (stopRequested)
                        {
                            AppendLogLine(StringResources.GetString(27436));
                        }
                        else
                        {
                            AppendLogLine(StringResources.GetString(27491));
                        }
                    }
                    catch
                    {
                    }

                    // The UI is reset before the top-most dialogs, so controls are restored while
                    // the message is showing.
                    ResetUi();

                    MainWindow.TopMostMessageBox.Show(msg, messageBoxTitle);
                    // itemsSkipped is set outside this method. When it is true, a second dialog
                    // with resource 27576 follows the result message.
                    if (itemsSkipped)
                    {
                        msg = StringResources.GetString(27576);
                        MainWindow.TopMostMessageBox.Show(msg, messageBoxTitle);
                    }
                    // The report file path is reportFolderPath plus resource 3479. It is opened
                    // with the program named by resource 27816 only if it exists.
                    string tmpF = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(tmpF))
                    {
                        Process.Start(StringResources.GetString(27816), tmpF);
                    }
                }
                else
                {

                    try
                    {
                        // Clears walkStopped and sets restartRequested, then calls this method
                        // again. The new pass starts at index 0 and goes over every source file.
                        // If the new pass throws out of its own handlers, the UI is reset here.
                        walkStopped = false;
                        restartRequested = true;
                        UploadToImap();
                    }
                    catch
                    {
                        ResetUi();
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything outside the per-file handler, such as errors in the completion
                // block. It shows the message and resets the UI.
                MessageBox.Show(ex.Message);
                ResetUi();
            }
        }
        #endregion
    }
}
