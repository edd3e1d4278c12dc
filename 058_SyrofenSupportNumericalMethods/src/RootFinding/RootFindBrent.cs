/*
 * Finds a root inside a ZeroBracket with Brent's method, mixing inverse quadratic interpolation,
 * secant steps and bisection, through a shared singleton instance.
 */
using System;

namespace Syrofen.Support.NumericalMethods.RootFinding
{
	public sealed class RootFindBrent:IRootFind
	{
		#region grouped declarations
		#region declarations
		private const int MAX_ITERATIONS = 100; 
		private static readonly RootFindBrent m_instance = 
		       new RootFindBrent();
		#endregion

		#region properties

		public static RootFindBrent Instance
		{ get { return m_instance; } }

		#endregion

		#region methods
        public double Solve(ZeroBracket zeroBracket, double accuracy)
        {
            return Solve(zeroBracket, accuracy, MAX_ITERATIONS);
        }

        public double Solve(ZeroBracket zeroBracket, double accuracy, int internalIterations)
        {
            double a, b, fa, fb, fc, tolerance, midpoint;
            double c = 0.0, d = 0.0, e = 0.0;
            double p, q, r, s, min1, min2;

            // epsilon is the machine's floating type unit of roundoff            
            double epsilon = Math.Max(NumericLimits.Double.Epsilon,
                                      NumericLimits.Double.EpsilonNegative);

            a = zeroBracket.Minimum;
            b = zeroBracket.Maximum;
            zeroBracket.Iterations = 1;

            // A nonzero cached end value from the bracket is reused; 0 means the end is evaluated.
            fa = zeroBracket.FunctionAtMinimum;
            if(fa == 0)
                fa = zeroBracket.Function.FGivenX(a);

            fb = zeroBracket.FunctionAtMaximum;
            if(fb == 0)
                fb = zeroBracket.Function.FGivenX(b);

            if (fa * fb > 0)
                throw new ArgumentOutOfRangeException("zeroBracket", 
                                      "ZeroBracket limits don't bracket the solution");

            // Setting fc to fb makes the first pass take the same-sign branch, so c starts at a
            // and d and e at the full width.
            fc = fb;  // ( a , b ) is the bracketing interval

		    // start algorithm:
            for (int i = 1; i <= internalIterations; i++) 
            {
                // Whenever b and c share a sign, c is reset to a so that b and c keep the root
                // between them.
                if ((fb > 0.0 && fc > 0.0) || (fb < 0.0 && fc < 0.0)) 
                {
                    c = a;
                    fc = fa;
                    e = b - a;
                    d = b - a;
                }
                // make sure that |fb| < fabs (fc)
                if (Math.Abs(fc) < Math.Abs(fb)) 
                {
                    // Swaps b and c so b holds the smaller |f|; a and c both end up equal to the
                    // old b.
                    a = b;  b = c;  c = a;   
                    fa = fb;  fb = fc;  fc = fa;            
                }

                // convergence test:
                
                tolerance = 2.0 * epsilon * Math.Abs(b) + 0.5 * accuracy;
                // tolerance grows with |b| through the rounding term; midpoint is half the signed
                // distance from b to c.
                midpoint = 0.5 * (c - b);
                if (Math.Abs(midpoint) <= tolerance || fb == 0.0) 
                {
                    zeroBracket.Iterations = i;
                    return b;
                }
            
                // Interpolation is tried only when the step before last was at least tolerance and
                // the previous estimate a was worse than b.
                if (Math.Abs(e) >= tolerance && Math.Abs(fa) > Math.Abs(fb)) 
                {
                    // attempt inverse quadratic interpolation
                    s = fb / fa;
                    // With only two distinct points (a == c), this is a secant step.
                    if (a == c) 
                    {
                        p = 2.0 * midpoint * s;
                        q = 1.0 - s;
                    } 
                    else 
                    {
                        q = fa / fc;  r = fb / fc;
                        p = s * (2.0 * midpoint * q * (q - r) - (b - a) * (r - 1.0));
                        q = (q - 1.0) * (r - 1.0) * (s - 1.0);
                    }
                    
                    if (p > 0.0) q = - q;  // see which way to go
                    p = Math.Abs(p);
                    
                    // compare two values
                    min1 = 3.0 * midpoint * q - Math.Abs(tolerance * q);  
                    min2 = Math.Abs(e * q);
                    // The interpolated step is kept only if it goes less than three quarters of
                    // the way to c and is under half the step before last; otherwise bisection is
                    // used.
                    if (2.0 * p < ((min1 < min2) ? min1 : min2 )) 
                    {
                        // accept interpolation
                        e = d;
                        d = p / q;
                    } 
                    else 
                    {
                        // use bisection
                        d = midpoint;   
                        e = d;                
                    }
                } 
                else 
                {
                    // use bisection
                    d = midpoint;      
                    e = d;               
                }
                // a keeps the previous b. A step smaller than tolerance is raised to tolerance in
                // the direction of c, so b always moves.
                a = b;  fa = fb;
                if (Math.Abs(d) > tolerance)    
                    b += d;
                else
                    b += (midpoint > 0.0) ? Math.Abs(tolerance) : -Math.Abs(tolerance);

                fb = zeroBracket.Function.FGivenX(b);
            }

            // Running out of passes returns NaN with Iterations at the limit; a converged result
            // reports its one-based pass.
            zeroBracket.Iterations = internalIterations;
            return double.NaN;
		}
		#endregion
		#endregion
	}
}
