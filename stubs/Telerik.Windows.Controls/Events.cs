// Stand-in for Telerik UI for WPF (outside library, no registry serves it): its routed and
// selection event arguments. Only the members part 149 calls; compiled here, run on Windows only.
using System.Collections;
using System.Windows;

namespace Telerik.Windows
{
	public class RadRoutedEventArgs : RoutedEventArgs
	{
	}

	public delegate void RadRoutedEventHandler(object sender, RadRoutedEventArgs e);
}

namespace Telerik.Windows.Controls
{
	public delegate void RadSelectionChangedEventHandler(object sender, RadSelectionChangedEventArgs e);

	public class RadSelectionChangedEventArgs : Telerik.Windows.RadRoutedEventArgs
	{
		public RadSelectionChangedEventArgs(IList removedItems, IList addedItems)
		{
			RemovedItems = removedItems;
			AddedItems = addedItems;
		}

		public IList AddedItems { get; private set; }
		public IList RemovedItems { get; private set; }
	}
}
