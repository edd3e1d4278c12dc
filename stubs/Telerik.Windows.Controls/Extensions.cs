// Stand-in for Telerik UI for WPF (outside library, no registry serves it): its visual and logical
// tree helpers. Only the members part 149 calls; compiled here, run on Windows only.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
	public static class ParentOfTypeExtensions
	{
		/// <summary>The nearest ancestor of type T, through the visual tree, else the logical tree.</summary>
		public static T GetVisualParent<T>(this DependencyObject element) where T : DependencyObject
		{
			foreach (DependencyObject parent in element.GetParents())
			{
				T match = parent as T;
				if (match != null)
				{
					return match;
				}
			}
			return null;
		}

		/// <summary>The ancestors, nearest first.</summary>
		public static IEnumerable<DependencyObject> GetParents(this DependencyObject element)
		{
			DependencyObject current = element;
			while (current != null)
			{
				DependencyObject parent = (current is Visual) ? VisualTreeHelper.GetParent(current) : null;
				if (parent == null)
				{
					parent = LogicalTreeHelper.GetParent(current);
				}
				if (parent != null)
				{
					yield return parent;
				}
				current = parent;
			}
		}
	}

	public static class ChildrenOfTypeExtensions
	{
		/// <summary>The first descendant of type T, depth first through the visual tree.</summary>
		public static T FindChildByType<T>(this DependencyObject element) where T : DependencyObject
		{
			int count = (element is Visual) ? VisualTreeHelper.GetChildrenCount(element) : 0;
			for (int i = 0; i < count; i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(element, i);
				T match = (child as T) ?? child.FindChildByType<T>();
				if (match != null)
				{
					return match;
				}
			}
			return null;
		}
	}
}
