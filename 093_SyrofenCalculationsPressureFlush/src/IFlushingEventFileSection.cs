/*
 * Declares reads of flushing event records by position, with ContainsEvent and IndexOfEvent
 * turning an event ID into that position. FlushingResultsFileReader implements it by forwarding to
 * the opened file's event section.
 */
namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
	public interface IFlushingEventFileSection
	{
		int GetEventID(int index);
		float GetMaxVelocity(int index);
		float GetPipeLengthMetTarget(int index);
		int GetMinPressureNodeID(int index);
		float GetMinPressure(int index);
		bool ContainsEvent(int id);
		int IndexOfEvent(int id);
		float GetCumulativeFlushingPipeLength(int index);
		float GetIncrementalFlushingPipeLength(int index);
		float GetTravelTimePipeRun(int index);
		float GetMinFlushingVolume(int index);
		float GetFlushingFlow(int index);
	}
}
