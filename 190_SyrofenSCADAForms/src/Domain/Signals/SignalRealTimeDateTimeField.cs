/*
 * Stores date-time values per integer id in memory for real-time signal display. The bulk getters
 * return empty tables and SetValues does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.SCADA.Forms.Domain.Signals
{
	public class SignalRealTimeDateTimeField : IField, IEditField
	{
		#region Constructors

		public SignalRealTimeDateTimeField()
		{
			this.FieldDataType = Syrofen.Support.Support.FieldDataType.DateTime;
			this.Values = new Dictionary<int, DateTime>();
		}

		#endregion

		#region IField Members

		public bool HasResult(int id)
		{
			return this.Values.ContainsKey(id);
		}

		public void Reset()
		{
			this.Values.Clear();
		}

		public object GetValue(int id)
		{
			// A missing id yields an empty string rather than a DateTime, so callers must handle
			// both types.
			return (!this.Values.ContainsKey(id)) ? String.Empty : this.Values[id];
		}

		public IDictionary GetValues(HmIDCollection ids)
		{
			return new Hashtable();
		}

		public IDictionary GetValues()
		{
			return new Hashtable();
		}

		public void SetValue(int id, object value)
		{
			if (!this.Values.ContainsKey(id))
			{
				this.Values.Add(id, DateTime.Now);
			}
			// The value must be a boxed DateTime or the cast throws; the DateTime.Now placeholder
			// is always overwritten at once.
			this.Values[id] = (DateTime)value;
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
			get;
			set;
		}

		public string Label
		{
			// The label is looked up in TextManager by the fixed name on every read, and
			// assignments are ignored.
			get { return TextManager.Current[this.Name]; }
			set { }
		}

		public string Name
		{
			get { return "SignalRealTimeDateTimeField"; }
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

		public object DefaultValue
		{
			// Evaluated on each access, so two reads give different times.
			get { return DateTime.Now; }
		}

		#endregion

		public IDictionary<int, DateTime> Values { get; set; }
	}
}
