/*
 * Tests that running the link profile action on the second of two chained conduits passes that
 * conduit's start manhole, the conduit and its stop manhole to profile creation, and then raises a
 * temporary profile-form request carrying the id that creation returned. The model is a real
 * storm-sewer database in a temporary SQLite file, with conduit topology written field by field.
 * Project, application model, domain manager, layout controller and graphical application state
 * are Moq mocks. The action reaches the data set and the event channels only through these mocks.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Moq;
using Moq.Protected;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.Support.Actions.Tools;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The profile job as far as it builds here: on a storm-sewer model of three manholes and two
    /// conduits, the link profile action makes the profile of a conduit from its topology and asks
    /// for the profile form (the profile viewer itself still waits for the shell's project type).
    /// </summary>
    public class ProfileTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so each Fact gets its own database file
        /// under the temp directory and runs cannot share or collide on it.
        /// </summary>
        private readonly string m_fileName = Path.Combine(Path.GetTempPath(), "202profile-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly StormSewerDataSource m_source = new StormSewerDataSource();

        /// <summary>
        /// Closes the source only if it was opened, so cleanup still works when the test failed
        /// before Open. The file is deleted only if Create made one.
        /// </summary>
        public void Dispose()
        {
            if (m_source.IsOpen())
                m_source.Close();
            if (File.Exists(m_fileName))
                File.Delete(m_fileName);
        }

        /// <summary>
        /// Looks the field up on the element manager of the given type, using the topology data set
        /// name, and writes through IEditField. The cast throws InvalidCastException if the field
        /// is not editable.
        /// </summary>
        private static void Set(IDomainDataSet dataSet, DomainElementType type, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, "HMIDataSetTopology")).SetValue(id, value);
        }

        [Fact]
        public void TheLinkProfileOfTheSecondConduitRunsFromItsStartManholeToItsStopManholeAndAsksForTheProfileForm()
        {
            // The order matters: set the file name, then Create and Open, then add the storm-sewer
            // data set type inside a schema edit. StormSewerDomainDataSet is read only after
            // EndSchemaEdit.
            m_source.SetConnectionProperty(ConnectionProperty.FileName, m_fileName);
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            IDomainDataSet dataSet = m_source.StormSewerDomainDataSet;
            IDomainElementManager manholes = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
            IDomainElementManager conduits = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            // Add returns each new element's id, so the test keeps the ids instead of assuming
            // their values.
            int mh1 = manholes.Add(), mh2 = manholes.Add(), mh3 = manholes.Add();
            int co1 = conduits.Add(), co2 = conduits.Add();
            // Builds the chain mh1 -> co1 -> mh2 -> co2 -> mh3. The profiled conduit co2 shares
            // mh2 with co1, so an expected start at mh2 rather than mh1 shows that only the given
            // conduit is profiled.
            Set(dataSet, DomainElementType.ConduitElementManager, "HMITopologyStartNodeID", co1, mh1);
            Set(dataSet, DomainElementType.ConduitElementManager, "HMITopologyStopNodeID", co1, mh2);
            Set(dataSet, DomainElementType.ConduitElementManager, "HMITopologyStartNodeID", co2, mh2);
            Set(dataSet, DomainElementType.ConduitElementManager, "HMITopologyStopNodeID", co2, mh3);

            Mock<IDomainProject> project = new Mock<IDomainProject>();
            project.Setup(p => p.DomainDataSet).Returns(dataSet);

            ShowFormRequestedEventChannel showForm = new ShowFormRequestedEventChannel();
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel>();
            // A loose Moq mock returns null for unset reference-type properties, so each channel
            // the action may read is given a real instance.
            application.Setup(a => a.LicensedFeatureSet).Returns(new Mock<ILicensedFeatureSet>().Object);
            application.Setup(a => a.ShowFormRequestedEventChannel).Returns(showForm);
            application.Setup(a => a.DomainElementEventChannel).Returns(new DomainElementEventChannel());
            application.Setup(a => a.SupportElementEventChannel).Returns(new SupportElementEventChannel());
            application.Setup(a => a.ModelingElementEventChannel).Returns(new ModelingElementEventChannel());
            application.Setup(a => a.ScenarioEventChannel).Returns(new ScenarioEventChannel());

            HmIDCollection profiled = null;
            Mock<IDomainManager> domainManager = new Mock<IDomainManager>();
            // As adds IProfileDomainManager to the same mock object handed to the layout
            // controller. The callback records the id collection passed in, and the returned 7 is
            // the value the form request must carry as its context.
            domainManager.As<IProfileDomainManager>()
                .Setup(m => m.CreateDomainProfile(It.IsAny<HmIDCollection>(), project.Object))
                .Callback<HmIDCollection, IDomainProject>((ids, p) => profiled = ids)
                .Returns(7);

            // The abstract controller is mocked with the application and a null second constructor
            // argument. Its protected NewDrawingTools is stubbed to return an empty list, so no
            // drawing tools are built.
            Mock<LayoutControllerBase> layout = new Mock<LayoutControllerBase>(application.Object, null);
            layout.Protected().Setup<ArrayList>("NewDrawingTools").Returns(new ArrayList());
            layout.Object.DomainManager = domainManager.Object;

            // Both application-model queries return the same mock, so whichever interface the
            // action asks for, it sees the same channels.
            Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState>();
            state.Setup(s => s.QueryApplicationModel<IDomainApplicationModel>()).Returns(application.Object);
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(application.Object);
            state.Setup(s => s.QueryCurrentProject<IDomainProject>()).Returns(project.Object);
            state.Setup(s => s.QueryLayoutController<LayoutControllerBase>()).Returns(layout.Object);

            ShowFormRequestedEventArgs request = null;
            // Keeps the last request raised. If none is raised, request stays null and the later
            // assertions throw instead of failing cleanly.
            showForm.ShowFormRequested += (sender, e) => request = e;

            // The arguments are the state, the conduit element type id and the id of the second
            // conduit, with the last argument passed as true.
            bool done = new CreateAndShowLinkProfileAction(state.Object, (int)DomainElementType.ConduitElementManager, co2, true).Execute();

            Assert.True(done);
            // Expects start node, link and stop node in that order: mh2, co2, mh3.
            Assert.Equal(new[] { mh2, co2, mh3 }, profiled.Cast<int>().ToArray());
            Assert.Equal(ShowFormRequestType.ShowProfileForm, request.ShowFormRequestType);
            Assert.Equal(7, request.Context);
            Assert.True(request.IsTemporary);
        }
    }
}
