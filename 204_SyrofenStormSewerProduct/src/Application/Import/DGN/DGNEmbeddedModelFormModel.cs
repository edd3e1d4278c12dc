/*
 * Holds an embedded DGN model element manager and lazily builds a list view model over it.
 * SelectedModel returns the model at the list's current position. Dispose releases the list view
 * model before the base form model.
 */
namespace Syrofen.StormSewerProduct.Application.Import.DGN
{
	using Syrofen.Framework.Application;
	using Syrofen.StormSewerProduct.EditorModel.Import.DGN;
	using Syrofen.StormSewerProduct.Support.File.DGN;

	public class DGNEmbeddedModelFormModel : SyrofenFormModel
	{
		private DGNEmbeddedModelListViewEditorModel _listViewModel;
		private DGNEmbeddedModelElementManager _manager;

		public DGNEmbeddedModelFormModel(IApplicationModel aapplicationModel, DGNEmbeddedModelElementManager manager)
			: base("DGNEmbeddedModelFormModel", aapplicationModel)
		{
			_manager = manager;
		}

		#region Overrides

		public override void Dispose()
		{
			// The field is cleared after disposal, so a later access to ListViewModel builds a
			// fresh instance.
			if (_listViewModel != null)
			{
				_listViewModel.Dispose();
			}
			_listViewModel = null;
			base.Dispose();
		}

		#endregion

		public DGNEmbeddedModelListViewEditorModel ListViewModel
		{
			get
			{
				if (_listViewModel == null)
				{
					// Built on first access over the manager given to the constructor, with null
					// as the second argument.
					_listViewModel = new DGNEmbeddedModelListViewEditorModel(ImportNetworkListManager, null);
				}
				return _listViewModel;
			}
		}

		/// <summary>
		/// Reading this also creates the list view model if it does not exist yet.
		/// </summary>
		public DGNEmbeddedModelElement SelectedModel { get { return ListViewModel.GetModel(ListViewModel.Position); } }

		private DGNEmbeddedModelElementManager ImportNetworkListManager { get { return _manager; } }
	}
}
