using System;

using Syrofen.Calculations.HHSolver.Calculators.Library.Network;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Network;

namespace Syrofen.Calculations.HHSolver.Calculators.Network.Nodes
{
	/// <summary>
	/// Computes pond/reservoir detention time (nodes only not RUNOFF pond)
	/// </summary>
	public class DetentionTimeCalculator
	{
		public DetentionTimeCalculator()
		{
		}

		#region Public Methods

		/// <summary>
		/// Computes storage routing detention times
		/// </summary>
		/// <param name="PondDetentionTime"></param>
		/// <param name="InfiltOpt"></param>
		/// <param name="DetTime"></param>
		/// <param name="TpIn">peak time of arrival of inflow</param>
		/// <param name="nHYGptsIn">Number of points in inflow hydrograph</param>
		/// <param name="tStartIn">simulation start time in hours (inflow Hydrograph)</param>
		/// <param name="tStepIn">simulation time interval, hours (inflow hydrograph)</param>
		/// <param name="Qin">hydrograph flow points (inflow)</param>
		/// <param name="TpOut">peak time of arrival of outflow</param>
		/// <param name="nHYGPtsOut">number of points in outflow hydrograph</param>
		/// <param name="tStartOut">simulation start time in hours (outflow)</param>
		/// <param name="tStepOut">simulation time interval, hours (outflow)</param>
		/// <param name="QOut">hydrograph flow points (outflow)</param>
		/// <param name="TpInf">peak time of arrival of infiltration</param>
		/// <param name="nHYGPtsInf">Number of points in infiltration hydrograph</param>
		/// <param name="tStartInf">simulation start time in hours (infiltration)</param>
		/// <param name="tStepInf">simulation time interval, hours (infiltration)</param>
		/// <param name="Infilt">hydrograph flow points (infiltration)</param>
		public void ComputeDetentionTime
			(
				ref int PondDetentionTime,
				ref int InfiltOpt,
				ref DetentionTimeType DetTime,
				ref double TpIn,
				ref int nHYGptsIn,
				ref double tStartIn,
				ref double tStepIn,
				ref double[] Qin,
				ref double TpOut,
				ref int nHYGPtsOut,
				ref double tStartOut,
				ref double tStepOut,
				ref double[] QOut,
				ref double TpInf,
				ref int nHYGPtsInf,
				ref double tStartInf,
				ref double tStepInf,
				ref double[] Infilt
			)
		{
			double PeakFlowTot = 0;
			int i = 0;

			int nHYGptsTot = 0;
			double tStartTot = 0;
			double step = 0;

			DetTime.PeakTimeIn = 0.00f;
			DetTime.PeakTimeOut = 0.00f;
			DetTime.PeakToPeak = 0.00f;
			DetTime.CentInflow = 0;
			DetTime.CentOutflow = 0;
			DetTime.CentToCent = 0;
			DetTime.IncrPlugFlow = 0.00f;
			DetTime.LargePlugTime = 0.00f;
			DetTime.LargePlugT1 = 0.00f;
			DetTime.LargePlugT2 = 0.00f;
			DetTime.LargePlugVol = 0.00f;

			// A PondDetentionTime of 0 or less leaves every DetTime field at zero. 1 computes all
			// three measures, 2 only peak-to-peak, 3 only centroid-to-centroid and 4 only plug
			// flow.
			if (PondDetentionTime > 0)
			{
				// The outflow side combines the outflow and infiltration hydrographs according to
				// InfiltOpt, so every measure below is taken against total water leaving the pond,
				// not outlet flow alone.
				double[] QTotal = HydrographLibrary.GetTotalOutflowHydrograph(InfiltOpt, TpOut, nHYGPtsOut, tStartOut, tStepOut, QOut, TpInf, nHYGPtsInf, tStartInf, tStepInf, Infilt, 0, 0, 0, out nHYGptsTot, out step, out tStartTot);

				// The sentinel starts far below any real flow, so the first point always becomes
				// the peak. The strict > keeps the earliest time when several points share the
				// peak flow.
				PeakFlowTot = -1e12;
				for (i = 1; i <= nHYGptsTot; i++)
				{
					if (QTotal[i] > PeakFlowTot)
					{
						PeakFlowTot = QTotal[i];
						// Hydrograph arrays are 1-based, so point i sits at tStartTot + (i - 1) *
						// step. For example, with start 0 and step 0.25 h, point 5 falls at 1.0 h.
						DetTime.PeakTimeOut = tStartTot + Convert.ToDouble(i - 1) * step;
					}
				}

				if (PondDetentionTime == 2 | PondDetentionTime == 1)
				{
					DetTime.PeakTimeIn = TpIn;
					DetTime.PeakToPeak = DetTime.PeakTimeOut - DetTime.PeakTimeIn;

					// A negative or very small peak-to-peak (outflow peaking before inflow) is
					// raised to tStartTot. Whenever the total hydrograph starts at 0, this also
					// means it is never below zero.
					if (DetTime.PeakToPeak < tStartTot)
					{
						DetTime.PeakToPeak = tStartTot;
					}
				}

				if (PondDetentionTime == 3 | PondDetentionTime == 1)
				{
					ComputeInOutCentroidTimes(ref nHYGptsIn, ref tStartIn, ref tStepIn, ref Qin, ref nHYGptsTot, ref tStartTot, ref step, ref QTotal, ref DetTime);
				}

				if (PondDetentionTime == 4 | PondDetentionTime == 1)
				{
					ComputePlugDetTime(ref nHYGptsIn, ref tStartIn, ref tStepIn, ref Qin, ref nHYGptsTot, ref tStartTot, ref step, ref QTotal, ref DetTime);
				}
			}
		}

