using System.Resources;

namespace Bentley.EngineeringContent.StorageConfiguration.Oracle
{
/// <summary>
/// This internal utility class manages the "globalized" string
/// table, which allows Repository related software to
/// support all languages and locales automatically (given native
/// strings have been provided).
/// </summary>
internal class StringResourceManager
{
        #region ResourceManagers

        /// <summary>
        /// Returns the localized string resources for this assembly.
        /// </summary>
        static public ResourceManager LocalizedString
        {
            get 
            {
                // Built on first access. There is no locking, so concurrent first calls may each
                // build a manager.
                if (m_stringResourceManager == null)
                {
                    // The resources are loaded from the assembly containing this class.
                    System.Reflection.Assembly assem = System.Reflection.Assembly.GetAssembly(typeof(StringResourceManager));
                    // The base name must match the embedded resource name in this assembly.
                    // GetString returns null for a key that is missing.
                    m_stringResourceManager = new ResourceManager ("Bentley.EngineeringContent.StorageConfiguration.Oracle.LocalizableStrings", assem);
                }
                return m_stringResourceManager;
            }

        }

        #endregion

        #region Msgs and Errors

        /// <summary>
        /// The argument is NULL.
        /// </summary>
        public static string NullArgText
        {
            // Looked up on each call, so the culture current at the time of the call applies.
            get { return (LocalizedString.GetString("NullArg"));}
        }

        /// <summary>
        /// The argument is NULL or refers to an empty string.
        /// </summary>
        public static string NullEmptyArgText
        {
            get { return (LocalizedString.GetString("NullEmptyArg"));}
        }
        #endregion

        static System.Resources.ResourceManager m_stringResourceManager = null;
}

}
