/*
 * Checks the IMAP destination settings and then starts the upload on a worker thread. It also
 * builds default and user-chosen output paths. ImapOption either trusts TryCreateFolder or picks
 * Host and ServerPort from OutputKind, logs in with an Aspose ImapClient, and makes sure the
 * target mailbox folder exists. On failure it retries with fallback hosts and finally shows a
 * kind-specific message and calls ResetUi. Once a check succeeds, StartConversionSafe moves to the
 * UI thread, locks the input controls and runs UploadToImap on a new thread. ConversionDoWork
 * routes to the option method for the current OutputKind, and BrowseOutputFolder and
 * InitializeDefaults compose paths from defaultFolderName plus a timestamp.
 */
namespace WelneLix
{
    using Aspose.Email.Clients.Imap;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using Resources;


    public partial class MainWindow : Form
    {
        #region Gmail
        /// <summary>
        /// Runs up to three connection attempts before giving up, and returns early on every
        /// failure path. StartConversionSafe is reached only after TryCreateFolder returns true or
        /// after one attempt ends without an exception. imapLibrary records which of the two routes
        /// was taken: 1 for TryCreateFolder, 0 for this method's own ImapClient check.
        /// </summary>
        public void ImapOption()
        {
            imapSeparator = string.Empty;
            // Declared outside the try blocks so the fallback handlers can dispose or replace the
            // client left by an earlier attempt.
            ImapClient client = null;
            // When this returns true, the login and folder checks below are skipped entirely and
            // the upload starts at once.
            if (TryCreateFolder())
            {
                imapLibrary = 1;
                StartConversionSafe();
            }
            else
            {
                imapLibrary = 0;

                #region to check gmail connection and craete folder
                try
                {

                    // Both fields must be non-blank after trimming; otherwise the else branch near
                    // the end shows a prompt chosen by OutputKind. The values stored later are the
                    // untrimmed text.
                    if (UserNameTextBox.Text.Trim() != string.Empty && PasswordTextBox.Text.Trim() != string.Empty)
                    {
                        #region imap

                        // In these IMAP modes the output box holds the mailbox folder name that is
                        // checked and created on the server, not a disk path.
                        string mailBox = outputPathBox.Text;
                        try
                        {
                            ShowStatusMessage(-1);
                            // Stays empty for kinds 36, 37 and 38 and for any unlisted kind. Since
                            // Contains with an empty string always matches, the user name is then
                            // sent unchanged.
                            string domain = string.Empty;
                            #region gsuit
                            // Kinds 29 and 35 share one domain suffix and host. Every preset uses
                            // port 993, the standard port for IMAP over TLS.
                            if ((OutputKind == 29) || (OutputKind == 35))
                            {

                                domain = StringResources.GetString(24755);
                                Host = StringResources.GetString(24776);
                                ServerPort = 993;

                            }
                            #endregion

                            #region icloud
                            else if (OutputKind == 31)
                            {
                                domain = StringResources.GetString(24805);
                                Host = StringResources.GetString(24826);
                                ServerPort = 993;
                            }
                            #endregion

                            #region Outlook

                            else if (OutputKind == 36)
                            {
                                domain = "";
                                Host = StringResources.GetString(24865);
                                ServerPort = 993;
                            }
                            #endregion

                            #region Other

                            else if (OutputKind == 37)
                            {
                                domain = "";
                                Host = StringResources.GetString(24922);
                                ServerPort = 993;
                            }
                            #endregion

                            #region other
                            else if (OutputKind == 38)
                            {
                                // Kind 38 takes host and port from the text boxes. The host is
                                // checked first, so when both are blank the host message is shown,
                                // and the method returns without connecting.
                                if (HostTextBox.Text.Trim() == string.Empty || PortTextBox.Text.Trim() == string.Empty)
                                {

                                    #region SWV

                                    string info = string.Empty;
                                    if (HostTextBox.Text.Trim() == string.Empty)
                                    {
                                        info = StringResources.GetString(24985);
                                    }
                                    else
                                    {
                                        info = StringResources.GetString(25042);
                                    }

                                    var buttons = MessageBoxButtons.OK;
                                    MessageBox.Show(info, this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                                    ResetUi();
                                    return;
                                    #endregion
                                }
                                else
                                {
                                    domain = "";
                                    Host = HostTextBox.Text;
                                    // The parse result is not checked; on non-numeric text
                                    // TryParse sets ServerPort to 0, and the connection attempt
                                    // below then fails into the fallback handler.
                                    int.TryParse(PortTextBox.Text, out ServerPort);
                                }
                            }
                            #endregion

                            #region userName
                            UserName = UserNameTextBox.Text;
                            Password = PasswordTextBox.Text;
                            #endregion

                            #region initialize
                            // The domain suffix is appended only when the lower-cased, trimmed
                            // name does not already contain it. For example, "alice" with suffix D
                            // logs in as "alice" followed by D, and fullUserName keeps that
                            // combined form.
                            string fullUserName = UserName;
                            if (UserName.ToLower().Trim().Contains(domain))
                            {
                                client = new ImapClient(Host, ServerPort, fullUserName, Password);
                            }
                            else
                            {
                                client = new ImapClient(Host, ServerPort, fullUserName + domain, Password);
                                fullUserName += domain;
                            }
                            // The first attempt allows 40000 ms; the fallback attempts below use
                            // 15000 ms.
                            client.Timeout = 40000;

                            // Serves as the login probe. Any exception here, such as rejected
                            // credentials or an unreachable host, jumps to the fallback catch
                            // before any folder work is done.
                            client.GetFolderInfo(StringResources.GetString(26809));
                            #endregion

                            #region check & craete mailbox
                            // A missing folder is created. If creation throws, it is retried once
                            // with a fixed prefix, and the prefixed name is written back to the
                            // output box. FolderCreated is set only on that prefixed route.
                            if (!client.ExistFolder(mailBox))
                            {
                                try
                                {
                                    client.CreateFolder(mailBox);
                                }
                                catch
                                {
                                    mailBox = StringResources.GetString(26739) + mailBox;
                                    client.CreateFolder(mailBox);
                                    SetOutputPathText(mailBox);
                                    FolderCreated = true;
                                }
                            }
                            #endregion

                            // UserName is replaced with the domain-qualified name only after the
                            // whole first attempt succeeds. The fallback attempts therefore log in
                            // with the raw text-box value.
                            client.Dispose();
                            UserName = fullUserName;
                        }
                        catch (Exception)
                        {
                            #region entry imap
                            // Kinds 36 and 37 switch to an alternate host for the retry; every
                            // other kind retries the same Host and ServerPort with the shorter
                            // timeout.
                            if (OutputKind == 36)
                            {
                                Host = StringResources.GetString(26752);
                                ServerPort = 993;

                            }
                            else if (OutputKind == 37)
                            {

                                Host = StringResources.GetString(25107);
                                ServerPort = 993;

                            }
                            try
                            {
                                // Starts again from the current output box text rather than a name
                                // that may have been prefixed during the failed attempt.
                                mailBox = outputPathBox.Text;
                                // The client is still null here if the first constructor threw, so
                                // it is disposed only when set.
                                if (client != null)
                                    client.Dispose();
                                client = new ImapClient(Host, ServerPort, UserName, Password);
                                client.Timeout = 15000;
                                client.GetFolderInfo(StringResources.GetString(26809));
                                if (!client.ExistFolder(mailBox))
                                {
                                    try
                                    {
                                        client.CreateFolder(mailBox);
                                    }
                                    catch
                                    {
                                        mailBox = StringResources.GetString(26739) + mailBox;
                                        client.CreateFolder(mailBox);
                                        SetOutputPathText(mailBox);
                                        FolderCreated = true;
                                    }
                                }
                                client.Dispose();
                            }

                            catch
                            {
                                #region method
                                // For every kind except 37 the second failure is final: show the
                                // message for the kind, reset the UI and return. Kind 37 falls
                                // through to a third attempt with another host.
                                if (OutputKind != 37)
                                {
                                    client.Dispose();
                                    var buttons = MessageBoxButtons.OK;
                                    if (OutputKind == 29 || OutputKind == 35)
                                    {
                                        string link = StringResources.GetString(25233);
                                        MessageBox.Show(link, this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                                        // Process.Start passes a resource string to the system
                                        // shell after the message box is closed. Kind 31 below
                                        // does the same with a different string.
                                        Process.Start(new ProcessStartInfo(StringResources.GetString(25699)));


                                    }
                                    else if (OutputKind == 31)
                                    {
                                        MessageBox.Show(StringResources.GetString(25798), this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                                        Process.Start(StringResources.GetString(26304));
                                    }
                                    else if (OutputKind == 36 || OutputKind == 37 || OutputKind == 38)
                                    {
                                        MessageBox.Show(StringResources.GetString(26425), this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                                    }
                                    ResetUi();
                                    return;
                                }
                                #endregion
                                // Third host, used only for kind 37. It repeats the same probe and
                                // folder check as the earlier attempts.
                                Host = StringResources.GetString(25170);
                                ServerPort = 993;

                                try
                                {
                                    mailBox = outputPathBox.Text;
                                    client.Dispose();
                                    client = new ImapClient(Host, ServerPort, UserName, Password);
                                    client.Timeout = 15000;
                                    client.GetFolderInfo(StringResources.GetString(26809));
                                    if (!client.ExistFolder(mailBox))
                                    {
                                        try
                                        {
                                            client.CreateFolder(mailBox);
                                        }
                                        catch
                                        {
                                            mailBox = StringResources.GetString(26739) + mailBox;
                                            client.CreateFolder(mailBox);
                                            SetOutputPathText(mailBox);
                                            FolderCreated = true;
                                        }
                                    }
                                    client.Dispose();
                                }
                                catch
                                {
                                    #region last
                                    // Final failure handler; it shows the same kind-specific
                                    // messages as the second-attempt handler before resetting the
                                    // UI.
                                    client.Dispose();
                                    var buttons = MessageBoxButtons.OK;
                                    if (OutputKind == 29 || OutputKind == 35)
                                    {
                                        string link = StringResources.GetString(25233);
                                        MessageBox.Show(link, this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                                        Process.Start(new ProcessStartInfo(StringResources.GetString(25699)));


                                    }
                                    else if (OutputKind == 31)
                                    {
                                        MessageBox.Show(StringResources.GetString(25798), this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                                        Process.Start(StringResources.GetString(26304));
                                    }
                                    else if (OutputKind == 36 || OutputKind == 37 || OutputKind == 38)
                                    {
                                        MessageBox.Show(StringResources.GetString(26425), this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                                    }
                                    ResetUi();
                                    return;
                                    #endregion
                                }
                            }
                            #endregion
                        }

                        // Reached only when one of the three attempts completed without throwing;
                        // every failure path above returns first.
                        StartConversionSafe();

                        #endregion
                    }
                    else
                    {
                        // Credentials were blank. A kind outside 29, 31 and 35–38 leaves info
                        // empty, so an empty message box is shown.
                        string info = string.Empty;
                        if (OutputKind == 29)
                        {
                            info = StringResources.GetString(24011);
                        }
                        else if (OutputKind == 31)
                        {
                            info = StringResources.GetString(24106);
                        }
                        else if (OutputKind == 35)
                        {
                            info = StringResources.GetString(24201);
                        }
                        else if (OutputKind == 36)
                        {
                            info = StringResources.GetString(24300);
                        }
                        else if (OutputKind == 37)
                        {
                            info = StringResources.GetString(24403);
                        }
                        else if (OutputKind == 38)
                        {
                            info = StringResources.GetString(24518);
                        }

                        var buttons = MessageBoxButtons.OK;
                        MessageBox.Show(info, this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                        ResetUi();
                    }
                }
                catch (Exception)
                {
                    // Catches any exception escaping the inner handlers, including ones thrown
                    // while showing messages or starting a process, and ends with a generic
                    // message and ResetUi.
                    string info = StringResources.GetString(23938);
                    var buttons = MessageBoxButtons.OK;
                    MessageBox.Show(info, this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                    ResetUi();
                }
                #endregion

            }
        }

        #endregion

        #region start conversion
        /// <summary>
        /// Off the UI thread it re-runs itself through Invoke. On the UI thread it relabels the
        /// action button, disables the browse, credential, host and port inputs, and starts
        /// UploadToImap on a new thread stored in workerThread. Any exception resets the UI
        /// instead.
        /// </summary>
        private void StartConversion()
        {
            try
            {
                if (!this.mainPanel.InvokeRequired)
                {
                    actionButton.Enabled = true;
                    workerThread = new Thread(new ThreadStart(UploadToImap));
                    if (workerThread != null)
                    {
                        actionButton.Text = StringResources.GetString(3031);
                        browseButton.Enabled = false;
                        UserNameTextBox.Enabled = false;
                        PasswordTextBox.Enabled = false;
                        HostTextBox.Enabled = false;
                        PortTextBox.Enabled = false;


                    }
                    // The controls are changed before Start, so the user cannot edit the settings
                    // while UploadToImap runs.
                    workerThread.Start();
                }
                else
                {
                    // Invoke blocks the calling thread until the UI thread has run this method;
                    // the empty array is passed because it takes no arguments.
                    this.Invoke(new StartConversionHandler(StartConversion), new object[0]);
                }
            }
            catch
            {
                ResetUi();
            }
        }
        #endregion
        #region start conversion
        /// <summary>
        /// Same steps as StartConversion, marshalled through its own delegate type. ImapOption
        /// calls this variant.
        /// </summary>
        private void StartConversionSafe()
        {
            try
            {
                if (!this.mainPanel.InvokeRequired)
                {
                    actionButton.Enabled = true;
                    workerThread = new Thread(new ThreadStart(UploadToImap));
                    if (workerThread != null)
                    {
                        actionButton.Text = StringResources.GetString(3031);
                        browseButton.Enabled = false;
                        UserNameTextBox.Enabled = false;
                        PasswordTextBox.Enabled = false;
                        HostTextBox.Enabled = false;
                        PortTextBox.Enabled = false;


                    }
                    workerThread.Start();
                }
                else
                {
                    this.Invoke(new StartConversionSafeHandler(StartConversionSafe), new object[0]);
                }
            }
            catch
            {
                ResetUi();
            }
        }
        #endregion

        #region doWork
        /// <summary>
        /// Its signature matches a BackgroundWorker DoWork handler. Kinds 29, 31 and 35–38 go
        /// through IMAP, with the checkbox choosing between ImapOption and ChilkatImapOption; 30
        /// and 32 route to Office365Option, and 33 and 34 to ExchangeServerOption. Any other kind
        /// does nothing, and any exception from these calls is discarded here.
        /// </summary>
        private void ConversionDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (OutputKind == 29 || OutputKind == 31 || OutputKind == 35 || OutputKind == 36 || OutputKind == 37 || OutputKind == 38)
                {
                    if (!useChilkatCheckBox.Checked)
                    {
                        ImapOption();
                    }
                    else
                    {
                        ChilkatImapOption();
                    }
                }

                else
                {
                    if (OutputKind == 30 || OutputKind == 32)
                    {
                        Office365Option(this, EventArgs.Empty);
                    }
                    else if (OutputKind == 33 || OutputKind == 34)
                    {
                        ExchangeServerOption();

                    }




                }
            }
            catch
            {

            }
        }
        #endregion

        #region browse output folder
        /// <summary>
        /// Kinds other than 4 and 22 pick a folder and create it on disk. Kind 4 only composes a
        /// path, and kind 22 asks for a file name through a save dialog. When defaultFolderName
        /// still equals its default resource value, a timestamp is appended so repeated runs get
        /// distinct names; a custom name is used as is.
        /// </summary>
        private void BrowseOutputFolder(object sender, EventArgs e)
        {
            string folderDate;

            if (OutputKind != 4 && OutputKind != 22)
            {
                if (destFolderDialog.ShowDialog() == DialogResult.OK)
                {
                    DateTime myDateTime = DateTime.Now;
                    // The timestamp is formatted with a pattern taken from resources; it is taken
                    // once, when the dialog closes with OK.
                    folderDate = myDateTime.ToString(StringResources.GetString(3508));
                    string targetPath = destFolderDialog.SelectedPath;
                    if (defaultFolderName != StringResources.GetString(3156))
                        targetPath += StringResources.GetString(5528) + defaultFolderName;
                    else
                        targetPath += StringResources.GetString(5528) + defaultFolderName + StringResources.GetString(5487) + folderDate;

                    // Kinds 25 and 26 create an empty file at the composed path and then a
                    // directory at that path plus a resource suffix. The directory becomes the
                    // output path and is also stored in selectedOutputPath.
                    if (OutputKind == 25 || OutputKind == 26)
                    {
                        currentOutputPath = targetPath;
                        FileStream createdFile = File.Create(currentOutputPath);
                        // File.Create returns an open stream; disposing it at once releases the
                        // handle and leaves the file empty.
                        createdFile.Dispose();
                        currentOutputPath = targetPath + StringResources.GetString(5574);
                        Directory.CreateDirectory(currentOutputPath);
                        outputPathBox.Text = currentOutputPath;
                    }
                    else
                    {
                        // Directory.CreateDirectory succeeds without error when the folder already
                        // exists.
                        Directory.CreateDirectory(targetPath);
                        outputPathBox.Text = targetPath;
                    }
                    infoText = StringResources.GetString(5490);

                    if (OutputKind == 25 || OutputKind == 26)
                    {
                        selectedOutputPath = outputPathBox.Text;
                    }

                }
            }
            else
            {
                if (OutputKind == 4)
                {
                    DateTime myDateTime = DateTime.Now;
                    folderDate = myDateTime.ToString(StringResources.GetString(3508));
                    string outputName = string.Empty;
                    if (defaultFolderName != StringResources.GetString(3156))
                    {
                        // Concatenating a one-element array yields defaultFolderName itself.
                        string[] parts = { defaultFolderName };
                        outputName = string.Concat(parts);
                    }
                    else
                        outputName = defaultFolderName + StringResources.GetString(5487) + folderDate;

                    // The name is composed before the dialog opens; nothing is created on disk for
                    // kind 4, only the output box and infoText change.
                    if (destFolderDialog.ShowDialog() == DialogResult.OK)
                    {
                        string targetPath = destFolderDialog.SelectedPath;
                        targetPath += StringResources.GetString(5528) + outputName;
                        outputPathBox.Text = targetPath;
                        infoText = StringResources.GetString(5583);
                    }
                }

                else
                {
                    if (OutputKind == 22)
                    {
                        DateTime myDateTime = DateTime.Now;
                        folderDate = myDateTime.ToString(StringResources.GetString(3508));
                        string outputName = string.Empty;
                        if (defaultFolderName != StringResources.GetString(3156))
                        {
                            string[] parts = { defaultFolderName };
                            outputName = string.Concat(parts);
                        }
                        else
                            outputName = defaultFolderName + StringResources.GetString(5487) + folderDate;

                        // The composed name pre-fills the save dialog, and the output box changes
                        // only if the user confirms.
                        saveFileDialog.FileName = outputName;
                        saveFileDialog.Filter = StringResources.GetString(19312);
                        if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            outputPathBox.Text = saveFileDialog.FileName;
                            infoText = StringResources.GetString(5583);
                        }
                    }

                }
            }

        }
        #endregion

        #region initialize defaults
        /// <summary>
        /// Resets the output settings to the Desktop with kind 4 and builds timestamped default
        /// names. defaultFolderName is replaced by the label text only when the current-label
        /// option and merge checkbox are both checked and the label is non-empty. Exceptions are
        /// swallowed; the date filter is reset outside the try so it runs even after a failure, and
        /// the method returns true in every case.
        /// </summary>
        private bool InitializeDefaults()
        {
            try
            {
                defaultFolderName = StringResources.GetString(3156);

                if (rdbCurrentLabel.Checked == true)
                {
                    if (chkMergeIntoSingleFile.Checked == true)
                    {
                        if (txtCurrentLabel.Text.Length > 0)
                        {
                            defaultFolderName = txtCurrentLabel.Text;
                        }
                    }
                }

                cmbAttachmentMode.SelectedIndex = 0;
                nameFormat = 0;
                nameFormatComboBox.SelectedIndex = 0;
                outputKindComboBox.SelectedIndex = 4;
                OutputKind = 4;
                nameFormatComboBox.Enabled = true;
                outputPathBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                // Read before the file name is appended below, so the dialog starts in the bare
                // Desktop folder.
                saveFileDialog.InitialDirectory = outputPathBox.Text;
                infoText = StringResources.GetString(5583);
                DateTime myDateTime = DateTime.Now;
                string folderDate = myDateTime.ToString(StringResources.GetString(3508));
                // The file name is a resource prefix plus the timestamp. It fills both the save
                // dialog and the output box, giving Desktop, separator, prefix and timestamp.
                string fileName = StringResources.GetString(26820) + folderDate;
                saveFileDialog.FileName = fileName;
                outputPathBox.Text = outputPathBox.Text + StringResources.GetString(5528) + fileName;
                string destPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                // defaultOutputPath uses the same timestamp as the file name but is built from
                // defaultFolderName, so it can differ from the output box when a label name was
                // chosen above.
                destPath += StringResources.GetString(5528) + defaultFolderName + StringResources.GetString(5487) + folderDate;
                defaultOutputPath = destPath;
            }
            catch
            {

            }
            cmbDateFilter.SelectedIndex = 0;

            return true;
        }
        #endregion
    }
}
