using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HandH.Loading.Hydrology.EPA
{
    /// <summary>
    /// A low impact development control placed in a catchment, as the EPA SWMM LID loader reads it from the
    /// storm-sewer model for the solver's LID calculators (the solver's ILowImpactDevelopment): widths in
    /// feet, areas in square feet, percentages in percent.
    /// </summary>
    public class LIDElement : HHElementBase, ILowImpactDevelopment
    {
        public LIDElement(int ownerId, int id)
            : base(DataType.EpaSwmmLID, ownerId, id)
        {
        }

        public int LIDControlID { get; set; }
        public double TopWidthOverlandFlow { get; set; }
        public double PercentInitiallySaturated { get; set; }
        public int NumberOfReplicateUnits { get; set; }
        public int LIDUnderdrainOutflowElementID { get; set; }
        public bool OccupiesFullCatchment { get; set; }
        public double LIDControlArea { get; set; }
        public double PercentImperviousTreated { get; set; }
        public bool SendOutflowToPerviousArea { get; set; }
    }
}
