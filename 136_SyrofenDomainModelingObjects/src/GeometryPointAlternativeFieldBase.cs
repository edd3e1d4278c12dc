using System;

using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	#region GeometryPointAlternativeFieldBase class

	/// <summary>
	/// An alternative field that has one data value for each alternative
	/// </summary>
	public abstract class GeometryPointAlternativeFieldBase : GeometryPointFieldBase, IAlternativeField
	{
		#region IAlternativeField Members

		/// <summary>
		/// Stays 0 until set. The setter does not check the ID.
		/// </summary>
		private int alternativeID;
		/// <summary>
		/// Active alternative ID
		/// </summary> 
		public int ActiveAlternativeID
		{
			get { return alternativeID; }
			set { alternativeID = value; }
		}

		/// <summary>
		/// Returns the AlternativeRecord associated with the domain element associated with this field object.
		/// </summary>
		/// <returns>The AlternativeRecord</returns>
		public override IAlternativeRecord AlternativeRecord()
		{
			// Resolves the alternative through the manager for this field's own alternative type.
			// The cast throws InvalidCastException if the element found is not an IAlternative.
			IAlternative alternative = (IAlternative)DomainDataSet.AlternativeManager(this.AlternativeType.Id).Element(this.ActiveAlternativeID);
			// The record is taken for this field's domain element type, not for the alternative as
			// a whole.
			return (alternative.AlternativeRecord(this.DomainElementType.Id));
		}

		#endregion

		#region SubClassUse

		/// <summary>
		/// Initializes a new instance of the <see cref="GeometryPointAlternativeFieldBase"/> class.
		/// </summary>
		/// <param name="domainDataSet">The domain data set.</param>
		/// <param name="fieldType">Type of the field.</param>
		/// <param name="domainElementType">Type of the domain element.</param>
		/// <param name="alternativeRecordDataBroker">The alternative record data broker.</param>
		public GeometryPointAlternativeFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Syrofen.Domain.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
		}

		/// <summary>
		/// Lets the base class work with whichever alternative is currently active. Changing
		/// ActiveAlternativeID switches the alternative this field uses.
		/// </summary>
		protected override int AlternativeID()
		{
			return ActiveAlternativeID;
		}

		#endregion


	}

	#endregion
}
