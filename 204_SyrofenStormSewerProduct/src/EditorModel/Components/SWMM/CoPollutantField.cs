/*
 * Wraps another edit field and passes every call through to it, translating one value on the way.
 * An int 0 written through SetValue or SetValues is stored as null, and a null read through
 * GetValue comes back as 0. This lets an editor show 0 for "no co-pollutant" while the underlying
 * field keeps null.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Components.SWMM
{
	/// <summary>
	/// A class that changes 0 value code to the null value
	/// </summary>
	public class CoPollutantField : IEditField
	{
		/// <summary>
		/// The wrapped field that every member reads from and writes to, set once by the
		/// constructor.
		/// </summary>
		IEditField m_editfieldCoPollutant;

		public CoPollutantField(IEditField afieldEditCoPollutant) 
		{
			m_editfieldCoPollutant = afieldEditCoPollutant; 
		}

		#region IEditField Members

		/// <summary>
		/// As in SetValue, a 0 passed here is turned into null.
		/// </summary>
		public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value)
		{
			// Only a boxed int 0 is translated, so values such as 0.0 or a long 0 are passed
			// through unchanged.
			CoPollutant.SetValues(operation, (value is int && (int)value == 0) ? null : value);
		}

		public void SetValue(int id, object value)
		{
			if (value is int && ((int)value == 0))
			{
				CoPollutant.SetValue(id, null);
			}
			else
			{
				CoPollutant.SetValue(id, value);
			}
		}

		public object DefaultValue
		{
			// Matches what GetValue reports for a null stored value, so a new or cleared entry
			// shows as 0.
			get { return 0; }
		}

		public object GetValue(int id)
		{
			// The wrapped field is read twice, once for the null test and once for the result.
			// Example: SetValue(5, 0) stores null, so GetValue(5) returns 0.
			if (CoPollutant.GetValue(id) != null)
			{
				return CoPollutant.GetValue(id);
			}
			else
			{
				return 0;
			}
		}

		public int Id
		{
			get { return CoPollutant.Id; }
		}

		public string Notes
		{
			get
			{
				return CoPollutant.Notes;
			}
			set
			{
				CoPollutant.Notes = value;
			}
		}

		public IDictionary GetValues(HmIDCollection ids)
		{
			// Unlike GetValue, both GetValues overloads return the wrapped dictionaries as they
			// are, so null entries stay null there.
			return CoPollutant.GetValues(ids);
		}

		public IDictionary GetValues()
		{
			return CoPollutant.GetValues();
		}

		public string Name
		{
			get { return CoPollutant.Name; }
		}

		public FieldDataType FieldDataType
		{
			get { return CoPollutant.FieldDataType; }
		}

		public string Label
		{
			get
			{
				return CoPollutant.Label;
			}
			set
			{
				CoPollutant.Label = value;
			}
		}

		public string Category
		{
			get
			{
				return CoPollutant.Category;
			}
			set
			{
				CoPollutant.Category = value;
			}
		}

		#endregion

		private IEditField CoPollutant
		{
			get { return m_editfieldCoPollutant; }
		}
	}
}
