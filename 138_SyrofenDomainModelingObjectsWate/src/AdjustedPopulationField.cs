/*
 * Computes a per-element population count from the unit-demand loads assigned to each element, and
 * exposes it as a non-time-variant, unitized result field. Each single-element or batch request
 * first points the load-collection and row-count fields at the scenario's unit-demand alternative.
 * It then sums, over the element's collection rows, the load type's population equivalent
 * multiplied by that row's number of loading units. Population equivalents come from
 * support-element fields and are cached per load id, with the cache cleared at the start of every
 * request. Statistics are built from the same batch values.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class AdjustedPopulationField : ResultNonTimeVariantUnitizedFieldBase
    {
        /// <summary>
        /// Both constants are type IDs: one selects the alternative that owns the load collection,
        /// and the other selects the support element whose fields describe each load type.
        /// </summary>
        private const int UnitDemandAlternativeTypeID = 20;
        private const int UnitDemandLoadSupportElementTypeID = 62;

        /// <summary>
        /// These three support-element fields are read with a load id as the key. They supply the
        /// load type, its population equivalent and the flag that decides whether the load counts
        /// at all.
        /// </summary>
        private IField m_fieldUnitDemandLoadType;
        private IUnitizedField m_fieldPopEquivalent;
        private IField m_fieldReportEquivalentPop;
        /// <summary>
        /// These two alternative fields only return data for the intended scenario after their
        /// ActiveAlternativeID has been set, which every request does before reading them.
        /// </summary>
        private IField m_fieldUnitLoadCollection;
        private IField m_fieldCountField;
        /// <summary>
        /// Maps a load id to its computed population equivalent (a double). The map is rebuilt at
        /// the start of every request, so values are shared between the elements of one batch but
        /// never carried over between calls.
        /// </summary>
        private Hashtable m_cachedPopEquivalences;

        #region Constructors
        public AdjustedPopulationField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager,
                                    INumericalEngineType numericalEngineType,
                                    IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
            :
            base(domainDataSet, fieldType, scenarioManager, numericalEngineType,
                                resultRecordType, resultRecordDataBroker)
        {
            InitializeFields();
        }
        #endregion

        #region Overrides of ResultFieldBase

        /// <summary>
        /// The values are calculated from input data rather than read from an engine results file,
        /// so the field reports itself as active and as having results for every scenario.
        /// </summary>
        public override bool IsActive(int scenarioId)
        {
            return true;
        }

        public override bool HasResults(int scenarioId)
        {
            return true;
        }

        public override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID)
        {
            // Expands the element type IDs into element IDs through the result data connection,
            // then computes the values for that scenario. The time step is always 0 because the
            // value does not vary with time.
            return GetValuesForElementIDsImpl(((ResultDataConnectionBase)ResultDataConnection).ElementIDs(domainElementTypeIDs), scenarioID, 0);
        }

        public override IDictionary GetValues(HmIDCollection ids)
        {
            return GetValuesForElementIDsImpl(ids, DomainDataSet.ScenarioManager.ActiveScenarioID, 0);
        }
        #endregion

        #region Overrides of ResultNonTimeVariantFieldBase

        protected override void CheckAndOpenResults(int scenarioID)
        {
            // nothing to open just math...
        }

        protected override double[] GetStatisticsImpl(int scenarioID, StatisticType[] statTypes, HmIDCollection domainElementTypeIDs, FilterContextCollection filterContexts)
        {
            // Statistics are taken over one dictionary holding the values of every supported
            // element type in the scenario, so they are computed from the same figures the batch
            // path returns.
            return StatisticsLibrary.GetStatisticValues(new IDictionary[] { GetValues(((IResultFieldType)FieldType).SupportedDomainElementTypeIDs(), scenarioID) }, statTypes);
        }

        protected override object GetValueImpl(int elementID, int scenarioID)
        {
            // Starting with an empty cache makes this call read population equivalents fresh from
            // the current support-element data.
            m_cachedPopEquivalences = new Hashtable();
            IScenario scenario = (IScenario)ScenarioManager.Element(scenarioID);

            // The unit-demand alternative is taken from the requested scenario, not from the
            // active one. Both alternative fields must be switched to it before the count or the
            // collection is read, or they would return another alternative's rows.
            int alternativeID = scenario.AlternativeID(UnitDemandAlternativeTypeID);

            ((IAlternativeField)m_fieldUnitLoadCollection).ActiveAlternativeID = alternativeID;
            ((IAlternativeField)m_fieldCountField).ActiveAlternativeID = alternativeID;

            //get the count of the number of rows in the collection
            int count = (int)m_fieldCountField.GetValue(elementID);
            // A zero or negative row count skips reading the collection and yields 0.0.
            if (count > 0)
            {
                ICollectionFieldListManager manager = (ICollectionFieldListManager)m_fieldUnitLoadCollection.GetValue(elementID);
                return GetPopCount(manager, count);
            }
            return 0.0;
        }

        protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep)
        {
            m_cachedPopEquivalences = new Hashtable();
            IScenario scenario = (IScenario)ScenarioManager.Element(scenarioID);

            int alternativeID = scenario.AlternativeID(UnitDemandAlternativeTypeID);

            ((IAlternativeField)m_fieldUnitLoadCollection).ActiveAlternativeID = alternativeID;
            ((IAlternativeField)m_fieldCountField).ActiveAlternativeID = alternativeID;

            //get the count of the number of rows in the collection
            IHmIDToDoubleDictionary values = DictionaryLibrary.NewHmIDToDoubleDictionary(ids.Count);
            int count;
            int id;
            // This mirrors GetValueImpl for each id. Because the cache is shared across the loop,
            // a load type used by many elements is looked up only once per batch.
            for (int i = 0; i < ids.Count; i++)
            {
                id = ids[i];
                count = (int)m_fieldCountField.GetValue(id);
                if (count == 0)
                {
                    values[id] = 0.0;
                }
                else
                {
                    ICollectionFieldListManager manager = (ICollectionFieldListManager)m_fieldUnitLoadCollection.GetValue(id);
                    values[id] = GetPopCount(manager, count);                    
                }
            }
            return values;
        }

        #endregion


        private void InitializeFields()
        {
            m_fieldUnitDemandLoadType = DomainDataSet.FieldManager.SupportElementField("UnitDemandLoadType", UnitDemandLoadSupportElementTypeID);
            m_fieldPopEquivalent = (IUnitizedField)DomainDataSet.FieldManager.SupportElementField("PopulationEquivalent", UnitDemandLoadSupportElementTypeID);
            m_fieldReportEquivalentPop = DomainDataSet.FieldManager.SupportElementField("ReportPopEquivalent", UnitDemandLoadSupportElementTypeID);
            m_fieldUnitLoadCollection = DomainDataSet.FieldManager.AlternativeField("UnitDemandLoadCollection", UnitDemandAlternativeTypeID, 51, 0);
            m_fieldCountField = DomainDataSet.FieldManager.AlternativeField("UnitDemandLoadCollectionCount", UnitDemandAlternativeTypeID, 51, 0);

        }

        /// <summary>
        /// The row count comes from the separate count field, while the early return tests the
        /// manager's own Count. Rows are read by index from 0 to count-1.
        /// </summary>
        private double GetPopCount(ICollectionFieldListManager manager, int count)
        {
            double popCount = 0.0;
            if (manager.Count == 0 )
            {
                return popCount;
            }
            // The column names are formed from the collection name plus a suffix. They give the
            // load id and the number of loading units stored in each row.
            IField unitDemandLoadType = manager.Field("UnitDemandLoadCollection_UnitDemandLoadID");
            IUnitizedField numberOfLoadingUnits = (IUnitizedField)manager.Field("UnitDemandLoadCollection_NumberOfLoadingUnits");
            object typeObj;

            for (int k = 0; k < count; k++)
            {
                typeObj = unitDemandLoadType.GetValue(k);
                // A row with no load type assigned (null or DBNull) adds nothing to the total.
                if (typeObj != null && typeObj != DBNull.Value)
                {
                    // For example, a row with 4 loading units whose load type has a population
                    // equivalent of 3.5 adds 14. A second row of 10 units of a population-based
                    // type adds 10, giving a total of 24.
                    popCount += GetPopEquivalent((int)typeObj) * numberOfLoadingUnits.GetDoubleValue(k);
                }
            }
            return popCount;
        }

        /// <summary>
        /// Cached results are returned as they are. Otherwise the equivalent is 0 when the load is
        /// not reported as population, 1 for population-based loads (so each loading unit counts as
        /// one person), and the stored PopulationEquivalent value for every other type.
        /// </summary>
        private double GetPopEquivalent(int unitLoadID)
        {
            if (m_cachedPopEquivalences.Contains(unitLoadID))
            {
                return (double)m_cachedPopEquivalences[unitLoadID];
            }
            double popEq = 1.0;
            bool reportPop = (bool)m_fieldReportEquivalentPop.GetValue(unitLoadID);
            UnitDemandLoadTypeEnum type = (UnitDemandLoadTypeEnum)m_fieldUnitDemandLoadType.GetValue(unitLoadID);
            if (!reportPop)
            {
                popEq = 0.0;
            }
            else if (type != UnitDemandLoadTypeEnum.PopulationBasedType)
            {
                popEq = m_fieldPopEquivalent.GetDoubleValue(unitLoadID);
            }
            // Hashtable.Add would throw on a duplicate key. The Contains check above means each
            // load id is added only once per request.
            m_cachedPopEquivalences.Add(unitLoadID, popEq);
            return popEq;
        }
        #region Unitize overrides

        /// <summary>
        /// The field's working unit is the population-equivalent field's working unit, so reading
        /// or setting it here changes that field as well.
        /// </summary>
        public override UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return m_fieldPopEquivalent.WorkingUnitIndex;
            }
            set
            {
                m_fieldPopEquivalent.WorkingUnitIndex = value;
            }
        }
        #endregion
    }
}
