/*
 * Fills the outlet data for an orifice given directly by its opening area, extending the
 * OrificeWrapper setup through an override of InitializeImpl.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
	[ExcludeFromCodeCoverage]
    public partial class AreaOrificeWrapper : OrificeWrapper
    {
        public AreaOrificeWrapper(IOutletStructure structure, IDataHeader header) : base(structure, header) { }

		protected override void InitializeImpl()
		{
			base.InitializeImpl();

			AreaOrificeStructure sourceStructure = SourceStructure as AreaOrificeStructure;

			OutletData.Area = sourceStructure.OrificeArea;
			// The stored orientation is converted by a numeric cast, so its values must match the
			// members of OrificeOrientationType.
			OutletData.OrificeOrientation = (OrificeOrientationType)(sourceStructure.Orientation);
			OutletData.orTop = sourceStructure.TopElevation;
			OutletData.DatumElevation = sourceStructure.DatumElevation;
		}

    }
}
