/*
 * Stores real-time signal values as doubles per integer id, reporting NaN for ids with no value.
 * The storage unit is always None and the working unit starts equal to it. No unit conversion is
 * applied when values are read or written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Framework.Support;

namespace Syrofen.SCADA.Forms.Domain.Signals
{
	public class SignalRealTimeValueUnitizedField : IField, IUnitizedField, IEditField
	{
		#region Constructors

		public SignalRealTimeValueUnitizedField()
		{
			// StorageUnitIndex is a constant getter, so reading it before Values exists is fine.
			this.WorkingUnitIndex = this.StorageUnitIndex;
			this.Values = new Dictionary<int, double>();
		}

		#endregion

		#region IField Members

		public bool HasValue(int id)
		{
			return Values.ContainsKey(id);
		}

		public void Reset()
		{
			this.Values.Clear();
		}

		public object GetValue(int id)
		{
			return (Values.ContainsKey(id))
				? Values[id]
				: Double.NaN;
		}

		public IDictionary GetValues(HmIDCollection ids)
		{
			return new Hashtable();
		}

		public IDictionary GetValues()
		{
			return new Hashtable();
		}

		public double GetDoubleValue(int id)
		{
			// Unboxes GetValue, so a missing id returns NaN.
			return (double)this.GetValue(id);
		}

		public void SetValue(int id, object value)
		{
			if (!this.Values.ContainsKey(id))
			{
				this.Values.Add(id, Double.NaN);
			}
			// The value must be a boxed double; a boxed int or float makes the unbox throw
			// InvalidCastException.
			this.Values[id] = (double)value;
		}

		public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value)
		{
		}

		public int Id
		{
			get { return 1; }
		}

		public Syrofen.Support.Support.FieldDataType FieldDataType
		{
			get { return Syrofen.Support.Support.FieldDataType.Real; }
		}

		public string Label
		{
			get { return TextManager.Current[this.Name]; }
			set { }
		}

		public string Name
		{
			get { return "SignalRealTimeValueField"; }
		}

		public string Notes
		{
			get;
			set;
		}

		public string Category
		{
			get;
			set;
		}

		public Syrofen.Support.Units.UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get
			{
				return Syrofen.Support.Units.UnitConversionManager.UnitIndex.None;
			}
		}

		/// <summary>
		/// Changing the working unit has no effect on the numbers stored or returned here.
		/// </summary>
		public Syrofen.Support.Units.UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get;
			set;
		}

		public object DefaultValue
		{
			get { return Double.NaN; }
		}

		#endregion
		
		private IDictionary<int, double> Values { get; set; }
	}
}
