/*
 * Builds the system head curve chart for one element. Construction copies the vertical axis
 * settings from the curve element. ComputeImpl runs the numerical engine and fills one flow field
 * and one head field per time step. InitializeGraph turns those fields into one line series per
 * time step, keyed by time in GraphSeriesMap. It can then add the pump's full-speed definition
 * curve, or affinity curves at each step's relative speed. InitializeGraph reads FlowFields and
 * HeadFields, so ComputeImpl or ReinitializeGraph must run before it.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using HC=Syrofen.Calculations.Pressure.Domain;
using Syrofen.LicensingFacade;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Support.Components.Curves;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
	public class SystemHeadCurveGraphModel : GeneralCurveGraphModelBase, ISystemHeadCurveGraphModel
	{
		/// <summary>
		/// Element type ID passed to the field manager when looking up the pump's variable-speed
		/// flag and pump definition ID fields in InitializeGraph.
		/// </summary>
		private const int PumpElementTypeID = 68;

		/// <summary>
		/// Time steps and interval count from the last compute or reinitialize call; the affinity
		/// loop reads them back through TimeStepsInSeconds and NumberOfIntervals.
		/// </summary>
		int[] m_intTimeStepsInSeconds;
		int m_intNumberOfIntervals;

		/// <summary>
		/// Copied once from the curve element at construction, so later edits to the element are
		/// not seen until a new model is built.
		/// </summary>
		bool m_specifyVerticalAxisLimits;
		double m_minVerticalAxisValue;
		double m_maxVerticalAxisValue;

		public SystemHeadCurveGraphModel(
            IDomainDataSet domainDataSet, 
            NumericPresentationManager npm, 
            GeneralCurveElementBase curveElement, 
            INumericalEngine numericalEngine,
            LicensingFacade.ILicenseProvider licenseProvider)
			: base(domainDataSet, npm, curveElement, numericalEngine, licenseProvider.GetActiveLicense())
		{
			m_specifyVerticalAxisLimits = ((SystemHeadCurveElement)curveElement).SpecifyVerticalAxisLimits;
			m_minVerticalAxisValue = ((SystemHeadCurveElement)curveElement).MinimumSystemHead;
			m_maxVerticalAxisValue = ((SystemHeadCurveElement)curveElement).MaximumSystemHead;

			// Stays -1 unless InitializeGraph adds the separate full-speed series in the
			// variable-speed branch, where this becomes that series' position in
			// GraphSeriesModels.
			FullSpeedPumpCurveIndex = -1;

            LicenseProvider = licenseProvider;
		}

		/// <summary>
		/// Rebuilds the chart from fields computed elsewhere without calling the engine, always
		/// with invert set to true.
		/// </summary>
		public override void ReinitializeGraph(int id, int[] timeSteps, int numberOfIntervals, GeneralCurveFlowUnitizedField[] flowFields, GeneralCurveHeadUnitizedField[] headFields)
		{
			m_intTimeStepsInSeconds = timeSteps;
			m_intNumberOfIntervals = numberOfIntervals;
			FlowFields = flowFields;
			HeadFields = headFields;

			InitializeGraph(id, timeSteps, true);
		}

		/// <summary>
		/// True when the element does not specify vertical limits; MinimumYValue and MaximumYValue
		/// hold the element's stored limits either way.
		/// </summary>
		public bool UseAutomaticForYAxis
		{
			get
			{
				return !m_specifyVerticalAxisLimits;
			}
		}

		public double MinimumYValue
		{
			get
			{
				return m_minVerticalAxisValue;
			}
		}

		public double MaximumYValue
		{
			get
			{
				return m_maxVerticalAxisValue;
			}
		}

		public int FullSpeedPumpCurveIndex { get; private set; }

		protected override bool ValidateImpl(int id)
		{
			// An ID of zero is treated as no element selected; both failures surface as exceptions
			// with localized text rather than a false return.
			if (id == 0)
			{
				throw new ApplicationException(TextManager.Current["SystemHeadCurve_IDNotSelected"]);
			}

			if (!DomainDataSet.Exists(id))
			{
				throw new ApplicationException(TextManager.Current["SystemHeadCurve_IDNotExist"]);
			}
			return true;
		}

		/// <summary>
		/// Allocates one empty flow/head field pair per time step, named by index ("0", "1", ...),
		/// before calling the engine. If the engine throws a fatal error, the method returns false
		/// and these fields stay empty.
		/// </summary>
		protected override bool ComputeImpl(int id, double flow, int numberOfIntervals, int[] timeSteps)
		{
			m_intTimeStepsInSeconds = timeSteps;
			m_intNumberOfIntervals = numberOfIntervals;
			FlowFields = new GeneralCurveFlowUnitizedField[timeSteps.Length];
			HeadFields = new GeneralCurveHeadUnitizedField[timeSteps.Length];
			for (int t = 0; t < timeSteps.Length; t++)
			{
				FlowFields[t] = new GeneralCurveFlowUnitizedField(t.ToString());
				HeadFields[t] = new GeneralCurveHeadUnitizedField(t.ToString());
			}

			try
			{
				// Set licensing information.
				if(SystemHeadCurveGenerator is Syrofen.Calculations.Pressure.Domain.IWaterNumericalEngine)
				{
					((Syrofen.Calculations.Pressure.Domain.IWaterNumericalEngine)SystemHeadCurveGenerator).SetLicensingInfo(XMLicense);
				}
				
				// Both licensing interfaces are checked independently, so an engine implementing
				// both receives the license object and the license provider.
				if (SystemHeadCurveGenerator is Syrofen.Domain.ILicensedNumericalEngineEx)
				{
					((Syrofen.Domain.ILicensedNumericalEngineEx)SystemHeadCurveGenerator).SetLicensingInfo(LicenseProvider);
				}

				// The engine must finish this call before the per-time X and Y arrays below can be
				// read.
				SystemHeadCurveGenerator.CalculateSystemHeadCurve(id, flow, numberOfIntervals, timeSteps);
			}
			catch(Syrofen.Calculations.Support.EngineFatalErrorException)
			{
				return false;
			}

			// Point sets are read back by the time value in seconds, not by index, and stored at
			// the matching index t.
			for (int t = 0; t < timeSteps.Length; t++)
			{
				double[] flows = SystemHeadCurveGenerator.GetXValuesForTime(timeSteps[t]);
				double[] heads = SystemHeadCurveGenerator.GetYValuesForTime(timeSteps[t]);
				FlowFields[t].SetValues(flows);
				HeadFields[t].SetValues(heads);
			}

			// Flags from the engine are copied into base-class fields after the values are stored.
			m_hasUnbalancedCurvePoints = SystemHeadCurveGenerator.HasUnbalancedCurvePoints;
			m_hasNonSolvableCurvePoints = SystemHeadCurveGenerator.HasNonSolvableCurvePoints;
            m_hasPDDWithThresholdPressure = SystemHeadCurveGenerator.HasPDDWithThresholdPressure;

			return true;
		}

		/// <summary>
		/// Only the first time step's flow/head definitions go into the chart's field list, so
		/// every time-step series shares one pair of axes. A time step whose flow or head field is
		/// null gets no series.
		/// </summary>
		protected override void InitializeGraph(int id, int[] timeSteps, bool invert)
		{
			// Generate main graph series and field definitions.
			ArrayList fieldDefinitions = new ArrayList(FlowFields.Length + 2);
			GraphSeriesModels.Clear();
			for (int timeIndex = 0; timeIndex < FlowFields.Length; timeIndex++)
			{
				IUnitizedField xField = FlowFields[timeIndex];
				IUnitizedField yField = HeadFields[timeIndex];

				IGraphFieldDefinition xFieldDefinition = null;
				IGraphFieldDefinition yFieldDefinition = null;

				if (xField != null)
				{
					xFieldDefinition = new GeneralCurveUnitizedGraphFieldDefinition(AxisType.BottomAxis, this, xField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]);
				}

				if (yField != null)
				{
					yFieldDefinition = new GeneralCurveUnitizedGraphFieldDefinition(AxisType.LeftAxis, this, yField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SystemHeadNumericDisplayFormatter)]);
				}

				if (xFieldDefinition != null && yFieldDefinition != null)
				{
					IGraphFieldDefinition[] fieldDefs = new IGraphFieldDefinition[]{xFieldDefinition, yFieldDefinition};
					if(timeIndex == 0)
					{
						fieldDefinitions.Add(xFieldDefinition);
						fieldDefinitions.Add(yFieldDefinition);
					}

					IGraphSeriesModel series = new GraphSeriesModel(timeIndex, TextManager.Current["SystemHeadCurveSeriesLabel", TimeInDisplayUnits(Convert.ToDouble(timeSteps[timeIndex]))], ChartType.Line, fieldDefs);
					System.Collections.Generic.IList<IGraphSeriesModel> seriesModelList = null;
					// GraphSeriesMap groups series by time in seconds as a double, so repeated
					// time values append to the same list.
					if(false == this.GraphSeriesMap.TryGetValue(Convert.ToDouble(timeSteps[timeIndex]), out seriesModelList))
					{
						seriesModelList = new System.Collections.Generic.List<IGraphSeriesModel>();
						this.GraphSeriesMap.Add(Convert.ToDouble(timeSteps[timeIndex]), seriesModelList);
					}
					this.GraphSeriesMap[Convert.ToDouble(timeSteps[timeIndex])].Add(series);
					GraphSeriesModels.Add(series);
				}
			}

			// Generate full speed pump definition graph if it exists.
			if(IncludePumpDefinitionSeries)
			{
				IField variableSpeedField = DomainDataSet.FieldManager.DomainElementField("Physical_IsVariableSpeedPump", 4, PumpElementTypeID);
				IResultTimeVariantField relativeSpeedRatioResultField = DomainDataSet.FieldManager.ResultField("IdahoPumpResults_ResultRelativeSpeed", DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName(), "IdahoPumpResults") as IResultTimeVariantField;
				IField pumpDefinitionIDField = DomainDataSet.FieldManager.DomainElementField("Physical_PumpDefinitionID", 4, PumpElementTypeID);
				object pumpDefinitionID = pumpDefinitionIDField.GetValue(id);
				IField pumpLabelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, (int)SupportElementType.IdahoPumpDefinitionElementManager);

				// If the pump has no integer definition ID, or the definition curve fails to
				// compute, no pump series is added.
				if (pumpDefinitionID is int && pumpDefinitionID != null && pumpDefinitionID != DBNull.Value )
				{
					PumpDefinitionGraphModel fullSpeedPumpDefinitionGraphModel = new PumpDefinitionGraphModel(DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager), NumericPresentationManager, true);
					if(fullSpeedPumpDefinitionGraphModel.Compute((int)pumpDefinitionID, NumberOfIntervals, invert, null))
					{
						IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID);
						IResultManager activeScenarioResultManager = scenario.ResultManager(DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
						// Maps each result time (seconds, as int) to its result index so each
						// chart time step can find its relative speed result.
						System.Collections.Generic.IDictionary<int, int> resultTimeStepMap = GetTimeStepMap(activeScenarioResultManager.TimeSteps(TimeUnit.Seconds));

						bool variableSpeedPump = (bool)variableSpeedField.GetValue(id);
						bool showVariableSpeedPumpCurves = false;
						bool showFullSpeedPumpDefinition = true;
						bool hasRan = false;
						if (variableSpeedPump)
						{
							SystemHeadCurveElement element = CurveElement as SystemHeadCurveElement;
							showVariableSpeedPumpCurves = element.GraphVariableSpeedPumpCurves;
							hasRan = scenario.ResultManager(DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName()).HasResults;
						}

						//display the full speed pump curve if it is not a variable speed pump, if the variable speed curves are not shown or if there are no results
						if(!variableSpeedPump || !showVariableSpeedPumpCurves || (variableSpeedPump && !hasRan))
						{
							IGraphFieldDefinition[] fieldDefs = new IGraphFieldDefinition[]{fullSpeedPumpDefinitionGraphModel.FieldDefinitions[(int)PumpDefinitionGraphModel.GraphFieldDefinitions.Flow], 
																														   fullSpeedPumpDefinitionGraphModel.FieldDefinitions[(int)PumpDefinitionGraphModel.GraphFieldDefinitions.Head]};
							GraphSeriesModels.Add(new GraphSeriesModel(1, (string)pumpLabelField.GetValue((int)pumpDefinitionID), ChartType.Line, fieldDefs));
							// Empties the time-keyed map built above, so no series remain grouped
							// by time step once the plain pump curve is shown.
							this.GraphSeriesMap.Clear();
		}
						//otherwise draw the affinity curves of the variable speed pump
						else if (variableSpeedPump)
						{
							IPumpDefinitionCalculator calculator = NewPumpDefinitionCalculator((int)pumpDefinitionID);
							calculator.NumberOfPoints = NumberOfIntervals;

							bool affinityAdded = false;
							for (int i = 0; i < TimeStepsInSeconds.Length; i++)
							{
								double relativeSpeed = 1;
								int activeScenarioResultSetIndex = 0;
								// A time step with no matching result keeps relativeSpeed at 1.
								if (resultTimeStepMap.TryGetValue(TimeStepsInSeconds[i], out activeScenarioResultSetIndex))
								{
									relativeSpeed = (double)relativeSpeedRatioResultField.GetValue(id, scenario.Id, activeScenarioResultSetIndex);
								}

								// Once any step runs at full speed (within relative tolerance of
								// 1), the separate full-speed series is not added after the loop.
								if (MathLibrary.EqualsWithinRelativeTolerance(relativeSpeed, 1))
								{
									if (showFullSpeedPumpDefinition)
									{
										showFullSpeedPumpDefinition = false;
									}
								}
							
								//add to graph
								if (calculator.ComputeAffinity((int)pumpDefinitionID, relativeSpeed, invert)) 
								{
									PumpDefinitionFlowGraphField flowField = calculator.GetFlowField();
									PumpDefinitionHeadGraphField headField = calculator.GetHeadField();

									IGraphFieldDefinition xFieldDefinition = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, this, flowField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]);
									IGraphFieldDefinition yFieldDefinition = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, this, headField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SystemHeadNumericDisplayFormatter)]);
									// Only the first affinity curve's flow/head pair joins the
									// chart field list, adding at most one extra axis pair.
									if (!affinityAdded)
									{
										fieldDefinitions.Add(xFieldDefinition);
										fieldDefinitions.Add(yFieldDefinition);
										affinityAdded = true;
									}

									NumericConversionHandler conversionHandler = new NumericConversionHandler(Unit.UnitlessUnit, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ScenarioPumpParameterStatusShort)]);
									string timeStep = this.TimeInDisplayUnits(Convert.ToDouble(this.TimeStepsInSeconds[i]));

									// Series IDs step by 8 per time index: i = 0 gives 8, i = 2
									// gives 24.
									IGraphSeriesModel series = new GraphSeriesModel((i + 1) * 8,
										TextManager.Current["PumpDefinitionAffinityLabel", (string)pumpLabelField.GetValue((int)pumpDefinitionID), conversionHandler.ViewStringFromStorageDouble(relativeSpeed), timeStep],
										ChartType.Line, new IGraphFieldDefinition[]{yFieldDefinition, xFieldDefinition});

									// The list for this time already exists because the first loop
									// added an entry for every time step.
									this.GraphSeriesMap[Convert.ToDouble(TimeStepsInSeconds[i])].Add(series);
									GraphSeriesModels.Add(series);
								}
							}
							//the single speed pump series is here
							if (showFullSpeedPumpDefinition)
							{
								IGraphFieldDefinition[] fieldDefs = new IGraphFieldDefinition[]{fullSpeedPumpDefinitionGraphModel.FieldDefinitions[(int)PumpDefinitionGraphModel.GraphFieldDefinitions.Flow], 
																															   fullSpeedPumpDefinitionGraphModel.FieldDefinitions[(int)PumpDefinitionGraphModel.GraphFieldDefinitions.Head]};
								FullSpeedPumpCurveIndex = GraphSeriesModels.Add(new GraphSeriesModel(1, (string)pumpLabelField.GetValue((int)pumpDefinitionID), ChartType.Line, fieldDefs));
							}
						}
					}
				}
			}

			// The final field list is the first time step's pair plus, when affinity curves were
			// drawn, one affinity pair.
			SetFieldDefinitions((IGraphFieldDefinition[])fieldDefinitions.ToArray(typeof(IGraphFieldDefinition)));
		}
        
		/// <summary>
		/// An inactive element raises an exception naming its element type, so this method only
		/// ever returns true.
		/// </summary>
		protected override bool IsActive(int id)
		{
			//get the active topology for this element type and return true if the element is active
			int domainElementTypeID = DomainDataSet.DomainElementTypeID(id);
			IDomainElementManager DEM = DomainDataSet.DomainElementManager(domainElementTypeID);
			IField activeField = DEM.DomainElementField("HMIActiveTopologyIsActive", StandardAlternativeName.HmiActiveTopology);
			bool isActive = (bool)activeField.GetValue(id);
			if (isActive)
			{
				return true;
			}

			throw new ApplicationException(TextManager.Current["PumpNotActive", TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementTypeID)].ToLowerInvariant()]);
		}

		#region Helper Methods

		/// <summary>
		/// Subclasses can override this to skip all pump curves in InitializeGraph.
		/// </summary>
		protected virtual bool IncludePumpDefinitionSeries
		{
			get { return true; }
		}

		/// <summary>
		/// Keys are rounded with Convert.ToInt32 and values are result indexes; for {0, 3600, 7200}
		/// the map is {0:0, 3600:1, 7200:2}. Two times that round to the same second keep the later
		/// index.
		/// </summary>
		System.Collections.Generic.IDictionary<int, int> GetTimeStepMap(double[] timeStepsInSeconds)
		{
			System.Collections.Generic.IDictionary<int, int> timeStepMap = new System.Collections.Generic.Dictionary<int, int>(timeStepsInSeconds.Length);

			for (int i = 0; i < timeStepsInSeconds.Length; i++)
			{
				timeStepMap[Convert.ToInt32(timeStepsInSeconds[i])] = i;
			}

			return timeStepMap;
		}

		/// <summary>
		/// Picks a calculator from the definition's stored type; design-point and standard share
		/// one calculator, and extended types differ only by the Standard/Custom flag. Any other
		/// type yields null.
		/// </summary>
		private IPumpDefinitionCalculator NewPumpDefinitionCalculator(int id)
		{

			IPumpDefinitionCalculator calculator = null;
			IField field = DomainDataSet.FieldManager.SupportElementField("PumpDefinitionType", (int)SupportElementType.IdahoPumpDefinitionElementManager);

			PumpDefinitionTypeEnum pumpDefinitionType = (PumpDefinitionTypeEnum)field.GetValue(id);
			Syrofen.Domain.ISupportElementManager SEM = DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);
			switch (pumpDefinitionType)
			{
				case PumpDefinitionTypeEnum.ConstantPowerType:
					calculator = new PumpDefinitionConstantPowerCalculator(SEM);
					break;
				case PumpDefinitionTypeEnum.DesignPointType:
				case PumpDefinitionTypeEnum.StandardType:
					calculator = new PumpDefinitionDesignPointCalculator(SEM);
					break;
				case PumpDefinitionTypeEnum.StandardExtendedType:
					calculator = new PumpDefinitionDesignPointExtendedCalculator(SEM, ExtendedPumpDefinitionType.Standard);
					break;
				case PumpDefinitionTypeEnum.CustomExtendedType:
					calculator = new PumpDefinitionDesignPointExtendedCalculator(SEM, ExtendedPumpDefinitionType.Custom);
					break;
				case PumpDefinitionTypeEnum.MultiplePointType:
					calculator = new PumpDefinitionMultiplePointCalculator(SEM);
					break;
				default:
					calculator = null;
					break;
			}

			return (calculator);
		}
		#endregion

        private Syrofen.LicensingFacade.ILicenseProvider LicenseProvider { get; }

		#region Private Members

		/// <summary>
		/// Casts the engine from the base class on each access; every engine call in ComputeImpl
		/// goes through here.
		/// </summary>
		private HC.ISystemHeadCurveGenerator SystemHeadCurveGenerator
		{
			get
			{
				return (HC.ISystemHeadCurveGenerator) NumericalEngine;
			}
		}

		private int[] TimeStepsInSeconds
		{
			get
			{
				return m_intTimeStepsInSeconds;
			}
		}

		private int NumberOfIntervals
		{
			get
			{
				return m_intNumberOfIntervals;
			}
		}

		#endregion
	}
}
