/*
 * Connects energy cost results stored in per-scenario files to the domain's result brokers. Open
 * creates an EnergyCostResultReader for a scenario's file and caches it in a table keyed by
 * scenario ID. IsActive, HasResults and the brokers built by NewResultRecordDataBroker read
 * through that cache, and Close releases the cached readers. File names combine the project file,
 * the data set ID, the scenario ID and the nrg extension, and time steps come from the scenario's
 * EpaNetEngine results.
 */
using System;
using System.Collections;
using System.IO;
using System.Globalization;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.EnergyCost;
using Syrofen.Calculations.EnergyCost.ResultsReader;


namespace Syrofen.Calculations.EnergyCost.Domain
{
    public class EnergyCostResultDataConnection : ResultDataConnectionBase
    {
        /// <summary>
        /// Maps a scenario ID to its open reader. It stays null until Open or
        /// GetEnergyCostOutputReader first creates it, and Close sets it back to null.
        /// </summary>
        private Hashtable m_outputReaders;
        private const string ENERGY_COST_RESULT_FILE_EXTENSION = "nrg";

        public EnergyCostResultDataConnection(IDomainDataSet domainDataSet, INumericalEngine numericalEngine)
            : base(domainDataSet, numericalEngine)
        {
        }

        /// <summary>
        /// Closes every cached reader, not only the one for scenarioID, then drops the whole table.
        /// </summary>
        public override void Close(int scenarioID)
        {
            if (m_outputReaders != null)
            {
                IDictionaryEnumerator outputReaderEnumerator = m_outputReaders.GetEnumerator();
                while (outputReaderEnumerator.MoveNext())
                {
                    ((EnergyCostResultReader)outputReaderEnumerator.Value).Close();
                }

                m_outputReaders = null;
            }
        }

        /// <summary>
        /// Only the scenario's file is deleted; a reader already cached for it by Open stays in the
        /// table.
        /// </summary>
        public override void Deactivate(int scenarioID)
        {
            string outputFileName = OutputFileName(scenarioID);
            if (File.Exists(outputFileName))
            {
                File.Delete(outputFileName);
            }
        }

        /// <summary>
        /// A scenario has results when a reader is cached for it, or otherwise when its output file
        /// exists on disk, even if it was never opened.
        /// </summary>
        public override bool HasResults(int scenarioID)
        {
            if (m_outputReaders == null || !m_outputReaders.Contains(scenarioID))
            {
                string outputFileName = OutputFileName(scenarioID);
                return (File.Exists(outputFileName));
            }
            return true;
        }

        public override bool IsActive(int scenarioID)
        {
            // The Hashtable indexer returns null for a missing key, so this is true only after
            // Open found the file and stored a reader.
            return (GetEnergyCostOutputReader(scenarioID) != null);
        }

        protected override IResultRecordDataBroker NewResultRecordDataBroker(string resultRecordTypeName)
        {
            // Record type names not listed here get a NullResultRecordDataBroker, so callers
            // receive NaN or an empty array instead of a null broker.
            switch (resultRecordTypeName)
            {
                case "IdahoPeakEnergyCostResults":
                    return new PeakDemandRecordDataBroker(this, resultRecordTypeName);
                case "IdahoTankEnergyCostSummaryResults":
                    return new StorageRecordDataBroker(this, resultRecordTypeName);
                case "IdahoPumpEnergyCostResults":
                    return new PumpTimeDetailRecordDataBroker(this, resultRecordTypeName);
                case "IdahoPumpEnergyCostSummaryResults":
                    return new PumpUsageRecordDataBroker(this, resultRecordTypeName);
                case "HmiScenarioResultRecord":
                    return new SystemTimeDetailRecordDataBroker(this, resultRecordTypeName);
                case "IdahoPumpStationEnergyCostResults":
                    return new PumpStationTimeDetailRecordDataBroker(this, resultRecordTypeName);
                case "IdahoPumpStationEnergyCostSummaryResults":
                    return new PumpStationUsageRecordDataBroker(this, resultRecordTypeName);
                case "IdahoTurbineEnergyCostResults":
                    return new TurbineTimeDetailRecordDataBroker(this, resultRecordTypeName);
                case "IdahoTurbineEnergyCostSummaryResults":
                    return new TurbineUsageRecordDataBroker(this, resultRecordTypeName);
                default:
                    return new NullResultRecordDataBroker(this, resultRecordTypeName);
            }
        }

