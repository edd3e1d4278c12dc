/*
 * Compares one field's values between two elements and records which fields differ. Plain fields
 * read through the delegate are compared with a comparer from comparerMap, and any that differ are
 * added to fieldsDifferent. Collection fields go from CompareCollectionField to
 * CompareCollectionFieldImpl, which calls CompareSubCollectionField for each row; that method
 * calls back into CompareCollectionFieldImpl for nested collections. Differences inside
 * collections go into fieldsDifferentMap, keyed by subfield name, with the row indices.
 * comparerMap is a cache owned by the caller and filled here as needed, so it can be reused across
 * many calls.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.ScenarioComparison.Domain.DataObjects;

namespace Syrofen.ScenarioComparison.Domain.Engine
{
	public class InMemoryFieldComparer
	{
		/// <summary>
		/// Integer fields whose name ends in "Count" are skipped. Collection fields are sent off
		/// before any comparer lookup, so the factory is never asked for a Collection comparer.
		/// </summary>
		public static void CompareField(int elementID1, int elementID2, IFieldType fldType, GetFieldDelegate fieldDelegate, Object delegateState, IDictionary<FieldDataType, IComparer> comparerMap, FieldTypeCollection fieldsDifferent, CollectionFieldDifferences fieldsDifferentMap)
		{
			FieldDataType dataType = fldType.FieldDataType();

			if ((dataType == FieldDataType.Integer )
				&& (fldType.Name.EndsWith("Count")))
			{
				// ignore the Count field
				return;
			}

            if (dataType == FieldDataType.Collection)
            {
                CompareCollectionField(elementID1, elementID2, fldType, fieldDelegate, delegateState, comparerMap, fieldsDifferentMap);
                return;
            }

			// One IField holds the values for both elements, so the same field object is read at
			// each element ID.
			IField val1 = fieldDelegate(fldType.Name, delegateState);
			Object obj1 = val1.GetValue(elementID1);
			Object obj2 = val1.GetValue(elementID2);

			// Creates the comparer on first use and stores it in the shared map, so later calls
			// with the same data type reuse it.
			if (!(comparerMap.ContainsKey(dataType)))
			{
				comparerMap.Add(dataType, FieldComparerFactory.NewComparer(dataType));
			}

            // Only a result of zero counts as equal. The comparers return -1 when just one side
            // has the expected type, for example when one value is null.
            bool areEqual = (comparerMap[dataType].Compare(obj1, obj2) == 0);
			if (!areEqual)
			{
				fieldsDifferent.Add(fldType);
			}


			// deal with Enumeration names in a special manner
			if ( areEqual
					&& (dataType == FieldDataType.Enumerated)
					&& (obj1 is Int32) )
			{
				Int32 intVal = (Int32)obj1;   // since we checked if the objects are equal - if one is an int, then the other is, too
				// The values are equal here, so both elements share the same enum member. The
				// fields listed under the first member with that value are compared recursively
				// into the same result collections. If no member matches, nothing more is
				// compared. Unequal enum values never reach this point, so their dependent fields
				// are not compared.
				foreach (IEnumeratedTypeMember enumTypeMember in fldType.GetEnumeratedTypeMembers())
				{
					if (enumTypeMember.EnumerationValue == intVal)
					{
                        foreach (IFieldType fty in enumTypeMember.FieldTypes())
                        {
                            CompareField(elementID1, elementID2, fty, fieldDelegate, delegateState, comparerMap, fieldsDifferent, fieldsDifferentMap);
                        }
						// we found it and recursed on the right field types
						break;
					}
				}
			}
		}



        /// <summary>
        /// Reads the collection manager stored in the field for each element; the cast requires
        /// that value to be an ICollectionFieldListManager. Top-level collections pass a null
        /// parent index.
        /// </summary>
        private static void CompareCollectionField(int elementID1, int elementID2, IFieldType fldType, GetFieldDelegate fieldDelegate, Object delegateState, IDictionary<FieldDataType, IComparer> comparerMap, CollectionFieldDifferences fieldsDifferentMap)
        {
            FieldDataType dataType = fldType.FieldDataType();
            if (dataType != FieldDataType.Collection)
            {
                throw new ArgumentException();
            }
            
            IField parentField = fieldDelegate(fldType.Name, delegateState);
            ICollectionFieldListManager collMgr1 = (ICollectionFieldListManager)parentField.GetValue(elementID1);
            ICollectionFieldListManager collMgr2 = (ICollectionFieldListManager)parentField.GetValue(elementID2);
            
            // If only one side is empty, comparison still goes ahead: with minCount of zero, every
            // row of the longer side is recorded as a size difference.
            if((collMgr1.Count == 0) && (collMgr2.Count == 0)){ return; } // ignore EMPTY collections

            CompareCollectionFieldImpl(fldType, collMgr1, collMgr2, comparerMap, fieldsDifferentMap, null);
        }


        /// <summary>
        /// For each subfield, rows 0 to minCount-1 are compared one by one, and rows from minCount
        /// up to maxCount are marked as different outright. For example, with counts 3 and 5, rows
        /// 0, 1 and 2 are compared, and indices 3 and 4 are added for every subfield.
        /// </summary>
        private static void CompareCollectionFieldImpl(IFieldType collectionFieldType, ICollectionFieldListManager collMgr1, ICollectionFieldListManager collMgr2, IDictionary<FieldDataType, IComparer> comparerMap, CollectionFieldDifferences fieldsDifferentMap, int? indexAtParentField)
        {
            FieldTypeCollection subFields = collectionFieldType.CollectionFieldTypes();
            int minCount = Math.Min(collMgr1.Count, collMgr2.Count);
            int maxCount = Math.Max(collMgr1.Count, collMgr2.Count);
            foreach (IFieldType subCollectionField in subFields)
            {
                for(int i=0; i < minCount; i++)
                {
                    CompareSubCollectionField(i, indexAtParentField, subCollectionField, collMgr1, collMgr2, comparerMap, fieldsDifferentMap);
                }
                if (minCount != maxCount) // we have different sized collections
                {
                    // error condition
                    if( !fieldsDifferentMap.ContainsFieldName(subCollectionField.Name))
                    {
                        fieldsDifferentMap.Add(subCollectionField.Name);
                    }
                    IList<CollectionFieldDifference> diffList = fieldsDifferentMap[subCollectionField.Name];
                    // A new CollectionFieldDifference is started only when the list is empty or
                    // its last entry has a different parent index. Indices for the same parent row
                    // are therefore grouped, as long as they arrive one after another.
                    if( (diffList.Count == 0) || (diffList[diffList.Count - 1].IndexAtParentField != indexAtParentField) )
                    {
                        diffList.Add(new CollectionFieldDifference(subCollectionField, indexAtParentField));
                    }
                    // This last entry now always matches indexAtParentField, because of the check
                    // above.
                    IList<int> intList = diffList[diffList.Count - 1].IndicesDifferent;
                    for (int i = minCount; i < maxCount; i++)
                    {
                        intList.Add(i);
                    }
                }
            }
        }

        /// <summary>
        /// Compares one subfield at a single row index in both managers. The caller guarantees the
        /// index is below both counts.
        /// </summary>
        private static void CompareSubCollectionField(int index, int? indexAtParentField, IFieldType subCollectionFieldType, ICollectionFieldListManager collMgr1, ICollectionFieldListManager collMgr2, IDictionary<FieldDataType, IComparer> comparerMap, CollectionFieldDifferences fieldsDifferentMap)
        {
            FieldDataType dataType = subCollectionFieldType.FieldDataType();
            if ((dataType == FieldDataType.Integer )
				&& (subCollectionFieldType.Name.EndsWith("Count")))
			{
				// ignore the Count field
				return;
			}

            // get its value
            IField fld1 = collMgr1.Field(subCollectionFieldType.Name);
            IField fld2 = collMgr2.Field(subCollectionFieldType.Name);
            
            Object val1 = fld1.GetValue(index);
            Object val2 = fld2.GetValue(index);


            // A nested collection recurses with this row's index as its parent index. Deeper
            // differences are labelled only by their immediate parent row.
            if (dataType == FieldDataType.Collection)
            {
                ICollectionFieldListManager submgr1 = (ICollectionFieldListManager)val1;
                ICollectionFieldListManager submgr2 = (ICollectionFieldListManager)val2;

                CompareCollectionFieldImpl(subCollectionFieldType, submgr1, submgr2, comparerMap, fieldsDifferentMap, index);
                return;
            }


            if (!(comparerMap.ContainsKey(dataType)))
			{
				comparerMap.Add(dataType, FieldComparerFactory.NewComparer(dataType));
			}

			bool valsEqual = (comparerMap[dataType].Compare(val1, val2) == 0);
			if (!valsEqual)
			{
                if (!fieldsDifferentMap.ContainsFieldName(subCollectionFieldType.Name))
                {
                    fieldsDifferentMap.Add(subCollectionFieldType.Name);
                }
                IList<CollectionFieldDifference> diffList = fieldsDifferentMap[subCollectionFieldType.Name];
                // Groups entries by parent index in the same way as the size-difference path in
                // CompareCollectionFieldImpl.
                if( (diffList.Count == 0) || (diffList[diffList.Count - 1].IndexAtParentField != indexAtParentField) )
                {
                    diffList.Add(new CollectionFieldDifference(subCollectionFieldType, indexAtParentField));
                }
                diffList[diffList.Count - 1].IndicesDifferent.Add(index);
			}

			// deal with Enumeration names in a special manner
			if ( valsEqual
					&& (dataType == FieldDataType.Enumerated)
					&& (val1 is Int32) )
			{
				Int32 intVal = (Int32)val1;   // since we checked if the objects are equal - if one is an int, then the other is, too
				// Handles equal enum values as in CompareField, but dependent fields are looked up
				// by name in the same row managers.
				foreach (IEnumeratedTypeMember enumTypeMember in subCollectionFieldType.GetEnumeratedTypeMembers())
				{
					if (enumTypeMember.EnumerationValue == intVal)
					{
                        foreach (IFieldType fty in enumTypeMember.FieldTypes())
                        {
                            CompareSubCollectionField(index, indexAtParentField, fty, collMgr1, collMgr2, comparerMap, fieldsDifferentMap);
                        }
						// we found it and recursed on the right field types
						break;
					}
				}
			}
        }


		
		
	}


}
