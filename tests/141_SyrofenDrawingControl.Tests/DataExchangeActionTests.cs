/*
 * Tests the graphical action factory's file actions end to end against a storm-sewer test model:
 * CSV export and workbook export of a flex table's chosen rows, and creation of a design-sync
 * repository. Each test gets its own temporary folder, made in the constructor and deleted in
 * Dispose, since xUnit builds a new instance for each test. Flex tables come from a mocked row
 * model whose row-to-ID mapping is an array, wrapped in ConduitTable with one Label column. The
 * design-sync test swaps in its own publish step through a factory subclass and answers the save
 * dialog and the message box from an Application.Idle handler.
 */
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
        /// <summary>
        /// A GUID in "N" format (32 hex digits, no hyphens) keeps each instance's folder apart from
        /// other tests and from leftovers.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "p141dx-" + Guid.NewGuid().ToString("N"));

        public DataExchangeActionTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            // Deletes the folder recursively, including every file a test wrote.
            Directory.Delete(m_folder, true);
        }

        /// <summary>The conduits of the model as a flex table with their label column.</summary>
        private sealed class ConduitTable : TableEditorModelWrapperBase
        {
            /// <summary>
            /// Adds the single Label column; LabelField reads its values from the conduits' Label
            /// field.
            /// </summary>
            public ConduitTable(ITableEditorModel rows, IModelingElementManager conduits, IDomainProject project)
                : base(rows, conduits, null, null, null, project)
            {
                ColumnDefinitions.Add(new ColumnDefinition(new LabelField(this, conduits.ModelingElementField("Label")), 10));
            }

            /// <summary>
            /// Rows are labelled with their element ID as text, so row 0 of the first test shows
            /// conduits[0].
            /// </summary>
            public override string GetRowLabelAt(int aindex) { return ElementIdAt(aindex).ToString(); }
        }

        private sealed class LabelField : FieldDefinitionBase
        {
            /// <summary>
            /// The table maps a row position to an element ID; the field then supplies that
            /// element's label.
            /// </summary>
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
            /// <summary>
            /// Row to element ID through the table's ElementIdAt, then element ID to label through
            /// the field.
            /// </summary>
            public override object GetValueAt(int aposition) { return m_labels.GetValue(m_table.ElementIdAt(aposition)); }
            /// <summary>
            /// The column is read-only; writing a value throws.
            /// </summary>
            public override void SetValueAt(int aposition, object avalue) { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The mock reports an empty column list and one row per conduit. The As calls add the
        /// selectable and element-editor interfaces to the same mock object so casts to them
        /// succeed; Moq requires them before rows.Object is first read, which is why they come
        /// first.
        /// </summary>
        private static ConduitTable NewConduitTable(StormSewerDrawing model, int[] conduits)
        {
            Mock<ITableEditorModel> rows = new Mock<ITableEditorModel>();
            rows.Setup(r => r.ColumnDefinitions).Returns(new ArrayList());
            rows.Setup(r => r.Count).Returns(conduits.Length);
            rows.As<ISelectableTableEditorModel>();
            Mock<IDomainElementEditorModel> elements = rows.As<IDomainElementEditorModel>();
            elements.Setup(r => r.ElementTypeID).Returns(StormSewerDrawing.Conduit);
            // Row index maps straight into the array; a row beyond its end throws
            // IndexOutOfRangeException.
            elements.Setup(r => r.ElementIdAt(It.IsAny<int>())).Returns((int row) => conduits[row]);
            return new ConduitTable(rows.Object, model.DataSet.DomainElementManager(StormSewerDrawing.Conduit), model.Project.Object);
        }

        /// <summary>
        /// Adds one conduit per label, sets its Label through the IEditField cast and returns the
        /// new IDs in label order.
        /// </summary>
        private static int[] AddConduits(StormSewerDrawing model, params string[] labels)
        {
            IDomainElementManager manager = model.DataSet.DomainElementManager(StormSewerDrawing.Conduit);
            return labels.Select(label =>
            {
                int id = manager.Add();
                ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
                // ToArray forces the lazy Select, so the conduits are created here and only once,
                // not each time the result is enumerated.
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
                // The first and third conduits are chosen, so the expected output skips CO-2.
                chosen.Add(conduits[0]);
                chosen.Add(conduits[2]);
                // Maps the table to its export settings, including the chosen IDs.
                var tables = new Dictionary<ITableEditorModel, FlexTableExportInformationHolder> { { table, new FlexTableExportInformationHolder(formModel, chosen, null, false, false) } };

                // A loose Moq mock answers every state query with a default value.
                Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState>();
                GraphicalActionFactory factory = new GraphicalActionFactory(state.Object);
                bool exported;
                using (ProgressIndicatorForm progress = new ProgressIndicatorForm(false, null))
                    exported = factory.GetCSVExportAction(new object[] { tables, m_folder, progress }).Execute();

                Assert.True(exported);
                // The expected file name is whatever Label the conduit element type reports, plus
                // ".csv".
                string label = model.DataSet.DomainElementManager(StormSewerDrawing.Conduit).DomainElementType().Label;
                string file = Assert.Single(Directory.GetFiles(m_folder));
                Assert.Equal(label + ".csv", Path.GetFileName(file));
                // A heading row with the column name comes first, then only the chosen rows in
                // order.
                Assert.Equal(new[] { "Label", "CO-1", "CO-3" }, File.ReadAllLines(file));
            }
        }

        /// <summary>
        /// The window's action factory exports the chosen rows of a flex table to an Excel
        /// workbook (the interop's stand-in keeps Excel's sheet rules and writes the .xlsx): the
        /// table's sheet comes first, named after its element type, with a heading row, and is
        /// the active one; Excel's own first sheet stays behind it, empty.
        /// </summary>
        [Fact]
        public void ExcelExportOfAFlexTableWritesAWorkbookThatReadsBack()
        {
            using (StormSewerDrawing model = new StormSewerDrawing())
            {
                int[] conduits = AddConduits(model, "CO-1", "CO-2", "CO-3");
                ConduitTable table = NewConduitTable(model, conduits);
                // The export reads the special tag of the flex table's stored view (its row in the
                // flex table manager's cache), as a table opened from the flex table manager has.
                Syrofen.Framework.Manager.FlexTableManagerCache cache = new Syrofen.Framework.Manager.FlexTableManagerCache();
                // Creates the stored view's cache row; the numbers passed are taken as given.
                var row = cache.FlexTableElement.AddFlexTableElementRow("Conduit Table", 2, 0, true);
                cache.FlexTableDefinition.AddFlexTableDefinitionRow(row, 400, 300, StormSewerDrawing.Conduit, -1, 0, 0, string.Empty);
                var view = new Syrofen.Framework.Manager.FlexTableManagerElement(model.DataSet, null, row, null, true);
                // This overload takes the stored view as its last argument, so the export can
                // reach its tag.
                FlexTableFormModel formModel = new FlexTableFormModel(model.Application.Object, table, null, null, "help", null, null, false, view);
                HmIDCollection chosen = new HmIDCollection();
                chosen.Add(conduits[0]);
                chosen.Add(conduits[2]);
                var tables = new Dictionary<ITableEditorModel, FlexTableExportInformationHolder> { { table, new FlexTableExportInformationHolder(formModel, chosen, null, false, false) } };
                GraphicalActionFactory factory = new GraphicalActionFactory(new Mock<IQueryGraphicalApplicationState>().Object);
                // The workbook is written inside the test folder, so Dispose removes it.
                string path = Path.Combine(m_folder, "tables.xlsx");

                bool exported;
                using (ProgressIndicatorForm progress = new ProgressIndicatorForm(false, null))
                    exported = factory.GetExcelExportAction(new object[] { tables, path, progress }).Execute();

                Assert.True(exported);
                string label = model.DataSet.DomainElementManager(StormSewerDrawing.Conduit).DomainElementType().Label;
                using (FileStream file = File.OpenRead(path))
                {
                    NPOI.SS.UserModel.IWorkbook workbook = new NPOI.XSSF.UserModel.XSSFWorkbook(file);
                    // Sheet names in order: the table's sheet, named with the element type's
                    // label, then "Sheet1".
                    Assert.Equal(new[] { label, "Sheet1" }, Enumerable.Range(0, workbook.NumberOfSheets).Select(workbook.GetSheetName).ToArray());
                    // The table's sheet, at index 0, is the active one.
                    Assert.Equal(0, workbook.ActiveSheetIndex);
                    NPOI.SS.UserModel.ISheet sheet = workbook.GetSheetAt(0);
                    // LastRowNum is zero-based, hence the + 1; the three rows read from column 0
                    // are the heading and the two chosen labels.
                    Assert.Equal(new[] { "Label", "CO-1", "CO-3" }, Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => sheet.GetRow(r).GetCell(0).StringCellValue).ToArray());
                    // The second sheet holds no rows at all.
                    Assert.Equal(0, workbook.GetSheetAt(1).PhysicalNumberOfRows);
                }
            }
        }

        /// <summary>The product's design-sync export, on the storm-sewer consensus schema.</summary>
        private sealed class StormSewerDesignSyncExport : DesignSyncExportAction
        {
            /// <summary>
            /// Passes both arguments straight to the base export; only the schema below differs.
            /// </summary>
            public StormSewerDesignSyncExport(IQueryApplicationState state, bool createNewRepository) : base(state, createNewRepository) { }

            /// <summary>
            /// Fixes the consensus schema this export targets.
            /// </summary>
            protected override ConsensusSchemas ConsensusSchema { get { return ConsensusSchemas.StormSewer_01_00; } }
        }

        /// <summary>
        /// The silent publish the design-sync export runs first, played here: it writes the model's
        /// conduits as the published model the synchronizer reads (the publishing plug-in's CAD
        /// host is a stand-in that stores no element).
        /// </summary>
        private sealed class PlayedPublish : PublishIModelAction
        {
            /// <summary>
            /// The data set whose conduits are published.
            /// </summary>
            private readonly IDomainDataSet m_dataSet;

            public PlayedPublish(IQueryGraphicalApplicationState state, IDomainDataSet dataSet) : base(state, null) { m_dataSet = dataSet; }

            /// <summary>
            /// Builds the schema name as "Name.Major.Minor" from the data set type, so a type named
            /// X at version 1.0 gives "X.1.0". It then writes one Instance per conduit carrying its
            /// ElementID and Label properties to SilentRunDataInternal.IModelPath. Returning true
            /// lets the export go on.
            /// </summary>
            protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
            {
                IDomainDataSetType type = m_dataSet.DomainDataSetType();
                string schema = string.Format("{0}.{1}.{2}", type.Name, type.GetSchemaVersion().Major, type.GetSchemaVersion().Minor);
                IDomainElementManager conduits = m_dataSet.DomainElementManager(StormSewerDrawing.Conduit);
                new XDocument(new XElement("Repository", new XElement("Schema", new XAttribute("Name", schema)),
                    conduits.ElementIDs().Cast<int>().Select(id => new XElement("Instance", new XAttribute("Schema", schema), new XAttribute("Class", "Conduit"),
                        new XAttribute("InstanceId", id),
                        new XElement("Property", new XAttribute("Name", "ElementID"), id),
                        new XElement("Property", new XAttribute("Name", "Label"), conduits.ModelingElementField("Label").GetValue(id)))))).Save(SilentRunDataInternal.IModelPath);
                return true;
            }
        }

        private sealed class ProductActionFactory : GraphicalActionFactory
        {
            private readonly IDomainDataSet m_dataSet;

            public ProductActionFactory(IQueryGraphicalApplicationState state, IDomainDataSet dataSet) : base(state) { m_dataSet = dataSet; }

            /// <summary>
            /// Returns the storm-sewer export, built from this factory's own query state.
            /// </summary>
            public override DesignSyncExportAction GetDesignSyncExportAction(bool createNewRepository)
            {
                return new StormSewerDesignSyncExport(GetQueryApplicationState<IQueryApplicationState>(), createNewRepository);
            }

            /// <summary>
            /// Ignores data and always returns the publish defined above, bound to this factory's
            /// data set.
            /// </summary>
            public override PublishIModelAction GetPublishIModelAction(object data)
            {
                return new PlayedPublish(GetQueryApplicationState<IQueryGraphicalApplicationState>(), m_dataSet);
            }
        }

        /// <summary>
        /// Depth-first and pre-order: each child comes before its descendants, so every nested
        /// control of the form is visited.
        /// </summary>
        private static IEnumerable<System.Windows.Forms.Control> AllControls(System.Windows.Forms.Control parent)
        {
            foreach (System.Windows.Forms.Control child in parent.Controls)
            {
                yield return child;
                foreach (System.Windows.Forms.Control inner in AllControls(child))
                    yield return inner;
            }
        }

        /// <summary>
        /// Creating a repository from the window's action factory: the user names the new
        /// repository file, the model is published silently and the design synchronizer (120),
        /// started from PWXDCS beside the program, writes the model's conduits into it and reports
        /// success, which is shown.
        /// </summary>
        [Fact]
        public void DesignSyncExportCreatesTheRepositoryThroughTheSynchronizerBesideTheProgram()
        {
            using (StormSewerDrawing model = new StormSewerDrawing())
            {
                AddConduits(model, "CO-1", "CO-2");
                string repository = Path.Combine(m_folder, "consensus.dgn");

                Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState>();
                ProductActionFactory factory = new ProductActionFactory(state.Object, model.DataSet);
                Mock<IApplicationDescription> description = new Mock<IApplicationDescription>();
                // Programs are looked up in the test's base directory, and the application's
                // temporary directory is the test folder, which the last assertion lists.
                description.Setup(d => d.AppFilesDirectory).Returns(AppDomain.CurrentDomain.BaseDirectory);
                description.Setup(d => d.LocalUserTemporaryDirectory).Returns(m_folder);
                // "Storm" is the label the test later expects as the title of the single form
                // shown.
                description.Setup(d => d.Label).Returns("Storm");
                description.Setup(d => d.LabelShort).Returns("Storm");
                model.Application.Setup(a => a.Description).Returns(description.Object);
                model.Application.Setup(a => a.UserInterface).Returns(new Mock<IUserInterface>().Object);
                // Code that asks the application for its graphical factory gets this one, with the
                // publish above.
                model.Application.Setup(a => a.GetActionFactory<GraphicalActionFactory>()).Returns(factory);
                // The export reads the application model and the project through this state.
                state.Setup(s => s.QueryApplicationModel<IDomainApplicationModel>()).Returns(model.Application.Object);
                state.Setup(s => s.QueryCurrentProject<IDomainProject>()).Returns(model.Project.Object);

                // The user names the repository in the save dialog; the result is shown in a
                // message box, which the user closes.
                var shown = new List<string>();
                // Idle fires while the modal dialogs run their message loops. OpenForms is copied
                // with ToArray first because closing a form changes that collection during the
                // loop.
                EventHandler idle = (sender, e) =>
                {
                    foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (!form.Visible)
                            continue;
                        // The save dialog is recognized by a plain ComboBox (exact type) in
                        // DropDown style and a button whose text, without the & mnemonic marker,
                        // is "Save".
                        ComboBox name = AllControls(form).OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                        Button save = AllControls(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Save");
                        if (name != null && save != null)
                        {
                            // Types the repository path and clicks Save; continue keeps this form
                            // out of the list of shown forms.
                            name.Text = repository;
                            save.PerformClick();
                            continue;
                        }
                        // Any other visible form is recorded by its title and closed.
                        shown.Add(form.Text);
                        form.Close();
                    }
                };
                Syrofen.StormSewerProduct.Tests.FileDialogAnswers.ForgetLastDialog();
                // The handler is attached just before running and removed in finally, so a failing
                // export cannot leave it answering dialogs in later tests.
                System.Windows.Forms.Application.Idle += idle;
                bool created;
                try
                {
                    // true asks for a new repository rather than an existing one.
                    created = factory.GetDesignSyncExportAction(true).Execute();
                }
                finally
                {
                    System.Windows.Forms.Application.Idle -= idle;
                }

                Assert.True(created);
                // Exactly one form besides the save dialog was shown, titled with the application
                // label.
                Assert.Equal(new[] { "Storm" }, shown);
                // Reads the repository back as XML; Single throws if an Instance lacks a Label
                // property or has more than one.
                Assert.Equal(new[] { "CO-1", "CO-2" }, XDocument.Load(repository).Root.Elements("Instance")
                    .Select(i => i.Elements("Property").Single(p => (string)p.Attribute("Name") == "Label").Value));
                // The intermediate model and the geometry hashes are cleared away.
                Assert.Equal(new[] { "consensus.dgn" }, Directory.GetFiles(m_folder).Select(Path.GetFileName));
            }
        }
    }
}
