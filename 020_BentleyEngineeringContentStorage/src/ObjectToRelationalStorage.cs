/*
 * Holds values shared across the storage code: per-class flags used when building the select SQL,
 * and a lazily created ResourceManager for the assembly's localizable strings.
 */
namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System.Resources;
    using System.Reflection;
    using Bentley.EngineeringContent.Schema;
    using Bentley.EngineeringContent.Geometry;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.ECObjects;

    /// <summary>
    /// ECClassFlags: per class flags to assist in the calculation of the select SQL statement.
    /// </summary>
    internal enum ClassFlags
    {
        /// <summary>
        /// Each member uses a distinct bit (1, 2, 4), so values can be combined with bitwise OR.
        /// </summary>
        None = 0,
        HaveClass = 1,
        HaveSort = 2,
        HaveSelect = 4,
    }

	internal class ObjectToRelationalStorage
    {
        private static ResourceManager m_stringResourceManager;

        /// <summary>
        /// The private constructor blocks instances; callers use only the static
        /// StringResourceManager property.
        /// </summary>
        private ObjectToRelationalStorage()
        {
        }

        /// <summary>
        /// Get the ECStorage string resource manager.
        /// </summary>
        internal static ResourceManager StringResourceManager
        {
            get
            {
                // The manager is created on first access and then reused.
                if (null == m_stringResourceManager)
                {
                    // Resources are looked up in the assembly that defines ECColumnDefinition.
                    Assembly assem = Assembly.GetAssembly(typeof(ECColumnDefinition));
                    m_stringResourceManager = new ResourceManager("Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.LocalizableStrings", assem);
                }
                return m_stringResourceManager;
            }
        }
    }
}
