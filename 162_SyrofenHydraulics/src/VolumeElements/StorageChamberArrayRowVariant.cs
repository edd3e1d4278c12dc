/*
 * A chamber row whose first and last chambers can differ from the ones between them. Each volume,
 * and the row length, is summed as one start chamber, EndChamberCount stop chambers and
 * MiddleChamberCount middle chambers. The span comes from the middle chamber model alone, and the
 * elevation range comes from it through the base class.
 */
namespace Syrofen.Hydraulics.VolumeElements {
    public class StorageChamberArrayRowVariant : StorageChamberArrayRow {
        private IStorageChamber _StartChamber;
        private IStorageChamber _StopChamber;
        #region Constructor
        public StorageChamberArrayRowVariant(int chamberCount, IStorageChamber storageChamber, IStorageChamber startChamber, IStorageChamber stopChamber)
            : base(chamberCount, storageChamber) {
            _StartChamber = startChamber;
            _StopChamber = stopChamber;
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// One stop chamber once the row has at least two chambers, else none.
        /// </summary>
        private int EndChamberCount {
            get {
                return ChamberCount >= 2 ? 1 : 0;
            }
        }
        /// <summary>
        /// Chambers other than the two ends. A row of 5 gives 1 start + 1 stop + 3 middle, a row of
        /// 2 gives start and stop only, and a row of 1 gives the start chamber alone.
        /// </summary>
        private int MiddleChamberCount {
            get {
                return ChamberCount > 2 ? ChamberCount - 2 : 0;
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// The start chamber is added unconditionally, so even a ChamberCount of 0 counts one start
        /// chamber.
        /// </summary>
        public override double ComputeTotalSpatialVolume() {
            return _StartChamber.ComputeTotalSpatialVolume()
                + this.EndChamberCount * _StopChamber.ComputeTotalSpatialVolume()
                + this.MiddleChamberCount * this.StorageChamber.ComputeTotalSpatialVolume();
        }

        public override double ComputeSpatialVolumeInCubicFeetForElevation(double elevationInFeet) {
            return _StartChamber.ComputeSpatialVolumeInCubicFeetForElevation(elevationInFeet)
                + this.EndChamberCount * _StopChamber.ComputeSpatialVolumeInCubicFeetForElevation(elevationInFeet)
                + this.MiddleChamberCount * this.StorageChamber.ComputeSpatialVolumeInCubicFeetForElevation(elevationInFeet);
        }

        /// <summary>
        /// Only the middle model's widest span is used, whatever the end chambers' sizes.
        /// </summary>
        public override double GetRowSpanInFeet() {
            return this.StorageChamber.GetMaximumSpanInFeet();
        }
        public override double GetRowLengthInFeet() {
            return _StartChamber.LengthInFeet
                + this.EndChamberCount * _StopChamber.LengthInFeet
                + this.MiddleChamberCount * this.StorageChamber.LengthInFeet;
        }
        public override double ComputeTotalStorageVolumeInCubicFeet() {
            return _StartChamber.ComputeTotalStorageVolumeInCubicFeet()
                + this.EndChamberCount * _StopChamber.ComputeTotalStorageVolumeInCubicFeet()
                + this.MiddleChamberCount * this.StorageChamber.ComputeTotalStorageVolumeInCubicFeet();
        }

        protected override double ComputeInteriorStorageVolumeInCubicFeetForElevation(double elevationInFeet) {
            return _StartChamber.ComputeStorageVolumeInCubicFeetForElevation(elevationInFeet)
                + this.EndChamberCount * _StopChamber.ComputeStorageVolumeInCubicFeetForElevation(elevationInFeet)
                + this.MiddleChamberCount * this.StorageChamber.ComputeStorageVolumeInCubicFeetForElevation(elevationInFeet);
        }
        #endregion
    }
}