		/// <summary>
		/// Prints Computed Storage Routing Times
		/// </summary>
		/// <param name="DetTime"></param>
		/// <param name="PondDetentionTime"></param>
		/// <param name="OutfallNode"></param>
		public void PrintDetentionTimes(DetentionTimeType DetTime, int PondDetentionTime, int OutfallNode)
		{
			IDetentionTimeFormOutput formOutput = null;

			if (OutfallNode == -1)
			{
				formOutput = Engine.Current.GetOutput(OutputSectionType.Ponds, Engine.Current.CurrentHeader) as IDetentionTimeFormOutput;
			}
			else
			{
				IDataHeader outfallHeader = NetworkLibrary.NumCodeToID(OutfallNode);
				formOutput = Engine.Current.GetOutput(OutputSectionType.Ponds, outfallHeader) as IDetentionTimeFormOutput;
			}

			if (PondDetentionTime == 2 | PondDetentionTime == 1)
			{
				formOutput.StorePeak(DetTime.PeakTimeOut, DetTime.PeakTimeIn, DetTime.PeakToPeak);
			}

			if (PondDetentionTime == 3 | PondDetentionTime == 1)
			{
				formOutput.StoreCentroid(DetTime.CentOutflow, DetTime.CentInflow, DetTime.CentToCent);
			}

			if (PondDetentionTime == 4 | PondDetentionTime == 1)
			{
				formOutput.StoreIncrementalPlugFlow(DetTime.IncrPlugFlow, DetTime.LargePlugTime, DetTime.LargePlugVol, DetTime.LargePlugT1, DetTime.LargePlugT2);
			}
		}
		#endregion Public Methods



		#region Private Methods

