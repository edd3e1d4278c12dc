namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System;
    using Bentley.EngineeringContent.Schema;
    using Bentley.EngineeringContent.Geometry;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.ECObjects;
    using Bentley.Ogc.Geometry;
    using Bentley.Collections;

    // A DataRow for objects from a table
    /// <summary>
    /// IDataRow represents an object of a class definition.
    /// </summary>
    public interface IECDataRow : ICloneable, IECDump, IExtendable
    {
        /// <summary>
        /// Get the row's "row definition".
        /// </summary>
        /// <returns><see cref="Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECDataRowDefinition">IECDataRowDefinition</see></returns>
        IECDataRowDefinition RowDefinition { get; }

        /// <summary>
        /// Returns whether the column contains a NULL value.
        /// </summary>
        /// <param name="columnName">The column name to test.</param>
        /// <returns>True if the column is NULL, false otherwise.</returns>
        bool IsNull(string columnName);

        /// <summary>
        /// Returns whether the column contains a NULL value.
        /// </summary>
        /// <param name="columnIndex">The column index to test.</param>
        /// <returns>True if the column is NULL, false otherwise.</returns>
        bool IsNull(int columnIndex);

        /// <summary>
        /// Set the column to NULL.
        /// </summary>
        /// <param name="columnName">The column name</param>
        void SetToNull(string columnName);

        /// <summary>
        /// Set the column to NULL.
        /// </summary>
        /// <param name="columnIndex">The column index</param>
        void SetToNull(int columnIndex);

        // Value Getters
        /// <summary>
        /// gets the integer value of a property as a raw value
        /// </summary>
        /// <param name="columnName">The column name</param>
        /// <returns>The raw (non null) value or throws an exception.</returns>
        int GetInteger(string columnName);

        /// <summary>
        /// gets the integer value of a property as a raw value
        /// </summary>
        /// <param name="columnIndex">The column index</param>
        /// <returns>The raw (non null) value or throws an exception.</returns>
        int GetInteger(int columnIndex);

        /// <summary>
        /// Set the integer value of a property as a raw value
        /// </summary>
        /// <param name="columnName">The column name</param>
        /// <param name="newValue">The new raw value</param>
        void SetInteger(string columnName, int newValue);

        /// <summary>
        /// Set the integer value of a property as a raw value
        /// </summary>
        /// <param name="columnIndex">The column index</param>
        /// <param name="newValue">The new raw value</param>
        void SetInteger(int columnIndex, int newValue);

        /// <summary>
        /// gets the double value of a property as a raw value
        /// </summary>
        /// <param name="columnName">The column name</param>
        /// <returns>The raw (non null) value or throws an exception.</returns>
        double GetDouble(string columnName);

        /// <summary>
        /// gets the double value of a property as a raw value
        /// </summary>
        /// <param name="columnIndex">The column index</param>
        /// <returns>The raw (non null) value or throws an exception.</returns>
        double GetDouble(int columnIndex);

        /// <summary>
        /// Set the double value of a property as a raw value
        /// </summary>
        /// <param name="columnName">The column name</param>
        /// <param name="newValue">The new raw value</param>
        void SetDouble(string columnName, double newValue);

        /// <summary>
        /// Set the double value of a property as a raw value
        /// </summary>
        /// <param name="columnIndex">The column index</param>
        /// <param name="newValue">The new raw value</param>
        void SetDouble(int columnIndex, double newValue);

        /// <summary>
        /// gets the string value of a property as a raw value
        /// </summary>
        /// <param name="columnName">The column name to test.</param>
        /// <returns>The raw (non null) value or throws an exception.</returns>
        string GetString(string columnName);

        /// <summary>
        /// gets the string value of a property as a raw value
        /// </summary>
        /// <param name="columnIndex">The column index to test.</param>
        /// <returns>The raw (non null) value or throws an exception.</returns>
        string GetString(int columnIndex);

        /// <summary>
        /// Set the string value of a property as a raw value
        /// </summary>
        /// <param name="columnName">The column name</param>
        /// <param name="newValue">The new raw value</param>
        void SetString(string columnName, string newValue);

        /// <summary>
        /// Set the string value of a property as a raw value
        /// </summary>
        /// <param name="columnIndex">The column index</param>
        /// <param name="newValue">The new raw value</param>
        void SetString(int columnIndex, string newValue);

        /// <summary>
        /// gets the date value of a property as a raw value
        /// </summary>
        /// <param name="columnName">The column name to test.</param>
        /// <returns>The raw (non null) value or throws an exception.</returns>
        DateTime GetDate(string columnName);

        /// <summary>
        /// gets the date value of a property as a raw value
        /// </summary>
        /// <param name="columnIndex">The column index to test.</param>
        /// <returns>The raw (non null) value or throws an exception.</returns>
        DateTime GetDate(int columnIndex);

        /// <summary>
        /// Set the date value of a property as a raw value
        /// </summary>
        /// <param name="columnName">The column name</param>
        /// <param name="newValue">The new raw value</param>
        void SetDate(string columnName, DateTime newValue);

        /// <summary>
        /// Set the date value of a property as a raw value
        /// </summary>
        /// <param name="columnIndex">The column index</param>
        /// <param name="newValue">The new raw value</param>
        void SetDate(int columnIndex, DateTime newValue);

        /// <summary>
        /// gets the geometry value of a property as a raw value
        /// </summary>
        /// <param name="columnName">The column name to test.</param>
        /// <returns>The raw (non null) value or throws an exception.</returns>
        IOgcGeometry GetGeometry(string columnName);

        /// <summary>
        /// gets the geometry value of a property as a raw value
        /// </summary>
        /// <param name="columnIndex">The column index to test.</param>
        /// <returns>The raw (non null) value or throws an exception.</returns>
        IOgcGeometry GetGeometry(int columnIndex);

        /// <summary>
        /// Set the geometry value of a property as a raw value
        /// </summary>
        /// <param name="columnName">The column name</param>
        /// <param name="newValue">The new raw value</param>
        void SetGeometry(string columnName, IOgcGeometry newValue);

        /// <summary>
        /// Set the geometry value of a property as a raw value
        /// </summary>
        /// <param name="columnIndex">The column index</param>
        /// <param name="newValue">The new raw value</param>
        void SetGeometry(int columnIndex, IOgcGeometry newValue);
        /// <summary>
        /// gets the time period value of a property as a raw value
        /// </summary>
        /// <param name="columnName">The column name to test.</param>
        /// <returns>The raw (non null) value or throws an exception.</returns>
        ECValidTimePeriodValue GetTimePeriod(string columnName);

        /// <summary>
        /// gets the time period value of a property as a raw value
        /// </summary>
        /// <param name="columnIndex">The column index to test.</param>
        /// <returns>The raw (non null) value or throws an exception.</returns>
        ECValidTimePeriodValue GetTimePeriod(int columnIndex);

        /// <summary>
        /// Set the time period value of a property as a raw value
        /// </summary>
        /// <param name="columnName">The column name</param>
        /// <param name="timePeriod">The new raw value</param>
        void SetTimePeriod(string columnName, ECValidTimePeriodValue timePeriod);

        /// <summary>
        /// Set the time period value of a property as a raw value
        /// </summary>
        /// <param name="columnIndex">The column index</param>
        /// <param name="timePeriod">The new raw value</param>
        void SetTimePeriod(int columnIndex, ECValidTimePeriodValue timePeriod);

        /// <summary>
        /// Gets appropriately typed value for the destination value type
        /// </summary>
        /// <param name="columnName">column name</param>
        /// <returns>The converted native value</returns>
        object Get(string columnName);

        /// <summary>
        /// Gets appropriately typed value for the destination value type
        /// </summary>
        /// <param name="columnIndex">column index</param>
        /// <returns>The converted native value</returns>
        object Get(int columnIndex);

        /// <summary>
        /// Set appropriately typed value for the destination value type
        /// </summary>
        /// <param name="columnIndex">column index</param>
        /// <param name="nativeValue">The native value</param>
        void Set(int columnIndex, object nativeValue);

        /// <summary>
        /// Set appropriately typed value for the destination value type
        /// </summary>
        /// <param name="columnName">column name</param>
        /// <param name="nativeValue">The native value</param>
        void Set(string columnName, object nativeValue);

        /// <summary>
        /// Gets appropriately typed array for the destination value type
        /// </summary>
        /// <param name="columnName">column name</param>
        /// <returns>The converted native value</returns>
        Array GetArray(string columnName);

        /// <summary>
        /// Gets appropriately typed array for the destination value type
        /// </summary>
        /// <param name="columnIndex">column index</param>
        /// <returns>The converted native value</returns>
        Array GetArray(int columnIndex);

        /// <summary>
        /// Set appropriately typed array for the destination value type
        /// </summary>
        /// <param name="columnIndex">column index</param>
        /// <param name="nativeValue">The native value</param>
        void SetArray(int columnIndex, Array nativeValue);

        /// <summary>
        /// Set appropriately typed array for the destination value type
        /// </summary>
        /// <param name="columnName">column name</param>
        /// <param name="nativeValue">The native value</param>
        void SetArray(string columnName, Array nativeValue);

        /// <summary>
        /// Performs a standard deep clone of a data row. Notably, the returned row can have
        /// its properties set even if the original backing instance was read-only (i.e. allowed
        /// editing is false) This ignores the usual behavior of a clone -> because this clone will
        /// not be persisted as would be the default assummption when clone current() e.g in AttributeCursor.
        /// </summary>
        /// <returns>An identical copy of the row and set-able properties.</returns>
        new IECDataRow Clone();
    }
}
