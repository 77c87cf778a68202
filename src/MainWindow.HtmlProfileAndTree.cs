/*
 * Converts each selected PST file into an output folder and builds the folder tree shown to the
 * user. ConvertToHtml and ConvertToMailProfile go through srcPstFiles in order. For each file they
 * open it as an Aspose.Email PersonalStorage, pass its root folder to ReadFolderStructure with a
 * mode number, and dispose the storage before moving to the next file. Both methods read the
 * shared flags stopRequested, walkStopped and itemsSkipped. stopRequested ends the loop before the
 * next file is touched, while walkStopped being true after a file leads to clearing it, setting
 * restartRequested and calling the same method again from the first file. LoadMailboxTree and
 * LoadFolderTree add nodes through folderTree.Invoke, so AddTreeNode runs on the control's thread
 * and leaves the new node in lastTreeNode for the caller to tag.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Resources;
using System.IO;
using Microsoft.Win32;


using Aspose.Email.Storage.Pst;
using Aspose.Email;
using Aspose.Email.Outlook;
using Microsoft.Identity.Client;
using System.Net.NetworkInformation;
using Resources;

namespace WelneLix
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        //PRIVATE METHODS*********************************************************
        #region "Private Methods"

        private void ConvertToHtml()
        {
            // The outer handler only catches what escapes the per-file handler below, such as a
            // failure while building the end-of-run messages; it shows the exception text and
            // nothing else.
            try
            {
                int i = 0;
                string str = string.Empty;
                // The index only advances at the bottom, after the per-file catch. A file whose
                // processing throws is reported in a message box and the loop moves on to the next
                // file; only the two breaks end the loop early.
                while (i < srcPstFiles.Count)
                {
                    try
                    {
                        // Logging failures are swallowed so that a log problem never stops a
                        // conversion.
                        try
                        {
                            str = StringResources.GetString(27014) + srcPstFiles[i];
                            AppendLogLine(str);
                        }
                        catch { }
                        // The stop request is checked after the file name is logged but before any
                        // output folder is created for that file.
                        if (stopRequested)
                            break;

                        string strFilename = string.Empty;
                        // Example: "C:\m\a.pst" gives position 4 and a file name of "a.pst". With
                        // no backslash, strFilename stays empty and currentFileName keeps the
                        // previous file's value.
                        int filePos = srcPstFiles[i].LastIndexOf('\\');
                        if (-1 != filePos)
                        {
                            strFilename = srcPstFiles[i].Substring(filePos + 1);
                            currentFileName = strFilename;
                        }
                        string strDestDir = outputPathBox.Text + StringResources.GetString(5528) + strFilename;
                        // CreateDirectory also creates any missing parent folders and does nothing
                        // if the folder already exists.
                        Directory.CreateDirectory(strDestDir);
                        var personalStorage = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcPstFiles[i]);
                        // The finally block disposes the storage even when the walk throws; that
                        // exception then reaches the per-file catch, which reports it.
                        try
                        {
                            // This call has the same shape as the one in ConvertToMailProfile and
                            // differs only in the mode number (3 here, 12 there) and the
                            // destination directory.
                            ReadFolderStructure(3, personalStorage.RootFolder, personalStorage, null, strDestDir, srcPstFiles[i], "", null, null, null, null);
                        }
                        finally
                        {
                            personalStorage.Dispose();
                        }
                        // walkStopped is read after the storage is disposed, and it sends control
                        // to the restart branch below rather than to the completion messages.
                        if (walkStopped)
                            break;
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }
                    i++;
                }
                // This branch is reached when every file was processed or when stopRequested broke
                // the loop; the stopped and finished cases differ only in the chosen texts.
                if (walkStopped == false)
                {
                    string strEndOfPstProcessingMessage;
                    
                    if (stopRequested)
                        strEndOfPstProcessingMessage = StringResources.GetString(27222);
                    else
                        strEndOfPstProcessingMessage = StringResources.GetString(27261);
                    strEndOfPstProcessingMessage += StringResources.GetString(27330) + outputPathBox.Text.Trim();
                    try
                    {
                        str = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(str);
                        if (stopRequested)
                            AppendLogLine(StringResources.GetString(27436));
                        else
                            AppendLogLine(StringResources.GetString(27491));
                    }
                    catch { }

                    // The destination is read before ResetUi runs, so the folder opened at the end
                    // does not depend on what ResetUi does to the text box.
                    String destinationFolder = outputPathBox.Text;
                    ResetUi();
                    // The boxes are modal, so the report and output folder are opened only after
                    // the user dismisses them.
                    MainWindow.TopMostMessageBox.Show(strEndOfPstProcessingMessage, messageBoxTitle);
                    if (itemsSkipped == true)
                    {
                        strEndOfPstProcessingMessage = StringResources.GetString(27576);
                        MainWindow.TopMostMessageBox.Show(strEndOfPstProcessingMessage, messageBoxTitle);
                    }
                    
                    // The report is the reportFolderPath plus a resource file name, and it is
                    // opened only if that file exists.
                    str = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(str))
                        Process.Start(StringResources.GetString(27816), str);

                    if (Directory.Exists(destinationFolder))
                    {
                        Process.Start(StringResources.GetString(27816), destinationFolder);
                    }
                }
                else
                {
                    // Directory.Delete without the recursive flag removes the folder only when it
                    // is empty. Any failure is ignored and the whole list is converted again from
                    // its first file.
                    try
                    {
                        walkStopped = false;
                        restartRequested = true;
                        try
                        {
                            Directory.Delete(outputPathBox.Text);
                        }
                        catch { }
                        // The restart is a recursive call, so each further stop-and-restart nests
                        // one call deeper. If the restart throws, the UI is reset instead.
                        ConvertToHtml();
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
        /// Follows the same per-file flow and end-of-run handling as ConvertToHtml. The destination
        /// is a folder named outputPath\fileName plus a resource suffix. For output "D:\out" and
        /// source "C:\m\a.pst", it creates that folder and also an empty file "D:\out\a.pst".
        /// </summary>
        private void ConvertToMailProfile()
        {
            try
            {
                int i = strSourceDirectory.Length;

                int j = 0;
                while (j < srcPstFiles.Count)
                {
                    try
                    {
                        try
                        {
                            String strLogText = StringResources.GetString(27014) + srcPstFiles[j];
                            AppendLogLine(strLogText);
                        }
                        catch { }

                        if (stopRequested)
                            break;

                        string strFolderName = string.Empty;
                        string strFilename = string.Empty;
                        int filePos = srcPstFiles[j].LastIndexOf('\\');
                        if (-1 != filePos)
                        {
                            strFilename = srcPstFiles[j].Substring(filePos + 1);
                            strFolderName = outputPathBox.Text + '\\' + strFilename + StringResources.GetString(5574);
                            // The folder and the empty companion file are created only when the
                            // folder is missing, so a restarted run reuses them. With no backslash
                            // in the source path, strFolderName stays empty and that empty string
                            // is passed as the destination.
                            if (Directory.Exists(strFolderName) == false)
                            {
                                Directory.CreateDirectory(strFolderName);
                                {
                                    currentOutputPath = outputPathBox.Text + '\\' + strFilename;
                                    // File.Create returns an open stream; disposing it at once
                                    // leaves a zero-length file that is not held open, and
                                    // currentOutputPath records its path.
                                    FileStream fs = System.IO.File.Create(currentOutputPath);
                                    fs.Dispose();
                                }
                            }
                        }

                        var personalStorage = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcPstFiles[j]);
                        try
                        {
                            ReadFolderStructure(12, personalStorage.RootFolder, personalStorage, null, strFolderName, srcPstFiles[j], "", null, null, null, null);
                        }
                        finally
                        {
                            personalStorage.Dispose();
                        }
                        
                        if (walkStopped)
                            break;
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }

                    j++;
                }

                if (walkStopped == false)
                {
                    string bodyText;
                    if (stopRequested == true)
                        bodyText = StringResources.GetString(27222);
                    else
                        bodyText = StringResources.GetString(27261);

                    string strDestPath = outputPathBox.Text.Trim();
                    // OutputKind 25 selects one of two resource texts placed before the
                    // destination path in the final message.
                    if (OutputKind == 25)
                        bodyText += StringResources.GetString(50470) + strDestPath;
                    else
                        bodyText += StringResources.GetString(50595) + strDestPath;

                    try
                    {
                        String strLogText = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(strLogText);
                        if (stopRequested == true)
                            AppendLogLine(StringResources.GetString(27436));
                        else
                            AppendLogLine(StringResources.GetString(27491));
                    }
                    catch { }

                    String strDestCheckDir = outputPathBox.Text;

                    ResetUi();
                    MainWindow.TopMostMessageBox.Show(bodyText, messageBoxTitle);
                    if (itemsSkipped == true)
                    {
                        bodyText = StringResources.GetString(27576);
                        MainWindow.TopMostMessageBox.Show(bodyText, messageBoxTitle);
                    }
                    string fileName = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(fileName))
                    {
                        Process.Start(StringResources.GetString(27816), fileName);
                    }
                    if (Directory.Exists(strDestCheckDir))
                    {
                        System.Diagnostics.Process.Start(StringResources.GetString(27816), strDestCheckDir);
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
                            Directory.Delete(outputPathBox.Text);
                        }
                        catch { }
                        ConvertToMailProfile();
                    }
                    catch
                    {
                        ResetUi();
                    }
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
        }
        /*
         * To remove/truncate PST File Name from complete path and return
        */
        private string GetParentPath(string strFileNameWithPath)
        {
            // Cuts at the last occurrence of the separator resource, dropping it and everything
            // after it; if the separator is absent, the input is returned unchanged.
            string strParentPath;
            int filePos = strFileNameWithPath.LastIndexOf(StringResources.GetString(5528));
            if ( -1 != filePos)
                strParentPath = strFileNameWithPath.Substring(0, filePos);
            else
                strParentPath = strFileNameWithPath;
            return strParentPath;
        }

        /*
         * While a conversion thread exists, closing is refused.
         * Otherwise the user is asked to confirm and the application is ended.
         */
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Only a null check decides this case, so closing is refused whenever workerThread
                // still holds a thread object. The thread is suspended while the warning box is
                // open and resumed before the close is cancelled.
                if (workerThread != null)
                {
                    if (workerThread != null)
                        workerThread.Suspend();
                    String strNoMessage = StringResources.GetString(50708);
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBox.Show(strNoMessage, messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
                    if (workerThread != null)
                        workerThread.Resume();
                    e.Cancel = true;
                    return;
                }
                String strYesNoMessage = StringResources.GetString(50884);
                MessageBoxButtons btn = MessageBoxButtons.YesNo;
                DialogResult drExit = MessageBox.Show(strYesNoMessage, messageBoxTitle, btn, MessageBoxIcon.Question);

                // After confirmation, the work folder and its contents are deleted, with failures
                // ignored. The process is then killed, so the close never completes through the
                // normal form path.
                if (drExit == DialogResult.Yes)
                {
                    try
                    {
                        Directory.Delete(workFolderPath, true);
                    }
                    catch { }
                    System.Diagnostics.Process processToKill = System.Diagnostics.Process.GetCurrentProcess();
                    processToKill.Kill();
                }
                else
                {
                    e.Cancel = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// The load, resize and shown handlers have empty bodies.
        /// </summary>
        private void HandleLoad(object sender, System.EventArgs e)
        {
        }

        private void HandleResize(object sender, System.EventArgs e)
        {
        }

        private void HandleShown(object sender, System.EventArgs e)
        {
        }

        private void HandleSourceCheckChanged(object sender, System.EventArgs e)
        {
            // Nothing changes while the checkbox is hidden; when it is checked, the output goes to
            // the source directory and browsing is disabled.
            if (useSourceFolderCheckBox.Visible)
            {
                if (useSourceFolderCheckBox.Checked)
                {
                    outputPathBox.Text = strSourceDirectory;
                    infoText = StringResources.GetString(5490);
                    browseButton.Enabled = false;

                }
                else
                {
                    // The unchecked path is Desktop + separator + defaultFolderName + a resource
                    // text + the current time in a resource format, so each uncheck produces a
                    // fresh time-stamped path.
                    DateTime dtn = DateTime.Now;
                    String strTimeDate = dtn.ToString(StringResources.GetString(3508));
                    String strChooseDestFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                    strChooseDestFolder = strChooseDestFolder + StringResources.GetString(5528) + defaultFolderName + StringResources.GetString(5487) + strTimeDate;
                    outputPathBox.Text = strChooseDestFolder;
                    infoText = StringResources.GetString(5490);
                    browseButton.Enabled = true;
                }
            }
        }
       
        private void OpenReportClick(object sender, System.EventArgs e)
        {
            // The external tool runs only if its file exists. WaitForExit blocks the UI thread
            // until the tool ends, and then the form is reset before defaults are loaded again.
            if (File.Exists(StringResources.GetString(50925)))
            {
                System.Diagnostics.Process p = System.Diagnostics.Process.Start(StringResources.GetString(50925), commandArguments);
                p.WaitForExit();
                ResetFormDefaults();
                InitializeDefaults();
            }
        }
        

        private void OpenWebsiteClick(object sender, EventArgs e)
        {
            // Starts the resource target through a ProcessStartInfo that carries only a file name.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(StringResources.GetString(5926)));
        }
        #endregion   
       
       
        #region Tree Node Methods

        /// <summary>
        /// On an empty tree, the first call adds the root to folderTree.Nodes whatever treeNodes
        /// is, then selects and focuses it. Later calls add under treeNodes. The key and text are
        /// both strSource, which LoadFolderTree's ContainsKey relies on. The tree is fully expanded
        /// after every add.
        /// </summary>
        public void AddTreeNode(System.Windows.Forms.TreeNode treeNodes, string strSource, int iImage, int yImage)
        {
            statusLabel.Text = strSource + StringResources.GetString(50950);

            //This adds the root.
            if (0 == folderTree.Nodes.Count)
            {
                lastTreeNode = folderTree.Nodes.Add(strSource, strSource, iImage, yImage);
                folderTree.SelectedNode = folderTree.Nodes[0];
                folderTree.Focus();
            }

            //This adds all of the other 
            else
            {
                lastTreeNode = treeNodes.Nodes.Add(strSource, strSource, iImage, yImage);
            }
            folderTree.ExpandAll();
        }

        /// <summary>
        /// Adds a node for each matching file directly in strPath, then recurses into subfolders.
        /// The whole body sits in an empty catch, so a directory error ends the scan of that level
        /// silently while the caller's level carries on. skipPstSearch is only checked in the file
        /// loop.
        /// </summary>
        private void LoadMailboxTree(String strPath, TreeNode treeNodes)
        {
            try
            {
                string strFilePath = string.Empty;
                string[] files = Directory.GetFiles(strPath, StringResources.GetString(6086), SearchOption.TopDirectoryOnly);
                for (int i = 0; i < files.Length; i++)
                {
                    if (skipPstSearch)
                        break;
                    strFilePath = files[i];
                    // Each path is lower-cased before testing its ending, so the four resource
                    // endings match regardless of case.
                    if (strFilePath.ToLower().EndsWith(StringResources.GetString(6093)) ||
                        strFilePath.ToLower().EndsWith(StringResources.GetString(6100)) ||
                        strFilePath.ToLower().EndsWith(StringResources.GetString(6107)) ||
                        strFilePath.ToLower().EndsWith(StringResources.GetString(6114)))
                    {
                        int intFilepos = strFilePath.LastIndexOf('\\');
                        string nodeName = string.Empty;
                        if (-1 != intFilepos)
                        {
                            nodeName = strFilePath.Substring(intFilepos + 1);
                        }
                        // Control.Invoke waits for AddTreeNode to finish on the UI thread, so
                        // lastTreeNode already holds the new node when it is read on the next
                        // line.
                        folderTree.Invoke(new AddTreeNodeHandler(AddTreeNode), treeNodes, nodeName, 23, 23);
                        TreeNode selNode = lastTreeNode;
                        selNode.Tag = strFilePath;
                        // A file that cannot be opened or read is reported with its error and a
                        // resource text, and the scan continues with the next file; its node stays
                        // in the tree.
                        try
                        {
                           var personalStorage = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(strFilePath);
                            try
                            {
                                // A root folder with an empty display name gets a resource name
                                // instead, and rootFolderName is shared state set before
                                // AddStorageFolderNodes runs.
                                if (personalStorage.RootFolder.DisplayName.Length == 0)
                                    rootFolderName = StringResources.GetString(41782);
                                else
                                    rootFolderName = personalStorage.RootFolder.DisplayName;
                                AddStorageFolderNodes(personalStorage.RootFolder, personalStorage, selNode, 22, strFilePath); 
                            }
                            finally
                            {
                                personalStorage.Dispose();
                            }
                        }
                        catch (Exception ex)
                        {
                            String strErrMess;
                            strErrMess = ex.Message + StringResources.GetString(50995);
                            System.Windows.Forms.MessageBox.Show(strErrMess, messageBoxTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        }
                    }
                }
                string subdirPath = string.Empty;
                string[] subdirs = Directory.GetDirectories(strPath, StringResources.GetString(6086), SearchOption.TopDirectoryOnly);
                for (int i = 0; i < subdirs.Length; i++)
                {
                    subdirPath = subdirs[i];
                    string nodeName = string.Empty;
                    int intFilepos = subdirPath.LastIndexOf('\\');
                    if (-1 != intFilepos)
                    {
                        nodeName = subdirPath.Substring(intFilepos + 1);
                    }

                    // A subfolder gets a node only if a matching file exists anywhere beneath it.
                    // Because of the AllDirectories search, nested folders are searched again by
                    // each recursive call.
                    string[] nestedFiles = Directory.GetFiles(subdirPath, StringResources.GetString(6086), SearchOption.AllDirectories);
                    if (nestedFiles.Length > 0)
                    {
                        bool flag = false;
                        for (int j = 0; j < nestedFiles.Length; j++)
                        {
                            string nestedFile = nestedFiles[j];
                            if (nestedFile.ToLower().EndsWith(StringResources.GetString(6093)) ||
                                nestedFile.ToLower().EndsWith(StringResources.GetString(6100)) ||
                                nestedFile.ToLower().EndsWith(StringResources.GetString(6107)) ||
                                nestedFile.ToLower().EndsWith(StringResources.GetString(6114)))
                            {
                                flag = true;
                                break;
                            }
                        }

                        if (flag)
                        {
                            folderTree.Invoke(new AddTreeNodeHandler(AddTreeNode), treeNodes, nodeName, 22, 22);
                            TreeNode selNode = lastTreeNode;
                            selNode.Tag = subdirPath;

                            LoadMailboxTree(subdirPath, selNode);
                        }
                    }


                }
            }
            catch { }

        }


        /// <summary>
        /// Chooses an image index from the lower-cased, trimmed folder path. It then adds a node
        /// under treeNodes keyed by that path unless one with that key already exists, and tags the
        /// node with the PST file path.
        /// </summary>
        private void LoadFolderTree(string strFolderPath, TreeNode treeNodes, FolderInfo folder, string strFilePath)
        {
            try
            {
                int imageTypeEx = 22;

                // The checks run in order and the first match wins, so a path containing several
                // of these texts gets the earliest image. Index 22 is kept when none match. A null
                // folder throws only if the four path tests fail, and that error is swallowed.
                if (strFolderPath.ToLower().Trim().Contains(StringResources.GetString(51197)) ||
                    strFolderPath.ToLower().Trim().Contains(StringResources.GetString(51222)) ||
                    strFolderPath.ToLower().Trim().Contains(StringResources.GetString(51241)) ||
                    strFolderPath.ToLower().Trim().Contains(StringResources.GetString(32019)) ||
                    folder.ContainerClass.IndexOf(StringResources.GetString(33417), 0) == 0)
                {
                    imageTypeEx = 3;

                }
                else if (strFolderPath.ToLower().Trim().Contains(StringResources.GetString(32036)))
                    imageTypeEx = 2;
                else if (strFolderPath.ToLower().Trim().Contains(StringResources.GetString(31945)))
                    imageTypeEx = 4;
                else if (strFolderPath.ToLower().Trim().Contains(StringResources.GetString(31985)))
                    imageTypeEx = 5;
                else if (strFolderPath.ToLower().Trim().Contains(StringResources.GetString(26809)))
                    imageTypeEx = 8;
                else if (strFolderPath.ToLower().Trim().Contains(StringResources.GetString(31998)))
                    imageTypeEx = 17;
                else if (strFolderPath.ToLower().Trim().Contains(StringResources.GetString(32092)))
                    imageTypeEx = 13;
                else if (strFolderPath.ToLower().Trim().Contains(StringResources.GetString(32064)))
                    imageTypeEx = 18;

                TreeNode tNode = null;
                // The lookup uses the key set by AddTreeNode, so repeated folder paths under the
                // same parent produce a single node.
                if (!treeNodes.Nodes.ContainsKey(strFolderPath))
                {
                    folderTree.Invoke(new AddTreeNodeHandler(AddTreeNode), treeNodes, strFolderPath, imageTypeEx, imageTypeEx);
                    tNode = lastTreeNode;
                    tNode.Tag = strFilePath;
                }
                else tNode = treeNodes.Nodes[strFolderPath];
            }
            catch
            { }
        }



        #endregion //tree node methods
    }
}
