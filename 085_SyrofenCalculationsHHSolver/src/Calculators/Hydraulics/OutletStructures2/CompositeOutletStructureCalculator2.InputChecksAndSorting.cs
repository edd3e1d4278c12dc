/*
 * Prepares the outlet data of a composite outlet structure before solving. It merges spot
 * elevations into the headwater and tailwater elevation lists, assigns table numbers and loads
 * rating and weir tables into the three-dimensional Txy array, sets ExitRead on invalid link or
 * method setups, links outlets to their upstream and downstream neighbours by index, and reorders
 * the outlet array. Outlets live in OutletX from index 1, and the methods share state through
 * Engine.Current.Outfall, mainly nOutlets, TwHw, Etotal, TblCount, MaxPairs and ExitRead.
 * SetTxyArray fills the tn starting numbers that ReadOutletTables reads, and
 * GetUSandDSidArrayNumber sets the IDwsn counts that CheckForStubs and CheckForInvertElev test.
 * SortStructures runs the sorting helpers in sequence, keeping string arrays of IDs parallel to
 * OutletX and swapping outlets whenever a step flags a change.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Channels;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2
{
    /// <summary>
    /// Composite outlet structure calculator for HHS 2011.
    /// </summary>
    public partial class CompositeOutletStructureCalculator2 : HHCalculatorBase
    {
        #region Private methods

        #region Main Processes

        #region Unchanged code


        /// <summary>
        /// Gathers each outlet's invert elevation, minimum elevation (Ymin) and downstream invert
        /// (dsIE), and merges those that fall inside the relevant ranges into two lists indexed
        /// from 1. The headwater list is elv, with its count in Outfall.Etotal, and the tailwater
        /// list is TWelv, with count nTWcurves. Headwater candidates collect in hArray (count a)
        /// and tailwater candidates in tArray (count n). Each set is merged through
        /// InsertTWspotElev, which receives the count by ref and may change it.
        /// </summary>
        private void CheckForInvertElev(ref double HW1, ref double HW2, ref double[] elv, ref int nTWcurves, ref double[] TWelv, CalcOutletType[] OutletX)
        {
            double ho = 0;
            double to = 0;
            int nElv = 0;
            int q = 0;

            int i = 0;
            int j = 0;
            int m = 0;

            int n = 0;
            int a = 0;
            int p = 0;

            int y = 0;

            double[] IEtw = new double[3];
            double[] IEout = new double[3];

            double[] tArray = null;
            double[] hArray = null;

            // TWelv is read as ascending here: entry 1 is taken as the low bound and entry
            // nTWcurves as the high bound of the tailwater range.
            to = TWelv[1];
            ho = TWelv[nTWcurves];

            for (y = 1; y <= Engine.Current.Outfall.nOutlets; y++)
            {
                // A dsIE of exactly zero is treated as not given, so it cannot drag the low bound
                // down to 0; any given downstream invert below the lowest tailwater elevation
                // becomes the new low bound.
                if (Math.Abs(OutletX[y].dsIE) > 0 && (OutletX[y].dsIE < to))
                {
                    to = OutletX[y].dsIE;
                }
            }

            // Each outlet offers q = 2 candidates (invert elevation and Ymin) and p = 1 downstream
            // invert; arrays are sized two past the count because indexing starts at 1.
            q = 2;
            IEtw = new double[q + 2];
            p = 1;
            IEout = new double[p  + 2];

            a = 0;
            n = 0;
            // Collection counts start at zero, and the candidate arrays are regrown one slot at a
            // time as values are accepted.
            tArray = new double[a + 2];
            hArray = new double[n + 3];

            i = 1;

            for (; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                // Check for invert elevation as well as outfalls.
                IEtw[1] = OutletX[i].InvertElevation;
                IEtw[2] = OutletX[i].Ymin;
                IEout[1] = OutletX[i].dsIE;

                // Check elevations.
                m = 1;

                for (; m <= q; m++)
                {
                    if (Engine.Current.Outfall.Etotal > 1)
                    {
                        // Because && binds tighter than ||, a value is accepted either when it is
                        // nonzero, the outlet has no upstream elements (IDwsn 0) and its E1 is at
                        // most HW1 + 0.001, or when it lies strictly between HW1 and HW2. Example:
                        // with HW1 = 100 and HW2 = 105, an invert of 102 is accepted by the second
                        // part alone. The whole test only runs when Etotal > 1.
                        if (Math.Abs(IEtw[m]) > 0 && OutletX[i].IDwsn == 0 && Math.Abs(OutletX[i].E1) <= HW1 + 0.001 || IEtw[m] > HW1 && IEtw[m] < HW2)
                        {
                            a = a + 1;
                            // Save in a new array for sorting.
                            Array.Resize(ref hArray, a + 2);
                            hArray[a] = IEtw[m];
                        }
                    }
                    // Check for critical intersection.
                    if (IEtw[m] > to && IEtw[m] < ho)
                    {
                        // Tailwater curve or given elevation.
                        n = n + 1;
                        // Save in a new array for sorting.
                        Array.Resize(ref tArray, n + 2);
                        tArray[n] = IEtw[m];
                    }
                }
                // Downstream inverts count only when the tailwater list has more than one
                // elevation. As in the headwater test, the || makes a value strictly inside (to,
                // ho) enough on its own, while a nonzero invert of an outlet with no tailwater
                // link (IDTWn 0) is accepted even outside that range.
                if (nTWcurves > 1)
                {
                    m = 1;
                    for (; m <= p; m++)
                    {
                        // From outfalls.
                        if (Math.Abs(IEout[m]) > 0 && OutletX[i].IDTWn == 0 || IEout[m] > to && IEout[m] < ho)
                        {
                            // Tailwater curve or given elevation.
                            n = n + 1;
                            Array.Resize(ref tArray, n + 2);
                            tArray[n] = IEout[m];
                        }
                    }
                }
            }

            // Etotal is copied into a local because the count is passed by ref, and the possibly
            // grown count is written back afterwards.
            if (a > 0)
            {
                nElv = Engine.Current.Outfall.Etotal;
                InsertTWspotElev(ref nElv, ref elv, ref hArray, ref a);
                Engine.Current.Outfall.Etotal = nElv;
            }

            if (nTWcurves > 1)
            {
                if (n > 0)
                {
                    InsertTWspotElev(ref nTWcurves, ref TWelv, ref tArray, ref n);
                    // The bounds are re-read because the insertion may have added entries to
                    // TWelv.
                    to = TWelv[1];
                    ho = TWelv[nTWcurves];
                    // When HW1 lies inside the widened tailwater range, it is itself added to
                    // TWelv as a one-value list, so the tailwater list also holds the headwater
                    // start.
                    if (HW1 > to && HW1 < ho)
                    {
                        // Make sure headwater curve front end is the same as tailwater, which must remain in order.
                        n = 1;
                        tArray = new double[n + 2];
                        tArray[n] = HW1;
                        InsertTWspotElev(ref nTWcurves, ref TWelv, ref tArray, ref n);
                    }
                }

                // Get the rest of the elevations.
                n = nTWcurves;

                // Values keep their slot position j, and entries of TWelv outside the open range
                // (HW1, HW2) stay 0 while the full count n is still passed. Example: TWelv = 98,
                // 101, 104, 107 with HW1 = 100 and HW2 = 105 gives tArray 0, 101, 104, 0 in slots
                // 1 to 4.
                tArray = new double[n + 2];


                j = 1;
                for (; j <= n; j++)
                {
                    // Check current elevation and only save ones between HW and TW.
                    if ((TWelv[j] > HW1) && (TWelv[j] < HW2))
                    {
                        tArray[j] = TWelv[j];
                    }
                }
                nElv = Engine.Current.Outfall.Etotal;
                InsertTWspotElev(ref nElv, ref elv, ref tArray, ref n);
                Engine.Current.Outfall.Etotal = nElv;
            }
        }


        /// <summary>
        /// Reads the rating and weir tables of the first nOutlets − TwHw outlets through
        /// TableLibrary.ReadFormTable, keying each by its table number. It then reallocates Txy to
        /// fit the largest table and copies every table into its slot. Table numbers start at tn[i]
        /// as assigned by SetTxyArray, so that method has to run first.
        /// </summary>
        private void ReadOutletTables(ref double[,,] Txy, int[] tn, CalcOutletType[] OutletX)
        {
            string cWhat = null;
            int i = 0;
            ReadOnlyType f = ReadOnlyType.New();
            int j = 0;

            double x = 0;
            double y = 0;
            double z = 0;
            double w = 0;
            double q = 0;
            double cr = 0;

            // Get number of tables.
            j = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;


            // Build lists of all tables.
            IDictionary<int, ITxyTable> tables = new Dictionary<int, ITxyTable>(j);

            // Horizontal translations of the tables.
            IDictionary<int, double[]> otables = new Dictionary<int, double[]>(j);


            // Load each from the appropriate location.
            for (i = 1; i <= j; i++)
            {
                // Set one below the outlet's first slot so each following increment lands on the
                // next table number. Example with tn[i] = 5: a FRMOTWRXY outlet uses 5 for its
                // section, 6 for the C weir table and 7 for the S weir table, while the other weir
                // types use 5 and 6 for C and S.
                Engine.Current.Outfall.TblCount = tn[i] - 1;

                cWhat = OutletX[i].sType;


                // Decide what and how to read the table.
                switch (cWhat)
                {
                    case "FRMOTWRVR":
                    case "FRMOTWRVN":
                    case "FRMOTWRXY":
                    case "FRMOTWEIRRECT":
                        if (cWhat == "FRMOTWRXY")
                        {
                            Engine.Current.Outfall.TblCount = Engine.Current.Outfall.TblCount + 1;
                            f.fType = OutletX[i].FormCurrent.FormType;
                            f.fID = OutletX[i].FormCurrent.Label;
                            f.fTag = OutletX[i].FormCurrent.Sublabel;
                            f.ID = OutletX[i].FormCurrent.ID;
                            f.OwnerID = OutletX[i].FormCurrent.OwnerID;
                            f.Tag = OutletX[i].FormCurrent.Tag;

                            // Read the table into memory.
                            tables.Add(Engine.Current.Outfall.TblCount, TableLibrary.ReadFormTable(ref f, ref Txy, ref x, ref OutletX[i].mcElev, ref z, ref q, ref OutletX[i].Ymin, ref cr));

                            // Per-column offsets later passed to ToArray as XHorTrans: column 1 is
                            // shifted by x and column 2 by mcElev, both as returned through
                            // ReadFormTable's ref arguments; slot 0 is unused.
                            otables.Add(Engine.Current.Outfall.TblCount, new double[] { 0, x, OutletX[i].mcElev });
                            // The invert is reset to the Ymin returned by the table read.
                            OutletX[i].InvertElevation = OutletX[i].Ymin;
                            if (cWhat == "FRMOTWRXY")
                            {
                                // Store the tabulated XY section of the outlet to be plotted in the Hydraulic Profile window.

                                GroundType[] scPoints = new GroundType[f.nTblItems + 1];

                                // Copies the first two columns of each row from the slot that
                                // ReadFormTable filled in Txy. Txy is reallocated further down, so
                                // the section must be taken now.
                                for (int l = 1; l <= f.nTblItems; l++)
                                {
                                    scPoints[l].x = Txy[Convert.ToInt32(Engine.Current.Outfall.TblCount), l, 1];
                                    scPoints[l].y = Txy[Convert.ToInt32(Engine.Current.Outfall.TblCount), l, 2];
                                }
                                // Element 0 is not a point; its x field carries the number of
                                // points that follow.
                                scPoints[0].x = f.nTblItems;
                                Engine.Current.CalcTableData.StoreWeirXYsection(f, Txy, scPoints);
                            }
                        }

                        // The slot number advances even when the outlet has no C table, so the S
                        // table keeps a fixed offset from the outlet's first slot.
                        Engine.Current.Outfall.TblCount = Engine.Current.Outfall.TblCount + 1;
                        if (OutletX[i].WeirTableC)
                        {
                            f.DirNum = 2;
                            f.fType = OutletX[i].FormWeirCtbl.FormType;
                            f.fID = OutletX[i].FormWeirCtbl.Label;
                            f.fTag = new string(' ', 6);
                            f.ID = OutletX[i].FormWeirCtbl.ID;

                            // Owner and tag still come from the outlet's current form, not from
                            // the weir table form.
                            f.OwnerID = OutletX[i].FormCurrent.OwnerID;
                            f.Tag = OutletX[i].FormCurrent.Tag;

                            // Read the table into memory.
                            tables.Add(Engine.Current.Outfall.TblCount, TableLibrary.ReadFormTable(ref f, ref Txy, ref y, ref x, ref z, ref q, ref w, ref cr));
                        }

                        Engine.Current.Outfall.TblCount = Engine.Current.Outfall.TblCount + 1;
                        if (OutletX[i].WeirTableS)
                        {
                            f.DirNum = 2;
                            f.fType = OutletX[i].FormWeirStbl.FormType;
                            f.fID = OutletX[i].FormWeirStbl.Label;
                            f.fTag = new string(' ', 6);
                            f.ID = OutletX[i].FormWeirStbl.ID;

                            f.OwnerID = OutletX[i].FormCurrent.OwnerID;
                            f.Tag = OutletX[i].FormCurrent.Tag;


                            // Read the table into memory.
                            tables.Add(Engine.Current.Outfall.TblCount, TableLibrary.ReadFormTable(ref f, ref Txy, ref y, ref x, ref z, ref q, ref w, ref cr));
                        }
                        break;
                    case "FRMOTTBL":
                    case "FRMOTVORTEXT":
                        // Orifice-type tables take a single slot. Here mcElev comes back through
                        // the first ref argument, and the offsets are stored as mcElev for column
                        // 1 and x for column 2, the reverse of the weir case.
                        Engine.Current.Outfall.TblCount = Engine.Current.Outfall.TblCount + 1;
                        f.fType = OutletX[i].FormCurrent.FormType;
                        f.fID = OutletX[i].FormCurrent.Label;
                        f.fTag = OutletX[i].FormCurrent.Sublabel;
                        f.ID = OutletX[i].FormCurrent.ID;
                        f.OwnerID = OutletX[i].FormCurrent.OwnerID;
                        f.Tag = OutletX[i].FormCurrent.Tag;


                        // Read the table into memory.
                        tables.Add(Engine.Current.Outfall.TblCount, TableLibrary.ReadFormTable(ref f, ref Txy, ref OutletX[i].mcElev, ref x, ref OutletX[i].Ymin, ref q, ref w, ref cr));

                        // For the computation of horizontal translation.
                        otables.Add(Engine.Current.Outfall.TblCount, new double[] { 0, OutletX[i].mcElev, x });
                        break;
                }
            }

            // With no tables read, Txy is left as it was passed in.
            if (tables.Count > 0)
            {
                // For each table, calculate sizes.
                int maxRows = 0, maxCols = 0, maxIDs = 0;
                foreach (KeyValuePair<int, ITxyTable> pair in tables)
                {
                    maxRows = Math.Max(maxRows, pair.Value.nRows);
                    maxCols = Math.Max(maxCols, pair.Value.nCols);
                    maxIDs = Math.Max(maxIDs, pair.Key);
                }

                // Resize the array to hold all tables.
                Txy = new double[maxIDs + 1, maxRows + 1, maxCols + 1];


                foreach (KeyValuePair<int, ITxyTable> pair in tables)
                {
                    ITxyTable table = pair.Value;

                    // Tables without an otables entry, such as the C and S weir tables, get
                    // all-zero horizontal offsets.
                    double[] XHorTrans = new double[table.nCols + 1];
                    if (otables.ContainsKey(pair.Key))
                    {
                        XHorTrans = otables[pair.Key];
                    }

                    double[] YVertTrans = new double[table.nCols + 1];
                    double[] YScale = new double[table.nCols + 1];
                    table.ToArray(Txy, pair.Key, XHorTrans, YVertTrans, YScale);
                    // Row 0, column 1 of each slot holds that table's row count.
                    Txy[pair.Key, 0, 1] = table.nRows;
                }   // End of For Each
            }   // End of If
        }



        /// <summary>
        /// Assigns each of the first nOutlets − TwHw outlets its first table number in tn,
        /// advancing Outfall.TblCount from 1 by the number of slots that outlet type needs
        /// (headerRows). Outfall.MaxPairs rises to 32700 when any outlet uses a table. Example:
        /// types FRMOTTBL, FRMOTWRXY, FRMOTWRVR give tn = 1, 2, 5 and leave TblCount at 7.
        /// </summary>
        private void SetTxyArray(int[] tn, CalcOutletType[] OutletX)
        {
            int j = 0;

            Engine.Current.Outfall.MaxPairs = 0;
            Engine.Current.Outfall.TblCount = 1;
            int tblSize = 0;
            string cName = null;
            int headerRows = 0;

            // Set how many rows in total.
            int h = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;
            j = 1;
            for (; j <= h; j++)
            {
                // The type is upper-cased before matching, so the case of sType does not affect
                // the slot count here.
                cName = OutletX[j].sType.ToUpperInvariant();
                tblSize = 0;
                switch (cName)
                {
                    case "FRMOTTBL":
                    case "FRMOTVORTEXT":
                        // 1 row for tapered orifice tables.
                        tn[j] = Engine.Current.Outfall.TblCount;
                        tblSize = 32700;
                        headerRows = 1;
                        break;
                    case "FRMOTWRVN":
                        // 2 rows for elevation and XY1 & XY2 banks.
                        tn[j] = Engine.Current.Outfall.TblCount;
                        tblSize = 32700;
                        headerRows = 2;
                        break;
                    case "FRMOTWRVR":
                    case "FRMOTWEIRRECT":
                        // 2 rows for elevation and XY1 & XY2 banks.
                        tn[j] = Engine.Current.Outfall.TblCount;
                        tblSize = 32700;
                        headerRows = 2;
                        break;
                    case "FRMOTWRXY":
                        // 3 rows for XY section, elevation and XY1 & XY2 banks.
                        tn[j] = Engine.Current.Outfall.TblCount;
                        tblSize = 32700;
                        headerRows = 3;
                        break;
                    // Outlets without tables get tn 0 and take no slots.
                    default:
                        // No table(s) used.
                        tn[j] = 0;
                        tblSize = 0;
                        headerRows = 0;
                        break;
                }

                if (tblSize > Engine.Current.Outfall.MaxPairs)
                {
                    Engine.Current.Outfall.MaxPairs = tblSize;
                }

                // One more per table.
                Engine.Current.Outfall.TblCount = Engine.Current.Outfall.TblCount + headerRows;
            }
        }


        /// <summary>
        /// Sets Outfall.ExitRead and returns as soon as the outlet links don't fit a tailwater
        /// table setup; otherwise it replaces empty ChkTW strings with a single space. The link
        /// checks only run when at least one outlet has a non-empty ChkTW, which sets m to −1.
        /// </summary>
        private void CheckForBadMethodMix_2(CalcOutletType[] OutletX, CalcDataType TWqp)
        {
            string cUp = null, cDs = null, cTW = null;
            int i = 0;
            int m = 0;

            // Quick check for blank tailwater or improper method use...

            // Check if any outlet has a tailwater table.
            m = 0;
            for (i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                if (!String.IsNullOrEmpty(OutletX[i].ChkTW))
                {
                    m = -1;
                }
            }

            if (m == -1)
            {
                for (i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
                {
                    // Better constant TW check.
                    if (OutletX[i].IDOut == "TW")
                    {
                        // A constant tailwater link becomes a link to the outlet itself, so cUp
                        // equals cDs below and the downstream ID no longer counts as a mismatch.
                        OutletX[i].IDOut = OutletX[i].ID;
                    }

                    // Do it again since ID might have changed.
                    cUp = OutletX[i].ID.ToUpperInvariant();
                    cDs = OutletX[i].IDOut.ToUpperInvariant();

                    cTW = OutletX[i].ChkTW.ToUpperInvariant();

                    // Read together, the two tests stop the run for an outlet whose ID is neither
                    // HW nor TW in either of two cases. One is that it does not flow downstream.
                    // The other is that its non-empty downstream ID differs from its own ID,
                    // neither ID is HW or TW, and its ChkTW is empty. Example: outlet A flowing
                    // downstream to B with a blank ChkTW, while another outlet has a tailwater
                    // table, sets ExitRead.
                    if (OutletX[i].FlowDir != OutletDirectionType.Downstream || (!String.IsNullOrEmpty(cDs) && cUp != "TW" && cDs != "TW" && cUp != "HW" && cDs != "HW" && cUp != cDs))
                    {
                        if (OutletX[i].FlowDir != OutletDirectionType.Downstream || (cUp != cDs && String.IsNullOrEmpty(OutletX[i].ChkTW.ToUpperInvariant())))
                        {
                            if (cUp != "HW" && cUp != "TW")
                            {
                                Engine.Current.Outfall.ExitRead = true;
                                return;
                            }
                        }
                    }
                }
            }

            // Tailwater tables on outlets are accepted only with a rating-type tailwater outfall.
            if (m == -1 && TWqp.OTL.TWoutfallType != TailwaterType.Rating)
            {
                // Something wrong, quit.
                Engine.Current.Outfall.ExitRead = true;
                return;
            }

            // Make sure TW has blank strings marked as spaces.
            for (i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                if (String.IsNullOrEmpty(OutletX[i].ChkTW.ToUpperInvariant()))
                {
                    // A single space marks a blank entry, so later code sees a non-empty string.
                    OutletX[i].ChkTW = " ";
                }
            }
        }


        /// <summary>
        /// Flags each FRMOTSTAND or FRMOTINLBX outlet that has any upstream element, setting
        /// ExitRead and adding one fatal message per such outlet; the loop does not stop at the
        /// first. It reads the upstream counts IDwsn that GetUSandDSidArrayNumber fills.
        /// </summary>
        private void CheckForStubs(CalcOutletType[] OutletX)
        {
            // If FRMOTSTAND or FRMOTINLBX has upstream
            // components, quit in error.

            for (int i = 1; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                if (OutletX[i].sType == "FRMOTSTAND" || OutletX[i].sType == "FRMOTINLBX")
                {
                    if (OutletX[i].IDwsn > 0)
                    {
                        // There is something connected to the stub, quit.

                        Engine.Current.Outfall.ExitRead = true;

                        Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.InvalidStubConduitConfiguration, OutletX[i].Clone());
                    }
                }
            }
        }


        /// <summary>
        /// When TWbackwater is −1, links the outlets by array index. IDTWn and IDTW name the
        /// downstream outlet, and USID[j, 1..IDwsn] lists the outlets draining into j, with a copy
        /// in orgUSID and the first one in USidOrg[j]. Example: A→C, B→C and C→TW at indices 1, 2,
        /// 3 give IDTWn = 3 for A and B, IDwsn = 2 for C, USID[3,1] = 1, USID[3,2] = 2 and
        /// USidOrg[3] = 1.
        /// </summary>
        private void GetUSandDSidArrayNumber(int TWbackwater, CalcOutletType[] OutletX, ref int[] USidOrg, ref int[,] USID, ref int[,] orgUSID)
        {
            int i = 0;
            int j = 0;


            // Find tail water counterpart, if in MO model file.

            if (TWbackwater == -1)
            {
                j = 1;
                for (; j <= Engine.Current.Outfall.nOutlets; j++)
                {
                    // Replace "TW" with ID of structure that has TW as a DS id.
                    OutletX[j].IDTWn = 0;
                    OutletX[j].IDTW = "TW";

                    if (OutletX[j].sType.IndexOf("OTTW") == -1 && OutletX[j].sType.IndexOf("OTHW") == -1)
                    {
                        i = 1;
                        for (; i <= Engine.Current.Outfall.nOutlets; i++)
                        {
                            // The first other non-TW, non-HW outlet with a matching ID wins, and
                            // setting i past nOutlets ends the search.
                            if (OutletX[i].sType.IndexOf("OTTW") == -1 && OutletX[i].sType.IndexOf("OTHW") == -1 && j != i && OutletX[j].IDOut == OutletX[i].ID)
                            {
                                OutletX[j].IDTWn = i;
                                OutletX[j].IDTW = OutletX[i].ID;
                                i = Engine.Current.Outfall.nOutlets + 1;
                            }
                        }
                    }
                    else
                    {
                        // Structures whose type contains OTTW or OTHW get no downstream link and a
                        // single-space IDTW.
                        OutletX[j].IDTWn = 0;
                        OutletX[j].IDTW = " ";
                    }
                }

                // Get upstream id array number.
                USID = new int[Engine.Current.Outfall.nOutlets + 2, Engine.Current.Outfall.nOutlets + 2];
                orgUSID = new int[Engine.Current.Outfall.nOutlets + 2, Engine.Current.Outfall.nOutlets + 2];

                j = 1;
                for (; j <= Engine.Current.Outfall.nOutlets; j++)
                {
                    OutletX[j].IDwsn = 0;

                    // If the element is not a tail water structure.

                    if (OutletX[j].sType.IndexOf("OTTW") == -1)
                    {
                        i = 1;
                        for (; i <= Engine.Current.Outfall.nOutlets; i++)
                        {
                            // If the element is not a HW structure.

                            if (OutletX[i].sType.IndexOf("OTHW") == -1)
                            {
                                if (j != i)
                                {
                                    if (OutletX[j].ID == OutletX[i].IDOut)
                                    {
                                        OutletX[j].IDwsn = OutletX[j].IDwsn + 1;
                                        USID[j, OutletX[j].IDwsn] = i;
                                        orgUSID[j, OutletX[j].IDwsn] = i;
                                    }
                                }
                            }
                        }

                        // USidOrg is grown when shorter than j; USID[j, 1] is 0 when nothing
                        // drains into j.
                        if (j > USidOrg.GetUpperBound(0))
                        {
                            Array.Resize(ref USidOrg, j + 1);
                        }
                        USidOrg[j] = USID[j, 1];
                    }
                }
            }

            // Clear structure requirements.
            OutletX[Engine.Current.Outfall.nOutlets + 1].IDTWn = 0;
            OutletX[Engine.Current.Outfall.nOutlets + 1].IDwsn = 0;
        }


        /// <summary>
        /// StatusRefresh has an empty body, so this call has no effect.
        /// </summary>
        private void EndingStatusMessage()
        {
            StatusRefresh();
        }


        private void StatusRefresh()
        {
        }
        #endregion

        #region Sorting

        /// <summary>
        /// Reorders OutletX in place. After SortByElevation, string arrays of IDs and downstream
        /// IDs describe the wanted order, and the helpers rearrange those arrays. SortIfNeeded then
        /// swaps the outlets to match whenever a helper flags a change. The helpers' parameter
        /// names don't line up with the arrays passed: OldOrder holds the outlet IDs and NewOrder
        /// their downstream IDs.
        /// </summary>
        private void SortStructures(ref CalcOutletType[] OutletX)
        {
            int nSorted = 0;
            // All arrays hold nOutlets + 2 entries and are used from index 1.
            string[] CurrOrder = new string[Engine.Current.Outfall.nOutlets + 1 + 1];
            string[] OldOrder = new string[Engine.Current.Outfall.nOutlets + 1 + 1];
            string[] NewOrder = new string[Engine.Current.Outfall.nOutlets + 1 + 1];
            string[] StrNum = new string[Engine.Current.Outfall.nOutlets + 1 + 1];
            string[] StrOut = new string[Engine.Current.Outfall.nOutlets + 1 + 1];
            string[] LastOrder = new string[Engine.Current.Outfall.nOutlets + 1 + 1];

            StringExtensions.Initialize(CurrOrder);
            StringExtensions.Initialize(OldOrder);
            StringExtensions.Initialize(NewOrder);
            StringExtensions.Initialize(StrNum);
            StringExtensions.Initialize(StrOut);
            StringExtensions.Initialize(LastOrder);

            int[] TWs = new int[Engine.Current.Outfall.nOutlets + 1 + 1];
            int[] StOnOff = new int[Engine.Current.Outfall.nOutlets + 1 + 1];

            // Change HW and TW to current numbers and make sort arrays.
            int j = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw;

            // The IDs below are taken after the elevation sort, so later swaps start from that
            // order.
            SortByElevation(ref OutletX);


            int i = 1;
            for (; i <= Engine.Current.Outfall.nOutlets; i++)
            {
                // The TW outlet appears as "^^" in the three working arrays, so a downstream ID of
                // "TW" never equals it; LastOrder keeps the plain ID for the change check in
                // SortByBranch.
                if (OutletX[i].ID == "TW")
                {
                    CurrOrder[i] = "^^";
                    OldOrder[i] = "^^";
                    NewOrder[i] = "^^";
                }
                else
                {
                    CurrOrder[i] = OutletX[i].ID.ToUpperInvariant();
                    OldOrder[i] = OutletX[i].ID.ToUpperInvariant();
                    NewOrder[i] = OutletX[i].IDOut.ToUpperInvariant();
                }
                LastOrder[i] = OutletX[i].ID.ToUpperInvariant();
            }

            // This function inserts the TW among the outlets where the 
            // outlet is not linked to an upstream element.
            InsertTW(ref Engine.Current.Outfall, ref OutletX, ref NewOrder, ref OldOrder);


            // i equals nOutlets + 1 here, but MoveTWandHWtoEnd uses that parameter only as its
            // loop variable.
            MoveTWandHWtoEnd(i, ref OutletX, ref Engine.Current.Outfall, ref OldOrder,
                            ref NewOrder, ref nSorted);

            // Applies the TW and HW moves to OutletX only if nSorted was set to −1.
            SortIfNeeded(nSorted, Engine.Current.Outfall, ref CurrOrder, ref OldOrder,
                        ref NewOrder, ref OutletX);

            // On return, j holds nOutlets − TwHw, set through the ref parameter.
            SortByBranch(ref Engine.Current.Outfall, ref OutletX, ref LastOrder, ref nSorted,
                        ref TWs, ref StrNum, ref StrOut, ref OldOrder, ref NewOrder,
                        ref StOnOff, ref j);

            SortIfNeeded(nSorted, Engine.Current.Outfall, ref CurrOrder, ref OldOrder,
                ref NewOrder, ref OutletX);


            SortStandPipes(Engine.Current.Outfall, ref OutletX, ref CurrOrder);
        }


        /// <summary>
        /// Marks an outlet as draining to "TW" when its downstream ID equals its own ID and no
        /// other non-TW outlet has that ID or drains to it. Example: outlet R1 with downstream R1
        /// and no other reference to R1 gets downstream "TW" in both OutletX and the array. As
        /// called from SortStructures, IDOut holds downstream IDs and NewOrD holds IDs.
        /// </summary>
        private void InsertTW(ref OutletCalcType Outfall, ref CalcOutletType[] OutletX, ref string[] IDOut, ref string[] NewOrD)
        {
            int mHW = 0;
            int j = 0;
            int i = 0;

            for (j = 1; j <= Outfall.nOutlets; j++)
            {
                if (IDOut[j] == NewOrD[j])
                {
                    mHW = 0;
                    for (i = 1; i <= Outfall.nOutlets; i++)
                    {
                        // For an outlet whose own ID is TW or HW, no reference is searched for, so
                        // a matching pair marks it "TW" as well.
                        if (OutletX[j].ID.ToUpperInvariant() != "TW" && OutletX[j].ID.ToUpperInvariant() != "HW")
                        {
                            if (OutletX[i].ID.ToUpperInvariant() != "TW")
                            {
                                if (OutletX[i].IDOut.ToUpperInvariant() == IDOut[j] || OutletX[i].ID.ToUpperInvariant() == IDOut[j])
                                {
                                    if (j != i)
                                    {
                                        mHW = -1;
                                        // Setting i past nOutlets ends the search at the first
                                        // reference.
                                        i = Outfall.nOutlets + 1;
                                    }

                                }
                            }
                        }
                    }
                    if (mHW == 0)
                    {
                        OutletX[j].IDOut = "TW";
                        IDOut[j] = "TW";
                    }
                }
            }
        }


        /// <summary>
        /// Moves the TW entry to position nOutlets − 1 and the HW entry to position nOutlets in the
        /// two order arrays only; OutletX moves later in SortIfNeeded. Sorted becomes −1 whenever
        /// either position does not already hold the expected outlet.
        /// </summary>
        private void MoveTWandHWtoEnd(int S, ref CalcOutletType[] OutletX, ref OutletCalcType Outfall, ref string[] NewOrD, ref string[] IDOut, ref int Sorted)
        {
            Sorted = 0;

            if (OutletX[Outfall.nOutlets - 1].ID.ToUpperInvariant() != "TW")
            {
                Sorted = -1;
                for (S = 1; S <= Outfall.nOutlets; S++)
                {
                    if (OutletX[S].ID.ToUpperInvariant() == "TW")
                    {
                        // Since OldOrder holds "^^" for the TW outlet, the marker is what moves to
                        // position nOutlets − 1.
                        SwapString(ref NewOrD[S], ref NewOrD[Outfall.nOutlets - 1]);
                        SwapString(ref IDOut[S], ref IDOut[Outfall.nOutlets - 1]);
                        break;
                    }
                }
            }

            int nOutlets = 0;
            if (OutletX[Outfall.nOutlets].ID.ToUpperInvariant() != "HW")
            {
                Sorted = -1;
                nOutlets = Outfall.nOutlets - Outfall.TwHw;

                // HW is searched only among the first nOutlets − TwHw positions.
                for (S = 1; S <= nOutlets; S++)
                {
                    if (OutletX[S].ID.ToUpperInvariant() == "HW")
                    {
                        SwapString(ref NewOrD[S], ref NewOrD[Outfall.nOutlets]);
                        SwapString(ref IDOut[S], ref IDOut[Outfall.nOutlets]);
                        break;
                    }
                }
            }
        }


        private void SwapString(ref string x, ref string y)
        {
            string tempString = x;

            x = y;
            y = tempString;
        }


        /// <summary>
        /// Orders outlets by branch. It finds the outlets draining to TW, walks upstream from each,
        /// reverses the list so upstream elements come first, and lays the branches into NewOrD and
        /// IDOut. Sorted is set to −1 when any of the first nOutlets − TwHw IDs differs from
        /// LastOrD, compared without case.
        /// </summary>
        private void SortByBranch(ref OutletCalcType Outfall, ref CalcOutletType[] OutletX,
                                  ref string[] LastOrD, ref int Sorted, ref int[] TWs,
                                  ref string[] StrNum, ref string[] StrOut, ref string[] NewOrD,
                                  ref string[] IDOut, ref int[] OnOff, ref int nOutlets)
        {
            int nTWs = 0;

            FindALLTWs(Outfall, OutletX, TWs, ref nTWs, ref nOutlets);

            ProgressUS(ref nTWs, ref StrNum, ref StrOut, ref NewOrD, ref IDOut, Outfall, ref TWs);

            ReverseOrder(Outfall, ref StrNum, ref StrOut);

            LinkBranches(Outfall, ref NewOrD, ref IDOut, ref StrNum, ref StrOut, ref OnOff);

            int j = 0;

            nOutlets = Outfall.nOutlets - Outfall.TwHw;

            for (j = 1; j <= nOutlets; j++)
            {
                if (NewOrD[j].ToUpperInvariant() != LastOrD[j].ToUpperInvariant())
                {
                    Sorted = -1;
                    // Pushing j past the loop bound stops at the first difference.
                    j = Outfall.nOutlets + 1;
                }
            }
        }


        /// <summary>
        /// Collects into TWs[1..nTWs] the indices, among the first nOutlets − TwHw outlets, whose
        /// downstream ID is TW; nOutlets returns that limit.
        /// </summary>
        private void FindALLTWs(OutletCalcType Outfall, CalcOutletType[] OutletX, int[] TWs,
                                ref int nTWs, ref int nOutlets)
        {
            nTWs = 0;

            nOutlets = Outfall.nOutlets - Outfall.TwHw;

            for (int i = 1; i <= nOutlets; i++)
            {
                if (OutletX[i].IDOut.ToUpperInvariant() == "TW")
                {
                    nTWs++;
                    TWs[nTWs] = i;
                }
            }
        }


        /// <summary>
        /// Builds StrNum (IDs) and StrOut (downstream IDs) breadth-first. Each TW outlet is
        /// appended, then every outlet whose downstream ID equals an entry already listed is
        /// appended after it. Example: C→TW, A→C, B→C and D→A give C, A, B, D. Matching is exact
        /// string equality, so it relies on the upper-casing done earlier.
        /// </summary>
        private void ProgressUS(ref int nTWs, ref string[] StrNum, ref string[] StrOut, ref string[] NewOrD,
                                ref string[] IDOut, OutletCalcType Outfall, ref int[] TWs)
        {
            int j = 0, l = 0, k = 0;
            string cName = null;
            int q = 0;

            j = 0;
            for (k = 1; k <= nTWs; k++)
            {
                j++;
                l = j;
                // The arrays grow when j reaches their upper bound, so index j stays valid.
                if (j >= StrNum.GetUpperBound(0))
                {
                    Array.Resize(ref StrNum, j + 1);
                }
                if (j >= StrOut.GetUpperBound(0))
                {
                    Array.Resize(ref StrOut, j + 1);
                }
                StrNum[j] = NewOrD[TWs[k]];
                StrOut[j] = IDOut[TWs[k]];

                // The bound j is re-read on every pass, so outlets appended inside this loop are
                // themselves scanned for their own upstream elements.
                for (; l <= j; l++)
                {
                    cName = StrNum[l];
                    for (q = 1; q <= (Outfall.nOutlets - Outfall.TwHw); q++)
                    {
                        // If the outlet's downstream ID matches the current branch element.

                        if (IDOut[q] == cName)
                        {
                            j++;

                            if (j >= StrNum.GetUpperBound(0))
                            {
                                Array.Resize(ref StrNum, j + 1);
                            }
                            if (j >= StrOut.GetUpperBound(0))
                            {
                                Array.Resize(ref StrOut, j + 1);
                            }

                            StrNum[j] = NewOrD[q];
                            StrOut[j] = IDOut[q];
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Reverses positions 1 to nOutlets − TwHw of both arrays together, so the example C, A, B,
        /// D becomes D, B, A, C with the TW outlet last.
        /// </summary>
        private void ReverseOrder(OutletCalcType Outfall, ref string[] StrNum, ref string[] StrOut)
        {
            int l = 0;
            int j = 0;

            for (l = 1, j = (Outfall.nOutlets - Outfall.TwHw); l < j; l++, j--)
            {
                SwapString(ref StrNum[l], ref StrNum[j]);
                SwapString(ref StrOut[l], ref StrOut[j]);
            }
        }


        /// <summary>
        /// Writes the final order into positions 1 to nOutlets − 1 of NewOrD and IDOut, taking
        /// entries from StrNum and StrOut and marking each as used in OnOff. After placing an
        /// entry, the next pick is the first unused entry if the placed one drains to TW or another
        /// unused entry drains to the same element; otherwise it is the unused entry that is that
        /// downstream element. Example: D→A, B→C, A→C and C→TW are placed as D, A, B, C.
        /// </summary>
        private void LinkBranches(OutletCalcType Outfall, ref string[] NewOrD, ref string[] IDOut,
                                  ref string[] StrNum, ref string[] StrOut, ref int[] OnOff)
        {
            int k = 0;
            int j = 0;
            int l = 0;
            string cName = null;
            int q = 0;
            int i = 0;
            int m = 0;

            k = 1;
            j = 1;

            while (k < Outfall.nOutlets)
            {
                NewOrD[k] = StrNum[j];
                IDOut[k] = StrOut[j];
                OnOff[j] = 1;

                k++;

                if (!String.IsNullOrEmpty(IDOut[k - 1]))
                {
                    cName = IDOut[k - 1].ToUpperInvariant();
                }
                else
                {
                    cName = String.Empty;
                }

                // A branch ending at TW is complete, so the next start is the first unused entry.
                if (cName == "TW")
                {
                    for (q = 1; q <= Outfall.nOutlets; q++)
                    {
                        if (OnOff[q] == 0)
                        {
                            j = q;
                            break;
                        }
                    }
                }
                else
                {
                    l = 0;
                    for (i = 1; i <= Outfall.nOutlets - Outfall.TwHw; i++)
                    {
                        // Trim is applied to the array entries only, not to cName.
                        if (StrOut[i].Trim().ToUpperInvariant() == cName && i != j)
                        {
                            if (OnOff[i] == 0)
                            {
                                l = 1;
                                i = Outfall.nOutlets + 1;
                            }
                        }
                    }

                    if (l == 1)
                    {
                        for (q = 1; q <= Outfall.nOutlets; q++)
                        {
                            if (OnOff[q] == 0)
                            {
                                j = q;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (m = 1; m <= (Outfall.nOutlets - Outfall.TwHw); m++)
                        {
                            if (StrNum[m].Trim().ToUpperInvariant() == cName)
                            {
                                if (OnOff[m] == 0)
                                {
                                    j = m;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// When Sorted is −1, reorders OutletX so position i holds the outlet whose OldOrD entry
        /// equals NewOrD[i], swapping later matches forward, then refills all three arrays from
        /// OutletX. Example: OldOrD A, B, C with NewOrD C, A, B: i = 1 swaps 1 and 3 to give C, B,
        /// A, and i = 2 swaps 2 and 3 to give C, A, B. As called, OldOrD is CurrOrder, NewOrD is
        /// OldOrder and IDOut is NewOrder.
        /// </summary>
        private void SortIfNeeded(int Sorted, OutletCalcType Outfall, ref string[] OldOrD,
                                 ref string[] NewOrD, ref string[] IDOut,
                                 ref CalcOutletType[] OutletX)
        {
            int i = 0;
            int j = 0;
            int mOn = 0;

            if (Sorted == -1)
            {
                i = 0;
                for (i = 1; i <= Outfall.nOutlets; i++)
                {
                    // Only positions from i on are searched, so already placed outlets stay put;
                    // comparisons ignore case.
                    for (j = i; j <= Outfall.nOutlets; j++)
                    {
                        if (OldOrD[j].ToUpperInvariant() == NewOrD[i].ToUpperInvariant() && j != i)
                        {
                            mOn = j;
                            SwapOrder(OldOrD, OutletX, i, mOn);
                            j = Outfall.nOutlets + 1;
                        }
                    }
                }

                // The refill drops the "^^" marker, so the TW outlet appears under its plain ID
                // afterwards, and IDOut regains the downstream IDs.
                for (i = 1; i <= Outfall.nOutlets; i++)
                {
                    OldOrD[i] = OutletX[i].ID.ToUpperInvariant();
                    NewOrD[i] = OutletX[i].ID.ToUpperInvariant();
                    IDOut[i] = OutletX[i].IDOut.ToUpperInvariant();
                }
            }
        }


        /// <summary>
        /// The ID array and the outlet array are swapped together to stay parallel.
        /// </summary>
        private void SwapOrder(string[] OldOrD, CalcOutletType[] OutletX, int S, int S2)
        {
            SwapString(ref OldOrD[S], ref OldOrD[S2]);
            SwapOutlets(ref OutletX[S], ref OutletX[S2]);
        }

        /// <summary>
        /// Both slots receive Clone results rather than the original references.
        /// </summary>
        private void SwapOutlets(ref CalcOutletType x, ref CalcOutletType y)
        {
            CalcOutletType tempOutlet = x.Clone();

            x = y.Clone();
            y = tempOutlet.Clone();
        }
        #endregion
        #endregion


        #endregion
    }
}
