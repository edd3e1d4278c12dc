using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Hydrology.Rational
{
    /// <summary>
    /// Rational-method result for a runoff catchment. It reuses the RunoffDepth output element type
    /// id, so it shares that id with RunoffDepthOutput.
    /// </summary>
    public class QqpRationalCatchmentOutput : RationalMethodCatchmentOutputBase
    {
        public QqpRationalCatchmentOutput( object uid, int ownerId, int id) 
            : base(DataType.fCatchmentArea, uid, (int)ModelingElementType.RunoffCatchment, 
                   (int)OutputElementType.RunoffDepth, ownerId, id) { }
   }
}
