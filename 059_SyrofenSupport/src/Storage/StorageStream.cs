/*
 * Wraps a BinaryReader, BinaryWriter, XmlReader or XmlWriter behind the storage stream interfaces,
 * and each wrapper carries the file header and a free Tag through the shared StorageStream base.
 * The binary pair is positional: attribute names are ignored, and each value is a fixed sequence
 * of primitives, so a reader must make exactly the calls the writer made, in the same order. The
 * XML pair stores every value as named attribute text through XmlConvert, and splits composite
 * values into suffixed attributes, so order is free but names must match. The binary streams can
 * also seek relative to a recorded element start.
 */
using System;

namespace Syrofen.Support.Storage
{
	public class StorageStream : IStorageStream
	{
		#region Fields 

		/// <summary>
		/// Set once by the constructor and never replaced.
		/// </summary>
		private IStorageFileHeader m_istoragefileheader;
		/// <summary>
		/// Nothing in these classes reads or writes Tag; it is left for callers.
		/// </summary>
		private object m_objectTag;

		#endregion


		#region Constructors 

		public StorageStream(IStorageFileHeader aheader)
		{
			m_istoragefileheader = aheader;
		}
		#endregion


		#region Public Properties 

		public IStorageFileHeader FileHeader
		{
			get { return m_istoragefileheader; }
		}

		public object Tag
		{
			get { return m_objectTag; }
			set { m_objectTag = value; }
		}
		#endregion
	}

	public class BinaryStorageReadStream : StorageStream, IStorageBinaryReadStream
	{
		#region Fields 

		private System.IO.BinaryReader m_binaryreader;
		/// <summary>
		/// Stays 0 until StoreElementStartPosition is called, so an earlier Seek is taken relative
		/// to the start of the stream.
		/// </summary>
		private long m_longElementStart;

		#endregion


		#region Constructors 

		public BinaryStorageReadStream(IStorageFileHeader aheader, System.IO.BinaryReader areader)
			:
			base(aheader)
		{
			m_binaryreader = areader;
		}
		#endregion


		#region Public Methods 

		/// <summary>
		/// The name is ignored: each *Attribute method simply reads the next value in the stream,
		/// so the reading order must mirror the writing order.
		/// </summary>
		public bool ReadBooleanAttribute(string asName)
		{
			return ReadBoolean();
		}

		public byte ReadByteAttribute(string asName)
		{
			return ReadByte();
		}

		public char ReadCharAttribute(string asName)
		{
			return ReadChar();
		}

		public System.DateTime ReadDateTimeAttribute(string asName)
		{
			return ReadDateTime();
		}

		public double ReadDoubleAttribute(string asName)
		{
			return ReadDouble();
		}

		public Syrofen.Support.Support.DrawingColor ReadDrawingColorAttribute(string asName)
		{
			return ReadDrawingColor();
		}

		public Syrofen.Support.Support.GeometryPoint ReadGeometryPointAttribute(string asName)
		{
			return ReadGeometryPoint();
		}

		public System.Guid ReadGuidAttribute(string asName)
		{
			return ReadGuid();
		}

		public int ReadIntAttribute(string asName)
		{
			return ReadInt();
		}

		public long ReadLongAttribute(string asName)
		{
			return ReadLong();
		}

		public string ReadStringAttribute(string asName)
		{
			return ReadString();
		}

		public uint ReadUintAttribute(string asName)
		{
			return ReadUint();
		}

		public Syrofen.Support.Units.Unit ReadUnitAttribute(string asName)
		{
			return ReadUnit();
		}

		public System.Version ReadVersionAttribute(string asName)
		{
			return ReadVersion();
		}


		public bool ReadBoolean()
		{
			return Reader.ReadBoolean();
		}

		public byte ReadByte()
		{
			return Reader.ReadByte();
		}

		/// <summary>
		/// BinaryReader.ReadBytes returns fewer bytes than requested when the stream ends early, so
		/// callers that need an exact length must check it.
		/// </summary>
		public byte[] ReadBytes(int aiCount)
		{
			return Reader.ReadBytes(aiCount);
		}

		public char ReadChar()
		{
			// Consumes as many bytes as the reader's encoding needs for one character.
			return Reader.ReadChar();
		}

