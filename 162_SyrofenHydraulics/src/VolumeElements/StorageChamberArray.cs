/*
 * Treats a chamber array as a number of identical rows laid side by side, so every volume is the
 * single row's figure times RowCount and the elevation range is the row's. Plan dimensions come
 * from the row too: the length is one row's length, and the span adds the rows' spans and the gaps
 * between them. Subclasses reach the row through MainChamberRow to add further parts.
 */
using System;

namespace Syrofen.Hydraulics.VolumeElements {
    public class StorageChamberArray : VolumeComponent {
        #region Private data
        private StorageChamberArrayRow _Row;
        private int _NumberOfRows;
        private double _SpacingInFeet;
        #endregion
        #region Constructor
        /// <summary>
        /// Builds the row from one chamber model repeated numberOfChambersPerRow times;
        /// SpacingInFeet stays 0 until set.
        /// </summary>
        public StorageChamberArray(IStorageChamber storageChamber, int numberOfRows, int numberOfChambersPerRow) {
            _Row = new StorageChamberArrayRowConstant(numberOfChambersPerRow, storageChamber);
            _NumberOfRows = numberOfRows;
        }
        public StorageChamberArray(StorageChamberArrayRow row, int numberOfRows) {
            _Row = row;
            _NumberOfRows = numberOfRows;
        }
        #endregion
        #region Public Properties
        public int RowCount {
            get {
                return _NumberOfRows;
            }
        }
        public double SpacingInFeet {
            get {
                return _SpacingInFeet;
            }
            set {
                _SpacingInFeet = value;
            }
        }
        #endregion
        #region Overrides
        public override double ComputeTotalStorageVolumeInCubicFeet() {
            return RowCount * _Row.ComputeTotalStorageVolumeInCubicFeet();
        }
        /// <summary>
        /// Volume the chamber bodies take up, as opposed to the storage they hold;
        /// EmbeddedStorageChamberArray subtracts it from its fill.
        /// </summary>
        public virtual double ComputeTotalSpatialVolumeInCubicFeet() {
            return RowCount * _Row.ComputeTotalSpatialVolume();
        }
        protected override double ComputeInteriorStorageVolumeInCubicFeetForElevation(double elevationInFeet) {
            return RowCount * _Row.ComputeStorageVolumeInCubicFeetForElevation(elevationInFeet);
        }

        public virtual double ComputeSpatialVolumeInCubicFeetForElevation(double elevationInFeet) {
            return RowCount * _Row.ComputeSpatialVolumeInCubicFeetForElevation(elevationInFeet);
        }

        public override double GetMaximumElevation() {
            return _Row.GetMaximumElevation();
        }

        public override double GetMinimumElevation() {
            return _Row.GetMinimumElevation();
        }

        protected override VolumeComponent CreateClonedComponent() {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
        public virtual double GetStorageArraySpan() {
            // Rows plus the gaps between them: 3 rows 3 ft wide at 0.5 ft spacing give 9 + 2 × 0.5
            // = 10 ft.
            return (_NumberOfRows) * _Row.GetRowSpanInFeet() + (_NumberOfRows - 1) * _SpacingInFeet;
        }

        public virtual double GetStorageArrayLength() {
            return _Row.GetRowLengthInFeet();
        }
        protected StorageChamberArrayRow MainChamberRow {
            get {
                return _Row;
            }
        }
    }
}
