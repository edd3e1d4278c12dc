namespace Syrofen.Support.Support
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;

    /// <summary>
    /// Looks up the program's texts by key. Every loaded assembly that carries a string table
    /// (an embedded resource named "...SyrofenStrings.resources", for this assembly
    /// Resources/SyrofenStrings.resx) adds its texts; texts put with PutString come first.
    /// A key that no table holds gives the key itself, so no screen or job stops on a missing
    /// text. Texts with arguments use the {0}, {1}, ... placeholders of string.Format.
    /// </summary>
    public class TextManager
    {
        public static TextManager Current
        {
            get
            {
                if (CurrentTextManager == null)
                {
                    lock (syncRoot)
                    {
                        if (CurrentTextManager == null)
                        {
                            CurrentTextManager = new TextManager();
                        }
                    }
                }
                return CurrentTextManager;
            }
        }

        /// <summary>
        /// Raised once for each assembly with a string table, before its texts are added.
        /// </summary>
        public static event TextManagerAssemblyLoadingDelegate TextManagerAssemblyLoading;

        /// <summary>
        /// Fills the {0}, {1}, ... placeholders of a text with the given values.
        /// </summary>
        public static string MessageFromParms(string astringMessage, params object[] aobjectParameters)
        {
            if (aobjectParameters == null || aobjectParameters.Length == 0)
            {
                return astringMessage;
            }
            return string.Format(CultureInfo.CurrentCulture, astringMessage, aobjectParameters);
        }

        public TextManager()
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            for (int i = 0; i < assemblies.Length; i++)
            {
                AddResourceManagerFor(assemblies[i]);
            }
            AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(HandleAssemblyLoad);
        }

        /// <summary>
        /// Keys of texts that are asked for by name in code.
        /// </summary>
        public enum TextKey
        {
            notApplicable
        }

        public string this[string astringKey]
        {
            get { return GetString(astringKey); }
        }

        public string this[TextKey atextkey]
        {
            get { return GetString(atextkey.ToString()); }
        }

        public string this[string astringKey, params object[] aobjectParameters]
        {
            get { return MessageFromParms(GetStringWithoutParameterLookup(astringKey), aobjectParameters); }
        }

        /// <summary>
        /// The texts of the given keys, in the same order.
        /// </summary>
        public object[] this[object[] aobjectKeys]
        {
            get
            {
                object[] texts = new object[aobjectKeys.Length];
                for (int i = 0; i < aobjectKeys.Length; i++)
                {
                    texts[i] = GetString(Convert.ToString(aobjectKeys[i], CultureInfo.InvariantCulture));
                }
                return texts;
            }
        }

        /// <summary>
        /// The text as the given assembly's string table has it, else as the other tables have it.
        /// </summary>
        public string this[string astringKey, Assembly aassembly]
        {
            get { return GetString(astringKey, aassembly); }
        }

        public string this[string astringKey, Assembly aassembly, params object[] aobjectParameters]
        {
            get { return MessageFromParms(GetString(astringKey, aassembly), aobjectParameters); }
        }

        public string GetString(string astringKey)
        {
            return GetStringWithoutParameterLookup(astringKey);
        }

        /// <summary>
        /// The text as it stands in the table, its placeholders left for MessageFromParms.
        /// </summary>
        public string GetStringWithoutParameterLookup(string astringKey)
        {
            return GetString(astringKey, null);
        }

        private string GetString(string astringKey, Assembly aassemblyFirst)
        {
            if (astringKey == null)
            {
                return string.Empty;
            }

            lock (syncRoot)
            {
                string text = (string)m_customTexts[astringKey];
                if (text != null)
                {
                    return text;
                }

                if (aassemblyFirst != null)
                {
                    for (int i = 0; i < m_resourceManagers.Count; i++)
                    {
                        if (m_assemblies[i] == aassemblyFirst)
                        {
                            text = ((ResourceManager)m_resourceManagers[i]).GetString(astringKey);
                            if (text != null)
                            {
                                return text;
                            }
                        }
                    }
                }

                for (int i = 0; i < m_resourceManagers.Count; i++)
                {
                    text = ((ResourceManager)m_resourceManagers[i]).GetString(astringKey);
                    if (text != null)
                    {
                        return text;
                    }
                }
            }
            return astringKey;
        }

        /// <summary>
        /// Adds or replaces a text for this run of the program.
        /// </summary>
        public void PutString(string astringKey, string astringValue)
        {
            lock (syncRoot)
            {
                m_customTexts[astringKey] = astringValue;
            }
        }

        private void HandleAssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            AddResourceManagerFor(args.LoadedAssembly);
        }

        private void AddResourceManagerFor(Assembly aassembly)
        {
            if (Syrofen.Support.Library.ReflectionLibrary.IsDynamicAssembly(aassembly))
            {
                return;
            }

            string[] resourceNames;
            try
            {
                resourceNames = aassembly.GetManifestResourceNames();
            }
            catch (NotSupportedException)
            {
                return;
            }

            foreach (string resourceName in resourceNames)
            {
                if (!resourceName.EndsWith(STRINGS_RESOURCE_SUFFIX, StringComparison.Ordinal))
                {
                    continue;
                }

                TextManagerEventArgs e = new TextManagerEventArgs(aassembly);
                TextManagerAssemblyLoadingDelegate handler = TextManagerAssemblyLoading;
                if (handler != null)
                {
                    handler(e);
                }
                if (!e.IncludeAssembly)
                {
                    return;
                }

                string baseName = resourceName.Substring(0, resourceName.Length - RESOURCE_EXTENSION.Length);
                lock (syncRoot)
                {
                    m_resourceManagers.Add(new ResourceManager(baseName, aassembly));
                    m_assemblies.Add(aassembly);
                }
            }
        }

        private static readonly string RESOURCE_EXTENSION = ".resources";
        private static readonly string STRINGS_RESOURCE_SUFFIX = ".SyrofenStrings.resources";

        private static object syncRoot = new Object();
        private static TextManager CurrentTextManager;

        private Hashtable m_customTexts = new Hashtable();
        private ArrayList m_resourceManagers = new ArrayList();
        private ArrayList m_assemblies = new ArrayList();
    }
}
