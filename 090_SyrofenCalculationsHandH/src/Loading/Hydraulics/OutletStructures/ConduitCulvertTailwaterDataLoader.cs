/*
 * Builds the tailwater for a conduit modeled as a culvert, choosing its form from two static
 * settings shared by every instance. In the dynamic case, a library call reads the minimum and
 * maximum from the conduit, and the increment is derived from that range. In the GVF case, either
 * a fixed depth or a level tailwater is used. Validation runs unless IsValidating is set, and the
 * result is tagged with the topology.
 */
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HandH.Domain;
using Syrofen.Calculations.HandH.Library;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
namespace Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures
{
  //This class is used for both dynamic calculations and gvf Outlet Structures.
  public class ConduitCulvertTailwaterDataLoader : TailwaterDataLoader
  {
    public ConduitCulvertTailwaterDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IOutletStructureTopologyData topology, IDataLoaderCache dataLoaderCache)
      : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
    {
      Topology = topology;
    }

    private IOutletStructureTopologyData Topology { get; set; }
    /// <summary>
    /// Because this is static, setting it affects every instance. It has to be set before ReadData
    /// for the intended branch to run.
    /// </summary>
    public static bool IsGVFCulvertCalculation { get; set; }
    /// <summary>
    /// NaN means no depth was given and selects a level tailwater; any other value becomes a fixed
    /// depth.
    /// </summary>
    public static double GVFCulvertTailwater { get; set; }

    protected override Syrofen.Calculations.HHSolver.Domain.IHHElement ReadDataImpl(params object[] args)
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

      var tailwater = new Tailwater(OwnerID, Label);
      ReadTolerances(tailwater.Tolerances);

      // This default stays only in the dynamic branch; the GVF branch below always replaces it
      // with depth or level.
      tailwater.TailwaterType = TailwaterTypeEnum.ConstantTailwater;
      if (!IsGVFCulvertCalculation)
      {
        double min;
        double max;
        PpkDynamicCulvertHWTWRangeLibrary.GetTailwaterFromConduitAsCulvert(DomainDataSet, Topology, out min, out max);
        tailwater.Minimum = min;
        tailwater.Maximum = max;
        // The library derives the increment from the range just read, with 6 as its third
        // argument.
        tailwater.Increment = PpkDynamicCulvertHWTWRangeLibrary.AdjustTailwaterIncrement(tailwater.Minimum, tailwater.Maximum, 6);
      }
      else
      {
        if (!double.IsNaN(GVFCulvertTailwater))
        {
          tailwater.TailwaterType = TailwaterTypeEnum.DepthTailwater;
          tailwater.ConstantTailwater = GVFCulvertTailwater;
        }
        else
        {
          tailwater.TailwaterType = TailwaterTypeEnum.LevelTailwater;
        }
      }

      // Validation runs only while IsValidating is false; a single bool argument sets that flag
      // for this read.
      if (!IsValidating)
      {
        ValidateTailwater(tailwater);
      }

      tailwater.Tag = Topology;

      return tailwater;
    }

    protected override void ReadTolerances(IOutletTailwaterTolerances tolerances)
    {
      tolerances.SetTolerances(30, 0.01, 0.5, 0.01, 0.5, 0.01, 10);
    }
  }
}
