/*
 * Lists control actions to pick from. When the caller is editing from a composite, it narrows the
 * editor model with an ID filter. It also swaps in the editor model made by the application's
 * water editor model factory.
 */
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Water.DataExchange.Controls;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
using Syrofen.Water.Forms.UserControls.Components.LogicalControls;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
	public class FindControlActionListViewControlModel : ControlActionListViewControlModel
	{
		#region Constructors & Destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="FindControlActionListViewControlModel"/> class.
		/// </summary>
		public FindControlActionListViewControlModel(string name, IApplicationModel aapplicationModel,
			IProject assignedProject, int parentID, bool editingFromComposite) 
			: base(name, aapplicationModel, assignedProject)
		{
			if (editingFromComposite)
			{
				// The collection starts empty. With parentID of -1 it stays empty, and Filter is
				// still called with it.
				HmIDCollection filteredIDs = new HmIDCollection();
				if (parentID > -1)
				{
					filteredIDs.Add(parentID);
				}

				ControlActionEditorModel.Filter(filteredIDs);
			}
		}

		#endregion

		#region Methods

		protected override Syrofen.Water.Forms.EditorModel.Components.LogicalControls.ControlActionEditorModel NewControlActionListViewEditorModel()
		{
			// Throws if ApplicationModel is not a DomainApplicationModel or its factory is not a
			// WaterEditorModelFactory.
			return (FindControlActionListViewEditorModel)((WaterEditorModelFactory)((Syrofen.Framework.Application.DomainApplicationModel)ApplicationModel).EditorModelFactory).
				NewFindControlActionListViewEditorModel(Name, AssignedProject as IDomainProject);
		}

		#endregion
	}
}
