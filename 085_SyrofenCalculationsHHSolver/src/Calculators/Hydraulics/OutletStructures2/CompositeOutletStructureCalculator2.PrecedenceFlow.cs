using System;
using Syrofen.Calculations.HHSolver.Data_Access;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.HeadLossCurveReferences;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using CalcOutletType = Syrofen.Calculations.HHSolver.Support.CalcOutletType;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2
{
    #region Remarks

    /*Remarks cleanup 3/7/2016
     * This class was originally created from QP.frm, which is also aka
     * frmOTL.QpCalc().  These remarks retain the original contextual information.
     */

    /*The Q1 array is a table interpolation array which allows the procedure 
     * to call itself recursively to solve for the flow at any structure.
	 * Computations for Q1 are done using the composite outlet arrays for structure 
	 * S & tail water Jset 
	 * Q1 is an index and Jset is the losses computed at the "next downstream" 
	 * structure for structure Q1
	 */

    /* The composite Orifice, Weir, and User Tables solutions now use a "flow contribution"
     * approach.  There are 5 possible scenarios:
	 * 1) Weir contribution only
	 * 2) Orifice contribution only
	 * 3) Weir contribution, overtopping is possible.
	 * 4) Orifice contribution, overtopping is possible.
	 * 5) Both Weir and Orifice can contribute at the same time.
	 * 
	 * Underflow returns will pick IDout = SumFlag to determine whether they are being
	 * picked up.  Simply check for other downstream structures with an ".IDout" field
	 * that match the index number of the returned structure.
	 */

    #endregion

    public partial class CompositeOutletStructureCalculator2 : HHCalculatorBase
    {
        /// <summary>
        /// Decides whether a composite structure's flow precedence goes to the downstream or the
        /// upstream controlling structure. It compares the current trial with the values recorded
        /// on the previous call. When precedence is set, it sets NextLoopForcalculation and resets
        /// S1 so the caller restarts from the structure that GetStartCount_S1 returns.
        /// </summary>
        void PrecedenceFlow(ref CalcOutletType Qp, ref double QTotal, ref double QRecordTotal, ref double QRecordQp, ref double strElevRecord, ref double MaxQtotal, ref double MaxQp, ref double Qtolerance, ref int Trial2,
            ref CalcOutletType[] OutletX, ref CalcDataType TWqp, ref Int32[,] USID, int S, ref int S1, ref Int32 nOutlets, ref string[,] Mesg, ref bool NextLoopForcalculation, ref int E)
        {

            #region Remarks

            /*This supersedes Set_Q_Flow_Precedence and Check_Flow_Precedence. Added 1/8/08 */

            //checks if flow precedence analysis is turned off, this module does not function properly when flow precedence is off
            if (Engine.Current.Outfall.NotFlowPrecedence) return;

            //uses difference in flow and elevation between current and previous loop
            //problems with previous method: 
            //oscillation between quesstion marks for multiple structures
            //-9999 missing hydraulic gradeline for falling tailwater conditions
            //uses relative tolerances and component flows to reduce errors on structures with very small flows or numerical oscillation
            //relative flow has greater tolerance to allow interaction in the composite modules

            /*Qp.Qreverse = 0  - forward flow
             *Qp.Qreverse = -1 - reverse flow 
             *Qp.Qreverse = -1 for backflow or "ON" in structure lingo 
             *Qp.TW = elevation
            */

            #endregion

            double Qr1 = 0;
            double Qr2 = 0;

            // Both magnitudes are floored at 1.0 so that later relative comparisons never divide
            // by or scale against a value near zero. For example, a flow of 0.02 is treated as
            // 1.0.
            Qr1 = Math.Abs(Qp.Q); if (Qr1 < 1.0) Qr1 = 1.0;
            Qr2 = Math.Abs(QTotal); if (Qr2 < 1.0) Qr2 = 1.0;

            //see if the relative total or component flows are greater than the tolerance to quit
            double Qd1 = 0; double Qd2 = 0; double rWelevErr = 0; double tErr = 0;
            // These differences must be taken before the record fields are overwritten below.
            // Swapping the order would make Qd1, Qd2 and rWelevErr always zero.
            Qd1 = Math.Abs(QRecordTotal - QTotal);
            Qd2 = Math.Abs(QRecordQp - Qp.Q);
            rWelevErr = Math.Abs(strElevRecord - Qp.strHWelev);

            //EQ ADD
            tErr = Math.Abs(QTotal - Qp.Q);

            // Stores this trial's values so the next call can measure its change against them.
            QRecordTotal = QTotal;
            QRecordQp = Qp.Q;
            strElevRecord = Qp.strHWelev; //compare new elevation.

            // Defaults to false. It is set to true only on the paths that decide precedence or
            // that already hold a precedence flag.
            NextLoopForcalculation = false;

            int k;

            // These running maxima only grow across trials. The downstream test needs the total to
            // exceed twice the component, and the upstream test needs the component to exceed
            // three times the total.
            if (MaxQtotal < Math.Abs(QTotal)) MaxQtotal = Math.Abs(QTotal);
            if (MaxQp < Math.Abs(Qp.Q)) MaxQp = Math.Abs(Qp.Q);

            double xTW = 0;

            //inside the convergence tolerance
            if (Qd2 < Qtolerance || tErr < Qtolerance)
            {

                //plateau is small and precedence has not been set + falling TW phenomenon check
                if (rWelevErr < .005 && Trial2 > 1 && !OutletX[S].IsPrecedenceDownStream && (MaxQtotal > MaxQp * 2))
                {
                    // On forward flow the headwater plateau must sit within 0.005 of Elev. When
                    // the total exceeds 100 times the component, within 0.1 is enough.
                    if (Qp.Qreverse == 0)  //handles check forward or reverse flow
                    {
                        //see if the previous elevation is the minimum and OK to terminate
                        //hw elevation somethimes goes weird on the last check

                        if (Math.Round(Math.Abs(Qp.Elev - Qp.strHWelev), 6) < 0.005 || (Math.Abs(Qp.Elev - Qp.strHWelev) < 0.1 && (MaxQtotal > MaxQp * 100)))
                        {
                            // The headwater is snapped to Elev before it is copied into
                            // OutletX[S], so both hold the same settled value.
                            Qp.strHWelev = Qp.Elev;
                            OutletX[S].strHWelev = Qp.strHWelev;
                            OutletX[S].IsPrecedenceDownStream = true;
                            Qp.IsPrecedenceDownStream = true;
                            TWqp.SeriesConverge = -1;
                            OutletX[S].Q = Qp.Q;
                            // Trial2 is passed by reference, so GetStartCount_S1 can change the
                            // trial count along with the restart index.
                            S1 = GetStartCount_S1(ref OutletX, ref USID, S, ref Trial2);
                            NextLoopForcalculation = true;
                            return;
                        }

                    }

                    // On reverse flow precedence is tried in order: first near Elev, then below
                    // the invert of the last upstream structure in series (USID), then near this
                    // structure's own invert. The first match fixes strHWelev.
                    if (Qp.Qreverse == -1)
                    {
                        //see if the elevation is the minimum and OK to terminate
                        if (Math.Round(Math.Abs(Qp.Elev - Qp.strHWelev), 6) < 0.005 || (Math.Round(Math.Abs(Qp.Elev - Qp.strHWelev), 6) < 0.05 && (MaxQtotal > MaxQp * 100)))
                        {
                            OutletX[S].IsPrecedenceDownStream = true;
                            Qp.IsPrecedenceDownStream = true;
                            Qp.strHWelev = Qp.Elev;
                        }
                        else if (Qp.Elev < OutletX[USID[S, OutletX[S].IDwsn]].InvertElevation)
                        {
                            OutletX[S].IsPrecedenceDownStream = true;
                            Qp.IsPrecedenceDownStream = true;
                            Qp.strHWelev = OutletX[USID[S, OutletX[S].IDwsn]].InvertElevation;
                        }
                        else if (Math.Abs(Qp.InvertElevation - Qp.strHWelev) < .005)
                        {
                            OutletX[S].IsPrecedenceDownStream = true;
                            Qp.IsPrecedenceDownStream = true;
                            Qp.strHWelev = Qp.InvertElevation;
                        }

                        // This single exit serves all three reverse-flow branches. If none of them
                        // set the flag, execution falls through to the upstream test.
                        if (OutletX[S].IsPrecedenceDownStream)
                        {
                            TWqp.SeriesConverge = -1;
                            OutletX[S].Q = Qp.Q;
                            S1 = GetStartCount_S1(ref OutletX, ref USID, S, ref Trial2);
                            NextLoopForcalculation = true;
                            return;
                        }
                    }

                }
            }

            //inside the convergence tolerance
            if (Qd1 < Qtolerance || tErr < Qtolerance)
            {
                //check flow precedence
                if (rWelevErr < .005 && Trial2 > 1 && !OutletX[S].IsPrecedenceUpStream && (MaxQp > MaxQtotal * 3d))
                {
                    if (Qp.Qreverse == 0)
                    {

                        // xTW is the elevation the headwater must reach to hand control upstream.
                        // It uses the tailwater when it is above the invert. For the -88888
                        // tailwater value it uses the larger of KeepedElevation and the invert.
                        // Otherwise it uses the invert.
                        if (Qp.TW > Qp.InvertElevation)
                        {
                            xTW = Qp.TW;
                        }
                        else if (Qp.TW == -88888)
                        {
                            xTW = Math.Max(Qp.KeepedElevation, Qp.InvertElevation);
                        }
                        else
                        {
                            xTW = Qp.InvertElevation;
                        }

                        // The first test compares the elevations rounded to three places, so it
                        // passes only when the rounded elevations differ by less than 0.005. The
                        // difference is rounded to 6 places to drop floating noise.
                        if (Math.Abs(Math.Round(Math.Round(Qp.strHWelev, 3) - Math.Round(xTW, 3), 6)) < .005 ||
                            (Math.Abs(Math.Round(Qp.strHWelev, 2) - Math.Round(xTW, 2)) < 0.05 && (MaxQp > MaxQtotal * 100)))
                        {
                            OutletX[S].IsPrecedenceUpStream = true;
                            Qp.IsPrecedenceUpStream = true;
                            Qp.strHWelev = xTW;
                            OutletX[S].strHWelev = Qp.strHWelev;
                            TWqp.SeriesConverge = -1;
                            // Under upstream precedence this structure carries the whole total
                            // flow, not its own component flow.
                            Qp.Q = QTotal;
                            OutletX[S].Q = QTotal;
                            S1 = GetStartCount_S1(ref OutletX, ref USID, S, ref Trial2);
                            NextLoopForcalculation = true;
                            return;
                        }

                    }
                    else if (Qp.Qreverse == -1)
                    {
                        // On reverse flow the headwater must match the tailwater to within 0.005.
                        if (Math.Abs(Qp.strHWelev - Qp.TW) < .005)
                        {
                            OutletX[S].IsPrecedenceUpStream = true;
                            Qp.IsPrecedenceUpStream = true;
                            Qp.strHWelev = Qp.TW;
                            OutletX[S].strHWelev = Qp.TW;
                            TWqp.SeriesConverge = -1;
                            Qp.Q = QTotal;
                            OutletX[S].Q = QTotal;
                            S1 = GetStartCount_S1(ref OutletX, ref USID, S, ref Trial2);
                            NextLoopForcalculation = true;
                            return;
                        }

                    }


                }
            }

            #region Remarks

            /*Removed the question mark removal code and the check for MaxQptrial = 1. Now, sending the EQ ADD structure downstream allows it to connect together or remove
             * the Out Flow/Underflow strings themselves.  This consolidates the improvements from this fix in one place instead of two. 1/8/08 */
            #endregion


            //if composite is the more downstream controllng structure it returns its TW on the last trial 
            if (OutletX[S].IsPrecedenceDownStream)
            {
                // Every structure whose tailwater comes from S gets the downstream message. An
                // existing message that contains "below" is kept.
                for (k = 1; k <= nOutlets; k++)
                {
                    if (OutletX[k].IDTWn == S)
                    {
                        if (Mesg[k, E].IndexOf("below") == -1)
                        {
                            Mesg[k, E] = "FLOW PRECEDENCE SET TO DOWNSTREAM CONTROLLING STRUCTURE";
                        }
                    }
                }
                // SeriesConverge is reset to 0 here, while it is -1 on the paths that have just
                // set precedence.
                TWqp.SeriesConverge = 0;
                NextLoopForcalculation = true;
                return;

            }

            if (OutletX[S].IsPrecedenceUpStream)
            {
                if (Mesg[S, E].IndexOf("below") == -1)
                {
                    Mesg[S, E] = "FLOW PRECEDENCE SET TO UPSTREAM CONTROLLING STRUCTURE";
                }
                // On every later call the total flow keeps overriding the component flow while
                // upstream precedence holds.
                Qp.Q = QTotal;
                OutletX[S].Q = QTotal;

                TWqp.SeriesConverge = 0;
                NextLoopForcalculation = true;
                return;

            }

        }

        /// <summary>
        /// Sets Qflg and Off to -1 when Elev falls within 0.0001 of or beyond the range E1..E2.
        /// This applies only when that limit is not the structure's own invert (for E1) or Emax
        /// (for E2). Otherwise both are set to 0.
        /// </summary>
        private void RANGE(ref Syrofen.Calculations.HHSolver.Support.CalcOutletType Qp)
        {
            //routine checks whether user input E is outside of computed input table

            double E_Under = 0;
            double E_Over = 0;

            double LambE1 = Qp.E1;
            double LambE2 = Qp.E2;

            Qp.Qflg = 0;

            // The 0.0001 offset makes the bounds slightly inclusive. For example, with E1=100 and
            // Elev=100.00005, E_Under is 0.00015, so the elevation counts as in range.
            E_Under = Math.Round(Qp.Elev - (LambE1 - .0001), 6);
            E_Over = Math.Round(LambE2 - .0001 - Qp.Elev, 6);

            if (E_Under < .0001 || E_Over < .0001)
            {
                // When both limits are hit, only the lower one is checked.
                if (E_Under < .0001)
                {

                    //change logic to E1 (min) not hit rather than comparing against invert
                    if (Math.Abs(Qp.InvertElevation - LambE1) > 0.001)
                    {
                        Qp.Qflg = -1;
                    }
                }

                else
                {
                    //f it compares against userinput eMax
                    if (Math.Abs(Qp.Emax - LambE2) > 0.0011)
                    {
                        Qp.Qflg = -1;
                    }

                }
            }
            else
            {
                Qp.Qflg = 0;
            }

            //flow is out of range if off = -1, adjusted from OutletX[s] to Qp.Off
            if (Qp.Qflg == -1)
            {
                Qp.Off = -1;
            }
            else
            {
                Qp.Off = 0;
            }
            return;
        }

        /// <summary>
        /// Sets the headwater search bracket. The lower bound is always strHWelevMin. The upper
        /// bound is the first upstream structure's headwater on forward flow. On reverse flow it is
        /// the tailwater structure's headwater, or TWelev when IDTWn is 0. The bracket is never
        /// inverted.
        /// </summary>
        private void SetUpperLowerLimits(ref double H_Lower, ref double H_Upper, Int32 S, ref CalcOutletType[] OutletX, ref Int32[,] USID, ref Int32 Qreverse, ref double TWelev)
        {
            H_Lower = (double) OutletX[S].strHWelevMin;

            if (Qreverse == 0) //Forward Flow
            {
                H_Upper = OutletX[USID[S, 1]].strHWelev;
            }

            else //Reverse Flow
            {

                if (OutletX[S].IDTWn == 0)
                {
                    H_Upper = TWelev;
                }
                else
                {
                    H_Upper = OutletX[OutletX[S].IDTWn].strHWelev;

                }

            }
            // A collapsed bracket (upper equal to lower) is kept rather than an inverted one.
            if (H_Upper <= H_Lower) H_Upper = H_Lower;

            return;
        }

        /// <summary>
        /// Fills QC[S,E] and QCerr[S,E] for elevation index E from S's own result and, depending on
        /// ChkTW, from the connected structure. "+" adds the flows, "?" picks the controlling flow,
        /// and anything else keeps S's own value.
        /// </summary>
        private void ComputeOutputTable(ref int E, int S, ref int sCN, ref int sCNprev, ref double[,] QE, ref double[,] QC, ref double Qprecedence,
                                        ref int[,] Qerr, ref string[,] D, ref int[,] QCerr, ref int[,] Qoff, ref CalcOutletType[] OutletX, ref CalcOutletType Qp)
        {

            #region Original Comments      
            /*Purpose:   Qprecedence logic and results formatting.
             * Date: 1/2/07
             * Version: 0.1
             *QE has E Elevation
             *QC has Q value
             * QE & QC must be populated in the S Machine Loop
             * Qc values are set initially to ersatz values for reverse flow        
             */
            #endregion

            string ChkTW = null;

            //if EQ NULL structure, output table is same as .IDout ( .....was .IDTW )

            if (StringExtensions.TrimX(OutletX[S].sType).ToUpperInvariant().IndexOf("OTNULL") > -1)
            {
                // For an OTNULL structure, QE[S,E] is first replaced with the matching structure's
                // QC, so the precedence step below works on that value.
                PrecedenceQ_NULLST(ref E, S, ref sCN, ref sCNprev, ref QE, ref QC, ref OutletX);
            }

            //Do Qprecedence and Diagnostics
            //This is in context of the end table result since in OUTFLOW the outlet returns for negative flowrates are 
            //ignored using structure IDtw must be the structure Id
            QCerr[S, E] = 0;
            // QCerr is cleared before the branch runs. It is then overwritten with Qp.Qflg once
            // the branch finishes.
            Qp.Qflg = Qerr[S, E];

            ChkTW = StringExtensions.TrimX(OutletX[S].ChkTW);

            switch (ChkTW) 
            {
                case "+":
                PrecedenceQ_ADD(ref E, S, ref Qprecedence, ref sCN, ref sCNprev, ref D, ref Qerr, ref QCerr, ref QE, ref QC, ref OutletX, ref Qp);
                break;

                case "?":
                PrecedenceQ_FINDCONTROL(ref E, S, ref Qprecedence, ref sCN, ref sCNprev, ref D, ref Qerr, ref QE, ref QC, ref QCerr, ref Qoff, ref OutletX, ref Qp);
                break;

                default:
                PrecedenceQ_EQUAL( ref E, S, ref Qprecedence, ref QE, ref Qerr, ref D, ref OutletX, ref Qp);
                break;
            }

            QC[S, E] = Qprecedence;
            QCerr[S, E] = Qp.Qflg;

        }

        /// <summary>
        /// Chooses between S's own flow and the flow of the structure found through IDTW. Reverse
        /// flow or a -2 error zeroes the result. Otherwise the connected flow is used when it is
        /// valid and no larger than S's flow, or when S is off.
        /// </summary>
        private void PrecedenceQ_FINDCONTROL(ref int E, int S, ref double Qprecedence, ref int sCN, ref int sCNprev, ref String[,] D, ref int[,] Qerr, ref double[,] QE, ref double[,] QC, ref int[,] QCerr, ref int[,] Qoff, ref CalcOutletType[] OutletX, ref CalcOutletType Qp)
        {
            Int32 PrecedenceNum = 0;

            PrecedenceNum = 3;
            FindCN(S, ref sCN, ref sCNprev, ref PrecedenceNum, ref OutletX);

            //Check for errors/VvS/reverse flow

            if (QC[sCN, E] < -.9E-03 || QE[S, E] < -.9E-03)
            {
                Qprecedence = 0;
                Qp.Qflg = -2;
                QCerr[sCN, E] = -2;
                D[sCN, E] = "ERROR: Reverse Flow Not Allowed";
                D[S, E] = D[sCN, E];
                return;
            }

            if (QCerr[sCN, E] == -2 || Qerr[S, E] == -2)
            {
                Qprecedence = 0;
                Qp.Qflg = -2;
                QCerr[sCN, E] = -2;
                SetOutRange(ref sCN, ref E, ref D);
                return;
            }

            //View as continuous stream between old eq 45 and 46
            if ((Qoff[sCN, E] == 0 && QC[sCN, E] <= QE[S, E]) || Qoff[sCN, E] == 0 && Qoff[S, E] == -1)
            {
                Qprecedence = QC[sCN, E];
                Qp.Qflg = Qerr[sCN, E];
                D[S, E] = D[sCN, E];
                return;
            }

            // S controls. The label is taken from the structure whose IDOut matches S's ID, or
            // from S's own ID when that label is blank. sCN is then restored to the value it had
            // before that second lookup.
            Qprecedence = QE[S, E];
            Qp.Qflg = Qerr[S, E];
            PrecedenceNum = 1;
            FindCN(S, ref sCN, ref sCNprev, ref PrecedenceNum, ref OutletX);
            D[S, E] = D[sCN, E];
            if (string.IsNullOrEmpty(StringExtensions.TrimX(D[S, E])))
            {
                D[S, E] = StringExtensions.TrimX(OutletX[S].ID);
            }
            sCN = sCNprev;
        }



        /// <summary>
        /// Sets sCN to the last outlet whose IDOut matches S's ID (PrecedenceNum 1) or S's IDTW
        /// (PrecedenceNum 3), comparing trimmed and case-insensitive text. It sets sCN to 0 when
        /// nothing matches, and keeps the old value in sCNprev. With any other PrecedenceNum, SC
        /// stays null.
        /// </summary>
        private void FindCN(int S, ref int sCN, ref int sCNprev, ref int PrecedenceNum, ref CalcOutletType[] OutletX)
        {
            string SC = null;

            sCNprev = sCN;
            sCN = 0;

            for (var i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                switch (PrecedenceNum)
                {
                    case 1:
                        SC = StringExtensions.TrimX(OutletX[S].ID).ToUpperInvariant();
                        break;
                    case 3:
                        SC = StringExtensions.TrimX(OutletX[S].IDTW).ToUpperInvariant();
                        break;

                }
                if (SC == StringExtensions.TrimX(OutletX[i].IDOut).ToUpperInvariant())
                {
                    sCN = i;
                }

            }
        }

        /// <summary>
        /// Handles "+" structures. The connected structure's error state decides first. If both are
        /// valid, their flows are summed. If S is off, only the connected flow is used.
        /// </summary>
        private void PrecedenceQ_ADD(ref int E, int S, ref double Qprecedence, ref int sCN, ref int sCNprev, ref string[,] D, ref int[,] Qerr, ref int[,] QCerr, ref double[,] QE, ref double[,] QC, ref CalcOutletType[] OutletX, ref CalcOutletType Qp)
        {
            string GetChk = null;
            int PrecedenceNum = 0;

            PrecedenceNum = 3;
            FindCN(S, ref sCN, ref sCNprev, ref PrecedenceNum, ref OutletX);

            int Qit = 0;

            // Qprecedence is left untouched on the 0 and -2 paths here. It is set in the
            // contribution step below, or stays as the caller passed it.
            Qit = QCerr[sCN, E];
            switch (Qit)
            {
                case 0:
                    Qp.Qflg = 0;
                    break;

                case -2:
                    Qp.Qflg = -2;
                    SetOutRange(ref S, ref E, ref D);
                    break;

                case -1:
                    Qit = Qerr[S, E];
                    switch (Qit)
                    {
                        case 0:
                            Qp.Qflg = 0;
                            Qprecedence = QE[S, E];
                            PrecedenceNum = 1;
                            FindCN(S, ref sCN, ref sCNprev, ref PrecedenceNum, ref OutletX);
                            D[S, E] = D[sCN, E];
                            if (string.IsNullOrEmpty(D[S, E]))
                            {
                                D[S, E] = StringExtensions.TrimX(OutletX[S].ID);
                            }
                            sCN = sCNprev;
                            break;
                        case -1:
                            Qp.Qflg = -1;
                            Qprecedence = 0;
                            break;

                        case -2:
                            Qp.Qflg = -2;
                            SetOutRange(ref S, ref E, ref D);
                            break;
                    }
                    break;
            }
            //if OFF, skip logic to determine if both structures can contribute to the outflow values
            if (Qp.Qflg == 0)
            {
                Qit = Qerr[S, E];

                switch (Qit)
                {
                    case 0:
                        //Both structures can contribute 
                        Qprecedence = QE[S, E] + QC[sCN, E];
                        Qp.Qflg = 0;

                        PrecedenceNum = 1;
                        FindCN(S, ref sCN, ref sCNprev, ref PrecedenceNum, ref OutletX);
                        GetChk = D[sCN, E];
                        if (string.IsNullOrEmpty(GetChk))
                        {
                            GetChk = StringExtensions.TrimX(OutletX[S].ID);
                        }
                        sCN = sCNprev;

                        // The combined "A + B" label is written only when S is switched on.
                        // Otherwise D[S,E] keeps its earlier value.
                        if (OutletX[S].On_Renamed == 1)
                        {
                            D[S, E] = D[sCN, E] + " + " + GetChk;
                        }
                        break;

                    case -1:
                        Qprecedence = QC[sCN, E];
                        Qp.Qflg = 0;
                        PrecedenceNum = 3;
                        FindCN(S, ref sCN, ref sCNprev, ref PrecedenceNum, ref OutletX);
                        D[S, E] = D[sCN, E];
                        break;

                    case -2:
                        Qp.Qflg = -2;
                        break;

                    default:
                        return;
                }
            }
           
        }

        /// <summary>
        /// For OTNULL structures, copies into QE the computed flow of the structure whose IDOut
        /// equals S's ID.
        /// </summary>
        private void PrecedenceQ_NULLST(ref int E, int S, ref int sCN, ref int sCNprev, ref double[,] QE, ref double[,] QC, ref CalcOutletType[] OutletX)
        {
            int outSN = 0;

            //Set Output table to IDTW= N if there is a 1 to 1 match if an null structure (used as an orifice). Omitted The first E, should be the same for both output tables. 7/16/08
            outSN = 1;
            FindCN(S, ref sCN, ref sCNprev, ref outSN, ref OutletX);

            QE[S, E] = QC[sCN, E];

            return;

        }

        private void PrecedenceQ_EQUAL(ref int E, int S, ref double Qprecedence, ref double[,] QE, ref int[,] Qerr, ref string[,] D, ref CalcOutletType[] OutletX, ref CalcOutletType Qp)
        {

            Qprecedence = QE[S, E];
            Qp.Qflg = Qerr[S, E];
            D[S, E] = StringExtensions.TrimX(OutletX[S].ID);

            return;
        }

        /// <summary>
        /// Calculate the tailwater elevation.
        /// </summary>
        /// <remarks>This code was originally from relative.cs.</remarks>
        void GetTWElev(ref CalcDataType TWqp, ref double Q, ref double TW)
        {

            // A positive mnBreaks means a break table is in use, so the channel solve is skipped
            // and TW is left as passed.
            if (TWqp.mnBreaks > 0)
            {
                return;
            }

            // Temp1 carries the flow into the channel solver. mQchn is cleared before each solve.
            TWqp.Temp1 = Q;
            TWqp.mQchn = 0;

            InitializeChannelCalculator(TWqp);
            ChannelCalculator.Solve(TWqp);
            TWqp.OTL.TW = TWqp.mElev;
            TW = TWqp.OTL.TW;

        }


        /// <summary>
        /// Check for valve structures.
        /// </summary>
        /// <remarks>This is a reference to a prior VB6 method.</remarks>
        private void CheckValve(ref CalcOutletType Qp, ref CalcOutletType[] OutletX)
        {

            #region Remarks

            /*Flap check re-orders trailing valve structure, keeps flows geometric*/

            #endregion

            int i = 0;
            int j = 0;


            // The last TwHw outlets are left out of the on/off pass.
            j = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
            for (i = 1; i <= j; i++)
            {
                switch (Qp.Qreverse)
                {
                    case -1:  //Reverse flow

                        switch (OutletX[i].FlowDir)
                        {
                            case OutletDirectionType.ForwardFlow:
                                OutletX[i].On_Renamed = 0;
                                break;

                            case OutletDirectionType.ReverseFlow:
                                OutletX[i].On_Renamed = 1;
                                break;

                            default:
                                OutletX[i].On_Renamed = 1;
                                break;
                        }
                        break;

                    default:

                        switch (OutletX[i].FlowDir)
                        {
                            case OutletDirectionType.ForwardFlow:

                                OutletX[i].On_Renamed = 1;
                                break;

                            case OutletDirectionType.ReverseFlow:

                                OutletX[i].On_Renamed = 0;
                                break;


                            default:

                                OutletX[i].On_Renamed = 1;
                                break;

                        }

                        break;

                }  //End Select for Qreverse
            }  //End For i

        }

        //this code was buried in main QpCalc and has been moved here for clarity, 1/9/2016
        private void FlagBadTW(ref Int32 E, ref double[] QEtw, ref double[,] QE, ref double[,] QC, ref Int32[,] QCerr, ref Int32[,] Qerr,
                               ref string[,] D, ref string[,] Mesg, ref CalcDataType TWqp, ref CalcOutletType Qp)

        {
            Int32 S = 0;

            // Marks the outfall as out of range and fills every outlet row, including the extra
            // row nOutlets+1, with a zero flow and the -2 flag for this E.
            Engine.Current.Outfall.OutOfRange = 1;

            Qp.Qflg = -2;
            Qp.Q = 0;

            QEtw[E] = -9999;
            TWqp.OTL.TW = -9999;

            for (S = 1; S <= Engine.Current.Outfall.nOutlets + 1; S++)
            {
                //This function is more efficiently done calling arrays directly, 3/8/16
                QE[S, E] = Qp.Q;
                // QC receives the flag value -2, not a flow, so a -2 in QC marks this elevation as
                // failed.
                QC[S, E] = Qp.Qflg;
                Mesg[S, E] = StringExtensions.TrimX(Qp.Mesg);
                Qerr[S, E] = Qp.Qflg;
                D[S, E] = StringExtensions.TrimX(Qp.Mesg);
                QCerr[S, E] = Qp.Qflg;
            }  //End For S

        }  //End Sub

        /// <summary>
        /// Load the relative TW calculator with the user input table.
        /// </summary>
        /// <remarks>This is based upon the code in the RelativeTWCalculator.cs file.</remarks>
        void InitializeChannelCalculator(CalcDataType TWqp)
        {
            // The channel calculator is built once and reused. Later calls only re-solve with new
            // flows.
            if (m_channelCalculator == null)
            {
                Engine.Current.AddLoadedForm(TWqp.OTL.FormChan);

                try
                {
                    TWqp.mCalcTable = 1;
                    TWqp.mNoPrint = true;
                    TWqp.mSolve = 2;

                    IHHDataLoader l = Engine.Current.DataReader.GetDataLoader(TWqp.OTL.FormChan);
                    IHHElement elem = ((IDataInput)l).ReadData();
                    IChannelCalculatorFactory f = CalculatorFactory.NewCalculatorFactory(CalculationType.HH4D) as IChannelCalculatorFactory;

                    m_channelCalculator = f.NewSectionCalculator(TWqp.OTL.FormChan.GetKey(), elem as IChannel);
                    m_channelCalculator.Load(TWqp);
                }
                finally
                {
                    // The loaded form is removed even if reading or loading throws.
                    Engine.Current.RemoveLoadedForm();
                }


            }
        }

        /// <summary>
        /// The IChannelSectionCalculator that gets the TW elevation.  This object's
        /// returned elevation is the mTW max channels elevation.
        /// </summary>
        IChannelSectionCalculator ChannelCalculator
        {
            get
            {
                return m_channelCalculator;
            }
        }

        /// <summary>
        /// Check to see if we can accept the current solution or if we need
        /// to iterate backwards to try to find a solution with the outlet
        /// control.
        /// </summary>
        /// <remarks>Remarks
        /// This routine determines if the inlet control of the structure kicks
        /// in when the tailwater becomes sufficient.  The code seems to be messy,
        /// and maybe even incorrect.  It is all part of the composite outlet calculations.
        /// 
        /// This code is highly based upon the original VB6 code that is in the
        /// OTLRouting.CheckForReLoop method.
        /// </remarks>
        void CheckForReLoop(
            ref CalcOutletType Qp, ref Int32 Con_Count, ref Int32 CritControl, ref double Eps, ref double Err_Cvg,
                            ref double HWcontrolElev, ref double HWelevOutControl, ref double InletControlQ, ref double Lfull,
                                ref Int32 mChanType, ref Int32 PassType, ref double PrevElev, ref string PrevMsg,
                                    ref double PrevQg, ref double Q_Lower, ref double Q_Upper, ref Int32 Esolve, ref double HWelevInletControl)
        {

            // Uses PassType as a small state machine. -1 sets inlet control and may start the
            // backward search (2). 0 forces inlet control. 2 accepts or rolls back the new flow. 1
            // leaves everything unchanged. Every finished state moves to 10.
            double HWinletCtlEps = 0;
            int TempControl = 0;
            double Qa = 0;
            double Qsa = 0;
            Int32 Qit = 0;

            #region Remarks

            /*
             *See explanation for this code in FirstCheckLoopFlow
             * the first structure is run at maximum
             *flow through a composite structure with orifice && weir && tabled needs to 
             *keep a saved inlet flow and compare between trials to see which of 3 
             *possible states is converged at when computing backwards. */

            #endregion

            //this returns new inlet control for the first pass for composite structures
            //and checks that outlet elevation is less than inlet elevation on 2+ pass
            if (PassType == -1 || PassType == 0)
            {
                InletControlQ = Qp.Qg;
                PrevQg = Qp.Qg;
                PrevMsg = Qp.Mesg;
                PrevElev = HWcontrolElev;
            }

            switch (PassType)
            {
                case -1:          //set inlet control flow

                    // The -99 value makes capacity the inlet flow and pushes the inlet elevations
                    // to -1E6. The outlet elevation becomes PrevElev + 1E7, so the test below can
                    // never accept on this path.
                    if (Qp.cInlet == -99)
                    {
                        InletControlQ = Qp.Capacity;

                        HWelevInletControl = -1E+06;
                        HWcontrolElev = HWelevInletControl;
                        PrevElev = HWcontrolElev;
                        PrevQg = 1E+08;
                        Eps = 0;
                        HWelevOutControl = PrevElev + 1E+07;
                    }
                    else
                    {
                        //changes for calculation, 11/9/07
                        PrevQg = Qp.Qg;
                        PrevMsg = Qp.Mesg;
                        PrevElev = HWcontrolElev;
                        Qp.Qflg = 0;
                        TempControl = 0;
                        CulvertOutletControl(mChanType, ref TempControl, ref Qp, ref HWelevOutControl, ref CritControl, ref Lfull, ref HWinletCtlEps, ref Qsa, ref Qit);

                        // The tolerance allowance Qa is dropped when Esolve is -1. Otherwise a
                        // third of Err_Cvg is added to the inlet elevation.
                        if (Esolve == -1)
                        {
                            Qa = 0;
                        }
                        else
                        {
                            Qa = Err_Cvg;
                        }
                    }

                    // When outlet control does not raise the headwater above inlet control, the
                    // saved inlet flow and message are restored.
                    if (HWelevOutControl <= ((PrevElev + Qa / 3)))
                    {
                        Qp.Qg = PrevQg;
                        Qp.Mesg = PrevMsg;
                        PassType = 10;
                        return;

                    }

                    PassType = 2; //over riding very short 1st pass, why?
                                  //compute HWelevOutControl if we think the outlet control is valid.

                    Q_Upper = InletControlQ;
                    Q_Lower = 0;
                    Qp.Qg = 0;
                    Eps = 100;
                    Con_Count = 0;
                    Qp.QgOk = 1;

                    return;

                case 0:
                    // Adding 9999999 puts the flow far above any real value, so inlet control
                    // always governs.
                    Qp.Qg = InletControlQ + 9999999; //inlet control
                    PrevQg = InletControlQ + 9999999;
                    PassType = 10;
                    return;

                case 2: //run as before

                    // A larger forward flow than the saved one is rejected, so flows never grow
                    // between passes.
                    if ((Qp.Qg > PrevQg) && (Qp.Qreverse == 0)) 
                    {
                        Qp.Qg = PrevQg;
                        Qp.Mesg = PrevMsg;
                    }

                    else if (Esolve == -1 && HWelevOutControl + Qp.HWclvtEps < HWelevInletControl)
                    {
                        Qp.Qg = PrevQg;
                        Qp.Mesg = PrevMsg;
                    }

                    else
                    {
                        PrevQg = Qp.Qg;
                    }
                    PassType = 10;
                    return;

                case 1: // ' Inlet never controlled
                    return;

            }

            return;

        }

        /// <summary>
        /// Computes stand pipe frictional resistances computed using a modification
        /// of the Weisbach and Darcy equation by dividing discharge Q or velocity V
        /// by the total resistance to discharge in a given premaining of riser barrel with 
        /// standpipe resistance.
        /// </summary>
        /// <param name="Head">The water surface elevation minus the riser top in feet.</param>
        /// <param name="K">Grate losses as specified by the user in the input file </param>
        /// <param name="Kb">The friction coefficients for the riser barrel and standpipe passage.</param>
        /// <param name="Lclvt">Length of the standpipe in feet.</param>
        /// <param name="Area">Area of the standpipe in square feet.</param>
        /// <param name="Q">The flow in the standpipe in cubic feet per second</param>
        /// <remarks>This is based upon a verion of the VB6 code.</remarks>
        void StandPipeFullFlow(ref double Head, ref double K, ref double Kb, ref double Lclvt, ref double Area, ref double Q, ref string Kt, ref string Vht, ref string HL, ref double Qmisc)
        {
            double Hlt = 0;
            double Vh = 0;
            double sK = 0;
            double sKt = 0;

            // The total loss coefficient is K + Kb·L. Q = A·√(2g·H / Kt) with 2g = 64.348. For
            // example, Kt=4, A=1, H=4 gives Q = 0.5·√257.4 ≈ 8.02.
            sKt = K + (Kb * Lclvt);
            sK = Math.Pow(1 / sKt, .5);
            Q = sK * Area * Math.Sqrt(64.348 * Head);
            Vh = Math.Pow(Q / Area, 2) / 64.348;
            // Hlt is computed but never leaves the method. HL reports the input head instead.
            Hlt = sKt * Vh;

            Kt = sKt.ToString();
            Vht = Vh.ToString();
            HL = Head.ToString();

            return;
        }

        /// <summary>
        /// Computes whether a standpipe orifice or weir flow.
        /// </summary>
        /// <remarks>
        /// From Earlier Comments
        /// Looks like people have told me that weir flow
        /// == orifice flow, so if we assume that distance L is the same as above
        /// (0.25 ft, so mL = 0.05 ft) and stay with CBWM for popular outlet structures, where
        /// Cd of orifice == 0.61 and Cd of broad crested weir == 1.44.
        /// </remarks>
        void ComputeStandPipe(ref CalcOutletType Qp, ref string[,] End_Msg, ref CalcOutletType[] OutletX)
        {
            int Qit = 0;
            string SC = null;

            // Drowned-zone flags for this structure and its tailwater structure are cleared before
            // each computation.
            OutletX[Qp.S].DrownZone = 0;
            OutletX[Qp.IDTWn].DrownZone = 0;

            // With both headwater and tailwater below the invert there is no flow. The structure
            // is flagged -1 and the flow calculation is skipped.
            if (Qp.Elev < Qp.InvertElevation && Qp.TW < Qp.InvertElevation)
            {
                Qp.Qflg = -1;
                SC = Qp.InvertElevation.ToString();
                Qp.Mesg = "HW && TW < Inv.El." + "=" + SC;
                return;
            }

            WeirToOrificeFlowCalc(ref Qp, ref Qit);
        }

        /// <summary>
        /// The user input table calcs.
        /// </summary>
        /// <remarks>
        /// TBLSQ(Tbl, Elev) = 0.0# Error value. 0 is 1st structure with excess error.
        /// Sq(E)   where error = 0 then busted
        /// Hw(EX)  Exit Conditions on Error given E too low = 0 
        /// END
        /// 
        /// Issues with out of range unresolved - this has been spot tested for problem children set A.
        /// </remarks>
        void TBLSqcalc(ref CalcOutletType Qp, ref double[,,] Txy, ref Int32 Tbl)
        {
            double Qlower = 0;
            double Qupper = 0;
            double Elower = 0;
            double Eupper = 0;
            string SC = null;
            double Ediff = 0;

            int K = 0;
            double TempElev = 0;

            // Linear lookup in user table Tbl. Txy[Tbl,0,1] holds the row count, and each row i
            // holds elevation at column 1 and flow at column 2. Out-of-range or repeated
            // elevations flag -2 with a zero flow.
            IsUserDefinedTable = true;

            Qp.Elast = Convert.ToInt32(Txy[Tbl, 0, 1]);

            //dimension arrays to save later
            double[] ElevSave = new double[Qp.Elast + 3];
            double[] FlowSave = new double[Qp.Elast + 3];

            int A1 = 0;
            for (A1 = 1; A1 <= Qp.Elast; A1++)
            {
                ElevSave[A1] = Txy[Tbl, A1, 1];
                FlowSave[A1] = Txy[Tbl, A1, 2];
            }

            TempElev = Qp.Elev;

            for (K = 1; K <= Qp.Elast; K++)
            {

                Ediff = Math.Abs(TempElev - ElevSave[K]);

                // A 0.001 tolerance applies at each end of the table.
                if (TempElev < ElevSave[1] - .001)  //E under table
                {
                    E_Under(ref Qp, ElevSave, ref SC, ref K);

                }
                else if (TempElev > (ElevSave[Qp.Elast] + 0.001)) //E over table
                {
                    E_Over(ref Qp, ElevSave, ref SC, ref K);

                }
                else if (Ediff <= 0.001)  //E = ?
                {
                    Elower = ElevSave[K];
                    // On the last row, Eupper is the spare 0 slot, so it differs from Elower
                    // unless that elevation is 0.
                    Eupper = ElevSave[K + 1];

                    if (Eupper != Elower) //don't kill out of range underflow gates
                    {
                        Qp.Q = FlowSave[K];
                        // Setting K past Elast+1 ends the loop after this match.
                        K = (Qp.Elast + 2);
                    }
                    else
                    {
                        //error out E's are equal
                        Qp.Qflg = -2;
                        Qp.Q = 0;
                        SC = Elower.ToString();
                        Qp.Mesg = "Fatal Error: OUT OF RANGE: Same E input twice -" + SC;
                        K = (Qp.Elast + 2);

                    }

                }

                else if (TempElev < ElevSave[K])  //Interpolate
                {
                    Elower = ElevSave[K - 1];
                    Eupper = ElevSave[K];
                    Qlower = FlowSave[K - 1];
                    Qupper = FlowSave[K];

                    // The check against K+2 also fails when two rows ahead repeat Eupper, and the
                    // result is then treated as a duplicate.
                    if ((Eupper != Elower) && (Eupper != ElevSave[K + 2])) //don't kill out of range underflow gates
                    {
                        // Linear interpolation. For example, E=101 between (100,10) and (102,30)
                        // gives 10 + 0.5·20 = 20.
                        Qp.Q = Qlower + ((TempElev - Elower) / (Eupper - Elower) * (Qupper - Qlower));
                        Qp.Mesg = "Interpolated from input table";
                        K = (Qp.Elast + 2);

                    }
                    else
                    {
                        //error out E's are equal
                        Qp.Qflg = -2;
                        Qp.Q = 0;
                        SC = Elower.ToString();
                        Qp.Mesg = "Fatal Error: OUT OF RANGE: Same E input twice -" + SC;
                        K = (Qp.Elast + 2);
                    }

                }

            }
        }  //end sub

        /// <summary>
        /// Flags an elevation above the last table row and sets Z past the end so the caller's loop
        /// stops.
        /// </summary>
        private void E_Over(ref CalcOutletType Qp, double[] Elev, ref string nr, ref int Z)
        {
            Qp.Qflg = -2;
            Qp.Q = 0;
            nr = Elev[Qp.Elast].ToString();
            Qp.Mesg = "Fatal Error: OUT OF RANGE: E > Last table E=" + nr;
            Z = (Qp.Elast + 2);
        }

        private void E_Under(ref CalcOutletType Qp, double[] Elev, ref string nr, ref int Z)
        {
            Qp.Qflg = -2;
            Qp.Q = 0;
            nr = Elev[1].ToString();
            Qp.Mesg = "Fatal Error: OUT OF RANGE: E < 1st table E=" + nr;
            Z = (Qp.Elast + 2);
        }
    }
}
