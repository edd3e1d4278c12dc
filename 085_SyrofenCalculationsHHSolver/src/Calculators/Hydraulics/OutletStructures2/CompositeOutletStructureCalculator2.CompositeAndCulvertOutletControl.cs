using System;
using System.Windows.Forms;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Free.Support;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2
{
    public partial class CompositeOutletStructureCalculator2 : HHCalculatorBase
    {
        //private methods

        private void GetOutlet(ref CalcOutletType Qp, ref CalcDataType TWqp, ref CalcOutletType[] OutletX, int S, ref int E)
        {
            // Tailwater, elevation and reverse state belong to the running solve, not the outlet
            // template, so they are saved before the clone and put back on the copy.
            TempTW = Qp.TW;
            TempElev = Qp.Elev;
            TempQReverse = Qp.Qreverse;

            // Qp is replaced by a clone, so edits to Qp never reach OutletX[S].
            Qp = OutletX[S].Clone();

            Qp.Emin = Engine.Current.Outfall.Emin;
            Qp.Emax = Engine.Current.Outfall.Emax;
            Qp.Eincr = Engine.Current.Outfall.Eincr;

            Qp.TW = TempTW;
            Qp.Elev = TempElev;
            Qp.Qreverse = TempQReverse;
            Qp.E = E;
            Qp.S = S;

            // The tailwater just restored is overwritten at once by the value from TWqp.
            Qp.TW = TWqp.OTL.TW;

        }

        public void ComputeComposite(ref int E, int S, ref double Qprecedence, ref int TWmnBreaks, ref int sCN, ref string[,] D, ref double[,] QC, ref int[,] QCerr, ref CalcOutletType[] OutletX, ref CalcOutletType Qp)
        {
            string P_Sign = null;

            int UsedInPrecedence = 0;

            // Any tailwater switchback makes this elevation unusable; the combined row is marked
            // out of range with flag -2 and zero flow before any outlet is summed.
            if (TWmnBreaks > 0)
            {
                Qp.Q = 0;
                Qp.Qflg = -2;
                D[sCN, E] = "OUT OF RANGE (TW SWITCHBACKS)";
                QC[sCN, E] = Qp.Q;
                QCerr[sCN, E] = Qp.Qflg;
                return;
            }

            // Outlets that another outlet uses as tailwater or precedence source are not added
            // again, so a linked pair is counted once.
            Check_It(S, ref UsedInPrecedence, ref OutletX);

            if (UsedInPrecedence == 0)
            {
                // The first outlet in a row gets no separator; later ones are joined with " + ".
                if (string.IsNullOrEmpty(D[sCN, E]))
                {
                    P_Sign = "";
                }
                else
                {
                    P_Sign = " + ";
                }
                Add_Comp(ref E, S, ref Qprecedence, ref P_Sign, ref sCN, ref D, ref QC, ref QCerr, ref OutletX, ref Qp);
                //'copy sCN into the next data row...this contains the current summed data...and will have the following outlet added , etc...
                QC[sCN, E] = Qprecedence;

                QCerr[sCN, E] = Qp.Qflg;
            }

        }

        public void Check_It(int S, ref int UsedInPrecedence, ref CalcOutletType[] OutletX)
        {
            string IDsxTW = null;
            string IDsxOut = null;
            string IDsx = null;

            UsedInPrecedence = 0;
            
            IDsx = OutletX[S].IDOut.TrimX();

            // Slot 0 and the last slot are not scanned; the loop covers 1 to nOutlets-1.
            for (int i = 1; i <= Engine.Current.Outfall.nOutlets - 1; i++)
            {
                IDsxTW = OutletX[i].IDTW.TrimX();

                // Only IDs beginning with "TW" count as links, and both sides must carry that
                // prefix.
                if ((IDsx == IDsxTW) && (OutletX[S].ID.IndexOf("TW") == 0) && (OutletX[i].ID.IndexOf("TW") == 0))
                {
                    UsedInPrecedence = 1;
                }

                IDsxOut = OutletX[i].ID.TrimX();
                // S != i stops an outlet from matching its own ID.
                if ((IDsx == IDsxOut) && (S != i) && (OutletX[S].ID.IndexOf("TW") == 0) && (OutletX[i].ID.IndexOf("TW") == 0))
                {
                    UsedInPrecedence = 1;
                }
            }
        }

        public void Add_Comp(ref int E, int S, ref double Qprecedence, ref string P_Sign, ref int sCN, ref string[,] D, ref double[,] QC, ref int[,] QCerr, ref CalcOutletType[] OutletX, ref CalcOutletType Qp)
        {

            // Row nOutlets+1 holds the running sum of all outlets at elevation E.
            sCN = Engine.Current.Outfall.nOutlets + 1;

            // A negative flag on either the total or the outlet stops the plain sum; the total's
            // own flag takes priority when both are negative.
            if (QCerr[sCN, E] < 0 || QCerr[S, E] < 0)
            {
                int errSYY = 0;

                if (QCerr[sCN, E] < 0) { errSYY = QCerr[sCN, E]; } else { errSYY = QCerr[S, E]; };

                switch (errSYY) 
                {
                    // Other negative flags leave Qprecedence and the text unchanged.
                    default : break;
                    // Flag -1 means no flow from that side: the other side's flow and flag are
                    // kept unchanged, and when the total was the empty side it takes the outlet's
                    // text too.
                    case -1:
                        if (QCerr[sCN, E] < 0)
                        {
                            Qprecedence = QC[S, E];
                            D[sCN, E] = D[S, E];
                            Qp.Qflg = QCerr[S, E];
                        }
                        else {
                            Qprecedence = QC[sCN, E];
                            Qp.Qflg = QCerr[sCN, E];
                        }
                        break;
                    // Flag -2 zeroes the combined flow for this elevation and marks it out of
                    // range.
                    case -2:
                        Qprecedence = 0;
                        if (QCerr[sCN, E] < 0) { Qp.Qflg = QCerr[sCN, E]; } else { Qp.Qflg = -2; }
                        SetOutRange(ref sCN, ref E, ref D);
                        break;
                }
            
            }
            else 
            {
                Qprecedence = QC[S, E] + QC[sCN, E];
                // Only outlets switched on add their description; their flow is summed either way.
                if (OutletX[S].On_Renamed == 1) 
                { 
                    D[sCN, E] = D[sCN, E] + P_Sign + D[S, E]; 
                }
            }
        }

        public void SetOutRange(ref int syy, ref int eyy, ref string[,] D)
        {
            // Existing text is kept; the label is only written into an empty cell.
            if (string.IsNullOrEmpty(D[syy, eyy].TrimX())) { D[syy, eyy] = "OUT OF RANGE"; }
        }

        private void CALC_CLVT(string IDsx, ref CalcOutletType Qp, int Esolve, ref double Qflow, ref double HWcontrolElev, int SeriesReverse, ref int ClvtInletControl)
        {
            //INPUT : Qp, Esolve,Qflow
            //OUTPUT : Qp.strHW, Qflg,Qreverse

            string MesgHeadLoss = null;

            // Kept so the riser-loss test below compares against the pool level before
            // CALC_CLVTCalculation may overwrite Elev with the structure headwater.
            Qp.KeepedElevation = Qp.Elev; //store initial elev for future use i.e. in cases of simultan CLVT, adding extra HEV for backwater

            Qp.RiserEntranceHeadLoss = 0;
            CALC_CLVTCalculation(ref IDsx, ref Qp, ref Esolve, ref Qflow, ref HWcontrolElev, ref SeriesReverse, ref ClvtInletControl);

            //'add HEAD_LOSS vertical riser shaft velocity loss
            if (Qp.RiserEntraceVelocityLossCoefficient > 0 & Qp.ConnectedRiserArea > 0)
            {
                Qp.RiserEntranceVelocity = Qp.Q / Qp.ConnectedRiserArea;
                // Velocity head times the loss coefficient, using g = 32.174 ft/s²; e.g. Q=20 cfs
                // through 4 ft² gives V=5 ft/s and, with K=1, a loss of about 0.39 ft.
                Qp.RiserEntranceHeadLoss = Qp.RiserEntraceVelocityLossCoefficient * Math.Pow(Qp.RiserEntranceVelocity, 2) / 2 / 32.174;
                // The riser loss is kept only when the raised headwater clears both the riser
                // crest and the original pool; otherwise it would add head to a riser that is not
                // flowing.
                if (!((Qp.strHWelev + Qp.RiserEntranceHeadLoss >  Qp.ConnectedRiserCrest)   &    (Qp.strHWelev + Qp.RiserEntranceHeadLoss > Qp.KeepedElevation)))
                {
                    Qp.RiserEntranceHeadLoss = 0;
                }

                //if under inlet control, report the riser head loss, too
                if (Qp.Mesg.IndexOf("INLET CONTROL...  ") > -1)
                {
                    MesgHeadLoss = Qp.RiserEntranceHeadLoss.ToString(".00");
                    Qp.Mesg = Qp.Mesg.TrimX() + " Hev=" + MesgHeadLoss;
                }

            }


        }

        private void CALC_CLVTCalculation(ref string IDsx, ref CalcOutletType Qp, ref int Esolve, ref double Qflow, ref double HWcontrolElev, ref int SeriesReverse, ref int ClvtInletControl)
        {
            //input Qp.Elev,.  Qp.strHW, Esolve,Qflow, SeriesReverse

            double TempKe = 0;   //'entrance loss coeff assigned to the BR object
            double outIE = 0;
            double inIE = 0;
            double S = 0;
            double Elevation = 0;
            double HW = 0;
            double TW = 0;
            int occurrance = 0;
            double KeepedElevation = 0;

            // Only forward flow lets a higher structure headwater replace the pool elevation; on
            // reverse flow the tailwater drives and the elevation is left as given.
            if (Qp.Qreverse == 0)
            {
                //'save input elevation for later
                KeepedElevation = Qp.Elev;

                //'allow input elevation to be overwritten, if hw is higher
                if (Qp.strHWelev > Qp.bLow)
                {
                    Qp.Elev = Qp.strHWelev;
                }

            }

            occurrance = Qp.cInlet;

            // With both pool and tailwater at or below the invert on a direct solve there is no
            // water to move; precedence-linked outlets are exempt because their levels come from
            // the linked structure.
            if ((Qp.Elev <= Qp.InvertElevation) && (Qp.TW <= Qp.Elev) && (Esolve == 0) && (!Qp.IsPrecedenceDownStream) && (!Qp.IsPrecedenceUpStream))
            {
                Qp.Mesg = "Upstream HW && DNstream TW < Inv.El";
                Qp.Qflg = -1;
                Qp.Q = 0;
                return;
            }

            // Rounded to 6 places so the equality and threshold tests below are not upset by
            // floating-point noise.
            Qp.HW = Math.Round(Qp.Elev - Qp.InvertElevation, 6);

            //'QA1,QA3- if hw=tw return zero
            if ((Qp.Elev == Qp.TW) && (Esolve == 0) && (MasterQreverse != -1))
            {
                Qp.Qreverse = 0;
                Qp.Mesg = "HW = TW elev";
                Qp.Qflg = 0;
                Qp.Q = 0;
                return;
            }
            // Reverse flow is taken when the pool is below tailwater on a direct solve, when the
            // series forces it, or when Qreverse is already -1; the barrel is then solved as if
            // flowing upstream.
            if ((Qp.Elev < Qp.TW & (Esolve == 0)) | (SeriesReverse == -1) | (Qp.Qreverse == -1))
            {
                Qp.Qreverse = -1;

                TempKe = Qp.Ke;  //'save entrance loss coeff
                Qp.Ke = Qp.Kr;  //'assign reverse entrance loss coeff

                // The inverts are swapped, the slope sign is flipped and HW/TW are exchanged so
                // the same forward outlet-control routine can solve the reversed barrel. Every
                // value saved here must be put back after CULVERTCONTROL, or later water levels
                // are solved against swapped geometry.
                outIE = Qp.InvertElevation;
                inIE = Qp.dsIE;
                S = Qp.CSlp;
                Elevation = Qp.Elev;
                HW = Qp.HW;
                TW = Qp.TW;
                Qp.InvertElevation = inIE;
                Qp.dsIE = outIE;
                // A zero slope is left as is, so a flat barrel stays flat after the swap.
                if (S != 0)
                { Qp.CSlp = -S; }

                // Tailwater becomes the driving head, e.g. TW=102, dsIE=95 gives HW=7 measured
                // from the downstream invert.
                Qp.Elev = TW;
                Qp.HW = TW - inIE;
                Qp.TW = Elevation;

            }
            else
            {
                Qp.Qreverse = 0;

                // A headwater of 0.001 ft or less counts as dry, so rounding noise does not start
                // a backwater solve.
                if ((Qp.HW <= 0.001) && (Esolve == 0) && (!Qp.IsPrecedenceDownStream) && (!Qp.IsPrecedenceUpStream))
                {
                    Qp.Mesg = "No headwater";
                    Qp.Qflg = 0;
                    Qp.Q = 0;
                    return;
                }
            }

            //OUTLET CONTROL

            Qp.Qflg = 0;
            CULVERTCONTROL(IDsx, ref Qp, 0, Esolve, ref Qflow, ref HWcontrolElev, ref ClvtInletControl, ref occurrance);

            // The step solution sizes one barrel, so the result is scaled by the barrel count;
            // with 3 barrels a 12 cfs single-barrel result becomes 36 cfs.
            Qp.Q = Qp.Q * Qp.nBarrels;  //'for standard step method calc, just one barrel was used

            // The swapped geometry is restored only on the reverse path, and the flow is negated
            // so a reverse discharge carries a negative sign in the totals.
            if (Qp.Qreverse == -1)
            {
                Qp.InvertElevation = outIE;
                Qp.dsIE = inIE;
                Qp.CSlp = S;
                Qp.Elev = Elevation;
                Qp.HW = HW;
                Qp.TW = TW;

                Qp.Ke = TempKe;
                Qp.Q = -Qp.Q;   //'REINSTATE - NEGATIVE
            }

            // On forward flow the evaluation elevation may have been raised to strHWelev above, so
            // it is set back to the level the caller passed in.
            if (Qp.Qreverse == 0)
            {
                //'reset the eval elevation
                Qp.Elev = KeepedElevation;
            }


        }

        private void CulvertOutletControl(int mChanType, ref int ControlCalc, ref CalcOutletType CLVT, ref double HWelevOutletControl,
                                          ref int CritControl, ref double Lfull, ref double Vcoeff, ref double VHoutAvg, ref int nSections)
        {
            string Mesg = null;

            double Yt = 0, Ytilt = 0;
            string Mesg2 = null;    //'CalcMsg;
            HGLtype RENDATIA = HGLtype.New();

            CritControl = 0;

            // The backwater routine fills RENDATIA; a positive Lfull means part of the barrel flows
            // full.
            CulvertBackwater(ref  mChanType, ref  ControlCalc, ref  RENDATIA, ref  CLVT, ref Yt);

            // A barrel with no full reach takes only the entrance loss on top of the open-channel
            // surface at the inlet.
            if (RENDATIA.Lfull <= 0)
            {
                //'total length open channel
                RENDATIA.Hfull = 0;
                //' CULVERT ENTRANCE LOSS
                CulvertBackwaterEntranceLossHW(ref RENDATIA.Vcoeff, ref CLVT.Ke, ref RENDATIA.Hbackwtr, ref RENDATIA.Xsec2.VHavg, ref RENDATIA.Xsec2.WSelev,
                                               ref RENDATIA.HWelev);
                //' SET MESSAGE TYPE
                GetOutletControlMsg(0, ref CLVT.Qreverse, ref RENDATIA, ref CritControl, ref Mesg);
            }
            else
            {
                RENDATIA.Hbackwtr = 0;
                //' CALCULATE PIPE LOSSES full
                CLVT.Ko = 0;
                CulvertFullFlowWSelev(ref RENDATIA.HWelev, ref RENDATIA.Hfull, ref RENDATIA.Efull, ref RENDATIA.Lfull, ref CLVT.CulvertLength, ref CLVT.Qg, ref CLVT.Afull, ref CLVT.Rfull, ref CLVT.nclvt, ref CLVT.Ke, ref CLVT.Ko,
                                      ref Ytilt, ref CLVT.Kb, ref RENDATIA.Vcoeff, ref RENDATIA.Xsec2.VHavg);
                //' SET MESSAGE TYPE
                GetOutletControlMsg(1, ref CLVT.Qreverse, ref RENDATIA, ref CritControl, ref Mesg);
            }

            // Hev is written with default formatting here, unlike the two-decimal form used for
            // inlet control.
            Mesg2 = CLVT.RiserEntranceHeadLoss.ToString();
            CLVT.Mesg = Mesg + " Hev=" + Mesg2;

            //'SET FUNCTION VALUES TO STANDARD STEP VALUES
            HWelevOutletControl = RENDATIA.HWelev;
            Lfull = RENDATIA.Lfull;
            Vcoeff = RENDATIA.Vcoeff;
            VHoutAvg = RENDATIA.Xsec2.VHavg;
            nSections = RENDATIA.nXsections;

        }

        private void CulvertBackwater(ref int mChanType,
                                      ref int ControlCalc,
                                      ref HGLtype RENDATIA,
                                      ref CalcOutletType CLVT,
                                      ref double Ytilted)
        {

            //Created to solve a Backwater calculation (5/11/99)

            // Input: Barrel(Shape)- Horiz Ellipse=1  Pipe Arch=3  Cl Arch=7  Ct Arch=8
            //                       Box-Single=2  Trap-Single=4  Trap-Double=10
            //                       Trap-Triple=16  3 sided=12  Arched=13  Embedded Trap=14
            //                       Embedded Arc=15
            //        Width
            //        D (Diameter)
            //        HT (Height)
            //        nBar ( Number of Similar Barrels)
            //        FullArea
            //        BottomDistance
            //        BottomRadius
            //        CornerRadius
            //        TopRadius
            //
            //        negSLP(negative bottom slope of each barrel)
            //        negQg(negative flow)
            //        negBarrelLength
            //        Qcapacity
            //        Usstation
            //        TW elev(Downstream)
            //        Elev(Upstream Static Headwater) may be get overrided by TWel - 03/01/2003
            //        negN(Manning's n)
            //        negKe(Entrance loss coeff)
            //        ie(section invert elevation at the downstream side of the culvert- barrel invert elev.)
            //        MaxCritQ(max critical flow)

            //Output: negBarrelLength;negRENDATIA;negExitVh;negHW

            //       HW and Length needed separately for each barrel.....25/08/2002 - FIXED
            //       Find the local RENDATIA, i.e. RENDATIA.Xsec1.WSelev in the culvert. 11/2003- FIXED 1.3.18

            //' VARIABLE DECLARATION
            int isw = 0;
            int iin = 0;
            int StepDone = 0;
            int LoopCounter = 0;
            int sect = 0;
            int TooMuch = 0;
            double Lthreshold = 0; //'min length for inc. short pipes

            double TopElevPrv = 0;

            double KratioMax = 0, KratioMin = 0;
            int RENDATIA1K = 0;

            // This first array only holds 3 entries; it is rebuilt to nXsections+3 once the
            // section count is known.
            LoopCounter = 2;
            double[] xSecElev = new double[LoopCounter + 1]; //'10/7/98 - OLD
            RENDATIA.Hjump = 0;


            // Step length ratios outside 0.8..1.6 cause a refinement pass when sections are not
            // user-defined.
            KratioMin = 0.8;
            KratioMax = 1.6;
            // 2500 is the section cap at which refinement stops and the top intersection is
            // accepted as found.
            RENDATIA1K = 2500;
            TopElevPrv = -999999;
            //' ASCERTAIN LOSS COEFFICIENTS


            //' MINIMUM/MAXIMUM STEP PARAMETERS
            AssignCLVTinputToRENDATIA(ref mChanType, ref RENDATIA, ref CLVT, ref Ytilted);

            //'SET THE MAXIMUM NO. OF SECTIONS
            SetMaxSections(ref RENDATIA.MaxSections, ref RENDATIA.WSeps, ref CLVT.CulvertLength);
            SetNumberXsections(ref RENDATIA, ref CLVT);

            //'Calculate Ytilted, 'check for complete submergence
            CheckForCompleteSubmergence(ref RENDATIA, ref CLVT.TW, ref CLVT.InvertElevation, ref CLVT.dsIE, ref CLVT.CulvertLength, ref Ytilted, ref CLVT.Qg);

            // A barrel that is full over its whole length needs no profile; the inlet surface is
            // the invert plus the barrel height.
            if (RENDATIA.Lfull >= CLVT.CulvertLength)
            {
                //'setup the BARREL array , 'for the Rendatia graph
                RENDATIA.Xsec2.WSelev = CLVT.InvertElevation + Ytilted;

                return;
            }



            //'IMPLEMENT THE NDBR - DOWNSTREAM CONTROL SUBROUTINE
            if (ControlCalc == -1)
            {
                CulvertCritDepthControl(mChanType, ref RENDATIA.Lfull, ref RENDATIA.Xsec2.VHavg, ref RENDATIA.Xsec2.WScrit, ref RENDATIA.Xsec2.WSelev, ref CLVT, ref isw);

                return;
            }


            double Ustation = 0;
            double MaxL = 0;
            LoopCounter = 0;
            //'~~~~~~~~~~ DETERMINE STEP-UP CALCULATIONS ~~~~~~~~~~~~~~~~~~~~~~~
            do
            {
                RENDATIA.KratioMin = 1000000000;
                RENDATIA.KratioMax = -1000000000;

                LoopCounter = LoopCounter + 1;
                if (TooMuch == 1)
                {
                    sect = 2;
                    DecreaseStepForIntersect(ref sect, ref xSecElev, ref Ustation, ref MaxL, ref RENDATIA1K, ref CLVT.Lplan, ref CLVT.InvertElevation, ref RENDATIA);
                }
                else
                {
                    //'DEFINE X-SECTIONS TO CALCULATE FROM THE NEW DOWNSTREAM DEPTH
                    MaxL = 1;
                    // Each retry doubles the default count, e.g. loop 3 gives 10·2²+1 = 41
                    // sections, capped at MaxSections.
                    if (LoopCounter > 1)
                    {
                        //get user or default sections, and double
                        RENDATIA.nXsections = System.Convert.ToInt32(10.0 * (System.Math.Pow(2.0, System.Convert.ToDouble(LoopCounter - 1)))) + 1;
                        if (RENDATIA.nXsections > RENDATIA.MaxSections) { RENDATIA.nXsections = RENDATIA.MaxSections; };
                    }
                    //'Set the Downstream Elevation with hfull
                    SetCLVToutfallElev(ref RENDATIA.Xsec1, ref CLVT.Lplan, ref RENDATIA.Lunsubmrg, ref RENDATIA.IEunsubmrg, ref CLVT.InvertElevation, ref CLVT.dsIE, ref CLVT.CSlp, ref CLVT.TW, ref Ytilted, ref CLVT.Qg, ref CLVT.nclvt, ref CLVT.Rfull, ref CLVT.Afull, ref  iin);
                    // iin -1 from SetCLVToutfallElev means the whole barrel is treated as full;
                    // Efull is never allowed below tailwater.
                    if (iin == -1)
                    {
                        RENDATIA.Lfull = CLVT.CulvertLength;
                        RENDATIA.Efull = CLVT.dsIE + Ytilted;
                        if (RENDATIA.Efull <= CLVT.TW) { RENDATIA.Efull = CLVT.TW; };
                        return;
                    }
                    xSecElev = new double[RENDATIA.nXsections + 3]; //'readjust the size of this array

                    //'make xsec 1 the subMerged value and adjust the intermediate points , if TB>TrueTW
                    RENDATIA.StepLength = RENDATIA.Lunsubmrg / System.Convert.ToDouble(RENDATIA.nXsections - 1);
                    xSecElev[1] = RENDATIA.IEunsubmrg;
                    xSecElev[RENDATIA.nXsections] = CLVT.InvertElevation;
                    for (sect = 2; sect <= RENDATIA.nXsections - 1; sect++)
                    {
                        RENDATIA.xSecN = sect;
                        xSecElev[sect] = RENDATIA.IEunsubmrg + System.Convert.ToDouble((RENDATIA.xSecN - 1)) / System.Convert.ToDouble((RENDATIA.nXsections - 1)) * (CLVT.InvertElevation - RENDATIA.IEunsubmrg);
                    }
                    SetCLVTsectionElev(xSecElev[1], Ytilted, RENDATIA.Xsec1);
                    //'Reset all RENDATIA vars to zero
                    RENDATIA.InitialRENDATIA = 0;
                }
                //'===== crtical loop caller loop ========================
                sect = 1;
                StepDone = 0;
                do
                {

                    sect = sect + 1;
                    RENDATIA.xSecN = sect;
                    StandardStepInitialize(ref  RENDATIA);
                    if (Engine.Current.DataOK == -1) return;
                    SetCLVTsectionElev(xSecElev[RENDATIA.xSecN], Ytilted, RENDATIA.Xsec2);

                    RENDATIA.Xsec2.Chan[1].Lsub = RENDATIA.StepLength;

                    //   ===== SOLVE STANDARD STEP EQUATION STEP-UP
                    StandardStepTwoSections(ref  RENDATIA);

                    // Lfull is cleared every step so a full length from an earlier pass is not
                    // reported when only part of the barrel is submerged.
                    RENDATIA.Lfull = 0;      //' necessary for bugged case in case of
                                       // culvert is only slightly submerge (e.g. 5ft) below the
                                       // WSE developing in the culvert because of one section is not enough to calculate
                                       // reaccuratley the head sucesssively following full core profile

                    //===== DETERMINE IF APPROACHING A FULLY SUB-MERGED CONDITION
                    if (RENDATIA.OverTop == -1)
                    {
                        //'go or come back to solveRENDATIATopIntersection, anyway you should create storage at least with one increment
                        if (RENDATIA.StepLength <= MaxL || RENDATIA.nXsections >= RENDATIA1K)
                        {

                            //'SOLVE THE FULLY INTERSECT
                            SolveHGLtopIntersection(ref RENDATIA, ref Ustation, ref CLVT.Lplan, ref CLVT.CulvertLength, ref CLVT.InvertElevation, ref CLVT.dsIE, ref CLVT.CSlp, ref Ytilted);
                            //'Set the ExitVelocity with the BACKWATTER CONTROLLED value
                            RENDATIA.Xsec2.WSelev = RENDATIA.Efull;
                            // Setting sect past nXsections ends the inner loop after this step.
                            sect = RENDATIA.nXsections + 1;
                        }
                        else
                        {
                            //'TOO COARSE TO MODEL GOOD RENDATIA
                            DecreaseStepForIntersect(ref sect, ref xSecElev, ref Ustation, ref MaxL, ref RENDATIA1K, ref CLVT.Lplan, ref CLVT.InvertElevation, ref RENDATIA);
                        }
                    }
                    //   '===== END  IF APPR CRIT DEPTH
                    if (RENDATIA.Xsec2.CritD > 0 | RENDATIA.Xsec1.NoConverge > 0)
                    {
                        RENDATIA.GloCritD = RENDATIA.Xsec1.CritD;
                        RENDATIA.CritDerror = RENDATIA.Xsec1.NoConverge;
                    }


                    // Critical control is accepted only after more than 4 sections, so a profile
                    // exists first, and only below barrel capacity.
                    if (RENDATIA.Xsec2.WSelev <= RENDATIA.Xsec2.WScrit & sect > 4 & CLVT.Qg < CLVT.Capacity)
                    {
                        //'=== 4 sections are considered enough to have developed at least a little rendatia and avoid a wrong headwater energy dump
                        //'=== CONTROLLED BY CRITICAL DEPTH SUBROUTINE
                        CulvertCritDepthControl(mChanType, ref RENDATIA.Lfull, ref RENDATIA.Xsec2.VHavg, ref RENDATIA.Xsec2.WScrit, ref RENDATIA.Xsec2.WSelev, ref CLVT, ref isw);
                        RENDATIA.Xsec2.Chan[1].ie = CLVT.InvertElevation;
                        RENDATIA.Xsec2.Chan[1].Depth = RENDATIA.Xsec2.WSelev - CLVT.InvertElevation;

                        return;
                    }
                    //'== END OF STANDARD STEP EQ.
                    if (sect >= RENDATIA.nXsections)
                    {
                        StepDone = -1;
                    }
                } while (StepDone == 0);//' StepDone = -1 tells the Standard Step system that it is finished
                isw = 0;
                // Automatic refinement repeats while step ratios are out of range and the inlet
                // surface still moved more than WSeps since the last pass.
                if (RENDATIA.UsrDefSecs == 0)
                {
                    if (RENDATIA.nXsections < RENDATIA.MaxSections)
                    {
                        if (RENDATIA.KratioMin < KratioMin || RENDATIA.KratioMax > KratioMax)
                        {
                            if ((System.Math.Abs(RENDATIA.Xsec2.WSelev - TopElevPrv) > RENDATIA.WSeps))
                            {
                                isw = -1;
                            }
                        }
                    }
                }
                //==== FINE TUNING CALCULATIONS UPDATED 07/05/2004
                if (RENDATIA.Lfull > 0 | System.Math.Abs(System.Convert.ToInt32(RENDATIA.Efull)) > 0)
                {
                    //'===== LAST SUBMERGED BARREL IS FIRST FULL LENGTH BARREL
                    //'threshold required, because of pip-slope negat effect seen in TestFNF3 for reach wise calc.
                    //'04/06/2004
                    Lthreshold = CLVT.Lplan - RENDATIA.Lfull - Ustation;
                    //'04/06/2004
                    if ((Lthreshold <= RENDATIA.StepLength && MaxL > 0.1 && RENDATIA.nXsections < RENDATIA1K))
                    {
                        TooMuch = 1;
                        isw = -1;
                        MaxL = MaxL / 5;
                    }
                }
                TopElevPrv = RENDATIA.Xsec2.WSelev;

            } while (isw == -1);//'isw = control for do while cycle- repeat calc if isw=-1
            //'~~~~~~~~~~~~~~~~~~~~~~~~~~~

        }

        private void CulvertBackwaterEntranceLossHW(ref double Vcoeff, ref double Ke, ref double Hbackwtr, ref double VHavg, ref double WSelev, ref double HWelev)
        {
            // Vcoeff is 1 for the velocity head plus Ke for the entrance; e.g. Ke=0.5 and Vh=0.4
            // ft give 0.6 ft of extra head.
            Vcoeff = 1 + Ke;
            Hbackwtr = Vcoeff * VHavg;
            HWelev = WSelev + Hbackwtr;
        }

        private void GetOutletControlMsg(int OutletControlType, ref int FlowDir, ref HGLtype RENDATIA, ref int CritControl, ref string CalcMsg)
        {
            // Both unit labels are feet; velocity head is reported as a length.
            const string Units = "ft";
            const string UnitsVel = "ft";

            string VhMsg = null;
            string Dmsg = null;
            string LbDis = null;
            string Lmsg = null;
            string Hmsg = null;
            string TypeCalc = null;

            //'~~~~~~~~Set message Vhead and Depth for msg
            VhMsg = RENDATIA.Xsec2.VHavg.ToString("0.000");
            VhMsg = VhMsg.TrimX();
            switch (OutletControlType)
            {
                case 0:

                    //'Barrel entrance loss, Mannings H and Vhead
                    LbDis = RENDATIA.Lunsubmrg.ToString("0.0");
                    Dmsg = (RENDATIA.Xsec2.WSelev - RENDATIA.Xsec2.Chan[1].ie).ToString("0.000");
                    Dmsg = Dmsg.TrimX() + UnitsVel;
                    LbDis =   "  Lbw= " + LbDis.TrimX() + Units;

                    //'Set defaults
                    VhMsg = "Vh= " + VhMsg + UnitsVel;
                    Hmsg = "";

                    //'Set the Critical depth type messages
                    if (RENDATIA.Xsec2.WSelev <= RENDATIA.Xsec2.WScrit)
                    {
                        CalcMsg = "CRIT.DEPTH CONTROL  ";
                        TypeCalc = "  Dcr= ";
                        if (FlowDir == 0)
                        {
                            Hmsg = "   CRIT.DEPTH";
                        }
                        else
                        {
                            Hmsg = "   REVERSE";
                        }
                        CritControl = -1;
                    }
                    else
                    {
                        if (FlowDir == 0)
                        {
                            CalcMsg = "BACKWATER CONTROL.. ";
                            TypeCalc = "  hwDi= ";
                        }
                        else
                        {
                            CalcMsg = "REVERSE BACKWATER.. ";
                            TypeCalc = "  twDi= ";
                        }
                        Hmsg = LbDis;
                    }

                    //     ' added 05/01/2004
                    if (RENDATIA.Hjump == -1)
                    {
                        Hmsg = "  H.JUMP IN PIPE";
                    }

                    CalcMsg = CalcMsg + VhMsg + TypeCalc + Dmsg + Hmsg;
                    break;
                case 1:
                    if (FlowDir == 0)
                    {
                        CalcMsg = "FULL FLOW...";
                    }
                    else
                    {
                        CalcMsg = "REVERSE FULL: ";
                    }
                    Lmsg = RENDATIA.Lfull.ToString();
                    Hmsg = RENDATIA.Hfull.ToString();

                    LbDis = "Lfull=" + Lmsg.TrimX() + Units + "  Vh=" + VhMsg + UnitsVel + "  HL=" + Hmsg.TrimX() + UnitsVel;
                    CalcMsg = CalcMsg + LbDis;
                    break;

                default:
                    CalcMsg = "";
                    break;
            }

        }

        private void CulvertFullFlowWSelev(ref double HWelev, ref double Hfull, ref double Efull, ref double Lfull, ref double Lbarrel, ref double Q, ref double Afull,
                                           ref double Rfull, ref double nclvt, ref double Ke, ref double Ko, ref double Kv, ref double Kb, ref double Vcoeff, ref double Vh)

        {
            //'use full flow equation
            Hfull = CulvertFullBarrelHeadLoss(ref Q, ref Lfull, ref Afull, ref Ke, ref Ko, ref Kv, ref Kb, ref Vcoeff, ref Vh);

            HWelev = Efull + Hfull;

        }

        private double CulvertFullBarrelHeadLoss(ref double Q, ref double Lfull, ref double Afull, ref double Ke, ref double Ko, ref double Kv, ref double Kb, ref double Vcoeff, ref double Vh)
        {
            //'velocity head
            Vh = System.Math.Pow(Q / Afull, 2) / 2 / 32.174;

            //'calc friction coeff
            Vcoeff = CulvertFullBarrelVcoeff(ref Lfull, ref Ke, ref Ko, ref Kv, ref Kb);

            return Vh * Vcoeff;

        }

        private double CulvertFullBarrelVcoeff(ref double Lfull, ref double Ke, ref double Ko, ref double Kv, ref double Kb)
        {
            double ret = 0;
            double CalcLoss = 0;

            // The exit velocity coefficient is always reset to 1, whatever the caller passed.
            Kv = 1;

            // Kb is a per-length friction factor, so the loss grows with the full length; e.g.
            // Kb=0.01 over 50 ft adds 0.5.
            CalcLoss = Kb * Lfull;  //loss factor

            ret = Kv + Ke + Ko + CalcLoss;


            return ret;
        }

        private void AssignCLVTinputToRENDATIA(ref int mChanType, ref HGLtype RENDATIA, ref CalcOutletType CLVT, ref double Ytilted)
        {
            RENDATIA.WSeps = CLVT.HWclvtEps;
            RENDATIA.DefnXsecs = CLVT.DefnXsecs;
            RENDATIA.UsrDefSecs = CLVT.UsrDefSecs;
            RENDATIA.Sfmethod = 0;
            RENDATIA.MaxLoops = 30;
            RENDATIA.Xsec1.OpenClose = 1;
            RENDATIA.oLossCoeff = 0;

            //'update to account for fact that CritQ=0 if there is no flow
            if (CLVT.InvertElevation > CLVT.dsIE)
            {
                RENDATIA.Xsec1.Qcapacity = CLVT.Capacity;
            }
            else
            {     // downhill
                RENDATIA.Xsec1.Qcapacity = 0;
            }

            RENDATIA.Xsec1.MaxCritQ = CLVT.CritQ;
            RENDATIA.Xsec1.QTotal = CLVT.Qg;
            RENDATIA.Xsec1.nSubChan = 1;
            RENDATIA.Xsec1.Chan[1].mChanType = mChanType;
            RENDATIA.Xsec1.Chan[1].Schn = CLVT.CSlp;
            RENDATIA.Xsec1.Chan[1].N = CLVT.nclvt;
            RENDATIA.Xsec1.Chan[1].Ke = CLVT.Ke;
            RENDATIA.Xsec1.Chan[1].Lss = 0;
            RENDATIA.Xsec1.Chan[1].Rss = 0;
            RENDATIA.Xsec1.Chan[1].HT = CLVT.HT;
            RENDATIA.Xsec1.Chan[1].BaseWidth = CLVT.W;
            RENDATIA.Xsec1.Chan[1].Diam = CLVT.D;
            RENDATIA.Xsec1.Chan[1].Afull = CLVT.FullArea;
            RENDATIA.Xsec1.Chan[1].BotDist = CLVT.BottomDistance;
            RENDATIA.Xsec1.Chan[1].BotRad = CLVT.BottomRadius;
            RENDATIA.Xsec1.Chan[1].CornRad = CLVT.CornerRadius;
            RENDATIA.Xsec1.Chan[1].TopRad = CLVT.TopRadius;

            //'use upstream data to start
            RENDATIA.Xsec2 = RENDATIA.Xsec1.Clone();

            RENDATIA.Xsec1.Chan[1].ie = CLVT.dsIE;
            RENDATIA.Xsec2.Chan[1].ie = CLVT.InvertElevation;
            //'get ytilt
            SolveYtilted(ref Ytilted, RENDATIA.Xsec1);
            RENDATIA.Xsec2.Chan[1].TopChn = RENDATIA.Xsec2.Chan[1].ie + Ytilted;
            RENDATIA.Xsec1.Chan[1].TopChn = RENDATIA.Xsec1.Chan[1].ie + Ytilted;

        }

        private void SolveYtilted(ref double Ytilted, HGLxSection HGLxSec)
        {
            double temp=0;
            // Only the shapes listed get a height; any other shape leaves Ytilted at 0, so those
            // barrels are never tested against a crown.
            switch (HGLxSec.Chan[1].mChanType)
            {
                case (int)ChannelSectionType.CircularPipe:                       //'circle
                    temp = HGLxSec.Chan[1].Diam;                       //'height of circle
                    break;
                case (int)ChannelSectionType.PipeArch:                        //'classic arch
                    temp = HGLxSec.Chan[1].HT;
                    break;
                case (int)ChannelSectionType.ConSpan:                         //'structural plate arch
                    temp = HGLxSec.Chan[1].HT;
                    break;
                case (int)ChannelSectionType.CountedTpltArch:                         //'structural plate arch
                    temp = HGLxSec.Chan[1].HT;
                    break;
            }
            Ytilted = temp;
        }

        private void SetMaxSections(ref int MaxSections, ref double WSeps, ref double Lbarrel)
        {
            int Maxx1 = 0;
            double Filter = 0;
            //'speed matters. Xsections can be as small as 0.2 ft.
            if (System.Convert.ToInt32(Lbarrel) > 5000)
            {
                MaxSections = 5000;
            }
            else
            {
                MaxSections = System.Convert.ToInt32(System.Convert.ToInt32(Lbarrel) + 1);

            }
            //===updated to block heavy calculation up to find full flow for high sloping pipes 07/08/04
            Filter = WSeps * 10;
            // With tolerance WSeps, sections are also limited to one per 10·WSeps of length; e.g.
            // 200 ft at 0.01 gives at most 2001.
            if (Lbarrel > 0 && WSeps > 0)
            {
                Maxx1 = System.Convert.ToInt32(Lbarrel / Filter);
                if (Maxx1 < System.Convert.ToInt32(MaxSections))
                {
                    MaxSections = System.Convert.ToInt32(Maxx1 + 1);
                }
            }
        }

        private void SetNumberXsections(ref HGLtype RENDATIA, ref CalcOutletType CLVT)
        {

            //'set to user input or the default

            if (CLVT.Lplan > 1000)
            {
                RENDATIA.DefaultXsections = 101;
            }
            else
            {
                RENDATIA.DefaultXsections = System.Convert.ToInt32(CLVT.Lplan / 10) + 1;
                if (RENDATIA.DefaultXsections < 6)
                {
                    //'reset of default sections to minimum 6 sections - 10/7/98
                    RENDATIA.DefaultXsections = 6;
                }
            }

            //'do explicitly handle defaults
            if (RENDATIA.UsrDefSecs == 1)
            {
                RENDATIA.nXsections = RENDATIA.DefnXsecs;
                // User-defined counts also replace the default so later code reads the same value.
                RENDATIA.DefaultXsections = RENDATIA.nXsections;      // update so that nXsections can be referenced as default in this section
            }
            else
            {
                RENDATIA.nXsections = RENDATIA.DefaultXsections;

            }
        }

        private void CheckForCompleteSubmergence(ref HGLtype RENDATIA, ref double TWelev, ref double usIE, ref double dsIE, ref double Lbarrel, ref double Ytilted, ref double Qin)
        {
            //'Created 6-24-98.  Determine of a culvert is controlled by
            //'a backwater effect from the outlet.  Either critical depth or
            //'down stream elevation.

            //=== INIT
            RENDATIA.InitializeRENDATIA();

            // Total submergence of culver
            if (TWelev >= usIE + Ytilted && TWelev >= dsIE + Ytilted)
            {

                RENDATIA.Lfull = Lbarrel;
            }

            // Downstream SubMerged
            if (TWelev >= dsIE + Ytilted && Qin >= RENDATIA.Xsec2.MaxCritQ)
            {

                RENDATIA.Lfull = Lbarrel;
            }
            if (RENDATIA.Lfull > 0)
            {
                double temp = dsIE + Ytilted;
                //'compute Efull
                if (TWelev >= temp)
                {
                    RENDATIA.Efull = TWelev;
                }
                else
                {
                    RENDATIA.Efull = temp;
                }
            }

        }

        private void CulvertCritDepthControl(int mChanType, ref double Lfull, ref double VHavg, ref double WScrit, ref double WSelev, ref CalcOutletType CLVT, ref int CritControl)
        {
            //' Critical At Outlet 'Assume Q is balanced at values over. Maybe check with rendatia
            double Dcrit = 0;
            double Veloc = 0;
            double ee = 0;
            int status = 0;

            CritControl = -1;   // '-1 tells message that critical Depth is controlling the flow

            status = 0;
            CalcCritDepth(mChanType, ref ee, ref Veloc, ref Dcrit, ref CLVT.Qg, ref CLVT.D, ref CLVT.W, ref status, CLVT.FullArea, CLVT.BottomDistance, CLVT.BottomRadius,
                            CLVT.CornerRadius, CLVT.TopRadius);


            // Failure to solve critical depth is fatal: DataOK is set to -1 and the error is
            // logged.
            if (status != 0)
            {
                Engine.Current.DataOK = -1;
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.CuvertCantSolveCrticalDepth,((ICloneable<IDataHeader>)Engine.Current.CurrentHeader).Clone());
                return;
            }


            Lfull = 0;
            // The velocity head at critical depth uses g = 32.174 ft/s².
            VHavg = (Math.Pow(Veloc, 2)) / 2 / 32.174;
            WScrit = CLVT.InvertElevation + Dcrit;
            WSelev = WScrit;

        }

        private void DecreaseStepForIntersect(ref int xSec,
                                              ref double[] xElev,
                                              ref double Ustation,
                                              ref double MinStepLength,
                                              ref int LargestMax,
                                              ref double Lplan,
                                              ref double ClvtIE,
                                              ref HGLtype RENDATIA)
        {

            //Changed to account for the case when the
            //sections are so far apart that RENDATIA does not intersect
            //the top of the culvert.  Sections are decreased until the RENDATIA is found.

            //Declarations
            int xsecs = 0;
            double temp = 0;
            double temp3 = 0;
            double temp4 = 0;

            //Get back to downstream
            Ustation = RENDATIA.Xsec1.Chan[1].Station;
            // The remaining length is resplit at MinStepLength, capped at LargestMax; e.g. 40 ft
            // left at step 1 gives 41 sections.
            temp4 = Lplan - RENDATIA.Xsec1.Chan[1].Station;
            temp3 = System.Math.Ceiling(temp4 / MinStepLength) + 1;
            if (temp3 > System.Convert.ToDouble(LargestMax)) { temp3 = System.Convert.ToDouble(LargestMax); };
            RENDATIA.nXsections = (int)temp3;
            RENDATIA.StepLength = temp4 / System.Convert.ToDouble(Math.Max(RENDATIA.nXsections - 1, 1));
            //'Fix some XsectionElev stuff here
            temp = xElev[xSec - 1];
            xElev = new double[RENDATIA.nXsections + 4];         //'Set to out-bound array 12-20-02
            xElev[1] = temp;
            xElev[RENDATIA.nXsections] = ClvtIE;
            for (xsecs = 2; xsecs <= RENDATIA.nXsections - 1; xsecs++)
            {
                xElev[xsecs] = xElev[1] + System.Convert.ToDouble((xsecs - 1)) / System.Convert.ToDouble((RENDATIA.nXsections - 1)) * (ClvtIE - xElev[1]);
            }
            //'Run CalXSe for new 1st section.
            xSec = 1;
            RENDATIA.xSecN = xSec;
            RENDATIA.Xsec1.Chan[1].Lsub = RENDATIA.StepLength;
            //'use upstream data to start
            RENDATIA.Xsec2 = RENDATIA.Xsec1.Clone();
        }
    }

}
