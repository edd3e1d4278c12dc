using System;
using System.IO;
using Syrofen.Calculations.EnergyCost.StormSewer.PumpDefinitions;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.EnergyCost.StormSewer.Tests
{
    /// <summary>
    /// The SWMM pump curves of a sewer model's pump definitions, as the storm-sewer energy-cost pump
    /// adapter (EnergyCostStormSewerPumpElementAdapter) reads them for a pump's best efficiency flow.
    /// </summary>
    public class SwmmPumpCurveTests : IDisposable
    {
        /// <summary>
        /// A unique SQLite file per test instance, deleted in Dispose after the source is closed.
        /// </summary>
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "model081-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly GenericDataSource source = new GenericDataSource();
        private readonly ISupportElementManager definitions;

        public SwmmPumpCurveTests()
        {
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            // The "Sewer" data set type gets its types from the "PumpDefinitionSchema.txt"
            // resource of the test assembly, which must define the pump-definition curve fields
            // used below.
            IDomainDataSetType type = source.AddDomainDataSetType("Sewer");
            DomainDataSetTypeSchema.AddTypes(type, GetType().Assembly, "PumpDefinitionSchema.txt", null);
            source.EndSchemaEdit();
            // The type is made active before a data set of that type is added.
            source.ActiveDataSetTypeID = type.Id;
            IDomainDataSet dataSet = source.DomainDataSetManager.AddDomainDataSet(type.Id, "Model");
            definitions = dataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);
        }

        public void Dispose()
        {
            source.Close();
            File.Delete(fileName);
        }

        /// <summary>
        /// Each point is written as one curve row, the level in the named level field and point[1]
        /// in the curve's "_Flow" field.
        /// </summary>
        private int AddDefinition(string curveName, string levelName, double[][] points)
        {
            int id = definitions.Add();
            IEditField curveField = (IEditField)definitions.SupportElementField(curveName);
            ICollectionFieldListManager curve = (ICollectionFieldListManager)curveField.GetValue(id);
            foreach (double[] point in points)
            {
                int row = curve.Add();
                ((IEditField)curve.Field(levelName)).SetValue(row, point[0]);
                ((IEditField)curve.Field(curveName + "_Flow")).SetValue(row, point[1]);
            }
            // The edited row collection is set back on the definition's curve field.
            curveField.SetValue(id, curve);
            return id;
        }

        [Fact]
        public void TheBestEfficiencyFlowOfAFlowVolumeCurveIsItsLargestFlow()
        {
            // Flows are 0.5, 2.5 and 1.5; the largest, 2.5 at volume 100, is the expected answer
            // rather than the flow at the last point.
            int id = AddDefinition("PumpFlowVolumeCurve", "PumpFlowVolumeCurve_Volume",
                new[] { new[] { 0, 0.5 }, new[] { 100, 2.5 }, new[] { 200, 1.5 } });

            SwmmPumpDefinitionCalculator calculator = new SwmmPumpDefinitionCalculator(definitions.DomainDataSet, PumpDefinitionTypeEnum.VolumeFlow);

            Assert.Equal(2.5, calculator.ComputeMaximumBEPFlow(id), 6);
        }

        [Fact]
        public void AHeadCurveIsNotASwmmCurve()
        {
            // Only a depth curve is filled, and the calculator is built for MultiplePointType.
            int id = AddDefinition("PumpFlowDepthCurve", "PumpFlowDepthCurve_Depth", new[] { new[] { 1, 3.0 } });

            SwmmPumpDefinitionCalculator calculator = new SwmmPumpDefinitionCalculator(definitions.DomainDataSet, PumpDefinitionTypeEnum.MultiplePointType);

            // That definition type is expected to be out of range for this calculator.
            Assert.Throws<ArgumentOutOfRangeException>(() => calculator.ComputeMaximumBEPFlow(id));
        }
    }
}
