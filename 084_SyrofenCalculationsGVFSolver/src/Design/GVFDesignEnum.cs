/*
 * Numbers the conduit and inlet design constraints and says whether a constraint is a single value
 * or a table.
 */
namespace Syrofen.Calculations.GVFSolver.Design
{
    #region 
    /// <summary>
    /// Explicit values 0–14 follow declaration order, so a new member should take 15 to keep the
    /// existing numbers.
    /// </summary>
    public enum ConduitConstraints
    {
        MinCover = 0,
        MaxCover = 1,
        MinSlope = 2,
        MaxSlope = 3,
        MinVelocity = 4,
        MaxVelocity = 5,
        PerformPartFullDesign = 6,
        DesignPercentFull = 7,
        AllowMultipleBarrels = 8,
        MaxBarrels = 9,
        LimitSectionRise = 10,
        MaxRise = 11,
        MeasureCoverType = 12,
        UseVariantCover = 13,
        MinTractiveStress = 14
	}

    public enum ConstraintType
    {
        Simple, 
        Table
    }

    public enum InletConstraints
    {
        DesignInletOpening = 0,
        MaxSpread = 1,
        MaxDepth = 2,
        MinEfficiencyOnGrade = 3
    }
    #endregion
}
