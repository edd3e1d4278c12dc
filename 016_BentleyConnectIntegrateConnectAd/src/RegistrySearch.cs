using System;

namespace Bentley.Connect.IntegrateConnectAdvisor
{
    /// <summary>
    /// A product found under the installed-products registry key, with the values that the file
    /// operations read from it.
    /// </summary>
    public class RegistrySearch
    {
        public String DisplayProductName { get; set; }
        public String DisplayVersion { get; set; }
        public bool IsSelected { get; set; }
        public bool IsEnabled { get; set; }
        public String PowerPlatformVersion { get; set; }
        public String ProductName { get; set; }
        public String ProgramParentPath { get; set; }
        public String ProgramPath { get; set; }
        public String WorkSpacePath { get; set; }
        public String ProductCode { get; set; }
        public String InstallDir { get; set; }
    }

    /// <summary>The registry keys that getSubKeyNamesAccToArch names.</summary>
    public enum SubKeyEnums
    {
        InstalledProduct,
        IntegratedProduct,
    }
}
