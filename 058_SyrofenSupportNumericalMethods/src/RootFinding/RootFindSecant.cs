/*
 * Estimates a root by the secant method, starting from the two ends of a ZeroBracket, through a
 * shared singleton whose iteration counter is reset on each call.
 */
using System;

namespace Syrofen.Support.NumericalMethods.RootFinding
{
	public class RootFindSecant:IRootFind
	{
		#region grouped declarations
		#region declarations
		private const int MAX_ITERATIONS = 30; 
		private static readonly RootFindSecant m_instance = 
		       new RootFindSecant();
		/// <summary>
		/// Shared by every call on the singleton and copied into zeroBracket.Iterations before each
		/// return.
		/// </summary>
		private int m_intIterationCounter = 0;
		#endregion

		#region properties

		public static RootFindSecant Instance
		{ get { return m_instance; } }

		#endregion

		#region methods

        public double Solve(ZeroBracket zeroBracket, double accuracy)
        {
            return Solve(zeroBracket, accuracy, MAX_ITERATIONS);
        }

        public double Solve(ZeroBracket zeroBracket, double accuracy, int internalIterations)
        {
            m_intIterationCounter = 0;
            double dx, tempX = 0.0, r;
            double x1  = zeroBracket.Minimum;
            double x2 = zeroBracket.Maximum;
            double fx1 = zeroBracket.Function.FGivenX(zeroBracket.Minimum);
            double fx2 = zeroBracket.Function.FGivenX(zeroBracket.Maximum);

            // check to see if the zeroBracket has a min x or max x that is NaN
            if (zeroBracket.IsEmpty)
            {
                zeroBracket.Iterations = 0;
                throw new ArgumentOutOfRangeException("zeroBracket", 
                    "ZeroBracket is empty");
            }

            // the inverse interpolation limiter
            if (Math.Abs(fx1) < Math.Abs(fx2)) 
            {
                // Both branches leave r at the end with the smaller |f| and tempX at the other,
                // with fx2 = f(r) and fx1 = f(tempX).
                r = x1;      
                tempX = x2;  
                dx = fx1;     
                fx1 = fx2;    
                fx2 = dx;    

            }
            else 
            {
                tempX = x1;  
                r = x2;    
            }
            
            // iterate for every iteration provided and break out when the interpolation is fails
            for (int i = 1; i < internalIterations; i++) 
            {
                m_intIterationCounter = i;

                // Equal values give a flat secant, so the current r is returned as it is.
                if ((fx2 - fx1) == 0) 
                {
                    zeroBracket.Iterations = m_intIterationCounter;
                    return r;
                }
             
                // Example with f(x) = x − 1 on [0, 3]: r = 0, tempX = 3, fx2 = −1 and fx1 = 2. So
                // dx = 3 × (−1 / −3) = 1 and r becomes 1 with f = 0. The next pass gives dx = 0
                // and returns 1.
                dx = (tempX - r) * (fx2 / (fx2 - fx1));
                tempX = r;        
                fx1 = fx2;      
                r = r + dx;       
                fx2 = zeroBracket.Function.FGivenX(r);      
            
                // fx1 here is the value at the previous estimate, not at the new r.
                if ((Math.Abs(dx) < accuracy|| fx1 == 0.0)) 
                {
                    zeroBracket.Iterations = m_intIterationCounter; 
                    return r;              
                }
            }
            
            // At most internalIterations − 1 passes run; if none converges, NaN is returned.
            zeroBracket.Iterations = m_intIterationCounter; 
            return double.NaN;
        }


		#endregion
		#endregion
		
	}
}
