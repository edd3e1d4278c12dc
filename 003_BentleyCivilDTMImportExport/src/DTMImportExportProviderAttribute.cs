using Bentley.Civil.BCSystem;
using System;

namespace Bentley.Civil.DTM.ImportExport
{
    /// <summary>
    /// This attribute is used to create an DTMImportExportProvider support class
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class DTMImportExportProviderAttribute : CivilPlugInAttribute
    {
        private bool m_canImport;
        private bool m_canExport;
        private string m_name;
        private string m_description;
        private string m_fileFilter;

        /// <summary>
        /// If set to true, the utility supports the importing of DTMs from files
        /// </summary>
        public bool CanImport
        {
            get
            {
                return m_canImport;
            }
            set
            {
                m_canImport = value;
            }
        }

        /// <summary>
        /// If set to true, the utility supports the exporting of DTMs to files
        /// </summary>
        public bool CanExport
        {
            get
            {
                return m_canExport;
            }
            set
            {
                m_canExport = value;
            }
        }

        /// <summary>
        /// Gets or sets the description
        /// </summary>
        public string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                m_description = value;
            }
        }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        /// <summary>
        /// Gets or sets the file wildcard that the utility handles
        /// </summary>
        public string FileFilter
        {
            get
            {
                return m_fileFilter;
            }
            set
            {
                m_fileFilter = value;
            }
        }
    }

    /// <summary>
    /// Finds plug-in types by scanning DLLs next to this assembly for the given attribute.
    /// </summary>
    internal class DTMImportExportProviderLoader : PlugInLoader
    {
        private Type[] LoadTypesFromAssembly(string assemblyName, Type attributeType, bool throwOnNotFound)
        {
            if (assemblyName == null)
            {
                throw new ArgumentNullException("assemblyName");
            }
            if (attributeType == null)
            {
                throw new ArgumentNullException("attributeType");
            }

            // Assembly.LoadFile needs an absolute path, which LoadTypesFromAssemblies passes; a
            // native DLL in the same folder is no assembly and is passed over.
            System.Reflection.Assembly foundAssembly;
            try
            {
                foundAssembly = System.Reflection.Assembly.LoadFile(assemblyName);
            }
            catch (BadImageFormatException)
            {
                return null;
            }

            if (foundAssembly == null)
            {
                return null;
            }

            System.Collections.Generic.List<Type> foundTypes = null;

            // A type-load failure in one assembly drops all of its types but lets scanning of
            // other assemblies continue.
            try
            {
                foundTypes = new System.Collections.Generic.List<Type>();
                foreach (Type t in foundAssembly.GetTypes())
                {
                    Attribute attribute = Attribute.GetCustomAttribute(t, attributeType);

                    if (attribute != null)
                    {
                        foundTypes.Add(t);
                    }
                }
            }
            catch (System.IO.FileNotFoundException)
            {
                // It's ok for the file to not exist, this is expected
                return null;
            }
            catch (System.Reflection.ReflectionTypeLoadException)
            {
                // Don't throw, because one bad DLL shouldn't prevent all available DLLs from loading
                return null;
            }

            return foundTypes.ToArray();
        }


        private Type[] LoadTypesFromAssemblies(string fileMask, Type attributeType)
        {
            if (fileMask == null)
            {
                throw new ArgumentNullException("fileMask");
            }

            // Iterate through all of the files that match fileMask, load them, and obtain
            // all plug-ins that they contain.
            System.Collections.Generic.List<Type> types = new System.Collections.Generic.List<Type>();

            string searchPath = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
            // Location overrides CodeBase: the folder of the assembly's file is searched.
            searchPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            if (searchPath == null)
            {
                return null;
            }

            string[] paths = searchPath.Split(";".ToCharArray());
            for (int i = 0; i < paths.Length; i++)
            {
                string currentPath = paths[i];
                if (!System.IO.Directory.Exists(currentPath))
                {
                    continue;
                }
                string[] files = System.IO.Directory.GetFiles(currentPath, fileMask);
                foreach (string fullFileName in files)
                {
                    Type[] foundTypes = LoadTypesFromAssembly(fullFileName, attributeType, false);
                    if (foundTypes != null)
                    {
                        for (int j = 0; j < foundTypes.Length; j++)
                        {
                            types.Add(foundTypes[j]);
                        }
                    }
                }
            }
            return types.ToArray();
        }

        protected override string ExpandEmbeddedVariables(string inString)
        {
            // Always returns an empty string, whatever the input.
            return "";
        }

        protected override Type[] LocatePlugInsInAssemblies(Type plugInAttribute)
        {
            return LoadTypesFromAssemblies("*.dll", plugInAttribute);
        }
    }
}
