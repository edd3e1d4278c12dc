/*
 * Loads rows from external database tables for a chosen set of domain elements and exposes each
 * linked field as a text column. GetDataFromTable creates one CustomerExtDElement per selected
 * element ID and labels it from the current project's domain data set. It then reads each selected
 * table link's records and fills an element whenever a record's key field value equals that
 * element's label. Field links with a nonzero AttributeID become the columns: m_colCount counts
 * them, SupportedFields makes one field object per column, and GetLabelForField reads their names
 * from a label cache that each load clears.
 */
namespace Syrofen.ModelBuilder
{
    using System.Collections;
    using System.Collections.Generic;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Manager;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.Domain;    

    public class CustomerExtDElementManager : ElementListManagerBase
    {
       #region constructor

        /// <summary>
        /// Uses an initial capacity of 10 for the base list.
        /// </summary>
        public CustomerExtDElementManager( IProjectApplicationModel aApplicationModel )
           :this( 10, aApplicationModel )
        {}

        public CustomerExtDElementManager(int capacity, IProjectApplicationModel aApplicationModel)
            : base(capacity)
        {
            m_applicationModel = aApplicationModel;
        }
        
        #endregion
       
        #region Variables
       
        /// <summary>
        /// Number of columns found by the last GetDataFromTable; it stays equal to
        /// m_usedFieldLinks.Count.
        /// </summary>
        protected int m_colCount;
        /// <summary>
        /// Label cache that matches m_usedFieldLinks index for index; it is emptied on each load
        /// and refilled on the first label request.
        /// </summary>
        protected List<string> m_usedLabelList = new List<string>();
        /// <summary>
        /// Table link being read; after a load it still refers to the last selected table link.
        /// </summary>
        protected IExternalTableLink atablelink;
        /// <summary>
        /// Column field links in column order; each table link appends its own fields as one
        /// contiguous block.
        /// </summary>
        protected List<HmExternalFieldLink> m_usedFieldLinks = new List<HmExternalFieldLink>();
        /// <summary>
        /// Selected domain element IDs; the element at row i comes from entry i.
        /// </summary>
        protected List<int> m_selectedElements;
        protected IProjectApplicationModel m_applicationModel;

        #endregion

        #region Methods

         /// <summary>
         /// Builds one field per column index from 0 to m_colCount - 1; with no columns the
         /// collection is empty.
         /// </summary>
         public override FieldCollection SupportedFields()
        {
            FieldCollection collection = new FieldCollection();
            for (int i = 0; i < m_colCount; i++)
            {
                collection.Add(new CustomerExtDListManagerField(this, i));
            }
            return collection;
        }

        /// <summary>
        /// The index must be below the number of column field links, or the list indexer throws.
        /// </summary>
        public string GetLabelForField( int index )
        {
            if ( m_usedLabelList.Count == 0 )
            {
                GetUsedLabelList();
            }
            return m_usedLabelList[ index ].ToString();
        }

