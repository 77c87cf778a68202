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
            try
            {
                int i = 0;
                string str = string.Empty;
                while (i < srcPstFiles.Count)
                {
                    try
                    {
                        try
                        {
                            str = StringResources.GetString(27014) + srcPstFiles[i];
                            AppendLogLine(str);
                        }
                        catch { }
                        if (stopRequested)
                            break;

                        string strFilename = string.Empty;
                        int filePos = srcPstFiles[i].ToString().LastIndexOf('\\');
                        if (-1 != filePos)
                        {
                            strFilename = srcPstFiles[i].ToString().Substring(filePos + 1);
                            currentFileName = strFilename;
                        }
                        string strDestDir = outputPathBox.Text + StringResources.GetString(5528) + strFilename;
                        DirectoryInfo diPst2Nsf = Directory.CreateDirectory(strDestDir);
                        var personalStorage = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcPstFiles[i].ToString());
                        try
                        {
                            ReadFolderStructure(3, personalStorage.RootFolder, personalStorage, null, strDestDir, srcPstFiles[i].ToString(), "", null, null, null, null);
                        }
                        finally
                        {
                            personalStorage.Dispose();
                        }
                        if (walkStopped)
                            break;
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }
                    i++;
                }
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

                    String lst = outputPathBox.Text;
                    ResetUi();
                    DialogResult ds = MainWindow.TopMostMessageBox.Show(strEndOfPstProcessingMessage, messageBoxTitle);
                    if (itemsSkipped == true)
                    {
                        strEndOfPstProcessingMessage = StringResources.GetString(27576);
                        MainWindow.TopMostMessageBox.Show(strEndOfPstProcessingMessage, messageBoxTitle);
                    }
                    
                    str = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(str))
                        Process.Start(StringResources.GetString(27816), str);

                    if (Directory.Exists(lst))
                    {
                        System.Diagnostics.Process launchFolder = Process.Start(StringResources.GetString(27816), lst);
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
                        ConvertToHtml();
                    }
                    catch
                    {
                        ResetUi();
                    }
                }
            }
            catch (Exception exc1)
            {
                MessageBox.Show(exc1.Message);
            }
        }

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
                        int filePos = srcPstFiles[j].ToString().LastIndexOf('\\');
                        if (-1 != filePos)
                        {
                            strFilename = srcPstFiles[j].ToString().Substring(filePos + 1);
                            strFolderName = outputPathBox.Text + '\\' + strFilename + StringResources.GetString(5574);
                            if (Directory.Exists(strFolderName) == false)
                            {
                                DirectoryInfo diPst2Nsf = Directory.CreateDirectory(strFolderName);
                                {
                                    currentOutputPath = outputPathBox.Text + '\\' + strFilename;
                                    FileStream fs = System.IO.File.Create(currentOutputPath);
                                    fs.Dispose();
                                }
                            }
                        }

                        var personalStorage = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcPstFiles[j].ToString());
                        try
                        {
                            ReadFolderStructure(12, personalStorage.RootFolder, personalStorage, null, strFolderName, srcPstFiles[j].ToString(), "", null, null, null, null);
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
                    string str1;
                    if (stopRequested == true)
                        str1 = StringResources.GetString(27222);
                    else
                        str1 = StringResources.GetString(27261);

                    string strDestPath = outputPathBox.Text.Trim();
                    if (OutputKind == 25)
                        str1 += StringResources.GetString(50470) + strDestPath;
                    else
                        str1 += StringResources.GetString(50595) + strDestPath;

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
                    DialogResult dresult = MainWindow.TopMostMessageBox.Show(str1, messageBoxTitle);
                    if (itemsSkipped == true)
                    {
                        str1 = StringResources.GetString(27576);
                        MainWindow.TopMostMessageBox.Show(str1, messageBoxTitle);
                    }
                    string fileName = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(fileName))
                    {
                        System.Diagnostics.Process reportProcess = Process.Start(StringResources.GetString(27816), fileName);
                    }
                    if (Directory.Exists(strDestCheckDir))
                    {
                        System.Diagnostics.Process p = System.Diagnostics.Process.Start(StringResources.GetString(27816), strDestCheckDir);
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
                DialogResult dresult = System.Windows.Forms.MessageBox.Show(e.Message);
            }
        }
        /*
         * To remove/truncate PST File Name from complete path and return
        */
        private string GetParentPath(string strFileNameWithPath)
        {
            string strFilename;
            int filePos = strFileNameWithPath.LastIndexOf(StringResources.GetString(5528));
            if ( -1 != filePos)
                strFilename = strFileNameWithPath.Substring(0, filePos);
            else
                strFilename = strFileNameWithPath;
            return strFilename;
        }

        /*
         * While a conversion thread exists, closing is refused.
         * Otherwise the user is asked to confirm and the application is ended.
         */
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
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
            if (File.Exists(StringResources.GetString(50925)))
            {
                System.Diagnostics.Process p = System.Diagnostics.Process.Start(StringResources.GetString(50925), commandArguments);
                p.WaitForExit();
                ResetFormDefaults();
                bool IsResumeSet = InitializeDefaults();
            }
        }
        

        private void OpenWebsiteClick(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(StringResources.GetString(5926)));
        }
        #endregion   
       
       
        #region Tree Node Methods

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

        private void LoadMailboxTree(String strPath, TreeNode treeNodes)
        {
            try
            {
                string strFilePath = string.Empty;
                string[] dirs = Directory.GetFiles(strPath, StringResources.GetString(6086), SearchOption.TopDirectoryOnly);
                for (int i = 0; i < dirs.Length; i++)
                {
                    if (skipPstSearch)
                        break;
                    strFilePath = dirs[i];
                    if (strFilePath.ToLower().EndsWith(StringResources.GetString(6093)) ||
                        strFilePath.ToLower().EndsWith(StringResources.GetString(6100)) ||
                        strFilePath.ToLower().EndsWith(StringResources.GetString(6107)) ||
                        strFilePath.ToLower().EndsWith(StringResources.GetString(6114)))
                    {
                        int intFilepos = strFilePath.ToString().LastIndexOf('\\');
                        string RemName = string.Empty;
                        if (-1 != intFilepos)
                        {
                            RemName = strFilePath.ToString().Substring(intFilepos + 1);
                        }
                        folderTree.Invoke(new AddTreeNodeHandler(AddTreeNode), treeNodes, RemName, 23, 23);
                        TreeNode selNode = lastTreeNode;
                        selNode.Tag = strFilePath;
                        try
                        {
                           var personalStorage = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(strFilePath);
                            try
                            {
                                if (personalStorage.RootFolder.DisplayName.Length == 0)
                                    rootFolderName = StringResources.GetString(41782);
                                else
                                    rootFolderName = personalStorage.RootFolder.DisplayName;
                                MakeTreeViewMenu(personalStorage.RootFolder, personalStorage, selNode, 22, strFilePath); 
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
                            DialogResult result = System.Windows.Forms.MessageBox.Show(strErrMess, messageBoxTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        }
                    }
                }
                string strFolderCounter = string.Empty;
                string[] subdirs = Directory.GetDirectories(strPath, StringResources.GetString(6086), SearchOption.TopDirectoryOnly);
                for (int i = 0; i < subdirs.Length; i++)
                {
                    strFolderCounter = subdirs[i];
                    string RemName = string.Empty;
                    int intFilepos = strFolderCounter.ToString().LastIndexOf('\\');
                    if (-1 != intFilepos)
                    {
                        RemName = strFolderCounter.ToString().Substring(intFilepos + 1);
                    }

                    string[] tmpdirs = Directory.GetFiles(strFolderCounter, StringResources.GetString(6086), SearchOption.AllDirectories);
                    if (tmpdirs.Length > 0)
                    {
                        bool flag = false;
                        for (int j = 0; j < tmpdirs.Length; j++)
                        {
                            string tmpstr = tmpdirs[j];
                            if (tmpstr.ToLower().EndsWith(StringResources.GetString(6093)) ||
                                tmpstr.ToLower().EndsWith(StringResources.GetString(6100)) ||
                                tmpstr.ToLower().EndsWith(StringResources.GetString(6107)) ||
                                tmpstr.ToLower().EndsWith(StringResources.GetString(6114)))
                            {
                                flag = true;
                                break;
                            }
                        }

                        if (flag)
                        {
                            folderTree.Invoke(new AddTreeNodeHandler(AddTreeNode), treeNodes, RemName, 22, 22);
                            TreeNode selNode = lastTreeNode;
                            selNode.Tag = strFolderCounter;

                            LoadMailboxTree(strFolderCounter, selNode);
                        }
                    }


                }
            }
            catch { }

        }


        private void LoadFolderTree(string strFolderPath, TreeNode treeNodes, FolderInfo folder, string strFilePath)
        {
            try
            {
                int imageTypeEx = 22;
                string tempstrFilePath = strFolderPath;

                if (tempstrFilePath.ToLower().Trim().Contains(StringResources.GetString(51197)) ||
                    tempstrFilePath.ToLower().Trim().Contains(StringResources.GetString(51222)) ||
                    tempstrFilePath.ToLower().Trim().Contains(StringResources.GetString(51241)) ||
                    tempstrFilePath.ToLower().Trim().Contains(StringResources.GetString(32019)) ||
                    folder.ContainerClass.IndexOf(StringResources.GetString(33417), 0) == 0)
                {
                    imageTypeEx = 3;

                }
                else if (tempstrFilePath.ToLower().Trim().Contains(StringResources.GetString(32036)))
                    imageTypeEx = 2;
                else if (tempstrFilePath.ToLower().Trim().Contains(StringResources.GetString(31945)))
                    imageTypeEx = 4;
                else if (tempstrFilePath.ToLower().Trim().Contains(StringResources.GetString(31985)))
                    imageTypeEx = 5;
                else if (tempstrFilePath.ToLower().Trim().Contains(StringResources.GetString(26809)))
                    imageTypeEx = 8;
                else if (tempstrFilePath.ToLower().Trim().Contains(StringResources.GetString(31998)))
                    imageTypeEx = 17;
                else if (tempstrFilePath.ToLower().Trim().Contains(StringResources.GetString(32092)))
                    imageTypeEx = 13;
                else if (tempstrFilePath.ToLower().Trim().Contains(StringResources.GetString(32064)))
                    imageTypeEx = 18;

                TreeNode tNode = null;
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
