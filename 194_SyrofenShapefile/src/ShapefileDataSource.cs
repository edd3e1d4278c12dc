/*
 * Reads shapefile geometry from the .shp file, using the .shx index to find each record, alongside
 * the attribute table that the DBF base class opens. Open derives the three file names, opens the
 * DBF through the base class, then parses and cross-checks the 100-byte .shp and .shx headers and
 * takes the record count from the .shx length. Initialize then reads the record offsets from the
 * .shx stream, which must still sit just past its header. The geometry readers seek to each record
 * through those offsets and read its little-endian content, and GetGeometryList picks a reader
 * from the header's shape type. Both readers open lazily on first use, and Close and Reset release
 * them.
 */
namespace Syrofen.Shapefile
{
	using System;
	using System.Collections;
	using System.Diagnostics;
	using System.Globalization;
	using System.IO;
	using Syrofen.Support;
	using Syrofen.Support.Support;

	/// <summary>
	/// Abstract base for shapefile sources, and it builds on the DBF source for attributes.
	/// Geometry is reached by record index through the .shx offsets, not by sequential reading.
	/// </summary>
	public abstract class ShapefileDataSource : DBFExternalDataSource
	{
		// Public properties. -------------------------------------------------

		public override int RecordCount
		{
			// Counts geometry records from the .shx length, not DBF rows, so the two can differ if
			// the files disagree.
			get { return this.m_GeometryRecordCount; }
		}

		// Public functions. --------------------------------------------------

		public ShapefileDataSource(bool openExclusively, bool openReadOnly)
			: base(openExclusively, openReadOnly) {}

		public override void Close()
		{
			// Closes the readers and zeroes the count before the base closes the DBF. Headers and
			// offsets stay in place until Reset.
			CloseSHPReader();
			CloseSHXReader();
			this.GeometryRecordCount = 0;

			base.Close();
		}

		public virtual IList GetGeometryList()
		{
			ArrayList list = new ArrayList();

			// The list stays empty when the header's shape type is not one of the six handled
			// here. Point types yield point objects, and line and polygon types yield jagged part
			// arrays, with null for null-shape records.
			if (this.m_SHPHeader.ShapeType == ShapeType.Point)
				list = GetPointGeometryList();
			else if (this.m_SHPHeader.ShapeType == ShapeType.PointZ)
				list = GetPointGeometryList3D();
			else if (this.m_SHPHeader.ShapeType == ShapeType.Polyline)
				list = GetPolylineGeometryList();
			else if (this.m_SHPHeader.ShapeType == ShapeType.PolylineZ)
				list = GetPolylineGeometryList3D();
			else if (this.m_SHPHeader.ShapeType == ShapeType.Polygon)
				list = GetPolygonGeometryList();
			else if (this.m_SHPHeader.ShapeType == ShapeType.PolygonZ)
				list = GetPolygonGeometryList3D();

			return list;
		}

		public static bool DeleteShapefile(string shapefileName)
		{
			// Derives each sibling name with Path.ChangeExtension, so "roads.shp" also targets
			// "roads.dbf" and "roads.shx". A file that doesn't exist isn't a failure, and a null
			// name returns true.
			string[] extensions = new string[] {"shp", "dbf", "shx"};
			bool deletedEveryFile = true;

			if (shapefileName != null)
			{
				foreach (string extension in extensions)
				{
					string fileName = Path.ChangeExtension(shapefileName, extension);
					try
					{
						if (File.Exists(fileName))
							File.Delete(fileName);
					} 
					catch (Exception)
					{
						// Keeps trying the remaining extensions after a failed delete.
						deletedEveryFile = false;
					}
				}
			}

			return deletedEveryFile;
		}

		public ShapeType ShapeType
		{
			get 
			{
				ShapeType returnValue = ShapeType.Unknown;
				if (this.m_SHPHeader != null)
					returnValue = this.m_SHPHeader.ShapeType;
				return returnValue;
			}
		}

		public ShapeTypeBasic ShapeTypeBasic
		{
			get 
			{
				ShapeTypeBasic returnValue = ShapeTypeBasic.Unknown;
				if (this.m_SHPHeader != null)
					returnValue = this.m_SHPHeader.ShapeTypeBasic;
				return returnValue;
			}
		}

		public override string FileName
		{
			get { return this.m_ShapeFileName; }
		}

		public GeometryRectangle BoundingBox
		{
			get 
			{
				// Passes YMax as the top edge and YMin as the bottom, so Y is treated as
				// increasing upward.
				return GeometryRectangle.FromLTRB(this.m_BoundingBoxXMin, 
					this.m_BoundingBoxYMax, 
					this.m_BoundingBoxXMax, 
					this.m_BoundingBoxYMin);
			}
		}

