/*
 * Connects the form to an Exchange Web Services mailbox, either with an interactive MSAL sign-in
 * whose access token becomes an OAuth credential (when OutputKind is 32) or with the typed user
 * name and password. After validating the text boxes, Office365Option tries a fixed list of
 * endpoints in order and keeps the first client that builds. It stores the client, the endpoint
 * and the mailbox info in shared fields. It then either lists all mailboxes for per-mailbox
 * selection or goes straight to StartExportThread. TopMostMessageBox shows a message box that
 * stays above other windows, and the remaining members set up the folder tree.
 */
using Microsoft.Identity.Client;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Resources;

namespace WelneLix
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Root of the folder hierarchy; AddAndExpandRootNode puts it into folderTree.
        /// </summary>
        private TreeNode rootNode;

        private TreeView folderTree;

        /// <summary>
        /// Assumes folderTree is empty beforehand, so that Nodes[0] is rootNode, and that rootNode
        /// has at least one child; with no child, Nodes[0].Nodes[0] throws an
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void AddAndExpandRootNode()
        {
            folderTree.Nodes.Add(rootNode);
            folderTree.Nodes[0].Expand();
            folderTree.Nodes[0].Nodes[0].Expand();
        }

        /// <summary>
        /// Matches the RemoteCertificateValidationCallback signature and accepts a server
        /// certificate only when the chain, name and availability checks report no error at all.
        /// </summary>
        private static bool AcceptValidCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Click handler for the Office 365 path. Every exit (bad input, no endpoint, listing
        /// failure, export failure) shows a message and calls ResetUi; the per-mailbox success path
        /// returns without starting the export.
        /// </summary>
        private async void Office365Option(object sender, EventArgs e)
        {
            // The token path needs only the user name (the password comes from the interactive
            // sign-in); the other path needs both, and text that is only whitespace counts as
            // empty.
            if (OutputKind == 32 && UserNameTextBox.Text.Trim() == string.Empty)
            {
                string text = StringResources.GetString(56981);
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBox.Show(text, messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                ResetUi();
            }
            else if (OutputKind != 32 && (UserNameTextBox.Text.Trim() == string.Empty || PasswordTextBox.Text.Trim() == string.Empty))
            {
                string text = StringResources.GetString(57034);
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBox.Show(text, messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                ResetUi();
            }
            else
            {
                try
                {
                    try
                    {
                        if (perMailboxCheckBox.Checked)
                        {
                            UpdateSearchProgress(0);
                        }
                        else
                        {
                            ShowStatusMessage(-1);
                        }
                        // Stays null on the token path, where only EWSCred is used.
                        NetworkCredential credentials = null;
                        SecurityProtocolType securityProtocol = ServicePointManager.SecurityProtocol;
                        // Any non-zero process-wide protocol setting is overwritten with TLS 1.2
                        // alone; a zero setting is left unchanged.
                        if (securityProtocol != 0)
                        {
                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        }
                        if (OutputKind == 32)
                        {
                            IPublicClientApplication client = PublicClientApplicationBuilder.Create(clientId).WithRedirectUri(StringResources.GetString(57109)).WithAuthority(AzureCloudInstance.AzurePublic, StringResources.GetString(57148), true)
                                .Build();
                            string[] scopes = new string[1] { StringResources.GetString(41112) };
                            // Opens the interactive sign-in window; if the user cancels or sign-in
                            // fails, the exception reaches the inner catch below and shows the
                            // connection-failure message.
                            AuthenticationResult authenticationResult = await client.AcquireTokenInteractive(scopes).ExecuteAsync();
                            string accessToken = authenticationResult.AccessToken;
                            // EWSCred and EWSClientApplication are fields, so the token credential
                            // and the MSAL application outlive this handler.
                            EWSCred = new Aspose.Email.Clients.OAuthNetworkCredential(accessToken);
                            EWSClientApplication = client;
                        }
                        else
                        {
                            credentials = new NetworkCredential(UserNameTextBox.Text, PasswordTextBox.Text, "");
                        }
                        // Candidate endpoints, tried strictly in this order; the first that works
                        // wins.
                        List<string> list = new List<string>();
                        list.Add(StringResources.GetString(52152));
                        list.Add(StringResources.GetString(57161));
                        list.Add(StringResources.GetString(57248));
                        list.Add(StringResources.GetString(57337));
                        list.Add(StringResources.GetString(57438));
                        list.Add(StringResources.GetString(57531));
                        Client = null;
                        // GetEWSClient throws on a bad endpoint, and the empty catch moves on to
                        // the next one. For example, if the first two throw and the third
                        // succeeds, selectedEWSEnd holds the third entry and the loop stops.
                        for (int i = 0; i < list.Count; i++)
                        {
                            try
                            {
                                if (OutputKind == 32)
                                {
                                    Client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient(list[i], EWSCred);
                                }
                                else
                                {
                                    Client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient(list[i], credentials);
                                }
                                selectedEWSEnd = list[i];
                                break;
                            }
                            catch
                            {
                            }
                        }
                        // Client is still null only when all six attempts threw.
                        if (Client == null)
                        {
                            string text = StringResources.GetString(57616);
                            MessageBoxButtons buttons = MessageBoxButtons.OK;
                            MessageBox.Show(text, messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                            ResetUi();
                            return;
                        }
                        Client.UseSlashAsFolderSeparator = true;
                        // Looks up mailbox info for the entered user name; mailboxInfo and
                        // selectedMailboxInfo then refer to the same object.
                        mailboxInfo = Client.GetMailboxInfo(UserNameTextBox.Text);
                        selectedMailboxInfo = mailboxInfo;
                        // Per-mailbox mode lists every mailbox, sets hasMailboxes and advances the
                        // progress display to stage 1, leaving the export to a later step.
                        if (perMailboxCheckBox.Checked)
                        {
                            try
                            {
                                mailboxes = Client.GetMailboxes();
                                hasMailboxes = true;
                                UpdateSearchProgress(1);
                                return;
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                                ResetUi();
                                return;
                            }
                        }
                        else
                        {
                            hasMailboxes = false;
                        }
                    }
                    catch (Exception)
                    {
                        string text = StringResources.GetString(57616);
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        MessageBox.Show(text, messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                        ResetUi();
                        return;
                    }
                    // Outside the inner try, so a failure here is reported by the outer catch with
                    // its own message rather than the connection-failure text.
                    StartExportThread();
                }
                catch (Exception)
                {
                    string text = StringResources.GetString(23938);
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBox.Show(text, messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                    ResetUi();
                }
            }
        }

        /// <summary>
        /// AddTreeNodeHandler takes a node, a source string and two image indices; the delegates
        /// below take nothing, one int or one string.
        /// </summary>
        public delegate void AddTreeNodeHandler(TreeNode treeNodes, string strSource, int iImage, int yImage);

        public delegate void FillTreeHandler();

        private delegate void SearchProgressHandler(int Total);

        private delegate void StartConversionSafeHandler();

        private delegate void CompletedHandler();

        private delegate void FinishLoadingHandler();

        private delegate void OperationStatusHandler(int Total);

        private delegate void StatusMessageHandler(int Total);

        private delegate void ResetHandler();

        private delegate void StartConversionHandler();

        private delegate void CurrentPathHandler(string strData);

        private delegate void FinishHandler();

        private delegate void PathHandler(string strPath);

        private delegate void ScreenHandler(int iScreenNo);

        /// <summary>
        /// Gives MessageBox an owner window that is top-most, so the dialog appears above other
        /// applications.
        /// </summary>
        public static class TopMostMessageBox
        {
            public static DialogResult Show(string message)
            {
                return Show(message, string.Empty, MessageBoxButtons.OK);
            }

            public static DialogResult Show(string message, string title)
            {
                return Show(message, title, MessageBoxButtons.OK);
            }

            public static DialogResult Show(string message, string title, MessageBoxButtons buttons)
            {
                Form form = new Form();
                // A 1x1 form placed 10 pixels beyond the bottom-right corner of the whole virtual
                // screen stays invisible. For a single 1920x1080 screen it sits at (1930, 1090).
                form.Size = new Size(1, 1);
                form.StartPosition = FormStartPosition.Manual;
                Rectangle virtualScreen = SystemInformation.VirtualScreen;
                form.Location = new Point(virtualScreen.Right + 10, virtualScreen.Bottom + 10);
                form.Show();
                form.Focus();
                form.BringToFront();
                form.TopMost = true;
                // Blocks until the user closes the dialog; only then is the helper form disposed.
                DialogResult result = MessageBox.Show(form, message, title, buttons);
                form.Dispose();
                return result;
            }
        }
    }
}
