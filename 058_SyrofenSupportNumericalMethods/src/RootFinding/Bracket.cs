/*
 * Finds and narrows an interval around the target of a one-dimensional function. Subclasses decide
 * what counts as bracketing, how far to expand (FACTOR) and which end is nearer the target. The
 * Assign methods call MinMax or MinMaxAbsMin, which push one end outward each pass until
 * IsXsBracketing holds for the two ends. Those methods then hand the newest segment to
 * MinMaxDivisions. MinMaxDivisions cuts a segment into MAX_DIVISIONS equal parts and stores a
 * bracketing part in the shared bound and function-value fields that the properties expose. It
 * never returns false: when its final check fails it throws BracketingOutOfRangeException.
 */
using System;

namespace Syrofen.Support.NumericalMethods.RootFinding
{
    public abstract class Bracket:IBracket
    {
        #region properties and data members

        /// <summary>
        /// Expansion ratio used when MinMax or MinMaxAbsMin pushes an end outward; ZeroBracket
        /// returns 1.6 and MaximumBracket about 0.618.
        /// </summary>
        public abstract double FACTOR { get; }
        /// <summary>
        /// Expansion count used by the Assign overloads that take no iteration count.
        /// </summary>
        protected const int MAX_ITERATIONS = 50;
        /// <summary>
        /// Number of equal segments MinMaxDivisions scans, and the divisor that sets the window
        /// size in AssignGuessOfLowerAndUpperBoundDivisions.
        /// </summary>
        protected const int MAX_DIVISIONS = 20;
        /// <summary>
        /// Also the gap kept above the absolute minimum when MinMaxAbsMin clamps an end, and the
        /// finite-difference step in MaximumBracket.
        /// </summary>
        protected const double BRACKET_OFFSET  = 0.00001; // segments are small enough to be of a given 
                                                     // geometries and not too small to cause potential 
                                                     // porblems


        protected double m_doubleMinimum;
        protected double m_doubleMaximum;
        /// <summary>
        /// A cached value of exactly 0 counts as not cached, so MinMaxDivisions, MinMaxAbsMin and
        /// RootFindBrent evaluate the function at that end instead.
        /// </summary>
        protected double m_doubleFunctionAtMinimum;
        protected double m_doubleFunctionAtMaximum;
        /// <summary>
        /// Set only by constructors here; the searches read aAbsoluteMinimum from their arguments
        /// instead.
        /// </summary>
        protected double m_doubleAbsoluteMinimum;
        protected double m_doubleAbsoluteMaximum;
        protected IOneDimensionalFunction m_OneDimensionalFunction;
        /// <summary>
        /// Step count of the last search; root finders overwrite it through the Iterations setter.
        /// </summary>
        protected int m_intIterations;
    
        /// <summary>
        /// abstract method to determine wether x1 and x2 actually do bracket the solution
        /// </summary>
        protected abstract bool IsXsBracketing(double minimumX, double maximumX);
        /// <summary>
        /// method for determining whether or not a pair of values Fx1 and Fx2 bracket the
        /// solution.
        /// </summary>
        protected abstract bool IsFsBracketing(double minimumFx, double maximumFx);
        /// <summary>
        /// abstract method to determine which value, x1 or x2 is closer
        /// </summary>
        protected abstract bool IsX1CloserThanX2ToDesired(double f1, double f2);

        public Bracket(IOneDimensionalFunction function)
        {
            // NaN means no bracket yet, which is what ZeroBracket.IsEmpty reports.
            m_doubleMinimum = System.Double.NaN;
            m_doubleMaximum = System.Double.NaN;
            m_doubleFunctionAtMinimum = 0.0;
            m_doubleFunctionAtMaximum = 0.0;
            m_doubleAbsoluteMinimum = 0.0;
            m_doubleAbsoluteMaximum = 0.0;
            m_OneDimensionalFunction = function;
        }


        public double Minimum
        {
            get {return m_doubleMinimum;}
        }


        public double Maximum
        {
            get {return m_doubleMaximum;}
        }


        public double AbsoluteMinimum
        {
            get {return m_doubleAbsoluteMinimum;}  
        }

        public double AbsoluteMaximum
        {
            get { return m_doubleAbsoluteMaximum; }
        }

        public double FunctionAtMinimum
        {
            get {return m_doubleFunctionAtMinimum;}
        }


        public double FunctionAtMaximum
        {
            get {return m_doubleFunctionAtMaximum;}
        }


