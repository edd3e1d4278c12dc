/*
 * Models a graph section of a report definition in one of two forms chosen by GraphType: a custom
 * graph identified by name and path, or an element graph identified by an element ID and field
 * names. Two serialization routes, an XmlDocument pair and a storage-stream pair, both produce a
 * "graph" or "elementgraph" element that also carries width factor, aspect ratio and alignment.
 * GraphType itself is never written, so an instance must be constructed with the matching type
 * before either Read runs. InitializeAttributes exposes the properties as editable fields, adding
 * element-graph fields only under a Report parent. GetSectionName builds the display name, looking
 * up a domain element's label in DomainDataSet when needed.
 */
using System;
using System.Xml;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Application;
using Syrofen.Reporting;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    public class GraphSectionElement : ReportDefinitionSectionElementBase
    {
      /// <summary>
      /// Values for GraphType; they select the XML element name and which identifying properties
      /// are written and read.
      /// </summary>
      private const int CustomGraph = 0;
      private const int ElementGraph = 1;

      public GraphSectionElement(IReportElement parent, int graphType, IDomainProject domainProject)
         : base(parent, domainProject)
        {
            GraphType = graphType;
            this.Name = string.Empty;
            this.Path = string.Empty;
            this.ElementID = 0;
            this.FieldNames = string.Empty;
            // The aspect ratio is kept as plain text such as "3:2" and is never parsed by this
            // class.
            this.AspectRatio = "3:2";
            // Alignment is held as an int and cast to ReportingAlignment only when it is written
            // out.
            this.Alignment = (int)ReportingAlignment.Left;
            WidthOfPageFactor = 1.0;
        }

        #region IReportElement Members

        public override void Write(XmlDocument document, XmlElement parent) 
        {
           XmlElement e = null;
           XmlAttribute a = null;

            // A GraphType other than these two values leaves e null, so nothing is appended to
            // parent.
            if (GraphType == CustomGraph) {
                e = document.CreateElement("graph");
                a = document.CreateAttribute("name");
                a.Value = this.Name;
                e.Attributes.Append(a);
                a = document.CreateAttribute("path");
                a.Value = this.Path;
                e.Attributes.Append(a);
            }
            else if (GraphType == ElementGraph) {
                e = document.CreateElement("elementgraph");
                a = document.CreateAttribute("elementid");
                a.Value = this.ElementID.ToString();
                e.Attributes.Append(a);
                a = document.CreateAttribute("fieldnames");
                a.Value = this.FieldNames;
                e.Attributes.Append(a);
            }

            if (e != null) {
                // These shared attributes are added only after one of the two branches has created
                // the element.
                a = document.CreateAttribute("widthofpagefactor");
                a.Value = WidthOfPageFactor.ToString();
                e.Attributes.Append(a);
                a = document.CreateAttribute("aspectratio");
                a.Value = this.AspectRatio;
                e.Attributes.Append(a);
                a = document.CreateAttribute("alignment");
                // Written as the enum name, for example "Left", which Read parses back
                // case-insensitively.
                a.Value = ((ReportingAlignment)Alignment).ToString();
                e.Attributes.Append(a);
                parent.AppendChild(e);
            }
        }

        public override void Read(XmlElement element) 
        {
            // Any GraphType other than CustomGraph is read as an element graph, so GraphType must
            // already be set correctly.
            if (GraphType == CustomGraph) {
                if (element.HasAttribute("name")) {
                    this.Name = element.Attributes["name"].Value;
                }
                if (element.HasAttribute("path")) {
                    this.Path = element.Attributes["path"].Value;
                }
                else {
                    // With no path attribute, Path takes Name, which is either the name just read
                    // or the earlier Name if that attribute was also missing.
                    this.Path = this.Name;
                }
            }
            else {
                if (element.HasAttribute("elementid")) {
                    // Reset first so an unparseable id such as "abc" leaves 0 rather than the
                    // previous ElementID.
                    this.ElementID = 0;
                  int iElementId = 0;
                    if (int.TryParse(element.Attributes["elementid"].Value, out iElementId)) {
                        this.ElementID = iElementId;
                    }
                }
                if (element.HasAttribute("fieldnames")) {
                    this.FieldNames = element.Attributes["fieldnames"].Value;
                }
            }
            // A missing attribute leaves the current value, the constructor default on a fresh
            // instance; 1.0 is passed as the second argument, matching that default.
            if (element.HasAttribute("widthofpagefactor")) {
                WidthOfPageFactor = StringLibrary.ParseDoubleAny(element.Attributes["widthofpagefactor"].Value, 1.0);
            }
            if (element.HasAttribute("aspectratio")) {
                this.AspectRatio = element.Attributes["aspectratio"].Value;
            }
            if (element.HasAttribute("alignment")) {
                // Enum.Parse throws on an unknown name; the catch turns that into Left.
                try {
                    this.Alignment = (int)Enum.Parse(typeof(ReportingAlignment), element.Attributes["alignment"].Value, true);
                }
                catch {
                    this.Alignment = (int)ReportingAlignment.Left;
                }
            }
        }


      public override void Write(IStorageWriteStream astream)
      {
         // The stream must implement IStorageXmlWriteStream; otherwise `as` yields null and the
         // first call throws NullReferenceException.
         IStorageXmlWriteStream stream = astream as IStorageXmlWriteStream;

         // Records whether a start element was opened, so WriteEndElement is called only to close
         // it.
         bool bWrite = false;

         if (GraphType == CustomGraph)
         {
            stream.WriteStartElement("graph");
            stream.WriteAttribute("name", this.Name);
            stream.WriteAttribute("path", this.Path);
            bWrite = true;
         }
         else if (GraphType == ElementGraph)
         {
            stream.WriteStartElement("elementgraph");
            stream.WriteAttribute("elementid", this.ElementID);
            stream.WriteAttribute("fieldnames", this.FieldNames);
            bWrite = true;
         }

         if (bWrite)
         {
            stream.WriteAttribute("widthofpagefactor", WidthOfPageFactor);
            stream.WriteAttribute("aspectratio", this.AspectRatio);
            stream.WriteAttribute("alignment", ((ReportingAlignment)Alignment).ToString());
            stream.WriteEndElement();
         }
      }

      /*
       * <graph name="string" path="string" widthofpagefactor="double" aspectratio="str" alignment="enum"/>
       * <elementgraph elementid="id" fieldnames="string" widthofpagefactor="double" aspectratio="str" alignment="enum"/>
       * 
       **/

      public override void Read(IStorageReadStream astream, int aiVersion)
      {
         // Same requirement: the stream must implement IStorageXmlReadStream.
         IStorageXmlReadStream stream = astream as IStorageXmlReadStream;

         if (GraphType == CustomGraph)
         {
            this.Name = stream.ReadStringAttribute("name", string.Empty);
            // The default for path is the Name just read, matching the XmlElement Read fallback.
            this.Path = stream.ReadStringAttribute("path", this.Name);
         }
         else
         {
            this.ElementID = stream.ReadIntAttribute("elementid", 0);
            this.FieldNames = stream.ReadStringAttribute("fieldnames", string.Empty);
         }

         WidthOfPageFactor = stream.ReadDoubleAttribute("widthofpagefactor", 1.0);
         this.AspectRatio = stream.ReadStringAttribute("aspectratio", "3:2");
         // A missing attribute gives Left; an unrecognised name makes Enum.Parse throw, because
         // there is no catch here.
         this.Alignment = (int)Enum.Parse(typeof(ReportingAlignment), stream.ReadStringAttribute("alignment", ReportingAlignment.Left.ToString()), true);
      }


      #endregion

      public override SectionType SectionType
      {
         get { return SectionType.Graph; }
      }
      public int GraphType { get; set; }
      public string Name { get; set; }
      public string Path { get; set; }
      public int ElementID { get; set; }
      public string FieldNames { get; set; }
      public string DisplayFieldNames { get; set; }
      public double WidthOfPageFactor { get; set; }
      public string AspectRatio { get; set; }
      public int Alignment { get; set; }

      #region ReportingSectionBase Event Handlers

      protected override FieldCollection InitializeAttributes()
      {
         const string strNotes = "Notes";

         FieldCollection fields = new FieldCollection();

         // GraphType, ElementID, FieldNames and DisplayFieldNames are offered only when the parent
         // is the report itself; under any other parent only the shared fields appear.
         if (this.Parent.SectionType == SectionType.Report)
         {
            fields.Add(NewField("GraphType", "GraphType" + strNotes, typeof(int), CustomGraph));
         }

         fields.Add(NewField("Name", "Name" + strNotes, typeof(string), string.Empty));
         fields.Add(NewField("Path", "GraphPath" + strNotes, typeof(string), string.Empty));

         if (this.Parent.SectionType == SectionType.Report)
         {
            fields.Add(NewField("ElementID", "ElementID" + strNotes, typeof(int), 0));
            fields.Add(NewField("FieldNames", "FieldNames" + strNotes, typeof(string), string.Empty));

            // Add a special 'DisplayFieldNames' for display only.  Cannot just use 'FieldNames' since
            // we don't want to store the footer field names - just the CharacteristicGroup (RenderBase.GetCategoryName())
            IAttributeDefinition definition = new DisconnectedAttributeDefinition("DisplayFieldNames", typeof(string), string.Empty, Syrofen.Support.Units.Unit.None, ChoiceValidaterFactory.Current.None(), "DisplayFieldNamesLabel", TextManager.Current["AttributeCategory"], "DisplayFieldNamesNotes", string.Empty);
            // The delegates return ElementID and DomainDataSet at the moment they are invoked, so
            // the model sees later changes to these values.
            fields.Add(new DisplayFieldNamesAttributeModel(definition, this, "DisplayFieldNames", new ElementIdDelegate(this.GetElementID), new GetDomainDataSetDelegate(this.GetDomainDataSet)));
         }

         // The width factor uses the percent formatter with a unitless percent unit and a default
         // of 1.0, the same value the constructor sets.
         fields.Add(NewField("WidthOfPageFactor", "WidthOfPageFactor" + strNotes, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent), Unit.UnitlessPercent, 1.0));
         fields.Add(NewField("AspectRatio", "AspectRatio" + strNotes, typeof(string), "3:2"));
         fields.Add(NewField("Alignment", "Alignment" + strNotes, typeof(int), (int)ReportingAlignment.Left));

         return fields;
      }

      protected override IReportElement NewCopy()
      {
         // DisplayFieldNames is not carried over; the copy keeps the same parent and project.
         return new GraphSectionElement(this.Parent, this.GraphType, this.DomainProject)
         {
            Name = this.Name,
            Path = this.Path,
            ElementID = this.ElementID,
            FieldNames = this.FieldNames,
            WidthOfPageFactor = this.WidthOfPageFactor,
            AspectRatio = this.AspectRatio,
            Alignment = this.Alignment,
         };
      }

      protected override string GetSectionName()
      {
         string strName = string.Empty;

         // Element-graph naming applies only under a Report parent; elsewhere the Name is used
         // regardless of GraphType.
         if (this.Parent.SectionType == SectionType.Report)
         {
            if (GraphType == CustomGraph)
            {
               strName = GetSectionNameWithParameters(DefaultSectionName, Name);
            }
            else if (GraphType == ElementGraph)
            {
               // ElementID 0 means no element has been chosen, so the parameter is empty.
               if (ElementID == 0)
               {
                  strName = GetSectionNameWithParameters(DefaultSectionName, string.Empty);
               }
               else if (ElementID > 0 && !DomainDataSet.Exists(ElementID))
               {
                  // A positive ID that no longer exists in DomainDataSet shows the deleted-element
                  // text instead of a label.
                  strName = GetSectionNameWithParameters(DefaultSectionName, TextManager.Current["CustomReportElementDeleted"]);
               }
               else if (DomainDataSet.ModelingElementType(ElementID) == ModelingElementType.DomainElement)
               {
                  // For a domain element, the label is read through the field manager by the
                  // element's type ID; for example, ElementID 42 of type 7 reads the "Label" field
                  // of type 7 for element 42.
                  int iDomainTypeID = DomainDataSet.DomainElementTypeID(ElementID);
                  string strLabel = (string)DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, iDomainTypeID).GetValue(ElementID);

                  strName = GetSectionNameWithParameters(DefaultSectionName, strLabel);
               }
               else
               {
                  // Existing elements of any other modeling type get an empty parameter.
                  strName = GetSectionNameWithParameters(DefaultSectionName, string.Empty);
               }
            }
         }
         else
         {
            strName = GetSectionNameWithParameters(DefaultSectionName, Name);
         }

         return strName;
      }

      #endregion

      #region Field Handler Support Methods	

      /// <summary>
      /// Passed as a delegate to DisplayFieldNamesAttributeModel in InitializeAttributes.
      /// </summary>
      private int GetElementID()
      {
         return ElementID;
      }

      private IDomainDataSet GetDomainDataSet()
      {
         return DomainDataSet;
      }

      #endregion
   }
}
