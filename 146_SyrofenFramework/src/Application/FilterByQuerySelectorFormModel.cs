using System.Collections;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Application
{
    public class FilterByQuerySelectorFormModel : SyrofenFormModel
    {
        #region Fields
 
        private int m_domainElementTypeID;
        /// <summary>
        /// The query element to child nodes.
        /// </summary>
        private IQueryElementNodeModel m_queryElement;

        private FilterByQuerySelectorEditorModel m_filterByQuerySelectorEditorModel;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterByQuerySelectorFormModel"/> class.
        /// </summary>
        /// <param name="domainElementTypeID">The type of the domain element.</param>
        /// <param name="queryElement">The query element.</param>
        /// <param name="applicationModel">The application model.</param>
        public FilterByQuerySelectorFormModel(int domainElementTypeID, IQueryElementNodeModel queryElement, IApplicationModel applicationModel) : 
            base("FilterByQuerySelectorFormModel", applicationModel)
        {
            m_domainElementTypeID = domainElementTypeID;
            m_queryElement = queryElement;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the query ID to elements hash table from the appropriate <see cref="FilterByQuerySelectorEditorModel"/>.
        /// </summary>
        /// <value>
        /// The query ID to element hash table, where the element is an IQueryElementNodeModel.
        /// </value>
        public Hashtable QueryIDToElementMap
        {
            get
            {
                // This reads the lazy property, so the editor model is created if it has never
                // been requested.
                return FilterByQuerySelectorEditorModel.GetQueryIDToElementMap();
            }
        }

        #endregion

        #region SyrofenFormModel overrides

        /// <summary>
        /// Commits changes of the editor model, then completes the form with a positive result.
        /// </summary>
        public override void Ok()
        {    
            // The editor model exists only after the property was read; if it was never created
            // there is nothing to commit, and the form still completes.
            if (m_filterByQuerySelectorEditorModel != null)
            {
                m_filterByQuerySelectorEditorModel.Commit();
            }

            // Commit runs before the base completion, so the selected queries are stored before
            // the result becomes visible.
            base.Ok();
        }

        public override void Cancel()
        {
            // Edits are rolled back before the base cancellation; with no editor model there is
            // nothing to roll back.
            if (m_filterByQuerySelectorEditorModel != null)
            {
                m_filterByQuerySelectorEditorModel.CancelEdit();
            }

            base.Cancel();
        }

        public override void Dispose()
        {
            if (m_filterByQuerySelectorEditorModel != null)
            {
                // Only an editor model that was actually created is disposed; the field is not
                // cleared afterwards.
                m_filterByQuerySelectorEditorModel.Dispose();
            }

            base.Dispose();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the <see cref="FilterByQuerySelectorEditorModel"/>.
        /// </summary>
        public FilterByQuerySelectorEditorModel FilterByQuerySelectorEditorModel
        {
            get
            {
                if (m_filterByQuerySelectorEditorModel == null)
                {
                    // The application model is cast to IDomainApplicationModel here, so the cast
                    // throws on first access if the form was given another kind of application
                    // model.
                    m_filterByQuerySelectorEditorModel = 
                        new FilterByQuerySelectorEditorModel(m_domainElementTypeID, m_queryElement, (IDomainApplicationModel)ApplicationModel);
                }
                return m_filterByQuerySelectorEditorModel;
            }
        }

        #endregion
    }
}
