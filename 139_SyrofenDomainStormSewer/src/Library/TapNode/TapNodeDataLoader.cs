/*
 * Builds tap node records for the data loader framework. Field registration covers the geometry,
 * topology and physical alternatives. Each record takes its offset and connection type, resolves
 * its reference link to conduit or channel data, settles its distance along that link and then
 * computes its elevation. When the distance worked out from the geometry differs from the stored
 * one by more than 0.001, the stored reference node is refreshed.
 */
using System;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Library.TapNode
{
    public class TapNodeDataLoader : GenericElementDataLoaderBase<ITapNodeData>
    {

        private IGeometryReferenceNodeField _RefNodeField;


        public TapNodeDataLoader(Syrofen.Support.NumericalMethods.IDTMSurfaceReader dtmSurfaceReader, 
            LoaderReadMethod loadMethod, DataLoaderFactory factory)
            :base(DomainElementType.TapNodeElementManager, loadMethod, factory )
        {

        }


        protected override void InitializeFields()
        {
            AddFieldsToDataMap(AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.TapNodeElementManager, 
                "HMIGeometryReferenceNodeDistanceFromEndPoint", "HMIGeometry");
            AddFieldsToDataMap(AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.TapNodeElementManager,
                "HMITopologyReferenceNodeLinkID");
            AddFieldsToDataMap(AlternativeType.PhysicalAlternative, DomainElementType.TapNodeElementManager,
                "TapElevationOffset", "TapConnectsAt");
            // The reference node field is taken from Data after the field map is filled, and it is
            // the field refreshed when a stored distance goes stale.
            _RefNodeField = (IGeometryReferenceNodeField)Data
                .GetAlternativeField("HMIGeometry", AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.TapNodeElementManager);

        }

        private TapData GetTapData()
        {
            var tap = new TapData(CurrentID) 
            {
                ConnectionDelta = (double)GetFieldValue(CurrentID, DomainElementType.TapNodeElementManager, "TapElevationOffset"),
                TapConnectionType = (TapConnectionTypeEnum)GetFieldValue(CurrentID, DomainElementType.TapNodeElementManager, "TapConnectsAt"),
                ReferenceLinkData = GetLinkDataFromTap(CurrentID)
            };
            // Order matters here: the distance needs ReferenceLinkData from the initializer, and
            // ComputeElevation needs the distance.
            InitializeLengthFromEndNode(tap);
            tap.ComputeElevation();
            return tap;
        }


        private void InitializeLengthFromEndNode(TapData tap)
        {
            var prevComputedVal = (double)GetFieldValue(tap.ID, DomainElementType.TapNodeElementManager, "HMIGeometryReferenceNodeDistanceFromEndPoint");
            var computedVal = GetComputedLengthFromEndPoint(tap);
            // With a stored 25.0, a computed 25.0004 keeps 25.0, while a computed 25.01 refreshes
            // the node and uses 25.01.
            if (ShouldUpdate(computedVal, prevComputedVal))
            {
                _RefNodeField.RefreshReferenceNode(tap.ID);
                tap.LengthFromStartNode = computedVal;
            }
            else
            {
                tap.LengthFromStartNode = prevComputedVal;
            }
        }

        private double GetComputedLengthFromEndPoint(TapData data)
        {
            var point = (GeometryPoint)GetFieldValue(data.ID, DomainElementType.TapNodeElementManager, "HMIGeometry");
            if (data.ReferenceLinkData != null)
            {
                // The tap point is measured against the link's polyline and its
                // DistanceFromRefPoint taken; with no link the distance is 0.
                return GeometryLibraryEx.GetGeometryReferenceNode(
                            data.ReferenceLinkData.Polyline, point, true).DistanceFromRefPoint;
            }
            else
            {
                return 0;
            }
        }


        private bool ShouldUpdate(double computedLength, double persistedLength)
        {
            // A difference of exactly 0.001 or less counts as unchanged.
            return System.Math.Abs(computedLength - persistedLength) > 0.001;
        }


        private ILinkData GetLinkDataFromTap(int tapID)
        {
            // A null topology value gives a null link, so the tap then gets a NaN elevation.
            var linkID = (int?)GetFieldValue(tapID, DomainElementType.TapNodeElementManager, "HMITopologyReferenceNodeLinkID");
            if (linkID.HasValue)
            {
                // Only conduits and channels are loaded, each through its own loader from the
                // factory; any other link type gives no link data.
                switch (this.Data.GetDomainElementTypeForID(linkID.Value))
                {
                    case DomainElementType.ConduitElementManager:
                        return this.FactoryGeneric.GetConduitDataLoader().GetElement(linkID.Value);
                    case DomainElementType.ChannelElementManager:
                        return this.FactoryGeneric.GetChannelDataLoader().GetElement(linkID.Value);
                    default:
                        return null;
                }
            }
            return null;
        }

        protected override ITapNodeData GetNewElementImpl()
        {
            return GetTapData();
        }
    }

}
