/*
 * Gives lateral polylines their node elevations. Tap nodes use the derived connection-elevation
 * result and all other nodes use the base lookup, with NaN from either source mapped to 0.
 */
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using static Syrofen.Support.Units.UnitConversionManager;
using Syrofen.Domain;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    public class GeometryPolyline3DLateral : GeometryPolyline3DDataTransformation
    {
        public GeometryPolyline3DLateral(IField field, System.Collections.IDictionary fieldAttributes,
            DataExchangeBase dataExchange)
            : base(field, fieldAttributes, dataExchange)
        {
            m_tapElevationField =
                (IUnitizedField)
                m_importer.DomainDataSet.FieldManager.ResultField("TapNodeDerivedResults_ConnectionElevation",
                "GravityDerivedEngine", "TapNodeDerivedResults");
            m_tapElevationField.WorkingUnitIndex = ((IUnitizedField)m_field).WorkingUnitIndex;
        }

        protected override double GetNodeElevation(int nodeId)
        {
            double value;
            // The node's type id is compared with the TapNodeElementManager enum value, and any
            // other type falls through to the base lookup.
            if (m_importer.DomainDataSet.DomainElementTypeID(nodeId) != (int) Syrofen.Domain.DomainElementType.TapNodeElementManager)
            {
                value = base.GetNodeElevation(nodeId);
            }
            else
            {
                value = m_tapElevationField.GetDoubleValue(nodeId);
            }
            // The NaN check covers both branches, so a missing base elevation also becomes 0.
            if (double.IsNaN(value))
            {
                value = 0;
            }
            return value;
        }

            private IUnitizedField m_tapElevationField;
    }
}
