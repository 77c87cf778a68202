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
        private void ResetUi()
        {
            try
            {
                if (this.mainPanel.InvokeRequired == false) // no invoke required for calling control, can do it directly.
                {
                    LastError = "";
                    this.workerThread = null;
                    this.actionButton.Enabled = true;
                    this.progressBar.Visible = false;
                    this.progressLabel.Visible = false;
                    this.statusLabel2.Visible = false;
                    this.actionButton.Text = "Convert";
                    ConvertEnabled = false;
                    this.sourceComboBox.Enabled = true;
                    convertedItems.Clear();
                    seenAddresses.Clear();
                    isExporting = false;
                    progressValue = 0;
                    if (ServerKind == 32 || ServerKind == 33 || ServerKind == 34)
                    {
                        if (perMailboxCheckBox.Checked)
                        {
                            this.actionButton.Text = "Upload";
                        }
                    }

                    if (ServerKind == 4 ||
                        ServerKind == 5 ||
                        ServerKind == 20 ||
                        ServerKind == 22 ||
                        ServerKind == 25 ||
                        ServerKind == 26 ||
                        ServerKind == 27 ||
                        ServerKind == 28)
                    {
                        this.folderComboBox.Enabled = false;
                        this.folderLabel.Visible = false;
                        this.folderComboBox.Visible = false;
                    }
                    else
                    {
                        this.folderComboBox.Visible = true;
                        this.folderLabel.Visible = true;
                        this.folderComboBox.Enabled = true;
                    }

                    if (ServerKind == 29 ||
                        ServerKind == 30 ||
                        ServerKind == 31 ||
                        ServerKind == 32 ||
                        ServerKind == 33 ||
                        ServerKind == 34 ||
                        ServerKind == 35 ||
                        ServerKind == 36 ||
                        ServerKind == 37 ||
                        ServerKind == 38)
                    {
                        try
                        {
                            this.Client.Dispose();
                        }
                        catch
                        {
                        }
                        this.Client = null;
                        this.infoText = "Select landing folder";

                        this.folderComboBox.Enabled = false;
                        this.folderComboBox.Visible = false;
                        this.folderLabel.Visible = false;
                        this.pathLabel.Visible = false;
                        this.outputPathBox.Visible = false;
                        this.browseButton.Visible = false;

                        this.userLabel.Visible = true;
                        this.UserNameTextBox.Visible = true;

                        if (ServerKind == 32)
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

                    this.outputPathBox.Enabled = true;
                    this.browseButton.Enabled = true;
                    ConversionComplete = false;
                    restartRequested = false;
                    this.enableOptionCheckBox.Enabled = true;
                    this.outputPathBox.Text = "";
                    FolderCreated = false;
                    processedCount = 0;
                }
                else
                {
                    Invoke(new FinishHandler(ResetUi)); // using a delegate.
                }

            }
            catch
            {
            }
        }

        private void OnRowMenuItemClick(object sender, EventArgs e)
        {
            if (!(sender is ToolStripItem)) return;
            var item = (ToolStripItem)sender;
            if (item.Text == "Merged to Contacts")
            {
                this.resultsGrid.Rows[(int)rowMenuStrip.Tag].Cells[1].Value = "";
                
            }
            else this.resultsGrid.Rows[(int)rowMenuStrip.Tag].Cells[1].Value = item.Text;


        }

        public void ExchangeServerOption()
        {
            string strMessage = null;
            System.Windows.Forms.MessageBoxButtons buttons;
            if (UserNameTextBox.Text.Trim() == string.Empty || PasswordTextBox.Text.Trim() == string.Empty || HostTextBox.Text.Trim() == string.Empty)
            {
                strMessage = "Please complete all fields to start conversion";
                buttons = MessageBoxButtons.OK;
                DialogResult result = System.Windows.Forms.MessageBox.Show(strMessage, messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                this.ResetUi();
                return;
            }

            try
            {
                try
                {
                    if (perMailboxCheckBox.Checked) UpdateSearchProgress(0);
                    else ShowStatusMessage(-1);

                    
                    int sp = (int)ServicePointManager.SecurityProtocol;
                    try
                    {
                        if (sp != 0)
                        {

                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        }
                    }
                    catch
                    {
                    }

                    string loginUrl = "https://" + HostTextBox.Text + "/EWS/Exchange.asmx";

                    int spaceposition = UserNameTextBox.Text.IndexOf("\\");
                    if (spaceposition == -1)
                    {
                        spaceposition = UserNameTextBox.Text.IndexOf("@");
                    }

                    string domain = string.Empty;
                    string username = "";

                    if (spaceposition != -1)
                    {
                        username = UserNameTextBox.Text.Substring(0, spaceposition);
                        domain = UserNameTextBox.Text.Substring(spaceposition + 1);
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


                    Client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient(loginUrl, domain, PasswordTextBox.Text, username);
                    Client.UseSlashAsFolderSeparator = true;
                    mailboxInfo = this.Client.GetMailboxInfo();

                    if (this.Client == null)
                    {
                        string sMsg = "Please verify all data is correct to connect to the Exchange Server.";
                        DialogResult dru = System.Windows.Forms.MessageBox.Show(sMsg, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        this.ResetUi();
                        return;
                    }
                    selectedMailboxInfo = this.mailboxInfo;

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
                            System.Windows.Forms.MessageBox.Show(ex.Message);
                            this.ResetUi();
                            return;
                        }
                    }
                    else this.hasMailboxes = false;

                }
                catch (System.Exception ex3)
                {
                    string sMsg = "Please verify all data is correct to connect to the Exchange Server.";
                    DialogResult dru = System.Windows.Forms.MessageBox.Show(sMsg, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.ResetUi();
                    return;
                }
                StartMailboxThread();
            }
            catch (System.Exception ex3)
            {
                string sMsg2 = StringResources.GetString(23938);
                DialogResult perm = System.Windows.Forms.MessageBox.Show(sMsg2, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.ResetUi();
            }
        }

        private void StartMailboxThread()
        {
            try
            {
                if (this.mainPanel.InvokeRequired == false) // no invoke required for calling control, can do it directly.
                {
                    this.actionButton.Enabled = true;
                    this.workerThread = new Thread(new ThreadStart(UploadToExchange));

                    if (this.workerThread != null)
                    {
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

                    ResetHandler cney = new ResetHandler(StartMailboxThread); // Creating the delegate instead
                    object o = this.Invoke(cney);
                }
            }
            catch
            {
                this.ResetUi();
            }
        }

        private void StartExportThread()
        {
            try
            {
                if (this.mainPanel.InvokeRequired == false) // no invoke required for calling control, can do it directly.
                {
                    this.actionButton.Enabled = true;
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

                    CompletedHandler cney = new CompletedHandler(StartExportThread); // Creating the delegate instead
                    this.Invoke(cney);
                }
            }
            catch
            {
                this.ResetUi();
            }
        }
    }
}
