using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Aspose.Email;
using Aspose.Email.Mapi;
using MailBee.Mime;
using System.Linq;
using Resources;

namespace WelneLix
{
    public partial class MainWindow : Form
    {
        public List<string> ExtractEmails(string textToScrape)
        {
            Regex r = new Regex(StringResources.GetString(41657), RegexOptions.IgnoreCase);

            Match m;
            List<string> res = new List<string>();
            m = r.Match(textToScrape);
            while (m.Success)
            {
                if (!res.Contains(m.Value))
                    res.Add(m.Value);
                m = m.NextMatch();
            }
            return res;
        }
        private string CollectMessageAddresses(Aspose.Email.Mapi.MapiMessage mapiMessage, Aspose.Email.MailMessage mailMessage, string sourceName)
        {
            string sMailAddress = string.Empty;
            try
            {
                string sSeperator;
                string sMail = string.Empty;
                string sMail_1 = string.Empty;
                string sSeperator_1;
                int iAt_Loc;
                string sMailAlias_1;
                bool MailExistCheck;
                int ii;
                string sMail2;
                int x;
                List<String> emails;
                if (headerCheckBox.Checked)
                {
                    sSeperator = StringResources.GetString(41734);
                    #region sendermail
                    try
                    {
                        if (senderCheckBox.Checked)
                        {
                            sMail = mapiMessage.SenderEmailAddress;
                            sMail = sMail.Replace(StringResources.GetString(33478), "");
                            if (sMail.Length > 0 && !sMail.EndsWith(StringResources.GetString(41739), StringComparison.OrdinalIgnoreCase) && !sMail.EndsWith(StringResources.GetString(41748), StringComparison.OrdinalIgnoreCase) && !sMail.EndsWith(StringResources.GetString(41757), StringComparison.OrdinalIgnoreCase) && !sMail.EndsWith(StringResources.GetString(41766), StringComparison.OrdinalIgnoreCase))
                            {
                                sMail_1 = string.Empty;
                                iAt_Loc = sMail.IndexOf(' ');
                                if (iAt_Loc != -1)
                                {
                                    sMail_1 = sMail.Substring(0, iAt_Loc);
                                    sSeperator_1 = StringResources.GetString(41777) + sMail_1 + StringResources.GetString(33484);
                                    if (sMail.IndexOf(sSeperator_1, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        sMail = sMail.Replace(sSeperator_1, "");
                                    }
                                }
                                MailExistCheck = false;
                                for (ii = 0; ii < seenAddresses.Count; ii++)
                                {
                                    sMailAlias_1 = seenAddresses[ii];
                                    if (string.Equals(sMailAlias_1, sMail, StringComparison.OrdinalIgnoreCase))
                                    {
                                        MailExistCheck = true;
                                        break;
                                    }
                                    if (sMail_1.Length > 0)
                                    {
                                        if (string.Equals(sMailAlias_1, sMail_1, StringComparison.OrdinalIgnoreCase))
                                        {
                                            MailExistCheck = true;
                                            break;
                                        }
                                    }
                                }
                                if (!MailExistCheck)
                                {
                                    seenAddresses.Add(sMail);
                                    sMailAddress = sMailAddress + sMail + sSeperator;
                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                    #endregion
                    #region to

                    try
                    {
                        if (toCheckBox.Checked)
                        {
                            sMail2 = string.Empty;
                            for (x = 0; x < mailMessage.To.Count; x++)
                            {
                                try
                                {
                                    sMail2 = mailMessage.To[x].ToString();
                                    sMail2 = sMail2.Replace(StringResources.GetString(33478), "");
                                    if (sMail2.Length > 0 && !sMail2.EndsWith(StringResources.GetString(41739), StringComparison.OrdinalIgnoreCase) && !sMail2.EndsWith(StringResources.GetString(41748), StringComparison.OrdinalIgnoreCase) && !sMail2.EndsWith(StringResources.GetString(41757), StringComparison.OrdinalIgnoreCase) && !sMail2.EndsWith(StringResources.GetString(41766), StringComparison.OrdinalIgnoreCase))
                                    {
                                        sMail_1 = string.Empty;
                                        iAt_Loc = sMail2.IndexOf(' ');
                                        if (iAt_Loc != -1)
                                        {
                                            sMail_1 = sMail2.Substring(0, iAt_Loc);
                                            sSeperator_1 = StringResources.GetString(41777) + sMail_1 + StringResources.GetString(33484);
                                            if (sMail2.IndexOf(sSeperator_1, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                sMail2 = sMail2.Replace(sSeperator_1, "");
                                            }
                                        }
                                        MailExistCheck = false;
                                        for (ii = 0; ii < seenAddresses.Count; ii++)
                                        {
                                            sMailAlias_1 = seenAddresses[ii];
                                            if (string.Equals(sMailAlias_1, sMail2, StringComparison.OrdinalIgnoreCase))
                                            {
                                                MailExistCheck = true;
                                                break;
                                            }
                                            if (sMail_1.Length > 0)
                                            {
                                                if (string.Equals(sMailAlias_1, sMail_1, StringComparison.OrdinalIgnoreCase))
                                                {
                                                    MailExistCheck = true;
                                                    break;
                                                }
                                            }
                                        }
                                        if (!MailExistCheck)
                                        {
                                            seenAddresses.Add(sMail2);
                                            sMailAddress = sMailAddress + sMail2 + sSeperator;
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }

                    }
                    catch
                    {
                    }
                    #endregion
                    #region cc
                    try
                    {
                        if (ccCheckBox.Checked)
                        {
                            sMail2 = string.Empty;
                            for (x = 0; x < mailMessage.CC.Count; x++)
                            {
                                try
                                {
                                    sMail2 = mailMessage.CC[x].ToString();
                                    sMail2 = sMail2.Replace(StringResources.GetString(33478), "");
                                    if (sMail2.Length > 0 && !sMail2.EndsWith(StringResources.GetString(41739), StringComparison.OrdinalIgnoreCase) && !sMail2.EndsWith(StringResources.GetString(41748), StringComparison.OrdinalIgnoreCase) && !sMail2.EndsWith(StringResources.GetString(41757), StringComparison.OrdinalIgnoreCase) && !sMail2.EndsWith(StringResources.GetString(41766), StringComparison.OrdinalIgnoreCase))
                                    {
                                        sMail_1 = string.Empty;
                                        iAt_Loc = sMail2.IndexOf(' ');
                                        if (iAt_Loc != -1)
                                        {
                                            sMail_1 = sMail2.Substring(0, iAt_Loc);
                                            sSeperator_1 = StringResources.GetString(41777) + sMail_1 + StringResources.GetString(33484);
                                            if (sMail2.IndexOf(sSeperator_1, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                sMail2 = sMail2.Replace(sSeperator_1, "");
                                            }
                                        }
                                        MailExistCheck = false;
                                        for (ii = 0; ii < seenAddresses.Count; ii++)
                                        {
                                            sMailAlias_1 = seenAddresses[ii];
                                            if (string.Equals(sMailAlias_1, sMail2, StringComparison.OrdinalIgnoreCase))
                                            {
                                                MailExistCheck = true;
                                                break;
                                            }
                                            if (sMail_1.Length > 0)
                                            {
                                                if (string.Equals(sMailAlias_1, sMail_1, StringComparison.OrdinalIgnoreCase))
                                                {
                                                    MailExistCheck = true;
                                                    break;
                                                }
                                            }
                                        }
                                        if (!MailExistCheck)
                                        {
                                            seenAddresses.Add(sMail2);
                                            sMailAddress = sMailAddress + sMail2 + sSeperator;
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    #endregion
                    #region Bcc
                    try
                    {
                        if (bccCheckBox.Checked)
                        {
                            sMail2 = string.Empty;
                            for (x = 0; x < mailMessage.Bcc.Count; x++)
                            {
                                try
                                {
                                    sMail2 = mailMessage.Bcc[x].ToString();
                                    sMail2 = sMail2.Replace(StringResources.GetString(33478), "");
                                    if (sMail2.Length > 0 && !sMail2.EndsWith(StringResources.GetString(41739), StringComparison.OrdinalIgnoreCase) && !sMail2.EndsWith(StringResources.GetString(41748), StringComparison.OrdinalIgnoreCase) && !sMail2.EndsWith(StringResources.GetString(41757), StringComparison.OrdinalIgnoreCase) && !sMail2.EndsWith(StringResources.GetString(41766), StringComparison.OrdinalIgnoreCase))
                                    {
                                        sMail_1 = string.Empty;
                                        iAt_Loc = sMail2.IndexOf(' ');
                                        if (iAt_Loc != -1)
                                        {
                                            sMail_1 = sMail2.Substring(0, iAt_Loc);
                                            sSeperator_1 = StringResources.GetString(41777) + sMail_1 + StringResources.GetString(33484);
                                            if (sMail2.IndexOf(sSeperator_1, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                            {
                                                sMail2 = sMail2.Replace(sSeperator_1, "");
                                            }
                                        }
                                        MailExistCheck = false;
                                        for (ii = 0; ii < seenAddresses.Count; ii++)
                                        {
                                            sMailAlias_1 = seenAddresses[ii];
                                            if (string.Equals(sMailAlias_1, sMail2, StringComparison.OrdinalIgnoreCase))
                                            {
                                                MailExistCheck = true;
                                                break;
                                            }
                                            if (sMail_1.Length > 0)
                                            {
                                                if (string.Equals(sMailAlias_1, sMail_1, StringComparison.OrdinalIgnoreCase))
                                                {
                                                    MailExistCheck = true;
                                                    break;
                                                }
                                            }
                                        }
                                        if (!MailExistCheck)
                                        {
                                            seenAddresses.Add(sMail2);
                                            sMailAddress = sMailAddress + sMail2 + sSeperator;
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                    #endregion
                    #region BODY
                    try
                    {
                        if (bodyCheckBox.Checked)
                        {
                            string converted = mapiMessage.Body;
                            converted = converted.Replace(StringResources.GetString(33478), "");
                            try
                            {
                                emails = ExtractEmails(converted);
                                for (x = 0; x < emails.Count; x++)
                                {
                                    try
                                    {
                                        sMail2 = emails[x].ToString();
                                        sMail2 = sMail2.Replace(StringResources.GetString(33478), "");
                                        if (sMail2.Length > 0 && !sMail2.EndsWith(StringResources.GetString(41739), StringComparison.OrdinalIgnoreCase) && !sMail2.EndsWith(StringResources.GetString(41748), StringComparison.OrdinalIgnoreCase) && !sMail2.EndsWith(StringResources.GetString(41757), StringComparison.OrdinalIgnoreCase) && !sMail2.EndsWith(StringResources.GetString(41766), StringComparison.OrdinalIgnoreCase))
                                        {
                                            sMail_1 = string.Empty;
                                            iAt_Loc = sMail2.IndexOf(' ');
                                            if (iAt_Loc != -1)
                                            {
                                                sMail_1 = sMail2.Substring(0, iAt_Loc);
                                                sSeperator_1 = StringResources.GetString(41777) + sMail_1 + StringResources.GetString(33484);
                                                if (sMail2.IndexOf(sSeperator_1, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                                {
                                                    sMail2 = sMail2.Replace(sSeperator_1, "");
                                                }
                                            }
                                            MailExistCheck = false;
                                            for (ii = 0; ii < seenAddresses.Count; ii++)
                                            {
                                                sMailAlias_1 = seenAddresses[ii];
                                                if (string.Equals(sMailAlias_1, sMail2, StringComparison.OrdinalIgnoreCase))
                                                {
                                                    MailExistCheck = true;
                                                    break;
                                                }
                                                if (sMail_1.Length > 0)
                                                {
                                                    if (string.Equals(sMailAlias_1, sMail_1, StringComparison.OrdinalIgnoreCase))
                                                    {
                                                        MailExistCheck = true;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (!MailExistCheck)
                                            {
                                                seenAddresses.Add(sMail2);
                                                sMailAddress = sMailAddress + sMail2 + sSeperator;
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
                    catch
                    {
                    }
                    #endregion
                }
            }
            catch
            {

            }
            return sMailAddress;
        }
        private string FormatTaskAsCsvLine(Aspose.Email.Mapi.MapiTask task)
        {
            string sMailAddress = string.Empty;
            string sSeperator;

            try
            {
                string sBody;
                DateTime dtConverted;
                char cComma1, cComma2;
                try
                {

                    cComma1 = '"';
                    cComma2 = ',';
                    try
                    {
                        sMailAddress = sMailAddress + cComma1 + task.Subject + cComma1 + cComma2; ;
                    }
                    catch
                    {
                        sMailAddress = sMailAddress + cComma1 + cComma1 + cComma2;
                    }
                    #region start date
                    try
                    {
                        if (task.StartDate.ToString() == StringResources.GetString(33490))
                            sMailAddress = sMailAddress + cComma1 + StringResources.GetString(33529) + cComma1 + cComma2;
                        else
                        {
                            dtConverted = Convert.ToDateTime(task.StartDate);
                            sMailAddress = sMailAddress + cComma1 + dtConverted + cComma1 + cComma2;
                        }
                    }
                    catch
                    {
                        sMailAddress = sMailAddress + cComma1 + cComma1 + cComma2;
                    }
                    #endregion
                    #region due date
                    try
                    {
                        dtConverted = Convert.ToDateTime(task.DueDate);
                        sMailAddress = sMailAddress + cComma1 + dtConverted + cComma1 + cComma2;
                    }
                    catch
                    {
                        sMailAddress = sMailAddress + cComma1 + cComma1 + cComma2;
                    }
                    #endregion
                    #region body
                    try
                    {
                        sBody = task.Body;
                        sBody = sBody.Replace(StringResources.GetString(33478), "");
                        if (sBody.Length > 32500) sBody = sBody.Remove(32500);
                        sMailAddress = sMailAddress + cComma1 + sBody + cComma1 + cComma2;
                    }
                    catch
                    {
                        sMailAddress = sMailAddress + cComma1 + cComma1 + cComma2;
                    }
                    #endregion
                }
                catch
                {

                }

                try
                {
                    sSeperator = StringResources.GetString(41734);
                    sBody = sMailAddress;
                    sMailAddress = string.Empty;
                    sBody = sBody.Replace(StringResources.GetString(33478), "");
                    try
                    {
                        List<String> emails = ExtractEmails(sBody);
                        for (int x = 0; x < emails.Count; x++)
                        {
                            try
                            {
                                string sMail2 = emails[x].ToString();
                                sMail2 = sMail2.Replace(StringResources.GetString(33478), "");
                                if (sMail2.Length > 0 && !sMail2.EndsWith(StringResources.GetString(41739), StringComparison.OrdinalIgnoreCase) && !sMail2.EndsWith(StringResources.GetString(41748), StringComparison.OrdinalIgnoreCase) && !sMail2.EndsWith(StringResources.GetString(41757), StringComparison.OrdinalIgnoreCase) && !sMail2.EndsWith(StringResources.GetString(41766), StringComparison.OrdinalIgnoreCase))
                                {
                                    string sMail_1 = string.Empty;
                                    int iAt_Loc = sMail2.IndexOf(' ');
                                    if (iAt_Loc != -1)
                                    {
                                        sMail_1 = sMail2.Substring(0, iAt_Loc);
                                        string sSeperator_1 = StringResources.GetString(41777) + sMail_1 + StringResources.GetString(33484);
                                        if (sMail2.IndexOf(sSeperator_1, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                        {
                                            sMail2 = sMail2.Replace(sSeperator_1, "");
                                        }
                                    }
                                    bool MailExistCheck = false;
                                    for (int ii = 0; ii < seenAddresses.Count; ii++)
                                    {
                                        string sMailAlias_1 = seenAddresses[ii];
                                        if (string.Equals(sMailAlias_1, sMail2, StringComparison.OrdinalIgnoreCase))
                                        {
                                            MailExistCheck = true;
                                            break;
                                        }
                                        if (sMail_1.Length > 0)
                                        {
                                            if (string.Equals(sMailAlias_1, sMail_1, StringComparison.OrdinalIgnoreCase))
                                            {
                                                MailExistCheck = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (!MailExistCheck)
                                    {
                                        seenAddresses.Add(sMail2);
                                        sMailAddress = sMailAddress + sMail2 + sSeperator;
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
                catch
                {

                }
            }
            catch
            {

            }
            return sMailAddress;
        }
    }
}
