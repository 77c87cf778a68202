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
        private void ExtractAddresses()
        {
            try
            {
                for (int m3 = 0; m3 < srcPstFiles.Count; m3++)
                {
                    try
                    {
                        try
                        {
                            string s2 = StringResources.GetString(27014) + srcPstFiles[m3];
                            AppendLogLine(s2);
                        }
                        catch { }

                        if (stopRequested == true)
                        {
                            break;
                        }

                        string name3 = string.Empty;

                        int length3 = srcPstFiles[m3].ToString().LastIndexOf('\\');

                        if ((length3) != -1)
                        {
                            name3 = srcPstFiles[m3].ToString().Substring(length3 + 1);
                        }

                        string ecDir6 = string.Empty;
                        if (noSubfolderCheckBox.Checked)
                        {
                            ecDir6 = outputPathBox.Text;
                        }
                        else
                        {
                            ecDir6 = outputPathBox.Text + StringResources.GetString(5528) + name3;
                            DirectoryInfo directory = Directory.CreateDirectory(ecDir6);
                        }

                        //Open the source file
                        PersonalStorage personalStorage = null;
                        personalStorage = PersonalStorage.FromFile(srcPstFiles[m3].ToString());
                        try
                        {
                            ReadFolderStructure(26, personalStorage.RootFolder, personalStorage, null,
                                   ecDir6, srcPstFiles[m3].ToString(), String.Empty,
                                    null, null, null, null);
                        }
                        finally
                        {
                            personalStorage.Dispose();
                        }
                        if (walkStopped == true)
                        {
                            break;
                        }
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }
                }

                if (walkStopped == false)
                {
                    string str = stopRequested ? StringResources.GetString(27222) : StringResources.GetString(27261);
                    str += StringResources.GetString(27330) + outputPathBox.Text.Trim();
                    try
                    {
                        string str1 = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(str1);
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

                    string tmpStr = outputPathBox.Text;
                    ResetUi();
                    DialogResult res = TopMostMessageBox.Show(str, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        string s2 = StringResources.GetString(27576);

                        DialogResult res1 = TopMostMessageBox.Show(s2, messageBoxTitle);
                    }

                    string logFileName = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(logFileName))
                    {
                        Process.Start(StringResources.GetString(27816), "\"" + logFileName + "\"");
                    }

                    if (Directory.Exists(tmpStr))
                    {
                        Process.Start(StringResources.GetString(27816), "\"" + tmpStr + "\"");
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
                        ExtractAddresses();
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

        void ConvertFoldersMode25()
        {
            try
            {
                for (int m3 = 0; m3 < srcPstFiles.Count; m3++)
                {
                    try
                    {
                        try
                        {
                            string s2 = StringResources.GetString(27014) + srcPstFiles[m3];
                            AppendLogLine(s2);
                        }
                        catch { }

                        if (stopRequested == true) break;

                        string name3 = string.Empty;
                        int length3 = srcPstFiles[m3].ToString().LastIndexOf('\\');
                        if ((length3) != -1)
                        {
                            name3 = srcPstFiles[m3].ToString().Substring(length3 + 1);
                        }


                        string ecDir6= string.Empty;
                        if (noSubfolderCheckBox.Checked)
                        {
                            ecDir6 = outputPathBox.Text;
                        }
                        else
                        {
                            ecDir6 = outputPathBox.Text + StringResources.GetString(5528) + name3;
                            DirectoryInfo directory = Directory.CreateDirectory(ecDir6);
                        }

                        //Open the source file
                        PersonalStorage personalStorage = null;
                        personalStorage = PersonalStorage.FromFile(srcPstFiles[m3].ToString());
                        try
                        {
                            ReadFolderStructure(25, personalStorage.RootFolder, personalStorage, null, 
                               ecDir6, srcPstFiles[m3].ToString(), String.Empty,
                                null, null, null, null);
                        }
                        finally
                        {
                            personalStorage.Dispose();
                        }
                        if (walkStopped == true)
                        {
                            break;
                        }
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }
                }

                if (walkStopped == false)
                {
                    string str = stopRequested ? StringResources.GetString(27222) : StringResources.GetString(27261);
                    str += StringResources.GetString(27330) + outputPathBox.Text.Trim();
                    try
                    {
                        string str1 = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(str1);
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

                    string tmpStr = outputPathBox.Text;
                    ResetUi();
                    DialogResult res = TopMostMessageBox.Show(str, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        string s2 = StringResources.GetString(27576);

                        DialogResult res1 = TopMostMessageBox.Show(s2, messageBoxTitle);
                    }

                    string logFileName = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(logFileName))
                    {
                        Process.Start(StringResources.GetString(27816), "\"" + logFileName + "\"");
                    }

                    if (Directory.Exists(tmpStr))
                    {
                        Process.Start(StringResources.GetString(27816), "\"" + tmpStr + "\"");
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
                        } catch { }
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

        private void ConvertFoldersMode1()
        {
            try
            {
                for (int m3 = 0; m3 < srcPstFiles.Count; m3++)
                {
                    try
                    {
                        try
                        {
                            string s2 = StringResources.GetString(27014) + srcPstFiles[m3];
                            AppendLogLine(s2);
                        }
                        catch { }

                        if (stopRequested == true)
                        {
                            break;
                        }

                        string name3 = string.Empty;

                        int length3 = srcPstFiles[m3].ToString().LastIndexOf('\\');

                        if ((length3) != -1)
                        {
                            name3 = srcPstFiles[m3].ToString().Substring(length3 + 1);
                        }

                        string ecDir6 = string.Empty;
                        if(noSubfolderCheckBox.Checked)
                        {
                            ecDir6 = outputPathBox.Text;
                        } else
                        {
                            ecDir6 = outputPathBox.Text + StringResources.GetString(5528) + name3;
                            DirectoryInfo directory = Directory.CreateDirectory(ecDir6);
                        }

                        //Open the source file
                        PersonalStorage personalStorage = null;
                        personalStorage = PersonalStorage.FromFile(srcPstFiles[m3].ToString());
                        try
                        {
                            ReadFolderStructure(1, personalStorage.RootFolder, personalStorage, null, 
                                ecDir6, srcPstFiles[m3].ToString(), String.Empty,
                                 null, null, null, null);
                        }
                        finally
                        {
                            personalStorage.Dispose();
                        }
                        if (walkStopped == true)
                        {
                            break;
                        }
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }
                }

                if (walkStopped == false)
                {
                    string str = stopRequested ? StringResources.GetString(27222) : StringResources.GetString(27261);
                    str += StringResources.GetString(27330) + outputPathBox.Text.Trim();
                    try
                    {
                        string str1 = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(str1);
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

                    string tmpStr = outputPathBox.Text;
                    ResetUi();
                    DialogResult res = TopMostMessageBox.Show(str, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        string s2 = StringResources.GetString(27576);

                        DialogResult res1 = TopMostMessageBox.Show(s2, messageBoxTitle);
                    }

                    string logFileName = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(logFileName))
                    {
                        Process.Start(StringResources.GetString(27816), "\"" + logFileName + "\"");
                    }

                    if (Directory.Exists(tmpStr))
                    {
                        Process.Start(StringResources.GetString(27816), "\"" + tmpStr + "\"");
                    }
                } else
                {
                    try
                    {
                        walkStopped = false;
                        restartRequested = true;
                        try
                        {
                            Directory.Delete(outputPathBox.Text);
                        } catch { }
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

        void ConvertFoldersMode5()
        {
            try
            {
                for (int m3 = 0; m3 < srcPstFiles.Count; m3++)
                {
                    try
                    {
                        try
                        {
                            string s2 = StringResources.GetString(27014) + srcPstFiles[m3];
                            AppendLogLine(s2);
                        }
                        catch { }

                        if (stopRequested == true)
                        {
                            break;
                        }

                        string name3 = string.Empty;
                        int length3 = srcPstFiles[m3].ToString().LastIndexOf('\\');
                        if ((length3) != -1)
                        {
                            name3 = srcPstFiles[m3].ToString().Substring(length3 + 1);
                        }

                        string ecDir6 = string.Empty;

                        if (noSubfolderCheckBox.Checked)
                        {
                            ecDir6 = outputPathBox.Text;
                        }
                        else
                        {
                            ecDir6 = outputPathBox.Text + StringResources.GetString(5528) + name3;
                            DirectoryInfo directory = Directory.CreateDirectory(ecDir6);
                        }
                   
                        //Open the source file
                        PersonalStorage personalStorage = null;
                        personalStorage = PersonalStorage.FromFile(srcPstFiles[m3].ToString());
                        try
                        {
                            ReadFolderStructure(5, personalStorage.RootFolder, personalStorage, null,
                                ecDir6, srcPstFiles[m3].ToString(), String.Empty,
                                 null, null, null, null);
                        }
                        finally
                        {
                            personalStorage.Dispose();
                        }

                        if (walkStopped == true)
                        {
                            break;
                        }
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }
                }

                if (walkStopped == false)
                {
                    string str = stopRequested ? StringResources.GetString(27222) : StringResources.GetString(27261);
                    str += StringResources.GetString(27330) + outputPathBox.Text.Trim();
                    try
                    {
                        string str1 = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(str1);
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

                    string tmpStr = outputPathBox.Text;
                    ResetUi();
                    DialogResult res = TopMostMessageBox.Show(str, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        string s2 = StringResources.GetString(27576);

                        DialogResult res1 = TopMostMessageBox.Show(s2, messageBoxTitle);
                    }

                    string logFileName = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(logFileName))
                    {
                        Process.Start(StringResources.GetString(27816), "\"" + logFileName + "\"");
                    }

                    if (Directory.Exists(tmpStr))
                    {
                        Process.Start(StringResources.GetString(27816), "\"" + tmpStr + "\"");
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

        private void ConvertFoldersMode6()
        {
            try
            {
                for (int m3 = 0; m3 < srcPstFiles.Count; m3++)
                {
                    try
                    {
                        try
                        {
                            string s2 = StringResources.GetString(27014) + srcPstFiles[m3];
                            AppendLogLine(s2);
                        }
                        catch { }

                        if (stopRequested == true)
                        {
                            break;
                        }

                        string name3 = string.Empty;

                        int length3 = srcPstFiles[m3].ToString().LastIndexOf('\\');

                        if ((length3) != -1)
                        {
                            name3 = srcPstFiles[m3].ToString().Substring(length3 + 1);
                        }

                        string ecDir6 = string.Empty;
                        if (noSubfolderCheckBox.Checked)
                        {
                            ecDir6 = outputPathBox.Text;
                        }
                        else
                        {
                            ecDir6 = outputPathBox.Text + StringResources.GetString(5528) + name3;
                            DirectoryInfo directory = Directory.CreateDirectory(ecDir6);
                        }

                        //Open the source file
                        PersonalStorage personalStorage = null;
                        personalStorage = PersonalStorage.FromFile(srcPstFiles[m3].ToString());
                        try
                        {
                            ReadFolderStructure(6, personalStorage.RootFolder, personalStorage, null,
                                 ecDir6, srcPstFiles[m3].ToString(), String.Empty,
                                  null, null, null, null);
                        }
                        finally
                        {
                            personalStorage.Dispose();
                        }
                        if (walkStopped == true)
                        {
                            break;
                        }
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }
                }

                if (walkStopped == false)
                {
                    string str = stopRequested ? StringResources.GetString(27222) : StringResources.GetString(27261);
                    str += StringResources.GetString(27330) + outputPathBox.Text.Trim();
                    try
                    {
                        string str1 = StringResources.GetString(27397) + outputPathBox.Text.Trim();
                        AppendLogLine(str1);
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

                    string tmpStr = outputPathBox.Text;
                    ResetUi();
                    DialogResult res = TopMostMessageBox.Show(str, messageBoxTitle);
                    if (itemsSkipped)
                    {
                        string s2 = StringResources.GetString(27576);

                        DialogResult res1 = TopMostMessageBox.Show(s2, messageBoxTitle);
                    }

                    string logFileName = reportFolderPath + StringResources.GetString(3479);
                    if (File.Exists(logFileName))
                    {
                        Process.Start(StringResources.GetString(27816), "\"" + logFileName + "\"");
                    }

                    if (Directory.Exists(tmpStr))
                    {
                        Process.Start(StringResources.GetString(27816), "\"" + tmpStr + "\"");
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
                MessageBox.Show(e.Message);
            }
        }
    }
}
