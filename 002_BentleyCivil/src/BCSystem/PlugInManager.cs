/*
 * Discovers plug-in classes once and hands out instances of them on request. Initialize builds the
 * single PlugInManager around a PlugInLoader. Its constructor asks the loader to expand
 * "$(Civil_Product_Active)" into the active product name, then asks it to list candidate types,
 * keeping those whose CivilPlugInAttribute names "ALL" or that product. Kept types are indexed by
 * the concrete attribute type found on them, and the simple names of their assemblies are
 * recorded. Every later lookup reads only that index, which nothing rebuilds, and Instance throws
 * until Initialize has run.
 */
using System;
using System.Collections.Generic;
using Bentley.ECSystem.Logging;
using Bentley.Logging;
using Bentley.ECSystem;


namespace Bentley.Civil.BCSystem
{
    /// <summary>
    /// Marks a class as a plug-in; ProductName limits it to one product, and the default "ALL" lets
    /// it load under any active product.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class CivilPlugInAttribute : Attribute
    {
        private string m_productName = "ALL";
        public string ProductName
        {
            set { m_productName = value; }
            get { return m_productName; }
        }
    }

    /// <summary>
    /// Supplies the host-specific work the manager delegates to it: locating candidate types and
    /// expanding embedded variables in strings.
    /// </summary>
    public abstract class PlugInLoader
    {
        protected abstract Type[] LocatePlugInsInAssemblies(Type plugInAttribute);
        protected abstract string ExpandEmbeddedVariables(string inString);


        //Internal methods (only visible within the DLL)
        internal Type[] LocatePlugInsInAssemblies()
        {
            // Always searches for CivilPlugInAttribute, so discovery only ever sees classes
            // carrying that attribute or a subclass of it.
            return this.LocatePlugInsInAssemblies(typeof(CivilPlugInAttribute));
        }

        internal string InternalExpandEmbeddedVariables(string inString)
        {
            return this.ExpandEmbeddedVariables(inString);
        }
    }




    public sealed class PlugInManager
    {
        #region Data Members
        //singleton class data members
        private static PlugInManager s_instance;

        /// <summary>
        /// Created lazily by the Logger property on first use and then shared by every instance
        /// method that logs.
        /// </summary>
        private static Bentley.Logging.ILogger s_logger;


        /// <summary>
        /// Keys are the runtime type of each matching attribute, which can be a subclass of
        /// CivilPlugInAttribute; each list keeps discovery order, and GetPlugIn returns the first
        /// match from it.
        /// </summary>
        private Dictionary<Type, List<Type>> m_plugIns = new Dictionary<Type, List<Type>>();
        /// <summary>
        /// Simple assembly names of kept plug-ins, each stored once; GetPlugIn checks this list
        /// before scanning m_plugIns.
        /// </summary>
        private List<String> m_plugInAssemblies = new List<string>();



        private PlugInLoader m_plugInLoader;
        private String m_activeProduct;
        #endregion

        #region Constructors and Initializers
        private PlugInManager(PlugInLoader plugInLoader)
        {
            m_plugInLoader = plugInLoader;
            // Read once here, so a later change in what the loader expands this to does not change
            // which plug-ins were kept.
            m_activeProduct = m_plugInLoader.InternalExpandEmbeddedVariables("$(Civil_Product_Active)");
            // Must run after m_activeProduct is set, because the product filter in DiscoverPlugIns
            // compares against it.
            DiscoverPlugIns();
        }

        public static void Initialize(PlugInLoader plugInLoader)
        {
            if (plugInLoader == null)
            {
                throw new ArgumentNullException("plugInLoader");
            }

            // A second call throws rather than replacing the instance, so the discovered index and
            // active product stay fixed once set.
            if (s_instance == null)
            {
                s_instance = new PlugInManager(plugInLoader);
            }
            else
            {
                throw new System.InvalidOperationException("PlugInManager already initialized");
            }
        }
        #endregion

        #region Property Accessors
        /// <summary>
        /// Lets callers test for initialization without catching the exception that Instance
        /// throws.
        /// </summary>
        public static bool HasLoader
        {
            get { return (null != s_instance); }
        }

        public static PlugInManager Instance
        {
            get
            {
                if (s_instance != null)
                {
                    return s_instance;
                }

                throw new System.InvalidOperationException("PlugInManager not yet initialized");
            }

        }

        public static Bentley.Logging.ILogger Logger
        {
            get
            {
                if (null == s_logger)
                {
                    s_logger = Bentley.ECSystem.Logging.LoggerManager.CreateLogger(
                        "Civil.BCSystem.PlugInManager");
                }
                return s_logger;
            }
        }

        public String ActiveProduct
        {
            get { return m_activeProduct; }
        }
        #endregion

