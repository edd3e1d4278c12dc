using System;

namespace Syrofen.Hydraulics.VolumeElements {
    public class PipeVolume {
        public PipeVolume() {
        }

        /// <summary>
        /// Returns NaN, not 0, when the water is below the downstream invert. Otherwise the water
        /// surface is capped at the upstream invert plus the wetted height limit.
        /// </summary>
        public double ComputeVolumeAt(double elevation, double IE, double dsIE, double diameter, double length) {
            double defaultPondVolume = double.NaN;

            if (elevation < dsIE)
                return defaultPondVolume;

            // Get slope of pipe and height of freeboard area
            double maxHeight = double.NaN, hMaxSquared = double.NaN, hMax = double.NaN, deltaElevation = double.NaN;
            double deltaLength = double.NaN, area = double.NaN, slope = double.NaN;
            double tolerance = 0.000001;
            double conversionError = 999999;

            //Pipe area
            area = Math.PI * Math.Pow(diameter, 2) / 4;


            //compute change elevation
            deltaElevation = IE - dsIE; //feet

            //compute horizontal projection of pipe length
            hMaxSquared = Math.Pow(length, 2) - Math.Pow(deltaElevation, 2);
            // Clamped so a length shorter than the drop gives a zero horizontal run instead of NaN
            // from Sqrt.
            if (hMaxSquared < 0) hMaxSquared = 0;
            hMax = Math.Sqrt(hMaxSquared);

            //compute slope along pipe
            if (hMax <= 0.001) slope = conversionError + 1;
            else slope = deltaElevation / hMax;

            //compute water height above pipe invert for plunging flow at 
            //maximum pond level and select lesser of plunging flow depth and 
            //pipe diameter.  Plunging flow occurs if slope is available and 
            //greater than tolerance
            if (slope < conversionError) {
                // For a sloped pipe the vertical height of a full section is the diameter divided
                // by sqrt(1+slope^2), that is, diameter times cos(theta).
                if (slope > tolerance)
                    maxHeight = Math.Sqrt(Math.Pow(diameter, 2) / (1 + Math.Pow(slope, 2)));
                else
                    maxHeight = diameter;
            } else
                maxHeight = 0;

            if (elevation > IE + maxHeight)
                elevation = IE + maxHeight;

            //update volume
            return GetPondVolume(slope, IE, dsIE, diameter, length, elevation);
        }

        private double GetPondVolume(double slope, double IE, double dsIE, double diameter, double length, double WSelev) {
            double conversionError = 999999;

            //assign head at WSE to pipe
            double h1 = WSelev - IE;  //max height
            // h1 is head over the upstream invert and h2 is head over the downstream invert. h1
            // can be negative when the water sits below the upstream invert.
            double h2 = WSelev - dsIE;
            double radius = diameter / 2;
            double area = Math.PI * Math.Pow(radius, 2);
            // A near-vertical pipe is flagged by a slope above 999999 and is treated as a straight
            // column of area times head.
            if (slope > conversionError) {
                if (h2 > 0)
                    return area * h2;
                else
                    return 0;
            }

            //Adjust h1, h2 and theta for slope
            double theta = Math.Atan(slope);
            double h1p = h1 / Math.Cos(theta);
            double h2p = h2 / Math.Cos(theta);

            // Height of water standing above the point where the downstream cross-section is full.
            // It feeds the length of pipe that runs completely full.
            double cylinderheight = (h2 - (diameter * Math.Cos(theta)));


            double f1 = GetPipeLengthByHeight(theta, cylinderheight, length);
            double l1 = 0;
            double l2 = 0;
            double theta1 = 0;
            double theta2 = 0;

            // A flat pipe holds the same wetted section over its whole length.
            if (theta == 0) {
                if (h2p > 0)
                    l2 = AreaOfCutCircle(diameter, h2p);
                else
                    l2 = 0;
                return l2 * length;
            } else {
                l1 = h1 / Math.Sin(theta);
                // h2 is capped at the full-section vertical height, so the wedge never extends
                // past a full bore; the full part is counted through f1 instead.
                if (h2 > diameter * Math.Cos(theta)) h2 = (diameter * Math.Cos(theta));

                l2 = (h2) / Math.Sin(theta);
                if (l1 < 0) l1 = 0;  //make sure value computed is not negative
                if (l2 < 0) l2 = 0;  //make sure value computed is not negative

                theta1 = CylindricalWedgeAngle(h1p, diameter);
                theta2 = CylindricalWedgeAngle(h2p, diameter);

                // Volume is the wetted wedge from the downstream end, less the wedge above the
                // upstream invert, plus the length of pipe running full times the full area.
                return CylindricalWedgeVolume(l2, diameter / 2, theta2) - CylindricalWedgeVolume(l1, diameter / 2, theta1) + f1 * area;
            }
        }