		/// <summary>
		/// Computes inflow and outflow hydrograph centroid (flow) times
		/// </summary>
		/// <param name="nHYGptsIn"></param>
		/// <param name="tStartIn"></param>
		/// <param name="tStepIn"></param>
		/// <param name="Qin"></param>
		/// <param name="nHYGptsTot"></param>
		/// <param name="tStartTot"></param>
		/// <param name="tStepTot"></param>
		/// <param name="QTotal"></param>
		/// <param name="DetTime"></param>
		private void ComputeInOutCentroidTimes
			(
				ref int nHYGptsIn,
				ref double tStartIn,
				ref double tStepIn,
				ref double[] Qin,
				ref int nHYGptsTot,
				ref double tStartTot,
				ref double tStepTot,
				ref double[] QTotal,
				ref DetentionTimeType DetTime
			)
		{
			// CentToCent is cleared first so that it reads zero if either centroid call is
			// skipped. Each centroid is itself 0 when its hydrograph has no positive area.
			DetTime.CentToCent = 0;

			ComputeHYGCentroid(ref DetTime.CentInflow, ref nHYGptsIn, ref tStartIn, ref tStepIn, ref Qin);

			ComputeHYGCentroid(ref DetTime.CentOutflow, ref nHYGptsTot, ref tStartTot, ref tStepTot, ref QTotal);

			DetTime.CentToCent = DetTime.CentOutflow - DetTime.CentInflow;
		}

		/// <summary>
		/// Computes the centroid (flow) time of a hydrograph
		/// </summary>
		/// <param name="Centroid"></param>
		/// <param name="nHYGpts"></param>
		/// <param name="tStart"></param>
		/// <param name="Tstep"></param>
		/// <param name="Qhyd"></param>
		private void ComputeHYGCentroid
			(
				ref double Centroid,
				ref int nHYGpts,
				ref double tStart,
				ref double Tstep,
				ref double[] Qhyd
			)
		{
			double SignedArea = 0;
			double StepArea = 0,
				StepMoment = 0,
				StepAreaTotal = 0,
				StepMomentTotal = 0,
				T1 = 0;
			int i = 0;

			Centroid = 0;
			StepAreaTotal = 0;
			StepMomentTotal = 0;

			// Hydrographs with 0 or 1 points give no intervals, so StepAreaTotal stays 0 and the
			// centroid falls back to 0 rather than dividing by zero.
			for (i = 1; i <= nHYGpts - 1; i++)
			{
				T1 = tStart + (i - 1) * Tstep;

				ComputeAreaAndMomentOneIncr(ref T1, ref Tstep, ref Qhyd[i], ref Qhyd[i + 1], ref StepArea, ref StepMoment, ref SignedArea);

				StepAreaTotal = StepAreaTotal + StepArea;
				StepMomentTotal = StepMomentTotal + StepMoment;
			}
			if (StepAreaTotal > 0)
			{
				// The centroid time is the area-weighted mean time. Both sums carry the same 3600
				// factor, so the hours-to-seconds scale cancels and the result stays in hours.
				Centroid = StepMomentTotal / StepAreaTotal;
			}
			else
			{
				Centroid = 0;
			}
		}

		/// <summary>
		/// Computes area and moment about T1 for an increment of the hydrograph
		/// </summary>
		/// <param name="T1"></param>
		/// <param name="Tstep"></param>
		/// <param name="Q1"></param>
		/// <param name="Q2"></param>
		/// <param name="StepAreaTotal"></param>
		/// <param name="StepMomentTotal"></param>
		/// <param name="SignedAreaTotal"></param>
		private void ComputeAreaAndMomentOneIncr
			(
				ref double T1,
				ref double Tstep,
				ref double Q1,
				ref double Q2,
				ref double StepAreaTotal,
				ref double StepMomentTotal,
				ref double SignedAreaTotal
			)
		{
			double SignedArea = 0;
			double StepArea = 0,
				StepMoment = 0,
				DelT1 = 0;
			int i = 0;
			int nPts = 0;
			int nSplitPts = 0;

			StepAreaTotal = 0;
			StepMomentTotal = 0;
			SignedAreaTotal = 0;
			// The array is 1-based and holds at most two sub-intervals. Index 0 is unused.
			nSplitPts = 3;

			double[] t = new double[nSplitPts + 1];
			// When the two ends share a sign, the whole interval is one trapezoid. When the flow
			// changes sign, the interval is split at the zero crossing so that positive and
			// negative parts are not netted into one area.
			if ((Q1 >= 0 & Q2 >= 0) | (Q1 <= 0 & Q2 <= 0))
			{
				nPts = 1;
				t[1] = Tstep;
			}
			else
			{
				double Qpeak = 0,
					tPeak = 0;

				HydrographLibrary.SolveSplitHYGvolume(Tstep, Q1, Q2, ref Qpeak, ref tPeak, ref DelT1, 1.00f);

				nPts = 2;
				t[1] = DelT1;
				t[2] = Tstep - DelT1;
			}

			double tSub = T1,
				qA = Q1,
				qB = Q2;
			for (i = 1; i <= nPts; i++)
			{

				// A split interval runs from Q1 down to zero over t[1], then from zero to Q2 over
				// t[2], each piece starting at its own time.
				if (nPts == 2)
				{
					tSub = (i == 1) ? T1 : T1 + t[1];
					qA = (i == 1) ? Q1 : 0;
					qB = (i == 1) ? 0 : Q2;
				}
				ComputeAreaAndMoment(ref tSub, ref t[i], ref qA, ref qB, ref StepArea, ref StepMoment, ref SignedArea);

				StepAreaTotal = StepAreaTotal + StepArea;
				StepMomentTotal = StepMomentTotal + StepMoment;
				SignedAreaTotal = SignedAreaTotal + SignedArea;
			}
		}