        public override void Open(int scenarioID)
        {
            string energyCostOutputFileName = OutputFileName(scenarioID);
            // With no output file nothing is cached and the scenario stays inactive; otherwise the
            // new reader overwrites any earlier entry for that ID.
            if (File.Exists(energyCostOutputFileName))
            {
                EnergyCostResultReader energyCostOutputReader = new EnergyCostResultReader(energyCostOutputFileName);

                if (m_outputReaders == null)
                {
                    m_outputReaders = new Hashtable(DomainDataSet.ScenarioManager.Count);
                }
                m_outputReaders[scenarioID] = energyCostOutputReader;

                GetEnergyCostOutputReader(scenarioID).Open(energyCostOutputFileName);
            }
        }

        public override string[] ResultPathAndFileNamesFor(string databasePathAndFileName)
        {
            // For each result connection ID a wildcard pattern is built next to
            // databasePathAndFileName, and the files matching it in that directory are appended;
            // with no IDs an empty array is returned.
            HmIDCollection resultConnectionIDs = ResultConnectionIDs();
            string[] resultFileNames = new string[0];
            for (int i = 0; i < resultConnectionIDs.Count; i++)
            {
                int scenarioId = resultConnectionIDs[i];
                string resultFileName = GetFileName(databasePathAndFileName, DomainDataSet.Id, scenarioId, EnergyCostResultDataConnection.ENERGY_COST_RESULT_FILE_EXTENSION, true);
                string[] files = Directory.GetFiles(Path.GetDirectoryName(resultFileName), Path.GetFileName(resultFileName));
                resultFileNames = ArrayLibrary.Combine(resultFileNames, files);
            }
            return resultFileNames;
        }

        public override double[] TimeStepsInSeconds(int scenarioID)
        {
            IModelingElement scenario = DomainDataSet.ScenarioManager.Element(scenarioID);
            // Indices used by the brokers refer to the time steps of this EpaNetEngine result
            // manager.
            IResultManager resultManager = ((IScenario)scenario).ResultManager("EpaNetEngine");
            return resultManager.TimeSteps(TimeUnit.Seconds);
        }

        public EnergyCostResultReader GetEnergyCostOutputReader(int scenarioID)
        {
            if (m_outputReaders == null)
            {
                // Created lazily, with capacity equal to the scenario count, so lookups work
                // before any Open.
                m_outputReaders = new Hashtable(DomainDataSet.ScenarioManager.Count);
            }
            return (EnergyCostResultReader)m_outputReaders[scenarioID];
        }

        public string OutputFileName(int scenarioID)
        {
            return OutputFileName(scenarioID, false);
        }

        public string OutputFileName(int scenarioID, bool withWildCard)
        {
            // Example: project file model, data set 3 and scenario 7 give model_3_7.nrg, or
            // model_3_*.nrg with the wildcard.
            return GetFileName(GetProjectFileName(), DomainDataSet.Id, scenarioID, ENERGY_COST_RESULT_FILE_EXTENSION, withWildCard);
        }

        string GetFileName(string databasePathAndFileName, int domainDataSetId, int scenarioId, string extension, bool withWildCard)
        {
            // For Sqlite data sources the database extension is stripped first, so result files
            // share the database's base name.
            ConnectionType connectionType = (ConnectionType)((IDataSourceConnection)DomainDataSet.DomainDataSetManager.DataSource).GetConnectionProperty(ConnectionProperty.ConnectionType);
            if (connectionType == ConnectionType.Sqlite)
            {
                databasePathAndFileName = ConnectionPropertyHelper.GetFileNameWithNoDatabaseExtension(databasePathAndFileName, connectionType);
            }

            string[] args = new string[]{databasePathAndFileName, domainDataSetId.ToString(CultureInfo.InvariantCulture), scenarioId.ToString(CultureInfo.InvariantCulture), extension};
            if (withWildCard)
            {
                // This form leaves out {2}, the scenario ID, so it matches the files of every
                // scenario in the data set.
                return string.Format("{0}_{1}_*.{3}", args);
            }
            return string.Format("{0}_{1}_{2}.{3}", args);
        }

        string GetProjectFileName()
        {
            return (string)((IDataSourceConnection)DomainDataSet.DomainDataSetManager.DataSource).GetConnectionProperty(ConnectionProperty.FileName);
        }

    }
}
