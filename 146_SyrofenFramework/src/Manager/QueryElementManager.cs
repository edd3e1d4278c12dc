/*
 * Keeps an ordered list of query node models for one manager type and handles their ids, lookup,
 * deletion, XML storage and display field models. NewElement takes an id from the NextId counter
 * only when it is called with no arguments. Read instead gives each element its list position as a
 * provisional id, and the element may then replace it with its stored one. PostRead should follow
 * Read so that project managers drop domain queries without a type. Combine passes this manager's
 * domain queries and non-parameterized drawing queries into another list, and
 * UpdatedPersistedFieldInformation rewrites stored SQL after schema changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using System.Xml;

namespace Syrofen.Framework.Manager
{
    public class QueryElementManager :
        ObjectListManagerBase, IStorageElement
    {
        /// <summary>
        /// Holds the last id handed out; it starts at -1 so the first NextId call returns 0, and it
        /// is saved with the list and restored by Read.
        /// </summary>
        private int m_intCurrentId = -1;
        /// <summary>
        /// Built on first use by SupportedFields.
        /// </summary>
        private FieldCollection m_collectionFields;

        private QueryElementManagerType m_typeQueryElementManager =
            QueryElementManagerType.Project;
        private bool m_boolExpanded;
        /// <summary>
        /// Chooses how Delete reads its argument: as a list position when true, or as an element Id
        /// when false, which is the default.
        /// </summary>
        private bool m_boolDeleteByIndex;
        private bool m_boolIsEditable = true;

        public QueryElementManager(QueryElementManagerType atypeQueryElementManager)
        {
            m_typeQueryElementManager = atypeQueryElementManager;
        }

        public QueryElementManager(
            QueryElementManagerType atypeQueryElementManager, IList alistElements)
            : this(atypeQueryElementManager)
        {
            ListManager.Clear();
            ListManager.AddRange(alistElements);
        }

        /// <summary>
        /// Example with DeleteByIndex false and elements with ids 5 and 7: Delete(7) finds position
        /// 1 and removes it, while Delete(2) matches nothing and leaves the list unchanged. With
        /// DeleteByIndex true, Delete(1) removes position 1 directly.
        /// </summary>
        public override void Delete(int aiIndex)
        {
            int indexToDelete = -1;
            if (!DeleteByIndex)
            {
                for (int i = 0 ; i < Count ; i++)
                {
                    IQueryElementNodeModel qnm = ElementAt(i);
                    if (qnm.Id == aiIndex)
                    {
                        indexToDelete = i;
                        break;
                    }
                }
            }
            else
                indexToDelete = aiIndex;

            if (indexToDelete > -1)
                ListManager.RemoveAt(indexToDelete);
        }

        /// <summary>
        /// Creates the field models on the first call and returns the same collection after that.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            if (FieldCollection == null)
                InitializeSupportedFields();

            return FieldCollection;
        }

        /// <summary>
        /// Casts the stored object, so every list item must implement IQueryElementNodeModel.
        /// </summary>
        public IQueryElementNodeModel ElementAt(int aposition)
        {
            return (IQueryElementNodeModel) ListManager[aposition];
        }

        /// <summary>
        /// Linear scan that returns matches in list order; -1, the default ParentId of a
        /// DomainQueryElement, selects nodes whose parent was never set.
        /// </summary>
        public IList NodesWithParentId(int aintParentId)
        {
            IList arrayList = new ArrayList(Count);
            for (int i = 0 ; i < Count ; i++)
            {
                IQueryElementNodeModel qnm = ElementAt(i);
                if (qnm.ParentId == aintParentId)
                    arrayList.Add(qnm);
            }
            return arrayList;
        }

        /// <summary>
        /// Matches on element Id, not on list position.
        /// </summary>
        public bool Contains(int aintId)
        {
            for (int i = 0 ; i < Count ; i++)
            {
                IQueryElementNodeModel qnm = ElementAt(i);
                if (qnm.Id == aintId)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the counter, manager type, expanded state and count as attributes, then one
        /// QueryElement child per item, which the element fills with its own attributes.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream writeStream = (IStorageXmlWriteStream) astream;

            writeStream.WriteAttribute("QueryElementManagerCurrentId", m_intCurrentId);
            writeStream.WriteAttribute("QueryElementManagerType", (int)QueryElementManagerType);
            writeStream.WriteAttribute("QueryElementManagerExpanded", Expanded);
            writeStream.WriteAttribute("Count", Count);

            for (int i = 0 ; i < Count ; i++)
            {
                IQueryElementNodeModel qnm = ElementAt(i);

                writeStream.WriteStartElement("QueryElement");

                // An element without an id gets its list position, which changes the element in
                // memory as well as in the output; m_intCurrentId is not advanced here.
                if (qnm.Id < 0)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "Write", qnm.Label + " Id reset to " + i.ToString());
                    qnm.Id = i;
                }

                // Items that are not IStorageAtom still produce an empty QueryElement child, which
                // Read loads back as a default DomainQuery.
                if (qnm is IStorageAtom)
                    ((IStorageAtom)qnm).Write(astream);

                writeStream.WriteEndElement();
            }
        }

        /// <summary>
        /// Replaces the whole list with the stream's contents. Attributes depend on the version in
        /// the same way as in DomainQueryElement.Read, and aiVersion is passed unchanged to each
        /// element.
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            Clear();

            IStorageXmlReadStream readStream = (IStorageXmlReadStream) astream;

            // Version 0 streams carry no counter; the loop below then rebuilds it from the largest
            // element id read.
            if (aiVersion > 0)
                m_intCurrentId = readStream.ReadIntAttribute("QueryElementManagerCurrentId", -1);
            else
                m_intCurrentId = -1;

            QueryElementManagerType qemType =
                (QueryElementManagerType) readStream.ReadIntAttribute("QueryElementManagerType",
                                                                              (int)QueryElementManagerType.Combined);

            if (aiVersion > 2)
                Expanded = readStream.ReadBooleanAttribute("QueryElementManagerExpanded", false);
            else
                Expanded = false;

            // A self-closing manager element has no children, so returning here leaves the list
            // empty.
            if (readStream.IsEmptyElement)
                return;

            // Each pass moves to the next child node, and the manager's closing tag ends the loop.
            while(true)
            {
                readStream.NextContentNode();
                if (readStream.NodeType == XmlNodeType.EndElement)
                    break;

                // type of element to create
                QueryNodeType type =
                    (QueryNodeType) readStream.ReadIntAttribute("QueryNodeType", (int)QueryNodeType.DomainQuery);

                // Passing only the node type makes NewElement skip NextId, so adding the element
                // does not advance the counter.
                Add(new object[] { type });
                int i = Count - 1;
                IQueryElementNodeModel qnm = ElementAt(i);
                // Set before the element's Read, which falls back to this default for streams that
                // lack QueryElementManagerType.
                qnm.DefaultQueryElementManagerType = QueryElementManagerType;
                // The position serves as a provisional id, which the element keeps only if its
                // stream has no Id attribute.
                qnm.Id = i;
                qnm.Version = Version;
                if (qnm is IStorageAtom)
                    ((IStorageAtom)qnm).Read(astream, aiVersion);
                // Example for a version 0 stream holding ids 3 and 8: the counter ends at 8, so
                // the next NextId returns 9.
                if (aiVersion <= 0 && qnm.Id > m_intCurrentId)
                    m_intCurrentId = qnm.Id;
            }
        }

        public void Clear()
        {
            ListManager.Clear();
        }
        
        /// <summary>
        /// Called after Read; removes project domain queries that have no type.
        /// </summary>
        public void PostRead()
        {
            CleanUpBadProjectDomainQueries();
        }      

        /// <summary>
        /// Increments before returning, so a fresh manager hands out 0, 1, 2 and so on.
        /// </summary>
        public int NextId()
        {
            m_intCurrentId++;
            return m_intCurrentId;
        }

        /// <summary>
        /// Appends to the caller's list and keeps its existing entries. Because &amp;&amp; binds
        /// tighter than ||, domain queries are always taken, drawing queries only when not
        /// parameterized, and other node types are skipped.
        /// </summary>
        public void Combine(ref ArrayList alistElements)
        {
            for (int i = 0 ; i < Count ; i++)
            {
                IQueryElementNodeModel qnm = ElementAt(i);
                if (qnm.QueryNodeType == QueryNodeType.DomainQuery ||
                    qnm.QueryNodeType == QueryNodeType.DrawingQuery && !qnm.IsParameterized)
                    alistElements.Add(qnm);
            }
        }

        /// <summary>
        /// Updates the persisted field information to reflect schema changes between the current domain
        /// ds version and the previous version.  This is required to keep existing queries from breaking
        /// because of schema changes.
        /// </summary>
        /// <param name="schemaUpdateResults"></param>
        public void UpdatedPersistedFieldInformation(IDataSourceSchemaUpdateResults schemaUpdateResults)
        {
            // Only DomainQueryElement items are changed. For each one, the changed field names for
            // its type are replaced in turn, each on the text left by the previous replacement,
            // and the SQL is assigned back only if something was replaced.
            for (int i = 0; i < this.Count; i++)
            {
                if (ElementAt(i) is DomainQueryElement)
                {
                    DomainQueryElement qe = (DomainQueryElement)ElementAt(i);

                    int domainElementTypeId = qe.DomainElementTypeId;
                    string oldSqlStatement = qe.SQLStatement;
                    string newSqlStatement = oldSqlStatement;

                    IList<string> oldDomainFieldNames =
                        schemaUpdateResults.GetOldDomainFieldNamesThatHaveChanged(domainElementTypeId);

                    bool changed = false;

                    for (int j = 0; j < oldDomainFieldNames.Count; j++)
                    {
                        if (newSqlStatement.IndexOf(oldDomainFieldNames[j]) >= 0)
                        {
                            IUpdatedFieldInformation ufInfo =
                                schemaUpdateResults.GetUpdatedDomainFieldInformation(domainElementTypeId, oldDomainFieldNames[j]);

                            // Replace swaps every occurrence; for example, old name Len with new
                            // name Length turns "Len > 5" into "Length > 5".
                            newSqlStatement = newSqlStatement.Replace(oldDomainFieldNames[j], ufInfo.NewFieldName);
                            changed = true;
                        }
                    }

                    if (changed)
                    {
                        qe.SQLStatement = newSqlStatement;
                    }


                }
            }
        }

        public bool DeleteByIndex
        {
            get { return m_boolDeleteByIndex; }
            set { m_boolDeleteByIndex = value; }
        }

        public override Type ElementType
        { 
            get { return typeof(IQueryElementNodeModel); }
        }

        public QueryElementManagerType QueryElementManagerType
        {
            get { return m_typeQueryElementManager; }
        }

        /// <summary>
        /// The manager's id is its manager type as an integer, so two managers of the same type
        /// share one id.
        /// </summary>
        public int Id
        {
            get { return (int) QueryElementManagerType; }
        }

        /// <summary>
        /// Storage format version; Read copies it onto every element it loads.
        /// </summary>
        public int Version
        {
            get { return 7; }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        public string Name
        {
            get { return "QueryElementManager"; }
        }

        public bool Expanded
        {
            get { return m_boolExpanded; }
            set { m_boolExpanded = value; }
        }

        public bool IsEditable
        {
            get { return m_boolIsEditable; }
            set { m_boolIsEditable = value; }
        }

        #region Protected Methods

        /// <summary>
        /// No arguments give a new DomainQuery with a fresh id from NextId and this manager's type.
        /// A single QueryNodeType gives a new element with no id or manager type set, as Read uses.
        /// A single existing element is returned as it is, and anything else gives a default
        /// element, again without an id.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            IQueryElementNodeModel qnm;
            if (aarrayArgs == null || aarrayArgs != null && aarrayArgs.Length == 0)
            {
                qnm = CreateQueryElement(QueryNodeType.DomainQuery);
                qnm.Id = NextId();
                qnm.QueryElementManagerType = QueryElementManagerType;
            }
            else if (aarrayArgs != null && aarrayArgs.Length == 1)
            {
                if (aarrayArgs[0] is QueryNodeType)
                    qnm = CreateQueryElement((QueryNodeType) aarrayArgs[0]);
                else if (aarrayArgs[0] is IQueryElementNodeModel)
                    qnm = (IQueryElementNodeModel) aarrayArgs[0];
                else
                    qnm = CreateQueryElement(QueryNodeType.DomainQuery);
            }
            else
            {
                qnm = CreateQueryElement(QueryNodeType.DomainQuery);
            }
            return qnm;
        }

        protected override void SetDefaultValues(int aiPosition)
        {  }

        #endregion Protected Methods

        #region Protected Virtual Methods

        /// <summary>
        /// Virtual, so a derived manager can supply other element classes; this version ignores
        /// aqueryNodeType.
        /// </summary>
        protected virtual IQueryElementNodeModel CreateQueryElement(QueryNodeType aqueryNodeType)
        {
            //Note: Cannot handle custom types for QueryNodeType
            return new DomainQueryElement();
        }

        #endregion Protected Virtual Methods

        private void CleanUpBadProjectDomainQueries()
        {
            // get rid of queries with no domain element type id as this is not
            // recoverable as the domain element type must be known to allow
            // editing whether the type is defined or not in the domain dataset
            ArrayList trash = new ArrayList();

            // Only project managers are cleaned; other manager types keep queries without a type.
            if (this.QueryElementManagerType == QueryElementManagerType.Project)
            {
                foreach (IQueryElementNodeModel node in this.ListManager)
                {
                    if (node.QueryNodeType == QueryNodeType.DomainQuery &&
                        node.DomainElementTypeId == 0)
                    {
                        trash.Add(node);
                    }
                }
            }

            // Removal happens after the scan so the list is not changed while it is being
            // enumerated; each collected item is cast to DomainQueryElement here.
            foreach (DomainQueryElement badQuery in trash)
            {
                ListManager.Remove(badQuery);
            }
        }

        #region FieldCollection

        // Fields -- Attribute Definitions
        private IAttributeDefinition NewLabelAttributeDefinition()
        {
            // Definition for the Label column: a string in the general category with no unit and
            // no choice list; the other four definitions below follow the same pattern.
            return new DisconnectedAttributeDefinition("LabelField",
                                                       typeof (String),
                                                       TextManager.Current["category_general"],
                                                       Syrofen.Support.Units.Unit.None,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "LabelField",
                                                       TextManager.Current["category_general"],
                                                       null,
                                                       "Query"
                );
        }

        private IAttributeDefinition NewNotesAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("NotesField",
                                                       typeof (String),
                                                       TextManager.Current["category_general"],
                                                       Syrofen.Support.Units.Unit.None,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "NotesField",
                                                       TextManager.Current["category_general"],
                                                       null,
                                                       string.Empty
                ); ;
        }

        private IAttributeDefinition NewSQLStatementAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("SQLStatementField",
                                                       typeof (String),
                                                       TextManager.Current["category_general"],
                                                       Syrofen.Support.Units.Unit.None,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "SQLStatementField",
                                                       TextManager.Current["category_general"],
                                                       null,
                                                       string.Empty
                );
        }

        private IAttributeDefinition NewDomainElementTypeIdAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("DomainElementTypeIdField",
                                                       typeof (int),
                                                       TextManager.Current["category_general"],
                                                       Syrofen.Support.Units.Unit.None,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "DomainElementTypeIdField",
                                                       TextManager.Current["category_general"],
                                                       null,
                                                       string.Empty
                );
        }

        private IAttributeDefinition NewDomainElementTypeLabelAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("DomainElementTypeLabelField",
                                                       typeof (string),
                                                       TextManager.Current["category_general"],
                                                       Syrofen.Support.Units.Unit.None,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "DomainElementTypeLabelField",
                                                       TextManager.Current["category_general"],
                                                       null,
                                                        string.Empty

                );
        }

        // Fields -- ObjectAttributeModels
        private void InitializeSupportedFields()
        {
            // Label and Notes use ObjectListAttributeModel, while the other three use
            // DomainQueryElementAttributeModel; the last argument of each matches a property name
            // on DomainQueryElement.
            m_collectionFields = new FieldCollection();

            FieldCollection.Add( new ObjectListAttributeModel( NewLabelAttributeDefinition(), this, "Label" ) );
            FieldCollection.Add( new ObjectListAttributeModel( NewNotesAttributeDefinition(), this, "Notes" ) );

            FieldCollection.Add( new DomainQueryElementAttributeModel( NewSQLStatementAttributeDefinition(), this, "SQLStatement" ) );
            FieldCollection.Add( new DomainQueryElementAttributeModel( NewDomainElementTypeIdAttributeDefinition(), this, "DomainElementTypeId" ) );
            FieldCollection.Add( new DomainQueryElementAttributeModel( NewDomainElementTypeLabelAttributeDefinition(), this, "DomainElementTypeLabel"));
        }

        //Fields -- Access
        private FieldCollection FieldCollection
        {
            get { return m_collectionFields; }
        }

        #endregion FieldCollection
    }
}
