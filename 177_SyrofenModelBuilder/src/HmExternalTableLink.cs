/*
 * Holds the mapping between one external table and a model element type: the table name, its link
 * geometry type, key and OID fields, an optional where clause, a list of HmExternalFieldLink
 * objects pairing external fields with attributes, and an HmExternalTableLinkDefinition holding
 * geometry and topology fields. FixUpFieldLinks merges the stored field links with a fresh field
 * list from the source. FixUpFieldLinkAttributes then resolves each link's attribute and the
 * internal key field through the element manager chosen by ManagerType. InitializeMappingsFrom
 * copies mappings from another link of the same type. Field names are matched through
 * SupportLibrary.FieldnameAsCaseInsensitive almost everywhere, and Write, Read and Clone carry the
 * state to XML and to copies.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Collections.Generic;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.ModelBuilder.Domain;
using Syrofen.ModelBuilder.Support;

namespace Syrofen.ModelBuilder
{
    /// <summary>
    /// A null field link list marks the link invalid: IsValid turns false, IsSelected then reports
    /// false, and the stored count becomes -1.
    /// </summary>
    public class HmExternalTableLink : IExternalTableLink, ICloneable
    {
        /// <summary>
        /// Raw selection flag; the IsSelected getter also requires IsValid, so a link with null
        /// field links reads as unselected even when this is true.
        /// </summary>
        private bool m_selected = true;
        private String m_tableName;
        private HmEnumExternalTableLinkTypes m_tableLinkType;
        /// <summary>
        /// Starts as the library's none marker, which FixUpFieldLinks does not check against the
        /// field list, so a new link passes the key check until a real field is assigned.
        /// </summary>
        private string m_keyfield = HmExternalDatabaseLibrary.NoneField;
        /// <summary>
        /// Owns the element type, table data type and geometry field names; the ElementType,
        /// TableDataType and DomainElementTypeID properties read and write through it, so replacing
        /// this object changes all three.
        /// </summary>
        private HmExternalTableLinkDefinition m_elementTypeDefinition;
        /// <summary>
        /// Untyped list whose entries every loop casts to HmExternalFieldLink; null and empty mean
        /// different things, see IsValid and the stored count.
        /// </summary>
        private ArrayList m_fieldLinks;
        /// <summary>
        /// Stored description of the internal key field, kept in step with m_internalKeyField by
        /// the InternalKeyField setter and used by InitializeInternalKeyField to find the field
        /// again after loading.
        /// </summary>
        private FieldNameProperties m_internalKeyFieldProperties;
        private IField m_internalKeyField;

        // This is necessary because AMI geotables, which are limited to 30 char, aren't the same
        // as the geodatabase feature class names, for which length can be 128.
        private string m_transientGeoKeyField;

        private string m_oidfield = null;
        /// <summary>
        /// Stored alongside WhereClause, but TableLinkKey looks only at WhereClause.
        /// </summary>
        private bool m_useWhereClause;
        private string m_whereClause = null;

        /// <summary>
        /// Only the table name is set; the link starts selected, with an empty and therefore valid
        /// field link list and a fresh definition, while the table link type keeps its enum
        /// default.
        /// </summary>
        public HmExternalTableLink(String atablename)
        {
            m_tableName = atablename;
            m_fieldLinks = new ArrayList();
            m_elementTypeDefinition = new HmExternalTableLinkDefinition();
        }

        /// <summary>
        /// Rebuilds the field link list from afieldlinks while keeping mappings already made;
        /// result order follows afieldlinks and links whose field is absent are dropped. Example:
        /// old links ID to attribute 5 and Elev to attribute 7, new fields ID and Dia: the result
        /// holds the old ID link with the new label and unit, then the incoming Dia link, and Elev
        /// is gone. Returns false when the list is null or the key field was lost.
        /// </summary>
        public bool FixUpFieldLinks(ArrayList afieldlinks, IDomainDataSet domainDataSet, IStatusManager statusManager, string tableLinkName)
        {
            // Returns before touching anything, so an invalid link stays null rather than being
            // filled.
            if (this.ExternalFieldLinks == null)
            {
                return false;
            }

            //cache the existing field links by field name
            Dictionary<string, HmExternalFieldLink> oldfieldlinks = new Dictionary<string, HmExternalFieldLink>();
            foreach (HmExternalFieldLink fl in this.ExternalFieldLinks)
            {
                // Later duplicates under the same normalized name overwrite earlier ones, so only
                // the last is reused.
                oldfieldlinks[ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(fl.Field)] = fl;
            }
            this.ExternalFieldLinks = new ArrayList();

            // fixup the relevant fieldlinks
            Hashtable newfieldlinks = new Hashtable(afieldlinks.Count);
            foreach (HmExternalFieldLink a in afieldlinks)
            {
                string key = ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(a.Field);
                HmExternalFieldLink fl;
                // A field seen for the first time takes the incoming object as is; a known one
                // keeps its attribute mapping and only takes the display label and unit from the
                // incoming link.
                if (!oldfieldlinks.TryGetValue(key, out fl))
                {
                    fl = a;
                }
                else
                {
                    fl.FieldDisplayLabel = a.FieldDisplayLabel;
                    fl.ExternalUnit = a.ExternalUnit;
                }
                this.ExternalFieldLinks.Add(fl);
                // The lookup handed to the definition holds the incoming links, not the preserved
                // ones, keyed by normalized name.
                newfieldlinks[key] = a;
            }
            // The definition adjusts its own field mappings to the new field set, with the same
            // status manager, before the key check runs.
            this.ElementTypeDefinition.FixupFieldMappings(newfieldlinks, statusManager);

            bool keyfieldisvalid = true;                          // Assume the key field is ok unless we discover otherwise.
            // Only a real field name is checked against the new set; any other value counts as
            // valid. Example: KeyField "ID" with incoming fields Name and Dia gives false and an
            // error naming ID and tableLinkName.
            if (HmExternalDatabaseLibrary.IsRealField(this.KeyField))
            {
                keyfieldisvalid = newfieldlinks.Contains(ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(this.KeyField));
            }
            // A null status manager still gets the false result, just without a message.
            if (!keyfieldisvalid && statusManager != null)
            {
                statusManager.AddErrorMessage(-1, TextManager.Current["mb.KeyNoLongerExists", new string[]{this.KeyField, tableLinkName }]);
            }
            return keyfieldisvalid;
        }

        public bool IsNoneElementType()
        {
            return m_elementTypeDefinition.IsNoneTypeDefinition();
        }

        public bool CanInitializeMappingsFrom(IExternalTableLink atablelink)
        {
            return (this.TableLinkType == atablelink.TableLinkType);
        }

        /// <summary>
        /// Resolves the internal key field first, then each link's attribute, against the manager
        /// picked by GetElementManager. Does nothing when the element type is absent from the data
        /// set or the link list is null; the manager check comes first.
        /// </summary>
        public void FixUpFieldLinkAttributes(IDomainDataSet domainDataSet, String defaultInternalKeyFieldName)
        {
            IModelingElementManager elementManager = GetElementManager(domainDataSet);
            if (elementManager == null)
            {
                return;
            }

            if (this.ExternalFieldLinks == null)
            {
                return;
            }

            InitializeInternalKeyField(elementManager, defaultInternalKeyFieldName);

            foreach (HmExternalFieldLink fieldLink in this.ExternalFieldLinks)
            {
                // An AttributeID of 0 means the field is unmapped; it gets an HmNoneField
                // placeholder instead of a lookup.
                if (fieldLink.AttributeID == 0)
                {
                    fieldLink.Attribute = new HmNoneField();
                }
                else
                {
                    fieldLink.InitializeAttribute(elementManager);
                }
            }
        }

        /// <summary>
        /// Copies element type, data type, collection field and key settings from atablelink onto
        /// this link while keeping this link's own field list. Both links need non-null field link
        /// lists, because both are enumerated; CanInitializeMappingsFrom is the matching table-type
        /// check.
        /// </summary>
        public void InitializeMappingsFrom(IExternalTableLink atablelink)
        {
            this.ElementType = atablelink.ElementType;
            this.ElementTypeDefinition.TableDataType = atablelink.ElementTypeDefinition.TableDataType;
            this.ElementTypeDefinition.CollectionField = atablelink.ElementTypeDefinition.CollectionField;
            // When the source has no collection field properties, this link's current ones are
            // left in place rather than cleared.
            if (atablelink.ElementTypeDefinition.CollectionFieldProperties != null)
            {
                this.ElementTypeDefinition.CollectionFieldProperties = atablelink.ElementTypeDefinition.CollectionFieldProperties.Clone();
            }

            // The key and the geometry fields below are copied only when they are the none marker
            // or a field this link actually has. Example: a source StartField "FROM_ID" is skipped
            // if this link has no FROM_ID field, leaving the current value.
            if (CanInitializeFromField(atablelink.KeyField))
            {
                this.KeyField = atablelink.KeyField;
            }

            // Copied unconditionally; the setter also rebuilds the stored field properties from
            // it.
            this.InternalKeyField = atablelink.InternalKeyField;

            if (CanInitializeFromField(atablelink.ElementTypeDefinition.StartField))
            {
                this.ElementTypeDefinition.StartField = atablelink.ElementTypeDefinition.StartField;
            }

            if (CanInitializeFromField(atablelink.ElementTypeDefinition.StopField))
            {
                this.ElementTypeDefinition.StopField = atablelink.ElementTypeDefinition.StopField;
            }

            if (CanInitializeFromField(atablelink.ElementTypeDefinition.XField))
            {
                this.ElementTypeDefinition.XField = atablelink.ElementTypeDefinition.XField;
            }

            if (CanInitializeFromField(atablelink.ElementTypeDefinition.YField))
            {
                this.ElementTypeDefinition.YField = atablelink.ElementTypeDefinition.YField;
            }

            if (CanInitializeFromField(atablelink.ElementTypeDefinition.DownstreamEdgeField))
            {
                this.ElementTypeDefinition.DownstreamEdgeField = atablelink.ElementTypeDefinition.DownstreamEdgeField;
            }

            if (CanInitializeFromField(atablelink.ElementTypeDefinition.OrderByField))
            {
                this.ElementTypeDefinition.OrderByField = atablelink.ElementTypeDefinition.OrderByField;
                // Sort direction is copied only together with the order-by field.
                this.ElementTypeDefinition.SortAscending = atablelink.ElementTypeDefinition.SortAscending;
            }

            // Source links keyed by normalized field name; duplicates keep the last one.
            Hashtable htlinks = new Hashtable();
            foreach (HmExternalFieldLink afieldlink in atablelink.ExternalFieldLinks)
            {
                htlinks[ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(afieldlink.Field)] = afieldlink;
            }

            foreach (HmExternalFieldLink afieldlink in this.ExternalFieldLinks)
            {
                if (htlinks.ContainsKey(ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(afieldlink.Field)))
                {
                    HmExternalFieldLink sourcelink = (HmExternalFieldLink)htlinks[ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(afieldlink.Field)];
                    // Fields present in both take the source's settings through Copy; fields only
                    // here are unmapped by setting AttributeID to 0, which
                    // IsFieldMappedToFieldLink and FixUpFieldLinkAttributes read as no mapping.
                    afieldlink.Copy(sourcelink);
                }
                else
                {
                    afieldlink.AttributeID = 0;
                }
            }
        }

        /// <summary>
        /// Polyline, SimpleEdge and ComplexEdge count as links; ComplexJunction, Point and
        /// SimpleJunction as nodes; Table is neither, and any other enum value fails all three
        /// checks.
        /// </summary>
        public bool IsLinkTableType()
        {
            return (this.TableLinkType == HmEnumExternalTableLinkTypes.Polyline || this.TableLinkType == HmEnumExternalTableLinkTypes.SimpleEdge || this.TableLinkType == HmEnumExternalTableLinkTypes.ComplexEdge);
        }

        public bool IsNodeTableType()
        {
            return (this.TableLinkType == HmEnumExternalTableLinkTypes.ComplexJunction || this.TableLinkType == HmEnumExternalTableLinkTypes.Point || this.TableLinkType == HmEnumExternalTableLinkTypes.SimpleJunction);
        }

        public bool IsTableType()
        {
            return (this.TableLinkType == HmEnumExternalTableLinkTypes.Table);
        }

        /// <summary>
        /// Linear scan returning the first link whose normalized field name equals the normalized
        /// argument under a case-sensitive invariant-culture compare; null when none matches.
        /// </summary>
        public HmExternalFieldLink GetFieldLink(string externalFieldname)
        {
            string ffieldname = ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(externalFieldname);
            for (int i = 0; i < this.ExternalFieldLinks.Count; i++)
            {
                string elementtypefieldname = ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(((HmExternalFieldLink)(this.ExternalFieldLinks[i])).Field);
                if (String.Compare(elementtypefieldname, ffieldname, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    //its the same field
                    return (HmExternalFieldLink)ExternalFieldLinks[i];
                }
            }
            return null;
        }

        /// <summary>
        /// SupportManager picks the support element manager, and every other value goes to the
        /// domain branch. Returns null when the data set type does not define ElementType, which
        /// FixUpFieldLinkAttributes treats as nothing to do.
        /// </summary>
        public IModelingElementManager GetElementManager(IDomainDataSet domainDataSet)
        {
            switch ((this).ManagerType)
            {
                case Syrofen.ModelBuilder.ManagerType.SupportManager:
                    if (domainDataSet.DomainDataSetType().SupportElementTypeExists(this.ElementType))
                    {
                        return domainDataSet.SupportElementManager(this.ElementType);
                    }
                    return null;
                default:
                    if (domainDataSet.DomainDataSetType().DomainElementTypeExists(this.ElementType))
                    {
                        return domainDataSet.DomainElementManager(this.ElementType);
                    }
                    return null;
            }
        }

        /// <summary>
        /// Boxes the int element type as the enum matching ManagerType, so callers can tell the two
        /// kinds apart by the boxed type.
        /// </summary>
        public object GetElementTypeEnumerationValue()
        {
            if (this.ManagerType == ManagerType.SupportManager)
            {
                return (SupportElementType)this.ElementType;
            }
            else
            {
                return (DomainElementType)this.ElementType;
            }
        }

        /// <summary>
        /// Keeps the sourceFieldNames that have a mapped field link, in input order and including
        /// repeats, then for DomainElement tables appends the geometry and topology fields that are
        /// neither none nor auto, whether or not they appear in sourceFieldNames. Example: sources
        /// A, B, C with only A mapped and StartField "B" gives A, B; if B were also mapped it would
        /// appear twice.
        /// </summary>
        public string[] GetMappedFields(string[] sourceFieldNames)
        {
            ArrayList mappedFields = new ArrayList();
            for (int i = 0; i < sourceFieldNames.Length; i++)
            {
                String fieldname = sourceFieldNames[i];

                if (IsFieldMappedToFieldLink(fieldname))
                {
                    mappedFields.Add(fieldname);
                }
            }

            if (this.TableDataType == TableDataType.DomainElement)
            {
                // OrderByField is not in this list, unlike in IsFieldMapped.
                foreach (string fieldname in new string[] { ElementTypeDefinition.StartField, ElementTypeDefinition.StopField, ElementTypeDefinition.XField, ElementTypeDefinition.YField, ElementTypeDefinition.DownstreamEdgeField, ElementTypeDefinition.ReferencedNodeField })
                {
                    if (!HmExternalDatabaseLibrary.IsNoneField(fieldname) && !HmExternalDatabaseLibrary.IsAutoField(fieldname))
                    {
                        mappedFields.Add(fieldname);
                    }
                }
            }

            return (string[])mappedFields.ToArray(typeof(string));
        }

        /// <summary>
        /// Determines if a fieldname is mapped to a field link.
        /// </summary>
        /// <param name="fieldname">The fieldname to check</param>
        /// <returns>True if the field is mapped to a field link</returns>
        public bool IsFieldMappedToFieldLink(string fieldname)
        {
            string filterfieldname = ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(fieldname);
            for (int i = 0; i < ExternalFieldLinks.Count; i++)
            {
                HmExternalFieldLink fieldLink = ((HmExternalFieldLink)ExternalFieldLinks[i]);
                // A link whose AttributeID is 0 never counts, even when its field name matches.
                if (fieldLink.AttributeID != 0 && ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(fieldLink.Field) == filterfieldname)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Determines if a fieldname is mapped to a attribute field.
        /// </summary>
        /// <param name="fieldname">The fieldname to check</param>
        /// <returns>True if the field is mapped to a field link or an attribute (keyed, elementtype, etc...)</returns>
        public virtual bool IsFieldMapped(string fieldname)
        {
            // Checks mapped field links first, then the definition's geometry, topology and
            // order-by fields, then the key and geometry key; each of those is normalized before
            // comparing, while fieldname is compared as given.
            if (IsFieldMappedToFieldLink(fieldname))
            {
                return true;
            }

            if (ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(ElementTypeDefinition.StartField) == fieldname ||
                    ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(ElementTypeDefinition.StopField) == fieldname ||
                    ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(ElementTypeDefinition.XField) == fieldname ||
                    ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(ElementTypeDefinition.YField) == fieldname ||
                    ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(ElementTypeDefinition.DownstreamEdgeField) == fieldname ||
                    ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(ElementTypeDefinition.OrderByField) == fieldname ||
                    ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(ElementTypeDefinition.ReferencedNodeField) == fieldname)
            {
                return true;
            }

            // GeometryKeyField falls back to KeyField, so without a transient value this compares
            // the key twice.
            if (ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(KeyField) == fieldname
                || ModelBuilder.Support.SupportLibrary.FieldnameAsCaseInsensitive(GeometryKeyField) == fieldname)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Wraps the attributes from WriteFields in an element named by Name, so a derived class
        /// with a different Name writes a different element.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xmlwriter = (IStorageXmlWriteStream)astream;
            xmlwriter.WriteStartElement(this.Name);
            WriteFields(astream);
            xmlwriter.WriteEndElement();
        }

        /// <summary>
        /// Expects the stream to sit on the link's start element, as Write produced it.
        /// </summary>
        public void Read(IStorageReadStream astream, Int32 aiVersion)
        {
            IStorageXmlReadStream xmlreader = (IStorageXmlReadStream)astream;
            bool success = xmlreader.NextContentNode(); // skip the "ExternalTableLink" node
            // After the skip the reader may land on an end element; it is stepped past so
            // ReadFields starts on content.
            while (xmlreader.NodeType == System.Xml.XmlNodeType.EndElement)
            {
                success = xmlreader.NextContentNode(); //if we are at the end element node (a node of type: /ExternalTableLink), then keep going since reading fields will skip past this node
            }

            ReadFields(astream, aiVersion);
        }

        /// <summary>
        /// Attribute order here is the order ReadFields reads them back, so an override must change
        /// both together; the internal key properties sit between the scalar attributes and the
        /// field link count.
        /// </summary>
        protected virtual void WriteFields(IStorageWriteStream stream)
        {
            IStorageXmlWriteStream xlmwriter = (IStorageXmlWriteStream)stream;
            xlmwriter.WriteAttribute("TableLabel", m_tableName);
            xlmwriter.WriteAttribute("IsSelected", m_selected);
            xlmwriter.WriteAttribute("TableLinkType", (int)m_tableLinkType);
            xlmwriter.WriteAttribute("KeyField", m_keyfield);
            xlmwriter.WriteAttribute("OIDField", m_oidfield);
            xlmwriter.WriteAttribute("ElementType", m_elementTypeDefinition.ElementType);
            xlmwriter.WriteAttribute("UseWhereClause", m_useWhereClause);
            xlmwriter.WriteAttribute("WhereClause", m_whereClause);

            //internal key
            HmModelBuilderDomainLibrary.WriteFieldProperty(xlmwriter, m_internalKeyFieldProperties);

            //output the fieldlinks
            int fieldLinkCount = (m_fieldLinks == null) ? -1 : m_fieldLinks.Count;
            // -1 records a null list and 0 an empty one, so reading restores invalid and
            // valid-but-empty links apart.
            xlmwriter.WriteAttribute("CountOfExternalFieldLinks", fieldLinkCount);

            for (int i = 0; i < fieldLinkCount; i++)
            {
                // Each link gets its own child element; ReadFields steps into each with
                // NextContentNode before reading it.
                xlmwriter.WriteStartElement("ExternalFieldLink");
                ((HmExternalFieldLink)(m_fieldLinks[i])).Write(stream);
                xlmwriter.WriteEndElement();
            }

            //output the elementtipe definition
            m_elementTypeDefinition.Write(stream);
        }

        /// <summary>
        /// Reads the attributes in the order WriteFields wrote them; the element type ID passes
        /// through DomainElementTypeLibrary.UpdateElementTypeID rather than being used as stored.
        /// </summary>
        protected virtual void ReadFields(IStorageReadStream stream, Int32 version)
        {
            IStorageXmlReadStream xmlreader = (IStorageXmlReadStream)stream;

            m_tableName = stream.ReadStringAttribute("TableLabel");
            m_selected = stream.ReadBooleanAttribute("IsSelected");
            m_tableLinkType = (HmEnumExternalTableLinkTypes)stream.ReadIntAttribute("TableLinkType");
            m_keyfield = stream.ReadStringAttribute("KeyField");
            m_oidfield = stream.ReadStringAttribute("OIDField");
            m_elementTypeDefinition.ElementType = DomainElementTypeLibrary.UpdateElementTypeID(stream.ReadIntAttribute("ElementType"));

            // Set as defaults in case the model was saved from an older version than the one with the new property, reading attribute may fail.
            m_useWhereClause = false;
            // These defaults remain for versions below 6. Inside the try, values read before a
            // failing read are kept and later ones stay at these defaults; the exception is only
            // traced.
            m_whereClause = null;
            m_internalKeyFieldProperties = null;

            if (version >= 6)
            {
                try
                {
                    // Might not be present in all versions
                    m_useWhereClause = stream.ReadBooleanAttribute("UseWhereClause"); 
                    m_whereClause = stream.ReadStringAttribute("WhereClause");

                    m_internalKeyFieldProperties = HmModelBuilderDomainLibrary.ReadFieldProperty(stream as IStorageXmlReadStream, version);
                }
                catch (Exception ex)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "ReadFields", ex);
                }
            }

            //read the fieldlinks
            int fieldLinkCount = stream.ReadIntAttribute("CountOfExternalFieldLinks");
            // A negative count restores a null list, which makes the link invalid and unselected.
            if (fieldLinkCount < 0)
            {
                m_fieldLinks = null;
            }
            else
            {
                for (int i = 0; i < fieldLinkCount; i++)
                {
                    xmlreader.NextContentNode();
                    // Links are appended to the list already held, which the constructor creates
                    // empty.
                    m_fieldLinks.Add(new HmExternalFieldLink());
                    ((HmExternalFieldLink)m_fieldLinks[i]).Read(stream, version);
                }
            }

            //read the elementtipe definition
            m_elementTypeDefinition.Read(stream, version);
        }

        /// <summary>
        /// ElementType, TableDataType and DomainElementTypeID read through to
        /// ElementTypeDefinition, so they follow it when that object is replaced.
        /// </summary>
        public int ElementType
        {
            get
            {
                return m_elementTypeDefinition.ElementType;
            }
            set
            {
                m_elementTypeDefinition.ElementType = value;
            }
        }

        public TableDataType TableDataType
        {
            get
            {
                return m_elementTypeDefinition.TableDataType;
            }
            set
            {
                m_elementTypeDefinition.TableDataType = value;
            }
        }

        /// <summary>
        /// Always false here; derived types can override it.
        /// </summary>
        public virtual bool HasSubtype
        {
            get
            {
                return false;
            }
        }

        public DomainElementType DomainElementTypeID
        {
            get
            {
                return (DomainElementType)ElementTypeDefinition.ElementType;
            }
            set
            {
                ElementTypeDefinition.ElementType = (int)value;
            }
        }

        /// <summary>
        /// Setter stores the raw flag; getter also requires a non-null field link list.
        /// </summary>
        public bool IsSelected
        {
            set
            {
                m_selected = value;
            }
            get
            {
                return m_selected && this.IsValid;
            }
        }

        public HmEnumExternalTableLinkTypes TableLinkType
        {
            set
            {
                m_tableLinkType = value;
            }
            get
            {
                return m_tableLinkType;
            }
        }

        public HmExternalTableLinkDefinition ElementTypeDefinition
        {
            set
            {
                m_elementTypeDefinition = value;
            }
            get
            {
                return m_elementTypeDefinition;
            }
        }

        /// <summary>
        /// Looks up "mb." plus the enum member name in the current TextManager, for example
        /// "mb.Polyline" for Polyline.
        /// </summary>
        public String TableLinkTypeLabel
        {
            get
            {
                String translationstring = "mb." + TableLinkType.ToString();
                return TextManager.Current[translationstring, new string[0]];
            }
        }

        /// <summary>
        /// Collection-field tables take the manager kind from the collection field's FieldType,
        /// which needs CollectionFieldProperties to be set; other tables use SupportManager only
        /// for SupportElement data and DomainManager otherwise.
        /// </summary>
        public Syrofen.ModelBuilder.ManagerType ManagerType
        {
            get
            {
                ManagerType type;
                if (this.TableDataType == TableDataType.CollectionField)
                {
                    if (this.ElementTypeDefinition.CollectionFieldProperties.FieldType == FieldType.Support)
                    {
                        type = Syrofen.ModelBuilder.ManagerType.SupportManager;
                    }
                    else
                    {
                        type = Syrofen.ModelBuilder.ManagerType.DomainManager;
                    }
                }
                else
                {
                    if (this.TableDataType == TableDataType.SupportElement)
                    {
                        type = Syrofen.ModelBuilder.ManagerType.SupportManager;
                    }
                    else
                    {
                        type = Syrofen.ModelBuilder.ManagerType.DomainManager;
                    }
                }
                return type;
            }
        }

        public ArrayList ExternalFieldLinks
        {
            get
            {
                return m_fieldLinks;
            }
            set
            {
                m_fieldLinks = value;
            }
        }

        /// <summary>
        /// One entry per field link in list order, using the raw field names.
        /// </summary>
        public virtual String[] FieldNames
        {
            get
            {
                String[] fieldnames = new String[ExternalFieldLinks.Count];
                for (int i = 0; i < ExternalFieldLinks.Count; i++)
                {
                    fieldnames[i] = ((HmExternalFieldLink)ExternalFieldLinks[i]).Field;
                }
                return fieldnames;
            }
        }

        public String Label
        {
            get
            {
                return m_tableName;
            }
        }

        /// <summary>
        /// Table name, plus the SHA-256 hash of the where clause when one is present, so one table
        /// linked twice with different filters gets two keys. UseWhereClause is not consulted, and
        /// a null or empty clause gives the bare label.
        /// </summary>
        public String TableLinkKey
        {
            get
            {
                if (WhereClause == null || WhereClause.Length == 0)
                {
                    return Label;
                }
                else
                {
                    return Label + ModelBuilder.Support.SupportLibrary.GetSha256Hash(WhereClause);
                }
            }
        }

        public virtual String Description
        {
            get
            {
                return Label;
            }
        }

        public String KeyField
        {
            get
            {
                return m_keyfield;
            }
            set
            {
                m_keyfield = value;
            }
        }

        /// <summary>
        /// Setting this rebuilds the stored field properties from the new field, keeping both in
        /// step.
        /// </summary>
        public IField InternalKeyField
        {
            get
            {
                return m_internalKeyField;
            }
            set
            {
                m_internalKeyField = value;
                InternalKeyFieldProperties = HmModelBuilderDomainLibrary.NewFieldPropertiesObject(value);
            }
        }

        /// <summary>
        /// Prefers the field described by the stored properties; if that does not resolve, falls
        /// back to defaultInternalKeyFieldName on the manager, or to null without a manager.
        /// </summary>
        public void InitializeInternalKeyField(IModelingElementManager elementManager, String defaultInternalKeyFieldName)
        {
            IField internalKeyField = HmModelBuilderDomainLibrary.GetField(elementManager, InternalKeyFieldProperties);
            if (internalKeyField == null)
            {
                if (elementManager == null)
                {
                    InternalKeyField = null;
                }
                else
                {
                    InternalKeyField = elementManager.ModelingElementField(defaultInternalKeyFieldName);
                }
            }
            else
            {
                InternalKeyField = internalKeyField;
            }
        }

        private FieldNameProperties InternalKeyFieldProperties
        {
            get
            {
                return m_internalKeyFieldProperties;
            }
            set
            {
                m_internalKeyFieldProperties = value;
            }
        }

        /// <summary>
        /// Returns the transient value when set, else KeyField; setting null restores the fallback.
        /// WriteFields and Clone do not carry it.
        /// </summary>
        public String GeometryKeyField
        {
            get
            {
                return m_transientGeoKeyField == null ? this.KeyField : m_transientGeoKeyField;
            }
            set
            {
                m_transientGeoKeyField = value;
            }
        }


        /// <summary>
        /// Used by Write as the XML element name.
        /// </summary>
        public virtual String Name
        {
            get
            {
                return "ExternalTableLink";
            }
        }

        public bool IsValid
        {
            get
            {
                return this.ExternalFieldLinks != null;
            }
        }

        public bool UseWhereClause
        {
            get
            {
                return m_useWhereClause;
            }
            set
            {
                m_useWhereClause = value;
            }
        }

        public String WhereClause
        {
            get
            {
                return m_whereClause;
            }
            set
            {
                m_whereClause = value;
            }
        }

        /// <summary>
        /// True for the none marker or a field this link has, compared case-insensitively on the
        /// raw names; needs a non-null field link list.
        /// </summary>
        private bool CanInitializeFromField(String afield)
        {
            if (HmExternalDatabaseLibrary.IsNoneField(afield))
            {
                return true;
            }

            foreach (HmExternalFieldLink actualFieldLink in ExternalFieldLinks)
            {
                if (String.Compare(actualFieldLink.Field, afield, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Clone this object
        /// </summary>
        /// <remarks>
        /// Note that if you override this method, you need to re-declare
        /// your derived class since the return type of this method is object.
        /// </remarks>
        /// <returns>An instance of this class.</returns>
        public virtual object Clone()
        {
            // The runtime type must have a public constructor taking one string; GetConstructor
            // returns null otherwise and the Invoke call then throws.
            Type[] paramts = new Type[1];
            paramts[0] = typeof(string);
            object[] parameters = new object[1];
            parameters[0] = this.m_tableName;

            //Clone may be called on an object derived from HmExternalTableLink. Use
            //reflection to dynamically create the correct type.
            HmExternalTableLink newLink = (HmExternalTableLink)this.GetType().GetConstructor(paramts).Invoke(parameters);
            
            ArrayList newFieldLinks = new ArrayList();
            // Each field link is copied into a new object, so edits to the clone's links do not
            // reach the originals.
            foreach (HmExternalFieldLink flink in this.ExternalFieldLinks)
            {
                HmExternalFieldLink flinkClone = new HmExternalFieldLink();

                flinkClone.Copy(flink);
                newFieldLinks.Add(flinkClone);
            }

            newLink.ExternalFieldLinks = newFieldLinks;
            newLink.IsSelected = this.m_selected;
            newLink.TableLinkType = this.m_tableLinkType;
            newLink.KeyField = this.m_keyfield;
            // The setter builds properties from the field; the next line replaces them with this
            // link's stored properties, so the clone keeps the same lookup description.
            newLink.InternalKeyField = this.m_internalKeyField;
            newLink.InternalKeyFieldProperties = this.m_internalKeyFieldProperties;
            newLink.m_oidfield = this.m_oidfield;
            newLink.ElementType = this.m_elementTypeDefinition.ElementType;
            // The cloned definition replaces the one the ElementType assignment wrote into, so the
            // clone ends with its own copy of the whole definition.
            newLink.ElementTypeDefinition = (HmExternalTableLinkDefinition)this.ElementTypeDefinition.Clone();
            newLink.UseWhereClause = this.m_useWhereClause;
            newLink.WhereClause = this.m_whereClause;
            return newLink;
        }
    }
}
