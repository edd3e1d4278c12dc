/*
 * Connects derived gravity results for a domain data set to the result record brokers that compute
 * them. A result file manager is created at construction and owns the per-scenario result readers.
 * Open, close and deactivate calls are forwarded to it. NewResultRecordDataBroker builds one
 * broker per record type name and passes each this connection. Brokers reach persisted data
 * through ResultReader and ConduitCoverResultReader. Each scenario reports a single time step at 0
 * seconds and is always reported as having results and being active.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.GravityDerived.Support.ResultsPersistence;
using Syrofen.Support.Support;


namespace Syrofen.Calculations.GravityDerived
{
    /// <summary>
    /// GravityDerivedResultDataConnection.
    /// </summary>
    public class GravityDerivedResultDataConnection : ResultDataConnectionBase
    {

        #region Private Members

        /// <summary>
        /// Created in the constructor with this connection, and used by every file, reader and
        /// persistence call below.
        /// </summary>
        private GravityDerivedResultFileManager _ResultsFileManager;

        #endregion

        #region Public Methods

        public GravityDerivedResultDataConnection(IDomainDataSet domainDataSet, INumericalEngine numericalEngine)
            :
            base(domainDataSet, numericalEngine)
        {
            _ResultsFileManager = new GravityDerivedResultFileManager(this);
        }
        
        /// <summary>
        /// Every scenario has exactly one time step, at 0 seconds.
        /// </summary>
        public override double[] TimeStepsInSeconds(int scenarioID)
        {
            return new double[1] { 0 };
        }
        public override void Open(int scenarioID)
        {
            _ResultsFileManager.Open(scenarioID);
        }

        /// <summary>
        /// Used to open the ConduitCoverResult specific file.
        /// </summary>
        /// <param name="scenarioID"></param>
        public void OpenConduitCoverFile(int scenarioID)
        {
            // Opens the conduit cover result file separately from Open, which goes through the
            // file manager's general open.
            _ResultsFileManager.OpenConduitCoverFile(scenarioID);
        }

        public override void Close(int scenarioID)
        {
            base.Close(scenarioID);
            // The base connection is closed before the file manager releases the scenario's files.
            _ResultsFileManager.Close(scenarioID);
        }

        public override void Deactivate(int scenarioID)
        {
            _ResultsFileManager.Deactivate(scenarioID);
        }

        public void DeactivateAll()
        {
            _ResultsFileManager.DeactivateAll();
        }

        /// <summary>
        /// Determines if a scenario has been run.
        /// </summary>
        /// <param name="scenarioID">The id of the scenario.</param>
        /// <returns>Returns true if the scenario has results.</returns>
        public bool HasPersistedTapdResults(int scenarioID)
        {
            // True if either tap results or conduit cover results have been persisted for the
            // scenario.
            return _ResultsFileManager.HasPeristedTapResults(scenarioID) ||
                _ResultsFileManager.HasPersistedConduitcoverResults(scenarioID);

        }

        public override bool HasResults(int scenarioID)
        {
            // Unconditionally true; persisted files are checked only by HasPersistedTapdResults.
            return true;
        }

        public override bool IsActive(int scenarioID)
        {
            return true;

        }

        public override string[] ResultPathAndFileNamesFor(string databasePathAndFileName)
        {
            HmIDCollection scenarioIDs = ResultConnectionIDs();

            // Strips the SQLite database extension, so result file names can be built from the
            // database's base path and name.
            string fileNameAndPathNoExtension = ConnectionPropertyHelper.GetFileNameWithNoDatabaseExtension(databasePathAndFileName, ConnectionType.Sqlite);

            // Only result files that exist for this data set and the connection's scenarios are
            // returned.
            return _ResultsFileManager.GetResultFilePathsIfTheyExist(fileNameAndPathNoExtension, DomainDataSet.Id, scenarioIDs);
        }


        protected override IResultRecordDataBroker NewResultRecordDataBroker(string resultRecordTypeName)
        {
            switch (resultRecordTypeName)
            {
                case @"GravityDerivedGravityLinkResults":
                    return new GravityLinkResultDataBroker(this);

                case @"GravityDerivedCapacityResults":
                    return new GravityDerivedCapacityResults(this);

                case @"GravityDerivedConduitResults":
                    return new GravityDerivedConduitResultDataBroker(this);

                case @"GravityDerivedPolygonResults":
                    return new GravityDerivedPolygonResults(this);

                case @"GravityDerivedInletResults":
                    return new GravityDerivedInletResultsDataBroker(this);

                case @"DerivedLinkResults":
                    return new DerivedLinkResultsDataBroker(this);

                case @"DerivedPumpResults":
                    return new DerivedPumpResultsRecordDataBroker(this);

                case @"DerivedPhysicalLinkResults":
                    return new DerivedPhysicalLinkResultsRecordDataBroker(this);

                case @"DerivedNodeResults":
                    return new DerivedNodeResultsDataBroker(this);

                case @"LIDDerivedResults":
                    return new DerivedLIDResultRecord(this);

                case @"HeadwallNodeDerivedResults":
                     return new DerivedHeadwallNodeResultsDataBroker(this);
                case @"TapNodeDerivedResults":
                    return new DerivedTapNodeResultsDataBroker(this);

                default:
                    // Unrecognized record type names get a NullResultRecordDataBroker instead of
                    // an exception.
                    return new NullResultRecordDataBroker(this, resultRecordTypeName);
            }
        }

        #endregion

        #region Variables
        public GravityDerivedResultsFileReader ResultReader(int scenarioID)
        {
            // Readers are looked up per scenario from the file manager.
            return _ResultsFileManager.GetTapReader(scenarioID);
        }

        public Support.TerrainModel.ConduitCoverResultFileReader ConduitCoverResultReader(int scenarioID)
        {
            return _ResultsFileManager.GetConduitCoverReader(scenarioID);
        }
        #endregion
    }
}
