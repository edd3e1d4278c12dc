/*
 * Creates Garvivik datasets when the base manager asks for one, handing each the manager's broker,
 * the manager itself and the stored presentation manager. When no presentation manager is given,
 * the shorter constructor uses a NullPresentationUnitsManager.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Water;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
   public class GarvivikDomainDataSetManager : DomainDataSetManagerBase
   {
      public GarvivikDomainDataSetManager(IDomainDataSetDataBroker dataBroker, IDataSource dataSource)
         : this(dataBroker, dataSource, new NullPresentationUnitsManager())
      {
      }

      public GarvivikDomainDataSetManager(IDomainDataSetDataBroker dataBroker, IDataSource dataSource, IPresentationUnitsManager presentationManager)
         : base(dataBroker, dataSource)
      {
         PresentationManager = presentationManager;
      }

      //
      // Methods
      //

      protected override IDomainDataSet NewDomainDataSet(int id)
      {
         // Datasets built by this manager are always of the Garvivik type, which the data source's
         // cast depends on.
         return new GarvivikDomainDataSet(id, DomainDataSetDataBroker, this, PresentationManager);
      }

      /// <summary>
      /// The private setter fixes the value at construction, so every dataset this manager builds
      /// receives the same presentation manager.
      /// </summary>
      protected IPresentationUnitsManager PresentationManager { get; private set; }
   }
}
