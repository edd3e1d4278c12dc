using Syrofen.Framework.Application;
using Syrofen.Water.Forms.Forms.Domain;
using Syrofen.Water.Forms.Support.Actions;

namespace Syrofen.Water.Forms.Application
{
	/// <summary>
	/// The members of WaterParentFormUIModelBase that its callers use and that build on classes
	/// still left out of this part (the water action factory, the demand node editor form).
	/// </summary>
	public abstract partial class WaterParentFormUIModelBase
	{
		/// <summary>
		/// The demand collection editor that is open, if any; the unit demand editor asks it to
		/// reload its data when it closes.
		/// </summary>
		public static DemandNodeEditorForm UnitDemandCollectionEditorForm { get; set; }

		/// <summary>
		/// Opens the logical controls editor filtered to the controls of one element (the editor
		/// models' "edit controls" command). The editor opens on the current project.
		/// </summary>
		public void OpenAndFilterControls(IProject project, int elementTypeID, int elementID)
		{
			ApplicationModel.GetActionFactory<WaterActionFactory>().OpenLogicalControlsEditor(elementTypeID, elementID).Execute();
		}
	}
}
