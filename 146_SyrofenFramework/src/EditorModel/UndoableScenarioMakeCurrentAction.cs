/*
 * Undoable switch of the active scenario. The constructor captures the currently active ID as the
 * before value and the requested ID as the after value. Do and redo set the after ID, and undo
 * restores the before ID. After each step succeeds, the scenario channel receives CurrentReset for
 * the scenario leaving and SetCurrent for the one arriving. When a feature transaction manager was
 * given, these notifications run inside a feature-update bracket on the project.
 */
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using System;
using System.Globalization;

namespace Syrofen.Framework.EditorModel
{
	[Serializable]
	public class UndoableScenarioMakeCurrentAction : UndoableActionBase
	{
		#region class methods
		public UndoableScenarioMakeCurrentAction(IDomainProject domainProject, ScenarioEventChannel scenarioEventChannel, IScenarioManager scenarioManager, int scenarioid, IFeatureTransactionManager featureTransactionManager)
		{
			m_domainProject = domainProject;
			m_scenarioEventChannel = scenarioEventChannel;
			m_scenarioManager = scenarioManager;
			// Captured at construction, so the before value is the scenario active when the action
			// was created, not when it first runs.
			m_scenarioIdBefore = scenarioManager.ActiveScenarioID;
			m_scenarioIdAfter = scenarioid;
			m_featureTransactionManager = featureTransactionManager;
		}
		#endregion class methods

		#region IUndoableAction Members

		public override string Label
		{
			get
			{
                // The inner text key formats the target's ID in invariant culture together with
                // its label, and its result fills the outer action text. The target scenario's
                // element is read on every call.
                return TextManager.Current["makeScenarioCurrentAction", TextManager.Current["hfe.UndoableScenarioMakeCurrentActionLabelScenarioIdAfterElementLabel", m_scenarioIdAfter.ToString(CultureInfo.InvariantCulture), m_scenarioManager.Element(m_scenarioIdAfter).Label]];
			}
		}
		#endregion IUndoableAction Members

		#region base class methods
		protected override void DoActionBasic()
		{
			m_scenarioManager.ActiveScenarioID = m_scenarioIdAfter;
		}

		protected override void UndoActionBasic()
		{
			m_scenarioManager.ActiveScenarioID = m_scenarioIdBefore;
		}

		protected override void RedoActionBasic()
		{
			m_scenarioManager.ActiveScenarioID = m_scenarioIdAfter;
		}

		/// <summary>
		/// A null feature transaction manager skips both bracket calls. The finally block closes
		/// the bracket even if a notification throws.
		/// </summary>
		protected override void DoSucceeded()
		{
            if (m_featureTransactionManager != null)
            {
                m_featureTransactionManager.BeginUpdateFeatures(m_domainProject);
            }
            
            try
            {
                // Example: before 2 and after 5. Do sends CurrentReset(2) then SetCurrent(5, 2),
                // and undo sends CurrentReset(5) then SetCurrent(2, 5). Notifications are sent
                // even when both IDs are equal.
                switch (m_undoActionState)
                {
                    case UndoableActionState.DoingAction:
                    case UndoableActionState.RedoingAction:
                        m_scenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.CurrentReset, m_scenarioIdBefore);
                        m_scenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.SetCurrent, m_scenarioIdAfter, m_scenarioIdBefore);
                        break;
                    case UndoableActionState.UndoingAction:
                        m_scenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.CurrentReset, m_scenarioIdAfter);
                        m_scenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.SetCurrent, m_scenarioIdBefore, m_scenarioIdAfter);
                        break;
                }
            }
            finally
            {
                if (m_featureTransactionManager != null)
                {
                    m_featureTransactionManager.EndUpdateFeatures(m_domainProject, false);
                }   
            }
		}
        #endregion base class methods

		#region data members
        private IDomainProject m_domainProject;
        private ScenarioEventChannel m_scenarioEventChannel;
        private IScenarioManager m_scenarioManager;
        private int m_scenarioIdBefore;
        private int m_scenarioIdAfter;
        IFeatureTransactionManager m_featureTransactionManager;
		#endregion data members
	}
}
