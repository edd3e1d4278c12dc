/*
 * Computes, for each element in a scenario, whether its initial status is closed, working from
 * alternative data rather than stored results: IsActive and HasResults always return true, and
 * CheckAndOpenResults returns at once. Both public GetValues overloads end in
 * GetValuesForElementIDsImpl. Like GetValueImpl, it finds the element's type, gets that type's
 * status field for the scenario's alternative through the cached GetStatusField, and maps the
 * integer status through IsInitiallyClosed. Reservoirs and tanks have no status field and yield
 * double.NaN, so results mix bool and double values.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water
{
    /// <summary>
    /// Determines whether or not an element is "closed" according to its
    /// initial settings status for the particular scenario.
    /// </summary>
    public class InitiallyClosedField : ResultNonTimeVariantFieldBase
    {
        /// <summary>
        /// Cache from element type and alternative to its status field, filled by GetStatusField.
        /// </summary>
        private Hashtable m_FieldTable = new Hashtable();

        public InitiallyClosedField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        { }

        public override  bool IsActive(int scenarioId)
        {
            return true;
        }

        public override  bool HasResults(int scenarioId)
        {
            return true;
        }

        public override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID)
        {
            // Element IDs for the requested types come from the result connection cast to
            // ResultDataConnectionBase, and that cast throws for any other connection type. The
            // time step 0 is not used by the loop.
            return GetValuesForElementIDsImpl(((ResultDataConnectionBase)ResultDataConnection).ElementIDs(domainElementTypeIDs), scenarioID, 0);
        }

        public override IDictionary GetValues(HmIDCollection ids)
        {
            // Without a scenario argument, the active scenario is used.
            return GetValuesForElementIDsImpl(ids, this.DomainDataSet.ScenarioManager.ActiveScenarioID, 0);
        }

        protected override void CheckAndOpenResults(int scenarioID)
        {
            return;
        }

        protected override object GetValueImpl(int elementID, int scenarioID)
        {
            // The element's type decides both which status field is read and how its value is
            // interpreted.
            DomainElementType domType = (DomainElementType)this.DomainDataSet.DomainElementTypeID(elementID);
            IField field = GetStatusField(domType, scenarioID);
            if (field != null)
            {
                // The status is unboxed to int before mapping; a null value makes the unboxing
                // throw NullReferenceException.
                int val = (int)field.GetValue(elementID);
                return IsInitiallyClosed(domType, val);
            }
            // Reached for tanks and reservoirs, for which GetStatusField returns null.
            return double.NaN;
        }

        protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep)
        {
            // The dictionary is sized to the id count, and each id gets one entry, either a bool
            // or NaN; a duplicate id overwrites its own entry with the same value.
            IHmIDToObjectDictionary retDict = new HmIDToObjectHashtable(ids.Count);

            for (int i = 0; i < ids.Count; i++)   
            {
                int elementID = ids[i];
                DomainElementType domType = (DomainElementType)this.DomainDataSet.DomainElementTypeID(elementID);
                // Thanks to the cache, each type and alternative pair looks up its field once,
                // however many elements of that type are in ids.
                IField field = GetStatusField(domType, scenarioID);
                if (field != null)
                {                   
                    int val = (int)field.GetValue(elementID);
                    retDict[elementID] = IsInitiallyClosed(domType, val);
                }
                else
                {
                    retDict[elementID] = double.NaN;
                }
            }
            return retDict;
        }

        private IField GetStatusField(DomainElementType domType, int scenarioID)
        {
            // The alternative is taken from the given scenario, and the cache is keyed by type and
            // alternative.
            IScenario scenario = (IScenario)base.ScenarioManager.Element(scenarioID);
            int num = scenario.AlternativeID(21);
            // Example: a type whose enum value is 7 with alternative 3 gives the key "7_3".
            string key = ((int)domType).ToString() + "_" + num.ToString();
            if (m_FieldTable.Contains(key))
            {
                return (IField)m_FieldTable[key];
            }
            IField field = null;
            switch (domType)
            {
                // Every valve type listed reads ValveSetting, pipes and check valve pipes read
                // PipeStatus, the two pump types read PumpStatus, and turbines read TurbineStatus.
                case DomainElementType.BaseValveElementManager:
                case DomainElementType.PRVElementManager:
                case DomainElementType.FCVElementManager:
                case DomainElementType.PSVElementManager:
                case DomainElementType.PBVElementManager:
                case DomainElementType.TCVElementManager:
                case DomainElementType.GPVElementManager:
                    field = (IAlternativeField)this.DomainDataSet.FieldManager.AlternativeField("ValveSetting", 21, (int)domType, num);
                    break;
                case DomainElementType.IdahoPipeElementManager:
                case DomainElementType.CheckValvePipe:
                    field = (IAlternativeField)this.DomainDataSet.FieldManager.AlternativeField("PipeStatus", 21, (int)domType, num);
                    break;
                case DomainElementType.StandardPumpElementManager:
                case DomainElementType.VariableSpeedPumpBatteryElementManager:
                    field = (IAlternativeField)this.DomainDataSet.FieldManager.AlternativeField("PumpStatus", 21, (int)domType, num);
                    break;
                case DomainElementType.TurbineElementManager:
                    field = (IAlternativeField)this.DomainDataSet.FieldManager.AlternativeField("TurbineStatus", 21, (int)domType, num);
                    break;
                case DomainElementType.IdahoReservoirElementManager:
                case DomainElementType.IdahoTankElementManager:
                    // Returns before the cache insert, so these types are never stored in
                    // m_FieldTable and go through the switch on each call.
                    return null;
                default:
                    // Any other element type makes both single and bulk reads for it fail with
                    // NotSupportedException.
                    throw new System.NotSupportedException();
            }
            // This line is reached only after the Contains check missed, so Add never meets an
            // existing key.
            m_FieldTable.Add(key, field);
            return field;
        }



        /// <summary>
        /// Counts as closed when the valve is ValveClosedType, the pipe ClosedType, the pump
        /// PumpOffType or the turbine ClosedType. Any other status, and any type not listed here,
        /// gives false.
        /// </summary>
        private bool IsInitiallyClosed(DomainElementType domType, int val)
        {
            switch (domType)
            {
                case DomainElementType.BaseValveElementManager:
                case DomainElementType.PRVElementManager:
                case DomainElementType.FCVElementManager:
                case DomainElementType.PSVElementManager:
                case DomainElementType.PBVElementManager:
                case DomainElementType.TCVElementManager:
                    ValveSettingEnum valveState = (ValveSettingEnum)val;
                    if( valveState != ValveSettingEnum.ValveClosedType)
                        return false;
                    return true;
                case DomainElementType.IdahoPipeElementManager:
                case DomainElementType.CheckValvePipe:
                    PipeStatusEnum pipeStatus = (PipeStatusEnum)val;
                    if( pipeStatus != PipeStatusEnum.ClosedType )
                        return false;
                    return true;
                case DomainElementType.StandardPumpElementManager:
                case DomainElementType.VariableSpeedPumpBatteryElementManager:
                    PumpStatusEnum pumpStatus = (PumpStatusEnum)val;
                    if( pumpStatus != PumpStatusEnum.PumpOffType )
                        return false;
                    return true;
                case DomainElementType.TurbineElementManager:
                    TurbineStatusEnum turbinestate = (TurbineStatusEnum)val;
                    if (turbinestate != TurbineStatusEnum.ClosedType)
                        return false;
                    return true;
                default:
                    return false;
            }

        }
        
    }
}
