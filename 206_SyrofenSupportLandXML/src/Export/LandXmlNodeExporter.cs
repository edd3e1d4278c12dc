/*
 * Writes the structures table as a LandXML Structs element with one Struct per row, and writes
 * nothing when there are no rows. For each row it selects the row, writes the attributes, then the
 * Center, a shape element chosen by the StructType value, a Feature of custom properties, one
 * Invert per adjacent pipe row and, when the row has results, a StructFlow element. Writing the
 * inverts reads elevations from the pipe element, and as a side effect it moves that element's
 * current row by label.
 */
using System.Xml;
using Syrofen.Support.LandXML.Data;
using System.Data;

namespace Syrofen.Support.LandXML.Export
{
    public class LandXmlNodeExporter : LandXmlExporterBase
    {
        public LandXmlNodeExporter()
            : base()
        {
        }

        public void Export(XmlTextWriter writer, StructLandXmlElement el, PipeLandXmlElement pipeEl)
        {
            int elCount = el.ElementCount;

            if (elCount > 0)
            {
                writer.WriteStartElement("Structs");

                for (int i = 0; i < elCount; i++)
                {
                    writer.WriteStartElement("Struct");

                    // Every later read on el uses this row, so this call must come before the
                    // attribute calls.
                    el.SetCurrentRow(i);

                    // Attributes have to be written before Center or any other child element,
                    // because XmlTextWriter can only add attributes to an element that has no
                    // content yet.
                    base.BuildAttributeString(writer, el, "name");
                    base.BuildAttributeString(writer, el, "elevRim");
                    base.BuildAttributeString(writer, el, "elevSump");
                    base.BuildAttributeString(writer, el, "oID");
                    base.BuildAttributeString(writer, el, "desc");

                    base.WriteCenter(writer, el);

                    // write the struct size info based on the shape
                    //
                    StructLandXmlElement.StructType shape = (StructLandXmlElement.StructType)el.GetValue("StructType");

                    // A StructType with no case here writes no shape element, and the Struct is
                    // still closed normally.
                    switch (shape)
                    {
                        case StructLandXmlElement.StructType.Circular:
                            this.WriteCircular(writer, el);
                            break;
                        case StructLandXmlElement.StructType.Connection:
                            this.WriteConnection(writer, el);
                            break;
                        case StructLandXmlElement.StructType.Inlet:
                            this.WriteInlet(writer, el);
                            break;
                        case StructLandXmlElement.StructType.Outlet:
                            this.WriteOutfall(writer);
                            break;
                        case StructLandXmlElement.StructType.Rectangular:
                            this.WriteRectangular(writer, el);
                            break;
                    }

                    // Write MX Custom Elements
                    //
                    this.WriteMXAttributes(writer, el);

                    // Pipe rows are found by label, so pipeEl must hold every pipe named in this
                    // structure's adjacency rows.
                    this.WriteInverts(writer, el, pipeEl);

                    bool shouldWriteResults = (bool)el.GetValue("hasResults");

                    if (shouldWriteResults)
                        this.WriteStructFlowData(writer, el);

                    // Closes this Struct; the Structs element is closed once, after the loop.
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
        }

        private void WriteInverts(XmlTextWriter writer, StructLandXmlElement el, PipeLandXmlElement pipeEl)
        {
            DataRow[] drPipes = el.GetAdjacentPipeRows();

            DataRow dr;
            string pipeID;
            string flowDir;
            double elevInv = 0.0;
            
            for (int i = 0; i < drPipes.Length; i++)
            {
                dr = drPipes[i];
                pipeID = dr["Pipe"].ToString();
                flowDir = dr["flowDir"].ToString();

                // Looks up the pipe by label and makes it pipeEl's current row. The label passes
                // through InputLabel, so it must be in the single-apostrophe form that AddElement
                // returns, and an unknown label throws KeyNotFoundException.
                pipeEl.SetCurrentRow(pipeID);

                // For "in" the pipe's stopInvert is used, and every other flowDir value takes
                // startInvert. For example, flowDir "in" with startInvert 10.2 and stopInvert 9.8
                // gives elev="9.8".
                if (flowDir == "in")
                {
                    elevInv = (double)pipeEl.GetValue("stopInvert");
                }
                else
                {
                    elevInv = (double)pipeEl.GetValue("startInvert");
                }

                writer.WriteStartElement("Invert");
                writer.WriteAttributeString("refPipe", pipeID);
                writer.WriteAttributeString("elev", elevInv.ToString(USCulture));
                writer.WriteAttributeString("flowDir", flowDir);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Connection, inlet and outlet structures carry no size data, so only an empty marker
        /// element is written for them.
        /// </summary>
        private void WriteConnection(XmlTextWriter writer, StructLandXmlElement el)
        {
            writer.WriteStartElement("Connection");
            writer.WriteEndElement();
        }

        private void WriteInlet(XmlTextWriter writer, StructLandXmlElement el)
        {
            writer.WriteStartElement("InletStruct");
            writer.WriteEndElement();
        }

        private void WriteRectangular(XmlTextWriter writer, StructLandXmlElement el)
        {
            // The dimensions are added as attributes of RectStruct before the element is closed.
            writer.WriteStartElement("RectStruct");
            base.BuildAttributeString(writer, el, "length");
            base.BuildAttributeString(writer, el, "width");
            base.BuildAttributeString(writer, el, "lossCoeff");
            writer.WriteEndElement();
        }

        private void WriteCircular(XmlTextWriter writer, StructLandXmlElement el)
        {
            writer.WriteStartElement("CircStruct");
            base.BuildAttributeString(writer, el, "diameter");
            base.BuildAttributeString(writer, el, "lossCoeff");
            writer.WriteEndElement();
        }

        private void WriteOutfall(XmlTextWriter writer)
        {
            writer.WriteStartElement("OutletStruct");
            writer.WriteEndElement();
        }

        private void WriteStructFlowData(XmlTextWriter writer, StructLandXmlElement el)
        {
            // Written only when the row's hasResults flag is true.
            writer.WriteStartElement("StructFlow");

            base.BuildAttributeString(writer, el, "lossIn");
            base.BuildAttributeString(writer, el, "lossOut");
            base.BuildAttributeString(writer, el, "rendatiaIn");
            base.BuildAttributeString(writer, el, "rendatiaOut");

            writer.WriteEndElement();
        }

        private void WriteMXAttributes(XmlTextWriter writer, StructLandXmlElement el)
        {
            // Each property below is skipped when its value is null, NaN or empty, so the Feature
            // may end up with no Property children.
            this.WriteMXStartElement(writer);

            base.WriteFeatureProperty(writer, el, "mxlibraryitem");
            base.WriteFeatureProperty(writer, el, "mxlibraryitemtype");
            base.WriteFeatureProperty(writer, el, "externalcarea");
            base.WriteFeatureProperty(writer, el, "externaltc");
            base.WriteFeatureProperty(writer, el, "additionalflow");
            base.WriteFeatureProperty(writer, el, "slopesurf");
            base.WriteFeatureProperty(writer, el, "gutterslope");
            base.WriteFeatureProperty(writer, el, "gutterwidth");
            base.WriteFeatureProperty(writer, el, "carryoverflow");
            base.WriteFeatureProperty(writer, el, "catchbasin");
            base.WriteFeatureProperty(writer, el, "inletcapacity");
            base.WriteFeatureProperty(writer, el, "headwalldescription");
            base.WriteFeatureProperty(writer, el, "tapreferencelink");
            base.WriteFeatureProperty(writer, el, "inletshape");
            base.WriteFeatureProperty(writer, el, "circularinletdiameter");
            base.WriteFeatureProperty(writer, el, "boxinletlength");
            base.WriteFeatureProperty(writer, el, "boxinletwidth");

            base.WriteFeatureEndElement(writer);
        }
    }
}
