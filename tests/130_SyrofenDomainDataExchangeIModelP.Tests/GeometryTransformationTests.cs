/*
 * Tests the geometry-to-element transformations with one Exporter, built in the constructor over
 * an empty plug-in context, the model's data set and a create context with fixed names, and no
 * numeric presentation manager. Each test takes a geometry field, sets it to its storage unit, and
 * builds a transformation with an attribute table that may name an elevation or diameter field. It
 * then transforms literal GeometryPoints and reads the handle back through Module1.GetElement.
 * AssertPoint scales the expected coordinates by Uor and rounds both sides to four decimals.
 */
using System;
using System.Collections;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Domain.DataExchange.IModelPlugIn.Tests
{
    /// <summary>
    /// Geometry of a storm-sewer model turned into design-file elements by the transformations
    /// the export map names, one per kind: points, polylines (flat and as 3D links between their
    /// nodes) and polygons. Coordinates become UORs (the design file's 10000 per master unit). The
    /// model keeps its geometry in metres and its elevations and diameters in feet, which are read
    /// in the geometry's unit.
    /// </summary>
    public class GeometryTransformationTests : IDisposable
    {
        /// <summary>
        /// A coordinate of 12.5 becomes 125000 UORs.
        /// </summary>
        private const double Uor = 10000.0;
        /// <summary>
        /// Feet to metres: 105.5 ft is 32.1564 m.
        /// </summary>
        private const double Foot = 0.3048;
        private readonly StormSewerModel model = new StormSewerModel();
        private readonly Exporter exporter;

        public GeometryTransformationTests()
        {
            var context = new IModelPlugInContext();
            exporter = new Exporter(new GenericExporterDataSource(context, model.DataSet),
                new GenericExporterDataTarget(context, new IModelCreateContext("a.dgn", "s.xml", 1, 0, "P", "1", null), model.DataSet, false),
                model.DataSet, (Syrofen.Framework.Manager.NumericPresentationManager)null);
        }

        public void Dispose()
        {
            model.Dispose();
        }

        private IField Field(DomainElementType type, string name, string alternative)
        {
            return model.Manager(type).DomainElementField(name, alternative);
        }

        /// <summary>
        /// The geometry field, read in its storage units: the coordinates are storage units, and the
        /// elevations and diameters are read in the geometry's working unit.
        /// </summary>
        private IField Geometry(DomainElementType type)
        {
            // With the working unit equal to the storage unit, coordinates are read without
            // conversion. The field object is changed in place and returned.
            var geometry = (IUnitizedField)Field(type, "HMIGeometry", "HmiDataSetGeometry");
            geometry.WorkingUnitIndex = geometry.StorageUnitIndex;
            return geometry;
        }

        private void Set(DomainElementType type, string name, string alternative, int id, object value)
        {
            ((IEditField)Field(type, name, alternative)).SetValue(id, value);
        }

        private static ElementDescrStandIn Element(object handle)
        {
            // The transformation returns a boxed IntPtr, which is unboxed before the lookup.
            return Module1.GetElement((IntPtr)handle);
        }

        private static void AssertPoint(double x, double y, double z, double[] point)
        {
            // For example, x = 12.5 is expected as 125000; rounding to 4 decimals removes tiny
            // floating differences on both sides.
            Assert.Equal(new[] { Math.Round(x * Uor, 4), Math.Round(y * Uor, 4), Math.Round(z * Uor, 4) }, point.Select(v => Math.Round(v, 4)).ToArray());
        }

        [Fact]
        public void APointBecomesANodeAtItsLocationOnTheActiveLevel()
        {
            IField geometry = Geometry(DomainElementType.ManholeElementManager);
            var transformation = new GeometryPoint2DDataTransformation(geometry, new Hashtable(), exporter);

            // The context's element id is 1, and no element was added for it.
            ElementDescrStandIn node = Element(transformation.TransformValue(new DataTransformationContext(1, 1), new GeometryPoint(12.5, -3)));

            // No cell library holds a cell here, so the node is a point (a line of no length).
            Assert.Equal(Module1.LINE_ELM, node.Type);
            // Both end points are the same location, with z = 0.
            AssertPoint(12.5, -3, 0, node.Points[0]);
            AssertPoint(12.5, -3, 0, node.Points[1]);
            Assert.Equal(Module1.DefaultLevelId, node.LevelId);
        }

        [Fact]
        public void A3DPointStandsAtItsElevationField()
        {
            int id = model.Manager(DomainElementType.ManholeElementManager).Add();
            // The elevation is stored in feet: 105.5.
            Set(DomainElementType.ManholeElementManager, "Physical_GroundElevation", "Physical", id, 105.5);
            IField geometry = Geometry(DomainElementType.ManholeElementManager);
            var attributes = new Hashtable { { "elevationfieldname", "Physical_GroundElevation" } };
            var transformation = new GeometryPoint3DDataTransformation(geometry, attributes, exporter);

            ElementDescrStandIn node = Element(transformation.TransformValue(new DataTransformationContext(id, id), new GeometryPoint(1, 2)));

            // With storage in metres, the expected z is 105.5 × 0.3048 = 32.1564 m, which is
            // 321564 UORs.
            Assert.Equal(UnitConversionManager.UnitIndex.Meters, ((IUnitizedField)geometry).StorageUnitIndex);
            AssertPoint(1, 2, 105.5 * Foot, node.Points[0]);
        }

        [Fact]
        public void APolylineBecomesAFlatLineString()
        {
            IField geometry = Geometry(DomainElementType.ConduitElementManager);
            var transformation = new GeometryPolyline2DDataTransformation(geometry, new Hashtable(), exporter);

            // Three points become three vertices, all with z = 0.
            ElementDescrStandIn line = Element(transformation.TransformValue(new DataTransformationContext(1, 1),
                new[] { new GeometryPoint(0, 0), new GeometryPoint(3, 0), new GeometryPoint(3, 4) }));

            Assert.Equal(Module1.LINE_STRING_ELM, line.Type);
            Assert.Equal(3, line.Points.Count);
            AssertPoint(0, 0, 0, line.Points[0]);
            AssertPoint(3, 0, 0, line.Points[1]);
            AssertPoint(3, 4, 0, line.Points[2]);
        }

        [Fact]
        public void A3DLinkRunsBetweenItsNodesElevationsAsOneCylinderOfItsDiameterPerSegment()
        {
            IDomainElementManager manholes = model.Manager(DomainElementType.ManholeElementManager);
            // The start manhole is at 100 ft and the stop manhole at 104 ft.
            int start = manholes.Add(), stop = manholes.Add();
            Set(DomainElementType.ManholeElementManager, "Physical_GroundElevation", "Physical", start, 100.0);
            Set(DomainElementType.ManholeElementManager, "Physical_GroundElevation", "Physical", stop, 104.0);
            int conduit = model.Manager(DomainElementType.ConduitElementManager).Add();
            Set(DomainElementType.ConduitElementManager, "HMITopologyStartNodeID", "HMIDataSetTopology", conduit, start);
            Set(DomainElementType.ConduitElementManager, "HMITopologyStopNodeID", "HMIDataSetTopology", conduit, stop);
            // A diameter of 2 ft gives a radius of 1 ft, which is 0.3048 m or 3048 UORs, checked
            // to 6 decimals.
            Set(DomainElementType.ConduitElementManager, "ConduitDiameter", "Physical", conduit, 2.0);
            IField geometry = Geometry(DomainElementType.ConduitElementManager);
            var attributes = new Hashtable { { "linkdiameterfieldname", "ConduitDiameter" } };
            var transformation = new GeometryPolyline3DDataTransformation(geometry, attributes, exporter);

            // Points at x = 0, 3 and 4 form two segments with a total length of 4.
            ElementDescrStandIn link = Element(transformation.TransformValue(new DataTransformationContext(conduit, conduit),
                new[] { new GeometryPoint(0, 0), new GeometryPoint(3, 0), new GeometryPoint(4, 0) }));

            // Elevations are taken along the length: 3 of 4 units from 100 to 104 is 103.
            Assert.Equal(Module1.CELL_HEADER_ELM, link.Type);
            // One cone for each of the two segments.
            Assert.Equal(2, link.Components.Count);
            Assert.All(link.Components, c => Assert.Equal(Module1.CONE_ELM, c.Type));
            Assert.All(link.Components, c => Assert.Equal(1.0 * Foot * Uor, c.BaseRadius, 6));
            AssertPoint(0, 0, 100 * Foot, link.Components[0].Points[0]);
            AssertPoint(3, 0, 103 * Foot, link.Components[0].Points[1]);
            // The second segment ends at the stop node's 104 ft.
            AssertPoint(4, 0, 104 * Foot, link.Components[1].Points[1]);
        }

        [Fact]
        public void APolygonWithAHoleBecomesAGroupOfShapes()
        {
            IField geometry = Geometry((DomainElementType)6);
            var transformation = new GeometryPolygon3DDataTransformation(geometry, new Hashtable(), exporter);
            // Each ring ends on its first point. The first ring is the outer boundary, and the
            // second lies inside it.
            GeometryPoint[][] rings =
            {
                new[] { new GeometryPoint(0, 0), new GeometryPoint(10, 0), new GeometryPoint(10, 10), new GeometryPoint(0, 0) },
                new[] { new GeometryPoint(2, 1), new GeometryPoint(3, 1), new GeometryPoint(3, 2), new GeometryPoint(2, 1) },
            };

            ElementDescrStandIn polygon = Element(transformation.TransformValue(new DataTransformationContext(1, 1), rings));

            // A cell named "GroupedHole" holds one shape per ring, in ring order.
            Assert.Equal(Module1.CELL_HEADER_ELM, polygon.Type);
            Assert.Equal("GroupedHole", polygon.CellName);
            Assert.Equal(2, polygon.Components.Count);
            Assert.All(polygon.Components, c => Assert.Equal(Module1.SHAPE_ELM, c.Type));
            // The third vertex of each ring is checked: (10, 10) for the outer ring and (3, 2) for
            // the hole.
            AssertPoint(10, 10, 0, polygon.Components[0].Points[2]);
            AssertPoint(3, 2, 0, polygon.Components[1].Points[2]);
        }
    }
}
