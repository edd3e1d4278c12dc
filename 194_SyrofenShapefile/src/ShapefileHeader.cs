/*
 * Holds the fixed 100-byte main header of a shapefile's SHP file and converts it to and from raw
 * bytes. BuildRawFileHeader writes the file code and file length big-endian, by byte-swapping them
 * with SupportLibrary.SwapInt before the little-endian BinaryWriter writes them. It writes the
 * version, shape type and the eight bounding doubles little-endian. ParseRawHeader reads the same
 * layout back and rejects a wrong file code or version. FileLength is kept in bytes, but the
 * header stores it in 16-bit words, so it is halved on write and doubled on read.
 * IsEqualExceptFileLength compares two raw headers while ignoring the length field.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Syrofen.Shapefile
{
	/// <summary>
	/// Defines the main header of a shapefile's main SHP file.
	/// </summary>
	public class ShapefileHeader :	ICloneable
	{
		#region Data Members
		/// <summary>
		/// Nine 4-byte ints (36 bytes) plus eight 8-byte doubles (64 bytes) add up to exactly this
		/// 100-byte size.
		/// </summary>
		public const int SHAPEFILE_HEADER_SIZE = 100;
		private const int SHAPEFILE_FILE_CODE = 9994;
		private const int SHAPEFILE_VERSION = 1000;
		private ShapeType m_ShapeType;
		/// <summary>
		/// Length in bytes, for example 100 for a header-only file, which goes into the header as
		/// 50 words.
		/// </summary>
		private int m_FileLength;
		private double m_XMin;
		private double m_XMax;
		private double m_YMin;
		private double m_YMax;
		private double m_ZMin;
		private double m_ZMax;
		private double m_MMin;
		private double m_MMax;
		#endregion

		#region Construction
		public ShapefileHeader()
		{
		}
		#endregion

		#region Public Methods
		public byte[] BuildRawFileHeader()
		{
			byte[] rawData = new byte[ShapefileHeader.SHAPEFILE_HEADER_SIZE];
			// The stream wraps rawData itself, so every write lands in the array that is returned,
			// and the 100 bytes of fields fill it completely.
			MemoryStream ms = new MemoryStream(rawData, 0, rawData.Length, true); // true = writable.
			BinaryWriter bw = new BinaryWriter(ms);

			// First field is fileId. Known a priority and never changes.
			bw.Write(SupportLibrary.SwapInt(SHAPEFILE_FILE_CODE));
			// Next 5 are unused (and must be 0).
			bw.Write(0);
			bw.Write(0);
			bw.Write(0);
			bw.Write(0);
			bw.Write(0);
			// Next field is file length.
			bw.Write(SupportLibrary.SwapInt(this.FileLength / 2));
			// Next field is version. Known a priori and never changes.
			bw.Write(SHAPEFILE_VERSION);
			// Next is ShapeType
			bw.Write((int) this.ShapeType);
			// followed by the double-precision data.
			bw.Write(this.XMin);
			// The bounds go out in the order X min, Y min, X max, Y max, which is not the order
			// the properties are declared in; ParseRawHeader reads them back in this same order.
			bw.Write(this.YMin);
			bw.Write(this.XMax);
			bw.Write(this.YMax);
			bw.Write(this.ZMin);
			bw.Write(this.ZMax);
			bw.Write(this.MMin);
			bw.Write(this.MMax);
			// Closing the writer also closes the memory stream, but rawData stays usable because
			// it is the caller's own buffer.
			bw.Close();

			return rawData;
		}

		public bool ParseRawHeader(byte[] header)
		{
			// Input shorter than 100 bytes is rejected before anything is read, while longer input
			// is accepted and only its first 100 bytes are read.
			if (header.Length < ShapefileHeader.SHAPEFILE_HEADER_SIZE)
				return false;

			MemoryStream ms = new MemoryStream(header, 0, header.Length, true);
			BinaryReader br = new BinaryReader(ms);

			// First is fileId. Verify that is correct.
			if (SupportLibrary.SwapInt(br.ReadInt32()) != SHAPEFILE_FILE_CODE)
				return false;
			// Next 5 are unused.
			br.ReadBytes(5 * Marshal.SizeOf(typeof(int)));

			// Next is file length.
			this.FileLength = SupportLibrary.SwapInt(br.ReadInt32()) * 2;
			// Next is version number. Verify that is correct.
			if (br.ReadInt32() != SHAPEFILE_VERSION)
				return false;
			// Next is shapeType.
			int val = br.ReadInt32();
			// An undefined shape code does not fail the parse; it becomes ShapeType.Unknown
			// instead.
			if (Enum.IsDefined(typeof(ShapeType), val))
				this.ShapeType  = (ShapeType) val;
			else
				this.ShapeType = ShapeType.Unknown;

			// and the rest of them are doubles.
			this.XMin = br.ReadDouble();
			this.YMin = br.ReadDouble();
			this.XMax = br.ReadDouble();
			this.YMax = br.ReadDouble();
			this.ZMin = br.ReadDouble();
			this.ZMax = br.ReadDouble();
			this.MMin = br.ReadDouble();
			this.MMax = br.ReadDouble();

			// Fields are assigned as they are read, so a false return from the version check still
			// leaves FileLength already changed.
			return true;
		}

		/// <summary>
		/// Compares over header1's length, so header2 must be at least that long. Bytes 24 to 27
		/// are skipped: after the 4-byte file code and five 4-byte unused ints, they hold the file
		/// length.
		/// </summary>
		public static bool IsEqualExceptFileLength(byte[] header1, byte[] header2)
		{
			for (int i = 0; i < header1.Length; i++)
			{
				// The FileLength usually changes between two different point data tables.
				if (i >= 24 && i < 28)
					continue;

				if (header1[i] != header2[i])
					return false;
			}

			return true;
		}
		#endregion
		#region Properties
		public int FileLength
		{
			get { return this.m_FileLength; }
			set { this.m_FileLength = value; }
		}

		public ShapeType ShapeType
		{
			get { return this.m_ShapeType; }
			set { this.m_ShapeType = value; }
		}

		/// <summary>
		/// Folds the Z and M variants onto their plain family so callers can branch on geometry
		/// kind alone; any value not listed, including Unknown, gives ShapeTypeBasic.Unknown.
		/// </summary>
		public ShapeTypeBasic ShapeTypeBasic
		{
			get
			{
				switch (this.ShapeType)
				{
					case ShapeType.Point:
					case ShapeType.PointZ:
					case ShapeType.PointM:
						return ShapeTypeBasic.Point;
					case ShapeType.Polyline:
					case ShapeType.PolylineZ:
					case ShapeType.PolylineM:
						return ShapeTypeBasic.Polyline;
					case ShapeType.Polygon:
					case ShapeType.PolygonZ:
					case ShapeType.PolygonM:
						return ShapeTypeBasic.Polygon;
					case ShapeType.Multipoint:
					case ShapeType.MultiPointZ:
					case ShapeType.MultiPointM:
						return ShapeTypeBasic.MultiPoint;
					case ShapeType.MultiPatch:
						return ShapeTypeBasic.MultiPatch;
					case ShapeType.NullShape:
						return ShapeTypeBasic.NullShape;
					default:
						return ShapeTypeBasic.Unknown;
				}
			}
		}

		public double XMin
		{
			get	{ return m_XMin; }
			set	{ this.m_XMin = value; }
		}

		public double XMax
		{
			get	{ return m_XMax; }
			set	{ this.m_XMax = value; }
		}

		public double YMin
		{
			get	{ return m_YMin; }
			set	{ this.m_YMin = value; }
		}

		public double YMax
		{
			get	{ return m_YMax; }
			set	{ this.m_YMax = value; }
		}

		public double ZMin
		{
			get	{ return m_ZMin; }
			set	{ this.m_ZMin = value; }
		}

		public double ZMax
		{
			get	{ return m_ZMax; }
			set	{ this.m_ZMax = value; }
		}

		public double MMin
		{
			get	{ return m_MMin; }
			set	{ this.m_MMin = value; }
		}

		public double MMax
		{
			get	{ return m_MMax; }
			set	{ this.m_MMax = value; }
		}
		#endregion

		#region ICloneable Members

		/// <summary>
		/// All copied fields are value types, so the copy shares no state with the original.
		/// </summary>
		public object Clone()
		{
			ShapefileHeader copy = new ShapefileHeader();
			copy.ShapeType = this.ShapeType;
			copy.FileLength = this.FileLength;
			copy.XMin = this.XMin;
			copy.XMax = this.XMax;
			copy.YMin = this.YMin;
			copy.YMax = this.YMax;
			copy.ZMin = this.ZMin;
			copy.ZMax = this.ZMax;
			copy.MMin = this.MMin;
			copy.MMax = this.MMax;
			return copy;
		}

		#endregion
	}
}
