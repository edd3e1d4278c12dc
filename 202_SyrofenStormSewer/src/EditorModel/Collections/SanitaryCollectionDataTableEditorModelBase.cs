/*
 * Builds a read-only table of time and flow rows for a sanitary inflow collection; the times come
 * from the active scenario's calculation options and subclasses supply the flows.
 * PopulateFieldValues drives the work: GetGraphTimes produces evenly spaced times in hours, the
 * subclass's GetGraphFlows turns them into flows, the row count is taken from the times, and both
 * arrays are stored in the two graph fields keyed by row index. InitializeFieldDefinitions must
 * create those fields before PopulateFieldValues runs. The pattern helpers read a pattern's time
 * and multiplier columns for subclasses to use.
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
	public abstract class SanitaryCollectionDataTableEditorModelBase : StormSewerCollectionElementTableEditorModelBase, ITableEditorModel
	{
		#region Construction and Destruction
		public SanitaryCollectionDataTableEditorModelBase(NumericPresentationManager numericPresentationManager,
			ICalculationOptionsManager calculationOptionsManager, ICollectionFieldListManager acollectionFieldManager,
			ISupportElementManager apatternElementManager, int calculationOptionsId, string alabel, string aname, IDomainProject project)
			: base(acollectionFieldManager, aname, numericPresentationManager){
            m_project = project;
			m_CalculationOptionsManager = calculationOptionsManager;
			m_PatternElementManager = apatternElementManager;
			m_CalculationOptionsId = calculationOptionsId;
			m_label = alabel;
		}
		#endregion

		#region EditorModelBase Overrides and Virtuals
		
        
		/// <summary>
		/// Rows have no element of their own, so the row index serves as the id; this matches the
		/// index keys that ArrayToHashtable stores in the fields.
		/// </summary>
		public override int ElementIdAt(int position)
		{
			return position;
		}		
		/// <summary>
		/// The number of times produced by the last PopulateFieldValues; 0 until it has run.
		/// </summary>
		public override int Count
		{
			get { return m_Count; }
		}

		private int m_Count;
		public override bool AllowNew
		{
			get { return false; }
		}
		#endregion

		#region Public

		public override string Label
		{
			get { return m_label; }
		}
		
		#endregion



		#region Protected

		/// <summary>
		/// Flows are computed from this same times array, so each flow lines up with the time at
		/// the same index; both arrays are stored keyed 0 to n-1.
		/// </summary>
		protected void PopulateFieldValues()
		{
			double[] times = GetGraphTimes();
			double[] flows = GetGraphFlows(times);
			
			m_Count = times.Length;

			m_TimesField.AssignValues(ArrayToHashtable(times));
			m_FlowsField.AssignValues(ArrayToHashtable(flows));
		}

		protected override void InitializeFieldDefinitions()
		{
			// Times are held in hours and flows in cubic feet per second, with their captions
			// taken from the "Time" and "Flow" text entries.
			m_TimesField = new SanitaryInflowCollectionGraphField(UnitConversionManager.UnitIndex.Hours, UnitConversionManager.UnitIndex.Hours, TextManager.Current["Time"]);
			m_FlowsField = new SanitaryInflowCollectionGraphField(UnitConversionManager.UnitIndex.CubicFeetPerSecond, UnitConversionManager.UnitIndex.CubicFeetPerSecond, TextManager.Current["Flow"]);
			
			// Clearing first means that repeated initialization still leaves exactly two read-only
			// definitions, time first and flow second.
			base.FieldDefinitions.Clear();

			FieldDefinitionBase fd = new UnitizedDomainFieldDefinition(this, m_TimesField, "time", 0.0, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Duration3Format)]);
			fd.ReadOnly = true;
			FieldDefinitions.Add(fd);

			fd = new UnitizedDomainFieldDefinition(this, m_FlowsField, "flow", 0.0, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow1Format)]);
			fd.ReadOnly = true;
			FieldDefinitions.Add(fd);
		}
		protected override void InitializeColumnDefinitions()
		{
			// One column of width 15 per field definition, in definition order.
			base.ColumnDefinitions.Clear();
			for (int i = 0; i < FieldDefinitions.Count; i++)
			{
				ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[i], 15));
			}
		}
		protected virtual double[] GetGraphTimes()
		{
			// The active scenario determines which engine's time step field is read below.
			IScenario scenario = m_CalculationOptionsManager.DomainDataSet.ScenarioManager.Element(m_CalculationOptionsManager.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
			
			IUnitizedField totalDurationField = (IUnitizedField)m_CalculationOptionsManager.CalculationOptionsField(TotalSimulationTimeFieldName(scenario));
			IUnitizedField calculationTimeField = (IUnitizedField)m_CalculationOptionsManager.CalculationOptionsField(CalculationTimeStep(scenario));

			// Both fields are switched to hours before reading, so the duration and the step come
			// back in the same unit.
			totalDurationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
			calculationTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;

			double totalDuration = (double)totalDurationField.GetValue(m_CalculationOptionsId);
			double timeStep = (double)calculationTimeField.GetValue(m_CalculationOptionsId);
			
			// A non-positive step falls back to 0.05 hours (three minutes), so the spacing between
			// rows is never zero or negative.
			if (timeStep <= 0)
			{
				timeStep = .05;
			}
			
			// The row count comes from MathLibrary given start 0, the step, the duration and 6.
			// Each time is a multiple of the step, so a 0.25 hour step gives 0, 0.25, 0.5 and so
			// on.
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
			// The PatternCurve field returns a collection field manager for the given pattern; its
			// time-from-start column is converted to an array by row index.
			IField patternCurvesField = PatternElementManager.SupportElementField("PatternCurve");
			IField patternTimesCollectionField = ((ICollectionFieldListManager)patternCurvesField.GetValue(patternId)).Field("PatternCurve_TimeFromStart");
			return HashtableToArray((Hashtable)patternTimesCollectionField.GetValues());
		}

		protected double[] GetPatternFlows(int patternId)
		{
			IField patternCurvesField = PatternElementManager.SupportElementField("PatternCurve");
			IField patternFlowsCollectionField =  null;

            // If looking up PatternCurve_Multiplier throws for any reason, the
            // PatternCurve_PatternMultiplier column is read instead; an exception from the second
            // lookup propagates to the caller.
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
			// Keys are boxed int row indices, so the array {2.0, 4.0} becomes 0→2.0 and 1→4.0.
			Hashtable table = new Hashtable(array.Length);
			for (int i = 0; i < array.Length; i++)
			{
				table[i] = array[i];
			}
			return table;
		}

		protected double[] HashtableToArray(Hashtable table)
		{
			// Each value is placed at the index given by its key, so enumeration order does not
			// matter. The keys must be int indices from 0 to Count-1, and each value must be a
			// boxed double.
			double[] ary = new double[table.Count];
			IDictionaryEnumerator enumer = table.GetEnumerator();
			int i = 0;
			while(enumer.MoveNext())
			{
				ary[(int)enumer.Key] = (double)enumer.Value;
				i++;
			}
			return ary;
		}

		protected ICalculationOptionsManager CalculationOptionsManager
		{
			get { return m_CalculationOptionsManager; }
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
		/// For a composite engine, returns the active sub-engine's type name. It returns null when
		/// the stored sub-engine id is not an int or names no known engine type. For any other
		/// engine it returns the scenario's active engine type name.
		/// </summary>
		protected string NumericalEngineTypeName(IScenario scenario)
		{
			string neTypeToUse = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
			if (scenario.Manager.DomainDataSet.DomainDataSetType().NumericalEngineType(neTypeToUse).IsComposite)
			{
				string neType = neTypeToUse;
				int calculationOptionsId = scenario.CalculationOptionsID(neType);
				ICalculationOptionsManager calculationOptionsManager = ((IScenarioManager)scenario.Manager).CalculationOptionsManager(neType);
				IField subNeField = calculationOptionsManager.CalculationOptionsField("HmiActiveSubNumericalEngine");
				object subNetTypeId = subNeField.GetValue(calculationOptionsId);

				if (!(subNetTypeId is int)) return null;

				int subNeTypeId = (int)subNetTypeId;
				if (!scenario.Manager.DomainDataSet.DomainDataSetType().NumericalEngineTypeExists(subNeTypeId)) return null;

				return scenario.Manager.DomainDataSet.DomainDataSetType().NumericalEngineType(subNeTypeId).Name;
			}
			else
			{
				return neTypeToUse;
			}
		}

        protected string TotalSimulationTimeFieldName(IScenario scenario)
        {
            return "EpsType_Duration";
        }

        protected string CalculationTimeStep(IScenario scenario)
        {
            // Only two engine types map to a time step field. Any other name, including null from
            // NumericalEngineTypeName, falls to the default and yields an empty field name.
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
		/// Subclasses return one flow for each entry of times, in the same order.
		/// </summary>
		protected abstract double[] GetGraphFlows(double[] times);

		#region Private
		private ICalculationOptionsManager m_CalculationOptionsManager;
		private ISupportElementManager m_PatternElementManager;
		private int m_CalculationOptionsId;
		/// <summary>
		/// Created in InitializeFieldDefinitions and filled by PopulateFieldValues; the two
		/// read-only field definitions present their values.
		/// </summary>
		private SanitaryInflowCollectionGraphField m_TimesField;
		private SanitaryInflowCollectionGraphField m_FlowsField;
		private string m_label;
		private IDomainProject m_project;
		#endregion
	}

}
