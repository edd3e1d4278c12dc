/*
 * Abstract base for hydrograph catchment output elements; it adds no members of its own and passes
 * all six constructor arguments unchanged to HHOutputElementBase.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Hydrology
{
    public abstract class HydrographCatchmentOutputBase : HHOutputElementBase
    {
        public HydrographCatchmentOutputBase(DataType fType, object uid, int modelingElementType, 
                                            int elementTypeId, int ownerId, int id)
                                            : base(fType, uid, modelingElementType, elementTypeId, ownerId, id) { }
    }
}
