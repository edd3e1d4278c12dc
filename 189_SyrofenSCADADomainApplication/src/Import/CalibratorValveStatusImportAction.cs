using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
    /// <summary>
    /// Maps valve statuses onto model statuses, and the mapping depends on the type of the target
    /// valve.
    /// </summary>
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

        protected override void InitializeTargetEnumerationMapping()
        {
            // For TCV, PRV and PSV targets, Closed maps to Close and Open maps to Open.
            if (TargetElementInfo.TargetElementTypeID == (int)SupportElementTypes.TCV
                || TargetElementInfo.TargetElementTypeID == (int)SupportElementTypes.PressureReducingValve
                || TargetElementInfo.TargetElementTypeID == (int)SupportElementTypes.PressureReliefValve)
            {
                TargetEnumerationMapping.AddMappedValue((int)ScadaValveOpenStatus.Closed, (double)HydCommStatusType.Close);
                TargetEnumerationMapping.AddMappedValue((int)ScadaValveOpenStatus.Open, (double)HydCommStatusType.Open);
            }
            // For backflow preventers the mapping is inverted: Open maps to Close and Closed maps
            // to Open.
            if (TargetElementInfo.TargetElementTypeID == (int)SupportElementTypes.BackflowPreventer)
            {
                TargetEnumerationMapping.AddMappedValue((int)ScadaValveOpenStatus.Open, (double)HydCommStatusType.Close);
                TargetEnumerationMapping.AddMappedValue((int)ScadaValveOpenStatus.Closed, (double)HydCommStatusType.Open);
            }
            // Control valves use the same inverted mapping as backflow preventers.
            if (TargetElementInfo.TargetElementTypeID == (int)SupportElementTypes.ControlValve)
            {
                TargetEnumerationMapping.AddMappedValue((int)ScadaValveOpenStatus.Open, (double)HydCommStatusType.Close);
                TargetEnumerationMapping.AddMappedValue((int)ScadaValveOpenStatus.Closed, (double)HydCommStatusType.Open);
            }
            // For a general purpose valve, Active and Open map to the GPV status values. Closed
            // has no mapping, so it is not written.
            if (TargetElementInfo.TargetElementTypeID == (int)SupportElementTypes.GeneralPurposeValve)
            {
                TargetEnumerationMapping.AddMappedValue((int)ScadaValveOpenStatus.Active, (double)GeneralPurposeValveStatusType.Active);
                TargetEnumerationMapping.AddMappedValue((int)ScadaValveOpenStatus.Open, (double)GeneralPurposeValveStatusType.Open);
            }
        }


        /// <summary>
        /// General purpose valves report the GPV status value type. Every other valve reports
        /// ValveStatus.
        /// </summary>
        protected override ScadaValueType ScadaValueType
        {
            get
            {
                if (TargetElementInfo.TargetElementTypeID == (int)SupportElementTypes.GeneralPurposeValve)
                {
                    return Domain.Application.ScadaValueType.GPVStatus;
                }
                return Domain.Application.ScadaValueType.ValveStatus; 
            }
        }
    }
}
