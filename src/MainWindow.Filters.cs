/*
 * Decides whether a message passes the wizard's checked filters, and rebuilds the Exchange Web
 * Services connection using a freshly refreshed OAuth token. MatchesFilter counts every checked
 * filter as applied and every satisfied one as matched, and a message passes only when all checked
 * filters matched or none is checked. ConnectWithOAuth disposes any existing Client, gets a token
 * silently for the first cached account, creates a new EWS client and stores the mailbox details
 * in the shared mailboxInfo field. MatchesFilter swallows every exception, so its callers get no
 * error signal; ConnectWithOAuth shows its failure in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Clients.Exchange;
using Aspose.Email;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Linq.Expressions;
using System.Security.Policy;
using System.Security.Cryptography.X509Certificates;
using Aspose.Email.Mime;
using System.Security.Cryptography;
using System.Security;
using System.Security.Principal;
using System.Windows.Forms.VisualStyles;
using Microsoft.Identity.Client;

namespace WelneLix
{
    public partial class MainWindow : System.Windows.Forms.Form
    {

        /// <summary>
        /// The subject filter is tested against message.Subject, the sender filter against the
        /// fromAddress argument, and the recipient filter against message.DisplayTo, each as a
        /// case-insensitive substring search.
        /// </summary>
        private bool MatchesFilter(MapiMessage message, string fromAddress, DateTime deliveryTime)
        {
            string subject = message.Subject;
            string senderAddress;
            try
            {
                senderAddress = fromAddress;
            }
            catch
            {
                senderAddress = string.Empty;
            }
            string displayTo = "";
            try
            {
                displayTo = message.DisplayTo;
            }
            catch
            {

            }


            DateTime tDeliveryTime = deliveryTime;

            // For the default DateTime the message's own delivery date is used instead.
            if (deliveryTime == default(DateTime))
            {
                tDeliveryTime = message.DeliveryTime.Date;
            }
            else
            {
                tDeliveryTime = deliveryTime;
            }


            // Each checked filter increments filtersApplied before it is evaluated, so a filter
            // that throws or finds nothing still counts against the message.
            int filtersApplied = 0;
            int filtersMatched = 0;


            try
            {
                if (subjectCheckBox.Checked)
                {
                    filtersApplied++;

                    // Only the message text is rewritten, not the search text, so a search
                    // containing one of these characters cannot match; for example, "Re: plan"
                    // becomes "Re_ plan", which "plan" matches and "re: p" does not.
                    if (subject.Length > 0)
                    {
                        subject = subject.Replace(':', '_');
                        subject = subject.Replace('*', '_');
                        subject = subject.Replace('?', '_');
                        subject = subject.Replace('>', '_');
                        subject = subject.Replace('<', '_');
                        subject = subject.Replace('|', '_');
                        subject = subject.Replace('\"', '_');
                        subject = subject.Replace('\\', '_');
                        subject = subject.Replace('/', '_');
                        subject = subject.Replace('\t', '_');
                        subject = subject.Replace('\n', '_');
                    }

                    string matchString = subjectTextBox.Text;

                    // An empty subject or empty search box leaves the filter applied but
                    // unmatched, which rejects the message.
                    if (subject.Length > 0 && matchString.Length > 0)
                    {
                        if (subject.ToLower().IndexOf(matchString.ToLower(), 0) != -1)
                        {
                            filtersMatched++;
                        }


                    }
                }


            }
            catch
            {

            }

            try
            {
                if (senderFilterCheckBox.Checked)
                {
                    filtersApplied++;

                    if (senderAddress.Length > 0)
                    {
                        senderAddress = senderAddress.Replace(':', '_');
                        senderAddress = senderAddress.Replace('*', '_');
                        senderAddress = senderAddress.Replace('?', '_');
                        senderAddress = senderAddress.Replace('>', '_');
                        senderAddress = senderAddress.Replace('<', '_');
                        senderAddress = senderAddress.Replace('|', '_');
                        senderAddress = senderAddress.Replace('\"', '_');
                        senderAddress = senderAddress.Replace('\\', '_');
                        senderAddress = senderAddress.Replace('/', '_');
                        senderAddress = senderAddress.Replace('\t', '_');
                        senderAddress = senderAddress.Replace('\n', '_');
                    }

                    string matchString = senderTextBox.Text;

                    if (senderAddress.Length > 0 && matchString.Length > 0)
                    {
                        if (senderAddress.ToLower().IndexOf(matchString.ToLower(), 0) != -1)
                        {
                            filtersMatched++;
                        }


                    }
                }


            }
            catch
            {

            }

            try
            {
                if (recipientCheckBox.Checked)
                {
                    filtersApplied++;

                    // If DisplayTo is null, Length throws before the null test runs; the catch
                    // then leaves this filter applied and unmatched.
                    if (displayTo.Length > 0 && displayTo != null)
                    {
                        displayTo = displayTo.Replace(':', '_');
                        displayTo = displayTo.Replace('*', '_');
                        displayTo = displayTo.Replace('?', '_');
                        displayTo = displayTo.Replace('>', '_');
                        displayTo = displayTo.Replace('<', '_');
                        displayTo = displayTo.Replace('|', '_');
                        displayTo = displayTo.Replace('\"', '_');
                        displayTo = displayTo.Replace('\\', '_');
                        displayTo = displayTo.Replace('/', '_');
                        displayTo = displayTo.Replace('\t', '_');
                        displayTo = displayTo.Replace('\n', '_');
                    }

                    string matchString = recipientTextBox.Text;

                    if (displayTo.Length > 0 && displayTo != null && matchString.Length > 0)
                    {
                        if (displayTo.ToLower().IndexOf(matchString.ToLower(), 0) != -1)
                        {
                            filtersMatched++;
                        }


                    }
                }


            }

            catch
            {

            }

            try
            {
                if (dateCheckBox.Checked)
                {
                    filtersApplied++;

                    // Only the calendar day is compared and both days are inclusive, so a range
                    // from 1 March to 3 March accepts messages dated 1, 2 or 3 March.
                    DateTime fromD = dateFromPicker.Value;
                    DateTime toD = dateToPicker.Value;


                    DateTime dtFromDate = new DateTime(fromD.Year, fromD.Month, fromD.Day);
                    DateTime dtMsgDate = new DateTime(tDeliveryTime.Year, tDeliveryTime.Month, tDeliveryTime.Day);

                    int iResult = DateTime.Compare(dtMsgDate, dtFromDate);

                    if (iResult >= 0)
                    {
                        DateTime dtToDate = new DateTime(toD.Year, toD.Month, toD.Day);

                        iResult = DateTime.Compare(dtMsgDate, dtToDate);

                        if (iResult <= 0)
                        {
                            filtersMatched++;
                        }
                    }

                }

            }
            catch
            {

            }


            // With no filter checked, every message passes.
            if (filtersApplied == 0)
            {
                return true;
            }


            // The filters combine as a logical AND: two checked filters with one match gives 2 !=
            // 1, so the message is rejected.
            if (filtersMatched > 0)
            {
                if (filtersApplied == filtersMatched)
                {
                    return true;
                }
            }


            return false;
        }




        private void ConnectWithOAuth()
        {
            try
            {
                // The previous client is released before a new one replaces it; an error while
                // disposing is ignored.
                if (this.Client != null)
                {
                    this.Client.Dispose();
                }

            }
            catch
            {

            }

            try
            {
                string[] scopes = new string[1];
                scopes[0] = "https://outlook.office365.com/.default";
                // Result blocks the calling thread until MSAL answers, and only the first cached
                // account is used; an empty cache passes null as the account.
                IEnumerable<IAccount> accounts = this.EWSClientApplication.GetAccountsAsync().Result;
                // WithForceRefresh(true) makes MSAL fetch a new token instead of returning a
                // cached one. Any failure from here on ends the method in the catch, which shows it.
                AuthenticationResult result = this.EWSClientApplication.AcquireTokenSilent(scopes,
                    accounts.FirstOrDefault()).WithForceRefresh(true).ExecuteAsync().Result;


                string accessToken = result.AccessToken;

                this.EWSCred = new Aspose.Email.Clients.OAuthNetworkCredential(accessToken);


                if (this.EWSCred != null)
                {
                    this.Client = EWSClient.GetEWSClient(selectedEWSEnd, this.EWSCred);
                }
                else
                {

                    this.Client = EWSClient.GetEWSClient(selectedEWSEnd, UserNameTextBox.Text, PasswordTextBox.Text);
                }

                // Later folder paths on this client are written with '/' between folder names.
                this.Client.UseSlashAsFolderSeparator = true;

                // The mailbox details are fetched for the address typed into UserNameTextBox, not
                // for the signed-in token account.
                this.mailboxInfo = this.Client.GetMailboxInfo(UserNameTextBox.Text);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

    }
}
