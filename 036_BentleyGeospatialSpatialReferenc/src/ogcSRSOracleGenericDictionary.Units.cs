using Bentley.Ogc;

namespace Bentley.Geospatial.SpatialReferenceSystems.Oracle10
{
  // The unit half of the Oracle dictionary: the codes Oracle stores its base units under, and the unit
  // loader that hands a code to the distance loader, then to the angle loader.
  public abstract partial class SRSOracleGenericDictionary
  {
    public static string MeterCode() { return "Meter"; }

    public static string DegreeCode() { return "Decimal Degree"; }

    public static string RadianCode() { return "Radian"; }

    protected override IOgcUnit LoadUnit(string pi_Code)
    {
      return LoadDistanceUnit(pi_Code) ?? LoadAngleUnit(pi_Code);
    }
  }
}
