/*
 * Declares a class whose only member is a parameterless constructor that does nothing, so it holds
 * no state and loads no data.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Library
{
  public class OvertoppingWeirDataLoader
  {
    public OvertoppingWeirDataLoader()
    {
    }
  }
}
