using System;
using System.IO;
using System.Windows.Forms;
using Resources;

namespace WelneLix
{
    public partial class MainWindow : Form
    {
        #region Wizard Steps
        private void ShowWizardStep(object sender, EventArgs e)
        {
            actionButton.Text = StringResources.GetString(2742);

            //Reset the server and output controls
            hostLabel.Visible = false;
            HostTextBox.Visible = false;
            portLabel.Visible = false;
            PortTextBox.Visible = false;
            perMailboxNoteLabel.Visible = false;
            perMailboxCheckBox.Visible = false;
            outputPathBox.Text = "";
            browseButton.Enabled = true;

            SetMatchFieldCheckBoxes(false);
            useSourceFolderCheckBox.Checked = false;

            noTargetFolderCheckBox.Visible = false;
            useChilkatCheckBox.Visible = false;
            useRootUriCheckBox.Visible = false;
            linkedOptionCheckBox.Visible = false;
            helpLinkLabel.Visible = false;
            helpTextLabel.Visible = false;
            helpTextLabel.Text = StringResources.GetString(7264);
            helpLinkLabel.Text = StringResources.GetString(6943);
            optionsTabControl.TabPages.Remove(filterTabPage);

            OutputKind = outputKindComboBox.SelectedIndex;

            string timeStamp;
            string fileName;
            string outputPath;

            if (OutputKind == 4)
            {
                ShowOutputPathFields();
                SetMatchFieldCheckBoxes(true);
                ShowFilterOptions();

                useSourceFolderCheckBox.Visible = false;
                nameFormatComboBox.Enabled = false;
                nameFormatLabel.Visible = false;
                nameFormatComboBox.Visible = false;

                outputPathBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                saveFileDialog.InitialDirectory = outputPathBox.Text;
                infoText = StringResources.GetString(5583);
                saveFileDialog.Filter = StringResources.GetString(17364);

                timeStamp = DateTime.Now.ToString(StringResources.GetString(3508));
                if (defaultFolderName != StringResources.GetString(3156))
                    fileName = defaultFolderName;
                else
                    fileName = defaultFolderName + StringResources.GetString(5487) + timeStamp;

                saveFileDialog.FileName = fileName;
                outputPathBox.Text = outputPathBox.Text + StringResources.GetString(5528) + fileName + StringResources.GetString(17835);

                splitCheckBox.Enabled = true;
                limitSizeCheckBox.Enabled = true;
                mergeOptionCheckBox.Enabled = true;
                noSubfolderCheckBox.Enabled = false;
                return;
            }

            filterCheckBox.Visible = false;
            filterPanel.Visible = false;
            noSubfolderCheckBox.Enabled = true;
            splitCheckBox.Enabled = false;
            limitSizeCheckBox.Enabled = false;
            mergeOptionCheckBox.Enabled = false;

            if (OutputKind >= 29 && OutputKind <= 38)
            {
                switch (OutputKind)
                {
                    case 29:
                        helpLinkLabel.Visible = true;
                        helpTextLabel.Visible = true;
                        userLabel.Text = StringResources.GetString(17844);
                        noTargetFolderCheckBox.Visible = true;
                        ShowFilterOptions();
                        helpTextLabel.Text = StringResources.GetString(17893);
                        helpLinkLabel.Text = StringResources.GetString(18000);
                        break;
                    case 30:
                        userLabel.Text = StringResources.GetString(9321);
                        break;
                    case 31:
                        helpLinkLabel.Visible = true;
                        helpTextLabel.Visible = true;
                        helpTextLabel.Text = StringResources.GetString(18470);
                        helpLinkLabel.Text = StringResources.GetString(18000);
                        userLabel.Text = StringResources.GetString(18577);
                        noTargetFolderCheckBox.Visible = true;
                        ShowFilterOptions();
                        break;
                    case 32:
                    case 33:
                    case 34:
                        filterTabPage.Text = StringResources.GetString(18622);
                        filterGroupBox.Text = StringResources.GetString(18653);
                        if (OutputKind == 32)
                            userLabel.Text = StringResources.GetString(18702);
                        else if (OutputKind == 33)
                            userLabel.Text = StringResources.GetString(18881);
                        else
                            userLabel.Text = StringResources.GetString(18918);
                        noTargetFolderCheckBox.Visible = true;
                        ShowFilterOptions();

                        perMailboxCheckBox.Visible = true;
                        perMailboxNoteLabel.Visible = true;
                        perMailboxNoteLabel.Text = OutputKind == 32
                            ? StringResources.GetString(18747)
                            : StringResources.GetString(7597);
                        if (perMailboxCheckBox.Checked)
                            actionButton.Text = StringResources.GetString(2755);

                        useRootUriCheckBox.Visible = true;
                        linkedOptionCheckBox.Visible = true;
                        useRootUriCheckBox.Checked = true;
                        linkedOptionCheckBox.Checked = false;
                        break;
                    case 35:
                        helpLinkLabel.Visible = true;
                        helpTextLabel.Visible = true;
                        userLabel.Text = StringResources.GetString(18965);
                        noTargetFolderCheckBox.Visible = true;
                        ShowFilterOptions();
                        helpTextLabel.Text = StringResources.GetString(19018);
                        helpLinkLabel.Text = StringResources.GetString(18000);
                        break;
                    case 36:
                        userLabel.Text = StringResources.GetString(19129);
                        noTargetFolderCheckBox.Visible = true;
                        ShowFilterOptions();
                        break;
                    case 37:
                        userLabel.Text = StringResources.GetString(19174);
                        noTargetFolderCheckBox.Visible = true;
                        ShowFilterOptions();
                        break;
                    case 38:
                        userLabel.Text = StringResources.GetString(19211);
                        noTargetFolderCheckBox.Visible = true;
                        ShowFilterOptions();
                        break;
                }

                infoText = StringResources.GetString(5490);
                useSourceFolderCheckBox.Visible = false;
                nameFormatComboBox.Enabled = false;
                nameFormatComboBox.Visible = false;
                nameFormatLabel.Visible = false;

                useChilkatCheckBox.Visible = OutputKind != 30 && OutputKind != 32 && OutputKind != 33 && OutputKind != 34;

                //Login fields instead of the output path
                pathLabel.Visible = false;
                outputPathBox.Visible = false;
                browseButton.Visible = false;
                userLabel.Visible = true;
                UserNameTextBox.Visible = true;
                passwordLabel.Visible = OutputKind != 32;
                PasswordTextBox.Visible = OutputKind != 32;

                timeStamp = DateTime.Now.ToString(StringResources.GetString(3508));
                outputPathBox.Text = timeStamp;
                noSubfolderCheckBox.Enabled = false;
                perMailboxCheckBox.Enabled = false;

                if (OutputKind == 32)
                {
                    perMailboxCheckBox.Enabled = true;
                }
                else if (OutputKind == 33 || OutputKind == 34)
                {
                    hostLabel.Visible = true;
                    hostLabel.Text = StringResources.GetString(19254);
                    HostTextBox.Visible = true;
                    portLabel.Visible = false;
                    PortTextBox.Visible = false;
                    perMailboxCheckBox.Enabled = true;
                }
                else if (OutputKind == 38)
                {
                    hostLabel.Visible = true;
                    hostLabel.Text = StringResources.GetString(19281);
                    portLabel.Visible = true;
                    HostTextBox.Visible = true;
                    PortTextBox.Visible = true;
                }
                else
                {
                    hostLabel.Visible = false;
                    portLabel.Visible = false;
                    HostTextBox.Visible = false;
                    PortTextBox.Visible = false;
                }
            }
            else if (OutputKind == 22)
            {
                ShowOutputPathFields();
                useSourceFolderCheckBox.Visible = false;
                nameFormatComboBox.Enabled = false;
                nameFormatLabel.Visible = false;
                nameFormatComboBox.Visible = false;

                outputPathBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                saveFileDialog.InitialDirectory = outputPathBox.Text;
                infoText = StringResources.GetString(5583);

                timeStamp = DateTime.Now.ToString(StringResources.GetString(3508));
                if (defaultFolderName != StringResources.GetString(3156))
                    fileName = defaultFolderName;
                else
                    fileName = defaultFolderName + StringResources.GetString(5487) + timeStamp;

                saveFileDialog.FileName = fileName;
                saveFileDialog.Filter = StringResources.GetString(19312);
                outputPathBox.Text = outputPathBox.Text + StringResources.GetString(5528) + fileName + StringResources.GetString(19343);
                noSubfolderCheckBox.Enabled = false;
            }
            else
            {
                nameFormatComboBox.Enabled = true;
                nameFormatComboBox.Visible = true;
                nameFormatLabel.Visible = true;
                ShowOutputPathFields();

                if (OutputKind == 20)
                {
                    SetMatchFieldCheckBoxes(true);
                    nameFormatComboBox.Enabled = false;
                    useSourceFolderCheckBox.Visible = false;
                    nameFormatLabel.Visible = false;
                    nameFormatComboBox.Visible = false;

                    timeStamp = DateTime.Now.ToString(StringResources.GetString(3508));
                    outputPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    if (defaultFolderName != StringResources.GetString(3156))
                        outputPath += StringResources.GetString(5528) + defaultFolderName;
                    else
                        outputPath += StringResources.GetString(5528) + defaultFolderName + StringResources.GetString(5487) + timeStamp;

                    outputPathBox.Text = outputPath;
                    infoText = StringResources.GetString(5490);
                }
                else if (OutputKind == 25)
                {
                    noSubfolderCheckBox.Enabled = false;
                    useSourceFolderCheckBox.Visible = false;
                    profileFolderFound = false;
                    nameFormatComboBox.Enabled = false;
                    nameFormatLabel.Visible = false;
                    nameFormatComboBox.Visible = false;

                    string dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    dataFolder += StringResources.GetString(19352);
                    if (!Directory.Exists(dataFolder))
                    {
                        MessageBox.Show(StringResources.GetString(19395), messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }

                    //Read the profile name from the client's settings file
                    string profileName = string.Empty;
                    try
                    {
                        string settingsPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        settingsPath += StringResources.GetString(19535);
                        using (StreamReader reader = new StreamReader(settingsPath))
                        {
                            reader.ReadLine();
                            profileName = reader.ReadLine() ?? string.Empty;
                            profileName = profileName.Replace(StringResources.GetString(19586), "");
                        }
                    }
                    catch
                    {
                    }

                    infoText = StringResources.GetString(5490);
                    DirectoryInfo dataDirectory = new DirectoryInfo(dataFolder);
                    string profilePath = string.Empty;

                    if (Directory.Exists(dataFolder + StringResources.GetString(5528) + profileName) && profileName.Length > 0)
                    {
                        profilePath = dataFolder + StringResources.GetString(5528) + profileName;
                    }
                    else
                    {
                        foreach (DirectoryInfo directory in dataDirectory.EnumerateDirectories())
                        {
                            if (directory.Name.EndsWith(StringResources.GetString(19621)))
                            {
                                profilePath = directory.FullName;
                                break;
                            }
                        }
                    }

                    if (profilePath.Length > 0)
                    {
                        profileFolderFound = true;
                        profilePath += StringResources.GetString(19638);
                        profileFolderPath = profilePath;
                        outputPathBox.Text = profileFolderPath;
                    }
                    else
                    {
                        MessageBox.Show(StringResources.GetString(19677), messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else if (OutputKind == 26)
                {
                    noSubfolderCheckBox.Enabled = false;
                    useSourceFolderCheckBox.Visible = false;
                    profileFolderFound = false;
                    nameFormatComboBox.Enabled = false;
                    nameFormatLabel.Visible = false;
                    nameFormatComboBox.Visible = false;

                    string dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    dataFolder += StringResources.GetString(19821);
                    if (Directory.Exists(dataFolder))
                    {
                        infoText = StringResources.GetString(5490);
                        dataFolder += StringResources.GetString(19638);
                        if (Directory.Exists(dataFolder))
                        {
                            profileFolderFound = true;
                            profileFolderPath = dataFolder;
                            outputPathBox.Text = profileFolderPath;
                        }
                    }
                }
                else
                {
                    bool noFolderSelection = OutputKind == 5 || OutputKind == 12 || OutputKind == 13 || OutputKind == 14
                        || OutputKind == 20 || OutputKind == 23 || OutputKind == 27 || OutputKind == 28;

                    nameFormatComboBox.Enabled = !noFolderSelection;
                    useSourceFolderCheckBox.Visible = !noFolderSelection;
                    nameFormatLabel.Visible = !noFolderSelection;
                    nameFormatComboBox.Visible = !noFolderSelection;

                    if (OutputKind == 24)
                        useSourceFolderCheckBox.Visible = false;

                    if (useSourceFolderCheckBox.Checked)
                    {
                        int lastSlash = strSourceDirectory.LastIndexOf('\\');
                        if (lastSlash != -1)
                            outputPathBox.Text = strSourceDirectory.Substring(0, lastSlash);
                        else
                            outputPathBox.Text = strSourceDirectory;

                        infoText = StringResources.GetString(5490);
                        browseButton.Enabled = false;
                    }
                    else
                    {
                        timeStamp = DateTime.Now.ToString(StringResources.GetString(3508));
                        outputPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                        if (OutputKind == 27)
                        {
                            if (defaultFolderName != StringResources.GetString(3156))
                                outputPath += StringResources.GetString(5528) + defaultFolderName + StringResources.GetString(19830);
                            else
                                outputPath += StringResources.GetString(5528) + defaultFolderName + StringResources.GetString(19839) + timeStamp + StringResources.GetString(19830);
                        }
                        else
                        {
                            if (defaultFolderName != StringResources.GetString(3156))
                                outputPath += StringResources.GetString(5528) + defaultFolderName;
                            else
                                outputPath += StringResources.GetString(5528) + defaultFolderName + StringResources.GetString(5487) + timeStamp;
                        }

                        outputPathBox.Text = outputPath;
                        infoText = StringResources.GetString(5490);
                    }
                }
            }
        }

        private void ShowOutputPathFields()
        {
            pathLabel.Visible = true;
            outputPathBox.Visible = true;
            browseButton.Visible = true;
            userLabel.Visible = false;
            UserNameTextBox.Visible = false;
            passwordLabel.Visible = false;
            PasswordTextBox.Visible = false;
            hostLabel.Visible = false;
            portLabel.Visible = false;
            HostTextBox.Visible = false;
            PortTextBox.Visible = false;
        }

        private void SetMatchFieldCheckBoxes(bool state)
        {
            headerCheckBox.Visible = state;
            senderCheckBox.Visible = state;
            toCheckBox.Visible = state;
            ccCheckBox.Visible = state;
            bccCheckBox.Visible = state;
            bodyCheckBox.Visible = state;
            extraFieldCheckBox1.Visible = state;
            extraFieldCheckBox2.Visible = state;

            headerCheckBox.Checked = state;
            senderCheckBox.Checked = state;
            toCheckBox.Checked = state;
            ccCheckBox.Checked = state;
            bccCheckBox.Checked = state;
            bodyCheckBox.Checked = state;
            extraFieldCheckBox1.Checked = state;
            extraFieldCheckBox2.Checked = state;
        }

        private void ShowFilterOptions()
        {
            filterCheckBox.Visible = true;
            filterPanel.Visible = true;
            filterCheckBox.Enabled = true;
            filterPanel.Enabled = filterCheckBox.Checked;
        }
        #endregion
    }
}
