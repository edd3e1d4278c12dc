using System;
using System.IO;

namespace Syrofen.Framework.Support.Export.DXFWriter.Tables
{
	/// <summary>
	/// One entry of a DXF table, written with flags 0, a colour and the CONTINUOUS linetype.
	/// </summary>
	public class DXFTableTypeBase : IDXFElement
	{
		// data
		protected string m_TableName;
		protected string m_TypeName;
		protected int m_CADColor;
		protected string m_layerName = "0";

		//contructors
		public DXFTableTypeBase(string aTableName, string aTypeName, int aCADColor)
		{
			m_TableName = aTableName;
			// Names are cut to at most 31 characters; a 40-character name keeps its first 31. A
			// null name throws here.
			m_TypeName = aTypeName.Substring(0 , Math.Min(aTypeName.Length, 31));
			m_CADColor = aCADColor;
		}
		
		public string Name
		{
			get
			{
				return m_TypeName;
			}
		}
		
		public string LayerName
		{
			get
			{
				return m_layerName;
			}

			set
			{
				m_layerName = value;
			}
		}

		//methods
		public void Write(StreamWriter aStream)
		{
			Begin(aStream);
			End(aStream);
		}

		protected virtual void Begin(StreamWriter aStream)
		{
			aStream.WriteLine("  0");
			aStream.WriteLine(m_TableName);
			//write the name
			aStream.WriteLine("  2");
			DXFUtilities.WriteTextString(aStream, m_TypeName);
			//write the flags
			aStream.WriteLine("  70");
			aStream.WriteLine("0");
			//write the color
			aStream.WriteLine("  62");
			// A colour of zero or below is written as 7, so every entry gets a positive colour
			// number.
			aStream.WriteLine(m_CADColor > 0 ? m_CADColor : 7);
			//write the linetype
			aStream.WriteLine("  6");
			aStream.WriteLine("CONTINUOUS");

		}

		/// <summary>
		/// Nothing is closed here because a table entry has no end marker; subclasses may append
		/// further group codes.
		/// </summary>
		protected virtual void End(StreamWriter aStream)
		{
			//do not close so that the class can be used for writing other type data
		}
	}
}
