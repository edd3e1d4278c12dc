namespace Syrofen.Calculations.GVFSolver
{
    /// <summary>
    /// Converts a base load into a flow for the given element.
    /// </summary>
    public delegate double FlowConverterDelegate(double baseLoad, int effID);

    /// <summary>
    /// Reports the progress of a calculation.
    /// </summary>
    public delegate void GVFCalculationProgressDelegate(GVFCalculationProgressEventArgs e);
}