		/// <summary>
		/// Computes Area and Moment
		/// </summary>
		/// <param name="T1"></param>
		/// <param name="Tstep"></param>
		/// <param name="Q1"></param>
		/// <param name="Q2"></param>
		/// <param name="StepArea"></param>
		/// <param name="StepMoment"></param>
		/// <param name="SignedArea"></param>
		private void ComputeAreaAndMoment
			(
				ref double T1,
				ref double Tstep,
				ref double Q1,
				ref double Q2,
				ref double StepArea,
				ref double StepMoment,
				ref double SignedArea
			)
		{
			double arealMomentCorrected = 0;
			double Area1 = 0,
				Area2 = 0,
				Moment2 = 0,
				QL = 0,
				QS = 0,
				SecondsPerHour = 0;

			StepArea = 0;
			StepMoment = 0;
			SignedArea = 0;
			// The trapezoid is split into a rectangle of height QL, the smaller-magnitude end, and
			// a triangle of height QS. The triangle's centroid lies at 2/3 of the step when flow
			// rises and 1/3 when it falls. For example, Q1 = 2, Q2 = 5 and Tstep = 1 give a
			// rectangle of 2 and a triangle of 1.5.
			if (Math.Abs(Q2) >= Math.Abs(Q1))
			{
				QL = Q1;
				QS = Q2 - Q1;

				arealMomentCorrected = T1 + 2.0 / 3.0 * Tstep;
			}
			else
			{
				QL = Q2;
				QS = Q1 - Q2;

				arealMomentCorrected = T1 + 1.0 / 3.0 * Tstep;
			}
			Area2 = 0.5f * (QS * Tstep);
			Area1 = T1 + 0.5f * Tstep;
			Moment2 = QL * Tstep;
			// SignedArea keeps the sign for volume balances. StepArea and StepMoment use absolute
			// values, so negative flow still adds positive weight to the centroid.
			SignedArea = Area2 + Moment2;
			Area2 = Math.Abs(Area2);
			Moment2 = Math.Abs(Moment2);
			StepArea = Area2 + Moment2;
			StepMoment = arealMomentCorrected * Area2 + Area1 * Moment2;
			// Flows are per second and times are in hours, so multiplying by 3600 converts areas
			// to volume units.
			SecondsPerHour = 3600;
			SignedArea = SignedArea * SecondsPerHour;
			StepArea = StepArea * SecondsPerHour;
			StepMoment = StepMoment * SecondsPerHour;
		}

