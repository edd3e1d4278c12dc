using static Syrofen.SwmmInputBuilder.SwmmDataHelper;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using System;
using Syrofen.Domain.StormSewer;
using Syrofen.SwmmInputBuilder;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    /// <summary>
    /// This method represents using a virtual link to an end node (either manhole, catch basin, or tap)
    /// </summary>
    public class LateralMethodVirtualLinkToEndNode : LateralMethod
    {
        private int _StopNodeID = -1;

        #region initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="LateralMethodVirtualLinkToEndNode"/> class.
        /// </summary>
        /// <param name="builder">The builder.</param>
        /// <param name="linkData">The link data.</param>
        /// <param name="tapData">The tap data.</param>
        public LateralMethodVirtualLinkToEndNode(GarvivikSwmmInputBuilder builder, 
                                                 DataChunk linkData, DataChunk tapData)
            : base(builder, linkData, tapData)
        {
        }

        #endregion initialization

        /// <summary>
        /// Gets the start node ID.
        /// </summary>
        public override int GetStartNodeID()
        {
            return LateralStartNodeID;
        }

        /// <summary>
        /// Gets the stop node ID.
        /// </summary>
        public override int GetStopNodeID()
        {
            return this._StopNodeID;
        }

        /// <summary>
        /// Determines whether this instance is a valid lateral based on the link data provided.  This is always valid.
        /// </summary>
        protected override bool IsValidImpl()
        {
            return true;
        }

        /// <summary>
        /// Builds the lateral implementation by initializing the start and stop nodeIDs and settings the Cx information to DUMMY.
        /// </summary>
        protected override void BuildLateralImpl()
        {
            InitializeStartNodeID();
            InitializeStopNodeID();
            SetCxData();
        }

        private void InitializeStartNodeID()
        {
            int conduitCount;
            ValidateLateralInflowNode(LateralStartNodeID, LatStartNodeType, out conduitCount);
        }

        /// <summary>
        /// Initializes the stop node ID.  Since this could be a tap, there are more complicated set of checks that need to occur
        /// to determine the correct StopNodeID.
        /// </summary>
        void InitializeStopNodeID()
        {
            if (LatStopNodeType == DomainElementType.TapNodeElementManager)
            {
                InitializeStopNodeFromTap(LateralStopNodeID);
            }
            else
            {
                _StopNodeID = LateralStopNodeID;
            }
        }

        /// <summary>
        /// Initializes the stop node from the tapData provided.
        /// </summary>
        /// <param name="tapID">The tap ID.</param>
        void InitializeStopNodeFromTap(int tapID)
        {
            TapNode tapNode = GetTapNodeData(tapID);
            // Only the reference conduit is used here, so the virtual link ends at one of that
            // conduit's end nodes rather than splitting it.
            int? referenceConduitID = tapNode.ReferenceConduitID;

            if (referenceConduitID.HasValue)
            {
                int refLinkStartNodeID = (int)LinkData.GetValue("HMITopologyStartNodeID", referenceConduitID.Value);
                // The reference conduit's start node is preferred; a tank or reservoir there falls
                // back to the conduit's stop node.
                if (IsValidStartNode(refLinkStartNodeID))
                {
                    _StopNodeID = refLinkStartNodeID;
                }
                else
                {
                    _StopNodeID = (int)LinkData.GetValue("HMITopologyStopNodeID", referenceConduitID.Value);
                }
            }
            else
            {
                // A tap with no reference conduit is kept as the stop node itself.
                _StopNodeID = tapID;
            }
        }

        /// <summary>
        /// Determines if the start node type is not a tank or reservoir (which aren't reasonable start points for a virtual link).
        /// </summary>
        bool IsValidStartNode(int nodeID)
        {
            DomainElementType nodeType = SwmmDataHelper.Instance.GetDomainElementTypeForID(nodeID);
            if (nodeType == DomainElementType.IdahoTankElementManager || nodeType == DomainElementType.IdahoReservoirElementManager)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the cx data for this instance as a DUMMY cx, since these get the same results as without them.
        /// </summary>
        void SetCxData()
        {
            // DUMMY sections are used for virtual links, so the link has no geometry of its own.
            CurrentCxInputRow.SetValue(SwmmXSectionInputSection.TYPE, SwmmXSectionInputSection.SectionTypes.DUMMY.ToString());
        }
    }
}
