/*
 * Backs a form that lists results for a caller-supplied set of element IDs and prints or previews
 * them through a caller-supplied IReportInteraction, under a caller-supplied label. The results
 * list model is created on the first read of ElementResultsList and disposed along with the form.
 * Project and Manager are resolved from the application's current project each time they are read.
 */
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    public class ElementResultsEditorFormModel : SyrofenFormModel
    {
        private ElementResultsListViewEditorModel   m_listViewElementResults;
        private HmIDCollection m_elementIds;
        private IReportInteraction m_reportInteraction;
        private string m_stringLabel;

        public ElementResultsEditorFormModel(IApplicationModel aapplicationModel, HmIDCollection elementIds, IReportInteraction reportInteraction, string label) 
            : base("ElementResultsEditorFormModel", aapplicationModel)
        {
            m_elementIds = elementIds;
            m_reportInteraction = reportInteraction;
            m_stringLabel = label;
        }

        /// <summary>
        /// After disposal the field is null, so a later read of ElementResultsList builds a fresh
        /// list model.
        /// </summary>
        public override void Dispose()
        {
            if (m_listViewElementResults != null)
            {
                m_listViewElementResults.Dispose();
            }
            m_listViewElementResults = null; 
            base.Dispose();
        }

        public void PrintPreview()
        {
            ReportInteraction.PrintPreview(ElementIds);
        }

        public void Print()
        {
            ReportInteraction.Print(ElementIds);
        }

        public ElementResultsListViewEditorModel ElementResultsList
        {
            get
            {
                if (m_listViewElementResults == null)
                {
                    // Requires the current project to be an IDomainProject: otherwise Project is
                    // null and the Manager lookup throws NullReferenceException.
                    m_listViewElementResults = new ElementResultsListViewEditorModel(ElementIds, Manager, CurrentNumericPresentationManager, Project);
                }

                return m_listViewElementResults;
            }
        }

        public override string Label 
        { 
            get 
            { 
                return m_stringLabel;
            } 
        }

        public override string HelpId
        {
            get
            {
                // A literal help ID, not one of the StandardHelpIDs members.
                return "50008";
            }
        }

        private IDomainProject Project
        {
            get
            {
                return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            }
        }

        private IModelingElementManager Manager
        {
            get
            {
                return Project.DomainDataSet.DomainElementManager(DomainDataAccessOptions.ElementsByIdOption);
            }
        }

        private HmIDCollection ElementIds
        {
            get
            {
                return m_elementIds;
            }
        }

        private IReportInteraction ReportInteraction
        {
            get
            {
                return m_reportInteraction;
            }
        }
    }
}
