using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.StormSewer;
using System;

namespace Syrofen.Calculations.Zendadex
{
	/// <summary>
	/// Reads time-varying patterns by element id; the two LoadPattern overloads differ only in how
	/// the simulation start is given, as hours after midnight or as a time of day. Disposable, so
	/// callers should release it.
	/// </summary>
	public interface IPatternDataReader : IElementDataReader, IDisposable
	{	
		/// <summary>
		/// Loads the pattern.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="isValidating">if set to <c>true</c> [is validating].</param>
		/// <param name="simulationStartTimeHoursFromMidnight">The simulation start time hours from midnight.</param>
		GVFPattern LoadPattern(int id, bool isValidating, double simulationStartTimeHoursFromMidnight);

		/// <summary>
		/// Loads the pattern.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="isValidating">if set to <c>true</c> [is validating].</param>
		/// <param name="simulationStartTimeFromMidnight">The simulation start time from midnight.</param>
		GVFPattern LoadPattern(int id, bool isValidating, DateTime simulationStartTimeFromMidnight);
	}
}
