/*
 * Writes calibrator target values into a collection field that is keyed by calibration project
 * snapshot. Each SetValue call fetches the snapshot's collection, appends one row, and fills that
 * row's target column, domain element ID column and up to two optional enumeration columns. It
 * then assigns the edited collection back to the snapshot. The column names and fixed enumeration
 * values are supplied to the constructor, and the columns are found by name in the collection's
 * list manager on every call.
 */
using System;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Water
{
    /// <summary>
    /// Each instance describes one target attribute: the collection to write to, the name of the
    /// target column, and two optional name/value pairs for enumeration columns that are stamped
    /// onto every row it adds.
    /// </summary>
    public class CalibratorTargetAttributeFieldData : ICalibratorAttributeFieldData
    {
        public CalibratorTargetAttributeFieldData(ICollectionField collectionField, string calibratorTargetFieldName, string associatedEnumerationName_1, int associatedEnumerationValue_1, string associatedEnumerationName_2, int associatedEnumerationValue_2)
        {
            CollectionField = collectionField;
            CalibratorTargetFieldName = calibratorTargetFieldName;
            AssociatedEnumerationName_1 = associatedEnumerationName_1;
            AssociatedEnumerationValue_1 = associatedEnumerationValue_1;
            AssociatedEnumerationName_2 = associatedEnumerationName_2;
            AssociatedEnumerationValue_2 = associatedEnumerationValue_2;
        }

        public void SetValue(int calibrationProjectSnapshotId, double value, int domainElementId)
        {
            // The as-cast yields null if the snapshot's value is not a list manager, and the Add
            // call on the next line would then throw.
            ICollectionFieldListManager collectionFieldListManager = CollectionField.GetValue(calibrationProjectSnapshotId) as ICollectionFieldListManager;

            // Add returns the id of the new row, and every column below is written at that id.
            // Each call therefore adds a new row and never updates an existing one.
            int rowId = collectionFieldListManager.Add();

            //Set the target Field.
            IEditField targetField = GetCalibratorTargetField(collectionFieldListManager);
            // Enumerated target columns take an int, so the double is converted with
            // Convert.ToInt32, which rounds to the nearest integer with ties going to the even
            // number: 2.5 becomes 2 and 3.5 becomes 4. Every other column receives the double
            // unchanged.
            if (targetField is DomainElementEnumeratedFieldBase)
            {
                targetField.SetValue(rowId, Convert.ToInt32(value));
            }
            else
            {
                targetField.SetValue(rowId, value);
            }

            // The element ID column is named after the collection plus the suffix
            // "_DomainElementID", for example "Targets_DomainElementID" for a collection named
            // "Targets".
            GetDomainElementIDField(collectionFieldListManager).SetValue(rowId, domainElementId);

            //Set the 2 Enumeration Fields
            IEditField associatedField = GetAssociatedEnumerationField_1(collectionFieldListManager);
            // A blank enumeration name makes the getter return null, so that column is skipped.
            if (associatedField != null)
            {
                associatedField.SetValue(rowId, AssociatedEnumerationValue_1);
            }

            associatedField = GetAssociatedEnumerationField_2(collectionFieldListManager);
            if (associatedField != null)
            {
                associatedField.SetValue(rowId, AssociatedEnumerationValue_2);
            }

            IEditField collectionIEditField = CollectionField as IEditField;
            // The edited list manager is assigned back to the snapshot's collection value after
            // all the columns have been set.
            collectionIEditField.SetValue(calibrationProjectSnapshotId, collectionFieldListManager);
        }

        /// <summary>
        /// Returns the target column's storage unit, or UnitlessUnit when the column is not
        /// unitized, so callers can tell which unit SetValue's raw double is taken to be in.
        /// </summary>
        public UnitConversionManager.UnitIndex GetCalibratorTargetFieldUnitIndex(int calibrationProjectSnapshotId)
        {
            ICollectionFieldListManager collectionFieldListManager = CollectionField.GetValue(calibrationProjectSnapshotId) as ICollectionFieldListManager;

            IEditField targetField = GetCalibratorTargetField(collectionFieldListManager);

            if (targetField is IUnitizedField)
            {
                return (targetField as IUnitizedField).StorageUnitIndex;
            }
            else
            {
                return UnitConversionManager.UnitIndex.UnitlessUnit;
            }
        }

        private IEditField GetCalibratorTargetField(ICollectionFieldListManager collectionFieldListManager)
        {
            return collectionFieldListManager.Field(CalibratorTargetFieldName) as IEditField;
        }

        public IEditField GetDomainElementIDField(ICollectionFieldListManager collectionFieldListManager)
        {
            return collectionFieldListManager.Field(CollectionField.Name + "_DomainElementID") as IEditField;
        }

        /// <summary>
        /// Both getters return null for a blank name, and also for a name that is not an editable
        /// column of the collection.
        /// </summary>
        public IEditField GetAssociatedEnumerationField_1(ICollectionFieldListManager collectionFieldListManager)
        {
            if (StringLibrary.IsBlank(AssociatedEnumerationName_1))
            {
                return null;
            }
            return collectionFieldListManager.Field(AssociatedEnumerationName_1) as IEditField;
        }

        public IEditField GetAssociatedEnumerationField_2(ICollectionFieldListManager collectionFieldListManager)
        {
            if (StringLibrary.IsBlank(AssociatedEnumerationName_2))
            {
                return null;
            }
            return collectionFieldListManager.Field(AssociatedEnumerationName_2) as IEditField;
        }

        private ICollectionField CollectionField
        {
            get;
            set;
        }

        private string CalibratorTargetFieldName
        {
            get;
            set;
        }

        private string AssociatedEnumerationName_1
        {
            get;
            set;
        }

        private string AssociatedEnumerationName_2
        {
            get;
            set;
        }

        private int AssociatedEnumerationValue_1
        {
            get;
            set;
        }

        private int AssociatedEnumerationValue_2
        {
            get;
            set;
        }
    }
}
