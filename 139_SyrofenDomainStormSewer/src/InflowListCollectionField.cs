/*
 * Manages a per-element list of inflow items. Each item's InflowType decides which of its columns
 * carry data: a fixed load, a base inflow with an inflow pattern, or an index into a separate
 * hydrograph list. Hydrograph rows live in an InflowHydrographList field keyed by element and item
 * index, reached through GetHydrographFieldFor and a matching count field. CopyFrom rebuilds one
 * element's list from another's after DeleteCollectionData clears the target, which in turn clears
 * each referenced hydrograph list through DeleteHydrographFor. Edits are made on a list manager
 * and stored only when it is passed back to SetValue.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
   #region InflowListCollectionField

   public class InflowListCollectionField : DomainElementCollectionFieldBase, IInflowListCollectionField
   {


      #region Constructors
      public InflowListCollectionField(IDomainDataSet domainDataSet,
                                       IFieldType fieldType,
                                       IDomainElementType domainElementType,
                                       IAlternativeRecordDataBroker alternativeRecordDataBroker)
                                       : base(domainDataSet,
                                              fieldType,
                                              domainElementType,
                                              alternativeRecordDataBroker)
      {
      }

      #endregion //Constructors

      #region Public Methods

      /// <summary>
      /// Builds a hydrograph field for one element and item index from the domain element field
      /// definition; the alternative subclass overrides this to use alternative-specific
      /// definitions.
      /// </summary>
      public virtual IInflowHydrographListCollectionField GetHydrographFieldFor(int elementID, int itemID)
      {
         IDomainField field = (IDomainField)DomainDataSet.FieldManager.DomainElementField("InflowHydrographList",
                                                                                          "InfiltrationAndInflow",
                                                                                          DomainElementType.Name);
         return new InflowHydrographCollectionField(DomainDataSet,
                                                    field.FieldType,
                                                    DomainElementType,
                                                    AlternativeRecordDataBroker,
                                                    elementID,
                                                    itemID);
      }

      public virtual IField GetHydrographCountFieldFor(int elementID, int itemID)
      {
         IDomainField field = (IDomainField)DomainDataSet.FieldManager.DomainElementField("InflowHydrographListCount",
                                                                                          "InfiltrationAndInflow",
                                                                                          DomainElementType.Name);
         // The count field takes its hydrograph field from GetHydrographFieldFor, so an override
         // of that method also changes what the count is taken from.
         return new InflowHydrographListCountField(DomainDataSet,
                                                   field.FieldType,
                                                   DomainElementType,
                                                   AlternativeRecordDataBroker,
                                                   elementID,
                                                   GetHydrographFieldFor(elementID,
                                                                         itemID));
      }

      public virtual void DeleteHydrographFor(int elementID, int itemID)
      {

         IEditField hydographField = GetHydrographFieldFor(elementID, itemID);
         ICollectionFieldListManager editListManager = (ICollectionFieldListManager)hydographField.GetValue(elementID);
         // Deletes from the last row down so the remaining indices do not shift; with Count 3 the
         // rows go 2, 1, 0.
         for (int i = editListManager.Count - 1; i >= 0; i--)
         {
            editListManager.Delete(i);
         }
         // Writes the emptied list back; the deletions are not stored until this call.
         hydographField.SetValue(elementID, editListManager);

      }



      public void CopyFrom(IInflowListCollectionField field, int sourceID, int targetID)
      {

         // Copies only when the target element's record is local in the current alternative
         // record; otherwise the method returns without changing anything.
         if (AlternativeRecord().IsLocal(targetID))
         {
            // Clears the target first, including the hydrograph lists its existing items point to,
            // so old hydrographs are not left behind.
            DeleteCollectionData(targetID);

            IInflowListCollectionFieldListManager sourceList = field.GetValue(sourceID) as IInflowListCollectionFieldListManager;
            // The new list starts empty and is filled row by row below; the cast relies on
            // NewCollectionFieldListManager producing inflow list managers.
            IInflowListCollectionFieldListManager targetList = GetEmptyCollectionFieldListManager() as IInflowListCollectionFieldListManager;

            IField sourceTypeField = sourceList.Field("InflowType");
            IField sourceFixedLoadField = sourceList.Field("FixedLoadType_FixedLoad");
            IField sourceHydroLoadField = sourceList.Field("HydrographLoadType_HydrographIndex");
            IField sourceBaseLoadField = sourceList.Field("InflowPatternType_BaseInflow");
            IField sourceBaseLoadBIPField = sourceList.Field("InflowPatternType_InflowPattern");

            IEditField targetTypeField = targetList.Field("InflowType") as IEditField;
            IEditField targetFixedLoadField = targetList.Field("FixedLoadType_FixedLoad") as IEditField;
            // This field is only read, never written, so it is not cast to IEditField.
            IField targetHydroLoadField = targetList.Field("HydrographLoadType_HydrographIndex");
            IEditField targetBaseLoadField = targetList.Field("InflowPatternType_BaseInflow") as IEditField;
            IEditField targetBaseLoadBIPField = targetList.Field("InflowPatternType_InflowPattern") as IEditField;

            for (int i = 0; i < sourceList.Count; i++)
            {
               
               int targetIndex = targetList.Add();
               InflowTypeEnum type = (InflowTypeEnum)sourceTypeField.GetValue(i);
               targetTypeField.SetValue(targetIndex, (int)type);
               // Only the columns for the item's own type are copied; a type with no case here
               // keeps just its InflowType value.
               switch (type)
               {
                  case InflowTypeEnum.FixedLoadType:
                     targetFixedLoadField.SetValue(targetIndex, sourceFixedLoadField.GetValue(i));
                     break;
                  case InflowTypeEnum.InflowPatternType:
                     targetBaseLoadField.SetValue(targetIndex, sourceBaseLoadField.GetValue(i));
                     targetBaseLoadBIPField.SetValue(targetIndex, sourceBaseLoadBIPField.GetValue(i));
                     break;
                  case InflowTypeEnum.HydrographLoadType:
                     // Hydrograph rows are stored outside this list. The source item's hydrograph
                     // list is fetched by its index and assigned whole to the target hydrograph
                     // field, whose index is read from the target list at the same row.
                     IInflowHydrographListCollectionField sourceHydrographField = field.GetHydrographFieldFor(sourceID, (int)sourceHydroLoadField.GetValue(i));
                     IInflowHydrographListCollectionField targetInflowHydrographField = GetHydrographFieldFor(targetID, (int)targetHydroLoadField.GetValue(i));
                     targetInflowHydrographField.SetValue(targetID, sourceHydrographField.GetValue(sourceID));
                     break;
               }
            }
            // Stores the assembled list; the hydrograph lists were already set item by item above.
            SetValue(targetID, targetList);

         }
      }

      #endregion //Public Methods

      #region Protected Methods

      protected override ICollectionFieldListManager NewCollectionFieldListManager(System.Data.DataTable dataTable)
      {
         // Creates inflow list managers over the given table and passes the alternative type from
         // this field's type, which must be an IDomainElementFieldType for the cast to succeed.
         return new InflowListCollectionFieldListManager(
            DomainDataSet,
            this.FieldType,
            dataTable,
            this.AlternativeRecordDataBroker.Connection.DomainElementFieldTypeDataBroker,
            ((IDomainElementFieldType)FieldType).AlternativeType);
      }

      #endregion // Protected Methods

      #region Private Methods
      /// <summary>
      /// Deletes all the collection data for the target element.
      /// </summary>
      /// <param name="targetID">The ID of the target element.</param>
      private void DeleteCollectionData(int targetID)
      {
         ICollectionFieldListManager targetList = (ICollectionFieldListManager)GetValue(targetID);
         IField sourceTypeField = targetList.Field("InflowType");
         IField sourceHydroLoadField = targetList.Field("HydrographLoadType_HydrographIndex");
         // Always handles and deletes row 0, so the next row moves up. For example, with two rows
         // where the first is a hydrograph item pointing at index 5, hydrograph 5 is cleared, row
         // 0 is removed, and the former row 1 is handled next.
         while (targetList.Count > 0)
         {
            InflowTypeEnum type = (InflowTypeEnum)sourceTypeField.GetValue(0);
            if (type == InflowTypeEnum.HydrographLoadType)
            {
               int index = (int)sourceHydroLoadField.GetValue(0);
               DeleteHydrographFor(targetID, index);
            }
            targetList.Delete(0);
         }
         // Saves the emptied list for the target element; without this call the deletions would
         // not be stored.
         SetValue(targetID, targetList);
      }


      #endregion //Private Methods
   }
   #endregion //InflowListCollectionField
}
