/*
 * Builds IField objects for a domain data set. Each public lookup resolves a field type from the
 * data set's schema (DomainDataSetType()) and a data broker, mostly from the data connection. It
 * then hands both to a protected virtual New...Field factory, which picks a concrete field class
 * by data type, read-only flag, time variance, expression type or, for geometry, by field name and
 * element shape. The collection methods repeat these lookups over every field type of an element
 * type, its parent types or its supported alternative types. Expression-based result fields get
 * this manager as their IECEResultFieldCache and use ParseExpression, which caches each parse by
 * result field type ID until the data source raises SchemaEditChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Bentley.ECObjects.Instance;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// FieldManagerBase is the base class for a set of factory methods used to
    /// create IField objects. It is used by all FieldManager classes. It
    /// includes the main factory implementations for creating various types of
    /// fields.
    /// <para>
    /// Derived classes are expected to implement the fields that apply to that
    /// type of object. The derived class's NewXXXXField methods are typically
    /// overridden in order to provide specific implementations.
    /// </para>
    /// </summary>
    /// <docProvider type="DocumentationProvider" />
    public abstract class FieldManagerBase : IFieldManager, IECEResultFieldCache
    {
        /// <summary>
        /// Both references are set once by the constructor and read through the DomainDataSet and
        /// DataConnection properties. Every created field receives the data set, and most brokers
        /// come from the connection; result brokers come from the data set's numerical engine
        /// instead.
        /// </summary>
        private readonly IDomainDataSet domainDataSet;
        private readonly IDataConnection dataConnection;

        private IDictionary domainElementFieldsCache = new Hashtable();
        private IDictionary supportElementFieldsCache = new Hashtable();
        private IDictionary alternativeFieldsCache = new Hashtable();

        /// <summary>
        /// Maps a result field type ID to a Pair. Its Key is the parsed IECInstance and its Value
        /// is the list of property-name/field pairs that the expression uses. The ECEFieldsCache
        /// property creates it on first use, and FieldManagerBase_SchemaEditChanged empties it.
        /// </summary>
        private Dictionary<Int32, Pair> eceFieldsCache;

        #region IECEResultFieldCache Members
        /// <inheritdoc/>
         IECInstance IECEResultFieldCache.ParseExpression(IResultFieldType resultFieldType, out IList<KeyValuePair<String, IField>> propertyNameToFieldPairList)
         {
             // Implemented explicitly, so it can only be called through an IECEResultFieldCache
             // reference, such as the one NewResultField passes to ECE result fields. A cache hit
             // returns the stored instance and the stored list object, so the expression is parsed
             // at most once per result field type ID between schema edits.
             Pair fieldTypeToECEInstanceFieldsPairPairContainer;
             if (ECEFieldsCache.TryGetValue(resultFieldType.Id, out fieldTypeToECEInstanceFieldsPairPairContainer))
             {
                 propertyNameToFieldPairList = (IList<KeyValuePair<String, IField>>)fieldTypeToECEInstanceFieldsPairPairContainer.Value;
                 return (IECInstance)fieldTypeToECEInstanceFieldsPairPairContainer.Key;
             }

             // Only result field types with ExpressionType.Expression and a non-empty expression
             // can be parsed; anything else throws ArgumentException. These checks run after the
             // cache lookup, so an ID that is already cached never reaches them.
             if (resultFieldType.ExpressionType != ExpressionType.Expression)
             {
                 throw new ArgumentException();
             }

             if (String.IsNullOrEmpty(resultFieldType.Expression))
             {
                 throw new ArgumentException();
             }

             // The parser receives this dictionary by ref, together with GetFieldFromECEDescriptor
             // as the resolver for field references. Whatever the dictionary holds after the call
             // becomes the returned property-name/field list.
             IDictionary<String, IField> usedFields = new Dictionary<String, IField>(2);

             // The context Pair carries the result field type as Key and null as Value;
             // GetFieldFromECEDescriptor casts both back when it resolves each descriptor.
             IECInstance eceInstance = ECEObjectsLibrary.ParseExpression(resultFieldType.Expression,
                 new ECEObjectsLibrary.GetFieldFromECEDescriptorDelegate(GetFieldFromECEDescriptor),
                 new Pair(resultFieldType, null), ref usedFields);

             // Copies the dictionary entries into a list of the same size, so the cache and the
             // out parameter hold key/value pairs rather than the dictionary itself.
             propertyNameToFieldPairList = new List<KeyValuePair<String, IField>>(usedFields.Count);
             IEnumerator<KeyValuePair<String, IField>> enumerator = usedFields.GetEnumerator();
             while (enumerator.MoveNext())
             {
                 propertyNameToFieldPairList.Add(
                     new KeyValuePair<String, IField>(enumerator.Current.Key, enumerator.Current.Value));
             }

             // The result is stored only after a successful parse. An exception from the checks or
             // from the parser leaves nothing cached, so the next call for the same ID parses
             // again.
             ECEFieldsCache.Add(resultFieldType.Id, new Pair(eceInstance, propertyNameToFieldPairList));

             return eceInstance;
         }

        /// <summary>
        /// Resolves one field reference found in an expression. The descriptor is split on ';'. The
        /// first token names a field, and for a unitized field the second token gives the unit the
        /// expression uses. For example, "Name;U" finds the candidate field "Name". If that field
        /// is unitized and U has the same dimension as its storage unit, the field's
        /// WorkingUnitIndex is set to U and the field is returned. Unknown names, units of another
        /// dimension, or a second token on a non-unitized field throw ApplicationException with a
        /// localized message.
        /// </summary>
        private IField GetFieldFromECEDescriptor(String descriptor, Object context)
        {
            Pair pair = (Pair)context;

            IDictionary<String, IField> usedFields = (IDictionary<String, IField>)pair.Value;

            // When the context has no dictionary (ParseExpression passes null), candidates are
            // gathered for each domain element type the result field type supports. If it supports
            // none, the dictionary stays empty and every name fails the lookup below.
            if (usedFields == null)
            {
                usedFields = new Dictionary<String, IField>();

                IResultFieldType resultFieldType = (IResultFieldType)pair.Key;

                HmIDCollection supportedIds = resultFieldType.SupportedDomainElementTypeIDs();
                foreach (Int32 supportedDomainElementTypeID in supportedIds)
                {
                    // Fields common to all modeling elements are added first, so their names take
                    // precedence over same-named domain element, alternative or result fields.
                    FieldCollection sourceFields = ModelingElementFields(ModelingElementType
                        .All, 0);

                    sourceFields.AddRange(ModelingElementFields(ModelingElementType.DomainElement,
                                                                supportedDomainElementTypeID));

                    // Scenario ID 0 is passed. If the scenario manager reports no scenario with
                    // that ID, AlternativeFields(Int32,Int32) gives every field alternative ID 0.
                    sourceFields.AddRange(AlternativeFields(supportedDomainElementTypeID, 0));

                    // Result fields come from the domain element manager of this element type,
                    // through the data set rather than through this class's factories.
                    sourceFields.AddRange(DomainDataSet.DomainElementManager(supportedDomainElementTypeID)
                        .SupportedResultFields());


                    // Because Collection and Boolean fields are never candidates, an expression
                    // that names one fails with the field-not-found error. Among the remaining
                    // fields, the first field with a given name wins, both within one element type
                    // and across element types.
                    foreach (IField field in sourceFields)
                    {
                        //Skip unsupported types...
                        if (field.FieldDataType == FieldDataType.Collection
                            || field.FieldDataType == FieldDataType.Boolean)
                        {
                            continue;
                        }

                        if (!usedFields.ContainsKey(field.Name))
                        {
                            usedFields.Add(field.Name, field);
                        }
                    }
                }
            }

            // A descriptor such as "Name;U" gives the tokens "Name" and "U". Whatever follows the
            // second separator is never read.
            String[] tokens = StringLibrary.GetTokens(descriptor, new char[] { ';' });

            // If tokenizing yields no tokens, there is no field name to look up, and the
            // descriptor is reported as a syntax error.
            if (tokens.Length == 0)
            {
                throw new ApplicationException(TextManager.Current["hdm.error.ECESyntaxError"]);
            }

            String fieldName = tokens[0];

            IField sourceField;
            if (!usedFields.TryGetValue(fieldName, out sourceField))
            {
                throw new ApplicationException(TextManager.Current["hdm.error.ECEFieldNameNotFound", fieldName]);
            }

            // A unitized field needs a unit token. Without one, the reference cannot be converted
            // and a dedicated error is raised.
            if (sourceField is IUnitizedField)
            {
                if (tokens.Length < 2)
                {
                    throw new ApplicationException(TextManager.Current["hdm.error.ECEMissingFieldDimensionUnit", fieldName]);
                }

                String unitInfo = tokens[1].Trim();

                Unit tempUnit = ECEObjectsLibrary.ParseUnitInfo(unitInfo);

                IUnitizedField unitizedField = (IUnitizedField)sourceField;
                // Only the dimension names of the storage unit and the expression unit are
                // compared. Any unit of the same dimension is accepted, and any unit of another
                // dimension is rejected.
                Unit unitForField = Unit.FromIndex(unitizedField.StorageUnitIndex);
                if (unitForField.Dimension.Name != tempUnit.Dimension.Name)
                {
                    throw new ApplicationException(TextManager.Current["hdm.error.ECEInconsistentUnitForField", sourceField.Name]);
                }

                // This changes the returned field object itself, so the values it reports are in
                // the unit written in the expression rather than in its previous working unit.
                unitizedField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(tempUnit);
            }
            else if (tokens.Length > 1)
            {
                throw new ApplicationException(TextManager.Current["hdm.error.ECESyntaxError"]);
            }

            return sourceField;
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="domainDataSet">The domain data set that these fields will be associated with</param>
        /// <param name="dataConnection">A mix of DataBrokers for read/write and read-only access to the underlying database</param>
        public FieldManagerBase(IDomainDataSet domainDataSet, IDataConnection dataConnection)
        {
            // The fields must be assigned before the next line reads DomainDataSet. If the data
            // set is null, that read throws NullReferenceException.
            this.domainDataSet = domainDataSet;
            this.dataConnection = dataConnection;

            IDataSource dataSource = DomainDataSet.DomainDataSetManager.DataSource;
            // Only a DataSourceBase exposes SchemaEditChanged. With any other data source, the ECE
            // cache is not cleared on schema edits and parsed expressions stay for the lifetime of
            // this manager.
            if (dataSource is DataSourceBase)
            {
                ((DataSourceBase)dataSource).SchemaEditChanged += FieldManagerBase_SchemaEditChanged;
            }
        }

        /// <summary>
        /// Create a new IField object associated with a a ResultFieldType.
        /// </summary>
        /// <param name="fieldType">The result field type that defines this IField.</param>
        /// <param name="numericalEngineType">The NumericalEngineType that provides the result field.</param>
        /// <param name="resultRecordType">The result record type that holds the result field.</param>
        /// <param name="resultDataBroker">The result data broker used by the IField to retrieve values.</param>
        protected virtual IField NewResultField(IResultFieldType fieldType,
                                                INumericalEngineType numericalEngineType,
                                                IResultRecordType resultRecordType,
                                                IResultRecordDataBroker resultDataBroker)
        {
            // The class is chosen along three axes: time variance, ExpressionType and data type.
            // ExpressionType.None gives stored-result fields that read through resultDataBroker.
            // Expression gives ECE fields that receive this manager instead of the broker. Any
            // other ExpressionType throws ArgumentException. For example, a non-time-variant
            // Expression field of type Real becomes GenericECEResultNonTimeVariantUnitizedField.
            if (fieldType.IsTimeVariant)
            {
                if (fieldType.ExpressionType == ExpressionType.None)
                {
                    switch (fieldType.FieldDataType())
                    {
                        case FieldDataType.Real:
                            return new GenericResultTimeVariantUnitizedField(domainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
                        case FieldDataType.Enumerated:
                            return new GenericResultTimeVariantEnumeratedField(domainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
                        case FieldDataType.Referenced:
                            return new GenericResultTimeVariantReferencedField(domainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
                        case FieldDataType.Collection:
                            return new GenericResultTimeVariantCollectionField(domainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
                        default:
                            return new GenericResultTimeVariantField(domainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
                    }
                }
                else if (fieldType.ExpressionType == ExpressionType.Expression)
                {
                    // Expression fields have dedicated classes only for Real and Enumerated.
                    // Referenced, Collection and every other data type share the generic ECE
                    // class.
                    switch (fieldType.FieldDataType())
                    {
                        case FieldDataType.Real:
                            return new GenericECEResultTimeVariantUnitizedField(domainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, this);
                        case FieldDataType.Enumerated:
                            return new GenericECEResultTimeVariantEnumeratedField(domainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, this);
                       default:
                            return new GenericECEResultTimeVariantField(domainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, this);
                    }
                }
                else
                {
                    throw new ArgumentException();
                }
            }
            else
            {
                // This is the same dispatch for result fields that are not time variant, with the
                // non-time-variant classes.
                if (fieldType.ExpressionType == ExpressionType.None)
                {
                    switch (fieldType.FieldDataType())
                    {
                        case FieldDataType.Real:
                            return new GenericResultNonTimeVariantUnitizedField(domainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
                        case FieldDataType.Enumerated:
                            return new GenericResultNonTimeVariantEnumeratedField(domainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
                        case FieldDataType.Referenced:
                            return new GenericResultNonTimeVariantReferencedField(domainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
                        case FieldDataType.Collection:
                            return new GenericNonResultTimeVariantCollectionField(domainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
                        default:
                            return new GenericResultNonTimeVariantField(domainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
                    }
                }
                else if (fieldType.ExpressionType == ExpressionType.Expression)
                {
                    switch (fieldType.FieldDataType())
                    {
                        case FieldDataType.Real:
                            return new GenericECEResultNonTimeVariantUnitizedField(domainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, this);
                        case FieldDataType.Enumerated:
                            return new GenericECEResultNonTimeVariantEnumeratedField(domainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, this);
                        default:
                            return new GenericECEResultNonTimeVariantField(domainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, this);
                    }
                }
                else
                {
                    throw new ArgumentException();
                }
            }
        }

        /// <summary>
        /// Returns the IModelingElementManagerDataBroker that corresponds to the provided ModelingElementType and ElementTypeID, for internal use.
        /// </summary>
        /// <param name="type">The ModelingElementType from which the IModelingElementManagerDataBroker will be retrieved.</param>
        /// <param name="elementTypeID">The Element Type ID from which the IModelingElementManagerDataBroker will be retrieved.</param>
        /// <returns>The IModelingElementManagerDataBroker that corresponds to the provided ModelingElementType and ElementTypeID.</returns>
        protected IModelingElementManagerDataBroker ModelingElementManagerDataBroker(ModelingElementType type, int elementTypeID)
        {
            // Scenario ignores elementTypeID, because the connection exposes the scenario broker
            // as a single property. Types without their own case, such as All or
            // CalculationOptions, go to the connection's generic
            // ModelingElementManagerDataBroker(type, elementTypeID).
            IModelingElementManagerDataBroker returnValue = null;

            switch (type)
            {
                case ModelingElementType.SupportElement: returnValue = DataConnection.SupportElementManagerDataBroker(elementTypeID);
                    break;
                case ModelingElementType.Alternative: returnValue = DataConnection.AlternativeManagerDataBroker(elementTypeID);
                    break;
                case ModelingElementType.DomainElement: returnValue = DataConnection.DomainElementManagerDataBroker(elementTypeID);
                    break;
                case ModelingElementType.PrototypeDomainElement: returnValue = DataConnection.PrototypeDomainElementManagerDataBroker(elementTypeID);
                    break;
                case ModelingElementType.Scenario: returnValue = DataConnection.ScenarioManagerDataBroker;
                    break;
                default: returnValue = DataConnection.ModelingElementManagerDataBroker(type, elementTypeID);
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Create a new IField object which supports the ISupportElement interface.
        /// </summary>
        /// <param name="attributeType">The type that defines this field.</param>
        /// <param name="supportElementManagerDataBroker">The ModelingElementManagerDataBroker used by the IField to retrieve values.</param>
        protected virtual IField NewSupportElementField(ISupportElementFieldType attributeType,
                                                        ISupportElementManagerDataBroker supportElementManagerDataBroker)
        {
            // Enumerated and Integer share the enumerated class. Data types without a case get
            // GenericSupportElementField. All classes read through the same support element
            // broker.
            switch ( attributeType.FieldDataType() )
            {
                case FieldDataType.Real:
                        return new GenericSupportElementUnitizedField(
                                domainDataSet,
                                attributeType,
                                supportElementManagerDataBroker);
                    
                case FieldDataType.Boolean:
                        return new GenericSupportElementBinaryField(
                                domainDataSet,
                                attributeType,
                                supportElementManagerDataBroker);
                        
                case FieldDataType.Referenced:
                        return new GenericSupportElementReferenceField(
                                domainDataSet,
                                attributeType,
                                supportElementManagerDataBroker);
                       
                case FieldDataType.Collection:
                        return new GenericSupportElementCollectionField(
                                domainDataSet, 
                                attributeType,
                                supportElementManagerDataBroker);
                        
                case FieldDataType.Enumerated:
                case FieldDataType.Integer:
                        return new GenericSupportElementEnumeratedField(
                                domainDataSet,
                                attributeType,
                                supportElementManagerDataBroker);    
    
                default:
                        return new GenericSupportElementField(
                                domainDataSet,
                                attributeType,
                                supportElementManagerDataBroker);
            }
        }

        /// <summary>
        /// Create a new IField object which supports the IModelingElement interface.
        /// </summary>
        /// <param name="attributeType">The type that defines this field.</param>
        /// <param name="deType">The type that defines the modeling element in regards to domain.</param>
        /// <param name="alternativeRecordDataBroker">The IAlternativeRecordDataBroker used by the field to retrieve values.</param>
        protected virtual IField NewDomainElementField(IDomainElementFieldType attributeType,
                                                       IDomainElementType deType,
                                                       IAlternativeRecordDataBroker alternativeRecordDataBroker)
        {
            // The name-based cases come first. They apply only when the field's alternative type
            // is named "HmiDataSetGeometry", or "HMIDataSetTopology" for one topology field; the
            // string comparisons are case-sensitive. Any other field, or a geometry name that
            // matches none of the cases, falls through to the data-type switch.
            if (attributeType.AlternativeType.Name == "HmiDataSetGeometry")
            {
                if (attributeType.Name == "HMIGeometry")
                {
                    // A shape type other than the six listed leaves this switch without returning,
                    // so "HMIGeometry" then falls to the data-type switch below.
                    switch (deType.DomainElementShapeType())
                    {
                        case DomainElementShapeType.Point:
                        case DomainElementShapeType.DirectedNode:
                            return new GeometryPointField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
                        case DomainElementShapeType.Polygon:
                            return new GeometryPolygonField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
                        case DomainElementShapeType.Polyline:
                        case DomainElementShapeType.Lateral:
                            return new GeometryPolylineField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
                        case DomainElementShapeType.ReferenceNode:
                            return new GeometryPointReferenceNodeField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
                    }
                }
                else if (attributeType.Name == "HMIGeometryReferenceNodeDistanceFromEndPoint" ||
                         attributeType.Name == "HMIGeometryReferenceNodeOffsetDistance")
                {
                    // The two unitized reference node values are built around the
                    // "HMIGeometryReferenceNode" field. That field comes from DomainElementField
                    // with alternative type ID 1, the ID for which that method builds a
                    // GeometryReferenceNodeFieldType instead of looking the name up.
                    return new GenericReferenceNodeUnitizedField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker,
                                                                 DomainElementField("HMIGeometryReferenceNode", 1, deType.Id));
                }
                else if (attributeType.Name == "HMIGeometryReferenceNodeIsLeft" ||
                            attributeType.Name == "HMIGeometryReferenceNodeIsRefStartPoint")
                {
                    // The non-unitized reference node values use the same companion field as the
                    // unitized ones above, but a field class without units.
                    return new GenericReferenceNodeField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker,
                                                         DomainElementField("HMIGeometryReferenceNode", 1, deType.Id));
                }
                else if (attributeType.Name == "HMIGeometryReferenceNode")
                {
                    return new GeometryReferenceNodeField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
                }
                else if (attributeType.Name == "HMIGeometryLateral")
                {
                    return new GeometryLateralField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
                }
                else if (attributeType.Name == "HMIGeometryLateralStartElementConnectionAngle" ||
                            attributeType.Name == "HMIGeometryLateralStartElementDistanceFromStartPoint" ||
                            attributeType.Name == "HMIGeometryLateralStopElementConnectionAngle" ||
                            attributeType.Name == "HMIGeometryLateralStopElementDistanceFromStartPoint")
                {
                    // The lateral values wrap the "HMIGeometryLateral" field. Unlike the reference
                    // node name, this name takes the general path of DomainElementField, which
                    // walks parent types to find the one that supports it.
                    return new GenericLateralUnitizedField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker,
                                                           DomainElementField("HMIGeometryLateral", 1, deType.Id));
                }
                else if (attributeType.Name == "HMIGeometryLateralStartElementEnforceConnectionAngle" ||
                            attributeType.Name == "HMIGeometryLateralStopElementEnforceConnectionAngle")
                {
                    return new GenericLateralField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker,
                                                   DomainElementField("HMIGeometryLateral", 1, deType.Id));
                }
                else if (attributeType.Name == "HMIRealGeometry")
                {
                    return new RealGeometryField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
                }
            }
            else if(attributeType.AlternativeType.Name == "HMIDataSetTopology" && attributeType.Name == "HMITopologyReferenceNodeLinkID")
            {
                // The topology link field also wraps the reference node field, which comes from
                // the geometry alternative type even though this field belongs to topology.
                return new GenericReferenceNodeReferenceField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker,
                                                              DomainElementField("HMIGeometryReferenceNode", 1, deType.Id));
            }


            // Real picks the read-only unitized class when the field type is read-only. Integer
            // shares the enumerated class with Enumerated. Other data types get the read-only
            // class first, otherwise the plain domain element field.
            switch (attributeType.FieldDataType())
            {
                case FieldDataType.Real:
                    {   
                        if (attributeType.IsReadOnly)
                            return new GenericDomainElementUnitizedReadOnlyField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
                        else
                            return new GenericDomainElementUnitizedField (DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
                    }
                case FieldDataType.Boolean:
                    return new GenericDomainElementBinaryField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker);

                case FieldDataType.Referenced:
                    return new GenericDomainElementReferenceField (
                                domainDataSet,
                                attributeType,
                                deType,
                                alternativeRecordDataBroker);

                case FieldDataType.Collection:
                    return new GenericDomainElementCollectionField (
                                domainDataSet, 
                                attributeType,
                                deType,
                                alternativeRecordDataBroker);

                case FieldDataType.Enumerated:
                case FieldDataType.Integer:
                    return new GenericDomainElementEnumeratedField (
                                domainDataSet,
                                attributeType,
                                deType,
                                alternativeRecordDataBroker);    

                default:
                    if (attributeType.IsReadOnly)
                        return new GenericDomainElementReadOnlyField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker);

                    if (attributeType.FieldDataType() == FieldDataType.Integer)
                        return new GenericDomainElementIntegerField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker);

                    return new GenericDomainElementField (
                                DomainDataSet,
                                attributeType,
                                deType,
                                alternativeRecordDataBroker);
            }
        }

        /// <summary>
        /// Create a new IField object which supports ITimeVariant interface for Alternatives.
        /// </summary>
        /// <param name="fieldType">An IDomainElementFieldType value indicating the field type that defines this IField. In this case, it has an alternative type since it is to support timevariant objects.</param>
        /// <param name="deType">An IDomainElementType indicating the domain element type that defines this IField</param>
        /// <param name="alternativeRecordDataBroker">An IAlternativeRecordDataBroker indicating the IAlternativeRecordDataBroker used to retrieve values.</param>
        /// <returns>An IField that gets or sets the field values for the Alternatives objects.</returns>
        protected virtual IField NewAlternativeField(IDomainElementFieldType fieldType,
                                                     IDomainElementType deType,
                                                     IAlternativeRecordDataBroker alternativeRecordDataBroker)
        {
            // This mirrors NewDomainElementField, but builds classes that read a chosen
            // alternative. Only "HMIGeometry" and "HMIGeometryReferenceNode" of
            // "HmiDataSetGeometry" get special classes; other geometry names fall to the data-type
            // switch.
            if (fieldType.AlternativeType.Name == "HmiDataSetGeometry")
            {
                switch (fieldType.Name)
                {
                    case "HMIGeometry":
                    {
                        switch (deType.DomainElementShapeType())
                        {
                            case DomainElementShapeType.Point:
                            case DomainElementShapeType.DirectedNode:
                                return new GenericGeometryPointAlternativeField(DomainDataSet, fieldType, deType, alternativeRecordDataBroker);
                            case DomainElementShapeType.Polygon:
                                return new GenericGeometryPolygonAlternativeField(DomainDataSet, fieldType, deType, alternativeRecordDataBroker);
                            case DomainElementShapeType.Polyline:
                            case DomainElementShapeType.Lateral:
                                return new GenericGeometryPolylineAlternativeField(DomainDataSet, fieldType, deType, alternativeRecordDataBroker);
                            case DomainElementShapeType.ReferenceNode:
                                return new GeometryPointReferenceNodeAlternativeField(DomainDataSet, fieldType, deType, alternativeRecordDataBroker);
                        }
                        // Reached when the shape matches none of the cases. break leaves the name
                        // switch, and the data-type dispatch below runs.
                        break;
                    }
                    case "HMIGeometryReferenceNode":
                        return new GenericGeometryReferenceNodeAlternativeField(DomainDataSet, fieldType, deType, alternativeRecordDataBroker);
                }
            }


            // Integer has no case here. Unlike in NewDomainElementField, it therefore reaches
            // default and becomes GenericDomainElementAlternativeIntegerField unless it is
            // read-only.
            switch (fieldType.FieldDataType())
            {
                case FieldDataType.Real:
                    {
                        if (fieldType.IsReadOnly)
                            return new GenericAlternativeUnitizedReadOnlyField(DomainDataSet, fieldType, deType, alternativeRecordDataBroker);

                        return new GenericAlternativeUnitizedField(DomainDataSet, fieldType, deType, alternativeRecordDataBroker);
                    }
                case FieldDataType.Boolean:
                    return new GenericDomainBinaryAlternativeField(DomainDataSet, fieldType, deType, alternativeRecordDataBroker);

                case FieldDataType.Referenced:
                    return new GenericDomainElementReferenceAlternativeField(
                                domainDataSet,
                                fieldType,
                                deType,
                                alternativeRecordDataBroker);

                case FieldDataType.Collection:
                    return new GenericDomainElementCollectionAlternativeField (
                                domainDataSet, 
                                fieldType,
                                deType,
                                alternativeRecordDataBroker);

                case FieldDataType.Enumerated:
                    return new GenericDomainElementEnumeratedAlternativeField (
                                domainDataSet,
                                fieldType,
                                deType,
                                alternativeRecordDataBroker);    

                default:
                    {
                        // Read-only is tested first, so a read-only field named "IsLocal", or a
                        // read-only Integer field, gets the read-only class.
                        // GenericIsLocalAlternativeRecordField takes the element type before the
                        // field type, the reverse of the other constructors here.
                        if (fieldType.IsReadOnly)
                            return new GenericDomainElementAlternativeReadOnlyField(DomainDataSet, fieldType, deType, alternativeRecordDataBroker);

                        if (fieldType.Name == "IsLocal")
                            return new GenericIsLocalAlternativeRecordField(DomainDataSet, deType, fieldType, alternativeRecordDataBroker);

                        if (fieldType.FieldDataType() == FieldDataType.Integer)
                            return new GenericDomainElementAlternativeIntegerField (DomainDataSet, fieldType, deType, alternativeRecordDataBroker);

                        return new GenericDomainElementAlternativeField(DomainDataSet, fieldType, deType, alternativeRecordDataBroker);
                    }
            }
        }

        /// <summary>
        /// Create a new IField object which supports the ISystemRecord interface.
        /// </summary>
        /// <param name="fieldType">The field type that defines this field.</param>
        /// <param name="alternativeType">The type that defines the Alternative that this field belongs to.</param>
        /// <param name="systemAlternativeRecordDataBroker">The ISystemAlternativeRecordDataBroker used by the field to retrieve values.</param>
        protected virtual IField NewSystemRecordField(ISystemRecordFieldType fieldType,
                                                      IAlternativeType alternativeType,
                                                      ISystemAlternativeRecordDataBroker systemAlternativeRecordDataBroker)
        {
            // Real, Collection and Enumerated get typed classes. Every other data type gets
            // GenericSystemRecordField, except a LongBinary or Boolean field named
            // "HMIGeometryBoundingBox".
            switch (fieldType.FieldDataType())
            {
                case FieldDataType.Real:
                    return new GenericSystemRecordUnitizedField(DomainDataSet, fieldType, alternativeType, systemAlternativeRecordDataBroker);
                case FieldDataType.Collection:
                    return new GenericSystemRecordCollectionField(DomainDataSet, fieldType, alternativeType, systemAlternativeRecordDataBroker);
                case FieldDataType.Enumerated:
                    return new GenericSystemRecordEnumeratedField(DomainDataSet, fieldType, alternativeType, systemAlternativeRecordDataBroker);
                case FieldDataType.LongBinary:
                case FieldDataType.Boolean:
                    // The bounding box (its points stored as bytes) has its own field class. It is
                    // matched by name.
                    if (fieldType.Name == "HMIGeometryBoundingBox")
                        return new GenericGeometryBoundingBoxField(DomainDataSet, fieldType, alternativeType, systemAlternativeRecordDataBroker);
                    else
                        return new GenericSystemRecordField(DomainDataSet, fieldType, alternativeType, systemAlternativeRecordDataBroker);
                default:
                    return new GenericSystemRecordField(DomainDataSet, fieldType, alternativeType, systemAlternativeRecordDataBroker);
            }
        }

        /// <summary>
        /// Create a new IField object associated with an IDomainDataSetType. This is a field of the DomainDataSet, not of any items in it.
        /// </summary>
        /// <param name="fieldType">The field type that defines this field.</param>
        /// <param name="dataSetDataBroker">The IDomainDataSetDataBroker used by the field to retrieve values.</param>
        protected virtual IField NewDomainDataSetField(IFieldType fieldType, IDomainDataSetDataBroker dataSetDataBroker)
        {
            // Only Real and Enumerated get typed classes. Fields of the data set itself read
            // through the single dataSetDataBroker, not through a per-element-type broker.
            switch (fieldType.FieldDataType())
            {
                case FieldDataType.Real:
                    return new GenericDomainDataSetEditUnitizedField(domainDataSet, fieldType, dataSetDataBroker);
                case FieldDataType.Enumerated:
                    return new GenericDomainDataSetEditEnumeratedField(domainDataSet, fieldType, dataSetDataBroker);
                default:
                    return new GenericDomainDataSetEditField(domainDataSet, fieldType, dataSetDataBroker);
            }
        }

        /// <summary>
        /// Create a new IField of the provided IModelingElementField type.
        /// </summary>
        /// <param name="fieldType">The field type that defines this field.</param>
        /// <param name="modelingElementManagerDataBroker">The IModelingElementManagerDataBroker used by the field to retrieve values.</param>
        protected virtual IField NewModelingElementField(IModelingElementFieldType fieldType,
                                                         IModelingElementManagerDataBroker modelingElementManagerDataBroker)
        {
            // Read-only is checked before data type. A read-only field of any data type, Real
            // included, gets the plain GenericModelingElementField. An editable field of a data
            // type without a case gets GenericModelingElementEditField.
            if (fieldType.IsReadOnly)
                return new GenericModelingElementField(DomainDataSet, fieldType, modelingElementManagerDataBroker);

            switch (fieldType.FieldDataType())
            {
                case FieldDataType.Real: 
                   return new GenericModelingElementUnitizedField(DomainDataSet, fieldType, modelingElementManagerDataBroker);

                case FieldDataType.Enumerated:
                case FieldDataType.Integer:
                   return new GenericModelingElementEnumeratedField(DomainDataSet, fieldType, modelingElementManagerDataBroker);
                

                case FieldDataType.Collection:
                   return new GenericModelingElementCollectionField(domainDataSet, fieldType, modelingElementManagerDataBroker);
                
                case FieldDataType.Referenced:
                   return new GenericModelingElementReferenceField(domainDataSet, fieldType, modelingElementManagerDataBroker);

                   
                default:
                   return new GenericModelingElementEditField(DomainDataSet, fieldType, modelingElementManagerDataBroker);
            }
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// </summary>
        /// <docProvider type="DocumentationProvider" />
        public virtual IField DomainDataSetField(string name)
        {
            // Looks the field type up by name on the data set's own type and pairs it with the
            // connection's DomainDataSetDataBroker; this class returns a new field on each call.
            return NewDomainDataSetField(DomainDataSet.DomainDataSetType().FieldType(name), 
                                         DataConnection.DomainDataSetDataBroker);
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// </summary>
        /// <docProvider type="DocumentationProvider" />
        public virtual IField ModelingElementField(string name, ModelingElementType type, int elementTypeID)
        {
            // These common names resolve on the generic modeling element type for type, even when
            // type is DomainElement. For example, "Label" for any domain element type comes from
            // meType, not from that element type's own field types.
            IStandardModelingElementType meType = DomainDataSet.DomainDataSetType().ModelingElementType(type);
            switch (name)
            {
                case "Notes":
                case "Label":
                case "ElementID":
                case "HMIModelingElementGISIDs":
                case "HMIModelingElementGISIDsCount":
                case "GISIDs":
                case "SelectionSetElementIDs":
                     return NewModelingElementField((IModelingElementFieldType)meType.ModelingElementFieldType(name),
                                                                       ModelingElementManagerDataBroker(type, elementTypeID));
            }

            IModelingElementFieldType fieldType;
            // Other names resolve by category. Domain elements look the name up on element type
            // elementTypeID. Calculation options treat elementTypeID as a numerical engine type
            // ID, turn it into a name through the connection and ask that engine type. Everything
            // else uses meType. The casts throw InvalidCastException when the field type found is
            // not an IModelingElementFieldType.
            if (type == ModelingElementType.DomainElement)
            {
                fieldType = (IModelingElementFieldType)DomainDataSet.DomainDataSetType().DomainElementType(elementTypeID).FieldType(name);
            }
            else if (type == ModelingElementType.CalculationOptions)
            {
                // This is for fields that are CalculationOptions
                fieldType = (IModelingElementFieldType)DomainDataSet.DomainDataSetType().NumericalEngineType(DataConnection.NumericalEngineTypeDataBroker.GetName(
                    elementTypeID)).CalculationOptionsFieldType(name);
            }
            else
            {
                fieldType = (IModelingElementFieldType)meType.ModelingElementFieldType(name);
            }
            // Whichever branch produced the field type, the broker comes from
            // ModelingElementManagerDataBroker with the caller's type and ID.
            return NewModelingElementField(fieldType,
                                           ModelingElementManagerDataBroker(type, elementTypeID));
        }


        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// </summary>
        /// <docProvider type="DocumentationProvider" />
        public virtual FieldCollection ModelingElementFields(ModelingElementType type, int elementTypeID)
        {
            // If there is no broker for this type and ID, the result is empty. Otherwise only
            // field types that are IModelingElementFieldType become fields, and all of them share
            // this one broker.
            IModelingElementManagerDataBroker modelingElementManagerDataBroker = ModelingElementManagerDataBroker(type, elementTypeID);
            FieldTypeCollection fieldTypes = DomainDataSet.DomainDataSetType().ModelingElementType(type).ModelingElementFieldTypes(elementTypeID);
  
            FieldCollection returnValue = new FieldCollection();

            if (modelingElementManagerDataBroker != null)
            {
                
                foreach (IFieldType fieldType in fieldTypes)
                {
                    if (fieldType is IModelingElementFieldType)
                    {
                        returnValue.Add(NewModelingElementField((IModelingElementFieldType)fieldType, modelingElementManagerDataBroker));
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// </summary>
        /// <docProvider type="DocumentationProvider" />
        public IField SupportElementField(string name, string supportElementTypeName)
        {
            // Turns the support element type name into its ID and defers to the ID overload, so
            // both overloads build the same field.
            return SupportElementField(name, DomainDataSet.DomainDataSetType().SupportElementType(supportElementTypeName).Id);
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// </summary>
        /// <docProvider type="DocumentationProvider" />
        public IField SupportElementField(string name, int supportElementTypeID)
        {
            // The broker and the field type are looked up separately from the same ID;
            // NewSupportElementField then picks the class from the field type's data type.
            ISupportElementManagerDataBroker dataBroker = DataConnection.SupportElementManagerDataBroker(supportElementTypeID);
            ISupportElementFieldType attributeType = DomainDataSet.DomainDataSetType().SupportElementType(supportElementTypeID).FieldType(name);
            return NewSupportElementField(attributeType, dataBroker);
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// </summary>
        /// <docProvider type="DocumentationProvider" />
        public IField ResultField(
            string name, 
            string numericalEngineTypeName, 
            string resultRecordTypeName
            )
        {
            // The field and record types come from the schema by name. The broker comes from the
            // live engine returned by DomainDataSet.NumericalEngine, which is not wrapped in a try
            // block here as it is in ResultFields.
            INumericalEngineType numericalEngineType = DomainDataSet.DomainDataSetType().NumericalEngineType(numericalEngineTypeName);
            IResultRecordType resultRecordType = DomainDataSet.DomainDataSetType().ResultRecordType(resultRecordTypeName);
            IResultFieldType fieldType = numericalEngineType.ResultFieldType(name, resultRecordTypeName);
            IResultDataConnection resultDataConnection = DomainDataSet.NumericalEngine(numericalEngineTypeName).ResultDataConnection;
            IResultRecordDataBroker resultRecordDataBroker = resultDataConnection.ResultRecordDataBroker(resultRecordTypeName);

            return NewResultField(fieldType, numericalEngineType, resultRecordType, resultRecordDataBroker
                );
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// </summary>
        /// <docProvider type="DocumentationProvider" />
        public IField DomainElementField(string name, string domainElementTypeName)
        {
            // Turns the domain element type name into its ID; the ID overload then routes through
            // ModelingElementField.
            return DomainElementField(name, DomainDataSet.DomainDataSetType().DomainElementType (domainElementTypeName).Id);
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// </summary>
        /// <docProvider type="DocumentationProvider" />
        public IField DomainElementField(string name, int domainElementTypeID)
        {
            // Without an alternative type, this is the modeling element lookup for DomainElement,
            // not an alternative record field.
            return ModelingElementField(name, ModelingElementType.DomainElement, domainElementTypeID); 
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// </summary>
        /// <docProvider type="DocumentationProvider" />
        public IField DomainElementField(string name, string alternativeTypeName, string domainElementTypeName)
        {
            // Converts both names to IDs. The reference node case of the ID overload therefore
            // matches only when the alternative type name maps to ID 1.
            return DomainElementField(name, 
                DomainDataSet.DomainDataSetType().AlternativeType(alternativeTypeName).Id,
                DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeName).Id);
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// </summary>
        /// <docProvider type="DocumentationProvider" />
        public IField DomainElementField(string name, int alternativeTypeID, int domainElementTypeID)
        {
            // There are three paths. The reference node field of alternative type 1 gets a
            // GeometryReferenceNodeFieldType and the broker for the requested element type. X and
            // Y coordinates return a GeometryPointSingleCoordinateField at once, without
            // NewDomainElementField. Every other name is resolved by ID and bound to the broker of
            // the nearest type in the parent chain that supports it.
            IAlternativeRecordDataBroker alternativeRecordDataBroker = null;

            IDomainElementFieldType fieldType = null;
            IAlternativeType alternativeType = DomainDataSet.DomainDataSetType().AlternativeType(alternativeTypeID);
            IDomainElementType domainElementType = DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeID);

            if (alternativeTypeID == 1 && name == "HMIGeometryReferenceNode")
            {
                alternativeRecordDataBroker = DataConnection.AlternativeRecordDataBroker(alternativeTypeID, domainElementTypeID);
                fieldType = new GeometryReferenceNodeFieldType(alternativeType, DataConnection.DomainElementTypeDataBroker);
            }
            else if (name == "HMIGeometryXCoordinate" || name == "HMIGeometryYCoordinate")
            {
                // The coordinate broker belongs to the base parent type that supports the
                // alternative type, while the field itself receives the requested element type.
                int coordinateDomainElementTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(domainElementTypeID, alternativeTypeID);
                alternativeRecordDataBroker = DataConnection.AlternativeRecordDataBroker(alternativeTypeID, coordinateDomainElementTypeID);

                IDomainElementType coordinateDomainElementType = DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeID);
                IField coordinateField = new GeometryPointSingleCoordinateField(
                    DomainDataSet,
                    new GenericGeometryPointSingleCoordinateAlternativeRecordFieldType(name, alternativeType, DataConnection.DomainElementTypeDataBroker),
                    coordinateDomainElementType,
                    alternativeRecordDataBroker);

                return coordinateField;
            }
            else
            {
                // Walk up the parent types until one supports the field type
                IDomainElementFieldTypeDataBroker fieldTypeDataBroker = DataConnection.DomainElementFieldTypeDataBroker;
                // Example: element type 7 has parent 4, whose parent is 0. A field type supported
                // by 4 but not by 7 stops the walk at 4, and the broker is built for
                // (alternativeTypeID, 4). If no type in the chain supports it, the walk ends at 0
                // and the requested ID 7 is used.
                int fieldTypeID = fieldTypeDataBroker.GetId(name, alternativeTypeID);
                int actualDomainElementTypeID = domainElementTypeID;
                while (actualDomainElementTypeID != 0)
                {
                    if (fieldTypeDataBroker.SupportsFieldType(fieldTypeID, actualDomainElementTypeID))
                        break;

                    actualDomainElementTypeID = DataConnection.DomainElementTypeDataBroker.GetParentID(actualDomainElementTypeID);
                }

                if (actualDomainElementTypeID == 0)
                    actualDomainElementTypeID = domainElementTypeID;

                alternativeRecordDataBroker = DataConnection.AlternativeRecordDataBroker(alternativeTypeID, actualDomainElementTypeID);

                fieldType = alternativeType.FieldType(fieldTypeID);
            }

            // The field receives the requested element type even when its broker belongs to an
            // ancestor, so fields inherited from a parent keep the child's identity.
            return NewDomainElementField(fieldType, domainElementType, alternativeRecordDataBroker);
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// </summary>
        /// <docProvider type="DocumentationProvider" />
        public IField AlternativeField(string name, string alternativeTypeName, string domainElementTypeName, int alternativeID)
        {
            // Converts the alternative type and element type names to IDs; the alternative ID
            // passes through unchanged.
            return AlternativeField(
                name,
                DomainDataSet.DomainDataSetType().AlternativeType(alternativeTypeName).Id,
                DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeName).Id,
                alternativeID);
        }

        /// <summary>
        /// Create a new IField object with the specified name, alternative type ID, domain elment type ID and alternative ID.<para>Override so that concrete classes return a cached field.</para>
        /// </summary>
        /// <param name="name">The name of the field to create.</param>
        /// <param name="alternativeTypeID">The ID of the alternative type that the requested field belongs to.</param>
        /// <param name="domainElementTypeID">The ID of the Domain element type that the requested field belongs to.</param>
        /// <param name="alternativeID">The ID of the alternative to retrieve values from.</param>
        /// <returns>An IField for the specified alternative</returns>
        public virtual IField AlternativeField(string name, int alternativeTypeID, int domainElementTypeID, int alternativeID)
        {
            // Resolves the field type and broker by name, creates the field through
            // NewAlternativeField, and sets ActiveAlternativeID so the field reads the given
            // alternative. "IsLocal" uses a synthetic field type and the broker of the base parent
            // type that supports the alternative type. Coordinates return their own class at once.
            // Other names use GetBaseDomainElementTypeID to choose the broker's element type.
            IDomainDataSetType dataSetType = DomainDataSet.DomainDataSetType();
            IDomainElementFieldType fieldType;
            IAlternativeRecordDataBroker alternativeRecordDataBroker;
            IAlternativeType alternativeType = dataSetType.AlternativeType(alternativeTypeID);

            switch (name)
            {
                case "IsLocal":
                    fieldType = new GenericIsLocalAlternativeRecordFieldType(alternativeType, DataConnection.DomainElementTypeDataBroker);
                    
                    int parentDomainElementTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(domainElementTypeID, alternativeTypeID);
                    alternativeRecordDataBroker = DataConnection.AlternativeRecordDataBroker(alternativeTypeID, parentDomainElementTypeID);

                    break;
                
                case "HMIGeometryXCoordinate":
                case "HMIGeometryYCoordinate":
                    {
                        int coordinateDomainElementTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(domainElementTypeID, alternativeTypeID);
                        alternativeRecordDataBroker = DataConnection.AlternativeRecordDataBroker(alternativeTypeID, coordinateDomainElementTypeID);

                        IDomainElementType coordinateDomainElementType = DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeID);
                        IAlternativeField alternativeField = new GenericGeometryPointSingleCoordinateAlternativeField(
                            DomainDataSet,
                            new GenericGeometryPointSingleCoordinateAlternativeRecordFieldType(name, alternativeType, DataConnection.DomainElementTypeDataBroker),
                            coordinateDomainElementType,
                            alternativeRecordDataBroker);

                        // Set here because this branch returns before the common assignment at the
                        // end of the method.
                        alternativeField.ActiveAlternativeID = alternativeID;

                        return alternativeField;
                    }
                default:
                    {
                        int actualDomainElementTypeID = 0;

                        int domainElementFieldTypeID = DataConnection.DomainElementFieldTypeDataBroker.GetId(name, alternativeTypeID);
                        actualDomainElementTypeID = GetBaseDomainElementTypeID(domainElementFieldTypeID, domainElementTypeID);

                        alternativeRecordDataBroker = DataConnection.AlternativeRecordDataBroker(alternativeTypeID, actualDomainElementTypeID);

                        fieldType = alternativeType.FieldType(domainElementFieldTypeID);

                        break;
                    }
            }

            // The cast assumes NewAlternativeField returns an IAlternativeField; an override that
            // returns anything else throws InvalidCastException here.
            IAlternativeField newField = (IAlternativeField)NewAlternativeField(fieldType, dataSetType.DomainElementType(domainElementTypeID), alternativeRecordDataBroker); 
            newField.ActiveAlternativeID = alternativeID; 

            return newField; 
        }


        /// <summary>
        /// Get all the fields associated with an alternative, for a particular domain element type, alternative type, and alternative id
        /// Override so that concrete classes return a cached field.
        /// </summary>
        /// <docProvider type="DocumentationProvider" />
        public virtual FieldCollection AlternativeFields(int alternativeTypeID, int domainElementTypeID, int alternativeID)
        {
            // Builds one field for each field type that the alternative type lists for this
            // element type. Each field gets the broker of the nearest ancestor that supports its
            // field type, and the given alternative ID is set active.
            IDomainDataSetType dataSetType = DomainDataSet.DomainDataSetType();
            IDomainElementType domainElementType = dataSetType.DomainElementType(domainElementTypeID);
            IAlternativeType alternativeType = dataSetType.AlternativeType(alternativeTypeID);
            FieldTypeCollection fieldTypes = alternativeType.FieldTypes(domainElementTypeID, false);
           
            FieldCollection returnValue = new FieldCollection(fieldTypes.Count);

            for( int i = 0; i < fieldTypes.Count; i++)
            {
                IDomainElementFieldType fieldType = (IDomainElementFieldType)fieldTypes[i];
                int actualDomainElementTypeID = GetBaseDomainElementTypeID(fieldType.Id, domainElementTypeID);

                IAlternativeRecordDataBroker alternativeRecordDataBroker = DataConnection.AlternativeRecordDataBroker(alternativeTypeID, actualDomainElementTypeID);

                IField field = NewAlternativeField(fieldType, domainElementType, alternativeRecordDataBroker);

                ((IAlternativeField)field).ActiveAlternativeID = alternativeID;

                returnValue.Add(field);
            }

            // Point-like shapes (DirectedNode, Point, ReferenceNode) also get X and Y coordinate
            // fields. These are appended after the listed fields and built by name through
            // AlternativeField, which converts the names back to IDs.
            if (alternativeType.Name == "HmiDataSetGeometry")
            {
                if (domainElementType.DomainElementShapeType() == DomainElementShapeType.DirectedNode || domainElementType.DomainElementShapeType() == DomainElementShapeType.Point || domainElementType.DomainElementShapeType() == DomainElementShapeType.ReferenceNode)
                {
                    returnValue.Add(AlternativeField("HMIGeometryXCoordinate", "HmiDataSetGeometry", domainElementType.Name, alternativeID));
                    returnValue.Add(AlternativeField("HMIGeometryYCoordinate", "HmiDataSetGeometry", domainElementType.Name, alternativeID));
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// </summary>
        /// <docProvider type="DocumentationProvider" />
        public virtual FieldCollection AlternativeFields(int domainElementTypeID, int scenarioID)
        {
            // Collects the alternative fields of each alternative type the element type supports,
            // in the order the IDs are listed.
            FieldCollection returnValue = new FieldCollection();
            HmIDCollection supportedAlternativeTypeIDs = DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeID).SupportedAlternativeTypeIDs();
            
            IScenarioManagerDataBroker scenarioDataBroker = DataConnection.ScenarioManagerDataBroker; 
            bool scenarioExists = scenarioDataBroker.Exists(scenarioID);

            for (int i = 0; i < supportedAlternativeTypeIDs.Count; i++)
            {
                // For each alternative type, the scenario's alternative of that type becomes
                // active. With an unknown scenario ID, every field gets alternative ID 0.
                int alternativeID = scenarioExists ? scenarioDataBroker.GetAlternativeID(scenarioID, supportedAlternativeTypeIDs[i]) : 0;
                returnValue.AddRange(this.AlternativeFields(supportedAlternativeTypeIDs[i], domainElementTypeID, alternativeID));
            }

            return returnValue;
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// </summary>
        /// <docProvider type="DocumentationProvider" />
        public virtual FieldCollection SupportElementFields(int supportElementTypeID)
        {
            // Field types that are not ISupportElementFieldType are skipped; the rest share one
            // broker for the support element type.
            ISupportElementManagerDataBroker dataBroker = DataConnection.SupportElementManagerDataBroker(supportElementTypeID);
            FieldTypeCollection fieldTypes = DomainDataSet.DomainDataSetType().SupportElementType(supportElementTypeID).FieldTypes();

            FieldCollection returnValue = new FieldCollection();
            
            foreach (IFieldType fieldType in fieldTypes)
            {
                if (fieldType is ISupportElementFieldType)
                {
                    returnValue.Add(NewSupportElementField((ISupportElementFieldType)fieldType, dataBroker));
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// </summary>
        /// <docProvider type="DocumentationProvider" />
        public virtual FieldCollection DomainElementFields(int domainElementTypeID)
        {
            // Fields come from the type and all its ancestors, parents first. Every field is
            // created for domainElementTypeID itself; see DomainElementFieldsBasic.
            IDomainDataSetType dataSetType = DomainDataSet.DomainDataSetType();
            FieldCollection returnValue = DomainElementFieldsBasic(dataSetType, domainElementTypeID, domainElementTypeID);

            return returnValue;
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// Gets fields from the underlying database tables associated with a particular domain element type and computes a given alternative type.  Use the <see cref="ModelingObjects.IFieldManager.AlternativeFields(Int32,Int32,Int32)">AlternativeFields</see> method for computed fields.
        /// </summary>
        /// <param name="domainElementTypeID">This is the DomainElementType ID to use to get the fields.</param> 
        /// <param name="alternativeTypeID">This is the Alternative ID to use to get the fields.</param>
        /// <returns>The FieldCollection of fields associated with a particular DomainElementType and Alternative</returns>
        public virtual FieldCollection DomainElementFields(int alternativeTypeID, int domainElementTypeID)
        {
            IDomainDataSetType dataSetType = DomainDataSet.DomainDataSetType();
            // Uses the four-argument DomainElementFieldsBasic, so each level of the parent chain
            // reads through its own alternative record broker.
            FieldCollection returnValue = DomainElementFieldsBasic(dataSetType, alternativeTypeID, domainElementTypeID, domainElementTypeID);

            return returnValue;
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// Get the result fields for a ResultRecordType, DomainElementType, and NumericalEngineType.
        /// </summary>
        /// <param name="numericalEngineTypeName">The NumericalEngineType containing the field to get</param>
        /// <param name="resultRecordTypeName">The ResultRecordType containing the field to get</param>
        /// <param name="domainElementTypeID">The DomainElementType containing the field to get</param>
        /// <returns>The FieldCollection of fields associated with a particular ResultRecordType, NumericalEngineType and DomainElementType.</returns>
        public virtual FieldCollection ResultFields(string numericalEngineTypeName, string resultRecordTypeName, int domainElementTypeID
            )
        {
            // The element type's own field types come first, followed by those of its parent, its
            // grandparent and so on, until GetParentID returns 0.
            INumericalEngineType numericalEngineType = DomainDataSet.DomainDataSetType().NumericalEngineType(numericalEngineTypeName);
            IResultRecordType resultRecordType = DomainDataSet.DomainDataSetType().ResultRecordType(resultRecordTypeName);
            FieldTypeCollection fieldTypes;
            fieldTypes = numericalEngineType.ResultFieldTypes(resultRecordTypeName, domainElementTypeID);

            int tempDomainElementTypeID = DataConnection.DomainElementTypeDataBroker.GetParentID(domainElementTypeID);
            while (tempDomainElementTypeID != 0)
            {
                fieldTypes.AddRange(numericalEngineType.ResultFieldTypes(resultRecordTypeName, tempDomainElementTypeID));
                tempDomainElementTypeID = DataConnection.DomainElementTypeDataBroker.GetParentID(tempDomainElementTypeID);
            }

            FieldCollection returnValue = new FieldCollection(fieldTypes.Count);
            INumericalEngine engine = null;
            // If the engine cannot be obtained, the failure is written to the trace and swallowed,
            // and the method continues with a null broker.
            try
            {
                engine = DomainDataSet.NumericalEngine(numericalEngineTypeName);
            }
            catch (System.Exception ex)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "ResultFields", ex);
            }

            IResultDataConnection resultDataConnection = null;
            IResultRecordDataBroker resultRecordDataBroker = null;
            if (engine != null)
            {
                resultDataConnection = engine.ResultDataConnection;
                resultRecordDataBroker = resultDataConnection.ResultRecordDataBroker(resultRecordTypeName);
            }

            for (int i = 0; i < fieldTypes.Count; i++)
            {
                IResultFieldType fieldType = (IResultFieldType)fieldTypes[i];

                // Without a broker, only fields whose ExpressionType is not None are kept, because
                // those classes receive this manager instead of the broker. Example: with no
                // engine and field types A (None) and B (Expression), only B's field is returned.
                if (resultRecordDataBroker != null || fieldType.ExpressionType != ExpressionType.None)
                {
                    returnValue.Add(NewResultField(fieldType, numericalEngineType, resultRecordType, resultRecordDataBroker
                        ));
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// Get the scenario result fields for a given NumericalEngineType.
        /// </summary>
        /// <param name="numericalEngineTypeName">The NumericalEngineType containing the scenario result field.</param>
        /// <returns>The FieldCollection of ScenarioResult fields associated with a particular NumericalEngineType</returns>
        public FieldCollection ScenarioResultFields(string numericalEngineTypeName)
        {
            // Scenario results use the fixed record type "HmiScenarioResultRecord" for both the
            // schema lookup and the broker, and do not walk parent types.
            INumericalEngineType numericalEngineType = DomainDataSet.DomainDataSetType().NumericalEngineType(numericalEngineTypeName);
            IResultRecordType scenarioResultRecordType = DomainDataSet.DomainDataSetType().ResultRecordType("HmiScenarioResultRecord");
            FieldTypeCollection fieldTypes = numericalEngineType.ScenarioResultFieldTypes();

            FieldCollection returnValue = new FieldCollection(fieldTypes.Count);
            INumericalEngine engine = null;
            try
            {
                engine = DomainDataSet.NumericalEngine(numericalEngineTypeName);
            }
            catch (System.Exception ex)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "ScenarioResultFields", ex);
            }

            // Unlike ResultFields, no fields are created when the engine cannot be obtained. The
            // collection comes back empty even for expression-based field types.
            if (engine != null)
            {
                IResultDataConnection resultDataConnection = engine.ResultDataConnection;
                IResultRecordDataBroker resultRecordDataBroker = resultDataConnection.ResultRecordDataBroker("HmiScenarioResultRecord");

                for (int i = 0; i < fieldTypes.Count; i++)
                {
                    IResultFieldType fieldType = (IResultFieldType)fieldTypes[i];

                    returnValue.Add(NewResultField(fieldType, numericalEngineType, scenarioResultRecordType, resultRecordDataBroker));
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// </summary>
        /// <docProvider type="DocumentationProvider" />
        public IField SystemRecordField(string name, string alternativeTypeName)
        {
            // Converts the alternative type name to its ID and defers to the ID overload.
            return SystemRecordField(name, DomainDataSet.DomainDataSetType().AlternativeType(alternativeTypeName).Id);
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// </summary>
        /// <docProvider type="DocumentationProvider" />
        public IField SystemRecordField(string name, int alternativeTypeID)
        {
            // The alternative type, the field type and the system record broker all come from the
            // same alternative type ID.
            IAlternativeType alternativeType = DomainDataSet.DomainDataSetType().AlternativeType(alternativeTypeID);
            ISystemRecordFieldType fieldType = alternativeType.SystemRecordFieldType(name);
            ISystemAlternativeRecordDataBroker systemAlternativeRecordDataBroker = DataConnection.SystemAlternativeRecordDataBroker(alternativeTypeID);

            return NewSystemRecordField(fieldType, alternativeType, systemAlternativeRecordDataBroker);
        }

        /// <summary>
        /// Override so that concrete classes return a cached field.
        /// Get the fields associated with the Alternative specified by the the given alternative type ID.
        /// </summary>
        /// <param name="alternativeTypeID">This is the alternativeTypeID to use to get the fields.</param>
        /// <returns>The FieldCollection of fields associated with a particular Alternative.</returns>
        public FieldCollection SystemRecordFields(int alternativeTypeID)
        {
            // Each system record field type of the alternative type gets a field, and all of them
            // share one broker; the cast assumes every entry is an ISystemRecordFieldType.
            IAlternativeType alternativeType = DomainDataSet.DomainDataSetType().AlternativeType(alternativeTypeID);
            FieldTypeCollection fieldTypes = alternativeType.SystemRecordFieldTypes();
            ISystemAlternativeRecordDataBroker systemAlternativeRecordDataBroker = DataConnection.SystemAlternativeRecordDataBroker(alternativeTypeID);

            FieldCollection returnValue = new FieldCollection(fieldTypes.Count);
            for (int i = 0; i < fieldTypes.Count; i++)
            {
                returnValue.Add(NewSystemRecordField((ISystemRecordFieldType)fieldTypes[i], alternativeType, systemAlternativeRecordDataBroker));
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the data connection for the user.
        /// </summary>
        protected IDataConnection DataConnection
        {
            get
            {
                return dataConnection;
            }
        }

        private IDictionary DomainElementFieldsCache
        {
            get
            {
                return domainElementFieldsCache;
            }
        }

        private IDictionary AlternativeFieldsCache
        {
            get
            {
                return alternativeFieldsCache;
            }
        }

        private IDictionary SupportElementFieldsCache
        {
            get
            {
                return supportElementFieldsCache;
            }
        }

        /// <summary>
        /// Created on first use. The schema-edit handler also goes through this property, so
        /// clearing before any parse just creates an empty dictionary.
        /// </summary>
        private Dictionary<Int32, Pair> ECEFieldsCache
        {
            get
            {
                if (eceFieldsCache == null)
                {
                    eceFieldsCache = new Dictionary<Int32, Pair>();
                }

                return eceFieldsCache;
            }
        }

        /// <summary>
        /// Gets fields from the underlying database tables associated with a particular domain element type.
        /// </summary>
        /// <param name="dataSetType">The data set to use for field information</param>
        /// <param name="domainElementTypeID">This is the DomainElementType ID to use to get the fields.</param> 
        /// <param name="domainElementTypeIDToUse">Passed as the DomainElementType ID argument when the fields are created.</param>
        /// <returns>The FieldCollection of fields associated with a particular DomainElementType</returns>
        protected FieldCollection DomainElementFieldsBasic(IDomainDataSetType dataSetType, int domainElementTypeID, int domainElementTypeIDToUse)
        {
            // Recurses up the ParentID chain before adding this level's field types, so the
            // collection starts with the root ancestor's fields. Each field is made through
            // ModelingElementField by name for domainElementTypeIDToUse, so names resolve on the
            // requested type. Example: type 9 with root parent 2 returns type 2's fields, then
            // type 9's, all built for 9.
            IDomainElementType domainElementType = dataSetType.DomainElementType(domainElementTypeID);
            FieldTypeCollection fieldTypes = dataSetType.DomainElementType(domainElementTypeID).FieldTypes(true);

            FieldCollection returnValue;
            if (domainElementType.ParentID != 0)
            {
                FieldCollection parentFields = DomainElementFieldsBasic(dataSetType, domainElementType.ParentID, domainElementTypeIDToUse);
                // The capacity is this level's field type count plus the fields already gathered
                // from the ancestors.
                returnValue = new FieldCollection(fieldTypes.Count + parentFields.Count);
                returnValue.AddRange(parentFields);
            }
            else
            {
                returnValue = new FieldCollection(fieldTypes.Count);
            }

            for (int i = 0; i < fieldTypes.Count; i++)
            {
                IModelingElementFieldType fieldType = (IModelingElementFieldType)fieldTypes[i];
                returnValue.Add(ModelingElementField(fieldType.Name, ModelingElementType.DomainElement, domainElementTypeIDToUse));      
            }

            return returnValue;
        }

        /// <summary>
        /// Override so that concrete classes return a cached field. 
        /// </summary>
        /// <param name="dataSetType">The data set to use for field information</param>
        /// <param name="domainElementTypeID">This is the DomainElementType ID to use to get the fields.</param> 
        /// <param name="domainElementTypeIDToUse">The DomainElementType ID used for the created fields.  Default is a value of domainElementTypeID.</param>
        /// <param name="alternativeTypeID">This is the Alternative ID to use to get the fields.</param>
        /// <returns>The FieldCollection of fields associated with a particular DomainElementType and Alternative</returns>
        protected FieldCollection DomainElementFieldsBasic(IDomainDataSetType dataSetType, int alternativeTypeID, int domainElementTypeID, int domainElementTypeIDToUse)
        {
            // The broker is built for the level being processed, and domainElementTypeID changes
            // on each recursive call. The fields receive the element type
            // domainElementTypeIDToUse, so inherited fields read through the ancestor's
            // alternative record broker.
            IAlternativeRecordDataBroker alternativeDataBroker = DataConnection.AlternativeRecordDataBroker(alternativeTypeID,
                                                                                                      domainElementTypeID);
            IDomainElementType domainElementType = dataSetType.DomainElementType(domainElementTypeID);
            IAlternativeType alternativeType = dataSetType.AlternativeType(alternativeTypeID);

            FieldTypeCollection fieldTypes = alternativeType.FieldTypes(domainElementTypeID, true);

            FieldCollection returnValue;
            if (domainElementType.ParentID != 0)
            {
                FieldCollection parentFields = DomainElementFieldsBasic(dataSetType, alternativeTypeID, domainElementType.ParentID, domainElementTypeIDToUse);
                returnValue = new FieldCollection(fieldTypes.Count + parentFields.Count);
                returnValue.AddRange(parentFields);
            }
            else
            {
                returnValue = new FieldCollection(fieldTypes.Count);
                // At the root of the chain, point-like types get X and Y coordinate fields first,
                // looked up by the name of domainElementTypeIDToUse, so they lead the returned
                // collection. Only the root level adds them, and the shape tested is the root
                // type's, not that of domainElementTypeIDToUse.
                if (alternativeType.Name == "HmiDataSetGeometry")
                {
                    if (domainElementType.DomainElementShapeType() == DomainElementShapeType.DirectedNode || domainElementType.DomainElementShapeType() == DomainElementShapeType.Point || domainElementType.DomainElementShapeType() == DomainElementShapeType.ReferenceNode)
                    {
                        string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeIDToUse);
                        returnValue.Add(DomainElementField("HMIGeometryXCoordinate", "HmiDataSetGeometry", domainElementTypeName));
                        returnValue.Add(DomainElementField("HMIGeometryYCoordinate", "HmiDataSetGeometry", domainElementTypeName));
                    }
                }
            }

            for (int i = 0; i < fieldTypes.Count; i++)
            {
                // Each field is created for domainElementTypeIDToUse with this level's broker, so
                // a child's collection holds inherited fields bound to the child's element type.
                IDomainElementFieldType fieldType = (IDomainElementFieldType)fieldTypes[i];
                returnValue.Add(NewDomainElementField(fieldType,
                                                      dataSetType.DomainElementType(domainElementTypeIDToUse),
                                                      alternativeDataBroker));
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the domainDataSet for the user.
        /// </summary>
        public IDomainDataSet DomainDataSet
        {
            get
            {
                return domainDataSet;
            }
        }

        /// <summary>
        /// Walks from domainElementTypeID up through GetParentID until a type supports fieldTypeId.
        /// It returns that ancestor, or the starting ID if the chain reaches 0 without finding
        /// support. Example: start 7, parent 4, then 0, with support only at 4, gives 4; with no
        /// support anywhere, it gives 7.
        /// </summary>
        private int GetBaseDomainElementTypeID(int fieldTypeId, int domainElementTypeID)
        {
            int actualDomainElementTypeID = domainElementTypeID;
            while (actualDomainElementTypeID != 0)
            {
                if (DataConnection.DomainElementFieldTypeDataBroker.SupportsFieldType(fieldTypeId, actualDomainElementTypeID))
                    break;

                actualDomainElementTypeID = DataConnection.DomainElementTypeDataBroker.GetParentID(actualDomainElementTypeID);
            }

            if (actualDomainElementTypeID == 0)
                actualDomainElementTypeID = domainElementTypeID;
            return actualDomainElementTypeID;
        }

        /// <summary>
        /// Any schema edit empties the ECE cache, so each result field type's expression is parsed
        /// again on its next use, against the changed set of fields.
        /// </summary>
        void FieldManagerBase_SchemaEditChanged(object sender, EventArgs e)
        {
            ECEFieldsCache.Clear();
        }
    }
}
