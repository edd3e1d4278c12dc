/*
 * Adds a box culvert's height and width to the outlet data after CulvertWrapper has filled the
 * common culvert fields.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
	[ExcludeFromCodeCoverage]
    public partial class BoxCulvertWrapper : CulvertWrapper
    {
        public BoxCulvertWrapper(IOutletStructure structure, IDataHeader header) : base(structure, header) { }

		protected override void InitializeOutletSpecific()
		{
			base.InitializeOutletSpecific();

			// SourceStructure must be a BoxCulvertStructure; otherwise the as cast yields null and
			// the next line throws.
			BoxCulvertStructure sourceStructure = SourceStructure as BoxCulvertStructure;
			OutletData.HT = sourceStructure.Height;
			OutletData.W = sourceStructure.Width;
		}

    }
}
