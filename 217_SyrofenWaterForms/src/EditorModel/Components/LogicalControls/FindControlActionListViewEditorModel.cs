using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;

namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
	/// <summary>
	/// The editor model used for Conntrol Actions when launched from a control set.
	/// </summary>
	public class FindControlActionListViewEditorModel : ControlActionListViewEditorModel
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the FindControlActionListViewEditorModel class.
		/// </summary>
        public FindControlActionListViewEditorModel(string name, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel eventChannel, DomainElementEventChannel eventChannelDomain, UndoManager aundoManager, IDomainProject aproject, IFeatureManager afeatureManager, IApplicationModel aapplicationModel, IProjectEventChannel eventChannelProject)
            : base(name, amanager, anpm, eventChannel, eventChannelDomain, aundoManager, aproject, afeatureManager, aapplicationModel, eventChannelProject)
		{
		}

		#endregion

		#region Public Members
        /// <summary>
        /// Editing isn't allow in this context.
        /// </summary>
        public override bool AllowEdit
        {
            // Actions found from a control set are shown for lookup only and cannot be edited
            // here.
            get { return false; }
        }

        /// <summary>
        /// Removing isn't allowed in this context.
        /// </summary>
        public override bool AllowRemove
        {
            // Removal is blocked as well, so this lookup cannot delete actions that control sets
            // use.
            get { return false; }
        }
		#endregion

	}
}
