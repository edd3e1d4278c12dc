namespace Syrofen.NetworkBuilder.Water
{
  /// <summary>
  /// How the valves of a type are made closable when a network is initialized: the criticality
  /// study stores one of these per valve type, and tracing uses UseClosableValveStatus (0).
  /// </summary>
  public enum NetworkClosablePipeDetermination
  {
    UseClosableValveStatus = 0,
    InitialSettingClosedAndClosableValveStatus = 1,
    InitialSettingActiveAndClosableValveStatus = 2,
    InitialSettingNotUnknownAndClosableValveStatus = 3
  }
}
