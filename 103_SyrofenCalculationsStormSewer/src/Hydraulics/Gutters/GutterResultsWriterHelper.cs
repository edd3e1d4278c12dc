/*
 * Folds one time step of computed gutter link results into the running statistics for that link.
 * For each gutter section it raises the maximum depth and the maximum spread whenever the new
 * computed value is larger. It records the step at which spread peaked and flags the section once
 * a new maximum passes the link's design threshold. The link-level depth and spread flags latch:
 * once true they are never cleared here. Calling it once per step in time order makes the
 * statistics cover the whole run, and on a tie the earlier step keeps TimeOfMaxSpread.
 */
using Syrofen.Domain.StormSewer.Domain.Physical;

namespace Syrofen.Calculations.StormSewer.Hydraulics.Gutters
{
    public static class GutterResultsWriterHelper
    {
        public static void UpdateIndGutterStatsAtTime(IGutterLinkDynamicResultRecord computedGutterLink, IGutterLinkStatsResultRecord gutterLinkStats, int timeStep)
        {
            bool depthExceeded = false;
            bool spreadExceeded = false;
            // The loop runs over the stats array, so the computed link must have at least as many
            // sections or indexing throws.
            for (int i = 0; i < gutterLinkStats.GutterSectionStats.Length; i++)
            {
                if (computedGutterLink.GutterSections[i].DepthOut_Computed > gutterLinkStats.GutterSectionStats[i].MaxDepth)
                {
                    gutterLinkStats.GutterSectionStats[i].MaxDepth = computedGutterLink.GutterSections[i].DepthOut_Computed;
                    // The threshold is checked only when the maximum rises. Because the maximum
                    // never falls, a section that exceeded the threshold earlier already has its
                    // flag set.
                    if (gutterLinkStats.GutterSectionStats[i].MaxDepth > gutterLinkStats.DesignDepthThreshold)
                    {
                        gutterLinkStats.GutterSectionStats[i].IsDepthEverExceeded = true;
                        depthExceeded = true;
                    }

                }
                if (computedGutterLink.GutterSections[i].SpreadOut_Computed > gutterLinkStats.GutterSectionStats[i].MaxSpread)
                {
                    gutterLinkStats.GutterSectionStats[i].MaxSpread = computedGutterLink.GutterSections[i].SpreadOut_Computed;
                    // Only spread keeps the time of its maximum; depth keeps no time.
                    gutterLinkStats.GutterSectionStats[i].TimeOfMaxSpread = timeStep;
                    if (gutterLinkStats.GutterSectionStats[i].MaxSpread > gutterLinkStats.DesignSpreadThreshold)
                    {
                        gutterLinkStats.GutterSectionStats[i].IsSpreadEverExceeded = true;
                        spreadExceeded = true;
                    }
                }

            }

            // Once the link flag is true it is left alone, so a later step with no exceedance
            // cannot reset it.
            if (!gutterLinkStats.IsDepthEverExceeded)
            {
                gutterLinkStats.IsDepthEverExceeded = depthExceeded;        //This only needs to happen once, then it will be an OR'ed relationship    
            }

            if (!gutterLinkStats.IsSpreadEverExceeded)
            {
                gutterLinkStats.IsSpreadEverExceeded = spreadExceeded;        //This only needs to happen once, then it will be an OR'ed relationship    
            }
        }
    }

}
