/*
 * Represents one Garvivik dataset by passing its id, data broker and manager to the dynamic base
 * dataset. It reports its product as Garvivik and supplies a GarvivikFieldManager for its fields.
 * The shorter constructor passes a NullPresentationUnitsManager when no presentation manager is
 * given.
 */
using Syrofen.DataObjects.Dynamic.Dao;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
   public class GarvivikDomainDataSet : DynamicDomainDataSet
   {
      public GarvivikDomainDataSet(int id, IDomainDataSetDataBroker dataBroker, IDomainDataSetManager domainDataSetManager)
         : this(id, dataBroker, domainDataSetManager, new NullPresentationUnitsManager())
      {
      }

      public GarvivikDomainDataSet(int id, IDomainDataSetDataBroker dataBroker, IDomainDataSetManager domainDataSetManager, IPresentationUnitsManager presentationManager)
         : base(id, dataBroker, domainDataSetManager, presentationManager)
      {
      }

      //
      // Properties
      //

      public override HmiProductBeta Product
      {
         get { return HmiProductBeta.Garvivik; }
      }

      //
      // Methods
      //

      protected override IFieldManager NewFieldManager()
      {
         // Each call builds a new field manager tied to this dataset and to its data connection.
         return new GarvivikFieldManager(this, DataConnection);
      }
   }
}
