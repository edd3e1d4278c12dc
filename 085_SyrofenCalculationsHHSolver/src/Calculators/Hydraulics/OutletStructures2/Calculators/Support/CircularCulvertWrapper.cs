/*
 * Sets the single diameter field for a circular culvert after the shared culvert setup in
 * CulvertWrapper has run.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
	[ExcludeFromCodeCoverage]
    public partial class CircularCulvertWrapper : CulvertWrapper
    {
        public CircularCulvertWrapper(IOutletStructure structure, IDataHeader header) : base(structure, header) { }

		protected override void InitializeOutletSpecific()
		{
			base.InitializeOutletSpecific();

			CircularCulvertStructure sourceStructure = SourceStructure as CircularCulvertStructure;
			// Only D is set here; unlike the box, arch and elliptical culverts, HT and W are not
			// assigned.
			OutletData.D = sourceStructure.Diameter;
		}
    }
}
