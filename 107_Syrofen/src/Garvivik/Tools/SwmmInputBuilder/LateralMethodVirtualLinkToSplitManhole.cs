using Syrofen.Domain.StormSewer;
using static Syrofen.SwmmInputBuilder.SwmmDataHelper;
using Syrofen.SwmmInputBuilder;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    /// <summary>
    /// Provides the implementation for converting laterals into virtual links with splits.  Virtual links with splits have the special
    /// property that they can not connect directly to manholes.  Thus, taps selected as endpoints of laterals must be adapted into
    /// a manhole to be used with Swmm.
    /// </summary>
    public class LateralMethodVirtualLinkToSplitManhole : LateralMethodToSplitManhole
    {
        #region initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="LateralMethodVirtualLinkToSplitManhole"/> class.
        /// </summary>
        public LateralMethodVirtualLinkToSplitManhole(GarvivikSwmmInputBuilder builder, DataChunk linkData, DataChunk tapData) : base(builder, linkData, tapData)
		{
		}

        #endregion initialization

		/// <summary>
		/// Builds the lateral implementation.
		/// </summary>
		protected override void BuildLateralImpl()
		{
			CurrentCxInputRow.SetValue(SwmmXSectionInputSection.TYPE, SwmmXSectionInputSection.SectionTypes.DUMMY.ToString());
            CreateManholeFromTap();
		}

        /// <summary>
        /// Determines whether this lateral is a valid lateral by verifying whether the reference linkdata that the tap refers to is bounded
        /// by a storage and outfall.
        /// </summary>
        protected override bool IsValidImpl()
        {
            // Only a tap stop node qualifies; any other end type makes this method invalid.
            if (LatStopNodeType == DomainElementType.TapNodeElementManager)
            {
                int? tapReferenceLinkID = GetReferenceConduitForTap(LateralStopNodeID);
                if (tapReferenceLinkID != null)
                {
                    return ReferenceLinkIsBoundedByStorageAndOutfall(tapReferenceLinkID.Value);
                }
            }

            return false;
        }

        bool ReferenceLinkIsBoundedByStorageAndOutfall(int tapReferenceLinkID)
        {
            int startID = (int)LinkData.GetValue("HMITopologyStartNodeID", tapReferenceLinkID);
            int stopID = (int)LinkData.GetValue("HMITopologyStopNodeID", tapReferenceLinkID);

            // Both ends must match: the upstream end must be storage-like and the downstream end
            // outfall-like.
            return IsNodeStorage(startID) && IsNodeOutfall(stopID);
        }

        bool IsNodeStorage(int nodeID)
        {
            DomainElementType nodeType = SwmmDataHelper.Instance.GetDomainElementTypeForID(nodeID);
            
            if (nodeType == DomainElementType.IdahoTankElementManager)
            {
                return true;
            }

            if (nodeType == DomainElementType.IdahoReservoirElementManager)
            {
                return true;
            }

            if (nodeType == DomainElementType.Headwall)
            {
                // A headwall with a Tailwater boundary counts as storage, while one with
                // TailwaterConstant counts as an outfall below.
                return HeadwallNetworkBoundaryType.Tailwater == (HeadwallNetworkBoundaryType)GetHeadwallBoundaryType(nodeID);
            }

            return false;
        }

        bool IsNodeOutfall(int nodeID)
        {
            DomainElementType nodeType = SwmmDataHelper.Instance.GetDomainElementTypeForID(nodeID);

            if (nodeType == DomainElementType.OutfallElementManager)
            {
                return true;
            }

            if (nodeType == DomainElementType.Headwall)
            {
                return HeadwallNetworkBoundaryType.TailwaterConstant == (HeadwallNetworkBoundaryType)GetHeadwallBoundaryType(nodeID);
            }

            return false;
        }

        /// <summary>
        /// Returns the Lateral Start ID
        /// </summary>
		public override int GetStartNodeID()
		{
			return LateralStartNodeID;
		}
    }
}
