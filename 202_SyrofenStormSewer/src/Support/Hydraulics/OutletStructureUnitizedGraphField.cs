/*
 * Keeps one series of doubles as a unitized field and exposes it through the field, calculation,
 * described and edit interfaces. SetValues replaces the whole series at once. Each value is keyed
 * by its position in the array passed in, so the ids run from 0 to length minus one. Reading any
 * other id gives NaN, which is also the default value. The name and id are fixed at construction,
 * while the label, category, notes and working unit can be changed afterwards.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.StormSewer.Support.Hydraulics
{
	public class OutletStructureUnitizedGraphField : IUnitizedField
	{
		#region Construction

		/// <summary>
		/// The working unit starts out equal to the storage unit index that is passed in.
		/// </summary>
		public OutletStructureUnitizedGraphField(int id, string name, UnitConversionManager.UnitIndex storageUnitIndex)
		{
			// Initialize constant defined members
			this.m_intID = id;
			this.m_stringName = name;
			this.m_storageUnitIndex = storageUnitIndex;

			// Initialize user definable field defaults
			this.Label = TextManager.Current[name];
			this.Category = string.Empty;
			this.WorkingUnitIndex = storageUnitIndex;
		}

		#endregion

		#region IField Members

		/// <summary>
		/// An id that is not in the table returns a boxed NaN rather than throwing. This lets
		/// GetDoubleValue cast every result.
		/// </summary>
		public object GetValue(int id)
		{
			if (!this.Values.Contains(id))
			{
				return double.NaN;
			}

			return this.Values[id];
		}

		public System.Collections.IDictionary GetValues()
		{
			return this.Values;
		}

		public System.Collections.IDictionary GetValues(HmIDCollection ids)
		{
			return this.Values;
		}

		/// <summary>
		/// Single-value writes always throw. The series can only be replaced as a whole through
		/// SetValues.
		/// </summary>
		public void SetValue(int id, object value)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Only a double array is accepted; any other value, null included, throws
		/// NotSupportedException.
		/// </summary>
		public void SetValues(SetValuesOperation operation, object value)
		{
			if (!(value is double[]))
			{
				throw new NotSupportedException();
			}

			double[] doubles = (double[])value;
			// When the two unit indexes differ, each element is converted in place. This changes
			// the caller's own array as well as the stored values.
			if (WorkingUnitIndex != StorageUnitIndex)
			{
				Unit workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
				Unit storageUnit = UnitConversionManager.Current.UnitAt(this.StorageUnitIndex);
				for (int i = 0; i < doubles.Length; i++)
				{
					doubles[i] = storageUnit.ConvertFrom(doubles[i],workingUnit);
				}
			}

			// Clearing before re-adding stops a shorter array from leaving stale ids. For example,
			// if 5 values are replaced by 3, only ids 0 to 2 remain, and ids 3 and 4 then read as
			// NaN.
			this.Values.Clear();
			for (int i = 0; i < doubles.Length; i++)
			{
				this.Values.Add(i,doubles[i]);
			}
		}

		#endregion

		#region ICalculationField Mammbers

		/// <summary>
		/// The unboxing cast is valid for every id, because both stored values and missing ids come
		/// back as boxed doubles.
		/// </summary>
		public double GetDoubleValue(int id)
		{
			return (double)this.GetValue(id);
		}

		#endregion

		#region IDescribedField Members

		public string Category
		{
			get 
			{
				return this.m_stringCategory;
			}
			set 
			{
				this.m_stringCategory = value;
			}
		}

		public int Id
		{
			get 
			{
				return this.m_intID;
			}
		}

		public string Label
		{
			get 
			{
				return this.m_stringLabel;
			}
			set 
			{
				this.m_stringLabel = value;
			}
		}

		public string Name
		{
			get 
			{
				return this.m_stringName;
			}
		}

		public string Notes
		{
			get 
			{
				return this.m_stringNotes;
			}
			set 
			{
				this.m_stringNotes = value;
			}
		}

		#endregion

		#region IEditField Members

		public FieldDataType FieldDataType 
		{
			get 
			{
				return FieldDataType.DoubleArray;
			}
		}

		public object DefaultValue
		{
			get { return double.NaN; }
		}

		#endregion

		#region IUnitizedField Initialize user definable field defaults

		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get { return this.m_workingUnitIndex; }
		}

		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get { return this.m_workingUnitIndex; }
			set { this.m_workingUnitIndex = value; }
		}

		#endregion 

		#region Properties
		/// <summary>
		/// The Hashtable is created on first access, so reads before any SetValues see an empty
		/// table rather than null.
		/// </summary>
		private IDictionary Values
		{
			get
			{
				if (this.m_values == null)
				{
					this.m_values = new Hashtable();
				}

				return this.m_values;
			}
		}		
		#endregion

		#region Member variables - Initialize user definable field defaults

		private int m_intID;
		private string m_stringName;
		private string m_stringLabel;
		private string m_stringNotes;
		private string m_stringCategory;
		private UnitConversionManager.UnitIndex m_workingUnitIndex;
		private UnitConversionManager.UnitIndex m_storageUnitIndex;

		private IDictionary m_values;
		#endregion
	}
}
