/*
 * Manages each element's list of sanitary loads, where every row's `LoadDefinition` decides which
 * columns matter. Pattern rows use base flow and pattern ID, and unit rows use load ID and unit
 * number. Hydrograph rows hold an index into a separate hydrograph collection field, reached
 * through `GetHydrographFieldFor`. `CopyFrom` first empties the target with
 * `DeleteCollectionData`, which also clears the target's hydrographs, then rebuilds the rows from
 * the source and writes the list back once. The hydrograph factories are virtual, so a subclass
 * can redirect them, and `CopyFrom` and deletion pick that up.
 */
using System.Data;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
	#region Public Class SanitaryLoadsCollectionField

	public class SanitaryLoadsCollectionField : DomainElementCollectionFieldBase, ISanitaryLoadsCollectionField
	{
		#region Constructors

		public SanitaryLoadsCollectionField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType,
			IAlternativeRecordDataBroker alternativeRecordDataBroker)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
		}

		#endregion

		#region ISanitaryLoadsCollectionField Members

		/// <summary>
		/// Builds a new field object on every call; nothing is cached.
		/// </summary>
		public virtual ISanitaryHydrographCollectionField GetHydrographFieldFor(int elementID, int itemID)
		{
			IDomainField field = ((IDomainField)DomainDataSet.FieldManager.DomainElementField(
				"SanitaryInflowHydrographCurve", "SanitaryLoading", DomainElementType.Name));

			return new SanitaryHydrographCollectionField(
				this.DomainDataSet, field.FieldType, this.DomainElementType, AlternativeRecordDataBroker, elementID, itemID);
		}

		public virtual IField GetHydrographCountFieldFor(int elementID, int itemID)
		{
			IDomainField field = ((IDomainField)DomainDataSet.FieldManager.DomainElementField(
				"SanitaryInflowHydrographCurveCount", "SanitaryLoading", DomainElementType.Name));

			// The count field wraps a hydrograph field built for the same element and item.
			return new SanitaryHydrographCountField(
				this.DomainDataSet, field.FieldType, this.DomainElementType, AlternativeRecordDataBroker, elementID, GetHydrographFieldFor(elementID, itemID));
		}

		public virtual void DeleteHydrographFor(int elementID, int itemID)
		{
			IEditField hydrographField = GetHydrographFieldFor(elementID, itemID);
			ICollectionFieldListManager hydrographList = (ICollectionFieldListManager)hydrographField.GetValue(elementID);

			// Deletes from the last item to the first, so the indices still to be deleted stay
			// valid as the list shrinks.
			for (int i = hydrographList.Count - 1; i >= 0; i--)
			{
				hydrographList.Delete(i);
			}

			// The emptied list is written back; removing the items alone does not store the change
			// for the element.
			hydrographField.SetValue(elementID, hydrographList);
		}

		#endregion

		#region Public Method

		public void CopyFrom(ISanitaryLoadsCollectionField field, int sourceID, int targetID)
		{
			// Copies only when the target's record is local; otherwise the call does nothing and
			// the target keeps its current values.
			if (AlternativeRecord().IsLocal(targetID))
			{
				// Clearing first also removes the hydrograph data owned by the old hydrograph
				// rows.
				DeleteCollectionData(targetID);

				ISanitaryLoadsCollectionFieldListManager sourceList = field.GetValue(sourceID) as ISanitaryLoadsCollectionFieldListManager;
				ISanitaryLoadsCollectionFieldListManager targetList = GetEmptyCollectionFieldListManager() as ISanitaryLoadsCollectionFieldListManager;

				IField sourceLoadDefinitionList = sourceList.Field("LoadDefinition");
				IField sourceHydrographIndexList = sourceList.Field("SanitaryHydrographType_HydrographIndex");
				IField sourceBaseFlowList = sourceList.Field("SanitaryPatternLoadType_SanitaryBaseFlow");
				IField sourcePatternIdList = sourceList.Field("SanitaryPatternLoadType_PatternID");
				IField sourceUnitLoadSanitaryLoadIdList = sourceList.Field("SanitaryUnitLoadType_UnitSanitaryLoadId");
				IField sourceUnitLoadUnitNumberList = sourceList.Field("SanitaryUnitLoadType_LoadingUnitNumber");

				IEditField targetLoadDefinitionList = targetList.Field("LoadDefinition") as IEditField;
				// This column is only read, giving the target row's hydrograph index, so it is not
				// cast to `IEditField`.
				IField targetHydrographIndexList = targetList.Field("SanitaryHydrographType_HydrographIndex");
				IEditField targetBaseFlowList = targetList.Field("SanitaryPatternLoadType_SanitaryBaseFlow") as IEditField;
				IEditField targetPatternIdList = targetList.Field("SanitaryPatternLoadType_PatternID") as IEditField;
				IEditField targetUnitLoadUnitSanitaryLoadIdList = targetList.Field("SanitaryUnitLoadType_UnitSanitaryLoadId") as IEditField;
				IEditField targetUnitLoadNumberList = targetList.Field("SanitaryUnitLoadType_LoadingUnitNumber") as IEditField;
				
				for (int i = 0; i < sourceList.Count; i++)
				{
					// `Add` returns the index of the new row, which the writes below use.
					int targetListIndex = targetList.Add();

					LoadDefinitionEnum loadDefinition = (LoadDefinitionEnum)sourceLoadDefinitionList.GetValue(i);
					targetLoadDefinitionList.SetValue(targetListIndex, (int)loadDefinition);

					// Only the columns for the row's load type are copied; any other load type
					// gets just its `LoadDefinition`.
					switch (loadDefinition)
					{
						case LoadDefinitionEnum.SanitaryPatternLoadType:
							targetBaseFlowList.SetValue(targetListIndex, sourceBaseFlowList.GetValue(i));
							targetPatternIdList.SetValue(targetListIndex, sourcePatternIdList.GetValue(i));
							break;

						case LoadDefinitionEnum.SanitaryUnitLoadType:
							targetUnitLoadUnitSanitaryLoadIdList.SetValue(targetListIndex, sourceUnitLoadSanitaryLoadIdList.GetValue(i));
							targetUnitLoadNumberList.SetValue(targetListIndex, sourceUnitLoadUnitNumberList.GetValue(i));
							break;

						case LoadDefinitionEnum.SanitaryHydrographType:
							// The source index selects the source hydrograph, while the target
							// uses the index value its new row holds. The two can differ.
							int hydrographIndex = (int)sourceHydrographIndexList.GetValue(i);

							ISanitaryHydrographCollectionField sourceHydrographField = field.GetHydrographFieldFor(sourceID, hydrographIndex);
							ISanitaryHydrographCollectionField targetHydrographField = GetHydrographFieldFor(
								targetID, (int)targetHydrographIndexList.GetValue(i));

							// Copies the whole hydrograph value from the source element to the
							// target element.
							targetHydrographField.SetValue(targetID, sourceHydrographField.GetValue(sourceID));
							break;
					}
				}

				// All rows are written to the target in one step after the loop.
				SetValue(targetID, targetList);
			}
		}

		#endregion

		#region Protected Method

		/// <summary>
		/// Factory the base class uses to wrap a data table. It passes the field-type data broker
		/// from the connection and this field type's alternative type.
		/// </summary>
		protected override ICollectionFieldListManager NewCollectionFieldListManager(DataTable dataTable)
		{
			return new SanitaryLoadsCollectionFieldListManager(
				this.DomainDataSet, this.FieldType, dataTable,
				this.AlternativeRecordDataBroker.Connection.DomainElementFieldTypeDataBroker, ((IDomainElementFieldType)this.FieldType).AlternativeType);
		}
	
		#endregion

		#region Private Method

		private void DeleteCollectionData(int targetID)
		{
			ICollectionFieldListManager listManager = (ICollectionFieldListManager)GetValue(targetID);
			IField loadDefinitionList = listManager.Field("LoadDefinition");
			IField hydrographIndexList = listManager.Field("SanitaryHydrographType_HydrographIndex");
	
			// Always works on row 0, because each delete shifts the remaining rows up. For
			// example, three rows take three passes.
			while (listManager.Count > 0)
			{
				LoadDefinitionEnum loadDefinition = (LoadDefinitionEnum)loadDefinitionList.GetValue(0);

				switch (loadDefinition)
				{
					case LoadDefinitionEnum.SanitaryHydrographType:
						// The hydrograph index is read before the row is deleted, because it is
						// lost once the row is removed.
						int hydrographIndex = (int)hydrographIndexList.GetValue(0);
						DeleteHydrographFor(targetID, hydrographIndex);
						break;
				}

				listManager.Delete(0);
			}

			// Writes the emptied list back so the cleared state is stored for the target element.
			SetValue(targetID, listManager);
		}

		#endregion
	}

	#endregion
}