		public char[] ReadChars(int aiCount)
		{
			return Reader.ReadChars(aiCount);
		}

		public DateTime ReadDateTime()
		{
			// Only ticks are stored, so the DateTime comes back with Kind Unspecified whatever
			// Kind it had when written.
			return new DateTime(ReadLong());
		}

		public double ReadDouble()
		{
			return Reader.ReadDouble();
		}

		/// <summary>
		/// Reads 4 bytes, which pairs with WriteFloat on the writing side.
		/// </summary>
		public float ReadFloat()
		{
			return Reader.ReadSingle();
		}

		public short ReadShort()
		{
			return Reader.ReadInt16();
		}

		public Syrofen.Support.Support.DrawingColor ReadDrawingColor()
		{
			// Reads the four bytes in R, G, B, A order, the same order Write(DrawingColor) uses.
			byte intRed = Reader.ReadByte();
			byte intGreen = Reader.ReadByte();
			byte intBlue = Reader.ReadByte();
			byte intAlpha = Reader.ReadByte();

			return new Syrofen.Support.Support.DrawingColor(intRed, intGreen, intBlue, intAlpha);
		}

		public Syrofen.Support.Support.GeometryPoint ReadGeometryPoint()
		{
			// X first, then Y, each as an 8-byte double.
			double doubleX = Reader.ReadDouble();
			double doubleY = Reader.ReadDouble();

			return new Syrofen.Support.Support.GeometryPoint(doubleX, doubleY);
		}

		public Syrofen.Support.Support.GeometryRectangle ReadGeometryRectangle()
		{
			// X, Y, Width and Height in that order, matching Write(GeometryRectangle).
			double doubleX = Reader.ReadDouble();
			double doubleY = Reader.ReadDouble();
			double doubleWidth = Reader.ReadDouble();
			double doubleHeight = Reader.ReadDouble();

			return new Syrofen.Support.Support.GeometryRectangle(doubleX, doubleY, doubleWidth, doubleHeight);
		}

		public Guid ReadGuid()
		{
			// Reads StoredSize.OfGuid raw bytes, which must equal the length that Guid.ToByteArray
			// produces on the writing side.
			return new Guid(Reader.ReadBytes(StoredSize.OfGuid));
		}

		public int ReadInt()
		{
			return Reader.ReadInt32();
		}
		
		public long ReadLong()
		{
			return Reader.ReadInt64();
		}

		public string ReadString()
		{
			// BinaryReader.ReadString expects the length prefix that BinaryWriter.Write(string)
			// emits.
			return Reader.ReadString();
		}

		public uint ReadUint()
		{
			return Reader.ReadUInt32();
		}

		public Syrofen.Support.Units.Unit ReadUnit()
		{
			// Two ints: the dimension's enum value first, then the unit's enum value, the same
			// order Write(Unit) uses.
			int intDimensionEnum = ReadInt();
			int intEnumValue = ReadInt();

			// The dimension is resolved first, and Unit.FromDimensionEnum then takes it together
			// with the second int.
			Syrofen.Support.Units.Dimension dimension = Syrofen.Support.Units.Dimension.FromEnum(intDimensionEnum);

			return Syrofen.Support.Units.Unit.FromDimensionEnum(dimension, intEnumValue);
		}

		/// <summary>
		/// Always four ints; a negative Build or Revision is read back as unset.
		/// </summary>
		public System.Version ReadVersion()
		{
			// We want backwards and forwards compatibility, so hard code these
			// assumptions
			int intMajor = ReadInt();
			int intMinor = ReadInt();
			int intBuild = ReadInt();
			int intRevision = ReadInt();

			// The Build check comes first, so Revision is not consulted once Build is negative.
			// Written 3,0,-1,-1 reads back as Version(3,0), and 3,0,7,-1 as Version(3,0,7).
			if (intBuild < 0)
			{
				return new Version(intMajor, intMinor);
			}
			if (intRevision < 0)
			{
				return new Version(intMajor, intMinor, intBuild);
			}
			return new Version(intMajor, intMinor, intBuild, intRevision);
		}


