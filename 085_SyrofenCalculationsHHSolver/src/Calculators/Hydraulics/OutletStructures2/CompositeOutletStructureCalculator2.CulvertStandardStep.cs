/*
 * Computes water surface and energy grade elevations through a culvert barrel by the standard step
 * method, and finds how much of the barrel runs full. A caller keeps two cross sections in an
 * HGLtype record: StandardStepInitialize sets them up or moves the solved section into the known
 * slot, and StandardStepTwoSections solves the next section's water surface by bisection. Each
 * trial runs SolveStandardStepVariables (critical depth, geometry, conveyance, alpha, flow split,
 * velocity head, energy grade), then Kratio, weighted length, average friction slope, head loss
 * and the energy balance. SetCLVToutfallElev and SolveHGLtopIntersection locate where the
 * hydraulic grade meets the top of the barrel. InletControlMesg formats the inlet-control message
 * text.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.OutputObject;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Projects;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.ComputationalMethods;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using ListDictionary = System.Collections.Specialized.ListDictionary;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2
{

	/// <summary>
	/// Summary description for CompositeOutletStructureCalculator2.
	/// </summary>
	public partial class CompositeOutletStructureCalculator2 : HHCalculatorBase
	{
		#region ... SetCLVTtoutfallElev ...

		/// <summary>
		/// Decides from the tailwater how much of the barrel is free-surface flow. It fills
		/// Lunsubmrg, IEunsubmrg and the section's WSelev, and sets PressureFlow to -1 when the
		/// whole barrel flows full. With a tailwater at or above ClvtdsIE + Ytilted on a sloped
		/// barrel, the grade line is projected upstream at the full-flow friction slope until it
		/// meets the top line, which rises at CulvertSlope.
		/// </summary>
		private void SetCLVToutfallElev (ref HGLxSection HGLxSec,
												 ref double Lplan,
												 ref double Lunsubmrg,
												 ref double IEunsubmrg,
												 ref double ClvtIE,
												 ref double ClvtdsIE,
												 ref double CulvertSlope,
												 ref double TWelev,
												 ref double Ytilted,
												 ref double Qg,
												 ref double nclvt,
												 ref double Rfull,
												 ref double Afull,
												 ref int PressureFlow
												 )
		{
			double d = 0.0;
			double Sf = 0.0;
			double HLus = 0.0;
			double HLds = 0.0;
			double TWI = 0.0;
			double TWd = 0.0;

			// ...       Initialize pressure flow condition 
			
			PressureFlow = 0;

			// ...       Initialize variables 

			Lunsubmrg = 0.0;
			// Default water surface is the tailwater itself; only the partly submerged case
			// replaces it.
			HGLxSec.WSelev = TWelev;


			// Tailwater below ClvtdsIE + Ytilted takes the else branch: the whole plan length
			// counts as unsubmerged, starting at the downstream invert.
			if ( TWelev >= ( ClvtdsIE + Ytilted ) ) 
			{
				// A flat barrel has no slope for the top line to climb away from the tailwater, so
				// it is treated as full over its whole length.
				if ( CulvertSlope == 0.0 ) 
				{
					// ... Culvert barrel is entirely submerged, beginning with the inlet end.
					Lunsubmrg = 0.0;
					IEunsubmrg = ClvtIE;
					PressureFlow = -1;
				} 
				else 
				{
					// ... Calculate the depth of tailwater needed to completely submerge 
					// ... culvert barrel, beginning with the inlet end.
					TWI = ClvtIE + Ytilted;

					// ... Calculate the depth of tailwater needed to completely 
					// ... submerge the outlet (downstream) end of the culvert barrel.
					TWd = ClvtdsIE + Ytilted;

					HLus = TWI - TWelev;
					HLds = TWd - TWelev;

					// ... If the tailwater is sufficiently deep to submerge the
					// ... culvert completely, then set the unsubmrgd length to zero and
					// ... the unsubmerged energy grade line elevation to the culvert
					// ... inlet invert.

					if ( HLus <= 0.0 && HLds <= 0.0 ) 
					{
						Lunsubmrg = 0.0;
						IEunsubmrg = ClvtIE;
						PressureFlow = -1;
					} 
					else 
					{
						// Full-flow friction slope for the given flow, found as (Qg/Kfull)^2 by
						// SolveFrictionSlope.
						Sf = SolveFrictionSlope( Qg, nclvt, Rfull, Afull);

						// ... If the friction slope is greater or equal to slope, the 
						// ... tailwater is so deep that the backwater effect of 
						// ... tailwater will not allow flow to return to free-surface 
						// ... flow in the culvert barrel.

						if ( Sf >= CulvertSlope ) 
						{
							Lunsubmrg = 0.0;
							IEunsubmrg = ClvtIE;
							PressureFlow = -1;
						} 
						else 
						{
							// ... Calculate unsubmerged length of culvert barrel
							d = Math.Abs( HLds ) / ( CulvertSlope - Sf );
							Lunsubmrg = Lplan - d;

							// ... Calculate EGL at upstream end of unsubmerged culvert
							// ... barrel.
							IEunsubmrg = ClvtdsIE + d * CulvertSlope;
							HGLxSec.WSelev = IEunsubmrg + Ytilted;

							// If the meeting point lies at or beyond the inlet, the partial-length
							// result is discarded and the barrel is marked fully submerged.
							if ( d >= Lplan ) 
							{
								Lunsubmrg = 0.0;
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

			// Keeps the unsubmerged length within the plan length for every branch above.
			if ( Lunsubmrg > Lplan ) 
			{
				Lunsubmrg = Lplan;
			}
		}
		#endregion

		/// <summary>
		/// Returns (Qg/Kfull)^2, where Kfull is the full-barrel conveyance from CalcConveyance.
		/// Example: Qg 50 and Kfull 500 give 0.01. Zero flow returns zero without computing the
		/// conveyance.
		/// </summary>
		private double SolveFrictionSlope( double Qg,
			double nclvt,
			double Rfull,
			double Afull )
		{
			double Kfull;  // flowing full conveyance

			if ( Qg == 0.0 ) 
			{
				return 0.0;
			}

			Kfull = CalcConveyance( nclvt,
				Afull,
				Rfull );

			return Math.Pow( ( Qg / Kfull ), 2 );
		}

		/// <summary>
		/// Sets the first subchannel's invert and top; the top is always invert + Ytilted.
		/// </summary>
		private void SetCLVTsectionElev (double IEelev,
														double Ytilted,
														HGLxSection HGLxSec)
		{
			HGLxSec.Chan[ 1 ].ie = IEelev;
			HGLxSec.Chan[ 1 ].TopChn = IEelev + Ytilted;
		}

		#region ... Step Method Submroutines ...

		/// <summary>
		/// Prepares the two sections for the next step. The first call for a reach clears both
		/// sections, solves Xsec1 at its stored water surface and sets the InitialRENDATIA flag to
		/// -1. Later calls record Xsec1's water surface in WSelev0 before Xsec1 is overwritten by a
		/// clone of Xsec2. That clone makes the section just solved the known one, and Xsec2 is
		/// then cleared for the next solve. WSelev0 is read later by SolveHGLtopIntersection as the
		/// older of two water surface points.
		/// </summary>
		private void StandardStepInitialize (ref HGLtype RENDATIA)
		{
			RENDATIA.InitializeRENDATIA();

			if ( RENDATIA.InitialRENDATIA == 0 ) 
			{
				// ... This sections is invoked only once per channel reach

				InitializeCrossSection(  ref RENDATIA.Xsec1,  0 );
				// Type 0 also zeroes Station; only this first-call path resets the running
				// station.
				InitializeCrossSection(  ref RENDATIA.Xsec2,  0 );

				SolveStandardStepVariables(ref RENDATIA.Xsec1.WSelev,
					ref RENDATIA.Xsec1,
					ref RENDATIA.GloCritD,
					ref RENDATIA.CritDerror);

				RENDATIA.WSelev0 = RENDATIA.Xsec1.WSelev;
				RENDATIA.InitialRENDATIA = -1;
			} 
			else 
			{
				RENDATIA.WSelev0 = RENDATIA.Xsec1.WSelev;
				RENDATIA.Xsec1 = RENDATIA.Xsec2.Clone();

				// Type 1 keeps Station so that SolveChannelSegSlopeAndStation can keep adding step
				// lengths to it.
				InitializeCrossSection(  ref RENDATIA.Xsec2,  1 );
			}
		}
		#region InitializeCrossSection

		/// <summary>
		/// Clears only subchannel 1 (jmax is fixed at 1) and the section totals. Geometry inputs,
		/// WSelev, QTotal and CritD are left unchanged. InitType 0 also clears Station.
		/// </summary>
		private void InitializeCrossSection (ref HGLxSection HGLxSec,  int InitType)
		{
			int j = 0;
			int jmax = 0;

			jmax = 1;

			for ( j = 1; j <= jmax; j++ ) 
			{
				if ( InitType == 0 ) 
				{
					HGLxSec.Chan[ j ].Station = 0.0;
				}
				HGLxSec.Chan[ j ].Schn = 0.0;
				HGLxSec.Chan[ j ].Depth = 0.0;
				HGLxSec.Chan[ j ].Radius = 0.0;
				HGLxSec.Chan[ j ].AreaFull = 0.0;
				HGLxSec.Chan[ j ].TopWidth = 0.0;
				HGLxSec.Chan[ j ].Wp = 0.0;
				HGLxSec.Chan[ j ].HD = 0.0;
				HGLxSec.Chan[ j ].R = 0.0;
				HGLxSec.Chan[ j ].Ksub = 0.0;
				HGLxSec.Chan[ j ].Qsub = 0.0;
				HGLxSec.Chan[ j ].ASub = 0.0;
				HGLxSec.Chan[ j ].Vsub = 0.0;
			}

			HGLxSec.WScrit = 0.0;
			HGLxSec.EGelev = 0.0;
			HGLxSec.Atotal = 0.0;
			HGLxSec.kTotal = 0.0;
			HGLxSec.VHavg = 0.0;
			HGLxSec.Sf = 0.0;
			HGLxSec.ALPHA = 0.0;
			HGLxSec.SecHjump = 0;
		}
		#endregion

		#region SolveStandardStepVariables

		/// <summary>
		/// Fills every hydraulic property of a section for a trial water surface. WSelev is raised
		/// to at least critical elevation before use, and that raised value is written back to the
		/// caller. Steps run in dependency order: area and wetted perimeter, then conveyance, then
		/// alpha and the conveyance-based flow split, then velocities, then velocity head, then the
		/// energy grade line. Reordering them would feed zeros or stale values forward.
		/// </summary>
		private void SolveStandardStepVariables (ref double WSelev,
														   ref HGLxSection HGLxSec,
														   ref double GloCritD,
														   ref int CritDerror)
		{
			double Diam = 0.0;
			double BaseWidth = 0.0;

			HGLxSec.SecHjump = 0;

			// A positive global critical depth, or an earlier error flag of 1, is reused for every
			// section instead of being solved again.
			if ( GloCritD > 0.0 || CritDerror == 1 ) 
			{
				HGLxSec.CritD = GloCritD;
				HGLxSec.NoConverge = CritDerror;
			} 
			else if ( HGLxSec.QTotal > HGLxSec.MaxCritQ ) 
			{
				HGLxSec.CritD = HGLxSec.Chan[1].TopChn - HGLxSec.Chan[1].ie;
				WSelev = HGLxSec.Chan[1].TopChn;
			} 
			else 
			{
				HGLxSec.NoConverge = 0;

				CalcCritDepth( HGLxSec.Chan[1].mChanType, 
					ref Diam, 
					ref BaseWidth, 
					ref HGLxSec.CritD, 
					ref HGLxSec.QTotal, 
					ref HGLxSec.Chan[1].Diam, 
					ref HGLxSec.Chan[1].BaseWidth, 
					ref HGLxSec.NoConverge, 
					HGLxSec.Chan[1].Afull, 
					HGLxSec.Chan[1].BotDist, 
					HGLxSec.Chan[1].BotRad, 
					HGLxSec.Chan[1].CornRad, 
					HGLxSec.Chan[1].TopRad
					);
			}

			HGLxSec.WScrit = HGLxSec.Chan[1].ie + HGLxSec.CritD;

			if ( WSelev < HGLxSec.WScrit ) 
			{
				WSelev = HGLxSec.WScrit;
			}

			// A failed critical-depth solve marks the data bad and skips all later steps, so the
			// section keeps its cleared or stale values.
			if ( HGLxSec.NoConverge == 1 ) 
			{
				Engine.Current.DataOK = -1;
				Engine.Current.DataReader.Messages.AddFatalErrorMessage( FatalErrorMessageKeys.FrictionLossSolutionNotFound,  Engine.Current.CurrentHeader.Clone()  );
			} 
			else 
			{
				GetFlowGeometry(ref WSelev, ref HGLxSec);

				// ... Sum total channel conveyance and area for open channel flow
				SolveConveyance(ref HGLxSec);

				// ... Compute coefficient Alpha = Qveltot^2/( Velocity proj squred) 

				SolveAlpha(ref HGLxSec);
				SolveWeightedFlow(ref HGLxSec);
				SolveWeightedVelocity(ref HGLxSec);

				SolveFlowWeightedVelocityHead(ref HGLxSec);
				SolveEnergyGradeLineElev(ref WSelev, ref HGLxSec);
			}
		}
		#endregion

		#region GetFlowGeometry

		/// <summary>
		/// Sets each subchannel's depth from the water surface, clamped to zero when the invert is
		/// above it. Shape routines by channel type then return flow area, top width, wetted
		/// perimeter and hydraulic depth, and the areas add into Atotal. Types 1, 3, 4, 7 and 8 are
		/// handled; any other type keeps whatever ASub is already stored.
		/// </summary>
		private void GetFlowGeometry (ref double WSelev, ref HGLxSection HGLxSec)
		{
			int j = 0;         // counter  

			HGLxSec.Atotal = 0.0;

			for ( j = 1; j <= HGLxSec.nSubChan; j++) 
			{
				HGLxSec.Chan[j].Depth = WSelev - HGLxSec.Chan[j].ie;

				if ( HGLxSec.Chan[j].Depth < 0.0 ) 
				{
					HGLxSec.Chan[j].Depth = 0.0;
				}

				double H = 0.0;
				double B = 0.0;
				double AF = 0.0;
				double D = 0.0;
				double T1 = 0.0;
				double T2 = 0.0;
				double R1 = 0.0;

				switch (  HGLxSec.Chan[j].mChanType ) 
				{

					//arch sewer
					case 7:
						// Arch and ellipse dimensions are read from Chan[1] whatever j is, so they
						// assume the first subchannel's shape.
						H = HGLxSec.Chan[1].HT;
						B = HGLxSec.Chan[1].BaseWidth;
						AF = HGLxSec.Chan[1].Afull;
						D = HGLxSec.Chan[1].BotDist;
						T1 = HGLxSec.Chan[1].BotRad;
						T2 = HGLxSec.Chan[1].CornRad;
						R1 = HGLxSec.Chan[1].TopRad;
						CHANgetGeometryArch( HGLxSec.Chan[j].Depth,
							H,
							B,
							AF,
							D,
							T1,
							T2,
							R1,
							ref HGLxSec.Chan[j].ASub,
							ref HGLxSec.Chan[j].TopWidth ,
							ref HGLxSec.Chan[j].Wp ,
							ref HGLxSec.Chan[j].HD);

						break;

						//ellipse culvert
					case 8: 
						H = HGLxSec.Chan[1].HT;
						B = HGLxSec.Chan[1].BaseWidth;
						CHANgetGeometryEllipse( HGLxSec.Chan[j].Depth,
							H,
							B,
							ref HGLxSec.Chan[j].ASub,
							ref HGLxSec.Chan[j].TopWidth ,
							ref HGLxSec.Chan[j].Wp ,
							ref HGLxSec.Chan[j].HD);

						break;

						//culvertcir, outletcir
					case 1:
						// The circular routine also returns the full area and radius, which the
						// other shapes leave unchanged.
						CHANgetGeometryCIR( HGLxSec.Chan[j].Depth,
							HGLxSec.Chan[j].Diam,
							ref HGLxSec.Chan[j].ASub,
							ref HGLxSec.Chan[j].TopWidth ,
							ref HGLxSec.Chan[j].Wp,
							ref HGLxSec.Chan[j].HD ,
							ref HGLxSec.Chan[j].AreaFull,
							ref HGLxSec.Chan[j].Radius);

						break;

						//ChanTypePOD,  ChanTypeOpenChan,
					case 3:
					case 4:
						CHANgetGeometryTRAPZ( HGLxSec.Chan[j].Depth,
							HGLxSec.Chan[j].Rss,
							HGLxSec.Chan[j].Lss,
							HGLxSec.Chan[j].BaseWidth,
							ref HGLxSec.Chan[j].ASub,
							ref HGLxSec.Chan[j].TopWidth,
							ref HGLxSec.Chan[j].Wp ,
							ref HGLxSec.Chan[j].HD);

						break;
				}

				HGLxSec.Atotal = HGLxSec.Atotal + HGLxSec.Chan[j].ASub;
			} 
		}
		#endregion

		#region InletControlMesg

		/// <summary>
		/// Builds Qp.Mesg for inlet control from the form ID and ClvtForm, using 1 for projecting
		/// and 2 for not projecting. It compares headwater elevation with Et1 and Et2, each taken
		/// above InvertElevation. At or below Et1 it reports the unsubmerged equation, at or above
		/// Et2 it reports submerged, and in between it reports transition. Nothing changes when
		/// Qp.NoConverge is 1.
		/// </summary>
		private void InletControlMesg (ref string IDsx,
													ref CalcOutletType Qp,
													ref double HWelev,
													double HWdepth)
		{
			string Temp = string.Empty;
			string sCriticalDepthText = string.Empty;
			string sCriticalAreaText = string.Empty;
			string sWaterDepthText = string.Empty;

			if ( Qp.NoConverge != 1 ) 
			{
				switch ( IDsx ) 
				{
					case "FRMCULVERTARCH":
					case "FRMCULVERTELLIPSE":
					case "FRMOTCLVBX":  
					case "FRMCULVERTBOX":
						switch ( Qp.ClvtForm ) 
						{
							case 1: 
								// ... 1= projecting

								sWaterDepthText = HWdepth.ToString();
								Temp = sWaterDepthText;

								Temp = Qp.CritD.ToString();
								// Padding with 40 spaces makes sure Substring(0, 11) below always
								// has enough characters, even for short numbers.
								sCriticalDepthText = "dc=" + Temp + new string(' ', 40);

								Temp = Qp.CritArea.ToString();
								sCriticalAreaText = "Ac=" + Temp + new string(' ', 40);
								if ( HWelev <= ( Qp.Et1 + Qp.InvertElevation ) ) 
								{
									Qp.Mesg = "Equ.1: HW =" + sWaterDepthText;
								}
								if ( HWelev <= ( Qp.Et1 + Qp.InvertElevation ) ) 
								{
									Qp.Mesg = Qp.Mesg + " " + sCriticalDepthText.Substring(0,11);
									Qp.Mesg =Qp.Mesg + " " + sCriticalAreaText.Substring(0,11);
									Qp.Mesg = ( Qp.Mesg ).TrimX();
								}

								if ( HWelev >= ( Qp.Et2 + Qp.InvertElevation ) ) 
								{
									Qp.Mesg = "Submerged:  HW =" + sWaterDepthText;
								}
								if ( ( Qp.Et1 + Qp.InvertElevation ) < HWelev && HWelev < ( Qp.Et2 + Qp.InvertElevation ) ) 
								{
									Qp.Mesg = "Transition: HW =" + sWaterDepthText;
								}
								break;

							case 2: 
								//                                          ... 2= not projecting
								sWaterDepthText = HWdepth.ToString();
								Temp = sWaterDepthText;

								if ( HWelev <= Qp.Et1 + Qp.InvertElevation ) 
								{
									Qp.Mesg = "Equ.2:      HW =" + sWaterDepthText;
								}

								if ( HWelev >= ( Qp.Et2 + Qp.InvertElevation ) ) {
									Qp.Mesg = "Submerged:  HW =" + sWaterDepthText;
								}
								if ( ( Qp.Et1 + Qp.InvertElevation ) < HWelev &&
									HWelev < ( Qp.Et2 + Qp.InvertElevation ) ) 
								{
									Qp.Mesg = "Transition: HW =" + sWaterDepthText;
								}
								break;
						}
						break;

					case "FRMOTCLVCR": 
					case "FRMCULVERTCIR":
						switch ( Qp.ClvtForm ) 
						{
							case 1: 
								//                                           ... 3= projecting
								sWaterDepthText = HWdepth.ToString();
								Temp = sWaterDepthText;

								Temp = Qp.CritD.ToString();
								sCriticalDepthText = "dc=" + Temp + new string(' ', 40);

								Temp = Qp.CritArea.ToString();
								sCriticalAreaText= "Ac=" + Temp + new string(' ', 40);
								if ( HWelev <= ( Qp.Et1 + Qp.InvertElevation )) 
								{
									// The 40-space pad keeps Substring(19, 11) and Substring(29,
									// 11) within the string. "Equ.1: HW =" already supplies 11
									// characters.
									Qp.Mesg = "Equ.1: HW =" + sWaterDepthText + new string(' ', 40);
								}

								if ( HWelev <= ( Qp.Et1 + Qp.InvertElevation ) ) 
								{
									Qp.Mesg = Qp.Mesg.Replace( Qp.Mesg.Substring(19,11), sCriticalDepthText.Substring(0,11));
									Qp.Mesg = Qp.Mesg.Replace( Qp.Mesg.Substring(29,11), sCriticalAreaText.Substring(0,11) );
									Qp.Mesg = ( Qp.Mesg ).TrimX();
								}

								if ( HWelev >= ( Qp.Et2 + Qp.InvertElevation ) ) 
								{
									Qp.Mesg = "Submerged:  HW =" + sWaterDepthText;
								}
								if ( ( Qp.Et1 + Qp.InvertElevation) < HWelev &&
									HWelev < ( Qp.Et2 + Qp.InvertElevation ) ) 
								{
									Qp.Mesg = "Transition: HW =" + sWaterDepthText;
								}
								break;

							case 2: 
								//                                          ... 4= not projecting
								sWaterDepthText = HWdepth.ToString();
								Temp = sWaterDepthText;

								if ( HWelev <= ( Qp.Et1 + Qp.InvertElevation ) ) 
								{
									Qp.Mesg = "Equ.2:      HW =" + sWaterDepthText;
								}

								if ( HWelev >= ( Qp.Et2 + Qp.InvertElevation ) ) 
								{
									Qp.Mesg = "Submerged:  HW =" + sWaterDepthText;
								}
								if ( ( Qp.Et1 + Qp.InvertElevation ) < HWelev &&
									HWelev < ( Qp.Et2 + Qp.InvertElevation ) ) 
								{
									Qp.Mesg = "Transition: HW =" + sWaterDepthText;
								}
								break;
						}
						break;

					// Unrecognised form IDs keep the existing message, because Temp is still empty
					// at this point.
					default:
						Qp.Mesg = Qp.Mesg + Temp;
						break;
				}
				Qp.Mesg = "INLET CONTROL...  " + Qp.Mesg.TrimX();


			}
		}

		#endregion

		#region SolveAlpha

		/// <summary>
		/// Computes the velocity coefficient ALPHA = Atotal^2 * sum(K^3/A^2) / kTotal^3 over the
		/// wet subchannels. Example: A 10 with K 100, and A 10 with K 300, give a sum of 280000;
		/// then 400 * 280000 / 64e6 = 1.75. A single subchannel or zero total conveyance gives 1.
		/// </summary>
		private void SolveAlpha (ref HGLxSection HGLxSec)
		{
			int J = 0;  // counter
			double Alpha = 0.0;

			if ( HGLxSec.nSubChan <= 1 || HGLxSec.kTotal <= 0.0 ) 
			{
				HGLxSec.ALPHA = 1.0;
				return; 
			}

			Alpha = 0.0;

			for ( J = 1; J <= HGLxSec.nSubChan ; J++ ) 
			{
				if ( HGLxSec.Chan[J].ASub > 0.0 ) 
				{
					Alpha = Alpha + System.Math.Pow( HGLxSec.Chan[J].Ksub, 3) / System.Math.Pow( HGLxSec.Chan[J].ASub, 2);
				}

			}

			HGLxSec.ALPHA = System.Math.Pow( HGLxSec.Atotal, 2) * Alpha / System.Math.Pow( HGLxSec.kTotal, 3);
		}

		#endregion

		#region SolveConveyance

		/// <summary>
		/// Computes each subchannel's hydraulic radius as area over wetted perimeter, set to zero
		/// when dry to avoid dividing by zero. It passes that radius with the area and N to
		/// CalcConveyance and adds the results into kTotal.
		/// </summary>
		private void SolveConveyance (ref HGLxSection HGLxSec)
		{
			int j = 0;
			HGLxSec.kTotal = 0.0;

			for ( j = 1; j <= HGLxSec.nSubChan ; j++ ) 
			{
				if ( HGLxSec.Chan[j].Wp > 0.0 ) 
				{
					HGLxSec.Chan[j].R = HGLxSec.Chan[j].ASub / HGLxSec.Chan[j].Wp;
				} 
				else 
				{
					HGLxSec.Chan[j].R = 0.0;
				}

				HGLxSec.Chan[j].Ksub = CalcConveyance( HGLxSec.Chan[j].N,
					HGLxSec.Chan[j].ASub,
					HGLxSec.Chan[j].R);

				HGLxSec.kTotal = HGLxSec.kTotal + HGLxSec.Chan[j].Ksub;
			}
		}
		#endregion

		#region SolveEnergyGradeLineElev

		private void SolveEnergyGradeLineElev (ref double WSelev,   // output
														 ref HGLxSection HGLxSec)
		{
			// Energy grade is the water surface plus alpha times the mean velocity head.
			HGLxSec.EGelev = WSelev + HGLxSec.ALPHA * HGLxSec.VHavg;
		}
		#endregion

		#region SolveFlowWeightedVelocityHead

		/// <summary>
		/// Computes the mean velocity head using g = 32.174. One subchannel uses (Q/A)^2/2g, so Q
		/// 100 and A 20 give 25/64.348 = 0.389. Several subchannels use the flow-weighted sum of
		/// V^2*Qsub divided by 2g*QTotal. Zero flow or zero area gives 0.
		/// </summary>
		private void SolveFlowWeightedVelocityHead (ref HGLxSection HGLxSec)
		{
			int J = 0;

			double num = 0.0;  // local numerator

			if ( HGLxSec.QTotal > 0.0 && HGLxSec.Atotal > 0.0 ) 
			{
				// use area/flow weighting for multi-cell subchannels
				if ( HGLxSec.nSubChan <= 1 ) 
				{
					HGLxSec.VHavg = Math.Pow( ( HGLxSec.QTotal / HGLxSec.Atotal), 2) / ( 2.0 * 32.174 );
				} 
				else 
				{
					num = 0.0;

					for ( J = 1;  J <= HGLxSec.nSubChan; J++ ) 
					{
						num = num + Math.Pow( HGLxSec.Chan[J].Vsub, 2 ) * HGLxSec.Chan[J].Qsub;
					}

					HGLxSec.VHavg = num / ( 2.0 * 32.174 * HGLxSec.QTotal);
				}
			} 
			else 
			{
				HGLxSec.VHavg = 0.0;
			}
		}
		#endregion

		#region SolveHGLtopIntersection

		/// <summary>
		/// Estimates where the water surface meets the barrel top, giving Lfull (the length along
		/// the barrel) and Efull (the elevation there). Here ClvtIE and ClvtdsIE are the inverts
		/// raised by Ytilted, so together they describe the top line from the station 0 end to the
		/// Lplan end.
		/// </summary>
		private void SolveHGLtopIntersection (ref HGLtype RENDATIA,
														ref double Ustation,
														ref double Lplan,
														ref double Lbarrel,
														ref double usIE,
														ref double dsIE,
														ref double CulvertSlope,
														ref double Ytilted)
		{
			double a = 0.0;
			double Alpha = 0.0;
			int CalcNoSoln = 0;
			double Sec1Station = 0.0;
			double Sec2Station = 0.0;

			double ChainDiffXX = 0.0;
			double ClvtIE = 0.0;
			double ClvtdsIE = 0.0;

			ClvtIE = usIE + Ytilted;
			ClvtdsIE = dsIE + Ytilted;

			if ( RENDATIA.xSecN <= 2 ) 
			{
				// With two or fewer sections, the meeting point is taken at the middle of the
				// first step, and its elevation as the mean of the two section tops.
				ChainDiffXX = Lplan - ( Ustation + 0.5 * RENDATIA.StepLength );

				RENDATIA.Efull = ( RENDATIA.Xsec2.Chan[ 1 ].TopChn + RENDATIA.Xsec1.Chan[ 1 ].TopChn ) / 2.0;
			} 
			else 
			{
				// Stations of the two latest sections are measured back from Lplan. They pair with
				// WSelev0 and Xsec1.WSelev to give a water surface line, which is intersected with
				// the top line.
				Sec1Station = Lplan - ( Ustation + (RENDATIA.xSecN - 3) * RENDATIA.StepLength );
				Sec2Station = Lplan - ( Ustation + (RENDATIA.xSecN - 2) * RENDATIA.StepLength );


				SolveIntersectionTwoLines( ref  ChainDiffXX,    // output
					ref  RENDATIA.Efull,
						  0.0 ,
						  ref  ClvtIE ,
						  ref  Lplan,
						  ref  ClvtdsIE ,
						  ref  Sec1Station,
						  ref  RENDATIA.WSelev0,
						  ref  Sec2Station,
						  ref  RENDATIA.Xsec1.WSelev,
						  ref  CalcNoSoln );

				if ( CalcNoSoln == -1 ) 
				{
					//                           ... Don't continue calc. because the intersection solution has errored

					RENDATIA.Efull = 0.0;
					RENDATIA.Lfull = 0.0;
					Engine.Current.DataOK = -1;
					Engine.Current.DataReader.Messages.AddFatalErrorMessage( FatalErrorMessageKeys.NoIntersectionSolution,  Engine.Current.CurrentHeader.Clone()  );
					return;
				}
			}

			// When both sections are at or above their tops, the distance is measured to the
			// second section's station instead.
			if ( RENDATIA.Xsec1.WSelev >= RENDATIA.Xsec1.Chan[1].TopChn && RENDATIA.Xsec2.WSelev >= RENDATIA.Xsec2.Chan[1].TopChn ) 
			{
				ChainDiffXX = Lplan - Sec2Station;
			}

			// Converts horizontal distance to length along the slope by dividing by cos(atan(S)).
			// For S = 0.05 the cosine is 0.99875, so 100 becomes 100.125.
			a = System.Math.Atan( CulvertSlope );
			Alpha = System.Math.Cos( a );

			if ( CulvertSlope == 0.0 || Alpha == 0.0 ) 
			{
				RENDATIA.Lfull = ChainDiffXX;
			} 
			else 
			{
				RENDATIA.Lfull = ChainDiffXX / Alpha;
			}

			// A negative length falls back to the distance left after xSecN - 1 steps, with Efull
			// set to the top at Xsec2.
			if ( RENDATIA.Lfull < 0.0 ) 
			{
				RENDATIA.Lfull = Lplan - ( RENDATIA.xSecN - 1 ) * RENDATIA.StepLength;
				RENDATIA.Efull = RENDATIA.Xsec2.Chan[ 1 ].TopChn;
			}
			
			// Lfull never exceeds the barrel length. At that limit Efull is set to the downstream
			// top.
			if ( RENDATIA.Lfull >= Lbarrel ) 
			{
				RENDATIA.Lfull = Lbarrel;
				RENDATIA.Efull = ClvtdsIE;
			}
		}
		#endregion

		#region SolveWeightedFlow

		/// <summary>
		/// Splits QTotal among subchannels in proportion to conveyance. Example: Q 100 with K 100
		/// and K 300 gives 25 and 75. A single subchannel takes all of QTotal, and zero total
		/// conveyance gives zero flows.
		/// </summary>
		private void SolveWeightedFlow (ref HGLxSection HGLxSec)
		{
			int j = 0;

			// .... Compute weighted flow for each subchannel

			if ( HGLxSec.nSubChan <= 1 ) 
			{
				HGLxSec.Chan[ 1 ].Qsub = HGLxSec.QTotal;
				return; 
			}

			for ( j = 1; j <= HGLxSec.nSubChan ; j++ ) 
			{
				if ( HGLxSec.kTotal > 0.0 ) 
				{
					HGLxSec.Chan[ j ].Qsub = HGLxSec.QTotal * ( HGLxSec.Chan[ j ].Ksub / HGLxSec.kTotal );
				} 
				else 
				{
					HGLxSec.Chan[ j ].Qsub = 0.0;
				}
			}
		}

		#endregion

		#region SolveWeightedVelocity

		/// <summary>
		/// Velocity in each subchannel is its flow over its area, set to zero when dry.
		/// </summary>
		private void SolveWeightedVelocity (ref HGLxSection HGLxSec)
		{
			int j = 0;

			// .... Compute velocity for each subchannel 

			for ( j = 1; j <= HGLxSec.nSubChan ; j++ ) 
			{
				if ( HGLxSec.Chan[ j ].ASub > 0.0 ) 
				{
					HGLxSec.Chan[ j ].Vsub = HGLxSec.Chan[ j ].Qsub / HGLxSec.Chan[ j ].ASub;
				} 
				else 
				{
					HGLxSec.Chan[ j ].Vsub = 0.0;
				}
			}
		}
		#endregion

		#region StandardStepTwoSections

		/// <summary>
		/// Solves Xsec2's water surface by bisection. The bracket starts as [invert, top] of Xsec2,
		/// so guesses never go above the top. Each trial computes Xsec2 from the guess and applies
		/// the energy balance to get a computed surface. The loop stops when the two agree within
		/// WSeps or when MaxLoops is reached.
		/// </summary>
		private void StandardStepTwoSections (ref HGLtype RENDATIA)
		{
			double WS2last = 0.0;
			double TopChnX = 0.0;
			double ieX = 0.0;
			int ChanType = 0;
			double UppLimitWSstep = 0.0;

			double WSelevGuess = 0.0;
			double WSError = 0.0;

			// Called once per step before the loop, because it adds Lsub to Station cumulatively.
			SolveChannelSegSlopeAndStation(  ref RENDATIA.Xsec2,   ref  RENDATIA.Xsec1 );

			WSelevGuess = RENDATIA.Xsec1.WSelev;
			TopChnX = RENDATIA.Xsec2.Chan[ 1 ].TopChn;
			ieX = RENDATIA.Xsec2.Chan[ 1 ].ie;

			ChanType = RENDATIA.Xsec2.Chan[ 1 ].mChanType;
			switch ( ChanType ) 
			{
				case 1:
					//------------------------------------------------ Circle
					UppLimitWSstep = RENDATIA.Xsec2.Chan[ 1].ie + 0.9382 * RENDATIA.Xsec2.Chan[ 1 ].Diam;

					if ( WSelevGuess > UppLimitWSstep ) WSelevGuess = UppLimitWSstep;
					break;

				case 2:
					break;

			}

			// The large starting error makes the loop run at least once whenever MaxLoops is
			// positive.
			WSError = 9999.0;
			RENDATIA.CalcLoop = 0;

			//...Start a loop that will improve the initial guess ...

			while ( System.Math.Abs(WSError ) > RENDATIA.WSeps && RENDATIA.CalcLoop < RENDATIA.MaxLoops ) 
			{
				//... Calculations required for each Water Surface Elevation iteration

				SolveStandardStepVariables( ref WSelevGuess, ref RENDATIA.Xsec2, ref RENDATIA.GloCritD, ref RENDATIA.CritDerror );

				SolveKratio( ref RENDATIA );

				SolveFlowWeightedLength(  ref RENDATIA );

				SolveAverageFrictionSlope(  ref RENDATIA );

				SolveEnergyHeadLoss( ref RENDATIA );
				
				SolveWSelevation( ref RENDATIA );

				WSError = RENDATIA.Xsec2.WSelev - WSelevGuess;

				// A computed surface at or above the guess raises the lower bound; otherwise the
				// upper bound drops. The first guess is Xsec1's surface, and every later guess is
				// the bracket midpoint.
				if ( WSError >= 0.0 ) 
				{
					ieX = WSelevGuess;
				} 
				else 
				{
					TopChnX = WSelevGuess;
				}

				// Holds the last guess tried, which TreatForNonConvergence compares with the top.
				WS2last = WSelevGuess;
				WSelevGuess = ( ieX + TopChnX ) / 2.0;

				RENDATIA.CalcLoop = RENDATIA.CalcLoop + 1;
			}

			// ... Make sure all state variables have been reinitialized

			RENDATIA.Lfull = 0.0;
			TreatForNonConvergence( ref RENDATIA, ref WS2last );
			TrackMinMaxKratio( ref RENDATIA );
            CheckHydraulicJump(ref RENDATIA);

		}
		#endregion

		#region TreatForNonConvergence

		/// <summary>
		/// Sets OverTop to -1 when the section reaches the barrel top. If the loop ran out of
		/// iterations with the last guess within WSeps of the top, the true surface lies above the
		/// bracket, so the result is treated as overtopping. Any other non-converged case re-solves
		/// the section at critical elevation and stores that as its water surface.
		/// </summary>
		private void TreatForNonConvergence (ref HGLtype RENDATIA,
												       ref double WS2last)
		{
			double WSelev = 0.0;

			RENDATIA.OverTop = 0;
			if ( RENDATIA.CalcLoop >= RENDATIA.MaxLoops ) 
			{
				if ( System.Math.Abs( WS2last - RENDATIA.Xsec2.Chan[ 1 ].TopChn) <= RENDATIA.WSeps ) 
				{
					RENDATIA.OverTop = -1;
				} 
				else 
				{
					WSelev = RENDATIA.Xsec2.WScrit;

					SolveStandardStepVariables( ref WSelev, ref RENDATIA.Xsec2, ref RENDATIA.GloCritD, ref RENDATIA.CritDerror );
					SolveKratio( ref RENDATIA );

					RENDATIA.Xsec2.WSelev = WSelev;
				}
			} 
			else 
			{
				if ( RENDATIA.Xsec2.WSelev >= RENDATIA.Xsec2.Chan[ 1 ].TopChn ) 
				{
					RENDATIA.OverTop = -1;
				}
			}
		}
		#endregion

		#region TrackMinMaxKratio

		/// <summary>
		/// Widens the running KratioMin and KratioMax over all steps. Their starting values are set
		/// outside these methods.
		/// </summary>
		private void TrackMinMaxKratio (ref HGLtype RENDATIA)
		{
			// ..... Store values for KratioMin and KratioMax for inlet structure control calcs

			if ( RENDATIA.Kratio < RENDATIA.KratioMin ) 
			{
				RENDATIA.KratioMin = RENDATIA.Kratio;
			}
			if ( RENDATIA.Kratio > RENDATIA.KratioMax ) 
			{
				RENDATIA.KratioMax = RENDATIA.Kratio;
			}
		}
		#endregion

		#region CheckHydraulicJump

		/// <summary>
		/// A jump is flagged when the flow goes from above critical at Xsec1 to at or below
		/// critical at Xsec2. This method only sets the flags; SolveStandardStepVariables and
		/// InitializeCrossSection clear SecHjump.
		/// </summary>
		private void CheckHydraulicJump (ref HGLtype RENDATIA)
		{

			if ( ( RENDATIA.Xsec1.WSelev > RENDATIA.Xsec1.WScrit ) && ( RENDATIA.Xsec2.WSelev ) <= RENDATIA.Xsec2.WScrit ) 
			{
				RENDATIA.Xsec2.SecHjump = -1;
				RENDATIA.Hjump = -1;
			}
		}
		#endregion

        #region SolveKratio

        private void SolveKratio(ref HGLtype RENDATIA)
        {
            // ... Calculate Kratio = Kdown/Kup to check for rapidly or slowly varying flow

            if (RENDATIA.Xsec1.kTotal > 0.0)
            {
                // A ratio far from 1 means conveyance changes sharply across the step.
                RENDATIA.Kratio = RENDATIA.Xsec2.kTotal / RENDATIA.Xsec1.kTotal;
            }
            else
            {
                // .... Reservoir end condition has zero conveyance

                RENDATIA.Kratio = 1.0;
            }
        }
		#endregion

		#region SolveAverageFrictionSlope

		/// <summary>
		/// Each section's friction slope is (Q/K)^2, or zero when its conveyance is zero. Example:
		/// Sf1 0.004 and Sf2 0.001 give 0.0025 by simple average, 0.002 by geometric mean and
		/// 0.0016 by harmonic mean. If exactly one slope is zero, the geometric and harmonic means
		/// are zero. When both are zero the method returns early without storing the section
		/// slopes.
		/// </summary>
		private void SolveAverageFrictionSlope (ref HGLtype RENDATIA)
		{
			double Sf2 = 0.0;
			double Sf1 = 0.0;

			if ( RENDATIA.Xsec1.kTotal > 0.0 ) 
			{
				Sf1 = System.Math.Pow( RENDATIA.Xsec1.QTotal / RENDATIA.Xsec1.kTotal, 2.0 );
			} 
			else 
			{
				Sf1 = 0.0;
			}

			if ( RENDATIA.Xsec2.kTotal > 0.0 ) 
			{
				Sf2 = System.Math.Pow( RENDATIA.Xsec2.QTotal / RENDATIA.Xsec2.kTotal, 2.0 );
			} 
			else 
			{
				Sf2 = 0.0;
			}

			if ( Sf1 <= 0.0 && Sf2 <= 0.0 ) 
			{
				RENDATIA.Sfavg = 0.0;
				return;
			}

			RENDATIA.Xsec1.Sf = Sf1;
			RENDATIA.Xsec2.Sf = Sf2;

			switch ( RENDATIA.Sfmethod ) 
			{
				case 1: 
					//-------------------------------------------------- Simple Average
					RENDATIA.Sfavg = ( Sf1 + Sf2 ) / 2.0;
					break;

				case 2: 
					//-------------------------------------------------- Geometric Mean
					RENDATIA.Sfavg = Math.Pow( ( Sf1 * Sf2 ), ( 1.0 / 2.0 ) );
					break;

				case 3: 
					//-------------------------------------------------- Harmonic Mean
					RENDATIA.Sfavg = 2.0 * ( Sf1 * Sf2 ) / ( Sf1 + Sf2 );
					break;

				default: 
					//-------------------------------------------------- (Sum Q / Sum K)^2
					RENDATIA.Sfavg = System.Math.Pow( ( RENDATIA.Xsec1.QTotal + RENDATIA.Xsec2.QTotal ) / ( RENDATIA.Xsec1.kTotal + RENDATIA.Xsec2.kTotal ), ( 2.0 ) );
					break;
			}
		}
		#endregion
		#region SolveChannelSegSlopeAndStation

		/// <summary>
		/// Bed slope is (invert2 - invert1) / Lsub, so a higher invert at Xsec2 gives a positive
		/// value. Example: 101, 100 and Lsub 50 give 0.02. A non-positive Lsub gives zero slope.
		/// Station is advanced by Lsub on each call.
		/// </summary>
		private void SolveChannelSegSlopeAndStation (ref HGLxSection HGLxSec2, 
														         ref HGLxSection HGLxSec1)
		{
			int j = 0;

			for ( j = 1; j <= HGLxSec2.nSubChan; j++ ) 
			{
				if ( HGLxSec2.Chan[j].Lsub <= 0.0 ) 
				{
					HGLxSec2.Chan[j].Schn = 0.0; 
				} 
				else 
				{
					HGLxSec2.Chan[j].Schn = ( HGLxSec2.Chan[j].ie - HGLxSec1.Chan[j].ie ) / HGLxSec2.Chan[j].Lsub;
				}
				HGLxSec2.Chan[j].Station += HGLxSec2.Chan[j].Lsub;
			}
		}
		#endregion

		#region SolveEnergyHeadLoss

		/// <summary>
		/// Head loss is friction (Lwtd times Sfavg) plus the other-loss coefficient times the
		/// change in alpha-weighted velocity head. That second term is negative when the velocity
		/// head drops from Xsec1 to Xsec2, and a coefficient of zero or less removes it.
		/// </summary>
		private void SolveEnergyHeadLoss (ref HGLtype RENDATIA)
		{
			RENDATIA.SfLoss = (RENDATIA.Lwtd) * (RENDATIA.Sfavg);

			if ( RENDATIA.oLossCoeff <= 0.0 ) 
			{
				RENDATIA.oLoss = 0.0;
			} 
			else 
			{
				RENDATIA.oLoss = RENDATIA.oLossCoeff * ( RENDATIA.Xsec2.ALPHA * RENDATIA.Xsec2.VHavg - RENDATIA.Xsec1.ALPHA * RENDATIA.Xsec1.VHavg);
			}

			RENDATIA.He = RENDATIA.SfLoss + RENDATIA.oLoss;
		}
		#endregion

		#region SolveFlowWeightedLength

		/// <summary>
		/// Reach length weighted by flow. The mean of each subchannel's flows at the two sections
		/// weights its Lsub. Example: Lsub 100 and 120 with mean flows 30 and 10 give 4200/40 =
		/// 105. A single subchannel, or zero total flow, uses Chan[1].Lsub.
		/// </summary>
		private void SolveFlowWeightedLength (ref HGLtype RENDATIA)
		{
			int j = 0;              // counter
			double SUMflowWeightedDelL = 0.0;

			double TotalAvgFlow = 0.0;

			if ( RENDATIA.Xsec2.nSubChan <= 1 ) 
			{
				RENDATIA.Lwtd = RENDATIA.Xsec2.Chan[1].Lsub;
				return; 
			}

			// Sized past nSubChan because the subchannels are indexed from 1.
			double[] AvgFlow = new double[RENDATIA.Xsec2.nSubChan + 3];

			TotalAvgFlow = 0.0;

			for ( j = 1; j <= RENDATIA.Xsec2.nSubChan; j++ ) 
			{
				AvgFlow[j] = ( RENDATIA.Xsec1.Chan[j].Qsub + RENDATIA.Xsec2.Chan[j].Qsub ) / 2.0;
				TotalAvgFlow = TotalAvgFlow + AvgFlow[j];
			}

			if ( TotalAvgFlow <= 0.0 ) 
			{
				RENDATIA.Lwtd = RENDATIA.Xsec2.Chan[1].Lsub;
				return; 
			}

			SUMflowWeightedDelL = 0.0;

			for ( j = 1; j <= RENDATIA.Xsec2.nSubChan; j++ ) 
			{
				SUMflowWeightedDelL += RENDATIA.Xsec2.Chan[j].Lsub * AvgFlow[j];
			}

			RENDATIA.Lwtd = SUMflowWeightedDelL / TotalAvgFlow;
		}
		#endregion

		#region SolveWSelevation

		private void SolveWSelevation (ref HGLtype RENDATIA)
		{
			// The energy balance WS2 + a2*hv2 = WS1 + a1*hv1 + He is solved for WS2. It uses
			// Xsec2's alpha and velocity head from the current trial surface.
			RENDATIA.Xsec2.WSelev = RENDATIA.Xsec1.WSelev + RENDATIA.He + ( RENDATIA.Xsec1.ALPHA * RENDATIA.Xsec1.VHavg - RENDATIA.Xsec2.ALPHA * RENDATIA.Xsec2.VHavg );
		}
		#endregion
		#endregion
	}
}
