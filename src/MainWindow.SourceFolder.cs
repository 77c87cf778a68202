/*
 * Lets the user pick a source directory with a folder picker, keeping the chosen path in the text
 * box and the source-directory field after first clearing the collected folder list. In the mail
 * folder tree, each node's check state is copied to its children. Setting a child's Checked raises
 * AfterCheck again, so the change spreads through the whole subtree. Root nodes get HideCheckBox
 * on each draw. Three link handlers open strings from the resources through the shell.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using FolderSelect;

namespace WelneLix
{
    public partial class MainWindow : Form
    {
        private void OnFirstLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        private void OnSecondLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }
        private void OnThirdLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }
        /// <summary>
        /// folders is cleared before the dialog opens, so a cancelled pick still leaves the list
        /// empty. The path is stored only when ShowDialog returns true; the dialog is owned by this
        /// form's window handle.
        /// </summary>
        private void BrowseSourceFolder(object sender, EventArgs e)
        {
            try
            {
                folders.Clear();
                var dialog = new FolderSelectDialog();
                if (dialog.ShowDialog(Handle))
                {
                    pathTextBox.Text = dialog.FileName;
                    // Marks the text box as matching strSourceDirectory, which gets the same
                    // chosen path on the next line.
                    filesPicked = false;
                    strSourceDirectory = dialog.FileName;

                }
            }
            catch
            {
                // An exception from clearing or from the dialog hides the options group and does
                // not propagate. The text box and source directory keep their earlier values.
                scanGroupBox.Visible = false;
            }
           
        }

        private void OnNoOpEvent01(object sender, EventArgs e)
        {
         

        }

        private void OnTreeNodeAfterCheck(object sender, TreeViewEventArgs e)
        {
            // Runs on every check change, whether the node was checked or unchecked.
            e.Node.ExpandAll();   // ExpandAll  expands all children 
            // A leaf node has nothing to pass on, so only nodes with children go further.
            if (e.Node.Nodes.Count != 0)   //Determine whether the current node has child nodes
            {
                if (e.Node.Checked == true)   //Determine the check state of the current node
                {
                    SyncChildNodeChecks(e.Node); // If the current node is checked, call the SyncChildNodeChecks method 
                } 
               
                else 
                {
                    // Both branches copy the parent's state to its children; here that state is
                    // unchecked. Example: unchecking Inbox sets Inbox/Work to false, and Work's
                    // own AfterCheck then clears Inbox/Work/2020.
                    SyncChildNodeChecksAll(e.Node);  // If the current node is not checked, call the SyncChildNodeChecksAll method
                }

            }
        }

        private void OnDrawTreeNode(object sender, DrawTreeNodeEventArgs e)
        {
            
            // Level 0 is a root node. DrawNode fires only when the tree's DrawMode is not Normal.
            if (e.Node.Level == 0)
                TreeViewExtensions.HideCheckBox(e.Node);
            // Lets the TreeView paint the node itself after the check-box call.
            e.DrawDefault = true;
        }

        private void SyncChildNodeChecks(TreeNode t) // Method to check child nodes
        {
            foreach (TreeNode tn in t.Nodes)
            {
                // Assigning Checked raises AfterCheck for tn. That re-enters OnTreeNodeAfterCheck
                // and carries the state one level further down.
                tn.Checked = t.Checked;
            }
        }

        private void SyncChildNodeChecksAll(TreeNode t)  //Methods for unchecking child nodes
        {
            foreach (TreeNode tn in t.Nodes)
            {
                tn.Checked = t.Checked;
            }
        }

        private void OnNoOpEvent02(object sender, EventArgs e)
        {

        }
        private void OnNoOpEvent03(object sender, EventArgs e)
        {

        }

        private void OnNoOpEvent04(object sender, EventArgs e)
        {

        }

        private void OnNoOpEvent05(object sender, EventArgs e)
        {

        }

        private void OnNoOpEvent06(object sender, EventArgs e)
        {

        }

        private void OnNoOpEvent07(object sender, EventArgs e)
        {

        }

        private void OnNoOpPaint01(object sender, PaintEventArgs e)
        {
        }
        private void OnNoOpEvent08(object sender, EventArgs e)
        {

        }

        private void OnNoOpEvent09(object sender, EventArgs e)
        {

        }

        private void OnNoOpPaint02(object sender, PaintEventArgs e)
        {

        }

        private void OnNoOpEvent10(object sender, EventArgs e)
        {

        }

        private void OnNoOpPaint03(object sender, PaintEventArgs e)
        {

        }

        private void OnNoOpPaint04(object sender, PaintEventArgs e)
        {

        }
        private void OnNoOpPaint05(object sender, PaintEventArgs e)
        {

        }

        private void OnNoOpEvent11(object sender, EventArgs e)
        {

        }

        private void OnNoOpPaint06(object sender, PaintEventArgs e)
        {

        }

        private void OnNoOpCancel01(object sender, CancelEventArgs e)
        {

        }

        private void OnNoOpEvent12(object sender, EventArgs e)
        {

        }

        private void OnNoOpEvent13(object sender, EventArgs e)
        {

        }

        private void OnNoOpEvent14(object sender, EventArgs e)
        {

        }

        private void OnNoOpEvent15(object sender, EventArgs e)
        {

        }

        private void OnNoOpEvent16(object sender, EventArgs e)
        {

        }

        private void OnNoOpPaint07(object sender, PaintEventArgs e)
        {

        }

        private void OnNoOpEvent17(object sender, EventArgs e)
        {

        }

        private void OnNoOpEvent18(object sender, EventArgs e)
        {

        }

        private void OnNoOpEvent19(object sender, EventArgs e)
        {

        }

        private void OnNoOpEvent20(object sender, EventArgs e)
        {

        }

        private void OnNoOpEvent21(object sender, EventArgs e)
        {

        }

        private void OnNoOpEvent22(object sender, EventArgs e)
        {

        }

        private void OnNoOpEvent23(object sender, EventArgs e)
        {

        }

        private void OpenFirstLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // On .NET Framework, ProcessStartInfo uses the shell by default, so the resource
            // string opens with its associated handler, such as the default browser for a web
            // address.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Resources.StringResources.GetString(16427)));


        }

        private void OpenSecondLink(object sender, LinkLabelLinkClickedEventArgs e)
        {

            // Same shell launch as OpenFirstLink, with a different resource entry.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Resources.StringResources.GetString(17776)));

        }

        private void OpenThirdLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Same launch with a third resource entry. Nothing here catches a failed launch.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Resources.StringResources.GetString(5926)));
          
        }

        private void OnNoOpEvent24(object sender, EventArgs e)
        {
            
        }
    }
}
