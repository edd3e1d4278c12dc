/*
 * Resolves end-node elevations for pressure pipe polylines by node type. The constructor binds
 * elevation fields for pressure junctions, wet wells and air valves, each in the working unit of
 * the transformed field. GetNodeElevation picks among them by the node's domain element type id
 * and falls back to the base class for any other type.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using static Syrofen.Support.Units.UnitConversionManager;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    public class GeometryPolyline3DPressurePipe : GeometryPolyline3DDataTransformation
    {
        public GeometryPolyline3DPressurePipe(IField field, System.Collections.IDictionary fieldAttributes,
            DataExchangeBase dataExchange)
            : base(field, fieldAttributes, dataExchange)
        {
            m_pressureJunctionElevationField = (IUnitizedField)
                m_importer.DomainDataSet.FieldManager.DomainElementField("Physical_PressureJunctionElevation", "Physical",
                "PressureJunction");
            m_pressureJunctionElevationField.WorkingUnitIndex = ((IUnitizedField)m_field).WorkingUnitIndex;

            // For wet wells, the tank base elevation serves as the node elevation.
            m_wetWellBaseElevationField = (IUnitizedField)
                m_importer.DomainDataSet.FieldManager.DomainElementField("Physical_TankBaseElevation", "Physical", "WetWell");
            m_wetWellBaseElevationField.WorkingUnitIndex = ((IUnitizedField)m_field).WorkingUnitIndex;

            m_airValveElevationField = (IUnitizedField)
                m_importer.DomainDataSet.FieldManager.DomainElementField("Physical_AirValveElevation", "Physical", "AirValve");
            m_airValveElevationField.WorkingUnitIndex = ((IUnitizedField)m_field).WorkingUnitIndex;
        }

        protected override double GetNodeElevation(int nodeId)
        {
            int domainElementTypeId = m_importer.DomainDataSet.DomainElementTypeID(nodeId);
            // Type ids 12, 13 and 301 select the wet-well, pressure-junction and air-valve fields.
            // Unlike the tap and lateral classes, a NaN here is returned unchanged.
            switch (domainElementTypeId)
            {
                case 12:
                    return m_wetWellBaseElevationField.GetDoubleValue(nodeId);
                case 13:
                    return m_pressureJunctionElevationField.GetDoubleValue(nodeId);
                case 301:
                    return m_airValveElevationField.GetDoubleValue(nodeId);
                default:
                    return base.GetNodeElevation(nodeId);
            }
        }

        private IUnitizedField m_pressureJunctionElevationField;
        private IUnitizedField m_wetWellBaseElevationField;
        private IUnitizedField m_airValveElevationField;
    }
}
