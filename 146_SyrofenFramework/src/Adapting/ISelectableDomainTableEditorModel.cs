/*
 * Selectable domain table model with a collection of selected element ids that can be set.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public interface ISelectableDomainTableEditorModel : ISelectableTableEditorModel	
	{
		HmIDCollection SelectedIds { get; set;}
	}
}
