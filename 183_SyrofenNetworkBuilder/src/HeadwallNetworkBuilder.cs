using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Network;
using Syrofen.Domain.ModelingObjects;


// HeadwallNetworkConnectionType stands once, in NetworkBuilderLibrary.cs, with the values that
// GetHeadwallNetworkConnectionType stores as the derived result the builders read back.

namespace Syrofen.NetworkBuilder.Water
{
  /// <summary>
  /// The order sets the stored values, Open as 0 and Closed as 1. Inserting a member would shift
  /// them.
  /// </summary>
  public enum IsolationValveSetting
  {
    IsolationValveOpen, // = 0, as in the Idaho enum.
    IsolationValveClosed // = 1
  }

  public enum IdahoPipeStatus
  {
    Open, // = 0, as in the Idaho enum.
    Closed // = 1
  }

  public enum AtWyeLandaVioion
  {
    TowardsWye, // = 0, as in Idaho enum
    AwayFromWye // = 1
  }

  /// <summary>
  /// These explicit numbers differ from ValveStatus, so a setting value and a status value are not
  /// interchangeable.
  /// </summary>
  public enum ValveSetting
  {
    ValveActive = 0,
    ValveInactive = 1,
    ValveClosed = 2
  }

  /// <summary>
  /// Implicit numbering from 0. DoNOtUse is 2 here, but 3 in the pressure zone override enum.
  /// </summary>
  public enum ValveStatus
  {
    AlwaysUse, // = 0 as in the Idaho enum.
    UseWhenClosed, // = 1
    DoNOtUse, // = 2
    UseWhenActive, // = 3
    UseWhenClosedOrActive // = 4
  };

  public enum IdahoEdgeTypes
  {
    Pipe = 1,
  };

  /// <summary>
  /// The numbers are fixed type codes starting at 1. New members need a new number, not reuse of an
  /// existing one.
  /// </summary>
  public enum IdahoVertexTypes
  {
    Junction = 1,
    Reservoir = 2,
    Tank = 3,
    StandardPump = 4,
    PumpStation = 5,
    PBV = 6, // Pressure Break Valve
    PRV = 7, // Pressure Reducing Valve
    PSV = 8, // Pressure Sustaining Valve
    TCV = 9, // Throttle Control Valve
    FCV = 10, // Flow Control Valve
    GPV = 11, // General Purpose Valve, could be a PRV, or PSV, etc.
    Hydrant = 12,
    SurgeTank = 13,
    AirValve = 14,
    HydropneumaticTank = 15,
    SavSrv = 16,
    DischargeToAtmosphere = 17,
    RuptureDisk = 18,
    ValveWithLinearAreaChange = 19,
    Turbine = 20,
    OrificeBetweenTwoPipes = 21,
    CheckValve = 22,
    PeriodicHeadFlow = 23,
    DirectedNode = 24,
    RegulatingValve = 25, // For Gas Networks
  }

  /// <summary>
  /// Stored override values. Only the first three are handled by the segmentation override switch.
  /// </summary>
  public enum OverrideSetting
  {
    isoTraceAlwaysUse = 0,
    isoTraceUseWhenClosed,
    isoTraceDoNotUse,
    isoTraceClosable,
    isoTraceNotClosable
  }

  public enum PipeIsolationTraceType
  {
    PipeTraceClosable = 0,
    PipeTraceNotClosable
  }

  /// <summary>
  /// NoDefault is 0, so a zero value leaves pipes without a default closable state.
  /// </summary>
  public enum DefaultIsClosable
  {
    NoDefault = 0,
    False = 1,
    True = 2,
    TrueIfClosed = 3,
    TrueIfClosedOrHasCheckValve = 4
  };
}
