/*
 * Builds the headwater range for a roadway overtopping weir from the conduit's physical data. The
 * range runs from the roadway crest elevation up to the crest plus the maximum overtopping depth,
 * stepped by the culvert depth increment. The result is validated unless IsValidating is set, then
 * tagged with the topology.
 */
using System;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
namespace Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures
{
  public class OvertoppingWeirHeadwaterDataLoader : HeadwaterDataLoader
  {
    /// <summary>
    /// Negative owner and element ids are made positive before reaching the base, e.g. -12 becomes
    /// 12. OwnerID is the id every conduit lookup below uses.
    /// </summary>
    public OvertoppingWeirHeadwaterDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IOutletStructureTopologyData topology, IDataLoaderCache dataLoaderCache)
      : base(Math.Abs(ownerId), Math.Abs(id), domainDataSet, engineInput, dataLoaderCache)
    {
      Topology = topology;
    }

    private IOutletStructureTopologyData Topology { get; set; }

    protected override IHHElement ReadDataImpl(params object[] args)
    {
      if (args != null)
      {
        if (args.Length == 1)
        {
          if (args[0] is bool)
          {
            IsValidating = (bool)args[0];
          }
        }
      }

      // The headwater is keyed by ID, while the overtopping tailwater loader keys its tailwater by
      // OwnerID.
      Headwater headwater = new Headwater(ID, Label);

      double minimum = GetDomainElementDoubleValue("Conduit", "Physical", "Physical_RoadwayCrestElevation", OwnerID, Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet);
      double increment = GetDomainElementDoubleValue("Conduit", "Physical", "Physical_CulvertDepthIncrement", OwnerID, Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet);
      double overtopping = GetDomainElementDoubleValue("Conduit", "Physical", "Physical_MaximumOvertoppingDepth", OwnerID, Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet);
      // Example: a crest of 100 ft with an overtopping depth of 2 ft gives a headwater range of
      // 100 to 102 ft.
      double roadway = minimum + overtopping;
      headwater.Minimum = minimum;
      headwater.Increment = increment;
      headwater.Maximum = roadway;

      if (!IsValidating)
      {
        ValidateStructure(headwater);
      }

      headwater.Tag = Topology;
      return headwater;
    }
  }
}
