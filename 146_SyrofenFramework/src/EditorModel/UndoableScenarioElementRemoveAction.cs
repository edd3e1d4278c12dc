/*
 * Undoable removal of a scenario that keeps the active scenario valid. The constructor records
 * which scenario is active. After the base removal, if that scenario no longer exists, the first
 * remaining scenario becomes the planned active one. Once the base success handling has run, the
 * scenario channel hears Deleted or Added for the first removed ID. When the active scenario
 * moves, it is switched and CurrentReset and SetCurrent notifications follow.
 */
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.EditorModel
{
	[System.Serializable]
	public class UndoableScenarioElementRemoveAction : UndoableTreeElementRemoveAction
	{
		#region class methods
		public UndoableScenarioElementRemoveAction(int elementTypeID, IModelingElementManager manager, DomainElementEventChannel domainEventChannel, IDomainProject project, ScenarioEventChannel scenarioEventChannel, int scenarioId )
			: base(elementTypeID, manager, domainEventChannel, project, scenarioId)
		{
			// The manager must be a scenario manager, because this cast and ScenarioManager both
			// rely on it.
			m_activeScenarioIdBefore = ((IScenarioManager)manager).ActiveScenarioID;
			m_scenarioEventChannel = scenarioEventChannel;
		}
		#endregion class methods

		#region base class methods
		protected override void DoActionBasic()
		{
			base.DoActionBasic ();
			if(!ScenarioManager.Exists(m_activeScenarioIdBefore))
			{
				// Index 0 requires at least one scenario left after the removal. Example: active
				// scenario 7 is removed and {3, 5} remain, so the after ID is 3.
				m_activeScenarioIdAfter = ScenarioManager.ElementIDs()[0];
			}
			else
			{
				m_activeScenarioIdAfter = m_activeScenarioIdBefore;
			}
		}

		protected IScenarioManager ScenarioManager
		{
			get
			{
				return (IScenarioManager)m_manager;
			}
		}

		protected override void DoSucceeded()
		{
			base.DoSucceeded ();
            
			// Do and redo report the deletion and, if the active scenario moved, switch to the
			// after ID; undo reports the scenario as added back and restores the before ID.
			// CurrentReset names the scenario losing current status, and SetCurrent names the new
			// one and then the old one. Other states send nothing.
			switch(m_undoActionState)
			{
				case UndoableActionState.DoingAction:
				case UndoableActionState.RedoingAction:
				{
					m_scenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.Deleted, m_elementids[0]);
                    if (m_activeScenarioIdBefore != m_activeScenarioIdAfter)
                    {
                        ScenarioManager.ActiveScenarioID = m_activeScenarioIdAfter;
                        m_scenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.CurrentReset, m_activeScenarioIdBefore);
                        m_scenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.SetCurrent, m_activeScenarioIdAfter, m_activeScenarioIdBefore);
                    }
                    break;
				}
				
				case UndoableActionState.UndoingAction:
				{
					m_scenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.Added, m_elementids[0]);
					
                    if (m_activeScenarioIdBefore != m_activeScenarioIdAfter)
                    {
                        ScenarioManager.ActiveScenarioID = m_activeScenarioIdBefore;
                        m_scenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.CurrentReset, m_activeScenarioIdAfter);
                        m_scenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.SetCurrent, m_activeScenarioIdBefore, m_activeScenarioIdAfter);
                    }
                    break;
				}
			}
		}
        #endregion base class methods

		#region data members
		private int m_activeScenarioIdBefore;
		private int m_activeScenarioIdAfter;
		private ScenarioEventChannel m_scenarioEventChannel;
		#endregion data members
	}
}
