/*
 * Loads an outfall node whose data form depends on the boundary condition type read from the
 * domain. ReadHeaders and ReadDataImpl branch on the same value and build matching headers, so the
 * form listed for loading is the one attached to the node. That form is either a time-elevation
 * table tagged "T_E" or an elevation-flow curve tagged "E_Q". Any other boundary type lists no
 * header and yields a node with neither form set.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network.Nodes;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Nodes
{
  public class OutfallNodeDataLoader : NetworkElementDataLoaderBase
  {
    public OutfallNodeDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
                                 IDataLoaderFactory dataReader, IDataLoaderCache dataLoaderCache)
      : base(ownerId, id, domainDataSet, engineInput, dataReader, dataLoaderCache) {}

    public override IList<IDataHeader> ReadHeaders(params object[] args)
    {
      // Capacity 1 because at most one boundary form applies.
      IList<IDataHeader> headers = new List<IDataHeader>(1);

      var boundaryConditionType =
        (BoundaryConditionTypeEnum)GetDomainElementValue("Outfall", "BoundaryCondition",
                                                         "BoundaryConditionType", ID);

      switch (boundaryConditionType)
      {
        case BoundaryConditionTypeEnum.TimeElevationType:
          headers.Add(new DataHeader(DataType.FRMTBLTIME, ElementCategory.Node, NodeDataCategory.Boundary,
                                     OwnerID, ID, Label, "T_E"));
          break;
        case BoundaryConditionTypeEnum.ElevationFlowCurveType:
          headers.Add(new DataHeader(DataType.FRMOTLEQS, ElementCategory.Node, NodeDataCategory.Boundary,
                                     OwnerID, ID, Label, "E_Q"));
          break;
      }

      return headers;
    }

    protected override IHHElement ReadDataImpl(params object[] args)
    {
      BoundaryConditionTypeEnum boundaryConditionType =
        (BoundaryConditionTypeEnum)GetDomainElementValue("Outfall", "BoundaryCondition",
                                                         "BoundaryConditionType", ID);

      IDataHeader headerTimeElev = null;
      IDataHeader headerElevQ    = null;
      // JCT is only a starting value: every branch of the switch overwrites it, and the default
      // branch sets default(NodeType) rather than keeping JCT.
      NodeType    nodeType       = NodeType.JCT;
      // ICPR ends as 2 for a time-elevation boundary, 1 for an elevation-flow curve and 0
      // otherwise, and at most one of the two header fields is non-null.
      int         icpr           = 0;

      switch (boundaryConditionType)
      {
        case BoundaryConditionTypeEnum.TimeElevationType:
          headerTimeElev = new DataHeader(DataType.FRMTBLTIME, ElementCategory.Node, NodeDataCategory.Boundary,
                                          OwnerID, ID, Label, "T_E");
          nodeType = NodeType.E_T;
          icpr     = 2;
          break;
        case BoundaryConditionTypeEnum.ElevationFlowCurveType:
          headerElevQ = new DataHeader(DataType.FRMOTLEQS, ElementCategory.Node, NodeDataCategory.Boundary,
                                       OwnerID, ID, Label, "E_Q");
          nodeType    = NodeType.E_Q;
          icpr        = 1;
          break;
        default:
          nodeType = default(NodeType);
          break;
      }

      var outfallNode = new OutfallNode(OwnerID, ID, nodeType)
      {
        FormTblTime = headerTimeElev,
        FormEQTW    = headerElevQ,
        ICPR        = icpr,
        Label       = Label
      };

      return outfallNode;
    }

    /// <summary>
    /// Nothing is validated for outfalls; the boundary type alone decides which form is attached.
    /// </summary>
    protected override void ValidateImpl(bool isComputing) {}
  }
}
