/*
 * Converts pipe roughness between Manning's n and Hazen-Williams C, Darcy-Weisbach e and Kutter's
 * n using fixed empirical formulas. Kutter's n passes through unchanged in both directions.
 */
using System;

namespace Syrofen.Calculations.StormSewer.Library
{
    public static class RoughnessConversionLibrary
    {
        public static double GetManningsNFromHazenWilliamsC(double hazenWilliamsC)
        {
            // A C of 130 gives an n of 0.01. A C of zero gives infinity.
            return 1.3 / hazenWilliamsC;
        }

        public static double GetManningsNFromDarcyWeisbachE(double darcyWeisbachE)
        {            
            // The absolute value keeps n positive when the logarithm is negative, which is the
            // usual case for small e.
            return 0.0952 / Math.Abs(Math.Log((darcyWeisbachE / 7.4) + 0.000182));
        }
        
        public static double GetManningsNFromKuttersN(double kuttersN)
        {
            return kuttersN;
        }

        public static double GetHazenWilliamsCFromManningsN(double manningsN)
        {
            return 1.3 / manningsN;
        }

        public static double GetDarcyWeisbachEFromManningsN(double manningsN)
        {
            // Inverts GetManningsNFromDarcyWeisbachE, taking the logarithm as negative. For n =
            // 0.01, e^(-9.52) is about 7.3e-5, which is less than 0.000182, so the raw result is
            // negative and gets clamped.
            double darcyValue = 7.4 * (Math.Pow(Math.E, -0.0952 / manningsN) - 0.000182);
            const double MINVALUE = 5e-6;

            // The result is never below 5e-6, so an n that is too small to invert gives this floor
            // instead of zero or a negative roughness.
            if (darcyValue < MINVALUE)
                darcyValue = MINVALUE;

            return darcyValue;
        }

        public static double GetKuttersNFromManningsN(double manningsN)
        {
            return manningsN;
        }
    }

}
