/*
 * Holds one element type row for i-model publishing: the type ID, the chosen flex table and its
 * path, filter text, selection state, and an optional Feature that carries searchable custom
 * attributes. The row reaches its owning IModelPublishingElementTypeManager for the DomainDataSet
 * when the Feature is built. Write stores the row's current properties as an ElementType XML
 * element. Read places what it reads into a fresh UserSettings object rather than into the row
 * properties, then rebuilds the Feature and its custom attributes.
 */
using Syrofen.Support.Units;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Domain.DataExchange.IModel.MapMobile;
using Syrofen.Domain.DataExchange.IModel.Forms.Application;
using Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI;

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    public class IModelPublishingElementTypeManagerElement : ElementListManagerElementBase, IStorageAtom
    {
        #region Constructors
        public IModelPublishingElementTypeManagerElement(int id, IElementListManager elementListManager)
            : base(id, elementListManager)
        {
        }
        #endregion

        #region INamable Members
        /// <summary>
        /// Label is kept in its own field rather than computed, and starts as an empty string.
        /// </summary>
        public override string Label
        {
            get
            {
                return m_stringLabel; 
            }

            set
            {
                m_stringLabel = value;
            }
        }

        #endregion

        #region Get/Set CustomProperties
        public int DomainElementTypeID
        {
            get { return this.m_domainElementTypeID; }
            set { this.m_domainElementTypeID = value; }
        }
        public string SelectedTable
        {
            get { return this.m_selectedTable; }
            set { this.m_selectedTable = value; }
        }
        public string TablePath
        {
            get { return this.m_tablePath; }
            set { this.m_tablePath = value; }
        }
        public string SelectedTablePath
        {
            get { return this.m_selectedTablePath; }
            set { this.m_selectedTablePath = value; }
        }
        public string SelectedTableFilter
        {
            get { return this.m_selectedTableFilter; }
            set { this.m_selectedTableFilter = value; }
        }
        public string IsFiltered
        {
            get { return this.m_isFiltered; }
            set { this.m_isFiltered = value; }
        }
        /// <summary>
        /// Typed as object because it can hold a FlexTableManagerElement or the localized text that
        /// Initialize stores.
        /// </summary>
        public object FlexTableManagerElement
        {
            get 
            {
                return this.m_flexTableManagerElement; 
            }
            set 
            {
                this.m_flexTableManagerElement = value; 
            }
        }
        
        #endregion

        #region INamable Members
        public string Name
        {
            get { return "IModelPublishingElementTypeManagerElement"; }
        }
        #endregion

        #region Get/Set Properties
        public bool IsSelected
        {
            get { return m_isSelected; }
            set { m_isSelected = value; }
        }
        /// <summary>
        /// Has no setter and stays null until Read runs, so a row built only by Initialize returns
        /// null here.
        /// </summary>
        public IModelPublishingSettingsClass UserSettings
        {
            get { return m_userSettings; }
        }

        public FlexTableType FlexTableType
        {
            get { return m_flexTableType; }
            set { m_flexTableType = value; }
        }

        /// <summary>
        /// Uses as, so a row attached to a different manager type yields null, and the feature and
        /// read code then throw NullReferenceException.
        /// </summary>
        private IModelPublishingElementTypeManager IModelPublishingElementTypeManager
        {
            get { return this.Manager as IModelPublishingElementTypeManager; }
        }
        #endregion
        #region Variables
        private string m_stringLabel = string.Empty;
        private int m_domainElementTypeID;
        private string m_selectedTable;
        private string m_tablePath;
        private string m_isFiltered;
        private object m_flexTableManagerElement;
        private string m_selectedTablePath;
        private string m_selectedTableFilter;
        private bool m_isSelected;
        private IModelPublishingSettingsClass m_userSettings;
        private FlexTableType m_flexTableType = FlexTableType.Default;
        #endregion

        /// <summary>
        /// Null until InitializeFeature succeeds, which needs the type name to exist in the data
        /// set; while it is null, Write records PropertiesSpecified as false.
        /// </summary>
        public IFeature Feature { get; private set; }

        /// <summary>
        /// A Feature is built only if none exists yet and the data set type knows the type name, so
        /// repeat calls do nothing. It receives a flex table property manager. For a new row, the
        /// element type's Label field is also marked as a searchable item through both attribute
        /// factories, in that order.
        /// </summary>
        public void InitializeFeature(string domainElementTypeName, bool isNew)
        {
            if (Feature == null && this.IModelPublishingElementTypeManager.DomainDataSet.DomainDataSetType().DomainElementTypeExists(domainElementTypeName))
            {
                Feature = new Feature(domainElementTypeName);
                Feature.FlexTableProperties = new IModelPublishingSelectedFlexTablePropertyManager(Feature);
                if (isNew)
                {
                    // Looks up the modeling field named Label on the element manager for this
                    // type; the type was checked to exist just above.
                    IField labelField = this.IModelPublishingElementTypeManager.DomainDataSet.DomainElementManager(domainElementTypeName).ModelingElementField("Label");

                    // Set SearchSuggestion=true, Searchable=false
                    SearchableItem searchableItem = new SearchableItem(labelField, Feature, new FeatureProperty(labelField));

                    ICustomAttributeFactory customAttributeFactory = new SearchSuggestionCustomAttributeFactory();
                    Syrofen.Domain.DataExchange.IModel.MapMobile.Library.CustomAttributesHelper.AddCustomAttributeToProperties(Feature, searchableItem, true, customAttributeFactory.CreateCustomAttribute());
                    customAttributeFactory = new SearchableCustomAttributeFactory();
                    Syrofen.Domain.DataExchange.IModel.MapMobile.Library.CustomAttributesHelper.AddCustomAttributeToProperties(Feature, searchableItem, false, customAttributeFactory.CreateCustomAttribute());
                }
            }
        }

        #region IStorageAtom Members

        /// <summary>
        /// Every Read replaces UserSettings with a new object, so settings from an earlier read are
        /// not kept on the row.
        /// </summary>
        public void Read(Syrofen.Support.Storage.IStorageReadStream stream, int version)
        {
            IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)stream;

            m_userSettings = new IModelPublishingSettingsClass();
            m_userSettings.DomainElementTypeID = xmlStream.ReadIntAttribute("ElementTypeID");
            m_userSettings.IsSelected = xmlStream.ReadBooleanAttribute("IsSelected");
            // The stored integer is cast straight to FlexTableType, matching the int that Write
            // emits from the enum.
            m_userSettings.FlexTableType = (FlexTableType) xmlStream.ReadIntAttribute("TableType");
            // This holds the combined path Write produced: the table path, a bar, then the table
            // name.
            m_userSettings.TablePath = xmlStream.ReadStringAttribute("TablePath");

            // The feature must exist before attributes are attached. If the element type is
            // missing, Feature stays null and the attributes are skipped.
            InitializeFeature(StandardDomainElementTypeName.GetStandardDomainElementTypeName(m_userSettings.DomainElementTypeID), false);

            // A missing attribute counts as false, so files without it skip the custom attribute
            // block.
            bool propertiesSpecified = xmlStream.ReadBooleanAttribute("PropertiesSpecified", false);
            if (propertiesSpecified)
            {
                xmlStream.NextContentNode();
                if (xmlStream.Name == "CustomAttributes")
                {
                    // Walks content nodes until the closing CustomAttributes element or until
                    // NextContentNode returns false, so definitions are picked up wherever they
                    // sit inside the block.
                    while (xmlStream.NextContentNode())
                    {
                        if (xmlStream.Name == "CustomAttributes" && xmlStream.NodeType == System.Xml.XmlNodeType.EndElement)
                            break;

                        if (xmlStream.Name == "CustomAttributeDefinition")
                        {
                            // Rebuilds the descriptor written by Write; missing names default to
                            // empty strings.
                            Syrofen.Domain.DomainFieldType domainFieldType = (Syrofen.Domain.DomainFieldType)xmlStream.ReadIntAttribute("DomainFieldType", 1);
                            string fieldName = xmlStream.ReadStringAttribute("FieldName", string.Empty);
                            string descriptor1 = xmlStream.ReadStringAttribute("Descriptor1", string.Empty);
                            string descriptor2 = xmlStream.ReadStringAttribute("Descriptor2", string.Empty);

                            Syrofen.Domain.FieldDescriptor fieldDescriptor = new Syrofen.Domain.FieldDescriptor(domainFieldType, fieldName, descriptor1, descriptor2);
                            IField field = Syrofen.Domain.FieldLibrary.GetFieldFromPersistantData(this.IModelPublishingElementTypeManager.DomainDataSet, fieldDescriptor);
                            // A field that can no longer be resolved, or a missing Feature, skips
                            // the definition quietly instead of failing the whole read.
                            if (field != null && Feature != null)
                            {
                                SearchableItem searchableItem = 
                                    new SearchableItem(field, Feature, new FeatureProperty(field));

                                // set SearchSuggestion=true, Searchable=false
                                ICustomAttributeFactory customAttributeFactory = new SearchSuggestionCustomAttributeFactory();
                                Syrofen.Domain.DataExchange.IModel.MapMobile.Library.CustomAttributesHelper.AddCustomAttributeToProperties(Feature, searchableItem, true, customAttributeFactory.CreateCustomAttribute());
                                customAttributeFactory = new SearchableCustomAttributeFactory();
                                Syrofen.Domain.DataExchange.IModel.MapMobile.Library.CustomAttributesHelper.AddCustomAttributeToProperties(Feature, searchableItem, false, customAttributeFactory.CreateCustomAttribute());
                            }
                        }
                    }
                }
                // Runs whether or not a CustomAttributes node was found.
                xmlStream.NextContentNode();
            }
        }

        /// <summary>
        /// Writes one ElementType element per row; the manager's Write calls this for each row in
        /// order.
        /// </summary>
        public void Write(Syrofen.Support.Storage.IStorageWriteStream astream)
        {
            IStorageXmlWriteStream XmlStream = (IStorageXmlWriteStream)astream;

            XmlStream.WriteStartElement("ElementType");

            XmlStream.WriteAttribute("ElementTypeID", this.m_domainElementTypeID);
            XmlStream.WriteAttribute("IsSelected", this.m_isSelected);
            XmlStream.WriteAttribute("TableType", (int) this.m_flexTableType);
            // The saved path joins the table path and the selected table with a bar when a table
            // path is set. For example, path A and table B give A|B, and an empty path gives just
            // B.
            string path = string.Empty;
            if (this.m_tablePath != string.Empty)
                path = m_tablePath + "|" + this.m_selectedTable;
            else
                path = this.m_selectedTable;
            XmlStream.WriteAttribute("TablePath", path.ToString());

            if (Feature != null)
            {
                XmlStream.WriteAttribute("PropertiesSpecified", Feature.PropertiesSpecified);
                if (Feature.PropertiesSpecified)
                {
                    XmlStream.WriteStartElement("CustomAttributes");
                    // The try/finally blocks close each started element even if a field lookup
                    // throws, so every start element gets its end element.
                    try
                    {
                        foreach (IFeatureProperty featureProperty in Feature.Properties)
                        {
                            // Only properties that carry custom attributes are written; each is
                            // stored as a field descriptor so Read can resolve it again through
                            // FieldLibrary.
                            if (featureProperty.CustomAttributesSpecified)
                            {
                                XmlStream.WriteStartElement("CustomAttributeDefinition");
                                try
                                {
                                    Syrofen.Domain.FieldDescriptor fieldDescriptor = Syrofen.Domain.FieldLibrary.GetPersistantDataForField(featureProperty.Field);
                                    XmlStream.WriteAttribute("DomainFieldType", (int)fieldDescriptor.DomainFieldType);
                                    XmlStream.WriteAttribute("FieldName", fieldDescriptor.FieldName);
                                    XmlStream.WriteAttribute("Descriptor1", fieldDescriptor.Descriptor1);
                                    XmlStream.WriteAttribute("Descriptor2", fieldDescriptor.Descriptor2);
                                    // Searchable is written as true for every definition.
                                    XmlStream.WriteAttribute("Searchable", true);
                                }
                                finally
                                {
                                    XmlStream.WriteEndElement();
                                }
                            }
                        }
                    }
                    finally
                    {
                        XmlStream.WriteEndElement();
                    }
                }
            }
            else
            {
                XmlStream.WriteAttribute("PropertiesSpecified", false);
            }
            XmlStream.WriteEndElement();
        }
        #endregion
    }
}