		/// <summary>
		/// The position is relative to the stored element start: with a start of 200, Seek(12)
		/// moves to 212 and Seek(0) returns to the start. Setting Position requires a seekable base
		/// stream.
		/// </summary>
		public virtual void Seek(long alongPosition)
		{
			Reader.BaseStream.Position = m_longElementStart + alongPosition;
		}

		/// <summary>
		/// Records the current position as the origin for later Seek calls.
		/// </summary>
		public void StoreElementStartPosition()
		{
			m_longElementStart = Reader.BaseStream.Position;
		}
		#endregion

		
		#region Private Properties 

		private System.IO.BinaryReader Reader
		{
			get { return m_binaryreader; }
		}
		#endregion
	}

	public class BinaryStorageWriteStream : StorageStream, IStorageBinaryWriteStream
	{
		#region Fields 

		private System.IO.BinaryWriter m_binarywriter;
		/// <summary>
		/// Defaults to 0 in the same way as the reader's element start.
		/// </summary>
		private long m_longElementStart;

		#endregion


		#region Constructors 

		public BinaryStorageWriteStream(IStorageFileHeader aheader, System.IO.BinaryWriter awriter)
			:
			base(aheader)
		{
			m_binarywriter = awriter;
		}
		#endregion

		#region Public Methods 

		/// <summary>
		/// The name is dropped, and only the value reaches the stream, so the matching read calls
		/// must come in the same order.
		/// </summary>
		public void WriteAttribute(string asLocalName, bool abool)
		{
			Write(abool);
		}

		public void WriteAttribute(string asLocalName, byte abyte)
		{
			Write(abyte);
		}

		public void WriteAttribute(string asLocalName, char achar)
		{
			Write(achar);
		}

		/// <summary>
		/// Stored as ticks through Write(long), so Kind is not kept.
		/// </summary>
		public void WriteAttribute(string asLocalName, System.DateTime adatetime)
		{
			Write(adatetime);
		}

		public void WriteAttribute(string asLocalName, double adouble)
		{
			Write(adouble);
		}

		public void WriteAttribute(string asLocalName, Syrofen.Support.Support.DrawingColor adrawingcolor)
		{
			Write(adrawingcolor);
		}

		public void WriteAttribute(string asLocalName, Syrofen.Support.Support.GeometryPoint ageometrypoint)
		{
			Write(ageometrypoint);
		}

		public void WriteAttribute(string asLocalName, System.Guid aguid)
		{
			Write(aguid);
		}

		public void WriteAttribute(string asLocalName, int aint)
		{
			Write(aint);
		}

		public void WriteAttribute(string asLocalName, long along)
		{
			Write(along);
		}

		public void WriteAttribute(string asLocalName, string asValue)
		{
			Write(asValue);
		}

		public void WriteAttribute(string asLocalName, uint auint)
		{
			Write(auint);
		}

		public void WriteAttribute(string asLocalName, Syrofen.Support.Units.Unit aunit)
		{
			Write(aunit);
		}

		public void WriteAttribute(string asLocalName, System.Version aversion)
		{
			Write(aversion);
		}


		/// <summary>
		/// Same arithmetic as BinaryStorageReadStream.Seek: the element start plus the offset.
		/// </summary>
		public virtual void Seek(long alongPosition)
		{
			Writer.BaseStream.Position = m_longElementStart + alongPosition;
		}

		public void Write(bool abool)
		{
			Writer.Write(abool);
		}

		public void Write(byte abyte)
		{
			Writer.Write(abyte);
		}

		/// <summary>
		/// BinaryWriter.Write(byte[]) writes the raw bytes with no count, so the reader must
		/// already know the length to pass to ReadBytes.
		/// </summary>
		public void Write(byte[] aarray)
		{
			Writer.Write(aarray);
		}

		public void Write(char achar)
		{
			Writer.Write(achar);
		}

		/// <summary>
		/// No count is written here either, and the characters are encoded with the writer's
		/// encoding.
		/// </summary>
		public void Write(char[] aarray)
		{
			Writer.Write(aarray);
		}

		public void Write(System.DateTime adatetime)
		{
			// Ticks go out as a long, which ReadDateTime turns back into a DateTime.
			Write(adatetime.Ticks);
		}

		public void Write(double adouble)
		{
			Writer.Write(adouble);
		}

