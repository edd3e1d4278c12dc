/*
 * Exercises the inlet list editor model on a fresh storm-sewer model. One test adds an inlet
 * through the list, and the other checks whether the throat-angle field is read-only for each
 * curb-inlet throat type. OpenModel creates and opens a temp SQLite source with the storm-sewer
 * data set type. NewInletList then wires the list to a mocked project, application model and
 * project manager that reference each other, so a lookup of the current project or the application
 * through any of them reaches the same objects. Dispose closes the source and removes the file.
 */
using System;
using System.IO;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The inlet editor's list (InletListViewEditorModel, the model behind InletEditorForm's list)
    /// on the inlets of a storm-sewer model (139). The form and its form model still wait on the
    /// shell's StormSewerEditorFormModelFactory, so the list is opened here as the form model does.
    /// </summary>
    public class EngineeringCatalogsTests : IDisposable
    {
        private readonly string m_fileName = Path.Combine(Path.GetTempPath(), "202cat-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly StormSewerDataSource m_source = new StormSewerDataSource();

        public void Dispose()
        {
            if (m_source.IsOpen())
                m_source.Close();
            if (File.Exists(m_fileName))
                File.Delete(m_fileName);
        }

        [Fact]
        public void TheInletEditorAddsAnInletToTheModelAndShowsItsType()
        {
            IDomainDataSet dataSet = OpenModel();
            // Inlets live in a support element manager, reached by casting the SupportElementType
            // value to int.
            ISupportElementManager inlets = dataSet.SupportElementManager((int)SupportElementType.InletElementManager);

            // The list is built with id -1 here, and the new inlet's position is found afterwards
            // from its id.
            using (InletListViewEditorModel list = NewInletList(dataSet, inlets, -1))
            {
                list.AddNew();

                // A count of one shows that AddNew wrote the inlet to the manager itself, not only
                // to the list.
                Assert.Equal(1, inlets.Count);
                int id = inlets.ElementIDs()[0];
                // InitializePositionFromID maps an element id to a list position, and setting
                // Position makes that inlet current, which ElementId then reports.
                list.Position = list.InitializePositionFromID(id);
                Assert.Equal(id, list.ElementId);
                // The expected label is the localized "NewInletLabel" text plus " - 1" for the
                // first inlet, read through TextManager so the check holds in any language.
                Assert.Equal(TextManager.Current["NewInletLabel"] + " - 1", inlets.ModelingElementField("Label").GetValue(id));
                // The stored InletType integer, cast to the enum, must match the type the list
                // shows for its current inlet.
                Assert.Equal((Hec22InletType)inlets.SupportElementField("InletType").GetValue(id), list.CurrentInletType);
            }
        }

        /// <summary>
        /// Each row pairs a throat type with the expected read-only state: an inclined throat
        /// leaves the angle editable, and a vertical one makes it read-only.
        /// </summary>
        [Theory]
        [InlineData(CurbInletThroatType.Inclined, false)]
        [InlineData(CurbInletThroatType.Vertical, true)]
        public void TheThroatAngleIsEditableOnlyForAnInclinedThroat(CurbInletThroatType throat, bool readOnly)
        {
            IDomainDataSet dataSet = OpenModel();
            ISupportElementManager inlets = dataSet.SupportElementManager((int)SupportElementType.InletElementManager);
            // The inlet and its throat type are written through the manager before the list
            // exists, so the list opens on an existing element id.
            int id = inlets.Add();
            ((IEditField)inlets.ModelingElementField("Label")).SetValue(id, "Inlet-A");
            ((IEditField)inlets.SupportElementField("CurbInletThroatType")).SetValue(id, (int)throat);

            using (InletListViewEditorModel list = NewInletList(dataSet, inlets, id))
            {
                // The definition is cast to the base class to reach GetReadOnly, which is asked
                // for one element id.
                DomainFieldDefinitionBase angle = (DomainFieldDefinitionBase)list.FieldDefinitionNamed("InletType_ThroatAngle");
                Assert.Equal(readOnly, angle.GetReadOnly(id));
            }
        }

        private static InletListViewEditorModel NewInletList(IDomainDataSet dataSet, ISupportElementManager inlets, int id)
        {
            // One formatter set is built and given both to the mocked project and to the list.
            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());
            Mock<IDomainProject> project = new Mock<IDomainProject>();
            project.Setup(p => p.DomainDataSet).Returns(dataSet);
            project.Setup(p => p.NumericPresentationManager).Returns(formats);
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel>();
            application.Setup(a => a.DomainElementEventChannel).Returns(new DomainElementEventChannel());
            application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());
            Mock<IProjectManager> projects = new Mock<IProjectManager>();
            projects.Setup(p => p.CurrentProject).Returns(project.Object);
            projects.Setup(p => p.ApplicationModel).Returns(application.Object);
            // Pointing the application model's ProjectManager back at the projects mock closes the
            // loop between application model, project manager and current project.
            application.Setup(a => a.ProjectManager).Returns(projects.Object);

            // The list gets its own support element event channel and undo manager, separate from
            // the channels on the mocked application model.
            return new InletListViewEditorModel(id, inlets, formats, new SupportElementEventChannel(), new UndoManager(10), application.Object);
        }

        /// <summary>
        /// Creates, opens and schema-edits the source, returning the storm-sewer data set. xUnit
        /// makes a new class instance for each test, so each test gets its own file.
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
