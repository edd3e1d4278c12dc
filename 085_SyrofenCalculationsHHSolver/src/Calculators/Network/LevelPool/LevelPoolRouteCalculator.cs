namespace Syrofen.Calculations.HHSolver.Calculators.Network.LevelPool
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syrofen.Calculations.HHSolver.Calculators.Library.Network;
    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Calculations.HHSolver.Support;
    using Syrofen.Calculations.HHSolver.Support.Network;
    using Syrofen.Support.Support;

    #endregion

    // Source File: ROUTE.inc

    /// <summary>
    /// Represents the Level Pool Route Calculator.
    /// </summary>  
    public class LevelPoolRouteCalculator
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LevelPoolRouteCalculator"/> class.
        /// </summary>
        public LevelPoolRouteCalculator()
        {
        }

        #endregion

        /// <summary>
        /// Performs the Level Pool Reservoir Routing.
        /// </summary>
        /// <param name="Qin">Inflow.</param>
        /// <param name="Qout">Outflow.</param>
        /// <param name="Infilt">Composite Infiltration.</param>
        /// <param name="QElv">Water Surface Elevation in the Pond.</param>
        /// <param name="Qvol">Water Volume in the Pond.</param>
        /// <param name="nElev">Number of Level-Pool Pand Entries.</param>
        /// <param name="LevelPool">Array of Level-Pool Pond.</param>
        /// <param name="nPondLinks">The number of LevelPoolPond connected links. Used for getting data from those connected links' summaries.</param>
        /// <param name="PondLinks">The pond link number array (length = 'nPondLinks'). Used for getting data from those connected links' summaries.</param>
        /// <param name="HYGdata">Hyetograph Data from ExecuteHydrograph(double) routine.</param>
        /// <param name="HasAreas">TRUE: Using Plan and Section Tables; FALSE: Using Section Table Only.</param>
        /// <param name="nVols">Number of Entries in Volume and Elevation Tables.</param>
        /// <param name="TableElv">Pond Elevation Table.</param>
        /// <param name="TableVol">Pond Volume Table.</param>
        /// <param name="TableArea">Pond Area Table.</param>
        /// <param name="TableVoids">Decremental Void Table.</param>
        /// <param name="PeakOut">Peak Outflow.</param>
        /// <param name="PeakElev">Peak Elevation.</param>
        /// <param name="MaxStorage">Maximum Incremental Storage.</param>
        /// <param name="ExVol">Excess Volume.</param>
        /// <param name="PeakOutFlag">0 When Trapezoidal Calculation of Outflow; -1 When Actual Peak Outflow.</param>
        /// <param name="OverFlowed">Have Pond Elevation Have Surpassed Maximum Pond Elevation?</param>
        /// <param name="DetTime">Detention and Concentration Time: Graphically and Empirically.</param>
        /// <param name="LastVol">Detention Volume.</param>
        /// <param name="DeadVol">Dead Storage Volume.</param>
        /// <param name="PeakInf">Maximum Infiltration.</param>
        /// <param name="PeakInfTime">Time of Maximum Infiltration.</param>
        /// <param name="IncrError">Incremental Pond Error Flag.</param>
        /// <param name="TravelTime">Duration Between Inflow and Outflow.</param>
        /// <param name="Qavg">Average Flow Through This Link (Used If MuskIncr > 1).</param>
        /// <param name="NoPond">Flags Pond To Bypass Routing.</param>
        /// <param name="St20OutNeg">TableColumn pointer for -St/2+O</param>
        /// <param name="St20OutPos">TableColumn pointer for St/2+O</param>
        /// <param name="Retention">Number of Columns Available for Storing Retention Basin Data.</param>
        /// <remarks>
        /// HasAreas input is either -1 or 0.
        /// IncrError input is either 0 or 1.
        /// Retention input is numbered 1 to 10.
        /// PeakOutFlag output is either -1 or 0.
        /// OverFlowed output is either -1 or 0.
        /// Retention output is numbered 1 to 10.
        /// </remarks>
        public void Calculate (double[] Qin, ref double[] Qout, ref double[] Infilt, ref double[] QElv, ref double[] Qvol, 
            ref int nElev, ref LevelPoolType[] LevelPool, int nPondLinks, int[] PondLinks, CalcDataType HYGdata, ref int HasAreas, ref int nVols, 
            ref double[] TableElv, ref double[] TableVol, ref double[] TableArea, ref double[] TableVoids, ref double PeakOut, ref double PeakElev, 
            ref double MaxStorage, ref double ExVol, ref int PeakOutFlag, ref int OverFlowed, ref DetentionTimeType DetTime, ref double LastVol, ref double DeadVol, 
            ref double PeakInf, ref double PeakInfTime, ref int IncrError, ref double TravelTime, ref double Qavg, int NoPond, 
            ref double[] St20OutNeg, ref double[] St20OutPos, ref int Retention )
        {
            double PeakStore = 0;
            double TotStore = 0;
            double ICPRtime2 = 0;
            double P1 = 0;
            double P2 = 0;
            double P3 = 0;
            double P4 = 0;
            double P5 = 0;
            double P6 = 0;
            double P7 = 0;
            double P8 = 0;
            double P9 = 0;
            double EquivIn = 0;
            double St20NegInit = 0;
            double tElv = 0;
            double ElvMax = 0;
            double St2O = 0;
            string stStatus = string.Empty;
            string tStatus = string.Empty;

            int j = 0;
            int nx1 = 0;
            int nx = 0;
            int MuskInc = 0;
            int kx1 = 0;
            int kx = 0;
            int MaxExcDur = 0;
            int ReportOverflow = 0;
            int IncrErr = 0;
            int RetentionCol = 0;

            ppkSetupType ppk = Engine.Current.ppk;
            CalcTableType[] CALC = Engine.Current.CALCpointer;
            HygTableType[] HYG = Engine.Current.HYGpointer;

            nx = HYGdata.nHYGpts;

            double[] TotalStore = new double[nx + 2];
            Qout = new double[nx + 2];
            QElv = new double[nx + 2];
            Qvol = new double[nx + 2];
            Infilt = new double[nx + 2];
            St20OutNeg = new double[nx + 2];
            St20OutPos = new double[nx + 2];
            double[] CompInfilt = new double[0];

            // Initialize Infilt
            if (HYGdata.MuskIncr > 1)
                CompInfilt = new double[nx + 2];

            // Add Base-Flow to Inflow Array
            if (HYGdata.ReachBaseFlow > 0)
                for (int t = 1; t <= nx; t++) Qin[t] = Qin[t] + HYGdata.ReachBaseFlow;

            // Bypass Routing (for Negative Pond Sizes)
            if (NoPond == -1)
            {
                for (nx1 = 1; nx1 <= nx; nx1++)
                {
                    Qout[nx1] = Qin[nx1];
                    TotalStore[nx1] = 0;
                    QElv[nx1] = 0;
                    Qvol[nx1] = 0;
                    Infilt[nx1] = 0;
                    St20OutNeg[nx1] = 0;
                    St20OutPos[nx1] = 0;
                }
                return;
            }

            // if Computing Net time is on and More Than 1 Pond Link then set Calc Summary ID and tag to current Junction
            if (ppk.ComputeNet == -1 && nPondLinks > 1)
            {
                Engine.Current.PrintHead = HYGdata.FormPondNode.Clone();
                ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.FRMROUTEPND);
                Engine.Current.PrintHead.Suffix = SuffixType.S_SUMMARY;
            }

            // Compute Values for 2S Plus or Minus O, and St, by Storage Method
            ComputeSt2(nElev, LevelPool, HYGdata.tHYGstep, HYGdata.PondType);

            //  Store Routing Data for Output
            StoreLevelPoolInput(nElev, LevelPool, HYGdata, HasAreas, nPondLinks, PondLinks, TravelTime, Qavg);

            // Check For 2S Plus Minus O Switchback
            if (HYGdata.FormReachData != null) CheckForSt2Oswitchback(nElev, LevelPool, HYGdata.FormReachData);
            else CheckForSt2Oswitchback(nElev, LevelPool, HYGdata.FormPondNode);
            if (!Engine.Current.IsDataOK) return;


            // Compute Incremental Storage Values from Level Pool Data
            DeadVol = LevelPool[1].Storage;

            // Set Up Initial Values
            Qout[1] = HYGdata.PondStartFlow;
            P8 = HYGdata.PondStartInfilt;
            // EquivIn is 2/dt, so EquivIn * storage is the 2S/dt term. For example, a 600 s step
            // and 1200 storage give 2/600 * 1200 = 4, and adding an outflow of 1 gives 2S/dt+O =
            // 5.
            EquivIn = 2 / HYGdata.tHYGstep;
            St2O = EquivIn * HYGdata.PondStartVol + Qout[1];
            // init = 1 stops the call from clipping the start outflow when it exceeds half of
            // 2S/dt+O. The start values are kept as entered, and only St20NegInit and the start
            // infiltration P8 can change.
            ComputeSt2Neg(ref St20NegInit, St2O, ref Qout[1], ref P8, HYGdata.PondType, HYGdata.InfiltType, HYGdata.InfiltVolTime, HYGdata.ReachBaseFlow, 1);
            P1 = P8;
            Infilt[1] = P1;
            tElv = HYGdata.PondStartWSelev;
            QElv[1] = tElv;
            Qvol[1] = HYGdata.PondStartVol;
            St20OutNeg[1] = St20NegInit;
            St20OutPos[1] = St2O;
            ElvMax = double.MinValue;
            PeakElev = ElvMax;
            PeakInf = Infilt[1];
            PeakInfTime = HYGdata.tHYGstart;
            PeakOut = Qout[1];
            OverFlowed = 0;
            IncrErr = 0;
            ReportOverflow = 0;
            MaxExcDur = 0;

            // Print Detention Routing Calculation Table Table Headers
            if (HYGdata.FormReachData != null && HYGdata.FormReachData.FormType == DataType.INP_TRANSLINK7_REC4)
                ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.FRMROUTECHN);
            else
            {
                ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.FRMROUTEPND);
                Engine.Current.PrintHead.Suffix = SuffixType.S_SUMMARY;
            }
            Engine.Current.AddReportSection(Engine.Current.PrintHead);

            string sStatus = string.Empty;
            if (Engine.Current.PrintHead.FormType == DataType.INP_TRANSLINK7_REC4 || Engine.Current.PrintHead.FormType == DataType.FRMROUTECHN)
                sStatus = Engine.Current.FastGetResourceStringForKey("ModifiedPulsCalculationStatusInitial");
            else
                sStatus = Engine.Current.FastGetResourceStringForKey("LevelPoolCalculationStatusInitial");

            nx1 = 1;
            ExVol = 0;

            LastVol = 0;
            if (HYGdata.MuskIncr < 1 || HYGdata.MuskIncrDefault == 0) HYGdata.MuskIncr = 1;
            bool messageSent = false;
            for (MuskInc = 1; MuskInc <= HYGdata.MuskIncr; MuskInc++)
            {
                if (HYGdata.MuskIncr > 1)
                {

                    // Multi-YEAR is On; print Multi-Year Start-Up Status Line
                    Engine.Current.EngineConfiguration.EngineFeedback.OnCalculationStepStarted();
                    Engine.Current.UpdateStatus(true, MuskInc, -HYGdata.MuskIncr);
                }

                // Restore Initial Peaks (if Multi-Year)
                if (MuskInc > 1)
                {
                    PeakElev = ElvMax;
                    PeakOut = Qout[1];
                }

                nx1 = 1;
                ICPRtime2 = HYGdata.tHYGstart + (nx1 - 1) * HYGdata.tHYGstep;
                while (nx1 < 32000)
                {
                    // End Calculations.	
                    if ((nx1 < nx && nx1 < 32000) || (P8 + Qout[nx1] > HYGdata.ReachBaseFlow + 0.003 && St2O >= LevelPool[1].St2O && OverFlowed == 0))
                    {

                        // Compute Net Running and dataselected start or end.
                        if (Engine.Current.ComputeNetwork)
                        {
                            if (ICPRtime2 > Engine.Current.Network.ComputeNet.ICPRtimeEnd)
                            {
                                nx1 = nx1 - 1;
                                ICPRtime2 = ICPRtime2 - HYGdata.tHYGstep;
                                break;
                            }
                        }
                        else
                        {
                            if (ICPRtime2 > HYGdata.tHYGend)
                            {
                                nx1 = nx1 - 1;
                                ICPRtime2 = ICPRtime2 - HYGdata.tHYGstep;
                                break;
                            }
                        }

                        // Use Current Point Count if Greater than Existing Number of Data Points
                        if (nx1 > nx)
                            kx1 = nx1;
                        else
                            kx1 = nx;

                        // Start Calculations at Next Time Step
                        nx1++;

                        // Resize Arrays
                        if (nx1 > nx)
                        {
                            Array.Resize(ref TotalStore, nx1 + 2);
                            Array.Resize(ref Qout, nx1 + 2);
                            Array.Resize(ref QElv, nx1 + 2);
                            Array.Resize(ref Qvol, nx1 + 2);
                            Array.Resize(ref Infilt, nx1 + 2);
                            Array.Resize(ref St20OutNeg, nx1 + 2);
                            Array.Resize(ref St20OutPos, nx1 + 2);
                        }

                        if (Engine.Current.EngineConfiguration.ShowFullStatus && (HYGdata.MuskIncr == 1))
                        {
                            // One-Year Duration is On; Print One-Year Initial Status Line
                            Engine.Current.UpdateStatus(sStatus, true, nx1 + 1, kx1);
                        }

                        /// Compute Routed Outflow
                        P7 = St20NegInit;

                        // The values are rounded to six places before comparing, so rounding noise
                        // cannot flag an overflow on the last table row. Once set, OverFlowed is
                        // never cleared in this method, so every later pass and every tail step
                        // sees it.
                        if (Math.Round(St2O, 6, MidpointRounding.AwayFromZero) > Math.Round(LevelPool[nElev].St2O, 6, MidpointRounding.AwayFromZero))
                        {
                            OverFlowed = 1;
                            if (!messageSent)
                            {
                                Engine.Current.AddWarningMessage(WarningMessageKeys.DETENTION_BASIN_INSUFF_VOLUME, Engine.Current.CurrentHeader.Clone(), Qin[nx1], LevelPool[nElev].Discharge, nx1);
                                messageSent = true;
                            }
                            P4 = LevelPool[nElev].Discharge;
                            P3 = LevelPool[nElev].Infiltrate;
                            tElv = LevelPool[nElev].Elevation;
                            ReportOverflow = 1;
                            PeakElev = LevelPool[nElev].Elevation;
                            QElv[nx1] = tElv;
                            Qout[nx1] = P4;
                            // MaxExcDur records the first overflow step. The check further down
                            // uses it to repair that step once, then sets it to -10 so the repair
                            // never runs again.
                            if (MaxExcDur == 0)
                            {
                                MaxExcDur = nx1;
                                ElvMax = LevelPool[nElev].Elevation;
                            }
                        }

                        // Determine the Inflow for This Time-Step
                        if (nx1 <= nx) P9 = Math.Round(Qin[nx1 - 1], 6) + Math.Round(Qin[nx1], 6);  // Round to Match Access
                        else P9 = HYGdata.ReachBaseFlow * 2;

                        if (nx1 <= nx) P2 = Math.Round(Qin[nx1], 6);
                        else P2 = HYGdata.ReachBaseFlow;

                        // For pond type 2 (base flow pond), routing has no storage term, so
                        // 2S/dt+O is just the current inflow.
                        if (HYGdata.PondType != 2)
                            St2O = P9 + P7;
                        else
                            St2O = P2;

                        // Preform Interpolation
                        // Interpolate values if 2S+O is between two total storage elevations. St2O is the same as 2S+O, just a different name from the .net port.
                        for (j = 1; j <= nElev - 1; j++)
                        {
                            // Use Data at Current position in Discharge Array, If Not Between Current and Future Elevations
                            if (St2O < LevelPool[j].St2O || St2O > LevelPool[j + 1].St2O || (LevelPool[j].St2O == 0 && LevelPool[j + 1].St2O == 0) == true)
                            {
                                if (j == 1
                                    && St2O < LevelPool[j].St2O)
                                {
                                    Qout[nx1] = LevelPool[1].Discharge;
                                    P8 = LevelPool[1].Infiltrate;
                                    j = nElev + 1;
                                }
                            }
                            else
                            {
                                // Linear interpolation on 2S/dt+O. For example, with rows at 10
                                // and 20 holding discharges 1 and 3, a St2O of 15 gives 1 + 0.5*2
                                // = 2.
                                Qout[nx1] = LevelPool[j].Discharge + (St2O - LevelPool[j].St2O) / (LevelPool[j + 1].St2O - LevelPool[j].St2O) * (LevelPool[j + 1].Discharge - LevelPool[j].Discharge);
                                P8 = LevelPool[j].Infiltrate + (St2O - LevelPool[j].St2O) / (LevelPool[j + 1].St2O - LevelPool[j].St2O) * (LevelPool[j + 1].Infiltrate - LevelPool[j].Infiltrate);
                                // Infiltration tiny enough to be interpolation noise is set to
                                // zero, so it does not keep the tail condition alive.
                                if (P8 > 0 && P8 < 1.0E-12) P8 = 0;
                                j = nElev + 1;
                            }
                        }

                        // Look for Errors in First Overflow Entry.
                        if (nx1 == MaxExcDur)
                        {
                            // On the first overflow step, the value written goes into the previous
                            // slot and nx1 steps back one. The following step then recomputes the
                            // same slot.
                            Qout[nx1 - 1] = LevelPool[nElev].Discharge;
                            P8 = LevelPool[nElev].Infiltrate;
                            nx1--;
                            MaxExcDur = -10;
                        }

                        // Update Non-Linear Infiltration To Accommodate Interpolation
                        ComputeSt2Neg(ref St20NegInit, St2O, ref Qout[nx1], ref P8, HYGdata.PondType, HYGdata.InfiltType, HYGdata.InfiltVolTime, HYGdata.ReachBaseFlow, 0);

                        // With positive storage left, elevation is read from the 2S/dt+O column.
                        // With storage drained to zero, elevation is read from the discharge
                        // column instead.
                        if (St20NegInit > 0)
                        {
                            if (St2O <= LevelPool[1].St2O)
                                tElv = LevelPool[1].Elevation;
                            else
                            {
                                for (j = 1; j <= nElev - 1; j++)
                                {
                                    if (St2O >= LevelPool[j].St2O && St2O <= LevelPool[j + 1].St2O)
                                    {
                                        tElv = LevelPool[j].Elevation + (St2O - LevelPool[j].St2O) / (LevelPool[j + 1].St2O - LevelPool[j].St2O) * (LevelPool[j + 1].Elevation - LevelPool[j].Elevation);
                                        j = nElev + 1;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (Qout[nx1] <= LevelPool[1].St2O)
                                tElv = LevelPool[1].Elevation;
                            else
                            {
                                for (j = 1; j <= nElev - 1; j++)
                                {
                                    if (Qout[nx1] >= LevelPool[j].Discharge && Qout[nx1] <= LevelPool[j + 1].Discharge)
                                    {
                                        tElv = LevelPool[j].Elevation + (Qout[nx1] - LevelPool[j].Discharge) / (LevelPool[j + 1].Discharge - LevelPool[j].Discharge) * (LevelPool[j + 1].Elevation - LevelPool[j].Elevation);
                                        j = nElev + 1;
                                    }
                                }
                            }
                            // MessageOut "DBLZERO.INC"
                            if (St20NegInit < 0)
                            {
                                DataType formType = Engine.Current.CurrentHeader.FormType;
                                if (formType == DataType.FRMNODEPOND)
                                    Engine.Current.AddWarningMessage(WarningMessageKeys.CALCDATA_PUMPSTATION_POND_DPTHNEGATIVE, ppk.StormID.Trim(), ppk.StormTag.Trim(), HYGdata.FormPondNode.Clone());
                                else
                                    Engine.Current.AddWarningMessage(WarningMessageKeys.INP_TRANSLINK7_REC4_SMALL_VOLUME, ppk.StormID.Trim(), ppk.StormTag.Trim(), HYGdata.FormReachData.Clone());
                            }
                        }

                        /// Compute Time
                        ICPRtime2 = HYGdata.tHYGstart + (nx1 - 1) * HYGdata.tHYGstep;
                        QElv[nx1] = tElv;

                        // Compute Minimum and Maximum Volumes
                        IDataHeader tHead = null;

                        if (Engine.Current.CurrentHeader.FormType == DataType.FRMNODEPOND || Engine.Current.CurrentHeader.FormType == DataType.CALCDATA_BIORETENTIONROUTE)
                            tHead = HYGdata.FormPondVolume.Clone();
                        else
                            tHead = HYGdata.FormReachData.Clone();

                        // InterpolateVolume returns the total volume at tElv in TotStore. The
                        // header passed in only selects the form used for messages.
                        NetworkLibrary.InterpolateVolume(tHead, HYGdata.FormPondVolume, tElv, HasAreas, nVols, TableElv, TableVol, TableArea, TableVoids, ref TotStore, ref P5, ref P6, ref RetentionCol);

                        Qvol[nx1] = TotStore;
                        // In multi-year runs, volumes for each step add up across passes, so the
                        // later peak search works on the combined storage.
                        if (HYGdata.MuskIncr > 1 && HYGdata.MuskIncrDefault > 0)
                            TotalStore[nx1] = TotalStore[nx1] + TotStore;

                        // Check for Non-Orificed Pond Overflow.
                        if (HYGdata.FormReachData != null && HYGdata.FormReachData.FormType == DataType.INP_TRANSLINK7_REC4 && tElv > HYGdata.mTopChn) IncrErr = -1;
                        ////Input Initial Column Values at Pond Node
                        St20OutNeg[nx1] = St20NegInit;
                        St20OutPos[nx1] = St2O;

                        ///  Keep Track of Intermediate Inflow
                        ExVol = ExVol + HYGdata.tHYGstep * (P1 + 0.5 * (P8 - P1));
                        P1 = P8;

                        Infilt[nx1] = P1;

                        // Find and Store Maximum Outflow
                        if (Qout[nx1] > PeakOut)
                        {
                            PeakOut = Qout[nx1];
                            kx = nx1;
                        }
                        // Find and Store Maximum Infiltration
                        if (Infilt[nx1] > PeakInf)
                        {
                            PeakInf = Infilt[nx1];
                            PeakInfTime = ICPRtime2;
                        }

                        // Find and Store Maximum Elevation
                        if (tElv > PeakElev) PeakElev = tElv;

                        // At End of Calc, Write Out Some Multi-Year Things
                        if (HYGdata.MuskIncr > 1)
                        {


                            if (nx1 > nx) Array.Resize(ref CompInfilt, nx1 + 2);
                            CompInfilt[nx1] = CompInfilt[nx1] + Infilt[nx1];
                        }

                        if (HYGdata.MuskIncr == 1)
                            Engine.Current.EngineConfiguration.EngineFeedback.OnCalculationStepFinished();

                    }
                    else
                        break;
                }

                // Both warnings are reached only when OverFlowed is 1, so only the first message
                // can be issued.
                if (OverFlowed == 1 && IncrErr == -1)
                {
                    if (OverFlowed == 1)
                        Engine.Current.AddWarningMessage(WarningMessageKeys.INP_MULTI_ORIFICE_POND_SURFACE_INSUFF_VOLUME, Engine.Current.CurrentHeader);
                    else
                        Engine.Current.AddWarningMessage(WarningMessageKeys.INP_MULTI_ORIFICE_POND_OUTFLOW_VOLUME, Engine.Current.CurrentHeader);
                }

                // Update Inflow Hydrograph for Next Year Loop
                if (HYGdata.MuskIncr > 1)
                {
                    if (MuskInc < HYGdata.MuskIncr)
                    {
                        // When a pass ran past the inflow record, every array, Qin included, is
                        // grown and nx is raised, so the next pass routes the longer hydrograph.
                        if (nx1 > nx)
                        {
                            Array.Resize(ref Qin, nx1 + 2);
                            Array.Resize(ref TotalStore, nx1 + 2);
                            Array.Resize(ref Qout, nx1 + 2);
                            Array.Resize(ref QElv, nx1 + 2);
                            Array.Resize(ref Qvol, nx1 + 2);
                            Array.Resize(ref Infilt, nx1 + 2);
                            Array.Resize(ref St20OutNeg, nx1 + 2);
                            Array.Resize(ref St20OutPos, nx1 + 2);
                            nx = nx1;
                        }

                        // Each pass routes the previous pass's outflow as its inflow.
                        for (j = 1; j <= nx1; j++) Qin[j] = Qout[j];
                    }
                }

                /// End of Multi-Year Records Loop
                LastVol = LastVol + TotStore;

                /// Printout Electronic Spreadsheet File (if requested)
                if (MuskInc < HYGdata.MuskIncr)
                {
                    if (HYGdata.FormReachData != null && HYGdata.FormReachData.FormType == DataType.INP_TRANSLINK7_REC4)
                        ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.FRMROUTECHN);
                    else
                    {
                        ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.FRMROUTEPND);
                        Engine.Current.PrintHead.Suffix = SuffixType.S_SUMMARY;
                    }
                    Engine.Current.AddReportSection(Engine.Current.PrintHead);
                }
                if (HYGdata.MuskIncr > 1)
                    Engine.Current.EngineConfiguration.EngineFeedback.OnCalculationStepFinished();

            }
            /// Optimize Peak Outflow Sum
            if ((PeakOut + PeakInf) == (Qout[nx1] + Infilt[nx1]) && PeakOut > 0.001)
                PeakOutFlag = -1;
            else
                PeakOutFlag = 0;

            /// Optimize Peak Storage Value
            if (HYGdata.MuskIncr <= 1 || HYGdata.MuskIncrDefault == 0)
            {
                NetworkLibrary.InterpolateVolume(Engine.Current.CurrentHeader, HYGdata.FormPondVolume, PeakElev, HasAreas, nVols, TableElv, TableVol, TableArea, TableVoids, ref TotStore, ref P5, ref P6, ref RetentionCol);
                MaxStorage = TotStore;
            }
            else
            {
                // For multi-year runs, the peak storage and infiltration come from the values
                // combined across passes. Infilt is replaced with those combined values.
                MaxStorage = -9999999;
                for (j = 1; j <= nx1; j++)
                {
                    if (TotalStore[j] > MaxStorage)
                    {
                        MaxStorage = TotalStore[j];
                        PeakStore = HYGdata.tHYGstart + (j - 1) * HYGdata.tHYGstep;
                    }
                }

                PeakInf = -9999999;
                for (j = 1; j <= nx1; j++)
                {
                    if (CompInfilt[j] > PeakInf)
                    {
                        PeakInf = CompInfilt[j];
                        PeakInfTime = HYGdata.tHYGstart + (j - 1) * HYGdata.tHYGstep;
                    }
                    Infilt[j] = CompInfilt[j];
                }
            }

            // These write back the step count and end time actually reached, which can differ from
            // the input after a tail or a time-window cut.
            HYGdata.nHYGpts = nx1;
            HYGdata.tHYGend = ICPRtime2;

        }


        private void StoreLevelPoolInput(int nElev, LevelPoolType[] LevelPool, CalcDataType HYGdata, int HasAreas, int nPondLinks, int[] PondLinks, double TravelTime, double Qavg)
        {
            ILevelPoolRoutingOutput LPind = null; // From ROUTE.f Line 368

            if (HYGdata.FormReachData != null && HYGdata.FormReachData.FormType == DataType.INP_TRANSLINK7_REC4)
            {
                //              MessageOut "ROUTMPIN.INC"      Routing Data for Modified Puls Pond
                LPind = Engine.Current.GetOutput(OutputSectionType.Reaches,HYGdata.FormReachData) as ILevelPoolRoutingOutput;
                Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();                         //	Print A Report Header
                ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.REACHEVQ);
                ((DataHeader)Engine.Current.PrintHead).SetId(Engine.Current.PrintHead.OwnerID);
            }
            else if (HYGdata.FormPondNode != null)
            {
                LPind = Engine.Current.GetOutput(OutputSectionType.Ponds, HYGdata.FormPondNode) as ILevelPoolRoutingOutput;
                //*               MessageOut "ROUTLPLN.INC"     Routing Data Titile from List of Nodes
                Engine.Current.PrintHead = HYGdata.FormPondNode.Clone();
                Engine.Current.PrintHead.Sublabel = string.Empty;                          // Sublabel to Empty
                ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.PONDEVQ);
            }
            Engine.Current.AddReportSection(Engine.Current.PrintHead);                 //   Add Header to Output File

            if (LPind != null)
                LPind.StoreEVQTable(nElev, LevelPool);   //  Write Input Data to Output File
        }


        // ********* Level Pool Calculation Data *****************   From ROUTE.f Line 878

        private void ComputeSt2Neg(ref double St2Neg2, double St2POS, ref double Qoutflow, ref double Qinfiltrate, int PondType, int InfiltType, double
            InfiltVolTime, double ReachBaseFlow, int init) //added init because it was unclear even in .NET and old code when updated if initial run.
        {
            // Base Flow Pond.
            if (PondType == 2)
            {
                St2Neg2 = 0;
                return;
            }

            // Compute St2 Negative Value
            St2Neg2 = St2POS - 2 * (Qoutflow + Qinfiltrate);

            // Deal With Errors
            if (St2Neg2 < 1.0E-12)
            {
                // When outflow plus infiltration would drain more than is stored, outflow is cut
                // to what remains. Under infiltration type 1, any negative outflow is pushed back
                // into infiltration, up to InfiltVolTime, and the excess is returned to outflow.
                if (Qoutflow + Qinfiltrate > St2POS / 2 && init == 0)
                {
                    Qoutflow = St2POS / 2 - Qinfiltrate;
                    if (InfiltType == 1 && Qoutflow <= 1.0E-12)
                    {
                        Qinfiltrate = Qinfiltrate + Qoutflow;
                        if (Qinfiltrate > InfiltVolTime)
                        {
                            Qoutflow = Qinfiltrate - InfiltVolTime;
                            Qinfiltrate = InfiltVolTime;
                        }
                        else
                            Qoutflow = 0;
                    }
                    else if (InfiltType == 2 && Qoutflow <= 1.0E-11)
                        Qoutflow = 0;
                }
                // With no infiltration, all remaining storage leaves as outflow, and 2S/dt-O is
                // set to zero.
                if (Qinfiltrate < 1.0E-12)
                {
                    Qoutflow = St2POS / 2;
                    Qinfiltrate = 0;
                }
                St2Neg2 = 0;
            }
        }


        private void CheckForSt2Oswitchback(int nElev, LevelPoolType[] LevelPool, IDataHeader ReachData)
        {
            //   To reorder input or remove mistakes due to mouse defects etc.

            if (nElev > 1)
            {
                // 2S/dt+O has to rise strictly from row to row, or the interpolations divide by
                // zero or pick the wrong row. Each bad row adds a fatal error and stops routing.
                for (int j = 2; j <= nElev; j++)
                {
                    if (LevelPool[j].St2O <= LevelPool[j - 1].St2O)
                    {
                        Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.DETENTION_BASIN_2SO_FOUND, ReachData, LevelPool[j].Elevation, LevelPool[j].Discharge, LevelPool[j].Storage, LevelPool[j].St2O);
                        Engine.Current.IsDataOK = false;
                    }
                }
            }

        }


        // ********* Level Pool Calculation Data *****************
        private void ComputeSt2(int nElev, LevelPoolType[] LevelPool, double TimeInsCr, int PondType)
        {
            // If Time Increment is Defaulted to Zero, Make A Check to Assume No Routing Time
            for (int j = 1; j <= nElev; j++)
            {
                // A zero or negative step gives every row a 2S/dt+O of zero. The routing loop then
                // treats each pair of zero rows as out of range.
                if (TimeInsCr <= 0)
                {
                    LevelPool[j].St = 0;
                    LevelPool[j].St2O = 0;
                }
                else
                {
                    if (PondType == 2)
                        LevelPool[j].St = 0;
                    else
                        LevelPool[j].St = 2 * LevelPool[j].Storage / TimeInsCr;

                    // For example, storage 1200, a step of 600 and a total discharge of 1 give St
                    // = 4 and St2O = 5.
                    LevelPool[j].St2O = LevelPool[j].St + LevelPool[j].QTotal;
                }
            }
        }
    }
}
