/*
 * Checks that the storage component's level-width table editor model builds its columns from curve
 * fields supplied by a mocked field list manager. A helper mocks each field as one object that is
 * a unitized, editable domain field stored in feet, reads 12.3456 on every row and has a field
 * type naming a numeric formatter. The test wires three such fields by name, builds the table with
 * the storm-sewer formatters, then reads back the column order, the level's display unit and the
 * outer width's formatted value.
 */
using Moq;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.EditorModel.Collections.Components.Hydraulics;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The storage component's level-width curve table: its columns are the curve's level, width and
    // outer width fields, found by the CommonFieldNames the table names, each shown with the formatter
    // its field type names. The storm-sewer schema (139) holds no storage component curves yet, so the
    // curve's fields are played here.
    public class StorageComponentCurveTableTests
    {
        private static IField Field(string name, string formatter)
        {
            // One mock takes on the edit and domain field interfaces through As<>, so the single
            // returned object answers as each of them.
            Mock<IUnitizedField> field = new Mock<IUnitizedField>();
            field.SetupGet(f => f.Name).Returns(name);
            field.SetupGet(f => f.StorageUnitIndex).Returns(UnitConversionManager.UnitIndex.Feet);
            // GetValue and GetDoubleValue both return 12.3456 for any row index, so every row
            // reads the same value.
            field.Setup(f => f.GetValue(It.IsAny<int>())).Returns(12.3456);
            field.Setup(f => f.GetDoubleValue(It.IsAny<int>())).Returns(12.3456);
            field.As<IEditField>().SetupGet(f => f.DefaultValue).Returns(0.0);
            Mock<IFieldType> type = new Mock<IFieldType>();
            type.SetupGet(t => t.NumericFormatterName).Returns(formatter);
            field.As<IDomainField>().SetupGet(f => f.FieldType).Returns(type.Object);
            return field.Object;
        }

        private static string Column(StorageComponentLevelWidthTableEditorModel table, int index)
        {
            return ((ColumnDefinition)table.ColumnDefinitions[index]).FieldDefinition.Name;
        }

        [Fact]
        public void TheLevelWidthTableShowsLevelWidthAndOuterWidthWithTheirFieldsFormatters()
        {
            Mock<ICollectionFieldListManager> curve = new Mock<ICollectionFieldListManager>();
            curve.Setup(c => c.Field("LevelWidthCurve_Level")).Returns(Field("LevelWidthCurve_Level", "waterlevel"));
            curve.Setup(c => c.Field("LevelWidthCurve_Width")).Returns(Field("LevelWidthCurve_Width", "length3dp"));
            curve.Setup(c => c.Field("LevelWidthCurve_OuterWidth")).Returns(Field("LevelWidthCurve_OuterWidth", "length3dp"));
            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());

            StorageComponentLevelWidthTableEditorModel table = new StorageComponentLevelWidthTableEditorModel(curve.Object, "Curve", formats, null);

            Assert.Equal(3, table.ColumnDefinitions.Count);
            // Column order is checked by field name: level first, then width, then outer width.
            Assert.Equal(new[] { "LevelWidthCurve_Level", "LevelWidthCurve_Width", "LevelWidthCurve_OuterWidth" },
                new[] { Column(table, 0), Column(table, 1), Column(table, 2) });
            UnitizedDomainFieldDefinition level = (UnitizedDomainFieldDefinition)table.FieldDefinitionNamed("LevelWidthCurve_Level");
            Assert.Equal(Unit.Feet, level.DisplayUnit);
            UnitizedDomainFieldDefinition outerWidth = (UnitizedDomainFieldDefinition)table.FieldDefinitionNamed("LevelWidthCurve_OuterWidth");
            // A three-decimal format turns 12.3456 into 12.346, and the expected text is built in
            // the current culture so the decimal separator matches on any locale.
            Assert.Equal(12.346.ToString("0.000", System.Globalization.CultureInfo.CurrentCulture), outerWidth.GetValue(0));
        }
    }
}
