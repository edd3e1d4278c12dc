/*
 * Computes a modified rational method runoff hydrograph for a storm sewer catchment, working on
 * the engine's current header and storm. CalculateImpl drives the run: RetrieveRATinput and
 * ReadFormVariables fill hData with composite C, area, Tc and the user's storm duration, and
 * CalculateRationalpeak turns these into a peak flow. The peak is laid out as a trapezoid that
 * rises over Tc, holds until the duration and recedes over Tc times a multiplier. The trapezoid is
 * then resampled onto the engine's output increment, trimmed, summed with any baseflow hydrograph
 * and sent to the catchment output, the report and the hydrograph table. Flow arrays handed to
 * HydrographLibrary are 1-based, with slot 0 left unused.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Domain.Library.Hydrology;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.HHSolver.Output.Hydrology.Rational.Modified;
using Syrofen.Support.Library;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydrology;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.Rational.Modified
{
    /// <summary>
    /// Rational-method calculator whose trapezoid plateau ends at the user-defined duration td
    /// rather than at a duration picked from a list.
    /// </summary>
    public class StormSewerModifiedRationalCalculator : RationalCalculatorBase
    {
        public StormSewerModifiedRationalCalculator()
        {
        }

        /// <summary>
        /// Fills hData and the C-factor ref values for the catchment; the catchment must implement
        /// ICatchmentStormSewerModifiedRational, because its CArea, TimeOfConcentration and
        /// baseflow are read directly.
        /// </summary>
        protected override void RetrieveRATinput(ICatchmentRational catchment, CalcDataType hData, ref int nRats, ref string RatTag, ref double RatCAdj, ref double RatQmax)
        {
            //--------------------------------------------------------------
            // RetrieveRATinput
            //
            // Retrieves Rationalmethod input & sets them to hData struct.
            //--------------------------------------------------------------

            ICatchmentStormSewerModifiedRational catch_msrm = catchment as ICatchmentStormSewerModifiedRational;

            //--------------------------
            //Read input & results
            //--------------------------

            ReadFormVariables(hData,catchment);
            // ReadFormVariables has to run first, since it sets hData.OutflowMethod to 0 before
            // that value is passed in here.
            GetCfactors(ref nRats, ref RatTag, ref RatCAdj, ref RatQmax, hData.OutflowMethod,hData);

            //--------------------------
            //Read some static parameters
            //--------------------------
            hData.HYGinfiltration = 1;

            //----------------------
            //Get C_Area Data to store the results
            //----------------------
            ICAreaDataCollection CA = null;
            // CA and TofC hold the area/C breakdown and the time of concentration parts for the
            // catchment.
            ITimeOfConcentrationCollection TofC = null;

            // Output section for the current header, cast to the modified rational output type; a
            // different type yields null here.
            IModifiedRationalCatchmentOutput catchOut = Engine.Current.GetOutput(OutputSectionType.Catchments, Engine.Current.CurrentHeader) as IModifiedRationalCatchmentOutput;


            CA = catch_msrm.CArea;
            TofC = catch_msrm.TimeOfConcentration; //holds the c's and tc's from calculators
            // The collections are handed to the output before Compute runs on them below.
            catchOut.StoreTcResults(TofC);
            catchOut.StoreCAreaResults(CA);

            CA.Compute();
            // Composite C is rounded to 4 decimals, so 0.654321 becomes 0.6543.
            hData.C = System.Math.Round(CA.CompositeC, 4);
            hData.Ap = CA.TotalArea;

            // The network minimum Tc is kept in seconds and is converted to hours so the composite
            // Tc is in hours; for example 300 s becomes 0.0833 h.
            TofC.Compute(Unit.Hours.ConvertFrom(Engine.Current.Network.ComputeNet.MinimumTc, Unit.Seconds));
            hData.Tc = TofC.CompositeTc;

            // May be null; AddRunoffBaseFlow then leaves the runoff hydrograph unchanged.
            hData.BaseflowHydrograph = catch_msrm.BaseflowHydrograph;
        }

        protected override void ReadFormVariables(CalcDataType hData, ICatchmentRational catchment)
        {
            //--------------------------------------------------------------
            // ReadFormVariables
            //
            // read input variables from the catchment and store them 
            // in hData.
            //--------------------------------------------------------------

            ICatchmentStormSewerModifiedRational catch_msrm = catchment as ICatchmentStormSewerModifiedRational;


            //read in Outflow Method for either rational or storm sewer rational
            hData.OutflowMethod = 0;
            // The adjustment is multiplied into C in CalculateRationalpeak, and the product is
            // capped at 1.
            hData.Cadjust = catchment.CAdjustment;
            // A CriticalStorm value of 1 is the value for which ReadDurations takes its
            // single-duration branch.
            hData.CriticalStorm = 1;
            // td is handled in hours downstream: it is compared with Tc and is converted from
            // hours to minutes for the IDF lookup.
            hData.td = catch_msrm.UserDefinedCriticalTD;
        }

        protected override void CalculateImpl(IDataHeader header, ICatchment catchment, CalcDataType hData)
        {
            //Note: Rational Method uses hData.TC instead of a computed Tc value...

            double QpreAllow = 0;

            // CalculateImpl and the methods it calls assume this cast succeeds.
            ICatchmentStormSewerModifiedRational catch_msrm = catchment as ICatchmentStormSewerModifiedRational;
            
            int nRATs = 0;
            double[] TR = null;
            RationalType RatDat = RationalType.New();
            //------------------------------------------------------
            //Gets RationalMethod input Data
            //------------------------------------------------------
            int RatvN = 1;
            // Defaults for the C-factor values, which GetCfactors can overwrite through the ref
            // parameters.
            string RatvTag = String.Empty;
            double RatvCadj = 1;
            double RatvQmax = 0;

            // RatPreCalc is a base-class flag, cleared before the input is read and cleared again
            // before the peak pass.
            RatPreCalc = false;
            RetrieveRATinput(catch_msrm, hData, ref RatvN, ref RatvTag, ref RatvCadj, ref RatvQmax);

            SetRatDatToHdata(ref hData, ref RatDat);

            // Fills a 1-based list of candidate durations from RatDat.
            ReadDurations(out nRATs, out TR, RatDat);
            //------------------------------------------------------
            // initialize Rat parameters with input Rat data
            //------------------------------------------------------

            SetHdataToRatDat(ref hData, ref RatDat);

            //------------------------------------------------------
            // run preliminary calc through the tc loop
            //   check if these are rational method results
            //------------------------------------------------------

            RatPreCalc = false;

            SetHdataToRatDat(ref hData, ref RatDat);

            RationalCalc RatCalc = new RationalCalc();

            // Computes RatDat.Qp, which becomes the plateau height of the trapezoid built below.
            CalculateRationalpeak(catchment as ICatchmentRational, RatvCadj, RatvQmax, QpreAllow, hData, ref RatDat, ref RatCalc);
            //***************************************
            // Time to start the hydrograph building.
            //***************************************

            hData.FormHYGout = new DataHeader(DataType.DistributionHydrograph, Engine.Current.CurrentHeader.OwnerID, Engine.Current.CurrentHeader.ID, Engine.Current.CurrentHeader.Label, Engine.Current.ppk.StormTag);

            // Tc and Td are in hours; the recession lasts Tc times the catchment multiplier.
            double Tc = hData.Tc;
            double Td = hData.td;
            double tcMult = catch_msrm.TcMultiplier;

            // For example Tc = 0.25 h, Td = 1 h and multiplier 1 give t_end = 1.25 h.
            double t_end = Td + Tc * tcMult;

            double[] trapTimeSeries;
            double[] trapFlowSeries;
            int nRows;

            double[] q = new double[0];
            //if tc = dur add a point
            //else dont
            if (!MathLibrary.EqualsWithinPrecision(Tc, Td, 4))
            {
                // When Tc and Td differ at 4 decimals, a trapezoid is built with points 0, Tc, Td
                // and t_end; slot 0 is a NaN placeholder, so nRows counts only the real points.
                trapTimeSeries = new double[5] { double.NaN, 0, Tc, Td, t_end };
                trapFlowSeries = new double[5] { double.NaN, 0, RatDat.Qp, RatDat.Qp, 0 };
                nRows = 4;
            }
            else
            {
                // When Tc equals Td, the plateau has no length and the shape is a triangle with 3
                // points, 0, Tc and t_end.
                trapTimeSeries = new double[4] { double.NaN, 0, Tc, t_end };
                trapFlowSeries = new double[4] { double.NaN, 0, RatDat.Qp, 0 };
                nRows = 3;
            }

            ITimeSeries timeSeries1 = new TimeSeries(Engine.Current.CurrentHeader.OwnerID, Engine.Current.CurrentHeader.ID);

            // The loop starts at 1 to skip the NaN placeholder in slot 0.
            for (int i = 1; i <= nRows; i++)
            {
                timeSeries1.Add(trapTimeSeries[i], trapFlowSeries[i]);
            }

            // The trapezoid vertices are stored on the output as given, before any resampling.
            ModifiedRationalCatchmentOutput catchOut = Engine.Current.GetOutput(OutputSectionType.Catchments, Engine.Current.CurrentHeader) as ModifiedRationalCatchmentOutput;
            catchOut.StoreTrapezoidalHydrograph(timeSeries1);


            // Increment and duration come from the configuration in seconds, as the conversions to
            // hours below show.
            double increment = Engine.Current.EngineConfiguration.CalculationSettings.OutputIncrement;
            double simDuration = Engine.Current.EngineConfiguration.CalculationSettings.SimulationDuration;
            int rowCount = MathLibrary.GetRowCount(0, increment, simDuration, 0);

            ITimeSeries myTimeSeries = new TimeSeries(catchment.OwnerID, catchment.ID);

            // The placeholder slot is dropped so the series starts at time 0.
            myTimeSeries.AddRange(GetZeroBasedArray(trapTimeSeries, nRows), GetZeroBasedArray(trapFlowSeries, nRows));

            // Resamples the trapezoid from 0 to the simulation duration, with increment and
            // duration converted to hours; a 300 s increment becomes 0.0833 h.
            myTimeSeries = ConstructHydrographLibrary.NormalizeHydrographIncrement(myTimeSeries, 0, Unit.Hours.ConvertFrom(increment, Unit.Seconds), Unit.Hours.ConvertFrom(simDuration, Unit.Seconds));

            // q1 is an all-zero flow series that sets the regular output time grid for the sum
            // below.
            double[] q1 = new double[rowCount];

            IHydrographManager hydrographManager = new HydrographManager();
            DoubleCollection times = new DoubleCollection();
            DoubleCollection flows1 = new DoubleCollection(q1);

            for (int i = 0; i < rowCount; i++)
            {
                // Grid times in hours, i times the increment; with 300 s this gives 0, 0.0833,
                // 0.1667 h and so on.
                times.Add(Unit.Hours.ConvertFrom(i * increment, Unit.Seconds));
            }

            DoubleCollection times2 = new DoubleCollection();
            DoubleCollection flows2 = new DoubleCollection();
            double[] myTimes = new double[rowCount + 1];
            double[] myFlows = new double[rowCount + 1];
            myTimeSeries.ToArray(out myTimes, out myFlows);
            times2.AddRange(myTimes);
            flows2.AddRange(myFlows);
            DoubleCollection time3 = new DoubleCollection(q1.Length);
            DoubleCollection flow3 = new DoubleCollection(q1.Length);

            // Adding the zero-flow grid hydrograph to the resampled trapezoid yields flows on that
            // grid.
            hydrographManager.AddTwoHydrographs(times, flows1, times2, flows2, out time3, out flow3);
            // The hydrograph header keeps start, step and end in the configuration's units.
            hData.nHYGpts = rowCount;
            hData.tHYGstart = 0;
            hData.tHYGstep = increment;
            hData.tHYGend = simDuration;

            q = new double[rowCount + 1];
            myFlows = flow3.ToArray();
            // The flows are copied into q from index 1, leaving slot 0 unused; flow3 must hold at
            // least rowCount values.
            System.Array.Copy(myFlows, 0, q, 1, rowCount);

            HydrographLibrary.GetHYGvolume(q, hData);

            // Vh is taken from the trapezoid vertices, with times in seconds, in place of the
            // resampled series: with Qp = 2, Tc = 0.25 h, Td = 1 h and t_end = 1.25 h the area is
            // 2 × 1 h = 7200 flow-seconds.
            hData.Vh = MathLibrary.ComputeAreaUnderCurve(GetTimeInSeconds(GetZeroBasedArray(trapTimeSeries, nRows)), GetZeroBasedArray(trapFlowSeries, nRows));

            // Removes trailing near-zero flows (below hData.Eps), which can change nHYGpts,
            // tHYGstart, tHYGstep and tHYGend.
            HydrographLibrary.TrimOffEndZeros(ref hData.nHYGpts, ref q, hData.Eps, ref hData.tHYGstart, ref hData.tHYGstep, ref hData.tHYGend, 0);
            // Runs after trimming, so the baseflow is summed onto the trimmed record and can set a
            // new peak in QpH.
            AddRunoffBaseFlow(hData.BaseflowHydrograph, ref hData.nHYGpts, ref hData.tHYGstart, ref hData.tHYGstep, ref q, ref hData.QpH);
            // Volume statistics are computed again, because the baseflow sum can change q.
            HydrographLibrary.GetHYGvolume(q, hData);
            hData.HYGmethod = 1;


            // The report section uses a copy of the current header, labelled with the storm tag.
            Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
            Engine.Current.PrintHead.Sublabel = Engine.Current.ppk.StormTag;
            Engine.Current.AddReportSection(Engine.Current.PrintHead);

            // The hydrograph is added to the table only when the engine's ComputeNet flag equals
            // -1.
            if (Engine.Current.ppk.ComputeNet == -1)
            {
                bool bHydStats = true;
                bool bTimes = false;
                bool bTrapDef = false;
                // Just Add them
                Engine.Current.HygTableData.AddHYGpointer(header.HYGnum, bHydStats, bTimes, bTrapDef, hData);
                Engine.Current.HygTableData.AddArraytoTable(header.HYGnum, hData, q);
            }

        }

        /// <summary>
        /// Copies length elements starting at index 1, which turns a 1-based array into a 0-based
        /// one; source needs at least length + 1 elements.
        /// </summary>
        private double[] GetZeroBasedArray(double[] source, int length)
        {
            double[] result = new double[length];
            System.Array.Copy(source, 1, result, 0, length);
            return result;
        }

        protected override void CalculateRationalpeak(ICatchmentRational catchment, double RatCAdj, double RatQmax, double QpreAllow, CalcDataType hData, ref RationalType RatDat, ref RationalCalc RatCalc)
        {
            // The storm data comes from the engine's current storm, and the IDF rainfall comes
            // from the catchment's local storm event.
            RatCalc.StormMatch = 1;
            RatCalc.Freq = Engine.Current.ppk.StormFreq;
            RatCalc.Tag = Engine.Current.ppk.StormTag;
            RatCalc.IDFRainfall = catchment.LocalStormEvent.Rainfall as IIDFRainfallTimeSeries;
            RatCalc.Qmax = RatQmax;
            RatCalc.Cadj = RatCAdj;

            // The weighted C is capped at 1; for example C = 0.8 with adjustment 1.25 gives 1.0.
            RatCalc.Cwt = RatDat.C * RatCalc.Cadj;
            if (RatCalc.Cwt > 1)
            {
                RatCalc.Cwt = 1;
            }

            // Peak flow is computed at the storm duration td, not at Tc, and the result is copied
            // back into RatDat.
            ComputeRationalPeak(ref RatCalc.Qp, RatDat.td, RatCalc.Cwt, ref RatCalc.i, RatDat.Ap, RatCalc.IDFRainfall, RatDat.Convert);
            RatDat.Qp = RatCalc.Qp;
        }

        /// <summary>
        /// Applies Q = C × A × i × conversion; when TcIn is 0.0001 h or less, Qpeak and Iout keep
        /// the values passed in.
        /// </summary>
        protected override void ComputeRationalPeak(ref double Qpeak, double TcIn, double Cwt, ref double Iout, double Area, IIDFRainfallTimeSeries IDF, double RatConvert)
        {
            double dblTolerance = 0.0001;

            //------------------------------------------------------
            // Calculate the Peak flow
            //------------------------------------------------------
            if (TcIn > dblTolerance)
            {
                // The IDF curve is read with the duration in minutes, so 0.5 h is looked up at 30
                // min.
                Iout = IDF.ComputeIntensity(Unit.Minutes.ConvertFrom(TcIn, Unit.Hours));
                // For example Cwt 0.9, area 2 and intensity 50 give 90 times the conversion
                // factor.
                Qpeak = Cwt * Area * Iout * RatConvert;
            }
        }

        /// <summary>
        /// Returns a new array with each time converted from hours to seconds; 1.25 h becomes 4500
        /// s.
        /// </summary>
        private double[] GetTimeInSeconds(double[] hydrographTimes)
        {
            double[] tempHydrographTimes = new double[hydrographTimes.Length];
            for (int i = 0; i < hydrographTimes.Length; i++)
            {
                tempHydrographTimes[i] = Unit.Seconds.ConvertFrom(hydrographTimes[i], Unit.Hours);
            }
            return tempHydrographTimes;
        }

        /// <summary>
        /// Sums an optional baseflow hydrograph into the 1-based runoff array Q and sets QpH to the
        /// combined peak; a null baseflow leaves every ref argument unchanged.
        /// </summary>
        private void AddRunoffBaseFlow(IHydrograph baseflowHydrograph, ref int nHYGpts, ref double tStart, ref double Tstep, ref double[] Q, ref double QpH)
        {
            if (baseflowHydrograph != null)
            {
                double[] t2Array;
                double[] q2Array;

                baseflowHydrograph.Series.ToArray(out t2Array, out q2Array);

                double[] t2Array2 = new double[t2Array.Length + 1];
                double[] q2Array2 = new double[q2Array.Length + 1];

                // Shifts the baseflow times and flows up by one so they are 1-based like Q; slot 0
                // stays 0.
                System.Array.Copy(t2Array, 0, t2Array2, 1, t2Array.Length);
                System.Array.Copy(q2Array, 0, q2Array2, 1, q2Array.Length);


                double start2 = baseflowHydrograph.StartTime;
                double incr2 = baseflowHydrograph.Increment;
                int n2points = baseflowHydrograph.Series.Count;
                int nLast2L = 0;
                int nLastQL = 0;
                int HYG2On = 0;
                int HYG2type = 0;

                // Sums the baseflow, placed on its own start and increment, into Q; nHYGpts,
                // tStart and Tstep are passed by ref and can change.
                HydrographLibrary.SumHYG1intoHYG2(start2, incr2, n2points, 0, q2Array2, ref nHYGpts, ref tStart, ref Tstep, ref Q, ref nLast2L, ref HYG2On, ref nLastQL, ref HYG2type);

                // A temporary record describes the combined series, with its end at start +
                // (points - 1) × step, so that GetHYGvolume can report its peak.
                CalcDataType TempTemporalHyd = CalcDataType.New();
                TempTemporalHyd.tHYGstart = tStart;
                TempTemporalHyd.tHYGstep = Tstep;
                TempTemporalHyd.tHYGend = tStart + (nHYGpts - 1) * Tstep;
                TempTemporalHyd.nHYGpts = nHYGpts;

                HydrographLibrary.GetHYGvolume(Q, TempTemporalHyd);


                //If you have more than one station, I will have to make the following two
                //lines into a loop...

                TempTemporalHyd.Vh = MathLibrary.ComputeAreaUnderCurve(GetTimeInSeconds(GetZeroBasedArray(t2Array2, t2Array.Length)), GetZeroBasedArray(q2Array2, q2Array.Length));

                // QpH is read from the peak held in the temporary record after GetHYGvolume.
                QpH = TempTemporalHyd.HYGpeak;
            }
        }


        /// <summary>
        /// Builds a 1-based list of storm durations in hours; slot 0 stays unused, and 26 slots
        /// hold the largest possible count of 21.
        /// </summary>
        private void ReadDurations(out int n_Durations, out double[] Dur, RationalType RatDat)
        {
            Dur = new double[26];
            if (RatDat.CriticalStorm == 1)
            {
                // In critical-storm mode the only duration is td.
                n_Durations = 1;
                Dur[1] = RatDat.td;
            }
            else
            {
                int idur = 0; //we count in
                // The standard durations are listed in minutes and divided by 60 to give hours.
                double timeUnits = 60;
                // Only durations at least as long as Tc are kept, in ascending order; with Tc =
                // 0.5 h the 10, 15 and 20 minute entries are skipped, leaving 18, and a Tc over 24
                // h leaves none.
                if ((10.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 10.0 / timeUnits;
                }
                if ((15.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 15.0 / timeUnits;
                }
                if ((20.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 20.0 / timeUnits;
                }
                if ((30.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 30.0 / timeUnits;
                }
                if ((40.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 40.0 / timeUnits;
                }
                if ((50.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 50.0 / timeUnits;
                }
                if ((60.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 60.0 / timeUnits;
                }
                if ((120.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 120.0 / timeUnits;
                }
                if ((180.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 180.0 / timeUnits;
                }
                if ((240.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 240.0 / timeUnits;
                }
                if ((300.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 300.0 / timeUnits;
                }
                if ((360.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 360.0 / timeUnits;
                }
                if ((420.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 420.0 / timeUnits;
                }
                if ((480.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 480.0 / timeUnits;
                }
                if ((540.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 540.0 / timeUnits;
                }
                if ((600.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 600.0 / timeUnits;
                }
                if ((720.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 720.0 / timeUnits;
                }
                if ((840.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 840.0 / timeUnits;
                }
                if ((900.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 900.0 / timeUnits;
                }
                if ((1080.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 1080.0 / timeUnits;
                }
                if ((1440.0 / timeUnits) >= RatDat.Tc)
                {
                    idur += 1;
                    Dur[idur] = 1440.0 / timeUnits;
                }
                n_Durations = idur;
            }
        }

        /// <summary>
        /// Resamples a 1-based hydrograph (times Hyd_Qt, flows Hyd_Qp, n_Base_Ord points) onto a
        /// regular grid from 0 with step t_incr, writing 1-based flows to Hyd_Q and returning the
        /// grid size in last_t and its end in t_end.
        /// </summary>
        private void InterpHyd(double q_peak, double Eps, int Qp, int n_Base_Ord, double[] Hyd_Qt, double[] Hyd_Qp,
                          ref double[] Hyd_Q, double n_t,
                          ref double t_start, ref double t_end, ref int last_t, ref double t_incr)
        {
            int nLastQl = 0;
            int nLastQh = 0;

            int x = 0;
            int nLastQ1 = 0;
            int nLastQ2 = 0;
            double T1 = 0;
            double T2 = 0;
            double Q1 = 0;
            double Q2 = 0;

            double T_Ord = 0;

            q_peak = 0;

            Qp = 1; // kind of arbitrary
            {
                int boundVarExpr = n_Base_Ord;
                // Finds the first peak ordinate; a later value must exceed the current peak by
                // more than Eps to replace it.
                for (int Index = 1; Index <= boundVarExpr; Index++)
                {
                    if (Hyd_Qp[Index] > q_peak + Eps)
                    {
                        q_peak = Hyd_Qp[Index];
                        Qp = Index;
                    }
                }
            }

            //--------------------------------
            // Set the increment for output
            //--------------------------------
            n_t = (int)((Hyd_Qt[Qp] - Hyd_Qt[1]) / t_incr);
            n_t = Convert.ToDouble(Convert.ToInt32(n_t * 100)) / 100;


            //-------------------------------
            // Create interpolated hydrograph
            //-------------------------------
            t_start = 0;
            // The grid reaches past the last base time with margin: a last time of 1.25 with step
            // 0.1 gives ceil(14.5) = 15 points and t_end = 1.4.
            last_t = (int)(System.Math.Ceiling((Hyd_Qt[n_Base_Ord] - t_start) / t_incr + 2));
            t_end = t_start + t_incr * (last_t - 1);

            // Sets Engine.Current.IsDataOK to false when the grid is invalid.
            CheckHYGincrInput(t_start, t_incr, t_end, ref nLastQh, ref nLastQl);

            //---------------------------------------
            // determine if back end of hydrograph is zero, add a zero at the end
            // untill computed hydromograph covers the base times
            //---------------------------------------
            if (Hyd_Qp[n_Base_Ord] > Eps)
            {
                // When the last base flow is not zero, either the grid is shortened by one point
                // or a zero ordinate is appended past the grid end; appending needs spare room in
                // Hyd_Qt and Hyd_Qp.
                if (t_start + (last_t - 1) * t_incr > Hyd_Qt[n_Base_Ord] + Eps)
                {
                    last_t = last_t - 1;
                }
                else
                {
                    n_Base_Ord = n_Base_Ord + 1;
                    Hyd_Qt[n_Base_Ord] = t_start + (last_t + 1) * t_incr;
                    Hyd_Qp[n_Base_Ord] = 0;
                }
            }
            //---------------------------------------
            // interpolate the hydrograph flows and output them 'Int_HYG_Q'
            //---------------------------------------
            T1 = Hyd_Qt[1];
            Q1 = Hyd_Qp[1];
            nLastQ1 = 1;

            T2 = Hyd_Qt[2];
            Q2 = Hyd_Qp[2];
            nLastQ2 = 2;
            // Five extra slots beyond last_t, plus slot 0.
            Hyd_Q = new double[last_t + 5 + 1];
            {
                int boundVarExpr2 = last_t;
                // Interp_Q keeps the bracketing pair from call to call, so the grid times must be
                // given in increasing order, as they are here.
                for (x = 1; x <= boundVarExpr2; x++)
                {
                    T_Ord = t_start + (x - 1) * t_incr;
                    Interp_Q(ref nLastQ1, ref nLastQ2, ref T1, ref T2, ref Hyd_Qt, ref Hyd_Qp, ref Hyd_Q, ref Q1, ref Q2, ref T_Ord, x);
                }
            }
        }

        /// <summary>
        /// Computes the point count for a start, step and end, and clears the engine's data-OK flag
        /// on a reversed range or more than 40000 steps.
        /// </summary>
        private void CheckHYGincrInput(double NewStart, double NewStep, double NewEnd, ref int nNewPts, ref int NewPts)
        {
            //----------------------------------------------------------
            // CheckHYGincrInput
            //   computes npts from start, step, & end.
            //   flags the data as not OK if bogus input.
            //----------------------------------------------------------

            nNewPts = (int)((NewEnd - NewStart) / NewStep);
            if (NewStart > NewEnd)
            {
                Engine.Current.IsDataOK = false;
            }
            if (nNewPts > 40000)
            {
                Engine.Current.IsDataOK = false;
            }
            //----------------------------------------------------------
            // No points, no bucks, no soup for you!
            //----------------------------------------------------------

            if (!Engine.Current.IsDataOK)
            {
                // An invalid range, or a flag already cleared earlier, returns here with NewPts
                // left as passed in.
                return;
            }

            //----------------------------------------------------------
            // Set the output npts var, account for rounding errors.
            //----------------------------------------------------------
            NewPts = nNewPts;
            // When the last counted point misses the end by more than 0.001, a point is added:
            // start 0, step 0.25 and end 1.0 give 4, and because 0.75 is not 1.0 the result is 5.
            if (System.Math.Abs(NewStart + (Convert.ToDouble(NewPts - 1) * NewStep) - NewEnd) > 0.001)
            {
                NewPts = NewPts + 1;
            }

            return;

        }

        // interpolate between the qs and ts of pair nLast, nLast - 1
        private void Interp_Q(ref int N1, ref int N2, ref double T1, ref double T2, ref double[] Hyd_Qt, ref double[] Hyd_Qp,
            ref double[] Hyd_Q, ref double Q1, ref double Q2, ref double T_Ord, int X)
        {
            // Moves the bracketing pair forward until T_Ord falls inside it; a zero T2 stops the
            // scan, so zero-filled entries past the data end it.
            while (T_Ord > T2 && T2 != 0)
            {
                N1 = N1 + 1;
                T1 = Hyd_Qt[N1];
                Q1 = Hyd_Qp[N1];
                N2 = N2 + 1;
                T2 = Hyd_Qt[N2];
                Q2 = Hyd_Qp[N2];
            }
            // Linear interpolation: T1 = 0, Q1 = 0, T2 = 0.25, Q2 = 2 and T_Ord = 0.1 give 0.8.
            Hyd_Q[X] = Q1 + ((Q2 - Q1) * ((T_Ord - T1) / (T2 - T1)));
        }
    }
}