        private double GetPipeLengthByHeight(double angle, double height, double length) {
            if (height <= 0 || angle == 0)
                return 0;
            double retval = height / Math.Sin(angle);
            if (retval > length)
                return length;
            if (retval < 0)
                return 0;
            return retval;
        }

        /// <summary>
        /// Area of a circle's segment filled to the given height. Above half full, it is the full
        /// circle less the empty segment.
        /// </summary>
        private double AreaOfCutCircle(double diameter, double height) {
            double radius = diameter / 2;
            double deltaHeight = Math.Abs(radius - height);
            double area = Math.PI * Math.Pow(radius, 2);
            if (height <= 0)
                return 0;
            if (height >= diameter)
                return area;
            if (deltaHeight == 0)
                return area / 2;
            double thetaI = InteriorAngleOfCircle(diameter, height);
            double baseI = Math.Sqrt(Math.Pow(radius, 2) - Math.Pow(deltaHeight, 2)) * 2;
            double triangleArea = baseI * deltaHeight / 2;
            double retval = area * thetaI / (Math.PI) / 2;
            if (radius > height) {//circular segment less than one half the total circle
                retval = retval - triangleArea;
            } else {//circular segment greater than one half the total circle
                retval = retval - triangleArea;
                retval = area - retval;
            }
            return retval;
        }

        private double InteriorAngleOfCircle(double diameter, double height) {
            double radius = diameter / 2;
            double halfChordDistance = radius - height;
            double halfChord = Math.Sqrt(Math.Pow(radius, 2) - Math.Pow(halfChordDistance, 2));
            return 2 * Math.Atan(halfChord / Math.Abs(halfChordDistance));
        }

        /// <summary>
        /// Returns the half-angle of the wetted chord: 0 when empty, pi/2 at half full, pi when
        /// full.
        /// </summary>
        private double CylindricalWedgeAngle(double height, double diameter) {
            //to be used in the computation of the area of a cylinder (diameter assigned by user) with depth (height assigned by user)
            double radius = diameter / 2;

            if (height <= 0) return 0;
            if (height == radius) return (Math.PI / 2);
            if (height >= diameter) return (Math.PI);

            //variables to be used for more complex calculation
            double dh = radius - height; //difference in height between the cylinder radius and water elevatio
            double l1 = Math.Sqrt(Math.Pow(radius, 2) - Math.Pow(dh, 2));
            double th = Math.Atan(l1 / Math.Abs(dh));

            //variable for use to determine if pipe is above or below half full
            if (height < radius)
                return th;
            return (Math.PI - th);
        }

        private double CylindricalWedgeVolume(double cylinderheight, double radius, double theta) {
            if (theta == 0)
                return 0;
            // Standard volume of a cylindrical wedge (ungula). The theta==0 guard above avoids
            // dividing by 1-cos(0)=0.
            return cylinderheight * Math.Pow(radius, 2) / 3 * (3 * Math.Sin(theta) - 3 * theta * Math.Cos(theta) - Math.Pow(Math.Sin(theta), 3)) / (1 - Math.Cos(theta));
        }
    }
}
