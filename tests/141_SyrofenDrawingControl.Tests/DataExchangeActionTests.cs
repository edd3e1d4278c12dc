using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange.DesignSync.Support;
using Syrofen.Domain.DataExchange.IModel.Forms.Support;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Drawing.Control.Support.Actions.File;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Domain.Tests;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Xunit;
using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;

namespace Syrofen.Drawing.Control.Tests
{
    public class DataExchangeActionTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "p141dx-" + Guid.NewGuid().ToString("N"));

        public DataExchangeActionTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        /// <summary>The conduits of the model as a flex table with their label column.</summary>
        private sealed class ConduitTable : TableEditorModelWrapperBase
        {
            public ConduitTable(ITableEditorModel rows, IModelingElementManager conduits, IDomainProject project)
                : base(rows, conduits, null, null, null, project)
            {
                ColumnDefinitions.Add(new ColumnDefinition(new LabelField(this, conduits.ModelingElementField("Label")), 10));
            }

            public override string GetRowLabelAt(int aindex) { return ElementIdAt(aindex).ToString(); }
        }

        private sealed class LabelField : FieldDefinitionBase
        {
            private readonly ConduitTable m_table;
            private readonly IField m_labels;

            public LabelField(ConduitTable table, IField labels) : base(table)
            {
                m_table = table;
                m_labels = labels;
            }

            public override string Name { get { return "Label"; } }
            protected override string DefaultLabel { get { return "Label"; } }
            public override FieldDataType FieldDataType { get { return FieldDataType.Text; } }
            public override object GetValueAt(int aposition) { return m_labels.GetValue(m_table.ElementIdAt(aposition)); }
            public override void SetValueAt(int aposition, object avalue) { throw new NotSupportedException(); }
        }

        private static ConduitTable NewConduitTable(StormSewerDrawing model, int[] conduits)
        {
            Mock<ITableEditorModel> rows = new Mock<ITableEditorModel>();
            rows.Setup(r => r.ColumnDefinitions).Returns(new ArrayList());
            rows.Setup(r => r.Count).Returns(conduits.Length);
            rows.As<ISelectableTableEditorModel>();
            Mock<IDomainElementEditorModel> elements = rows.As<IDomainElementEditorModel>();
            elements.Setup(r => r.ElementTypeID).Returns(StormSewerDrawing.Conduit);
            elements.Setup(r => r.ElementIdAt(It.IsAny<int>())).Returns((int row) => conduits[row]);
            return new ConduitTable(rows.Object, model.DataSet.DomainElementManager(StormSewerDrawing.Conduit), model.Project.Object);
        }

        private static int[] AddConduits(StormSewerDrawing model, params string[] labels)
        {
            IDomainElementManager manager = model.DataSet.DomainElementManager(StormSewerDrawing.Conduit);
            return labels.Select(label =>
            {
                int id = manager.Add();
                ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
                return id;
            }).ToArray();
        }

        /// <summary>
        /// The window's action factory exports the flex table of the publishing dialog's choice as
        /// CSV: one file for the element type in the export folder, the rows of the chosen
        /// elements only.
        /// </summary>
        [Fact]
        public void CsvExportOfAFlexTableWritesTheChosenRowsToTheExportFolder()
        {
            using (StormSewerDrawing model = new StormSewerDrawing())
            {
                int[] conduits = AddConduits(model, "CO-1", "CO-2", "CO-3");
                ConduitTable table = NewConduitTable(model, conduits);
                FlexTableFormModel formModel = new FlexTableFormModel(model.Application.Object, table, null, null, "help", null, false, null);
                HmIDCollection chosen = new HmIDCollection();
                chosen.Add(conduits[0]);
                chosen.Add(conduits[2]);
                var tables = new Dictionary<ITableEditorModel, FlexTableExportInformationHolder> { { table, new FlexTableExportInformationHolder(formModel, chosen, null, false, false) } };

                Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState>();
                GraphicalActionFactory factory = new GraphicalActionFactory(state.Object);
                bool exported;
                using (ProgressIndicatorForm progress = new ProgressIndicatorForm(false, null))
                    exported = factory.GetCSVExportAction(new object[] { tables, m_folder, progress }).Execute();

                Assert.True(exported);
                string label = model.DataSet.DomainElementManager(StormSewerDrawing.Conduit).DomainElementType().Label;
                string file = Assert.Single(Directory.GetFiles(m_folder));
                Assert.Equal(label + ".csv", Path.GetFileName(file));
                Assert.Equal(new[] { "Label", "CO-1", "CO-3" }, File.ReadAllLines(file));
            }
        }
    }
}
