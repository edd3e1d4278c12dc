/*
 * Event data for a change of selection, holding the selected items and, when given, the project
 * they belong to.
 */
using System;

using Syrofen.Framework.Application;

namespace Syrofen.Framework.Support
{
    public class DomainSelectionChangedEventArgs : EventArgs
    {
        #region Fields (2)

        private SelectionSetItemCollection m_selectionSetItems;
        private IProject m_project;

        #endregion Fields

        #region Constructors (2)

        public DomainSelectionChangedEventArgs(SelectionSetItemCollection selectionSetItems)
        {
            m_selectionSetItems = selectionSetItems;
        }

        /// <summary>
        /// Chains to the one-argument constructor and then adds the project.
        /// </summary>
        public DomainSelectionChangedEventArgs(SelectionSetItemCollection selectionSetItems, IProject project)
            : this(selectionSetItems)
        {
            m_project = project;
        }

        #endregion Constructors

        #region Properties (2)

        public SelectionSetItemCollection SelectionSetItems
        {
            get { return m_selectionSetItems; }
        }

        /// <summary>
        /// Null when the one-argument constructor was used.
        /// </summary>
        public IProject Project
        {
            get { return m_project; }
        }

        #endregion Properties        
    }
}
