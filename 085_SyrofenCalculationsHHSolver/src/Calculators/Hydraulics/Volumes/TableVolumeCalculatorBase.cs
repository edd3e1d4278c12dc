using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Volumes;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Volumes
{
    /// <summary>
    /// Abstract volume calculator that derives volume calculations from tabular data.
    /// </summary>
    public abstract class TableVolumeCalculatorBase : VolumeCalculatorBase
    {
        /// <summary>
        /// Given the elevation-area table, computes the stage-storage table.
        /// </summary>
        /// <param name="vol"></param>
        protected abstract void ReadTableData(CalcDataType vol);

        /// <summary>
        /// Initializes an instance of the table volume calculator class
        /// </summary>
        /// <param name="uid">Identifier for the created volume instance.</param>
        /// <param name="volume">The underlying pond volume.</param>
        public TableVolumeCalculatorBase(object uid, IVolume volume)
            : base(uid, volume)
        {
        }

        /// <summary>
        /// Solve the volume.
        /// </summary>
        /// <param name="vol"></param>
        protected override void SolveImpl(CalcDataType vol)
        {
            // Order matters: ReadTableData fills ElevTable and ElevContour before SolveArea runs.
            // The storage chamber calculator overrides SolveArea to do nothing.
            ReadTableData(vol);
            SolveArea(vol);
        }

        /// <summary>
        /// Sets the elevation data members to zero.
        /// </summary>
        /// <param name="ElevArray">Pond volume type.</param>
        protected void InitializeElevData(PondVolumeType ElevArray)
        {
            // Resets only these six fields; any other members of the row are left as they are.
            ElevArray.Elev = 0;
            ElevArray.Planimeter = 0;
            ElevArray.Area = 0;
            ElevArray.AreaAvg = 0;
            ElevArray.VolumeIncr = 0;
            ElevArray.VolumeSum = 0;
        }
    }
}
