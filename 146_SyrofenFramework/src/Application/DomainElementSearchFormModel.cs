/*
 * Runs label searches over a domain project's data set, limited to a set of valid element type
 * ids, and shows the hits in a results table editor model. SearchByLabel asks a lazily created
 * search object for matches, passes them through the optional ApplyFilter event, then resets the
 * table with the outcome. ElementIdAt maps a table row back to its element id. The project comes
 * from the constructor, or else from the application's current project.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;

namespace Syrofen.Framework.Application
{
    public class DomainElementSearchFormModel : PreInitializedSyrofenFormModel
    {
        public DomainElementSearchFormModel(HmIDCollection validDomainElementTypeIds) : this(validDomainElementTypeIds, null) {}
        public DomainElementSearchFormModel(HmIDCollection validDomainElementTypeIds, IDomainProject domainProject) : base("DomainElementSearchFormModel")
        {
            // m_project must be set before the next lines read DomainProject; otherwise they would
            // fall back to the current project.
            m_project = domainProject;
            ValidElementTypeIds = validDomainElementTypeIds;
            // The table starts with an empty id collection and fills on the first search.
            ResultsTableEditorModel = new DomainElementSearchResultsTableEditorModel(DomainApplicationModel, new HmIDCollection(), DomainProject.DomainDataSet);
        }

        #region IDisposable Members
        
        public override void Dispose()
        {
            if(ResultsTableEditorModel != null)
            {
                ResultsTableEditorModel.Dispose();
            }
            // Once cleared, later calls to SearchByLabel or ElementIdAt find no table.
            ResultsTableEditorModel = null;

            base.Dispose();
        }

        #endregion

        #region Public Methods

        public void SearchByLabel(string label)
        {
            DomainElementSearch.SearchByLabel(label);

            ResultsTableEditorModel.ResetEditorModel(OnApplyFilter(DomainElementSearch.Results));
        }

        public int ElementIdAt(int position)
        {
            return ResultsTableEditorModel.ElementIdAt(position);
        }

        #endregion

        #region Properties
        
        public DomainElementSearchResultsTableEditorModel ResultsTableEditorModel { get; private set; }

        public int SelectedItem { get; set; }

        #endregion

        /// <summary>
        /// With no handler attached, the search's own results are used unfiltered; a handler
        /// receives the valid type ids and decides which results are kept.
        /// </summary>
        protected HmIDCollection OnApplyFilter(HmIDCollection results)
        {
            if(ApplyFilter != null)
            {
                return ApplyFilter(ValidElementTypeIds, results);
            }
            return DomainElementSearch.Results;
        }

        #region Delegates and Events

        public event ApplyFilterDelegate ApplyFilter;

        #endregion
        
        #region Implementation

        protected virtual IDomainElementSearch NewDomainElementSearch()
        {
            // The as cast yields null when the data set does not implement IDomainDataSetSearch.
            return new DomainElementSearch(DomainProject.DomainDataSet as IDomainDataSetSearch, ValidElementTypeIds);
        }

        protected IDomainProject DomainProject
        {
            get
            {
                return m_project ?? DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            }
        }

        protected HmIDCollection ValidElementTypeIds { get; private set; }

        #endregion

        #region Member Variables

        private IDomainElementSearch m_domainElementSearch;

        private IDomainElementSearch DomainElementSearch
        {
            get
            {
                // Created once and cached, so the data set and type ids are those current at the
                // first search.
                return (m_domainElementSearch) ?? (m_domainElementSearch = NewDomainElementSearch());
            }
        }

        private IDomainProject m_project;

        #endregion
    }
}
