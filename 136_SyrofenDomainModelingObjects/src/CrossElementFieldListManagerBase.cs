using System;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Domain.ModelingObjects
    {
    /// <summary>
    /// An base implementation of the <see cref="ICrossElementFieldListManager"/> interface which contains
    /// the functionality common to all cross-element field list managers.
    /// </summary>
    public abstract class CrossElementFieldListManagerBase : CollectionFieldListManagerBase, ICrossElementFieldListManager
        {
        /// <summary>
        /// Gets or sets the active element ID.
        /// </summary>
        /// <value>The active element ID.</value>
        public int ActiveElementID
            {
            get { return m_activeElementID; }
            set { m_activeElementID = value; }
            }

        /// <summary>
        /// Gets the active sort contexts.
        /// </summary>
        /// <value>The active sort contexts.</value>
        public SortContextCollection ActiveSortContexts
            {
            // Read straight from the broker, so the value changes whenever Reload passes new
            // contexts.
            get { return CrossElementFieldListManagerDataBroker.ActiveSortContexts; }
            }

        /// <summary>
        /// Gets the active filter contexts.
        /// </summary>
        /// <value>The active filter contexts.</value>
        public FilterContextCollection ActiveFilterContexts
            {
            get { return CrossElementFieldListManagerDataBroker.ActiveFilterContexts; }
            }

        #region ICrossElementFieldListManager Members

        /// <summary>
        /// Deletes the specified indices.
        /// </summary>
        /// <param name="indices">The indices.</param>
        public virtual void Delete(HmIDCollection indices)
            {
            // The broker handles the whole set of indices in one call.
            CrossElementFieldListManagerDataBroker.Delete(indices);
            }

        #endregion

        #region IFieldListManager Members

        /// <summary>
        /// Adds this instance.
        /// </summary>
        /// <returns>The newly-added item index.</returns>
        public override int Add()
            {
            // The new item belongs to ActiveElementID, so that property must be set to the owning
            // element before Add is called; the broker decides where the item lands and returns
            // its index.
            return CrossElementFieldListManagerDataBroker.Add( ActiveElementID );
            }

        /// <summary>
        /// Inserts the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        ///
        /// <remarks>
        /// This member is not supported in cross-element field lists, because of the added complexities
        ///   that would arise if multiple items could be created anywhere among the list of items
        ///   in a single element.
        /// </remarks>
        public override int Insert( int index )
            {
            // Always throws; new items can only be appended through Add, so callers must not rely
            // on Insert for this manager.
            throw new NotSupportedException();
            }

        /// <summary>
        /// Deletes the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        public override void Delete( int index )
            {
            // Indices are positions in the current sorted, filtered list, so they must come from
            // the same load as the caller's view.
            CrossElementFieldListManagerDataBroker.Delete( index );
            }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public override void Clear()
            {
            CrossElementFieldListManagerDataBroker.Clear();
            }

        /// <summary>
        /// Selects the element IDs.
        /// </summary>
        /// <param name="sortContextCollection">The sort context collection.</param>
        /// <param name="filterContextCollection">The filter context collection.</param>
        /// <returns></returns>
        public override IHmIDDelayedCollection SelectElementIDs( SortContextCollection sortContextCollection,
            FilterContextCollection filterContextCollection )
            {
            // Reload runs first so that Count below reflects the new sort and filter; without it
            // the returned IDs would describe the previous result set.
            Reload( sortContextCollection, filterContextCollection );

            // Presized to Count because exactly one ID is added per item.
            HmIDCollection hmIDCollection = new HmIDCollection( Count );

            // The returned IDs are positions 0..Count-1 in the broker's current sorted, filtered
            // list, not element IDs; for Count 3 the collection is {0, 1, 2}. They stay valid only
            // until the next Reload, Add, Delete or Clear. When Count is 0 the collection is
            // empty.
            for( int i = 0; i < Count; i++ )
                {
                hmIDCollection.Add( i );
                }

            return new GenericHmIDDelayedCollection( hmIDCollection );
            }

        /// <summary>
        /// Refreshes the collection managed by this field list manager based on updated sort and
        /// filter arguments.
        /// </summary>
        /// <param name="sortContexts">The sort context collection.</param>
        /// <param name="filterContexts">The filter context collection.</param>
        public virtual void Reload(SortContextCollection sortContexts, 
            FilterContextCollection filterContexts)
            {
            // Sort and filter state lives in the broker; ActiveSortContexts and
            // ActiveFilterContexts read it back from there after this call.
            CrossElementFieldListManagerDataBroker.Initialize(sortContexts, filterContexts);
            }
        #endregion

        /// <summary>
        /// Returns the number of elements.
        /// </summary>
        /// <returns>An integer representing the number of elements.</returns>
        public override int Count
            {
            // Count of the broker's last load, after filtering, so it changes only through the
            // broker.
            get { return CrossElementFieldListManagerDataBroker.Count; }
            }
        
        /// <summary>
        /// Creates a new cross-element field list manager.
        /// </summary>
        /// <param name="domainDataSet">The dataset containing domain elements.</param>
        /// <param name="collectionFieldType">Type of the collection field.</param>
        /// <param name="hmIDFieldType">Type of the ID field.</param>
        /// <param name="crossElementFieldListManagerDataBroker">The cross element field list manager data broker.</param>
        public CrossElementFieldListManagerBase(IDomainDataSet domainDataSet, IFieldType collectionFieldType,
            IFieldType hmIDFieldType, ICrossElementFieldListManagerDataBroker crossElementFieldListManagerDataBroker)
            : base(domainDataSet, collectionFieldType)
            {
            m_hmIDFieldType = hmIDFieldType;
            m_crossElementFieldListManagerDataBroker = crossElementFieldListManagerDataBroker;
            // Built after the base constructor has run, because it wraps the CollectionFieldType
            // set up there; FieldType("ItemID") hands out this same instance.
            CollectionItemIDFieldType = new CollectionItemIDFieldType( CollectionFieldType );
            }

        /// <summary>
        /// The two synthetic columns of a cross-element list are resolved here ahead of the base
        /// lookup. Any other name, including an item field named "ElementID" or "ItemID", is
        /// resolved by the base class.
        /// </summary>
        protected override IFieldType FieldType(string name)
            {
            switch( name )
                {
                // The element column uses the field type passed to the constructor, not one taken
                // from the collection.
                case "ElementID": return m_hmIDFieldType;
                case "ItemID": return CollectionItemIDFieldType;
                default: return base.FieldType(name);
                }
            }
       
        /// <summary>
        /// Gets the cross element field list manager data broker.
        /// </summary>
        /// <value>
        /// The cross element field list manager data broker.
        /// </value>
        protected ICrossElementFieldListManagerDataBroker CrossElementFieldListManagerDataBroker
            {
            get { return m_crossElementFieldListManagerDataBroker; }
            }

        private int m_activeElementID;
        private IFieldType m_hmIDFieldType;
        private ICrossElementFieldListManagerDataBroker m_crossElementFieldListManagerDataBroker;
        /// <summary>
        /// Public and writable, so a caller can replace what FieldType("ItemID") returns.
        /// </summary>
        public IFieldType CollectionItemIDFieldType;
        }
    }
