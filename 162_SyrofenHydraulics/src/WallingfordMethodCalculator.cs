/*
 * Two stateless formulas: an areal reduction factor from catchment area and storm duration, and a
 * runoff coefficient from impervious percentage, a wetness value and a soil index.
 */
using System;

namespace Syrofen.Hydraulics
{
    public class WallingfordMethodCalculator
    {
        public static double ComputeArealReductionFactor(double drainageAreaInSqKm, double durationInHours)
        {
            double c1 = 0.0;
            double c2 = 0.0;

            // Math.Log is the natural log, so the area must be positive. For example, 1 km² gives
            // c1 = 0.0394 and, since ln 1 = 0, c2 = 0.4 − 0.0208 × ln 4.6 ≈ 0.368. A 1-hour
            // duration then gives 1 − 0.0394 ≈ 0.961.
            c1 = (0.0394)*Math.Pow(drainageAreaInSqKm, 0.354);

            if (drainageAreaInSqKm < 20)
            {
                c2 = 0.4 - 0.0208 * Math.Log(4.6 - Math.Log(drainageAreaInSqKm));
            }
            else
            {
                c2 = 0.4 - 0.00382 * Math.Pow(4.6 - Math.Log(drainageAreaInSqKm), 2);
            }

            return 1 - c1 * Math.Pow(durationInHours, -c2);
        }

        public static double ComputeCvFromSubareaSoilParams(double imperviousPercent, double antWetness, int soilIndex)
        {
            double pimp = imperviousPercent;
            double amc = antWetness;
            // The value 0.15 applies to soil index 1 and to any index outside 2 to 5.
            double s = 0.15;

            switch (soilIndex)
            {
                case 2:
                    {
                        s = 0.3;
                        break;
                    }
                case 3:
                    {
                        s = 0.4;
                        break;
                    }
                case 4:
                    {
                        s = 0.45;
                        break;
                    }
                case 5:
                    {
                        s = 0.5;
                        break;
                    }
            }

            // The result is not clamped. For example, 50 % impervious, wetness 100 and soil index
            // 2 give (41.45 + 7.5 + 7.8 − 20.7) / 100 = 0.3605.
            double cv = (0.829*pimp + 25.0*s + 0.078*amc - 20.7) / 100.0;
            return cv;
        }
    }
}
