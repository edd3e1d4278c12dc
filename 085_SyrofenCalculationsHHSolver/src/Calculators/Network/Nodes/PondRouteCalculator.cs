using System;
using Syrofen.Calculations.HHSolver.Calculators.Library.Network;
using Syrofen.Calculations.HHSolver.Calculators.Network;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Network.Interconnected;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Network;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Network.Nodes {
    public class PondRouteCalculator : RouteCalculatorBase {

        /// <summary>
        /// Initializes a new instance of the <see cref="PondRouteCalculator"/> class.
        /// </summary>
        public PondRouteCalculator() {
        }

        #region IHHCalculator Members

        /// <summary>
        /// Calculates the specified UID.
        /// </summary>
        /// <param name="uid">The UID.</param>
        /// <param name="dataHeader">The data header.</param>
        /// <param name="element">The element.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public override IHHOutputElement Calculate(object uid, IDataHeader dataHeader, IHHElement element, params object[] args) {

            // The arguments are read by position, so the caller must pass them in exactly this
            // order and with these types, or the casts throw.
            INetwork network = (INetwork)args[0];
            int nLinks = (int)args[1];
            LinkPointerType[] LinkPointer = (LinkPointerType[])args[2];
            int nNodes = (int)args[3];
            NodePointerType[] NodePointer = (NodePointerType[])args[4];
            int linksDim = (int)args[5];
            ClusterType[,] Cluster = (ClusterType[,])args[6];
            int Hyddat = (int)args[7];
            int DNpointerNum = (int)args[8];

            // local settable parameters
            double printInterval = (double)args[9];
            double UserVol1 = (double)args[10];
            int PrintFlag = (int)args[11];

            int NoPond = 0, VolTblNum = 0;
            int nPondLinks = 0;
            int Nele = 0;
            LevelPoolType[] LevelPool = null;

            IDataHeader header = dataHeader;

            int Tcpointer = 1;
            // Arrays here are sized one past their dimension because the network code indexes from
            // 1, and element 0 is left unused. These are minimal starting sizes that the library
            // calls below can replace through ref.
            int[] Slist = new int[Tcpointer + 1];
            int[] pondLinkPointers = new int[Tcpointer + 1];

            //Check for one outlet t.w. Must be from one of the following Calctbl types: QWTW, EQTW
            int pondIsOTL = 0;
            // This fills pondIsOTL, nPondLinks, Slist, pondLinkPointers and VolTblNum for the
            // downstream node. Everything after it relies on those values, including the -1
            // sentinels tested below.
            NetworkLibrary.FindOTLCalcTableNums(DNpointerNum, ref pondIsOTL, ref nPondLinks, ref Slist,
            linksDim, Cluster, nLinks, LinkPointer, nNodes, NodePointer, ref pondLinkPointers,
            ref VolTblNum);

            // Errors raised while finding the tables are checked here, before any of them are
            // used.
            Engine.Current.DataReader.Messages.CheckForFatalErrors();

            // The tailwater check runs only when both a volume table and an outlet were found. It
            // also switches the header to the downstream node's ID, so later messages and
            // printouts refer to that node rather than to the incoming header.
            if (VolTblNum != -1 && pondIsOTL != -1) {
                // This can set Engine.Current.DataOK to -1, and it also runs the fatal-error check
                // again.
                CheckForValidOutletTW(nPondLinks, Slist, pondLinkPointers, LinkPointer);
                Engine.Current.DataReader.Messages.CheckForFatalErrors();
                header = NetworkLibrary.NumCodeToID(NodePointer[DNpointerNum].NodeNum);
            }

            int OTLDim = 1;
            double[,] OutTable = new double[OTLDim + 1, OTLDim + 1];
            LevelPool = new LevelPoolType[OTLDim + 1];

            // Outlet curves are summed only when pondIsOTL is 0 and a volume table exists.
            // Otherwise Nele stays 0 and LevelPool and OutTable keep the placeholder arrays
            // created above.
            if (pondIsOTL == 0 && VolTblNum != -1) {
                NetworkLibrary.SumOutletCurves(nPondLinks, Slist, ref Nele, ref LevelPool, ref OutTable, header, 0);
                Engine.Current.DataReader.Messages.CheckForFatalErrors();
                // A combined outlet table is printed only when more than one link leaves the pond.
                // With a single link, the summed curve is just that link's own curve.
                if (nPondLinks > 1) {
                    int TDim = 2;
                    string[] LinkLabel = new string[TDim + 1];

                    NetworkLibrary.GetLnkLabel(ref LinkLabel, nPondLinks, Slist, pondLinkPointers, LinkPointer);

                    PrintNet.PrintOutletSum(ref Nele, ref LevelPool, ref nPondLinks, ref Slist, ref OutTable, ref LinkLabel, ref pondLinkPointers, header);
                }
            }

            // The suffix is cleared before routing, so the output produced by CalculateImpl is
            // labelled without one.
            header.Suffix = SuffixType.Empty;
            int HYFpn = Hyddat;
            int HDim = 2;
            double[] HYFpoints = new double[HDim + 1];
            double[] FlowDwn = new double[HDim + 1];
            double[] QbaseIn = new double[HDim + 1];
            double[] QbaseOut = new double[HDim + 1];
            double[] Qbaseball = new double[HDim + 1];
            double[] Qbasesqrt = new double[HDim + 1];

            // The routed hydrograph pointer is stored on the downstream node. The updated
            // NodePointer array is then pushed back to the engine, so later nodes can see it.
            NodePointer[DNpointerNum].HYGpointerNumDS = CalculateImpl(NoPond, HYFpn, header, ref Nele, ref LevelPool, ref HYFpoints,
            ref QbaseOut, ref FlowDwn, ref QbaseIn, nPondLinks, Slist, ref printInterval, ref UserVol1, ref PrintFlag, ref pondIsOTL, ref VolTblNum,
            ref Qbaseball, ref Qbasesqrt);

            Engine.Current.Network.NodePointer = NodePointer;
            Engine.Current.DataReader.Messages.CheckForFatalErrors();

            // Flow is passed on to downstream diversions only in the same case where the outlet
            // curves were summed, because this call uses Nele, LevelPool and OutTable.
            if (pondIsOTL == 0) {
                NetworkLibrary.NetworkDivertNodeHYG(ref network, ref printInterval, ref UserVol1, ref PrintFlag, ref HYFpoints, ref FlowDwn,
                ref Nele, ref LevelPool, ref OutTable, ref nPondLinks, ref Slist, ref pondLinkPointers, ref LinkPointer, VolTblNum);
            }

            // Engine.Current.AddLoadedForm is called from LoadData. For this form type, the loaded
            // form is removed again here once routing is finished.
            if (Engine.Current.CurrentHeader.FormType == DataType.FRMNODEPOND) {
                Engine.Current.RemoveLoadedForm();
            }

            // Output is recorded through the engine rather than returned, so callers always get
            // null.
            return null;
        }

        #endregion

        /// <summary>
        /// Stores the routing summary.
        /// </summary>
        /// <param name="LevelPool">The level pool.</param>
        /// <param name="Qout">The Qout.</param>
        /// <param name="nPondLinks">The n pond links.</param>
        /// <param name="PondLinks">The pond links.</param>
        /// <param name="Retention">The retention.</param>
        /// <param name="NoPond">The no pond.</param>
        /// <param name="MuskError">The musk error.</param>
        /// <param name="UpperIncr">The upper incr.</param>
        /// <param name="LowerIncr">The lower incr.</param>
        /// <param name="IncrError">The incr error.</param>
        /// <param name="OverFlowed">The over flowed.</param>
        /// <param name="PeakOutFlag">The peak out flag.</param>
        /// <param name="nHYGpts">The n hyg pts.</param>
        /// <param name="HasAreas">The has areas.</param>
        /// <param name="VolInfilt">The vol infilt.</param>
        /// <param name="VolBaseFlow">The vol base flow.</param>
        /// <param name="PeakInfTime">The peak inf time.</param>
        /// <param name="PeakInf">The peak inf.</param>
        /// <param name="LastVol">The last vol.</param>
        /// <param name="ExVol">The ex vol.</param>
        /// <param name="MaxStorage">The max storage.</param>
        /// <param name="PeakElev">The peak elev.</param>
        /// <param name="PeakOut">The peak out.</param>
        /// <param name="InflowVh">The inflow vh.</param>
        /// <param name="InflowTp">The inflow tp.</param>
        /// <param name="InflowQp">The inflow qp.</param>
        /// <param name="tEnd">The t end.</param>
        /// <param name="tStart">The t start.</param>
        /// <param name="Qavg">The out avg.</param>
        /// <param name="TravelTime">The travel time.</param>
        /// <param name="RouteType">Type of the route.</param>
        /// <param name="HYGdata">The HYG data.</param>
        /// <param name="DetTime">The det time.</param>
        /// <param name="Qin">The Qin.</param>
        /// <param name="Infilt">The Infilt.</param>
        /// <param name="Tstep">The tstep.</param>
        protected override void StoreRoutingSummary(LevelPoolType[] LevelPool, double[] Qout, int nPondLinks, int[] PondLinks,
        int Retention, int NoPond, int MuskError, int UpperIncr, int LowerIncr, int IncrError, int OverFlowed, int PeakOutFlag, int nHYGpts,
        int HasAreas, double VolInfilt, double VolBaseFlow, double PeakInfTime, double PeakInf, double LastVol, double ExVol, double MaxStorage,
        double PeakElev, double PeakOut, double InflowVh, double InflowTp, double InflowQp, double tEnd, double tStart, double Qavg, double TravelTime,
        DataType RouteType, CalcDataType HYGdata, DetentionTimeType DetTime, double[] Qin, double[] Infilt, double Tstep) {
            var detTimeCalculator = new DetentionTimeCalculator();

            // Detention time is not computed for PondType 2. PrepRoutePond sets that type whenever
            // the pond has no volume table (PondNoVolumes is 1).
            if (HYGdata.PondType != 2) {
                detTimeCalculator.ComputeDetentionTime(ref HYGdata.PondDetentionTime, ref HYGdata.InfiltType, ref DetTime, ref InflowTp,
                ref nHYGpts, ref tStart, ref Tstep, ref Qin, ref HYGdata.TpH, ref HYGdata.nHYGpts, ref HYGdata.tHYGstart, ref HYGdata.tHYGstep,
                ref Qout, ref PeakInfTime, ref HYGdata.nHYGpts, ref HYGdata.tHYGstart, ref HYGdata.tHYGstep, ref Infilt);
            }

            // When no pond data exists (NoPond is -1), nothing is printed. Only the detention-time
            // step above may have run.
            if (NoPond != -1) {
                // Because arrays are 1-based, Qin[1] and Qin[nHYGpts] are the first and last
                // inflow values. Qout is indexed by HYGdata.nHYGpts, which may be a different
                // length from nHYGpts.
                PrintLevelPoolRouteSummary(HYGdata, InflowQp, InflowTp, InflowVh, PeakOut, PeakElev, MaxStorage, PeakOutFlag, Qin[1],
                Qin[nHYGpts], OverFlowed, DetTime, ExVol, LastVol, LevelPool[1].QTotal, Qout[HYGdata.nHYGpts], HasAreas, PeakInf, PeakInfTime,
                nPondLinks, PondLinks, IncrError, TravelTime, Qavg, Retention, detTimeCalculator);
            }
        }

        /// <summary>
        /// Retrieves the pond route data.
        /// </summary>
        /// <param name="NodeLink">The node link.</param>
        /// <param name="HYGdata">The HYGdata.</param>
        /// <returns>Type of the route element or data element.</returns>
        protected override DataType RetrieveRouteData(IDataHeader NodeLink, CalcDataType HYGdata) {
            // This fills HYGdata with the pond node's data, and the result is always reported as a
            // pond route (ROUTEPOND, the kind the route base marks the routed outflow and reports it by).
            NetworkLibrary.RetrievePondNodeData(NodeLink, HYGdata);
            return DataType.ROUTEPOND;
        }

        /// <summary>
        /// Route hydrograph.
        /// </summary>
        /// <param name="nElev">The number of elevation points.</param>
        /// <param name="LevelPool">The level pool.</param>
        /// <param name="Qout">The qout.</param>
        /// <param name="Infilt">The infiltration.</param>
        /// <param name="QElv">The qelev.</param>
        /// <param name="Qvol">The qvol.</param>
        /// <param name="nPondLinks">The number of pond links.</param>
        /// <param name="PondLinks">The pond links.</param>
        /// <param name="t2Start">The t2 start.</param>
        /// <param name="t2Step">The t2 step.</param>
        /// <param name="t2Pts">The t2 points.</param>
        /// <param name="Retention">Type of the retention.</param>
        /// <param name="St20OutNeg">The St20out neg.</param>
        /// <param name="St20OutPos">The St20out pos.</param>
        /// <param name="IncrError">The incr error.</param>
        /// <param name="OverFlowed">The over flowed.</param>
        /// <param name="PeakOutFlag">The peak out flag.</param>
        /// <param name="nVols">The volume table.</param>
        /// <param name="HasAreas">The has area.</param>
        /// <param name="PeakInfTime">The peak inf time.</param>
        /// <param name="PeakInf">The peak inf.</param>
        /// <param name="DeadVol">The dead vol.</param>
        /// <param name="LastVol">The last vol.</param>
        /// <param name="ExVol">The ex vol.</param>
        /// <param name="MaxStorage">The max storage.</param>
        /// <param name="PeakElev">The peak elev.</param>
        /// <param name="PeakOut">The peak out.</param>
        /// <param name="Qavg">The qavg.</param>
        /// <param name="TravelTime">The travel time.</param>
        /// <param name="TableElv">The table elev.</param>
        /// <param name="TableVol">The table vol.</param>
        /// <param name="TableArea">The table area.</param>
        /// <param name="TableVoids">The table voids.</param>
        /// <param name="HYGdata">The HYG data.</param>
        /// <param name="DetTime">The det time.</param>
        /// <param name="Qin">The qin.</param>
        /// <param name="InflowVh">The inflow vh.</param>
        /// <param name="InflowTp">The inflow tp.</param>
        /// <param name="InflowQp">The inflow qp.</param>
        /// <param name="tEnd">The t end.</param>
        /// <param name="Tstep">The tstep.</param>
        /// <param name="tStart">The t start.</param>
        /// <param name="nHYGpts">The n hyg pts.</param>
        /// <param name="NoPond">The no pond.</param>
        protected override void RouteHydrograph(ref int nElev, ref LevelPoolType[] LevelPool, ref double[] Qout, ref double[] Infilt,
        ref double[] QElv, ref double[] Qvol, int nPondLinks, int[] PondLinks, ref double t2Start, ref double t2Step, ref int t2Pts,
        ref int Retention, ref double[] St20OutNeg, ref double[] St20OutPos, ref int IncrError, ref int OverFlowed, ref int PeakOutFlag,
        ref int nVols, ref int HasAreas, ref double PeakInfTime, ref double PeakInf, ref double DeadVol, ref double LastVol, ref double ExVol,
        ref double MaxStorage, ref double PeakElev, ref double PeakOut, ref double Qavg, ref double TravelTime, ref double[] TableElv, ref double[] TableVol,
        ref double[] TableArea, ref double[] TableVoids, CalcDataType HYGdata, ref DetentionTimeType DetTime, double[] Qin,
        double InflowVh, double InflowTp, double InflowQp, double tEnd, double Tstep, double tStart, int nHYGpts, int NoPond) {
            // All storage, outflow, infiltration and peak results come back through the ref
            // arguments of this one call.
            var levelPoolRouteCalc = new Syrofen.Calculations.HHSolver.Calculators.Network.LevelPool.LevelPoolRouteCalculator();

            levelPoolRouteCalc.Calculate(Qin, ref Qout, ref Infilt, ref QElv, ref Qvol, ref nElev, ref LevelPool, nPondLinks, PondLinks, HYGdata,
            ref HasAreas, ref nVols, ref TableElv, ref TableVol, ref TableArea, ref TableVoids, ref PeakOut, ref PeakElev, ref MaxStorage,
            ref ExVol, ref PeakOutFlag, ref OverFlowed, ref DetTime, ref LastVol, ref DeadVol, ref PeakInf, ref PeakInfTime, ref IncrError,
            ref TravelTime, ref Qavg, NoPond, ref St20OutNeg, ref St20OutPos, ref Retention);

            // The output time base is read from HYGdata after routing, so the caller receives
            // whatever start, step and point count HYGdata holds at that point.
            t2Start = HYGdata.tHYGstart;
            t2Step = HYGdata.tHYGstep;
            t2Pts = HYGdata.nHYGpts;
        }

        /// <summary>
        /// Loads the data.
        /// </summary>
        /// <param name="NodeLink">The node link.</param>
        /// <param name="nElev">The number of elevation points.</param>
        /// <param name="LevelPool">The level pool.</param>
        /// <param name="nPondLinks">The number of pond links.</param>
        /// <param name="PondLinks">The pond links.</param>
        /// <param name="Retention">The retention.</param>
        /// <param name="NoPond">The no pond.</param>
        /// <param name="VolTblNum">The volume table number.</param>
        /// <param name="nVols">The number of volume.</param>
        /// <param name="HasAreas">The has areas.</param>
        /// <param name="Qavg">The qavg.</param>
        /// <param name="TravelTime">The travel time.</param>
        /// <param name="TableElv">The table elev.</param>
        /// <param name="TableVol">The table vols.</param>
        /// <param name="TableArea">The table area.</param>
        /// <param name="TableVoids">The table voids.</param>
        /// <param name="HYGdata">The HYG data.</param>
        /// <returns></returns>
        protected override DataType LoadData(IDataHeader NodeLink, ref int nElev, ref LevelPoolType[] LevelPool, int nPondLinks,
        int[] PondLinks, ref int Retention, ref int NoPond, ref int VolTblNum, ref int nVols, ref int HasAreas, ref double Qavg,
        ref double TravelTime, ref double[] TableElv, ref double[] TableVol, ref double[] TableArea, ref double[] TableVoids, CalcDataType HYGdata) {

            // When the network is not being computed, no node data is retrieved and the route type
            // stays IND.
            var RouteType = DataType.IND;

            if (Engine.Current.ComputeNetwork) {
                // The form is registered before its data is read. Calculate removes it again for
                // FISHMTH forms.
                Engine.Current.AddLoadedForm(NodeLink);
                RouteType = RetrieveRouteData(NodeLink, HYGdata);
                Engine.Current.DataReader.Messages.CheckForFatalErrors();
            }

            PrepRoutePond(NodeLink, ref LevelPool, ref Retention, ref NoPond, HYGdata, ref nElev, ref HasAreas, ref nVols, ref TableElv,
            ref TableVol, ref TableArea, ref TableVoids, nPondLinks, PondLinks, ref VolTblNum, out Qavg, out TravelTime);

            return RouteType;
        }

        /// <summary>
        /// Preps the pond for routing.
        /// </summary>
        /// <param name="NodeLink">The node link.</param>
        /// <param name="LevelPool">The level pool.</param>
        /// <param name="Retention">The retention.</param>
        /// <param name="NoPond">The no pond.</param>
        /// <param name="HYGdata">The HYG data.</param>
        /// <param name="nElev">The number of elevation points.</param>
        /// <param name="HasAreas">The has areas.</param>
        /// <param name="nVols">The number of volume.</param>
        /// <param name="TableElv">The table elev.</param>
        /// <param name="TableVols">The table vols.</param>
        /// <param name="TableArea">The table area.</param>
        /// <param name="TableVoids">The table voids.</param>
        /// <param name="nPondLinks">The number of pond links.</param>
        /// <param name="PondLinks">The pond link pointers.</param>
        /// <param name="VolTblNum">The volume table number.</param>
        /// <param name="Qavg">The Q avg.</param>
        /// <param name="TravelTime">The travel time.</param>
        protected void PrepRoutePond(IDataHeader NodeLink, ref LevelPoolType[] LevelPool, ref int Retention, ref int NoPond,
        CalcDataType HYGdata, ref int nElev, ref int HasAreas, ref int nVols, ref double[] TableElv, ref double[] TableVols,
        ref double[] TableArea, ref double[] TableVoids, int nPondLinks, int[] PondLinks, ref int VolTblNum,
        out double Qavg, out double TravelTime) {
            // These are the defaults when nothing sets them: -1 for travel time and 0 for average
            // flow.
            TravelTime = -1;
            Qavg = 0;

            if (Engine.Current.ComputeNetwork) {
                HYGdata.FormPondNode = NodeLink.Clone();
                HYGdata.PondType = 0;

                // When no pond data exists, the pond is treated as having no volume table and no
                // infiltration. Because Retention is also set to 0, the switch below then selects
                // PondType 2.
                if (NoPond == -1) {
                    HYGdata.PondNoVolumes = 1;
                    HYGdata.InfiltType = 0;
                    Retention = 0;
                    Engine.Current.AddWarningMessage(WarningMessageKeys.NoPondData, NodeLink);
                }

                // Only set the pond type here for S20, M20, and A20 .
                switch (HYGdata.PondNoVolumes) {
                    case 0:
                        switch (Retention) {
                            case -1:
                                HYGdata.PondType = 1;
                                break;
                            case 0:
                                HYGdata.PondType = 0;
                                break;
                            default:
                                break;
                        }
                        break;

                    case 1:
                        switch (Retention) {
                            case -1:
                                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.NoPondVolTable, HYGdata.FormPondNode.Clone());
                                break;
                            case 0:
                                HYGdata.PondType = 2;
                                break;
                            default:
                                break;
                        }
                        break;

                    default:
                        break;
                }
            }
            else {
                // Outside network computation, LevelPool is reset to a two-element array, so that
                // the 1-based element 1 exists.
                LevelPool = new LevelPoolType[2];

                if (Engine.Current.CurrentHeader.FormType == DataType.TC) {
                    HYGdata.PondNoVolumes = 0;
                    HYGdata.PondStartWStype = 1;
                }

                // This keeps Retention consistent with a PondType that was already set, using the
                // same pairing as the switch above.
                if (HYGdata.PondType == 1) {
                    Retention = -1;
                }
            }

            // A missing-volume-table fatal error from the switch stops processing here, before any
            // tables are merged.
            Engine.Current.DataReader.Messages.CheckForFatalErrors();

            if (NoPond != -1) {
                // This applies on both paths: a pond without volumes is always routed as PondType
                // 2.
                if (HYGdata.PondNoVolumes == 1) {
                    HYGdata.PondType = 2;
                }

                // The merge must come before the infiltration step, because the infiltration step
                // uses the nElev and LevelPool that the merge produces.
                NetworkLibrary.MergeFlowAndVolumeTables(ref nElev, ref LevelPool, HYGdata, ref HasAreas, ref nVols, ref TableElv,
                ref TableVols, ref TableArea, ref TableVoids, ref nPondLinks, ref PondLinks, ref VolTblNum, 0);

                var output = Engine.Current.GetOutput(
                                OutputSectionType.Ponds, NodeLink) as IInfiltrationOutput;

                NetworkLibrary.ComputeInfiltration(nElev, LevelPool, HYGdata, 0, output);
            }

            // Base flow is always reset to 0, even when there is no pond data.
            HYGdata.ReachBaseFlow = 0;
        }

        /// <summary>
        /// Checks for valid outlet t w.
        /// </summary>
        /// <param name="nPondLinks">The number of pond links.</param>
        /// <param name="PondLinks">The pond links.</param>
        /// <param name="pondLinkPointers">The pond link pointers.</param>
        /// <param name="LinkPointer">The link pointer.</param>
        private void CheckForValidOutletTW(int nPondLinks, int[] PondLinks, int[] pondLinkPointers, LinkPointerType[] LinkPointer) {

            var CalcTable = Engine.Current.CALCpointer;

            int linkIndex = 0;

            // Links are indexed from 1 to nPondLinks. With zero or negative nPondLinks, nothing is
            // checked.
            if (nPondLinks > 0) {
                for (linkIndex = 1; linkIndex <= nPondLinks; linkIndex++) {
                    // The rule for tailwater type depends on the link's ICPR flag. With ICPR 0,
                    // EQTW is rejected. With ICPR 1, only EQTW is accepted. Any other flag value
                    // is not checked.
                    switch (LinkPointer[pondLinkPointers[linkIndex]].ICPR) {
                        case 0:
                            CheckForValidLevelPoolOutlet(CalcTable[PondLinks[linkIndex]].TWoutfallType, CalcTable[PondLinks[linkIndex]]);
                            break;
                        case 1:
                            if (CalcTable[PondLinks[linkIndex]].TWoutfallType != TWOutfallType.EQTW) {
                                // A failure does not stop the loop. It only sets
                                // Engine.Current.DataOK to -1, and later links are still checked.
                                Engine.Current.DataOK = -1;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        private void CheckForValidLevelPoolOutlet(TWOutfallType TWoutfallType, CalcTableType CalcTable) {
            if (TWoutfallType == TWOutfallType.EQTW) {
                Engine.Current.DataOK = -1;
            }
        }
    }
}
