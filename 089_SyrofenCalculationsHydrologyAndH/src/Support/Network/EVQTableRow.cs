/*
 * Holds one elevation row of an outflow table, with seven values set once in the constructor and
 * read-only afterwards.
 */
namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Network
{
    using System.Diagnostics;

    /// <summary>
    /// Shows elevation, outflow and total in the debugger's value column instead of the type name.
    /// </summary>
    [DebuggerDisplay("{Elevation}; {Outflow}; {QTotal}")]
    public class EVQTableRow : IEVQTableRow
    {
        public EVQTableRow(double elevation, double outflow, double storage, double area, double infiltration, double qtotal, double st20)
        {
            Elevation = elevation;
            Outflow = outflow;
            Storage = storage;
            Area = area;
            Infiltration = infiltration;
            QTotal = qtotal;
            St20 = st20;
        }

        #region IEVQTableRow Members

        public double Elevation { get; private set; }
        public double Outflow { get; private set; }
        public double Storage { get; private set; }
        public double Area { get; private set; }
        public double Infiltration { get; private set; }
        public double QTotal { get; private set; }
        public double St20 { get; private set; }
        #endregion
    }
}
