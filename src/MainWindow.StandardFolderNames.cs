/*
 * Gives the standard folder names (deleted items, inbox, outbox, drafts, sent items, calendar,
 * contacts) of the language chosen in folderLanguageIndex, comparing it with each language
 * number from 1 to 10 in turn, then reading integer-keyed entries from
 * Resources.StringResources into ref strings supplied by the caller. The method keeps no state of
 * its own and only reads folderLanguageIndex, so the caller must set that field before calling and then
 * use the names it gets back. Any parameter the matching branch does not write keeps the
 * value the caller passed in, and so do all seven when no branch matches.
 */
using System.Windows.Forms;

namespace WelneLix
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Returns the seven folder names through ref parameters, so C# requires the caller to assign
        /// each argument before the call. Those caller values act as defaults, since every branch
        /// below writes only some of the parameters and a folderLanguageIndex outside 1 to 10 writes none.
        /// For example, with folderLanguageIndex 0 or 11 every argument comes back unchanged.
        /// </summary>
        private void LocalizeStandardFolderNames(
            ref string deletedItemsName,
            ref string inboxName,
            ref string outboxName,
            ref string draftsName,
            ref string sentItemsName,
            ref string calendarName,
            ref string contactsName)
        {
            // At each level flag is set to folderLanguageIndex != n and the branch runs on !flag, so a
            // branch runs only when folderLanguageIndex equals n exactly. The nested else chain tests 1, 2,
            // 3 and onward in order, and at most one branch runs.
            bool flag = this.folderLanguageIndex != 1;
            if (!flag)
            {
                // Every name is looked up by its integer key each time the method runs; nothing
                // is cached here, so each call reads the resources again.
                deletedItemsName = Resources.StringResources.GetString(30648);
                inboxName = Resources.StringResources.GetString(30683);
                outboxName = Resources.StringResources.GetString(30704);
                draftsName = Resources.StringResources.GetString(30727);
                // Language 1 is the only branch that assigns sentItemsName. For languages 2 to 10 it keeps the
                // caller's value, so a caller that reuses one variable across languages may still hold
                // the language 1 text.
                sentItemsName = Resources.StringResources.GetString(30746);
                calendarName = Resources.StringResources.GetString(30777);
                contactsName = Resources.StringResources.GetString(30790);
            }
            else
            {
                // Reached only when folderLanguageIndex is not 1. The same flag variable is reused at every
                // level of the chain.
                flag = (this.folderLanguageIndex != 2);
                if (!flag)
                {
                    deletedItemsName = Resources.StringResources.GetString(30821);
                    inboxName = Resources.StringResources.GetString(30858);
                    outboxName = Resources.StringResources.GetString(30895);
                    draftsName = Resources.StringResources.GetString(30922);
                    calendarName = Resources.StringResources.GetString(30943);
                    contactsName = Resources.StringResources.GetString(15273);
                }
                else
                {
                    flag = (this.folderLanguageIndex != 3);
                    if (!flag)
                    {
                        deletedItemsName = Resources.StringResources.GetString(30964);
                        inboxName = Resources.StringResources.GetString(30999);
                        outboxName = Resources.StringResources.GetString(31022);
                        draftsName = Resources.StringResources.GetString(31045);
                        // Resource 31062 is the calendar name for languages 3, 5 and 6, so changing
                        // that entry alters all three languages.
                        calendarName = Resources.StringResources.GetString(31062);
                        contactsName = Resources.StringResources.GetString(31079);
                    }
                    else
                    {
                        flag = (this.folderLanguageIndex != 4);
                        if (!flag)
                        {
                            deletedItemsName = Resources.StringResources.GetString(31096);
                            inboxName = Resources.StringResources.GetString(31137);
                            outboxName = Resources.StringResources.GetString(31174);
                            draftsName = Resources.StringResources.GetString(31209);
                            // Resource 31226 is also the calendar name for language 7.
                            calendarName = Resources.StringResources.GetString(31226);
                            contactsName = Resources.StringResources.GetString(31247);
                        }
                        else
                        {
                            // Example: with folderLanguageIndex 5, the tests for 1 to 4 each set flag to
                            // true and fall through to here. Here flag becomes false, so this
                            // branch loads the deletedItemsName from 31266 and leaves sentItemsName untouched.
                            flag = (this.folderLanguageIndex != 5);
                            if (!flag)
                            {
                                deletedItemsName = Resources.StringResources.GetString(31266);
                                inboxName = Resources.StringResources.GetString(31289);
                                outboxName = Resources.StringResources.GetString(31302);
                                draftsName = Resources.StringResources.GetString(31315);
                                calendarName = Resources.StringResources.GetString(31062);
                                // languages 5 and 6 share both the calendar name 31062 and the contacts name
                                // 31328. They differ only in deletedItemsName, inboxName and the first two
                                // lines.
                                contactsName = Resources.StringResources.GetString(31328);
                            }
                            else
                            {
                                flag = (this.folderLanguageIndex != 6);
                                if (!flag)
                                {
                                    deletedItemsName = Resources.StringResources.GetString(31347);
                                    inboxName = Resources.StringResources.GetString(31384);
                                    outboxName = Resources.StringResources.GetString(31399);
                                    draftsName = Resources.StringResources.GetString(31412);
                                    calendarName = Resources.StringResources.GetString(31062);
                                    contactsName = Resources.StringResources.GetString(31328);
                                }
                                else
                                {
                                    // Reached only when folderLanguageIndex is none of 1 to 6.
                                    flag = (this.folderLanguageIndex != 7);
                                    if (!flag)
                                    {
                                        deletedItemsName = Resources.StringResources.GetString(31423);
                                        inboxName = Resources.StringResources.GetString(31438);
                                        outboxName = Resources.StringResources.GetString(31469);
                                        draftsName = Resources.StringResources.GetString(31500);
                                        calendarName = Resources.StringResources.GetString(31226);
                                        contactsName = Resources.StringResources.GetString(31511);
                                    }
                                    else
                                    {
                                        // languages 8, 9 and 10 each use their own calendar name
                                        // resource rather than the shared 31062 or 31226.
                                        flag = (this.folderLanguageIndex != 8);
                                        if (!flag)
                                        {
                                            deletedItemsName = Resources.StringResources.GetString(31528);
                                            inboxName = Resources.StringResources.GetString(31547);
                                            outboxName = Resources.StringResources.GetString(31566);
                                            draftsName = Resources.StringResources.GetString(31583);
                                            calendarName = Resources.StringResources.GetString(31604);
                                            contactsName = Resources.StringResources.GetString(31623);
                                        }
                                        else
                                        {
                                            flag = (this.folderLanguageIndex != 9);
                                            if (!flag)
                                            {
                                                deletedItemsName = Resources.StringResources.GetString(31648);
                                                inboxName = Resources.StringResources.GetString(31683);
                                                outboxName = Resources.StringResources.GetString(31720);
                                                draftsName = Resources.StringResources.GetString(31755);
                                                calendarName = Resources.StringResources.GetString(31784);
                                                // Contacts name 31803 is reused by language 10, so the last two
                                                // languages give the same contacts name.
                                                contactsName = Resources.StringResources.GetString(31803);
                                            }
                                            else
                                            {
                                                // Language 10 is the last value tested and has no else
                                                // branch. Any higher, zero or negative folderLanguageIndex
                                                // ends here with no assignment, and the caller keeps
                                                // every value it passed in.
                                                flag = (this.folderLanguageIndex != 10);
                                                if (!flag)
                                                {
                                                    deletedItemsName = Resources.StringResources.GetString(31820);
                                                    inboxName = Resources.StringResources.GetString(31853);
                                                    outboxName = Resources.StringResources.GetString(31882);
                                                    draftsName = Resources.StringResources.GetString(31911);
                                                    calendarName = Resources.StringResources.GetString(31928);
                                                    contactsName = Resources.StringResources.GetString(31803);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
