// Stand-in for the maker's EC schema model: a schema is a named set of classes.
using System.Collections.Generic;

namespace Bentley.ECObjects.Schema
{
    public interface IECSchema
    {
        string Name { get; }
    }

    public interface IECClass
    {
        string Name { get; }
        IECSchema Schema { get; }
    }

    public class ECSchema : IECSchema
    {
        private readonly List<IECClass> m_classes = new List<IECClass>();

        public ECSchema(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public void AddClass(ECClass ecClass)
        {
            ecClass.Schema = this;
            m_classes.Add(ecClass);
        }

        /// <summary>The class of that name, or null.</summary>
        public IECClass GetClass(string name)
        {
            return m_classes.Find(c => c.Name == name);
        }
    }

    public class ECClass : IECClass
    {
        public ECClass(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>Set when the class is added to a schema.</summary>
        public IECSchema Schema { get; internal set; }
    }
}
