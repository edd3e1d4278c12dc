/*
 * Contract a calibrator uses to write a value for a domain element within a calibration project
 * snapshot, and to learn that snapshot's target field unit.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public interface ICalibratorAttributeFieldData
    {
        void SetValue(int calibrationProjectSnapshotId, double value, int domainElementId);

        UnitConversionManager.UnitIndex GetCalibratorTargetFieldUnitIndex(int calibrationProjectSnapshotId);
    }
}
