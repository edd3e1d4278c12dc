// Stand-in for the units support of the maker's ECObjects (Bentley.ECObjects.Units, outside code):
// the unit attributes schema (DisplayUnitSpecification) and unit specifications that 127's
// ECSchemaLibrary attaches to the published properties. A unit specification is kept on the
// property it names, as a UnitSpecification custom attribute.
using System;

namespace Bentley.ECObjects.Units
{
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;

    public static class UnitInitialization
    {
        /// <summary>Makes the unit attributes schema; later calls do nothing.</summary>
        public static void Initialize()
        {
            UnitsSchemaCreator.EnsureCreated();
        }
    }

    /// <summary>The kind of quantity and unit of one property of one class.</summary>
    public class UnitSpecification
    {
        private UnitSpecification() { }

        public string ClassName { get; private set; }
        public string PropertyName { get; private set; }
        public string KindOfQuantityName { get; private set; }
        public string UnitName { get; private set; }

        public static UnitSpecification CreateProperty(string className, string propertyName, string kindOfQuantityName, string unitName)
        {
            return new UnitSpecification { ClassName = className, PropertyName = propertyName, KindOfQuantityName = kindOfQuantityName, UnitName = unitName };
        }
    }

    public static class UnitsSchemaCreator
    {
        private static readonly object s_lock = new object();
        private static IECSchema s_unitAttributesSchema;

        /// <summary>The schema of the unit custom attributes (Units_Schema 1.0).</summary>
        public static IECSchema UnitAttributesSchema
        {
            get { EnsureCreated(); return s_unitAttributesSchema; }
        }

        internal static void EnsureCreated()
        {
            lock (s_lock)
            {
                if (s_unitAttributesSchema != null)
                    return;
                var schema = new ECSchema("Unit_Attributes", 1, 0, "unitattr");
                schema.AddClass(NewAttributeClass("DisplayUnitSpecification", "DisplayFormatKey", "DisplayFormatString", "DisplayUnitName"));
                schema.AddClass(NewAttributeClass("UnitSpecification", "KindOfQuantityName", "UnitName"));
                s_unitAttributesSchema = schema;
            }
        }

        private static ECClass NewAttributeClass(string name, params string[] properties)
        {
            var ecClass = new ECClass(name);
            ecClass.IsCustomAttribute = true;
            foreach (string property in properties)
                ecClass.Add(new ECProperty(property, ECObjects.StringType));
            return ecClass;
        }

        /// <summary>
        /// Sets the specification on the property it names in the schema. A class or property the
        /// schema lacks is an error.
        /// </summary>
        public static void AddUnitSpecificationToSchema(IECSchema schema, UnitSpecification unitSpecification, bool addReference)
        {
            IECClass ecClass = schema.GetClass(unitSpecification.ClassName);
            if (ecClass == null)
                throw new ArgumentException("The schema " + schema.Name + " has no class " + unitSpecification.ClassName);
            IECProperty property = ecClass[unitSpecification.PropertyName];
            if (property == null)
                throw new ArgumentException("The class " + unitSpecification.ClassName + " has no property " + unitSpecification.PropertyName);
            IECInstance attribute = UnitAttributesSchema["UnitSpecification"].CreateInstance();
            attribute["KindOfQuantityName"].StringValue = unitSpecification.KindOfQuantityName;
            attribute["UnitName"].StringValue = unitSpecification.UnitName;
            property.SetCustomAttribute(attribute);
        }
    }
}
