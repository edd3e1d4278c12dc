/*
 * Computes the local inflow at a storm sewer element for a scenario, either as a series over many
 * times or at one time, by summing the rows of the element's inflow list. Each row is a fixed
 * load, a pattern load (base flow times a pattern multiplier) or a hydrograph. Both Solve
 * overloads first resolve the scenario's infiltration-and-inflow alternative, retarget the cached
 * inflow-list field to it and to the element's domain type, then load the list for the element.
 * The counts and fields these steps set are shared instance state that each Solve call rebuilds
 * before reading rows. Solve takes seconds, while hydrograph and pattern times are handled in
 * hours.
 */
#region Using Directives

using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Support.Library;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.Support;
#endregion Using Directives

namespace Syrofen.Calculations.StormSewer.Support
{
	public class CalculatedLocalInflowResult
	{
		#region Private Members

		/// <summary>
		/// Number of rows in the inflow list of the current element; set by
		/// InitializeCollectionFields and bounds the row loops of both Solve overloads.
		/// </summary>
		private int m_intCount      = 0;
		private int m_intElementID  = 0;
		private int m_intScenarioID = 0;
		/// <summary>
		/// Id of the scenario's infiltration-and-inflow alternative, applied to each hydrograph
		/// field before its value is read.
		/// </summary>
		private int m_intLoadAltID  = 0;
		IDomainDataSet    m_DomainDataSet  = null;
		/// <summary>
		/// Domain type of the element being solved, used to retarget the cached inflow-list field.
		/// </summary>
		DomainElementType m_DomainElementType = DomainElementType.None;

		FieldCache	m_FieldCache = null;
		#region Inflow Fields

		IField m_inflowFixedFlowField    = null;
		IField m_inflowHydrographField   = null;
		IField m_inflowTypeField         = null;
		IField m_PatternCollectionField  = null;
		IField m_PatternStartTimeField   = null;
		IField m_StartMultiplierField    = null;
		IField m_PatternFormatField      = null;

		/// <summary>
		/// Pattern support fields are resolved only when the first pattern row is met, then kept
		/// for later calls on this instance.
		/// </summary>
		bool m_boolPatternFieldsInitialized = false;

		ICollectionFieldListManager m_inflowList = null;
		#endregion Inflow Fields

		/// <summary>
		/// Index of the inflow-list field in the field cache; assigned once in the constructor.
		/// </summary>
		private readonly int INFLOW_COLLECTION_FLD = 0;
		#endregion Private Members

		#region Construction
		public CalculatedLocalInflowResult(IDomainDataSet project)
		{
			m_DomainDataSet     = project;
			m_FieldCache   = new FieldCache(project.FieldManager);
			// The field is registered against the catch basin type here;
			// InitializeAlternativeFields switches it to the type of whichever element is solved.
			INFLOW_COLLECTION_FLD    = m_FieldCache.AddField("InflowList", AlternativeType.InfiltrationAndInflowAlternative, DomainElementType.CatchBasinElementManager);
		}
		#endregion Construction

