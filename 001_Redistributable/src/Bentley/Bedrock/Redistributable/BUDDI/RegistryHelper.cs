namespace Bentley.Bedrock.Redistributable.BUDDI
{
    using System;
    using System.Collections;
    using Microsoft.Win32;

    /// <summary>
    /// The registry cache of the discovery data: one branch of values under the current user per
    /// kind of data (URLs, regions, cache dates).
    /// </summary>
    internal class RegistryHelper
    {
        private const string REG_ROOT = @"Software\Bentley\BUDDI";

        internal const string REG_URL = "urls";
        internal const string REG_REGION = "regions";
        internal const string REG_CACHE_DATES = "cachedates";

        /// <summary>
        /// Returns every value of the branch by name, or null when the branch does not exist.
        /// </summary>
        internal static Hashtable ReadKeys(string branch)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REG_ROOT + @"\" + branch))
            {
                if (key == null)
                    return null;

                Hashtable values = new Hashtable();
                foreach (string name in key.GetValueNames())
                    values[name] = key.GetValue(name);
                return values;
            }
        }

        internal static void SetValue(string branch, string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_ROOT + @"\" + branch))
            {
                key.SetValue(name, value);
            }
        }

        internal static void RemoveBranch(string branch)
        {
            Registry.CurrentUser.DeleteSubKeyTree(REG_ROOT + @"\" + branch, false);
        }
    }
}
