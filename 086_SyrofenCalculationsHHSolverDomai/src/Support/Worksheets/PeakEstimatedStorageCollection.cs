/*
 * A list of peak estimated storage inputs that can build and append an entry straight from its
 * four values.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support;
using Syrofen.Support.Support;
using Syrofen.Calculations.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Worksheets
{
	public class PeakEstimatedStorageCollection : List<IPeakEstimatedStorage>, IPeakEstimatedStorageCollection
	{
		#region Constructor

		public PeakEstimatedStorageCollection() {}

		#endregion

		#region Methods

		public void Add(bool use, IDataHeader HYGdata, double frequency, double target)
		{
			// base.Add targets List.Add, so the call cannot bind back to this overload.
			base.Add(new PeakEstimatedStorage(use, HYGdata, frequency, target));
		}

		#endregion
	}
}
