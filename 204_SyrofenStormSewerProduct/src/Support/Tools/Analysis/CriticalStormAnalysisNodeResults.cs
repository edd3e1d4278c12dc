/*
 * Carries one set of critical storm results as plain settable properties with no logic. These are
 * the critical scenario and its CriticalSummaryStatus, the first surcharged and first overflow
 * scenarios, last maxima, start and stop levels, and hydraulic grades in and out.
 */
namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
	public class CriticalStormAnalysisNodeResults
	{
		#region Public Properties

		/// <summary>
		/// Until set, ids and values read 0 and CriticalNodeStatus holds its enum's zero value.
		/// </summary>
		public int CriticalScenarioID
		{
			get;
			set;
		}

		public CriticalSummaryStatus CriticalNodeStatus
		{
			get;
			set;
		}

		public int FirstSurchargedScenarioID
		{
			get;
			set;
		}

		public int FirstOverflowScenarioID
		{
			get;
			set;
		}

		public double LastMaximumRENDATIA
		{
			get;
			set;
		}

		public double LastMaximumFlow
		{
			get;
			set;
		}

		public double LastOverflowVolume
		{
			get;
			set;
		}

		public double ConduitFreeboardStart
		{
			get;
			set;
		}

		public double ElevationGroundStart
		{
			get;
			set;
		}

		public double SoffitStart
		{
			get;
			set;
		}

		public double InvertStop
		{
			get;
			set;
		}

		public double SoffitStop
		{
			get;
			set;
		}

		public double ConduitFreeboardStop
		{
			get;
			set;
		}

		public double ElevationGroundStop
		{
			get;
			set;
		}

		public double HydraulicGradeIn
		{
			get;
			set;
		}

		public double HydraulicGradeOut
		{
			get;
			set;
		}

		#endregion Public Properties
	}
}
