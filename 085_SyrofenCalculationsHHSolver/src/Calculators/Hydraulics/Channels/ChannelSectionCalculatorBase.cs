 /*
  * Builds a channel's hydraulic rating table, either flows over a range of water-surface
  * elevations (mSolve 1) or depths over a range of flows (mSolve 2), on a shared CalcDataType that
  * every step reads and changes in place. Load must run first: it resets Qp, copies the channel's
  * Manning's n, slope, invert and table range, then settles the spot values and default range.
  * Solve then walks the table rows and, ahead of each row, computes any horizontal edges and spot
  * values lying below it, so these extra rows appear in order. Subclasses supply the section
  * geometry and the per-row calculation, while SolveFlow and SolveDepth offer Manning's-equation
  * helpers in US customary units.
  */
 using System;
 using Syrofen.Hydraulics.UniformFlowSections;
 using Syrofen.Support.Support;
 using Syrofen.Support.Library;
 using Syrofen.Domain.StormSewer;
 using Syrofen.Calculations.HHSolver.Domain;
 using Syrofen.Calculations.HHSolver.Output.Hydraulics.Channels;
 using Syrofen.Calculations.HHSolver.Support;
 using Syrofen.Calculations.HHSolver.Support.Hydraulics.Channels;
 using Syrofen.Hydraulics;

 namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Channels
 {
     /// <summary>
     /// Subclasses must provide NewSection, LoadChannelDataImpl, both ComputeImpl overloads and
     /// CheckConvergence, and can override the initialization, edge-detection and SolveFlow hooks.
     /// </summary>
     public abstract class ChannelSectionCalculatorBase : IChannelSectionCalculator
     {
         #region Fields

         /// <summary>
         /// Backing field for Section. It is created lazily on first access.
         /// </summary>
         FreeSurfaceSection m_section;

         #endregion

         #region Abstract methods

         /// <summary>
         /// Runs last in LoadChannelData, after the base has copied n, slope, invert, table range
         /// and spots, so an override can change any of them.
         /// </summary>
         protected abstract void LoadChannelDataImpl(CalcDataType Qp);

         protected abstract FreeSurfaceSection NewSection();

         /// <summary>
         /// Computes one table row. Every call goes through Compute, for regular rows and for the
         /// extra edge and spot rows.
         /// </summary>
         protected abstract void ComputeImpl(CalcDataType Qp, ref int nTotalCalcs, int J, int nCalcs);

         /// <summary>
         /// Evaluates the section at the current Qp.mD. SolveDepth and CalcChnQ read the resulting
         /// flow from Qp.mQchn.
         /// </summary>
         protected abstract void ComputeImpl(CalcDataType Qp);

         /// <summary>
         /// Called once at the end of SolveDepth with the target flow, the trials used and the
         /// trial limit.
         /// </summary>
         protected abstract void CheckConvergence(CalcDataType Qp, double qTemp, int nTrials, int MaxTrials);

         #endregion

         #region Constructors

         public ChannelSectionCalculatorBase(object uid, IChannel channel)
         {
             Channel = channel;
             // Output is always set to a ChannelOutput here, so the ChannelOutput property's cast
             // does not return null.
             Output = new ChannelOutput(channel.FormType, uid, 4, 106, channel.OwnerID);
             xSection = new qType();
         }

         #endregion

         #region Private methods

         /// <summary>
         /// Wraps the subclass row calculation and then keeps its flow and elevation in mPrevQ and
         /// mPrevE, so these always hold the last computed row.
         /// </summary>
         void Compute(CalcDataType Qp, ref int nTotalCalcs, int J, int nCalcs)
         {
             ComputeImpl(Qp, ref nTotalCalcs, J, nCalcs);

             Qp.mPrevQ = Qp.mQchn;
             Qp.mPrevE = Qp.mElev;

         }

         /// <summary>
         /// Evaluates flow at the current depth and sets qEps to target minus computed flow. If
         /// that miss is smaller than CurrentMinqEps, it records the depth as the best guess. The
         /// finally block puts Qp.mD back even if ComputeImpl throws or changes it.
         /// </summary>
         void CalcChnQ(CalcDataType Qp, ref double qEps, double qTemp, ref double BestDGuess, ref double CurrentMinqEps)
         {
             double TempD = Qp.mD;

             try
             {
                 ComputeImpl(Qp);

                 qEps = qTemp - Qp.mQchn;

                 if (Math.Abs(qEps) < CurrentMinqEps)
                 {
                     CurrentMinqEps = Math.Abs(qEps);
                     BestDGuess = Qp.mD;
                 }
             }
             finally
             {
                 Qp.mD = TempD;
             }
         }

         /// <summary>
         /// Returns how many regular rows Solve computes. When mSpot is 1 the range collapses to
         /// the single value Temp1, giving one row. Any mSolve other than 1 or 2 gives 0 rows.
         /// </summary>
         int GetNumberCalculations(CalcDataType Qp)
         {
             int tmpCalcTable = 0;

             switch (Qp.mSolve)
             {
                 // Elevation rating table
                 case 1:
                     // In spot mode min, increment and max are all Temp1, so the range reduces to
                     // that one value.
                     if (Qp.mSpot == 1)
                     {
                         Qp.OTL.mTblMin = Qp.Temp1;
                         Qp.OTL.mTblIncr = Qp.Temp1;
                         Qp.OTL.mTblMax = Qp.Temp1;
                     }
                     // An increment of zero or nearly zero means no table, which also avoids
                     // dividing by it below.
                     if (Qp.OTL.mTblIncr <= 0.00001)
                     {
                         tmpCalcTable = 0;
                     }
                     else
                     {
                         // The maximum is inclusive when the range divides evenly, allowing for
                         // round-off. For example, min 100, max 105, increment 2 gives 3 rows (100,
                         // 102, 104).
                         try
                         {
                             tmpCalcTable = MathLibrary.GetRowCount(Qp.OTL.mTblMin, Qp.OTL.mTblIncr, Qp.OTL.mTblMax, 14);
                         }
                         catch
                         {
                             // Fallback when GetRowCount throws. The quotient is truncated, so min
                             // 0, max 10, increment 3 gives 3 + 1 = 4 rows (0, 3, 6, 9).
                             tmpCalcTable = (int)((Qp.OTL.mTblMax - Qp.OTL.mTblMin) / Qp.OTL.mTblIncr) + 1;
                         }
                     }
                     break;
                 // Flow rating table
                 case 2:
                     // Same single-value collapse as the elevation case, applied to the flow
                     // range.
                     if (Qp.mSpot == 1)
                     {
                         Qp.mTblMinQ = Qp.Temp1;
                         Qp.mTblIncrQ = Qp.Temp1;
                         Qp.mTblMaxQ = Qp.Temp1;
                     }
                     if (Qp.mTblIncrQ <= 0.00001)
                     {
                         tmpCalcTable = 0;
                     }
                     else
                     {
                         // This to handle floating point round-off errors so that the from/to/step is inclusive,
                         // e.g. use 14 significant digits if a rounding issue is encountered.
                         try
                         {
                             tmpCalcTable = MathLibrary.GetRowCount(Qp.mTblMinQ, Qp.mTblIncrQ, Qp.mTblMaxQ, 14);
                         }
                         catch
                         {
                             // Truncating fallback for flows, for example min 5, max 20, increment
                             // 4 gives (int)3.75 + 1 = 4 rows.
                             tmpCalcTable = (int)((Qp.mTblMaxQ - Qp.mTblMinQ) / Qp.mTblIncrQ) + 1;
                         }
                     }
                     break;
             }

             return tmpCalcTable;
         }

         /// <summary>
         /// Finalizes the spot arrays, where index 0 holds the count and entries start at index 1.
         /// With no table type selected, it switches to an elevation table with default spots and a
         /// default range. Both arrays are then sorted ascending and their leading zeros removed.
         /// </summary>
         void InitializeRatingTable(CalcDataType Qp)
         {
             int NSORT = 0;

             switch (Qp.mSolve)
             {
                 case 1:
                 case 2:
                     // If spot values are to be used, limit their count to 10
                     if (Qp.OTL.mSpotElev[0] > 10)
                     {
                         Qp.OTL.mSpotElev[0] = 10;
                     }
                     if (Qp.mSpotFlow[0] > 10)
                     {
                         Qp.mSpotFlow[0] = 10;
                     }
                     break;
                 default:
                     // No spot values are specified, then load some of the default values

                     // Set some variables to show the program whether or not it should use spot values
                     Qp.mSpot = 0;

                     // Load starting elevation/flow values-Elev, Invert, Top of Channel
                     Qp.mSolve = 1;
                     // Two default spots follow: the invert and the top of channel.
                     Qp.OTL.mSpotElev[0] = 2;
                     Qp.OTL.mSpotElev[1] = Qp.mIE;
                     Qp.OTL.mSpotElev[2] = Qp.mTopChn;
                     switch (Qp.mChanType)
                     {
                         // Circular
                         case 1:
                             Qp.OTL.mSpotElev[0] = 3;
                             // Circular sections get a third spot at invert plus 0.9382 diameters,
                             // the same depth SolveDepth uses as its upper bound for circular
                             // pipes.
                             Qp.OTL.mSpotElev[3] = Qp.mIE + 0.9382 * Qp.MDiam;
                             break;
                         // Natural
                         case 5:
                             // For natural sections the lowest ground point replaces the invert,
                             // both for the depth datum and for the first spot.
                             Qp.mIE = Qp.mMinY;
                             Qp.OTL.mSpotElev[1] = Qp.mMinY;
                             break;
                     }
                     NSORT = 50;
                     // With 50 steps, invert 100 and top 105 give min 100, max 105 and increment
                     // 0.1.
                     GetDefaultElevations(Qp.mIE, Qp.mTopChn, ref Qp.OTL.mTblMin, ref Qp.OTL.mTblIncr, ref Qp.OTL.mTblMax, NSORT);
                     break;
             }

             // Sort the intial elevation array as well as cut off the longer length from the array
             SortArray1(0, (int)Qp.OTL.mSpotElev[0], Qp.OTL.mSpotElev);
             {
                 // After the ascending sort, zeros sit ahead of positive values, so StripZeros
                 // shifts them out and returns the new count stored back in index 0.
                 int tempVar = (int)Qp.OTL.mSpotElev[0];
                 StripZeros(ref tempVar, Qp.OTL.mSpotElev);
                 Qp.OTL.mSpotElev[0] = tempVar;
             }

             // Sort the intial flow array as well as cut off the longer length from the array
             SortArray1(0, (int)Qp.mSpotFlow[0], Qp.mSpotFlow);
             {
                 // Same sort-then-strip step for the flow spots.
                 int tempVar2 = (int)Qp.mSpotFlow[0];
                 StripZeros(ref tempVar2, Qp.mSpotFlow);
                 Qp.mSpotFlow[0] = tempVar2;
             }
         }

         /// <summary>
         /// Sets the table to span invert to top in nRatingPts steps. A zero range or zero points
         /// gives a single-value table with increment 1.
         /// </summary>
         void GetDefaultElevations(double mInvert, double mTop, ref double mTblMin, ref double mTblInsCr, ref double mTblMax, int nRatingPts)
         {
             double range = mTop - mInvert;
             if (range == 0 || nRatingPts == 0)
             {
                 mTblMin = mInvert;
                 mTblMax = mInvert;
                 mTblInsCr = 1;
                 return;
             }

             // The step is rounded to 2 decimals through decimal. For example, range 3 over 50
             // points gives 0.06. A range below 0.25 rounds to 0, which GetNumberCalculations
             // treats as an empty table.
             decimal increment = (decimal)(range / nRatingPts);
             increment = Math.Round(increment, 2);
             mTblInsCr = (double)increment;
             mTblMin = mInvert;
             mTblMax = mTop;
         }

         /// <summary>
         /// Shell sort over entries 1..nElements with a gap that halves each pass. SortType -1
         /// sorts descending and any other value ascending.
         /// </summary>
         void SortArray1(int SortType, int nElements, double[] ArrayVal)
         {
             // Sort the array and ignore the first location because it is ok to have Manning's 0 0
             int RetVal = 0;
             int IGAP = nElements / 2;
             while (IGAP > 0)
             {
                 int nGap = IGAP;
                 for (int I = nGap + 1; I <= nElements; I++)
                 {
                     int J = I - nGap;
                     while (J > 0)
                     {
                         switch (SortType)
                         {
                             case -1:
                                 if (ArrayVal[J] < ArrayVal[J + nGap])
                                 {
                                     RetVal = -1;
                                 }
                                 else
                                 {
                                     RetVal = 0;
                                 }
                                 break;
                             default:
                                 if (ArrayVal[J] > ArrayVal[J + nGap])
                                 {
                                     RetVal = -1;
                                 }
                                 else
                                 {
                                     RetVal = 0;
                                 }
                                 break;
                         }

                         // Out-of-order pairs are swapped and the comparison steps back by the
                         // gap, as in insertion sort within each gap chain.
                         if (RetVal == -1)
                         {
                             SWAP(ref ArrayVal[J], ref ArrayVal[J + nGap]);
                             J = J - nGap;
                         }
                         else
                         {
                             J = 0;
                         }
                     }
                 }
                 IGAP = IGAP / 2;
             }
         }

         /// <summary>
         /// Drops leading near-zero entries (|v| ≤ 0.000001) from the 1-based array, shifts the
         /// rest down and zero-fills the tail. Example: count 3 with values 0, 0, 101.5 finds the
         /// first non-zero at I = 3, so TallyUp is 2 and Adjust is 1; the array becomes 101.5, 0, 0
         /// and nVals becomes 1. An all-zero array leaves TallyUp equal to nVals, so the count
         /// becomes 0.
         /// </summary>
         void StripZeros(ref int nVals, double[] ArrayVal)
         {
             int TallyUp = nVals;
             for (int I = 1; I <= nVals; I++)
             {
                 if (Math.Abs(ArrayVal[I]) > 0.000001)
                 {
                     TallyUp = I - 1;
                     break;
                 }
             }

             int Adjust;
             if (TallyUp <= nVals)
             {
                 // Adjust is the number of values kept once the TallyUp leading zeros are dropped.
                 Adjust = nVals - TallyUp;
                 for (int I = 1; I <= Adjust; I++)
                 {
                     ArrayVal[I] = ArrayVal[I + TallyUp];
                 }

                 for (int I = Adjust + 1; I <= nVals; I++)
                 {
                     ArrayVal[I] = 0;
                 }
             }
             else
             {
                 Adjust = 0;
             }
             nVals = Adjust;
         }

         /// <summary>
         /// Copies the range's spot list from index 1 onward into the matching Qp array. Both
         /// branches read SpotElevations, and the count is always set to 10; any zero slots are
         /// removed later by StripZeros in InitializeRatingTable.
         /// </summary>
         void LoadSpots(CalcDataType Qp, IChannelRatingTableRange ratingTableRange)
         {
             // Load the spot stuff
             if (ratingTableRange.RatingtableType == RatingTableTypeEnum.VaryElevation)
             {
                 for (int k = 1; k < ratingTableRange.SpotElevations.Length; k++)
                 {
                     Qp.OTL.mSpotElev[k] = ratingTableRange.SpotElevations[k];
                 }
                 Qp.OTL.mSpotElev[0] = 10;
             }
             else if (ratingTableRange.RatingtableType == RatingTableTypeEnum.VaryFlow)
             {
                 for (int k = 1; k < ratingTableRange.SpotElevations.Length; k++)
                 {
                     Qp.mSpotFlow[k] = ratingTableRange.SpotElevations[k];
                 }
                 Qp.mSpotFlow[0] = 10;
             }
         }

         /// <summary>
         /// Previously read data only has its results zeroed, leaving NextEdge and NextSpot at the
         /// caller's values, and returns false. Otherwise it derives geometry, zeroes results,
         /// starts the 1-based edge and spot cursors at 1 and lets the hook decide
         /// auto-calculation.
         /// </summary>
         bool InitializeCalculations(CalcDataType Qp, ref int NextEdge, ref int NextSpot, ref double TempD)
         {
             if (Qp.mWasRead)
             {
                 SetQpZero(Qp, ref TempD);
             }
             else
             {
                 XsectionInputCalcs(Qp);
                 SetQpZero(Qp, ref TempD);

                 NextSpot = 1;
                 NextEdge = 1;
                 Qp.mnBreaks = 0;
                 Qp.mFilter = 0;

                 return InitializeCalculationsImpl(Qp);
             }
             return false;
         }

         /// <summary>
         /// Prints the plot header unless printing is off. The base always returns false. A true
         /// result would make Solve skip the whole row loop.
         /// </summary>
         protected virtual bool InitializeCalculationsImpl(CalcDataType Qp)
         {
             bool isAutoCal = false;

             if (!Qp.mNoPrint)
             {
                 Engine.Current.CalcTableData.PrintPlotHead(Qp);
             }

             return isAutoCal;
         }

         /// <summary>
         /// For elevation tables, each unused edge below the current row elevation by more than
         /// 0.01 is computed as its own row before the row itself. The row's depth and elevation
         /// are then restored, and NextEdge moves past the edge so it is not repeated.
         /// </summary>
         void CheckHorizontalEdges(CalcDataType Qp, int nEdges, ref int NextEdge, double[] Edge, double TestIt, double TempD, double TempE, ref int nTotalCalcs, int J, int nCalcs, ref double TestItE)
         {
             // Starts TestItE 99999 below the row value, so CheckSpotValue's nearness-to-edge test
             // never matches when no edge was inserted.
             TestItE = TestIt - 99999;
             int e = 0;
             switch (Qp.mSolve)
             {
                 case 1:
                     if (nEdges > 0 && NextEdge <= nEdges && Qp.mSpot != 1)
                     {
                         e = NextEdge;
                         for (int k = e; k <= nEdges; k++)
                         {
                             // Edges within 0.01 of the row are not inserted and do not advance
                             // NextEdge.
                             if (Edge[k] < TestIt && Math.Abs(Edge[k] - TestIt) > 0.01)
                             {
                                 TestItE = Edge[k];
                                 Qp.mElev = Edge[k];
                                 Qp.mD = Qp.mElev - Qp.mIE;
                                 if (Qp.mD < 0)
                                 {
                                     SetQpZero(Qp, ref TempD);
                                 }
                                 Compute(Qp, ref nTotalCalcs, J, nCalcs);
                                 Qp.mD = TempD;
                                 Qp.mElev = TempE;
                                 NextEdge = k + 1;
                             }
                         }
                     }
                     break;
                 case 2:
                     // For flow tables an edge below the row flow is only recorded in TestItE and
                     // passed by NextEdge; no extra row is computed, and Qp.mQchn ends at TestIt.
                     if (nEdges > 0 && NextEdge <= nEdges && Qp.mSpot != 1)
                     {
                         e = NextEdge;
                         for (int k = e; k <= nEdges; k++)
                         {
                             if (Edge[k] < TestIt)
                             {
                                 TestItE = Edge[k];
                                 Qp.mQchn = Edge[k];
                                 Qp.mQchn = TestIt;
                                 NextEdge = k + 1;
                             }
                         }
                     }
                     break;
             }
         }

         /// <summary>
         /// Inserts spot rows below the current row value, after any edge row and before the row
         /// itself. Spots are taken in sorted order from NextSpot, and NextSpot advances past each
         /// one used or skipped, so none is computed twice.
         /// </summary>
         void CheckSpotValue(CalcDataType Qp, double TempD, double TempE, ref int NextSpot, int J, int nCalcs, double TestIt, double TestItE, ref int nTotalCalcs)
         {
             int Total = 0;
             int K = 0;
             switch (Qp.mSolve)
             {
                 case 1:
                     if (NextSpot <= (int)Qp.OTL.mSpotElev[0] && Qp.mSpot != 1)
                     {
                         Total = (int)Qp.OTL.mSpotElev[0];
                         K = NextSpot;
                         for (int n = K; n <= Total; n++)
                         {
                             // If the spot elevation is below the test elevation and not too close to the edge value
                             if (Qp.OTL.mSpotElev[n] < (TestIt - 0.001) && Math.Abs(Qp.OTL.mSpotElev[n] - TestItE) > 0.001)
                             {
                                 // Execute calculation
                                 Qp.mElev = Qp.OTL.mSpotElev[n];
                                 Qp.mD = Qp.mElev - Qp.mIE;
                                 if (Qp.mD < 0)
                                 {
                                     double zeroD = 0;
                                     // A throwaway zero keeps the TempD parameter at the row's
                                     // depth for the restore that follows.
                                     SetQpZero(Qp, ref zeroD);
                                 }
                                 Compute(Qp, ref nTotalCalcs, J, nCalcs);
                                 Qp.mD = TempD;
                                 Qp.mElev = TempE;
                                 NextSpot = n + 1;
                             }
                             else if (Math.Abs(Qp.OTL.mSpotElev[n] - TestIt) <= 0.003 || Math.Abs(Qp.OTL.mSpotElev[n] - TestItE) <= 0.003)
                             {
                                 NextSpot = n + 1;
                             }
                         }
                     }
                     break;
                 case 2:
                     if (NextSpot <= (int)Qp.mSpotFlow[0] && Qp.mSpot != 1)
                     {
                         K = NextSpot;
                         for (int n = K; n <= (int)Qp.mSpotFlow[0]; n++)
                         {
                             // A flow spot below the row flow and more than 0.003 away from the
                             // recorded edge becomes an extra row. Qp.mQchn is set back to the row
                             // flow afterward.
                             if (Qp.mSpotFlow[n] < TestIt && Math.Abs(Qp.mSpotFlow[n] - TestItE) > 0.003)
                             {
                                 Qp.mQchn = Qp.mSpotFlow[n];

                                 Compute(Qp, ref nTotalCalcs, J, nCalcs);
                                 Qp.mQchn = TestIt;
                                 NextSpot = n + 1;
                             }
                         }
                     }
                     break;
             }
         }

         #endregion

         #region Protected methods

         public IHHOutputElement Output { get; private set; }

         protected IChannel Channel { get; private set; }

         protected FreeSurfaceSection Section
         {
             get
             {
                 // The subclass section is built once and reused by every later access.
                 if (m_section == null)
                 {
                     m_section = NewSection();
                 }
                 return m_section;
             }
         }

         protected ChannelOutput ChannelOutput
         {
             get
             {
                 return Output as ChannelOutput;
             }
         }

         protected qType xSection { get; private set; }

         /// <summary>
         /// Copies the channel's inputs into Qp. The table type sets mSolve only when printing is
         /// on; otherwise mSolve keeps the value already in Qp.
         /// </summary>
         protected void LoadChannelData(CalcDataType Qp)
         {
             // Each form gets its own clone of the current header, so later edits to one do not
             // reach the other or the engine's header.
             Qp.OTL.FormChan = Engine.Current.CurrentHeader.Clone();
             Qp.FormXsection = Engine.Current.CurrentHeader.Clone();

             if (!Qp.mNoPrint)
             {
                 if (Channel.RatingTableRange.RatingtableType == RatingTableTypeEnum.VaryFlow)
                 {
                     Qp.mSolve = 2;
                 }
                 else if (Channel.RatingTableRange.RatingtableType == RatingTableTypeEnum.VaryElevation)
                 {
                     Qp.mSolve = 1;
                 }
                 else
                 {
                     Qp.mSolve = 0;
                 }
             }

             Qp.mN = Channel.ManningsN;
             Qp.mS = Channel.Slope;
             Qp.mIE = Channel.Invert;

             // Load values for the rating table
             Qp.OTL.mTblMin = Channel.RatingTableRange.Minimum;
             Qp.OTL.mTblIncr = Channel.RatingTableRange.Increment;
             Qp.OTL.mTblMax = Channel.RatingTableRange.Maximum;
             Qp.mTblMinQ = Channel.RatingTableRange.Minimum;
             Qp.mTblMaxQ = Channel.RatingTableRange.Maximum;
             Qp.mTblIncrQ = Channel.RatingTableRange.Increment;
             // This tolerance becomes SolveDepth's flow tolerance when it exceeds 0.00003.
             Qp.OTL.EpsQchan = Channel.RatingTableRange.Tolerance;

             LoadSpots(Qp, Channel.RatingTableRange);

             LoadChannelDataImpl(Qp);
         }

         protected void WriteXSectionData(CalcDataType Qp, GroundType[] GRND, SubSectionType[] SubSec, OthernType[,] Othern)
         {
             // xSection is passed to both the constants store and the cross-section output.
             Engine.Current.CalcTableData.StoreXsectionConstants(Qp, xSection);
             ChannelOutput.StoreCrossSectionData(Channel.GetChannelCrossSection(), Qp, xSection, GRND, SubSec, Othern);
         }

         protected void SWAP(ref double x, ref double y)
         {
             double tmpSwap = x;
             x = y;
             y = tmpSwap;
         }

         /// <summary>
         /// Derives geometry that depends on channel type. Circular sections get their top from the
         /// diameter. Type 2 gets mP from its height and top width.
         /// </summary>
         protected void XsectionInputCalcs(CalcDataType Qp)
         {
             switch (Qp.mChanType)
             {
                 // Circular
                 case 1:
                     Qp.mTopChn = Qp.mIE + Qp.MDiam;
                     break;
                 case 2:
                     double h1 = Qp.mTopChn - Qp.mIE;
                     if (Qp.mPtopWidth > 0 && h1 > 0)
                     {
                         // mP makes y = mP·x² reach height h1 at half the top width. Example: h1 2
                         // and top width 4 give 2 / 2² = 0.5.
                         Qp.mP = h1 / Math.Pow((Qp.mPtopWidth / 2), 2);
                     }
                     else
                     {
                         Qp.mP = 0;
                     }
                     break;
             }
         }

         /// <summary>
         /// The base reports no edges, so nEdges stays 0 and CheckHorizontalEdges does nothing.
         /// Edge is passed by ref so an override can replace the two-slot array.
         /// </summary>
         protected virtual void CheckForHorizontalEdges(ref int nEdges, ref double[] Edge, int mChanType, int mSolve, double InvertElev, int nGrndPts, double TblMinQ, double TblMin)
         {
         }

         /// <summary>
         /// Manning's flow from the area and wetted perimeter already in Qp. Example: n 0.013, A
         /// 10, WP 10 and S 0.01 give R 1, K ≈ 1143, Q ≈ 114.3 and V ≈ 11.43. mA, mWP and mHd are
         /// divisors here, so a zero yields NaN or infinity in the double results rather than an
         /// exception.
         /// </summary>
         protected virtual void SolveFlow(CalcDataType Qp)
         {
             double tmpK = 0;

             // Calculate hydraulic radius.
             Qp.mR = Qp.mA / Qp.mWP;

             // Execute standard Manning's equation, solving for a flow.
             // conveyance
             tmpK = CalcConveyance(Qp.mN, Qp.mA, Qp.mR);
             // Q
             Qp.mQchn = CalcFlowFromK(tmpK, Qp.mS);
             // velocity
             Qp.mV = Qp.mQchn / Qp.mA;
             // Froude number
             Qp.mF = Qp.mV / Math.Sqrt(32.174 * Qp.mHd);
         }

         /// <summary>
         /// Bisects depth until the computed flow is within tolerance of Qp.mQchn, which relies on
         /// flow rising with depth. GreatD holds the lower bound and LessD the upper. A positive
         /// miss means too little flow, so the low bound rises to the last trial depth. The best
         /// depth is then re-evaluated, the elevation is set, convergence is reported and the
         /// target flow is put back.
         /// </summary>
         protected void SolveDepth(CalcDataType Qp)
         {
             // This section of code uses bracketing/bisection to iterate for depth.

             double TempD, LessD, GreatD, Q_EPS, Q_EPS_MIN, BestDGuess, TargetQ;

             // Set the target discharge to the local variable
             TargetQ = Qp.mQchn;

             int nTrials;
             // A configured limit under 10 is replaced by 40 trials. Forty halvings of a 20000
             // bracket narrow it to about 0.00000002.
             int MaxCalcs = Qp.OTL.TWepsiter;
             if (MaxCalcs < 10)
             {
                 MaxCalcs = 40;
             }

             // Set the intial q-tolerance
             Q_EPS = 0.001;
             // Tolerance starts at 0.001. A channel tolerance above 0.00003 replaces it, and
             // qEpsMin above 0.00003 wins over both.
             if (Qp.OTL.EpsQchan > 0.00003)
             {
                 Q_EPS = Qp.OTL.EpsQchan;
             }
             if (Qp.OTL.qEpsMin > 0.00003)
             {
                 Q_EPS = Qp.OTL.qEpsMin;
             }

             // The default upper bound is 20000. Natural sections use top minus lowest ground
             // point and circular pipes 0.9382 diameters.
             LessD = 20000;
             GreatD = 0.0;

             // Natural section
             if (Qp.mChanType == 5)
             {
                 LessD = Qp.mTopChn - Qp.mMinY;
                 GreatD = 0.0;
             }
             TempD = GreatD;
             Q_EPS_MIN = 99999999;
             // Starting the best-miss tracker above the initial miss guarantees the first trial is
             // recorded as best.
             double q_eps_temp = Q_EPS_MIN + 1;
             BestDGuess = TempD;

             // Set the maximum depth for a circular pipe
             if (Qp.mChanType == 1)
             {
                 LessD = 0.9382 * Qp.MDiam;
             }

             // Start interation search for depth
             nTrials = 0;
             while (Math.Abs(Q_EPS_MIN) > Q_EPS && nTrials < MaxCalcs)
             {
                 nTrials++;

                 // On the first pass the sentinel miss is positive, so the low bound stays 0 and
                 // the first trial is half the upper bound. A circular pipe of diameter 2 is first
                 // tried at depth 0.9382.
                 if (Q_EPS_MIN > 0)
                 {
                     GreatD = TempD;
                 }
                 else
                 {
                     LessD = TempD;
                 }

                 // Calculate the new iteration
                 Qp.mD = (GreatD + LessD) / 2.0;
                 TempD = Qp.mD;

                 // Execute calculation using new depth value
                 ComputeImpl(Qp);

                 // Determine the new tolerance
                 Q_EPS_MIN = TargetQ - Qp.mQchn;

                 // Keep track of the best fit q_eps and dguess
                 if (Math.Abs(Q_EPS_MIN) < q_eps_temp)
                 {
                     q_eps_temp = Math.Abs(Q_EPS_MIN);
                     BestDGuess = Qp.mD;
                 }

                 // Restore depth value
                 Qp.mD = TempD;
             }

             // The final CalcChnQ at the best depth leaves Qp's computed fields matching that
             // depth rather than the last trial.
             Qp.mD = BestDGuess;

             // Do a final recalculation just in case
             CalcChnQ(Qp, ref Q_EPS_MIN, TargetQ, ref BestDGuess, ref q_eps_temp);

             // Solve elevation
             if (Qp.mChanType != 5)
             {
                 // Natural sections skip this step, so their elevation stays as left in Qp.
                 Qp.mElev = Qp.mD + Qp.mIE;
             }

             CheckConvergence(Qp, TargetQ, nTrials, MaxCalcs);

             // Reset Q
             Qp.mQchn = TargetQ;
         }

         protected void SetQpZero(CalcDataType Qp, ref double TempD)
         {
             // The caller's depth is zeroed too, so a dry row restores to zero depth.
             TempD = 0;
             Qp.mD = 0;
             Qp.mQchn = 0;
             Qp.mA = 0;
             Qp.mWP = 0;
             Qp.mR = 0;
             Qp.mV = 0;
             Qp.OTL.mVchnl = 0;
             Qp.mF = 0;
             Qp.mHd = 0;
             Qp.mTopWidth = 0;
             Qp.mQtotal = 0;
             Qp.mATotal = 0;
             Qp.mWPTotal = 0;
             Qp.mTopWidthTotal = 0;
         }
         #endregion

         /// <summary>
         /// Load must run before Solve. Qp.Initialize comes first so later steps start from reset
         /// data.
         /// </summary>
         public void Load(CalcDataType Qp)
         {
             Qp.Initialize();

             LoadChannelData(Qp);

             InitializeRatingTable(Qp);
         }

         /// <summary>
         /// Computes the rating table row by row. Each row is preceded by any edges and spots lying
         /// below it, so the output stays ordered. A final pass with a very large test value
         /// computes every edge and spot still remaining.
         /// </summary>
         public virtual void Solve(CalcDataType Qp)
         {
             int nTotalCalcs = 0;
             int J = 0;
             int nEdges = 0;
             int NextEdge = 0;
             int NextSpot = 0;

             // horizontal edges of the cross section
             double[] Edge = new double[1 + 1];

             double TblMin = 0;
             double TempD = 0;
             double TempE = 0;
             double TestIt = 0;
             double TestItE = 0;

             // Runs before the mCalcTable check, so geometry and zeroed results are set even when
             // no table is wanted.
             bool isAutoCal = InitializeCalculations(Qp, ref NextEdge, ref NextSpot, ref TempD);

             if (Qp.mCalcTable == 0)
             {
                 return;
             }

             if (!isAutoCal)
             {
                 // Get amount of rows the rating table will contain.
                 int nCalcs = GetNumberCalculations(Qp);

                 if (nCalcs >= 1)
                 {
                     nTotalCalcs = 0;

                     // Edges are looked for only when the table has several rows and is not in
                     // spot mode.
                     if (nCalcs > 1 && Qp.mSpot != 1)
                     {
                         // Check on horizontal edges in the cross section
                         CheckForHorizontalEdges(ref nEdges, ref Edge, Qp.mChanType, Qp.mSolve, Qp.mIE, Qp.mnXY, Qp.mTblMinQ, Qp.OTL.mTblMin);
                     }

                     // Circular sections round the table values
                     bool calcTable = (Qp.mChanType == 1);

                     for (J = 1; J <= nCalcs; J++)
                     {
                         switch (Qp.mSolve)
                         {
                             // Rating table is returning a set of flows given a depth range.
                             case 1:
                                 if (calcTable)
                                 {
                                     // Circular sections round each elevation to 4 decimals away
                                     // from zero. Example: min 100 and increment 2 give rows 100,
                                     // 102 and 104.
                                     TempE = Math.Round(Qp.OTL.mTblMin + (J - 1) * Qp.OTL.mTblIncr, 4, MidpointRounding.AwayFromZero);
                                 }
                                 else
                                 {
                                     TempE = Qp.OTL.mTblMin + (J - 1) * Qp.OTL.mTblIncr;
                                 }

                                 // The last row never goes past the maximum, for example when
                                 // round-off in the row count adds one step too many.
                                 if (J == nCalcs && TempE > Qp.OTL.mTblMax)
                                 {
                                     TempE = Qp.OTL.mTblMax;
                                 }

                                 // Set up the calculations to accept the water surface elevation, given elevation
                                 if (calcTable)
                                 {
                                     TempD = Math.Round(TempE - Qp.mIE, 4, MidpointRounding.AwayFromZero);
                                 }
                                 else
                                 {
                                     TempD = TempE - Qp.mIE;
                                 }

                                 // An elevation below the invert becomes a dry row with every
                                 // result zeroed.
                                 if (TempD < 0)
                                 {
                                     SetQpZero(Qp, ref TempD);
                                 }

                                 Qp.mD = TempD;
                                 Qp.mElev = TempE;
                                 TestIt = TempE;
                                 break;
                             // Rating table is returning a set of depths given a flow range.
                             case 2:
                                 // Each flow row is rounded to 4 decimals, for example min 10 and
                                 // increment 2.5 give 10, 12.5 and 15.
                                 TblMin = Math.Round(Qp.mTblMinQ + (J - 1) * Qp.mTblIncrQ, 4);

                                 // Set up the calculations to accept a flow, given an elevation
                                 Qp.mQchn = TblMin;
                                 TestIt = Qp.mQchn;
                                 break;
                         }

                         // If the spot stuff isn't being used
                         if (Qp.mSpot != 1)
                         {
                             // Edges run before spots because CheckSpotValue uses TestItE to avoid
                             // repeating an edge row.
                             CheckHorizontalEdges(Qp, nEdges, ref NextEdge, Edge, TestIt, TempD, TempE, ref nTotalCalcs, J, nCalcs, ref TestItE);

                             CheckSpotValue(Qp, TempD, TempE, ref NextSpot, J, nCalcs, TestIt, TestItE, ref nTotalCalcs);
                         }

                         Compute(Qp, ref nTotalCalcs, J, nCalcs);
                     }
                 }

                 // Last Calculation
                 if (Qp.mSpot != 1)
                 {
                     // A test value of 9999999 puts every remaining edge and spot below it, so
                     // they are all computed. J has already advanced to nCalcs + 1 and is passed
                     // as it is.
                     TestIt = 9999999;

                     CheckHorizontalEdges(Qp, nEdges, ref NextEdge, Edge, TestIt, TempD, TempE, ref nTotalCalcs, J, nCalcs, ref TestItE);

                     TestIt = 9999999;

                     CheckSpotValue(Qp, TempD, TempE, ref NextSpot, J, nCalcs, TestIt, TestItE, ref nTotalCalcs);
                 }
             }

             if (Qp.mNoPrint)
             {
                 // With printing off, TW takes the elevation left in Qp.mElev by the last
                 // computation.
                 Qp.OTL.TW = Qp.mElev;
             }
         }

         #region private method.
         private double CalcConveyance(double N, double FlowArea, double R)
         {
             // This is Manning's equation in US customary units where
             // K = 1.486/n * R^(2/3) * A
             return 1.485919 * FlowArea * Math.Pow(R, (2.0 / 3.0)) / N;
         }

         private double CalcFlowFromK(double K, double Slope)
         {
             // Q = K·√S, for example K 1143 and S 0.01 give about 114.3. A negative slope makes
             // Math.Pow return NaN.
             return K * Math.Pow(Slope, 0.50);
         }
         #endregion
     }
 }
