/*
 * Open-channel cross sections share this compute step. Solve mode 1 turns a given depth into flow,
 * and solve mode 2 solves depth for a given flow. After either, the result goes to one of two
 * outputs. If the water rises above the channel top, a flooded plot row is printed. Otherwise a
 * rating-curve row and a normal plot row are recorded. By default, flow comes from trapezoid
 * geometry passed to the inherited SolveFlow. Subclasses change the section type by overriding the
 * depth-to-flow step.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Channels;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Channels
{
    public abstract class OpenChannelSectionCalculatorBase : ChannelSectionCalculatorBase
    {
        public OpenChannelSectionCalculatorBase(object uid, IChannel channel) : base(uid, channel)
        { }

        /// <summary>
        /// Both branches skip near-zero inputs: a depth or flow of 0.001 or less is not solved.
        /// </summary>
        protected override void ComputeImpl(CalcDataType Qp, ref int nTotalCalcs, int J, int nCalcs)
        {
            
            switch (Qp.mSolve)
            {
                case 1:
                    if (Qp.mD > 0.001)
                        ComputeImpl(Qp);
                    break;

                case 2:
                    if (Qp.mQchn > 0.001)
                    {
                        SolveDepth(Qp);
                    }
                    else
                    {
                        // With no flow, the section is zeroed and the water surface is placed at
                        // the invert elevation mIE.
                        double subcriticalConditions = 0.0;
                        SetQpZero(Qp, ref subcriticalConditions);

                        Qp.mElev = Qp.mIE;
                    }

                    break;
            }

            // Water counts as flooded only when it is more than 0.001 above the channel top.
            // Between 0.001 and 0.01 above the top, nothing is printed at all.
            if ((Qp.mD >= 0) && (Qp.mElev > Qp.mTopChn + 0.001) && (!Qp.mNoPrint))      // top of the cross section is at or under the grade
            {
                if (Qp.mElev > Qp.mTopChn + 0.01)
                    Engine.Current.CalcTableData.PrintPlotVar(-1, Qp, ref nTotalCalcs);
            }
            else if (!Qp.mNoPrint)   // Not Flooded
            {
                // A hydraulic depth of 9999999 or more is written as NaN. The same applies to mF,
                // the last column.
                if (Qp.mHd < 9999999)
                {
                    ChannelOutput.AddRatingCurveRow(Qp.mSegNo, Qp.mElev, Qp.mD, Qp.mN, Qp.mQchn, Qp.mV, Qp.mV, Qp.mA, Qp.mTopWidth, Qp.mWP, Qp.mHd, Qp.mF);
                }
                else
                {
                    ChannelOutput.AddRatingCurveRow(Qp.mSegNo, Qp.mElev, Qp.mD, Qp.mN, Qp.mQchn, Qp.mV, Qp.mV, Qp.mA, Qp.mTopWidth, Qp.mWP, double.NaN, double.NaN);
                }

                Engine.Current.CalcTableData.PrintPlotVar(0, Qp, ref nTotalCalcs);
            }
        }

        /// <summary>
        /// Depth-to-flow step used by mode 1, and assumed to be used by the inherited depth solver.
        /// Subclasses replace it for other shapes.
        /// </summary>
        protected override void ComputeImpl(CalcDataType Qp)
        {
            CHANgetQtrapz(Qp);
        }

        /// <summary>
        /// Failure is flagged only when the trial limit is reached and the elevation is still above
        /// the channel top. Depth -1, elevation 0 and TWerr -1 then serve as error markers.
        /// </summary>
        protected override void CheckConvergence(CalcDataType Qp, double qTemp, int nTrials, int MaxTrials)
        {
            if (nTrials >= MaxTrials && Qp.mElev > Qp.mTopChn)      // Failure to converge 
            {
                Qp.OTL.TWerr = -1;
                Qp.mD = -1;                                        // Error handling
                Qp.mElev = 0;                                      // Error handling
            }
        }

        protected override void CheckForHorizontalEdges(ref int nEdges, ref double[] Edge, int mChanType, int mSolve, double InvertElev, int nGrndPts, double TblMinQ, double TblMin)
        {
            switch (mSolve)
            {
                // In mode 1, a table minimum within 0.01 of the invert is raised to invert + 0.01.
                // This leaves a single edge.
                case 1:
                    if (TblMin <= InvertElev + 0.01)
                    {                                                        //  Remove horizontal edge at invert
                        Edge[1] = InvertElev + 0.01;
                        nEdges = 1;
                    }
                    break;

                case 2:
                    // In mode 2, the single edge is a depth of 0.01.
                    Edge[1] = 0.01;           // min Q inverts to Depth = 0.01 
                    nEdges = 1;
                    break;
            }
        }

        private void CHANgetQtrapz(CalcDataType Qp)
        {
            CHANgetGeometryTRAPZ(Qp.mD, Qp.mRss, Qp.mLss, Qp.mBaseWidth, out Qp.mA, out Qp.mTopWidth, out Qp.mWP, out Qp.mHd);
            SolveFlow(Qp);
        }

        /// <summary>
        /// Example with depth 2, Rss 2, Lss 1 and base 3. TopW = 4 + 3 + 2 = 9. Wp = 3 + √8 + √20 ≈
        /// 10.30. Area = 6 + 4 + 2 = 12. HydD = 12/9 ≈ 1.33.
        /// </summary>
        private void CHANgetGeometryTRAPZ(double Depth, double Rss, double Lss, double BaseW, out double Area,
                                          out double TopW, out double Wp, out double HydD)
        {
            // Calculates hydraulic elements from channel data
            double      YRSS;
            double      YLSS;
            double      TYRSS;
            double      WUP2;

            TYRSS = Rss * Depth;
            YLSS = Lss * Depth;
            TopW = TYRSS + BaseW + YLSS;
            WUP2 = System.Math.Sqrt(System.Math.Pow(Depth, 2.0) + System.Math.Pow(YLSS, 2.0));
            YRSS = System.Math.Sqrt(System.Math.Pow(Depth, 2.0) + System.Math.Pow(TYRSS, 2.0));
            Wp = WUP2 + YRSS + BaseW;
            Area = Depth*BaseW + 0.5*TYRSS*Depth + 0.5*YLSS*Depth;
            HydD = Area/TopW;
        }
    }
}
