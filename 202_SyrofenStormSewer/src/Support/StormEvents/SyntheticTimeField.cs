/*
 * Provides rainfall-curve times in hours as an arithmetic sequence: the value at index n is Start
 * plus n times Step, computed on each read. SetValue and SetValues only record those computed
 * times in a hashtable, which GetValues and Times return. The value passed in is not used.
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
	public class SyntheticTimeField : EditFieldBase, IUnitizedField
	{
		#region Constructors
		public SyntheticTimeField()
			: base(null, null)
		{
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
		}
		#endregion

		#region Overridden Properties
		public override object GetValue(int elementID)
		{
			// With the default Start of 0.03 and a Step of 0.25, index 4 gives 1.03.
			return (double)Step * elementID + Start;
		}
		public double GetDoubleValue(int elementID)
		{
			return (double)Step * elementID + Start;

		}
		public override void SetValue(int elementID, object value)
		{
			Values[elementID] = (double)Step * elementID + Start;
		}
		public override IDictionary GetValues()
		{
			return Values;
		}
		public override void SetValues(SetValuesOperation operation, object val)
		{
			// Only an int count is acted on, filling indexes 0 to count-1; any other value leaves
			// the table unchanged.
			if (val is int)
			{
				int number = (int)val;
				for (int i = 0; i < number; i++)
				{
					SetValue(i, 0.0);
				}
			}
		}

		public override string Category
		{
			get { return string.Empty; }
			set	{}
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
				// The label key is Name in lower case.
				return TextManager.Current[Name.ToLower(System.Globalization.CultureInfo.InvariantCulture)];
			}
			set { }
		}
		public override string Name
		{
			get { return "SyntheticRainfallCurveTime"; }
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
			// Rounded to six decimals, so 0.1234567 is kept as 0.123457.
			set { m_doubleStepTime = Math.Round(value, 6); }
		}
		public object[] Times
		{
			get
			{
				// The order follows Hashtable enumeration, which need not match index order.
				ArrayList list = new ArrayList(Values.Values);
				return (object[])list.ToArray(typeof(object));
			}
		}

		#region Unit Indexing
		public UnitIndex WorkingUnitIndex
		{
			// Always hours, and assignments are ignored.
			get { return UnitIndex.Hours; }
			set { }
		}
		public UnitIndex StorageUnitIndex
		{
			get { return UnitIndex.Hours; }
		}
		#endregion
		#endregion

		private Hashtable Values
		{
			get
			{
				return m_values;
			}
		}

		#region Member Variables
		Hashtable m_values;
		double m_doubleStartTime = 0.03, m_doubleStepTime;
		#endregion
	}
}
