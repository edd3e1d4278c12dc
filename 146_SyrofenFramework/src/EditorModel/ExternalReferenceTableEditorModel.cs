/*
 * Drives a table of external references (embedded sticky objects) with four columns: owner type,
 * owner, link and description. The rows are the element ids chosen by InitializeElementIds: all
 * elements of the manager, or, when a positive domain element id is given, only those attached to
 * that element. Fields are created lazily and wrapped in field definitions. Owner type and owner
 * are pick-only choices drawn from the domain data set, and the owner list depends on the row's
 * owner type. Rows can be edited but not added or removed, and column width is the only layout
 * change allowed.
 */
namespace Syrofen.Framework.EditorModel
{
    using System.Diagnostics.CodeAnalysis;
    using System;
    using System.Collections;
    using System.Globalization;

    using Domain;

    using Framework;
    using Framework.Adapting;
    using Framework.Application;
    using Framework.Manager;
    using Framework.Support;

    using ProjectWiseFacade;

    using Support;
    using Syrofen.Support.Support;

    public class ExternalReferenceTableEditorModel : DomainElementEditorModelBase, ITableEditorModel
    {
        #region Constructors

        /// <summary>
        /// Passes 0 as the domain element id, which turns filtering off, so the table shows every
        /// element of the manager.
        /// </summary>
        public ExternalReferenceTableEditorModel(string name, int elementTypeId, IEmbeddedStickyObjectManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undoManager, IDomainProject project) : this(name, elementTypeId, manager, npm, channel, undoManager, project, 0) { }

        public ExternalReferenceTableEditorModel(string name, int elementTypeId, IEmbeddedStickyObjectManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undoManager, IDomainProject project, int domainElementId)
            : base(name, elementTypeId, manager, npm, channel, undoManager, project)
        {
            // Must be set before InitializeElementIds, which reads it through
            // FilterOnDomainElementID to decide which ids become rows.
            m_domainElementId = domainElementId;
            this.InitializeElementIds();
        }
        #endregion

        #region ITableEditorModel members.

        public bool SupportsSorting
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public IList ColumnDefinitions
        {
            get
            {
                // Leave m_listColumnDefinitions defer creation in case somebody needs it.
                if (m_listColumnDefinitions == null)
                {
                    // The field is assigned before InitializeColumnDefinitions runs because that
                    // method adds through this same property; with the field still null it would
                    // re-enter this branch without end.
                    m_listColumnDefinitions = new ArrayList(3);
                    this.InitializeColumnDefinitions();
                }
                return m_listColumnDefinitions;
            }
        }

        public string GetRowLabelAt(int aindex)
        {
            // Fetches the owner type value for this row's element and uses it as the label when it
            // is a string; otherwise, or when nothing comes back, the row index in invariant text
            // is used, so row 3 is labelled "3".
            HmIDCollection idCollection = new HmIDCollection(1);

            int elementId = this.ElementIdAt(aindex);
            idCollection.Add(elementId);
            IDictionary dictionary = this.OwnerTypeField.GetValues(idCollection);
            if (dictionary != null && 1 <= dictionary.Count)
            {
                IDictionaryEnumerator iter = dictionary.GetEnumerator();
                iter.MoveNext();
                string aostr = iter.Value as string;
                return aostr == null ?
                    aindex.ToString(CultureInfo.InvariantCulture) :
                    aostr;
            }
            return aindex.ToString(CultureInfo.InvariantCulture);
        }

        public override bool AllowNew
        {
            get { return false; }
        }

        public override bool AllowEdit
        {
            get { return true; }
        }

        public override bool AllowRemove
        {
            get { return false; }
        }
        #endregion ITableEditorModel members.

        #region ExternalReferenceTableEditorModel accessors.

        [SuppressMessage("Microsoft.Design",
            "CA1024:UsePropertiesWhereAppropriate",
            Justification = "We do not want to return syncFileProxy unless we know that it is a local file of an external reference, " +
            "and to verify this we must perform an expensive disk operation.")]
        public IFileProxy GetFileProxyAt(int position)
        {
            // The element is looked up through ElementIdAt, so the position follows the table row
            // even with domain element filtering on.
            IModelingElement moe = this.Manager.Element(this.ElementIdAt(position));
            // The connection string is tried first; when it is null or empty, the full path is
            // read instead.
            IField field = ((IEmbeddedStickyObjectManager)this.Manager).EmbeddedStickyObjectField("HMIEmbeddedStickyObjectConnectionString");
            string fileLocation = (string)field.GetValue(moe.Id);
            if (fileLocation == null || fileLocation.Length == 0)
            {
                field = ((IEmbeddedStickyObjectManager)this.Manager).EmbeddedStickyObjectField("HMIEmbeddedStickyObjectFullPath");
                fileLocation = (string)field.GetValue(moe.Id);
                // The local path is wrapped and serialized, so both branches end with a serialized
                // form that FileProxyFactory.CreateAndDeserialize turns back into a proxy.
                IFileProxy proxy = new LocalFileProxy(fileLocation, true);
                fileLocation = proxy.Serialize();
            }

            IFileProxy syncFileProxy = FileProxyFactory.CreateAndDeserialize(fileLocation, false, false);
            return syncFileProxy;
        }

