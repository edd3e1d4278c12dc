/*
 * Adds filtering and sorting to an object list manager by remembering the id collection from the
 * last selection. SelectElementIDs resets that state when neither sort nor filter is given, or
 * when the filter list is empty and the sort is empty too. Otherwise it runs the filter and sort
 * over the current ids. GetElementIDs returns the remembered ids, or every list position when none
 * are stored.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public abstract class SelectableObjectListManagerBase : ObjectListManagerBase, ISelectableManager
    {
        public SelectableObjectListManagerBase()
        {
        }

        #region ISelectableManager Members

        public void ResetFilterSort()
        {
            m_idsFilteredSorted = null;
            // Drops the stored selection and reassigns ListManager from UnalteredListManager,
            // bringing back the list as it was before any filter or sort.
            ListManager = UnalteredListManager;
        }

        public virtual IFieldCollectionDataReader GetDataReader(string queryName, FieldTypeCollection fields, IDictionary parametersMap)
        {
            return null;
        }

        public virtual void Validate(FilterContextCollection filterContextCollection)
        {
            
        }

        public virtual IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
        {
            if (sortContextCollection == null && filterContextCollection == null)
            {
                ResetFilterSort();
                return null;
            }

            // A non-null but empty filter list clears any earlier selection. With a non-empty sort
            // the method then falls through, so the sort runs over all positions.
            if (sortContextCollection != null && filterContextCollection != null && filterContextCollection.Count == 0)
            {
                ResetFilterSort();

                //Blank filter list: if the sort is empty just return a null id set
                if (sortContextCollection.Count == 0)
                {
                    return null;
                }
            }

            FilterSortLibrary filterSortLibrary = NewFilterSortLibrary();
            filterContextCollection.IdsToFilter = GetElementIDs();
            IHmIDDelayedCollection idsSelected = filterSortLibrary.SelectElementIDsWithDataView(filterContextCollection, sortContextCollection);

            // The result is cast to HmIDCollection and stored. Unless a reset happens first, the
            // next selection filters this result instead of the full list.
            m_idsFilteredSorted = (HmIDCollection)idsSelected;

            return idsSelected;
        }

        protected virtual FilterSortLibrary NewFilterSortLibrary()
        {
            return new FilterSortLibrary();
        }

        protected void SetSelectedIds(HmIDCollection ids)
        {
            m_idsFilteredSorted = ids;
        }

        protected HmIDCollection GetElementIDs()
        {
            if (m_idsFilteredSorted != null)
            {
                return m_idsFilteredSorted;
            }

            // With no stored selection every position from 0 to Count-1 is listed; for example,
            // Count 3 gives 0, 1, 2.
            HmIDCollection idsAll = new HmIDCollection(Count);

            for (int i = 0; i < Count; i++)
            {
                idsAll.Add(i);
            }

            return idsAll;
        }
        #endregion

        #region Fields

        private HmIDCollection m_idsFilteredSorted;

        #endregion
    }
}
