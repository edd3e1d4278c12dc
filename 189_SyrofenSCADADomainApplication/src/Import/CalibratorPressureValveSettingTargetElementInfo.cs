/*
 * Describes a pressure valve setting as a calibration target. It passes all construction straight
 * to the base class and changes only the unit of the target field.
 */
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.SCADA.Domain.Application.Import
    {
    public class CalibratorPressureValveSettingTargetElementInfo : CalibratorTargetElementInfo
        {
        public CalibratorPressureValveSettingTargetElementInfo(IDomainDataSet domainDataSet, IScenario scenario, IAlternative scadaAlternative, int scadaElementID, int targetCalibrationProjectSnapshotID) 
            : base(domainDataSet, scenario, scadaAlternative, scadaElementID, targetCalibrationProjectSnapshotID)
            {
            }

        public override UnitConversionManager.UnitIndex TargetFieldUnitIndex
            {
            // Feet for every instance, whatever element it wraps.
            get { return UnitConversionManager.UnitIndex.Feet; }
            }
        }
    }