		// Protected constants. -----------------------------------------------

		protected const int RECORD_HEADER_SIZE = 8; // 8 bytes
		/// <summary>
		/// In 16-bit words: a 4-byte shape type plus two 8-byte doubles is 20 bytes, which is 10
		/// words.
		/// </summary>
		protected const int POINT_CONTENT_SIZE = 10; // 10 16-bit values
		/// <summary>
		/// The 4-byte type plus four 8-byte doubles is 36 bytes, which is 18 words.
		/// </summary>
		protected const int POINT_CONTENT_SIZE_3D = 18; // 18 16-bit values
		protected const int NULL_CONTENT_SIZE = 2; // 2 bytes
		protected const double NO_DATA_VALUE = Double.MinValue; 
		protected const string SHAPEFILE_EXTENSION = ".shp";
		protected const string DATABASE_EXTENSION = ".dbf";
		protected const string INDEX_EXTENSION = ".shx";

		protected double m_BoundingBoxXMin;
		protected double m_BoundingBoxXMax;
		protected double m_BoundingBoxYMin;
		protected double m_BoundingBoxYMax;
		protected double m_BoundingBoxZMin;
		protected double m_BoundingBoxZMax;

		// Protected properties. ----------------------------------------------

		protected int CurrentRecordIndex
		{
			// Subtracts one from the base index, so a base value of 1 maps to geometry record 0
			// and a base value of 0 maps to -1, which CurrentRecordIndexIsValid rejects.
			get { return base.CurrentRecordIndex - 1; }
		}

		protected bool CurrentRecordIndexIsValid
		{
			get { return ((this.CurrentRecordIndex >= 0) && (this.CurrentRecordIndex < this.RecordCount)); }
		}

		protected string BaseFileName
		{
			get { return Path.GetFileNameWithoutExtension(this.m_ShapeFileName); }
		}

