/*
 * Writes all watersheds inside a single Surface named "Watersheds" that is wrapped in Surfaces,
 * and writes nothing when there are no rows. Each Watershed gets its name and area, a PntList2D
 * boundary, and a custom-property Feature that nests a subareas Feature when the watershed has
 * subareas.
 */
using System;
using System.Xml;
using Syrofen.Support.LandXML.Data;
using System.Data;

namespace Syrofen.Support.LandXML.Export
{
    public class LandXmlWatershedExporter : LandXmlExporterBase
    {
        public LandXmlWatershedExporter()
            : base()
        {
        }

        public void Export(XmlTextWriter writer, WatershedLandXmlElement el)
        {
            int elCount = el.ElementCount;

            if (elCount > 0)
            {
                writer.WriteStartElement("Surfaces");
                writer.WriteStartElement("Surface");

                // The name attribute has to be set on Surface before the Watersheds child is
                // opened.
                base.BuildAttributeString(writer, "Watersheds", "name");
                writer.WriteStartElement("Watersheds");

                for (int i = 0; i < elCount; i++)
                {
                    writer.WriteStartElement("Watershed");

                    el.SetCurrentRow(i);

                    this.WriterWatershedData(writer, el);
                    this.WriterWatershedMXData(writer, el);

                    writer.WriteEndElement();
                }

                // Closes Watersheds, Surface and Surfaces, innermost first.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

        }

        private void WriterWatershedData(XmlTextWriter writer, WatershedLandXmlElement el)
        {
            base.BuildAttributeString(writer, el, "name");
            base.BuildAttributeString(writer, el, "area");

            writer.WriteStartElement("PntList2D");
            string pntStr = string.Empty;
            DataRow[] drCoords = el.GetAdjacentCoordinants();
            double x = 0.0;
            double y = 0.0;
            
            for (int i = 0; i < drCoords.Length; i++)
            {
                x = (double)drCoords[i]["X"];
                y = (double)drCoords[i]["Y"];
                // Points are written Y then X and separated by spaces: (X=1, Y=2) and (X=3, Y=4)
                // give "2 1 4 3" once the trailing space is trimmed.
                pntStr += y.ToString(USCulture) + " " + x.ToString(USCulture) + " ";
            }

            writer.WriteString(pntStr.Trim());
            writer.WriteEndElement();
 
       }

        private void WriterWatershedMXData(XmlTextWriter writer, WatershedLandXmlElement el)
        {
            this.WriteMXStartElement(writer);

            base.WriteFeatureProperty(writer, el, "rationalc");
            base.WriteFeatureProperty(writer, el, "timeofconcentration");
            base.WriteFeatureProperty(writer, el, "outflownode");
            // The subareas Feature is nested inside the watershed's own Feature, so it must be
            // written before that Feature is closed.
            this.WriteSubareas(writer, el);

            base.WriteFeatureEndElement(writer);
        }

        private void WriteSubareas(XmlTextWriter writer, WatershedLandXmlElement el)
        {
            DataRow[] drSubareas = el.GetSubareasForWaterShed();
            int subCount = drSubareas.Length;

            // The count is written even when it is zero; the subareas Feature follows only when
            // there is at least one subarea row.
            base.WriteFeatureProperty(writer, subCount.ToString(), "subareacount");

            if (subCount > 0)
            {
                base.WriteStartFeature(writer, "subareas");

                foreach (DataRow drSub in drSubareas)
                {
                    this.WriteSubareaRow(writer, drSub);
                }

                base.WriteFeatureEndElement(writer);
            }

        }

        private void WriteSubareaRow(XmlTextWriter writer, DataRow subareaRow)
        {
            // Each subarea is a nested Feature of its own, holding area and coefficient
            // properties.
            base.WriteStartFeature(writer, "subarea");
            // These values are formatted with en-US culture.
            base.WriteFeatureProperty(writer, Convert.ToString(subareaRow["area"], USCulture), "area");
            base.WriteFeatureProperty(writer, Convert.ToString(subareaRow["coefficient"], USCulture), "coefficient");
            base.WriteFeatureEndElement(writer);
        }
    }
}
