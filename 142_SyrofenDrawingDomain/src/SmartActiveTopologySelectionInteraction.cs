/*
 * Active-topology selection interaction that applies on/off changes through the domain manager for
 * a project and keeps customer elements out of selection handling. The constructor stores the
 * domain manager and the project that is current at construction. UpdateActiveTopology passes the
 * turn-off and turn-on sets, with that stored project, to the manager in one call. Each selection
 * handler returns early for the customer element type and otherwise defers to the base class.
 */
using System.Drawing;

using Syrofen.Drawing;
using Syrofen.Drawing.Domain;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Domain
{
    public class SmartActiveTopologySelectionInteraction : SmartActiveTopologySelectionInteractionBase
    {
        #region Fields (2)

        private IDomainManager m_domainManager;
        private ILabeledElementDomainProject m_project;

        #endregion Fields

        #region Constructors (1)

        public SmartActiveTopologySelectionInteraction(IMultipleSelectEx amultipleSelectEx, IDrawingControl drawingControl, Point startPoint, ApplicationEventChannel applicationEventChannel, IDomainManager domainManager, DomainSelectionEventChannel domainSelectionEventChannel)
            : base(amultipleSelectEx, drawingControl, startPoint, applicationEventChannel, domainSelectionEventChannel)
        {
            this.DomainManager = domainManager;
            // The project is captured once, so this interaction keeps using it even if the
            // manager's current project changes later.
            this.Project = domainManager.CurrentProject;
        }

        #endregion Constructors

        #region Properties (2)

        private IDomainManager DomainManager
        {
            get { return m_domainManager; }
            set { m_domainManager = value; }
        }

        private ILabeledElementDomainProject Project
        {
            get { return m_project; }
            set { m_project = value; }
        }

        #endregion Properties

        #region Methods (6)

        // Protected Methods (6) 

        protected override void UpdateActiveTopology(SelectionSetItemCollection elementsToTurnOff, SelectionSetItemCollection elementsToTurnOn)
        {
            // Both sets go to the manager in one call, together with the project captured in the
            // constructor.
            DomainManager.UpdateFeaturesIsActive(elementsToTurnOff, elementsToTurnOn, Project);
        }

        protected override void HandleElementSelected(int aelementTypeId, int aid)
        {
            // Selecting a customer element does nothing here; all other types go to the base
            // handling.
            if (aelementTypeId == (int)ElementTypes.Customer) return;
            base.HandleElementSelected(aelementTypeId, aid);
        }

        protected override void HandleElementsAdded(SelectionSetItem ssitem)
        {
            // Added customer items are ignored, so they never reach the base handling.
            if (ssitem.ElementTypeId == (int)ElementTypes.Customer) return;
            base.HandleElementsAdded(ssitem);
        }

        protected override void HandleElementsAdded(SelectionSetItem ssitem, IProgressIndicator indicator)
        {
            // The progress-reporting variant filters customers the same way, so both paths behave
            // alike.
            if (ssitem.ElementTypeId == (int)ElementTypes.Customer) return;
            base.HandleElementsAdded(ssitem, indicator);
        }

        protected override void HandleElementsRemoved(SelectionSetItem ssitem)
        {
            // Removed customer items are ignored as well, matching the add handlers.
            if (ssitem.ElementTypeId == (int)ElementTypes.Customer) return;
            base.HandleElementsRemoved(ssitem);
        }

        protected override void HandleElementsRemoved(SelectionSetItem ssitem, IProgressIndicator indicator)
        {
            // The progress-reporting variant filters customers the same way, so removal stays
            // consistent with addition.
            if (ssitem.ElementTypeId == (int)ElementTypes.Customer) return;
            base.HandleElementsRemoved(ssitem, indicator);
        }

        #endregion Methods
    }
}
