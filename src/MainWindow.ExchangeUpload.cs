#region NameSpaces
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Storage.Pst;
using Resources;
#endregion
namespace WelneLix
{

    /// <summary>
    /// Main form
    /// </summary>
    public partial class MainWindow : Form
    {

        /// <summary>
        /// Uploads every PST file in srcPstFiles, in list order, into an Exchange Web Services
        /// target through Client, one file at a time. For each file it picks or creates a target
        /// folder, stores it in exchangeRootFolder, and lets ReadFolderStructure copy the PST tree
        /// into it. A file is skipped when no mailbox matches it or impersonation fails. An
        /// exception anywhere else in a file's handling ends the whole run with ResetUi.
        /// </summary>
        void UploadToOffice365()
        {
            try
            {
                // Holds the mailbox logged last, so a run of consecutive files for the same
                // mailbox writes the mailbox log lines only once. It is local, so a restart
                // through recursion starts it empty again.
                string strSourceEmail = string.Empty;
                for (int i = 0; i < srcPstFiles.Count; i++)
                {
                    try
                    {
                        try
                        {
                            // Logging sits in its own empty catch, so a failure to build or append
                            // the log line never stops the upload.
                            string strResult = StringResources.GetString(27014) + srcPstFiles[i];
                            AppendLogLine(strResult);
                        }
                        catch
                        {
                        }
                        // The stop flag is checked after the file is logged but before any server
                        // work, so the file announced last may not have been processed.
                        if (stopRequested)
                            break;
                        string sourceFilePath = srcPstFiles[i];
                        int lastSlash = sourceFilePath.LastIndexOf('\\');
                        string sourcefoldername = string.Empty;
                        if (lastSlash != -1)
                        {
                            sourcefoldername = sourceFilePath.Substring(lastSlash + 1);
                            currentFileName = sourcefoldername;
                            // Drops the last four characters of the file name, so "Archive.pst"
                            // becomes "Archive". A name shorter than four characters throws, which
                            // the per-file catch turns into a full stop of the run. With no
                            // backslash in the path, the name stays empty and the destination
                            // below ends in a bare separator.
                            sourcefoldername = sourcefoldername.Substring(0, sourcefoldername.Length - 4);
                        }
                        // The destination folder name is the output path text joined to the file's
                        // base name, so each PST gets its own folder under that path.
                        string DestinationFoldername = outputPathBox.Text + "\\" + sourcefoldername;
                        currentTargetPath = DestinationFoldername;
                        // Without per-mailbox mode every file goes to whichever mailbox Client is
                        // already bound to. This branch reads the mailboxInfo field as it stands,
                        // because it does not refresh it.
                        if (!perMailboxCheckBox.Checked)
                        {
                            IEWSClient objClient;
                            objClient = Client;
                            string path = string.Empty;
                            // The root URI of the mailbox is used when the checkbox asks for it or
                            // OutputKind is 30. Otherwise a fixed path from the resource table is
                            // used.
                            if (useRootUriCheckBox.Checked || OutputKind == 30)
                            {
                                path = mailboxInfo.RootUri;
                            }
                            else
                            {
                                path = StringResources.GetString(29998);
                            }
                            // With no target folder, items land directly in the folder at path.
                            // Otherwise a new folder named DestinationFoldername is created under
                            // it on every file, with no existence check in this branch.
                            if (noTargetFolderCheckBox.Checked)
                                exchangeRootFolder = objClient.GetFolderInfo(path);
                            else
                                exchangeRootFolder = objClient.CreateFolder(path, DestinationFoldername);
                        }
                        else
                        {
                            try
                            {
                                string strmailbox = string.Empty;
                                string mailboxName = srcPstFiles[i];
                                mailboxName = mailboxName.Substring(strSourceDirectory.Length + 1);
                                int slashindex = mailboxName.IndexOf('\\');
                                if (slashindex != -1)
                                {
                                    mailboxName = mailboxName.Substring(0, slashindex);
                                }
                                for (int j = 0; j < mailboxNames.Count; j++)
                                {
                                    try
                                    {
                                        // Matches in either direction as a case-insensitive
                                        // prefix: the folder name starts with the list entry, or
                                        // the entry starts with the folder name. When the entry is
                                        // shorter than the folder name, the second IndexOf gets a
                                        // count past its end and throws, and the empty catch moves
                                        // on to the next entry. The first match wins, so list
                                        // order decides between overlapping names, and
                                        // mailboxAddresses must line up index for index with
                                        // mailboxNames.
                                        if (mailboxName.IndexOf(mailboxNames[j], 0, mailboxName.Length, StringComparison.OrdinalIgnoreCase) == 0 ||
                                        mailboxNames[j].IndexOf(mailboxName, 0, mailboxName.Length, StringComparison.OrdinalIgnoreCase) == 0)
                                        {
                                            strmailbox = mailboxAddresses[j];
                                            break;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                // A file whose folder matches no known mailbox is skipped without
                                // any log line.
                                if (strmailbox == string.Empty)
                                    continue;
                                try
                                {
                                    try
                                    {
                                        // Impersonation makes the following Client calls act on
                                        // the matched mailbox. impersonatedMailbox is updated only
                                        // after the call succeeds.
                                        Client.ImpersonateUser(ItemChoice.SmtpAddress, strmailbox);
                                        impersonatedMailbox = strmailbox;
                                    }
                                    catch (Exception exp)
                                    {
                                        // && binds tighter than ||, so this is true for a back-off
                                        // message alone, or for an unresolved SMTP address only
                                        // when OutputKind is 32. Any other failure waits five
                                        // seconds instead.
                                        if (exp.Message.IndexOf("BackoffDuration", 0) != -1 || exp.Message.IndexOf("SMTP address could not be resolved", 0) != -1 && OutputKind == 32)
                                        {
                                            MakeExitGracefully();
                                        }
                                        else {
                                            Thread.Sleep(5000);
                                        }
                                        // In either branch impersonation is attempted exactly once
                                        // more. A second failure falls to the enclosing catch, and
                                        // the file is skipped.
                                        Client.ImpersonateUser(ItemChoice.SmtpAddress, strmailbox);
                                        impersonatedMailbox = strmailbox;
                                    }
                                    // Refreshes mailboxInfo for the impersonated mailbox, so the
                                    // RootUri used below belongs to that mailbox and not to the
                                    // previous one.
                                    mailboxInfo = Client.GetMailboxInfo(strmailbox);
                                    if (strmailbox != strSourceEmail)
                                    {
                                        if (strmailbox.Length > 0)
                                        {
                                            try
                                            {
                                                string strResult = string.Empty;
                                                strResult = StringResources.GetString(30125) + StringResources.GetString(20173) + mailboxName;
                                                AppendLogLine(strResult);
                                                strResult = StringResources.GetString(30152) + StringResources.GetString(20173) + strmailbox;
                                                AppendLogLine(strResult);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        strSourceEmail = strmailbox;
                                    }
                                }
                                catch
                                {
                                    // Any failure in impersonation, mailbox lookup or the mailbox
                                    // log skips just this file, with no message.
                                    continue;
                                }

                                IEWSClient objClient;
                                objClient = Client;
                                string path = string.Empty;
                                if (useRootUriCheckBox.Checked || OutputKind == 30)
                                {
                                    path = mailboxInfo.RootUri;
                                }
                                else
                                {
                                    path = StringResources.GetString(29998);
                                }
                                // Unlike the single-mailbox branch, an existing folder with the
                                // destination name is reused here. FolderExists fills
                                // exchangeRootFolder, and a new folder is created only when it
                                // comes back null, so uploading several PST files to one mailbox
                                // again does not add duplicate folders.
                                if (noTargetFolderCheckBox.Checked)
                                {
                                    exchangeRootFolder = objClient.GetFolderInfo(path);
                                }
                                else
                                {
                                    objClient.FolderExists(path, DestinationFoldername, out exchangeRootFolder);
                                    if (exchangeRootFolder == null)
                                        exchangeRootFolder = objClient.CreateFolder(path, DestinationFoldername);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Errors while resolving the target folder are shown to the user,
                                // and the loop continues with the next file.
                                MessageBox.Show(ex.Message);
                                continue;
                            }
                        }
                        currentSourcePath = srcPstFiles[i];
                        // The PST is opened only after the target folder is known. The finally
                        // block releases it even when the walk throws, before the per-file catch
                        // ends the run.
                        PersonalStorage sourcePst = PersonalStorage.FromFile(srcPstFiles[i]);
                        try
                        {
                            // ReadFolderStructure walks the PST from its root into
                            // exchangeRootFolder. The leading 11 is the only difference from the
                            // matching call in UploadToExchange, which passes 24.
                            ReadFolderStructure(11, sourcePst.RootFolder, sourcePst, null, "", srcPstFiles[i], "", exchangeRootFolder, null, null, null);
                        }
                        finally
                        {
                            sourcePst.Dispose();
                        }
                        // walkStopped set during the walk abandons the remaining files. The code
                        // after the loop then restarts the whole run instead of reporting
                        // completion.
                        if (walkStopped)
                            break;
                    }
                    catch (Exception ex)
                    {
                        // Any other exception while handling a file ends the entire run here, not
                        // only this file, and no completion message is shown.
                        MessageBox.Show(ex.Message);
                        ResetUi();
                        return;
                    }
                }
                // currentStorage is released once after all files, whether the loop finished or
                // broke early.
                if (currentStorage != null)
                    currentStorage.Dispose();
                // A stop requested by the user still counts as completion and picks the stopped
                // message. Only walkStopped leads to the restart path.
                if (!walkStopped)
                {
                    string strmessage;
                    if (stopRequested)
                        strmessage = StringResources.GetString(27222);
                    else
                        strmessage = StringResources.GetString(27261);
                    string strTarget = outputPathBox.Text.Trim();
                    // With no target folder nothing was created under the output path, so the
                    // completion message and log show an empty target.
                    if (noTargetFolderCheckBox.Checked)
                        strTarget = string.Empty;
                    strmessage += StringResources.GetString(30193) + strTarget;
                    try
                    {
                        string strResult = StringResources.GetString(30335) + strTarget;
                        AppendLogLine(strResult);
                        if (stopRequested)
                            AppendLogLine("MBFile to PSTFile completed- Duplicate Items Retained");
                        else
                            AppendLogLine("MBFile to PSTFile completed");
                    }
                    catch
                    {
                    }
                    // The UI is reset before the modal messages, so the form is usable again while
                    // the user reads them.
                    ResetUi();
                    TopMostMessageBox.Show(strmessage, messageBoxTitle);
                    // itemsSkipped adds a second message after the completion message, pointing to
                    // the log.
                    if (itemsSkipped)
                    {
                        strmessage = @" Completed with some skipped files, to see log details please check !!!Logs/PSTMergeWizardLog_20180113_1033_R.txt";
                        TopMostMessageBox.Show(strmessage, messageBoxTitle);
                    }
                    // PLugins
                    string plugin = reportFolderPath + @"\Plugins\Mailbag\PSTMergeWizard_Plugin.dll";
                    // The helper executable is started only when the plugin file exists under
                    // reportFolderPath. The path is quoted, so a plugin path with spaces reaches
                    // it as one argument.
                    if (File.Exists(plugin))
                    {
                        System.Diagnostics.Process.Start("PSTMergeWizard.exe", "\"" + plugin + "\"");
                    }
                }
                else
                {
                    try
                    {
                        // Clears walkStopped before recursing, so the new pass does not break at
                        // once on the stale flag. It also sets restartRequested, and then runs
                        // again from the first file. Each restart adds a stack frame.
                        walkStopped = false;
                        restartRequested = true;
                        UploadToOffice365();
                    }
                    catch
                    {
                        ResetUi();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures outside the per-file handling, such as in the completion steps, are
                // shown and the UI is reset.
                MessageBox.Show(ex.Message);
                ResetUi();
            }
        }

        /// <summary>
        /// Follows UploadToOffice365 step for step, with three differences. A failed impersonation
        /// is not retried: it shows its message and skips the file. The mailbox and completion
        /// lines use different resource strings. The walk is started with 24 instead of 11.
        /// </summary>
        void UploadToExchange()
        {
            try
            {
                // Tracks the mailbox logged last, so consecutive files for one mailbox log it only
                // once per run.
                string strSourceEmail = string.Empty;
                for (int i = 0; i < srcPstFiles.Count; i++)
                {
                    try
                    {
                        try
                        {
                            string strResult = StringResources.GetString(27014) + srcPstFiles[i];
                            AppendLogLine(strResult);
                        }
                        catch
                        {
                        }
                        if (stopRequested)
                            break;
                        string sourceFilePath = srcPstFiles[i];
                        int lastSlash = sourceFilePath.LastIndexOf('\\');
                        string sourcefoldername = string.Empty;
                        if (lastSlash != -1)
                        {
                            sourcefoldername = sourceFilePath.Substring(lastSlash + 1);
                            currentFileName = sourcefoldername;
                            // Strips the last four characters, so "Archive.pst" becomes "Archive".
                            // A shorter name throws and ends the run through the per-file catch.
                            sourcefoldername = sourcefoldername.Substring(0, sourcefoldername.Length - 4);
                        }
                        string DestinationFoldername = outputPathBox.Text + "\\" + sourcefoldername;
                        currentTargetPath = DestinationFoldername;
                        // In single-mailbox mode a new destination folder is created for each
                        // file, in the mailbox Client already targets.
                        if (!perMailboxCheckBox.Checked)
                        {
                            IEWSClient objClient;
                            objClient = Client;
                            string path = string.Empty;
                            if (useRootUriCheckBox.Checked || OutputKind == 30)
                            {
                                path = mailboxInfo.RootUri;
                            }
                            else
                            {
                                path = StringResources.GetString(29998);
                            }
                            if (noTargetFolderCheckBox.Checked)
                                exchangeRootFolder = objClient.GetFolderInfo(path);
                            else
                                exchangeRootFolder = objClient.CreateFolder(path, DestinationFoldername);
                        }
                        else
                        {
                            try
                            {
                                string strmailbox = string.Empty;
                                string mailboxName = srcPstFiles[i];
                                mailboxName = mailboxName.Substring(strSourceDirectory.Length + 1);
                                int slashindex = mailboxName.IndexOf('\\');
                                if (slashindex != -1)
                                {
                                    mailboxName = mailboxName.Substring(0, slashindex);
                                }
                                for (int j = 0; j < mailboxNames.Count; j++)
                                {
                                    try
                                    {
                                        // Same two-way, case-insensitive prefix match as in
                                        // UploadToOffice365. An entry shorter than the folder name
                                        // throws on the second test and is passed over by the
                                        // empty catch.
                                        if (mailboxName.IndexOf(mailboxNames[j], 0, mailboxName.Length, StringComparison.OrdinalIgnoreCase) == 0 ||
                                                        mailboxNames[j].IndexOf(mailboxName, 0, mailboxName.Length, StringComparison.OrdinalIgnoreCase) == 0)
                                        {
                                            strmailbox = mailboxAddresses[j];
                                            break;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                if (strmailbox == string.Empty)
                                    continue;
                                try
                                {
                                    try
                                    {
                                        Client.ImpersonateUser(ItemChoice.SmtpAddress, strmailbox);
                                        impersonatedMailbox = strmailbox;
                                    }
                                    catch (Exception exp)
                                    {
                                        // A failed impersonation is shown and the file skipped at
                                        // once. mailboxInfo then still holds the previous mailbox,
                                        // but this path never uses it.
                                        MessageBox.Show(exp.Message);
                                        continue;
                                    }
                                    // Loads the impersonated mailbox's info, whose RootUri may be
                                    // chosen as the parent path below.
                                    mailboxInfo = Client.GetMailboxInfo(strmailbox);
                                    if (strmailbox != strSourceEmail)
                                    {
                                        if (strmailbox.Length > 0)
                                        {
                                            try
                                            {
                                                string strResult = string.Empty;
                                                strResult = StringResources.GetString(30125) + StringResources.GetString(20173) + mailboxName;
                                                AppendLogLine(strResult);
                                                strResult = StringResources.GetString(30400) + StringResources.GetString(20173) + strmailbox;
                                                AppendLogLine(strResult);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        strSourceEmail = strmailbox;
                                    }
                                }
                                catch
                                {
                                    continue;
                                }

                                IEWSClient objClient;
                                objClient = Client;
                                string path = string.Empty;
                                if (useRootUriCheckBox.Checked || OutputKind == 30)
                                {
                                    path = mailboxInfo.RootUri;
                                }
                                else
                                {
                                    path = StringResources.GetString(29998);
                                }
                                if (noTargetFolderCheckBox.Checked)
                                {
                                    exchangeRootFolder = objClient.GetFolderInfo(path);
                                }
                                else
                                {
                                    // Reuses a folder already named DestinationFoldername under
                                    // the path, creating one only when none is found.
                                    objClient.FolderExists(path, DestinationFoldername, out exchangeRootFolder);
                                    if (exchangeRootFolder == null)
                                        exchangeRootFolder = objClient.CreateFolder(path, DestinationFoldername);
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                                continue;
                            }
                        }
                        currentSourcePath = srcPstFiles[i];
                        PersonalStorage sourcePst = PersonalStorage.FromFile(srcPstFiles[i]);
                        try
                        {
                            // Copies the PST tree into exchangeRootFolder. The finally block below
                            // releases the PST even when the walk fails.
                            ReadFolderStructure(24, sourcePst.RootFolder, sourcePst, null, "", srcPstFiles[i], "", exchangeRootFolder, null, null, null);
                        }
                        finally
                        {
                            sourcePst.Dispose();
                        }
                        // A stopped walk leaves the loop so that the restart branch after it can
                        // run.
                        if (walkStopped)
                            break;
                    }
                    catch (Exception ex)
                    {
                        // An unexpected error on any file ends the run and resets the UI. Files
                        // after it are not attempted.
                        MessageBox.Show(ex.Message);
                        ResetUi();
                        return;
                    }
                }
                // Disposed once after the loop, whichever way the loop ended.
                if (currentStorage != null)
                    currentStorage.Dispose();
                if (!walkStopped)
                {
                    string strmessage;
                    if (stopRequested)
                        strmessage = StringResources.GetString(27222);
                    else
                        strmessage = StringResources.GetString(27261);
                    // The reported target is the trimmed output path, or empty when items went
                    // straight into the root folder.
                    string strTarget = outputPathBox.Text.Trim();
                    if (noTargetFolderCheckBox.Checked)
                        strTarget = string.Empty;
                    strmessage += StringResources.GetString(30437) + strTarget;
                    try
                    {
                        string strResult = StringResources.GetString(30573) + strTarget;
                        AppendLogLine(strResult);
                        if (stopRequested)
                            AppendLogLine("MBFile to PSTFile completed- Duplicate Items Retained");
                        else 
                            AppendLogLine("MBFile to PSTFile completed");
                    }
                    catch
                    {
                    }
                    // The UI is reset first, so the completion and skipped-items messages appear
                    // over a usable form.
                    ResetUi();
                    TopMostMessageBox.Show(strmessage, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        strmessage = @" Completed with some skipped files, to see log details please check !!!Logs/PSTMergeWizardLog_20180113_1033_R.txt";
                        TopMostMessageBox.Show(strmessage, messageBoxTitle);
                    }
                    // PLugins
                    string plugin = reportFolderPath + @"\Plugins\Mailbag\PSTMergeWizard_Plugin.dll";
                    // Starts the helper with the quoted plugin path, and only when that file
                    // exists.
                    if (File.Exists(plugin))
                    {
                        System.Diagnostics.Process.Start("PSTMergeWizard.exe", "\"" + plugin + "\"");
                    }
                }
                else
                {
                    try
                    {
                        // Resets the stop marker and flags a restart before running every file
                        // again from the start.
                        walkStopped = false;
                        restartRequested = true;
                        UploadToExchange();
                    }
                    catch
                    {
                        ResetUi();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors raised outside the per-file handling are reported and the UI restored.
                MessageBox.Show(ex.Message);
                ResetUi();
            }
        }
    }
}
