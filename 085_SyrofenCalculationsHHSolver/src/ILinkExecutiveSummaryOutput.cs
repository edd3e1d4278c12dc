/*
 * Builds an executive summary of links. Each AddLink call records one link's volume, peak and
 * endpoint, and the list exposes them.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver
{
    public interface ILinkExecutiveSummaryOutput : IHHOutputElement
    {
        /// <summary>
        /// Each call adds one entry to LinkExecutiveSummary. All link details are passed as
        /// arguments, including the truncation and node direction enums.
        /// </summary>
        void AddLink(
            int linkID,
            LinkType linkType,
            LinkLocationType locationType,
            double hydrographVolume,
            TruncationType truncationType,
            double peakTime,
            double peakFlow,
            int endPointID,
            NodeDirection nodeDirection);
            
        IList<ILinkExecutiveSummary> LinkExecutiveSummary { get; }
    }
}
