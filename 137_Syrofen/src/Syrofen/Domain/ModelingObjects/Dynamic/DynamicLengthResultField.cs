/*
 * Gives a per-conduit length value computed from scenario input rather than read from a results
 * file. For a scenario it takes the physical and geometric alternatives and checks a
 * user-defined-length flag. Flagged conduits use their user-defined length unrounded; others use
 * the geometry scaled length, rounded to the data set's HmRoundToNearest step. InitializeFields
 * must run before any field read: it fetches the three alternative fields and the rounding field
 * and sets them to the working unit, and the public value methods call it first. Requests for more
 * than 500 ids go to one bulk query on the data connection.
 */
using System;
using System.Collections;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    public class DynamicLengthResultField : ResultNonTimeVariantUnitizedFieldBase
    {
        /// <summary>
        /// Id count above which GetValuesBasic uses one bulk query instead of reading fields per
        /// element; exactly 500 ids still take the per-element path.
        /// </summary>
        protected const int GetValuesPerformanceThreshold = 500;
        /// <summary>
        /// Alternative type ids handed to IScenario.AlternativeID and to the field lookups.
        /// ConduitElementTypeID is the only element type those lookups use.
        /// </summary>
        private const int PhysicalAlternativeTypeID = 4;
        private const int GeometricAlternativeTypeID = 1;
        private const int ConduitElementTypeID = 21;

        /// <summary>
        /// The constructor's WorkingUnitIndex assignment reaches the setter while userDefinedField
        /// is still null, so it only records the unit; InitializeFields applies it to the fields
        /// later.
        /// </summary>
        public DynamicLengthResultField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
            // Make sure that the default unit lib unit is set to the storage unit.
            WorkingUnitIndex = StorageUnitIndex;
        }

        /// <summary>
        /// Returns true for every scenario id without consulting the scenario; HasResults below
        /// does the same.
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
        /// Element type id for InitializeFields' lookups; it is set to the conduit type on each
        /// call and is -1 only before the first.
        /// </summary>
        private int m_intCurrentDomType = -1;

        /// <summary>
        /// The scenario id must name an IScenario or the cast throws. GetValueImpl repeats the same
        /// alternative lookup and field setup, so it also works when called on its own.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID)
        {
            // Get alternatives
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
            int physAltId = scenario.AlternativeID(PhysicalAlternativeTypeID);
            int geomAltId = scenario.AlternativeID(GeometricAlternativeTypeID);

            InitializeFields(geomAltId, physAltId);

            // Open scenario's results file.
            CheckAndOpenResults(scenarioID);

            // Retrieve value for the specified element(s).
            return GetValueImpl(elementID, scenarioID);
        }

        /// <summary>
        /// Element ids come from the result data connection for the requested types. The same type
        /// list is passed on for the bulk query when more than 500 ids come back.
        /// </summary>
        public override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID)
        {
            // Get alternatives
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
            int physAltId = scenario.AlternativeID(PhysicalAlternativeTypeID);
            int geomAltId = scenario.AlternativeID(GeometricAlternativeTypeID);

            InitializeFields(geomAltId, physAltId);

            double roundToNearest = m_roundToNearest.GetDoubleValue(DomainDataSet.Id);

            return GetValuesBasic(((ResultDataConnectionBase)ResultDataConnection).ElementIDs(domainElementTypeIDs), scenarioID, roundToNearest, domainElementTypeIDs);
        }

        /// <summary>
        /// Uses the active scenario and always queries the conduit type, whatever ids are passed.
        /// </summary>
        public override IDictionary GetValues(HmIDCollection ids)
        {
            // Get alternatives
            int scenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
            int physAltId = scenario.AlternativeID(PhysicalAlternativeTypeID);
            int geomAltId = scenario.AlternativeID(GeometricAlternativeTypeID);

            InitializeFields(geomAltId, physAltId);

            double roundToNearest = m_roundToNearest.GetDoubleValue(DomainDataSet.Id);

            return GetValuesBasic(ids, DomainDataSet.ScenarioManager.ActiveScenarioID, roundToNearest, new HmIDCollection(new int[] { ConduitElementTypeID }));
        }

        /// <summary>
        /// The unboxing cast works because both branches of GetValueImpl return a boxed double.
        /// </summary>
        public override double GetDoubleValue(int elementID)
        {
            // Get alternatives
            int scenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
            int physAltId = scenario.AlternativeID(PhysicalAlternativeTypeID);
            int geomAltId = scenario.AlternativeID(GeometricAlternativeTypeID);

            InitializeFields(geomAltId, physAltId);

            // Open scenario's results file.
            CheckAndOpenResults(scenarioID);

            // Retrieve value for the specified element(s).
            return (double)GetValueImpl(elementID, scenarioID);
        }

        #region Protected Methods

        /// <summary>
        /// Left empty: lengths are read from alternative fields, so there is no results file to
        /// open.
        /// </summary>
        protected override void CheckAndOpenResults(int scenarioID)
        {
        }

        /// <summary>
        /// Statistics cover every element of the requested types unless filters are given; in that
        /// case only the values of elements that pass the filters are kept.
        /// </summary>
        protected override double[] GetStatisticsImpl(int scenarioID, StatisticType[] statTypes, HmIDCollection domainElementTypeIDs, FilterContextCollection filterContexts)
        {
            IHmIDToDoubleDictionary values = (IHmIDToDoubleDictionary)GetValues(domainElementTypeIDs, scenarioID);

            if (filterContexts != null && !filterContexts.IsEmpty)
            {
                HmIDCollection actualElementTypes = new HmIDCollection(domainElementTypeIDs.Count);

                for (int i = 0; i < domainElementTypeIDs.Count; i++)
                {
                    // A type with sub-types is replaced by them, and one without sub-types stays
                    // itself; for example, a type with sub-types {A, B} contributes A and B but
                    // not its own id.
                    HmIDCollection subElementTypes = DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeIDs[i]).SubElementTypes();

                    if (subElementTypes.Count == 0)
                        actualElementTypes.Add(domainElementTypeIDs[i]);
                    else
                        actualElementTypes.AddRange(subElementTypes);
                }

                IHmIDToDoubleDictionary filteredValues = new HmIDToDoubleHashtable(values.Count);

                for (int i = 0; i < actualElementTypes.Count; i++)
                {
                    using (IHmIDDelayedCollection elementIDs = DomainDataSet.DomainElementManager(actualElementTypes[i]).SelectElementIDs(new SortContextCollection(), filterContexts))
                    {
                        for (int j = 0; j < elementIDs.Count; j++)
                        {
                            int elementID = elementIDs[j];
                            // Only element ids returned by the filtered selection are copied, so
                            // the statistics cover that subset.
                            filteredValues[elementID] = values[elementID];
                        }
                    }
                }

                values = filteredValues;
            }

            return StatisticsLibrary.GetStatisticValues(new IDictionary[] { values }, statTypes);
        }

        protected override object GetValueImpl(int elementID, int scenarioID)
        {
            // Get alternatives
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
            int physAltId = scenario.AlternativeID(PhysicalAlternativeTypeID);
            int geomAltId = scenario.AlternativeID(GeometricAlternativeTypeID);

            InitializeFields(geomAltId, physAltId);

            double roundToNearest = m_roundToNearest.GetDoubleValue(DomainDataSet.Id);
            bool userDefined;
            object length = GetValueBasic(elementID, scenarioID, out userDefined);

            // User-defined lengths come back as entered, and only scaled lengths are rounded. For
            // example, a user-defined 12.34 stays 12.34, while a scaled 12.34 with a step of 0.5
            // becomes 12.5.
            return userDefined ? length : GetRoundedLength((double)length, roundToNearest);
        }

        /// <summary>
        /// Relies on InitializeFields having fetched the fields; this method only points them at
        /// the scenario's alternatives before reading.
        /// </summary>
        protected double GetValueBasic(int elementID, int scenarioID, out bool isUserDefined)
        {
            // Get alternatives
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
            int physAltId = scenario.AlternativeID(PhysicalAlternativeTypeID);
            int geomAltId = scenario.AlternativeID(GeometricAlternativeTypeID);

            // The chained assignment points both physical fields at the physical alternative,
            // while the scaled length reads the geometric one.
            isUserDefinedLengthField.ActiveAlternativeID = userDefinedField.ActiveAlternativeID = physAltId;
            scaledLengthField.ActiveAlternativeID = geomAltId;
            isUserDefined = false;

            double length;

            if ((bool)isUserDefinedLengthField.GetValue(elementID))
            {
                length = ((IUnitizedField)userDefinedField).GetDoubleValue(elementID);
                isUserDefined = true;
            }
            else
            {
                length = ((IUnitizedField)scaledLengthField).GetDoubleValue(elementID);
            }

            return length;
        }

        protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep)
        {
            // Get alternatives
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
            int physAltId = scenario.AlternativeID(PhysicalAlternativeTypeID);
            int geomAltId = scenario.AlternativeID(GeometricAlternativeTypeID);

            InitializeFields(geomAltId, physAltId);

            double roundToNearest = m_roundToNearest.GetDoubleValue(DomainDataSet.Id);

            return GetValuesBasic(ids, scenarioID, roundToNearest, new HmIDCollection(new int[] { ConduitElementTypeID }));
        }

        /// <summary>
        /// Rounds to the nearest multiple of toNearest, and a step of 0 leaves the length
        /// unchanged. For example, 12.3 with step 0.5 gives 12.3/0.5 = 24.6, which rounds to 25,
        /// giving 12.5. Math.Round rounds midpoints to even by default, so 1.25 with step 0.5 gives
        /// 2.5 → 2 → 1.0.
        /// </summary>
        protected static double GetRoundedLength(double length, double toNearest)
        {
            if (toNearest == 0.0)
                return length;

            double rounded = toNearest * Math.Round(length / toNearest);

            // A result that rounds to zero becomes one full step; for example, 0.2 with step 1
            // gives 1 rather than 0.
            return rounded == 0.0 ? toNearest : rounded;
        }

        protected virtual IDictionary GetValuesBasic(HmIDCollection ids, int scenarioID, double roundToNearest, HmIDCollection domainElementTypeIDs)
        {
            // Get alternatives
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
            int physAltId = scenario.AlternativeID(PhysicalAlternativeTypeID);
            int geomAltId = scenario.AlternativeID(GeometricAlternativeTypeID);

            isUserDefinedLengthField.ActiveAlternativeID = userDefinedField.ActiveAlternativeID = physAltId;
            scaledLengthField.ActiveAlternativeID = geomAltId;

            IHmIDToDoubleDictionary lengthTable;

            // Above the threshold, lengths come from one GetLinkLenghts call for the element types
            // and alternatives, in storage units, and the passed roundToNearest is not used. Below
            // it, each id is read and rounded here.
            if (ids.Count > GetValuesPerformanceThreshold)
            {
                IDataConnectionSearch dataConnection = (IDataConnectionSearch)((DataSourceBase)DomainDataSet.DomainDataSetManager.DataSource).GetDataConnection();
                // The bulk query works in storage units, so the rounding step is read in that unit too.
                m_roundToNearest.WorkingUnitIndex = StorageUnitIndex;
                double storageRoundToNearest = m_roundToNearest.GetDoubleValue(DomainDataSet.Id);
                // Puts the rounding field back in the working unit, so later reads through it,
                // such as those in GetValueImpl and GetValues, stay in the working unit.
                m_roundToNearest.WorkingUnitIndex = WorkingUnitIndex;
                lengthTable = (IHmIDToDoubleDictionary)dataConnection.GetLinkLenghts(domainElementTypeIDs, geomAltId, physAltId, storageRoundToNearest, StorageUnitIndex);

                // Converts the bulk result from storage units into this field's working unit.
                lengthTable = UnitLibrary.GetValuesInWorkingUnit(lengthTable, this);

                // The bulk query covers whole element types. When it returns more entries than
                // were asked for, only the requested ids are copied into a new table.
                if (lengthTable.Count > ids.Count)
                {
                    IHmIDToDoubleDictionary filteredLengthTable = (IHmIDToDoubleDictionary)TypeLibrary.NewTypedDictionaryFor(FieldDataType.Real, ids.Count);

                    for (int i = 0; i < ids.Count; i++)
                    {
                        int id = ids[i];

                        filteredLengthTable[id] = lengthTable[id];
                    }

                    lengthTable = filteredLengthTable;
                }
            }
            else
            {
                // Per-element path: user-defined lengths are kept unrounded, and scaled lengths
                // are rounded with the working-unit step.
                lengthTable = (IHmIDToDoubleDictionary)TypeLibrary.NewTypedDictionaryFor(FieldDataType.Real, ids.Count);
                for (int i = 0; i < ids.Count; i++)
                {
                    int id = ids[i];

                    double length;

                    if ((bool)isUserDefinedLengthField.GetValue(id))
                    {
                        length = ((IUnitizedField)userDefinedField).GetDoubleValue(id);
                    }
                    else
                    {
                        length = GetRoundedLength(((IUnitizedField)scaledLengthField).GetDoubleValue(id), roundToNearest);
                    }

                    lengthTable[id] = length;
                }
            }

            return lengthTable;
        }

        IAlternativeField isUserDefinedLengthField;
        IAlternativeField scaledLengthField;
        IAlternativeField userDefinedField;
        IUnitizedField m_roundToNearest;
        UnitConversionManager.UnitIndex m_WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

        /// <summary>
        /// Setting the unit after InitializeFields has run also updates the two length fields and
        /// the rounding field; before that, only the stored value changes.
        /// </summary>
        public override UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return m_WorkingUnitIndex;
            }

            set
            {
                // userDefinedField stands in for all three fields because InitializeFields assigns
                // them together, and the rounding field is already set by the end of its first
                // call.
                if (userDefinedField != null)
                {
                    ((IUnitizedField)userDefinedField).WorkingUnitIndex = value;
                    ((IUnitizedField)scaledLengthField).WorkingUnitIndex = value;
                    m_roundToNearest.WorkingUnitIndex = value;
                }
                m_WorkingUnitIndex = value;
            }
        }

        /// <summary>
        /// Fetches the three alternative fields for the given alternatives again on every call and
        /// sets them to the working unit. The rounding field is fetched only once and reused.
        /// </summary>
        private void InitializeFields(int geomID, int physID)
        {
            m_intCurrentDomType = ConduitElementTypeID;
            isUserDefinedLengthField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField("Physical_IsUserDefinedLength", PhysicalAlternativeTypeID, m_intCurrentDomType, physID);
            userDefinedField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField("Physical_UserDefinedLength", PhysicalAlternativeTypeID, m_intCurrentDomType, physID);
            ((IUnitizedField)userDefinedField).WorkingUnitIndex = WorkingUnitIndex;
            scaledLengthField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField("HMIGeometryScaledLength", GeometricAlternativeTypeID, m_intCurrentDomType, geomID);
            ((IUnitizedField)scaledLengthField).WorkingUnitIndex = WorkingUnitIndex;
            if (m_roundToNearest == null)
            {
                m_roundToNearest = DomainDataSet.FieldManager.DomainDataSetField("HmRoundToNearest") as IUnitizedField;
                m_roundToNearest.WorkingUnitIndex = WorkingUnitIndex;
            }
        }

        /// <param name="scenario">current scenario for which the results are calculated</param>
        /// <param name="alternativeTypeName">geometric or physical alternative name</param>
        /// <param name="fieldNames">user and scaled length field names to retrieve by</param>
        private IAlternativeRecordDataReader GetDomainElementDataReader(IScenario scenario, string alternativeTypeName, string[] fieldNames)
        {
            IAlternativeManager manager = DomainDataSet.AlternativeManager(alternativeTypeName);
            int alternativeID = scenario.AlternativeID(manager.AlternativeType().Id);
            IAlternative alternative = (IAlternative)manager.Element(alternativeID);
            return alternative.AlternativeRecord(ConduitElementTypeID).GetDataReader(fieldNames);
        }

        #endregion
    }
}
