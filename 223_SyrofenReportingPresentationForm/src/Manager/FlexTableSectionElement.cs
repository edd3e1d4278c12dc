/*
 * Models a flex table report section. It holds a label, a path, a table kind kept as an int but
 * saved under its FlexTableType name, an optional selection set override, and a time stored in
 * seconds. These values are written and read as attributes of a "flextable" element, either
 * through a plain XmlDocument or through the XML storage streams, using the same attribute names.
 * The section name combines the label with the time, converted through the project's extended time
 * formatter, and that formatter's display unit label.
 */
using System;
using System.Xml;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;


namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    /// <summary>
    /// Model class used to contain and provide access to flextable definition information.
    /// </summary>
    [Serializable]
    public class FlexTableSectionElement : ReportDefinitionSectionElementBase
    {
        #region Constructors

        public FlexTableSectionElement(IReportElement parent, IDomainProject domainProject)
            : base(parent, domainProject)
        {
            // TableType and Times are not set here and start at 0. The selection set is not
            // overridden by default.
            this.Label = string.Empty;
            this.Path = string.Empty;
            this.OverrideSelectionSetID = false;
            this.SelectionSetID = 0;
        }

        #endregion

        #region IWritableReportDefinitionSectionElement members

        public override void Write(XmlDocument document, XmlElement parent)
        {
            XmlElement element = document.CreateElement("flextable");

            XmlAttribute attribute = document.CreateAttribute("label");
            attribute.Value = this.Label;
            element.Attributes.Append(attribute);

            attribute = document.CreateAttribute("flextabletype");
            // The int is cast to FlexTableType and saved by name. Enum.ToString writes a value
            // with no matching member as its digits.
            attribute.Value = ((FlexTableType)this.TableType).ToString();
            element.Attributes.Append(attribute);

            attribute = document.CreateAttribute("path");
            attribute.Value = this.Path;
            element.Attributes.Append(attribute);

            attribute = document.CreateAttribute("overrideselectionsetid");
            attribute.Value = this.OverrideSelectionSetID.ToString();
            element.Attributes.Append(attribute);

            attribute = document.CreateAttribute("selectionsetid");
            attribute.Value = this.SelectionSetID.ToString();
            element.Attributes.Append(attribute);
            
            attribute = document.CreateAttribute("times");
            attribute.Value = this.Times.ToString();
            element.Attributes.Append(attribute);

            parent.AppendChild(element);
        }

        #endregion

        #region IReadableReportDefinitionSectionElement members

        public override void Read(XmlElement element)
        {
            if (element.HasAttribute("label"))
            {
                this.Label = element.Attributes["label"].Value;
            }

            if (element.HasAttribute("flextabletype"))
            {
                this.TableType = 0;
                try
                {
                    // Parsing ignores case and, as with any Enum.Parse, also accepts a numeric
                    // string. An unknown name throws and falls back to Project below.
                    this.TableType = (int)Enum.Parse( typeof( FlexTableType ), element.Attributes["flextabletype"].Value, true); 
                }
                catch
                {
                    this.TableType = (int)FlexTableType.Project;
                }
            }

            if (element.HasAttribute("path"))
            {
                this.Path = element.Attributes["path"].Value;
            }

            if (element.HasAttribute("overrideselectionsetid"))
            {
                // bool.Parse accepts only "true" or "false" in any case. Any other text throws,
                // and the reader turns that into a null report.
                this.OverrideSelectionSetID = bool.Parse(element.Attributes["overrideselectionsetid"].Value);
            }

            // The selection set ID is read only when the override is on. Otherwise SelectionSetID
            // keeps its current value, which is 0 for a new element.
            if (OverrideSelectionSetID && element.HasAttribute("selectionsetid"))
            {
                this.SelectionSetID = 0;
                int selectionId = 0;
                if (int.TryParse(element.Attributes["selectionsetid"].Value, out selectionId))
                {
                    this.SelectionSetID = selectionId;
                }
            }
            
            // Times is reset first, so a missing attribute leaves 0 rather than an earlier value.
            this.Times = 0;
            if (element.HasAttribute("times"))
            {
                this.Times = StringLibrary.ParseDoubleAny(element.Attributes["times"].Value, 0);
            }
        }
        #endregion

        #region IStorable overrides
        public override void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream sxws = astream as IStorageXmlWriteStream;

            sxws.WriteStartElement("flextable");
            sxws.WriteAttribute("label", this.Label);
            sxws.WriteAttribute("flextabletype", ((FlexTableType)this.TableType).ToString());
            sxws.WriteAttribute("path", this.Path);
            sxws.WriteAttribute("overrideselectionsetid", this.OverrideSelectionSetID);
            sxws.WriteAttribute("selectionsetid", this.SelectionSetID);
            sxws.WriteAttribute("times", this.Times);
            sxws.WriteEndElement();
        }

        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream sxrs = astream as IStorageXmlReadStream;

            this.Label = sxrs.ReadStringAttribute("label", string.Empty);
            // Unlike the XmlElement Read, there is no fallback here: an unknown type name makes
            // Enum.Parse throw out of this method.
            this.TableType = (int)Enum.Parse(typeof(FlexTableType), sxrs.ReadStringAttribute("flextabletype", FlexTableType.Project.ToString()), true); 
            this.Path = sxrs.ReadStringAttribute("path", string.Empty);
            this.OverrideSelectionSetID = sxrs.ReadBooleanAttribute("overrideselectionsetid", false);
            // As in the XmlElement Read, the ID is read only when the override flag is set.
            if (OverrideSelectionSetID)
            {
                this.SelectionSetID = sxrs.ReadIntAttribute("selectionsetid", 0);
            }
            this.Times = sxrs.ReadDoubleAttribute("times", 0);
        }
        #endregion

        #region Properties

        public override SectionType SectionType
        {
            get { return SectionType.FlexTable; }
        }

        public string Label
        {
            get;
            set;
        }

        public string Path
        {
            get;
            set;
        }

        public int TableType
        {
            get;
            set;
        }

        public bool OverrideSelectionSetID
        {
            get;
            set;
        }
        public int SelectionSetID
        {
            get;
            set;
        }

        public double Times
        {
            get;
            set;
        }

        #endregion

        #region Overrides

        protected override FieldCollection InitializeAttributes()
        {
            FieldCollection localFieldCollection = new FieldCollection();
            localFieldCollection.Add(this.NewField("Label", "LabelNotes", typeof(string), string.Empty));
            localFieldCollection.Add(this.NewField("Path", "FlexTablePathNotes", typeof(string), string.Empty));
            localFieldCollection.Add(this.NewField("TableType", "TableTypeNotes", typeof(int), (int)FlexTableType.Project));
            localFieldCollection.Add(this.NewField("OverrideSelectionSetID", "OverrideSelectionSetIDNotes", typeof(bool), false));
            localFieldCollection.Add(this.NewField("SelectionSetID", "SelectionSetIDNotes", typeof(int), 0));
            // Times is edited through the extended time formatter but stored in seconds.
            localFieldCollection.Add(this.NewField("Times", "TimesNotes", NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended), Unit.Seconds, 0));
            return localFieldCollection;
        }

        protected override IReportElement NewCopy()
        {
            return new FlexTableSectionElement(this.Parent, this.DomainProject)
            {
                Label = this.Label,
                TableType = this.TableType,
                Path = this.Path,
                OverrideSelectionSetID = this.OverrideSelectionSetID,
                SelectionSetID = this.SelectionSetID,
                Times = this.Times
            };
        }

        protected override string GetSectionName()
        {
            // The LabelAndTime text receives the label, the time in display form and the display
            // unit label, in that order.
            string timeDescriptor = TextManager.Current["LabelAndTime", this.Label, this.GetTimeInDisplayFormat(), this.GetDisplayUnitLabel()];
            return GetSectionNameWithParameters(this.DefaultSectionName, timeDescriptor);
        }

        private string GetTimeInDisplayFormat()
        {
            // The handler converts the stored seconds into the view text of the extended time
            // formatter, so the shown number follows the project's chosen display unit.
            NumericConversionHandler durationConverter = new NumericConversionHandler(Unit.Seconds, DomainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)]);
            return durationConverter.ViewStringFromStorageDouble(this.Times);
        }

        private string GetDisplayUnitLabel()
        {
            return DomainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)].DisplayUnit.Label;
        }
        #endregion
    }
}
