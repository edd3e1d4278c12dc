/*
 * Loads a junction node, which needs no data forms: ReadHeaders returns an empty list, the
 * calculation type is Unassigned and validation does nothing. ReadDataImpl creates a JunctionNode
 * with only the ID and label set.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network.Nodes;
using Syrofen.Calculations.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Nodes
{
  public class JunctionNodeDataLoader : NetworkElementDataLoaderBase
  {
    public JunctionNodeDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, 
                                  IDataLoaderFactory dataReader, IDataLoaderCache dataLoaderCache)
      : base(ownerId, id, domainDataSet, engineInput, dataReader, dataLoaderCache) { }

    public override IList<IDataHeader> ReadHeaders(params object[] args)
    {
      return new List<IDataHeader>();
    }

    public override CalculationType GetCalculationType()
    {
      return CalculationType.Unassigned;
    }

    protected override IHHElement ReadDataImpl(params object[] args)
    {
      JunctionNode junctionNode = new JunctionNode(ID);
      junctionNode.Label = Label;
      
      return junctionNode;
    }

    /// <summary>
    /// Nothing is checked, because no domain values are read beyond the ID and label.
    /// </summary>
    protected override void ValidateImpl(bool isComputing) {}
  }
}
