/*
 * Keeps the wizard's main form in step with worker threads: each handler checks InvokeRequired,
 * calls itself again on the UI thread through a delegate if needed, and then updates the progress
 * bar and labels. UpdateSearchProgress handles the end of a mailbox search. For code 1 it builds
 * the list of target mailbox addresses, fills mailboxMapGrid with one row per entry in mailboxNames,
 * adds each address to rowMenuStrip, and pre-fills each row's mapping by matching names.
 * ShowStatusMessage and ShowOperationStatus turn integer codes into label text for the conversion
 * and reading phases. RegisterLicenses sets the Aspose.Email and MailBee keys from string
 * resources. All handlers share mailboxes, mailboxNames, mailboxAddresses, OutputKind and
 * progressFileName, and every error is swallowed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Identity.Client;
using Aspose.Email.PersonalInfo;
using Aspose.Email;
using Chilkat;
using MailBee.Outlook;
using MailBee.SmtpMail;
using MailBee.ImapMail;
using MailBee.Mime;

namespace WelneLix
{
    public partial class MainWindow : Form
    {
        private void OnNameFormatChanged(object sender, EventArgs e)
        {
            // The combo box index is stored as is, so nameFormat becomes -1 when nothing is
            // selected.
            this.nameFormat = this.nameFormatComboBox.SelectedIndex;
        }

        /// <summary>
        /// SetProgress is a code, not only a percentage: 0 means nothing was found and the mapping
        /// state is reset, 1 builds the mapping tab, and -1 shows a cancel message. Any positive
        /// value, 1 included, is first written to the progress bar. A value above the bar's Maximum
        /// makes that assignment throw, and the outer catch then skips all label and grid work for
        /// the call.
        /// </summary>
        private void UpdateSearchProgress(int SetProgress)
        {
            try
            {
                // From a worker thread the else branch runs instead, and this.Invoke blocks the
                // worker until the UI thread has run the same method with the same code.
                if (!(this.mainPanel.InvokeRequired))
                {
                    this.progressBar.Visible = true;
                    this.progressLabel.Visible = true;
                    if (SetProgress > 0)
                    {
                        this.progressBar.Value = SetProgress;
                    }
                    try
                    {
                        // A zero result clears the grid rows, the collected addresses and the
                        // context menu, so a later search starts from empty collections.
                        if (SetProgress == 0)
                        {
                            this.progressLabel.Visible = true;
                            this.progressLabel.Text = "Found 0 items! Please close Wizard and try again, once your Exchange becomes available!.";
                            this.startUploadButton.Enabled = false;
                            this.mailboxMapGrid.Rows.Clear();
                            this.mailboxAddresses.Clear();
                            this.rowMenuStrip.Items.Clear();
                            // Only OutputKind values 32, 33 and 34 change the header of the
                            // mapping column; any other value leaves its current text.
                            if (this.OutputKind == 32)
                            {
                                this.mailboxMapGrid.Columns[1].HeaderText = "9. Map Exchange Mailboxes";
                            }
                            else if (this.OutputKind == 33 | this.OutputKind == 34)
                            {
                                this.mailboxMapGrid.Columns[1].HeaderText = "10. Map Office 365 Mailboxes";
                            }
                        }
                        else if (SetProgress == 1)
                        {
                            // These two lists are filled only by the picker dialog and are paired
                            // by index below.
                            List<String> arrAccountsSelected = new List<string>();
                            List<String> arrAccountsUserName = new List<string>();

                            // With 100 or more mailboxes the user picks a subset in a SearchMails
                            // dialog; shorter lists skip the dialog and use every mailbox.
                            if (this.mailboxes.Length >= 100)
                            {
                                SearchMails frmSearchEntireAccountsList = new SearchMails(this.mailboxes, this.OutputKind);
                                try
                                {
                                    // A failure while setting these two properties is ignored, and
                                    // the dialog is still shown.
                                    frmSearchEntireAccountsList.strMessageBoxCaption = messageBoxTitle;
                                    frmSearchEntireAccountsList.iOutputKind = this.OutputKind;
                                }
                                catch
                                {
                                    
                                }
                                frmSearchEntireAccountsList.ShowDialog();

                                // Only iButtonPressed == 2 takes the selection. Any other result
                                // leaves mailboxAddresses empty, so the fallback below lists all
                                // mailboxes.
                                if (frmSearchEntireAccountsList.iButtonPressed == 2)
                                {
                                    arrAccountsUserName = frmSearchEntireAccountsList.strUserName;
                                    arrAccountsSelected = frmSearchEntireAccountsList.strAccountsSelected;

                                    for (var i = 0; i < arrAccountsUserName.Count; i++)
                                    {
                                        try
                                        {
                                            var strEmailAddress = arrAccountsSelected[i];
                                            var strDisplayName = arrAccountsUserName[i];
                                            var strMailBoxName = strDisplayName + " (" + strEmailAddress + ")";
                                            this.mailboxAddresses.Add(strMailBoxName);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                            }

                            // Used when the dialog was not shown, was dismissed, or returned
                            // nothing, so every mailbox is listed.
                            if (this.mailboxAddresses.Count == 0)
                            {
                                for (var i = 0; i < this.mailboxes.Length; i++)
                                {
                                    try
                                    {
                                        // A mailbox with no addresses throws here and is skipped
                                        // by the catch.
                                        var objEmailAddress = this.mailboxes[i].EmailAddresses[0].Address;

                                        // An address starting with "[EX]", compared
                                        // case-insensitively, is replaced by the mailbox's second
                                        // address when one exists; otherwise the prefixed address
                                        // is kept.
                                        if (objEmailAddress.StartsWith("[EX]", System.StringComparison.OrdinalIgnoreCase))
                                        {
                                            if (this.mailboxes[i].EmailAddresses.Count > 1)
                                            {
                                                objEmailAddress = this.mailboxes[i].EmailAddresses[1].Address;
                                            }
                                        }

                                        var strEmailAddress = objEmailAddress;

                                        var arrSplitEmail = strEmailAddress.Split(',');

                                        var strDisplayName = mailboxes[i].DisplayName + " (" + arrSplitEmail[0] + ")";

                                        this.mailboxAddresses.Add(strDisplayName);
                                    }
                                    catch
                                    {

                                    }
                                }
                            }

                            // Removing the tab and inserting it again puts the results tab at
                            // index 2 whether or not it was already present, and the next steps
                            // select it.
                            this.mainTabs.TabPages.Remove(this.mailboxMapTabPage);
                            this.mainTabs.TabPages.Insert(2, this.mailboxMapTabPage);

                            this.progressLabel.Visible = false;
                            this.progressLabel.Text = "";
                            this.progressBar.Visible = false;
                            this.mainTabs.SelectedIndex = 2;

                            this.startUploadButton.Enabled = true;

                            // Each source name gets its own row: cell 0 holds the name, cell 1 the
                            // resource 6013 text until a match replaces it, and cell 2 "Cancel".
                            // Row i lines up with mailboxNames[i] as long as the grid starts
                            // empty.
                            for (var i = 0; i < this.mailboxNames.Count; i++)
                            {

                                try
                                {
                                    this.mailboxMapGrid.Rows.Add();
                                    this.mailboxMapGrid.Rows[i].Cells[0].Value = this.mailboxNames[i];
                                    this.mailboxMapGrid.Rows[i].Cells[1].Value = Resources.StringResources.GetString(6013);
                                    this.mailboxMapGrid.Rows[i].Cells[2].Value = "Cancel";
                                }
                                catch
                                {

                                }
                            }

                            // Each collected address becomes a context-menu item, and its click is
                            // handled by OnRowMenuItemClick.
                            ToolStripMenuItem cmsItem = null;

                            for (var k = 0; k < this.mailboxAddresses.Count; k++)
                            {
                                try
                                {
                                    cmsItem = (ToolStripMenuItem)this.rowMenuStrip.Items.Add(this.mailboxAddresses[k]);
                                    cmsItem.Click += this.OnRowMenuItemClick;
                                }
                                catch
                                {

                                }
                            }

                            // Automatic mapping compares every source name with every address.
                            // Each match overwrites cell 1, so the last matching address in
                            // mailboxAddresses order wins.
                            for (var j = 0; j < this.mailboxNames.Count; j++)
                            {
                                try
                                {
                                    var strMailBoxName = this.mailboxNames[j];

                                    for (var k = 0; k < this.mailboxAddresses.Count; k++)
                                    {
                                        try
                                        {
                                            var strMailBoxValue = this.mailboxAddresses[k];

                                            // An exact-case Contains is tried first, then a
                                            // case-insensitive IndexOf from position 0.
                                            if (strMailBoxValue.Contains(strMailBoxName))
                                            {
                                                this.mailboxMapGrid.Rows[j].Cells[1].Value = strMailBoxValue;
                                            }
                                            else if (strMailBoxValue.IndexOf(strMailBoxName, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                this.mailboxMapGrid.Rows[j].Cells[1].Value = strMailBoxValue;
                                            }
                                            else
                                            {
                                                var iIndex = strMailBoxName.IndexOf('@');

                                                if (iIndex == -1)
                                                {
                                                    iIndex = strMailBoxName.IndexOf('.');
                                                }

                                                if (iIndex != -1)
                                                {
                                                    var strShortName = strMailBoxName.Substring(0, iIndex);

                                                    if (strMailBoxValue.Contains(strShortName))
                                                    {
                                                        this.mailboxMapGrid.Rows[j].Cells[1].Value = strMailBoxValue;
                                                    }
                                                    else if (strMailBoxValue.IndexOf(strShortName, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                                                    {
                                                        this.mailboxMapGrid.Rows[j].Cells[1].Value = strMailBoxValue;
                                                    }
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
                        else if (SetProgress == -1)
                        {
                            // Only cancellation gets text here; codes above 1 only move the bar.
                            this.progressLabel.Visible = true;
                            this.progressLabel.Text = "Conversion canceled";
                        }
                    }
                    catch
                    {

                    }
                }
                else
                {
                    // SearchProgressHandler wraps this same method, so the Invoke runs it again on the
                    // UI thread with the unchanged code.
                    SearchProgressHandler delSetProgressBar = new SearchProgressHandler(this.UpdateSearchProgress);
                    object[] args = { SetProgress };
                    this.Invoke(delSetProgressBar, args);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Works in two passes: the first shows the bar and sets its value for positive codes, the
        /// second writes the label. -1 reports cancellation, -2 shows progressFileName as a count, and 0
        /// reports the start. Other codes build the text progressFileName + resource 20173 + the code +
        /// a suffix, which is resource 20180 for 1 and 20217 for anything else. For example, 57
        /// gives progressFileName, resource 20173, "57" and resource 20217.
        /// </summary>
        private void ShowStatusMessage(int SetProgress)
        {
            StatusMessageHandler delSetProgressBar;
            string strMessage;

            try
            {

                // The first pass touches only bar visibility and value, so the label keeps its old
                // text until the second pass.
                if (!(this.mainPanel.InvokeRequired))
                {
                    this.progressBar.Visible = true;
                    this.progressLabel.Visible = true;
                    if (SetProgress > 0)
                    {
                        this.progressBar.Value = SetProgress;
                    }
                }
                else
                {
                    delSetProgressBar = new StatusMessageHandler(this.ShowStatusMessage);
                    object[] args2 = { SetProgress };
                    this.Invoke(delSetProgressBar, args2);
                }
            }
            catch
            {

            }
            try
            {

                // The second pass checks InvokeRequired on progressLabel itself before changing
                // the label.
                if (this.progressLabel.InvokeRequired == true)
                {

                    delSetProgressBar = new StatusMessageHandler(this.ShowStatusMessage);
                    object[] args2 = { SetProgress };
                    this.Invoke(delSetProgressBar, args2);
                }
                else
                {
                    if (SetProgress == -1)
                    {
                        this.progressLabel.Visible = true;
                        this.progressLabel.Text = "Conversion cancelled";
                    }
                    else if (SetProgress == -2)
                    {
                        this.progressLabel.Visible = true;
                        strMessage = string.Empty;
                        // progressFileName is shown as it stands and is not checked for being a number.
                        strMessage = "Found no.of emails: " + this.progressFileName;
                        this.progressLabel.Text = strMessage;
                    }
                    else if (SetProgress == 0)
                    {
                        this.progressLabel.Visible = true;
                        this.progressLabel.Text = "Conversion begun...";
                    }
                    else if (SetProgress == 1)
                    {
                        this.progressLabel.Visible = true;
                        strMessage = string.Empty;
                        // Resource texts are joined with no separators added, so any spacing has
                        // to come from the resources themselves.
                        strMessage = strMessage + this.progressFileName + Resources.StringResources.GetString(20173) + SetProgress.ToString() + Resources.StringResources.GetString(20180);
                        this.progressLabel.Text = strMessage;
                    }
                    else
                    {
                        this.progressLabel.Visible = true;
                        strMessage = string.Empty;
                        strMessage = strMessage + this.progressFileName + Resources.StringResources.GetString(20173) + SetProgress.ToString() + Resources.StringResources.GetString(20217);
                        this.progressLabel.Text = strMessage;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Shows the path being processed in currentPathLabel using the same two-pass marshaling as the
        /// other handlers. The label is cut to its last 80 characters and then prefixed, so the end
        /// of a long path stays visible.
        /// </summary>
        private void ShowCurrentPath(string strPSTValue)
        {
            CurrentPathHandler delSetProgressBar;
            string strLabel, displayLabel;

            try
            {
                if (!(this.mainPanel.InvokeRequired))
                {
                    this.progressBar.Visible = true;
                    this.currentPathLabel.Visible = true;
                }
                else
                {
                    delSetProgressBar = new CurrentPathHandler(this.ShowCurrentPath);
                    object[] args2 = { strPSTValue };
                    this.Invoke(delSetProgressBar, args2);
                }
            }
            catch
            {

            }
            try
            {
                if ((this.currentPathLabel.InvokeRequired == true))
                {

                    delSetProgressBar = new CurrentPathHandler(this.ShowCurrentPath);
                    object[] args2 = { strPSTValue };
                    this.Invoke(delSetProgressBar, args2);
                }
                else
                {

                    this.currentPathLabel.Visible = true;
                    strLabel = string.Empty;
                    strLabel = "Currently Processing: " + strPSTValue + ". This is what you have selected on the previous screen.";
                    displayLabel = strLabel;
                    // For example, a 130-character label loses its first 50 characters and then
                    // gets the resource 6013 text in front, so the final text can be longer than
                    // 80.
                    if ((displayLabel.Length > 80))
                    {
                        displayLabel = displayLabel.Remove(0, displayLabel.Length - 80);
                        displayLabel = Resources.StringResources.GetString(6013) + displayLabel;
                    }
                    this.currentPathLabel.Text = displayLabel;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Handles the reading phase. -1 asks for a valid name and -2 rejects the file type, both
        /// wording by OutputKind and hiding the bar. -3 shows the mapping hint, and other codes
        /// move the bar. The second pass sets the same texts for -1 to -3 and adds 0 (reading), 1
        /// (read complete) and codes above 1, which also show the count.
        /// </summary>
        private void ShowOperationStatus(int SetProgress)
        {
            OperationStatusHandler delSetProgressBar;
            string strDisplayText;

            try
            {

                if (!(this.mainPanel.InvokeRequired))
                {
                    if (SetProgress == -1)
                    {
                        this.progressLabel.Visible = true;
                        // OutputKind 27 uses folder wording; every other value uses PST wording.
                        if (this.OutputKind == 27)
                            this.progressLabel.Text = "Enter a valid folder name and click 'Convert'!";
                        else
                            this.progressLabel.Text = "Enter a valid PST file name and click 'Convert'!";
                        this.progressBar.Visible = false;
                    }
                    else if (SetProgress == -2)
                    {
                        this.progressLabel.Visible = true;
                        // 27 asks for an EML folder, 28 for an NSF file, and any other value for a
                        // PST file.
                        if (this.OutputKind == 27)
                            this.progressLabel.Text = "File must be an EML-Folder. Please change your selection.";
                        else if (this.OutputKind == 28)
                            this.progressLabel.Text = "File must be an Office NSF file. Please change your selection.";
                        else
                            this.progressLabel.Text = "File must be an Outlook PST file. Please change your selection.";
                        this.progressBar.Visible = false;
                    }
                    else if (SetProgress == -3)
                    {
                        this.progressLabel.Visible = true;
                        this.progressLabel.Text = "Right click on the PST file below to map source mailboxes with target mailboxes.";
                    }
                    else
                    {
                        this.progressBar.Visible = true;
                        this.progressLabel.Visible = true;
                        if (SetProgress > 0)
                        {
                            // Codes 0 and below leave the bar value unchanged, and a value above
                            // Maximum throws into the catch below.
                            this.progressBar.Value = SetProgress;
                        }
                    }
                }
                else
                {
                    delSetProgressBar = new OperationStatusHandler(this.ShowOperationStatus);
                    object[] args2 = { SetProgress };
                    this.Invoke(delSetProgressBar, args2);
                }
            }
            catch
            {

            }
            try
            {
                // Checking progressLabel separately means the text branch below runs only on the
                // thread that owns the label.
                if ((this.progressLabel.InvokeRequired == true))
                {

                    delSetProgressBar = new OperationStatusHandler(this.ShowOperationStatus);
                    object[] args2 = { SetProgress };
                    this.Invoke(delSetProgressBar, args2);
                }
                else
                {

                    if (SetProgress == -1)
                    {
                        this.progressLabel.Visible = true;
                        if (this.OutputKind == 27)
                            this.progressLabel.Text = "Enter a valid folder name and click 'Convert'!";
                        else
                            this.progressLabel.Text = "Enter a valid PST file name and click 'Convert'!";
                        this.progressBar.Visible = false;
                    }
                    else if (SetProgress == -2)
                    {
                        this.progressLabel.Visible = true;
                        if (this.OutputKind == 27)
                            this.progressLabel.Text = "File must be an EML-Folder. Please change your selection.";
                        else if (this.OutputKind == 28)
                            this.progressLabel.Text = "File must be an Office NSF file. Please change your selection.";
                        else
                            this.progressLabel.Text = "File must be an Outlook PST file. Please change your selection.";
                        this.progressBar.Visible = false;
                    }
                    else if (SetProgress == -3)
                    {
                        this.progressLabel.Visible = true;
                        this.progressLabel.Text = "Right click on the PST file below to map source mailboxes with target mailboxes.";
                    }
                    else if (SetProgress == 0)
                    {
                        this.progressLabel.Visible = true;
                        this.progressLabel.Text = "Please wait! We are reading the file...";
                    }
                    else if (SetProgress == 1)
                    {
                        this.progressLabel.Visible = true;
                        strDisplayText = string.Empty;
                        strDisplayText = strDisplayText + "Read complete! " + "Please wait while we create a list of mailboxes found in this file: ..." ;
                        this.progressLabel.Text = strDisplayText;
                    }
                    else if (SetProgress > 1)
                    {
                        this.progressLabel.Visible = true;
                        strDisplayText = string.Empty;
                        // For example, a code of 12 shows "...found in this file: 12:Please
                        // wait..." and, from the first pass, puts the bar at 12.
                        strDisplayText = strDisplayText + "Read complete! " + "Please wait while we create a list of mailboxes found in this file: " + SetProgress.ToString() + ":Please wait...";
                        this.progressLabel.Text = strDisplayText;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Registers both mail libraries. Resource 21025 is Base64-decoded into UTF-8 text, the
        /// text is encoded back to bytes, and those bytes go in a stream to Aspose's
        /// License.SetLicense. Each library sits in its own try, so an Aspose failure does not stop
        /// the MailBee key. licenseText is set outside both trys, so it is assigned even if both
        /// fail, and an exception from that lookup reaches the caller.
        /// </summary>
        private void RegisterLicenses()
        {
            string strLic;
            byte[] decbuff;
            string encoded;
            byte[] buff;
            MemoryStream ms;

            try
            {
                strLic = Resources.StringResources.GetString(21025);

                decbuff = System.Convert.FromBase64String(strLic);
                encoded = System.Text.Encoding.UTF8.GetString(decbuff);
                // The stream holds the UTF-8 encoding of the decoded text, which equals the Base64
                // bytes when they are valid UTF-8.
                buff = System.Text.Encoding.UTF8.GetBytes(encoded);
                ms = new MemoryStream(buff);
                Aspose.Email.License license = new Aspose.Email.License();
                license.SetLicense(ms);
            }
            catch
            {

            }
            try
            {
                // The MailBee key is the resource text as is, with no decoding.
                MailBee.Global.LicenseKey = Resources.StringResources.GetString(23459);
            }
            catch
            {

            }

            this.licenseText = Resources.StringResources.GetString(23538);
        }

        /// <summary>
        /// Writes the given text into outputPathBox, calling itself again on the UI thread through
        /// PathHandler when needed; any error is swallowed.
        /// </summary>
        private void SetOutputPathText(string strText)
        {
            try
            {
                if (!(this.mainPanel.InvokeRequired))
                {
                    this.outputPathBox.Text = strText;
                }
                else
                {
                    PathHandler delSetText = new PathHandler(this.SetOutputPathText);
                    object[] args = { strText };
                    this.Invoke(delSetText, args);
                }
            }
            catch
            {

            }
        }
    }
}
