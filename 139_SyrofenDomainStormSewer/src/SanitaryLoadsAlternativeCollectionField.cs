/*
 * Alternative-specific version of the sanitary loads collection field: reads and writes go through
 * whichever alternative `ActiveAlternativeID` names, and every hydrograph field it creates gets
 * that same ID. `AlternativeRecord` resolves that alternative's record for this element type. The
 * two hydrograph factories look up the alternative field by name for the active alternative and
 * return fields bound to that alternative, so child data stays in the same alternative as the
 * loads.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;



namespace Syrofen.Domain.StormSewer
{
	#region Public Class SanitaryLoadsAlternativeCollectionField

	public class SanitaryLoadsAlternativeCollectionField : SanitaryLoadsCollectionField, IAlternativeField
	{
		/// <summary>
		/// Holds zero until set; `AlternativeRecord` and both factories look up by this ID, so
		/// callers set it first.
		/// </summary>
		private int m_intAlternativeID;

		public SanitaryLoadsAlternativeCollectionField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
		}

		public int ActiveAlternativeID
		{
			get
			{
				return m_intAlternativeID;
			}
			set
			{
				m_intAlternativeID = value;
			}
		}

		/// <summary>
		/// Fetches the alternative with the active ID from the manager for this field's alternative
		/// type, then returns that alternative's record for this element type.
		/// </summary>
		public override IAlternativeRecord AlternativeRecord()
		{
			IAlternative alternative =
					(IAlternative)DomainDataSet.AlternativeManager(AlternativeType.Id).Element(ActiveAlternativeID);

			return alternative.AlternativeRecord(DomainElementType.Id);
		}

		public override ISanitaryHydrographCollectionField GetHydrographFieldFor(int elementID, int index)
		{
			IDomainField domainField =
				((IDomainField)DomainDataSet.FieldManager.AlternativeField("SanitaryInflowHydrographCurve", "SanitaryLoading", DomainElementType.Name, ActiveAlternativeID));

			IAlternativeField newSanitaryHydrographAlternativeCollectionField =
				new SanitaryHydrographAlternativeCollectionField(DomainDataSet, domainField.FieldType, DomainElementType, AlternativeRecordDataBroker, elementID, index);

			// Without this the new field would keep the default ID of zero and act on a different
			// alternative.
			newSanitaryHydrographAlternativeCollectionField.ActiveAlternativeID = ActiveAlternativeID;

			return (ISanitaryHydrographCollectionField)newSanitaryHydrographAlternativeCollectionField;
		}

		public override IField GetHydrographCountFieldFor(int elementID, int index)
		{
			IDomainField domainField =
				((IDomainField)DomainDataSet.FieldManager.AlternativeField("SanitaryInflowHydrographCurveCount", "SanitaryLoading", DomainElementType.Name, ActiveAlternativeID));

			IAlternativeField sanitaryHydrographAlternativeCountField =
				new SanitaryHydrographAlternativeCountField(DomainDataSet, domainField.FieldType, DomainElementType, AlternativeRecordDataBroker, elementID, GetHydrographFieldFor(elementID, index));

			sanitaryHydrographAlternativeCountField.ActiveAlternativeID = ActiveAlternativeID;

			return sanitaryHydrographAlternativeCountField;
		}
	}

	#endregion
}
