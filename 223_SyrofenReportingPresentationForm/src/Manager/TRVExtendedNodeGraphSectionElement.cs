/*
 * A report section that holds the settings for a graph of one node's extended data: the page-width
 * factor, aspect ratio, alignment, node ID, graph type and the IDs of extra scenarios. It saves
 * and loads a "trvextendednodedatagraph" element in two ways: an XmlDocument Write/Read pair for
 * export and import, and an IStorageXmlWriteStream/IStorageXmlReadStream pair. Both pairs use the
 * same attribute names. Scenario IDs are stored as one comma-separated string, built by the base
 * class's GetScenarioList() and split back into ints by GetScenarioList(string). Both Read methods
 * add the parsed IDs to AdditionalScenarios and do not clear the list first.
 */
using System;
using System.Xml;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Reporting;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    public class TRVExtendedNodeGraphSectionElement : TRVExtendedNodeSectionElementBase
    {
        #region Constructors

        public TRVExtendedNodeGraphSectionElement(IReportElement parent, IDomainProject domainProject)
            : base(parent, domainProject)
        {
            // These defaults match the fallbacks used by InitializeAttributes and the stream Read
            // ("3:2" and 1.0). ExtendedNodeDataGraphType has already been set to 1 by the base
            // constructor.
            AspectRatio = "3:2";
            // Alignment is kept as an int and turned into ReportingAlignment only when written. 0
            // is the value of default(ReportingAlignment), which the stream Read falls back to.
            Alignment = 0;
            WidthOfPageFactor = 1.0;
        }

        #endregion 

        #region IReportElement Members

        /// <summary>
        /// Writes the XML.  This method overrides the base element method called when
        /// an element is being exported.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="parent"></param>
        public override void Write(XmlDocument document, XmlElement parent)
        {
            XmlElement element = document.CreateElement("trvextendednodedatagraph");

            XmlAttribute attribute = null;

            attribute = document.CreateAttribute("widthofpagefactor");
            // This uses the current culture's double formatting. Read parses the text back with
            // StringLibrary.ParseDoubleAny and passes 1.0, the constructor's value, as the second
            // argument.
            attribute.Value = WidthOfPageFactor.ToString();
            element.Attributes.Append(attribute);

            attribute = document.CreateAttribute("aspectratio");
            attribute.Value = AspectRatio;
            element.Attributes.Append(attribute);

            attribute = document.CreateAttribute("alignment");
            // Alignment is written as the enum member's name, not its number. If the int matches
            // no member, Enum.ToString writes the digits instead, and Enum.Parse in Read accepts
            // those too.
            attribute.Value = ((ReportingAlignment)Alignment).ToString();
            element.Attributes.Append(attribute);

            attribute = document.CreateAttribute("trvextendednodenodeid");
            attribute.Value = ExtendedNodeDataNodeID.ToString();
            element.Attributes.Append(attribute);

            attribute = document.CreateAttribute("trvextendednodedatagraphtype");
            attribute.Value = ExtendedNodeDataGraphType.ToString();
            element.Attributes.Append(attribute);

            attribute = document.CreateAttribute("trvadditionalscenarios");
            // IDs are joined with commas and no trailing comma. For example, IDs 4, 7 and 9 give
            // "4,7,9", and an empty collection gives an empty string.
            attribute.Value = GetScenarioList();
            element.Attributes.Append(attribute);

            parent.AppendChild(element);
        }

        /// <summary>
        /// Reads the XML.  This method overrides the base element method called when
        /// an element is being imported.
        /// </summary>
        /// <param name="element"></param>
        public override void Read(XmlElement element)
        {
            // Every attribute is optional. A missing one leaves the property as it is, which on a
            // new element means the constructor defaults.
            if (element.HasAttribute("widthofpagefactor"))
            {
                WidthOfPageFactor = StringLibrary.ParseDoubleAny(element.Attributes["widthofpagefactor"].Value, 1.0);
            }

            if (element.HasAttribute("aspectratio"))
            {
                AspectRatio = element.Attributes["aspectratio"].Value;
            }

            if (element.HasAttribute("alignment"))
            {
                try
                {
                    // The name is matched without regard to case, so "left" and "Left" both parse.
                    // Any text that cannot be parsed falls into the catch and resets Alignment to
                    // 0.
                    Alignment = (int)Enum.Parse(typeof(ReportingAlignment), element.Attributes["alignment"].Value, true);
                }
                catch
                {
                    Alignment = 0;
                }
            }

            if (element.HasAttribute("trvextendednodenodeid"))
            {
                // Unlike alignment, this has no fallback: int.Parse throws on text that is not a
                // whole number.
                ExtendedNodeDataNodeID = int.Parse(element.Attributes["trvextendednodenodeid"].Value);
            }

            if (element.HasAttribute("trvextendednodedatagraphtype"))
            {
                ExtendedNodeDataGraphType = int.Parse(element.Attributes["trvextendednodedatagraphtype"].Value);
            }

            if (element.HasAttribute("trvadditionalscenarios"))
            {
                string scenarios = element.Attributes["trvadditionalscenarios"].Value;
                // AddRange appends, so reading into an element that already holds scenarios keeps
                // the old IDs and adds the new ones after them. Each token goes through int.Parse,
                // so a token that is not a number throws.
                AdditionalScenarios.AddRange(GetScenarioList(scenarios));
            }
        }

        #endregion 

        #region IStorable Members

        /// <summary>
        /// Writes the <see cref="TRVExtendedNodeGraphSectionElement"/> to the specified <see cref="IStorageWriteStream"/>.
        /// </summary>
        /// <param name="astream">The <see cref="IStorageWriteStream"/> to write to.</param>
        public override void Write(IStorageWriteStream astream)
        {
            // The stream must be an IStorageXmlWriteStream. If it is not, the as cast gives null
            // and WriteStartElement throws a NullReferenceException.
            IStorageXmlWriteStream xmlWriteStream = astream as IStorageXmlWriteStream;

            xmlWriteStream.WriteStartElement("trvextendednodedatagraph");

            xmlWriteStream.WriteAttribute("widthofpagefactor", WidthOfPageFactor);
            xmlWriteStream.WriteAttribute("aspectratio", AspectRatio);

            // The enum name is used here too, so stream output and XmlDocument output store
            // alignment the same way.
            xmlWriteStream.WriteAttribute("alignment", ((ReportingAlignment)Alignment).ToString());
            xmlWriteStream.WriteAttribute("trvextendednodenodeid", ExtendedNodeDataNodeID);
            xmlWriteStream.WriteAttribute("trvextendednodedatagraphtype", ExtendedNodeDataGraphType);
            xmlWriteStream.WriteAttribute("trvadditionalscenarios", GetScenarioList());
            
            xmlWriteStream.WriteEndElement();
        }

        /// <summary>
        /// Reads the <see cref="TRVExtendedNodeGraphSectionElement"/> from the specified <see cref="IStorageReadStream"/>.
        /// </summary>
        /// <param name="astream">The <see cref="IStorageReadStream"/> to read the item from.  The stream
        /// must be located at the beginning of the item that was previosly written.</param>
        /// <param name="aiVersion">The version the item was written with.</param>
        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            // As in Write, a stream of another type leaves xmlReadStream null and the first read
            // throws.
            IStorageXmlReadStream xmlReadStream = astream as IStorageXmlReadStream;

            WidthOfPageFactor = xmlReadStream.ReadDoubleAttribute("widthofpagefactor", 1.0);
            AspectRatio = xmlReadStream.ReadStringAttribute("aspectratio", "3:2");

            // This parse is not wrapped in try/catch, so an unrecognised alignment name throws
            // here instead of falling back to 0. A missing attribute gives the name of the zero
            // value.
            Alignment = (int)Enum.Parse(typeof(ReportingAlignment), xmlReadStream.ReadStringAttribute("alignment", default(ReportingAlignment).ToString()), true);
            ExtendedNodeDataNodeID = xmlReadStream.ReadIntAttribute("trvextendednodenodeid", 0);
            // A missing attribute sets 0 here, which overwrites the 1 set by the base constructor.
            ExtendedNodeDataGraphType = xmlReadStream.ReadIntAttribute("trvextendednodedatagraphtype", 0);

            string scenarios = xmlReadStream.ReadStringAttribute("trvadditionalscenarios", string.Empty);
            // An absent attribute yields string.Empty. The IDs are added to any IDs already in the
            // list.
            AdditionalScenarios.AddRange(GetScenarioList(scenarios));
        }
        #endregion

        /// <summary>
        /// Gets the type of this report section.
        /// </summary>
        public override SectionType SectionType
        {
            get { return SectionType.TRVExtendedNodeDataGraph; }
        }

        /// <summary>
        /// Factor used to determine what percent of the page the
        /// graph will span.
        /// </summary>
        public double WidthOfPageFactor { get; set; }

        /// <summary>
        /// The aspect ratio of the graph.
        /// </summary>
        public string AspectRatio { get; set; }

        /// <summary>
        /// The alignment of the graph on the page.
        /// </summary>
        public int Alignment { get; set; }

        /// <summary>
        /// These entries describe the editable properties, giving each a name, a notes key, a type
        /// or formatter, and a default. AdditionalScenariosLabel is listed in place of the
        /// collection itself. Its getter shows the count, and its setter discards any value.
        /// WidthOfPageFactor uses the percent formatter with Unit.UnitlessPercent, so a stored 1.0
        /// is shown as a percentage.
        /// </summary>
        protected override FieldCollection InitializeAttributes()
        {
            FieldCollection attrs = new FieldCollection();

            attrs.Add(NewField("AdditionalScenariosLabel", "AdditionalScenariosLabelNotes", typeof(string), string.Empty));
            attrs.Add(NewField("ExtendedNodeDataNodeID", "ExtendedNodeDataNodeIDNotes", typeof(int), 0));
            attrs.Add(NewField("ExtendedNodeDataGraphType", "TRVExtendedNodeDataGraphTypeNotes", typeof(int), 0));
            attrs.Add(NewField("WidthOfPageFactor", "WidthOfPageFactorNotes", NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent), Unit.UnitlessPercent, 1.0));
            attrs.Add(NewField("AspectRatio", "AspectRatioNotes", typeof(string), "3:2"));
            attrs.Add(NewField("Alignment", "AlignmentNotes", typeof(int), 0));

            return attrs;
        }

        /// <summary>
        /// The copy keeps the same Parent and DomainProject. All five scalar settings are set in
        /// the initializer.
        /// </summary>
        protected override IReportElement NewCopy()
        {
            // AdditionalScenarios is copied into the empty collection made by the base constructor.
            TRVExtendedNodeGraphSectionElement copy = new TRVExtendedNodeGraphSectionElement(Parent, DomainProject)
            {
                Alignment = Alignment,
                AspectRatio = AspectRatio,
                WidthOfPageFactor = WidthOfPageFactor,
                ExtendedNodeDataNodeID = ExtendedNodeDataNodeID,
                ExtendedNodeDataGraphType = ExtendedNodeDataGraphType
            };
            copy.AdditionalScenarios.AddRange(AdditionalScenarios);
            return copy;
        }

        /// <summary>
        /// No name is built from the node or graph type. Every instance reports DefaultSectionName.
        /// </summary>
        protected override string GetSectionName()
        {
            return DefaultSectionName;
        }
    }
}