        public string GetDescriptionAt(int position)
        {
            IModelingElement moe = this.Manager.Elements()[position];
            // The description is read by the row's element id, and a null value comes back as an
            // empty string rather than null.
            object val = DescriptionField.GetValue(this.ElementIdAt(position));
            if (val == null)
            {
                return string.Empty;
            }
            else
            {
                return (string)val;
            }
        }
        #endregion ExternalReferenceTableEditorModel accessors.

        #region ExternalReferenceTableEditorModel members

        protected int DomainElementID
        {
            get
            {
                return m_domainElementId;
            }
        }

        protected bool FilterOnDomainElementID
        {
            get
            {
                // Any id above zero turns filtering on; zero and negative ids show all elements.
                return DomainElementID > 0;
            }
        }
        #endregion ExternalReferenceTableEditorModel members

        #region DomainElementEditorModelBase Overrides

        protected override void InitializeFieldDefinitions()
        {
            Hashtable supportedAttributes = this.SupportedAttributeMap();

            // Cleared first so that calling this again rebuilds the four definitions instead of
            // adding duplicates.
            this.FieldDefinitions.Clear();

            // Ownertype
            IFieldDefinition fieldDefinition = new ChoiceDomainFieldDefinition(this, OwnerTypeField, OwnerTypeField.Name, OwnerTypeField.DefaultValue);
            ChoiceDomainFieldDefinition ctfd = (ChoiceDomainFieldDefinition)fieldDefinition;
            // Owner type choices are DictionaryEntry pairs of type id to label, so the label
            // (Value) is shown and the id (Key) is stored.
            ctfd.ChoicesDelegate = this.AvailableOwnerTypes;
            ctfd.ChoiceDisplayMember = "Value";
            ctfd.ChoiceValueMember = "Key";
            ctfd.PickOnly = true;
            this.FieldDefinitions.Add(fieldDefinition);

            // Owner.
            fieldDefinition = new ChoiceDomainFieldDefinition(this, OwnerField, OwnerField.Name, OwnerField.DefaultValue);
            ctfd = (ChoiceDomainFieldDefinition)fieldDefinition;
            // The owner list depends on the owner type set in the same row; see AvailableOwners.
            ctfd.ChoicesDelegate = this.AvailableOwners;
            ctfd.ChoiceDisplayMember = "Value";
            ctfd.ChoiceValueMember = "Key";
            ctfd.PickOnly = true;
            this.FieldDefinitions.Add(fieldDefinition);

            // Link.
            fieldDefinition = new DomainFieldDefinition(this, FullPathField, "AddExternalReferenceData.FileString", FullPathField.DefaultValue);
            this.FieldDefinitions.Add(fieldDefinition);

            // Description.
            fieldDefinition = new DomainFieldDefinition(this, DescriptionField, "AddExternalReferenceData.Description", string.Empty);
            this.FieldDefinitions.Add(fieldDefinition);
        }

        protected override void InitializeElementIds()
        {
            if (this.FilterOnDomainElementID)
            {
                // Only the references attached to the given domain element become rows; a null
                // result becomes an empty collection, so the table shows no rows instead of
                // failing.
                HmIDCollection elementIdCollection = DomainDataSet.EmbeddedStickyObjectManager.ElementIDs(this.DomainElementID);

                // Guard against bad input from EmbeddedStickyObjManager method.
                this.ElementIds = elementIdCollection == null ? new HmIDCollection() : elementIdCollection;
            }
            else
            {
                this.ElementIds = this.Manager.ElementIDs();
            }
            // InitializePosition runs after ElementIds is replaced, in either branch.
            this.InitializePosition();
        }
        #endregion DomainElementEditorModelBase Overrides

        #region ExternalReferenceTableEditorModel Helper Methods

