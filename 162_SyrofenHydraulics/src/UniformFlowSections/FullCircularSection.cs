#region Using Directives

using System;

using Syrofen.Hydraulics.Bernoulli;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Support.NumericalMethods.RootFinding;

#endregion

namespace Syrofen.Hydraulics.UniformFlowSections
{
    /// <summary>
    /// This class is used to perform various calculations for full circular channels.
    /// </summary>
    public class FullCircularSection : BernoulliCalculator, IUniformFlowSection
    {
        #region Constructor

        /// <summary>
        /// An empty constructor.
        /// </summary>
        public FullCircularSection()
        {
            // Default constructor
        }
        #endregion

        #region OneWayUniformFlow Standard Class Methods

        /// <summary>
        /// This method calculates the discharge based on the given velocity
        /// and flow area.
        /// </summary>
        /// <param name="velocity">Velocity in feet/second</param>
        /// <param name="flowArea">Flow area in square feet</param>
        /// <returns>The discharge in cfs.</returns>
        public double CalculateDischarge(double velocity, double flowArea)
        {
            return velocity*flowArea;
        }


        /// <summary>
        /// This method calculates the velocity based on the given slope,
        /// roughness, and hydraulic radius.
        /// </summary>
        /// <param name="slope">Channel slope in feet/foot.</param>
        /// <param name="roughness">Roughness paramter in the friction method.</param>
        /// <param name="hydraulicRadius">The represeantative hydraulic radius of the flow within the section.</param>
        /// <param name="kinematicViscosity">kinematic viscosity in feet^2/second</param>
        /// <param name="frictionMethod">One of the particular friction methods to apply.
        /// The one friction methods chosen here will then be used for all
        /// computations with this class of special section.</param>
        /// <returns>Velocity in feet/second</returns>
        public double CalculateVelocity(double slope, double roughness, double hydraulicRadius, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            // these hydraulic parameters may depend on a specific friction method
            return(frictionMethod.SolveForVelocity(slope,roughness,hydraulicRadius, kinematicViscosity));
        }
        /// <summary>
        /// This method calculates the velocity based on the given discharge and
        /// flow area.
        /// </summary>
        /// <param name="discharge">Discharge in cfs.</param>
        /// <param name="flowArea">The representative flow area of the water surface within the pipe.</param>
        /// <returns>Velocity in feet/second</returns>
        public double CalculateVelocityGivenDischarge(double discharge, double flowArea)
        {
            return discharge/flowArea;
        }

        /// <summary>
        /// Calculates the frictional losses using Gradually Varied Flow Dynamic Equations(DE's)
        /// </summary>
        /// <param name="velocity">Velocity in feet/second</param>
        /// <param name="roughness">Roughness parameter</param>
        /// <param name="hydraulicRadius">Representative hydraulic radius for the water surface within the pipe</param>
        /// <param name="frictionMethod">The type of friction method to use</param>
        /// <param name="kinematicViscosity">kinematic viscosity in feet^2/second.  Required for Darcy-Weisbach</param>
        /// <returns>Friction slope in feet/foot</returns>
        public double CalculateFrictionSlope(double velocity, double roughness, double hydraulicRadius, IFrictionMethod frictionMethod, double kinematicViscosity)
        {
            return frictionMethod.SolveForFrictionSlope(velocity,roughness,hydraulicRadius,kinematicViscosity);
        }

        /// <summary>
        /// Calculate the frictional loss gradient given endpoint hydraulic grades and length.
        /// </summary>
        /// <param name="hydraulicGrade1">Hydraulic grade at first node in feet.</param>
        /// <param name="hydraulicGrade2">Hydraulic grade at second node in feet.</param>
        /// <param name="length">Length of link between points in feet.</param>
        /// <returns>Frictional loss slope in feet/foot.</returns>
        public double CalculateFrictionSlope(double hydraulicGrade1, double hydraulicGrade2, double length)
        {
            // A zero length would divide by zero and a negative one would flip the sign of the
            // gradient.
            if (length <= 0)
            {
                throw(new Exception("Length must be greater than zero."));
            }

            return((hydraulicGrade1 - hydraulicGrade2)/length);
        }

