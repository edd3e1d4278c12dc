/*
 * Tracks a selection of elements grouped by element type, limited to the valid type IDs given at
 * construction. The constructor copies the valid types into a lookup table. It then sorts the
 * starting selection into per-type ID lists by asking the domain data set for each ID's type. The
 * type-aware add and remove calls update those lists and echo back what was requested, while the
 * plain-ID pick methods throw NotSupportedException. EndSelection or CancelSelection raises
 * SelectionEnded once, with a snapshot from CurrentSelection, and ClearSelection empties the lists
 * and re-arms that event. The mode and style setters notify listeners through their change events.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Mapping.Support
{
    public class StandardMultiSelectEx : IMultipleSelectEx
    {
        private IDomainDataSet m_domainDataSet;
        private HmIDCollection m_originalSelection;
        private bool m_boolSupportsSelectionStyle = true;
        /// <summary>
        /// Holds the valid element type IDs, each stored as both key and value. It is filled only
        /// in the constructor and is also the source for the cached ValidElementTypes array.
        /// </summary>
        private IHmIDToObjectDictionary m_dicValidElementTypeIds;
        /// <summary>
        /// Cache for ValidElementTypes; it stays null until that property is first read.
        /// </summary>
        private int[] m_ValidElementTypes = null;

        /// <summary>
        /// Maps an element type ID to the HmIDCollection of element IDs selected for that type.
        /// Only types found in the valid-type table ever get an entry.
        /// </summary>
        private IHmIDToObjectDictionary m_selectedItems;

        private InteractionMode m_interactionMode;
        private MultiSelectSelectionStyle m_multiSelectSelectionStyle;
        private MultiPickSelectionMode m_selectionMode;
        private bool m_boolSupportsInvertSelection = false;
        private bool m_boolSupportsClearSelection = true;
        /// <summary>
        /// Guards EndSelection and CancelSelection so that SelectionEnded fires at most once until
        /// ClearSelection resets the flag.
        /// </summary>
        private bool m_boolSelectionEnded = false;

        public event InteractionModeChangedEventHandler InteractionModeChanged;
        public event MultiSelectSelectionStyleChangedEventHandler SelectionStyleChanged;
        public event MultiPickSelectionModeChangedEventHandler SelectionModeChanged;
        public event MultiSelectExSelectionEndedEventHandler SelectionEnded;
        /// <summary>
        /// Handlers subscribed through the IMultiplePick interface go into the private
        /// MultiPickSelectionEnded delegate, which is kept apart from the public SelectionEnded
        /// event and its MultiSelectExSelectionEndedEventArgs.
        /// </summary>
        event MultiPickSelectionEndedEventHandler IMultiplePick.SelectionEnded
        {
            add { this.MultiPickSelectionEnded += value; }
            remove { this.MultiPickSelectionEnded -= value; }
        }
        private event MultiPickSelectionEndedEventHandler MultiPickSelectionEnded;
        public event EventHandler SelectionCleared;

        public StandardMultiSelectEx(IDomainDataSet domainDataSet, HmIDCollection acurrentSelection, HmIDCollection validElementTypeIds)
        {
            m_domainDataSet = domainDataSet;
            m_originalSelection = acurrentSelection;
            // If validElementTypeIds contains the same ID twice, the indexer overwrites the key,
            // so the duplicates collapse into one entry.
            m_dicValidElementTypeIds = new HmIDToObjectHashtable(validElementTypeIds.Count);
            for (int index = 0; index < validElementTypeIds.Count; ++index)
            {
                this.ValidElementTypeIds[validElementTypeIds[index]] = validElementTypeIds[index];
            }

            // This must run after the valid-type table is built, because InitializeSelection
            // filters by that table and sizes the selection table from its count.
            InitializeSelection(acurrentSelection);
        }

        #region IMultiplePick Members

        /// <summary>
        /// Only the type-aware CurrentSelection works; a caller holding this object as
        /// IMultiplePick gets NotSupportedException here.
        /// </summary>
        HmIDCollection IMultiplePick.CurrentSelection()
        {
            throw new NotSupportedException("HmIDCollection CurrentSelection() not supported.");
        }

        #endregion

        #region IMultiplePick Members

        /// <summary>
        /// The plain-ID add and remove members always throw. The overloads that take an
        /// elementTypeId are the working path.
        /// </summary>
        public HmIDCollection AddElement(int id)
        {
            throw new NotSupportedException("AddElement(int) not supported.");        
        }

        public HmIDCollection RemoveElement(int id)
        {
            throw new NotSupportedException("ReomveElement(int) not supported.");      
        }

        /// <summary>
        /// Drops every per-type list and re-arms EndSelection and CancelSelection. It does not
        /// raise SelectionCleared.
        /// </summary>
        public void ClearSelection()
        {
            this.SelectedItems.Clear();

            this.IsSelectionEnded = false;
        }

        /// <summary>
        /// Only the first End or Cancel after construction or ClearSelection raises SelectionEnded,
        /// here with cancelled set to false. Later calls return without notifying anyone.
        /// </summary>
        public void EndSelection()
        {
            if (this.IsSelectionEnded)
            {
                return;
            }
            this.IsSelectionEnded = true;

            this.OnSelectionEnded(false);
        }

        /// <summary>
        /// Uses the same one-shot guard as EndSelection but reports cancelled as true. The selected
        /// IDs are kept, not rolled back.
        /// </summary>
        public void CancelSelection()
        {
            if (this.IsSelectionEnded)
            {
                return;
            }

            this.IsSelectionEnded = true;

            this.OnSelectionEnded(true);
        }

        public HmIDCollection AddElements(HmIDCollection ids)
        {
            throw new NotSupportedException("AddElements(HmIDCollection) not supported.");  
        }

        public HmIDCollection RemoveElements(HmIDCollection ids)
        {
            throw new NotSupportedException("RemoveElements(HmIDCollection) not supported.");  
        }

        #endregion

        #region IMultiplePickWithValidElementTypes Members

        /// <summary>
        /// Returns an empty collection when elementTypeId is not valid. Otherwise the ID is added
        /// once and the result holds one item with just that ID, whether or not the selection
        /// changed. Example: adding 9 under type 2 when type 2 already holds [5, 9] leaves [5, 9]
        /// and still returns (2, [9]).
        /// </summary>
        public SelectionSetItemCollection AddElement(int elementTypeId, int id)
        {
            SelectionSetItemCollection selectionSetCollection 
                = new SelectionSetItemCollection();

            SelectionSetItem selectionSetItem = null;
            if (this.ValidElementTypeIds.Contains(elementTypeId))
            {
                this.InitializeSelectedItems(elementTypeId);
                if (!((HmIDCollection)this.SelectedItems[elementTypeId]).Contains(id))
                {
                    ((HmIDCollection)this.SelectedItems[elementTypeId]).Add(id);
                }

                HmIDCollection ids = new HmIDCollection(1);
                ids.Add(id);
                selectionSetItem = new SelectionSetItem(elementTypeId, ids);
                selectionSetCollection.Add(selectionSetItem);
            }

            return selectionSetCollection;
        }

        /// <summary>
        /// Removing an ID that is not selected leaves the selection unchanged, yet the returned
        /// collection still names that ID.
        /// </summary>
        public SelectionSetItemCollection RemoveElement(int elementTypeId, int id)
        {
            SelectionSetItemCollection selectionSetCollection
                = new SelectionSetItemCollection();

            SelectionSetItem selectionSetItem = null;
            if (this.ValidElementTypeIds.Contains(elementTypeId))
            {
                // Creates an empty list for the type even when nothing is removed, so
                // CurrentSelection can later report a type with no IDs.
                this.InitializeSelectedItems(elementTypeId);
                if (((HmIDCollection)this.SelectedItems[elementTypeId]).Contains(id))
                {
                    ((HmIDCollection)this.SelectedItems[elementTypeId]).Remove(id);
                }

                HmIDCollection ids = new HmIDCollection(1);
                ids.Add(id);
                selectionSetItem = new SelectionSetItem(elementTypeId, ids);
                selectionSetCollection.Add(selectionSetItem);
            }

            return selectionSetCollection;
        }

        public SelectionSetItemCollection AddElements(int elementTypeId, HmIDCollection ids)
        {
            SelectionSetItemCollection selectionSetCollection
                = new SelectionSetItemCollection();

            SelectionSetItem selectionSetItem = null;
            if (this.ValidElementTypeIds.Contains(elementTypeId))
            {
                // Each ID goes through the single-ID AddElement, which repeats the type check and
                // the duplicate guard; the per-call results are discarded.
                for (int counter = 0; counter < ids.Count; ++counter)
                {
                    this.AddElement(elementTypeId, ids[counter]);
                }

                // The returned item lists every ID passed in, in input order and including
                // repeats, not only the IDs that were newly added.
                HmIDCollection addedIds = new HmIDCollection(ids.Count);
                addedIds.AddRange(ids);

                selectionSetItem = new SelectionSetItem(elementTypeId, addedIds);
                selectionSetCollection.Add(selectionSetItem);
            }

            return selectionSetCollection;
        }

        public SelectionSetItemCollection RemoveElements(int elementTypeId, HmIDCollection ids)
        {
            SelectionSetItemCollection selectionSetCollection
                = new SelectionSetItemCollection();

            SelectionSetItem selectionSetItem = null;
            if (this.ValidElementTypeIds.Contains(elementTypeId))
            {
                for (int counter = 0; counter < ids.Count; ++counter)
                {
                    // Each ID goes through the single-ID RemoveElement, so IDs that were not
                    // selected are skipped silently.
                    this.RemoveElement(elementTypeId, ids[counter]);
                }

                // Like AddElements, the result echoes all requested IDs, not only those actually
                // removed.
                HmIDCollection removedIds = new HmIDCollection(ids.Count);
                removedIds.AddRange(ids);

                selectionSetItem = new SelectionSetItem(elementTypeId, removedIds);
                selectionSetCollection.Add(selectionSetItem);
            }

            return selectionSetCollection;

        }

        /// <summary>
        /// Builds one SelectionSetItem per entry in SelectedItems and passes the stored
        /// HmIDCollection itself to each item. The order follows the hashtable's enumeration, and
        /// empty lists left behind by removals are included.
        /// </summary>
        public SelectionSetItemCollection CurrentSelection()
        {
            SelectionSetItemCollection selectionSetCollection
                = new SelectionSetItemCollection();

            IHmIDToObjectDictionaryEnumerator enumerator = this.SelectedItems.GetEnumerator();
            while (enumerator.MoveNext())
            {
                HmIDCollection ids = (HmIDCollection)enumerator.Value;

                SelectionSetItem selectionSetItem 
                    = new SelectionSetItem(enumerator.Int32Key, ids);
                selectionSetCollection.Add(selectionSetItem);
            }

            return selectionSetCollection;
        }

        public SelectionSetItemCollection CurrentElementsToTurnOff()
        {
            throw new NotSupportedException("CurrentElementsToTurnOff() not supported.");
        }

        public SelectionSetItemCollection CurrentElementsToTurnOn()
        {
            throw new NotSupportedException("CurrentElementsToTurnOn() not supported.");
        }

        #endregion

        #region IMultipleSelectEx Members

        /// <summary>
        /// Every assignment raises InteractionModeChanged, even when the new value equals the old
        /// one.
        /// </summary>
        public InteractionMode InteractionMode
        {
            get
            {
                return this.m_interactionMode;
            }
            set
            {
                this.m_interactionMode = value;
                this.OnInteractionModeChanged();
            }
        }

        public MultiSelectSelectionStyle SelectionStyle
        {
            get
            {
                return this.m_multiSelectSelectionStyle;
            }
            set
            {
                // Unlike InteractionMode and SelectionMode, this setter raises its event only when
                // the style actually changes.
                if (this.m_multiSelectSelectionStyle != value)
                {
                    this.m_multiSelectSelectionStyle = value;
                    this.OnSelectionStyleChanged();
                }
            }
        }

        public MultiPickSelectionMode SelectionMode
        {
            get
            {
                return this.m_selectionMode;
            }
            set
            {
                this.m_selectionMode = value;
                this.OnSelectionModeChanged();
            }
        }

        /// <summary>
        /// Built once, on first read, by copying the keys of the valid-type table; after that the
        /// same array is returned. The order follows the table's key enumeration.
        /// </summary>
        public int[] ValidElementTypes
        {
            get
            {
                if (this.m_ValidElementTypes == null)
                {
                    this.m_ValidElementTypes = new int[this.ValidElementTypeIds.Count];
                    this.ValidElementTypeIds.Keys.CopyTo(this.m_ValidElementTypes, 0);
                }
                return this.m_ValidElementTypes;
            }
        }

        /// <summary>
        /// The capability flags only store what callers set. By default selection style and clear
        /// are supported and invert is not.
        /// </summary>
        public bool SupportsSelectionStyle
        {
            get
            {
                return this.m_boolSupportsSelectionStyle;
            }
            set
            {
                this.m_boolSupportsSelectionStyle = value;
            }
        }

        public bool SupportsInvertSelection
        {
            get
            {
                return this.m_boolSupportsInvertSelection;
            }
            set
            {
                this.m_boolSupportsInvertSelection = value;
            }
        }

        public bool SupportsClearSelection
        {
            get
            {
                return this.m_boolSupportsClearSelection;
            }
            set
            {
                this.m_boolSupportsClearSelection = value;
            }
        }

        #endregion

        #region Methods

        private void OnInteractionModeChanged()
        {
            if (this.InteractionModeChanged != null)
            {
                this.InteractionModeChanged(this,
                    new InteractionModeChangedEventArgs(this.InteractionMode));
            }
        }

        private void OnSelectionStyleChanged()
        {
            if (this.SelectionStyleChanged != null)
            {
                this.SelectionStyleChanged(this,
                    new MultiSelectSelectionStyleChangedEventArgs(this.SelectionStyle));
            }
        }

        private void OnSelectionModeChanged()
        {
            if (this.SelectionModeChanged != null)
            {
                this.SelectionModeChanged(this, 
                    new MultiPickSelectionModeChangedEventArgs(this.SelectionMode));
            }
        }

        /// <summary>
        /// The event args carry a fresh collection from CurrentSelection plus the cancelled flag.
        /// That snapshot is built only when a handler is attached.
        /// </summary>
        private void OnSelectionEnded(bool cancelled)
        {
            if (this.SelectionEnded != null)
            {
                this.SelectionEnded(this, 
                    new MultiSelectExSelectionEndedEventArgs(this.CurrentSelection(),
                    cancelled));
            }
        }

        private void OnSelectionCleared()
        {
            if (this.SelectionCleared != null)
            {
                this.SelectionCleared(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Groups the starting IDs by element type. Example: IDs [5, 7, 9], where 5 and 9 are type
        /// 2 and 7 is type 3, with only type 2 valid, give {2: [5, 9]} and 7 is dropped. Unlike
        /// AddElement, this makes no duplicate check, so an ID repeated in the input is stored
        /// twice.
        /// </summary>
        private void InitializeSelection(HmIDCollection selectedIds)
        {
            // Replaces any previous table. Its capacity starts at the number of valid types, which
            // is the most entries it can ever hold.
            m_selectedItems = new HmIDToObjectHashtable(this.ValidElementTypeIds.Count);

            for (int i = 0; i < selectedIds.Count; i++)
            {
                int id = selectedIds[i];
                
                // Find the element type
                int elementType = this.DomainDataSet.DomainElementTypeID(id);
                if (this.ValidElementTypeIds.Contains(elementType))
                {
                    if (this.SelectedItems[elementType] == null)
                    {
                        this.SelectedItems[elementType] = new HmIDCollection();
                    }
                    HmIDCollection selection = (HmIDCollection)SelectedItems[elementType];
                    selection.Add(id);
                    this.SelectedItems[elementType] = selection;
                }
            }
        }

        /// <summary>
        /// Creates the per-type list on demand so that callers can cast and use the entry without a
        /// null check.
        /// </summary>
        private void InitializeSelectedItems(int elementTypeId)
        {
            if (this.SelectedItems[elementTypeId] == null)
            {
                this.SelectedItems[elementTypeId] = new HmIDCollection();
            }
        }

        #endregion

        #region Properties

        private IDomainDataSet DomainDataSet
        {
            get
            {
                return this.m_domainDataSet;
            }
            
        }

        private HmIDCollection OriginalSelection
        {
            get
            {
                return m_originalSelection;
            }
        }

        private IHmIDToObjectDictionary ValidElementTypeIds
        {
            get
            {
                return m_dicValidElementTypeIds;
            }
        }

        private IHmIDToObjectDictionary SelectedItems
        {
            get
            {
                return m_selectedItems;
            }
        }

        private bool IsSelectionEnded
        {
            get
            {
                return this.m_boolSelectionEnded;
            }
            set
            {
                this.m_boolSelectionEnded = value;
            }
        }

        #endregion
    }
}