		#region Public Methods
		/// <summary>
		/// Returns one inflow per entry of times, in seconds. Fixed loads are summed into one
		/// constant, each pattern row yields a flow array aligned with times, and all hydrograph
		/// rows are merged into one hydrograph. Each time, converted to hours, then samples the
		/// merged hydrograph and adds the constant and pattern values: fixed loads 2 and 3, a
		/// pattern value of 1.5 and a hydrograph flow of 4 give 10.5.
		/// </summary>
		public double[] Solve(int elementID, int scenarioID, double[] times)
		{
			m_DomainElementType = (DomainElementType)m_DomainDataSet.DomainElementTypeID(elementID);
			m_intElementID = elementID;
			m_intScenarioID = scenarioID;

			// The alternative and domain type must be set before InitializeCollectionFields reads
			// the element's list, or the rows come from the wrong alternative or type.
			InitializeAlternativeFields(scenarioID);
			InitializeCollectionFields();

			ArrayList patternTimeSeriesList = new ArrayList();
			double[] hydrographTimes = new double[0]; 
			double[] hydrographFlows = new double[0];
			double fixedFlows = 0;
			bool bHydrographExists = false;
			int hydrographCount = 0;

			// The hydrograph index is read for every row, but it is used only in the hydrograph
			// branch.
			IField hydrographIndexField = m_inflowList.Field("HydrographLoadType_HydrographIndex");			
			for(int i = 0; i < m_intCount; i ++)
			{
				InflowTypeEnum inflowType = (InflowTypeEnum)m_inflowTypeField.GetValue(i);
				int hydrographID = (int)hydrographIndexField.GetValue(i);

				if (inflowType == InflowTypeEnum.FixedLoadType)
				{
					double fixedFlow  = (double)m_inflowFixedFlowField.GetValue(i);
					fixedFlows += fixedFlow;
				}
				else if (inflowType == InflowTypeEnum.InflowPatternType)
				{
					if (!m_boolPatternFieldsInitialized)
					{
						InitializeSupportElementFields();
					}

					object patternID = this.InflowPatternField.GetValue(i);
					double baseFlow  = (double)this.InflowBaseFlowField.GetValue(i);
					// A null pattern id adds no series, so that row contributes nothing.
					if (patternID != null)
					{
						double[] patternFlows = new double[times.Length];
						GetPatternFlows((int)patternID, baseFlow, times, out patternFlows);
						patternTimeSeriesList.Add(patternFlows);
					}
				}
				else
				{
					// Any type other than fixed or pattern is treated as a hydrograph: the field
					// for this element and hydrograph index is fetched and switched to the
					// scenario's alternative before it is read.
					m_inflowHydrographField = 
						((IInflowListCollectionField)this.FieldCache[INFLOW_COLLECTION_FLD]).GetHydrographFieldFor(elementID, hydrographID);
					((IAlternativeField)m_inflowHydrographField).ActiveAlternativeID = m_intLoadAltID;
                
					ICollectionFieldListManager hydrograph
						= (ICollectionFieldListManager)m_inflowHydrographField.GetValue(elementID);

					double[] hydTimes;
					double[] hydFlows;
					GetHydrograph(hydrograph, out hydTimes, out hydFlows);

					// The first hydrograph is taken as is; each later one is added to the running
					// total by HydrographLibrary.AddTwoHydrographs, whose outputs replace the
					// totals.
					if (hydrographCount == 0)
					{
						hydrographFlows = hydFlows;
						hydrographTimes = hydTimes;

						hydrographCount++;
						bHydrographExists = true;
					}
					else
					{
						hydrographCount++;
						double[] newTimes;
						double[] newFlows;
						HydrographLibrary.AddTwoHydrographs(hydrographTimes, hydrographFlows, hydTimes, hydFlows,
							out newTimes, out newFlows);
						hydrographTimes = newTimes;
						hydrographFlows = newFlows;
					}
				}
			}

			double[] localInflows = new double[times.Length];
			// The segment indices persist across the loop, so GetHydFlowAtTime resumes at the
			// segment reached for the previous time instead of rescanning; this works forward
			// through increasing times.
			int index1 = 0;
			int index2 = 1;
			for (int i = 0; i < times.Length; i++)
			{
				double targetTimeInHours = Unit.Hours.ConvertFrom(times[i], Unit.Seconds);
				double localInflow = 0;
				double hydFlowAtTime = 0.0;
				// Without hydrograph rows the merged arrays are empty and sampling is skipped.
				if (bHydrographExists)
					hydFlowAtTime = GetHydFlowAtTime(targetTimeInHours, hydrographTimes, hydrographFlows, ref index1, ref index2);
				localInflow = hydFlowAtTime + fixedFlows;
				for (int j = 0; j < patternTimeSeriesList.Count; j++)
				{
					double[] patternFlows = (double[])patternTimeSeriesList[j];
					localInflow += patternFlows[i];
				}
				localInflows[i] = localInflow;
			}

			return localInflows;
		}


