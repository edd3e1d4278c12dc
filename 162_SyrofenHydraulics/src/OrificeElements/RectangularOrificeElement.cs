using System;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.OrificeElements
{
    /// <summary>
    /// A support calculator class for orifice elements with a 
    /// rectangular opening.
    /// </summary>
    public class RectangularOrificeElement : OrificeElement
    {
        public RectangularOrificeElement()
        {
        }

        /// <summary>
        /// Calculate opening width, w, in ft.
        /// </summary>
        /// <param name="flowArea">Flow Area, A, in sq ft</param>
        /// <param name="openingHeight">Opening height, H, in ft</param>
        /// <returns>Opening width, w, in ft</returns>      
        public double CalculateOpeningWidth( double flowArea, double openingHeight )
        {
            if (openingHeight <= 0)
            {
                throw new Exception(TextManager.Current["fmOpeningHeightMustBeGreaterThanZero"]);
            }

            // Width and height are interchangeable here: either one is the area divided by the
            // other.
            double openingWidth = flowArea / openingHeight;
            return openingWidth;
        }

        /// <summary>
        /// Calculate opening height, H, in ft.
        /// </summary>
        /// <param name="flowArea">Flow Area, A, in sq ft</param>
        /// <param name="openingWidth">Opening width, w, in ft</param>
        /// <returns>Opening height, H, in ft</returns>        
        public double CalculateOpeningHeight( double flowArea, double openingWidth )
        {
            if (openingWidth <= 0)
            {
                throw new Exception(TextManager.Current["fmOpeningWidthMustBeGreaterThanZero"]);
            }

            double openingHeight = flowArea / openingWidth;
            return openingHeight;
        }

        /// <summary> 
        /// Calculate flow area, A, in sq ft.
        /// </summary>   
        /// <param name="openingWidth">Opening width, w, in ft</param>
        /// <param name="openingHeight">Opening height, H, in ft</param>
        /// <returns>Flow area A, in sq ft</returns>
        public double CalculateFlowArea( double openingWidth, double openingHeight )
        {
            if (openingWidth <= 0)
            {
                throw new Exception(TextManager.Current["fmOpeningWidthMustBeGreaterThanZero"]);
            }
            if (openingHeight <= 0)
            {
                throw new Exception(TextManager.Current["fmOpeningHeightMustBeGreaterThanZero"]);
            }

            // For example, a 2 ft by 0.5 ft opening gives an area of 1 sq ft.
            double flowArea = openingWidth * openingHeight;
            return flowArea;
        }
    }
}
