using System;
using System.Windows.Forms;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures
{
    public partial class CompositeOutletStructureCalculator : HHCalculatorBase
    {
        /////////////////
        // Assign special cases
        // If Transition bottom width (Transition bw) gt Width bw and this Transition eleation is above the
        // Width crest, and this the Elevation - Q pair is used as the first transition elevation,
        // Then Orifice flow is used until the it can pass (Q1), then with Q1 from the orifice equation the Q
        // then 2 the orifice flow is used to determine the next transition elevation for weir flow from the
        // Width.
        //
        // Also if the Width and Transition are in the same header control is bases on the
        // reduction Elevation2 and Elevation1 found when in orifice did the Transition control, if
        // none exists then that has to be input Elevation2 and Discharge 2 otherwise the orifice flow
        // that controlled Transition takes over and is used to compute the Weir control flow in Width
        // Control then only when there is a 2nd Transition Elevation can the Q's be added.  Only 1
        // Transition elevation for Weir calcs
        /////////////////
        private void SpecialCases(ref CalcOutletType Qp, ref CalcOutletType[] OutletX, ref string[,] End_Msg, ref int E, ref CalcDataType TWqp, ref double[] TWelv, ref int S, ref double Qprecedence, ref int sCN, ref string[,] D, ref double[,] QC, ref int[,] QCerr, ref double TWupr, ref double TWguess, ref double[] QEtw, ref double[] QEtwt, ref string[,] Mesg, ref double[,] QE, ref int[] tn, ref double[] XC, ref double[] YC, ref int[,] USID, ref int[,] Qerr, ref int[,] Qoff, ref double[,] HGLds, ref int CanDO, ref int FreeOut, ref double Qtolerance, ref double HWelv, ref double[,] ErrQ, ref int sCNprev, ref double[,] ErrHW, ref double[] StrElev, ref double[] cQQtotal, ref double[,] StructEps, ref string TWStatus, ref string HWStatus, ref string WSStatus, ref CalcDataType TWtemp, ref int[] Extra_Msg, ref double[,] strHW, ref int[] USidOrg, ref int LockedEps, ref int LockedEpsQ, ref string[,] JUNK, ref int WorfType, ref double TWlwr, ref int QuitLoop, ref double MinEpsTW, ref double MinEps, ref int xIter, ref int CalcTblNum, ref double[,,] twGroupTable, ref int ColGiven, ref int ColSolve, ref double DataSolve, ref double EpsCheck, ref double TW, ref string DebugMessage, ref double TWTolerance, ref double[,,] Txy)
        {
            CalcTableType[] CALCpointer = Engine.Current.CALCpointer;
            double Qp_Elev = Qp.Elev;
            double Qp_TW = Qp.TW;
            int non_struct = 0;
            // Only the first nOutlets minus TwHw outlets are scanned; the loop is 1-based, so
            // index 0 is never visited.
            non_struct = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
            int ms = 0;
            for (ms = 1; ms <= non_struct; ms++)
            {
                string temp_strType = OutletX[ms].sType.Trim().ToUpperInvariant();
                // The type is trimmed and upper-cased so stored codes match regardless of padding
                // or case.
                if (temp_strType == "FRMOTSTAND" || temp_strType == "FRMOTINLBX")
                {
                    //////////////////////////////////////////////////
                    // If the weir or orifice is connected to another strucuture
                    // then its transition height will not be 0 and will show in the calculations.
                    // think there should be no transition height for any connected structure.
                    if (OutletX[ms].IDwsn > 0 || OutletX[ms].IDTWn > 0)
                    {
                        // Transitions are dropped for any outlet fed by, or discharging to,
                        // another structure. The message goes in column 4, which the transition
                        // summary below would otherwise fill.
                        if (OutletX[ms].TransitionHeight > 0.0)
                        {
                            OutletX[ms].TransitionHeight = 0.0;
                            OutletX[ms].TransitionElevation = 0.0;
                            End_Msg[ms, 4] = "Connected to another structure... Transition height set to 0.0";
                            End_Msg[ms, 5] = "";
                        }
                    }
                    //////////////////////////////////////////////////
                    int zz = 0;
                    // Pass 1 evaluates at the transition elevation (bottom); pass 2 at transition
                    // elevation plus height (top). For example, elevation 100.0 with height 2.5
                    // gives 100.0 then 102.5.
                    for (zz = 1; zz <= 2; zz++)
                    {
                        // On pass 2 this is false if pass 1 switched the transition off, so Q2
                        // stays as it was.
                        if (OutletX[ms].TransitionHeight > 0.0)
                        {
                            double TransHeight_Temp = OutletX[ms].TransitionHeight;
                            double TransElev_Temp = OutletX[ms].TransitionElevation;
                            if (zz == 1)
                                OutletX[ms].Elev = OutletX[ms].TransitionElevation;
                            else
                                OutletX[ms].Elev = OutletX[ms].TransitionElevation + OutletX[ms].TransitionHeight;
                            Qp.Elev = OutletX[ms].Elev;
                            // Zero the transition while computing, so the flow at this elevation
                            // is found without the transition split; the saved values are restored
                            // after the pass.
                            OutletX[ms].TransitionHeight = 0.0;
                            OutletX[ms].TransitionElevation = 0.0;
                            E = 0;
                            TWTolerance = Convert.ToDouble(TWqp.OTL.TWepsMin);
                            Qp.E = E;
                            // This is the Tailwater value when method is 0,1,4,5 and it is a TailWater Curve.
                            // This CCtailwaterC is a general routine taken from Culvert.. Should be generic
                            // any where
                            // Non Constant Tailwater the TW is always computed.
                            // Dependent only on system curves
                            // TW is Qp.TW
                            if (TWqp.OTL.TailwaterIsConstant == false)
                            {
                                Qp.Qreverse = 0;
                                End_Msg[ms, 5] = "";
                                // For a varying tailwater, the tailwater is iterated to
                                // convergence at this elevation, and the result is taken from
                                // TWqp.OTL.TW.
                                ConvergeTw(ref TWlwr, ref TWTolerance, ref QuitLoop, ref MinEpsTW, ref MinEps, ref TWqp, ref xIter, ref Qp, ref OutletX, ref End_Msg, ref E, ref Qp_TW, ref TWelv, ref S, ref Qprecedence, ref sCN, ref D, ref QC, ref QCerr, ref TWupr, ref TWguess, ref QEtw, ref QEtwt, ref Mesg, ref QE, ref tn, ref XC, ref YC, ref USID, ref Qerr, ref Qoff, ref HGLds, ref CanDO, ref FreeOut, ref Qtolerance, ref HWelv, ref ErrQ, ref sCNprev, ref ErrHW, ref StrElev, ref cQQtotal, ref StructEps, ref TWStatus, ref HWStatus, ref WSStatus, ref TWtemp, ref Extra_Msg, ref strHW, ref USidOrg, ref LockedEps, ref LockedEpsQ, ref JUNK, ref WorfType, ref CalcTblNum, ref twGroupTable, ref ColGiven, ref ColSolve, ref DataSolve, ref EpsCheck, ref TW, ref DebugMessage, ref Txy);
                                Qp.TW = TWqp.OTL.TW;
                            }
                            else
                            {
                                // For a constant tailwater, the tailwater is looked up from the
                                // elevation table by its stored index.
                                TWqp.OTL.TW = TWelv[TWqp.OTL.TWi];

                                // Rounded to 6 places so a tailwater equal to the elevation within
                                // floating noise still counts as forward flow instead of reverse.
                                if (Math.Round(Qp.Elev - TWqp.OTL.TW, 6) >= 0.0)
                                {
                                    Qp.Qreverse = 0;
                                    CheckValve(Qp, OutletX);
                                    ComputeAllCurves(ref E, ref S, ref Qprecedence, ref sCN, ref D, ref QC, ref QCerr, ref TWupr, ref TWguess, ref QEtw, ref QEtwt, ref Mesg, ref QE, ref End_Msg, ref Txy, ref tn, ref XC, ref YC, ref USID, ref Qerr, ref Qoff, ref HGLds, ref CanDO, ref FreeOut, ref Qtolerance, ref HWelv, ref ErrQ, ref sCNprev, ref Qp_TW, ref ErrHW, ref StrElev, ref cQQtotal, ref StructEps, ref TWStatus, ref HWStatus, ref WSStatus, ref TWtemp, ref Extra_Msg, ref strHW, ref USidOrg, ref OutletX, ref Qp, ref TWqp, ref LockedEps, ref LockedEpsQ);
                                }
                                else
                                {
                                    // If tailwater is not less than control invert.
                                    Qp.Qreverse = -1;
                                    // With tailwater above the evaluated elevation there is no
                                    // forward flow, so this pass's Q1 or Q2 is zeroed. The Q1/Q2 assignment below is
                                    // skipped because Qreverse is nonzero.
                                    if (zz == 1)
                                        OutletX[ms].Q1 = 0.0;
                                    else
                                        OutletX[ms].Q2 = 0.0;
                                }
                            }
                            if (Qp.Qreverse == 0)
                            {
                                // A TWbackwater of -1 takes the tailwater from the downstream
                                // structure's headwater elevation, indexed by IDTWn, instead of
                                // the outfall tailwater.
                                if (TWqp.OTL.TWbackwater == -1)
                                    OutletX[ms].TW = OutletX[OutletX[ms].IDTWn].strHWelev;
                                else
                                    OutletX[ms].TW = TWqp.OTL.TW;

                                WeirToOrificeFlowCalc(ref OutletX[ms], ref WorfType);
                                if (zz == 1)
                                    OutletX[ms].Q1 = OutletX[ms].Q;
                                else
                                    OutletX[ms].Q2 = OutletX[ms].Q;
                            }
                            // Reset the Transition Height and the elevation for each pass.
                            OutletX[ms].TransitionHeight = TransHeight_Temp;
                            OutletX[ms].TransitionElevation = TransElev_Temp;
                        }
                        // This is checked after the restore, so the reported E1 is the stored
                        // transition elevation, not the working elevation used for the flow.
                        if (zz == 1 && OutletX[ms].TransitionHeight > 0.0)
                        {
                            string s1 = Convert.ToString(OutletX[ms].TransitionElevation);
                            string s2 = Convert.ToString(OutletX[ms].Q1);
                            End_Msg[ms, 4] = "Transition: E1=" + s1 + ", Q1=" + s2;
                        }
                        // On the first pass, WorfType 2 means the first transition point was not
                        // weir flow. The transition is then switched off, so the second pass skips
                        // its calculation and no E2/Q2 is appended.
                        if (zz == 1 && WorfType == 2 && OutletX[ms].TransitionHeight > 0.0)
                        {
                            //' the transition elevation was not weir flow in width so it should not
                            //'have been used.
                            OutletX[ms].WeirControlsAtFirstTransition = false;
                            End_Msg[ms, 4] = "No transition used, 1st trans.pt. not weir flow.";

                            //' turn off transition and redo.. print the E1/O1 above
                            OutletX[ms].TransitionHeight = 0.0;
                        }
                    }
                    // Restore the outlet's own elevation and tailwater after both passes, since
                    // each pass overwrote them with a transition elevation and its computed
                    // tailwater.
                    OutletX[ms].Elev = Qp_Elev;
                    OutletX[ms].TW = Qp_TW;
                    if (OutletX[ms].TransitionHeight > 0.0)
                    {
                        string s1 = Convert.ToString(OutletX[ms].TransitionElevation);
                        string s2 = Convert.ToString(OutletX[ms].Q2);
                        // Appends to the E1/Q1 text from pass 1, so both transition points are
                        // reported together.
                        End_Msg[ms, 4] = End_Msg[ms, 4] + ";  E2=" + s1 + ", Q2=" + s2;
                    }
                    // Qp and the shared tailwater were moved to the transition elevations for the
                    // passes; put them back so the next outlet and the caller see the original
                    // headwater point.
                    Qp.Elev = Qp_Elev;
                    Qp.TW = Qp_TW;
                    TWqp.OTL.TW = Qp_TW;
                }
            }
        }

    }
}
