/*
 * Holds the assembly's localizable string resource manager, built lazily on first read and then
 * shared by every caller.
 */
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;

using System.Reflection;
using System.Resources;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    internal class SelectionCriteria
    {
        /// <summary>
        /// The private constructor stops instances; the class is used only through its static
        /// property.
        /// </summary>
        private SelectionCriteria() { }


        static ResourceManager m_stringResourceManager = null;

        internal static ResourceManager StringResourceManager
        {
            get
            {
                if (null == m_stringResourceManager)
                {
                    // The assembly that contains ECClassCriteria is where the string resources are
                    // looked up.
                    Assembly a = Assembly.GetAssembly (typeof (ECClassCriteria));
                    m_stringResourceManager = new ResourceManager ("Bentley.EngineeringContent.SelectionCriteria.LocalizableStrings", a);
                }
                return m_stringResourceManager;
            }
        }

    }
}
