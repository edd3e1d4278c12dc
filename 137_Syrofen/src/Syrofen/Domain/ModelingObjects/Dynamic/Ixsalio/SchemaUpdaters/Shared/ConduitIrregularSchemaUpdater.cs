/*
 * Carries irregular conduit cross-section data across a schema change by capturing it before its
 * field types are deleted and writing it back afterwards. StmcAndSwrIrregularConduitMap describes
 * what to carry: three physical-alternative fields and the irregular channel collection with six
 * per-row fields, read through a non-cached alternator that is given an old data set.
 * StmcAndSwrIrregularConduitUpdater builds that map in RunPreUpdate, runs its pre-update, then
 * deletes the field types, and in RunPostUpdate lets the same map finish.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared
{
   /// <summary>
   /// Source and target element type are both the conduit element manager, so conduit elements map
   /// onto conduit elements.
   /// </summary>
   public class StmcAndSwrIrregularConduitMap : DomainElementMap
   {
      public StmcAndSwrIrregularConduitMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IDomainDataSet oldDataset)
         : base((int)DomainElementType.ConduitElementManager, (int)DomainElementType.ConduitElementManager, dataSetType, progressIndicator, oldDataset)
      {
      }

      protected override void InitializeAlternators()
      {
         // Only the physical alternative is mapped, and the old data set given to the constructor
         // is passed through to the alternator.
         DynamicAlternatorNonCached alternator = new DynamicAlternatorNonCached(DataSet, (int)AlternativeType.PhysicalAlternative, (int)AlternativeType.PhysicalAlternative, ProgressIndicator, "Irregular Conduit Physical", OldDataSet);
         alternator.AddFieldMap("IrregularChannelType_LeftBankStation");
         alternator.AddFieldMap("IrregularChannelType_RightBankStation");
         alternator.AddFieldMap("OpenChannelWeightingMethod");
         alternator.AddFieldMap(GetStationElevationMap());
         Alternators.Add(alternator);
      }

      private DynamicAlternatorCollectionFieldMap GetStationElevationMap()
      {
         // Every row field keeps the same name on both sides, so this map copies the collection's
         // rows field for field without renaming.
         DynamicAlternatorCollectionFieldMap genericCxCollectionMap = new DynamicAlternatorCollectionFieldMap("IrregularChannelCollection", "IrregularChannelCollection");

         genericCxCollectionMap.AddFieldMap("IrregularChannelCollection_Station", "IrregularChannelCollection_Station");
         genericCxCollectionMap.AddFieldMap("IrregularChannelCollection_Elevation", "IrregularChannelCollection_Elevation");
         genericCxCollectionMap.AddFieldMap("IrregularChannelCollection_ManningsN", "IrregularChannelCollection_ManningsN");
         genericCxCollectionMap.AddFieldMap("IrregularChannelCollection_DarcyWeisbachE", "IrregularChannelCollection_DarcyWeisbachE");
         genericCxCollectionMap.AddFieldMap("IrregularChannelCollection_HazenWilliamsC", "IrregularChannelCollection_HazenWilliamsC");
         genericCxCollectionMap.AddFieldMap("IrregularChannelCollection_KuttersN", "IrregularChannelCollection_KuttersN");
         return genericCxCollectionMap;
      }

      protected override void InitializeFieldRenamers()
      {
      }

      protected override void InitializeFieldMaps()
      {

      }
   }

   public class StmcAndSwrIrregularConduitUpdater : SchemaUpdaterBase
   {
      public StmcAndSwrIrregularConduitUpdater(SchemaVersion maxVersion, IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IDomainDataSet oldDataSet)
         : base(maxVersion, dataSetType, progressIndicator)
      {
         _oldDataSet = oldDataSet;
      }

      public override void RunPreUpdate(IDomainDataSet dataSet)
      {
         // A new map is built on each call, replacing any map from an earlier run.
         _conduitMap = new StmcAndSwrIrregularConduitMap(DataSetType, ProgressIndicator, _oldDataSet);
         _conduitMap.RunPreUpdate(dataSet);

         // Deletion comes after the map's pre-update, so the map sees the fields while they still
         // exist.
         DeleteFields();
      }

      /// <summary>
      /// Besides the mapped fields, this also removes the stations modifier, elevations modifier
      /// and collection count types, which the map does not copy; overrides can change the set
      /// deleted.
      /// </summary>
      protected virtual void DeleteFields()
      {
         DeleteFieldType(AlternativeType.PhysicalAlternative, "IrregularChannelType_LeftBankStation");
         DeleteFieldType(AlternativeType.PhysicalAlternative, "IrregularChannelType_RightBankStation");
         DeleteFieldType(AlternativeType.PhysicalAlternative, "IrregularChannelType_StationsModifier");
         DeleteFieldType(AlternativeType.PhysicalAlternative, "IrregularChannelType_ElevationsModifier");
         DeleteFieldType(AlternativeType.PhysicalAlternative, "IrregularChannelCollection");
         DeleteFieldType(AlternativeType.PhysicalAlternative, "IrregularChannelCollectionCount");
         DeleteFieldType(AlternativeType.PhysicalAlternative, "OpenChannelWeightingMethod");
      }

      public override void RunPostUpdate(IDomainDataSet dataSet)
      {
         _conduitMap.RunPostUpdate(dataSet);
      }

      /// <summary>
      /// Null until RunPreUpdate runs, which RunPostUpdate relies on.
      /// </summary>
      private StmcAndSwrIrregularConduitMap _conduitMap;
      private IDomainDataSet _oldDataSet;
   }
}
