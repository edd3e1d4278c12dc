using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Water.Forms.Support.Components.LogicalControls;

namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
	/// <summary>
	/// The editor used for Control Conditoin when launched from a control set.
	/// </summary>
	public class FindControlConditionListViewEditorModel : ControlConditionListViewEditorModel
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the FindControlConditionListViewEditorModel class.
		/// </summary>
        public FindControlConditionListViewEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel eventChannel, DomainElementEventChannel eventChannelDomain, UndoManager aundoManager, IDomainProject aproject, IFeatureManager afeatureManager, IApplicationModel aapplicationModel, IProjectEventChannel eventChannelProject)
            : base(amanager, anpm, eventChannel, eventChannelDomain, aundoManager, aproject, afeatureManager, aapplicationModel, eventChannelProject)
		{
		}

		#endregion

		#region Public Members
        /// <summary>
        /// Editing concedition parameters isn't allowed in this context.
        /// </summary>
		public override bool AllowEdit
		{
			// Conditions found from a control set are shown for lookup only and cannot be edited
			// here.
			get { return false; }
		}

        /// <summary>
        /// Removing conditions isn't allowed in this context.
        /// </summary>
        public override bool AllowRemove
        {
            // Removal is blocked as well, so this lookup cannot delete conditions that control
            // sets use.
            get { return false; }
        }

		#endregion

	}
}
