// Stand-in for the maker's ECObjects (outside code): the members 044's XFM persistence strategy
// calls: custom-attribute classes and derived classes of a schema, relationship classes, the
// namespace prefix setter, a schema's debugging dump, and the schema and class copiers (deep
// copies: classes, their properties and, when the options say so, their custom attributes).
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema
{
    public partial class ECSchema
    {
        public string DisplayLabel { get; set; }

        /// <summary>The classes that are custom-attribute classes.</summary>
        public IECClass[] GetCustomAttributeClasses()
        {
            return m_classes.FindAll(c => c.IsCustomAttribute).ToArray();
        }

        public void SetNamespacePrefix(string prefix)
        {
            NamespacePrefix = prefix;
        }

        /// <summary>Writes the schema and its classes for debugging.</summary>
        public void Dump(System.IO.TextWriter writer, string prefix)
        {
            writer.WriteLine("{0}{1}", prefix, FullName);
            foreach (IECClass ecClass in m_classes)
            {
                ECClass concrete = ecClass as ECClass;
                if (concrete != null)
                    concrete.Dump(writer, prefix + "    ");
                else
                    writer.WriteLine("{0}    {1}", prefix, ecClass.Name);
            }
        }
    }

    public partial class ECClass
    {
        public IECClass[] GetDerivedClasses()
        {
            List<IECClass> derived = new List<IECClass>();
            if (Schema != null)
                foreach (IECClass ecClass in Schema)
                    if (ecClass is ECClass && ((ECClass)ecClass).BaseClass == this)
                        derived.Add(ecClass);
            return derived.ToArray();
        }
    }

    /// <summary>A class whose instances relate instances of a source class to those of a target class.</summary>
    public class ECRelationshipClass : ECClass
    {
        public ECRelationshipClass(string name, IECClass source, IECClass target)
            : base(name)
        {
            Source = source;
            Target = target;
        }

        public IECClass Source { get; private set; }
        public IECClass Target { get; private set; }
    }

    public class ECSchemaCopyOptions
    {
        public bool CopyCustomAttributes { get; set; } = true;
    }

    public class ECClassCopyOptions
    {
        public bool CopyCustomAttributes { get; set; } = true;
    }

    public class ECPropertyCopyOptions
    {
        public bool CopyCustomAttributes { get; set; } = true;
    }

    public static class ECClassCopier
    {
        public static IECClass Copy(IECClass source, IExtendedParameters extendedParameters)
        {
            return Copy(source, new ECClassCopyOptions(), new ECPropertyCopyOptions());
        }

        internal static ECClass Copy(IECClass source, ECClassCopyOptions classOptions, ECPropertyCopyOptions propertyOptions)
        {
            ECClass copy = new ECClass(source.Name);
            copy.IsStruct = source.IsStruct;
            copy.IsCustomAttribute = source.IsCustomAttribute;
            copy.IsDomainClass = source.IsDomainClass;
            copy.DisplayLabel = source.DisplayLabel;
            foreach (IECProperty property in source.Properties(false))
            {
                ECProperty propertyCopy = new ECProperty(property.Name, property.Type);
                propertyCopy.DisplayLabel = property.DisplayLabel;
                propertyCopy.Description = property.Description;
                propertyCopy.IsReadOnly = property.IsReadOnly;
                if (propertyOptions.CopyCustomAttributes)
                    foreach (IECInstance attribute in property.GetCustomAttributeList())
                        propertyCopy.SetCustomAttribute(attribute);
                copy.Add(propertyCopy);
            }
            if (classOptions.CopyCustomAttributes)
                foreach (IECInstance attribute in source.GetCustomAttributeList())
                    copy.SetCustomAttribute(attribute);
            return copy;
        }
    }

    public static class ECSchemaCopier
    {
        /// <summary>A copy of the schema with copies of its classes; base classes point at the copies.</summary>
        public static IECSchema Copy(IECSchema source, ECSchemaCopyOptions schemaOptions, ECClassCopyOptions classOptions,
            ECPropertyCopyOptions propertyOptions, IExtendedParameters extendedParameters)
        {
            ECSchema copy = new ECSchema(source.Name, source.VersionMajor, source.VersionMinor, source.NamespacePrefix);
            copy.DisplayLabel = source.DisplayLabel;
            Dictionary<IECClass, ECClass> copies = new Dictionary<IECClass, ECClass>();
            foreach (IECClass ecClass in source)
            {
                ECClass classCopy = ECClassCopier.Copy(ecClass, classOptions, propertyOptions);
                copies[ecClass] = classCopy;
                copy.AddClass(classCopy);
            }
            foreach (KeyValuePair<IECClass, ECClass> pair in copies)
            {
                ECClass original = pair.Key as ECClass;
                ECClass baseCopy;
                if (original != null && original.BaseClass != null && copies.TryGetValue(original.BaseClass, out baseCopy))
                    pair.Value.AddBaseClass(baseCopy);
            }
            if (schemaOptions.CopyCustomAttributes)
                foreach (IECInstance attribute in source.GetCustomAttributeList())
                    copy.SetCustomAttribute(attribute);
            return copy;
        }
    }
}
