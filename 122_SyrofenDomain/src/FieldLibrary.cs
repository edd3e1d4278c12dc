/*
 * Static helpers that filter, combine, copy and persist domain fields. Selection-set IDs are
 * written to and read back from a flat buffer of 4-byte integers. The field filters wrap a
 * predicate in FilterFields and collect the fields it keeps, while the enumerated-member filters
 * walk two index-aligned arrays. Field sets from several element managers are merged by field Id
 * into a union or an intersection. Fields are also turned into FieldDescriptor records and
 * resolved from them again against a data set or manager, which is how CopyFieldValues pairs
 * source and target fields before copying values from one element to another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
    /// <summary class="privateApi">
    /// Static library of field-related operations.
    /// </summary>
    /// <remarks>
    /// This class is the core API for the Fields assembly.  It provides methods that
    /// internal classes may use to complete generalized tasks such as type conversion.
    /// Additional methods include the creation of instances of commonly-used collection objects.
    /// </remarks>
    public sealed class FieldLibrary
    {
        public static readonly string UnlocalizedLabel = "#unlocalized_label";

        #region Public support methods

        /// <summary>
        /// Deserializes the buffer to selection set IDs.
        /// </summary>
        /// <param name="buffer">An array of bytes.</param>
        /// <returns>New instnace of <c>HmIDCollection</c>.</returns>
        public static HmIDCollection DeserializeSelectionSetIDsBuffer(byte[] buffer)
        {
            // A null buffer yields an empty collection rather than an exception.
            if (buffer == null)
            {
                return new HmIDCollection();
            }
            // Each ID takes Marshal.SizeOf(int), which is 4 bytes, so a 12-byte buffer yields 3
            // IDs. Integer division drops a partial tail, so a 10-byte buffer yields 2 IDs and its
            // last 2 bytes are never read.
            int idCount = buffer.Length / Marshal.SizeOf(typeof (int));
            HmIDCollection selectionSetIDs = new HmIDCollection(idCount);
            using (MemoryStream memoryStream = new MemoryStream(buffer))
            {
                using (BinaryReader reader = new BinaryReader(memoryStream))
                {
                    for (int i = 0; i < idCount; i++)
                    {
                        // ReadInt32 reads little-endian, which matches the layout BinaryWriter
                        // produces in SerializeSelectionSetIDs, so the two methods round-trip the
                        // IDs in the same order.
                        selectionSetIDs.Add(reader.ReadInt32());
                    }
                }
            }
            return selectionSetIDs;
        }

        /// <summary>
        /// Serializes the selection set IDs.
        /// </summary>
        /// <param name="ids">IDs collection.</param>
        /// <returns>Array of bytes.</returns>
        public static byte[] SerializeSelectionSetIDs(HmIDCollection ids)
        {
            // The buffer is sized exactly at 4 bytes per ID. An empty collection gives a
            // zero-length array, which DeserializeSelectionSetIDsBuffer turns back into an empty
            // collection.
            var buffer = new byte[ids.Count
                                  *Marshal.SizeOf(typeof (int))];
            // The MemoryStream writes straight into this fixed-size array and cannot grow, so the
            // array itself is the result once the writer is disposed.
            using (var memoryStream = new MemoryStream(buffer, true))
            {
                using (var BinaryWriter = new BinaryWriter(memoryStream))
                {
                    for (int i = 0; i < ids.Count; i++)
                    {
                        BinaryWriter.Write(ids[i]);
                    }
                }
            }
            return buffer;
        }

        /// <summary>
        /// Filters the fields based on the callers criteria.
        /// </summary>
        /// <param name="fields">Fields to filter.</param>
        /// <param name="fieldFilter">Delegate for filtering the fields.</param>
        /// <returns>Enumerable fields.</returns>
        public static IEnumerable<IField> FilterFields(IEnumerable fields, FieldFilterDelegate fieldFilter)
        {
            // Filtering is lazy: nothing runs until the result is enumerated, and the predicate is
            // called once per item as the caller iterates. Each item of the untyped sequence is
            // cast to IField, so an item of any other type throws InvalidCastException.
            foreach (IField field in fields)
            {
                if (fieldFilter(field))
                {
                    yield return field;
                }
            }
        }

        /// <summary>
        /// Filters the fields based on the callers criteria.
        /// </summary>
        /// <param name="fields">Fields to filter.</param>
        /// <param name="fieldFilter">Delegate for filtering the fields.</param>
        /// <returns>Enumerable fields.</returns>
        public static IEnumerable<IField> FilterFields(IEnumerable<IField> fields, FieldFilterDelegate fieldFilter)
        {
            // Works the same lazy, one-pass way as the untyped overload, but the items already
            // arrive typed as IField.
            foreach (IField field in fields)
            {
                if (fieldFilter(field))
                {
                    yield return field;
                }
            }
        }

        /// <summary>
        /// Filters the fields based on the specified numerical engine type.
        /// </summary>
        /// <param name="fields">Fields to filter.</param>
        /// <param name="numericalEngineTypeName">Numerical engine type name.</param>
        /// <returns>Enumerable fields.</returns>
        public static FieldCollection FilterFieldsByNumericalEngineType(FieldCollection fields, string numericalEngineTypeName)
        {
            // Kept fields are added to a new collection in input order, because FilterFields
            // yields them in sequence.
            FieldCollection fieldsOut = new FieldCollection(fields.Count);
            // Keeps a field unless it is a domain field whose type is IFieldTypeUI and lists a
            // non-empty set of numerical engine types that lacks numericalEngineTypeName. For
            // example, a list of A and B keeps the field for A and drops it for C.
            FieldFilterDelegate fieldFilter =
                delegate(IField field)
                    {
                        IDomainField domainField = field as IDomainField;
                        if (domainField == null)
                        {
                            return true;
                        }

                        if (!(domainField.FieldType is IFieldTypeUI))
                        {
                            return true;
                        }

                        IList<string> listNumericalEngineTypes =
                            ((IFieldTypeUI) domainField.FieldType).GetFilteringByNumericalEngineType();

                        if (listNumericalEngineTypes == null || listNumericalEngineTypes.Count == 0)
                        {
                            return true;
                        }

                        return listNumericalEngineTypes.IndexOf(numericalEngineTypeName) > -1;
                    };
            // Enumerating here runs the lazy filter at once, so the delegate runs now rather than
            // when the caller reads the result.
            foreach (IField field in FilterFields(fields, fieldFilter))
            {
                fieldsOut.Add(field);
            }
            return fieldsOut;
        }

        /// <summary>
        /// Returns enumerated members filtered by the specified numerical engine type.
        /// </summary>
        /// <param name="enumField"><c>IEnumeratedField</c>.</param>
        /// <param name="numericalEngineTypeName">Numerical engine type name.</param>
        /// <returns>Enumerablem members.</returns>
        public static IList<IEnumeratedMember>
            GetFilteredEnumeratedMembersByNumericalEngineType(IEnumeratedField enumField, string numericalEngineTypeName)
        {
            // The field's enumerated members and its field type's member definitions must line up
            // index by index; the loop below checks this before filtering.
            IEnumeratedMember[] enumeratedMembers = enumField.GetEnumeratedMembers();
            IDomainField domainField = enumField as IDomainField;
            // A field that is not a domain field has no field type to read filters from, so every
            // member is returned unfiltered, as the array itself.
            if (domainField == null)
            {
                return enumeratedMembers;
            }

            IEnumeratedTypeMember[] enumTypeMembersAll = domainField.FieldType.GetEnumeratedTypeMembers();

            // Data was loaded in an unexpected order.  We cannot reasonably sync the two arrays.
            if (enumeratedMembers.Length != enumTypeMembersAll.Length)
            {
                // A length mismatch throws IndexOutOfRangeException, so callers never get a
                // partial result.
                throw new IndexOutOfRangeException();
            }

            var enumMembersOut = new List<IEnumeratedMember>(enumeratedMembers.Length);
            for (int i = 0; i < enumeratedMembers.Length; i++)
            {
                IEnumeratedMember enumeratedMember = enumeratedMembers[i];
                IEnumeratedTypeMember enumeratedTypeMember = enumTypeMembersAll[i];
                // Each pair must agree on both EnumerationValue and Name. Any difference at one
                // index throws, for example value 2 named X set against value 2 named Y.
                if ((enumeratedMember.EnumerationValue != enumeratedTypeMember.EnumerationValue)
                    || (enumeratedMember.Name != enumeratedTypeMember.Name))
                {
                    throw new IndexOutOfRangeException();
                }

                IList<string> listNumericalEngineTypes = enumeratedTypeMember.GetFilteringByNumericalEngineType();
                // A member with a null or empty engine-type list is kept for every engine;
                // otherwise it is kept only when numericalEngineTypeName is in its list.
                if (listNumericalEngineTypes == null
                    || listNumericalEngineTypes.Count <= 0
                    || (listNumericalEngineTypes.IndexOf(numericalEngineTypeName) != -1))
                {
                    enumMembersOut.Add(enumeratedMember);
                }
            }
            // The output keeps the original member order.
            return enumMembersOut;
        }

        /// <summary>
        /// Returns enumerated members filtered by the specified product.
        /// </summary>
        /// <param name="enumField"><c>IEnumeratedField</c>.</param>
        /// <param name="product">Product name.</param>
        /// <returns>Enumerablem members.</returns>
        public static IList<IEnumeratedMember> GetFilteredEnumeratedMembersByProduct(IEnumeratedField enumField, string product)
        {
            // Mirrors the numerical-engine version step for step; the only difference is that each
            // member's list comes from GetFilteringByProduct.
            IEnumeratedMember[] enumeratedMembers = enumField.GetEnumeratedMembers();
            IDomainField domainField = enumField as IDomainField;
            if (domainField == null)
            {
                return enumeratedMembers;
            }

            IEnumeratedTypeMember[] enumTypeMembersAll = domainField.FieldType.GetEnumeratedTypeMembers();

            // Data was loaded in an unexpected order.  We cannot reasonably sync the two arrays.
            if (enumeratedMembers.Length != enumTypeMembersAll.Length)
            {
                throw new IndexOutOfRangeException();
            }

            var enumMembersOut = new List<IEnumeratedMember>(enumeratedMembers.Length);
            for (int i = 0; i < enumeratedMembers.Length; i++)
            {
                IEnumeratedMember enumeratedMember = enumeratedMembers[i];
                IEnumeratedTypeMember enumeratedTypeMember = enumTypeMembersAll[i];
                // Same alignment rule as the engine filter: a mismatched value or name at any
                // index throws.
                if ((enumeratedMember.EnumerationValue != enumeratedTypeMember.EnumerationValue)
                    || (enumeratedMember.Name != enumeratedTypeMember.Name))
                {
                    throw new IndexOutOfRangeException();
                }

                IList<string> listProductTypes = enumeratedTypeMember.GetFilteringByProduct();
                // A member without product restrictions is kept for every product. For example, a
                // list naming only product P drops the member when product is Q.
                if (listProductTypes == null
                    || (listProductTypes.Count <= 0)
                    || (listProductTypes.IndexOf(product) != -1))
                {
                    enumMembersOut.Add(enumeratedMember);
                }
            }
            return enumMembersOut;
        }

        /// <summary>
        /// Returns sub enumerated field types.
        /// </summary>
        /// <param name="enumeratedFieldType">Enumerated field type.</param>
        /// <returns>Enumerable field types.</returns>
        public static IEnumerable<IFieldType> GetSubEnumeratedFieldTypes(IFieldType enumeratedFieldType)
        {
            // Only an enumerated field type has sub types; any other type yields an empty
            // sequence.
            if (enumeratedFieldType.FieldDataType() == FieldDataType.Enumerated)
            {
                // Gather sub enumerated field types.
                foreach (IEnumeratedTypeMember enumeratedTypeMember in enumeratedFieldType.GetEnumeratedTypeMembers())
                {
                    // Walks depth first, yielding each sub field type before the types nested
                    // beneath it. For a member holding enumerated type B whose own member holds C,
                    // the order is B, then C.
                    foreach (IFieldType subEnumFieldType in enumeratedTypeMember.FieldTypes())
                    {
                        yield return subEnumFieldType;
                        if (subEnumFieldType.FieldDataType() == FieldDataType.Enumerated)
                        {
                            // Recursion follows enumerated sub types to any depth and keeps no
                            // record of types already visited, so it expects the nesting to end.
                            foreach (IFieldType subSubEnumFieldType in GetSubEnumeratedFieldTypes(subEnumFieldType))
                            {
                                yield return subSubEnumFieldType;
                            }
                        }
                    }
                }

                // Shared member field types come after all the per-member ones and are yielded as
                // they stand, without the recursive descent used above.
                if (enumeratedFieldType is IFieldTypeEx) {
                    // Gather shared enumerated field types.
                    foreach (IFieldType fieldType in ((IFieldTypeEx) enumeratedFieldType).GetSharedEnumeratedMemberFieldTypes()) {
                        yield return fieldType;
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns field filtered for initalization of prototypes
        /// </summary>
        /// <param name="fields">Fields.</param>
        /// <returns>Enumerable fields.</returns>
        public static FieldCollection FilterFieldsForPrototypes(FieldCollection fields)
        {
            FieldCollection fieldsOut = new FieldCollection(fields.Count);
            // Keeps a field unless it is a domain field whose IFieldTypeUI type reports
            // GetHideInPrototypes as true; non-domain fields and other field types always pass.
            foreach (IField field in FilterFields(fields,
                                                   delegate(IField field)
                                                       {
                                                           IDomainField domainField = field as IDomainField;
                                                           if (domainField == null)
                                                           {
                                                               return true;
                                                           }

                                                           if (!(domainField.FieldType is IFieldTypeUI))
                                                           {
                                                               return true;
                                                           }

                                                           var standardType = (IFieldTypeUI) domainField.FieldType;
                                                           return !standardType.GetHideInPrototypes();
                                                       }))
            {
                fieldsOut.Add(field);
            }
            return fieldsOut;
        }
        
        /// <summary>
        /// Returns fields filtered for display in the compute center
        /// </summary>
        /// <param name="fields">Fields.</param>
        /// <returns>Enumerable fields.</returns>
        public static FieldCollection FilterFieldsForComputeCenter(FieldCollection fields)
        {
            FieldCollection fieldsOut = new FieldCollection(fields.Count);
            foreach (IField field in FilterFields(fields, delegate(IField field)
                                                       {
                                                           IDomainField domainField = field as IDomainField;
                                                           if (domainField == null)
                                                           {
                                                               return true;
                                                           }

                                                           // Unlike the prototype and numerical-engine filters,
                                                           // this one drops a domain field of any other type
                                                           // rather than keeping it. Only non-domain fields and
                                                           // calculation-option types with ShowInComputeCenter
                                                           // set survive.
                                                           if (!(domainField.FieldType is ICalculationOptionsFieldType)) {
                                                               return false;
                                                           }

                                                           return ((ICalculationOptionsFieldType)domainField.FieldType).ShowInComputeCenter;
                                                       }))
            {
                fieldsOut.Add(field);
            }
            return fieldsOut;
        }
        
        /// <summary>
        /// Returns 0 if the field is not a modeled enumeration field.
        /// </summary>
        public static int GetEnumFieldParentMemberIDOrZero(IField field)
        {
            int enumeratedMemberParentID = 0;
            if (field is IDomainField)
            {
                IFieldType fieldType = ((IDomainField) field).FieldType;
                // IsEnumeratedMemberField decides whether ParentEnumeratedTypeMember is read at
                // all; non-domain fields never reach this check.
                if (fieldType.IsEnumeratedMemberField)
                {
                    enumeratedMemberParentID = fieldType.ParentEnumeratedTypeMember.Id;
                }
            }
            return enumeratedMemberParentID;
        }

        /// <summary>
        /// Determines whether the specified field should be included for the given product filter.
        /// </summary>
        /// <param name="fieldProducts">Products of the field.</param>
        /// <param name="productFilter">Product filter.</param>
        /// <returns>True if the field should be included by the product filter, otherwise false.</returns>
        public static bool GetIsFieldIncludedByProduct(string[] fieldProducts, string productFilter) {

            // No filter means no restriction, so every field is included.
            if (string.IsNullOrEmpty(productFilter)) {
                return true;
            }

            // A field that names no products counts as belonging to every product.
            if (fieldProducts == null || fieldProducts.Length == 0) {
                // Because otherwise the field will not be included.
                return true;
            }

            // Otherwise the filter must exactly equal one of the field's products under default
            // string equality. Products A and B include filter A but not filter a or C.
            return (Array.IndexOf<string>(fieldProducts, productFilter) > -1);
        }

        /// <summary>
        /// Returns fieldcollection
        /// </summary>
        /// <param name="modelingElementManagers">Array of modeling-element managers</param>
        /// <param name="includeResultFields">True to include result fields</param>
        /// <returns>Collection of common fields</returns>
        public static FieldCollection GetCommonFields(IModelingElementManager[] modelingElementManagers,
                                                       bool includeResultFields)
        {
            // An empty manager array gives an empty collection.
            if (modelingElementManagers.Length == 0)
            {
                return new FieldCollection();
            }

            // With a single manager, its own supported fields are returned directly. Its result
            // fields are added when requested and the manager is a domain element manager. No
            // de-duplication by Id is done on this path.
            if (modelingElementManagers.Length == 1)
            {
                if (includeResultFields && modelingElementManagers[0] is IDomainElementManager)
                {
                    FieldCollection fields = modelingElementManagers[0].SupportedFields();
                    fields.AddRange(((IDomainElementManager) modelingElementManagers[0]).SupportedResultFields());
                    return fields;
                }
                return modelingElementManagers[0].SupportedFields();
            }

            // With several managers, every field list is concatenated, with result fields included
            // under the same rule, and then occurrences are counted per field Id.
            var allFields = new FieldCollection();
            for (int i = 0; i < modelingElementManagers.Length; i++)
            {
                allFields.AddRange(modelingElementManagers[i].SupportedFields());
                if (includeResultFields && modelingElementManagers[i] is IDomainElementManager)
                {
                    allFields.AddRange(((IDomainElementManager) modelingElementManagers[i]).SupportedResultFields());
                }
            }

            var fieldOccurences = new Hashtable(allFields.Count);
            for (int i = 0; i < allFields.Count; i++)
            {
                IField field = allFields[i];
                // Hashtable indexing returns null for an absent key, so the first sighting of an
                // Id creates a Pair holding a count of zero and that first IField instance. Later
                // fields with the same Id only raise the count.
                Pair fieldPair = (Pair) fieldOccurences[field.Id];
                if (fieldPair == null)
                {
                    fieldPair = new Pair(0, field);
                    fieldOccurences[field.Id] = fieldPair;
                }
                // First holds a boxed count, so it is unboxed, incremented and boxed again.
                fieldPair.First = ((int) fieldPair.First) + 1;
            }

            IDictionaryEnumerator enumer = fieldOccurences.GetEnumerator();
            var commonFields = new FieldCollection(fieldOccurences.Count);
            while (enumer.MoveNext())
            {
                var value = (Pair) enumer.Value;
                // A field is common only when its count equals the number of managers. With three
                // managers, Id 7 seen three times is kept and Id 9 seen twice is dropped. Output
                // order follows Hashtable enumeration, not input order.
                if (((int) value.First) == modelingElementManagers.Length)
                {
                    commonFields.Add((IField) value.Second);
                }
            }
            return commonFields;
        }

        /// <summary>
        /// Gets the common field descriptors.
        /// </summary>
        /// <param name="modelingElementManagers">Modeling element managers.</param>
        /// <param name="includeResultFields">If set to true includes the result fields.</param>
        /// <returns><c>FieldDescriptor</c> array.</returns>
        public static FieldDescriptor[] GetCommonFieldDescriptors(
            IModelingElementManager[] modelingElementManagers,
            bool includeResultFields)
        {
            // Passing a null callback keeps every descriptor.
            return FieldLibrary.GetCommonFieldDescriptors(modelingElementManagers, includeResultFields, null);
        }

        /// <summary>
        /// Gets the common field descriptors.
        /// </summary>
        /// <param name="modelingElementManagers">Modeling element managers.</param>
        /// <param name="includeResultFields">If set to true includes the result fields.</param>
        /// <returns><c>FieldDescriptor</c> array.</returns>
        public static FieldDescriptor[] GetCommonFieldDescriptors(
            IModelingElementManager[] modelingElementManagers,
            bool includeResultFields,
            FieldDescriptorFilterCallback fieldDescriptorFilterCallback)
        {
            FieldCollection commonFields = GetCommonFields(modelingElementManagers, includeResultFields);
            var commonFieldDescriptors = new List<FieldDescriptor>(commonFields.Count);
            for (int i = 0; i < commonFields.Count; i++)
            {
                // Each common field is turned into a FieldDescriptor; a field kind that
                // GetPersistantDataForField does not handle throws NotSupportedException here.
                FieldDescriptor fieldDescriptor = FieldLibrary.GetPersistantDataForField(commonFields[i]);
                // The callback receives the descriptor, not the field, and returns true to keep
                // it.
                if (fieldDescriptorFilterCallback == null || fieldDescriptorFilterCallback(fieldDescriptor))
                {
                    commonFieldDescriptors.Add(fieldDescriptor);
                }
            }
            return commonFieldDescriptors.ToArray();
        }

        /// <summary>
        /// Returns fieldcollection
        /// </summary>
        /// <param name="modelingElementManagers">Array of modeling-element managers</param>
        /// <param name="includeResultFields">True to include result fields</param>
        /// <returns>Collection of unique fields</returns>
        public static FieldCollection GetFieldsUnion(IModelingElementManager[] modelingElementManagers,
                                                      bool includeResultFields)
        {
            // Uses the managers as given, without walking their sub element types.
            return GetFieldsUnion(modelingElementManagers, includeResultFields, false);
        }

        /// <summary>
        /// Returns a field collection of the union of fields of the given element managers.
        /// </summary>
        /// <param name="modelingElementManagers">Array of modeling-element managers</param>
        /// <param name="includeResultFields">True to include result fields</param>
        /// <param name="shouldIncludeInheritedManagers">True if the results should also include managers that inherit from the given manager.</param>
        /// <returns>Collection of unique fields</returns>
        public static FieldCollection GetFieldsUnion(IModelingElementManager[] modelingElementManagers, bool includeResultFields, bool shouldIncludeInheritedManagers)
        {
            // The manager list is expanded depth first: each given manager, then the managers for
            // its sub element types, recursively.
            if ( shouldIncludeInheritedManagers )
            {
                ArrayList allModelingElementManagers = new ArrayList();

                for ( int i = 0; i < modelingElementManagers.Length; i++ )
                {
                    AddInheritedManagers( modelingElementManagers[i], allModelingElementManagers );
                }

                // The parameter is pointed at the expanded array before the union is taken, so the
                // caller's array is left as it was.
                modelingElementManagers = new IModelingElementManager[allModelingElementManagers.Count];
                allModelingElementManagers.CopyTo( modelingElementManagers );
            }

            // Duplicate managers add no duplicate fields, because the union keys fields by Id.
            return GetFieldsUnionBasic(modelingElementManagers, includeResultFields);
        }

        /// <summary>
        /// Adds the manager before its descendants. It recurses through SubElementTypes of each
        /// domain element manager and looks up each sub type's manager in the same DomainDataSet. A
        /// manager that is not a domain element manager ends the branch.
        /// </summary>
        private static void AddInheritedManagers(IModelingElementManager manager, IList list)
        {
            list.Add(manager);
            
			if (manager is IDomainElementManager)
			{
				IDomainElementManager domainElementManager = (IDomainElementManager)manager;
				HmIDCollection subElementTypeIDs = domainElementManager.DomainElementType().SubElementTypes();

				for (int j = 0;j < subElementTypeIDs.Count;j++)
				{
					AddInheritedManagers(domainElementManager.DomainDataSet.DomainElementManager(subElementTypeIDs[j]), list);
				}
			}
        }

        /// <summary>
        /// Copies the field values.
        /// </summary>
        /// <param name="fieldDescriptors">Field descriptors.</param>
        /// <param name="sourceManager">Source manager.</param>
        /// <param name="targetManager">Target manager.</param>
        /// <param name="sourceElementID">Source element id.</param>
        /// <param name="targetElementID">Target element id.</param>
        public static void CopyFieldValues(FieldDescriptor[] fieldDescriptors, 
            IModelingElementManager sourceManager, 
            IModelingElementManager targetManager, 
            int sourceElementID, 
            int targetElementID)
        {
            // Each descriptor is resolved separately against the source manager and the target
            // manager. Index i in both collections therefore refers to the same logical field,
            // even when the two managers hold different element types.
            var sourceFields = new FieldCollection(fieldDescriptors.Length);
            var targetFields = new FieldCollection(fieldDescriptors.Length);
            for (int i = 0; i < fieldDescriptors.Length; i++)
            {
                sourceFields.Add(FieldLibrary.GetFieldFromPersistantData(sourceManager, fieldDescriptors[i]));
                targetFields.Add(FieldLibrary.GetFieldFromPersistantData(targetManager, fieldDescriptors[i]));
            }
            // The source manager's data set supplies the alternative managers used during the
            // copy.
            FieldLibrary.CopyFieldValues(sourceManager.DomainDataSet, sourceFields, targetFields, sourceElementID, targetElementID);
        }

        /// <summary>
        /// Returns field values copied
        /// </summary>
        /// <param name="dataSet">DomainDataset of source and target element managers</param>
        /// <param name="commonFields">Collection of fields</param>
        /// <param name="sourceElementID">Id of element to copy values from</param>
        /// <param name="targetElementID">Id of element to copy values to</param>
        public static void CopyFieldValues(IDomainDataSet dataSet, FieldCollection commonFields, int sourceElementID, int targetElementID)
        {
            // The same collection is used on both sides, so every field copies its own value from
            // the source element to the target element.
            CopyFieldValues(dataSet, commonFields, commonFields, sourceElementID, targetElementID);
        }

        /// <summary>
        /// Copies the field values.
        /// </summary>
        /// <param name="sourceFields">Source fields.</param>
        /// <param name="targetFields">Target fields.</param>
        /// <param name="sourceElementID">Source element id.</param>
        /// <param name="targetElementID">Target element id.</param>
        public static void CopyFieldValues(FieldCollection sourceFields, FieldCollection targetFields, int sourceElementID, int targetElementID)
        {
            // A null data set makes the copy skip the per-alternative path, so alternative fields
            // are copied only through their current ActiveAlternativeID.
            CopyFieldValues(null, sourceFields, targetFields, sourceElementID, targetElementID);
        }

        /// <summary>
        /// Copies the field values.
        /// </summary>
        /// <param name="domainDataSet">Data set.</param>
        /// <param name="sourceFields">Source fields.</param>
        /// <param name="targetFields">Target fields.</param>
        /// <param name="sourceElementID">Source element id.</param>
        /// <param name="targetElementID">Target element id.</param>
        public static void CopyFieldValues(IDomainDataSet domainDataSet, 
            FieldCollection sourceFields, 
            FieldCollection targetFields, 
            int sourceElementID, 
            int targetElementID)
        {
            // Source and target lists are paired by index, so unequal counts throw
            // NotSupportedException before anything is written.
            if (sourceFields.Count != targetFields.Count)
            {
                throw new NotSupportedException();
            }

            Pair[] pairs = new Pair[sourceFields.Count];
            int[] ids = new int[pairs.Length];
            for (int i = 0; i < sourceFields.Count; i++)
            {
                pairs[i] = new Pair(sourceFields[i], targetFields[i]);
                ids[i] = sourceFields[i].Id;
            }
            // Array.Sort reorders the pairs by source field Id, so copying proceeds in ascending
            // source Id order. The sort is not stable, so pairs that share an Id may change
            // places.
            Array.Sort(ids, pairs);

            // The element ID list for each alternative type is fetched once and reused for every
            // field of that type.
            var alternativeCollections = new Dictionary<int, HmIDCollection>();
            for (int i = 0; i < pairs.Length; i++)
            {
                IField sourceField = (IField) pairs[i].First;
                IEditField targetField = pairs[i].Second as IEditField;
                // Targets that are not IEditField are skipped without notice.
                if (targetField != null)
                {
                    IAlternativeField alternativeTargetField = targetField as IAlternativeField;
                    IAlternativeField alternativeSourceField = sourceField as IAlternativeField;
                    // The per-alternative copy needs both fields to be alternative fields and a
                    // data set to be present. Otherwise a single copy uses whatever alternative
                    // each field currently has active.
                    if (alternativeTargetField != null 
                    && alternativeSourceField != null
                    && domainDataSet != null)
                    {
                        HmIDCollection alternativeCollection;
                        if (!alternativeCollections.TryGetValue(alternativeTargetField.AlternativeType.Id, out alternativeCollection))
                        {
                            alternativeCollection = domainDataSet.AlternativeManager(alternativeTargetField.AlternativeType.Id).ElementIDs();
                            alternativeCollections.Add(alternativeTargetField.AlternativeType.Id, alternativeCollection);
                        }

                        for (int j = 0; j < alternativeCollection.Count; j++)
                        {
                            int alternativeID = alternativeCollection[j];
                            // Source and target are switched to the same alternative before each
                            // copy, and afterwards both stay set to the last alternative in the
                            // list.
                            alternativeTargetField.ActiveAlternativeID = alternativeSourceField.ActiveAlternativeID = alternativeID;

                            // Values are copied only for alternatives where the source element has
                            // a local record; the target is left unchanged for the other
                            // alternatives.
                            if (alternativeSourceField.AlternativeRecord().IsLocal(sourceElementID))
                            {
                                CopyFieldValuesBasic(targetField, sourceField, sourceElementID, targetElementID);
                            }
                        }
                    }
                    else
                    {
                        CopyFieldValuesBasic(targetField, sourceField, sourceElementID, targetElementID);
                    }
                }
            }
        }

        /// <summary>
        /// Copies one value from sourceElementID to targetElementID. A collection value passing
        /// between domain element fields of different element types is rebuilt row by row into an
        /// empty list manager taken from the target field. Any other value goes straight from
        /// GetValue to SetValue. On the rebuild path the source field is cast to
        /// IDomainElementField, so it must be one.
        /// </summary>
        private static void CopyFieldValuesBasic(IEditField editField, IField sourceField, int sourceElementID, int targetElementID)
        {
            if (editField.FieldDataType == FieldDataType.Collection &&
                    editField is IDomainElementField
                    && ((IDomainElementField) editField).DomainElementType.Id != ((IDomainElementField) sourceField).DomainElementType.Id)
            {
                ICollectionFieldListManager targetCollMgr = ((ICollectionField) editField).GetEmptyCollectionFieldListManager();
                editField.SetValue(targetElementID,
                                   CopyCollectionFieldListManager(targetCollMgr,
                                                                  (ICollectionFieldListManager) sourceField.GetValue(
                                                                      sourceElementID)));
            }
            else
            {
                editField.SetValue(targetElementID, sourceField.GetValue(sourceElementID));
            }
        }

        /// <summary>
        /// Appends one row to targetCollMgr for each source row and fills it by matching field
        /// names. A source field whose name has no target field, or whose target field is not
        /// editable, is skipped. Nested collection fields recurse into the list manager already
        /// stored on the new target row. Returns the same targetCollMgr it was given.
        /// </summary>
        private static ICollectionFieldListManager CopyCollectionFieldListManager(ICollectionFieldListManager targetCollMgr,
                                                                           ICollectionFieldListManager sourceCollMgr)
        {
            FieldCollection sourceFields = sourceCollMgr.SupportedFields();
            FieldCollection targetFields = targetCollMgr.SupportedFields();
            // Target fields are keyed by Name; if two share a name, the later one wins.
            IDictionary targetFieldHash = new Hashtable();

            for (int i = 0; i < targetFields.Count; i++)
            {
                IField field = targetFields[i];
                targetFieldHash[field.Name] = field;
            }

            // The row index i is passed to GetValue as the source row key, while the target row
            // uses the ID returned by Add.
            for (int i = 0; i < sourceCollMgr.Count; i++)
            {
                int newID = targetCollMgr.Add();
                for (int j = 0; j < sourceFields.Count; j++)
                {
                    IField sourceField = sourceFields[j];

                    if (targetFieldHash.Contains(sourceField.Name))
                    {
                        IField targetField = (IField) targetFieldHash[sourceField.Name];

                        if (targetField is IEditField)
                        {
                            if (targetField.FieldDataType == FieldDataType.Collection)
                            {
                                ICollectionFieldListManager targetCollMgrInner = (ICollectionFieldListManager) targetField.GetValue(newID);
                                ((IEditField) targetField).SetValue(newID,
                                                                    CopyCollectionFieldListManager(
                                                                        targetCollMgrInner,
                                                                        (ICollectionFieldListManager) sourceField.GetValue(i)));
                            }
                            else
                            {
                                ((IEditField) targetField).SetValue(newID, sourceField.GetValue(i));
                            }
                        }
                    }
                }
            }
            return targetCollMgr;
        }

        #endregion

        public static FieldCollection GetFilteredFields(FieldCollection fields, FieldDataType type)
        {
            // Keeps fields whose FieldDataType equals type exactly, in input order.
            var filteredFields = new FieldCollection(fields.Count);
            for (int i = 0; i < fields.Count; i++)
            {
                if (fields[i].FieldDataType == type)
                {
                    filteredFields.Add(fields[i]);
                }
            }
            return filteredFields;
        }

        /// <summary>
        /// Returns descriptive-data for creating a new datafield from an existing ones
        /// </summary>
        /// <param name="field">Field to generate descriptive data for</param>
        /// <returns>New datafield</returns>
        public static FieldDescriptor GetPersistantDataForField(IField field)
        {
            DomainFieldType type;
            string name, descriptor1, descriptor2;
            // Delegates to the out-parameter overload, which throws NotSupportedException for
            // unsupported field kinds.
            FieldLibrary.GetPersistantDataForField(field, out type, out name, out descriptor1, out descriptor2);
            return new FieldDescriptor(type, name, descriptor1, descriptor2);
        }

        public static void GetPersistantDataForField(
            IField field,
            out DomainFieldType type,
            out string name,
            out string descriptor1,
            out string descriptor2)
        {
            name = field.Name;
            descriptor2 = string.Empty;

            // The type tests run in this order, so a field implementing more than one of these
            // interfaces is described by the first match.
            if (field is IModelingElementField)
            {
                type = DomainFieldType.ModelingElementField;
                ModelingElementType metype = ((IModelingElementField) field).SupportedModelingElementType;
                // descriptor1 is the enum member name of the modeling element type, which
                // GetFieldFromPersistantData reads back with Enum.Parse; descriptor2 is the
                // element type ID as text.
                descriptor1 = metype.ToString();
                descriptor2 = ((IModelingElementField) field).ElementTypeID.ToString();
            }
            else if (field is IDomainElementField)
            {
                type = DomainFieldType.DomainElementField;
                // Domain element fields are described by names rather than IDs: the alternative
                // type name, then the domain element type name.
                descriptor1 = ((IDomainElementField) field).AlternativeType.Name;
                descriptor2 = ((IDomainElementField) field).DomainElementType.Name;                
            }
            else if (field is ISupportElementField)
            {
                type = DomainFieldType.SupportElementField;
                // Support element fields use only descriptor1, so descriptor2 stays the empty
                // string set above.
                descriptor1 = ((ISupportElementField) field).SupportElementType.Name;
            }
            else if (field is IResultField)
            {
                type = DomainFieldType.ResultField;
                // Result fields store the numerical engine type name and the result record type
                // name.
                descriptor1 = ((IResultField) field).NumericalEngineType.Name;
                descriptor2 = ((IResultField) field).ResultRecordType.Name;
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns a field from the manager, given the fields descriptive information
        /// </summary>
        /// <param name="manager">Element manager</param>
        /// <param name="fieldDescriptor">Field descriptor</param>
        /// <returns>Field which matches description</returns>
        public static IField GetFieldFromPersistantData(IModelingElementManager manager, FieldDescriptor fieldDescriptor)
        {
            // For domain element fields, the stored element type name is replaced by this
            // manager's own element type name. A descriptor taken from one element type therefore
            // resolves to the same-named field on the target manager's type. In that case the
            // manager must be an IDomainElementManager, or the cast throws.
            string descriptor2 = fieldDescriptor.Descriptor2;
            if (fieldDescriptor.DomainFieldType == DomainFieldType.DomainElementField)
            {
                descriptor2 = ((IDomainElementManager) manager).DomainElementType().Name;
            }

            return GetFieldFromPersistantData(manager.DomainDataSet, fieldDescriptor.DomainFieldType, fieldDescriptor.FieldName, fieldDescriptor.Descriptor1, descriptor2);
        }

        /// <summary>
        /// Returns a field from the data set, given the fields descriptive information
        /// </summary>
        /// <param name="dataSet">Domain data set</param>
        /// <param name="fieldDescriptor">Field descriptor</param>
        /// <returns>Field which matches description</returns>
        public static IField GetFieldFromPersistantData(IDomainDataSet dataSet, FieldDescriptor fieldDescriptor)
        {
           return GetFieldFromPersistantData(dataSet, fieldDescriptor.DomainFieldType, fieldDescriptor.FieldName, fieldDescriptor.Descriptor1, fieldDescriptor.Descriptor2);
        }

        /// <summary>
        /// Returns a field from the data set, given the fields descriptive information
        /// </summary>
        /// <param name="dataSet">Domain data set</param>
        /// <param name="type">Field type</param>
        /// <param name="name">Name of field</param>
        /// <param name="descriptor1">Descriptive data 1</param>
        /// <param name="descriptor2">Descriptive data 2</param>
        /// <returns>Field which matches description</returns>
        public static IField GetFieldFromPersistantData(IDomainDataSet dataSet, DomainFieldType type, string name, string descriptor1, string descriptor2)
        {
            switch (type)
            {
                case DomainFieldType.ModelingElementField:
                    // Enum.Parse throws if descriptor1 does not name a ModelingElementType member.
                    ModelingElementType modelType = ((ModelingElementType) Enum.Parse(typeof (ModelingElementType), descriptor1));
                    // A descriptor2 that is not a whole number resolves to element type ID 0; for
                    // example, 12 gives 12 and abc gives 0.
                    int elementTypeID = StringLibrary.IsWholeNumber(descriptor2, CultureInfo.InvariantCulture.NumberFormat) ? int.Parse(descriptor2) : 0;
                    return dataSet.FieldManager.ModelingElementField(name, modelType, elementTypeID);

                case DomainFieldType.DomainElementField:
                    int alternativeTypeID = dataSet.DomainDataSetType().AlternativeType(descriptor1).Id;
                    // With no active scenario (ID 0), the alternative ID passed on is 0; otherwise
                    // it is the active scenario's alternative for this alternative type.
                    IScenario scenario = dataSet.ScenarioManager.ActiveScenarioID == 0 
                        ? null 
                        : (IScenario) dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
                    
                    IDomainField domainField = (IDomainField) dataSet.FieldManager.AlternativeField(
                        name, 
                        alternativeTypeID,
                        dataSet.DomainDataSetType().DomainElementType(descriptor2).Id,
                        scenario != null ? scenario.AlternativeID(alternativeTypeID) : 0);

                    // Standard field types are returned as found. Other types are returned only if
                    // the alternative type defines a field type with this name and the element
                    // type supports it, with true passed as the second SupportsFieldType argument;
                    // otherwise null is returned.
                    if (!domainField.FieldType.IsStandardType)
                    {
                        IDomainDataSetType modelTemplate = dataSet.DomainDataSetType();
                        IAlternativeType alternativeType = modelTemplate.AlternativeType(descriptor1);
                        if (alternativeType.FieldTypeExists(name))
                        {
                            IDomainElementType domainElementType = modelTemplate.DomainElementType(descriptor2);
                            IFieldType fieldType = alternativeType.FieldType(name);
                            if (domainElementType.SupportsFieldType(fieldType.Id, true))
                            {
                                // Once support is confirmed, the field is looked up again with the
                                // same arguments.
                                return dataSet.FieldManager.AlternativeField(
                                    name,
                                    alternativeTypeID,
                                    dataSet.DomainDataSetType().DomainElementType(descriptor2).Id,
                                    scenario != null ? scenario.AlternativeID(alternativeTypeID) : 0);
                            }
                        }
                    }
                    else
                    {
                        return domainField;
                    }
                    return null;

                case DomainFieldType.SupportElementField:
                    // Support element fields are keyed by name plus the support element type's ID.
                    return dataSet.FieldManager.SupportElementField(
                        name, dataSet.DomainDataSetType().SupportElementType(descriptor1).Id);

                case DomainFieldType.ResultField:
                    var scenario1 = (IScenario) dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
                    var resultType = descriptor2;
                    // Result fields are looked up by name, numerical engine type name and result
                    // record type name.
                    return dataSet.FieldManager.ResultField(name, descriptor1, resultType);
                default:
                    // Any other DomainFieldType value throws NotSupportedException.
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Uses the same single-manager shortcut as GetCommonFields. With several managers, each
        /// field is stored under its Id, so a field seen by many managers appears only once. The
        /// last instance seen for an Id is the one kept, and output order follows Hashtable
        /// enumeration.
        /// </summary>
        private static FieldCollection GetFieldsUnionBasic(IModelingElementManager[] modelingElementManagers,
                                                            bool includeResultFields)
        {
            if (modelingElementManagers.Length == 0)
            {
                return new FieldCollection();
            }

            if (modelingElementManagers.Length == 1)
            {
                if (includeResultFields && modelingElementManagers[0] is IDomainElementManager)
                {
                    FieldCollection fields = modelingElementManagers[0].SupportedFields();
                    fields.AddRange(((IDomainElementManager) modelingElementManagers[0]).SupportedResultFields());
                    return fields;
                }
                return modelingElementManagers[0].SupportedFields();
            }

            IDictionary fieldHash = new Hashtable();
            for (int i = 0; i < modelingElementManagers.Length; i++)
            {
                FieldCollection fields = modelingElementManagers[i].SupportedFields();
                if (includeResultFields && modelingElementManagers[i] is IDomainElementManager)
                {
                    // Result fields are appended to the collection returned by SupportedFields
                    // before its fields are stored by Id.
                    fields.AddRange(((IDomainElementManager) modelingElementManagers[i]).SupportedResultFields());
                }
                for (int j = 0; j < fields.Count; j++)
                {
                    fieldHash[fields[j].Id] = fields[j];
                }
            }

            var unionFields = new FieldCollection(fieldHash.Count);
            IDictionaryEnumerator enumer = fieldHash.GetEnumerator();
            while (enumer.MoveNext())
            {
                unionFields.Add((IField) enumer.Value);
            }
            return unionFields;
        }
    }
}
