/*
 * Stores an IDF table for a new storm event group in a fresh SQLite storm-sewer data source, then
 * reads it back through the wizard base's reader and checks the row and column counts. The source
 * is created, opened and given the storm-sewer data set type before the group is added, and the
 * imported table is committed before it is read. The reader reaches the data set and number
 * formats only through an application model, so mocks supply a project manager whose current
 * project returns this data set and this format manager.
 */
using System;
using System.IO;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The scenario wizard pages read a storm event group's IDF table through their base
    // (ScenarioWizardControlModelBase.GetIDFCollection): on a storm-sewer model (139) an IDF-table
    // group stored with two durations and two return events loads back with the same rows and columns.
    public class ScenarioWizardIdfCollectionTests : IDisposable
    {
        /// <summary>
        /// A random file name keeps each test instance in its own folder; Dispose deletes it
        /// recursively without catching errors.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "204wz_" + Path.GetRandomFileName());
        /// <summary>
        /// Held in a field so Dispose can close it even when the test fails after opening it.
        /// </summary>
        private StormSewerDataSource m_source;

        // The pages are the only callers; this page of no kind of its own reaches the base's reader.
        private sealed class Page : ScenarioWizardControlModelBase
        {
            public Page(IApplicationModel applicationModel) : base(applicationModel, null) { }
            public IIDFCollectionFieldListManager Read(int group) { return GetIDFCollection(group); }
        }

        public ScenarioWizardIdfCollectionTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            // The source is closed before its folder is deleted; this is skipped when the test
            // never created it or it is no longer open.
            if (m_source != null && m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_directory, true);
        }

        [Fact]
        public void AnIdfTableGroupIsReadBackWithItsDurationsAndReturnEvents()
        {
            m_source = new StormSewerDataSource();
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, "model.sqlite"));
            m_source.Create();
            m_source.Open();
            // The data set type is added between BeginSchemaEdit and EndSchemaEdit after Open, and
            // the domain data set is read only after that.
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            IDomainDataSet dataSet = m_source.StormSewerDomainDataSet;
            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());

            int group = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup).Add();
            IDFCollectionFieldListManager stored = new IDFCollectionFieldListManager(IDFStormEventTreeNodeType.IdfTable, "IDFCurve",
                dataSet, formats, group, null, null);
            string path = Path.Combine(m_directory, "Gauge.idf");
            // The file has two duration lines (5 and 60) and two return events (2 and 10), which
            // match the 2 rows and 2 columns the asserts expect.
            File.WriteAllText(path, "Rainfall - Metric Units\n; durations in minutes\n2\n2 10\n5 127 177.8\n60 25.4 50.8\n");
            Assert.True(stored.ImportInRoadsIDFFile(path));
            stored.Commit();

            // With DefaultValue.Mock, members not set up here return mocks rather than null, so
            // any other read the base makes on the project or application still gets an object;
            // only DomainDataSet, NumericPresentationManager, CurrentProject and ProjectManager
            // return the real data.
            Mock<IDomainProject> project = new Mock<IDomainProject> { DefaultValue = DefaultValue.Mock };
            project.Setup(p => p.DomainDataSet).Returns(dataSet);
            project.Setup(p => p.NumericPresentationManager).Returns(formats);
            Mock<IProjectManager> projects = new Mock<IProjectManager>();
            projects.Setup(p => p.CurrentProject).Returns(project.Object);
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel> { DefaultValue = DefaultValue.Mock };
            application.Setup(a => a.ProjectManager).Returns(projects.Object);

            IIDFCollectionFieldListManager read = new Page(application.Object).Read(group);

            Assert.IsType<IDFCollectionFieldListManager>(read);
            Assert.Equal(2, read.Count);
            Assert.Equal(2, read.Columns().Count);
        }
    }
}
