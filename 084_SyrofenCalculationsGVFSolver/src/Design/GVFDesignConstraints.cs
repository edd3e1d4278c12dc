/*
 * Holds the design settings for inlets and nodes and the codes for design warnings. The global
 * classes carry network-wide limits, and the local classes repeat those limits with bool flags
 * beside them. Every class here is a plain property bag with an empty constructor. Its numeric
 * fields start at 0 and its flags start at false until they are set. The enums choose how cover is
 * measured, how pipes are matched and which node setting is meant.
 */
namespace Syrofen.Calculations.GVFSolver.Design
{
    /// <summary>
    /// PipeSoffit is 0, so a field left at its default value reads as PipeSoffit.
    /// </summary>
    public enum MeasureCoverType
    {
        PipeSoffit = 0,
        PipeTop = 1
    }

    /// <summary>
    /// Values are explicit and not in declaration order: MismatchMinTractiveStress is 24, while the
    /// other members use 0–23. A new member therefore needs a number not already taken, since the
    /// compiler accepts duplicates.
    /// </summary>
    public enum DesignWarningTypes
    {
        MismatchMinCover = 0,
        MismatchMaxCover = 1,
        MismatchMinSlope = 2,
        MismatchMaxSlope = 3,
        MismatchMinVelocity = 4,
        MismatchMaxVelocity = 5,
        MismatchMinTractiveStress = 24,
        NegativeSlope = 6,
        DischargeAboveCapacity = 7,
        OnGradeInletEfficiencyLowerThanMinimumEfficiency = 8,
        CanNotMatchUpstreamRise = 9,
        MaxConduitRiseExceeded = 10,
        InletInSagBothGutterDepthAndSpreadExceedsMax = 11,
        InletInSagGutterSpreadExceedsMax = 12,
        InletInSagGutterDepthExceedsMax = 13,
        InletInSagUKInletEfficiencyLowerThanMinimumEfficiency = 14,
        InletOnGradeBothGutterDepthAndSpreadExceedsMax = 15,
        InletOnGradeGutterSpreadExceedsMax = 16,
        InletOnGradeGutterDepthExceedsMax = 17,
        InletOnGradeBothBypassGutterDepthAndSpreadExceedsMax = 18,
        InletOnGradeBypassGutterSpreadExceedsMax = 19,
        InletOnGradeBypassGutterDepthExceedsMax = 20,
        NegativeIntensity = 21,
        OutfallTailWaterIgnoredBySteepPipe = 22,
        DitchBottomWidthExceedsMaxSpread = 23
	}

    /// <summary>
    /// There are no range checks: every limit is 0 until a caller sets it, and any value, negative
    /// included, is stored as given.
    /// </summary>
    public class InletGlobalConstraint
    {
        double maxSpreadInSag;
        double maxDepthInSag;
        double minEfficiencyOnGrade;

        public InletGlobalConstraint()
        { 
        }

        public double MaxSpreadInSag
        {
            get { return maxSpreadInSag; }
            set { maxSpreadInSag = value; }
        }
        public double MaxDepthInSag
        {
            get { return maxDepthInSag; }
            set { maxDepthInSag = value; }
        }
        public double MinEfficiencyOnGrade
        {
            get { return minEfficiencyOnGrade; }
            set { minEfficiencyOnGrade = value; }
        }
    }
    /// <summary>
    /// Has the same three limits as InletGlobalConstraint plus two flags. Setting a limit does not
    /// touch the flags, and nothing here chooses between local and global values.
    /// </summary>
    public class InletLocalConstraint
    {
        bool designInletOpening;
        bool specifyLocalInletConstraints;
        double maxSpreadInSag;
        double maxDepthInSag;
        double minEfficiencyOnGrade;

        public InletLocalConstraint()
        { 
        }

        public bool DesignInletOpening
        {
            get { return designInletOpening; }
            set { designInletOpening = value; }
        }
        public bool SpecifyLocalInletConstraints
        {
            get { return specifyLocalInletConstraints; }
            set { specifyLocalInletConstraints = value; }
        }