		/// <summary>
		/// Computes incremental plug flow time and the largest plug flow
		/// </summary>
		/// <param name="nHYGptsIn"></param>
		/// <param name="tStartIn"></param>
		/// <param name="tStepIn"></param>
		/// <param name="Qin"></param>
		/// <param name="nHYGptsTot"></param>
		/// <param name="tStartTot"></param>
		/// <param name="tStepTot"></param>
		/// <param name="QTotal"></param>
		/// <param name="DetTime"></param>
		private void ComputePlugDetTime
			(
				ref int nHYGptsIn,
				ref double tStartIn,
				ref double tStepIn,
				ref double[] Qin,
				ref int nHYGptsTot,
				ref double tStartTot,
				ref double tStepTot,
				ref double[] QTotal,
				ref DetentionTimeType DetTime
			)
		{

			double lVol = 0,
				delTpOut = 0,
				plugTime = 0,
				areal = 0,
				outDeltaArea = 0,
				areal1 = 0,
				Q2 = 0,
				Q1 = 0,
				tMid2 = 0,
				deltaArea = 0,
				stepMoment = 0,
				stepArea = 0,
				areal3 = 0;
			int j = 0;


			double VolTotal = 0;
			double old3Area = 0;
			double old2Area = 0;
			double inflowVolume = 0;

			inflowVolume = 0;
			old2Area = 0;
			old3Area = 0;
			VolTotal = 0;
			j = 1;
			// Each inflow increment is matched to the time at which cumulative total outflow
			// reaches the same cumulative inflow volume. The difference from the end of that
			// inflow increment is that parcel's plug-flow time.
			for (int i = 1; i <= nHYGptsIn - 1; i++)
			{

				areal3 = tStartIn + (i - 1) * tStepIn;
				ComputeAreaAndMomentOneIncr(ref areal3, ref tStepIn, ref Qin[i], ref Qin[i + 1], ref stepArea, ref stepMoment, ref deltaArea);

				inflowVolume = inflowVolume + deltaArea;
				tMid2 = areal3 + tStepIn;

				if (inflowVolume != 0)
				{
					// The outflow cursor j carries over between inflow steps. It advances until
					// cumulative outflow (old3Area) passes cumulative inflow or the hydrograph
					// runs out.
					while ((j < nHYGptsTot) & (old3Area <= inflowVolume))
					{
						old2Area = old3Area;
						Q1 = QTotal[j];
						Q2 = QTotal[j + 1];
						areal1 = tStartTot + (j - 1) * tStepTot;
						ComputeAreaAndMomentOneIncr(ref areal1, ref tStepTot, ref Q1, ref Q2, ref stepArea, ref stepMoment, ref outDeltaArea);
						old3Area = old3Area + outDeltaArea;
						j++;
					}

					// Outflow that never catches up to the inflow volume pins the exit time to the
					// last outflow point.
					if (j == nHYGptsTot)
					{
						areal = tStartTot + (nHYGptsTot - 1) * tStepTot;
					}
					else if (old3Area != old2Area)
					{
						// Linear interpolation within the outflow interval that crosses the inflow
						// volume. For example, old2Area = 100, old3Area = 300 and inflowVolume =
						// 150 place the exit a quarter step into that interval.
						areal = areal1 + ((inflowVolume - old2Area) / (old3Area - old2Area)) * tStepTot;
					}

					plugTime = areal - tMid2;
					delTpOut = Math.Abs(deltaArea * plugTime);
					VolTotal = VolTotal + delTpOut;
					// j and old3Area are stepped back one interval so the next inflow step
					// re-tests the interval that straddled this one.
					j--;
					if (j < 0)
					{
						j = 1;
					}

					old3Area = old2Area;
				}

				if (deltaArea > DetTime.LargePlugVol)
				{
					DetTime.LargePlugTime = plugTime;
					DetTime.LargePlugT1 = areal3;
					DetTime.LargePlugT2 = areal3 + tStepIn;
					DetTime.LargePlugVol = deltaArea;
				}
			}


			if (inflowVolume > 0)
			{
				// The incremental plug flow time is a volume-weighted mean of the per-parcel
				// times. It stays 0 when the net inflow volume is not positive.
				lVol = VolTotal / inflowVolume;
				DetTime.IncrPlugFlow = lVol;
			}
		}
		#endregion Private Methods
	}
}