        public int Iterations
        {
            get {return m_intIterations;}
            set {m_intIterations = value;}
        } 


        public IOneDimensionalFunction Function
        {
            get {  return m_OneDimensionalFunction; }   
            set {m_OneDimensionalFunction = value;}
        }
        #endregion

        /// <summary>
        /// Inclusive test that is false for every x while either bound is NaN, since comparisons
        /// with NaN are false.
        /// </summary>
        public bool IsWithin(double x)
        {
            return x >= m_doubleMinimum && x <= m_doubleMaximum;
        }

        #region Assignment Methods
        /// <summary>
        /// Puts the smaller value first, so AssignMinMax(3, 1) searches from 1 to 3; equal values
        /// make MinMax return false.
        /// </summary>
        public bool AssignMinMax(double minimum, double maximum)
        {
            if (minimum < maximum)
                return MinMax(minimum, maximum, MAX_ITERATIONS);
            else
                return MinMax(maximum, minimum, MAX_ITERATIONS);
        }


        public bool AssignMinMax(double minimum, double maximum, int numbIterations)
        {
            if (minimum < maximum)
                return MinMax(minimum, maximum, numbIterations);
            else
                return MinMax(maximum, minimum, numbIterations);
        }


        /// <summary>
        /// Unlike AssignMinMax, the bounds are passed on in the given order without sorting.
        /// </summary>
        public bool AssignMinMaxAbsMin(double minimum, double maximum, double absoluteMinimum)
        {
            return MinMaxAbsMin(minimum, maximum, absoluteMinimum, MAX_ITERATIONS);
        }


        public bool AssignMinMaxAbsMin(double minimum, double maximum, double absoluteMinimum, 
                                        int numbIterations)
        {
            return MinMaxAbsMin(minimum, maximum, absoluteMinimum, numbIterations);
        }
        /// <summary>
        /// Tries a small window around the guess first, then the two remaining pieces of the
        /// absolute range. Example: limits 0 and 10 with guess 3 give a step of 0.5, so it tests
        /// [2.5, 3.5], then [0, 2.5], then [3.5, 10]. It subdivides the first piece that brackets
        /// and returns false if none does.
        /// </summary>
        public bool AssignGuessOfLowerAndUpperBoundDivisions(double guess,
                                                            double absoluteMinimum,
                                                            double absoluteMaximum)
        {
            double absStep = (absoluteMaximum - absoluteMinimum) / MAX_DIVISIONS;
            double guessMin = Math.Max(absoluteMinimum, guess - absStep);
            double guessMax = Math.Min(absoluteMaximum, guess + absStep);

            if (IsXsBracketing(guessMin, guessMax))
                return MinMaxDivisions(guessMin, guessMax);
            else if (IsXsBracketing(absoluteMinimum, guessMin))
                return MinMaxDivisions(absoluteMinimum, guessMin);
            else if (IsXsBracketing(guessMax, absoluteMaximum))
                return MinMaxDivisions(guessMax, absoluteMaximum);
            else
                return false;


        }
        #endregion

