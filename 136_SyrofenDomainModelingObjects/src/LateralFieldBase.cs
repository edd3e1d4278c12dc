using System;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	#region LateralFieldBase

	/// <summary>
	/// Lateral fields are Driven by a backing geometry field. When the value is set on this 
	/// field, the geometry field is "refreshed".
	/// </summary>
	/// <remarks>
	/// This also overides the SetValue. This allows the field to take control of the setting of 
	/// the actual value.
	/// </remarks>
	public abstract class LateralFieldBase : DomainElementFieldBase
	{
		#region Member Properties
		/// <summary>
		/// Gets the geometry lateral field.
		/// </summary>
		/// <value>The geometry lateral field.</value>
		protected IGeometryLateralField GeometryLateralField
		{
			get { return geometryLateralField; }
		}
		#endregion

		#region Construction
		/// <summary>
		/// Initializes a new field.
		/// </summary>
		/// <param name="domainDataSet">The domain data set.</param>
		/// <param name="fieldType">Type of the attribute.</param>
		/// <param name="domainElementType">Type of the model type.</param>
		/// <param name="alternativeRecordDataBroker">The alternative record data broker.</param>
		/// <param name="geometryLateralField">The geometry lateral field.</param>
		public LateralFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType,
			IAlternativeRecordDataBroker alternativeRecordDataBroker, IField geometryLateralField)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			// The cast makes construction fail at once if the supplied field is not a geometry
			// lateral field.
			this.geometryLateralField = (IGeometryLateralField) geometryLateralField;
		}
		#endregion

		#region Overridden Member Methods
		/// <summary>
		/// Sets the value for the field on the "default" element.
		/// </summary>
		/// <param name="elementID">The element ID.</param>
		/// <param name="makeLocal">Flag to determine if the value needs to be set locally.</param>
		/// <param name="value">The value.</param>
		public override void SetValue(int elementID, bool makeLocal, object value)
		{
			// The value is stored first so the lateral refresh reads the new value.
			base.SetValue(elementID, makeLocal, value);
			GeometryLateralField.RefreshLateral(elementID);
		}

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="elementID">The element ID.</param>
		/// <param name="value">The value.</param>
		public override void SetValue(int elementID, object value)
		{
			// Same order as the other overload: store the value, then refresh the geometry for
			// that element.
			base.SetValue(elementID, value);
			GeometryLateralField.RefreshLateral(elementID);
		}
		#endregion

		#region MemberVariables
		private IGeometryLateralField geometryLateralField;
		#endregion
	}
	#endregion
}
