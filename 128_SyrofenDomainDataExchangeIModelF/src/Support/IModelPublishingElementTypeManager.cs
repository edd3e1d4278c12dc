/*
 * Keeps one row per domain element type for i-model publishing and stores publishing options
 * beside them. Initialize fills the rows from the data set's ordered element type IDs and records
 * the resulting collection so ResetFilterSort can restore it after filtering. Row values are read
 * and written by position through typed get/set pairs. Read and Write persist the options as XML
 * attributes and hand each row to its own storage methods. OpenFromFile and SaveToFile pick a file
 * in the user's local settings directory and pass this manager to an IModelPublishingSerializer.
 * DomainDataSet must be set before Initialize, Read or row feature set-up.
 */
using System;
using System.IO;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Domain.DataExchange.IModel.Forms.Application;

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    public class IModelPublishingElementTypeManager : ElementListManagerBase, IDisconnectedElementManager, Syrofen.Domain.ISelectableManager, Syrofen.Support.Storage.IStorageElement
    {
        #region Constructor
        public IModelPublishingElementTypeManager()
            : base(4)
        {
        }
        #endregion

        #region Methods

        // set-up any ElementManager specific stuff.
        protected override void InitializeNewElement(int position)
        {
        }

        /// <summary>
        /// Clears the base class's supported field collection and rebuilds it with the five
        /// publishing fields, so repeated calls never duplicate fields.
        /// </summary>
        protected override void InitializeSupportedFields()
        {
            SupportedFields().Clear();
            InitializeFieldCollection();
        }

        /// <summary>
        /// Each new row gets the next ID from the base class and a back reference to this manager,
        /// which the row uses to reach DomainDataSet.
        /// </summary>
        protected override IElementListManagerElement NewElement()
        {
            return new IModelPublishingElementTypeManagerElement(GetNextID(), this);
        }

        /// <summary>
        /// Holds the collection captured by Initialize; the setter ignores null, so a null
        /// assignment keeps the previous snapshot for ResetFilterSort.
        /// </summary>
        protected ElementListManagerElementCollection UnalteredElementCollection
        {
            get { return m_unalteredElementCollection; }
            set { if (value != null) m_unalteredElementCollection = value; }
        }

        #region Get/Set Properties
        /// <summary>
        /// Each accessor in this region casts the element at the given position to
        /// IModelPublishingElementTypeManagerElement and touches one of its properties. The
        /// position must be within the current element count, and an element of another type throws
        /// InvalidCastException.
        /// </summary>
        public int GetDomainElementTypeId(int position)
        {
            IModelPublishingElementTypeManagerElement listManagerElement = (IModelPublishingElementTypeManagerElement)ElementAt(position);
            return listManagerElement.DomainElementTypeID;
        }
        public string GetSelectedTableId(int position)
        {
            IModelPublishingElementTypeManagerElement listManagerElement = (IModelPublishingElementTypeManagerElement)ElementAt(position);
            return listManagerElement.SelectedTable;
        }
        public string GetIfFiltered(int position)
        {
            IModelPublishingElementTypeManagerElement listManagerElement = (IModelPublishingElementTypeManagerElement)ElementAt(position);
            return listManagerElement.IsFiltered;
        }
        /// <summary>
        /// The stored value can be a FlexTableManagerElement or, after Initialize, the localized
        /// all-properties text, so callers must test its type before use.
        /// </summary>
        public object GetFlexTableManagerElement(int position)
        {
            IModelPublishingElementTypeManagerElement listManagerElement = (IModelPublishingElementTypeManagerElement)ElementAt(position);
            if (listManagerElement.FlexTableManagerElement is FlexTableManagerElement)
            {
                return (FlexTableManagerElement)listManagerElement.FlexTableManagerElement;
            }
            else
            {
                return  listManagerElement.FlexTableManagerElement;
            }
        }
        public string GetTablePath(int position)
        {
            IModelPublishingElementTypeManagerElement listManagerElement = (IModelPublishingElementTypeManagerElement)ElementAt(position);
            return listManagerElement.TablePath;
        }
        public string GetSelectedTablePath(int position)
        {
            IModelPublishingElementTypeManagerElement listManagerElement = (IModelPublishingElementTypeManagerElement)ElementAt(position);
            return listManagerElement.SelectedTablePath;
        }
        public string GetSelectedTableFilter(int position)
        {
            IModelPublishingElementTypeManagerElement listManagerElement = (IModelPublishingElementTypeManagerElement)ElementAt(position);
            return listManagerElement.SelectedTableFilter;
        }
        public void SetIsSelected(int position, bool isSelected)
        {
            IModelPublishingElementTypeManagerElement listManagerElement = (IModelPublishingElementTypeManagerElement)ElementAt(position);
            listManagerElement.IsSelected = isSelected;
        }

        public void SetDomainElementTypeId(int position, int domainElementTypeId)
        {
            IModelPublishingElementTypeManagerElement listManagerElement = (IModelPublishingElementTypeManagerElement)ElementAt(position);
            listManagerElement.DomainElementTypeID = domainElementTypeId;
        }
        /// <summary>
        /// Delegates to the row, which creates its Feature only once and only when the named
        /// element type exists in the data set.
        /// </summary>
        public void InitializeFeature(int position, string domainElementTypeName, bool isNew)
        {
            IModelPublishingElementTypeManagerElement listManagerElement = (IModelPublishingElementTypeManagerElement)ElementAt(position);
            listManagerElement.InitializeFeature(domainElementTypeName, isNew);
        }
        public void SetSelectedTable(int position, string selectedTable)
        {
            IModelPublishingElementTypeManagerElement listManagerElement = (IModelPublishingElementTypeManagerElement)ElementAt(position);
            listManagerElement.SelectedTable = selectedTable;
        }
        public void SetSelectedTableType(int position, FlexTableType flexTableType)
        {
            IModelPublishingElementTypeManagerElement listManagerElement = (IModelPublishingElementTypeManagerElement)ElementAt(position);
            listManagerElement.FlexTableType = flexTableType;
        }
        public void SetIfFiltered(int position, string isFiltered)
        {
            IModelPublishingElementTypeManagerElement listManagerElement = (IModelPublishingElementTypeManagerElement)ElementAt(position);
            listManagerElement.IsFiltered = isFiltered;
        }
        public void SetTablePath(int position, string path)
        {
            IModelPublishingElementTypeManagerElement listManagerElement = (IModelPublishingElementTypeManagerElement)ElementAt(position);
            listManagerElement.TablePath = path;
        }
        public void SetSelectedTablePath(int position, string selectedTablePath)
        {
            IModelPublishingElementTypeManagerElement listManagerElement = (IModelPublishingElementTypeManagerElement)ElementAt(position);
            listManagerElement.SelectedTablePath = selectedTablePath;
        }
        public void SetSelectedTableFilter(int position, string selectedTableFilter)
        {
            IModelPublishingElementTypeManagerElement listManagerElement = (IModelPublishingElementTypeManagerElement)ElementAt(position);
            listManagerElement.SelectedTableFilter = selectedTableFilter;
        }
        public void SetFlexTableManagerElement(int position, object element)
        {
            IModelPublishingElementTypeManagerElement listManagerElement = (IModelPublishingElementTypeManagerElement)ElementAt(position);
            listManagerElement.FlexTableManagerElement = element;
        }
        #endregion
        #region Initialize Method
        /// <summary>
        /// Rows follow the order of the data set's element type IDs. A row is added only while
        /// Count is below the number of IDs, so a second call reuses existing rows and passes isNew
        /// false. For example, 3 IDs on an empty manager add 3 rows, each with isNew true.
        /// </summary>
        public void Initialize()
        {
            HmIDCollection idCollection = DomainElementTypeLibrary.GetOrderedDomainElementTypeIDs(DomainDataSet);
            ElementListManagerElementCollection beforeID;

            for (int i = 0; i < idCollection.Count; i++)
            {
                bool isNewLmElem = false;
                if (Count < idCollection.Count) 
                {
                    Add(); 
                    isNewLmElem = true;
                }

                // Every row is reset to the defaults below: selected, the localized all-properties
                // table and flex table element, an empty table path, the localized not-filtered
                // text and the Default table type.
                InitializeFeature(i, StandardDomainElementTypeName.GetStandardDomainElementTypeName(idCollection[i]), isNewLmElem);
                SetDomainElementTypeId(i, idCollection[i]);
                SetIsSelected(i, true);
                SetSelectedTable(i, TextManager.Current["allProperties"]);
                SetTablePath(i, string.Empty);
                SetIfFiltered(i, TextManager.Current["FilterFalse"]);
                SetFlexTableManagerElement(i, TextManager.Current["allProperties"]);
                SetSelectedTableType(i, FlexTableType.Default);

            }
            // The current element collection is kept as the baseline that ResetFilterSort puts
            // back after a filter or sort.
            beforeID = Elements();
            UnalteredElementCollection = beforeID;
        }

        #endregion

        #region IListManager Members
        public object Add(object[] aarrayArgs)
        {
            return null;
        }

        #endregion

        #region IStorageAtom Members

        /// <summary>
        /// Commit saves nothing and always reports 1.
        /// </summary>
        public int Commit()
        {
            return 1;
        }

        public void PostRead()
        {
        }

        /// <summary>
        /// Reads the attributes Write emits, then one child node per row. Each row reads its own
        /// settings. If their element type ID is known to the data set, the settings are added to
        /// UserSettings. Otherwise they are reset to ID -1, the Default type, selected and an empty
        /// path, and are not added.
        /// </summary>
        public void Read(IStorageReadStream stream, int version)
        {
            IStorageXmlReadStream xmlRs = (IStorageXmlReadStream)stream;

            IList myList = Elements();

            xmlRs.ReadStringAttribute("IModelPublishingElementTypeManager");
            int count = xmlRs.ReadIntAttribute("Count", 0);

            Selections = xmlRs.ReadIntAttribute("ElementsToPublish");
            PublishBasedOnActiveFlexTableFilter = xmlRs.ReadBooleanAttribute("PublishBasedOnActiveFlexTableFilter");
            ExcludeInactiveElements = xmlRs.ReadBooleanAttribute("ExcludeInactiveElements");
            ThreeD = xmlRs.ReadBooleanAttribute("ThreeD");
            SelectionSetName = xmlRs.ReadStringAttribute("SelectionSetName");

            // The cursor moves to the first child only when rows exist, and after each row it
            // moves on to the next content node.
            if (count > 0)
            {
                xmlRs.NextContentNode();
            }
            for (int i = 0; i < count; i++)
            {
                // Add creates the row before it is read, so a file with Count 3 adds three rows.
                Add();
                ((IStorageAtom)myList[i]).Read(stream, version);
                int index = CheckIfDomainElementTypeExists(((IModelPublishingElementTypeManagerElement)myList[i]).UserSettings.DomainElementTypeID);
                if (index != -1)
                {
                    UserSettings.Add(((IModelPublishingElementTypeManagerElement)myList[i]).UserSettings);
                }
                else
                {
                    ((IModelPublishingElementTypeManagerElement)myList[i]).UserSettings.DomainElementTypeID = index;
                    ((IModelPublishingElementTypeManagerElement)myList[i]).UserSettings.FlexTableType = FlexTableType.Default;
                    ((IModelPublishingElementTypeManagerElement)myList[i]).UserSettings.IsSelected = true;
                    ((IModelPublishingElementTypeManagerElement)myList[i]).UserSettings.TablePath = string.Empty;
                }
                xmlRs.NextContentNode();
            }
        }

        /// <summary>
        /// Writes Count and the five publishing options as attributes of the current node, then
        /// lets each row write its own ElementType child element.
        /// </summary>
        public void Write(IStorageWriteStream stream)
        {
            IStorageXmlWriteStream xmlWs = (IStorageXmlWriteStream)stream;
            IList myList = Elements();
            xmlWs.WriteAttribute("Count", Count);
            xmlWs.WriteAttribute("ElementsToPublish", Selections);
            xmlWs.WriteAttribute("PublishBasedOnActiveFlexTableFilter", PublishBasedOnActiveFlexTableFilter);
            xmlWs.WriteAttribute("ExcludeInactiveElements", ExcludeInactiveElements);
            xmlWs.WriteAttribute("ThreeD", ThreeD);
            xmlWs.WriteAttribute("SelectionSetName", SelectionSetName);
            for (int i = 0; i < Count; i++)
            {
                ((IStorageAtom)myList[i]).Write(stream);
            }
        }

        #endregion

        #region IDelayedDomainElementManager Members

        /// <summary>
        /// Neither data readers nor validation are available for this manager; both this call and
        /// Validate throw NotSupportedException.
        /// </summary>
        public IFieldCollectionDataReader GetDataReader(string queryName, FieldTypeCollection fields, IDictionary parametersMap)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Drops the cached filtered IDs and the supported fields, and puts back the element
        /// collection recorded by Initialize.
        /// </summary>
        public void ResetFilterSort()
        {
            m_idsFilteredSorted = null;
            m_supportedFields = null;

            m_elementCollection = UnalteredElementCollection;
        }

        /// <summary>
        /// If both contexts are null there is no filter or sort, so the state is reset and null is
        /// returned. If both are given and the filter is empty, the state is also reset, and null
        /// is returned only when the sort is empty as well. Otherwise the query runs on the IDs
        /// from GetElementIDs and the result is cached as the new filtered set, which later queries
        /// then narrow.
        /// </summary>
        public IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
        {
            if (sortContextCollection == null && filterContextCollection == null)
            {
                ResetFilterSort();
                return null;
            }

            if (sortContextCollection != null && filterContextCollection != null)
            {
                if (filterContextCollection.Count == 0)
                {
                    ResetFilterSort();

                    if (sortContextCollection.Count == 0) return null;
                }
            }

            FilterSortLibrary filterSortLibrary = new FilterSortLibrary();

            // this might be unnecessary, but limit this query to the ids of this manager.
            filterContextCollection.IdsToFilter = GetElementIDs();

            IHmIDDelayedCollection idsFilteredSorted = filterSortLibrary.SelectElementIDsWithDataView(filterContextCollection, sortContextCollection);

            // The delayed collection is cast to HmIDCollection, so the filter library must return
            // that concrete type or this throws InvalidCastException.
            m_idsFilteredSorted = (HmIDCollection)idsFilteredSorted;

            return idsFilteredSorted;
        }

        /// <summary>
        /// Returns the cached filtered IDs when present; otherwise it returns the row positions 0
        /// to Count minus one, for example {0, 1, 2} for three rows.
        /// </summary>
        private HmIDCollection GetElementIDs()
        {
            if (m_idsFilteredSorted != null) return m_idsFilteredSorted;

            HmIDCollection idCollection = new HmIDCollection(Count);

            for (int i = 0; i < Count; i++)
            {
                idCollection.Add(i);
            }

            return idCollection;
        }

        public void Validate(FilterContextCollection filterContextCollection)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Exposes the cached filter result directly; assigning it changes which IDs the next
        /// SelectElementIDs starts from.
        /// </summary>
        public HmIDCollection FilteredSorted
        {
            get { return m_idsFilteredSorted; }
            set { m_idsFilteredSorted = value; }
        }
        #endregion
        #region IStorageElement Members

        public System.Type ElementType
        {
            get { return typeof(IModelPublishingElementTypeManagerElement); }
        }

        public virtual int Id
        {
            get { return 46; }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        public int Version
        {
            get { return 2; }
        }
        #endregion
        #region INamable Members

        public virtual string Name
        {
            get { return "IModelPublishingElementTypeManager"; }
        }

        #endregion

        #region Variables
        private FieldCollection m_fieldCollection;
        private HmIDCollection m_idsFilteredSorted;
        private ElementListManagerElementCollection m_unalteredElementCollection;

        private ArrayList m_userSettings = new ArrayList();

        private int m_selections;
        private bool m_publishBasedOnActiveFlexTableFilter;
        private bool m_excludeInactiveElements;
        private bool m_threeD;
        private string m_selectionSetName = string.Empty;
        private IDomainDataSet m_domainDataSet;
        #endregion
        #region Properties
        /// <summary>
        /// Collects the per-row settings that Read accepted because their element type exists; Read
        /// only adds to this list.
        /// </summary>
        public ArrayList UserSettings
        {
            get { return m_userSettings; }
            set { m_userSettings = value; }
        }
        /// <summary>
        /// Persisted under the attribute name ElementsToPublish.
        /// </summary>
        public int Selections
        {
            get { return m_selections; }
            set { m_selections = value; }
        }
        public bool PublishBasedOnActiveFlexTableFilter
        {
            get { return m_publishBasedOnActiveFlexTableFilter; }
            set { m_publishBasedOnActiveFlexTableFilter = value; }
        }
        public bool ExcludeInactiveElements
        {
            get { return m_excludeInactiveElements; }
            set { m_excludeInactiveElements = value; }
        }
        public bool ThreeD
        {
            get { return m_threeD; }
            set { m_threeD = value; }
        }
        public string SelectionSetName
        {
            get { return m_selectionSetName; }
            set { m_selectionSetName = value; }
        }
        /// <summary>
        /// Needed by Initialize, by Read through CheckIfDomainElementTypeExists, and by each row's
        /// InitializeFeature.
        /// </summary>
        public IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
            set { m_domainDataSet = value; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Field order is element type, selected table label, table path, filter state and flex
        /// table element; each field is given this manager.
        /// </summary>
        private void InitializeFieldCollection()
        {
            m_fieldCollection = new FieldCollection();
            m_fieldCollection.Add(new IModelPublishingElementTypeField(this));
            m_fieldCollection.Add(new IModelPublishingSelectedTableLabelField(this));
            m_fieldCollection.Add(new IModelPublishingTablePathField(this));
            m_fieldCollection.Add(new IModelPublishingIsFilteredField(this));
            m_fieldCollection.Add(new IModelPublishingFlexTableManagerElementField(this));
            m_supportedFields = m_fieldCollection;
        }

        #endregion
        private const string FILENAME = "IModelPublishing.xml";
       
        /// <summary>
        /// Combines the directory with GetFilename, so a subclass can change the file name by
        /// overriding GetFilename.
        /// </summary>
        protected string GetDefaultFilename(string userLocalDirectory)
        {
            return Path.Combine(userLocalDirectory, GetFilename());
        }

        protected virtual string GetFilename()
        {
            return FILENAME;
        }
        /// <summary>
        /// In Excel mode the file name becomes the directory, a backslash, the base name, the
        /// localized export suffix text and the extension. The method returns whatever manager the
        /// serializer exposes after deserializing.
        /// </summary>
        public IModelPublishingElementTypeManager OpenFromFile(IDomainProject domainProject, ExportMode exportMode)
        {
            string modelName = this.GetDefaultFilename(domainProject.ProjectManager.ApplicationModel.Description.LocalUserSettingsDirectory);
            if (exportMode == ExportMode.Excel)
                modelName = Path.GetDirectoryName(modelName) + "\\" + Path.GetFileNameWithoutExtension(modelName) + TextManager.Current["FlexTableExportSerializePath"] + Path.GetExtension(modelName);

            IModelPublishingSerializer iModelSerializer = new IModelPublishingSerializer(this);
            iModelSerializer.DeserializeData(modelName);
            return iModelSerializer.IModelPublishingManager;
        }
        /// <summary>
        /// Defaults to i-model mode, which uses the plain file name.
        /// </summary>
        public IModelPublishingElementTypeManager OpenFromFile(IDomainProject domainProject)
        {
            return OpenFromFile(domainProject, ExportMode.i_model);
        }
        /// <summary>
        /// Builds the same path as OpenFromFile for the same mode, so a save and a later open in
        /// one mode use the same file.
        /// </summary>
        public void SaveToFile(IDomainProject domainProject, ExportMode exportMode)
        {
            string modelName = this.GetDefaultFilename(domainProject.ProjectManager.ApplicationModel.Description.LocalUserSettingsDirectory);
            if (exportMode == ExportMode.Excel)
                modelName = Path.GetDirectoryName(modelName) + "\\" + Path.GetFileNameWithoutExtension(modelName) + TextManager.Current["FlexTableExportSerializePath"] + Path.GetExtension(modelName);

            IModelPublishingSerializer iModelSerializer = new IModelPublishingSerializer(this);
            iModelSerializer.SerializeData(modelName);
        }
        public void SaveToFile(IDomainProject domainProject)
        {
            this.SaveToFile(domainProject, ExportMode.i_model);
        }

        /// <summary>
        /// Scans all element types of the data set type and returns the matching ID itself, not a
        /// list index, or -1 when none matches; for example, with ID 5 present it returns 5.
        /// </summary>
        private int CheckIfDomainElementTypeExists(int domainElementTypeID)
        {
            DomainElementTypeCollection elementTypes = DomainDataSet.DomainDataSetType().DomainElementTypes();
            int returnValue = -1;
            foreach (IDomainElementType elementType in elementTypes)
            {
                if (elementType.Id == domainElementTypeID)
                {
                    returnValue = elementType.Id;
                }
            }
            return returnValue;
        }
        #endregion
    }
}
