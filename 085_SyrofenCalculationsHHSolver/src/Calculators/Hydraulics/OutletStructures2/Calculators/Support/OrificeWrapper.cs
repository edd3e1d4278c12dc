/*
 * Copies the fields common to all orifices onto the outlet data and clears the culvert length,
 * roughness and Kb. It then derives a loss coefficient from the orifice coefficient for submerged
 * or reverse flow.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Domain;
using System;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
	[ExcludeFromCodeCoverage]
    public abstract class OrificeWrapper : OutletStructureWrapper
    {
        public OrificeWrapper(IOutletStructure structure, IDataHeader header) : base(structure, header) { }

		protected override void InitializeOutletSpecific()
		{
			OrificeStructureBase sourceStructure = SourceStructure as OrificeStructureBase;

			OutletData.Holes = sourceStructure.NumberOfOpenings;
			OutletData.OC = sourceStructure.OrificeCoefficient;
			OutletData.InvertElevation = sourceStructure.InvertElevation;

			OutletData.Kdefault = 1;

			OutletData.CulvertLength = 0.0;
			OutletData.nclvt = 0.0;

			OutletData.Kb = 0.0;

			ComputeEquivalentKForSubmergedOrBackFlow();
		}

		private void ComputeEquivalentKForSubmergedOrBackFlow()
		{
			double K = 0.0;

			// Kdefault is set to 1 just before this call, so the result depends only on OC. A
			// coefficient of 0.6 gives K of about 2.78, while a value of 0.001 or less leaves K at
			// zero for both VheadE and VheadC.
			if (OutletData.Kdefault == 1 && OutletData.OC > 0.001)
			{
				// By equation k = (1.0 / (CC * CC))
				K = 1.0 / Math.Pow(OutletData.OC, 2.0);
			}

			OutletData.VheadE = K;
			OutletData.VheadC = K;
		}
    }
}
