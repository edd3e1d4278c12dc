/*
 * These static helpers turn outlet rating tables and stage–storage tables into the level-pool
 * arrays that pond routing uses, and then split or store the resulting hydrographs.
 * FindOTLCalcTableNums picks the outlet calc tables of a node's diversion links. SumOutletCurves
 * sums their discharges into LevelPool and a per-link PondTable. MergeFlowAndVolumeTables and
 * MergeTables add storage and area to each elevation, and ComputeInitialConditions and
 * ComputeInfiltration add starting flow, volume and infiltration. Most arrays are used 1-based,
 * with slot 0 unused or holding a count or header. Shared state lives on Engine.Current: the
 * CALCpointer and HYGpointer tables, the Network maps, the DataOK/IsDataOK flags, PrintHead and
 * the message list.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using HHSupport = Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.HHSolver.Calculators.Library.Network
{
    /// <summary>
    /// Problems are mostly reported by setting Engine.Current.DataOK to -1 or IsDataOK to false and
    /// adding fatal messages; only table lookups that find nothing throw InvalidOperationException.
    /// </summary>
    public static class NetworkLibrary
    {
        /// <summary>
        /// Stores a clone of NodeLink under the integer key (nLinkNodes - 1) * 78 and records the
        /// reverse lookup from (ID, OwnerID, FormType) to nLinkNodes. When the key already exists,
        /// only the stored header is replaced and the reverse map is left as it was.
        /// </summary>
        public static void NumCodeStoreID(int nLinkNodes, IDictionary<int, IDataHeader> NodeLinkMap, 
            IDictionary <Pair, int> NodeIDToIndexMap, IDataHeader NodeLink)
        {
            // This key formula must match NumCodeToID. For example, nLinkNodes 1 gives key 0 and
            // nLinkNodes 3 gives key 156.
            int NumCode = (nLinkNodes - 1)*78;
            var id = new Pair(NodeLink.ID, NodeLink.OwnerID);
            // Nesting the (ID, OwnerID) pair with FormType keeps headers that share an ID but
            // differ in form type apart in the reverse map.
            var key = new Pair(id, NodeLink.FormType);
            if (NodeLinkMap.ContainsKey(NumCode) == false)
            {
                NodeLinkMap.Add(NumCode, NodeLink.Clone());
                NodeIDToIndexMap.Add(key, nLinkNodes);
            }
            else
            {
                NodeLinkMap[NumCode] = NodeLink.Clone();
            }
        }
        /// <summary>
        /// Reverses NumCodeStoreID for an array number, e.g. 2 → key 78, and returns Clone() of the
        /// stored header. Callers such as NetworkDivertNodeHYG change the form type on the returned
        /// header through PrintHead.
        /// </summary>
        public static IDataHeader NumCodeToID(int ArrayNum)
        {
            int NumCode = (ArrayNum - 1)*78;
            return Engine.Current.Network.NodeLinkMap[NumCode].Clone();
        }

        /// <summary>
        /// Extension wrapper over Substring, so a start or length that runs past the string raises
        /// ArgumentOutOfRangeException just as Substring does.
        /// </summary>
        public static string Mid(this string param, int startIndex, int length)
        {
            string result = param.Substring(startIndex, length);
            return result;
        }

        /// <summary>
        /// Gets storage, area and void fraction at Elev from 1-based stage tables holding nVols
        /// rows. When HasAreas is 0 or -2, volume and voids are interpolated linearly between the
        /// bracketing rows. Otherwise only rows with positive area bound the interval, and volume
        /// comes from the frustum formula. FoundVol is set to -1 on success but is never reset
        /// here, so callers must clear it first. In area mode the outputs keep their incoming
        /// values when no row matches.
        /// </summary>
        public static void InterpolateVolume(IDataHeader PondOrChannelFormData, IDataHeader PondVolumeFormData, 
            double Elev, int HasAreas, int nVols, double[] TableElv, double[] TableVol, double[] TableArea, 
            double[] TableVoids, ref double InterpVol, ref double InterpArea, ref double InterpVoid, ref int FoundVol)
        {
            double TermA = 0, TermB = 0, TermC = 0;
            double E2 = 0, VL1 = 0, AL1 = 0, AL2 = 0;
            double EL2 = 0, EL1 = 0, VolIntersection = 0;
            double VolL2 = 0, VolL1 = 0, VL2 = 0;
            double PondVoids = 1, TOL = 0;
            double VoidL1 = 0, VoidL2 = 0;

            //Double check voidSpace value
            if (PondVolumeFormData != null)
            {
                // VoidSpace is divided by 100, so 40 becomes 0.4. A value of 0 is taken as
                // fraction 1, which means volume is not reduced. This fraction is used only as the
                // fallback when an interpolated void is 0.
                var pondVolume = Engine.Current.Network.FindPondVolume(PondVolumeFormData);
                PondVoids = pondVolume.VoidSpace;
                if (PondVoids == 0)
                {
                    PondVoids = 1;
                }
                else
                {
                    PondVoids = PondVoids/100;
                }
            }

            //Tolerence
            TOL = 0.0001;


// Find a volume with a non-zero area;
			if ((HasAreas == 0) | (HasAreas == -2)) 
            {
				// Volume-only mode. InterpArea is never interpolated here; it takes a table value
				// only on an exact row hit.
				InterpVol = 0;
				InterpArea = 0;
				// Find the two curve points(volume,elevation) that the interpolated elevation lies between.
                for (int V = 2; V <= nVols; V++)
                {
                    // A match within TOL (0.0001) of row V-1 takes that row directly. Setting V to
                    // nVols + 1 ends the loop in place of a break, and the lower row is tested
                    // first, so a shared row is matched on the first pair that contains it.
                    if (Math.Abs(TableElv[V - 1] - Elev) < TOL)
                    {
                        InterpVol = TableVol[V - 1];
                        InterpArea = TableArea[V - 1];
                        InterpVoid = TableVoids[V - 1];
                        FoundVol = -1;
                        V = nVols + 1;
                    }
                    else 
                        if (Math.Abs(TableElv[V] - Elev) < TOL) 
                    {
                        // TableVoids can be shorter than the other tables, so the void is read
                        // only when index V exists.
                        InterpVol = TableVol[V];
                        InterpArea = TableArea[V];
						if (TableVoids.Length > V) {
                            InterpVoid = TableVoids[V];
						}
						FoundVol = -1;
                        V = nVols + 1;
                    }
                    else 
                        if ((TableElv[V - 1] <= Elev) & (Elev <= TableElv[V] + TOL)) {
                        VL1 = TableElv[V - 1];
                        VL2 = TableElv[V];
                        VolL1 = TableVol[V - 1];
                        VolL2 = TableVol[V];
						if (TableVoids.Length > V) {
                            VoidL1 = TableVoids[V - 1];
                            VoidL2 = TableVoids[V];
						}
						// Two rows at the same elevation would divide by zero. In that case the
						// lower row's volume and void are used.
						if (Math.Abs(VL2 - VL1) < 0.000001) {
							InterpVol = VolL1;
							InterpArea = 0;
                            InterpVoid = VoidL1;
						}
						else {
							// Linear interpolation by elevation. For example, rows 10 and 12 with
							// volumes 100 and 300 give, at Elev 11, 100 + 0.5 × 200 = 200.
							InterpVol = VolL1 + ((Elev - VL1)/(VL2 - VL1))*(VolL2 - VolL1);
							if (TableVoids.Length > V) {
								InterpVoid = VoidL1 + ((Elev - VL1)/(VL2 - VL1))*(VoidL2 - VoidL1);
						    }
							InterpArea = 0;
                        }
                        FoundVol = -1;
                        V = nVols + 1;
                    }
                }
                return;
            }
            // Area mode starts with row 1 as the upper bracket. EL1 starts at 100000000 and is
            // replaced by a real elevation only once a later row with positive area shifts the
            // bracket down.
            VolL2 = TableVol[1];
            AL2 = TableArea[1];
            EL2 = TableElv[1];
			if (TableVoids.Length > 1) {
                VoidL2 = TableVoids[1];
			}
            EL1 = 100000000;
			for (int V = 2; V <= nVols; V++) {
				// Rows whose area is at most 0.00001 do not move the bracket. Interpolation
				// therefore always spans from one row with area to the next.
				if (TableArea[V] > 0.00001) {
                    VolL1 = VolL2;
                    AL1 = AL2;
                    EL1 = EL2;
                    VoidL1 = VoidL2;
                    VolL2 = TableVol[V];
                    AL2 = TableArea[V];
                    EL2 = TableElv[V];
					if (TableVoids.Length > V) {
                        VoidL2 = TableVoids[V];
					}
				}
                if (Math.Abs(TableElv[V - 1] - Elev) < TOL) {
                    InterpVol = TableVol[V - 1];
                    InterpArea = TableArea[V - 1];
					if (TableVoids.Length > V)
                        InterpVoid = TableVoids[V - 1];
					FoundVol = -1;
                    V = nVols + 1;
                }
                else if (Math.Abs(TableElv[V] - Elev) < TOL) {
					InterpVol = TableVol[V];
					InterpArea = TableArea[V];
					if (TableVoids.Length > V)
                        InterpVoid = TableVoids[V];
					FoundVol = -1;
                    V = nVols + 1;
                }
                else if (Elev <= EL2) {
					// Area is interpolated linearly in the square root of area. For example, AL1
					// 100 and AL2 400 at the midpoint give (10 + 0.5 × 10)² = 225.
					InterpArea = Math.Pow(Math.Sqrt(AL1) + ((Elev - EL1)/(EL2 - EL1))*(Math.Sqrt(AL2) - Math.Sqrt(AL1)), 2);
					// Multiple and series volume forms interpolate volume linearly between bracket
					// rows; InterpVoid is not updated on this path.
					if (PondVolumeFormData != null && ((PondVolumeFormData.FormType == DataType.multiplevolume) ||
                        (PondVolumeFormData.FormType == DataType.seriesvolume))) {
						InterpVol = VolL1 + (((Elev - EL1)/(EL2 - EL1))*(VolL2 - VolL1));
                    }
					else {
						// Truncated-cone volume, (h/3)(A1 + A2 + √(A1·A2)), scaled by the void
						// fraction. For example, h = 1, A1 = 100 and A2 = 225 give (100 + 225 +
						// 150)/3 ≈ 158.33.
						TermA = AL1 + InterpArea + Math.Sqrt(AL1*InterpArea);
                        TermB = 0.3333333333333333*(Elev - EL1)*TermA;
                        InterpVoid = VoidL1 + (((Elev - EL1)/(EL2 - EL1))*(VoidL2 - VoidL1));
						// An interpolated void of 0 falls back to the form's void fraction
						// computed above.
						if (InterpVoid == 0) {
							InterpVoid = PondVoids;
						}
						InterpVol = VolL1 + TermB*InterpVoid;
					}
                    FoundVol = -1;
                    V = nVols + 1;
                }
            }
		}

        /// <summary>
        /// Builds the combined elevation–discharge curve for a node whose nPondLinks outlet tables
        /// are CALCpointer indexes in PondLinks[1..n]. With a single link and TXL not equal to 1,
        /// the link's table rows are copied as they are. Otherwise a uniform elevation grid is laid
        /// over all the tables and each link's discharge is interpolated at each grid point.
        /// PondTable holds the row count in [0,0], the elevations in [0,j] and link i's discharge
        /// in [i,j]. LevelPool holds the summed discharge.
        /// </summary>
        public static void SumOutletCurves(int nPondLinks, int[] PondLinks, ref int nElev, ref LevelPoolType[] LevelPool, 
            ref double[,] PondTable, IDataHeader NodeLink, int GraphicsFlag) {
            int nTables = 0;
            int FoundElev = 0;
            int nGroups = 0;
            int nRows = 0;
            int nElevRows = 0;
            int nCols = 0;

            nGroups = 1;
            nRows = 2;
            nCols = 2;
            // The largest row, group and column counts across the links size a single buffer that
            // can hold any of the link tables.
            for (int i = 1; i <= nPondLinks; i++)
            {
                if (Engine.Current.CALCpointer[PondLinks[i]].nRows > nRows)
                {
                    nRows = Engine.Current.CALCpointer[PondLinks[i]].nRows;
                }
                if (Engine.Current.CALCpointer[PondLinks[i]].nGroups > nGroups)
                {
                    nGroups = Engine.Current.CALCpointer[PondLinks[i]].nGroups;
                }
                if (Engine.Current.CALCpointer[PondLinks[i]].nCols > nCols)
                {
                    nCols = Engine.Current.CALCpointer[PondLinks[i]].nCols;
                }
            }
            // The ±9.999999E+6 sentinels are replaced by the first link's values. The grid then
            // runs from the lowest RowStart to the highest RowEnd.
            double startElevation = 9.999999E+6 ;
            double endElevation = -9.999999E+6;
            double stepElevation = 9.999999E+6;
            for (int i = 1; i <= nPondLinks; i++)
            {
                if (PondLinks[i] != 0)
                {
                    if (Engine.Current.CALCpointer[PondLinks[i]].RowEnd > endElevation)
                    {
                        endElevation = Engine.Current.CALCpointer[PondLinks[i]].RowEnd;
                    }
                    if (Engine.Current.CALCpointer[PondLinks[i]].RowStart < startElevation)
                    {
                        startElevation = Engine.Current.CALCpointer[PondLinks[i]].RowStart;
                    }
                    // Only positive steps count toward the smallest step, so a table with RowStep
                    // 0 leaves the step unchanged.
                    if (Engine.Current.CALCpointer[PondLinks[i]].RowStep < stepElevation & Engine.Current.CALCpointer[PondLinks[i]].RowStep > 0)
                    {
                        stepElevation = Engine.Current.CALCpointer[PondLinks[i]].RowStep;
                    }
                    // For an eqtw table the running step is overwritten with its range divided by
                    // nRows, e.g. 100 to 110 over 5 rows gives 2. A later link can still lower it
                    // again.
                    if (Engine.Current.CALCpointer[PondLinks[i]].Type == DataType.eqtw)
                    {
                        Engine.Current.CALCpointer[PondLinks[i]].TWoutfallType = TWOutfallType.EQTW;
                        if (Engine.Current.CALCpointer[PondLinks[i]].nRows > 0)
                        {
                            stepElevation = (Engine.Current.CALCpointer[PondLinks[i]].RowEnd - Engine.Current.CALCpointer[PondLinks[i]].RowStart)/Engine.Current.CALCpointer[PondLinks[i]].nRows;
                        }
                        else
                        {
                            stepElevation = 0;
                        }
                    }
                }
            }
            // Any negative row count from GetRowCount is clamped to 0 in the else branch below.
            nElevRows = MathLibrary.GetRowCount(startElevation, stepElevation, endElevation, 6);
            if (nTables > Constants.MAXRESULTS)
            {
                stepElevation = (endElevation - startElevation)/(Constants.MAXRESULTS - 2);
                nElevRows = (int)((endElevation - startElevation)/stepElevation) + 2;
                Engine.Current.DataOK = -1;
            }
            else
            {
                if (nElevRows < 0)
                {
                    nElevRows = 0;
                }
            }
            // The incoming nElev is checked against MAXRESULTS and reported as a fatal error.
            if (nElev > Constants.MAXRESULTS)
            {
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.DataError_CombinedOutletTableTooLargeComputing, Constants.MAXRESULTS, NodeLink);
                Engine.Current.DataOK = -1;
            }
            if (nElevRows*nElev > Constants.MAXRESULTS*Constants.MAXRESULTS)
            {
                Engine.Current.DataOK = -1;
            }
            // This buffer is sized from the first link only. The multi-link branch replaces it
            // with one sized from the maxima found above.
            double[,,] PondTables = new double[Engine.Current.CALCpointer[PondLinks[1]].nGroups + 1 + 1, Engine.Current.CALCpointer[PondLinks[1]].nRows + 2 + 1, Engine.Current.CALCpointer[PondLinks[1]].nCols + 1 + 1];

            // The & evaluates both sides, so PondLinks[1] must be valid even when TXL is 1.
            if (nPondLinks <= 1 & !(Engine.Current.ppk.TXL == 1))
            {
                Engine.Current.CalcTableData.ReadCalcTable(PondLinks[1], PondTables);
                nElev = Engine.Current.CALCpointer[PondLinks[1]].nRows;
                LevelPool = new LevelPoolType[nElev + 2];
                PondTable = new double[nPondLinks + 2, nElev + 3];
                // The row count is stored as a double in PondTable[0,0]; NetworkDivertNodeHYG
                // reads it back with Convert.ToInt32.
                PondTable[0, 0] = Convert.ToDouble(nElev);
                for (int i = 1; i <= nElev; i++)
                {
                    LevelPool[i].Elevation = PondTables[1, i, 1];
                    // For a multi-group table only the elevations are copied here. Its discharge
                    // stays 0 and is filled by interpolation in the per-link loop below, because
                    // that loop skips only the single-group case.
                    if (Engine.Current.CALCpointer[PondLinks[1]].nGroups <= 1)
                    {
                        LevelPool[i].Discharge = PondTables[1, i, 2];
                        PondTable[0, i] = LevelPool[i].Elevation;
                        PondTable[1, i] = LevelPool[i].Discharge;
                    }
                    else
                    {
                        LevelPool[i].Discharge = 0;
                    }
                }
            }
            else
            {
                // Multi-link or TXL path: the grid gets nElevRows points, and the buffer grows if
                // the grid has more rows than any of the tables.
                PondTables = new double[nGroups + 1, nRows + 2 + 1, nCols + 1];
                nElev = nElevRows;
                if (nElev > nRows + 2)
                {
                    nRows = nElev;
                    PondTables = new double[nGroups + 1, nRows + 2 + 1, nCols + 1];
                }
                LevelPool = new LevelPoolType[nElev + 2];
                for (int i = 1; i <= nElev; i++)
                {
                    // For example, start 10 and step 0.5 give the elevations 10, 10.5, 11 and so
                    // on.
                    LevelPool[i].Elevation = startElevation + (i - 1)*stepElevation;
                    LevelPool[i].Discharge = 0;
                }
                // When the last grid point falls more than 0.001 below endElevation, one more row
                // is appended at exactly endElevation. For example, a grid ending at 11 with end
                // 11.2 gets an 11.2 row.
                if (LevelPool[nElev].Elevation < endElevation - 0.001)
                {
                    nElev = nElev + 1;
                    Array.Resize<LevelPoolType>(ref LevelPool, nElev + 2);
                    LevelPool[nElev].Elevation = endElevation;
                }
                // A grid point past endElevation is pulled back to it, so the curve never extends
                // beyond the highest table end.
                if (LevelPool[nElev].Elevation > endElevation)
                {
                    LevelPool[nElev].Elevation = endElevation;
                }
                LevelPool[nElev].Discharge = 0;
                PondTable = new double[nPondLinks + 2, nElev + 3];
                // Pulling the last point back can make it equal to the row before it, so that
                // duplicate is dropped. PondTable was sized before this step and keeps the extra
                // column.
                if (LevelPool[nElev - 1].Elevation == LevelPool[nElev].Elevation)
                {
                    nElev = nElev - 1;
                    Array.Resize<LevelPoolType>(ref LevelPool, nElev + 1);
                }
            }
            for (int i = 1; i <= nPondLinks; i++)
            {
                if (PondLinks[i] != 0)
                {
                    // This is the same condition as the direct-copy path above, so those rows are
                    // already filled and are not interpolated again.
                    if (!(Engine.Current.ppk.TXL == 1) & nPondLinks <= 1 & Engine.Current.CALCpointer[PondLinks[1]].nGroups <= 1)
                    {
                        //Do nothing
                    }
                    else
                    {
                        Engine.Current.CalcTableData.ReadCalcTable(PondLinks[i], PondTables);
                        PondTable[0, 0] = Convert.ToDouble(nElev);
                        for (int J2 = 1; J2 <= nElev; J2++)
                        {
                            // Elevations are rounded to 6 decimals both when stored and when
                            // looked up, so SplitHYG later matches the same values.
                            PondTable[0, J2] = Math.Round(LevelPool[J2].Elevation, 6);
                            InterpolateQ(Math.Round(LevelPool[J2].Elevation, 6), ref PondTable[i, J2], PondTables, PondLinks[i], ref FoundElev);
                            // When a discharge is found, it is added to the running sum from
                            // earlier links; each LevelPool row starts at 0.
                            if (FoundElev == -1)
                            {
                                LevelPool[J2].Discharge = PondTable[i, J2] + LevelPool[J2].Discharge;
                            }
                            else
                            {
                                // A link whose table has a known owner type aborts the whole build
                                // on the first elevation it cannot cover. Tables with an unknown
                                // owner only reset DataOK to 0, clearing the -1 that InterpolateQ
                                // set, and contribute the 0 it wrote.
                                if (Engine.Current.CALCpointer[PondLinks[i]].OwnerType != DataType.unknown)
                                {
                                    Engine.Current.DataOK = -1;
                                    Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.DataErrorPondLinkComputing, Engine.Current.CALCpointer[PondLinks[i]], LevelPool[J2].Elevation);
                                    return;
                                }
                                Engine.Current.DataOK = 0;
                            }
                        }
                    }
                }
            }
            var newTable = CalcTableType.New();
            // The summed curve is saved as a new pond calc table only for storm 1 with
            // GraphicsFlag 0, more than one link and a single group.
            if (Engine.Current.ppk.StormNumber == 1 & GraphicsFlag == 0 & nPondLinks > 1 & nGroups <= 1)
            {
                // tableXY is 1-based: column 1 holds the elevation and column 2 the summed
                // discharge.
                var tableXY = new double[nElev + 1, 3];
                for (int i = 1; i <= nElev; i++)
                {
                    tableXY[i, 1] = LevelPool[i].Elevation;
                    tableXY[i, 2] = LevelPool[i].Discharge;
                }
                newTable.OwnerType = DataType.pond;
                newTable.OwnerLabel = NodeLink.Label;
                newTable.OwnerTag = NodeLink.Sublabel;
                newTable.Type = newTable.OwnerType;
                newTable.Label = newTable.OwnerLabel;
                newTable.Tag = newTable.OwnerTag;
                newTable.nRows = nElev;
                newTable.RowStart = LevelPool[1].Elevation;
                newTable.RowStep = 0;
                newTable.RowEnd = LevelPool[nElev].Elevation;
                newTable.RowType = FieldType.Elevation;
                newTable.nCols = 2;
                newTable.ColType[1] = FieldType.Elevation;
                newTable.ColType[2] = FieldType.Discharge;
                newTable.GraphOutput = GraphOutputType.Curve;
                newTable.ID = NodeLink.ID;
                newTable.OwnerID = NodeLink.OwnerID;
                Engine.Current.CalcTableData.AddToCalcTable(newTable, 0, tableXY, true, false, false);
            }
		}

        /// <summary>
        /// Reads discharge at Elev from group 1 of a [group,row,col] table, with the elevation in
        /// column 1, the discharge in column 2 and rows 1..nRows taken from CALCpointer[PondLnk].
        /// Below the first row, a first discharge under 0.0002 yields Q = 0 as found; otherwise
        /// DataOK becomes -1. Above the last row DataOK also becomes -1. FoundElev is 0 unless a
        /// value was found.
        /// </summary>
        public static void InterpolateQ(double Elev, ref double Q, double[,,] GroupTable, int PondLnk, ref int FoundElev)
        {

            var calcTable = Engine.Current.CALCpointer;

            double elevLwr = 0;
            double elevUpr = 0;
            double qLwr = 0;
            double qUpr = 0;
            int Group = 0;
            int R = 0;
            int Elv = 0;
            int Qc = 0;
            int nRows = 0;
            double ZeroTol = 0.0001;

            // Q is cleared first, so every failed lookup leaves 0 in the caller's slot.
            Q = 0;
            Group = 1;
            Elv = 1;
            Qc = 2;
			nRows = calcTable[PondLnk].nRows;
            FoundElev = 0;
            if (Elev < GroupTable[Group, 1, Elv]) {
				if (GroupTable[Group, 1, Qc] < 0.0002) {
                    Q = 0;
                    FoundElev = -1;
                    return;
				}
				else {
                    Engine.Current.DataOK = -1;
		            return;
                }
            }
            if (Elev > GroupTable[Group, nRows, Elv]){
                Engine.Current.DataOK = -1;
                return;
            }
            for (R = 2; R <= nRows; R++) {
                // Elevations within 0.0001 of a row return that row's discharge directly, before
                // any interpolation.
                if (Math.Abs(GroupTable[Group, R - 1, Elv] - Elev) <= ZeroTol) {
                    Q = GroupTable[Group, R - 1, Qc];
                    FoundElev = -1;
                    R = nRows + 1;
                }
                else if (Math.Abs(GroupTable[Group, R, Elv] - Elev) <= ZeroTol) {
                    Q = GroupTable[Group, R, Qc];
                    FoundElev = -1;
                    R = nRows + 1;
                }
                else if ((GroupTable[Group, R - 1, Elv] <= Elev) & (Elev <= GroupTable[Group, R, Elv])) {
                    elevLwr = GroupTable[Group, R - 1, Elv];
                    elevUpr = GroupTable[Group, R, Elv];
                    qLwr = GroupTable[Group, R - 1, Qc];
                    qUpr = GroupTable[Group, R, Qc];
                    // Two rows at the same elevation would divide by zero, so the lower row's
                    // discharge is used. Otherwise, for example, rows 5→2 and 6→6 at 5.25 give 2 +
                    // 0.25 × 4 = 3.
                    if (Math.Abs(elevUpr - elevLwr) < 0.000001)
                        Q = qLwr;
                    else
                        Q = qLwr + ((Elev - elevLwr)/(elevUpr - elevLwr))*(qUpr - qLwr);
                    FoundElev = -1;
                    R = nRows + 1;
                }
            }
        }

        /// <summary>
        /// For each of t2Pts time steps, splits the total outflow QOut among the pond links
        /// according to the stage QElv. Each link's split series is then stored as a new hydrograph
        /// and added as a report section. A divert table section is printed when there is more than
        /// one link. PondTable and LevelPool must come from SumOutletCurves, since PondTable[0,0]
        /// supplies the row count and row 0 supplies the elevations.
        /// </summary>
        public static void NetworkDivertNodeHYG(ref INetwork ComputeNet, ref double t2Start, ref double t2Step, ref int t2Pts, ref double[] QOut, 
            ref double[] QElv, ref int nElev, ref LevelPoolType[] LevelPool, ref double[,] PondTable, ref int nPondLinks, 
            ref int[] PondLinks, ref int[] pondLinkPointers, ref LinkPointerType[] LinkPointer, int NoPond)
        {
            int CALCnum = 0;
            int LinkNum = 0;
            IDataHeader NodeLink = null;
            int Tstep = 0;
            int Tq = 0;
            int TableType = 0;
            int TblCenter = 0;
            int InflowNum = 0;
            int nTableElv = 0;

            // The hydrograph count is captured before any entries are added here. It is later
            // stored as InflowHYG on each new split hydrograph when there is more than one link.
            InflowNum = Engine.Current.HYGpointer[0].nArrayElements;
            var results = CalcDataType.New();
            var Qdivert = new double[nPondLinks + 1 + 1, t2Pts + 3 + 1];
            nTableElv = Convert.ToInt32(PondTable[0, 0]);
            for (Tstep = 1; Tstep <= t2Pts; Tstep++) {
                // With no pond (NoPond -1) or a single link, all of QOut goes to link 1 unchanged.
                // The | evaluates both tests.
                if (NoPond == -1 | nPondLinks <= 1) {
                    Qdivert[1, Tstep] = QOut[Tstep];
                }
                else if (QElv[Tstep] < PondTable[0, 1]) {
                    for (Tq = 1; Tq <= nPondLinks; Tq++) {
                        Qdivert[Tq, Tstep] = 0;
                    }
                }
                else {
                    // Otherwise SplitHYG writes column Tstep of Qdivert for links 1..nPondLinks.
                    SplitHYG(ref Tstep, ref QElv[Tstep], ref QOut[Tstep], ref Qdivert, ref LevelPool, ref nTableElv, ref PondTable, ref nPondLinks);
                }
            }
            if (nPondLinks > 1) {
                TblCenter = 1;
                TableType = 1;
                var LnkLabel = new string[3];
                GetLnkLabel(ref LnkLabel, nPondLinks, PondLinks, pondLinkPointers, LinkPointer);
                PrintDivertTable(ref TableType, ref TblCenter, ref t2Pts, ref t2Start, 
                    ref t2Step, ref QElv, ref QOut, ref Qdivert, ref nPondLinks, ref PondLinks, ref LnkLabel, LinkPointer[pondLinkPointers[1]].NodeNumUS, pondLinkPointers);
            }
            for (int i = 1; i <= nPondLinks; i++)
            {
                var HYGarray = new double[t2Pts + 1];
                for (int i2 = 1; i2 <= t2Pts; i2++)
                {
                    HYGarray[i2] = Qdivert[i, i2];
                }
                int linkPointerIndex = pondLinkPointers[i];
                // The new hydrograph index is the current count plus one. It is written as both
                // the upstream and downstream hydrograph pointer of the link.
                CALCnum = Engine.Current.HYGpointer[0].nArrayElements + 1;
                LinkPointer[linkPointerIndex].HYGpointerNumUS = CALCnum;
                LinkPointer[linkPointerIndex].HYGpointerNumDS = CALCnum;
                LinkNum = LinkPointer[linkPointerIndex].LinkNum;
                NodeLink = NumCodeToID(LinkNum);
                Engine.Current.HygTableData.StoreClusterOutfallHYG(NodeType.SinkNode, 0, CALCnum, HYGarray, t2Start, t2Step, t2Pts, ComputeNet, NodeLink, results);
                if (nPondLinks > 1)
                {
                    // The entry at the updated count is the one just stored, and it is tied back
                    // to the inflow hydrograph captured above.
                    Engine.Current.HYGpointer[Engine.Current.HYGpointer[0].nArrayElements].InflowHYG = InflowNum;
                }
                // PrintHead gets a clone of the link header retyped as FRMHYDTBL before the report
                // section is added.
                Engine.Current.PrintHead = NodeLink.Clone();
                ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.FRMHYDTBL);
                Engine.Current.AddReportSection(Engine.Current.PrintHead);
            }
        }

        /// <summary>
        /// Interpolates each link's discharge at stage Qelev between the elevation rows in
        /// PondTable row 0, writing Qlnk[link, Tstep]. For example, rows 10 and 11 with link
        /// discharges 2 and 6 give 3 at 10.25. If no row brackets Qelev, DataOK becomes -1, a fatal
        /// message is added and Qlnk is left unchanged.
        /// </summary>
        public static void SplitHYG(ref int Tstep, ref double Qelev, ref double QTotal, ref double[,] Qlnk, ref LevelPoolType[] LevelPool, ref int nTableElv, ref double[,] PondTable, ref int nPondLinks)
        {
            double EL2 = 0;
            double EL1 = 0;
            double VolIntersection = 0;
            double QLower = 0;
            int Row = 0;
            int Ln = 0;
            int FoundElev = 0;

            FoundElev = 0;
            for (Row = 2; Row <= nTableElv; Row++) {
                // A stage within 0.0001 of a row copies that row for every link; the lower row of
                // the pair is tested first.
                if (Math.Abs(PondTable[0, Row - 1] - Qelev) <= 0.0001) {
                    for (Ln = 1; Ln <= nPondLinks; Ln++) {
                        Qlnk[Ln, Tstep] = PondTable[Ln, Row - 1];
                    }
                    FoundElev = -1;
                    Row = nTableElv + 1;
                }
                else if (Math.Abs(PondTable[0, Row] - Qelev) <= 0.0001) {
                    for (Ln = 1; Ln <= nPondLinks; Ln++) {
                        Qlnk[Ln, Tstep] = PondTable[Ln, Row];
                    }
                    FoundElev = -1;
                    Row = nTableElv + 1;
                }
                else if ((PondTable[0, Row - 1] <= Qelev) & (Qelev <= PondTable[0, Row])) {
                    EL1 = PondTable[0, Row - 1];
                    EL2 = PondTable[0, Row];
                    // Two rows at the same elevation would divide by zero, so every link takes the
                    // lower row's discharge.
                    if (Math.Abs(EL2 - EL1) < 0.000001) {
                        for (Ln = 1; Ln <= nPondLinks; Ln++) {
                            Qlnk[Ln, Tstep] = PondTable[Ln, Row - 1];
                        }
                    }
                    else {
                        for (Ln = 1; Ln <= nPondLinks; Ln++) {
                            QLower = PondTable[Ln, Row - 1];
                            // VolIntersection holds the upper row's discharge for link Ln.
                            VolIntersection = PondTable[Ln, Row];
                            Qlnk[Ln, Tstep] = QLower + ((Qelev - EL1)/(EL2 - EL1))*(VolIntersection - QLower);
                        }
                    }
                    FoundElev = -1;
                    Row = nTableElv + 1;
                }
            }
            if (FoundElev == 0) {
                Engine.Current.DataOK = -1;
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.DataWarningMinAreaLessThanPondWater, Engine.Current.CurrentHeader, Qelev);
                return;
            }
		}

        /// <summary>
        /// Replaces the caller's array with one of nPondLinks + 3 slots. It fills slots 1..n with
        /// the label of each diversion link, reached through pondLinkPointers, LinkPointer and
        /// NumCodeToID.
        /// </summary>
        public static void GetLnkLabel(ref string[] LnkLabel, int nPondLinks, int[] PondLinks, int[] pondLinkPointers, LinkPointerType[] LinkPointer)
        {
            int J1 = 0;
            int LinkNum = 0;
            int ArrayNum = 0;
            IDataHeader PondNodeLink = null;

            LnkLabel = new string[nPondLinks + 3];
            for (J1 = 1; J1 <= nPondLinks; J1++) {
                ArrayNum = pondLinkPointers[J1];
                LinkNum = LinkPointer[ArrayNum].LinkNum;
                PondNodeLink = NumCodeToID(LinkNum);
                LnkLabel[J1] = PondNodeLink.Label;
            }
		}

        /// <summary>
        /// Finds the hydrograph of the upstream node through NodePointer[NodeNumUS].HYGpointerNumUS
        /// and copies its header into PrintHead. The header is retyped as FRMHYGDIVERT with the
        /// DiversionNode suffix and added as a report section.
        /// </summary>
        public static void PrintDivertTable(ref int TableType, ref int TblCenter, ref int nHYGpts, ref double tStart, ref double Tstep, ref double[] QElv, ref double[] QOut, ref double[,] Qlnk, ref int nPondLinks, ref int[] PondLinks, ref string[] LnkLabel, int NodeNumUS, int[] pondLinkPointers)
        {
            HHSupport.HygTableType HYGdata = Engine.Current.HYGpointer[Engine.Current.Network.NodePointer[NodeNumUS].HYGpointerNumUS];
            IDataHeader headerData = null;
            HYGdata.CopyTo(ref headerData);
            Engine.Current.PrintHead = headerData;
            ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.FRMHYGDIVERT);
            Engine.Current.PrintHead.Suffix = SuffixType.DiversionNode;
            Engine.Current.AddReportSection(Engine.Current.PrintHead);
        }

        /// <summary>
        /// Combines the outflow and infiltration hydrographs through HydrographLibrary and trims
        /// trailing values below 0.001. It computes the volume, stores the result under a new
        /// FRMHYDTBL header with the Combined suffix, and records the peak, peak time and volume on
        /// the pond's output element.
        /// </summary>
        public static void StoreTotalOutflowHydrograph(IDataHeader NodeLink, int InfiltOpt, double TpIn, int nHYGptsIn, double tStartIn, double tStepIn, double[] Qin, double TpOut, int nHYGPtsOut, double tStartOut, double tStepOut, double[] QOut, double TpInf, int nHYGptsInf, double tStartInf, double tStepInf, double[] Inflt)
        {
            int NodeType = 0;
            int TotalNpts = 0;
            int TotalTBase = 0;

		        int nHydPts;
		        double HydrographTimeStep, HydrographStart;
				double[] Qresults = HydrographLibrary.GetTotalOutflowHydrograph(InfiltOpt, TpOut, nHYGPtsOut, tStartOut, tStepOut, 
                    QOut, TpInf, nHYGptsInf, tStartInf, tStepInf, Inflt, NodeType, TotalNpts, TotalTBase, out nHydPts, out HydrographTimeStep, out HydrographStart);

				CalcDataType dataType = CalcDataType.New();
				dataType.nHYGpts = nHydPts;
				dataType.tHYGstart = HydrographStart;
				dataType.tHYGstep = HydrographTimeStep;
        // The end time comes from the network's compute settings, not from the combined
        // hydrograph.
        dataType.tHYGend = Engine.Current.Network.ComputeNet.ICPRtimeEnd;

				dataType.FormHYGout = new DataHeader(DataType.FRMHYDTBL, 3, 7, NodeLink.OwnerID, NodeLink.ID, NodeLink.Label, Engine.Current.ppk.StormTag);
				dataType.FormHYGout.Suffix = SuffixType.Combined;

				// Trimming updates the point count and timing fields of dataType in place, so
				// GetHYGvolume works on the shortened series.
				HydrographLibrary.TrimOffEndZeros(ref dataType.nHYGpts, ref Qresults, 0.001, ref dataType.tHYGstart, ref dataType.tHYGstep, ref dataType.tHYGend, double.NaN);
				HydrographLibrary.GetHYGvolume(Qresults, dataType);

				// Copy the resulting hydrograph to the right location (and add it to the hydrogarph database of course)
				// so it can be used by downstream ponds, etc.
				bool PrintVolume = true;
				bool OutHYG_WS = false;
				bool ClusterTable = false;
				// The node is pushed as the loaded form only for the duration of AddtoHYGtable and
				// popped straight after.
				Engine.Current.AddLoadedForm(NodeLink);
				Engine.Current.HygTableData.AddtoHYGtable(PrintVolume, OutHYG_WS, ClusterTable, dataType, Qresults);
				Engine.Current.RemoveLoadedForm();
				IHHOutputElement output = Engine.Current.GetOutput(OutputSectionType.Ponds, NodeLink);
				// The Ponds output for this node must implement IPondOutput; otherwise the as cast
				// gives null and the next call throws.
				var pondOutput = output as IPondOutput;
				pondOutput.StoreHydrographProperties(dataType.HYGpeak, dataType.HYGpeaktime, dataType.Vh);
			}

        /// <summary>
        /// Finds the first diversion whose first link leaves the pond outfall node. For each link
        /// of that diversion, it records the CALCpointer index of the outlet rating table in
        /// PondLinks and the link index in pondLinkPointers. When nothing matches, or there are no
        /// diversions, nPondLinks is 0 and Retention is -1. An ICPR 2 link is accepted only as the
        /// sole link and yields NoPond -1 with a table index of 0.
        /// </summary>
        public static void FindOTLCalcTableNums(int PndOutfall, ref int Retention, ref int nPondLinks, 
            ref int[] PondLinks, int nDiversions, ClusterType[,] DiversionLinks, int nLinks, 
            LinkPointerType[] LinkPointer, int nNodes, NodePointerType[] NodePointer, ref int[] pondLinkPointers, ref int NoPond)
        {
            int Div, Lnk, Tollway, Flag, TableNum;
            CalcDataType HYGdata = CalcDataType.New();
            IDataHeader LinkFormData = null;

            NoPond = 0;
            Flag = 0;
            nPondLinks = 0;
            if (nDiversions > 0) {
                for (Div = 1; Div <= nDiversions; Div++) {
                    // DiversionLinks[Div, 0].LinkArray holds the link count of the diversion, and
                    // [Div, 1..] hold the link indexes.
                    Lnk = DiversionLinks[Div, 1].LinkArray;
                    if (NodePointer[PndOutfall].NodeNum == LinkPointer[Lnk].NodeNumUS) {
                        for (Tollway = 1; Tollway <= DiversionLinks[Div, 0].LinkArray; Tollway++) {
                            Lnk = DiversionLinks[Div, Tollway].LinkArray;
                            LinkFormData = NumCodeToID(LinkPointer[Lnk].LinkNum);
                            RetrievePondRouteData(LinkFormData, HYGdata);
                            // ICPR 1 with OverflowType 1 uses the EQTW series form; ICPR 0 and any
                            // other value use the outlet structure form.
                            if (HYGdata.ICPR == 1 && HYGdata.OverflowType == 1) {
                                LinkFormData = HYGdata.OTL.FormEQTWseries.Clone();
                            }
                            else {
                                switch (HYGdata.ICPR)
                                {
                                    case 0:
                                        LinkFormData = HYGdata.OTL.FormOutlet.Clone();
                                        break;
                                    case 2:
                                    {
                                        // An ICPR 2 link inside a multi-link diversion is a fatal
                                        // data error; the method returns with the counts set so
                                        // far.
                                        if (DiversionLinks[Div, 0].LinkArray > 1)
                                        {
                                            IDataHeader divertNode = NumCodeToID(NodePointer[PndOutfall].NodeNum);
                                            Engine.Current.IsDataOK = false;
                                            Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.DataErrorInvalidICPRLinkType, divertNode);
                                            return;
                                        }
                                        NoPond = -1;
                                        nPondLinks = 1;
                                        // Only PondLinks is resized on this path, so the caller's
                                        // pondLinkPointers must already have slot 1.
                                        Array.Resize(ref PondLinks, nPondLinks + 2 + 1);
                                        PondLinks[nPondLinks] = 0;
                                        pondLinkPointers[nPondLinks] = Lnk;
                                        return;
                                    }
                                    default:
                                        LinkFormData = HYGdata.OTL.FormOutlet.Clone();
                                        break;
                                }
                            }
                            TableNum = Engine.Current.CalcTableData.FindCalcTableMatch(LinkFormData);
                            if (TableNum <= 0) {
                                // Every chosen outlet form must have a calc table; a missing one
                                // throws instead of being reported.
                                throw new InvalidOperationException(LinkFormData.GetKey() + " (" + LinkFormData.Label + ") was not found.");
                            }
                            // nPondLinks follows the loop counter, so after the loop it equals the
                            // link count. Each resize keeps two spare slots beyond it plus slot 0.
                            nPondLinks = Tollway;
                            Array.Resize(ref PondLinks, nPondLinks + 2 +1);
                            Array.Resize(ref pondLinkPointers, nPondLinks + 2 + 1);
                            PondLinks[nPondLinks] = TableNum;
                            pondLinkPointers[nPondLinks] = Lnk;
                        }
                        Flag = -1;
                        // Setting Div past the end stops the search after the first matching
                        // diversion.
                        Div = nDiversions + 1;
                    }
                }
            }
            else {
                Retention = -1;
            }
            // Flag stays 0 when diversions exist but none starts at this outfall node, which is
            // treated the same as a retention pond.
            if (Flag == 0) {
                nPondLinks = 0;
                Retention = -1;
            }
        }

        /// <summary>
        /// Loads the route-link form and copies the node headers, the ICPR mode, the EQTW flag and
        /// both outlet forms into HYGdata. The loaded data must be an INetworkPondRouteLink, or the
        /// as cast yields null and the first field read throws.
        /// </summary>
        public static void RetrievePondRouteData(IDataHeader dataHeader, CalcDataType HYGdata)
        {
            IHHDataLoader loader = Engine.Current.DataReader.GetDataLoader(dataHeader);
            var pondRouteLink = loader.ReadData() as INetworkPondRouteLink;
            HYGdata.FormLinkUSnode = pondRouteLink.UpstreamNode;
            HYGdata.FormLinkDSnode = pondRouteLink.DownstreamNode;
            HYGdata.ICPR = pondRouteLink.ICPR;
            HYGdata.OverflowType = pondRouteLink.UseEQTW;
            HYGdata.OTL.FormEQTWseries = pondRouteLink.EQTW;
            HYGdata.OTL.FormOutlet = pondRouteLink.OutletStructure;
        }

        /// <summary>
        /// Copies the infiltration settings, starting water-surface settings, detention type,
        /// averaging flag and volume header from a pond node form. The data must be an
        /// INetworkNodePond.
        /// </summary>
        public static void RetrievePondNodeData(IDataHeader dataHeader, CalcDataType HYGdata)
        {
            IHHDataLoader loader = Engine.Current.DataReader.GetDataLoader(dataHeader);
            var pondNode = loader.ReadData() as INetworkNodePond;
            HYGdata.InfiltType = (int)pondNode.Infiltration.InfiltrationMethod;
            HYGdata.InfiltVolTime = pondNode.Infiltration.ConstantInfiltration;
            HYGdata.InfiltDepthTime = pondNode.Infiltration.AverageInfiltration;
            HYGdata.InfiltK = pondNode.Infiltration.InfiltrationRate;
            HYGdata.InfiltKexp = pondNode.Infiltration.KExponent;
            // PondNoVolumes is 1 only for a singlevolume form and 0 for every other volume form
            // type.
            if (pondNode.VolumeHeader.FormType == DataType.singlevolume)
            {
                HYGdata.PondNoVolumes = 1;
            }
            else
            {
                HYGdata.PondNoVolumes = 0;
            }
            HYGdata.PondStartWStype = (int)pondNode.StartingWSElevationType;
            HYGdata.PondStartWSelev = pondNode.StartingWSElevation;
            HYGdata.PondDetentionTime = (int)pondNode.DetentionTimeType;
            HYGdata.ICPRavgQ = pondNode.UseOutflowAveraging;
            HYGdata.FormPondVolume = pondNode.VolumeHeader;
        }

        /// <summary>
        /// Copies the time table, EQTW form and ICPR mode from an outfall node form and resets
        /// NodeJctType to 0. The data must be an INetworkNodeOutfall.
        /// </summary>
        public static void RetrieveOutfallNodeData(IDataHeader dataHeader, CalcDataType HYGdata)
        {
            IHHDataLoader loader = Engine.Current.DataReader.GetDataLoader(dataHeader);
            var outfallNode = loader.ReadData() as INetworkNodeOutfall;
            HYGdata.NodeJctType = 0;
            HYGdata.FormTblTime = outfallNode.FormTblTime;
            HYGdata.OTL.FormEQTW = outfallNode.FormEQTW;
            HYGdata.ICPR = outfallNode.ICPR;
        }

        /// <summary>
        /// Prepares the matching stage tables for routing. Outside network computation, LevelPool
        /// is read from the outlet calc table; a missing table returns early and leaves everything
        /// else as it was. The volume tables come either from LevelPool's elevations (channel pond,
        /// zero volume, voids 1) or from the pond volume calc table. Retention ponds then take
        /// LevelPool from the volume elevations with zero discharge. After merging, starting
        /// conditions are computed when ICPRcalc is 0.
        /// </summary>
        public static void MergeFlowAndVolumeTables(ref int nElev, ref LevelPoolType[] LevelPool, CalcDataType HYGdata, 
            ref int HasAreas, ref int nVols, ref double[] TableElv, ref double[] TableVol, ref double[] TableArea, ref double[] TableVoids, 
            ref int nPondLinks, ref int[] PondLinks, ref int VolTblNum, int ICPRcalc)
        {
            int i = 0;
            string VolName;
            string strOtlName = string.Empty;
            IDataHeader OutfallNodeKey;
            VolTblNum = 0;
            
            //**********  Type of pond, normal, retention, channel
            if (HYGdata.PondType == (int)PondType.Retention) {
                strOtlName = "NONE (retention pond)";
            }
            else if (!Engine.Current.ComputeNetwork) {
                OutfallNodeKey = HYGdata.OTL.FormOutlet.Clone();
                i = Engine.Current.CalcTableData.FindCalcTableMatch(OutfallNodeKey);
                if (i < 1) {
                    return;
                }
                var CalcNum = new double[Engine.Current.CALCpointer[i].nGroups + 1, Engine.Current.CALCpointer[i].nRows + 1 + 1, Engine.Current.CALCpointer[i].nCols + 1];
                Engine.Current.CalcTableData.ReadCalcTable(i, CalcNum);
                nElev = Engine.Current.CALCpointer[i].nRows;
                LevelPool = new LevelPoolType[nElev + 1 + 1];
                for (i = 1; i <= nElev; i++)
                {
						LevelPool[i].Elevation = CalcNum[1, i, 1];
						LevelPool[i].Discharge = CalcNum[1, i, 2];
                    }
            }
//********  Gets the volume from variables in the forms if a Pond Tab 
            if (HYGdata.PondType == (int)PondType.ChannelPond) {
                // A channel pond has no volume form data, so its volume table mirrors LevelPool.
                // LevelPool must therefore already be filled.
                nVols = nElev;
				Array.Resize(ref TableElv, nVols + 1 + 1);
				Array.Resize(ref TableVol, nVols + 1 + 1);
				Array.Resize(ref TableArea, nVols + 1 + 1);
				Array.Resize(ref TableVoids, nVols + 1 + 1);
                for (int elv = 1; elv <= nVols; elv++)
                {
                    TableElv[elv] = LevelPool[elv].Elevation;
				    TableVol[elv] = 0;
				    TableArea[elv] = 0;
				    TableVoids[elv] = 1;
                }
				VolName = "None (no volume routing)";
            }
            else {
                OutfallNodeKey = HYGdata.FormPondVolume.Clone();
                VolName = HYGdata.FormPondVolume.Label + HYGdata.FormPondVolume.Sublabel;
                i = Engine.Current.CalcTableData.FindCalcTableMatch(OutfallNodeKey);
                if (i <= 0) {
                    // A pond without a matching volume calc table throws instead of returning.
                    throw new InvalidOperationException("Could not find:  " + OutfallNodeKey.ToString());
                }
                CalcTableType[] calcTableArray = Engine.Current.CALCpointer;
                VolTblNum = i;
                var PondTables = new double[calcTableArray[i].nGroups + 1, calcTableArray[i].nRows + 1 + 1, calcTableArray[i].nCols + 1];
                Engine.Current.CalcTableData.ReadCalcTable(i, PondTables);
                nVols = calcTableArray[i].nRows;
                Array.Resize(ref TableElv, nVols + 1 + 1);
                Array.Resize(ref TableVol, nVols + 1 + 1);
                Array.Resize(ref TableArea, nVols + 1 + 1);
                Array.Resize(ref TableVoids, nVols + 1 + 1);

                // Check on voidSpace value.
                double PondVoids = Engine.Current.Network.FindPondVolume(OutfallNodeKey).VoidSpace;
                if (PondVoids == 0)
                {
                    PondVoids = 1.0;
                }
                else
                {
                    PondVoids = PondVoids / 100.0;
                }

                // Variable void space is read from the current header's pond node and its volume
                // form. It only matters for tables with four or more columns.
                bool isVariableVoidSpace = false;
                if (Engine.Current.CurrentHeader.FormType == DataType.pond )
                {
                    IHHDataLoader nodeLoader = Engine.Current.DataReader.GetDataLoader(Engine.Current.CurrentHeader);
                    var node
                        = nodeLoader.ReadData() as INetworkNodePond;
                    if (node != null && node.VolumeType != VolumeType.None)
                    {
                        IDataHeader volumeKey = node.VolumeHeader;
                        nodeLoader = Engine.Current.DataReader.GetDataLoader(volumeKey);
                        var volume = nodeLoader.ReadData() as IVolume;
                        if (volume != null) isVariableVoidSpace = volume.IsVariableVoidSpace;
                    }
                }

                for (i = 1; i <= nVols; i++)
                {
                        TableElv[i] = PondTables[1, i, 1];
                        TableVol[i] = PondTables[1, i, 2];
                    // Tables with fewer than four columns are read as elevation, volume and voids,
                    // with area 0. Their voids are always replaced by the form's void fraction.
                    if (calcTableArray[VolTblNum].nCols < 4)
                    {
                        TableArea[i] = 0 ;
					        TableVoids[i] = PondTables[1, i, 3];
							    // Needed to override values in volume table
							    if (TableVoids[i] != PondVoids) {
                            TableVoids[i] = PondVoids;
							    }
						    }
						else {
					        // Tables with four or more columns are read as elevation, volume, area
					        // and voids. Their voids are replaced by the form's fraction unless
					        // the volume uses variable void space.
					        TableArea[i] = PondTables[1, i, 3];
					        TableVoids[i] = PondTables[1, i, 4];
							    if (!( isVariableVoidSpace) && TableVoids[i] != PondVoids) {
                            TableVoids[i] = PondVoids;
							    }
						}
                }
            }

            if (HYGdata.PondType == (int)PondType.Retention)
            {
                // Retention ponds have no outlet, so LevelPool takes the volume table's elevations
                // with zero discharge.
                nElev = nVols;
                Array.Resize(ref LevelPool, nElev + 1 + 1);
				    for (i = 1; i <= nElev; i++) {
                    LevelPool[i].Elevation = TableElv[i];
					    LevelPool[i].Discharge = 0;
				    }
            }

            // Determine if this a special case of EVPipePond	
            // First test the three conditions could be or is a series volume
            // Then we know we need more information on volume and infiltration (if
            // applicable) to figure out whether this has the strange properties of an EVPipePond
            HYGdata.IsEVPipePond = false;
            IDataHeader PondVolumeFormData = HYGdata.FormPondVolume;
            // IsEVPipePond is set only for EV pipe, series or multiple volume forms that use
            // infiltration type 2 or 3. In the second InterpolateVolume overload it switches the
            // frustum volume to linear interpolation.
            if (PondVolumeFormData.FormType == DataType.evpipepond ||
                PondVolumeFormData.FormType == DataType.seriesvolume ||
                PondVolumeFormData.FormType == DataType.multiplevolume)
            {
                // Only interested if you computing the infiltration and routing through the pond
                if (HYGdata.InfiltType == 2 || HYGdata.InfiltType == 3)
                {
                    HYGdata.IsEVPipePond = true;
                }
            }

            // MergeTables may prepend rows to LevelPool and change nElev, so both are passed by
            // ref.
            MergeTables(ref nElev, ref LevelPool, nVols, TableElv, TableVol, TableArea,
                TableVoids, ref HasAreas, nPondLinks, PondLinks, VolName, strOtlName, HYGdata.FormPondVolume, HYGdata);
            // When MergeTables has cleared IsDataOK, the message list's CheckForFatalErrors runs
            // before the starting conditions are computed.
            if (!(Engine.Current.IsDataOK))
            {
                Engine.Current.DataReader.Messages.CheckForFatalErrors();
            }
            if (ICPRcalc == 0)
            {
                ComputeInitialConditions(HYGdata.FormPondNode, HYGdata.FormPondVolume, nElev, LevelPool, HYGdata, HasAreas, nVols, TableElv, TableVol, TableArea, TableVoids);
            }
        }

        /// <summary>
        /// Checks that the volume table covers the outlet curve, prepending low volume-table rows
        /// where that is allowed, and sets HasAreas. It then fills Storage and Area for every
        /// LevelPool row through the area-aware InterpolateVolume. A HasAreas of -100 forces 0,
        /// which makes interpolation volume-only.
        /// </summary>
        public static void MergeTables(ref int nElev, ref LevelPoolType[] LevelPool, int nVols, 
            double[] TableElv, double[] TableVols, double[] TableArea, double[] TableVoids, 
            ref int HasAreas, int nPondLinks, int[] PondLinks, string VolName, string OtlName, 
            IDataHeader dataHeader, CalcDataType HYGdata)
        {
            int FirstFind = 0;

            CheckforLowestPondElev(ref nElev, ref LevelPool, nVols, TableElv, nPondLinks, PondLinks, VolName, OtlName, FirstFind, dataHeader);
            Engine.Current.DataReader.Messages.CheckForFatalErrors();
            if (HasAreas != -100)
            {
                // HasAreas becomes -1 when any volume row has positive area; otherwise it is 0.
                CheckForAreas(nVols, TableArea, ref HasAreas);
            }
            else
            {
                HasAreas = 0;
            }
            bool theErrorHasBeenReported = false;
			var Elv = new double[nElev + 2];
            double InterpVol = 0;
            double InterpArea = 0;
            double InterpVoid = 0;
            for (int i = 1; i <= nElev; i++)
            {
                // FoundVol is reset for each row because InterpolateVolume only ever sets it to
                // -1.
                int FoundVol = 0;
                Elv[i] = LevelPool[i].Elevation;
                InterpolateVolume(HYGdata.FormPondVolume, Elv[i], HasAreas, nVols, TableElv, TableVols, TableArea, TableVoids,
                                                                         ref InterpVol, ref InterpArea, ref InterpVoid, ref FoundVol, HYGdata.IsEVPipePond);
                LevelPool[i].Storage = InterpVol;
                LevelPool[i].Area = InterpArea;
                // Only the first elevation that falls outside the volume table is reported, even
                // if more rows miss.
                if (theErrorHasBeenReported == false && FoundVol == 0)
                {
                    Engine.Current.IsDataOK = false;
                    Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.DataError_StageSpecifiedOutsideOfRange, Engine.Current.CurrentHeader, Elv[i]);
                    theErrorHasBeenReported = true;
                }

            }
        }

        /// <summary>
        /// Matches the first InterpolateVolume overload: volume-only linear interpolation when
        /// HasAreas is 0 or -2, and bracketing between rows with positive area otherwise. In area
        /// mode, isEVPond rather than the volume form type chooses linear over frustum volume.
        /// FoundVol is only ever set to -1, and a miss in area mode leaves the outputs unchanged.
        /// </summary>
        public static void InterpolateVolume(IDataHeader PondVolumeFormData, double Elev, int HasAreas, int nVols, double[] TableElv, double[] TableVols, double[] TableArea, double[] TableVoids, ref double InterpVol, ref double InterpArea, ref double InterpVoid, ref int FoundVol, bool isEVPond)
        {
            double TermA = 0, TermB = 0, TermC = 0;
            double EL2 = 0, VL1 = 0, AL1 = 0, AL2 = 0;
            double EL1 = 0, VolIntersection = 0;
            double TOL = 0;
            double VolL2 = 0, VolL1 = 0, VL2 = 0;
            double PondVoids = 1;
            double VoidL1 = 0, VoidL2 = 0;

            //Double check voidSpace value
            if (PondVolumeFormData != null)
            {
                // A void space of 0 is taken as fraction 1; any other value is divided by 100,
                // e.g. 25 → 0.25.
                var pondVolume = Engine.Current.Network.FindPondVolume(PondVolumeFormData);
                PondVoids = pondVolume.VoidSpace;
                if (PondVoids == 0)
                {
                    PondVoids = 1;
                }
                else
                {
                    PondVoids = PondVoids/100;
                }
            }

            //Tolerence
            TOL = 0.0001;

            //' Find a volume with a non-zero area;
            if (HasAreas == 0 || HasAreas == -2)
            {
                // In volume-only mode area stays 0 except on an exact row hit.
                InterpVol = 0;
                InterpArea = 0;
                for (int V = 2; V <= nVols; V++)
                {
                    // Exact hits within 0.0001 take the row; setting V to nVols + 1 ends the loop.
                    if (Math.Abs(TableElv[V-1] - Elev) < TOL)
                    {
                        InterpVol = TableVols[V-1];
                        InterpArea = TableArea[V-1];
                        InterpVoid = TableVoids[V-1];
                        FoundVol = -1;
                        V = nVols + 1;
                    }
                    else if (Math.Abs(TableElv[V] - Elev) < TOL)
                    {
                        InterpVol = TableVols[V];
                        InterpArea = TableArea[V];
                        if (TableVoids.Length > V)
                        {
                            InterpVoid = TableVoids[V];
                        }
                        FoundVol = -1;
                        V = nVols + 1;
                    }
                    else if ((TableElv[V-1] <= Elev && Elev <= TableElv[V] + TOL))
                    {
                        if (CheckInterpolation(PondVoids, TableVols, TableArea, Elev, V))
                        {
                            Engine.Current.DataReader.Messages.CheckForFatalErrors();
                        }
                        // For example, rows 3 and 5 with volumes 40 and 80 give 60 at Elev 4.
                        // Coincident rows take the lower row to avoid dividing by zero.
                        VL1 = TableElv[V-1];
                        VL2 = TableElv[V];
                        VolL1 = TableVols[V-1];
                        VolL2 = TableVols[V];
                        if (TableVoids.Length > V)
                        {
                            VoidL1 = TableVoids[V-1];
                            VoidL2 = TableVoids[V];
                        }
                        if (Math.Abs(VL2 - VL1) < 0.000001)
                        {
                            InterpVol = VolL1;
                            InterpArea = 0;
                            InterpVoid = VoidL1;
                        }
                        else
                        {
                            InterpVol = VolL1 + ((Elev - VL1)/(VL2 - VL1))*(VolL2 - VolL1);
                            if (TableVoids.Length > V)
                            {
                                InterpVoid = VoidL1 + ((Elev - VL1)/(VL2 - VL1))*(VoidL2 - VoidL1);
                            }
                            InterpArea = 0;
                        }
                        FoundVol = -1;
                        V = nVols + 1;
                    }
                }
                return;
            }
            // The bracket starts at row 1. EL1 holds 100000000 until a later row with area shifts
            // a real elevation into it.
            VolL2 = TableVols[1];
            AL2 = TableArea[1];
            EL2 = TableElv[1];
            if (TableVoids.Length > 1)
            {
                VoidL2 = TableVoids[1];
            }
            EL1 = 100000000;
            for (int V = 2; V <= nVols; V++) {
                // Only rows with area above 0.00001 move the bracket, so zero-area rows in between
                // are skipped.
                if (TableArea[V] > 0.00001) {
                    VolL1 = VolL2;
                    AL1 = AL2;
                    EL1 = EL2;
                    VoidL1 = VoidL2;
                    VolL2 = TableVols[V];
                    AL2 = TableArea[V];
                    EL2 = TableElv[V];
                    if (TableVoids.Length > V)
                    {
                        VoidL2 = TableVoids[V];
                    }
                }
                if (Math.Abs(TableElv[V - 1] - Elev) < TOL)
                {
                    InterpVol = TableVols[V-1];
                    InterpArea = TableArea[V-1];
                    if (TableVoids.Length > V)
                    {
                        InterpVoid = TableVoids[V-1];
                    }
                    FoundVol = -1;
                    V = nVols + 1;
                }
                else if (Math.Abs(TableElv[V] - Elev) < TOL)
                {
                    InterpVol = TableVols[V];
                    InterpArea = TableArea[V];
                    if (TableVoids.Length > V)
                    {
                        InterpVoid = TableVoids[V];
                    }
                    FoundVol = -1;
                    V = nVols + 1;
                }
                else if (Elev <= EL2)
                {
                    if (CheckInterpolation(PondVoids, TableVols, TableArea, Elev, V))
                    {
                        Engine.Current.DataReader.Messages.CheckForFatalErrors();
                    }
                    // Area is interpolated in the square root of area; with isEVPond set, volume
                    // is linear between the bracket volumes.
                    InterpArea = Math.Pow(Math.Sqrt(AL1) + ((Elev - EL1)/(EL2 - EL1))*(Math.Sqrt(AL2) - Math.Sqrt(AL1)), 2);
                    if (isEVPond)
                    {
                        InterpVol = VolL1 + ((Elev - EL1)/(EL2 - EL1))*(VolL2 - VolL1);
                    }
                    else
                    {
                        // Frustum volume above the lower bracket is scaled by the interpolated
                        // void, falling back to the form's fraction when that void is 0. For
                        // example, h = 2, A1 = 100 and A2 = 100 give (2/3) × 300 = 200 before
                        // scaling.
                        TermA = AL1 + InterpArea + Math.Sqrt(AL1*InterpArea);
                        TermB = 0.3333333333333333*(Elev - EL1)*TermA;
                        InterpVoid = VoidL1 + ((Elev - EL1)/(EL2 - EL1))*(VoidL2 - VoidL1);
                        if (InterpVoid == 0)
                        {
                            InterpVoid = PondVoids;
                        }
                        InterpVol = VolL1 + TermB*InterpVoid;
                    }
                    FoundVol = -1;
                    V = nVols + 1;
                }
            }
        }

        public static bool CheckInterpolation(double PondVoids, double[] TableVols, double[] TableArea, double Elev, int V)
        {
            return false;
        }

        /// <summary>
        /// Scans rows 1..nVols and sets HasAreas to -1 if any area exceeds 0.000001, or 0 if none
        /// does.
        /// </summary>
        public static void CheckForAreas(int nVols, double[] TableArea, ref int HasAreas)
        {
            HasAreas = 0;
            for (int i = 1; i <= nVols; i++)
            {
                if (TableArea[i] > 0.000001)
                {
                    HasAreas = -1;
                }
            }
        }

        /// <summary>
        /// Compares the ends of the volume table with the outlet curve, allowing 0.01 of slack.
        /// Error 1 means the volume table starts above the curve. Error 2 means it ends below the
        /// curve, and because that test runs second it replaces error 1. When both ends fit and the
        /// table starts lower, rows are prepended if the curve's first discharge is at most 0.001;
        /// otherwise error 3 is reported.
        /// </summary>
        public static void CheckforLowestPondElev(ref int nElev, ref LevelPoolType[] LevelPool, int nVols, double[] TableElv, int nPondLinks, int[] PondLinks, string VolName, string OtlName, int FirstFind, IDataHeader dataHeader)
        {
            int ErrorMessage = 0;

            if (TableElv[1] > LevelPool[1].Elevation+0.01)
            {
                ErrorMessage = 1;
            }
            if (TableElv[nVols] < LevelPool[nElev].Elevation-0.01)
            {
                ErrorMessage = 2;
            }
            if (ErrorMessage == 0)
            {
                if (TableElv[1] < LevelPool[1].Elevation-0.01)
                {
                    // For example, a table starting at 95 against a curve starting at 100 with
                    // discharge 0 inserts the lower rows. A discharge of 0.5 at 100 reports error
                    // 3 instead.
                    if (LevelPool[1].Discharge > 0.001)
                    {
                        ErrorMessage = 3;
                    }
                    else
                    {
                        InsertLowestPondElev(ref nElev, ref LevelPool, nVols, TableElv, nPondLinks, PondLinks, VolName, OtlName);
                    }
                }
            }
            if (ErrorMessage > 0)
            {
                FirstFind = 1;
                switch (ErrorMessage)
                {
                    case 1:
                        Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.DataError_PondStorageTablesElevationDoesntMatchPond, dataHeader, TableElv[1], LevelPool[1].Elevation);
                        break;
                    case 2:
                        Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.DataError_PondElevationExceedsHighestStorageTableValue, dataHeader, TableElv[nVols], LevelPool[nElev].Elevation);
                        break;
                    case 3:
                        Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.DataError_PondElevationAssumedToByMinStorageTableValue, dataHeader, TableElv[1]);
                        break;
                }
            }
        }

        /// <summary>
        /// Row becomes the last volume-table index whose elevation lies more than 0.0001 below the
        /// curve's first elevation, which assumes the table rises. LevelPool is then shifted up by
        /// Row and the gap filled with those elevations at zero discharge. For example, table rows
        /// 95, 97, 99, 101 and a curve starting at 100 give Row 3, and nElev 10 becomes 13.
        /// </summary>
        public static void InsertLowestPondElev(ref int nElev, ref LevelPoolType[] LevelPool, int nVols, double[] TableElv, int nPondLinks, int[] PondLinks, string VolName, string OtlName)
        {
            int i = 0;
            int J = 0;
            int Row = 0;

            Row = 1;
            for (J = 1; J <= nVols; J++) {
                if (TableElv[J] < LevelPool[1].Elevation - 0.0001) {
                    Row = J;
                }
            }
            // The caller only gets here when row 1 is more than 0.01 below the curve, so Row
            // starts from a real match.
            nElev = nElev + Row;
            Array.Resize(ref LevelPool, nElev + 2 + 1);
            for (i = nElev; i >= Row + 1; i--) {
                // Copying from the top down moves each row before a lower one can overwrite it.
                LevelPool[i] = LevelPool[i - Row];
            }
            for (i = 1; i <= Row; i++) {
                LevelPool[i].Elevation = TableElv[i];
                LevelPool[i].Discharge = 0;
            }
        }

        /// <summary>
        /// Sets the starting water-surface elevation, taking the first LevelPool elevation when
        /// PondStartWStype is 0. It interpolates the starting outflow from LevelPool and the
        /// starting volume from the stage tables, then the starting infiltration with PrintInf 0
        /// and no output target.
        /// </summary>
        public static void ComputeInitialConditions(IDataHeader PondNodeFormData, IDataHeader PondVolumeFormData, 
            int nElev, LevelPoolType[] LevelPool, CalcDataType Qp, int HasAreas, int nVols, double[] TableElv, 
            double[] TableVol, double[] TableArea, double[] TableVoids)
        {
            double InterpVol = 0, InterpArea = 0, InterpVoid = 0;

            int FoundVol = 0, OQAs2DFlag;
            double E2 = 0, EL1 = 0;
            double slope = 0, VolIntersection = 0;

            if (Qp.PondStartWStype == 0)
            {
                Qp.PondStartWSelev = LevelPool[1].Elevation;
            }
            // There is no break, so with several matching intervals the last one wins. A start
            // elevation outside the curve leaves PondStartFlow unchanged.
            for (int i = 1; i <= nElev - 1; i++)
            {
                if (LevelPool[i].Elevation <= Qp.PondStartWSelev && Qp.PondStartWSelev <= LevelPool[i + 1].Elevation)
                {
                    EL1 = LevelPool[i].Elevation;
                    E2 = LevelPool[i + 1].Elevation;
                    slope = LevelPool[i].Discharge;
                    VolIntersection = LevelPool[i + 1].Discharge;
                    // Here slope holds the lower row's discharge and VolIntersection the upper
                    // row's discharge.
                    if (VolIntersection - slope == 0 || E2 - EL1 == 0)
                    {
                        Qp.PondStartFlow = slope;
                    }
                    else
                    {
                        // For example, elevations 10 and 12 with discharges 4 and 8 give, at start
                        // 11, 4 + 0.5 × 4 = 6.
                        Qp.PondStartFlow = slope + ((Qp.PondStartWSelev - EL1)/(E2 - EL1))*(VolIntersection - slope);
                    }
                }
            }
            InterpolateVolume(PondNodeFormData, PondVolumeFormData, Qp.PondStartWSelev, HasAreas, nVols, TableElv, TableVol, TableArea, TableVoids, ref InterpVol, ref InterpArea, ref InterpVoid, ref FoundVol);
            Qp.PondStartVol = InterpVol;
            // With infiltration type 2 and HasAreas -2, the volume-only lookup gave no area. The
            // call is repeated in area mode for InterpArea only, and HasAreas is restored
            // afterwards; PondStartVol keeps the first result.
            if (Qp.InfiltType == 2 && HasAreas == -2) {
                OQAs2DFlag = HasAreas;
                HasAreas = -1;
                InterpolateVolume(PondNodeFormData, PondVolumeFormData, Qp.PondStartWSelev, HasAreas, nVols, TableElv, TableVol, TableArea, TableVoids, ref InterpVol, ref InterpArea, ref InterpVoid, ref FoundVol);
                HasAreas = OQAs2DFlag;
            }
            SolveInfiltration(0, nElev, LevelPool, ref Qp.PondStartInfilt, InterpArea, Qp.PondStartWSelev, LevelPool[1].Elevation, LevelPool[1].Discharge, Qp, Qp.PondStartVol, null);
        }

        /// <summary>
        /// Computes the infiltration at every LevelPool row with reporting on (PrintInf -1) and
        /// sets QTotal to discharge plus infiltration. For infiltration types above 1, it labels
        /// the pond node (InfType 0) or reach (InfType 1) header with a sublabel padded to 6
        /// characters and adds the infiltration curve as a calc table. Any other InfType leaves
        /// nodeRow null, so the sublabel assignment throws.
        /// </summary>
        public static void ComputeInfiltration(int nElev, LevelPoolType[] LevelPool, CalcDataType Qp, int InfType, IInfiltrationOutput infiltrationOutput)
        {
            IDataHeader nodeRow = null;
            string TblSubLabel = string.Empty;

            //     initialize  INfiltration routine
            for (int i = 1; i <= nElev; i++)
            {
				// Each row passes its own area, elevation, discharge and storage, along with the
				// curve's first elevation as the invert.
				SolveInfiltration(-1, nElev, LevelPool, ref LevelPool[i].Infiltrate, LevelPool[i].Area, LevelPool[i].Elevation, LevelPool[1].Elevation, LevelPool[i].Discharge, Qp, LevelPool[i].Storage, infiltrationOutput);
				LevelPool[i].QTotal = LevelPool[i].Discharge + LevelPool[i].Infiltrate;
            }
            if (Qp.InfiltType > 1)
            {
                switch (InfType)
                {
                    case 0:
                        nodeRow = Qp.FormPondNode;
                        TblSubLabel = "ipnd";
                        break;
                    case 1:
                        nodeRow = Qp.FormReachData;
                        TblSubLabel = "ichn";
						break;
                }
                nodeRow.Sublabel = TblSubLabel.PadRight(6);
                Engine.Current.CalcTableData.AddINFiltrationCurveToCalcTable(nElev, LevelPool, nodeRow);
            }
        }

        /// <summary>
        /// Computes the infiltration rate at elevation Elev. It is 0 for channel ponds and for the
        /// None method. Constant uses InfiltVolTime directly. Average uses InfiltDepthTime / 43200
        /// × Area. Head-depth sums a contribution for each LevelPool ring up to Elev. A positive
        /// result is reset to 0 when Storage is at most 0.01.
        /// </summary>
        public static void SolveInfiltration(int PrintInf, int nElev, LevelPoolType[] LevelPool, 
            ref double Infiltrate, double Area, double Elev, double ElevInvert, double OutfallOutflow, 
            CalcDataType Qp, double Storage, IInfiltrationOutput infiltrationOutput)
        {
            int nTimeSteps = 0;
            int L = 0;
            double dInfil = 0;
            double DeltaElev;
            double DeltaArea;
            double OutElev = 0;
            double TestElv = 0;
            double OutElev2 = 0;
            double TOL = 0.0001;

            Infiltrate = 0;

            if (Qp.PondType == (int)PondType.ChannelPond)
            {
                return;
            }
//Done if nonretentiveoutlet detected
            switch (Qp.InfiltType)
            {
                case (int)InfiltrationMethodEnum.None:
                    return;
                case (int)InfiltrationMethodEnum.Constant:
                    Infiltrate = Qp.InfiltVolTime;
                    CheckForZeroStorage(0, ref Infiltrate, Storage);
                    
                    if (infiltrationOutput != null)
                        infiltrationOutput.StoreInfiltrationSettings(Qp.InfiltType, Qp.InfiltVolTime, double.NaN, double.NaN, double.NaN);
                    break;

                case (int)InfiltrationMethodEnum.Average:
                // For example, InfiltDepthTime 2 over area 21600 gives 2 / 43200 × 21600 = 1.
                Infiltrate = Qp.InfiltDepthTime / 43200 * Area;
                CheckForZeroStorage(PrintInf, ref Infiltrate, Storage);
                if (PrintInf == -1)
                {
                    if (Qp.FormPondNode != null)
                    {
                        Engine.Current.PrintHead = Qp.FormPondNode.Clone();
                        ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.INFILTRATEPND);
                    }
                    else if (Qp.FormReachData != null)
                    {
                        Engine.Current.PrintHead = Qp.FormReachData.Clone();
                        ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.INFILTRATERCH);
                    }
                    Engine.Current.PrintHead.Suffix = SuffixType.Empty;
                    Engine.Current.AddReportSection(Engine.Current.PrintHead);
                }
                if (infiltrationOutput != null)
                {
                    infiltrationOutput.AddAverageInfiltrationRow(Elev, Area, Infiltrate); 
                    infiltrationOutput.StoreInfiltrationSettings(Qp.InfiltType, double.NaN, Qp.InfiltDepthTime, double.NaN, double.NaN);
                }
                break;
                case (int)InfiltrationMethodEnum.HeadDepth:

                // nTimeSteps becomes the first row at or above Elev - TOL. If no row qualifies it
                // stays 0 and the sum stays 0.
                for (int i = 1; i <= nElev; i++)
                {
                    if (LevelPool[i].Elevation > Elev - TOL)
                    {
                        nTimeSteps = i;
                        break;
                    }
                }
                OutElev = ElevInvert;
                for (L = 1; L <= nTimeSteps; L++) {
                    // The first ring measures head from the invert and uses the full area of row
                    // 1. Later rings measure from the row below and use only the added area.
                    if (L == 1) {
                        TestElv = OutElev;
                        OutElev2 = Elev;
                        DeltaArea = LevelPool[L].Area;
                    }
                    else {
                        TestElv = LevelPool[L - 1].Elevation;
                        OutElev2 = Elev;
                        DeltaArea = LevelPool[L].Area - LevelPool[L - 1].Area;
                    }
                    DeltaElev = OutElev2 - TestElv;
                    // For example, K 4, a ring area of 1000, head 2 and exponent 1 give 4 / 43200
                    // × 2000 ≈ 0.185.
                    dInfil = Qp.InfiltK / 43200 * (DeltaArea * Math.Pow(DeltaElev, Qp.InfiltKexp));
                    Infiltrate = Infiltrate + dInfil;
                    // The zero-storage check runs inside the loop, so with storage at or below
                    // 0.01 each partial sum is reset and the recorded cumulative values are 0.
                    CheckForZeroStorage(PrintInf, ref Infiltrate, Storage);
                    // With reporting on, a report section for the pond node or reach header is
                    // added for every ring.
                    if (PrintInf == -1)
                    {
                        if (Qp.FormPondNode != null)
                        {
                            Engine.Current.PrintHead = Qp.FormPondNode.Clone();
                            ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.INFILTRATEPND);
						}
						else if (Qp.FormReachData != null)
						{
						    Engine.Current.PrintHead = Qp.FormReachData.Clone();
							((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.INFILTRATERCH);
						}
						Engine.Current.PrintHead.Suffix = SuffixType.Empty;
						Engine.Current.AddReportSection(Engine.Current.PrintHead);
					}
                    if (infiltrationOutput != null)
                    {
                        infiltrationOutput.AddHeadDepthInfiltrationRow(OutElev2, TestElv, DeltaElev, LevelPool[L].Area,
                                                                       DeltaArea, dInfil, Infiltrate); 
                    }
                }
                if (infiltrationOutput != null)
                {
                    infiltrationOutput.StoreInfiltrationSettings(Qp.InfiltType, double.NaN, double.NaN, Qp.InfiltK, Qp.InfiltKexp);
                }
                break;
            }
        }

        /// <summary>
        /// Only positive infiltration is zeroed, and only when storage is at most 0.01; zero or
        /// negative values pass through.
        /// </summary>
        public static void CheckForZeroStorage(int PrintInf, ref double Infiltrate, double Storage) 
        {
            if (Infiltrate > 0 && Storage <= 0.01)
            {
                Infiltrate = 0;
            }
        }
    }
}
