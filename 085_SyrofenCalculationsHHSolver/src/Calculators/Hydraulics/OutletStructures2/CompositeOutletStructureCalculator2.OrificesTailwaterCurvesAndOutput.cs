/*
 * Computes orifice discharge for one outlet of a composite structure, then writes, reads back and
 * reports the tailwater results of all outlets. ComputeFlowForOrificeArea picks a case from
 * headwater Elev, tailwater TW, invert and orientation, hands riser side orifices to
 * ReverseStandPipeOrifice or ForwardStandPipeOrifice, and scales the single-hole flow by the hole
 * count through CalculateOrificeFlow. SaveTWcurves writes the per-structure, per-elevation arrays
 * to the engine's outlet work file in a fixed order and reopens it. PrintOutletOutput seeks that
 * file to its start and, for each tailwater curve, reads a record back and passes it to the
 * composite and per-structure printers. AddTWcurveToCalcTable separately stores elevation and flow
 * series as calc tables, and the arrays throughout are indexed from 1 by elevation, with row
 * nOutlets + 1 read as the combined structure.
 */
using System;
using System.Collections.Specialized;
using Syrofen.Calculations.HHSolver.Calculators.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Output.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Resources;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Enums;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2
{
    public partial class CompositeOutletStructureCalculator2 : HHCalculatorBase
    {
        #region Private Methods

        /// <summary>
        /// Sets Qp.Q to the total flow through all Qp.Holes openings for the current Elev and TW,
        /// and fills Qp.Head and Qp.Mesg on the way. CircularUnsubmerged is reset to 0 and set to
        /// -1 only on the FRMOTORFVC partial-flow path. Qp is changed in place: for VerticalOnRiser
        /// orifices orTop and DatumElevation are overwritten with InvertElevation, and Elev or TW
        /// may be replaced by orTop for a while but is restored before any later return.
        /// </summary>
        private void ComputeFlowForOrificeArea(ref CalcOutletType Qp, ref int CircularUnsubmerged)
        {
            #region Local Variable Declarations
            string Msg_4 = null;
            string tmpe = null;
            string Hb = null;
            double Qt = 0;
            double OrificeHead = 0;
            double ht_x = 0;
            // True when the driving surface of a perpendicular orifice lies between invert and
            // orTop; the full-opening flow is then scaled down by how far that surface has risen,
            // with ht_x holding the real surface while orTop takes its place.
            bool SkipDivide_8 = false;
            #endregion

            CircularUnsubmerged = 0;
            // HW && TW below inverts
            if (Qp.TW < Qp.InvertElevation && Qp.Elev < Qp.InvertElevation)
            {
                // With both sides below the invert there is no flow; Qflg -1 marks this case, and
                // the method returns before the hole count is applied.
                Qp.Q = 0;
                Qp.Qflg = -1;
                Qp.Mesg = "HW && TW below invert";
                return;
            }

            // Reverse flow into a riser side orifice is handled entirely by
            // ReverseStandPipeOrifice, with the tailwater field passed by reference as the driving
            // level. A zero result, which includes the forward-direction case it rejects, ends
            // here; otherwise the negative flow goes on to the hole multiplication at the end.
            if (Qp.HasReverseFlow && Qp.OrificeOrientation == OrificeOrientationType.VerticalOnRiser)
            {   // Dir = reverse (from ground to inside riser)
                ReverseStandPipeOrifice(ref Qp, ref Qp.TW);
                if (Qp.Q == 0)
                {   // reverse occurred and flow set to zero
                    return;
                }
            }
            else
            {   // forward and perpendicular to the circular orifice 
                SkipDivide_8 = false;
                double midpoint = 0;

                if (Qp.OrificeOrientation == OrificeOrientationType.VerticalOnRiser) 
                {
                    // A riser side orifice measures its heads from the invert, so the orifice top
                    // and the datum both collapse to InvertElevation.
                    Qp.orTop = Qp.InvertElevation;
                    Qp.DatumElevation = Qp.InvertElevation;
                }

                // Reverse flow with the tailwater only partly up a perpendicular opening: TW is
                // raised to orTop so the orifice equation gives the full-opening flow, and
                // OrificeHead, the level the fraction is measured from, is the headwater raised to
                // the invert if below it.
                if (Qp.HasReverseFlow && Qp.TW >= Qp.InvertElevation && Qp.TW < Qp.orTop && Qp.OrificeOrientation == OrificeOrientationType.PerpendicularToWaterSurface)
                {

                    SkipDivide_8 = true;
                    ht_x = Qp.TW;
                    Qp.TW = Qp.orTop;

                    OrificeHead = Qp.Elev;
                    if (OrificeHead < Qp.InvertElevation)
                    {
                        OrificeHead = Qp.InvertElevation;
                    }

                }

                // Forward mirror of the case above: a headwater between invert and orTop is
                // replaced by orTop, and the tailwater raised to the invert becomes OrificeHead.
                // Example: invert 100, orTop 102, Elev 101, TW 99 gives ht_x 101, Elev 102 and
                // OrificeHead 100.
                if (!Qp.HasReverseFlow && Qp.Elev >= Qp.InvertElevation && Qp.Elev < Qp.orTop && Qp.OrificeOrientation == OrificeOrientationType.PerpendicularToWaterSurface)
                {

                    SkipDivide_8 = true;
                    ht_x = Qp.Elev;
                    Qp.Elev = Qp.orTop;

                    OrificeHead = Qp.TW;
                    if (OrificeHead < Qp.InvertElevation)
                    {
                        OrificeHead = Qp.InvertElevation;
                    }
                }

                //Get the HW
                if (Qp.HasReverseFlow)
                {
                    // Reverse head runs from the tailwater down to the headwater, or down to the
                    // datum when the headwater is at or below it, and is passed through Round.
                    if (Qp.Elev > Qp.DatumElevation)
                    {
                        Qp.Head = Round((Qp.TW - Qp.Elev));
                    }
                    else
                    {
                        Qp.Head = Round((Qp.TW - Qp.DatumElevation));
                    }
                }
                else if (Qp.TW + Qp.Kb * Qp.CulvertLength > Qp.DatumElevation)
                {
                    if (Qp.OrificeOrientation == OrificeOrientationType.VerticalOnRiser)
                    {
                        ForwardStandPipeOrifice(ref Qp);
                        CalculateOrificeFlow(ref Qp);						
                        return;
                    }
                    else
                    {
                        Qp.Head = Math.Round((Qp.Elev - Qp.TW), 6);
                    }
                }
                else
                {
                    Qp.Head = Math.Round((Qp.Elev - Qp.DatumElevation), 6);
                }

                // Negative heads and heads under 0.00001 become 0, so the square root below always
                // gets a non-negative argument and a reversed difference yields zero flow.
                if (Qp.Head < 0 || Math.Abs(Qp.Head) < .00001)
                {
                    Qp.Head = 0.0;
                }

                // Orifice equation Q = C·A·√(2gH) with 64.348 as 2g; this is the flow of one hole,
                // the hole count comes later.
                Qp.Q = Qp.OC * Qp.Area * Math.Sqrt(64.348 * Qp.Head);

                // Scales the full-opening flow by the share of the opening height the real surface
                // reaches, then puts the real surface back. Continuing the example: midpoint = 101
                // − 100 = 1 and orTop − OrificeHead = 2, so Q becomes Qt / 2. An opening of zero
                // height leaves Q unscaled.
                if (SkipDivide_8)
                {
                    Qt = Qp.Q;
                    midpoint = ht_x - OrificeHead;
                    if ((Qp.orTop - OrificeHead) != 0)
                    {
                        Qp.Q = 0 + Qt * (midpoint / (Qp.orTop - OrificeHead));
                    }
                    if (Qp.HasReverseFlow)
                    {
                        Qp.TW = ht_x;
                    }
                    else
                    {
                        Qp.Elev = ht_x;
                    }
                }

                // Reverse flows are reported as negative Q, and Qt is negated too so the message
                // shows the same sign. A reverse case with |Q| at or below 0.001 keeps its sign
                // and, like every forward case, has Qreverse cleared.
                if (Qp.HasReverseFlow && Math.Abs(Qp.Q) > .001)
                {   // Flow may go either from inside the pipe to outside or vice versa
                    Qp.Q = (-Qp.Q);
                    Qt = -Qt;
                    
                }
                    // if it doesn't go at all, we're not in reverse.
                else
                {
                    Qp.Qreverse = 0;
                }

                if (SkipDivide_8)
                {
                    // this is more hardcoded stuff for displaying the FHWA Culvert messages...
                    string outletType = Qp.sType.TrimX().ToUpperInvariant();
                    // For this outlet type the hole count is applied here and the method returns
                    // before building a message or reaching CalculateOrificeFlow, so Holes is
                    // still applied once; CircularUnsubmerged = -1 records that this path was
                    // taken.
                    if (outletType == "FRMOTORFVC")
                    {
                        Qp.Q = Qp.Holes * Qp.Q;
                        CircularUnsubmerged = -1;
                        return;
                    }

                    Hb = midpoint.ToString();
                    tmpe = Qt.ToString();

                    // Partial-flow message: Hi is the real surface height above OrificeHead, Ht
                    // the head used for the full opening and Qt the unscaled single-hole flow, all
                    // before the hole count.
                    Msg_4 = "Hi=" + Hb + "; Ht=" + Qp.Head.ToString() + "; Qt=" + tmpe;
                }
                else
                {
                    // Msg_4 is still null here, and concatenating null yields an empty string, so
                    // the message starts with "H =".
                    Msg_4 = Msg_4 + "H =" + Qp.Head.ToString();
                }

                if (Qp.HasReverseFlow)
                {
                    Msg_4 = "REVERSE: " + Msg_4;
                }

                Qp.Mesg = Msg_4;
            }   // End of Else(not standpipe perpendicular to head)

            // Reached by the reverse riser path with nonzero flow and by every perpendicular or
            // non-riser path that did not return early.
            CalculateOrificeFlow(ref Qp);
        }

        /// <summary>
        /// Turns the single-hole flow into the flow of the whole group, for example 0.5 per hole
        /// with Holes = 4 gives 2.0. Each path calls it once, because a second call would multiply
        /// again.
        /// </summary>
        private void CalculateOrificeFlow(ref CalcOutletType Qp)
        {

            Qp.Q = Qp.Holes * Qp.Q;
        }

        /// <summary>
        /// Reverse flow from outside into a riser through its side orifice. TempE is the driving
        /// level (the caller passes Qp.TW by reference) and the head is measured from the
        /// headwater, raised to the invert when it lies below it. When Qp.FlowDir is Forward the
        /// flow is set to zero and the caller stops; otherwise StandPipeFullFlow computes Q by
        /// reference along with three text pieces for the message.
        /// </summary>
        private void ReverseStandPipeOrifice(ref CalcOutletType Qp, ref double TempE)
        {
            #region Local Variable Declarations
            string Msg_4 = null;
            String h_1 = null;
            String Vh1 = null;
            String Hqi_2 = null;
            double Hqm = 0;
            #endregion

            if (Qp.Elev < Qp.InvertElevation)
            {   // Elev of orifice is less than the bottom of the pipe
                Hqm = Qp.InvertElevation;
            }
            else
            {   // Native style!
                Hqm = Qp.Elev;
            }

            Qp.Head = TempE - Hqm;
            // Case 3-b & 4: TW is in pipe barrel & HW < TW : only flow in pipe, reverse orifice (from inside to outside, no surcharge)
            if (Qp.FlowDir == OutletDirectionType.Forward)
            {
                Qp.Qreverse = 0;
                Qp.Q = 0;
                // 1 = RS-F3 & RS-F5  outside & inside < outside orifice, drawdown tw lower than orifice, flow=0
                Qp.Mesg = "Note: HW < TW; Q set to 0.";
                return;
            }

            StandPipeFullFlow(ref Qp.Head, 
                                                     ref Qp.VheadC, 
                                                     ref Qp.Kb, 
                                                     ref Qp.CulvertLength, 
                                                     ref Qp.Area, 
                                                     ref Qp.Q, 
                                                     ref Hqi_2, 
                                                     ref Vh1, 
                                                     ref h_1, 
                                                     ref Qp.Qmisc);

            Msg_4 = " REVERSE:   Head=" + h_1 + " Hbarrel=" + Hqi_2 + "  Vh=" + Vh1;
            Qp.Mesg = Msg_4;
            // Negated after the message is built, so a positive value from StandPipeFullFlow
            // becomes a negative reverse flow; a zero stays zero and makes the caller return.
            Qp.Q = (-Qp.Q);
        }


        /// <summary>
        /// Forward flow out of a riser through its side orifice. With RiserUseOrificeDepthToCrest
        /// the head is the full depth Elev minus invert and the tailwater is ignored; otherwise it
        /// is Elev minus TW. Q is the single-hole orifice flow, and the caller applies the hole
        /// count right after.
        /// </summary>
        private void ForwardStandPipeOrifice(ref CalcOutletType Qp)
        {
            string Msg_4 = null;
            if (Qp.RiserUseOrificeDepthToCrest)
            {   // Do not take TW into account, no submerged flow
                Qp.Head = Math.Round((Qp.Elev - Qp.InvertElevation), 6);
            }
            else
            {
                Qp.Head = Math.Round((Qp.Elev - Qp.TW), 6);
            }
            Qp.Q = Qp.OC * Qp.Area * Math.Sqrt(64.348 * Qp.Head);
            Msg_4 = string.Empty;
            if (Qp.RiserUseOrificeDepthToCrest)
            {
                Qp.Mesg = "FULLY CHARGED RISER: Orifice Equation Control to Crest; H=" + Msg_4;
            }
            else
            {
                Qp.Mesg = "CHARGED RISER: Orifice Equation Control to TW;  H=" + Msg_4;
            }
        }

        /// <summary>
        /// Writes one tailwater-curve record to the outlet work file and reopens it. Layout:
        /// TWbackwater; then for each S from 0 to nOutlets + 1, four doubles per elevation
        /// 1..Etotal, length, slope and capacity for S up to nOutlets, and QE, QC, D, Mesg, Qerr,
        /// QCerr per elevation; then End_Msg for S 0..nOutlets + 1 and E 0..nEndMsg; then QEtw and
        /// QEtwt for 1..Etotal. Read_Output in PrintOutletOutput reads the record back, so order
        /// and types must change together.
        /// </summary>
        private void SaveTWcurves(
            ref int TWbackwater,
            ref double[,] strHW,
            ref double[,] ErrHW,
            ref double[,] ErrQ,
            ref double[,] HGLds,
            ref double[,] QE,
            ref double[,] QC,
            ref string[,] D,
            ref string[,] Mesg,
            ref int[,] Qerr,
            ref int[,] QCerr,
            ref string[,] End_Msg,
            ref double[] QEtw,
            ref double[] QEtwt,
            ref CalcOutletType[] OutletX)
        {

            // No seek is made here, so writing continues from the stream's current position.
            IWorkingFileStream OTLout = Engine.Current.GetOutletFile();
            int ETW = 0;
            int E = 0;
            int S = 0;

            // TW is 1 +...
            try
            {
                OTLout.Writer.Write(TWbackwater);

                // Row nOutlets + 1 has no OutletX fields: the culvert values are written only for
                // S up to nOutlets, so the record size depends on nOutlets as well as Etotal.
                for (S = 0; S <= Engine.Current.Outfall.nOutlets + 1; ++S)
                {
                    // 1 up to and including the LAST ELEVATION...
                    for (E = 1; E <= Engine.Current.Outfall.Etotal; ++E)
                    {
                        OTLout.Writer.Write(strHW[S,E]);
                        OTLout.Writer.Write(ErrHW[S,E]);
                        OTLout.Writer.Write(ErrQ[S,E]);
                        OTLout.Writer.Write(HGLds[S,E]);
                    }

                    // only for a usable Hn to the size of the specific IDmax.  Up to 10 or so.
                    // i.e. do we connect to an orifice?
                    if (S <= Engine.Current.Outfall.nOutlets)
                    {
                        OTLout.Writer.Write(OutletX[S].CulvertLength);
                        OTLout.Writer.Write(OutletX[S].CSlp);
                        OTLout.Writer.Write(OutletX[S].Capacity);
                    }
                    
                    // ETW is incremented before use, so it runs from 1 to Etotal inclusive.
                    ETW = 0;
                    // 1 up to and including the LAST ELEVATION...
                    while (ETW < Engine.Current.Outfall.Etotal)
                    {
                        ++ETW;

                        if (ETW <= Engine.Current.Outfall.Etotal)
                        {
                            OTLout.Writer.Write(QE[S,ETW]);
                            OTLout.Writer.Write(QC[S,ETW]);

                            // Null strings are replaced in the caller's arrays before writing, so
                            // every string slot in the record holds a string.
                            if (D[S,ETW] == null)
                                D[S,ETW] = string.Empty;
                            OTLout.Writer.Write(D[S,ETW]);

                            if (Mesg[S,ETW] == null)
                                Mesg[S,ETW] = string.Empty;
                            OTLout.Writer.Write(Mesg[S,ETW]);

                            OTLout.Writer.Write(Qerr[S,ETW]);
                            OTLout.Writer.Write(QCerr[S,ETW]);
                        }
                    }
                }

                // only from MAX of 10 and down to 0
                for (S = 0; S <= Engine.Current.Outfall.nOutlets + 1; ++S)
                {
                    // only up to the computed MAX dimension
                    for (E = 0; E <= Engine.Current.Outfall.nEndMsg; ++E)
                    {
                        // are they blank strings?
                        if (End_Msg[S,E] == null)
                            End_Msg[S, E] = string.Empty;

                        OTLout.Writer.Write(End_Msg[S,E]);
                    }
                }

                // only for a single 0 through etotal
                for (ETW = 1; ETW <= Engine.Current.Outfall.Etotal; ++ETW)
                {
                    OTLout.Writer.Write(QEtw[ETW]);
                    OTLout.Writer.Write(QEtwt[ETW]);
                }
            }
            catch (OutOfMemoryException)
            {
                // Only memory exhaustion while streaming becomes a fatal error message followed by
                // the fatal-error check; any other exception leaves the method without reaching
                // Reopen.
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.ReadStructure_WorkFileStreaming,
                                                                                Engine.Current.CurrentHeader.Clone());
                Engine.Current.DataReader.Messages.CheckForFatalErrors();

            }

            // Runs after a complete write and after the out-of-memory handling alike.
            OTLout.Reopen();
        }

        /// <summary>
        /// Stores the tailwater relation of one combined structure as one or two calc tables.
        /// Column 1 is either the elevations elv or the equivalent tailwater QEtw, column 2 is
        /// always qTemp, and both are read at indices 1..nRows, so each array needs at least nRows
        /// + 1 entries. Row start, step and end come from HWdata.Emin, Eincr and Emax, and
        /// OutletCurveType &gt; 0 is passed on as the overwrite flag.
        /// </summary>
        private void AddTWcurveToCalcTable(TWOutfallType TWoutfallType, int nRows, double TWelev, double[] elv, double[] qTemp, double[] QEtw,
                                                        CalcOutletType HWdata, IDataHeader FormEQTWseries, int OutletCurveType)
        {
            int Index_2 = 0;
            bool StoredInCalcTable = false;
            bool DeleteOriginal = false;
            bool Overwrite = false;
            int ItHW = 0;
            int ItEQTW = 0;
            int ItnOTL = 0;
            int ndim = 0;

            CalcTableType CTQ = CalcTableType.New();
            CTQ.Initialize();
            CTQ.TWoutfallType = TWoutfallType;
            CTQ.GroupType = FieldType.Q;
            CTQ.nRows = nRows;
            ndim = 3;

            double[,] Carr;
			
			// Storage indexed from 1: rows 1..nRows and columns up to 3, with index 0 unused.
			Carr = new double[CTQ.nRows + 1, ndim + 1];
            CTQ.Type = HWdata.FormOutlet.FormType;
            CTQ.OwnerType = HWdata.FormOutlet.FormType;
            CTQ.OwnerLabel = HWdata.FormOutlet.Label;
            CTQ.OwnerTag = HWdata.FormOutlet.Sublabel;
            CTQ.ID = HWdata.FormOutlet.ID;
            CTQ.OwnerID = HWdata.FormOutlet.OwnerID;

            // ItEQTW..ItnOTL select the passes: 1..1 builds only elevation versus Q, and 1..2 adds
            // QEtw versus Q. Any other TWoutfallType leaves both at 0, giving a single pass that,
            // not being pass 1, uses QEtw.
            switch (TWoutfallType)
            {
                case TWOutfallType.FreeOutfall:
                    #region TWOutfallType.Free_Outfall
                    // elevation tail water versus Q for 1 combined structure including exit loss
                    // 2 curves:  => Qe = free outfall, Q TW elevation known.
                    CTQ.nCols = 2;
                    ItnOTL = 1;
                    // added 11-16-2007 to write out loss versus elevation curve on the structure.
                    ItEQTW = 1;
                    #endregion
                    break;
                case TWOutfallType.EQTW:
                    #region TWOutfallType.EQTW
                    // Q & ELEVATION VERSUS Qout for 1 combined structure including exit loss
                    // 2 curves:  => Qe = TW series, TW is elevations and Qe = Qout
                    //            => Qe = free outfall, Q TW elevation known
                    CTQ.nCols = 2;
                    // When FormEQTWseries is given the table takes its type, label, tag and ids; a
                    // label still blank afterwards falls back to the outlet's own owner label,
                    // type, tag and ids.
                    if (FormEQTWseries != null)
                    {
                        CTQ.Type = FormEQTWseries.FormType;
                        CTQ.OwnerType = FormEQTWseries.FormType;
                        CTQ.Label = FormEQTWseries.Label;
                        CTQ.Tag = FormEQTWseries.Sublabel;
                        CTQ.ID = FormEQTWseries.ID;
                        CTQ.OwnerID = FormEQTWseries.OwnerID;
                    }
                    CTQ.SaveIt = true;
                    if (TWoutfallType == TWOutfallType.FreeOutfall || CTQ.Label.Trim() == string.Empty)
                    {
                        //if true tell user saving to structure.
                        CTQ.Label = CTQ.OwnerLabel;
                        CTQ.Type = CTQ.OwnerType;
                        CTQ.Tag = HWdata.FormOutlet.Sublabel;
                        CTQ.ID = HWdata.FormOutlet.ID;
                        CTQ.OwnerID = HWdata.FormOutlet.OwnerID;
                    }

                    ItnOTL = 1;
                    ItEQTW = 1;

                    #endregion
                    break;
                case TWOutfallType.DownstreamChannel:
                    #region TWOutfallType.DownstreamChannel
                    // 1 curve:  Q versus Qout for 1 combined structure + downstream backwater channel results.
                    //           When combined with elevation Q table, produces elevation of HW.
                    //           Q EQ-TW series is already on output file.
                    CTQ.nCols = 2;

                    // Downstream-channel tables take type, label and tag from the outlet's EQTW
                    // form and keep the outlet ids set above; both passes are built.
                    CTQ.Type = HWdata.FormEQTW.FormType;
                    CTQ.Label = HWdata.FormEQTW.Label;
                    CTQ.Tag = HWdata.FormEQTW.Sublabel;
                    ItEQTW = 1;
                    ItnOTL = 2;
                    #endregion
                    break;
            }

            if (OutletCurveType > 0)
            {
                Overwrite = true;
            }
            else
            {
                Overwrite = false;
            }

            // The same CTQ is reused on each pass, and Carr is reallocated so pass 2 never writes
            // into the array handed to AddToCalcTable on pass 1.
            for (ItHW = ItEQTW; ItHW <= ItnOTL; ++ItHW)
            {
                CTQ.RowStart = HWdata.Emin;
                CTQ.RowStep = HWdata.Eincr;
                CTQ.RowEnd = HWdata.Emax;
                CTQ.RowType = FieldType.Q;
                CTQ.ColType[1] = FieldType.Q;
                CTQ.ColType[2] = FieldType.Elev;

                StoredInCalcTable = true;
                DeleteOriginal = false;
                ndim = 3;
                Carr = new double[CTQ.nRows + 1, ndim + 1];

                for (Index_2 = 1; Index_2 <= CTQ.nRows; ++Index_2)
                {
                    if (ItHW == 1)
                    {   // elevation of TW versus Q
                        Carr[Index_2,1] = elv[Index_2];
                    }
                    else
                    {   // EQ-TW versus Qout
                        Carr[Index_2,1] = QEtw[Index_2];
                    }
                    Carr[Index_2,2] = qTemp[Index_2];
                }

                // Before the second table the owner label is padded to at least 255 characters, or
                // set to 255 spaces when null.
                if (ItHW == 2)
                {
                    if (CTQ.OwnerLabel == null)
                    {
                        CTQ.OwnerLabel = new string(' ', 255);
                    }
                    CTQ.OwnerLabel = CTQ.OwnerLabel.Trim().PadRight(255);
                }

                CTQ.GraphOutput = GraphOutputType.Curve;
                Engine.Current.CalcTableData.AddToCalcTable(CTQ,
                                                                    TWelev,
                                                                    Carr,
                                                                    Overwrite,
                                                                    StoredInCalcTable,
                                                                    DeleteOriginal,
                                                                    true);
            }
        }

        /// <summary>
        /// Reads the tailwater records back from the outlet work file and builds the composite
        /// structure report. The file is sought to its start, and each Read_Output call consumes
        /// the next record, once per curve 1..nTWcurves. QC is replaced by a new array that the
        /// caller receives through ref and that is passed to every read. The stream is disposed on
        /// every exit through the finally block.
        /// </summary>
        private IHHOutputElement PrintOutletOutput(
                    ref CalcOutletType[] OutletX,
                    ref CalcDataType TWqp,
                    ref int[,] USID,
                    ref double[] elv,
                    ref double[,,] Txy,
                    ref int[] tn,
                    ref double[,] QC
                    )
        {
            int Prn2EQ = 0;
            int TWcurve = 0;
            String maxmsg_RENDATIA = null;
            String maxmsg_Q = null;
            int Glg = 0;
            double[] maxerr = null;
            int flag = 0;

            #region Local Variable Declarations

            // Error and RENDATIA arrays get extra rows and columns beyond nOutlets and Etotal because
            // Read_Output and SaveTWcurves index up to nOutlets + 1.
            double[,] strHW = new double[Engine.Current.Outfall.nOutlets + 3 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
            double[,] ErrHW = new double[Engine.Current.Outfall.nOutlets + 3 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
            double[,] ErrQ = new double[Engine.Current.Outfall.nOutlets + 3 + 1, Engine.Current.Outfall.Etotal + 7 + 1];
            double[,] HGLds = new double[Engine.Current.Outfall.nOutlets + 3 + 1, Engine.Current.Outfall.Etotal + 7 + 1];

            // String and flow tables need rows up to nOutlets + 2 and columns up to Etotal + 2;
            // End_Msg columns cover 0..nEndMsg + 1.
            string[,] D = new string[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 2 + 1];
            string[,] Mesg = new string[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 2 + 1];
            string[,] End_Msg = new string[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.nEndMsg + 1 + 1];

            QC = new double[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 2 + 1];
            double[,] QE = new double[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 2 + 1];

            double[] QEtw = new double[Engine.Current.Outfall.Etotal + 6 + 1];
            double[] QEtwt = new double[Engine.Current.Outfall.Etotal + 6 + 1];
            int[,] QCerr = new int[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 2 + 1];
            int[,] Qerr = new int[Engine.Current.Outfall.nOutlets + 2 + 1, Engine.Current.Outfall.Etotal + 2 + 1];

            // Reset once before the curve loop and passed by reference, so a value
            // ReverseFlowWarningMessage sets while handling one curve is seen by the next.
            int TWhworig = 0;

            ICompositeOutletStructureOutput CompositeOutput;
            #endregion

            IWorkingFileStream OTLin = Engine.Current.GetOutletFile();
            try
            {
                OTLin.Seek(0, System.IO.SeekOrigin.Begin);

                //READ THE COMBINED STRUCTURE DATA FROM DISK...
                TWqp.OTL.FormOutlet = Engine.Current.CurrentHeader.Clone();
                CompositeOutput = new CompositeOutletStructureOutput(TWqp.OTL.FormOutlet.FormType, 
                                                                                TWqp.OTL.FormOutlet.GetKey(), 
                                                                                TWqp.OTL.FormOutlet.OwnerID,
                                                                                TWqp.OTL.FormOutlet.ID);

                // Registers the cloned header as a loaded form and opens a report section under a
                // fresh copy of the current header before any table is printed.
                Engine.Current.AddLoadedForm(TWqp.OTL.FormOutlet);
                Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
                Engine.Current.AddReportSection(Engine.Current.PrintHead);

                // Print out center conection heading and values
                PrintConnectivity(OutletX, CompositeOutput);

                // Print out the input data
                PrintStructureInputData(OutletX, Txy, tn, TWqp, CompositeOutput);

                // going from 1 to the Total_number_of_times_to_run (this is the number of TW's used + 1 for the free outfall + 1 for the external table.
                TWhworig = 0;

                for (TWcurve = 1; TWcurve <= TWqp.OTL.nTWcurves; ++TWcurve)
                {
                    // Read_Output read's back what was written out from the wsp_compt.bco.  Again this is not necessarily only the current MAX...
                    Read_Output(OTLin, ref Glg, OutletX, strHW, ErrHW, ErrQ, HGLds, QE, QC, D, Mesg, Qerr, QCerr, End_Msg, QEtw, QEtwt, tn, Txy);

                    // Reallocated per curve, so maximum errors never carry over between tailwater
                    // curves; Compute_Max_Err receives it by reference with the two message
                    // strings.
                    maxerr = new double[Engine.Current.Outfall.Etotal + 2 + 1];
                    Compute_Max_Err(ref Glg, ref maxmsg_RENDATIA, ref maxmsg_Q, ref elv, ref USID, ref ErrQ, ref ErrHW, ref OutletX, ref maxerr, ref QEtwt, ref QEtw);

                    // this is a one call only function - it examines the quantities for reverse flow and warns the user a lot.
                    ReverseFlowWarningMessage(QC, ref TWhworig);

                    Prn2EQ = 1;
                    // The composite summary takes the tailwater of the first elevation row of this
                    // curve.
                    CompositeOutput.AddTailwater(QEtw[1], OutletOutputType.NoChange);

                    // Print the 1C composite structure tables...
                    PrintCompositeTable(Prn2EQ, maxmsg_RENDATIA, maxmsg_Q, elv, QC, QCerr, QEtw, OutletX, Mesg, D,
                        ErrHW, ErrQ, HGLds, strHW, maxerr, Glg, CompositeOutput);

                    // The call with Prn2EQ = 1 printed the combined row nOutlets + 1; when Glg is
                    // 0 a second call with 0 walks the individual structures, stopping where
                    // Check_It2 reports 1.
                    if (Glg == 0)
                    {
                        // PRINT 1st header for structure tables part of 1C - goes with the upper part also...
                        Prn2EQ = 0;

                        // E-TW series is different from the free Qout so print it out...
                        PrintCompositeTable(Prn2EQ, maxmsg_RENDATIA, maxmsg_Q, elv, QC, QCerr, QEtw, OutletX, Mesg, D,
                            ErrHW, ErrQ, HGLds, strHW, maxerr, Glg, CompositeOutput);
                    }

                    PrintStructureTables(flag, OutletX, USID, QE, Qerr, QEtw, D, Mesg, End_Msg, elv, ErrHW,
                        ErrQ, HGLds, strHW, maxerr, CompositeOutput);
                }

                // Checked once after all curves: a value of 1 sets DataOK to -1 and records a
                // fatal error against the outlet form, yet the output built so far is still
                // returned.
                if (Engine.Current.Outfall.OutOfRange == 1)
                {   //This structure's tailwater parameters are out of tailwater data series range
                    Engine.Current.DataOK = -1;
                    Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.ComputeStructureOutput_TailwaterOutsideOfRange,
                                                                                    TWqp.OTL.FormOutlet.Clone());
                }

                return CompositeOutput;
            }
            finally
            {
                OTLin.Dispose();
            }

        }

        /// <summary>
        /// Adds one per-structure table to compositeOutput for each outlet S from 1 to nOutlets −
        /// TwHw whose type lacks FRMOTTW or contains FRMOTNULL. Each table gets a heading, one
        /// elevation row per E in 1..Etotal and the row's message after remarks trimming. Rows
        /// whose message contains FLOW IS CLOSED OFF skip the Q printing and message shortening but
        /// still get an elevation row and a message.
        /// </summary>
        private void PrintStructureTables(int PrnStrucTable, CalcOutletType[] OutletX, int[,] USID, double[,] QE, int[,] Qerr, double[] QEtw, string[,] D, string[,] Mesg,
                                          string[,] End_Msg, double[] elv, double[,] ErrHW, double[,] ErrQ, double[,] HGLds, double[,] strHW, double[] MaxErr,
                                          ICompositeOutletStructureOutput compositeOutput)
        {
            int Msg = 0;
            string sBackSlashRemarks = null;
            string sMesg_Remarks = null;
            double TWe = 0;
            double MaxE = 0;
            int Qe = 0;
            double Qv = 0;
            int S = 0;
            int E = 0;
            int LAST_RES = 0;
            // PrintStructureTables is a must do on the composite structure.  If set to zero (0) applications can call the print out
            // of specific structure tables which are typically on the output file.  because R7 will eventually not have structure
            // W.K. sheets, we have to override it...set it here...
            PrnStrucTable = 1;
            //print out each structure table...
            LAST_RES = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;  //this used to be in a subroutine CalTran

            IOutletStructureOutput singleStructureOutput = null;
             
            for (S = 1; S <= LAST_RES; ++S)
            {
                if (StringExtensions.TrimX(OutletX[S].sType).ToUpperInvariant().IndexOf("FRMOTTW") == -1 ||
                    StringExtensions.TrimX(OutletX[S].sType).ToUpperInvariant().IndexOf("FRMOTNULL") > -1)
                {
                    // An outlet linked to another structure on either side (IDwsn or IDTWn above
                    // 0) is reported as new elevation and Qout; one with neither link as existing.
                    bool hasUpstreamStructures = OutletX[S].IDwsn > 0 || OutletX[S].IDTWn > 0;
                    OutletOutputType outletAnalysisType = OutletOutputType.NewElevationAndQout;
                    if (hasUpstreamStructures)
                    {
                        outletAnalysisType = OutletOutputType.NewElevationAndQout;
                    }
                    else
                    {
                        outletAnalysisType = OutletOutputType.ExistingElevationAndQout;
                    }

                    singleStructureOutput = compositeOutput.AddStructure(OutletX[S], outletAnalysisType);
                    Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
                    PrintStructureTableHeadings(S, OutletX, USID, singleStructureOutput);
                    for (E = 1; E <= Engine.Current.Outfall.Etotal; ++E)
                    {
                        // Print tables heading for each object written out...
                        // structure tables will be printed for each structure of the existing set of structures...may be set to zero if
                        // false...this was done because R7 no longer contains W.K. structure sheets
                        if (E == 1)
                        {
                            // The tailwater shown on the structure summary is that of the first
                            // elevation only.
                            singleStructureOutput.AddTailwater(QEtw[E], outletAnalysisType);
                        }

                        Qv = QE[S, E];
                        Qe = Qerr[S, E];
                        //Print_Q_opt : 0 - prints the function value if Qe=0 or QE;  -1 : prints "FLOW IS CLOSED OFF" if Qe=0, else "N/A"

                        if (StringExtensions.TrimX(Mesg[S, E]).ToUpperInvariant().IndexOf("FLOW IS CLOSED OFF") <= -1)
                        {
                            PrintQvalue(Qv, PrnStrucTable, Qe, elv, D, ErrHW, ErrQ, HGLds, strHW, S, E, Mesg, OutletX, QEtw[E], MaxErr[E], singleStructureOutput, false);
                            TWe = QEtw[E];
                            MaxE = MaxErr[E];
                            PrintTW(TWe, MaxE, D, E);

                            if (StringExtensions.TrimX(Mesg[S, E]).ToUpperInvariant().IndexOf("REVERSE") >= 0 ||
                                Mesg[S, E].ToUpperInvariant().IndexOf("REMARKS") >= 0 ||
                                Mesg[S, E].ToUpperInvariant().IndexOf("ORIFICE") >= 0 ||
                                OutletX[S].sType.ToUpperInvariant().IndexOf("OTWRXY") >= 0 ||
                                OutletX[S].sType.ToUpperInvariant().IndexOf("OTCLV") >= 0)
                            {
                                if (Mesg[S, E].ToUpperInvariant().IndexOf("REVERSE") >= 0 ||
                                    Mesg[S, E].ToUpperInvariant().IndexOf("REMARKS") >= 0 ||
                                    OutletX[S].sType.ToUpperInvariant().IndexOf("OTCLV") >= 0)
                                {
                                    // Control messages not from FRMOTCLV or FRMOTORFVC outlets and
                                    // without Kev are split into their first 17 and last 17
                                    // characters, so such messages must be at least 17 characters
                                    // long. The CONTROL and Kev tests are case-sensitive, unlike
                                    // the upper-cased tests around them.
                                    if (Mesg[S, E].IndexOf("CONTROL") >= 0 &&
                                        OutletX[S].sType.ToUpperInvariant().IndexOf("FRMOTCLV") == -1 &&
                                        OutletX[S].sType.ToUpperInvariant().IndexOf("FRMOTORFVC") == -1 &&
                                        Mesg[S, E].IndexOf("Kev") == -1)
                                    {
                                        sMesg_Remarks = Mesg[S, E].Substring(0, 17);
                                        sBackSlashRemarks = Mesg[S, E].Substring(Mesg[S, E].Length - 17, 17).TrimX();
                                    }
                                    else
                                    {
                                        sMesg_Remarks = Mesg[S, E].TrimX();
                                        sBackSlashRemarks = "";
                                    }

                                    Msg = Mesg[S, E].ToUpperInvariant().IndexOf("REMARKS");
                                    // TrimRemarks rewrites the stored message, so the AddMessage
                                    // call further down sees the trimmed text.
                                    Mesg[S, E] = Mesg[S, E].TrimRemarks();

                                    if (sMesg_Remarks.Trim().Length > 76)
                                    {
                                        sMesg_Remarks = sMesg_Remarks.TrimStart(null).Substring(0, 76);
                                    }
                                }
                                else if (Mesg[S, E].Length > 76)
                                {
                                    // Messages longer than 76 characters are cut to their first 76
                                    // and trimmed; shorter ones are kept whole.
                                    Mesg[S, E] = Mesg[S, E].Substring(0, 76).Trim();
                                }
                            }
                            else if (Mesg[S, E].IndexOf("PRECEDENCE") > -1 || 
                                Mesg[S, E].IndexOf("FULLY CHARGED RISER, DOWNSTREAM CONTROL:") > -1 || 
                                Mesg[S, E].IndexOf("FULLY CHARGED RISER: Kev=") > -1)
                            {
                                //print out remaining characters from a 2-line string...
                                if (Mesg[S, E].Length > 76)
                                {
                                    Mesg[S, E] = Mesg[S, E].Substring(0, 76).Trim();
                                }
                            }
                            else if (Mesg[S, E].Length > 76)
                            {
                                //print out remaining characters from a 2-line string...
                                Mesg[S, E] = Mesg[S, E].Substring(0, 76).Trim();
                            }
                        }

                        if (singleStructureOutput != null)
                        {                        
                            // Besides this structure's own values, the row carries the headwater
                            // of its downstream structure from row IDTWn of strHW; with IDTWn 0
                            // that is row 0.
                            singleStructureOutput.AddElevation(elv[E], Qv, strHW[S, E], HGLds[S, E], strHW[OutletX[S].IDTWn, E], ErrHW[S, E],
                                        ErrQ[S, E], QEtw[E], MaxErr[E]);
                        }

                        //print out description line...
                        if (singleStructureOutput != null)
                        {
                            Msg = Mesg[S, E].IndexOf("REMARKS");
                            Mesg[S, E] = Mesg[S, E].TrimRemarks();
                            singleStructureOutput.AddMessage(Mesg[S, E]);
                        }
                    }
                }

            }

            PrnStrucTable = 0;

        }

        /// <summary>
        /// Stores the summary header of structure S: its ID, data type, capacity and the IDs and
        /// type of what lies upstream and downstream. Upstream IDs come from USID[S, 1..IDwsn] used
        /// as indices into OutletX, and a type is recorded only for exactly one upstream structure,
        /// so several give an empty type. With no upstream link the pond water-surface resource
        /// string is used, and with no downstream link the pond tailwater one.
        /// </summary>
        private void PrintStructureTableHeadings(int S, CalcOutletType[] OutletX, int[,] USID, IOutletStructureOutput output)
        {
            String Tag_Dummy = null;
            String F_2 = null;
            int I = 0;
            StringCollection UpStreamIDs = new StringCollection();
            StringCollection DownStreamIDs = new StringCollection();
            string UpStreamType = string.Empty;
            string DownStreamType = string.Empty;

            ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.Output);
            Engine.Current.AddReportSection(Engine.Current.PrintHead);

            // Capacity is reported only for types containing OTCLV; NaN marks it as absent for the
            // rest.
            double MaxCapacity = double.NaN;
            if (StringExtensions.TrimX(OutletX[S].sType).ToUpperInvariant().IndexOf("OTCLV") > -1)
            {
                MaxCapacity = OutletX[S].Capacity;
            }
            if (OutletX[S].IDwsn > 0)
            {
                if (OutletX[S].IDwsn == 1)
                {
                    UpStreamIDs.Add(OutletX[USID[S, 1]].ID);
                    UpStreamType = StringExtensions.TrimX(Engine.Current.GetTag(OutletX[USID[S, 1]].sType));
                }
                else
                {
                    for (I = 1; I <= OutletX[S].IDwsn; ++I)
                    {
                        UpStreamIDs.Add(OutletX[USID[S, I]].ID);
                    }
                }
            }
            else
            {
                UpStreamIDs.Add(Engine.Current.FastGetResourceStringForKey("PondWaterSurfaceStructureID"));
                UpStreamType = string.Empty;
            }

            if (OutletX[S].IDTWn > 0)
            {
                Tag_Dummy = OutletX[OutletX[S].IDTWn].sType;
                F_2 = Engine.Current.GetTag(Tag_Dummy);
                DownStreamIDs.Add(OutletX[OutletX[S].IDTWn].ID);
                DownStreamType = StringExtensions.TrimX(Engine.Current.GetTag(Tag_Dummy));
            }
            else
            {
                DownStreamIDs.Add(Engine.Current.FastGetResourceStringForKey("PondTailwaterStructureID"));
                DownStreamType = string.Empty;
            }

            if (output != null)
            {
                output.StoreSingleStructureSummary(
                            OutletX[S].ID,
                            GetDataTypeFor(OutletX[S].sType.TrimX().ToUpperInvariant()),
                            MaxCapacity,
                            UpStreamIDs,
                            UpStreamType,
                            DownStreamIDs,
                            DownStreamType);
            }
        }

        /// <summary>
        /// Prints the composite tables of one tailwater curve. With Composite = 1 a single table is
        /// printed, headed and read at index nOutlets + 1 of QC, QCerr and D. With any other value
        /// each structure from 1 to nOutlets − TwHw whose type lacks OTTW gets its own table until
        /// Check_It2 reports 1, which ends the method at once. Each table has one row per elevation
        /// 1..Etotal, and Backwater = 0 becomes PrintQvalue's final flag.
        /// </summary>
        private void PrintCompositeTable(int Composite, String MaxErrRENDATIAMsg, String MaxErrQmsg, double[] elv, double[,] QC, int[,] QCerr, double[] QEtw,
            CalcOutletType[] OutletX, String[,] Mesg, String[,] D, double[,] ErrHW, double[,] ErrQ, double[,] HGLds,
            double[,] strHW, double[] MaxErr, int Backwater, IStructureOutput output)
        {
            double QEt_e = 0;
            double MAXERR = 0;
            int Print_Q_opt = 0;
            int Qerr = 0;
            double Qvalue = 0;
            int S_3 = 0;
            int Q_del_1 = 0;
            int X_4 = 0;
            String O_Type = null;
            int LastRes_0 = 0;
            int IDmax_0 = 0;

            LastRes_0 = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;  // this used to be in a subroutine CalTran
            for (S_3 = 1; S_3 <= LastRes_0; ++S_3)
            {
                O_Type = StringExtensions.TrimX(OutletX[S_3].sType).ToUpperInvariant();

                //equivalent - TW types aren't printed as structure types
                if (O_Type.IndexOf("OTTW") == -1)
                {
                    if (Composite == 1)
                    {
                        // stops the loop after the big composite table...
                        S_3 = Engine.Current.Outfall.nOutlets + 1;
                    }
                    else
                    {
                        // checks for flow control and if it turns on, exits the sub...
                        Check_It2(S_3, OutletX, ref X_4);
                        if (X_4 == 1)
                        {
                            return;
                        }
                    }

                    IDmax_0 = Convert.ToInt32(S_3);
                    // This is the else for IF OutLT.nTWcurves = 1 AND s = 1 THEN
                    //20 column table - write out row data to 20 column table...
                    PrintCompositeHeadings(IDmax_0, Composite, MaxErrRENDATIAMsg, MaxErrQmsg, QEtw, OutletX, Backwater, output);

                    for (Q_del_1 = 1; Q_del_1 <= Engine.Current.Outfall.Etotal; ++Q_del_1)
                    {
                        // Print_Q_opt stays 0 for every row printed here.
                        Qvalue = QC[S_3,Q_del_1];
                        Qerr = QCerr[S_3,Q_del_1];

                        // print to all "Q=" fields
                        // printing of specific structure tables occurs later...
                        PrintQvalue(Qvalue, Print_Q_opt, Qerr, elv, D, ErrHW, ErrQ, HGLds, strHW, S_3, Q_del_1,
                            Mesg, OutletX, QEtw[Q_del_1], MaxErr[Q_del_1], output, (Backwater == 0));

                        MAXERR = MaxErr[Q_del_1];
                        QEt_e = QEtw[Q_del_1];
                        PrintTW(QEt_e, MAXERR, D, Q_del_1);

                        // Composite rows carry no per-structure RENDATIA or error values, so NaN fills
                        // those slots.
                        output.AddElevation(elv[Q_del_1], Qvalue, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, QEt_e, MAXERR);
                        // Each composite row's message comes from D, not from Mesg.
                        output.AddMessage(D[S_3,Q_del_1]);
                    }
                }
            }

            Composite = 0;
        }

        private void PrintTW(double TWe, double MaxE, String[,] D, int E)
        {
        }

        #endregion

    }


}