        /// <summary>
        /// This method calculates the roughness coefficient given thhe following
        /// parameters.
        /// </summary>
        /// <param name="length">Length of the pipe.</param>
        /// <param name="discharge">Discharge in cfs.</param>
        /// <param name="diameter">Diameter of the pipe.</param>
        /// <param name="headLoss">Head loss through the pipe.</param>
        /// <returns></returns>
        public double CalculateRoughnessCoefficient(double length, double discharge, double diameter, double headLoss)
        {
            // Hazen-Williams in feet: hf = 4.73 L Q^1.852 / (C^1.852 D^4.87), solved for C.
            double calcC = 4.73*length*System.Math.Pow(discharge,1.852)/headLoss/System.Math.Pow(diameter,4.87);
            // Abs keeps Pow from returning NaN when headLoss is negative; the sign of the loss is
            // lost.
            return System.Math.Pow(System.Math.Abs(calcC),(1.0/1.852));
        }

        /// <summary>
        /// This method calculates the roughness coefficient based on the given friction method.
        /// </summary>
        /// <param name="frictionSlope">Channel friction slope in feet/foot.</param>
        /// <param name="velocity">Velocity in feet/second.</param>
        /// <param name="hydraulicRadius">The hydraulic radius of the area of flow in feet.</param>
        /// <param name="frictionMethod">This parameter represenrs the friction method to use.</param>
        /// <param name="frictionfactor">friction factor.  This is specific to the Darcy-Weisbach method.  Do not use for any other method.</param>
        /// <param name="kinematicViscosity">kinematic viscoscity in feet^2/second.  Specific to the Darcy-Weisbach method. Do not use for any other method.</param>
        /// <returns></returns>
        public double CalculateRoughnessCoefficient(double frictionSlope, double velocity, double hydraulicRadius, IFrictionMethod frictionMethod, double frictionfactor, double kinematicViscosity)
        {
            return frictionMethod.SolveForRoughnessCoefficient(frictionSlope, velocity, hydraulicRadius, frictionfactor, kinematicViscosity);
        }

        /// <summary>
        /// This method calculates the velocity given the hydraulic radius.
        /// </summary>
        /// <param name="frictionSlope">Channel friction slope in feet/foot.</param>
        /// <param name="roughness"></param>
        /// <param name="hydraulicRadius">Represenrative hydraulic radius for the water surface within the pipe.</param>
        /// <param name="kinematicViscosity">kinematic viscosity in feet^2/second.</param>
        /// <param name="frictionMethod">Represents the type of friction method to use.</param>
        /// <returns></returns>
        public double CalculateVelocityGivenHydraulicRadius(double frictionSlope, double roughness, double hydraulicRadius, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            // The hydraulicRadius argument is passed on to the friction method.
            return(frictionMethod.SolveForVelocity(frictionSlope,roughness,hydraulicRadius,kinematicViscosity));
        }

        /// <summary>
        /// This method calculates the length based on the given head loss,
        /// pipe roughness, pipe diameter, and discharge amount.
        /// </summary>
        /// <param name="headLoss">Head loss through the pipe.</param>
        /// <param name="roughness">Roughness parameter.</param>
        /// <param name="diameter">Diameter of the pipe.</param>
        /// <param name="discharge">Discharge in cfs.</param>
        /// <returns></returns>
        public double CalculateLength(double headLoss, double roughness, double diameter, double discharge)
        {
            // Hazen-Williams solved for L; Abs gives a positive length whatever the sign of the
            // head loss.
            return((Math.Abs(headLoss*System.Math.Pow(roughness,1.852)*System.Math.Pow(diameter,4.87)/
                System.Math.Pow(discharge,1.852)/4.73)));
        }

