/*
 * Point-based counterpart of the tap node reference field. Each call to RefreshRefNodeDataSpecific
 * for an element first lets the base refresh the node's data. It then reads the node's distance
 * from its reference point and, when working and storage units differ, converts that distance into
 * storage units.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.StormSewer.Library.TapNode;

namespace Syrofen.Domain.StormSewer
{
    public class GeometryTapNodePointField : GeometryPointReferenceNodeFieldBase
    {
        private TapConnectionElevationUpdater _ElevUpdater;

        public GeometryTapNodePointField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker, 
                                         TapConnectionElevationUpdater elevUpdater)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
            _ElevUpdater = new TapConnectionElevationUpdater(domainDataSet);
        }

        protected override void RefreshRefNodeDataSpecific(int elementID, int linkID, GeometryReferenceNode refNode)
        {
            base.RefreshRefNodeDataSpecific(elementID, linkID, refNode);

            // Called after the base step so the distance it reads reflects the just-refreshed
            // node.
            UpdateConnectionElevation(refNode, elementID);
        }

        private void UpdateConnectionElevation(Syrofen.Support.Support.GeometryReferenceNode refNode, int elementID)
        {
            object distance = refNode.DistanceFromRefPoint;

            // Conversion happens only when the units differ, and it uses this field as the unit
            // context for the unit library.
            if (WorkingUnitIndex != StorageUnitIndex)
                distance = UnitLibrary.GetValueInStorageUnit(refNode.DistanceFromRefPoint, this);
        }
    }
}
