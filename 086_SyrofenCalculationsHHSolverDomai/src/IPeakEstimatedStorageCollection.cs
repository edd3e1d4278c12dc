using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IPeakEstimatedStorageCollection : IList<IPeakEstimatedStorage>
	{
		/// <summary>
		/// Builds an entry from the same four values that IPeakEstimatedStorage exposes.
		/// </summary>
		void Add( bool use, IDataHeader HYGdata, double frequency, double target );
	}

}
