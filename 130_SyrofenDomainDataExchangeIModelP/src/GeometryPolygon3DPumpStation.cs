/*
 * Computes an elevation for a pump station from the pumps that reference it. The constructor
 * builds a one-entry filter on the pumps' station field and resolves the pump elevation field
 * named in the field attributes. GetElevation reuses that filter for each station and returns the
 * lowest elevation among the matching pumps.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    public class GeometryPolygon3DPumpStation : GeometryPolygon3DDataTransformation
    {
        FilterContextCollection m_pumpStationFilter;
        IUnitizedField m_pumpInvertElevationField;
        
        public GeometryPolygon3DPumpStation(IField field, System.Collections.IDictionary fieldAttributes,DataExchangeBase dataExchange)
            : base (field, fieldAttributes,dataExchange)
        {
            IField m_domainElementTypeIDField = m_importer.DomainDataSet.FieldManager.DomainElementField(
                "Physical_PumpStation", StandardAlternativeName.Physical
                , StandardDomainElementTypeName.BasePump);
           
            // The filter starts with a null value and GetElevation overwrites entry 0 on every
            // call, so the filter is state that this instance's calls share.
            m_pumpStationFilter = new FilterContextCollection(1);
            m_pumpStationFilter.Add(m_domainElementTypeIDField, ComparisonOperator.EqualTo, null);
            // The "pumpelevationfieldname" attribute must name a unitized field on the base pump
            // type, because the cast below requires it.
            string pumpInvertFieldName = (string)fieldAttributes["pumpelevationfieldname"];
            m_pumpInvertElevationField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField(
                pumpInvertFieldName, StandardAlternativeName.Physical, StandardDomainElementTypeName.BasePump);

            // Pump elevations are read in the same working unit as the transformed field, so the
            // returned value needs no further conversion before UOR handling.
            m_pumpInvertElevationField.WorkingUnitIndex = ((IUnitizedField)m_field).WorkingUnitIndex;

        }
        
        protected override double GetElevation(DataTransformationContext context)
        {
            m_pumpStationFilter[0].Value = context.OldElementID;
            using (IHmIDDelayedCollection ids = (m_importer.DomainDataSet.DomainElementManager(StandardDomainElementTypeName.BasePump))
                .SelectElementIDs(new SortContextCollection(0), m_pumpStationFilter) )
            {
                double? maxElevationFromPumps=null;

                for (int i = 0; i < ids.Count; i++)
                {
                    double elevation = m_pumpInvertElevationField.GetDoubleValue(ids[i]);
                    // Math.Min keeps the smallest value seen so far. For example, pumps at 12.0
                    // and 10.5 give 10.5.
                    maxElevationFromPumps=maxElevationFromPumps.HasValue? Math.Min(maxElevationFromPumps.Value,elevation):elevation;
                }

                // A station that no pump references gets 0.0.
                return maxElevationFromPumps.HasValue ? maxElevationFromPumps.Value : 0.0;
            }
        }
        
    }
}
