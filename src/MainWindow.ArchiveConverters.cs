/*
 * Converts each PST file in srcPstFiles by opening it with Aspose.Email's PersonalStorage and
 * passing its root folder, a mode number and a destination folder to ReadFolderStructure. Three
 * variants differ in what follows the walk: ConvertAndZip first builds a package skeleton
 * registered through PackageIndex.WriteOPIM and then zips it with Chilkat; ConvertToFolders moves,
 * copies and prunes folders; ConvertToTarGz packs each PST's folder into its own tar.gz. All share
 * form state: outputPathBox, stopRequested, walkStopped, restartRequested, itemsSkipped and
 * reportFolderPath. When a walk sets walkStopped, the method clears it, sets restartRequested and
 * calls itself again; otherwise it logs, resets the UI and shows the results.
 */
using Aspose.Email.Storage.Pst;
using Resources;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace WelneLix
{
    public partial class MainWindow : Form
    {
        #region Convert PST to OLM
        /// <summary>
        /// Builds the package skeleton under the output folder, walks every PST into a shared data
        /// folder, then zips the output folder and deletes it. It runs on the form's state and
        /// restarts itself from scratch when a walk ends with walkStopped set.
        /// </summary>
        private void ConvertAndZip()
        {
            try
            {
                // Every path below is built by plain string concatenation onto the output box
                // text, so that text must already be a usable folder path.
                string dstOLMPath = this.outputPathBox.Text;
                // The marker file is written only when absent, so a restarted run keeps the
                // existing one and does not register it a second time.
                if (!File.Exists(dstOLMPath + StringResources.GetString(49627)))
                {
                    // The writer is closed explicitly right after the flush; an exception in
                    // between leaves it open until the outer catch.
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(dstOLMPath + StringResources.GetString(49627));
                    sw.Write(Entry.Archive);
                    sw.Flush();
                    sw.Close();
                    PackageIndex.WriteOPIM(dstOLMPath + StringResources.GetString(49627), OPIMType.Text);
                }
                // From here on dstOLMPath names the package subfolder that receives the Info and
                // PkgInfo files.
                dstOLMPath += StringResources.GetString(49652);
                if (!Directory.Exists(dstOLMPath))
                {
                    Directory.CreateDirectory(dstOLMPath);
                    PackageIndex.WriteOPIM(dstOLMPath, OPIMType.Directory);
                }
                string thumbFileName = dstOLMPath + StringResources.GetString(5528) + StringResources.GetString(49671);
                if (!File.Exists(thumbFileName))
                {
                    // FileMode.Create overwrites any file at this path, and the Entry.Info bytes
                    // are written whole before the file is registered as Info.
                    FileStream fs = new FileStream(dstOLMPath + StringResources.GetString(49692), FileMode.Create, FileAccess.Write);
                    fs.Write(Entry.Info, 0, Entry.Info.Length);
                    fs.Close();
                    PackageIndex.WriteOPIM(dstOLMPath + StringResources.GetString(49692), OPIMType.Info);
                }
                thumbFileName = dstOLMPath + StringResources.GetString(5528) + StringResources.GetString(1155);
                if (!File.Exists(thumbFileName))
                {
                    // Same pattern as the Info file, but writes Entry.PkgInfo and registers it as
                    // PkgInfo.
                    FileStream fs = new FileStream(dstOLMPath + StringResources.GetString(49715), FileMode.Create, FileAccess.Write);
                    fs.Write(Entry.PkgInfo, 0, Entry.PkgInfo.Length);
                    fs.Close();
                    PackageIndex.WriteOPIM(dstOLMPath + StringResources.GetString(49715), OPIMType.PkgInfo);
                }
                // Resets to the output root before the data-folder suffix is added; otherwise the
                // data folder would be nested inside the package subfolder.
                dstOLMPath = this.outputPathBox.Text;
                dstOLMPath += StringResources.GetString(49732);
                if (!Directory.Exists(dstOLMPath))
                {
                    Directory.CreateDirectory(dstOLMPath);
                    PackageIndex.WriteOPIM(dstOLMPath, OPIMType.Directory);
                }
                // Each source file is handled on its own: an exception shows a message box and the
                // loop moves on to the next file.
                for (int i = 0; i < srcPstFiles.Count; i++)
                {
                    try
                    {
                        // A logging failure is swallowed so it cannot abort the conversion of this
                        // file.
                        try
                        {
                            string logLine = StringResources.GetString(27014) + srcPstFiles[i];
                            AppendLogLine(logLine);
                        }
                        catch
                        {
                        }
                        // The stop check comes after the log line but before any folder is created
                        // for this file, so a stop leaves no empty per-file folder.
                        if (stopRequested)
                            break;
                        string dstFileFolder = string.Empty;
                        // Takes the file name after the last backslash, e.g. "C:\mail\a.pst" gives
                        // "a.pst"; a path with no backslash leaves dstFileFolder empty.
                        int pos = srcPstFiles[i].LastIndexOf('\\');
                        if (pos != -1)
                        {
                            dstFileFolder = srcPstFiles[i].Substring(pos + 1);
                        }
                        string subDataFolder = string.Empty;
                        // When checked, every PST writes into the same data folder; otherwise each
                        // one gets a folder named after its file, created and registered only
                        // once.
                        if (noSubfolderCheckBox.Checked)
                            subDataFolder = dstOLMPath;
                        else
                        {
                            subDataFolder = dstOLMPath + StringResources.GetString(5528) + dstFileFolder;
                            if (!Directory.Exists(subDataFolder))
                            {
                                Directory.CreateDirectory(subDataFolder);
                                PackageIndex.WriteOPIM(subDataFolder, OPIMType.Directory);
                            }
                        }
                        // The store is disposed in the finally block even when the walk throws;
                        // that exception then reaches the per-file catch.
                        PersonalStorage pst = null;
                        pst = PersonalStorage.FromFile(srcPstFiles[i]);
                        try
                        {
                            string fileName = subDataFolder + StringResources.GetString(5528) + dstFileFolder + StringResources.GetString(42969);
                            // Mode 22 selects this conversion inside ReadFolderStructure; the
                            // empty string and null arguments start the walk at the root with no
                            // parent context.
                            ReadFolderStructure(22, pst.RootFolder, pst, null, subDataFolder, srcPstFiles[i],
                                "", null, null, null, null);
                        }
                        finally
                        {
                            pst.Dispose();
                        }
                        // A walk that sets walkStopped ends the loop at once, leaving later files
                        // for the restart branch below.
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
                    // success becomes true only when the zip is created, filled and written; it
                    // decides both the message text and the path that is opened.
                    bool success = false;
                    string zipFile = outputPathBox.Text + StringResources.GetString(49743);
                    try
                    {
                        WriteToMainLog(-1);

                        Chilkat.Zip zip = new Chilkat.Zip();
                        // NewZip is attempted only after the unlock succeeds; if the unlock fails,
                        // no zip is written and success stays false.
                        bool bUnlocked = zip.UnlockComponent(StringResources.GetString(24613));
                        if (bUnlocked == true)
                        {
                            bool success2 = zip.NewZip(zipFile);
                            if (success2 == true)
                            {
                                bool recurse = true;
                                string folderToBeZipped = outputPathBox.Text + StringResources.GetString(49752);
                                success2 = zip.AppendFiles(folderToBeZipped, recurse);
                                if (success2 == true)
                                {
                                    success = true;
                                }
                            }
                            // WriteZipAndClose runs whenever the zip was unlocked, even after a
                            // failed NewZip or AppendFiles, but success needs both steps; e.g.
                            // AppendFiles returning false keeps success false even if the write
                            // works.
                            success = zip.WriteZipAndClose() && success;
                            if (success == true)
                            {
                                WriteToMainLog(-2);
                                try
                                {
                                    // The unpacked output is deleted recursively only after a
                                    // fully successful zip; a failed delete is ignored and leaves
                                    // the folder in place.
                                    Directory.Delete(outputPathBox.Text, true);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    catch
                    {
                        // Any exception while zipping shows a message and falls through with
                        // success false, so the final message names the unzipped output folder.
                        System.Windows.Forms.MessageBox.Show(StringResources.GetString(49757));
                    }

                    string conversionCompletedSuccessfully;
                    // The result message depends on stopRequested, because a stop breaks the loop
                    // without setting walkStopped and still reaches this branch.
                    if (stopRequested)
                        conversionCompletedSuccessfully = StringResources.GetString(27222);
                    else
                        conversionCompletedSuccessfully = StringResources.GetString(27261);
                    if (success)
                        conversionCompletedSuccessfully += StringResources.GetString(27330) + zipFile;
                    else
                        conversionCompletedSuccessfully += StringResources.GetString(27330) + this.outputPathBox.Text.Trim();

                    string pathOfConvertedData = string.Empty;
                    if (success)
                    {
                        // On success the folder to open is the parent of the output path, keeping
                        // its trailing backslash: "D:\out\job" gives "D:\out\". With no backslash
                        // it stays empty, and the Exists check below then skips opening it.
                        int pos = this.outputPathBox.Text.LastIndexOf('\\');
                        if (pos != -1)
                        {
                            pathOfConvertedData = this.outputPathBox.Text;
                            pathOfConvertedData = pathOfConvertedData.Remove(pos + 1);
                        }
                    }
                    else
                    {
                        pathOfConvertedData = this.outputPathBox.Text;
                    }

                    try
                    {
                        string logMsg = StringResources.GetString(27397) + pathOfConvertedData;
                        AppendLogLine(logMsg);
                        if (stopRequested)
                            AppendLogLine(StringResources.GetString(27436));
                        else
                            AppendLogLine(StringResources.GetString(27491));
                    }
                    catch
                    {
                    }

                    // The UI is reset before the blocking message boxes, so the form is usable
                    // again as soon as they are shown.
                    ResetUi();
                    MainWindow.TopMostMessageBox.Show(conversionCompletedSuccessfully, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        conversionCompletedSuccessfully = StringResources.GetString(27576);
                        MainWindow.TopMostMessageBox.Show(conversionCompletedSuccessfully, messageBoxTitle);
                    }
                    // The report is opened with the resource-named program only if the walk
                    // produced it in reportFolderPath.
                    string reportFile = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(reportFile))
                    {
                        Process.Start(StringResources.GetString(27816), reportFile);
                    }

                    if (Directory.Exists(pathOfConvertedData))
                    {
                        Process.Start(StringResources.GetString(27816), pathOfConvertedData);
                    }
                }
                else
                {
                    try
                    {
                        // Clearing walkStopped before the recursive call lets the rerun finish
                        // normally; the recursion repeats for as long as each walk ends with it
                        // set.
                        walkStopped = false;
                        restartRequested = true;
                        try
                        {
                            // The delete is non-recursive, which the runtime refuses for a
                            // non-empty folder; the exception is swallowed and the rerun starts
                            // over whatever remains.
                            Directory.Delete(outputPathBox.Text);
                        }
                        catch
                        {
                        }
                        ConvertAndZip();
                    }
                    catch
                    {
                        // A failure anywhere in the rerun only resets the UI; no message is shown
                        // from this branch.
                        ResetUi();
                    }
                }
            }
            catch (Exception ex)
            {
                // The outer catch covers the skeleton setup, so an I/O error there stops the whole
                // conversion with just a message box.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region Convert PST to MBOX
        /// <summary>
        /// Walks every PST into a folder under the output path, then reorganises the results with
        /// MoveFile, CopyFile and a recursive delete. No archive is produced. Stop and restart
        /// handling follows the same pattern as ConvertAndZip.
        /// </summary>
        private void ConvertToFolders()
        {
            try
            {
                for (int i = 0; i < srcPstFiles.Count; i++)
                {
                    try
                    {
                        try
                        {
                            string logLine = StringResources.GetString(27014) + srcPstFiles[i];
                            AppendLogLine(logLine);
                        }
                        catch
                        {
                        }
                        if (stopRequested)
                            break;
                        string dstFileFolder = string.Empty;
                        int pos = srcPstFiles[i].LastIndexOf('\\');
                        if (pos != -1)
                        {
                            dstFileFolder = srcPstFiles[i].Substring(pos + 1);
                        }
                        string subDataFolder = string.Empty;
                        // The checkbox chooses between one shared resource-named folder and a
                        // per-file folder made of a resource prefix plus the PST file name.
                        if (noSubfolderCheckBox.Checked)
                            subDataFolder = this.outputPathBox.Text + "\\" + StringResources.GetString(50069);
                        else
                            subDataFolder = this.outputPathBox.Text + "\\" + StringResources.GetString(50130) + dstFileFolder;

                        // Unlike ConvertAndZip, the folder is created without being registered
                        // through PackageIndex.
                        if (!Directory.Exists(subDataFolder))
                        {
                            Directory.CreateDirectory(subDataFolder);
                        }
                        PersonalStorage pst = null;
                        pst = PersonalStorage.FromFile(srcPstFiles[i]);
                        try
                        {
                            // Mode 23 selects this conversion inside ReadFolderStructure.
                            ReadFolderStructure(23, pst.RootFolder, pst, null, subDataFolder, srcPstFiles[i],
                                "", null, null, null, null);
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
                        MessageBox.Show(ex.Message);
                    }
                }
                if (!walkStopped)
                {
                    try
                    {
                        // After the walks, one resource-named subfolder's contents are handed to
                        // MoveFile for another subfolder; any failure is ignored.
                        WriteToMainLog(-3);
                        string sourceFolder = this.outputPathBox.Text + "\\" + StringResources.GetString(50193);
                        string destinationFolder = this.outputPathBox.Text + "\\" + StringResources.GetString(50262);
                        MoveFile(sourceFolder, destinationFolder);
                    }
                    catch
                    {
                    }
                    try
                    {
                        // The destination name embeds the current time, formatted with a resource
                        // pattern, between a resource prefix and suffix, so each run gets a
                        // distinct name.
                        var timeStamp = DateTime.Now;
                        string formattedTimeStamp = timeStamp.ToString(StringResources.GetString(3508));
                        string fileReport = StringResources.GetString(50325) + formattedTimeStamp + StringResources.GetString(50374);
                        string destinationFolder = this.outputPathBox.Text + StringResources.GetString(5528) + fileReport;
                        // CopyFile receives the whole output folder as its source and a
                        // destination inside that same folder.
                        CopyFile(this.outputPathBox.Text, destinationFolder);
                    }
                    catch
                    {
                    }
                    try
                    {
                        // The resource-named data folder is deleted recursively last, after the
                        // move and copy steps have used its contents.
                        string dataFolder = this.outputPathBox.Text + StringResources.GetString(5528) + StringResources.GetString(50383);
                        WriteToMainLog(-2);
                        Directory.Delete(dataFolder, true);
                    }
                    catch
                    {
                    }
                    string conversionCompletedSuccessfully;
                    if (stopRequested)
                        conversionCompletedSuccessfully = StringResources.GetString(27222);
                    else
                        conversionCompletedSuccessfully = StringResources.GetString(27261);
                    // This variant always reports the trimmed output folder, since there is no
                    // archive path to show.
                    conversionCompletedSuccessfully += StringResources.GetString(27330) + this.outputPathBox.Text.Trim();
                    try
                    {
                        AppendLogLine(StringResources.GetString(27397) + this.outputPathBox.Text.Trim());
                        if (stopRequested)
                            AppendLogLine(StringResources.GetString(27436));
                        else
                            AppendLogLine(StringResources.GetString(27491));
                    }
                    catch
                    {
                    }
                    // The output folder itself is opened, not its parent as in the other two
                    // variants.
                    string pathOfConvertedData = this.outputPathBox.Text;
                    ResetUi();
                    MainWindow.TopMostMessageBox.Show(conversionCompletedSuccessfully, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        conversionCompletedSuccessfully = StringResources.GetString(27576);
                        MainWindow.TopMostMessageBox.Show(conversionCompletedSuccessfully, messageBoxTitle);
                    }
                    string reportFile = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(reportFile))
                    {
                        Process.Start(StringResources.GetString(27816), reportFile);
                    }
                    if (Directory.Exists(pathOfConvertedData))
                    {
                        Process.Start(StringResources.GetString(27816), pathOfConvertedData);
                    }
                }
                else
                {
                    try
                    {
                        walkStopped = false;
                        // Restart mirrors ConvertAndZip: clear walkStopped, set restartRequested,
                        // try a non-recursive delete, and run the whole conversion again.
                        restartRequested = true;
                        try
                        {
                            Directory.Delete(outputPathBox.Text);
                        }
                        catch
                        {
                        }
                        ConvertToFolders();
                    }
                    catch
                    {
                        ResetUi();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region Convert PST to Zip
        /// <summary>
        /// Converts each PST into its own folder and, right after its walk, packs that folder into
        /// a tar.gz beside it and deletes the folder. Archiving happens per file inside the loop,
        /// so earlier archives survive a stop or a failure on a later file.
        /// </summary>
        private void ConvertToTarGz()
        {
            try
            {
                for (int i = 0; i < srcPstFiles.Count; i++)
                {
                    try
                    {
                        try
                        {
                            string logLine = StringResources.GetString(27014) + srcPstFiles[i];
                            AppendLogLine(logLine);
                        }
                        catch
                        {
                        }
                        if (stopRequested)
                            break;
                        string dstFileFolder = string.Empty;
                        int pos = srcPstFiles[i].LastIndexOf('\\');
                        if (pos != -1)
                        {
                            dstFileFolder = srcPstFiles[i].Substring(pos + 1);
                        }
                        string subDataFolder = string.Empty;
                        // This variant always uses a per-file folder; the no-subfolder checkbox is
                        // not read.
                        subDataFolder = this.outputPathBox.Text + StringResources.GetString(5528) + dstFileFolder;
                        // CreateDirectory does nothing when the folder already exists, so no
                        // existence check is needed.
                        Directory.CreateDirectory(subDataFolder);
                        PersonalStorage pst = null;
                        pst = PersonalStorage.FromFile(srcPstFiles[i]);
                        try
                        {
                            // Mode 9 selects this conversion inside ReadFolderStructure.
                            ReadFolderStructure(9, pst.RootFolder, pst, null, subDataFolder, srcPstFiles[i],
                                "", null, null, null, null);
                        }
                        finally
                        {
                            pst.Dispose();
                        }
                        // A stopped walk breaks out before this file is archived, so its partly
                        // written folder is left for the restart.
                        if (walkStopped)
                            break;
                        try
                        {
                            WriteToMainLog(-1);
                            Chilkat.Tar tar = new Chilkat.Tar();
                            // Without a successful unlock, nothing is archived and the unpacked
                            // folder is kept.
                            bool success = tar.UnlockComponent(StringResources.GetString(24613));
                            if (success == true)
                            {
                                // The tar format comes from a resource string and must be set
                                // before the directory is added.
                                tar.WriteFormat = StringResources.GetString(50394);
                                success = tar.AddDirRoot(subDataFolder);
                                if (success == true)
                                {
                                    // Strips the extension from the file name: "a.pst" gives "a"
                                    // and "a.b.pst" gives "a.b"; a name with no dot stays
                                    // unchanged.
                                    int dotPos = dstFileFolder.LastIndexOf('.');
                                    if (dotPos != -1)
                                        dstFileFolder = dstFileFolder.Remove(dotPos, dstFileFolder.Length - dotPos);
                                    // The archive goes in the output folder, named after the PST
                                    // without its extension plus a resource suffix.
                                    string tarGzFileName = this.outputPathBox.Text + StringResources.GetString(5528) + dstFileFolder + StringResources.GetString(5531);
                                    success = tar.WriteTarGz(tarGzFileName);
                                    if (success == true)
                                    {
                                        WriteToMainLog(-2);
                                        try
                                        {
                                            // The per-file folder is removed only after the
                                            // archive is written; a failed delete is ignored.
                                            Directory.Delete(subDataFolder, true);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // An exception while archiving shows a message and starts the process
                            // named by a resource string; the next file is still converted.
                            System.Windows.Forms.MessageBox.Show(StringResources.GetString(49757));
                            Process.Start(new ProcessStartInfo(StringResources.GetString(50401)));
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                if (!walkStopped)
                {
                    string conversionCompletedSuccessfully;
                    if (stopRequested)
                        conversionCompletedSuccessfully = StringResources.GetString(27222);
                    else
                        conversionCompletedSuccessfully = StringResources.GetString(27261);
                    conversionCompletedSuccessfully += StringResources.GetString(27330) + this.outputPathBox.Text.Trim();

                    // The folder that is logged and opened is the parent of the output path
                    // without a trailing backslash, e.g. "D:\out\job" gives "D:\out"; with no
                    // backslash the output path itself is used.
                    string outputParentFolder = outputPathBox.Text;
                    int pos = outputParentFolder.LastIndexOf('\\');
                    if (pos != -1)
                    {
                        outputParentFolder = outputParentFolder.Substring(0, pos);
                    }
                    try
                    {
                        AppendLogLine(StringResources.GetString(27397) + outputParentFolder);
                        if (stopRequested)
                            AppendLogLine(StringResources.GetString(27436));
                        else
                            AppendLogLine(StringResources.GetString(27491));
                    }
                    catch
                    {
                    }
                    ResetUi();
                    MainWindow.TopMostMessageBox.Show(conversionCompletedSuccessfully, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        conversionCompletedSuccessfully = StringResources.GetString(27576);
                        MainWindow.TopMostMessageBox.Show(conversionCompletedSuccessfully, messageBoxTitle);
                    }
                    string pathOfConvertedData = outputParentFolder;
                    string reportFile = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(reportFile))
                    {
                        Process.Start(StringResources.GetString(27816), reportFile);
                    }
                    if (Directory.Exists(pathOfConvertedData))
                    {
                        Process.Start(StringResources.GetString(27816), pathOfConvertedData);
                    }
                    // Returning here skips the restart code below, which runs only when the loop
                    // ended with walkStopped set.
                    return;
                }
                try
                {
                    // Restart follows the same steps as the other variants; archives already
                    // written for earlier files keep the output folder non-empty, so the
                    // non-recursive delete fails and is ignored.
                    walkStopped = false;
                    restartRequested = true;
                    try
                    {
                        Directory.Delete(outputPathBox.Text);
                    }
                    catch
                    {
                    }
                    ConvertToTarGz();
                }
                catch
                {
                    ResetUi();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
