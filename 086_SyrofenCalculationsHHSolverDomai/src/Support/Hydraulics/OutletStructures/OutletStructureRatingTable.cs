/*
 * Holds an outlet rating table for one tailwater value and output type. It keeps a list of rows,
 * created on first access, and a list of string collections for contributing structures, created
 * in the constructor.
 */
using System.Collections.Generic;
using System.Collections.Specialized;


namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures
{
	public class OutletStructureRatingTable : IOutletStructureRatingTable
	{
		private IList<IOutletStructureRatingTableRow> m_ratingTable;

		public OutletOutputType OutletOutputType { get; private set;}

		public double Tailwater { get; private set; }

		public IList<IOutletStructureRatingTableRow> RatingCurve
		{
			get
			{
				// Because the list is created on first access, RatingCurve never returns null.
				if (m_ratingTable == null) m_ratingTable = new List<IOutletStructureRatingTableRow>();
				return m_ratingTable;
			}
		}
		public IList<StringCollection> ContributingStructures { get; private set; }

		public OutletStructureRatingTable(OutletOutputType outletOutputType, double tw)
		{
			OutletOutputType = outletOutputType;
			Tailwater = tw;

			ContributingStructures = new List<StringCollection>();
		}
	}
}
