/*
 * Computes each pipe's length as a result field for a scenario. For each pipe it uses a
 * user-entered length, a 3D length result field, or the scaled geometry length. Before every read,
 * the scenario's Physical and Geometry alternatives are set on shared cached field objects. A
 * data-set-level flag picks the 3D length over the scaled length, and a data-set-level step rounds
 * computed lengths, but never user-entered ones. Single values go through GetValueImpl and
 * GetValueBasic, while batches go through GetValuesBasic. Setting WorkingUnitIndex pushes one unit
 * to all unitized inner fields, so every source returns values in the same unit.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water
{
    /// <summary>
    /// Values are computed on demand from input fields; CheckAndOpenResults opens nothing, and
    /// IsActive and HasResults report true for every scenario.
    /// </summary>
    public class IdahoLengthResultField : ResultNonTimeVariantUnitizedFieldBase
    {
        #region Private Fields

        /// <summary>
        /// Lazily resolved field caches are shared across calls. The alternative-bound ones have
        /// ActiveAlternativeID overwritten by each computation, so that setting reflects the last
        /// call made.
        /// </summary>
        private IAlternativeField isUserDefinedLengthField;
        
        private IAlternativeField scaledLengthField;
        private IAlternativeField userDefinedField;
        private IField use3DPipeLengthField;
        private IUnitizedField roundLengthToNearestField;
        private IUnitizedField pipe3DLengthField;
        #endregion

        /// <summary>
        /// Batches with more than 500 IDs take the column-reader path in GetValuesBasic; batches of
        /// 500 or fewer are read one element at a time.
        /// </summary>
        protected const int GetValuesPerformanceThreshold = 500;

        #region Public Methods

        /// <summary>
        /// Always works on the active scenario, and unboxes the double returned by GetValueImpl.
        /// </summary>
        public override double GetDoubleValue(int elementID)
        {
            int scenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            CheckAndOpenResults(scenarioID);

            return (double)GetValueImpl(elementID, scenarioID);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The getter reports the user-defined length field's unit. The setter writes the same unit
        /// to the user-defined, scaled, 3D and rounding fields, so every length and the rounding
        /// step share one unit.
        /// </summary>
        public override UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return ((IUnitizedField)UserDefinedLengthField).WorkingUnitIndex;
            }
            set
            {
                ((IUnitizedField)UserDefinedLengthField).WorkingUnitIndex = value;
                ((IUnitizedField)ScaledLengthField).WorkingUnitIndex = value;
                // The rounding step must share the unit of the lengths it rounds; otherwise a step
                // given in one unit would be applied to lengths held in another.
                RoundLengthToNearestField.WorkingUnitIndex = value;
                Pipe3DLengthField.WorkingUnitIndex = value;
            }
        }

        #endregion

        #region SpecializedFieldBase overrides
        public override bool IsActive(int scenarioId)
        {
            return true;
        }

        public override bool HasResults(int scenarioId)
        {
            return true;
        }
        #endregion

        #region ISimpleField Members

        public override object GetValue(int elementID, int scenarioID)
        {
            CheckAndOpenResults(scenarioID);
            return GetValueImpl(elementID, scenarioID);
        }

        /// <summary>
        /// IDs come from the result data connection for the given element types. The rounding step
        /// is read once per batch, with the data set's own ID as the key.
        /// </summary>
        public override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID)
        {
            double roundToNearest = RoundLengthToNearestField.GetDoubleValue(DomainDataSet.Id);
            HmIDCollection ids = ((ResultDataConnectionBase)ResultDataConnection).ElementIDs(domainElementTypeIDs);
            return GetValuesBasic(ids, scenarioID, roundToNearest);
        }

        /// <summary>
        /// This overload uses the active scenario, unlike the one above, which takes an explicit
        /// scenario ID.
        /// </summary>
        public override IDictionary GetValues(HmIDCollection ids)
        {
            double roundToNearest = RoundLengthToNearestField.GetDoubleValue(DomainDataSet.Id);
           int scenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            return GetValuesBasic(ids, scenarioID, roundToNearest);
        }
        #endregion

        #region Constructor

        public IdahoLengthResultField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
            // Going through the property setter resolves all four inner fields at construction and
            // sets them to storage units.
            WorkingUnitIndex = StorageUnitIndex;
        }
		#endregion

		#region ResultFieldBase abstract overrides

        protected override void CheckAndOpenResults(int scenarioID)
        {
        }
        protected override double[] GetStatisticsImpl(int scenarioID, StatisticType[] statTypes, HmIDCollection domainElementTypeIDs, FilterContextCollection filterContexts)
        {
            // Statistics are taken over the values of every element type that the field type
            // supports, in the given scenario.
            return StatisticsLibrary.GetStatisticValues(new IDictionary[]{GetValues(((IResultFieldType)FieldType).SupportedDomainElementTypeIDs(), scenarioID)}, statTypes);
        }

        /// <summary>
        /// Example: a computed length of 123.4 with a step of 5 gives 5 × round(24.68) = 125. A
        /// user-defined 123.4 is returned unchanged.
        /// </summary>
        protected override object GetValueImpl(int elementID, int scenarioID)
        {
            double roundToNearest = RoundLengthToNearestField.GetDoubleValue(DomainDataSet.Id);
            bool isUserDefined = false;

            object basicValue = GetValueBasic(elementID, scenarioID, out isUserDefined);

            if (!isUserDefined)
            {
                return GetRoundedLength((double)basicValue, roundToNearest);
            }
            return basicValue;
        }

        /// <summary>
        /// Precedence per pipe is: the user-defined flag first, then the data-set-wide 3D flag,
        /// then the scaled geometry length. The value is returned raw, and callers decide whether
        /// to round it.
        /// </summary>
        protected double GetValueBasic(int elementID, int scenarioID, out bool isUserDefined)
        {
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);

            int physicalAlternativeID = scenario.AlternativeID((int)StandardAlternativeType.Physical);
            int geometryAlternativeID = scenario.AlternativeID((int)StandardAlternativeType.Geometry);

            // The alternative must be set on each shared field before reading from it; otherwise
            // the read uses whatever alternative the previous call left there.
            IsUserDefinedLengthField.ActiveAlternativeID = physicalAlternativeID;
            UserDefinedLengthField.ActiveAlternativeID = physicalAlternativeID;
            ScaledLengthField.ActiveAlternativeID = geometryAlternativeID;

            isUserDefined = false;

            double length;
            // The flag is cast straight to bool, so the field must yield a boxed bool for this
            // element.
            if ((bool)IsUserDefinedLengthField.GetValue(elementID))
            {
                length = ((IUnitizedField)UserDefinedLengthField).GetDoubleValue(elementID);
                isUserDefined = true;
            }
            else if ((bool)Use3DPipeLengthField.GetValue(DomainDataSet.Id))
            {
                // No alternative is set on the 3D length field here; it is read by element ID as
                // it stands.
                length = Pipe3DLengthField.GetDoubleValue(elementID);
            }
            else
            {
                length = ((IUnitizedField)ScaledLengthField).GetDoubleValue(elementID);
            }

            return length;
        }
 
        /// <summary>
        /// The result does not depend on timeStep, because lengths here do not vary over time.
        /// </summary>
        protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep)
        {
            double roundToNearest = RoundLengthToNearestField.GetDoubleValue(DomainDataSet.Id);
            return GetValuesBasic(ids, scenarioID, roundToNearest);
        }
        #endregion

        #region Private/Protected

        /// <summary>
        /// Math.Round without a mode rounds halves to even: a length of 12.5 with a step of 5 gives
        /// 2.5, which rounds to 2, so the result is 10. A step of 0 turns rounding off.
        /// </summary>
        protected static double GetRoundedLength(double length, double toNearest)
        {
            if (toNearest != 0.0)
            {
                return (toNearest * Math.Round(length / toNearest, 0));
            }
            return length;
        }

        /// <summary>
        /// Follows the same precedence as GetValueBasic and rounds only non-user-defined lengths.
        /// </summary>
        protected virtual IDictionary GetValuesBasic(HmIDCollection ids, int scenarioID, double roundToNearest)
        {
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);

            int physicalAlternativeID = scenario.AlternativeID((int)StandardAlternativeType.Physical);
            int geometryAlternativeID = scenario.AlternativeID((int)StandardAlternativeType.Geometry);

            IsUserDefinedLengthField.ActiveAlternativeID = physicalAlternativeID;
            UserDefinedLengthField.ActiveAlternativeID = physicalAlternativeID;
            ScaledLengthField.ActiveAlternativeID = geometryAlternativeID;

            // Read once per batch, since it is a single data-set-level setting rather than a
            // per-pipe value.
            bool isUsing3DLength = (bool)Use3DPipeLengthField.GetValue(DomainDataSet.Id);

            IHmIDToDoubleDictionary result = DictionaryLibrary.NewHmIDToDoubleDictionary(ids.Count);

            // Large batches read whole columns once through alternative record readers instead of
            // making one field call per element.
            if (ids.Count > GetValuesPerformanceThreshold)
            {
                // Loaded lazily, only if some pipe in the batch is not user-defined while the 3D
                // flag is on.
                IHmIDToDoubleDictionary pipe3DLengthResults = null;

                string[] userDefinedLengthFieldNames = new string[]
                {
					"Physical_IsUserDefinedLength",
					"Physical_UserDefinedLength"
				};

                // Reads both physical columns for IdahoPipe records of the scenario's Physical
                // alternative. User-defined lengths come back in the user-defined field's working
                // unit.
                IAlternativeRecordDataReader userDefinedLengthReader = GetDomainElementDataReader(scenario, "Physical", "IdahoPipe", userDefinedLengthFieldNames);
                IHmIDToObjectDictionary isUserDefinedResults = (IHmIDToObjectDictionary)userDefinedLengthReader.GetValues("Physical_IsUserDefinedLength");
                IHmIDToDoubleDictionary userDefinedResults = (IHmIDToDoubleDictionary)userDefinedLengthReader.GetValues("Physical_UserDefinedLength", ((IUnitizedField)UserDefinedLengthField).WorkingUnitIndex);

                string[] scaledLengthFieldNames = new string[]
                {
					"HMIGeometryScaledLength"
				};

                // Scaled lengths come from the scenario's HmiDataSetGeometry alternative,
                // converted to the scaled length field's working unit.
                IAlternativeRecordDataReader scaledLengthReader = GetDomainElementDataReader(scenario, "HmiDataSetGeometry", "IdahoPipe", scaledLengthFieldNames);
                IHmIDToDoubleDictionary scaledLengthResults = (IHmIDToDoubleDictionary)scaledLengthReader.GetValues("HMIGeometryScaledLength", ((IUnitizedField)ScaledLengthField).WorkingUnitIndex);

                for (int i = 0; i < ids.Count; ++i)
                {
                    int elementID = ids[i];
                    double length;

                    if ((bool)isUserDefinedResults[elementID])
                    {
                        length = userDefinedResults[elementID];
                    }
                    else // is not user defined
                    {
                        if (isUsing3DLength)
                        {
                            if (pipe3DLengthResults == null)
                            {
                                // Fetched for the whole ID batch at first need, then reused for
                                // the rest of the loop.
                                pipe3DLengthResults = (IHmIDToDoubleDictionary)Pipe3DLengthField.GetValues(ids);
                            }
                            length = GetRoundedLength(pipe3DLengthResults[elementID], roundToNearest);
                        }
                        else
                        {
                            length = GetRoundedLength(scaledLengthResults[elementID], roundToNearest);
                        }
                    }

                    result[elementID] = length;
                }

                // Each column is released by name once the loop has finished with it.
                userDefinedLengthReader.Dispose("Physical_IsUserDefinedLength");
                userDefinedLengthReader.Dispose("Physical_UserDefinedLength");
                scaledLengthReader.Dispose("HMIGeometryScaledLength");
            }
            else
            {
                for (int i = 0; i < ids.Count; ++i)
                {
                    int elementID = ids[i];
                    double length;

                    // The small-batch path asks each field per element, relying on the
                    // alternatives set above.
                    if ((bool)IsUserDefinedLengthField.GetValue(elementID))
                    {
                        length = ((IUnitizedField)UserDefinedLengthField).GetDoubleValue(elementID);
                    }
                    else if (isUsing3DLength)
                    {
                        length = GetRoundedLength(Pipe3DLengthField.GetDoubleValue(elementID), roundToNearest);
                    }
                    else
                    {
                        length = GetRoundedLength(((IUnitizedField)ScaledLengthField).GetDoubleValue(elementID), roundToNearest);
                    }

                    result[elementID] = length;
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the scenario's alternative of the named type, then that alternative's record for
        /// the named domain element type, and opens a reader over only the listed columns. The
        /// caller disposes each column.
        /// </summary>
        private IAlternativeRecordDataReader GetDomainElementDataReader(IScenario scenario, string alternativeTypeName, string domainElementTypeName, string[] fieldNames)
        {
            IAlternativeManager alternativeManager = DomainDataSet.AlternativeManager(alternativeTypeName);
            int alternativeTypeID = scenario.AlternativeID(alternativeManager.AlternativeType().Id);
            IAlternative alternative = (IAlternative)alternativeManager.Element(alternativeTypeID);
            int domainElementTypeID = DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeName).Id;
            
            return alternative.AlternativeRecord(domainElementTypeID).GetDataReader(fieldNames);
        }

        protected IAlternativeField IsUserDefinedLengthField
        {
            get
            {
                if (isUserDefinedLengthField == null)
                {
                    isUserDefinedLengthField = DomainDataSet.FieldManager.AlternativeField("Physical_IsUserDefinedLength",
                    StandardAlternativeType.Physical, StandardDomainElementType.IdahoPipe);
                }
                return isUserDefinedLengthField;
            }
        }

        protected IAlternativeField UserDefinedLengthField
        {
            get
            {
                if (userDefinedField == null)
                {
                    userDefinedField = DomainDataSet.FieldManager.AlternativeField("Physical_UserDefinedLength", 
                        StandardAlternativeType.Physical, StandardDomainElementType.IdahoPipe);
                }
                return userDefinedField;
            }
        }

        protected IAlternativeField ScaledLengthField
        {
            get
            {
                if (scaledLengthField == null)
                {
                    scaledLengthField = DomainDataSet.FieldManager.AlternativeField("HMIGeometryScaledLength",
                        StandardAlternativeType.Geometry, StandardDomainElementType.IdahoPipe);
                }
                return scaledLengthField;
            }
        }

        /// <summary>
        /// A data-set-level field, read with DomainDataSet.Id as the key rather than an element ID.
        /// </summary>
        protected IField Use3DPipeLengthField 
        {
            get
            {
                if (use3DPipeLengthField == null)
                {
                    use3DPipeLengthField = DomainDataSet.FieldManager.DomainDataSetField("IdahoDataSet_HmUse3DLength");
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
                    roundLengthToNearestField = (IUnitizedField)DomainDataSet.FieldManager.DomainDataSetField("IdahoDataSet_HmRoundToNearest");
                }
                return roundLengthToNearestField;
            }
        }

        protected IUnitizedField Pipe3DLengthField
        {
            get
            {
                if (pipe3DLengthField == null)
                {
                    // A result field of "EpaNetEngine" for "IdahoPipeResults", cast to
                    // IUnitizedField so its unit can follow WorkingUnitIndex.
                    pipe3DLengthField = (IUnitizedField)DomainDataSet.FieldManager.ResultField("IdahoPipeResults_Pipe3DLength", "EpaNetEngine", "IdahoPipeResults");
                }
                return pipe3DLengthField;
            }
        }
        #endregion
    }
}
