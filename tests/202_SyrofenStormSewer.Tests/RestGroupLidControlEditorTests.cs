/*
 * Builds a storm-sewer model in a temporary SQLite file with two LID controls: a rain barrel, and
 * an infiltration trench labelled Trench-1. It then opens the LID control list view editor model
 * on the trench. It checks that the editor holds the trench's id, and that the second section of
 * the trench's report lists the type field and then the storage and underdrain fields, in that
 * order. The project and application are mocks that supply only the data set, the number formats
 * and the current project.
 */
using System;
using System.IO;
using System.Linq;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.Support.SWMM;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The LID control editor on a storm-sewer model (139): the list view editor model that
    /// StormSewerEditorModelFactory hands the LID control editor (OpenLIDControlsEditorAction,
    /// LIDControlEditorForm) opens on the given control, and the control's report prints the
    /// fields of its kind.
    /// </summary>
    public class RestGroupLidControlEditorTests : IDisposable
    {
        /// <summary>
        /// One file per test instance, so runs never share a database.
        /// </summary>
        private readonly string m_fileName = Path.Combine(Path.GetTempPath(), "202lidc-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly StormSewerDataSource m_source = new StormSewerDataSource();

        public void Dispose()
        {
            if (m_source.IsOpen())
                m_source.Close();
            if (File.Exists(m_fileName))
                File.Delete(m_fileName);
        }

        [Fact]
        public void TheEditorOpensOnTheGivenControlAndItsReportPrintsTheFieldsOfItsKind()
        {
            IDomainDataSet dataSet = OpenModel();
            ISupportElementManager controls = dataSet.SupportElementManager((int)SupportElementType.LIDControl);
            // The barrel is added first so the trench is not the first control. The editor must
            // then open on the id it is given, not on the first element.
            int barrel = controls.Add();
            ((IEditField)controls.SupportElementField("LIDControlType")).SetValue(barrel, (int)LIDControlType.RainBarrel);
            int trench = controls.Add();
            ((IEditField)controls.ModelingElementField("Label")).SetValue(trench, "Trench-1");
            ((IEditField)controls.SupportElementField("LIDControlType")).SetValue(trench, (int)LIDControlType.InfiltrationTrench);

            // The same formatters go to the project and to the editor, so the report and the
            // editor format numbers alike.
            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());
            Mock<IDomainProject> project = new Mock<IDomainProject>();
            project.Setup(p => p.DomainDataSet).Returns(dataSet);
            project.Setup(p => p.NumericPresentationManager).Returns(formats);
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel>();
            Mock<IProjectManager> projects = new Mock<IProjectManager>();
            projects.Setup(p => p.CurrentProject).Returns(project.Object);
            application.Setup(a => a.ProjectManager).Returns(projects.Object);

            // Arguments: the trench id, the editor name, the LID control support type, the
            // controls manager, the formats, a fresh event channel, an undo manager built with 10,
            // and the mocked application.
            LIDControlElementListViewEditorModel editor = new LIDControlElementListViewEditorModel(trench, "LIDControlElementListViewEditorModel",
                (int)SupportElementType.LIDControl, controls, formats, new SupportElementEventChannel(), new UndoManager(10), application.Object);

            Assert.Equal(trench, editor.ElementId);
            IReportGenerator report = editor.NewReportGenerator(trench);
            // ElementAt(1) is the second section, counted from zero. It throws if the report has
            // fewer than two sections.
            IReportSection attributes = report.ReportSections.Cast<IReportSection>().ElementAt(1);
            string[] names = attributes.FieldDefinitions.Cast<IFieldDefinition>().Select(definition => definition.Name).ToArray();
            // The expected names are exactly the type field followed by storage height and the
            // underdrain fields, in this order. Fields of other LID kinds must not appear.
            Assert.Equal(new[] { "LIDControlType", "LIDControl_StorageHeight", "LIDControl_UnderdrainCoefficient",
                "LIDControl_UnderdrainExponent", "LIDControl_UnderdrainHeights", "LIDControl_UnderdrainDelay" }, names);
        }

        /// <summary>
        /// Same setup order as the other tests: file name, Create, Open, then add the data set type
        /// inside a schema edit, and read the data set only after EndSchemaEdit.
        /// </summary>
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
    }
}
