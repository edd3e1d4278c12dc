/*
 * Wraps a time series data field so it reads and writes like the associated modeling field. Values
 * in the data field are in the associated field's working unit. Reads convert them to the storage
 * unit and writes convert them back, with no conversion when the two unit indexes are equal.
 * Label, category, notes, type and unique values come from the associated field, and the setters
 * for label, category and notes throw. Name and default value come from the data field.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Support {
	public class UnitizedTimeSeriesDataField : IUnitizedField, IEditField, IDomainField, ISelectableField {
		/// <summary>
		/// Shared with its owner: setting WorkingUnitIndex here changes the associated field
		/// itself.
		/// </summary>
		private IUnitizedField m_AssociatedModelingField;
		private IField m_dataField;

		public UnitizedTimeSeriesDataField(IField dataField, IUnitizedField associatedField) {
			m_dataField = dataField;
			m_AssociatedModelingField = associatedField;
		}

		public virtual double GetDoubleValue(int id) {
			// Requires the data field to be unitized, or the cast throws.
			double dataValue = ((IUnitizedField)DataField).GetDoubleValue(id);
			return GetValueFromDataToStorageUnit(dataValue);
		}

        private object GetGlobalEditValue(SetValuesOperation operation, object value)
        {
            // Takes a value that is in the storage unit
            // and converts it to the data input unit
            object returnValue = value;
            
            // Only Add, AdditivePercent and Multiply operands are converted to the data unit; Set
            // and Range operands reach the data field as given.
            switch (operation)
            {
                case SetValuesOperation.Set:
                    // Fallthrough
                case SetValuesOperation.Range:
                    returnValue = value;
                    break;
                case SetValuesOperation.Multiply:
                    // Fallthrough
                case SetValuesOperation.AdditivePercent:
                    // Fallthrough
                case SetValuesOperation.Add:
                    returnValue = GetValueFromStorageToDataUnit((double)value);
                    break;
                default:
                throw new InvalidOperationException("Unexpected Global Edit Operation");
            }

            return returnValue;
        }

        private double GetValueFromDataToStorageUnit(double source)
        {
            // With storage and working indexes set to the same unit, an input of 12.5 comes back
            // as 12.5 without a conversion call.
            if (AssociatedField.StorageUnitIndex == AssociatedField.WorkingUnitIndex)
            {
                return source;
            }

            return UnitConversionManager.Current.UnitAt(AssociatedField.StorageUnitIndex).ConvertFrom(source
		        , UnitConversionManager.Current.UnitAt(AssociatedField.WorkingUnitIndex));
        }

        private double GetValueFromStorageToDataUnit(double source)
        {
            if (AssociatedField.WorkingUnitIndex == AssociatedField.StorageUnitIndex)
            {
                return source;
            }

            return UnitConversionManager.Current.UnitAt(AssociatedField.WorkingUnitIndex).ConvertFrom(source
                , UnitConversionManager.Current.UnitAt(AssociatedField.StorageUnitIndex));
        }

	    public IDictionary GetValuesFromDataToStorageUnit(IDictionary values) {		    
			// With equal units the caller gets the same dictionary back; otherwise a new Hashtable
			// with the same keys and each value cast to double and converted.
			IDictionary returnValues = values;

			if (AssociatedField.StorageUnitIndex != AssociatedField.WorkingUnitIndex) 
            {
				IDictionaryEnumerator enumerator = values.GetEnumerator();
				returnValues = new Hashtable(values.Count);
                Unit targetUnit = UnitConversionManager.Current.UnitAt(AssociatedField.StorageUnitIndex);
                Unit sourceUnit = UnitConversionManager.Current.UnitAt(AssociatedField.WorkingUnitIndex);

				while (enumerator.MoveNext()) 
                {
                    returnValues[enumerator.Key] = targetUnit.ConvertFrom((double)enumerator.Value, sourceUnit);
				}		
			}
			
            return returnValues;
		}

		#region IField Members

		virtual public Object GetValue(int id) 
		{
			// The stored value must be a boxed double, or the cast throws.
			double dataValue = (double)DataField.GetValue(id);
			return GetValueFromDataToStorageUnit(dataValue);
		}

		virtual public IDictionary GetValues() {
			IDictionary dataValues = DataField.GetValues();
			return GetValuesFromDataToStorageUnit(dataValues);
		}

		virtual public IDictionary GetValues(HmIDCollection ids) {
			IDictionary dataValues = DataField.GetValues(ids);
			return GetValuesFromDataToStorageUnit(dataValues);
		}

		#endregion IField Members

		#region IEditField Members

		/// <summary>
		/// The incoming value is in the storage unit and must be a double; it is converted to the
		/// data unit before being written.
		/// </summary>
		virtual public void SetValue(int id, Object val) 
        {
            ((IEditField)DataField).SetValue(id, GetValueFromStorageToDataUnit((double)val));
	    }

		virtual public void SetValues(SetValuesOperation operation, Object value) 
        {
            ((IEditField)DataField).SetValues(operation, GetGlobalEditValue(operation, value));
		}

		/// <summary>
		/// Requires the data field to support selection; the filter context is passed on unchanged.
		/// </summary>
		virtual public void SetValues(SetValuesOperation operation, Object value, FilterContextCollection filterContext) 
        {            
            ((ISelectableField)DataField).SetValues(operation, GetGlobalEditValue(operation, value), filterContext);
		}

		#endregion IEditField Members

		#region IUnitizedField Members

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return AssociatedField.WorkingUnitIndex;
            }
            set
            {
                // Writes through to the associated field, changing the working unit for every
                // holder of it and for all later conversions here.
                AssociatedField.WorkingUnitIndex = value;
            }
	    }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get
            {
                return AssociatedField.StorageUnitIndex;
            }
            // The storage unit belongs to the associated field; setting it here throws.
            set
            {
                throw new NotImplementedException("StorageUnitIndex set not implemented for UnitizedTimeSeriesDataField");
            }
        }

		#endregion IUnitizedField Members

		#region IDomainField interface implementation

		public FieldDataType FieldDataType {
			get { return AssociatedField.FieldDataType; }
		}

		virtual public string Category {
			get { return AssociatedField.Category; }
			set { throw new NotImplementedException("Category set not implemented for UnitizedTimeSeriesDataField"); }
		}

		public int Id {
			// Built by negating the absolute value of Name's hash, so the id is zero or negative
			// and changes whenever Name does.
			get { return -Math.Abs(Name.GetHashCode()); }
		}

		virtual public string Label {
			get { return AssociatedField.Label; }
			set { throw new NotImplementedException("Label set not implemented for UnitizedTimeSeriesDataField"); }
		}

		virtual public string Name {
			// Name comes from the data field, while Label comes from the associated field.
			get { return DataField.Name; }
		}

		virtual public string Notes {
			get { return AssociatedField.Notes; }
			set { throw new NotImplementedException("Notes set not implemented for UnitizedTimeSeriesDataField"); }
		}

		public object DefaultValue {
			get { return ((IEditField)DataField).DefaultValue; }
		}

		public Array GetUniqueValues() {
			return ((IDomainField)AssociatedField).GetUniqueValues();
		}

		public IFieldType FieldType {
			get { return ((IDomainField)AssociatedField).FieldType; }
		}

		#endregion

		#region protected properties

		protected IField DataField {
			get { return m_dataField; }
			// Settable so a subclass can swap in a reloaded data field, as the graphable
			// subclass's Refresh does.
			set { m_dataField = value; }
		}

        protected IUnitizedField AssociatedField
        {
			get { return m_AssociatedModelingField; }
		}

		#endregion protected properties
	}
}
