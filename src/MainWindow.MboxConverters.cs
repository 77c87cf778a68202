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
        private void ConvertFoldersMode7()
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
                            string ot = StringResources.GetString(27014) + srcPstFiles[k];
                            AppendLogLine(ot);
                        }
                        catch { }

                        if (stopRequested == true) break;

                        string folderName = "";

                        int idx1 = srcPstFiles[k].ToString().LastIndexOf('\\');

                        if (idx1 != -1) folderName = srcPstFiles[k].ToString().Substring(idx1 + 1);

                        string destDir = "";

                        if (noSubfolderCheckBox.Checked == true) destDir = outputPathBox.Text;
                        else
                        {
                            destDir = outputPathBox.Text + StringResources.GetString(5528) + folderName;

                            System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(destDir);
                        }

                        Aspose.Email.Storage.Pst.PersonalStorage p1 = null;

                        p1 = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcPstFiles[k].ToString());
                        try
                        {
                            ReadFolderStructure(7,
                                p1.RootFolder, p1, null, destDir, srcPstFiles[k].ToString(), "",
                                null,
                                null,
                                null,
                                null);
                        }
                        finally
                        {
                            p1.Dispose();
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
                        string ot = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(ot);

                        if (this.stopRequested == true) AppendLogLine(StringResources.GetString(27436));
                        else AppendLogLine(StringResources.GetString(27491));

                    }
                    catch { }

                    string folderPath = outputPathBox.Text;
                    ResetUi();


                    DialogResult exc = TopMostMessageBox.Show(msg, messageBoxTitle);


                    if (itemsSkipped == true)
                    {
                        msg = StringResources.GetString(27576);
                        DialogResult exc2 = TopMostMessageBox.Show(msg, messageBoxTitle);
                    }


                    string reportFile = this.reportFolderPath + StringResources.GetString(3479);

                    if (File.Exists(reportFile) == true)
                        System.Diagnostics.Process.Start(StringResources.GetString(27816), reportFile);


                    if (Directory.Exists(folderPath) == true) System.Diagnostics.Process.Start(StringResources.GetString(27816), folderPath);
                }
                else
                {
                    try
                    {
                        this.walkStopped = false;
                        this.restartRequested = true;

                        try
                        {
                            System.IO.Directory.Delete(outputPathBox.Text);
                        }
                        catch { }

                        ConvertFoldersMode7();
                    }
                    catch
                    {
                        ResetUi();
                    }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
            }
        }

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
                            string ot = StringResources.GetString(27014) + srcPstFiles[k];
                            AppendLogLine(ot);
                        }
                        catch { }

                        if (stopRequested == true) break;

                        string folderName = "";

                        int idx1 = srcPstFiles[k].ToString().LastIndexOf('\\');

                        if (idx1 != -1) folderName = srcPstFiles[k].ToString().Substring(idx1 + 1);

                        string destDir = "";

                        if (noSubfolderCheckBox.Checked == true) destDir = outputPathBox.Text;
                        else
                        {
                            destDir = outputPathBox.Text + StringResources.GetString(5528) + folderName;

                            System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(destDir);
                        }

                        Aspose.Email.Storage.Pst.PersonalStorage p1 = null;

                        p1 = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcPstFiles[k].ToString());
                        try
                        {
                            ReadFolderStructure(8,
                                p1.RootFolder, p1, null, destDir, srcPstFiles[k].ToString(), "",
                                null,
                                null,
                                null,
                                null);
                        }
                        finally
                        {
                            p1.Dispose();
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
                        string ot = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(ot);

                        if (this.stopRequested == true) AppendLogLine(StringResources.GetString(27436));
                        else AppendLogLine(StringResources.GetString(27491));

                    }
                    catch { }

                    string folderPath = outputPathBox.Text;
                    ResetUi();


                    DialogResult exc = TopMostMessageBox.Show(msg, messageBoxTitle);


                    if (itemsSkipped == true)
                    {
                        msg = StringResources.GetString(27576);
                        DialogResult exc2 = TopMostMessageBox.Show(msg, messageBoxTitle);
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

                        System.IO.Directory.Delete(outputPathBox.Text, true);

                        ConvertFoldersMode8();
                    }
                    catch { }
                }
            }
            catch (Exception exp)
            {
                DialogResult exp2 = MessageBox.Show(exp.Message);
            }
        }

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
                            string ot = StringResources.GetString(27014) + srcPstFiles[k];
                            AppendLogLine(ot);
                        }
                        catch { }

                        if (stopRequested == true) break;

                        string folderName = "";

                        int idx1 = srcPstFiles[k].ToString().LastIndexOf('\\');

                        if (idx1 != -1) folderName = srcPstFiles[k].ToString().Substring(idx1 + 1);

                        string destDir = "";

                        if (noSubfolderCheckBox.Checked == true) destDir = outputPathBox.Text;
                        else
                        {
                            destDir = outputPathBox.Text + StringResources.GetString(5528) + folderName;

                            System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(destDir);
                        }

                        Aspose.Email.Storage.Pst.PersonalStorage p1 = null;

                        p1 = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcPstFiles[k].ToString());
                        try
                        {
                            ReadFolderStructure(20,
                                p1.RootFolder, p1, null, destDir, srcPstFiles[k].ToString(), "",
                                null,
                                null,
                                null,
                                null);
                        }
                        finally
                        {
                            p1.Dispose();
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
                        string ot = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(ot);

                        if (this.stopRequested == true) AppendLogLine(StringResources.GetString(27436));
                        else AppendLogLine(StringResources.GetString(27491));

                    }
                    catch { }

                    string folderPath = outputPathBox.Text;
                    ResetUi();


                    DialogResult exc = TopMostMessageBox.Show(msg, messageBoxTitle);


                    if (itemsSkipped == true)
                    {
                        msg = StringResources.GetString(27576);
                        DialogResult exc2 = TopMostMessageBox.Show(msg, messageBoxTitle);
                    }


                    string reportFile = this.reportFolderPath + StringResources.GetString(3479);

                    if (File.Exists(reportFile) == true) System.Diagnostics.Process.Start(StringResources.GetString(27816), reportFile);
                    
                    if (Directory.Exists(folderPath) == true) System.Diagnostics.Process.Start(StringResources.GetString(27816), folderPath);
                }
                else
                {
                    try
                    {
                        this.walkStopped = false;
                        this.restartRequested = true;

                        System.IO.Directory.Delete(outputPathBox.Text, true);

                        ConvertFoldersMode20();
                    }
                    catch { }
                }
            }
            catch (Exception exp)
            {
                DialogResult exp2 = MessageBox.Show(exp.Message);
            }
        }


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
                            string ot = StringResources.GetString(27014) + srcPstFiles[k];
                            AppendLogLine(ot);
                        }
                        catch { }

                        if (stopRequested == true) break;

                        string folderName = "";

                        int idx1 = srcPstFiles[k].ToString().LastIndexOf('\\');

                        if (idx1 != -1) folderName = srcPstFiles[k].ToString().Substring(idx1 + 1);

                        string destDir = "";

                        if (noSubfolderCheckBox.Checked == true) destDir = outputPathBox.Text;
                        else
                        {
                            destDir = outputPathBox.Text + StringResources.GetString(5528) + folderName;

                            System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(destDir);
                        }

                        Aspose.Email.Storage.Pst.PersonalStorage p1 = null;

                        p1 = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcPstFiles[k].ToString());
                        try
                        {
                            ReadFolderStructure(4,
                                p1.RootFolder, p1, null, destDir, srcPstFiles[k].ToString(), "",
                                null,
                                null,
                                null,
                                null);
                        }
                        finally
                        {
                            p1.Dispose();
                        }

                        if (walkStopped == true) break;
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }

                    k++;
                }


                if (walkStopped == false)
                {
                    string msg;
                    if (this.stopRequested == true)
                        msg = StringResources.GetString(27222);
                    else
                        msg = StringResources.GetString(27261);

                    msg = msg + StringResources.GetString(27330) + outputPathBox.Text.Trim();

                    try
                    {
                        string ot = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(ot);

                        if (this.stopRequested == true) AppendLogLine(StringResources.GetString(27436));
                        else AppendLogLine(StringResources.GetString(27491));

                    }
                    catch { }

                    string folderPath = outputPathBox.Text;

                    ResetUi();

                    DialogResult exc = TopMostMessageBox.Show(msg, messageBoxTitle);


                    if (itemsSkipped == true)
                    {
                        msg = StringResources.GetString(27576);
                        DialogResult exc2 = TopMostMessageBox.Show(msg, messageBoxTitle);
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
                            System.IO.Directory.Delete(outputPathBox.Text);
                        }
                        catch { }

                        ConvertToMbox();
                    }
                    catch
                    {
                        ResetUi();
                    }
                }
            }
            catch (Exception exp)
            {
                DialogResult exp2 = MessageBox.Show(exp.Message);
            }
        }
    }
}
