/*
 * Result field for flushing event ids that sends each read to the ID chosen by
 * IdahoUnitizedStudyFlushingField.GetActiveStudyID instead of the requested scenario, then
 * delegates to the referenced-field base class. The base reads the active flushing study when
 * three things hold: the scenario is not active, it has no results, and the connection has a
 * non-zero active study. Otherwise the base reads the scenario unchanged.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class IdahoStudyFlushingEventIdField : ResultNonTimeVariantReferencedFieldBase
    {
        public IdahoStudyFlushingEventIdField(IDomainDataSet domainDataSet, IFieldType fieldType, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, domainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        { }

        protected override IDictionary GetValuesImpl(HmIDCollection domainElementTypeIDs, int scenarioID)
        {
            return base.GetValuesImpl(domainElementTypeIDs, IdahoUnitizedStudyFlushingField.GetActiveStudyID(ResultDataConnection, scenarioID));
        }
        
        protected override object GetValueImpl(int elementID, int scenarioID)
        {
            return base.GetValueImpl(elementID, IdahoUnitizedStudyFlushingField.GetActiveStudyID(ResultDataConnection, scenarioID));
        }
        
        protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep)
        {
            // The time step passes through unchanged; only the scenario ID is swapped.
            return base.GetValuesForElementIDsImpl(ids, IdahoUnitizedStudyFlushingField.GetActiveStudyID(ResultDataConnection, scenarioID), timeStep);
        }
    }
}
