/*
 * Declares per-field-type metadata access, extending ITypeDataBroker, where every member takes the
 * field type's integer id and almost every getter is paired with a setter. Callers can read and
 * change a field's data type, category, storage unit, text length, default value, numeric range,
 * formatting and order, and its visibility and read-only flags. The interface also links field
 * types to other records, such as referenced element types, enumerated type members, shared
 * enumerated members, parent collection field types and associated element types. It also exposes
 * product and numerical-engine filters, a Guid identity and an associated action.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.DataObjects
{
    public interface IFieldTypeDataBroker : ITypeDataBroker
    {
        FieldDataType GetFieldDataType(int id);
        void SetFieldDataType(int id, FieldDataType type);

        string GetCategory(int id);
        void SetCategory(int id, string category);

        string GetType(int id);
        void SetType(int id, string type);

        UnitConversionManager.UnitIndex GetStorageUnit(int id);
        void SetStorageUnit(int id, UnitConversionManager.UnitIndex unit);

        int GetTextLength(int id);
        void SetTextLength(int id, int textLength);

        /// <summary>
        /// The three reference getters read back parts that SetReferencedElementType writes in one
        /// call, so the element kind, target type id and domain data set type id are always set
        /// together.
        /// </summary>
        ReferencedElementType GetReferencedElementType(int id);
        int GetReferencedTypeId(int id);
        int GetReferencedDomainDataSetTypeId(int id);
        void SetReferencedElementType(int id, int referencedTypeId, ReferencedElementType referencedElementType, int domainDataSetTypeId);

        ReferenceCardinality GetReferenceCardinality(int id);
        void SetReferenceCardinality(int id, ReferenceCardinality cardinality);

        object GetDefaultValue(int id);
        void SetDefaultValue(int id, object value);

        int GetEnumeratedTypeMemberParentID(int id);
        int GetCollectionFieldTypeParentID(int id);

        /// <summary>
        /// Takes the id of a collection field type and returns the ids of the field types nested
        /// under it.
        /// </summary>
        HmIDCollection FieldTypeIDsForCollectionFieldType(int collectionAttributeParentID);

        bool EnumeratedTypeMemberExists(int id, int value);
        HmIDCollection GetEnumeratedTypeMemberIDs(int id);
        /// <summary>
        /// Names and values are passed as two separate arrays that are matched by position.
        /// </summary>
        void SetEnumeratedTypeMembers(int id, String[] names, int[] values);

        int GetCollectionFieldTypeID(string name, int typeId);

        /// <summary>
        /// The range comes back through the two out parameters, not as a return value.
        /// </summary>
        void GetNumericalRange(int id, out double minValue, out double maxValue);
        void SetNumericalRange(int id, double minValue, double maxValue);

        bool IsSharedEnumeratedMemberField(int id);
        HmIDCollection GetSharedEnumeratedMemberIDs(int id);
        HmIDCollection GetSharedEnumeratedMemberFieldTypeIDs(int id);

        bool GetIsSerializedAsBinary(int id);
        void SetIsSerializedAsBinary(int id, bool value);

        int GetOrderIndex(int id);
        void SetOrderIndex(int id, int value);

        int GetNumericFormatterId(int id);
        void SetNumericFormatterId(int id, int value);

        bool GetIsReadOnly(int id);
        void SetIsReadOnly(int id, bool value);

        String[] GetFilteringByProduct(int id);
        void SetFilteringByProduct(int id, String[] products);

        Guid GetUniqueId(int id);
        void SetUniqueId(int id, Guid guid);

        /// <summary>
        /// An action is described by a factory class name, a method name and a string-to-string
        /// parameter map, all returned through out parameters.
        /// </summary>
        void GetAssociatedAction(int id, out string factoryClassName, out string methodName, out IDictionary<string, string> parameters);
        void SetAssociatedAction(int id, string factoryClassName, string methodName, IDictionary<string, string> parameters);

        bool GetBlankIfReadOnly(int id);
        void SetBlankIfReadOnly(int id, bool val);

        bool GetRefreshDependendsOnChange(int id);
        void SetRefreshDependendsOnChange(int id, bool val);

        IList<KeyValuePair<int, int>> GetAssociatedElementTypes(int id);
        void SetAssociatedElementTypes(int id, IList<KeyValuePair<int, int>> val);

        String[] GetFilteringByNumericalEngineType(int id);
        void SetFilteringByNumericalEngineType(int id, String[] numericalEngineTypes);

        bool GetHideInPrototypes(int id);
        void SetHideInPrototypes(int id, bool val);
    }
}
