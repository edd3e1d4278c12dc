/*
 * Builds the graph series for one storm duration at one conduit in a critical storm analysis. For
 * each scenario ID it reads the in-end and out-end hydraulic grade line results over time and
 * stores the larger peak in a per-scenario graph field. It then reduces those peaks to a mean,
 * median or maximum, as selected by the options' flow analysis type. The scenario whose peak lies
 * closest to that value is marked on the returned series, and a flat mean or median line is added
 * when that analysis type is selected. Progress is reported through one task whose step count is
 * the scenario count plus one.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using System.Linq;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
	public class CriticalStormConduitRENDATIAAnalyzer : CriticalStormAnalyzer
	{
		#region Constructors

		public CriticalStormConduitRENDATIAAnalyzer(IDomainDataSet domainDataSet, object ownerWindow, IProgressIndicator progressIndicator,
											   NumericPresentationManager npm, HmiProductBeta product, CriticalStormSummaryOptionsElement options)
			:
			base(domainDataSet, ownerWindow, progressIndicator, npm, product, options)
		{}

		#endregion

		#region Methods

		protected override bool IsMeanAnalysis()
		{
			return Options.FlowAnalysisType == FlowAnalysisType.MeanFlow;
		}

		protected override bool IsMedianAnalysis()
		{
			return Options.FlowAnalysisType == FlowAnalysisType.MedianFlow;
		}

		/// <summary>
		/// Supplies the time-variant in-end grade field with its working unit set to feet, so
		/// values read through it come back in feet. This analyzer has no non-time-variant maximum
		/// field, so that output is always null.
		/// </summary>
		protected override void GetGraphResultFields(out IResultNonTimeVariantField maxRendatiaInField, out IResultTimeVariantField rendatiaInField)
		{
			rendatiaInField = DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "IxsalioProductEngine", "BoundingHydraulicGradeResults") as IResultTimeVariantField;
			((IUnitizedField)rendatiaInField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			maxRendatiaInField = null;
		}

		/// <summary>
		/// id names the graph fields and the flat series, and conduitId selects the element whose
		/// results are read. The order of scenarioIDs fixes the slot each peak takes in the graph
		/// field.
		/// </summary>
		protected override GraphSeriesModelCollection AnalyzeDuration(IGraphModel graphModel, int id, int conduitId, double duration, List<int> scenarioIDs)
		{
			ICompositeNumericalEngine compNumEngine = (ICompositeNumericalEngine)DomainDataSet.NumericalEngine("IxsalioProductEngine");

			// Collects one peak per scenario, keyed by the scenario's position in scenarioIDs
			// rather than by its ID, and stored and read in feet.
			IGraphField maxRENDATIAInField = new CriticalStormPeakFlowGraphField(id, "BoundingHydraulicGradeResults_HydraulicGradeLineIn", UnitConversionManager.UnitIndex.Feet);

			IResultNonTimeVariantField rendatiaInMaxField;
			IResultTimeVariantField rendatiaInTimeVariantField;
			GetGraphResultFields(out rendatiaInMaxField, out rendatiaInTimeVariantField);

			// The out-end grade line is also read in feet, so it compares directly with the in-end
			// values.
			IResultTimeVariantField rendatiaOutTimeVariantField = DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "IxsalioProductEngine", "BoundingHydraulicGradeResults") as IResultTimeVariantField;
			((IUnitizedField)rendatiaOutTimeVariantField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			double peakFlow = Double.NaN;

			ProgressIndicator.AddTask(TextManager.Current["CritStormGraph_RetrievingResults", String.Format("{0} {1}", duration, Unit.Minutes.Label)]);
			ProgressIndicator.IncrementTask();
			// One step for each scenario that yields a peak, plus the final step taken after the
			// series are built.
			ProgressIndicator.BeginTask(scenarioIDs.Count + 1);

			for (int scenarioIndex = 0; scenarioIndex < scenarioIDs.Count; scenarioIndex++)
			{
				int criticalStormId = scenarioIDs[scenarioIndex];
				peakFlow = Double.NaN;

				INumericalEngine activatedNumericalEngine = compNumEngine.GetActiveNumericalEngine(criticalStormId);

				double[] upstreamRENDATIA = (double[])rendatiaInTimeVariantField.GetValuesOverTime(conduitId, criticalStormId);
				double[] downstreamRENDATIA = (double[])rendatiaOutTimeVariantField.GetValuesOverTime(conduitId, criticalStormId);

				// The conduit's peak for this scenario is the higher of its upstream and
				// downstream maxima over the whole run.
				peakFlow = Math.Max(MathLibrary.Max(upstreamRENDATIA), MathLibrary.Max(downstreamRENDATIA));

				// A scenario with no usable result holds NaN in its slot, so GetData keeps one
				// entry per scenario.
				maxRENDATIAInField.SetValue(scenarioIndex, peakFlow);
				if (!double.IsNaN(peakFlow))
				{
					ProgressIndicator.IncrementStep();
				}
			}

			// The statistics use only scenarios that have a peak. For slots [3.0, NaN, 5.0, 4.0]
			// the values are [3.0, 5.0, 4.0], giving mean 4.0, median 4.0 and max 5.0.
			double[] validPeaks = maxRENDATIAInField.GetData().Where(p => !double.IsNaN(p)).ToArray();
			double medianPeakFlow = MathLibrary.Median(validPeaks);
			double meanPeakFlow = MathLibrary.Mean(validPeaks);
			double maxPeakFlow = MathLibrary.Max(validPeaks);

			double chosenPeak;

			if (IsMeanAnalysis())
			{
				chosenPeak = meanPeakFlow;
			}
			else if (IsMedianAnalysis())
			{
				chosenPeak = medianPeakFlow;
			}
			else
			{
				chosenPeak = maxPeakFlow;
			}

			// Picks the slot nearest the chosen statistic. A NaN slot gives a NaN difference,
			// which never compares less, so it is never picked; the strict less-than keeps the
			// earliest of tied slots. With [3.0, NaN, 5.0, 4.0] and mean 4.0 the differences are
			// 1, NaN, 1 and 0, so index 3 and peak 4.0 are kept. If every slot is NaN, the index
			// stays -1.
			int maxPeakIndex = -1;
			double maxDifference = Double.MaxValue;

			double[] graphData = maxRENDATIAInField.GetData();

			for (int i = 0; i < graphData.Length; i++)
			{
				double difference = Math.Abs(graphData[i] - chosenPeak);

				if (difference < maxDifference)
				{
					maxPeakIndex = i;
					maxDifference = difference;

					peakFlow = graphData[i];
				}
			}

			// Grade values are converted from feet and shown with the elevation formatter.
			NumericFormatter defaultPipeFlowFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)];
			NumericConversionHandler pipeFlowConversionHandler = new NumericConversionHandler(Unit.Feet, defaultPipeFlowFormatter);

			NumericFormatter defaultStormDurationFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StormEventDuration)];
			// Two copies of the storm duration formatter that differ only in the 0 and 2
			// arguments; the display units set below decide between minutes and hours.
			NumericFormatter stormDurationMinutesFormatter = new NumericFormatter(defaultStormDurationFormatter.NumericFormatterId, defaultStormDurationFormatter.Name, Unit.Hours, defaultStormDurationFormatter.FormatCode, 0, Unit.Hours, Unit.Hours, true, defaultStormDurationFormatter.Label);
			NumericFormatter stormDurationHoursFormatter = new NumericFormatter(defaultStormDurationFormatter.NumericFormatterId, defaultStormDurationFormatter.Name, Unit.Hours, defaultStormDurationFormatter.FormatCode, 2, Unit.Hours, Unit.Hours, true, defaultStormDurationFormatter.Label);

			stormDurationMinutesFormatter.DisplayUnit = Unit.Minutes;
			stormDurationHoursFormatter.DisplayUnit = Unit.Hours;

			// Durations are stored in minutes. A duration of 45 displays in minutes, while 90
			// displays in hours.
			NumericFormatter durationFormatter = (duration < 60) ? stormDurationMinutesFormatter : stormDurationHoursFormatter;
			NumericConversionHandler durationConversionHandler = new NumericConversionHandler(Unit.Minutes, durationFormatter);

			// The label shows the statistic's caption with the grade value and unit, then the
			// duration and unit on a second line, followed by a blank line.
			string seriesIdentifyingString = string.Empty;

			if (IsMeanAnalysis())
			{
				seriesIdentifyingString = string.Format("{4}:  {2} {3}\n{0} {1}\n\n",
								durationConversionHandler.ViewStringFromStorageDouble(duration), durationFormatter.DisplayUnit.Label,
								pipeFlowConversionHandler.ViewStringFromStorageDouble(meanPeakFlow), defaultPipeFlowFormatter.DisplayUnit.Label,
								TextManager.Current["CSA_BarChartMean"]);
			}
			else if (IsMedianAnalysis())
			{
				seriesIdentifyingString = string.Format("{4}:  {2} {3}\n{0} {1}\n\n",
								durationConversionHandler.ViewStringFromStorageDouble(duration), durationFormatter.DisplayUnit.Label,
								pipeFlowConversionHandler.ViewStringFromStorageDouble(medianPeakFlow), defaultPipeFlowFormatter.DisplayUnit.Label,
								TextManager.Current["CSA_BarChartMedian"]);
			}
			else
			{
				seriesIdentifyingString = string.Format("{4}: {2} {3}\n{0} {1}\n\n",
								durationConversionHandler.ViewStringFromStorageDouble(duration), durationFormatter.DisplayUnit.Label,
								pipeFlowConversionHandler.ViewStringFromStorageDouble(maxPeakFlow), defaultPipeFlowFormatter.DisplayUnit.Label,
								TextManager.Current["CSA_BarChartMax"]);

			}

			IGraphFieldDefinition upstreamRENDATIAFieldDefinition = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, graphModel, maxRENDATIAInField, defaultPipeFlowFormatter);
			// Draws the per-scenario peaks as a line. MaximumPeakFlowIndex and PeakFlow hold the
			// slot nearest the chosen statistic and its value.
			IGraphSeriesModel graphSeriesModelWithMinimumPeakFlow = new CriticalStormGraphSeriesModel(maxRENDATIAInField.Id, seriesIdentifyingString, ChartType.Line, new[] { upstreamRENDATIAFieldDefinition })
			{
				MaximumPeakFlowIndex = maxPeakIndex,
				PeakFlow = peakFlow

			};

			// Sets the same value at every scenario index, so the mean plots as a constant across
			// the chart. Its label is the text looked up for the field name.
			IGraphField meanPeakFlowField = new CriticalStormPeakFlowGraphField(id, "criticalStorMMean", UnitConversionManager.UnitIndex.Feet);
			for (int index = 0; index < scenarioIDs.Count; index++)
			{
				meanPeakFlowField.SetValue(index, meanPeakFlow);
			}

			IGraphField medianPeakFlowField = new CriticalStormPeakFlowGraphField(id, "criticalStormMedian", UnitConversionManager.UnitIndex.Feet);
			for (int index = 0; index < scenarioIDs.Count; index++)
			{
				medianPeakFlowField.SetValue(index, medianPeakFlow);
			}

			IGraphFieldDefinition meanPeakFlowFieldDefinition = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, graphModel, meanPeakFlowField, defaultPipeFlowFormatter);
			IGraphFieldDefinition medianPeakFlowFieldDefinition = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, graphModel, medianPeakFlowField, defaultPipeFlowFormatter);
			IGraphSeriesModel meanPeakFlowSeriesModel = new CriticalStormGraphSeriesModel(id, meanPeakFlowField.Label, ChartType.XYPoint, new[] { meanPeakFlowFieldDefinition });
			IGraphSeriesModel medianPeakFlowSeriesModel = new CriticalStormGraphSeriesModel(id, medianPeakFlowField.Label, ChartType.SecondaryLine, new[] { medianPeakFlowFieldDefinition });

			// This is the final step counted in BeginTask's scenarioIDs.Count + 1.
			ProgressIndicator.IncrementStep();
			ProgressIndicator.EndTask();

			GraphSeriesModelCollection graphModelCollection = new GraphSeriesModelCollection();

			// The per-scenario series is always returned. The mean or median series is added only
			// for its own analysis type, so a max analysis returns a single series.
			graphModelCollection.Add(graphSeriesModelWithMinimumPeakFlow);

			if (IsMeanAnalysis())
			{
				graphModelCollection.Add(meanPeakFlowSeriesModel);
			}
			else if (IsMedianAnalysis())
			{
				graphModelCollection.Add(medianPeakFlowSeriesModel);
			}

			return graphModelCollection;
		}

		#endregion Methods
	}
}
