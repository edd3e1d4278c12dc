using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Diagnostics;

namespace Bentley.Connect.Advisor.ApiFactory
    {
    /// <summary>
    /// Loads managed assemblies on demand, so that the managed Api dlls can be deployed
    /// easily into the installation directory. The idea is we will not add any direct references 
    /// to the classes in the Api assembly.
    /// </summary>
    internal class AssemblyResolver
        {
        /// <summary>
        /// Singleton instance
        /// </summary>
        private static AssemblyResolver s_instance;

        private readonly object m_lock;
        /// <summary>
        /// A pointer to the AssemblyResolveEvent which will be add or subtracted to the App Domain
        /// The reason for using this pointer is because App Domain expects the same pointer 
        /// on subtraction as was used during addition.
        /// </summary>
        private readonly ResolveEventHandler m_assemblyResolveEventHandler;
        private int m_activationCount;

        /// <summary>
        /// The search paths - which will usually hold the app location
        /// </summary>
        private readonly IList<string> m_searchPaths;

        /// <summary>
        /// Private helper class to parse an AssemblyName
        /// </summary>
        private class ParsedAssemblyName
            {
            /// <summary>
            /// Culture
            /// </summary>
            public string Culture
                {
                get; set;
                }
            /// <summary>
            /// Public Key Token
            /// </summary>
            public string PublicKeyToken
                {
                get; set;
                }
            /// <summary>
            /// Version - A Build Version like 10.00.97.39
            /// </summary>
            public string Version
                {
                get; set;
                }
            /// <summary>
            /// Processor architecture:  X86 or another bitness.
            /// </summary>
            public string ProcessorArchitecture
                {
                get; set;
                }
            /// <summary>
            /// Text name
            /// </summary>
            public string TextName
                {
                get; set;
                }

            /// <summary>
            /// Construct from the AssemblyName FullName
            /// </summary>
            /// <param name="displayName"></param>
            public ParsedAssemblyName(string displayName)
                {
                // Tokens are split on every comma, so a value that itself holds a comma would be
                // cut in two; the first token is always the simple name.
                char[] charArray = new char[] { ',' };
                string[] tokens = displayName.Split(charArray);
                TextName = tokens[0];
                char[] charArray2 = new char[] { '=' };
                for (int i = 1; i < tokens.Length; i++)
                    {
                    // Each remaining token must hold an '='; a token without one leaves words with
                    // a single entry and words[1] throws IndexOutOfRangeException. Unknown keys
                    // are parsed and then ignored.
                    String[] words = tokens[i].Split(charArray2);
                    String key = words[0].Trim();
                    String value = words[1].Trim();
                    if (string.Compare("PublicKeyToken", key, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                        PublicKeyToken = value;
                        }
                    else if (string.Compare("Culture", key, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                        Culture = value;
                        }
                    else if (string.Compare("Version", key, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                        Version = value;
                        }
                    else if (string.Compare("ProcessorArchitecture", key, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                        ProcessorArchitecture = value;
                        }
                    }
                }

            /// <summary>
            /// Gets a string of the TextName.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
                {
                var result = this.TextName;
                return result;
                }

            /// <summary>
            /// Tests this instance for match. Checks the processor architecture.
            /// </summary>
            /// <param name="name2Test"></param>
            /// <returns></returns>
            public bool IsMatch(ParsedAssemblyName name2Test)
                {
                if (null != name2Test)
                    {
                    if (0 == string.Compare(this.TextName, name2Test.TextName, StringComparison.OrdinalIgnoreCase))
                        {
                        if (this.Culture == null || name2Test.Culture == null || 0 == string.Compare(this.Culture, name2Test.Culture, StringComparison.OrdinalIgnoreCase))
                            {
                            if (this.PublicKeyToken == null || name2Test.PublicKeyToken == null || 0 == string.Compare(this.PublicKeyToken, name2Test.PublicKeyToken, StringComparison.OrdinalIgnoreCase))
                                {
                                if (this.Version == null || name2Test.Version == null || 0 == string.Compare(this.Version, name2Test.Version, StringComparison.OrdinalIgnoreCase))
                                    {
                                    if (this.ProcessorArchitecture == null || name2Test.ProcessorArchitecture == null || 0 == string.Compare(this.ProcessorArchitecture, name2Test.ProcessorArchitecture, StringComparison.OrdinalIgnoreCase))
                                        {
                                        return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                return false;
                }

            }

        /// <summary>
        /// Activate the resolver. Only call once at statup.
        /// </summary>
        public static void Activate()
            {
            // The null check is not locked, so two threads calling Activate together could each
            // create an instance and subscribe the handler twice.
            if (null == s_instance)
                {
                s_instance = new AssemblyResolver();
                // The folder of this assembly is the only search path ever added, so dlls must sit
                // beside it.
                String fullAssemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                s_instance.AddSearchPath(fullAssemblyPath);
                s_instance.InternalActivate();
                }
            }

        /// <summary>
        /// DeActivate the resolver. Only call once at program closing.
        /// Trying to deactivate more times than activated is an error.
        /// </summary>
        public static void DeActivate()
            {
            // Once the instance is cleared, further DeActivate calls do nothing, so the count can
            // never go negative through this path.
            if (null != s_instance)
                {
                s_instance.InternalDeActivate();
                s_instance = null;
                }
            }

        /// <summary>
        ///  Constructor - This is a singleton, not instantiate directly
        /// </summary>
        private AssemblyResolver()
            {
            this.m_lock = new object();
            this.m_activationCount = 0;

            this.m_searchPaths = new List<string>();
            // The delegate is created once and kept so that the same instance can later be removed
            // from AssemblyResolve; a fresh delegate would not unsubscribe.
            this.m_assemblyResolveEventHandler = new ResolveEventHandler(AssemblyResolveEventHandler);
            }

        /// <summary>
        /// Internal Activate
        /// </summary>
        private void InternalActivate()
            {
            lock (m_lock)
                {
                this.m_activationCount++;
                // Only the first activation subscribes, so the handler is attached at most once
                // however many times the count rises.
                if (1 == this.m_activationCount)
                    {
                    AppDomain.CurrentDomain.AssemblyResolve += this.m_assemblyResolveEventHandler;
                    }
                }
            }

        /// <summary>
        /// Internal DeActivate
        /// </summary>
        private void InternalDeActivate()
            {
            lock (m_lock)
                {
                this.m_activationCount--;
                // The handler is removed only when the count returns to zero, balancing the single
                // subscription above.
                if (0 == this.m_activationCount)
                    {
                    AppDomain.CurrentDomain.AssemblyResolve -= this.m_assemblyResolveEventHandler;
                    }
                // The count is decremented before this check, so after an unbalanced call it stays
                // negative and every later call throws as well.
                if (0 > this.m_activationCount)
                    {
                    throw new Exception("AssemblyResolver InternalDeActivate called more times than InternalActivate.");
                    }
                }
            }

        /// <summary>
        /// Adds a search path to the exisiting list of search paths.
        /// </summary>
        /// <param name="fullPath"></param>
        private void AddSearchPath(String fullPath)
            {
            lock (m_lock)
                {
                if (null == fullPath)
                    {
                    throw new ArgumentNullException("Full Path nameof(fullPath)");
                    }
                this.m_searchPaths.Add(fullPath);
                }
            }

        /// <summary>
        /// Standard event handler for AppDomain AssemblyLoad
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
            {
            Assembly loadedAssembly;
            lock (m_lock)
                {
                // The lock serialises resolution and directory scanning; an exception from parsing
                // args.Name escapes to the runtime's resolve call.
                loadedAssembly = this.LoadAssembly(new ParsedAssemblyName(args.Name));
                }
            return loadedAssembly;
            }

        /// <summary>
        /// Try a load of target assembly
        /// </summary>
        /// <param name="parsedAssemblyName"></param>
        /// <returns></returns>
        private Assembly LoadAssembly(ParsedAssemblyName parsedAssemblyName)
            {
            String dllNameToTry = parsedAssemblyName.TextName + ".dll";
            // Missing search folders are skipped rather than failing; each folder is listed in
            // full and filtered by file name below.
            var files = from searchPath in this.m_searchPaths where Directory.Exists(searchPath) select Directory.GetFiles(searchPath);
            foreach (String[] files_array in files)
                {
                var filesAndNames = from fullyQualifiedFileName in files_array select new
                    {
                    fullyQualifiedFileName = fullyQualifiedFileName,
                    filename = Path.GetFileName(fullyQualifiedFileName)
                    };
                // The file name must equal the requested name plus ".dll", ignoring case, so
                // "foo.DLL" matches "Foo".
                var dllnames = filesAndNames.Where(s => 0 == string.Compare(dllNameToTry, s.filename, StringComparison.OrdinalIgnoreCase)).Select(s => s.fullyQualifiedFileName);
                foreach (string full_dll_name in dllnames)
                    {
                    AssemblyName assemblyName = null;
                    ParsedAssemblyName dll_parse = null;
                    try
                        {
                        // Reading the assembly name only reads metadata; files that are not
                        // managed assemblies throw here and are skipped.
                        assemblyName = AssemblyName.GetAssemblyName(full_dll_name);
                        dll_parse = new ParsedAssemblyName(assemblyName.FullName);
                        }
                    catch (Exception)
                        {
                        continue;
                        }
                    // Name, culture, token, version and architecture must all agree, where
                    // present, before the file is loaded.
                    if (false == dll_parse.IsMatch(parsedAssemblyName))
                        {
                        continue;
                        }
                    // The first matching file in search-path order wins; LoadFrom uses the
                    // load-from context.
                    Assembly assembly = Assembly.LoadFrom(full_dll_name);
                    return assembly;
                    }
                }
            Trace.WriteLine("Assembly resolver failed to load assembly: \"" + parsedAssemblyName.TextName + "\"");
            // Returning null lets the runtime carry on and raise its usual load failure.
            return null;
            }
        }
    }
