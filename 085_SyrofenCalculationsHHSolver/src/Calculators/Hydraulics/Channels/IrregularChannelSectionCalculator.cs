/*
 * Computes flow, area, wetted perimeter, top width and related hydraulic values for a channel
 * whose cross section is a list of station/elevation points split into left overbank, main channel
 * and right overbank subsections. LoadChannelDataImpl must run first: it fills the 1-based GRND
 * ground points, the SubSec subsection table and the Othern elevation-roughness matrix, and
 * NewSection reads SubSec when it builds the IrregularSection and its point collections. For one
 * water surface elevation, ChangetQComposite finds where the surface meets the ground, cuts the
 * section into segments and gives each subsection an interpolated Manning's n and its own
 * geometry. It then sums the flow per subsection, or computes one flow from a perimeter-weighted
 * composite n. Depth solving, convergence checks and the scan for flow that falls as elevation
 * rises all reuse that routine by switching the solve mode or depth on the shared CalcDataType and
 * restoring it afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Channels;
using Syrofen.Domain;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Channels
{
    /// <summary>
    /// Provides the channel segments that are passed onto the hydraulic parameter calculators.
    /// </summary>
    public class IrregularChannelSectionCalculator : ChannelSectionCalculatorBase
    {
        /// <summary>
        /// The stations of the cross section
        /// </summary>
        private Syrofen.Support.Support.DoubleCollection Stations { get; set; }
        /// <summary>
        /// Absolute point elevations (relative elevation plus channel invert), parallel to
        /// Stations; set in NewSection and handed to the section cutter on every composite
        /// calculation.
        /// </summary>
        private Syrofen.Support.Support.DoubleCollection Elevations { get; set; }
        /// <summary>
        /// Holds, despite the name, the starting point index of each subsection in left, main,
        /// right order, copied from SubSec.StartIndex in NewSection.
        /// </summary>
        private Syrofen.Support.Support.DoubleCollection StartingStations { get; set; }
        /// <summary>
        /// Ending point index of each subsection in left, main, right order, copied from
        /// SubSec.EndIndex.
        /// </summary>
        private Syrofen.Support.Support.DoubleCollection EndingStations { get; set; }
        /// <summary>
        /// The three Manning's n values in left overbank, main channel, right overbank order.
        /// </summary>
        private Syrofen.Support.Support.DoubleCollection Roughnesses { get; set; }

        /// <summary>
        /// An as-cast of the base channel, so it is null when the channel is not an
        /// IChannelIrregular; every caller dereferences it directly.
        /// </summary>
        private IChannelIrregular IrregularChannel
        {
            get { return Channel as IChannelIrregular; }
        }

        /// <summary>
        /// Used 1-based: element 0 holds the point count in x, and elements 1..mnXY hold the
        /// station and absolute elevation of each ground point, both rounded to four places.
        /// </summary>
        private GroundType[] GRND { get; set; }  // Control XYs
        /// <summary>
        /// Only indices LEFT, MIDDLE and RIGHT (1..3) are filled; index 0 is left at its default.
        /// </summary>
        private SubSectionType[] SubSec { get; set; }  //  Description of sub-sections of channel
        /// <summary>
        /// One row per subsection, indexed by LEFT..RIGHT. Column 0 is rewritten on each composite
        /// run with the subsection's base n at a very low elevation; columns 1..mnOthers hold the
        /// elevation-roughness entries, sorted by elevation in SortOthern.
        /// </summary>
        private OthernType[,] Othern { get; set; }

        private const int LEFT = 1;      //  The left overbank subsection
        private const int MIDDLE = 2;    //  The main channel subsection
        private const int RIGHT = 3;     //  The right overbank subsection
        /// <summary>
        /// Also the row count of Othern, so the subsection constants index it directly.
        /// </summary>
        private const int COUNT = 4;     //  Size of the subsection arrays; also the index of the total row

        #region SwitchBack
        //     This subroutine starts at the bottom of the channel and checks going up
        //          the channel for occurances of Q becoming artifically large.  Per
        //          HEC-2 this is integration of N with depth - the assumption being that
        //          N vs. depth table is monotonic.
        double[] SwitchBack { get; set; }
        /// <summary>
        /// Elevation of the step just below each recorded switch back, index-matched to SwitchBack;
        /// index 0 is not used.
        /// </summary>
        double[] SwitchBackPrev { get; set; }
        #endregion

        /// <summary>
        /// As-cast of the base section; ChangetQComposite calls it to cut the section and to set
        /// its flow depth.
        /// </summary>
        private IrregularSection IrregularSection
        {
            get { return Section as IrregularSection; }
        }

        public IrregularChannelSectionCalculator(object uid, IChannel channel)
            : base(uid, channel)
        {
            int depth = 1;
            // Both arrays start with length 2 so index 1 can be written before any breaks are
            // counted.
            SwitchBack = new double[depth + 1];
            SwitchBackPrev = new double[depth + 1];
        }

        /// <summary>
        /// Copies channel properties into Qp and then fills the cross-section arrays. The order
        /// matters: GetCrossSectionData sets GRND, SubSec, Othern, mnXY, mnSubSec and mnOthers,
        /// which CheckSplitFlowElev and SortOthern read.
        /// </summary>
        protected override void LoadChannelDataImpl(CalcDataType Qp)
        {
            Qp.mChanType = Constants.Glo_CHNirregular;
            Qp.mObankChanN = Channel.ManningsN;
            Qp.mObankLtn = IrregularChannel.LeftManningsN;
            Qp.mObankRtn = IrregularChannel.RightManningsN;
            Qp.mObankLtX = IrregularChannel.LeftBankStation;
            Qp.mObankRtX = IrregularChannel.RightBankStation;
            // Stored before the points are read because ReadGRNDpts adds mcElev to each relative
            // elevation to make it absolute.
            Qp.OTL.mcElev = Channel.Invert;
            GetCrossSectionData(Qp);          //  Read in channel cross-section
            // Reads the GRND array just filled by GetCrossSectionData to find the highest interior
            // ridge elevation.
            CheckSplitFlowElev(Qp.mnXY, out Qp.mSplitFlowTop);
            // Puts each subsection's roughness entries in rising elevation, which the n
            // interpolation in ChangetQComposite relies on as it walks the row left to right.
            SortOthern(Qp.mnSubSec, Qp.mnOthers); //  Sort in ascending order
        }

        /// <summary>
        /// Builds the uniform-flow section from the same point list as GRND, but with elevations
        /// made absolute and not rounded. It reads SubSec for the subsection index ranges, so
        /// GetCrossSectionData must have run before it.
        /// </summary>
        protected override Syrofen.Hydraulics.UniformFlowSections.FreeSurfaceSection NewSection()
        {
            double[] stations = new double[0];
            double[] elevations = new double[0];
            double[] roughnesses = new double[0];
            double[] mSubnStartingStations = new double[0];
            double[] mSubnEndingStations = new double[0];
            // The point list holds elevations relative to the invert; the loop below shifts each
            // one by Channel.Invert, e.g. invert 100 and relative 2.5 give 102.5.
            IrregularChannel.IrregularChannelCollection.ToArray(out stations, out elevations);
            for (int i = 0; i < elevations.Length; i++)
            {
                elevations[i] += Channel.Invert;
            }
            // Order left, main, right matches the subsection order used for the start and end
            // index arrays.
            roughnesses = new double[] { IrregularChannel.LeftManningsN, Channel.ManningsN, IrregularChannel.RightManningsN };
            // Start and end values are point indices, not stations. For stations 0, 10, 20, 30, 40
            // with banks at 10 and 30, the starts are {0, 1, 3} and the ends are {1, 3, 4}.
            mSubnStartingStations = new double[] { SubSec[LEFT].StartIndex, SubSec[MIDDLE].StartIndex, SubSec[RIGHT].StartIndex };
            mSubnEndingStations = new double[] { SubSec[LEFT].EndIndex, SubSec[MIDDLE].EndIndex, SubSec[RIGHT].EndIndex };
            // Kept as collections so ChangetQComposite can pass the same data to
            // CutSectionBelowSurfaceElevation at each elevation.
            Stations = new Syrofen.Support.Support.DoubleCollection(stations);
            Elevations = new Syrofen.Support.Support.DoubleCollection(elevations);
            StartingStations = new Syrofen.Support.Support.DoubleCollection(mSubnStartingStations);
            EndingStations = new Syrofen.Support.Support.DoubleCollection(mSubnEndingStations);
            Roughnesses = new Syrofen.Support.Support.DoubleCollection(roughnesses);
            // Lotters.Instance is passed through as given.
            IrregularSection results = new IrregularSection(stations, elevations, roughnesses, mSubnStartingStations, mSubnEndingStations, Syrofen.Hydraulics.UniformFlowSections.Lotters.Instance);
            results.ChannelSlope = Channel.Slope;
            return results;
        }

        /// <summary>
        /// Runs only when solving for flow. It walks each pair of neighbouring ground points and
        /// treats a pair as a horizontal edge when it is exactly flat, or when its horizontal run
        /// is at least 5000 times its rise. For each such edge whose elevation plus 0.01 is not
        /// below TblMin, it adds the elevation and that elevation plus 0.01 to the edge list. For
        /// example, points (0, 5.0) and (100, 5.0) add 5.0 and 5.01.
        /// </summary>
        protected override void CheckForHorizontalEdges(ref int nEdges, ref double[] Edge, int mChanType, int mSolve, double InvertElev,
                                                        int nGrndPts, double TblMinQ, double TblMin)
        {
            if (mSolve == Constants.Glo_SolveQ)
            {
                double ElevPlusSmallAmt;
                double DeltaXY;
                double DeltaY;
                // Starts at 2 because each step compares a point with the one before it in the
                // 1-based GRND array.
                for (int i = 2; i <= nGrndPts; i++)
                {
                    // The second edge sits 0.01 above the ground so the edge list has values both
                    // at and just above the flat stretch.
                    ElevPlusSmallAmt = GRND[i].y + .01;
                    // Only exactly equal elevations take this branch. Every other pair has a
                    // nonzero DeltaY, so the ratio below never divides by zero.
                    if (Math.Abs(GRND[i].y - GRND[i - 1].y) == 0)
                    {
                        if (TblMin <= GRND[i].y + .01)
                        {
                            AddEdgeIfNew(ref nEdges, ref Edge, GRND[i].y);
                            AddEdgeIfNew(ref nEdges, ref Edge, ElevPlusSmallAmt);
                        }
                    }
                    else
                    {
                        DeltaXY = Math.Abs(GRND[i].x - GRND[i - 1].x);
                        DeltaY = Math.Abs(GRND[i].y - GRND[i - 1].y);
                        // For example, a run of 50 with a rise of 0.01 gives a ratio of exactly
                        // 5000 and is counted as horizontal.
                        if (DeltaXY / DeltaY >= 5000 && TblMin <= GRND[i].y + .01)
                        {
                            AddEdgeIfNew(ref nEdges, ref Edge, GRND[i].y);
                            AddEdgeIfNew(ref nEdges, ref Edge, ElevPlusSmallAmt);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prints the plot header unless printing is off. When solving for depth on an irregular
        /// channel it scans for switch backs unless the filter is PRODUCTION; a negative filter
        /// also triggers the scan. It returns true only when solving for depth with at least one
        /// break counted. Otherwise it sets the filter to STANDARD_STEP_METHOD and returns false.
        /// </summary>
        protected override bool InitializeCalculationsImpl(CalcDataType Qp)
        {
            bool verbatimInitializeCalc = false;
            if (!Qp.mNoPrint)
                Engine.Current.CalcTableData.PrintPlotHead(Qp);
            if (Qp.mChanType == Constants.Glo_CHNirregular)
            {
                // With depth solving, the scan runs for a negative filter and for any filter other
                // than PRODUCTION.
                if ((Qp.mFilter < 0 && Qp.mSolve == Constants.Glo_SolveD) || (Qp.mSolve == Constants.Glo_SolveD && Qp.mFilter != (int)ProblemCase.PRODUCTION))
                    CheckForSwitchBacks(Qp, SwitchBackPrev, SwitchBack);
            }
            // mnBreaks is the running count kept on Qp by CheckForSwitchBacks; it is not reset
            // here.
            if (Qp.mnBreaks >= 1 && Qp.mSolve == Constants.Glo_SolveD)
            {
                if (!Qp.mNoPrint)
                    PrintSwitchBacks(Qp, SwitchBackPrev, SwitchBack);
                verbatimInitializeCalc = true;
            }
            else
                Qp.mFilter = (int)ProblemCase.STANDARD_STEP_METHOD;
            return verbatimInitializeCalc;
        }
        /// <summary>
        /// Dispatches on the solve mode. Solve-Q computes the flow at the current mElev, and
        /// solve-D finds the depth for the given flow. The result is then sent to the channel
        /// output and the table printer.
        /// </summary>
        protected override void ComputeImpl(CalcDataType Qp, ref int nTotalCalcs, int J, int nCalcs)
        {
            switch (Qp.mSolve)
            {
                case Constants.Glo_SolveQ: ChangetQComposite(Qp); break;
                case Constants.Glo_SolveD:
                    // Flows of 0.001 or less are treated as zero: the values are cleared by
                    // SetQpZero and the water surface is put at mIE, the lowest ground elevation.
                    if (Qp.mQchn > .001)
                        SolveDepth(Qp);
                    else
                    {
                        double elevation = 0;
                        SetQpZero(Qp, ref elevation);
                        Qp.mElev = Qp.mIE;
                    }
                    break;
            }
            // A non-negative Qflg marks a valid result. With mWn of 1 a single rating-curve row is
            // written for the elevation. Otherwise, when there are several subsections, a total
            // row is written under segment number COUNT, with NaN for depth, n, velocities,
            // hydraulic depth and Froude number, and with the summed flow, area, top width and
            // perimeter.
            if (Qp.OTL.Qflg >= 0 && !Qp.mNoPrint)
            {
                if (Qp.mWn == 1)
                {
                    //We know that mWn could only equal one when this is true.  If this wasn't true we should
                    //just print out the Segment Data one time.
                    ChannelOutput.AddRatingCurveRow(Qp.mSegNo, Qp.mElev, Qp.mD,
                                                    Qp.mN, Qp.mQchn, Qp.OTL.mVchnl, Qp.mV,
                                                    Qp.mA, Qp.mTopWidth, Qp.mWP, Qp.mHd, Qp.mF);
                }
                else
                {
                    if (Qp.mnSubSec > 1)
                        ChannelOutput.AddSegmentResults(COUNT, true, Qp.mElev, double.NaN, double.NaN, Qp.mQchn,
                                                        double.NaN, double.NaN, Qp.mATotal, Qp.mTopWidthTotal,
                                                        Qp.mWPTotal, double.NaN, double.NaN);
                }
                Engine.Current.CalcTableData.PrintPlotVar(0, Qp, ref nTotalCalcs);
            }
            else if (!Qp.mNoPrint)
            {
                // Invalid results are still printed; flag -5 is passed to the printer as -1 and
                // every other negative flag as 0.
                if (Qp.OTL.Qflg != -5)
                    Engine.Current.CalcTableData.PrintPlotVar(0, Qp, ref nTotalCalcs);
                else
                    Engine.Current.CalcTableData.PrintPlotVar(-1, Qp, ref nTotalCalcs);

            }
        }

        /// <summary>
        /// Computes the flow at depth mD above the lowest ground point. mD is saved and restored in
        /// the finally block because CalculateSegmentGeometry and the composite-n branch overwrite
        /// Qp.mD during the calculation. Callers therefore get their depth back even if an
        /// exception is thrown.
        /// </summary>
        protected override void ComputeImpl(CalcDataType Qp)
        {
            double mTempD = Qp.mD;
            try
            {
                Qp.mElev = Qp.mMinY + Qp.mD;
                ChangetQComposite(Qp);
            }
            finally
            {
                Qp.mD = mTempD;
            }
        }

        /// <summary>
        /// If the iteration limit was reached with the surface above the top of the channel, it
        /// flags the result as an error (TWerr and Qflg of -1) and stops. Otherwise it recomputes
        /// the hydraulic values at the current elevation in solve-Q mode, and the finally block
        /// puts the mode back to solve-D.
        /// </summary>
        protected override void CheckConvergence(CalcDataType Qp, double qTemp, int nTrials, int MaxTrials)
        {
            if (nTrials >= MaxTrials && Qp.mElev > Qp.mTopChn)
            {
                Qp.OTL.TWerr = -1;
                Qp.OTL.Qflg = -1;
                Qp.OTL.Mesg = "Flow = " + qTemp + " did not converge on a solution";
                return;
            }
            // ChangetQComposite checks mSolve when it decides whether to write per-subsection
            // output, so the mode is switched for the call.
            Qp.mSolve = Constants.Glo_SolveQ;
            try
            {
                ChangetQComposite(Qp);
            }
            finally
            {
                Qp.mSolve = Constants.Glo_SolveD;
            }
        }

        #region Private Functions

        /// <summary>
        /// Steps the water surface up from the lowest ground point in 0.1 increments and computes
        /// the flow at each step, with the solve mode set to solve-Q. Each valid step whose flow
        /// does not exceed the previous step's flow counts as a break: it increments mnBreaks and
        /// stores this elevation and the previous one at that index. The solve mode and depth are
        /// restored at the end.
        /// </summary>
        private void CheckForSwitchBacks(CalcDataType Qp, double[] SwitchBackPrev, double[] SwitchBack)
        {
            const double YINCR = .1;
            int j = 0;
            int n = 0;
            int mTempSolve = 0;
            double y = 0;

            mTempSolve = Qp.mSolve;
            double mTempD = Qp.mD;
            y = YINCR;
            //* perform calcs from pool to pool max * 10 per unit
            Qp.mSolve = Constants.Glo_SolveQ;
            // Step count is truncated. For example, mMinY 100 and mMaxY 105 give n = 50, covering
            // elevations 100.0 through 104.9.
            n = ((int)((Qp.mMaxY - Qp.mMinY) / YINCR));
            for (int J = 1; J <= n; J++)
            {
                j = J;
                // The first step is at the lowest ground point itself. There ChanWSintersect
                // returns flag -2 with zero flow, so that step is never a break but seeds mPrevQ
                // with 0.
                Qp.mD = (J - 1) * y;
                Qp.mElev = Qp.mMinY + (J - 1) * y;
                ComputeImpl(Qp);
                // The elevation test skips the first step, whose flow has nothing below it to
                // compare with.
                if (Qp.OTL.Qflg >= 0 && Qp.mElev > Qp.mMinY)
                {
                    // Equal flow also counts as a break. For example, 120 at 102.3 followed by 118
                    // at 102.4 records 102.4 with 102.3 as the previous elevation.
                    if (Qp.mPrevQ >= Qp.mQchn)
                    {
                        Qp.mnBreaks = Qp.mnBreaks + 1;
                        System.Array.Resize(ref SwitchBack, Qp.mnBreaks + 1);
                        System.Array.Resize(ref SwitchBackPrev, Qp.mnBreaks + 1);
                        SwitchBack[Qp.mnBreaks] = Qp.mElev;
                        SwitchBackPrev[Qp.mnBreaks] = Qp.mPrevE;
                    }
                }
                // Updated on every step, invalid ones included, so each comparison is with the
                // step directly below.
                Qp.mPrevQ = Qp.mQchn;
                Qp.mPrevE = Qp.mElev;
            }
            Qp.mSolve = mTempSolve;
            Qp.mD = mTempD;

        }

        private void PrintSwitchBacks(CalcDataType Qp, double[] SwitchBackPrev, double[] SwitchBack)
        {
        }

        /// <summary>
        /// Edge is used 1-based with nEdges filled entries. EdgeVal is appended only when no entry
        /// in 1..nEdges equals it exactly, and the array is resized to nEdges + 2. For example,
        /// with {5.0} and nEdges 1, adding 5.0 changes nothing, while adding 5.01 makes nEdges 2
        /// and the array length 4.
        /// </summary>
        private void AddEdgeIfNew(ref int nEdges, ref double[] Edge, double EdgeVal)
        {
            int AddState = 0;
            AddState = -1;
            for (int i = 1; i <= nEdges; i++)
            {
                if (Edge[i] == EdgeVal)
                    AddState = 0;
            }
            if (nEdges == 0)
                AddState = -1;
            if (AddState == -1) //Add Edge
            {
                nEdges = nEdges + 1;
                System.Array.Resize(ref Edge, nEdges + 1 + 1);
                Edge[nEdges] = EdgeVal;
            }
        }

        private void GetCrossSectionData(CalcDataType Qp)
        //* * * * *     *     *     *     *     *     *     *     *     *     *     *     *
        //*                                                                              *
        //*    SUBROUTINE TO READ X-Y COORDINATES FOR "GRND" MATRIX AND                  *
        //*    SUBSECTION DATA ARRAY, "SubSec".                                          *
        //*       [channel is divided into 3 subsections]                                *
        //*    READS ADVANCED OPTIONS INTO "Othern" MATRIX                               *
        //*                                                                              *
        //*  THIS SUBROUTINE FILLS THE GRND, SubSec, AND Othern ARRAYS                   *
        //*                                                                              *
        {
            ReadGRNDpts(Qp);
            ReadAdvOpts(Qp);
            // Both reads always run; the filled arrays go to WriteXSectionData only when
            // NotInCalcPointer returns true for this channel's form.
            if (Engine.Current.CalcTableData.NotInCalcPointer(Qp.OTL.FormChan))
                WriteXSectionData(Qp, GRND, SubSec, Othern);
        }

        /// <summary>
        /// Fills GRND from the channel's point list and sets mnXY, the lowest elevation mMinY, the
        /// highest elevation mTopChn and the invert mIE. It also builds the three subsections from
        /// the bank stations and roughness values already copied into Qp.
        /// </summary>
        private void ReadGRNDpts(CalcDataType Qp)
        {
            //***************     read GRND x-y coordinates      ***********************

            double[] stations, elevations;
            IrregularChannel.IrregularChannelCollection.ToArray(out stations, out elevations);
            // One extra slot because GRND is 1-based, with element 0 holding the count.
            GRND = new GroundType[stations.Length + 1];

            GRND[0].x = stations.Length;
            const int OFFSET = 0; //The offset is used so we don't have to worry about adding arbitrary indices to the stations and elevations collections
            Qp.mnXY = stations.Length;


            // Seeded at the extremes so the first point replaces both values.
            Qp.mMinY = double.MaxValue;  //*   Minimum y-coordinate (invert)...
            Qp.mTopChn = double.MinValue; //*   Maximum y-coordinate (top of channel)
            Qp.mnSubSec = 3;
            SubSec = new SubSectionType[Qp.mnSubSec + 1];
            for (int i = 0; i < stations.Length; i++)
            {
                double station = stations[i + OFFSET];
                double elevation = elevations[i + OFFSET];
                //* Below is an attempt to get around percision issues that were forcing the left bank ground
                //* and the left bank to not be coincident.
                GRND[i + 1].x = Math.Round(station, 4, MidpointRounding.AwayFromZero);
                // Absolute elevation is invert plus relative elevation, rounded away from zero to
                // four places. For example, invert 100 and relative 2.34567 give 102.3457.
                GRND[i + 1].y = Math.Round(Qp.OTL.mcElev + elevation, 4, MidpointRounding.AwayFromZero);
                if (GRND[i + 1].y < Qp.mMinY)
                {
                    Qp.mMinY = GRND[i + 1].y;
                }
                if (GRND[i + 1].y > Qp.mTopChn)
                {
                    Qp.mTopChn = GRND[i + 1].y;
                }
            }

            // The left boundary is pulled 0.0001 left of the left bank and the main channel's
            // right boundary pushed 0.0001 right of the right bank, so both bank points fall
            // inside the main channel's FromX..ThruX. For example, banks at 10 and 30 give main
            // channel limits 9.9999 and 30.0001.
            double epsilon = .0001;

            //*   left overbank                                                        *
            SubSec[LEFT].ID = LEFT;
            SubSec[LEFT].Descr = "Left Overbank";
            SubSec[LEFT].FromX = GRND[1].x;
            SubSec[LEFT].ThruX = Qp.mObankLtX - epsilon;
            SubSec[LEFT].N = Qp.mObankLtn;
            SubSec[LEFT].StartIndex = 0;
            // FindStation returns -1 when no station lies within 0.001 of the bank station; that
            // value then also becomes the main channel's StartIndex.
            SubSec[LEFT].EndIndex = FindStation(stations, Qp.mObankLtX);

            //*   main channel                                                         *
            SubSec[MIDDLE].ID = MIDDLE;
            SubSec[MIDDLE].Descr = "Main Channel";
            SubSec[MIDDLE].FromX = SubSec[LEFT].ThruX;
            // The subsections share boundaries: each FromX is the ThruX of the one to its left.
            SubSec[MIDDLE].ThruX = Qp.mObankRtX + epsilon;

            SubSec[MIDDLE].N = Qp.mObankChanN;
            SubSec[MIDDLE].StartIndex = SubSec[LEFT].EndIndex;
            SubSec[MIDDLE].EndIndex = FindStation(stations, Qp.mObankRtX);

            //*   right overbank                                                       *
            SubSec[RIGHT].ID = RIGHT;
            SubSec[RIGHT].Descr = "Right Overbank";
            SubSec[RIGHT].FromX = SubSec[MIDDLE].ThruX;
            // Placed just beyond the last station so the last point falls inside the right
            // overbank.
            SubSec[RIGHT].ThruX = GRND[Qp.mnXY].x + epsilon;
            SubSec[RIGHT].N = Qp.mObankRtn;
            SubSec[RIGHT].StartIndex = SubSec[MIDDLE].EndIndex;
            // StartIndex and EndIndex are 0-based point indices, while FromX and ThruX are
            // stations.
            SubSec[RIGHT].EndIndex = stations.Length - 1;

            // The invert used for the zero-flow elevation and for composite depth is the lowest
            // ground point.
            Qp.mIE = Qp.mMinY;
        }

        /// <summary>
        /// Returns the index of the first station within 0.001 of the given station, or -1 when
        /// none is.
        /// </summary>
        private int FindStation(double[] stations, double station)
        {
            for (int i = 0; i < stations.Length; i++)
            {
                // The 0.001 tolerance lets bank stations match ground stations that were stored
                // with small rounding differences.
                if (MathLibrary.EqualsWithinAbsoluteTolerance(stations[i], station, 0.001))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Groups the channel's elevation-roughness entries by bank type. Each entry keeps an
        /// absolute elevation, its n and its interpolation zone. The groups are copied into Othern
        /// rows LEFT, MIDDLE and RIGHT starting at column 1, and the largest group size is stored
        /// in mnOthers. Shorter rows keep default entries in their trailing columns.
        /// </summary>
        private void ReadAdvOpts(CalcDataType Qp)
        //  {  Subroutine to read in advanced cross section options        }
        {
            IList<OthernType> leftOthernTypes = new List<OthernType>();
            IList<OthernType> rightOthernTypes = new List<OthernType>();
            IList<OthernType> mainOthernTypes = new List<OthernType>();

            // Sized COUNT so the bank index 1..3 can be used directly.
            int[] bankCounts = new int[COUNT];
            int index;
            for (int i = 0; i < IrregularChannel.ElevationRoughnessCurve.Count; i++)
            {
                // Bank type plus one gives the subsection index, so a bank type value of 0 maps to
                // LEFT, 1 to MIDDLE and 2 to RIGHT.
                index = ((int)IrregularChannel.ElevationRoughnessCurve[i].BankType) + 1;
                double elevation = Qp.OTL.mcElev + IrregularChannel.ElevationRoughnessCurve[i].Depth;
                double manningsN = IrregularChannel.ElevationRoughnessCurve[i].ManningsN;
                double zone = IrregularChannel.ElevationRoughnessCurve[i].Interpolate;
                bankCounts[index]++;

                switch (index)
                {
                    case LEFT:
                        {
                            OthernType othernType = new OthernType();
                            othernType.Elevation = elevation;
                            othernType.N = manningsN;
                            othernType.Zone = zone;
                            // bankCounts[index] counts the entries of this bank seen so far, and
                            // the entry is appended when that count exceeds the list size.
                            if (bankCounts[index] > leftOthernTypes.Count)
                            {
                                leftOthernTypes.Add(othernType);
                            }
                        }
                        break;
                    case MIDDLE:
                        {
                            OthernType othernType = new OthernType();
                            othernType.Elevation = elevation;
                            othernType.N = manningsN;
                            othernType.Zone = zone;

                            if (bankCounts[index] > mainOthernTypes.Count)
                            {
                                mainOthernTypes.Add(othernType);
                            }
                        }
                        break;
                    case RIGHT:
                        {
                            OthernType othernType = new OthernType();
                            othernType.Elevation = elevation;
                            othernType.N = manningsN;
                            othernType.Zone = zone;

                            if (bankCounts[index] > rightOthernTypes.Count)
                            {
                                rightOthernTypes.Add(othernType);
                            }
                            break;
                        }
                }
            }

            // Row width is the largest group. For example, 2 left, 3 main and no right entries
            // give nOthers 3, a 4 by 4 Othern, and a right row left at defaults.
            int nOthers = leftOthernTypes.Count;
            if (mainOthernTypes.Count > nOthers)
            {
                nOthers = mainOthernTypes.Count;
            }
            if (rightOthernTypes.Count > nOthers)
            {
                nOthers = rightOthernTypes.Count;
            }
            // Column 0 is left free for the base n entry written by ChangetQComposite.
            Othern = new OthernType[COUNT, nOthers + 1];

            for (int i = 0; i < leftOthernTypes.Count; i++)
            {
                Othern[LEFT, i + 1] = leftOthernTypes[i];
            }

            for (int i = 0; i < mainOthernTypes.Count; i++)
            {
                Othern[MIDDLE, i + 1] = mainOthernTypes[i];
            }

            for (int i = 0; i < rightOthernTypes.Count; i++)
            {
                Othern[RIGHT, i + 1] = rightOthernTypes[i];
            }

            Qp.mnOthers = nOthers;
            // MIDDLE is the main segment; its velocity becomes the channel velocity in
            // ChangetQComposite.
            Qp.mMainSeg = 2;
        }

        /// <summary>
        /// Finds the highest interior ridge: a point that rises above its left neighbour and then,
        /// after any run of equal elevations, drops. It reports 0 when there is no ridge or fewer
        /// than three points. For elevations 10, 5, 8, 4, 10, the rise at point 3 followed by the
        /// drop to 4 gives a SplitFlowTop of 8.
        /// </summary>
        private void CheckSplitFlowElev(int nXY, out double SplitFlowTop)
        {
            //Determine "SplitFlowTop" - the ridge elevation - for SplitFlows()...
            int mTempB;
            SplitFlowTop = 0;
            if (nXY < 3)
                return;
            // Only interior points 2..nXY-1 can start a ridge.
            for (int i = 2; i <= nXY - 1; i++)
            {
                if (GRND[i].y > GRND[i - 1].y)
                {
                    mTempB = i;
                    // The mTempB < nXY test keeps the look-ahead index within the last point.
                    while (mTempB < nXY && GRND[i].y == GRND[mTempB].y)
                    {
                        mTempB = mTempB + 1;
                        // On a match, i jumps to the drop point so the for loop resumes past the
                        // ridge.
                        if (GRND[i].y > GRND[mTempB].y && GRND[i].y > SplitFlowTop)
                        {
                            SplitFlowTop = GRND[i].y;
                            i = mTempB;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each subsection row it shell-sorts columns 1..nOthers by elevation, moving
        /// elevation, n and zone together. It then finds the first column with a positive n. If
        /// that column is past column 1, it shifts that entry and all later ones up to start at
        /// column 1 and clears the leftover columns. Rows with no positive n are left as sorted.
        /// </summary>
        private void SortOthern(int nSubSec, int nOthers)
        {
            int i;
            int j = 0;
            int gap;
            int mUpCtr;
            int mE = 0;

            // Only rows 1..nSubSec are sorted; column 0 is outside the sort range.
            for (int mStart = 1; mStart <= nSubSec; mStart++) //* for three subsections in Othern...
            {
                //   sort into ascending order...
                for (gap = nOthers / 2; gap > 0; gap = gap / 2)
                {
                    // Each pass compares entries gap apart and walks a swapped entry back down
                    // while it is still out of order; the gap halves until it reaches 1.
                    for (i = (gap + 1); i <= nOthers; i++)
                    {
                        //   swap values if out of order...
                        j = i - gap;
                        while (j > 0)
                        {
                            if (Othern[mStart, j].Elevation > Othern[mStart, j + gap].Elevation)
                            {
                                SWAP(ref Othern[mStart, j].Elevation, ref Othern[mStart, (j + gap)].Elevation);
                                SWAP(ref Othern[mStart, j].N, ref Othern[mStart, (j + gap)].N);
                                SWAP(ref Othern[mStart, j].Zone, ref Othern[mStart, (j + gap)].Zone);
                                j = j - gap;
                            }
                            else
                            {
                                j = 0;
                            }
                        }
                    }
                }
                // For example, a sorted row (0, 0), (0, 0), (102, 0.05) has its first positive n
                // in column 3 and becomes (102, 0.05), (0, 0), (0, 0).
                mUpCtr = 0;
                //* Eliminate unused (zero N) entries from array, if any, by shifting data up within same row...
                for (i = 1; i <= nOthers; i++)
                {
                    if (mUpCtr == 0 && Othern[mStart, i].N > 0)
                    {
                        mUpCtr = i;
                        break;
                    }
                }

                // When column 1 already has a positive n nothing is shifted; later empty columns
                // remain and are read as the end of the list by the n interpolation.
                if (mUpCtr > 1)
                {
                    mE = 0;
                    for (i = mUpCtr; i <= nOthers; i++)
                    {
                        mE = mE + 1;
                        Othern[mStart, mE].Elevation = Othern[mStart, i].Elevation;
                        Othern[mStart, mE].N = Othern[mStart, i].N;
                        Othern[mStart, mE].Zone = Othern[mStart, i].Zone;
                    }

                    //* Zero-out unused array elements, if any remain...
                    if (mE < nOthers)
                    {
                        // Clearing to zero n marks the end of the list, which the n interpolation
                        // in ChangetQComposite stops at.
                        for (i = (mE + 1); i <= nOthers; i++)
                        {
                            Othern[mStart, i].Elevation = 0;
                            Othern[mStart, i].N = 0;
                            Othern[mStart, i].Zone = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Computes all hydraulic values for the water surface at Qp.mElev. It finds the wetted
        /// span, cuts the section into segments and assigns them to subsections, then gives each
        /// subsection an interpolated n and its geometry. With mWn of 0 the flow of each subsection
        /// is solved and summed. With mWn of 1 a perimeter-weighted composite n is formed and one
        /// flow is solved from the summed area, perimeter and top width. A negative flag from the
        /// intersection ends the calculation early.
        /// </summary>
        private void ChangetQComposite(CalcDataType Qp)
        {
            //*    subroutine generates "normal" hydraulic parameters from
            //*    input "hypothetical" channel geometry...Also called "simple channel method"
            //
            //******HYDRAULICS FOR SEGMENTED XSs*********
            double qWeightSum = 0;   //*  Sum of Wp * N**1.5 for the 'weighting Q' method...

            Qp.mTopWidthTotal = 0;
            Qp.mATotal = 0;
            Qp.mWPTotal = 0;
            Qp.mQtotal = 0;
            Qp.mSplitFlows = 0;

            // Sized with spare slots; only indices 1..mnSubSec are written, by the composite-n
            // branch.
            SegmentNType[] gmtype = new SegmentNType[Qp.mnSubSec + 3 + 1];                    //*  segmental data...

            //*******
            //*  Find min Y to use as a baseline...
            double mYMin = -999999;

            // Column 0 gets the subsection's own n at elevation -999999, so an elevation below the
            // first roughness entry falls back to the subsection n.
            for (int n = 1; n <= Qp.mnSubSec; n++)
            {
                Othern[n, 0].N = SubSec[n].N;
                Othern[n, 0].Elevation = mYMin;
                Othern[n, 0].Zone = 0;
            }

            // Uses the point collections stored by NewSection to get the segments lying below the
            // water surface.
            ArrayList segments = IrregularSection.CutSectionBelowSurfaceElevation(Stations, Elevations, StartingStations, EndingStations, Roughnesses, Qp.mElev);
            // Sets mXL and mXR, the left and right waterline stations, and a negative Qflg when
            // the surface is at or below the invert or above either end of the section.
            ChanWSintersect(Qp, segments);
            //* Exit QComposite if Elevation is above ground...
            if (Qp.OTL.Qflg < 0)
                return;
            //* Handle calculation where section is cut.
            AssignSegmentToSubsection(Qp, segments);

            // Qp.mN, geometry and flow are overwritten for each subsection in turn, so the totals
            // below must be taken inside the loop.
            for (int Index = 1; Index <= Qp.mnSubSec; Index++)
            {
                Qp.mSegNo = Index;
                Qp.mN = Othern[Index, 0].N;
                Segment segment = SubSec[Index].Segment;
                // Uses Qp.mD as it stands at this point; CalculateSegmentGeometry for the previous
                // subsection may already have replaced it.
                IrregularSection.FlowDepth = Qp.mD;

                // A subsection lying wholly left of mXL or right of mXR carries no water, and its
                // values are zeroed.
                if (SubSec[Index].ThruX < Qp.mXL || SubSec[Index].FromX > Qp.mXR)
                {
                    Qp.mQchn = 0;
                    Qp.mA = 0;
                    Qp.mWP = 0;
                    Qp.mR = 0;
                    Qp.mV = 0;
                    Qp.mF = 0;
                    Qp.mHd = 0;
                    Qp.mTopWidth = 0;
                }
                else
                {
                    //* Determine mannings N for this interval...
                    double epsilon = .0001;
                    double errval = .00001;
                    // With no roughness entries the subsection's base n is used directly.
                    if (Qp.mnOthers == 0)
                    {
                        Qp.mN = Othern[Qp.mSegNo, 0].N;
                    }
                    else
                    {
                        //* Find proper 'Othern' interval and interpolate
                        for (int i = 0; i <= Qp.mnOthers - 1; i++)
                        {
                            // The row walk stops at the first empty entry (n of 0.00001 or less)
                            // and uses the entry below it.
                            if (Othern[Qp.mSegNo, i + 1].N <= errval)
                            {
                                Qp.mN = Othern[Qp.mSegNo, i].N;
                                break;
                            }
                            // Each entry's n applies fully at its elevation yt2 and blends in over
                            // the band of height Zone below it.
                            OthernType high = Othern[Qp.mSegNo, i + 1];
                            double yt2 = high.Elevation;
                            // For example, the base n 0.035 and an entry at 104 with n 0.05 and
                            // zone 1 give a band from 103 to 104; at elevation 103.5 the
                            // interpolated n is 0.035 + 0.5 × 0.015 = 0.0425.
                            double yt1 = yt2 - high.Zone;
                            //  Check to see if Zone exceeds Othern to the left (yt1 less than Othern to the left)
                            //      If yt1 < Othern[left] then yt1 = Othern[left] and yt2 = yt1 + Zone...
                            if (yt1 < Othern[Qp.mSegNo, i].Elevation)
                                yt1 = Othern[Qp.mSegNo, i].Elevation;
                            // The 0.0001 tolerance keeps a surface sitting on a band edge inside
                            // the band.
                            if ((Qp.mElev >= yt1 - epsilon) && (yt2 >= Qp.mElev - epsilon))
                            {
                                // A zero zone means a step change, so the entry's n is taken
                                // directly.
                                if (Othern[Qp.mSegNo, i + 1].Zone <= epsilon)
                                {
                                    Qp.mN = Othern[Qp.mSegNo, i + 1].N;
                                    break;
                                }
                                double m1 = Othern[Qp.mSegNo, i].N;
                                double m2 = Othern[Qp.mSegNo, (i + 1)].N;
                                // Linear interpolation from the lower entry's n at yt1 to this
                                // entry's n at yt2.
                                Qp.mN = m1 + ((Qp.mElev - yt1) / (yt2 - yt1) * (m2 - m1));
                                break;
                            }
                            // A surface below the band keeps the lower entry's n; in the example
                            // above, elevation 102 gives 0.035.
                            if (Qp.mElev < yt2)
                            {
                                Qp.mN = Othern[Qp.mSegNo, i].N;
                                break;
                            }
                            // A surface above the band takes this entry's n for now; the walk goes
                            // on in case a higher entry applies, so above every entry the last
                            // one's n is used.
                            Qp.mN = Othern[Qp.mSegNo, (i + 1)].N;
                        }
                    }

                    //    Get this subsection geometry (Ai, Ti), and compute P...
                    CalculateSegmentGeometry(Index, segment, Qp);
                }
                // The composite-n mode collects each subsection's perimeter times n to the power
                // 1.5 for the weighted n computed after the loop.
                switch (Qp.mWn)
                {
                    case 0:

                        break;
                    case 1:
                        gmtype[Qp.mSegNo].N = Qp.mN;
                        gmtype[Qp.mSegNo].Wp = Qp.mWP;
                        qWeightSum += (gmtype[Qp.mSegNo].Wp * Math.Pow(gmtype[Qp.mSegNo].N, 1.5));
                        break;
                }
                switch (Qp.mWn)
                {
                    case 0:
                        // Flow is solved only with positive depth, area and perimeter; otherwise
                        // the subsection's values are zeroed so its totals add nothing.
                        if (Qp.mD > 0 && Qp.mA > 0 && Qp.mWP > 0)
                        {
                            SolveFlow(Qp);
                            // The main channel's velocity is kept as the channel velocity.
                            if (Index == Qp.mMainSeg)
                            {
                                Qp.OTL.mVchnl = Qp.mV;
                            }
                        }
                        else
                        {
                            Qp.mA = 0;
                            Qp.mWP = 0;
                            Qp.mTopWidth = 0;
                            Qp.mQchn = 0;
                            Qp.mV = 0;
                            Qp.mHd = 0;
                            Qp.mF = 0;

                        }
                        break;
                }
                // Totals are summed in both modes; the composite mode uses them to build a single
                // section after the loop.
                Qp.mTopWidthTotal = Qp.mTopWidthTotal + Qp.mTopWidth; //reserve column width for Froude # at end
                Qp.mWPTotal = Qp.mWPTotal + Qp.mWP;
                Qp.mATotal = Qp.mATotal + Qp.mA;
                Qp.mQtotal = Qp.mQtotal + Qp.mQchn;

                // Per-subsection rows are written only when solving for flow with the standard
                // step filter.
                if (Qp.mSolve == Constants.Glo_SolveQ && Qp.mFilter == ((int)ProblemCase.STANDARD_STEP_METHOD))
                {
                    switch (Qp.mWn)
                    {
                        case 0:
                            if (!Qp.mNoPrint && Qp.mQchn > 0 && Qp.OTL.Qflg >= 0)
                            {
                                ChannelOutput.AddSegmentResults(Qp.mSegNo, false, Qp.mElev, Qp.mD,
                                                                Qp.mN, Qp.mQchn, Qp.OTL.mVchnl,
                                                                Qp.mV, Qp.mA, Qp.mTopWidth, Qp.mWP, Qp.mHd, Qp.mF);
                            }
                            break;
                        case 1:
                            // The running flow sum is cleared here because in this mode the total
                            // is set by the composite calculation after the loop.
                            Qp.mQtotal = 0;
                            if (!Qp.mNoPrint && Qp.mD > 0)
                            {
                                ChannelOutput.AddSegmentResults(Qp.mSegNo, false, Qp.mElev, Qp.mD,
                                                                Qp.mN, Qp.mQchn, Qp.OTL.mVchnl,
                                                                Qp.mV, Qp.mA, Qp.mTopWidth, Qp.mWP, Qp.mHd, Qp.mF);
                            }

                            break;
                    }
                }
            }

            switch (Qp.mWn)
            {
                case 0: break;

                //0* compute an estimate of bulk N based on N-wtd by P-wt procedure
                case 1:
                    {
                        // Composite n = (sum of P × n^1.5 / total P)^0.66666. For example, left P
                        // 10 with n 0.06 and main P 20 with n 0.03 give (0.2509 / 30)^0.66666,
                        // about 0.0412.
                        Qp.mN = Math.Pow(qWeightSum / Qp.mWPTotal, 0.66666);
                        Qp.mTopWidth = Qp.mTopWidthTotal;
                        Qp.mWP = Qp.mWPTotal;
                        Qp.mA = Qp.mATotal;
                        // Depth is measured from mIE, the lowest ground point.
                        Qp.mD = Qp.mElev - Qp.mIE;
                        Qp.mHd = Qp.mA / Qp.mTopWidth;
                        SolveFlow(Qp);
                        Qp.mQtotal = Qp.mQchn;
                        Qp.OTL.mVchnl = Qp.mV;
                    }
                    break;
            }
            // On return mQchn holds the total flow for the elevation, not the last subsection's
            // flow.
            Qp.mQchn = Qp.mQtotal;
        }

        /// <summary>
        /// Builds the wetted boundary of subsection S as a point list subsecPoints[1..k6]: ground
        /// points between the subsection limits and the waterlines, closed with waterline or
        /// interpolated boundary points. Vertical walls at either end are trimmed. It then sets
        /// Qp.mTopWidth, Qp.mWP, Qp.mA, depth Qp.mD and hydraulic depth Qp.mHd. For ground (0,
        /// 100), (10, 98), (20, 100) at elevation 100, area is 20, perimeter 2√104 ≈ 20.40, top
        /// width 20, depth 2 and hydraulic depth 1.
        /// </summary>
        private void CalculateSegmentGeometry(int S, Segment segment, CalcDataType Qp)
        {
            //* subroutine to find intersection of WS with all Z-Z lines
            //      S = subsection number & the header index for SubSec[]...
            //
            //  Also calculates geometry (A, T) within S for each subsection
            //  This iteration is based on "soft wall" adaptation of Q-composite Lotteries...

            int i = 0;
            int k = 0;
            int k1 = 0;
            int k2 = 0;
            const double Epsilon = .00001;

            // k1 becomes the point just before the first ground point that is at or right of both
            // the subsection start and the left waterline, clamped to at least 1.
            k1 = Qp.mnXY;
            for (int x = 1; x <= Qp.mnXY; x++)
            {
                if (GRND[x].x >= SubSec[S].FromX && GRND[x].x >= Qp.mXL)
                {
                    k1 = x - 1;
                    x = Qp.mnXY + 1;
                }

            }
            if (k1 < 1)
                k1 = 1;

            // k2 becomes the point just after the last ground point at or left of both the
            // subsection end and the right waterline, clamped to at most mnXY.
            k2 = Qp.mnXY;
            for (int x = Qp.mnXY; x >= k1; x--)
            {
                if (GRND[x].x <= SubSec[S].ThruX && GRND[x].x <= Qp.mXR)
                {
                    k2 = x + 1;
                    x = 0;
                }
            }

            if (k2 > Qp.mnXY)
                k2 = Qp.mnXY;

            // Picks which subsection edges are replaced by waterlines: k 0 when both waterlines
            // fall inside the subsection, 1 when only the left does, 2 when only the right does,
            // and 3 when the subsection lies wholly under water.
            if (Qp.mXL > SubSec[S].FromX && Qp.mXR < SubSec[S].ThruX)
            {
                k = 0;
            }
            else if (Qp.mXL > SubSec[S].FromX)
            {
                k = 1;
            }
            else if (Qp.mXR < SubSec[S].ThruX)
            {
                k = 2;
            }
            else
            {
                k = 3;
            }

            //*. start with point where WS intesects with ground...
            GroundType[] subsecPoints = new GroundType[Qp.mnXY + 1 + 3 + 1];

            const double Epsilon8 = .0001;
            int k6 = 0;
            double Deltax;
            double vxm;
            double mx0;
            double my0;
            double xm;
            double x1;
            switch (k) //#0 = both X's are within subs  #1 = only XL is w/in subs  #2 = only XR is w/in subs  #3 = neither X is w/in subs
            {
                case 0: //* Both WS ends are within subsection...
                    // From k1, points at or above the surface, within 0.0001, are skipped to reach
                    // the first submerged point, stopping at the last point.
                    i = k1;
                    while (GRND[i].y >= Qp.mElev - Epsilon8)
                    {
                        i = i + 1;
                        if (i > Qp.mnXY)
                        {
                            i = Qp.mnXY;
                            break;
                        }
                    }
                    // The boundary starts at the left waterline on the water surface.
                    subsecPoints[1].x = Qp.mXL;
                    subsecPoints[1].y = Qp.mElev;
                    k6 = 1;
                    // Submerged points up to k2 are added, and the right waterline closes the
                    // boundary.
                    while (GRND[i].y <= Qp.mElev - Epsilon8 && i <= k2)
                    {
                        k6 = k6 + 1;
                        subsecPoints[k6].x = GRND[i].x;
                        subsecPoints[k6].y = GRND[i].y;
                        i = i + 1;
                    }
                    k6 = k6 + 1;
                    subsecPoints[k6].x = Qp.mXR;
                    subsecPoints[k6].y = Qp.mElev;
                    break;
                // The left waterline starts the boundary and points are copied through k2; the
                // last one, k2, lies beyond the subsection end and is replaced below.
                case 1: //*   only left end is within subsection      k = 1
                    //*  k1 is  the starting index from previous portion of this subroutine...
                    i = k1;
                    while (GRND[i].y >= Qp.mElev - Epsilon8)
                    {
                        i = i + 1;
                        if (i > Qp.mnXY)
                        {
                            i = Qp.mnXY;
                            break;
                        }
                    }
                    subsecPoints[1].x = Qp.mXL;
                    subsecPoints[1].y = Qp.mElev;
                    k6 = 1;
                    for (; i <= k2; i++)
                    {
                        k6 = k6 + 1;
                        subsecPoints[k6].x = GRND[i].x;
                        subsecPoints[k6].y = GRND[i].y;
                    }
                    //* end with point where WS intersects with ground...
                    x1 = subsecPoints[k6 - 1].x;
                    xm = subsecPoints[k6].x;
                    my0 = subsecPoints[k6 - 1].y;
                    mx0 = subsecPoints[k6].y;
                    // Ground elevation at ThruX by linear interpolation between the last two
                    // collected points. For example, (28, 97) and (32, 99) give about 98.00005 at
                    // 30.0001.
                    vxm = my0 + ((SubSec[S].ThruX - x1) / (xm - x1) * (mx0 - my0));
                    subsecPoints[k6].x = SubSec[S].ThruX;
                    subsecPoints[k6].y = vxm;
                    break;
                // Starts on the ground at FromX, interpolated between points k1 and k1 + 1, and
                // collects points until the ground reaches the water; the last point collected is
                // then replaced by the right waterline.
                case 2: //  only right end is within subsection     k = 2
                    //* start with point where WS intersects with ground...
                    x1 = GRND[k1].x;
                    // Here mx0 and my0 hold elevations and x1 and xm stations, the same as in
                    // cases 1 and 3.
                    xm = GRND[k1 + 1].x;
                    my0 = GRND[k1].y;
                    mx0 = GRND[k1 + 1].y;
                    vxm = my0 + ((SubSec[S].FromX - x1) / (xm - x1) * (mx0 - my0));
                    subsecPoints[1].x = SubSec[S].FromX;
                    subsecPoints[1].y = vxm;
                    i = k1;
                    k6 = 1;
                    // The i == k1 test forces at least one step so point k1 + 1 is always taken.
                    while (i == k1 || GRND[i].y < Qp.mElev - Epsilon8)
                    {
                        k6 = k6 + 1;
                        i = i + 1;
                        subsecPoints[k6].x = GRND[i].x;
                        subsecPoints[k6].y = GRND[i].y;
                    }
                    // Overwrites the first point at or above the water with the right waterline.
                    subsecPoints[k6].x = Qp.mXR;
                    subsecPoints[k6].y = Qp.mElev;
                    break;
                // Subsection wholly under water: the boundary runs from the ground at FromX to the
                // ground at ThruX, both interpolated, with points k1 + 1..k2 in between.
                case 3: //   neither end is within subsections       k  = 3
                    //* start with point where WS intersects with ground...
                    x1 = GRND[k1].x;
                    xm = GRND[k1 + 1].x;
                    my0 = GRND[k1].y;
                    mx0 = GRND[k1 + 1].y;
                    // When points k1 and k1 + 1 share a station within 0.0001 the interpolation
                    // would divide by almost zero, so the lower of the surface and the point k1
                    // elevation is used instead.
                    Deltax = Math.Abs(xm - x1);
                    if (Deltax < 0.0001)
                    {
                        vxm = Qp.mElev;
                        if (vxm > my0)
                            vxm = my0;
                    }
                    else
                    {
                        vxm = my0 + ((SubSec[S].FromX - x1) / (xm - x1) * (mx0 - my0));
                    }
                    subsecPoints[1].x = SubSec[S].FromX;
                    subsecPoints[1].y = vxm;
                    k6 = 1;
                    i = k1;
                    // Copies points k1 + 1 through k2; the last one is replaced by the ThruX
                    // interpolation below.
                    while (i < k2)
                    {
                        i = i + 1;
                        k6 = k6 + 1;
                        subsecPoints[k6].x = GRND[i].x;
                        subsecPoints[k6].y = GRND[i].y;
                    }
                    //* end with point where WS intersects with right end of subsection...
                    x1 = subsecPoints[k6 - 1].x;
                    // The last collected point is past ThruX and serves as the far end of the
                    // interpolation.
                    xm = subsecPoints[k6].x;
                    my0 = subsecPoints[k6 - 1].y;
                    mx0 = subsecPoints[k6].y;
                    // Same linear interpolation as in case 1, evaluated at ThruX.
                    vxm = my0 + ((SubSec[S].ThruX - x1) / (xm - x1) * (mx0 - my0));
                    subsecPoints[k6].x = SubSec[S].ThruX;
                    subsecPoints[k6].y = vxm;
                    break;
                default:
                    break;
            }
            //* check for vertical line on left...
            if (Math.Abs(subsecPoints[1].x - subsecPoints[2].x) < Epsilon && subsecPoints[1].y < subsecPoints[2].y)
            {
                // When the first two points share a station and rise, the whole run of points at
                // that station is found; nLastInLeftVerticalSet ends as the last point of the run.
                int m = 1;
                int nLastInLeftVerticalSet = 2;
                while (m < k6)
                {
                    m = m + 1;
                    if (Math.Abs(subsecPoints[m].x - subsecPoints[m - 1].x) <= Epsilon)
                    {
                        nLastInLeftVerticalSet = m;
                    }
                    else
                    {
                        m = k6 + 1;
                    }
                }

                //* push up x,y values to take out unwanted data and reset k6 
                for (int i0 = 1; i0 <= k6 - nLastInLeftVerticalSet + 1; i0++)
                {
                    // Shifts the list so the last point of the left vertical run becomes point 1.
                    // For example, (10, 98), (10, 100), (12, 97) become (10, 100), (12, 97), and
                    // k6 drops by one.
                    subsecPoints[i0].x = subsecPoints[i0 + (nLastInLeftVerticalSet - 1)].x;
                    subsecPoints[i0].y = subsecPoints[i0 + (nLastInLeftVerticalSet - 1)].y;
                }
                // Removes the shifted-out points from the count.
                k6 = k6 - nLastInLeftVerticalSet + 1;
            }

            //* check for vertical line on right...
            if (Math.Abs(subsecPoints[k6].x - subsecPoints[k6 - 1].x) <= Epsilon && subsecPoints[k6].y < subsecPoints[k6 - 1].y)
            {
                // When the last two points share a station and the last is lower, the run of
                // points at that station is traced back; k6 is then cut to the first point of the
                // run.
                int m = k6;
                int firstVertialInRightVerticalSet = 1;
                while (m > 1)
                {
                    m = m - 1;
                    if (Math.Abs(subsecPoints[m + 1].x - subsecPoints[m].x) < Epsilon)
                    {
                        firstVertialInRightVerticalSet = m;
                    }
                    else
                    {
                        m = 0;
                    }
                }

                //* change # of last point (to not include vertical right line)   
                k6 = firstVertialInRightVerticalSet;
            }

            // Perimeter and area are built up edge by edge below; top width is the span from the
            // first point to the last.
            Qp.mWP = 0;
            Qp.mA = 0;
            Qp.mTopWidth = subsecPoints[k6].x - subsecPoints[1].x;

            //* get the lowest elevation
            double lowestLevel = Qp.mElev;
            // Starts from the water surface, so the computed depth is never above surface level
            // minus the lowest point.
            if (subsecPoints[1].y < lowestLevel)
            {
                lowestLevel = subsecPoints[1].y;
            }
            for (int x = 2; x <= k6; x++)
            {
                if (subsecPoints[x].y < lowestLevel)
                {
                    lowestLevel = subsecPoints[x].y;
                }
                // x1 and xm are reused here as the horizontal and vertical change along one edge.
                x1 = subsecPoints[x].x - subsecPoints[x - 1].x;
                xm = subsecPoints[x].y - subsecPoints[x - 1].y;
                // Wetted perimeter adds the straight-line length of each boundary edge.
                Qp.mWP = Qp.mWP + (Math.Sqrt(Math.Pow(x1, 2) + Math.Pow(xm, 2)));
                //* Compute Wetted Area (A) for this L-subsection
                //*   walked down to the left end...
                double area = x1 * (Qp.mElev - subsecPoints[x - 1].y);
                // Width times depth at the edge's left end, less half of width times rise, gives
                // the trapezoid dx × (surface − average edge elevation). For example, dx 10 from
                // 100 to 98 at surface 100 gives 0 + 10 = 10.
                double subtract = 0.5 * (x1 * xm);
                //*   A-subn...
                Qp.mA = Qp.mA + (area - subtract);
            }
            //* Compute depth (D)...
            if (k6 > 0)
            {
                // Depth is rounded to four places and clamped at zero.
                Qp.mD = Math.Round(Qp.mElev - lowestLevel, 4, MidpointRounding.AwayFromZero);
                if (Qp.mD < 0)
                {
                    Qp.mD = 0;
                }
            }
            else
            {
                Qp.mD = 0;
            }
            //* Compute "hydraulic" depth (Hd)...
            if (Qp.mTopWidth <= 0)
            {
                // Hydraulic depth is area over top width, or zero when there is no top width.
                Qp.mHd = 0;
            }
            else
            {
                // For the example above, 20 / 20 gives 1.
                Qp.mHd = Qp.mA / Qp.mTopWidth;
            }
        }

        /// <summary>
        /// Matches each cut segment to a subsection by comparing the segment's first and last
        /// stations with FromX and ThruX. Null and empty segments are skipped.
        /// </summary>
        private void AssignSegmentToSubsection(CalcDataType Qp, ArrayList segments)
        {
            //This recognizes that various subsections of the segment may have been clipped out and redistributes
            //the group of segments assigned to each subsection based on a from station and to station comparison.
            int LastSubSecFound = 1;
            // Segments are taken in order, and once a subsection is matched the search for later
            // segments starts at the next subsection, so each subsection gets at most one segment
            // per pass.
            for (int i = 0; i < segments.Count; i++)
            {
                Segment segmentIn = (Segment)segments[i];
                // Segments with no stations have no ends to compare and are skipped.
                if (segmentIn != null && segmentIn.Stations.Count > 0)
                {
                    double FromStation = segmentIn.Stations[0];
                    double ThruStation = segmentIn.Stations[segmentIn.Stations.Count - 1];
                    for (int j = LastSubSecFound; j <= Qp.mnSubSec; j++)
                    {
                        const double epsilonbuffer = .0001; //Accounts for floating point percision issues.
                        // The end tolerance is +0.0001 for the left overbank and −0.0001 for the
                        // main channel and right overbank.
                        double correctEpsilonBuffer = epsilonbuffer;
                        if (j > 1)
                        {
                            correctEpsilonBuffer = -1 * correctEpsilonBuffer;
                        }
                        else
                        {
                            correctEpsilonBuffer = Math.Abs(correctEpsilonBuffer);
                        }

                        // For example, a segment from 2 to 8 fits the left overbank, whose ThruX
                        // is 9.9999 with 0.0001 of allowance.
                        if ((FromStation >= SubSec[j].FromX) && (ThruStation <= SubSec[j].ThruX + correctEpsilonBuffer))
                        {
                            SubSec[j].Segment = segmentIn;
                            LastSubSecFound = j + 1;
                            break;
                        }
                        // A segment that fits nothing up to the right overbank is given to the
                        // right overbank anyway.
                        if (j == RIGHT)
                            SubSec[j].Segment = segmentIn;

                    }
                }
            }
        }

        /// <summary>
        /// Manning's equation in customary-unit form: R = A / P, conveyance K = 1.485919 × A ×
        /// R^(2/3) / n, Q = K × √S and V = Q / A. The Froude number is V / √(32.174 × Hd). For
        /// example, n 0.03, A 20, P 20.4 and S 0.001 give Q ≈ 30.9, V ≈ 1.55 and, with Hd 1, F ≈
        /// 0.27.
        /// </summary>
        protected override void SolveFlow(CalcDataType Qp)
        {
            // Requires a positive perimeter; the subsection path in ChangetQComposite calls this
            // only when area and perimeter are both positive.
            Qp.mR = Qp.mA / Qp.mWP;
            // The slope used is Qp.mS.
            double K = CalcConveyance(Qp.mN, Qp.mA, Qp.mR);
            Qp.mQchn = CalcFlowFromK(K, Qp.mS);
            Qp.mV = Qp.mQchn / Qp.mA;
            // 32.174 is taken as the gravitational acceleration in the customary units of the
            // 1.485919 factor.
            Qp.mF = Qp.mV / Math.Sqrt(32.174 * Qp.mHd);
        }

        /// <summary>
        /// Returns zero conveyance when n is zero or negative, so such a subsection carries no
        /// flow.
        /// </summary>
        private double CalcConveyance(double mN, double mA, double mR)
        {
            // n must be positive for the division below.
            if (mN > 0)
            {
                return ((1.485919 * mA * Math.Pow(mR, (2.0 / 3.0))) / mN);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Flow equals conveyance times the square root of slope; for example, K 1000 and S 0.0004
        /// give 20.
        /// </summary>
        private double CalcFlowFromK(double K, double mS)
        {
            return K * Math.Pow(mS, 0.5);
        }

        /// <summary>
        /// Clears the flag and waterlines, then rejects a surface at or below the lowest point,
        /// above the left end or above the right end with flag -2. For a valid surface it walks the
        /// points left to right: the first point below the surface gives the left waterline and the
        /// next point at or above it gives the right waterline, each by linear interpolation. Only
        /// the first wetted span is found.
        /// </summary>
        private void ChanWSintersect(CalcDataType Qp, ArrayList segments)
        {

            int nLastPointChecked = 0;
            // Cleared each call so an earlier negative flag does not carry into this elevation.
            Qp.OTL.Qflg = 0;
            Qp.mXL = 0;
            Qp.mXR = 0;
            // A surface at or below the invert gives zero flow and clears every value; a zero-flow
            // row is still added to the output.
            if (Qp.mElev <= Qp.mMinY)
            {
                Qp.OTL.Qflg = -2;
                Qp.OTL.Mesg = "Q=0.0; Water surface at or below lowest cross section point";
                Qp.mQchn = 0;
                Qp.mA = 0;
                Qp.mWP = 0;
                Qp.mR = 0;
                Qp.mV = 0;
                Qp.mF = 0;
                Qp.mHd = 0;
                Qp.mTopWidth = 0;
                ChannelOutput.AddSegmentResults(Qp.mSegNo, false, Qp.mElev, Qp.mD, Qp.mN, Qp.mQchn, Qp.mV, Qp.mV, Qp.mA, Qp.mTopWidth, Qp.mWP, Qp.mHd, Qp.mF);
            }
            else if (Qp.mElev > GRND[1].y)
            {
                // A surface above an end point of the section would spill past the ground data, so
                // the result is flagged and no geometry is found.
                Qp.OTL.Qflg = -2;
                Qp.OTL.Mesg = "OUT OF RANGE: W.S. above left end";
            }
            else if (Qp.mElev > GRND[Qp.mnXY].y)
            {
                Qp.OTL.Qflg = -2;
                Qp.OTL.Mesg = "OUT OF RANGE: W.S. above right end";
            }
            // Any rejection also marks split flow as -1 and ends the search.
            if (Qp.OTL.Qflg < 0)
            {
                Qp.mSplitFlows = -1;
                return;
            }
            // Starts at 1 and increments before testing, so the first point compared is point 2.
            int i = nLastPointChecked + 1;
            //*   sequence from left to right in GRND[] array...
            int dFnd = 0;
            // For ground (0, 105), (10, 98), (20, 106) at surface 100, the left waterline is 0 +
            // (100 − 105) / (98 − 105) × 10 ≈ 7.143 and the right waterline is 10 + (2 / 8) × 10 =
            // 12.5.
            double X1, Xm, y1, Ym;
            // The left waterline comes from the first pair whose second point is below the
            // surface.
            while (i < Qp.mnXY && dFnd == 0)
            {
                i = i + 1;
                if (GRND[i].y < Qp.mElev)
                {

                    dFnd = 1;
                    X1 = GRND[i - 1].x;
                    Xm = GRND[i].x;
                    y1 = GRND[i - 1].y;
                    Ym = GRND[i].y;
                    // Linear interpolation of the station where the ground line between the two
                    // points crosses the surface.
                    Qp.mXL = X1 + ((Qp.mElev - y1) / (Ym - y1) * (Xm - X1));
                }
            }
            // The second loop continues from where the first stopped, so the right waterline is
            // the first crossing back up after the left one.
            dFnd = 0;
            while (i < Qp.mnXY && dFnd == 0)  //  GO TO the end of array...
            {
                i = i + 1;
                if (GRND[i].y >= Qp.mElev)
                {

                    dFnd = 1;
                    X1 = GRND[i - 1].x;
                    Xm = GRND[i].x;
                    y1 = GRND[i - 1].y;
                    Ym = GRND[i].y;
                    // Same interpolation for the rising crossing.
                    Qp.mXR = X1 + ((Qp.mElev - y1) / (Ym - y1) * (Xm - X1));
                }
            }
            nLastPointChecked = i;
            // When neither waterline was set, split flow is marked as -1.
            if ((Qp.mXL == 0) && (Qp.mXR == 0))
            {
                //  Split flow is defined and there is no new tailwater eleveation set...
                Qp.mSplitFlows = -1;
            }
        }
        #endregion
    }
}
