/*
 * Puts the outlets of a composite outlet structure into a solving order and builds the tailwater
 * and headwater elevation grids used to rate them. Arrays are read from index 1, and loops usually
 * cover nOutlets - TwHw entries or all nOutlets entries. Ordering works on parallel string arrays
 * of outlet IDs (NewOrD, OldOrD, StrNum) and downstream IDs (IDOut, StrOut). SortByBranch finds
 * every outlet draining to "TW", walks upstream, reverses the result and links the branches. If
 * that order differs from the last one, SortIfNeeded moves the OutletX entries to match. Checks
 * that fail set Engine.Current.Outfall.ExitRead and return early.
 */
namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures
{
    using System;
    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Calculations.HHSolver.Library;
    using Syrofen.Calculations.HHSolver.Support;
    using Syrofen.Domain.StormSewer;

    public partial class CompositeOutletStructureCalculator : HHCalculatorBase
    {
        /// <summary>
        /// Moves all "TW" IDs in the Outfall structure array to the end,
        /// along with the "HW" IDs.
        /// </summary>
        /// <param name="S"></param>
        /// <param name="OutletX"></param>
        /// <param name="Outfall"></param>
        /// <param name="NewOrD"></param>
        /// <param name="IDOut"></param>
        /// <param name="Sorted"></param>
        private void MoveTWandHWtoEnd(int S, ref CalcOutletType[] OutletX, ref OutletCalcType Outfall, ref string[] NewOrD, ref string[] IDOut, ref int Sorted)
        {
            // Sorted stays 0 when nothing moves; -1 tells the caller the order changed and
            // SortIfNeeded must rearrange OutletX.
            Sorted = 0;
            // Slot nOutlets - 1 is where the "TW" entry is expected and slot nOutlets is where
            // "HW" is expected, so the search runs only when the entry is missing from its slot.
            if (OutletX[Outfall.nOutlets - 1].ID.ToUpperInvariant() != "TW")
            {
                Sorted = -1;
                // The incoming value of S is ignored; the parameter is reused as the loop counter.
                for (S = 1; S <= Outfall.nOutlets; S++)
                {
                    if (OutletX[S].ID.ToUpperInvariant() == "TW")
                    {
                        // Only the NewOrD and IDOut order arrays are swapped. OutletX keeps its
                        // positions, so the "HW" test below still reads the original entries.
                        SwapString(ref NewOrD[S], ref NewOrD[Outfall.nOutlets - 1]);
                        SwapString(ref IDOut[S], ref IDOut[Outfall.nOutlets - 1]);
                        // Pushing S past the bound ends the loop at the first match, so at most
                        // one "TW" entry moves.
                        S = Outfall.nOutlets + 1;
                    }
                }
            }

            int nOutlets = 0;
            if (OutletX[Outfall.nOutlets].ID.ToUpperInvariant() != "HW")
            {
                Sorted = -1;
                // The "HW" search stops before the trailing TwHw slots, so entries already placed
                // at the end are not scanned again.
                nOutlets = Outfall.nOutlets - Outfall.TwHw;
                for (S = 1; S <= nOutlets; S++)
                {
                    if (OutletX[S].ID.ToUpperInvariant() == "HW")
                    {
                        SwapString(ref NewOrD[S], ref NewOrD[Outfall.nOutlets]);
                        SwapString(ref IDOut[S], ref IDOut[Outfall.nOutlets]);
                        S = Outfall.nOutlets + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Exchanges the two string references the caller passes by ref, which are usually array
        /// elements.
        /// </summary>
        private void SwapString(ref string x, ref string y)
        {
            string temporary = x;
            x = y;
            y = temporary;
        }

        /// <summary>
        /// Determines the order of outlets by branch number.
        /// </summary>
        /// <param name="Outfall"></param>
        /// <param name="OutletX"></param>
        /// <param name="LastOrD"></param>
        /// <param name="Sorted"></param>
        /// <param name="StrNum"></param>
        /// <param name="StrOut"></param>
        /// <param name="NewOrD"></param>
        /// <param name="IDOut"></param>
        /// <param name="OnOff"></param>
        /// <param name="nOutlets"></param>
        private void SortByBranch(
        ref OutletCalcType Outfall, 
        ref CalcOutletType[] OutletX, 
        ref string[] LastOrD, 
        ref int Sorted, 
        ref int[] TWs, 
        ref string[] StrNum, 
        ref string[] StrOut, 
        ref string[] NewOrD, 
        ref string[] IDOut, 
        ref int[] OnOff, 
        ref int nOutlets) 
        {
            // nTWs is filled by FindALLTWs and then read by ProgressUS, so these calls must run in
            // this order.
            int nTWs = 0;

            FindALLTWs(Outfall, OutletX, TWs, ref nTWs, ref nOutlets);

            // Builds StrNum and StrOut as chains that start at each outlet draining to "TW" and
            // grow upstream.
            ProgressUS(ref nTWs, ref StrNum, ref StrOut, ref NewOrD, ref IDOut, Outfall, ref TWs);

            // Reversing puts the outlets found last, which are the most upstream, at the front, so
            // LinkBranches starts from a branch head.
            ReverseOrder(Outfall, ref StrNum, ref StrOut);

            // Rewrites NewOrD and IDOut in the linked order. OnOff marks which StrNum positions
            // have been used.
            LinkBranches(Outfall, ref NewOrD, ref IDOut, ref StrNum, ref StrOut, ref OnOff);

            nOutlets = Outfall.nOutlets - Outfall.TwHw;
            // The comparison ignores case and covers only the first nOutlets - TwHw positions, so
            // the trailing "TW" and "HW" slots never set Sorted here.
            for (int i = 1; i <= nOutlets; i++)
            {
                // A branch order that differs from the last order sets Sorted for the caller.
                if (NewOrD[i].ToUpperInvariant() != LastOrD[i].ToUpperInvariant())
                {
                    Sorted = -1;
                    // Any single difference is enough, so the loop is ended early.
                    i = Outfall.nOutlets + 1;
                }
            }
        }

        private void FindALLTWs(OutletCalcType Outfall, CalcOutletType[] OutletX, int[] TWs, ref int nTWs, ref int nOutlets) 
        {
            // TWs receives, from index 1, the positions whose IDOut is "TW" in any case. Example:
            // IDOut values A, TW, tw give TWs[1]=2, TWs[2]=3 and nTWs=2. TWs must have room for
            // nTWs + 1 entries.
            nTWs = 0;
            // nOutlets is passed back to the caller as the count of outlets excluding the trailing
            // TwHw entries.
            nOutlets = Outfall.nOutlets - Outfall.TwHw;
            for (int i = 1; i <= nOutlets; i++)
            {
                if (OutletX[i].IDOut.ToUpperInvariant() == "TW")
                {
                    nTWs = nTWs + 1;
                    TWs[nTWs] = i;
                }
            }
        }

        private void ProgressUS(
        ref int nTWs, 
        ref string[] StrNum, 
        ref string[] StrOut, 
        ref string[] NewOrD, 
        ref string[] IDOut, 
        OutletCalcType Outfall, 
        ref int[] TWs) 
        {
            int nStr = 0;
            int j = 0;
            int nStrTop = 0;
            string matchID = null;
            int k = 0;

            nStr = 0;

            // Each "TW" outlet seeds a new chain. nStrTop marks where that chain starts in the
            // shared StrNum and StrOut lists.
            for (j = 1; j <= nTWs; j++)
            {
                nStr++;
                nStrTop = nStr;
                // GetUpperBound(0) is length - 1. Resizing to nStr + 1 elements keeps index nStr
                // in range. Because the arrays are passed by ref, the caller sees the new arrays.
                if (nStr >= StrNum.GetUpperBound(0))
                {
                    Array.Resize<String>(ref StrNum, nStr + 1);
                }
                if (nStr >= StrOut.GetUpperBound(0))
                {
                    Array.Resize<String>(ref StrOut, nStr + 1);
                }
                StrNum[nStr] = NewOrD[TWs[j]];
                StrOut[nStr] = IDOut[TWs[j]];

                // Works as a breadth-first queue. nStr grows inside the loop, so outlets added
                // here are visited in turn until no more upstream outlets match.
                for (; nStrTop <= nStr; nStrTop++)
                {
                    matchID = StrNum[nStrTop];
                    for (k = 1; k <= Outfall.nOutlets - Outfall.TwHw; k++)
                    {
                        // Exact, case-sensitive match: every outlet whose downstream ID equals the
                        // queued outlet's ID is appended. Example: A->TW, B->A and C->A give
                        // StrNum A, B, C.
                        if (IDOut[k] == matchID)
                        {
                            nStr++;
                            if (nStr >= StrNum.GetUpperBound(0))
                            {
                                Array.Resize(ref StrNum, nStr + 1);
                            }
                            if (nStr >= StrOut.GetUpperBound(0))
                            {
                                Array.Resize(ref StrOut, nStr + 1);
                            }
                            StrNum[nStr] = NewOrD[k];
                            StrOut[nStr] = IDOut[k];
                        }
                    }
                }
            }
        }

        private void ReverseOrder(OutletCalcType Outfall, ref string[] StrNum, ref string[] StrOut)
        {
            int i = 0;
            int j = 0;
            // Swaps pairs from both ends over positions 1 to nOutlets - TwHw. Continuing the
            // example, A, B, C becomes C, B, A.
            for (i = 1, j = Outfall.nOutlets - Outfall.TwHw; i < j; i++, j--)
            {
                SwapString(ref StrNum[i], ref StrNum[j]);
                SwapString(ref StrOut[i], ref StrOut[j]);
            }
        }

        private void LinkBranches(
        OutletCalcType Outfall, 
        ref string[] NewOrD, 
        ref string[] IDOut, 
        ref string[] StrNum, 
        ref string[] StrOut, 
        ref int[] OnOff) 
        {
            int nBra = 0;
            int nStrT = 0;
            int j = 0;
            string MatchIDO = string.Empty;
            int NW = 0;
            int k = 0;

            // Output positions (nBra) and source positions (nStrT) both start at 1, so the first
            // reversed entry is placed first.
            nBra = 1;
            nStrT = 1;

            // Fills positions 1 to nOutlets - 1. Each pass places the current source entry, then
            // picks the next source from that entry's downstream ID.
            while (nBra < Outfall.nOutlets)
            {
                NewOrD[nBra] = StrNum[nStrT];
                IDOut[nBra] = StrOut[nStrT];
                // OnOff is indexed by source position in StrNum, not by output position, and a 0
                // entry means the source has not been placed yet.
                OnOff[nStrT] = 1;
                nBra++;

                // A null or empty downstream ID becomes an empty match string, which can only
                // match blank trimmed StrOut or StrNum entries.
                if (!string.IsNullOrEmpty(IDOut[nBra - 1]))
                {
                    MatchIDO = IDOut[nBra - 1].ToUpperInvariant();
                }
                else
                {
                    MatchIDO = string.Empty;
                }
                

                // Starting at the first spot, look for an ID# equal to the OUT
                // ID# of the preceding rating.
                if (MatchIDO == "TW")
                {
                    // if IDO of the preceding rating is TW, find 1st unused
                    // spot and start over.
                    for (j = 1; j <= Outfall.nOutlets; j++)
                    {
                        // This search for the first unused source runs to nOutlets, while the
                        // matching loops below stop at nOutlets - TwHw.
                        if (OnOff[j] == 0)
                        {
                            nStrT = j;
                            j = Outfall.nOutlets + 1;
                        }
                    }
                }
                else
                {
                    NW = 0;
                    // Looks for another unplaced source draining to the same structure, which is a
                    // sibling branch. Example with C, B, A (B->A and C->A): after C is placed, B
                    // also drains to "A", so NW becomes 1.
                    for (k = 1; k <= Outfall.nOutlets - Outfall.TwHw; k++)
                    {
                        if (StrOut[k].Trim().ToUpperInvariant() == MatchIDO)
                        {
                            if (k != nStrT && OnOff[k] == 0)
                            {
                                NW = 1;
                                k = Outfall.nOutlets + 1;
                                // exit the for loop before it completes
                            }
                        }
                    }
                    // With a sibling present, the next source is the first unused position rather
                    // than the sibling itself. In the example that is position 2, B.
                    if (NW == 1)
                    {
                        // if match found store it in proper location and
                        // increment the counters.
                        for (j = 1; j <= Outfall.nOutlets; j++)
                        {
                            if (OnOff[j] == 0)
                            {
                                nStrT = j;
                                j = Outfall.nOutlets + 1;
                            }
                        }
                    }
                    else
                    {
                        // if no preceding source branch found, then checking
                        // the StrNo for matching ID#'s.
                        for (k = 1; k <= Outfall.nOutlets - Outfall.TwHw; k++)
                        {
                            // With no unplaced sibling, the next source is the structure the last
                            // entry drains into. In the example, after B the match "A" picks
                            // position 3.
                            if (StrNum[k].Trim().ToUpperInvariant() == MatchIDO)
                            {
                                if (OnOff[k] == 0)
                                {
                                    nStrT = k;
                                    k = Outfall.nOutlets + 1;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void SortIfNeeded(
        int Sorted, 
        OutletCalcType Outfall, 
        ref string[] OldOrD, 
        ref string[] NewOrD, 
        ref string[] IDOut, 
        ref CalcOutletType[] OutletX)
        {
            int m = 0;
            int p = 0;
            int o = 0;
            // Runs only when MoveTWandHWtoEnd or SortByBranch set Sorted to -1.
            if (Sorted == -1)
            {
                // Now sort all OLD-rating information to reflect the new order
                for (m = 0, m = 1; m <= Outfall.nOutlets; m++)
                {
                    // For each target position m, finds a later entry whose old ID equals
                    // NewOrD[m] and swaps it into m. OldOrD is swapped along with OutletX, so
                    // later searches see the updated positions.
                    for (p = m; p <= Outfall.nOutlets; p++)
                    {
                        if (OldOrD[p].ToUpperInvariant() == NewOrD[m].ToUpperInvariant() && p != m)
                        {
                            o = p;
                            SwapOrder(OldOrD, OutletX, m, o);
                            // Setting p past the bound stops the search after the first swap for
                            // this position.
                            p = Outfall.nOutlets + 1;
                        }
                    }
                }
                // After the swaps, all three order arrays are rebuilt in upper case from OutletX,
                // so the old and new orders agree for the next comparison in SortByBranch.
                for (m = 0, m = 1; m <= Outfall.nOutlets; m++)
                {
                    OldOrD[m] = OutletX[m].ID.ToUpperInvariant();
                    NewOrD[m] = OutletX[m].ID.ToUpperInvariant();
                    IDOut[m] = OutletX[m].IDOut.ToUpperInvariant();
                }
            }
        }

        private void SwapOrder(string[] OldOrD, CalcOutletType[] OutletX, int S, int S2)
        {
            // The arrays are passed by value, but swapping their elements still changes the
            // caller's arrays.
            SwapString(ref OldOrD[S], ref OldOrD[S2]);
            SwapOutlets(ref OutletX[S], ref OutletX[S2]);
        }

        private void SwapOutlets(ref CalcOutletType x, ref CalcOutletType y)
        {
            // Each slot receives the result of Clone rather than the object that was in the other
            // slot.
            CalcOutletType temporary = x.Clone();
            x = y.Clone();
            y = temporary.Clone();
        }

        /// <summary>
        /// Put standpipes after the structure they're in, but before the next structure
        /// of the main branch.
        /// </summary>
        /// <param name="Outfall"></param>
        /// <param name="OutletX"></param>
        /// <param name="OldOrD"></param>
        private void SortStandPipes(
        OutletCalcType Outfall, 
        ref CalcOutletType[] OutletX, 
        ref string[] OldOrD) 
        {
            int i = 0;
            int v = 0;
		
            // Standpipe and inlet-box outlets are recognised by their trimmed, upper-case sType
            // string.
            for (i = 1; i <= Outfall.nOutlets - Outfall.TwHw; i++) {
                if (OutletX[i].sType.TrimX().ToUpperInvariant() == "FRMOTSTAND" ||
                    OutletX[i].sType.TrimX().ToUpperInvariant() == "FRMOTINLBX")
                {
                    // Walks back from i and swaps position i with each earlier outlet that has the
                    // same trimmed downstream ID. After each swap, OutletX[i] holds the outlet
                    // that was moved. Example: X, Y and standpipe S all draining to A give X, S, Y
                    // after v=2 and Y, S, X after v=1.
                    for (v = i; v >= 1; v--) 
                    {
                        if (OutletX[v].IDOut.TrimX().ToUpperInvariant() == OutletX[i].IDOut.TrimX().ToUpperInvariant()
                            && v != i)
                        {
                            SwapOrder(ref OldOrD, ref OutletX, i, v);
                        }
                    }
                }
            }
        }

        private void SwapOrder(ref string[] OldOrD, ref CalcOutletType[] OutletX, int S, int S2)
        {
            SwapString(ref OldOrD[S], ref OldOrD[S2]);
            SwapOutlets(ref OutletX[S], ref OutletX[S2]);
        }

        private void SortByElevation(ref CalcOutletType[] OutletX)
        {
            // Sorts a slice of nOutlets - 2 entries starting at index 1 with CalcOutletTypeSorter.
            // Index 0 and the last two positions are left in place. Example: nOutlets=5 sorts
            // positions 1 to 3.
            CalcOutletType[] tempX = new CalcOutletType[Engine.Current.Outfall.nOutlets - 2];
            Array.Copy(OutletX, 1, tempX, 0, Engine.Current.Outfall.nOutlets - 2);

            Array.Sort(tempX, new CalcOutletTypeSorter());

            Array.Copy(tempX, 0, OutletX, 1, Engine.Current.Outfall.nOutlets - 2);
        }

        private void GetWeirIe(CalcOutletType mOutlet)
        {
            // Only outlets whose fType is (DataType)54 are processed. All others return unchanged.
            if (mOutlet.fType != (DataType)54)
            {
                return;
            }

            // Each processed outlet also adds one to the shared Outfall.TblCount.
            Engine.Current.Outfall.TblCount = Engine.Current.Outfall.TblCount + 1;

            IHHDataLoader mLoader = Engine.Current.DataReader.GetDataLoader(mOutlet.FormCurrent);

            IStructureWeirIrregular irregularWeir = mLoader.ReadData() as IStructureWeirIrregular;

            // The outlet's invert becomes the YMin of the irregular weir data loaded from its
            // FormCurrent form.
            mOutlet.InvertElevation = irregularWeir.YMin;
        }

        private void CheckForStructuresInSeries(CalcOutletType[] OutletX, ref int TWbackwater)
        {
            TWbackwater = 0;
            // Compares every pair. TWbackwater becomes -1 as soon as any outlet's IDOut equals the
            // ID of a different outlet other than "TW" or "HW". The comparisons are
            // case-sensitive.
            for (int i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                for (int j = 1; j <= Engine.Current.Outfall.nOutlets; j++)
                {
                    if (OutletX[j].ID != "TW" && OutletX[j].ID != "HW" && 
                        OutletX[j].ID == OutletX[i].IDOut && j != i)
                    {
                        TWbackwater = -1;
                    }
                }
            }
        }

        private void GetE1E2(CalcOutletType[] OutletX, OutletCalcType Outfall)
        {
            for (int i = 1; i <= Outfall.nOutlets; i++)
            {
                // Outlets with any of these six fType values keep their E1 and E2 as they are.
                if (OutletX[i].fType != (DataType)102 &&
                    OutletX[i].fType != (DataType)103 &&
                    OutletX[i].fType != (DataType)161 &&
                    OutletX[i].fType != (DataType)162 &&
                    OutletX[i].fType != (DataType)165 &&
                    OutletX[i].fType != (DataType)166)
                {
                    // A value within 0.0004 of zero counts as unset. Example: E1 = 0.0003 is
                    // replaced by Outfall.ElMin, the value FindLowestOutletInvert stores.
                    if (Math.Abs(OutletX[i].E1) <= .0004)
                    {
                        OutletX[i].E1 = Outfall.ElMin;
                    }
                    if (Math.Abs(OutletX[i].E2) <= .0004)
                    {
                        // An unset E2 becomes just above Outfall.Emax, at Emax + 0.0001.
                        OutletX[i].E2 = Outfall.Emax + 0.0001;
                    }
                }
            }
        }

        private void FindLowestOutletInvert(CalcOutletType[] OutletX, CalcDataType TWqp)
        {
            int i;
            DataType xtype = DataType.UNUSED;
            // The 999999 start value stays in place only if no outlet passes the type test below.
            double MinInvert = 999999;
            for (i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                // A hole count below 1 is raised to 1.
                if (OutletX[i].Holes < 1) { OutletX[i].Holes = 1; }
                // A datum at or below the invert is raised to the invert, except for the six types
                // listed in the switch, whose datum is left as given.
                if (OutletX[i].DatumElevation <= OutletX[i].InvertElevation)
                {
                   xtype = OutletX[i].fType;
                    switch (xtype)
                    {
                        case DataType.FRMOTSTAND:
                        case DataType.FRMOTINLBX:
                        case DataType.FRMCULVHW:
                        case DataType.FRMCULVTW:
                        case DataType.FRMOTHWELV:
                        case DataType.FRMOTTWNRM:
                            break;
                        default:
                            OutletX[i].DatumElevation = OutletX[i].InvertElevation;
                            break;
                    }
                }
                // Fix headwater/tailwater elev
                if (OutletX[i].fType != (DataType)102 &&
                    OutletX[i].fType != (DataType)103 &&
                    OutletX[i].fType != (DataType)161 &&
                    OutletX[i].fType != (DataType)162 &&
                    OutletX[i].fType != (DataType)165 &&
                    OutletX[i].fType != (DataType)166)
                {
                    // Both the upstream invert and dsIE compete for the minimum. Example: inverts
                    // 100.5 and dsIE 99.8 give MinInvert 99.8.
                    if (OutletX[i].InvertElevation < MinInvert)
                    {
                        MinInvert = OutletX[i].InvertElevation;
                    }
                    if (OutletX[i].dsIE < MinInvert)
                    {
                        MinInvert = OutletX[i].dsIE;
                    }
                }
            }
            // Find minimum elevation for any outlet curve/Pond
            if (Engine.Current.Outfall.Emin < MinInvert)
            {
                Engine.Current.Outfall.ElMin = Engine.Current.Outfall.Emin;
            }
            else
            {
                Engine.Current.Outfall.ElMin = MinInvert;
            }
            for (i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                // Every outlet gets the same tailwater from TWqp.OTL, so TWqp.OTL must be set (as
                // GetTWinfo does) before this runs.
                OutletX[i].TW = TWqp.OTL.TW;
                OutletX[i].OutletIE = MinInvert;
                OutletX[i].PondIE = Engine.Current.Outfall.ElMin;
            }
        }

        /// <summary>
        /// This method reads the maximum tailwater elevation from the outfall calculator.
        /// It first tries to find a rating table that determines the tailwater elevation,
        /// and if that fails it uses the constant elevation that's given in the outfall
        /// structure.
        /// </summary>
        /// <param name="OutletX"></param>
        /// <param name="TWqp"></param>
        /// <param name="TWelv"></param>
        public void GetTWinfo(ref CalcOutletType[] OutletX, ref CalcDataType TWqp, ref double[] TWelv)
        {
            int i = 0;
            int j = 0;
            double TwTempNC = 0;
            int n = 0;
            int nTW = 0;
            int TWspots = 0;

            TWspots = 0;
            // Exactly one tailwater outlet (FRMOTTWNRM, FRMCULVTW or FRMOTWEIRTW) is allowed. A
            // second one, or none at all, sets ExitRead and stops the read.
            for (nTW = 1; nTW <= Engine.Current.Outfall.nOutlets; nTW++)
            {
                if (OutletX[nTW].sType.TrimX().ToUpperInvariant() == "FRMOTTWNRM" ||
                    OutletX[nTW].sType.TrimX().ToUpperInvariant() == "FRMCULVTW" ||
                    OutletX[nTW].sType.TrimX().ToUpperInvariant() == "FRMOTWEIRTW")
                {
                    if (TWspots == 0)
                    {
                        TWspots = nTW;
                    }
                    else
                    {
                        Engine.Current.Outfall.ExitRead = true;
                        return;
                    }
                }
            }
            if (TWspots == 0)
            {
                Engine.Current.Outfall.ExitRead = true;
                return;
            }

            // TWqp.OTL receives a Clone of the tailwater outlet, and the rest of the method works
            // on that copy.
            TWqp.OTL = OutletX[TWspots].Clone();

            switch (TWqp.OTL.TWoutfallType)
            {
                // Type 3 becomes a single constant curve at ConstantElevation and is then
                // relabelled type 2 for later processing.
                case 3:
                    //   only one TW curve needed
                    TWqp.OTL.TailwaterIsConstant = true;
                    TWqp.OTL.nTWcurves = 1;
                    n = 1;
                    // The array holds n + 2 entries so that index 1 through n can be used from
                    // index 1.
                    TWelv = new double[n + 1 + 1];
                    TWelv[1] = TWqp.OTL.ConstantElevation;
                    TWqp.OTL.OutletCurveType = 0;
                    // changing tail water type to constant in loop.
                    TWqp.OTL.TWoutfallType = 2;
                    TWqp.OTL.TwTblIncr = 1;
                    break;
                case 0:
                    //   only one TW curve needed
                    TWqp.OTL.TailwaterIsConstant = true;
                    TWqp.OTL.nTWcurves = 1;
                    n = 1;
                    TWelv = new double[n + 1 + 1];
                    // Type 0 stores the value -88888 as its single tailwater elevation.
                    TWelv[1] = -88888;
                    TWqp.OTL.OutletCurveType = 0;
                    break;
                case 1:
                case 4:
                case 5:
                    // Reach and channel forms need only the curve count. Any other form is run
                    // through a Channel calculator that writes into TWqp.
                    DataType xType = TWqp.OTL.FormChan.FormType;
                    if (xType == DataType.FORMREACH || xType == DataType.FORMCHANNEL)
                    {
                        TWqp.OTL.nTWcurves = 1;
                    }
                    else
                    {
                        // RemoveLoadedForm sits in finally, so the form is removed even if loading
                        // or calculating throws.
                        Engine.Current.AddLoadedForm(TWqp.OTL.FormChan);
                        try
                        {
                            IHHDataLoader mLoader = Engine.Current.DataReader.GetDataLoader(TWqp.OTL.FormChan);
                            IHHElement mElement = mLoader.ReadData();

                            ICalculatorFactory mFactory = CalculatorFactory.NewCalculatorFactory(CalculationType.Channel);
                            IHHCalculator mChannelCalculator = mFactory.NewCalculator(TWqp.OTL.FormChan);

                            TWqp.mCalcTable = 0;
                            TWqp.mNoPrint = true;
                            mChannelCalculator.Calculate(TWqp.OTL.FormChan.GetKey(), TWqp.OTL.FormChan, mElement, TWqp);
                        }
                        finally
                        {
                            Engine.Current.RemoveLoadedForm();
                        }
                        // Reading stops if ExitRead is set once the channel calculation has run.
                        if (Engine.Current.Outfall.ExitRead)
                        {
                            return;
                        }
                        
                        TWqp.OTL.nTWcurves = 1;
                        TWqp.OTL.TailwaterIsConstant = false;
                        TWqp.mnCurves = 1;
                        // The tailwater starts at TWqp.mIE, and the table and spot-flow settings
                        // are cleared for the single curve.
                        TWqp.OTL.TW = TWqp.mIE;
                        TWqp.mSpot = 1;
                        TWqp.mNoPrint = true;
                        TWqp.mWasRead = true;
                        TWqp.mSolve = 2;
                        TWqp.mTblMinQ = 0;
                        TWqp.mTblIncrQ = 0;
                        TWqp.mTblMaxQ = 0;
                        TWqp.mSpotFlow[0] = 0;
                    }
                    TWqp.OTL.OutletCurveType = 0;
                    break;
                case 2:
                    // A maximum below the minimum is raised to the minimum, which leaves a single
                    // grid point.
                    if (TWqp.OTL.TwTblMax < TWqp.OTL.TwTblMin)
                    {
                        TWqp.OTL.TwTblMax = TWqp.OTL.TwTblMin;
                    }
                    // The curve count works the same way as the headwater grid: one more than the
                    // whole increments, plus one, with values capped at TwTblMax. Example: 10 to
                    // 12.3 by 1 gives 4 curves: 10, 11, 12, 12.3.
                    TwTempNC = (int)((TWqp.OTL.TwTblMax - TWqp.OTL.TwTblMin) / TWqp.OTL.TwTblIncr) + 2;
                    // More than 3001 tailwater curves would overrun the dimensioned sizes used
                    // later, and a zero increment gives no curve count, so reading stops here.
                    if (TwTempNC > 3001 || TWqp.OTL.TwTblIncr == 0.0)
                    {
                        Engine.Current.Outfall.ExitRead = true;
                        return;
                    }
                    TWqp.OTL.nTWcurves = (int)TwTempNC;
                    TWelv = new double[TWqp.OTL.nTWcurves + 1 + 1];
                    for (nTW = 1; nTW <= TWqp.OTL.nTWcurves; nTW++)
                    {
                        TWelv[nTW] = TWqp.OTL.TwTblMin + ((nTW - 1) * TWqp.OTL.TwTblIncr);
                        if (TWelv[nTW] > TWqp.OTL.TwTblMax)
                        {
                            TWelv[nTW] = TWqp.OTL.TwTblMax;
                        }
                    }
                    // Dropping a near-equal last point: for example, 10 to 12.0005 by 1 gives 10,
                    // 11, 12, 12.0005. The last step is 0.0005, which is below 0.0009, so the
                    // check below leaves 3 curves.
                    if (TWelv[TWqp.OTL.nTWcurves] > TWqp.OTL.TwTblMax)
                    {
                        TWelv[TWqp.OTL.nTWcurves] = TWqp.OTL.TwTblMax;
                    }
                    // Total possible curves is 3001.
                    // Dropping the last curve when it nearly equals the one before
                    // keeps the number of TW curves within the dimensioned size
                    // of the other elements that work with the TW curves.
                    //
                    if (Math.Abs(TWelv[TWqp.OTL.nTWcurves] - TWelv[TWqp.OTL.nTWcurves - 1]) < .0009)
                    {
                        TWqp.OTL.nTWcurves = TWqp.OTL.nTWcurves - 1;
                    }
                    // Ten spot elevations are copied from mSpotElev[1..10] into a working array
                    // used from index 1.
                    int SpotDim = 10;
                    double[] twSpots = new double[SpotDim + 1 + 1];
                    for (i = 1; i <= SpotDim; i++)
                    {
                        twSpots[i] = TWqp.OTL.mSpotElev[i];
                    }
                    // Merges the spot elevations into TWelv and can increase nTWcurves.
                    InsertTWspotElev(ref TWqp.OTL.nTWcurves, ref TWelv, ref twSpots, ref SpotDim);
                    twSpots = null;
                    TWqp.OTL.TailwaterIsConstant = true;
                    break;
            }
            // The outfall takes TWepsMax and HWepsMax before TWepsMax on the copy is reset to 20,
            // so this order matters.
            Engine.Current.Outfall.TWepsMax = TWqp.OTL.TWepsMax;
            Engine.Current.Outfall.HWepsMax = TWqp.OTL.HWepsMax;
            TWqp.OTL.TWepsMax = 20;
            TWqp.OTL.HWepsiter = TWqp.OTL.TWepsiter;
            IDataHeader mOutletHeader = null;
            switch (TWqp.OTL.TWoutfallType)
            {
                case 0:
                case 1:
                    // For tailwater types 0 and 1, every outlet other than the headwater,
                    // tailwater and weir boundary types is forced to Forward flow and switched on.
                    for (j = 1; j <= Engine.Current.Outfall.nOutlets; j++)
                    {
                        string outletTypeString = OutletX[j].sType.TrimX().ToUpperInvariant();

                        if (outletTypeString == "FRMOTTWNRM" ||
                            outletTypeString == "FRMOTHWELV" ||
                            outletTypeString == "FRMCULVHW" ||
                            outletTypeString == "FRMCULVTW" ||
                            outletTypeString == "FRMOTHWELV" ||
                            outletTypeString == "FRMOTWEIRHW" ||
                            outletTypeString == "FRMOTWEIRTW")
                        {
                            continue;
                        }
                        else
                        {
                            if (OutletX[j].FlowDir != OutletDirectionType.Forward)
                            {
                                OutletDirectionType previousLandaVioion = OutletX[j].FlowDir;
                                OutletX[j].FlowDir = OutletDirectionType.Forward;
                                OutletX[j].On_Renamed = 1;

                                WarnMsg = null;
                                // The flag limits the warning to one per run of this calculator.
                                // The warning key depends on the direction the outlet had before
                                // it was forced.
                                if (IsWarningFirstForwardReverse)
                                {
                                    IsWarningFirstForwardReverse = false;
                                    IsWarningFirstForwardReverse = false;
                                    mOutletHeader = OutletX[j].FormOutlet.Clone();
                                    ((DataHeader)mOutletHeader).SetFormType((DataType)45);
                                    if (previousLandaVioion == OutletDirectionType.Forward)
                                    {
                                        Engine.Current.AddWarningMessage(WarningMessageKeys.IgnoreInTwCurve, mOutletHeader);
                                    }
                                    else
                                    {
                                        Engine.Current.AddWarningMessage(WarningMessageKeys.AssumeForwardFlowInTwCurve, mOutletHeader);
                                    }
                                }
                            }
                        }
                    }
                    break;
            }

        }

        private void InsertTWspotElev(ref int nTWcurves, ref double[] TWelv, ref double[] twSpots, ref int SpotDim)
        {
            int i, j;
            int ii = 0;
            // Each spot elevation is merged into the tailwater grid, which is expected to be
            // ascending from index 1.
            if (SpotDim > 0)
            {
                for (int s = 1; s <= SpotDim; s++)
                {
                    ii = 0;
                    for (j = 0; j <= nTWcurves - 1; j++)
                    {
                        // A spot equal to an existing entry is only marked as handled (ii = -1)
                        // and is not inserted again.
                        if (twSpots[s] == TWelv[j + 1])
                        {
                            ii = -1;
                            j = nTWcurves + 1;
                        }
                        else if (twSpots[s] < TWelv[j + 1] && Math.Abs(twSpots[s]) > .001)
                        {
                            nTWcurves = nTWcurves + 1;
                            Array.Resize<double>(ref TWelv, nTWcurves + 1 + 1);
                            for (i = nTWcurves; i >= j + 1; i--)
                            {
                                TWelv[i] = TWelv[i - 1];
                            }
                            TWelv[j + 1] = twSpots[s];
                            ii = -1;
                            j = nTWcurves + 1;
                        }
                    }
                    // A spot above the last entry that was not placed above is appended. Spots of
                    // zero or near zero are never added.
                    if (ii == 0 && twSpots[s] > TWelv[nTWcurves] && twSpots[s] > .001)
                    {
                        nTWcurves = nTWcurves + 1;
                        Array.Resize<double>(ref TWelv, nTWcurves + 1 + 1);
                        TWelv[nTWcurves] = twSpots[s];
                    }
                }
            }
        }

        private void GetHWelevations(CalcOutletType[] OutletX, out double[] elv)
        {
            int i;
            int xOutlet;
            int TempNC;
            int xinc;
            int j;
            double MinElv = 9999999;

            xOutlet = 0;
            // Uses the first outlet whose fType is (DataType)102. If none matches, xOutlet stays 0
            // and entry 0 is read.
            for (i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                if (OutletX[i].fType == (DataType)102)
                {
                    xOutlet = i;
                    break;
                }
            }
            //Checking that EMax is greater than EMIN, if not making Emax = Emin
            if (OutletX[xOutlet].Emax < OutletX[xOutlet].Emin)
            {
                OutletX[xOutlet].Emax = OutletX[xOutlet].Emin;
            }
            //Calculating Incriment E1, E2 and E+I
            Engine.Current.Outfall.Eincr = OutletX[xOutlet].Eincr;
            // Grid size is whole increments plus 2, capped at Emax. Example: Emin 100, Emax 102.5,
            // Eincr 0.5 give 7 points, 100 to 102.5. The seventh point is capped to 102.5, equals
            // the sixth, and is dropped below, so Etotal becomes 6.
            TempNC = (int)((OutletX[xOutlet].Emax - OutletX[xOutlet].Emin) / OutletX[xOutlet].Eincr) + 2;
            Engine.Current.Outfall.Etotal = TempNC;
            //Generating the Curve number of points between E1 and E2 at an incriment equal to
            //single outlet E+I
            elv = new double[Engine.Current.Outfall.Etotal + 1 + 1];
            for (xinc = 1; xinc <= Engine.Current.Outfall.Etotal; xinc++)
            {
                elv[xinc] = OutletX[xOutlet].Emin + (OutletX[xOutlet].Eincr * (xinc - 1));
                if (elv[xinc] > OutletX[xOutlet].Emax)
                {
                    elv[xinc] = OutletX[xOutlet].Emax;
                }
            }
            if (elv[Engine.Current.Outfall.Etotal] > OutletX[xOutlet].Emax)
            {
                elv[Engine.Current.Outfall.Etotal] = OutletX[xOutlet].Emax;
            }
            if (Math.Abs(elv[Engine.Current.Outfall.Etotal] - elv[Engine.Current.Outfall.Etotal - 1]) < .0009)
            {
                Engine.Current.Outfall.Etotal = Engine.Current.Outfall.Etotal - 1;
            }
            //******--------------------------------------------------------------*******
            //      SPOT ELEVATION LOOK UP
            //******--------------------------------------------------------------*******
            MinElv = 9999999;
            // mSpotElev[0] holds the count of spot elevations, which are stored from index 1.
            if (OutletX[xOutlet].mSpotElev[0] > 0)
            {
                //Checking for Spot Elevations and Adding them to the curve
                j = 0;
                for (i = 1; i <= (int)OutletX[xOutlet].mSpotElev[0]; i++)
                {
                    // Nonzero spots are compacted to the front of mSpotElev and appended to elv
                    // without a duplicate check. MinElv tracks the lowest of them.
                    if (OutletX[xOutlet].mSpotElev[i] != 0)
                    {
                        j = j + 1;
                        OutletX[xOutlet].mSpotElev[j] = OutletX[xOutlet].mSpotElev[i];
                        Engine.Current.Outfall.Etotal = Engine.Current.Outfall.Etotal + 1;
                        Array.Resize(ref elv, Engine.Current.Outfall.Etotal + 1 + 1);
                        elv[Engine.Current.Outfall.Etotal] = OutletX[xOutlet].mSpotElev[i];
                        if (elv[Engine.Current.Outfall.Etotal] < MinElv)
                        {
                            MinElv = elv[Engine.Current.Outfall.Etotal];
                        }
                    }
                }
                // When zeros were skipped, the leftover tail is cleared and the count in index 0
                // is reduced to the number kept.
                if (j < OutletX[xOutlet].mSpotElev[0])
                {
                    for (i = j + 1; i <= (int)OutletX[xOutlet].mSpotElev[0]; i++)
                    {
                        OutletX[xOutlet].mSpotElev[i] = 0;
                    }
                    OutletX[xOutlet].mSpotElev[0] = j;
                }
            }
            //Sorting the HW elevation curve
            SortArray1(0, Engine.Current.Outfall.Etotal, elv);
            //Finding MAX high water elevation for basin/lake
            Engine.Current.Outfall.Emax = elv[Engine.Current.Outfall.Etotal];

            //Finding MINIMUM High water elevation for basin/lake
            Engine.Current.Outfall.Emin = OutletX[xOutlet].Emin;
            // A spot below the outlet's Emin lowers the outfall's Emin to that spot.
            if (MinElv < Engine.Current.Outfall.Emin)
            {
                Engine.Current.Outfall.Emin = MinElv;
            }
        }

        private void SortArray1(int SortType, int nElements, double[] ArrayVal)
        {
            int caseVariable = 0;
            int i;
            int j;

            // Shell sort over indices 1 to nElements with the gap halved each pass. Example:
            // nElements=7 uses gaps 3 and 1. SortType -1 sorts descending and any other value
            // sorts ascending.
            for (i = nElements / 2; i > 0; i /= 2)
            {
                for (j = i + 1; j <= nElements; j++)
                {
                    int l;
                    for (l = j - i; l > 0; l -= i)
                    {
                        if (SortType == -1)
                        {
                            if (ArrayVal[l] < ArrayVal[l + i])
                            {
                                caseVariable = -1;
                            }
                            else
                            {
                                caseVariable = 0;
                            }
                        }
                        else
                        {
                            if (ArrayVal[l] > ArrayVal[l + i])
                            {
                                caseVariable = -1;
                            }
                            else
                            {
                                caseVariable = 0;
                            }
                        }
                        if (caseVariable == -1)
                        {
                            SWAP(ref ArrayVal[l], ref ArrayVal[l + i]);
                        }
                        else
                        {
                            // Setting l to 0 ends the backward walk once a pair is already in
                            // order.
                            l = 0;
                        }
                    }
                }
            }
        }

        private void SWAP(ref double x, ref double y)
        {
            double temporary = x;
            x = y;
            y = temporary;
        }

        private void CheckDSidExist(CalcOutletType[] OutletX)
        {
            string idIn = null;
            string idOut = null;
            int j = 0;
            string pathStr = null;
            int pathStrMin = 0;
            int d = 0;
            int Down = 0;
            int l = 0;
            string temp = null;
            int n = 0;
            int Tw = 0;
            int NC = 0;
            int UI = 0;
            int TWx = 0;

            TWx = 0;
            // If any outlet has a ChkTW value, missing or self-referencing downstream IDs are
            // skipped instead of stopping the read.
            for (UI = 1; UI <= Engine.Current.Outfall.nOutlets; UI++)
            {
                if (!string.IsNullOrEmpty(OutletX[UI].ChkTW))
                {
                    TWx = -1;
                }
            }

            n = 0;
            n = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;

            for (Tw = 1; Tw <= n; Tw++)
            {
                temp = OutletX[Tw].IDOut.ToUpperInvariant();
                if (temp != "TW") 
                {
                    // Valid connections - to structure is found
                    // or sift thru the check to make sure it exists
                    l = 0;
                    d = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
                    for (j = 1; j <= d; j++)
                    {
                        // When several outlets match, the last one decides. -2 means the outlet
                        // names itself as downstream, -1 means another outlet was found, and 0
                        // means no outlet was found.
                        if (OutletX[j].ID.ToUpperInvariant() == temp)
                        {
                            if (j == Tw)
                            {
                                l = -2;
                            }
                            else
                            {
                                l = -1;
                            }
                        }
                    }
                    if (l == -2)
                    {
                        if (TWx != 0)
                            continue;
                        Engine.Current.Outfall.ExitRead = true;
                        return;
                    }
                    else if (l == 0)
                    {
                        if (TWx != 0)
                            continue;
                        Engine.Current.Outfall.ExitRead = true;
                        return;
                    }
                    else
                    {
                        // Follows the chain from this outlet, building a text path such as
                        // "A->B->TW", until "TW" is reached. A downstream ID that is not found
                        // leaves NC unchanged, so the path keeps growing.
                        if (TWx == 0)
                        {
                            Down = 72;
                            pathStr = OutletX[Tw].ID;
                            NC = Tw;
                            idOut = null;
                            while (pathStr.Length < Down && idOut != "TW")
                            {
                                idOut = OutletX[NC].IDOut.ToUpperInvariant();
                                pathStr = pathStr + "->" + idOut;
                                pathStrMin = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
                                for (j = 1; j <= pathStrMin; j++)
                                {
                                    idIn = OutletX[j].ID.ToUpperInvariant();
                                    if (idIn == idOut)
                                    {
                                        NC = j;
                                    }
                                }
                            }
                            // A path of 72 characters or more, for example from a cycle such as
                            // A->B->A, sets ExitRead.
                            if (pathStr.Length >= Down)
                            {
                                Engine.Current.Outfall.ExitRead = true;
                                return;
                            }
                        }
                        else
                        {
                            // When ChkTW values are present, a valid link to another outlet also
                            // stops the read.
                            Engine.Current.Outfall.ExitRead = true;
                            return;
                        }
                    }
                }
            }
        }

        private void INITIALIZEqp(ref CalcDataType qpNew)
        {
            // All field data is reset to zero before the outlet is marked on and done.
            qpNew.InitializeFieldData(0.00);
            qpNew.OTL.On_Renamed = 1;
            qpNew.OTL.done = 1;
        }
             
    }
}