		/// <summary>
		/// Returns the inflow at one time in seconds, walking the same rows but evaluating each one
		/// directly at that time: fixed loads are added, pattern rows add the
		/// StormSewerPatternCalculator multiplier times the base flow, and each hydrograph is
		/// interpolated on its own by GetFlowAtTime, with no merge.
		/// </summary>
		public double Solve(int elementID, int scenarioID, double timeInSeconds)
		{
			m_DomainElementType = (DomainElementType)m_DomainDataSet.DomainElementTypeID(elementID);
			m_intElementID      = elementID;
			m_intScenarioID     = scenarioID;

			InitializeAlternativeFields(scenarioID);
			InitializeCollectionFields();

			double flowAtTargetTime = 0;
			IInflowListCollectionField hydrographIndexList = (IInflowListCollectionField)this.FieldCache[INFLOW_COLLECTION_FLD];
			IField hydrographIndexField = m_inflowList.Field("HydrographLoadType_HydrographIndex");

			// One calculator is built per call and shared by every pattern row.
			StormSewerPatternCalculator patternCalculator = new StormSewerPatternCalculator(m_DomainDataSet);
			for (int i = 0; i < m_intCount; i++)
			{
				InflowTypeEnum inflowType = (InflowTypeEnum)m_inflowTypeField.GetValue(i);
				int hydrographID = (int)hydrographIndexField.GetValue(i);

				if (inflowType == InflowTypeEnum.FixedLoadType)
				{
					double fixedFlow = (double)m_inflowFixedFlowField.GetValue(i);
					flowAtTargetTime += fixedFlow;
				}
				else if (inflowType == InflowTypeEnum.InflowPatternType)
				{
					if (!m_boolPatternFieldsInitialized)
					{
						InitializeSupportElementFields();
					}

					object patternID = this.InflowPatternField.GetValue(i);
					double baseFlow  = (double)this.InflowBaseFlowField.GetValue(i);

					double patternFlowAtTime = 0;
					if (patternID != null)
					{
						patternFlowAtTime = GetPatternFlowAtTime(patternCalculator, timeInSeconds, (int)patternID,  baseFlow);
					}
					flowAtTargetTime += patternFlowAtTime;
				}
				else
				{
					m_inflowHydrographField = hydrographIndexList.GetHydrographFieldFor(elementID, hydrographID);
					((IAlternativeField)m_inflowHydrographField).ActiveAlternativeID = m_intLoadAltID;

					ICollectionFieldListManager hydrograph
						= (ICollectionFieldListManager)m_inflowHydrographField.GetValue(elementID);

					flowAtTargetTime += GetFlowAtTime(hydrograph, Unit.Hours.ConvertFrom(timeInSeconds, Unit.Seconds));
				}
			}
			return flowAtTargetTime;
		}

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Resolves the pattern curve collection, start time, starting multiplier and format
		/// fields, all keyed by pattern id; GetPatternFlows reads them, so this must run first.
		/// </summary>
		private void InitializeSupportElementFields()
		{
			m_PatternCollectionField = m_DomainDataSet.FieldManager.SupportElementField("PatternCurve", (int)SupportElementType.PatternElementManager);
			m_PatternStartTimeField  = m_DomainDataSet.FieldManager.SupportElementField("IdahoPattern_PatternStartTime",  (int)SupportElementType.PatternElementManager);
			m_StartMultiplierField   = m_DomainDataSet.FieldManager.SupportElementField("IdahoPattern_PatternStartingMultiplier", (int)SupportElementType.PatternElementManager);
			m_PatternFormatField     = m_DomainDataSet.FieldManager.SupportElementField("PatternFormat", (int)SupportElementType.PatternElementManager);

			m_boolPatternFieldsInitialized = true;
		}

