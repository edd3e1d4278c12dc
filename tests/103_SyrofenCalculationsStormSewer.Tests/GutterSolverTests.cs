using System;
using System.Collections.Generic;

using Syrofen.Calculations.StormSewer.Hydraulics.Gutters;
using Syrofen.Calculations.StormSewer.Hydraulics.Gutters.SectionSolvers;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Domain.Physical;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.StormSewer.Tests
{
    /// <summary>
    /// The gutter (spread) hydraulics of the storm-sewer engines: a gutter link whose sections are
    /// given by points, solved at one time step for the flow at each section's station.
    /// </summary>
    public class GutterSolverTests
    {
        // The flow along the gutter grows by 0.5 cfs per 100 ft from 1 cfs at its start.
        private class LinearFlow : IGutterFlowData
        {
            public double ComputeFlowAtStation(double station, int timeStepIndex = 0)
            {
                return 1.0 + station / 200.0;
            }
        }

        // A V-shaped street section 20 ft wide, 1 ft deep at its edges (cross slope 0.1).
        private static GutterData.IrregularGutter VSection(double station)
        {
            GutterData.IrregularGutter section = new GutterData.IrregularGutter();
            section.Station = station;
            section.LongitudinalSlope = 0.01;
            section.Roughness = 0.016;
            section.Points = new List<GeometryPoint> { new GeometryPoint(0, 1), new GeometryPoint(10, 0), new GeometryPoint(20, 1) };
            return section;
        }

        [Fact]
        public void SolvesEachSectionOfAGutterForTheFlowAtItsStation()
        {
            GutterData gutter = new GutterData { ID = 40, StartID = 1, StopID = 2, Roughness = 0.016, Length = 200 };
            gutter.AppendSections(VSection(0), VSection(200));

            IGutterLinkDynamicResultRecord result = new NonPrismaticGutterSolver().CalculateGutterAtTime(gutter, new LinearFlow(), 0);

            Assert.Equal(40, result.HmiID);
            Assert.Equal(2, result.GutterSections.Length);
            IGutterSectionDynamicResultRecord first = result.GutterSections[0], last = result.GutterSections[1];
            Assert.Equal(1.0, first.Flow, 6);
            Assert.Equal(2.0, last.Flow, 6);
            // The spread is the water surface's width on the V, and the flow is the velocity times
            // the wetted area; the larger flow downstream runs deeper and wider.
            foreach (IGutterSectionDynamicResultRecord section in result.GutterSections)
            {
                Assert.Equal(20 * section.DepthOut_Computed, section.SpreadOut_Computed, 2);
                double area = 10 * section.DepthOut_Computed * section.DepthOut_Computed;
                Assert.Equal(section.Flow, section.VelocityOut_Computed * area, 2);
            }
            Assert.True(last.DepthOut_Computed > first.DepthOut_Computed);
            // Manning's equation (US units) for the V: Q = 1.486/n * A * R^(2/3) * S^(1/2).
            double y = first.DepthOut_Computed, a = 10 * y * y, p = 2 * Math.Sqrt(100 * y * y + y * y);
            Assert.Equal(1.0, 1.486 / 0.016 * a * Math.Pow(a / p, 2.0 / 3.0) * Math.Sqrt(0.01), 2);
        }

        [Fact]
        public void ConventionalGutterSpreadAndDepthAgreeAndItsTimeStepSolverRefuses()
        {
            GutterData.ConventionalGutter section = new GutterData.ConventionalGutter();
            section.GutterWidth = 2;
            section.GutterCrossSlope = 0.02;
            section.RoadCrossSlope = 0.02;
            section.Roughness = 0.016;
            section.LongitudinalSlope = 0.01;
            IGutterSectionCalculator solver = new GutterSectionSolverFactory().GetSectionCalculatorForGutterShape(section.GutterShape);

            double spread = solver.ComputeSpreadFromFlow(section, 2.0);

            Assert.True(spread > 2);
            // One cross slope throughout: the depth at the curb is the spread times that slope.
            Assert.Equal(spread * 0.02, solver.ComputeDepthFromFlow(section, 2.0), 4);
            Assert.Throws<NotSupportedException>(() => solver.ComputeSectionForFlow(section, 2.0, 0.016));
        }
    }
}
