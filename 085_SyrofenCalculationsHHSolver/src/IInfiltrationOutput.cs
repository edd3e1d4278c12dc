/*
 * Holds infiltration results for an output element: the method settings plus two row tables. One
 * table holds average-rate rows and the other holds head-depth rows. Each table is filled by its
 * own Add call.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Interface for New Infiltration output.
    /// </summary>
    public interface IInfiltrationOutput : IHHOutputElement
    {
        /// <summary>
        /// infiltrationMethod is stored as an integer code. flowRate is read back as
        /// ConstantFlowRate and exponent as Kexp.
        /// </summary>
        void StoreInfiltrationSettings(int infiltrationMethod, double flowRate, double averageFlowRate, double infiltrationRate, double exponent);
        /// <summary>
        /// Each call adds one row of elevation, total area and infiltration to
        /// AverageInfiltrationTable.
        /// </summary>
        void AddAverageInfiltrationRow(double elevation, double totalArea, double infiltration);
        /// <summary>
        /// Each call adds one row of seven values to HeadDepthInfiltrationTable.
        /// </summary>
        void AddHeadDepthInfiltrationRow(double elevation, double lowElevation, double head, double totalArea, double edgeArea, double infiltration, double totalFlow);

        IList<IInfiltrationResultsRow> AverageInfiltrationTable { get; }
        IList<IInfiltrationHeadDepthResultsRow> HeadDepthInfiltrationTable { get; }

        int InfiltrationMethod { get; }
        double ConstantFlowRate { get; }
        double AverageFlowRate { get; }
        double InfiltrationRate { get; }
        double Kexp { get; }

    }
}
