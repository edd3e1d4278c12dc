/*
 * Derives a customer node's distribution stop as 1 minus its Demand_DistributionStart value. That
 * value is read in the demand alternative that the scenario selects. Single reads pass a null
 * start through as null, and bulk reads fill missing IDs with 0. The time step never affects the
 * result.
 */
using System;
using System.Collections;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class CustomerNodeDistributionStopField : ResultNonTimeVariantUnitizedFieldBase
    {
        /// <summary>
        /// Demand alternative type ID, used both to ask the scenario for its alternative and to
        /// resolve the start field.
        /// </summary>
        private const int DemandAlternativeTypeID = 20;

        #region Constructors

        public CustomerNodeDistributionStopField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager,
            INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        { }

        #endregion

        /// <summary>
        /// Active and reporting results in every scenario, since the value is computed from input
        /// data.
        /// </summary>
        public override bool IsActive(int scenarioId)
        {
            return true;
        }

        public override bool HasResults(int scenarioId)
        {
            return true;
        }

        /// <summary>
        /// Example: a start value of 0.25 gives 0.75, and a null start returns null.
        /// </summary>
        protected override object GetValueImpl(int elementId, int scenarioId)
        {
            int demandAlternativeID = GetDemandAlternativeId(scenarioId);
            var distributionStart = GetDistributionStartField(demandAlternativeID);

            object reducedValue = distributionStart.GetValue(elementId);

            if (reducedValue == null) return null;

            return 1 - (double)reducedValue;
        }

        /// <summary>
        /// Element IDs come from the result data connection for the requested element types.
        /// </summary>
        protected override IDictionary GetValuesImpl(HmIDCollection domainElementTypeIds, int scenarioId)
        {
            HmIDCollection elementIds = ((ResultDataConnectionBase)ResultDataConnection).ElementIDs(domainElementTypeIds);
            return GetValuesForElementIDsImpl(elementIds, scenarioId);
        }

        /// <summary>
        /// The time step is dropped, so every step yields the same values.
        /// </summary>
        protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep)
        {
            return GetValuesForElementIDsImpl(ids, scenarioID);
        }

        /// <summary>
        /// Builds a typed real dictionary sized to the input, and an empty ID list returns it empty
        /// without resolving any alternative.
        /// </summary>
        private IHmIDToDoubleDictionary GetValuesForElementIDsImpl(HmIDCollection elementIds, int scenarioId)
        {
            int numberOfIDs = elementIds.Count;

            IHmIDToDoubleDictionary returnValues = (IHmIDToDoubleDictionary)TypeLibrary.NewTypedDictionaryFor(FieldDataType.Real, numberOfIDs);

            if (numberOfIDs > 0)
            {
                int demandAlternativeID = GetDemandAlternativeId(scenarioId);
                var distributionStartField = GetDistributionStartField(demandAlternativeID);
                // Reads all start values in one call, then picks out the requested IDs.
                IHmIDToDoubleDictionary startValues = (IHmIDToDoubleDictionary)distributionStartField.GetValues();

                for (int i = 0; i < numberOfIDs; i++)
                {
                    int elementId = elementIds[i];

                    // A customer node with no start value gets 0 here rather than null.
                    if (!startValues.Contains(elementId))
                    {
                        returnValues[elementId] = 0;
                        continue;
                    }

                    // Example: a start of 0.4 stores 0.6.
                    returnValues[elementId] = 1 - startValues[elementId];
                }
            }
            return returnValues;
        }

        private int GetDemandAlternativeId(int scenarioId)
        {
            IScenario scenario = (IScenario)ScenarioManager.Element(scenarioId);

            return scenario.AlternativeID(DemandAlternativeTypeID);
        }

        /// <summary>
        /// Resolves the start field bound to an explicit alternative ID, so no shared field state
        /// has to be re-pointed.
        /// </summary>
        private IField GetDistributionStartField(int alternativeID)
        {
            IField distributionStart = DomainDataSet.FieldManager.AlternativeField("Demand_DistributionStart", DemandAlternativeTypeID, (int)HmiDomainElementType.CustomerNodeType, alternativeID);
            return distributionStart;
        }
    }
}
