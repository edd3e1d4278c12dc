/*
 * The test builds a line of three manholes and two conduits in a fresh storm-sewer model. It then
 * mocks the objects the node profile action reaches through the application state: the project,
 * the application model, the factory model with its predefined query, the domain manager and the
 * layout controller. The mocked query hands back the downstream trace, and the mocked domain
 * manager records the ids it is given and stores them in a new profile. A handler on the show-form
 * channel captures the form request. The assertions compare the recorded ids, the captured
 * request, and the selection stored in the profile.
 */
using System;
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
using Syrofen.Mapping;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The profile job run from the shell: on a storm-sewer model (139) of three manholes and two
    /// conduits with coordinates, inverts and rims, StormSewerActionFactory's node profile action
    /// (the pressure variant every product but 9 and 15 gets) takes the product's downstream trace
    /// from the first manhole, looks for outfalls in it, orders it from the first manhole down,
    /// makes the profile and asks for the profile form. (The engineering profile's canvas, 114/115,
    /// is not drawn here: its builder asks the storm-sewer model's numerical engine for results,
    /// and the model's engine, IxsalioProductEngine, names no assembly in 139's schema.)
    /// </summary>
    public class ProfileJobsTests : IDisposable
    {
        /// <summary>
        /// A unique file name per test instance keeps tests apart, and the model file sits directly
        /// in the temp folder.
        /// </summary>
        private readonly string m_fileName = Path.Combine(Path.GetTempPath(), "202profilejobs-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly StormSewerDataSource m_source = new StormSewerDataSource();

        /// <summary>
        /// The source exists from construction, so only its open state and the file's presence are
        /// checked; closing comes first so the file can be deleted.
        /// </summary>
        public void Dispose()
        {
            if (m_source.IsOpen())
                m_source.Close();
            if (File.Exists(m_fileName))
                File.Delete(m_fileName);
        }

        /// <summary>
        /// Writes one value through the field of the given name in the named alternative of that
        /// element type's manager.
        /// </summary>
        private static void Set(IDomainDataSet dataSet, DomainElementType type, string field, string alternative, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }

        /// <summary>
        /// A manhole gets a point location plus physical invert and rim elevations.
        /// </summary>
        private int AddManhole(IDomainDataSet dataSet, double x, double y, double invert, double rim)
        {
            int id = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            Set(dataSet, DomainElementType.ManholeElementManager, "HMIGeometry", "HmiDataSetGeometry", id, new GeometryPoint(x, y));
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical_InvertElevation", "Physical", id, invert);
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical_RimElevation", "Physical", id, rim);
            return id;
        }

        /// <summary>
        /// A conduit is joined to its start and stop nodes through the topology alternative and
        /// given an invert at each end.
        /// </summary>
        private int AddConduit(IDomainDataSet dataSet, int start, int stop, double startInvert, double stopInvert)
        {
            int id = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            Set(dataSet, DomainElementType.ConduitElementManager, "HMITopologyStartNodeID", "HMIDataSetTopology", id, start);
            Set(dataSet, DomainElementType.ConduitElementManager, "HMITopologyStopNodeID", "HMIDataSetTopology", id, stop);
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical_UpstreamInvert", "Physical", id, startInvert);
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical_DownstreamInvert", "Physical", id, stopInvert);
            return id;
        }

        [Fact]
        public void TheFactorysNodeProfileOfTheFirstManholeProfilesTheThreeManholesAndTwoConduitsAndAsksForTheProfileForm()
        {
            m_source.SetConnectionProperty(ConnectionProperty.FileName, m_fileName);
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            IDomainDataSet dataSet = m_source.StormSewerDomainDataSet;
            // The manholes sit 50 apart on the x axis with inverts falling by 0.5 each, so mh1 is
            // upstream and mh3 downstream; each conduit's inverts match the manholes it joins,
            // e.g. co1 runs from 100.0 at mh1 to 99.5 at mh2.
            int mh1 = AddManhole(dataSet, 0, 0, 100.0, 103.0);
            int mh2 = AddManhole(dataSet, 50, 0, 99.5, 102.5);
            int mh3 = AddManhole(dataSet, 100, 0, 99.0, 102.0);
            int co1 = AddConduit(dataSet, mh1, mh2, 100.0, 99.5);
            int co2 = AddConduit(dataSet, mh2, mh3, 99.5, 99.0);

            // The graphical project answers only for the data set and its scenario manager.
            Mock<IGraphicalProject> project = new Mock<IGraphicalProject>();
            project.Setup(p => p.DomainDataSet).Returns(dataSet);
            project.Setup(p => p.ScenarioManager).Returns(dataSet.ScenarioManager);
            IGraphicalProject graphicalProject = project.Object;

            // The product's factory model hands out its queries; its downstream trace from the
            // first manhole (the trace through 142 asks for a query type that no ExecuteQuery
            // answers here: TraceDownstreamIdsWithoutResults) gives the nodes from the far end
            // up, then the links, as 202's StormSewerLibrary rearranges it.
            string noError = null;
            // An out argument in a Moq setup has to be a variable, and its null value is what the
            // call hands back through it.
            Mock<IPredefinedQueries> queries = new Mock<IPredefinedQueries>();
            // The trace lists the nodes from mh3 up to mh1, then co2 and co1.
            queries.Setup(q => q.ExecuteQuery(DrawingQueryType.FindTraceDownstream, It.IsAny<IDomainProject>(), It.IsAny<IQueryParameter[]>(), null, null, out noError))
                .Returns(new HmIDCollection(new[] { mh3, mh2, mh1, co2, co1 }));
            Mock<IFactoryModel> factoryModel = new Mock<IFactoryModel>();
            factoryModel.Setup(f => f.PredefinedQueryWrapper).Returns(queries.Object);
            Mock<IApplicationDescription> description = new Mock<IApplicationDescription>();
            // The factory reads this product id to choose which node profile action to hand out.
            description.Setup(d => d.HmiProduct).Returns((int)HmiProductBeta.Test);

            // The same channel instance is returned by the domain and the mapping views of the
            // application, so the handler below sees the request whichever interface the action
            // uses.
            ShowFormRequestedEventChannel showForm = new ShowFormRequestedEventChannel();
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel>();
            application.Setup(a => a.Description).Returns(description.Object);
            application.Setup(a => a.LicensedFeatureSet).Returns(new Mock<ILicensedFeatureSet>().Object);
            application.Setup(a => a.ShowFormRequestedEventChannel).Returns(showForm);
            application.Setup(a => a.DomainElementEventChannel).Returns(new DomainElementEventChannel());
            application.Setup(a => a.SupportElementEventChannel).Returns(new SupportElementEventChannel());
            application.Setup(a => a.ModelingElementEventChannel).Returns(new ModelingElementEventChannel());
            application.Setup(a => a.ScenarioEventChannel).Returns(new ScenarioEventChannel());
            // As adds the mapping interface to the same mock object, so a cast of the application
            // to it finds these setups.
            application.As<IMappingApplicationModel>().Setup(a => a.FactoryModel).Returns(factoryModel.Object);
            application.As<IMappingApplicationModel>().Setup(a => a.ShowFormRequestedEventChannel).Returns(showForm);
            application.As<IMappingApplicationModel>().Setup(a => a.LicensedFeatureSet).Returns(new Mock<ILicensedFeatureSet>().Object);

            // This stays null until the action calls CreateDomainProfile.
            HmIDCollection profiled = null;
            Mock<IDomainManager> domainManager = new Mock<IDomainManager>();
            domainManager.As<IProfileDomainManager>()
                .Setup(m => m.CreateDomainProfile(It.IsAny<HmIDCollection>(), It.IsAny<IDomainProject>()))
                .Returns<HmIDCollection, IDomainProject>((ids, p) =>
                {
                    // As the domain manager does: a new profile holding the profiled elements.
                    profiled = ids;
                    // The returned profile id comes back as the request's Context, which the final
                    // assertion uses to read the stored ids.
                    int id = dataSet.ProfileManager.Add();
                    ((IEditField)dataSet.ProfileManager.SelectionSetField("SelectionSetElementIDs")).SetValue(id, ids);
                    return id;
                });
            // The controller is built from the application model with null for its second
            // constructor argument.
            Mock<LayoutControllerBase> layout = new Mock<LayoutControllerBase>(application.Object, null);
            // NewDrawingTools is protected, so it is set up by name through Protected() and
            // answers with an empty list.
            layout.Protected().Setup<System.Collections.ArrayList>("NewDrawingTools").Returns(new System.Collections.ArrayList());
            // The domain manager mock also implements IProfileDomainManager, so the action can
            // reach CreateDomainProfile through it.
            layout.Object.DomainManager = domainManager.Object;

            Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState>();
            // The state answers its generic queries per type argument, with one setup for each
            // type asked for.
            state.Setup(s => s.QueryApplicationModel<IDomainApplicationModel>()).Returns(application.Object);
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(application.Object);
            state.Setup(s => s.QueryCurrentProject<IDomainProject>()).Returns(project.Object);
            state.Setup(s => s.QueryCurrentProject<IGraphicalProject>()).Returns(graphicalProject);
            state.Setup(s => s.QueryLayoutController<LayoutControllerBase>()).Returns(layout.Object);

            ShowFormRequestedEventArgs request = null;
            showForm.ShowFormRequested += (sender, e) => request = e;

            StormSewerActionFactory factory = new StormSewerActionFactory(state.Object);
            bool done = factory.GetCreateAndshowNodeProfileAction((int)DomainElementType.ManholeElementManager, mh1, true).Execute();

            Assert.True(done);
            // The trace is reordered into the path from mh1 downstream, each conduit between the
            // two manholes it joins: mh1, co1, mh2, co2, mh3.
            Assert.Equal(new[] { mh1, co1, mh2, co2, mh3 }, profiled.Cast<int>().ToArray());
            Assert.Equal(ShowFormRequestType.ShowProfileForm, request.ShowFormRequestType);
            // The profile form is asked for as a temporary one.
            Assert.True(request.IsTemporary);
            // The request's context is the new profile id, and the profile's stored selection
            // matches the ids handed to the domain manager.
            Assert.Equal(new[] { mh1, co1, mh2, co2, mh3 },
                ((HmIDCollection)dataSet.ProfileManager.SelectionSetField("SelectionSetElementIDs").GetValue((int)request.Context)).Cast<int>().ToArray());
        }
    }
}
