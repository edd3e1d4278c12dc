#region Using Directives

using System;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Volumes;

#endregion

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Volumes
{
    /// <summary>
    /// Volume calculator that represents ponding in a trapezoidal prism.
    /// </summary>
    public class TrapezoidalVolumeCalculator : VolumeCalculatorBase
    {
        #region Constructors

        /// <summary>
        /// Initializes an instance of the trapezoidal volume calculator class
        /// </summary>
        /// <param name="uid">Identifier for the created trapezoidal volume instance.</param>
        /// <param name="volume">The underlying trapezoidal volume.</param>
        public TrapezoidalVolumeCalculator(object uid, IVolume volume)
            : base(uid, volume)
        {
        }

        #endregion

        protected override void LoadVolumeData(CalcDataType vol)
        {
            IVolumeTrapezoidal volumeData = Volume as IVolumeTrapezoidal;

            vol.TopElev = volumeData.TopElevation;
            vol.TopLength = volumeData.TopLength;
            vol.TopWidth = volumeData.TopWidth;

            vol.OTL.BotElev = volumeData.BottomElevation;
            vol.OTL.BotWidth = volumeData.BottomWidth;
            vol.OTL.BotLength = volumeData.BottomLength;
            vol.OTL.OffsetLeft = volumeData.WidthOffset;
            vol.OTL.OffsetTop = volumeData.LengthOffset;
            // Used as a divisor when the table size is computed, so it must be nonzero.
            vol.OTL.mTblIncr = volumeData.VerticalIncrement;
            vol.PondVoidsType = (Volume.UseVoidSpace) ? 1 : 0;
            vol.PondVoids = Volume.VoidSpace;
            LoadInfiltration(Volume, vol);
        }

        protected override void SolveImpl(CalcDataType vol)
        {
            // Truncates. For example, bottom 100, top 105 and increment 0.5 give 10 rows, 100
            // through 104.5, and the check below then appends 105 as row 11. The arrays leave room
            // for that extra row.
            int nlast = Math.Max(1, (int)((vol.TopElev - vol.OTL.BotElev) / vol.OTL.mTblIncr));

            vol.nElevTable = nlast;
            ElevTable = new PondVolumeType[vol.nElevTable + 2 + 1]; // Add one so the vol.nElevTable could be start at 1, not zero
            ElevContour = new PondVolumeType[vol.nElevTable + 2 + 1]; // Add one so the vol.nElevTable could be start at 1, not zero

            // Calculate the elevations by dividing by the fixed Elevation/Contour interval 
            for (int it = 1; it <= nlast; it++)
            {
                ElevTable[it].Elev = vol.OTL.BotElev + ((it - 1) * vol.OTL.mTblIncr);
            }
            // tests to make sure we solve all feasible data and elevations defined
            if (Math.Abs(ElevTable[nlast].Elev - vol.TopElev) > 0.00044)
            {
                vol.nElevTable = vol.nElevTable + 1;
                ElevTable[vol.nElevTable].Elev = vol.TopElev;
            }

            vol.nElevContour = vol.nElevTable;

            // The proportions divide by this value, so the top and bottom elevations must differ.
            double elevationRange = vol.TopElev - vol.OTL.BotElev;

            // Calculate proportions of surface divided by elevation distance
            double[] proportion = new double[5] 
            {0, vol.OTL.OffsetLeft / elevationRange, vol.OTL.OffsetTop / elevationRange, (vol.TopLength - (vol.OTL.OffsetLeft + vol.OTL.BotLength)) / elevationRange, (vol.TopWidth - (vol.OTL.OffsetTop + vol.OTL.BotWidth)) / elevationRange };

            // the trapezoid geometry, with (X,Y) of the top and bottom corner points
            Point[,] xy = new Point[4, 5];
            // The first index selects top corners (0), bottom corners (1) or corners at the
            // current elevation (2). The second index runs 1 to 4 around the corners. X is along
            // the length and Y along the width. The bottom is placed inward from the top-left
            // corner by OffsetLeft and OffsetTop.
            xy[0, 1].X = 0.0;
            xy[0, 1].Y = 0.0;
            xy[0, 2].X = xy[0, 1].X + vol.TopLength;
            xy[0, 2].Y = xy[0, 1].Y;
            xy[0, 3].X = xy[0, 2].X;
            xy[0, 3].Y = xy[0, 2].Y + vol.TopWidth;
            xy[0, 4].X = xy[0, 1].X;
            xy[0, 4].Y = xy[0, 1].Y + vol.TopWidth;
            xy[1, 4].X = xy[0, 4].X + vol.OTL.OffsetLeft;
            xy[1, 4].Y = xy[0, 4].Y - vol.OTL.OffsetTop;
            xy[1, 1].X = xy[1, 4].X;
            xy[1, 1].Y = xy[1, 4].Y - vol.OTL.BotWidth;
            xy[1, 2].X = xy[1, 1].X + vol.OTL.BotLength;
            xy[1, 2].Y = xy[1, 1].Y;
            xy[1, 3].X = xy[1, 2].X;
            xy[1, 3].Y = xy[1, 2].Y + vol.OTL.BotWidth;

            // solve for the areas
            for (int it = 1; it <= vol.nElevTable; it++)
            {
                double elev = ElevTable[it].Elev;
                // This is 0 at the top and 1 at the bottom. For example, top 105, bottom 100 and
                // elevation 102 give 0.6.
                double bathfit_0 = Math.Abs((vol.TopElev - elev) / (vol.TopElev - vol.OTL.BotElev));

                // evaluate the point coordinates for the interpolated top, left corner of the trapezoid
                xy[2, 4].X = xy[0, 4].X + (bathfit_0 * (xy[1, 4].X - xy[0, 4].X)); // Top left corner
                xy[2, 4].Y = xy[0, 4].Y - (bathfit_0 * (xy[0, 4].Y - xy[1, 4].Y));
                // evaluate the point coordinates for the interpolated top, right corner of the trapezoid
                xy[2, 3].X = xy[0, 3].X - (bathfit_0 * (xy[0, 3].X - xy[1, 3].X)); // Top right corner
                xy[2, 3].Y = xy[0, 3].Y - (bathfit_0 * (xy[0, 3].Y - xy[1, 3].Y));
                // evaluate the point coordinates for the interpolated bottom, left corner of the trapezoid
                xy[2, 1].X = xy[0, 1].X + (bathfit_0 * (xy[1, 1].X - xy[0, 1].X)); // Bottom left corner
                xy[2, 1].Y = xy[0, 1].Y + (bathfit_0 * (xy[1, 1].Y - xy[0, 1].Y));

                // Calculate the area of the interpolated rectangle
                // (interpolated length times interpolated width)
                ElevTable[it].Area = (xy[2, 3].X - xy[2, 4].X) * (xy[2, 4].Y - xy[2, 1].Y);

                ElevContour[it] = ElevTable[it].Clone();
            }

            // The areas must be filled before this call. This class does not derive from
            // TableVolumeCalculatorBase, so it calls SolveArea itself.
            SolveArea(vol);
        }
    }
}
