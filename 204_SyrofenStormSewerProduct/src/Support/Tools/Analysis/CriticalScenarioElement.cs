/*
 * Holds one scenario's id, storm return period, duration and depth, all set by the constructor;
 * the manager declares these columns in years, minutes and inches.
 */
namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
	public class CriticalScenarioElement
	{
		public int ScenarioID
		{
			get;
			set;
		}

		public double ReturnPeriod
		{
			get;
			set;
		}

		public double Duration
		{
			get;
			set;
		}

		public double Depth
		{
			get;
			set;
		}

		public CriticalScenarioElement(int scenarioID, double returnPeriod, double duration, double depth)
		{
			ScenarioID = scenarioID;
			ReturnPeriod = returnPeriod;
			Duration = duration;
			Depth = depth;
		}
	}
}
