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
	/// The action editor inside a logical control (its THEN or ELSE part): it edits the one action
	/// the control names, given by id (-1 or 0: none yet), and follows the control when it is
	/// pointed at another action.
	/// </summary>
	public class LogicalControlActionEditorModel : ControlActionListViewEditorModel, IControlEditor
	{
		private int m_intActionId;

		public LogicalControlActionEditorModel(string name, int actionId, IModelingElementManager amanager,
			NumericPresentationManager anpm,
			DomainElementEventChannel eventChannel,
			DomainElementEventChannel eventChannelDomain,
			UndoManager aundoManager,
			IDomainProject aproject,
			IFeatureManager afeatureManager,
			IApplicationModel aapplicationModel,
			IProjectEventChannel eventChannelProject)
			: base(name, amanager, anpm, eventChannel, eventChannelDomain, aundoManager, aproject, afeatureManager, aapplicationModel, eventChannelProject)
		{
			m_intActionId = actionId;
		}

		/// <summary>
		/// Shows the action with the given id.
		/// </summary>
		public override void UpdateElementID(int id)
		{
			m_intActionId = id;
			base.UpdateElementID(id);
			InitializePosition();
		}

		/// <summary>
		/// The list holds the one action edited, or nothing while there is none.
		/// </summary>
		protected override void InitializeElementIds()
		{
			if (m_intActionId > 0)
			{
				ElementIds = new HmIDCollection(new int[] { m_intActionId });
			}
			else
			{
				ElementIds = new HmIDCollection();
			}
		}
	}
}
