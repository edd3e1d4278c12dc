using System;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.NumericalMethods.DataModeling;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.UniformFlowSections
{	
	/// <summary>
	/// GenericArch section for computing results.  This class extends ClosedSection.
	/// </summary>
	public class GenericArchSection : ClosedSection
	{				
		/// <summary>
		/// NUMBER_OF_SAMPLES is the discretization radio.
		/// </summary>
		public const int NUMBER_OF_SAMPLES = 50;	
		
		private double m_fArea;
		private double m_fPerimeter;
		private double m_fHydraulicRadius;
		
		/// <summary>
		/// Area table.
		/// </summary>
		private double[] aTable = new double[26];

		/// <summary>
		/// Width table.
		/// </summary>
		private double[] wTable = new double[26];

		/// <summary>
		/// Hydraulic radius table.
		/// </summary>
		private double[] rTable = new double[26];
		
		/// <summary>
		/// Constructor.  Does nothing
		/// </summary>
		public GenericArchSection() {
			m_SectionType = SectionType.GenericArch;			
		}
		
		/// <summary>
		/// Constructor.  Sets up the tables based up the span and rise passed into this constructor.
		/// </summary>
		/// <param name="span">The span in feet.</param>
		/// <param name="rise">The rise in feet</param>
		public GenericArchSection(double span, double rise) {
			m_Span = span;
			m_Rise = rise;
			m_SectionType = SectionType.GenericArch;
			m_SizeData.Add(m_Span);
			m_SizeData.Add(m_Rise);
			
			// Full-flow area and hydraulic radius use fixed multiples of span*rise and of rise;
			// the table values below scale these.
			m_fArea = .7879*rise*span;
			m_fHydraulicRadius = .2991*rise;
			// Full wetted perimeter is A/R. Example: rise 2, span 3 gives A = 4.727, R = 0.598, P
			// about 7.90 ft.
			m_fPerimeter = m_fArea/m_fHydraulicRadius;
			
			// Initialized the area table.
	        aTable[0] =0 ;
	        // The 26 entries are equally spaced in depth/rise from 0 to 1 (step 0.04) and are
	        // fractions of the full area, ending at 1.
	        aTable[1] = 0.02;
	        aTable[2] = 0.06;
	        aTable[3]  = 0.10;
	        aTable[4] = 0.14 ;    
	        aTable[5] = 0.19 ;   
	        aTable[6]  = 0.24;
	        aTable[7]  = 0.29; 
	        aTable[8]  = 0.34 ;        
	        aTable[9]  = 0.39 ;    
	        aTable[10]  = 0.44 ;
	        aTable[11]  = 0.49 ;
	        aTable[12]  = 0.54; 
	        aTable[13]  = 0.59  ;     
	        aTable[14]  = 0.64  ;    
	        aTable[15]  = 0.69 ;   
	        aTable[16] = 0.735  ; 
	        aTable[17]  = 0.78 ;
	        aTable[18]  = 0.82 ;
	        aTable[19]  = 0.86 ; 
	        aTable[20]  = 0.895  ;    
	        aTable[21]  = 0.93 ;    
	        aTable[22]  = 0.96 ;
	        aTable[23]  = 0.985 ;
	        aTable[24]  = 0.995;
	        aTable[25] = 1;
	        
	        // Initialized the width table.
	        wTable[0] = 0;
	        // Top-width fractions of span; zero at the invert and the crown, widest near
	        // mid-depth.
	        wTable[1] = 0.6272 ;
	        wTable[2] =  0.8521;
	        wTable[3] = 0.9243;
	        wTable[4] =  0.9645  ; 
	        wTable[5] =  0.9846;      
	        wTable[6]=  0.9964 ; 
	        wTable[7]= 0.9988 ; 
	        wTable[8] =  0.9917 ;     
	        wTable[9] = 0.9811  ;    
	        wTable[10] = 0.968;
	        wTable[11] = 0.9515 ;
	        wTable[12] = 0.9314 ; 
	        wTable[13] = 0.9101 ;     
	        wTable[14] =  0.8864 ;    
	        wTable[15] = 0.8592  ;    
	        wTable[16] = 0.8284 ;  
	        wTable[17] =  0.7917 ;    
	        wTable[18] = 0.7527;    
	        wTable[19] = 0.7065;    
	        wTable[20] = 0.6544 ;    
	        wTable[21] =  0.5953  ;   
	        wTable[22] = 0.5231 ;    
	        wTable[23] = 0.4355 ;
	        wTable[24] = 0.3195;
	        wTable[25] = 0;
	        
	        // Inititalize the hydraulic radius table.
	        rTable[0] =  0.01;
	        // Hydraulic-radius fractions of the full radius, peaking above 1 before returning to 1
	        // when full; entry 0 is 0.01, not zero.
	        rTable[ 1]  =0.0983 ;
	        rTable[2] = 0.1965  ;
	        rTable[3] = 0.2948 ;
	        rTable[4 ]  = 0.3940 ;
	        rTable[5 ]  = 0.4962 ;
	        rTable[6 ] = 0.5911 ;
	        rTable[7] =  0.6796;
	        rTable[8 ] =  0.7615;
	        rTable[ 9] =  0.8364;
	        rTable[10 ]  =0.9044 ;
	        rTable[11 ]  =0.9640 ;
	        rTable[12] =  1.0180 ;
	        rTable[13]  = 1.0650 ;
	        rTable[14] = 1.1060;
	        rTable[15] =  1.1420  ;
	        rTable[16]  = 1.1700 ;
	        rTable[17]  =1.1920;
	        rTable[18 ] =  1.2080 ; 
	        rTable[19 ] =  1.2170 ;
	        rTable[20]  =1.2200 ;
	        rTable[21]  =1.2130 ;
	        rTable[22]  =1.1960;
	        rTable[23 ]  =1.1680 ;
	        rTable[24]  =1.1120;
	        rTable[25]  =1.0000;
		}			
		
		#region ClosedSection Specific Methods
		/// <summary>
		/// Calculate the flow area given depth.
		/// </summary>
		/// <param name="depth">Depth in feet.</param>
		/// <returns>Flow area in square feet.</returns>
		public double CalculateFlowAreaGivenDepth(double depth)
		{		
			// Get the ratio of the hydraulic area to the discharge capacity.
			double y = depth/m_Rise;
			// The lookup clamps at the last entry, so depths at or above the rise return the full
			// area.
			double ay = lookup(aTable,y,26);
			//get the area of flow
			return m_fArea*ay;
		}

		/// <summary>
		/// Calculate the wetted perimeter given depth.
		/// </summary>
		/// <param name="depth">Depth in feet.</param>
		/// <returns>The wetted perimeter in feet.</returns>
		public double CalculateWettedPerimeterGivenDepth(double depth)
		{				
			double rScale = CalculateHydraulicRadiusGivenDepth(depth);
			double fArea = CalculateFlowAreaGivenDepth(depth);
			// Wetted perimeter is derived as A/R; at zero depth the table gives R = 0.01
			// (non-zero), so this returns 0 rather than NaN.
			return fArea / rScale;
		}
		
		/// <summary>
		/// Calculate the top width given depth.
		/// </summary>
		/// <param name="depth">Depth in feet.</param>
		/// <returns>Top width in feet.</returns>
		public double CalculateTopWidthGivenDepth(double depth)
		{			
			double y = depth/m_Rise;
			double wy = lookup(wTable,y,26);			
			// Scaled by the span, not the rise; a depth at or above the rise gives width 0, then
			// Froude NaN.
			return m_Span*wy;
		}
		
		/// <summary>
		/// Calculate the hydraulic radius given depth.
		/// </summary>
		/// <param name="depth">Depth in feet.</param>
		/// <returns>Hydraulic radius in feet.</returns>
		public double CalculateHydraulicRadiusGivenDepth(double depth)
		{			
			double y = depth/m_Rise;
			double ry = lookup(rTable,y,26);
			return m_fHydraulicRadius*ry;
		}
		
		/// <summary>
		/// Calculate the critical depth for the section.
		/// </summary>
		/// <param name="depth">
		/// Depth estimate in feet; NaN or zero is replaced by one.
		/// </param>
		/// <param name="discharge">Discharge in cfs.</param>
		/// <param name="topWidth">Top width in feet.</param>
		/// <param name="span">Span in feet.</param>
		/// <param name="rise">Rise in feet.</param>
		/// <returns>Critical depth in feet.</returns>
		public double CalculateCriticalDepth(double depth,
		                                     double discharge,
		                                     double topWidth,
		                                     double span,
		                                     double rise)
		{
			// Zero discharge means zero critical depth, and the root solver is skipped.
			if(discharge == 0d)
				return 0.0;
			
			
			// A zero or NaN estimate would give a zero-width bracket in BracketCriticalDepth, so 1
			// ft is used instead.
			if(double.IsNaN(depth) || depth == 0d){ 
				depth = 1d;
			}
			
			IRootFind critDepthRootSolver = RootFindBrent.Instance;
			return critDepthRootSolver.Solve(BracketCriticalDepth(depth, discharge, topWidth, span, rise), 0.001);
		}
		
		
		/// <summary>
		/// Calculate wetted perimeter given coefficients.
		/// </summary>
		/// <param name="depth">Depth in feet.</param>
		/// <param name="rise">Rise in feet.</param>
		/// <param name="upperLowerThreshold">Threshold within returned value.</param>
		/// <param name="lowerCoefficients">Lower coefficient array.</param>
		/// <param name="middleCoefficients">Middle coefficent array.</param>
		/// <param name="upperCoefficients">Upper coefficient array.</param>
		public double CalculateWettedPerimeterGivenCoefficients(double depth,
		                                             double rise,
		                                             double upperLowerThreshold,
		                                             double[] lowerCoefficients,
		                                             double[] middleCoefficients,
		                                             double[] upperCoefficients)
		{
			// Depths above the rise are treated as full; the value is normalized to 0..1.
			double normalizedDepth = depth <= rise ? depth / rise : 1;
			
			if (normalizedDepth == 0)
			{
				return normalizedDepth;
			}
			
			double[] coefficients;

			// The lower and upper bands are evaluated at the absolute depth fraction because their
			// polynomials were fitted on absolute depth fractions.
			if(normalizedDepth <=  upperLowerThreshold)
			{ 
				coefficients = lowerCoefficients;
			}
			else if (normalizedDepth >= 1 - upperLowerThreshold)
			{
				coefficients = upperCoefficients;
			}
			else
			{
				coefficients = middleCoefficients;
			}
			
			Polynomial normOrMiddlePoly = new Polynomial(coefficients);
			
			double wettedPerimeter = normOrMiddlePoly.FGivenX(normalizedDepth);
			
			if (double.IsNaN(wettedPerimeter))
			{
				// NaN from the polynomial is reported as a zero perimeter.
				return 0;
			}
			return wettedPerimeter;
		}
		
		
		/// <summary>
		/// Calculate the max discharge.
		/// </summary>
		/// <param name="rise">Rise in feet.</param>
		/// <param name="span">Span in feet.</param>
		/// <param name="frictionSlope">Slope in feet/foot.</param>
		/// <param name="roughnessCoefficient">Roughness paramter.</param>
		/// <param name="frictionMethod">Friction method to use.</param>
		/// <param name="kinematicViscocity">ft^2/sec</param>
		public double CalculateMaxDischarge(double rise,
		                                    double span,
		                                    double frictionSlope,
		                                    double roughnessCoefficient,
		                                    IFrictionMethod frictionMethod,
		                                    double kinematicViscocity)
		{
			double maxDischarge = 0;
			
			// Steps of 0.1 ft from half the rise; stops at the first step where discharge does not
			// rise, giving a local peak. If the rise is 0.1 ft or less the loop runs at most once.
			for (double i = rise / 2; i < rise; i += .1)
			{
				double hydraulicArea = CalculateFlowAreaGivenDepth(i);
				double wettedPerimeter = CalculateWettedPerimeterGivenDepth(i);
				double hydraulicRadius = CalculateHydraulicRadiusGivenFlowArea(hydraulicArea, wettedPerimeter);
				double velocity = CalculateVelocityGivenHydraulicRadius(frictionSlope, roughnessCoefficient, hydraulicRadius, kinematicViscocity, frictionMethod);
				double discharge = CalculateDischarge(velocity, hydraulicArea);
			
				if(!(maxDischarge < discharge))
			    {
			        break;		
			    }
				maxDischarge = discharge;
			}
			return maxDischarge;
		}
		
		/// <summary>
		/// Calculate the depth at max discharge.
		/// </summary>
		/// <param name="rise">Rise in feet.</param>
		/// <param name="span">Span in feet.</param>
		/// <param name="frictionSlope">Slope in feet/foot.</param>
		/// <param name="roughnessCoefficient">Roughness parameter.</param>
		/// <param name="frictionMethod">Friction method to use.</param>
		/// <param name="kinematicViscocity">ft^2/sec</param>
		/// <param name="upperLowerThreshold">Threshold up to which the polynomial returned value is valid.</param>
		/// <param name="lowerCoefficients">Array of coefficients used in determining the polynomials for the region below MAXD.</param>
		/// <param name="middleCoefficients">Array of coefficients used in determining the polynomials for the middle region spanned by MAXD.</param>
		/// <param name="upperCoefficients">Array of coefficients used in determining the polynomials for the region atop MAXD.</param>
		public double CalculateDepthAtMaxDischarge(double rise,
		                                           double span,
		                                           double frictionSlope,
		                                           double roughnessCoefficient,
		                                           IFrictionMethod frictionMethod,
		                                           double kinematicViscocity,
		                                           double upperLowerThreshold,
		                                           double[] lowerCoefficients,
		                                           double[] middleCoefficients,
		                                           double[] upperCoefficients)
		{
			double maxDischarge = 0;
			double d = 0;
			
			// Step upward by tenths of a foot; the result is the depth at which the discharge first stops increasing.
			for (d = rise / 2; d < rise; d += .1)
			{
				double hydraulicArea = CalculateFlowAreaGivenDepth(d);
				double wettedPerimeter = CalculateWettedPerimeterGivenCoefficients(d, rise, upperLowerThreshold, lowerCoefficients, middleCoefficients, upperCoefficients);
				double hydraulicRadius = CalculateHydraulicRadiusGivenFlowArea(hydraulicArea, wettedPerimeter);
				double velocity = CalculateVelocityGivenHydraulicRadius(frictionSlope, roughnessCoefficient, hydraulicRadius, kinematicViscocity, frictionMethod);
				double discharge = CalculateDischarge(velocity, hydraulicArea);
			
				if(!(maxDischarge < discharge))
			    {
			        break;		
			    } 
				maxDischarge = discharge;
			}			
			// Returns the depth at which the discharge stopped increasing, not the last depth that
			// increased it.
			return d;
		}
		
		/// <summary>
		/// Calculate the depth of flow within the section.
		/// </summary>
		/// <param name="roughness">Roughness parameter.</param>
		/// <param name="frictionSlope">Initial slope estimate in feet/foot.</param>
		/// <param name="span">Span in feet.</param>
		/// <param name="rise">Rise in feet.</param>
		/// <param name="discharge">Discharge in cfs.</param>
		/// <param name="kinematicViscosity">Ft^2/sec</param>
		/// <param name="upperLowerThreshold">Threshold up to which the polynomial returned value is valid.</param>
		/// <param name="lowerCoefficients">Array of coefficients used in determining the polynomials for the region below MAXD.</param>
		/// <param name="middleCoefficients">Array of coefficients used in determining the polynomials for the middle region spanned by MAXD.</param>
		/// <param name="upperCoefficients">Array of coefficients used in determining the polynomials for the region atop MAXD.</param>
		/// <param name="frictionMethod">Friction method to use.</param>
		/// <returns>Depth in feet.</returns>
		public double CalculateDepth(double roughness,
		                                     double frictionSlope,
		                                     double span,
		                                     double rise,
		                                     double discharge,
		                                     double kinematicViscosity,
		                                     double upperLowerThreshold,
		                                     double[] lowerCoefficients,
		                                     double[] middleCoefficients,
		                                     double[] upperCoefficients,
		                                     IFrictionMethod frictionMethod)
		{
			if (span <= 0)
			{
				throw new Exception("span must be greater than zero.");
			}
			// A zero or negative slope has no uniform-flow depth, so 0 is returned.
			if(frictionSlope <= 0)
			{
				return 0;
			}
			IRootFind depthRootSolver = RootFindBrent.Instance;
			
			return depthRootSolver.Solve(BracketDepth(roughness,
			                                          frictionSlope,
			                                          span,
			                                          rise,
			                                          discharge,
			                                          kinematicViscosity, 
			                                          upperLowerThreshold,
			                                          lowerCoefficients,
			                                          middleCoefficients,
			                                          upperCoefficients,
			                                          frictionMethod), 0.001);
		}

		/// <summary>
		/// Get the flow area of the section when flowing full.
		/// </summary>
		/// <returns>The flow area in square feet.</returns>
		public override double ComputeFullArea()
		{
			return m_fArea;
		}
		#endregion
		
		
		#region FreeSurfaceSection Methods

		/// <summary>
		/// Calculate flow area given depth.
		/// </summary>
		/// <returns>Flow area in square feet.</returns>
		public override double ComputeFlowAreaGivenDepth()
		{
			return CalculateFlowAreaGivenDepth(m_FlowDepth);
		}

		/// <summary>
		/// Calculate the wetted perimeter given the flow depth.
		/// </summary>
		/// <returns>The wetted perimeter in feet.</returns>
		public override double ComputeWettedPerimeterGivenDepth()
		{
			return CalculateWettedPerimeterGivenDepth(m_FlowDepth);
		}

		/// <summary>
		/// Calculate the top width given the depth.
		/// </summary>
		/// <returns>The top width in feet.</returns>
		public override double ComputeTopWidthGivenDepth()
		{	
			return CalculateTopWidthGivenDepth(m_FlowDepth);
		}
		
		/// <summary>
		/// Calculate the hydraulic radius given the depth.
		/// </summary>
		/// <param name="y">Depth in feet.</param>
		/// <returns>The hydraulic radius in feet.</returns>
		public override double ComputeHydraulicRadiusGivenDepth(double y)
		{
			return CalculateHydraulicRadiusGivenDepth(y);
		}
		
		/// <summary>
		/// Calculate the critical depth.
		/// </summary>
		/// <returns>The critical depth in feet.</returns>
		public override double ComputeCriticalDepth()
		{
			// Initial estimate scales the rise by Q/Qmax; a zero maximum discharge divides by
			// zero.
			double currentDepth = m_Rise*m_FlowDischarge/ComputeMaxDischarge();
			double topWidth = CalculateTopWidthGivenDepth(currentDepth);
			return CalculateCriticalDepth(currentDepth, m_FlowDischarge, topWidth, m_Span, m_Rise);
		}
		
		/// <summary>
		/// Calculate normal depth given current discharge.
		/// </summary>
		/// <returns>The normal depth in feet.</returns>
		public override double ComputeNormalDepthGivenDischarge()
		{
			double maxDischarge = ComputeMaxDischarge();

			// Discharges above the maximum capacity have no normal depth and return NaN.
			if (m_FlowDischarge > maxDischarge)
			{
				return double.NaN;
			}
			
			double upperLowerThreshold = .02;
			int nSamples = NUMBER_OF_SAMPLES;
			// With 50 samples and a threshold of 0.02, the lower band is samples 0..1 and the
			// upper is 49..50, hence the refit inside CalculateCoefficientsWithinRange.
			double[] lowerCoefficients = CalculateCoefficientsWithinRange(m_Rise,m_Span, 0, (int)(nSamples * upperLowerThreshold), nSamples);
			double[] middleCoefficients = CalculateCoefficients(m_Rise,m_Span, nSamples);
			double[] upperCoefficients = CalculateCoefficientsWithinRange(m_Rise,m_Span, (int)(nSamples * (1 - upperLowerThreshold)),nSamples, nSamples);
			
			double depth = CalculateDepth(m_Roughness,m_ChannelSlope, m_Span, m_Rise, m_FlowDischarge, m_KinematicViscosity, upperLowerThreshold, lowerCoefficients, middleCoefficients, upperCoefficients, m_FrictionMethod);
			return depth;
		}
		
		/// <summary>
		/// Calculate the maximum discharge.
		/// </summary>
		/// <returns>The maximum discharge in cfs.</returns>
		public override double ComputeMaxDischarge()
		{
			double theMaxDischarge = CalculateMaxDischarge(m_Rise,m_Span, m_ChannelSlope, m_Roughness, m_FrictionMethod, m_KinematicViscosity);
			return theMaxDischarge;
		}
		#endregion

		
		/// <summary>
		/// Returns a value interpolated from a table of equally spaced samples over [0, 1].
		/// Near the start of the table a quadratic correction is applied when it is positive;
		/// negative results are clamped to zero.
		/// </summary>
		/// <param name="table"> Lookup data table.</param>
		/// <param name="x">The x value.</param>
		/// <param name="nItems">The number of y values in the lookup array.</param>
		/// <returns>The y value given the x.</returns>
		private double lookup(double[] table, double x, int nItems)
		{
			double dx = 1d / (nItems - 1);
			double x2, x1, y, slope;

			// Example with 26 items: dx = 0.04, x = 0.10 gives ix = 2 and interpolation between
			// entries 2 and 3.
			int ix = (int)(x / dx);
			// x at or beyond 1 returns the last entry; a negative x gives a negative index and an
			// exception.
			if (ix >= nItems - 1)
			{
				return table[nItems - 1];
			}

			x1 = ix * dx;
			x2 = (ix + 1) * dx;
			y = table[ix] + (x - x1) * (table[ix + 1] - table[ix]) / dx;

			if (ix < 2)
			{
				// A quadratic through three points sharpens the curved start of the table and is
				// used only if positive.
				slope = y + (x - x1) * (x - x2) / (dx * dx) * (table[ix] / 2 - table[ix + 1] + table[ix + 2] / 2);
				if (slope > 0)
				{
					y = slope;
				}
			}

			if (y < 0)
			{
				y = 0;
			}
			
			return y;
		}
		

		/// <summary>
		/// An internal private method to bracket the root to help solve for depth given the passed in
		/// discharge.  The parameters need not be se before calling this function as the discharge is
		/// to be given to function.
		/// </summary>
		/// <param name="roughness">The roughness in feet.</param>
		/// <param name="frictionSlope">The slope in feet/foot.</param>
		/// <param name="span">Span in feet</param>
		/// <param name="rise">The rise in feet.</param>
		/// <param name="discharge">The discharge in cfs.</param>
		/// <param name="kinematicViscosity">Ft^2/sec</param>
		/// <param name="upperLowerThreshold">Threshold up to which the polynomial returned value is valid</param>
		/// <param name="lowerCoefficients">Array of coefficients used in determining the polynomials for the region below MAXD</param>
		/// <param name="middleCoefficients">Array of coefficients used in determining the polynomials for the middle region spanned by MAXD</param>
		/// <param name="upperCoefficients">Array of coefficients used in determining the polynomials for the region atop MAXD</param>
		/// <param name="frictionMethod">Friction method to use.</param>
		/// <returns>The bracket of values around a potential root.</returns>
		private ZeroBracket BracketDepth(double roughness,
		                                 double frictionSlope,
		                                 double span,
		                                 double rise,
		                                 double discharge,
		                                 double kinematicViscosity,
		                                 double upperLowerThreshold,
		                                 double[] lowerCoefficients,
		                                 double[] middleCoefficients,
		                                 double[] upperCoefficients,
		                                 IFrictionMethod frictionMethod)
		{
			double max,min;
			
			GenericArchDepthFunction depthFunction = new GenericArchDepthFunction(span, rise, frictionMethod, discharge,
			                                                                       frictionSlope, roughness, kinematicViscosity, 
			                                                                       upperLowerThreshold, lowerCoefficients,
			                                                                       middleCoefficients, upperCoefficients );
			
			ZeroBracket bracket = new ZeroBracket(depthFunction);
			
			min = 0;
			
			// The upper bound is the depth at maximum discharge.
			max = CalculateDepthAtMaxDischarge(rise, span, frictionSlope, roughness, frictionMethod, kinematicViscosity, upperLowerThreshold, lowerCoefficients, middleCoefficients, upperCoefficients);
				
			bracket.AssignMinMax(min, max);
			return bracket;
		}


		/// <summary>
		/// An internal private method to bracket the root to help solve for critical depth given the passed in
		/// discharge.  Critical depth  is found in the F(x) = 0 searching for Critical Flow (Zero Dalta Energy)
		/// This method bounds x|min and max 
		/// expect to find the x within (0, Span)
		/// with an estimate for the estimate: x near middle or greater left-of.
		/// </summary>
		/// <param name="currentDepth">Depth estimate in feet.</param>
		/// <param name="discharge">The discharge in cfs.</param>
		/// <param name="topWidth">Width in feet.</param>
		/// <param name="span">Span in feet.</param>
		/// <param name="rise">Rise in feet.</param>
		/// <returns>Bracket around root.</returns>
		private ZeroBracket BracketCriticalDepth(double currentDepth,
		                                         double discharge,
		                                         double topWidth,
		                                         double span,
		                                         double rise)
		{

			double max,min,depthVariance;
			
			//Create a root bracket and style it to this example
			GenericArchCriticalDepthFunction critFunction = new GenericArchCriticalDepthFunction(discharge, span, rise);
			
			ZeroBracket bracket = new ZeroBracket(critFunction);
			// Bracket half-width is 5% of the estimate, e.g. 0.1 ft for a 2 ft estimate.
			depthVariance = currentDepth / 20;
			min = MinimumSafeDepthBracket(currentDepth, depthVariance);
			max = MaximumSafeDepthBracket(currentDepth, depthVariance);
			
	        //See that 1.0 below - that's the Froude number.
			
			double flowArea = CalculateFlowAreaGivenDepth(currentDepth);
			double froudeNumber = CalculateFroudeNumberGivenDepth(currentDepth, discharge, topWidth, flowArea);
			// Supercritical at the estimate uses the narrow bracket around it; otherwise the
			// search spans 0 to the span.
			if(froudeNumber > 1)
			{
				bracket.AssignMinMax(min, max);
			}
			else{
				bracket.AssignMinMax(0, span);
			}
			return bracket;
		}
		
		/// <summary>
		/// Calculate the coefficients.
		/// </summary>
		/// <param name="rise">rise in feet</param>
		/// <param name="span">Span in feet.</param>
		/// <param name="num">Number of samples</param>
		/// <returns>Polynomial coefficients, highest order first.</returns>
		public double[] CalculateCoefficients(double rise, double span, int num)
		{
			double a = span / 2;
			double b = rise / 2;

			double x = 0;
			double y = 0;
			double lastXPos = 0;
			double yValue = -b;
			Point lastPoint = new Point(0, yValue);
			double[] depthArray;
			double[] widthArray = new double[num + 1];
			widthArray[0] = x;

			for (int i = 1; i <= num; i++)
			{
				// Samples the half-ellipse from the invert to the crown in equal rise steps; the
				// wetted perimeter is accumulated as twice the chord length for the two sides.
				lastXPos = i * rise / num;
				yValue = -b + lastXPos;
				Point current = new Point(getX(yValue, a, b), yValue);
				y = Distance(current, lastPoint);
				x += 2 * y;
				lastPoint = current;
				widthArray[i] = x;
			}

			// widthArray has num+1 items, so this factor is 1 and every index gets a depth
			// fraction i/num.
			int nSampleFactor = widthArray.Length / num;
			depthArray = new double[widthArray.Length];

			for (int i = 0; i < widthArray.Length; i += nSampleFactor)
			{
				depthArray[i] = i / (double)(num * nSampleFactor);
			}
			
			// Fits a fourth-order polynomial of perimeter against depth fraction.
			PolynomialCurveFit cf = new PolynomialCurveFit(4, depthArray, widthArray);
		
			double[] coefficients = cf.getCoefficients();
			
			//Flip and return
			for(int i = 0; i < (double)coefficients.Length / 2;i++)
			{
				double temp = coefficients[i];
				coefficients[i] = coefficients[coefficients.Length - 1 - i];
				coefficients[coefficients.Length - 1 - i] = temp;
			}
			
			return coefficients;
		}
		
		/// <summary>
		/// Calculate the coefficients within a given range.
		/// </summary>
		/// <param name="rise">Rise in feet.</param>
		/// <param name="span">Span in feet.</param>
		/// <param name="begin">The beginning.</param>
		/// <param name="end">The end.</param>
		/// <param name="num">The number of samples..</param>
		/// <returns>Polynomial coefficients, highest order first.</returns>
		public double[] CalculateCoefficientsWithinRange(double rise, double span, int begin, int end, int num)
		{
			double[] arrayA;
			double[] arrayB;
			
			CalculateCoefficientsWithinRangeImpl(rise, span, begin, end, num, out arrayB, out arrayA);
			
			// At times the call above does not produce enough values to compute a least square fit of order 4.
			// When this happens, the arrays are recalculated with num, begin and end multiplied by a factor of 20.
			if(arrayA.Length < 4){
				// Multiplying num, begin and end by 20 keeps the same depth range with 20 times as
				// many samples.
				CalculateCoefficientsWithinRangeImpl(rise, span, begin * 20, end * 20, num * 20, out arrayB, out arrayA);
			}

			PolynomialCurveFit cf = new PolynomialCurveFit(4, arrayA, arrayB);
			double[] coefficients = cf.getCoefficients();
			
			//Flip and return
			for(int i = 0; i < (double)coefficients.Length / 2;i++)
			{
				double temp = coefficients[i];
				coefficients[i] = coefficients[coefficients.Length - 1 - i];
				coefficients[coefficients.Length - 1 - i] = temp;
			}
			
			return coefficients;
		}
		
		/// <summary>
		/// Calculate coefficients with a given range impl.
		/// </summary>
		/// <param name="rise">Rise in feet.</param>
		/// <param name="span">Span in feet.</param>
		/// <param name="begin">Beginning search point.</param>
		/// <param name="end">End search point.</param>
		/// <param name="num">Number of samples.</param>
		/// <param name="wettedPerimetersWithinRange">Ouput array of wetted perimeters.</param>
		/// <param name="depthArray">Ouput array of depths.</param>
		private void CalculateCoefficientsWithinRangeImpl(double rise, double span, int begin, int end, int num, 
		                                                  out double[] wettedPerimetersWithinRange, out double[] depthArray)
		{

			double a = span / 2;
			double b = rise / 2;
			
			double x = 0;
			double y = 0;
			double lastXPos = 0;
			double yValue = -b;
			Point lastPoint = new Point(0, yValue);
			double[] unboundedWettedPerimeters = new double[num + 1];
			unboundedWettedPerimeters[0] = x;
			
			int nSampleFactor;

			
			for (int i = 1; i <= num; i++)
			{
				lastXPos = i * rise / num;
				yValue = -b + lastXPos;
				Point current = new Point(getX(yValue, a, b), yValue);
				y = Distance(current, lastPoint);
				x += 2 * y;
				lastPoint = current;
				unboundedWettedPerimeters[i] = x;
			}

			depthArray = null;
			wettedPerimetersWithinRange = null;
			
			if(end > begin)
			{
				wettedPerimetersWithinRange = new double[end - begin + 1];
			}
			else
				return; //Since arrays are null
			
			for(int i = 0;i < wettedPerimetersWithinRange.Length;i++)
			{
				wettedPerimetersWithinRange[i] = unboundedWettedPerimeters[begin + i];				
			}
			
			//Create and initialize our depth array.
			nSampleFactor = unboundedWettedPerimeters.Length / num;
			depthArray = new double[wettedPerimetersWithinRange.Length];
			for (int i = 0; i < wettedPerimetersWithinRange.Length; i += nSampleFactor)
			{
				// Depth fractions stay absolute (begin offset); the caller evaluates the band
				// polynomial at the absolute depth fraction.
				depthArray[i] = (i + begin) / (double)(num * nSampleFactor);
			}			
		}
		
		/// <summary>
		/// Calculate the distance between two points.
		/// </summary>
		/// <param name="point1">First point.</param>
		/// <param name="point2">Second point.</param>
		/// <returns>The distance between the two points.</returns>
		private double Distance(Point point1, Point point2)
		{
			return Math.Sqrt(Math.Pow(point1.X - point2.X, 2) + Math.Pow(point1.Y - point2.Y, 2));
		}
		
		/// <summary>
		/// Calculate x on the ellipse for a given y.
		/// </summary>
		/// <param name="y">The y coordinate.</param>
		/// <param name="a">Horizontal semi-axis.</param>
		/// <param name="b">Vertical semi-axis.</param>
		/// <returns></returns>
		private double getX(double y, double a, double b)
		{
			// Abs guards against rounding that makes y/b slightly exceed 1, which would otherwise
			// give NaN from Sqrt.
			return Math.Sqrt(Math.Pow(a, 2) * Math.Abs(1 - (Math.Pow(y / b, 2))));
		}

	}
}
