/*
 * Tests the irregular channel editor control on a catalog gutter's cross section. Stations of 0,
 * 10, 5 put the ascending-order error in the status bar, and 0, 5, 10 leave it empty. The test
 * builds a storm-sewer model and fills the gutter's cross-section rows. It then wires a mocked
 * project, application model, description and project manager that refer to one another.
 * GutterEditorModel, with its SectionTable, exposes the label and cross-section fields to the
 * control model. The control is loaded inside a host form, its validations are refreshed, and the
 * message is read from its private status bar panel by reflection. Dispose closes the source and
 * deletes the model file.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Application.Editors.IrregularChannelEditorUserControlModel;
using Syrofen.StormSewer.Components.Editors;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The irregular channel editor on a catalog gutter of a storm-sewer model (139): the editor
    /// control shows the gutter's cross section and checks its stations, as it does when the
    /// gutter catalog (or the product, 204) opens IrregularChannelEditorForm. The catalog's
    /// element editor model (CatalogGutterElementEditorModel, not yet built) is played by a
    /// plain editor model over the same fields.
    /// </summary>
    public class IrregularChannelEditorTests : IDisposable
    {
        /// <summary>
        /// The GUID keeps each run's model file separate, and Dispose deletes it.
        /// </summary>
        private readonly string m_fileName = Path.Combine(Path.GetTempPath(), "202ic-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly StormSewerDataSource m_source = new StormSewerDataSource();

        public void Dispose()
        {
            if (m_source.IsOpen())
                m_source.Close();
            if (File.Exists(m_fileName))
                File.Delete(m_fileName);
        }

        /// <summary>
        /// Each row gives stations, matching relative elevations, and the expected message key,
        /// where an empty key means no message.
        /// </summary>
        [Theory]
        [InlineData(new double[] { 0, 10, 5 }, new double[] { 1, 0, 1 }, "IrregularEditor.Error.MustBeInAscendingOrder")]
        [InlineData(new double[] { 0, 5, 10 }, new double[] { 1, 0, 1 }, "")]
        public void TheEditorChecksThatTheGutterStationsAscend(double[] stations, double[] elevations, string messageKey)
        {
            IDomainDataSet dataSet = OpenModel();
            // Catalog gutters are support elements, reached by casting the enum value to int.
            ISupportElementManager gutters = dataSet.SupportElementManager((int)SupportElementType.CatalogGutter);
            int gutter = gutters.Add();
            ((IEditField)gutters.ModelingElementField("Label")).SetValue(gutter, "Gutter-1");
            IEditField sectionField = (IEditField)gutters.SupportElementField("IrregularGutterCrossSection");
            // The cross section is a row collection. Rows are added to it, and the collection is
            // then set back on the gutter's field.
            ICollectionFieldListManager section = (ICollectionFieldListManager)sectionField.GetValue(gutter);
            for (int i = 0; i < stations.Length; i++)
            {
                int row = section.Add();
                ((IEditField)section.Field("IrregularGutterCrossSection_Station")).SetValue(row, stations[i]);
                ((IEditField)section.Field("IrregularGutterCrossSection_RelativeElevation")).SetValue(row, elevations[i]);
            }
            // The filled collection is written back to the gutter through the same field.
            sectionField.SetValue(gutter, section);

            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());
            Mock<IDomainProject> project = new Mock<IDomainProject>();
            project.Setup(p => p.DomainDataSet).Returns(dataSet);
            project.Setup(p => p.NumericPresentationManager).Returns(formats);
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel>();
            application.Setup(a => a.DomainElementEventChannel).Returns(new DomainElementEventChannel());
            application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());
            Mock<IApplicationDescription> description = new Mock<IApplicationDescription>();
            // The mocked description returns an empty help file path instead of the null a loose
            // Moq mock gives for an unset string.
            description.Setup(d => d.HelpFile).Returns(string.Empty);
            application.Setup(a => a.Description).Returns(description.Object);
            Mock<IProjectManager> projects = new Mock<IProjectManager>();
            projects.Setup(p => p.CurrentProject).Returns(project.Object);
            projects.Setup(p => p.ApplicationModel).Returns(application.Object);
            // The application model's ProjectManager points back at the projects mock, so all
            // three mocks resolve to one another.
            application.Setup(a => a.ProjectManager).Returns(projects.Object);

            // The control model is built from the gutter editor model, the application model and
            // the data set, plus a form model name and a title key.
            GutterEditorModel gutterModel = new GutterEditorModel(gutters, formats, project.Object);
            GutterCatalogIrregularChannelEditorUserControlModel model = new GutterCatalogIrregularChannelEditorUserControlModel(
                gutterModel, application.Object, dataSet, "IrregularSectionEditorFormModel", "IrregularSectionEditorForm.Title");

            using (Form host = new Form())
            using (IrregularChannelEditorUserControl editor = new IrregularChannelEditorUserControl())
            {
                // The control sits in a host form before it is loaded, and both are disposed by
                // the using blocks.
                host.Controls.Add(editor);
                editor.LoadUserControl(model);
                // RefreshValidations runs the station check and writes its result to the status
                // bar panel.
                editor.RefreshValidations();

                // An empty key expects empty text. Any other key is looked up in TextManager, so
                // the check holds in any language.
                string expected = messageKey.Length == 0 ? string.Empty : TextManager.Current[messageKey];
                // statusBarPanelMessages is a private field read by reflection, so renaming it
                // breaks this test.
                StatusBarPanel messages = (StatusBarPanel)typeof(IrregularChannelEditorUserControl)
                    .GetField("statusBarPanelMessages", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
                Assert.Equal(expected, messages.Text);
            }
        }

        private IDomainDataSet OpenModel()
        {
            m_source.SetConnectionProperty(ConnectionProperty.FileName, m_fileName);
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            return m_source.StormSewerDomainDataSet;
        }

        /// <summary>The catalog gutters with their label and irregular cross section.</summary>
        private sealed class GutterEditorModel : DomainElementEditorModelBase
        {
            /// <summary>
            /// The base receives the type name "CatalogGutter", the type id, the gutter manager,
            /// the formats, its own event channel and undo manager, and the project.
            /// </summary>
            public GutterEditorModel(IModelingElementManager gutters, NumericPresentationManager formats, IDomainProject project)
                : base("CatalogGutter", (int)SupportElementType.CatalogGutter, gutters, formats, new DomainElementEventChannel(), new UndoManager(10), project)
            {
            }

            /// <summary>
            /// Adding and removing gutters are refused, and only editing is allowed.
            /// </summary>
            public override bool AllowNew { get { return false; } }
            public override bool AllowEdit { get { return true; } }
            public override bool AllowRemove { get { return false; } }

            protected override void InitializeElementIds()
            {
                // Position is set to -1 while the id list is replaced and then to 0, which makes
                // the first gutter current.
                Position = -1;
                ElementIds = Manager.ElementIDs();
                Position = 0;
            }

            protected override void InitializeFieldDefinitions()
            {
                IEditField label = (IEditField)Manager.ModelingElementField("Label");
                // The label definition takes its default value from the label's edit field.
                FieldDefinitions.Add(new DomainLabelFieldDefinition(this, label, "Label", label.DefaultValue, "Label"));
                IField section = ((ISupportElementManager)Manager).SupportElementField("IrregularGutterCrossSection");
                // The cross section is a collection field whose rows are shown with SectionTable,
                // the type passed here.
                FieldDefinitions.Add(new CollectionDomainFieldDefinition("IrregularGutterCrossSection", typeof(SectionTable), this, NumericPresentationManager, section, "IrregularGutterCrossSection"));
            }
        }

        /// <summary>The station and relative elevation columns of a gutter's cross section.</summary>
        public sealed class SectionTable : SelectableCollectionElementTableEditorModelBase
        {
            public SectionTable(ICollectionFieldListManager rows, string name, NumericPresentationManager formats)
                : base(rows, name, formats)
            {
            }

            protected override void InitializeFieldDefinitions()
            {
                // Both columns are unitized, and each uses the formatter named by its field type.
                foreach (string name in new[] { "IrregularGutterCrossSection_Station", "IrregularGutterCrossSection_RelativeElevation" })
                {
                    IField field = CollectionFieldListManager.Field(name);
                    FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, name, ((IEditField)field).DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
                }
            }

            protected override void InitializeColumnDefinitions()
            {
                // The station column comes first and the relative elevation column second.
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregularGutterCrossSection_Station"), 25));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregularGutterCrossSection_RelativeElevation"), 25));
            }
        }
    }
}
