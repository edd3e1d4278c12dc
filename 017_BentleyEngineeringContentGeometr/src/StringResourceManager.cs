/*
 * Looks up message strings by name in the LocalizableStrings resource table of this assembly,
 * creating the resource manager on first use.
 */
using System.Reflection;
using System.Resources;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// Looks up the library's messages in its string table.
    /// </summary>
    internal static class StringResourceManager
        {
        private static ResourceManager s_resourceManager;

        internal static string GetString (string name)
            {
            // ResourceManager.GetString returns null for a name absent from the table, so callers
            // get null rather than an exception.
            if (s_resourceManager == null)
                s_resourceManager = new ResourceManager ("Bentley.EngineeringContent.Geometry.LocalizableStrings", Assembly.GetExecutingAssembly());
            return s_resourceManager.GetString (name);
            }
        }
    }
