/*
 * Loads a hydrograph node whose hydrology comes from one FRMHYDQUE form, keyed by the node's own
 * ID in both id positions. ReadHeaders lists that form header followed by the headers reported by
 * the loader it resolves to. ReadDataImpl attaches an equal header to a new HydrographNode.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network.Nodes;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Nodes
{
  public class HydrographNodeDataLoader : NetworkElementDataLoaderBase
  {
    public HydrographNodeDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
                                    IDataLoaderFactory dataReader, IDataLoaderCache dataLoaderCache)
      : base(ownerId, id, domainDataSet, engineInput, dataReader, dataLoaderCache) {}

    public override IList<IDataHeader> ReadHeaders(params object[] args)
    {
      List<IDataHeader> headers = new List<IDataHeader>();

      const DataType formType = DataType.FRMHYDQUE;
      var           header    = new DataHeader(formType, ElementCategory.Node, NodeDataCategory.Hydrology, ID, ID, Label, string.Empty);

      headers.Add(header);

      // The factory is asked for the loader of this same header, so the nested form's headers
      // follow the node's own header in the returned list.
      IHHDataLoader loader = DataReader.GetDataLoader(header);

      headers.AddRange(loader.ReadHeaders());

      return headers;
    }

    public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
    {
      configuration.IncrementCountFor(CalculationType.Unassigned);
      configuration.nSCSuh++;        
    }

    protected override IHHElement ReadDataImpl(params object[] args)
    {
      var node = new HydrographNode(ID)
      {
        FormHYGque = new DataHeader(DataType.FRMHYDQUE, ElementCategory.Node, NodeDataCategory.Hydrology, ID, ID, Label, string.Empty)
      };

      return node;
    }

    /// <summary>
    /// Validation only builds the node through ReadData and discards the result.
    /// </summary>
    protected override void ValidateImpl(bool isComputing)
    {
      ReadData();
    }
  }
}
