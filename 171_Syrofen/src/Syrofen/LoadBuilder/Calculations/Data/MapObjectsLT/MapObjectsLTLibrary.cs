using System;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms;
using Syrofen.ProjectWiseFacade;
using Syrofen.Shapefile;
using Syrofen.Support.User;
using System.Windows.Forms;
using Syrofen.Support.Units;
using System.IO;
using System.Reflection;

namespace Syrofen.LoadBuilder.Calculations.Data.MapObjectsLT
{
	public sealed class MapObjectsLTLibrary
	{
		/// <summary>
		/// MultiPoint is treated as a polyline; any other shapefile type throws.
		/// </summary>
		public static DomainElementShapeType GetShapeType(Syrofen.Shapefile.ShapeType geometryType)
		{
			switch (geometryType)
			{
				case Syrofen.Shapefile.ShapeType.Point:
				case Syrofen.Shapefile.ShapeType.PointM:
				case Syrofen.Shapefile.ShapeType.PointZ:
				{
					return DomainElementShapeType.Point;
				}
				case Syrofen.Shapefile.ShapeType.Polyline:
				case Syrofen.Shapefile.ShapeType.Multipoint:
				case Syrofen.Shapefile.ShapeType.PolylineM:
				case Syrofen.Shapefile.ShapeType.PolylineZ:
				{
					return DomainElementShapeType.Polyline;
				}
				case Syrofen.Shapefile.ShapeType.Polygon:
				case Syrofen.Shapefile.ShapeType.PolygonM:
				case Syrofen.Shapefile.ShapeType.PolygonZ:
				{
					return DomainElementShapeType.Polygon;
				}
			}
			throw new IndexOutOfRangeException();
		}


		/// <summary>
		/// Integers map to the DBF numeric type and reals to its float type; unknown types throw.
		/// </summary>
		public static DBFFieldType GetDBFFieldType(FieldDataType type)
		{
			switch (type)
			{
				case FieldDataType.Integer:
					{
						return DBFFieldType.Numeric;
					}
				case FieldDataType.Real:
					{
						return DBFFieldType.Float;
					}
				case FieldDataType.Boolean:
					{
						return DBFFieldType.Boolean;
					}
				case FieldDataType.Text:
					{
						return DBFFieldType.String;
					}
			}

			throw new IndexOutOfRangeException();
		}


		/// <summary>
		/// Creates an empty shp, shx and dbf file. 
		/// </summary>
		/// <param name="path">The full path to the file, without extension</param>
		/// <param name="shapeType">The shapefile will be created from the embedded prototype files that match the specified shape type.</param>
		public static void CreateShapefile(string path, DomainElementShapeType shapeType)
		{
			// Copy the embedded prototype files to disk to create one we can use.
			var fileNames = new string[3];
			// Each file is written from the embedded template at the same index in resourceNames.
			fileNames[0] = path + @".shp";
			fileNames[1] = path + @".shx";
			fileNames[2] = path + @".dbf";

			var resourceNames = new String[3];
			// For an Undefined shape type the resource names stay null and reading the template
			// fails.
			switch (shapeType)
			{
				case DomainElementShapeType.Point:
					{
						resourceNames[0] = @"PointPrototype.shp";
						resourceNames[1] = @"PointPrototype.shx";
						resourceNames[2] = @"PointPrototype.dbf";                  
						break;
					}
				case DomainElementShapeType.Polyline:
					{
						resourceNames[0] = @"PolylinePrototype.shp";
						resourceNames[1] = @"PolylinePrototype.shx";
						resourceNames[2] = @"PolylinePrototype.dbf";
						break;
					}
				case DomainElementShapeType.Polygon:
					{
						resourceNames[0] = @"PolygonPrototype.shp";
						resourceNames[1] = @"PolygonPrototype.shx";
						resourceNames[2] = @"PolygonPrototype.dbf";
						break;
					}
			}

			Assembly loader = Assembly.GetExecutingAssembly();

			for (int i = 0; i < fileNames.Length; i++)
			{
				CreateFileOnDisk(fileNames[i], loader.GetManifestResourceStream(resourceNames[i]));
			}
		}

		/// <summary>
		/// Copies in 32 KB blocks; a block shorter than 32 KB marks the end, e.g. a 70 KB file
		/// reads 32, 32, then 6 KB.
		/// </summary>
		private static void CreateFileOnDisk(string fileName, Stream stream)
		{
			FileStream fs = new FileStream(fileName, FileMode.Create);
			BinaryWriter w = new BinaryWriter(fs);
			BinaryReader r = new BinaryReader(stream);
		
			try
			{
				byte[] bytes;
				do
				{
					// Read the bytes in from the stream.
					bytes = r.ReadBytes(1024 * 32);

					w.Write(bytes);
				}
				while (bytes.Length == 1024 * 32);
				
			}
			finally
			{
				// Closing the FileStream also ends the writer, which is never flushed or closed
				// itself.
				fs.Flush();
				fs.Close();

				stream.Close();
			}
		}
	}
}
