/*
 * Provides result fields whose values vary by time step. The public reads call CheckAndOpenResults
 * for the scenario before delegating to a virtual Impl method. By default that method forwards to
 * the result record data broker and passes the field's Name as the field type name. Overloads
 * without a scenario take the active scenario and its active time step from ScenarioManager.
 * Subclasses override the Impl methods to change the returned values, as the unitized subclass
 * does for unit conversion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class ResultTimeVariantFieldBase : ResultFieldBase, IResultTimeVariantField
    {
        #region Implement IResultTimeVariantField

        public object GetValue(int elementID, int scenarioID, int timeStep)
        {
            CheckAndOpenResults(scenarioID);

            return GetValueImpl(elementID, scenarioID, timeStep);
        }

        public Array GetValuesOverTime(int elementID, int scenarioID)
        {
            CheckAndOpenResults(scenarioID);

            return GetValuesOverTimeImpl(elementID, scenarioID);
        }

        public IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, int timeStep)
        {
            CheckAndOpenResults(scenarioID);

            return GetValuesImpl(domainElementTypeIDs, scenarioID, timeStep);
        }

        /// <summary>
        /// Uses every domain element type the field type supports.
        /// </summary>
        public Array GetUniqueValues(int scenarioID, int timeStep)
        {
            return GetUniqueValues(scenarioID, timeStep, this.ResultFieldType.SupportedDomainElementTypeIDs());
        }

        public Array GetUniqueValues(int scenarioID, int timeStep, HmIDCollection domainElementTypeIDs)
        {
            CheckAndOpenResults(scenarioID);

            return GetUniqueValuesImpl(scenarioID, timeStep, domainElementTypeIDs);
        }

        public IDictionary GetValuesForElementIDs(HmIDCollection ids, int scenarioID, int timeStep)
        {
            CheckAndOpenResults(scenarioID);

            return GetValuesForElementIDsImpl(ids, scenarioID, timeStep);
        }
        #endregion

        /// <summary>
        /// Uses the active scenario's active time step; the GetValues it calls runs
        /// CheckAndOpenResults again for the same scenario.
        /// </summary>
        public override IDictionary GetValues()
        {
            CheckAndOpenResults(this.ScenarioManager.ActiveScenarioID);

            return GetValues(this.ResultFieldType.SupportedDomainElementTypeIDs(),
                this.ScenarioManager.ActiveScenarioID, ((IScenario)ScenarioManager.Element(ScenarioManager.ActiveScenarioID)).ActiveTimeStep);
        }

        public override IDictionary GetValues(HmIDCollection ids)
        {
            CheckAndOpenResults(this.ScenarioManager.ActiveScenarioID);

            // This goes through GetValuesForElementIDsImpl, so subclass
            // overrides of that method apply here.
            return GetValuesForElementIDsImpl(ids,
                this.ScenarioManager.ActiveScenarioID, ((IScenario)ScenarioManager.Element(ScenarioManager.ActiveScenarioID)).ActiveTimeStep);
        }

        /// <summary>
        /// Has no CheckAndOpenResults of its own, because the three-argument GetValue it calls does
        /// that.
        /// </summary>
        public override object GetValue(int elementID)
        {
            return GetValue(elementID, this.ScenarioManager.ActiveScenarioID,
                ((IScenario)ScenarioManager.Element(ScenarioManager.ActiveScenarioID)).ActiveTimeStep);
        }

        public ResultTimeVariantFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType,
            IScenarioManager scenarioManager, INumericalEngineType numericalEngineType,
            IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType,
            resultRecordDataBroker)
        { }

        /// <summary>
        /// The field's Name is passed as the broker's field type name; this is true of every
        /// default Impl here.
        /// </summary>
        protected virtual IDictionary GetValuesImpl(HmIDCollection domainElementTypeIDs, 
            int scenarioID, int timeStep)
        {
            return this.ResultRecordDataBroker.GetValues(domainElementTypeIDs, scenarioID, this.Name, timeStep);
        }
        
        protected virtual Array GetValuesOverTimeImpl(int elementID, int scenarioID)
        {
            return this.ResultRecordDataBroker.GetValuesOverTime(elementID, scenarioID, this.Name);
        }

        /// <summary>
        /// Goes through the public GetValues, so results are opened again and any GetValuesImpl
        /// override applies before duplicates are reduced.
        /// </summary>
        protected virtual Array GetUniqueValuesImpl(int scenarioID, int timeStep,
            HmIDCollection domainElementTypeIDs)
        {
            return GetUniqueValuesBasic(this.GetValues(domainElementTypeIDs, scenarioID, timeStep));
        }

        protected virtual object GetValueImpl(int elementID, int scenarioID, int timeStep)
        {
            return this.ResultRecordDataBroker.GetValue(elementID, scenarioID, this.Name, timeStep);
        }
    }
}
