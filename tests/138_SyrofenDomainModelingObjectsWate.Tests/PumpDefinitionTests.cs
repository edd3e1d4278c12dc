/*
 * Makes pump definitions in a new WaterModel, entering heads in feet and flows in cubic feet per
 * second through each field's working unit. Each test then runs a design-point, multiple-point or
 * efficiency calculator on a definition ID. It checks the fitted coefficients a and c, the
 * computed flow, head and efficiency arrays, or the maximum flow. NewDesignPointDefinition,
 * NewMultiplePointDefinition and SetUS write the inputs. HeadAt reads a head off the computed
 * arrays by linear interpolation.
 */
using System;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Domain.ModelingObjects.Water.Tests
{
    /// <summary>
    /// Pump curves fitted by the pump definition calculators, which work in feet and cubic feet
    /// per second; the values are stored in the model in metres and cubic metres per second.
    /// </summary>
    public class PumpDefinitionTests
    {
        [Fact]
        public void DesignPointCurveRunsFromFourThirdsOfTheHeadToTwiceTheFlow()
        {
            using (WaterModel model = new WaterModel())
            {
                IdahoDomainDataSet dataSet = model.Source.IdahoDomainDataSet;
                ISupportElementManager definitions = dataSet.IdahoPumpDefinitionElementManager;
                int id = definitions.Add();
                ((IEditField)definitions.SupportElementField("PumpDefinitionType")).SetValue(id, (int)PumpDefinitionTypeEnum.DesignPointType);
                SetUS(definitions, id, "DesignHead", 100.0);
                SetUS(definitions, id, "DesignDischarge", 2.0);

                IPumpDefinitionCalculator calculator = new PumpDefinitionDesignPointCalculator(definitions);
                // Compute returns true once a curve is fitted for this definition; no second
                // argument is passed.
                Assert.True(calculator.Compute(id, null));
                // Head 100 ft at 2 cfs. The expected values fit a curve head = a − b·flow^c, where
                // a is 4/3 of the design head, 133.33. With c = 2, b = (133.33 − 100)/2² ≈ 8.33,
                // so the head at 1 cfs is 133.33 − 8.33 = 125.
                Assert.Equal(400.0 / 3, calculator.a, 6);
                Assert.Equal(2.0, calculator.c, 6);
                // HeadAt interpolates linearly between computed points, hence the check to one
                // decimal.
                Assert.Equal(125.0, HeadAt(calculator, 1.0), 1);
                double[] flows = calculator.GetFlowField().GetFlow();
                // The last flow point is twice the design discharge: 2 × 2 = 4.
                Assert.Equal(4.0, flows[flows.Length - 1], 2);
            }
        }

        [Fact]
        public void ThreeMadePointsAreFittedByTheMultiplePointCurve()
        {
            using (WaterModel model = new WaterModel())
            {
                IdahoDomainDataSet dataSet = model.Source.IdahoDomainDataSet;
                ISupportElementManager definitions = dataSet.IdahoPumpDefinitionElementManager;
                // Points (0, 150), (2, 100) and (3, 40), as cfs and feet.
                int id = NewMultiplePointDefinition(dataSet, new[] { 0.0, 2.0, 3.0 }, new[] { 150.0, 100.0, 40.0 });

                IPumpDefinitionMultiplePointCalculator calculator = new PumpDefinitionMultiplePointCalculator(definitions);
                Assert.True(calculator.Compute(id, null));
                Assert.True(calculator.CoefficientsComputed);
                // With head = a − b·flow^c and a = 150 at zero flow, the other points give b·2^c =
                // 50 and b·3^c = 110. So 1.5^c = 110/50 and c = ln 2.2 / ln 1.5 ≈ 1.94.
                double c = Math.Log(110.0 / 50) / Math.Log(1.5);
                Assert.Equal(150.0, calculator.a, 3);
                Assert.Equal(c, calculator.c, 3);
                Assert.Equal(100.0, HeadAt(calculator, 2.0), 1);
                // b = 50/2^c, so at 2.5 cfs the head is 150 − 50·(2.5/2)^c, which lies between the
                // 100 and 40 of the entered points.
                Assert.Equal(150 - 50 * Math.Pow(2.5 / 2, c), HeadAt(calculator, 2.5), 1);
            }
        }

        [Fact]
        public void PumpDefinitionWithNoPointsGivesNoCurve()
        {
            using (WaterModel model = new WaterModel())
            {
                IdahoDomainDataSet dataSet = model.Source.IdahoDomainDataSet;
                // Empty arrays leave the curve list with no rows.
                int id = NewMultiplePointDefinition(dataSet, new double[0], new double[0]);

                IPumpDefinitionCalculator calculator = new PumpDefinitionMultiplePointCalculator(dataSet.IdahoPumpDefinitionElementManager);
                // With no rows nothing is fitted: Compute and PumpCurveComputed are false, the
                // head field is null and the maximum flow falls back to 0.
                Assert.False(calculator.Compute(id, null));
                Assert.False(calculator.PumpCurveComputed);
                Assert.Null(calculator.GetHeadField());
                Assert.Equal(0.0, calculator.ComputeMaximumBEPFlow(id));
            }
        }

        [Fact]
        public void MaximumFlowOfASecondDefinitionComesFromItsOwnCurve()
        {
            using (WaterModel model = new WaterModel())
            {
                IdahoDomainDataSet dataSet = model.Source.IdahoDomainDataSet;
                ISupportElementManager definitions = dataSet.IdahoPumpDefinitionElementManager;
                // Two design flows, 2 and 5 cfs, at the same head, so their maximum flows (twice
                // the design flow) differ.
                int first = NewDesignPointDefinition(definitions, 100.0, 2.0);
                int second = NewDesignPointDefinition(definitions, 100.0, 5.0);

                IPumpDefinitionCalculator calculator = new PumpDefinitionDesignPointCalculator(definitions);
                Assert.True(calculator.Compute(first, null));
                // 4 = 2 × 2, from the curve Compute has just fitted.
                Assert.Equal(4.0, calculator.ComputeMaximumBEPFlow(first), 6);
                // The curve already computed belongs to the first definition; the second one's
                // maximum flow is twice its own design flow.
                Assert.Equal(10.0, calculator.ComputeMaximumBEPFlow(second), 6);
            }
        }

        [Fact]
        public void EfficiencyPointsEnteredOutOfFlowOrderGetNoZeroPointInside()
        {
            using (WaterModel model = new WaterModel())
            {
                IdahoDomainDataSet dataSet = model.Source.IdahoDomainDataSet;
                ISupportElementManager definitions = dataSet.IdahoPumpDefinitionElementManager;
                int id = definitions.Add();
                // Flows are entered out of order: 3 cfs with 60, then 1 cfs with 50.
                IEditField curveField = (IEditField)definitions.SupportElementField("DischargeEfficiencyCurve");
                ICollectionFieldListManager curve = (ICollectionFieldListManager)curveField.GetValue(id);
                IUnitizedField flow = (IUnitizedField)curve.Field("DischargeEfficiencyCurve_Discharge");
                IUnitizedField efficiency = (IUnitizedField)curve.Field("DischargeEfficiencyCurve_Efficiency");
                // Only the flow field gets a working unit; efficiency is set in the field's
                // default unit.
                flow.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                double[] flows = { 3.0, 1.0 };
                double[] efficiencies = { 60.0, 50.0 };
                for (int i = 0; i < flows.Length; i++)
                {
                    int row = curve.Add();
                    ((IEditField)flow).SetValue(row, flows[i]);
                    ((IEditField)efficiency).SetValue(row, efficiencies[i]);
                }
                // The edited list is written back to the definition through its field.
                curveField.SetValue(id, curve);

                // The maximum flow 2 lies inside the entered points, so no point is added for it.
                IEfficiencyCurveCalculator calculator = new EfficiencyCurveMultiplePointCalculator(definitions);
                // The result is sorted by flow and starts with a zero-efficiency point at zero
                // flow: 0, 1, 3.
                Assert.True(calculator.Compute(id, 0.0, 2.0));
                Assert.Equal(new[] { 0.0, 1.0, 3.0 }, calculator.GetEfficiencyFlowField().GetFlow());
                double[] curveEfficiencies = calculator.GetEfficiencyField().GetEfficiency();
                Assert.Equal(0.0, curveEfficiencies[0]);
                // Efficiency rises along the sorted flows, as the entered pairs do, with the lower
                // value at 1 cfs and the higher at 3 cfs.
                Assert.True(curveEfficiencies[1] > 0 && curveEfficiencies[2] > curveEfficiencies[1]);
            }
        }

        /// <summary>
        /// Adds a design-point definition with its head in feet and flow in cubic feet per second,
        /// and returns its ID.
        /// </summary>
        private static int NewDesignPointDefinition(ISupportElementManager definitions, double head, double flow)
        {
            int id = definitions.Add();
            ((IEditField)definitions.SupportElementField("PumpDefinitionType")).SetValue(id, (int)PumpDefinitionTypeEnum.DesignPointType);
            SetUS(definitions, id, "DesignHead", head);
            SetUS(definitions, id, "DesignDischarge", flow);
            return id;
        }

        /// <summary>
        /// Adds a multiple-point definition with one curve row per head, each paired with the flow
        /// at the same index. A flows array shorter than heads throws IndexOutOfRangeException, and
        /// extra flows are ignored.
        /// </summary>
        private static int NewMultiplePointDefinition(IdahoDomainDataSet dataSet, double[] flows, double[] heads)
        {
            // The active scenario's EpaNetEngine options are set first: multi-point interpolation
            // off and engine compatibility V8iSS2.
            int calculationOptionsID = ((IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID)).CalculationOptionsID("EpaNetEngine");
            ICalculationOptionsManager options = dataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
            ((IEditField)options.CalculationOptionsField("EpaNetEngine_UseMultiPointPumpInterpolation")).SetValue(calculationOptionsID, false);
            ((IEditField)options.CalculationOptionsField("EngineCompatibility")).SetValue(calculationOptionsID, (int)EpaNetEngine_EngineCompatibilityEnum.V8iSS2);

            ISupportElementManager definitions = dataSet.IdahoPumpDefinitionElementManager;
            int id = definitions.Add();
            ((IEditField)definitions.SupportElementField("PumpDefinitionType")).SetValue(id, (int)PumpDefinitionTypeEnum.MultiplePointType);
            IEditField curveField = (IEditField)definitions.SupportElementField("PumpCurve");
            ICollectionFieldListManager curve = (ICollectionFieldListManager)curveField.GetValue(id);
            IUnitizedField head = (IUnitizedField)curve.Field("PumpCurve_Head");
            IUnitizedField flow = (IUnitizedField)curve.Field("PumpCurve_Discharge");
            // Working units are set on the field objects before any row is written, so the values
            // below are taken as feet and cfs.
            head.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            flow.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
            for (int i = 0; i < heads.Length; i++)
            {
                int row = curve.Add();
                ((IEditField)head).SetValue(row, heads[i]);
                ((IEditField)flow).SetValue(row, flows[i]);
            }
            curveField.SetValue(id, curve);
            return id;
        }

        /// <summary>
        /// Sets a value in US units: a name ending in Head is taken in feet, and any other name in
        /// cubic feet per second.
        /// </summary>
        private static void SetUS(ISupportElementManager definitions, int id, string name, double value)
        {
            IUnitizedField field = (IUnitizedField)definitions.SupportElementField(name);
            field.WorkingUnitIndex = name.EndsWith("Head") ? UnitConversionManager.UnitIndex.Feet : UnitConversionManager.UnitIndex.CubicFeetPerSecond;
            ((IEditField)field).SetValue(id, value);
        }

        /// <summary>
        /// The head of the computed curve at a flow, read between the two curve points around it.
        /// </summary>
        private static double HeadAt(IPumpDefinitionCalculator calculator, double flow)
        {
            // Heads and flows are parallel arrays of the computed curve.
            double[] heads = calculator.GetHeadField().GetHead();
            double[] flows = calculator.GetFlowField().GetFlow();
            for (int i = 1; i < flows.Length; i++)
            {
                // The product is zero or negative only when the flow lies between the two points
                // or on one of them. A segment with equal flows is skipped, which avoids a
                // division by zero. For neighbouring points (2, 100) and (3, 40), a flow of 2.5
                // gives 100 + (−60)(0.5)/1 = 70.
                if ((flows[i - 1] - flow) * (flows[i] - flow) <= 0 && flows[i] != flows[i - 1])
                    return heads[i - 1] + (heads[i] - heads[i - 1]) * (flow - flows[i - 1]) / (flows[i] - flows[i - 1]);
            }
            // A flow outside every segment, such as one above the last curve point, has no head.
            throw new ArgumentOutOfRangeException(nameof(flow));
        }
    }
}
