/*
 * Computes pump curve values for pump elements from the pump definition each element points to,
 * and presents them as non-time-variant result fields: design flow and head, shutoff head, maximum
 * operating flow and head, and maximum extended flow. For each element ID, the base class reads
 * the scenario's pump-definition alternative. It picks the definition-ID field according to
 * whether the element is a standard pump or a variable-speed pump battery, and reads the
 * definition ID from it; elements with no definition get NaN. It then stores that definition's
 * type in shared instance state and calls the subclass's ComputeVal, which switches on that stored
 * type, so the type must be set first. Each subclass picks, per definition type, between NaN, a
 * stored definition value and a value derived from other definition fields, and ties its working
 * unit to the definition fields it reads.
 */
using System;
using System.Collections;
using System.Diagnostics;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.DataObjects;


namespace Syrofen.Domain.ModelingObjects.Water
{
	/// <summary>
	/// IdahoPumpDefinitionDataResultFieldBase
	/// </summary>
	public abstract class IdahoPumpDefinitionDataResultFieldBase : ResultNonTimeVariantUnitizedFieldBase, IUnitizedField, IField
	{
		/// <summary>
		/// Sentinel returned by InitializePumpDefinitionID for elements of other types or with no
		/// definition assigned. Both value paths turn it into NaN before ComputeVal is reached.
		/// </summary>
		private const int NO_PUMP_SELECTED = -1;

		/// <summary>
		/// Definition type of the element currently being computed. InitializePumpDefinitionType
		/// overwrites it for each element just before ComputeVal, so it is meaningful only within
		/// that call sequence.
		/// </summary>
		private PumpDefinitionTypeEnum m_CurrentPumpDefType;
		/// <summary>
		/// Definition fields resolved lazily through the protected properties below. Each stays
		/// null until its property is first read.
		/// </summary>
		private IUnitizedField m_fieldDesignHead;
		private IUnitizedField m_fieldDesignFlow;
		private IUnitizedField m_fieldShutoffHead;
		private IUnitizedField m_fieldMaxOperatingHead;
		private IUnitizedField m_fieldMaxOperatingFlow;
		private IUnitizedField m_fieldMaxExtendedFlow;
		/// <summary>
		/// Resolved once, from the constructor via InitializePumpDefinitionFields.
		/// </summary>
		private ISupportElementField m_PumpDefinitionTypeField;
		/// <summary>
		/// Re-resolved on every InitializePumpDefinitionID call, because the field it refers to
		/// depends on the element's type and on the scenario's alternative ID.
		/// </summary>
		private IAlternativeField m_PumpDefinitionIDField;

		#region Constructor and Initialization

		/// <summary>
		/// Resolves the definition-type field immediately. The other definition fields are looked
		/// up only when a subclass first reads them.
		/// </summary>
		public IdahoPumpDefinitionDataResultFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, 
			IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType,
			IResultRecordDataBroker resultRecordDataBroker) : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
		{
			InitializePumpDefinitionFields();
		}

		#endregion Constructor and Initialization

        #region All member public methods. Calculations, etc. go here

        /// <summary>
        /// Returns true for any scenario ID without looking anything up; the values here come from
        /// pump definition data, not from stored results.
        /// </summary>
        public override bool IsActive(int scenarioId)
        {
            return true;
        }

        /// <summary>
        /// Like IsActive, it returns true for any scenario ID with no lookup.
        /// </summary>
        public override bool HasResults(int scenarioId)
        {
            return true;
        }

