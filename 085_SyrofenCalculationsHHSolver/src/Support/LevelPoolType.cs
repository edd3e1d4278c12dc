/*
 * One level pool row: elevation, discharge, storage, area, infiltration, total flow and two
 * storage terms. The debugger display shows six fields and leaves out Infiltrate and St.
 */
namespace Syrofen.Calculations.HHSolver.Support
{
    using System.Diagnostics;

    [DebuggerDisplay("{Elevation}; {Discharge}; {Storage}; {Area}; {QTotal}; {St2O}")]
    public struct LevelPoolType
	{
		public double Elevation;
		public double Discharge;
		public double Storage;
		public double Area;
		public double Infiltrate;
		public double QTotal;
		public double St;
		public double St2O;
	}
}
