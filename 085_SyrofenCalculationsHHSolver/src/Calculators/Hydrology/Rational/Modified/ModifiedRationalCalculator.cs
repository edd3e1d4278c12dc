/*
 * Computes a modified rational method result for one catchment: composite C, area and Tc, then
 * peak flows and storage volumes over a table of storm durations, a refined critical duration
 * giving the largest storage, and an inflow hydrograph sampled on a fixed step. CalculateImpl
 * drives it: unless the outflow criterion is a maximum-flow target, it first runs a predevelopment
 * pass, whose rational peak becomes QpreAllow, and then the developed pass. Each pass goes through
 * RetrieveRATinput and CalcAndPrintRationalStorms. In the developed pass, GetVars fills the
 * per-duration tables, MaxVolumes refines the critical duration, ModHyd shapes a triangle or
 * trapezoid and InterpHyd resamples it. RatPreCalc, QpreAllow and the per-duration tables are
 * instance state shared by these calls, so the predevelopment pass has to finish before the
 * developed one starts.
 */
using System;
using System.Text;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.Rational.Modified
{
    public class ModifiedRationalCalculator : RationalCalculatorBase
    {
        /// <summary>
        /// Allowable peak flow carried over from the predevelopment pass. It is set to that pass's
        /// rational peak at the end of CalcAndPrintRationalStorms and passed to
        /// CalculateRationalpeak in every pass. As a field it keeps its value between CalculateImpl
        /// calls on the same instance, so a maximum-flow run sees whatever an earlier run left, or
        /// 0 on a new instance.
        /// </summary>
        double QpreAllow;
        /// <summary>
        /// Per-duration tables indexed [storm, duration]. Only storm row 1 is written. Column 0 is
        /// the Tc storm and columns 1..n_Durations follow the duration table. q_pk holds peaks,
        /// i_in intensities, v_in inflow volumes and v_sg storage volumes; v_sg may hold the codes
        /// -1 or -3 from ComputeStorageModifiedRational.
        /// </summary>
        double[,] q_pk;
        double[,] i_in;
        double[,] v_in;
        double[,] v_sg;

        public ModifiedRationalCalculator()
        {
        }

        /// <summary>
        /// Fills hData with composite C, area and Tc for the current pass. RatPreCalc selects the
        /// predevelopment or the developed C-area and Tc tables, so the flag must be set before the
        /// call. The ref rational factors are rewritten by GetCfactors on every call.
        /// </summary>
        protected override void RetrieveRATinput(ICatchmentRational catchment, CalcDataType hData, ref int nRats, ref string RatTag, ref double RatCAdj, ref double RatQmax)
        {
            ICatchmentModifiedRational cat = catchment as ICatchmentModifiedRational;

            ReadFormVariables(hData, catchment);
            GetCfactors(ref nRats, ref RatTag, ref RatCAdj, ref RatQmax, hData.OutflowMethod, hData);

            hData.HYGinfiltration = 1;

            ICAreaDataCollection CArea = null;
            ITimeOfConcentrationCollection TimeOfConc = null;

            IModifiedRationalCatchmentOutput cao = Engine.Current.GetOutput(OutputSectionType.Catchments, Engine.Current.CurrentHeader) as IModifiedRationalCatchmentOutput;

            // The selected tables are handed to the output object first, and only then does
            // Compute run on them below.
            if (RatPreCalc)  //this is a predevelopment calc
            {
                CArea = cat.PreCArea;
                TimeOfConc = cat.PreTimeOfConcentration;

                cao.StorePreTcResults(TimeOfConc);
                cao.StorePreCAreaResults(CArea);
            }
            else  //this is not a predevelopment calc
            {
                CArea = catchment.CArea;
                TimeOfConc = catchment.TimeOfConcentration;

                cao.StoreTcResults(TimeOfConc);
                cao.StoreCAreaResults(CArea);
            }

            CArea.Compute();

            // C is rounded to four decimals before any peak is derived from it; for example,
            // 0.63456 becomes 0.6346.
            hData.C = Math.Round(CArea.CompositeC, 4);
            hData.Ap = CArea.TotalArea;

            // MinimumTc is held in seconds, while Tc and the storm durations here are in hours;
            // for example, 600 s is passed as 0.1667 h.
            TimeOfConc.Compute(Unit.Hours.ConvertFrom(Engine.Current.Network.ComputeNet.MinimumTc, Unit.Seconds));

            hData.Tc = TimeOfConc.CompositeTc;
        }

        /// <summary>
        /// Copies the outflow criterion, the critical-duration choice and the method type into
        /// hData. OutflowMethod 0 (maximum-flow target) skips the predevelopment pass in
        /// CalculateImpl. Any other criterion gives 1, which triggers that pass and leaves
        /// HYGmaxOutflow and Cadjust as they were.
        /// </summary>
        protected override void ReadFormVariables(CalcDataType hData, ICatchmentRational catchment)
        {
            ICatchmentModifiedRational cat = catchment as ICatchmentModifiedRational;

            //catchment has an maxFlow target outflowWaive
            if (cat.OutflowCriteria == OutflowCriteriaType.MaximumFlow)
            {
                hData.OutflowMethod = 0;

                hData.HYGmaxOutflow = cat.Target;
                hData.Cadjust = cat.CAdjustment;
            }
            else        //waive, using pre-development C, default flow method
            {
                hData.OutflowMethod = 1;
            }

            // CriticalStorm 1 makes ReadDurations return only the user duration td and makes
            // MaxVolumes evaluate only that duration. CriticalStorm 0 scans the fixed duration
            // table.
            hData.CriticalStorm = cat.UserDefinedTD ? 1 : 0;
            hData.td = cat.UserDefinedCriticalTD;

            // MethodTI inverts the method type: type 1 becomes 0 and every other value becomes 1.
            // ComputeStorageModifiedRational takes the trapezoid's recession time tb as ta only
            // when MethodTI is 0.
            hData.MethodTI = (int)cat.MethodType;
            if (hData.MethodTI == 1)
            {
                hData.MethodTI = 0;
            }
            else
            {
                hData.MethodTI = 1;
            }
        }

        /// <summary>
        /// Runs the optional predevelopment pass and then the developed pass for one catchment. The
        /// order matters because the predevelopment pass sets QpreAllow, which the developed pass
        /// then passes to CalculateRationalpeak.
        /// </summary>
        protected override void CalculateImpl(IDataHeader header, ICatchment catchment, CalcDataType hData)
        {
            ICatchmentModifiedRational cat = catchment as ICatchmentModifiedRational;

            int n_Durations = 0;
            double[] Dur = null;

            RationalType RatDat = RationalType.New();
            RationalType RatPreDat = RationalType.New();
            CalcDataType hdat = CalcDataType.New();

            // zero out rational variables
            int nRats = 1;
            string RatTag = string.Empty;
            double RatCAdj = 1.0;
            double RatQmax = 0.0;

            // The flag is cleared first so the first RetrieveRATinput reads the developed C-area
            // and Tc tables.
            RatPreCalc = false;

            RetrieveRATinput(cat, hData, ref nRats, ref RatTag, ref RatCAdj, ref RatQmax);
            SetRatDatToHdata(ref hData, ref RatDat);

            // Case 0 (maximum-flow target) goes straight to the developed pass with the target
            // already in hData. Case 1 runs the predevelopment pass first. Any other value runs
            // neither branch.
            switch (hData.OutflowMethod)
            {
                case 0:
                    break;

                case 1:
                    #region Compute Predeveloped Rationals
                    // The developed inputs are cloned aside because the predevelopment pass
                    // refills a fresh hData. Without this backup, the developed pass would run on
                    // predevelopment C, area and Tc.
                    hdat = hData.Clone();  //back up the existing values

                    hData = CalcDataType.New();

                    RatPreCalc = true;

                    // RatPreCalc is now true, so this call refills hData from the predevelopment
                    // C-area and Tc tables.
                    RetrieveRATinput(cat, hData, ref nRats, ref RatTag, ref RatCAdj, ref RatQmax);
                    SetRatDatToHdata(ref hData, ref RatPreDat);

                    SetHdataToRatDat(ref hData, ref RatPreDat);
                    // n_Durations is still 0 here, so the per-duration tables get two columns. The
                    // predevelopment branch of CalcAndPrintRationalStorms only reports the peak
                    // and sets QpreAllow; it builds no hydrograph.
                    CalcAndPrintRationalStorms(cat, nRats, RatTag, RatCAdj, RatQmax, hData, RatPreDat, ref n_Durations, ref Dur);

                    hData = hdat.Clone();   //restore the backup
                    hdat = CalcDataType.New();
                    #endregion
                    break;
            }

            #region Compute Developed Rationals
            // Durations must be read before the call below, because CalcAndPrintRationalStorms
            // sizes the per-duration tables from n_Durations (n_Durations + 2 columns).
            // ComputeModifiedRationalHYG reads the same table again and can only shorten it.
            ReadDurations(out n_Durations, out Dur, RatDat);
            SetHdataToRatDat(ref hData, ref RatDat);

            RatPreCalc = false;

            CalcAndPrintRationalStorms(cat, nRats, RatTag, RatCAdj, RatQmax, hData, RatDat, ref n_Durations, ref Dur);
            #endregion

        }

        /// <summary>
        /// Computes the rational peak into RatCalc. The developed pass goes on to the duration
        /// tables, critical storage, hydrograph and result tables; the predevelopment pass only
        /// reports the peak and stores it in QpreAllow. The small arrays are indexed by storm
        /// number, and only index 1 is used, which is why each has length 2.
        /// </summary>
        private void CalcAndPrintRationalStorms(ICatchmentRational catchment,
                        int nRats, string RatTag, double RatCAdj, double RatQmax,
                        CalcDataType hData, RationalType RatDat, ref int n_Durations, ref double[] Dur)
        {
            SetHdataToRatDat(ref hData, ref RatDat);
     
            double[] Hyd_Q = new double[2];
            string[] max_hyd = new string[2];
            double[] ic_max = new double[2];
            double[] qc_max = new double[2];
            double[] td_max = new double[2];
            double[] id_max = new double[2];
            double[] qd_max = new double[2];
            double[] vs_max = new double[2];
            double[] wc_max = new double[2];
            double[] aj_max = new double[2];
            double[] ar_max = new double[2];
            double[] vi_max = new double[2];
            double[] ta_max = new double[2];
            double[] tb_max = new double[2];
            string[] v_t = new string[2];

            // These cover columns 0..n_Durations+1, with column 0 as the Tc storm. They live in
            // fields so StoreStormSummary can read them after ComputeModifiedRationalHYG fills
            // them.
            q_pk = new double[3, n_Durations + 1 + 1];
            i_in = new double[3, n_Durations + 1 + 1];
            v_in = new double[3, n_Durations + 1 + 1];
            v_sg = new double[3, n_Durations + 1 + 1];

            double[] d_st_max = new double[2];
            double[] i_st_max = new double[2];
            double[] q_st_max = new double[2];
            double[] v_st_max = new double[2];
            double[] v_st_in = new double[2];
            double[] ta_c = new double[2];
            double[] tb_c = new double[2];
            double[] s_dur = new double[2];
            double[] i_dur = new double[2];
            double[] q_dur = new double[2];

            RationalCalc RatCalc = new RationalCalc();
            // RatCalc is freshly constructed, so every value read from it below is whatever this
            // call leaves in it. Its Qmax later serves as the outflow limit Qa in the storage
            // geometry.
            CalculateRationalpeak(catchment, RatCAdj, RatQmax, QpreAllow, hData, ref RatDat, ref RatCalc);

            IRationalMethodCatchmentOutput rcalcOutput = Engine.Current.GetOutput(OutputSectionType.Catchments, Engine.Current.CurrentHeader) as IRationalMethodCatchmentOutput;
            
            if (!RatPreCalc)
            {
                hData.FormHYGout = new DataHeader(DataType.HYS, Engine.Current.CurrentHeader.OwnerID, Engine.Current.CurrentHeader.ID,
                    Engine.Current.CurrentHeader.Label, Engine.Current.ppk.StormTag);

                double[] Hyd_Qt = new double[2];
                double[] Hyd_Qp = new double[2];

                // Builds the per-duration tables and the hydrograph. Hyd_Q is replaced, through
                // the ref chain, by the array InterpHyd allocates; its ordinates run from index 1
                // to RatDat.nHYGpts.
                ComputeModifiedRationalHYG(1, ref Hyd_Q, ref n_Durations, ref Dur, ref RatDat, ref RatCalc, catchment.LocalStormEvent.Rainfall as IIDFRainfallTimeSeries,
                  v_t, q_pk, i_in, v_in, v_sg, aj_max, ar_max, ic_max, id_max, qc_max, qd_max, ta_max, tb_max, td_max, vi_max, vs_max, wc_max, d_st_max, i_st_max, q_st_max, v_st_in, v_st_max, ta_c, tb_c, s_dur, i_dur,
                            q_dur, Hyd_Qt, Hyd_Qp);

                StoreModifiedRationalResults(1, RatDat, RatCalc, max_hyd, ic_max, qc_max, td_max, id_max, qd_max, vs_max, ta_max, tb_max);
                StoreStormSummary(1, n_Durations, Dur, RatDat, RatCalc, max_hyd, d_st_max, i_st_max, q_st_max, v_st_max, v_st_in, i_in);

                hData.nHYGpts = RatDat.nHYGpts;
                // Hydrograph times are computed in hours and stored in whole seconds, rounded away
                // from zero; for example, a step of 0.0833333 h becomes 300 s.
                hData.tHYGstep = Math.Round(Unit.Seconds.ConvertFrom(RatDat.tHYGstep, Unit.Hours), 0, MidpointRounding.AwayFromZero);
                hData.tHYGstart = Math.Round(Unit.Seconds.ConvertFrom(RatDat.tHYGstart, Unit.Hours), 0, MidpointRounding.AwayFromZero);
                hData.tHYGend = Math.Round(Unit.Seconds.ConvertFrom(RatDat.tHYGend, Unit.Hours), 0, MidpointRounding.AwayFromZero);

                HydrographLibrary.GetHYGvolume(Hyd_Q, hData);

                hData.HYGmethod = 1;

                // The reported intensity and flow belong to the critical-storage duration (index 1
                // of the storm arrays), not to the Tc peak.
                rcalcOutput.AddPeakDischarge(RatCalc.IDFRainfall.ReturnPeriod, RatDat.C, RatCalc.Cadj, RatCalc.Cwt, i_st_max[1], RatDat.Ap, q_st_max[1]);

                Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
                Engine.Current.PrintHead.Sublabel = Engine.Current.ppk.StormTag;
                Engine.Current.AddReportSection(Engine.Current.PrintHead);

                // When ComputeNet equals -1, the hydrograph is registered under the header's
                // HYGnum and its ordinates are copied into the table.
                if (Engine.Current.ppk.ComputeNet == -1)
                {
                    bool includeInNetworkHydro = true;
                    bool cutAndPasteSaveTdInputHydro = false;
                    bool scenarioManagerTdInputHydro = false;

                    Engine.Current.HygTableData.AddHYGpointer(Engine.Current.CurrentHeader.HYGnum,
                    includeInNetworkHydro, cutAndPasteSaveTdInputHydro, scenarioManagerTdInputHydro,
                    hData);

                    Engine.Current.HygTableData.AddArraytoTable(Engine.Current.CurrentHeader.HYGnum, hData, Hyd_Q);
                }
            }
            else
            {
                ((IModifiedRationalCatchmentOutput)rcalcOutput).AddPredevelopedPeakDischarge(RatCalc.IDFRainfall.ReturnPeriod, RatDat.C, RatCalc.Cadj, RatCalc.Cwt, RatCalc.i, RatDat.Ap,  RatCalc.Qp);
            }

            //if there are actual storms process them
            if (n_Durations > 0)
            {
                // In the predevelopment pass n_Durations is still 0, so only the developed pass
                // writes the grand summary.
                StoreGrandSummary(1, n_Durations, RatDat, RatCalc, d_st_max, i_st_max, q_st_max, v_st_max, v_st_in);
            }

            /*if Not a network compute OR a predevelopment calc */
            if (!(Engine.Current.ppk.ComputeNet == -1) || RatPreCalc)
            {
                /*if it is a predevelopment calc */
                if (RatPreCalc)
                {
                    // Only the predevelopment pass reaches this point: the outer test is true
                    // whenever RatPreCalc is set, and the inner test requires it.
                    Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
                    ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.HAP);
                    Engine.Current.AddReportSection(Engine.Current.PrintHead);

                    // The predevelopment peak becomes the allowable flow that
                    // CalculateRationalpeak receives in the developed pass, which CalculateImpl
                    // runs next.
                    QpreAllow = RatCalc.Qp;
                }
            }
        }

        /// <summary>
        /// Adds one frequency row to the network summary for storm index nstorms (1 from the
        /// caller). The row goes under a network-level RRG report section whose IDs are reset to 0
        /// and whose label is 16 blanks.
        /// </summary>
        private void StoreGrandSummary(int nstorms, int n_Durations, RationalType RatDat,
                                     RationalCalc RatCalc, double[] d_st_max, double[] i_st_max,
                                    double[] q_st_max, double[] v_st_max, double[] v_st_in)
        {
            double v_sginic = 0.0;
            double v_sg = 0.0;
            double td = 0.0;
            double ic = 0.0;
            double Ap = 0.0;
            double qd = 0.0;
          
            double Cwt = 0.0;
            double C = 0.0;
            double epsilon = 1E-03;
            int i = nstorms;
            Engine.Current.PrintHead = Engine.Current.Network.ComputeNet.Network.Clone();
            ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.RRG);
            ((DataHeader)Engine.Current.PrintHead).SetId(0);
            ((DataHeader)Engine.Current.PrintHead).SetOwnerId(0);
            Engine.Current.PrintHead.ScenarioID = 0;
            ((DataHeader)Engine.Current.PrintHead).Label = "".PadRight(16);
            Engine.Current.AddReportSection(Engine.Current.PrintHead);

            INetworkSummaryOutput gso = Engine.Current.GetOutput(OutputSectionType.Network, Engine.Current.Network.ComputeNet.Network) as INetworkSummaryOutput;

            C = RatDat.C;
            Cwt = RatCalc.Cwt;
            td = d_st_max[i];
            ic = i_st_max[i];
            Ap = RatDat.Ap;
            qd = q_st_max[i];

            // Local v_sg receives the inflow volume from v_st_in, and v_sginic receives the peak
            // storage from v_st_max. AddModifiedRationalFrequency gets them in that order.
            v_sg = v_st_in[i];
            v_sginic = v_st_max[i];

            // Rows are written only when StormMatch is non-zero. When storage is at most 0.001,
            // the critical-duration values give way to the Tc peak, Tc and Tc intensity, so a
            // catchment needing no storage reports its plain rational peak.
            if (RatCalc.StormMatch != 0)
            {
                if (v_sginic <= epsilon)
                {
                    qd = RatCalc.Qp;
                    td = RatDat.Tc;
                    ic = RatCalc.i;
                }

                gso.AddModifiedRationalFrequency(RatCalc.IDFRainfall.ReturnPeriod, RatDat.Ap, RatDat.Tc, RatCalc.Cwt, td, ic, qd, RatCalc.Qmax, v_sg, v_sginic);
            }
        }


        /// <summary>
        /// Writes one row per evaluated duration under an RV3 section, then inserts the refined
        /// critical-duration row, flagged true, at its sorted place among them.
        /// </summary>
        private void StoreStormSummary(int f, int n_Durations, double[] Durations, RationalType RatDat, RationalCalc RatCalc, string[] max_hyd,
                      double[] d_st_max, double[] i_st_max, double[] q_st_max, double[] v_st_max, double[] v_st_in, double[,] i_in)
        {
            // With epsilon at 0, a table duration's row is left out only when it equals d_st_max
            // exactly, and it then reappears as the flagged row. For example, with d_st_max = 0.5
            // h and rows 0.3333, 0.5 and 0.6667, the 0.5 row is skipped and the critical row
            // follows 0.3333, because 0.3333 < 0.5 <= 0.5.
            double epsilon = 0.0;
            int inout = 0;

            // Index 0 becomes the Tc storm so the loop can treat it like the other rows; later
            // entries at or below Tc are skipped.
            Durations[0] = RatDat.Tc;
            Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
            ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.RV3);

            Engine.Current.AddReportSection(Engine.Current.PrintHead);

            IModifiedRationalCatchmentOutput mod = Engine.Current.GetOutput(OutputSectionType.Catchments, Engine.Current.CurrentHeader) as IModifiedRationalCatchmentOutput;

            for (int i = 0; i <= n_Durations; i++)
            {
                inout = 0;

                if (Durations[i] <= RatDat.Tc && i > 0)
                    continue;

                // Entries whose peak is -1.0 get no table row.
                if (q_pk[f, i] != -1.0)
                {
                    // With a user-defined duration every computed row is written, because no
                    // critical row is inserted in that case.
                    if ((RatDat.CriticalStorm != 0) || !(Math.Abs(Durations[i] - d_st_max[f]) <= epsilon))
                    {
                        double Cadj = RatCalc.Cadj;
                        double c = RatDat.C;
                        double Aj = RatCalc.Cwt;
                        double Td = Durations[i];
                        double Ap2 = RatDat.Ap;
                        double qd2 = q_pk[f, i];
                        double id = i_in[f, i];

                        double vd = v_in[f, i];
                        double vg = v_sg[f, i];

                        mod.AddModRatStormCalculation(c, Aj, Td, id, RatDat.Ap, qd2, vd, vg, false);
                    }
                }

                // The critical row is inserted after row i when d_st_max lies in (Durations[i],
                // Durations[i+1]]. For example, rows 0.5 and 0.6667 with d_st_max 0.55 put it
                // between them.
                if (d_st_max[f] > Durations[i] && d_st_max[f] <= Durations[i + 1])
                {
                    inout = 1;
                }

                // A critical duration at or beyond the last row is appended after that row.
                if (i == n_Durations && d_st_max[f] >= Durations[i])
                {
                    inout = 1;
                }

                if (inout == 1 && RatDat.CriticalStorm == 0)
                {
                    double C = RatDat.C;
                    double Cwt = RatCalc.Cwt;
                    double Td = d_st_max[f];

                    double id = i_st_max[f];
                    double Ap = RatDat.Ap;
                    double qd = q_st_max[f];

                    double vd = v_st_in[f];
                    double vg = v_st_max[f];

                    mod.AddModRatStormCalculation(C, Cwt, Td, id, RatDat.Ap, qd, vd, vg, true);
                }
            }

        }

        /// <summary>
        /// Sends one storm's summary to the graph results of an RV4 section: the Tc rational
        /// intensity and peak, the critical duration with its intensity and flow, the peak storage,
        /// the outflow limit Qmax, and the ta and tb times from the critical storage geometry.
        /// </summary>
        private void StoreModifiedRationalResults(int f, RationalType RatDat, 
                                        RationalCalc RatCalc, string[] max_hyd, double[] ic_max, double[] qc_max,
                                        double[] td_max, double[] id_max, double[] qd_max, double[] vs_max, double[] ta_max, double[] tb_max)
        {
            double Cadj = RatCalc.Cadj;
            double Ap = RatDat.Ap;
            double C = RatDat.C;
            double Cwt = RatCalc.Cwt;
            double Tc = RatDat.Tc;

            double ic_maxdata = ic_max[f];
            double qc_maxdata = qc_max[f];
            double td_maxdata = td_max[f];
            double id_maxdata = id_max[f];
            double qd_maxdata = qd_max[f];

            double vstore = vs_max[f];

            double Qmax = RatCalc.Qmax;
            double ta_maxdata = ta_max[f];
            double TbCompmax = tb_max[f];

            Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
            ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.RV4);
            Engine.Current.AddReportSection(Engine.Current.PrintHead);

            IModifiedRationalCatchmentOutput mod = Engine.Current.GetOutput(OutputSectionType.Catchments, Engine.Current.CurrentHeader) as IModifiedRationalCatchmentOutput;

            mod.StoreModRatGraphResults(RatCalc.IDFRainfall.ReturnPeriod, Cadj, Qmax, vstore, td_maxdata, Tc, ic_maxdata, qc_maxdata, Ap, C, Cwt, ta_maxdata, id_maxdata, qd_maxdata, TbCompmax);
        }


        /*---------------Compute Hydrograph-------------*/
        private void ComputeModifiedRationalHYG(
                                            int StormN,
                                            ref double[] Hyd_Q,
                                            ref int n_Durations,
                                            ref double[] Dur,
                                            ref RationalType RatDat,
                                            ref RationalCalc RatCalc,
                                            IIDFRainfallTimeSeries IDFCurve,

                                            string[] v_t,

                                            double[,] q_pk,
                                            double[,] i_in,
                                            double[,] v_in,
                                            double[,] v_sg,

                                            double[] aj_max,
                                            double[] ar_max,
                                            double[] ic_max,
                                            double[] id_max,
                                            double[] qc_max,
                                            double[] qd_max,
                                            double[] ta_max,
                                            double[] tb_max,
                                            double[] td_max,
                                            double[] vi_max,
                                            double[] vs_max,
                                            double[] wc_max,
                                            double[] d_st_max,
                                            double[] i_st_max,
                                            double[] q_st_max,
                                            double[] v_st_in,
                                            double[] v_st_max,
                                            double[] ta_c,
                                            double[] tb_c,

                                            double[] s_dur,
                                            double[] i_dur,
                                            double[] q_dur,
                                             double[] Hyd_Qt,
                                             double[] Hyd_Qp
                                            )
        {
            // Rebuilds the duration table with Dur[0] = Tc and fills the per-duration tables. It
            // then refines the critical duration, builds and resamples the hydrograph into Hyd_Q,
            // and records the point count and time range on RatDat.
            int nInfltTimePts = 0;
            int n_HYGpts = 0;
            int n_Base_Ord = 0;

            double HYGmax_new_pts = 0.0;

            int j = 0;

            double HYGmax_interval_new;
            double tolHydrographFlow;

            double tHYGstart = 0.0;
            double tHYGend = 0.0;
            int nHYGpts = 0;

            // This 0.0001 h tolerance (about 0.36 s) is used for every time and flow comparison
            // below and is passed on as Eps.
            HYGmax_interval_new = 0.0;
            tolHydrographFlow = 0.0001;

            //declare storm related code
            ReadDurations(out n_Durations, out Dur, RatDat);
            /*init the first duration to tc for easier math */
            Dur[0] = RatDat.Tc;

            int nCurveStorms = n_Durations; /*number of durations */
            int nIDFPts = 0;
            double[] IDFT = null;
            double[] IDFQ = null;
            // IDFT and IDFQ are 1-based, so IDFT[nIDFPts] is the last time on the IDF curve.
            // Durations are compared with it directly.
            ToArray(IDFCurve, out nIDFPts, out IDFT, out IDFQ);

            #region ComputeModifiedRationalStorms
            // A duration past the last IDF time ends the table. If the previous duration is not
            // already at the curve end (within 0.0001), the current slot becomes that end time and
            // is evaluated; otherwise the table stops at the previous one. For example, a curve
            // ending at 5.5 with durations 5 and 6 h turns the 6 h slot into 5.5 h and makes it
            // the last. Durations below Tc are skipped, but index 0 (Tc) is always evaluated.
            for (j = 0; j <= nCurveStorms; ++j)
            {
                if ((Dur[j] > IDFT[nIDFPts]) || (Dur[j] < RatDat.Tc - tolHydrographFlow))
                {
                    if (j > 0)
                    {
                        if (Dur[j] > IDFT[nIDFPts])
                        {
                            if (Math.Abs(Dur[j - 1] - IDFT[nIDFPts]) > tolHydrographFlow)
                            {
                                n_Durations = j ;
                                Dur[n_Durations] = IDFT[nIDFPts];
                                GetVars(StormN, j, tolHydrographFlow, Dur, RatDat, RatCalc, q_pk, i_in, v_in, v_sg, nIDFPts, IDFT, IDFQ, IDFCurve);
                            }
                            else
                            {
                                n_Durations = j - 1;
                            }

                            // Pushing j past the end stops the for loop at its next test.
                            j = n_Durations + 8000;
                        }

                        continue;
                    }
                }

                GetVars(StormN, j, tolHydrographFlow, Dur, RatDat, RatCalc, q_pk, i_in, v_in, v_sg, nIDFPts, IDFT, IDFQ, IDFCurve);
            }

            // MaxVolumes scans around the best table duration in one-minute steps and fills the
            // *_st_max arrays at index StormN.
            MaxVolumes(StormN, j, tolHydrographFlow, RatDat, RatCalc, Dur, q_pk, v_sg, nIDFPts, IDFT, IDFQ,
                      d_st_max, i_st_max, q_st_max, v_st_max, ta_c, tb_c, v_st_in, IDFCurve, ref n_Durations);

            // The *_max arrays hold both the plain Tc results (ic, qc) and the critical-duration
            // results for the caller's reports.
            ar_max[StormN] = RatDat.Ap;
            wc_max[StormN] = RatDat.C;
            aj_max[StormN] = RatCalc.Cwt;
            ic_max[StormN] = RatCalc.i;
            qc_max[StormN] = RatCalc.Qp;

            td_max[StormN] = d_st_max[StormN];
            id_max[StormN] = i_st_max[StormN];
            qd_max[StormN] = q_st_max[StormN];
            vs_max[StormN] = v_st_max[StormN];
            vi_max[StormN] = v_st_in[StormN];

            /*temporary - used to add tA and Tb data */
            ta_max[StormN] = ta_c[StormN];
            tb_max[StormN] = tb_c[StormN];
            #endregion

            // When no scanned duration gives positive storage, ModHyd returns an all-zero
            // hydrograph. Otherwise it builds a triangle or trapezoid from the critical duration.
            if (vs_max[StormN] <= 0.0)
            {
                ModHyd(StormN, j, tolHydrographFlow, RatDat, RatCalc, qc_max,
                    s_dur, i_dur, q_dur, v_t, ref Hyd_Qt, ref Hyd_Qp,
                    ref n_Base_Ord, td_max, d_st_max, qd_max, q_st_max, i_st_max, true);
            }
            else
            {
                ModHyd(StormN, j, tolHydrographFlow, RatDat, RatCalc, qc_max,
                    s_dur, i_dur, q_dur, v_t, ref Hyd_Qt, ref Hyd_Qp,
                    ref n_Base_Ord, td_max, d_st_max, qd_max, q_st_max, i_st_max, false);
            }

            // The resampling step is in hours. When ComputeNet equals -1 it comes from the print
            // increment, otherwise from RatDat.tHYGstep; both are converted from seconds, so 300 s
            // gives 0.0833 h.
            if (Engine.Current.ppk.ComputeNet == -1)
            {
                HYGmax_interval_new = Unit.Hours.ConvertFrom(Engine.Current.ppk.HYGprintIncr, Unit.Seconds);
            }
            else
            {
                HYGmax_interval_new = Unit.Hours.ConvertFrom(RatDat.tHYGstep, Unit.Seconds);
            }

            // HYGmax_new_pts, n_HYGpts and nInfltTimePts are passed by value and overwritten as
            // locals inside InterpHyd. The results come back only through the ref arguments.
            InterpHyd(HYGmax_new_pts, tolHydrographFlow,
                      n_HYGpts, n_Base_Ord,
                       Hyd_Qt, Hyd_Qp,
                       ref Hyd_Q,
                       nInfltTimePts,
                       ref tHYGstart, ref tHYGend, ref nHYGpts, ref HYGmax_interval_new);

            RatDat.nHYGpts = nHYGpts;
            RatDat.tHYGstep = HYGmax_interval_new;
            RatDat.tHYGstart = tHYGstart;
            RatDat.tHYGend = tHYGend;

            // Interpolating the all-zero hydrograph divides by a zero time span, giving NaN (0/0
            // at the first point and 0 times infinity after it), so those ordinates become 0.
            for (int i = 1; i <= nHYGpts; ++i)
            {
                if (Double.IsNaN(Hyd_Q[i]))
                {
                    Hyd_Q[i] = 0.0;
                }
            }
        }

        /// <summary>
        /// Samples the piecewise-linear hydrograph in Hyd_Qt and Hyd_Qp (1-based, n_Base_Ord
        /// points, times ascending) every t_incr from time 0. It allocates Hyd_Q and returns the
        /// point count in last_t and the end time in t_end.
        /// </summary>
        private void InterpHyd(
                      double q_peak,
                      double Eps,
                      int Qp,
                      int n_Base_Ord,
                      double[] Hyd_Qt,
                      double[] Hyd_Qp,
                      ref double[] Hyd_Q,
                      double n_t,
                      ref double t_start,
                      ref double t_end,
                      ref int last_t,
                      ref double t_incr
            )
        {
            int j = 0;
            int n_t2 = 0;
            int N1 = 0;
            int N2 = 0;

            double t1 = 0.0;
            double t2 = 0.0;
            double Q1 = 0.0;
            double Q2 = 0.0;
            double T_Ord = 0.0;

            // The peak search keeps the first ordinate that beats the running maximum by more than
            // Eps. That index feeds only the n_t count below.
            q_peak = 0.0;
            Qp = 1;
            for (int i = 1; i <= n_Base_Ord; ++i)
            {
                if (Hyd_Qp[i] > q_peak + Eps)
                {
                    q_peak = Hyd_Qp[i];
                    Qp = i;
                }
            }

            n_t = (int)((Hyd_Qt[Qp] - Hyd_Qt[1]) / t_incr);
            n_t = (Convert.ToDouble(Convert.ToInt32(n_t * 100.0)) / 100.0);

            t_start = 0.0;
            // Two steps beyond the last ordinate time are added so the series closes. For example,
            // a triangle ending at 0.5 h with a 0.0833 h step, where 0.5/step is exactly 6, gives
            // ceil(6 + 2) = 8 points and t_end = 7 × 0.0833 = 0.5833 h.
            last_t = (int)Math.Ceiling((Hyd_Qt[n_Base_Ord] - t_start) / t_incr + 2.0);
            t_end = t_start + t_incr * (last_t - 1);

            // CheckHYGincrInput clears Engine.Current.IsDataOK for a reversed range or more than
            // 40000 steps. The sampling below still uses last_t.
            CheckHYGincrInput(t_start, t_incr, t_end, ref n_t2, ref j);

            // If the last ordinate still carries flow, one of two things happens. When the grid
            // already extends past that ordinate, the grid loses its final point; otherwise a
            // zero-flow ordinate is appended two steps past the grid end. Hydrographs from ModHyd
            // end at zero flow and skip this block.
            if (Hyd_Qp[n_Base_Ord] > Eps)
            {
                if (t_start + (last_t - 1) * t_incr > Hyd_Qt[n_Base_Ord] + Eps)
                {
                    last_t = last_t - 1;
                }
                else
                {
                    n_Base_Ord++;

                    Hyd_Qt[n_Base_Ord] = t_start + (last_t + 1) * t_incr;
                    Hyd_Qp[n_Base_Ord] = 0.0;
                }
            }

            // Interpolation starts on the first segment. N1, N2, t1, t2, Q1 and Q2 are carried by
            // ref across Interp_Q calls, so each call only moves forward.
            t1 = Hyd_Qt[1];
            Q1 = Hyd_Qp[1];
            N1 = 1;
            t2 = Hyd_Qt[2];
            Q2 = Hyd_Qp[2];
            N2 = 2;

            // Hyd_Q is 1-based, with five spare slots past last_t.
            Hyd_Q = new double[last_t + 5 + 1];

            for (int i = 1; i <= last_t; ++i)
            {
                T_Ord = t_start + (i - 1) * t_incr;

                Interp_Q(ref N1, ref N2, ref t1, ref t2, ref Hyd_Qt, ref Hyd_Qp, ref Hyd_Q, ref Q1, ref Q2, ref T_Ord, i);

            }
        }

        /// <summary>
        /// Counts whole steps between start and end (truncating) and sets NewPts to that count,
        /// adding one when start + (count - 1) × step misses end by more than 0.001. For example, 0
        /// to 0.5833 by 0.0833 gives 7 and then 8. IsDataOK is only ever cleared here, so a false
        /// value left from earlier also returns before NewPts is set.
        /// </summary>
        private void CheckHYGincrInput(double NewStart, double NewStep, double NewEnd, ref int nNewPts, ref int NewPts)
        {
            nNewPts = (int)((NewEnd - NewStart) / NewStep);

            if (NewStart > NewEnd)
            {
                Engine.Current.IsDataOK = false;
            }

            if (nNewPts > 40000)
            {
                Engine.Current.IsDataOK = false;
            }

            if (!Engine.Current.IsDataOK)
                return;

            NewPts = nNewPts;

            if (Math.Abs(NewStart + Convert.ToDouble(NewPts - 1) * NewStep - NewEnd) > 0.001)
            {
                NewPts = NewPts + 1;
            }


        }


        /// <summary>
        /// Advances the bracketing segment until T_Ord lies in it, then interpolates linearly;
        /// between (0, 0) and (0.25, 2) at 0.1667 it stores 2 × 0.1667 / 0.25 = 1.333. The loop
        /// stops at a segment end time of 0.0, which the zero slots after the last ordinate hold.
        /// Times past the hydrograph end therefore use the segment from the last ordinate to (0,
        /// 0), and with a last flow of 0 they give 0.
        /// </summary>
        private void Interp_Q(ref int N1, ref int N2, ref double T1, ref double T2, ref double[] Hyd_Qt, ref double[] Hyd_Qp,
            ref double[] Hyd_Q, ref double Q1, ref double Q2, ref double T_Ord, int X)
        {
            while (T_Ord > T2 && T2 != 0.0)
            {
                N1 = N1 + 1;
                T1 = Hyd_Qt[N1];
                Q1 = Hyd_Qp[N1];

                N2 = N2 + 1;
                T2 = Hyd_Qt[N2];
                Q2 = Hyd_Qp[N2];
            }

            /* STORE THE TIME AND FLOW DATA FOR THIS TIME INTERVAL */
            Hyd_Q[X] = Q1 + (Q2 - Q1) * ((T_Ord - T1) / (T2 - T1));

        }




        /// <summary>
        /// Builds the inflow hydrograph ordinates (1-based, times in hours) for the critical
        /// duration and records duration, intensity, flow and a label for storm f. The arrays are
        /// resized to n_Base_Ord + 3, so their trailing slots stay zero; Interp_Q relies on those
        /// zeros to stop advancing.
        /// </summary>
        private void ModHyd(int f, int D, double Eps, RationalType RatDat, RationalCalc RatCalc, double[] qc_max, double[] s_dur, double[] i_dur, double[] q_dur,
            string[] v_t, ref double[] Hyd_Qt, ref double[] Hyd_Qp, ref int n_Base_Ord, double[] td_max, double[] d_st_max,
            double[] qd_max, double[] q_st_max, double[] i_st_max, bool isZeroFlowHyg)
        {
            double qp = 0.0;
            double dp = 0.0;
            double ip = 0.0;

            //get diff between crit storm and design storm
            double td_x = Math.Abs(d_st_max[f] - RatDat.Tc);

            // When the critical duration equals Tc within Eps, the result is the plain rational
            // triangle (0,0), (Tc, Qp), (2Tc, 0). For example, Tc 0.25 h and Qp 2 peak at 0.25 h
            // and end at 0.5 h.
            if ((!isZeroFlowHyg) && (td_x <= Eps))
            {
                dp = RatDat.Tc;
                qp = RatCalc.Qp;

                s_dur[f] = RatDat.Tc;
                i_dur[f] = RatCalc.i;
                q_dur[f] = qp;
                v_t[f] = "(duration = Tc)";

                n_Base_Ord = 3;  /*rational # of points to make the hyg */

                System.Array.Resize(ref Hyd_Qt, n_Base_Ord + 2 + 1);
                System.Array.Resize(ref Hyd_Qp, n_Base_Ord + 2 + 1);

                Hyd_Qt[1] = 0.0;
                Hyd_Qp[1] = 0.0;
                Hyd_Qt[2] = dp;
                Hyd_Qp[2] = qp;
                Hyd_Qt[3] = 2.0 * dp;  //times 2 b/c its a triangular hydrograph
                Hyd_Qp[3] = 0.0;

                return;
            }
            else
            {
                // For a longer critical duration the result is a trapezoid: it rises to the
                // critical-duration flow at Tc, holds until td and reaches zero at td + Tc. For
                // example, Tc 0.25, td 1.0 and q 1.2 give (0,0), (0.25,1.2), (1.0,1.2), (1.25,0).
                if (!isZeroFlowHyg)
                {
                    dp = RatDat.Tc;
                    qp = q_st_max[f];

                    double dp2 = d_st_max[f];
                    double qp2 = q_st_max[f];

                    s_dur[f] = d_st_max[f];
                    i_dur[f] = i_st_max[f];
                    q_dur[f] = qp;
                    v_t[f] = " (duration for max.storage)";

                    n_Base_Ord = 4;

                    System.Array.Resize(ref Hyd_Qt, n_Base_Ord + 2 + 1);
                    System.Array.Resize(ref Hyd_Qp, n_Base_Ord + 2 + 1);

                    Hyd_Qt[1] = 0.0;
                    Hyd_Qp[1] = 0.0;
                    Hyd_Qt[2] = dp;
                    Hyd_Qp[2] = qp;
                    Hyd_Qt[3] = dp2;
                    Hyd_Qp[3] = qp;
                    Hyd_Qt[4] = (dp2 + dp);
                    Hyd_Qp[4] = 0.0;

                    return;
                }
                else
                {
                    // In the no-storage case there are four zero ordinates at time 0. InterpHyd
                    // turns these into NaN values, which the caller resets to 0, while the
                    // summaries still record the critical-duration values.
                    dp = RatDat.Tc;
                    dp = d_st_max[f];
                    qp = q_st_max[f];
                    s_dur[f] = d_st_max[f];
                    i_dur[f] = i_st_max[f];
                    q_dur[f] = qp;
                    v_t[f] = " No Flow Hydrograph ";

                    n_Base_Ord = 4;

                    System.Array.Resize(ref Hyd_Qt, n_Base_Ord + 2 + 1);
                    System.Array.Resize(ref Hyd_Qp, n_Base_Ord + 2 + 1);

                    Hyd_Qt[1] = 0.0;
                    Hyd_Qp[1] = 0.0;
                    Hyd_Qt[2] = 0.0;
                    Hyd_Qp[2] = 0.0;
                    Hyd_Qt[3] = 0.0;
                    Hyd_Qp[3] = 0.0;
                    Hyd_Qt[4] = 0.0;
                    Hyd_Qp[4] = 0.0;

                    return;
                }
            }
        }


        /// <summary>
        /// Refines the critical duration. It picks the table duration with the largest v_sg
        /// storage, then re-evaluates storage every minute between that duration's neighbours. It
        /// keeps the step with the largest storage along with its intensity, flow, ta and tb times
        /// and inflow volume. With a user-defined duration, only that duration is evaluated.
        /// </summary>
        private void MaxVolumes(int f, int D, double Eps, RationalType RatDat, RationalCalc RatCalc, double[] Dur,
            double[,] q_pk, double[,] v_sg, int nIDF, double[] IDFT, double[] IDFQ, double[] d_st_max, double[] i_st_max, double[] q_st_max,
            double[] v_st_max, double[] ta_c, double[] tb_c, double[] v_st_in, IIDFRainfallTimeSeries IDFCurve, ref int n_Durations)
        {
            double c = 0.0;

            double vscomp = 0.0;
            double lc1 = 0.0;
            double lc2 = 0.0;
            double lc3 = 0.0;
            double a1 = 0.0;
            double a2 = 0.0;
            double a3 = 0.0;
            double ta1 = 0.0;
            double tb1 = 0.0;

            double CompVs = 0.0;
            double td = 0.0;
            double timeitpk = 0.0;
            double rip = 0.0;
            double timeipk = 0.0;
            double Qip = 0.0;
            double td_low = 0.0;
            double td_high = 0.0;
            double d1 = 0.0;
            double d2 = 0.0;
            double sint = 0.0;
            double MaxS = 0.0;

            if (RatDat.CriticalStorm == 1.0)
            {
                td_high = RatDat.td;
                td_low = RatDat.td;
            }
            else
            {
                MaxS = 0.0;
                int inxstorm = 0;

                for (int i1i = 1; i1i <= n_Durations; ++i1i)
                {
                    // Only durations longer than Tc by at least Eps compete, and negative codes in
                    // v_sg never beat the starting 0. For example, storage peaking at the
                    // 40-minute entry brackets the scan from 30 to 50 minutes; the first or last
                    // entry brackets with itself on its open side.
                    if (Dur[i1i] - RatDat.Tc >= Eps)
                    {
                        if (v_sg[f, i1i] > MaxS)
                        {
                            MaxS = v_sg[f, i1i];

                            if (i1i == 1)
                            {
                                td_low = Dur[1];
                            }
                            else
                            {
                                td_low = Dur[i1i - 1];
                            }

                            if (i1i < n_Durations)
                            {
                                td_high = Dur[i1i + 1];
                            }
                            else
                            {
                                td_high = Dur[i1i];
                            }

                            inxstorm = 1;
                        }
                    }
                }

                // If no table duration has positive storage, the scan collapses to Tc alone.
                if (inxstorm == 0)
                {
                    td_low = RatDat.Tc;
                    td_high = td_low;
                }
            }


            // Starting at 0 means a step counts only if its storage exceeds 0 by more than Eps. If
            // none does, the max arrays keep their earlier contents and v_st_max stays 0, which
            // later selects the zero-flow hydrograph.
            v_st_max[f] = 0.0;
            double ArG = RatDat.Ap;
            double CwtG = RatCalc.Cwt;

            // The scan step is one minute expressed in hours. The + Eps on the bound lets the
            // upper bracket itself be evaluated despite rounding in the repeated additions.
            double timeinterval = 1.0 / 60.0;

            for (td = td_low; td <= td_high + Eps; td += timeinterval)
            {
                // Steps beyond the last table duration are skipped, so the scan stays within the
                // range left after truncation to the IDF curve.
                if (td <= Dur[n_Durations])
                {
                    timeitpk = td;
                    // The IDF curve is queried in minutes while td is in hours, so 0.75 h is asked
                    // as 45 min. The flow is then Cwt × i × A × Convert.
                    rip = IDFCurve.ComputeIntensity(Unit.Minutes.ConvertFrom(timeitpk, Unit.Hours));
                    timeipk = rip;
                    Qip = CwtG * timeipk * ArG * RatDat.Convert;

                    // Locals are passed by ref so the storage routine's outputs never write into
                    // RatDat or RatCalc. d1 receives ta and tb1 receives tb.
                    double timeitpk2 = timeitpk;
                    double Ap = RatDat.Ap;
                    double cwt2 = RatCalc.Cwt;
                    double adjust = RatCalc.Cadj;
                    double RatTc = RatDat.Tc;
                    double RatQp = RatCalc.Qp;
                    double RatQmax = RatCalc.Qmax;

                    double Qip2 = Qip;
                    ComputeStorageModifiedRational(f, D, Eps, RatDat, RatCalc, ref RatQmax, ref RatQp, ref Qip2, ref d2, ref d1, ref ta1, ref tb1, ref RatTc,
                                                    ref timeitpk2, ref lc1, ref lc2, ref lc3, ref sint, ref a1, ref a2, ref a3, out CompVs);

                    c = CompVs - v_st_max[f];
                    // A step must beat the best storage so far by more than Eps to replace it, so
                    // among near-equal values the shortest duration wins.
                    if (c > Eps)
                    {
                        d_st_max[f] = td;
                        i_st_max[f] = timeipk;
                        q_st_max[f] = Qip;
                        v_st_max[f] = CompVs;

                        ta_c[f] = d1;
                        tb_c[f] = tb1;

                        ComputeInflow(out vscomp, Qip2, timeitpk);
                        v_st_in[f] = vscomp;
                    }
                    else if (RatDat.CriticalStorm == 1)
                    {
                        d_st_max[f] = td;
                        i_st_max[f] = timeipk;
                        q_st_max[f] = Qip;
                        v_st_max[f] = CompVs;
                    }
                }
            }
        }

        /// <summary>
        /// Evaluates one table duration Dur[D]. The rational peak and intensity go into q_pk and
        /// i_in, the inflow volume into v_in, and the storage into v_sg, which holds a negative
        /// code when no storage geometry applies. Copies are passed by ref so RatDat and RatCalc
        /// stay unchanged.
        /// </summary>
        private void GetVars(int f, int D, double Eps, double[] Dur, RationalType RatDat, RationalCalc RatCalc, double[,] q_pk,
            double[,] i_in, double[,] v_in, double[,] v_sg, int nIDF, double[] IDFT, double[] IDFQ, IIDFRainfallTimeSeries IDFCurve)
        {
            double CompVs = 0.0;

            double vscomp = 0.0;
            double RatPeak = 0.0;
            double rip = 0.0;
            double timeitpk = 0.0;
            double timeIA = 0.0;
            double lc1t = 0.0;
            double lc2t = 0.0;
            double lc3t = 0.0;
            double St1 = 0.0;
            double at1 = 0.0;
            double at2 = 0.0;
            double at3 = 0.0;

            double ta1 = 0.0;
            double tb1 = 0.0;
            double sint = 0.0;


            timeitpk = Dur[D];
            ComputeRationalPeak(ref RatPeak, timeitpk, RatCalc.Cwt, ref rip, RatDat.Ap, IDFCurve, RatDat.Convert);
            q_pk[f, D] = RatPeak;
            i_in[f, D] = rip;

            double Ap = RatDat.Ap;
            double c2 = RatDat.C;
            double adjust = RatCalc.Cadj;
            double RatTc = RatDat.Tc;
            double RatQp = RatCalc.Qp;
            double timeitpk2 = Dur[D];
            double RatPeak2 = q_pk[f, D];
            double RatQmax = RatCalc.Qmax;

            ComputeInflow(out vscomp, RatPeak2, timeitpk2);
            v_in[f, D] = vscomp;
            ComputeStorageModifiedRational(f, D, Eps, RatDat, RatCalc, ref RatQmax, ref RatQp, ref RatPeak2, ref sint, ref timeIA, ref ta1, ref tb1, ref RatTc,
                ref timeitpk2, ref lc1t, ref lc2t, ref lc3t, ref St1, ref at1, ref at2, ref at3, out CompVs);

            v_sg[f, D] = CompVs;
        }

        /// <summary>
        /// Computes flow times duration, with the hours converted to seconds; for example, Qd 1.2
        /// and td 1.0 give 3600 × 1.2 × 1.0 = 4320.
        /// </summary>
        private void ComputeInflow(out double vcomp, double Qd, double td)
        {
            vcomp = 3600.0 * Qd * td;

        }

        /// <summary>
        /// Computes storage Vs from the hydrograph geometry, all times in hours. Qa is the outflow
        /// limit (RatCalc.Qmax from both callers), RatPeak is the Tc rational peak and Qd is the
        /// peak for duration td. It returns -1 when Qa exceeds either peak and -3 when Qd exceeds
        /// the Tc peak; these checks come before the divisions by RatPeak and Qd.
        /// </summary>
        private void ComputeStorageModifiedRational(int f, int D, double Eps, RationalType RatDat, RationalCalc RatCalc, ref double Qa, ref double RatPeak, ref double Qd, ref double Qp, ref double ta,
            ref double ta1, ref double tb, ref double Tc, ref double td,
            ref double La, ref double Lb,
            ref double Lc, ref double Ls,
            ref double A1, ref double a2_4, ref double A3, out double Vs)
        {

            if (Qa > RatPeak)
            {
                Vs = -1.0;
                return;
            }

            if (Qa > Qd)
            {
                Vs = -1.0;
                return;
            }

            if (Qd > RatPeak)
            {
                Vs = -3.0;
                return;
            }

            // ta is the time at which the falling limb of the Tc triangle (peak RatPeak at Tc,
            // zero at 2Tc) drops to Qa. For example, Tc 0.25, RatPeak 2 and Qa 0.5 give 0.25 + 1.5
            // × 0.125 = 0.4375.
            ta = Tc + (RatPeak - Qa) * (Tc / RatPeak);

            /*This is the Tc case, when Qp = Qd, find v...otherwise move on... */
            if (Math.Abs(td - Tc) <= Eps)
            {
                // When the duration equals Tc, storage is the triangle area computed by
                // Tc_Storage.
                Tc_Storage(Tc, RatPeak, ta, Qa, out La, out Lb, out Lc, out Ls, out Vs);
                return;
            }

            // tb is the time at which the trapezoid's falling limb (flow Qd until td, zero at td +
            // Tc) drops to Qa. ta1 = Qa × Tc / Qd is the time at which its rising limb reaches Qa.
            // For example, Tc 0.25, td 1.0, Qd 1.2 and Qa 0.5 give tb 1.1458 and ta1 0.1042.
            tb = td + (Qd - Qa) * (Tc / Qd);
            ta1 = Tc - (tb - td);

            // With MethodTI 0, the triangle's far corner is placed at tb on this hydrograph.
            // Otherwise it stays at the Tc-triangle time ta from above.
            if (RatDat.MethodTI == 0)
            {
                ta = tb;
            }

            // Applies Heron's formula to the triangle (0,0), (ta1, Qa), (ta, Qa). La and Lb are
            // its sides from the origin and Lc is its horizontal side, so A1 equals 0.5 × Qa × (ta
            // - ta1).
            La = Math.Sqrt(Math.Pow(ta1, 2.0) + Math.Pow(Qa, 2.0));
            Lb = Math.Sqrt(Math.Pow(ta, 2.0) + Math.Pow(Qa, 2.0));
            Lc = ta - ta1;

            Ls = 0.5 * (La + Lb + Lc);

            A1 = Math.Sqrt(Ls * (Ls - La) * (Ls - Lb) * (Ls - Lc));
            // Continuing the example with ta = tb: A1 0.2604, a2_4 = 0.1458 × 0.7 = 0.1021 and A3
            // = 0.75 × 0.7 = 0.525, so Vs = 3600 × 0.8875 = 3195.
            a2_4 = (Tc - ta1) * (Qd - Qa);   /*A2 + A4 */
            A3 = (td - Tc) * (Qd - Qa);

            Vs = 3600.0 * (A1 + a2_4 + A3);
        }

        /// <summary>
        /// Applies Heron's formula to the triangle (0,0), (Tc, RatPeak), (ta, Qa) and scales the
        /// area by 3600. For example, (0.25, 2) and (0.4375, 0.5) give area 0.375 and Vs 1350.
        /// </summary>
        private void Tc_Storage(double Tc, double RatPeak, double ta, double Qa, out double La, out double Lb, out double Lc, out double Ls, out double Vs)
        {
            La = Math.Sqrt(Math.Pow(Tc, 2.0) + Math.Pow(RatPeak, 2.0));
            Lb = Math.Sqrt(Math.Pow(ta, 2.0) + Math.Pow(Qa, 2.0));
            Lc = Math.Sqrt(Math.Pow(Math.Abs(ta - Tc), 2.0) + Math.Pow(Math.Abs(RatPeak - Qa), 2.0));

            Ls = 0.5 * (La + Lb + Lc);

            Vs = 3600.0 * Math.Sqrt(Ls * (Ls - La) * (Ls - Lb) * (Ls - Lc));
        }

        /// <summary>
        /// Copies the IDF curve's X and Y values into 1-based arrays, so index nIDF is the last
        /// point and slot 0 stays 0.
        /// </summary>
        private void ToArray(IIDFRainfallTimeSeries IDFCurve, out int nIDF, out double[] IDFT, out double[] IDFQ)
        {
            /*expensisve, but needed for now */
            nIDF = IDFCurve.Count;
            IDFT = new double[nIDF + 1];
            IDFQ = new double[nIDF + 1];

            //have to shift indicies..yup ugly!
            for (int i = 0; i < IDFCurve.Count; ++i)
            {
                IDFT[i + 1] = IDFCurve[i].X;
                IDFQ[i + 1] = IDFCurve[i].Y;
            }
        }


        /// <summary>
        /// Builds the 1-based duration table in hours. When CriticalStorm is 1 it holds only the
        /// user duration. Otherwise it holds, in ascending order, each of 21 fixed durations from
        /// 10 to 1440 minutes that is at least Tc. Slot 0 is left for callers to set to Tc, and the
        /// array has 26 slots.
        /// </summary>
        private void ReadDurations(out int n_Durations, out double[] Dur, RationalType RatDat)
        {
            Dur = new double[26];

            if (RatDat.CriticalStorm == 1)
            {
                n_Durations = 1;
                Dur[1] = RatDat.td;
                return;
            }

            // For example, Tc 0.4 h drops the 10 to 20 minute entries and keeps 30 through 1440,
            // giving 18 entries. A duration exactly equal to Tc is kept, and a Tc above 24 h
            // leaves n_Durations at 0.
            int alb = 0;
            double temp = 60.0;

            // Read Rational Method Duration Table

            if (((10.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 10.0 / temp;
            }

            if (((15.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 15.0 / temp;
            }

            if (((20.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 20.0 / temp;
            }

            if (((30.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 30.0 / temp;
            }
            if (((40.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 40.0 / temp;
            }
            if (((50.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 50.0 / temp;
            }
            if (((60.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 60.0 / temp;
            }
            if (((120.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 120.0 / temp;
            }
            if (((180.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 180.0 / temp;
            }
            if (((240.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 240.0 / temp;
            }
            if (((300.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 300.0 / temp;
            }
            if (((360.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 360.0 / temp;
            }
            if (((420.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 420.0 / temp;
            }
            if (((480.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 480.0 / temp;
            }
            if (((540.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 540.0 / temp;
            }
            if (((600.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 600.0 / temp;
            }
            if (((720.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 720.0 / temp;
            }
            if (((840.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 840.0 / temp;
            }
            if (((900.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 900.0 / temp;
            }
            if (((1080.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 1080.0 / temp;
            }
            if (((1440.0 / temp) >= RatDat.Tc))
            {
                alb++;
                Dur[alb] = 1440.0 / temp;
            }

            n_Durations = alb;
        }

    }
}
