/*
 * Shared helpers for the LandXML exporters that write attributes, a Center element and
 * Feature/Property blocks through an XmlTextWriter. Values are read from the element's current
 * row, so callers must select the row first. Double values are formatted with the en-US culture,
 * giving a '.' decimal separator whatever the machine's culture is. Feature blocks are opened by
 * WriteStartFeature or WriteMXStartElement and closed by WriteFeatureEndElement, and callers must
 * keep these calls balanced.
 */
using System;
using System.Xml;
using System.Globalization;
using Syrofen.Support.LandXML.Data;

namespace Syrofen.Support.LandXML.Export
{
    public class LandXmlExporterBase
    {
        private IFormatProvider m_formatProvider;

        public LandXmlExporterBase()
        {
        }

        protected void BuildAttributeString(XmlTextWriter writer, string val, string attLabel)
        {
            writer.WriteAttributeString(attLabel, val);
        }

        protected void BuildAttributeString(XmlTextWriter writer, LandXmlDataElement el, string attLabel)
        {
            string val = string.Empty;

            // The type test runs first, so a double column is written as a number even when its
            // label is "name".
            if (el.GetAttributeType(attLabel) == typeof(double))
            {
                val = ((double)el.GetValue(attLabel)).ToString(USCulture);
            }
            else if (attLabel.Equals("name") && el is DomainElementLandXmlElement)
            {
                // the 'name' field for a 'DomainElementLandXmlElement' 
                // (i.e. structs, pipes, cats) needs special treatment 
                //
                DomainElementLandXmlElement domainEl = el as DomainElementLandXmlElement;
                // Label collapses the doubled apostrophes stored in the name column.
                val = domainEl.Label;
            }
            else
            {
                val = el.GetValue(attLabel).ToString();
            }

            writer.WriteAttributeString(attLabel, val);
        }

        /// <summary>
        /// Chosen only when the argument's compile-time type is UnitsLandXmlElement; a field
        /// holding "none" produces no attribute at all.
        /// </summary>
        protected void BuildAttributeString(XmlTextWriter writer, UnitsLandXmlElement el, string attLabel)
        {
            string val = el.GetValue(attLabel).ToString();

            // values that are not set are not written
            //
            if (val != "none")
                writer.WriteAttributeString(attLabel, val);
        }

        protected void WriteCenter(XmlTextWriter writer, DomainElementLandXmlElement el)
        {
            double xval = (double)el.GetValue("X");
            double yval = (double)el.GetValue("Y");

            // Y is written before X: X = 100.5 and Y = 200.25 give "200.25 100.5".
            string centerValue = string.Format("{0} {1}", yval.ToString(USCulture), xval.ToString(USCulture));
            writer.WriteElementString("Center", centerValue);
        }

        protected void WriteMXStartElement(XmlTextWriter writer)
        {
            // Opens a Feature that the caller must close with WriteFeatureEndElement.
            WriteStartFeature(writer, "Bentley Drainage");
        }

        protected void WriteStartFeature(XmlTextWriter writer, string codeLabel)
        {
            writer.WriteStartElement("Feature");
            writer.WriteAttributeString("code", codeLabel);
        }

        protected void WriteFeatureProperty(XmlTextWriter writer, LandXmlDataElement el, string attLabel)
        {
            // A property is left out, not written empty, when the value is null, a NaN double or a
            // zero-length string.
            if (el.GetValue(attLabel) == null)
                return;

            string val = string.Empty;

            if (el.GetAttributeType(attLabel) == typeof(double))
            {
                double dblVal = (double)el.GetValue(attLabel);

                // skip NAN values
                if (double.IsNaN(dblVal))
                    return;
                val = dblVal.ToString(USCulture);
            }
            else if (el.GetAttributeType(attLabel) == typeof(string))
            {
                val = (string)el.GetValue(attLabel);

                // skip empty strings
                if (val.Length < 1)
                    return;
            }
            else
                val = el.GetValue(attLabel).ToString();

            WriteFeatureProperty(writer, val, attLabel);
        }

        protected void WriteFeatureProperty(XmlTextWriter writer, string propertyValue, string propertyLabel)
        {
            writer.WriteStartElement("Property");
            writer.WriteAttributeString("label", propertyLabel);
            writer.WriteAttributeString("value", propertyValue);
            writer.WriteEndElement();
        }

        protected void WriteFeatureEndElement(XmlTextWriter writer)
        {
            // Closes whatever element is open, so it ends the Feature only when every Property and
            // nested Feature inside it has already been closed.
            writer.WriteEndElement();
        }

        protected IFormatProvider USCulture
        {
            get
            {
                // Created on first use and reused for the lifetime of this exporter instance.
                if (m_formatProvider == null)
                {
                    m_formatProvider = new CultureInfo("en-US");
                }

                return m_formatProvider;
            }
        }
    }
}
