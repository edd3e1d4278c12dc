/*
 * Builds a three-manhole storm model in a temporary SQLite file, writes Thiessen cells for it into
 * shapefiles and reads them back by label to check their bounds. The manholes sit at (0,0),
 * (100,0) and (0,100), so each bisector is one of the lines x = 50, y = 50 or x = y, and each
 * cell's extreme coordinates are exact. The data source is created, opened and given its data set
 * type inside a schema edit before any element is added. It is closed before the folder is
 * deleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Shapefile;
using Syrofen.StormSewerProduct.Support.Tools;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    /// <summary>
    /// The Thiessen polygon tool's output (ThiessenPolygonWizard, as the open action's wizard writes
    /// it after its dialog) on a storm model made through its data source: three manholes, whose
    /// cells are cut by the bisectors between them within the extent widened by the buffer.
    /// </summary>
    public class ThiessenPolygonTests
    {
        [Fact]
        public void EachInputManholeGetsTheCellNearestToItAndOnlySelectedOnesWhenSomeAreSelected()
        {
            // A GUID-named folder keeps each run's model and shapefiles apart from other runs and
            // lets the finally block remove them together.
            string folder = Path.Combine(Path.GetTempPath(), "204-tp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The storm product's own data source (137's DynamicDomainHelper keeps the first data set type's engine name for the process).
            DynamicDataSource source = new Syrofen.Ixsalio.ModelingObjects.Dynamic.IxsalioDataSource();
            try
            {
                source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
                source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model.sqlite"));
                source.Create();
                source.Open();
                source.BeginSchemaEdit();
                source.AddDomainDataSetType(source.ExpectedDomainDataSetTypeName);
                source.EndSchemaEdit();
                IDomainDataSet dataSet = source.DynamicDomainDataSet;

                int a = AddManhole(dataSet, "MH-A", 0, 0);
                int b = AddManhole(dataSet, "MH-B", 100, 0);
                int c = AddManhole(dataSet, "MH-C", 0, 100);
                IDomainElementManager[] managers = { dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager) };

                // Nothing selected: every manhole. The extent (0..100) widens by 10 % to -10..110.
                string all = Path.Combine(folder, "all.shp");
                // The writer returns the number of cells it wrote, and that number must match the
                // count read back from the shapefile.
                Assert.Equal(3, ThiessenPolygonWizard.WritePolygons(new InputContext(IntPtr.Zero, null, managers, new ElementIdentifier[0], LengthUnit.Feet), all, 10));
                IDictionary cells = ReadCells(all);
                Assert.Equal(3, cells.Count);
                List<GeometryPoint> cellA = Points(cells["MH-A"]);
                // A's cell runs from the box edge at -10 to the bisector with B at x = 50, and up
                // to the bisector with C at y = 50; B's cell reaches the right edge at 110.
                Assert.Equal(-10.0, cellA.Min(p => p.X), 6);
                Assert.Equal(50.0, cellA.Max(p => p.X), 6);
                Assert.Equal(50.0, cellA.Max(p => p.Y), 6);
                Assert.Equal(110.0, Points(cells["MH-B"]).Max(p => p.X), 6);

                // Two selected: only they get cells, cut by their own bisector (x = y).
                string selected = Path.Combine(folder, "selected.shp");
                ElementIdentifier[] selection = { new ElementIdentifier((int)DomainElementType.ManholeElementManager, b), new ElementIdentifier((int)DomainElementType.ManholeElementManager, c) };
                Assert.Equal(2, ThiessenPolygonWizard.WritePolygons(new InputContext(IntPtr.Zero, null, managers, selection, LengthUnit.Feet), selected, 10));
                IDictionary selectedCells = ReadCells(selected);
                Assert.Equal(2, selectedCells.Count);
                Assert.False(selectedCells.Contains("MH-A"));
                // B and C alone still span 0..100 on both axes, so the box stays -10..110, and B's
                // cell, on the x > y side of the diagonal, reaches the bottom edge at -10.
                Assert.Equal(-10.0, Points(selectedCells["MH-B"]).Min(p => p.Y), 6);
            }
            finally
            {
                // The model file lives in the folder, so it is closed before the recursive delete.
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Maps each shape's LABEL value, trimmed of surrounding spaces, to its geometry so cells
        /// can be looked up by manhole label; the reader is closed in finally so the shapefile is
        /// released before cleanup.
        /// </summary>
        private static IDictionary ReadCells(string shapefile)
        {
            ShapefileDataSourceReader reader = new ShapefileDataSourceReader();
            try
            {
                reader.OpenDataFile(shapefile);
                Hashtable cells = new Hashtable();
                foreach (DictionaryEntry entry in reader.GetGeometryMap("LABEL"))
                    cells[entry.Key.ToString().Trim()] = entry.Value;
                return cells;
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Flattens a geometry by recursion: a point is kept as is, and anything else is enumerated
        /// part by part (rings, then points), so Min and Max see every vertex of a cell.
        /// </summary>
        private static List<GeometryPoint> Points(object geometry)
        {
            List<GeometryPoint> points = new List<GeometryPoint>();
            if (geometry is GeometryPoint)
                points.Add((GeometryPoint)geometry);
            else
                foreach (object part in (IEnumerable)geometry)
                    points.AddRange(Points(part));
            return points;
        }

        /// <summary>
        /// Adds a labelled manhole with a point geometry and active topology, writing both through
        /// their alternative fields, and returns its id, which the selection case reuses.
        /// </summary>
        private static int AddManhole(IDomainDataSet dataSet, string label, double x, double y)
        {
            IDomainElementManager manager = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
            int id = manager.Add();
            manager.Element(id).Label = label;
            ((IEditField)manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry")).SetValue(id, new GeometryPoint(x, y));
            ((IEditField)manager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(id, true);
            return id;
        }
    }
}
