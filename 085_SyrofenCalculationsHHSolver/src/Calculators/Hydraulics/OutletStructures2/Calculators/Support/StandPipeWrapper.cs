/*
 * Prepares stand-pipe riser data by setting the diameter before the riser base step, so the base
 * can derive the circular full-flow area and perimeter. It then defaults or clamps the transition
 * band against a computed orifice-to-weir depth and raises warnings when the band misses that
 * depth.
 */
using System;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
	/// <summary>
	/// A wrapper for a StandPipe structure containing a parameters that are a part of underlying C++ engine.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class StandPipeWrapper : RiserWrapper
	{
		override protected void InitializeOutletSpecific()
		{
			StandPipeRiserStructure structure = this.SourceStructure as StandPipeRiserStructure;

			OutletData.Diam = structure.Diameter;

			base.InitializeOutletSpecific();
			ComputeTransitionData();
		}

		protected override void ComputeFullFlowData(out double fullArea, out double fullWP)
		{
			// For D = 2 the perimeter is about 6.283 and the area about 3.142, giving Rfull = D/4
			// = 0.5.
			fullWP = OutletData.Diam * Math.PI;
			fullArea = Math.PI * OutletData.Diam * OutletData.Diam / 4.0;
		}

		private void ComputeTransitionData()
		{
			// yoc is OC·Area·√64.348/(WC·Lw); with OC 0.6, Area 3.142, WC 3 and Lw 6.283 it is
			// about 0.80.
			double yoc = Math.Sqrt(Math.Pow(OutletData.OC, 2) * Math.Pow(OutletData.Area, 2) * 2 * 32.174 /
								   (Math.Pow(OutletData.WC, 2) * Math.Pow(OutletData.Lw, 2)));

			// An unset elevation centres the band on invert + yoc, so invert 100, yoc 0.8 and
			// height 0.4 give 100.6.
			if(Math.Abs(OutletData.TransitionElevation) <= 0.001 && OutletData.TransitionHeight > 0)
			{
				OutletData.TransitionElevation = OutletData.InvertElevation + yoc - OutletData.TransitionHeight / 2.0;
			}

			// Without a positive height there is no band, so no clamping or warnings follow.
			if(OutletData.TransitionHeight <= 0)
			{
				OutletData.TransitionElevation = 0;
				return;
			}

			if(OutletData.TransitionElevation < OutletData.InvertElevation)
			{
				OutletData.TransitionElevation = OutletData.InvertElevation;
			}

			if(OutletData.TransitionElevation > yoc + OutletData.InvertElevation)
			{
				this.AddWarningMessage(WarningMessageKeys.OutletStructuresTransitionErrorUpper);
			}

			if(OutletData.TransitionElevation + OutletData.TransitionHeight < yoc + OutletData.InvertElevation)
			{
				this.AddWarningMessage(WarningMessageKeys.OutletStructuresTransitionErrorLower);
			}
		}

		private void AddWarningMessage(WarningMessageKeys messageKey)
		{
			IDataHeader transitionRegion = OutletData.FormCurrent.Clone();
			((DataHeader)transitionRegion).SetFormType(DataType.OutletTransitionVar);
			Engine.Current.AddWarningMessage(messageKey, transitionRegion.Clone());
		}

		public StandPipeWrapper(IOutletStructure structure, IDataHeader header) :
			base(structure, header)
		{
		}
	}
}
