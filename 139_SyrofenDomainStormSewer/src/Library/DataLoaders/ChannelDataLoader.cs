/*
 * Loads channel links and works out the rise at each end of a channel from the node that bounds
 * that end. A cross-section node or a headwall supplies its own rise, and any other node gives
 * NaN. The start and stop node IDs are registered from the topology alternative as a subset read,
 * so CalculateRiseDataForLink can look them up for each link. The rise lookups go through the
 * cross-section and headwall loaders from the shared factory.
 */
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
    public class ChannelDataLoader : LinkDataLoader
    {
        public ChannelDataLoader(LoaderReadMethod method, DataLoaderFactory loaderFactory)
            : base(DomainElementType.ChannelElementManager, method, loaderFactory)
        {
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();
            // Adds the topology start and stop node fields on top of the base link fields.
            // CalculateRiseDataForLink reads these two labels, so they must be in the data map.
            AddFieldsToDataMap(AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.ChannelElementManager, LoaderReadMethod.Subset, new string[] 
                        {
                            "HMITopologyStartNodeID",
                            "HMITopologyStopNodeID"
                        });
        }

        protected override void CalculateRiseDataForLink(int linkID, out double startRise, out double stopRise)
        {
            int startNode = (int)GetFieldValue(linkID, DomainElementType.ChannelElementManager, "HMITopologyStartNodeID");
            int stopNode = (int)GetFieldValue(linkID, DomainElementType.ChannelElementManager, "HMITopologyStopNodeID");

            startRise = GetRiseForBoundingNodeIfApplicable(startNode);
            stopRise = GetRiseForBoundingNodeIfApplicable(stopNode);
        }

        /// <summary>
        /// The element type of the node decides where its rise comes from. Any element other than a
        /// cross-section node or a headwall gives NaN, so an end with no rise of its own reads as
        /// NaN rather than zero.
        /// </summary>
        private double GetRiseForBoundingNodeIfApplicable(int nodeID)
        {
            DomainElementType type = Data.GetDomainElementTypeForID(nodeID);

            switch (type)
            {
                case DomainElementType.CrossSectionNodeElementManager:
                    return GetRiseForCx(nodeID);
                case DomainElementType.Headwall:
                    return GetRiseForHw(nodeID);
                default:
                    return double.NaN;
            }
        }

        private double GetRiseForCx(int cxID)
        {
            CrossSectionDataLoader loader = FactoryGeneric.GetCrossSectionDataLoader();

            ICrossSectionData cxData = loader.GetElement(cxID);

            return cxData.Rise;
        }

        private double GetRiseForHw(int hwID)
        {
            HeadwallDataLoader loader = FactoryGeneric.GetHeadwallDataLoader();

            ICrossSectionData hwData = loader.GetElement(hwID);

            // A headwall ID for which the loader returns no data gives NaN, the same as a node
            // type that has no rise.
            if (hwData != null)
            {
                return hwData.Rise;
            }

            return double.NaN;
        }
    }
}
