using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.HHSolver.Calculators.Library.Network;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Network.Nodes;
using Syrofen.Calculations.HHSolver.Domain.Support.Network;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver.Output.Network.Nodes
{
	/// <summary>
	/// Result holder for one pond node. Every Store and Add method only records values passed in by
	/// the solver and computes nothing, so each report section reads back exactly what the last
	/// call stored. Values never stored stay at their default of zero or false.
	/// </summary>
	public class PondOutput : HHOutputElementBase, IPondOutput, ILevelPoolRoutingOutput, ILevelPoolMassBalanceOutput, IHydrographOutput, IICPMRoutingOutput, IDetentionTimeFormOutput, IDiversionFormOutput
	{
        #region Constructors

		/// <summary>Initializes a new instance of the <see cref="PondOutput"/> class.</summary>
		/// <param name="uid">The uid.</param>
		/// <param name="id">The id.</param>
		public PondOutput(object uid, int id)
			: base(DataType.FORMPONDOUTPUT, uid, 3, (int)ModelingElementTypeId.NodesPond, id)
		{
			// Both infiltration tables start empty rather than null, so a report can enumerate
			// them for a pond that had no infiltration. Rows keep the order in which they were
			// added.
			AverageInfiltrationTable = new List<IInfiltrationResultsRow>();
			HeadDepthInfiltrationTable = new List<IInfiltrationHeadDepthResultsRow>();
			// The diversion table is built with elevation in the first column and one flow column
			// per outfall. Its columns exist only after AddOutfall has been called, so AddFlow
			// must not run before the outfalls are added.
			DiversionRatingTable = new DiversionRatingTable(@"OutfallDiversionRatingCurve", NewElevationFormatter(), NewFlowFormatter(), null);
		}

        #endregion

		#region IPondOutput Members

		/// <summary>Stores the centroid.</summary>
		/// <param name="tpOut">The tp out.</param>
		/// <param name="tpIn">The tp in.</param>
		/// <param name="detentionTime">The detention time.</param>
		public void StoreCentroid(double tpOut, double tpIn, double detentionTime)
		{
			// Centroid results are kept apart from the peak results stored by StorePeak, so the
			// two detention measures can be reported side by side.
			CentOutflow = tpOut;
			CentInflow = tpIn;
			CentToCent = detentionTime;
		}

		/// <summary>Stores the plug flow properties.</summary>
		/// <param name="wtdAvgPlugTime">The WTD avg plug time.</param>
		/// <param name="maxPlugVolPlugTime">Maximum Plug Volume Plug Time</param>
		/// <param name="maxInflowPlugVolume">Maximum Inflow Plug Volume</param>
		/// <param name="start">The start.</param>
		/// <param name="end">The end.</param>
		public void StoreIncrementalPlugFlow(double wtdAvgPlugTime, double maxPlugVolPlugTime, double maxInflowPlugVolume, double start, double end)
		{
			// LargePlugT1 and LargePlugT2 bound the time window of the largest plug volume. They
			// are stored as given, with no check that start comes before end.
			IncrPlugFlow = wtdAvgPlugTime;
			LargePlugTime = maxPlugVolPlugTime;
			LargePlugVol = maxInflowPlugVolume;
			LargePlugT1 = start;
			LargePlugT2 = end;
		}

		/// <summary>Stores the peak summary info.</summary>
		/// <param name="tpOut">The tp out.</param>
		/// <param name="tpIn">The tp in.</param>
		/// <param name="detentionTime">The detention time.</param>
		public void StorePeak(double tpOut, double tpIn, double detentionTime)
		{
			PeakTimeOut = tpOut;
			PeakTimeIn = tpIn;
			PeakToPeak = detentionTime;
		}

		/// <summary>Stores the average infiltration table.</summary>
		/// <param name="elevation">The elevation.</param>
		/// <param name="totalArea">The total area.</param>
		/// <param name="infiltration">The infiltration.</param>
		public void AddAverageInfiltrationRow(double elevation, double totalArea, double infiltration)
		{
			// Rows are appended with no sorting or removal of duplicates, so the caller must add
			// them in the order the report should show them.
			AverageInfiltrationTable.Add(new InfiltrationResultsRow(elevation, totalArea, infiltration));
		}

		/// <summary>Stores the head depth infiltration table.</summary>
		/// <param name="elevation">The elevation.</param>
		/// <param name="lowElevation">The low elevation.</param>
		/// <param name="head">The head.</param>
		/// <param name="totalArea">The total area.</param>
		/// <param name="edgeArea">The edge area.</param>
		/// <param name="infiltration">The infiltration.</param>
		/// <param name="totalFlow">The total flow.</param>
		public void AddHeadDepthInfiltrationRow(double elevation, double lowElevation, double head, double totalArea, double edgeArea, double infiltration, double totalFlow)
		{
			// The row constructor takes its arguments in a different order from this method, with
			// totalArea and infiltration before lowElevation and head. Keep this mapping if either
			// signature changes.
			HeadDepthInfiltrationTable.Add(new InfiltrationHeadDepthResultsRow(elevation, totalArea, infiltration, lowElevation, head, edgeArea, totalFlow));
		}

		/// <summary>Stores the level pool routing initial conditions.</summary>
		/// <param name="startinWSElevation">The starting WS elevation.</param>
		/// <param name="startingVolume">The starting volume.</param>
		/// <param name="startingOutflow">The starting outflow.</param>
		/// <param name="startingInfiltration">The starting infiltration.</param>
		/// <param name="startingTotalQOut">The starting total Q out.</param>
		/// <param name="timeIncrement">The time increment.</param>
		public void StoreLevelPoolRoutingIniitalConditions(double startinWSElevation, double startingVolume, double startingOutflow, double startingInfiltration, double startingTotalQOut, double timeIncrement)
		{
			StartingWSElevation = startinWSElevation;
			StartingVolume = startingVolume;
			StartingOutflow = startingOutflow;
			StartingInfiltration = startingInfiltration;
			StartingTotalQOut = startingTotalQOut;
			TimeIncrement = timeIncrement;
		}

		/// <summary>Stores the level pool mass balance.</summary>
		/// <param name="initialVolume">The initial volume.</param>
		/// <param name="hygVolIn">The hydrograph volume in.</param>
		/// <param name="infiltrationVol">The infiltration volume.</param>
		/// <param name="hygVolOut">The hydrograph volume out.</param>
		/// <param name="retainedVol">The retained volume.</param>
		/// <param name="unroutedVol">The unrouted volume.</param>
		/// <param name="percentOfInflow">The percent of inflow volume.</param>
		public void StoreLevelPoolMassBalance(double initialVolume, double hygVolIn, double infiltrationVol, double hygVolOut, double retainedVol, double unroutedVol, double percentOfInflow)
		{
			InitialVolume = initialVolume;
			HYGVolumeIn = hygVolIn;
			InfiltrationVolume = infiltrationVol;
			HydrographVolumeOut = hygVolOut;
			RetainedVolume = retainedVol;
			UnroutedVolume = unroutedVol;
			PercentOfInflowVolume = percentOfInflow;
		}

		/// <summary>Stores the inflow and outflow hydrograph summary.</summary>
		/// <param name="peakInflow">The peak inflow.</param>
		/// <param name="peakTimeInflow">The time of peak inflow.</param>
		/// <param name="peakOutflow">The peak outflow.</param>
		/// <param name="peakTimeOutflow">The time of peak outflow.</param>
		/// <param name="peakInfiltration">The peak infiltration.</param>
		/// <param name="peakTimeInfiltration">The time of peak infiltration.</param>
		/// <param name="peakElevation">The peak elevation.</param>
		/// <param name="peakVolume">The peak volume.</param>
		public void StoreInflowOutflowHydrographSummary(double peakInflow, double peakTimeInflow, double peakOutflow, double peakTimeOutflow, double peakInfiltration, double peakTimeInfiltration, double peakElevation, double peakVolume)
		{
			PeakInflow = peakInflow;
			PeakInflowTime = peakTimeInflow;
			PeakOutflow = peakOutflow;
			PeakOutflowTime = peakTimeOutflow;
			PeakInfiltration = peakInfiltration;
			PeakInfiltrationTime = peakTimeInfiltration;
			PeakElevation = peakElevation;
			PeakStorage = peakVolume;
		}

		/// <summary>Stores the EVQ table.</summary>
		/// <param name="nElev">The number of elevations.</param>
		/// <param name="LevelPool">The level pool table.</param>
		public void StoreEVQTable(int nElev, LevelPoolType[] LevelPool)
		{
			// The array is kept by reference and is not copied, so later changes the caller makes
			// to it show up here. nElevations is stored apart from the array and is not checked
			// against its length.
			nElevations = nElev;
			EVQTable = LevelPool;
		}

		/// <summary>Stores the hydrograph properties.</summary>
		/// <param name="totalPeakFlow">The total peak flow.</param>
		/// <param name="totalTimeToPeak">The total time to peak.</param>
		/// <param name="totalVolume">The total volume.</param>
		public void StoreHydrographProperties(double totalPeakFlow, double totalTimeToPeak, double totalVolume)
		{
			TotalPeakFlow = totalPeakFlow;
			TotalTimeToPeak = totalTimeToPeak;
			TotalVolume = totalVolume;
		}

		/// <summary>Stores the ICPM infiltration peaks.</summary>
		/// <param name="timeToForwardInfiltrationPeak">The time to forward infiltration peak.</param>
		/// <param name="forwardInfiltrationPeak">The forward infiltration peak.</param>
		/// <param name="timeToReverseInfiltrationPeak">The time to reverse infiltration peak.</param>
		/// <param name="reverseInfiltrationPeak">The reverse infiltration peak.</param>
		public void StoreICPMInfiltrationpeaks(double timeToForwardInfiltrationPeak, double forwardInfiltrationPeak, double timeToReverseInfiltrationPeak, double reverseInfiltrationPeak)
		{
			// Each of the ICPM store methods sets this flag, so whichever of them runs first marks
			// the pond as ICPM. Nothing in this class clears the flag again.
			IsICPMPond = true;
			TimeToForwardInfiltrationPeak = timeToForwardInfiltrationPeak;
			ForwardInfiltrationPeak = forwardInfiltrationPeak;
			TimeToReverseInfiltrationPeak = timeToReverseInfiltrationPeak;
			ReverseInfiltrationPeak = reverseInfiltrationPeak;
		}

		/// <summary>Stores the ICPM initial conditions.</summary>
		/// <param name="startingWSElevation">The starting WS elevation.</param>
		/// <param name="startingVolume">The starting volume.</param>
		/// <param name="startingOutflow">The starting outflow.</param>
		/// <param name="startingInfiltration">The starting infiltration.</param>
		public void StoreICPMInitialConditions(double startingWSElevation, double startingVolume, double startingOutflow, double startingInfiltration)
		{
			IsICPMPond = true;
			ICPM_StartingWaterSurfaceElevation = startingWSElevation;
			ICPM_StartingVolume = startingVolume;
			ICPM_StartingOutflow = startingOutflow;
			ICPM_StartingInfiltration = startingInfiltration;
		}

		/// <summary>
		/// Stores the ICPM mass balance results.
		/// </summary>
		/// <param name="initialVolume">The initial volume.</param>
		/// <param name="totalVolumeIn">The total volume in.</param>
		/// <param name="totalVolumeOut">The total volume out.</param>
		/// <param name="endingPondVolume">The ending pond volume.</param>
		/// <param name="difference">The difference.</param>
		/// <param name="endingPondElevation">The ending pond elevation.</param>
		/// <param name="percentOfInflowVolume">The percent of inflow volume.</param>
		public void StoreICPMMassBalanceResults(double initialVolume,
			double totalVolumeIn,
			double totalVolumeOut,
			double endingPondVolume,
			double difference,
			double endingPondElevation,
			double percentOfInflowVolume)
		{
			IsICPMPond = true;
			ICPM_InitialVolume = initialVolume;
			ICPM_TotalVolumeIn = totalVolumeIn;
			ICPM_TotalVolumeOut = totalVolumeOut;
			ICPM_EndingPondVolume = endingPondVolume;
			ICPM_Difference = difference;
			ICPM_EndingPondElevation = endingPondElevation;
			ICPM_PercentOfVolume = percentOfInflowVolume;
		}

		/// <summary>
		/// Stores the ICPM maximum storage results.
		/// </summary>
		/// <param name="timeToMaximumStorage">The time to maximum storage.</param>
		/// <param name="maximumElevation">The maximum elevation.</param>
		/// <param name="maximumVolume">The maximum volume.</param>
		public void StoreICPMMaximumStorageResults(double timeToMaximumStorage, double maximumElevation, double maximumVolume)
		{
			IsICPMPond = true;
			TimeToMaximumStorage = timeToMaximumStorage;
			MaximumElevation = maximumElevation;
			MaximumVolume = maximumVolume;
		}

		/// <summary>
		/// Stores the ICPM routing peaks.
		/// </summary>
		/// <param name="timeToForwardInflowPeak">The time to forward inflow peak.</param>
		/// <param name="forwardInflowPeak">The forward inflow peak.</param>
		/// <param name="timetoReverseInflowPeak">The timeto reverse inflow peak.</param>
		/// <param name="reverseInflowPeak">The reverse inflow peak.</param>
		/// <param name="timeToForwardOutflowPeak">The time to forward outflow peak.</param>
		/// <param name="forwardOutflowPeak">The forward outflow peak.</param>
		/// <param name="timeToReverseOutflowPeak">The time to reverse outflow peak.</param>
		/// <param name="reverseOutflowPeak">The reverse outflow peak.</param>
		/// <param name="timeToForwardInfiltrationPeak">The time to forward infiltration peak.</param>
		/// <param name="forwardInfiltrationPeak">The forward infiltration peak.</param>
		/// <param name="timeToReverseInfiltrationPeak">The time to reverse infiltration peak.</param>
		/// <param name="reverseInfiltrationPeak">The reverse infiltration peak.</param>
		/// <param name="forwardTotalVolumeIn">The forward total volume in.</param>
		/// <param name="forwardTotalVolumeOut">The forward total volume out.</param>
		/// <param name="forwardInfTotalVolumeIn">The forward inf total volume in.</param>
		/// <param name="reverseInfTotalVolumeOut">The reverse inf total volume out.</param>
		/// <param name="reverseTotalVolumeIn">The reverse total volume in.</param>
		/// <param name="reverseTotalVolumeOut">The reverse total volume out.</param>
		public void StoreICPMRoutingPeaks(double timeToForwardInflowPeak, double forwardInflowPeak, double timetoReverseInflowPeak,
					double reverseInflowPeak, double timeToForwardOutflowPeak, double forwardOutflowPeak, double timeToReverseOutflowPeak,
					double reverseOutflowPeak, double timeToForwardInfiltrationPeak, double forwardInfiltrationPeak,
					double timeToReverseInfiltrationPeak, double reverseInfiltrationPeak, double forwardTotalVolumeIn,
					double forwardTotalVolumeOut, double forwardInfTotalVolumeIn, double reverseInfTotalVolumeOut,
					double reverseTotalVolumeIn, double reverseTotalVolumeOut)
		{
			// This method does not set IsICPMPond, unlike the other ICPM store methods. It also
			// overwrites the four infiltration peak values written by StoreICPMInfiltrationpeaks,
			// so whichever of the two runs last wins.
			TimeToForwardInflowPeak = timeToForwardInflowPeak;
			ForwardInflowPeak = forwardInflowPeak;
			TimeToReverseInflowPeak = timetoReverseInflowPeak;
			ReverseInflowPeak = reverseInflowPeak;
			TimeToForwardOutflowPeak = timeToForwardOutflowPeak;
			ForwardOutflowPeak = forwardOutflowPeak;
			TimeToReverseOutflowPeak = timeToReverseOutflowPeak;
			ReverseOutflowPeak = reverseOutflowPeak;
			TimeToForwardInfiltrationPeak = timeToForwardInfiltrationPeak;
			ForwardInfiltrationPeak = forwardInfiltrationPeak;
			TimeToReverseInfiltrationPeak = timeToReverseInfiltrationPeak;
			ReverseInfiltrationPeak = reverseInfiltrationPeak;
			ForwardTotalVolumeIn = forwardTotalVolumeIn;
			ForwardInfTotalVolumeIn = forwardInfTotalVolumeIn;
			ForwardTotalVolumeOut = forwardTotalVolumeOut;
			ReverseTotalVolumeIn = reverseTotalVolumeIn;
			ReverseInfTotalVolumeOut = reverseInfTotalVolumeOut;
			ReverseTotalVolumeOut = reverseTotalVolumeOut;
		}

		/// <summary>
		/// Stores the infiltration settings.
		/// </summary>
		/// <param name="infiltrationMethod">The infiltration method.</param>
		/// <param name="flowRate">The flow rate.</param>
		/// <param name="averageFlowRate">The average flow rate.</param>
		/// <param name="infiltrationRate">The infiltration rate.</param>
		/// <param name="exponent">The exponent.</param>
		public void StoreInfiltrationSettings(int infiltrationMethod, double flowRate, double averageFlowRate, double infiltrationRate, double exponent)
		{
			// The method is kept as the raw integer code passed in by the caller.
			InfiltrationMethod = infiltrationMethod;
			ConstantFlowRate = flowRate;
			AverageFlowRate = averageFlowRate;
			InfiltrationRate = infiltrationRate;
			Kexp = exponent;
		}

		/// <summary>Gets the type of the section.</summary>
		/// <value>The type of the section.</value>
		public override OutputSectionType SectionType
		{
			get
			{
				return OutputSectionType.OtherPondingOutput;
			}
		}

		/// <summary>
		/// Gets the centroid outflow.
		/// </summary>
		/// <value>The cent outflow.</value>
		public double CentOutflow { get; private set; }

		/// <summary>
		/// Gets the centroid inflow.
		/// </summary>
		/// <value>The cent inflow.</value>
		public double CentInflow { get; private set; }

		/// <summary>
		/// Gets the centroid to centroid.
		/// </summary>
		/// <value>The cent to cent.</value>
		public double CentToCent { get; private set; }

		/// <summary>
		/// Gets the incremental plug flow.
		/// </summary>
		public double IncrPlugFlow { get; private set; }

		/// <summary>
		/// Gets the large plug time.
		/// </summary>
		public double LargePlugTime { get; private set; }

		/// <summary>
		/// Gets the large plug vol.
		/// </summary>
		public double LargePlugVol { get; private set; }

		/// <summary>
		/// Gets the large plug T1.
		/// </summary>
		public double LargePlugT1 { get; private set; }

		/// <summary>
		/// Gets the large plug T2.
		/// </summary>
		public double LargePlugT2 { get; private set; }

		/// <summary>
		/// Gets the peak time out.
		/// </summary>
		public double PeakTimeOut { get; private set; }

		/// <summary>
		/// Gets the peak time in.
		/// </summary>
		public double PeakTimeIn { get; private set; }

		/// <summary>
		/// Gets the peak to peak.
		/// </summary>
		public double PeakToPeak { get; private set; }


		/// <summary>Gets the average infiltration table.</summary>
		/// <value>The average infiltration table.</value>
		public IList<IInfiltrationResultsRow> AverageInfiltrationTable { get; private set; }

		/// <summary>Gets the head depth infiltration table.</summary>
		/// <value>The head depth infiltration table.</value>
		public IList<IInfiltrationHeadDepthResultsRow> HeadDepthInfiltrationTable { get; private set; }

		/// <summary>
		/// Gets the infiltration method.
		/// </summary>
		/// <value>The infiltration method.</value>
		public int InfiltrationMethod { get; private set; }

		/// <summary>
		/// Gets the constant flow rate.
		/// </summary>
		/// <value>The constant flow rate.</value>
		public double ConstantFlowRate { get; private set; }

		/// <summary>
		/// Gets the average flow rate.
		/// </summary>
		/// <value>The average flow rate.</value>
		public double AverageFlowRate { get; private set; }

		/// <summary>
		/// Gets the infiltration rate.
		/// </summary>
		/// <value>The infiltration rate.</value>
		public double InfiltrationRate { get; private set; }

		/// <summary>
		/// Gets the Kexp.
		/// </summary>
		public double Kexp { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance is ICPM pond.
		/// </summary>
		/// <value><c>true</c> if this instance is ICPM pond; otherwise, <c>false</c>.</value>
		public bool IsICPMPond { get; private set; }

		/// <summary>
		/// Gets the total peak flow.
		/// </summary>
		/// <value>The total peak flow.</value>
		public double TotalPeakFlow { get; private set; }

		/// <summary>
		/// Gets the total time for peak.
		/// </summary>
		/// <value>The total time for peak.</value>
		public double TotalTimeToPeak { get; private set; }

		/// <summary>
		/// Gets the total volume.
		/// </summary>
		/// <value>The total volume.</value>
		public double TotalVolume { get; private set; }

		/// <summary>Gets the initial volume.</summary>
		/// <value>The initial volume.</value>
		public double InitialVolume { get; private set; }

		/// <summary>
		/// Gets the volume in.
		/// </summary>
		/// <value>The volume in.</value>
		public double HYGVolumeIn { get; private set; }

		/// <summary>Gets the infiltration volume.</summary>
		/// <value>The infiltration volume.</value>
		public double InfiltrationVolume { get; private set; }

		/// <summary>
		/// Gets the volume out.
		/// </summary>
		/// <value>The volume out.</value>
		public double HydrographVolumeOut { get; private set; }

		/// <summary>Gets the retained volume.</summary>
		/// <value>The retained volume.</value>
		public double RetainedVolume { get; private set; }

		/// <summary>
		/// Gets the unrouted volume.
		/// </summary>
		/// <value>The unrouted volume.</value>
		public double UnroutedVolume { get; private set; }

		/// <summary>Gets the percent of inflow volume.</summary>
		/// <value>The percent of inflow volume.</value>
		public double PercentOfInflowVolume { get; private set; }

		/// <summary>
		/// Gets the peak inflow.
		/// </summary>
		/// <value>The peak inflow.</value>
		public double PeakInflow { get; private set; }

		/// <summary>
		/// Gets the time of peak inflow.
		/// </summary>
		/// <value>The peak inflow time.</value>
		public double PeakInflowTime { get; private set; }

		/// <summary>
		/// Gets the peak outflow.
		/// </summary>
		/// <value>The peak outflow.</value>
		public double PeakOutflow { get; private set; }

		/// <summary>
		/// Gets the time of peak outflow.
		/// </summary>
		/// <value>The peak outflow time.</value>
		public double PeakOutflowTime { get; private set; }

		/// <summary>
		/// Gets the peak infiltration.
		/// </summary>
		/// <value>The peak infiltration.</value>
		public double PeakInfiltration { get; private set; }

		/// <summary>
		/// Gets the time of peak infiltration.
		/// </summary>
		/// <value>The peak infiltration time.</value>
		public double PeakInfiltrationTime { get; private set; }

		/// <summary>
		/// Gets the peak elevation.
		/// </summary>
		/// <value>The peak elevation.</value>
		public double PeakElevation { get; private set; }

		/// <summary>
		/// Gets the peak storage.
		/// </summary>
		/// <value>The peak storage.</value>
		public double PeakStorage { get; private set; }

		/// <summary>
		/// Gets the starting WS elevation.
		/// </summary>
		/// <value>The starting WS elevation.</value>
		public double StartingWSElevation { get; private set; }

		/// <summary>
		/// Gets the starting volume.
		/// </summary>
		/// <value>The starting volume.</value>
		public double StartingVolume { get; private set; }

		/// <summary>
		/// Gets the starting outflow.
		/// </summary>
		/// <value>The starting outflow.</value>
		public double StartingOutflow { get; private set; }

		/// <summary>
		/// Gets the starting infiltration.
		/// </summary>
		/// <value>The starting infiltration.</value>
		public double StartingInfiltration { get; private set; }

		/// <summary>
		/// Gets the starting total Q out.
		/// </summary>
		/// <value>The starting total Q out.</value>
		public double StartingTotalQOut { get; private set; }

		/// <summary>
		/// Gets the time increment.
		/// </summary>
		/// <value>The time increment.</value>
		public double TimeIncrement { get; private set; }

		/// <summary>
		/// Gets the n elevations.
		/// </summary>
		/// <value>The n elevations.</value>
		public int nElevations { get; private set; }

		/// <summary>
		/// Gets the EVQ table.
		/// </summary>
		/// <value>The EVQ table.</value>
		public LevelPoolType[] EVQTable { get; private set; }

		/// <summary>
		/// Gets the forward infiltration peak time.
		/// </summary>
		/// <value>The TIME to forward infiltration peak.</value>
		public double TimeToForwardInfiltrationPeak { get; private set; }

		/// <summary>
		/// Gets the forward infiltration peak.
		/// </summary>
		/// <value>The forward infiltration peak.</value>
		public double ForwardInfiltrationPeak { get; private set; }

		/// <summary>
		/// Gets the reverse infiltration peak time.
		/// </summary>
		/// <value>The TIME to reverse infiltration peak.</value>
		public double TimeToReverseInfiltrationPeak { get; private set; }

		/// <summary>
		/// Gets the reverse infiltration peak.
		/// </summary>
		/// <value>The reverse infiltration peak.</value>
		public double ReverseInfiltrationPeak { get; private set; }

		/// <summary>
		/// Gets the ICPM starting water surface elevation.
		/// </summary>
		/// <value>The ICPM starting water surface elevation.</value>
		public double ICPM_StartingWaterSurfaceElevation { get; private set; }

		/// <summary>
		/// Gets the ICPM starting volume.
		/// </summary>
		/// <value>The ICPM starting volume.</value>
		public double ICPM_StartingVolume { get; private set; }

		/// <summary>
		/// Gets the ICPM starting outflow.
		/// </summary>
		/// <value>The ICPM starting outflow.</value>
		public double ICPM_StartingOutflow { get; private set; }

		/// <summary>
		/// Gets the ICPM starting infiltration.
		/// </summary>
		/// <value>The ICPM starting infiltration.</value>
		public double ICPM_StartingInfiltration { get; private set; }

		/// <summary>
		/// Gets the ICPM initial volume.
		/// </summary>
		/// <value>The ICPM initial volume.</value>
		public double ICPM_InitialVolume { get; private set; }

		/// <summary>
		/// Gets the total volume in.
		/// </summary>
		/// <value>The total volume in.</value>
		public double ICPM_TotalVolumeIn { get; private set; }

		/// <summary>
		/// Gets the total volume out.
		/// </summary>
		/// <value>The total volume out.</value>
		public double ICPM_TotalVolumeOut { get; private set; }

		/// <summary>
		/// Gets the ending pond volume.
		/// </summary>
		/// <value>The ending pond volume.</value>
		public double ICPM_EndingPondVolume { get; private set; }

		/// <summary>
		/// Gets the ICPM difference.
		/// </summary>
		/// <value>The ICPM difference.</value>
		public double ICPM_Difference { get; private set; }

		/// <summary>
		/// Gets the ending pond elevation.
		/// </summary>
		/// <value>The ending pond elevation.</value>
		public double ICPM_EndingPondElevation { get; private set; }

		/// <summary>
		/// Gets the ICPM percent of volume.
		/// </summary>
		/// <value>The ICPM percent of volume.</value>
		public double ICPM_PercentOfVolume { get; private set; }

		/// <summary>
		/// Gets the time to maximum storage.
		/// </summary>
		/// <value>The time to maximum storage.</value>
		public double TimeToMaximumStorage { get; private set; }

		/// <summary>
		/// Gets the maximum elevation.
		/// </summary>
		/// <value>The maximum elevation.</value>
		public double MaximumElevation { get; private set; }

		/// <summary>
		/// Gets the maximum volume.
		/// </summary>
		/// <value>The maximum volume.</value>
		public double MaximumVolume { get; private set; }

		/// <summary>
		/// Gets the TIME to forward inflow peak.
		/// </summary>
		/// <value>The TIME to forward inflow peak.</value>
		public double TimeToForwardInflowPeak { get; private set; }

		/// <summary>
		/// Gets the forward inflow peak.
		/// </summary>
		/// <value>The forward inflow peak.</value>
		public double ForwardInflowPeak { get; private set; }

		/// <summary>
		/// Gets the TIME to reverse inflow peak.
		/// </summary>
		/// <value>The TIME to reverse inflow peak.</value>
		public double TimeToReverseInflowPeak { get; private set; }

		/// <summary>
		/// Gets the reverse inflow peak.
		/// </summary>
		/// <value>The reverse inflow peak.</value>
		public double ReverseInflowPeak { get; private set; }

		/// <summary>
		/// Gets the TIME to forward outflow peak.
		/// </summary>
		/// <value>The TIME to forward outflow peak.</value>
		public double TimeToForwardOutflowPeak { get; private set; }

		/// <summary>
		/// Gets the forward outflow peak.
		/// </summary>
		/// <value>The forward outflow peak.</value>
		public double ForwardOutflowPeak { get; private set; }

		/// <summary>
		/// Gets the TIME to reverse outflow peak.
		/// </summary>
		/// <value>The TIME to reverse outflow peak.</value>
		public double TimeToReverseOutflowPeak { get; private set; }

		/// <summary>
		/// Gets the reverse outflow peak.
		/// </summary>
		/// <value>The reverse outflow peak.</value>
		public double ReverseOutflowPeak { get; private set; }

		/// <summary>
		/// Gets the forward total volume in.
		/// </summary>
		/// <value>The forward total volume in.</value>
		public double ForwardTotalVolumeIn { get; private set; }

		/// <summary>
		/// Gets the forward inf total volume in.
		/// </summary>
		/// <value>The forward inf total volume in.</value>
		public double ForwardInfTotalVolumeIn { get; private set; }

		/// <summary>
		/// Gets the forward total volume out.
		/// </summary>
		/// <value>The forward total volume out.</value>
		public double ForwardTotalVolumeOut { get; private set; }

		/// <summary>
		/// Gets the reverse total volume in.
		/// </summary>
		/// <value>The reverse total volume in.</value>
		public double ReverseTotalVolumeIn { get; private set; }

		/// <summary>
		/// Gets the reverse inf total volume out.
		/// </summary>
		/// <value>The reverse inf total volume out.</value>
		public double ReverseInfTotalVolumeOut { get; private set; }

		/// <summary>
		/// Gets the reverse total volume out.
		/// </summary>
		/// <value>The reverse total volume out.</value>
		public double ReverseTotalVolumeOut { get; private set; }

		/// <summary>
		/// The table is created once in the constructor and never replaced. AddOutfall,
		/// AddElevation and AddFlow all write into this one instance.
		/// </summary>
		public IDiversionRatingTable DiversionRatingTable { get; private set; }

		#endregion

		#region Private Methods

		/// <summary>
		/// The arguments give elevation shown in meters or feet with three decimal places.
		/// </summary>
		private NumericFormatter NewElevationFormatter()
		{
			return new NumericFormatter(1, "elevation", "F", 3,
				Unit.Meters, Unit.Feet, true, @"Elevation");
		}

		/// <summary>
		/// The arguments give flow shown in cubic meters per second or CFS with three decimal
		/// places.
		/// </summary>
		private NumericFormatter NewFlowFormatter()
		{
			return
				new NumericFormatter(2, "flow", "F", 3, Unit.CubicMetersPerSecond,
					Unit.CFS, true, @"Flow");
		}
		#endregion

		#region IPondOutput Members

		public void AddOutfall(int outfallID, string outfallLabel)
		{
			// Outfalls become columns in the order they are added. Column 0 is the elevation
			// column, so the first outfall added lands in column 1.
			DiversionRatingTable.AddOutfall(outfallID, outfallLabel);
		}

		public void AddElevation(double elevation)
		{
			DiversionRatingTable.AddElevation(elevation);
		}

		public void AddFlow(int row, int column, double flow)
		{
			// The column is a position in SupportedFields, with 0 for elevation, and the row is
			// zero-based. The cast to IEditField is not checked, so a column whose field is not
			// editable makes field null, and the next line then throws.
			IEditField field = DiversionRatingTable.SupportedFields()[column] as IEditField;
			field.SetValue(row,flow);
		}

		#endregion

    }
}
