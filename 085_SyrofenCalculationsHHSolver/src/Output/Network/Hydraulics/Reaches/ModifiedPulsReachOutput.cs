using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Calculators.Library.Network;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Network;
using Syrofen.Calculations.HHSolver.Output.Network.Nodes;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Network;

namespace Syrofen.Calculations.HHSolver.Output.Network.Hydraulics.Reaches
{
	/// <summary>
	/// A Modified Puls reach is routed as a level pool, so it carries the same level pool,
	/// infiltration and hydrograph results as a pond. Those fields are duplicated here rather than
	/// shared with PondOutput.
	/// </summary>
	public class ModifiedPulsReachOutput : ReachOutputBase, IModifiedPulsOutput, ILevelPoolRoutingOutput, IPondOutput
	{
		public ModifiedPulsReachOutput(DataType fType, object uid, int modelingElementType, int elementTypeId, int ownerId, int id)
			: base(fType, uid, modelingElementType, elementTypeId, ownerId, id)
		{
			AverageInfiltrationTable = new List<IInfiltrationResultsRow>();
			HeadDepthInfiltrationTable = new List<IInfiltrationHeadDepthResultsRow>();
			// The EVQ table starts as an empty array, not null, so a report can loop over it
			// before StoreEVQTable is called.
			nElevations = 0;
			EVQTable = new LevelPoolType[0];
		}

		#region IModifiedPulsOutput Members

		/// <summary>
		/// Stores the reach geometry and routing summary just as the caller supplies them.
		/// SectionLength is not worked out from ChannelLength and SectionCount here.
		/// </summary>
		public void StoreModifiedPulsResults(
			double channelLength, int sectionCount, double sectionLength,
			double travelTime, double weightedFlow, double overflowElevation)
		{
			ChannelLength = channelLength;
			SectionCount = sectionCount;
			SectionLength = sectionLength;
			TravelTime = travelTime;
			WeightedFlow = weightedFlow;
			OverflowElevation = overflowElevation;
		}

		public void StoreLevelPoolRoutingIniitalConditions(double startinWSElevation, double startingVolume, double startingOutflow, double startingInfiltration, double startingTotalQOut, double timeIncrement)
		{
			StartingWSElevation = startinWSElevation;
			StartingVolume = startingVolume;
			StartingOutflow = startingOutflow;
			StartingInfiltration = startingInfiltration;
			StartingTotalQOut = startingTotalQOut;
			TimeIncrement = timeIncrement;
		}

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

		/// <summary>
		/// The array is kept by reference, the same as in PondOutput.
		/// </summary>
		public void StoreEVQTable(int nElev, LevelPoolType[] LevelPool)
		{
			nElevations = nElev;
			EVQTable = LevelPool;
		}

		public void StoreInfiltrationSettings(int infiltrationMethod, double flowRate, double averageFlowRate, double infiltrationRate, double exponent)
		{
			// Nothing here ever sets IsICPMPond, so it always reads false.
			InfiltrationMethod = infiltrationMethod;
			ConstantFlowRate = flowRate;
			AverageFlowRate = averageFlowRate;
			InfiltrationRate = infiltrationRate;
			Kexp = exponent;
		}

		/// <summary>Stores the average infiltration table.</summary>
		/// <param name="elevation">The elevation.</param>
		/// <param name="totalArea">The total area.</param>
		/// <param name="infiltration">The infiltration.</param>
		public void AddAverageInfiltrationRow(double elevation, double totalArea, double infiltration)
		{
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
			HeadDepthInfiltrationTable.Add(new InfiltrationHeadDepthResultsRow(elevation, totalArea, infiltration, lowElevation, head, edgeArea, totalFlow));
		}

		public void StoreHydrographProperties(double totalPeakFlow, double totalTimeToPeak, double totalVolume)
		{
			TotalPeakFlow = totalPeakFlow;
			TotalTimeToPeak = totalTimeToPeak;
			TotalVolume = totalVolume;
		}
		#endregion

		#region IReachOutput Members

		public override ReachTypeEnum ReachType
		{
			get { return ReachTypeEnum.ModifiedPuls; }
		}

		#endregion

		#region Properties

		/// <summary>Gets the section count.</summary>
		/// <value>The section count.</value>
		public int SectionCount { get; private set; }

		/// <summary>Gets the reach length.</summary>
		/// <value>The reach length.</value>
		public double ChannelLength { get; private set; }

		/// <summary>Gets the length of the section.</summary>
		/// <value>The length of the section.</value>
		public double SectionLength { get; private set; }

		/// <summary>Gets the travel time.</summary>
		/// <value>The travel time.</value>
		public double TravelTime { get; private set; }

		/// <summary>Gets the weighted flow.</summary>
		/// <value>The weighted flow.</value>
		public double WeightedFlow { get; private set; }

		/// <summary>Gets the over flow elevation.</summary>
		/// <value>The over flow elevation.</value>
		public double OverflowElevation { get; private set; }

		/// <summary>Gets the starting WS elevation.</summary>
		/// <value>The starting WS elevation.</value>
		public double StartingWSElevation { get; private set; }

