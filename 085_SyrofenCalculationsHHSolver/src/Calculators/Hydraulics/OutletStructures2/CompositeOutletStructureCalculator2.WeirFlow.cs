/*
 * Computes weir-type flows for composite outlet structures on the shared record Qp along two
 * paths. The riser path picks between a weir equation, an orifice result and a transition
 * interpolation. The irregular-crest path is driven by the point table Txy, indexed [table, row,
 * column], where row 0 column 1 holds the row count and data rows start at 1. It runs INTRSECT to
 * find where the water surface crosses the section, then XYC to build the wetted polyline. It then
 * sums per-segment weir flows, each with a coefficient from GetWeirC and a reduction from
 * SubmergedWeir, before SetWeirMessage formats the report. Geometry sits in table Tbl,
 * coefficients in Tbl+1 and submergence factors in Tbl+2.
 */
namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2
{
    using System;
    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Calculations.HHSolver.Library;
    using Syrofen.Calculations.HHSolver.Support;
    using Syrofen.Support.Support;

    public partial class CompositeOutletStructureCalculator2 : HHCalculatorBase
    {
        /// <summary>
        /// Selects riser weir versus orifice flow, setting Qp.Q, Qp.Mesg and WorfType (1 for weir,
        /// 2 for orifice). It returns early inside the transition band without changing WorfType.
        /// </summary>
        void WeirToOrificeFlowCalc(ref CalcOutletType Qp, ref Int32 WorfType)
        {
            const double GRAV2 = 64.348;
            String sELEV;
            String sHW;
            Double Q1;
            String sHMsg;
            Double hh;
            Int32 ErrFlg = 0;
            String sWSWR;
            Double hwws;
            Double wshw;
            Double wswr;
            String sDIFF;
            Double weirFlow = 0.0;

            // DrownZone is zeroed here, so the later test Invert - DrownZone >= TW reduces to
            // Invert >= TW.
            Qp.DrownZone = 0.0;
            Engine.Current.Outfall.WeirAdjustWarning = "";
            // Same gate as the transition test in RiserCalculator, but reverse flow is judged by
            // Qreverse != -1. A zero TransitionHeight is excluded before it is used as a divisor.
            if (Qp.InvertElevation >= Qp.TW && Qp.TailwaterIsConstant || !Qp.TailwaterIsConstant)
            {
                if (Qp.WeirControlsAtFirstTransition && Qp.Elev >= Qp.TransitionElevation && Qp.Elev <= Qp.TransitionElevation + Qp.TransitionHeight && Qp.Qreverse != -1 && Qp.TransitionHeight != 0)
                {
                    // Example: transition at 100, height 2, Q1 10, Q2 20 and Elev 101 give 10 +
                    // 0.5·10 = 15.
                    Qp.Q = Math.Round(Qp.Q1 + ((Qp.Elev - Qp.TransitionElevation) / Qp.TransitionHeight) * (Qp.Q2 - Qp.Q1), 6, MidpointRounding.AwayFromZero);
                    hh = Math.Round(Qp.Elev - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
                    sHMsg = hh.ToString();
                    Qp.Mesg = "Transition: H =" + sHMsg;
                    return;
                }
            }

            wshw = 0.0;
            wswr = 0.0;
            hwws = 0.0;
            sWSWR = "";
            // In reverse flow, weirFlow stays 0.0 and the submergence values stay 0.
            if (!Qp.HasReverseFlow)
            {
                // Free weir flow is WC·Lw·(Elev - Invert)^1.5 using the unrounded head; for
                // example WC 3, Lw 4 and head 1 give 12.
                weirFlow = Qp.WC * Qp.Lw * Math.Pow(Qp.Elev - Qp.InvertElevation, 1.5);

                sWSWR = weirFlow.ToString();
                if (Qp.RiserUseSubmergedWeirEquation)
                {
                    wshw = Math.Round(Qp.Elev - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
                    wswr = Math.Round(Qp.TW - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
                    // The flow is reduced only when tailwater is above the crest yet below the
                    // headwater; with heads 1 and 0.5 the factor is about 0.845.
                    if (wshw > wswr && wswr > 0)
                    {
                        hwws = Math.Pow((1.0 - Math.Pow(wswr / wshw, 1.5)), 0.385);
                        weirFlow = hwws * weirFlow;
                    }
                }
            }

            // Qp.Q after this call is taken as the orifice flow and saved as Q1. The entrance
            // velocity Q/Area and the loss K·V²/64.348 are derived from it.
            ComputeFlowForOrificeArea(ref Qp, ref ErrFlg);
            Qp.RiserEntranceVelocity = Qp.Q / Qp.Area;
            Qp.RiserEntranceHeadLoss = Qp.RiserEntraceVelocityLossCoefficient * Math.Pow(Qp.RiserEntranceVelocity, 2.0) / GRAV2;


            sHW = Qp.RiserEntranceHeadLoss.ToString();
            Q1 = Qp.Q;
            hh = Math.Round(Qp.Elev - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
            sELEV = hh.ToString();
            sDIFF = wswr.ToString();
            Qp.Q = Q1;
            WorfType = 2;

            // 0 - 1 is -1, so this holds whenever the message contains "H =".
            if (Qp.Mesg.IndexOf("H =") > 0 - 1)
            {
                Qp.Mesg = "Orifice: " + Qp.Mesg.Trim() + "; Riser orifice equation controlling.";
            }

            // The weir controls when its flow does not exceed the orifice flow and Qreverse is not
            // -1. Otherwise Qp.Q stays at the orifice flow with WorfType 2.
            if (weirFlow <= Q1 && Qp.Qreverse != -1)
            {
                Qp.Q = weirFlow;
                WorfType = 1;
                // With DrownZone 0, this asks whether tailwater is at or below the crest. If the
                // submerged checks below do not match, the message reports plain weir flow.
                if ((Qp.InvertElevation - Qp.DrownZone) >= Qp.TW)
                {
                    if (Qp.RiserUseSubmergedWeirEquation && wshw > wswr && wswr > 0)
                    {
                        Qp.Mesg = "FULLY CHARGED RISER: WEIR H1 =" + sELEV + "; H2=" + sDIFF + "; Qfree=" + sWSWR;
                        return;
                    }

                    if (!(Qp.RiserUseSubmergedWeirEquation) && wshw > wswr && wswr > 0)
                    {
                        Qp.Mesg = "FULLY CHARGED RISER: Submerged Weir Eq.=OFF; Kev=" + Qp.RiserEntraceVelocityLossCoefficient.ToString("0.###") + "; Hev=" + sHW;
                        return;
                    }

                    Qp.Mesg = "Weir: H =" + sELEV;
                    return;
                }

                if (Qp.RiserUseSubmergedWeirEquation && wshw > wswr && wswr > 0)
                {
                    Qp.Mesg = "FULLY CHARGED RISER: WEIR H1 =" + sELEV + "; H2=" + sDIFF + "; Qfree=" + sWSWR;
                    return;
                }

                if (!(Qp.RiserUseSubmergedWeirEquation) && wshw > wswr && wswr > 0)
                {
                    Qp.Mesg = "FULLY CHARGED RISER: Submerged Weir Eq.=OFF; Kev=" + Qp.RiserEntraceVelocityLossCoefficient.ToString("0.###") + "; Hev=" + sHW;
                    return;
                }

                // Reached with tailwater above the crest when no submerged message applied.
                Qp.Mesg = "FULLY CHARGED RISER: ADJUSTED TO WEIR: H =" + sELEV;
                Engine.Current.Outfall.WeirAdjustWarning = String.Empty;
            }
        }

        /// <summary>
        /// Flow over an irregular crest described by table Tbl: it finds the wetted span, splits it
        /// into straight segments and sums one weir flow per segment. Each segment uses its mean
        /// elevation as the crest. For example, points at elevations 8 and 6, 2.5 apart, give crest
        /// 7; with water at 8 that is head 1 and flow Cxy·2.5·1.
        /// </summary>
        void WeirXYFlowCalc(ref CalcOutletType Qp, ref double[] YC, ref double[] XC, ref double[,,] Txy, ref Int32 Tbl)
        {
            Double WeirLen;
            String XCi;
            Double crestElev;
            Double hw = 0.0;
            Double tw = 0.0;
            Double Q1 = 0.0;
            Double QT;
            String sWIDTH;
            Double USelev = 0.0;
            Int32 GOTCHA;
            Double X_L = 0.0;
            Int32 i;
            Double X_R = 0.0;
            Double weirtwh;
            Int32 L_End = 0;
            Int32 R_End = 0;
            Double totcwl;
            Double sumcwl;

            // find wetted
            GOTCHA = 0;
            // GOTCHA 1 means the surface is at or below the lowest point Ymin. Qflg and Mesg are
            // already set, so nothing more is computed.
            INTRSECT(ref USelev, ref GOTCHA, ref X_L, ref X_R, ref L_End, ref R_End, ref Tbl, ref Txy, ref Qp);
            if (GOTCHA == 1)
            {
                GOTCHA = 0;
                return;
            }

            // Catches the Qflg values -1 and -2 set before or inside INTRSECT.
            if (Qp.Qflg < 0)
            {
                return;
            }

            Qp.Q = 0.0;
            XYC(ref USelev, ref XC, ref YC, ref X_L, ref X_R, ref L_End, ref R_End, ref Qp, ref Tbl, ref Txy);

            sumcwl = 0.0;
            totcwl = 0.0;
            weirtwh = 0.0;
            Qp.Q = 0.0;
            i = 1;

            // do iteration
            while (i <= Qp.NX - 1)
            {
                // A segment endpoint above the surface means the wetted area is split. The error
                // is recorded, and i jumps past NX to leave the loop.
                if (USelev < YC[i] || USelev < YC[i + 1])
                {
                    Qp.Qflg = -2;
                    Qp.Mesg = "Fatal Error: OUT OF RANGE: Split flow";
                    i = Qp.NX + 1;
                    Engine.Current.DataOK = -1;

                    Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.OutletStructure2OutOfRange, ((ICloneable<IDataHeader>)Qp.FormCurrent).Clone());
                }
                else
                {
                    crestElev = (YC[i] + YC[i + 1]) / 2;
                    WeirLen = XC[i + 1] - XC[i];
                    QT = USelev - crestElev;
                    // The coefficient table is Tbl + 1; SubmergedWeir adds one more, so the
                    // submergence table is Tbl + 2.
                    GetWeirC(ref Qp, ref crestElev, ref Txy, Tbl + 1);
                    Qp.Q = Qp.Cxy * WeirLen * Math.Pow(QT, 1.5);
                    SubmergedWeir(ref Qp, 1.5, Tbl + 1, ref Txy, ref Q1, ref tw, ref hw, ref crestElev);
                    // These are running totals: summed flow, length-weighted coefficient and
                    // length-weighted submergence factor.
                    sumcwl = sumcwl + Qp.Q;
                    totcwl = totcwl + (WeirLen * Qp.Cxy);
                    weirtwh = weirtwh + (WeirLen * Qp.Wki);
                }

                i++;
            }

            // correct with average WC & weirTW
            Qp.Q = sumcwl;
            WeirLen = (XC[Qp.NX] - XC[1]);
            // Width-weighted averages replace WCi and Wki only when a coefficient table is used.
            // For example, two segments of 2.5 with C 3.0 and 3.2 average to 3.1.
            if (WeirLen > 0 && Qp.WeirTableC)
            {
                Qp.WCi = totcwl / WeirLen;
                Qp.Wki = weirtwh / WeirLen;
            }

            // hw and tw are recomputed from the invert before the message, discarding the values
            // SubmergedWeir wrote into them.
            if (Qp.Qreverse == -1)
            {
                hw = Math.Round(Qp.Elev - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
                tw = Math.Round(Qp.TW - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
            }
            else
            {
                hw = Math.Round(Qp.TW - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
                tw = Math.Round(Qp.Elev - Qp.InvertElevation, 6, MidpointRounding.AwayFromZero);
            }

            SetWeirMessage(ref Qp, ref Q1, ref tw, ref hw);
            if (Qp.Qflg == 0)
            {
                WeirLen = (XC[Qp.NX] - XC[1]);
                sWIDTH = WeirLen.ToString();
                XCi = "W(ft)=" + sWIDTH;
                Qp.Mesg = (Qp.Mesg.TrimX() + "; " + XCi.TrimX());
            }
        }

        /// <summary>
        /// With a coefficient table, looks up the coefficient at the depth of the upstream surface
        /// above CrestElev, clamped to at least 0. It stores the result in WCi and in the field
        /// matching the structure type code (VC, WC or Cxy); other codes set only WCi. Without a
        /// table nothing changes.
        /// </summary>
        void GetWeirC(ref CalcOutletType Qp, ref double CrestElev, ref double[,,] Txy, int Tbl)
        {
            Int32 ErrFlg = 0;
            Double c_ws = 0.0;
            Double ws;

            if (Qp.WeirTableC)
            {
                if (Qp.HasReverseFlow)
                {
                    ws = Math.Round(Qp.TW - CrestElev, 6, MidpointRounding.AwayFromZero);
                }
                else
                {
                    ws = Math.Round(Qp.Elev - CrestElev, 6, MidpointRounding.AwayFromZero);
                }

                if (ws < 0)
                {
                    ws = 0.0;
                }

                // XorY 2 searches column 1 (depth) and returns column 2 (coefficient), clamped at
                // the table ends.
                GetTableItem(2, ws, ref c_ws, Tbl, ref Txy, ref ErrFlg);
                Qp.WCi = c_ws;
                switch (Qp.sType.TrimX().ToUpperInvariant())
                {
                    case "FRMOTWRVN":
                        {
                            Qp.VC = Qp.WCi;
                            break;
                        }
                    case "FRMOTWRVR":
                    case "FRMOTWEIRRECT":
                        {
                            Qp.WC = Qp.WCi;
                            break;
                        }
                    case "FRMOTWRXY":
                        {
                            Qp.Cxy = Qp.WCi;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Locates where the water surface (TW when Qreverse is -1, else Elev) meets the
        /// cross-section in table Tbl, whose rows hold X in column 1 and elevation in column 2.
        /// L_End and R_End become the first rows from each side that lie below the surface. X_L and
        /// X_R become the interpolated crossing X values. Example: points (0,10), (5,6) and (10,10)
        /// with surface 8 give L_End = R_End = 2, X_L = 2.5 and X_R = 7.5.
        /// </summary>
        void INTRSECT(ref double USelev, ref Int32 GOTCHA, ref double X_L, ref double X_R, ref Int32 L_End, ref Int32 R_End, ref Int32 Tbl, ref double[,,] Txy, ref CalcOutletType Qp)
        {
            Double sLEFT;
            Double AA;
            Double DX;
            Double DY;
            Double sRIGHT;
            Int32 i;
            Int32 RFlg;
            Int32 LFlg;
            String sELEV;

            if (Qp.Qreverse == -1)
            {
                USelev = Qp.TW;
            }
            else
            {
                USelev = Qp.Elev;
            }

            Qp.Elast = (int)Txy[Tbl, 0, 1];
            L_End = 0;
            R_End = 0;
            GOTCHA = 0;

            // Returns with GOTCHA 0 when Qflg is already -1, after setting USelev, Elast and the
            // end indexes.
            if (Qp.Qflg == -1)
            {
                return;
            }

            sELEV = String.Empty;

            // A surface more than 0.001 above either end point is outside the section and gives
            // Qflg -2 with zero flow.
            if (USelev - Txy[Tbl, 1, 2] > 0.001)
            {
                Qp.Qflg = -2;
                Qp.Q = 0.0;
                Qp.Mesg = "Fatal Error: OUT OF RANGE: W.S. above left end";
                return;
            }

            if (USelev - Txy[Tbl, Qp.Elast, 2] > 0.001)
            {
                Qp.Qflg = -2;
                Qp.Q = 0.0;
                Qp.Mesg = "Fatal Error: OUT OF RANGE: W.S. above right end";
                return;
            }

            // A surface below Ymin gives Qflg -1, and one equal to it within 0.001 gives Qflg 0.
            // Either way GOTCHA 1 tells the caller to stop.
            if (USelev < Qp.Ymin)
            {
                Qp.Qflg = -1;
                Qp.Mesg = "E < Y min=" + sELEV;
                GOTCHA = 1;
                return;
            }

            if (Math.Abs(USelev - Qp.Ymin) <= 0.001)
            {
                Qp.Qflg = 0;
                Qp.Mesg = "E = Y min=" + sELEV;
                GOTCHA = 1;
                return;
            }

            LFlg = 0;
            RFlg = 0;
            i = 1;

            // left intersection
            while (i <= Qp.Elast)
            {
                // Only the first match is kept, so L_End is the lowest-index row below the
                // surface.
                if (LFlg != 1 && Txy[Tbl, i, 2] < USelev)
                {
                    L_End = i;
                    LFlg = 1;
                }

                i++;
            }

            // right intersection
            i = Qp.Elast;
            while (i >= 1)
            {
                if (RFlg != 1 && Txy[Tbl, i, 2] < USelev)
                {
                    R_End = i;
                    RFlg = 1;
                }

                i = i + -1;
            }

            // Left intercept point X value
            DY = Txy[Tbl, L_End - 1, 1];
            X_L = Txy[Tbl, L_End, 1];
            AA = Txy[Tbl, L_End - 1, 2];
            sLEFT = Txy[Tbl, L_End, 2];
            sRIGHT = USelev;
            // A flat edge segment uses its start X directly, avoiding a division by zero.
            if (Math.Abs(sLEFT - AA) < 0.000001)
            {
                DX = DY;
            }
            else
            {
                DX = DY + ((sRIGHT - AA) / (sLEFT - AA)) * (X_L - DY);
            }

            X_L = DX;
            // Right intercept point X value
            DY = Txy[Tbl, R_End, 1];
            X_R = Txy[Tbl, R_End + 1, 1];
            AA = Txy[Tbl, R_End, 2];
            sLEFT = Txy[Tbl, R_End + 1, 2];
            sRIGHT = USelev;
            if (Math.Abs(sLEFT - AA) < 0.000001)
            {
                DX = DY;
            }
            else
            {
                DX = DY + ((sRIGHT - AA) / (sLEFT - AA)) * (X_R - DY);
            }

            X_R = DX;
        }

        /// <summary>
        /// Linear table lookup: XorY 1 searches column 2 and returns column 1, and XorY 2 does the
        /// reverse. A Given value at or beyond either end returns that end's value. The search
        /// column must rise with row index. Example with column 1 of 0, 1, 2 and column 2 of 3.0,
        /// 3.2, 3.4: XorY 2 with Given 1.5 finds row 3 and returns 3.2 + 0.5·0.2 = 3.3.
        /// </summary>
        void GetTableItem(int XorY, double Given, ref double Solution, int Tbl, ref double[,,] Txy, ref int ErrorFlg)
        {
            Int32 i;
            Int32 iCol;
            Int32 uCol;
            Int32 sCol;
            Double sLEFT;
            Double AA;
            Double DX;
            Double DY;
            Double X_L;
            Double sRIGHT;

            Solution = 0.0;
            if (XorY == 1)
            { // XorY=1 // given X (head), Solution (xsect, crest, or invert)
                uCol = 2;
                iCol = 1;
            }
            else
            { // XorY=2 // Given XSect, crest, or invert, Solution (head)
                uCol = 1;
                iCol = 2;
            }

            sCol = (int)Txy[Tbl, 0, 1];

            if (Given <= Txy[Tbl, 1, uCol])
            { // < 1st point
                Solution = Txy[Tbl, 1, iCol];
                return;
            }

            if (Given >= Txy[Tbl, sCol, uCol])
            { // > last point
                Solution = Txy[Tbl, sCol, iCol];
                return;
            }

            i = 1;
            while (i <= sCol)
            {
                if (Txy[Tbl, i, uCol] > Given)
                {
                    DY = Txy[Tbl, i - 1, uCol];
                    X_L = Txy[Tbl, i, uCol];
                    AA = Txy[Tbl, i - 1, iCol];
                    sLEFT = Txy[Tbl, i, iCol];
                    sRIGHT = Given;
                    DX = AA + ((sRIGHT - DY) / (X_L - DY)) * (sLEFT - AA);

                    Solution = DX;
                    // Setting i past sCol ends the loop after the first larger value.
                    i = sCol + 1;
                }
                
                i++;
            }
        }

        /// <summary>
        /// Builds the report text from the coefficient WCi, the factor Wki, the heads USHW and
        /// DSDIFF and the free flow Q1, using averaged labels for the XY type code. In reverse flow
        /// it swaps the two head strings, shows -Q1, negates Qp.Q and prefixes REVERSE.
        /// </summary>
        void SetWeirMessage(ref CalcOutletType Qp, ref double Q1, ref double USHW, ref double DSDIFF)
        {
            String sG;
            String sC;
            String sK;
            String sR;
            Double btw;
            String sA;
            String sB;
            String sD;
            String sCOMMA;
            String sPARFLG;

            if (Qp.sType.TrimX().ToUpperInvariant() == "FRMOTWRXY" || !(Qp.WeirTableC) || !(Qp.WeirTableS) || Qp.Qreverse == -1)
            {
                sCOMMA = " ";
            }
            else
            {
                sCOMMA = "";
            }

            sD = Qp.WCi.ToString();
            sC = Qp.Wki.ToString();
            sA = USHW.ToString();
            // A DSDIFF below -1000 is shown as free-outfall text instead of a number.
            if (DSDIFF < -1000.0)
            {
                sB = "free out";
            }
            else
            {
                sB = DSDIFF.ToString();
            }

            if (Qp.Qreverse == -1)
            {
                SwapString(ref sA, ref sB);
                btw = -Q1;
            }
            else
            {
                btw = Q1;
            }

            if (Qp.sType.TrimX().ToUpperInvariant() == "FRMOTWRXY")
            {
                sK = "Max.H=";
                sPARFLG = " ";
                sB = "Max.Htw=" + sB;
                sR = "Cavg=";
                sG = "Kavg=";
            }
            else
            {
                sR = "C=";
                sG = "K=";
                sK = "H=";
                sPARFLG = "Qfree=" + btw.ToString();
                sB = "Htw=" + sB;
            }

            Qp.Mesg = sK + sA + ";" + sCOMMA + sB + ";" + sCOMMA + sPARFLG;
            if (Qp.WeirTableC)
            {
                Qp.Mesg = sR + sD + ";" + sCOMMA + Qp.Mesg.TrimX();
            }

            // The factor is appended only with a submergence table and TW above -88887.
            if (Qp.WeirTableS && Qp.TW > -88887)
            {
                Qp.Mesg = Qp.Mesg.TrimX() + sCOMMA + sG + sC;
            }

            if (Qp.Qreverse == -1)
            {
                Qp.Q = -(Qp.Q);
                Qp.Mesg = "REVERSE: " + Qp.Mesg.TrimX();
            }
        }

        /// <summary>
        /// Reduces Qp.Q for tailwater above CrestElev, keeping the free flow in Q1 and the factor
        /// in Wki, which is reset to 1 first. Depths are rounded to six decimals with the default
        /// to-even rounding. Tailwater at or below the crest clamps DSDIFF to 0 and leaves the flow
        /// unreduced.
        /// </summary>
        void SubmergedWeir(ref CalcOutletType Qp, double pwr, int Tbl, ref double[,,] Txy, ref double Q1, ref double USHW, ref double DSDIFF, ref double CrestElev)
        {
            double Weff = 0.0;
            Int32 ErrFlg = 0;
            Int32 warn;

            warn = 0;
            Qp.Wki = 1.0;

            if (Qp.Qreverse == -1)
            {
                DSDIFF = Math.Round(Qp.Elev - CrestElev, 6);
                USHW = Math.Round(Qp.TW - CrestElev, 6);
                if (DSDIFF <= 0)
                {
                    warn = -1;
                    DSDIFF = 0;
                }
            }
            else
            {
                DSDIFF = Math.Round(Qp.TW - CrestElev, 6);
                USHW = Math.Round(Qp.Elev - CrestElev, 6);
                if (DSDIFF <= 0)
                {
                    warn = -1;
                    DSDIFF = 0;
                }
            }

            Q1 = Qp.Q;
            // A zero or near-zero upstream depth, or equal depths, give zero flow.
            if (USHW < 0.000001 || Math.Abs(USHW - DSDIFF) < 0.000001)
            {
                Qp.Q = 0;
                Qp.Wki = 1.0;
                return;
            }

            if (warn == 0)
            {
                if (Qp.WeirTableS)
                {
                    // The factor comes from the table at the ratio DSDIFF/USHW, for example 0.5.
                    // Without a table it is (1 - 0.5^pwr)^0.385 ≈ 0.845 with pwr 1.5.
                    GetTableItem(2, DSDIFF / USHW, ref Weff, Tbl + 1, ref Txy, ref ErrFlg);
                    Qp.Wki = Weff;
                    Qp.Q = Q1 * Qp.Wki;
                }
                else
                {
                    Qp.Q = Q1 * (Math.Pow((1.0 - (Math.Pow(DSDIFF / USHW, pwr))), 0.385));
                }
            }
        }

        /// <summary>
        /// Builds the wetted polyline in XC/YC starting at index 1: the left crossing at the
        /// surface, table rows L_End through R_End, then the right crossing. The point count is
        /// stored in NX. For the INTRSECT example this gives X 2.5, 5, 7.5, Y 8, 6, 8 and NX 3.
        /// </summary>
        void XYC(ref double USelev, ref double[] XC, ref double[] YC, ref double X_L, ref double X_R, ref int L_End, ref int R_End, ref CalcOutletType Qp, ref int Tbl, ref double[,,] Txy)
        {
            Int32 i;
            Int32 elast;

            XC[1] = X_L;
            YC[1] = USelev;
            elast = 1;
            i = L_End;
            while (i <= R_End)
            {
                elast = elast + 1;
                XC[elast] = Txy[Tbl, i, 1];
                YC[elast] = Txy[Tbl, i, 2];
                i = i + 1;
            }

            Qp.NX = elast + 1;
            XC[Qp.NX] = X_R;
            YC[Qp.NX] = USelev;
        }
    }
}
