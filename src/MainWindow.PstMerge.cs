/*
 * Merges a list of source PST files into new Unicode PST files with Aspose.Email, then reports the
 * result to the user. MergeIntoPst builds output names under the folder in outputPathBox, and
 * MergeIntoSavedPst derives them from a full file path in that box. Both open each source in turn,
 * pick or create a target folder, and hand the source's root folder to ReadFolderStructure. They
 * share form fields such as currentStorage, outputPath, lastOutputPath, storeDisplayName and
 * currentSourcePath. CheckPstSize reads these fields to close the current output once its file
 * grows past the chosen limit and to carry on in a numbered part with the same folder path. When
 * walkStopped is set after a source, the method deletes its last output file and runs again with
 * restartRequested set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

using Chilkat;

using System.Security.Principal;
using System.Security.AccessControl;

using MailBee.Mime;

using Aspose.Email.Storage.Pst;
using Domino;
using System.Net.Mail;
using System.Net.Sockets;
using Resources;
namespace WelneLix
{
    /// <summary>
    /// Main Converter Tool window
    /// </summary>
    /// 
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Merges every path in srcPstFiles into PST output under the folder typed in
        /// outputPathBox. With splitCheckBox cleared, one file named after the first source is
        /// created up front and each source becomes a subfolder of its root. With it checked, the
        /// file is created while handling the first source, and later sources go into the same
        /// storage, either as their own subfolders or straight into the root, depending on
        /// keepHierarchyRadioButton.
        /// </summary>
        private void MergeIntoPst()
        {

            try
            {
                // Cleared before any source is read so a value from an earlier run does not carry
                // over into this merge.
                imapSeparator = string.Empty;
                string strFilename;

                if (!splitCheckBox.Checked)
                {
                    outputPath = outputPathBox.Text;
                    strFilename = string.Empty;
                    // Takes the text after the last backslash and drops its last four characters,
                    // so D:\mail\archive.pst gives archive; without a backslash the name stays
                    // empty. A name shorter than four characters makes Substring throw, which the
                    // outer catch shows before resetting the UI.
                    int pos = srcPstFiles[0].LastIndexOf('\\');
                    if (pos != -1)
                    {
                        strFilename = srcPstFiles[0].Substring((pos + 1));
                        strFilename = strFilename.Substring(0, (strFilename.Length - 4));

                    }

                    // Validate Directory
                    if (!Directory.Exists(outputPathBox.Text.Trim()))
                    {
                        // Creates the folder if it is missing, so PersonalStorage.Create below has
                        // a directory to write into.
                        Directory.CreateDirectory(outputPathBox.Text.Trim());
                    }

                    lastOutputPath = outputPath;
                    storeDisplayName = strFilename;

                    // The output file name is the trimmed folder text, the 5528 string, the first
                    // source's name and the 17835 string, while the store display name stays the
                    // bare source name.
                    outputPath = outputPathBox.Text.Trim() + StringResources.GetString(5528) + strFilename + StringResources.GetString(17835);
                    // Only the non-split path creates currentStorage here; in split mode it is
                    // created while the first source is handled, before any source folder is added
                    // to it.
                    currentStorage = Aspose.Email.Storage.Pst.PersonalStorage.Create(outputPath, Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
                    currentStorage.Store.ChangeDisplayName(storeDisplayName);
                }



                // Each source is handled in its own try, so a failure in one is shown in a message
                // box and the next source is still merged.
                for (int ind = 0; ind < srcPstFiles.Count; ind++)
                {
                    try
                    {
                        // With the hierarchy kept, each source starts with an empty convertedItems
                        // list.
                        if (keepHierarchyRadioButton.Checked)
                            convertedItems.Clear();


                        // A failure while logging is ignored so it cannot stop the merge.
                        try
                        {
                            string strFirstFileMerging = StringResources.GetString(27014) + srcPstFiles[ind];

                            AppendLogLine(strFirstFileMerging);
                        }
                        catch { }
                        // A stop request is checked only between sources; the partly written
                        // output is still closed and reported below.
                        if (stopRequested)
                            break;

                        Aspose.Email.Storage.Pst.PersonalStorage srcPst = null;
                        strFilename = string.Empty;
                        int pos = srcPstFiles[ind].LastIndexOf('\\');
                        if (pos != -1)
                        {
                            strFilename = srcPstFiles[ind].Substring((pos + 1));
                            strFilename = strFilename.Substring(0, (strFilename.Length - 4));

                        }

                        // The folder in the output that ReadFolderStructure fills for this source.
                        FolderInfo objFolderInfo = null;
                        if (splitCheckBox.Checked)
                        {
                            // In split mode only the first source creates a new output file; later
                            // sources reuse currentStorage as it stands.
                            if (ind == 0)
                            {
                                // Any storage left open is disposed before a new one is assigned.
                                if (currentStorage != null)
                                    currentStorage.Dispose();

                                if (!Directory.Exists(outputPathBox.Text.Trim()))
                                {
                                    Directory.CreateDirectory(outputPathBox.Text.Trim());
                                }

                                // The name suffix is the 32718 string or, when the hierarchy is
                                // kept, the 32739 string; the same choice later sets the display
                                // name.
                                string newDestPath = outputPathBox.Text.Trim() + StringResources.GetString(5528) + strFilename + StringResources.GetString(32718);
                                if (keepHierarchyRadioButton.Checked)
                                    newDestPath = outputPathBox.Text.Trim() + StringResources.GetString(5528) + strFilename + StringResources.GetString(32739);

                                // If the name is taken, serial numbers 1 to 99 are tried, each
                                // placed after the 15485 string; the first free name wins, and if
                                // all are taken the name with 99 is kept. With archive taken, the
                                // next try is archive, the 15485 string, 1 and the suffix.
                                if (File.Exists(newDestPath))
                                {
                                    for (int nSerialNo = 1; nSerialNo < 100; nSerialNo++)
                                    {
                                        if (keepHierarchyRadioButton.Checked)
                                        {
                                            string[] pathParts = { outputPathBox.Text.Trim(), StringResources.GetString(5528), strFilename, StringResources.GetString(15485), nSerialNo.ToString(), StringResources.GetString(32739) };
                                            newDestPath = string.Concat(pathParts);
                                        }
                                        else
                                        {
                                            string[] pathParts = { outputPathBox.Text.Trim(), StringResources.GetString(5528), strFilename, StringResources.GetString(15485), nSerialNo.ToString(), StringResources.GetString(32718) };
                                            newDestPath = string.Concat(pathParts);
                                        }

                                        if (!File.Exists(newDestPath))
                                            break;
                                    }
                                }

                                string strDisplayName = strFilename + StringResources.GetString(32718);
                                if (keepHierarchyRadioButton.Checked)
                                    strDisplayName = strFilename + StringResources.GetString(32739);

                                outputPath = newDestPath;
                                lastOutputPath = outputPath;
                                storeDisplayName = strDisplayName;
                                currentStorage = Aspose.Email.Storage.Pst.PersonalStorage.Create(newDestPath.Trim(), Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
                                currentStorage.Store.ChangeDisplayName(strDisplayName);

                                // With the hierarchy kept, the source gets its own subfolder under
                                // the root; otherwise its folders are written straight into the
                                // root.
                                if (keepHierarchyRadioButton.Checked)
                                {
                                    try
                                    {
                                        objFolderInfo = currentStorage.RootFolder.AddSubFolder(strFilename);
                                    }
                                    catch
                                    {
                                        // If adding the subfolder throws, it is retried once with
                                        // the 15485 string and the source index appended, so
                                        // archive at index 0 becomes archive, that string and 0. A
                                        // second failure falls to the per-source catch.
                                        strFilename = strFilename + StringResources.GetString(15485) + ind;
                                        objFolderInfo = currentStorage.RootFolder.AddSubFolder(strFilename);
                                    }
                                }
                                else
                                {
                                    objFolderInfo = currentStorage.RootFolder;
                                }
                            }
                            else
                            {
                                // Later sources in split mode reuse the storage opened for the
                                // first one, with the same subfolder-or-root choice.
                                if (keepHierarchyRadioButton.Checked)
                                {
                                    try
                                    {
                                        objFolderInfo = currentStorage.RootFolder.AddSubFolder(strFilename);
                                    }
                                    catch
                                    {
                                        strFilename = strFilename + StringResources.GetString(15485) + ind;
                                        objFolderInfo = currentStorage.RootFolder.AddSubFolder(strFilename);
                                    }
                                }
                                else
                                {
                                    objFolderInfo = currentStorage.RootFolder;
                                }

                            }

                        }
                        else
                        {
                            // Without split mode every source, whatever the radio button says,
                            // becomes a subfolder of the single output's root, with the same
                            // indexed retry.
                            try
                            {
                                objFolderInfo = currentStorage.RootFolder.AddSubFolder(strFilename);
                            }
                            catch
                            {
                                strFilename = strFilename + StringResources.GetString(15485) + ind;
                                objFolderInfo = currentStorage.RootFolder.AddSubFolder(strFilename);
                            }
                        }

                        // CheckPstSize reads currentSourcePath to name the top folder of a new
                        // part after this source.
                        currentSourcePath = srcPstFiles[ind];


                        // The source is disposed in finally, so it is released even when
                        // ReadFolderStructure throws and the error reaches the per-source catch.
                        srcPst = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcPstFiles[ind]);
                        try
                        {
                            // The walk starts from the source root and writes into objFolderInfo;
                            // the remaining arguments are zero, empty strings or null.
                            ReadFolderStructure(0, srcPst.RootFolder, srcPst, objFolderInfo, "", srcPstFiles[ind], "", null, null, null, null);
                        }
                        finally
                        {
                            srcPst.Dispose();
                        }

                        // walkStopped ends the loop at once and sends control to the restart
                        // branch below.
                        if (walkStopped)
                            break;
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }
                }

                // The output is disposed before the result is reported or the file is deleted for
                // a restart.
                if (currentStorage != null)
                    currentStorage.Dispose();

                // A normal finish and a user stop both reach this branch; only the message and log
                // text depend on stopRequested.
                if (!walkStopped)
                {
                    string strMsg;
                    if (stopRequested)
                        strMsg = StringResources.GetString(32758);
                    else
                        strMsg = StringResources.GetString(32831);


                    // The reported path is the output folder text plus the 32934 string, not the
                    // exact file created.
                    string strResultPath = outputPathBox.Text.Trim();
                    strResultPath += StringResources.GetString(32934);
                    strMsg += StringResources.GetString(27330) + strResultPath;
                    try
                    {
                        string strMsgSize = StringResources.GetString(27397) + strResultPath;
                        AppendLogLine(strMsgSize);


                        if (stopRequested)
                        {
                            string[] saryArray = { StringResources.GetString(32949) };
                            AppendLogLine(string.Concat(saryArray));
                        }
                        else
                        {
                            string[] saryArray = { StringResources.GetString(33038) };
                            AppendLogLine(string.Concat(saryArray));
                        }

                    }
                    catch { }


                    string strResultFolder = outputPathBox.Text;
                    ResetUi();

                    // The summary box appears after ResetUi, and a second box follows when
                    // itemsSkipped is set.
                    TopMostMessageBox.Show(strMsg, messageBoxTitle);

                    if (itemsSkipped)
                    {
                        strMsg = StringResources.GetString(33157);
                        TopMostMessageBox.Show(strMsg, messageBoxTitle);
                    }

                    // The report file and then the output folder are each opened with the program
                    // named by the 27816 string, but only if they exist.
                    string strResultFileName = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(strResultFileName))
                    {
                        System.Diagnostics.Process.Start(StringResources.GetString(27816), strResultFileName);
                    }

                    if (Directory.Exists(strResultFolder))
                    {
                        System.Diagnostics.Process.Start(StringResources.GetString(27816), strResultFolder);
                    }
                }
                else
                {

                    try
                    {

                        // Flags are reset, the last file in outputPath is deleted, and the whole
                        // merge runs again from the first source with restartRequested set. If
                        // File.Delete throws, the rerun is skipped and nothing is shown.
                        walkStopped = false;
                        restartRequested = true;
                        File.Delete(outputPath);
                        MergeIntoPst();

                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                // Errors outside the per-source loop, such as a failed output creation, are shown
                // and the UI is reset.
                MessageBox.Show(ex.Message);
                ResetUi();
            }
        }

        /// <summary>
        /// Same merge as MergeIntoPst, but outputPathBox holds a full output file path taken with
        /// saveFileDialog. Without split mode everything goes into that one file, with one
        /// subfolder per source. With split mode each source gets its own file beside it, filled
        /// from the root.
        /// </summary>
        private void MergeIntoSavedPst()
        {
            try
            {
                string strFilename = string.Empty;
                if (!splitCheckBox.Checked)
                {

                    outputPath = outputPathBox.Text;
                    lastOutputPath = outputPath;
                    // The store is named after saveFileDialog.FileName and created at the exact
                    // trimmed path in the box.
                    storeDisplayName = saveFileDialog.FileName;
                    currentStorage = Aspose.Email.Storage.Pst.PersonalStorage.Create(outputPathBox.Text.Trim(), Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
                    currentStorage.Store.ChangeDisplayName(storeDisplayName);

                }



                for (int ind = 0; ind < srcPstFiles.Count; ind++)
                {
                    try
                    {
                        try
                        {
                            string strFirstFileMerging = StringResources.GetString(27014) + srcPstFiles[ind];


                            AppendLogLine(strFirstFileMerging);
                        }
                        catch { }

                        if (stopRequested)
                            break;

                        Aspose.Email.Storage.Pst.PersonalStorage srcPst = null;
                        strFilename = string.Empty;
                        int pos = srcPstFiles[ind].LastIndexOf('\\');
                        if (pos != -1)
                        {
                            strFilename = srcPstFiles[ind].Substring((pos + 1));
                            strFilename = strFilename.Substring(0, (strFilename.Length - 4));
                        }
                        FolderInfo objFolderInfo = null;
                        if (splitCheckBox.Checked)
                        {
                            // In split mode the previous source's file is closed and a new one is
                            // made for each source.
                            if (currentStorage != null)
                                currentStorage.Dispose();

                            // The new name is the chosen path minus its last four characters, then
                            // the 15485 string, the source name and the 17835 string;
                            // D:\out\merged.pst with source archive gives merged, that string,
                            // archive and the suffix.
                            string strPstFile = outputPathBox.Text.Substring(0, outputPathBox.Text.Length - 4);
                            strPstFile = strPstFile + StringResources.GetString(15485) + strFilename + StringResources.GetString(17835);

                            // On a clash, serial numbers 0 to 99 are tried after a second 15485
                            // string; if all exist, the name with 99 is kept.
                            if (System.IO.File.Exists(strPstFile))
                            {
                                for (int nSerialNo = 0; nSerialNo < 100; nSerialNo++)
                                {
                                    strPstFile = outputPathBox.Text.Substring(0, outputPathBox.Text.Length - 4);
                                    strPstFile = strPstFile + StringResources.GetString(15485) + strFilename + StringResources.GetString(15485) + nSerialNo.ToString() + StringResources.GetString(17835);
                                    if (!System.IO.File.Exists(strPstFile))
                                        break;
                                }
                            }

                            // The display name joins the dialog's file name and the source name
                            // with the 15485 string.
                            string strNewZenrerixMailboxName = saveFileDialog.FileName + StringResources.GetString(15485) + strFilename;
                            outputPath = strPstFile;
                            lastOutputPath = outputPath;
                            storeDisplayName = strNewZenrerixMailboxName;
                            currentStorage = Aspose.Email.Storage.Pst.PersonalStorage.Create(strPstFile.Trim(), Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
                            currentStorage.Store.ChangeDisplayName(strNewZenrerixMailboxName);
                            // Each split file holds one source, so its folders are written
                            // straight into the root.
                            objFolderInfo = currentStorage.RootFolder;

                        }
                        else
                        {
                            // Without split mode each source becomes a root subfolder, retried
                            // once with the index appended if adding throws.
                            try
                            {
                                objFolderInfo = currentStorage.RootFolder.AddSubFolder(strFilename);
                            }
                            catch
                            {
                                strFilename = strFilename + StringResources.GetString(15485) + ind;
                                objFolderInfo = currentStorage.RootFolder.AddSubFolder(strFilename);
                            }
                        }


                        currentSourcePath = srcPstFiles[ind];
                        // Same read-and-dispose step as in MergeIntoPst.
                        srcPst = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcPstFiles[ind]);
                        try
                        {
                            ReadFolderStructure(0, srcPst.RootFolder, srcPst, objFolderInfo, "", srcPstFiles[ind], "", null, null, null, null);
                        }
                        finally
                        {
                            srcPst.Dispose();
                        }

                        if (walkStopped)
                            break;
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }
                }

                if (currentStorage != null)
                    currentStorage.Dispose();

                // Reached on a normal finish or a user stop; the message strings differ from those
                // in MergeIntoPst.
                if (!walkStopped)
                {
                    string strMsg;

                    if (stopRequested)
                        strMsg = StringResources.GetString(27222);
                    else
                        strMsg = StringResources.GetString(27261);

                    string strResultPath = outputPathBox.Text.Trim();
                    // When split or size limit is on, the reported path drops the last four
                    // characters of the chosen path and gets the 32934 string.
                    if (splitCheckBox.Checked || limitSizeCheckBox.Checked)
                    {
                        strResultPath = strResultPath.Substring(0, strResultPath.Length - 4);
                        strResultPath += StringResources.GetString(32934);
                    }

                    strMsg += StringResources.GetString(27330) + strResultPath;


                    try
                    {
                        string strMsgSize = StringResources.GetString(27397) + strResultPath;
                        AppendLogLine(strMsgSize);

                        if (stopRequested)
                        {
                            string[] saryArray = { StringResources.GetString(27436) };
                            AppendLogLine(string.Concat(saryArray));
                        }
                        else
                        {
                            string[] saryArray = { StringResources.GetString(27491) };
                            AppendLogLine(string.Concat(saryArray));

                        }

                    }
                    catch { }

                    string strResultFolder = string.Empty;
                    // The result folder is the box text up to and including the last backslash, so
                    // D:\out\merged.pst gives D:\out\; with no backslash it stays empty and no
                    // folder is opened.
                    int pos1 = outputPathBox.Text.LastIndexOf('\\');
                    if (pos1 != -1)
                    {
                        strResultFolder = outputPathBox.Text.Substring(0);
                        strResultFolder = strResultFolder.Remove(pos1 + 1);
                    }

                    ResetUi();
                    TopMostMessageBox.Show(strMsg, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        strMsg = StringResources.GetString(27576);
                        TopMostMessageBox.Show(strMsg, messageBoxTitle);
                    }

                    string strResultFileName = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(strResultFileName))
                    {
                        System.Diagnostics.Process.Start(StringResources.GetString(27816), strResultFileName);
                    }

                    if (Directory.Exists(strResultFolder))
                    {
                        System.Diagnostics.Process.Start(StringResources.GetString(27816), strResultFolder);
                    }
                }
                else
                {
                    try
                    {
                        // Restart as in MergeIntoPst: the last output file is deleted and this
                        // method runs again with restartRequested set, and errors here are
                        // swallowed.
                        walkStopped = false;
                        restartRequested = true;
                        File.Delete(outputPath);

                        MergeIntoSavedPst();
                    }
                    catch { }
                }

            }
            catch (Exception ex)
            {
                // Errors outside the per-source loop are shown and the UI is reset.
                MessageBox.Show(ex.Message);
                ResetUi();
            }
        }
        /// <summary>
        /// Takes the folder being written (folderInfo_Write), the source folder (folderInfo) and
        /// its path (strCurrentFolder). If the current output file has grown past the selected
        /// limit, it starts a new numbered part and hands back the matching folder in the new file
        /// through the ref parameter. Every exception is swallowed, so on failure folderInfo_Write
        /// keeps the value it last got.
        /// </summary>
        public void CheckPstSize(ref FolderInfo folderInfo_Write, string strTreePath, string strCurrentFolder, FolderInfo folderInfo)
        {
            try
            {
                // The size is read from lastOutputPath, which the merge methods and earlier splits
                // point at the file being written.
                var Size = new System.IO.FileInfo(lastOutputPath).Length;

                // splitSizeIndex 0 to 3 selects 2, 5, 10 or 20 GB in powers of 1024, and any other
                // value keeps the 2 GB default; index 1 gives 5 × 1,073,741,824 = 5,368,709,120
                // bytes.
                long limit = 2147483648;  // File Size = 2GB

                if (splitSizeIndex == 0)
                {
                    limit = 2147483648;  // File Size = 2GB
                }
                else if (splitSizeIndex == 1)
                {
                    limit = 5368709120;  // File Size = 5GB
                }
                else if (splitSizeIndex == 2)
                {
                    limit = 10737418240;  // File Size = 10GB
                }
                else if (splitSizeIndex == 3)
                {
                    limit = 21474836480;  // File Size = 20GB
                }
                // A split happens only when the size is strictly greater than the limit.
                if (Size > limit)
                {
                    outputSplit = true;

                    // splitPartNumber is incremented before naming, and the name is built from
                    // outputPath rather than from the last part. Each part therefore gets the same
                    // base, the 5487 string and the next counter value.
                    splitPartNumber++;
                    // The current part is disposed before the new file is created, so afterwards
                    // currentStorage refers only to the new part.
                    currentStorage.Dispose();
                    string strFileAddress = outputPath;
                    strFileAddress = strFileAddress.Remove((strFileAddress.Length - 4), 4);
                    strFileAddress = strFileAddress + StringResources.GetString(5487) + splitPartNumber.ToString() + StringResources.GetString(17835);
                    lastOutputPath = strFileAddress;
                    currentStorage = Aspose.Email.Storage.Pst.PersonalStorage.Create(strFileAddress, Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
                    // The new store's display name is storeDisplayName with the same part suffix.
                    string strNewZenrerixMailboxName = storeDisplayName + StringResources.GetString(5487) + splitPartNumber.ToString();
                    currentStorage.Store.ChangeDisplayName(strNewZenrerixMailboxName);

                    string strFilename = string.Empty;
                    // The new part's top folder is named after the current source file, found the
                    // same way as in the merge methods.
                    int pos = currentSourcePath.LastIndexOf('\\');
                    if (pos != -1)
                    {
                        strFilename = currentSourcePath.Substring((pos + 1));
                        strFilename = strFilename.Substring(0, (strFilename.Length - 4));
                    }

                    FolderInfo newFolderInfo;

                    // If adding that folder throws, folderInfo_Write and currentFolderInfo keep
                    // their previous values, and the path rebuild below starts from them.
                    try
                    {
                        newFolderInfo = currentStorage.RootFolder.AddSubFolder(strFilename);
                        folderInfo_Write = newFolderInfo;
                        currentFolderInfo = folderInfo_Write;
                    }
                    catch
                    {

                    }

                    try
                    {
                        // Rebuilds strCurrentFolder under the new top folder one
                        // backslash-separated segment at a time, reusing an existing subfolder or
                        // adding one. For Inbox\Projects\Alpha, Inbox and Projects are fetched or
                        // added, then Alpha goes through the last-segment branch.
                        string remainingPath = strCurrentFolder;
                        for (int index = 1; index != -1; ++index)
                        {
                            int separatorIndex = remainingPath.IndexOf('\\');

                            if (separatorIndex != -1)
                            {
                                string folderName = remainingPath.Substring(0, separatorIndex);


                                FolderInfo subFolder = folderInfo_Write.GetSubFolder(folderName);
                                if (subFolder == null)

                                    folderInfo_Write = folderInfo_Write.AddSubFolder(folderName);
                                else
                                    folderInfo_Write = subFolder;
                                remainingPath = remainingPath.Remove(0, separatorIndex + 1);
                            }
                            else
                            {
                                FolderInfo subFolder = folderInfo_Write.GetSubFolder(remainingPath);
                                if (subFolder == null)
                                {
                                    // Only the last segment copies the source folder's container
                                    // class: a class starting with the 33417 string or equal to
                                    // the 33440 string is passed to AddSubFolder, and any other
                                    // gets a plain folder. Intermediate segments are added without
                                    // a class.
                                    if (folderInfo.ContainerClass.IndexOf(StringResources.GetString(33417), 0) == 0)
                                    {
                                        FolderInfo newSubFolder = folderInfo_Write.AddSubFolder(remainingPath, StringResources.GetString(33417));
                                        folderInfo_Write = newSubFolder;
                                    }
                                    else if (folderInfo.ContainerClass == StringResources.GetString(33440))
                                    {
                                        FolderInfo newSubFolder = folderInfo_Write.AddSubFolder(remainingPath, StringResources.GetString(33440));
                                        folderInfo_Write = newSubFolder;
                                    }
                                    else
                                    {
                                        FolderInfo newSubFolder = folderInfo_Write.AddSubFolder(remainingPath);
                                        folderInfo_Write = newSubFolder;
                                    }

                                }
                                else
                                    folderInfo_Write = subFolder;
                                // The loop exits here once no separator remains.
                                break;
                            }

                        }
                    }
                    catch { }


                }
            }
            catch { }
        }
    }
}
