/*
 * Kinds of design standard; the values are explicit and not contiguous.
 */
namespace Syrofen.DesignStandards
{
  public enum DesignStandardType
  {
    Undefined = -1,
    Numerical = 0,
    Range = 1,
    Nonnumerical = 3,
    Enumerated = 5
  }
}
