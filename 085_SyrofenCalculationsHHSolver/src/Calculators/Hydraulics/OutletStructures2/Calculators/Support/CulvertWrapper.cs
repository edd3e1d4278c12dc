/*
 * Maps the settings shared by every culvert shape from a CulvertStructureBase onto the outlet
 * data. It then asks the shape-specific subclass for the full-flow area, the wetted perimeter and
 * the critical depth parameters. The shown subclasses override InitializeOutletSpecific, call this
 * version first and then add their own dimensions.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
	[ExcludeFromCodeCoverage]
    public abstract class CulvertWrapper : OutletStructureWrapper
    {
        public CulvertWrapper(IOutletStructure structure, IDataHeader header) : base(structure, header) { }

		protected override void InitializeOutletSpecific()
		{
			OutletData.ClvtType = 0;

			CulvertStructureBase sourceStructure = SourceStructure as CulvertStructureBase;

			OutletData.T1T2def = sourceStructure.SpecifyTransition ? 1 : 0;

			// Boolean options become flags of 1 or 0. DefnXsecs is copied only when the flag is 1;
			// otherwise it keeps whatever value it already holds.
			OutletData.UsrDefSecs = sourceStructure.SpecifyNumberBackwaterSections ? 1 : 0;

			if (OutletData.UsrDefSecs == 1)
			{
				OutletData.DefnXsecs = sourceStructure.NumberOfCrossSections;
			}

			// cInlet is -1 when only inlet control applies, and 0 otherwise.
			OutletData.cInlet = sourceStructure.InletControlOnly ? -1 : 0;
			OutletData.nBarrels = sourceStructure.NumberOfBarrels;

			OutletData.InvertElevation = sourceStructure.UpstreamInvert;
			OutletData.dsIE = sourceStructure.DownstreamInvert;
			OutletData.Lplan = sourceStructure.Length;

			OutletData.nclvt = sourceStructure.ManningsN;

			OutletData.Ke = sourceStructure.Ke;
			OutletData.Kr = sourceStructure.Kr;

			OutletData.ClvtForm = sourceStructure.EquationForm;
			OutletData.ClvtFormUD = OutletData.ClvtForm;

			OutletData.ClvtK = sourceStructure.K;
			OutletData.ClvtM = sourceStructure.M;
			OutletData.ClvtC = sourceStructure.C;
			OutletData.ClvtY = sourceStructure.Y;

			// The equation coefficients are stored twice, and the ud copies start with the same
			// values as the working ones.
			OutletData.ClvtKud = OutletData.ClvtK;
			OutletData.ClvtMud = OutletData.ClvtM;
			OutletData.ClvtCud = OutletData.ClvtC;
			OutletData.ClvtYud = OutletData.ClvtY;

			OutletData.T1 = sourceStructure.T1;
			OutletData.T2 = sourceStructure.T2;

			OutletData.cf = sourceStructure.SlopeCorrection;
			OutletData.HWclvtEps = sourceStructure.ConvergenceTolerance;

            double areaFull, wpFull;
            // The subclass fills these out parameters, which are then stored as Afull and Pfull.
            GetFullParameters(out areaFull, out wpFull);

            OutletData.Afull = areaFull;
            OutletData.Pfull = wpFull;

            CalculateCriticalDepthParameters();
		}

        protected abstract void GetFullParameters(out double areaFull, out double wpFull);

        protected abstract void CalculateCriticalDepthParameters();

    }
}
