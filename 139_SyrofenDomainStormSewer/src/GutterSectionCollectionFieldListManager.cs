/*
 * List manager for gutter section rows. It hands out cross-section item IDs and supplies a special
 * field for the gutter shape column. At construction it seeds a counter from the last unique value
 * of the cross-section index field, and NextItemID then increments and returns that counter.
 * NewField gives the GutterShape attribute a GutterShapeCollectionEnumeratedField that holds this
 * manager, so the field can draw IDs from it.
 */
using System.Data;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
   /// <summary>
   /// Summary description for GutterSectionCollectionFieldListManager.
   /// </summary>
   public class GutterSectionCollectionFieldListManager : DomainElementCollectionFieldListManager, IGutterSectionCollectionFieldListManager
   {
      #region Constructors

      public GutterSectionCollectionFieldListManager(IDomainDataSet                    domainDataSet,
                                                     IFieldType                    collectionFieldType,
                                                     DataTable                        dataTable,
                                                     IDomainElementFieldTypeDataBroker attributeTypeDataBroker,
                                                     IAlternativeType                  alternativeType)

         : base(domainDataSet, collectionFieldType, dataTable, attributeTypeDataBroker, alternativeType)
      {
         ComputeNextItemID();
      }

      #endregion //Constructors

      #region IGutterSectionCollectionFieldListManager Members

      /// <summary>
      /// Pre-increment: with a seed of 4, the first call returns 5 and the next returns 6.
      /// </summary>
      public int NextItemID()
      {
         ItemID++;
         return ItemID; 
      }
      #endregion

      #region Protected Methods

      protected override IField NewField(IFieldType attributeType)
      {
         string fieldName = attributeType.Name;

         switch (fieldName)
         {
            case "GutterShape":
               return new GutterShapeCollectionEnumeratedField(DomainDataSet, attributeType, DataColumn(attributeType), DataView, this); 
         }

         // Any attribute name other than GutterShape falls back to the base factory.
         return base.NewField(attributeType);
      }
      #endregion

      #region Private Methods

      private void ComputeNextItemID()
      {
         IDomainField field = (IDomainField)Field("GutterSectionCollection_CrossSectionIndex");
         int[] itemIDArray = null;
         
         try
         {
             // GetUniqueValues must return an int[], and its last entry becomes the seed, so {-1,
             // 2, 4} seeds 4. An empty array, a wrong type or any exception seeds 0, so the first
             // ID handed out is 1.
             itemIDArray = (int[])field.GetUniqueValues();
             if (itemIDArray.Length > 0)
                 ItemID = itemIDArray[itemIDArray.Length - 1];
             else
                 ItemID = 0;
         }
         catch
         {
             ItemID = 0; 
         }
      }
      #endregion

        private int ItemID { get; set; }
    }
}
