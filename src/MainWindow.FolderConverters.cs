/*
 * Runs a batch over every PST path in srcPstFiles: each file is opened with Aspose's
 * PersonalStorage, and its root folder is handed to ReadFolderStructure along with a mode number,
 * the output folder and the source path. The five methods are the same line for line. They differ
 * only in the mode they pass (26, 25, 1, 5 or 6) and in the method they re-enter. They share form
 * state: stopRequested ends the batch and leads to the stopped summary, while walkStopped ends the
 * batch, tries to remove the output folder and starts the whole batch again with restartRequested
 * set. A batch that ends without walkStopped resets the UI, shows summary boxes and opens the log
 * file and output folder through Process.Start.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using Resources;

namespace WelneLix
{
    partial class MainWindow
    {
        /// <summary>
        /// Drives ReadFolderStructure in mode 26 for each source file. The per-file, summary and
        /// restart steps are repeated unchanged in the four methods below, so a change here has to
        /// be copied into each of them.
        /// </summary>
        private void ExtractAddresses()
        {
            try
            {
                // Each file has its own try. An exception from one file shows a message box and
                // the loop moves on to the next index, so one unreadable PST does not end the
                // batch.
                for (int i = 0; i < srcPstFiles.Count; i++)
                {
                    try
                    {
                        // Logging failures are swallowed so that a problem writing the log never
                        // keeps a file from being processed.
                        try
                        {
                            string logText = StringResources.GetString(27014) + srcPstFiles[i];
                            AppendLogLine(logText);
                        }
                        catch { }

                        // The stop flag is read only after the file has been logged. A stop
                        // therefore still logs the name of a file that is then not processed.
                        // Breaking skips the remaining files and goes on to the walkStopped check
                        // after the loop.
                        if (stopRequested == true)
                        {
                            break;
                        }

                        string sourceFileName = string.Empty;

                        // The file name is the text after the last backslash. For C:\mail\a.pst,
                        // pos is 7 and sourceFileName is a.pst. A path with no backslash leaves
                        // sourceFileName empty, so the per-file folder becomes the output path
                        // plus resource string 5528 alone.
                        int pos = srcPstFiles[i].LastIndexOf('\\');

                        if (pos != -1)
                        {
                            sourceFileName = srcPstFiles[i].Substring(pos + 1);
                        }

                        string outputFolder = string.Empty;
                        // With the box ticked, every file writes straight into the output path as
                        // it stands, which is not created here. Otherwise each file gets its own
                        // folder, built from the output path, resource string 5528 and the file
                        // name.
                        if (noSubfolderCheckBox.Checked)
                        {
                            outputFolder = outputPathBox.Text;
                        }
                        else
                        {
                            outputFolder = outputPathBox.Text + StringResources.GetString(5528) + sourceFileName;
                            // CreateDirectory creates any missing parents and does nothing if the
                            // folder exists. Reruns and files with the same name from different
                            // folders therefore share one output folder.
                            Directory.CreateDirectory(outputFolder);
                        }

                        //Open the source file
                        PersonalStorage personalStorage = null;
                        // FromFile sits outside the try/finally below. If opening fails there is
                        // nothing to dispose, and the exception goes to the per-file catch.
                        personalStorage = PersonalStorage.FromFile(srcPstFiles[i]);
                        try
                        {
                            // All walking and writing for this file happens inside
                            // ReadFolderStructure. The empty string and the four trailing nulls
                            // are the same in all five methods; only the leading mode number
                            // differs.
                            ReadFolderStructure(26, personalStorage.RootFolder, personalStorage, null,
                                   outputFolder, srcPstFiles[i], String.Empty,
                                    null, null, null, null);
                        }
                        finally
                        {
                            // The storage is disposed before walkStopped is read. The PST is
                            // closed whether the walk finished, threw or was stopped, and is
                            // closed before any restart opens it again.
                            personalStorage.Dispose();
                        }
                        // If walkStopped was raised during the walk, the loop ends at once, and
                        // the branch after the loop restarts the batch instead of reporting.
                        if (walkStopped == true)
                        {
                            break;
                        }
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }
                }

                // Summary branch, reached when the loop ran out or broke on stopRequested.
                // bodyText picks the stopped or the finished text, then appends resource string
                // 27330 and the trimmed output path.
                if (walkStopped == false)
                {
                    string bodyText = stopRequested ? StringResources.GetString(27222) : StringResources.GetString(27261);
                    bodyText += StringResources.GetString(27330) + outputPathBox.Text.Trim();
                    // The log lines mirror the summary box. A logging failure is ignored here too,
                    // so the user still sees the summary.
                    try
                    {
                        string logText = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(logText);
                        if (stopRequested)
                        {
                            AppendLogLine(StringResources.GetString(27436));
                        }
                        else
                        {
                            AppendLogLine(StringResources.GetString(27491));
                        }
                    }
                    catch { }

                    // The untrimmed output path is read before ResetUi runs and is used afterwards
                    // to open the folder, while the summary text above uses the trimmed form.
                    string destinationFolder = outputPathBox.Text;
                    ResetUi();
                    TopMostMessageBox.Show(bodyText, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        string skippedText = StringResources.GetString(27576);

                        TopMostMessageBox.Show(skippedText, messageBoxTitle);
                    }

                    // No separator is added between reportFolderPath and resource string 3479, so
                    // one of them must supply it.
                    string logFileName = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(logFileName))
                    {
                        // The path is wrapped in double quotes so that a path containing spaces
                        // reaches the program named by resource string 27816 as one argument. The
                        // existence checks keep a missing path from being passed.
                        Process.Start(StringResources.GetString(27816), "\"" + logFileName + "\"");
                    }

                    if (Directory.Exists(destinationFolder))
                    {
                        Process.Start(StringResources.GetString(27816), "\"" + destinationFolder + "\"");
                    }
                }
                else
                {
                    // Restart branch. walkStopped is cleared before the recursive call so the
                    // rerun starts with the flag down; restartRequested is set here and is never
                    // cleared by these methods.
                    try
                    {
                        walkStopped = false;
                        restartRequested = true;
                        try
                        {
                            // Directory.Delete without the recursive flag removes only an empty
                            // folder. For a folder that is non-empty or missing it throws, the
                            // catch ignores this, and the rerun goes ahead either way.
                            Directory.Delete(outputPathBox.Text);
                        }
                        catch { }
                        // The rerun processes the whole srcPstFiles list again from index 0, not
                        // from the interrupted file, and each restart adds one level of recursion.
                        ExtractAddresses();
                    }
                    catch
                    {
                        // Reached only if the rerun throws past its own outer catch. ResetUi is
                        // the only recovery, and no message is shown.
                        ResetUi();
                    }
                }
            }
            catch (System.Exception e)
            {
                // Catches anything thrown outside the per-file try, such as from the summary or
                // restart steps. It shows the message but does not call ResetUi itself.
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Same sequence as ExtractAddresses, but in mode 25, and on walkStopped it re-enters
        /// ConvertFoldersMode25.
        /// </summary>
        void ConvertFoldersMode25()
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

                        // As before, the stop check comes after the log line, so a stop still logs
                        // the next file's name before the loop breaks.
                        if (stopRequested == true) break;

                        string sourceFileName = string.Empty;
                        // Splits at the last backslash. A path without one yields an empty file
                        // name and a folder named only by resource string 5528.
                        int pos = srcPstFiles[i].LastIndexOf('\\');
                        if (pos != -1)
                        {
                            sourceFileName = srcPstFiles[i].Substring(pos + 1);
                        }


                        string outputFolder= string.Empty;
                        if (noSubfolderCheckBox.Checked)
                        {
                            outputFolder = outputPathBox.Text;
                        }
                        else
                        {
                            outputFolder = outputPathBox.Text + StringResources.GetString(5528) + sourceFileName;
                            // Only the per-file folder is created; with the checkbox ticked, the
                            // output path must already be usable.
                            Directory.CreateDirectory(outputFolder);
                        }

                        //Open the source file
                        PersonalStorage personalStorage = null;
                        personalStorage = PersonalStorage.FromFile(srcPstFiles[i]);
                        try
                        {
                            // The only difference from the other methods is mode 25. The storage
                            // is disposed in the finally even if the walk throws.
                            ReadFolderStructure(25, personalStorage.RootFolder, personalStorage, null, 
                               outputFolder, srcPstFiles[i], String.Empty,
                                null, null, null, null);
                        }
                        finally
                        {
                            personalStorage.Dispose();
                        }
                        // Checked after disposal, so a restart never runs with this PST still
                        // open.
                        if (walkStopped == true)
                        {
                            break;
                        }
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }
                }

                // Reports only when no walk was stopped. A stopRequested break still arrives here
                // and picks the stopped text.
                if (walkStopped == false)
                {
                    string bodyText = stopRequested ? StringResources.GetString(27222) : StringResources.GetString(27261);
                    bodyText += StringResources.GetString(27330) + outputPathBox.Text.Trim();
                    try
                    {
                        string logText = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(logText);
                        if (stopRequested)
                        {
                            AppendLogLine(StringResources.GetString(27436));
                        }
                        else
                        {
                            AppendLogLine(StringResources.GetString(27491));
                        }
                    }
                    catch { }

                    string destinationFolder = outputPathBox.Text;
                    // The UI is reset before the summary boxes and before anything is opened.
                    ResetUi();
                    TopMostMessageBox.Show(bodyText, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        string skippedText = StringResources.GetString(27576);

                        TopMostMessageBox.Show(skippedText, messageBoxTitle);
                    }

                    string logFileName = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(logFileName))
                    {
                        // Quoted path, started with the program named by resource string 27816,
                        // only when the log file exists.
                        Process.Start(StringResources.GetString(27816), "\"" + logFileName + "\"");
                    }

                    if (Directory.Exists(destinationFolder))
                    {
                        Process.Start(StringResources.GetString(27816), "\"" + destinationFolder + "\"");
                    }
                }
                else
                {
                    try
                    {
                        walkStopped = false;
                        restartRequested = true;
                        try
                        {
                            // Non-recursive delete: it succeeds only on an empty output folder,
                            // and any failure is ignored.
                            Directory.Delete(outputPathBox.Text);
                        } catch { }
                        // Restarts mode 25 from the first file, one recursion level deeper.
                        ConvertFoldersMode25();
                    }
                    catch
                    {
                        ResetUi();
                    }
                }
            } catch (System.Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Same sequence with mode 1; on walkStopped it re-enters ConvertFoldersMode1.
        /// </summary>
        private void ConvertFoldersMode1()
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

                        // A stop request ends the loop before this file is opened.
                        if (stopRequested == true)
                        {
                            break;
                        }

                        string sourceFileName = string.Empty;

                        int pos = srcPstFiles[i].LastIndexOf('\\');

                        if (pos != -1)
                        {
                            sourceFileName = srcPstFiles[i].Substring(pos + 1);
                        }

                        string outputFolder = string.Empty;
                        // Ticked means all files share the output path; unticked means one created
                        // folder per source file name.
                        if(noSubfolderCheckBox.Checked)
                        {
                            outputFolder = outputPathBox.Text;
                        } else
                        {
                            outputFolder = outputPathBox.Text + StringResources.GetString(5528) + sourceFileName;
                            Directory.CreateDirectory(outputFolder);
                        }

                        //Open the source file
                        PersonalStorage personalStorage = null;
                        personalStorage = PersonalStorage.FromFile(srcPstFiles[i]);
                        try
                        {
                            // Mode 1 walk. Everything else about this call matches the other four
                            // methods.
                            ReadFolderStructure(1, personalStorage.RootFolder, personalStorage, null, 
                                outputFolder, srcPstFiles[i], String.Empty,
                                 null, null, null, null);
                        }
                        finally
                        {
                            personalStorage.Dispose();
                        }
                        // walkStopped is read only after the storage has been disposed in the
                        // finally above.
                        if (walkStopped == true)
                        {
                            break;
                        }
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }
                }

                if (walkStopped == false)
                {
                    string bodyText = stopRequested ? StringResources.GetString(27222) : StringResources.GetString(27261);
                    bodyText += StringResources.GetString(27330) + outputPathBox.Text.Trim();
                    try
                    {
                        string logText = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(logText);
                        if (stopRequested)
                        {
                            AppendLogLine(StringResources.GetString(27436));
                        }
                        else
                        {
                            AppendLogLine(StringResources.GetString(27491));
                        }
                    }
                    catch { }

                    string destinationFolder = outputPathBox.Text;
                    ResetUi();
                    TopMostMessageBox.Show(bodyText, messageBoxTitle);
                    // A second box follows the summary when itemsSkipped is set. This method only
                    // reads that flag.
                    if (itemsSkipped)
                    {
                        string skippedText = StringResources.GetString(27576);

                        TopMostMessageBox.Show(skippedText, messageBoxTitle);
                    }

                    string logFileName = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(logFileName))
                    {
                        Process.Start(StringResources.GetString(27816), "\"" + logFileName + "\"");
                    }

                    if (Directory.Exists(destinationFolder))
                    {
                        Process.Start(StringResources.GetString(27816), "\"" + destinationFolder + "\"");
                    }
                } else
                {
                    try
                    {
                        walkStopped = false;
                        restartRequested = true;
                        try
                        {
                            // As in the other methods, only an empty folder is removed, and errors
                            // are swallowed.
                            Directory.Delete(outputPathBox.Text);
                        } catch { }
                        // Reruns every file from index 0 in mode 1.
                        ConvertFoldersMode1();
                    }
                    catch
                    {
                        ResetUi();
                    }
                }
            } catch (System.Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Same sequence with mode 5; on walkStopped it re-enters ConvertFoldersMode5.
        /// </summary>
        void ConvertFoldersMode5()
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

                        if (stopRequested == true)
                        {
                            break;
                        }

                        string sourceFileName = string.Empty;
                        // For D:\x.pst, pos is 2 and the file name is x.pst; with no backslash the
                        // name stays empty.
                        int pos = srcPstFiles[i].LastIndexOf('\\');
                        if (pos != -1)
                        {
                            sourceFileName = srcPstFiles[i].Substring(pos + 1);
                        }

                        string outputFolder = string.Empty;

                        if (noSubfolderCheckBox.Checked)
                        {
                            outputFolder = outputPathBox.Text;
                        }
                        else
                        {
                            outputFolder = outputPathBox.Text + StringResources.GetString(5528) + sourceFileName;
                            Directory.CreateDirectory(outputFolder);
                        }
                   
                        //Open the source file
                        PersonalStorage personalStorage = null;
                        personalStorage = PersonalStorage.FromFile(srcPstFiles[i]);
                        try
                        {
                            // Mode 5 walk of this file's root folder.
                            ReadFolderStructure(5, personalStorage.RootFolder, personalStorage, null,
                                outputFolder, srcPstFiles[i], String.Empty,
                                 null, null, null, null);
                        }
                        finally
                        {
                            personalStorage.Dispose();
                        }

                        // A stopped walk breaks the loop and leads to the restart branch, not to
                        // the summary.
                        if (walkStopped == true)
                        {
                            break;
                        }
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }
                }

                if (walkStopped == false)
                {
                    string bodyText = stopRequested ? StringResources.GetString(27222) : StringResources.GetString(27261);
                    bodyText += StringResources.GetString(27330) + outputPathBox.Text.Trim();
                    try
                    {
                        string logText = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(logText);
                        if (stopRequested)
                        {
                            AppendLogLine(StringResources.GetString(27436));
                        }
                        else
                        {
                            AppendLogLine(StringResources.GetString(27491));
                        }
                    }
                    catch { }

                    string destinationFolder = outputPathBox.Text;
                    ResetUi();
                    TopMostMessageBox.Show(bodyText, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        string skippedText = StringResources.GetString(27576);

                        TopMostMessageBox.Show(skippedText, messageBoxTitle);
                    }

                    string logFileName = reportFolderPath + StringResources.GetString(3479);
                    // The log file is opened only if it exists, so a run that wrote no log skips
                    // this step.
                    if (File.Exists(logFileName))
                    {
                        Process.Start(StringResources.GetString(27816), "\"" + logFileName + "\"");
                    }

                    if (Directory.Exists(destinationFolder))
                    {
                        Process.Start(StringResources.GetString(27816), "\"" + destinationFolder + "\"");
                    }
                }
                else
                {
                    try
                    {
                        walkStopped = false;
                        restartRequested = true;
                        try
                        {
                            // Only an empty output folder is removed, and a failure does not block
                            // the rerun.
                            Directory.Delete(outputPathBox.Text);
                        }
                        catch { }
                        // Reruns the full list in mode 5. restartRequested stays set.
                        ConvertFoldersMode5();
                    }
                    catch
                    {
                        ResetUi();
                    }
                }
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Same sequence with mode 6; on walkStopped it re-enters ConvertFoldersMode6.
        /// </summary>
        private void ConvertFoldersMode6()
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

                        if (stopRequested == true)
                        {
                            break;
                        }

                        string sourceFileName = string.Empty;

                        int pos = srcPstFiles[i].LastIndexOf('\\');

                        // Without a backslash, sourceFileName stays empty and files without one
                        // share a folder.
                        if (pos != -1)
                        {
                            sourceFileName = srcPstFiles[i].Substring(pos + 1);
                        }

                        string outputFolder = string.Empty;
                        if (noSubfolderCheckBox.Checked)
                        {
                            outputFolder = outputPathBox.Text;
                        }
                        else
                        {
                            outputFolder = outputPathBox.Text + StringResources.GetString(5528) + sourceFileName;
                            Directory.CreateDirectory(outputFolder);
                        }

                        //Open the source file
                        PersonalStorage personalStorage = null;
                        personalStorage = PersonalStorage.FromFile(srcPstFiles[i]);
                        try
                        {
                            // Mode 6 walk. A throw here is shown by the per-file catch after the
                            // finally disposes the storage.
                            ReadFolderStructure(6, personalStorage.RootFolder, personalStorage, null,
                                 outputFolder, srcPstFiles[i], String.Empty,
                                  null, null, null, null);
                        }
                        finally
                        {
                            personalStorage.Dispose();
                        }
                        // Breaks at once, so later files wait for the restart, which begins again
                        // from the first file.
                        if (walkStopped == true)
                        {
                            break;
                        }
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }
                }

                if (walkStopped == false)
                {
                    string bodyText = stopRequested ? StringResources.GetString(27222) : StringResources.GetString(27261);
                    bodyText += StringResources.GetString(27330) + outputPathBox.Text.Trim();
                    try
                    {
                        string logText = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(logText);
                        if (stopRequested)
                        {
                            AppendLogLine(StringResources.GetString(27436));
                        }
                        else
                        {
                            AppendLogLine(StringResources.GetString(27491));
                        }
                    }
                    catch { }

                    string destinationFolder = outputPathBox.Text;
                    ResetUi();
                    TopMostMessageBox.Show(bodyText, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        string skippedText = StringResources.GetString(27576);

                        TopMostMessageBox.Show(skippedText, messageBoxTitle);
                    }

                    string logFileName = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(logFileName))
                    {
                        Process.Start(StringResources.GetString(27816), "\"" + logFileName + "\"");
                    }

                    // The folder is opened only if it exists. With the checkbox ticked and nothing
                    // written, the path may never have been created.
                    if (Directory.Exists(destinationFolder))
                    {
                        Process.Start(StringResources.GetString(27816), "\"" + destinationFolder + "\"");
                    }
                }
                else
                {
                    try
                    {
                        walkStopped = false;
                        restartRequested = true;
                        try
                        {
                            // Non-recursive delete, with errors ignored, as in the other methods.
                            Directory.Delete(outputPathBox.Text);
                        }
                        catch { }
                        // Reruns all files in mode 6, one recursion level deeper.
                        ConvertFoldersMode6();
                    }
                    catch
                    {
                        ResetUi();
                    }
                }
            }
            catch (System.Exception e)
            {
                // Shows the message from any exception that escapes the per-file catch or the
                // restart step, without resetting the UI here.
                MessageBox.Show(e.Message);
            }
        }
    }
}
