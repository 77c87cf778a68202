/*
 * Fills a folder tree from either a whole source directory or a set of picked data files, and
 * drives the wizard controls around it. FillTree runs on the background worker: it recreates a
 * work directory, adds a machine node and a source node, then opens each picked file with
 * PersonalStorage and hands its root folder to AddStorageFolderNodes, which walks the subfolders
 * recursively and adds nodes. FinishLoading moves itself onto the UI thread to sort, expand and
 * select the tree. The shared flags filesPicked (files picked or directory chosen) and
 * skipPstSearch (stop request) steer the load. ValidateAndStartConversion gathers the grid
 * addresses before it starts the export or mailbox thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MailBee.Mime;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;
using Aspose.Email.Storage;
using Domino;
using Microsoft.Identity.Client;
using Resources;


namespace WelneLix
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs on the worker thread, so every tree change goes through folderTree.Invoke; each
        /// AddTreeNode call is followed at once by reading lastTreeNode to get the node it made, so these
        /// two steps must stay paired and in this order.
        /// </summary>
        public void FillTree()
        {
            // The work directory is workFolderPath with the resource 6020 text appended; an
            // existing one is deleted with its contents and created again, so every load starts
            // with it empty.
            String workDirectory = workFolderPath;
            //Concatenate a string.
            workDirectory = workDirectory + StringResources.GetString(6020);
            // Any failure while creating or deleting the work directory is swallowed and loading
            // goes on.
            try
            {
                //Determine whether the directory exists.
                if (!Directory.Exists(workDirectory))
                {
                    //Create the directory it does not exist.
                    Directory.CreateDirectory(workDirectory);
                }
                else
                {
                    //Delete the directory.
                    Directory.Delete(workDirectory, true);
                    //Again Create the directory.
                    Directory.CreateDirectory(workDirectory);

                }
            }
            catch (System.Exception)
            {
            }
            try
            {
                //Load the source directory when no files were picked.
                if (!filesPicked)
                {
                    // filesPicked is false after UseTextBoxDirectory, so the machine node (image
                    // 21) gets a source directory node (image 0) whose Tag holds the path, and
                    // LoadMailboxTree fills it from the text box path.
                    folderTree.Invoke(new AddTreeNodeHandler(AddTreeNode), null, Environment.MachineName, 21, 21);
                    TreeNode machineNode = lastTreeNode;
                    folderTree.Invoke(new AddTreeNodeHandler(AddTreeNode), machineNode, strSourceDirectory, 0, 0);
                    TreeNode node = lastTreeNode;
                    node.Tag = strSourceDirectory;
                    //Loads a new items to a tree view.
                    LoadMailboxTree(pathTextBox.Text, node);
                    // FinishLoading restores the controls and clears skipPstSearch once the
                    // directory load returns.
                    FinishLoading();
                }
                //Else open one or more files 
                else
                {
                    //Assigned a values to a variables
                    string FilePath = string.Empty;
                    // The files come from the last result of the open dialog in
                    // BrowseSourceFiles; with no files picked nothing is added and FinishLoading
                    // is not called.
                    String[] strFiles = PickedFiles();
                    int flCount = strFiles.Length;
                    if (strFiles.Length > 0)
                    {
                        // The source directory is the text before the last backslash of the first
                        // file, and all picked files are shown under that one node; for
                        // C:\Data\a.pst this gives C:\Data.
                        int LastIndex = strFiles[0].LastIndexOf('\\');
                        if (LastIndex != -1)
                        {
                            strSourceDirectory = strFiles[0].Substring(0, LastIndex);
                            //Add the machine node and the source directory node.
                            folderTree.Invoke(new AddTreeNodeHandler(AddTreeNode), null, Environment.MachineName, 21, 21);
                            TreeNode machineNode = lastTreeNode;
                            folderTree.Invoke(new AddTreeNodeHandler(AddTreeNode), machineNode, strSourceDirectory, 0, 0);
                            TreeNode node = lastTreeNode;
                            node.Tag = strSourceDirectory;
                            //Check for each file and the setting the values to a tree view node.
                            for (int i = 0; i < flCount; i++)
                            {
                                FilePath = strFiles[i];
                                int lastSlash = 0;
                                string fileName = string.Empty;
                                // The node text is the part after the last backslash; a path with
                                // no backslash leaves fileName empty and the node is still added
                                // with empty text.
                                lastSlash = FilePath.LastIndexOf('\\');
                                if (lastSlash != -1)
                                {
                                    //Setting the filename
                                    fileName = FilePath.Substring(lastSlash + 1);
                                }
                                // Only names longer than five characters are checked; if their
                                // last five characters equal resource 41646, Replace removes every
                                // occurrence of that text, not only the trailing one.
                                if (fileName.Length > 5)
                                {
                                    string fileSubExt = fileName.Substring(fileName.Length - 5, 5);
                                    if (fileSubExt == StringResources.GetString(41646))
                                        //Remove the extension
                                        fileName = fileName.Replace(StringResources.GetString(41646), "");
                                }

                                // Each file gets its own node with image 23, and its full path is
                                // kept in Tag.
                                folderTree.Invoke(new AddTreeNodeHandler(AddTreeNode), node, fileName, 23, 23);
                                TreeNode SubNode = lastTreeNode;
                                //Setting the treeview contents in tag property.
                                SubNode.Tag = FilePath;

                                // A failure to open or walk one file is shown with resource 50995
                                // appended, and the loop goes on with the next file.
                                try
                                {
                                    /// Aspose Personal Storage Class
                                    PersonalStorage clsPersonalStorage = PersonalStorage.FromFile(FilePath);
                                    try
                                    {
                                        //directory path setting
                                        if (clsPersonalStorage.RootFolder.DisplayName.Length == 0)
                                            rootFolderName = StringResources.GetString(41782);
                                        else
                                            rootFolderName = clsPersonalStorage.RootFolder.DisplayName;
                                        //Call to sub routine
                                        AddStorageFolderNodes(clsPersonalStorage.RootFolder, clsPersonalStorage, SubNode, 6, FilePath);
                                    }
                                    finally
                                    {
                                        // The storage is disposed only after AddStorageFolderNodes returns,
                                        // because the walk reads folders from it.
                                        clsPersonalStorage.Dispose();
                                    }
                                }
                                catch (System.Exception ex)
                                {

                                    string strError = ex.Message + StringResources.GetString(50995);
                                    MessageBox.Show(strError, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                }

                            }
                        }
                        //Calling an subroutine
                        FinishLoading();
                    }
                }
            }
            catch (System.Exception)
            {

                // Errors outside the per-file handler are caught here and no message is shown.
            }


        }

        /// <summary>
        /// Recursively adds the folders of a personal storage file to the tree view.
        /// </summary>
        public void AddStorageFolderNodes(FolderInfo folderInfo, PersonalStorage pst, TreeNode node, int nodepos, string strCurrentFolder)
        {
            // Each call adds at most one folder node and then recurses into its subfolders with
            // the same nodepos and the path built so far; the walk is depth-first, so a deep tree
            // makes a deep call stack.
            try
            {
                // skipPstSearch is set by a Yes answer in ConfirmRebuild; it is checked on entry
                // and again before each child, so a stop request ends the walk at the next folder.
                if (skipPstSearch == true)
                    return;
                //for testing name check -->Aspose Personal Storage Class Folder property
                Object[] labelParts = { folderInfo.DisplayName, StringResources.GetString(19932), folderInfo.ContentCount, StringResources.GetString(19937) };
                // The node label joins the display name, resource 19932, the content count and
                // resource 19937; an empty display name is replaced by resource 41782 both in the
                // label and in the path name.
                if (folderInfo.DisplayName.Length == 0)
                {
                    //Changing a folder names
                    labelParts[0] = StringResources.GetString(41782);

                }
                string strFolderName = folderInfo.DisplayName;
                if (strFolderName.Length == 0)
                {
                    strFolderName = StringResources.GetString(41782);
                }
                // A folder is left out only when its lowercased name equals one of the listed
                // resource strings and skipJunkFoldersCheckBox is checked; with the box unchecked every
                // folder is added. Only the folder name is lowercased, so a match needs the listed
                // strings to be lowercase.
                if (!((strFolderName.ToLower() == StringResources.GetString(41791) ||
                    strFolderName.ToLower() == StringResources.GetString(41800) ||
                    strFolderName.ToLower() == StringResources.GetString(41829) ||
                    strFolderName.ToLower() == StringResources.GetString(41852) ||
                    strFolderName.ToLower() == StringResources.GetString(41879) ||
                    strFolderName.ToLower() == StringResources.GetString(41910) ||
                    strFolderName.ToLower() == StringResources.GetString(41941) ||
                    strFolderName.ToLower() == StringResources.GetString(41978) ||
                    strFolderName.ToLower() == StringResources.GetString(42025) ||
                    strFolderName.ToLower() == StringResources.GetString(42074) ||
                    strFolderName.ToLower() == StringResources.GetString(42123) ||
                    strFolderName.ToLower() == StringResources.GetString(42204) ||
                    strFolderName.ToLower() == StringResources.GetString(42239) ||
                    strFolderName.ToLower() == StringResources.GetString(42264) ||
                    strFolderName.ToLower() == StringResources.GetString(42279) ||
                    strFolderName.ToLower() == StringResources.GetString(42292) ||
                    strFolderName.ToLower() == StringResources.GetString(42319) ||
                    strFolderName.ToLower() == StringResources.GetString(42342) ||
         strFolderName.ToLower() == StringResources.GetString(42361)) && skipJunkFoldersCheckBox.Checked))
                {
                    //if length is not zero
                    if (strCurrentFolder.Length > 0)
                        strCurrentFolder = strCurrentFolder + '\\';
                    // strCurrentFolder is a backslash-separated path; for a file path F and a
                    // folder named Inbox it becomes F\Inbox, and each child extends it one level.
                    strCurrentFolder += strFolderName;
                    //Calling an function
                    LoadFolderTree(string.Concat(labelParts), node, folderInfo, strCurrentFolder);
                    // The children are hung under the node just added for this folder; when
                    // this folder is left out, they stay under the node passed in.
                    node = lastTreeNode;
                }
                if (!folderInfo.HasSubFolders)
                {
                    // rootFolderName is cleared for a folder with no subfolders and otherwise set
                    // to this folder's name, except that the name equal to resource 49580 also
                    // clears it.
                    rootFolderName = string.Empty;
                }
                else
                {
                    rootFolderName = folderInfo.DisplayName;
                    if (rootFolderName == StringResources.GetString(49580))
                    {
                        //directory path is nothing
                        rootFolderName = string.Empty;
                    }
                    // Each child is looked up again by display name from the parent; if that
                    // lookup throws, the enumerated FolderInfo is used as it is, and an error
                    // inside one child is swallowed so the loop moves on to the next.
                    foreach (FolderInfo childFolderInfo in folderInfo.GetSubFolders())
                    {
                        try
                        {
                            //Identify a boolean variable value is true/false
                            if (skipPstSearch == true)
                                return;
                            try
                            {
                                //Call to GetSubFolder method of Aspose.Email.Storage.Pst.PersonalStorage Class
                                FolderInfo childFolder = folderInfo.GetSubFolder(childFolderInfo.DisplayName);
                                //Calling an subroutine
                                AddStorageFolderNodes(childFolder, pst, node, nodepos, strCurrentFolder);
                            }
                            catch
                            {
                                //Calling an subroutine.
                                AddStorageFolderNodes(childFolderInfo, pst, node, nodepos, strCurrentFolder);
                            }
                        }
                        catch
                        {
                        }
                    }

                }
            }
            catch
            { 
            }
        }
        /// <summary>
        /// Loads a object items to a tree view control.
        /// </summary>
        /// <param name="ParentFolder">Tree node.</param>
        /// <param name="nodes">Object which stores the main and subnode information.</param>
        /// <param name="value">Object items.</param>
        public void AddNode(string ParentFolder, TreeNodeCollection nodes, string value, FolderInfo folderInfo)
        {
            // Adds a node with value as its text and ParentFolder as its key, picks its icon from
            // the first matching rule, and records the folder in folders; an empty value adds
            // nothing and records nothing.
            try
            {
                //a Identifiers for the Class
                FolderInfoClass obj;
                if (value.Length > 0)
                {
                    // The rules run in order and stop at the first hit, so a name containing two
                    // keywords gets the earlier icon; names are lowercased and trimmed first, the
                    // first rule also accepts a ContainerClass that starts with resource 33417,
                    // and the junk rule also accepts a ContainerClass equal to resource 33440. A
                    // name matching no rule gets no ImageIndex of its own.
                    nodes.Add(ParentFolder, value);
                    //Find corresponding Folders with Inbox folder Container Class and Index Value
                    if (value.ToLower().Trim().Contains(StringResources.GetString(32019)) ||
                        folderInfo.ContainerClass.IndexOf(StringResources.GetString(33417), 0) == 0)
                    {
                        //Add icon images on a inbox folder
                        nodes[nodes.Count - 1].ImageIndex = 3;
                    }
                    //Find corresponding Folders with Outbox folder Container Class & Index Value
                    else if (value.ToLower().Trim().Contains(StringResources.GetString(31945)))
                    {
                        //Add icon images on Outbox folder
                        nodes[nodes.Count - 1].ImageIndex = 4;
                    }
                    //Find corresponding Folders with Sent Mail folder Container Class & Index Value
                    else if (value.ToLower().Trim().Contains(StringResources.GetString(31985)))
                    {
                        //Add icon images on a Sent Mail folder
                        nodes[nodes.Count - 1].ImageIndex = 5;
                    }
                    //Find corresponding Folders with Trash folder Container Class & Index Value
                    else if (value.ToLower().Trim().Contains(StringResources.GetString(26809)))
                    {
                        //Add icon images on a Trash folder
                        nodes[nodes.Count - 1].ImageIndex = 8;
                    }
                    //Find corresponding Folders with Junk E-mail folder Container Class & Index Value
                    else if (value.ToLower().Trim().Contains(StringResources.GetString(32036)) ||
                        folderInfo.ContainerClass == StringResources.GetString(33440))
                    {
                        //Add icon images on a Junk E-mail folder
                        nodes[nodes.Count - 1].ImageIndex = 2;
                    }
                    //Find corresponding Folders with Contact icon folder Container Class & Index Value
                    else if (value.ToLower().Trim().Contains(StringResources.GetString(31972)))
                    {
                        //Add icon images on to contact icon
                        nodes[nodes.Count - 1].ImageIndex = 14;
                    }
                    //Find corresponding Folders with Journal icon folder Container Class & Index Value
                    else if (value.ToLower().Trim().Contains(StringResources.GetString(31998)))
                    {
                        //Add icon images on Journal icon
                        nodes[nodes.Count - 1].ImageIndex = 17;
                    }
                    //Find corresponding Folders with Notes icon folder Container Class & Index Value
                    else if (value.ToLower().Trim().Contains(StringResources.GetString(32064)))
                    {
                        //Add icon images on Notes icon
                        nodes[nodes.Count - 1].ImageIndex = 18;
                    }

                    //Find corresponding Folders with Archive icon folder Container Class & Index Value
                    else if (value.ToLower().Trim().Contains(StringResources.GetString(41230)))
                    {
                        //Add icon images on Archive icon
                        nodes[nodes.Count - 1].ImageIndex = 9;
                    }
                    //Find corresponding Folders with Calendar icon folder Container Class & Index Value
                    else if (value.ToLower().Trim().Contains(StringResources.GetString(32092)))
                    {
                        //Add icon images on Calendar icon
                        nodes[nodes.Count - 1].ImageIndex = 13;
                    }
                    else if (value.ToLower().Trim().Contains(StringResources.GetString(51260)))
                    {
                        //Add icon images on Recover icon
                        nodes[nodes.Count - 1].ImageIndex = 6;
                    }
                    //To add a FolderInfoClass class object with node values
                    obj = new FolderInfoClass();
                    obj.FolderName = value;
                    // Parent holds the folder's full path from RetrieveFullPath; an entry is added
                    // on every call, and the list is emptied only in BrowseSourceFiles.
                    obj.Parent = folderInfo.RetrieveFullPath();
                    folders.Add(obj);

                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// invoker method for to enable the buttons and visible false for progress bars
        /// </summary>
        private void FinishLoading()
        {

            try
            {
                // When called from the worker thread it posts itself through Invoke, which waits
                // until the UI thread has run the else branch.
                if (this.folderTree.InvokeRequired)
                {
                    FinishLoadingHandler d = new FinishLoadingHandler(FinishLoading);
                    this.Invoke(d, new object[] { });
                }
                else
                {

                    // Clearing skipPstSearch here means a stop request affects only the current
                    // load. With at least one root node, treeRootPath is the FullPath of the
                    // first root after Sort; with an empty tree it falls back to
                    // strSourceDirectory.
                    skipJunkFoldersCheckBox.Enabled = true;
                    // Hide progress bar
                    scanProgressBar.Visible = false;
                    //Reset the stop flag
                    skipPstSearch = false;
                    // Hide the options group
                    scanGroupBox.Visible = false;
                    //Sort the tree
                    folderTree.Sort();
                    //Checking if the count is greater than zero
                    if (this.folderTree.Nodes.Count > 0)
                    {
                        // Setting the value to a variable
                        treeRootPath = this.folderTree.Nodes[0].FullPath;
                        // Expanding the treeview
                        this.folderTree.ExpandAll();
                        //Node selection method
                        folderTree.SelectedNode = this.folderTree.Nodes[0];
                        // treeview force focus
                        this.folderTree.Focus();

                    }
                    else
                    {
                        //Output Gridview storage
                        treeRootPath = strSourceDirectory;
                        //Expands all the nodes in the Treeview
                        this.folderTree.ExpandAll();
                        //Treeview forforce focus
                        this.folderTree.Focus();

                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Backgroundworker for to run the FillTree subroutine
        /// </summary>
        private void LoadTreeInBackground(object sender, DoWorkEventArgs e)
        {
            // Exceptions from FillTree are swallowed, so the worker ends normally either way.
            try
            {
                //Calling an subroutine
                FillTree();
            }
            catch
            { }
        }

        /// <summary>
        /// The files picked in the open dialog. Mono's dialog gives '/' paths: they become '\'
        /// paths here (a no-op on Windows).
        /// </summary>
        private string[] PickedFiles()
        {
            return Array.ConvertAll(openPstDialog.FileNames, f => f.Replace('/', '\\'));
        }

        /// <summary>
        /// Opening the file dialog box to browse the pst file.
        /// </summary>
        private void BrowseSourceFiles(object sender, EventArgs e)
        {
            // folders is cleared before the dialog opens, even if the user then cancels.
            try
            {
                //Clearing the store foler object
                folders.Clear();
                DialogResult result = openPstDialog.ShowDialog();
                // A result other than Cancel sets filesPicked, so FillTree later loads the picked
                // files instead of the directory; the text box shows the folder of the first file,
                // not the file names.
                if (!(result == DialogResult.Cancel))
                {
                    //Assigned a value to a variable
                    filesPicked = true;
                    String[] strFiles = PickedFiles();
                    int flCount = strFiles.Length;
                    if (flCount > 0)
                    {
                        int LastIndex = strFiles[0].LastIndexOf('\\');
                        if (LastIndex != -1)
                        {
                            string folderPath;
                            //Extracting the selected file
                            folderPath = strFiles[0].Substring(0, LastIndex);
                            //Setting the selected file to text box
                            pathTextBox.Text = folderPath;
                        }

                    }
                }
            }
            catch
            {
                // On any error the options group is hidden.
                scanGroupBox.Visible = false;
            }
        }
        /// <summary>
        /// to Prompt for the file delete to a user
        /// </summary>
        private void ConfirmRebuild(object sender, EventArgs e)
        {
            // A Yes answer sets skipPstSearch, which the recursive walk checks so it can stop
            // early; No clears it.
            string strmessage = StringResources.GetString(3040);
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
            DialogResult result = MessageBox.Show(strmessage, messageBoxTitle, buttons, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
                skipPstSearch = true;
            else
                skipPstSearch = false;
        }
        /// <summary>
        /// Keep the chosen folder-name language
        /// </summary>
        private void OnFolderLanguageChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when no item is selected, and that value is stored as well.
            folderLanguageIndex = cbFolderLanguage.SelectedIndex;
        }
        /// <summary>
        /// To select the filesize to dropdown value
        /// </summary>
        private void TogglePstSizeEnabled(object sender, EventArgs e)
        {
            // The size list is usable only while limitSizeCheckBox is checked; disabling it does
            // not clear it, so splitSizeIndex keeps its last value.
            if (limitSizeCheckBox.Checked)
                cbPstSize.Enabled = true;
            else
                cbPstSize.Enabled = false;
        }
        private void HandlePlaceholderClick(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Open the help link
        /// </summary>
        private void OpenHelpLink(object sender, EventArgs e)
        {
            // Process.Start hands the resource 51267 text to the shell, which opens it with its
            // default handler.
            System.Diagnostics.Process.Start(StringResources.GetString(51267));
        }
        /// <summary>
        /// Undoes UseTextBoxDirectory by enabling the buttons and clearing the path, but leaves
        /// filesPicked as it was.
        /// </summary>
        private void ResetSourceSelection(object sender, EventArgs e)
        {
            //Enable the button
            browseFilesButton.Enabled = true;
            browseFolderButton.Enabled = true;
            //Assign an empty value to textbox
            pathTextBox.Text = string.Empty;
            //Assign an empty value to a variable
            strSourceDirectory = string.Empty;
        }
        /// <summary>
        /// Set the textbox value to variable if user selecting the default folder.
        /// </summary>
        private void UseTextBoxDirectory(object sender, EventArgs e)
        {
            //Disable the button
            browseFilesButton.Enabled = false;
            // The buttons stay disabled until ResetSourceSelection runs, and filesPicked set to
            // false makes FillTree load this directory through LoadMailboxTree.
            browseFolderButton.Enabled = false;
            //Setting the default directory value to the textbox
            pathTextBox.Text = directoryLabel.Text;
            filesPicked = false;
            //Setting the value to a variable
            strSourceDirectory = directoryLabel.Text;

        }
        private void HandleEmptyEvent(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Keep the chosen split size
        /// </summary>
        private void OnPstSizeChanged(object sender, EventArgs e)
        {
            // Stores -1 when nothing is selected.
            splitSizeIndex = cbPstSize.SelectedIndex;
        }
        /// <summary>
        /// Enable the language list with its check box
        /// </summary>
        private void ToggleFolderLanguageEnabled(object sender, EventArgs e)
        {
            // The language list can be used only while ckTranslateFolders is checked; disabling it keeps
            // folderLanguageIndex unchanged.
            if (ckTranslateFolders.Checked)
                cbFolderLanguage.Enabled = true;
            else
                cbFolderLanguage.Enabled = false;
        }
        /// <summary>
        /// Show the row menu for a click in the third column
        /// </summary>
        private void ShowRowContextMenu(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells have RowIndex -1, so only data rows in the column with index 2 open the
            // menu; the row index is kept in Tag so it can be read back when a menu item is used.
            if (e.RowIndex >= 0 && e.ColumnIndex == 2)
            {
                //Remember the clicked row
                rowMenuStrip.Tag = e.RowIndex;
                rowMenuStrip.Show(Cursor.Position);
            }
        }
        /// <summary>
        /// Collect the mailbox addresses from the grid and start the conversion
        /// </summary>
        private void ValidateAndStartConversion(object sender, EventArgs e)
        {
            // allEmpty stays true unless some address differs from resource 6013, so the warning
            // appears only when every readable row holds that value or no row could be read.
            bool allEmpty = true;
            mailboxAddresses.Clear();
            foreach (DataGridViewRow row in mailboxMapGrid.Rows)
            {
                try
                {
                    // A null cell value throws here, and that row is skipped without adding an
                    // address.
                    string address = row.Cells[1].Value.ToString();
                    try
                    {
                        // If resource 19932 occurs, characters 0 through its index are removed
                        // (index 5 removes the first six), then every occurrence of resources
                        // 51346 and 19937 is removed; without it the text is kept whole.
                        int index = address.IndexOf(StringResources.GetString(19932), 0);
                        if (index != -1)
                        {
                            //Strip the surrounding text
                            address = address.Remove(0, index + 1);
                            address = address.Replace(StringResources.GetString(51346), "");
                            address = address.Replace(StringResources.GetString(19937), "");
                        }
                    }
                    catch
                    {
                    }
                    // Every address that was read is kept, including those equal to resource 6013.
                    mailboxAddresses.Add(address);
                    if (address != StringResources.GetString(6013))
                        allEmpty = false;
                }
                catch
                {
                }
            }
            if (allEmpty)
            {
                string strmessage = StringResources.GetString(51349);
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBox.Show(strmessage, messageBoxTitle, buttons, MessageBoxIcon.Warning);
            }
            else
            {
                // The action button is disabled and the first tab is shown before starting;
                // OutputKind 32 starts the export thread, 33 or 34 the mailbox thread, and any
                // other value starts nothing.
                startUploadButton.Enabled = false;
                mainTabs.SelectedIndex = 0;
                if (OutputKind == 32)
                {
                    StartExportThread();
                }
                else if (OutputKind == 33 || OutputKind == 34)
                {
                    StartMailboxThread();
                }
            }
        }
        /// <summary>
        /// Reset the controls of the form to their start state
        /// </summary>
        private void ResetFormLayout(object sender, EventArgs e)
        {
            // Hides the progress, folder and output controls and shows the user name field.
            mainTabs.SelectedIndex = 0;
            //Hide the progress
            progressBar.Visible = false;
            progressLabel.Visible = false;
            progressLabel.Text = "";
            infoText = StringResources.GetString(5490);
            nameFormatComboBox.Enabled = false;
            nameFormatComboBox.Visible = false;
            nameFormatLabel.Visible = false;
            pathLabel.Visible = false;
            outputPathBox.Visible = false;
            browseButton.Visible = false;
            //Show the login fields
            userLabel.Visible = true;
            UserNameTextBox.Visible = true;
            // With OutputKind 32 the password fields are hidden, while the lines below still
            // enable them; any other value shows them.
            if (OutputKind == 32)
            {
                passwordLabel.Visible = false;
                PasswordTextBox.Visible = false;
            }
            else
            {
                passwordLabel.Visible = true;
                PasswordTextBox.Visible = true;
            }
            UserNameTextBox.Enabled = true;
            PasswordTextBox.Enabled = true;
            HostTextBox.Enabled = true;
            PortTextBox.Enabled = true;
            // The action button text goes back to resource 2755.
            actionButton.Text = StringResources.GetString(2755);
        }

    }
}
