/*
 * Imports SCADA valve status into a calibration project snapshot. The enumerated base drives the
 * import and calls back here for two things. One is a status mapping that depends on the target
 * valve's element type. The other is the value type, which is GPVStatus for GPV targets and
 * ValveStatus for every other target.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class CalibratorValveStatusImportAction : CalibratorEnumeratedImportActionBase
    {
        #region Constructors
 
        public CalibratorValveStatusImportAction(
            IDomainDataSet domainDataSet,
            int scenarioID,
            int scadaElementID,
            ScadaAdapter scadaAdapter,
            SCADAImportType scadaImportType,
            DateTime referenceDateTime,
            ISCADAImportTarget scadaImportTarget,
            bool ignoreInactiveElements,
            ImportStatistics importStatistics,
            int targetCalibrationProjectSnapshotID)
            : base(
            domainDataSet,
            scenarioID,
            scadaElementID,
            scadaAdapter,
            scadaImportType,
            referenceDateTime, 
            scadaImportTarget,
            ignoreInactiveElements,
            importStatistics,
            targetCalibrationProjectSnapshotID)
        {
        }
        #endregion

        /// <summary>
        /// The checks below are independent ifs, each comparing the target's element type ID.
        /// </summary>
        protected override void InitializeTargetEnumerationMapping()
        {
            // TCV, PRV and PSV targets map Closed to ValveClosedType and Inactive to
            // ValveInactiveType; an Active status gets no entry for them.
            if (TargetElementInfo.TargetElementTypeID == (int)DomainElementType.TCVElementManager
                || TargetElementInfo.TargetElementTypeID == (int)DomainElementType.PRVElementManager
                || TargetElementInfo.TargetElementTypeID == (int)DomainElementType.PSVElementManager)
            {
                TargetEnumerationMapping.AddMappedValue((int)TransformValveStatus.Closed, (double)ValveSettingEnum.ValveClosedType);
                TargetEnumerationMapping.AddMappedValue((int)TransformValveStatus.Inactive, (double)ValveSettingEnum.ValveInactiveType);
            }
            // For backflow preventers, Inactive is written as ValveClosedType and Closed as
            // ValveInactiveType.
            if (TargetElementInfo.TargetElementTypeID == (int)DomainElementType.BackflowPreventer)
            {
                TargetEnumerationMapping.AddMappedValue((int)TransformValveStatus.Inactive, (double)ValveSettingEnum.ValveClosedType);
                TargetEnumerationMapping.AddMappedValue((int)TransformValveStatus.Closed, (double)ValveSettingEnum.ValveInactiveType);
            }
            // BaseValveElementManager targets use the same pairing as backflow preventers.
            if (TargetElementInfo.TargetElementTypeID == (int)DomainElementType.BaseValveElementManager)
            {
                TargetEnumerationMapping.AddMappedValue((int)TransformValveStatus.Inactive, (double)ValveSettingEnum.ValveClosedType);
                TargetEnumerationMapping.AddMappedValue((int)TransformValveStatus.Closed, (double)ValveSettingEnum.ValveInactiveType);
            }
            // GPV targets map Active and Inactive only, so a Closed reading has no mapped value
            // for a GPV. The value type below also changes for GPVs.
            if (TargetElementInfo.TargetElementTypeID == (int)DomainElementType.GPVElementManager)
            {
                TargetEnumerationMapping.AddMappedValue((int)TransformValveStatus.Active, (double)ValveSettingEnum.ValveActiveType);
                TargetEnumerationMapping.AddMappedValue((int)TransformValveStatus.Inactive, (double)ValveSettingEnum.ValveInactiveType);
            }
        }


        protected override ScadaValueType ScadaValueType
        {
            // Reads TargetElementInfo, so it is only meaningful once the target element has been
            // resolved.
            get
            {
                if (TargetElementInfo.TargetElementTypeID == (int)DomainElementType.GPVElementManager)
                {
                    return Domain.Application.ScadaValueType.GPVStatus;
                }
                // Every non-GPV target, including backflow preventers and base valves, is imported
                // as ValveStatus.
                return Domain.Application.ScadaValueType.ValveStatus; 
            }
        }
    }
}
