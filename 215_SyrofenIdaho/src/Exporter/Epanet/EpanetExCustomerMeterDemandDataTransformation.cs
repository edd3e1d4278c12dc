/*
 * Prepares and writes customer-meter demand rows for the EPANET export. The constructor resolves
 * the exporter's data source and data target. It then looks up demand alternative fields and
 * connectivity start and stop node fields from the domain field manager, and sets the base-flow
 * field to the target's flow unit. AssignCustomerDemandToNode appends up to two demand items per
 * node through the data target. It steers each value into a column by rewriting the shared
 * "sourcefield" entry of the field attributes before each SetModelingElementFieldValue call.
 */
using System.Collections;
using System.Windows.Forms;
using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

using Syrofen.Idaho.Importer.Epanet;

namespace Syrofen.Idaho.Exporter.Epanet
    {
    public sealed class EpanetExCustomerMeterDemandDataTransformation : DataTransformationBase
        {
        private IAlternativeField m_demandAssociatedElementFld;
        private IAlternativeField m_demandBaseFlowFld;
        private IAlternativeField m_demandPatternFld;
        private IAlternativeField m_startDistributionFld;
        private IAlternativeField m_unitDemandLoadIDFld;
        private IAlternativeField m_numberOfLoadingUnitsFld;
        private IAlternativeField m_unitDemandPatternIDFld;
        private IField m_startNodeIDFld;
        private IField m_stopNodeIDFld;
        /// <summary>
        /// The same dictionary handed to the base constructor. AssignCustomerDemandToNode rewrites
        /// its "sourcefield" entry in place, so after a call that writes a row the entry is left as
        /// "PatternID". It must also carry the "sourcesection" entry that the data target reads.
        /// </summary>
        private IDictionary m_fieldAttributes;
        private EpanetExporterDataTarget m_dataTarget;
        private EpanetExporterDataSource m_dataSource;

        public EpanetExCustomerMeterDemandDataTransformation(IField field, IDictionary fieldAttributes,
            DataExchangeBase dataExchange) : base(field, fieldAttributes, dataExchange)
            {
            // Both casts throw InvalidCastException unless the importer is an Exporter whose data
            // source and data target are the EPANET types.
            m_dataSource = (EpanetExporterDataSource) m_importer.ImporterDataSource;
            m_dataTarget = (EpanetExporterDataTarget) ((Domain.DataExchange.Exporter) m_importer).ExporterDataTarget;
            m_fieldAttributes = fieldAttributes;
            // GetTargetUnit returns the flow unit chosen in EpanetExporterDataTarget.SetExporter,
            // so the target must already be attached to the exporter. For a metric coordinate unit
            // this is liters per second; otherwise it is gallons per minute.
            Syrofen.Support.Units.UnitConversionManager.UnitIndex targetFlowUnitIndex = Syrofen.Support.Units.UnitConversionManager.Current.UnitIndexFor(m_dataTarget.GetTargetUnit(Syrofen.Support.Units.Dimension.Flow));

            m_demandAssociatedElementFld = (IAlternativeField) m_importer.DomainDataSet.FieldManager.AlternativeField(m_dataSource.DEMAND_AssociatedElementFN, FieldManager.EpanetDemandClassTypeValue, ItemTypes.Field, 0);

            // Only the base-flow field has its working unit set to that target flow unit index;
            // the other demand fields keep theirs.
            IAlternativeField altFld = (IAlternativeField) m_importer.DomainDataSet.FieldManager.AlternativeField(m_dataSource.DEMAND_BaseFlowFN, FieldManager.EpanetDemandClassTypeValue, ItemTypes.Field, 0);
            m_demandBaseFlowFld = altFld;
            ((IUnitizedField)altFld).WorkingUnitIndex = targetFlowUnitIndex;

            m_demandPatternFld = (IAlternativeField) m_importer.DomainDataSet.FieldManager.AlternativeField(m_dataSource.DEMAND_PatternFN, FieldManager.EpanetDemandClassTypeValue, ItemTypes.Field, 0);

            m_unitDemandLoadIDFld = (IAlternativeField)m_importer.DomainDataSet.FieldManager.AlternativeField(m_dataSource.DEMAND_UnitDemandLoadIDFN, FieldManager.EpanetDemandClassTypeValue, ItemTypes.Field, 0);
            m_unitDemandPatternIDFld = (IAlternativeField)m_importer.DomainDataSet.FieldManager.AlternativeField(m_dataSource.DEMAND_UnitDemandPatternIDFN, FieldManager.EpanetDemandClassTypeValue, ItemTypes.Field, 0);
            m_numberOfLoadingUnitsFld = (IAlternativeField)m_importer.DomainDataSet.FieldManager.AlternativeField(m_dataSource.DEMAND_NumberOfLoadingUnitsFN, FieldManager.EpanetDemandClassTypeValue, ItemTypes.Field, 0);

            m_startDistributionFld = (IAlternativeField) m_importer.DomainDataSet.FieldManager.AlternativeField(m_dataSource.DEMAND_DistributionStartFN, FieldManager.EpanetDemandClassTypeValue, ItemTypes.Field, 0);

            // The start and stop node fields are taken as connectivity domain element fields, with
            // no alternative argument, unlike the demand fields above.
            m_startNodeIDFld = m_importer.DomainDataSet.FieldManager.DomainElementField(m_dataSource.TOURIST_START_NODE_ID_FN, FieldManager.ConnectivityTypeValue, ItemTypes.Field);
            m_stopNodeIDFld = m_importer.DomainDataSet.FieldManager.DomainElementField(m_dataSource.TOURIST_STOP_NODE_ID_FN, FieldManager.ConnectivityTypeValue, ItemTypes.Field);
            }

        /// <summary>
        /// Returns true only when elementType is 54 or 55; every other value gives false.
        /// </summary>
        private bool IsValidDemandNode(int elementType)
            {
            if (55 != elementType && 
                54 != elementType)
                {
                    return false;
                }
            return true;
            }

        /// <summary>
        /// Writes nothing when both flows are zero. Each nonzero flow adds its own item keyed by
        /// nodeId. With baseFlow 2.5 and unitDemandFlow 1.0 the node gets two rows: 2.5 with the
        /// pattern label, and 1.0 with the unit-demand pattern label. The data target re-finds
        /// items by the newest one added for an ID, so the second row's fields land on the second
        /// item.
        /// </summary>
        private void AssignCustomerDemandToNode(EpanetExporterDataTarget dataTarget, int customerMeterID, int nodeId, double baseFlow, int patternId,
            double unitDemandFlow, int unitDemandPatternId)
            {
            object patternLabel;
            // The node label is fetched once and reused for both rows.
            object nodeIdStr = m_dataSource.GetElementLabel(nodeId);

            // baseFlow demand
            if (baseFlow != 0.0)
            {
                // Add reads the section from m_fieldAttributes["sourcesection"] and makes the new
                // item the data target's current item for nodeId.
                dataTarget.Add(null, m_fieldAttributes, nodeId);

                m_fieldAttributes["sourcefield"] = "NodeID";
                dataTarget.SetModelingElementFieldValue(nodeId, nodeIdStr, m_fieldAttributes);
                m_fieldAttributes["sourcefield"] = "BaseDemand";
                dataTarget.SetModelingElementFieldValue(nodeId, baseFlow, m_fieldAttributes);
                m_fieldAttributes["sourcefield"] = "PatternID";
                // A pattern ID of zero or below means no pattern and is written as a null label.
                if (patternId > 0)
                {
                    patternLabel = m_dataSource.GetElementLabel(patternId);
                }
                else
                {
                    patternLabel = null;
                }

                dataTarget.SetModelingElementFieldValue(nodeId, patternLabel, m_fieldAttributes);
            }

            // UnitDemand demand (estimated) - save in addition to baseFlow since it overrides the basedemand
            if (unitDemandFlow != 0.0)
            {
                dataTarget.Add(null, m_fieldAttributes, nodeId);

                m_fieldAttributes["sourcefield"] = "NodeID";
                dataTarget.SetModelingElementFieldValue(nodeId, nodeIdStr, m_fieldAttributes);
                m_fieldAttributes["sourcefield"] = "BaseDemand";
                dataTarget.SetModelingElementFieldValue(nodeId, unitDemandFlow, m_fieldAttributes);
                m_fieldAttributes["sourcefield"] = "PatternID";
                object unitDemandPatternLabel = null;
                if (unitDemandPatternId > 0)
                {
                    unitDemandPatternLabel = m_dataSource.GetElementLabel(unitDemandPatternId);
                }

                dataTarget.SetModelingElementFieldValue(nodeId, unitDemandPatternLabel, m_fieldAttributes);
            }
            }
        }
    }
