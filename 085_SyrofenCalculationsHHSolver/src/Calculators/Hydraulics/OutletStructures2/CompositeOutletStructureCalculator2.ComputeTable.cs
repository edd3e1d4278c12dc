/*
 * Builds the tailwater/headwater tables for a composite outlet. ComputeTable loops over each
 * tailwater curve. For each curve it resets the per-curve arrays and calls SpecialCases. It then
 * steps through every elevation event, solving directly with ComputeAllCurves when tailwater is
 * constant, or through ConvergeTw when tailwater varies. After the events it saves the curve with
 * SaveTWcurves and AddTWcurveToCalcTable. ComputeOneStructure fills one structure/event cell of
 * the flow, message and error-flag arrays through RANGE and Get_Q, and CheckOutOfRange turns -2
 * error flags in Qerr into fatal messages. Array sizes and loop bounds come from
 * Engine.Current.Outfall, so its counts must be set before ComputeTable runs.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.SupportObjects;
using Syrofen.Domain.Collections;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2
{
	/// <summary>
	/// CompositeOutlet
	/// </summary>
	public partial class CompositeOutletStructureCalculator2 : HHCalculatorBase
	{
		#region CompositeOutlet protected methods

		/// <summary>
		/// Arrays are used 1-based throughout, which is why each allocation adds "+ 1 + 1". Qerr is
		/// reallocated here and again for each curve, so the caller's reference ends up pointing at
		/// the last curve's flags. On an exception, USID, orgUSid, USidOrg, TWelv and tn are
		/// replaced by two-element arrays before rethrowing.
		/// </summary>
		private void ComputeTable(ref CalcDataType TWqp, 
			ref CalcOutletType[] OutletX, 
			ref int[,] USID, 
			ref int[,] orgUSid,
			ref int[] tn,	
			ref int[] USidOrg,
			ref int[,] Qerr, 
			ref double[] TWelv, 
			ref double[] elv, 
			ref double[,,] Txy)
		{
			// repos indexes into this table list. It stays 0 unless a channel cross-section table
			// is matched below, so the first Hc allocation uses entry 0 and needs at least one
			// entry to exist.
			CalcTableType[] CALCpointer = Engine.Current.CALCpointer;

			int En = 0;

			CalcOutletType Qp = CalcOutletType.New();

			int repos = 0;
			IDataHeader formConFile = null;

			int LostID = 0;
			double[, ,] Hc = null;
			double hcValue = 0.0;
			int ts = 0;
			int te = 0;

			string[] Wteq = null;
			string MsgX4 = null;
			string[,] Txyc = null;
			string[,] TxyErrorNote = null;
			string[] strSplit = null;
			double[,] xValue = null;
			double[,] yValue = null;
			int[,] TxyOK = null;
			int[,] lcheck = null;
			string MsgX = null;
			string MsgX2 = null;
			string MsgX3 = null;
			double hGlast = 0;
			int DSstructure = 0;
			int lastI = 0;
			double TWupr = 0;
			double TWguess = 0;
			double[] hGtmp = null;
			double[] wgTmp = null;
			string[,] Mx = null;
			double[] lXC = null;
			double[] lYC = null;
			double[] lCurveX = null;
			int liRow = 0;
			int liCol = 0;
			int liCount = 0;
			double SaveLx = 0;
			double SaveLy = 0;
			double[,] Ltx = null;
			double[,] Lty = null;
			double[] Lwt = null;
			double[,] Lelv = null;
			double[] hgSolution = null;
			double[] TWsolution = null;
			double[,] LCurve = null;
			CalcDataType mTemp = CalcDataType.New();
			int[] ltn = null;
			double[,] LTxy = null;
			double Switch = 0;
			double OldLat = 0;
			int Breaks = 0;
			double ML_TW = 0;
			double ML_HG = 0;
			int Ngroups = 0;
			int NRows = 0;
			int NCols = 0;
			int nnn = 0;
			int Olm1 = 0;
			double CAMAX = 0;
			int LargeNum = 0;
			int LargeNum2 = 0;

			mTemp.Initialize();
			Qp.Initialize();

			int I = 0;
			double OldBigQ = 0;
			// The LargeNum-sized arrays are small starting allocations; most are replaced further
			// down with sizes taken from Outfall. For example, Etotal = 10 gives a second
			// dimension of 10 + 7 + 1 = 18.
			LargeNum = 1;
			LargeNum2 = 6;
			nnn = 7;
			Ngroups = 25;
			// MxTemp is fixed at 8 x 8 (LargeNum2 + 2) and is only handed to ConvergeTw.
			string[,] MxTemp = new string[LargeNum2 + 1 + 1, LargeNum2 + 1 + 1];
			Olm1 = 10;
			NRows = 3;
			LCurve = new double[Ngroups + 1 + 1, Olm1 + 1 + 1];
			Lwt = new double[NRows + 1 + 1];
			Txyc = new string[LargeNum + 1 + 1, LargeNum + 1 + 1];
			TxyErrorNote = new string[LargeNum + 1 + 1, LargeNum + 1 + 1];
			xValue = new double[LargeNum + 1 + 1, LargeNum + 1 + 1];
			LTxy = new double[LargeNum + 1 + 1, LargeNum + 1 + 1];
			Lty = new double[LargeNum + 1 + 1, LargeNum + 1 + 1];
			Lelv = new double[LargeNum + 1 + 1, LargeNum + 1 + 1];
			Ltx = new double[LargeNum + 1 + 1, LargeNum + 1 + 1];
			yValue = new double[LargeNum + 1 + 1, LargeNum + 1 + 1];
			hGtmp = new double[LargeNum + 1 + 1];
			wgTmp = new double[LargeNum + 1 + 1];
			TxyOK = new int[LargeNum + 1 + 1, LargeNum + 1 + 1];
			lcheck = new int[LargeNum + 1 + 1, LargeNum + 1 + 1];
			double[] outletTmp = new double[LargeNum + 1 + 1];
			ltn = new int[LargeNum + 1 + 1];
			Wteq = new string[LargeNum + 1 + 1];
			strSplit = new string[LargeNum + 1 + 1];
			Wteq = new string[nnn + 1 + 1];
			lCurveX = new double[LargeNum + 1 + 1];
			double[] lCurveY = new double[LargeNum + 1 + 1];
			TWsolution = new double[LargeNum + 1 + 1];
			double[] elvSolution = new double[LargeNum + 1 + 1];
			Hc = new double[CALCpointer[repos].nGroups + 1 + 1, CALCpointer[repos].nRows + 2 + 1, CALCpointer[repos].nCols + 1 + 1];
			string[] strTemp = new string[LargeNum + 1 + 1];
			string[] strTemp2 = new string[LargeNum2 + 1 + 1];
			Mx = new string[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.nEndMsg + 1 + 1];
			Txyc = new string[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
			TxyErrorNote = new string[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
			strSplit = new string[Engine.Current.Outfall.MaxElevs + 1 + 1];
			xValue = new double[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
			yValue = new double[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
			Qerr = new int[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
			TxyOK = new int[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
			lcheck = new int[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
			outletTmp = new double[Engine.Current.Outfall.nOutlets + 2 + 1];
			ltn = new int[Engine.Current.Outfall.nOutlets + 2 + 1];
			hGtmp = new double[Engine.Current.Outfall.Etotal + 7 + 1];
			wgTmp = new double[Engine.Current.Outfall.Etotal + 7 + 1];
			double[] pairX = new double[Engine.Current.Outfall.MaxPairs + 2 + 1];
			double[] pairY = new double[Engine.Current.Outfall.MaxPairs + 2 + 1];
			lXC = new double[Engine.Current.Outfall.MaxPairs + 2 + 1];
			lYC = new double[Engine.Current.Outfall.MaxPairs + 2 + 1];
			lCurveX = new double[Engine.Current.Outfall.PndElev + 2 + 1];
			lCurveY = new double[Engine.Current.Outfall.PndElev + 2 + 1];
			LTxy = new double[Engine.Current.Outfall.nOutlets + 3 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
			Lty = new double[Engine.Current.Outfall.nOutlets + 3 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
			Lelv = new double[Engine.Current.Outfall.nOutlets + 3 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
			Ltx = new double[Engine.Current.Outfall.nOutlets + 3 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
			// The buffer for head solutions holds TWepsiter + 21 entries.
			hgSolution = new double[TWqp.OTL.TWepsiter + 21];


			try
			{
				TWqp.mSolve = 2;
				// Qp starts from a clone of the first outlet and is then reused as the working
				// outlet for every event and curve.
				Qp = OutletX[1].Clone();

				double OldHG = 0;

				// The channel table is loaded only for a variable tailwater whose FormChan is a
				// cross-section table by elevation or by flow. Otherwise repos, ts, te and hcValue
				// stay 0 and mIE/mTopChn keep their incoming values.
				if (TWqp.OTL.TailwaterIsConstant == false && TWqp.OTL.FormChan != null)
				{
					if (TWqp.OTL.FormChan.FormType == DataType.Tbl_FCROSS_ELV || TWqp.OTL.FormChan.FormType == DataType.Tbl_FCROSS_Q)
					{
						formConFile = TWqp.OTL.FormChan;
						repos = Engine.Current.CalcTableData.FindCalcTableMatch(formConFile);

						// If no stored calc table matches the channel form, DataOK is set to -1
						// and nothing is computed.
						if (repos == -1)
						{
							Engine.Current.DataOK = -1;
							return;
						}

						// Hc is resized to the matched table's groups, rows and columns, and
						// ReadCalcTable then fills it in place.
						Hc = new double[CALCpointer[repos].nGroups + 1 + 1, CALCpointer[repos].nRows + 1 + 1 + 1, CALCpointer[repos].nCols + 1 + 1];
						Engine.Current.CalcTableData.ReadCalcTable(repos, Hc);
						hcValue = 0.0004;

						// te picks the column of Hc read for the channel limits: column 1 for a
						// stage table, column 2 for a flow table. ts holds the other column.
						if (TWqp.OTL.FormChan.FormType == DataType.Tbl_FCROSS_ELV)
						{
							// stage table
							ts = 2;
							te = 1;
						}
						else
						{
							// flow table
							ts = 1;
							te = 2;
						}

						TWqp.mTopChn = 0;
						TWqp.mIE = 0;

						// mIE and mTopChn come from the first and last rows of group 1 in column
						// te. With nRows = 5 they are Hc[1,1,te] and Hc[1,5,te]. With no rows both
						// stay 0.
						if (CALCpointer[repos].nRows >= 1)
						{
							TWqp.mIE = Hc[1,1,te];
							TWqp.mTopChn = Hc[1,CALCpointer[repos].nRows,te];
						}
					}
				}

				#region Iterations for each TW (1..ML_TWcurves)

				//// Loop for each TW to develop TW/Hw curve
				MsgX = "";
				int U = 0;
				int j = 0;
				// One pass per tailwater curve. When nTWcurves is 0 the loop body never runs, and
				// only the final step-finished notification is sent.
				for (j = 1; j <= TWqp.OTL.nTWcurves; j++)
				{
					#region Update status bar (when network)
					Engine.Current.EngineConfiguration.EngineFeedback.OnCalculationStepStarted();

					// In network mode the status shows the fixed (1, -1). Otherwise it shows curve
					// j + 1 of nTWcurves, and only when there is more than one curve.
					if (Engine.Current.ComputeNetwork)
					{
						Engine.Current.UpdateStatus(true, 1, -1);
					}
					//// Update Program Status Bar
					else if (TWqp.OTL.nTWcurves > 1)
					{
						Engine.Current.UpdateStatus(true, j + 1, TWqp.OTL.nTWcurves);
					}
					#endregion

					#region Initialize Arrays for each curve

					// Reallocating these per curve keeps text, values and flags from the previous
					// curve out of the next one.
					Txyc = new string[Engine.Current.Outfall.nOutlets + 2 + 1,Engine.Current.Outfall.Etotal + 7 + 1];
					TxyErrorNote = new string[Engine.Current.Outfall.nOutlets + 2 + 1,Engine.Current.Outfall.Etotal + 7 + 1];
					strSplit = new string[Engine.Current.Outfall.MaxElevs + 1 + 1];
					xValue = new double[Engine.Current.Outfall.nOutlets + 2 + 1,Engine.Current.Outfall.Etotal + 7 + 1];
					yValue = new double[Engine.Current.Outfall.nOutlets + 2 + 1,Engine.Current.Outfall.Etotal + 7 + 1];
					Qerr = new int[Engine.Current.Outfall.nOutlets + 2 + 1,Engine.Current.Outfall.Etotal + 7 + 1];
					TxyOK = new int[Engine.Current.Outfall.nOutlets + 2 + 1,Engine.Current.Outfall.Etotal + 7 + 1];
					lcheck = new int[Engine.Current.Outfall.nOutlets + 2 + 1,Engine.Current.Outfall.Etotal + 7 + 1];

					StringExtensions.Initialize(Txyc);
					StringExtensions.Initialize(TxyErrorNote);
					StringExtensions.Initialize(strSplit);

					#endregion

					//// Compute Logic for 1 TW point
					TWqp.OTL.TWi = j;

					#region Updat status bar (when not in network)

					int I_2 = 0;

					if (TWqp.OTL.nTWcurves > 1)
					{
						if (this.OutletStatusExit(true, (j), TWqp.OTL.nTWcurves))
						{
							return;
						}

						// Outlet loops cover only the first nOutlets − TwHw outlets. For example,
						// nOutlets = 4 and TwHw = 1 gives outlets 1..3.
						U = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;

						// Each outlet's IDwsn upstream entries in USID are copied back from
						// orgUSid, so every curve starts from the original upstream lists. This
						// happens only when there are several curves.
						for (I_2 = 1; I_2 <= U; I_2++)
						{
							for (int j1 = 1; j1 <= OutletX[I_2].IDwsn; j1++)
							{
								USID[I_2, j1] = orgUSid[I_2, j1];
							}
						}

						// OutOfRange is cleared per curve. CheckOutOfRange sets it to 1 when it
						// finds a -2 flag.
						Engine.Current.Outfall.OutOfRange = 0;
					}

					#endregion

					U = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;

					// DrownZone is cleared for every counted outlet before the events, because
					// ComputeOneStructure zeroes flows of upstream structures when a downstream
					// one has DrownZone 2.
					for (I_2 = 1; I_2 <= U; I_2++)
					{
						OutletX[I_2].DrownZone = 0;
					}

					#region Compute Logic for One Event
					////*** Loop for all Events for each TW
					//// Check for TW/pond w.s. special cases
					//// Rearrange TW/storm, if necessary
					//// Fix Falses TW/HW
					SpecialCases(ref Qp, ref OutletX, ref Mx, ref I, ref TWqp, ref TWelv, ref En, ref hGlast, ref LostID, ref TxyErrorNote, ref xValue, ref lcheck, ref CAMAX, ref TWupr, ref hGtmp, ref wgTmp, ref Txyc, ref yValue, ref tn, ref lXC, ref lYC, ref USID, ref Qerr, ref TxyOK, ref Ltx, ref liRow, ref liCol, ref SaveLx, ref SaveLy, ref Lelv, ref liCount, ref Lty, ref hgSolution, ref Lwt, ref LCurve, ref MsgX, ref MsgX2, ref MsgX3, ref mTemp, ref ltn, ref LTxy, ref USidOrg, ref Olm1, ref NRows, ref Mx, ref DSstructure, ref OldLat, ref NCols, ref ML_HG, ref ML_TW, ref Breaks, ref repos, ref Hc, ref ts, ref te, ref Switch, ref hcValue, ref OldBigQ, ref MsgX4, ref OldHG, ref Txy);

					// A variable tailwater starts each curve at the channel invert mIE, which is 0
					// when no cross-section table was loaded.
					if (TWqp.OTL.TailwaterIsConstant == false)
					{
						TWqp.OTL.TW = TWqp.mIE;
					}

					for (I = 1; I <= Engine.Current.Outfall.Etotal; I++)
					{
						if (Engine.Current.ComputeNetwork == false && TWqp.OTL.nTWcurves == 1)
						{
							Engine.Current.UpdateStatus(true, I + 1, Engine.Current.Outfall.Etotal);
						}

						if (TWqp.OTL.nTWcurves == 1 && this.OutletStatusExit(true, I, Engine.Current.Outfall.Etotal))
						{
							return;
						}

						// Every event restarts OldHG at TWepsMin and loads its elevation and event
						// number into Qp. It also clears the inlet-off and reverse-flow markers.
						OldHG = TWqp.OTL.TWepsMin;
						Qp.Elev = elv[I];
						Qp.E = I;
						Qp.InletOff = 0;
						Qp.Qreverse = 0;
						U = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;

						// Qprev holds each outlet's previous-event flow. Event 1 has no
						// predecessor, so it gets the sentinel -9999999.
						for (nnn = 1; nnn <= U; nnn++)
						{
							if (I == 1)
							{
								OutletX[nnn].Qprev = -9999999;
							}
							else
							{
								OutletX[nnn].Qprev = OutletX[nnn].Q;
							}
						}

						if (TWqp.OTL.TailwaterIsConstant)
						{
							TWqp.OTL.TW = TWelv[TWqp.OTL.TWi];
							Qp.TW = TWqp.OTL.TW;
							// The pond-minus-tailwater difference is rounded to 6 places before
							// the sign test. For example, 100.0000004 − 100.0000006 = −0.0000002
							// rounds to 0, so Qreverse stays 0. Only a difference that is still
							// negative after rounding marks reverse flow (-1).
							if (Math.Round(Qp.Elev - TWqp.OTL.TW, 6) >= 0)
							{
								Qp.Qreverse = 0;
							}
							else
							{
								Qp.Qreverse = -1;
							}

							// CheckValve runs after Qreverse is set and before the curves are
							// computed.
							this.CheckValve(Qp, OutletX);
							ComputeAllCurves(ref I, ref En, ref hGlast, ref LostID, ref TxyErrorNote, ref xValue, ref lcheck, ref CAMAX, ref TWupr, ref hGtmp, ref wgTmp, ref Txyc, ref yValue, ref Mx, ref Txy, ref tn, ref lXC, ref lYC, ref USID, ref Qerr, ref TxyOK, ref Ltx, ref liRow, ref liCol, ref SaveLx, ref SaveLy, ref Lelv, ref liCount, ref TWguess, ref Lty, ref hgSolution, ref Lwt, ref LCurve, ref MsgX, ref MsgX2, ref MsgX3, ref mTemp, ref ltn, ref LTxy, ref USidOrg, ref OutletX, ref Qp, ref TWqp, ref Olm1, ref NRows);
							// With a constant tailwater, the recorded head for the event is the
							// tailwater itself, with a zero second value.
							hGtmp[I] = TWqp.OTL.TW;
							wgTmp[I] = 0;
						}
						else // TW is a variable
						{
							// A variable tailwater is found iteratively by ConvergeTw, which
							// receives the channel table (Hc, ts, te, repos) and MxTemp.
							this.ConvergeTw(ref OldLat, ref OldHG, ref NCols, ref ML_HG, ref ML_TW, ref TWqp, ref Breaks, ref Qp, ref OutletX, ref Mx, ref I, ref TWguess, ref TWelv, ref En, ref hGlast, ref LostID, ref TxyErrorNote, ref xValue, ref lcheck, ref CAMAX, ref TWupr, ref hGtmp, ref wgTmp, ref Txyc, ref yValue, ref tn, ref lXC, ref lYC, ref USID, ref Qerr, ref TxyOK, ref Ltx, ref liRow, ref liCol, ref SaveLx, ref SaveLy, ref Lelv, ref liCount, ref Lty, ref hgSolution, ref Lwt, ref LCurve, ref MsgX, ref MsgX2, ref MsgX3, ref mTemp, ref ltn, ref LTxy, ref USidOrg, ref Olm1, ref NRows, ref MxTemp, ref DSstructure, ref repos, ref Hc, ref ts, ref te, ref Switch, ref hcValue, ref OldBigQ, ref MsgX4, ref Txy);
						}
					} //// next I

					#endregion
					// SaveTWcurves runs once all events of the curve are done, before its x values
					// are read out below.
					SaveTWcurves(ref lastI, ref LTxy, ref Lty, ref Lelv, ref Ltx, ref yValue, ref xValue, ref TxyErrorNote, ref Txyc, ref Qerr, ref lcheck, ref Mx, ref hGtmp, ref wgTmp, ref OutletX);

					int i2 = Engine.Current.Outfall.Etotal;

					// Row nOutlets + 1 of xValue is copied into a 1-based array for events
					// 1..Etotal. It is passed to AddTWcurveToCalcTable together with this curve's
					// tailwater TWelv[j], the event elevations, hGtmp and the last outlet.
					double[] sortedX = new double[i2 + 2];
					int I_3 = 0;
					for (I_3 = 1; I_3 <= i2; I_3++)
					{
						sortedX[I_3] = xValue[Engine.Current.Outfall.nOutlets + 1,I_3];
					}
					//// Add TW/HG curve to pass back data
					AddTWcurveToCalcTable((TWOutfallType) TWqp.OTL.TWoutfallType, i2, TWelv[j], elv, sortedX, hGtmp, OutletX[Engine.Current.Outfall.nOutlets], TWqp.OTL.FormEQTWseries, TWqp.OTL.OutletCurveType);
					Engine.Current.EngineConfiguration.EngineFeedback.OnCalculationStepFinished();
				} //// j = 1 to ML_TWcurves

				#endregion

				// With showProgress false, this call only signals that the calculation step
				// finished.
				this.OutletStatusExit(false, 0, 0);
			}
			catch (Exception Ex)
			{
				//// Catch-all for all other errors
				USID = new int[LargeNum + 1,LargeNum + 1];
				// The caller's ref arrays are replaced by two-element arrays, and the local work
				// arrays are cleared before the error is rethrown.
				orgUSid = new int[LargeNum + 1,LargeNum + 1];
				USidOrg = new int[LargeNum + 1];
				TWelv = new double[LargeNum + 1];
				tn = new int[LargeNum + 1];

				Array.Clear(strTemp, 0, strTemp.Length);
				Array.Clear(Lwt, 0, Lwt.Length);
				Array.Clear(TWsolution, 0, TWsolution.Length);
				Array.Clear(TxyErrorNote, 0, TxyErrorNote.Length);
				Array.Clear(strSplit, 0, strSplit.Length);
				Array.Clear(lCurveX, 0, lCurveX.Length);
				Array.Clear(outletTmp, 0, outletTmp.Length);
				Array.Clear(Mx, 0, Mx.Length);
				Array.Clear(Lty, 0, Lty.Length);
				Array.Clear(Lelv, 0, Lelv.Length);
				Array.Clear(ltn, 0, ltn.Length);
				Array.Clear(Ltx, 0, Ltx.Length);
				Array.Clear(Txyc, 0, Txyc.Length);
				Array.Clear(elvSolution, 0, elvSolution.Length);
				Array.Clear(lCurveY, 0, lCurveY.Length);
				Array.Clear(xValue, 0, xValue.Length);
				Array.Clear(lcheck, 0, lcheck.Length);
				Array.Clear(yValue, 0, yValue.Length);
				Array.Clear(Qerr, 0, Qerr.Length);
				Array.Clear(hGtmp, 0, hGtmp.Length);
				Array.Clear(wgTmp, 0, wgTmp.Length);
				Array.Clear(TxyOK, 0, TxyOK.Length);
				Array.Clear(LTxy, 0, LTxy.Length);
				Array.Clear(LCurve, 0, LCurve.Length);
				Array.Clear(Wteq, 0, Wteq.Length);
				Array.Clear(strTemp2, 0, strTemp2.Length);
				Array.Clear(lXC, 0, lXC.Length);
				Array.Clear(pairX, 0, pairX.Length);
				Array.Clear(lYC, 0, lYC.Length);
				Array.Clear(pairY, 0, pairY.Length);

				// A DataOK of -100 already set elsewhere is preserved; any other value becomes -1.
				if (Engine.Current.DataOK != -100)
				{
					Engine.Current.DataOK = -1;
				}
				throw Ex;
			}
		}

		/// <summary>
		/// check Q for out of range errors and replace Q and message with
		/// standard out of range if necessary.
		/// </summary>
		/// <param name="Qerr">Qerr</param>
		/// <param name="OutletX">OutletX</param>
		private void CheckOutOfRange(ref int[,] Qerr, CalcOutletType[] OutletX)
		{
			int E = 0;
			int U = 0;
			IDataHeader srcDataHdr = null;

			bool exitFor = false;
			// Each outlet 1..nOutlets is scanned across events 1..Etotal. The first -2 flag sets
			// OutOfRange to 1 and stops that outlet's scan, so each outlet adds at most one
			// message.
			for (U = 1; U <= Engine.Current.Outfall.nOutlets; U++)
			{
				exitFor = false;
				for (E = 1; E <= Engine.Current.Outfall.Etotal; E++)
				{
					// Check for Out of range error flag
					if ((Qerr[U, E] == (int) -2))
					{
						Engine.Current.Outfall.OutOfRange = 1;
						exitFor = true;
						break;
					}
				}

				if (exitFor == true)
				{
					srcDataHdr = OutletX[U].FormCurrent.Clone();

					// The type is trimmed and uppercased before comparing. FRMOTWRXY outlets
					// report a discharge outside the input range; every other type reports the
					// general out-of-range message. Both messages carry a clone of the outlet's
					// FormCurrent and its ID.
					switch (OutletX[U].sType.Trim().ToUpper())
					{
						case "FRMOTWRXY":
							Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.DischargeOutsideInputRange, new object[] {srcDataHdr, OutletX[U].ID});
							break;
						default:
							Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.OutOfRange, new object[] {srcDataHdr, OutletX[U].ID});
							break;
					}
				}
			}
		}

		/// <summary>
		/// determine if calculation has been interrupted
		/// </summary>
		/// <param name="showProgress">show progress indicator</param>
		/// <param name="Progress">current progress</param>
		/// <param name="Total">total # of events to process</param>
		private bool OutletStatusExit(bool showProgress, int Progress, int Total)
		{
			// When showProgress is true, the status is updated with the given progress and total.
			// Otherwise the step-finished feedback is sent. The shown code returns false in both
			// cases.
			if (showProgress)
			{
				Engine.Current.UpdateStatus(false, Progress, Total);
			}
			else
			{
				Engine.Current.EngineConfiguration.EngineFeedback.OnCalculationStepFinished();
			}
			return false;
		}

		/// <summary>
		/// initialize flow and flow status flag
		/// </summary>
		/// <param name="Qp">Current Outlet</param>
		private void INITIALIZEqflg(CalcOutletType Qp)
		{
			// Only Q and Qflg are cleared. Mesg keeps its earlier text, which the riser checks in
			// ComputeOneStructure depend on.
			Qp.Q = 0;
			Qp.Qflg = 0;
		}

		/// <summary>
		/// compute flow for one structure and one event
		/// </summary>
		/// <param name="S">the structure being evaluated</param>
		/// <param name="E">the event number</param>
		/// <param name="TWupr">stated TW before the computations started</param>
		/// <param name="TWguess">TW used in last iteration of tailwater trial</param>
		/// <param name="D">(S,E) array of structure names to be returned to caller</param>
		/// <param name="QEtw">TW at start of event</param>
		/// <param name="QEtwt">time since first TW</param>
		/// <param name="Mesg">(S,E) array of messages to be returned to caller</param>
		/// <param name="QE">(S,E) array of computed flows to be returned to caller</param>
		/// <param name="End_Msg">data endpoint message</param>
		/// <param name="tn">x,y pair number per curve</param>
		/// <param name="XC">x values</param>
		/// <param name="YC">y values</param>
		/// <param name="USID">Structures Upstream of other structures</param>
		/// <param name="Qerr">(S,E) flow error flag</param>
		/// <param name="Qoff">inlet capacity flow</param>
		/// <param name="HGLds">RENDATIA</param>
		private void ComputeOneStructure(int S, ref int E, ref double TWupr,
				ref double TWguess, ref string[,] D, ref double[] QEtw,
				ref double[] QEtwt, ref string[,] Mesg,
				ref double[,] QE, ref string[,] End_Msg,
				ref double[,,] Txy, ref int[] tn, ref double[] XC, ref double[] YC,
				ref int[,] USID, ref int[,] Qerr, ref int[,] Qoff, ref CalcDataType TWtemp,
				ref double[,] HGLds, ref CalcOutletType[] OutletX, ref CalcOutletType Qp, ref CalcDataType TWqp)
		{
			int EE = 0;
			int II = 0;
			int HGindex = 0;
			// When TWqp.mnBreaks is positive, the event is written as Q 0 with flag -2 and a
			// switchback message, skipping every other step, including the structure name in D.
			if (TWqp.mnBreaks > 0)
			{
				Qp.Q = 0;
				Qp.Qflg = (int) -2;
				Qp.Mesg = "Fatal Error: OUT OF RANGE (TW SWITCHBACKS)";
				QE[S, E] = Qp.Q;
				Mesg[S, E] = Qp.Mesg.TrimX();
				Qerr[S, E] = Qp.Qflg;
				return;
			}

			D[S, E] = OutletX[S].ID.TrimX();


			////Initialize Figures
			INITIALIZEqflg(Qp);

			////This allows mingav to solve once, getting HG for weir elevs.
			////On HG solution, there is a considerable amount of processing after
			////Compute_Q. We don't want to call Compute_Q more than once, and we
			////don't want to do register calculations after the HGslove
			////As a result, we are preventing the mingav from solving for Q,
			////instead just storing the HG elev and returning.
			////Registerflg is used to keep from doing the extra process.
			if (E == 1 || OutletX[S].sType.TrimX().ToUpperInvariant() == "FRMOTSTAND"
					|| OutletX[S].sType.TrimX().ToUpperInvariant() == "FRMOTINLBX")
			{
				// Qp.Mesg still holds the previous text here. A stand or inlet-box structure
				// already marked as a fully charged riser returns at once and leaves QE, Mesg and
				// Qerr for this cell untouched. The | and & operators evaluate both sides.
				if ((Qp.Mesg.IndexOf("FULLY CHARGED RISER, DOWNSTREAM CONTROL:") >= 0
						| Qp.Mesg.IndexOf("FULLY CHARGED RISER: Kev=") >= 0)
						& (OutletX[S].sType.TrimX().ToUpperInvariant() == "FRMOTSTAND"
						|| OutletX[S].sType.TrimX().ToUpperInvariant() == "FRMOTINLBX"))
				{
					return; //// already have Q...Get_Q is only going to return errors
				}

				// This first Get_Q runs for event 1 and for stand or inlet-box structures. Its
				// flag is then cleared to 0, and the riser test is repeated on the message it
				// produced.
				Get_Q(S, ref E, ref End_Msg, ref Txy, ref tn, ref XC,
						ref YC, ref USID, ref TWtemp, ref Qp, ref OutletX, ref HGLds, 0);

				Qp.Qflg = 0;
				if ((Qp.Mesg.IndexOf("FULLY CHARGED RISER, DOWNSTREAM CONTROL:") >= 0
						| Qp.Mesg.IndexOf("FULLY CHARGED RISER: Kev=") >= 0)
						& (OutletX[S].sType.TrimX().ToUpperInvariant() == "FRMOTSTAND"
						|| OutletX[S].sType.TrimX().ToUpperInvariant() == "FRMOTINLBX"))
				{
					return; //// already have Q...Get_Q is only going to return errors
				}
			}

			// Flow, flag and message are reset so that RANGE and the second Get_Q start clean.
			Qp.Q = 0;
			Qerr[S, E] = 0;
			Qp.Qflg = 0;
			Qp.Mesg = "";

			RANGE(ref Qp);

			Qoff[S, E] = Qp.Off;

			// IndexOf(...) > 0 needs "OTCLV" after the first character. For example, "FRMOTCLV"
			// has it at index 3 and matches. With a variable tailwater, a channel invert above the
			// downstream invert is accepted for cross-section tables and is fatal (-2) for other
			// channel forms.
			if (TWqp.OTL.TailwaterIsConstant == false
				&& OutletX[S].sType.TrimX().ToUpperInvariant().IndexOf("OTCLV") > 0
				&& TWqp.mIE > Qp.dsIE)
			{
				switch (TWqp.OTL.FormChan.FormType)
				{
					case DataType.Tbl_FCROSS_ELV:
					case DataType.Tbl_FCROSS_Q:
						//// dsIE < DS channel is not a problem
						break;
					default:
						Qp.Mesg = "Fatal Error: Out of Range: DS inv < Channel Invert";
						Qp.Qflg = -2;
						break;
				}
			}

			// A negative flag from RANGE or the invert check skips the flow computation. The cell
			// then records Q 0 with that flag and message.
			if (Qp.Qflg >= 0)
			{
				//// flags possible out-of-control error
				Get_Q(S, ref E, ref End_Msg, ref Txy, ref tn, ref XC, ref YC,
						ref USID, ref TWtemp, ref Qp, ref OutletX, ref HGLds, EE);

				// The branch is entered when the headwater is below the outlet invert, below the
				// tailwater, or the flow is negative. Inside it, only a variable tailwater with a
				// last structure (IDTWn 0) and TWupr at or below mIE, or below OutletIE, is reset
				// to the channel invert with Q 0.
				if (!(Qp.Elev >= Qp.OutletIE && Qp.Elev >= TWqp.OTL.TW && Qp.Q >= 0))
				{
					//// flag HW lower than TW or structure
					if (TWupr <= TWqp.mIE || TWupr < Qp.OutletIE)
					{
						if (TWqp.OTL.TailwaterIsConstant == false)
						{
							//// indication of falsified TW/HW
							if (OutletX[S].IDTWn == 0)
							{
								//// last structure
								TWqp.OTL.TW = TWqp.mIE;
								Qp.TW = TWqp.OTL.TW;
								TWguess = TWqp.OTL.TW;
								Qp.Q = 0;
								// Example: TWupr 99.5, mIE 100, dsIE 99 takes this branch. A
								// cross-section table gives a -1 note for bidirectional flow and a
								// fatal -2 otherwise. Other forms are fatal -2. When TWupr is at
								// or below dsIE, or above mIE, the event is flagged -1 as no flow
								// below invert.
								if (TWupr <= TWqp.mIE && TWupr > Qp.dsIE)
								{
									switch (TWqp.OTL.FormChan.FormType)
									{
										case DataType.Tbl_FCROSS_ELV:
										case DataType.Tbl_FCROSS_Q:
											if (Qp.FlowDir == OutletDirectionType.BiDirectional)
											{
												Qp.Mesg = "Note: HW below TW; Q set to 0.";
												Qp.Qflg = -1;
											}
											else
											{
												Qp.Mesg = "Fatal Error: Out of Range: HW < Lowest TW Elev";
												Qp.Qflg = -2;
											}
											break;
										default:
											Qp.Mesg = "Fatal Error: Out of Range: HW < Channel Invert";
											Qp.Qflg = -2;
											break;
									}
								}
								else
								{
									Qp.Mesg = "HW below invert; no flow";
									Qp.Qflg = -1;
								}
								// The event's tailwater is recorded as the channel invert, with 0
								// stored in the second value.
								QEtw[E] = TWqp.OTL.TW;
								QEtwt[E] = 0;
							}
						}
					}
				}
			}

			////RECOGNIZE WHEN A STRUCTURE IS DROWNED BY A UPSTREAM STRUCTURE
			QE[S, E] = Qp.Q;
			// Every path that gets this far writes the flow, trimmed message and flag for cell (S,
			// E).
			Mesg[S, E] = Qp.Mesg.TrimX();
			Qerr[S, E] = Qp.Qflg;

			// If the downstream structure IDTWn is positive and has DrownZone 2, each other
			// upstream structure in its USID list that is not itself DrownZone 2 gets Q 0 and the
			// full-riser message for this event. Their Qerr flags are left as they are.
			if (OutletX[Qp.IDTWn].DrownZone == 2 & Qp.IDTWn > 0)
			{
				for (II = 1; II <= OutletX[Qp.IDTWn].IDwsn; II++)
				{
					HGindex = USID[Qp.IDTWn, II];
					if (HGindex != S & OutletX[HGindex].DrownZone != 2)
					{
						QE[HGindex, E] = 0;
						Mesg[HGindex, E] = "Full riser flow. Q=0 this opening.";
					}
				}
			}
		}

		#endregion CompositeOutlet protected methods

	} //// CompositeOutlet
}
