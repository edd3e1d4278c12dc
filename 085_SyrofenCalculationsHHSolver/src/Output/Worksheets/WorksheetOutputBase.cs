/*
 * Base for worksheet result elements: it passes its arguments to HHOutputElementBase, supplying id
 * for two of its parameters, and makes each subclass name its WorksheetType.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Worksheets
{
    public abstract class WorksheetOutputBase : HHOutputElementBase, IWorksheetOutputElement
    {
        public WorksheetOutputBase(DataType dataType, object uid, int modelingElementType, int elementTypeId, int id) : base(dataType, uid, modelingElementType, elementTypeId, id, id)
        {
        }

        public abstract WorksheetType WorksheetType { get; }
    }
}
