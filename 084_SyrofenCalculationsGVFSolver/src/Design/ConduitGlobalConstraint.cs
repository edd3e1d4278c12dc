/*
 * Holds the network-wide conduit design limits as plain settable properties, with no validation or
 * logic. When a conduit has no local constraints, ConduitDesignConstrainer reads the slope and
 * cover constraint types from here, along with MinCover, MinSlope, MaxSlope and the rise-keyed
 * cover and slope lists. It takes the single value when a type is Simple and the curve otherwise.
 */
namespace Syrofen.Calculations.GVFSolver.Design {
    using System.Collections;
    
    
    public class ConduitGlobalConstraint {
        
        /// <summary>
        /// Each type chooses between a single value and the matching rise-keyed list; until set, it
        /// holds the enum's zero value.
        /// </summary>
        private ConstraintType velocityConstraintsType;
        
        private ConstraintType coverConstraintsType;
        
        private ConstraintType slopeConstraintsType;

        private ConstraintType percentFullConstraintType;

        /// <summary>
        /// Numeric limits default to 0 until assigned, and nothing here checks that a minimum stays
        /// below its maximum.
        /// </summary>
        private double minVelocity;
        
        private double maxVelocity;
        
        private double minCover;
        
        private double maxCover;
        
        private double minSlope;
        
        private double maxSlope;
        
        private bool isPartFullDesign;
        
        /// <summary>
        /// The only field given a non-zero default: 100 rather than 0.
        /// </summary>
        private double percentageFull = 100;

        private bool allowMultipleBarrels;
        
        /// <summary>
        /// Defaults to 0 until assigned.
        /// </summary>
        private int maxNumOfBarrels;
        
        private bool limitSectionRise;
        
        private double maxSectionRise;
        
        /// <summary>
        /// The rise lists start as null. The constrainer passes RiseMinCoverList, RiseMinSlopeList
        /// and RiseMaxSlopeList to GVFTools.getCurveValue with a rise in feet whenever the matching
        /// type is not Simple.
        /// </summary>
        private IList riseMaxVelocityList;
        
        private IList riseMinVelocityList;
        
        private IList riseMaxCoverList;
        
        private IList riseMinCoverList;
        
        private IList riseMaxSlopeList;
        
        private IList riseMinSlopeList;
        
        private IList risePercentFullList;
        
        private MeasureCoverType measureCoverType;

        private bool useVariantCover;
        
        private bool includeTractiveStressDesign;
        
        /// <summary>
        /// Backs the TractiveStressDesign property, which drops the Min suffix.
        /// </summary>
        private double tractiveStressDesignMin;
        
        public ConduitGlobalConstraint() {
        }
        
        
        public ConstraintType VelocityConstraintsType {
            get { return velocityConstraintsType; }
            set { velocityConstraintsType = value; }
        }
        
        public ConstraintType CoverConstraintsType {
            get { return coverConstraintsType; }
            set { coverConstraintsType = value; }
        }
        
        public ConstraintType SlopeConstraintsType {
            get { return slopeConstraintsType; }
            set { slopeConstraintsType = value; }
        }

        public ConstraintType PercentFullConstraintType
        {
            get { return percentFullConstraintType; }
            set { percentFullConstraintType = value; }
        }

        public double MinVelocity {
            get { return minVelocity; }
            set { minVelocity = value; }
        }
        
        public double MaxVelocity {
            get { return maxVelocity; }
            set { maxVelocity = value; }
        }
        
        public double MinCover {
            get { return minCover; }
            set { minCover = value; }
        }
        
        public double MaxCover {
            get { return maxCover; }
            set { maxCover = value; }
        }
        
        public double MinSlope {
            get { return minSlope; }
            set { minSlope = value; }
        }
        
        public double MaxSlope {
            get { return maxSlope; }
            set { maxSlope = value; }
        }
        
        public bool IsPartFullDesign {
            get { return isPartFullDesign; }
            set { isPartFullDesign = value; }
        }
        
        public double PercentageFull {
            get { return percentageFull; }
            set { percentageFull = value; }
        }
        
        public bool AllowMultipleBarrels {
            get { return allowMultipleBarrels; }
            set { allowMultipleBarrels = value; }
        }
        
        public int MaxNumOfBarrels {
            get { return maxNumOfBarrels; }
            set { maxNumOfBarrels = value; }
        }
        
        public bool LimitSectionRise {
            get { return limitSectionRise; }
            set { limitSectionRise = value; }
        }
        
        public double MaxSectionRise {
            get { return maxSectionRise; }
            set { maxSectionRise = value; }
        }
        
        public IList RiseMaxVelocityList {
            get { return riseMaxVelocityList; }
            set { riseMaxVelocityList = value; }
        }
        
        public IList RiseMinVelocityList {
            get { return riseMinVelocityList; }
            set { riseMinVelocityList = value; }
        }
        
        public IList RiseMaxCoverList {
            get { return riseMaxCoverList; }
            set { riseMaxCoverList = value; }
        }
        
        public IList RiseMinCoverList {
            get { return riseMinCoverList; }
            set { riseMinCoverList = value; }
        }
        
        public IList RiseMaxSlopeList {
            get { return riseMaxSlopeList; }
            set { riseMaxSlopeList = value; }
        }
        
        public IList RiseMinSlopeList {
            get { return riseMinSlopeList; }
            set { riseMinSlopeList = value; }
        }

        public IList RisePercentFullList
        {
            get { return risePercentFullList; }
            set { risePercentFullList = value; }
        }

        public MeasureCoverType MeasureCoverType {
            get { return measureCoverType; }
            set { measureCoverType = value; }
        }

        public bool UseVariantCover
        {
            get { return useVariantCover;}
            set { useVariantCover = value; }
        }

        public bool IncludeTractiveStressDesign {
            get { return includeTractiveStressDesign; }
            set { includeTractiveStressDesign = value; }
        }
        
        /// <summary>
        /// Exposes tractiveStressDesignMin under a different name, so searches for either name find
        /// only one of the two.
        /// </summary>
        public double TractiveStressDesign {
            get { return tractiveStressDesignMin; }
            set { tractiveStressDesignMin = value; }
        }
    }
}