        /// <summary>
        /// This method calculates the length of the pipe.
        /// </summary>
        /// <param name="headLoss">The head loss in the pipe.</param>
        /// <param name="slope">The slope of the pipe.</param>
        /// <returns>Length</returns>
        public double CalculateLength(double headLoss, double slope)
        {
            // Abs makes the length positive whatever the signs of headLoss and slope; a zero slope
            // gives infinity.
            return Math.Abs(headLoss/slope);
        }

        /// <summary>
        /// This method calculates the hydraulic radius based on the given flow
        /// area, and wetted perimeter.
        /// </summary>
        /// <param name="flowArea">Flow area in square feet.</param>
        /// <param name="wettedPerimeter">Wetted perimeter in feet.</param>
        /// <returns>Hydraulic radius in feet.</returns>
        public double CalculateHydraulicRadiusGivenFlowArea(double flowArea, double wettedPerimeter)
        {
            // Guards the division so that a dry or zero-size section yields radius 0 instead of
            // NaN.
            if (wettedPerimeter == 0.0)
            {
                return 0.0;
            }

            return flowArea/wettedPerimeter;
        }

        /// <summary>
        /// This method calculates the length based on the class's data.
        /// </summary>
        /// <returns>Length of the pipe</returns>
        public double CalculateLength()
        {
            return 0.0;
        }

        /// <summary>
        /// This method calculates the diameter of the pipe given the following parameters.
        /// </summary>
        /// <param name="length">The represenrative length on the pipe being solved.</param>
        /// <param name="headLoss">The head loss through the pipe.</param>
        /// <param name="roughness">The roughness parameter.</param>
        /// <param name="discharge">The discharge in cfs.</param>
        /// <returns>Pipe diameter in feet.</returns>
        public double CalculateDiameter(double length, double headLoss, double roughness, double discharge)
        {
            // Hazen-Williams solved for D^4.87; the root is taken on the following line.
            double calcD = 4.73*length*System.Math.Pow(discharge,1.852)/
                headLoss/System.Math.Pow(roughness,1.852);

            // Example: calcD = 32 gives D = 32^(1/4.87), about 2.04 ft.
            return System.Math.Pow(System.Math.Abs(calcD),(1.0/4.87));
        }

        /// <summary>
        /// This method calculates the diameter of the pipe given the following parameters.
        /// </summary>
        /// <param name="discharge">The discharge in cfs.</param>
        /// <param name="slope">The represenrative slope on the pipe being solved.</param>
        /// <param name="length">The effective length on the pipe being solved.</param>
        /// <param name="roughness">The roughness parameter.</param>
        /// <param name="kinematicViscosity">The effective viscosity.</param>
        /// <param name="frictionMethod">Represent the type of friction method to be used</param>
        /// <returns>Pipe diameter in feet.</returns>
        public double CalculateDiameter(double discharge, double slope, double length, double roughness, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            // Zero discharge has the trivial root D = 0, so the solver is skipped.
            if (discharge==0)
            {
                return 0;
            }

            // Use the Secant method to find the root.
            IRootFind rootsolver = RootFindSecant.Instance;

            // The solver's tolerance is 0.001, in the units of the diameter (feet).
            return rootsolver.Solve(BracketDiameter(discharge, slope, length, roughness, kinematicViscosity, frictionMethod), 0.001);
        }

        /// <summary>
        /// This method calculates the discharge in cfs.
        /// </summary>
        /// <returns>Discharge</returns>
        public double CalculateDischarge()
        {
            return 0.0;
        }

        /// <summary>
        /// This method calculates the flow area based on the given diameter.
        /// </summary>
        /// <param name="diameter">The represenrative diameter on the pipe being solved.</param>
        /// <returns></returns>
        public double CalculateFlowArea(double diameter)
        {
            if (diameter==0)
            {
                return 0;
            }
            // Area of the full circle, pi*D^2/4. Example: D = 2 ft gives 3.1416 sq ft.
            return(Math.PI*(.5*diameter)*(.5*diameter));
        }

