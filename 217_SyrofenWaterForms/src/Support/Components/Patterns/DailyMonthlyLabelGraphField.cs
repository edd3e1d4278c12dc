/*
 * Holds text labels for a daily or monthly pattern graph in an in-memory dictionary whose keys are
 * position plus one, and exposes them through the edit-field interface. GetGraphValues supplies
 * the x positions 1 to 7 or 1 to 12 that pair with those labels. SetValues fills labels in array
 * order and SetValue replaces one. Both GetValues overloads return the whole dictionary whatever
 * ids are passed.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.Patterns
{
	public class DailyMonthlyLabelGraphField : IEditField
	{
		private IHmIDToObjectDictionary m_dictionaryLabels = new HmIDToObjectHashtable(12);
		private string m_stringName;

		public DailyMonthlyLabelGraphField(string name)
		{
			m_stringName = name;
		}

		public object GetValue(int id)
		{
			// Keys are id plus one, so id 0 reads the label that SetValues wrote from array index
			// 0.
			return Labels[id + 1];
		}

		public IDictionary GetValues(HmIDCollection ids)
		{
			return Labels;
		}

		public IDictionary GetValues()
		{
			return Labels;
		}


		public double[] GetGraphValues(bool isDailyPattern)
		{
			if (isDailyPattern)
			{
				return new double[] { 1, 2, 3, 4, 5, 6, 7 };
			}
			else
			{
				return new double[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
			}
		}

		public void SetValues(SetValuesOperation operation, object value)
		{
			if (!(value is Array))
			{
				throw new Exception("Invalid value");
			}

			Array arrayValue = (Array)value;
			for (int i = 0; i < arrayValue.Length; i++)
			{
				// Array index i lands at key i+1, so a 7-element array fills keys 1 to 7; any keys
				// past the array's length keep their old labels.
				Labels[i + 1] = arrayValue.GetValue(i);
			}
		}

		public void SetValue(int id, object value)
		{
			if (!(value is string))
			{
				throw new Exception("Invalid value.");
			}

			Labels[id + 1] = (string)value;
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

		public string Name
		{
			get { return m_stringName; }
		}

		public FieldDataType FieldDataType
		{
			get { return FieldDataType.Text; }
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

		public object DefaultValue
		{
			get { return string.Empty; }
		}

		private IHmIDToObjectDictionary Labels
		{
			get { return m_dictionaryLabels; }
		}
	}
}