		/// <summary>Gets the starting volume.</summary>
		/// <value>The starting volume.</value>
		public double StartingVolume { get; private set; }

		/// <summary>Gets the starting outflow.</summary>
		/// <value>The starting outflow.</value>
		public double StartingOutflow { get; private set; }

		/// <summary>Gets the starting infiltration.</summary>
		/// <value>The starting infiltration.</value>
		public double StartingInfiltration { get; private set; }

		/// <summary>Gets the starting total Q out.</summary>
		/// <value>The starting total Q out.</value>
		public double StartingTotalQOut { get; private set; }

		/// <summary>Gets the time increment.</summary>
		/// <value>The time increment.</value>
		public double TimeIncrement { get; private set; }

		/// <summary>Gets the n elevations.</summary>
		/// <value>The n elevations.</value>
		public int nElevations { get; private set; }

		/// <summary>Gets the EVQ table.</summary>
		/// <value>The EVQ table.</value>
		public LevelPoolType[] EVQTable { get; private set; }


		/// <summary>Gets the average infiltration table.</summary>
		/// <value>The average infiltration table.</value>
		public IList<IInfiltrationResultsRow> AverageInfiltrationTable { get; private set; }

		/// <summary>Gets the head depth infiltration table.</summary>
		/// <value>The head depth infiltration table.</value>
		public IList<IInfiltrationHeadDepthResultsRow> HeadDepthInfiltrationTable { get; private set; }

		/// <summary>Gets the infiltration method.</summary>
		public int InfiltrationMethod { get; private set; }

		/// <summary>Gets the constant flow rate.</summary>
		/// <value>The constant flow rate.</value>
		public double ConstantFlowRate { get; private set; }

		/// <summary>Gets the average flow rate.</summary>
		/// <value>The average flow rate.</value>
		public double AverageFlowRate { get; private set; }

		/// <summary>Gets the infiltration rate.</summary>
		/// <value>The infiltration rate.</value>
		public double InfiltrationRate { get; private set; }

		/// <summary>Gets the Kexp.</summary>
		public double Kexp { get; private set; }

		/// <summary>Gets a value indicating whether this instance is ICPM pond.</summary>
		/// <value><c>true</c> if this instance is ICPM pond; otherwise, <c>false</c>.</value>
		public bool IsICPMPond { get; private set; }

		/// <summary>Gets the total peak flow.</summary>
		/// <value>The total peak flow.</value>
		public double TotalPeakFlow { get; private set; }

		/// <summary>Gets the total time for peak.</summary>
		/// <value>The total time for peak.</value>
		public double TotalTimeToPeak { get; private set; }

		/// <summary>Gets the total volume.</summary>
		/// <value>The total volume.</value>
		public double TotalVolume { get; private set; }

		/// <summary>Gets the initial volume.</summary>
		/// <value>The initial volume.</value>
		public double InitialVolume { get; private set; }

		/// <summary>Gets the volume in.</summary>
		/// <value>The volume in.</value>
		public double HYGVolumeIn { get; private set; }

		/// <summary>Gets the infiltration volume.</summary>
		/// <value>The infiltration volume.</value>
		public double InfiltrationVolume { get; private set; }

		/// <summary>Gets the volume out.</summary>
		/// <value>The volume out.</value>
		public double HydrographVolumeOut { get; private set; }

		/// <summary>Gets the retained volume.</summary>
		/// <value>The retained volume.</value>
		public double RetainedVolume { get; private set; }

		/// <summary>Gets the unrouted volume.</summary>
		/// <value>The unrouted volume.</value>
		public double UnroutedVolume { get; private set; }

		/// <summary>Gets the percent of inflow volume.</summary>
		/// <value>The percent of inflow volume.</value>
		public double PercentOfInflowVolume { get; private set; }

		/// <summary>Gets the peak inflow.</summary>
		/// <value>The peak inflow.</value>
		public double PeakInflow { get; private set; }

		/// <summary>Gets the time of peak inflow.</summary>
		/// <value>The peak inflow time.</value>
		public double PeakInflowTime { get; private set; }

		/// <summary>Gets the peak outflow.</summary>
		/// <value>The peak outflow.</value>
		public double PeakOutflow { get; private set; }

		/// <summary>Gets the time of peak outflow.</summary>
		/// <value>The peak outflow time.</value>
		public double PeakOutflowTime { get; private set; }

		/// <summary>Gets the peak infiltration.</summary>
		/// <value>The peak infiltration.</value>
		public double PeakInfiltration { get; private set; }

		/// <summary>Gets the time of peak infiltration.</summary>
		/// <value>The peak infiltration time.</value>
		public double PeakInfiltrationTime { get; private set; }

		/// <summary>Gets the peak elevation.</summary>
		/// <value>The peak elevation.</value>
		public double PeakElevation { get; private set; }

		/// <summary>Gets the peak storage.</summary>
		/// <value>The peak storage.</value>
		public double PeakStorage { get; private set; }

		#endregion
	}
}
