/*
 * Holds a lazily created ResourceManager for localizable strings, loaded from the assembly that
 * defines ECGeometryValue. The private constructor prevents instances, leaving the static property
 * as the entry point.
 */
using System.Reflection;
using System.Resources;

namespace Bentley.EngineeringContent.Geometry
    {
    class Geometry
        {
        private static ResourceManager m_stringResourceManager;

        private Geometry()
            {
            }
        internal static ResourceManager StringResourceManager
            {
            get
                {
                if (null == m_stringResourceManager)
                    {
                    Assembly codeAssembly = Assembly.GetAssembly (typeof(ECGeometryValue));
                    m_stringResourceManager = new ResourceManager ("Bentley.EngineeringContent.Geometry.LocalizableStrings", codeAssembly);
                    }

                return m_stringResourceManager;
                }
            }
        }
    }
