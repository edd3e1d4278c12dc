using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Syrofen.Calculations.Scada.Domain;
using Syrofen.Calculations.Scada.ScadaReader;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Support.Support;

namespace Syrofen.CivilStorm.Calculations
{
    /// <summary>
    /// This is an abstract base class. Derived classes supply the per-scenario readers, and this
    /// class keeps them keyed by scenario ID and releases them on Close.
    /// </summary>
    public abstract class CSDResultDataConnectionBase : ResultDataConnectionBase, IScadaDataConnection, ILIDResultsDataConnection
    {
        private IDictionary<int, ICatchmentOutputReader> dMWHydrographOutputReaders;

        private IDictionary<int, IEqtOutputReader> dMWEQTOutputReaders;

        private IDictionary<int, IEqtOutputReader> culvertEQTOutputReaders;

        private IScadaDataReader m_scadaDataReader;

        private IDictionary timeStepCache;

        #region DMW Catchment Results

        public abstract ICatchmentOutputReader DMWHydrographOutputReader(int scenarioID);

        #endregion

        #region DMW Results

        public abstract IEqtOutputReader DMWEQTOutputReader(int scenarioID);

        #endregion

        #region Culvert Results

        public abstract IEqtOutputReader CulvertEQTOutputReader(int scenarioID);

        #endregion

        #region SCADA Results

        /// <summary>
        /// The check is per scenario only, and elementId is not consulted.
        /// </summary>
        public virtual bool HasHydraulicResults( int elementId, int scenarioId )
        {
            return HasResults( scenarioId );
        }

        /// <summary>
        /// Gets the SCADA data reader.
        /// </summary>
        /// <returns>IScadaDataReader.</returns>
        public IScadaDataReader GetScadaDataReader()
        {
            // The reader is created on first request and recreated after CloseScadaReader has
            // cleared it.
            if( m_scadaDataReader == null )
            {
                m_scadaDataReader = new ScadaDataReader( DomainDataSet );
            }

            return m_scadaDataReader;
        }

        /// <summary>
        /// Closes the connection.
        /// </summary>
        public void CloseConnection()
        {
            // The reader's connection is closed before the reader is disposed. When no reader
            // exists, nothing is closed.
            if( m_scadaDataReader != null )
            {
                GetScadaDataReader().CloseConnection();
                CloseScadaReader();
            }
        }

        /// <summary>
        /// Closes the Results file without removing it from the collection.
        /// </summary>
        public void CloseScadaReader()
        {
            if( m_scadaDataReader == null )
            {
                return;
            }

            m_scadaDataReader.Dispose(); 
            // Clearing the field makes repeated close calls do nothing and lets GetScadaDataReader
            // create a fresh reader.
            m_scadaDataReader = null;
        }
        #endregion

        /// <summary>
        /// Closes the file and releases memory associated with the scenario record
        /// </summary>
        /// <param name="scenarioID">unique identifier for scenario results</param>
        public override void Close( int scenarioID )
        {
            // The base class releases its own scenario state first. After that, each reader cached
            // for the scenario is closed, disposed and dropped.
            base.Close( scenarioID );

            IResultRecordDataBroker broker = ResultRecordDataBroker( "StandardCatchmentResults" );
            // Not every broker keeps catchment caches, so caches are released only when the broker
            // implements ICatchmentRecordDataBroker.
            if( broker is ICatchmentRecordDataBroker )
            {
                ( ( ICatchmentRecordDataBroker )broker ).ReleaseCaches();
            }

            // close and release the DMW EQT reader
            if( DMWEQTOutputReaders.ContainsKey( scenarioID ) )
            {
                DMWEQTOutputReader( scenarioID ).Close( scenarioID );
                DMWEQTOutputReader( scenarioID ).Dispose();
                // The entry is removed only after the reader is closed and disposed, so the cache
                // never keeps a disposed reader for this scenario.
                DMWEQTOutputReaders.Remove( scenarioID );
            }

            // close and release the DMW reader
            if( DMWHydrographOutputReaders.ContainsKey( scenarioID ) )
            {
                DMWHydrographOutputReader( scenarioID ).Close( scenarioID );
                DMWHydrographOutputReader( scenarioID ).Dispose();
                DMWHydrographOutputReaders.Remove( scenarioID );
            }

            // close and release the culvert EQT reader
            if( CulvertEQTOutputReaders.ContainsKey( scenarioID ) )
            {
                CulvertEQTOutputReader( scenarioID ).Close( scenarioID );
                CulvertEQTOutputReader( scenarioID ).Dispose();
                CulvertEQTOutputReaders.Remove( scenarioID );
            }

            // The SCADA reader is shared by all scenarios, so closing any scenario disposes it.
            // GetScadaDataReader builds a new one on the next request.
            CloseScadaReader();
        }

