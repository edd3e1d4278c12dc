/*
 * Declares callbacks that fetch, when called, a support element manager and a domain element
 * editor model.
 */
namespace Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls
{
	#region Using Directives

	using Syrofen.Domain;
	using Syrofen.Framework.Adapting;

	#endregion

	public delegate Syrofen.Domain.ISupportElementManager SupportElementManagerDelegate();
	public delegate IDomainElementEditorModel EditorModelDelegate();
}
