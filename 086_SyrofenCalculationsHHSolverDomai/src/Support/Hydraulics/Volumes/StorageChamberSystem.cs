/*
 * Describes a storage chamber element as a set of settable geometry, spacing, section-length and
 * catalogue properties, plus two point curves. Through the base class, the element is registered
 * under the FRMVOLCHAMBER data type with the given owner and ID. The constructor creates both
 * curves empty, so callers fill the supplied series rather than replacing them.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Volumes
{
    public class StorageChamberSystem : HHElementBase, IStorageChamberSystem
    {
        public StorageChamberSystem(int ownerID, int id)
            : base(DataType.FRMVOLCHAMBER, ownerID, id)
        {
            // The curve setters are private and the curves are created here, so both are never
            // null after construction and only their contents change.
            LevelWidthCurve = new Series<ILevelWidth>();
            DepthVolumePerLengthCurve = new Series<IDepthVolumePerLength>();
        }

        public double EffectiveLength { get; set; }

        public double StorageMultiplier { get; set; }

        public double DefaultSpacing { get; set; }

        public bool SectionLengthVaries { get; set; }

        public double StartSectionLength { get; set; }

        public double EndSectionLength { get; set; }

        public string Manufacturer { get; set; }

        public string Website { get; set; }

        public StorageChamberType StorageChamberType { get; set; }

        public double WallThickness { get; set; }

        public double Rise { get; set; }

        public double Span { get; set; }

        public double Diameter { get; set; }

        public double FullArea { get; set; }

        public double BottomRadius { get; set; }

        public double BottomDistance { get; set; }

        public double CornerRadius { get; set; }

        public double TopRadius { get; set; }

        public double MaximumWidth { get; set; }

        public ISeries<ILevelWidth> LevelWidthCurve { get; private set; }

        public ISeries<IDepthVolumePerLength> DepthVolumePerLengthCurve { get; private set; }
    }
}
