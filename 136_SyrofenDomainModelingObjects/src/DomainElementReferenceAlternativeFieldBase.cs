/*
 * Resolves a reference field's alternative record from one chosen alternative. The integer
 * ActiveAlternativeID holds zero until set. AlternativeRecord looks that ID up in the data set's
 * alternative manager for AlternativeType and takes the alternative's record for the field's
 * domain element type.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	#region DomainElementReferenceAlternativeFieldBase

	public abstract class DomainElementReferenceAlternativeFieldBase : DomainElementReferenceFieldBase, IAlternativeField
	{
		#region Constructor

		public DomainElementReferenceAlternativeFieldBase(
			IDomainDataSet domainDataSet,
			IFieldType fieldType,
			IDomainElementType domainElementType,
			IAlternativeRecordDataBroker alternativeRecordDataBroker)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{ }

		#endregion // Constructor

		#region IModelingElementProperty Members

		int m_alternativeID = 0;

		public int ActiveAlternativeID 
		{
			get { return m_alternativeID; }
			set { m_alternativeID = value; }
		}

		public override IAlternativeRecord AlternativeRecord()
		{
			// The explicit cast throws InvalidCastException if the manager returns an element that
			// is not an IAlternative.
			IAlternative activeAlternative = (IAlternative)DomainDataSet.AlternativeManager(AlternativeType.Id).Element(this.ActiveAlternativeID);
			return activeAlternative.AlternativeRecord(DomainElementType.Id);
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Returns the same ID that AlternativeRecord uses, so both follow one setting.
		/// </summary>
		protected override int AlternativeID()
		{
			return this.ActiveAlternativeID;
		}
		#endregion // Overrides
	}

	#endregion // DomainElementReferenceAlternativeFieldBase
}
