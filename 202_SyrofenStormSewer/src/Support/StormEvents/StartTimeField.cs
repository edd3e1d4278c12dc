/*
 * Exposes one start time, stored as a double in seconds, through the IField, IEditField and
 * IUnitizedField interfaces. Every element ID shares that one value: SetValue overwrites it, and
 * GetValue, GetDoubleValue and both GetValues overloads return it whatever ID is passed. The label
 * and category texts come from the text manager. The Notes, Label, Category and WorkingUnitIndex
 * setters ignore their input.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.StormSewer.Support.StormEvents
{
	public class StartTimeField : IField, IEditField, IUnitizedField
	{
        #region Private Member(s)

        private double m_doubleStartTime;

        #endregion
		
        #region Construtor(s)

        public StartTimeField()
        {
        }

        #endregion

        #region Public Method(s)

        /// <summary>
        /// The id argument is ignored. Every ID reads the same stored value, which is 0 until
        /// SetValue is called.
        /// </summary>
        public object GetValue(int id)
        {
            return m_doubleStartTime;
        }

        public double GetDoubleValue(int id)
        {
            return m_doubleStartTime;
        }

        /// <summary>
        /// Returns a one-entry table keyed by this field's Id, not by the requested IDs. The ids
        /// argument is not read.
        /// </summary>
        public IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary dictionary;

            dictionary = new System.Collections.Hashtable(1);
            dictionary.Add(this.Id, m_doubleStartTime);

            return dictionary;
        }

        public IDictionary GetValues()
        {
            IDictionary dictionary;

            dictionary = new System.Collections.Hashtable(1);
            dictionary.Add(this.Id, m_doubleStartTime);

            return dictionary;
        }

        /// <summary>
        /// Bulk setting is not supported, so callers must use SetValue.
        /// </summary>
        public void SetValues(SetValuesOperation operation, object value)
        {
            throw new NotSupportedException("Unsupported method: SetValues");
        }

        /// <summary>
        /// Sets the value for the <see cref="StartTimeField"/>.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="value"></param>
        public void SetValue(int id, object value)
        {
            // The unboxing cast needs a boxed double; a boxed int or float throws
            // InvalidCastException.
            m_doubleStartTime = (double)value;
        }

        #endregion
		
        #region Public Property(s)

        public int Id
        {
            get { return 88; }
        }

        public string Notes
        {
            get { return string.Empty; }
            set { }
        }

        public string Name
        {
            get { return "StartTimeField"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }

        public string Label
        {
            get { return TextManager.Current["StartTimeField"]; }
            set { }
        }

        public string Category
        {
            get { return TextManager.Current["domainStandardFieldsCategory"]; }
            set { }
        }

        public object DefaultValue
        {
            get { return 0.0; }
        }

        /// <summary>
        /// The working and storage units are both seconds and the setter is ignored, so no unit
        /// conversion applies to this field.
        /// </summary>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return UnitConversionManager.UnitIndex.Seconds; }
            set { }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return UnitConversionManager.UnitIndex.Seconds; }
        }

        #endregion

    }
}