        /// <summary>
        /// Gathers the element IDs of the given types from the result data connection and computes
        /// them in the given scenario. The connection must be a ResultDataConnectionBase or the
        /// cast throws. Time step 0 is passed, and GetValuesForElementIDsImpl does not read it.
        /// </summary>
        public override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID)
        {
            return GetValuesForElementIDsImpl(((ResultDataConnectionBase)ResultDataConnection).ElementIDs(domainElementTypeIDs), scenarioID, 0);
        }

        /// <summary>
        /// Same computation for an explicit ID list, in whichever scenario is active when the call
        /// is made.
        /// </summary>
        public override IDictionary GetValues(HmIDCollection ids)
        {
            return GetValuesForElementIDsImpl(ids, this.DomainDataSet.ScenarioManager.ActiveScenarioID, 0);
        }
        #endregion

        #region All member protected methods. Calculations, etc. go here

        /// <summary>
        /// Overridable. The base version resolves only "PumpDefinitionType" from the
        /// pump-definition support elements; the other definition fields are left to the lazy
        /// properties.
        /// </summary>
        protected virtual void InitializePumpDefinitionFields()
		{
			m_PumpDefinitionTypeField = 
                (ISupportElementField)DomainDataSet.FieldManager.SupportElementField("PumpDefinitionType", (int)SupportElementType.IdahoPumpDefinitionElementManager);
		}

		/// <summary>
		/// Sets the shared type that PumpDefinitionType returns. The stored value is cast straight
		/// to PumpDefinitionTypeEnum, so a number outside the named members ends up in a subclass's
		/// default branch.
		/// </summary>
		private void InitializePumpDefinitionType(int pumpDefinitionID)
		{
			m_CurrentPumpDefType = 
                (PumpDefinitionTypeEnum)m_PumpDefinitionTypeField.GetValue(pumpDefinitionID);
		}

		/// <summary>
		/// Maps an element to its pump definition ID in the given scenario. The scenario supplies
		/// the alternative ID for pump definitions, and the element's domain type picks the field:
		/// standard pumps read "Physical_PumpDefinitionID" and variable-speed pump batteries read
		/// "Physical_VspbDefinition". Any other type, or an element with no value stored, yields
		/// NO_PUMP_SELECTED.
		/// </summary>
		private int InitializePumpDefinitionID(int elementID, int scenarioID)
		{
            IScenario scenario = (IScenario)ScenarioManager.Element(scenarioID);
            // The alternative ID is fetched before the type check, so it is looked up even for
            // element types that end in NO_PUMP_SELECTED.
            int alternativeID = scenario.AlternativeID((int)DomainAlternativeType.PumpDefinitionAlternative);

			DomainElementType pumpType = (DomainElementType)DomainDataSet.DomainElementTypeID(elementID);

			switch (pumpType)
			{
				case DomainElementType.StandardPumpElementManager:
				{
					m_PumpDefinitionIDField =
						(IAlternativeField)DomainDataSet.FieldManager.AlternativeField("Physical_PumpDefinitionID", (int)DomainAlternativeType.PumpDefinitionAlternative, (int)DomainElementType.StandardPumpElementManager, alternativeID);
					break;
				}
				case DomainElementType.VariableSpeedPumpBatteryElementManager:
				{
					m_PumpDefinitionIDField =
						(IAlternativeField)DomainDataSet.FieldManager.AlternativeField("Physical_VspbDefinition", (int)DomainAlternativeType.PumpDefinitionAlternative, (int)DomainElementType.VariableSpeedPumpBatteryElementManager, alternativeID);
					break;
				}
                default:
                {
                    return NO_PUMP_SELECTED;
                }
			}

            // Return the value associated with the alternative. This pump definition ID is used to
            // extract the type of pump in the calling method.
            object pumpDef = m_PumpDefinitionIDField.GetValue(elementID);
            
            // A null value means no definition is assigned. Otherwise the boxed value is unboxed
            // as int.
            if (pumpDef == null)
            { 
                return NO_PUMP_SELECTED; 
            }
            else
            { 
                return (int)pumpDef; 
            }
		}

        /// <summary>
        /// Called only after InitializePumpDefinitionType has set PumpDefinitionType for this
        /// definition ID. Implementations switch on that type and read definition fields keyed by
        /// pumpDefinitionID.
        /// </summary>
        protected abstract double ComputeVal(int pumpDefinitionID);
		#endregion

		#region All member protected properties (get and set).

		/// <summary>
		/// Holds the type of the last element processed. Before any computation it holds the enum's
		/// default value.
		/// </summary>
		protected PumpDefinitionTypeEnum PumpDefinitionType
		{
			get
			{
				return m_CurrentPumpDefType;
			}
		}

		/// <summary>
		/// Each of these support-element fields is looked up by name once and then reused. A
		/// subclass's WorkingUnitIndex setter writes into these same objects, which changes the
		/// unit in which they return values.
		/// </summary>
		protected IUnitizedField DesignHeadField
		{
			get
			{
				if (m_fieldDesignHead == null)
				{
					m_fieldDesignHead = (IUnitizedField)DomainDataSet.FieldManager.SupportElementField("DesignHead", (int)SupportElementType.IdahoPumpDefinitionElementManager);
				}
				return m_fieldDesignHead;
			}
		}
        
        /// <summary>
        /// The property names say Flow where the stored field names say Discharge; here it is
        /// "DesignDischarge".
        /// </summary>
        protected IUnitizedField DesignFlowField
        {
            get
            {
                if (m_fieldDesignFlow == null)
                {
                    m_fieldDesignFlow = (IUnitizedField)DomainDataSet.FieldManager.SupportElementField("DesignDischarge", (int)SupportElementType.IdahoPumpDefinitionElementManager);
                }
                return m_fieldDesignFlow;
            }
        }

        /// <summary>
        /// Read directly by the shutoff-head field and, in feet, by the extended-flow curve fit.
        /// </summary>
        protected IUnitizedField ShutoffHeadField
        {
            get
            {
                if (m_fieldShutoffHead == null)
                {
                    m_fieldShutoffHead = (IUnitizedField)DomainDataSet.FieldManager.SupportElementField("ShutoffHead", (int)SupportElementType.IdahoPumpDefinitionElementManager);
                }
                return m_fieldShutoffHead;
            }
        }

        protected IUnitizedField MaxOperatingHeadField
        {
            get
            {
                if (m_fieldMaxOperatingHead == null)
                {
                    m_fieldMaxOperatingHead = (IUnitizedField)DomainDataSet.FieldManager.SupportElementField("MaxOperatingHead", (int)SupportElementType.IdahoPumpDefinitionElementManager);
                }
                return m_fieldMaxOperatingHead;
            }
        }

        /// <summary>
        /// Backed by "MaxOperatingDischarge", the stored upper flow used by several subclasses.
        /// </summary>
        protected IUnitizedField MaxOperatingFlowField
        {
            get
            {
                if (m_fieldMaxOperatingFlow == null)
                {
                    m_fieldMaxOperatingFlow = (IUnitizedField)DomainDataSet.FieldManager.SupportElementField("MaxOperatingDischarge", (int)SupportElementType.IdahoPumpDefinitionElementManager);
                }
                return m_fieldMaxOperatingFlow;
            }
        }

        /// <summary>
        /// Uses a field name specific to custom extended definitions; only
        /// IdahoPumpMaxExtendedFlowField reads it.
        /// </summary>
        protected IUnitizedField MaxExtendedFlowField
        {
            get
            {
                if (m_fieldMaxExtendedFlow == null)
                {
                    m_fieldMaxExtendedFlow = (IUnitizedField)DomainDataSet.FieldManager.SupportElementField("CustomExtendedType_MaxExtendedDischarge", (int)SupportElementType.IdahoPumpDefinitionElementManager);
                }
                return m_fieldMaxExtendedFlow;
            }
        }
        #endregion

        #region All private member methods go here

        protected override void CheckAndOpenResults(int scenarioID)
        {
            // NoOp for table calculations
        }

        /// <summary>
        /// Runs the statistics over a single dictionary holding every element of each domain type
        /// the field type supports, computed in the given scenario.
        /// </summary>
        protected override double[] GetStatisticsImpl(int scenarioID, StatisticType[] statTypes, HmIDCollection domainElementTypeIDs, FilterContextCollection filterContexts)
        {
            return
                StatisticsLibrary.GetStatisticValues(new IDictionary[] { GetValues(((IResultFieldType)FieldType).SupportedDomainElementTypeIDs(), scenarioID) }, statTypes);
        }

        /// <summary>
        /// Single-element path, in the same order as the bulk path: resolve the definition ID,
        /// return NaN if there is none, set the shared type, then compute.
        /// </summary>
        protected override object GetValueImpl(int elementID, int scenarioID)
        {
            int pumpDefinitionID = InitializePumpDefinitionID(elementID, scenarioID);
            if (pumpDefinitionID == NO_PUMP_SELECTED)
            {
                return double.NaN;
            }

            // Must come before ComputeVal, which switches on the type this sets.
            InitializePumpDefinitionType(pumpDefinitionID);

            return ComputeVal(pumpDefinitionID);
        }

        /// <summary>
        /// Bulk path that builds a dictionary sized to ids.Count and writes one entry per ID.
        /// Elements without a definition get NaN instead of being left out.
        /// </summary>
        protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids,
            int scenarioID, int timeStep)
        {
            IHmIDToDoubleDictionary dict = Syrofen.Support.Library.DictionaryLibrary.NewHmIDToDoubleDictionary(ids.Count);

            for (int i = 0; i < ids.Count; i++)
            {
                int elementID = ids[i];

                // The definition-ID field is re-resolved for each element, because IDs in one list
                // may belong to different pump types.
                int pumpDefinitionID = InitializePumpDefinitionID(elementID, scenarioID);
                if (pumpDefinitionID == NO_PUMP_SELECTED)
                {
                    dict[elementID] = double.NaN;
                }
                else
                {
                    InitializePumpDefinitionType(pumpDefinitionID);
                    dict[elementID] = ComputeVal(pumpDefinitionID);
                }
            }
            return dict;
        }

        #endregion

        #region All properties that involve unit handling go here

        /// <summary>
        /// The storage unit comes from the field type, not from the definition fields that the
        /// subclasses link their working units to.
        /// </summary>
        public override UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return FieldType.StorageUnit(); }
        }

        /// <summary>
        /// Reads in the active scenario. GetValueImpl returns either double.NaN or ComputeVal's
        /// double, so the cast to double always succeeds.
        /// </summary>
        public override double GetDoubleValue(int id)
        {
            int scenarioID = this.DomainDataSet.ScenarioManager.ActiveScenarioID;
            CheckAndOpenResults(scenarioID);

            return (double)GetValueImpl(id, scenarioID);
        }
        #endregion
    }

    /// <summary>
    /// Design flow is NaN for constant-power and multiple-point definitions and the stored design
    /// discharge for the other four named types. Any other value trips a debug assertion and gives
    /// NaN.
    /// </summary>
    public class IdahoPumpDesignFlowField : IdahoPumpDefinitionDataResultFieldBase
    {
        public IdahoPumpDesignFlowField(IDomainDataSet domainDataSet, IFieldType fieldType,
			IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType,
			IResultRecordDataBroker resultRecordDataBroker) : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
        }

        protected override double ComputeVal(int pumpDefinitionID)
        {
            switch (PumpDefinitionType)
            {
                case PumpDefinitionTypeEnum.ConstantPowerType:
                case PumpDefinitionTypeEnum.MultiplePointType: 
                {
                    return double.NaN;
                }
                case PumpDefinitionTypeEnum.DesignPointType:
                case PumpDefinitionTypeEnum.StandardType:
                case PumpDefinitionTypeEnum.StandardExtendedType:
                case PumpDefinitionTypeEnum.CustomExtendedType:
                {
                    return DesignFlowField.GetDoubleValue(pumpDefinitionID);
                }
                default:
                {
                    Debug.Assert(false);
                    return double.NaN;
                }
            }
        }
        /// <summary>
        /// Handles working unit for this field. Links working unit to another field within calculator.
        /// </summary>
        public override UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                // Returns and sets the design discharge field's own unit, so changing this field's
                // unit changes that field's unit too.
                return DesignFlowField.WorkingUnitIndex;
            }
            set
            {
                DesignFlowField.WorkingUnitIndex = value;
            }
        }
    }
    
    /// <summary>
    /// Design head follows the same branches as design flow, but reads the stored design head.
    /// </summary>
    public class IdahoPumpDesignHeadField : IdahoPumpDefinitionDataResultFieldBase
    {
        public IdahoPumpDesignHeadField(IDomainDataSet domainDataSet, IFieldType fieldType,
			IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType,
			IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
        }

        protected override double ComputeVal(int pumpDefinitionID)
        {
            switch (PumpDefinitionType)
            {
                case PumpDefinitionTypeEnum.ConstantPowerType:
                case PumpDefinitionTypeEnum.MultiplePointType: 
                {
                    return double.NaN;
                }
                case PumpDefinitionTypeEnum.DesignPointType:
                case PumpDefinitionTypeEnum.StandardType:
                case PumpDefinitionTypeEnum.StandardExtendedType:
                case PumpDefinitionTypeEnum.CustomExtendedType:
                {
                    return DesignHeadField.GetDoubleValue(pumpDefinitionID);
                }
                default:
                {
                    Debug.Assert(false);
                    return double.NaN;
                }
            }
        }
        /// <summary>
        /// Handles working unit for this field. Links working unit to another field within calculator.
        /// </summary>
        public override UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                // Tied to the design head field's unit in both directions.
                return DesignHeadField.WorkingUnitIndex;
            }
            set
            {
                DesignHeadField.WorkingUnitIndex = value;
            }
        }
    }

    /// <summary>
    /// Max extended flow is stored directly for custom extended definitions and derived from the
    /// curve for standard extended ones. The other named types give NaN.
    /// </summary>
    public class IdahoPumpMaxExtendedFlowField : IdahoPumpDefinitionDataResultFieldBase
    {
        public IdahoPumpMaxExtendedFlowField(IDomainDataSet domainDataSet, IFieldType fieldType,
			IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType,
			IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
        }

        protected override double ComputeVal(int pumpDefinitionID)
        {
            switch (PumpDefinitionType)
            {
                case PumpDefinitionTypeEnum.ConstantPowerType:
                case PumpDefinitionTypeEnum.DesignPointType:
                case PumpDefinitionTypeEnum.StandardType:
                case PumpDefinitionTypeEnum.MultiplePointType: 
                {
                    return double.NaN;
                }
                case PumpDefinitionTypeEnum.CustomExtendedType:
                {
                    return MaxExtendedFlowField.GetDoubleValue(pumpDefinitionID);
                }
                case PumpDefinitionTypeEnum.StandardExtendedType:
                {
                    return GetMaxExtendedFlow(pumpDefinitionID);
                }
                default:
                {
                    Debug.Assert(false);
                    return double.NaN;
                }
            }
        }
        /// <summary>
        /// Handles working unit for this field. Links working unit to another field within calculator.
        /// </summary>
        public override UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                // The getter reports MaxOperatingFlowField's unit, while the setter applies the
                // value to all three flow fields this class reads, which leaves designFlow and
                // maxOperatingFlow in one unit for the curve fit.
                return MaxOperatingFlowField.WorkingUnitIndex;
            }
            set
            {
                DesignFlowField.WorkingUnitIndex = value;
                MaxOperatingFlowField.WorkingUnitIndex = value;
                MaxExtendedFlowField.WorkingUnitIndex = value;
            }
        }
        /// <summary>
        /// Fits the curve through the shutoff, design and max-operating points, then extends its
        /// tangent at max operating flow down to zero head. Example with heads of 100, 75 and 40 ft
        /// and flows of 100 and 150: headDrop 25, r = log10(60/25)/log10(1.5) ≈ 2.159, c ≈
        /// 25/100^2.159 ≈ 0.00120, b ≈ -0.864, result ≈ 150 + 40/0.864 ≈ 196.3.
        /// </summary>
        private double GetMaxExtendedFlow(int pumpDefinitionID)
        {
            // Heads are read in feet; the shared head fields get their previous units back
            // once the values are read.
            UnitConversionManager.UnitIndex shutoffHeadUnit = ShutoffHeadField.WorkingUnitIndex;
            UnitConversionManager.UnitIndex designHeadUnit = DesignHeadField.WorkingUnitIndex;
            UnitConversionManager.UnitIndex maxOperatingHeadUnit = MaxOperatingHeadField.WorkingUnitIndex;
            // Only the heads are forced to feet. The flows stay in the flow fields' working unit,
            // which is therefore also the unit of the result.
            ShutoffHeadField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            DesignHeadField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            MaxOperatingHeadField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            double shutoffHead = ShutoffHeadField.GetDoubleValue(pumpDefinitionID);
            double designHead = DesignHeadField.GetDoubleValue(pumpDefinitionID);
            double operatingHead = MaxOperatingHeadField.GetDoubleValue(pumpDefinitionID);
            double designFlow = DesignFlowField.GetDoubleValue(pumpDefinitionID);
            double maxOperatingFlow = MaxOperatingFlowField.GetDoubleValue(pumpDefinitionID);

            // Restoring right after the reads hands the head fields back to the units other
            // readers of those objects had set.
            ShutoffHeadField.WorkingUnitIndex = shutoffHeadUnit;
            DesignHeadField.WorkingUnitIndex = designHeadUnit;
            MaxOperatingHeadField.WorkingUnitIndex = maxOperatingHeadUnit;

            // Calculate the drop in head from shutoff to design point (flow = designFlow)
            double headDrop = shutoffHead - designHead;

            // Fit the head curve H = HS - c * Q^r through the design and max operating points:
            //      r = Log10 (headdrop to operating-head / headdrop to design-head) / Log10 (Max-operation-flow / Design-flow)
            //      c = (Shutoff Head - Design Head) / Design Flow ^ r
            //  The slope at the max operating flow is b = -c * r * Max-operation-flow ^ (r-1).

            double temp = shutoffHead - operatingHead;
            // Finite only when both head drops are positive, that is, when shutoff head exceeds
            // both the design head and the max operating head.
            double new_ratio = Math.Log10(temp / headDrop);

            // Finite and nonzero only when both flows are positive and differ. Equal flows give
            // old_ratio 0 and make r non-finite.
            temp = maxOperatingFlow / designFlow;
            double old_ratio = (Math.Log10(temp));

            // Calculate the ratio
            double r = new_ratio / old_ratio;

            double c = ((headDrop) / (Math.Pow(designFlow, r)));

            double the_r = r - 1.0;

            double b = -c * r * Math.Pow(maxOperatingFlow, the_r);

            // Zero of the tangent line H = operatingHead + b·(Q − maxOperatingFlow). With c and r
            // positive, b is negative, so the result lies beyond maxOperatingFlow.
            double maxExtendedFlow = maxOperatingFlow - (1.0 / b) * operatingHead;

            return maxExtendedFlow;
        }
    }

    /// <summary>
    /// Max operating flow is the stored value for standard, standard extended and custom extended
    /// definitions, and is derived from design flow for design-point definitions.
    /// </summary>
    public class IdahoPumpMaxOperatingFlowField : IdahoPumpDefinitionDataResultFieldBase
    {
        /// <summary>
        /// Multiplier for design-point definitions; for example, a design discharge of 500 gives a
        /// max operating flow of 1000.
        /// </summary>
        private double DESIGN_POINT_CONVERSION = 2.0;

        public IdahoPumpMaxOperatingFlowField(IDomainDataSet domainDataSet, IFieldType fieldType,
			IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType,
			IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
        }

        protected override double ComputeVal(int pumpDefinitionID)
        {
            switch (PumpDefinitionType)
            {
                case PumpDefinitionTypeEnum.ConstantPowerType:
                case PumpDefinitionTypeEnum.MultiplePointType: 
                {
                    return double.NaN;
                }
                case PumpDefinitionTypeEnum.DesignPointType:
                {
                    return DesignFlowField.GetDoubleValue(pumpDefinitionID) * DESIGN_POINT_CONVERSION;
                }
                case PumpDefinitionTypeEnum.StandardType:
                case PumpDefinitionTypeEnum.StandardExtendedType:
                case PumpDefinitionTypeEnum.CustomExtendedType:
                {
                    return MaxOperatingFlowField.GetDoubleValue(pumpDefinitionID);
                }
                default:
                {
                    Debug.Assert(false);
                    return double.NaN;
                }
            }
        }
        /// <summary>
        /// Handles working unit for this field. Links working unit to another field within calculator.
        /// </summary>
        public override UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return MaxOperatingFlowField.WorkingUnitIndex;
            }
            // Sets both flow fields that either branch may read, so the design-point and stored
            // paths answer in the same unit. The getter reports MaxOperatingFlowField's unit.
            set
            {
                DesignFlowField.WorkingUnitIndex = value;
                MaxOperatingFlowField.WorkingUnitIndex = value;
            }
        }
    }

    public class IdahoPumpMaxOperatingHeadField : IdahoPumpDefinitionDataResultFieldBase
    {
        /// <summary>
        /// Design-point definitions report a max operating head of 0 instead of a stored value.
        /// </summary>
        private const double DESIGN_POINT_HEAD = 0.0;

        public IdahoPumpMaxOperatingHeadField(IDomainDataSet domainDataSet, IFieldType fieldType,
			IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType,
			IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
        }

        protected override double ComputeVal(int pumpDefinitionID)
        {
            switch (PumpDefinitionType)
            {
                case PumpDefinitionTypeEnum.ConstantPowerType:
                case PumpDefinitionTypeEnum.MultiplePointType: 
                {
                    return double.NaN;
                }
                case PumpDefinitionTypeEnum.DesignPointType:
                {
                    return DESIGN_POINT_HEAD;
                }

                case PumpDefinitionTypeEnum.StandardType:
                case PumpDefinitionTypeEnum.StandardExtendedType:
                case PumpDefinitionTypeEnum.CustomExtendedType:
                {
                    return MaxOperatingHeadField.GetDoubleValue(pumpDefinitionID);
                }
                default:
                {
                    Debug.Assert(false);
                    return double.NaN;
                }
            }
        }
        /// <summary>
        /// Handles working unit for this field. Links working unit to another field within calculator.
        /// </summary>
        public override UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                // Tied to the max operating head field's unit in both directions.
                return MaxOperatingHeadField.WorkingUnitIndex;
            }
            set
            {
                MaxOperatingHeadField.WorkingUnitIndex = value;
            }
        }
    }

    public class IdahoPumpShutoffHeadField : IdahoPumpDefinitionDataResultFieldBase
    {
        /// <summary>
        /// Design-point shutoff head is 4/3 of design head; for example, a design head of 75 ft
        /// gives 100 ft.
        /// </summary>
        private const double CONVERSION = 4.0 / 3.0;
        public IdahoPumpShutoffHeadField(IDomainDataSet domainDataSet, IFieldType fieldType,
			IScenarioManager scenarioManager, INumericalEngineType numericalEngineType,
			IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
        }

        protected override double ComputeVal(int pumpDefinitionID)
        {
            switch (PumpDefinitionType)
            {
                case PumpDefinitionTypeEnum.ConstantPowerType:
                case PumpDefinitionTypeEnum.MultiplePointType: 
                {
                    return double.NaN;
                }
                case PumpDefinitionTypeEnum.DesignPointType:
                {
                    // ShutoffHead = CONVERSION * Design Head
                    return DesignHeadField.GetDoubleValue(pumpDefinitionID) * CONVERSION;
                }
                case PumpDefinitionTypeEnum.StandardType:
                case PumpDefinitionTypeEnum.StandardExtendedType:
                case PumpDefinitionTypeEnum.CustomExtendedType:
                {
                    return ShutoffHeadField.GetDoubleValue(pumpDefinitionID);
                }
                default:
                {
                    Debug.Assert(false);
                    return double.NaN;
                }
            }
        }
        /// <summary>
        /// Handles working unit for this field. Links working unit to another field within calculator.
        /// </summary>
        public override UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return ShutoffHeadField.WorkingUnitIndex;
            }
            set
            {
                // Both head fields this class may read take the new unit, so either branch answers
                // in it.
                ShutoffHeadField.WorkingUnitIndex = value;
                DesignHeadField.WorkingUnitIndex = value;
            }
        }
    }
}