        /// <summary>
        /// Returns false at once if the database type reports no table links; otherwise returns
        /// true only if at least one column was found.
        /// </summary>
        public bool GetDataFromTable( IExternalDatabaseLink cLink, List<int> selectedElements )
        {
            m_selectedElements = selectedElements;

            // Clearing before the table link check means a load that returns false leaves the list
            // empty.
            Elements().Clear();

            if ( cLink.ExternalDatabaseType.GetTableLinks( cLink ) == null )
            {
                return false;
            }

            int count = selectedElements.Count;
            // Maps label to element; when two elements share a label, only the first is stored, so
            // matching records fill only that one.
            IDictionary<string, CustomerExtDElement> elementDictionary = DictionaryLibrary.NewDictionary<string, CustomerExtDElement>( count );
            try
            {
                for ( int i = 0; i < count; i++ )
                {
                    int id = m_selectedElements[ i ];
                    string label = ((IDomainDataSetSearch)( (IDomainProject) m_applicationModel.ProjectManager.CurrentProject ).DomainDataSet).GetLabelForDomainElementID( id );

                    this.Add();
                    // Position i holds the new element only because the list was cleared first and
                    // Add appends.
                    CustomerExtDElement newElement = (CustomerExtDElement) this.ElementAt( i );

                    newElement.ElementID = id;
                    newElement.Label = label;

                    if ( !elementDictionary.ContainsKey( label ) )
                    {
                        elementDictionary.Add( label, newElement );
                    }
                }

                // Column state is reset so repeated loads don't pile up columns from earlier
                // calls.
                m_colCount = 0;
                m_usedFieldLinks.Clear();
                m_usedLabelList.Clear();

                IList tablelinks = cLink.GetGroupedExternalTableLinksSelected();

                for ( int i = 0; i < tablelinks.Count; i++ )
                {
                    atablelink = (IExternalTableLink) tablelinks[ i ];
                    
                    IExternalDatabaseType externalDatabaseType = cLink.ExternalDatabaseType;

                    // Records must be initialized for this table link before MoveNext walks them.
                    externalDatabaseType.InitializeTableRecords( atablelink, cLink, SyncDirection.SyncIn );

                    // Marks where this table's columns begin: if the first table added 3 fields at
                    // indices 0 to 2, the second starts at 3 and syncs only its own fields.
                    int firstFieldIndex = m_usedFieldLinks.Count;
                    // Counts down once per matched record, so reading stops after as many matches
                    // as there are selected elements.
                    int remaining = count;

                    foreach ( HmExternalFieldLink fieldLink in atablelink.ExternalFieldLinks )
                    {
                        // Fields with AttributeID 0 are not added as columns.
                        if ( fieldLink.AttributeID != 0 )
                        {
                            m_usedFieldLinks.Add( fieldLink );
                            m_colCount++;
                        }
                    }

                    while ( ( remaining > 0 ) && ( externalDatabaseType.MoveNext() ) )
                    {
                        CustomerExtDElement element;
                        // The key value is compared as a string against element labels.
                        string keyFieldValue = externalDatabaseType.GetFieldValue( atablelink.KeyField ).ToString();
                        if ( elementDictionary.TryGetValue( keyFieldValue, out element ) )
                        {
                            foreach ( HmExternalFieldLink fieldLink in m_usedFieldLinks.GetRange( firstFieldIndex, m_usedFieldLinks.Count - firstFieldIndex ) )
                            {
                                element.SyncFieldLinkIn( fieldLink, externalDatabaseType );
                            }
                            remaining--;
                        }
                    }

                   if (tablelinks.Count > 1)
                   {
                      for (int j = 0; j < Count; j++)
                      {
                         CustomerExtDElement celement = (CustomerExtDElement)ElementAt(j);

                         celement.ResetFields();
                      }
                   }
                }
            }
            finally
            {
                // The dictionary is disposed even when reading throws.
                DisposeLibrary.SafeDispose( ref elementDictionary );
            }

            return ( m_colCount > 0 );
        }

        /// <summary>
        /// Rebuilds the cache from each column field link's Field name, in column order.
        /// </summary>
        protected List<string> GetUsedLabelList()
        {
            m_usedLabelList.Clear();

            foreach ( HmExternalFieldLink fieldLink in m_usedFieldLinks )
            {
                m_usedLabelList.Add( fieldLink.Field );
            }
            return m_usedLabelList;
        }

        #endregion

        #region Properties

        public int Id
        {
            get
            {
                return 0;
            }
        }

        public bool LazyRead
        {
            get
            {
                return false;
            }
        }

        public int Version
        {
            get
            {
                return 2;
            }
        }

        public int ColCount
        {
            get
            {
                return m_colCount;
            }
        }

        public string Name
        {
            get
            {
                return "CustomerExtDataElementManager";
            }
        }

        #endregion


        protected override void InitializeSupportedFields()
        {

        }

        /// <summary>
        /// Add calls this; each element gets the next ID and a reference to this manager.
        /// </summary>
        protected override IElementListManagerElement NewElement()
        {
            return new CustomerExtDElement(GetNextID(), this);
        }

        protected override void InitializeNewElement(int position)
        {

        }
    }
}
