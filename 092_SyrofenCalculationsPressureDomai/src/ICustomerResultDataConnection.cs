namespace Syrofen.Calculations.Pressure.Domain
{
    using Syrofen.Calculations.Pressure.CustomerResultsReader;

    /// <summary>
    /// Interface for Customer Results data
    /// </summary>
    public interface ICustomerResultDataConnection
    {
        /// <summary>
        /// Returns the customer results reader for the given scenario.
        /// </summary>
        CustomerResultsFileReader CustomerResultReader(int scenarioID);
    }
}
