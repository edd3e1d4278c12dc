/*
 * Serves as the base for importers that read one kind of LandXML element from an XmlReader into a
 * shared LandXmlDataSet. A subclass implements Import, selects the target with
 * SetCurrentElement(el), and copies attributes with SetAttributeValue. SetAttributeValue parses
 * double-typed attributes with the en-US culture. ReadMXData copies Property label/value pairs
 * from a block with a matching code into a domain element. Notifications forwards to the owning
 * importer's list.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

using Syrofen.Support.LandXML.Data;
using Syrofen.Support.User;

namespace Syrofen.Support.LandXML.Import
{
	/// <summary>
	/// Summary description for LandXmlElementImporter.
	/// </summary>
	public abstract class LandXmlElementImporter
	{
		/// <summary>
		/// This must be set before SetAttributeValue is called, because that method dereferences
		/// CurrentElement.
		/// </summary>
		private LandXmlDataElement m_CurrentElement;	    // Element being imported, dataSet
		private LandXmlDataSet m_DataSet;
		private LandXmlImporter m_importer;
		private System.IFormatProvider m_formatProvider;

		protected abstract void SetCurrentElement();

		public abstract void Import(XmlReader reader);

		public LandXmlElementImporter(LandXmlDataSet dataSet,LandXmlImporter importer)
		{
			m_DataSet = dataSet;
			m_importer = importer;
		}

		protected void SetCurrentElement(LandXmlDataElement el)
		{
			m_CurrentElement = el;
		}

		public LandXmlDataElement CurrentElement
		{
			get{return m_CurrentElement;}
		}

		protected LandXmlDataSet DataSet
		{
			get{return m_DataSet;}
		}

		protected void SetAttributeValue(XmlReader reader,string attLabel)
		{
			object attObj = reader.GetAttribute(attLabel);

			// A missing or empty attribute leaves the element's stored value untouched.
			if (attObj != null && attObj.ToString() != String.Empty)
			{
				if (CurrentElement.GetAttributeType(attLabel) == typeof(double))
				{
					// Parsing with en-US means "1.5" reads as 1.5 whatever the machine culture is,
					// and non-numeric text throws a FormatException.
					double val = Convert.ToDouble(attObj, USCulture);
                    // A parsed NaN is discarded, so the previous value is kept.
                    if (double.IsNaN(val))
                        return;

					CurrentElement.SetValue(attLabel,val);    
				}
				else
					CurrentElement.SetValue(attLabel,attObj.ToString());
			}
		}

		protected System.Collections.ArrayList Notifications
		{
			get{return m_importer.Notifications;}
		}


		protected void ReadMXData(System.Xml.XmlReader reader,DomainElementLandXmlElement el)
		{
			string codeVal = reader.GetAttribute("code");
			// Drainage properties are the only ones we care about
			if (codeVal != null && (codeVal.CompareTo("Bentley Drainage") == 0))
			{		
				// The loop ends once the reader returns to this depth or above, which is the first
				// node after the block, and the reader is left positioned on that node.
				int startDepth = reader.Depth;
				while (reader.Read())
				{
					if (reader.Depth <= startDepth)
					break;
					if (reader.NodeType == XmlNodeType.Element)
					{
						string nodeName = reader.Name; 
						switch (nodeName)
						{
							case "Property":
								this.ReadMXProperty(reader,el);
								break;
							default:
								break;
						}
					}
				}
			}
		}

		private void ReadMXProperty(System.Xml.XmlReader reader,DomainElementLandXmlElement el)
		{
			// Drainage Property element
			object labelObj = reader.GetAttribute("label");
			object valueObj = reader.GetAttribute("value");

			// A Property needs a non-empty label, while an empty value string is still accepted.
			if ((valueObj != null) && (labelObj != null) && (labelObj.ToString()!=String.Empty))
			{
				// The value is stored as the raw attribute object, with no numeric conversion,
				// unlike SetAttributeValue.
				el.SetValue(labelObj.ToString(),valueObj);
			}
		}


		protected System.IFormatProvider USCulture
		{
			get
			{
				// The culture object is created once per importer, on first use.
				if (m_formatProvider == null)
					m_formatProvider = new System.Globalization.CultureInfo("en-US");
				return m_formatProvider;
			}
		}
	}
}
