/*
 * Abstract base that stores an element name and declares field-keyed access through GetValue,
 * SetValue and GetAttributeType, which subclasses implement over their own storage.
 */
using System;
namespace Syrofen.Support.LandXML.Data
{
	///<summary>
	/// Abstract class used for LandXML Export
	///</summary>
	public abstract class LandXmlDataElement
	{
		// ----------------
		// MEMBERS
		// ----------------
		
		private string m_strElementName;
		
		// ----------------
		// METHODS
		// ----------------
		
		public abstract object GetValue(string fieldName);
		public abstract void SetValue(string fielName, object val);
		/// <summary>
		/// Returns the declared type of a field; the exporters use it to choose how a value is
		/// formatted.
		/// </summary>
		public abstract Type GetAttributeType(string label);
		
		// ----------------
		// CONSTRUCTORS
		// ----------------
		
		public LandXmlDataElement(string elementName)
		{
			m_strElementName = elementName;
		}

		// ----------------
		// PROPERTIES
		// ----------------
		
		protected string ElementName
		{
			get
			{
				return m_strElementName;
			}
		}
	}
}
