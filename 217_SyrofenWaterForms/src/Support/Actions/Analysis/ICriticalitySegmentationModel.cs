using Syrofen.Domain;
using Syrofen.Support.Support;

// The segmentation model that WaterActionFactory.GetOpenCriticalityAction and
// OpenCriticalityAction hand on to the criticality forms.
// Its members are those the criticality screens (CriticalityParentFormModel, CriticalityComponentModel)
// read: the scenario the segmentation was made for and its segments with their elements.
namespace Syrofen.Water.Forms.Support.Actions.Analysis
{
    public interface ICriticalitySegmentationModel
    {
        /// <summary>
        /// The scenario whose network was segmented; the criticality analysis runs on it.
        /// </summary>
        IScenario Scenario { get; }

        /// <summary>
        /// The segments' ids, in the order the segmentation gave them.
        /// </summary>
        HmIDCollection SegmentIDs { get; }

        /// <summary>
        /// The domain elements (pipes, nodes, valves) of one segment.
        /// </summary>
        HmIDCollection SegmentElementIDs(int segmentID);
    }
}
