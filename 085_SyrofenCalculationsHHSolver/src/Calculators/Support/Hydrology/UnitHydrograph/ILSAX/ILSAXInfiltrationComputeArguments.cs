/*
 * Holds the inputs for an ILSAX infiltration computation: soil type and moisture condition, both
 * stored as doubles, and a user-defined pervious-cover soil type. The scenario ID is kept in
 * ArgumentsBase.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.ILSAX
{
    public class ILSAXInfiltrationComputeArguments : ArgumentsBase
    {
        public ILSAXInfiltrationComputeArguments(int scenarioID, double soilType, double moistureCondition, IILSAXUserDefinedSoilType userDefinedPerviousCover)
            :base(scenarioID)
        {
            SoilType = soilType;
            MoistureCondition = moistureCondition;
            UserDefinedPerviousCover = userDefinedPerviousCover;
        }

        public double SoilType { get; private set; }

        public double MoistureCondition { get; private set; }

        public IILSAXUserDefinedSoilType UserDefinedPerviousCover { get; private set; }
    }
}
