using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects.Water.Tests;
using Syrofen.LoadBuilder.Calculations.Data;
using Syrofen.Shapefile;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Calculations.Tests
{
    /// <summary>
    /// A water model with four junctions 100 m apart on a line (x = 0, 100, 200, 300) joined by
    /// three pipes, opened for the load builder as the program opens it (the active model, the
    /// display length unit, a standard data set), and a folder for the shapefiles a test makes.
    /// </summary>
    internal sealed class LoadBuilderModel : IDisposable
    {
        public readonly WaterModel Model = new WaterModel();
        public readonly IdahoDomainDataSet DataSet;
        public readonly int[] Junctions = new int[4];
        public readonly int[] Pipes = new int[3];
        public readonly IDataSet Layers = new StandardDataSet();
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "lb168_" + Guid.NewGuid().ToString("N"));

        public LoadBuilderModel()
        {
            Directory.CreateDirectory(Folder);
            DataSet = Model.Source.IdahoDomainDataSet;
            IGeometryPointField points = (IGeometryPointField)DataSet.IdahoJunctionElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            points.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            for (int i = 0; i < Junctions.Length; i++)
            {
                Junctions[i] = DataSet.IdahoJunctionElementManager.Add();
                ((IEditField)points).SetValue(Junctions[i], new GeometryPoint(100 * i, 0));
            }
            IGeometryPolylineField lines = (IGeometryPolylineField)DataSet.IdahoPipeElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            lines.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            for (int i = 0; i < Pipes.Length; i++)
            {
                Pipes[i] = DataSet.IdahoPipeElementManager.Add();
                ((IEditField)lines).SetValue(Pipes[i], new GeometryPoint[] { new GeometryPoint(100 * i, 0), new GeometryPoint(100 * i + 100, 0) });
                ((IEditField)DataSet.IdahoPipeElementManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology")).SetValue(Pipes[i], Junctions[i]);
                ((IEditField)DataSet.IdahoPipeElementManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology")).SetValue(Pipes[i], Junctions[i + 1]);
            }
            LoadBuilderLibrary.SetActiveDomainDataSet(DataSet);
            LoadBuilderLibrary.SetDisplayLengthUnit(LengthUnit.Meters);
        }

        /// <summary>
        /// The layer name that the layer dialog gives for all elements of a type.
        /// </summary>
        public string AllElements(DomainElementType type)
        {
            return DataSet.DomainDataSetType().DomainElementType((int)type).Label + "\\" + TextManager.Current["hlcdd.info.AllElements"];
        }

        /// <summary>
        /// A shapefile of customer meters: an ID and a demand (in the DEMAND field) at each point.
        /// </summary>
        public string Meters(params double[] xyDemand)
        {
            string fileName = Path.Combine(Folder, "meters.shp");
            ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
            writer.CreateDataFile(fileName, new DBFFieldInfo[] { new DBFFieldInfo("METERID", DBFFieldType.Numeric), new DBFFieldInfo("DEMAND", DBFFieldType.Float) }, true, ShapeType.Point);
            for (int i = 0; i < xyDemand.Length; i += 3)
            {
                writer.AddRecordBegin();
                writer.WriteFieldData(i / 3 + 1, "METERID");
                writer.WriteFieldData(xyDemand[i + 2], "DEMAND");
                writer.WritePointGeometry(new GeometryPoint(xyDemand[i], xyDemand[i + 1]));
                writer.AddRecordEnd();
            }
            writer.Close();
            return fileName;
        }

        /// <summary>
        /// A shapefile of one square polygon with a value in its one field.
        /// </summary>
        public string Square(string name, string field, DBFFieldType type, object value, double xMin, double yMin, double xMax, double yMax)
        {
            string fileName = Path.Combine(Folder, name + ".shp");
            DBFFieldInfo info = new DBFFieldInfo(field, type);
            if (type == DBFFieldType.String)
                info.FieldLength = 20;
            ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
            writer.CreateDataFile(fileName, new DBFFieldInfo[] { info }, true, ShapeType.Polygon);
            writer.AddRecordBegin();
            writer.WriteFieldData(value, field);
            writer.WritePolygonGeometry(new GeometryPoint[] { new GeometryPoint(xMin, yMin), new GeometryPoint(xMin, yMax), new GeometryPoint(xMax, yMax), new GeometryPoint(xMax, yMin), new GeometryPoint(xMin, yMin) });
            writer.AddRecordEnd();
            writer.Close();
            return fileName;
        }

        public void Dispose()
        {
            Layers.Dispose();
            Model.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
