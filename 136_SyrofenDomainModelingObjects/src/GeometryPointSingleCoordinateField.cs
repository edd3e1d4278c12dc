/*
 * A sealed single-coordinate field that gets both its clone and its point geometry field by lookup
 * in the data set's field manager.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// A field for a single coordinate of a point geometry field (HMIGeometry)
	/// </summary>
	internal sealed class GeometryPointSingleCoordinateField : GeometryPointSingleCoordinateBase
	{
		#region ICloneable Members

		public override object Clone()
		{
			// The clone is whatever the field manager returns for this field's name, alternative
			// type name and element type name.
			return DomainDataSet.FieldManager.DomainElementField(Name, this.AlternativeType.Name, this.DomainElementType.Name);
		}

		#endregion


		#region Structors
		public GeometryPointSingleCoordinateField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Syrofen.Domain.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
		}
		#endregion

		protected override GeometryPointFieldBase NewGeometryPointField()
		{
			// The cast throws InvalidCastException if the HMIGeometry field found here is not a
			// GeometryPointFieldBase.
			return (GeometryPointFieldBase)DomainDataSet.FieldManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry", this.DomainElementType.Name); 
		}
	}
}
