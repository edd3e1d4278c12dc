/*
 * Root of the calibrator import actions. It keeps the target calibration project snapshot ID
 * alongside the common import settings and uses it to build the element info the import writes to.
 * Derived classes add how raw readings are converted.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;


namespace Syrofen.SCADA.Domain.Application.Import
{
    public abstract class CalibratorImportActionBase : ImportActionBase
    {
        #region Constructors
              
        public CalibratorImportActionBase(IDomainDataSet domainDataSet, int scenarioID, int scadaElementID, ScadaAdapter scadaAdapter, SCADAImportType scadaImportType, DateTime referenceDateTime, ISCADAImportTarget scadaImportTarget, 
            bool ignoreInactiveElements, ImportStatistics importStatistics, int targetCalibrationProjectSnapshotID)
            : base(domainDataSet, scenarioID, scadaElementID, scadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics)
        {
            this.TargetCalibrationProjectSnapshotID = targetCalibrationProjectSnapshotID;
        }

        #endregion
        #region ImportActionBase Members
        
        /// <summary>
        /// Builds a CalibratorTargetElementInfo rather than a plain TargetElementInfo, so the
        /// target carries the snapshot ID given to the constructor.
        /// </summary>
        protected override TargetElementInfo NewTargetElementInfo()
        {
            return new CalibratorTargetElementInfo(DomainDataSet, Scenario, ScadaAlternative, ScadaElementID,
                TargetCalibrationProjectSnapshotID);
        }

        protected int TargetCalibrationProjectSnapshotID { get; set; }
        
        #endregion
    }
}
