/*
 * Writes the pipes table as a LandXML Pipes element with one Pipe per row, and writes nothing when
 * the table is empty. In order, each Pipe gets its attributes, an optional Center, a shape element
 * picked by the pipeShape value, an optional PipeFlow results element and a Feature of custom
 * properties. The shape helpers open their element, add its dimensions and the shared mannings and
 * material attributes, and then close it.
 */
using System.Xml;
using Syrofen.Support.LandXML.Data;

namespace Syrofen.Support.LandXML.Export
{
    public class LandXmlPipeExporter : LandXmlExporterBase
    {
        public LandXmlPipeExporter()
            : base()
        {
        }

        public void Export(XmlTextWriter writer, PipeLandXmlElement el)
        {
            int elCount = el.ElementCount;

            if (elCount > 0)
            {
                writer.WriteStartElement("Pipes");

                for (int i = 0; i < elCount; i++)
                {
                    writer.WriteStartElement("Pipe");

                    // Selects the row that every following read on el uses.
                    el.SetCurrentRow(i);

                    // All attributes come before the first child element, because XmlTextWriter
                    // rejects attributes once an element has content.
                    base.BuildAttributeString(writer, el, "name");
                    base.BuildAttributeString(writer, el, "refStart");
                    base.BuildAttributeString(writer, el, "refEnd");
                    base.BuildAttributeString(writer, el, "length");
                    base.BuildAttributeString(writer, el, "oID");
                    base.BuildAttributeString(writer, el, "slope");
                    base.BuildAttributeString(writer, el, "desc");

                    // Center is written only when the row's hasCenter flag is true; otherwise the
                    // Pipe has no position element.
                    bool hasCenter = (bool)el.GetValue("hasCenter");

                    if (hasCenter)
                        base.WriteCenter(writer, el);

                    // The shape determines what sub els we create
                    //
                    PipeLandXmlElement.PipeShape shape = (PipeLandXmlElement.PipeShape)el.GetValue("pipeShape");

                    // Box maps to RectPipe and Trapezoid maps to Channel; a shape with no case
                    // here writes no shape element.
                    switch (shape)
                    {
                        case PipeLandXmlElement.PipeShape.Box:
                            this.WriteBox(writer, el);
                            break;
                        case PipeLandXmlElement.PipeShape.Circle:
                            this.WriteCircle(writer, el);
                            break;
                        case PipeLandXmlElement.PipeShape.Egg:
                            this.WriteEgg(writer, el);
                            break;
                        case PipeLandXmlElement.PipeShape.Trapezoid:
                            this.WriteTrapezoid(writer, el);
                            break;
                        case PipeLandXmlElement.PipeShape.Ellipse:
                            this.WriteEllipse(writer, el);
                            break;
                    }

                    bool shouldWriteResults = (bool)el.GetValue("hasResults");

                    // Here the results come before the Feature, the reverse of the order the
                    // structure exporter uses.
                    if (shouldWriteResults)
                        this.WritePipeResults(writer, el);

                    // Write MX Custom Elements
                    //
                    this.WriteMXAttributes(writer, el);

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Adds attributes to the element the caller has open, so it must run before any child is
        /// written and before that element is closed.
        /// </summary>
        private void WritePipeBasic(XmlTextWriter writer, PipeLandXmlElement el)
        {
            base.BuildAttributeString(writer, el, "mannings");
            base.BuildAttributeString(writer, el, "material");
       }

        private void WriteBox(XmlTextWriter writer, PipeLandXmlElement el)
        {
            writer.WriteStartElement("RectPipe");
            base.BuildAttributeString(writer, el, "width");
            base.BuildAttributeString(writer, el, "height");
            this.WritePipeBasic(writer, el);
            writer.WriteEndElement();
        }

        private void WriteEllipse(XmlTextWriter writer, PipeLandXmlElement el)
        {
            writer.WriteStartElement("ElliPipe");
            // Ellipse and egg pipes write the same span and height attributes and differ only in
            // the element name.
            base.BuildAttributeString(writer, el, "span");
            base.BuildAttributeString(writer, el, "height");
            this.WritePipeBasic(writer, el);
            writer.WriteEndElement();
        }

        private void WriteCircle(XmlTextWriter writer, PipeLandXmlElement el)
        {
            writer.WriteStartElement("CircPipe");
            base.BuildAttributeString(writer, el, "diameter");
            this.WritePipeBasic(writer, el);
            writer.WriteEndElement();
        }

        private void WriteEgg(XmlTextWriter writer, PipeLandXmlElement el)
        {
            writer.WriteStartElement("EggPipe");
            base.BuildAttributeString(writer, el, "span");
            base.BuildAttributeString(writer, el, "height");
            this.WritePipeBasic(writer, el);
            writer.WriteEndElement();
        }

        private void WriteTrapezoid(XmlTextWriter writer, PipeLandXmlElement el)
        {
            writer.WriteStartElement("Channel");
            // A trapezoidal channel is described by its height and by its widths at the top and at
            // the bottom.
            base.BuildAttributeString(writer, el, "height");
            base.BuildAttributeString(writer, el, "widthTop");
            base.BuildAttributeString(writer, el, "widthBottom");
            this.WritePipeBasic(writer, el);
            writer.WriteEndElement();
        }

        private void WritePipeResults(XmlTextWriter writer, PipeLandXmlElement el)
        {
            // Flow results for the pipe, written only when hasResults is true.
            writer.WriteStartElement("PipeFlow");

            base.BuildAttributeString(writer, el, "flowIn");
            base.BuildAttributeString(writer, el, "areaCatchment");
            base.BuildAttributeString(writer, el, "rendatiaUp");
            base.BuildAttributeString(writer, el, "rendatiaDown");
            base.BuildAttributeString(writer, el, "runoffCoeff");
            base.BuildAttributeString(writer, el, "timeInlet");

            writer.WriteEndElement();
        }

        private void WriteMXAttributes(XmlTextWriter writer, PipeLandXmlElement el)
        {
            // Properties that are null, NaN or empty are left out of this Feature.
            this.WriteMXStartElement(writer);

            base.WriteFeatureProperty(writer, el, "mxlibraryitem");
            base.WriteFeatureProperty(writer, el, "mxlibraryitemtype");
            base.WriteFeatureProperty(writer, el, "numberofbarrels");
            base.WriteFeatureProperty(writer, el, "pntlist2d");
            base.WriteFeatureProperty(writer, el, "isculvert");
            base.WriteFeatureProperty(writer, el, "treatlinkaslateral");

            base.WriteFeatureEndElement(writer);
        }


    }
}
