/*
 * Lazily creates one shared ResourceManager over the assembly's LocalizableStrings resources on
 * first access, and exposes two localized argument-error messages looked up through it.
 */
using System.Resources;
using System.Reflection;

namespace Bentley.EngineeringContent.Utility
    {
    internal class StringResourceManager
        {
        private static ResourceManager m_stringResourceManager;
        public static ResourceManager LocalizedString
            {
            get
                {
                if (m_stringResourceManager == null)
                    {
                    Assembly assembly           = Assembly.GetAssembly(typeof(StringResourceManager));
                    m_stringResourceManager     = new ResourceManager ("Bentley.EngineeringContent.Utility.LocalizableStrings", assembly);
                    }
                
                return m_stringResourceManager;
                }
            }
                
        /// <summary>
        /// Each read performs a fresh lookup by key, so the text follows the current UI culture at
        /// the time of the call.
        /// </summary>
        public static string NullArgText
            {
            get { return LocalizedString.GetString("NullArg"); }
            }

        public static string NullEmptyArgText
            {
            get { return LocalizedString.GetString("NullEmptyArg"); }
            }
        }
    }
