/*
 * Base contract for a worksheet element, tagged with its worksheet kind.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Domain {
    public interface IWorksheet : IHHElement {
        WorksheetType WorksheetType { get; }
    }
}
