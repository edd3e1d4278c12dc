/*
 * Copies field values from one element to another by matching fields by name. SynchronizeFields
 * indexes both field collections by name. For each source field whose same-named target is an
 * IEditField, it calls SynchronizeField, which requires equal data types and then copies a plain
 * value, a unitized value in the source's working unit, or a whole collection. Collection fields
 * recurse: the target list is emptied, one member is added per source member, and
 * SynchronizeFields runs on each member pair, with member indexes standing in as ids.
 */
using System;
using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects
{
	public sealed class FieldSynchronizationLibrary
	{
		#region Public methods and properties
		public static void SynchronizeFields(int sourceId, FieldCollection sourceFields, int targetId, FieldCollection targetFields)
		{
			// build a collection of the source field names for easier processing
			System.Collections.IDictionary sourceFieldsDictionary = new System.Collections.Hashtable();
			for (int i = 0; i < sourceFields.Count; i++)
			{
				IField sourceField = sourceFields[i];
				// A later field with the same name overwrites an earlier one, so only the last
				// field per name is used for lookups.
				sourceFieldsDictionary[sourceField.Name] = sourceField;
			}

			System.Collections.IDictionary targetFieldsDictionary = new System.Collections.Hashtable();

			for (int i = 0; i < targetFields.Count; i++)
			{
				IField targetField = targetFields[i];
				targetFieldsDictionary[targetField.Name] = targetField;
			}

			for (int i = 0; i < sourceFields.Count; i++)
			{
				IField sourceField = sourceFields[i];
				// Hashtable returns null for a missing key, so source fields with no same-named
				// target are skipped, and target fields with no source are left untouched.
				if (targetFieldsDictionary[sourceField.Name] != null)
				{
					// Collection Count fields are skipped here and copied only alongside their collection
					// field.
					if (!IsCollectionCountField(sourceField.Name, sourceFieldsDictionary))
					{
						if (sourceField.FieldDataType == FieldDataType.Collection)
						{
							// For example, a collection field named Items pairs with a count field
							// named ItemsCount.
							string collectionCountFieldName = sourceField.Name + "Count";
							// The count is copied before the collection, only when both are writable on
							// the target; a collection without a matching Count field on the source fails here.
							if (targetFieldsDictionary[sourceField.Name] is IEditField && targetFieldsDictionary[collectionCountFieldName] is IEditField)
							{
								SynchronizeField(sourceId, (IField)sourceFieldsDictionary[collectionCountFieldName], targetId, (IEditField)targetFieldsDictionary[collectionCountFieldName]);
							}
						}
						if (targetFieldsDictionary[sourceField.Name] is IEditField)
						{
							SynchronizeField(sourceId, sourceField, targetId, (IEditField)targetFieldsDictionary[sourceField.Name]);
						}
					}
				}
			}
		}

		private static void SynchronizeField(int sourceId, IField sourceField, int targetId, IEditField targetField)
		{
			// Mismatched data types throw an ApplicationException with localized text; no
			// conversion is attempted.
			if (sourceField.FieldDataType != targetField.FieldDataType)
			{
				throw new ApplicationException(TextManager.Current["ex_CannotSynchronizeFieldsWithDifferentFieldDataTypes"]);
			}

			if (sourceField.FieldDataType == FieldDataType.Collection)
			{
				SynchronizeCollectionField(sourceId, sourceField, targetId, targetField);
			}
			else if (sourceField is IUnitizedField)
			{
				IUnitizedField sourceUnitizedField = (IUnitizedField)sourceField;
				IUnitizedField targetUnitizedField = (IUnitizedField)targetField;

				// The target's working unit is switched to the source's so the value is written in
				// the unit it was read in. It is then restored, so the target field's working unit
				// is the same after the copy as before.
				Syrofen.Support.Units.UnitConversionManager.UnitIndex previousTargetUnitIndex = targetUnitizedField.WorkingUnitIndex;
				targetUnitizedField.WorkingUnitIndex = sourceUnitizedField.WorkingUnitIndex;
				targetField.SetValue(targetId, sourceUnitizedField.GetValue(sourceId));
				targetUnitizedField.WorkingUnitIndex = previousTargetUnitIndex;
			}
			else
			{
				targetField.SetValue(targetId, sourceField.GetValue(sourceId));
			}
		}

		private static bool IsCollectionCountField(string fieldName, System.Collections.IDictionary fieldsDictionary)
		{
			// For example, ItemsCount is cut to Items, and the result is true only if Items is in
			// the same dictionary and is a Collection field; names not ending in Count are never
			// count fields.
			if (!fieldName.EndsWith("Count"))
			{
				return false;
			}
			IField collectionField = fieldsDictionary[fieldName.Substring(0, fieldName.Length - "Count".Length)] as IField;
			return collectionField != null && collectionField.FieldDataType == FieldDataType.Collection;
		}

		private static void SynchronizeCollectionField(int sourceId, IField sourceField, int targetId, IEditField targetField)
		{
			// Collection field values are list managers, and each list manager supplies the fields
			// of its members through SupportedFields.
			ICollectionFieldListManager sourceListManager = (ICollectionFieldListManager)sourceField.GetValue(sourceId);
			FieldCollection sourceCollectionFields = sourceListManager.SupportedFields();

			ICollectionFieldListManager targetListManager = (ICollectionFieldListManager)targetField.GetValue(targetId);
			FieldCollection targetCollectionFields = targetListManager.SupportedFields();

			// delete any existing collection members (should not be any)
			while (targetListManager.Count > 0)
			{
				targetListManager.Delete(0);
			}

			// transfer collection contents from source to target
			for (int sourceObjectCollectionMemberIndex = 0; sourceObjectCollectionMemberIndex < sourceListManager.Count; sourceObjectCollectionMemberIndex++)
			{
				// Add returns the new member's index, which becomes the target id in the nested
				// call, just as the loop index is the source id.
				int targetObjectCollectionMemberIndex = targetListManager.Add();
				FieldSynchronizationLibrary.SynchronizeFields(sourceObjectCollectionMemberIndex, sourceCollectionFields, targetObjectCollectionMemberIndex, targetCollectionFields);
			}

			// The filled list manager is set back on the target field for the target element.
			targetField.SetValue(targetId, targetListManager);
		}

		#region Constructors
		private FieldSynchronizationLibrary()
		{
		}
		#endregion
		#endregion //properties and methods
	}
}
