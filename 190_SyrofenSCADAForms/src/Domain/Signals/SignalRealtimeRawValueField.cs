/*
 * Stores raw signal values as text per id, keeping the string form of any object. The internal
 * date-time model in the same file takes the history table's timestamp column, which arrives as
 * strings, and converts it into DateTime values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.SCADA.Forms.Domain.Signals
{
	public class SignalRealtimeRawValueField : IField, IEditField
	{
		#region Constructors
		public SignalRealtimeRawValueField()
		{
			this.FieldDataType = Syrofen.Support.Support.FieldDataType.Text;
			this.Values = new Dictionary<int, string>();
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
			return (!this.Values.ContainsKey(id)) ? string.Empty : this.Values[id];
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
				this.Values.Add(id, string.Empty);
			}
			// Any object type is accepted. Null becomes an empty string; for example, a boxed 12.5
			// is stored as its ToString result under the current culture.
			this.Values[id] = (value == null) ? string.Empty : value.ToString();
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
			get { return TextManager.Current[this.Name]; }
			set { }
		}

		public string Name
		{
			get { return "SignalRealTimeRawValueField"; }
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
			get { return string.Empty; }
		}

		#endregion

		public IDictionary<int, string> Values { get; set; }
	}

	/// <summary>
	/// Used by SignalHistoricalDataTableManager for the column matching the adapter's date-time
	/// field name.
	/// </summary>
	internal class SignalDateTimeDataTableAttributeModel : DataTableAttributeModel
	{
		public SignalDateTimeDataTableAttributeModel(
			IAttributeDefinition aiad,
			IDataTableManager amanager,
			string astringField)
			: base(aiad, amanager, astringField)
		{
		}

		public override object GetValue(int aiIndex)
		{
			// NOTE (OLEMS-7345): The underlaying column passes the date time as a string...
			return  ToDateTime(base.GetValue(aiIndex));
		}

		/// <summary>
		/// A null value gives the current time. A string that fails to parse makes TryParse set
		/// retVal to DateTime.MinValue, so the earlier DateTime.Now is lost in that case.
		/// </summary>
		private DateTime ToDateTime(object value)
		{
			DateTime retVal = DateTime.Now;

			if (value != null)
			{
				retVal = DateTime.Now;
				DateTime.TryParse(value.ToString(), out retVal);
			}

			return retVal;
		}

	}
}
