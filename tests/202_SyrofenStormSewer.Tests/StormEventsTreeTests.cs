/*
 * Tests which storm event groups the storm events editor's tree lists under its IDF table root. A
 * fresh pond-model SQLite file gets two storm event groups, one typed as an IDF table and one as a
 * depth group, and the IDF table group is labelled. IDFStormEventsTreeViewEditorModel is built on
 * that data set with a mocked application model whose current project is a bare mock. The tree's
 * roots, that root's children and the child's label are read back. NewModel must run before
 * Dispose can close anything, which is why m_source may still be null there.
 */
using System;
using System.IO;
using System.Linq;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Montana;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The storm events editor's tree (IDFStormEventsTreeViewEditorModel) on a pond model (133's
    /// schema, which holds storm event groups), with the application model played by a mock.
    /// </summary>
    public class StormEventsTreeTests : IDisposable
    {
        /// <summary>
        /// Per-instance temporary folder, created in the constructor and deleted recursively in
        /// Dispose.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "202t_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set only when NewModel runs; it stays null for a test that never builds a model.
        /// </summary>
        private MontanaDataSource m_source;

        public StormEventsTreeTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        /// <summary>
        /// The source is closed first, if it was made and opened, because the database file inside
        /// the folder is deleted next.
        /// </summary>
        public void Dispose()
        {
            if (m_source != null && m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_directory, true);
        }

        /// <summary>
        /// Creates and opens a new SQLite model, then adds the pond data set type inside a schema
        /// edit. Only after EndSchemaEdit is the data set returned.
        /// </summary>
        private IDomainDataSet NewModel()
        {
            m_source = new MontanaDataSource();
            m_source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            // A random file name, so each call within one folder gets its own database.
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, Path.GetRandomFileName() + ".sqlite"));
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(MontanaDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            return m_source.MontanaDomainDataSet;
        }

        [Fact]
        public void AnIdfTableGroupShowsUnderTheIdfTableRootOnly()
        {
            IDomainDataSet dataSet = NewModel();
            ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            // Two groups, so the test can show the tree filters by group type: the first becomes
            // an IDF table, the second a depth group.
            int idfTable = groups.Add();
            int depth = groups.Add();
            IEditField type = (IEditField)groups.SupportElementField("StormEventGroupType");
            type.SetValue(idfTable, (int)IDFStormEventTreeNodeType.IdfTable);
            type.SetValue(depth, (int)IDFStormEventTreeNodeType.Depth);
            ((IEditField)groups.ModelingElementField("Label")).SetValue(idfTable, "Gauge 7");

            // The tree only asks the application model for its project manager's current project,
            // which here is an empty mock.
            Mock<IProjectManager> projects = new Mock<IProjectManager>();
            projects.Setup(p => p.CurrentProject).Returns(new Mock<IProject>().Object);
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel>();
            application.Setup(a => a.ProjectManager).Returns(projects.Object);
            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());
            // The first argument is the IDF table group's id; the nulls are passed as they stand.
            IDFStormEventsTreeViewEditorModel tree = new IDFStormEventsTreeViewEditorModel(idfTable, null, dataSet, formats,
                application.Object, null);

            ITreeNodeModel[] roots = tree.GetRootTreeNodeModels();
            // Single fails if no root, or more than one, has the IdfTable node type.
            ITreeNodeModel idfRoot = roots.Single(r => ((IDFStormEventTreeNodeModelBase)r).NodeType == IDFStormEventTreeNodeType.IdfTable);

            ITreeNodeModel[] children = tree.GetChildTreeNodeModels(idfRoot);
            // The depth group exists in the model but does not appear under the IDF table root.
            Assert.Single(children);
            Assert.Equal(idfTable, ((IDFStormEventTreeNodeModelBase)children[0]).ElementID);
            // The child's label comes from the group's Label field set above.
            Assert.Equal("Gauge 7", tree.GetLabel(children[0]));
        }
    }
}