		/// <summary>
		/// Carries its own name because there is no Write(float): a float passed to Write would
		/// bind to Write(double), take 8 bytes and not match ReadFloat.
		/// </summary>
		public void WriteFloat(float afloat)
		{
			Writer.Write(afloat);
		}

		public void Write(Syrofen.Support.Support.DrawingColor adrawingcolor)
		{
			// The R, G, B, A order here must stay in step with ReadDrawingColor.
			Writer.Write(adrawingcolor.Red);
			Writer.Write(adrawingcolor.Green);
			Writer.Write(adrawingcolor.Blue);
			Writer.Write(adrawingcolor.Alpha);
		}

		public void Write(Syrofen.Support.Support.GeometryPoint ageometrypoint)
		{
			Writer.Write(ageometrypoint.X);
			Writer.Write(ageometrypoint.Y);
		}

		/// <summary>
		/// Four doubles: X, Y, Width, Height.
		/// </summary>
		public void Write(Syrofen.Support.Support.GeometryRectangle ageometryrectangle)
		{
			Writer.Write(ageometryrectangle.X);
			Writer.Write(ageometryrectangle.Y);
			Writer.Write(ageometryrectangle.Width);
			Writer.Write(ageometryrectangle.Height);
		}

		public void Write(System.Guid aguid)
		{
			// Guid.ToByteArray always yields 16 bytes.
			Writer.Write(aguid.ToByteArray());
		}

		public void Write(int aint)
		{
			Writer.Write(aint);
		}

		public void Write(long along)
		{
			Writer.Write(along);
		}

		public void Write(string astring)
		{
			// BinaryWriter writes a length prefix before the string, and a null string throws
			// ArgumentNullException.
			Writer.Write(astring);
		}

		public void Write(uint auint)
		{
			Writer.Write(auint);
		}

		public void Write(Syrofen.Support.Units.Unit aunit)
		{
			// The dimension's value goes first, and ReadUnit relies on that order.
			Writer.Write(aunit.Dimension.EnumValue);
			Writer.Write(aunit.EnumValue);
		}

		/// <summary>
		/// Version.Build and Revision are -1 when unset; those values are written as they are, and
		/// the reader treats them as unset again.
		/// </summary>
		public void Write(System.Version aversion)
		{
			// All four components are written even when unset, so a version always takes four
			// ints.
			Writer.Write(aversion.Major);
			Writer.Write(aversion.Minor);
			Writer.Write(aversion.Build);
			Writer.Write(aversion.Revision);
		}

		/// <summary>
		/// Records the current position as the origin for Seek.
		/// </summary>
		public void StoreElementStartPosition()
		{
			m_longElementStart = Writer.BaseStream.Position;
		}
		#endregion


		#region Private Properties 

		private System.IO.BinaryWriter Writer
		{
			get { return m_binarywriter; }
		}
		#endregion

	}


	public class XmlStorageReadStream : StorageStream, IStorageXmlReadStream
	{
		private System.Xml.XmlReader m_xmlreader;

		#region Constructors 

		public XmlStorageReadStream(IStorageFileHeader aheader, System.Xml.XmlReader areader)
			:
			base(aheader)
		{
			m_xmlreader = areader;
		}
		#endregion

		#region Public Properties 
		/// <summary>
		/// Name, NodeType and IsEmptyElement report the reader's current node, so they change after
		/// each NextContentNode call.
		/// </summary>
		public string Name
		{
			get
			{
				return Reader.Name;
			}
		}

		public System.Xml.XmlNodeType NodeType
		{
			get
			{
				return Reader.NodeType;
			}
		}
		#endregion

		#region Public Properties 


		public bool IsEmptyElement
		{
			get
			{
				return Reader.IsEmptyElement;
			}
		}

		#endregion

		#region Public Methods 

		/// <summary>
		/// Read advances one node, and MoveToContent then skips whitespace, comments and processing
		/// instructions. The method returns false once the document is exhausted.
		/// </summary>
		public bool NextContentNode()
		{
			bool boolRead = Reader.Read();
			if (!boolRead)
			{
				return false;
			}

			Reader.MoveToContent();
			return !Reader.EOF;
		}

