/*
 * Builds worksheet elements from an id and hands each back typed as its worksheet interface, so
 * callers hold only the interface. Every call makes a new instance; nothing is cached or
 * registered.
 */
using Syrofen.Calculations.HHSolver.Domain.Network;
using Syrofen.Calculations.HHSolver.Domain.Network.Links;
using Syrofen.Calculations.HHSolver.Domain.Network.Nodes;
using Syrofen.Calculations.HHSolver.Domain.Rainfall;
using Syrofen.Calculations.HHSolver.Domain.Worksheets;
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Calculations.HHSolver.Domain.Library
{
    public static class HHElementFactory
    {
        #region Public Methods

        #region Worksheets

        /// <summary>
        /// Create and return a new Element
        /// </summary>
        public static IWorksheetFirstFlush NewFirstFlushElement(int id)
        {
            return new FirstFlushWorksheet(id);
        }

        /// <summary>
        /// Same pattern as the first-flush factory method, applied to the minimum drain time
        /// worksheet.
        /// </summary>
        public static IWorksheetMinimumDrainTime NewMinimumDrainTime(int id)
        {
            return new MinimumDrainTimeWorksheet(id);
        }
        
        #endregion // Worksheets

        #endregion // Public methods
    }
}
