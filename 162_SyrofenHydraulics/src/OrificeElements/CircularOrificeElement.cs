using System;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.OrificeElements
{
    /// <summary>
    /// A support calculator class for orifice elements with a circular opening.
    /// </summary>
    public class CircularOrificeElement : OrificeElement
    {
        public CircularOrificeElement()
        {
        }

        /// <summary>
        /// Calculate diameter, d, in ft
        /// </summary>
        /// <param name="flowArea">Flow area, A, in sq ft</param>
        /// <returns>Diameter, d, in ft</returns>
        public double CalculateDiameter( double flowArea )
        {
            // Inverse of A = pi d^2 / 4. For example, an area of 0.785 sq ft gives a diameter of
            // about 1 ft.
            double diameter = Math.Sqrt(4 * flowArea / Math.PI);
            return diameter;
        }

        /// <summary>
        /// Calculate flow area, A, the equation that, when summed to 0, can be used to verify that the input values
        /// are correct and the output of the appropriate calculation is accurate.
        /// </summary>
        /// <param name="diameter">Diameter, d, in ft</param> 
        /// <returns>Flow area, A, in sq ft</returns>
        public double CalculateFlowArea( double diameter )
        {
            if (diameter <= 0)
            {
                throw new Exception(TextManager.Current["fmDiameterMustBeGreaterThanZero"]);
            }

            double flowArea = Math.PI * (0.5 * diameter) * (0.5 * diameter);
            return flowArea;
        }
    }
}
