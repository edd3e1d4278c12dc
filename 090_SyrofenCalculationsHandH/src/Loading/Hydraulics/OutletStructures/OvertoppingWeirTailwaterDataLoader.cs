/*
 * Builds the tailwater range for a roadway overtopping weir from the conduit's physical data. The
 * range starts at the roadway crest elevation and steps by the culvert depth increment. Its top is
 * either a user-given maximum tailwater elevation or the crest plus the maximum overtopping depth.
 * Tolerances are fixed constants. The result is validated unless IsValidating is set, then tagged
 * with the topology.
 */
using System;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HandH.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;

namespace Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures
{
  public class OvertoppingWeirTailwaterDataLoader : TailwaterDataLoader
  {
    public OvertoppingWeirTailwaterDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IOutletStructureTopologyData topology, IDataLoaderCache dataLoaderCache)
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

      // The tailwater is keyed by OwnerID, unlike the overtopping headwater, which is keyed by ID.
      Tailwater tailwater = new Tailwater(OwnerID, Label);
      tailwater.TailwaterType = TailwaterTypeEnum.ConstantTailwater;
      ReadTolerances(tailwater.Tolerances);

      double minimum = GetDomainElementDoubleValue("Conduit", "Physical", "Physical_RoadwayCrestElevation", OwnerID, Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet);
      double increment = GetDomainElementDoubleValue("Conduit", "Physical", "Physical_CulvertDepthIncrement", OwnerID, Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet);
      bool isUserDef = (bool)GetDomainElementValue("Conduit", "Physical", "Physical_UserDefinedTailwater", OwnerID);
      double userUpstreamChamber = GetDomainElementDoubleValue("Conduit", "Physical", "Physical_MaximumTailwaterElevation", OwnerID, Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet);
      double overTopping = GetDomainElementDoubleValue("Conduit", "Physical", "Physical_MaximumOvertoppingDepth", OwnerID, Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet);

      tailwater.Minimum = minimum;
      tailwater.Increment = increment;

      // Example: a crest of 100 ft with an overtopping depth of 2 ft gives a maximum of 102 ft,
      // matching the headwater top. With the user flag set, a maximum tailwater elevation of, say,
      // 101 ft is used instead.
      if (isUserDef)
      {
        tailwater.Maximum = userUpstreamChamber;
      }
      else
      {
        tailwater.Maximum = minimum + overTopping;
      }

      // Validation runs only while IsValidating is false.
      if (!IsValidating)
      {
        ValidateTailwater(tailwater);
      }

      tailwater.Tag = Topology;

      return tailwater;
    }

    protected override void ReadTolerances(IOutletTailwaterTolerances tolerances)
    {
      // These constants match the conduit culvert tailwater's except the sixth, which is 0.001
      // here instead of 0.01.
      tolerances.SetTolerances(30, 0.01, 0.5, 0.01, 0.5, 0.001, 10);
    }
  }
}
