using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    // The constructor of GeometryPolyline3DDataTransformation: the link's end nodes from its type's
    // topology, the node elevation field the map names ("nodeelevationfieldname",
    // "nodeelevationalternativetype"; a node's physical ground elevation by default) and the link
    // type's diameter field ("linkdiameterfieldname", "linkdiameteralternativetype", Physical by
    // default), read in the geometry's working unit.
    public partial class GeometryPolyline3DDataTransformation
    {
        public GeometryPolyline3DDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange)
            : base(field, fieldAttributes, dataExchange)
        {
            m_nodeElevationFieldName = (string)fieldAttributes["nodeelevationfieldname"] ?? "Physical_GroundElevation";
            m_nodeElevationAlternativeTypeName = (string)fieldAttributes["nodeelevationalternativetype"] ?? "Physical";
            m_elevationFieldMap = new Dictionary<int, IUnitizedField>();
            string linkTypeName = ((IDomainElementField)m_field).DomainElementType.Name;
            m_startNodeIdField = m_importer.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology", linkTypeName);
            m_stopNodeIdField = m_importer.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology", linkTypeName);
            string diameterFieldName = (string)fieldAttributes["linkdiameterfieldname"];
            if (!String.IsNullOrEmpty(diameterFieldName))
            {
                m_linkDiameterField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField(diameterFieldName,
                    (string)fieldAttributes["linkdiameteralternativetype"] ?? "Physical", linkTypeName);
                m_linkDiameterField.WorkingUnitIndex = ((IUnitizedField)m_field).WorkingUnitIndex;
            }
        }
    }
}