		public bool ReadBooleanAttribute(string asName)
		{
			// Overloads without a default hand Reader[asName] straight to XmlConvert, and the
			// indexer yields null for a missing attribute.
			return System.Xml.XmlConvert.ToBoolean(Reader[asName]);
		}

		/// <summary>
		/// The default applies only when the attribute is absent. A present but malformed value
		/// still goes through XmlConvert and throws FormatException.
		/// </summary>
		public bool ReadBooleanAttribute(string asName, bool aboolDefault)
		{
			string stringValue = Reader[asName];
			if (null == stringValue)
			{
				return aboolDefault;
			}

			return System.Xml.XmlConvert.ToBoolean(stringValue);
		}

		public byte ReadByteAttribute(string asName)
		{
			return System.Xml.XmlConvert.ToByte(Reader[asName]);
		}

		public byte ReadByteAttribute(string asName, byte abyteDefault)
		{
			string stringValue = Reader[asName];
			if (null == stringValue)
			{
				return abyteDefault;
			}

			return System.Xml.XmlConvert.ToByte(stringValue);
		}

		public char ReadCharAttribute(string asName)
		{
			return System.Xml.XmlConvert.ToChar(Reader[asName]);
		}

		public char ReadCharAttribute(string asName, char acharDefault)
		{
			string stringValue = Reader[asName];
			if (null == stringValue)
			{
				return acharDefault;
			}

			return System.Xml.XmlConvert.ToChar(stringValue);
		}

		public System.DateTime ReadDateTimeAttribute(string asName)
		{
			// Unspecified mode is used on both the reading and writing side, so no time-zone
			// conversion takes place.
			return System.Xml.XmlConvert.ToDateTime(Reader[asName], System.Xml.XmlDateTimeSerializationMode.Unspecified);
		}

		public System.DateTime ReadDateTimeAttribute(string asName, System.DateTime adatetimeDefault)
		{
			string stringValue = Reader[asName];
			if (null == stringValue)
			{
				return adatetimeDefault;
			}

			return System.Xml.XmlConvert.ToDateTime(stringValue, System.Xml.XmlDateTimeSerializationMode.Unspecified);
		}

		public double ReadDoubleAttribute(string asName)
		{
			return System.Xml.XmlConvert.ToDouble(Reader[asName]);
		}

		public double ReadDoubleAttribute(string asName, double adoubleDefault)
		{
			string stringValue = Reader[asName];
			if (null == stringValue)
			{
				return adoubleDefault;
			}

			return System.Xml.XmlConvert.ToDouble(stringValue);
		}

		public Syrofen.Support.Support.DrawingColor ReadDrawingColorAttribute(string asName)
		{
			// Reads four separate attributes; for the name "Fill" these are Fill.Red, Fill.Green,
			// Fill.Blue and Fill.Alpha, matching the writer's naming.
			return new Syrofen.Support.Support.DrawingColor
			(
				ReadByteAttribute(asName + ".Red"),
				ReadByteAttribute(asName + ".Green"),
				ReadByteAttribute(asName + ".Blue"),
				ReadByteAttribute(asName + ".Alpha")
			);
		}

		public Syrofen.Support.Support.DrawingColor ReadDrawingColorAttribute(string asName, Syrofen.Support.Support.DrawingColor adrawingcolorDefault)
		{
			string stringRed = Reader[asName + ".Red"];
			string stringGreen = Reader[asName + ".Green"];
			string stringBlue = Reader[asName + ".Blue"];
			string stringAlpha = Reader[asName + ".Alpha"];

			// All four components must be present. If any one is missing, the whole default colour
			// is returned, never a partial mix.
			if (null != stringRed && null != stringGreen && null != stringBlue && null != stringAlpha)
			{
				return new Syrofen.Support.Support.DrawingColor
				(
					System.Xml.XmlConvert.ToByte(stringRed),
					System.Xml.XmlConvert.ToByte(stringGreen),
					System.Xml.XmlConvert.ToByte(stringBlue),
					System.Xml.XmlConvert.ToByte(stringAlpha)
				);
			}
			return adrawingcolorDefault;
		}

		public Syrofen.Support.Support.GeometryPoint ReadGeometryPointAttribute(string asName)
		{
			return new Syrofen.Support.Support.GeometryPoint
			(
				ReadDoubleAttribute(asName + ".X"),
				ReadDoubleAttribute(asName + ".Y")
			);
		}

