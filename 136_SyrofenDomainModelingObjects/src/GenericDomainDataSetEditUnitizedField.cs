using System;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// This a basic unitized field managed without any cross element policy
	/// </summary>
	internal sealed class GenericDomainDataSetEditUnitizedField : DomainDataSetEditFieldBase, IUnitizedField
	{
		#region Construction

		/// <summary>
		/// Constructor for generic unitized field
		/// </summary>
		public GenericDomainDataSetEditUnitizedField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainDataSetDataBroker dataSetDataBroker)
			: base(domainDataSet, fieldType, dataSetDataBroker) { }
		#endregion

		#region IField Members

		/// <summary>
		/// Gets storage unit
		/// </summary>     
		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get
			{
				// The storage unit always comes from the field type, so it cannot differ between
				// instances of the same field type.
				return FieldType.StorageUnit();
			}
		}

		/// <summary>
		/// The working unit is kept per instance and holds the enum default until set. It is not
		/// derived from the field type.
		/// </summary>
		private UnitConversionManager.UnitIndex workingUnitIndex;
		/// <summary>
		/// Gets/sets working unit
		/// </summary>     
		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get
			{
				return workingUnitIndex;
			}
			set
			{
				workingUnitIndex = value;
			}
		}

		/// <summary>
		/// Retrieves a typed value from the database (in working units).
		/// </summary>
		/// <param name="id">The record key which identifies the record value</param>
		/// <returns>Converted value from the database.</returns>
		public double GetDoubleValue(int id)
		{
			// The unboxing cast throws if GetValue returns null or a boxed value of another type,
			// such as an Int32, even when the number itself is valid.
			return UnitLibrary.GetValueInWorkingUnit((Double)GetValue(id), this);
		}
		#endregion

	}
}
