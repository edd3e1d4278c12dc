using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Adapting
{
	/// <summary>
	/// Colour mapping table over a date and time field: its compare values are dates, which the
	/// base class shows and reads through the date/time formatter that a date field gets.
	/// </summary>
	public class DateTimeColorMappingTableEditorModel : ColorMappingTableEditorModel
	{
		public DateTimeColorMappingTableEditorModel(IElementListManager listManager, string name, NumericPresentationManager npm, IField initialField)
			: base(listManager, name, npm, initialField)
		{
		}
	}
}
