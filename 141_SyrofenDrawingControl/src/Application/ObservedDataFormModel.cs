/*
 * Form model for the observed data of one graph element. It takes the element's observed data
 * manager at construction, lazily builds a list-view user control model over that manager, and
 * uses the element's label as the form label.
 */
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.Control.Application
{
    public class ObservedDataFormModel : SyrofenFormModel
    {
        private ObservedDataElementManager m_manager = null;
        private ObservedDataListViewUserControlModel m_ObservedDataUserControlModel = null;
        private GraphElement m_graphElement = null; 

        public ObservedDataFormModel(string astringName, IApplicationModel aapplicationModel, GraphElement graphElement)
            : base(astringName, aapplicationModel)
        {
            // The manager is read only once, here, so a manager replaced on the element later is
            // not picked up; a null graphElement throws at this line.
            m_manager = graphElement.ObservedDataElementManager;
            m_graphElement = graphElement;
        }

        public ObservedDataListViewUserControlModel ObservedDataUserControlModel
        {  
            get
            {
                // Created on first read and cached for the life of the form model.
                if (m_ObservedDataUserControlModel == null)
                    m_ObservedDataUserControlModel = NewObservedDataControlModel();
                return m_ObservedDataUserControlModel;
            }
        }

        /// <summary>
        /// The node label used for the form.
        /// </summary>
        public string FormLabel
        {
            get
            {
                return m_graphElement.Label;
            }
        }

        public override string HelpId
        {
            get
            {
                return "9002";
            }
        }

        private ObservedDataListViewUserControlModel NewObservedDataControlModel()
        {
            return new ObservedDataListViewUserControlModel("ObservedDataListViewUserControlModel", DomainApplicationModel, m_manager);
        }
    }
}