        protected void InitializeColumnDefinitions()
        {
            // Each column finds its field definition by name, and all four use the same width
            // value of 10; the order of these calls is the column order.
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("AddExternalReferenceData.OwnerType"), 10));
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("AddExternalReferenceData.Owner"), 10));
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("AddExternalReferenceData.FileString"), 10));
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("AddExternalReferenceData.Description"), 10));
        }

        private IDomainDataSet DomainDataSet
        {
            get { return this.Manager.DomainDataSet; }
        }

        private IDictionary OwnerTypeIdToOwnerTypeLabelMap
        {
            get { return this.m_ownerTypeIdToOwnerTypeLabelMap; }
            set { this.m_ownerTypeIdToOwnerTypeLabelMap = value; }
        }

        private IEditField DescriptionField
        {
            get
            {
                if (m_descriptionField == null)
                {
                    m_descriptionField = this.NewDescriptionField();
                }
                return m_descriptionField;
            }
        }

        private IEditField OwnerField
        {
            get
            {
                if (m_ownerField == null)
                {
                    m_ownerField = this.NewOwnerField();
                }
                return m_ownerField;
            }
        }

        private IEditField FullPathField
        {
            get
            {
                if (m_fullPathField == null)
                {
                    m_fullPathField = this.NewFullPathField();
                }
                return m_fullPathField;
            }
        }

        private IEditField OwnerTypeField
        {
            get
            {
                if (m_ownerTypeField == null)
                {
                    m_ownerTypeField = this.NewOwnerTypeField();
                }
                return m_ownerTypeField;
            }
        }

        private IList AvailableOwnerTypes(IFieldDefinition fieldDefinition, int position)
        {
            // The type map is built on first use and cached for later calls.
            if (this.OwnerTypeIdToOwnerTypeLabelMap == null)
            {
                this.OwnerTypeIdToOwnerTypeLabelMap = this.GetTypeIdToLabelMapping();
            }

            // Copying a dictionary into an ArrayList gives one DictionaryEntry per type; a type
            // with id 5 and label "A" becomes an entry with Key 5 and Value "A".
            ArrayList choiceList = new ArrayList(this.OwnerTypeIdToOwnerTypeLabelMap);

            return choiceList;
        }

        private IDictionary GetTypeIdToLabelMapping()
        {
            DomainElementTypeCollection typeCollection = this.DomainDataSet.DomainDataSetType().DomainElementTypes();
            // Hashtable.Add throws on a repeated key, so two types with the same id would stop the
            // map from being built.
            IDictionary map = new Hashtable(typeCollection.Count);
            for (int i = 0; i < typeCollection.Count; ++i)
            {
                IDomainElementType element = typeCollection[i];
                map.Add(element.Id, element.Label);
            }
            return map;
        }

        private IList AvailableOwners(IFieldDefinition fieldDefinition, int id)
        {
            IModelingElement moe = this.Manager.Element(id);
            // 1) Get the domain element that is the owner type.
            object val = OwnerTypeField.GetValue(id);
            if (val == null)
            {
                return new ArrayList();
            }
            int ownerTypeId = (int)val;

            // 2) Get all instances of that type
            IDomainElementManager manager = this.DomainDataSet.DomainElementManager(ownerTypeId);

            IField field = manager.ModelingElementField("Label");
            IDictionary map = field.GetValues();

            ArrayList valueList = new ArrayList(map.Count);
            foreach (DictionaryEntry entry in map)
            {
                valueList.Add(entry);
            }
            return valueList;
        }

        private IEditField NewDescriptionField()
        {
            // The description column reads and writes the element's Notes field through the
            // adapter.
            ExternalReferenceFieldAdapter temp = new ExternalReferenceFieldAdapter((IEditField)Manager.ModelingElementField("Notes"), "description", String.Empty);
            return temp;
        }

        private IEditField NewOwnerField()
        {
            ExternalReferenceOwnerField field = new ExternalReferenceOwnerField("AddExternalReferenceData.Owner", "owner", "Owner", null, DomainDataSet);
            return field;
        }

        private IEditField NewFullPathField()
        {
            // The link column is backed by the same full path field that GetFileProxyAt falls back
            // to.
            ExternalReferenceFieldAdapter temp = new ExternalReferenceFieldAdapter((IEditField)Manager.ModelingElementField("HMIEmbeddedStickyObjectFullPath"), "link", String.Empty);
            return temp;
        }

        private IEditField NewOwnerTypeField()
        {
            // Owner and owner type are computed fields built on the domain data set, not adapters
            // over a manager field.
            ExternalReferenceOwnerTypeField field = new ExternalReferenceOwnerTypeField("AddExternalReferenceData.OwnerType", "ownerType", "OwnerType", null, DomainDataSet);
            return field;
        }
        #endregion ExternalReferenceTableEditorModel Helper Methods

        #region ExternalReferenceTableEditorModel Fields

        /// <summary>
        /// Stays null until ColumnDefinitions is first read.
        /// </summary>
        private IList m_listColumnDefinitions = null;                   // Defer creation of this list until access is needed.
        private IDictionary m_ownerTypeIdToOwnerTypeLabelMap;

        private IEditField m_descriptionField;
        private IEditField m_ownerField;
        private IEditField m_fullPathField;
        private IEditField m_ownerTypeField;
        private int m_domainElementId;

        #endregion
    }
}
