/*
 * Converts each PST file listed in srcPstFiles with one of four nearly identical methods; they
 * differ in the mode number passed to ReadFolderStructure and in how they clear the output before
 * a restart. For each file the method logs it, picks or creates a destination directory, and opens
 * the file with Aspose PersonalStorage. It then walks the storage from its root folder and
 * disposes it. Shared flags steer the flow: stopRequested ends the file loop, walkStopped makes
 * the method delete the output and call itself again, and itemsSkipped adds a notice. After the
 * last file the method logs, calls ResetUi, shows message boxes and opens the report and output
 * folder.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime;
using System.Diagnostics;

using Aspose.Email.Storage.Pst;

using Aspose.Email.Storage;

using MailBee.Mime;
using MailBee.ImapMail;
using MailBee.Pop3Mail;
using MailBee;

using Resources;


namespace WelneLix
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Converts every file in srcPstFiles by walking it in mode 7, then either reports
        /// completion or, when walkStopped is set, clears the output and reruns the whole batch by
        /// calling itself.
        /// </summary>
        private void ConvertFoldersMode7()
        {
            try
            {
                // k indexes srcPstFiles and advances after each file whether the file succeeded or
                // threw, so one failing file does not end the batch.
                int k = 0;

                while (k < srcPstFiles.Count)
                {
                    try
                    {
                        // Logging has its own empty catch, so a failure to write the log line
                        // never stops a conversion.
                        try
                        {
                            string logText = StringResources.GetString(27014) + srcPstFiles[k];
                            AppendLogLine(logText);
                        }
                        catch { }

                        // The stop flag is checked after the file name is logged, so the file
                        // reached when stopping still appears in the log; breaking here goes
                        // straight to the completion branch with stopRequested true.
                        if (stopRequested == true) break;

                        string folderName = "";

                        // The folder name is everything after the last backslash, extension
                        // included: for C:\mail\a.pst the index is 7 and folderName is a.pst. With
                        // no backslash it stays empty, and destDir becomes the output path plus
                        // the resource text alone.
                        int pos = srcPstFiles[k].LastIndexOf('\\');

                        if (pos != -1) folderName = srcPstFiles[k].Substring(pos + 1);

                        string destDir = "";

                        // With the checkbox ticked, every file writes straight into the output
                        // path and all outputs share one directory; otherwise each file gets its
                        // own subdirectory, and CreateDirectory does nothing if that directory
                        // already exists.
                        if (noSubfolderCheckBox.Checked == true) destDir = outputPathBox.Text;
                        else
                        {
                            destDir = outputPathBox.Text + StringResources.GetString(5528) + folderName;

                            System.IO.Directory.CreateDirectory(destDir);
                        }

                        Aspose.Email.Storage.Pst.PersonalStorage pst = null;

                        // If FromFile throws, there is no storage to dispose; the exception
                        // reaches the per-file catch, is shown in a message box, and the loop
                        // moves on to the next file.
                        pst = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcPstFiles[k]);
                        // The finally releases the opened storage even when the walk throws,
                        // before the exception reaches the per-file catch.
                        try
                        {
                            ReadFolderStructure(7,
                                pst.RootFolder, pst, null, destDir, srcPstFiles[k], "",
                                null,
                                null,
                                null,
                                null);
                        }
                        finally
                        {
                            pst.Dispose();
                        }

                        // walkStopped is checked only after a whole file has been walked and
                        // disposed; breaking here sends control to the restart branch instead of
                        // the completion report.
                        if (walkStopped == true) break;
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }

                   k++;
                }


                // Reached when the loop ran out of files or stopRequested broke it.
                if (walkStopped == false)
                {
                    string msg;
                    // The headline depends only on stopRequested, so a user stop and a full run
                    // get different text but share the same output-path suffix.
                    if (this.stopRequested == true) msg = StringResources.GetString(27222); else msg = StringResources.GetString(27261);

                    msg = msg + StringResources.GetString(27330) + outputPathBox.Text.Trim();

                    try
                    {
                        string logText = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(logText);

                        if (this.stopRequested == true) AppendLogLine(StringResources.GetString(27436));
                        else AppendLogLine(StringResources.GetString(27491));

                    }
                    catch { }

                    // The path is read before ResetUi runs, so nothing ResetUi does to the box
                    // changes which folder is opened below.
                    string folderPath = outputPathBox.Text;
                    ResetUi();


                    TopMostMessageBox.Show(msg, messageBoxTitle);


                    // This second notice appears only when itemsSkipped is set; this method
                    // neither sets nor clears that flag.
                    if (itemsSkipped == true)
                    {
                        msg = StringResources.GetString(27576);
                        TopMostMessageBox.Show(msg, messageBoxTitle);
                    }


                    // The report path is reportFolderPath with a resource string appended. The
                    // report and the output folder are each passed as the argument to a process
                    // named by a resource string, and each only if it exists on disk at this
                    // moment.
                    string reportFile = this.reportFolderPath + StringResources.GetString(3479);

                    if (File.Exists(reportFile) == true)
                        System.Diagnostics.Process.Start(StringResources.GetString(27816), reportFile);


                    if (Directory.Exists(folderPath) == true) System.Diagnostics.Process.Start(StringResources.GetString(27816), folderPath);
                }
                else
                {
                    try
                    {
                        // walkStopped is cleared so the rerun starts with it false, and
                        // restartRequested is set and left true for the rerun.
                        this.walkStopped = false;
                        this.restartRequested = true;

                        try
                        {
                            // This delete is non-recursive, so it removes the output path only if
                            // it is empty; any failure is swallowed and the rerun goes ahead over
                            // whatever files remain.
                            System.IO.Directory.Delete(outputPathBox.Text);
                        }
                        catch { }

                        // The rerun is a nested call that repeats the batch from the first file.
                        // Each further stop adds another level to the call stack, and only the
                        // innermost call shows the completion report, since outer calls do nothing
                        // after it returns.
                        ConvertFoldersMode7();
                    }
                    catch
                    {
                        // If the restart throws, the UI is reset but no message is shown.
                        ResetUi();
                    }
                }
            }
            catch (Exception exp)
            {
                // Errors outside the per-file catch are shown here, for example from ResetUi, the
                // message boxes or starting a process.
                MessageBox.Show(exp.Message);
            }
        }

        /// <summary>
        /// Follows the same batch flow as ConvertFoldersMode7, but passes mode 8 to the walker and
        /// clears the output recursively before a restart.
        /// </summary>
        private void ConvertFoldersMode8()
        {
            try
            {

                int k = 0;

                while (k < srcPstFiles.Count)
                {
                    try
                    {
                        try
                        {
                            string logText = StringResources.GetString(27014) + srcPstFiles[k];
                            AppendLogLine(logText);
                        }
                        catch { }

                        if (stopRequested == true) break;

                        string folderName = "";

                        int pos = srcPstFiles[k].LastIndexOf('\\');

                        if (pos != -1) folderName = srcPstFiles[k].Substring(pos + 1);

                        string destDir = "";

                        if (noSubfolderCheckBox.Checked == true) destDir = outputPathBox.Text;
                        else
                        {
                            destDir = outputPathBox.Text + StringResources.GetString(5528) + folderName;

                            System.IO.Directory.CreateDirectory(destDir);
                        }

                        Aspose.Email.Storage.Pst.PersonalStorage pst = null;

                        pst = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcPstFiles[k]);
                        try
                        {
                            // The mode number is the only argument that differs among the four
                            // walks in this file; the empty string and the nulls are passed the
                            // same way by all of them.
                            ReadFolderStructure(8,
                                pst.RootFolder, pst, null, destDir, srcPstFiles[k], "",
                                null,
                                null,
                                null,
                                null);
                        }
                        finally
                        {
                            pst.Dispose();
                        }

                        // A stop flagged during the walk is acted on only here, after the storage
                        // has been disposed.
                        if (walkStopped == true) break;
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }

                    k++;
                }


                if (walkStopped == false)
                {
                    string msg;
                    if (this.stopRequested == true) msg = StringResources.GetString(27222); else msg = StringResources.GetString(27261);

                    msg = msg + StringResources.GetString(27330) + outputPathBox.Text.Trim();

                    try
                    {
                        string logText = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(logText);

                        if (this.stopRequested == true) AppendLogLine(StringResources.GetString(27436));
                        else AppendLogLine(StringResources.GetString(27491));

                    }
                    catch { }

                    string folderPath = outputPathBox.Text;
                    // The path was read on the line above, before this reset, and is used to open
                    // the output folder.
                    ResetUi();


                    TopMostMessageBox.Show(msg, messageBoxTitle);


                    if (itemsSkipped == true)
                    {
                        msg = StringResources.GetString(27576);
                        TopMostMessageBox.Show(msg, messageBoxTitle);
                    }


                    string reportFile = this.reportFolderPath + StringResources.GetString(3479);

                    if (File.Exists(reportFile) == true)
                        System.Diagnostics.Process.Start(StringResources.GetString(27816), reportFile);


                    if (Directory.Exists(folderPath) == true)
                        System.Diagnostics.Process.Start(StringResources.GetString(27816), folderPath);


                }
                else
                {
                    try
                    {
                        this.walkStopped = false;
                        this.restartRequested = true;

                        // The output path is deleted with everything in it, and this delete is not
                        // wrapped on its own; if it throws, the catch below swallows it and the
                        // rerun does not happen.
                        System.IO.Directory.Delete(outputPathBox.Text, true);

                        // The rerun converts every file again from the start, since the output
                        // written before the stop was removed above.
                        ConvertFoldersMode8();
                    }
                    catch { }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
            }
        }

        /// <summary>
        /// Follows the same batch flow with mode 20; as in ConvertFoldersMode8, the output is
        /// deleted recursively before a restart.
        /// </summary>
        private void ConvertFoldersMode20()
        {
            try
            {

                int k = 0;

                while (k < srcPstFiles.Count)
                {
                    try
                    {
                        try
                        {
                            string logText = StringResources.GetString(27014) + srcPstFiles[k];
                            AppendLogLine(logText);
                        }
                        catch { }

                        if (stopRequested == true) break;

                        string folderName = "";

                        int pos = srcPstFiles[k].LastIndexOf('\\');

                        if (pos != -1) folderName = srcPstFiles[k].Substring(pos + 1);

                        string destDir = "";

                        // Every file in one run uses the same checkbox state and output path,
                        // because both are read again for each file.
                        if (noSubfolderCheckBox.Checked == true) destDir = outputPathBox.Text;
                        else
                        {
                            destDir = outputPathBox.Text + StringResources.GetString(5528) + folderName;

                            System.IO.Directory.CreateDirectory(destDir);
                        }

                        Aspose.Email.Storage.Pst.PersonalStorage pst = null;

                        pst = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcPstFiles[k]);
                        try
                        {
                            ReadFolderStructure(20,
                                pst.RootFolder, pst, null, destDir, srcPstFiles[k], "",
                                null,
                                null,
                                null,
                                null);
                        }
                        finally
                        {
                            pst.Dispose();
                        }

                        if (walkStopped == true) break;
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }

                    k++;
                }


                if (walkStopped == false)
                {
                    string msg;
                    if (this.stopRequested == true) msg = StringResources.GetString(27222); else msg = StringResources.GetString(27261);

                    msg = msg + StringResources.GetString(27330) + outputPathBox.Text.Trim();

                    try
                    {
                        string logText = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(logText);

                        if (this.stopRequested == true) AppendLogLine(StringResources.GetString(27436));
                        else AppendLogLine(StringResources.GetString(27491));

                    }
                    catch { }

                    string folderPath = outputPathBox.Text;
                    ResetUi();


                    TopMostMessageBox.Show(msg, messageBoxTitle);


                    if (itemsSkipped == true)
                    {
                        msg = StringResources.GetString(27576);
                        TopMostMessageBox.Show(msg, messageBoxTitle);
                    }


                    string reportFile = this.reportFolderPath + StringResources.GetString(3479);

                    // The report opens before the output folder, and each is opened only if it
                    // exists on disk at this point.
                    if (File.Exists(reportFile) == true) System.Diagnostics.Process.Start(StringResources.GetString(27816), reportFile);
                    
                    if (Directory.Exists(folderPath) == true) System.Diagnostics.Process.Start(StringResources.GetString(27816), folderPath);
                }
                else
                {
                    try
                    {
                        this.walkStopped = false;
                        this.restartRequested = true;

                        // A failing delete skips the rerun and leaves the method without calling
                        // ResetUi or showing a message.
                        System.IO.Directory.Delete(outputPathBox.Text, true);

                        // Each further stop nests another call, which again converts every file
                        // from the first.
                        ConvertFoldersMode20();
                    }
                    catch { }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
            }
        }


        /// <summary>
        /// Follows the same batch flow, walking each file in mode 4; its restart matches
        /// ConvertFoldersMode7, with a separately guarded non-recursive delete and a ResetUi if the
        /// rerun throws.
        /// </summary>
        private void ConvertToMbox()
        {
            try
            {

                int k = 0;

                while (k < srcPstFiles.Count)
                {
                    try
                    {
                        try
                        {
                            string logText = StringResources.GetString(27014) + srcPstFiles[k];
                            AppendLogLine(logText);
                        }
                        catch { }

                        if (stopRequested == true) break;

                        string folderName = "";

                        int pos = srcPstFiles[k].LastIndexOf('\\');

                        if (pos != -1) folderName = srcPstFiles[k].Substring(pos + 1);

                        string destDir = "";

                        if (noSubfolderCheckBox.Checked == true) destDir = outputPathBox.Text;
                        else
                        {
                            destDir = outputPathBox.Text + StringResources.GetString(5528) + folderName;

                            System.IO.Directory.CreateDirectory(destDir);
                        }

                        Aspose.Email.Storage.Pst.PersonalStorage pst = null;

                        pst = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcPstFiles[k]);
                        try
                        {
                            // The walk writes under destDir; the storage passed here is disposed
                            // in the finally right after the walk.
                            ReadFolderStructure(4,
                                pst.RootFolder, pst, null, destDir, srcPstFiles[k], "",
                                null,
                                null,
                                null,
                                null);
                        }
                        finally
                        {
                            pst.Dispose();
                        }

                        if (walkStopped == true) break;
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }

                    k++;
                }


                if (walkStopped == false)
                {
                    string msg;
                    // stopRequested alone selects the headline, so a batch cut short by the user
                    // is still reported through this branch.
                    if (this.stopRequested == true)
                        msg = StringResources.GetString(27222);
                    else
                        msg = StringResources.GetString(27261);

                    msg = msg + StringResources.GetString(27330) + outputPathBox.Text.Trim();

                    try
                    {
                        string logText = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(logText);

                        if (this.stopRequested == true) AppendLogLine(StringResources.GetString(27436));
                        else AppendLogLine(StringResources.GetString(27491));

                    }
                    catch { }

                    // The path is read before ResetUi, which keeps the folder opened below
                    // independent of anything the reset does.
                    string folderPath = outputPathBox.Text;

                    ResetUi();

                    TopMostMessageBox.Show(msg, messageBoxTitle);


                    if (itemsSkipped == true)
                    {
                        msg = StringResources.GetString(27576);
                        TopMostMessageBox.Show(msg, messageBoxTitle);
                    }


                    string reportFile = this.reportFolderPath + StringResources.GetString(3479);

                    if (System.IO.File.Exists(reportFile) == true)
                        Process.Start(StringResources.GetString(27816), reportFile);

                    if (System.IO.Directory.Exists(folderPath) == true) Process.Start(StringResources.GetString(27816), folderPath);
                }
                else
                {
                    try
                    {
                        this.walkStopped = false;
                        this.restartRequested = true;

                        try
                        {
                            // A non-recursive delete only succeeds on an empty directory; its
                            // failure is ignored so the rerun still runs.
                            System.IO.Directory.Delete(outputPathBox.Text);
                        }
                        catch { }

                        // The rerun is a nested call that converts the batch again from the first
                        // file.
                        ConvertToMbox();
                    }
                    catch
                    {
                        // A failure during the restart only resets the UI; nothing is reported.
                        ResetUi();
                    }
                }
            }
            catch (Exception exp)
            {
                // Errors raised outside the per-file catch, such as from the completion steps,
                // surface here as a message box.
                MessageBox.Show(exp.Message);
            }
        }
    }
}
