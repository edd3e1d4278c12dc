/*
 * Presents a tank's diameter field as an editable, unitized field and keeps the average-area field
 * in step with it, as the counterpart of TankAverageAreaToDiameterUnitizedField. Reads and writes
 * go to the diameter field, which SetCurrentField selects regardless of id. After a single-id
 * SetValue, Compute reads the stored diameter in meters and writes the matching area. The bulk
 * SetValues overloads pass through without recomputing areas. The unitized accessors set the
 * wrapped field's working unit before returning it, so reading through them changes that unit as a
 * side effect.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Domain
{
	#region TankDiameterToAverageAreaUnitizedField Class
	public class TankDiameterToAverageAreaUnitizedField : 
		IUnitizedField, 
		IField, 
		IEditField, 
		ISelectableField, 
		ICloneable
	{
		#region Constructor
		public TankDiameterToAverageAreaUnitizedField( 
				IField sectionTypeField, IEditField averageAreaField, 
				IEditField diameterField )
		{
			m_fieldDiameter = diameterField;
			m_fieldAverageArea = averageAreaField;
			// Selecting the current field here ensures CurrentField is non-null before any other
			// member is used.
			SetCurrentField(0);
		}
		#endregion

		#region Overriden Methods

		#region IField Members
		/// <summary>
		/// Returns the diameter as a double in meters, since UnitizedCurrentField forces that unit.
		/// </summary>
		public object GetValue( int id )
		{
			SetCurrentField( id );
			return this.GetDoubleValue( id );
		}

		public System.Collections.IDictionary GetValues( HmIDCollection ids )
		{
			return CurrentField.GetValues( ids );  

		}

		public System.Collections.IDictionary GetValues()
		{
			return CurrentField.GetValues();  

		}

		#endregion

		#region IEditField Members
		/// <summary>
		/// Only diameters change here; areas are not recomputed.
		/// </summary>
		public void SetValues( SetValuesOperation operation, object value )
		{
			this.EditableCurrentField.SetValues( operation, value );
		}

		/// <summary>
		/// The diameter must be stored before Compute reads it back to derive the area.
		/// </summary>
		public void SetValue( int id, object value )
		{

			SetCurrentField( id );
			EditableCurrentField.SetValue( id, value );
			this.Compute(id);
		}
		#endregion

		#region IUnitizedField Members
		/// <summary>
		/// Unlike the area wrapper, this does not call SetCurrentField first; it relies on the
		/// current field always being the diameter field.
		/// </summary>
		public double GetDoubleValue(int id)
		{
			return this.UnitizedCurrentField.GetDoubleValue( id );
		}
		#endregion

		#region ISelectableField
		public void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
		{
			this.SelectableCurrentField.SetValues(operation, value, filterContextCollection);
        }
        #endregion
		#region ICloneable Members

		/// <summary>
		/// The clone is of the wrapped diameter field, not of this wrapper, so it does not carry
		/// the area update.
		/// </summary>
		public object Clone()
		{
			return ( this.CurrentField as ICloneable ).Clone();
		}

		#endregion
		#endregion

		#region Properties

		#region IUnitizedField Members
		/// <summary>
		/// Reads and writes go through UnitizedDiameterField, which sets meters on each access. A
		/// unit given to the setter therefore lasts only until the next access through that
		/// property.
		/// </summary>
		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get
			{
				return UnitizedDiameterField.WorkingUnitIndex;
			}
			set
			{
				UnitizedDiameterField.WorkingUnitIndex = value;
			}
		}

		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get
			{
				return UnitizedDiameterField.StorageUnitIndex;
			}
		}
		#endregion

		#region IField Members
		public int Id
		{
			get
			{
				return CurrentField.Id;
			}
		}

		public string Notes
		{
			get
			{
				return CurrentField.Notes;
			}
			set
			{
				CurrentField.Notes = value;
			}
		}

		public FieldDataType FieldDataType
		{
			get
			{
                return FieldDataType.Real;
			}
        }

		public string Label
		{
			get
			{
				return CurrentField.Label;
			}
			set
			{
				CurrentField.Label = value;
			}
        }

        public string Category
        {
            get
            {
                return CurrentField.Category;
            }
            set
            {
                CurrentField.Category = value;
            }
        }
        #endregion

		#region IEditField Members
		public object DefaultValue
		{
			get
			{
				return EditableCurrentField.DefaultValue;
			}
        }
        #endregion
		#endregion

		#region Protected Methods
		/// <summary>
		/// Example: a diameter of 2 m gives 2 × 2 × π / 4 ≈ 3.14159, written to AverageAreaField as
		/// a plain double. The local named averageArea holds the diameter read in meters.
		/// </summary>
		protected void Compute(int id)
		{
			double averageArea =
				UnitizedDiameterField.GetDoubleValue(id);
			
            AverageAreaField.SetValue(id, averageArea * averageArea * Math.PI / 4D);
		}
		/// <summary>
		/// The id is ignored, and the diameter field is always selected.
		/// </summary>
		protected void SetCurrentField(int id)
		{
            m_fieldCurrent = m_fieldDiameter;
		}
		#endregion

		#region Protected Properties
		protected IEditField DiameterField
		{
			get
			{
				return m_fieldDiameter;
			}
		}
		protected IEditField AverageAreaField
		{
			get
			{
				return m_fieldAverageArea;
			}
		}
		protected IUnitizedField UnitizedAverageAreaField
		{
			get
			{
				((IUnitizedField)AverageAreaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareMeters;
				return (IUnitizedField)AverageAreaField;
			}
		}
		protected IUnitizedField UnitizedDiameterField
		{
			get
			{
				((IUnitizedField)DiameterField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
				return (IUnitizedField)DiameterField;
			}
		}
		protected IField CurrentField
		{
			get
			{
				return m_fieldCurrent;
			}
		}
        protected IEditField EditableCurrentField
		{
			get
			{
                return (IEditField)CurrentField;
			}
		}
        /// <summary>
        /// Forces meters so that GetValue and GetDoubleValue report the diameter in meters.
        /// </summary>
        protected IUnitizedField UnitizedCurrentField
		{
			get
			{
                ((IUnitizedField)EditableCurrentField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                return (IUnitizedField)EditableCurrentField;
			}
		}
        protected ISelectableField SelectableCurrentField
		{
			get
			{
                return (ISelectableField)CurrentField;
			}
		}
		#endregion

		#region Overriden Properties
		#region IField Members
		/// <summary>
		/// Returns a fixed name, while Id, Label and the other properties come from the wrapped
		/// diameter field.
		/// </summary>
		public string Name
		{
            get
            {
                return "CircularTankSectionType_TankDiameter";
            }
        }
        #endregion
        #endregion

        #region Fields
        private IEditField m_fieldDiameter;
		private IEditField m_fieldAverageArea;
		private IField m_fieldCurrent;
		#endregion
	}
	#endregion
}
