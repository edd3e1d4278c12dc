using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// GeometryPointAlternativeRecord is a standard HmIAlternativeRecord that handles access to a
	/// GeometryPointField, which is a derivation of IGeometryPointField that fully supports the field interface.
	/// </summary>
	/// <remarks>
	/// This object should never be confused with a GeometryPointAlternativeField, which would expose the ability
	/// to hook events in all elements of this type.  
	/// </remarks>
	/// <seealso cref="HmIAlternativeRecord"/>
	/// <seealso cref="IGeometryPointAlternativeRecord"/>
	/// <seealso cref="HmIAlternativeField"/>
	/// <seealso cref="GeometryPointField"/>
	/// <seealso cref="GeometryPointAlternativeField"/>
	/// <seealso cref="ReferenceNodeAlternativeRecord"/>
	/// <seealso cref="ReferenceNodeField"/>
	/// <seealso cref="PolylineAlternativeRecord"/>
	/// <seealso cref="PolylineField"/>
	internal sealed class GeometryPointAlternativeRecord : GeometryAlternativeRecordBase, IGeometryPointAlternativeRecord
	{
		/// <summary>
		/// Cached on first use by the GeometryPointField property.
		/// </summary>
		private IGeometryPointField geometryPointField;
		/// <summary> Integrity-preserving method for accessing schematic attributes in this type.</summary>
		/// <param name="elementID">The ID of the element of interest.</param>
		/// <param name="attributeTypeID">The ID of the attribute of interest.</param>
		/// <returns><see cref="IHmIAlternativeRecord.GetValue"/></returns>
		public override object GetValue(int elementID, int attributeTypeID, UnitConversionManager.UnitIndex unit)
		{
			// Point geometry requests go to the point field; all other attributes go to the base
			// record.
			if (attributeTypeID == GeometryPointField.Id) return GetPoint(elementID);
			return base.GetValue (elementID, attributeTypeID, unit);
		}

		/// <summary>
		/// Integrity-preserving method for mutating values in this type.
		/// </summary>
		/// <param name="elementID">The ID of the element of interest.</param>
		/// <param name="attributeTypeID">The ID of the attribute of interest.</param>
		/// <param name="newVal">The new value to be applied.</param>
		/// <exception cref="System.ArgumentException">Thrown if the given object is the wrong type.</exception>
		/// <exception cref="System.ArrayTypeMismatchException">Thrown if the supplied array is the wrong type.</exception>
		public override void SetValue(int elementID, int attributeTypeID, UnitConversionManager.UnitIndex unit, object newVal)
		{
			// Point geometry changes go to the point field; all other attributes go to the base
			// record.
			if (attributeTypeID == GeometryPointField.Id)
			{
				SetPoint(elementID, (GeometryPoint) newVal);
			}
			else base.SetValue(elementID, attributeTypeID, unit, newVal);
		}


		/// <summary>
		/// Fast retrieval method for many values in this type.
		/// </summary>
		/// <param name="attributeTypeID">The ID of the attribute of interest.</param>
		/// <returns><see cref="IHmIAlternativeRecord.GetValues"/></returns>
		public override IDictionary GetValues(int attributeTypeID, UnitConversionManager.UnitIndex unit)
		{
			// This returns every element's point, keyed by element ID, straight from the field
			// without unit conversion.
			if (attributeTypeID == GeometryPointField.Id) return GeometryPointField.GetValues();
			return base.GetValues(attributeTypeID, unit);
		}

		/// <summary>
		/// Returns the value of the point geometry for the point with the given ID.
		/// </summary>
		/// <param name="domainElementID">The ID of the point of interest.</param>
		/// <returns><see cref="IGeometryPointAlternativeRecord.GetPoint"/></returns>
		public GeometryPoint GetPoint(int domainElementID)
		{
			return GeometryPointField.GetPoint(domainElementID);
		}

		/// <summary>
		/// Changes the value of the point geometry for the point with the given ID.
		/// </summary>
		/// <param name="domainElementID">The ID of the point of interest.</param>
		/// <param name="point">The new value of the point geometry.</param>
		/// <exception cref="System.ArgumentException">Thrown if the given object is the wrong type.</exception>
		/// <exception cref="System.ArrayTypeMismatchException">Thrown if the supplied array is the wrong type.</exception>
		public void SetPoint(int domainElementID, GeometryPoint point)
		{
			GeometryPointField.SetPoint(domainElementID, point);
		}

		/// <summary> Constructor for GeometryPointAlternativeRecord instances. Also called by derived type constructors.</summary>
		/// <param name="alternative"><see cref="GenericAlternativeRecord.GenericAlternativeRecord(IAlternative, IAlternativeRecordDataBroker, int)"/></param>
		/// <param name="dataBroker"><see cref="GenericAlternativeRecord.GenericAlternativeRecord(IAlternative, IAlternativeRecordDataBroker, int)"/></param>
		/// <param name="domainElementTypeID"><see cref="GenericAlternativeRecord.GenericAlternativeRecord(IAlternative, IAlternativeRecordDataBroker, int)"/></param>
		public GeometryPointAlternativeRecord(IAlternative alternative, IAlternativeRecordDataBroker dataBroker, int domainElementTypeID)
			: base(alternative, dataBroker, domainElementTypeID)
		{
		}

		/// <summary>
		/// Create and return an IdentifiableArrayAlternativeRecordDataReader that is associated with the IAlternativeRecordDataReaderBroker
		/// and suitable for this Alternative Record.
		/// </summary>
		/// <param name="dataReaderBroker">An IAlternativeRecordDataReaderBroker that the new IAlternativeRecordDataReader will be associated with.</param>
		/// <returns>An IAlternativeRecordDataReader that will provide data from the given data reader broker and is suitable for this alternative record.</returns>
		protected override IAlternativeRecordDataReader NewAlternativeRecordDataReader(IAlternativeRecordDataReaderBroker dataReaderBroker)
		{
			return new GenericAlternativeRecordDataReader(dataReaderBroker, this);
		}

		private IGeometryPointField GeometryPointField
		{
			get
			{
				// Resolved lazily on first use; the cast throws if the base record's geometry
				// field is not a point field.
				if (geometryPointField == null)
				{
					geometryPointField = (IGeometryPointField) GeometryField();
				}
				return geometryPointField;
			}
		}
	}
}
