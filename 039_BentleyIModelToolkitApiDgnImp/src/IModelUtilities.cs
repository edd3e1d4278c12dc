using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Web;
using API = Bentley.IModelToolkit.Api;
using Bentley.ExtensionDiscovery;

namespace Bentley.IModelToolkit.ApiDgnImp
{
    /// <summary>
    /// Utility used by implementations of Bentley.IModelToolkit.Api interfaces.
    /// </summary>
    public static class IModelUtilities
    {
        /// <summary>
        /// Returns a filesystem path for the specified assembly in a semi-safe manner.
        /// Assembly.CodeBase will return an empty string for dynamic assemblies (.NET implementation detail). Use this
        /// method instead to get the actual filesystem path.
        /// 
        /// Also fixes usage of "file://" URLs as seen in Assembly.CodeBase.
        /// </summary>
        /// <param name="assembly">Assembly to find file path for.</param>
        /// <returns>Filesystem path for .NET assembly.</returns>
        public static string FilePathOfAssembly(System.Reflection.Assembly assembly)
        {
            // EscapedCodeBase is a file URI. AbsolutePath keeps its percent escapes, which
            // UrlDecode turns back into characters such as spaces, and forward slashes are then
            // changed to Windows separators.
            System.Uri assemblyUri = new Uri(assembly.EscapedCodeBase);
            string path = assemblyUri.AbsolutePath;
            string decoded = HttpUtility.UrlDecode(path);
            string result = decoded.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            return result;
        }

        /// <summary>
        /// The result is null only when both are null; with one null the other is returned, e.g.
        /// (null, 3.0) gives 3.0.
        /// </summary>
        public static double? MaxConsideringNulls(double? value1, double? value2)
        {
            double? value = value1 ?? value2;
            if (!value.HasValue) return null;
            double? otherValue = value2 ?? value1;
            return Math.Max(value.Value, otherValue.Value);
        }

        /// <summary>
        /// An empty list counts as uniform. Each element's own Equals is called, so a null element
        /// reached in the loop throws NullReferenceException.
        /// </summary>
        public static bool AllValueSame<Type>(IList<Type> list)
        {
            if (list.Count == 0) return true;
            Type aValue = list[0];
            for (int i = 0; i < list.Count; i++)
            {
                if (!list[i].Equals(aValue))
                    return false;
            }
            return true;
        }

        public static IList<TypeX> CreateUniformList<TypeX>(int length, TypeX value)
        {
            // A length of zero or less gives an empty list; for reference types every slot holds
            // the same instance.
            IList<TypeX> retval = new List<TypeX>();
            for (int i = 0; i < length; i++)
                retval.Add(value);
            return retval;
        }

        public static string GenerateRandomTempPath(string prefix, string suffix)
        {
            // Only null is replaced; an empty prefix or suffix is kept as given.
            if (prefix == null) prefix = "IMODEL-";
            if (suffix == null) suffix = "";
            string fullPath;
            while (true)
            {
                // GetTempPath ends with a separator, so plain concatenation yields a path inside
                // the temp folder. The loop only picks a name that is free at the time of the
                // check; nothing is created on disk.
                fullPath = Path.GetTempPath() + prefix + Path.GetRandomFileName() + suffix;
                if (!Directory.Exists(fullPath) && !File.Exists(fullPath))
                    break;
            }
            return fullPath;
        }

        public static string GenerateRandomTempPath()
        {
            return GenerateRandomTempPath(null, null);
        }

        /// <summary>
        /// Removes path if it exists
        /// </summary>
        /// <param name="directoryPath"></param>
        public static void RemoveDirectoryIfExists(string directoryPath)
        {
            if (null != directoryPath && Directory.Exists(directoryPath))
            {
                // Deletes the whole tree recursively.
                Directory.Delete(directoryPath, true);
            }
        }

        /// <summary>
        /// Removes file if it exists
        /// </summary>
        /// <param name="filePath"></param>
        public static void RemoveFileIfExists(string filePath)
        {
            if (null != filePath && File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// Changes a null COM string to an empty string
        /// </summary>
        /// <param name="value"></param>
        public static void MakeSafeForCom(ref string value)
        {
            if (value == null)
                value = ""; // maintain com "nice" string conventions
        }

        /// <summary>
        /// Regieter the specified extension in the list of extensions.
        /// </summary>
        /// <param name="category"></param>
        /// <param name="categoryVersion"></param>
        /// <param name="compatibility"></param>
        /// <param name="extensionLocation"></param>
        /// <returns>guid for extension</returns>
        public static Guid RegisterExtension(string category, string categoryVersion, string compatibility, string extensionLocation)
        {
            IList<ExtensionDescriptor> foundExtensionDescriptors = RegistryIndex.FindExtensions(category, compatibility, extensionLocation);
            // An existing registration with the same category, compatibility and location is
            // reused: its ID is returned and nothing is added.
            if (foundExtensionDescriptors != null && foundExtensionDescriptors.Count > 0)
            {
                string text = string.Format(LocalizedStrings.AssemblyAlreadyRegistered, foundExtensionDescriptors[0].Location, foundExtensionDescriptors[0].AssemblyVersion);
                // 'C:\Program Files (x86)\Bentley\Imodeling\iModel Technology SDK CONNECT Edition\Bin\SampleApp.dll' (version 1.1.2.0) is already registered under this category with the same compatibility and location
                IModelLogger.debug(text);
                return foundExtensionDescriptors[0].ID;
            }

            AssemblyName assemblyName = AssemblyName.GetAssemblyName(extensionLocation);
            if (null == assemblyName)
                return Guid.Empty;

            // The recorded version is read from the assembly file at extensionLocation, not passed
            // in by the caller.
            String version = assemblyName.Version.ToString();
            return RegistryIndex.AddExtension(category, categoryVersion, compatibility, version, extensionLocation);
        }

        /// <summary>
        /// Unregister the specified extension in the list of extensions.
        /// </summary>
        /// <param name="category"></param>
        /// <param name="compatibility"></param>
        /// <param name="extensionLocation"></param>
        /// <returns>true is succeed, otherwise false</returns>
        public static bool UnregisterExtension(string category, string compatibility, string extensionLocation)
        {
            IList<ExtensionDescriptor> foundExtensionDescriptors = RegistryIndex.FindExtensions(category, compatibility, extensionLocation);
            // Returns false when nothing was found; otherwise success means RemoveExtension
            // returned a non-zero id.
            if (foundExtensionDescriptors != null && foundExtensionDescriptors.Count > 0)
            {
                uint id = RegistryIndex.RemoveExtension(category, compatibility, extensionLocation);
                return (id != 0);
            }

            return false;
        }

        /// <summary>
        /// Keeps the design file that the extended data names, so that it can be put back after the
        /// publish (040 calls it around publishing).
        /// </summary>
        public static string ReplaceExtendedData(API.IExtendedData extendedData)
        {
            API.CreateExtendedData createData = extendedData as API.CreateExtendedData;
            return null == createData ? null : createData.DgnFileName;
        }

        /// <summary>Puts back the design file that ReplaceExtendedData kept.</summary>
        public static void ReplaceExtendedData(string originalFile, API.IExtendedData extendedData)
        {
            API.CreateExtendedData createData = extendedData as API.CreateExtendedData;
            if (null != createData)
            {
                createData.DgnFileName = originalFile;
            }
        }
    }
}
