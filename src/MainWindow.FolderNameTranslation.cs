/*
 * Converts a folder name between one of ten language-specific forms, chosen by the field
 * folderLanguageIndex, and a shared set of nine canonical forms, all of which are fetched from
 * StringResources by number. TranslateFolderName runs two else-if chains for the selected
 * language. The first chain replaces the ref argument with the canonical resource whose localized
 * suffix it ends with. The second chain finds which canonical suffix the lowercased value ends
 * with and returns that slot's localized resource. So the caller gets a canonical name back
 * through the ref parameter and a localized name as the return value, or an empty string when
 * nothing matches.
 */
using System;
using System.Windows.Forms;
using Resources;

namespace WelneLix
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Two outputs: orgValue may be overwritten with a canonical resource string, and the
        /// return value is the localized name for folderLanguageIndex. Indices 1 to 10 each have
        /// their own pair of chains. Any other index skips every branch, so orgValue is never read
        /// and comes back unchanged, and the result is empty. With an index from 1 to 10, a null
        /// orgValue throws at the first EndsWith call. Within each chain, else-if order decides the
        /// winner, so when a value ends with two known suffixes, only the earlier test applies.
        /// </summary>
        private string TranslateFolderName(ref string orgValue)
        {
            // Stays empty when neither chain matches. Callers must treat the empty string as the
            // "not a known folder" result, not as a translation.
            string toreturn = string.Empty;
            // Index 1. The nine slots and their canonical resources are the same in every language
            // block: 31945, 26809, 31972, 31985, 31998, 32019, 32036, 32064 and 32092. Only the
            // localized resource numbers change from block to block.
            if (folderLanguageIndex == 1)
            {
                // First chain, normalizing step. This is a case-sensitive suffix test against the
                // localized names. On a match, the whole of orgValue is replaced, not just its
                // suffix, so any leading path text is dropped. Example: if orgValue ends with
                // resource 30648, it becomes resource 31945. If nothing matches, orgValue is left
                // as the caller passed it, and the second chain still gets a chance to treat it as
                // already canonical.
                if (orgValue.EndsWith(StringResources.GetString(30648)))
                    orgValue = StringResources.GetString(31945);
                else if (orgValue.EndsWith(StringResources.GetString(30683)))
                    orgValue = StringResources.GetString(26809);
                else if (orgValue.EndsWith(StringResources.GetString(30704)))
                    orgValue = StringResources.GetString(31972);
                else if (orgValue.EndsWith(StringResources.GetString(30727)))
                    orgValue = StringResources.GetString(31985);
                else if (orgValue.EndsWith(StringResources.GetString(30746)))
                    orgValue = StringResources.GetString(31998);
                else if (orgValue.EndsWith(StringResources.GetString(30790)))
                    orgValue = StringResources.GetString(32019);
                else if (orgValue.EndsWith(StringResources.GetString(30777)))
                    orgValue = StringResources.GetString(32036);
                else if (orgValue.EndsWith(StringResources.GetString(32053)))
                    orgValue = StringResources.GetString(32064);
                else if (orgValue.EndsWith(StringResources.GetString(32075)))
                    orgValue = StringResources.GetString(32092);

                // Second chain, translating step. It lowercases orgValue and looks for a canonical
                // suffix. This covers both cases: a value just normalized by the first chain, and
                // one that was canonical on entry. Tracing the example above: 31945 matches here
                // and yields 30648, the same localized resource that was recognized. The fifth
                // slot also accepts resource 32103 as an alternate canonical ending. The first
                // chain never writes 32103, so that test only fires on caller input.
                if (orgValue.ToLower().EndsWith(StringResources.GetString(31945)))
                    toreturn = StringResources.GetString(30648);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(26809)))
                    toreturn = StringResources.GetString(30683);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31972)))
                    toreturn = StringResources.GetString(30704);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31985)))
                    toreturn = StringResources.GetString(30727);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31998)) || orgValue.ToLower().EndsWith(StringResources.GetString(32103)))
                    toreturn = StringResources.GetString(30746);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32019)))
                    toreturn = StringResources.GetString(30790);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32036)))
                    toreturn = StringResources.GetString(30777);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32064)))
                    toreturn = StringResources.GetString(32053);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32092)))
                    toreturn = StringResources.GetString(32075);
            }
            else if (folderLanguageIndex == 2)
            {
                // Index 2. The layout is the same as index 1. Each localized resource is tested as
                // a suffix of the raw value, and the value is swapped for its canonical
                // counterpart. For example, a value ending with resource 32112 becomes canonical
                // 31998.
                if (orgValue.EndsWith(StringResources.GetString(30821)))
                    orgValue = StringResources.GetString(31945);
                else if (orgValue.EndsWith(StringResources.GetString(30858)))
                    orgValue = StringResources.GetString(26809);
                else if (orgValue.EndsWith(StringResources.GetString(30895)))
                    orgValue = StringResources.GetString(31972);
                else if (orgValue.EndsWith(StringResources.GetString(30922)))
                    orgValue = StringResources.GetString(31985);
                else if (orgValue.EndsWith(StringResources.GetString(32112)))
                    orgValue = StringResources.GetString(31998);
                else if (orgValue.EndsWith(StringResources.GetString(15273)))
                    orgValue = StringResources.GetString(32019);
                else if (orgValue.EndsWith(StringResources.GetString(30943)))
                    orgValue = StringResources.GetString(32036);
                else if (orgValue.EndsWith(StringResources.GetString(32145)))
                    orgValue = StringResources.GetString(32064);
                else if (orgValue.EndsWith(StringResources.GetString(32158)))
                    orgValue = StringResources.GetString(32092);

                // This turns canonical endings back into index-2 names. Slot five matches either
                // canonical 31998 or the alternate 32103 and returns 32112. Because the first
                // chain always writes the exact canonical string, a normalized value lands back on
                // the localized resource it came from.
                if (orgValue.ToLower().EndsWith(StringResources.GetString(31945)))
                    toreturn = StringResources.GetString(30821);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(26809)))
                    toreturn = StringResources.GetString(30858);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31972)))
                    toreturn = StringResources.GetString(30895);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31985)))
                    toreturn = StringResources.GetString(30922);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31998)) || orgValue.ToLower().EndsWith(StringResources.GetString(32103)))
                    toreturn = StringResources.GetString(32112);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32019)))
                    toreturn = StringResources.GetString(15273);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32036)))
                    toreturn = StringResources.GetString(30943);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32064)))
                    toreturn = StringResources.GetString(32145);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32092)))
                    toreturn = StringResources.GetString(32158);
            }
            else if (folderLanguageIndex == 3)
            {
                // Index 3 normalization. The first slot is recognized from resource 32169 and the
                // fifth from 32206. The alternate outputs chosen below for OutputKind 29 (32275
                // and 32296) are not tested here, so a value ending with one of them is not
                // normalized by this chain.
                if (orgValue.EndsWith(StringResources.GetString(32169)))
                    orgValue = StringResources.GetString(31945);
                else if (orgValue.EndsWith(StringResources.GetString(30999)))
                    orgValue = StringResources.GetString(26809);
                else if (orgValue.EndsWith(StringResources.GetString(31022)))
                    orgValue = StringResources.GetString(31972);
                else if (orgValue.EndsWith(StringResources.GetString(31045)))
                    orgValue = StringResources.GetString(31985);
                else if (orgValue.EndsWith(StringResources.GetString(32206)))
                    orgValue = StringResources.GetString(31998);
                else if (orgValue.EndsWith(StringResources.GetString(31079)))
                    orgValue = StringResources.GetString(32019);
                else if (orgValue.EndsWith(StringResources.GetString(31062)))
                    orgValue = StringResources.GetString(32036);
                else if (orgValue.EndsWith(StringResources.GetString(32243)))
                    orgValue = StringResources.GetString(32064);
                else if (orgValue.EndsWith(StringResources.GetString(32260)))
                    orgValue = StringResources.GetString(32092);

                // Index 3 translation. The first and fifth slots depend on OutputKind. All other
                // slots map to a single localized resource, as in the other languages.
                if (orgValue.ToLower().EndsWith(StringResources.GetString(31945)))
                {
                    // When OutputKind equals 29, the first slot returns resource 32275 instead of
                    // 32169. With any other value, the result equals the resource that the first
                    // chain recognizes.
                    if (OutputKind == 29)
                        toreturn = StringResources.GetString(32275);
                    else
                        toreturn = StringResources.GetString(32169);
                }
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(26809)))
                    toreturn = StringResources.GetString(30999);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31972)))
                    toreturn = StringResources.GetString(31022);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31985)))
                    toreturn = StringResources.GetString(31045);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31998)) || orgValue.ToLower().EndsWith(StringResources.GetString(32103)))
                {
                    // Same rule for the fifth slot. OutputKind 29 selects resource 32296, and any
                    // other value selects 32206. Either the canonical 31998 or the alternate 32103
                    // leads here.
                    if (OutputKind == 29)
                        toreturn = StringResources.GetString(32296);
                    else
                        toreturn = StringResources.GetString(32206);
                }
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32019)))
                    toreturn = StringResources.GetString(31079);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32036)))
                    toreturn = StringResources.GetString(31062);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32064)))
                    toreturn = StringResources.GetString(32243);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32092)))
                    toreturn = StringResources.GetString(32260);
            }
            else if (folderLanguageIndex == 4)
            {
                // Index 4 normalization. Resource 31226 marks the seventh slot here and also in
                // index 7. A name with that ending is therefore recognized identically under
                // either language index.
                if (orgValue.EndsWith(StringResources.GetString(31096)))
                    orgValue = StringResources.GetString(31945);
                else if (orgValue.EndsWith(StringResources.GetString(31137)))
                    orgValue = StringResources.GetString(26809);
                else if (orgValue.EndsWith(StringResources.GetString(31174)))
                    orgValue = StringResources.GetString(31972);
                else if (orgValue.EndsWith(StringResources.GetString(31209)))
                    orgValue = StringResources.GetString(31985);
                else if (orgValue.EndsWith(StringResources.GetString(32313)))
                    orgValue = StringResources.GetString(31998);
                else if (orgValue.EndsWith(StringResources.GetString(31247)))
                    orgValue = StringResources.GetString(32019);
                else if (orgValue.EndsWith(StringResources.GetString(31226)))
                    orgValue = StringResources.GetString(32036);
                else if (orgValue.EndsWith(StringResources.GetString(32350)))
                    orgValue = StringResources.GetString(32064);
                else if (orgValue.EndsWith(StringResources.GetString(32363)))
                    orgValue = StringResources.GetString(32092);
                // Index 4 translation mirrors the chain above slot for slot. The localized
                // resource recognized for a slot is the one returned for it, so normalizing and
                // then translating gives back the matched index-4 name.
                if (orgValue.ToLower().EndsWith(StringResources.GetString(31945)))
                    toreturn = StringResources.GetString(31096);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(26809)))
                    toreturn = StringResources.GetString(31137);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31972)))
                    toreturn = StringResources.GetString(31174);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31985)))
                    toreturn = StringResources.GetString(31209);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31998)) || orgValue.ToLower().EndsWith(StringResources.GetString(32103)))
                    toreturn = StringResources.GetString(32313);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32019)))
                    toreturn = StringResources.GetString(31247);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32036)))
                    toreturn = StringResources.GetString(31226);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32064)))
                    toreturn = StringResources.GetString(32350);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32092)))
                    toreturn = StringResources.GetString(32363);
            }
            else if (folderLanguageIndex == 5)
            {
                // Index 5 normalization. The sixth slot uses resource 31328 and the seventh uses
                // 31062. Index 6 uses both of these, and index 3 also uses 31062 for its seventh
                // slot. Those shared endings normalize to the same canonical value in each of
                // those languages.
                if (orgValue.EndsWith(StringResources.GetString(31266)))
                    orgValue = StringResources.GetString(31945);
                else if (orgValue.EndsWith(StringResources.GetString(31289)))
                    orgValue = StringResources.GetString(26809);
                else if (orgValue.EndsWith(StringResources.GetString(31302)))
                    orgValue = StringResources.GetString(31972);
                else if (orgValue.EndsWith(StringResources.GetString(31315)))
                    orgValue = StringResources.GetString(31985);
                else if (orgValue.EndsWith(StringResources.GetString(32374)))
                    orgValue = StringResources.GetString(31998);
                else if (orgValue.EndsWith(StringResources.GetString(31328)))
                    orgValue = StringResources.GetString(32019);
                else if (orgValue.EndsWith(StringResources.GetString(31062)))
                    orgValue = StringResources.GetString(32036);
                else if (orgValue.EndsWith(StringResources.GetString(32389)))
                    orgValue = StringResources.GetString(32064);
                else if (orgValue.EndsWith(StringResources.GetString(32408)))
                    orgValue = StringResources.GetString(32092);

                // Index 5 translation. Each canonical ending, plus the alternate 32103 for slot
                // five, selects the matching index-5 resource. A value that reached none of the
                // slots leaves the result empty.
                if (orgValue.ToLower().EndsWith(StringResources.GetString(31945)))
                    toreturn = StringResources.GetString(31266);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(26809)))
                    toreturn = StringResources.GetString(31289);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31972)))
                    toreturn = StringResources.GetString(31302);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31985)))
                    toreturn = StringResources.GetString(31315);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31998)) || orgValue.ToLower().EndsWith(StringResources.GetString(32103)))
                    toreturn = StringResources.GetString(32374);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32019)))
                    toreturn = StringResources.GetString(31328);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32036)))
                    toreturn = StringResources.GetString(31062);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32064)))
                    toreturn = StringResources.GetString(32389);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32092)))
                    toreturn = StringResources.GetString(32408);
            }
            else if (folderLanguageIndex == 6)
            {
                // Index 6 normalization. Slots six and seven reuse 31328 and 31062 from index 5,
                // so only the other seven slots have resources of their own here.
                if (orgValue.EndsWith(StringResources.GetString(31347)))
                    orgValue = StringResources.GetString(31945);
                else if (orgValue.EndsWith(StringResources.GetString(31384)))
                    orgValue = StringResources.GetString(26809);
                else if (orgValue.EndsWith(StringResources.GetString(31399)))
                    orgValue = StringResources.GetString(31972);
                else if (orgValue.EndsWith(StringResources.GetString(31412)))
                    orgValue = StringResources.GetString(31985);
                else if (orgValue.EndsWith(StringResources.GetString(32433)))
                    orgValue = StringResources.GetString(31998);
                else if (orgValue.EndsWith(StringResources.GetString(31328)))
                    orgValue = StringResources.GetString(32019);
                else if (orgValue.EndsWith(StringResources.GetString(31062)))
                    orgValue = StringResources.GetString(32036);
                else if (orgValue.EndsWith(StringResources.GetString(32466)))
                    orgValue = StringResources.GetString(32064);
                else if (orgValue.EndsWith(StringResources.GetString(32483)))
                    orgValue = StringResources.GetString(32092);
                // Index 6 translation. It returns the same shared resources for slots six and
                // seven, so index 5 and index 6 produce identical output for those two slots.
                if (orgValue.ToLower().EndsWith(StringResources.GetString(31945)))
                    toreturn = StringResources.GetString(31347);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(26809)))
                    toreturn = StringResources.GetString(31384);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31972)))
                    toreturn = StringResources.GetString(31399);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31985)))
                    toreturn = StringResources.GetString(31412);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31998)) || orgValue.ToLower().EndsWith(StringResources.GetString(32103)))
                    toreturn = StringResources.GetString(32433);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32019)))
                    toreturn = StringResources.GetString(31328);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32036)))
                    toreturn = StringResources.GetString(31062);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32064)))
                    toreturn = StringResources.GetString(32466);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32092)))
                    toreturn = StringResources.GetString(32483);
            }
            else if (folderLanguageIndex == 7)
            {
                // Index 7 normalization. Apart from the shared 31226 for the seventh slot, every
                // localized ending is specific to this language.
                if (orgValue.EndsWith(StringResources.GetString(31423)))
                    orgValue = StringResources.GetString(31945);
                else if (orgValue.EndsWith(StringResources.GetString(31438)))
                    orgValue = StringResources.GetString(26809);
                else if (orgValue.EndsWith(StringResources.GetString(31469)))
                    orgValue = StringResources.GetString(31972);
                else if (orgValue.EndsWith(StringResources.GetString(31500)))
                    orgValue = StringResources.GetString(31985);
                else if (orgValue.EndsWith(StringResources.GetString(32498)))
                    orgValue = StringResources.GetString(31998);
                else if (orgValue.EndsWith(StringResources.GetString(31511)))
                    orgValue = StringResources.GetString(32019);
                else if (orgValue.EndsWith(StringResources.GetString(31226)))
                    orgValue = StringResources.GetString(32036);
                else if (orgValue.EndsWith(StringResources.GetString(32525)))
                    orgValue = StringResources.GetString(32064);
                else if (orgValue.EndsWith(StringResources.GetString(32542)))
                    orgValue = StringResources.GetString(32092);

                // Index 7 translation. It maps each canonical ending back to the index-7 resource
                // that the chain above recognizes for the same slot.
                if (orgValue.ToLower().EndsWith(StringResources.GetString(31945)))
                    toreturn = StringResources.GetString(31423);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(26809)))
                    toreturn = StringResources.GetString(31438);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31972)))
                    toreturn = StringResources.GetString(31469);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31985)))
                    toreturn = StringResources.GetString(31500);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31998)) || orgValue.ToLower().EndsWith(StringResources.GetString(32103)))
                    toreturn = StringResources.GetString(32498);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32019)))
                    toreturn = StringResources.GetString(31511);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32036)))
                    toreturn = StringResources.GetString(31226);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32064)))
                    toreturn = StringResources.GetString(32525);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32092)))
                    toreturn = StringResources.GetString(32542);
            }
            else if (folderLanguageIndex == 8)
            {
                // Index 8 normalization. It has one test for each of the nine slots, in the same
                // slot order as the other languages, each rewriting orgValue to that slot's
                // canonical resource.
                if (orgValue.EndsWith(StringResources.GetString(31528)))
                    orgValue = StringResources.GetString(31945);
                else if (orgValue.EndsWith(StringResources.GetString(31547)))
                    orgValue = StringResources.GetString(26809);
                else if (orgValue.EndsWith(StringResources.GetString(31566)))
                    orgValue = StringResources.GetString(31972);
                else if (orgValue.EndsWith(StringResources.GetString(31583)))
                    orgValue = StringResources.GetString(31985);
                else if (orgValue.EndsWith(StringResources.GetString(32551)))
                    orgValue = StringResources.GetString(31998);
                else if (orgValue.EndsWith(StringResources.GetString(31623)))
                    orgValue = StringResources.GetString(32019);
                else if (orgValue.EndsWith(StringResources.GetString(31604)))
                    orgValue = StringResources.GetString(32036);
                else if (orgValue.EndsWith(StringResources.GetString(32570)))
                    orgValue = StringResources.GetString(32064);
                else if (orgValue.EndsWith(StringResources.GetString(32587)))
                    orgValue = StringResources.GetString(32092);

                // Index 8 translation. As elsewhere, the fifth slot accepts either canonical 31998
                // or alternate 32103. Both return resource 32551.
                if (orgValue.ToLower().EndsWith(StringResources.GetString(31945)))
                    toreturn = StringResources.GetString(31528);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(26809)))
                    toreturn = StringResources.GetString(31547);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31972)))
                    toreturn = StringResources.GetString(31566);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31985)))
                    toreturn = StringResources.GetString(31583);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31998)) || orgValue.ToLower().EndsWith(StringResources.GetString(32103)))
                    toreturn = StringResources.GetString(32551);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32019)))
                    toreturn = StringResources.GetString(31623);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32036)))
                    toreturn = StringResources.GetString(31604);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32064)))
                    toreturn = StringResources.GetString(32570);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32092)))
                    toreturn = StringResources.GetString(32587);
            }
            else if (folderLanguageIndex == 9)
            {
                // Index 9 normalization. The sixth slot is recognized from resource 31803. Index
                // 10's translation chain also returns 31803 for that slot.
                if (orgValue.EndsWith(StringResources.GetString(31648)))
                    orgValue = StringResources.GetString(31945);
                else if (orgValue.EndsWith(StringResources.GetString(31683)))
                    orgValue = StringResources.GetString(26809);
                else if (orgValue.EndsWith(StringResources.GetString(31720)))
                    orgValue = StringResources.GetString(31972);
                else if (orgValue.EndsWith(StringResources.GetString(31755)))
                    orgValue = StringResources.GetString(31985);
                else if (orgValue.EndsWith(StringResources.GetString(32612)))
                    orgValue = StringResources.GetString(31998);
                else if (orgValue.EndsWith(StringResources.GetString(31803)))
                    orgValue = StringResources.GetString(32019);
                else if (orgValue.EndsWith(StringResources.GetString(31784)))
                    orgValue = StringResources.GetString(32036);
                else if (orgValue.EndsWith(StringResources.GetString(32645)))
                    orgValue = StringResources.GetString(32064);
                else if (orgValue.EndsWith(StringResources.GetString(32660)))
                    orgValue = StringResources.GetString(32092);

                // Index 9 translation. It returns the index-9 resource for each canonical slot,
                // matching the suffixes tested above one for one.
                if (orgValue.ToLower().EndsWith(StringResources.GetString(31945)))
                    toreturn = StringResources.GetString(31648);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(26809)))
                    toreturn = StringResources.GetString(31683);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31972)))
                    toreturn = StringResources.GetString(31720);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31985)))
                    toreturn = StringResources.GetString(31755);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31998)) || orgValue.ToLower().EndsWith(StringResources.GetString(32103)))
                    toreturn = StringResources.GetString(32612);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32019)))
                    toreturn = StringResources.GetString(31803);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32036)))
                    toreturn = StringResources.GetString(31784);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32064)))
                    toreturn = StringResources.GetString(32645);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32092)))
                    toreturn = StringResources.GetString(32660);
            }
            else if (folderLanguageIndex == 10)
            {
                // Index 10 normalization. It has eight tests, and none rewrites to canonical
                // 31972, so the third slot is never produced by this chain. A value ending with
                // resource 31882 maps to the fifth slot (31998), and one ending with 31911 maps to
                // the fourth (31985).
                if (orgValue.EndsWith(StringResources.GetString(31820)))
                    orgValue = StringResources.GetString(31945);
                else if (orgValue.EndsWith(StringResources.GetString(31853)))
                    orgValue = StringResources.GetString(26809);
                else if (orgValue.EndsWith(StringResources.GetString(31911)))
                    orgValue = StringResources.GetString(31985);
                else if (orgValue.EndsWith(StringResources.GetString(31882)))
                    orgValue = StringResources.GetString(31998);
                else if (orgValue.ToLower() == StringResources.GetString(32675))
                    orgValue = StringResources.GetString(32019);
                else if (orgValue.EndsWith(StringResources.GetString(31928)))
                    orgValue = StringResources.GetString(32036);
                else if (orgValue.EndsWith(StringResources.GetString(32692)))
                    orgValue = StringResources.GetString(32064);
                else if (orgValue.EndsWith(StringResources.GetString(32703)))
                    orgValue = StringResources.GetString(32092);

                // Index 10 translation. Slots three and five both return resource 31882. So a
                // value ending with 31882 normalizes to the fifth slot and translates back to
                // 31882. The sixth slot returns 31803, which is also index 9's sixth-slot
                // resource.
                if (orgValue.ToLower().EndsWith(StringResources.GetString(31945)))
                    toreturn = StringResources.GetString(31820);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(26809)))
                    toreturn = StringResources.GetString(31853);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31972)))
                    toreturn = StringResources.GetString(31882);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31985)))
                    toreturn = StringResources.GetString(31911);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(31998)) || orgValue.ToLower().EndsWith(StringResources.GetString(32103)))
                    toreturn = StringResources.GetString(31882);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32019)))
                    toreturn = StringResources.GetString(31803);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32036)))
                    toreturn = StringResources.GetString(31928);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32064)))
                    toreturn = StringResources.GetString(32692);
                else if (orgValue.ToLower().EndsWith(StringResources.GetString(32092)))
                    toreturn = StringResources.GetString(32703);
            }
            // At most one assignment in the selected block has set this. It is either a localized
            // resource or still the empty string, while orgValue already carries any canonical
            // rewrite back to the caller.
            return toreturn;
        }
    }
}
