/*
 * Converts a list of PST files into Lotus Notes mail databases, and builds output names for
 * individual messages. ConvertToNotes opens one Notes session, works out the installed version
 * and, for each path in srcPstFiles, creates a new .nsf from a version-specific mail template. It
 * then opens the PST and passes its root folder to ReadFolderStructure. The shared fields
 * newMailDatabase, previousDatabase and targetDatabasePath are reset for each file before that
 * walk. The stopRequested and walkStopped flags control cancellation, and itemsSkipped adds an
 * extra notice at the end. BuildOutputFileName turns a message's subject, sender and time into a
 * name in the layout chosen by the nameFormat field.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;

// PST API:
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage;
using Aspose.Email.Storage.Pst;

using System.Runtime.InteropServices;

// Notes API:
using Domino;

// AAD
using Microsoft.Identity.Client;

using Resources;

namespace WelneLix
{
    /// <summary>
    /// Main Window class
    /// </summary>
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Create Documents
        /// </summary>
        /// <param name="mapiMessage"></param>
        /// <param name="mailMessage"></param>
        /// <param name="currCnt"></param>
        /// <returns></returns>
        private string BuildOutputFileName(Aspose.Email.Mapi.MapiMessage mapiMessage, Aspose.Email.MailMessage mailMessage, int currCnt)
        {
            // All parts start empty so that a failed lookup leaves that part blank instead of
            // aborting. For example, a missing subject under format 2 yields "sender--05...".
            string strDocName = string.Empty;
            string strSubject = string.Empty;
            string strFrom = string.Empty;
            string strDay = string.Empty;
            string strMonth = string.Empty;
            string strYear = string.Empty;
            string strHour = string.Empty;
            string strMinute = string.Empty;
            string strSecond = string.Empty;

            // Get Subject
            try
            {
                // A null Subject throws here and is swallowed by the catch, so strSubject stays
                // empty.
                if (mailMessage.Subject.Length > 0)
                {
                    // Characters that are not allowed in Windows file names, plus tab and line
                    // breaks, become underscores, e.g. "Re: Plan?" becomes "Re_ Plan_".
                    strSubject = mailMessage.Subject;
                    // Replace illegals
                    strSubject = strSubject.Replace(':', '_');
                    strSubject = strSubject.Replace('*', '_');
                    strSubject = strSubject.Replace('?', '_');
                    strSubject = strSubject.Replace('>', '_');
                    strSubject = strSubject.Replace('<', '_');
                    strSubject = strSubject.Replace('|', '_');
                    strSubject = strSubject.Replace('"', '_');
                    strSubject = strSubject.Replace('\\', '_');
                    strSubject = strSubject.Replace('/', '_');
                    strSubject = strSubject.Replace('\t', '_');  // Tab char
                    strSubject = strSubject.Replace('\n', '_');  // Line feed
                    strSubject = strSubject.Replace('\r', '_');  // Return
                }
            }
            catch
            {
                // Do nothing 
            }

            // Get Sender
            try
            {
                // A null From throws on ToString and is swallowed, so strFrom stays empty.
                if (mailMessage.From.ToString().Length > 0)
                {
                    strFrom = mailMessage.From.ToString();
                    // Replace illegals
                    strFrom = strFrom.Replace(':', '_');
                    strFrom = strFrom.Replace('*', '_');
                    strFrom = strFrom.Replace('?', '_');
                    strFrom = strFrom.Replace('>', '_');
                    strFrom = strFrom.Replace('<', '_');
                    strFrom = strFrom.Replace('|', '_');
                    strFrom = strFrom.Replace('"', '_');
                    strFrom = strFrom.Replace('\\', '_');
                    strFrom = strFrom.Replace('/', '_');
                    strFrom = strFrom.Replace('\t', '_');  // Tab char
                    strFrom = strFrom.Replace('\n', '_');  // Line feed
                }
            }
            catch
            {
                // Do nothing 
            }

            // DeliveryTime day
            try
            {
                // Each date and time part is zero-padded to two digits so names sort correctly,
                // e.g. day 5 becomes "05" and minute 7 becomes "07". The year is left as is.
                strDay = mapiMessage.DeliveryTime.Day.ToString();
                strMonth = mapiMessage.DeliveryTime.Month.ToString();

                if (strDay.Length == 1) strDay = "0" + strDay;
                if (strMonth.Length == 1) strMonth = "0" + strMonth;

                strYear = mapiMessage.DeliveryTime.Year.ToString();

                strHour = mapiMessage.DeliveryTime.Hour.ToString();
                if (strHour.Length == 1)
                {
                    strHour = "0" + strHour;
                }
                strMinute = mapiMessage.DeliveryTime.Minute.ToString();
                if (strMinute.Length == 1)
                {
                    strMinute = "0" + strMinute;
                }
                strSecond = mapiMessage.DeliveryTime.Second.ToString();
                if (strSecond.Length == 1)
                {
                    strSecond = "0" + strSecond;
                }
            }
            // No delivery time, use the message date instead
            catch
            {
                // If reading DeliveryTime throws at any point, every part is rebuilt from the
                // message Date, overwriting any values already set above. An exception thrown
                // inside this fallback is not caught and leaves the method.
                strDay = mailMessage.Date.Day.ToString();
                strMonth = mailMessage.Date.Month.ToString();
                if (strDay.Length == 1) strDay = "0" + strDay;
                if (strMonth.Length == 1) strMonth = "0" + strMonth;
                strYear = mailMessage.Date.Year.ToString();

                strHour = mailMessage.Date.Hour.ToString();
                if (strHour.Length == 1)
                {
                    strHour = "0" + strHour;
                }
                strMinute = mailMessage.Date.Minute.ToString();
                if (strMinute.Length == 1)
                {
                    strMinute = "0" + strMinute;
                }
                strSecond = mailMessage.Date.Second.ToString();
                if (strSecond.Length == 1)
                {
                    strSecond = "0" + strSecond;
                }
            }

            // nameFormat selects one of eleven layouts, 0 to 10. Any other value matches no branch
            // and the method returns an empty string. Resource string 15485 sits between date
            // parts, while formats 4 and 9 insert other resource strings before the time or
            // sender.
            if (nameFormat == 0)
            {
                // Subject, day, month, year
                strDocName = strSubject + "-" + strDay + StringResources.GetString(15485) + strMonth +
                    StringResources.GetString(15485) + strYear;
            }
            else if (nameFormat == 1)
            {
                // From, subject, year, month, day
                strDocName = strFrom + "-" + strSubject + "-" + strYear + StringResources.GetString(15485) + strMonth +
                    StringResources.GetString(15485) + strDay;
            }
            else if (nameFormat == 2)
            {
                // From, subject, day, month, year
                strDocName = strFrom + "-" + strSubject + "-" + strDay + StringResources.GetString(15485) + strMonth +
                    StringResources.GetString(15485) + strYear;
            }
            else if (nameFormat == 3)
            {
                // Day, month, year, from, subject
                strDocName = strDay + StringResources.GetString(15485) + strMonth + StringResources.GetString(15485) + strYear +
                    "-" + strFrom + "-" + strSubject;
            }
            else if (nameFormat == 4)
            {
                // Year, month, day, hour, minute, second, from, subject
                strDocName = strYear + StringResources.GetString(15485) + strMonth + StringResources.GetString(15485) + strDay +
                    StringResources.GetString(26843) + strHour + "-" + strMinute + "-" + strSecond + "-" + strFrom +
                    "-" + strSubject;
            }
            else if (nameFormat == 5)
            {
                // Year, month, day, hour and minute
                strDocName = strYear + StringResources.GetString(15485) + strMonth + StringResources.GetString(15485) + strDay +
                    StringResources.GetString(15485) + strHour + strMinute;
            }
            else if (nameFormat == 6)
            {
                // From, year, month, day, hour and minute
                strDocName = strFrom + "-" + strYear + StringResources.GetString(15485) + strMonth +
                    StringResources.GetString(15485) + strDay + StringResources.GetString(15485) +
                    strHour + strMinute;
            }
            else if (nameFormat == 7)
            {
                // Month, day, year, subject, from
                strDocName = strMonth + StringResources.GetString(15485) + strDay + StringResources.GetString(15485) + strYear +
                    "-" + strSubject + "-" + strFrom;
            }
            else if (nameFormat == 8)
            {
                // Year, month, day, from, subject
                strDocName = strYear + StringResources.GetString(15485) + strMonth + StringResources.GetString(15485) + strDay +
                    "-" + strFrom + "-" + strSubject;
            }
            else if (nameFormat == 9)
            {
                // Year, month, day, hour, minute, second, from
                strDocName = strYear + strMonth + strDay + StringResources.GetString(15485) + strHour + strMinute + strSecond +
                    StringResources.GetString(19839) + strFrom;
            }
            else if (nameFormat == 10)
            {
                // Offset
                strDocName = currCnt.ToString();
            }
            // The result has no extension or path. It can be empty when nameFormat is out of range
            // or when every selected part was blank, and currCnt only matters for format 10.
            return strDocName;
        }


        /// <summary>
        /// Convert the selected PST files into mail databases
        /// </summary>
        private void ConvertToNotes()
        {
            // This outer handler catches anything not handled below, shows its message and resets
            // the UI.
            try
            {
                string strProcessFile = string.Empty;		// File System's Processing File
                string strVersion = string.Empty;			// Notes Version Info
                string strErrMsg = string.Empty;			// General Error Message

                try
                {
                    // Begin Process
                    WriteToMainLog(-1);

                    // Create the session
                    notesSession = new Domino.NotesSessionClass();
                    // Initialize with an empty string opens the session without passing a
                    // password.
                    notesSession.Initialize("");

                    // Get the Notes version
                    strVersion = notesSession.NotesVersion;
                    // The version text is cut to three characters after the prefix is removed. For
                    // example, "Notes/Domino 8.5.3" becomes "8.5.3", then "8.5". The later removal
                    // of every "0" turns "9.0" into "9.". A string shorter than three characters
                    // throws, which lands in the catch below.
                    strVersion = strVersion.Replace("Notes/Domino ", "");
                    strVersion = strVersion.Substring(0, 3);
                    if (strVersion.Length > 0)
                    {
                        strVersion = strVersion.Replace("Build ", "");
                        strVersion = strVersion.Replace("0", "");
                    }
                }
                catch
                {
                    // A failed session or version lookup stops the run before any file is touched.
                    strErrMsg = "Error: Could not load Lotus Software Context";
                    TopMostMessageBox.Show(strErrMsg, messageBoxTitle, MessageBoxButtons.OK);
                    // Cleanup & Return
                    ResetUi();
                    return;
                }

                // Create DB for each file in srcPstFiles
                int i;
                // Files are processed in list order, and the loop can end early through a cancel
                // request, a stopped walk or a database or PST failure.
                for (i = 0; i < srcPstFiles.Count; i++)
                {
                    try
                    {
                        try
                        {
                            // The file is logged before the cancel check, so the log may show
                            // "Starting" for a file that was never converted.
                            strProcessFile = "Starting: " + srcPstFiles[i];
                            AppendLogLine(strProcessFile);
                        }
                        catch
                        {
                            // Don't break process on log failure
                        }

                        // Handle Cancel Button
                        if (stopRequested)
                        {
                            // Cancelling here skips this and every later file, and the completion
                            // message then reports incomplete conversion.
                            break;
                        }

                        // Null out object
                        PersonalStorage srcPst = null;

                        string strPartialFileName = string.Empty;

                        // Get the file name without path and extension
                        int nPos;
                        // Only a backslash is treated as a path separator. Without one,
                        // strPartialFileName stays empty and the target becomes ".nsf" in the
                        // output folder.
                        nPos = srcPstFiles[i].LastIndexOf('\\');

                        if (nPos != -1)
                        {
                            // Get PST File Only
                            strPartialFileName = srcPstFiles[i].Substring(nPos + 1);
                            // The last four characters are dropped as the extension, e.g.
                            // "C:\mail\box.pst" gives "box". A name shorter than four characters
                            // throws and is silently skipped by the outer per-file catch.
                            strPartialFileName = strPartialFileName.Substring(0, strPartialFileName.Length - 4);
                        }

                        try
                        {
                            // Null out the notes obj
                            newMailDatabase = null;
                            // Shared per-file state is cleared before the new database is created,
                            // so the folder walk starts with no previous database.
                            previousDatabase = null;
                            // Full file path of the new mail database
                            targetDatabasePath = outputPathBox.Text + "\\" + strPartialFileName + ".nsf";

                            // Mail template matching the installed Notes version
                            string strDominoMailTemplatePath = StringResources.GetString(27064) + strVersion + StringResources.GetString(27073);

                            // The template is opened from a resource path built around the parsed
                            // version, and CreateFromTemplate writes the new database at
                            // targetDatabasePath.
                            Domino.NotesDatabase templatedb = notesSession.GetDatabase("", strDominoMailTemplatePath, true);
                            newMailDatabase = templatedb.CreateFromTemplate("", targetDatabasePath, true, 0);

                            // Grant the system administrator Reader access.
                            newMailDatabase.GrantAccess("System Administrator", Domino.ACLLEVEL.ACLLEVEL_READER);

                            // Open the Pst file.
                            srcPst = PersonalStorage.FromFile(srcPstFiles[i]);
                            // The PST is disposed even when the folder walk throws. The exception
                            // still reaches the catch below and ends the loop.
                            try
                            {
                                // Transfer the PST folder structure.
                                ReadFolderStructure(10,
                                                      srcPst.RootFolder,
                                                      srcPst,
                                                      null,
                                                      "",
                                                      srcPstFiles[i],
                                                      "",
                                                      null,
                                                      null,
                                                      null,
                                                      null);
                            }
                            finally
                            {
                                // Release the PST file
                                srcPst.Dispose();
                            }

                            // Check to see if the user hit a Cancel button, if so abort.
                            if (walkStopped)
                            {
                                // walkStopped is set during the folder walk. Breaking here sends
                                // control to the cancel-cleanup branch after the loop.
                                break;
                            }

                            // Release objects
                            newMailDatabase = null;
                            previousDatabase = null;
                            templatedb = null;
                        }
                        catch
                        {
                            // Any failure while creating the database, opening the PST or walking
                            // it shows this message and ends the whole loop, not just this file.
                            strErrMsg = "Error: Could not open database, mail file in use";
                            TopMostMessageBox.Show(strErrMsg, messageBoxTitle, MessageBoxButtons.OK);
                            break;
                        }
                    }
                    catch
                    {
                        // File corruption, can't access
                    }

                } // end for

                try
                {
                    // Only the reference is dropped, and the session object is not otherwise shut
                    // down here.
                    notesSession = null;
                }
                catch
                {
                    // Do nothing
                }

                // Success
                if (!walkStopped)
                {
                    // Build message
                    string strMsg = string.Empty;
                    // stopRequested tells a full run from one cancelled between files, which
                    // changes both the message and the final log line.
                    if (!stopRequested)
                    {
                        strMsg = "Conversion Process Complete. " + Environment.NewLine +
                            "All E-Mail Messages were converted." + Environment.NewLine + Environment.NewLine;
                    }
                    else
                    {
                        strMsg = "Conversion Process Complete. However, we were unable to convert some items." + Environment.NewLine;
                    }
                    string strLocation = outputPathBox.Text.Trim();
                    strMsg += "Administrator Email Mailboxes are Located in: " + Environment.NewLine + strLocation;

                    // Write last log info
                    try
                    {
                        string strLocationLine = "Location: " + outputPathBox.Text.Trim();
                        AppendLogLine(strLocationLine);
                        if (stopRequested)
                        {
                            AppendLogLine(StringResources.GetString(27436));
                        }
                        else
                        {
                            AppendLogLine(StringResources.GetString(27491));
                        }
                    }
                    catch
                    {
                        // Write last log info failed
                    }

                    // The output path is read before ResetUi, so it is available for the
                    // Explorer-style launch below whatever ResetUi does to the form.
                    string strOutputPath = outputPathBox.Text;
                    ResetUi();
                    TopMostMessageBox.Show(strMsg, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        strMsg = StringResources.GetString(27576);
                        TopMostMessageBox.Show(strMsg, messageBoxTitle);
                    }
                    // The file name is appended directly, so reportFolderPath must already end
                    // with a separator for this path to match.
                    string path = @reportFolderPath + @"Administrator_Directory_Status.log";
                    if (File.Exists(path))
                    {
                        Process.Start(@"notepad", path);
                    }
                    if (Directory.Exists(strOutputPath))
                    {
                        Process.Start(@"notepad", strOutputPath);
                    }
                }
                else
                {
                    // Cancel button clicked, cleanup
                    try
                    {
                        // Stop process
                        walkStopped = false;
                        // Clearing walkStopped before the recursive call stops the next run from
                        // falling straight into this branch again.
                        restartRequested = true;
                        // Delete mail file dir
                        try
                        {
                            // A failed delete is ignored, so the restart goes ahead either way.
                            Directory.Delete(outputPathBox.Text);
                        }
                        catch { }
                        // Start again
                        ConvertToNotes();
                    }
                    catch
                    {
                        ResetUi();
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is shown, and no log line is written for it.
                MessageBox.Show(ex.Message);
                ResetUi();
            }
        }

    }
}
