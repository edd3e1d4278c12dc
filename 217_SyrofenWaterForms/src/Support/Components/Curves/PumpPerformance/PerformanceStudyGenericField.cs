/*
 * Provides an in-memory field with one value that stands for every element id, for settings kept
 * outside the data set. The constructor sets the id, name, data type and default, and the value
 * starts at the default. SetValue(null) puts the value back to the default, and any other object
 * is stored unchecked. The bulk members throw NotSupportedException, Label comes from TextManager
 * by name, and Notes and Category are empty with setters that discard writes.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance
{
    /// <summary>
    /// Used as a place holder for fields that do not exist in the typical UI structure.
    /// </summary>
    public class PerformanceStudyGenericField : IEditField
    {
        #region Constructor
        public PerformanceStudyGenericField(int id, string name, FieldDataType fieldDataType, object defaultValue)
        {
            Id = id;
            Name = name;
            FieldDataType = fieldDataType;
            DefaultValue = defaultValue;
            // Starting at the default lets GetValue return something before any SetValue.
            Value = DefaultValue;
        }
        #endregion
        #region IEditField Members

        public object GetValue(int id)
        {
            // The id argument is ignored; one value serves every id.
            return Value;
        }

        public IDictionary GetValues()
        {
            throw new NotSupportedException();
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            throw new NotSupportedException();
        }

        public void SetValue(int id, object value)
        {
            // A null write brings back the constructor's default; for example, the
            // NumberOfIntervals field goes back to 10.
            if (value == null)
            {
                Value = DefaultValue;
                return;
            }
            Value = value;
        }

        public void SetValues(SetValuesOperation operation, object value)
        {
            throw new NotSupportedException();
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public string Label
        {
            get
            {
                return TextManager.Current[Name];
            }
            set
            {
            }
        }

        public string Notes
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }

        public string Category
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }

        public Syrofen.Support.Support.FieldDataType FieldDataType { get; private set; }

        public object DefaultValue { get; private set; }

        /// <summary>
        /// Protected so that a derived field can read the same stored object directly.
        /// </summary>
        protected object Value { get; set; }
        #endregion
    }
}
