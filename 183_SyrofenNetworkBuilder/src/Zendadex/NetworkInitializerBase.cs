using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Network;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.NetworkBuilder.Zendadex
{
  /// <summary>
  /// Numbered from 1, so 0 matches no subnetwork type.
  /// </summary>
  public enum ZendadexSubNetworkTypes
  {
    GravitySubNetwork = 1,
    PressureSubNetwork = 2
  }

  /// <summary>
  /// The numbers follow GarvivikVertexTypes up to 6 and then diverge, for example 7 is PumpBattery
  /// here but CrossSection there.
  /// </summary>
  public enum ZendadexVertexTypes
  {
    Manhole = 1,
    Transition = 2,
    WetWell = 3,
    Outfall = 4,
    Pump = 5,
    PressureJunction = 6,
    PumpBattery = 7,
    AirValve = 8,
    PondOutletStructure = 9,
  }

  public enum ZendadexEdgeTypes
  {
    GravityPipe = 1,
    PressurePipe = 2,
    DiversionLink = 3,
    Gutter = 4,
  }
}
