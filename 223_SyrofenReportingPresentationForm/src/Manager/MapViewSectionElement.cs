/*
 * Models a map view section of a report definition: a named view with path, symbology definition,
 * width factor, alignment, border flag and a time value. The same attributes are written and read
 * under a "mapview" element through either an XmlDocument or a storage stream, but the two Read
 * routes use different defaults for missing values. InitializeAttributes exposes every property as
 * an editable field. GetSectionName combines the Name with the time converted through the
 * project's time formatter and its display unit label.
 */
using System;
using System.Xml;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Framework.Application;
using Syrofen.Reporting;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    public class MapViewSectionElement : ReportDefinitionSectionElementBase
    {
      public MapViewSectionElement(IReportElement parent, IDomainProject domainProject)
         : base(parent, domainProject)
        {
            Name = string.Empty;
            Path = string.Empty;
            // The default symbology comes from localized text. The storage Read replaces it with
            // an empty string when the attribute is absent, while the XmlElement Read keeps it.
            Symbology_Definition = TextManager.Current["defaultSymbologyDefinitionLabel"];
            WidthOfPageFactor = 1.0;
            // Center is the default here and the XmlElement Read fallback, unlike
            // GraphSectionElement, which defaults to Left.
            Alignment = (int)ReportingAlignment.Center;
        }

        #region IReportElement Members

        public override void Write(XmlDocument document, XmlElement parent)
        {
            XmlElement e = document.CreateElement("mapview");
            XmlAttribute a = document.CreateAttribute("name");
            a.Value = this.Name;
            e.Attributes.Append(a);
            a = document.CreateAttribute("path");
            a.Value = this.Path;
            e.Attributes.Append(a);
            a = document.CreateAttribute("symbologydefinition");
            a.Value = this.Symbology_Definition;
            e.Attributes.Append(a);
            a = document.CreateAttribute("widthofpagefactor");
            a.Value = this.WidthOfPageFactor.ToString();
            e.Attributes.Append(a);
            a = document.CreateAttribute("alignment");
            a.Value = ((ReportingAlignment)this.Alignment).ToString();
            e.Attributes.Append(a);
            a = document.CreateAttribute("border");
            // bool.ToString gives "True" or "False", which bool.Parse in Read accepts because it
            // ignores case.
            a.Value = this.Border.ToString();
            e.Attributes.Append(a);
            a = document.CreateAttribute("times");
            a.Value = this.Times.ToString();
            e.Attributes.Append(a);
            parent.AppendChild(e);
        }

        public override void Read(XmlElement element)
        {
            if (element.HasAttribute("name")) {
                this.Name = element.Attributes["name"].Value;
            }
            if (element.HasAttribute("path")) {
                this.Path = element.Attributes["path"].Value;
            }
            if (element.HasAttribute("symbologydefinition")) {
                this.Symbology_Definition = element.Attributes["symbologydefinition"].Value;
            }
            if (element.HasAttribute("widthofpagefactor")) {
                this.WidthOfPageFactor = StringLibrary.ParseDoubleAny(element.Attributes["widthofpagefactor"].Value, 1.0);
            }
            if (element.HasAttribute("alignment")) {
                try {
                    this.Alignment = (int)Enum.Parse(typeof(ReportingAlignment), element.Attributes["alignment"].Value, true);
                }
                catch {
                    // An unknown alignment name falls back to Center, the constructor default.
                    this.Alignment = (int)ReportingAlignment.Center;
                }
            }

            // Border and Times are reset before the check, so a missing attribute yields false or
            // 0 rather than a value from an earlier read.
            Border = false;
            if (element.HasAttribute("border")) {
                // bool.Parse throws FormatException for text other than true or false, and no
                // catch surrounds it.
                Border = bool.Parse(element.Attributes["border"].Value);
            }

            Times = 0;
            if (element.HasAttribute("times")) {
                // Times holds seconds, the unit the Times field and GetTimeInDisplayFormat both
                // use.
                this.Times = StringLibrary.ParseDoubleAny(element.Attributes["times"].Value, 0);
            }
        }

      public override void Write(IStorageWriteStream astream)
      {
         // The stream must implement IStorageXmlWriteStream; otherwise `as` yields null and
         // WriteStartElement throws.
         IStorageXmlWriteStream stream = astream as IStorageXmlWriteStream;

         stream.WriteStartElement("mapview");
         stream.WriteAttribute("name", this.Name);
         stream.WriteAttribute("path", this.Path);
         stream.WriteAttribute("symbologydefinition", this.Symbology_Definition);
         stream.WriteAttribute("widthofpagefactor", WidthOfPageFactor);
         stream.WriteAttribute("alignment", ((ReportingAlignment)Alignment).ToString());
         stream.WriteAttribute("border", Border);
         stream.WriteAttribute("times", Times);
         stream.WriteEndElement();
      }

      public override void Read(IStorageReadStream astream, int aiVersion)
      {
         IStorageXmlReadStream stream = astream as IStorageXmlReadStream;

         this.Name = stream.ReadStringAttribute("name", string.Empty);
         this.Path = stream.ReadStringAttribute("path", string.Empty);
         // The default is an empty string, not the localized constructor default.
         this.Symbology_Definition = stream.ReadStringAttribute("symbologydefinition", string.Empty);
         WidthOfPageFactor = stream.ReadDoubleAttribute("widthofpagefactor", 1.0);
         // A missing alignment defaults to Left on this route, not Center; an unknown name makes
         // Enum.Parse throw.
         this.Alignment = (int)Enum.Parse(typeof(ReportingAlignment), stream.ReadStringAttribute("alignment", ReportingAlignment.Left.ToString()), true);
         Border = stream.ReadBooleanAttribute("border", false);
         Times = stream.ReadDoubleAttribute("times", 0);
      }


      #endregion

      public override SectionType SectionType
      {
         get { return SectionType.MapView; }
      }
      public string Name { get; set; }
      public string Path { get; set; }
      public string Symbology_Definition { get; set; }
      public double WidthOfPageFactor { get; set; }
      public int Alignment { get; set; }
      public bool Border { get; set; }
      public double Times { get; set; }

      #region ReportingSectionBase Event Handlers

      protected override FieldCollection InitializeAttributes()
      {
         const string strLabel = "Label";
         const string strNotes = "Notes";

         FieldCollection fields = new FieldCollection();

         // Name is built directly as an ObjectAttributeModel bound to this object's Name property,
         // with label key "ViewNameLabel" and notes key "MapViewNameNotes" given explicitly.
         IField nameField = new ObjectAttributeModel(
            new DisconnectedAttributeDefinition("Name", typeof(string), string.Empty, Unit.None,
            ChoiceValidaterFactory.Current.None(), "ViewName" + strLabel, TextManager.Current["AttributeCategory"], "MapViewName" + strNotes, string.Empty),
            this, "Name");

         fields.Add(nameField);
         fields.Add(NewField("Path", "MapViewPath" + strNotes, typeof(string), string.Empty));
         fields.Add(NewField("Symbology_Definition", "Symbology_Definition" + strNotes, typeof(string), string.Empty));
         fields.Add(NewField("WidthOfPageFactor", "WidthOfPageFactor" + strNotes, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent), Unit.UnitlessPercent, 1.0));
         fields.Add(NewField("Alignment", "Alignment" + strNotes, typeof(int), (int)ReportingAlignment.Center));
         fields.Add(NewField("Border", "Border" + strNotes, typeof(bool), false));
         // Times uses the time formatter with seconds as the storage unit and a default of 0.0.
         fields.Add(NewField("Times", "MapViewTimes" + strNotes, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time), Unit.Seconds, 0.0));

         return fields;
      }

      protected override IReportElement NewCopy()
      {
         return new MapViewSectionElement(this.Parent, this.DomainProject)
         {
            Name = this.Name,
            Path = this.Path,
            Symbology_Definition = this.Symbology_Definition,
            WidthOfPageFactor = this.WidthOfPageFactor,
            Alignment = this.Alignment,
            Border = this.Border,
            Times = this.Times
         };
      }

      protected override string GetSectionName()
      {
         // The localized "LabelAndTime" text is filled with Name, the formatted time and the unit
         // label, in that order.
         string strTime = TextManager.Current["LabelAndTime", Name, GetTimeInDisplayFormat(), GetDisplayUnitLabel()];
         
         return GetSectionNameWithParameters(DefaultSectionName, strTime);
      }

      #endregion

      #region Private   Methods

      private string GetTimeInDisplayFormat()
      {
         // Converts the stored seconds into the display string of the project's time presenter, so
         // the shown number follows the project's chosen time unit.
         return new NumericConversionHandler(Unit.Seconds,
             DomainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)]).ViewStringFromStorageDouble(Times);
      }

      private string GetDisplayUnitLabel()
      {
          // Taken from the same presenter as GetTimeInDisplayFormat, so the label matches the
          // converted number.
          return DomainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)].DisplayUnit.Label;
      }

      #endregion
   }
}
