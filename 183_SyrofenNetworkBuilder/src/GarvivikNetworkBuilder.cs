using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Network;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.NetworkBuilder
{
  public enum GarvivikVertexTypes
  {
    Manhole = 1,
    Transition = 2,
    WetWell = 3,
    Outfall = 4,
    Pump = 5,
    PressureJunction = 6,
    CrossSection = 7,
    Catchbasin = 8,
    PondOutletStructure = 9,
    Pond = 10
  }

  public enum GarvivikEdgeTypes
  {
    GravityPipe = 1,
    PressurePipe = 2,
    /// <summary>
    /// All is 9 rather than the next number in the sequence.
    /// </summary>
    All = 9
  }
}
