/*
 * Turns the user's outlet structures and weirs into the arrays and engine state the composite
 * outlet solver works from. LoadWeirData and ReadAdvOptions copy weir and advanced options into a
 * CalcDataType. PrepOutletInput then runs a fixed sequence of steps against the shared
 * Engine.Current.Outfall state: it checks IDs, collects headwater and tailwater elevations, sorts
 * the structures, and links each structure to its upstream and downstream neighbours. It also
 * validates method combinations, reserves and reads rating tables into the 3-D Txy array, and
 * merges and de-duplicates the elevation lists. Any step can set Outfall.ExitRead, and
 * PrepOutletInput stops at the next check with DataOK set to 1.
 */
using System;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Channels;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures
{
    #region OutletStructureCalculatorC

    public partial class CompositeOutletStructureCalculator : HHCalculatorBase
    {
        #region Private Methods

        /// <summary>
        /// Copies a weir's common settings into oData.OTL, then branches on WeirType for the
        /// shape-specific values. FlowDir is set last. A WeirType outside the three listed cases
        /// gets only the common settings.
        /// </summary>
        private void LoadWeirData(IStructureWeir weir, ref CalcDataType oData)
        {
            // The depth-coefficient and submergence tables are cloned, so later edits to the weir
            // do not reach the calculation copy. The matching WeirTableC and WeirTableS flags
            // later tell ReadOutletTables whether to read each table.
            if (weir.VaryCoefficientWithDepth)
            {
                oData.OTL.WeirTableC = true;
                oData.OTL.FormWeirCtbl = weir.WeirDepthCoeffiientTable.Clone();
            }
            if (weir.UserDefinedTable)
            {
                oData.OTL.WeirTableS = true;
                oData.OTL.FormWeirStbl = weir.WeirSubmergenceTable.Clone();
            }
            oData.OTL.InvertElevation = weir.InvertElevation;
            oData.OTL.WC = weir.WeirCoefficient;

            switch (weir.WeirType)
            {
                case WeirType.Rectangular:
                    LoadRectangularWeir(weir as IStructureWeirRectangular, ref oData);
                    break;
                case WeirType.VNotch:
                    LoadVNotchWeir(weir as IStructureWeirVNotch, ref oData);
                    break;
                case WeirType.Irregular:
                    LoadIrregularWeir(weir as IStructureWeirIrregular, ref oData);
                    break;
            }

            oData.OTL.FlowDir = weir.Direction;
        }

        /// <summary>
        /// The rectangular subtype is cast to the solver's RectangularWeirType enum, so both enums
        /// must keep matching values.
        /// </summary>
        private void LoadRectangularWeir(IStructureWeirRectangular weir, ref CalcDataType oData)
        {
            oData.OTL.RectWeirType = (RectangularWeirType)weir.RectangularWeirType;
            oData.OTL.Lw = weir.WeirLength;
        }

        /// <summary>
        /// The weir coefficient ends up in both WC (set by LoadWeirData) and VC for V-notch weirs.
        /// </summary>
        private void LoadVNotchWeir(IStructureWeirVNotch weir, ref CalcDataType oData)
        {
            oData.OTL.ANGD = weir.VNotchAngle;
            oData.OTL.VC = weir.WeirCoefficient;
        }

        /// <summary>
        /// Runs after LoadWeirData has stored InvertElevation. It keeps that invert in mcElev and
        /// then replaces InvertElevation with the section's lowest point, YMin.
        /// </summary>
        private void LoadIrregularWeir(IStructureWeirIrregular weir, ref CalcDataType oData)
        {
            oData.OTL.mcElev = weir.InvertElevation;
            oData.OTL.Cxy = weir.WeirCoefficient;
            oData.OTL.InvertElevation = weir.YMin;
        }

        /// <summary>
        /// Copies E1 and E2 directly from the outlet structure. Each of the three string settings
        /// is written to oData only when it is non-blank after TrimX, so blank values leave the
        /// existing OTL fields untouched.
        /// </summary>
        private void ReadAdvOptions(IOutletStructure outletStructure, ref CalcDataType oData)
        {
            string TWoutlet = null;
            string IDout = null;
            string CheckTW = null;

            CheckTW = "";
            IDout = "";
            TWoutlet = "";

            oData.OTL.E1 = outletStructure.E1;
            oData.OTL.E2 = outletStructure.E2;

            // IDout feeds OTL.IDTW and TWoutlet feeds OTL.IDOut. The local names do not match the
            // fields they set.
            if (!string.IsNullOrEmpty(IDout.TrimX()))
            {
                oData.OTL.IDTW = IDout;
            }
            if (!string.IsNullOrEmpty(CheckTW.TrimX()))
            {
                oData.OTL.ChkTW = CheckTW;
            }
            if (!string.IsNullOrEmpty(TWoutlet.TrimX()))
            {
                oData.OTL.IDOut = TWoutlet;
                // When an outlet ID is supplied but no check value is, ChkTW gets a fixed
                // one-character marker so that it reads as non-empty.
                if (string.IsNullOrEmpty(CheckTW))
                {
                    oData.OTL.ChkTW = "ÿ";
                }
            }
        }

        /// <summary>
        /// Runs the whole input pipeline in order, and later steps depend on earlier results.
        /// SortStructures must come before the US/DS linking, because the links are stored as array
        /// indexes. GetUSandDSidArrayNumber must precede CheckForStubs, which reads IDwsn.
        /// SetTxyArray must precede both the Txy allocation and ReadOutletTables. The arrays are
        /// created small here and resized or replaced by the steps that fill them.
        /// </summary>
        private void PrepOutletInput(int nOutlets, ref CalcOutletType[] OutletX, CalcDataType TWqp, ref int[,] USID, ref int[,] orgUSID, ref int[] USidOrg, ref double[] elv, ref double[] TWelv, ref double[, ,] Txy, ref int[] tn, string OutletID, string OutletTag)
        {
            int i = 1;
            int j = 18;

            // Initial sizes are placeholders: elv and TWelv get two slots (index 0 unused), and
            // USID/orgUSID are 19 by 2. GetHWelevations and GetUSandDSidArrayNumber replace these
            // arrays.
            elv = new double[i + 1];
            TWelv = new double[i + 1];
            USID = new int [j + 1, i + 1];
            orgUSID = new int[j + 1, i + 1];
            USidOrg = new int[j + 1];

            // Resets the per-run Outfall state before any step reads it. TwHw = 2 makes
            // SetTxyArray, ReadOutletTables and SortStructures work on only the first nOutlets - 2
            // outlets.
            INITIALIZEqp(ref TWqp);
            Engine.Current.Outfall.WeirAdjust = 0;
            Engine.Current.Outfall.WeirAdjustWarning = "";
            Engine.Current.Outfall.RiserWarning = false;
            Engine.Current.Outfall.ConvergenceWarning = false;
            Engine.Current.Outfall.HasRiser = false;
            Engine.Current.Outfall.TwHw = 2;
            Engine.Current.Outfall.nOutlets = nOutlets;
            Engine.Current.Outfall.PndElev = 44;
            Engine.Current.Outfall.nEndMsg = 6;
            Engine.Current.Outfall.ExitRead = false;
            Engine.Current.Outfall.OutOfRange = 0;

            CheckDSidExist(OutletX);
            if (Engine.Current.Outfall.ExitRead)
            {
                Engine.Current.DataOK = 1;
                return;
            }
            // GetHWelevations sets Etotal, the count of headwater elevations in elv. MaxElevs
            // keeps that count before CheckForInvertElev and RemoveDupeElevs change it.
            GetHWelevations(OutletX, out elv);
            Engine.Current.Outfall.MaxElevs = Engine.Current.Outfall.Etotal;
            if (Engine.Current.Outfall.ExitRead)
            {
                Engine.Current.DataOK = 1;
                return;
            }

            GetTWinfo(ref OutletX, ref TWqp, ref TWelv);
            if (Engine.Current.Outfall.ExitRead)
            {
                Engine.Current.DataOK = 1;
                return;
            }

            if (Engine.Current.Outfall.ExitRead)
            {
                Engine.Current.DataOK = 1;
                return;
            }

            FindLowestOutletInvert(OutletX, TWqp);

            GetE1E2(OutletX, Engine.Current.Outfall);

            // CheckForStructuresInSeries sets TWbackwater. GetUSandDSidArrayNumber builds the
            // upstream/downstream links only when TWbackwater is -1.
            CheckForStructuresInSeries(OutletX, ref TWqp.OTL.TWbackwater);
            SortStructures(ref OutletX);
            GetUSandDSidArrayNumber(TWqp.OTL.TWbackwater, OutletX, ref USidOrg, ref USID, ref orgUSID);

            CheckForStubs(OutletX);
            if (Engine.Current.Outfall.ExitRead)
            {
                Engine.Current.DataOK = 1;
                EndingStatusMessage();
                return;
            }

            CheckForBadMethodMix_2(OutletX, TWqp);
            if (Engine.Current.Outfall.ExitRead)
            {
                Engine.Current.DataOK = 1;
                EndingStatusMessage();
                return;
            }

            // tn holds one start slot per outlet, indexed from 1, with one extra entry past
            // nOutlets.
            tn = new int[Engine.Current.Outfall.nOutlets + 1 + 1];


            SetTxyArray(tn, OutletX);
            i = 1;

            // After SetTxyArray, TblCount is 1 plus every reserved table slot and MaxPairs is the
            // row capacity. For example, one XY weir and one table outlet give TblCount 5 and
            // MaxPairs 32700, so Txy is 6 by 32701 by 4. With no table outlets the array is 2 by 2
            // by 4.
            int iDim2 = 3;
            if (Engine.Current.Outfall.TblCount > 0)
            {
                Txy = new double[Engine.Current.Outfall.TblCount + 1, Engine.Current.Outfall.MaxPairs + 1, iDim2 + 1];
            }
            else
            {
                Txy = new double[i + 1, i + 1, iDim2 + 1];
            }

            // Row 0 of slot 0 carries the table count and pair capacity as a header.
            // ReadOutletTables rebuilds Txy whenever it reads any table, and the rebuilt array
            // does not carry this header.
            Txy[0, 0, 1] = Convert.ToDouble(Engine.Current.Outfall.TblCount);
            Txy[0, 0, 2] = Convert.ToDouble(Engine.Current.Outfall.MaxPairs);


            ReadOutletTables(ref Txy, tn, OutletX);
            if (Engine.Current.Outfall.ExitRead)
            {
                Engine.Current.DataOK = 1;
                EndingStatusMessage();
                return;
            }

            // HW1 and HW2 are the first and last headwater elevations. CheckForInvertElev only
            // adds inverts lying strictly between them, plus the special no-upstream case.
            double HW1;
            double HW2;
            HW1 = elv[1];
            HW2 = elv[Engine.Current.Outfall.Etotal];
            CheckForInvertElev(ref HW1, ref HW2, ref elv, ref TWqp.OTL.nTWcurves, ref TWelv, OutletX);

            // Etotal passes through a local so RemoveDupeElevs can shrink it by reference. Then
            // the reduced count is written back.
            int etemp;
            etemp = Engine.Current.Outfall.Etotal;
            RemoveDupeElevs(ref etemp, ref elv);
            Engine.Current.Outfall.Etotal = etemp;

            RemoveDupeElevs(ref TWqp.OTL.nTWcurves, ref TWelv);

        }

        /// <summary>
        /// Drops entries within 0.0003 of their neighbour from the 1-based list helv[1..nElvs] and
        /// lowers nElvs by the number removed. Only adjacent entries are compared, and each later
        /// entry is checked against the value kept. For example, 10.0, 10.0002, 10.0004 becomes
        /// 10.0, 10.0004, because 10.0004 is 0.0004 from 10.0. Lists of zero or one entry are left
        /// untouched, not even resized.
        /// </summary>
        private void RemoveDupeElevs(ref int nElvs, ref double[] helv)
        {
            int g = 0;
            int nxt = 0;
            int cnt = 0;
            int ntp1 = 0;

            if (nElvs > 1)
            {
                // Grows the array by three spare slots and zeroes the first slot past the end, so
                // the left shift below always has a defined value to pull in.
                Array.Resize(ref helv, nElvs + 3 + 1);
                helv[nElvs + 1] = 0.0;
                ntp1 = 0;
                cnt = 1;
                for (; cnt <= nElvs - 1; cnt++)
                {
                    nxt = cnt + 1;
                    // The cnt + ntp1 < nElvs guard stops the scan once it reaches the tail vacated
                    // by earlier shifts. For example, [5, 5, 5] shifts to [5, 5, 0] and then [5,
                    // 0, 0]. At cnt 2 the guard (2 + 2 < 3) is false, so the zero pair is not
                    // counted and nElvs ends at 1.
                    if (Math.Abs(helv[cnt] - helv[nxt]) <= 0.0003 && cnt + ntp1 < nElvs)
                    {
                        ntp1++;
                        g = nxt;
                        for (; g <= nElvs - 1; g++)
                        {
                            helv[g] = helv[g + 1];
                        }
                        // Stepping cnt back one re-compares the same position against the value
                        // just shifted into it, so runs of three or more near-equal values
                        // collapse.
                        cnt--;
                    }
                }
                nElvs = nElvs - ntp1;
                // The first resize cuts off the stale shifted tail. The second grows the array
                // again, leaving three zero slots after the last kept elevation.
                Array.Resize(ref helv, nElvs + 1 + 1);
                Array.Resize(ref helv, nElvs + 3 + 1);
            }
        }

        /// <summary>
        /// Adds structure elevations to the headwater list (elv, with Etotal) and to the tailwater
        /// list (TWelv, with nTWcurves) so the solver evaluates at each structure's controlling
        /// levels. Each outlet offers its invert, its Ymin and its downstream invert dsIE. The
        /// lists are then merged through InsertTWspotElev. TWelevs holds one outlet's candidates,
        /// while twelevs gathers tailwater candidates across all outlets.
        /// </summary>
        private void CheckForInvertElev(ref double HW1, ref double HW2, ref double[] elv, ref int nTWcurves, ref double[] TWelv, CalcOutletType[] OutletX)
        {
            double twmax = 0.0;
            double twmin = 0.0;
            int etotal = 0;
            int i;
            int g;
            int k;
            int cnt;
            int twcnt;
            int elevcnt;

            double currentTWmin = 0.0, currentTWmax = 0.0;

            // The tailwater range runs from the first to the last TWelv entry. Its lower end is
            // pulled down to the lowest non-zero dsIE below it, so downstream inverts under the
            // tailwater table still count as inside the range.
            currentTWmin = TWelv[1];
            currentTWmax = TWelv[nTWcurves];

            for (cnt = 1; cnt <= Engine.Current.Outfall.nOutlets; cnt++)
            {
                if (Math.Abs(OutletX[cnt].dsIE) > 0.0 && OutletX[cnt].dsIE < currentTWmin)
                {
                    currentTWmin = OutletX[cnt].dsIE;
                }
            }

            twcnt = 0;
            elevcnt = 0;

            var TWelevs = new double[2 + 2];
            var dselevs = new double[1 + 2];
            var twelevs = new double[0 + 1 + 1];
            var HWelevs = new double[0 + 2 + 1];

            for (i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                TWelevs[1] = OutletX[i].InvertElevation;
                TWelevs[2] = OutletX[i].Ymin;
                dselevs[1] = OutletX[i].dsIE;
                for (k = 1; k <= 2; k++)
                {
                    if (Engine.Current.Outfall.Etotal > 1)
                    {
                        // A candidate goes into the headwater list in either of two cases. The
                        // first is a non-zero elevation on an outlet with no upstream structures
                        // (IDwsn 0) whose E1 magnitude is at most HW1 + 0.001. The second is any
                        // elevation strictly between HW1 and HW2, for example 102.5 when HW1 is
                        // 100 and HW2 is 105. Both apply only when there is more than one
                        // headwater elevation.
                        if ((Math.Abs(TWelevs[k]) > 0.0 && OutletX[i].IDwsn == 0 && Math.Abs(OutletX[i].E1) <= HW1 + 0.001) || (TWelevs[k] > HW1 && TWelevs[k] < HW2))
                        {
                            twcnt++;
                            // Growing to count + 2 keeps the list indexed from 1 with one spare
                            // slot at the end.
                            Array.Resize(ref HWelevs, twcnt + 2);
                            HWelevs[twcnt] = TWelevs[k];
                        }
                    }
                    if (TWelevs[k] > currentTWmin && TWelevs[k] < currentTWmax)
                    {
                        elevcnt++;
                        Array.Resize(ref twelevs, elevcnt + 2);
                        twelevs[elevcnt] = TWelevs[k];
                    }
                }
                if (nTWcurves > 1)
                {
                    for (g = 1; g <= 1; g++)
                    {
                        // Because && binds tighter than ||, dsIE qualifies when it is non-zero on
                        // an outlet with no downstream link (IDTWn 0), or when it lies strictly
                        // inside the tailwater range.
                        if (Math.Abs(dselevs[g]) > 0.0 && OutletX[i].IDTWn == 0 || dselevs[g] > currentTWmin && dselevs[g] < currentTWmax)
                        {
                            elevcnt++;
                            Array.Resize(ref twelevs, elevcnt + 2);
                            twelevs[elevcnt] = dselevs[g];
                        }
                    }
                }
            }

            if (twcnt > 0)
            {
                etotal = Engine.Current.Outfall.Etotal;
                InsertTWspotElev(ref etotal, ref elv, ref HWelevs, ref twcnt);
                Engine.Current.Outfall.Etotal = etotal;
            }

            if (nTWcurves > 1)
            {
                if (elevcnt > 0)
                {
                    InsertTWspotElev(ref nTWcurves, ref TWelv, ref twelevs, ref elevcnt);
                    twmin = TWelv[1];
                    twmax = TWelv[nTWcurves];
                    // Once the new tailwater points are merged, HW1 is also added to the tailwater
                    // list if it falls inside the new tailwater range.
                    if (HW1 > twmin && HW1 < twmax)
                    {
                        elevcnt = 1;
                        twelevs = new double[elevcnt + 2];
                        twelevs[elevcnt] = HW1;
                        InsertTWspotElev(ref nTWcurves, ref TWelv, ref twelevs, ref elevcnt);
                    }
                }
                // Copies every tailwater elevation lying strictly between HW1 and HW2 into a list
                // the length of TWelv, then merges it into the headwater list. Positions outside
                // that band stay 0.0 and are passed with the full count.
                elevcnt = nTWcurves;
                twelevs = new double[elevcnt + 2];
                for (cnt = 1; cnt <= elevcnt; cnt++)
                {
                    if (TWelv[cnt] > HW1 && TWelv[cnt] < HW2)
                    {
                        twelevs[cnt] = TWelv[cnt];
                    }
                }
                etotal = Engine.Current.Outfall.Etotal;
                InsertTWspotElev(ref etotal, ref elv, ref twelevs, ref elevcnt);
                Engine.Current.Outfall.Etotal = etotal;
            }

        }

        /// <summary>
        /// Reads each outlet's rating tables into the slots SetTxyArray reserved in tn. The tables
        /// are collected in a dictionary keyed by slot, and Txy is then rebuilt to fit them. Only
        /// the first nOutlets - TwHw outlets are scanned.
        /// </summary>
        private void ReadOutletTables(ref double[, ,] Txy, int[] tn, CalcOutletType[] OutletX)
        {
            string outletType = null;
            int Count = 0;
            ReadOnlyType reference = ReadOnlyType.New();

            int k = 0;
            k = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;

            double TWxy1 = 0.0;
            double TWxy2 = 0.0;
            double TWxy3 = 0.0;
            double HWxy1 = 0.0;
            double HWxy2 = 0.0;
            double HWxy3 = 0.0;

            System.Collections.Generic.IDictionary<int, ITxyTable> tables = new System.Collections.Generic.Dictionary<int, ITxyTable>(k);
            System.Collections.Generic.IDictionary<int, double[]> tableXYs = new System.Collections.Generic.Dictionary<int, double[]>(k);
            for (Count = 1; Count <= k; Count++)
            {
                // Starting one below the reserved slot means each read pre-increments TblCount
                // onto its own slot. For example, with tn = [1, 4] for an XY weir then a table
                // outlet, the weir fills slots 1 to 3 and the table outlet fills slot 4.
                Engine.Current.Outfall.TblCount = tn[Count] - 1;
                outletType = OutletX[Count].sType;
                switch (outletType)
                {
                    case "FRMOTWRVR":
                    case "FRMOTWRVN":
                    // For weir types, the XY section (only for FRMOTWRXY) takes the first slot.
                    // The depth-coefficient table takes the next slot and the submergence table
                    // the one after. A slot is always consumed even when its table is absent, so
                    // the key numbering stays in line with tn.
                    case "FRMOTWRXY":
                    case "FRMOTWEIRRECT":
                        if (outletType == "FRMOTWRXY")
                        {
                            Engine.Current.Outfall.TblCount = Engine.Current.Outfall.TblCount + 1;
                            reference.fType = OutletX[Count].FormCurrent.FormType;
                            reference.fID = OutletX[Count].FormCurrent.Label;
                            reference.fTag = OutletX[Count].FormCurrent.Sublabel;
                            reference.ID = OutletX[Count].FormCurrent.ID;
                            reference.OwnerID = OutletX[Count].FormCurrent.OwnerID;
                            reference.Tag = OutletX[Count].FormCurrent.Tag;

                            tables.Add(Engine.Current.Outfall.TblCount, TableLibrary.ReadFormTable(ref reference, ref Txy, ref TWxy1, ref OutletX[Count].mcElev, ref TWxy2, ref HWxy1, ref OutletX[Count].Ymin, ref HWxy2));
                            // The elevation pair stored for a table follows the third and fourth
                            // ReadFormTable arguments in order, both here and in the table-outlet
                            // case below. This pair is later passed to ToArray for that slot.
                            tableXYs.Add(Engine.Current.Outfall.TblCount, new double[] { 0, TWxy1, OutletX[Count].mcElev });

                            // After the XY section is read, the outlet's invert becomes the
                            // section's lowest point as returned in Ymin.
                            OutletX[Count].InvertElevation = OutletX[Count].Ymin;

                            if (outletType == "FRMOTWRXY")
                            {
                                GroundType[] table = new GroundType[reference.nTblItems + 1];
                                for (int i = 1; i <= reference.nTblItems; i++)
                                {
                                    table[i].x = Txy[Engine.Current.Outfall.TblCount, i, 1];
                                    table[i].y = Txy[Engine.Current.Outfall.TblCount, i, 2];
                                }
                                // Entry 0 of the ground table holds the row count, and the points
                                // start at index 1.
                                table[0].x = reference.nTblItems;
                                Engine.Current.CalcTableData.StoreWeirXYsection(reference, Txy, table);
                            }
                        }
                        Engine.Current.Outfall.TblCount = Engine.Current.Outfall.TblCount + 1;
                        if (OutletX[Count].WeirTableC)
                        {
                            // Coefficient and submergence tables are read with DirNum 2 and a
                            // six-space fTag. They take their owner and tag from the outlet's main
                            // form.
                            reference.DirNum = 2;

                            reference.fType = OutletX[Count].FormWeirCtbl.FormType;
                            reference.fID = OutletX[Count].FormWeirCtbl.Label;
                            reference.fTag = new string(' ', 6);
                            reference.ID = OutletX[Count].FormWeirCtbl.ID;
                            reference.OwnerID = OutletX[Count].FormCurrent.OwnerID;
                            reference.Tag = OutletX[Count].FormCurrent.Tag;

                            tables.Add(Engine.Current.Outfall.TblCount, TableLibrary.ReadFormTable(ref reference, ref Txy, ref TWxy3, ref TWxy1, ref TWxy2, ref HWxy1, ref HWxy3, ref HWxy2));
                        }
                        Engine.Current.Outfall.TblCount = Engine.Current.Outfall.TblCount + 1;
                        if (OutletX[Count].WeirTableS)
                        {
                            reference.DirNum = 2;

                            reference.fType = OutletX[Count].FormWeirStbl.FormType;
                            reference.fID = OutletX[Count].FormWeirStbl.Label;
                            reference.fTag = new string(' ', 6);
                            reference.ID = OutletX[Count].FormWeirStbl.ID;
                            reference.OwnerID = OutletX[Count].FormCurrent.OwnerID;
                            reference.Tag = OutletX[Count].FormCurrent.Tag;

                            tables.Add(Engine.Current.Outfall.TblCount, TableLibrary.ReadFormTable(ref reference, ref Txy, ref TWxy3, ref TWxy1, ref TWxy2, ref HWxy1, ref HWxy3, ref HWxy2));
                        }
                        break;
                    case "FRMOTTBL":
                    case "FRMOTVORTEXT":
                        Engine.Current.Outfall.TblCount = Engine.Current.Outfall.TblCount + 1;
                        reference.fType = OutletX[Count].FormCurrent.FormType;
                        reference.fID = OutletX[Count].FormCurrent.Label;
                        reference.fTag = OutletX[Count].FormCurrent.Sublabel;
                        reference.ID = OutletX[Count].FormCurrent.ID;
                        reference.OwnerID = OutletX[Count].FormCurrent.OwnerID;
                        reference.Tag = OutletX[Count].FormCurrent.Tag;

                        tables.Add(Engine.Current.Outfall.TblCount, TableLibrary.ReadFormTable(ref reference, ref Txy, ref OutletX[Count].mcElev, ref TWxy1, ref OutletX[Count].Ymin, ref HWxy1, ref HWxy3, ref HWxy2));
                        tableXYs.Add(Engine.Current.Outfall.TblCount, new double[] { 0, OutletX[Count].mcElev, TWxy1 });
                        break;
                }
            }

            // Rebuilds Txy sized to the largest slot key, row count and column count among the
            // tables read, discarding whatever ReadFormTable left in it. Row 0, column 1 of each
            // slot then holds that table's row count.
            if (tables.Count > 0)
            {
                int tableRowCount = 0;
                int tableColumnCount = 0;
                int tableKeyCount = 0;

                foreach (var tableXY in tables)
                {
                    tableRowCount = Math.Max(tableRowCount, tableXY.Value.nRows);
                    tableColumnCount = Math.Max(tableColumnCount, tableXY.Value.nCols);
                    tableKeyCount = Math.Max(tableKeyCount, tableXY.Key);
                }

                Txy = new double[tableKeyCount + 1, tableRowCount + 1, tableColumnCount + 1];

                foreach (System.Collections.Generic.KeyValuePair<int, ITxyTable> tableXYkeyValue in tables)
                {
                    double[] tableX;
                    double[] tableY;

                    ITxyTable tableXY = tableXYkeyValue.Value;

                    double[] tableXYElevations = new double[tableXY.nCols + 1];

                    // Tables without a stored elevation pair (coefficient and submergence tables)
                    // get a zeroed elevation array sized to their column count.
                    if (tableXYs.ContainsKey(tableXYkeyValue.Key))
                    {
                        tableXYElevations = tableXYs[tableXYkeyValue.Key];
                    }

                    tableX = new double[tableXY.nCols + 1];
                    tableY = new double[tableXY.nCols + 1];

                    tableXY.ToArray(Txy, tableXYkeyValue.Key, tableXYElevations, tableY, tableX);

                    Txy[tableXYkeyValue.Key, 0, 1] = tableXY.nRows;
                }
            }
        }

        /// <summary>
        /// Reserves consecutive Txy slots for each outlet and records the first one in tn. Table
        /// and vortex outlets take one slot, V-notch and rectangular weirs two, and XY weirs three.
        /// Other types get tn 0 and reserve nothing. When the loop ends, TblCount is 1 plus all
        /// reserved slots. MaxPairs becomes 32700 when any outlet reserves a slot and stays 0
        /// otherwise.
        /// </summary>
        private void SetTxyArray(int[] tn, CalcOutletType[] OutletX)
        {
            int i = 0;
            int outletPairCount = 0;
            Engine.Current.Outfall.MaxPairs = 0;
            Engine.Current.Outfall.TblCount = 1;

            int numPairs = 0;
            string outletType = null;
            int k = 0;
            k = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
            i = 1;
            for (; i <= k; i++)
            {
                // The type is upper-cased here, while ReadOutletTables matches the same names
                // against sType as stored.
                outletType = OutletX[i].sType.ToUpperInvariant();
                numPairs = 0;

                switch (outletType)
                {
                    case "FRMOTTBL":
                    case "FRMOTVORTEXT":
                        tn[i] = Engine.Current.Outfall.TblCount;
                        numPairs = 32700;
                        outletPairCount = 1;
                        break;
                    case "FRMOTWRVN":
                        tn[i] = Engine.Current.Outfall.TblCount;
                        numPairs = 32700;
                        outletPairCount = 2;
                        break;
                    case "FRMOTWRVR":
                    case "FRMOTWEIRRECT":
                        tn[i] = Engine.Current.Outfall.TblCount;

                        numPairs = 32700;
                        outletPairCount = 2;

                        break;
                    case "FRMOTWRXY":
                        tn[i] = Engine.Current.Outfall.TblCount;

                        numPairs = 32700;
                        outletPairCount = 3;

                        break;
                    default:
                        tn[i] = 0;
                        numPairs = 0;
                        outletPairCount = 0;
                        break;
                }

                if (numPairs > Engine.Current.Outfall.MaxPairs)
                {
                    Engine.Current.Outfall.MaxPairs = numPairs;
                }

                Engine.Current.Outfall.TblCount = Engine.Current.Outfall.TblCount + outletPairCount;
            }
        }

        /// <summary>
        /// Runs only when at least one outlet has a tailwater check value (ChkTW). It sets ExitRead
        /// and returns at the first outlet whose routing is not allowed with such checks, or when
        /// the tailwater outfall type is not 0.
        /// </summary>
        private void CheckForBadMethodMix_2(CalcOutletType[] OutletX, CalcDataType TWqp)
        {
            int i = 0;
            string TWr = null;
            string outletType = null;
            string idType = null;
            int CheckTWS = 0;
            CheckTWS = 0;

            for (i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                if (!string.IsNullOrEmpty(OutletX[i].ChkTW))
                {
                    CheckTWS = -1;
                }
            }
            if (CheckTWS == -1)
            {
                for (i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
                {
                    // An IDOut of "TW" is replaced by the outlet's own ID before comparing, so
                    // routing to tailwater counts as pointing to itself.
                    if (OutletX[i].IDOut == "TW")
                    {
                        OutletX[i].IDOut = OutletX[i].ID;
                    }
                    idType = OutletX[i].ID.ToUpperInvariant();
                    TWr = OutletX[i].IDOut.ToUpperInvariant();
                    outletType = OutletX[i].ChkTW.ToUpperInvariant();

                    // For an outlet that is not reverse-flow, the first two tests pass outright,
                    // so any such outlet whose ID is neither HW nor TW ends the read. A
                    // reverse-flow outlet ends it only when all of these hold: it points to a
                    // different outlet, neither ID is HW or TW, and it has no check value of its
                    // own.
                    if (OutletX[i].FlowDir != OutletDirectionType.ReverseFlow || (!string.IsNullOrEmpty(TWr) && idType != "TW" && TWr != "TW" && idType != "HW" && TWr != "HW" && idType != TWr))
                    {
                        if (OutletX[i].FlowDir != OutletDirectionType.ReverseFlow || idType != TWr && string.IsNullOrEmpty(OutletX[i].ChkTW.ToUpperInvariant()))
                        {
                            if (idType != "HW" && idType != "TW")
                            {
                                Engine.Current.Outfall.ExitRead = true;
                                return;
                            }
                        }
                    }
                }
            }
            if (CheckTWS == -1 && TWqp.OTL.TWoutfallType != 0)
            {
                Engine.Current.Outfall.ExitRead = true;
                return;

            }
            // Every outlet leaves with a non-empty ChkTW, because empty values become a single
            // space.
            for (i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                if (string.IsNullOrEmpty(OutletX[i].ChkTW.ToUpperInvariant()))
                {
                    OutletX[i].ChkTW = " ";
                }
            }
        }

        /// <summary>
        /// Flags standpipe and inlet box structures that have upstream structures as not supported.
        /// </summary>
        private void CheckForStubs(CalcOutletType[] OutletX)
        {
            // Goes through every outlet rather than stopping at the first, so each offending
            // structure gets its own fatal message. IDwsn is the upstream count set by
            // GetUSandDSidArrayNumber.
            for (int i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                if (OutletX[i].sType == "FRMOTSTAND" || OutletX[i].sType == "FRMOTINLBX")
                {
                    if (OutletX[i].IDwsn > 0)
                    {
                        Engine.Current.Outfall.ExitRead = true;
                        Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.StandpipeNotSupported, OutletX[i].Clone());
                    }
                }
            }
        }

        /// <summary>
        /// Turns the ID-based routing into array indexes, and only when TWbackwater is -1.
        /// IDTWn/IDTW name the first other structure whose ID matches this outlet's IDOut, with TW
        /// as the default. USID[i, 1..IDwsn] lists the structures draining into outlet i. For
        /// example, if A and C both route to B, B gets IDwsn 2 with A's and C's indexes.
        /// </summary>
        private void GetUSandDSidArrayNumber(int TWbackwater, CalcOutletType[] OutletX, ref int[] USidOrg, ref int[,] USID, ref int[,] orgUSID)
        {
            int Country;
            int i;
            if (TWbackwater == -1)
            {
                for (i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
                {
                    OutletX[i].IDTWn = 0;
                    OutletX[i].IDTW = "TW";
                    // Types containing OTTW or OTHW are not linked downstream, and their IDTW
                    // becomes a single space.
                    if (OutletX[i].sType.IndexOf("OTTW") == -1 && OutletX[i].sType.IndexOf("OTHW") == -1)
                    {
                        for (Country = 1; Country <= Engine.Current.Outfall.nOutlets; Country++)
                        {
                            if (OutletX[Country].sType.IndexOf("OTTW") == -1 && OutletX[Country].sType.IndexOf("OTHW") == -1 && i != Country && OutletX[i].IDOut == OutletX[Country].ID)
                            {
                                OutletX[i].IDTWn = Country;
                                OutletX[i].IDTW = OutletX[Country].ID;
                                // Setting the loop counter past nOutlets ends the search at the
                                // first match.
                                Country = Engine.Current.Outfall.nOutlets + 1;
                            }
                        }
                    }
                    else
                    {
                        OutletX[i].IDTWn = 0;
                        OutletX[i].IDTW = " ";
                    }
                }
                // These arrays replace the 19 by 2 placeholders, sized so both indexes can reach
                // nOutlets + 1.
                USID = new int[Engine.Current.Outfall.nOutlets + 2, Engine.Current.Outfall.nOutlets + 2];
                orgUSID = new int[Engine.Current.Outfall.nOutlets + 2, Engine.Current.Outfall.nOutlets + 2];
                for (i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
                {
                    OutletX[i].IDwsn = 0;
                    if (OutletX[i].sType.IndexOf("OTTW") == -1)
                    {
                        for (Country = 1; Country <= Engine.Current.Outfall.nOutlets; Country++)
                        {
                            if (OutletX[Country].sType.IndexOf("OTHW") == -1 && i != Country && OutletX[i].ID == OutletX[Country].IDOut)
                            {
                                OutletX[i].IDwsn = OutletX[i].IDwsn + 1;
                                USID[i, OutletX[i].IDwsn] = Country;
                                orgUSID[i, OutletX[i].IDwsn] = Country;
                            }
                        }
                        // USidOrg grows as needed. Each entry keeps the first upstream index for
                        // outlet i, or 0 when it has none.
                        if (i > USidOrg.GetUpperBound(0))
                        {
                            Array.Resize<int>(ref USidOrg, i + 1);
                        }
                        USidOrg[i] = USID[i, 1];
                    }
                }
            }
            // The entry at nOutlets + 1 acts as an end marker, and its link counts are always
            // zeroed. OutletX must therefore have at least nOutlets + 2 entries.
            OutletX[Engine.Current.Outfall.nOutlets + 1].IDTWn = 0;
            OutletX[Engine.Current.Outfall.nOutlets + 1].IDwsn = 0;
        }

        private void EndingStatusMessage()
        {
            StatusRefresh();
        }

        private void StatusRefresh()
        {
        }

        /// <summary>
        /// Reorders OutletX through a fixed chain of passes: by elevation, tailwater insertion,
        /// moving TW and HW to the end, by branch, and stand pipes last. The helper passes share
        /// the parallel string arrays built here.
        /// </summary>
        private void SortStructures(ref CalcOutletType[] OutletX)
        {
            int iii = 0;
            string[] TWthere = new string[Engine.Current.Outfall.nOutlets + 1 + 1];
            string[] NewOrder = new string[Engine.Current.Outfall.nOutlets + 1 + 1];
            string[] TWID = new string[Engine.Current.Outfall.nOutlets + 1 + 1];
            string[] owStr = new string[Engine.Current.Outfall.nOutlets + 1 + 1];
            string[] St = new string[Engine.Current.Outfall.nOutlets + 1 + 1];
            string[] ttS = new string[Engine.Current.Outfall.nOutlets + 1 + 1];

            StringExtensions.Initialize(TWthere);
            StringExtensions.Initialize(NewOrder);
            StringExtensions.Initialize(TWID);
            StringExtensions.Initialize(owStr);
            StringExtensions.Initialize(St);
            StringExtensions.Initialize(ttS);

            int[] newRow = new int[Engine.Current.Outfall.nOutlets + 1 + 1];
            int[] HWorder = new int[Engine.Current.Outfall.nOutlets + 1 + 1];
            int nBranches = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;

            SortByElevation(ref OutletX);
            int i = 1;
            for (; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                // Tailwater entries get "^^" in the ID-matching arrays in place of their IDs,
                // while ttS keeps every upper-cased ID unchanged.
                if (OutletX[i].ID == "TW")
                {
                    TWthere[i] = "^^";
                    NewOrder[i] = "^^";
                    TWID[i] = "^^";
                }
                else
                {
                    TWthere[i] = OutletX[i].ID.ToUpperInvariant();
                    NewOrder[i] = OutletX[i].ID.ToUpperInvariant();
                    TWID[i] = OutletX[i].IDOut.ToUpperInvariant();
                }
                ttS[i] = OutletX[i].ID.ToUpperInvariant();
            }
            InsertTW(ref Engine.Current.Outfall, ref OutletX, ref TWID, ref NewOrder);
            // After the loop, i equals nOutlets + 1. MoveTWandHWtoEnd returns a count in iii,
            // which both SortIfNeeded calls and SortByBranch use.
            MoveTWandHWtoEnd(i, ref OutletX, ref Engine.Current.Outfall, ref NewOrder, ref TWID, ref iii);
            SortIfNeeded(iii, Engine.Current.Outfall, ref TWthere, ref NewOrder, ref TWID, ref OutletX);

            SortByBranch(ref Engine.Current.Outfall, ref OutletX, ref ttS, ref iii, ref newRow, ref owStr, ref St, ref NewOrder, ref TWID, ref HWorder, ref nBranches);

            SortIfNeeded(iii, Engine.Current.Outfall, ref TWthere, ref NewOrder, ref TWID, ref OutletX);
            SortStandPipes(Engine.Current.Outfall, ref OutletX, ref TWthere);
        }

        /// <summary>
        /// Reroutes to tailwater any outlet whose IDOut entry equals its NewOrd entry when no other
        /// outlet refers to that value through its own IDOut or ID. Such an outlet gets IDOut "TW"
        /// both in OutletX and in the IDOut array passed in. For example, outlet A with IDOut A
        /// that nothing else names becomes A to TW.
        /// </summary>
        private void InsertTW(ref OutletCalcType Outfall, ref CalcOutletType[] OutletX, ref string[] IDOut, ref string[] NewOrd)
        {
            int TWb;
            int i;
            int k;
            TWb = 1;
            for (; TWb <= Outfall.nOutlets; TWb++)
            {
                if (IDOut[TWb] == NewOrd[TWb])
                {
                    i = 0;
                    k = 1;
                    for (; k <= Outfall.nOutlets; k++)
                    {
                        // When the outlet being checked has ID TW or HW, this test always fails,
                        // so those outlets also end up with IDOut TW.
                        if (OutletX[TWb].ID.ToUpperInvariant() != "TW" && OutletX[TWb].ID.ToUpperInvariant() != "HW" && OutletX[k].ID.ToUpperInvariant() != "TW")
                        {
                            if (OutletX[k].IDOut.ToUpperInvariant() == IDOut[TWb] || OutletX[k].ID.ToUpperInvariant() == IDOut[TWb])
                            {
                                if (TWb != k)
                                {
                                    i = -1;
                                    k = Outfall.nOutlets + 1;
                                }
                            }
                        }
                    }
                    if (i == 0)
                    {
                        OutletX[TWb].IDOut = "TW";
                        IDOut[TWb] = "TW";
                    }
                }
            }
        }

        #endregion
    }

    #endregion
}
