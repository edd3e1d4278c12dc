using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Support
{
	/// <summary>
	/// Unitized version of QueryParameterField
	/// </summary>
	public class UnitizedQueryParameterField : QueryParameterField, IUnitizedField
	{
        /// <summary>
        /// Defaults to the parameter's own unit, so until changed, working and storage units are
        /// the same.
        /// </summary>
        private UnitConversionManager.UnitIndex m_workingUnitIndex;

		public UnitizedQueryParameterField(IQueryParameter parameter) : base(parameter)
		{
            m_workingUnitIndex = UnitConversionManager.Current.UnitIndexFor(parameter.Unit);
		}

		#region IUnitizedField Members

		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Real; }
		}

		public override Unit StorageUnit
		{
			get { return QueryParameter.Unit; }
		}

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return UnitConversionManager.Current.UnitIndexFor(StorageUnit); }
        }

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return m_workingUnitIndex; }
            set { m_workingUnitIndex = value; }
        }

		/// <summary>
		/// The id is not used for the value; the field holds one value for the parameter.
		/// </summary>
		public override object GetValue(int id)
		{
			return GetDoubleValue(id);
		}

		public override void SetValue(int id, object value)
		{
			// Input is in the working unit and is stored in the parameter's unit; value must be a
			// boxed double.
			QueryParameter.Value = StorageUnit.ConvertFrom((double)value, WorkingUnit);
		}

		public virtual double GetDoubleValue(int id)
		{
			// A missing value is replaced by the default, or by 0.0 when there is no default, and
			// the replacement is written back to the parameter.
			if (QueryParameter.Value == null) 
			{			
				if (QueryParameter.DefaultValue == null) 
				{
					// Bed Rock and its unit conversions aren't properly initialized
					// and calling UnitAt(UnitIndex) with anything less than equal to 0
					// will result in a crash.  This is because of bogus logic in the following method call.
					// To combat this, we will 'default' in these cases even through it is wrong
					QueryParameter.Value = 0.0;
				} 
				else 
				{
					QueryParameter.Value = QueryParameter.DefaultValue;
				}
			}
		
            // Converts from storage to the working unit for display.
            return (WorkingUnit.ConvertFrom((double)QueryParameter.Value, StorageUnit));
		}

		#endregion

        protected virtual Unit WorkingUnit
        {
            get
            {
                return UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
            }
        }
	}
}
