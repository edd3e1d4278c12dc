/*
 * Stores per-ID doubles in a dictionary, and separately stores a whole double array given to
 * SetValues and returned by GetResultValue. The identity members return fixed values: ID 0, an
 * empty name, notes and category, Real data type and a default of 0. The working and storage unit
 * indexes are only held for callers.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics
{
	public class StatisticsValueGraphField : IUnitizedField, IEditField
	{
		/// <summary>
		/// Keyed by element ID and written only by SetValue; the constructor's count is a capacity
		/// hint, not a limit.
		/// </summary>
		private IDictionary<int, double> m_value;
		private int m_intLastId;
        /// <summary>
        /// Unrelated to m_value; it stays null until SetValues receives a double[].
        /// </summary>
        private double[] m_doubleValue;
        private UnitConversionManager.UnitIndex m_workingUnitIndex;
        private UnitConversionManager.UnitIndex m_storageUnitIndex;

        public StatisticsValueGraphField(int count, UnitConversionManager.UnitIndex workingUnitIndex, UnitConversionManager.UnitIndex storageUnitIndex)
        {
            m_value = new Dictionary<int, double>(count);
            m_workingUnitIndex = workingUnitIndex;
            m_storageUnitIndex = storageUnitIndex;
        }

        #region IUnitizedField Members

        /// <summary>
        /// The indexer throws KeyNotFoundException for an ID that SetValue never stored.
        /// </summary>
        public double GetDoubleValue(int id)
        {
            return (double)(this.Value[id]);
        }

        public object GetValue(int id)
        {
            return this.GetDoubleValue(id);
        }

        /// <summary>
        /// The ids are ignored and the live dictionary is returned, so writes through the result
        /// change this field.
        /// </summary>
        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary returnValue = (IDictionary)this.Value;
            return returnValue;
        }

        public System.Collections.IDictionary GetValues()
        {
            IDictionary returnValue = (IDictionary)this.Value;
            return returnValue;
        }

        public double[] GetResultValue()
        {
            return m_doubleValue;
        }

        public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value)
        {
            // The operation is ignored, and any value that is not a double[] is dropped, which
            // keeps the previous array.
            if (value is double[])
            {
                m_doubleValue = (double[])value;
            }
        }

		public void SetValue(int id, object value)
		{
			// Only a boxed double passes this test: SetValue(5, 3) with an int literal stores
			// nothing, while SetValue(5, 3.0) stores 3.0.
			if (value is double)
			{
				// LastId changes only on a successful write.
				m_intLastId = id;
				Value[id] = (double)value;
			}
		}

        public Syrofen.Support.Units.UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return m_workingUnitIndex; }
            set { m_workingUnitIndex = value; }
        }

        public Syrofen.Support.Units.UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return m_storageUnitIndex; }
        }

        #endregion

        #region IField Members

        public int Id
		{
			get
			{
				return 0;
			}
		}

		public string Notes
		{
			get
			{
				return string.Empty; 
			}
			set
			{ 
			}
		}

		public string Name
		{
			get
			{
				return "";
			}
		}

		public FieldDataType FieldDataType
		{
			get
			{
				return Syrofen.Support.Support.FieldDataType.Real;
			}
		}

		public string Label
		{
			get
			{
				// Name is always empty, so this looks up the empty key in the TextManager.
				return TextManager.Current[Name];
			}
			set
			{
			}
		}

        public string Category
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

		public object DefaultValue
		{
			get
			{
				return (double)0;
			}
		}

		public int LastId
		{
			get
			{
				return this.m_intLastId;
			}
		}

		#endregion

		private IDictionary<int, double> Value
		{
			get
			{
				return this.m_value;
			}
		}
	}
}
