// Stand-in for Telerik UI for WPF (outside library, no registry serves it): the combo box and its
// item, on WPF ComboBox and ComboBoxItem. Only the members part 149 calls; compiled here, run on
// Windows only.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
	/// <summary>An editable combo box; EmptyText is the hint shown while the text is empty.</summary>
	public class RadComboBox : ComboBox
	{
		public bool CanAutocompleteSelectItems { get; set; }
		public bool IsFilteringEnabled { get; set; }
		public bool UpdateTextOnLostFocus { get; set; }
		public GridLength DropDownWidth { get; set; }

		public string EmptyText
		{
			get { return ToolTip as string; }
			set { ToolTip = value; }
		}
	}

	public class RadComboBoxItem : ComboBoxItem
	{
	}
}
