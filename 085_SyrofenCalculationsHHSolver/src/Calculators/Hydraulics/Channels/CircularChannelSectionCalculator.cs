/*
 * Computes the hydraulics of a circular pipe or channel. LoadChannelDataImpl copies the diameter
 * into the shared CalcDataType and registers the cross-section. ComputeImpl fills one rating-curve
 * row by solving for flow at a given depth, or for depth at a given flow. The geometry comes from
 * CHANgetGeometryCIR, which uses circular-segment formulas. Each call writes its area, wetted
 * perimeter, top width and hydraulic depth back into Qp before SolveFlow or the output routines
 * read them.
 */
namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Channels
{
    using System;

    using Support = Syrofen.Calculations.HHSolver.Support.Hydraulics.Channels;
    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Calculations.HHSolver.Support;
    using Syrofen.Hydraulics.UniformFlowSections;

    public class CircularChannelSectionCalculator : ChannelSectionCalculatorBase
    {
        #region Constructors

        public CircularChannelSectionCalculator(object uid, IChannel channel)
            : base(uid, channel)
        {
        }

        #endregion

        #region ChannelSectionCalculatorBase Implementations

        /// <summary>
        /// The channel type and diameter are set on Qp before XsectionInputCalcs runs, so that call
        /// sees the circular data.
        /// </summary>
        protected override void LoadChannelDataImpl(CalcDataType Qp)
        {
            Qp.mChanType = Constants.Glo_CHNcircular;
            Qp.MDiam = CircularChannel.Diameter;

            XsectionInputCalcs(Qp);

            // Constants and output are stored only when NotInCalcPointer is true for
            // Qp.OTL.FormChan. A circular section has no ground points, subsections or roughness
            // table, so empty arrays are passed.
            if (Engine.Current.CalcTableData.NotInCalcPointer(Qp.OTL.FormChan))
            {
                Engine.Current.CalcTableData.StoreXsectionConstants(Qp, xSection);

                ChannelOutput.StoreCrossSectionData(
                    Channel.GetChannelCrossSection(),
                    Qp,
                    xSection,
                    new Support.GroundType[0],
                    new Support.SubSectionType[0],
                    new Support.OthernType[,] { });
            }
        }

        /// <summary>
        /// Generates a new <see cref="FreeSurfaceSection"/> object for a channel section.
        /// </summary>
        protected override FreeSurfaceSection NewSection()
        {
            return new CircularSection(CircularChannel.Diameter);
        }

        /// <summary>
        /// A circle has no horizontal edges, so nEdges and Edge are left unchanged.
        /// </summary>
        protected override void CheckForHorizontalEdges(
            ref int nEdges, ref double[] Edge, int mChanType, int mSolve, double InvertElev, int nGrndPts, double TblMinQ, double TblMin)
        {
            return;
        }

        protected override void ComputeImpl(CalcDataType Qp, ref int nTotalCalcs, int J, int nCalcs)
        {

            // A row is computed only while depth is at most 0.001 above the diameter. For example,
            // with a diameter of 2.0, a depth of 2.0005 is computed but 2.002 is only printed.
            if (Qp.mD < Qp.MDiam + .001)
            {
                switch (Qp.mSolve)
                {
                    case Constants.Glo_SolveQ:
                        // Depths of 0.001 or less are skipped, leaving Qp as it came in.
                        if (Qp.mD > .001)
                        {
                            ComputeImpl(Qp);
                        }
                        break;

                    case Constants.Glo_SolveD:
                        if (Qp.mQchn > .001)
                        {
                            SolveDepth(Qp);
                        }
                        else
                        {
                            // With flow at or below 0.001, SetQpZero clears the row and the water
                            // surface is set to the invert.
                            double dummyQ=0;
                            SetQpZero(Qp, ref dummyQ);
                            Qp.mElev = Qp.mIE;
                        }
                        break;

                }

                // If the surface is more than 0.001 above the channel top, no rating row is added.
                // Only surfaces more than 0.01 above the top are printed, so a surface 0.005 above
                // the top produces no output at all.
                if (Qp.mD >= 0 && Qp.mElev > Qp.mTopChn + .001 && !Qp.mNoPrint)
                {
                    if (Qp.mElev > Qp.mTopChn + .01)
                    {
                        Engine.Current.CalcTableData.PrintPlotVar(-1, Qp, ref nTotalCalcs);
                    }
                }
                else
                {
                    if (!Qp.mNoPrint)
                    {
                        // A full pipe gives a hydraulic depth of double.MaxValue, which fails this
                        // test. The hydraulic depth and the last column are then written as NaN.
                        if ((Qp.mHd < 9.999999e+06))
                        {
                            ChannelOutput.AddRatingCurveRow(Qp.mSegNo, Qp.mElev, Qp.mD, Qp.mN, Qp.mQchn, Qp.mV, Qp.mV, Qp.mA, Qp.mTopWidth, Qp.mWP, Qp.mHd, Qp.mF);
                        }
                        else
                        {
                            ChannelOutput.AddRatingCurveRow(Qp.mSegNo, Qp.mElev, Qp.mD, Qp.mN, Qp.mQchn, Qp.mV, Qp.mV, Qp.mA, Qp.mTopWidth, Qp.mWP, double.NaN, double.NaN);
                        }
                        Engine.Current.CalcTableData.PrintPlotVar(-1, Qp, ref nTotalCalcs);
                    }
                }
            }
            else if (!Qp.mNoPrint)
            {
                Engine.Current.CalcTableData.PrintPlotVar(-1, Qp, ref nTotalCalcs);
            }
        }

        /// <summary>
        /// Compute the flow for circular channel at specific depth
        /// </summary>
        protected override void ComputeImpl(CalcDataType Qp)
        {
            CHANgetQcirc(Qp);
        }

        protected override void CheckConvergence(
            CalcDataType Qp,
            double qTemp,
            int nTrials,
            int MaxTrials)
        {
            // Only a non-converged solve whose surface is above the top is flagged: TWerr becomes
            // -1, depth -1 and elevation 0. In every other case Qp is left as it is.
            if (nTrials >= MaxTrials)
            {
                if (Qp.mElev > Qp.mTopChn)
                {
                    Qp.OTL.TWerr = -1;
                    Qp.mD = -1;
                    Qp.mElev = 0;
                }
            }
        }

        #endregion

        private void CHANgetQcirc(CalcDataType Qp)
        {
            // The geometry is written into Qp before SolveFlow is called.
            CHANgetGeometryCIR(Qp.mD, Qp.MDiam, ref Qp.mA,
                                ref Qp.mTopWidth, ref Qp.mWP, ref Qp.mHd, ref Qp.OTL.Afull, ref Qp.OTL.Radius);
            SolveFlow(Qp);

        }

        private void CHANgetGeometryCIR(double Depth, double Diam, ref double Area,
                                        ref double TopW, ref double Wp, ref double HydD, ref double AreaFull, ref double Radius)
        {
            Radius = Diam / 2;
            AreaFull = (Math.PI * Math.Pow(Diam, 2)) / 4;

            // Depth is rounded to four decimals before the comparison. With a diameter of 1, a
            // depth of 0.99996 rounds to 1.0000 and is treated as full, with zero top width.
            if (Math.Round(Depth, 4, MidpointRounding.AwayFromZero) >= Diam)
            {
                Area = AreaFull;
                Wp = Math.PI * Diam;
                TopW = 0.0;
                HydD = double.MaxValue;
                return;
            }
            double y = Depth - Radius;          // Distance from center point of circle to water surface
            if (y > Radius)                     // Check to make sure y doesn't exceed radius
                y = Radius;
            double x2 = 0.0;                      // Half of the top width
            double longLine = 0.0;                // Area of the circular segment cut off by the water surface line
            double epsilon=0.0001;

            // x2 holds the absolute distance from the centre to the surface. Sqrt(R² - x2²) is the
            // half chord, and atan2 of it over x2 is the half-angle of the segment.
            x2 = Math.Abs(y);       // See above
            epsilon= 0.0001;

            // A surface within 0.0001 of the centre is treated as exactly half full.
            if (Math.Abs(y) <= epsilon)
            {
                Area = (Math.PI * Math.Pow(Diam, 2)) / 8;   // 0.5 * pi * r^2
                Wp = (Math.PI * Diam) / 2;                  // pi * r
            }
            else if (y < epsilon)
            {
                // Worked example with R = 1 and depth 0.5: x2 = 0.5, half chord 0.866, angle
                // 1.0472. Area = 1.0472 - 0.4330 = 0.6142 and Wp = 2.0944. Top width is then 1.732
                // and hydraulic depth 0.3546.
                if (Depth > 0)
                {
                    // <1/2 full
                    Area = (Math.Pow(Radius, 2)) * Math.Atan2(Math.Sqrt(Math.Pow(Radius, 2) - Math.Pow(x2, 2)), x2) -
                             (x2 * Math.Sqrt(Math.Pow(Radius, 2) - Math.Pow(x2, 2)));
                    // Above equation is the area of the slice: 2 * (Area - Right Triangle)
                    Wp = Radius * 2 * Math.Atan2(Math.Sqrt(Math.Pow(Radius, 2) - Math.Pow(x2, 2)), x2);
                }
                else
                {
                    // At zero or negative depth everything is zeroed. The method returns early,
                    // before the top-width division.
                    Area = 0;
                    Wp = 0;
                    TopW = 0;
                    HydD = 0;
                    return;     // ERROR occurs otherwise
                }
            }
            else
            {
                // >1/2 full

                longLine = ((Math.Pow(Radius, 2)) * Math.Atan2(Math.Sqrt(Math.Pow(Radius, 2) - Math.Pow(x2, 2)), x2) -
                             (x2 * Math.Sqrt(Math.Pow(Radius, 2) - Math.Pow(x2, 2))));
                // Slice of the area = 2 * (Area - Right Triangle)
                Area = AreaFull - longLine;
                // Above half full, the dry segment is subtracted from the full area, and the
                // wetted angle is pi minus the half-angle. With R = 1 and depth 1.5: Area = 3.1416
                // - 0.6142 = 2.5274 and Wp = 2 × (pi - 1.0472) = 4.1888.
                Wp = Radius * 2 * (Math.PI - Math.Atan2(Math.Sqrt(Math.Pow(Radius, 2) - Math.Pow(x2, 2)), x2));
            }
            TopW = 2 * Math.Sqrt(Math.Pow(Radius, 2) - Math.Pow(x2, 2));
            HydD = Area / TopW;
        }

        #region Convenience Properties

        /// <summary>
        /// The as-cast gives null when Channel does not implement IChannelCircular.
        /// </summary>
        private IChannelCircular CircularChannel { get { return Channel as IChannelCircular; } }

        #endregion

    } // end, class CircularChannelSectionCalculator

} // end, namespace Channels
