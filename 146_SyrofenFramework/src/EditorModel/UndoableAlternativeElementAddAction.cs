/*
 * Undoable action that adds an alternative through the IAlternativeManager, sets its label and
 * reports the change on the scenario event channel. DoActionBasic stores the new id, which
 * NewAlternativeId later returns. DoSucceeded runs the base success handling first. Doing or
 * redoing then reports an added alternative, undoing reports a changed one, and in every state the
 * project is marked dirty.
 */
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.EditorModel
{
	public class UndoableAlternativeElementAddAction : UndoableTreeElementAddAction
	{
		private ScenarioEventChannel m_scenarioEventChannel;
		private int m_intScenarioId;
		private int m_intAlternativeTypeId;
		private string m_stringAlternativeLabel;

		public UndoableAlternativeElementAddAction(int elementTypeID, IModelingElementManager amanager, DomainElementEventChannel domainEventChannel, IDomainProject project, ScenarioEventChannel scenarioEventChannel, string label, int parentid, int scenarioId, int alternativeTypeId)
		: base(elementTypeID, amanager, domainEventChannel, project, label, parentid)
		{
			m_scenarioEventChannel = scenarioEventChannel;
			m_intScenarioId = scenarioId;
			m_intAlternativeTypeId = alternativeTypeId;
			m_stringAlternativeLabel=label;
		}

		public int NewAlternativeId
		{
			get
			{
				return ElementId;
			}
		}

		public int AlternativeTypeId
		{
			get
			{
				return m_intAlternativeTypeId;
			}
		}

		protected override void DoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Adding element");
			// A positive ParentID adds the alternative under that parent, and zero or below adds
			// it at the top level. The label is written only after Add, because the new id exists
			// only then, and the manager's Label field must implement IEditField.
			if(ParentID > 0) 
				this.m_elementid=((IAlternativeManager)this.m_manager).Add(this.ParentID);
			else
				this.m_elementid=((IAlternativeManager)this.m_manager).Add();
			
			((IEditField)this.m_manager.ModelingElementField("Label")).SetValue(this.m_elementid,this.AlternativeLabel);
		}
		protected override void DoSucceeded()
		{
			base.DoSucceeded();
			// Any other action state sends no scenario notification but still marks the project
			// dirty below.
			switch(this.m_undoActionState)
			{
				case UndoableActionState.DoingAction:
				case UndoableActionState.RedoingAction:
					this.ScenarioEventChannel.NotifyAlternativeAdded(this, this.ScenarioId, this.ElementId, this.AlternativeTypeId);
					break;
				
				case UndoableActionState.UndoingAction:
					this.ScenarioEventChannel.NotifyAlternativeChanged(this, this.ScenarioId, this.ElementId, this.AlternativeTypeId);
					break;

			}

			((ProjectBase)(object)this.Project).MakeDirty();
		}

		protected string AlternativeLabel
		{
			get
			{
				return m_stringAlternativeLabel;
			}
		}

		private int ScenarioId
		{
			get
			{
				return m_intScenarioId;
			}
		}

		private ScenarioEventChannel ScenarioEventChannel
		{
			get
			{
				return m_scenarioEventChannel;
			}
		}
	}

}
