/*
 * Undoable action that adds a calculation options element through the generic domain element add,
 * then reports on the scenario event channel that calculation options changed. The base class
 * performs the add and its own success handling. This class only appends the scenario notification
 * for the element id the base holds.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.EditorModel
{
    public class UndoableCalculationOptionsAddNodeAction : UndoableDomainElementAddAction
    {
        #region Construction

        public UndoableCalculationOptionsAddNodeAction(int elementTypeID, IModelingElementManager amanager,
                                                        DomainElementEventChannel domainEventChannel, IDomainProject project,
                                                        ScenarioEventChannel scenarioEventChannel, InitializeNewElementDelegate initializeNewElementDelegate) :
                                                        base(elementTypeID, amanager, domainEventChannel, project, initializeNewElementDelegate)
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
        /// Runs the base success handling first, then notifies with the element id held by the base
        /// class. Doing, redoing and undoing all send the same notification, and any other state
        /// sends none.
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
