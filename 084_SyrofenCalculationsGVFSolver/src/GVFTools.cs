/*
 * Numerical helpers for the gravity sewer solver. They cover piecewise-linear lookups on XY point
 * curves and on evenly spaced tables, and circular-pipe normal depth, critical depth and critical
 * slope from polynomial fits. They also give a velocity from a pipe's flow area, and the inflow a
 * node receives at a given hour from hydrographs, base-flow patterns and unit loads. The inflow
 * helpers both go through getCurveValue, so its clamping and step options decide how hydrographs
 * and patterns behave past their ends. Several routines write ConduitSection.FlowDepth on the pipe
 * they are given as a side effect. EGLFunction states the energy balance across a pipe as a
 * one-variable function that OneDFunctionRootSolver can bisect.
 */
using System;
using System.Collections;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.GVFSolver
{
    #region Tools
    /// <summary>
    /// Stateless static helpers apart from the shared code timer; callers pass in the pipe, node,
    /// curve or options they work on.
    /// </summary>
    public class GVFTools
    {
        #region Funcitons

        /// <summary>
        /// This function gets curve value from given X value
        /// </summary>
        /// <param name="aCurve">XY pairs</param>
        /// <param name="xx">x value</param>
        /// <param name="aOpt">=0 no extrapolation if x is out of range, =2 same and ignore adjust factor</param>
        /// <returns>value</returns>
        public static double getCurveValue(IList aCurve, double xx, int aOpt)
        {
            // An empty curve yields 0.0 whatever the option or x value.
            int n = aCurve.Count;
            if (n == 0)
                return 0.0;

            // Option 2 turns interpolation into a step lookup: cadj becomes 0, so inside the curve
            // the value of the point at or left of x is returned, and out of range it behaves like
            // option 0.
            double cadj = 1.0;
            if (aOpt == 2)
            {
                cadj = 0.0;
                aOpt = 0;
            }

            // Splits the Point list into parallel X and Y arrays; the search below assumes X
            // values are in ascending order.
            double[] whole = new double[n];
            double[] hole = new double[n];
            Point pnt = new Point();
            double objurate;
            for (int i = 0; i < n; i++)
            {
                pnt = (Point)aCurve[i];
                whole[i] = pnt.X;
                hole[i] = pnt.Y;
            }

            // With a single point there is no segment, so its Y is returned for every x.
            objurate = hole[0];
            if (n == 1)
                return objurate; //there is only one elevation

            //	out of the curve
            if (xx == whole[0])
            {
                // Exact hits on either end point return that point's Y directly, before the range
                // and extrapolation checks.
                return hole[0];
            }
            else if (xx == whole[n - 1])
            {
                return hole[n - 1];
            }
            else if ((aOpt == 0) && (xx < whole[0]))//> out of range
            {
                // Option 0 clamps: below the first X the first Y is returned, above the last X the
                // last Y.
                return hole[0];
            }
            else if ((aOpt == 0) && (xx > whole[n - 1]))
            {
                return hole[n - 1];
            }
            //	extraploation
            else if (xx < whole[0])
            {
                // With extrapolation allowed (any option other than 0 or 2), the first segment's
                // slope is extended leftward; the slope sign is flipped and multiplied by
                // (whole[0] - xx), which equals the usual linear extension.
                double slope = (hole[0] - hole[1]) / (whole[1] - whole[0]);
                objurate = hole[0] + slope * (whole[0] - xx);
                return objurate;
            }
            else if (xx > whole[n - 1])
            {
                // Same linear extension to the right using the last segment.
                double slope = (hole[n - 1] - hole[n - 2]) / (whole[n - 1] - whole[n - 2]);
                objurate = hole[n - 1] + slope * (xx - whole[n - 1]);
                return objurate;
            }
            //	interpolation
            else if ((xx > whole[0]) && (xx < whole[n - 1]))//start point to last point
            {
                // Finds the segment [m1, m2] that holds xx. For X = {0,10,20,30}, Y = {0,5,10,20}
                // and xx = 15, the search stops at m2 = 2, so slope = 0.5 and the result is 5 +
                // 0.5 * 5 = 7.5; with option 2 it is 5.
                int m1 = 0;
                int m2 = 1;
                // The scan starts at the midpoint when xx lies past it, halving the work on long
                // curves; otherwise it starts at 1.
                int p1 = n / 2;
                int sp = 1;
                if (xx > whole[p1]) sp = p1;
                if (sp < 1) sp = 1;

                for (int p = sp; p < n; p++)
                {
                    m2 = p;
                    // The 1e-07 tolerance makes an xx equal to an interior X fall into the segment
                    // to its right, which gives the same value at that point.
                    if (whole[p] > xx + 1e-07)
                        p = n;
                }

                m1 = m2 - 1;
                // Consecutive equal X values inside the searched range would make this a division
                // by zero.
                double slope = (hole[m2] - hole[m1]) / (whole[m2] - whole[m1]);
                objurate = hole[m1] + cadj * slope * (xx - whole[m1]);
            }
            // A NaN xx fails every comparison above and returns the first Y.
            return objurate;
        } /*getCurveValue()*/

        /// <summary>
        /// This function gets curve value from given X value
        /// </summary>
        /// <param name="aCurve">XY pairs</param>
        /// <param name="xx">x value</param>
        /// <param name="xstep">delta 2 x</param>
        /// <returns>value</returns>
        public static double getFixedCurveValue(double[] aCurve, double xx, double xstep)
        {
            // Table entry i sits at x = i * xstep, so the table spans 0 to (n - 1) * xstep.
            int n = aCurve.Length;
            double objurate = 0.0;

            if (n == 0)
                return objurate;

            // Values at or below zero and at or beyond the last entry are clamped to the end
            // values; there is no extrapolation.
            if (xx <= 0.0)
                return aCurve[0];

            if (xx >= (n - 1) * xstep)
                return aCurve[n - 1];

            // Intervals are half-open (x1, x2], so at most one matches. For a table {0, 4, 8},
            // xstep 0.5 and xx 0.75, the match is i = 1 and the result is 4 + 0.25 * 4 / 0.5 = 6.
            for (int i = 0; i < n - 1; i++)
            {
                double x1 = xstep * i;
                double x2 = x1 + xstep;
                if (xx > x1 & xx <= x2)
                    objurate = aCurve[i] + (xx - x1) * (aCurve[i + 1] - aCurve[i]) / xstep;
            }
            return objurate;
        }

        /// <summary>
        /// This function calculate free normal velocity used in Ponding time step
        /// </summary>
        /// <param name="aPipe">Pipe to be calculated</param>
        /// <param name="aType">(=2: normalDepth; =1:flowdepth)</param>
        /// <returns>velocity</returns>
        public static double freeNormalVelocity(GVFConduit aPipe, int aType)
        {
            // The default of 1.0 is always replaced, since every path below assigns an area.
            double aArea = 1.0;

            //1. calculate vel
            try
            {
                // A flat or adverse slope has no normal depth, so the full section area is used as
                // for pressure flow.
                if (aPipe.ConduitSection.ChannelSlope <= 0.0)
                {
                    //assume pressure flow
                    aArea = aPipe.ConduitSection.ComputeFullArea();
                }
                else
                {
                    // Type 2 reuses the pipe's stored NormalDepth, type 1 solves normal depth from
                    // the current discharge, and any other type keeps whatever FlowDepth the
                    // section already holds. Each of these leaves the section's FlowDepth changed.
                    if (aType == 2)
                    {
                        aPipe.ConduitSection.FlowDepth = aPipe.NormalDepth;
                    }
                    if (aType == 1)
                    {
                        aPipe.ConduitSection.FlowDepth = aPipe.ConduitSection.ComputeNormalDepthGivenDischarge();
                    }
                    // The flow area comes from the FlowDepth just set on the section.
                    aArea = aPipe.ConduitSection.ComputeFlowAreaGivenDepth();
                }
            }
            catch
            {
                // Any failure in the depth or area computation falls back to the full area rather
                // than propagating.
                aArea = aPipe.ConduitSection.ComputeFullArea();
            }

            // A near-zero area, for example a dry pipe, is replaced by the full area so the
            // division below stays finite.
            if (aArea < 1e-13)
                aArea = aPipe.ConduitSection.ComputeFullArea();

            // Uses the pipe's total Discharge, not DischargeInBarrel.
            return aPipe.Discharge / aArea;
        }

        /// <summary>
        /// This function used to calculate normal depth for circular conduit
        /// </summary>
        /// <param name="aPipe">circular conduit</param>
        /// <returns>normal depth</returns>
        public static double CircularNormalDepth(GVFConduit aPipe)
        {
            // A barrel discharge below 1e-06 is treated as dry and yields depth 0; a flat or
            // adverse slope yields NaN because normal depth does not exist there.
            if (aPipe.DischargeInBarrel < 1e-06)
                return 0.0;
            if (aPipe.ConduitSection.ChannelSlope <= 0.0)
                return double.NaN;

            double dm = aPipe.ConduitSection.Rise;
            // Full-pipe capacity from the Rise, the square root of the slope and the roughness;
            // the result scales with dm^(8/3).
            double Qfull = 0.464 * Math.Pow(dm, 8.0 / 3.0) * Math.Pow(aPipe.ConduitSection.ChannelSlope, 0.5) / aPipe.ConduitSection.Roughness;
            double Qmax = 1.076 * Qfull;
            // Flows more than 1.076 times Qfull return NaN, which CircularCriticalSlope handles by
            // switching to critical depth.
            if (aPipe.DischargeInBarrel > Qmax)
                return double.NaN;

            // The ratio to Qfull picks one of two polynomial fits, split at 0.2, that return depth
            // as a fraction of Rise.
            double fillRate = aPipe.DischargeInBarrel / Qfull;
            double yn = 0.0;
            if (fillRate <= 0.2)
            {
                yn = 0.02127 + 5.1712 * fillRate - 80.9963 * fillRate * fillRate + 774.6442 * fillRate * fillRate * fillRate
                     - 3511.2302 * fillRate * fillRate * fillRate * fillRate + 5957.8857 * fillRate * fillRate * fillRate * fillRate * fillRate;
            }
            else
            {
                yn = -0.0758 + 3.2525 * fillRate - 9.9071 * fillRate * fillRate + 17.8695 * fillRate * fillRate * fillRate
                     - 15.5882 * fillRate * fillRate * fillRate * fillRate + 5.2681 * fillRate * fillRate * fillRate * fillRate * fillRate;
            }

            // Converts the fraction back to a depth in the same units as Rise.
            return yn * dm;
        }

        /// <summary>
        /// This function used to calculate critical slope for circular conduit
        /// </summary>
        /// <param name="aPipe">circular conduit</param>
        /// <returns>critical slope</returns>
        public static double CircularCriticalSlope(GVFConduit aPipe)
        {
            double dm = aPipe.ConduitSection.Rise;
            // Fill ratio is normal depth over Rise; when normal depth is NaN (no normal flow),
            // critical depth stands in.
            double fill = aPipe.NormalDepth / dm;
            if (Double.IsNaN(aPipe.NormalDepth))
                fill = aPipe.CriticalDepth / dm;

            // The fit is only used between 2% and 98% full, so a fill of 1.0 / 0.5 = 2.0 is
            // clamped to 0.98.
            if (fill > 0.98)
                fill = 0.98;
            if (fill < 0.02)
                fill = 0.02;
            double co = 66.0629 - 519.4440 * fill + 3448.6984 * fill * fill - 11893.5421 * fill * fill * fill + 21953.7155 * fill * fill * fill * fill -
                        20299.9955 * fill * fill * fill * fill * fill + 7439.2130 * fill * fill * fill * fill * fill * fill;

            // Critical slope is the fitted coefficient times roughness squared divided by the cube
            // root of Rise.
            double ic = co * Math.Pow(aPipe.ConduitSection.Roughness, 2.0) / Math.Pow(dm, 1.0 / 3.0);

            return ic;
        }

        /// <summary>
        /// This function used to calculate critical depth for circular conduit
        /// </summary>
        /// <param name="aPipe">circular conduit</param>
        /// <returns>critical depth</returns>
        public static double CircularCriticalDepth(GVFConduit aPipe)
        {
            // Near-zero barrel discharge yields 0, matching CircularNormalDepth.
            if (aPipe.DischargeInBarrel < 1e-06)
                return 0.0;

            double dm = aPipe.ConduitSection.Rise;
            // Discharge is normalised by Rise^2.5; this ratio selects a power law at or below 0.2
            // and a polynomial above it.
            double FFull = aPipe.DischargeInBarrel / (5.6722 * Math.Pow(dm, 2.5));
            double yc = 0.0;
            if (FFull <= 0.2)
                yc = 1.0121 * Math.Pow(FFull, 0.5084);
            else
                yc = 0.2111 + 1.3046 * FFull - 0.5010 * FFull * FFull - 0.1740 * FFull * FFull * FFull + 0.1053 * FFull * FFull * FFull * FFull;

            // The depth ratio is capped just under a full pipe before it is scaled by Rise.
            if (yc > 0.998)
                yc = 0.998;
            return yc * dm;
        }

        /// <summary>
        /// This function gets hydrograph flow at given delta time
        /// </summary>
        /// <param name="inflowList">hydrographs at each modeling time step</param>
        /// <param name="tm">delta time</param>
        /// <returns>flow</returns>
        public static double getHydrographFlow(IList inflowList, double tm)
        {
            // Sums all hydrographs at time tm; an empty list gives 0.
            double objflow = 0.0;
            int count = inflowList.Count;

            for (int i = 0; i < count; i++)
            {
                // Each entry must be an ArrayList of Point, X being time and Y flow.
                ArrayList p = (ArrayList)inflowList[i];
                // Option 0 holds each hydrograph at its first or last flow outside its time range
                // rather than extrapolating.
                double cflow = getCurveValue(p, tm, 0);
                // Negative flows are dropped to zero before summing.
                if (cflow < 0) cflow = 0.0;
                objflow = objflow + cflow;
                p = null; //free the pointer	
            }
            return objflow;
        }

        /// <summary>
        /// This function sums pattern and unit loads
        /// </summary>
        /// <param name="aSnode"></param>
        /// <param name="tm"></param>
        /// <param name="aCalOpt"></param>
        /// <returns>returned flow</returns>
        public static double getPatternAndUnitInFlow(GVFSewerNode aSnode, double tm, GVFCalOptions aCalOpt)
        {
            double flowo = 0.0;

            // tm is taken in hours from the run's StartDateTime, and the resulting calendar date
            // picks the weekday and month multipliers.
            TimeSpan ts = TimeSpan.FromHours(tm);
            DateTime dtm = aCalOpt.StartDateTime.Add(ts);
            // Month becomes 0 to 11 and weekday 0 (Sunday) to 6, used as array indexes below.
            int aMon = dtm.Month - 1;
            int aDay = (int)dtm.DayOfWeek;

            //1. baseflow pattern and node count (group through variable pattern)
            if (aSnode.PatternLoadPatternID != null)
            {
                // PatternLoadBaseFlow, PatternLoadPatternID and PatternLoadPatternIndex are
                // parallel lists read at the same index i.
                for (int i = 0, n = aSnode.PatternLoadPatternID.Count; i < n; i++)
                {
                    double aFlow = (double)aSnode.PatternLoadBaseFlow[i];
                    int aPatternID = (int)aSnode.PatternLoadPatternID[i];

                    // An entry whose pattern ID is 0 adds no flow at all; only patterned base
                    // flows are summed here.
                    if (aPatternID != 0)
                    {
                        // The multipliers stay 1.0 when the options hold no patterns or the
                        // pattern curve is empty, so the base flow is added unscaled.
                        double bMul = 1.0;
                        double bMon = 1.0;
                        double bDai = 1.0;

                        int pIndex = (int)aSnode.PatternLoadPatternIndex[i];
                        if (aCalOpt.Pattern.Count > 0)
                        {
                            GVFPattern p = (GVFPattern)aCalOpt.Pattern[pIndex];
                            if (p.PatternCurve.Count > 0)
                            {
                                double gFac = tm;

                                // The last point's X is taken as the pattern length, and tm is
                                // folded back into it.
                                Point nPt = (Point)p.PatternCurve[p.PatternCurve.Count - 1];
                                double eDtm = nPt.X;
                                // With length 24: tm = 50 gives pm = 2 and ffo = 48, so the lookup
                                // time is 2; tm = 10 gives pm = 0 and ffo = 24, so it stays 10; tm
                                // = 48 stays 48 and reads as the pattern's last value through
                                // clamping.
                                int pm = (int)(gFac / eDtm);
                                double ffo = eDtm;
                                if (pm >= 1)
                                    ffo = eDtm * pm;

                                if (gFac > ffo)
                                    gFac -= ffo;

                                int adj = 0;
                                // Pattern type 0 is read as a step pattern (option 2); other types
                                // interpolate linearly, and both clamp outside the curve.
                                if (p.PatternType == 0)
                                    adj = 2;

                                bMul = getCurveValue(p.PatternCurve, gFac, adj);
                                bMon = p.DailyPatternMultiplier[aDay];
                                bDai = p.MonthlyPatternMultiplier[aMon];
                            }
                        }

                        // Each patterned base flow is scaled by the curve value and by both
                        // calendar multipliers taken from the pattern.
                        flowo = flowo + aFlow * bMul * bMon * bDai;
                    }
                }
            }

            //2. unitload pattern and node count
            if ((aSnode.UnitLoadID != null) && (aCalOpt.UnitLoad.Count > 0))
            {
                // UnitLoadCount, UnitLoadID and UnitLoadPatternIndex are parallel lists indexed by
                // i.
                for (int i = 0, n = aSnode.UnitLoadID.Count; i < n; i++)
                {
                    double nFlow = (double)aSnode.UnitLoadCount[i];
                    int pLoadId = (int)aSnode.UnitLoadID[i];
                    int ulIndex = 0;

                    //3. group through unitload setting
                    int j;
                    // The whole settings list is scanned, so with duplicate IDs the last match
                    // wins; with no match the first setting (index 0) is used.
                    for (j = 0; j < aCalOpt.UnitLoad.Count; j++)
                    {
                        GVFExtremFlowSetting p = (GVFExtremFlowSetting)aCalOpt.UnitLoad[j];
                        if (pLoadId == p.UnitLoadID)
                            ulIndex = j;
                    }

                    GVFExtremFlowSetting fSet = (GVFExtremFlowSetting)aCalOpt.UnitLoad[ulIndex];

                    double yl = fSet.UnitLoad;
                    // The flow is the setting's unit load times the node's count for that load.
                    double cFlow = yl * nFlow;
                    // A pattern ID of 0 adds the flow unscaled; otherwise the pattern at the
                    // node's UnitLoadPatternIndex is applied.
                    int pID = fSet.PatternID;

                    //4. not assigned with pattern
                    if (pID == 0)
                    {
                        flowo = flowo + cFlow;
                    }
                    else
                    {
                        int cIndex = (int)aSnode.UnitLoadPatternIndex[i];
                        GVFPattern pDaily = (GVFPattern)aCalOpt.Pattern[cIndex];

                        //5. get factors
                        double ft2 = tm;
                        // The same pattern-length folding and step/linear choice as for base
                        // flows; this path reads the last curve point without checking that the
                        // curve has points.
                        Point pt2 = (Point)pDaily.PatternCurve[pDaily.PatternCurve.Count - 1];
                        double utl = pt2.X;
                        int uti = (int)(ft2 / utl);
                        double fo2 = utl;
                        if (uti >= 1)
                            fo2 = utl * uti;

                        if (ft2 > fo2)
                            ft2 -= fo2;

                        int unitfactor = 0;
                        if (pDaily.PatternType == 0)
                            unitfactor = 2;

                        double bu2 = getCurveValue(pDaily.PatternCurve, ft2, unitfactor);
                        double dai2 = pDaily.DailyPatternMultiplier[aDay];
                        double mo2 = pDaily.MonthlyPatternMultiplier[aMon];

                        //6. add to total
                        flowo = flowo + cFlow * bu2 * dai2 * mo2;
                    }
                }
            }

            // Total is the patterned base flows plus all unit-load flows at time tm.
            return flowo;
        }
        /// <summary>
        /// Writes the entry for funcName, flushes it, and then disposes the shared static timer, so
        /// FuncTimer needs a new timer before anything is logged again.
        /// </summary>
        public static void LogPerformance(string funcName)
        {
            m_codeTimer.Log(funcName);
            m_codeTimer.Flush();
            m_codeTimer.Dispose();
        }
        /// <summary>
        /// Swaps X and Y on every point in place, writing each swapped Point back into the list so
        /// the change is kept.
        /// </summary>
        public static void reverseCurveXY(ArrayList aCurve)
        {
            Point pt = new Point();
            for (int i = 0, n = aCurve.Count; i < n; i++)
            {
                pt = (Point)aCurve[i];
                double x = pt.X;
                double y = pt.Y;
                double tx = pt.X;
                pt.X = y;
                pt.Y = tx;
                aCurve[i] = pt;
            }
        }
        #endregion

        /// <summary>
        /// Exposes the shared static timer used by LogPerformance; setting it replaces the timer
        /// for all callers.
        /// </summary>
        public static HmCodeTimer FuncTimer
        {
            get { return m_codeTimer; }
            set { m_codeTimer = value; }
        }
        /// <summary>
        /// Bisects aFunction for a zero between aMin and aMax to tolerance Tol; the bracket is set
        /// from the two bounds given, not searched for.
        /// </summary>
        public static double OneDFunctionRootSolver(IOneDimensionalFunction aFunction,
                                                    double aMin, double aMax, double Tol)
        {
            RootFindBisect rf = new RootFindBisect();
            ZeroBracket bracket = new ZeroBracket(aFunction);
            bracket.AssignMinMax(aMin, aMax);
            double rfx = rf.Solve(bracket, Tol);
            return rfx;
        }

        #region static ######
        /// <summary>
        /// Created once, when the type is first used, writing to a fixed file path; it is shared by
        /// all callers.
        /// </summary>
        static private HmCodeTimer m_codeTimer = new HmCodeTimer("c:\\Temp\\GVFPerformance.txt");

        #endregion
    }
    #endregion

    /// <summary>
    /// This class enables one to compute SW depth given EGL_up
    /// </summary>
    public class EGLFunction : IOneDimensionalFunction
    {
        /// <summary>
        /// Stores the downstream energy grade and the loss to be matched; no computation happens
        /// until FGivenX is called.
        /// </summary>
        public EGLFunction(GVFConduit upPipe, double EGLdn, double EGLloss)
        {
            m_EGLdn = EGLdn;
            m_EGLloss = EGLloss;
            m_upPipe = upPipe;
        }
        /// <summary>
        /// Residual for a trial upstream depth; it is zero when the upstream energy grade equals
        /// the downstream energy grade plus the loss, so a root finder searches upstream depths for
        /// that balance.
        /// </summary>
        public double FGivenX(double upDepthTrial)
        {
            m_upDepth = upDepthTrial;
            // The energy grade starts as the pipe's stop invert elevation plus the trial depth.
            double upEGL = m_upPipe.StopInvertElevation + m_upDepth;
            m_upPipe.ConduitSection.FlowDepth = m_upDepth;
            // Sets the section's FlowDepth to each trial, so after solving the section keeps the
            // last depth tried; velocity is discharge over the area at that depth.
            double upVel = m_upPipe.ConduitSection.FlowDischarge / m_upPipe.ConduitSection.ComputeFlowAreaGivenDepth();
            // Velocity squared over 64.348 is the velocity head added to the energy grade.
            double upVelHead = upVel * upVel / 64.348;
            upEGL += upVelHead;
            // Positive when the trial depth is too high, negative when it is too low, which gives
            // the sign change bisection needs.
            return upEGL - m_EGLdn - m_EGLloss;
        }

        #region private data members
        /// <summary>
        /// Last trial depth passed to FGivenX.
        /// </summary>
        private double m_upDepth;
        private double m_EGLdn, m_EGLloss;
        private GVFConduit m_upPipe;
        #endregion
    }
}
