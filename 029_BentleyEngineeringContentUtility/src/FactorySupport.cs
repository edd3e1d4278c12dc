namespace Bentley.EngineeringContent.Utility
{
    using System;

    using Microsoft.Win32;
    using static Bentley.EngineeringContent.Utility.StringResourceManager;




    public class FactorySupport
    {
        /// <summary>
        /// Defines the subKey name under which supported Factories are defined in the registry.
        /// </summary>
        public const string FactoriesRegistryKeyName = "Factories";

        /// <summary>
        /// Private constructor, because all members are static.
        /// </summary>
        private FactorySupport ()
        {
        }

        /// <summary>
        /// Method used to create an object (usually a factory object) from data stored in the registry.
        /// </summary>
        /// <param name="registryKey">The registry key that is expected to have "AssemblyName" and 
        /// "ClassName" values that can specify the assemblyName and className of the desired object.
        /// </param>
        /// <returns>An object created from the data found in the registry.</returns>
        public static object CreateObjectFromRegistryData (RegistryKey registryKey)
        {
            object overrideObject = null;

            // check parameter
            if (null == registryKey)
            {
                throw new ArgumentNullException ("registryKey");
            }

            // Values that are not strings, such as DWORDs, read as null and are reported as
            // missing.
            string assemblyName = registryKey.GetValue ("AssemblyName") as string;
            if (null == assemblyName || string.Empty == assemblyName)
            {
                String msg = string.Format (LocalizedString.GetString ("NoRegValueError"), "AssemblyName");
                throw new ApplicationException (msg);
            }

            string className = registryKey.GetValue ("ClassName") as string;
            if (null == className || string.Empty == className)
            {
                String msg = string.Format (LocalizedString.GetString ("NoRegValueError"), "ClassName");
                throw new ApplicationException (msg);
            }

            // try and create the object from the data specified
            overrideObject = CreateObjectFromAssemblyAndClassName (assemblyName, className);
            if (null == overrideObject)
            {
                String msg = string.Format (LocalizedString.GetString ("ClassCreateFailure"), className, assemblyName);
                throw new ApplicationException (msg);
            }

            return overrideObject;
        }

        /// <summary>
        /// Creates a object instance given assemblyName and className through reflection.
        /// </summary>
        /// <param name="assemblyName">The assemblyName used to determine where the class
        /// from which the object will be created resides.</param>
        /// <param name="className">The className used to specify the class from which the object
        /// will be created.</param>
        /// <returns>An object (instance of the given class name) that was created.</returns>
        public static object CreateObjectFromAssemblyAndClassName (string assemblyName, string className)
        {
            object factory = null;

            if (null == assemblyName || string.Empty == assemblyName)
            {
                throw new ArgumentException ("assemblyName");
            }

            if (null == className || string.Empty == className)
            {
                throw new ArgumentException ("className");
            }

            System.Reflection.Assembly assembly = null;

            //
            // load the assembly 
            //
            try
            {
                // A null return is handled below, apart from an exception, because
                // LoadWithPartialName signals "not found" by returning null.
                assembly = System.Reflection.Assembly.LoadWithPartialName (assemblyName);
            }
            catch
            {
                try
                {
                    // After the partial-name load throws, the name is treated as a file path.
                    assembly = System.Reflection.Assembly.LoadFrom (assemblyName);
                }
                catch ( Exception ex )
                {
                    string msg = string.Format (LocalizedString.GetString ("AssemblyLoadFailure"), assemblyName);
                    throw new ApplicationException (msg, ex);
                }
            }

            if( null == assembly )
            {
                try
                {
                    // Covers a partial-name lookup that found nothing without throwing. The name
                    // is tried as a path.
                    assembly = System.Reflection.Assembly.LoadFrom (assemblyName);
                }
                catch ( Exception ex )
                {
                    string msg = string.Format (LocalizedString.GetString ("AssemblyLoadFailure"), assemblyName);
                    throw new ApplicationException (msg, ex);
                }
            }

            if (null == assembly)
            {
                string msg = string.Format (LocalizedString.GetString ("AssemblyLoadFailure"), assemblyName);
                throw new ApplicationException (msg);
            }

            //
            // create the class instance
            //
            factory = assembly.CreateInstance (className, true);

            if (null == factory)
            {
                String msg = string.Format (LocalizedString.GetString ("ClassCreateFailure"), className, assemblyName);
                throw new ApplicationException (msg);
            }

            return factory;
        }

        /// <summary>
        /// Create a factory from the assembly name and class name specified.
        /// </summary>
        /// <param name="assemblyName">assembly in which the desired class is expected to live.</param>
        /// <param name="className">class to create a factory from.  If null or empty an exception is thrown.</param>
        /// <returns>an object that is expected to support the desired factory interface specified.</returns>
        /// <remarks> Method will throw an exception if the class specified cannot be created.</remarks>
        public static object CreateFactoryFromAssemblyAndClassName (string assemblyName, string className)
        {
            return CreateObjectFromAssemblyAndClassName (assemblyName, className);
        }

        /// <summary>
        /// Creates a factory instance given registryKey/factoryName as referenced.
        /// </summary>
        /// <param name="registryKey">The registry key where supported Factories are defined.</param>
        /// <param name="factoryName">The name of the desired factory</param>
        /// <returns>An object that is expected to support the desired factory that was specified.</returns>
        public static object CreateFactoryFromRegistry (RegistryKey registryKey, string factoryName)
        {
            object factory = null;
            
            if (null == registryKey)
            {
                throw new ArgumentNullException ("registryKey");
            }

            if (null == factoryName)
            {
                throw new ArgumentNullException ("factoryName");
            }

            if (string.Empty == factoryName)
            {
                throw new ArgumentException (LocalizedString.GetString ("EmptyStringArgument"), "factoryName");
            }

            //
            // we only know registryKey but we don't know product name, with
            // which we can identify first level subkey that contains our 
            // subkey that contain information we need. So we will first 
            // check that registryName exist or not if it does, then we are 
            // done, if it doesn't then we will assume that we need to 
            // dig one level under the registryKey in the registry and try
            // to find the required subkey.
            //
            RegistryKey factoriesKey = registryKey.OpenSubKey (FactoriesRegistryKeyName);

            if (null == factoriesKey)
            {
                // retrieve not so trustworthy first level subkey
                string[] firstLevelKeyNames = registryKey.GetSubKeyNames();
                if ( null != firstLevelKeyNames && 0 < firstLevelKeyNames.Length )
                {
                    // Falls back to the last subkey name in the enumeration. If there are several
                    // product subkeys, whichever comes last decides the result.
                    RegistryKey productKey = registryKey.OpenSubKey (firstLevelKeyNames[firstLevelKeyNames.Length-1]);
                    if ( null != productKey )
                    {
                        factoriesKey = productKey.OpenSubKey (FactoriesRegistryKeyName);
                    }
                }
            }

            // A missing Factories key throws, while a missing factoryName subkey below returns
            // null instead.
            if (null == factoriesKey)
            {
                string msgFormat = LocalizedString.GetString ("NoRegSubKey");
                string msg = string.Format (msgFormat, FactoriesRegistryKeyName, registryKey.Name);
                throw new ApplicationException (msg);
            }

            //
            // We now know that Factories is there so we can just
            // look inside as well as for factoryName
            //
            RegistryKey productRegKey = factoriesKey.OpenSubKey (factoryName);

            //
            // the CreateObjectFromRegistryData will throw exceptions on failure
            // since it will be looking at a subkey (factoryName) 
            // that MUST exist.
            //
            if (null != productRegKey)
            {
                // Missing AssemblyName or ClassName values under an existing factory key throw;
                // they do not yield null.
                factory = CreateObjectFromRegistryData (productRegKey);
            }

            return factory;
        }
    }
}
