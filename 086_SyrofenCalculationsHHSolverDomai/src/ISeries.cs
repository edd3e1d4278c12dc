using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// A list of values that is also a solver element, with its owner id and id settable.
	/// </summary>
	public interface ISeries<T> : IList<T>, IHHElement
	{
		void SetOwnerID(int id);
		void SetID(int id);
	}
}
