/*
 * Adds sort and filter state, selection rules and sort events to a read-only table editor model
 * built on an HmIDCollection. Callers set the sort and filter contexts as plain arrays. Derived
 * classes do the actual sorting and filtering in the abstract ApplySortFilter and decide which
 * fields are selectable. The protected helpers raise BeforeSortAndFilter and AfterSortAndFilter.
 * The model owns its collection: it creates one lazily, disposes the old one when a new one is
 * assigned, and disposes it when the model is disposed.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
    public abstract class SelectableHmIDCollectionReadOnlyTableEditorModelBase
        : HmIDCollectionReadOnlyTableEditorModelBase, ISelectableTableEditorModel
    {
       /// <summary>
       /// Stored exactly as assigned and null until FilterContext is set, so readers must allow for
       /// null.
       /// </summary>
       private TableEditorFilterContext[] m_filterContexts;
        private TableEditorSortContext[] m_sortContexts;

        public abstract void ApplySortFilter();
        public abstract bool IsSelectable(IFieldDefinition fieldDefinition);
        public event EventHandler BeforeSortAndFilter;
        public event EventHandler AfterSortAndFilter;

        
        public SelectableHmIDCollectionReadOnlyTableEditorModelBase(HmIDCollection ahmIdCollection, string aname)
            : base(ahmIdCollection, aname)
        {
        }

        public override void Dispose()
        {
            // This reads through the property, so if no collection was held, an empty one is
            // created first and then disposed if it is IDisposable.
            if (HmIDCollection is IDisposable)
                ((IDisposable)HmIDCollection).Dispose();
        }

        /// <summary>
        /// The query element is not used; every call falls through to the parameterless abstract
        /// overload.
        /// </summary>
        public virtual void ApplySortFilter(Syrofen.Framework.Manager.DomainQueryElement queryElement)
        {
            this.ApplySortFilter();
        }

        public virtual void OnAfterGlobalEdit(IDomainFieldDefinition dfd)
        {

        }

        #region ISelectableTableEditorModel Members


        /// <summary>
        /// Always false, so this model never applies a default sort.
        /// </summary>
        public bool ApplyDefaultSort()
        {
            return false;
        }

        /// <summary>
        /// Always false, so a sort can never be saved as the default from this model.
        /// </summary>
        public bool AllowSaveSortAsDefault
        {
            get { return false; }
        }

        #endregion

        #region "ITableEditorModel Members"
        /// <summary>
        /// The getter never returns null, because the first read creates an empty collection.
        /// </summary>
        public override HmIDCollection HmIDCollection
        {
            get
            {
                if (m_hmIDCollection == null)
                {
                    m_hmIDCollection = new HmIDCollection();
                }
                return m_hmIDCollection;
            }
            set
            {
                // The collection held before is disposed before the new value is stored, so the
                // model takes ownership of whatever is assigned.
                if (m_hmIDCollection != null)
                {
                    if (m_hmIDCollection is IDisposable)
                    {
                        ((IDisposable)m_hmIDCollection).Dispose();
                    }
                }
                m_hmIDCollection = value;
            }
        }



        public TableEditorSortContext[] SortContext
        {
            get { return m_sortContexts; }
            set { m_sortContexts = value; }
        }

        public TableEditorFilterContext[] FilterContext
        {
            get { return m_filterContexts; }
            set { m_filterContexts = value; }
        }

        #endregion


        /// <summary>
        /// Raised with EventArgs.Empty; nothing happens when no handler is attached.
        /// </summary>
        protected void OnBeforeSortAndFilter()
        {
            if (BeforeSortAndFilter != null)
            {
                BeforeSortAndFilter(this, EventArgs.Empty);
            }
        }

        protected void OnAfterSortandFilter()
        {
            if (AfterSortAndFilter != null)
            {
                AfterSortAndFilter(this, EventArgs.Empty);
            }
        }
    }
}
