/*
 * Provides a time column whose entries are computed rather than taken from input: entry i is Step
 * * i + Start. SetValues with an int sizes the column and fills its table, and GetValues fills an
 * empty table on demand from Count or ExpectedCount. The Reset flag decides whether SetValues
 * starts a fresh table, and Clear sets that flag again. The Category, Label and WorkingUnitIndex
 * setters discard what they are given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support
{
	public class TimeField : EditFieldBase, IEditField, IField, IUnitizedField
	{
		private Hashtable m_values;

		private string m_stringName;

		private double m_doubleStartTime;

		private double m_doubleStepTime;

		private bool m_boolReset = true;

		private int m_intAuthorizedCount;

		private int m_intExpectedCount;

		public override string Category
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}

		public override object DefaultValue => 0.0;

		// A double, as 202's time field gives it: Real (the grid makes a text column for it).
		public override FieldDataType FieldDataType => FieldDataType.Real;

		public override int Id => 0;

		public override string Label
		{
			get
			{
				return TextManager.Current[Name.ToLower(CultureInfo.InvariantCulture)];
			}
			set
			{
			}
		}

		public override string Name
		{
			get
			{
				if (m_stringName == null)
				{
					// Fallback name when none was passed to the constructor; Label looks the name
					// up in lower case.
					return "RainfallCurveTime";
				}
				return m_stringName;
			}
		}

		public double Start
		{
			get
			{
				return m_doubleStartTime;
			}
			set
			{
				m_doubleStartTime = value;
			}
		}

		public double Step
		{
			get
			{
				return m_doubleStepTime;
			}
			set
			{
				m_doubleStepTime = value;
			}
		}

		public object[] Times
		{
			get
			{
				ArrayList arrayList = new ArrayList(Values.Values);
				return (object[])arrayList.ToArray(typeof(object));
			}
		}

		public bool Reset
		{
			get
			{
				return m_boolReset;
			}
			set
			{
				m_boolReset = value;
			}
		}

		public int Count => m_intAuthorizedCount;

		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get
			{
				return UnitConversionManager.UnitIndex.None;
			}
			set
			{
			}
		}

		public UnitConversionManager.UnitIndex StorageUnitIndex => UnitConversionManager.UnitIndex.None;

		public int ExpectedCount
		{
			get
			{
				return m_intExpectedCount;
			}
			set
			{
				m_intExpectedCount = value;
			}
		}

		private Hashtable Values
		{
			get
			{
				if (m_values == null)
				{
					m_values = new Hashtable();
				}
				return m_values;
			}
		}

		public TimeField()
			: base(null, null)
		{
			m_values = new Hashtable();
		}

		public TimeField(string name)
			: base(null, null)
		{
			m_stringName = name;
			m_values = new Hashtable();
		}

		public override object Clone()
		{
			return null;
		}

		public void Clear()
		{
			Values.Clear();
			// Emptying and replacing the table, then setting Reset, makes the next SetValues start
			// from an empty table.
			m_values = new Hashtable();
			Reset = true;
		}

		public override object GetValue(int elementID)
		{
			// Ignores the stored table: with Start 10 and Step 5, id 3 gives 35.
			return Step * elementID + Start;
		}

		public double GetDoubleValue(int id)
		{
			return Step * id + Start;
		}

		public override void SetValue(int elementID, object value)
		{
			// The supplied value is dropped and the entry recomputed, so a stored entry keeps the
			// Start and Step in force when it was set, while GetValue always uses the current
			// ones.
			Values[elementID] = Step * elementID + Start;
		}

		public override IDictionary GetValues()
		{
			if (Values.Count == 0)
			{
				int num = 0;
				// Count from SetValues wins over ExpectedCount, and with both zero the table stays
				// empty. With ExpectedCount 4, Start 0 and Step 15, the fill is 0, 15, 30, 45.
				if (Count > 0)
				{
					num = Count;
				}
				else if (ExpectedCount > 0)
				{
					num = ExpectedCount;
				}
				for (int i = 0; i < num; i++)
				{
					SetValue(i, i * Step + Start);
				}
			}
			return Values;
		}

		public override void SetValues(SetValuesOperation operation, object val)
		{
			// Only an int count is acted on; the operation argument is never consulted.
			if (!(val is int))
			{
				return;
			}
			int num = (int)val;
			// With Reset false the existing table is kept, so SetValues(5) followed by
			// SetValues(3) leaves keys 3 and 4 behind while Count reports 3.
			if (Reset)
			{
				m_values = new Hashtable(num);
			}
			m_intAuthorizedCount = num;
			for (int i = 0; i < num; i++)
			{
				SetValue(i, 0.0);
			}
			Reset = false;
		}
	}
}
