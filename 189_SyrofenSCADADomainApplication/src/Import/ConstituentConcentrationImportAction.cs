/*
 * Imports SCADA constituent concentration readings into a scenario, outside the calibration path.
 * It takes an action observer instead of a snapshot ID. The constructor forwards every argument to
 * UnitizedImportActionBase; the only addition is the unit field used to interpret incoming values.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class ConstituentConcentrationImportAction : UnitizedImportActionBase
    {
        #region Constructors 

        /// <summary>
        /// Unlike the calibrator actions, the final argument is an ISCADAImportActionObserver,
        /// which is handed to the base.
        /// </summary>
        public ConstituentConcentrationImportAction(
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
            // No calibrator counterpart is shown for this field, so concentration imports are
            // available only through this scenario-based action.
            get { return "ScadaUnit_Concentration"; }
        }
    }
}
