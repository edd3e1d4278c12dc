/*
 * Builds a rational-method runoff hydrograph by scaling a dimensionless template, whose rows give
 * Q/Qp against t/Tc, by the catchment's peak flow and time of concentration. CalculateImpl
 * computes composite C, area and Tc, gets the rational peak, loads the template, whose columns
 * belong to standard Tc values, and picks the column for the catchment's Tc. The scaled points, in
 * hours, are linearly interpolated onto the configured output increment, converted to whole
 * seconds and filed under the header's hydrograph number. Arrays are 1-based, index 0 unused.
 */
using System;
using System.Linq;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support.Hydrology.Rational;
using Syrofen.Support.Units;
using System.Windows.Forms;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.Rational
{
	public class QqpRationalCalculator : RationalCalculatorBase
	{
        #region Methods - Overrides: RationalCalculator

	    protected override void RetrieveRATinput(ICatchmentRational catchment, CalcDataType hData,
			ref int nRats, ref string RatTag, ref double RatCAdj, ref double RatQmax)
		{
			var qqpCatch = catchment as ICatchmentRationalQqp;

		    ReadFormVariables(hData, catchment);
	        ICAreaDataCollection cAreas = null;
	        ITimeOfConcentrationCollection tcs = null;

	        IRationalMethodCatchmentOutput output = Engine.Current.GetOutput(OutputSectionType.Catchments, Engine.Current.CurrentHeader) 
	            as IRationalMethodCatchmentOutput;

	        cAreas = qqpCatch.CArea;
		    tcs = qqpCatch.TimeOfConcentration;

		    output.StoreTcResults(tcs);
	        output.StoreCAreaResults(cAreas);

		    cAreas.Compute();
		    // Composite C is rounded to four decimals, e.g. 0.63457 becomes 0.6346.
		    hData.C = Math.Round(cAreas.CompositeC, 4);
		    hData.Ap = cAreas.TotalArea;

	        // The network's minimum Tc is held in seconds and is passed to Compute converted to
	        // hours.
	        tcs.Compute(Unit.Hours.ConvertFrom(Engine.Current.Network.ComputeNet.MinimumTc, Unit.Seconds));
		    hData.Tc = tcs.CompositeTc;
		}
		protected override void ReadFormVariables(CalcDataType hData, ICatchmentRational catchment)
		{
			var qqpCatch = catchment as ICatchmentRationalQqp;
			hData.FormQQp = qqpCatch.QqpTemplate.Clone();
		}
        protected override void CalculateImpl(IDataHeader header, ICatchment catchment, CalcDataType hData)
        {
			var qqpCatch = catchment as ICatchmentRationalQqp;
			RationalType qRat = RationalType.New();
			RationalType RatDat = RationalType.New();
			CalcDataType CalcVar = CalcDataType.New();
			int nRats = 1;
			string RatTag = string.Empty;
			double RatCAdj = 1.0;
			double RatQmax = 0.0;
			//Load_Rat_Inputs
			RetrieveRATinput(qqpCatch, hData, ref nRats, ref RatTag, ref RatCAdj, ref RatQmax);

			//Set_Rat_Variables
			SetRatDatToHdata(ref hData, ref qRat);

			RationalCalc rc = new RationalCalc();

			double ROOT = 1.0;
			// ComputeQqpHYG scales by the Tc and peak flow held in qRat, so this call and
			// SetHdataToRatDat below must run before it.
			CalculateRationalpeak(qqpCatch, ROOT, 0, 0, hData, ref qRat, ref rc);

			int nQqpSize = 7;
			int[] nQqps = new int[nQqpSize + 1];
			QqpType[,] Qqp = new QqpType[1, 1];
			int nTCRange = 0;
			double[] TCRange = new double[0];
			//Load_SCS_Table
			GetQqpTemplate(hData.FormQQp, hData, ref nQqps, ref Qqp, ref nTCRange, ref TCRange);
			//Set_Rat_Variables
			SetHdataToRatDat(ref hData, ref qRat);

			hData.FormHYGout = new DataHeader(DataType.Hydrograph, Engine.Current.CurrentHeader.OwnerID, Engine.Current.CurrentHeader.ID,
				Engine.Current.CurrentHeader.Label, Engine.Current.ppk.StormTag);

			//ComputeQqpHYG
			double[] Q = new double[3];
			// Q is replaced inside InterpHyd, so after this call it holds the interpolated flows
			// at indexes 1 to nHYGpts rather than the 3-element array created above.
			ComputeQqpHYG(ref Q, nQqps, Qqp, nTCRange, TCRange, ref qRat);

			//Get_RatRecords
			hData.nHYGpts = qRat.nHYGpts;
			hData.tHYGstart = qRat.tHYGstart;
			hData.tHYGstep = qRat.tHYGstep;
			hData.tHYGend = qRat.tHYGend;
			//GetHYGvolume()        'Calcualte the total volume in the hydraograph in ac-ft
			HydrographLibrary.GetHYGvolume(Q, hData);
			hData.HYGmethod = 1;   // 1 = Rational, 0 = SCS


			// Do the reporting
			//Print_Rat 
			Engine.Current.PrintHead = header.Clone();
			Engine.Current.AddReportSection(Engine.Current.PrintHead);

			bool CurrentHydrFlag = true;
			bool DynamicHydrFlag = false;
			bool PeakingEstimatorHydrFlag = false;

			Engine.Current.HygTableData.AddHYGpointer(header.HYGnum, CurrentHydrFlag, PeakingEstimatorHydrFlag, DynamicHydrFlag, hData);
			//Add To HYG lookup array
			Engine.Current.HygTableData.AddArraytoTable(header.HYGnum, hData, Q);
		}

		private void ComputeQqpHYG(ref double[] Q, int[] nQqps, QqpType[,] Qqp, int nTCRange, double[] TCRange,
			ref RationalType RatDat)
		{
			double q_peakT = 0;
			double q_peak = 0;
			int Qp = 0;
			int n_Base_Ord = 0;
			int Chk_Tc = 0;
			int hydSize = 1;
			double[] Hyd_Qt = new double[hydSize + 1];
			double[] Hyd_Qp = new double[hydSize + 1];
			double eps = 0.0001;
			int n_Qqp_T = 0;
			int last_t = 0; //Last time step
			double t_start = 0;
			double t_end = 0;
			//convert hyg time from hr to increment size
			double hygTStep = Unit.Hours.ConvertFrom(Engine.Current.EngineConfiguration.CalculationSettings.OutputIncrement, Unit.Seconds);
			Get_Qqp_Hyd(ref Chk_Tc, ref RatDat, ref TCRange, ref nTCRange, ref Hyd_Qt, ref Hyd_Qp, ref n_Qqp_T,
				ref nQqps, ref n_Base_Ord, Engine.Current.CurrentHeader, ref Qqp, ref eps);
			//Interpolate the hydrograph.
			InterpHyd(ref q_peak, ref eps, ref Qp, ref n_Base_Ord, ref Hyd_Qt, ref Hyd_Qp, ref Q,
				ref q_peakT, ref t_start, ref t_end, ref last_t, ref hygTStep);

			RatDat.nHYGpts = last_t;
			RatDat.tHYGstep = Math.Round(Unit.Seconds.ConvertFrom(hygTStep, Unit.Hours), 0, MidpointRounding.AwayFromZero);
			RatDat.tHYGstart = Math.Round(Unit.Seconds.ConvertFrom(t_start, Unit.Hours), 0, MidpointRounding.AwayFromZero);
			RatDat.tHYGend = Math.Round(Unit.Seconds.ConvertFrom(t_end, Unit.Hours), 0, MidpointRounding.AwayFromZero);
		}
		private void Get_Qqp_Hyd(ref int Chk_Tc, ref RationalType RatDat, ref double[] TCRange, ref int nTCRange,
			ref double[] Hyd_Qt, ref double[] Hyd_Qp, ref int n_Qqp_T, ref int[] nQqps, ref int n_Base_Ord,
			IDataHeader IDname, ref QqpType[,] Qqp, ref double Eps)
		{
			// For Selected Tc, find Qqp values
			// ie. Determines which of the standard Tc values to use. If Tc is less than the first standard, it is assumed
			//		in that a flow excees count is not needed.	
			int i = 0;
			Chk_Tc = 0;

			// Below the smallest standard Tc the first column is used and a warning is raised;
			// otherwise the scan runs down from the largest standard Tc and keeps the first one
			// not above Tc, with i set to 0 ending the loop, e.g. standard Tcs {0.1, 0.25, 0.5}
			// and Tc 0.3 select column 2.
			if (RatDat.Tc < TCRange[1])
			{
				Chk_Tc = 1;
				Engine.Current.AddWarningMessage(WarningMessageKeys.TC_LT_TABLE_LOWER_BOUND, IDname.Clone());
			}
			else
			{
				for (i = nTCRange; i >= 1; i += -1)
				{
					if (RatDat.Tc >= TCRange[i])
					{
						Chk_Tc = i;
						//The following is the equivalent of an Exit For code, 
						//squared away here so that it doesn't generate conversion warnings
						i = 0;
					}
				}
			}

			// Two slots beyond the point count leave room for index 0 and the closing zero
			// ordinate InterpHyd may append.
			Hyd_Qt = new double[nQqps[Chk_Tc] + 3];
			Hyd_Qp = new double[nQqps[Chk_Tc] + 3];
			n_Qqp_T = nQqps[Chk_Tc];

			for (i = 1; i <= n_Qqp_T; i++)
			{
				// Template times scale by Tc and flows by the peak, e.g. t/Tc 1.5 and Q/Qp 0.4
				// with Tc 0.5 hr and Qp 20 give 0.75 hr and 8.
				Hyd_Qt[i] = Qqp[Chk_Tc, i].t * RatDat.Tc;
				Hyd_Qp[i] = Qqp[Chk_Tc, i].Q * RatDat.Qp;
			}

			// n_Base_Ord becomes one past the last ordinate whose time exceeds eps, capped at the
			// point count, e.g. times {0, 0.5, 1.0, 0} give 4.
			n_Base_Ord = 0;
			for (i = n_Qqp_T; i >= 1; i += -1)
			{
				if (Hyd_Qt[i] > Eps)
				{
					n_Base_Ord = i + 1;
					//The following is the equivalent of an Exit For code, 
					//squared away here so that it doesn't generate conversion warnings
					i = 0;
				}
			}
			if (n_Base_Ord > n_Qqp_T)
			{
				n_Base_Ord = n_Qqp_T;
			}
		}
		private void InterpHyd(ref double q_peak, ref double Eps, ref int Qp, ref int n_Base_Ord,
			ref double[] Hyd_Qt, ref double[] Hyd_Qp, ref double[] Hyd_Q, ref double n_t, ref double t_start,
			ref double t_end, ref int last_t, ref double t_incr)
		{
			int i = 0;
			double nNewPts = 0;
			int NewPts = 0;
			int N1 = 0;
			int N2 = 0;
			double T1 = 0;
			double T2 = 0;
			double Q1 = 0;
			double Q2 = 0;
			double T_Ord = 0;

			//GetPeak
			q_peak = 0;
			// A later ordinate must beat the running peak by more than Eps to replace it, so among
			// near-equal flows the first one is the peak.
			Qp = 1;
			for (i = 1; i <= n_Base_Ord; i++)
			{
				if (Hyd_Qp[i] > (q_peak + Eps))
				{
					q_peak = Hyd_Qp[i];
					Qp = i;
				}
			}

			n_t = (Hyd_Qt[Qp] - Hyd_Qt[1]) / t_incr;
			n_t = Convert.ToDouble(Convert.ToInt32(n_t * 100)) / 100;
			t_start = 0;
			// The grid starts at zero and takes the whole steps up to the last ordinate plus two,
			// e.g. last time 1.0 hr and step 0.25 hr give 6 points ending at 1.25 hr.
			last_t = (int)((Hyd_Qt[n_Base_Ord] - t_start) / t_incr) + 2;
			t_end = t_start + t_incr * Convert.ToDouble(last_t - 1);
			CheckHYGincrInput(ref t_start, ref t_incr, ref t_end, ref nNewPts, ref NewPts);
			// If flow remains at the last ordinate, a grid point lying past it is dropped (6
			// becomes 5 in the example); otherwise a zero ordinate is appended past the grid end,
			// at 1.75 hr there, so every grid point has an upper bracket.
			if (Hyd_Qp[n_Base_Ord] > Eps)
			{
				if ((t_start + ((last_t - 1) * t_incr)) > (Hyd_Qt[n_Base_Ord] + Eps))
				{
					last_t -= 1;
				}
			}
			else
			{
				n_Base_Ord += 1;
				Hyd_Qt[n_Base_Ord] = t_start + ((last_t + 1) * t_incr);
				Hyd_Qp[n_Base_Ord] = 0;
			}

			T1 = Hyd_Qt[1];
			Q1 = Hyd_Qp[1];
			N1 = 1;
			T2 = Hyd_Qt[2];
			Q2 = Hyd_Qp[2];
			N2 = 2;
			Hyd_Q = new double[last_t + 6];
			for (i = 1; i <= last_t; i++)
			{
				T_Ord = t_start + ((i - 1) * t_incr);
				Interp_Q(ref N1, ref N2, ref T1, ref T2, ref Hyd_Qt, ref Hyd_Qp, ref Hyd_Q, ref Q1, ref Q2, ref T_Ord, ref i);
			}
		}
		private void Interp_Q(ref int N1, ref int N2, ref double T1, ref double T2, ref double[] Hyd_Qt, ref double[] Hyd_Qp,
			ref double[] Hyd_Q, ref double Q1, ref double Q2, ref double T_Ord, ref int X)
		{
			// The bracket only moves forward, so grid times must rise; a zero T2 marks an unfilled
			// slot past the last ordinate and stops the search.
			while ((T_Ord > T2) && (T2 != 0))
			{
				N1 += 1;
				T1 = Hyd_Qt[N1];
				Q1 = Hyd_Qp[N1];
				N2 += 1;
				T2 = Hyd_Qt[N2];
				Q2 = Hyd_Qp[N2];
			}
			// Linear interpolation between the bracketing ordinates, e.g. (0, 0) and (0.5, 10)
			// give 5 at 0.25.
			Hyd_Q[X] = Q1 + (Q2 - Q1) * ((T_Ord - T1) / (T2 - T1));
		}
		private void CheckHYGincrInput(ref double NewStart, ref double NewStep, ref double NewEnd, ref double nNewPts,
			ref int NewPts)
		{
			// The count is the span over the step, rounded, plus one when the last point then
			// misses the end by more than 0.001, e.g. 0 to 1.25 at 0.25 gives 5, whose 4 steps
			// reach only 1.0, so 6.
			nNewPts = Convert.ToDouble(NewEnd - NewStart) / NewStep;
			NewPts = Convert.ToInt32(nNewPts);
			if (Math.Abs(NewStart + (Convert.ToDouble(NewPts - 1) * NewStep) - NewEnd) > 0.001)
				NewPts += 1;
		}
		private void GetQqpTemplate(IDataHeader dataHeader, CalcDataType hData,
			ref int[] nQqps, ref QqpType[,] Qqp, ref int nTCRange, ref double[] TCRange)
		{
			ITxyTable RatTable;
			double[,,] RatTableData = new double[1,1,1];

			Engine.Current.Outfall.TblCount = 1;
			ReadOnlyType roData = ReadOnlyType.New();
			roData.fType = dataHeader.FormType;
			roData.fID = dataHeader.Label;
			roData.fTag = dataHeader.Sublabel;
			roData.OwnerID = dataHeader.OwnerID;
			roData.ID = dataHeader.ID;
			roData.Tag = dataHeader.Tag;
			double tableValue1 = 0, tableValue2 = 0, tableValue3 = 0, tableValue4 = 0, tableValue5 = 0, tableValue6 = 0;
			RatTable = TableLibrary.ReadFormTable(ref roData, ref RatTableData, ref tableValue1, ref tableValue2,
				ref tableValue3, ref tableValue4, ref tableValue5, ref tableValue6);

			// Row 0 holds the row count in column 1 and each standard Tc in columns 2 onward; rows
			// 1 onward hold t/Tc in column 1 and Q/Qp for each Tc in the later columns. Table
			// column J becomes Qqp column J-1, so 4 columns give 3 Tc columns.
			nTCRange = RatTable.nCols - 1;
			TCRange = new double[nTCRange + 1];

			// Store Row1 data (Flows)
			nQqps[1] = (int)RatTableData[1,0,1];
			Qqp = new QqpType[RatTable.nCols + 1, nQqps[1] + 1];


			for(int J = 2; J <= RatTable.nCols; J++) 
			{
				for (int i = 1; i <= nQqps[1]; i++) 
				{
					// Every Tc column takes the first column's row count, and TCRange is written
					// only inside this loop, so with zero rows it stays all zero.
					nQqps[J - 1] = nQqps[1];
					Qqp[J - 1, i].t = RatTableData[1,i,1];
					Qqp[J - 1, i].Q = RatTableData[1,i,J];
					TCRange[J - 1] = RatTableData[1,0,J];
				}
			}
		}
		#endregion
	}
}
