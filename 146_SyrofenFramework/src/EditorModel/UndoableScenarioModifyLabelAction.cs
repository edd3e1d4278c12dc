/*
 * Undoable scenario rename: the base label action performs the rename and its own success
 * handling. The scenario channel is then told the element was Renamed, in whichever state the
 * action succeeded, since no state is checked.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.EditorModel
{
	[System.Serializable]
	public class UndoableScenarioModifyLabelAction : UndoableDomainElementModifyLabelAction
	{
		public UndoableScenarioModifyLabelAction(int elementTypeID, IModelingElementManager manager, int elementid, string newlabel, DomainElementEventChannel domainEventChannel, IDomainProject project, ScenarioEventChannel scenarioEventChannel)
			: base(elementTypeID, manager, elementid, newlabel, domainEventChannel, project)
		{
			m_scenarioEventChannel = scenarioEventChannel;
		}
		#region base class methods
		protected override void DoSucceeded()
		{
			// The base success handling completes before scenario listeners hear of the rename.
			base.DoSucceeded ();
			m_scenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.Renamed, m_elementid);
		}
		#endregion base class methods

		#region data members
		ScenarioEventChannel m_scenarioEventChannel;
		#endregion data members
	}
}
