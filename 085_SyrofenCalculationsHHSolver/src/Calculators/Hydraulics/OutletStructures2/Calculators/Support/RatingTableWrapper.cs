/*
 * Sets up a rating table outlet by copying only its invert elevation onto the outlet data.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
	[ExcludeFromCodeCoverage]
    public partial class RatingTableWrapper : OutletStructureWrapper
    {
        public RatingTableWrapper(IOutletStructure structure, IDataHeader header) : base(structure, header) { }

		/// <summary>
		/// This override reads no other structure fields, and SourceStructure must be a
		/// RatingTableStructure for the as cast to return a value that is not null.
		/// </summary>
		protected override void InitializeOutletSpecific()
		{
			RatingTableStructure sourceStructure = SourceStructure as RatingTableStructure;
			OutletData.InvertElevation = sourceStructure.InvertElevation;
		}

    }
}
