#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives


#endregion

namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// Explicit values run from 0 to 7 and then jump to 100 through 102, so the numbers cannot
    /// index an array of eleven. A member added after FloodEstimationUK without a value would
    /// become 103.
    /// </summary>
    public enum IDFStormEventTreeNodeType
      {
         Hydro35           = 0,
         IdfTable          = 1,
         TableEquation     = 2,
         IdfCurveEquation  = 3,
         IdfLogPolynomial  = 4,
         Depth             = 5,
         Intensity         = 6,
         RainFile          = 7,
         UKStandard        = 100,
         AustralianRainfall = 101,
         FloodEstimationUK = 102
      }
}
