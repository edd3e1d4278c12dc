/*
 * Undoable action that copies an existing calculation options element through the generic domain
 * element copy, then reports calculation options changed on the scenario event channel. The base
 * class does the copying and its own success handling. This class adds only the notification.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.EditorModel
{
    public class UndoableCalculationOptionsCopyNodeAction : UndoableDomainElementCopyAction
    {
        #region Construction

        /// <summary>
        /// originalElementID goes to the base class as the element to copy; the scenario channel is
        /// kept solely for the change notification.
        /// </summary>
        public UndoableCalculationOptionsCopyNodeAction(int elementTypeID, IModelingElementManager amanager,
                                                        DomainElementEventChannel channel, IDomainProject project, InitializeCopiedElementDelegate initializeNewElement,
                                                        int originalElementID, ScenarioEventChannel scenarioEventChannel) :
            base(elementTypeID, amanager, channel, project, initializeNewElement, originalElementID)
        {
            this.m_scenarioEventChannel = scenarioEventChannel;
        }

        #endregion

        #region Overrides

        protected override void DoActionBasic()
        {
            base.DoActionBasic();
        }

        /// <summary>
        /// The base success handling runs before the notification, which uses the element id held
        /// by the base class. Doing, redoing and undoing each notify identically, and other states
        /// do nothing.
        /// </summary>
        protected override void DoSucceeded()
        {
            base.DoSucceeded();

            switch (m_undoActionState)
            {
                case UndoableActionBase.UndoableActionState.DoingAction:
                    m_scenarioEventChannel.NotifyCalculationOptionsChanged(this, this.m_elementid);
                    break;
                case UndoableActionBase.UndoableActionState.RedoingAction:
                    m_scenarioEventChannel.NotifyCalculationOptionsChanged(this, this.m_elementid);
                    break;
                case UndoableActionBase.UndoableActionState.UndoingAction:
                    m_scenarioEventChannel.NotifyCalculationOptionsChanged(this, this.m_elementid);
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Variables

        private ScenarioEventChannel m_scenarioEventChannel;

        #endregion
    }
}