        public double MaxSpreadInSag
        {
            get { return maxSpreadInSag; }
            set { maxSpreadInSag = value; }
        }
        public double MaxDepthInSag
        {
            get { return maxDepthInSag; }
            set { maxDepthInSag = value; }
        }
        public double MinEfficiencyOnGrade
        {
            get { return minEfficiencyOnGrade; }
            set { minEfficiencyOnGrade = value; }
        }
    }

    /// <summary>
    /// Members have no explicit values, so they number 0–6 by position, and inserting one shifts
    /// every later member.
    /// </summary>
    public enum NodeConstraints
    {
        PipeMatchingType,
        MatchlineOffset,
        AllowDropStructure,
        DesignSumpElevation,
        DesiredSumpDepth,
        UseDropStructureToMinimizeCover,
        MinimumDropDepth
    }

    /// <summary>
    /// Inverts is 0, which is also the default of any ConduitMatchingType field.
    /// </summary>
    public enum ConduitMatchingType
    {
        Inverts,
        Crowns
    }

    /// <summary>
    /// Holds network-wide node settings. The local counterpart names its match property
    /// ConduitMatchingType instead of PipeMatchType.
    /// </summary>
    public class NodeGlobalConstraint
    {
        /// <summary>
        /// Starts as Inverts, the zero value, until PipeMatchType is set.
        /// </summary>
        ConduitMatchingType pipeMatchType;
        double matchlineOffset;
        bool allowDropStructure;
        bool useDropStructureToMinimizeCover;
        double minimumDropDepth;

        public NodeGlobalConstraint()
        {
        }

        public ConduitMatchingType PipeMatchType
        {
            get { return pipeMatchType; }
            set { pipeMatchType = value; }
        }
        public double MatchlineOffset
        {
            get { return matchlineOffset; }
            set { matchlineOffset = value; }
        }
        public bool AllowDropStructure
        {
            get { return allowDropStructure; }
            set { allowDropStructure = value; }
        }
        public bool UseDropStructureToMinimizeCover
        {
            get { return useDropStructureToMinimizeCover; }
            set { useDropStructureToMinimizeCover = value; }
        }
        public double MinimumDropDepth
        {
            get { return minimumDropDepth; }
            set { minimumDropDepth = value; }
        }

    }
    /// <summary>
    /// Adds a LocalConduitMatchingConstraints flag and the sump fields DesignStructureElevation and
    /// DesiredSumpDepth, which the global class lacks. The flag is not tied to the other properties
    /// here.
    /// </summary>
    public class NodeLocalConstraint
    {
        bool localConduitMatchingConstraints;
        ConduitMatchingType conduitMatchingType;
        double matchlineOffset;
        bool allowDropStructure;
        bool designStructureElevation;
        double desiredSumpDepth;
        /// <summary>
        /// Defaults to false, and MinimumDropDepth is stored whatever this flag holds.
        /// </summary>
        bool useDropStructureToMinimizeCover;
        double minimumDropDepth;

        public NodeLocalConstraint()
        { 
        }

        public bool LocalConduitMatchingConstraints
        {
            get { return localConduitMatchingConstraints; }
            set { localConduitMatchingConstraints = value; }
        }
        /// <summary>
        /// The property has the same name as its type, which C# permits.
        /// </summary>
        public ConduitMatchingType ConduitMatchingType
        {
            get { return conduitMatchingType; }
            set { conduitMatchingType = value; }
        }
        public double MatchlineOffset
        {
            get { return matchlineOffset; }
            set { matchlineOffset = value; }
        }
        public bool AllowDropStructure
        {
            get { return allowDropStructure; }
            set { allowDropStructure = value; }
        }
        public bool DesignStructureElevation
        {
            get { return designStructureElevation; }
            set { designStructureElevation = value; }
        }
        public double DesiredSumpDepth
        {
            get { return desiredSumpDepth; }
            set { desiredSumpDepth = value; }
        }
        public bool UseDropStructureToMinimizeCover
        {
            get { return useDropStructureToMinimizeCover; }
            set { useDropStructureToMinimizeCover = value; }
        }
        public double MinimumDropDepth
        {
            get { return minimumDropDepth; }
            set { minimumDropDepth = value; }
        }
    }
}