		public Syrofen.Support.Support.GeometryPoint ReadGeometryPointAttribute(string asName, Syrofen.Support.Support.GeometryPoint ageometrypointDefault)
		{
			string stringX = Reader[asName + ".X"];
			string stringY = Reader[asName + ".Y"];

			// Both X and Y must be present, otherwise the default point is returned.
			if (null != stringX && null != stringY)
			{
				return new Syrofen.Support.Support.GeometryPoint
					(
						System.Xml.XmlConvert.ToDouble(stringX),
						System.Xml.XmlConvert.ToDouble(stringY)
					);
			}
			return ageometrypointDefault;
		}

		public Guid ReadGuidAttribute(string asName)
		{
			return System.Xml.XmlConvert.ToGuid(Reader[asName]);
		}

		public Guid ReadGuidAttribute(string asName, Guid aguidDefault)
		{
			string stringValue = Reader[asName];
			if (null == stringValue)
			{
				return aguidDefault;
			}

			return System.Xml.XmlConvert.ToGuid(stringValue);
		}

		public int ReadIntAttribute(string asName)
		{
			return System.Xml.XmlConvert.ToInt32(Reader[asName]);
		}

		public int ReadIntAttribute(string asName, int aintDefault)
		{
			string stringValue = Reader[asName];
			if (null == stringValue)
			{
				return aintDefault;
			}

			return System.Xml.XmlConvert.ToInt32(stringValue);
		}

		public long ReadLongAttribute(string asName)
		{
			return System.Xml.XmlConvert.ToInt64(Reader[asName]);
		}

		public long ReadLongAttribute(string asName, long alongDefault)
		{
			string stringValue = Reader[asName];
			if (null == stringValue)
			{
				return alongDefault;
			}

			return System.Xml.XmlConvert.ToInt64(stringValue);
		}

		public string ReadStringAttribute(string asName)
		{
			// Returns null when the attribute is missing, with no conversion.
			return Reader[asName];
		}

		public string ReadStringAttribute(string asName, string astringDefault)
		{
			string stringValue = Reader[asName];
			if (null == stringValue)
			{
				return astringDefault;
			}

			return stringValue;
		}

		public uint ReadUintAttribute(string asName)
		{
			return System.Xml.XmlConvert.ToUInt32(Reader[asName]);
		}

		public uint ReadUintAttribute(string asName, uint auintDefault)
		{
			string stringValue = Reader[asName];
			if (null == stringValue)
			{
				return auintDefault;
			}

			return System.Xml.XmlConvert.ToUInt32(stringValue);
		}

		public Syrofen.Support.Units.Unit ReadUnitAttribute(string asName)
		{
			// The reverse of Unit.ToSerializedString, which the writer uses.
			return Syrofen.Support.Units.Unit.FromSerializedString(Reader[asName]);
		}

		public Syrofen.Support.Units.Unit ReadUnitAttribute(string asName, Syrofen.Support.Units.Unit aunitDefault)
		{
			string stringValue = Reader[asName];
			if (null == stringValue)
			{
				return aunitDefault;
			}

			return Syrofen.Support.Units.Unit.FromSerializedString(stringValue);
		}

		public System.Version ReadVersionAttribute(string asName)
		{
			// new Version(string) throws ArgumentNullException when the attribute is absent. It
			// parses the dotted four-part text that the writer produces.
			return new System.Version(Reader[asName]);
		}

		public System.Version ReadVersionAttribute(string asName, System.Version aversionDefault)
		{
			string stringValue = Reader[asName];
			if (null == stringValue)
			{
				return aversionDefault;
			}
			return new System.Version(stringValue);
		}
		#endregion

		
		#region Private Properties (1) 

		private System.Xml.XmlReader Reader
		{
			get { return m_xmlreader; }
		}

		#endregion
	}

	public class XmlStorageWriteStream : StorageStream, IStorageXmlWriteStream
	{
		#region Fields 

		private System.Xml.XmlWriter m_xmlwriter;

		#endregion


		#region Constructors 

