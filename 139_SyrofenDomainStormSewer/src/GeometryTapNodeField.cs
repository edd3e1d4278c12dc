/*
 * Extends the base reference-node field so that each refresh of an element's reference node is
 * followed by reading the node's distance from its reference point. When the field's working unit
 * differs from its storage unit, that distance is converted into storage units. The base refresh
 * runs first, so the distance read is the refreshed one.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.StormSewer.Library.TapNode;

namespace Syrofen.Domain.StormSewer
{
    public class GeometryTapNodeField : GeometryReferenceNodeFieldBase
    {
        private TapConnectionElevationUpdater _ElevUpdater;

        public GeometryTapNodeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker, 
                                    TapConnectionElevationUpdater elevUpdater)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
            _ElevUpdater = elevUpdater;
        }


        protected override void RefreshReferenceNodeImpl(GeometryReferenceNode refNode, int elementID, int linkID)
        {
            base.RefreshReferenceNodeImpl(refNode, elementID, linkID);
            UpdateConnectionElevation(refNode, elementID);
        }
        
        private void UpdateConnectionElevation(Syrofen.Support.Support.GeometryReferenceNode refNode, int elementID)
        {
            object distance = refNode.DistanceFromRefPoint;
          
            // If the working unit already equals the storage unit, the raw distance stands as
            // read; otherwise the unit library converts it, with this field as the unit context.
            if (WorkingUnitIndex != StorageUnitIndex)
                distance = UnitLibrary.GetValueInStorageUnit(refNode.DistanceFromRefPoint, this);
        }
    }
}
