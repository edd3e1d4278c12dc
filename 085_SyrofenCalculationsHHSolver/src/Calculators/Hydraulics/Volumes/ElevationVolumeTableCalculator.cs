/*
 * Turns a volume's elevation–volume table into calculation data for TableVolumeCalculatorBase.
 * LoadVolumeData fills CalcDataType with a type code, void-space settings and infiltration.
 * ReadTableData stores each row's volume as VolumeSum in the 1-based ElevTable and picks contours
 * from those rows. SolveArea is overridden with an empty body.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Volumes;
using Syrofen.Calculations.HHSolver.Calculators;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Volumes
{
    public class ElevationVolumeTableCalculator : TableVolumeCalculatorBase
    {
        #region Constructors

        public ElevationVolumeTableCalculator(Object uid, IVolume volume)
            : base(uid, volume)
        { }

        #endregion

        #region Methods

        protected override void LoadVolumeData(CalcDataType vol)
        {
            vol.Voltype = 3;
            vol.PondVoidsType = (Volume.UseVoidSpace == true) ? 1 : 0;
            vol.PondVoids = Volume.VoidSpace;
            vol.VariablePondVoids = Volume.IsVariableVoidSpace;

            LoadInfiltration(Volume, vol);
        }

        protected override void ReadTableData(CalcDataType vol)
        {
            IVolumeTable elevationVolumeTable = ((IVolumeElevationVolume)Volume).ElevationVolume;

            vol.nElevTable = elevationVolumeTable.Count;
            // One extra slot so rows sit at indices 1 to nElevTable, the same layout the
            // area-table calculator uses.
            ElevTable = new PondVolumeType[vol.nElevTable + 1];
            // The lowest elevation seen wins; with no rows it stays double.MaxValue.
            vol.MinElevVol = double.MaxValue;
            for (int r = 0; r < elevationVolumeTable.Count; r++)
            {
                ElevTable[r + 1].Elev = elevationVolumeTable[r].Elevation;
                vol.MinElevVol = Math.Min(ElevTable[r + 1].Elev, vol.MinElevVol);
                ElevTable[r + 1].VolumeSum = elevationVolumeTable[r].Value;
                ElevTable[r + 1].VoidSpace = elevationVolumeTable[r].VoidSpace;
            }

            double AreaTest = 0;
            for (int r = 1; r <= vol.nElevTable; r++)
            {
                // Despite its name, AreaTest holds the row's volume here, so the contour filter
                // works on volume rather than area.
                AreaTest = ElevTable[r].VolumeSum;
                // Until the first contour exists a row is always taken; after that only volumes
                // above 1e-8 count, so volumes 0, 0, 12 keep rows 1 and 3.
                if (vol.nElevContour == 0 || AreaTest > 0.00000001)
                {
                    vol.nElevContour = vol.nElevContour + 1;
                    Array.Resize<PondVolumeType>(ref ElevContour, vol.nElevContour+1);
                    InitializeElevData(ElevContour[vol.nElevContour]);
                    ElevContour[vol.nElevContour] = ElevTable[r].Clone();
                }
            }
        }

        /// <summary>
        /// The empty body means no area step runs for this table type.
        /// </summary>
        protected override void SolveArea(CalcDataType vol)
        {
        }

        #endregion
    }
}
