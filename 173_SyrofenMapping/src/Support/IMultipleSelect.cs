using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
	//
	// Interface for UI level class to perform multiple pick and create a selection
	//
	
	public interface IMultipleSelect : IMultiplePickWithValidElementTypes
	{
		event MultiSelectSelectionStyleChangedEventHandler SelectionStyleChanged;

        /// <summary>
        /// Bulk forms of add and remove; they return the selection after the change.
        /// </summary>
        HmIDCollection AddElements(HmIDCollection ids);
		HmIDCollection RemoveElements(HmIDCollection ids);
	
		MultiSelectSelectionStyle SelectionStyle { get; set; }
		
		/// <summary>
		/// Check these flags before relying on selection style or invert selection.
		/// </summary>
		bool SupportsSelectionStyle { get; }
		bool SupportsInvertSelection { get; }
	}
}
