using static Syrofen.SwmmInputBuilder.SwmmDataHelper;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.SwmmInputBuilder;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    /// <summary>
    /// This class determines if a split manhole method needs to be called to adapt catch basins to pipes.
    /// </summary>
    public class LateralMethodCatchBasinToSplitManhole : LateralMethodToSplitManhole
    {
        private DataChunk _LateralData;
        private int _StartCatchBasinID;

        #region initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="LateralMethodCatchBasinToSplitManhole"/> class.
        /// </summary>
        /// <param name="builder">The builder.</param>
        /// <param name="linkData">The link data.</param>
        /// <param name="tapData">The tap data.</param>
        /// <param name="lateralData">The lateral data.</param>
        public LateralMethodCatchBasinToSplitManhole(GarvivikSwmmInputBuilder builder, DataChunk linkData, DataChunk tapData, DataChunk lateralData) : base(builder, linkData, tapData)
        {
            _LateralData = lateralData;
        }

        #endregion initialization

        /// <summary>
        /// Determines whether the lateral is a valid Catch Basin.
        /// </summary>
        protected override bool IsValidImpl()
        {
            // A start node of plain Node type counts as a catch basin here; validating it also
            // records any inflow problem.
            return HasStartingCatchBasin();
        }

        /// <summary>
        /// Gets the start node ID.
        /// </summary>
        public override int GetStartNodeID()
        {
            return _StartCatchBasinID;
        }

        /// <summary>
        /// Establishes the method specific connectivity by reversing lateral link to adapt the catch basin to the pipe if that was a better mapping option.
        /// </summary>
        protected override void EstablishMethodSpecificConnectivity()
        {
            // A catch basin here is a Node with exactly one upstream conduit, at least one
            // upstream gutter and no downstream nodes.
            if (IsGutterConnectedOnlyCatchBasinNode(LateralStartNodeID, LatStartNodeType))
            {
                // Lateral already starts at the catch basin, which is the correct manner for a catch basin
                return;
            }

            // Links are reset only when the lateral may need reversing, so the stop node's counts
            // are read fresh.
            ResetConnectingLinks();
            if (IsGutterConnectedOnlyCatchBasinNode(LateralStopNodeID, LatStopNodeType))
            {
                ReverseLateral();
                return;
            }
        }

        private bool IsGutterConnectedOnlyCatchBasinNode(int nodeID, DomainElementType nodeType)
        {
            if (nodeType == DomainElementType.BaseNodeElementManager)
            {
                int upstreamGutters, upstreamConduits, downstreamNodes;
                FindConnectingLinkCountsForNode(nodeID, out upstreamGutters, out upstreamConduits, out downstreamNodes);

                return (upstreamConduits == 1 && upstreamGutters > 0 && downstreamNodes == 0);
            }

            return false;
        }

        /// <summary>
        /// Builds the lateral implementation, setting the ideal diameter for the catch basin, and generating a manhole from its tap if necessary.
        /// </summary>
        protected override void BuildLateralImpl()
        {
            CurrentCxInputRow.SetValue(SwmmXSectionInputSection.TYPE, SwmmXSectionInputSection.SectionTypes.CIRCULAR.ToString());

            // The lateral's own diameter overrides the section, and the section is always written
            // as circular.
            double diameter = (double)_LateralData.GetValueAndValidate("Physical_LateralDiameter", LatID, (int)DomainElementType.LateralLinkElementManager);
            CurrentCxInputRow.SetValue(SwmmXSectionInputSection.GEOM_1, diameter, Unit.Feet, Builder.SwmmInputFile.UnitSystem);

            if (LatStopNodeType == DomainElementType.TapNodeElementManager)
            {
                CreateManholeFromTap();
            }
        }

        /// <summary>
        /// Determines if there is a valid starting catch basin for this lateral.
        /// </summary>
        /// <returns></returns>
        private bool HasStartingCatchBasin()
        {
            if (LatStartNodeType == DomainElementType.BaseNodeElementManager)
            {
                _StartCatchBasinID = LateralStartNodeID;
                int conduitCount;
                ValidateLateralInflowNode(_StartCatchBasinID, DomainElementType.BaseNodeElementManager, out conduitCount);
                return true;
            }

            // -1 marks the absence of a catch basin; callers should check IsValidImpl before using
            // GetStartNodeID.
            _StartCatchBasinID = -1;
            return false;
        }
    }
}
