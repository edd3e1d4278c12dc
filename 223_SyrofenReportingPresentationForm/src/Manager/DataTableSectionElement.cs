/*
 * Models a data table section of a report in one of two layouts chosen by GraphType. Layout 0
 * refers to a graph through GraphName and Path, and layout 1 refers to a modeling element through
 * ElementID and a comma-separated FieldNames list. The XML and storage-stream Read and Write
 * methods all branch on GraphType, so it has to be set before Read, which is why the constructor
 * takes it. InitializeAttributes adds the element-related fields only under a scenario parent,
 * including a display-only field built by DisplayFieldNamesAttributeModel. That model calls back
 * into the section through delegates for the element ID and data set, and turns the stored field
 * names into field labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;

using Syrofen.Reporting.Presentation.Forms.Library;


namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    /// <summary>
    /// A model class that contains data organized into Rows and Columns to be used in the report.
    /// </summary>
    [Serializable]
    public class DataTableSectionElement : ReportDefinitionSectionElementBase
    {
        #region Constructors

        /// <summary>
        /// GraphType comes from the caller rather than from stored data because every Read branches
        /// on it. The other persisted values start empty or zero.
        /// </summary>
        public DataTableSectionElement(IReportElement parent, int graphType, IDomainProject domainProject)
            : base(parent, domainProject)
        {
            this.GraphType = graphType;
            this.GraphName = string.Empty;
            this.Path = string.Empty;
            this.ElementID = 0;
            this.FieldNames = string.Empty;
        }

        #endregion

        #region IWritableReportDefinitionSectionElement members

        public override void Write(XmlDocument document, XmlElement parent)
        {
            // A GraphType other than 0 or 1 matches neither branch, so no element is appended for
            // this section.
            if (GraphType == 0)
            {
                // Layout 0 stores the graph name and path on a "datatable" element.
                XmlElement element = document.CreateElement("datatable");

                XmlAttribute datasetAttribute = document.CreateAttribute("graphname");
                datasetAttribute.Value = this.GraphName;
                element.Attributes.Append(datasetAttribute);

                XmlAttribute pathAttribute = document.CreateAttribute("path");
                pathAttribute.Value = this.Path;
                element.Attributes.Append(pathAttribute);

                parent.AppendChild(element);
            }
            else if (GraphType == 1)
            {
                // Layout 1 stores the element ID and the comma-separated field names on an
                // "elementdatatable" element.
                XmlElement element = document.CreateElement("elementdatatable");

                XmlAttribute datasetAttribute = document.CreateAttribute("elementid");
                datasetAttribute.Value = this.ElementID.ToString();
                element.Attributes.Append(datasetAttribute);

                datasetAttribute = document.CreateAttribute("fieldnames");
                datasetAttribute.Value = this.FieldNames;
                element.Attributes.Append(datasetAttribute);

                parent.AppendChild(element);
            }
        }

        #endregion

        #region IReadableReportDefinitionSectionElement members

        public override void Read(XmlElement element)
        {
            if (this.GraphType == 0)
            {
                if (element.HasAttribute("graphname"))
                {
                    this.GraphName = element.Attributes["graphname"].Value;
                }

                if (element.HasAttribute("path"))
                {
                    this.Path = element.Attributes["path"].Value;
                }
                else
                {
                    // With no path attribute the graph name doubles as the path: graphname="Flow"
                    // and no path gives Path "Flow".
                    this.Path = this.GraphName;
                }
            }
            else if (GraphType == 1)
            {
                //This section may have value for historical reasons (FieldNames attribute)  but will ultimately be
                //ignored.
                if (element.HasAttribute("elementid"))
                {
                    // ElementID is reset before parsing, so a value such as "abc" leaves it at 0
                    // rather than at an earlier value.
                    ElementID = 0;
                    int elementID = 0;
                    if (int.TryParse(element.Attributes["elementid"].Value, out elementID))
                    {
                        ElementID = elementID;
                    }
                }
                if (element.HasAttribute("fieldnames"))
                {
                    FieldNames = element.Attributes["fieldnames"].Value;
                }
            }
        }
        #endregion

        #region IStorable overrides

        public override void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream sxws = astream as IStorageXmlWriteStream;
            // Unlike the XmlElement Write, every non-zero GraphType goes to the element layout
            // here.
            if (this.GraphType == 0)
            {
                sxws.WriteStartElement("datatable");
                sxws.WriteAttribute("graphname", this.GraphName);
                sxws.WriteAttribute("path", this.Path);
                sxws.WriteEndElement();
            }
            else
            {
                sxws.WriteStartElement("elementdatatable");
                sxws.WriteAttribute("elementid", this.ElementID);
                sxws.WriteAttribute("fieldnames", this.FieldNames);
                sxws.WriteEndElement();
            }
        }

        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream sxrs = astream as IStorageXmlReadStream;

            if (this.GraphType == 0)
            {
                this.GraphName = sxrs.ReadStringAttribute("graphname", string.Empty);
                // The default is the GraphName just read, the same fallback as the XmlElement
                // Read, so GraphName must be read first.
                this.Path = sxrs.ReadStringAttribute("path", this.GraphName);
            }
            else
            {
                // As in Write, any non-zero GraphType reads the element layout, with 0 and an
                // empty string when the attributes are missing.
                this.ElementID = sxrs.ReadIntAttribute("elementid", 0);
                this.FieldNames = sxrs.ReadStringAttribute("fieldnames", string.Empty);
            }

        }
        #endregion

        #region Public properties

        public override SectionType SectionType
        {
            get { return SectionType.DataTable; }
        }

        public int GraphType
        {
            get;
            set;
        }

        public string GraphName
        {
            get;
            set;
        }

        public string Path
        {
            get;
            set;
        }

        public int ElementID
        {
            get;
            set;
        }

        public string FieldNames
        {
            get;
            set;
        }

        /// <summary>
        /// The text shown for this field is produced by DisplayFieldNamesAttributeModel and is not
        /// kept here or persisted.
        /// </summary>
        public string DisplayFieldNames
        {
            get;
            set;
        }

        #endregion

        protected override FieldCollection InitializeAttributes()
        {
            FieldCollection localFieldCollection = new FieldCollection();
            // The graph type choice and the element fields are offered only when the parent is a
            // scenario section. Elsewhere only GraphName and Path are editable.
            if (this.Parent.SectionType == SectionType.Scenario)
            {
                localFieldCollection.Add(NewField("GraphType", "GraphTypeNotes", typeof(int), 0));
            }
            localFieldCollection.Add(this.NewField("GraphName", "GraphNameNotes", typeof(string), string.Empty));
            localFieldCollection.Add(this.NewField("Path", "GraphPathNotes", typeof(string), string.Empty));
            if (this.Parent.SectionType == SectionType.Scenario)
            {
                localFieldCollection.Add(this.NewField("ElementID", "ElementIDNotes", typeof(int), 0));
                localFieldCollection.Add(this.NewField("FieldNames", "FieldNamesNotes", typeof(string), string.Empty));

                // This definition is not bound to a stored attribute. The model below reads
                // through the two delegates, so it always sees the section's current ElementID and
                // data set instead of values captured at this point.
                IAttributeDefinition field = new DisconnectedAttributeDefinition("DisplayFieldNames", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
                    "DisplayFieldNamesLabel", TextManager.Current["AttributeCategory"], "DisplayFieldNamesNotes", string.Empty);
                localFieldCollection.Add(new DisplayFieldNamesAttributeModel(field, this, "DisplayFieldNames", GetElementID, GetDomainDataSet));
            }
            return localFieldCollection;
        }

        protected override IReportElement NewCopy()
        {
            return new DataTableSectionElement(this.Parent, this.GraphType, this.DomainProject)
            {
                GraphName = this.GraphName,
                Path = this.Path,
                ElementID = this.ElementID,
                FieldNames = this.FieldNames
            };
        }

        protected override string GetSectionName()
        {
            string label = string.Empty;
            // Outside a scenario the graph name always fills the label. Inside one, layout 1
            // chooses the parameter from the state of the referenced element.
            if (this.Parent.SectionType == SectionType.Scenario)
            {
                if (this.GraphType == 0)
                {
                    label = GetSectionNameWithParameters(this.DefaultSectionName, this.GraphName);
                }
                else if (this.GraphType == 1)
                {
                    // 0 means no element has been chosen, so the parameter is left empty.
                    if (ElementID == 0)
                    {
                        label = GetSectionNameWithParameters(this.DefaultSectionName, string.Empty);
                    }
                    else if (ElementID > 0 && !this.DomainDataSet.Exists(ElementID))
                    {
                        //report section's element, referenced by its ID, cannot be found in the data source.
                        label = GetSectionNameWithParameters(this.DefaultSectionName, TextManager.Current["CustomReportElementDeleted"]);
                    }
                    else if (this.DomainDataSet.ModelingElementType(ElementID) == ModelingElementType.DomainElement)
                    {
                        // For a domain element, the "Label" field of its element type supplies the
                        // name shown in the section label.
                        int domainElementTypeID = this.DomainDataSet.DomainElementTypeID(ElementID);
                        string elementName = (string)this.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, domainElementTypeID).GetValue(ElementID);
                        label = GetSectionNameWithParameters(this.DefaultSectionName, elementName);
                    }
                    else
                    {
                        // Any element that exists but is not a domain element gets an empty
                        // parameter.
                        label = GetSectionNameWithParameters(this.DefaultSectionName, string.Empty);
                    }
                }
            }
            else
            {
                label = GetSectionNameWithParameters(this.DefaultSectionName, this.GraphName);
            }

            return label;
        }

        /// <summary>
        /// This method and GetDomainDataSet are handed to DisplayFieldNamesAttributeModel as
        /// delegates, so the model reads live values.
        /// </summary>
        private int GetElementID()
        {
            return ElementID;
        }

        private IDomainDataSet GetDomainDataSet()
        {
            return DomainDataSet;
        }
    }

    /// <summary>
    /// A display-only attribute model that turns the FieldNames of the section it wraps into
    /// readable labels. Its setters do nothing and GetValues returns an empty table, so only
    /// GetValue produces output.
    /// </summary>
    public class DisplayFieldNamesAttributeModel : ObjectAttributeModel
    {
        public DisplayFieldNamesAttributeModel(IAttributeDefinition aiad, object aobject, string astringField, ElementIdDelegate elementIDDelegate, GetDomainDataSetDelegate domainDataSetDelegate)
            : base(aiad, aobject, astringField)
        {
            ElementIDDelegate = elementIDDelegate;
            DomainDataSetDelegate = domainDataSetDelegate; 
        }
        
        #region ObjectAttributeModelBase overrides

        public override object GetValue(int aiIndex)
        {

            string fieldNamesString = string.Empty;

            // The wrapped object can be a graph section or a data table section, and whichever it
            // is supplies the FieldNames string.
            if (this.GraphSection != null)
            {
                fieldNamesString = this.GraphSection.FieldNames;
            }
            else if (this.DataTableSection != null)
            {
                fieldNamesString = this.DataTableSection.FieldNames;
            }

            if (string.IsNullOrEmpty(fieldNamesString))
            {
                // An empty or null list shows the localized "none" text.
                return TextManager.Current["noneWithBrackets"];
            }

            if (fieldNamesString.IndexOf(',') == -1)
            {
                // A single name with no comma is looked up as a localized text key rather than in
                // the element's field map.
                return TextManager.Current[fieldNamesString];
            }

            // Empty entries are dropped, and labels are joined with ", " while names missing from
            // the map are skipped. "A,B,C" with only A and C known gives "LabelA, LabelC". If only
            // A and B are known, the result ends in a trailing ", ".
            string[] fieldNames = fieldNamesString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string fieldNamesOutput = string.Empty;

            IDictionary<string, IField> fields = GetFieldMap();

            // With no valid element the map is empty, and the result is an empty string rather
            // than the "none" text.
            if (fields.Count > 0)
            {
                for ( int k = 0; k < fieldNames.Length - 1; k++)
                {
                    if (fields.ContainsKey(fieldNames[k]))
                    {
                        fieldNamesOutput += fields[fieldNames[k]].Label + ", ";
                    }
                }

                if (fields.ContainsKey(fieldNames[fieldNames.Length - 1]))
                {
                    fieldNamesOutput += fields[fieldNames[fieldNames.Length - 1]].Label;
                }
            }

            return fieldNamesOutput;
        }

        /// <summary>
        /// Sets the value stored within the specified field.
        /// </summary>
        /// <param name="aiIndex">The specified field.</param>
        /// <param name="aoValue">New value to be stored in the specified field.</param>
        public override void SetValue(int aiIndex, object aoValue)
        {
        }

        /// <summary>
        /// Gets all values stored within this model in hash table form.
        /// </summary>
        /// <returns>All values stored within this model in hash table form.</returns>
        public override IDictionary GetValues()
        {
            // Always a new empty table, so this model contributes nothing to bulk value reads.
            return new Hashtable();
        }

        /// <summary>
        /// Sets all specified values to the specified value.
        /// </summary>
        /// <param name="operation">The set values operation to perform.</param>
        /// <param name="value">Appropriate object for the given set values operation.</param>
        public override void SetValues(SetValuesOperation operation, object value)
        {
        }
        #endregion

        #region Private methods

        private IDictionary<string, IField> GetFieldMap()
        {
            // IDs below 1, or IDs not found in the data set, give an empty map.
            IDictionary<string, IField> fields = new Dictionary<string, IField>();

            //this section could have been created before the model selection capability was added to the report.
            if (ElementID < 1 || !DomainDataSet.Exists(ElementID))
            {
                return fields;
            }

            IDomainElementManager manager = DomainDataSet.DomainElementManager(DomainDataSet.DomainElementTypeID(ElementID));
            FieldCollection fieldCol = manager.SupportedFields();
            // Result fields follow the supported fields. Because only the first entry with a given
            // name is kept, a supported field wins over a result field of the same name.
            fieldCol.AddRange(manager.SupportedResultFields());

            for (int i = 0; i < fieldCol.Count; i++)
            {
                IField field = fieldCol[i];
                if (!fields.ContainsKey(field.Name))
                {
                    fields.Add(field.Name, field);
                }
            }

            return fields;
        }
        #endregion

        #region Private properties

        private DataTableSectionElement DataTableSection
        {
            // ObjectAt(0) is the object the model was built on. The as cast yields null when that
            // object is of the other section type.
            get { return this.ObjectAt(0) as DataTableSectionElement; }
        }

        private GraphSectionElement GraphSection
        {
            get { return this.ObjectAt(0) as GraphSectionElement; }
        }

        private ElementIdDelegate ElementIDDelegate { get; set; }

        private GetDomainDataSetDelegate DomainDataSetDelegate { get; set; }

        private int ElementID
        {
            // Each access calls back into the section, so later edits to ElementID are seen here.
            get { return ElementIDDelegate(); }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return DomainDataSetDelegate(); }
        }

        #endregion
    }
}
