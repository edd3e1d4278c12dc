/*
 * Base for preview tables of load-build results over a disconnected object list. It keeps the
 * input data context for subclasses. Row labels are always empty and columns can't be edited,
 * reordered, resized or sorted. The column list is created lazily and starts empty, so subclasses
 * fill it through ColumnDefinitions.
 */
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Domain;

namespace Syrofen.LoadBuilder.Adapting
{
	public abstract class LoadBuilderResultsPrviewTableModelBase
        : DisconnectedObjectEditorModelBase
        , ITableEditorModel
    {
        IList m_listColumnDefinitions;
        /// <summary>
        /// Set once in the constructor and exposed to subclasses through Context.
        /// </summary>
        InputDataContext m_inputDataContext;

        #region Constructor
		public LoadBuilderResultsPrviewTableModelBase(string astringName, IObjectListManager amanager, NumericPresentationManager anpm, InputDataContext acontext)
			: base(astringName, amanager, anpm)
		{
            m_inputDataContext = acontext;
		}
        #endregion

        #region ITableEditorModel members
        // there is nothing in the domain model that keeps track of labels
        public string GetRowLabelAt(int aindex)
        {
            return string.Empty;
        }

        #region ITableEditorModel Members
        public IList ColumnDefinitions
        {
            get
            {
                // The list is created on first access, so callers never get null and additions
                // made through this property persist.
                if (m_listColumnDefinitions == null)
                {
                    m_listColumnDefinitions = new ArrayList();
                }

                return m_listColumnDefinitions; 
            }
        }

        /// <summary>
        /// Determines if the columns labeles can be edited
        /// </summary>
        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Determines whether Supports resiszing
        /// </summary>
        public bool SupportsColumnWidthResizing
        {
            get { return false; }
        }

        /// <summary>
        /// Determines if the row headers can be resized
        /// </summary>
        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return false; }
        }
        #endregion
        #endregion

        #region properties
        /// <summary>
        /// The context passed to the constructor, kept for subclasses to read input data from.
        /// </summary>
        protected InputDataContext Context
        {
            get { return m_inputDataContext; }
        }

        #endregion
    }

}
