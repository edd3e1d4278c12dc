// Stand-in for Telerik UI for WPF (outside library, no registry serves it): the combo box and its
// item, on WPF ComboBox and ComboBoxItem. Only the members part 149 calls; compiled here, run on
// Windows only.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
	/// <summary>An editable combo box; EmptyText is the hint for an empty text (kept, not drawn).</summary>
	public class RadComboBox : ComboBox
	{
		public bool CanAutocompleteSelectItems { get; set; }
		public bool IsFilteringEnabled { get; set; }
		public bool UpdateTextOnLostFocus { get; set; }
		public GridLength DropDownWidth { get; set; }

		public string EmptyText { get; set; }
	}

	public class RadComboBoxItem : ComboBoxItem
	{
	}
}
