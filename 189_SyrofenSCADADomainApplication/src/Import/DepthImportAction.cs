/*
 * Imports SCADA depth readings into a scenario. The constructor passes every argument, including
 * the action observer, to UnitizedImportActionBase. The only behaviour added is choosing the unit
 * field the base uses when converting values.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class DepthImportAction : UnitizedImportActionBase
    {
        #region Constructors 

        /// <summary>
        /// No transform is added here, so depth values go through the base's unit conversion only.
        /// </summary>
        public DepthImportAction(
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

        /// <summary>
        /// Changing this name would also detach depth from the unit that LevelImportAction and
        /// CalibratorLevelImportAction use.
        /// </summary>
        protected override string ScadaUnitFieldName
        {
            // Same unit as Level
            get { return "ScadaUnit_Level"; } 
        }
    }
}
