/*
 * Builds the composite outlet structure for a conduit modeled as a culvert. It reads everything
 * from the conduit link named by Topology rather than from an outlet list. ReadStructureData reads
 * the headwater and tailwater into a new composite. It then asks ReadCulvert for a header chosen
 * by the conduit's shape, and passes that header to the factory's loader to produce the single
 * culvert structure it adds. Every header this class creates carries the topology in its Tag.
 */
using System.Linq;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HandH.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;

namespace Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures
{
  // This class is used for both dynamic calculations and GVF Outlet Structures.
  public class ConduitCulvertOutletStructureDataLoader : CompositeOutletStructureDataLoader
  {
    public ConduitCulvertOutletStructureDataLoader(int ownerId, int id, IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IOutletStructureTopologyData topology, IDataLoaderCache dataLoaderCache)
      : base(ownerId, id, dataReader, domainDataSet, engineInput, dataLoaderCache)
    {
      Topology = topology;
    }

    /// <summary>
    /// Link data for the conduit; ReadCulvert uses its LinkId to look up the culvert flag, shape
    /// and label.
    /// </summary>
    public IOutletStructureTopologyData Topology { get; set; }

    protected override IDataHeader NewOutletStructureHeader()
    {
      IDataHeader header = base.NewOutletStructureHeader();
      // The assignment overwrites any Tag the base header had; the headwater and tailwater headers
      // below follow the same pattern.
      header.Tag = Topology;
      return header;
    }

    protected override IDataHeader NewHeadwaterHeader()
    {
      IDataHeader header = base.NewHeadwaterHeader();
      header.Tag = Topology;
      return header;
    }

    protected override IDataHeader NewTailwaterHeader()
    {
      IDataHeader header = base.NewTailwaterHeader();
      header.Tag = Topology;
      return header;
    }

    protected override Syrofen.Domain.ICollectionFieldListManager GetOutletListCollection()
    {
      return null;
    }

    protected override ICompositeOutletStructure ReadStructureData(Syrofen.Domain.ICollectionFieldListManager cflm)
    {
      CompositeOutletStructure cos = new CompositeOutletStructure(OwnerID, ID);

      ReadHeadwater(cos);
      ReadTailwater(cos);

      // ReadCulvert returns null when the shape is user defined or unmapped; the composite is then
      // left empty, which the structure count check reports.
      IDataHeader culvHeader = ReadCulvert(null, -1);
      if (culvHeader == null)
      {
        return cos;
      }
      // The Tag holds the composite and the topology as a two-element array, and the loaded
      // culvert gets the same pair below.
      culvHeader.Tag = new object[] { cos, Topology };
      ((DataHeader)culvHeader).SetId(cos.Count);

      IHHDataLoader culvLoader = DataReader.GetDataLoader(culvHeader);
      IOutletStructure culv = culvLoader.ReadData() as IOutletStructure;
      culv.Tag = new object[] { cos, Topology };

      cos.Add(culv);

      return cos;
    }

    protected override IDataHeader ReadCulvert(Syrofen.Domain.ICollectionFieldListManager cflm, int index)
    {
      IDataHeader culvertHeader = null;
      // The cast assumes the Physical field holds a bool for this link.
      bool isCulvert = (bool)GetDomainElementValue("Conduit", "Physical", "isCulvert", Topology.LinkId);

      //isCulvert should never be false.
      if (isCulvert)
      {
        var shape = (ConduitShapeEnum)GetDomainElementValue("Conduit", "Physical", "ConduitShape", Topology.LinkId);
        var type = DataType.FRMNONE;
        // Box and catalog box map to the same data type. User defined and any shape not listed
        // leave FRMNONE, so no header is built and null is returned.
        switch (shape)
        {
          case ConduitShapeEnum.CircularConduitType:
            type = DataType.FRMOTCLVCR;
            break;
          case ConduitShapeEnum.Elliptical:
            type = DataType.FRMCULVERTELLIPSE;
            break;
          case ConduitShapeEnum.BoxConduitType:
          case ConduitShapeEnum.CatalogBox:
            type = DataType.FRMOTCLVBX;
            break;
          case ConduitShapeEnum.PipeArchConduitType:
            type = DataType.FRMCULVERTARCH;
            break;
          case ConduitShapeEnum.UserDefined:
            break;
        }

        if (type != DataType.FRMNONE)
        {
          //index using max of culvertcount.
          culvertHeader = new DataHeader(type, 4, 2, ID, -1, (string)LabelField.GetValue(Topology.LinkId), (++CulvertCount).ToString());
        }
      }

      return culvertHeader;
    }
  }
}
