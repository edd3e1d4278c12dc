using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Xunit;
using static Syrofen.CivilStorm.Calculations.SWMM5.Domain.Tests.DynamicModel;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain.Tests
{
    /// <summary>
    /// Gutter spread from SWMM flows (GutterResultSolver, as the inlet result brokers use it): the
    /// gutter of a catch basin in a storm model on SQLite, read through 107's SwmmDataHelper.
    /// </summary>
    public class GutterSpreadTests
    {
        private const double N = 0.016, RoadCrossSlope = 0.02, LongitudinalSlope = 0.01;

        private static int AddCatchBasin(DynamicDomainDataSet dataSet, InletGutterTypeEnum gutterType)
        {
            int id = dataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).Add();
            Set(dataSet, DomainElementType.CatchBasinElementManager, "Physical", "InletGutterType", id, (int)gutterType);
            Set(dataSet, DomainElementType.CatchBasinElementManager, "Physical", "GutterShape", id, (int)GutterShapeTypeEnum.ConventionalGutter);
            Set(dataSet, DomainElementType.CatchBasinElementManager, "Physical", "Physical_DepressedGutter", id, false);
            Set(dataSet, DomainElementType.CatchBasinElementManager, "Physical", "Physical_RoadCrossSlope", id, RoadCrossSlope);
            Set(dataSet, DomainElementType.CatchBasinElementManager, "Physical", "OnGradeType_ManningsN", id, N);
            Set(dataSet, DomainElementType.CatchBasinElementManager, "Physical", "OnGradeType_LongitudinalSlope", id, LongitudinalSlope);
            return id;
        }

        /// <summary>HEC-22's spread of a gutter with one cross slope: T = (Q n / (Ku Sx^1.67 SL^0.5))^0.375, Ku = 0.56.</summary>
        private static double Hec22Spread(double flow)
        {
            return Math.Pow(flow * N / (0.56 * Math.Pow(RoadCrossSlope, 5.0 / 3.0) * Math.Sqrt(LongitudinalSlope)), 3.0 / 8.0);
        }

        [Fact]
        public void TheSpreadOfEachFlowComesFromTheCatchBasinsOwnGutter()
        {
            using (DynamicModel model = DynamicModel.Garvivik())
            {
                DynamicDomainDataSet dataSet = model.Create();
                int catchBasin = AddCatchBasin(dataSet, InletGutterTypeEnum.UserDefined);
                int scenario = dataSet.ScenarioManager.ActiveScenarioID;

                double[] spreads = new GutterResultSolver(dataSet).SolveForSpreadOverTime(catchBasin, scenario, new[] { 0.0, 1.0, 2.5 });

                // No flow gives no spread; the others follow the gutter's cross slope, roughness and slope.
                Assert.Equal(0.0, spreads[0]);
                Assert.Equal(Hec22Spread(1.0), spreads[1], 4);
                Assert.Equal(Hec22Spread(2.5), spreads[2], 4);
            }
        }

        [Fact]
        public void ACatalogGutterWithNoCatalogGutterGivesNoSpread()
        {
            using (DynamicModel model = DynamicModel.Garvivik())
            {
                DynamicDomainDataSet dataSet = model.Create();
                int catchBasin = AddCatchBasin(dataSet, InletGutterTypeEnum.CatalogGutter);

                Assert.True(double.IsNaN(new GutterResultSolver(dataSet).SolveForSpread(catchBasin, dataSet.ScenarioManager.ActiveScenarioID, 1.0)));
            }
        }
    }
}
