/*
 * Target pipe queries keyed by pipe ID, not record position: an ID listing, a presence test, event
 * ID, maximum velocity and maximum shear.
 */
using System.Collections.Generic;
namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
	public interface IFlushingCrossAreaTargetPipeFileSection
	{
		IEnumerable<int> GetTargetPipeIDs();
		bool ContainsTargetPipeID(int pipeID);
		int GetFlushingEventID(int pipeID);
		float GetMaxAchievedVelocity(int pipeID);
		float GetShearStressMaximumAchieved(int pipeID);
	}
}