		protected BinaryReader SHPReader
		{
			get
			{
				// Opens on first access with FileShare.Read. After CloseSHPReader, the next access
				// reopens the file at position 0.
				if (this.m_SHPReader == null)
				{
					FileStream fs = new FileStream(this.m_ShapeFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
					this.m_SHPReader = new BinaryReader(fs);
				}
				return this.m_SHPReader;
			}
		}

		protected BinaryReader SHXReader
		{
			get
			{
				if (this.m_SHXReader == null)
				{
					FileStream fs = new FileStream(this.m_IndexFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
					this.m_SHXReader = new BinaryReader(fs);
				}
				return this.m_SHXReader;
			}
		}

		protected int GeometryRecordCount
		{
			get { return m_GeometryRecordCount; }
			set { m_GeometryRecordCount = value; }
		}

		protected ShapefileHeader SHPHeader
		{
			get { return this.m_SHPHeader; }
		}

		protected ShapefileHeader SHXHeader
		{
			get { return this.m_SHXHeader; }
		}

		protected int[] SHXOffsets
		{
			get { return this.m_SHXOffsets; }
		}

		protected string ShapeFileName
		{
			get { return this.m_ShapeFileName; }
		}

		protected string IndexFileName
		{
			get { return this.m_IndexFileName; }
		}

		protected string DBFFileName
		{
			get { return this.m_DBFFileName; }
		}

		// Protected functions.  -----------------------------------------------

		protected ArrayList GetPointGeometryList()
		{
			int count = this.RecordCount;
			ArrayList list = new ArrayList(count);
			for (int index = 0; index < count; index++)
			{
				// Each record is reached by seeking, so reads don't depend on where the previous
				// record ended.
				SeekToSHPRecord(index);
				list.Add(ReadPointAtCurrentLocation());
			}

			return list;
		}

		protected ArrayList GetPointGeometryList3D()
		{
			int count = this.RecordCount;
			ArrayList list = new ArrayList(count);
			for (int index = 0; index < count; index++)
			{
				SeekToSHPRecord(index);
				list.Add(Read3DPointAtCurrentLocation());
			}

			return list;
		}

		protected GeometryPoint ReadPointAtCurrentLocation()
		{
			// No funny bit adjustments needed for the point geometry type.
			double x, y, z;
			// Drops Z. A null-shape record comes back as a point at (0, 0).
			ReadPointCoordinate(out x, out y, out z);
			return new GeometryPoint(x, y);
		}

		protected GeometryPoint3D Read3DPointAtCurrentLocation()
		{
			// No funny bit adjustments needed for the point geometry type.
			double x, y, z;
			ReadPointCoordinate(out x, out y, out z);
			return new GeometryPoint3D(x, y, z);
		}

		protected ArrayList GetPolylineGeometryList()
		{
			int count = this.RecordCount;
			ArrayList list = new ArrayList(count);
			for (int index = 0; index < count; index++)
			{
				SeekToSHPRecord(index);
				list.Add(ReadPolylineAtCurrentLocation());
			}

			return list;
		}

		protected ArrayList GetPolylineGeometryList3D()
		{
			int count = this.RecordCount;
			ArrayList list = new ArrayList(count);
			for (int index = 0; index < count; index++)
			{
				SeekToSHPRecord(index);
				list.Add(Read3DPolylineAtCurrentLocation());
			}

			return list;
		}

		protected GeometryPoint[][] ReadPolylineAtCurrentLocation()
		{
			GeometryPoint[][] vertices;
			// Record content starts with its own shape type. A null shape yields a null element
			// instead of an empty array.
			ShapeType type = (ShapeType) this.SHPReader.ReadInt32();
			if (type == ShapeType.NullShape)
				vertices = null;
			else
			{
				// The record's bounding box is read only to move the stream forward to the counts.
				double xMin = this.SHPReader.ReadDouble();
				double yMin = this.SHPReader.ReadDouble();
				double xMax = this.SHPReader.ReadDouble();
				double yMax = this.SHPReader.ReadDouble();
				int numParts = this.SHPReader.ReadInt32();
				int numPoints = this.SHPReader.ReadInt32();
				// Rejects negative counts, and counts whose 4-byte part indices and 16-byte XY
				// pairs would run past the end of the stream, before any array is sized by them.
				// For example, 2 parts and 5 points need 8 + 80 = 88 bytes.
				ValidatePartCounts(numParts, numPoints);
				int[] partsOffsets = new int[numParts + 1];
				for (int c = 0; c < numParts; c++)
					partsOffsets[c] = this.SHPReader.ReadInt32();
				// Sentinel so every part's length is the next start minus its own. Starts {0, 3}
				// with 5 points become [0, 3, 5], giving parts of 3 and 2 vertices.
				partsOffsets[numParts] = numPoints;
				// Keeps starts non-negative and non-decreasing, so no computed vertex count is
				// negative.
				ValidatePartOffsets(partsOffsets);

				vertices = new GeometryPoint[numParts][];
				for (int c = 0; c < numParts; c++)
				{
					int vertexCount = partsOffsets[c + 1] - partsOffsets[c];
					vertices[c] = new GeometryPoint[vertexCount];
					for (int d = 0; d < vertexCount; d++)
					{
						vertices[c][d].X = this.SHPReader.ReadDouble();
						vertices[c][d].Y = this.SHPReader.ReadDouble();
					}
				}
			}

			return vertices;
		}

		protected GeometryPoint3D[][] Read3DPolylineAtCurrentLocation()
		{
			GeometryPoint3D[][] vertices;
			ShapeType type = (ShapeType) this.SHPReader.ReadInt32();
			if (type == ShapeType.NullShape)
				vertices = null;
			else
			{
				double xMin = this.SHPReader.ReadDouble();
				double yMin = this.SHPReader.ReadDouble();
				double xMax = this.SHPReader.ReadDouble();
				double yMax = this.SHPReader.ReadDouble();
				int numParts = this.SHPReader.ReadInt32();
				int numPoints = this.SHPReader.ReadInt32();
				ValidatePartCounts(numParts, numPoints);
				int[] partsOffsets = new int[numParts + 1];
				for (int c = 0; c < numParts; c++)
					partsOffsets[c] = this.SHPReader.ReadInt32();
				partsOffsets[numParts] = numPoints;
				ValidatePartOffsets(partsOffsets);

				vertices = new GeometryPoint3D[numParts][];
				for (int c = 0; c < numParts; c++)
				{
					int vertexCount = partsOffsets[c + 1] - partsOffsets[c];
					vertices[c] = new GeometryPoint3D[vertexCount];
					for (int d = 0; d < vertexCount; d++)
					{
						vertices[c][d].X = this.SHPReader.ReadDouble();
						vertices[c][d].Y = this.SHPReader.ReadDouble();
					}
				}

				// The Z block follows all XY pairs: the Z range, then one Z per point in the same
				// part order. Other record types leave Z at its default. Measure values after it
				// go unread, which is harmless because the next record is reached by seeking.
				if (type == ShapeType.PolylineZ || type == ShapeType.PolygonZ)
				{
					// The Z range is read only to advance to the per-point values.
					double zMin = this.SHPReader.ReadDouble();
					double zMax = this.SHPReader.ReadDouble();

					for (int c = 0; c < numParts; c++)
					{
						int vertexCount = partsOffsets[c + 1] - partsOffsets[c];
						for (int d = 0; d < vertexCount; d++)
						{
							double z1 = this.SHPReader.ReadDouble();
							vertices[c][d].Z = z1;
						}
					}
				}
			}

			return vertices;
		}

		protected ArrayList GetPolygonGeometryList()
		{
			// Polygons share the polyline record layout, so rings come back as plain parts, with
			// no orientation or hole grouping.
			return GetPolylineGeometryList();
		}

		protected ArrayList GetPolygonGeometryList3D()
		{
			return GetPolylineGeometryList3D();
		}

		protected GeometryPoint[][] ReadPolygonAtCurrentLocation()
		{
			return ReadPolylineAtCurrentLocation();
		}

		protected GeometryPoint3D[][] Read3DPolygonAtCurrentLocation()
		{
			return Read3DPolylineAtCurrentLocation();
		}

		protected void SeekToSHPRecord(int recordIndex)
		{
			// The .shx offset counts 16-bit words from the file start, and the record header is 8
			// bytes. Offset 50 gives 50 * 2 + 8 = 108, which is the shape-type field of a record
			// placed right after the 100-byte header.
			this.SHPReader.BaseStream.Seek(this.SHXOffsets[recordIndex] * 2 + RECORD_HEADER_SIZE, SeekOrigin.Begin);
		}

		protected void CloseSHPReader()
		{
			if (this.m_SHPReader != null)
			{
				this.m_SHPReader.Close();
				this.m_SHPReader = null;
			}
		}

		protected void CloseSHXReader()
		{
			if (this.m_SHXReader != null)
			{
				this.m_SHXReader.Close();
				this.m_SHXReader = null;
			}
		}

		protected override bool Open(string fileName)
		{
			SetFileNames(fileName);
			// The DBF is opened first. If it fails, the .shp and .shx files are never touched.
			if (!base.Open(this.m_DBFFileName))
				return false;

			// On header failure, Close also releases any .shp or .shx reader opened while the
			// headers were read.
			if (LoadAndValidateHeaders())
			{
				// The record count comes from the number of 8-byte index entries after the 100-byte
				// header and limits both the index read and the geometry lists.
				this.GeometryRecordCount = (int) ((this.SHXReader.BaseStream.Length - 100) / 8);
				return true;
			}

			// Close DBF file.
			Close();

			return false;
		}

		protected override bool Initialize()
		{
			// Offsets load only after the base succeeds. They rely on GeometryRecordCount already
			// being set and on the .shx stream sitting at byte 100.
			if (base.Initialize())
				return LoadSHXOffsets();
			return false;
		}

		protected bool IsShapeTypeSupported(ShapeType type)
		{
			// Measure-only, multipoint, null and unknown types all fall to false.
			switch (type)
			{
				case ShapeType.Point:
				case ShapeType.Polyline:
				case ShapeType.Polygon:
				case ShapeType.PointZ:
				case ShapeType.PolylineZ:
				case ShapeType.PolygonZ:
					return true;
				default:
					return false;
			}
		}

		protected void SetFileNames(string shapefileFilename)
		{
			// The comparison ignores case, so "roads.SHP" is kept as is. "roads" becomes
			// "roads.shp", and "roads.dbf" becomes "roads.dbf.shp".
			if (String.Compare(Path.GetExtension(shapefileFilename), 
				ShapefileDataSource.SHAPEFILE_EXTENSION, 
				true, 
				CultureInfo.CurrentCulture) != 0)
			{
				shapefileFilename += ShapefileDataSource.SHAPEFILE_EXTENSION;
			}

			this.m_ShapeFileName = shapefileFilename;
			this.m_DBFFileName = Path.ChangeExtension(shapefileFilename, ShapefileDataSource.DATABASE_EXTENSION);
			this.m_IndexFileName = Path.ChangeExtension(shapefileFilename, ShapefileDataSource.INDEX_EXTENSION);
		}

		protected virtual void Reset()
		{
			CloseSHPReader();
			CloseSHXReader();

			// Fresh headers replace the old ones so that ShapeType and ShapeTypeBasic report
			// Unknown again.
			this.m_SHPHeader = new ShapefileHeader();
			this.m_SHXHeader = new ShapefileHeader();
			this.m_ShapeFileName = null;
			this.m_DBFFileName = null;
			this.m_IndexFileName = null;
			this.m_SHXOffsets = null;

			this.m_BoundingBoxXMin = this.m_BoundingBoxXMax = 0.0;
			this.m_BoundingBoxYMin = this.m_BoundingBoxYMax = 0.0;
			this.m_BoundingBoxZMin = this.m_BoundingBoxZMax = 0.0;

			this.GeometryRecordCount = 0;
		}

		// Private functions.  ------------------------------------------------

		private bool LoadAndValidateHeaders()
		{
			bool isValid = false;
			// If either file is missing, no reader is opened and the result is false.
			if (File.Exists(this.m_ShapeFileName) && File.Exists(this.m_IndexFileName))
			{
				// 100 bytes in each shapefile header.
				byte[] SHXRawHeader = this.SHXReader.ReadBytes(100);
				byte[] SHPRawHeader = this.SHPReader.ReadBytes(100);

				// Both headers must parse and must match apart from the file-length field. The
				// bounding box is then taken from the .shp header alone.
				if (this.m_SHXHeader.ParseRawHeader(SHXRawHeader) && 
					this.m_SHPHeader.ParseRawHeader(SHPRawHeader) && 
					ShapefileHeader.IsEqualExceptFileLength(SHPRawHeader, SHXRawHeader))
				{
					this.m_BoundingBoxXMin = this.SHPHeader.XMin;
					this.m_BoundingBoxXMax = this.SHPHeader.XMax;
					this.m_BoundingBoxYMin = this.SHPHeader.YMin;
					this.m_BoundingBoxYMax = this.SHPHeader.YMax;
					this.m_BoundingBoxZMin = this.SHPHeader.ZMin;
					this.m_BoundingBoxZMax = this.SHPHeader.ZMax;
					isValid = true;
				}
			}
			return isValid;
		}

		private bool LoadSHXOffsets()
		{
			int count = this.RecordCount;
			this.m_SHXOffsets = new int[count];

			try
			{
				for (int c = 0; c < count; c++)
				{
					// The index stores each offset big-endian, so the little-endian value from
					// BinaryReader goes through SwapInt before it is used as a word offset.
					this.m_SHXOffsets[c] = SupportLibrary.SwapInt(this.SHXReader.ReadInt32());
					// The content length is skipped because each reader finds its own lengths
					// inside the record.
					this.SHXReader.ReadInt32(); // Content Length.  
				}
			} 
			catch (IOException e)
			{
				Trace.WriteLine(e.Message);
				return false;
			}

			return true;
		}

		private void ValidatePartCounts(int numParts, int numPoints)
		{
			Stream stream = this.SHPReader.BaseStream;
			// Measured from just after the point-count field, where the part indices begin.
			long remaining = stream.Length - stream.Position;
			if (numParts < 0 || numPoints < 0 || 
				(long) numParts * 4 + (long) numPoints * 16 > remaining)
			{
				throw new InvalidDataException("Shape record part or point count is out of range.");
			}
		}

		private static void ValidatePartOffsets(int[] partsOffsets)
		{
			// Checks each adjacent pair, including the sentinel, so the last start can't exceed
			// the point count. For example, [0, 4, 3] fails at c = 1.
			for (int c = 0; c + 1 < partsOffsets.Length; c++)
			{
				if (partsOffsets[c] < 0 || partsOffsets[c] > partsOffsets[c + 1])
					throw new InvalidDataException("Shape record part offset is out of range.");
			}
		}

		private void ReadPointCoordinate(out double x, out double y, out double z)
		{
			// Coordinates stay zero for a null shape. Only PointZ reads a third double, and any
			// measure value is not read.
			ShapeType type = (ShapeType) this.SHPReader.ReadInt32();
			x = 0;
			y = 0;
			z = 0;
			if (type != ShapeType.NullShape)
			{
				x = this.SHPReader.ReadDouble();
				y = this.SHPReader.ReadDouble();
				if (type == ShapeType.PointZ)
					z = this.SHPReader.ReadDouble();
			}
		}

		// Private fields.  ---------------------------------------------------

		// NOTE: Add any new member variables to the Reset method.

		private string			m_ShapeFileName;
		private string			m_DBFFileName;
		private string			m_IndexFileName;
		private BinaryReader	m_SHPReader;
		private BinaryReader	m_SHXReader;
		/// <summary>
		/// Set from the .shx length in Open and zeroed by Close and Reset.
		/// </summary>
		private int				m_GeometryRecordCount;
		private ShapefileHeader m_SHPHeader = new ShapefileHeader();
		private ShapefileHeader m_SHXHeader = new ShapefileHeader();
		/// <summary>
		/// One word offset per geometry record, indexed the same way as RecordCount.
		/// </summary>
		private int[]			m_SHXOffsets;
	}
}