		/// <summary>
		/// The alternative id is taken from the scenario, made current in the field cache, and the
		/// inflow-list field is retargeted to the element's domain type.
		/// </summary>
		private void InitializeAlternativeFields(int scenarioID)
		{
			IScenario scenario = m_DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
			m_intLoadAltID    = scenario.AlternativeID((int)AlternativeType.InfiltrationAndInflowAlternative);

			this.FieldCache.SetCurrentAlternativeID(AlternativeType.InfiltrationAndInflowAlternative, m_intLoadAltID);
			this.FieldCache.ChangeFieldDomainType(this.INFLOW_COLLECTION_FLD, this.m_DomainElementType);

		}
		private void InitializeCollectionFields()
		{
			// Loads the inflow list for the current element; its count and the type and fixed-load
			// fields are reused by the row loop.
			m_inflowList = this.FieldCache[INFLOW_COLLECTION_FLD].GetValue(m_intElementID) as ICollectionFieldListManager;

			m_intCount   = m_inflowList.Count;

			m_inflowFixedFlowField  = m_inflowList.Field("FixedLoadType_FixedLoad");
			m_inflowTypeField        = m_inflowList.Field("InflowType");

		}
		private FieldCache FieldCache
		{
			get
			{
				return m_FieldCache;
			}
		}
		/// <summary>
		/// Looked up from the current list on each access rather than cached, so it always matches
		/// the list last loaded.
		/// </summary>
		private IField InflowPatternField
		{
			get
			{
				return this.m_inflowList.Field("InflowPatternType_InflowPattern");
			}
		}

		private IField InflowBaseFlowField
		{
			get
			{
				return this.m_inflowList.Field("InflowPatternType_BaseInflow");
			}
		}

		private double GetPatternFlowAtTime(StormSewerPatternCalculator patternCalculator,
			double targetTimeInSeconds, int patternID, double baseFlow)
		{
			// Convert.ToInt32 rounds the time to the nearest whole second, with halves to even:
			// 90.5 becomes 90 and 91.5 becomes 92.
			double patternMultiplier = patternCalculator.GetPatternMultiplier(patternID, Convert.ToInt32(targetTimeInSeconds));
			double inflow = patternMultiplier * baseFlow;

			return inflow;
		}

		/// <summary>
		/// Straight-line interpolation: points (0,10) and (2,20) at 1 give 10 + 5 × 1 = 15. Equal x
		/// values make the slope divide by zero.
		/// </summary>
		private double Interpolate(double x1, double x2, double y1, double y2, double targetx)
		{
			double slope = (y2 - y1)/(x2 - x1);
			
			return y1 + (slope * (targetx - x1));
		}

