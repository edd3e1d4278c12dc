using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// Helpers of the ribbon's settings: keyboard support levels and the reconciling of saved
    /// elements with the defaults.
    /// </summary>
    internal static class SupportLibrary
    {
        /// <summary>
        /// Every keyboard navigation feature but key tips in the backstage.
        /// </summary>
        internal static KeyNavSupportFlags AllKeyNavSupportFlagsExceptBackstage()
        {
            return KeyNavSupportFlags.All & ~KeyNavSupportFlags.Backstage;
        }

        /// <summary>
        /// Rebuilds the loaded list against the defaults: one element for each default, in the
        /// defaults' order, taken from the loaded list when it holds an element of that name (so
        /// the saved settings stay) and else the default itself. Loaded elements whose name no
        /// default has (commands that are gone) are dropped.
        /// </summary>
        internal static void SynchronizeNamedLists(IList<INamable> defaultElements, ref IList<INamable> loadedElements)
        {
            IList<INamable> synchronizedElements = new List<INamable>(defaultElements.Count);

            foreach (INamable defaultElement in defaultElements)
            {
                INamable match = defaultElement;
                foreach (INamable loadedElement in loadedElements)
                {
                    if (loadedElement.Name == defaultElement.Name)
                    {
                        match = loadedElement;
                        break;
                    }
                }

                synchronizedElements.Add(match);
            }

            loadedElements = synchronizedElements;
        }
    }
}
