/*
 * Brings an angle in radians into the range zero to two pi, both ends included, by adding or
 * subtracting whole turns, and declares the abstract mapping from a component type code to a name.
 */
namespace Bentley.Ogc {
using System;

public class  OgcAngle
{
    public static double CalculateNormalizedTrigoValue(double angle)
    {
	    double NormalizedTrigoValue = angle;
	    if (angle < 0.0)
	    {
		    // For -7 the loop gives -0.717 after one turn and 5.566 after the second.
		    do { NormalizedTrigoValue += 2.0*Math.PI; } while (NormalizedTrigoValue < 0.0);
	    }
	    if (NormalizedTrigoValue > 2.0*Math.PI)
	    {
		    do { NormalizedTrigoValue -= 2.0*Math.PI; } while (NormalizedTrigoValue > 2.0*Math.PI);
	    }
	    return NormalizedTrigoValue;
    }
}; // of OgcAngle
}

namespace Bentley.Ogc {
using System;

public abstract class IOgcErrorTypeNameProvider
{
    public abstract string GetTypeName(int componentType);
}; // of IOgcErrorTypeNameProvider
}
