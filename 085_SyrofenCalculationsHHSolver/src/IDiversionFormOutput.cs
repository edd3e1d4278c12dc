using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Interface for storing results on a Diversion Form. 
    /// </summary>
    public interface IDiversionFormOutput
    {
        /// <summary>
        /// Adds one elevation row to the rating table.
        /// </summary>
        void AddElevation(double elevation);

        /// <summary>
        /// row and column index the flow cell within DiversionRatingTable.
        /// </summary>
        void AddFlow(int row, int column, double flow);

        /// <summary>
        /// Registers an outfall column by ID and label.
        /// </summary>
        void AddOutfall(int outfallID, string outfallLabel);

        IDiversionRatingTable DiversionRatingTable { get; }

    }    
}
