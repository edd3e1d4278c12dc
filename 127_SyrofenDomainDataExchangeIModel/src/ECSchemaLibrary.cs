using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Units;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Domain.DataExchange.IModel.Support;
using System.IO;
using Bentley.ECObjects;

namespace Syrofen.Domain.DataExchange.IModel
{
    /// <summary>
    /// This class provides methods for generating an EC Schema for a given IDomainDataSet, and for serializing an EC Schema to a Stream.
    /// </summary>    
    public static class ECSchemaLibrary
    {
        /// <value>The name of the ECS Custom Attribute that applications can query in order to discover what ECClass Properties (attributes) contain Synchronization IDs for each ECClass</value>
        public const string SYNC_ID_SPECIFICATION_ATTRIBUTE_NAME = "SyncIDSpecification";

        /// <value>The name of the ECS Custom Attribute property that defines which property (attribute) for an ECClass contains the SyncID</value>
        public const string SYNC_ID_SPECIFICATION_PROPERTY_ATTRIBUTE_NAME = "Property";

        /// <value>The name of the field containing the SyncID</value>
        public const string SYNC_ID_FIELD_NAME = "ElementID";

        #region Public

        /// <summary>
        /// Serialize an IECSchema ECSchema definition to an open Stream for consumption by an ECXmlStreamReader
        /// </summary>
        /// <param name="ecSchema">The ECSchema</param>
        /// <param name="stream">The Stream</param>
        public static void Serialize(IECSchema ecSchema, Stream stream)
        {
            // The XML is written in UTF-16. The using block disposes the writer once the schema is
            // written.
            using (ECSchemaXmlStreamWriter xw = new ECSchemaXmlStreamWriter(stream, System.Text.Encoding.Unicode))
            {
                xw.Serialize(ecSchema);
            }
        }

        /// <summary>
        /// Generates an ECSchema from the element types and fields specified in the given IDomainDataSet
        /// </summary>
        /// <param name="dataSet">The IDomainDataSet for which an ECSchema will be created.</param>
        /// <param name="plugInContext">IModelPlugInContext to use when generate the ECSchema relationship between fields and iModel type definitions</param>
        /// <returns>An IECSchema that can be persisted as an XML representation of the ECSchema by invoking Serialize(ecSchema, stream)</returns>
        /// <remarks>The ECSchema will <b>not</b> be searchable for SyncIDs</remarks>
        public static IECSchema Generate(IDomainDataSet dataSet, IModelPlugInContext plugInContext)
        {
            // Without a searchable specification or SyncID attributes, and with no geometry hash
            // property.
            return Generate(dataSet, plugInContext, null, false, false);
        }

        /// <summary>
        /// Generates an ECSchema from the element types and fields specified in the given IDomainDataSet
        /// </summary>
        /// <param name="dataSet">The IDomainDataSet for which an ECSchema will be created.</param>
        /// <param name="plugInContext">IModelPlugInContext to use when generate the ECSchema relationship between fields and iModel type definitions</param>
        /// <param name="includeSyncId">Specifies whether to save each synchronization ID to the EC file.</param>
        /// <param name="includeGeometryHashProperty">Creates a GeometryHash ECProperty for every ECClass in the ECSchema.</param>
        /// <returns>An IECSchema that can be persisted as an XML representation of the ECSchema by invoking Serialize(ecSchema, stream)</returns>
        /// <remarks>The ECSchema will append CustomAttribute to each ECClass representing a type of IModelObject, and CustomAttribute to each ECProperty/ECClass that specifies the manner in which to search for SyncIDs.</remarks>
        public static IECSchema Generate(
                IDomainDataSet dataSet, 
                IModelPlugInContext plugInContext,
                bool includeSyncId, 
                bool includeGeometryHashProperty)
        {
            return Generate(dataSet, plugInContext, null, includeSyncId, includeGeometryHashProperty);
        }

