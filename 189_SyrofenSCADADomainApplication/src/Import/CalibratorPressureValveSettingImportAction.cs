/*
 * Imports a pressure valve setting into a calibration project snapshot as a hydraulic grade
 * setting. It first walks from the snapshot to its owning calibration project, then to that
 * project's representative scenario. From that scenario it reads the liquid specific gravity and
 * the target node's physical elevation. These two values become the target transform, and unit
 * handling uses the hydraulic grade setting field. A specialised target element info carries the
 * snapshot ID.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class CalibratorPressureValveSettingImportAction : CalibratorUnitizedImportActionBase
    {
        #region Constructors

        public CalibratorPressureValveSettingImportAction(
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
            : base(domainDataSet,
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
        /// Relies on TargetElementInfo already being set, since it reads the target's type and ID.
        /// The scenario used here is the calibration project's representative scenario, not
        /// necessarily the scenario passed to the constructor.
        /// </summary>
        protected override void InitializeTargetTransform()
        {
            // Calibration project ID
            int calibrationProjectID = (int)
                DomainDataSet.SupportElementManager("CalibrationProjectSnapshot")
                    .SupportElementField("CalibrationProjectSnapshot_SnapshotOwnerID")
                    .GetValue(TargetCalibrationProjectSnapshotID);

            // Reference Scenario ID
            int scenarioID = (int)
                DomainDataSet.SupportElementManager("CalibrationProject")
                    .SupportElementField("CalibrationProject_RepresentativeScenario")
                    .GetValue(calibrationProjectID);

            // Calculation options ID
            IScenario scenario = DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
            // Specific gravity is read from the "EpaNetEngine" calculation options attached to the
            // representative scenario.
            int calculationOptionsID = scenario.CalculationOptionsID("EpaNetEngine");
            double liquidSpecificGravity = Convert.ToDouble(
                ((DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine").CalculationOptionsField("EpaNetEngine_LiquidSpecificGravity") as IUnitizedField)).GetDoubleValue(calculationOptionsID));   


            // Physical alternative ID and node elevation
            int alternativeID = scenario.AlternativeID(PHYSICAL_ALTERNATIVE_TYPE_ID);  
            // Elevation is looked up in the physical alternative field for the target's element
            // type. The value is read for the target element ID.
            double elevation = Convert.ToDouble(
                ((DomainDataSet.AlternativeManager(PHYSICAL_ALTERNATIVE_TYPE_ID).AlternativeField("Physical_NodeElevation", this.TargetElementInfo.TargetElementTypeID, alternativeID)) as IUnitizedField).GetDoubleValue(this.TargetElementInfo.TargetElementID));


            // Example: an elevation of 120 gives a pre-adjustment of -120.
            TargetTransform.TargetPreAdjustment = -elevation;
            // Example: a specific gravity of 1.0 gives a factor of 0.433519687995, and 1.1 gives
            // about 0.4768716568.
            TargetTransform.TargetConversionFactor = 0.433519687995 * liquidSpecificGravity;
        }

        /// <summary>
        /// Builds the target element info from the constructor's scenario and the SCADA
        /// alternative, plus the calibration snapshot ID.
        /// </summary>
        protected override TargetElementInfo NewTargetElementInfo()
        {
            return new CalibratorPressureValveSettingTargetElementInfo(DomainDataSet, Scenario, ScadaAlternative, ScadaElementID, TargetCalibrationProjectSnapshotID);
        }

        protected override string ScadaUnitFieldName
        {
            get { return "ScadaUnit_HydraulicGradeSetting"; }
        }

        /// <summary>
        /// Alternative type ID used both to choose the scenario's physical alternative and to open
        /// its node elevation field.
        /// </summary>
        private const int PHYSICAL_ALTERNATIVE_TYPE_ID = 4;
    }
}
