/*
 * Two enumerations of product names, AutoCAD-based hosts and Bentley products, each ending with an
 * Other catch-all value.
 */
namespace Syrofen.Arx.Managed
{
  public enum ACADProductNameEnum
  {
    AutoCAD = 0,
    Civil3d = 1,
    MEP = 2,
    MAP = 3,
    Other = 4,
  }

  public enum BentleyProductNameEnum
  {
    CivilStorm = 0,
    HAMMER = 1,
    SewerCAD = 2,
    SewerGEMS = 3,
    StormCAD = 4,
    WaterCAD = 5,
    WaterGEMs = 6,
    Other = 7,
  }
}
