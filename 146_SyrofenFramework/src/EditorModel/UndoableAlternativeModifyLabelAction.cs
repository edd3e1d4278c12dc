/*
 * Undoable label change for an alternative. After the domain-element label change of the base
 * class succeeds, it tells the scenario event channel that the alternative changed. The
 * notification goes out in every action state, including undo. It carries the scenario id and
 * alternative type id captured at construction.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.EditorModel
{
	public class UndoableAlternativeModifyLabelAction: UndoableDomainElementModifyLabelAction
	{
		private ScenarioEventChannel m_scenarioEventChannel;
		private int m_intScenarioId;
		private int m_intAlternativeTypeId;

		public UndoableAlternativeModifyLabelAction(int elementTypeID, IModelingElementManager manager, int elementid, string newlabel, DomainElementEventChannel domainEventChannel, IDomainProject project, ScenarioEventChannel scenarioEventChannel, int scenarioId, int alternativeTypeId)
		: base(elementTypeID,manager,elementid,newlabel,domainEventChannel, project)
		{
			m_scenarioEventChannel = scenarioEventChannel;
			m_intScenarioId = scenarioId;
			m_intAlternativeTypeId = alternativeTypeId;
		}

		protected override void DoSucceeded()
		{
			base.DoSucceeded();
			m_scenarioEventChannel.NotifyAlternativeChanged(this, ScenarioId, this.m_elementid, this.AlternativeTypeId);
		}

		private int ScenarioId
		{
			get
			{
				return m_intScenarioId;
			}
		}

		private int AlternativeTypeId
		{
			get
			{
				return m_intAlternativeTypeId;
			}
		}
	}

}