		public XmlStorageWriteStream(IStorageFileHeader aheader,System.Xml.XmlWriter awriter)
			:
			base(aheader)
		{
			m_xmlwriter = awriter;
		}
		#endregion

		#region Public Methods 

		/// <summary>
		/// Attributes can only be written after WriteStartElement and before any child content;
		/// XmlWriter rejects them anywhere else.
		/// </summary>
		public void WriteStartElement(string asLocalName)
		{
			Writer.WriteStartElement(asLocalName);
		}

		public void WriteAttribute(string asLocalName,bool abool)
		{
			Writer.WriteAttributeString(asLocalName,System.Xml.XmlConvert.ToString(abool));
		}

		public void WriteAttribute(string asLocalName,byte abyte)
		{
			Writer.WriteAttributeString(asLocalName,System.Xml.XmlConvert.ToString(abyte));
		}

		public void WriteAttribute(string asLocalName,char achar)
		{
			Writer.WriteAttributeString(asLocalName,System.Xml.XmlConvert.ToString(achar));
		}

		public void WriteAttribute(string asLocalName,System.DateTime adatetime)
		{
			// Unspecified mode, the same mode ReadDateTimeAttribute uses.
			Writer.WriteAttributeString(asLocalName,System.Xml.XmlConvert.ToString(adatetime,System.Xml.XmlDateTimeSerializationMode.Unspecified));
		}

		/// <summary>
		/// Splits the colour into four attributes whose suffixes the reader looks up by the same
		/// names.
		/// </summary>
		public void WriteAttribute(string asLocalName,Syrofen.Support.Support.DrawingColor adrawingcolor)
		{
			WriteAttribute(asLocalName + ".Red",adrawingcolor.Red);
			WriteAttribute(asLocalName + ".Green",adrawingcolor.Green);
			WriteAttribute(asLocalName + ".Blue",adrawingcolor.Blue);
			WriteAttribute(asLocalName + ".Alpha",adrawingcolor.Alpha);
		}

		/// <summary>
		/// Written as name.X and name.Y, the pair ReadGeometryPointAttribute expects.
		/// </summary>
		public void WriteAttribute(string asLocalName,Syrofen.Support.Support.GeometryPoint ageometrypoint)
		{
			WriteAttribute(asLocalName + ".X",ageometrypoint.X);
			WriteAttribute(asLocalName + ".Y",ageometrypoint.Y);
		}

		public void WriteAttribute(string asLocalName,double adouble)
		{
			Writer.WriteAttributeString(asLocalName,System.Xml.XmlConvert.ToString(adouble));
		}

		public void WriteAttribute(string asLocalName, System.Guid aguid)
		{
			Writer.WriteAttributeString(asLocalName, System.Xml.XmlConvert.ToString(aguid));
		}

		public void WriteAttribute(string asLocalName,int aint)
		{
			Writer.WriteAttributeString(asLocalName,System.Xml.XmlConvert.ToString(aint));
		}

		public void WriteAttribute(string asLocalName,long along)
		{
			Writer.WriteAttributeString(asLocalName,System.Xml.XmlConvert.ToString(along));
		}

		public void WriteAttribute(string asLocalName,string asValue)
		{
			Writer.WriteAttributeString(asLocalName,asValue);
		}

		public void WriteAttribute(string asLocalName,uint auint)
		{
			Writer.WriteAttributeString(asLocalName,System.Xml.XmlConvert.ToString(auint));
		}

		public void WriteAttribute(string asLocalName,Syrofen.Support.Units.Unit aunit)
		{
			// Stored as the unit's serialized string, which FromSerializedString parses back.
			Writer.WriteAttributeString(asLocalName,aunit.ToSerializedString());
		}

		public void WriteAttribute(string asLocalName,System.Version aversion)
		{
			// ToString(4) requires both Build and Revision to be defined and throws
			// ArgumentException otherwise.
			Writer.WriteAttributeString(asLocalName, aversion.ToString(4));
		}

		/// <summary>
		/// Closes the element opened by the matching WriteStartElement.
		/// </summary>
		public void WriteEndElement()
		{
			Writer.WriteEndElement();
		}
		#endregion
		#region Private Properties 

		private System.Xml.XmlWriter Writer
		{
			get { return m_xmlwriter; }
		}
		#endregion
	}
}
