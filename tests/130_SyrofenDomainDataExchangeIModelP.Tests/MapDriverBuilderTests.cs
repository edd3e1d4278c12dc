/*
 * Tests that MapDriverBuilder turns a plug-in context into an XML importer map driver. Each test
 * builds a throwaway storm-sewer model and registers its manhole and conduit element types, with
 * field descriptors, on an IModelPlugInContext. It then calls Generate to write the map into a
 * stream. The first test parses that stream and checks four things: the order of the top-level
 * elements, the custom-action method names, how the fields are grouped by kind, and the geometry
 * transformation chosen for each element type. The second test shows that a field kind with no
 * group in the map makes Generate throw NotSupportedException.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Domain.DataExchange.IModelPlugIn.Tests
{
    /// <summary>The map that drives the export of a small storm-sewer model (manholes and conduits).</summary>
    public class MapDriverBuilderTests
    {
        [Fact]
        public void MapOfASmallModelHasAManagerPerPublishedTypeWithItsFieldGroupsGeometryAndCustomActions()
        {
            using (var model = new StormSewerModel())
            {
                // The type names come from the model's own managers, so the context names types
                // the data set really holds; the managers in the map are later found by matching
                // their "type" attribute against these same names.
                string manhole = model.Manager(DomainElementType.ManholeElementManager).DomainElementType().Name;
                string conduit = model.Manager(DomainElementType.ConduitElementManager).DomainElementType().Name;
                var context = new IModelPlugInContext();
                // Four fields of three kinds are given in a mixed order; the assertions below show
                // they come out grouped and reordered, with the two Physical fields merged into
                // one alternativefields group in the order given here.
                context.AddModelingElementType(ModelingElementType.Updatable, manhole, new List<FieldDescriptor>
                {
                    new FieldDescriptor(DomainFieldType.DomainElementField, "Physical_GroundElevation", "Physical", manhole),
                    new FieldDescriptor(DomainFieldType.ModelingElementField, "Label", "DomainElement", "0"),
                    new FieldDescriptor(DomainFieldType.DomainElementField, "Physical_InvertElevation", "Physical", manhole),
                    new FieldDescriptor(DomainFieldType.ResultField, "HydraulicGrade", "GravityEngine", "NodeResults"),
                }, new HmIDCollection());
                // The conduit type gets an empty field list, so its manager element is expected to
                // hold nothing but its geometry group.
                context.AddModelingElementType(ModelingElementType.Updatable, conduit, new List<FieldDescriptor>(), new HmIDCollection());

                var stream = new MemoryStream();
                // The last argument is false here and true in the other test; neither test checks
                // what it changes.
                new MapDriverBuilder().Generate(context, stream, model.DataSet.DomainDataSetType(), false);

                // The bytes are decoded as UTF-8, and a leading byte-order mark, if the writer
                // emitted one, is trimmed so that parsing starts at the root element.
                XElement map = XElement.Parse(System.Text.Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF'));
                Assert.Equal("importermapdriver", map.Name.LocalName);
                // Seven children for two managers: the default settings, then a custom action
                // before each manager, then two more custom actions after them.
                Assert.Equal(new[] { "defaultsettings", "customaction", "domainelementmanager", "customaction", "domainelementmanager", "customaction", "customaction" },
                    map.Elements().Select(e => e.Name.LocalName).ToArray());
                // In document order the four custom actions invoke AttachCellLibrary, FlushCache,
                // FlushCache and AttachReferences, so one FlushCache precedes each manager.
                Assert.Equal(new[] { "AttachCellLibrary", "FlushCache", "FlushCache", "AttachReferences" },
                    map.Elements("customaction").Select(e => (string)e.Attribute("invokemethod")).ToArray());

                // Single also fails the test if the manhole manager appears more than once.
                XElement manholes = map.Elements("domainelementmanager").Single(e => (string)e.Attribute("type") == manhole);
                // Modeling element fields sort first, then the two fields of the Physical alternative in one
                // group, then results; geometry comes last.
                Assert.Equal(new[] { "modelingelementfields", "alternativefields", "resultfields", "alternativefields" }, manholes.Elements().Select(e => e.Name.LocalName).ToArray());
                // For a result field, the descriptor's third argument becomes the group's type and
                // its fourth becomes enginetype, here "GravityEngine" and "NodeResults".
                XElement results = manholes.Element("resultfields");
                Assert.Equal("GravityEngine", (string)results.Attribute("type"));
                Assert.Equal("NodeResults", (string)results.Attribute("enginetype"));
                // For a modeling element field, the third argument ("DomainElement") is written as
                // the field's modelingelementtype.
                XElement label = manholes.Element("modelingelementfields").Element("field");
                Assert.Equal("Label", (string)label.Attribute("name"));
                Assert.Equal("DomainElement", (string)label.Attribute("modelingelementtype"));
                XElement physical = manholes.Elements("alternativefields").First();
                Assert.Equal("Physical", (string)physical.Attribute("type"));
                Assert.Equal(new[] { "Physical_GroundElevation", "Physical_InvertElevation" }, physical.Elements("field").Select(f => (string)f.Attribute("name")).ToArray());
                // Geometry is the last alternativefields group. A manhole gets the Point2D
                // transformation and a conduit gets the Polyline2D one, checked below.
                XElement geometry = manholes.Elements("alternativefields").Last();
                Assert.Equal("HmiDataSetGeometry", (string)geometry.Attribute("type"));
                Assert.Equal("Syrofen.Domain.DataExchange.IModelPlugIn.GeometryPoint2DDataTransformation", (string)geometry.Element("field").Attribute("transformationclass"));

                XElement conduits = map.Elements("domainelementmanager").Single(e => (string)e.Attribute("type") == conduit);
                XElement conduitGeometry = conduits.Elements().Single();
                Assert.Equal("Syrofen.Domain.DataExchange.IModelPlugIn.GeometryPolyline2DDataTransformation", (string)conduitGeometry.Element("field").Attribute("transformationclass"));
                // No transformationassembly attribute is written for this built-in transformation
                // class.
                Assert.Null(conduitGeometry.Element("field").Attribute("transformationassembly"));
            }
        }

        [Fact]
        public void AFieldOfAKindTheMapHasNoGroupForStopsTheMap()
        {
            using (var model = new StormSewerModel())
            {
                string manhole = model.Manager(DomainElementType.ManholeElementManager).DomainElementType().Name;
                var context = new IModelPlugInContext();
                context.AddModelingElementType(ModelingElementType.Updatable, manhole, new List<FieldDescriptor>
                {
                    new FieldDescriptor(DomainFieldType.SupportElementField, "CatalogConduitShape", "CatalogConduit", ""),
                }, new HmIDCollection());

                // A SupportElementField descriptor has no group in the map, so Generate throws;
                // nothing in the stream is read.
                Assert.Throws<System.NotSupportedException>(() =>
                    new MapDriverBuilder().Generate(context, new MemoryStream(), model.DataSet.DomainDataSetType(), true));
            }
        }
    }
}
