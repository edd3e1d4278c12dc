using System;
using System.Collections.Generic;
using System.Reflection;
using Bentley.Exceptions;
using Bentley.ExtensionDiscovery;

namespace Bentley.IModelToolkit.DgnApi
    {
    /// <summary>
    /// Utility to register and unregister extension meta-data with the registry.
    /// </summary>
    public class IModelExtensionDiscovery
        {
        /// <summary>
        /// Registers the specified extension and relevant data in the registry.
        /// </summary>
        /// <param name="category">Category for which extension is being registered.</param>
        /// <param name="productVersion">Product version for which the extension is being registered.</param>
        /// <param name="compatibility">Compatibility for which the extension is being registered.</param>
        /// <param name="extensionLocation">Location of the extension dll.</param>
        /// <returns>Guid of the registered extension</returns>
        public static Guid RegisterExtension(string category, string productVersion, string compatibility, string extensionLocation)
            {
            // The lookup is by category, compatibility and file location, so the same DLL can be
            // registered under other categories.
            IList<ExtensionDescriptor> extensionList = RegistryIndex.FindExtensions(
                                                        category,
                                                        compatibility,
                                                        extensionLocation);

            // Registering a location again is not an error; it returns Guid.Empty, the same value
            // used for a failure.
            if ((null != extensionList) && (extensionList.Count > 0))
                {
                // extension already registered!
                return Guid.Empty;
                }

            // This throws for a missing file or a file that is not an assembly, so those failures
            // are not turned into Guid.Empty.
            var assemblyName = AssemblyName.GetAssemblyName(extensionLocation);
            if (null == assemblyName)
                {
                return Guid.Empty;
                }

            var extensionVersion = assemblyName.Version.ToString();

            return RegistryIndex.AddExtension(category, productVersion, compatibility,
                                               extensionVersion, extensionLocation);
            }

        /// <summary>
        /// Unregisters the specified extension from the registry.
        /// </summary>
        /// <param name="category">Category in which the extension is present</param>
        /// <param name="compatibility">compatibility associated with extension</param>
        /// <param name="extensionLocation">Location of the extension dll.</param>
        /// <returns>Bool value telling whether exension removal is successful or not</returns>
        public static bool UnregisterExtension(string category, string compatibility, string extensionLocation)
            {
            IList<ExtensionDescriptor> extensionList = RegistryIndex.FindExtensions(
                category,
                compatibility,
                extensionLocation);

            // check for existing extension
            if ((null != extensionList) && (extensionList.Count > 0))
                {
                // Returns true once an entry was found; the result of the removal itself is not
                // checked.
                RegistryIndex.RemoveExtension(category, compatibility, extensionLocation);
                return true;
                }

            return false;
            }
        }
    }
