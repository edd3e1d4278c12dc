/*
 * Fills the shared OutletData of riser-type outlets from a RiserStructureBase source, copying
 * flags, coefficients, invert and transition values, and then deriving the full-flow properties.
 * Each subclass supplies the full area and wetted perimeter through ComputeFullFlowData. Any
 * fields that method reads must therefore be set before this base step runs.
 */
using System;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
	/// <summary>
	/// Provides a collection of parameters regarding the Riser structure data of an outlet structure
	/// </summary>
	[ExcludeFromCodeCoverage]
	public abstract class RiserWrapper : OutletStructureWrapper
	{
		override protected void InitializeOutletSpecific() 
		{
			RiserStructureBase structure = this.SourceStructure as RiserStructureBase;

			this.OutletData.RiserUseOrificeDepthToCrest = structure.UseOrificeDepthToCrest;
			this.OutletData.RiserUseSubmergedWeirEquation = structure.UseSubmergenceWeirEquation;
			this.OutletData.RiserEntraceVelocityLossCoefficient = structure.EntranceVelocityLossCoefficient;
			this.OutletData.InvertElevation = structure.InvertElevation;

			this.OutletData.WC = structure.WeirCoefficient;
			this.OutletData.OC = structure.OrificeCoefficient;

			this.OutletData.TransitionElevation = structure.TransitionElevation;
			this.OutletData.T2 = structure.TransitionHeight;

			this.OutletData.VheadC = structure.KReverse;
			this.OutletData.VheadE = 0.0D;

			this.OutletData.Kb = 0.0D;
			this.OutletData.CulvertLength = 0.0D;
			
			double fullArea, fullWP;
			// Rfull is area divided by perimeter, and a zero perimeter yields infinity or NaN
			// rather than an exception.
			ComputeFullFlowData(out fullArea, out fullWP);
			this.OutletData.FullArea = fullArea;
			this.OutletData.Pfull = fullWP;
			this.OutletData.Rfull = fullArea / fullWP;

			this.OutletData.Kb = CulvertBarrelCoeff(ref OutletData.Rfull, ref OutletData.nclvt);
		}
 
		private double CulvertBarrelCoeff(ref double Rfull, ref double nclvt)
		{
			double k = 0.0d;
			k = 64.348d / Math.Pow(1.485919d, 2.0d);
			// Kb = k·n²/Rfull^(4/3) with k ≈ 29.14; for n = 0.013 and Rfull = 0.25, Kb ≈
			// 0.004925/0.1575 ≈ 0.031, and n = 0 gives 0.
			return (k * nclvt * nclvt) / (Math.Pow(Rfull, (4.0d / 3.0d)));
		}

		protected abstract void ComputeFullFlowData(out double fullArea, out double fullWP);

		public RiserWrapper(IOutletStructure structure, IDataHeader header):
			base(structure, header)
		{

		}
	}
}
