// Stand-in for the maker's EC schema model (continued): the members the model builder (177) calls:
// a schema's description, whether a class has base classes, a class's properties with the inherited
// ones, and the extended data (named values) kept on a property.
using System.Collections.Generic;

namespace Bentley.ECObjects.Schema
{
    public partial class ECSchema
    {
        public string Description { get; set; }
    }

    public partial class ECClass
    {
        public bool HasBaseClasses
        {
            get { return BaseClass != null; }
        }

        public IEnumerator<IECProperty> GetEnumerator(bool includeInherited)
        {
            List<IECProperty> properties = new List<IECProperty>(m_properties);
            if (includeInherited)
            {
                for (IECClass baseClass = BaseClass; baseClass != null; baseClass = baseClass is ECClass ? ((ECClass)baseClass).BaseClass : null)
                {
                    foreach (IECProperty property in baseClass.Properties(false))
                    {
                        if (!properties.Exists(p => p.Name == property.Name))
                            properties.Add(property);
                    }
                }
            }
            return properties.GetEnumerator();
        }
    }

    public partial class ECProperty
    {
        private Bentley.Collections.OptimizedDictionary<object> m_extendedData;

        public Bentley.Collections.IReadAndRemoveNamedValues<object> ExtendedData
        {
            get { return Bentley.Collections.OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData); }
        }

        public Bentley.Collections.IAddAndSetNamedValues<object> ExtendedDataValueSetter
        {
            get { return Bentley.Collections.OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData); }
        }
    }
}
