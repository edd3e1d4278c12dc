/*
 * Holds one scenario's report settings, a scenario ID and a selection set ID, along with an
 * ordered list of child report sections. It moves all of these to and from XML, either through an
 * XmlDocument or through a storage stream. Both write paths emit a scenario element that carries
 * the two IDs as attributes, with each child's output nested inside it. Both read paths parse the
 * IDs first and then build children by element name through ReportSectionLibrary, handing the
 * selection set ID to flex tables. The element also supplies its editable fields, a copy with
 * duplicated children, and a display name taken from the scenario's label.
 */
using System;
using System.Xml;
using Syrofen.Domain;
using Syrofen.Reporting;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Reporting.Presentation.Forms.Library;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    /// <summary>
    /// Container section: the children live in the inherited Sections list and are written, read
    /// and copied in list order, so their XML order and their Sections order match.
    /// </summary>
    public class ScenarioSectionElement : ReportDefinitionSectionElementBase, IScenarioSectionElement
    {
        public ScenarioSectionElement(IReportElement parent, IDomainProject domainProject) : base(parent, domainProject) { }

        #region Properties

        /// <summary>
        /// The scenario the child sections belong to. After a read, 0 means the attribute was
        /// absent or not an integer, and GetSectionName treats any value of 0 or below as no
        /// scenario.
        /// </summary>
        public int ScenarioID
        {
            get;
            set;
        }

        /// <summary>
        /// Copied into each flextable child only while that child is created during a read, so
        /// changing it later does not update children that were already read.
        /// </summary>
        public int SelectionSetID
        {
            get;
            set;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Builds the scenario element completely, attributes first and then children, before
        /// attaching it to parent, so the children land inside the new element rather than in
        /// parent. For example, ScenarioID 12 is written as scenarioid="12" through ToString.
        /// </summary>
        public override void Write(XmlDocument document, XmlElement parent)
        {
            XmlElement scenario = document.CreateElement("scenario");

            XmlAttribute scenarioID = document.CreateAttribute("scenarioid");
            scenarioID.Value = ScenarioID.ToString();
            scenario.Attributes.Append(scenarioID);

            XmlAttribute trvselectionsetid = document.CreateAttribute("selectionsetid");
            trvselectionsetid.Value = SelectionSetID.ToString();
            scenario.Attributes.Append(trvselectionsetid);

            // Each child appends its own element under scenario, which keeps the Sections order.
            for (int i = 0; i < Sections.Count; i++)
                Sections[i].Write(document, scenario);

            parent.AppendChild(scenario);
        }

        /// <summary>
        /// The IDs are read before the children because the flextable case copies SelectionSetID
        /// when the child is created; reading them later would give flex tables 0. New sections are
        /// appended to Sections, which this method does not clear.
        /// </summary>
        public override void Read(XmlElement scenario)
        {
            // A missing attribute leaves 0. A value that TryParse rejects, such as "abc" or a
            // number beyond the Int32 range, also leaves 0, while "12" gives 12.
            ScenarioID = 0;
            if (scenario.HasAttribute("scenarioid"))
            {
                ScenarioID = 0;
                int _id = 0;
                if (Int32.TryParse(scenario.Attributes["scenarioid"].Value, out _id))
                    ScenarioID = _id;
            }


            // Same parsing and default rule as the scenario ID.
            SelectionSetID = 0;
            if (scenario.HasAttribute("selectionsetid"))
            {
                SelectionSetID = 0;
                int _id = 0;
                if (Int32.TryParse(scenario.Attributes["selectionsetid"].Value, out _id))
                    SelectionSetID = _id;
            }


            // Only direct children are examined, and non-element nodes such as text or comments
            // are passed over by the NodeType test.
            for (int i = 0; i < scenario.ChildNodes.Count; i++)
            {
                XmlNode childSection = scenario.ChildNodes[i];
                if (childSection.NodeType == XmlNodeType.Element)
                {
                    XmlElement childElement = childSection as XmlElement;
                    IReportDefinitionSectionElement readSection = null;
                    // The element name picks the section type and is matched case-sensitively.
                    // This list has to agree with the switch in the stream Read and with the name
                    // each child writes, or a section survives on one path but is lost on the
                    // other.
                    switch (childElement.Name)
                    {
                        case "flextable":
                            // The selection set ID is set before the child's own Read runs. The
                            // cast requires the library to return a FlexTableSectionElement for
                            // SectionType.FlexTable.
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.FlexTable, this, DomainProject);
                            ((FlexTableSectionElement)readSection).SelectionSetID = this.SelectionSetID;
                            break;
                        case "sectiontitle":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.SectionTitle, this, DomainProject);
                            break;
                        case "pagebreak":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.PageBreak, this, DomainProject);
                            break;
                        case "blankline":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.BlankLine, this, DomainProject);
                            break;
                        case "graph":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.Graph, this, DomainProject);
                            break;
                        case "datatable":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.DataTable, this, DomainProject);
                            break;
                        case "elementgraph":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.ElementGraph, this, DomainProject);
                            break;
                        case "elementdatatable":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.ElementDataTable, this, DomainProject);
                            break;
                        case "mapview":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.MapView, this, DomainProject);
                            break;
                        case "scenariosummary":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.ScenarioSummary, this, DomainProject);
                            break;
                        case "pressurepipeinventory":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.PressurePipeInventory, this, DomainProject);
                            break;

                        case "conduitinventory":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.ConduitInventory, this, DomainProject);
                            break;
                        case "lateralinventory":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.LateralInventory, this, DomainProject);
                            break;

                        case "networkinventory":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.NetworkInventory, this, DomainProject);
                            break;
                        case "transientnetworkinventory":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.TransientNetworkInventory, this, DomainProject);
                            break;
                        case "waterqualitysummary":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.WaterQualitySummary, this, DomainProject);
                            break;
                        case "hydraulicsummary":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.HydraulicSummary, this, DomainProject);
                            break;
                        case "trvtimehistorygraph":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.TRVTimeHistoryGraph, this, DomainProject);
                            break;
                        case "trvtimehistorytable":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.TRVTimeHistoryTable, this, DomainProject);
                            break;
                        case "trvextendednodedatagraph":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.TRVExtendedNodeDataGraph, this, DomainProject);
                            break;
                        case "trvextendednodedatatable":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.TRVExtendedNodeDataTable, this, DomainProject);
                            break;
                        case "trvprofile":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.TRVProfile, this, DomainProject);
                            break;
                        case "trvprofiletable":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.TRVProfileTable, this, DomainProject);
                            break;
                        // elementdetails produces no section, as does any name that is not listed,
                        // so that content is skipped without error.
                        case "elementdetails":
                            break;
                    }
                    // The child reads its own subtree before it is added, so if its Read throws,
                    // it never enters Sections.
                    if (readSection != null)
                    {
                        readSection.Read(childElement);
                        this.Sections.Add(readSection);
                    }

                }
            }
        }

        /// <summary>
        /// Stream form of Write: the start tag, then the two attributes, then each child written to
        /// the same stream, then the end tag, so the children nest inside scenario.
        /// </summary>
        public override void Write(IStorageWriteStream astream)
        {
            // The stream must be an IStorageXmlWriteStream; for any other stream the as cast
            // yields null and the next call throws.
            IStorageXmlWriteStream xmlWSTream = astream as IStorageXmlWriteStream;
            xmlWSTream.WriteStartElement("scenario");

            xmlWSTream.WriteAttribute("scenarioid", ScenarioID);
            xmlWSTream.WriteAttribute("selectionsetid", SelectionSetID);
            // Children receive astream itself, which is the same object as xmlWSTream.
            for (int i = 0; i < Sections.Count; i++)
                Sections[i].Write(astream);

            xmlWSTream.WriteEndElement();
        }

        /// <summary>
        /// Reads the attributes at the current scenario node, then walks the following content
        /// nodes and builds children by name. Each child is given the same stream and aiVersion, so
        /// it reads from the stream's current position.
        /// </summary>
        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlRstream = astream as IStorageXmlReadStream;

            // A missing attribute defaults to 0, as in the XmlElement path. SelectionSetID has to
            // be set here, before the loop, for the flextable case to receive it.
            ScenarioID = xmlRstream.ReadIntAttribute("scenarioid", 0);
            SelectionSetID = xmlRstream.ReadIntAttribute("selectionsetid", 0);
            // The loop ends when NextContentNode returns false or when a non-element node named
            // scenario is met, which stops reading at this scenario instead of continuing into the
            // content that follows.
            while (xmlRstream.NextContentNode())
            {
                if (xmlRstream.NodeType == XmlNodeType.Element)
                {
                    IReportDefinitionSectionElement readSection = null;
                    // These are the same names as in the XmlElement Read, so a name added to one
                    // switch has to be added to the other.
                    switch (xmlRstream.Name)
                    {
                        // As in the XmlElement path, the flex table receives this SelectionSetID
                        // before it reads.
                        case "flextable":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.FlexTable, this, DomainProject);
                            ((FlexTableSectionElement)readSection).SelectionSetID = this.SelectionSetID;

                            break;
                        case "sectiontitle":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.SectionTitle, this, DomainProject);
                            break;
                        case "pagebreak":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.PageBreak, this, DomainProject);
                            break;
                        case "blankline":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.BlankLine, this, DomainProject);
                            break;
                        case "graph":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.Graph, this, DomainProject);
                            break;
                        case "datatable":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.DataTable, this, DomainProject);
                            break;
                        case "elementgraph":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.ElementGraph, this, DomainProject);
                            break;
                        case "elementdatatable":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.ElementDataTable, this, DomainProject);
                            break;
                        case "mapview":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.MapView, this, DomainProject);
                            break;
                        case "scenariosummary":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.ScenarioSummary, this, DomainProject);
                            break;
                        case "pressurepipeinventory":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.PressurePipeInventory, this, DomainProject);
                            break;

                        case "conduitinventory":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.ConduitInventory, this, DomainProject);
                            break;
                        case "lateralinventory":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.LateralInventory, this, DomainProject);
                            break;

                        case "networkinventory":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.NetworkInventory, this, DomainProject);
                            break;
                        case "transientnetworkinventory":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.TransientNetworkInventory, this, DomainProject);
                            break;
                        case "waterqualitysummary":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.WaterQualitySummary, this, DomainProject);
                            break;
                        case "hydraulicsummary":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.HydraulicSummary, this, DomainProject);
                            break;
                        case "trvtimehistorygraph":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.TRVTimeHistoryGraph, this, DomainProject);
                            break;
                        case "trvtimehistorytable":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.TRVTimeHistoryTable, this, DomainProject);
                            break;
                        case "trvextendednodedatatable":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.TRVExtendedNodeDataTable, this, DomainProject);
                            break;
                        case "trvextendednodedatagraph":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.TRVExtendedNodeDataGraph, this, DomainProject);
                            break;
                        case "trvprofile":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.TRVProfile, this, DomainProject);
                            break;
                        case "trvprofiletable":
                            readSection = ReportSectionLibrary.NewSectionElement(SectionType.TRVProfileTable, this, DomainProject);
                            break;
                        // No section is made for elementdetails or for unknown names, and the loop
                        // moves on.
                        case "elementdetails":
                            break;
                    }
                    if (readSection != null)
                    {
                        // The child reads from the shared stream with the same aiVersion before it
                        // is appended.
                        readSection.Read(astream, aiVersion);
                        this.Sections.Add(readSection);
                    }
                }
                else if (xmlRstream.Name == "scenario")
                    break;
            }

        }

        public override SectionType SectionType
        {
            get { return SectionType.Scenario; }
        }

        /// <summary>
        /// Exposes the two IDs as editable fields, both defaulting to 0. Unlike the summary and
        /// inventory sections, no section-name field is added.
        /// </summary>
        protected override FieldCollection InitializeAttributes()
        {
            FieldCollection arReturn = new FieldCollection();
            IAttributeDefinition adef = null;

            arReturn.Add(NewField("ScenarioID", "ScenarioIDNotes", typeof(int), 0));

            // SelectionSetID uses a disconnected definition with Unit.None and the None validator.
            // Its label and notes keys are passed as plain strings, and only the category is
            // looked up through TextManager.
            adef = new DisconnectedAttributeDefinition(
                 "SelectionSetID",
                 typeof(int),
                 string.Empty,
                 Unit.None,
                 ChoiceValidaterFactory.Current.None(),
                 "DefaultSelectionSetIDLabel",
                 TextManager.Current["AttributeCategory"],
                 "DefaultSelectionSetIDNotes",
                 0);

            // The property is named by a string here, so renaming SelectionSetID requires changing
            // this argument as well.
            arReturn.Add(new ObjectAttributeModel(adef, this, "SelectionSetID"));

            return arReturn;
        }

        /// <summary>
        /// The copy keeps the same Parent and DomainProject and copies both IDs. Each child is
        /// added as the result of its Duplicate call rather than as the original reference.
        /// </summary>
        protected override IReportElement NewCopy()
        {
            ScenarioSectionElement copy = new ScenarioSectionElement(this.Parent, this.DomainProject);
            copy.ScenarioID = this.ScenarioID;
            copy.SelectionSetID = this.SelectionSetID;

            for (int i = 0; i < this.Sections.Count; i++)
                copy.Sections.Add(this.Sections[i].Duplicate() as IReportDefinitionSectionElement);

            return copy;
        }

        /// <summary>
        /// There are three cases. A positive ID of an existing scenario shows that scenario's
        /// label. A positive ID that ScenarioManager no longer has shows the deleted-element text.
        /// Zero or a negative ID gives the plain default name; for example, ScenarioID 0 from a
        /// definition without the attribute returns DefaultSectionName without querying the
        /// scenario manager.
        /// </summary>
        protected override string GetSectionName()
        {
            if (ScenarioID > 0 && DomainDataSet.ScenarioManager.Exists(ScenarioID))
            {
                // The label is read from the scenario Label field for this ID and cast to string.
                string scenarioLabel = (string)DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Scenario, 0).GetValue(ScenarioID);

                return GetSectionNameWithParameters(DefaultSectionName, scenarioLabel);
            }
            else if (ScenarioID > 0 && !DomainDataSet.ScenarioManager.Exists(ScenarioID))
            {
                return GetSectionNameWithParameters(DefaultSectionName, TextManager.Current["CustomReportElementDeleted"]);
            }

            return DefaultSectionName;

        }
        #endregion
    }
}
