/*
 * Holds one conduit's design settings as plain read/write properties. These cover whether and at
 * which ends it is designed, part-full design, multiple sections and section size, velocity, cover
 * and slope bounds, cover measurement and tractive stress. Each property reads and writes one
 * private field with no checks, so nothing here keeps minimums below maximums or limits counts and
 * percentages. Until set, every bool is false, every number is 0 and MeasureCoverType holds its
 * enum's zero value.
 */
namespace Syrofen.Calculations.GVFSolver.Design {
	public class ConduitLocalConstraint {

		private bool designConduit;
		private bool designStartInvert;
		private bool designStopInvert;
		private bool specifyLocalConstraints;
		private bool isPartFullDesign;

		/// <summary>
		/// designPercentFull accepts any double, including negative values or values over 100, and
		/// setting it does not change isPartFullDesign or the other way round.
		/// </summary>
		private double designPercentFull;
		private bool allowMultipleSections;
		/// <summary>
		/// maxNumOfSections defaults to 0 and is stored apart from allowMultipleSections, so
		/// turning multiple sections on leaves the count at whatever was last set.
		/// </summary>
		private int maxNumOfSections;
		private bool limitSectionSize;

		/// <summary>
		/// Each max/min pair below is stored separately, so for example MaxVelocity 1.0 with
		/// MinVelocity 3.0 is kept exactly as given.
		/// </summary>
		private double maxSectionRise;
		private double maxVelocity;
		private double minVelocity;
		private double maxCover;
		private double minCover;
		private double maxSlope;
		private double minSlope;
		private MeasureCoverType measureCoverType;
		private bool useVariantCover;
		private bool includeTractiveStressDesign;
		private double tractiveStressDesignMin;

        public bool DesignConduit {
            get {
                return designConduit;
            }
            set {
                designConduit = value;
            }
        }

        public bool DesignStartInvert {
            get {
                return designStartInvert;
            }
            set {
                designStartInvert = value;
            }
        }

        public bool DesignStopInvert {
            get {
                return designStopInvert;
            }
            set {
                designStopInvert = value;
            }
        }

        public bool SpecifyLocalConstraints {
            get {
                return specifyLocalConstraints;
            }
            set {
                specifyLocalConstraints = value;
            }
        }

        public bool IsPartFullDesign {
            get {
                return isPartFullDesign;
            }
            set {
                isPartFullDesign = value;
            }
        }

        public double DesignPercentFull {
            get {
                return designPercentFull;
            }
            set {
                designPercentFull = value;
            }
        }

        public bool AllowMultipleSections {
            get {
                return allowMultipleSections;
            }
            set {
                allowMultipleSections = value;
            }
        }

        public int MaxNumOfSections {
            get {
                return maxNumOfSections;
            }
            set {
                maxNumOfSections = value;
            }
        }

        public bool LimitSectionSize {
            get {
                return limitSectionSize;
            }
            set {
                limitSectionSize = value;
            }
        }

        public double MaxSectionRise {
            get {
                return maxSectionRise;
            }
            set {
                maxSectionRise = value;
            }
        }

        public double MaxVelocity {
            get {
                return maxVelocity;
            }
            set {
                maxVelocity = value;
            }
        }

        public double MinVelocity {
            get {
                return minVelocity;
            }
            set {
                minVelocity = value;
            }
        }

        public double MaxCover {
            get {
                return maxCover;
            }
            set {
                maxCover = value;
            }
        }

        public double MinCover {
            get {
                return minCover;
            }
            set {
                minCover = value;
            }
        }

        public double MaxSlope {
            get {
                return maxSlope;
            }
            set {
                maxSlope = value;
            }
        }

        public double MinSlope {
            get {
                return minSlope;
            }
            set {
                minSlope = value;
            }
        }

        public MeasureCoverType MeasureCoverType {
            get {
                return measureCoverType;
            }
            set {
                measureCoverType = value;
            }
        }

        public bool UseVariantCover {
            get {
                return useVariantCover;
            }
            set {
                useVariantCover = value;
            }
        }

        public bool IncludeTractiveStressDesign {
            get {
                return includeTractiveStressDesign;
            }
            set {
                includeTractiveStressDesign = value;
            }
        }

        /// <summary>
        /// TractiveStressDesign is backed by the field tractiveStressDesignMin, and no separate
        /// maximum field exists in this class.
        /// </summary>
        public double TractiveStressDesign {
            get {
                return tractiveStressDesignMin;
            }
            set {
                tractiveStressDesignMin = value;
            }
        }
    
    }
}
