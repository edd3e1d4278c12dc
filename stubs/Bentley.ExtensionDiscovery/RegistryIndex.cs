// Stand-in for the maker's Bentley.ExtensionDiscovery (outside code): extensions are kept in the
// current user's registry under Software\Bentley\ExtensionDiscovery\<category>\<id>, each with its
// category version, compatibility, assembly version and location.
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Bentley.ExtensionDiscovery
{
    public class ExtensionDescriptor
    {
        public Guid ID { get; internal set; }
        public string Category { get; internal set; }
        public string CategoryVersion { get; internal set; }
        public string Compatibility { get; internal set; }
        public string AssemblyVersion { get; internal set; }
        public string Location { get; internal set; }
    }

    public static class RegistryIndex
    {
        private const string RootPath = @"Software\Bentley\ExtensionDiscovery";

        /// <summary>The extensions of a category with the given compatibility; a null or empty location matches any.</summary>
        public static IList<ExtensionDescriptor> FindExtensions(string category, string compatibility, string extensionLocation)
        {
            var result = new List<ExtensionDescriptor>();
            using (RegistryKey categoryKey = Registry.CurrentUser.OpenSubKey(RootPath + "\\" + category))
            {
                if (categoryKey == null)
                    return result;
                foreach (string id in categoryKey.GetSubKeyNames())
                {
                    using (RegistryKey key = categoryKey.OpenSubKey(id))
                    {
                        var descriptor = new ExtensionDescriptor
                        {
                            ID = new Guid(id),
                            Category = category,
                            CategoryVersion = (string)key.GetValue("CategoryVersion", string.Empty),
                            Compatibility = (string)key.GetValue("Compatibility", string.Empty),
                            AssemblyVersion = (string)key.GetValue("Version", string.Empty),
                            Location = (string)key.GetValue("Location", string.Empty),
                        };
                        if (!string.Equals(descriptor.Compatibility, compatibility ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                            continue;
                        if (!string.IsNullOrEmpty(extensionLocation) && !string.Equals(descriptor.Location, extensionLocation, StringComparison.OrdinalIgnoreCase))
                            continue;
                        result.Add(descriptor);
                    }
                }
            }
            return result;
        }

        public static Guid AddExtension(string category, string categoryVersion, string compatibility, string version, string extensionLocation)
        {
            Guid id = Guid.NewGuid();
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RootPath + "\\" + category + "\\" + id.ToString("B")))
            {
                key.SetValue("CategoryVersion", categoryVersion ?? string.Empty);
                key.SetValue("Compatibility", compatibility ?? string.Empty);
                key.SetValue("Version", version ?? string.Empty);
                key.SetValue("Location", extensionLocation ?? string.Empty);
            }
            return id;
        }

        /// <summary>Removes the matching extensions; answers how many were removed (0 when none).</summary>
        public static uint RemoveExtension(string category, string compatibility, string extensionLocation)
        {
            uint removed = 0;
            foreach (ExtensionDescriptor descriptor in FindExtensions(category, compatibility, extensionLocation))
            {
                Registry.CurrentUser.DeleteSubKeyTree(RootPath + "\\" + category + "\\" + descriptor.ID.ToString("B"), false);
                removed++;
            }
            return removed;
        }
    }
}

namespace Bentley.ExtensionDiscovery
{
    /// <summary>Searches the registered extensions (the same registry index, any location).</summary>
    public class RegistrySearch
    {
        public IList<ExtensionDescriptor> FindExtensions(string category, string compatibility)
        {
            return RegistryIndex.FindExtensions(category, compatibility, null);
        }
    }
}
