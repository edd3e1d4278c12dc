/*
 * Copies an arch culvert's geometry onto the shared outlet data once the common culvert setup in
 * CulvertWrapper has run, through an override of InitializeOutletSpecific.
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
    public partial class ArchCulvertWraper : CulvertWrapper
    {
        public ArchCulvertWraper(IOutletStructure structure, IDataHeader header) : base(structure, header) { }

		protected override void InitializeOutletSpecific()
		{
			// The base call comes first, so the shared culvert fields are set before the
			// arch-specific ones below.
			base.InitializeOutletSpecific();

			ArchCulvertStructure sourceStructure = SourceStructure as ArchCulvertStructure;
			// Rise goes to HT and Span to W, the same fields that the box and elliptical culverts
			// fill from their own dimensions.
			OutletData.HT = sourceStructure.Rise;
			OutletData.W = sourceStructure.Span;
			OutletData.IsPipeArch = sourceStructure.IsPipeArch;
			OutletData.FullArea = sourceStructure.FullArea;
			OutletData.BottomDistance = sourceStructure.BottomDistance;
			OutletData.BottomRadius = sourceStructure.BottomRadius;
			OutletData.CornerRadius = sourceStructure.CornerRadius;
			OutletData.TopRadius = sourceStructure.TopRadius;
		}
    }
}