		/// <summary>
		/// Ok..I know--this code is hard to follow.
		/// GetHydFlowAtTime:
		///		1.  Checks that the time falls within the start and ending point of a hydgrpah.  If not, returns 0.0; 
		///     2.  The hydgrph is in order of increasing time; with index1 pointing to the first time (T1), and index2 
		///         pointing to the second point (T2). The method checks the current index positions--if targetTimeInHours 
		///         falls in the T1-T2 range, then it is interpolated.
		///     3.  If it does not fall in the T1-T2 range, then index1 is incremented by 1 and index2 is incremented by 1
		///         and the method calls itself recursively.
		/// </summary>
		private double GetHydFlowAtTime(double targetTimeInHours, double[] hydTimes, double[] hydFlows, ref int index1, ref int index2)
		{
			// With fewer than two points, a single point returns its flow only when the target
			// matches its time within 1e-08; otherwise the result is 0.
			if (hydTimes.Length < 2)
				return (hydTimes.Length == 1 && MathLibrary.EqualsWithinAbsoluteTolerance(targetTimeInHours, hydTimes[0], 1e-08)) ? hydFlows[0] : 0.0;

			double time1 = hydTimes[index1];
			double time2 = hydTimes[index2];

			double flow1 = hydFlows[index1];
			double flow2 = hydFlows[index2];

			double slope = (flow2 - flow1)/(time2 - time1);

			// Targets outside the hydrograph's first-to-last time range give zero flow.
			if (targetTimeInHours < hydTimes[0])
			{
				return 0.0; 
			}
			if (targetTimeInHours > hydTimes[hydTimes.Length - 1])
			{
				return 0.0;
			}

			// A target before the current segment is extrapolated backward along that segment's
			// slope and clamped at zero.
			if (targetTimeInHours < time1)
			{
				double hydFlow = flow1 - ((time1 - targetTimeInHours) * slope); 
				if (hydFlow <= 0)
					return 0.0;
				return hydFlow;
			}

			else if (MathLibrary.EqualsWithinAbsoluteTolerance(targetTimeInHours, time1, 1e-08))
			{
				return flow1;
			}

			else if (targetTimeInHours >= time1 && targetTimeInHours < time2)
			{
				return flow1 + (targetTimeInHours - time1) * slope;
			}
			else if (targetTimeInHours > time2 && index2 != hydTimes.Length - 1)
			{
				// A target past time2 advances both indices by one and recurses: a target of 1.5
				// from indices 0 and 1 moves to 1 and 2 and returns 4 + 0.5 × (−2) = 3. The caller
				// keeps the advanced indices.
				index1 = index2;
				index2 = index2 + 1;
				return GetHydFlowAtTime(targetTimeInHours, hydTimes, hydFlows, ref index1, ref index2);
			}
			else if (targetTimeInHours > time2 && index2 == hydTimes.Length - 1)
			{
				return flow2;
			}
			else if (MathLibrary.EqualsWithinAbsoluteTolerance(targetTimeInHours, time2, 1e-08))
			{
				// A target exactly at time2 is neither below nor above it, so this match returns
				// flow2.
				return flow2;
			}
			return 0.0; 
		}

		private double GetFlowAtTime(ICollectionFieldListManager hydrograph, double timeInHours)
		{
			int lineCount = hydrograph.Count;

			// Times are read in hours so they compare with timeInHours; the flows get no unit
			// index here.
			IUnitizedField hydrographTimes = (IUnitizedField)hydrograph.Field("InflowHydrographList_HydrographTime");
			hydrographTimes.WorkingUnitIndex 
				= Unit.Hours.UnitIndex;

			IUnitizedField hydrographFlows = (IUnitizedField)hydrograph.Field("InflowHydrographList_HydrographFlow");

			if (lineCount == 0)
			{
				// An empty hydrograph adds no flow to the sum built by the single-time Solve.
				return 0d;
			}
			else if (timeInHours < hydrographTimes.GetDoubleValue(0))
			{
				return 0d;
			}
			else if (timeInHours > hydrographTimes.GetDoubleValue(lineCount - 1))
			{
				return 0d;
			}
			else
			{
				double[] x = new double[lineCount];
				double[] y = new double[lineCount];
				for (int i = 0; i < lineCount; i ++)
				{
					x[i] = hydrographTimes.GetDoubleValue(i);
					y[i] = hydrographFlows.GetDoubleValue(i);
				}
				double yInterpolated = double.NaN;
				double xClosest = double.NaN;

				// The time lies inside the hydrograph's range at this point, so
				// Interpolator.Linear interpolates between the points around it.
				Interpolator.Linear(x, y, timeInHours, ref yInterpolated, ref xClosest);

				return yInterpolated;
			}
		}


