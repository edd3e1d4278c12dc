/*
 * Imports SCADA hydraulic grade readings into a scenario. The constructor passes every argument,
 * including the action observer, unchanged to UnitizedImportActionBase. The class only names the
 * unit field the base consults when converting values.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class HydraulicGradeImportAction : UnitizedImportActionBase
    {
        #region Constructors 

        /// <summary>
        /// No elevation or gravity transform is added here; only
        /// CalibratorPressureValveSettingImportAction sets one.
        /// </summary>
        public HydraulicGradeImportAction(
            IDomainDataSet domainDataSet,
            int scenarioID,
            int scadaElementID,
            ScadaAdapter scadaAdapter,
            SCADAImportType scadaImportType,
            DateTime referenceDateTime,
            ISCADAImportTarget scadaImportTarget,
            bool ignoreInactiveElements,
            ImportStatistics importStatistics,
            ISCADAImportActionObserver actionObserver)
            : base(domainDataSet,
              scenarioID,
              scadaElementID,
              scadaAdapter,
              scadaImportType,
              referenceDateTime,
              scadaImportTarget,
              ignoreInactiveElements,
              importStatistics, 
              actionObserver)
        {
        }

        #endregion

        protected override string ScadaUnitFieldName
        {
            // Shared with CalibratorHydraulicGradeImportAction, so grade units come from one
            // setting on both import paths.
            get { return "ScadaUnit_HydraulicGrade"; }
        }
    }
}