        /// <summary>
        /// Generates an ECSchema from the element types and fields specified in the given IDomainDataSet
        /// </summary>
        /// <param name="dataSet">The IDomainDataSet for which an ECSchema will be created.</param>
        /// <param name="plugInContext">IModelPlugInContext to use when generate the ECSchema relationship between fields and iModel type definitions</param>
        /// <param name="searchableAttributes">The specification of element type identifier, field identifier and a boolean value indicating whether the value in that field is searchable by users in iModel File Reader.</param>
        /// <returns>An IECSchema that can be persisted as an XML representation of the ECSchema by invoking Serialize(ecSchema, stream)</returns>
        /// <remarks>The ECSchema will append CustomAttribute to each ECClass representing a type of IModelObject, and CustomAttribute to each ECProperty/ECClass that specifies the manner in which to search for SyncIDs.</remarks>
        public static IECSchema Generate(
                IDomainDataSet dataSet, 
                IModelPlugInContext plugInContext,
                IDictionary<int, IDictionary<string, bool>> searchableAttributes)
        {
            return Generate(dataSet, plugInContext, searchableAttributes, false, false);
        }
        
        #endregion Public

        #region Private

        /// <summary>
        /// All public overloads end here. Each element type name from the plug-in context becomes
        /// one class, and each resolvable field becomes a property.
        /// </summary>
        internal static IECSchema Generate(
                IDomainDataSet dataSet, 
                IModelPlugInContext plugInContext,
                IDictionary<int, IDictionary<string, bool>> searchableAttributes,
                bool includeSyncId, 
                bool includeGeometryHashProperty)
        {
            // Ensure Unit ECSchema has been loaded so we can use IUnitsSchemaNames
            UnitInitialization.Initialize();

            IDomainDataSetType setType = dataSet.DomainDataSetType();
            Version setVersion = setType.GetSchemaVersion();

            // Only the major and minor parts of the schema version are carried into the schema;
            // build and revision are dropped.
            IECSchema schema = new ECSchema(setType.Name, setVersion.Major, setVersion.Minor, "hmi");

            Dictionary<string, IECInstance> categoryMap = new Dictionary<string, IECInstance>(0);
            IECClass syrofenUnitClass = NewSyrofenUnitECClass();

            // Custom attribute classes must exist in the schema before any element class looks
            // them up by name to attach instances.
            AddCustomAttributeClassesToSchema(schema, plugInContext.ElementTypeDescriptors);

            schema.AddClass(syrofenUnitClass);

            // Label spec -> change label to a ECProperty with a custom attribute
            InstanceLabelSpecification instanceLabelSpec = new InstanceLabelSpecification("Label");

            // For each element type, create an ECClass
            foreach (string elementTypeName in plugInContext.GetTypeNames(ModelingElementType.DomainElement))
            {
                IECClass ecClass = new ECClass(elementTypeName, false);
                IDomainElementType domainElementType = setType.DomainElementType(elementTypeName);
                ecClass.DisplayLabel = domainElementType.Label;

                // Add feature for the class, if present
                ElementTypeDescriptor descriptor = null;
                IFeature feature = null;

                // Element types without a descriptor get no feature, so neither the class nor its
                // properties receive feature custom attributes.
                if (plugInContext.ElementTypeDescriptors.TryGetValue(domainElementType.Id, out descriptor))
                {
                    feature = descriptor.Feature;
                    AddCustomAttributeInstancesToECContainer(feature, schema, ecClass);
                }

                // When requested, each element class carries an attribute naming ElementID as the
                // property that holds its synchronization ID.
                if (includeSyncId)
                {
                    IECClass SYNC_ID_SPECIFICATION_ATTRIBUTE_NAME_CLASS = schema.GetClass(SYNC_ID_SPECIFICATION_ATTRIBUTE_NAME);
                    if (SYNC_ID_SPECIFICATION_ATTRIBUTE_NAME_CLASS == null)
                    {
                        SYNC_ID_SPECIFICATION_ATTRIBUTE_NAME_CLASS = new ECClass(SYNC_ID_SPECIFICATION_ATTRIBUTE_NAME, false);
                        SYNC_ID_SPECIFICATION_ATTRIBUTE_NAME_CLASS.IsCustomAttribute = true;

                        schema.AddClass(SYNC_ID_SPECIFICATION_ATTRIBUTE_NAME_CLASS);

                        SYNC_ID_SPECIFICATION_ATTRIBUTE_NAME_CLASS.Add(new ECProperty(SYNC_ID_SPECIFICATION_PROPERTY_ATTRIBUTE_NAME, ECObjects.StringType));
                    }

                    IECInstance syncSpecInstance = SYNC_ID_SPECIFICATION_ATTRIBUTE_NAME_CLASS.CreateInstance();

                    syncSpecInstance.SetAsString(SYNC_ID_SPECIFICATION_PROPERTY_ATTRIBUTE_NAME, SYNC_ID_FIELD_NAME);

                    ecClass.SetCustomAttribute(syncSpecInstance);
                }

                // get all fields except any that failed to resolve
                IList<FieldDescriptor> fieldProxies = plugInContext.GetFieldDescriptors(ModelingElementType.DomainElement, elementTypeName);
                FieldCollection fields = new FieldCollection (fieldProxies.Count);
                bool hasSyncIDProperty = false;
                bool hasLabelProperty = false;
                // A field that fails to load is logged and dropped. The rest of the class is still
                // built, so one bad field never aborts the whole schema.
                foreach (FieldDescriptor fieldProxy in fieldProxies)
                {
                    IField field = null;
                    try
                    {
                        field = FieldLibrary.GetFieldFromPersistantData(dataSet, fieldProxy);
                    }
                    catch (Exception ex)
                    {
                        TraceLibrary.WriteLine (HmTraceLevel.Error,  ex.Message);
                        continue;
                    }

                    if (field.Name == SYNC_ID_FIELD_NAME)
                    {
                        hasSyncIDProperty = true;
                    }

                    if (field.Name == "Label")
                    {
                        hasLabelProperty = true;
                    }

                    fields.Add(field);
                }

                // Insert required fields in case the underlying client data does not have them
                if (!hasLabelProperty)
                {
                    // The label specification applied further down names "Label", so every class
                    // must end up with that property even when the client field list lacks it.
                    fields.Insert(0, dataSet.DomainElementManager(elementTypeName).ModelingElementField("Label"));
                }

                // Insert required fields in case the underlying client data does not have them
                if (!hasSyncIDProperty)
                {
                    // Runs after the Label insert, so when both are missing the SyncID field ends
                    // up first and Label second. A SyncID field that failed to load above also
                    // counts as missing and is replaced by the element manager's own definition.
                    fields.Insert(0, dataSet.DomainElementManager(elementTypeName).ModelingElementField(SYNC_ID_FIELD_NAME));
                }

                List<UnitSpecification> unitsToAddList = new List<UnitSpecification>(0);

                foreach (IField field in fields)
                {
                    UnitSpecification unitSpecNeededToBeAdded = null;
                    IECProperty additionalProperty = null;

                    IECProperty ecProperty = GetECProperty(ecClass, field, plugInContext, categoryMap, syrofenUnitClass, ref unitSpecNeededToBeAdded, ref additionalProperty);

                    if (ecProperty != null)
                    {
                        // Only feature properties whose name equals the field name exactly
                        // (case-sensitive) contribute attributes to this property.
                        if (feature != null)
                        {
                            foreach (IFeatureProperty property in feature.Properties)
                            {
                                if (property.Name.Equals(field.Name))
                                {
                                    AddCustomAttributeInstancesToECContainer(property, schema, ecProperty);
                                }
                            }
                        }

                        ecClass.Add(ecProperty);

                        if (additionalProperty != null)
                        {
                            ecClass.Add(additionalProperty);
                        }

                        // Save any units added.
                        if (unitSpecNeededToBeAdded != null)
                        {
                            unitsToAddList.Add(unitSpecNeededToBeAdded);
                        }
                    }                
                }

                // The hash property is added after all field properties, so it always comes last
                // in the class.
                if (includeGeometryHashProperty)
                {
                    IECProperty ecProperty = new ECProperty("GeometryHash", ECObjects.StringType);
                    ecProperty.DisplayLabel = TextManager.Current["geometryHashPropertyDisplayLabel"];
                    ecProperty.Description = TextManager.Current["geometryHashPropertyDescription"];
                    ecProperty.SetCategory(ECPropertyPane.PropertyCategory.Miscellaneous);

                    ecClass.Add(ecProperty);
                }

                // Apply the label
                instanceLabelSpec.ApplyTo(ecClass);

                // Unit specifications reference this class and property by name, so they are added
                // only after the class is in the schema. Adding them may pull in further
                // referenced schemas.
                schema.AddClass(ecClass);
                
                // Add all units after this ECClass gets added - might add more subschemas.
                foreach (UnitSpecification u in unitsToAddList)
                {
                    UnitsSchemaCreator.AddUnitSpecificationToSchema(schema, u, true);
                }
            }

            return schema;
        }

