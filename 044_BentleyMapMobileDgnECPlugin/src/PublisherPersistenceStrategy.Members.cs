// The members of PublisherPersistenceStrategy that its callers name (its configuration names,
// state, feature lookups, and the custom attributes of the published features put on the classes
// and properties of the XFM schema).
using System;
using System.Collections.Generic;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Map.Mobile.NativeApiWrapper;
using Bentley.Map.Mobile.Shared;

namespace Bentley.Map.Mobile.DgnECPlugin
{
    public partial class PublisherPersistenceStrategy
    {
        private const string MAPMOBILEPUBLISHER_DEBUG = "MAPMOBILEPUBLISHER_DEBUG";
        private const string MAPMOBILEPUBLISHER_SUPPRESS_NON_FEATURES = "MAPMOBILEPUBLISHER_SUPPRESS_NON_FEATURES";
        private const string STANDARD_CUSTOM_ATTRIBUTES_SCHEMA_NAME = "Bentley_Standard_CustomAttributes";
        private const string EDITOR_CUSTOM_ATTRIBUTES_SCHEMA_NAME = "EditorCustomAttributes";

        private Bentley.DgnECPlugin.DgnRepositoryConnection m_connection;
        private bool m_debug;
        private bool m_suppressNonFeatures;
        private Dictionary<int, Dictionary<ulong, bool>> m_elementsToDelete;
        private XfmECSchemaMap m_schemaMap;

        /// <summary>The names of all XFM features of the session.</summary>
        private static IEnumerable<string> GetAllFeatureNames()
        {
            return XfmHelper.GetAllFeatureNames(false);
        }

        /// <summary>Whether the searched feature is a sub-feature of the named feature (asked of XFM).</summary>
        internal static bool IsSubFeature(string searchFeatureName, string featureName)
        {
            if (searchFeatureName == null || featureName == null)
                return false;
            return NativeMethods.xfmFeature_isSubFeature(searchFeatureName, featureName);
        }

        /// <summary>The feature name of the export definition, or null.</summary>
        internal static unsafe string GetFeatureName(DataExportFeatureDefinition* featureDefP)
        {
            char* name = null;
            try
            {
                return NativeMethods.xfmDataExport_getFeatureName(featureDefP, &name) == 0 && name != null ? new string(name) : null;
            }
            finally
            {
                if (name != null)
                    NativeMethods.dlmSystem_mdlFree(name);
            }
        }

        /// <summary>
        /// Puts the custom attributes of the published features on the schema classes mapped to them,
        /// and those of their properties on the classes' properties, adding the attributes' classes first.
        /// </summary>
        private static void AddCustomAttributeInstancesToSchemas(List<Feature> features, IEnumerable<IECSchema> schemas, XfmECSchemaMap schemaMap, bool debug)
        {
            if (features == null)
                return;
            foreach (IECSchema schema in schemas)
            {
                AddFeatureCustomAttributeClassesToSchema(schema, features);
                foreach (IECClass ecClass in schema.GetDomainClasses())
                {
                    string featureName = schemaMap.GetFeatureNameByECClassName(ecClass.Name);
                    Feature feature = featureName == null ? null : FeatureListHelper.FindFeatureByName(features, featureName);
                    if (feature == null)
                        continue;
                    foreach (CustomAttribute customAttribute in feature.CustomAttributes)
                        ecClass.SetCustomAttribute(CreateCustomAttributeInstance(schema, customAttribute));
                    foreach (FeatureProperty featureProperty in feature.Properties)
                    {
                        IECProperty property = ecClass[featureProperty.Name];
                        if (property == null)
                            continue;
                        foreach (CustomAttribute customAttribute in featureProperty.CustomAttributes)
                            property.SetCustomAttribute(CreateCustomAttributeInstance(schema, customAttribute));
                    }
                }
                if (debug)
                    DebugWriteSchema(schema);
            }
        }

        /// <summary>An instance of the attribute's class in the schema, holding the attribute's property values.</summary>
        private static IECInstance CreateCustomAttributeInstance(IECSchema schema, CustomAttribute customAttribute)
        {
            IECInstance instance = schema.GetClass(customAttribute.Name).CreateInstance();
            foreach (KeyValuePair<string, PropertyValue> pair in customAttribute.AttributeProperties)
            {
                if (pair.Value != null && pair.Value.Value != null && instance.ClassDefinition[pair.Key] != null)
                    instance[pair.Key].NativeValue = pair.Value.Value;
            }
            return instance;
        }

        /// <summary>
        /// Adds the class of each attribute the schema lacks: the standard or editor schema's class
        /// when that schema is found and has it, else a custom-attribute class with the attribute's properties.
        /// </summary>
        private static void AddCustomAttributeClassesToSchema(IECSchema schema, IEnumerable<CustomAttribute> customAttributes)
        {
            foreach (CustomAttribute customAttribute in customAttributes)
            {
                if (schema.GetClass(customAttribute.Name) != null)
                    continue;
                IECSchema source = null;
                if (customAttribute.Schema == CustomAttribute.SchemaType.Standard)
                    source = GetStandardCustomAttributesSchema(false);
                else if (customAttribute.Schema == CustomAttribute.SchemaType.Editor)
                    source = GetEditorCustomAttributesSchema();
                IECClass sourceClass = source == null ? null : source.GetClass(customAttribute.Name);
                if (sourceClass != null)
                {
                    schema.AddClass(ECClassCopier.Copy(sourceClass, null));
                    continue;
                }
                ECClass attributeClass = new ECClass(customAttribute.Name) { IsCustomAttribute = true, IsDomainClass = false };
                foreach (KeyValuePair<string, PropertyValue> pair in customAttribute.AttributeProperties)
                    attributeClass.Add(new ECProperty(pair.Key, TypeOf(pair.Value)));
                schema.AddClass(attributeClass);
            }
        }

        private static IECType TypeOf(PropertyValue value)
        {
            switch (value == null ? PropertyValue.PropertyType.STRING : value.TypeOfValue)
            {
                case PropertyValue.PropertyType.INT: return ECObjects.ECObjects.IntegerType;
                case PropertyValue.PropertyType.DOUBLE: return ECObjects.ECObjects.DoubleType;
                case PropertyValue.PropertyType.BOOL: return ECObjects.ECObjects.BooleanType;
                case PropertyValue.PropertyType.Long: return ECObjects.ECObjects.LongType;
                default: return ECObjects.ECObjects.StringType;
            }
        }
    }
}
