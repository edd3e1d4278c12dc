/*
 * Sets up and runs a standard-step water-surface profile through one culvert barrel, and builds
 * the inlet-control message text. Culvert inputs are copied into a two-section working record
 * (RENDATIA): Xsec1 sits at the downstream invert and Xsec2 at the upstream invert, and both use
 * the barrel rise as crown height. Helpers size the section count, find full or partial
 * submergence from tailwater, re-mesh the barrel and locate where the grade line meets the crown.
 * Each section solve runs a fixed chain: critical depth, geometry, conveyance, alpha, flow split,
 * velocities, velocity head, then energy grade. Convergence failures post fatal messages on
 * Engine.Current and return early.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures
{
	public partial class CompositeOutletStructureCalculator : HHCalculatorBase
	{
		/// <summary>
		/// Xsec2 is cloned from Xsec1 only after every shared channel property is set and before
		/// the inverts are assigned, so the two sections differ only in ie and TopChn. Moving the
		/// clone below the invert lines would give both sections the downstream invert.
		/// </summary>
		private void AssignCLVTinputToRENDATIA(ref int mChanType, ref HGLtype RENDATIA, ref CalcOutletType CLVT, ref double Ytilted)
		{
			RENDATIA.WSeps = CLVT.HWclvtEps;
			RENDATIA.DefnXsecs = CLVT.DefnXsecs;
			RENDATIA.UsrDefSecs = CLVT.UsrDefSecs;
			RENDATIA.Sfmethod = 0;
			RENDATIA.MaxLoops = 30;
			RENDATIA.Xsec1.OpenClose = 1;
			RENDATIA.oLossCoeff = 0;
			// Capacity is carried only when the upstream invert is higher than the downstream one;
			// a flat or adverse barrel gets a capacity of 0.
			if (CLVT.InvertElevation > CLVT.dsIE)
			{
				RENDATIA.Xsec1.Qcapacity = CLVT.Capacity;
			}
			else
			{
				RENDATIA.Xsec1.Qcapacity = 0;
			}
			RENDATIA.Xsec1.MaxCritQ = CLVT.CritQ;
			RENDATIA.Xsec1.QTotal = CLVT.Qg;
			RENDATIA.Xsec1.nSubChan = 1;
			RENDATIA.Xsec1.Chan[1].mChanType = mChanType;
			RENDATIA.Xsec1.Chan[1].Schn = CLVT.CSlp;
			RENDATIA.Xsec1.Chan[1].N = CLVT.nclvt;
			RENDATIA.Xsec1.Chan[1].Ke = CLVT.Ke;
			RENDATIA.Xsec1.Chan[1].Lss = 0;
			RENDATIA.Xsec1.Chan[1].Rss = 0;
			RENDATIA.Xsec1.Chan[1].HT = CLVT.HT;
			RENDATIA.Xsec1.Chan[1].BaseWidth = CLVT.W;
			RENDATIA.Xsec1.Chan[1].Diam = CLVT.D;
			RENDATIA.Xsec1.Chan[1].Afull = CLVT.FullArea;
			RENDATIA.Xsec1.Chan[1].BotDist = CLVT.BottomDistance;
			RENDATIA.Xsec1.Chan[1].BotRad = CLVT.BottomRadius;
			RENDATIA.Xsec1.Chan[1].CornRad = CLVT.CornerRadius;
			RENDATIA.Xsec1.Chan[1].TopRad = CLVT.TopRadius;
			RENDATIA.Xsec2 = RENDATIA.Xsec1.Clone();
			RENDATIA.Xsec1.Chan[1].ie = CLVT.dsIE;
			RENDATIA.Xsec2.Chan[1].ie = CLVT.InvertElevation;
			// Ytilted must be solved before the crown elevations below, which are each invert plus
			// this rise.
			this.SolveYtilted(ref Ytilted, RENDATIA.Xsec1);
			RENDATIA.Xsec2.Chan[1].TopChn = RENDATIA.Xsec2.Chan[1].ie + Ytilted;
			RENDATIA.Xsec1.Chan[1].TopChn = RENDATIA.Xsec1.Chan[1].ie + Ytilted;
		}

		/// <summary>
		/// Rise is the diameter for circular barrels and HT for rectangular, arch and ellipse; any
		/// other channel type leaves it at 0, so its crown equals its invert.
		/// </summary>
		private void SolveYtilted(ref double Ytilted, HGLxSection HGLxSec)
		{
			double ydiam = 0;
			switch (HGLxSec.Chan[1].mChanType)
			{
				case Constants.Glo_CHNcircular:
					ydiam = HGLxSec.Chan[1].Diam;
					break;
				case Constants.Glo_CHNrectangular:
					ydiam = HGLxSec.Chan[1].HT;
					break;
				case Constants.Glo_CHNarch:
					ydiam = HGLxSec.Chan[1].HT;
					break;
				case Constants.Glo_CHNellipse:
					ydiam = HGLxSec.Chan[1].HT;
					break;
			}
			Ytilted = ydiam;
		}

		/// <summary>
		/// Caps the section count at 5000 or the rounded barrel length plus one, then lowers it to
		/// Lbarrel/(10*WSeps) rounded plus one if smaller. Example: Lbarrel 120, WSeps 1 gives 121,
		/// then 120/10 = 12, so 13; with WSeps 0.01 the ratio is 1200 and 121 stays.
		/// Convert.ToInt32 rounds halves to even.
		/// </summary>
		private void SetMaxSections(ref int MaxSections, ref double WSeps, ref double Lbarrel)
		{
			int calcMaxSect = 0;
			double WSepsX10 = 0;
			if (Convert.ToInt32(Lbarrel) > 5000)
			{
				MaxSections = 5000;
			}
			else
			{
				MaxSections = Convert.ToInt32(Convert.ToInt32(Lbarrel) + 1);
			}
			WSepsX10 = WSeps * 10.0;
			// The ratio step is skipped when the length or tolerance is zero or negative, which
			// also avoids dividing by zero.
			if (Lbarrel > 0 && WSeps > 0)
			{
				calcMaxSect = Convert.ToInt32(Lbarrel / WSepsX10);
				if (calcMaxSect < Convert.ToInt32(MaxSections))
				{
					MaxSections = Convert.ToInt32(calcMaxSect + 1);
				}
			}
		}

		/// <summary>
		/// Default count is one section per 10 units of plan length plus one, capped at 101 above
		/// 1000 and raised to at least 6. Example: Lplan 45 gives 4.5, which Convert.ToInt32 rounds
		/// to 4, plus 1 is 5, then raised to 6; Lplan 300 gives 31.
		/// </summary>
		private void SetNumberXsections(ref HGLtype RENDATIA, ref CalcOutletType CLVT)
		{
			//Set default and user defined xsections
			if (CLVT.Lplan > 1000.0)
			{
				RENDATIA.DefaultXsections = 101;
			}
			else
			{
				RENDATIA.DefaultXsections = Convert.ToInt32(CLVT.Lplan / 10.0) + 1;
				if (RENDATIA.DefaultXsections < 6)
				{
					RENDATIA.DefaultXsections = 6;
				}
			}
			// A user-defined count replaces both the working count and the default, so later code
			// that reads DefaultXsections sees the user value.
			if (RENDATIA.UsrDefSecs == 1)
			{
				RENDATIA.nXsections = RENDATIA.DefnXsecs;
				RENDATIA.DefaultXsections = RENDATIA.nXsections;
			}
			else
			{
				RENDATIA.nXsections = RENDATIA.DefaultXsections;
			}
		}

		/// <summary>
		/// Marks the whole barrel full in two cases: tailwater at or above both crowns, or
		/// tailwater at or above the downstream crown while inflow reaches Xsec2's maximum critical
		/// flow.
		/// </summary>
		private void CheckForCompleteSubmergence(ref HGLtype RENDATIA, ref double TWelev, ref double usIE, ref double dsIE, ref double Lbarrel, ref double Ytilted, ref double Qin)
		{
			double wselev = 0;
			RENDATIA.InitializeRENDATIA();
			if (TWelev >= usIE + Ytilted && TWelev >= dsIE + Ytilted)
			{
				//Both barrel ends submerged
				RENDATIA.Lfull = Lbarrel;
			}
			// Xsec2 has to be filled before this call; InitializeRENDATIA is assumed not to clear
			// MaxCritQ.
			if (TWelev >= dsIE + Ytilted && Qin >= RENDATIA.Xsec2.MaxCritQ)
			{
				//Free surface critical depth condition > entire barrel length is full
				RENDATIA.Lfull = Lbarrel;
			}
			// For a full barrel the full-flow elevation is the higher of tailwater and the
			// downstream crown. Example: dsIE 100, rise 3, tailwater 102.5 gives 103; tailwater
			// 104 gives 104.
			if (RENDATIA.Lfull > 0)
			{
				wselev = dsIE + Ytilted;
				if (TWelev >= wselev)
				{
					RENDATIA.Efull = TWelev;
				}
				else
				{
					RENDATIA.Efull = wselev;
				}
			}
		}

		/// <summary>
		/// Used when critical depth at the upstream invert controls: it computes critical depth for
		/// the gross flow at full geometry, sets CritControl to -1, clears the full length and sets
		/// both water surfaces to invert plus critical depth.
		/// </summary>
		private void CulvertCritDepthControl(int mChanType, ref double Lfull, ref double VHavg, ref double WScrit, ref double WSelev, ref CalcOutletType CLVT, ref int CritControl)
		{
			double critdepth = 0;
			double CritA = 0;
			double CritV = 0;
			int critNoCon = 0;
			//Force Critical Computation
			CritControl = -1;

			//Solve critical depth at 100% depth
			
			critNoCon = 0;
			this.CalcCritDepth(mChanType, ref CritV, ref CritA, ref critdepth, ref CLVT.Qg, ref CLVT.D, ref CLVT.W, ref critNoCon, CLVT.FullArea, CLVT.BottomDistance, CLVT.BottomRadius, CLVT.CornerRadius, CLVT.TopRadius);
			// On non-convergence the output references keep their incoming values apart from
			// CritControl, and the caller must check Engine.Current.DataOK.
			if (critNoCon != 0)
			{
				Engine.Current.DataOK = (int)Engine.OkStatus.ProblemOk;
				Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.CompOutlet_CritControl_FatalError_0004_DidNotConverge, Engine.Current.CurrentHeader.Clone());
				return;
			}
			Lfull = 0;
			VHavg = Math.Pow(CritA, 2) / 64.348;
			WScrit = CLVT.InvertElevation + critdepth;
			WSelev = WScrit;
		}

		/// <summary>
		/// Re-meshes the rest of the barrel from the current upstream station to Lplan, using no
		/// more than LargestMax sections. Example: Lremain 12 with MinStepLength 1 gives 13
		/// sections, 12 steps of 1 each; Lremain 12.4 gives 14 sections, 13 steps of about 0.954.
		/// The step count is rounded up so that a step never exceeds MinStepLength.
		/// </summary>
		private void DecreaseStepForIntersect(ref int xSec, ref double[] xElev, ref double Ustation, ref double MinStepLength, ref int LargestMax, ref double Lplan, ref double ClvtIE, ref HGLtype RENDATIA)
		{
			int I = 0;
			double uelev = 0;
			double Lremain = 0;
			double DtrialNdx = 0;
			Ustation = RENDATIA.Xsec1.Chan[1].Station;
			Lremain = Lplan - RENDATIA.Xsec1.Chan[1].Station;
			DtrialNdx = Math.Ceiling(Lremain / MinStepLength) + 1.0;
			if (DtrialNdx > Convert.ToDouble(LargestMax))
			{
				DtrialNdx = Convert.ToDouble(LargestMax);
			}
			RENDATIA.nXsections = (int)DtrialNdx;
			RENDATIA.StepLength = Lremain / Convert.ToDouble(Math.Max(RENDATIA.nXsections - 1, 1));
			// The previous upstream elevation is read from the old array before xElev is
			// reallocated below, so it survives the resize.
			uelev = xElev[(xSec - 1)];
			// The array is 1-based and sized nXsections + 4, leaving spare slots past the last
			// section.
			xElev = new double[RENDATIA.nXsections + 3 + 1];
			xElev[1] = uelev;
			xElev[RENDATIA.nXsections] = ClvtIE;
			// Interior sections are interpolated linearly between the saved elevation and ClvtIE.
			// Example: 5 sections, 100 to 102, gives 100.5, 101 and 101.5 at indices 2 to 4.
			for (I = 2; I <= RENDATIA.nXsections - 1; I++)
			{
				xElev[I] = xElev[1] + (Convert.ToDouble(I - 1) / Convert.ToDouble(RENDATIA.nXsections - 1)) * (ClvtIE - xElev[1]);
			}
			// The counter restarts at the first section of the new mesh.
			xSec = 1;
			RENDATIA.xSecN = xSec;
			RENDATIA.Xsec1.Chan[1].Lsub = RENDATIA.StepLength;
			// Xsec2 is re-cloned so that the next step starts from a pair of sections that both
			// carry the new step length.
			RENDATIA.Xsec2 = RENDATIA.Xsec1.Clone();
		}

		/// <summary>
		/// Finds how much of the barrel runs under pressure from tailwater. PressureFlow -1 means
		/// the whole barrel is treated as pressure flow, and Lunsubmrg is then 0 with the
		/// unsubmerged invert at the upstream invert. When tailwater is below the downstream crown,
		/// the whole plan length is unsubmerged from the downstream invert.
		/// </summary>
		private void SetCLVToutfallElev(ref HGLxSection HGLxSec, ref double Lplan, ref double Lunsubmrg, ref double IEunsubmrg, ref double ClvtIE, ref double ClvtdsIE, ref double CulvertSlope, ref double TWelev, ref double Ytilted, ref double Qg, ref double nclvt, ref double Rfull, ref double Afull, ref int PressureFlow)
		{
			double Lsubmrg = 0;
			double Sf = 0;
			double hu = 0;
			double twleneu = 0;
			double twleneuD = 0;
			double zz = 0;
			PressureFlow = 0;
			Lunsubmrg = 0;
			HGLxSec.WSelev = TWelev;
			// Below this test the grade-line start in HGLxSec.WSelev stays at tailwater.
			if (TWelev >= ClvtdsIE + Ytilted)
			{
				//Culvert is at least partially pressure flow
				if (CulvertSlope == 0)
				{
					//Slope = 0
					Lunsubmrg = 0;
					IEunsubmrg = ClvtIE;
					PressureFlow = -1;
				}
				else
				{
					zz = ClvtIE + Ytilted;
					hu = ClvtdsIE + Ytilted;
					twleneu = zz - TWelev;
					twleneuD = hu - TWelev;
					if (twleneu <= 0 && twleneuD <= 0)
					{
						//Both ends submerged
						Lunsubmrg = 0;
						IEunsubmrg = ClvtIE;
						PressureFlow = -1;
					}
					else
					{
						// The full-barrel friction slope decides the split: if it is at least the
						// barrel slope, the hydraulic grade line cannot drop below the crown
						// within the barrel, so the barrel is taken as full.
						Sf = SolveFrictionSlope(Qg, nclvt, Rfull, Afull);
						if (Sf >= CulvertSlope)
						{
							//Friction slope not less than culvert slope
							Lunsubmrg = 0;
							IEunsubmrg = ClvtIE;
							PressureFlow = -1;
						}
						else
						{
							// Submerged length is the tailwater rise above the downstream crown
							// divided by barrel slope minus friction slope. Example: crown 103,
							// tailwater 104, slope 0.02, Sf 0.01 gives 1/0.01 = 100. With Lplan
							// 150 this leaves 50 unsubmerged, and the break invert is 100 +
							// 100*0.02 = 102 with the section's WSelev at 105.
							Lsubmrg = Math.Abs(twleneuD) / (CulvertSlope - Sf);
							Lunsubmrg = Lplan - Lsubmrg;
							IEunsubmrg = ClvtdsIE + Lsubmrg * CulvertSlope;
							HGLxSec.WSelev = IEunsubmrg + Ytilted;
							if (Lsubmrg >= Lplan)
							{
								Lunsubmrg = 0;
								IEunsubmrg = ClvtIE;
								PressureFlow = -1;
							}
						}
					}
				}
			}
			else
			{
				Lunsubmrg = Lplan;
				IEunsubmrg = ClvtdsIE;
			}
			if (Lunsubmrg > Lplan)
			{
				Lunsubmrg = Lplan;
			}
		}

		/// <summary>
		/// Friction slope is (Q/K)^2, with K from CalcConveyance using full area and radius. Zero
		/// flow returns 0 without computing conveyance.
		/// </summary>
		private double SolveFrictionSlope(double Qg, double nclvt, double Rfull, double Afull)
		{
			double k = 0;
			if (Qg == 0)
			{
				return 0;
			}
			k = CalcConveyance(nclvt, Afull, Rfull);
			return Math.Pow((Qg / k), 2);
		}

		/// <summary>
		/// Sets the invert and puts the crown one rise above it, matching the relation used in
		/// AssignCLVTinputToRENDATIA.
		/// </summary>
		private void SetCLVTsectionElev(double IEelev, double Ytilted, HGLxSection HGLxSec)
		{
			HGLxSec.Chan[1].ie = IEelev;
			HGLxSec.Chan[1].TopChn = IEelev + Ytilted;
		}

		/// <summary>
		/// The first call solves the starting section from scratch, and marks InitialRENDATIA as -1 when
		/// done. Later calls move the upstream section down to become the new downstream section
		/// and keep its station (InitType 1).
		/// </summary>
		private void StandardStepInitialize(ref HGLtype RENDATIA)
		{
			RENDATIA.InitializeRENDATIA();
			if (RENDATIA.InitialRENDATIA == 0)
			{
				// Type 0 also zeroes stations, which only suits the very first solve.
				this.InitializeCrossSection(ref RENDATIA.Xsec1, 0);
				this.InitializeCrossSection(ref RENDATIA.Xsec2, 0);

				//Solve water surface
				this.SolveStandardStepVariables(ref RENDATIA.Xsec1.WSelev, ref RENDATIA.Xsec1, ref RENDATIA.GloCritD, ref RENDATIA.CritDerror);
				// WSelev0 keeps the downstream water surface of the current step;
				// SolveHGLtopIntersection uses it as one end of the water-surface segment.
				RENDATIA.WSelev0 = RENDATIA.Xsec1.WSelev;
				RENDATIA.InitialRENDATIA = -1;
			}
			else
			{
				RENDATIA.WSelev0 = RENDATIA.Xsec1.WSelev;
				// Cloning keeps Xsec1 separate, so the reset of Xsec2 below does not change it.
				RENDATIA.Xsec1 = RENDATIA.Xsec2.Clone();
				this.InitializeCrossSection(ref RENDATIA.Xsec2, 1);
			}
		}

		/// <summary>
		/// Only channel 1 is cleared, even if nSubChan is larger. Inputs such as ie, TopChn, N,
		/// QTotal, WSelev and CritD are kept, and InitType 1 also keeps Station.
		/// </summary>
		private void InitializeCrossSection(ref HGLxSection HGLxSec, int InitType)
		{
			int I = 0;
			int J = 0;

			//Zero channel values
			J = 1;
			for (I = 1; I <= J; I++)
			{
				if (InitType == 0)
				{
					HGLxSec.Chan[I].Station = 0;
				}
				HGLxSec.Chan[I].Schn = 0;
				HGLxSec.Chan[I].Depth = 0;
				HGLxSec.Chan[I].Radius = 0;
				HGLxSec.Chan[I].AreaFull = 0;
				HGLxSec.Chan[I].TopWidth = 0;
				HGLxSec.Chan[I].Wp = 0;
				HGLxSec.Chan[I].HD = 0;
				HGLxSec.Chan[I].R = 0;
				HGLxSec.Chan[I].Ksub = 0;
				HGLxSec.Chan[I].Qsub = 0;
				HGLxSec.Chan[I].ASub = 0;
				HGLxSec.Chan[I].Vsub = 0;
			}
			HGLxSec.WScrit = 0;
			HGLxSec.EGelev = 0;
			HGLxSec.Atotal = 0;
			HGLxSec.kTotal = 0;
			HGLxSec.VHavg = 0;
			HGLxSec.Sf = 0;
			HGLxSec.ALPHA = 0;
			HGLxSec.SecHjump = 0;
		}

		private void SolveStandardStepVariables(ref double WSelev, ref HGLxSection HGLxSec, ref double GloCritD, ref int CritDerror)
		{
			double xcritsgn = 0;
			double YcritX = 0;
			HGLxSec.SecHjump = 0;
			// A stored global critical depth, or an earlier critical-depth error, is reused
			// instead of recomputed, and the error flag is copied onto the section.
			if (GloCritD > 0 || CritDerror == 1)
			{
				HGLxSec.CritD = GloCritD;
				HGLxSec.NoConverge = CritDerror;
			}
			else
			{
				// Above the section's maximum critical flow, critical depth is taken as the full
				// rise and the trial water surface is forced to the crown.
				if (HGLxSec.QTotal > HGLxSec.MaxCritQ)
				{
					HGLxSec.CritD = HGLxSec.Chan[1].TopChn - HGLxSec.Chan[1].ie;
					WSelev = HGLxSec.Chan[1].TopChn;
				}
				else
				{
					HGLxSec.NoConverge = 0;
					this.CalcCritDepth(HGLxSec.Chan[1].mChanType, ref xcritsgn, ref YcritX, ref HGLxSec.CritD, ref HGLxSec.QTotal, ref HGLxSec.Chan[1].Diam, ref HGLxSec.Chan[1].BaseWidth, ref HGLxSec.NoConverge, HGLxSec.Chan[1].Afull, HGLxSec.Chan[1].BotDist, HGLxSec.Chan[1].BotRad, HGLxSec.Chan[1].CornRad, HGLxSec.Chan[1].TopRad);
				}
			}
			HGLxSec.WScrit = HGLxSec.Chan[1].ie + HGLxSec.CritD;
			// Trial elevations below critical are raised to it. Example: ie 100 and CritD 1.2 give
			// WScrit 101.2, so a trial of 100.9 becomes 101.2.
			if (WSelev < HGLxSec.WScrit)
			{
				WSelev = HGLxSec.WScrit;
			}
			if (HGLxSec.NoConverge == 1)
			{
				Engine.Current.DataOK = (int)Engine.OkStatus.ProblemOk;
				Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.CompOutlet_SolveStandardStepVariables_FatalError_0005, Engine.Current.CurrentHeader.Clone());
				return;
			}
			// The order matters because each step reads the last one's results: area and wetted
			// perimeter feed conveyance, conveyance feeds alpha and the flow split, the split
			// feeds velocities and velocity head, and alpha with velocity head give the energy
			// grade.
			this.GetFlowGeometry(ref WSelev, ref HGLxSec);
			this.SolveConveyance(ref HGLxSec);
			this.SolveAlpha(ref HGLxSec);
			this.SolveWeightedFlow(ref HGLxSec);
			this.SolveWeightedVelocity(ref HGLxSec);
			this.SolveFlowWeightedVelocityHead(ref HGLxSec);
			this.SolveEnergyGradeLineElev(ref WSelev, ref HGLxSec);
		}

		private void GetFlowGeometry(ref double WSelev, ref HGLxSection HGLxSec)
		{
			double usedepth = 0;
			double usebase = 0;
			double useArea = 0;
			HGLxSec.Atotal = 0;
			for (int i = 1; i <= HGLxSec.nSubChan; i++)
			{
				// Depth is measured from each subchannel's invert and floored at 0, so a water
				// surface below the invert yields zero-depth geometry.
				HGLxSec.Chan[i].Depth = WSelev - HGLxSec.Chan[i].ie;
				if (HGLxSec.Chan[i].Depth < 0)
				{
					HGLxSec.Chan[i].Depth = 0;
				}
				switch (HGLxSec.Chan[i].mChanType)
				{
					case Constants.Glo_CHNarch:
						// Arch and ellipse dimensions are read from channel 1 whatever the
						// subchannel index.
						usedepth = HGLxSec.Chan[1].HT;
						usebase = HGLxSec.Chan[1].BaseWidth;
						useArea = HGLxSec.Chan[1].Afull;
                        this.CHANgetGeometryArch(HGLxSec.Chan[i].Depth, usedepth, usebase, useArea, HGLxSec.Chan[1].BotDist, HGLxSec.Chan[1].BotRad, HGLxSec.Chan[1].CornRad, HGLxSec.Chan[1].TopRad,
                            ref HGLxSec.Chan[i].ASub, ref HGLxSec.Chan[i].TopWidth, ref HGLxSec.Chan[i].Wp, ref HGLxSec.Chan[i].HD);
						break;
					case Constants.Glo_CHNellipse:
						usedepth = HGLxSec.Chan[1].HT;
						usebase = HGLxSec.Chan[1].BaseWidth;
                        this.CHANgetGeometryEllipse(HGLxSec.Chan[i].Depth, usedepth, usebase, ref HGLxSec.Chan[i].ASub, ref HGLxSec.Chan[i].TopWidth,
                            ref HGLxSec.Chan[i].Wp, ref HGLxSec.Chan[i].HD);
						break;
					case Constants.Glo_CHNcircular:
                        this.CHANgetGeometryCIR(HGLxSec.Chan[i].Depth, HGLxSec.Chan[i].Diam, ref HGLxSec.Chan[i].ASub, ref HGLxSec.Chan[i].TopWidth, ref HGLxSec.Chan[i].Wp,
                            ref HGLxSec.Chan[i].HD, ref HGLxSec.Chan[i].AreaFull, ref HGLxSec.Chan[i].Radius);
						break;
					case Constants.Glo_CHNrectangular:
					case Constants.Glo_CHNtrapezoidal:
                        this.CHANgetGeometryTRAPZ(HGLxSec.Chan[i].Depth, HGLxSec.Chan[i].Rss, HGLxSec.Chan[i].Lss, HGLxSec.Chan[i].BaseWidth, ref HGLxSec.Chan[i].ASub,
                            ref HGLxSec.Chan[i].TopWidth, ref HGLxSec.Chan[i].Wp, ref HGLxSec.Chan[i].HD);
						break;
				}
				HGLxSec.Atotal = HGLxSec.Atotal + HGLxSec.Chan[i].ASub;
			}
		}

		/// <summary>
		/// Picks a headwater label from where HWelev falls against Et1 and Et2 offset by the
		/// invert. Example: invert 100, Et1 2, Et2 3: HWelev 101.5 gives the equation label, 102.5
		/// gives Transition and 103 gives Submerged. Nothing changes when NoConverge is 1.
		/// </summary>
		private void InletControlMesg(ref string IDsx, ref CalcOutletType Qp, ref double HWelev, double HWdepth)
		{
			string et1x = string.Empty;
			string et2x = string.Empty;
			string hwExx = string.Empty;
			string HWexx = string.Empty;
			string DUMexx = string.Empty;
			//Create inlet control message
			if (Qp.NoConverge != 1)
			{
				switch (IDsx)
				{
					case "FRMCULVERTARCH":
					case "FRMCULVERTELLIPSE":
					case "FRMOTCLVBX":
					case "FRMCULVERTBOX":
						switch (Qp.ClvtForm)
						{
							case 1:
								HWexx = HWdepth.ToString();
								hwExx = HWexx;
								DUMexx = Qp.CritD.ToString();
								// Padding to 40 spaces before the 11-character Substring gives a
								// fixed-width field and keeps the cut in range for short numbers.
								et1x = "dc=" + DUMexx + new string(' ', 40);
								DUMexx = Qp.CritArea.ToString();
								et2x = "Ac=" + DUMexx + new string(' ', 40);
								if (HWelev <= Qp.Et1 + Qp.InvertElevation)
								{
									Qp.Mesg = "Equ.1: HW =" + hwExx;
								}
								if (HWelev <= Qp.Et1 + Qp.InvertElevation)
								{
									Qp.Mesg = Qp.Mesg + " " + et1x.Substring(0, 11);
									Qp.Mesg = Qp.Mesg + " " + et2x.Substring(0, 11);
                                    Qp.Mesg = Qp.Mesg.TrimX();
								}
								if (HWelev >= Qp.Et2 + Qp.InvertElevation)
								{
									Qp.Mesg = "Submerged:  HW =" + hwExx;
								}
								if (Qp.Et1 + Qp.InvertElevation < HWelev && HWelev < Qp.Et2 + Qp.InvertElevation)
								{
									Qp.Mesg = "Transition: HW =" + hwExx;
								}
								break;
							case 2:
								HWexx = HWdepth.ToString();
								hwExx = HWexx;
								if (HWelev <= Qp.Et1 + Qp.InvertElevation)
								{
									Qp.Mesg = "Equ.2:      HW =" + hwExx;
								}
								if (HWelev >= Qp.Et2 + Qp.InvertElevation)
								{
									Qp.Mesg = "Submerged:  HW =" + hwExx;
								}
								if (Qp.Et1 + Qp.InvertElevation < HWelev && HWelev < Qp.Et2 + Qp.InvertElevation)
								{
									Qp.Mesg = "Transition: HW =" + hwExx;
								}
								break;
						}
						break;
						
					case "FRMOTCLVCR":
					case "FRMCULVERTCIR":
						switch (Qp.ClvtForm)
						{
							case 1:
								HWexx = HWdepth.ToString();
								hwExx = HWexx;
								DUMexx = Qp.CritD.ToString();
								et1x = "dc=" + DUMexx + new string(' ', 40);
								DUMexx = Qp.CritArea.ToString();
								et2x = "Ac=" + DUMexx + new string(' ', 40);
								if (HWelev <= Qp.Et1 + Qp.InvertElevation)
								{
									Qp.Mesg = "Equ.1: HW =" + hwExx + new string(' ', 40);
								}
								if (HWelev <= Qp.Et1 + Qp.InvertElevation)
								{
									// The padded message is overwritten at fixed offsets 19 and 29
									// so the dc and Ac fields land in set columns before trimming.
									Qp.Mesg = Qp.Mesg.Remove(19, 11).Insert(19, et1x.Substring(0, 11));
									Qp.Mesg = Qp.Mesg.Remove(29, 11).Insert(29, et2x.Substring(0, 11));
                                    Qp.Mesg = Qp.Mesg.TrimX();
                                }
								if (HWelev >= Qp.Et2 + Qp.InvertElevation)
								{
									Qp.Mesg = "Submerged:  HW =" + hwExx;
								}
								if (Qp.Et1 + Qp.InvertElevation < HWelev && HWelev < Qp.Et2 + Qp.InvertElevation)
								{
									Qp.Mesg = "Transition: HW =" + hwExx;
								}
								break;
							case 2:
								HWexx = HWdepth.ToString();
								hwExx = HWexx;
								if (HWelev <= Qp.Et1 + Qp.InvertElevation)
								{
									Qp.Mesg = "Equ.2:      HW =" + hwExx;
								}
								if (HWelev >= Qp.Et2 + Qp.InvertElevation)
								{
									Qp.Mesg = "Submerged:  HW =" + hwExx;
								}
								if (Qp.Et1 + Qp.InvertElevation < HWelev && HWelev < Qp.Et2 + Qp.InvertElevation)
								{
									Qp.Mesg = "Transition: HW =" + hwExx;
								}
								break;
						}
						break;

					default:
						Qp.Mesg = Qp.Mesg + HWexx;
						break;
				}
				// The prefix is added after trimming, so every branch that reaches here gets the
				// same lead text.
				Qp.Mesg = "INLET CONTROL...  " + Qp.Mesg.TrimX();
			}
		}

		/// <summary>
		/// Alpha is Atotal^2 * sum(Ksub^3/ASub^2) / kTotal^3; a single channel or zero conveyance
		/// gives 1. Example: two subchannels with K 60 and 40 and A 6 and 4 give 1.
		/// </summary>
		private void SolveAlpha(ref HGLxSection HGLxSec)
		{
			double num = 0;
			double den = 0;
			if (HGLxSec.nSubChan <= 1 || HGLxSec.kTotal <= 0)
			{
				HGLxSec.ALPHA = 1;
				return;
			}
			num = 0;
			for (int i = 1; i <= HGLxSec.nSubChan; i++)
			{
				if (HGLxSec.Chan[i].ASub > 0)
				{
					num = num + Math.Pow(HGLxSec.Chan[i].Ksub, 3) / Math.Pow(HGLxSec.Chan[i].ASub, 2);
				}
			}
			den = Math.Pow(HGLxSec.kTotal, 3);
			HGLxSec.ALPHA = Math.Pow(HGLxSec.Atotal, 2) * num / den;
		}

		/// <summary>
		/// Hydraulic radius is area over wetted perimeter, 0 when the perimeter is 0; total
		/// conveyance is the sum over subchannels.
		/// </summary>
		private void SolveConveyance(ref HGLxSection HGLxSec)
		{
			HGLxSec.kTotal = 0;
			for (int i = 1; i <= HGLxSec.nSubChan; i++)
			{
				if (HGLxSec.Chan[i].Wp > 0)
				{
					HGLxSec.Chan[i].R = HGLxSec.Chan[i].ASub / HGLxSec.Chan[i].Wp;
				}
				else
				{
					HGLxSec.Chan[i].R = 0;
				}
				HGLxSec.Chan[i].Ksub = this.CalcConveyance(HGLxSec.Chan[i].N, HGLxSec.Chan[i].ASub, HGLxSec.Chan[i].R);
				HGLxSec.kTotal = HGLxSec.kTotal + HGLxSec.Chan[i].Ksub;
			}
		}

		private void SolveEnergyGradeLineElev(ref double WSelev, ref HGLxSection HGLxSec)
		{
			HGLxSec.EGelev = WSelev + HGLxSec.ALPHA * HGLxSec.VHavg;
		}

		/// <summary>
		/// A single channel uses (Q/A)^2/64.348; several channels use sum(V^2*Q)/(64.348*Q). Zero
		/// flow or area gives 0. Example: Q 30 and A 10 give 9/64.348, about 0.14.
		/// </summary>
		private void SolveFlowWeightedVelocityHead(ref HGLxSection HGLxSec)
		{
			double Unum = 0;
			if (HGLxSec.QTotal > 0 && HGLxSec.Atotal > 0)
			{
				if (HGLxSec.nSubChan <= 1)
				{
					HGLxSec.VHavg = Math.Pow((HGLxSec.QTotal / HGLxSec.Atotal), 2) / 64.348;
				}
				else
				{
					Unum = 0;
					for (int i = 1; i <= HGLxSec.nSubChan; i++)
					{
						Unum = Unum + Math.Pow(HGLxSec.Chan[i].Vsub, 2) * HGLxSec.Chan[i].Qsub;
					}
					HGLxSec.VHavg = Unum / (64.348 * HGLxSec.QTotal);
				}
			}
			else
			{
				HGLxSec.VHavg = 0;
			}
		}

		/// <summary>
		/// Locates where the water surface crosses the barrel crown and sets Lfull and Efull. With
		/// two or fewer sections, the crossing is put half a step in and the elevation is the mean
		/// of the two crowns. Otherwise the crown line from 0 to Lplan is intersected with the
		/// segment through the last two water surfaces, and sect -1 is treated as failure.
		/// </summary>
		private void SolveHGLtopIntersection(ref HGLtype RENDATIA, ref double Ustation, ref double Lplan, ref double Lbarrel, ref double usIE, ref double dsIE, ref double CulvertSlope, ref double Ytilted)
		{
			double culvslp = 0;
			double lencon = 0;
			int sect = 0;
			double Lupstream = 0;
			double Lndstream = 0;
			double Lregion = 0;
			double zu = 0;
			double zd = 0;
			zu = usIE + Ytilted;
			zd = dsIE + Ytilted;
			if (RENDATIA.xSecN <= 2)
			{
				Lregion = Lplan - (Ustation + (0.50 * RENDATIA.StepLength));
				RENDATIA.Efull = (RENDATIA.Xsec2.Chan[1].TopChn + RENDATIA.Xsec1.Chan[1].TopChn) / 2.0;
			}
			else
			{
				Lndstream = Lplan - (Ustation + (RENDATIA.xSecN - 3.0) * RENDATIA.StepLength);
				Lupstream = Lplan - (Ustation + (RENDATIA.xSecN - 2.0) * RENDATIA.StepLength);
				this.SolveIntersectionTwoLines(ref Lregion, ref RENDATIA.Efull, 0.0, ref zu, ref Lplan, ref zd,
					ref Lndstream, ref RENDATIA.WSelev0, ref Lupstream, ref RENDATIA.Xsec1.WSelev, ref sect);
				if (sect == -1)
				{
					RENDATIA.Efull = 0;
					RENDATIA.Lfull = 0;
					Engine.Current.DataOK = (int)Engine.OkStatus.ProblemOk;
					Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.CompOutlet_SolveHGLtopIntersection_FatalError_0006, Engine.Current.CurrentHeader.Clone());
					return;
				}
			}

			// If both sections are at or above their crowns, the region is measured from
			// Lupstream. In the two-section branch Lupstream is still 0, so this gives Lplan.
			if (RENDATIA.Xsec1.WSelev >= RENDATIA.Xsec1.Chan[1].TopChn && RENDATIA.Xsec2.WSelev >= RENDATIA.Xsec2.Chan[1].TopChn)
			{
				Lregion = Lplan - Lupstream;
			}
			// Plan length is turned into length along the slope by dividing by cos(atan(S)).
			// Example: S 0.02 gives about 0.9998, so 50 becomes about 50.01.
			culvslp = Math.Atan(CulvertSlope);
			lencon = Math.Cos(culvslp);
			if (CulvertSlope == 0 || lencon == 0)
			{
				RENDATIA.Lfull = Lregion;
			}
			else
			{
				RENDATIA.Lfull = Lregion / lencon;
			}
			// A negative length falls back to the plan length beyond the current section, with the
			// upstream crown as the full elevation.
			if (RENDATIA.Lfull < 0)
			{
				RENDATIA.Lfull = Lplan - (RENDATIA.xSecN - 1) * RENDATIA.StepLength;
				RENDATIA.Efull = RENDATIA.Xsec2.Chan[1].TopChn;
			}
			// The full length is capped at the barrel length, and the full elevation then becomes
			// the downstream crown.
			if (RENDATIA.Lfull >= Lbarrel)
			{
				RENDATIA.Lfull = Lbarrel;
				RENDATIA.Efull = zd;
			}
		}

		/// <summary>
		/// Several subchannels split the flow by share of conveyance. Example: Q 50 with K 60 and
		/// 40 gives 30 and 20. Zero total conveyance gives every subchannel 0.
		/// </summary>
		private void SolveWeightedFlow(ref HGLxSection HGLxSec)
		{
			if (HGLxSec.nSubChan <= 1)
			{
				HGLxSec.Chan[1].Qsub = HGLxSec.QTotal;
			}
			else
			{
				for (int i = 1; i <= HGLxSec.nSubChan; i++)
				{
					if (HGLxSec.kTotal > 0)
					{
						HGLxSec.Chan[i].Qsub = HGLxSec.QTotal * (HGLxSec.Chan[i].Ksub / HGLxSec.kTotal);
					}
					else
					{
                        HGLxSec.Chan[i].Qsub = 0;
                    }
				}
			}
		}

		/// <summary>
		/// Velocity is flow over area, or 0 for a dry subchannel, so later velocity-head sums never
		/// divide by zero.
		/// </summary>
		private void SolveWeightedVelocity(ref HGLxSection HGLxSec)
		{
			for (int i = 1; i <= HGLxSec.nSubChan; i++)
			{
				if (HGLxSec.Chan[i].ASub > 0)
				{
					HGLxSec.Chan[i].Vsub = HGLxSec.Chan[i].Qsub / HGLxSec.Chan[i].ASub;
				}
				else
				{
					HGLxSec.Chan[i].Vsub = 0;
				}
			}
		}

		private void StandardStepTwoSections(ref HGLtype RENDATIA)
		{
			double WSlast = 0;
			double VariableDx = 0;
			double tw0 = 0;
			double CWlower = 0;
			double CriticalElev = 0;
			double chaninv = 0;
			int Section_Type = 0;
			this.SolveChannelSegSlopeAndStation(ref RENDATIA.Xsec2, ref RENDATIA.Xsec1);

			CWlower = RENDATIA.Xsec1.WSelev;
			// The bisection bracket starts with the upstream crown as the upper bound and the
			// upstream invert as the lower bound. The first trial is the downstream water surface.
			tw0 = RENDATIA.Xsec2.Chan[1].TopChn;
			chaninv = RENDATIA.Xsec2.Chan[1].ie;
			Section_Type = RENDATIA.Xsec2.Chan[1].mChanType;
			if (Section_Type == Constants.Glo_CHNcircular)
			{
				//Circular Section
				CriticalElev = RENDATIA.Xsec2.Chan[1].ie + 0.9382 * RENDATIA.Xsec2.Chan[1].Diam;
				// For circular barrels the first trial is held to at most 0.9382 of the diameter
				// above the invert.
				if (CWlower > CriticalElev)
				{
					CWlower = CriticalElev;
				}
			}

			//Do loops while difference in two iterations is > desired error (iterate)
			VariableDx = 9999;
			RENDATIA.CalcLoop = 0;
			// Starting VariableDx at 9999 forces at least one pass when MaxLoops is positive;
			// AssignCLVTinputToRENDATIA sets MaxLoops to 30.
			while (Math.Abs(VariableDx) > RENDATIA.WSeps && RENDATIA.CalcLoop < RENDATIA.MaxLoops)
			{
				//Solve water surface
				this.SolveStandardStepVariables(ref CWlower, ref RENDATIA.Xsec2, ref RENDATIA.GloCritD, ref RENDATIA.CritDerror);

				//Solve surface profile
				this.SolveKratio(ref RENDATIA); // ---- Total Conveyance in each cross section ---- /
				this.SolveFlowWeightedLength(ref RENDATIA); // ---- Solve weighted length ---- */
				this.SolveAverageFrictionSlope(ref RENDATIA); // ---- Computes friction slope ---- */
                this.SolveEnergyHeadLoss(ref RENDATIA);
				this.SolveWSelevation(ref RENDATIA);

				// The difference is the water surface left in Xsec2.WSelev after the energy step,
				// minus the trial elevation.
				VariableDx = RENDATIA.Xsec2.WSelev - CWlower;

				// If the computed surface is at or above the trial, the trial becomes the lower
				// bound; otherwise it becomes the upper bound. The next trial is the midpoint.
				// Example: bounds 100 and 103 give a next trial of 101.5.
				if (VariableDx >= 0)
				{
					chaninv = CWlower;
				}
				else
				{
					tw0 = CWlower;
				}

				// WSlast keeps the trial used in this pass, which the non-convergence handling
				// below receives.
				WSlast = CWlower;
				CWlower = (chaninv + tw0) / 2.0;
				RENDATIA.CalcLoop = RENDATIA.CalcLoop + 1;
			}
			// Full length is reset because this step treats the reach as free-surface flow.
			RENDATIA.Lfull = 0;

			//Solution not converging
			this.TreatForNonConvergence(ref RENDATIA, ref WSlast);

			//Get Min and Max K ratio
			this.TrackMinMaxKratio(ref RENDATIA);
			this.CheckHydraulicJump(ref RENDATIA);
		}
	}
}