        /// <summary>
        /// Creates schemas that represents the custom attributes that exist in the element type definitions.
        /// </summary>
        private static void AddCustomAttributeClassesToSchema(IECSchema schema, IDictionary<int, ElementTypeDescriptor> elementTypeDescriptors)
        {            
            foreach (KeyValuePair <int, ElementTypeDescriptor> elementTypeDescriptorPair in elementTypeDescriptors)
            {
                IFeature feature = elementTypeDescriptorPair.Value.Feature;

                if (feature == null)
                {
                    continue;
                }
                
                AddCustomAttributeClassesToSchema(schema, feature.CustomAttributes);

                foreach (IFeatureProperty featureProperty in feature.Properties)
                {
                    AddCustomAttributeClassesToSchema(schema, featureProperty.CustomAttributes);
                }
            }                            
        }

        /// <summary>
        /// Creates schemas that represents the custom attributes that exist in the custom attribute list.
        /// </summary>
        private static void AddCustomAttributeClassesToSchema(IECSchema schema, List<ICustomAttribute> customAttributes)
        {
            foreach(ICustomAttribute customAttribute in customAttributes)
            {       
                if (customAttribute.Schema== SchemaType.Custom)
                {
                    // Several features can declare the same attribute, so the class is created
                    // only once. The first declaration's properties define it, and later
                    // declarations with the same name add nothing.
                    IECClass ecClass = schema.GetClass(customAttribute.Name);

                    if (ecClass == null)
                    {
                        ecClass = new ECClass(customAttribute.Name, false);
                        ecClass.IsCustomAttribute = true;
                        schema.AddClass(ecClass);
                        foreach (KeyValuePair <string,IPropertyValue > attributePair in customAttribute.AttributeProperties)
                        {
                            IECPrimitiveType type = null;
                            // Only Integer, Real and String map to an EC type. Any other value
                            // type leaves the type null when the property is created.
                            switch (attributePair.Value.TypeOfValue)
                            {
                                case PropertyType.INT:
                                    type = ECObjects.IntegerType;
                                    break;
                                case PropertyType.DOUBLE:
                                    type = ECObjects.DoubleType;
                                    break;
                                case PropertyType.STRING:
                                    type = ECObjects.StringType;
                                    break;								
                            }
                            IECProperty attribute = new ECProperty(attributePair.Key, type);
                            ecClass.Add(attribute);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Create and apply attached attribute instances to the EC container based on the IFeatureProperty
        /// </summary>
        private static void AddCustomAttributeInstancesToECContainer(
            ICustomAttributeContainer customAttributeContainer,
            IECSchema schema,
            IECCustomAttributeContainer ecCustomAttributeContainer)
        {
            // if no custom attributeContainer exist - skip this method
            if (customAttributeContainer == null)
            {
                return;
            }
            // Other schema defined by Bentley and OpenPlant                       
            IECSchema standardCustomAttributeSchema = GetStandardCustomAttributesSchema();
            IECSchema editorCustomattributesSchema = GetEditorCustomAttributesSchema();           
            foreach (ICustomAttribute customAttribute in customAttributeContainer.CustomAttributes)
            {
                IECClass ecClass = null;
                
                // Standard and editor attributes resolve against external schemas located by name
                // and version. Modeling-schema and unrecognized attributes resolve against the
                // schema being built, whose classes must already exist from
                // AddCustomAttributeClassesToSchema. A name that resolves to no class is silently
                // skipped.
                switch (customAttribute.Schema)
                {
                    case SchemaType.Standard:
                        ecClass = standardCustomAttributeSchema.GetClass(customAttribute.Name);
                        break;
                    case SchemaType.Editor:
                        ecClass = editorCustomattributesSchema.GetClass(customAttribute.Name);
                        break;
                    case SchemaType.Custom:
                        ecClass = schema.GetClass(customAttribute.Name);
                        break;
                    default:
                        ecClass = schema.GetClass(customAttribute.Name);
                        break;
                }
                               
                if (ecClass != null)
                {
                    bool customAttributeInstanceNeedToCreate = false; 
                    
                    // Check if the custom attribute has been added previously.
                    if (ecCustomAttributeContainer.GetCustomAttributes() != null)
                    {
                        foreach (IECInstance ecInstance in ecCustomAttributeContainer.GetCustomAttributes())
                        {
                            // A match means an instance of this custom attribute class is already
                            // on the container. The flag is then true and no second instance is
                            // created, so repeated calls never duplicate an attribute.
                            if(ecInstance.ClassDefinition == ecClass)
                            {
                                customAttributeInstanceNeedToCreate = true;
                                break;
                            }
                        }
                    }

                    if (!customAttributeInstanceNeedToCreate)
                    {
                        IECInstance newCustomAttributeInstance = ecClass.CreateInstance();
                        
                        // For each custom attribute, initialize it's properties
                        foreach (var attributeProperty in customAttribute.AttributeProperties)
                        {
                            string propertyName = attributeProperty.Key;
                            // Values are unboxed by exact type, so the stored object must be an
                            // int, double or string matching TypeOfValue, or the cast throws.
                            switch (attributeProperty.Value.TypeOfValue)
                            {
                                case PropertyType.INT:
                                    newCustomAttributeInstance[propertyName].IntValue = (int)attributeProperty.Value.Value;
                                    break;
                                case PropertyType.DOUBLE:
                                    newCustomAttributeInstance[propertyName].DoubleValue = (double)attributeProperty.Value.Value;
                                    break;
                                case PropertyType.STRING:
                                    newCustomAttributeInstance[propertyName].StringValue = (string)attributeProperty.Value.Value;
                                    break;
                            }
                        }

                        // Add the custom attribute to the EC Container
                        ecCustomAttributeContainer.SetCustomAttribute(newCustomAttributeInstance);
                    }
                }
            }
        }

        private static IECSchema GetStandardCustomAttributesSchema()
        {
                // Accepts the latest version compatible with 1.5, while the editor schema below
                // must match 1.0 exactly.
                return ECObjects.LocateSchema("Bentley_Standard_CustomAttributes", //Do Not Localize
                                                                1, 
                                                                5, 
                                                                SchemaMatchType.LatestCompatible, 
                                                                null, 
                                                                null);
        }

        private static IECSchema GetEditorCustomAttributesSchema()
        {
            return ECObjects.LocateSchema("EditorCustomAttributes",
                                                                1,
                                                                0,
                                                                SchemaMatchType.Exact,
                                                                null,
                                                                null);
        }

        private static IECProperty GetECProperty (
                        IECClass ecClass, 
                        IField field, 
                        IModelPlugInContext plugInContext, 
                        Dictionary<string, IECInstance> categoryMap, 
                        IECClass hmiUnitECClass,
                        ref UnitSpecification unitSpec,
                        ref IECProperty additionalProperty)
        {
            // Collection and Reserved fields get no property. Filtering them here keeps them out
            // of GetECTypeForFieldDataType, which throws for them.
            if ((field.FieldDataType == FieldDataType.Collection) || (field.FieldDataType == FieldDataType.Reserved))
            {
                return null;
            }

            IECProperty ecProperty = new ECProperty(field.Name, GetECTypeForFieldDataType(field.FieldDataType));
            IDomainField domainField = field as IDomainField;
            ecProperty.DisplayLabel = field.Label;

            if (!String.IsNullOrEmpty(domainField.FieldType.Notes))
            {
                ecProperty.Description = field.Notes;
            }

            // Readonly - always turn off if type information doesn't say we should, 
            // but honor the requester Result dictionary flag
            ecProperty.IsReadOnly = field is IResultField
                                    || (domainField != null && domainField.FieldType.IsReadOnly);
                        
            // An element relation becomes two properties: the long id and a "_Label" string with
            // the same read-only flag, description and category, added to the class right after
            // it.
            if (field.FieldDataType == FieldDataType.Referenced)
            {
                // Element relationships are exposed as a long, with an additional name + '_Label' string property
                additionalProperty = new ECProperty(field.Name + "_Label", GetECTypeForFieldDataType(FieldDataType.Text));
                additionalProperty.DisplayLabel = TextManager.Current["hddi_info_ReferencedFieldLabelName", ecProperty.DisplayLabel];
                additionalProperty.IsReadOnly = ecProperty.IsReadOnly;
                additionalProperty.Description = ecProperty.Description;
            }

            // Set the category for this property
            if (String.IsNullOrEmpty(field.Category))
            {
                ecProperty.SetCategory (ECPropertyPane.PropertyCategory.Miscellaneous);
                if (additionalProperty != null)
                {
                    additionalProperty.SetCategory (ECPropertyPane.PropertyCategory.Miscellaneous);
                }
            }
            else
            {
                IECInstance propertyCategory ;

                // The category map is shared by every element type in one Generate call, so each
                // category name gets one category instance, and later properties with the same
                // name reuse it.
                if (!categoryMap.TryGetValue(field.Category, out propertyCategory))
                {
                    int specialKey = 0;
                    for (int i = 0, len = Math.Min(field.Category.Length, 3) ; i < len ; i++)
                    {
                        char ch = field.Category[i];
                        int mod = 1;
                        for (int j = 0 ; j < (len - i) ; j++)
                        {
                            mod *= 10;
                        }
                    
                        // The key is a negative number built from the first three characters of
                        // the category name, each weighted by a power of ten that shrinks with
                        // position. For "Abc" it is -(65*1000 + 98*100 + 99*10) = -75790. For a
                        // one-character name "X" it is -(88*10) = -880. Different names can map to
                        // the same key, and only the first three characters count.
                        specialKey -= (mod * ch);
                    }

                    propertyCategory =  ECPropertyPane.CreateCategory(domainField.FieldType.Category, field.Category, field.Category, specialKey, true);
                    categoryMap.Add (field.Category, propertyCategory);
                }

                ecProperty.SetCategory (propertyCategory);
                if (additionalProperty != null)
                {
                    additionalProperty.SetCategory (propertyCategory);
                }

            }

            // Enumerations
            if (field.FieldDataType == FieldDataType.Enumerated)
            {
                // Labels and codes are kept in parallel arrays at the same index, so the displayed
                // label i stands for integer code i.
                IEnumeratedTypeMember[] enumValues = domainField.FieldType.GetEnumeratedTypeMembers();
                string[] labels = new String [enumValues.Length];
                int[] codes = new int [enumValues.Length];
                for (int i = 0 ; i < enumValues.Length ; i++)
                {
                    IEnumeratedTypeMember enumeratedTypeMember = enumValues[i];
                    labels[i] = enumeratedTypeMember.Label;
                    codes[i] = enumeratedTypeMember.EnumerationValue;
                }

                ECPropertyPane.SetStandardIntValues (ecProperty, true, labels, codes);
            }


            // Numeric Presentation
            if (field.FieldDataType == FieldDataType.Real && plugInContext.NumericPresentationManager != null) 
            {

                IECInstance formatCustomAttribute = null;
                NumericFormatter formatter = plugInContext.NumericPresentationManager[domainField.FieldType.NumericFormatterName];
                if (formatter != null)
                {
                    // With a display unit name the property gets a display unit specification, and
                    // a unit specification is returned for the caller to add to the schema.
                    // Without one only a plain format string is attached. Both paths also attach
                    // the unit-class attribute below.
                    if (!string.IsNullOrEmpty(formatter.DisplayUnit.BentleyName))
                    {
                        string kindOfQuantity = GetKindOfQuantityName(formatter);
                       
                        formatCustomAttribute = UnitsSchemaCreator.UnitAttributesSchema["DisplayUnitSpecification"].CreateInstance();
                        formatCustomAttribute["DisplayFormatKey"].StringValue = kindOfQuantity;
                        formatCustomAttribute["DisplayFormatString"].StringValue = GetECFormatString(formatter);
                        
                        // Note - ECReader expects a single 'Label' unit name element of the unit name string - not a complicated definition
                        formatCustomAttribute["DisplayUnitName"].StringValue = formatter.DisplayUnit.BentleyName;
                       
                        ecProperty.SetCustomAttribute(formatCustomAttribute);

                        unitSpec = UnitSpecification.CreateProperty(
                                            ecClass.Name,
                                            field.Name,
                                            kindOfQuantity,
                                            formatter.DisplayUnit.BentleyName);
                    }
                    else
                    {
                        formatCustomAttribute = ECPropertyPane.CreateFormatStringAttribute(GetECFormatString(formatter));
                        ecProperty.SetCustomAttribute(formatCustomAttribute);
                    }

                    IECInstance hmiUnitsAttribute = hmiUnitECClass.CreateInstance();
                    hmiUnitsAttribute["SyrofenDimension"].StringValue = formatter.Dimension.Name;
                    hmiUnitsAttribute["SyrofenUnit"].StringValue = formatter.DisplayUnit.Name;
                    ecProperty.SetCustomAttribute (hmiUnitsAttribute);
                }
            }
         
            return ecProperty;

        }

        private static string GetECFormatString(NumericFormatter nf)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // The format code is lower-cased, so "E" and "e" match alike. Any code other than "e"
            // falls back to fixed notation. For example, "e" with 2 digits gives "E2", fixed with
            // 3 digits gives "0.000", and fixed with 0 digits gives "0".
            switch (nf.FormatCode.ToLower())
            {
                case "e":
                    builder.Append("E");
                    builder.Append(nf.DecimalDigits.ToString());
                    break;
                case "f":
                default:
                    builder.Append('0');
                    if (nf.DecimalDigits > 0)
                    {
                        builder.Append('.');
                        builder.Append(new string('0', nf.DecimalDigits));
                    }
                    break;
            }

            return builder.ToString();
        }

        private static IECClass NewSyrofenUnitECClass()
        {
            // Struct custom attribute carrying the internal dimension and unit names, attached to
            // every real property that has a numeric formatter.
            ECClass unitClass = new ECClass("SyrofenUnitSpecification");
            unitClass.IsCustomAttribute = true;
            unitClass.IsStruct = true;

            unitClass.Add(new ECProperty("SyrofenDimension", ECObjects.StringType));
            unitClass.Add(new ECProperty("SyrofenUnit", ECObjects.StringType));

            return unitClass;
        }

        private static IECClass NewCustomAttributeClass()
        {
            ECClass ecClass = new ECClass("Searchable");
            ecClass.IsCustomAttribute = true;
            return ecClass;
        }

        // Because QuickUnits does not deal with exceptions to KOQ rules, these are handled as exceptions here.
        private static string GetKindOfQuantityName(NumericFormatter nf)
        {
            // The key is the formatter name upper-cased unless one of the cases below renames it.
            // Concentration keeps the plain "CONCENTRATION" key only when displayed in parts per
            // billion or parts per million, and uses the mass-per-volume key otherwise.
            string name = nf.Name.ToUpper();
            switch (name)
            {
                case "ROUGHNESS_HAZENWILLIAMS" :
                    return "HAZEN_WILLIAMS_ROUGHNESS";
                case "ROUGHNESS_KUTTERS":
                    return "KUTTERS_ROUGHNESS";
                case "ROUGHNESS_MANNINGS":
                    return "MANNINGS_ROUGHNESS";
                case "CONCENTRATION":
                    if ((nf.DisplayUnit != Unit.PartsPerBillion) && (nf.DisplayUnit != Unit.PartsPerMillion))
                    {
                        return "CONCENTRATION_MASS_PER_VOLUME";
                    }
                    break;
            }
            return name;
        }
        
        private static IECType GetECTypeForFieldDataType (FieldDataType fieldDataType)
        {
            switch(fieldDataType)
            {
                case FieldDataType.Real:
                    return  ECObjects.DoubleType;
                case FieldDataType.ModelingElementMappingValue:
                case FieldDataType.Text:
                    return ECObjects.StringType;
                case FieldDataType.Enumerated:
                    return ECObjects.IntegerType;
                case FieldDataType.Integer:
                case FieldDataType.Referenced:
                    return ECObjects.LongType;
                case FieldDataType.Boolean:
                    return  ECObjects.BooleanType;
                case FieldDataType.DateTime:
                    return  ECObjects.DateTimeType;
            }

            // Reached for any data type not listed above. GetECProperty filters out Collection and
            // Reserved before calling this.
            throw new NotSupportedException();
        }

        #endregion Private
    }
}
