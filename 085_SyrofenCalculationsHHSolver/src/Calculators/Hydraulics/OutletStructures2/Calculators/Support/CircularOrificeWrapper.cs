/*
 * Prepares a circular orifice so it can be solved with culvert fields. After the orifice base
 * setup, it derives area, top and datum from the diameter and fills the culvert-style parameters
 * with fixed values.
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
    public partial class CircularOrificeWrapper : OrificeWrapper
    {
        public CircularOrificeWrapper(IOutletStructure structure, IDataHeader header) : base(structure, header) { }

		protected override void InitializeOutletSpecific()
		{
			// The base call must run first because it sets InvertElevation and Holes, which the
			// steps below read.
			base.InitializeOutletSpecific();

			CircularOrificeStructure sourceStructure = SourceStructure as CircularOrificeStructure;

			OutletData.Diam = sourceStructure.Diameter;
			OutletData.OrificeOrientation = OrificeOrientationType.PerpendicularToWaterSurface;

			// Area is πD²/4, so a diameter of 0.5 gives about 0.196; Diam must already be set when
			// this line runs.
			OutletData.Area = Math.PI * Math.Pow(OutletData.Diam, 2.0) / 4.0;
			OutletData.orTop = OutletData.InvertElevation + OutletData.Diam;

			// Datum elevation for circular orifice outlet is to the center and not to the invert
			OutletData.DatumElevation = OutletData.InvertElevation + (0.5) * OutletData.Diam;

			OutletData.HWclvtEps = 0.001;
			OutletData.DefnXsecs = 3;
			OutletData.UsrDefSecs = 1;
			// Each opening counts as one barrel, with D, HT and W all equal to the diameter and
			// the downstream invert equal to the upstream one.
			OutletData.nBarrels = OutletData.Holes;
			OutletData.D = OutletData.Diam;
			OutletData.HT = OutletData.Diam;
			OutletData.W = OutletData.Diam;
			OutletData.dsIE = OutletData.InvertElevation;
			OutletData.Lplan = 0.002;
			OutletData.nclvt = 0.013;
			OutletData.Ke = 0.0;
			OutletData.Ko = 0.0;
			OutletData.Kr = OutletData.Ke;
			OutletData.cInlet = -99;
			OutletData.ClvtForm = 2;
			OutletData.ClvtK = 0.534;
			OutletData.ClvtM = 0.555;
			OutletData.ClvtC = 0.0196;
			OutletData.ClvtY = 0.89;
			OutletData.T1T2def = 1;
			OutletData.T1 = 2.0;
			OutletData.T2 = 2.1;
			OutletData.cf = -0.5;
			OutletData.CSlp = 0.0;

			RunUnsubmergedIntermediateCalcs();
		}

		private void RunUnsubmergedIntermediateCalcs()
		{
		}

    }
}