		/// <summary>
		/// Fills flows with one value per entry of times. Non-fixed patterns rebuild each time as
		/// timeStep × i, with the step taken from the first two entries, so only the spacing of
		/// times is used, and at least two entries are needed. These times are in hours and are
		/// compared with the pattern start and curve times.
		/// </summary>
		private void GetPatternFlows(int patternID,  double baseFlow, double[] times, out double[] flows)
		{
			IModelingElement patternCurveRecord = null;
			flows = new double[times.Length];
			// A pattern id of -1 leaves every flow at zero.
			if (patternID != -1)
			{
				flows = new double[times.Length];

				IModelingElementManager manager = m_DomainDataSet.SupportElementManager((int)SupportElementType.PatternElementManager);
				patternCurveRecord = manager.Element(patternID);
				// A support element labelled "Fixed" sets every flow to the base flow.
				if (patternCurveRecord.Label != "Fixed")
				{
					double patternStartTime           = (double)m_PatternStartTimeField.GetValue(patternID);
					double startingPatternMultiplier  = (double)m_StartMultiplierField.GetValue(patternID);
					int patternFormat                 = (int)m_PatternFormatField.GetValue(patternID);

					int count = times.Length;
					double timeStep = Unit.Hours.ConvertFrom(times[1] - times[0],Unit.Seconds);

					ICollectionFieldListManager patternCurves = (ICollectionFieldListManager)m_PatternCollectionField.GetValue(patternID);
					IField timeFromStartField = patternCurves.Field("PatternCurve_TimeFromStart");
					IField multiplierField    = patternCurves.Field("PatternCurve_Multiplier");

					int patternCurvesCount = patternCurves.Count;

					// prevTime and prevMultiplier hold the last curve point passed, starting from
					// the pattern start and its starting multiplier. cycleOffset shifts record
					// times once the curve wraps, so the pattern repeats.
					int patternCurveRecordIndex = 0;
					double prevTime              = patternStartTime;
					double prevMultiplier        = startingPatternMultiplier;
					double cycleOffset           = 0;

					for (int i = 0; i < count ; i ++)
					{
						double time = timeStep * i;

						// Times before the pattern start carry no flow.
						if (time < patternStartTime)
						{
							flows[i] = 0.0;
						}
						else
						{
							double currStepTime            = (double)timeFromStartField.GetValue(patternCurveRecordIndex) + cycleOffset;
							double currStepMultiplier      = (double)multiplierField.GetValue(patternCurveRecordIndex);

							if (time < currStepTime)
							{
								// Before the next point, format 0 holds the previous multiplier
								// and format 1 ramps linearly toward the next one; any other
								// format leaves the flow at zero.
								if (patternFormat == 0) // Step
								{
									flows[i] = prevMultiplier * baseFlow;
								}
								else if (patternFormat == 1) //Ramp
								{
									flows[i] = Interpolate(prevTime, currStepTime, prevMultiplier, currStepMultiplier, time) * baseFlow;
								}
							}
							else
							{
								// Reaching or passing a point uses its multiplier and advances by
								// one record, so at most one record is consumed per time step.
								flows[i] = currStepMultiplier * baseFlow;
								prevTime = currStepTime;
								prevMultiplier = currStepMultiplier;

								patternCurveRecordIndex++;
								if (patternCurveRecordIndex == patternCurvesCount)
								{
									// With start 0 and records at 6, 12 and 24, passing 24 resets
									// the index and sets the offset to 24, so the next record
									// falls at 30. After the next wrap, at 48, the offset becomes
									// 48.
									patternCurveRecordIndex = 0;
									cycleOffset = currStepTime - patternStartTime;
								}
							}
						}
					}
				}
				else
				{
					//Fixed pattern
					for (int i = 0; i < flows.Length; i ++)
					{
						flows[i] = baseFlow;
					}
				}
			}
		}


		/// <summary>
		/// Copies the rows into parallel arrays, with times in hours and flows as stored; an empty
		/// hydrograph yields empty arrays, which later sample as zero flow.
		/// </summary>
		private void GetHydrograph(ICollectionFieldListManager hydrograph, out double[] times, out double[] flows)
		{
			int lineCount = hydrograph.Count;

			IUnitizedField hydrographTimes = (IUnitizedField)hydrograph.Field("InflowHydrographList_HydrographTime");
			hydrographTimes.WorkingUnitIndex 
				= Unit.Hours.UnitIndex;

			IField hydrographFlows = hydrograph.Field("InflowHydrographList_HydrographFlow");
			times = new double[lineCount];
			flows = new double[lineCount];

			for (int i = 0; i < lineCount; i ++)
			{
				times[i] = (double)hydrographTimes.GetValue(i);
				flows[i] = (double)hydrographFlows.GetValue(i);
			}
		}

		#endregion Private Methods
	}
}
