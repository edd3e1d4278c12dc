namespace Syrofen.Water.Forms.Application.Domain
{
	#region 0.1) Using Directives SECTION

	using Syrofen.Drawing.Control.EditorModel.Domain;

	#endregion

	/// <summary>
	/// Selects the editor for demand or for unit demand.
	/// </summary>
	public enum DemandNodeEditorType
	{
		Demand,
		UnitDemand
	}

	// GetDemandNodeEditorModelDelegate is declared in DemandNodeEditorFormModel.cs (it stood here a second time).
}
