using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Data;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// Class is used to retrieve and set fields used to identify the length of a link element.  The user defined length of a link is 
    /// recieved as a result but can be changed by the user. If that is the case this field will manage the unit conversion as well.
    /// Given that conventions are respected appropriately the length field will first look to see if there's a user defined length
    /// that has been set for the requested element.  If it is an invalid value it will compare this value to the element's geometry.
    /// Given that there is a user defined length field the element's geometry is overridden.  If there is no user defined value set 
    /// the geometric length is used given it is valid.
    /// </summary>
    public class UnifiedLengthResultField : ResultNonTimeVariantUnitizedFieldBase
    {
        #region private variables

        /// <summary>
        /// Lists longer than this count are read in bulk through data readers or a single data
        /// connection query; shorter lists are read element by element through the fields.
        /// </summary>
        protected const int GetValuesPerformanceThreshold = 500;

        private IAlternativeField isUserDefinedLengthField;
        private IAlternativeField scaledLengthField;
        private IAlternativeField userDefinedField;
        private IField use3DPipeLengthField;
        private IUnitizedField roundLengthToNearestField;
        private IUnitizedField pipe3DLengthField;

        private int m_intElementTypeID;
        private string m_stringUse3DLength;
        private string m_stringRoundToNearestFieldName;
        private string m_stringPipe3DLengthFieldName;
        private string m_stringPipe3DResultRecordTypeName;
        private string m_stringPipe3DEngineTypeName;

        #endregion

        #region constructors

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="domainDataSet">name of the dataset</param>
        /// <param name="fieldType">this field's type</param>
        /// <param name="scenarioManager">dataset's scenario manager</param>
        /// <param name="numericalEngineType">type of engine this field is connected to</param>
        /// <param name="resultRecordType">type of record containing this field</param>
        /// <param name="resultRecordDataBroker">broker of results for this field</param>
        public UnifiedLengthResultField(IDomainDataSet domainDataSet, IFieldType fieldType,
            IScenarioManager scenarioManager, INumericalEngineType numericalEngineType,
            IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker,
            int elementTypeID, string use3DLengthFieldName, string roundToNearestFieldName,
            string pipe3DLengthFieldName, string pipe3DResultRecordTypeName, string pipe3DEngineTypeName)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
            m_intElementTypeID = elementTypeID;
            m_stringUse3DLength = use3DLengthFieldName;
            m_stringRoundToNearestFieldName = roundToNearestFieldName;
            m_stringPipe3DLengthFieldName = pipe3DLengthFieldName;
            m_stringPipe3DResultRecordTypeName = pipe3DResultRecordTypeName;
            m_stringPipe3DEngineTypeName = pipe3DEngineTypeName;
            // The setter pushes this unit onto the user defined, scaled, rounding and 3D length
            // fields, so all four start out reporting in storage units.
            WorkingUnitIndex = StorageUnitIndex;
        }

        #endregion

        #region IField Members

        /// <summary>
        /// Get if field is active for the scenario requested
        /// </summary>
        /// <param name="scenarioId">scenario to check</param>
        /// <returns>if field is active</returns>
        public override bool IsActive(int scenarioId)
        {
            return true;
        }

        /// <summary>
        /// Checks if results exist for the current dataset.
        /// </summary>
        /// <param name="scenarioId">id of the scenario to check for results</param>
        /// <returns>true if results exist; false otherwise</returns>
        public override bool HasResults(int scenarioId)
        {
            // Defined length data always exists for a link, so results are reported as present
            // even when no engine run has happened.
            return true;    // always return true since we have Defined Lengths Results
        }

        /// <summary>
        /// Gets the value of the calculated field given the element, engine type, and record type
        /// </summary>
        /// <param name="elementID">id of element</param>
        /// <param name="scenarioID">id of scenario</param>
        /// <returns>calculated value of the requested field</returns>
        public override object GetValue(int elementID, int scenarioID)
        {
            CheckAndOpenResults(scenarioID);
            return GetValueImpl(elementID, scenarioID);
        }

        public override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID)
        {
            // The rounding setting belongs to the data set, so it is read with the data set id
            // rather than an element id.
            double roundToNearest = this.RoundLengthToNearestField.GetDoubleValue(DomainDataSet.Id);
            return GetValuesBasic(((ResultDataConnectionBase)ResultDataConnection).ElementIDs(domainElementTypeIDs), scenarioID, roundToNearest, domainElementTypeIDs);
        }

        public override IDictionary GetValues(HmIDCollection ids)
        {
            double roundToNearest = this.RoundLengthToNearestField.GetDoubleValue(DomainDataSet.Id);
            return GetValuesBasic(ids, DomainDataSet.ScenarioManager.ActiveScenarioID, roundToNearest, new HmIDCollection(new int[] { ElementTypeID }));
        }

        /// <summary>
        /// Get the value of the calculated field given the element, engine type, record type, Domain Data Set context, and scenario
        /// WITHOUT CONVERTING IT TO THE CURRENT SESSION UNIT DISPLAY
        /// </summary>
        /// <param name="elementID">id of element</param>
        /// <returns>calculated value of the requested field</returns>
        public override double GetDoubleValue(int elementID)
        {
            int scenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            CheckAndOpenResults(scenarioID);
            return (double)GetValueImpl(elementID, scenarioID);
        }

        /// <summary>
        /// Working unit of this field in the current session context
        /// </summary>
        public override UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return ((IUnitizedField)UserDefinedLengthField).WorkingUnitIndex;
            }
            // All four source fields must share one unit, because values from each are mixed into
            // the same result dictionary and rounded with the same step.
            set
            {
                // for this object all are set the same
                ((IUnitizedField)UserDefinedLengthField).WorkingUnitIndex = value;
                ((IUnitizedField)ScaledLengthField).WorkingUnitIndex = value;
                RoundLengthToNearestField.WorkingUnitIndex = value;
                Pipe3DLengthField.WorkingUnitIndex = value;
            }
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Lengths come from input data, not from an engine results file, so there is nothing to
        /// open.
        /// </summary>
        protected override void CheckAndOpenResults(int scenarioID)
        {
            // no-op; we always have defined lengths results
        }


        /// <summary>
        /// Finds the estimated value of the given field for the type requested.
        /// </summary>
        /// <param name="scenarioID">id of the scenario to use</param>
        /// <param name="statTypes">types of value to find</param>
        /// <param name="domainElementTypeIDs">order sensitive list that defines the order of Elements to find the statistic for.
        /// Null implies all types</param>
        /// <param name="filterContexts">list of filters to consider</param>
        /// <returns>the estimated value of the given field given the name</returns>
        protected override double[] GetStatisticsEstimateImpl(int scenarioID, StatisticType[] statTypes,
            HmIDCollection domainElementTypeIDs, FilterContextCollection filterContexts)
        {
            return GetStatisticsImpl(scenarioID, statTypes, domainElementTypeIDs, filterContexts);
        }

        /// <summary>
        /// Finds the exact value of the given field for the type requested.
        /// </summary>
        /// <param name="scenarioID">id of the scenario to use</param>
        /// <param name="statTypes">types of value to find</param>
        /// <param name="domainElementTypeIDs">order sensitive list that defines the order of Elements to find the statistic for.
        /// Null implies all types</param>
        /// <param name="filterContexts">list of filters to consider</param>
        /// <returns>the exact value of the given field given the name</returns>
        protected override double[] GetStatisticsImpl(int scenarioID, StatisticType[] statTypes,
            HmIDCollection domainElementTypeIDs, FilterContextCollection filterContexts)
        {
            // Filtering works on the full set of values, so every id returned by a filter must
            // already be a key in this dictionary.
            IHmIDToDoubleDictionary values = (IHmIDToDoubleDictionary)GetValues(domainElementTypeIDs, scenarioID);

            // filter values if filters are specified
            if (filterContexts != null && (!filterContexts.IsEmpty))
            {
                // if filtering is being used, remove subtree element type IDs and use 
                // top element type IDs
                HmIDCollection topElementTypeIDs = new HmIDCollection(domainElementTypeIDs.Count);
                // A type with sub types is replaced by its sub types, because the filter query is
                // run per concrete element type.
                for (int i = 0; i < domainElementTypeIDs.Count; i++)
                {
                    HmIDCollection subElementTypeIDs = DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeIDs[i]).SubElementTypes();
                    if (subElementTypeIDs.Count == 0)
                        topElementTypeIDs.Add(domainElementTypeIDs[i]);
                    else
                        topElementTypeIDs.AddRange(subElementTypeIDs);
                }

                IHmIDToDoubleDictionary newValues = DictionaryLibrary.NewHmIDToDoubleDictionary(values.Count);
                for (int i = 0; i < topElementTypeIDs.Count; i++)
                {
                    using (IHmIDDelayedCollection elementIDsFromFilter =
                        DomainDataSet.DomainElementManager(topElementTypeIDs[i]).SelectElementIDs(new SortContextCollection(), filterContexts))
                    {
                        for (int j = 0; j < elementIDsFromFilter.Count; j++)
                        {
                            int elementID = elementIDsFromFilter[j];
                            newValues[elementID] = values[elementID];
                        }
                    }
                }
                values = newValues;
            }

            IDictionary[] valueArrays = new IDictionary[1];
            valueArrays[0] = values;

            return StatisticsLibrary.GetStatisticValues(valueArrays, statTypes);
        }

        /// <summary>
        /// Gets the value of the calculated field for the current dataset.
        /// </summary>
        /// <param name="elementID">id of the element to find the calculated field for</param>
        /// <returns>the calculated value of the field</returns>
        protected override object GetValueImpl(int elementID, int scenarioID)
        {
            double roundToNearest = this.RoundLengthToNearestField.GetDoubleValue(DomainDataSet.Id);

            bool isUserDefined = false;
            object baseValue = GetValueBasic(elementID, scenarioID, out isUserDefined);

            // Only computed lengths are rounded; a length typed in by the user is returned exactly
            // as entered.
            if (!isUserDefined)
                return GetRoundedLength((double)baseValue, roundToNearest);

            return baseValue;
        }

        /// <summary>
        /// Selects the source for one element: user defined length first, then the 3D length when
        /// it is switched on, otherwise the scaled drawn length. The value is not rounded here.
        /// </summary>
        protected double GetValueBasic(int elementID, int scenarioID, out bool isUserDefined)
        {
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
            int defLengthAlternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
            int geometryAlternativeID = scenario.AlternativeID((int)AlternativeType.HmiDataSetGeometryAlternative);
            // The active alternatives are set on shared field objects before each read, so the
            // values follow the requested scenario rather than the one last used.
            IsUserDefinedLengthField.ActiveAlternativeID = UserDefinedLengthField.ActiveAlternativeID = defLengthAlternativeID;
            ScaledLengthField.ActiveAlternativeID = geometryAlternativeID;

            isUserDefined = false;  // default
            double valueImpl;
            if ((bool)IsUserDefinedLengthField.GetValue(elementID))
            {
                valueImpl = ((IUnitizedField)UserDefinedLengthField).GetDoubleValue(elementID);
                isUserDefined = true;
            }
            else if ((bool)Use3DPipeLengthField.GetValue(DomainDataSet.Id) &&
                DomainDataSet.DomainElementTypeID(elementID) != (int)DomainElementType.IdahoPipeElementManager)
            {
                valueImpl = Pipe3DLengthField.GetDoubleValue(elementID);
            }
            else
            {
                valueImpl = ((IUnitizedField)ScaledLengthField).GetDoubleValue(elementID);
            }
            return valueImpl;
        }

        /// <summary>
        /// Gets the value of the field for the given element IDs at the specified timestep.
        /// (NOTE: The value of the field is expected to be in a unit as specified by the underlying calculation engine.  It's due to the
        /// implenetor of this method to convert the value into a string formatted by the current unit system)
        /// </summary>
        /// <param name="ids">list of element IDs to find field values for</param>
        /// <param name="scenarioID">current scenario ID</param>
        /// <param name="timeStep">timestep to find the field value for</param>
        /// <returns>field values mapped to the given element IDs</returns>
        protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep)
        {
            double roundToNearest = this.RoundLengthToNearestField.GetDoubleValue(DomainDataSet.Id);

            // in stead of forward on the get values call to reduce security check
            return GetValuesBasic(ids, scenarioID, roundToNearest, new HmIDCollection(new int[] { ElementTypeID }));
        }

        /// <summary>
        /// A step of zero turns rounding off. A result of zero is raised to one step, so a short
        /// link never ends up with zero length. For example, 12.4 with a step of 5 gives 10, and 2
        /// with a step of 5 gives 5.
        /// </summary>
        protected static double GetRoundedLength(double length, double toNearest)
        {
            if (0 == toNearest)
                return length;

            double roundedLength = toNearest * Math.Round(length / toNearest);
            if (roundedLength == 0)
                return toNearest;

            return roundedLength;
        }

        /// <summary>
        /// Returns the length of the element as defined in the conventions.  
        /// Defined Length > Geometric Length > Defaults Length (including zero if all else fails)
        /// </summary>
        /// <example>
        /// Defined Length {isUserDefined = t} > zero length
        /// Defined Length {isUserDefined = f} > Geometric Length {Geometric = 0} > Default Length
        /// Defined Length{isUserDefined = t} > Geometric Length {Geometric = 15in(Data Base Default)} > Default Length
        /// Defined Length{isUserDefined = f} > Geometric Length{Geometric = 5ft} > Default Length
        /// </example>
        /// <returns>length as given by above conventions</returns>
        protected virtual IDictionary GetValuesBasic(HmIDCollection ids, int scenarioID, double roundToNearest, HmIDCollection domainElementTypeIDs)
        {
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
            int defLengthAlternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
            int geometryAlternativeID = scenario.AlternativeID((int)AlternativeType.HmiDataSetGeometryAlternative);
            IsUserDefinedLengthField.ActiveAlternativeID = UserDefinedLengthField.ActiveAlternativeID = defLengthAlternativeID;
            ScaledLengthField.ActiveAlternativeID = geometryAlternativeID;

            bool use3D = (bool)Use3DPipeLengthField.GetValue(DomainDataSet.Id);

            // expensive alternative needed for db because there are get values is less optimized for a `few' values
            IHmIDToDoubleDictionary values;
            // Each branch fills one entry per requested id, and every branch works in the field's
            // working unit.
            if (ids.Count > GetValuesPerformanceThreshold)
            {
                if (domainElementTypeIDs.Count > 1)
                {
                    // Only the demand element type can list the same id more than once across
                    // several element types; other types pass through unchanged.
                    ids = FilterIDs(ids);
                }

                if (use3D)
                {
                    #region Pipes
                    values = DictionaryLibrary.NewHmIDToDoubleDictionary(ids.Count);
                    IHmIDToDoubleDictionary pipeV3dv = null;

                    // Getting just three alternative field values creates a huge pressure on the
                    // DataReader for large systems since when the block size is exceeded (set to 50,000), it spills the
                    // datatable to disk.  Instead of only reading these values once per link ID, if multiple datatables
                    // are created as the block size is reached, the values will be read in repeatedly for each block.
                    // Then the data will be filtered by block.

                    // New approach: passed IDs back to datatable/datareader, then filter by value.
                    string[] fieldNames = { "Physical_IsUserDefinedLength", "Physical_UserDefinedLength" };
                    IAlternativeRecordDataReader physicalDataReader = GetDomainElementDataReader(scenario, "Physical", fieldNames);
                    IHmIDToObjectDictionary lengthInfoCategories = (IHmIDToObjectDictionary)physicalDataReader.GetValues("Physical_IsUserDefinedLength");
                    IHmIDToDoubleDictionary isUserDefinedValues = (IHmIDToDoubleDictionary)physicalDataReader.GetValues("Physical_UserDefinedLength",
                        ((IUnitizedField)UserDefinedLengthField).WorkingUnitIndex);

                    string[] fieldName = { "HMIGeometryScaledLength" };
                    IAlternativeRecordDataReader geometryDataReader = GetDomainElementDataReader(scenario, "HmiDataSetGeometry", fieldName);
                    IHmIDToDoubleDictionary geometricValues = (IHmIDToDoubleDictionary)geometryDataReader.GetValues("HMIGeometryScaledLength",
                        ((IUnitizedField)ScaledLengthField).WorkingUnitIndex);

                    for (int i = 0; i < ids.Count; i++)
                    {
                        int elementID = ids[i];
                        if ((bool)lengthInfoCategories[elementID])
                        {
                            values[elementID] = isUserDefinedValues[elementID];
                            continue;
                        }


                        if (use3D)
                        {
                            // The 3D lengths are read once, on the first element that needs them,
                            // and only if some element is not user defined.
                            if (pipeV3dv == null)
                                pipeV3dv = (IHmIDToDoubleDictionary)Pipe3DLengthField.GetValues(ids);

                            values[elementID] = GetRoundedLength(pipeV3dv[elementID], roundToNearest);
                        }
                        else
                        {
                            values[elementID] = GetRoundedLength(geometricValues[elementID], roundToNearest);
                        }
                    }
                    physicalDataReader.Dispose("Physical_IsUserDefinedLength");
                    physicalDataReader.Dispose("Physical_UserDefinedLength");
                    geometryDataReader.Dispose("HMIGeometryScaledLength");
                    #endregion
                }
                else
                {
                    #region Demands
                    IDataConnectionSearch lengthsDataConnection = (IDataConnectionSearch)((DataSourceBase)DomainDataSet.DomainDataSetManager.
                        DataSource).GetDataConnection();

                    // The connection returns lengths for every element of the given types, already
                    // chosen and rounded, in storage units; they are converted to the working unit
                    // on the next line. The rounding step is read in storage units too.
                    RoundLengthToNearestField.WorkingUnitIndex = StorageUnitIndex;
                    double storageRoundToNearest = RoundLengthToNearestField.GetDoubleValue(DomainDataSet.Id);
                    RoundLengthToNearestField.WorkingUnitIndex = WorkingUnitIndex;
                    values = (IHmIDToDoubleDictionary)lengthsDataConnection.GetLinkLenghts(domainElementTypeIDs,
                        geometryAlternativeID, defLengthAlternativeID, storageRoundToNearest, StorageUnitIndex);
                    values = UnitLibrary.GetValuesInWorkingUnit(values, this);
                    // A longer result than the requested list means unrequested elements were
                    // returned, so only the requested ids are copied across.
                    if (values.Count > ids.Count)
                    {
                        IHmIDToDoubleDictionary filteredValues = (IHmIDToDoubleDictionary)
                            TypeLibrary.NewTypedDictionaryFor(FieldDataType.Real, ids.Count);

                        for (int i = 0; i < ids.Count; i++)
                        {
                            int elementID = ids[i];
                            filteredValues[elementID] = values[elementID];
                        }
                        values = filteredValues;
                    }
                    #endregion
                }
            }
            else // possibly smaller dataset? in-memory
            {

                values = (IHmIDToDoubleDictionary)TypeLibrary.NewTypedDictionaryFor(FieldDataType.Real, ids.Count);

                for (int i = 0; i < ids.Count; i++)
                {
                    int elementID = ids[i];
                    double value;
                    if ((bool)IsUserDefinedLengthField.GetValue(elementID))
                    {
                        value = ((IUnitizedField)UserDefinedLengthField).GetDoubleValue(elementID);
                    }
                    else if (use3D)
                    {
                        value = GetRoundedLength(Pipe3DLengthField.GetDoubleValue(elementID), roundToNearest);

                    }
                    else
                    {   // geometric values
                        value = GetRoundedLength(((IUnitizedField)ScaledLengthField).GetDoubleValue(elementID), roundToNearest);
                    }
                    values[elementID] = value;
                }
            }

            return values;
        }

        #endregion

        #region private properties

        protected IAlternativeField IsUserDefinedLengthField
        {
            get
            {
                if (null == isUserDefinedLengthField)
                {
                    isUserDefinedLengthField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField("Physical_IsUserDefinedLength",
                        (int)AlternativeType.PhysicalAlternative, ElementTypeID, 0);
                }

                return isUserDefinedLengthField;
            }
        }

        protected IAlternativeField UserDefinedLengthField
        {
            get
            {
                if (null == userDefinedField)
                {
                    userDefinedField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField("Physical_UserDefinedLength",
                        (int)AlternativeType.PhysicalAlternative, ElementTypeID, 0);
                }

                return userDefinedField;
            }
        }

        protected IAlternativeField ScaledLengthField
        {
            get
            {
                if (null == scaledLengthField)
                {
                    scaledLengthField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField("HMIGeometryScaledLength",
                        (int)AlternativeType.HmiDataSetGeometryAlternative, ElementTypeID, 0);
                }

                return scaledLengthField;
            }
        }

        protected IField Use3DPipeLengthField
        {
            get
            {
                if (null == use3DPipeLengthField)
                {
                    use3DPipeLengthField = DomainDataSet.FieldManager.DomainDataSetField(Use3DLengthFieldName);
                }

                return use3DPipeLengthField;
            }
        }
        protected IUnitizedField RoundLengthToNearestField
        {
            get
            {
                if (roundLengthToNearestField == null)
                {
                    roundLengthToNearestField = (IUnitizedField)DomainDataSet.FieldManager.DomainDataSetField(RoundToNearestFieldName);
                }

                return roundLengthToNearestField;
            }
        }

        protected IUnitizedField Pipe3DLengthField
        {
            get
            {
                if (null == pipe3DLengthField)
                {
                    pipe3DLengthField = (IUnitizedField)DomainDataSet.FieldManager.ResultField(Pipe3DLengthFieldName,
                        Pipe3DEngineTypeName, Pipe3DResultRecordTypeName);
                }

                return pipe3DLengthField;
            }
        }

        protected int ElementTypeID
        {
            get { return m_intElementTypeID; }
        }

        protected string Use3DLengthFieldName
        {
            get { return m_stringUse3DLength; }
        }

        protected string RoundToNearestFieldName
        {
            get { return m_stringRoundToNearestFieldName; }
        }

        protected string Pipe3DLengthFieldName
        {
            get { return m_stringPipe3DLengthFieldName; }
        }

        protected string Pipe3DResultRecordTypeName
        {
            get { return m_stringPipe3DResultRecordTypeName; }
        }

        protected string Pipe3DEngineTypeName
        {
            get { return m_stringPipe3DEngineTypeName; }
        }

        /// <summary>
        /// Opens a reader on the alternative of the given type that the scenario uses, restricted
        /// to this field's element type.
        /// </summary>
        private IAlternativeRecordDataReader GetDomainElementDataReader(IScenario scenario, string alternativeTypeName, string[] fieldNames)
        {
            IAlternativeManager manager = DomainDataSet.AlternativeManager(alternativeTypeName);
            int altID = scenario.AlternativeID(manager.AlternativeType().Id);
            IAlternative alternative = (IAlternative)manager.Element(altID);
            return alternative.AlternativeRecord(m_intElementTypeID).GetDataReader(fieldNames);
        }

        /// <summary>
        /// Computationally expensive procedure to ensure that no duplicate IDs exist in the dataset.
        /// </summary>
        /// <param name="ids"></param>
        private HmIDCollection FilterIDs(HmIDCollection ids)
        {
            if (m_intElementTypeID != (int)DomainElementType.IdahoDemandNodeElementManager)
            {
                return ids;
            }

            IHmIDToObjectDictionary idFilter = DictionaryLibrary.NewHmIDToObjectDictionary(ids.Count);
            HmIDCollection filteredIDs = new HmIDCollection(ids.Count);
            for (int i = 0; i < ids.Count; i++)
            {
                if (!idFilter.Contains(ids[i]))
                {
                    idFilter.Add(ids[i], ids[i]);
                    filteredIDs.Add(ids[i]);
                }
            }
            return filteredIDs;
        }


        #endregion
    }
}