        /// <summary>
        /// This method calculates the wetted perimeter based on the given diameter.
        /// </summary>
        /// <param name="diameter">The represenrative diameter on the pipe being solved.</param>
        /// <returns>Wetted perimeter in feet.</returns>
        public double CalculateWettedPerimeter(double diameter)
        {
            // Circumference pi*D, so the hydraulic radius of a full pipe is D/4.
            return(2.0*Math.PI*(0.5*diameter));
        }

        /// <summary>
        /// This method calculates the top width based on the given depth.
        /// </summary>
        /// <returns>TopWidth in feet.</returns>
        public double ComputeTopWidthGivenDepth()
        {
            return(0.0);
        }
        #endregion

        #region OneWayFlow Standard VBA Translator Methods
        /// <summary>
        /// This method is used to change the headloss.  Old VBA call for legacy code.  Do not use for new programming; Use the standard OneWayUniformFlow methods instead.
        /// </summary>
        /// <param name="unitConversionFactor">Factor used to convert from British/SI standard (and vica versa) to the current measurement
        /// system.</param>
        /// <param name="length">The represenrative length on the pipe being solved.</param>
        /// <param name="roughness">The roughness parameter.</param>
        /// <param name="diameter">The represenrative diameter on the pipe being solved.</param>
        /// <param name="discharge">The represenrative discharge on the pipe being solved.</param>
        /// <returns>The new head loss as per the input.</returns>
        public double SolveForHeadLoss(double unitConversionFactor, double length, double roughness, double diameter,
            double discharge)
        {
            // Head loss varies as (n*Q)^2 / D^5.33 scaled by unitConversionFactor, a Manning-style
            // pipe form.
            return unitConversionFactor*length*Math.Pow(roughness*discharge,2)/
                Math.Pow(diameter,5.33);
        }

        /// <summary>
        /// This method is the same as SolveForHeadLoss except it calculates length.  No new VBA code should ever use this method.  It is only used in the repair methods to emulate what was already there.
        /// </summary>
        /// <param name="unitConversionFactor"></param>
        /// <param name="headLoss"></param>
        /// <param name="roughness"></param>
        /// <param name="diameter"></param>
        /// <param name="discharge"></param>
        /// <returns></returns>
        public double SolveForLength(double unitConversionFactor, double headLoss, double roughness, double diameter,
            double discharge)
        {
            // The divisor is the (n*Q)^2 term in SolveForHeadLoss.
            return headLoss*Math.Pow(diameter,5.33)/unitConversionFactor/
                Math.Pow(roughness*discharge,2);
        }

        /// <summary>
        /// This method is used to calculate the displaycharge.  Used only in the repair class of methods.  This method should never be used in new code.  Use the standard OneWayUniformFlow methods instead.
        /// </summary>
        /// <param name="unitConversionFactor">Factor used to convert from British/SI standard (and vica versa) to the current measurement
        /// system.</param>
        /// <param name="frictionSlope"></param>
        /// <param name="diameter"></param>
        /// <param name="roughness"></param>
        /// <returns></returns>
        public double SolveForDischarge(double unitConversionFactor, double frictionSlope, double diameter,
            double roughness)
        {
            // Inverse of SolveForFrictionSlope for Q, scaled by unitConversionFactor.
            return Math.Sqrt(frictionSlope*Math.Pow(diameter,5.33)/unitConversionFactor/
                Math.Pow(roughness,2));
        }

        /// <summary>
        /// This method is used to calculate the roughness coefficient.  Used only in the repair class of methods.  This method should never be used in new code.  Use the standard OneWayUniformFlow methods instead.
        /// </summary>
        /// <param name="unitConversionFactor"></param>
        /// <param name="length"></param>
        /// <param name="discharge"></param>
        /// <param name="diameter"></param>
        /// <param name="headLoss"></param>
        /// <returns></returns>
        public double SolveForCoefficient(double unitConversionFactor, double length, double discharge, double diameter,
            double headLoss)
        {
            // Inverse of SolveForHeadLoss for the coefficient n.
            return Math.Sqrt(headLoss*Math.Pow(diameter,5.33)/
                unitConversionFactor/length/Math.Pow(discharge,2));
        }

