using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
	/// <summary>
	/// Same layout as the flow graph field, for efficiency in percent.
	/// </summary>
	public class EfficiencyGraphField : IUnitizedField, IField, IEditField
	{
		public EfficiencyGraphField(int count)
		{
			m_efficiency = new Hashtable(count);
		}

		public double GetDoubleValue(int id)
		{
			return (double)Efficiency[id];
		}

		public object GetValue(int id)
		{
			return GetDoubleValue(id);
		}

		public IDictionary GetValues(HmIDCollection ids)
		{
			return Efficiency;
		}

		public IDictionary GetValues()
		{
			return Efficiency;
		}

		public double[] GetEfficiency()
		{
			return m_doubleEfficiency;
		}

		/// <summary>
		/// The operation argument is ignored; only a double array is kept.
		/// </summary>
		public void SetValues(SetValuesOperation operation, object value)
		{
			if ( value is double[] )
			{
				m_doubleEfficiency = (double[])value;
			}
		}
		/// <summary>
		/// Non-double values, including boxed ints, are skipped without error.
		/// </summary>
		public void SetValue(int id, object value)
		{
			if ( !(value is double) )
			{
				return;
			}
			m_intLastId = id;
			Efficiency[id] = (double)value;
		}

		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get
			{
				return UnitConversionManager.UnitIndex.PercentPercent;
			}
			set
			{
			}
		}

		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get
			{
				return UnitConversionManager.UnitIndex.PercentPercent;
			}
		}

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
				return "EfficiencyGraphField";
			}
		}

		public FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Real;
			}
		}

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
				return m_intLastId;
			}

		}

		private IDictionary Efficiency
		{
			get
			{
				return m_efficiency;
			}
		}

		#region Private Fields
		IDictionary m_efficiency = null;
		int m_intLastId = 0;
		double[] m_doubleEfficiency = null;
		#endregion
	}
}
