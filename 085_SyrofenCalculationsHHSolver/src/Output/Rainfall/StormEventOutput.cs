using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Rainfall
{
    /// <summary>
    /// The rainfall curve of one storm event, global or local, as the storm event section writes
    /// it.
    /// </summary>
    public class StormEventOutput : HHOutputElementBase, IRainfallOutput
    {
        public StormEventOutput(DataType fType, object uid, int ownerId, int id)
            : base(fType, uid, (int)Syrofen.Domain.ModelingElementType.SupportElement, (int)Syrofen.Domain.SupportElementType.StormEventElementManager, ownerId, id)
        {
        }

        public override OutputSectionType SectionType
        {
            get { return OutputSectionType.StormEvents; }
        }

        public void StoreRainfall(bool isLocal, IRainfallCurve rainfall)
        {
            IsLocalRainfall = isLocal;
            RainfallCurve = rainfall;
        }

        public bool IsLocalRainfall { get; private set; }

        public IRainfallCurve RainfallCurve { get; private set; }
    }
}
