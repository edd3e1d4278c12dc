/*
 * Builds the list of import actions for a calibration import, one per SCADA element, and each
 * action carries the target calibration project snapshot ID given at construction.
 * LoadImportActions overrides the base hook. It resolves the SCADA alternative of the source
 * scenario, reads each element's TargetAttribute from that alternative and picks a calibrator
 * action class by that attribute, with several attributes sharing one class. The other overrides
 * supply the localized start and finish messages.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class CalibratorSCADAImporter : SCADAImporter
    {
        /// <summary>
        /// The snapshot ID is stored here and passed unchanged to every action that
        /// LoadImportActions creates.
        /// </summary>
        public CalibratorSCADAImporter(
            int targetCalibrationProjectSnapshotID,
            IDomainDataSet domainDataSet,
            IScadaAdapter scadaAdapter)
            : base(domainDataSet, scadaAdapter)
        {
            TargetCalibrationProjectSnapshotID = targetCalibrationProjectSnapshotID;
        }

        /// <summary>
        /// Returns one action for each requested SCADA element that exists. An element whose
        /// attribute is not handled below makes the whole call throw.
        /// </summary>
        protected override IList<ImportActionBase> LoadImportActions(
            HmIDCollection scadaElementIds, int sourceScenarioId,
            SCADAImportType scadaImportType, DateTime referenceDateTime,
            ISCADAImportTarget scadaImportTarget, bool ignoreInactiveElements,
            ImportStatistics importStatistics)
        {
            // If the specified Ids are empty then use all the SCADA elements.
            if (scadaElementIds == null)
            {
                // A null collection means all SCADA elements. An empty collection is kept as it is
                // and yields an empty list.
                scadaElementIds = DomainDataSet.DomainElementManager((int)DomainElementType.ScadaElementManager).ElementIDs();
            }

            // Capacity is the requested count; skipped IDs only leave the list shorter.
            IList<ImportActionBase> importActions = new List<ImportActionBase>(scadaElementIds.Count);

            // sourceScenarioId must name an existing scenario whose SCADA alternative exists,
            // because both lookup results are dereferenced directly.
            IAlternative currentAlternative = DomainDataSet.AlternativeManager((int)AlternativeType.ScadaAlternative).Element((DomainDataSet.ScenarioManager.Element(sourceScenarioId) as IScenario).AlternativeID((int)AlternativeType.ScadaAlternative)) as IAlternative;
            // Every element's target attribute is read from this one alternative field, so all
            // elements are classified against the same SCADA alternative.
            IField targetAttributeField = currentAlternative.AlternativeField("TargetAttribute", (int)DomainElementType.ScadaElementManager);

            foreach (int scadaElementID in scadaElementIds)
            {
                // IDs of zero or below, and IDs with no SCADA element, are skipped without any
                // notification.
                if (scadaElementID > 0 && DomainDataSet.DomainElementManager((int)DomainElementType.ScadaElementManager).Exists(scadaElementID))
                {
                    ImportActionBase importAction = null;

                    // The stored value is converted to an int and cast to TargetAttribute. The
                    // cast accepts any int, so a number with no matching case reaches the default
                    // branch.
                    var targetAttribute = (TargetAttribute)Convert.ToInt32(targetAttributeField.GetValue(scadaElementID));
                    switch (targetAttribute)
                    {
                        // The null attribute and the hydrant and zone hydraulic grade attributes
                        // share the null-attribute action, so these elements still produce an
                        // action.
                        case TargetAttribute.NullAttribute:
                        case TargetAttribute.Hydrant_HydraulicGrade:
                        case TargetAttribute.Pzone_HydraulicGrade:
                        case TargetAttribute.Fzone_HydraulicGrade:
                            importAction = new CalibratorNullAttributeImportAction(DomainDataSet, sourceScenarioId, scadaElementID, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, TargetCalibrationProjectSnapshotID);
                            break;
                        case TargetAttribute.ValveStatus:
                            importAction = new CalibratorValveStatusImportAction(DomainDataSet, sourceScenarioId, scadaElementID, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, TargetCalibrationProjectSnapshotID);
                            break;
                        case TargetAttribute.PumpStatus:
                            importAction = new CalibratorPumpStatusImportAction(DomainDataSet, sourceScenarioId, scadaElementID, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, TargetCalibrationProjectSnapshotID);
                            break;
                        case TargetAttribute.PipeStatus:
                            importAction = new CalibratorPipeStatusImportAction(DomainDataSet, sourceScenarioId, scadaElementID, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, TargetCalibrationProjectSnapshotID);
                            break;
                        case TargetAttribute.Tank_CurrentElevation:
                            importAction = new CalibratorLevelImportAction(DomainDataSet, sourceScenarioId, scadaElementID, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, TargetCalibrationProjectSnapshotID);
                            break;
                        // Junction pressure and both valve upstream pressures share the pressure
                        // action.
                        case TargetAttribute.Junction_CurrentPressure:
                        case TargetAttribute.TCValve_UpstreamPressure:
                        case TargetAttribute.FCValve_UpstreamPressure:
                            importAction = new CalibratorPressureImportAction(DomainDataSet, sourceScenarioId, scadaElementID, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, TargetCalibrationProjectSnapshotID);
                            break;
                        // Fixed head and both breaker upstream attributes share the hydraulic
                        // grade action.
                        case TargetAttribute.FixedHead_HydraulicGrade:
                        case TargetAttribute.PressureBreaker_UpStreamRENDATIA:
                        case TargetAttribute.FlowBreaker_UpStreamRENDATIA:
                            importAction = new CalibratorHydraulicGradeImportAction(DomainDataSet, sourceScenarioId, scadaElementID, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, TargetCalibrationProjectSnapshotID);
                            break;
                        case TargetAttribute.PumpSetting:
                            importAction = new CalibratorPumpSettingImportAction(DomainDataSet, sourceScenarioId, scadaElementID, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, TargetCalibrationProjectSnapshotID);
                            break;
                        case TargetAttribute.PressureValveSetting:
                            importAction = new CalibratorPressureValveSettingImportAction(DomainDataSet, sourceScenarioId, scadaElementID, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, TargetCalibrationProjectSnapshotID);
                            break;
                        case TargetAttribute.TCValveSetting:
                            importAction = new CalibratorThrottleValeSettingImportAction(DomainDataSet, sourceScenarioId, scadaElementID, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, TargetCalibrationProjectSnapshotID);
                            break;
                        case TargetAttribute.FCValveSetting:
                            importAction = new CalibratorFlowSettingImportAction(DomainDataSet, sourceScenarioId, scadaElementID, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, TargetCalibrationProjectSnapshotID);
                            break;
                        case TargetAttribute.FireNode_FireFlow:
                            importAction = new CalibratorFlowImportAction(DomainDataSet, sourceScenarioId, scadaElementID, ScadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, TargetCalibrationProjectSnapshotID);
                            break;
                        // Throwing here abandons the whole load instead of skipping one element.
                        // Every case above assigns a new action, so the returned list never holds
                        // null.
                        default:
                            throw new Exception("Unknown TargetAttribute in CalibratorSCADAImporter::LoadImportActions");
                    }
                    importActions.Add(importAction);
                }
            }
            return importActions;
        }

        /// <summary>
        /// Localized start message for this importer's process reporting.
        /// </summary>
        protected override string OnProcessStartedMessage
        {
            get { return TextManager.Current["SCADAImporter_CalibratorImport_Started"]; }
        }

        /// <summary>
        /// Localized completion message for this importer's process reporting.
        /// </summary>
        protected override string OnProcessFinishedMessage
        {
            get { return TextManager.Current["SCADAImporter_CalibratorImport_Complete"]; }
        }

        /// <summary>
        /// Set once in the constructor and read only while building actions.
        /// </summary>
        private int TargetCalibrationProjectSnapshotID { get; set; }
    }
}
