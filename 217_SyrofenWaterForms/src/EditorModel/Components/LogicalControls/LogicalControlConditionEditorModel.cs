namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
	using System.Collections;
	using System.Globalization;

	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects.Water;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;
	using Syrofen.Support.Support;
	using Syrofen.Mapping.Support;
	using Syrofen.Water.Forms.Support.Components.LogicalControls;


	/// <summary>
	/// The condition editor inside a logical control (its IF part): it edits the one condition
	/// the control names, given by id (-1 or 0: none yet), and follows the control when it is
	/// pointed at another condition.
	/// </summary>
	public class LogicalControlConditionEditorModel : ControlConditionListViewEditorModel, IControlEditor
	{
		private int m_intConditionId;

		public LogicalControlConditionEditorModel(int conditionId, IModelingElementManager amanager,
			NumericPresentationManager anpm,
			DomainElementEventChannel eventChannel,
			DomainElementEventChannel eventChannelDomain,
			UndoManager aundoManager,
			IDomainProject aproject,
			IFeatureManager afeatureManager,
			IApplicationModel aapplicationModel,
			IProjectEventChannel eventChannelProject)
			: base(amanager, anpm, eventChannel, eventChannelDomain, aundoManager, aproject, afeatureManager, aapplicationModel, eventChannelProject)
		{
			m_intConditionId = conditionId;
		}

		/// <summary>
		/// Shows the condition with the given id.
		/// </summary>
		public override void UpdateElementID(int id)
		{
			m_intConditionId = id;
			base.UpdateElementID(id);
			InitializePosition();
		}

		/// <summary>
		/// The list holds the one condition edited, or nothing while there is none.
		/// </summary>
		protected override void InitializeElementIds()
		{
			if (m_intConditionId > 0)
			{
				ElementIds = new HmIDCollection(new int[] { m_intConditionId });
			}
			else
			{
				ElementIds = new HmIDCollection();
			}
		}
	}
}
