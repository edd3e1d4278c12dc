/*
 * Keeps per-position multipliers for a daily or monthly pattern graph in an in-memory double
 * dictionary keyed by position plus one, and keeps the last double array given to SetValues.
 * SetValues copies that array into keys 1 to n and keeps the array itself for GetDoubles. SetValue
 * changes only the dictionary, so GetDoubles can disagree with GetValue afterwards. Both unit
 * indexes are None, so values pass through without unit conversion.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;

namespace Syrofen.Water.Forms.Support.Components.Patterns
{
	public class DailyMonthlyMultiplierGraphUnitizedField : IUnitizedField, IEditField
	{
		private IHmIDToDoubleDictionary m_dictionaryMultipliers = new HmIDToDoubleHashtable(12);
		private string m_stringName;
		private double[] m_doubles;

		public DailyMonthlyMultiplierGraphUnitizedField(string name)
		{
			m_stringName = name;
		}

		public double[] GetDoubles()
		{
			// Returns null until SetValues has received a double array.
			return m_doubles;
		}

		public object GetValue(int id)
		{
			return GetDoubleValue(id);
		}

		public double GetDoubleValue(int id)
		{
			return Multipliers[id + 1];
		}

		public IDictionary GetValues(HmIDCollection ids)
		{
			return Multipliers;
		}

		public IDictionary GetValues()
		{
			return Multipliers;
		}

		public void SetValues(SetValuesOperation operation, object value)
		{
			// A value that is not a double array is ignored without error, leaving both the stored
			// array and the dictionary as they were.
			if (value is double[])
			{
				m_doubles = (double[])value;

				for (int i = 0; i < ((double[])value).Length; i++)
				{
					Multipliers[i + 1] = ((double[])value)[i];
				}
			}
		}

		public void SetValue(int id, object value)
		{
			if (!(value is double))
			{
				throw new Exception("Invalid value.");
			}

			Multipliers[id + 1] = (double)value;
		}

		public UnitIndex WorkingUnitIndex
		{
			get { return UnitIndex.None; }
			set { }
		}

		public UnitIndex StorageUnitIndex
		{
			get { return UnitIndex.None; }
		}

		public string Name
		{
			get { return m_stringName; }
		}

		public FieldDataType FieldDataType
		{
			get { return FieldDataType.Real; }
		}

		public string Label
		{
			get { return TextManager.Current[Name]; }
			set { }
		}

		public string Category
		{
			get { return string.Empty; }
			set { }
		}

		public int Id
		{
			get { return 0; }
		}

		public string Notes
		{
			get { return string.Empty; }
			set { }
		}

		public object DefaultValue
		{
			get { return 1.0; }
		}

		private IHmIDToDoubleDictionary Multipliers
		{
			get { return m_dictionaryMultipliers; }
		}
	}
}
