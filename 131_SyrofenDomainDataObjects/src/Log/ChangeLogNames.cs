/*
 * Constant names and positions used by change logging. They cover table names, the action strings
 * recorded for element and alternative changes, and the column names and zero-based column indexes
 * of the edit table. A loader contract takes one row as an object array.
 */
using Syrofen.Support.Support;
using System;

namespace Syrofen.Domain.DataObjects.Log
{
    public struct ChangeLogFieldNames
    {
        public const string AlternativeParentID = "AlternativeParentID";
    }
    /// <summary>
    /// The constant ExtendedEditTable holds the value ExtendedEdits, so search by the value when
    /// matching stored table names.
    /// </summary>
    public struct ChangeLogTableNames
    {
        public const string ChangeLog = "ChangeLog";
        public const string HMIChangeTracking = "HMIChangeTracking";
        public const string ExtendedEditTable = "ExtendedEdits";
        public const string VersionTable = "SchemaVersion";
    }
    /// <summary>
    /// The element actions are paired with Alternative-prefixed forms. Only the alternative set
    /// adds ParentChanged, Merged and Duplicated, and TrackingTurnedOff has no alternative
    /// counterpart.
    /// </summary>
    public struct DomainElementChangeLogActions
    {
        public const string Added = "Added";
        public const string Deleted = "Deleted";
        public const string Restored = "Restored";
        public const string Modified = "Modified";
        public const string TrackingTurnedOff = "TrackingTurnedOff";
        public const string AlternativeAdded = "AlternativeAdded";
        public const string AlternativeDeleted = "AlternativeDeleted";
        public const string AlternativeRestored = "AlternativeRestored";
        public const string AlternativeModified = "AlternativeModified";
        public const string AlternativeParentChanged = "AlternativeParentChanged";
        public const string AlternativeMerged = "AlternativeMerged";
        public const string AlternativeDuplicated = "AlternativeDuplicated";
    }
    /// <summary>
    /// Indexes are zero-based and contiguous from 0 to 19, so a row laid out in this order has
    /// twenty entries. For example, ElementID is read at position 5 and SmartLabel at 18.
    /// </summary>
    public struct EditTableColumnIndex
    {
        public const int ID = 0;
        public const int TimeStamp = 1;
        public const int ChangeType = 2;
        public const int User = 3;
        public const int ElementTypeID = 4;
        public const int ElementID = 5;
        public const int Field = 6;
        public const int NewValue = 7;
        public const int Context = 8;
        public const int ScenarioID = 9;
        public const int AlternativeTypeID = 10;
        public const int AlternativeID = 11;
        public const int ElementLabel = 12;
        public const int ScenarioLabel = 13;
        public const int ElementTypeLabel = 14;
        public const int AlternativeTypeLabel = 15;
        public const int AlternativeLabel = 16;
        public const int FieldLabel = 17;
        public const int SmartLabel = 18;
        public const int ContextLabel = 19;
    }
    /// <summary>
    /// There is a name for every index constant except SmartLabel. The names are declared in a
    /// different order from the indexes, so their order here says nothing about column position.
    /// </summary>
    public struct EditTableColumnNames
    {
        public const string ID = "ID";
        public const string TimeStamp = "TimeStamp";
        public const string User = "User";
        public const string Field = "Field";
        public const string ScenarioID = "ScenarioID";
        public const string AlternativeID = "AlternativeID";
        public const string AlternativeTypeID = "AlternativeTypeID";
        public const string ChangeType = "ChangeType";
        public const string ElementID = "ElementID";
        public const string ElementTypeID = "ElementTypeID";
        public const string NewValue = "NewValue";
        public const string Context = "Context";
        public const string ElementLabel = "ElementLabel";
        public const string ScenarioLabel = "ScenarioLabel";
        public const string AlternativeTypeLabel = "AlternativeTypeLabel";
        public const string AlternativeLabel = "AlternativeLabel";
        public const string ElementTypeLabel = "ElementTypeLabel";
        public const string FieldLabel = "FieldLabel";
        public const string ContextLabel = "ContextLabel";
    }
    /// <summary>
    /// Takes one row as an untyped object array and returns nothing, so whatever the loader builds
    /// stays inside the implementer.
    /// </summary>
    public interface IDomainElementChangeLogDataRowLoader
    {
        void LoadDataRow(Object[] values);
    }
}
