/*
 * Finds plug-in assemblies registered under a category and compatibility, loads them, and creates
 * an instance of each exported type that carries an IModelExtensionAttribute subclass and
 * implements IIModelEnginePlugin. GetIModelPlugin serves lookups from one static dictionary keyed
 * by "category::compatibility::identifier" and rebuilds it through GetIModelPlugins when it is
 * empty or lacks the key. GetIModelPlugins walks the registry descriptors, and CreateInstance
 * filters each type by attribute before activating it. Each rebuild replaces the whole dictionary,
 * so a lookup under another category or compatibility discards plug-ins found for the previous
 * pair.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Bentley.Exceptions;
using Bentley.ExtensionDiscovery;

namespace Bentley.IModelToolkit.DgnApi
    {
    /// <summary>
    /// Custom attribute tagging an IModel Engine Plugin extension to be exposed by the DgnApi layer
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public abstract class IModelExtensionAttribute : Attribute
        {
        }

    /// <summary>
    /// Utility Class exposing base and custom DLLs implementing the IIModelPlugin interface
    /// </summary>
    public class IModelEnginePlugin
        {
        /// <summary>
        /// Shared cache for every lookup; null until the first call, then overwritten, not merged,
        /// on each rebuild.
        /// </summary>
        private static IDictionary<string, IIModelEnginePlugin> m_plugins = null;

        /// <summary>
        /// Get the IModelPlugin object having the given identifier
        /// </summary>
        /// <param name="category">Cateory to search extensions against</param>
        /// <param name="compatibility">Compatibility to search extensions against</param>
        /// <param name="identifier">Identifier of the plug-in</param>
        /// <returns>An instance of IModelPlugin having the given identifier, or null if none is found</returns>
        public static IIModelEnginePlugin GetIModelPlugin(string category, string compatibility, string identifier)
            {
            IIModelEnginePlugin imodelPlugin = null;

            // A null or empty cache forces a registry scan before any key is tried; if the scan
            // still finds nothing, null is returned.
            if ((null == m_plugins) || (m_plugins.Count == 0))
                {
                m_plugins = GetIModelPlugins(category, compatibility);
                if ((null == m_plugins) || (m_plugins.Count == 0))
                    {
                    string errStr = string.Format("Error in getting fresh i-model engine plug-ins from registry. Category={0}, Compatibility={1}", category, compatibility);
                    DgnApiLogger.Log.error(errStr);
                    Trace.WriteLine(errStr);
                    return imodelPlugin;
                    }
                }

            // For category "A", compatibility "B" and identifier "X" the key is "A::B::X", so
            // entries cached for another category or compatibility never match and lead to the
            // rebuild below.
            string uId = GetUniqueIdentifier(category, compatibility, identifier);
            if (!m_plugins.TryGetValue(uId, out imodelPlugin))
                {
                // A miss triggers a second full scan, which picks up extensions registered since
                // the last build; every miss repeats the scan and the assembly loads.
                m_plugins = GetIModelPlugins(category, compatibility);

                if (!m_plugins.TryGetValue(uId, out imodelPlugin))
                    {
                    string errStr = string.Format("Invalid plug-in having identifier {0}", identifier);
                    DgnApiLogger.Log.error(errStr);
                    Trace.WriteLine(errStr);
                    }
                }

            return imodelPlugin;
            }


        /// <summary>
        /// Get the IModelPlugin objects
        /// </summary>
        /// <param name="category">Cateory to search extensions against</param>
        /// <param name="compatibility">Compatibility to search extensions against</param>
        /// <returns>A dictionary of instances of IModelPlugin</returns>
        private static IDictionary<string, IIModelEnginePlugin> GetIModelPlugins(string category,
                                                                         string compatibility)
            {
            IDictionary<string, IIModelEnginePlugin> imodelPlugins = new Dictionary<string, IIModelEnginePlugin>();
            // A null result yields an empty dictionary, which GetIModelPlugin reports as an error
            // and answers with null.
            IList<ExtensionDescriptor> extensions = new RegistrySearch().FindExtensions(category, compatibility);
            if (null == extensions)
                {
                string errStr = string.Format("No extension is registered. Category={0}, Compatibility={1}", category, compatibility);
                DgnApiLogger.Log.error(errStr);
                Trace.WriteLine(errStr);
                return imodelPlugins;
                }
            IIModelEnginePlugin imodelPluginObj;
            string uId;
            foreach (ExtensionDescriptor extension in extensions)
                {
                // Descriptors whose file is gone are logged and skipped rather than failing the
                // whole scan.
                if (!File.Exists(extension.Location))
                    {
                    string errStr = "Extension not found at location " + extension.Location;
                    DgnApiLogger.Log.error(errStr);
                    Trace.WriteLine(errStr);
                    continue;
                    }
                try
                    {
                    var extensionAssemblyName = AssemblyName.GetAssemblyName(extension.Location);
                    // Loading by AssemblyName resolves through the current AppDomain.
                    Assembly assembly = AppDomain.CurrentDomain.Load(extensionAssemblyName);

                    bool condition = false;
                    foreach (Type t in assembly.GetExportedTypes())
                        {
                        imodelPluginObj = CreateInstance(t);
                        if (null != imodelPluginObj)
                            {
                            var identifier = imodelPluginObj.GetIdentifier();
                            uId = GetUniqueIdentifier(category, compatibility, identifier);
                            // When two types report the same identifier, the first one found is
                            // kept and later ones are dropped silently.
                            if (!imodelPlugins.ContainsKey(uId))
                                {
                                imodelPlugins.Add(uId, imodelPluginObj);
                                }
                            condition = true;
                            }
                        }

                    // Logged at info level only when no exported type of this assembly produced a
                    // plug-in.
                    if(!condition)
                        {
                        string str = string.Format("Instance of i-model engine plugin is not created for extension {0} ({1})", extensionAssemblyName.FullName, extension.Location);
                        DgnApiLogger.Log.info(str);
                        }
                    }
                catch (Exception e)
                    {
                    // Load failures and exceptions rethrown by CreateInstance end here; the
                    // remaining types of that assembly are skipped, but plug-ins already added
                    // from it stay in the dictionary.
                    string errStr = (string.Format("Problem in extension '{0}'. Error is '{1}'", extension.Location, e.Message));
                    DgnApiLogger.Log.info(errStr);
                    }
                }
            return imodelPlugins;
            }

        private static IIModelEnginePlugin CreateInstance(Type type)
            {
            IIModelEnginePlugin returnItem = null;
            // Passing false ignores inherited attributes, so a subclass of a tagged class is
            // skipped unless it carries the attribute itself.
            var customAttributes = type.GetCustomAttributes(false);
            var customAttributeCount = customAttributes.Length;

            bool foundCustomAttribute = false;
            for (int i = 0; i < customAttributeCount; i++)
                {
                var attribute = (Attribute)customAttributes[i];
                // Any subclass of IModelExtensionAttribute qualifies, whether the create or the
                // execute attribute.
                if (null != attribute as IModelExtensionAttribute)
                    {
                    foundCustomAttribute = true;
                    break;
                    }
                }

            if (!foundCustomAttribute)
                {
                string str = string.Format("Custom Attribute IModelPluginExtensionAttribute not found in type {0}", type);
                DgnApiLogger.Log.debug(str);
                return returnItem;
                }

            try
                {
                // A tagged type that does not implement IIModelEnginePlugin yields null here
                // without an error; activation also needs a public parameterless constructor.
                var returnObject = Activator.CreateInstance(type) as IIModelEnginePlugin;
                if (returnObject != null)
                    {
                    returnItem = returnObject;
                    }
                }
            catch (Exception ex)
                {
                string str = string.Format(DgnApiLogger.GetLocalizedString("ErrorCreatingInstance"), type);
                DgnApiLogger.Log.trace(str);
                DgnApiLogger.Log.trace(ex.Message);
                DgnApiLogger.Log.trace(ex.StackTrace);
                // The failure is rethrown so the caller's per-extension handler logs it.
                throw ThrowingPolicy.Apply(new Exception(ex.Message));
                }

            return returnItem;
            }

        private static string GetUniqueIdentifier(string category, string compatibility, string identifier)
            {
            // Parts are joined without escaping, so a part containing "::" can make two different
            // triples produce the same key.
            return (string.Format("{0}::{1}::{2}", category, compatibility, identifier));
            }
        }
    }
