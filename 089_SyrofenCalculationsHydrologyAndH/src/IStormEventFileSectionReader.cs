using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	/// <summary>
	/// Gives the storm event settings along with the IDF and time-depth rainfall curves for an
	/// event id.
	/// </summary>
	public interface IStormEventFileSectionReader : IFileSectionReader
	{
        // Returns true if the global storm event has local values, 
        // leveraging the existing method that each storm event has a property of "IsGlobal".
        // Determines which global ID we are storing...
        bool HasLocalRainfallStored();
        // the global ID to load based on rainfall values...
        // assumed 0 despite IsGlobal flag...
        int GlobalStormEventID();
		#region Methods

		StormEventGroupTypeEnum GetStormEventGroupType(int id);
		StormEventDepthTypeEnum GetStormEventDepthType(int id);
		double GetStartTime(int id);
		double GetIncrement(int id);
		double GetEndTime(int id);
		string GetLabel(int id);
		double GetReturnEvent(int id);
		bool IsLocal(int id);

		// get the count for the IDF collection
		int GetIDFCurveCount(int id);
		IIDFRainfallTimeSeries GetIDFCurve(int id);

		// get time/depth
		int GetTimeDepthCurveCount(int id);
		IFixedStepRainfallCurve GetTimeDepthCurve(int id);

		#endregion
	}
}
