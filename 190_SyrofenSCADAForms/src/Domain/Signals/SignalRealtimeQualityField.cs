/*
 * Stores integer quality codes per signal id in memory. Reads of an unknown id give 0, and the
 * bulk getters return empty tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Forms.Domain.Signals
{
	public class SignalRealtimeQualityField : IField, IEditField
	{
		#region Constructors

		public SignalRealtimeQualityField()
		{
			this.FieldDataType = Syrofen.Support.Support.FieldDataType.Integer;
			this.Values = new Dictionary<int, int>();
		}

		#endregion

		#region IField Members

		public bool HasResult(int id)
		{
			return Values.ContainsKey(id);
		}

		public void Reset()
		{
			Values.Clear();
		}

		public object GetValue(int id)
		{
			// 0 is both the default and a possible stored value, so only HasResult can tell a
			// missing id from a stored 0.
			return (!Values.ContainsKey(id)) ? 0 : Values[id];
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
			if (!Values.ContainsKey(id))
			{
				Values.Add(id, 0);
			}
			// The value must be a boxed int; a boxed long or short makes the unbox throw.
			Values[id] = (int)value;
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
			get { return TextManager.Current[Name]; }
			set { }
		}

		public string Name
		{
			get { return "SignalRealTimeQualityField"; }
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

		/// <summary>
		/// This gives an int default, matching the values the field holds.
		/// </summary>
		public object DefaultValue
		{
			get { return 0; }
		}

		#endregion

		/// <summary>
		/// This property is public and settable, so other code can read or replace the whole map
		/// directly.
		/// </summary>
		public IDictionary<int, int> Values { get; set; }
	}
}
