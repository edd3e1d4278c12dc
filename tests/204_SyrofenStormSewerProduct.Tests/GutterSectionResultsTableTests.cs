/*
 * Checks the gutter section results table and the gutter's result field without running an
 * analysis. The first test builds the section data from a two-point polyline with no result
 * sources, then reads the table's field definitions. The second wires mocked input and result
 * fields into a GutterDataResultField whose scenario comes from a captured local. Changing that
 * local between two reads shows whether the field asks for the current scenario on each read.
 */
using Moq;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Adapting;
using Syrofen.StormSewerProduct.EditorModel.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The gutter section results table: before a run the gutter's section data (202) hands placeholder
    // result fields, and the product's table shows them read-only with the storm-sewer formatters.
    public class GutterSectionResultsTableTests
    {
        /// <summary>
        /// With no results, the table still has six columns and every one is read-only. The first
        /// column is the distance, shown in feet, and its default of "0.00" gives the two-decimal
        /// format.
        /// </summary>
        [Fact]
        public void ResultColumnsAreReadOnlyAndTheDistanceShowsInFeetWithTwoDecimals()
        {
            // Two input rows (any collection gives the row count) and no results yet.
            ICollectionFieldListManager input = new GeometryPolylinePointCollection(
                new[] { new GeometryPoint(0, 0), new GeometryPoint(3, 0) }, UnitConversionManager.UnitIndex.Feet, UnitConversionManager.UnitIndex.Feet);
            // Only the input collection is supplied, so the row count comes from its two points
            // while the other sources stay null.
            GutterSectionDataCollectionFieldListManager sections =
                new GutterSectionDataCollectionFieldListManager(input, null, (ICollectionFieldListManager)null, 1, 1);
            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());

            GutterSectResultsTableEditorModel table = new GutterSectResultsTableEditorModel(sections, "GutterResults", formats, null);

            Assert.Equal(6, table.FieldDefinitions.Count);
            foreach (FieldDefinitionBase definition in table.FieldDefinitions)
                Assert.True(definition.ReadOnly);
            // The cast holds only while the first definition is a unitized one. If the column
            // order changes, this line throws InvalidCastException instead of failing an
            // assertion.
            UnitizedDomainFieldDefinition distance = (UnitizedDomainFieldDefinition)table.FieldDefinitions[0];
            Assert.Equal(Unit.Feet, distance.DisplayUnit);
            Assert.Equal("0.00", distance.DefaultValue);
        }

        [Fact]
        public void AfterASwitchOfScenarioTheSectionsOfAGutterShowTheResultsOfTheNewScenario()
        {
            // The scenario lambda below reads this local each time it is called. Assigning the
            // local later switches the scenario without rebuilding the gutter field.
            int scenario = 1;
            Mock<ICollectionFieldListManager> input = new Mock<ICollectionFieldListManager>();
            input.Setup(m => m.Count).Returns(1);
            Mock<IField> inputField = new Mock<IField>();
            inputField.Setup(f => f.GetValue(7)).Returns(input.Object);
            IField[] depths = { new Mock<IField>().Object, new Mock<IField>().Object };
            Mock<IResultTimeVariantField> resultField = new Mock<IResultTimeVariantField>();
            // Each call builds a fresh result collection whose depth field depends on the scenario
            // at that moment: scenario 1 gives depths[0] and scenario 2 gives depths[1]. If the
            // gutter field reused its first collection, the second read would still return
            // depths[0].
            resultField.Setup(f => f.GetValue(7)).Returns(() =>
            {
                Mock<ICollectionFieldListManager> results = new Mock<ICollectionFieldListManager>();
                results.Setup(m => m.Count).Returns(1);
                results.Setup(m => m.Field(It.IsAny<string>())).Returns(depths[scenario - 1]);
                return results.Object;
            });
            Mock<IDomainDataSet> dataSet = new Mock<IDomainDataSet>();
            // Any scenario id is answered with a bare mock scenario, so the test does not depend
            // on which id the field asks for.
            dataSet.Setup(d => d.ScenarioManager.Element(It.IsAny<int>())).Returns(new Mock<IScenario>().Object);
            GutterDataResultField gutter = new GutterDataResultField(inputField.Object, new Mock<IField>().Object, resultField.Object, dataSet.Object, () => scenario);

            // The first read under scenario 1 lets the field fill any cache it keeps. The
            // assertion after the switch then catches a stale result.
            gutter.GetValue(7);
            scenario = 2;
            ICollectionFieldListManager sections = (ICollectionFieldListManager)gutter.GetValue(7);

            Assert.Same(depths[1], sections.Field("GutterSectionsResults_Depth"));
        }
    }
}
