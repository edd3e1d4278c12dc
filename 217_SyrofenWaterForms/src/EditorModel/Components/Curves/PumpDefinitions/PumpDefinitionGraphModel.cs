/*
 * Builds the chart data for one pump definition element: a head-versus-flow curve and, optionally,
 * an efficiency curve. Compute reads the element's PumpDefinitionType value and picks a matching
 * calculator. Calculators are kept in a hashtable keyed by that type value and reused on later
 * calls. The calculator's head and flow fields become the graph's field definitions and its first
 * series, and a successful efficiency curve is appended as a second series. The coefficient and
 * maximum-flow accessors read from the cached calculators, so they only return real values after a
 * successful Compute.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using System.Collections;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions
{
	public class PumpDefinitionGraphModel : GraphModelBase
	{
		/// <summary>
		/// The positions of the curve's field definitions (head, then flow, as InitializeFieldDefinitions sets
		/// them), by which the system head curve graph takes the pump's full-speed curve.
		/// </summary>
		public enum GraphFieldDefinitions
		{
			Head = 0,
			Flow = 1
		}


		/// <summary>
		/// supportsEfficiency only decides whether Compute adds the efficiency series to the graph.
		/// Whether the efficiency curve is calculated at all is governed separately by
		/// ComputeEfficiency, which defaults to true.
		/// </summary>
		public PumpDefinitionGraphModel(ISupportElementManager pumpDefinitionManager, NumericPresentationManager anpm, bool supportsEfficiency)
			: base(anpm)
		{
            m_boolSupportsEfficiency = supportsEfficiency;
			m_managerpumpDefinition = pumpDefinitionManager;
			SortPoints = false;
		}

		#region Public Methods
		/// <summary>
		/// Both short overloads compute 200 points with no inversion; this one passes no collection
		/// field list manager.
		/// </summary>
		public virtual bool Compute(int id)
		{
			return Compute(id, 200, false, null);
		}
		public virtual bool Compute(int id, ICollectionFieldListManager cflm)
		{
			return Compute(id, 200, false, cflm);
		}

		/// <summary>
		/// Returns false without changing any state for id -1 or for a type with no calculator. The
		/// cache is keyed by type, not by element, so two elements of the same type share one
		/// calculator. That is why NumberOfPoints is set again on every call.
		/// </summary>
		public virtual bool Compute(int aintId, int numberOfPoints, bool invert, ICollectionFieldListManager cflm)
		{
			if (aintId == -1) {return false;}

			// A Hashtable indexer returns null for a missing key, so the first call for each type
			// falls through to building a calculator.
			IPumpDefinitionCalculator calculator = (IPumpDefinitionCalculator)CachedCalculators[PumpDefinitionType.GetValue(aintId)];
			if (calculator == null)
			{
				calculator = NewPumpDefinitionCalculator(aintId);
				// A null calculator for an unknown type is cached too, so later calls for that
				// type build a new one again and overwrite the entry that is already
				// present.
				CachedCalculators[PumpDefinitionType.GetValue(aintId)] = calculator;
				if (calculator == null) {return false;}
			}

			calculator.NumberOfPoints = numberOfPoints;
			m_boolComputed = ComputeImpl(aintId, calculator, invert, cflm);
			// The efficiency curve is tried only when ComputeEfficiency is set and the head curve
			// succeeded; otherwise it is marked not computed without calling the calculator.
			m_boolEfficiencyCurveComputed = ComputeEfficiency && m_boolComputed && ComputeEfficiencyCurveImpl(aintId, calculator);
			// If the head curve failed, InitializeFieldDefinitions returns at once. The
			// definitions and series from the previous successful call then stay in place.
			InitializeFieldDefinitions(aintId);
            if (SupportsEfficiency) InitializeEfficiencyFieldDefinitions(aintId);
			return Computed;
		}

		/// <summary>
		/// Builds a fresh calculator on every call, bypassing the cache and not needing Compute
		/// first. As a side effect it also updates the current element id and type fields.
		/// </summary>
		public double ComputeMaximumBEPFlow(int aintId)
		{
			if (aintId == -1) {return 0;}

			IPumpDefinitionCalculator calculator = NewPumpDefinitionCalculator(aintId);

			return calculator.ComputeMaximumBEPFlow(aintId);
		}

		/// <summary>
		/// Computed reflects the last Compute call for any id, while the calculator is looked up by
		/// the type of the given id. For example, if Compute(5) succeeded for a design-point
		/// element, CoefficientA of a design-point element reads the shared calculator, and a type
		/// never computed returns 0.0.
		/// </summary>
		public double CoefficientA(int id)
		{
			if (Computed && CachedCalculators[PumpDefinitionType.GetValue(id)] != null)
			{
				IPumpDefinitionCalculator calculator = (IPumpDefinitionCalculator)CachedCalculators[PumpDefinitionType.GetValue(id)];
				return calculator.a;
			}
			return 0.0;
		}

		public double CoefficientB(int id)
		{
			if (Computed && CachedCalculators[PumpDefinitionType.GetValue(id)] != null)
			{
				IPumpDefinitionCalculator calculator = (IPumpDefinitionCalculator)CachedCalculators[PumpDefinitionType.GetValue(id)];
				return calculator.b;
			}
			return 0.0;
		}

		public double CoefficientC(int id)
		{
			if (Computed && CachedCalculators[PumpDefinitionType.GetValue(id)] != null)
			{
				IPumpDefinitionCalculator calculator = (IPumpDefinitionCalculator)CachedCalculators[PumpDefinitionType.GetValue(id)];
				return calculator.c;
			}
			return 0.0;
		}


        /// <summary>
        /// Reads the maximum operating flow from the cached calculator, cast to the extended
        /// design-point calculator interface. It returns 0.0 until Compute has succeeded.
        /// </summary>
        public double MaximumFlow(int id) {
			if (Computed && CachedCalculators[PumpDefinitionType.GetValue(id)] != null) {
                IPumpDefinitionDesignPointExtendedCalculator calculator = (IPumpDefinitionDesignPointExtendedCalculator)CachedCalculators[PumpDefinitionType.GetValue(id)];
                return calculator.MaxOperatingFlow;
			}
			return 0.0;
		}

		/// <summary>
		/// Reports whether the cached calculator for this id's type produced coefficients. It is
		/// false whenever Computed is false or no calculator is cached for that type.
		/// </summary>
		public bool HasCoefficients(int id)
		{
			if (Computed && CachedCalculators[PumpDefinitionType.GetValue(id)] != null)
			{
				IPumpDefinitionCalculator calculator = (IPumpDefinitionCalculator)CachedCalculators[PumpDefinitionType.GetValue(id)];
				return calculator.CoefficientsComputed;
			}

			return false;
		}

		public bool Computed
		{
			get{return m_boolComputed;}
		}

		public bool EfficiencyCurveComputed
		{
			get{return m_boolEfficiencyCurveComputed;}
		}

		public string ErrorMessage
		{
			get{return m_stringErrorMessage;}
		}

		public bool ComputeEfficiency
		{
			get{return m_boolComputeEfficiency;}
			set{m_boolComputeEfficiency= value;}
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Runs the calculator and takes its head and flow fields even when it reports failure. The
		/// result is true only when the call succeeded and both fields are non-null.
		/// </summary>
		protected bool ComputeImpl(int aintId, IPumpDefinitionCalculator calculator, bool invert, ICollectionFieldListManager cflm)
		{
			if (aintId == -1)
			{
				m_boolComputed = false;
			}
			else
			{
				try
				{
					bool success = calculator.Compute(aintId, invert, cflm);
					HeadField = calculator.GetHeadField();
					DischargeField = calculator.GetFlowField();
					m_boolComputed = success && HeadField != null && DischargeField != null;
					m_stringErrorMessage = calculator.ErrorMessage;
				}
				catch 
				{
					m_boolComputed = false;
				}
			}

			return m_boolComputed;
		}

		/// <summary>
		/// Also records the id and its type in the current-element fields. DesignPoint and Standard
		/// share one calculator class, and the two extended types share another, told apart by the
		/// Standard or Custom argument. Any other type gives null.
		/// </summary>
		protected IPumpDefinitionCalculator NewPumpDefinitionCalculator(int id)
		{
			m_intCurrentElementId = id;
			m_typeCurrentPumpDefinitionType = (PumpDefinitionTypeEnum)PumpDefinitionType.GetValue(id);
			switch (m_typeCurrentPumpDefinitionType)
			{
				case PumpDefinitionTypeEnum.ConstantPowerType:
					return new PumpDefinitionConstantPowerCalculator(PumpDefinitionManager);
				case PumpDefinitionTypeEnum.DesignPointType:
				case PumpDefinitionTypeEnum.StandardType:
					return new PumpDefinitionDesignPointCalculator(PumpDefinitionManager);
                case PumpDefinitionTypeEnum.StandardExtendedType:
                    return new PumpDefinitionDesignPointExtendedCalculator(PumpDefinitionManager, ExtendedPumpDefinitionType.Standard);
                case PumpDefinitionTypeEnum.CustomExtendedType:
                    return new PumpDefinitionDesignPointExtendedCalculator(PumpDefinitionManager, ExtendedPumpDefinitionType.Custom);
                case PumpDefinitionTypeEnum.MultiplePointType:
					return new PumpDefinitionMultiplePointCalculator(PumpDefinitionManager);
				default:
					return null;
			}
		}
		
		protected PumpDefinitionHeadGraphField HeadField
		{
			get {return m_headGraphField;}
			set {m_headGraphField = value;}
		}
		
		protected PumpDefinitionFlowGraphField DischargeField
		{
			get {return m_dischargeGraphField;}
			set {m_dischargeGraphField = value;}
		}
		#endregion
	
		#region private & internal methods and properties

		/// <summary>
		/// Head goes on the left axis and flow on the bottom axis, in the positions that
		/// GraphFieldDefinitions names.
		/// </summary>
		private void InitializeFieldDefinitions(int aintId)
		{
			if (!Computed || HeadField == null || DischargeField == null) {return;}
			
			IGraphFieldDefinition[] definitions = new IGraphFieldDefinition[2];
			definitions[0] = new PumpDefinitionUnitizedGraphFieldDefinition(AxisType.LeftAxis, this, HeadField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CharacteristicHead)]);
			definitions[1] = new PumpDefinitionUnitizedGraphFieldDefinition(AxisType.BottomAxis, this, DischargeField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]);

			SetFieldDefinitions(definitions);
			// Clearing here drops any efficiency series from an earlier call, so series 1 is
			// always the head curve labelled with the element's Label.
			GraphSeriesModels.Clear();
			GraphSeriesModels.Add(new GraphSeriesModel(1, (string)LabelField.GetValue(aintId), ChartType.Scatter, definitions));
		}

		/// <summary>
		/// Skips unless an efficiency curve was computed and both of its fields are present.
		/// </summary>
		private void InitializeEfficiencyFieldDefinitions(int id)
		{
			if (!EfficiencyCurveComputed || EfficiencyFlowField == null || EfficiencyField == null) {return;}

			IGraphFieldDefinition[] definitions = new IGraphFieldDefinition[FieldDefinitions.Length + 2];

			int index = 0;
			// After InitializeFieldDefinitions there are 2 definitions, so the array has 4 slots.
			// Head and flow are copied to slots 0 and 1, and efficiency fills slots 2 and 3. With
			// no prior definitions the array has 2 slots and efficiency takes slots 0 and 1.
			if (definitions.Length == 4) {definitions[0] = FieldDefinitions[0]; definitions[1] = FieldDefinitions[1]; index = 2;}
			definitions[index] = new EfficiencyCurveUnitizedGraphFieldDefinition(AxisType.RightAxis, this, EfficiencyField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percentage)]);
			index ++;
			definitions[index] = new EfficiencyCurveUnitizedGraphFieldDefinition(AxisType.BottomAxis, this, EfficiencyFlowField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]);

			SetFieldDefinitions(definitions);
			// Added without clearing, so this series follows the head series.
			GraphSeriesModels.Add(new GraphSeriesModel(2, TextManager.Current["PumpCurveEfficiency", (string)LabelField.GetValue(id)], ChartType.Scatter, definitions));
		}

		/// <summary>
		/// On failure both efficiency fields are cleared, so InitializeEfficiencyFieldDefinitions
		/// cannot use stale fields.
		/// </summary>
		private bool ComputeEfficiencyCurveImpl(int id, IPumpDefinitionCalculator calculator)
		{
			bool success =false;
			try
			{
				success = calculator.ComputeEfficiencyCurve(id);
				if (success)
				{
					EfficiencyFlowField = calculator.GetEfficiencyFlowField();
					EfficiencyField = calculator.GetEfficiencyField();
				}
				else
				{
					EfficiencyFlowField = null;
					EfficiencyField = null;
				}
			}
			catch 
			{
				success = false;
			}

			return success;
		}

		private EfficiencyFlowGraphField EfficiencyFlowField
		{
			get {return m_fieldEfficiencyFlow;}
			set {m_fieldEfficiencyFlow = value;}
		}

		private EfficiencyGraphField EfficiencyField
		{
			get {return m_fieldEfficiency;}
			set {m_fieldEfficiency = value;}
		}

		private ISupportElementManager PumpDefinitionManager
		{
			get {return m_managerpumpDefinition;}
		}

		/// <summary>
		/// Fetched from the manager on first use and kept for the life of the model.
		/// PumpDefinitionType below works the same way.
		/// </summary>
		private IField LabelField
		{
			get
			{
				if (m_fieldLabel == null) {m_fieldLabel = PumpDefinitionManager.ModelingElementField("Label");}
				return m_fieldLabel;
			}
		}

		private IField PumpDefinitionType
		{
			get
			{
				if (m_fieldPumpDefinitionType == null) {m_fieldPumpDefinitionType = PumpDefinitionManager.SupportElementField("PumpDefinitionType");}
				return m_fieldPumpDefinitionType;
			}
		}
		
		private int ElementId
		{
			get {return m_intCurrentElementId;}
		}

		private IDictionary CachedCalculators
        {
            get { return m_calculators; }
        }

        private bool SupportsEfficiency
        {
            get { return m_boolSupportsEfficiency; }
        }
        #endregion
    
		#region member variables

		private bool m_boolSupportsEfficiency = true;
		private PumpDefinitionHeadGraphField m_headGraphField;
		private PumpDefinitionFlowGraphField m_dischargeGraphField;
		
		/// <summary>
		/// One entry per pump definition type value; 6 is only the initial capacity. Failed lookups
		/// store null entries.
		/// </summary>
		private IDictionary m_calculators = new Hashtable(6);
        private bool m_boolComputed;
        private bool m_boolComputeEfficiency = true;
        private bool m_boolEfficiencyCurveComputed ;

        private ISupportElementManager m_managerpumpDefinition;
		private Syrofen.Support.Support.IField m_fieldLabel = null;
		private IField m_fieldPumpDefinitionType = null;
		private PumpDefinitionTypeEnum m_typeCurrentPumpDefinitionType;
		private int m_intCurrentElementId;	
		private EfficiencyFlowGraphField m_fieldEfficiencyFlow = null;
		private EfficiencyGraphField m_fieldEfficiency = null;
		private string m_stringErrorMessage;
		#endregion
	}
}
