/*
 * Appends one line to a log file in the report folder, creating the file if it is absent.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Identity.Client;
using Chilkat;
using Aspose.Email;
using System.Security;
using MailBee.EnterpriseObjects;
using MailBee.Mime;
using MailBee.ImapMail;
using MailBee;

namespace WelneLix
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        private String reportFolderPath;

        private void AppendLogLine(string message)
        {
            // Any failure to open or write is swallowed, so the line is silently lost.
            try
            {
                StreamWriter logFile;
                FileStream logFileST = null;

                string logFilename = reportFolderPath + Resources.StringResources.GetString(3479);
                FileInfo logFI = new FileInfo(logFilename);
                // Either branch leaves the stream at the end of the file, so earlier lines are
                // kept.
                if (!logFI.Exists)
                {
                    logFileST = logFI.Create();
                }
                else
                {
                    logFileST = new FileStream(logFilename, FileMode.Append);
                }
                logFile = new StreamWriter(logFileST);
                logFile.WriteLine(message);
                // Closing flushes the line and releases the file for the next call.
                logFile.Close();
            }
            catch
            {
            }
        }
    }
}
