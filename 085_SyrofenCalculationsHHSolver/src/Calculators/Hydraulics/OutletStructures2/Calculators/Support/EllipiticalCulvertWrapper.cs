/*
 * Adds an elliptical culvert's rise and span, as HT and W, to the outlet data after the shared
 * culvert setup in CulvertWrapper.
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
    public partial class EllipiticalCulvertWrapper : CulvertWrapper
    {
        public EllipiticalCulvertWrapper(IOutletStructure structure, IDataHeader header) : base(structure, header) { }

		protected override void InitializeOutletSpecific()
		{
			base.InitializeOutletSpecific();

			// SourceStructure must be an EllipseCulvertStructure; otherwise the as cast gives null
			// and the next line throws.
			EllipseCulvertStructure sourceStructure = SourceStructure as EllipseCulvertStructure;
			OutletData.HT = sourceStructure.Rise;
			OutletData.W = sourceStructure.Span;
		}
    }
}
