using System.Collections.Generic;
using System.Collections.Specialized;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IOutletStructureRatingTable
	{
		/// <summary>
		/// A single rating curve computed at one tailwater value.
		/// </summary>
		OutletOutputType OutletOutputType { get; }

		double Tailwater { get; }

		IList<IOutletStructureRatingTableRow> RatingCurve { get; }

		/// <summary>
		/// Lists the contributing structure ids.
		/// </summary>
		IList<StringCollection> ContributingStructures { get; }
	}
}
