/*
 * Declares target pipe record reads by position; ContainsTargetPipe and IndexOfTargetPipe map a
 * pipe ID to that position.
 */
namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
	public interface IFlushingTargetPipeFileSection
	{
		int GetTargetPipeID(int index);
		float GetMaxAchievedVelocity(int index);
		int GetMaxAchievedVelocityEventID(int index);
		bool GetIsVelocitySatisfied(int index);
		bool ContainsTargetPipe(int id);
		int IndexOfTargetPipe(int id);
		float GetShearStressMaximumAchieved(int index);
		float GetBaseMaximumVelocity(int index);
	}
}
