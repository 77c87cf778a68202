using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Aspose.Email.PersonalInfo;

namespace WelneLix
{
    /// <summary>
    /// Mailbox picker for long mailbox lists: every mailbox is listed with a check box, and the
    /// search box narrows the list to names or addresses that contain its text, while checks made
    /// before a search are kept. OK sets iButtonPressed to 2 and fills strUserName and
    /// strAccountsSelected with the display names and addresses of the checked mailboxes, paired
    /// by index; Cancel sets it to 1 and leaves both lists empty.
    /// </summary>
    public class SearchMails : Form
    {
        public string strMessageBoxCaption;
        public int iOutputKind;
        public int iButtonPressed;
        public List<string> strUserName = new List<string>();
        public List<string> strAccountsSelected = new List<string>();

        private readonly List<string> names = new List<string>();
        private readonly List<string> addresses = new List<string>();
        private readonly List<bool> picked = new List<bool>();
        private readonly TextBox searchBox = new TextBox();
        private readonly ListView mailboxList = new ListView();
        private bool filling;

        public SearchMails(Contact[] mailboxes, int serverKind)
        {
            iOutputKind = serverKind;
            // A mailbox without an address is left out. An address starting with "[EX]" is
            // replaced by the mailbox's second address when it has one, as in the main list.
            foreach (Contact contact in mailboxes)
            {
                try
                {
                    string address = contact.EmailAddresses[0].Address;
                    if (address.StartsWith("[EX]", StringComparison.OrdinalIgnoreCase) && contact.EmailAddresses.Count > 1)
                        address = contact.EmailAddresses[1].Address;
                    names.Add(contact.DisplayName ?? string.Empty);
                    addresses.Add(address);
                    picked.Add(false);
                }
                catch
                {
                }
            }

            Text = "Pick mailboxes";
            ClientSize = new Size(520, 420);
            StartPosition = FormStartPosition.CenterParent;
            Label searchLabel = new Label { Text = "Search:", Location = new Point(12, 15), AutoSize = true };
            searchBox.Location = new Point(70, 12);
            searchBox.Size = new Size(438, 20);
            searchBox.TextChanged += (s, e) => FillList();
            mailboxList.Location = new Point(12, 42);
            mailboxList.Size = new Size(496, 330);
            mailboxList.View = View.Details;
            mailboxList.CheckBoxes = true;
            mailboxList.FullRowSelect = true;
            mailboxList.Columns.Add("Name", 220);
            mailboxList.Columns.Add("Address", 250);
            mailboxList.ItemChecked += (s, e) => { if (!filling) picked[(int)e.Item.Tag] = e.Item.Checked; };
            Button okButton = new Button { Text = "OK", Location = new Point(352, 382), Size = new Size(75, 26) };
            okButton.Click += (s, e) => Finish(2);
            Button cancelButton = new Button { Text = "Cancel", Location = new Point(433, 382), Size = new Size(75, 26) };
            cancelButton.Click += (s, e) => Finish(1);
            Controls.AddRange(new Control[] { searchLabel, searchBox, mailboxList, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
            FillList();
        }

        private void FillList()
        {
            string search = searchBox.Text.Trim();
            filling = true;
            mailboxList.BeginUpdate();
            mailboxList.Items.Clear();
            for (int i = 0; i < names.Count; i++)
            {
                if (search.Length > 0 && names[i].IndexOf(search, StringComparison.OrdinalIgnoreCase) == -1
                    && addresses[i].IndexOf(search, StringComparison.OrdinalIgnoreCase) == -1)
                    continue;
                ListViewItem item = new ListViewItem(new string[] { names[i], addresses[i] });
                item.Tag = i;
                item.Checked = picked[i];
                mailboxList.Items.Add(item);
            }
            mailboxList.EndUpdate();
            filling = false;
        }

        private void Finish(int button)
        {
            iButtonPressed = button;
            strUserName.Clear();
            strAccountsSelected.Clear();
            if (button == 2)
            {
                for (int i = 0; i < names.Count; i++)
                {
                    if (picked[i])
                    {
                        strUserName.Add(names[i]);
                        strAccountsSelected.Add(addresses[i]);
                    }
                }
            }
            Close();
        }
    }
}
