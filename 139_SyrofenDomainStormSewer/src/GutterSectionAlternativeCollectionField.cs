/*
 * Gutter section collection field that reads and writes the data of one chosen alternative. Its
 * record comes from the alternative matching ActiveAlternativeID. Each cross-section helper it
 * creates is looked up in that alternative and then given the same id, so nested gutter data stays
 * in that alternative.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.StormSewer
{
	public class GutterSectionAlternativeCollectionField : GutterSectionCollectionField, IAlternativeField
	{
		/// <summary>
		/// Field for managing HMI gutter section collection data
		/// </summary>
		/// <param name="domainDataSet"></param>
		/// <param name="fieldType"></param>
		/// <param name="domainElementType"></param>
		/// <param name="alternativeRecordDataBroker"></param>
		public GutterSectionAlternativeCollectionField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
			:
			base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
		}

		/// <summary>
		/// Alternative record associated with this field
		/// </summary>
		public override IAlternativeRecord AlternativeRecord()
		{
			// Resolves the alternative by ActiveAlternativeID within this field's alternative type
			// and returns its record for this element type.
			IAlternative alt = (IAlternative)this.DomainDataSet.AlternativeManager(AlternativeType.Id).Element(ActiveAlternativeID);
			return alt.AlternativeRecord(DomainElementType.Id);
		}
		public override IGutterCrossSectionDataCollectionField GetGutterCrossSectionDataFor(int elementID, int index)
		{
			// A new helper is built on every call from the field type of the named alternative
			// field; it is not cached.
			var field = (IDomainField)this.DomainDataSet.FieldManager.AlternativeField(HmiGutterSectionCollectionField.CustomField.GutterCrossSectionData.ToString(), "HmiDataSetGeometry", DomainElementType.Name, ActiveAlternativeID);
			IAlternativeField retValue = new GutterCrossSectionDataAlternativeCollectionField(this.DomainDataSet, field.FieldType, DomainElementType, AlternativeRecordDataBroker, elementID, index);
			retValue.ActiveAlternativeID = ActiveAlternativeID;
			return (IGutterCrossSectionDataCollectionField)retValue;
		}
		public override IField GetGutterCrossSectionDataCountFieldFor(int elementID, int index)
		{
			var field = (IDomainField)this.DomainDataSet.FieldManager.AlternativeField(HmiGutterSectionCollectionField.CustomField.GutterCrossSectionDataCount.ToString(), "HmiDataSetGeometry", DomainElementType.Name, ActiveAlternativeID);
			// The count field wraps a data field built by GetGutterCrossSectionDataFor for the
			// same element and index, so both carry this field's alternative id.
			IAlternativeField retValue =  new GutterCrossSectionDataCountAlternativeField(this.DomainDataSet, field.FieldType, DomainElementType, AlternativeRecordDataBroker, elementID, GetGutterCrossSectionDataFor(elementID, index));
			retValue.ActiveAlternativeID = ActiveAlternativeID;
			return retValue;
		}

		/// <summary>
		/// Holds 0 until set, and every lookup above reads it.
		/// </summary>
		public int ActiveAlternativeID { get; set; }

	}
}
