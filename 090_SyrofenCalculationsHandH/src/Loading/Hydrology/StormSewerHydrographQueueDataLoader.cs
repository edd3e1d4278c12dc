using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology;
using Syrofen.Domain;

namespace Syrofen.Calculations.HandH.Loading.Hydrology
{
   public class StormSewerHydrographQueueDataLoader : HydrographQueueDataLoader
   {
      public StormSewerHydrographQueueDataLoader(int ownerId, int id, IDomainDataSet domainDataSet,
         INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
         : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
      {
      }

      /// <summary>
      /// The header is the same whether or not isLoading is set. It is the node's own hydrograph
      /// (the kind the storm-sewer factory gives a catchment's hydrograph loader and the pond route
      /// factory the hydrograph loader), with this loader's ID and label.
      /// </summary>
      protected override IDataHeader GetHydrographHeader(bool isLoading)
      {
         return new DataHeader(DataType.Hydrograph, 3, 6, ID, ID, Label, string.Empty);
      }
   }
}
