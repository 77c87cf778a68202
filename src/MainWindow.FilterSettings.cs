/*
 * Event handlers behind the wizard's tab, filter and option controls. SaveSettingsToFile joins the
 * filter checkboxes and their text fields into one separator-delimited string, Base64-encodes it
 * and writes it to disk. LoadSettingsFromFile reverses each of those steps and reads the fields
 * back in the same order, so the two methods must change together. Several handlers keep pairs of
 * checkboxes consistent or hide groups of controls. OutputKind chooses both the action button's
 * caption and which help page opens, and the scan handler clears earlier results before handing
 * work to the background worker.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Resources;

namespace WelneLix
{
    public partial class MainWindow : Form
    {
        #region Tab_Control

        /// <summary>
        /// Acts only when the selected tab's caption, trimmed of surrounding spaces, matches
        /// resource 2713; any other tab leaves the action button caption unchanged.
        /// </summary>
        private void ValidateSelections(object sender, EventArgs e)
        {
            string selectedTabTitle = mainTabs.SelectedTab.Text.Trim();
            if (selectedTabTitle == StringResources.GetString(2713))
            {
                // With both the filter and keyword boxes checked, defaults are reinitialized
                // before the caption is chosen.
                if (filterCheckBox.Checked && keywordCheckBox.Checked)
                {
                    InitializeDefaults();
                }

                // A caption already equal to resource 3031 is left alone. Otherwise the caption
                // falls back to 2742 and becomes 2755 only when OutputKind is 32, 33 or 34 and
                // per-mailbox output is checked; OutputKind 33 with the box unchecked keeps 2742.
                if (actionButton.Text != StringResources.GetString(3031))
                {
                    actionButton.Text = StringResources.GetString(2742);
                    if (OutputKind == 32 || OutputKind == 33 || OutputKind == 34)
                    {
                        if (perMailboxCheckBox.Checked)
                        {
                            actionButton.Text = StringResources.GetString(2755);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records the combo's selected position in the folderLanguageIndex field, where other handlers can
        /// read it; a ComboBox reports -1 when nothing is selected.
        /// </summary>
        private void StoreSelectedIndex(object sender, EventArgs e)
        {
            folderLanguageIndex = cbFolderLanguage.SelectedIndex;
        }

        /// <summary>
        /// Makes the same per-mailbox caption choice as ValidateSelections but without the
        /// OutputKind test, and its fallback caption is 2698 rather than 2742.
        /// </summary>
        private void UpdateActionCaption(object sender, EventArgs e)
        {
            if (perMailboxCheckBox.Checked)
                actionButton.Text = StringResources.GetString(2755);
            else
                actionButton.Text = StringResources.GetString(2698);
        }

        #endregion

        #region Filter settings

        /// <summary>
        /// Reads a file written by SaveSettingsToFile. The bytes are taken as UTF-8 text holding
        /// Base64, decoded, and decoded again as UTF-8 to get the separator-delimited field list.
        /// </summary>
        private void LoadSettingsFromFile(object sender, EventArgs e)
        {
            DialogResult result = openSettingsDialog.ShowDialog();
            // Cancel returns before any control is touched.
            if (result == DialogResult.Cancel)
            {
                return;
            }

            try
            {
                string fileName = openSettingsDialog.FileName;
                byte[] fileBytes = File.ReadAllBytes(fileName);
                string encodedContent = Encoding.UTF8.GetString(fileBytes);
                byte[] decodedBytes = Convert.FromBase64String(encodedContent);
                string content = Encoding.UTF8.GetString(decodedBytes);

                // The header marker may appear anywhere in the text; a file without it is rejected
                // before any control changes.
                if (content.IndexOf(StringResources.GetString(51643), 0) == -1)
                {
                    MessageBox.Show(StringResources.GetString(51672), messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                // Resource 41734 as a whole is the separator, and empty entries (an empty text
                // field) are kept so that every later field stays at its index.
                string[] fields = content.Split(new[] { StringResources.GetString(41734) }, StringSplitOptions.None);
                // Field 0 is the header marker, so reading starts at 1. Each filter contributes a
                // flag and, only when that flag equals 51727, its values. For example, date off
                // and sender on with text a gives header, off, on, a, off, …, so the recipient
                // flag is read at index 4.
                int index = 1;

                // The date filter is the only one with two values, from and then to, each parsed
                // with Convert.ToDateTime.
                if (fields[index++] == StringResources.GetString(51727))
                {
                    dateCheckBox.Checked = true;
                    DateTime dateFrom = Convert.ToDateTime(fields[index++]);
                    DateTime dateTo = Convert.ToDateTime(fields[index++]);
                    dateFromPicker.Value = dateFrom;
                    dateToPicker.Value = dateTo;
                }
                else
                {
                    dateCheckBox.Checked = false;
                }

                if (fields[index++] == StringResources.GetString(51727))
                {
                    senderFilterCheckBox.Checked = true;
                    senderTextBox.Text = fields[index++];
                }
                else
                {
                    senderFilterCheckBox.Checked = false;
                }

                if (fields[index++] == StringResources.GetString(51727))
                {
                    recipientCheckBox.Checked = true;
                    recipientTextBox.Text = fields[index++];
                }
                else
                {
                    recipientCheckBox.Checked = false;
                }

                if (fields[index++] == StringResources.GetString(51727))
                {
                    subjectCheckBox.Checked = true;
                    subjectTextBox.Text = fields[index++];
                }
                else
                {
                    subjectCheckBox.Checked = false;
                }

                if (fields[index++] == StringResources.GetString(51727))
                {
                    keywordCheckBox.Checked = true;
                    keywordTextBox.Text = fields[index++];
                }
                else
                {
                    keywordCheckBox.Checked = false;
                }

                // The five option flags follow with no values; any flag other than 51727 unchecks
                // its box.
                filterOptionCheckBox.Checked = fields[index++] == StringResources.GetString(51727);
                extraOptionCheckBox1.Checked = fields[index++] == StringResources.GetString(51727);
                extraOptionCheckBox2.Checked = fields[index++] == StringResources.GetString(51727);
                extraOptionCheckBox3.Checked = fields[index++] == StringResources.GetString(51727);
                finalOptionCheckBox.Checked = fields[index++] == StringResources.GetString(51727);

                MessageBox.Show(StringResources.GetString(51736), messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch
            {
                // Too few fields (IndexOutOfRangeException), invalid Base64 and an unparsable date
                // all end here with the same message as a missing header. Controls already set
                // before the failure keep their new values.
                MessageBox.Show(StringResources.GetString(51672), messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Builds the layout that LoadSettingsFromFile reads, in the same order. It starts with the
        /// header. Each of the date, sender, recipient, subject and keyword filters then adds a
        /// flag (51727 when checked, 51858 when not) plus its values when checked. Five option
        /// flags come last, and every field is followed by the separator.
        /// </summary>
        private void SaveSettingsToFile(object sender, EventArgs e)
        {
            try
            {
                // The suggested file name is the current time formatted with pattern 3508,
                // followed by suffix 51829.
                string defaultFileName = DateTime.Now.ToString(StringResources.GetString(3508));
                defaultFileName += StringResources.GetString(51829);
                saveSettingsDialog.FileName = defaultFileName;

                // Any result other than OK ends the method before content is built.
                if (saveSettingsDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                string fileName = saveSettingsDialog.FileName;
                string content = StringResources.GetString(51643);
                content += StringResources.GetString(41734);

                try
                {
                    if (dateCheckBox.Checked)
                    {
                        content += StringResources.GetString(51727) + StringResources.GetString(41734);
                        DateTime dateFrom = dateFromPicker.Value;
                        DateTime dateTo = dateToPicker.Value;
                        // Dates use DateTime.ToString(), the current culture's general format,
                        // which Convert.ToDateTime parses back on load.
                        content += dateFrom.ToString() + StringResources.GetString(41734);
                        content += dateTo.ToString() + StringResources.GetString(41734);
                    }
                    else
                    {
                        content += StringResources.GetString(51858) + StringResources.GetString(41734);
                    }
                }
                catch { }

                try
                {
                    if (senderFilterCheckBox.Checked)
                    {
                        content += StringResources.GetString(51727) + StringResources.GetString(41734);
                        content += senderTextBox.Text + StringResources.GetString(41734);
                    }
                    else
                    {
                        content += StringResources.GetString(51858) + StringResources.GetString(41734);
                    }
                }
                catch { }

                try
                {
                    if (recipientCheckBox.Checked)
                    {
                        content += StringResources.GetString(51727) + StringResources.GetString(41734);
                        content += recipientTextBox.Text + StringResources.GetString(41734);
                    }
                    else
                    {
                        content += StringResources.GetString(51858) + StringResources.GetString(41734);
                    }
                }
                catch { }

                try
                {
                    if (subjectCheckBox.Checked)
                    {
                        content += StringResources.GetString(51727) + StringResources.GetString(41734);
                        content += subjectTextBox.Text + StringResources.GetString(41734);
                    }
                    else
                    {
                        content += StringResources.GetString(51858) + StringResources.GetString(41734);
                    }
                }
                catch { }

                try
                {
                    if (keywordCheckBox.Checked)
                    {
                        content += StringResources.GetString(51727) + StringResources.GetString(41734);
                        content += keywordTextBox.Text + StringResources.GetString(41734);
                    }
                    else
                    {
                        content += StringResources.GetString(51858) + StringResources.GetString(41734);
                    }
                }
                catch { }

                // This order must match the five option reads at the end of LoadSettingsFromFile.
                CheckBox[] optionCheckBoxes = { filterOptionCheckBox, extraOptionCheckBox1, extraOptionCheckBox2, extraOptionCheckBox3, finalOptionCheckBox };
                foreach (CheckBox optionCheckBox in optionCheckBoxes)
                {
                    try
                    {
                        content += optionCheckBox.Checked ? StringResources.GetString(51727) : StringResources.GetString(51858);
                        content += StringResources.GetString(41734);
                    }
                    catch { }
                }

                try
                {
                    // The text is encoded as UTF-8, then as Base64, and the Base64 string is
                    // written as UTF-8 bytes, exactly reversing the load steps.
                    byte[] contentBytes = Encoding.UTF8.GetBytes(content);
                    string encodedContent = Convert.ToBase64String(contentBytes);
                    File.WriteAllBytes(fileName, Encoding.UTF8.GetBytes(encodedContent));
                }
                catch (Exception ex) { MessageBox.Show(ex.Message); return; }

                MessageBox.Show(StringResources.GetString(51869), messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch { }
        }

        /// <summary>
        /// Shows or hides the filter controls together with the main filter checkbox. Only
        /// visibility changes, so checked states and typed text stay as they are.
        /// </summary>
        private void SetOptionsVisibility(object sender, EventArgs e)
        {
            bool visible = filterCheckBox.Checked;
            filterHeader.Visible = visible;
            dateCheckBox.Visible = visible;
            senderFilterCheckBox.Visible = visible;
            subjectCheckBox.Visible = visible;
            recipientCheckBox.Visible = visible;
            keywordCheckBox.Visible = visible;
            filterOptionCheckBox.Visible = visible;
            dateFromPicker.Visible = visible;
            dateToPicker.Visible = visible;
            dateRangeLabel.Visible = visible;
            senderTextBox.Visible = visible;
            recipientTextBox.Visible = visible;
            subjectTextBox.Visible = visible;
            keywordTextBox.Visible = visible;
        }

        /// <summary>
        /// Calls InitializeDefaults, the same call ValidateSelections makes when filter and keyword
        /// are both checked.
        /// </summary>
        private void RevalidateInput(object sender, EventArgs e)
        {
            InitializeDefaults();
        }

        /// <summary>
        /// Checking use-root clears the linked option. If use-root is unchecked while the linked
        /// option is also unchecked, use-root is checked again and create-folders is shown, so the
        /// pair never ends with both off.
        /// </summary>
        private void ToggleLinkedOption(object sender, EventArgs e)
        {
            if (useRootUriCheckBox.Checked)
            {
                linkedOptionCheckBox.Checked = false;
            }
            else if (!linkedOptionCheckBox.Checked)
            {
                useRootUriCheckBox.Checked = true;
                noTargetFolderCheckBox.Visible = true;
            }
        }

        /// <summary>
        /// Mirrors ToggleLinkedOption. Checking the linked option clears use-root and both hides
        /// and unchecks create-folders, so a hidden create-folders box is never left checked.
        /// Unchecking it restores use-root and shows create-folders.
        /// </summary>
        private void ToggleLinkedPanel(object sender, EventArgs e)
        {
            if (linkedOptionCheckBox.Checked)
            {
                useRootUriCheckBox.Checked = false;
                noTargetFolderCheckBox.Visible = false;
                noTargetFolderCheckBox.Checked = false;
            }
            else
            {
                useRootUriCheckBox.Checked = true;
                noTargetFolderCheckBox.Visible = true;
            }
        }

        /// <summary>
        /// Copies the header checkbox state onto all seven field checkboxes, overwriting any
        /// individual choices.
        /// </summary>
        private void SetAllOptionsChecked(object sender, EventArgs e)
        {
            bool isChecked = headerCheckBox.Checked;
            senderCheckBox.Checked = isChecked;
            toCheckBox.Checked = isChecked;
            ccCheckBox.Checked = isChecked;
            bccCheckBox.Checked = isChecked;
            bodyCheckBox.Checked = isChecked;
            extraFieldCheckBox1.Checked = isChecked;
            extraFieldCheckBox2.Checked = isChecked;
        }

        /// <summary>
        /// Hiding the three extra options also unchecks them, so SaveSettingsToFile, which writes
        /// their checked state, records them as off.
        /// </summary>
        private void SetExtraOptionsVisibility(object sender, EventArgs e)
        {
            if (extraOptionsCheckBox.Checked)
            {
                extraOptionCheckBox1.Visible = true;
                extraOptionCheckBox2.Visible = true;
                extraOptionCheckBox3.Visible = true;
            }
            else
            {
                extraOptionCheckBox1.Visible = false;
                extraOptionCheckBox2.Visible = false;
                extraOptionCheckBox3.Visible = false;
                extraOptionCheckBox1.Checked = false;
                extraOptionCheckBox2.Checked = false;
                extraOptionCheckBox3.Checked = false;
            }
        }

        #endregion

        #region Links

        /// <summary>
        /// Chooses the help page by OutputKind: 31 opens 26304, 29 or 35 open 25699, and anything
        /// else opens 51962. With the .NET Framework default UseShellExecute, Process.Start passes
        /// the string to the shell, which opens it with its registered handler.
        /// </summary>
        private void OpenServerHelpLink(object sender, EventArgs e)
        {
            if (OutputKind == 31)
            {
                Process.Start(new ProcessStartInfo(StringResources.GetString(26304)));
            }
            else if (OutputKind == 29 || OutputKind == 35)
            {
                Process.Start(new ProcessStartInfo(StringResources.GetString(25699)));
            }
            else
            {
                Process.Start(new ProcessStartInfo(StringResources.GetString(51962)));
            }
        }

        /// <summary>
        /// OpenWebsite and OpenWebsiteOnClick open the same resource, 52047, through the shell.
        /// </summary>
        private void OpenWebsite(object sender, EventArgs e)
        {
            Process.Start(new ProcessStartInfo(StringResources.GetString(52047)));
        }

        private void OpenWebsiteOnClick(object sender, EventArgs e)
        {
            Process.Start(new ProcessStartInfo(StringResources.GetString(52047)));
        }

        #endregion

        #region Scan

        /// <summary>
        /// Resets skipPstSearch and clears the root node's children, the tree and the mailbox names
        /// before the worker starts, so the new scan begins from empty state.
        /// </summary>
        private void ResetTreeAndStartScan(object sender, EventArgs e)
        {
            skipPstSearch = false;
            // rootNode and folderTree are null-checked because either may not exist yet.
            if (rootNode != null) rootNode.Nodes.Clear();
            if (folderTree != null) folderTree.Nodes.Clear();
            mailboxNames.Clear();
            scanGroupBox.Visible = true;
            scanIndicator.Visible = true;
            // Disabling the button stops a second click from calling RunWorkerAsync while the
            // worker is busy, which BackgroundWorker rejects with InvalidOperationException.
            scanButton.Enabled = false;
            scanWorker.RunWorkerAsync();
        }

        #endregion

        #region Unused handlers

        private void OnSpacerClick(object sender, EventArgs e)
        {
        }

        private void OnHeaderClick(object sender, EventArgs e)
        {
        }

        private void OnFooterClick(object sender, EventArgs e)
        {
        }

        private void OnNotesChanged(object sender, EventArgs e)
        {
        }

        private void OnFormShown(object sender, EventArgs e)
        {
        }

        private void OnSourceChanged(object sender, EventArgs e)
        {
        }

        private void OnTargetChanged(object sender, EventArgs e)
        {
        }

        private void OnSplitterMoved(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
