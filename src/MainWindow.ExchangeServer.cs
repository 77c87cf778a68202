/*
 * Resets the form between runs and connects to an Exchange server through the Aspose EWS client
 * before starting background work. ExchangeServerOption checks the credential fields, builds the
 * EWS address from the host, splits the user name, connects and stores mailbox info. If the
 * per-mailbox box is checked it lists the mailboxes and stops there; otherwise it calls
 * StartMailboxThread. StartMailboxThread and StartExportThread run on the UI thread, lock the
 * credential controls and start UploadToExchange or UploadToOffice365 on workerThread. Failure
 * paths end in ResetUi, which lays out controls by OutputKind and clears the counters and
 * collections shared with the worker.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using MailBee.Mime;
using Resources;

namespace WelneLix
{
    public partial class MainWindow : System.Windows.Forms.Form
	{
        /// <summary>
        /// Can be called from any thread, including from failure paths in the methods below, and
        /// always ends with the form ready for a new run.
        /// </summary>
        private void ResetUi()
        {
            try
            {
                // A call from a worker thread is re-run on the UI thread through Invoke, because
                // WinForms controls may only be touched by the thread that created them.
                if (this.mainPanel.InvokeRequired == false) // no invoke required for calling control, can do it directly.
                {
                    imapSeparator = "";
                    this.workerThread = null;
                    this.actionButton.Enabled = true;
                    this.progressBar.Visible = false;
                    this.progressLabel.Visible = false;
                    this.currentPathLabel.Visible = false;
                    this.actionButton.Text = "Convert";
                    stopRequested = false;
                    this.outputKindComboBox.Enabled = true;
                    // Clears per-run state so that items, addresses and split-file numbering from
                    // a previous run do not carry into the next one.
                    convertedItems.Clear();
                    seenAddresses.Clear();
                    outputSplit = false;
                    splitPartNumber = 0;
                    // For kinds 32 to 34 with per-mailbox mode checked, the button reads Upload,
                    // not Convert.
                    if (OutputKind == 32 || OutputKind == 33 || OutputKind == 34)
                    {
                        if (perMailboxCheckBox.Checked)
                        {
                            this.actionButton.Text = "Upload";
                        }
                    }

                    // These eight kinds hide and disable the name format selector, and every other
                    // kind shows and enables it.
                    if (OutputKind == 4 ||
                        OutputKind == 5 ||
                        OutputKind == 20 ||
                        OutputKind == 22 ||
                        OutputKind == 25 ||
                        OutputKind == 26 ||
                        OutputKind == 27 ||
                        OutputKind == 28)
                    {
                        this.nameFormatComboBox.Enabled = false;
                        this.nameFormatLabel.Visible = false;
                        this.nameFormatComboBox.Visible = false;
                    }
                    else
                    {
                        this.nameFormatComboBox.Visible = true;
                        this.nameFormatLabel.Visible = true;
                        this.nameFormatComboBox.Enabled = true;
                    }

                    // Kinds 29 to 38 share a server layout: the client is dropped, the local path
                    // controls are hidden and the credential controls are shown and enabled.
                    if (OutputKind == 29 ||
                        OutputKind == 30 ||
                        OutputKind == 31 ||
                        OutputKind == 32 ||
                        OutputKind == 33 ||
                        OutputKind == 34 ||
                        OutputKind == 35 ||
                        OutputKind == 36 ||
                        OutputKind == 37 ||
                        OutputKind == 38)
                    {
                        try
                        {
                            // The empty catch lets the reset continue when Client is null or
                            // already disposed.
                            this.Client.Dispose();
                        }
                        catch
                        {
                        }
                        this.Client = null;
                        this.infoText = "Select landing folder";

                        this.nameFormatComboBox.Enabled = false;
                        this.nameFormatComboBox.Visible = false;
                        this.nameFormatLabel.Visible = false;
                        this.pathLabel.Visible = false;
                        this.outputPathBox.Visible = false;
                        this.browseButton.Visible = false;

                        this.userLabel.Visible = true;
                        this.UserNameTextBox.Visible = true;

                        // Kind 32 asks only for a user name, so the password controls are hidden
                        // for it alone.
                        if (OutputKind == 32)
                        {
                            this.passwordLabel.Visible = false;
                            this.PasswordTextBox.Visible = false;
                        }
                        else
                        {
                            this.passwordLabel.Visible = true;
                            this.PasswordTextBox.Visible = true;
                        }

                        this.UserNameTextBox.Enabled = true;
                        this.PasswordTextBox.Enabled = true;
                        this.HostTextBox.Enabled = true;
                        this.PortTextBox.Enabled = true;

                    }

                    // Runs for every kind, so server kinds also get an enabled, empty path box
                    // even while it is hidden.
                    this.outputPathBox.Enabled = true;
                    this.browseButton.Enabled = true;
                    walkStopped = false;
                    restartRequested = false;
                    this.enableOptionCheckBox.Enabled = true;
                    this.outputPathBox.Text = "";
                    FolderCreated = false;
                    processedCount = 0;
                }
                else
                {
                    // Invoke blocks the worker until the UI thread has finished the reset.
                    Invoke(new FinishHandler(ResetUi)); // using a delegate.
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the clicked menu text into the second cell of the grid row whose index is stored
        /// in rowMenuStrip.Tag. Tag must hold a boxed int, or the cast throws.
        /// </summary>
        private void OnRowMenuItemClick(object sender, EventArgs e)
        {
            // Senders that are not ToolStripItem are ignored.
            if (!(sender is ToolStripItem)) return;
            var item = (ToolStripItem)sender;
            // The "Merged to Contacts" choice is stored as an empty string, not as its label.
            if (item.Text == "Merged to Contacts")
            {
                this.mailboxMapGrid.Rows[(int)rowMenuStrip.Tag].Cells[1].Value = "";
                
            }
            else this.mailboxMapGrid.Rows[(int)rowMenuStrip.Tag].Cells[1].Value = item.Text;


        }

        /// <summary>
        /// Connects to Exchange Web Services with the entered credentials. Per-mailbox mode ends
        /// after the mailbox list is loaded; otherwise the upload thread is started.
        /// </summary>
        public void ExchangeServerOption()
        {
            string strMessage = null;
            System.Windows.Forms.MessageBoxButtons buttons;
            // Because of Trim, a field of spaces alone counts as empty; a missing field shows a
            // warning and resets the form.
            if (UserNameTextBox.Text.Trim() == string.Empty || PasswordTextBox.Text.Trim() == string.Empty || HostTextBox.Text.Trim() == string.Empty)
            {
                strMessage = "Please complete all fields to start conversion";
                buttons = MessageBoxButtons.OK;
                System.Windows.Forms.MessageBox.Show(strMessage, messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                this.ResetUi();
                return;
            }

            try
            {
                try
                {
                    if (perMailboxCheckBox.Checked) UpdateSearchProgress(0);
                    else ShowStatusMessage(-1);

                    
                    // The protocol is replaced only when the current value is non-zero, so a value
                    // of 0 (SystemDefault on newer frameworks) is left as it is.
                    int securityProtocol = (int)ServicePointManager.SecurityProtocol;
                    try
                    {
                        if (securityProtocol != 0)
                        {

                            // Assignment replaces the flags, so only TLS 1.2 is offered after this
                            // line.
                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        }
                    }
                    catch
                    {
                    }

                    string loginUrl = "https://" + HostTextBox.Text + "/EWS/Exchange.asmx";

                    // A backslash takes precedence over "@", so "a\b@c" splits at the backslash.
                    int separatorPosition = UserNameTextBox.Text.IndexOf("\\");
                    if (separatorPosition == -1)
                    {
                        separatorPosition = UserNameTextBox.Text.IndexOf("@");
                    }

                    string domain = string.Empty;
                    string username = "";

                    // Example: "a\b" gives username "a" and domain "b". With no separator, the
                    // whole text goes into domain and username stays empty.
                    if (separatorPosition != -1)
                    {
                        username = UserNameTextBox.Text.Substring(0, separatorPosition);
                        domain = UserNameTextBox.Text.Substring(separatorPosition + 1);
                    }
                    else
                    {
                        domain = UserNameTextBox.Text;
                    }

                    try
                    {
                        username = username.Trim();
                        domain = domain.Trim();
                    }
                    catch
                    {

                    }


                    // The arguments go in the order: address, the domain variable, the untrimmed
                    // password, then the username variable.
                    Client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient(loginUrl, domain, PasswordTextBox.Text, username);
                    // Folder paths from this client use "/" as the separator.
                    Client.UseSlashAsFolderSeparator = true;
                    // This server call is where a wrong host or wrong credentials throw, which
                    // sends control to the generic message in the catch below.
                    mailboxInfo = this.Client.GetMailboxInfo();

                    if (this.Client == null)
                    {
                        string sMsg = "Please verify all data is correct to connect to the Exchange Server.";
                        System.Windows.Forms.MessageBox.Show(sMsg, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        this.ResetUi();
                        return;
                    }
                    selectedMailboxInfo = this.mailboxInfo;

                    // Per-mailbox mode loads the mailbox list, reports progress stage 1 and
                    // returns without starting a thread.
                    if (perMailboxCheckBox.Checked)
                    {
                        try
                        {
                            mailboxes = this.Client.GetMailboxes();
                            this.hasMailboxes = true;
                            UpdateSearchProgress(1);
                            return;
                        }
                        catch (System.Exception ex)
                        {
                            // Shows the raw exception text here rather than the generic message.
                            System.Windows.Forms.MessageBox.Show(ex.Message);
                            this.ResetUi();
                            return;
                        }
                    }
                    else this.hasMailboxes = false;

                }
                catch (System.Exception)
                {
                    string sMsg = "Please verify all data is correct to connect to the Exchange Server.";
                    System.Windows.Forms.MessageBox.Show(sMsg, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.ResetUi();
                    return;
                }
                // Reached only when per-mailbox mode is off and the connection succeeded.
                StartMailboxThread();
            }
            catch (System.Exception)
            {
                // Handles exceptions that escape the inner handlers, using a message from the
                // resource table.
                string sMsg = StringResources.GetString(23938);
                System.Windows.Forms.MessageBox.Show(sMsg, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.ResetUi();
            }
        }

        /// <summary>
        /// Starts UploadToExchange on workerThread and switches the action button into its Stop
        /// role; calls from other threads are marshalled to the UI thread.
        /// </summary>
        private void StartMailboxThread()
        {
            try
            {
                if (this.mainPanel.InvokeRequired == false) // no invoke required for calling control, can do it directly.
                {
                    this.actionButton.Enabled = true;
                    // workerThread is the field ResetUi clears, so a later reset drops this
                    // reference.
                    this.workerThread = new Thread(new ThreadStart(UploadToExchange));

                    if (this.workerThread != null)
                    {
                        // Host, user and password are locked so they cannot change while the
                        // upload is running.
                        this.actionButton.Text = "Stop";
                        this.browseButton.Enabled = false;
                        this.UserNameTextBox.Enabled = false;
                        this.PasswordTextBox.Enabled = false;
                        this.HostTextBox.Enabled = false;
                    }
                    this.workerThread.Start();
                }
                else
                {

                    ResetHandler handler = new ResetHandler(StartMailboxThread); // Creating the delegate instead
                    // Invoke waits until the UI thread has started the thread.
                    this.Invoke(handler);
                }
            }
            catch
            {
                // If the thread cannot be created or started, the form is reset.
                this.ResetUi();
            }
        }

        /// <summary>
        /// Same steps as StartMailboxThread, but runs UploadToOffice365 and leaves the host box
        /// enabled.
        /// </summary>
        private void StartExportThread()
        {
            try
            {
                if (this.mainPanel.InvokeRequired == false) // no invoke required for calling control, can do it directly.
                {
                    this.actionButton.Enabled = true;
                    // The thread is stored in the same workerThread field, so this run and the
                    // Exchange run share that field.
                    this.workerThread = new Thread(new ThreadStart(UploadToOffice365));

                    if (this.workerThread != null)
                    {
                        this.actionButton.Text = "Stop";
                        this.browseButton.Enabled = false;
                        this.UserNameTextBox.Enabled = false;
                        this.PasswordTextBox.Enabled = false;

                    }
                    this.workerThread.Start();
                }
                else
                {

                    CompletedHandler handler = new CompletedHandler(StartExportThread); // Creating the delegate instead
                    this.Invoke(handler);
                }
            }
            catch
            {
                this.ResetUi();
            }
        }
    }
}
