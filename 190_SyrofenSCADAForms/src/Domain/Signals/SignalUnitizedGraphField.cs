/*
 * Holds a series of doubles for graphing, indexed by position, stored in a storage unit and shown
 * in a working unit. SetValues supplies the whole array and must run before any getter or
 * SetValue, since the array is null until then. Reads convert from the storage unit to the working
 * unit and SetValue converts the other way, but GetValue returns the stored number unconverted.
 * Most scenario and time-step members throw NotSupportedException; GetValuesOverTime ignores its
 * element and scenario and returns the whole series.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.SCADA.Forms.Domain.Signals
{
	public class SignalUnitizedGraphField : IField, IEditField, IUnitizedField, IResultTimeVariantField, IResultField
	{
		#region Class Data

		private double[] m_values;

		#endregion

		#region Constructors

		public SignalUnitizedGraphField(int id, string name, UnitConversionManager.UnitIndex storageUnitIndex)
		{
			this.Id = id;
			this.Name = name;
			this.StorageUnitIndex = storageUnitIndex;
			// Working and storage units start equal, so no conversion happens until the working
			// unit is changed.
			this.WorkingUnitIndex = this.StorageUnitIndex;
		}

		#endregion

		#region IField Members

		public object GetValue(int id)
		{
			// Unlike GetDoubleValue, this returns the stored value with no unit conversion; an id
			// outside the array throws.
			return this.m_values[id];
		}

		/// <summary>
		/// Each id serves both as an array index and as the key, so a repeated id in the collection
		/// makes Hashtable.Add throw.
		/// </summary>
		public IDictionary GetValues(HmIDCollection ids)
		{
			IDictionary dictionary = new Hashtable(ids.Count);

			Unit passedUnit = UnitConversionManager.Current.UnitAt(this.WorkingUnitIndex);
			Unit storedUnit = UnitConversionManager.Current.UnitAt(this.StorageUnitIndex);
			// When both indexes resolve to the same unit, values are copied without calling
			// ConvertFrom.
			if (passedUnit == storedUnit)
			{
				for (int i = 0; i < ids.Count; i++)
				{
					dictionary.Add(ids[i], this.m_values[ids[i]]);
				}
			}
			else
			{
				for (int i = 0; i < ids.Count; i++)
				{
					dictionary.Add(ids[i], passedUnit.ConvertFrom(this.m_values[ids[i]], storedUnit));
				}
			}

			return dictionary;
		}

		/// <summary>
		/// Keys are the array positions 0 to Length minus 1.
		/// </summary>
		public IDictionary GetValues()
		{
			IDictionary dictionary = new Hashtable(m_values.Length);

			Unit passedUnit = UnitConversionManager.Current.UnitAt(this.WorkingUnitIndex);
			Unit storedUnit = UnitConversionManager.Current.UnitAt(this.StorageUnitIndex);
			if (passedUnit == storedUnit)
			{
				for (int i = 0; i < m_values.Length; i++)
				{
					dictionary.Add(i, this.m_values[i]);
				}
			}
			else
			{
				for (int i = 0; i < m_values.Length; i++)
				{
					dictionary.Add(i, passedUnit.ConvertFrom(this.m_values[i], storedUnit));
				}
			}

			return dictionary;
		}

		public void SetValue(int id, object value)
		{
			Unit passedUnit = UnitConversionManager.Current.UnitAt(this.WorkingUnitIndex);
			Unit storedUnit = UnitConversionManager.Current.UnitAt(this.StorageUnitIndex);
			// Converts from the working unit into the storage unit, the reverse of the read path.
			// A value written and then read comes back as the same number in working units, up to
			// rounding.
			m_values[id] = storedUnit.ConvertFrom((double)value, passedUnit);
		}

		public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value)
		{
			// The operation argument is ignored and the caller's array is kept by reference, so
			// later SetValue calls write into that same array.
			m_values = (double[])value;
		}

		public double GetDoubleValue(int id)
		{
			Unit passedUnit = UnitConversionManager.Current.UnitAt(this.WorkingUnitIndex);
			Unit storedUnit = UnitConversionManager.Current.UnitAt(this.StorageUnitIndex);
			return passedUnit.ConvertFrom(this.m_values[id], storedUnit);
		}

		public Array GetUniqueValues(int scenarioID, int timeStep, HmIDCollection domainElementTypeIDs)
		{
			throw new NotSupportedException();
		}

		public Array GetUniqueValues(int scenarioID, int timeStep)
		{
			throw new NotSupportedException();
		}

		public object GetValue(int elementID, int scenarioID, int timeStep)
		{
			throw new NotSupportedException();
		}

		public IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, int timeStep)
		{
			throw new NotSupportedException();
		}

		public IDictionary GetValuesForElementIDs(HmIDCollection ids, int scenarioID, int timeStep)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Builds a new array on each call, so callers never receive the stored series itself.
		/// </summary>
		public Array GetValuesOverTime(int elementID, int scenarioID)
		{
			Unit passedUnit = UnitConversionManager.Current.UnitAt(this.WorkingUnitIndex);
			Unit storedUnit = UnitConversionManager.Current.UnitAt(this.StorageUnitIndex);
			double[] dArray = new double[m_values.Length];
			for (int i = 0; i < m_values.Length; i++)
			{
				dArray[i] = passedUnit.ConvertFrom(m_values[i], storedUnit);
			}
			return dArray;
		}

		public IDictionary GetValuesForElementIDs(HmIDCollection ids, int scenarioID)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Both report true for every scenario.
		/// </summary>
		public bool HasResults(int scenarioId)
		{
			return true;
		}

		public bool IsActive(int scenarioId)
		{
			return true;
		}

		public int Id { get; private set; }

		public string Label
		{
			get { return TextManager.Current[this.Name]; }
			set { }
		}

		public string Name { get; private set; }

		public string Notes
		{
			get { return string.Empty; }
			set { }
		}

		public Syrofen.Support.Support.FieldDataType FieldDataType
		{
			get { return Syrofen.Support.Support.FieldDataType.Real; }
		}

		public string Category
		{
			get { return string.Empty; }
			set { }
		}

		public UnitConversionManager.UnitIndex StorageUnitIndex { get; private set; }

		public UnitConversionManager.UnitIndex WorkingUnitIndex { get; set; }

		public INumericalEngineType NumericalEngineType
		{
			get { throw new NotSupportedException(); }
		}

		public IResultRecordType ResultRecordType
		{
			get { throw new NotSupportedException(); }
		}

		#endregion

		#region IField Members

		public object DefaultValue
		{
			get { return Double.NaN; }
		}
		#endregion
	}
}
