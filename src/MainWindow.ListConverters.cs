/*
 * Converts a batch of PST files, one at a time, through a shared folder walk. Five methods do
 * this, and each differs only in the mode number it passes to ReadFolderStructure and in which
 * method it calls to restart. For each path in srcPstFiles, a method logs the file, picks or
 * creates an output folder, and opens the file with Aspose PersonalStorage. It passes the root
 * folder to ReadFolderStructure and disposes the store afterwards. The flags stopRequested,
 * walkStopped, itemsSkipped and restartRequested tie the loop to the walk. If the batch finishes,
 * the method logs, resets the UI, shows messages and opens the report and output folder; if
 * walkStopped is set, it restarts the whole batch.
 */
using Aspose.Email.Storage.Pst;
using Resources;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace WelneLix
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs the batch with walk mode 16. The method has three parts: a loop over the source
        /// files, a completion path, and a restart path taken when walkStopped is left true.
        /// </summary>
        private void ConvertFoldersMode16()
        {
            // The outer handler catches failures in the completion and restart paths, such as
            // Process.Start failing, and shows them in a message box. Per-file failures are
            // handled inside the loop instead.
            try
            {
                // Files are handled in list order. With an empty list the loop does not run, and
                // the method goes straight to the completion messages with no output produced.
                for (int i = 0; i < srcPstFiles.Count; i++)
                {
                    try
                    {
                        // Logging has its own empty catch, so a failure to log never stops the
                        // file from being converted.
                        try
                        {
                            string logText = StringResources.GetString(27014) + srcPstFiles[i];
                            AppendLogLine(logText);
                        }
                        catch { }

                        // The stop flag is checked after the file name is logged, so the last file
                        // named in the log may not have been processed. The break ends the whole
                        // batch, not just this file.
                        if (stopRequested)
                            break;

                        string sourceFileName = string.Empty;
                        // The file name is whatever follows the last backslash. For example,
                        // "C:\mail\a.pst" has its last backslash at index 7, so Substring(8) gives
                        // "a.pst". A path with no backslash leaves the name empty.
                        int pos = srcPstFiles[i].LastIndexOf('\\');
                        if (pos != -1)
                            sourceFileName = srcPstFiles[i].Substring(pos + 1);

                        string outputFolder = string.Empty;
                        // When the checkbox is ticked, all files write into the same output
                        // folder. Otherwise each file gets its own folder: the output path, then
                        // resource string 5528, then the file name.
                        if (noSubfolderCheckBox.Checked)
                            outputFolder = outputPathBox.Text;
                        else
                        {
                            outputFolder = outputPathBox.Text + StringResources.GetString(5528) + sourceFileName;
                            // CreateDirectory does nothing when the folder already exists, so a
                            // second run into the same folder does not fail here.
                            System.IO.Directory.CreateDirectory(outputFolder);
                        }

                        PersonalStorage pst = null;
                        // If FromFile throws, pst is never assigned and the finally block below is
                        // not reached. The exception goes to the per-file catch.
                        pst = PersonalStorage.FromFile(srcPstFiles[i]);
                        try
                        {
                            // The first argument, 16, selects this method's walk mode. The
                            // remaining arguments are the same in all five methods.
                            ReadFolderStructure(16, pst.RootFolder, pst, null, outputFolder, srcPstFiles[i], "", null, null, null, null);
                        }
                        finally
                        {
                            // The store is disposed even when the walk throws, so the file is
                            // released before the error is shown and the loop moves on.
                            pst.Dispose();
                        }

                        // A walk that leaves walkStopped true ends the loop here. The code after
                        // the loop then takes the restart path instead of the completion path.
                        if (walkStopped)
                            break;
                    }
                    catch (Exception ex)
                    {
                        // A failing file is reported in its own box and the loop continues with
                        // the next file. One bad PST therefore does not cancel the rest of the
                        // batch.
                        MessageBox.Show(ex.Message);
                    }
                }

                // walkStopped decides the path: false means the batch is finished or was stopped
                // by the user, and true means it restarts.
                if (!walkStopped)
                {
                    string bodyText;
                    // The message depends on whether the loop ended through stopRequested or ran
                    // through every file.
                    if (stopRequested)
                        bodyText = StringResources.GetString(27222);
                    else
                        bodyText = StringResources.GetString(27261);
                    // The trimmed output path is added to the message. The untrimmed text is what
                    // the folder check further down uses.
                    bodyText += string.Concat(StringResources.GetString(27330), outputPathBox.Text.Trim());

                    try
                    {
                        string logText = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(logText);

                        if (stopRequested)
                            AppendLogLine(StringResources.GetString(27436));
                        else
                            AppendLogLine(StringResources.GetString(27491));
                    }
                    catch
                    {
                    }

                    // The output path is read before ResetUi runs, and the Directory.Exists check
                    // below uses this copy.
                    String destinationFolder = outputPathBox.Text;
                    ResetUi();
                    MainWindow.TopMostMessageBox.Show(bodyText, messageBoxTitle);
                    // A second box is shown only when itemsSkipped is true, after the user has
                    // closed the first one.
                    if (itemsSkipped)
                    {
                        bodyText = StringResources.GetString(27576);
                        MainWindow.TopMostMessageBox.Show(bodyText, messageBoxTitle);
                    }

                    // The report path is the report folder followed by resource string 3479. It is
                    // opened only if the file exists.
                    string reportFile = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(reportFile))
                        Process.Start(StringResources.GetString(27816), reportFile);

                    // The destination is opened only if it exists. It may not exist when, for
                    // example, no folder was created because the checkbox was ticked and the walk
                    // wrote nothing.
                    if (Directory.Exists(destinationFolder))
                        Process.Start(StringResources.GetString(27816), destinationFolder);
                }
                else
                {
                    try
                    {
                        // walkStopped must be cleared before the rerun. The rerun breaks after any
                        // file that leaves it true, so a stale true value would end the rerun
                        // after its first file unless the walk resets it.
                        walkStopped = false;
                        // restartRequested is set here and is not cleared anywhere in this method.
                        restartRequested = true;
                        try
                        {
                            // Directory.Delete without the recursive flag removes only an empty
                            // folder. Otherwise it throws, and the empty catch ignores that, so
                            // the rerun goes ahead either way.
                            Directory.Delete(outputPathBox.Text);
                        }
                        catch
                        {
                        }
                        // The rerun starts again at index 0, so files converted before the stop
                        // are processed again.
                        ConvertFoldersMode16();
                    }
                    catch
                    {
                        // ResetUi runs only if the rerun itself throws past its own handlers.
                        ResetUi();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the completion or restart paths end up here as a plain message box.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs the same batch as the mode 16 method, but with walk mode 17 and with this method as
        /// the restart target.
        /// </summary>
        private void ConvertToCsv()
        {
            try
            {
                for (int i = 0; i < srcPstFiles.Count; i++)
                {
                    try
                    {
                        try
                        {
                            string logText = StringResources.GetString(27014) + srcPstFiles[i];
                            AppendLogLine(logText);
                        }
                        catch { }

                        // A pending stop request ends the loop before the next file is opened. It
                        // also leaves walkStopped as it was, so the completion path reports the
                        // stop.
                        if (stopRequested)
                            break;

                        string sourceFileName = string.Empty;
                        int pos = srcPstFiles[i].LastIndexOf('\\');
                        if (pos != -1)
                            sourceFileName = srcPstFiles[i].Substring(pos + 1);

                        string outputFolder = string.Empty;
                        if (noSubfolderCheckBox.Checked)
                            outputFolder = outputPathBox.Text;
                        else
                        {
                            outputFolder = outputPathBox.Text + StringResources.GetString(5528) + sourceFileName;
                            System.IO.Directory.CreateDirectory(outputFolder);
                        }

                        PersonalStorage pst = null;
                        // The null assignment is overwritten at once. pst only matters once
                        // FromFile has returned.
                        pst = PersonalStorage.FromFile(srcPstFiles[i]);
                        try
                        {
                            // Walk mode 17 is the only difference from the other methods' calls.
                            ReadFolderStructure(17, pst.RootFolder, pst, null, outputFolder, srcPstFiles[i], "", null, null, null, null);
                        }
                        finally
                        {
                            pst.Dispose();
                        }

                        // Files after the one that set walkStopped are not opened in this pass.
                        // They are handled by the rerun.
                        if (walkStopped)
                            break;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }

                if (!walkStopped)
                {
                    string bodyText;
                    if (stopRequested)
                        bodyText = StringResources.GetString(27222);
                    else
                        bodyText = StringResources.GetString(27261);
                    // The message is one of two resource strings, then resource string 27330, then
                    // the trimmed path. For example, a path of " D:\out " adds "D:\out".
                    bodyText += string.Concat(StringResources.GetString(27330), outputPathBox.Text.Trim());

                    try
                    {
                        string logText = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(logText);

                        if (stopRequested)
                            AppendLogLine(StringResources.GetString(27436));
                        else
                            AppendLogLine(StringResources.GetString(27491));
                    }
                    catch
                    {
                    }

                    String destinationFolder = outputPathBox.Text;
                    ResetUi();
                    MainWindow.TopMostMessageBox.Show(bodyText, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        bodyText = StringResources.GetString(27576);
                        MainWindow.TopMostMessageBox.Show(bodyText, messageBoxTitle);
                    }

                    // The report path is read from reportFolderPath at this point, after every
                    // walk has finished, so it uses whatever value the walks left.
                    string reportFile = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(reportFile))
                        Process.Start(StringResources.GetString(27816), reportFile);

                    if (Directory.Exists(destinationFolder))
                        Process.Start(StringResources.GetString(27816), destinationFolder);
                }
                else
                {
                    try
                    {
                        walkStopped = false;
                        restartRequested = true;
                        try
                        {
                            Directory.Delete(outputPathBox.Text);
                        }
                        catch
                        {
                        }
                        // Restarting calls this same method, so the rerun also uses walk mode 17
                        // and the same source list.
                        ConvertToCsv();
                    }
                    catch
                    {
                        ResetUi();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs the shared batch with walk mode 18 and restarts into itself when a walk leaves
        /// walkStopped true.
        /// </summary>
        private void ConvertContacts()
        {
            try
            {
                for (int i = 0; i < srcPstFiles.Count; i++)
                {
                    try
                    {
                        try
                        {
                            string logText = StringResources.GetString(27014) + srcPstFiles[i];
                            AppendLogLine(logText);
                        }
                        catch { }

                        if (stopRequested)
                            break;

                        string sourceFileName = string.Empty;
                        // A path with no backslash gives an empty name. Without the checkbox, the
                        // output folder then becomes the output path followed only by resource
                        // string 5528.
                        int pos = srcPstFiles[i].LastIndexOf('\\');
                        if (pos != -1)
                            sourceFileName = srcPstFiles[i].Substring(pos + 1);

                        string outputFolder = string.Empty;
                        if (noSubfolderCheckBox.Checked)
                            outputFolder = outputPathBox.Text;
                        else
                        {
                            outputFolder = outputPathBox.Text + StringResources.GetString(5528) + sourceFileName;
                            System.IO.Directory.CreateDirectory(outputFolder);
                        }

                        PersonalStorage pst = null;
                        pst = PersonalStorage.FromFile(srcPstFiles[i]);
                        try
                        {
                            // Walk mode 18 is passed here. The store, the root folder, the output
                            // folder and the source path go in the same positions as in the other
                            // methods.
                            ReadFolderStructure(18, pst.RootFolder, pst, null, outputFolder, srcPstFiles[i], "", null, null, null, null);
                        }
                        finally
                        {
                            pst.Dispose();
                        }

                        if (walkStopped)
                            break;
                    }
                    catch (Exception ex)
                    {
                        // The message box waits for the user, so a run with several bad files
                        // stops once per file until each box is closed.
                        MessageBox.Show(ex.Message);
                    }
                }

                if (!walkStopped)
                {
                    string bodyText;
                    if (stopRequested)
                        bodyText = StringResources.GetString(27222);
                    else
                        bodyText = StringResources.GetString(27261);
                    bodyText += string.Concat(StringResources.GetString(27330), outputPathBox.Text.Trim());

                    try
                    {
                        string logText = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(logText);

                        if (stopRequested)
                            AppendLogLine(StringResources.GetString(27436));
                        else
                            AppendLogLine(StringResources.GetString(27491));
                    }
                    catch
                    {
                    }

                    String destinationFolder = outputPathBox.Text;
                    ResetUi();
                    MainWindow.TopMostMessageBox.Show(bodyText, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        bodyText = StringResources.GetString(27576);
                        MainWindow.TopMostMessageBox.Show(bodyText, messageBoxTitle);
                    }

                    string reportFile = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(reportFile))
                        Process.Start(StringResources.GetString(27816), reportFile);

                    // The destination folder is opened through Process.Start, using resource
                    // string 27816 as the program name. It is the same call used for the report
                    // above.
                    if (Directory.Exists(destinationFolder))
                        Process.Start(StringResources.GetString(27816), destinationFolder);
                }
                else
                {
                    try
                    {
                        walkStopped = false;
                        restartRequested = true;
                        try
                        {
                            // This delete targets the top output path, not the per-file folders
                            // below it. Those folders make it non-empty, so in that case the
                            // delete throws and is ignored.
                            Directory.Delete(outputPathBox.Text);
                        }
                        catch
                        {
                        }
                        // The rerun runs inside the try, so an exception that escapes it is
                        // handled by the ResetUi catch below.
                        ConvertContacts();
                    }
                    catch
                    {
                        ResetUi();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs the shared batch with walk mode 19, following the same log, open, walk and dispose
        /// sequence for each file.
        /// </summary>
        private void ConvertCalendarItems()
        {
            try
            {
                for (int i = 0; i < srcPstFiles.Count; i++)
                {
                    try
                    {
                        try
                        {
                            string logText = StringResources.GetString(27014) + srcPstFiles[i];
                            AppendLogLine(logText);
                        }
                        catch { }

                        // Stopping only takes effect between files. A file already being walked is
                        // finished, or cut short by the walk itself, before this check runs again.
                        if (stopRequested)
                            break;

                        string sourceFileName = string.Empty;
                        int pos = srcPstFiles[i].LastIndexOf('\\');
                        if (pos != -1)
                            sourceFileName = srcPstFiles[i].Substring(pos + 1);

                        string outputFolder = string.Empty;
                        if (noSubfolderCheckBox.Checked)
                            outputFolder = outputPathBox.Text;
                        else
                        {
                            outputFolder = outputPathBox.Text + StringResources.GetString(5528) + sourceFileName;
                            System.IO.Directory.CreateDirectory(outputFolder);
                        }

                        PersonalStorage pst = null;
                        pst = PersonalStorage.FromFile(srcPstFiles[i]);
                        try
                        {
                            // Walk mode 19 is passed. The empty string and four nulls are the same
                            // in all five methods.
                            ReadFolderStructure(19, pst.RootFolder, pst, null, outputFolder, srcPstFiles[i], "", null, null, null, null);
                        }
                        finally
                        {
                            pst.Dispose();
                        }

                        // The restart is decided only after the current file's store has been
                        // disposed.
                        if (walkStopped)
                            break;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }

                if (!walkStopped)
                {
                    string bodyText;
                    if (stopRequested)
                        bodyText = StringResources.GetString(27222);
                    else
                        bodyText = StringResources.GetString(27261);
                    bodyText += string.Concat(StringResources.GetString(27330), outputPathBox.Text.Trim());

                    try
                    {
                        string logText = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(logText);

                        if (stopRequested)
                            AppendLogLine(StringResources.GetString(27436));
                        else
                            AppendLogLine(StringResources.GetString(27491));
                    }
                    catch
                    {
                    }

                    String destinationFolder = outputPathBox.Text;
                    ResetUi();
                    // The completion box is shown after ResetUi, so the UI is already reset while
                    // the user reads the result.
                    MainWindow.TopMostMessageBox.Show(bodyText, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        bodyText = StringResources.GetString(27576);
                        MainWindow.TopMostMessageBox.Show(bodyText, messageBoxTitle);
                    }

                    string reportFile = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(reportFile))
                        Process.Start(StringResources.GetString(27816), reportFile);

                    if (Directory.Exists(destinationFolder))
                        Process.Start(StringResources.GetString(27816), destinationFolder);
                }
                else
                {
                    try
                    {
                        walkStopped = false;
                        restartRequested = true;
                        try
                        {
                            Directory.Delete(outputPathBox.Text);
                        }
                        catch
                        {
                        }
                        // Each restart adds another level of calls to this method, because it
                        // calls itself and does not loop back.
                        ConvertCalendarItems();
                    }
                    catch
                    {
                        // If the rerun fails, the UI is reset here, because the rerun never
                        // reached its own completion path.
                        ResetUi();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs the shared batch with walk mode 2. Its loop, messages and restart follow the same
        /// rules as the other four methods.
        /// </summary>
        private void ConvertFoldersMode2()
        {
            try
            {
                for (int i = 0; i < srcPstFiles.Count; i++)
                {
                    try
                    {
                        try
                        {
                            string logText = StringResources.GetString(27014) + srcPstFiles[i];
                            AppendLogLine(logText);
                        }
                        catch { }

                        // When stopRequested is already set before the first file, nothing is
                        // opened, and the completion path reports the stop right away.
                        if (stopRequested)
                            break;

                        string sourceFileName = string.Empty;
                        int pos = srcPstFiles[i].LastIndexOf('\\');
                        if (pos != -1)
                            sourceFileName = srcPstFiles[i].Substring(pos + 1);

                        string outputFolder = string.Empty;
                        if (noSubfolderCheckBox.Checked)
                            outputFolder = outputPathBox.Text;
                        else
                        {
                            outputFolder = outputPathBox.Text + StringResources.GetString(5528) + sourceFileName;
                            System.IO.Directory.CreateDirectory(outputFolder);
                        }

                        PersonalStorage pst = null;
                        pst = PersonalStorage.FromFile(srcPstFiles[i]);
                        try
                        {
                            // Walk mode 2 is passed, with the other arguments in the same
                            // positions as in the other methods.
                            ReadFolderStructure(2, pst.RootFolder, pst, null, outputFolder, srcPstFiles[i], "", null, null, null, null);
                        }
                        finally
                        {
                            pst.Dispose();
                        }

                        if (walkStopped)
                            break;
                    }
                    catch (Exception ex)
                    {
                        // After this message the loop goes on to the next index, and walkStopped
                        // keeps whatever value it had before the failure.
                        MessageBox.Show(ex.Message);
                    }
                }

                if (!walkStopped)
                {
                    string bodyText;
                    if (stopRequested)
                        bodyText = StringResources.GetString(27222);
                    else
                        bodyText = StringResources.GetString(27261);
                    bodyText += string.Concat(StringResources.GetString(27330), outputPathBox.Text.Trim());

                    try
                    {
                        string logText = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(logText);

                        if (stopRequested)
                            AppendLogLine(StringResources.GetString(27436));
                        else
                            AppendLogLine(StringResources.GetString(27491));
                    }
                    catch
                    {
                    }

                    String destinationFolder = outputPathBox.Text;
                    ResetUi();
                    MainWindow.TopMostMessageBox.Show(bodyText, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        bodyText = StringResources.GetString(27576);
                        MainWindow.TopMostMessageBox.Show(bodyText, messageBoxTitle);
                    }

                    string reportFile = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(reportFile))
                        Process.Start(StringResources.GetString(27816), reportFile);

                    // Opening the destination is the last step, so it happens after both message
                    // boxes have been closed.
                    if (Directory.Exists(destinationFolder))
                        Process.Start(StringResources.GetString(27816), destinationFolder);
                }
                else
                {
                    try
                    {
                        walkStopped = false;
                        restartRequested = true;
                        try
                        {
                            Directory.Delete(outputPathBox.Text);
                        }
                        catch
                        {
                        }
                        // The rerun repeats the whole batch with walk mode 2, starting again from
                        // the first source file.
                        ConvertFoldersMode2();
                    }
                    catch
                    {
                        ResetUi();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception that escapes the completion or restart code is shown here, and the
                // method then returns.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
