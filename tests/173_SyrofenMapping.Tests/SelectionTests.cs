/*
 * Tests two selection tools. The first drives a single pick on a real MappingModel holding one
 * junction. The second builds a profile multiple pick entirely from fakes: each Fake<T> answers a
 * member named by string (get_ for property getters), either with a fixed value through Returns or
 * with a value computed from the call's arguments through On. The single-pick test checks the
 * order and content of SelectionEnded events; the profile test checks which selected elements
 * become waypoints.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Mapping.Tests
{
    public class SelectionTests
    {
        [Fact]
        public void APickedElementEndsTheSinglePickUncancelledAndACancelEndsItCancelled()
        {
            using (MappingModel model = new MappingModel())
            {
                int junction = model.AddJunction(0, 0, 0, true);
                // The editor answers FieldDefinitionNamed with a fake positioning field
                // definition.
                Fake<IElementEditorModel> editor = new Fake<IElementEditorModel>()
                    .Returns("FieldDefinitionNamed", new Fake<IPositioningFieldDefinition>().Object);
                // The test expects the cancel event to carry -1, the same value passed here, and
                // it restricts the pick to the junction element type.
                SelectionSinglePick pick = new SelectionSinglePick(model.DataSet, editor.Object, "ElementId", -1, model.Junctions.DomainElementType().Id);
                List<SelectionEndedEventArgs> ended = new List<SelectionEndedEventArgs>();
                // Events are collected in order, so ended[0] comes from the pick and ended[1] from
                // the cancel.
                pick.SelectionEnded += (sender, e) => ended.Add(e);

                Assert.True(pick.SelectElement(junction));
                pick.CancelSelection();

                Assert.Equal(junction, ended[0].Id);
                Assert.False(ended[0].Cancelled);
                Assert.Equal(-1, ended[1].Id);
                Assert.True(ended[1].Cancelled);
            }
        }

        [Fact]
        public void APolygonInTheSelectionThatIsNotPartOfTheNetworkBecomesNoProfileWaypoint()
        {
            // These are arbitrary small ids. types maps each element id to its type id and feeds
            // the DomainElementTypeID fake below.
            const int junctionType = 1, catchmentType = 2, junction = 10, catchment = 20;
            Dictionary<int, int> types = new Dictionary<int, int> { { junction, junctionType }, { catchment, catchmentType } };
            // A single triangular ring, (0,0), (10,0), (0,10), which serves as the catchment's
            // geometry and as the answer to GetRings.
            GeometryPoint[][] rings = { new[] { new GeometryPoint(0, 0), new GeometryPoint(10, 0), new GeometryPoint(0, 10) } };
            // For every id in the HmIDCollection passed as the first argument, the junction gets
            // the point (5,5) and any other id gets the rings.
            Fake<IField> geometry = new Fake<IField>()
                .On("GetValues", args =>
                {
                    Hashtable values = new Hashtable();
                    foreach (int id in (HmIDCollection)args[0])
                        values[id] = id == junction ? new GeometryPoint(5, 5) : rings;
                    return values;
                })
                .Returns("GetRings", rings);
            Fake<IFieldManager> fields = new Fake<IFieldManager>()
                .Returns("DomainElementField", geometry.Object)
                .Returns("AlternativeField", new Fake<IField>().Returns("GetValues", new Hashtable()).Object);
            // The data set type knows both element types: the junction type as a Point and the
            // catchment type as a Polygon.
            Fake<IDomainDataSetType> dataSetType = new Fake<IDomainDataSetType>().Returns("DomainElementTypes", new DomainElementTypeCollection(new[]
            {
                ElementType(junctionType, DomainElementShapeType.Point), ElementType(catchmentType, DomainElementShapeType.Polygon)
            }));
            Fake<IDomainDataSet> dataSet = new Fake<IDomainDataSet>()
                .Returns("DomainDataSetType", dataSetType.Object)
                .On("DomainElementTypeID", args => types[(int)args[0]])
                .Returns("Exists", true)
                .Returns("get_FieldManager", fields.Object)
                .Returns("DomainElementManager", new Fake<IModelingElementManager>().Returns("ElementIDs", new HmIDCollection()).Object)
                .Returns("get_ScenarioManager", new Fake<IScenarioManager>().Returns("Element", new Fake<IScenario>().Object).Object);
            Fake<IDomainProject> project = new Fake<IDomainProject>().Returns("get_DomainDataSet", dataSet.Object);

            // Both ids form the initial selection; only the junction is expected back as a
            // waypoint, so the polygon element is dropped.
            ProfileSelectionMultiplePick pick = new ProfileSelectionMultiplePick(project.Object, new HmIDCollection(new[] { junction, catchment }),
                new HmIDCollection(), new Fake<IFeatureManager>().Object, new Fake<IProfileShortestPathHelper>().Object);

            Assert.Equal(new[] { junction }, pick.CurrentWaypoints().ToArray());
        }

        private static IDomainElementType ElementType(int id, DomainElementShapeType shape)
        {
            return new Fake<IDomainElementType>().Returns("get_Id", id).Returns("DomainElementShapeType", shape).Object;
        }
    }
}
