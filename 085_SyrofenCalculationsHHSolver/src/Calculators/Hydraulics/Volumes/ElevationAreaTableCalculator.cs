/*
 * Turns a volume's elevation–area table into calculation data for TableVolumeCalculatorBase.
 * LoadVolumeData fills the shared CalcDataType with a type code, void-space settings and
 * infiltration. ReadTableData copies the table's rows into the 1-based ElevTable, then copies
 * selected rows into ElevContour.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Volumes;
using Syrofen.Calculations.HHSolver.Calculators;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Volumes
{
    public class ElevationAreaTableCalculator : TableVolumeCalculatorBase
    {
        #region Constructors

        public ElevationAreaTableCalculator(Object uid, IVolume volume)
            : base(uid, volume)
        { }

        #endregion

        #region Methods

        protected override void LoadVolumeData(CalcDataType vol)
        {
            vol.Voltype = 2;
            vol.PondVoidsType = (Volume.UseVoidSpace == true) ? 1 : 0;
            vol.PondVoids = Volume.VoidSpace;
            vol.VariablePondVoids = Volume.IsVariableVoidSpace;

            LoadInfiltration(Volume, vol);
        }

        protected override void ReadTableData(CalcDataType vol)
        {
            IVolumeTable elevationAreaTable = ((IVolumeElevationArea)Volume).ElevationArea;
            vol.nElevTable = elevationAreaTable.Count;
            // Sized one larger because entries are 1-based and slot 0 stays unused.
            ElevTable = new PondVolumeType[vol.nElevTable + 1];
            // Starts at MaxValue so the loop keeps the lowest elevation; an empty table leaves it
            // at MaxValue.
            vol.MinElevVol = double.MaxValue;
            for (int r = 0; r < elevationAreaTable.Count; r++)
            {
                ElevTable[r + 1].Elev = elevationAreaTable[r].Elevation;
                vol.MinElevVol = Math.Min(ElevTable[r + 1].Elev, vol.MinElevVol);
                ElevTable[r + 1].Area = elevationAreaTable[r].Value;
                ElevTable[r + 1].VoidSpace = elevationAreaTable[r].VoidSpace;
            }

            double AreaTest = 0;
            for (int r = 1; r <= vol.nElevTable; r++)
            {
                AreaTest = ElevTable[r].Area;
                // While no contour exists yet, a row is taken whatever its area; after that only
                // areas above 1e-8 count, so areas 0, 0, 40 give contours from rows 1 and 3.
                if (vol.nElevContour == 0 || AreaTest > 0.00000001)
                {
                    vol.nElevContour = vol.nElevContour + 1;
                    // Grows by one per kept row, so ElevContour stays 1-based with nElevContour as
                    // its last index.
                    Array.Resize<PondVolumeType>(ref ElevContour, vol.nElevContour + 1);
                    InitializeElevData(ElevContour[vol.nElevContour]);
                    ElevContour[vol.nElevContour] = ElevTable[r].Clone();
                }
            }

        }
        #endregion
    }
}
