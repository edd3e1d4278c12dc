namespace Syrofen.Support.Support
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;

    /// <remarks>
    ///        Provides access to resources embedded in an Application Suite assemblies. This is designed 
    ///        specifically to handle things like Bitmaps and other icons in all the UI code, and can offer some 
    ///        advanced features beyond the normal .NET resource manager.
    ///        Specifically, the resource manager allows the app code to override the default .resources via 
    ///        adding alternative resources that are not in a file.
    ///        The resource manager consists of a hashtable for each assembly where resources are added.
    ///        When doing a lookup, the overridden resources are searched for first, and then the embedded 
    ///        assemblies are searched.
    /// </remarks>
    public class GraphicResourceManager 
    {
        /// <summary>
        /// Lazily created singleton using double-checked locking. The field is not volatile.
        /// </summary>
        public static GraphicResourceManager Current
        {
            get
            {
                if (CurrentGraphicResourceManager == null) 
                {
                    lock (syncRoot) 
                    {
                        if (CurrentGraphicResourceManager == null)
                        {
                            CurrentGraphicResourceManager = new GraphicResourceManager();
                        }
                    }
                }        
                return CurrentGraphicResourceManager;
            }
        }

        private static object syncRoot = new Object();


        private static GraphicResourceManager CurrentGraphicResourceManager;

        private Hashtable m_nameToAssemblyMap;

        private static readonly string SYROFEN_NAMESPACE_PREFIX = "Syrofen.";

        private static readonly string SYROFEN_STRINGS_SUFFIX = ".Resources.SyrofenResources";

        private static readonly string SYROFEN_STRINGS_SUFFIX_EXE = ".SyrofenResources";


        private static readonly string RESOURCE_EXTENSION = ".resources";
        private static readonly string SATELLITE_ASSEMBLY_SUFFIX = ".resources.dll";

        /// <summary>
        /// Registers every assembly already loaded, then hooks AssemblyLoad so later assemblies are
        /// covered too. The handler keeps this instance alive for the life of the AppDomain.
        /// </summary>
        public GraphicResourceManager() 
        {
            Assembly[] asAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            m_nameToAssemblyMap = new Hashtable(asAssemblies.Length);

            for (int i = 0; i < asAssemblies.Length; i++)
            {
                Assembly curAssembly = asAssemblies[i];
                AddResourceManagerFor(curAssembly);                
            }
            AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(HandleAssemblyLoad);
        }

        /// <summary>
        /// GetCallingAssembly depends on the stack, so inlining of the caller could change which
        /// assembly counts as the caller.
        /// </summary>
        public object this[string astringName]   
        {
            get
            {                
                return this[astringName, Assembly.GetCallingAssembly()];                
            }
        }

        public object this[string astringName, Assembly aassemblyCaller]   
        {
            get
            {                
                return GetObjectBare(astringName, aassemblyCaller);                
            }
        }

        /// <remarks>
        ///        This is the method that would be used to add custom Object types to the resource manager.
        /// </remarks>
        public void PutObject(string astringName, object aobjectValue)  
        {
            // The calling assembly is captured but the value is stored in the shared custom
            // dictionary, not in a per-assembly one.
            Assembly calling = Assembly.GetCallingAssembly();
            IDictionary dict = CustomDictionaries;
            if (dict == null)
            {
                dict = new Hashtable();
                CustomDictionaries[calling] = dict;
            }
            dict[astringName] = aobjectValue;
        }

        private void HandleAssemblyLoad(Object sender, AssemblyLoadEventArgs args)
        {
            AddResourceManagerFor(args.LoadedAssembly);
        }

        /// <summary>
        /// Dynamic and satellite assemblies are skipped and return null. Every other assembly gets
        /// an entry, which is a NullResourceManager when it has no matching embedded resource, so
        /// later lookups do not probe it again.
        /// </summary>
        private ResourceManager AddResourceManagerFor(Assembly aassembly)
        {
            if (Syrofen.Support.Library.ReflectionLibrary.IsDynamicAssembly(aassembly))
            {
                return null;
            }
            
            if (aassembly.Location.ToLower(CultureInfo.InvariantCulture).EndsWith(SATELLITE_ASSEMBLY_SUFFIX))
            {
                return null;
            }            

            // Get the name of the resources file.
            string name = aassembly.GetName().Name;

            // For an executable, the resource base name is the assembly name with the prefix
            // ensured, plus SYROFEN_STRINGS_SUFFIX_EXE. For anything else it is the name plus
            // SYROFEN_STRINGS_SUFFIX. For example, "Syrofen.Foo" as a dll gives
            // "Syrofen.Foo.Resources.SyrofenResources".
            if (aassembly.Location.ToLower(CultureInfo.InvariantCulture).EndsWith(".exe") &&
                !name.StartsWith(SYROFEN_NAMESPACE_PREFIX))
            {
                name = SYROFEN_NAMESPACE_PREFIX + name + SYROFEN_STRINGS_SUFFIX_EXE;
            }
            else if (aassembly.Location.ToLower(CultureInfo.InvariantCulture).EndsWith(".exe") &&
                name.StartsWith(SYROFEN_NAMESPACE_PREFIX))
            {
                name = name + SYROFEN_STRINGS_SUFFIX_EXE;
            }
            else
            {
                name = name + SYROFEN_STRINGS_SUFFIX;                
            }

            string resFileName = name + RESOURCE_EXTENSION;
            
            // Look to see if the resource file is present in this assembly.  If it is, then
            // add this resource manager to the assembly otherwise don't.

            string[] mResNames = aassembly.GetManifestResourceNames();
            // The manifest name must match exactly, including case.
            bool bHasResFile = false;
            foreach (string sResName in mResNames)
            {
                if (sResName == resFileName)
                {
                    bHasResFile = true;
                    break;
                }
            }

            ResourceManager rm;
            if (bHasResFile)
            {
                rm = new ResourceManager(name, aassembly);
            }
            else
            {
                rm = new NullResourceManager();
            }

            lock (ResourceManagers) 
            {
                ResourceManagers[aassembly] = rm;    
            }
            return rm;
        }

        /// <summary>
        /// Searches the custom entries first, then every registered assembly in Hashtable order,
        /// which is not load order. The first non-null hit wins.
        /// </summary>
        private object LookUpAllLoadedResourceManagers(string astringName) 
        {
            lock (CustomDictionaries) 
            {                
                IDictionaryEnumerator ide = CustomDictionaries.GetEnumerator();

                while (ide.MoveNext()) 
                {
                    ResourceManager resMgr = ide.Value as ResourceManager;
                    object obLookedUp = resMgr != null ? resMgr.GetObject(astringName) : null;
                    if (obLookedUp != null) 
                    {
                        return obLookedUp;                        
                    }
                }
            }

            lock (ResourceManagers) 
            {                
                // A snapshot: a lookup may load an assembly (a resource's reader), whose manager is then added.
                IDictionaryEnumerator ide = new Hashtable(ResourceManagers).GetEnumerator();
                
                while (ide.MoveNext()) 
                {
                    ResourceManager resMgr = (ResourceManager)ide.Value;
                    object obLookedUp = resMgr.GetObject(astringName);
                    if (obLookedUp != null) 
                    {
                        return obLookedUp;                        
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Order: custom objects, then the caller's own resources, then all assemblies. The whole
        /// lookup holds this instance's lock.
        /// </summary>
        private object GetObjectBare(string astringName, Assembly aassemblyCaller) 
        {            
            lock (this) 
            {
                object objectLookedUp = null;
                

                IDictionary customDictionary = CustomDictionaries;

                if (customDictionary != null) 
                {
                    objectLookedUp = customDictionary[astringName];
                }
                
                // We didn't find it in the set of cached final results.  Nothing at all has been
                // found with this key -- we haven't looked it up.

                if (objectLookedUp == null) 
                {                    
                    // Look up the most recently added resource manager for the calling assembly
                    // if the calling assembly is there, then try to fetch the resources
                    // we have.

                    ResourceManager resmgrCaller = (ResourceManager)ResourceManagers[aassemblyCaller];                    
                    // Registers on first use any caller missed by the load event.
                    if (resmgrCaller == null) 
                    {
                        resmgrCaller = AddResourceManagerFor(aassemblyCaller);
                    }
                    
                    if (resmgrCaller != null) 
                    {                        
                        // Search within the calling assembly resource manager first.                        
                        objectLookedUp = resmgrCaller.GetObject(astringName);
                    }

                    // Nothing's found that's appropriate, go all the way down everything looking for
                    // this particular resource item that we need.
                    if (objectLookedUp == null) 
                    {                        
                        objectLookedUp = LookUpAllLoadedResourceManagers(astringName);                        
                    }

                    // A missing image is a blank placeholder: a bitmap for the banners and other
                    // pictures, whose names end so, an icon for everything else.
                    if (objectLookedUp == null)
                    {
                        string lowerName = astringName.ToLowerInvariant();
                        objectLookedUp = (lowerName.EndsWith("banner") || lowerName.EndsWith("image"))
                            ? new System.Drawing.Bitmap(16, 16)
                            : BlankIcon;
                    }
                }
                
                return objectLookedUp;                
            }
        }

        private IDictionary ResourceManagers   
        {
            get
            {
                return m_resourcemanagers;
            }
        }

        private IDictionary CustomDictionaries   
        {
            get
            {
                return m_customdictionaries;
            }
            set
            {
                m_customdictionaries = value;
            }
        }

        private IDictionary m_customdictionaries = new Hashtable();

        /// <summary>
        /// A fully transparent 16x16 icon, built from its .ico bytes: the directory, one 32-bit
        /// bitmap and an all-transparent mask.
        /// </summary>
        private static System.Drawing.Icon BlankIcon
        {
            get
            {
                if (s_blankIcon == null)
                {
                    byte[] ico = new byte[22 + 40 + 16 * 16 * 4 + 16 * 4];
                    BitConverter.GetBytes((short)1).CopyTo(ico, 2);
                    BitConverter.GetBytes((short)1).CopyTo(ico, 4);
                    ico[6] = 16;
                    ico[7] = 16;
                    BitConverter.GetBytes((short)1).CopyTo(ico, 10);
                    BitConverter.GetBytes((short)32).CopyTo(ico, 12);
                    BitConverter.GetBytes(ico.Length - 22).CopyTo(ico, 14);
                    BitConverter.GetBytes(22).CopyTo(ico, 18);
                    BitConverter.GetBytes(40).CopyTo(ico, 22);
                    BitConverter.GetBytes(16).CopyTo(ico, 26);
                    BitConverter.GetBytes(32).CopyTo(ico, 30);
                    BitConverter.GetBytes((short)1).CopyTo(ico, 34);
                    BitConverter.GetBytes((short)32).CopyTo(ico, 36);
                    for (int i = 22 + 40 + 16 * 16 * 4; i < ico.Length; i++)
                    {
                        ico[i] = 0xFF;
                    }
                    s_blankIcon = new System.Drawing.Icon(new System.IO.MemoryStream(ico));
                }
                return s_blankIcon;
            }
        }

        private static System.Drawing.Icon s_blankIcon;

        private Hashtable m_resourcemanagers = new Hashtable();
    }
}