        #region Min-Max Methods
        /// <summary>
        /// Each pass moves one end away from the other by FACTOR times the current width.
        /// </summary>
        private bool MinMax(double min, double max, int iterations)
        {
            double x1 = min;
            double x2 = max;

            double fx1 = m_OneDimensionalFunction.FGivenX(x1);
            double fx2 = m_OneDimensionalFunction.FGivenX(x2);
            double factor = FACTOR;

            double minimumX = x1;
            double maximumX = x2;

            double minimumFx = 0.0;
            double maximumFx = 0.0;
            int intIterations = 0;
            int intNoEffect = 0;

            // A zero-width start cannot grow, since every step is a multiple of x1 − x2.
            if (x1 == x2)
                return false;

            for(int i = 0; i < iterations; i++)
            {   
                intIterations = i;
                // Bracketing is tested on the whole current interval, but minimumX and maximumX
                // hold only the last-moved end before and after its move. So only that newest
                // segment is stored and subdivided. On the first pass they are still the original
                // ends with function values of 0, so MinMaxDivisions evaluates the function
                // afresh.
                if (IsXsBracketing(x1, x2))
                {
                    // Orders the stored segment so Minimum is below Maximum, whichever way the end
                    // moved.
                    if (minimumX < maximumX)
                    {
                        m_doubleMinimum = minimumX;
                        m_doubleMaximum = maximumX;
                        m_doubleFunctionAtMinimum = minimumFx;
                        m_doubleFunctionAtMaximum = maximumFx;
                        m_intIterations = intIterations;
                        return MinMaxDivisions(m_doubleMinimum, m_doubleMaximum);
                    }
                    else
                    {
                        m_doubleMinimum = maximumX;
                        m_doubleMaximum = minimumX;
                        m_doubleFunctionAtMinimum = maximumFx;
                        m_doubleFunctionAtMaximum = minimumFx;
                        m_intIterations = intIterations;
                        return MinMaxDivisions(m_doubleMinimum, m_doubleMaximum);
                    }
                }
                // Example with ZeroBracket (FACTOR 1.6, smaller |f| is nearer): ends 1 and 2 with
                // |f(1)| < |f(2)| move x1 to 1 + 1.6 × (1 − 2) = −0.6, and the newest segment is
                // [−0.6, 1].
                if (IsX1CloserThanX2ToDesired(fx1, fx2))
                {
                    minimumX = x1;
                    minimumFx = fx1;
                    fx1 = m_OneDimensionalFunction.FGivenX(x1 = x1 + factor * (x1 - x2));
                    maximumFx = fx1;
                    maximumX = x1;
                }
                else
                {
                    minimumX = x2;
                    minimumFx = fx2;
                    fx2 = m_OneDimensionalFunction.FGivenX(x2 =
                                                  x2 + factor * (x2 - x1));
                    maximumFx = fx2;
                    maximumX = x2;
                }

                // Counts passes in which the two end values are equal. After more than four such
                // passes, every later pass subdivides the stored bounds, ignoring the result and
                // any out-of-range exception.
                if (fx1 == fx2)
                {
                    intNoEffect++;
                }

                if (intNoEffect > 4)
                {
                    try { MinMaxDivisions(m_doubleMinimum, m_doubleMaximum); }
                    catch (BracketingOutOfRangeException) { }
                }

            }
            m_intIterations = intIterations;
            return MinMaxDivisions(m_doubleMinimum,m_doubleMaximum);

        }


        /// <summary>
        /// Same expansion as MinMax, but an end that would fall below aAbsoluteMinimum is placed
        /// BRACKET_OFFSET above it instead. Passes are counted from 1 through
        /// aintNumberOfIterations.
        /// </summary>
        private bool MinMaxAbsMin(double aMinimum, double aMaximum, double aAbsoluteMinimum, 
                                    int aintNumberOfIterations)
        {
            double fx1 = 0;
            double fx2 = 0;
            double factor = FACTOR;
            double maximumFx = 0;
            double minimumFx = 0;

            double startX = aMinimum;
            double minimumX = aMinimum;
            double x1 = aMinimum;
            double maximumX = aMaximum;
            double x2 = maximumX;
            int intIterations = 0;
            int intNoEffect = 0;

            // startX is used only by the repeated-equal-values fallback below.
            if (!(aMinimum > aAbsoluteMinimum))
                startX =  aAbsoluteMinimum + BRACKET_OFFSET;
                

            if (!(startX > aAbsoluteMinimum) && aMaximum > aAbsoluteMinimum)
                return false;
            
            if(x1 == maximumX)
                return false;

            // Stored nonzero values at the minimum and maximum are reused for the two ends instead
            // of evaluating the function.
            if (m_doubleFunctionAtMinimum == 0)
                fx1 = m_OneDimensionalFunction.FGivenX(x1);
            else
                fx1 = m_doubleFunctionAtMinimum;

            if (m_doubleFunctionAtMaximum == 0)
                fx2 = m_OneDimensionalFunction.FGivenX(x2);
            else
                fx2 = m_doubleFunctionAtMaximum;
  
            for(int i = 1; !(i > aintNumberOfIterations); i++)
            {   
                intIterations = i;
                if (IsXsBracketing(x1, x2))
                {
                    if (minimumX < maximumX)
                    {
                        m_doubleMinimum = minimumX;
                        m_doubleMaximum = maximumX;
                        m_doubleFunctionAtMinimum = minimumFx;
                        m_doubleFunctionAtMaximum = maximumFx;
                        m_intIterations = intIterations;
                        return MinMaxDivisions(m_doubleMinimum, m_doubleMaximum);
                    }
                    else
                    {
                        m_doubleMinimum = maximumX;
                        m_doubleMaximum = minimumX;
                        m_doubleFunctionAtMinimum = maximumFx;
                        m_doubleFunctionAtMaximum = minimumFx;
                        m_intIterations = intIterations;
                        return MinMaxDivisions(m_doubleMinimum, m_doubleMaximum);
                   }
                }
                // Compares absolute values directly rather than through IsX1CloserThanX2ToDesired,
                // so the end with the smaller |f| moves, as in a zero search.
                if (Math.Abs(fx1) < Math.Abs(fx2))
                {
                    minimumX = x1;
                    minimumFx = fx1;
                    x1 += factor * (x1 - x2);

                    if(x1 < aAbsoluteMinimum)
                    {
                        // If the lower end is already at the clamp (0.00001 for a limit of 0) and
                        // would drop below the limit again, expansion stops and the stored bounds
                        // are subdivided.
                        if(minimumX == aAbsoluteMinimum + BRACKET_OFFSET)
                        {
                            return MinMaxDivisions(m_doubleMinimum,m_doubleMaximum);
                        }
                        x1 = aAbsoluteMinimum + BRACKET_OFFSET;
                    }

                    fx1 = m_OneDimensionalFunction.FGivenX(x1);
                        
                    maximumFx = fx1;
                    maximumX = x1;
                }
                else
                {
                    minimumX = x2;
                    minimumFx = fx2;
                    
                    x2 += factor * (x2 - x1);

                    // The upper end is clamped the same way, but when the previous end already
                    // sits at the clamp, x2 is evaluated below the limit without stopping.
                    if(x2 < aAbsoluteMinimum)
                    {
                        if(minimumX != aAbsoluteMinimum + BRACKET_OFFSET)
                            x2 = aAbsoluteMinimum + BRACKET_OFFSET;
                    }
                    fx2 = m_OneDimensionalFunction.FGivenX(x2);
                    maximumFx = fx2;
                    maximumX = x2;
                }

                if (fx1 == fx2)
                {
                    intNoEffect++;
                }

                if (intNoEffect > 4)
                {
                    // This fallback subdivides the original span from startX to aMaximum rather
                    // than the stored bounds.
                    try { MinMaxDivisions(startX, aMaximum); }
                    catch (BracketingOutOfRangeException) { }
                }

            }
            m_intIterations = intIterations;
            return MinMaxDivisions(m_doubleMinimum,m_doubleMaximum);

        }

