/*
 * Takes a reflection snapshot of a fixed list of named property values from one object and can
 * write them back later. GetFrom must run before RestoreTo. Each name must be a public property of
 * the object's runtime type, readable at capture and writable at restore.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;

namespace Syrofen.Support.Support
{
	public class PropertyMap
	{
		public PropertyMap( params string [] argstring )
		{
			foreach( string s in argstring )
			{
				m_stringcollection.Add( s );
			}
		}

		public void GetFrom( object aobject )
		{
			// Each capture replaces the previous snapshot rather than merging into it.
			m_idictionary = new Hashtable();

			foreach( string s in DictionaryKeys )
			{
				m_idictionary[ s ] = aobject.GetType().GetProperty( s ).GetValue( aobject, null );
			}
		}

		public void RestoreTo( object aobject )
		{
			foreach( string s in DictionaryKeys )
			{
                aobject.GetType().GetProperty(s).SetValue( aobject, m_idictionary[ s ], null );
			}
		}

		private StringCollection DictionaryKeys
		{
			get
			{
				return m_stringcollection;
			}
		}

		private IDictionary m_idictionary;
		private StringCollection m_stringcollection = new StringCollection();
	}

}
