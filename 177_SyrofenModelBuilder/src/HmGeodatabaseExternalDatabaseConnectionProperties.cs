using System;
using System.Collections;

using ESRI.ArcGIS.esriSystem;

using Syrofen.ModelBuilder.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;



namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// Holds the connection properties of a geodatabase as key-value pairs.
	/// </summary>
	public class HmGeodatabaseExternalDatabaseConnectionProperties : ICloneable, IStorageAtom, INamable
	{
		#region Class Data

		/// <summary>
		/// Keys and values are both strings. Write and Read cast to string, and
		/// BreakDownPropertySet only adds string values.
		/// </summary>
		private IDictionary				m_propertiesMap = new Hashtable(5);
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor.
		/// </summary>
		public HmGeodatabaseExternalDatabaseConnectionProperties()
		{
		}

		/// <summary>
		/// Initializes with an <see cref="IPropertySet"/> containing <see
		/// cref="Syrofen.ModelBuilder.HmGeodatabaseExternalDatabaseConnectionProperties"/> keys as well as any
		/// other connection properties as needed by an external system.</summary> 
		/// <param name="arcGisConnectionProperties">IPropertySet containing data for the external link.</param>
		public HmGeodatabaseExternalDatabaseConnectionProperties(IPropertySet arcGisConnectionProperties)
		{
			BreakDownPropertySet(arcGisConnectionProperties);
		}
		#endregion
	
		#region Properties

		#region INamable Members

		/// <summary>
		/// Returns the streaming identifier.
		/// </summary>
		public string Name
		{
			get { return "HmGeodatabaseExternalDatabaseConnectionProperties"; }
		}

		#endregion

		/// <summary>
		/// Gets the number of connection property key-value pairs.
		/// </summary>
		public int Count				
		{ 
			get { return PropertiesMap.Count; }
		}

		/// <summary>
		/// Replacing the map bypasses the string-only filter; Write will fail if the new map holds
		/// non-string keys or values.
		/// </summary>
		public IDictionary PropertiesMap
		{
			get { return m_propertiesMap; } 
			set { m_propertiesMap = value; } 
		}
		#endregion

		#region Connection Helpers

		/// <summary>Get an <see cref="IPropertySet"/> containing database connection properties.</summary>
		/// <returns>IPropertySet containing external system connection properties.</returns>
		public IPropertySet GetArcGisConnectionProperties()
		{
			return BuildUpPropertySet();
		}
		#endregion

		#region ICloneable Members

		/// <summary>
		/// Clones the properties class.
		/// </summary>
		public object Clone()
		{
			// be sure to deep copy the contents of a dictionary object
			// a clone should copy the values, typically

			HmGeodatabaseExternalDatabaseConnectionProperties retVal = 
				new HmGeodatabaseExternalDatabaseConnectionProperties(GetArcGisConnectionProperties());
			return retVal;
		}
		#endregion

		#region IStorageAtom Members

		public void Read(IStorageReadStream stream, int version)
		{
			IStorageXmlReadStream xmlStream = (IStorageXmlReadStream) stream;

			// Read replaces the current contents. Hashtable.Add throws if the stream holds the
			// same key twice.
			PropertiesMap.Clear();
			int pairCount = xmlStream.ReadIntAttribute("ConnectionPropertyCount", 0);
			for (int i = 0; i < pairCount; ++i)
			{
				xmlStream.NextContentNode();
				string key = xmlStream.ReadStringAttribute("ConnectionPropertyKey", string.Empty);
				string value = xmlStream.ReadStringAttribute("ConnectionPropertyValue", string.Empty);
				PropertiesMap.Add(key, value);
			}
		}

		public void Write(IStorageWriteStream stream)
		{
			IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream) stream;

			// No enclosing element is written; the count attribute goes on the caller's current
			// element. Read depends on this count to know how many child nodes to read.
			xmlStream.WriteAttribute("ConnectionPropertyCount", PropertiesMap.Count);
			IDictionaryEnumerator iter = PropertiesMap.GetEnumerator();
			while(iter.MoveNext())
			{
				xmlStream.WriteStartElement("ConnectionProperty");
				xmlStream.WriteAttribute("ConnectionPropertyKey", (string) iter.Key);
				xmlStream.WriteAttribute("ConnectionPropertyValue", (string) iter.Value);
				xmlStream.WriteEndElement();
			}
		}

		#endregion
	
		private void BreakDownPropertySet(IPropertySet propertySet)
		{
			object keys, values;
			
			propertySet.GetAllProperties(out keys, out values);
			
			if( (keys != null) && (values != null) )
			{
				Array keysArray = (Array) keys;
				Array valuesArray = (Array) values;

				// Reading stops at the shorter of the two arrays, so unmatched keys or values are
				// ignored.
				int commonLength = System.Math.Min(keysArray.Length, valuesArray.Length);
				for(int i = 0; i < commonLength; ++i)
				{
					// Non-string values are dropped, so they are lost on Clone and are never
					// saved.
					if(valuesArray.GetValue(i) is string)
						PropertiesMap.Add( (string) keysArray.GetValue(i), (string) valuesArray.GetValue(i) );
				}
			}
			return;
		}

		private IPropertySet BuildUpPropertySet()
		{
			IPropertySet retVal = new PropertySetClass();

			IDictionaryEnumerator iter = PropertiesMap.GetEnumerator();

			while(iter.MoveNext())
			{
				retVal.SetProperty( (string)iter.Key, iter.Value);
			}
			return retVal;
		}
	}
}
