/*
 * Collection field holding a list of gutter sections per element; irregular gutters keep their
 * cross section points in a separate per-item data field. Helpers hand out those data and count
 * fields for an element and item, and CopyFrom rebuilds a target element's list from a source
 * field. Clearing an element removes the cross section data of irregular items before dropping
 * their rows. Each edit ends by writing the list manager back with SetValue.
 */
using System.Data;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Units;

namespace Syrofen.Domain.StormSewer
{
	/// Used for DomainElement fields containing GutterSectionCollection data i.e. HMI Geometry gutters
	public class GutterSectionCollectionField : DomainElementCollectionFieldBase, IGutterSectionCollectionField
	{
		public GutterSectionCollectionField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
			:
			base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
		}

		#region IGutterSectionCollection Members
		/// <summary>
		/// Gets the gutter cross section data collection field for the provided item ID.
		/// </summary>
		/// <param name="elementID"></param>
		/// <param name="itemID"></param>
		/// <returns></returns>
		public virtual IGutterCrossSectionDataCollectionField GetGutterCrossSectionDataFor(int elementID, int itemID)
		{
			// Looks up the named cross section data field for this element type and wraps its
			// field type in a fresh field bound to the element and item.
			var field = (IDomainField)this.DomainDataSet.FieldManager.DomainElementField(HmiGutterSectionCollectionField.CustomField.GutterCrossSectionData.ToString(), "HmiDataSetGeometry", DomainElementType.Name);
			return new GutterCrossSectionDataCollectionField(this.DomainDataSet, field.FieldType, DomainElementType, AlternativeRecordDataBroker, elementID, itemID);
		}
		/// <summary>
		/// Gets the gutter cross section data count field for the provided item ID.
		/// </summary>
		/// <param name="elementID"></param>
		/// <param name="itemID"></param>
		/// <returns></returns>
		public virtual IField GetGutterCrossSectionDataCountFieldFor(int elementID, int itemID)
		{
			var field = (IDomainField)this.DomainDataSet.FieldManager.DomainElementField(HmiGutterSectionCollectionField.CustomField.GutterCrossSectionDataCount.ToString(), "HmiDataSetGeometry", DomainElementType.Name);
			// The count field is given its own data field for the same element and item, built by
			// the method above.
			return new GutterCrossSectionDataCountField(this.DomainDataSet, field.FieldType, DomainElementType, AlternativeRecordDataBroker, elementID, GetGutterCrossSectionDataFor(elementID, itemID));
		}
		/// <summary>
		/// Deletes the gutter cross section data for the provided element ID and item id
		/// </summary>
		/// <param name="elementID"></param>
		/// <param name="itemID"></param>
		public virtual void DeleteGutterCrossSectionDataFor(int elementID, int itemID)
		{
			IEditField field = this.GetGutterCrossSectionDataFor(elementID, itemID);
			var listMgr = (ICollectionFieldListManager)field.GetValue(elementID);
			// Deleting position 0 until Count reaches 0 empties the list. The emptied manager is
			// then written back so the removal is stored.
			while (listMgr.Count > 0)
			{
				listMgr.Delete(0);
			}
			field.SetValue(elementID, listMgr);
		}
		public void CopyFrom(IGutterSectionCollectionField field, int sourceID, int targetID)
		{
			//this method is gross because it involved accessing the gutter section and gutter cross section values directly without the list managers
			if (this.AlternativeRecord().IsLocal(targetID))
			{
				// The target is cleared first, including cross section data of its irregular
				// items, so the rebuilt list holds no old rows.
				DeleteCollectionData(targetID);
				var sourceListMgr = field.GetValue(sourceID) as IGutterSectionCollectionFieldListManager;
				var targetListMgr = GetEmptyCollectionFieldListManager() as IGutterSectionCollectionFieldListManager;
				var sourceShapeField = sourceListMgr.Field(HmiGutterSectionCollectionFieldListManager.Section.GutterShape.ToString());
				var sourceCrossSectionIndexField = sourceListMgr.Field
					(HmiGutterSectionCollectionFieldListManager.Section.GutterSectionCollection_CrossSectionIndex.ToString());
				var targetShapeField = targetListMgr.Field(
					HmiGutterSectionCollectionFieldListManager.Section.GutterShape.ToString()) as IEditField;
				var targetCrossSectionIndexField = targetListMgr.Field(
					HmiGutterSectionCollectionFieldListManager.Section.GutterSectionCollection_CrossSectionIndex.ToString());
				var inflowTypeField = targetListMgr.Field(HmiGutterSectionCollectionFieldListManager.Section.InflowPatternType_BaseInflow.ToString()) as IEditField;

				// Each source item adds one target item with the same shape stored as an int. Only
				// irregular gutters also copy their cross section data, fetched through each
				// side's own field for its element.
				for (int item = 0; item < sourceListMgr.Count; item++)
				{
					var targetItemID = targetListMgr.Add();
					var shape = (GutterShapeTypeEnum)sourceShapeField.GetValue(item);
					targetShapeField.SetValue(targetItemID, (int)shape);
					if (shape == GutterShapeTypeEnum.IrregularGutter)
					{
						var sourceCrossSectionData = field.GetGutterCrossSectionDataFor(sourceID, (int)sourceCrossSectionIndexField.GetValue(item));
						var targetCrossSectionData = GetGutterCrossSectionDataFor(targetID, (int)targetCrossSectionIndexField.GetValue(item));
						targetCrossSectionData.SetValue(targetID, sourceCrossSectionData.GetValue(sourceID));
					}

				}
				// The new list is stored only after all items have been added.
				SetValue(targetID, targetListMgr);
			}
		}
		#endregion

		protected override ICollectionFieldListManager NewCollectionFieldListManager(DataTable dataTable)
		{
			// Builds the gutter-section list manager over the given table, passing the
			// connection's domain element field type broker and the alternative type of this
			// field's type.
			return new GutterSectionCollectionFieldListManager(this.DomainDataSet, this.FieldType, dataTable,
				AlternativeRecordDataBroker.Connection.DomainElementFieldTypeDataBroker, ((IDomainElementFieldType)this.FieldType).AlternativeType);
		}

		//clears out the gutter shapes and cross sections and clears the storage
		private void DeleteCollectionData(int targetID)
		{
			var targetListMgr = (ICollectionFieldListManager)GetValue(targetID);
			var shapeField = targetListMgr.Field(HmiGutterSectionCollectionFieldListManager.Section.GutterShape.ToString());
			var crossSectionIndexField = targetListMgr.Field(HmiGutterSectionCollectionFieldListManager.Section.GutterSectionCollection_CrossSectionIndex.ToString());
			// Works on row 0 until the list is empty. For an irregular row, the cross section data
			// is deleted through its stored index before the row itself.
			while (targetListMgr.Count > 0)
			{
				var gutterShape = (GutterShapeTypeEnum)shapeField.GetValue(0);
				if (gutterShape == GutterShapeTypeEnum.IrregularGutter)
				{
					var crossSectionIndex = (int)crossSectionIndexField.GetValue(0);
					DeleteGutterCrossSectionDataFor(targetID, crossSectionIndex);
				}
				targetListMgr.Delete(0);
			}
			SetValue(targetID, targetListMgr);
		}
	}
}
