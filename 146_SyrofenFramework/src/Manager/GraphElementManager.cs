/*
 * Keeps the ordered list of graph elements for a document, gives new ones labels and IDs, and
 * saves them to XML and loads them back through Write and Read. A filter/sort pass can narrow the
 * elements. SelectElementIDs stores the chosen positions, and UnalteredElementCollection holds the
 * full collection that ResetFilterSort restores; every Add and Read refreshes that snapshot. The
 * default graph settings blob is saved to and loaded from a binary file in the user settings
 * directory. Read raises FixOnOpen for older files, and PostOpen, run after loading, lets each
 * graph's observed data manager finish its load before clearing the flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Syrofen.Domain;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Manager
{
    public class GraphElementManager : ElementListManagerBase, IStorageElement, IStorageAtom, INamable, IObjectListManager, IDisconnectedElementManager, IListManager, ISelectableManager
    {
        /// <summary>
        /// Invoked on every NumericPresentationManager access, so each new element gets whatever
        /// the delegate returns at that moment.
        /// </summary>
        private GetNPMDelegate m_npmDelegate;
        /// <summary>
        /// May be null, in which case DomainDataSet returns null instead of invoking it.
        /// </summary>
        private GetDomainDataSetDelegate m_ddsDelegate;
        /// <summary>
        /// One-shot label for the next element created. string.Empty means no label is pending, and
        /// InitializeNewElement then generates an untitled name.
        /// </summary>
        private string m_cachedNewLabel;
        /// <summary>
        /// Filled by UpdateDefaultFields. The instance is never replaced, so references obtained
        /// through DomainManagerSelectedFieldsMap stay current.
        /// </summary>
        private IDictionary m_domainManagerSelectedFieldsMap;
        /// <summary>
        /// Blob saved by StoreDefaultSettings and loaded by ReadDefaultSettings. A null or empty
        /// value means nothing is stored.
        /// </summary>
        private byte[] m_defaultSettings;
        private byte[] m_factorySettings;
        /// <summary>
        /// Created on first use by SupportedFields and then reused, so InitializeSupportedFields
        /// clears and refills the same instance.
        /// </summary>
        private FieldCollection m_fieldCollection;

        #region Constructors

        public GraphElementManager(int capacity, GetNPMDelegate npmDelegate, GetDomainDataSetDelegate ddsDelegate) : base(capacity)
        {
            m_ddsDelegate = ddsDelegate;
            m_npmDelegate = npmDelegate;
            m_domainManagerSelectedFieldsMap = new Hashtable();
            m_cachedNewLabel = string.Empty;
            // Starts as an empty snapshot. The first Add or Read replaces it with the live element
            // collection.
            m_unalteredElementCollection = new ElementListManagerElementCollection();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Call this after Read. Every graph's observed data manager finishes its own load first,
        /// and only then is the FixOnOpen flag that Read raised for files older than version 7
        /// cleared.
        /// </summary>
        public void PostOpen()
        {
            for (int index = 0; index < Count; index++)
            {
                GraphElement graphElement = (GraphElement)Elements()[index];
                graphElement.ObservedDataElementManager.PostOpen();
            }
            
            FixOnOpen = false;
            
        }
        public virtual void StoreDefaultSettings(IApplicationDescription description)
        {
            // Nothing is written for a null or empty blob, so any earlier settings file is left as
            // it is.
            if (DefaultSettings != null && DefaultSettings.Length > 0)
            {
                string defaultGraphSettingsFile = Path.Combine(description.LocalUserSettingsDirectory, DEFAULTSETTINGSFILENAME);

                // FileMode.Create truncates an existing file. The layout is a four-byte length
                // followed by the raw bytes, which is what ReadDefaultSettings expects.
                using (FileStream fileStream = new FileStream(defaultGraphSettingsFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                {
                    using (BinaryWriter writer = new BinaryWriter(fileStream))
                    {
                        writer.Write(DefaultSettings.Length);
                        writer.Write(DefaultSettings, 0, DefaultSettings.Length);
                    }
                }
            }
        }

        public virtual void ReadDefaultSettings(IApplicationDescription description)
        {
            string defaultGraphSettingsFile = Path.Combine(description.LocalUserSettingsDirectory, DEFAULTSETTINGSFILENAME);

            // When the file is missing, DefaultSettings keeps its current value.
            if (File.Exists(defaultGraphSettingsFile))
            {
                using (FileStream fileStream = new FileStream(defaultGraphSettingsFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (BinaryReader reader = new BinaryReader(fileStream))
                    {
                        // The length prefix written by StoreDefaultSettings tells how many bytes
                        // follow. ReadBytes returns fewer bytes if the file is shorter.
                        int length = reader.ReadInt32();
                        DefaultSettings = new byte[length];
                        DefaultSettings = reader.ReadBytes(length);
                    }
                }
            }
        }

        public void ResetDefaultSettings(IApplicationDescription description)
        {
            // Only the in-memory blob is cleared; the settings file on disk is not touched.
            DefaultSettings = null;
        }

        /// <summary>
        /// Tries the localized base name followed by 1, 2, 3 and so on until no element label
        /// matches. With labels base+"1" and base+"2" present, it returns base+"3". Digits use the
        /// invariant culture so they do not change with locale.
        /// </summary>
        public virtual string CalcNextUntitledName()
        {
            string baseName = TextManager.Current["hfm.GraphElementManagerNextUntitledNameGraph"];
            int i = 1;
            string nextUntitled = baseName + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
            while (DoesNameExist(nextUntitled))
            {
                nextUntitled = baseName + (++i).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            return nextUntitled;
        }

        public int PositionOfGraphElement(GraphElement graphElement)
        {
            // Walks the elements in order and matches by ID, not by reference. Returns the
            // zero-based position of the first match, or -1 when nothing matches.
            ElementListManagerElementCollection.IElementListManagerElementCollectionEnumerator enumerator = this.Elements().GetEnumerator();
            int position = -1;

            while (enumerator.MoveNext())
            {
                position++;
                if (enumerator.Current.ID == graphElement.ID)
                {
                    return position;
                }
            }
            return -1;
        }

        public bool ApplySort { get; set; }

        /// <summary>
        /// Creates a new slot through the parameterless Add, copies the given element into it and
        /// shares its SettingsStream reference. Returns the new position.
        /// </summary>
        public int Add(GraphElement element)
        {
            int position = this.Add();
            GraphElement graphElement = (GraphElement)ElementAt(position);
            graphElement.Copy(element);
            graphElement.IsNewElement = false;
            graphElement.SettingsStream = element.SettingsStream;
            // Refreshes the unfiltered snapshot so that a later ResetFilterSort still includes the
            // new element.
            UnalteredElementCollection = m_elementCollection;
            return position;
        }

        /// <summary>
        /// Returns a new ArrayList holding, in list order, every element whose ParentID equals
        /// parentId. The list is empty when none match.
        /// </summary>
        public System.Collections.IList ElementsWithParentId(int parentId)
        {
            System.Collections.IList elementsWithParent = new ArrayList();

            ElementListManagerElementCollection graphsElements = Elements();
            foreach (IElementListManagerElement iListElem in graphsElements)
            {
                GraphElement elem = (GraphElement)iListElem;
                if (elem.ParentID == parentId)
                {
                    elementsWithParent.Add(elem);
                }
            }
            return elementsWithParent;
        }

        /// <summary>
        /// Replaces the stored map's contents with a shallow copy of the given entries while
        /// keeping the same dictionary instance. Keys and values are shared, not cloned.
        /// </summary>
        public void UpdateDefaultFields(IDictionary domainManagerSelectedFieldsMap)
        {
            IDictionaryEnumerator i = domainManagerSelectedFieldsMap.GetEnumerator();
            m_domainManagerSelectedFieldsMap.Clear();
            while (i.MoveNext())
            {
                m_domainManagerSelectedFieldsMap[i.Key] = i.Value;
            }
        }

        /// <summary>
        /// Used by the next InitializeNewElement only and then reset. Passing string.Empty cancels
        /// a pending label.
        /// </summary>
        public void CacheNextElementLabel(string label)
        {
            this.m_cachedNewLabel = label;
        }

        /// <summary>
        /// Makes the current collection the unfiltered snapshot, then rebuilds the supported field
        /// list.
        /// </summary>
        public void ReinitializeSupportedFields()
        {
            this.m_unalteredElementCollection = this.m_elementCollection;

            m_supportedFields = null;
            InitializeSupportedFields();
        }

        /// <summary>
        /// Drops the stored filter/sort result, so GetElementIDs starts again from all positions,
        /// and restores the element collection from the unfiltered snapshot.
        /// </summary>
        public void ResetFilterSort()
        {
            this.m_idsFilteredSorted = null;
            m_supportedFields = null;
            m_elementCollection = UnalteredElementCollection;
        }


        /// <summary>
        /// Clears any filter/sort and returns null when both arguments are null, or when the filter
        /// is empty and the sort is empty too. Otherwise filtering starts from the positions of the
        /// previous result if there is one, else from all positions. The new result is kept, so
        /// successive calls narrow the set further.
        /// </summary>
        public IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
        {

            if (sortContextCollection == null && filterContextCollection == null)
            {
                ResetFilterSort();
                return null;
            }

            // An empty filter with a non-empty sort resets first, so the sort applies to every
            // element rather than to the previous subset.
            if (sortContextCollection != null && filterContextCollection != null && filterContextCollection.Count == 0)
            {
                ResetFilterSort();
                if (sortContextCollection.Count == 0)
                {
                    return null;
                }
            }

            FilterSortLibrary filterSortLibrary = new FilterSortLibrary();
            filterContextCollection.IdsToFilter = this.GetElementIDs();
            IHmIDDelayedCollection hmIDDarray = filterSortLibrary.SelectElementIDsWithDataView(filterContextCollection, sortContextCollection);
            // The result is kept as the starting set for the next call. This cast requires the
            // library to return an HmIDCollection.
            this.m_idsFilteredSorted = (HmIDCollection)hmIDDarray;

            return hmIDDarray;
        }

        /// <summary>
        /// This manager serves neither queries nor validation; both calls throw
        /// NotSupportedException.
        /// </summary>
        public IFieldCollectionDataReader GetDataReader(string queryName, FieldTypeCollection fields, IDictionary parametersMap)
        {
            throw new NotSupportedException();
        }

        public void Validate(FilterContextCollection filterContextCollection)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Renames or drops each graph's selected field names after a schema change, and does
        /// nothing when there are no field changes. Example: a list [A, B] where A was renamed to
        /// A2 and B was eliminated becomes [A2].
        /// </summary>
        public void UpdatedPersistedFieldInformation(IDataSourceSchemaUpdateResults schemaUpdateResults)
        {
            if ((schemaUpdateResults == null) || !schemaUpdateResults.HasFieldChanges)
            {
                return;
            }
            
            ElementListManagerElementCollection graphs = Elements();
            for (int graphIndex = 0; graphIndex < graphs.Count; graphIndex++)
            {
                GraphElement graphElement = (GraphElement)graphs[graphIndex];
                IDictionaryEnumerator selectedFieldEnumerator = graphElement.SelectedFieldNames.GetEnumerator();
                while (selectedFieldEnumerator.MoveNext())
                {
                    int domainId = (int)selectedFieldEnumerator.Key;
                    ArrayList fieldList = (ArrayList)selectedFieldEnumerator.Value;
                    ArrayList updated = new ArrayList(fieldList.Count);
                    for (int fieldIndex = 0; fieldIndex < fieldList.Count; fieldIndex++)
                    {
                        // Each name is looked up under the domain ID that keys its list in
                        // SelectedFieldNames.
                        IUpdatedFieldInformation fieldInfo = schemaUpdateResults.GetUpdatedDomainFieldInformation(domainId, (string)fieldList[fieldIndex]);    
                        if (fieldInfo.FieldUpdateType != FieldUpdateTypeEnum.Eliminated)
                        {
                            updated.Add(fieldInfo.NewFieldName);
                        }
                    }
                    // The list is refilled in place, so any other holder of the same ArrayList
                    // sees the updated names.
                    fieldList.Clear();
                    fieldList.AddRange(updated);
                }
            }
        }

        #endregion

        #region Properties

        public IDictionary DomainManagerSelectedFieldsMap
        {
            get { return m_domainManagerSelectedFieldsMap; }
        }

        public bool ShowInputFieldsInGraphOptions
        {
            get { return this.m_showInputFieldsInGraphOptions; }
            set { m_showInputFieldsInGraphOptions = value; }
        }

        public bool ShowResultsFieldsInGraphOptions
        {
            get { return this.m_showResultsFieldsInGraphOptions; }
            set { this.m_showResultsFieldsInGraphOptions = value; }
        }

        public byte[] DefaultSettings
        {
            get { return m_defaultSettings; }
            set { m_defaultSettings = value; }
        }

        public byte[] FactorySettings
        {
            get { return m_factorySettings; }
            set { m_factorySettings = value; }
        }

        /// <summary>
        /// Set by Read when aiVersion is not 1 and is below 7, and cleared by PostOpen.
        /// </summary>
        public bool FixOnOpen
        {
            get { return m_boolFixOnOpen; }
            private set { m_boolFixOnOpen = value; }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Gives a new element the pending cached label once and then clears it. With no label
        /// pending, the element gets the next free untitled name.
        /// </summary>
        protected override void InitializeNewElement(int position)
        {
            if (m_cachedNewLabel == string.Empty)
            {
                this.ElementAt(position).Label = this.CalcNextUntitledName();
            }
            else
            {
                this.ElementAt(position).Label = m_cachedNewLabel;
                m_cachedNewLabel = string.Empty;
            }
        }

        /// <summary>
        /// Override to provide element specific fields.
        /// </summary>
        protected override void InitializeSupportedFields()
        {
            // Clearing first keeps repeated calls from duplicating the Label and SeriesLabelFormat
            // entries.
            this.SupportedFields().Clear();
            this.SupportedFields().Add(new ObjectListAttributeModel(NewLabelAttributeDefinition(), this, "Label"));
            this.SupportedFields().Add(new ObjectListAttributeModel(NewSeriesLabelFormatAttributeDefinition(), this, "SeriesLabelFormat"));
        }

        /// <summary>
        /// Each element gets the next ID, plus the presentation manager and data set that the
        /// delegates return at creation time.
        /// </summary>
        protected override IElementListManagerElement NewElement()
        {
            return new GraphElement(this.GetNextID(), this, this.NumericPresentationManager, this.DomainDataSet);
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Compares every label with ordinal, case-sensitive string equality and stops at the first
        /// match.
        /// </summary>
        protected bool DoesNameExist(string aName)
        {
            int i = 0;
            bool exists = false;
            int icount = this.Count;
            while (i < icount)
            {
                if (this.ElementAt(i++).Label == aName)
                {
                    exists = true;
                    break;
                }
            }
            return exists;
        }

        /// <summary>
        /// Both attribute definitions describe strings with an empty default, no unit and no choice
        /// validator, grouped under the localized general category.
        /// </summary>
        private IAttributeDefinition NewSeriesLabelFormatAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("SeriesLabelFormat", /* type */ typeof(string), // default
                                                        string.Empty,  /* unit */ Unit.None, // validator
                                                        ChoiceValidaterFactory.Current.None(), "SeriesLabelFormat", TextManager.Current["category_general"], "SeriesLabelFormatNotes", string.Empty);
        }

        private IAttributeDefinition NewLabelAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("Label", /* type */ typeof(string), // default
                                                        string.Empty,  /* unit */ Unit.None, // validator
                                                        ChoiceValidaterFactory.Current.None(), "Label", TextManager.Current["category_general"], "GraphLabelNotes", string.Empty);
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether the graph manager is expanded.
        /// </summary>
        /// <value><c>true</c> if expanded; otherwise, <c>false</c>.</value>
        public bool Expanded
        {
            get { return m_boolExpanded; }
            set { m_boolExpanded = value; }
        }

        #region Private Methods

        /// <summary>
        /// Returns positions, not element IDs: with no prior result and three elements it yields 0,
        /// 1, 2. A stored filter/sort result is returned as it is, so filtering continues from it.
        /// </summary>
        private HmIDCollection GetElementIDs()
        {
            if (this.m_idsFilteredSorted != null)
            {
                return m_idsFilteredSorted;
            }

            HmIDCollection ids = new HmIDCollection(this.Count);
            for (int i = 0; i < this.Count; i++)
            {
                ids.Add(i);
            }
            return ids;
        }

        #endregion

        protected virtual string ElementName
        {
            get { return "GraphElement"; }
        }

        #region Private Variables

        private bool m_showInputFieldsInGraphOptions = true;
        private bool m_showResultsFieldsInGraphOptions = true;

        private bool m_boolExpanded = true;
        private const string DEFAULTSETTINGSFILENAME = "DefaultGraphSettings.bin";

        #endregion

        #region Properties



        /// <summary>
        /// Invokes the delegate on each access; nothing is cached.
        /// </summary>
        protected NumericPresentationManager NumericPresentationManager
        {
            get { return m_npmDelegate.Invoke(); }            
        }

        protected IDomainDataSet DomainDataSet
        {
            get { if (m_ddsDelegate == null) return null; 
                  return m_ddsDelegate.Invoke(); 

            }
        }

        /// <summary>
        /// Null assignments are ignored, so the snapshot keeps the last non-null collection.
        /// </summary>
        protected ElementListManagerElementCollection UnalteredElementCollection
        {
            get { return m_unalteredElementCollection; }
            set { if (value != null) m_unalteredElementCollection = value; }
        }



        #endregion

        #region Private Members

        private HmIDCollection m_idsFilteredSorted;
        private ElementListManagerElementCollection m_unalteredElementCollection;

        bool m_boolFixOnOpen = false;

        #endregion

        #region IStorageElement Members

        #region IStorageAtom Members

        /// <summary>
        /// Identifies this block in the settings file through the SettingsFileId enum.
        /// </summary>
        public virtual int Id
        {
            get { return (int)Syrofen.Framework.Application.SettingsFileId.GraphElementManager; }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        public virtual string Name
        {
            get { return "GraphElementManager"; }
        }

        /// <summary>
        /// Files written with versions 2 to 6 set FixOnOpen when they are read.
        /// </summary>
        public virtual int Version
        {
            get { return 7; }
        }

        #endregion

        public void PostRead()
        {
        	
        }

        /// <summary>
        /// Clears the list and rebuilds it from XML. The stream must be on the GraphElementManager
        /// node or one node before it; otherwise a StorageException is thrown. The stored next ID
        /// is restored. If it then reports -1, each element Id attribute larger than the current
        /// next ID becomes the new next ID. Version 1 files take a separate path, and later files
        /// are checked more strictly.
        /// </summary>
        public virtual void Read(Syrofen.Support.Storage.IStorageReadStream astream, int aiVersion)
        {
            if (aiVersion == 1)
            {
                this.Elements().Clear();
                IStorageXmlReadStream readStream = (IStorageXmlReadStream)astream;
                readStream.NextContentNode();

                if (readStream.Name != this.Name)
                {
                    readStream.NextContentNode();
                    if (readStream.Name != this.Name)
                    {
                        throw new Syrofen.Support.Storage.StorageException("Expecting: " + this.Name);
                    }
                }

                this.SetNextID(readStream.ReadIntAttribute("GraphElementManagerCurrentId", /* default */ 0));
                bool bNextIDValid = true;
                // A result of -1 marks the stored counter as unusable, so element IDs are used to
                // raise it.
                if (this.GetNextID(/* commit */ true) == -1)
                {
                    bNextIDValid = false;
                }

                int icount = readStream.ReadIntAttribute("CountOfGraphElements");

                if(aiVersion > 2)
                {
                    Expanded = readStream.ReadBooleanAttribute("GraphelementManagerExpanded", false);
                }
                else
                {
                    Expanded = false;
                }

                // Version 1 moves to the first element node once and adds an element only while
                // the current node is named GraphElement.
                readStream.NextContentNode();
                for (int i = 0; i < icount; i++)
                {
                    if (readStream.Name == ElementName)
                    {
                        this.Add();
                        ((GraphElement)this.ElementAt(i)).ReadElement(astream, aiVersion);

                        // -9 stands for a missing Id attribute.
                        int elementId = readStream.ReadIntAttribute("Id", -9);
                        if (elementId != -9)
                        {
                            if (!bNextIDValid && elementId > this.GetNextID(/* commit */ true))
                            {
                                this.SetNextID(elementId);
                            }
                        }
                        readStream.NextContentNode();
                    }
                }
            } 
            else
            {
                // FixOnOpen is raised here for files before version 7 and cleared later by
                // PostOpen.
                if(aiVersion < 7)
                {
                    FixOnOpen = true;
                }              

                this.Elements().Clear();
                IStorageXmlReadStream readStream = (IStorageXmlReadStream)astream;
                readStream.NextContentNode();

                if (readStream.Name != this.Name)
                {
                    readStream.NextContentNode();
                    if (readStream.Name != this.Name)
                    {
                        throw new Syrofen.Support.Storage.StorageException("Expecting: " + this.Name);
                    }
                }

                this.SetNextID(readStream.ReadIntAttribute("GraphElementManagerCurrentId", /* default */ 0));
                bool bNextIDValid = true;
                if(this.GetNextID(/* commit */ true) == -1)
                {
                    bNextIDValid = false;
                }

                int icount = readStream.ReadIntAttribute("CountOfGraphElements");
                for (int i = 0; i < icount; i++)
                {
                    this.Add();
                    readStream.NextContentNode();    

                    // From version 3 on, each element must sit in a GraphElement node. This is
                    // checked both at the node's start and after the element has been read.
                    if (aiVersion > 2 && readStream.Name != ElementName)
                    {
                        throw new Syrofen.Support.Storage.StorageException("Expecting: " + ElementName);
                    }
                    ((GraphElement)this.ElementAt(i)).ReadElement(astream, aiVersion);

                    int elementId = readStream.ReadIntAttribute("Id", -9);
                    if (bNextIDValid == false && elementId != -9)
                    {
                        if (elementId > this.GetNextID(/* commit */ true))
                        {
                            this.SetNextID(elementId);
                        }
                    }
                    readStream.NextContentNode();                    
                    if (aiVersion > 2 && readStream.Name != ElementName)
                    {
                        throw new Syrofen.Support.Storage.StorageException(string.Format("Expecting: {0} EndElement", ElementName));
                    }
                }
            }

            // Refreshing the snapshot lets ResetFilterSort restore the loaded elements.
            this.UnalteredElementCollection = this.m_elementCollection;

        }

        /// <summary>
        /// Writes the root node with the next ID, the element count and the expanded flag, then
        /// each graph inside its own GraphElement node. CountOfGraphElements tells Read how many
        /// elements to read back.
        /// </summary>
        public virtual void Write(Syrofen.Support.Storage.IStorageWriteStream astream)
        {
            IStorageXmlWriteStream writeStream = (IStorageXmlWriteStream)astream;

            writeStream.WriteStartElement(this.Name);
            writeStream.WriteAttribute("GraphElementManagerCurrentId", this.GetNextID(/* commit */ true));
            writeStream.WriteAttribute("CountOfGraphElements", this.Count);
            writeStream.WriteAttribute("GraphElementManagerExpanded", Expanded);
            IEnumerator enumerator = (IEnumerator)this.Elements().GetEnumerator();
            while (enumerator.MoveNext())
            {
                IElementListManagerElement element = (IElementListManagerElement)enumerator.Current;
                GraphElement graphElement = (GraphElement)element;
                writeStream.WriteStartElement(ElementName);
                graphElement.WriteElement(astream);
                writeStream.WriteEndElement();

            }
            writeStream.WriteEndElement();
        }

        #endregion

        #region IDisconnectedElementManager Members

        IList IObjectListManager.Elements()
        {
            return this.Elements();
        }

        /// <summary>
        /// Adds a default element through Add and returns the element object itself rather than its
        /// position.
        /// </summary>
        object IDisconnectedElementManager.Add(object[] aarrayArgs)
        {
            int position = this.Add();
            GraphElement newElement = (GraphElement)this.ElementAt(position);
            newElement.IsNewElement = false;
            return newElement;
        }

        /// <summary>
        /// Always returns 0 without doing any work.
        /// </summary>
        public int Commit()
        {
            return 0;
        }

        public Type ElementType
        {
            get { return typeof(GraphElement); }
        }

        #region IListManager Members

        int IListManager.Count
        {
            get { return this.Count; }
        }

        void IListManager.Delete(int id)
        {
            this.Delete(id);
        }

        #endregion

        #endregion

        #region IFieldListManager Members

        /// <summary>
        /// Creates one FieldCollection on first call and returns that same instance every time.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            if (m_fieldCollection == null)
            {
                m_fieldCollection = new FieldCollection();
            }
            return m_fieldCollection;
        }


        #endregion

        #region IElementListManager Members

        /// <summary>
        /// Adds through the base class, refreshes the unfiltered snapshot and marks the new element
        /// as not new. Both Add(GraphElement) and the IDisconnectedElementManager Add go through
        /// here.
        /// </summary>
        public override int Add()
        {
            int position = base.Add();
            this.UnalteredElementCollection = this.m_elementCollection;
            ((GraphElement)this.ElementAt(position)).IsNewElement = false;
            return position;
        }

        #endregion
    }
}
