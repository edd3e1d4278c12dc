/*
 * Produces rainfall-curve times in hours, where index n maps to Start plus n times Step, and keeps
 * a hashtable of those times for bulk reads. SetValues with an int count records indexes 0 to
 * count-1 and remembers the count. GetValues fills an empty table lazily from that count, or else
 * from ExpectedCount. The Reset flag, true on construction and after Clear, decides whether
 * SetValues starts a new table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using static Syrofen.Support.Units.UnitConversionManager;

namespace Syrofen.StormSewer.Support.StormEvents
{
	public class TimeField : EditFieldBase, IUnitizedField
	{
		#region Constructors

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

		#endregion

		#region Public methods
		public override object Clone()
		{
			return null;
		}
		public void Clear()
		{
			Values.Clear();
			m_values = new Hashtable();
			Reset = true;
		}
		#endregion

		#region Overridden Properties
		public override object GetValue(int elementID)
		{
			// For example, Start 0 and Step 5 give 15 for index 3.
			return Step * elementID + Start;
		}
		public virtual double GetDoubleValue(int id)
		{
			return Step * id + Start;
		}
		public override void SetValue(int elementID, object value)
		{
			// The argument value is not used; the entry is recomputed from Start and Step.
			Values[elementID] = Step * elementID + Start;
		}
		public override IDictionary GetValues()
		{
			if (Values.Count == 0)
			{
				int count = 0;
				// The count from the last SetValues call takes precedence. ExpectedCount is used
				// only when that count is not positive, and if neither is positive an empty table
				// is returned.
				if (Count > 0)
				{
					count = Count;
				}
				else if (ExpectedCount > 0)
				{
					count = ExpectedCount;
				}
				for (int i = 0; i < count; i++)
				{
					SetValue(i, i * Step + Start);
				}
			}
			return Values;
		}
		public override void SetValues(SetValuesOperation operation, object val)
		{
			if (val is int)
			{
				int number = (int)val;
				// Without a Clear in between, the old table is kept and only keys 0 to number-1
				// are overwritten. So SetValues(5) followed by SetValues(3) still leaves keys 3
				// and 4.
				if (Reset) m_values = new Hashtable(number);

				m_intAuthorizedCount = number;
				for (int i = 0; i < number; i++)
				{
					SetValue(i, Start + Step * i);
				}
				Reset = false;
			}
		}

		public override string Category
		{
			get { return string.Empty; }
			set {}
		}
		public override object DefaultValue
		{
			get { return 0.0; }
		}
		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Real; }
		}
		public override int Id
		{
			get { return 0; }
		}
		public override string Label
		{
			get
			{
				return TextManager.Current[Name.ToLower(System.Globalization.CultureInfo.InvariantCulture)];
			}
			set { }
		}
		public override string Name
		{
			get
			{
				if (m_stringName == null)
				{
					return "RainfallCurveTime";
				}
				return m_stringName;
			}
		}
		#endregion
		#region More Properties
		public double Start
		{
			get { return m_doubleStartTime; }
			set { m_doubleStartTime = value; }
		}
		public double Step
		{
			get { return m_doubleStepTime; }
			set { m_doubleStepTime = value; }
		}
		public object[] Times
		{
			get
			{
				ArrayList list = new ArrayList(Values.Values);
				return (object[])list.ToArray(typeof(object));
			}
		}

		public bool Reset
		{
			get { return m_boolReset; }
			set { m_boolReset = value; }
		}

		public int Count
		{
			get { return m_intAuthorizedCount; }
		}

		#region Unit Indexing
		public UnitIndex WorkingUnitIndex
		{
			get { return UnitIndex.Hours; }
			set { }
		}
		public UnitIndex StorageUnitIndex
		{
			get { return UnitIndex.Hours; }
		}
		#endregion

		public int ExpectedCount
		{
			get { return m_intExpectedCount; }
			set { m_intExpectedCount = value; }
		}
		#endregion

		#region Protected Properties

		protected Hashtable Values
		{
			get
			{
				// The table is recreated on demand, so callers of Values get a table even after
				// m_values is nulled.
				if (m_values == null)
				{
					m_values = new Hashtable();
				}
				return m_values;
			}
		}

		/// <summary>
		/// Reads the same field that Count returns.
		/// </summary>
		protected int AuthorizedCount
		{
			get { return Count; }
			set { m_intAuthorizedCount = value; }
		}
		#endregion

		#region Member Variables
		Hashtable m_values;
		string m_stringName;
		double m_doubleStartTime;
		double m_doubleStepTime;
		int m_intAuthorizedCount;
		int m_intExpectedCount;
		bool m_boolReset = true;
		#endregion
	}
}
