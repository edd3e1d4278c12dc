using System.Collections;
using System.IO;
using System.Globalization;

namespace Syrofen.Framework.Support.Export.DXFWriter.Tables
{
	/// <summary>
	/// One DXF TABLE block; Write emits TABLE, the name, the entry count and every entry, then
	/// ENDTAB.
	/// </summary>
	public abstract class DXFTableBase : IDXFElement
	{
		//data
		protected string m_Name = string.Empty;
		protected ArrayList m_Types = new ArrayList();
		protected string m_layerName = "0";
		
		//constructors

		public DXFTableBase()
		{
			// Virtual call from the constructor, so Name must return a constant and must not read
			// fields set in a subclass constructor.
			m_Name = Name();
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
			//add the name of the table
			aStream.WriteLine("  2");
			aStream.WriteLine(m_Name);
			//add the number of types this table will have
			aStream.WriteLine("  70");
			// The entry count is written before the entries, so AddType calls made after Write are
			// not reflected in this output.
			aStream.WriteLine(m_Types.Count.ToString(CultureInfo.InvariantCulture));
			
			//write the types
			WriteTypes(aStream);
			//end the field
			End(aStream);
		}

		protected virtual void Begin(StreamWriter aStream)
		{
			aStream.WriteLine("  0");
			aStream.WriteLine("TABLE");
		}

		protected virtual void End(StreamWriter aStream)
		{
			aStream.WriteLine("  0");
			aStream.WriteLine("ENDTAB");
		}

		protected virtual void WriteTypes(StreamWriter aStream)
		{
			for(int i = 0; i < m_Types.Count; i++)
			{
				((DXFTableTypeBase)m_Types[i]).Write(aStream);
			}
		}

		public virtual void AddType(DXFTableTypeBase aType)
		{
			m_Types.Add(aType);
		}

		/// <summary>
		/// Adds a named entry only if no entry has that exact name; a duplicate is silently ignored
		/// and its colour is not updated.
		/// </summary>
		public virtual void AddType(string aTypeName, int aCADColor)
		{
			DXFTableTypeBase newType = new DXFTableTypeBase(m_Name, aTypeName, aCADColor);
			for(int i = 0; i < m_Types.Count; i++)
			{
				// The comparison is against the stored name, which DXFTableTypeBase cuts to 31
				// characters, so a longer name repeated is still matched.
				if ( ((DXFTableTypeBase)m_Types[i]).Name == newType.Name )
				{
					return;
				}
			}
			// Entries take this table's name as their record type, e.g. a LAYER table yields LAYER
			// records.
			m_Types.Add(newType);
		}

		//method overrides

		public abstract string Name();
	}
}
