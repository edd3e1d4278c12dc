/*
 * Stores rows that pair an elevation with a value and a void space figure, as a plain list filled
 * through the Add overloads below.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Volumes
{
    public class VolumeTable : List<IVolumeTableRow>, IVolumeTable
    {
        public VolumeTable()
        { }

        public void Add(double elevation, double value)
        {
            // A row added without a void space gets 100.0. For example, Add(12.5, 300) stores
            // elevation 12.5, value 300 and void space 100.0.
            Add(elevation, value, 100.0);
        }

        public void Add(double elevation, double value, double voidSpace)
        {
            Add(new VolumeTableRow(elevation, value, voidSpace));
        }
    }

    /// <summary>
    /// In the debugger a row shows as elevation then value, without its void space.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Elevation}; {Value}")]
    public class VolumeTableRow : IVolumeTableRow
    {
        public VolumeTableRow(double elevation, double value, double voidSpace)
        {
            Elevation = elevation;
            Value = value;
            VoidSpace = voidSpace;
        }

        public double Elevation { get; private set; }

        public double Value { get; private set; }

        public double VoidSpace { get; private set; }
    }
}
