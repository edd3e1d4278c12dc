/*
 * Computes discharge through weir-type outlets of a composite outlet structure. It covers a riser
 * whose crest acts as a weir until an orifice limit takes over, V-notch and rectangular weirs, and
 * an irregular weir given by X/Y profile points. Each weir path takes the head over the crest from
 * headwater, or from tailwater for reverse flow. It gets the free flow, optionally with a table
 * coefficient from GetWeirC, reduces it for submergence in SubmergedWeir, and has SetWeirMessage
 * build the status text. For X/Y weirs, INTRSECT finds where the water surface cuts the profile,
 * XYC gathers the wetted points, and each segment is summed as its own weir. Results, Qflg states
 * (-1 no flow, -2 fatal) and messages are written into the shared CalcOutletType, and GetTableItem
 * interpolates the Txy tables, whose row 0 column 1 holds the point count.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.Support;
namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures
{
    public partial class CompositeOutletStructureCalculator : HHCalculatorBase
    {
        /// <summary>
        /// Chooses between weir and orifice control for a riser by computing both flows, keeping
        /// the weir flow when it is not larger. WorfType comes back as 1 for weir control and 2 for
        /// orifice control. Qp.Q and Qp.Mesg hold the chosen flow and its description. On the
        /// transition path WorfType is left as passed in.
        /// </summary>
        private void WeirToOrificeFlowCalc(ref CalcOutletType Qp, ref int WorfType)
        {
            string sDUM2 = null;
            string sTEST = null;
            double Qsave = 0;
            string sDUM1 = null;
            double Qweir = 0;
            int Err = 0;
            double dumvel = 0;
            string sQtest = null;
            double Q1 = 0;
            double Q2Drown = 0;
            double Drown = 0;
            string sDUM = null;
            
            // DrownZone is zeroed here, so the later free-outfall test reduces to comparing the
            // invert with tailwater.
            Qp.DrownZone = 0;
            Engine.Current.Outfall.WeirAdjustWarning = "";

            // && binds tighter than ||, so this admits a constant tailwater at or below the
            // invert, or any non-constant tailwater.
            if (Qp.InvertElevation >= Qp.TW && Qp.TailwaterIsConstant == true || Qp.TailwaterIsConstant == false)
            {
                if (Qp.WeirControlsAtFirstTransition && Qp.Elev >= Qp.TransitionElevation && Qp.Elev <= Qp.TransitionElevation + Qp.TransitionHeight && Qp.Qreverse != -1 && Qp.TransitionHeight != 0)
                {
                    // Linear blend across the transition band: with Q1 = 10, Q2 = 20,
                    // TransitionElevation = 100, TransitionHeight = 2 and Elev = 101, Q = 10 + 0.5
                    // × 10 = 15. The TransitionHeight != 0 test above keeps this from dividing by
                    // zero.
                    Qp.Q = System.Math.Round(Qp.Q1 + ((Qp.Elev - Qp.TransitionElevation) / (Qp.TransitionHeight)) * (Qp.Q2 - Qp.Q1), 6, MidpointRounding.AwayFromZero);
                    dumvel = System.Math.Round(Qp.Elev - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
                    sTEST = dumvel.ToString();
                    Qp.Mesg = "Transition: H =" + sTEST;
                    return;
                }
            }

            Drown = 0;
            Q2Drown = 0;
            Q1 = 0;
            sDUM2 = "";
            // With reverse flow, Qweir stays 0 and no weir flow is computed.
            if (!Qp.HasReverseFlow)
            {
                // Free weir discharge C·L·H^1.5, with H measured from headwater down to the riser
                // invert.
                Qweir = Qp.WC * Qp.Lw * System.Math.Pow((Qp.Elev - Qp.InvertElevation), 1.5);

                sDUM2 = Qweir.ToString();

                if (Qp.RiserUseSubmergedWeirEquation)
                {
                    Drown = System.Math.Round(Qp.Elev - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
                    Q1 = System.Math.Round(Qp.TW - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
                    // The correction applies only when tailwater is above the crest (Q1 > 0) but
                    // below headwater; Q1 here holds a tailwater head, not a flow.
                    if (Drown > Q1 && Q1 > 0)
                    {
                        // Submergence factor (1 − (H2/H1)^1.5)^0.385: for H1 = 2 and H2 = 1 it is
                        // about 0.845, so Qweir drops by roughly 15 percent.
                        Q2Drown = System.Math.Pow(1 - System.Math.Pow(Q1 / Drown, 1.5), 0.385);
                        Qweir = Q2Drown * Qweir;
                    }
                }
            }
            // Qp.Q after this call is taken as the orifice-controlled flow, and dividing it by
            // Qp.Area gives the riser entrance velocity.
            ComputeFlowForOrificeArea(ref Qp, ref Err);
            Qp.RiserEntranceVelocity = Qp.Q / Qp.Area;
            // Velocity head loss K·V²/2g, where 64.348 is twice 32.174 ft/s². For V = 8 ft/s and K
            // = 0.5 the loss is 0.5 × 64 / 64.348 ≈ 0.50 ft. Within this method it only feeds the
            // message text, not the flow.
            Qp.RiserEntranceHeadLoss = Qp.RiserEntraceVelocityLossCoefficient * System.Math.Pow(Qp.RiserEntranceVelocity, 2) / 64.348;

            sDUM1 = Qp.RiserEntranceHeadLoss.ToString();

            Qsave = Qp.Q;
            dumvel = System.Math.Round(Qp.Elev - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
            sDUM = dumvel.ToString();
            sQtest = Q1.ToString();
            Qp.Q = Qsave;
            // Orifice control is the default and stands unless the weir test below picks the weir.
            WorfType = 2;

            // An existing head description is kept and labelled as the orifice result.
            if (Qp.Mesg.IndexOf("H =") > -1)
            {
                Qp.Mesg = "Orifice: " + Qp.Mesg.Trim() + "; Riser orifice equation controlling.";
            }

            // Weir flow wins when it does not exceed the orifice flow. With Qreverse = -1 the
            // orifice result is always kept.
            if (Qweir <= Qsave && Qp.Qreverse != -1)
            {
                Qp.Q = Qweir;
                WorfType = 1;
                // Tailwater at or below the invert: reports a free weir, or one of the submerged
                // variants.
                if (Qp.InvertElevation - Qp.DrownZone >= Qp.TW)
                {
                    if (Qp.RiserUseSubmergedWeirEquation && Drown > Q1 && Q1 > 0)
                    {
                        Qp.Mesg = "FULLY CHARGED RISER: WEIR H1 =" + sDUM + "; H2=" + sQtest + "; Qfree=" + sDUM2;
                    }
                    else if (!Qp.RiserUseSubmergedWeirEquation && Drown > Q1 && Q1 > 0)
                    {
                        Qp.Mesg = "FULLY CHARGED RISER: Submerged Weir Eq.=OFF; Kev=" + Qp.RiserEntraceVelocityLossCoefficient.ToString("0.###") + "; Hev=" + sDUM1;
                    }
                    else
                    {
                        Qp.Mesg = "Weir: H =" + sDUM;
                    }
                    return;
                }

                // Tailwater above the invert gives the same submerged variants, but a plain weir
                // result is labelled as adjusted from a charged riser.
                if (Qp.RiserUseSubmergedWeirEquation && Drown > Q1 && Q1 > 0)
                {
                    Qp.Mesg = "FULLY CHARGED RISER: WEIR H1 =" + sDUM + "; H2=" + sQtest + "; Qfree=" + sDUM2;
                }
                else if (!Qp.RiserUseSubmergedWeirEquation && Drown > Q1 && Q1 > 0)
                {
                    Qp.Mesg = "FULLY CHARGED RISER: Submerged Weir Eq.=OFF; Kev=" + Qp.RiserEntraceVelocityLossCoefficient.ToString("0.###") + "; Hev=" + sDUM1;
                }
                else
                {
                    Qp.Mesg = "FULLY CHARGED RISER: ADJUSTED TO WEIR: H =" + sDUM;
                    Engine.Current.Outfall.WeirAdjustWarning = string.Empty;
                }
            }
        }
        /// <summary>
        /// Returns a no-flow state (Qflg = -1) when both headwater and tailwater are below the
        /// notch invert; otherwise computes the flow.
        /// </summary>
        private void WeirVNotched(ref CalcOutletType Qp, ref double[,,] Txy, ref int Tbl)
        {
            string sStage = null;
            if (Qp.Elev < Qp.InvertElevation && Qp.TW < Qp.InvertElevation)
            {
                Qp.Qflg = -1;
                sStage = Qp.InvertElevation.ToString();
                Qp.Mesg = "HW && TW below Inv.El.=" + sStage;
                return;
            }
            WeirVNotchFlowCalc(ref Qp, ref Txy, ref Tbl);
        }

        /// <summary>
        /// V-notch flow from the driving head, followed by the submergence reduction and the
        /// message.
        /// </summary>
        private void WeirVNotchFlowCalc(ref CalcOutletType Qp, ref double[,,] Txy, ref int Tbl)
        {
            double USSTAGE = 0;
            double DSDIFF = 0;
            double Q1 = 0;
            double head = 0;
            double theta = 0;
            if (Qp.HasReverseFlow)
            {
                // Reverse flow measures head from the tailwater side.
                head = System.Math.Round(Qp.TW - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
            }
            else
            {
                head = System.Math.Round(Qp.Elev - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
            }

            // Converts the notch angle from degrees to radians (π/180).
            theta = Qp.ANGD * 0.017453292519943295;
            // With a coefficient table, GetWeirC replaces VC by the value interpolated for this
            // head; without one, VC keeps its current value.
            GetWeirC(ref Qp, ref Qp.InvertElevation, ref Txy, Tbl);
            // V-notch equation C·(8/15)·√(2g)·tan(θ/2)·H^2.5: for a 90° notch, C = 0.6 and H = 1
            // ft, Q ≈ 0.6 × 0.533 × 8.022 ≈ 2.57 cfs.
            Qp.Q = Qp.VC * (8.0 / 15.0) * System.Math.Sqrt(64.348) * System.Math.Tan(theta / 2) * System.Math.Pow(head, 2.5);

            // Exponent 2.5 matches the V-notch head power in the submergence ratio; Q1 receives
            // the free flow before any reduction.
            SubmergedWeir(ref Qp, 2.5, Tbl, ref Txy, ref Q1, ref USSTAGE, ref DSDIFF, ref Qp.InvertElevation);
            SetWeirMessage(ref Qp, ref Q1, ref USSTAGE, ref DSDIFF);
        }

        /// <summary>
        /// Same no-flow guard as the V-notch weir, here for a vertical rectangular weir.
        /// </summary>
        private void WeirVerticalRectangular(ref CalcOutletType Qp, ref double[,,] Txy, ref int Tbl)
        {
            string sStage = null;
            if (Qp.Elev < Qp.InvertElevation && Qp.TW < Qp.InvertElevation)
            {
                Qp.Qflg = -1;
                sStage = Qp.InvertElevation.ToString();
                Qp.Mesg = "HW && TW below Inv.El.=" + sStage;
                return;
            }
            WRVRqcalc(ref Qp, ref Txy, ref Tbl);

        }

        /// <summary>
        /// Rectangular weir flow C·L·H^1.5 with optional end-contraction length reduction, then
        /// submergence and message.
        /// </summary>
        private void WRVRqcalc(ref CalcOutletType Qp, ref double[,,] Txy, ref int Tbl)
        {
            double USSTAGE = 0;
            double DSDIFF = 0;
            double Q1 = 0;
            double tmpREF = 0;
            // Qp.Lw is changed temporarily for contracted weirs. tmpREF keeps the entered length
            // for the error report and for copying back after the message is set.
            tmpREF = Qp.Lw;
            double head = 0;
            if (Qp.HasReverseFlow)
            {
                head = System.Math.Round(Qp.TW - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
            }
            else
            {
                head = System.Math.Round(Qp.Elev - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
            }
            if (Qp.RectWeirType == RectangularWeirType.Contracted)
            {
                // A contracted crest loses 0.2·H of length: Lw = 10 and H = 2 give 9.6. Once H
                // exceeds 5·Lw, the length turns negative, and so does Q.
                Qp.Lw = Qp.Lw - 0.2 * head;
            }
            GetWeirC(ref Qp, ref Qp.InvertElevation, ref Txy, Tbl);
            Qp.Q = Qp.WC * Qp.Lw * System.Math.Pow(head, 1.5);
            // A negative flow is reported as fatal with the stage on the driving side (tailwater
            // when Qreverse = -1), and Q is returned as 0.
            if (Qp.Q < 0)
            {
                Qp.Qflg = -2;
                Qp.Mesg = "Fatal Error: OUT OF RANGE: (-) forward flow";
                double stage = Qp.Elev;
                if (Qp.Qreverse == -1)
                {
                    stage = Qp.TW;
                }
                IDataHeader outletHeader = Qp.FormOutlet.Clone();
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.StrWRNegative, Qp.ID, Qp.Q, stage, head, outletHeader, tmpREF);
                Qp.Q = 0;
                return;
            }
            SubmergedWeir(ref Qp, 1.5, Tbl, ref Txy, ref Q1, ref USSTAGE, ref DSDIFF, ref Qp.InvertElevation);
            SetWeirMessage(ref Qp, ref Q1, ref USSTAGE, ref DSDIFF);
            Qp.Lw = tmpREF;
        }
       
        /// <summary>
        /// Treats an irregular crest given as X/Y points as a chain of short rectangular weirs.
        /// Each segment between adjacent wetted points gets its own head, coefficient and
        /// submergence, and their flows are added.
        /// </summary>
        private void WeirXYFlowCalc(ref CalcOutletType Qp, ref double[] YC, ref double[] XC,
                                ref double[,,] Txy, ref int Tbl)
        {
            string sStage = null;
            string sWidth = null;
            string sMesg = null;
            double Width = 0;
            double DSSTAGE = 0;
            double USSTAGE = 0;
            double W = 0;

            double Hweir = 0;
            double Q1 = 0;
            int i = 0;
            double totalflow = 0;
            double totalC = 0;
            double totalK = 0;

            int L_End = 0;
            int R_End = 0;
            int GotcHa = 0;
            double USelev = 0;
            double X_L = 0;
            double X_R = 0;
            int Z = 0;
            // INTRSECT sets USelev, the wetted span ends X_L and X_R, and L_End and R_End, the
            // first and last profile points below the water surface. GotcHa = 1 means the water is
            // at or below Qp.Ymin.
            INTRSECT(ref USelev, ref GotcHa, ref X_L, ref X_R, ref L_End, ref R_End, ref Tbl, ref Txy, ref Qp);

            if (GotcHa == 1)
            {
                GotcHa = 0;
                return;
            }
            // Out-of-range or no-flow states set by INTRSECT stop here, before any arrays are
            // filled.
            if (Qp.Qflg < 0)
            {
                return;
            }
            if (Z == 1)
            {
                Z = 0;
                return;
            }
            Qp.Q = 0;

            // XYC fills XC/YC from index 1 to Qp.NX, with the water-surface crossings as the first
            // and last points.
            XYC(ref USelev, ref XC, ref YC, ref X_L, ref X_R, ref L_End, ref R_End, ref Qp, ref Tbl, ref Txy);
            totalC = 0;
            totalK = 0;
            totalflow = 0;
            Qp.Q = 0;
            for (i = 1; i <= Qp.NX - 1; i++)
            {
                // The end points sit exactly at USelev, so this only triggers when an interior
                // point rises above the water surface and splits the flow into separate channels.
                if (USelev < YC[i] || USelev < YC[i + 1])
                {
                    Qp.Qflg = -2;
                    Qp.Mesg = "Fatal Error: OUT OF RANGE: Split flow";
                    // Setting i past the bound ends the loop after continue, so a split is
                    // reported once.
                    i = Qp.NX + 1;
                    Engine.Current.DataOK = -1;
                    Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.WeirSplit, Qp.FormCurrent.Clone());

                    continue;
                }
                W = XC[i + 1] - XC[i];
                // Each segment's crest is the average of its two end elevations, and its head is
                // the water surface minus that average.
                double YCinterval = (YC[i] + YC[i + 1]) / 2;
                Hweir = USelev - YCinterval;
                // X/Y weirs read their coefficient table at Tbl + 1, indexed by head above this
                // segment's crest. SubmergedWeir, given Tbl + 1, reads its submergence table at
                // Tbl + 2.
                GetWeirC(ref Qp, ref YCinterval, ref Txy, Tbl + 1);

                Qp.Q = Qp.Cxy * W * System.Math.Pow(Hweir, 1.5);
                // Q1, USSTAGE and DSSTAGE are overwritten by each segment; the stages are
                // recomputed after the loop.
                SubmergedWeir(ref Qp, 1.5, Tbl + 1, ref Txy, ref Q1, ref USSTAGE, ref DSSTAGE, ref YCinterval);
                totalflow += Qp.Q;
                // Width-weighted sums, so the reported coefficients are averages over the wetted
                // width. Example: widths 2 and 3 with C of 3.0 and 3.3 give (6 + 9.9) / 5 = 3.18.
                totalC += (W * Qp.Cxy);
                totalK += (W * Qp.Wki);
            }
            Qp.Q = totalflow;
            Width = XC[Qp.NX] - XC[1];
            if (Width > 0 && Qp.WeirTableC)
            {
                Qp.WCi = totalC / Width;
                Qp.Wki = totalK / Width;
            }
            // Stages for the message are heads over Qp.InvertElevation rather than over any
            // segment. This is why the X/Y message labels them as maximum heads.
            if (Qp.Qreverse == -1)
            {
                DSSTAGE = System.Math.Round(Qp.Elev - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
                USSTAGE = System.Math.Round(Qp.TW - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
            }
            else
            {
                DSSTAGE = System.Math.Round(Qp.TW - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
                USSTAGE = System.Math.Round(Qp.Elev - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
            }
            SetWeirMessage(ref Qp, ref Q1, ref USSTAGE, ref DSSTAGE);
            // The wetted span width is appended only when no error or no-flow flag was raised.
            if (Qp.Qflg == 0)
            {
                sMesg = new string(' ', 50);
                Width = XC[Qp.NX] - XC[1];
                sWidth = Width.ToString();
                sStage = "W(ft)=" + sWidth;
                Qp.Mesg = Qp.Mesg.TrimX() + "; " + sStage.TrimX();
            }
        }

        /// <summary>
        /// Acts only when a coefficient table is in use. It looks up the coefficient for the head
        /// over CrestElev and stores it in WCi and in the field the outlet type reads. Other types
        /// only get WCi.
        /// </summary>
        private void GetWeirC(ref CalcOutletType Qp, ref double CrestElev, ref double[,,] Txy, int Tbl)
        {
            int ErrorFlg = 0;
            double C = 0;
            double given = 0;
            if (Qp.WeirTableC)
            {
                if (Qp.HasReverseFlow)
                {
                    given = System.Math.Round(Qp.TW - CrestElev, 6, MidpointRounding.AwayFromZero);
                }
                else
                {
                    given = System.Math.Round(Qp.Elev - CrestElev, 6, MidpointRounding.AwayFromZero);
                }
                // Negative heads are clamped to 0, so the lookup returns the table's first
                // coefficient.
                if (given < 0)
                {
                    given = 0;
                }
                // XorY = 2 means column 1 (head) is given and column 2 (coefficient) is returned.
                GetTableItem(2, given, ref C, Tbl, ref Txy, ref ErrorFlg);
                Qp.WCi = C;
                switch (Qp.sType.TrimX().ToUpperInvariant())
                {
                    case "FRMOTWRVN":
                        //WeirVnotchFlowCalc
                        Qp.VC = Qp.WCi;
                        break;
                    case "FRMOTWRVR":
                    case "FRMOTWEIRRECT":
                        //WeirVerticalRectangular
                        Qp.WC = Qp.WCi;
                        break;
                    case "FRMOTWRXY":
                        //WeirXYFlowCalc
                        Qp.Cxy = Qp.WCi;
                        break;
                }
            }
        }

        /// <summary> This subroutine locates the crest elevation in the X|Y|
        ///data table4 and returns the left and right X|Y data pairs.
        ///AS Elevation    Index to X_L  Index to X_R  X-value of U/S El  X_L     X_R
        ///________________________________________________________________________
        ///765    76.5           1            12              1               0       45.0
        ///764    75.3           1            11              .29             .29     43.7
        ///INTERPOLATING 
        ///756    72.5           1            7*              .63            3.89     39.08 
        ///750    70.0           1            3               .915           7.09     35.8 
        ///745.9  68.6           1            2*              .915          8.645     34.245
        ///INTERPOLATING X_L
        ///745    68.75          1            2*              .915          8.225     34.245   
        ///________________________________________________________________________
        ///______________The ASs must be in ascending order.____________________
        ///Rquired shared variables
        ///USelev    = U/S downstream elevation (CREST ELEVATION in v 5.0)
        ///Ymin     = Minimum elevation in the|data pairs selected for a weir.
        ///Q        = Flow variable
        ///</summary>
        /// <param name="USelev">U/S downstream elevation (CREST ELEVATION in v 5.0)</param>
        /// <param name="GOTCHA"></param>
        /// <param name="X_L">void, multiple assignment</param>
        /// <param name="X_R">void, multiple assignment</param>
        /// <param name="L_End">void, multiple assignment</param>
        /// <param name="R_End">void, multiple assignment</param>
        /// <param name="Tbl"></param>
        /// <param name="Txy"></param>
        /// <param name="Qp"></param>
        private void INTRSECT(ref double USelev, ref int GOTCHA, ref double X_L, ref double X_R, 
            ref int L_End, ref int R_End, ref int Tbl, ref double[,,] Txy, ref CalcOutletType Qp)
        {
            double X = 0;
            double yUp = 0;
            double xDn = 0;
            double xUp = 0;
            double crest = 0;
            int counter = 0;
            int L_Test = 0;
            int R_Test = 0;
            string ryMin = null;
            double yminsave = 0;
            // The driving water surface is tailwater for reverse flow, otherwise headwater.
            if (Qp.Qreverse == -1)
            {
                USelev = Qp.TW;
            }
            else
            {
                USelev = Qp.Elev;
            }
            // Row 0, column 1 holds the point count. In other rows, column 1 is X and column 2 is
            // elevation.
            Qp.Elast = (int) Txy[Tbl, 0, 1];

            L_End = 0;
            R_End = 0;
            GOTCHA = 0;

            // An earlier no-flow flag returns with L_End, R_End and GOTCHA at 0.
            if (Qp.Qflg == -1)
            {
                return;
            }
            yminsave = Convert.ToDouble(Qp.Ymin);
            ryMin = yminsave.ToString();
            ryMin = string.Empty;

            // The profile's end points bound the weir. A water surface more than 0.001 above
            // either end would spill past the described section and is fatal.
            if (USelev - Txy[Tbl, 1, 2] > .001)
            {
                Qp.Qflg = -2;
                Qp.Q = 0;
                Qp.Mesg = "Fatal Error: OUT OF RANGE: W.S. above left end";
                return;
            }

            if (USelev - Txy[Tbl, Qp.Elast, 2] > .001)
            {
                Qp.Qflg = -2;
                Qp.Q = 0;
                Qp.Mesg = "Fatal Error: OUT OF RANGE: W.S. above right end";
                return;
            }

            // Below Qp.Ymin no flow passes. Within 0.001 of it the state is zero flow without
            // error. Both cases set GOTCHA so the caller stops.
            if(USelev < Qp.Ymin)
            {
                Qp.Qflg = -1;
                Qp.Mesg = "E < Y min=" + ryMin;
                GOTCHA = 1;
                return;
            }

            if(System.Math.Abs(USelev - Qp.Ymin) <= .001)
            {
                Qp.Qflg = 0;
                Qp.Mesg = "E = Y min=" + ryMin;
                GOTCHA = 1;
                return;
            }

            L_Test = 0;
            R_Test = 0;
            // L_End becomes the first point from the left lying strictly below the water surface.
            // The next loop finds R_End, the first such point from the right.
            for (counter = 1; counter <= Qp.Elast; counter++)
            {
                if (L_Test != 1 && Txy[Tbl, counter, 2] < USelev)
                {
                    L_End = counter;
                    L_Test = 1;
                }
            }
            for (counter = Qp.Elast; counter >= 1; counter--)
            {
                if (R_Test != 1 && Txy[Tbl, counter, 2] < USelev)
                {
                    R_End = counter;
                    R_Test = 1;

                }
            }

            // Interpolates on the segment from point L_End − 1 to L_End for the X where elevation
            // equals USelev. Despite the names, xUp and yUp are X values, and xDn and crest are
            // elevations. Example: points (0, 10) and (4, 6) with USelev = 8 give X = 0 + (8 − 10)
            // / (6 − 10) × 4 = 2.
            xUp = Txy[Tbl, L_End - 1, 1];
            yUp = Txy[Tbl, L_End, 1];
            xDn = Txy[Tbl, L_End - 1, 2];
            crest = Txy[Tbl, L_End, 2];
            X = USelev;

            // If elevations are equal, give X any value; I selected xup.
            if(System.Math.Abs(crest - xDn) < .000001)
            {
                 X = xUp;
            }
            else
            {
                X = xUp + (X - xDn) / (crest - xDn) * (yUp - xUp);
            }
            X_L = X;

            // For right side X position. Use R_Test equal R_End from above.
            xUp = Txy[Tbl, R_End, 1];
            yUp = Txy[Tbl, R_End + 1, 1];
            xDn = Txy[Tbl, R_End, 2];
            crest = Txy[Tbl, R_End + 1, 2];
            X = USelev;

            if(System.Math.Abs(crest - xDn) < .000001)
            {
                X = xUp;
            }
            else
            {
                X = xUp + (X - xDn) / (crest - xDn) * (yUp - xUp);
            }
            X_R = X;
        }

        /// <summary>
        /// Linear interpolation in table Tbl. XorY = 1 looks up column 1 from column 2; any other
        /// value looks up column 2 from column 1. Given values beyond the first or last row are
        /// clamped to those rows, with no extrapolation. The given column must rise with row number
        /// for the search to work.
        /// </summary>
        private void GetTableItem(int XorY, double Given, ref double Solution, int Tbl, ref double[,,] Txy, ref int ErrorFlg)
        {
            double X = 0;
            double Y = 0;
            double priorVar = 0;
            int maxVAR = 0;
            int lcount = 0;
            int given_column = 0;
            int solution_column = 0;
            Solution = 0;

            if (XorY == 1)
            {
                given_column = 2;
                solution_column = 1;
            }
            else
            {
                given_column = 1;
                solution_column = 2;
            }
            maxVAR = (int) Txy[Tbl, 0, 1];
            if (Given <= Txy[Tbl, 1, given_column])
            {
                Solution = Txy[Tbl, 1, solution_column];
                return;
            }
            if (Given >= Txy[Tbl, maxVAR, given_column])
            {
                Solution = Txy[Tbl, maxVAR, solution_column];
                return;
            }
            for (lcount = 1; lcount <= maxVAR; lcount++)
            {
                // The first row whose given value exceeds Given brackets it with the row before:
                // rows (0.5, 3.0) and (1.0, 3.2) with Given 0.75 return 3.1. Setting lcount past
                // maxVAR stops the loop.
                if (Txy[Tbl, lcount, given_column] > Given)
                {
                    priorVar = Txy[Tbl, lcount - 1, given_column];
                    X = Txy[Tbl, lcount, given_column];
                    Y = Txy[Tbl, lcount - 1, solution_column];
                    double YY = Txy[Tbl, lcount, solution_column];
                    Solution = Y + (Given - priorVar) / (X - priorVar) * (YY - Y);
                    lcount = maxVAR + 1;
                }
            }

        }
        /// <summary>
        /// Builds Qp.Mesg from the heads and free flow of the last weir calculation. For reverse
        /// flow it also negates Qp.Q.
        /// </summary>
        private void SetWeirMessage(ref CalcOutletType Qp, ref double Q1, ref double USHW, ref double DSDIFF)
        {
            string sC = null;
            double ato = 0;
            string sDUM3 = null;
            string sDUM4 = null;
            string sDUM2 = null;
            double dumvel = 0;
            string sK = null;
            string sDUM1 = null;
            string sUSHW = null;
            string sDumln = null;
            string sWCi = null;
            string sWki = null;
            
            // Fields are joined with an extra space for X/Y weirs, for reverse flow, or when
            // either table is off; otherwise with none.
            if (Qp.sType.TrimX().ToUpperInvariant() == "FRMOTWRXY" || !Qp.WeirTableC || !Qp.WeirTableS || Qp.Qreverse == -1)
            {
                sDumln = " ";
            }
            else
            {
                sDumln = "";
            }

            sWCi = Qp.WCi.ToString();
            sWki = Qp.Wki.ToString();
            sUSHW = USHW.ToString();
            // A downstream head below -1000 is shown as a free outfall instead of a number.
            if (DSDIFF < -1000)
            {
                sDUM2 = "free out";
            }
            else
            {
                sDUM2 = DSDIFF.ToString();
            }

            // Reverse flow swaps the two head strings and shows the free flow with a negative
            // sign.
            if (Qp.Qreverse == -1)
            {
                SwapString(ref sUSHW, ref sDUM2);
                dumvel = -Q1;
            }
            else
            {
                dumvel = Q1;
            }
            // X/Y weirs report maximum heads and averaged coefficients, and leave out the free
            // flow.
            if (Qp.sType.TrimX().ToUpperInvariant() == "FRMOTWRXY")
            {
                sDUM1 = "Max.H=";
                sDUM3 = " ";
                sDUM2 = "Max.Htw=" + sDUM2;
                sDUM4 = "Cavg=";
                sK = "Kavg=";
            }
            else
            {
                sDUM4 = "C=";
                sK = "K=";
                sDUM1 = "H=";
                sDUM3 = "Qfree=" + dumvel.ToString();
                sDUM2 = "Htw=" + sDUM2;

            }
            Qp.Mesg = sDUM1 + sUSHW + ";" + sDumln + sDUM2 + ";" + sDumln + sDUM3;
            if (Qp.WeirTableC)
            {
                Qp.Mesg = sDUM4 + sWCi + ";" + sDumln + Qp.Mesg.TrimX();
            }

            // The submergence factor is appended only with a submergence table and a tailwater
            // above -88887.
            if (Qp.WeirTableS && Qp.TW > -88887)
            {
                Qp.Mesg = Qp.Mesg.TrimX() + sDumln + sK + sWki;
            }
            if (Qp.Qreverse == -1)
            {
                // The equations give positive flows, so this negation is what makes each calling
                // weir return reverse discharge as a negative Q.
                Qp.Q = -Qp.Q;
                Qp.Mesg = "REVERSE: " + Qp.Mesg.TrimX();
            }
            else
            {
                ato = System.Math.Round(Qp.Elev - Qp.InvertElevation, 6);
                sC = ato.ToString();
            }
        }

        /// <summary>
        /// Reduces the free-flow Qp.Q when tailwater is above the crest. Qp.Wki ends as the table
        /// reduction factor when a submergence table is used, and as 1 otherwise.
        /// </summary>
        private void SubmergedWeir(ref CalcOutletType Qp, double pwr, int Tbl, ref double[,,] Txy,
                                ref double Q1, ref double USHW, ref double DSDIFF, ref double CrestElev)
        {
            int ErrorFlg = 0;
            double Drown = 0;
            int flag = 0;
            flag = 0;
            Qp.Wki = 1;

            // Heads are measured over CrestElev, with tailwater as the upstream side for reverse
            // flow. A downstream head at or below 0 means free flow: flag -1 skips any reduction,
            // and the head is reported as 0.
            if (Qp.Qreverse == -1)
            {
                DSDIFF = System.Math.Round(Qp.Elev - CrestElev, 6);
                USHW = System.Math.Round(Qp.TW - CrestElev, 6);
                if (DSDIFF <= 0)
                {
                    flag = -1;
                    DSDIFF = 0;
                }
            }
            else
            {
                DSDIFF = System.Math.Round(Qp.TW - CrestElev, 6);
                USHW = System.Math.Round(Qp.Elev - CrestElev, 6);
                if (DSDIFF <= 0)
                {
                    flag = -1;
                    DSDIFF = 0;
                }
            }

            // Q1 keeps the free flow for the message before any reduction.
            Q1 = Qp.Q;

            // No upstream head, or equal heads on both sides, leaves nothing to drive the flow, so
            // Q is 0.
            if (USHW < .000001 || System.Math.Abs(USHW - DSDIFF) < .000001)
            {
                Qp.Q = 0;
                Qp.Wki = 1;
                return;
            }

            if (flag == 0)
            {
                if (Qp.WeirTableS)
                {
                    // Table Tbl + 1 maps the submergence ratio H2/H1 to a reduction factor.
                    GetTableItem(2, DSDIFF / USHW, ref Drown, Tbl + 1, ref Txy, ref ErrorFlg);
                    Qp.Wki = Drown;
                    Qp.Q = Q1 * Qp.Wki;
                    return;
                }
                // Same reduction form as the riser, with pwr matching the weir's head exponent.
                // For pwr 2.5 and ratio 0.5 the factor is about 0.928.
                Qp.Q = Q1 * System.Math.Pow(1 - System.Math.Pow(DSDIFF / USHW, pwr), 0.385);
                
            }
        }
        /// <summary>
        /// Copies profile points L_End..R_End into XC/YC starting at index 2, with the left and
        /// right water-surface crossings at index 1 and Qp.NX. Example: L_End = 3 and R_End = 5
        /// fill indices 2 to 4 and give NX = 5, so the caller sums four segments. The arrays need
        /// at least R_End − L_End + 4 elements.
        /// </summary>
        private void XYC(ref double USelev, ref double[] XC, ref double[] YC, ref double X_L, ref double X_R, ref int L_End,
                                    ref int R_End, ref CalcOutletType Qp, ref int Tbl, ref double[,,] Txy)
        {
            int counter = 0;
            int NXcount = 0;

            XC[1] = X_L;
            YC[1] = USelev;
            NXcount = 1;
            for (counter = L_End; counter <= R_End; counter++)
            {
                NXcount++;
                XC[NXcount] = Txy[Tbl, counter, 1];
                YC[NXcount] = Txy[Tbl, counter, 2];
            }
            Qp.NX = NXcount + 1;
            XC[Qp.NX] = X_R;
            YC[Qp.NX] = USelev;
        }



    }
}
