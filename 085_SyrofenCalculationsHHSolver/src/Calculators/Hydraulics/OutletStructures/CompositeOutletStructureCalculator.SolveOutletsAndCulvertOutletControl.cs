/*
 * Solves a composite outlet structure whose outlets are stored in a 1-based OutletX array and
 * linked by index: IDTWn names the outlet whose headwater serves as an outlet's tailwater, and
 * USID lists the upstream outlets feeding each one. SolveOutlets links culverts to the risers that
 * drain into them, then builds and checks the result tables. SeedTW sets starting headwater
 * brackets, and the valve and traversal helpers zero flow along connected chains.
 * ComputeComposite, Check_It and Add_Comp merge individual flows into the compound row nOutlets+1.
 * CALC_CLVT and the culvert routines compute barrel flow, including reverse flow, backwater
 * stepping and full-flow head loss.
 */
namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures
{
	using Syrofen.Calculations.HHSolver.Support;
	using System;
	using System.Windows.Forms;
	using Syrofen.Calculations.HHSolver.Library;	
	
	public partial class CompositeOutletStructureCalculator:HHCalculatorBase
		{

			/// <summary>
			/// For each culvert-type outlet i, scans every outlet j whose IDTWn is i and, when j is
			/// an inlet-box or standpipe type, stores j's index, area and invert on i as its
			/// connected riser. All outlets must carry a non-null Mesg before ComputeTable fills
			/// the tables and CheckOutOfRange reads QCerr.
			/// </summary>
			private void SolveOutlets(ref CalcOutletType[] OutletX, ref CalcDataType TWqp, ref int[,] USID, ref int[,] orgUSID, ref int[] USidOrg, ref double[] elv, ref double[] TWelv, ref double[,,] Txy, ref int[] tn)
			{
				// Starts null and is passed by reference, so ComputeTable supplies the array that
				// CheckOutOfRange then reads.
				int[,] QCerr=null;
				
				// Raises TWepsiter to a floor of 20; larger values are kept as they are.
				if (TWqp.OTL.TWepsiter < 20)
				{
					TWqp.OTL.TWepsiter = 20;
				}
				
				double upstreamRiserEntranceVelocityLossCoefficient=0;
				for (int i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
				{
					// Type codes are trimmed and upper-cased before comparison, so padding and
					// letter case do not matter.
					string capType=  OutletX[i].sType.TrimX().ToUpperInvariant();
					if (capType=="FRMOTCLVBX"||capType=="FRMOTCLVCR"
						||capType=="FRMCULVERTCIR"||capType=="FRMCULVERTBOX"||capType=="FRMCULVERTARCH"||capType=="FRMCULVERTELLIPSE")
					{
						for (int j = 1; j <= Engine.Current.Outfall.nOutlets; j++)
						{
							capType=  OutletX[j].sType.TrimX().ToUpperInvariant();
							// OutletX[j].IDTWn == i means j uses outlet i's headwater as its
							// tailwater, so j sits directly upstream of culvert i.
							if (OutletX[j].IDTWn==i)
							{
								if (capType=="FRMOTINLBX"||capType=="FRMOTSTAND")
								{
									OutletX[i].ConnectedRiserID=j;
									OutletX[i].ConnectedRiserArea=OutletX[j].Area;

									// The riser crest is the riser's invert; CALC_CLVT keeps the
									// riser entrance loss only when headwater plus that loss rises
									// above this crest.
									OutletX[i].ConnectedRiserCrest=OutletX[j].InvertElevation;
									OutletX[i].RiserEntraceVelocityLossCoefficient=upstreamRiserEntranceVelocityLossCoefficient;
									OutletX[j].RiserEntraceVelocityLossCoefficient=upstreamRiserEntranceVelocityLossCoefficient;									
									
									// Shared engine flag; it is set once any riser link is found
									// and is not cleared here.
									Engine.Current.Outfall.HasRiser=true;
								}
							}
						}
					}

					// CALC_CLVT later calls Qp.Mesg.IndexOf, so a null message would fail there;
					// this check stops the run before any table work starts.
					if (OutletX[i].Mesg == null )
					{
						throw new System.NullReferenceException();
					}
				}
				
				ComputeTable(ref TWqp,  ref OutletX,  ref USID,  ref orgUSID,  ref tn,  ref USidOrg,  ref QCerr,  ref TWelv,  ref elv,  ref Txy);
				CheckOutOfRange(ref QCerr, OutletX);
			}

			/// <summary>
			/// Seeds the headwater estimate and the bracket (bLow, bHi, bMiddle) for outlets
			/// 1..nOutlets−TwHw, and clears Q, Qflg and the previous and minimum headwaters. Only
			/// Qreverse values −1 and 0 are handled; any other value leaves OutletX unchanged.
			/// </summary>
			private void SeedTW(ref CalcOutletType[] OutletX, ref CalcDataType TWqp, ref CalcOutletType Qp, ref int[,] USID)
			{
				
				int i = 0;
				double BreakElev = 0;
				int zj = 0;
				int yy = 0;
				int zy = 0;
				int QFlow = Qp.Qreverse;
				
				switch (QFlow)
				{
					case -1:
						//Assign values to the reversed flow direction
						OutletX[0].strHWelev = Qp.Elev;
						OutletX[0].bLow = Qp.Elev;
						OutletX[0].bHi = TWqp.OTL.TW;
						// Number of outlets to seed; for example, nOutlets 5 and TwHw 1 seed
						// outlets 1 through 4.
						zy = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
						yy = 1;
						while (yy <= zy)
						{
							// BreakElev starts from the first upstream outlet's bLow, and the loop
							// below lowers it to the minimum bLow across the IDwsn upstream
							// entries.
							BreakElev = OutletX[USID[yy, 1]].bLow;
							// This value is temporary; bLow is overwritten with the clamped
							// BreakElev further down.
							OutletX[yy].bLow = OutletX[yy].strHWelev;
							
							// Step thru downstream outlets


							for (i = 1; i <= OutletX[yy].IDwsn; i++)
							{
								if (OutletX[USID[yy, i]].bLow <= BreakElev)
								{
									BreakElev = OutletX[USID[yy, i]].bLow;
								}
							}
							
							// The two checks clamp BreakElev into [Qp.Elev, TW]: with Elev 100 and
							// TW 105, a minimum of 98 becomes 100 and a minimum of 107 becomes
							// 105.
							if (BreakElev < Qp.Elev)
							{
								BreakElev = Qp.Elev;
							}
							
							if (BreakElev > TWqp.OTL.TW)
							{
								BreakElev = TWqp.OTL.TW;
							}
							
							OutletX[yy].bLow = BreakElev;
							OutletX[yy].bHi = TWqp.OTL.TW;
							// In reverse flow the starting headwater is the top of the bracket,
							// the tailwater.
							OutletX[yy].strHWelev = OutletX[yy].bHi;
							// Midpoint of the bracket; for example, bHi 105 and bLow 100 give
							// 102.5.
							OutletX[yy].bMiddle = (OutletX[yy].bHi + OutletX[yy].bLow) / 2.0F;
							OutletX[yy].strHWelevPrev = OutletX[yy].strHWelev;
							OutletX[yy].strHWelevMin = OutletX[yy].bLow;
							OutletX[yy].Qflg = 0;
							OutletX[yy].Q = 0;
							OutletX[yy].Qreverse = Qp.Qreverse;
							
							// Advances by one; the float addition is cast back to int.
							yy = (int) (yy + 1.0F);
						}
						
						
						break;
					case 0:
						//Assign values to the normal flow direction
						OutletX[0].strHWelev = TWqp.OTL.TW;
						zy = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
						
						zj = zy;

						// Walks from the highest index down, so an outlet whose IDTWn is 0 or
						// greater than yy reads a downstream headwater already seeded in this
						// pass. Outlet 0 holds the tailwater.
						for (yy = zj; yy >= 1; yy += - 1)
						{
							// The start is the larger of the invert and the downstream headwater,
							// capped at Qp.Elev: invert 101, downstream 99 and Elev 104 give 101,
							// while a downstream value of 106 is capped to 104.
							if (OutletX[yy].InvertElevation >= OutletX[OutletX[yy].IDTWn].strHWelev)
							{
								OutletX[yy].strHWelev = OutletX[yy].InvertElevation;
							}
							else
							{
								OutletX[yy].strHWelev = OutletX[OutletX[yy].IDTWn].strHWelev;
							}

							if (OutletX[yy].strHWelev > Qp.Elev)
							{
								OutletX[yy].strHWelev = Qp.Elev;
							}
							
							OutletX[yy].bLow = OutletX[yy].strHWelev;
							OutletX[yy].bHi = Qp.Elev;
							OutletX[yy].bMiddle = (OutletX[yy].bHi + OutletX[yy].bLow) / 2.0F;
							OutletX[yy].strHWelevPrev = OutletX[yy].strHWelev;
							// Saved so SetZeros can restore strHWelev to this floor when flow is
							// closed off.
							OutletX[yy].strHWelevMin = OutletX[yy].strHWelev;
							OutletX[yy].Qflg = 0;
							OutletX[yy].Q = 0;
							OutletX[yy].Qreverse = Qp.Qreverse;
						}
						
						break;
				}
			}

			/// <summary>
			/// Scans outlets 1..nOutlets−2 and returns true at the first outlet whose last upstream
			/// slot USID[i, IDwsn] is non-zero and whose IDTWn is non-zero; otherwise it returns
			/// false.
			/// </summary>
			private bool NotFlowPrecedence(ref CalcOutletType[] OutletX, ref int[,] USID)
			{
				bool NotFlowPrecedenceRet = false;
				// This function returns True if there is NO Flow Precedence.
				// Determine if there is any flow combination precedence
				
				int i = 0;

				NotFlowPrecedenceRet = false;
				
				i = 1;
				while (i <= Engine.Current.Outfall.nOutlets - 2)
				{
					if (USID[i, OutletX[i].IDwsn] != 0 && OutletX[i].IDTWn != 0)
					{
						NotFlowPrecedenceRet = true;
						// Setting i to nOutlets ends the loop after the increment that follows.
						i = Engine.Current.Outfall.nOutlets;
					}
					
					i += 1;
				}

				return NotFlowPrecedenceRet;
			}

			/// <summary>
			/// Zeroes Qp.Q, then clears the downstream chain from S and every upstream chain that
			/// reaches S, writing the message into column E. FlowDir −1 selects the reverse text;
			/// any other value selects the normal text.
			/// </summary>
			private void CloseValve(int FlowDir, ref CalcOutletType Qp, ref CalcOutletType[] OutletX, int S, ref int E, ref string[,] Mesg, ref int[,] USID)
			{
				
				// ASSESS OTHER FLOW PRECEDENCE
				string Msg = null;

				Qp.Q = 0;
				
				switch (FlowDir)
				{
					case - 1:
						//     2---TW2-1-----
						//             \  
						//              \ D1
						//               \C1-+-D2.
						Msg = "REVERSE: Flow is closed off";
						TraverseDS(S, ref E, ref OutletX, ref USID, ref Mesg, ref Msg);
						TraverseUS(S, ref E, ref OutletX, ref Mesg, ref Msg);

						break;
					default:
						//     2---TW2-1----
						//             /  
						//            / D1
						//         C1-+-D2-
						Msg = "Flow is closed off";
						TraverseDS(S, ref E, ref OutletX, ref USID, ref Mesg, ref Msg);
						TraverseUS(S, ref E, ref OutletX, ref Mesg, ref Msg);
						
						break;
				}
			}
			
			/// <summary>
			/// Follows IDTWn links downstream from S, zeroing each outlet in turn. It stops after
			/// an outlet with IDTWn 0, after an outlet other than S that was on before zeroing, or
			/// on reaching a junction that still has an upstream branch on. Index nOutlets itself
			/// is never zeroed here.
			/// </summary>
			private void TraverseDS(int S, ref int E, ref CalcOutletType[] OutletX, ref int[,] USID, ref string[,] Mesg, ref string Msg)
			{
				int sx = S;
				int es = 0;
				while (sx < Engine.Current.Outfall.nOutlets)
				{
					// Read before SetZeros clears On_Renamed, because the stop test needs the
					// earlier state.
					int wasOn = OutletX[sx].On_Renamed;
					SetZeros(ref sx, ref E, ref Mesg, ref Msg, ref OutletX);
					
					if ((OutletX[sx].IDTWn == 0) || (sx != S && wasOn == 1))
					{
						sx = Engine.Current.Outfall.nOutlets + 1;
					}
					else
					{
						sx = OutletX[sx].IDTWn;
						// At a junction, any upstream branch that is still on means the junction
						// keeps receiving flow, so the walk stops before zeroing it. S was already
						// zeroed, so S does not count as on.
						if (OutletX[sx].IDwsn >= 1)
						{
							es = 0;
							for (int i = 1; i <= OutletX[sx].IDwsn; i++)
							{
								// a US node is On_Renamed so don't override it
								if (OutletX[USID[sx, i]].On_Renamed == 1)
								{
									es = - 1;
								}
							}
							
							if (es == - 1)
							{
								//      5----------TW=====(root  
								//                 /  
								//                / D1
								//           C1--+--D2
								//      
								//      C1 is On_Renamed and therefore we don't traverse 
								//      back UP that leg (we exit and leave the other 
								//      leg to be handled  in the next iteration/For loop.
								sx = Engine.Current.Outfall.nOutlets + 1;
							}
						}
					}
				}
			}
			
			/// <summary>
			/// For each outlet from nOutlets−TwHw down to 1, follows IDTWn links to see whether the
			/// chain reaches S. If it does, every outlet on that path, S included, is zeroed, so
			/// all flow upstream of S ends at Q 0.
			/// </summary>
			private void TraverseUS(int S, ref int E, ref CalcOutletType[] OutletX, ref string[,] Mesg, ref string Msg)
			{
				int nRootTW = 0;
				int sx = 0;

				nRootTW = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
				
				for (int i = nRootTW; i >= 1; i += - 1)
				{
					int reached = 0;
					sx = i;
					
					if (sx == S)
					{
						reached = 1;
					}
					
					// The walk ends when it reaches S or an index of 0 or less; it relies on IDTWn
					// chains ending at 0.
					while (sx != S && sx > 0)
					{
						sx = OutletX[sx].IDTWn;
						
						if (sx == S)
						{
							reached = 1;
						}						
					}

					if (reached > 0)
					{
						sx = i;
						// S may be zeroed several times; repeated calls leave the same state.
						SetZeros(ref sx, ref E, ref Mesg, ref Msg, ref OutletX);
						
						while (sx != S)
						{
							sx = OutletX[sx].IDTWn;
							SetZeros(ref sx, ref E, ref Mesg, ref Msg, ref OutletX);
						}
					}
				}
			}

			/// <summary>
			/// Resets the outlet's headwater to its seeded minimum, sets Q to 0, turns it off and
			/// records Msg in Mesg[sX, E]; sX is not changed.
			/// </summary>
			private void SetZeros(ref int sX, ref int E, ref string[,] Mesg, ref string Msg, ref CalcOutletType[] OutletX)
			{
				OutletX[sX].strHWelev = OutletX[sX].strHWelevMin;
				OutletX[sX].Q = 0;
				Mesg[sX, E] = Msg;
				OutletX[sX].On_Renamed = 0;
			}
			
			/// <summary>
			/// Replaces Qp with a clone of outlet S while keeping the caller's Elev and Qreverse.
			/// It also copies the engine's E range and stamps E and S. TW ends up as TWqp.OTL.TW.
			/// </summary>
			private void GetOutlet(ref CalcOutletType Qp,ref CalcDataType TWqp, ref CalcOutletType[] OutletX,  int S,ref int E)
			{
				// Held in instance fields before Clone replaces the object that Qp refers to.
				this.TempTW = Qp.TW;
				this.TempElev = Qp.Elev;
				this.TempQReverse = Qp.Qreverse;
				
				Qp = OutletX[S].Clone();
				
				Qp.Emin = Engine.Current.Outfall.Emin;
				Qp.Emax = Engine.Current.Outfall.Emax;
				Qp.Eincr = Engine.Current.Outfall.Eincr;
				
				Qp.TW = this.TempTW;
				Qp.Elev = this.TempElev;
				Qp.Qreverse = this.TempQReverse;
				
				Qp.E = E;
				Qp.S = S;
				Qp.TW = TWqp.OTL.TW;
				
			}

/// <summary>
/// With TW switchbacks present, marks the compound cell as out of range with Q 0 and flag −2.
/// Otherwise, when S is not used in another outlet's precedence, folds S into the compound row via
/// Add_Comp. Add_Comp sets sCN to nOutlets+1 by reference, so the later writes and the caller's sCN
/// use that row.
/// </summary>
public void ComputeComposite(ref int E, int S, ref double Qprecedence, ref int TWmnBreaks, ref int sCN, ref string[,] D, ref double[,] QC, ref int[,] QCerr, ref CalcOutletType[] OutletX,ref CalcOutletType Qp)
			{
				
				string P_Sign = null;
				int UsedInPrecedence = 0;
				
				if (TWmnBreaks > 0)
				{
					//            Break in TW control.  A backwater situation may
					//            not be set up correctly -- out of range
					Qp.Q = 0;
					Qp.Qflg = - 2;
					D[sCN, E] = "OUT OF RANGE (TW SWITCHBACKS)";
					QC[sCN, E] = Qp.Q; //The OutCompTable
					QCerr[sCN, E] = Qp.Qflg;
				}
				else
				{
					Check_It(S, ref UsedInPrecedence, ref OutletX);
					if (UsedInPrecedence == 0)
					{
						// A " + " separator is added only when the cell already has text: an empty
						// cell becomes "A", and "A" becomes "A + B".
						P_Sign = (string.IsNullOrEmpty(D[sCN, E])?"":" + ");
						Add_Comp(ref E, S,ref Qprecedence, ref P_Sign, ref sCN, ref D, ref QC, ref QCerr, ref OutletX,ref Qp);
						QC[sCN, E] = Qprecedence;
						QCerr[sCN, E] = Qp.Qflg;
					}
				}
			}
			
/// <summary>
/// Sets UsedInPrecedence to 1 when outlet S and some outlet sy in 1..nOutlets−1 both have IDs
/// starting with "TW" and S's IDOut matches either sy's IDTW or, for sy other than S, sy's ID;
/// otherwise it is 0. The scan does not stop early.
/// </summary>
public void Check_It(int S,ref int UsedInPrecedence,ref CalcOutletType[] OutletX)
			{
				
				// Does this outfall have any flow precedence?
				// If this outfall is used in the precedence for any other
				// outfall, Q(s)= 0, it will be counted above.
				
				string IDoutSX = null;
				string IDoutSY = null;
				string IDoutSYC = null;

				int sy = 0;
				
				UsedInPrecedence = 0;
				IDoutSX = OutletX[S].IDOut.TrimX();
				
				for (sy = 1; sy <= Engine.Current.Outfall.nOutlets - 1; sy++)
				{
					// TW TW precedence. Used in flow comb.
					IDoutSY = OutletX[sy].IDTW.TrimX();
					if (IDoutSX == IDoutSY && OutletX[S].ID.IndexOf("TW") == 0 && OutletX[sy].ID.IndexOf("TW") == 0)
					{
						UsedInPrecedence = 1;
					}
					
					// TW precedence. Used in flow comb. for US it'll be zero.
					IDoutSYC = OutletX[sy].ID.TrimX();
					if (IDoutSX == IDoutSYC && S != sy && OutletX[S].ID.IndexOf("TW") == 0 && OutletX[sy].ID.IndexOf("TW") == 0)
					{
						UsedInPrecedence = 1;
					}
				}
			}
			
/// <summary>
/// Error codes decide the result. A compound flag of −2 yields Q 0 and out of range; a compound
/// flag of −1 copies S's Q, text and flag. Otherwise S's −2 yields out of range, and S's −1 keeps
/// the compound values. With no negative flags the two Q values are summed, for example 3.2 + 1.5 =
/// 4.7.
/// </summary>
public void Add_Comp(ref int E, int S,ref double Qprecedence,ref string P_Sign, ref int sCN,ref string[,] D,ref double[,] QC,ref int[,] QCerr,ref CalcOutletType[] OutletX, ref CalcOutletType Qp)
			{
				
				// We need to add compound outfalls if:
				//  1. The outfall is used in another outfall's flow precedence; and
				//  2. The other outfall's flow precedence is being used in
				//     Q equation for the current outfall. (i.e. Us(1).On = 1)
				// Addition (Compounding) is done by adding flow (Q) compounded
				// ID's, and Qflags.  Original Qflow and ID are used elsewhere and
				// We're only modifying the CN[sCN] row for a given Engine.Current.Outfall.Emax and sCN.
				
				sCN = Engine.Current.Outfall.nOutlets + 1;
				
				// Other negative codes match neither switch case and leave Qprecedence unchanged.
				if (QCerr[sCN, E] < 0 || QCerr[S, E] < 0)
				{
					if (QCerr[sCN, E] < 0)
					{
						switch (QCerr[sCN, E])
						{
							//eciTwTooLow
							case - 2:
								Qprecedence = 0;
								Qp.Qflg = - 2;
								SetOutRange(ref sCN, ref E, ref D);
								return;
							//eciQnegative
							case - 1:
								Qprecedence = QC[S, E];
								D[sCN, E] = D[S, E];
								Qp.Qflg = QCerr[S, E];
								break;
						}
						// Returns here for any negative compound flag, so S's flag is not
						// consulted afterwards.
						return;
					}

					switch (QCerr[S, E])
					{
						//eciTwTooLow
						case - 2:
							Qprecedence = 0;
							SetOutRange(ref sCN, ref E, ref D);
							Qp.Qflg = - 2;
							break;
						//eciQnegative
						case - 1:
							Qprecedence = QC[sCN, E];
							Qp.Qflg = QCerr[sCN, E];
							break;
					}
				}
				else
				{
					Qprecedence = QC[S, E] + QC[sCN, E];
					
					// S's description is appended only when S is on, although its Q is summed
					// either way.
					if (OutletX[S].On_Renamed == 1)
					{
						D[sCN, E] = D[sCN, E] + P_Sign + D[S, E];
					}
				}
			}
			
			/// <summary>
			/// Writes "OUT OF RANGE" only into a blank cell, so existing text is kept.
			/// </summary>
			public void SetOutRange(ref int syy, ref int eyy, ref string[,] D)
			{
				if (string.IsNullOrEmpty(D[syy, eyy].TrimX()))
				{
					D[syy, eyy] = "OUT OF RANGE";
				}
			}
			
		/// <summary>
		/// Runs the culvert calculation with Elev restored afterwards, then adds a riser entrance
		/// loss when a riser is linked. The loss is coefficient × (Q/riser area)² / 64.348. For
		/// example, K 0.5, Q 20 and area 4 give velocity 5 and a loss of about 0.194, shown as
		/// ".19".
		/// </summary>
		private void CALC_CLVT(string IDsx,ref CalcOutletType Qp, int Esolve,ref double Qflow,ref double HWcontrolElev, int SeriesReverse,ref int ClvtInletControl)
			{
				string tempMsg = "";
				// Saved because the calculation may replace Elev with strHWelev or with the
				// tailwater.
				Qp.KeepedElevation = Qp.Elev;

				Qp.RiserEntranceHeadLoss= 0;
				CALC_CLVTCalculation(ref IDsx, ref Qp, ref Esolve,ref Qflow,ref HWcontrolElev,ref SeriesReverse,ref ClvtInletControl);
				Qp.Elev = Qp.KeepedElevation;
				if (Qp.RiserEntraceVelocityLossCoefficient>0
					&& Qp.ConnectedRiserArea>0)
				{
					// Q here already includes the barrel count and any reverse sign; squaring
					// removes the sign.
					Qp.RiserEntranceVelocity=Qp.Q/Qp.ConnectedRiserArea;
					Qp.RiserEntranceHeadLoss =Qp.RiserEntraceVelocityLossCoefficient*Math.Pow(Qp.RiserEntranceVelocity,2)/64.348;

					// The loss is kept only if headwater plus loss exceeds both the riser crest
					// and the saved elevation; otherwise it is zero.
					if (Qp.strHWelev + Qp.RiserEntranceHeadLoss > Qp.ConnectedRiserCrest
						&& Qp.strHWelev + Qp.RiserEntranceHeadLoss > Qp.KeepedElevation)
					{
						//head loss is accurate
					}
					else
					{
						Qp.RiserEntranceHeadLoss=0;
					}
					
					
					if (Qp.Mesg.IndexOf("INLET CONTROL...  ")>-1)
					{
						tempMsg = Qp.RiserEntranceHeadLoss.ToString(".00");
				 
						Qp.Mesg=Qp.Mesg.TrimX() + " Hev=" + tempMsg;	 
					}

				}
				
			}

/// <summary>
/// Computes the flow for one culvert. It returns Q 0 when both water levels are at or below the
/// invert, when HW equals TW, or when there is no headwater. For reverse flow it swaps the two
/// barrel ends, calls CULVERTCONTROL, scales by the number of barrels, and restores the swapped
/// fields with Q negated.
/// </summary>
private void CALC_CLVTCalculation(ref string IDsx,ref CalcOutletType Qp, ref int Esolve,ref double Qflow,ref double HWcontrolElev, ref int SeriesReverse,ref int ClvtInletControl)
			{

				double savke = 0;
				double savitw = 0;
				double savslope = 0;
				double samplee = 0;
				double savhw = 0;
				double savtw = 0;
				double savihw = 0;
				int sav = 0;
				double dummy = 0;

				if (Qp.Qreverse == 0)
				{
					// Original Elev kept for normal flow; strHWelev is used instead when it is
					// above bLow.
					dummy = Qp.Elev;
					
					if (Qp.strHWelev > Qp.bLow)
					{
						Qp.Elev = Qp.strHWelev;
					}
				}
				
				sav = Qp.cInlet;

				// CASE 1 REVERSE Flow
				// IF headwater IS BELOW CHANNEL INLET AND tailwater REVERSES THE CHANNEL
				if (Qp.Elev <= Qp.InvertElevation && Qp.TW <= Qp.Elev && Esolve == 0 && !Qp.IsPrecedenceDownStream && !Qp.IsPrecedenceUpStream)
				{
					Qp.Mesg = "Upstream HW && DNstream TW < Inv.El";
					Qp.Qflg = - 1;
					Qp.Q = 0;
					return;
				}
				
				// headwater (Elevation - Invert)
				Qp.HW = Math.Round(Qp.Elev - Qp.InvertElevation, 6);
				
				//  HEADWATER/TAILWATER SURFACE ELEVATION ARE EQUAL
				if (Qp.Elev == Qp.TW && Esolve == 0 && (MasterQreverse != - 1))
				{
					Qp.Qreverse = 0;
					Qp.Mesg = "HW = TW elev";
					Qp.Qflg = 0;
					Qp.Q = 0;
					return;
				}

				// HEADWATER is less than TAILWATER , Reverse flow direction
				if ((Qp.Elev < Qp.TW && Esolve == 0) || (SeriesReverse == - 1 || Qp.Qreverse == - 1))
				{
					Qp.Qreverse = - 1;
					savihw = Qp.InvertElevation;
					savitw = Qp.dsIE;
					savslope = Qp.CSlp;
					savhw = Qp.Elev;
					// savtw holds the forward HW, not a tailwater; it goes back into HW on
					// restore.
					savtw = Qp.HW;
					samplee = Qp.TW;
					savke = Qp.Ke;
					
					Qp.InvertElevation = savitw;
					Qp.dsIE = savihw;
					// A zero slope stays zero; a non-zero slope is negated because the barrel is
					// traversed the other way.
					if (savslope != 0)
					{
						Qp.CSlp = - savslope;
					}
					Qp.Elev = samplee;
					// Headwater is measured from the downstream invert, now the entrance: TW 105
					// over dsIE 100 gives HW 5.
					Qp.HW = samplee - savitw;
					// Kr replaces Ke as the entrance loss for the reversed direction.
					Qp.Ke = Qp.Kr;
					Qp.TW = savhw;
				}
				else
				{
					Qp.Qreverse = 0;
					if (Qp.HW <= 0.001 && Esolve == 0 && !Qp.IsPrecedenceDownStream && !Qp.IsPrecedenceUpStream)
					{
						Qp.Mesg = "No headwater";
						Qp.Qflg = 0;
						Qp.Q = 0;
						return;
					}
				}
				Qp.Qflg = 0;
				CULVERTCONTROL(IDsx,ref Qp, 0, Esolve,ref Qflow,ref HWcontrolElev,ref ClvtInletControl, ref sav);

				// Scales a single-barrel Q to all barrels, for example 12 × 3 = 36.
				Qp.Q *= Qp.nBarrels;
				
				//reverse
				if (Qp.Qreverse == - 1)
				{
					Qp.InvertElevation = savihw;
					Qp.dsIE = savitw;
					Qp.CSlp = savslope;
					Qp.Elev = savhw;
					Qp.HW = savtw;
					Qp.TW = samplee;
					Qp.Ke = savke;
					// A negative Q tells callers the flow runs in reverse.
					Qp.Q = - Qp.Q;
				}
				
				//restore
				if (Qp.Qreverse == 0)
				{
					Qp.Elev = dummy;
				}
			}
			
		/// <summary>
		/// Runs the backwater profile and chooses the headwater. With no full-flow length it uses
		/// the outlet-end water surface plus (1+Ke) times the velocity head. Otherwise it uses
		/// Efull plus the full-barrel loss, with Ko zeroed on CLVT. Finally it builds the message
		/// and copies the results to the out parameters.
		/// </summary>
		private void CulvertOutletControl(int mChanType, ref int ControlCalc, ref CalcOutletType CLVT, ref double HWelevOutletControl, ref int CritControl, ref double Lfull, ref double Vcoeff, ref double VHoutAvg, ref int nSections)
			{
				HGLtype RENDATIA = Syrofen.Calculations.HHSolver.Support.HGLtype.New();
				
				double Ytilted = 0;
				string OutletControlMsg = null;
				double ClvtLength = 0;
				// Only GetOutletControlMsg sets this to −1, on critical-depth control.
				CritControl = 0;

				CulvertBackwater(ref mChanType, ref ControlCalc, ref RENDATIA, ref CLVT, ref Ytilted);

				//Inlet Control
				if (RENDATIA.Lfull <= 0)
				{
					RENDATIA.Hfull = 0;
					CulvertBackwaterEntranceLossHW(ref RENDATIA.Vcoeff, ref CLVT.Ke, ref RENDATIA.Hbackwtr, ref RENDATIA.Xsec2.VHavg, ref RENDATIA.Xsec2.WSelev, ref RENDATIA.HWelev);
					GetOutletControlMsg(0, ref CLVT.Qreverse, ref RENDATIA, ref CritControl, ref OutletControlMsg);
				}
				else
				{
					//Outlet Control
					RENDATIA.Hbackwtr = 0;
					CLVT.Ko = 0;
					
					// The local ClvtLength fills the Kv slot and is set to 1 by
					// CulvertFullBarrelVcoeff.
					CulvertFullFlowWSelev(ref RENDATIA.HWelev, ref RENDATIA.Hfull, ref RENDATIA.Efull, ref RENDATIA.Lfull, ref CLVT.CulvertLength, ref CLVT.Qg, ref CLVT.Afull, ref CLVT.Rfull, ref CLVT.nclvt, ref CLVT.Ke, ref CLVT.Ko, ref ClvtLength, ref CLVT.Kb, ref RENDATIA.Vcoeff, ref RENDATIA.Xsec2.VHavg);

					GetOutletControlMsg(1, ref CLVT.Qreverse, ref RENDATIA, ref CritControl, ref OutletControlMsg);
				}

				string tempMsg = "" ;
				// Formatted with default ToString, so full precision appears after " Hev=".
				tempMsg = CLVT.RiserEntranceHeadLoss.ToString();
				CLVT.Mesg=OutletControlMsg + " Hev="+tempMsg;
				
				HWelevOutletControl = RENDATIA.HWelev;
				Lfull = RENDATIA.Lfull;
				Vcoeff = RENDATIA.Vcoeff;
				VHoutAvg = RENDATIA.Xsec2.VHavg;
				nSections = RENDATIA.nXsections;
			}
			/// <summary>
			/// Fills RENDATIA with the barrel's water profile. It returns early when the barrel is
			/// full over its whole length, under critical-depth control, or on complete
			/// submergence. Otherwise it repeats standard-step passes, refining the sections until
			/// the conveyance ratios fall within 0.8–1.6, the water surface settles within WSeps,
			/// or the section limits are reached.
			/// </summary>
			private void CulvertBackwater(ref int mChanType, ref int ControlCalc, ref HGLtype RENDATIA, ref CalcOutletType CLVT, ref double Ytilted)
			{
				double TEMP = 0;
				int nStandardOutput = 0;
				int TheEnd = 0;
				int RepeatStandard = 0;
				int Recalc = 0;
				int SectionsDone = 0;
				int nsavex = 0;
				double Xsect = 0;
				int MaxNXpoints = 0;
				double Ka = 0;
				double Kb = 0;
				double savedWSelev = 0;
				int ii = 0;
				double[] sav = null;
				int Msg = 0;
				int array_size = 0;

				ii = 2;
				array_size = ii;
				// A placeholder of size 3; each non-repeat pass allocates a new array, while a
				// repeat pass reuses the previous one.
				sav = new double[array_size + 1];

				RENDATIA.Hjump = 0;
				
				Ka = 0.8;
				Kb = 1.6;
				MaxNXpoints = 2500;
				// Sentinel that makes the first pass's water-surface difference large.
				savedWSelev =  - 999999;

				AssignCLVTinputToRENDATIA(ref mChanType, ref RENDATIA, ref CLVT, ref Ytilted);				
				SetMaxSections(ref RENDATIA.MaxSections, ref RENDATIA.WSeps, ref CLVT.CulvertLength);
				SetNumberXsections(ref RENDATIA, ref CLVT);
				CheckForCompleteSubmergence(ref RENDATIA, ref CLVT.TW, ref CLVT.InvertElevation, ref CLVT.dsIE, ref CLVT.CulvertLength, ref Ytilted, ref CLVT.Qg);
				
				if (RENDATIA.Lfull >= CLVT.CulvertLength)
				{
					//    **** culvert IS full for the entire length ****
					RENDATIA.Xsec2.WSelev = CLVT.InvertElevation + Ytilted;
					
					return;
				}
				
				//    DETERMINE WATER SURFACE ELEVATION AT THE OUTLET
				if (ControlCalc == - 1)
				{
					CulvertCritDepthControl(mChanType, ref RENDATIA.Lfull, ref RENDATIA.Xsec2.VHavg, ref RENDATIA.Xsec2.WScrit, ref RENDATIA.Xsec2.WSelev, ref CLVT, ref Msg);
					return;
				}
				// GRADUALLY VARIED FLOW
				
				Xsect = 0;
				RepeatStandard = 0;
				Recalc = 0;
				TheEnd = - 1;
				while (TheEnd == - 1)
				{
					// Reset each pass; the ratio test after the section loop reads these bounds.
					RENDATIA.KratioMin = 1000000000.0f;
					RENDATIA.KratioMax =  - 1000000000.0f;
					Recalc = Recalc + 1; 
					if (RepeatStandard == 1)
					{
						//       ****  INTERSECTION WITH RENDATIA IS BETWEEN XSECT. ****
						nStandardOutput = 2;
						DecreaseStepForIntersect(ref nStandardOutput, ref sav, ref Xsect, ref TEMP, ref MaxNXpoints, ref CLVT.Lplan, ref CLVT.InvertElevation, ref RENDATIA);
					}
					else
					{
						TEMP = 1.0F;
						if (Recalc > 1)
						{
							(RENDATIA.nXsections) = (int)(10.0F * Math.Pow(2.0F, (Recalc - 1))) + 1;
							if (RENDATIA.nXsections > RENDATIA.MaxSections)
							{
								// ****  FIRST CALCULATION DID NOT CONVERGE   ****
								//    ****  INCREASE NUMBER OF X SECTIONS      ****
								//    *** allow no more than specified maximum # of XSECTIONS **
								RENDATIA.nXsections = RENDATIA.MaxSections;
							}
						}
						SetCLVToutfallElev(ref RENDATIA.Xsec1, ref CLVT.Lplan, ref RENDATIA.Lunsubmrg, ref RENDATIA.IEunsubmrg, ref CLVT.InvertElevation, ref CLVT.dsIE, ref CLVT.CSlp, ref CLVT.TW, ref Ytilted, ref CLVT.Qg, ref CLVT.nclvt, ref CLVT.Rfull, ref CLVT.Afull, ref nsavex);
						if (nsavex == - 1)
						{
							//       **** COMPLETE SUBMERGENCE OF CULVERT ****
							RENDATIA.Lfull = CLVT.CulvertLength;
							RENDATIA.Efull = CLVT.dsIE + Ytilted;
							// On full submergence, Efull is never below the tailwater.
							if (RENDATIA.Efull <= CLVT.TW)
							{
								RENDATIA.Efull = CLVT.TW;
							}
							
							return;
						}
						
						// Sized nXsections+3 so indices 1..nXsections are valid.
						array_size = Convert.ToInt32(RENDATIA.nXsections + 3);
						sav = new double[array_size];
						// For example, an unsubmerged length of 100 with 11 sections gives a step
						// of 10.
						RENDATIA.StepLength = RENDATIA.Lunsubmrg / Convert.ToDouble(RENDATIA.nXsections - 1);
						sav[1] = RENDATIA.IEunsubmrg;
						sav[RENDATIA.nXsections] = CLVT.InvertElevation;
						
						//       *** Beginning depths for nSec's 2 thru nSec-1 ***

						for (nStandardOutput = 2; nStandardOutput <= RENDATIA.nXsections - 1; nStandardOutput++)
						{
							RENDATIA.xSecN = nStandardOutput;
							// Linear interpolation of inverts: with IEunsubmrg 95, invert 100 and
							// 11 sections, section 6 gets 95 + 5/10 × 5 = 97.5.
							sav[RENDATIA.xSecN] = RENDATIA.IEunsubmrg + Convert.ToDouble(RENDATIA.xSecN - 1) / Convert.ToDouble(RENDATIA.nXsections - 1) * (CLVT.InvertElevation - RENDATIA.IEunsubmrg);
						}
						
						SetCLVTsectionElev(sav[1], Ytilted, RENDATIA.Xsec1);
						RENDATIA.InitialRENDATIA = 0;
					}
					// Incremented before use, so the first step pairs sections 1 and 2.
					nStandardOutput = 1;
					SectionsDone = 0;
					while (SectionsDone == 0)
					{
						nStandardOutput++;
						RENDATIA.xSecN = nStandardOutput;
						StandardStepInitialize(ref RENDATIA);
						// An engine data error aborts the whole backwater calculation.
						if (Engine.Current.DataOK == - 1)
						{
							return;
						}
						SetCLVTsectionElev(sav[RENDATIA.xSecN], Ytilted, RENDATIA.Xsec2);
						RENDATIA.Xsec2.Chan[1].Lsub = RENDATIA.StepLength;
						StandardStepTwoSections(ref RENDATIA);
						RENDATIA.Lfull = 0;
						if (RENDATIA.OverTop == - 1)
						{
							// TEMP is the step-length threshold for solving the pipe-top
							// intersection directly; it starts at 1.0.
							if (RENDATIA.StepLength <= TEMP || RENDATIA.nXsections >= MaxNXpoints)
							{
								SolveHGLtopIntersection(ref RENDATIA, ref Xsect, ref CLVT.Lplan, ref CLVT.CulvertLength, ref CLVT.InvertElevation, ref CLVT.dsIE, ref CLVT.CSlp, ref Ytilted);
								RENDATIA.Xsec2.WSelev = RENDATIA.Efull;
								// Pushing the index past nXsections ends the section loop.
								nStandardOutput = RENDATIA.nXsections + 1;
							}
							else
							{
								DecreaseStepForIntersect(ref nStandardOutput, ref sav, ref Xsect, ref TEMP, ref MaxNXpoints, ref CLVT.Lplan, ref CLVT.InvertElevation, ref RENDATIA);
							}
						}
						
						if (RENDATIA.Xsec2.CritD > 0 || RENDATIA.Xsec1.NoConverge > 0)
						{
							RENDATIA.GloCritD = RENDATIA.Xsec1.CritD;
							RENDATIA.CritDerror = RENDATIA.Xsec1.NoConverge;
						}

						// Critical-depth control applies only after more than four sections and
						// when Qg is below Capacity.
						if (RENDATIA.Xsec2.WSelev <= RENDATIA.Xsec2.WScrit && nStandardOutput > 4 && CLVT.Qg < CLVT.Capacity)
						{
							CulvertCritDepthControl(mChanType, ref RENDATIA.Lfull, ref RENDATIA.Xsec2.VHavg, ref RENDATIA.Xsec2.WScrit, ref RENDATIA.Xsec2.WSelev, ref CLVT, ref Msg);
							RENDATIA.Xsec2.Chan[1].ie = CLVT.InvertElevation;
							RENDATIA.Xsec2.Chan[1].Depth = RENDATIA.Xsec2.WSelev - CLVT.InvertElevation;
							return;
						}
						
						if (nStandardOutput >= RENDATIA.nXsections)
						{
							SectionsDone = - 1;
						}
					}
					TheEnd = 0;
					// Refinement is only for automatically generated sections that are below the
					// maximum.
					if (RENDATIA.UsrDefSecs == 0 && RENDATIA.nXsections < RENDATIA.MaxSections)
					{
						if (RENDATIA.KratioMin < Ka || RENDATIA.KratioMax > Kb)
						{
							//KRATIO tests for INLET CONTROL.
							if (Math.Abs(RENDATIA.Xsec2.WSelev - savedWSelev) > RENDATIA.WSeps)
							{
								TheEnd = - 1;
							}
						}
					}
					
					//This one is for an edge condition 
					if (RENDATIA.Lfull > 0 || Math.Abs(Convert.ToInt32(RENDATIA.Efull)) > 0)
					{
						double TEMPprev = CLVT.Lplan - RENDATIA.Lfull - Xsect;
						if (TEMPprev <= RENDATIA.StepLength && TEMP > 0.1 && RENDATIA.nXsections < MaxNXpoints)
						{
							RepeatStandard = 1;
							TheEnd = - 1;
							// From 1.0 the threshold goes to 0.2 and then to 0.04, after which the
							// > 0.1 test stops further repeats, unless DecreaseStepForIntersect
							// changes TEMP.
							TEMP /= 5.0F;
						}
					}
					savedWSelev = RENDATIA.Xsec2.WSelev;
				}
			}
			
			/// <summary>
			/// For example, Ke 0.5, velocity head 0.4 and water surface 102 give Vcoeff 1.5 and a
			/// headwater of 102.6.
			/// </summary>
			private void CulvertBackwaterEntranceLossHW(ref double Vcoeff, ref double Ke, ref double Hbackwtr, ref double VHavg, ref double WSelev, ref double HWelev)
			{
				
				Vcoeff = 1 + Ke;
				Hbackwtr = Vcoeff * VHavg;
				
				HWelev = WSelev + Hbackwtr;
			}
			
			/// <summary>
			/// Builds the result text in feet. Type 0 labels critical-depth control (setting
			/// CritControl −1) or backwater control, followed by velocity head and depth, with a
			/// hydraulic-jump tail overriding the rest. Type 1 labels full flow with Lfull,
			/// velocity head and head loss. FlowDir 0 means normal flow; any other value gives the
			/// reverse wording; unknown types give an empty string.
			/// </summary>
			private void GetOutletControlMsg(int OutletControlType,ref int FlowDir, ref HGLtype RENDATIA, ref int CritControl,ref string CalcMsg)
			{
				
				string TempMsg = null;
				string TEMPS = null;
				string TEMP2 = null;
				string Hp = null;
				string Lp = null;
				string Xp = null;
				
				string Msg = null;
				string Unit = null;
				string msgLen = null;


				//Hq = 2  V2=3
				//Hv = 3 V2<>3
				
				Unit = "ft";
				msgLen = "ft";
				
				Unit = Unit.TrimX();
				msgLen = msgLen.TrimX();
				
				TEMPS = RENDATIA.Xsec2.VHavg.ToString("0.000");
				TEMPS = TEMPS.TrimX();
				
				
				switch (OutletControlType)
				{
					case 0:
						//    *** inlet control ***
						TEMP2 = RENDATIA.Lunsubmrg.ToString("0.0");
						// Depth above the section-2 invert, to three decimals.
						Xp = (RENDATIA.Xsec2.WSelev - RENDATIA.Xsec2.Chan[1].ie).ToString("0.000");
						Xp = Xp.TrimX() + msgLen;
						TEMP2 = "  Lbw= " + TEMP2.TrimX() + Unit;
						Hp = "Vh= " + TEMPS + msgLen;
						Msg = "";
						if (RENDATIA.Xsec2.WSelev <= RENDATIA.Xsec2.WScrit)
						{
							CalcMsg = "CRIT.DEPTH CONTROL  ";
							Lp = "  Dcr= ";
							if (FlowDir == 0)
							{
								Msg = "   CRIT.DEPTH";
							}
							else
							{
								Msg = "   REVERSE";
							}
							
							CritControl = - 1;
						}
						else
						{
							if (FlowDir == 0)
							{
								CalcMsg = "BACKWATER CONTROL.. ";
								Lp = "  hwDi= ";
							}
							else
							{
								CalcMsg = "REVERSE BACKWATER.. ";
								Lp = "  twDi= ";
							}
							
							Msg = TEMP2;
						}

						if (RENDATIA.Hjump == - 1)
						{
							Msg = "  H.JUMP IN PIPE";
						}
						
						CalcMsg = CalcMsg + Hp + Lp + Xp + Msg;
						break;
					case 1:
						//    *** outlet control ***
						
						if (FlowDir == 0)
						{
							CalcMsg = "FULL FLOW...";
						}
						else
						{
							CalcMsg = "REVERSE FULL: ";
						}
						// Default ToString, so Lfull and Hfull appear unrounded.
						Lp = RENDATIA.Lfull.ToString();
						Hp = RENDATIA.Hfull.ToString();
						TempMsg = "Lfull=" + Lp.TrimX() + Unit + "  Vh=" + TEMPS + msgLen + "  HL=" + Hp.TrimX() + msgLen;
						
						CalcMsg = CalcMsg + TempMsg;
						break;
					default:
						CalcMsg = "";
						break;
				}
			}
			
			/// <summary>
			/// Headwater elevation equals the full-flow elevation plus the full-barrel head loss.
			/// </summary>
			private void CulvertFullFlowWSelev(ref double HWelev, ref double Hfull, ref double Efull, ref double Lfull, ref double Lbarrel, ref double Q, ref double Afull, ref double Rfull, ref double nclvt, ref double Ke, ref double Ko, ref double Kv, ref double Kb, ref double Vcoeff, ref double Vh)
			{
				Hfull = CulvertFullBarrelHeadLoss(ref Q, ref Lfull, ref Afull, ref Ke, ref Ko, ref Kv, ref Kb, ref Vcoeff, ref Vh);
				
				HWelev = Efull + Hfull;
			}
			
			/// <summary>
			/// Velocity head (Q/Afull)² / 64.348 times the loss coefficient: Q 40 and area 8 give
			/// about 0.389, and with Vcoeff 2.5 the loss is about 0.97.
			/// </summary>
			private double CulvertFullBarrelHeadLoss(ref double Q, ref double Lfull, ref double Afull, ref double Ke, ref double Ko, ref double Kv, ref double Kb, ref double Vcoeff, ref double Vh)
			{
				double CulvertFullBarrelHeadLossRet = 0;
				
				Vh = Math.Pow(Q / Afull, 2) / 64.348;
				Vcoeff = CulvertFullBarrelVcoeff(ref Lfull, ref Ke, ref Ko, ref Kv, ref Kb);
				
				CulvertFullBarrelHeadLossRet = Vh * Vcoeff;
				
				return CulvertFullBarrelHeadLossRet;
			}
			
			/// <summary>
			/// Kv is forced to 1 and written back; friction adds Kb × Lfull, for example 0.02 × 50
			/// = 1.0, so Ke 0.5 and Ko 0 give 2.5.
			/// </summary>
			private double CulvertFullBarrelVcoeff(ref double Lfull, ref double Ke, ref double Ko, ref double Kv, ref double Kb)
			{
				double CulvertFullBarrelVcoeffRet = 0;
				
				double Vcoeff = 0;
				double Hfric = 0;
				Kv = 1;
				
				Hfric = Kb * Lfull;
				Vcoeff = Kv + Ke + Ko + Hfric;
				
				CulvertFullBarrelVcoeffRet = Vcoeff;
				
				return CulvertFullBarrelVcoeffRet;
			}
			
	

		}
	
}
