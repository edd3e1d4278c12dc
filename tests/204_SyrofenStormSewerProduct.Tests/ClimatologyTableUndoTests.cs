using System;
using System.Collections.Generic;
using Moq;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.EditorModel.Alternatives;
using Syrofen.StormSewerProduct.EditorModel.Components.Climatology;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.Climatology;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The climatology window's tables (areal depletion, monthly evaporation, pan coefficients and
    // wind speeds) over a model record: a row edited twice, each edit ended, is undone one edit at
    // a time, so one undo gives back the first edit's value.
    public class ClimatologyTableUndoTests
    {
        [Fact]
        public void OneUndoAfterTwoEditsOfARowGivesBackTheFirstEdit()
        {
            IDomainDataSet dataSet = NewRecordDataSet();
            ElementIdDelegate record = delegate { return 1; };
            NumericPresentationManager npm = NumericPresentationManager.Initialized(new System.Collections.ArrayList());

            UndoSecondEdit(new ArealDepletionTableEditorModel(new ArealDepletionElementManager(dataSet, record), npm), "ImperviousFraction", dataSet, "RainfallRunoff_ImperviousSnowAreaZeroPercentDepth");
            UndoSecondEdit(new MonthlyEvaporationTableEditorModel(new MonthlyEvaporationElementManager(dataSet, record), npm), "Evaporation", dataSet, "MonthlyEvaporationType_January");
            UndoSecondEdit(new MonthlyPanCoefficientTableEditorModel(new MonthlyPanCoefficientElementManager(dataSet, record), npm), "PanCoefficient", dataSet, "ClimateFileType_JanPanCoefficient");
            UndoSecondEdit(new MonthlyAverageWindSpeedTableEditorModel(new MonthlyAverageWindSpeedElementManager(dataSet, record), npm), "AverageWindSpeed", dataSet, "MonthlyAveragesType_JanWindSpeed");
        }

        /// <summary>
        /// As the climatology editor model starts a table (undo manager, then Begin), row 0 is
        /// set to 0.5 and then 0.7, each edit ended; one undo gives back the stored value of the
        /// first edit, not the value from before both.
        /// </summary>
        private static void UndoSecondEdit(DisconnectedObjectEditorModelBase table, string fieldName, IDomainDataSet dataSet, string storedField)
        {
            IUnitizedField stored = (IUnitizedField)dataSet.FieldManager.SystemRecordField(storedField, 0);
            UndoManager undo = new UndoManager(10);
            table.UndoManager = undo;
            table.GetType().GetMethod("Begin").Invoke(table, null);
            IPositioningFieldDefinition field = (IPositioningFieldDefinition)table.FieldDefinitionNamed(fieldName);
            table.Position = 0;
            field.SetValueAt(0, 0.5);
            table.EndEdit();
            double firstEdit = stored.GetDoubleValue(1);
            Assert.NotEqual(0.0, firstEdit);
            table.BeginEdit();
            field.SetValueAt(0, 0.7);
            table.EndEdit();
            Assert.NotEqual(firstEdit, stored.GetDoubleValue(1));
            Assert.True(undo.Undo());
            Assert.Equal(firstEdit, stored.GetDoubleValue(1), 6);
        }

        /// <summary>
        /// A data set whose system record fields each keep their values by record id (default 0).
        /// </summary>
        private static IDomainDataSet NewRecordDataSet()
        {
            Dictionary<string, IField> fields = new Dictionary<string, IField>();
            Mock<IFieldManager> fieldManager = new Mock<IFieldManager> { DefaultValue = DefaultValue.Mock };
            fieldManager.Setup(m => m.SystemRecordField(It.IsAny<string>(), It.IsAny<int>())).Returns((string name, int type) =>
            {
                IField field;
                if (!fields.TryGetValue(name, out field))
                {
                    Dictionary<int, double> values = new Dictionary<int, double>();
                    Mock<IEditField> edit = new Mock<IEditField>();
                    edit.Setup(f => f.Name).Returns(name);
                    edit.Setup(f => f.DefaultValue).Returns(0.0);
                    edit.Setup(f => f.SetValue(It.IsAny<int>(), It.IsAny<object>())).Callback((int id, object value) => values[id] = Convert.ToDouble(value));
                    edit.As<IUnitizedField>().Setup(f => f.GetDoubleValue(It.IsAny<int>())).Returns((int id) => values.ContainsKey(id) ? values[id] : 0.0);
                    fields[name] = field = edit.Object;
                }
                return field;
            });
            Mock<IDomainDataSet> dataSet = new Mock<IDomainDataSet> { DefaultValue = DefaultValue.Mock };
            dataSet.Setup(d => d.FieldManager).Returns(fieldManager.Object);
            return dataSet.Object;
        }
    }
}
