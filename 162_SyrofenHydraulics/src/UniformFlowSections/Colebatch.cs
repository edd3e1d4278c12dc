using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.User;

namespace Syrofen.Hydraulics.UniformFlowSections
{
  /// <summary>
  /// From the Syrofen Methods help...
  /// 
  /// "The number of parts used to compute n is a function of the difference between the surface 
  /// elevation and the lowest n-value in the cross section. The following shows the equations 
  /// used to calculate the number of divisions for a given cross section... "
  /// 
  /// P = 20 * (Surface Elevation - Minimum Roughness Elevation)
  /// 
  /// P is then rounded up to the next highest odd number (there must be an identified centerline).
  /// For sections that have n-values varying from 0.035 (channel) to 0.04 (over-banks), P is not
  /// less than 39.
  /// 
  /// In this algorithm (which is the complicated square method) the cross section is split into
  /// P parts.  The X values of the parts are found by dividing the width of the cross section
  /// by P.  Each individual X value is found by adding the calculated increment to the previous 
  /// X value.  The Y values (elevations) are found by interpolating the original Y data to the 
  /// computed X values.  The flow area (W) is computed for each part by using the elevations 
  /// computed in the preceding step.  The roughnesses are found by interpolating the 
  /// original roughness data to the computed elevations.  An n-value and flow area are computed 
  /// for each increment by averaging the roughnesses and flow area of each part.  The 
  /// roughnesses are weighted by taking the flow area of each increment into account when the 
  /// roughnesses are computed.  The total flow area for the cross section is computed by adding 
  /// all the flow areas.  The total conveyance is computed as the sum of the flow area of each 
  /// increment times the roughness of each increment to the 1.5 power (W * n^1.5).  Total 
  /// conveyance is divided by the total flow area and the result is raised to the 2/3 power
  /// to compute the weighted roughness for the user-defined surface elevation."
  /// 
  /// </summary>
  public sealed class Colebatch : WeightedRoughnessMethodBase
  {
    private Colebatch()
    {
    }

    /// <summary>
    /// Returns the area-weighted composite roughness for the given surface elevation. It takes
    /// n^1.5 for each wetted segment, weights it by that segment's flow area, divides by the total
    /// area and raises the result to the 2/3 power. For example, two segments of equal area with n
    /// of 0.04 and 0.09 give (0.008 + 0.027) / 2 = 0.0175, and 0.0175^(2/3) is about 0.067.
    /// </summary>
    public override double SolveForWeightedRoughness(
      double surfaceElevation, DoubleCollection roughnessCoefficients, 
      DoubleCollection stations, DoubleCollection elevations, 
      DoubleCollection startingStations, DoubleCollection endingStations)
    {
      // Checks the inputs before any indexing, because roughnessCoefficients[0] is read directly
      // below.
      ValidateInput(stations, elevations, roughnessCoefficients);
      
      // Step one, find the elevation range of the cross section.
      DoubleCollection elevationRange = CalculateElevationRange(elevations);

      // Step two, split the cross section into P parts and find the X value of each part.
      // This functionality is provided by the CutSectionBelowSurfaceElevation method.

      // Step three, for each part compute the flow area (W) using the stations from station two
      //  and the elevations computed in step one.
      // Step four, find the roughness for each part by linearly interpolating the original 
      // cross section to the stations computed in step three.
      // Step five, compute the increment roughness (sometimes called the weighted roughness)
      // by averaging the roughnesses and flow area of each part.  The roughnesses are weighted by 
      // taking the flow area of each increment into account when the roughnesses are computed.
      // Use the following formula:
      // n = [(W1 * n1^1.5) + (W2 * n2^1.5) + ….… + (Wp * np^1.5)] / (W1 + W2 + …… + Wp)
      // [The following ^1.5 notation denotes the power of 1.5]

      double minRoughness = roughnessCoefficients[0];
      
      // If the surface is at or below the lowest point of the section, no segment is wet. The
      // method then returns the smallest roughness coefficient instead of running the weighting.
      if (surfaceElevation <= elevationRange[0])
      {
        // The complicated square method must compute for the lowest roughness,
        // not simply not bother to compute altogether.
        for (int j = 0; j < roughnessCoefficients.Count; j++)
        {
          if (roughnessCoefficients[j] < minRoughness) minRoughness = roughnessCoefficients[j];
        }

        return minRoughness;
      }

      // Each returned Segment carries its own roughness and computes its own area below the
      // surface. That area is the weight used in the sum below.
      ArrayList segments = CutSectionBelowSurfaceElevation(stations, elevations, 
        startingStations, endingStations, 
        roughnessCoefficients, surfaceElevation);
      
      double runningTotal = 0.0;
      double thisFlowArea = 0.0;
      double totalFlowArea = 0.0;

      for (int i=0; i < segments.Count; i++)
      {
        Segment segment = (Segment) segments[i];
        thisFlowArea = segment.CalculateSegmentFlowArea(surfaceElevation);
        // Each segment adds area times n^1.5, so segments with a larger flow area pull the
        // composite value toward their own roughness.
        runningTotal += thisFlowArea * Math.Pow(segment.Roughness, 1.5);
        totalFlowArea +=  thisFlowArea;
      }

      // The exponent 2/3 undoes the 1.5 power applied per segment, so the result is again a
      // Manning-style n rather than n^1.5.
      return Math.Pow(runningTotal / totalFlowArea, 2.0 / 3.0);
    }

    /// <summary>
    /// Returns the single shared instance. The private constructor stops other code from creating
    /// its own instances.
    /// </summary>
    public static Colebatch Instance
    {
      get
      {
        return m_instance;
      }
    }

    static Colebatch m_instance = new Colebatch();
  }
}
