/*
 * Drives the wizard's main action button, with its behaviour chosen by the step counter
 * wizardStep. On the step before the scan, it insists on a source path. On the source step,
 * it turns the checked tree paths into a list of distinct existing files (srcPstFiles) and a list
 * of labels (mailboxNames). From the next step on, it either pauses the running worker for a
 * yes/no question, or it validates the filters, logs a header, prepares output folders and starts
 * the job that OutputKind selects. Any other press only advances the counter, and reaching step 3
 * clears the tree and starts scanWorker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using IO = System.IO;
using Resources;

namespace WelneLix
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// The counter is incremented only at the bottom of this method, so each test uses
        /// wizardStep + 1. For example, a counter of 2 means this press would move to step
        /// 3, and a counter of 3 means the source step is being confirmed.
        /// </summary>
        private void ConvertButtonClick(object sender, EventArgs e)
        {
            // With the counter at 2 and an empty path box, the user is warned and nothing is
            // incremented, so the wizard stays put. With a path present, control falls through to
            // the increment below, which makes the counter 3 and starts the scan.
            if (wizardStep + 1 == 3 && pathTextBox.Text.Length == 0)
            {
                mainTabs.SelectedTab.Text = StringResources.GetString(2640);
                string msgSelectSource = StringResources.GetString(2772);
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBox.Show(msgSelectSource, messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
            }
            else
            {
                if (wizardStep + 1 == 4)
                {
                    // An empty selection returns early, so the step does not advance until at
                    // least one node is checked.
                    List<string> lstSelectedPath = GetCheckedPaths(folderTree.Nodes);
                    if (lstSelectedPath.Count == 0)
                    {
                        string msgSelectSourcePath = StringResources.GetString(2863);
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        MessageBox.Show(msgSelectSourcePath, messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                        return;
                    }
                    // Both lists are rebuilt from scratch, so pressing again on this step never
                    // keeps entries from an earlier selection.
                    srcPstFiles.Clear();
                    mailboxNames.Clear();
                    // The source directory captured here is later copied into jobSourceDirectory when the
                    // job starts.
                    strSourceDirectory = pathTextBox.Text;
                    ListSelectedPath = lstSelectedPath;
                    for (int i = 0; i < ListSelectedPath.Count; i++)
                    {
                        string strPath = ListSelectedPath[i];
                        bool boolSourcePathFlag = true;
                        bool fileFound = false;
                        // Checked paths can name something below a file, so trailing segments are
                        // stripped at each backslash until an existing file is found. For example,
                        // C:\data\box\A\B becomes C:\data\box\A and then C:\data\box; if that file
                        // exists, fileFound is set and strPath holds the file. If no backslash is
                        // left before a match, the path is dropped.
                        while (boolSourcePathFlag)
                        {
                            if (IO.File.Exists(strPath))
                            {
                                fileFound = true;
                                break;
                            }

                            int length = strPath.LastIndexOf('\\');
                            if (length == -1)
                            {
                                boolSourcePathFlag = false;
                                break;
                            }
                            strPath = strPath.Substring(0, length);
                        }

                        if (fileFound)
                        {
                            // A linear search keeps srcPstFiles free of duplicates when several
                            // checked nodes resolve to the same file. The == comparison is ordinal
                            // and case-sensitive, so paths that differ only in case are both kept.
                            bool boolFileExist = false;
                            for (int j = 0; j < srcPstFiles.Count; j++)
                            {
                                if (strPath == srcPstFiles[j])
                                {
                                    boolFileExist = true;
                                    break;
                                }
                            }
                            if (boolFileExist == false)
                                srcPstFiles.Add(strPath);
                            try
                            {
                                string fileName = string.Empty;
                                // The label is the text after the last backslash, which is the
                                // file name. In this loop every strPath is an existing file and
                                // therefore contains a backslash, so a label is normally produced.
                                int lastSlash = strPath.LastIndexOf('\\');
                                if (lastSlash != -1)
                                {
                                    fileName = strPath.Substring(lastSlash + 1);
                                    bool boolLabelExist = false;
                                    for (int k = 0; k < mailboxNames.Count; k++)
                                    {
                                        // An exception while comparing against one label is
                                        // swallowed, and the loop moves on to the next label.
                                        try
                                        {
                                            // A match at position 0 means the file name starts
                                            // with an existing label, ignoring case. The result
                                            // depends on order: with "box" already stored, "Box2"
                                            // is skipped; but if "box2" comes first, "box" is
                                            // still added, because it does not start with "box2".
                                            if (fileName.IndexOf(mailboxNames[k], 0, fileName.Length, StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                boolLabelExist = true;
                                                break;
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    if (boolLabelExist == false)
                                    {
                                        mailboxNames.Add(fileName);
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                }
                else if (wizardStep + 1 >= 5)
                {
                    try
                    {
                        // Every job start below assigns this same caption to actionButton, so a
                        // match means a job was launched. In that case the press becomes a
                        // question instead of a new start.
                        if (actionButton.Text == StringResources.GetString(3031))
                        {
                            // Suspend freezes the worker while the dialog is open. Resume
                            // afterwards is required, otherwise the worker would stay frozen. When
                            // workerThread is null or has ended, neither call is made.
                            bool workerAlive = workerThread != null && workerThread.IsAlive;
                            if (workerAlive)
                                workerThread.Suspend();
                            string msgConfirmStop = StringResources.GetString(3040);
                            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                            DialogResult result = MessageBox.Show(msgConfirmStop, messageBoxTitle, buttons, MessageBoxIcon.Question);
                            // Yes sets stopRequested to true and No sets it to false. The worker
                            // is resumed either way.
                            if (result == DialogResult.Yes)
                                stopRequested = true;
                            else
                                stopRequested = false;
                            if (workerAlive)
                                workerThread.Resume();
                        }
                        else
                        {
                            jobSourceDirectory = strSourceDirectory;
                            // The progress range is sized to the number of distinct source files.
                            // With zero files the user is warned and nothing starts.
                            progressBar.Maximum = srcPstFiles.Count;
                            if (srcPstFiles.Count == 0)
                            {
                                string msgNoSourceFiles = StringResources.GetString(3103);
                                MessageBoxButtons buttons = MessageBoxButtons.OK;
                                MessageBox.Show(msgNoSourceFiles, messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                                return;
                            }
                            // defaultFolderName starts as the resource default, and only a filled
                            // folder filter replaces it. The connection path below compares it
                            // with that default to decide whether to append a timestamp.
                            defaultFolderName = StringResources.GetString(3156);

                            // Each enabled filter must have text. They are checked in the order
                            // subject, sender, recipient, folder, and the first empty one stops
                            // with a warning.
                            if (filterCheckBox.Checked == true)
                            {
                                if (subjectCheckBox.Checked == true)
                                {
                                    if (subjectTextBox.Text.Length == 0)
                                    {
                                        string msgEmptySubject = StringResources.GetString(3177);
                                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                                        MessageBox.Show(msgEmptySubject, messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                                        return;
                                    }
                                }
                                if (senderFilterCheckBox.Checked == true)
                                {
                                    if (senderTextBox.Text.Length == 0)
                                    {
                                        string msgEmptySender = StringResources.GetString(3252);
                                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                                        MessageBox.Show(msgEmptySender, messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                                        return;
                                    }
                                }
                                if (recipientCheckBox.Checked == true)
                                {
                                    if (recipientTextBox.Text.Length == 0)
                                    {
                                        string msgEmptyRecipient = StringResources.GetString(3321);
                                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                                        MessageBox.Show(msgEmptyRecipient, messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                                        return;
                                    }
                                }
                                if (folderCheckBox.Checked == true)
                                {
                                    if (folderTextBox.Text.Length == 0)
                                    {
                                        string msgEmptyFolder = StringResources.GetString(3386);
                                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                                        MessageBox.Show(msgEmptyFolder, messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                                        return;
                                    }
                                    defaultFolderName = folderTextBox.Text;
                                }
                            }

                            // Any failure while writing the log header is swallowed, so the job
                            // still goes ahead.
                            try
                            {
                                // If the report file already exists, two empty lines are appended
                                // first to separate this run's header from what came before.
                                string logFilename = reportFolderPath + StringResources.GetString(3479);
                                if (IO.File.Exists(logFilename))
                                {
                                    AppendLogLine("");
                                    AppendLogLine("");
                                }
                                // The header is a separator line, then a prefix plus the current
                                // time in the resource date format, then the separator again.
                                DateTime myDateTime = DateTime.Now;
                                string formattedDate = myDateTime.ToString(StringResources.GetString(3508));
                                string dateLine = StringResources.GetString(3541) + formattedDate;
                                AppendLogLine(StringResources.GetString(3582));
                                AppendLogLine(dateLine);
                                AppendLogLine(StringResources.GetString(3582));

                                // Entry n holds the resource id of the label logged for kind n.
                                // The 39 entries cover kinds 0 to 38, and a kind outside that
                                // range logs no label.
                                int[] outputKindLabels =
                                {
                                    3740, 3775, 3810, 3847, 3882, 3917, 3954, 3991, 4026, 4061,
                                    4096, 4131, 4194, 4229, 4268, 4303, 4340, 4375, 4410, 4447,
                                    4482, 4553, 4588, 4639, 4680, 4723, 4774, 4861, 4920, 4991,
                                    5030, 5081, 5120, 5169, 5228, 5301, 5344, 5391, 5450
                                };
                                if (OutputKind >= 0 && OutputKind < outputKindLabels.Length)
                                {
                                    AppendLogLine(StringResources.GetString(outputKindLabels[OutputKind]));
                                }
                            }
                            catch
                            {

                            }
                            ShowStatusMessage(-1);

                            // Kinds 29 to 38 create no worker thread. Instead they set the output
                            // name, lock and trim the credential fields, clear Client, and run
                            // connectWorker in the background. A user-chosen folder name is used
                            // as is; the default name gets a separator and a timestamp appended,
                            // so default D at time T becomes D + separator + T.
                            if (OutputKind >= 29 && OutputKind <= 38)
                            {
                                DateTime myDateTime = DateTime.Now;
                                string formattedDate = myDateTime.ToString(StringResources.GetString(3508));
                                if (defaultFolderName != StringResources.GetString(3156))
                                    outputPathBox.Text = defaultFolderName;
                                else
                                    outputPathBox.Text = defaultFolderName + StringResources.GetString(5487) + formattedDate;
                                actionButton.Text = StringResources.GetString(3031);
                                UserNameTextBox.Enabled = false;
                                PasswordTextBox.Enabled = false;
                                Client = null;
                                // Surrounding whitespace is removed from both fields before
                                // connectWorker runs, and any exception here is ignored.
                                try
                                {
                                    UserNameTextBox.Text = UserNameTextBox.Text.Trim();
                                    PasswordTextBox.Text = PasswordTextBox.Text.Trim();
                                }
                                catch
                                {

                                }
                                connectWorker.RunWorkerAsync();
                            }
                            else
                            {
                                // A blank output path warns the user, calls ResetUi and starts
                                // nothing.
                                if (outputPathBox.Text.Trim() != string.Empty)
                                {
                                    // infoText picks between two groups of kinds. The first group
                                    // creates the output folder and starts one of many methods;
                                    // the second group handles kinds 4 and 22. If infoText matches
                                    // neither, no thread is started.
                                    if (infoText == StringResources.GetString(5490))
                                    {
                                        // The output folder is created if it is missing. Kinds 25
                                        // and 26 are excluded because they build their own folder
                                        // under profileFolderPath below.
                                        if (!IO.Directory.Exists(outputPathBox.Text) && OutputKind != 25 && OutputKind != 26)
                                        {
                                            IO.Directory.CreateDirectory(outputPathBox.Text);
                                        }

                                        // Several kinds share a method: 1, 2 and 11 use
                                        // ConvertFoldersMode2, 6 and 7 use ConvertToHtml, and
                                        // 15 to 19 use ConvertFoldersMode25.
                                        if (OutputKind == 1 || OutputKind == 2)
                                            workerThread = new Thread(new ThreadStart(ConvertFoldersMode2));
                                        else if (OutputKind == 0)
                                            workerThread = new Thread(new ThreadStart(ConvertFoldersMode1));
                                        else if (OutputKind == 3)
                                            workerThread = new Thread(new ThreadStart(ConvertFoldersMode20));
                                        else if (OutputKind == 5)
                                            workerThread = new Thread(new ThreadStart(ConvertToMbox));
                                        else if (OutputKind == 6 || OutputKind == 7)
                                            workerThread = new Thread(new ThreadStart(ConvertToHtml));
                                        else if (OutputKind == 8)
                                            workerThread = new Thread(new ThreadStart(ConvertFoldersMode6));
                                        else if (OutputKind == 9)
                                            workerThread = new Thread(new ThreadStart(ConvertFoldersMode7));
                                        else if (OutputKind == 10)
                                            workerThread = new Thread(new ThreadStart(ConvertFoldersMode8));

                                        // This chain is separate from the one above. Kinds 0 to 10
                                        // match none of its tests, so it never replaces a thread
                                        // chosen there.
                                        if (OutputKind == 11)
                                            workerThread = new Thread(new ThreadStart(ConvertFoldersMode2));
                                        else if (OutputKind == 12)
                                            workerThread = new Thread(new ThreadStart(ConvertToCsv));
                                        else if (OutputKind == 13)
                                            workerThread = new Thread(new ThreadStart(ConvertContacts));
                                        else if (OutputKind == 14)
                                            workerThread = new Thread(new ThreadStart(ConvertCalendarItems));
                                        else if (OutputKind >= 15 && OutputKind <= 19)
                                            workerThread = new Thread(new ThreadStart(ConvertFoldersMode25));
                                        else if (OutputKind == 20)
                                            workerThread = new Thread(new ThreadStart(ExtractAddresses));
                                        else if (OutputKind == 21)
                                            workerThread = new Thread(new ThreadStart(ConvertFoldersMode5));
                                        else if (OutputKind == 23)
                                        {
                                            // Kind 23 builds the archive path as the output path
                                            // plus a separator, a timestamp in its own format and
                                            // a suffix. It then extends the output path with a
                                            // subfolder and creates it. For example, output path P
                                            // yields archive P + separator + time + suffix, while
                                            // work goes into P plus the subfolder name.
                                            DateTime myDateTime = DateTime.Now;
                                            string formattedDate = myDateTime.ToString(StringResources.GetString(5507));
                                            archiveFilePath = outputPathBox.Text;
                                            archiveFilePath = archiveFilePath + StringResources.GetString(5528) + formattedDate + StringResources.GetString(5531);
                                            outputPathBox.Text = outputPathBox.Text + StringResources.GetString(5540);
                                            IO.Directory.CreateDirectory(outputPathBox.Text);
                                            workerThread = new Thread(new ThreadStart(ConvertToTarGz));
                                        }
                                        else if (OutputKind == 24)
                                            workerThread = new Thread(new ThreadStart(ConvertFoldersMode16));
                                        else if (OutputKind == 25 || OutputKind == 26)
                                        {
                                            // The profile folder found for the kind is the export
                                            // root. It is created if it is missing, and a
                                            // failure is ignored. If the root still does not
                                            // exist, the File.Create below throws and the outer
                                            // handler shows the error.
                                            nameFormatComboBox.Enabled = false;
                                            if (!IO.Directory.Exists(profileFolderPath))
                                            {
                                                try
                                                {
                                                    IO.Directory.CreateDirectory(profileFolderPath);
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            DateTime myDateTime = DateTime.Now;
                                            string formattedDate = myDateTime.ToString(StringResources.GetString(3508));
                                            // The marker file is named root + separator + name +
                                            // timestamp and is closed at once by Dispose.
                                            // File.Create truncates a file that already has that
                                            // name. The working folder is the same name plus a
                                            // suffix, and it becomes the displayed output path.
                                            currentOutputPath = profileFolderPath + StringResources.GetString(5528) + StringResources.GetString(5555) + formattedDate;
                                            IO.File.Create(currentOutputPath).Dispose();
                                            currentOutputPath = profileFolderPath + StringResources.GetString(5528) + StringResources.GetString(5555) + formattedDate + StringResources.GetString(5574);
                                            IO.Directory.CreateDirectory(currentOutputPath);
                                            outputPathBox.Text = currentOutputPath;
                                            workerThread = new Thread(new ThreadStart(ConvertToMailProfile));
                                        }
                                        else if (OutputKind == 27)
                                            workerThread = new Thread(new ThreadStart(ConvertAndZip));
                                        else if (OutputKind == 28)
                                            workerThread = new Thread(new ThreadStart(ConvertToFolders));

                                        // The UI is switched before Start: the button gets the
                                        // caption tested at the top of this branch, and source and
                                        // destination controls are disabled for the run.
                                        if (workerThread != null)
                                        {
                                            actionButton.Text = StringResources.GetString(3031);
                                            browseButton.Enabled = false;
                                            nameFormatComboBox.Enabled = false;
                                            outputKindComboBox.Enabled = false;
                                        }
                                        workerThread.Start();
                                    }
                                    else if (infoText == StringResources.GetString(5583))
                                    {
                                        if (OutputKind == 4)
                                            workerThread = new Thread(new ThreadStart(MergeIntoPst));
                                        else if (OutputKind == 22)
                                            workerThread = new Thread(new ThreadStart(ConvertToNotes));

                                        // Unlike the first group, this group leaves browseButton
                                        // unchanged.
                                        if (workerThread != null)
                                        {
                                            actionButton.Text = StringResources.GetString(3031);
                                            nameFormatComboBox.Enabled = false;
                                            outputKindComboBox.Enabled = false;
                                        }
                                        workerThread.Start();
                                    }
                                }
                                else
                                {
                                    string msgEmptyOutputPath = StringResources.GetString(5596);
                                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                                    MessageBox.Show(msgEmptyOutputPath, messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                                    ResetUi();
                                    return;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The full exception text, including its stack trace, is shown in a plain
                        // message box.
                        System.Windows.Forms.MessageBox.Show(ex.ToString());
                    }
                    // Returning here keeps the counter from passing this step, so every later
                    // press comes back into this branch.
                    return;
                }

                // The new counter value is passed to UpdateWizardStep before any step-specific
                // setup.
                wizardStep++;
                UpdateWizardStep(wizardStep);
                // On reaching step 3, skipPstSearch is reset, and both the tree and mailboxNames
                // are emptied so the scan fills them from nothing. The options group and scan indicator
                // are shown and scanButton is disabled before scanWorker starts in the background.
                if (wizardStep == 3)
                {
                    skipPstSearch = false;

                    if (rootNode != null)
                        rootNode.Nodes.Clear();
                    if (folderTree != null)
                        folderTree.Nodes.Clear();
                    mailboxNames.Clear();

                    scanGroupBox.Visible = true;
                    scanIndicator.Visible = true;
                    scanButton.Enabled = false;
                    scanWorker.RunWorkerAsync();
                }
            }
        }
    }
}