        #region Private Methods
        private void DiscoverPlugIns()
        {
            List<Type> types = new List<Type>(m_plugInLoader.LocatePlugInsInAssemblies());
            foreach (Type type in types)
            {
                object[] attributes = type.GetCustomAttributes(typeof(CivilPlugInAttribute), false);
                foreach (Attribute attribute in attributes)
                {
                    String prodName = (String)typeof(CivilPlugInAttribute).GetProperty("ProductName").GetValue(attribute, null); //ProductName attribute value

                    // plugin loads if ProductName="ALL"
                    if (prodName == "ALL" || prodName == m_activeProduct)
                    {
                        // For example, a class marked with a subclass of CivilPlugInAttribute is
                        // filed under that subclass, so LoadPlugInClasses must be called with the
                        // subclass type to find it.
                        Type attributeType = attribute.GetType();
                        if (m_plugIns.ContainsKey(attributeType))
                        {
                            m_plugIns[attributeType].Add(type);
                        }
                        else
                        {
                            List<Type> newTypeList = new List<Type>();
                            newTypeList.Add(type);
                            m_plugIns.Add(attributeType, newTypeList);
                        }

                        // An assembly is recorded only for kept types; a type in assembly "A" with
                        // ProductName "X" while the active product is "Y" leaves "A" unrecorded
                        // unless another kept type lives there.
                        String assemblyName = type.Assembly.GetName().Name;
                        if (!m_plugInAssemblies.Contains(assemblyName))
                        {
                            m_plugInAssemblies.Add(assemblyName);
                        }
                    }
                }
            }
        }

        private object InstantiatePlugIn(Type plugIn)
        {
            Logger.message(SEVERITY.DEBUG, "Instantiating PlugIn '{0}'", plugIn.FullName);
            // CreateInstance needs a public parameterless constructor; each call builds a new
            // object and nothing is cached.
            return plugIn.Assembly.CreateInstance(plugIn.FullName);
        }

        private Type GetPlugIn(string assemblyName, Type attributeType)
        {
            // The name is expanded first, so callers may pass one containing embedded variables;
            // it is then compared against simple assembly names.
            string expandedAssemblyName = m_plugInLoader.InternalExpandEmbeddedVariables(assemblyName);

            // Quick rejection for assemblies that contributed no kept plug-in.
            if (m_plugInAssemblies.Contains(expandedAssemblyName))
            {
                List<Type> classTypes;
                if (m_plugIns.TryGetValue(attributeType, out classTypes))
                {
                    foreach (Type classType in classTypes)
                    {
                        // Returns the first type from that assembly in discovery order; later
                        // types there with the same attribute type are never returned by this
                        // lookup.
                        if (classType.Assembly.GetName().Name == expandedAssemblyName)
                        {
                            return classType;
                        }
                    }
                }
            }

            return null;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns null when no kept type matches; otherwise a new instance on each call.
        /// </summary>
        public object LoadPlugInClass(string assemblyName, Type attributeType)
        {
            Type plugIn = GetPlugIn(assemblyName, attributeType);

            if (plugIn != null)
            {
                return InstantiatePlugIn(plugIn);
            }

            return null;
        }

        /// <summary>
        /// Same lookup as LoadPlugInClass, without creating an object.
        /// </summary>
        public bool PlugInExists(string assemblyName, Type attributeType)
        {
            return (null != GetPlugIn(assemblyName, attributeType) );
        }

        public object[] LoadPlugInClasses(Type attributeType)
        {
            // With both strings empty, every comparison below is "" against "", so every indexed
            // class of the attribute type is instantiated.
            return LoadPlugInClasses(attributeType, String.Empty, String.Empty);
        }

        public object[] LoadPlugInClasses(Type attributeType, string attributePropertyName, string filterPropertyValue)
        {
            List<object> classes = new List<object>();
            List<Type> classTypes;

            if (m_plugIns.TryGetValue(attributeType, out classTypes))
            {
                string expandedFilterPropertyValue = String.Empty;

                if (!String.IsNullOrEmpty(filterPropertyValue))
                {
                    // Expanded once before the loop and compared against each attribute's expanded
                    // property value.
                    expandedFilterPropertyValue = m_plugInLoader.InternalExpandEmbeddedVariables(filterPropertyValue);
                }

                foreach (Type classType in classTypes)
                {
                    object[] attributes = classType.GetCustomAttributes(attributeType, false);
                    foreach (Attribute attribute in attributes)
                    {
                        string expandedAttributeProperty = String.Empty;

                        // With no property name the attribute side stays empty, so a non-empty
                        // filter then matches nothing.
                        if (!String.IsNullOrEmpty(attributePropertyName))
                        {
                            // The named property must exist on attributeType and hold a string;
                            // both sides are expanded, so a value and a filter that expand to the
                            // same text match even when written differently.
                            string attributeProperty = (string)attributeType.GetProperty(attributePropertyName).GetValue(attribute, null);
                            expandedAttributeProperty = m_plugInLoader.InternalExpandEmbeddedVariables(attributeProperty);
                        }

                        if (expandedAttributeProperty == expandedFilterPropertyValue)
                        {
                            // One instance is created for each matching attribute on the class,
                            // not once per class.
                            classes.Add(InstantiatePlugIn(classType));
                        }
                    }
                }
            }

            return classes.ToArray();
        }

        /// <summary>
        /// The created instances are dropped; only the effects of their constructors remain.
        /// </summary>
        public void InstantiatePlugIns(Type attributeType)
        {
            List<Type> plugIns;

            if (m_plugIns.TryGetValue(attributeType, out plugIns))
            {
                foreach (Type plugIn in plugIns)
                {
                    InstantiatePlugIn(plugIn);
                }
            }
        }
        /// <summary>
        /// Exposes the loader's variable expansion to callers outside this assembly.
        /// </summary>
        public string ExpandEmbeddedVariables(string inString)
        {
            return m_plugInLoader.InternalExpandEmbeddedVariables(inString);
        }
        #endregion
    }
}
