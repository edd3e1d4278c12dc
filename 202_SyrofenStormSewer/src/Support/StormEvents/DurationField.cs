using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// Represents a FrequencyElement which is a duration and an associated frequency. 
    /// </summary>
    public class DurationField : IField, IEditField, IUnitizedField 

    {
        #region Fields

        /// <summary>
        /// Holds one value only; every id reads and writes the same number.
        /// </summary>
        private double m_doubleDurationHours;

        #endregion // Fields

        #region IDFCurveExField Members

        /// <summary>
        /// Initializes a new instance of the DurationField class.
        /// </summary>
        public DurationField()
        {
        }

        ///<summary>
        ///Gets a value from the field.  Uses IDs to allow users to access rows of data in no particular order.
        ///</summary>
        ///<param name="id">A unique identifier used to access the data.  Rows in a data table.</param>
        ///<returns>A value from the field.</returns>
        public object GetValue(int id)
        {
            // The id is ignored because the field stores a single value.
            return m_doubleDurationHours;
        }
        public double GetDoubleValue(int id)
        {
            return m_doubleDurationHours;
        }

        ///<summary> 
        ///Returns a dictionary of ids and the corresponding values.
        ///</summary>        
        ///<param name="ids">An list of IDs to compare.</param> 
        ///<returns>returns a dictionary of ids and the corresponding values.</returns> 
        public IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary dict = new Hashtable(1);
            // The single value is keyed by the fixed Id, not by the requested ids, so the result
            // always has one entry.
            dict.Add(Id, m_doubleDurationHours);
            return dict;
        }
        ///<summary>
        /// Returns a dictionary of ids and the corresponding values.
        ///</summary>
        ///<returns>returns a dictionary of ids and the corresponding values.</returns>
        public IDictionary GetValues()
        {
            // Same single entry as the overload above.
            IDictionary dict = new Hashtable(1);
            dict.Add(Id, m_doubleDurationHours);
            return dict;
        }
        ///<summary>
        ///Performs a variety of write operations on the field affecting all dependent values appropriately.
        ///</summary>
        ///<param name="operation">The SetValuesOperation</param>
        ///<param name="value">A arbitrary value.</param>        
        public void SetValues(SetValuesOperation operation, object value)
        {
            // Bulk writes are not available; only SetValue changes the stored duration.
            throw new System.NotSupportedException("method not supported: SetValues");
        }

        public void SetValue(int id, object value)
        {
            // The unboxing cast requires a boxed double; an int or a null value throws, and any id
            // overwrites the one value.
            m_doubleDurationHours = (double)value;
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        public int Id
        {
            // A fixed id, also used as the dictionary key in GetValues.
            get { return 88; }
        }        

        /// <summary>
        /// Gets or sets the notes.
        /// </summary>
        public string Notes
        {
            get { return string.Empty; }
            set { }
        }

        ///<summary>
        ///Gets the name.  Used to access FieldDataType in the column collection.
        ///</summary>
        public string Name
        {
            // This name is also the key used to look up the label text.
            get { return "DurationField"; }
        }

        /// <summary>
        /// Gets the field's data type.
        /// </summary>
        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        public string Label
        {
            get { return TextManager.Current[Name]; }
            set { }
        }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        public string Category
        {
            get { return TextManager.Current["domainStandardFieldsCategory"]; }
            set { }
        }

        /// <summary>
        /// Gets or sets the field's default value.
        /// </summary>
        public object DefaultValue
        {
            get { return 0.0d; }
        }

        public Syrofen.Support.Units.UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            // Working and storage units are both the IDF time unit, and the setter is ignored, so
            // no conversion happens.
            get { return Syrofen.Support.Units.UnitConversionManager.UnitIndex.Minutes; }
            set { }
        }

        public Syrofen.Support.Units.UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return Syrofen.Support.Units.UnitConversionManager.UnitIndex.Minutes; }
        }
        #endregion // IDFCurveExField Members
    }
}
