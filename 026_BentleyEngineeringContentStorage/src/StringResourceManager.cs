/*
 * Creates one ResourceManager over this assembly's LocalizableStrings resources on first use and
 * hands it out, so the formatters can fetch localized messages by key; two shortcut properties
 * look up fixed keys through it.
 */
using System.Reflection;
using System.Resources;

namespace Bentley.EngineeringContent.StorageConfiguration.Serialization.Xml
{
    /// <summary>
    /// Gives access to the localized strings of this assembly.
    /// </summary>
    class StringResourceManager
    {
        #region Data Members

        /// <summary>
        /// Stays null until LocalizedString is first read, then holds the single shared manager for
        /// all later calls.
        /// </summary>
        private static ResourceManager m_stringResourceManager = null;

        #endregion

        #region Static ResourceManager

        /// <summary>
        /// Define a static read-only property
        /// </summary>
        public static ResourceManager LocalizedString
        {
            get
            {
                if (null == m_stringResourceManager)
                {
                    // The resource base name is resolved in the assembly containing this class, so
                    // the strings must be embedded there.
                    Assembly localAssembly = Assembly.GetAssembly(typeof(StringResourceManager));
                    m_stringResourceManager = new ResourceManager("Bentley.EngineeringContent.StorageConfiguration.Serialization.Xml.LocalizableStrings", localAssembly);
                }
                return m_stringResourceManager;
            }
        }
        #endregion

        #region Common Use Interface

        public static string NullArgText
        {
            get
            {
                // Each read does a fresh lookup for the current UI culture; nothing is cached
                // here.
                return (LocalizedString.GetString("NullArg"));
            }
        }


        public static string NullEmptyArgText
        {
            get
            {
                return (LocalizedString.GetString("NullEmptyArg"));
            }
        }
        #endregion
    }
}
