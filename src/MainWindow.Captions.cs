/*
 * Selects the caption texts for the current wizard step by comparing the form's stepIndex field
 * with each step number from 1 to 10 in turn, then reading integer-keyed entries from
 * Resources.StringResources into ref strings supplied by the caller. The method keeps no state of
 * its own and only reads stepIndex, so the caller must set that field before calling and then
 * display the strings it gets back. Any parameter the matching branch does not write keeps the
 * value the caller passed in, and so do all seven when no branch matches.
 */
using System.Windows.Forms;

namespace WelneLix
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Returns the seven captions through ref parameters, so C# requires the caller to assign
        /// each argument before the call. Those caller values act as defaults, since every branch
        /// below writes only some of the parameters and a stepIndex outside 1 to 10 writes none.
        /// For example, with stepIndex 0 or 11 every argument comes back unchanged.
        /// </summary>
        private void LoadCaptions(
            ref string title,
            ref string subtitle,
            ref string firstLine,
            ref string secondLine,
            ref string thirdLine,
            ref string actionCaption,
            ref string footerCaption)
        {
            // At each level flag is set to stepIndex != n and the branch runs on !flag, so a
            // branch runs only when stepIndex equals n exactly. The nested else chain tests 1, 2,
            // 3 and onward in order, and at most one branch runs.
            bool flag = this.stepIndex != 1;
            if (!flag)
            {
                // Every caption is looked up by its integer key each time the method runs; nothing
                // is cached here, so each call reads the resources again.
                title = Resources.StringResources.GetString(30648);
                subtitle = Resources.StringResources.GetString(30683);
                firstLine = Resources.StringResources.GetString(30704);
                secondLine = Resources.StringResources.GetString(30727);
                // Step 1 is the only branch that assigns thirdLine. For steps 2 to 10 it keeps the
                // caller's value, so a caller that reuses one variable across steps may still hold
                // the step 1 text.
                thirdLine = Resources.StringResources.GetString(30746);
                actionCaption = Resources.StringResources.GetString(30777);
                footerCaption = Resources.StringResources.GetString(30790);
            }
            else
            {
                // Reached only when stepIndex is not 1. The same flag variable is reused at every
                // level of the chain.
                flag = (this.stepIndex != 2);
                if (!flag)
                {
                    title = Resources.StringResources.GetString(30821);
                    subtitle = Resources.StringResources.GetString(30858);
                    firstLine = Resources.StringResources.GetString(30895);
                    secondLine = Resources.StringResources.GetString(30922);
                    actionCaption = Resources.StringResources.GetString(30943);
                    footerCaption = Resources.StringResources.GetString(15273);
                }
                else
                {
                    flag = (this.stepIndex != 3);
                    if (!flag)
                    {
                        title = Resources.StringResources.GetString(30964);
                        subtitle = Resources.StringResources.GetString(30999);
                        firstLine = Resources.StringResources.GetString(31022);
                        secondLine = Resources.StringResources.GetString(31045);
                        // Resource 31062 is the action caption for steps 3, 5 and 6, so changing
                        // that entry alters all three pages.
                        actionCaption = Resources.StringResources.GetString(31062);
                        footerCaption = Resources.StringResources.GetString(31079);
                    }
                    else
                    {
                        flag = (this.stepIndex != 4);
                        if (!flag)
                        {
                            title = Resources.StringResources.GetString(31096);
                            subtitle = Resources.StringResources.GetString(31137);
                            firstLine = Resources.StringResources.GetString(31174);
                            secondLine = Resources.StringResources.GetString(31209);
                            // Resource 31226 is also the action caption for step 7.
                            actionCaption = Resources.StringResources.GetString(31226);
                            footerCaption = Resources.StringResources.GetString(31247);
                        }
                        else
                        {
                            // Example: with stepIndex 5, the tests for 1 to 4 each set flag to
                            // true and fall through to here. Here flag becomes false, so this
                            // branch loads the title from 31266 and leaves thirdLine untouched.
                            flag = (this.stepIndex != 5);
                            if (!flag)
                            {
                                title = Resources.StringResources.GetString(31266);
                                subtitle = Resources.StringResources.GetString(31289);
                                firstLine = Resources.StringResources.GetString(31302);
                                secondLine = Resources.StringResources.GetString(31315);
                                actionCaption = Resources.StringResources.GetString(31062);
                                // Steps 5 and 6 share both the action caption 31062 and the footer
                                // 31328. They differ only in title, subtitle and the first two
                                // lines.
                                footerCaption = Resources.StringResources.GetString(31328);
                            }
                            else
                            {
                                flag = (this.stepIndex != 6);
                                if (!flag)
                                {
                                    title = Resources.StringResources.GetString(31347);
                                    subtitle = Resources.StringResources.GetString(31384);
                                    firstLine = Resources.StringResources.GetString(31399);
                                    secondLine = Resources.StringResources.GetString(31412);
                                    actionCaption = Resources.StringResources.GetString(31062);
                                    footerCaption = Resources.StringResources.GetString(31328);
                                }
                                else
                                {
                                    // Reached only when stepIndex is none of 1 to 6.
                                    flag = (this.stepIndex != 7);
                                    if (!flag)
                                    {
                                        title = Resources.StringResources.GetString(31423);
                                        subtitle = Resources.StringResources.GetString(31438);
                                        firstLine = Resources.StringResources.GetString(31469);
                                        secondLine = Resources.StringResources.GetString(31500);
                                        actionCaption = Resources.StringResources.GetString(31226);
                                        footerCaption = Resources.StringResources.GetString(31511);
                                    }
                                    else
                                    {
                                        // Steps 8, 9 and 10 each use their own action caption
                                        // resource rather than the shared 31062 or 31226.
                                        flag = (this.stepIndex != 8);
                                        if (!flag)
                                        {
                                            title = Resources.StringResources.GetString(31528);
                                            subtitle = Resources.StringResources.GetString(31547);
                                            firstLine = Resources.StringResources.GetString(31566);
                                            secondLine = Resources.StringResources.GetString(31583);
                                            actionCaption = Resources.StringResources.GetString(31604);
                                            footerCaption = Resources.StringResources.GetString(31623);
                                        }
                                        else
                                        {
                                            flag = (this.stepIndex != 9);
                                            if (!flag)
                                            {
                                                title = Resources.StringResources.GetString(31648);
                                                subtitle = Resources.StringResources.GetString(31683);
                                                firstLine = Resources.StringResources.GetString(31720);
                                                secondLine = Resources.StringResources.GetString(31755);
                                                actionCaption = Resources.StringResources.GetString(31784);
                                                // Footer 31803 is reused by step 10, so the last two
                                                // steps show the same footer text.
                                                footerCaption = Resources.StringResources.GetString(31803);
                                            }
                                            else
                                            {
                                                // Step 10 is the last value tested and has no else
                                                // branch. Any higher, zero or negative stepIndex
                                                // ends here with no assignment, and the caller keeps
                                                // every value it passed in.
                                                flag = (this.stepIndex != 10);
                                                if (!flag)
                                                {
                                                    title = Resources.StringResources.GetString(31820);
                                                    subtitle = Resources.StringResources.GetString(31853);
                                                    firstLine = Resources.StringResources.GetString(31882);
                                                    secondLine = Resources.StringResources.GetString(31911);
                                                    actionCaption = Resources.StringResources.GetString(31928);
                                                    footerCaption = Resources.StringResources.GetString(31803);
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