        /// <summary>
        /// This method is used to calculate the diameter.  Used only in the repair class of methods.  This method should never be used in new code.  Use the standard OneWayUniformFlow methods instead.
        /// </summary>
        /// <param name="unitConversionFactor"></param>
        /// <param name="length"></param>
        /// <param name="headLoss"></param>
        /// <param name="roughness"></param>
        /// <param name="discharge"></param>
        /// <returns></returns>
        public double SolveForDiameter(double unitConversionFactor, double length, double headLoss, double roughness,
            double discharge)
        {
            // Inverse of SolveForHeadLoss for D, the 5.33rd root.
            return(Math.Pow(unitConversionFactor*length*Math.Pow(roughness*discharge,2)/
                headLoss,(1.0/5.33)));
        }

        /// <summary>
        /// This method is used to calculate the discharge.  Used only in the repair class of methods.  This method should never be used in new code.  Use the standard OneWayUniformFlow methods instead.
        /// </summary>
        /// <param name="unitConversionFactor"></param>
        /// <param name="length"></param>
        /// <param name="headLoss"></param>
        /// <param name="roughness"></param>
        /// <param name="diameter"></param>
        /// <returns></returns>
        public double SolveForDischarge(double unitConversionFactor, double length, double headLoss, double roughness,
            double diameter)
        {
            // Inverse of SolveForHeadLoss for Q.
            return Math.Sqrt(headLoss*Math.Pow(diameter,5.33)/
                unitConversionFactor/length/Math.Pow(roughness,2));
        }

        /// <summary>
        /// This method is used to calculate the friction slope.  Used only in the repair class of methods.  This method should never be used in new code.  Use the standard OneWayUniformFlow methods instead.
        /// </summary>
        /// <param name="unitConversionFactor"></param>
        /// <param name="diameter"></param>
        /// <param name="discharge"></param>
        /// <param name="coefficient"></param>
        /// <returns></returns>
        public double SolveForFrictionSlope(double unitConversionFactor, double diameter, double discharge,
            double coefficient)
        {
            // Same form as SolveForHeadLoss per unit length, so it gives a slope in feet per foot.
            return unitConversionFactor*Math.Pow(coefficient*discharge,2)/
                Math.Pow(diameter,5.33);
        }

        #endregion

        #region Bracketing

        /// <summary>
        /// An internal private method to bracket the root to help solve for diameter given the passed in
        /// discharge.  The parameters need not be set before calling this function as the discharge is
        /// to be given to this one.
        /// </summary>
        /// <param name="discharge">The discharge in cfs.</param>
        /// <param name="slope">The represenrative slope on the pipe being solved.</param>
        /// <param name="length">The effective length on the pipe being solved.</param>
        /// <param name="roughness">The roughness parameter.</param>
        /// <param name="kinematicViscosity">The effective viscosity.</param>
        /// <param name="frictionMethod">Represent the type of friction method to be used</param>
        private ZeroBracket BracketDiameter(double discharge, double slope, double length, double roughness, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            // These are the lower and upper boundary values respectively.
            double boundmin = 0;
            // The upper bound is 0.2 ft; a root at a larger diameter lies outside the initial
            // bracket.
            double boundmax = 0.2;
            // The function's root is the diameter whose full-flow capacity equals the target
            // discharge.
            ZeroBracket bracket = new ZeroBracket(new FullCircularSectionDiameterFunction(discharge, slope, length, roughness, kinematicViscosity, frictionMethod));
            bracket.AssignMinMax(boundmin,boundmax);


            return bracket;

        }
        #endregion

    }
}
