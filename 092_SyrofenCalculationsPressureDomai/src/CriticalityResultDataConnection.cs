/*
 * Keeps one open CriticalityReaderWriter per scenario ID in a lazily created table, and builds the
 * scenario's result file names with OutputFilenameLibrary from the project file, data set ID,
 * scenario ID and an extension. Open loads a reader only when the scenario's .cri file exists and
 * no reader is cached yet. Close drops the reader, and Deactivate also deletes the file. IsActive
 * is just a check for a cached reader, so Open throws unless that check is false.
 */
using System;
using System.Collections;
using System.IO;

using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Pressure.Domain
{
    public sealed class CriticalityResultDataConnection : Syrofen.Domain.ModelingObjects.ResultDataConnectionBase
    {
        #region Private Member Variables
        private IDictionary m_readers;
        /// <summary>
        /// Maps scenario ID to its open reader; Open or CriticalityOutputReader creates it on first
        /// use.
        /// </summary>
        private IDictionary m_criticalityReaders = null;
        #endregion

        #region Construction/Initialization
        public CriticalityResultDataConnection(Syrofen.Domain.IDomainDataSet domainDataSet, Syrofen.Domain.INumericalEngine numericalEngine)
            : base(domainDataSet, numericalEngine)
        { }
        #endregion

        #region Public Methods
        public sealed override double[] TimeStepsInSeconds(int scenarioID)
        {
            // This connection reports no time steps, so the array is always empty.
            return new double[0];
        }
        public sealed override void Close(int scenarioID)
        {
            // CriticalityOutputReader creates the table when it is null, so the Remove below never
            // runs on a null table; a scenario with no reader is left unchanged.
            if (this.CriticalityOutputReader(scenarioID) != null)
            {
                ((CriticalityReaderWriter)m_criticalityReaders[scenarioID]).Close();
                m_criticalityReaders.Remove(scenarioID);
            }
        }

        public sealed override void Open(int scenarioID)
        {
            #region Parameter Validation
            // A cached reader for the scenario means it is already open, so a second Open is
            // refused.
            if (this.IsActive(scenarioID))
            {
                throw new Exception("This connection is already active! Use IsActive to check before calling Open.");
            }
            #endregion

            string outputFileName = OutputFileName(this.DomainDataSet, scenarioID);
            // With no output file, Open does nothing and IsActive stays false.
            if (File.Exists(outputFileName))
            {
                if (m_criticalityReaders == null)
                {
                    m_criticalityReaders = new Hashtable();

                }
                // The Hashtable indexer returns null for a missing key, so a reader is created
                // only once per scenario.
                if (((CriticalityReaderWriter)m_criticalityReaders[scenarioID]) == null)
                {
                    CriticalityReaderWriter criticalityReader = new CriticalityReaderWriter();
                    // The reader is cached before it opens and reads the file, so an exception
                    // from either step leaves its entry in the table.
                    m_criticalityReaders[scenarioID] = criticalityReader;
                    criticalityReader.Open(outputFileName);
                    // The reader's storage manager fills the reader itself with the file's
                    // contents.
                    criticalityReader.get_StorageManater().Read(criticalityReader);
                }
            }
        }
        /// <summary>
        /// Closes any open reader for the scenario, then removes the result file.
        /// </summary>
        public sealed override void Deactivate(int scenarioID)
        {
            // Closing first means no cached reader is left pointing at the file that is about to
            // be deleted.
            this.Close(scenarioID);
            string filename = CriticalityResultDataConnection.OutputFileName(DomainDataSet, scenarioID);

            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
        }

        public sealed override bool HasResults(int scenarioID)
        {
            if (((this.m_readers != null) && (this.m_readers.Contains(scenarioID)))
              && ((this.m_criticalityReaders != null) && !this.m_criticalityReaders.Contains(scenarioID)))
            {
                return true;
            }
            // Otherwise results count as present exactly when the scenario's .cri file exists on
            // disk.
            string criticalityOutputFileName = CriticalityOutputFileName(DomainDataSet, scenarioID);
            return File.Exists(criticalityOutputFileName);
        }
        public sealed override bool IsActive(int scenarioID)
        {
            return (this.CriticalityOutputReader(scenarioID) != null);
        }
        public sealed override string[] ResultPathAndFileNamesFor(string databasePathAndFileName)
        {
            string[] resultFiles = new string[0];
            // With withWildCard true the name is used as a search pattern, which GetFiles takes
            // apart into a directory and a file pattern.
            string filename = GetFileName(databasePathAndFileName, DomainDataSet.Id, 0, "cri", true, GetConnectionType(DomainDataSet));

            string[] combinedFiles = Directory.GetFiles(Path.GetDirectoryName(filename), Path.GetFileName(filename));

            // Combining with the empty array yields just the matched files.
            return ArrayLibrary.Combine(resultFiles, combinedFiles);
        }
        #endregion

        #region Public Static Methods
        // The criticality study's files, named as the water results' files are (087's OutputFilenameLibrary).
        private static string GetFileName(string databasePathAndFileName, int domainDataSetId, int id, string extension, bool withWildCard, ConnectionType connectionType)
        {
            // The argument order differs here: connectionType moves to second place.
            return Syrofen.Calculations.HydrologyAndHydraulics.Library.OutputFilenameLibrary.GetFilename(databasePathAndFileName, connectionType, domainDataSetId, id, extension, withWildCard);
        }

        private static ConnectionType GetConnectionType(IDomainDataSet domainDataSet)
        {
            return Syrofen.Calculations.HydrologyAndHydraulics.Library.OutputFilenameLibrary.GetConnectionType(domainDataSet);
        }

        private static string GetProjectFileName(IDomainDataSet domainDataSet)
        {
            return Syrofen.Calculations.HydrologyAndHydraulics.Library.OutputFilenameLibrary.GetProjectFileName(domainDataSet);
        }

        public static string ReportFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            // Report files use the "rpc" extension and are never built as a wildcard pattern.
            return GetFileName(GetProjectFileName(domainDataSet), domainDataSet.Id, scenarioID, "rpc", false, GetConnectionType(domainDataSet));
        }

        public static string OutputFileName(IDomainDataSet domainDataSet, int scenarioID, bool withWildCard)
        {
            // Output files and criticality output files share the same "cri" name.
            return CriticalityResultDataConnection.CriticalityOutputFileName(domainDataSet, scenarioID, withWildCard);
        }

        public static string OutputFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            return OutputFileName(domainDataSet, scenarioID, false);
        }

        public static string CriticalityOutputFileName(IDomainDataSet domainDataSet, int scenarioID, bool withWildCard)
        {
            return GetFileName(GetProjectFileName(domainDataSet), domainDataSet.Id, scenarioID, "cri", withWildCard, GetConnectionType(domainDataSet));
        }
        public static string CriticalityOutputFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetFileName(GetProjectFileName(domainDataSet), domainDataSet.Id, scenarioID, "cri", false, GetConnectionType(domainDataSet));
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// Returns null when the scenario has no reader, because the indexer yields null for a
        /// missing key; this also creates the table when it is null.
        /// </summary>
        internal CriticalityReaderWriter CriticalityOutputReader(int scenarioID)
        {
            if (m_criticalityReaders == null)
            {
                m_criticalityReaders = new Hashtable();

            }
            return (CriticalityReaderWriter)m_criticalityReaders[scenarioID];

        }
        #endregion

        #region Protected Methods

        protected sealed override Syrofen.Domain.IResultRecordDataBroker NewResultRecordDataBroker(string resultRecordTypeName)
        {
            // Each broker is bound to this connection and to one record type name.
            return new CriticalityRecordDataBroker(this, resultRecordTypeName);
        }
        #endregion
    }
}
