/*
 * Unitized result field whose three read paths replace the requested scenario ID with the one from
 * GetActiveStudyID before calling the base. As a result, a scenario without results can be read
 * from the active flushing study instead.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class IdahoUnitizedStudyFlushingField : ResultNonTimeVariantUnitizedFieldBase
    {
        public IdahoUnitizedStudyFlushingField(IDomainDataSet domainDataSet, IFieldType fieldType, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, domainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        { }

        protected override IDictionary GetValuesImpl(HmIDCollection domainElementTypeIDs, int scenarioID)
        {
            return base.GetValuesImpl(domainElementTypeIDs, GetActiveStudyID(ResultDataConnection, scenarioID));
        }
        
        protected override object GetValueImpl(int elementID, int scenarioID)
        {
            return base.GetValueImpl(elementID, GetActiveStudyID(ResultDataConnection, scenarioID));
        }
        
        protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep)
        {
            return base.GetValuesForElementIDsImpl(ids, GetActiveStudyID(ResultDataConnection, scenarioID), timeStep);
        }

        /// <summary>
        /// Returns ActiveFlushingStudyID only when four checks pass in order: the scenario is not
        /// active, it has no results, the connection is an IFlushingResultDataConnection, and the
        /// study ID is non-zero. The type test runs before both casts. Example: an inactive
        /// scenario 5 with no results and study 12 gives 12, while study 0 or an active scenario
        /// gives 5.
        /// </summary>
        public static int GetActiveStudyID(IResultDataConnection resultDataConnection, int scenarioID)
        {
            if (!resultDataConnection.IsActive(scenarioID) && !resultDataConnection.HasResults(scenarioID) && resultDataConnection is IFlushingResultDataConnection && ((IFlushingResultDataConnection)resultDataConnection).ActiveFlushingStudyID != 0)
            {
                return ((IFlushingResultDataConnection)resultDataConnection).ActiveFlushingStudyID;
            }
            return scenarioID;
        }
    }
}