        /// <summary>
        /// Example: 0 to 2 gives a step of 0.1 and tests [0, 0.1] through [1.9, 2.0]. Each
        /// bracketing segment overwrites the stored one, so the highest bracketing segment wins.
        /// </summary>
        public bool MinMaxDivisions(double aMinimum, double aMaximum)
        {
            double x1 = aMinimum ;
            double x2;
            double step = (aMaximum - aMinimum) / MAX_DIVISIONS;
            double fx1, fx2;
            int intIterations = 0;
        
            // A nonzero stored minimum value is taken as f(aMinimum) without evaluating the
            // function.
            if (m_doubleFunctionAtMinimum == 0)
                fx1 = m_OneDimensionalFunction.FGivenX(x1);
            else
                fx1 = m_doubleFunctionAtMinimum;

            for(int i = 1; !(i > MAX_DIVISIONS); i++)
            {
                intIterations = i;
                // Each point is computed from aMinimum rather than by adding step repeatedly, so
                // rounding does not build up across the 20 points.
                x2 = aMinimum + step * i;
                fx2 = m_OneDimensionalFunction.FGivenX(x2);
            
                if (IsXsBracketing(x1, x2))
                {

                    if (x1 < x2)
                    {
                        m_doubleMinimum = x1;
                        m_doubleMaximum = x2;
                        m_doubleFunctionAtMinimum = fx1;
                        m_doubleFunctionAtMaximum = fx2;
                        m_intIterations = i;
                    }
                    else
                    {
                        m_doubleMinimum = x2;
                        m_doubleMaximum = x1 ;
                        m_doubleFunctionAtMinimum = fx2;
                        m_doubleFunctionAtMaximum = fx1;
                        m_intIterations = i;
                    }
                }

                x1 = x2;
                fx1 = fx2;
            }

            // Records the full MAX_DIVISIONS count, replacing the segment index set inside the
            // loop.
            m_intIterations = intIterations;

            // The stored bounds are rechecked, so bounds left from an earlier call can still pass
            // when no segment bracketed here.
            if (IsXsBracketing(m_doubleMinimum, m_doubleMaximum))
                return true;
            else
                throw new BracketingOutOfRangeException();

        }

        #endregion

     
    }


}
