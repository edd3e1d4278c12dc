/*
 * Models a row of identical storage chambers placed end to end, obtaining every volume and the row
 * length by multiplying one chamber's value by ChamberCount.
 */
namespace Syrofen.Hydraulics.VolumeElements
{
    public class StorageChamberArrayRowConstant : StorageChamberArrayRow
    {
        public StorageChamberArrayRowConstant( int chamberCount, IStorageChamber storageChamber )
            : base( chamberCount, storageChamber )
        {
        }

        #region IStorageVault Members

        public override double ComputeTotalStorageVolumeInCubicFeet()
        {
            return ChamberCount * StorageChamber.ComputeTotalStorageVolumeInCubicFeet();
        }

        public override double ComputeTotalSpatialVolume()
        {
            return ChamberCount * StorageChamber.ComputeTotalSpatialVolume();
        }

        /// <summary>
        /// The elevation is passed unchanged to each chamber, so every chamber is assumed to fill
        /// to the same level; for example, 4 chambers holding 10 cubic feet each at that elevation
        /// give 40.
        /// </summary>
        public override double ComputeSpatialVolumeInCubicFeetForElevation( double elevationInFeet )
        {
            return ChamberCount * StorageChamber.ComputeSpatialVolumeInCubicFeetForElevation( elevationInFeet );
        }

        #endregion

        #region IRow Members

        /// <summary>
        /// The span is not scaled, because only the row's length grows with ChamberCount.
        /// </summary>
        public override double GetRowSpanInFeet()
        {
            return StorageChamber.GetMaximumSpanInFeet();
        }

        public override double GetRowLengthInFeet()
        {
            return ChamberCount * StorageChamber.LengthInFeet;
        }
        #endregion

        /// <summary>
        /// Uses the chamber's storage volume rather than its spatial volume, scaled in the same
        /// way.
        /// </summary>
        protected override double ComputeInteriorStorageVolumeInCubicFeetForElevation( double elevationInFeet )
        {
            return ChamberCount * StorageChamber.ComputeStorageVolumeInCubicFeetForElevation( elevationInFeet );
        }
    }
}
