/*
 * Plots sanitary inflow as one line series, with time on the bottom axis and flow on a series
 * axis. The constructor stores its managers, builds the two fields and adds a default line series
 * when none exists. PopulateFieldValues then fills the fields from GetGraphTimes and the
 * subclass's GetGraphFlows. CanGraph tells callers whether the collection holds any rows worth
 * graphing. Before falling back to the scenario, engine name resolution here first asks a
 * composite engine registered under a fixed name for the scenario's active engine.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Library;
using Syrofen.StormSewer.Support.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using TextManager = Syrofen.Support.Support.TextManager;

namespace Syrofen.StormSewer.EditorModel.Collections
{
	public abstract class SanitaryCollectionGraphModelBase : GraphModelBase
	{
		#region Construction and Destruction
		public SanitaryCollectionGraphModelBase(NumericPresentationManager numericPresentationManager,
			ICalculationOptionsManager calculationOptionsManager, ICollectionFieldListManager acollectionFieldManager,
			ISupportElementManager apatternElementManager, int calculationOptionsId, IDomainProject project)
            : base(numericPresentationManager)
        {
            m_project = project;
			m_CalculationOptionsManager = calculationOptionsManager;
			m_CollectionFieldManager = acollectionFieldManager;
			m_PatternElementManager = apatternElementManager;
			m_CalculationOptionsId = calculationOptionsId;
			
			// The fields must exist before the series is built, because the series takes the
			// current FieldDefinitions. A series is added only when none is present, so any series
			// the base already created are kept.
			InitializeFieldDefinitions();
            if (GraphSeriesModels.Count == 0)
            {
                GraphSeriesModels.Add(new GraphSeriesModel(1, string.Empty, ChartType.Line, FieldDefinitions));
            }
        }
		#endregion

		#region EditorModelBase Overrides and Virtuals

		/// <summary>
		/// Selects collection rows whose LoadDefinition is 0 or 2 through an SQL filter string. The
		/// map entry lets the field name in that string resolve to the field. Returns true when at
		/// least one row matches.
		/// </summary>
		public virtual bool CanGraph()
		{
		    IField keyField = CollectionFieldManager.Field("LoadDefinition");
		    FilterContextCollection fcc = new FilterContextCollection();
		    fcc.AdditionalFilterStringToFieldsMap[keyField.Name] = keyField;
		    fcc.AdditionalFilterSQL = keyField.Name + " = 0 OR " + keyField.Name + " = 2";
		    HmIDCollection usetId = (HmIDCollection)((ISelectableManager)CollectionFieldManager).SelectElementIDs(new SortContextCollection(), fcc);
		    return usetId.Count > 0;
		}
		#endregion

		#region Protected

		protected void PopulateFieldValues()
		{
			// Times come first because the flows are computed for exactly those times; m_Count
			// records the number of points.
			double[] times = GetGraphTimes();
			double[] flows = GetGraphFlows(times);

			m_Count = times.Length;

			m_TimesField.AssignValues(ArrayToHashtable(times));
			m_FlowsField.AssignValues(ArrayToHashtable(flows));
		}
		protected void InitializeFieldDefinitions()
		{
			m_TimesField = new SanitaryInflowCollectionGraphField(UnitConversionManager.UnitIndex.Hours, UnitConversionManager.UnitIndex.Hours, TextManager.Current["Time"]);
			m_FlowsField = new SanitaryInflowCollectionGraphField(UnitConversionManager.UnitIndex.CubicFeetPerSecond, UnitConversionManager.UnitIndex.CubicFeetPerSecond, TextManager.Current["Flow"]);
			
			// Time goes on the bottom axis with the Duration3 format and flow on Series1XAxis with
			// the Flow1 format, both in the units fixed just above.
			IGraphFieldDefinition[] fds = new IGraphFieldDefinition[2];
			fds[0] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, this, m_TimesField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Duration3Format)]);
			fds[1] = new UnitizedGraphFieldDefinition(AxisType.Series1XAxis, this, m_FlowsField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow1Format)]);
			SetFieldDefinitions(fds);
		}
		protected virtual double[] GetGraphTimes()
		{
			// The duration is read from EpsType_Duration and the step from the field chosen by the
			// active scenario's engine; both fields are forced to hours before their values are
			// read.
			IScenario scenario = m_CalculationOptionsManager.DomainDataSet.ScenarioManager.Element(m_CalculationOptionsManager.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;

            IUnitizedField totalDurationField = (IUnitizedField)m_CalculationOptionsManager.CalculationOptionsField(TotalSimulationTimeFieldName(scenario));
            IUnitizedField calculationTimeField = (IUnitizedField)m_CalculationOptionsManager.CalculationOptionsField(CalculationTimeStep(scenario));

			totalDurationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
			calculationTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;

			double totalDuration = (double)totalDurationField.GetValue(m_CalculationOptionsId);
			double timeStep = (double)calculationTimeField.GetValue(m_CalculationOptionsId);

            // Non-positive steps become 0.05 hours so that successive times always increase.
            if (timeStep <= 0)
			{
				timeStep = .05;
			}
			
			// With a 0.5 hour step the points are 0, 0.5, 1.0 and onward. The point count comes
			// from MathLibrary given start 0, the step, the duration and 6.
			int rowCount = MathLibrary.GetRowCount(0, timeStep, totalDuration, 6);
			double[] times = new double[rowCount];
			for (int i = 0; i < rowCount; i++)
			{
				times[i] = timeStep * i;
			}
			return times;
		}
		protected double[] GetPatternTimes(int patternId)
		{
			IField patternCurvesField = PatternElementManager.SupportElementField("PatternCurve");
            IField patternTimesCollectionField = ((ICollectionFieldListManager)patternCurvesField.GetValue(patternId)).Field("PatternCurve_TimeFromStart");
			return HashtableToArray((Hashtable)patternTimesCollectionField.GetValues());
		}
		protected double[] GetPatternFlows(int patternId)
		{
			IField patternCurvesField = PatternElementManager.SupportElementField("PatternCurve");
            IField patternFlowsCollectionField;

            // If the PatternCurve_Multiplier lookup throws, the PatternCurve_PatternMultiplier
            // column is used instead; a failure there is not caught.
            try
            {
                patternFlowsCollectionField = ((ICollectionFieldListManager)patternCurvesField.GetValue(patternId)).Field("PatternCurve_Multiplier");
            }
            catch  
            {
                patternFlowsCollectionField = ((ICollectionFieldListManager)patternCurvesField.GetValue(patternId)).Field("PatternCurve_PatternMultiplier");
            }
          
			return HashtableToArray((Hashtable)patternFlowsCollectionField.GetValues());
		}
		protected Hashtable ArrayToHashtable(double[] array)
		{
			Hashtable table = new Hashtable(array.Length);
			for (int i = 0; i < array.Length; i++)
			{
				table[i] = array[i];
			}
			return table;
		}
		protected double[] HashtableToArray(Hashtable table)
		{
			// Reads table[i] for i from 0 to Count-1, so the keys must be exactly the boxed ints 0
			// to Count-1 holding doubles. A gap yields null, and the cast to double then throws.
			double[] ary = new double[table.Count];
			for (int i = 0; i < table.Count; i++)
			{
				ary[i] = (double)table[i];
			}
			return ary;
		}

		protected ICalculationOptionsManager CalculationOptionsManager
		{
			get { return m_CalculationOptionsManager; }
		}
		protected ICollectionFieldListManager CollectionFieldManager
		{
			get { return m_CollectionFieldManager; }
		}
		protected ISupportElementManager PatternElementManager
		{
			get { return m_PatternElementManager; }
		}
		protected int CalculationOptionsId
		{
			get { return m_CalculationOptionsId; }
		}

		/// <summary>
		/// When the data set holds a composite engine under the fixed name, its active engine for
		/// this scenario supplies the type name. Otherwise the scenario's active engine type for
		/// the result record type is used. No sub-engine lookup is done here.
		/// </summary>
		protected string NumericalEngineTypeName(IScenario scenario)
		{
            string numericalEngineName = "IxsalioProductEngine";
		    ICompositeNumericalEngine engine =scenario.Manager.DomainDataSet.NumericalEngine(numericalEngineName) as ICompositeNumericalEngine;
            
            if (engine != null)
            {
		        string neTypeToUse = engine.GetActiveNumericalEngine(scenario.Id).NumericalEngineTypeName;
                return neTypeToUse;
            }
            else
            {
                string neTypeToUse = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
                return neTypeToUse;
            }
		}
        protected string TotalSimulationTimeFieldName(IScenario scenario)
        {
            return "EpsType_Duration";
        }
        /// <summary>
        /// Maps the engine name to its time step field; any other engine gets an empty field name.
        /// </summary>
        protected string CalculationTimeStep(IScenario scenario)
        {
            string neType = NumericalEngineTypeName(scenario);
            switch (neType)
            {
                case "GVFPressureEngine":
                    return "EpsType_HydrologicTimeStep";
                case "CivilStormDynamicEngine":
                    return "CivilStormDynamicEngine_CalcTimeStep";
                default:
                    return string.Empty;
            }
        }

		#endregion
        
        protected Syrofen.Framework.Application.IDomainProject Project
        {
            get { return m_project; }
        }

		/// <summary>
		/// Subclasses supply one flow per entry of times, in the same order.
		/// </summary>
		protected abstract double[] GetGraphFlows(double[] times);

		#region Private
		/// <summary>
		/// Number of points from the last PopulateFieldValues.
		/// </summary>
		private int m_Count;
		private ICalculationOptionsManager m_CalculationOptionsManager;
		private ICollectionFieldListManager m_CollectionFieldManager;
		private ISupportElementManager m_PatternElementManager;
		private int m_CalculationOptionsId;
		/// <summary>
		/// The time and flow fields behind the two graph field definitions;
		/// InitializeFieldDefinitions replaces them each time it runs.
		/// </summary>
		private SanitaryInflowCollectionGraphField m_TimesField;
		private SanitaryInflowCollectionGraphField m_FlowsField;
        private IDomainProject m_project;
		#endregion

	}
}
