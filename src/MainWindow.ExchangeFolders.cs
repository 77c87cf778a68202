/*
 * Finds or creates the Exchange folder that one PST folder's items are written to, and hands it
 * back through the ref parameter targetFolder. When an MSAL application is set, it first rebuilds
 * the shared EWS Client with a force-refreshed OAuth token. It then reads mailboxInfo and, if
 * asked, impersonates another mailbox. Next it takes a relative path from folderPath and follows
 * one of two routes: map the folder onto a well-known mailbox folder (or a subfolder under one, or
 * under the root), or build a path below currentTargetPath. The fields Client, EWSCred and
 * mailboxInfo are replaced on each call, and most failures are shown in a message box instead of
 * being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Identity.Client;
using Resources;

namespace WelneLix
{
    public partial class MainWindow
    {
        /// <summary>
        /// targetFolder is ref, so the caller keeps its own value if a failure happens before any
        /// assignment. FolderExists and GetFolderInfo overwrite it as soon as they are reached.
        /// exportKind 11 and 24 are the only kinds for which the per-mailbox and no-target-folder
        /// options take effect. folderName may be changed in place when translation is on.
        /// </summary>
        private void EnsureExchangeFolders(int exportKind, string mailboxAddress, ref Aspose.Email.Clients.Exchange.ExchangeFolderInfo targetFolder, string folderPath, Aspose.Email.Storage.Pst.FolderInfo sourceFolder, string folderName, bool option1, bool option2, bool option3, bool option4, bool option5, bool option6)
        {
            try
            {
                // Only a sign-in (Office 365) has a token to refresh; the password logins keep
                // their Client.
                if (EWSClientApplication != null)
                {
                    // The previous client is disposed before a new one replaces it. Any exception
                    // from Dispose is swallowed so that the reconnect still goes ahead.
                    try
                    {
                        (Client as IDisposable).Dispose();
                    }
                    catch { }
                    // The one scope requested for the silent token comes from the string
                    // resources.
                    string[] scopes = new string[] { StringResources.GetString(41112) };
                    // .Result blocks until MSAL returns the cached accounts. Only the first
                    // account, or null if there is none, is passed on. A failure here or in the
                    // token call surfaces, wrapped by the blocking wait, in the outermost catch.
                    IEnumerable<IAccount> accounts = EWSClientApplication.GetAccountsAsync().Result;
                    // WithForceRefresh(true) skips the token cache, so every call gets a newly
                    // issued access token even when the cached one has not expired yet.
                    AuthenticationResult authResult = EWSClientApplication.AcquireTokenSilent(scopes, accounts.FirstOrDefault()).WithForceRefresh(true).ExecuteAsync().Result;
                    string accessToken = authResult.AccessToken;
                    // The client is rebuilt from this OAuth credential and the chosen EWS
                    // endpoint.
                    this.EWSCred = new Aspose.Email.Clients.OAuthNetworkCredential(accessToken);
                    if (this.EWSCred != null)
                    {
                        Client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient(this.selectedEWSEnd, this.EWSCred);
                    }
                    else
                        Client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient(this.selectedEWSEnd, this.UserNameTextBox.Text, this.PasswordTextBox.Text);
                }
                // All paths below are built for this separator mode. The typed CreateFolder calls
                // switch it off just for their own call and then restore it. Because the flag is
                // set here on every call, it starts each folder in the same state even if an
                // earlier typed create threw before restoring it.
                Client.UseSlashAsFolderSeparator = true;
                // Reads the signed-in user's mailbox. Its well-known folder URIs (Inbox, Calendar,
                // RootUri and the rest) are the parents used for every lookup and create below.
                mailboxInfo = Client.GetMailboxInfo(this.UserNameTextBox.Text);
                // Impersonation needs the per-mailbox option plus an export kind of 11 or 24. A
                // mailboxAddress equal to resource 6013 skips it and keeps the signed-in user's
                // mailboxInfo.
                if (this.perMailboxCheckBox.Checked && (exportKind == 11 || exportKind == 24))
                {
                    if (mailboxAddress != StringResources.GetString(6013))
                    {
                        try
                        {
                            try
                            {
                                // If impersonation fails, the message is shown and the method
                                // returns at once, leaving targetFolder unchanged, so no folder is
                                // created in the wrong mailbox.
                                Client.ImpersonateUser(Aspose.Email.Clients.Exchange.WebService.ItemChoice.SmtpAddress, mailboxAddress);
                            }
                            catch (Exception ex) { System.Windows.Forms.MessageBox.Show(ex.Message); return; }
                            // mailboxInfo is read again so that every URI below points into the
                            // impersonated mailbox, not the signed-in one.
                            mailboxInfo = Client.GetMailboxInfo(mailboxAddress);
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.Message);
                            return;
                        }
                    }
                }
                try
                {
                    string relativePath = string.Empty;
                    // Uses the last occurrence of the marker. The relative path starts 12
                    // characters after the marker's first character. For example, a marker found
                    // at index 5 gives the text from index 17 onward. Without a marker the whole
                    // folderPath is used.
                    int markerIndex = folderPath.LastIndexOf(StringResources.GetString(41207));
                    if (markerIndex != -1)
                    {
                        relativePath = folderPath.Substring(markerIndex + 12);
                    }
                    else
                    {
                        relativePath = folderPath;
                    }
                    // No-target-folder route: the PST hierarchy is mapped straight onto the
                    // mailbox's own standard folders instead of a new top-level folder.
                    if (this.noTargetFolderCheckBox.Checked && (exportKind == 11 || exportKind == 24))
                    {
                        string deletedItemsName = StringResources.GetString(31945);
                        string inboxName = StringResources.GetString(26809);
                        string outboxName = StringResources.GetString(31972);
                        string draftsName = StringResources.GetString(31985);
                        string sentItemsName = StringResources.GetString(31998);
                        string calendarName = StringResources.GetString(32036);
                        string contactsName = StringResources.GetString(32019);
                        // The localized names are used further down only as prefixes (name plus
                        // separator) to find standard folders whose names appear in the user's
                        // language.
                        if (this.ckTranslateFolders.Checked)
                        {
                            this.LocalizeStandardFolderNames(ref deletedItemsName, ref inboxName, ref outboxName, ref draftsName, ref sentItemsName, ref calendarName, ref contactsName);
                        }
                        try
                        {
                            string resolvedName = string.Empty;
                            if (this.ckTranslateFolders.Checked)
                            {
                                // TranslateFolderName gets folderName by ref and may rewrite it.
                                // originalName is taken after the call, so it reflects any such
                                // rewrite. The returned value, when not empty, replaces folderName
                                // for later use.
                                resolvedName = TranslateFolderName(ref folderName);
                            }
                            string originalName = folderName;
                            if (resolvedName.Length > 0)
                                folderName = resolvedName;
                            // Only the end of the lowercased leaf name is tested. The first
                            // matching branch wins, and the existing well-known folder is fetched
                            // as it is, with nothing created. Since the name is lowercased, a
                            // resource string with capital letters can never match. The Calendar
                            // and Contacts tests reject names that also end with their own
                            // exclusion strings, and those names fall through to the path search.
                            if (originalName.ToLower().EndsWith(StringResources.GetString(32092)))
                                targetFolder = Client.GetFolderInfo(mailboxInfo.NotesUri);
                            else if (originalName.ToLower().EndsWith(StringResources.GetString(32064)))
                                targetFolder = Client.GetFolderInfo(mailboxInfo.TasksUri);
                            else if (originalName.ToLower().EndsWith(StringResources.GetString(26809)))
                                targetFolder = Client.GetFolderInfo(mailboxInfo.InboxUri);
                            else if (originalName.ToLower().EndsWith(StringResources.GetString(31945)))
                                targetFolder = Client.GetFolderInfo(mailboxInfo.DeletedItemsUri);
                            else if (originalName.ToLower().EndsWith(StringResources.GetString(31985)))
                                targetFolder = Client.GetFolderInfo(mailboxInfo.DraftsUri);
                            else if (originalName.ToLower().EndsWith(StringResources.GetString(31998)) || originalName.ToLower().EndsWith(StringResources.GetString(32103)))
                                targetFolder = Client.GetFolderInfo(mailboxInfo.SentItemsUri);
                            else if (originalName.ToLower().EndsWith(StringResources.GetString(31972)))
                                targetFolder = Client.GetFolderInfo(mailboxInfo.OutboxUri);
                            else if (originalName.ToLower().EndsWith(StringResources.GetString(41230)))
                                targetFolder = Client.GetFolderInfo(mailboxInfo.JournalUri);
                            else if (originalName.ToLower().EndsWith(StringResources.GetString(32036)) && !originalName.ToLower().EndsWith(StringResources.GetString(41245)))
                                targetFolder = Client.GetFolderInfo(mailboxInfo.CalendarUri);
                            else if ((originalName.ToLower().EndsWith(StringResources.GetString(32019)) && !originalName.ToLower().EndsWith(StringResources.GetString(41264))))
                                targetFolder = Client.GetFolderInfo(mailboxInfo.ContactsUri);
                            else
                            {
                                // The leaf is not a standard folder, so the whole relative path is
                                // searched without regard to case for a standard folder segment.
                                // The first branch that matches picks the parent URI. That segment
                                // is cut out, and the rest becomes a subfolder path under it.
                                if (relativePath.IndexOf(StringResources.GetString(41283), StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    // Every occurrence of the standard segment is removed with
                                    // Replace, so what remains is the part of the path below that
                                    // standard folder.
                                    relativePath = relativePath.Replace(StringResources.GetString(41296), "");
                                    // Each occurrence of the PST path separator is swapped for the
                                    // separator the client expects, so nested folders resolve as a
                                    // chain under the parent URI.
                                    string exchangePath = relativePath.Replace(StringResources.GetString(5528), StringResources.GetString(23818));
                                    // FolderExists returns the folder through its out parameter. A
                                    // null result means it was not found, and only then is it
                                    // created. This keeps repeated calls for the same path from
                                    // making duplicates.
                                    Client.FolderExists(mailboxInfo.NotesUri, exchangePath, out targetFolder);
                                    if (targetFolder == null)
                                        targetFolder = Client.CreateFolder(mailboxInfo.NotesUri, exchangePath);
                                }
                                else if (relativePath.IndexOf(StringResources.GetString(41309), StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    relativePath = relativePath.Replace(StringResources.GetString(41322), "");
                                    string exchangePath = relativePath.Replace(StringResources.GetString(5528), StringResources.GetString(23818));
                                    Client.FolderExists(mailboxInfo.TasksUri, exchangePath, out targetFolder);
                                    if (targetFolder == null)
                                        targetFolder = Client.CreateFolder(mailboxInfo.TasksUri, exchangePath);
                                }
                                else if (relativePath.IndexOf(StringResources.GetString(41335), StringComparison.OrdinalIgnoreCase) != -1 || relativePath.IndexOf(inboxName + StringResources.GetString(5528), StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    // The localized inbox prefix is removed before the standard
                                    // text, so a path that uses either form ends up relative to
                                    // the Inbox.
                                    if (relativePath.IndexOf(inboxName + StringResources.GetString(5528), StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        relativePath = relativePath.Replace(inboxName + StringResources.GetString(5528), "");
                                    }
                                    relativePath = relativePath.Replace(StringResources.GetString(41348), "");
                                    string exchangePath = relativePath.Replace(StringResources.GetString(5528), StringResources.GetString(23818));
                                    Client.FolderExists(mailboxInfo.InboxUri, exchangePath, out targetFolder);
                                    if (targetFolder == null)
                                        targetFolder = Client.CreateFolder(mailboxInfo.InboxUri, exchangePath);
                                }
                                else if (relativePath.IndexOf(StringResources.GetString(41361), StringComparison.OrdinalIgnoreCase) != -1 || relativePath.IndexOf(deletedItemsName + StringResources.GetString(5528), StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    // Same two-step prefix removal as the Inbox branch, with
                                    // Deleted Items as the parent.
                                    if (relativePath.IndexOf(deletedItemsName + StringResources.GetString(5528), StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        relativePath = relativePath.Replace(deletedItemsName + StringResources.GetString(5528), "");
                                    }
                                    relativePath = relativePath.Replace(StringResources.GetString(41390), "");
                                    string exchangePath = relativePath.Replace(StringResources.GetString(5528), StringResources.GetString(23818));
                                    Client.FolderExists(mailboxInfo.DeletedItemsUri, exchangePath, out targetFolder);
                                    if (targetFolder == null)
                                        targetFolder = Client.CreateFolder(mailboxInfo.DeletedItemsUri, exchangePath);
                                }
                                else if (relativePath.IndexOf(StringResources.GetString(41419), StringComparison.OrdinalIgnoreCase) != -1 || relativePath.IndexOf(draftsName + StringResources.GetString(5528), StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    // Same two-step prefix removal, with Drafts as the parent.
                                    if (relativePath.IndexOf(draftsName + StringResources.GetString(5528), StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        relativePath = relativePath.Replace(draftsName + StringResources.GetString(5528), "");
                                    }
                                    relativePath = relativePath.Replace(StringResources.GetString(41434), "");
                                    string exchangePath = relativePath.Replace(StringResources.GetString(5528), StringResources.GetString(23818));
                                    Client.FolderExists(mailboxInfo.DraftsUri, exchangePath, out targetFolder);
                                    if (targetFolder == null)
                                        targetFolder = Client.CreateFolder(mailboxInfo.DraftsUri, exchangePath);
                                }
                                else if (relativePath.IndexOf(StringResources.GetString(41449), StringComparison.OrdinalIgnoreCase) != -1 || relativePath.IndexOf(StringResources.GetString(41472), StringComparison.OrdinalIgnoreCase) != -1 || relativePath.IndexOf(sentItemsName + StringResources.GetString(5528), StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    if (relativePath.IndexOf(sentItemsName + StringResources.GetString(5528), StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        relativePath = relativePath.Replace(sentItemsName + StringResources.GetString(5528), "");
                                    }
                                    relativePath = relativePath.Replace(StringResources.GetString(41483), "");
                                    string exchangePath = relativePath.Replace(StringResources.GetString(5528), StringResources.GetString(23818));
                                    Client.FolderExists(mailboxInfo.SentItemsUri, exchangePath, out targetFolder);
                                    if (targetFolder == null)
                                        targetFolder = Client.CreateFolder(mailboxInfo.SentItemsUri, exchangePath);
                                }
                                else if (relativePath.IndexOf(StringResources.GetString(41506), StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    // Outbox has no localized alternative here, so only the fixed
                                    // segment is removed before the lookup.
                                    relativePath = relativePath.Replace(StringResources.GetString(41521), "");
                                    string exchangePath = relativePath.Replace(StringResources.GetString(5528), StringResources.GetString(23818));
                                    Client.FolderExists(mailboxInfo.OutboxUri, exchangePath, out targetFolder);
                                    if (targetFolder == null)
                                        targetFolder = Client.CreateFolder(mailboxInfo.OutboxUri, exchangePath);
                                }
                                else if (relativePath.IndexOf(StringResources.GetString(41536), StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    // Journal also matches only its fixed segment.
                                    relativePath = relativePath.Replace(StringResources.GetString(41553), "");
                                    string exchangePath = relativePath.Replace(StringResources.GetString(5528), StringResources.GetString(23818));
                                    Client.FolderExists(mailboxInfo.JournalUri, exchangePath, out targetFolder);
                                    if (targetFolder == null)
                                        targetFolder = Client.CreateFolder(mailboxInfo.JournalUri, exchangePath);
                                }
                                else if (relativePath.IndexOf(StringResources.GetString(41570), StringComparison.OrdinalIgnoreCase) != -1 || relativePath.IndexOf(calendarName + StringResources.GetString(5528), StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    if (relativePath.IndexOf(calendarName + StringResources.GetString(5528), StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        // Removes the localized calendar name plus the one
                                        // character that follows it, and only at its first match.
                                        // For example, a name of length 8 found at index 0 removes
                                        // the first 9 characters.
                                        int localizedIndex = relativePath.IndexOf(calendarName + StringResources.GetString(5528), StringComparison.OrdinalIgnoreCase);
                                        if (localizedIndex != -1)
                                        {
                                            relativePath = relativePath.Remove(localizedIndex, calendarName.Length + 1);
                                        }
                                    }
                                    // Removes exactly 9 characters from the first match, without
                                    // regard to case, whatever the matched text's actual length.
                                    // The Replace below then clears any exact-case remainders.
                                    int standardIndex = relativePath.IndexOf(StringResources.GetString(41570), StringComparison.OrdinalIgnoreCase);
                                    if (standardIndex != -1)
                                    {
                                        relativePath = relativePath.Remove(standardIndex, 9);
                                    }
                                    relativePath = relativePath.Replace(StringResources.GetString(41589), "");
                                    string exchangePath = relativePath.Replace(StringResources.GetString(5528), StringResources.GetString(23818));
                                    Client.FolderExists(mailboxInfo.CalendarUri, exchangePath, out targetFolder);
                                    if (targetFolder == null)
                                    {
                                        // Calendar folders are created typed as Appointment so
                                        // that items imported into them are treated as calendar
                                        // entries. The separator flag is lowered only around this
                                        // create call.
                                        Client.UseSlashAsFolderSeparator = false;
                                        targetFolder = Client.CreateFolder(mailboxInfo.CalendarUri, exchangePath, Aspose.Email.Clients.Exchange.ExchangeFolderType.Appointment);
                                        Client.UseSlashAsFolderSeparator = true;
                                    }
                                }
                                else if (relativePath.IndexOf(StringResources.GetString(41608), StringComparison.OrdinalIgnoreCase) != -1 || relativePath.IndexOf(contactsName + StringResources.GetString(5528), StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    if (relativePath.IndexOf(contactsName + StringResources.GetString(5528), StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        // Mirrors the Calendar branch: the localized contacts name
                                        // plus one following character is removed at its first
                                        // match.
                                        int localizedIndex = relativePath.IndexOf(contactsName + StringResources.GetString(5528), StringComparison.OrdinalIgnoreCase);
                                        if (localizedIndex != -1)
                                        {
                                            relativePath = relativePath.Remove(localizedIndex, contactsName.Length + 1);
                                        }
                                    }
                                    // As in the Calendar branch, 9 characters are removed from the
                                    // first match of the fixed contacts text.
                                    int standardIndex = relativePath.IndexOf(StringResources.GetString(41608), StringComparison.OrdinalIgnoreCase);
                                    if (standardIndex != -1)
                                    {
                                        relativePath = relativePath.Remove(standardIndex, 9);
                                    }
                                    relativePath = relativePath.Replace(StringResources.GetString(41627), "");
                                    string exchangePath = relativePath.Replace(StringResources.GetString(5528), StringResources.GetString(23818));
                                    Client.FolderExists(mailboxInfo.ContactsUri, exchangePath, out targetFolder);
                                    if (targetFolder == null)
                                    {
                                        Client.UseSlashAsFolderSeparator = false;
                                        // Created with the Contact type, again with the separator
                                        // flag lowered for just this call.
                                        targetFolder = Client.CreateFolder(mailboxInfo.ContactsUri, exchangePath, Aspose.Email.Clients.Exchange.ExchangeFolderType.Contact);
                                        Client.UseSlashAsFolderSeparator = true;
                                    }
                                }
                                else //user defined folder
                                {
                                    // An IndexOf result of 0 means the container class starts with
                                    // the contacts prefix. Such folders are created under the
                                    // mailbox root as Contact folders. A failure is swallowed, so
                                    // targetFolder may come back null, or as FolderExists left it.
                                    if (sourceFolder.ContainerClass.IndexOf(StringResources.GetString(33417), 0) == 0)
                                    {
                                        try
                                        {
                                            string exchangePath = relativePath.Replace(StringResources.GetString(5528), StringResources.GetString(23818));
                                            Client.FolderExists(mailboxInfo.RootUri, exchangePath, out targetFolder);
                                            if (targetFolder == null)
                                            {
                                                Client.UseSlashAsFolderSeparator = false;
                                                targetFolder = Client.CreateFolder(mailboxInfo.RootUri, exchangePath, Aspose.Email.Clients.Exchange.ExchangeFolderType.Contact);
                                                Client.UseSlashAsFolderSeparator = true;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else if (sourceFolder.ContainerClass == StringResources.GetString(33440))  // is Calendar
                                    {
                                        try
                                        {
                                            string exchangePath = relativePath.Replace(StringResources.GetString(5528), StringResources.GetString(23818));
                                            Client.FolderExists(mailboxInfo.RootUri, exchangePath, out targetFolder);
                                            if (targetFolder == null)
                                            {
                                                Client.UseSlashAsFolderSeparator = false;
                                                // Appointment-typed creation under the root. As
                                                // above, errors are swallowed silently.
                                                targetFolder = Client.CreateFolder(mailboxInfo.RootUri, exchangePath, Aspose.Email.Clients.Exchange.ExchangeFolderType.Appointment);
                                                Client.UseSlashAsFolderSeparator = true;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else //other type folder
                                    {
                                        string exchangePath = relativePath.Replace(StringResources.GetString(5528), StringResources.GetString(23818));
                                        try
                                        {
                                            // Untyped folders keep the slash separator on, so the
                                            // converted path may create a nested chain under the
                                            // root.
                                            Client.FolderExists(mailboxInfo.RootUri, exchangePath, out targetFolder);
                                            if (targetFolder == null)
                                                targetFolder = Client.CreateFolder(mailboxInfo.RootUri, exchangePath);
                                        }
                                        catch
                                        {
                                            // If the path-based attempt throws, this fallback uses
                                            // only the leaf folderName (translated if translation
                                            // is on) directly under the root, which flattens the
                                            // hierarchy.
                                            Client.FolderExists(mailboxInfo.RootUri, folderName, out targetFolder);
                                            if (targetFolder == null)
                                                targetFolder = Client.CreateFolder(mailboxInfo.RootUri, folderName);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The message is shown and the method ends, with targetFolder holding
                            // whatever the last lookup or create left in it.
                            System.Windows.Forms.MessageBox.Show(ex.Message);
                        }
                    }
                    else
                    {
                        // Default route: folders go under currentTargetPath, and when translation
                        // is on each path segment is translated first.
                        if (this.ckTranslateFolders.Checked)
                        {
                            // Walks the backslash-separated segments from left to right. level
                            // counts the segments already handled, and builtPath collects the
                            // result.
                            int separatorIndex = 0;
                            int level = 0;
                            string remainingPath = relativePath;
                            string builtPath = string.Empty;
                            while (separatorIndex != -1)
                            {
                                // Only a literal backslash splits segments here, regardless of the
                                // separator resource used elsewhere.
                                separatorIndex = remainingPath.IndexOf('\\');
                                if (separatorIndex != -1)
                                {
                                    string segment = remainingPath.Substring(0, separatorIndex);
                                    // A segment longer than 5 characters whose last 5 characters
                                    // equal resource 41646 has every occurrence of that string
                                    // removed. Only a 5-character resource can ever match this
                                    // test.
                                    if (segment.Length > 5)
                                    {
                                        string suffix = segment.Substring(segment.Length - 5, 5);
                                        if (suffix == StringResources.GetString(41646))
                                            segment = segment.Replace(StringResources.GetString(41646), "");
                                    }
                                    string resolvedSegment = string.Empty;
                                    if (this.ckTranslateFolders.Checked)
                                    {
                                        resolvedSegment = TranslateFolderName(ref segment);
                                    }
                                    if (resolvedSegment.Length > 0)
                                        segment = resolvedSegment;
                                    // Reached only when exportKind is not 11 or 24. The first
                                    // segment is blanked, and because builtPath is still empty it
                                    // leaves no leading separator. For example, "A\B\C" becomes
                                    // "B\C".
                                    if (level == 0 && this.noTargetFolderCheckBox.Checked)
                                    {
                                        segment = string.Empty;
                                    }
                                    if (builtPath.Length == 0)
                                    {
                                        builtPath += segment;
                                    }
                                    else
                                    {
                                        builtPath += '\\' + segment;
                                    }
                                    // Drops the segment just handled and its backslash, so the
                                    // next pass starts at the following segment.
                                    remainingPath = remainingPath.Remove(0, separatorIndex + 1);
                                }
                                else
                                {
                                    // No backslash is left, so the rest is the leaf. It is
                                    // translated and appended, and the loop stops. An empty
                                    // relative path leaves builtPath empty.
                                    string resolvedLeaf = string.Empty;
                                    if (this.ckTranslateFolders.Checked)
                                    {
                                        resolvedLeaf = TranslateFolderName(ref remainingPath);
                                    }
                                    if (resolvedLeaf.Length > 0)
                                        remainingPath = resolvedLeaf;
                                    if (builtPath.Length == 0)
                                    {
                                        builtPath += remainingPath;
                                    }
                                    else
                                    {
                                        builtPath += '\\' + remainingPath;
                                    }
                                    break;
                                }
                                level++;
                            }
                            // The translated path replaces relativePath for the typed and untyped
                            // branches below.
                            relativePath = builtPath;
                        }
                        // Contact-class folders are placed under the mailbox Contacts folder at
                        // currentTargetPath joined to the converted path, and are created typed as
                        // Contact if missing.
                        if (sourceFolder.ContainerClass.IndexOf(StringResources.GetString(33417), 0) == 0)  // is Contacts
                        {
                            string exchangePath = relativePath.Replace(StringResources.GetString(5528), StringResources.GetString(23818));
                            string fullPath = this.currentTargetPath + StringResources.GetString(23818) + exchangePath;
                            Client.FolderExists(mailboxInfo.ContactsUri, fullPath, out targetFolder);
                            if (targetFolder == null)
                            {
                                Client.UseSlashAsFolderSeparator = false;
                                targetFolder = Client.CreateFolder(mailboxInfo.ContactsUri, fullPath, Aspose.Email.Clients.Exchange.ExchangeFolderType.Contact);
                                Client.UseSlashAsFolderSeparator = true;
                            }
                        }
                        else if (sourceFolder.ContainerClass == StringResources.GetString(33440)) // is Calendar
                        {
                            // Calendar-class folders get the same treatment under the mailbox
                            // Calendar, with the Appointment type.
                            string exchangePath = relativePath.Replace(StringResources.GetString(5528), StringResources.GetString(23818));
                            string fullPath = this.currentTargetPath + StringResources.GetString(23818) + exchangePath;
                            Client.FolderExists(mailboxInfo.CalendarUri, fullPath, out targetFolder);
                            if (targetFolder == null)
                            {
                                Client.UseSlashAsFolderSeparator = false;
                                targetFolder = Client.CreateFolder(mailboxInfo.CalendarUri, fullPath, Aspose.Email.Clients.Exchange.ExchangeFolderType.Appointment);
                                Client.UseSlashAsFolderSeparator = true;
                            }
                        }
                        else
                        {
                            //other type folder
                            string exchangePath = relativePath.Replace(StringResources.GetString(5528), StringResources.GetString(23818));
                            // All other folders go under currentTargetPath too. Only their parent
                            // URI differs, as chosen below.
                            string fullPath = this.currentTargetPath + StringResources.GetString(23818) + exchangePath;
                            string parentUri = string.Empty;
                            // Either the use-root option or OutputKind 30 places the folder under
                            // the mailbox root. Otherwise the parent is the fixed identifier taken
                            // from resource 29998.
                            if (this.useRootUriCheckBox.Checked || this.OutputKind == 30)
                            {
                                parentUri = mailboxInfo.RootUri;
                            }
                            else
                            {
                                parentUri = StringResources.GetString(29998);
                            }
                            Client.FolderExists(parentUri, fullPath, out targetFolder);
                            if (targetFolder == null)
                            {
                                // The untyped create keeps the slash separator on, so any missing
                                // folders along fullPath are made under the chosen parent.
                                targetFolder = Client.CreateFolder(parentUri, fullPath);
                            }
                        }
                    }
                }
                catch (Exception ex) { System.Windows.Forms.MessageBox.Show(ex.Message); }
            }
            catch (Exception ex)
            {
                // Catches failures from the token refresh, client creation and the first
                // GetMailboxInfo, all of which happen before any folder work. targetFolder stays
                // as the caller passed it.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
    }
}
