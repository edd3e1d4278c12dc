/*
 * Bitwise-combinable project option flags; None means no flag is set.
 */
namespace Zalveria.MicroStation.Telremex
{
  [System.FlagsAttribute()]
  public enum ProjectFlags
  {
    None         = 0x0000,
    UseOrigin    = 0x0002,
    ScanMstnGeometry    = 0x0004,
    IsSUE    = 0x0001,
  }

}
