/*
 * Builds field objects for unit demand data and triggers bulk recomputation of unit demand base
 * flows. The cross-element list manager swaps in recomputing field classes for the loading-unit
 * count and load ID columns. Its ReComputeAll overloads choose either the active alternative or
 * every Demand alternative, and ask the Idaho data connection to recompute base flow for each one.
 * The two collection field classes hand their data tables to a
 * UnitDemandCollectionFieldListManager. All five support element field classes store the value
 * through the base SetValue first, then flag unit demand load data as modified when the data set
 * is an IdahoDomainDataSet.
 */
using System;
using System.Data;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Water;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water
{
   #region UnitDemandCrossElementFieldListManager
   /// <summary>
   /// Cross-element field list manager that chooses special field classes for two unit demand load
   /// columns and exposes bulk base-flow recomputation through IUnitDemandBulkReCompute.
   /// </summary>
   public sealed class UnitDemandCrossElementFieldListManager : GenericAlternativeCrossElementFieldListManager, IUnitDemandBulkReCompute
   {
      #region IUnitDemandBulkReCompute Members

      /// <summary>
      /// Recomputes only the active alternative, the same as calling ReComputeAll(false).
      /// </summary>
      public void ReComputeAll()
      {
         ReComputeAll(false);
      }

      public void ReComputeAll(bool updateAllDemandAlternatives)
      {
         HmIDCollection alternativeIDs;

         // With true, the IDs come from every element of the "Demand" alternative manager. With
         // false, a one-item collection holds ActiveAlternativeID, so if the active alternative is
         // 5, only alternative 5 is recomputed.
         if (updateAllDemandAlternatives)
            alternativeIDs = DomainDataSet.AlternativeManager("Demand").ElementIDs();
         else
            alternativeIDs = new HmIDCollection(new int[] { ActiveAlternativeID });

         ReComputeAllBasic(alternativeIDs);
      }

      #endregion

      #region Constructors

      public UnitDemandCrossElementFieldListManager(IDomainDataSet domainDataSet,
                                                    IFieldType collectionFieldType, IFieldType hmIDFieldType, ICrossElementFieldListManagerDataBroker crossElementFieldListManagerDataBroker)
         : base(domainDataSet, collectionFieldType, hmIDFieldType, crossElementFieldListManagerDataBroker)
      {
      }

      #endregion

      #region Overrides

      /// <summary>
      /// Matches on the exact field type name. The loading-unit count gets the unitized recompute
      /// variant and the load ID gets the plain one, and both receive this manager and the data
      /// broker. Any other name falls through to the base factory.
      /// </summary>
      protected override IField NewField(IFieldType fieldType)
      {
         switch (fieldType.Name)
         {
            case "UnitDemandLoadCollection_NumberOfLoadingUnits":
               return new UnitDemandCollectionReComputeBaseFlowCrossElementUnitizedField(DomainDataSet, fieldType, this, CrossElementFieldListManagerDataBroker);
            case "UnitDemandLoadCollection_UnitDemandLoadID":
               return new UnitDemandCollectionReComputeBaseFlowCrossElementField(DomainDataSet, fieldType, this, CrossElementFieldListManagerDataBroker);
            default:
               return base.NewField(fieldType);
         }
      }
      #endregion

      #region Private Methods

      private void ReComputeAllBasic(HmIDCollection demandAlternativeIDs)
      {
         // Throws NotSupportedException before any alternative is touched whenever the broker's
         // connection is not an IIdahoDataConnection, so a mismatch causes no partial work.
         if (CrossElementFieldListManagerDataBroker.Connection is IIdahoDataConnection == false)
            throw new NotSupportedException();

         IIdahoDataConnection idc = (IIdahoDataConnection)CrossElementFieldListManagerDataBroker.Connection;

         // Makes one BulkReComputeUnitDemandBaseFlow call per alternative, in the collection's
         // order. An empty collection makes no calls, and if a call throws, the remaining
         // alternatives are not processed.
         foreach (int demandAlternativeID in demandAlternativeIDs)
         {
            idc.BulkReComputeUnitDemandBaseFlow(demandAlternativeID);
         }
      }

      #endregion
   }
   #endregion

   #region UnitDemandCollectionAlternativeField

   /// <summary>
   /// Alternative-backed collection field whose rows are managed by a
   /// UnitDemandCollectionFieldListManager.
   /// </summary>
   public sealed class UnitDemandCollectionAlternativeField : DomainElementCollectionAlternativeFieldBase
   {

      public UnitDemandCollectionAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
         : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
      {
      }

      protected override ICollectionFieldListManager NewCollectionFieldListManager(DataTable dataTable)
      {
         // The cast throws InvalidCastException if FieldType is not an IDomainElementFieldType.
         // The alternative type it yields and the connection's field type broker are passed to the
         // new list manager.
         return new UnitDemandCollectionFieldListManager(DomainDataSet, FieldType, dataTable,
            AlternativeRecordDataBroker.Connection.DomainElementFieldTypeDataBroker, ((IDomainElementFieldType)FieldType).AlternativeType);
      }
   }
   #endregion

   #region UnitDemandCollectionField

   /// <summary>
   /// Collection field that builds the same UnitDemandCollectionFieldListManager as the alternative
   /// variant, from the same inputs.
   /// </summary>
   public sealed class UnitDemandCollectionField : DomainElementCollectionFieldBase
   {

      public UnitDemandCollectionField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType,
                                       IAlternativeRecordDataBroker alternativeRecordDataBroker)
         : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
      { }

      protected override ICollectionFieldListManager NewCollectionFieldListManager(DataTable dataTable)
      {
         return new UnitDemandCollectionFieldListManager(DomainDataSet, FieldType, dataTable,
                                                         AlternativeRecordDataBroker.Connection.DomainElementFieldTypeDataBroker, ((IDomainElementFieldType)FieldType).AlternativeType);
      }
   }
   #endregion

   #region UnitDemandLoadField

   internal class UnitDemandLoadField : SupportElementFieldBase
   {
      internal UnitDemandLoadField(IDomainDataSet dataSet, IFieldType attributeType, ISupportElementManagerDataBroker dataBroker)
         : base(dataSet, attributeType, dataBroker)
      {
      }

      /// <summary>
      /// The value is stored by the base class before the modified flag is set. For data sets that
      /// are not IdahoDomainDataSet, the flag is not set.
      /// </summary>
      public override void SetValue(int elementID, object value)
      {
         base.SetValue(elementID, value);

         if (DomainDataSet is IdahoDomainDataSet)
            ((IdahoDomainDataSet)DomainDataSet).MarkUnitDemandLoadDataModified();
      }

   }
   #endregion

   #region UnitDemandLoadUnitizedField

   internal class UnitDemandLoadUnitizedField : SupportElementUnitizedFieldBase
   {
      internal UnitDemandLoadUnitizedField(IDomainDataSet dataSet, IFieldType attributeType, ISupportElementManagerDataBroker dataBroker)
         : base(dataSet, attributeType, dataBroker)
      {
      }

      /// <summary>
      /// Same store-then-mark order as the plain field, applied to unitized values.
      /// </summary>
      public override void SetValue(int elementID, object value)
      {
         base.SetValue(elementID, value);

         if (DomainDataSet is IdahoDomainDataSet)
            ((IdahoDomainDataSet)DomainDataSet).MarkUnitDemandLoadDataModified();
      }

   }
   #endregion

   #region UnitDemandLoadReferenceField

   internal class UnitDemandLoadReferenceField : SupportElementReferenceFieldBase
   {
      internal UnitDemandLoadReferenceField(IDomainDataSet dataSet, IFieldType attributeType, ISupportElementManagerDataBroker dataBroker)
         : base(dataSet, attributeType, dataBroker)
      {
      }

      /// <summary>
      /// Same store-then-mark order, applied to reference values.
      /// </summary>
      public override void SetValue(int elementID, object value)
      {
         base.SetValue(elementID, value);

         if (DomainDataSet is IdahoDomainDataSet)
            ((IdahoDomainDataSet)DomainDataSet).MarkUnitDemandLoadDataModified();
      }

   }
   #endregion

   #region UnitDemandLoadEnumeratedField

   internal class UnitDemandLoadEnumeratedField : SupportElementEnumeratedFieldBase
   {

      internal UnitDemandLoadEnumeratedField(IDomainDataSet dataSet, IFieldType attributeType, ISupportElementManagerDataBroker dataBroker)
         : base(dataSet, attributeType, dataBroker)
      {
      }

      public override void SetValue(int elementID, object value)
      {
         base.SetValue(elementID, value);

         if (DomainDataSet is IdahoDomainDataSet)
            ((IdahoDomainDataSet)DomainDataSet).MarkUnitDemandLoadDataModified();
      }

      /// <summary>
      /// Each enumerated member is a GenericSupportElementEnumeratedMember bound to this field, the
      /// support element type's Id and the data set's field manager.
      /// </summary>
      protected override IEnumeratedMember NewEnumeratedMember(IEnumeratedTypeMember enumTypeMember)
      {
         return new GenericSupportElementEnumeratedMember(
            enumTypeMember, this, SupportElementType.Id, DomainDataSet.FieldManager);
      }
   }
   #endregion

   #region UnitDemandLoadCollectionField

   internal class UnitDemandLoadCollectionField : SupportElementCollectionFieldBase
   {
      internal UnitDemandLoadCollectionField(IDomainDataSet dataSet, IFieldType attributeType, ISupportElementManagerDataBroker dataBroker)
         : base(dataSet, attributeType, dataBroker)
      {
      }

      /// <summary>
      /// Same store-then-mark order, applied to collection values.
      /// </summary>
      public override void SetValue(int elementID, object value)
      {
         base.SetValue(elementID, value);

         if (DomainDataSet is IdahoDomainDataSet)
            ((IdahoDomainDataSet)DomainDataSet).MarkUnitDemandLoadDataModified();
      }

   }
   #endregion
}
