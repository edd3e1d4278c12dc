/*
 * Builds a catchment runoff hydrograph by convolving per-step runoff depths with an SCS-style unit
 * hydrograph. CalculateHydrograph runs the sequence: ComputeSCSuhConstants picks the computation
 * step tSCS and the time to peak, and loads a dimensionless or generic table through
 * GetSCSunitHydrograph. ComputeSCSunit resamples that table at tSCS through GetUnitQp. Unless
 * SCSuhFlag is 2, AdjustSCSUnitHydVol rescales the ordinates to the watershed volume.
 * ComputeSCShyd then steps through storm time, calling ComputeSCSord for each runoff ordinate and
 * InterpHYGfileOrd to resample onto the output step. The CalcDataType object h carries state
 * between steps, Engine.Current collects output rows and report sections, and the arrays are used
 * from index 1.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Output;
using Syrofen.Calculations.HHSolver.Output.Hydrology.Runoff;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.SCS
{
	[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "See issue #15693"),
	SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "See issue #15693"),
	SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", 
		Justification = "UnitHydrographCalculatorBase is part of a complicated hierarchy used elsewhere.  Refactoring exempt at this time.")]
	public class ScsUnitHydrographCalculator : UnitHydrographCalculatorBase
	{
		#region Fields

		// Standard SCS dimensionless unit hydrograph (t/Tp, q/qp)
		private static readonly double[] ScsDimensionlessTime =
		{
			0.0, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9,
			1.0, 1.1, 1.2, 1.3, 1.4, 1.5, 1.6, 1.7, 1.8, 1.9,
			2.0, 2.1, 2.2, 2.3, 2.4, 2.5, 2.6, 2.7, 2.8, 2.9,
			3.0, 3.1, 3.2, 3.3, 3.4, 3.5, 3.6, 3.7, 3.8, 3.9,
			4.0, 4.1, 4.2, 4.3, 4.4, 4.5, 4.6, 4.7, 4.8, 4.9,
			5.0
		};

		/// <summary>
		/// Flow ratios that pair index by index with ScsDimensionlessTime; both hold 51 values,
		/// rising from 0 to 1.0 at t/Tp = 1.0 and falling back to 0 at 5.0.
		/// </summary>
		private static readonly double[] ScsDimensionlessFlow =
		{
			0.0, 0.03, 0.1, 0.19, 0.31, 0.47, 0.66, 0.82, 0.93, 0.99,
			1.0, 0.99, 0.93, 0.86, 0.78, 0.68, 0.56, 0.46, 0.39, 0.33,
			0.28, 0.241, 0.207, 0.174, 0.147, 0.126, 0.107, 0.091, 0.077, 0.066,
			0.055, 0.047, 0.04, 0.034, 0.029, 0.025, 0.021, 0.018, 0.015, 0.013,
			0.011, 0.009, 0.008, 0.007, 0.006, 0.005, 0.004, 0.003, 0.002, 0.001,
			0.0
		};

		#endregion

		#region Constructors

		public ScsUnitHydrographCalculator()
		{}

		#endregion

		#region Overrides of UnitHydrographCalculatorBase

		/// <summary>
		/// Replaces the current print header with a copy of the given header set to the equations
		/// form with both labels cleared, then registers it as a report section.
		/// </summary>
		protected override void StoreComputationalNotes(IDataHeader header)
		{
			Engine.Current.PrintHead = header.Clone();
			Engine.Current.PrintHead.SetFormType(DataType.FRMHYDSCSEQU);
			Engine.Current.PrintHead.Label = string.Empty;
			Engine.Current.PrintHead.Sublabel = string.Empty;
			Engine.Current.AddReportSection(Engine.Current.PrintHead);
		}

		protected override void LoadCatchmentData(IUnitHydrographCatchment catchment, CalcDataType InputData)
		{
			base.LoadCatchmentData(catchment, InputData);

			// The method selector and shape factor are copied only when the advanced options are
			// of the SCS type; otherwise UHflag and KsUD keep their prior values.
			var advancedOptions = catchment.AdvancedOptions as IScsUnitHydrographCatchmentAdvancedOptions;
			if (advancedOptions != null)
			{
				InputData.UHflag = (int)advancedOptions.ScsUnitHydrographMethod;
				InputData.KsUD = advancedOptions.ShapeFactor;	
			}
		}


		protected override double[] CalculateHydrograph(CalcDataType h, double[] f_rfd, int HYGnum)
		{
			int UnitUsed = 0;
			// Large negative start so that the first interpolated ordinate in InterpHYGfileOrd
			// becomes the running output peak.
			h.QpH = -99999.0;

			h.Pt = h.P * f_rfd[0];
			h.Ks = 484;
			// MaxIncrO caps the number of output hydrograph ordinates; MaxIncrI sizes the internal
			// runoff arrays and bounds the convolution loop.
			h.MaxIncrO = 32000;
			h.MaxIncrI = 40000;



			if (Engine.Current.ComputeNetwork)
			{
				h.FormHYG = new DataHeader(DataType.FRMHYDSCSHYG, Engine.Current.CurrentHeader.OwnerID,
																   Engine.Current.CurrentHeader.ID,
																   Engine.Current.CurrentHeader.Label,
																   Engine.Current.CurrentHeader.Sublabel);
			}

			// UnitUsed is still 0 here, so these three start empty; ComputeSCSunit replaces them
			// with arrays of nUnitPts + 1 entries.
			double[] Unit_t = new double[UnitUsed];
			double[] unit_Qp = new double[UnitUsed];
			double[] unit_qa = new double[UnitUsed];
			double[] temp_qrr = new double[h.MaxIncrI];
			double[] Qr = new double[h.MaxIncrI];
			double[] Q = new double[h.MaxIncrI];
			UnitUsed = 100;
			// These 100-entry arrays are replaced inside GetSCSunitHydrograph by arrays sized to
			// the chosen table.
			double[] unit_ct = new double[UnitUsed];
			double[] unit_cqp = new double[UnitUsed];
			double[] unit_cqa = new double[UnitUsed];

			ComputeMaxS(h);
			// Compute the SCS Unit Hydrograph constants
			ComputeSCSuhConstants(h, ref unit_ct, ref unit_cqp, ref unit_cqa);

			// Get the needed data from the table.  Scale
			// it so that the resultant unit hydrograph has
			// a user specified volume
			ComputeSCSunit(ref Unit_t, ref unit_Qp, ref unit_qa, h,
							   unit_ct, unit_cqp, unit_cqa);

			// Stored before the volume adjustment, so the reported coordinates are the ordinates
			// resampled from the table.
			StoreSCSUnitHydrograph(h, Unit_t, unit_Qp, unit_qa);


			/* Adjust all the ordinates such that
			 * the volume of the unit hydrograph
			 * will be equal to the watershed volume
			 * without regard to rainfall excess volume.
			 */
			if (Engine.Current.ppk.SCSuhFlag != 2)
			{
				// AdjustSCSUnitHydVol returns without scaling after adding a fatal error when the
				// unit hydrograph has no volume, so the check right after it stops the run there.
				AdjustSCSUnitHydVol(h.tSCS, h.QpUH, h.At, h.nUnitPts, Unit_t, unit_Qp, h.TpUH, h);
				Engine.Current.DataReader.Messages.CheckForFatalErrors();
			}

			// Create the SCS Unit Hydrograph
			ComputeSCShyd(f_rfd, ref temp_qrr, unit_Qp,
							ref Qr, ref Q, h);

			// Base flow is subtracted from QpH so that the interpolated output peak is compared
			// with the convolution peak Qp on runoff alone.
			CheckInterpError(h.Qp, h.QpH - h.ReachBaseFlow);

			// Two further report sections follow: the calculation form tagged with the storm name,
			// then the summary form.
			Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
			Engine.Current.PrintHead.SetFormType(DataType.FRMHYDSCSCALC);
			Engine.Current.PrintHead.Sublabel = Engine.Current.ppk.StormTag;
			Engine.Current.AddReportSection(Engine.Current.PrintHead);

			Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
			Engine.Current.PrintHead.SetFormType(DataType.FRMHYDSCSSUM);
			Engine.Current.AddReportSection(Engine.Current.PrintHead);
			return Q;
		}

		protected override void GetQplusBase(CalcDataType h, out double Qrunoff, out double QplusBase)
		{
			// Both branches report runoff as Qp; base flow is added to the total only when it is
			// positive, so zero or negative base flow leaves QplusBase equal to Qp.
			if (h.ReachBaseFlow > 0.0)
			{
				Qrunoff = h.Qp;
				QplusBase = h.Qp + h.ReachBaseFlow;
			}
			else
			{
				Qrunoff = h.Qp;
				QplusBase = h.Qp;
			}
		}

		#endregion

		#region Private Methods
		private void CheckInterpError(double RealPeak, double InterpPeak)
		{
			double PeakError;
			double pct_allowed_error;

			// Near-zero real peaks are skipped so the ratio below never divides by a value close
			// to zero.
			if (Math.Abs(RealPeak) <= 0.0001)
			{
				return;
			}

			pct_allowed_error = Engine.Current.ppk.PEAKDIFF / 100.0;
			// Example: PEAKDIFF 5 gives 0.05; RealPeak 10 and InterpPeak 9.2 give an error of
			// 0.08, which raises a warning. An interpolated peak above the real one gives a
			// negative error and does not warn.
			PeakError = 1.0 - Math.Abs(InterpPeak / RealPeak);

			if (RealPeak > 0.0 && PeakError > pct_allowed_error)
			{
				Engine.Current.AddWarningMessage(WarningMessageKeys.PeakRateDifference, PeakError, pct_allowed_error, RealPeak, InterpPeak, Engine.Current.CurrentHeader);
			}
		}

		private void ComputeSCShyd(double[] f_rfd, ref double[] R, double[] unit_Qp, ref double[] Qr, ref double[] Q, CalcDataType h)
		{
			h.Qp = 0.0;
			h.Vi = 0.0;
			h.Vp = 0.0;
			h.UHd1 = 1;
			h.LastZero = -5;

			int Qi, n, UDOcount;
			int D_St = 0;
			double hydt, last_t;
			// Times from h are in seconds and are converted to hours here. Example: start 0, step
			// 300 s (0.0833 h), 25 points gives StormEnd 2.0 h.
			double hydt_step = Unit.Hours.ConvertFrom(h.tHYGstep, Unit.Seconds);
			double StormStart = Unit.Hours.ConvertFrom(h.tRainStart, Unit.Seconds);
			double StormStep = Unit.Hours.ConvertFrom(h.tRainStep, Unit.Seconds);
			double StormEnd = StormStart + (h.nRainPts - 1) * StormStep;

			// The computation step rounded to whole seconds, used only to estimate the row count
			// below.
			double computationTimeStepSeconds = Math.Round(Unit.Seconds.ConvertFrom(h.tSCS, Unit.Hours), 0, MidpointRounding.AwayFromZero);
			h.DurStorm = h.tRainStart + (h.nRainPts - 1) * h.tRainStep;

			// Qr[0] = 1.0 makes the runoff half of the loop test true on entry, so the loop starts
			// regardless of the storm time. hydt starts one output step early so the first output
			// ordinate falls at StormStart.
			Qr[0] = 1.0;
			n = 0;
			hydt = StormStart - hydt_step;
			Qi = 0;
			h.TooMany = 0.0;
			UDOcount = 0;
			h.tHYGstart = h.tRainStart;
			h.tHYGend = 0.0;

			var output = Engine.Current.GetOutput(OutputSectionType.Catchments, Engine.Current.CurrentHeader) as IUnitHydrographCatchmentOutput;

			// A configured simulation duration longer than the rain start extends the run;
			// StormEnd becomes that duration plus one computation step, converted to hours.
			if (Engine.Current.EngineConfiguration.CalculationSettings.SimulationDuration > h.tRainStart && !Double.IsNaN(Engine.Current.EngineConfiguration.CalculationSettings.SimulationDuration))
			{
				h.DurStorm = Engine.Current.EngineConfiguration.CalculationSettings.SimulationDuration;
				StormEnd = Unit.Hours.ConvertFrom(h.DurStorm + computationTimeStepSeconds, Unit.Seconds); //Make rainfall distribution duration of precip longer than computation time step
			}

			int rows = MathLibrary.GetRowCount(h.tRainStart, computationTimeStepSeconds, h.DurStorm, 0);
			//Double to account for LID feedback loop when importing into collections.  Since we only build graph relative to portions vs time this shouldn't matter.
			rows = rows * 2;
			// The doubled row estimate is capped at MaxIncrI and sizes RunoffDepthOutput.
			if (rows > h.MaxIncrI)
			{
				rows = h.MaxIncrI;
			}
			RunoffDepthOutput = new RunoffDepthOutput(StormStart, h.tSCS, StormEnd, rows);
			// Runs while storm time is before StormEnd or the last runoff ordinate is still above
			// Eps. The MaxIncrI - 1 bound keeps Qi a valid index into Qr and R. The first pass
			// sets Stormt to StormStart.
			while (((h.Stormt < StormEnd) || (Qr[Qi] > h.Eps)) && (Qi < (h.MaxIncrI - 1)))
			{
				Qi++;
				h.Stormt = StormStart + ((Qi - 1) * h.tSCS);

				// D_St records the first ordinate past the storm end; ComputeSCSord uses it to
				// change which runoff depths enter the convolution.
				if (D_St == 0 && h.Stormt > StormEnd)
				{
					D_St = Qi;
				}

				GetRainDistrValue(f_rfd, h, h.Stormt, StormStart, StormStep);

				ComputeSCSord(Qi, Qr, R, unit_Qp, h, ref D_St,
								h.Stormt, h.tSCS, rows);

				if (!Engine.Current.EngineConfiguration.StoreMinimalResults)
				{
					output.AddUnitHydrographComputationRow(R[Qi], Qr[Qi], h, h.Stormt);
				}


				// Interp tabular hyd values and store
				while (((h.Stormt - (hydt + hydt_step)) > h.Eps) && h.TooMany == 0.0)
				{
					// Emits every output ordinate whose time lies before the current storm time by
					// more than Eps; it stops early once TooMany is set at the MaxIncrO cap.
					InterpHYGfileOrd(ref UDOcount, Qi, ref n, ref hydt, ref Qr, ref Q, h, h.Stormt, hydt_step, StormEnd, h.tSCS);
				}
			}

			// n is the count of output ordinates; they occupy Q[1..n].
			h.nHYGpts = n;
			if (((ICatchmentRunoff) Catchment).LIDOccupiesFullCatchment)
			{
				//Need the zero used to end the pulse which is what generated the 0 values, so the array must be one larger than the rest.
				//There is no 'n' value in the loop to tell us where the pulse ends. The coding did not account for this so it is just 
				//one larger than normal.
				Q = new double[h.nHYGpts + 1];
				//Need to add one too as we might attempt to read in index of n+1
				Qr = new double[Qr.Length + 1];
			}
			// Q keeps indices 0..nHYGpts, dropping the unused tail of the MaxIncrI-sized buffer.
			Array.Resize(ref Q, h.nHYGpts + 1);

			// When runoff has decayed but the last output ordinate is still positive and no
			// overflow occurred, a closing zero ordinate is appended.
			if (Q[h.nHYGpts] > 0.0 && Qr[Qi] <= h.Eps && h.TooMany == 0.0)
			{
				h.nHYGpts = h.nHYGpts + 1;
				Array.Resize(ref Q, h.nHYGpts + 1);
				Q[h.nHYGpts] = 0.0;
			}

			//Add base flow to the resultant hydrograph if appropriate
			AddRunoffBaseFlow(h.ReachBaseFlow, h.BaseflowHydrograph, ref h.nHYGpts, ref h.tHYGstart, ref h.tHYGstep, ref Q, ref h.QpH);

			// End zeros are trimmed only when a real peak exists; a zero-runoff hydrograph keeps
			// its length.
			if (Math.Abs(h.Qp) >= 0.0001)
			{
				HydrographLibrary.TrimOffEndZeros(ref h.nHYGpts, ref Q, 0.001, ref h.tHYGstart,
															ref h.tHYGstep, ref h.tHYGend, h.ReachBaseFlow);
			}

			// The depth output is cut to the final ordinate count before the volume is computed
			// from Q.
			RunoffDepthOutput.Trim(h.nHYGpts);
			HydrographLibrary.GetHYGvolume(Q, h);
			Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
			Engine.Current.PrintHead.SetFormType(DataType.FRMHYDSCSHYG);
			Engine.Current.PrintHead.Sublabel = Engine.Current.ppk.StormTag;
			Engine.Current.AddReportSection(Engine.Current.PrintHead);
		}

		private void ComputeSCSord(int Qi, double[] Qr, double[] R, double[] unit_Qp, CalcDataType h, ref int D_St,
										double Stormt, double tSCS, int nPoints)
		{
			// Compute rainfall depth after LID treatment
			ComputeRainfallDepthAfterLIDTreatment(h, Qi, tSCS, nPoints);

			// Compute runoff volume depth
			ComputeRunoffDepth(h, Qi, tSCS);

			// Compute weighted runoff depth for time t
			ComputeRunoffWtd(h, R, Qi, tSCS);

			// LastZero -5 means no runoff yet. At the first depth of at least 1e-6 it is set three
			// steps back and clamped at 0; for example, Qi = 5 gives LastZero 2. Until then Qr
			// stays 0 and the method returns early.
			if (R[Qi] >= 0.000001 && h.LastZero == -5)
			{
				h.LastZero = Qi - 3;
				if (h.LastZero < 0)
				{
					h.LastZero = 0;
				}
			}
			else
			{
				Qr[Qi] = 0.0;
			}

			if (h.LastZero == -5)
			{
				return;
			}

			// Accumulates the per-step values that the runoff helpers leave in Rii and Rip.
			h.Vi = h.Vi + h.Rii;
			h.Vp = h.Vp + h.Rip;

			Qr[Qi] = 0.0;

			int Mstart;
			// After the storm end, the first unit ordinate used moves forward. For example, D_St
			// 40 and Qi 45 give Mstart 6. Otherwise it is 2, and it never drops below 2.
			if (Qi > D_St && D_St > 0)
			{
				Mstart = Qi - D_St + 1;
			}
			else
			{
				Mstart = 2;
			}

			if (Mstart < 2)
			{
				Mstart = 2;
			}

			int Mend;
			// Mend is the smallest of Qi, nUnitPts and Qi - LastZero. For example, Qi 10, LastZero
			// 2 and nUnitPts 30 give 8.
			if (Qi > h.nUnitPts)
			{
				Mend = h.nUnitPts;
			}
			else
			{
				Mend = Qi;
			}
			if ((Qi - h.LastZero) < Mend)
			{
				Mend = Qi - h.LastZero;
			}

			int DEDcount = 0;
			const int tempcount = 1;
			double temp_qr = 0.0;
			// Discrete convolution. Before the storm end, unit ordinate m pairs with R[Qi - m +
			// 2], so Qi 10 uses R[10] at m = 2 and R[4] at m = 8. After it, the depth index counts
			// down from D_St + 1 by one per term. QpUH turns each dimensionless ordinate into
			// flow.
			for (int m = Mstart; m <= Mend; m++)
			{
				int mminus1;
				if (Qi > D_St && D_St >= 1)
				{
					DEDcount++;
					mminus1 = D_St - DEDcount + 1 + tempcount;
				}
				else
				{
					mminus1 = Qi - m + 1 + tempcount;
				}

				double temp_qpU = unit_Qp[m];

				temp_qr = temp_qr + R[mminus1] * (temp_qpU * h.QpUH);
			}
			Qr[Qi] = temp_qr;

			// Tracks the convolution peak and the storm time at which it occurs.
			if (Qr[Qi] > h.Qp)
			{
				h.Qp = Qr[Qi];
				h.TP = Stormt;
			}
			h.Qqi = Qr[Qi];
		}

		private void InterpHYGfileOrd(ref int flag_zero, int Qi, ref int qt, ref double qt_t, ref double[] Qr,
								 ref double[] Q, CalcDataType h, double Stormt, double tHYGstep, double DurStorm,
								 double tSCS)
		{
			double qplus1, dt1t2, x;
			int itemp1, itemp2;
			// Each call advances the output index and time by one output step, then interpolates
			// linearly between Qr[Qi-1] and Qr[Qi], taken at Stormt - tSCS and Stormt. Example:
			// tSCS 0.1, Stormt 1.0, output time 0.95, Qr values 10 and 20 give 15.
			if ((qt + 1) < h.MaxIncrO)
			{
				qt = qt + 1;
				qt_t = qt_t + tHYGstep;
				itemp1 = Qi - 1;
				if (itemp1 < 1)
				{
					itemp1 = 1;
					x = Stormt - tSCS;
				}
				else
				{
					x = Stormt - tSCS;
				}
				itemp2 = itemp1 + 1;
				qplus1 = x + tSCS;
				Q[qt] = Qr[itemp1] + (((qt_t - x) / (qplus1 - x)) * (Qr[itemp2] - Qr[itemp1]));
			}
			else
			{
				// At the MaxIncrO cap, qt is not advanced, so the checks below re-read the last
				// stored ordinate.
				h.TooMany = 1.0;
			}

			// flag_zero is set once any output ordinate reaches 1e-3 and is never cleared here.
			if (Q[qt] >= 1.0e-3)
			{
				flag_zero = 1;
			}

			if (Q[qt] > h.QpH)
			{
				h.QpH = Q[qt];
				h.TpH = qt_t;
			}
		}

		private void AdjustSCSUnitHydVol(double UHstep, double QpUH, double At,
										 int nUnitPts, double[] Unit_t, double[] unit_Qp, double TpUH,
										 CalcDataType h)
		{
			double AdjustRatio, RealVol;
			double QUHvol = 0.0;

			// Trapezoidal area of the resampled ordinates at spacing UHstep. Multiplying by QpUH
			// converts it to the same volume units as RealVol.
			for (int i = 2; i <= nUnitPts; i++)
			{
				QUHvol = QUHvol + (unit_Qp[i - 1] * UHstep) + (0.5 * (unit_Qp[i] - unit_Qp[i - 1]) * UHstep);
			}

			QUHvol = QUHvol * QpUH;
			RealVol = 645.333 * (At / 640.0);

			if (!(QUHvol > 0.0))
			{
				// A non-positive volume stops the adjustment before the ratio is formed, so there
				// is no division by zero.
				Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.GeneratedUHHasNoVolume, Engine.Current.CurrentHeader, h.GenUHID);
				return;
			}

			/* Compute ratio between "real" volume and 
			 * unit hydrograph volume.
			 */

			AdjustRatio = RealVol / QUHvol;
			// Only indices 1..nUnitPts are filled; the original ordinates are kept so the report
			// can show values before and after scaling.
			var qpORG = new double[nUnitPts + 2 + 1];
			// Adjust each point
			for (int i = 1; i <= nUnitPts; i++)
			{
				qpORG[i] = unit_Qp[i];
				unit_Qp[i] = unit_Qp[i] * AdjustRatio;
			}

			StoreAdjustedSCSUnitHydrograph(AdjustRatio, RealVol, QUHvol, nUnitPts, Unit_t, unit_Qp, qpORG, TpUH, QpUH, At);
		}

		private void StoreAdjustedSCSUnitHydrograph(double AdjustRatio, double RealVol, double QUHvol,
											int nUnitPts, double[] Unit_t, double[] unit_Qp, double[] qpORG,
											double TpUH, double QpUH, double At)
		{
			var output = Engine.Current.GetOutput(OutputSectionType.Catchments, Engine.Current.CurrentHeader) as IUnitHydrographCatchmentOutput;
			for (int i = 1; i <= nUnitPts; i++)
			{
				// Rows are written in dimensional form: time scaled by TpUH, and flow by QpUH both
				// before and after the volume ratio.
				output.AddAdjustedUnitHydrographCoordinateRow(Unit_t[i] * TpUH, qpORG[i] * QpUH, unit_Qp[i] * QpUH);
			}

			Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
			Engine.Current.PrintHead.SetFormType(DataType.FRMHYDSCSCORD);
			Engine.Current.AddReportSection(Engine.Current.PrintHead);
		}

		private void StoreSCSUnitHydrograph(CalcDataType h, double[] Unit_t, double[] unit_Qp, double[] unit_qa)
		{
			var output = Engine.Current.GetOutput(OutputSectionType.Catchments, Engine.Current.CurrentHeader) as IUnitHydrographCatchmentOutput;
			// Method 0 writes both the dimensionless and the scaled columns. Method 1 uses a table
			// that is already dimensional, so its dimensionless columns are NaN. Any other method
			// value writes no rows.
			switch (h.UHMethodType)
			{
				case 0:
					for (int i = 1; i <= h.nUnitPts; i++)
					{
						output.AddUnitHydrographCoordinateRow(Unit_t[i], Unit_t[i] * h.TpUH, unit_qa[i], unit_Qp[i], unit_Qp[i] * h.QpUH);
					}
					break;
				case 1:
					for (int i = 1; i <= h.nUnitPts; i++)
					{
						output.AddUnitHydrographCoordinateRow(double.NaN, Unit_t[i] * h.TpUH, unit_qa[i], double.NaN, unit_Qp[i] * h.QpUH);
					}			
					break;
			}
		}

		private void ComputeSCSunit(ref double[] Unit_t, ref double[] unit_Qp, ref double[] unit_qa, CalcDataType h, double[] unit_ct, double[] unit_cqp, double[] unit_cqa)
		{
			Unit_t = new double[h.nUnitPts + 1];
			unit_Qp = new double[h.nUnitPts + 1];
			unit_qa = new double[h.nUnitPts + 1];

			for (int i = 1; i <= h.nUnitPts; i++)
			{
				// Dimensionless time of ordinate i. For example, tSCS 0.1 and TpUH 0.5 give 0.4 at
				// i = 3.
				Unit_t[i] = h.tSCS * (i - 1) / h.TpUH;
				GetUnitQp(Unit_t[i], ref unit_Qp[i], ref unit_qa[i], h, unit_ct, unit_cqp, unit_cqa);
			}

			/* Check for lower bound
			 */
			if (unit_Qp[h.nUnitPts - 2] <= h.Eps)
			{
				h.nUnitPts = h.nUnitPts - 1;
			}
			if (unit_Qp[h.nUnitPts - 1] <= h.Eps)
			{
				h.nUnitPts = h.nUnitPts - 1;
			}
			if (unit_Qp[h.nUnitPts] <= h.Eps)
			{
				unit_Qp[h.nUnitPts] = 0.0;
			}

			Array.Resize(ref Unit_t, h.nUnitPts + 1);
			Array.Resize(ref unit_Qp, h.nUnitPts + 1);
			Array.Resize(ref unit_qa, h.nUnitPts + 1);
		}

		private void GetUnitQp(double t_in, ref double Unitqp, ref double Unitqa, CalcDataType h, double[] unit_ct, double[] unit_cqp, double[] unit_cqa)
		{
			/* Using Lagrange polynomials.
			It used to be IPF2D subroutine and changed to GetUnitQp*/

			double uout, uqa, xpt, x, incr, Qpn, Qan;
			// With a grade of 1, the Lagrange sum uses two table points, so it is linear
			// interpolation. Only slots 1 and 2 of the six-entry work arrays are used.
			int gradeOfMeth = 1;
			int kmin;
			int l, kx, m;
			const int ltempCnt = 1;

			var xpt_arr = new double[6];
			var uout_arr = new double[6];
			var uqa_arr = new double[6];

			/* Check if past time base - if so then return zero */
			if (t_in > (unit_ct[h.nUHfilePts] + h.Eps))
			{
				Unitqp = 0.0;
				Unitqa = unit_cqa[h.nUHfilePts];
				return;
			}

			l = 0;
			// The search resumes at UHc1, the bracket found on the previous call. It relies on
			// calls with non-decreasing times, and ComputeSCSuhConstants resets UHc1 to 1
			// beforehand.
			int jstart = h.UHc1;
			for (kx = jstart; kx <= h.nUHfilePts; kx++)
			{
				xpt = unit_ct[kx];
				x = t_in - xpt;

				/* Have we exceeded desired point yet ? */
				if (x <= h.Eps2)
				{
					m = gradeOfMeth;
					l = 0;
					// kmin is kx - 1, clamped to 1..nUHfilePts - 1. Example: t 0.45 in the
					// standard table stops at kx 6 (0.5) and interpolates 0.31 and 0.47 to 0.39.
					kmin = kx - m + l;

					if (kmin <= 0)
					{
						kmin = 1;
					}
					if (kmin >= (h.nUHfilePts - m))
					{
						kmin = h.nUHfilePts - m;
					}

					/* Read in the grade_of_meth+1 U.H. data points */
					int itemp = 1;
					for (; itemp <= (m + ltempCnt); itemp++)
					{
						xpt_arr[itemp] = unit_ct[kmin + itemp - 1];
						uout_arr[itemp] = unit_cqp[kmin + itemp - 1];
						uqa_arr[itemp] = unit_cqa[kmin + itemp - 1];
					}

					incr = t_in;

					Qpn = 0.0;
					Qan = 0.0;

					/* Interpolate between points */
					for (int i = 1; i <= (m + ltempCnt); i++)
					{
						uout = uout_arr[i];
						uqa = uqa_arr[i];

						for (itemp = 1; itemp <= (m + ltempCnt); itemp++)
						{
							if (i != itemp)
							{
								uout = uout * (incr - xpt_arr[itemp]) / (xpt_arr[i] - xpt_arr[itemp]);
								uqa = uqa * (incr - xpt_arr[itemp]) / (xpt_arr[i] - xpt_arr[itemp]);
							}
						}
						Qpn = Qpn + uout;
						Qan = Qan + uqa;
					}

					/* Save unit hydrograph as might be required later */
					Unitqp = Qpn;
					Unitqa = Qan;
					h.UHc1 = kx;
					// Setting kx past the end exits the search loop after the first bracket is
					// found.
					kx = h.nUHfilePts + 1;
				}
			}
		}

		private void ComputeSCSuhConstants(CalcDataType h, ref double[] unit_ct, ref double[] unit_cqp, ref double[] unit_cqa)
		{
			double dts, ddt;
			int n;
			int gen_pts = 0;

			var hydt = Unit.Hours.ConvertFrom(h.tHYGstep, Unit.Seconds);
			var dur = Unit.Hours.ConvertFrom(h.tRainStep, Unit.Seconds);
			h.tSCS = 0.0;
			h.Dt = 0.0;
			h.Lag = 0.0;
			h.TpUH = 0.0;

			switch (h.UHMethodType)
			{
				case 0:

					// Example: Tc 1.5 h gives Lag 0.9 h and Dt 0.2 h.
					h.Lag = h.Tc * 0.6;
					h.Dt = 0.1333 * h.Tc;

					// Pick time step
					switch (Engine.Current.ppk.SCSuhFlag)
					{
						case 1:         // Dt = hyd
							h.tSCS = hydt;
							break;
						case 2:         // Dt = Dt or less minimum of Dt
							// Flag 2 takes the smaller of Dt and the hydrograph step. It then
							// drops to the rain step when that step is not larger and exceeds
							// Eps2.
							if (h.Dt <= hydt)
							{
								h.tSCS = h.Dt;
							}
							else
							{
								h.tSCS = hydt;
							}

							// Make sure time step SCS
							// <= time step precip
							if (dur <= h.tSCS)
							{
								if (dur > h.Eps2)
								{
									h.tSCS = dur;
								}
							}
							break;
						default:        // Dt = Dt
							h.tSCS = h.Dt;
							break;
					}

					// Check if user requests special time step
					// used for SCS unit hydrograph
					if (h.tSCSud > 0.001)
					{
						switch (Engine.Current.ppk.SCSuhFlag)
						{
							case 1:  //Time step must be hydrograph time step
								h.tSCS = h.tSCSud;
								break;
							case 2:
								if (h.tSCSud <= h.tSCS)
								{
									h.tSCS = h.tSCSud;
								}								
								break;
							default:
								h.tSCS = h.tSCSud;
								break;
						}
					}

					switch (Engine.Current.ppk.SCSuhFlag)
					{
						case 1:  // Dt = hyd
							h.TpUH = h.tSCS / 2.0 + h.Lag;
							break;

						case 2: // Dt <= Dt or hyd
							h.TpUH = h.Dt / 2.0 + h.Lag;
							// Flag 2 makes TpUH a whole number of steps. For example, TpUH 1.0 and
							// tSCS 0.15 give n 7 and tSCS 0.142857.
							n = (int)((h.TpUH / h.tSCS) + 0.5);
							h.tSCS = h.TpUH / n;
							break;

						default: // Dt = Dt
							{
								h.TpUH = h.tSCS / 2.0 + h.Lag;

								if (h.tSCSud <= 0.001)
								{
									n = (int)(h.TpUH / h.tSCS);
									if (n < 1)
									{
										n = 1;
									}
									n = n - 1;
									dts = 1.0;
									ddt = 0.0;
									// With ddt = 2·Lag/(2n − 1), TpUH = ddt/2 + Lag equals n·ddt,
									// so the peak falls on the grid; n grows until ddt/TpUH is at
									// most 0.25. Example: Lag 0.9 and Dt 0.2 start at n 5, giving
									// ddt 0.2 and TpUH 1.0.
									while (dts > 0.25)
									{
										n = n + 1;
										ddt = 2.0 * h.Lag / ((2 * n) - 1);
										h.TpUH = ddt / 2.0 + h.Lag;
										dts = ddt / h.TpUH;
									}
									h.tSCS = ddt;
								}
							}
							break;
					}
					break;
				case 1:
					h.TpUH = 1.0;
					// For method 1 the table is already dimensional, so TpUH is 1. The step comes
					// from the generic unit hydrograph, converted from seconds to hours.
					h.Dt = Unit.Hours.ConvertFrom(GetConvolutionTimeStep(h), Unit.Seconds);
					h.tSCS = h.Dt;
					break;
			}

			// Now find unit hydrograph from data file
			h.UHc1 = 1;
			GetSCSunitHydrograph(h, ref unit_ct, ref unit_cqp, ref unit_cqa, ref gen_pts);

			Engine.Current.DataReader.Messages.CheckForFatalErrors();

			switch (h.UHMethodType)
			{
				case 0:
					// The peak ordinate depends on catchment area At, the table area UHvol and
					// TpUH. Tb is the last dimensionless table time, and the recession length is
					// measured from the peak at t/Tp = 1.
					h.QpUH = 645.333 * (h.At / 640.0) / (h.UHvol * h.TpUH);
					h.TrRatio = (2.0 - h.Kp) / h.Kp;
					double Tc = 1.0;
					double Tb = unit_ct[h.nUHfilePts];
					double Tr = Tb - Tc;
					h.TbUH = Tb * h.TpUH;
					h.TrUH = Tr * h.TpUH;
					break;
				case 1:
					h.QpUH = 1.0;
					break;
			}

			// Compute values for other variables
			h.nUnitPts = (int)Math.Ceiling(h.TbUH / h.tSCS) + 2;
		}

		private double GetConvolutionTimeStep(CalcDataType h)
		{
			// Reads the generic unit hydrograph through its form's loader only to obtain its
			// convolution step in seconds.
			IHHDataLoader loader = Engine.Current.DataReader.GetDataLoader(h.FormGUH);
			var unitHyd = loader.ReadData() as IGenericUnitHydrograph;

			return unitHyd.ConvolutionTimeStep;
		}

		private void GetSCSunitHydrograph(CalcDataType h, ref double[] unit_ct, ref double[] unit_cqp, ref double[] unit_cqa, ref int NtoPeak)
		{
			double tb, Tr, qp;

			switch (h.UHMethodType)
			{
				case -1:
				case 0:
					// UHflag 1 builds a triangle with its peak at t/Tp 1 and its base at 1 +
					// TrRatio. For example, KsUD 484 gives Kp about 0.75, TrRatio about 1.667 and
					// a base of about 2.667.
					switch (h.UHflag)
					{
						case 1:
							// Acts as a UD runoff
							// build a dimensionless UH
							h.Ks = h.KsUD;
							h.Kp = h.Ks / 645.333;
							h.TrRatio = (2.0 - h.Kp) / h.Kp;
							unit_ct = new double[4];
							unit_cqp = new double[4];
							unit_cqa = new double[4];
							// add dimensionless coords
							unit_ct[1] = 0.0;
							unit_cqp[1] = 0.0;
							unit_ct[2] = 1.0;
							unit_cqp[2] = 1.0;
							unit_ct[3] = 1.0 + h.TrRatio;
							unit_cqp[3] = 0.0;

							h.nUHfilePts = 3;
							break;
						case 2:
							//custom user dimensionless unit hydrograph
							ReadInDimensionlessUnitHydrograph(h, ref unit_ct, ref unit_cqp);
							unit_cqa = new double[h.nUHfilePts + 1];
							break;
						default:
							// standard SCS dimensionless unit hydrograph
							unit_ct = new double[ScsDimensionlessTime.Length + 1];
							unit_cqp = new double[ScsDimensionlessTime.Length + 1];
							unit_cqa = new double[ScsDimensionlessTime.Length + 1];
							for (int k = 0; k < ScsDimensionlessTime.Length; k++)
							{
								unit_ct[k + 1] = ScsDimensionlessTime[k];
								unit_cqp[k + 1] = ScsDimensionlessFlow[k];
							}

							h.nUHfilePts = ScsDimensionlessTime.Length;
							break;
					}
					break;
				case 1:
					// Read in the data file
					ReadInUnitHydrograph(h, ref unit_ct, ref unit_cqp);
					unit_cqa = new double[h.nUHfilePts + 1];
					break;
			}

			/* Compute volume under curve
			 */
			h.UHvol = 0.0;
			double uvol = 0.0;
			// Slot 0 is zeroed so that the cumulative sums below can read index n - 1 from n = 1.
			unit_cqa[0] = 0.0;
			unit_ct[0] = 0.0;
			qp = -9999.0;
			NtoPeak = 1;

			int n = 1;
			// NtoPeak becomes the first index of the largest ordinate, because the comparison is
			// strict.
			for (; n <= h.nUHfilePts; n++)
			{
				if (unit_cqp[n] > qp)
				{
					NtoPeak = n;
					qp = unit_cqp[n];
				}
			}

			n = 2;
			// Trapezoidal areas: UHvol is the whole curve and uvol the part up to the peak. A zero
			// rising area falls back to the whole area.
			for (; n <= h.nUHfilePts; n++)
			{
				tb = unit_ct[n] - unit_ct[n - 1];
				Tr = unit_cqp[n - 1] * tb + (0.5) * (unit_cqp[n] - unit_cqp[n - 1]) * tb;
				h.UHvol = h.UHvol + Tr;
				if (n <= NtoPeak)
				{
					uvol = uvol + Tr;
				}
			}
			if (uvol == 0.0)
			{
				uvol = h.UHvol;
			}
			n = 1;
			// unit_cqa holds the cumulative area fraction, rising from 0 toward 1 at the last
			// point.
			for (; n <= h.nUHfilePts; n++)
			{
				/* Retrieve both runoff and the volume of water received */
				tb = unit_ct[n] - unit_ct[n - 1];
				unit_cqa[n] = unit_cqa[n - 1] + ((unit_cqp[n - 1] * tb) + (0.5)
					* (unit_cqp[n] - unit_cqp[n - 1]) * tb) / h.UHvol;
			}

			// Set the Kp value only if the SCS method specifies such a method

			switch (h.UHflag)
			{
				case 1:
					break;
				// Except for the user-shaped triangle, Kp is twice the share of area before the
				// peak. A symmetric shape gives Kp 1.0, and Ks follows from Kp.
				default:
					h.Kp = 2.0 * (uvol / h.UHvol);
					h.Ks = 645.333 * h.Kp;
					break;
			}
		}
		private void ReadInDimensionlessUnitHydrograph(CalcDataType h, ref double[] unit_ct, ref double[] unit_cqp)
		{
			IHHDataLoader loader = Engine.Current.DataReader.GetDataLoader(h.FormDUH);
	
			var dimUnitHyd = loader.ReadData() as IDimensionlessUnitHydrograph;

			// Copies the custom table into slots 1..Count; slot 0 is left for the caller to zero.
			unit_ct = new double[dimUnitHyd.DimensionlessUnitHydrographTable.Count + 1];
			unit_cqp = new double[dimUnitHyd.DimensionlessUnitHydrographTable.Count + 1];

			h.nUHfilePts = dimUnitHyd.DimensionlessUnitHydrographTable.Count;
			for (int i = 0; i < dimUnitHyd.DimensionlessUnitHydrographTable.Count; i++)
			{
				unit_ct[i + 1] = dimUnitHyd.DimensionlessUnitHydrographTable[i].X;
				unit_cqp[i + 1] = dimUnitHyd.DimensionlessUnitHydrographTable[i].Y;
			}
		}

		private void ReadInUnitHydrograph(CalcDataType h, ref double[] unit_ct, ref double[] unit_cqp)
		{
			IHHDataLoader loader = Engine.Current.DataReader.GetDataLoader(h.FormGUH);
			var unitHyd = loader.ReadData() as IGenericUnitHydrograph;

			h.nUHfilePts = unitHyd.GenericUnitHydrographTable.Count;
			unit_ct = new double[h.nUHfilePts + 1];
			unit_cqp = new double[h.nUHfilePts + 1];

			// Tracks the time of the first maximum ordinate. TrUH is measured from that time to
			// the last table time; for example, peak time 2 and last time 6 give TbUH 6 and TrUH
			// 4.
			double TpUH = Double.MinValue;

			//find the time of the max qp value
			double qpMax = Double.MinValue;
			for (int i = 0; i < unitHyd.GenericUnitHydrographTable.Count; i++)
			{
				unit_ct[i + 1] = unitHyd.GenericUnitHydrographTable[i].X;
				unit_cqp[i + 1] = unitHyd.GenericUnitHydrographTable[i].Y;
				if (qpMax < unit_cqp[i + 1])
				{
					qpMax = unit_cqp[i + 1];
					TpUH = unit_ct[i + 1];
				}
			}
			
			h.TbUH = unit_ct[h.nUHfilePts];
			h.TrUH = h.TbUH - TpUH;
		}
		#endregion
	}
}
