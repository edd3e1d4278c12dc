/*
 * Presents a tank's average-area field as an editable, unitized field and keeps the diameter field
 * in step with it. Reads and writes go to the average-area field, which SetCurrentField selects
 * whatever id it is given. After a single-id SetValue, Compute reads the stored area in square
 * meters and writes the matching diameter. The bulk SetValues overloads pass straight through
 * without recomputing diameters. Several accessors set the wrapped field's working unit before
 * returning it, so reading values through them changes that field's working unit as a side effect.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Domain
{
	#region TankAverageAreaToDiameterUnitizedField Class
	public class TankAverageAreaToDiameterUnitizedField : 
		IUnitizedField, 
		IField, 
		IEditField, 
		ISelectableField, 
		ICloneable
	{
		#region Constructor
		public TankAverageAreaToDiameterUnitizedField( 
			IField sectionTypeField, IEditField averageAreaField, 
			IEditField diameterField )
		{
			m_fieldDiameter = diameterField;
			m_fieldAverageArea = averageAreaField;
			// Selecting the current field here ensures CurrentField is non-null before any other
			// member is used.
			SetCurrentField( 0 );
		}
		#endregion

		#region Overriden Methods

		#region IField Members
		/// <summary>
		/// Returns the area as a double in square meters, because GetDoubleValue goes through
		/// UnitizedCurrentField, which forces that unit.
		/// </summary>
		public object GetValue( int id )
		{
			SetCurrentField( id );
			return this.GetDoubleValue( id );
		}

		/// <summary>
		/// Unlike GetValue, this skips the square-meter handling and returns the wrapped field's
		/// dictionary directly.
		/// </summary>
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
		/// Bulk writes go to the average-area field only; diameters are not recomputed here.
		/// </summary>
		public void SetValues( SetValuesOperation operation, object value )
		{
			this.EditableCurrentField.SetValues( operation, value );
		}

		/// <summary>
		/// Order matters: the area must be stored before Compute reads it back to derive the
		/// diameter.
		/// </summary>
		public void SetValue( int id, object value )
		{
			SetCurrentField( id );
			EditableCurrentField.SetValue( id, value );
            Compute(id);
		}
		#endregion

		#region IUnitizedField Members
		public double GetDoubleValue(int id)
		{
			SetCurrentField( id );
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
		/// The clone is of the wrapped average-area field, not of this wrapper, so it does not
		/// carry this wrapper's diameter update.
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
		/// Backed by UnitizedAverageAreaField, which sets square meters before each read or write.
		/// A unit given to the setter therefore lasts only until the next access through that
		/// property.
		/// </summary>
		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get
			{
				return UnitizedAverageAreaField.WorkingUnitIndex;
			}
			set
			{
				UnitizedAverageAreaField.WorkingUnitIndex = value;
			}
		}

		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get
			{
				return UnitizedAverageAreaField.StorageUnitIndex;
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
                // Fixed as Real because GetValue surfaces values as doubles through
                // GetDoubleValue.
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
		/// Example: an area of 3.14159 m² gives 3.14159 / (π/4) = 4, and its square root gives a
		/// diameter of 2. The local named radius holds the area read in square meters, and the
		/// result is handed to DiameterField as a plain double.
		/// </summary>
		protected void Compute(int id)
		{
			double radius =
				UnitizedAverageAreaField.GetDoubleValue(id);			

			// A = d^2 * pi / 4
#pragma warning disable 612, 618
			DiameterField.SetValue(id, Math.Sqrt(radius / (Math.PI / 4D)));
#pragma warning restore 612, 618
		}
		/// <summary>
		/// The id is ignored, and the average-area field is always selected.
		/// </summary>
		protected void SetCurrentField(int id)
		{
            m_fieldCurrent = m_fieldAverageArea;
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
		/// <summary>
		/// Assigning the working unit on every access is what makes GetDoubleValue calls through
		/// this property return square meters.
		/// </summary>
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
        /// Applies the same square-meter forcing as UnitizedAverageAreaField to whichever field is
        /// current.
        /// </summary>
        protected IUnitizedField UnitizedCurrentField
		{
			get
			{
                ((IUnitizedField)EditableCurrentField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareMeters;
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
		/// Returns a fixed name rather than the wrapped field's name, while Id, Label and the other
		/// properties still come from the wrapped field.
		/// </summary>
		public string Name
		{
            get
            {
                return "NonCircularTankSectionType_TankAverageArea";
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