        /// <summary>
        /// Opens the hydrograph results file to read values.
        /// </summary>
        /// <param name="scenarioID">scenario ID associated with results</param>
        public override void Open( int scenarioID )
        {
            // Only the hydrograph reader is opened here. The EQT and culvert readers are not
            // touched.
            DMWHydrographOutputReader( scenarioID ).Open( scenarioID );
        }

        /// <summary>
        /// Deactivates the scenario, allowing someone to get at stat information without the results being actively open.
        /// </summary>
        /// <param name="scenarioID"></param>
        public override void Deactivate( int scenarioID )
        {
            DMWHydrographOutputReader( scenarioID ).Deactivate( scenarioID );
        }

        /// <summary>
        /// Returns true if currently accessing information from the persistent storage file (not using
        /// memory for storage).
        /// </summary>
        /// <param name="scenarioID">scenario ID</param>
        /// <returns>if the connection is active</returns>
        public override bool IsActive( int scenarioID )
        {
            // The hydrograph reader takes precedence. The EQT readers are consulted only when no
            // hydrograph reader is cached for the scenario, and false means no reader is cached at
            // all.
            if( DMWHydrographOutputReaders.ContainsKey( scenarioID ) )
            {
                return DMWHydrographOutputReader( scenarioID ).IsActive( scenarioID );
            }
            else if( DMWEQTOutputReaders.ContainsKey( scenarioID ) )
            {
                // This reads the cached instance straight from the dictionary instead of going
                // through the abstract accessor.
                return DMWEQTOutputReaders[scenarioID].IsActive( scenarioID );
            }
            else if( CulvertEQTOutputReaders.ContainsKey( scenarioID ) )
            {
                return CulvertEQTOutputReaders[scenarioID].IsActive( scenarioID );
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Determines if connection has results for scenario
        /// </summary>
        /// <param name="scenarioID">unique scenario id</param>
        /// <returns>true is storage has stored results for the scenario</returns>
        public override bool HasResults( int scenarioID )
        {
            // Result presence depends solely on the hydrograph reader for the scenario.
            ICatchmentOutputReader outputReader = DMWHydrographOutputReader( scenarioID );
            return outputReader.HasResults( scenarioID, scenarioID );
        }

        /// <summary>
        /// Gets all time steps associated with the scenario
        /// </summary>
        /// <param name="scenarioID">unique scenario identifier</param>
        /// <returns>all time steps associated with the scenario</returns>
        public override double[] TimeStepsInSeconds( int scenarioID )
        {
            double[] timeSteps;

            ICatchmentOutputReader outputReader = DMWHydrographOutputReader( scenarioID );
            if( outputReader.HasResults( scenarioID, scenarioID ) )
            {
                // Returns a copy of the reader's time array, so callers can change it without
                // altering what the reader holds.
                timeSteps = ( double[] )DMWHydrographOutputReader( scenarioID ).GetTimesInSeconds( scenarioID ).Clone();
            }
            else
            {
                // Scenarios without results get an empty array rather than null, so callers can
                // loop over the result without a null check.
                timeSteps = new double[] { };
            }

            return timeSteps;
        }

        /// <summary>
        /// base constructor
        /// </summary>
        /// <param name="domainDataSet"></param>
        /// <param name="numericalEngine"></param>
        public CSDResultDataConnectionBase( IDomainDataSet domainDataSet, INumericalEngine numericalEngine ) : base( domainDataSet, numericalEngine )
        {
        }

        /// <summary>
        /// Gets the DMW hydrograph cache dictionary.
        /// </summary>
        /// <value>The output readers.</value>
        protected IDictionary<int, ICatchmentOutputReader> DMWHydrographOutputReaders
        {
            get
            {
                // The cache is created on first access, so callers always receive a dictionary,
                // never null.
                if( dMWHydrographOutputReaders == null )
                {
                    dMWHydrographOutputReaders = new Dictionary<int, ICatchmentOutputReader>();
                }
                return dMWHydrographOutputReaders;
            }
        }

        /// <summary>
        /// Gets the DMW EQT cache dictionary.
        /// </summary>
        /// <value>The output readers.</value>
        protected IDictionary<int, IEqtOutputReader> DMWEQTOutputReaders
        {
            get
            {
                // The cache is created on first access, so callers always receive a dictionary,
                // never null.
                if( dMWEQTOutputReaders == null )
                {
                    dMWEQTOutputReaders = new Dictionary<int, IEqtOutputReader>();
                }
                return dMWEQTOutputReaders;
            }
        }

        /// <summary>
        /// Gets the Culvert EQT cache dictionary.
        /// </summary>
        /// <value>The output readers.</value>
        protected IDictionary<int, IEqtOutputReader> CulvertEQTOutputReaders
        {
            get
            {
                // The cache is created on first access, so callers always receive a dictionary,
                // never null.
                if( culvertEQTOutputReaders == null )
                {
                    culvertEQTOutputReaders = new Dictionary<int, IEqtOutputReader>();
                }
                return culvertEQTOutputReaders;
            }
        }

        /// <summary>
        /// stores time step information to improve performance when reading
        /// </summary>
        protected IDictionary TimeStepCache
        {
            get
            {
                // A non-generic Hashtable, created on first access.
                if( timeStepCache == null )
                {
                    timeStepCache = new Hashtable();
                }
                return timeStepCache;
            }
        }

        /// <summary>
        /// input specific result record data broker
        /// </summary>
        /// <param name="resultRecordTypeName"></param>
        /// <returns></returns>
        protected override IResultRecordDataBroker NewResultRecordDataBroker( string resultRecordTypeName )
        {
            IResultRecordDataBroker newResultBroker;

            // Only "ScadaElementData" gets a working broker. Every other name gets a null-object
            // broker rather than a null reference.
            switch( resultRecordTypeName )
            {
                case "ScadaElementData":
                    newResultBroker = new ScadaElementRecordDataBroker( this );
                    break;

                default:
                    newResultBroker = new Syrofen.Calculations.StormSewer.Domain.NullResultRecordDataBroker( this, resultRecordTypeName );
                    break;
            }

            return newResultBroker;
        }

        /// <summary>
        /// Common DMW file naming convention
        /// </summary>
        /// <param name="domainDataSet"></param>
        /// <param name="scenarioID"></param>
        /// <returns></returns>
        public static string HydrographFileName( IDomainDataSet domainDataSet, int scenarioID )
        {
            return OutputFileLibrary.HydrographFileName( domainDataSet, scenarioID );
        }

        /// <summary>
        /// Common EQT file naming convention
        /// </summary>
        /// <param name="domainDataSet"></param>
        /// <param name="scenarioID"></param>
        /// <returns></returns>
        public static string EQTFileName( IDomainDataSet domainDataSet, int scenarioID )
        {
            return OutputFileLibrary.EQTFileName( domainDataSet, scenarioID );
        }

        /// <summary>
        /// Common GetFileName naming convention
        /// </summary>
        /// <param name="domainDataSet"></param>
        /// <param name="scenarioID"></param>
        /// <param name="extension"></param>
        /// <returns></returns>
        public static string GetFileName( IDomainDataSet domainDataSet, int scenarioID, string extension )
        {
            // The data set's Id becomes the second part of the name.
            return GetFileName( OutputFileLibrary.GetProjectFileName( domainDataSet ), domainDataSet.Id, scenarioID, extension );
        }

        /// <summary>
        /// Common GetFileName naming convention
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="domainDataSetID"></param>
        /// <param name="scenarioID"></param>
        /// <param name="extension"></param>
        /// <returns></returns>
        protected static string GetFileName( string filename, int domainDataSetID, int scenarioID, string extension )
        {
            // The invariant culture keeps the name the same under any regional setting. For
            // example, "proj", 3, 7, "eqt" gives "proj_3_7.eqt".
            return String.Format( CultureInfo.InvariantCulture, "{0}_{1}_{2}.{3}",
                filename, domainDataSetID, scenarioID, extension );
        }

        #region ILIDResultsDataConnection Members

        /// <summary>
        /// Gets the LID output reader. No longer used.
        /// </summary>
        /// <param name="scenarioID">The scenario ID.</param>
        /// <returns></returns>
        public virtual ILIDOutputReader GetLIDOutputReader( int scenarioID )
        {
            // This always throws, so LID results cannot be read through this connection.
            throw new NotSupportedException();
        }

        #endregion
    }
}
