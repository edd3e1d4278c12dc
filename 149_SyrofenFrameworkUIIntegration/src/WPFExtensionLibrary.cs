/*
 * Extension method that searches the WPF visual tree below an element for the first descendant of
 * type T, returning null when none is found.
 */
using System.Windows;
using System.Windows.Media;

namespace Syrofen.Framework.UI.Integration
{

    internal static class WPFExtensionLibrary
    {
        internal static T GetChildOfType<T>(this DependencyObject dependencyObject) where T : DependencyObject
        {
            if (dependencyObject == null)
            {
                return null;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
            {
                var child = VisualTreeHelper.GetChild(dependencyObject, i);

                // The child is tested before its own subtree, so the search is depth-first
                // pre-order: a match is returned before its descendants or later siblings are
                // visited.
                var result = (child as T) ?? GetChildOfType<T>(child);
                if (result != null)
                {
                    return result;
                }
            }
            // Reached for a leaf with no children or a subtree with no match.
            return null;
        }
    }
}
