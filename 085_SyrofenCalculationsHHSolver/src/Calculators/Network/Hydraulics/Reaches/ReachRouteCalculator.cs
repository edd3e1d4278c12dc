/*
 * Routes a stream reach's hydrograph from its upstream node by one of three methods chosen by the
 * reach form's type. Muskingum runs a fixed recurrence over the hydrograph once per subreach.
 * Modified Puls builds level-pool storage tables from channel rating tables and routes through
 * them. Translation shifts the hydrograph later in time. Calculate connects the link's upstream
 * hydrograph pointer to its upstream node and passes control to the inherited CalculateImpl; the
 * protected overrides below supply the loading, routing, summary and storing steps. All methods
 * share state through the CalcDataType record (HYGdata) and Engine.Current, whose loaded-form
 * stack is pushed and popped in pairs around data reads.
 */
using System;
using System.Linq;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Output.Network.Hydraulics.Reaches;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Network;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Network.Hydraulics.Reaches
{
    public partial class ReachRouteCalculator : RouteCalculatorBase
    {
        #region Constructor  *****************************************************
        public ReachRouteCalculator()
        {
        }
        #endregion

        #region Public Methods  **************************************************
        /// <summary>
        /// Expects args[0] as the reach's index into LinkPointer, args[1] as the link pointer array
        /// and args[2] as the node pointer array; the casts throw if any is missing or of another
        /// type. The result is delivered by writing the downstream hydrograph pointer into
        /// LinkPointer[ReachNum], not through the return value, which is always null.
        /// </summary>
        public override IHHOutputElement Calculate(object uid, IDataHeader dataHeader, IHHElement element, params object[] args)
        {
            //Reaches
            //Inflow and base flow from inflow as well as infiltration are added to the HYG  
            //only the negative elevation/volume rating curves are used in calculating the level pool.
            //Infiltration is carried through.  Max outflow may be limited by the infiltration during the pond calcs.
            //The node outlet data is used
            
            int ReachNum = (int)args[0];
            LinkPointerType[] LinkPointer = (LinkPointerType[])args[1];
            NodePointerType[] NodePointer = (NodePointerType[])args[2];

            IDataHeader FormReachData = dataHeader;
            Engine.Current.AddLoadedForm(FormReachData);

            int Retention = 0;
            int nElev = 0;
            int nVols = 0;
            int OverFlowed = 0;
            int IncrError = 0;

            int HYGpointerNum;
            double TotalHYGvol = 0;
            double PeakElev = 0;
            LevelPoolType[] LevelPool;

            // The reach's inflow is the hydrograph leaving its upstream node, so the link's
            // upstream pointer must be copied from that node's downstream pointer before routing
            // reads HYGpointerNum.
            LinkPointer[ReachNum].HYGpointerNumUS = NodePointer[LinkPointer[ReachNum].NodeNumUS].HYGpointerNumDS;
            HYGpointerNum = LinkPointer[ReachNum].HYGpointerNumUS;
            // A reach is handled as a single pond link, so each per-link array has two slots and
            // only index 1 is used, matching the 1-based layout of the rest of the routing code.
            int nPondLinks = 1;
            LevelPool = new LevelPoolType[nPondLinks + 1];
            double[] Qout = new double[nPondLinks + 1];
            double[] Infilt = new double[nPondLinks + 1];
            double[] QElv =new double[nPondLinks + 1];
            double[] Qvol = new double[nPondLinks + 1];
            double[] St20OutNeg = new double[nPondLinks + 1];
            double[] St20OutPos = new double[nPondLinks + 1];
            int[] PondLinks = new int[nPondLinks+1];
            int HasBerms = 0;

            // Whatever pointer CalculateImpl returns becomes the link's downstream hydrograph,
            // which is where the next element downstream reads this reach's outflow.
            LinkPointer[ReachNum].HYGpointerNumDS = CalculateImpl(HasBerms, HYGpointerNum, FormReachData, ref Retention, ref LevelPool, ref Qout, ref Infilt, ref St20OutNeg, 
                                                    ref St20OutPos, nElev, PondLinks, ref PeakElev, ref TotalHYGvol,  ref OverFlowed, ref IncrError, ref nVols, ref QElv, ref Qvol);

            // Fatal errors are raised while the reach form is still loaded, before it is popped.
            Engine.Current.DataReader.Messages.CheckForFatalErrors();

            // The form is popped only if it is still the current one, so a form pushed later and
            // left current is not removed by mistake.
            if (Engine.Current.CurrentHeader == FormReachData)
            {
                Engine.Current.RemoveLoadedForm();
            }
            return null;
        }
        #endregion

        #region Protected Methods  ***********************************************
        /// <summary>
        /// NodeLink is not read; the data comes from the engine's current header. LoadData makes
        /// NodeLink current before calling this, so in that path the two are the same form.
        /// </summary>
        protected override DataType RetrieveRouteData(IDataHeader NodeLink, CalcDataType HYGdata)
        {
            RetrieveReachRouteData(Engine.Current.CurrentHeader, HYGdata);
            return DataType.NetworkReachRoute;
        }

        /// <summary>
        /// Muskingum and translation replace Qout and Infilt through their ref parameters and
        /// update HYGdata's time base themselves, leaving t2Start, t2Step and t2Pts untouched.
        /// Modified Puls builds level-pool tables, routes them with LevelPoolRouteCalculator, then
        /// copies HYGdata's time base into the t2 values. Form types without a case leave every
        /// output as it was passed in.
        /// </summary>
        protected override void RouteHydrograph(ref int nElev, ref LevelPoolType[] LevelPool, ref double[] Qout, ref double[] Infilt, ref double[] QElv, ref double[] Qvol, int nPondLinks, int[] PondLinks, ref double t2Start, ref double t2Step,
                ref int t2Pts, ref int Retention, ref double[] St20OutNeg, ref double[] St20OutPos, ref int IncrError, ref int OverFlowed, ref int PeakOutFlag, ref int nVols,
                ref int HasAreas, ref double PeakInfTime, ref double PeakInf, ref double DeadVol, ref double LastVol,
                ref double ExVol, ref double MaxStorage, ref double PeakElev, ref double PeakOut, ref double Qavg, ref double TravelTime,
                ref double[] TableElv, ref double[] TableVol, ref double[] TableArea, ref double[] TableVoids,
                CalcDataType HYGdata, ref DetentionTimeType DetTime,
                double[] Qin, double InflowVh, double InflowTp, double InflowQp, double tEnd, double Tstep, double tStart, 
                int nHYGpts, int NoPond)
        {
            //Qin, Qout and Infilt start at 1

            int MuskError = 0;
            double VolInfilt = 0;
            double VolBaseFlow = 0;
            int UpperIncr = 0;
            int LowerIncr = 0;

            var rt = HYGdata.FormReachData.FormType;
            switch (rt)
            {
                case DataType.RtRouteMuskingum:
                    {
                        ReachRoute_Muskingum(Qin, ref Qout, ref Infilt, HYGdata, ref VolBaseFlow, ref VolInfilt, ref LowerIncr, ref UpperIncr, ref MuskError);
                        break;
                    }
                case DataType.RtRouteMODPUL:
                    {
                        // InflowVh is passed as the total inflow volume that weights the average;
                        // Qavg then sets the flow depth used to size subreaches in the table
                        // builder.
                        CalcAvgInflow(nHYGpts, Tstep, InflowVh, Qin, out Qavg);
                        // This replaces LevelPool and the Table arrays and may set IncrError and
                        // TravelTime. It can return early with nElev still 0 when a channel calc
                        // table is missing.
                        ReadChannelTablesAndCreateVolumes(HYGdata.FormReachData, ref nElev, ref LevelPool, HYGdata, ref HasAreas, ref nVols,
                                        ref TableElv, ref TableVol, ref TableArea, ref TableVoids, ref IncrError, Qavg, Tstep, ref TravelTime);
                        // A new level-pool calculator is created for each routing. It receives the
                        // tables just built and fills the peak, storage and detention results used
                        // by StoreRoutingSummary.
                        var lpCalc = new Calculators.Network.LevelPool.LevelPoolRouteCalculator();
                        lpCalc.Calculate(Qin, ref Qout, ref Infilt, ref QElv, ref Qvol, ref nElev, ref LevelPool, nPondLinks, PondLinks, HYGdata, ref HasAreas, ref nVols, ref TableElv, ref TableVol, ref TableArea, ref TableVoids,
                                    ref PeakOut, ref PeakElev, ref MaxStorage, ref ExVol, ref PeakOutFlag, ref OverFlowed, ref DetTime, ref LastVol, ref DeadVol, ref PeakInf,
                                    ref PeakInfTime, ref IncrError, ref TravelTime, ref Qavg, 0, ref St20OutNeg, ref St20OutPos, ref Retention);
                        t2Start = HYGdata.tHYGstart; t2Step = HYGdata.tHYGstep; t2Pts = HYGdata.nHYGpts;
                        break;
                    }
                case DataType.RtRouteTrans:
                    {
                        ReachRoute_Translate(Qin, ref Qout, ref Infilt, HYGdata, ref VolBaseFlow, ref VolInfilt);
                        break;
                    }
            }
      }
       
        /// <summary>
        /// Muskingum and translation report through PrintReachRouteSummary using the first and last
        /// inflow and outflow values; Modified Puls reports through PrintLevelPoolRouteSummary. The
        /// last outflow is read at HYGdata.nHYGpts, which Muskingum and translation routing may
        /// have changed, while the last inflow uses the nHYGpts argument.
        /// </summary>
        protected override void StoreRoutingSummary(LevelPoolType[] LevelPool, double[] Qout, int nPondLinks, int[] PondLinks, int Retention, int NoPond, int MuskError,
            int UpperIncr, int LowerIncr, int IncrError, int OverFlowed, int PeakOutFlag, int nHYGpts, int HasAreas, double VolInfilt, double VolBaseFlow,
            double PeakInfTime, double PeakInf, double LastVol, double ExVol, double MaxStorage, double PeakElev, double PeakOut,
            double InflowVh, double InflowTp, double InflowQp, double tEnd, double tStart, double Qavg, double TravelTime, DataType RouteType,
            CalcDataType HYGdata, DetentionTimeType DetTime, double[] Qin, double[] Infilt, double Tstep)
        {
            var rt = HYGdata.FormReachData.FormType;
            switch (rt)
            {
                case DataType.RtRouteMuskingum:
                case DataType.RtRouteTrans:
                    {
                        PrintReachRouteSummary(rt, HYGdata, Qin[1], Qin[nHYGpts], Qout[1], Qout[HYGdata.nHYGpts],
                        InflowQp, InflowTp, InflowVh,
                        VolBaseFlow, VolInfilt, tStart, tEnd, LowerIncr, 
                        UpperIncr, MuskError);
                        break;
                    }
                case DataType.RtRouteMODPUL:
                    {
                        PrintLevelPoolRouteSummary(HYGdata, InflowQp, InflowTp, InflowVh, 
                                    PeakOut, PeakElev, MaxStorage, PeakOutFlag,
                                    Qin[1], Qin[nHYGpts], OverFlowed, DetTime, ExVol, LastVol, LevelPool[1].QTotal, Qout[HYGdata.nHYGpts],
                                    HasAreas, PeakInf, PeakInfTime,
                                    nPondLinks, PondLinks, IncrError, TravelTime, Qavg, 0,
                                    null);
                        break;
                    }
            }
        }

        /// <summary>
        /// Only Modified Puls reaches produce elevation and volume rating results, so only they are
        /// passed on to the base storage step.
        /// </summary>
        protected override void StoreRoutingResults(IDataHeader NodeLink, double[] QElv, double[] Qvol, double[] St20OutNeg,
            double[] St20OutPos, ReadOnlyType ReadData, CalcDataType HYGdata, CalcTableType CalcTable)
        {
            if (HYGdata.FormReachData.FormType == DataType.RtRouteMODPUL)
            {
                base.StoreRoutingResults(NodeLink, QElv, Qvol, St20OutNeg, St20OutPos, ReadData, HYGdata, CalcTable);
            }
        }

        /// <summary>
        /// When the network is being computed, the link form is made current (pushed only if it was
        /// not already current) while its data is read into HYGdata, including the reach form it
        /// names, and then popped again. The reach form's own parameters are read next according to
        /// its type, which requires HYGdata.FormReachData to be set already. The return value is
        /// NetworkReachRoute after a network read, otherwise the default DataType.
        /// </summary>
        protected override DataType LoadData(IDataHeader NodeLink, ref int nElev, ref LevelPoolType[] LevelPool, int nPondLinks, int[] PondLinks, 
                ref int Retention, ref int NoPond, ref int VolTblNum, ref int nVols, ref int HasAreas, ref double Qavg, ref double TravelTime,
                ref double[] TableElv, ref double[] TableVol, ref double[] TableArea, ref double[] TableVoids,
                CalcDataType HYGdata)
        {
            var rtype = default(DataType);
            
            if (Engine.Current.ComputeNetwork)
            {
                bool CrntFormMismatch = false;

                // CrntFormMismatch records whether a push happened, so that exactly one matching
                // pop follows.
                if (Engine.Current.CurrentHeader != NodeLink)
                {
                    CrntFormMismatch = true;
                    Engine.Current.AddLoadedForm(NodeLink);
                }

                rtype = RetrieveRouteData(NodeLink, HYGdata);

                // Fatal errors are raised before the pushed form is popped.
                Engine.Current.DataReader.Messages.CheckForFatalErrors();

                if (CrntFormMismatch)
                {
                    Engine.Current.RemoveLoadedForm();
                }
            }

            // RtRouteCunge reads the same parameters as Muskingum; see RetrieveCungeData.
            switch (HYGdata.FormReachData.FormType)
            {
                case DataType.RtRouteMuskingum:
                    {
                        RetrieveMuskingumData(HYGdata.FormReachData, HYGdata);
                        break;
                    }
                case DataType.RtRouteCunge:
                    {
                        RetrieveCungeData(HYGdata.FormReachData, HYGdata);
                        break;
                    }
                case DataType.RtRouteMODPUL:
                    {
                        RetrieveModifiedPulsData(HYGdata.FormReachData, HYGdata);
                        break;
                    }
                case DataType.RtRouteTrans:
                    {
                        RetrieveTranslationData(HYGdata.FormReachData, HYGdata);
                        break;
                    }
            }
            return rtype;
        }
        #endregion

        #region Private Methods  *************************************************
        //****************************************
        //Muskingum routing for reaches
        //************************************
        //Parameters                      Usage
        //******************************************
        //Qin(0)                          Inflow at time t
        //Qin(1)                          Inflow at time t+1
        //Qout(0)                         Outflow at time t
        //Qout(1)                         Outflow at time t+1

        private void ReachRoute_Muskingum(double[] Qin, ref double[] Qout, ref double[] Infilt, CalcDataType HYGdata,
             ref double VolBaseFlow, ref double VolInfilt,  ref int LowerIncr, ref int UpperIncr, ref int MuskError)
        {
            // subreaches, k and x, and the computed K.
            double MuskIncrDr;
            double DeltaT;
            double DTSthalf;
            double DTKX;
            double Co;
            double Do;
            double Dconst;
            double Econst;
            double Qsum;
            double K;
            double Xiterate;
            double Iterate;
            double UpperXiterate;
            double UpperIterate = 0;
            double IncrCheck;
            double InfiltStart = 0;
            int Tpoints;
            int nPoints;

            // Infiltration types above 1 are reset to none, because ReachRoute_Infiltration acts
            // only on types 0 and 1.
            CheckForValidInfiltration(ref HYGdata.InfiltType, 2);

            MuskError = 0;
            // The reach is routed as MuskIncr equal subreaches, each with K/MuskIncr, by running
            // the single-step recurrence over the whole hydrograph MuskIncr times; each pass's
            // outflow becomes the next pass's input. Qout and Infilt are replaced by new 1-based
            // arrays sized to the hydrograph.
            Tpoints = HYGdata.nHYGpts;
            DeltaT = HYGdata.tHYGstep;
            double[] Qsave = new double[HYGdata.nHYGpts + 1];
            Qout = new double[HYGdata.nHYGpts + 1];
            Infilt = new double[HYGdata.nHYGpts + 1];

            VolBaseFlow = 0;
            VolInfilt = 0;
                        
            //it seems to be using calculations to estimate the number of incr
            Iterate = 1 / (2 * (1 - HYGdata.MuskX));
            // Xiterate equals 2K(1-X)/Δt, and LowerIncr is that value rounded half away from zero.
            // With K = 2, X = 0.2 and Δt = 1: Iterate = 0.625, Xiterate = 3.2, LowerIncr = 3.
            Xiterate = HYGdata.MuskK / (Iterate * DeltaT);
            LowerIncr = (int)Math.Round(Xiterate, 0, MidpointRounding.AwayFromZero);
            // For X > 0 the second bound is 2KX/Δt rounded up; in the example UpperIterate = 2.5,
            // UpperXiterate = 0.8 and UpperIncr = 1. UpperIncr is zero when X is zero or LowerIncr
            // is not positive.
            if (HYGdata.MuskX > 0)
            {
                UpperIterate = 1 / (2 * HYGdata.MuskX);
                UpperXiterate = HYGdata.MuskK / (UpperIterate * DeltaT);
                UpperIncr = (int)UpperXiterate;
                if (UpperXiterate > UpperIncr) UpperIncr = UpperIncr + 1;  //adjust integer
                if (LowerIncr <= 0) UpperIncr = 0;  //no muskingum
            }
            else { 
                UpperXiterate = 0;   
                UpperIncr = 0;  //no muskingum
            } //Xiterate=0, No Muskingum option

            // MuskIncrDefault 0 takes the mean of the two bounds, rounded up but capped at
            // LowerIncr; in the example (3.2 + 0.8)/2 = 2.0 gives 2 subreaches. Mode 1 takes
            // LowerIncr and mode 2 takes UpperIncr. Any other value, including the manual mode 3,
            // keeps the MuskIncr read from the reach data.
            switch (HYGdata.MuskIncrDefault)
            {
                case 0:
                {
                    MuskIncrDr = (Xiterate + UpperXiterate) / 2;
                    int tmpMuskK = (int)MuskIncrDr;
                    if (MuskIncrDr > tmpMuskK) tmpMuskK++;
                    if (tmpMuskK > LowerIncr) tmpMuskK = LowerIncr; //use X with negative coefficients
                    HYGdata.MuskIncr = tmpMuskK;
                    break;
                }
                case 1:
                {
                    HYGdata.MuskIncr = LowerIncr;
                    break;
                }
                case 2:
                {
                    HYGdata.MuskIncr = UpperIncr;
                    break;
                }
            }
            
            // Dconst weights the current inflow, Econst the previous inflow and Do the previous
            // outflow, and the three always sum to 1. For K = 2, X = 0.2, Δt = 1 and one subreach:
            // DTKX = 4.2, Dconst ≈ 0.048, Econst ≈ 0.429 and Do ≈ 0.524.
            K = HYGdata.MuskK / HYGdata.MuskIncr;
            DTKX = 2 * K * (1 - HYGdata.MuskX) + DeltaT;
            DTSthalf = 2 * DeltaT / DTKX;
            Dconst = (DeltaT - 2 * K * HYGdata.MuskX) / DTKX;
            Econst = DTSthalf - Dconst;
            Do = 1 - DTSthalf;

            // IncrCheck is the per-subreach K divided by Δt. MuskError is set when it is at or
            // below 1/(2(1-X)), or, for X ≠ 0, at or above 1/(2X); the warning is issued only
            // after routing completes. With K = 2, X = 0.2, Δt = 1 and two subreaches, IncrCheck =
            // 1 lies between 0.625 and 2.5, so no error is set.
            IncrCheck = HYGdata.MuskK / (HYGdata.MuskIncr * DeltaT);
            if (IncrCheck <= Iterate || HYGdata.MuskX != 0 && IncrCheck >= UpperIterate)
            {
                MuskError = -1;
            }

            // The first point gets base flow and then infiltration, with Infilt[1] as the starting
            // rate. Its output is the first outflow value and is not routed; no volume is
            // accumulated for point 1.
            ReachRoute_AddBaseFlow(1, Qin[1], ref Qsave[1], ref VolBaseFlow, HYGdata);

            //initial conditions  (this allocates Infilt(1))
            ReachRoute_Infiltration(1, ref Qsave[1], ref InfiltStart, ref Infilt[1], ref VolInfilt, HYGdata);

            //carry over the baseflow for strings that spill over into baseflow
            Qout[1] = Qsave[1];

            // nPoints is the current hydrograph length. It grows only when the recession tail is
            // extended below, and later passes route over the extended length too.
            nPoints = HYGdata.nHYGpts;

            int ncalcs = 0;
            // The loop runs MuskIncr passes, and at least one even when MuskIncr is below 1.
            while(ncalcs == 0 || ncalcs < HYGdata.MuskIncr)
            {
                ncalcs++;

                int Tstep = 1;
                // Past the input's last point, stepping continues while the last inflow is at most
                // 0.0001 and the outflow is still more than 0.0001 above base flow, stopping once
                // Tstep reaches 2001. This keeps the routed recession tail instead of cutting it
                // at the input length.
                while (Tstep < HYGdata.nHYGpts || (Qin[Tpoints] <= 0.0001 && Qout[Tstep] > HYGdata.ReachBaseFlow + 0.0001 && Tstep < 2001))
                {
                    Tstep++;

                    //check for enough rows to calculate next Muskingum time step

                    if (Tstep > nPoints)
                    {
                        //Resize the array for until runoff has ended (about 3 tries)

                        Array.Resize(ref Qin, Tstep + 1);  //resize array but keeping old data
                        // Qin, resized just above, is a by-value parameter, so only the local copy
                        // grows and the caller's inflow array keeps its length. Each appended
                        // point gets zero inflow plus base flow, less infiltration, in Qsave. This
                        // happens once per new point, whichever pass reaches it first.
                        Array.Resize(ref Qsave, Tstep + 1);
                        Array.Resize(ref Qout, Tstep + 1);
                        Array.Resize(ref Infilt, Tstep + 1);
                        ReachRoute_AddBaseFlow(Tstep, 0, ref Qsave[Tstep], ref VolBaseFlow, HYGdata);
                        Qin[Tstep] = 0;
                        ReachRoute_Infiltration(Tstep, ref Qsave[Tstep], ref Infilt[Tstep - 1], ref Infilt[Tstep], ref VolInfilt, HYGdata);
                        nPoints = Tstep;
                    }

                    //Add baseflow
                    //ncalcs =1 will start filling Qout with the first unroutedQ
                    if (ncalcs == 1 && Tstep <= HYGdata.nHYGpts)
                    {
                        // Base flow and infiltration are applied only on the first pass and only
                        // to the original input points. On later passes Qsave already holds the
                        // previous pass's outflow, which includes them.
                        ReachRoute_AddBaseFlow(Tstep, Qin[Tstep], ref Qsave[Tstep], ref VolBaseFlow, HYGdata);

                        //now add infiltration in mid-Q's
                        ReachRoute_Infiltration(Tstep, ref Qsave[Tstep], ref Infilt[Tstep - 1], ref Infilt[Tstep],
                            ref VolInfilt, HYGdata);
                    }

                    //Route Muskingum here, create a synthetic Qout 
                    Qsum = Dconst*Qsave[Tstep];
                    // Qout[t] = Dconst·Qsave[t] + Econst·Qsave[t-1] + Do·Qout[t-1]. MuskIncrDr and
                    // Co are reused here only to hold the two older terms.
                    MuskIncrDr = Econst*Qsave[Tstep - 1];
                    Co = Do*Qout[Tstep - 1];
                    Qout[Tstep] = Qsum + MuskIncrDr + Co;
                }

                //route the new outflow Qout(1) in the next subreach                
                if (HYGdata.MuskIncr > 1)
                {
                    // All points, including those appended in an earlier pass, are copied
                    // forward.
                    for (int j = 1; j <= nPoints; j++)
                        Qsave[j] = Qout[j];
                }
            }

            //Store results and Muskingum parameters for output routine
            var rrOutput = new MuskingumReachOutput(HYGdata.FormReachData.GetKey(), HYGdata.FormReachData.OwnerID, HYGdata.FormReachData.ID);
            // With one subreach, KPerSubreach is reported as NaN rather than as K itself.
            double KIncrement = double.NaN;
            if (HYGdata.MuskIncr > 1)
            {
                KIncrement = HYGdata.MuskK / HYGdata.MuskIncr;
            }
            rrOutput.KPerSubreach = KIncrement;
            rrOutput.NumberOfSubreaches = HYGdata.MuskIncr;
            rrOutput.LowerIncrement = LowerIncr;
            rrOutput.UpperIncrement = UpperIncr;

            Engine.Current.StoreResults(rrOutput);

            //store HYG results here for future calcs with reach infiltration/baseflow
            HYGdata.nHYGpts = nPoints;
            // The end time follows the possibly extended point count. For example, start 0, step
            // 0.5 and 40 points give tHYGend = 19.5.
            HYGdata.tHYGend = HYGdata.tHYGstart + (HYGdata.nHYGpts - 1)*HYGdata.tHYGstep;
            // The coefficient check from before routing is reported here, with K, X, the step and
            // both increment bounds.
            if (MuskError == -1)
            {
                Engine.Current.AddWarningMessage(WarningMessageKeys.MuskingumML1, HYGdata.MuskK, HYGdata.MuskX,
                    HYGdata.tHYGstep, UpperIncr, LowerIncr, HYGdata.FormReachData.Clone());
            }
        }

        //translates an inflow hydrograph downstream from one stream reach to another
        private void ReachRoute_Translate(double[] Qin, ref double[] Qout, ref double[] Infilt, CalcDataType HYGdata,
            ref double VolBaseFlow, ref double VolInfilt)
        {
            //initialize
            Array.Resize(ref Qout, HYGdata.nHYGpts + 1); //scratchpad hydrograph
            // Because these are ref parameters, the caller's arrays are resized to the hydrograph
            // length before being filled below.
            Array.Resize(ref Infilt, HYGdata.nHYGpts + 1); //scratchpad hydrograph

            // Infiltration types above 1 are reset to none, because ReachRoute_Infiltration
            // handles only types 0 and 1.
            CheckForValidInfiltration(ref HYGdata.InfiltType, 1);

            //translate HYG forward in time & move to node downstream
            //user needs to enter translate value greater than step
            //if translation is not an int multiple of step, adjust translate
            VolBaseFlow = 0;
            VolInfilt = 0;
            // A translation shorter than one step is raised to one step, with a warning. A longer
            // one is snapped down to a whole number of steps when it is more than 0.0002 steps
            // off. Example: a translation of 25 with a step of 10 gives f = 2.5 and fint = 2, so
            // the translation becomes 20.
            if (HYGdata.ReachTranslate < HYGdata.tHYGstep)
            {
                Engine.Current.AddWarningMessage(WarningMessageKeys.TranslationML2, HYGdata.ReachTranslate,
                    HYGdata.tHYGstep, HYGdata.FormReachData.Clone());
                HYGdata.ReachTranslate = HYGdata.tHYGstep;
            }
            else
            {
                //int check
                double f = HYGdata.ReachTranslate/HYGdata.tHYGstep;
                var fint = (int) (f + 0.0002);
                if (Math.Abs(fint - f) > 0.0002)
                {
                    double oldReachTranslate = HYGdata.ReachTranslate;
                    HYGdata.ReachTranslate = fint*HYGdata.tHYGstep;
                    Engine.Current.AddWarningMessage(WarningMessageKeys.TranslationML3, oldReachTranslate,
                        HYGdata.ReachTranslate, HYGdata.tHYGstep, HYGdata.FormReachData.Clone());
                }
            }

            //allocate base flow and infiltration, at this point Qin is the same as Qsave
            for (int Tstep = 1; Tstep <= HYGdata.nHYGpts; Tstep++)
            {
                // Each point's output is inflow plus base flow, less infiltration. Qout holds
                // these adjusted flows before any time shift.
                ReachRoute_AddBaseFlow(Tstep, Qin[Tstep], ref Qout[Tstep], ref VolBaseFlow, HYGdata);
                ReachRoute_Infiltration(Tstep, ref Qout[Tstep], ref Infilt[Tstep - 1], ref Infilt[Tstep], ref VolInfilt, HYGdata);
            }

            //translation occurs here, add extra time to the hydrograph
            HYGdata.tHYGstart = HYGdata.tHYGstart + HYGdata.ReachTranslate;
            // Only the start time was moved, by ReachTranslate; point values are unchanged. A
            // hydrograph starting at 0 with a translation of 20 now starts at 20 and ends 20
            // later.
            HYGdata.tHYGend = HYGdata.tHYGstart + (HYGdata.nHYGpts - 1) * HYGdata.tHYGstep;

            // The shifted hydrograph is summed into a fresh target that starts as one point at
            // time 0 with the same step. The start, step and count returned by SumHYG1intoHYG2
            // then become HYGdata's time base, and resizedQ replaces Qout.
            var resizedQ = new double[HYGdata.nHYGpts + 1];
            double t2Start = 0;
            double t2Step = HYGdata.tHYGstep;
            double t2End;
            int t2Pts = 1;
            //add it up at new time points
            int zero1 = 0;
            int zero2 = 0;
            int zero3 = 0;
            int zero4 = 0;
            HydrographLibrary.SumHYG1intoHYG2(HYGdata.tHYGstart, HYGdata.tHYGstep, HYGdata.nHYGpts, HYGdata.TpH, Qout, ref t2Pts, ref t2Start, ref t2Step, ref resizedQ, ref zero1, ref zero2, ref zero3, ref zero4);

            Qout = resizedQ;
            HYGdata.tHYGstart = t2Start;
            HYGdata.tHYGstep = t2Step;
            HYGdata.nHYGpts = t2Pts;
            // t2End is the end time of the resampled time base.
            t2End = t2Start + (t2Pts - 1) * t2Step;
            HYGdata.tHYGend = t2End;
        }

        private void RetrieveMuskingumData(IDataHeader dataHeader, CalcDataType HYGdata)
        {
            // The cast to INetworkReachMuskingum yields null if the loader returns another type,
            // and the next line would then throw.
            IHHDataLoader loader = Engine.Current.DataReader.GetDataLoader(dataHeader);
            var muskReach = ((IDataInput)loader).ReadData() as INetworkReachMuskingum;

            HYGdata.MuskK = muskReach.KCoefficient;
            HYGdata.MuskX = muskReach.XCoefficient;
            HYGdata.MuskIncrDefault = (int)muskReach.RoutingSubreaches;
            // In manual mode (3) the subreach count comes straight from the data. The other modes
            // leave MuskIncr to be derived in ReachRoute_Muskingum.
            if (HYGdata.MuskIncrDefault == 3)  //manual input
            {
                HYGdata.MuskIncr = muskReach.nSubreaches;
            }
        }

        /// <summary>
        /// A Muskingum-Cunge reach is kept as a Muskingum reach (its K, X and subreaches).
        /// </summary>
        private void RetrieveCungeData(IDataHeader dataHeader, CalcDataType HYGdata)
        {
            RetrieveMuskingumData(dataHeader, HYGdata);
        }

        private void RetrieveModifiedPulsData(IDataHeader dataHeader, CalcDataType HYGdata)
        {
            IHHDataLoader loader = Engine.Current.DataReader.GetDataLoader(dataHeader);
            var modPuls = ((IDataInput)loader).ReadData() as INetworkReachModifiedPuls;

            // For Modified Puls, MuskIncr is read as given. MergeChannelTables may override it in
            // auto mode 2, and AdjustForSubreaches forces it to 1 in mode 0.
            HYGdata.ReachLength = modPuls.Length;
            HYGdata.MuskIncrDefault = (int)modPuls.RoutingSubreaches;
            HYGdata.MuskIncr = modPuls.nSubreaches;

            HYGdata.OTL.FormChan = modPuls.Channel;
            HYGdata.OverflowType = (int)modPuls.OverflowChannelType;
            HYGdata.ExtrapHeight = modPuls.OverflowHeight;
            HYGdata.FormOverflow = modPuls.OverflowChannel;

            // Channel forms other than the Channel and XSection types are run through a channel
            // calculator, with the form pushed as current for the call and printing turned off.
            // ReadChannelTablesAndCreateVolumes later looks up calc tables by each form's header.
            if (HYGdata.OTL.FormChan.FormType != (DataType)RtRouteChannelTypes.RtChnChannel
                && HYGdata.OTL.FormChan.FormType != (DataType) RtRouteChannelTypes.RtChnXSection)
            {
                Engine.Current.AddLoadedForm(HYGdata.OTL.FormChan);

                IHHDataLoader SectionLoader = Engine.Current.DataReader.GetDataLoader(HYGdata.OTL.FormChan);

                var tmpChan = ((IDataInput)SectionLoader).ReadData();

                var factory = CalculatorFactory.NewCalculatorFactory(CalculationType.Channel);
                IHHCalculator calculator = factory.NewCalculator(HYGdata.OTL.FormChan);
                
                HYGdata.mCalcTable = 0; // create a new calctable 
                HYGdata.mNoPrint = true;

                calculator.Calculate(HYGdata.OTL.FormChan.GetKey(), HYGdata.OTL.FormChan, tmpChan, HYGdata);
                Engine.Current.RemoveLoadedForm();
            }
        }

        private void RetrieveTranslationData(IDataHeader dataHeader, CalcDataType HYGdata)
        {
            IHHDataLoader loader = Engine.Current.DataReader.GetDataLoader(dataHeader);
            var rtTrans = ((IDataInput)loader).ReadData() as INetworkReachTranslation;

            HYGdata.ReachTranslate = rtTrans.Translate;
        }

        private void PrintReachRouteSummary(DataType reachType, CalcDataType HYGdata, double Qin1, double QLast, double Qout1, double QlastOut,
            double InflowQp, double InflowTp, double InflowVh, double VolBaseFlow, double VolInfilt, double tStart, double tEnd, int LowerIncr, int UpperIncr, int MuskError)
        {
            double tmp = 0;
            // The output object is cast to IReachRoutingOutput. For translation reaches it is also
            // cast to TranslationReachOutput so that the final, possibly snapped, translation is
            // reported.
            var routingOutput = Engine.Current.GetOutput(OutputSectionType.Reaches, HYGdata.FormReachData) as IReachRoutingOutput; //they should be stored in temporary memory from the outputManager

            if (reachType == DataType.RtRouteTrans)
            {
                ((TranslationReachOutput)routingOutput).ReachTranslate = HYGdata.ReachTranslate;
            }
         
            //tell the report maker what kind of report to print, which catchment name it is
            Engine.Current.PrintHead = HYGdata.FormReachData.Clone();
            ((DataHeader)Engine.Current.PrintHead).SetFormType((DataType)RtRouteChannelTypes.RtChnNone);
            // The report section header is a clone of the reach form with its type set to
            // RtChnNone, so the reach form itself is not altered.
            Engine.Current.AddReportSection(Engine.Current.PrintHead);

            //Store results here for report
            routingOutput.StoreInflowHydrographResults(tStart, HYGdata.tHYGstep, tEnd, InflowTp, InflowQp);
            // The inflow times come from the caller's values before routing. The outflow times
            // come from HYGdata after routing, so an extended or shifted outflow is reported with
            // its own time base.
            routingOutput.StoreOutflowHydrographResults(HYGdata.tHYGstart, HYGdata.tHYGstep, HYGdata.tHYGend, HYGdata.HYGpeaktime, HYGdata.HYGpeak);
            // The second volume argument is always 0 here.
            routingOutput.StoreInflowOutflowVolumeResults(InflowVh, tmp, VolBaseFlow, VolInfilt, HYGdata.Vh); //tmpVolInflow is 0
            
            // Each of the four end values (first and last inflow, first and last outflow) raises
            // its own warning when truncation checking is on and the value exceeds the threshold.
            if (Qin1 > Engine.Current.ppk.TruncationThreshold && Engine.Current.ppk.TruncationFlag)
            {
                Engine.Current.AddWarningMessage(WarningMessageKeys.PeakUS, new object[0]);
            }
            if (QLast > Engine.Current.ppk.TruncationThreshold && Engine.Current.ppk.TruncationFlag)
            {
                Engine.Current.AddWarningMessage(WarningMessageKeys.PeakDS, new object[0]);
            }
            if (Qout1 > Engine.Current.ppk.TruncationThreshold && Engine.Current.ppk.TruncationFlag)
            {
                Engine.Current.AddWarningMessage(WarningMessageKeys.ReachPeakUS, new object[0]);
            }
            if (QlastOut > Engine.Current.ppk.TruncationThreshold && Engine.Current.ppk.TruncationFlag)
            {
                Engine.Current.AddWarningMessage(WarningMessageKeys.ReachPeakDS, new object[0]);
            }
        }

        private void ReadChannelTablesAndCreateVolumes(IDataHeader FormReachData, ref int nElev, ref LevelPoolType[] LevelPool, 
            CalcDataType HYGdata, ref int HasAreas, ref int nVols,
            ref double[] TableElv, ref double[] TableVol, ref double[] TableArea, ref double[] TableVoids,
            ref int IncrError, double Qavg, double Tstep, ref double TravelTime)
        {
            // Builds the reach's elevation, storage, area and discharge tables from the main
            // channel's calc table and, for overflow types 1 and 2, the overflow channel's. It
            // then divides them among subreaches, computes infiltration and, if the data is still
            // valid, computes initial conditions.
            double delzInch;
            double[,,] Table;
            double[,] xSecE = null, xSecQ = null, xSecFT = null, xSecA = null;  //these are the dimensions for the storage tables
            
            // LevelPool is reset first, so an early return below leaves a one-element table and
            // nElev at 0 rather than stale rows.
            LevelPool = new LevelPoolType[1];           
            int ChanArrayStart = 0;
            // Overflow types 1 and 2 read both the main and the overflow channel tables; types 0
            // and 3 read only the main channel.
            switch (HYGdata.OverflowType)
            {
                case 0:
                    ChanArrayStart = 1;
                    break;

                case 1:
                case 2:
                    ChanArrayStart = 2;
                    break;

                case 3:
                    ChanArrayStart = 1;
                    break;
            }

            //reach specific data
            int maxChnVol = 2;
            // Channel slots are 1-based: slot 1 is the main channel and slot 2 the overflow
            // channel.
            var rhPtrChn = new IDataHeader[maxChnVol+1]; 
            rhPtrChn[1] = HYGdata.OTL.FormChan;
            rhPtrChn[2] = HYGdata.FormOverflow;
            // ElevChn[i] is the lower elevation bound for channel i, and ElevChn[i+1] becomes its
            // top. Setting ElevChn[1] to -999999 lets every main-channel row qualify.
            var ElevChn = new double[ChanArrayStart + 2+1];
            var DpthChn = new int[ChanArrayStart + 1+1];
            var HChn = new double[maxChnVol + 1];

            int RowMax = -1;            
            nElev = 0;
            ElevChn[1] = -999999;

            CalcTableType[] mCALCpointer = Engine.Current.CALCpointer;
            for (int i = 1; i <= ChanArrayStart; i++)
            {
                var tmpHead = new DataHeader(rhPtrChn[i].FormType, 
                                    rhPtrChn[i].OwnerID, rhPtrChn[i].ID, 
                                    rhPtrChn[i].Label, rhPtrChn[i].Sublabel);                

                int CALCnum = Engine.Current.CalcTableData.FindCalcTableMatch(tmpHead);

                // A channel without a calc table ends the build silently, with nElev still 0 and
                // no error message added here.
                if (CALCnum < 1)
                {
                    return;
                }
                // Only group 1 of the table is read. Column 1 holds elevation, 2 discharge, 3 flow
                // area and 4 top width; column 4 is used only for non-Channel form types.
                Table = new double[mCALCpointer[CALCnum].nGroups + 1, mCALCpointer[CALCnum].nRows + 1 + 1, mCALCpointer[CALCnum].nCols + 1]; //assumes sizes after number of rows
                Engine.Current.CalcTableData.ReadCalcTable(CALCnum, Table);

                var dRows = mCALCpointer[CALCnum].nRows;
                // The cross-section arrays are re-dimensioned only when this table has more rows
                // than any table read so far.
                if (dRows > RowMax)
                {
                    ArrayObject arrayObj = new ArrayObject();
                    xSecE = arrayObj.ReDimension(xSecE, ChanArrayStart + 1, dRows + 2 + 1); //same storage locations may overlap
                    xSecQ = arrayObj.ReDimension(xSecQ, ChanArrayStart + 1, dRows + 2 + 1);
                    xSecA = arrayObj.ReDimension(xSecA, ChanArrayStart + 1, dRows + 2 + 1);
                    xSecFT = arrayObj.ReDimension(xSecFT, ChanArrayStart + 1, dRows + 2 + 1);
                    RowMax = dRows;
                }
                DpthChn[i] = dRows;
                for (int j = 1; j <= dRows; j++)
                {
                    xSecE[i, j] = Table[1, j, 1];
                    xSecQ[i, j] = Table[1, j, 2];
                    xSecA[i, j] = Table[1, j, 3];
                    int keepit = 0;
                    // Channel-type sections get a top width of 0, because CalcSurfaceAreaAndVol
                    // derives their surface area from volume and depth instead.
                    if (rhPtrChn[i].FormType != (DataType)RtRouteChannelTypes.RtChnChannel)
                    {
                        xSecFT[i, j] = Table[1, j, 4];
                        if (rhPtrChn[i].FormType == (DataType)RtRouteChannelTypes.RtChnSemiCircular) //round pipe, only do for symmetric
                        {
                            // HECRAS takes circular sections and ignores super elevation for Q & A 
                            delzInch = xSecE[i, j] - HYGdata.mIE;
                            // For semicircular sections, once the depth above mIE exceeds half the
                            // diameter, the top width is held at the full diameter.
                            if (delzInch > HYGdata.MDiam / 2)
                            {
                                xSecFT[i, j] = HYGdata.MDiam;
                            }
                            // Above 0.9382 times the diameter, this row and all later rows are
                            // dropped: the channel's row count becomes j-1 and the loop ends.
                            if (delzInch > 0.9382 * HYGdata.MDiam)
                            {
                                DpthChn[i] = j - 1;
                                j = dRows + 1; // kick out of loop
                                keepit = -1;
                            }
                        }
                    }
                    else xSecFT[i, j] = 0;

                    // An elevation joins the shared list only if it lies above the previous
                    // channel's top and differs from the row before it by at least 0.0004.
                    // Near-duplicate rows therefore add no elevation.
                    if (xSecE[i, j] > ElevChn[i] && keepit == 0)
                    {
                        if (j <= 1 || Math.Abs(xSecE[i, j] - xSecE[i, j - 1]) >= 0.0004)
                        { // don't keep invert or top of circular pipes to minimize mistake in level pool tables

                            nElev++;
                            Array.Resize(ref HChn, nElev + 1);
                            HChn[nElev] = xSecE[i, j];
                        }
                    }
                }

                // The top retained elevation of channel i becomes the floor for channel i+1, and
                // also channel i's upper bound in MergeChannelTables.
                ElevChn[i + 1] = xSecE[i, DpthChn[i]];                
            }
            HYGdata.mTopChn = xSecE[1, DpthChn[1]];
            // Three or fewer distinct elevations are a fatal error for the reach; the build stops
            // before any table is merged.
            if (nElev <= 3)
            {
                Engine.Current.IsDataOK = false;
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.LevelPool, rhPtrChn[1].Clone());
                return;
            }

            //add one more increment.
            if (HYGdata.OverflowType == 3)
            {
                // Overflow type 3 appends one elevation ExtrapHeight above the highest one (for
                // example, 105 with a height of 2 gives 107). Its values come from
                // ExtrapolateOverflow.
                nElev++;
                Array.Resize(ref HChn, nElev + 1);
                HChn[nElev] = HChn[nElev - 1] + HYGdata.ExtrapHeight;
            }

            //Create a Level Pool Storage/Elevation Table for Reach            

            MergeChannelTables(ChanArrayStart, nElev, ref nVols, ref HChn, ref DpthChn,
                               HYGdata.ReachLength, xSecE, xSecQ, xSecA, xSecFT, ref TableElv, ref TableVol, ref TableArea, 
                               ref LevelPool, ElevChn, rhPtrChn, HYGdata.OverflowType,
                               ref HYGdata.MuskIncr, HYGdata.MuskIncrDefault, ref IncrError, Qavg, Tstep, ref TravelTime);
            
            // next adjust the reach volume for subreaches using the reach K
            AdjustForSubreaches(ref HYGdata.MuskIncr, HYGdata.MuskIncrDefault, nElev, LevelPool, TableVol, TableArea,
                ref HYGdata.InfiltVolTime);

            
            //need to create an array of infiltration for each subreach if infiltration
            HasAreas = -2;
            // Infiltration is computed only after the tables and InfiltVolTime have been divided
            // among the subreaches, so it works from the per-subreach values.
            IInfiltrationOutput infiltOut = Engine.Current.GetOutput(OutputSectionType.Reaches, HYGdata.FormReachData) as IInfiltrationOutput;            
            Calculators.Library.Network.NetworkLibrary.ComputeInfiltration(nElev, LevelPool, HYGdata, 1, infiltOut);

            //calc baseflow for reach sections not used
            //this is the elevation where there isn't any flow, so apply as baseflow later in the HYG which shifts it to
            //create negative flow values, but since there's least squares check done before and then after, it's over-ridden afterwards
            if (HYGdata.ReachBaseFlow <= 0)
            {
                // With no positive base flow the reach starts empty. Otherwise the start water
                // surface is the elevation at which discharge plus infiltration equals the base
                // flow.
                HYGdata.PondStartWStype = 0;  //facility started empty
            }
            else
            {
                HYGdata.PondStartWStype = 1;
                GetBaseFlowElevation(ref HYGdata.PondStartWSelev, HYGdata.ReachBaseFlow, nElev, LevelPool, HYGdata.FormReachData);
            }

            // Initial conditions are skipped when any earlier step has cleared IsDataOK.
            if (Engine.Current.IsDataOK)
            {
                //now use level pool routing to calculate initial conditions
                Calculators.Library.Network.NetworkLibrary.ComputeInitialConditions(FormReachData, null, nElev, LevelPool, HYGdata, HasAreas, nVols, TableElv, TableVol, TableArea, TableVoids);
            }
        }

        //calculate the average inflow for this routing
        private void CalcAvgInflow(int nHYGpts, double Tstep, double TotalHYGvol, double[] Qin, out double Qavg)
        {
            // Qavg is a volume-weighted mean of the step-average flows, and stays 0 when the total
            // volume is 0. Example: inflows 0, 10, 0 with step 1 and total volume 10 give two
            // halves of 5 with weight 0.5 each, so Qavg = 5.
            Qavg = 0;
            if (TotalHYGvol == 0) return;

            for (int j = 2; j <= nHYGpts; j++)
            {
                double Qihalf = (Qin[j - 1] + Qin[j])/2;                
                double VolInc = Qihalf * Tstep/TotalHYGvol;
                Qavg = Qavg + Qihalf * VolInc;
            }
        }
        
        private void RetrieveReachRouteData(IDataHeader dataHeader, CalcDataType HYGdata)
        {
            //pointer to individual pond/reach data structure
            //retrieve physical data                       
            IHHDataLoader loader = Engine.Current.DataReader.GetDataLoader(dataHeader);
            // The link record supplies the infiltration settings, the upstream and downstream
            // nodes, the reach form and the base flow. ICPR is always reset to 0.
            var reachLink = ((IDataInput)loader).ReadData() as INetworkReachRouteLink;

            //infiltration data is stored in PPKbase and is a default value for each pond/storage
            HYGdata.InfiltType = (int)reachLink.InfiltrationType;
            HYGdata.ICPR = 0;
            HYGdata.InfiltVolTime = reachLink.ConstantInfiltration;
            HYGdata.InfiltDepthTime = reachLink.AverageInfiltration;
            HYGdata.InfiltK = reachLink.InfiltrationRate;
            HYGdata.InfiltKexp = reachLink.KExponent;
            HYGdata.FormLinkUSnode = reachLink.UpstreamNode;
            HYGdata.FormLinkDSnode = reachLink.DownstreamNode;

            HYGdata.FormReachData = reachLink.Reach;
            HYGdata.ReachBaseFlow = reachLink.BaseFlow;   
        }

        private void CheckForValidInfiltration(ref int InfiltType, int ReachRouteType)
        {
            // FL - Muskingum, Pond, Pipe (obsolete)
            if (ReachRouteType == 1 || ReachRouteType == 2)
            {
                // Only reach route types 1 and 2 are restricted; for them any infiltration type
                // above 1 becomes 0.
                if (InfiltType > 1)
                {
                    InfiltType = 0;
                }
            }
        }

        private void ReachRoute_AddBaseFlow(int i, double Qinflow, ref double Qoutflow, ref double VolBaseFlow, CalcDataType HYGdata)
        {
            // Every point's flow is raised by the base flow. Base-flow volume accrues one step per
            // point from the second point onward, so n points add (n-1)·base flow·step.
            Qoutflow = Qinflow + HYGdata.ReachBaseFlow;

            //add baseflow to infiltration as needed
            if (i > 1) VolBaseFlow = VolBaseFlow + HYGdata.ReachBaseFlow * HYGdata.tHYGstep;
        }

        //original name Pond_Infiltration
        private void ReachRoute_Infiltration(int i, ref double Qoutflow2, ref double Infilt1, ref double Infilt2, ref double VolInfilt, CalcDataType HYGdata)
        {
            double Qwork;
            double Reduction;
            // Type 0 clears both the previous and the current infiltration. Type 1 subtracts
            // InfiltVolTime, then keeps the Reduction share; for example, a flow of 10 with
            // InfiltVolTime 2 and a loss of 25 % gives 8 × 0.75 = 6 out and 4 infiltrated. Other
            // types leave both values unchanged.
            switch (HYGdata.InfiltType)
            {
                case 0:
                    {
                        Infilt1 = 0;
                        Infilt2 = 0;
                        break;
                    }
                case 1:
                    {
                        //infiltration rates are assumed constant rates taken from a volume rating curve
                        //user option -- applied as a % to total infiltration loss
                        Reduction = 1 - (HYGdata.InfiltLossReach / 100);
                        Qwork = Qoutflow2;
                        Qoutflow2 = Qwork - HYGdata.InfiltVolTime;
                        Qoutflow2 = Qoutflow2 * Reduction;
                        Infilt2 = Qwork - Qoutflow2;
                        // When the reduced flow would be negative, the whole flow infiltrates and
                        // the outflow is 0.
                        if (Qoutflow2 < 0) { Infilt2 = Qwork; Qoutflow2 = 0; }
                        break;
                    }
            }
            // The step volume uses 1.5 times the current rate minus 0.5 times the previous rate,
            // and is counted from the second point on.
            if (i > 1) VolInfilt = VolInfilt + HYGdata.tHYGstep * (Infilt2 + 0.5 * (Infilt2 - Infilt1));
        }

        //this procedure combines the instream rating tables together to arrive at stage storage tables for ponds and reservoirs
        private void MergeChannelTables(int nChn, int nElev, ref int nVols, ref double[] mElev, ref int[] nElevChn, double ReachLength,
           double[,] xSecE, double[,] xSecQ, double[,] xSecA, double[,] xSecT, ref double[] TableELV, ref double[] TableVOL,
           ref double[] TableArea, ref LevelPoolType[] pondStor, double[] MinElev, IDataHeader[] ChnForm, 
           int OverflowType, ref int MuskIncr, int MuskIncrDefault, ref int IncrError, double Qavg, double Tstep, ref double TravelTime)
        {
            // Builds one level-pool row per shared elevation by summing the storage and discharge
            // of each channel whose elevation band contains it; only channel 1 contributes surface
            // area. It then sizes subreaches from the flow depth at Qavg and sets TravelTime and
            // IncrError.
            double ReachDepth, time2cross, MuskIncrDr, DeltaT, DT;
            double xSecA1 = 0, xSecT1 = 0, xSecA2 = 0, xSecT2 = 0, xSecQ2 = 0, xSurA, xVol = 0, xElevHalf;
            double xQFlow = 0, xTopWidth = 0, xHydraulicArea = 0;
            double xNextSec;
            double vln;
            int j, i, nCutoff;

            //Sum the sections together at each common elevation. Start From The Top, and work Down
            //Any non-repeating section is done separately.  The first section controls

            pondStor = new LevelPoolType[nElev + 1];
            TableELV = new double[nElev + 1];
            TableVOL = new double[nElev + 1];
            TableArea = new double[nElev + 1];

            // The volume table has exactly as many rows as there are elevations.
            nVols = nElev;
            nCutoff = nElev;  
            int iCutoff = 0;

            for (i = 1; i <= nElev; i++)
            {
                TableELV[i] = mElev[i];
                pondStor[i].Elevation = mElev[i];
                pondStor[i].Discharge = 0;
                pondStor[i].Storage = 0;
                pondStor[i].Area = 0;
                pondStor[i].Infiltrate = 0;
                pondStor[i].QTotal = 0;
                pondStor[i].St = 0;
                pondStor[i].St2O = 0;
                TableVOL[i] = 0;
                TableArea[i] = 0;

                for (j = 1; j <= nChn; j++)
                {
                    // Channel j covers elevations above MinElev[j] and up to MinElev[j+1], so each
                    // elevation falls in at most one channel's band.
                    if (pondStor[i].Elevation > MinElev[j] && pondStor[i].Elevation <= MinElev[j + 1])
                    {
                        //mixture of Q and A together with channel areas
                        //first locate bounding curve information
                        GetXsectionQandTWandArea(j, nElevChn, pondStor[i].Elevation, xSecE, xSecQ, xSecT, xSecA, ref xQFlow, ref xTopWidth, ref xHydraulicArea);
                        // GetXsectionQandTWandArea clears IsDataOK when the elevation has no
                        // matching table row; the merge then stops with the tables only partly
                        // filled.
                        if (!Engine.Current.IsDataOK) return;

                        xSurA = CalcSurfaceAreaAndVol(j, ReachLength, xTopWidth, xHydraulicArea, ref xVol, ChnForm, pondStor[i].Elevation, pondStor[1].Elevation);
                        if (j == 1) pondStor[i].Area = pondStor[i].Area + xSurA;
                        pondStor[i].Storage = pondStor[i].Storage + xVol;
                        pondStor[i].Discharge = pondStor[i].Discharge + xQFlow;
                    }
                    else if (j == 1 && pondStor[i].Elevation > MinElev[j + 1])
                    {
                        // iCutoff is the first elevation above the main channel's top.
                        if (iCutoff == 0) iCutoff = i; // indicates end of recorded routing table for reservoirs
                        switch (OverflowType)
                        {
                            // Type 1 assigns the main channel's values at row nElevChn[1]. The j =
                            // 2 pass that follows then adds the overflow channel's storage and
                            // discharge on top.
                            case 1:
                            {
                                // use second channel section for overflow
                                pondStor[i].Area = pondStor[nElevChn[1]].Area;
                                pondStor[i].Storage = pondStor[nElevChn[1]].Storage;
                                pondStor[i].Discharge = pondStor[nElevChn[1]].Discharge;
                                break;
                            }
                            case 2:
                            {
                                // control overflow headwater discharge directly
                                pondStor[i].Area = 0;
                                pondStor[i].Storage = 0;
                                pondStor[i].Discharge = 0;
                                break;
                            }
                            case 3:
                            {
                                // Type 3 extrapolates from the rows up to nElev-1, which excludes
                                // the single appended row.
                                nCutoff = nElev - 1;
                                ExtrapolateOverflow(i, nCutoff, pondStor, ChnForm);
                                break;
                            }
                        }
                    }
                }
                // The plain tables mirror the pool rows so that later per-subreach division can
                // keep them in step.
                TableVOL[i] = pondStor[i].Storage;
                TableArea[i] = pondStor[i].Area;
            }

            //now figure out where flow will be for muskingum, assume overbank flow at base flow
            //no overbank          
            if (iCutoff == 0) iCutoff = nElev; // all dimensions over whole range

            // If Qavg reaches the discharge just below the cutoff, that row's elevation is used.
            // Otherwise the bracketing rows are found and their elevation and flow area are
            // interpolated linearly.
            if (Qavg >= pondStor[iCutoff-1].Discharge)
            {
                ReachDepth = pondStor[iCutoff-1].Elevation;
                GetXsectionQandTWandArea( 1, nElevChn, ReachDepth, xSecE, xSecQ, xSecT, xSecA, ref xQFlow, ref xTopWidth, ref xHydraulicArea);
            }
            else
            {
                //go through hydraulic properties to get elevations
                for (int iiCutoff = 1; iiCutoff <= iCutoff-2; iiCutoff++)
                {
                    if (Qavg >= pondStor[iiCutoff].Discharge && Qavg <= pondStor[iiCutoff + 1].Discharge)
                    {
                        xElevHalf = pondStor[iiCutoff].Elevation;
                        xNextSec = pondStor[iiCutoff+1].Elevation;
                        // Example: rows at elevation 100 with a discharge of 5 and at 101 with 15,
                        // and Qavg = 10, give ReachDepth = 100.5. The area is then taken halfway
                        // between the two rows' areas.
                        ReachDepth = pondStor[iiCutoff].Elevation + (Qavg - pondStor[iiCutoff].Discharge) / (pondStor[iiCutoff + 1].Discharge - pondStor[iiCutoff].Discharge) * (pondStor[iiCutoff + 1].Elevation - pondStor[iiCutoff].Elevation);

                        //interpolate hydraulic values
                        GetXsectionQandTWandArea( 1, nElevChn, xElevHalf, xSecE, xSecQ, xSecT, xSecA, ref xQFlow, ref xSecT1, ref xSecA1);
                        GetXsectionQandTWandArea( 1, nElevChn, xNextSec, xSecE, xSecQ, xSecT, xSecA, ref xSecQ2, ref xSecT2, ref xSecA2);

                        //calculate flow area at Qavg
                        xHydraulicArea = xSecA1 + (ReachDepth - pondStor[iiCutoff].Elevation)/(pondStor[iiCutoff+1].Elevation - pondStor[iiCutoff].Elevation)*(xSecA2 - xSecA1);
                        xQFlow = Qavg;
                        break;
                    }
                }
            }

            TravelTime = 0;
            // DT is the mean velocity, discharge divided by flow area, and is 0 when the area is
            // not positive.
            if (xHydraulicArea <= 0) DT = 0;
            else DT = xQFlow/xHydraulicArea;

            time2cross = Tstep;

            // Mode 0 always routes one subreach.
            if (MuskIncrDefault == 0) MuskIncr = 1;

            // Auto mode sets the subreach count to reach length ÷ velocity ÷ step, capped at 300,
            // rounded half away from zero, with a minimum of 1. Example: a length of 1000, a
            // velocity of 2 and a step of 100 give 5 subreaches.
            if (MuskIncrDefault == 2) // auto K
            {
                if (time2cross <= 0 || DT <= 0) MuskIncrDr = 1;
                else
                {
                    DeltaT = ReachLength / DT / time2cross;
                    if (DeltaT > 300) DeltaT = 300; // limit # of subreaches
                    MuskIncrDr = DeltaT;
                }
                MuskIncr = (int) Math.Round(MuskIncrDr, MidpointRounding.AwayFromZero);
                if (MuskIncr <= 0) MuskIncr = 1;
            }
            
            
            //Calculate the travel time of the reach under average flow conditions
            IncrError = 0;
            // TravelTime is the time to cross one subreach at the mean velocity; in the example
            // 1000/5/2 = 100.
            if (DT > 0 && MuskIncr > 0)
            {
                TravelTime = ReachLength / MuskIncr / DT;
            }
            // When one subreach takes less than a step: IncrError is -1 if even the whole reach
            // takes less than a step, and -2 if one subreach takes less than half a step. The
            // example's 100 against a step of 100 sets neither.
            if (TravelTime < time2cross)
            {
                vln = TravelTime * MuskIncr;
                if (vln < time2cross)
                {
                    IncrError = -1;  //not enough time to travel to complete reach in one HYG step.
                    return;
                }
                if (TravelTime < time2cross * 0.5)
                {
                    IncrError = -2;  //multiple HYG steps needed to get through one reach; but reconfigure for multi-subreach.
                                     //now tell the output routine that the reach iterations is set internally
                }
            }
        }

        private void GetXsectionQandTWandArea(int Chn, int[] nElevChn, double Elev, double[,] xSecE, double[,] xSecQ,
             double[,] xSecT, double[,] xSecA, ref double xQFlow, ref double xTopWidth, ref double xSecArea)
        {
            int IlocChn = 0;            
            // The elevation must match a stored row within 0.001; no interpolation is done. Only
            // the first nElevChn[Chn] rows are searched.
            for (int i = 1; i <= nElevChn[Chn]; i++)
            {
                if (Math.Abs(xSecE[Chn, i] - Elev) < .001) { IlocChn = i; break; }                
            }
             
            // With no match the outputs keep their previous values and IsDataOK is cleared;
            // callers check the flag.
            if (IlocChn == 0)
            {
                 //elevation isn't in the table.  Error
                Engine.Current.IsDataOK = false;
                return;
            }

            xTopWidth = xSecT[Chn, IlocChn];
            xSecArea = xSecA[Chn, IlocChn];
            xQFlow = xSecQ[Chn, IlocChn];
        }

        private void GetBaseFlowElevation(ref double PondStartWSelev, double ReachBaseFlow, int nElev, LevelPoolType[] LevelPool, IDataHeader IDname)
        {            
            double delElev, xlocal, denum;

            // Finds the first pair of rows whose discharge plus infiltration brackets the base
            // flow and interpolates linearly. Example: 2 at elevation 100 and 6 at 101 with a base
            // flow of 3 give 100.25. If no pair brackets it, PondStartWSelev is left unchanged.
            for (int i = 1; i <= nElev - 1; i++)
            {
                double qlo = LevelPool[i].Discharge + LevelPool[i].Infiltrate;
                double qhi = LevelPool[i + 1].Discharge + LevelPool[i + 1].Infiltrate;
                if (ReachBaseFlow >= qlo && ReachBaseFlow <= qhi)
                {
                    xlocal = ReachBaseFlow - qlo;
                    denum = qhi - qlo;
                    delElev = LevelPool[i + 1].Elevation - LevelPool[i].Elevation;
                    PondStartWSelev = LevelPool[i].Elevation + (xlocal / denum) * delElev;
                    return;
                }
            }
        }

        private void ExtrapolateOverflow(int E, int nCutoff, LevelPoolType[] LevelPool, IDataHeader[] ChnForm)
        {
            double InvElev, upElev, extrap, delElev, denum, numerator, p1, p2;
            int l;
            
            l = 0;            
            // Searches downward from nCutoff for the highest row whose discharge rises above the
            // row beneath it. If none exists, the table cannot be extended and the reach gets a
            // fatal error.
            for (int i = nCutoff; i >= 2; i--)
            {
                if (LevelPool[i].Discharge > LevelPool[i - 1].Discharge)
                {
                    l = i;
                    break;
                }
            }

            if (l == 0)
            {
                //reach is not diverging, error
                Engine.Current.IsDataOK = false;
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.ReachOverflowDischarge, new object[] {ChnForm[1]});
                return;
            }

            // Discharge and storage are extended along that pair's slope, and area is copied from
            // row nCutoff. Example: rows at elevations 10 and 11 with discharges 20 and 30 and
            // storages 100 and 150, extended to elevation 12, give a discharge of 40 and a storage
            // of 200.
            InvElev = LevelPool[l - 1].Elevation;
            upElev = LevelPool[l].Elevation;
            delElev = upElev - InvElev;
            extrap = LevelPool[E].Elevation - upElev;

            p2 = LevelPool[l - 1].Discharge;
            p1 = LevelPool[l].Discharge;
            denum = p1 - p2;

            p2 = LevelPool[l - 1].Storage;
            p1 = LevelPool[l].Storage;
            numerator = p1 - p2;
                
            // A zero or negative elevation gap is replaced by 0.000001 so that the slopes stay
            // finite.
            if (delElev <= 0) delElev = 0.000001;
            LevelPool[E].Discharge = LevelPool[l].Discharge + extrap * (denum / delElev);
            LevelPool[E].Area = LevelPool[nCutoff].Area;
            LevelPool[E].Storage = p1 + extrap * (numerator / delElev);           
        }
        
        //converts pipe into a rectangular channel
        //used if no simple storage is present in a channel (no openings dimension)
        //user spreadsheet calcs
        private double CalcSurfaceAreaAndVol(int Chn, double ReachLength, double TopWidth, double xArea, ref double xVol, IDataHeader[] ChnForm,
            double Elev, double ElevInvert)
        {
            // Volume is always flow area times reach length. For Channel types the surface area is
            // that volume divided by the depth above the lowest pool elevation, and 0 at or below
            // it. Other types use top width times length.
            xVol = xArea * ReachLength;
            double xDepth;

            var Chntype = ChnForm[Chn].FormType;
            if (Chntype == (DataType)RtRouteChannelTypes.RtChnChannel)
            {
                xDepth = Elev - ElevInvert;
                if (xDepth <= 0) return 0;

                return xVol/xDepth;                
            }
            return TopWidth * ReachLength;
        }

        //divide the storage, area and infiltration among the subreaches
        private void AdjustForSubreaches(ref int MuskIncr, int MuskIncrDefault, int nElev,
                LevelPoolType[] LevelPool, double[] TableVol, double[] TableArea, ref double Infilt)
        {
            // Mode 0 or a count below 1 forces a single subreach and leaves the tables undivided.
            if (MuskIncr < 1 || MuskIncrDefault == 0)
            {
                MuskIncr = 1;
                return;
            }

            // Storage, area and the constant infiltration rate are each divided by the subreach
            // count, and the tables are rewritten to match. For example, storage 500 across 5
            // subreaches becomes 100.
            for (int i = 1; i <= nElev; i++)
            {
                var tmpIncr = (double) MuskIncr;
                LevelPool[i].Storage = LevelPool[i].Storage / tmpIncr;
                LevelPool[i].Area = LevelPool[i].Area / tmpIncr;
                TableVol[i] = LevelPool[i].Storage;
                TableArea[i] = LevelPool[i].Area;
            }
            Infilt = Infilt / MuskIncr;
        }
        #endregion
    }
}
