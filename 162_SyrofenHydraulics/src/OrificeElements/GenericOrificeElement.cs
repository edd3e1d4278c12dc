using System;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.OrificeElements
{
    /// <summary>
    /// A support calculator class for the generic orifice element.
    /// </summary>
    public class GenericOrificeElement : OrificeElement
    {
        public GenericOrificeElement()
        {
        }

        /// <summary>
        /// Calculate opening area
        /// </summary>
        /// <param name="discharge">Discharge, Q, in cfs</param>
        /// <param name="velocity">Velocity, V, in ft/sec</param>
        /// <returns>Opening area, A, in sq ft.</returns>
        public double CalculateOpeningArea( double discharge, double velocity )
        {
            if (discharge <= 0)
            {
                throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
            }

            // Continuity, A = Q / V.
            double openingArea = discharge / velocity;
            return openingArea;
        }
    }
}
