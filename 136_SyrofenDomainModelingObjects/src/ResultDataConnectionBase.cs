namespace Syrofen.Domain.ModelingObjects
{
	using System;
	using System.IO;
	
	using Syrofen.Support.Support;
	
	using Syrofen.Support.NumericalMethods;
	using Syrofen.Support.User;
	using System.Collections;
    using Syrofen.Domain.DataObjects;
	
	/// <summary>
	/// Provides the base implementation of <see cref="IResultDataConnection"/> interface upon 
	/// which the other parts of the hierarchy are built. Derived classes need to implement the 
	/// appropriate properties to allow for access to any global results and a mechanism 
	/// to retrieve results associated with individual elements. It contains service layer logic 
	/// that is related to results.
	/// </summary>
	public abstract class ResultDataConnectionBase : IResultDataConnection, IDisposable
	{
		#region Private Fields

		private IDomainDataSet domainDataSet;
		private INumericalEngine numericalEngine;
		
		/// <summary>
		/// Contains all the <see cref="ResultRecordDataBrokerBase"/> derived objects. Uses result 
        /// record type name as its key.
		/// </summary>
		private IDictionary resultRecordDataBrokerCache;

		#endregion

        /// <summary>
        /// Stores the domain data set and numerical engine used by this connection.
        /// </summary>		
		public ResultDataConnectionBase(IDomainDataSet domainDataSet, INumericalEngine numericalEngine)
		{			
            this.domainDataSet = domainDataSet;
            this.numericalEngine = numericalEngine;    
		}

        #region IResultDataConnection Members

        public virtual Syrofen.Support.Support.HmIDCollection ResultConnectionIDs()
        {
            return DomainDataSet.ScenarioManager.ElementIDs();
        }

        public virtual string NewResultPathAndFileNameFor(string currentResultFileAndPathName, string databasePathAndFileName)
        {
            // Only the last extension is taken here. It is re-appended unchanged at the end.
            string databaseExtension = Path.GetExtension(currentResultFileAndPathName);
            // The second-to-last extension must contain an underscore. Otherwise IndexOf returns
            // -1 and Substring throws ArgumentOutOfRangeException. Example: for
            // "C:\Data\Net.sqlite_5.rst", databaseExtension is ".rst", this line gives
            // ".sqlite_5", and scenarioInfo becomes "_5".
            string scenarioInfoFilename = Path.GetExtension(currentResultFileAndPathName.Substring(0, currentResultFileAndPathName.Length - databaseExtension.Length));
            int scenarioInfoStartIndex = scenarioInfoFilename.IndexOf("_");
            string scenarioInfo = scenarioInfoFilename.Substring(scenarioInfoStartIndex, scenarioInfoFilename.Length - scenarioInfoStartIndex);

            ConnectionType type = (ConnectionType)((IDataSourceConnection)DomainDataSet.DomainDataSetManager.DataSource).GetConnectionProperty(ConnectionProperty.ConnectionType);

			// Only Xml sources pass the new database name through
			// GetFileNameWithNoDatabaseExtension. Every other type keeps it as given, including
			// its extension. Example: "D:\New.sqlite" + "_5" + ".rst" gives "D:\New.sqlite_5.rst".
			if (type == ConnectionType.Jet4pt0)
			{
				databasePathAndFileName = ConnectionPropertyHelper.GetFileNameWithNoDatabaseExtension(databasePathAndFileName, type);
            }
            
            return databasePathAndFileName + scenarioInfo + databaseExtension;
		}

		public IResultRecordDataBroker ResultRecordDataBroker(string resultRecordTypeName)
		{
			// The Hashtable indexer returns null for a missing key, so a broker is built on first
			// request and reused afterwards. A null key throws ArgumentNullException.
			if (ResultRecordDataBrokerCache[resultRecordTypeName] == null)
            {
                // The match is exact and case-sensitive. Any other name goes to the overridable
                // factory, which by default returns a NullResultRecordDataBroker.
                if (resultRecordTypeName == "HMIStandardResultRecord")
                {

                    ResultRecordDataBrokerCache[resultRecordTypeName] = NewStandardResultRecordDataBroker();
                }
                else
                {
                    ResultRecordDataBrokerCache[resultRecordTypeName] = NewResultRecordDataBroker(resultRecordTypeName);
                }
            }

			return ((IResultRecordDataBroker)ResultRecordDataBrokerCache[resultRecordTypeName]);		       
		}

		/// <summary>
		/// Every cached broker is closed for this scenario, not just ones tied to it. Brokers stay
		/// in the cache afterwards. Each one must derive from ResultRecordDataBrokerBase, or the
		/// cast throws InvalidCastException.
		/// </summary>
		public virtual void Close(int scenarioID)
		{
			IDictionaryEnumerator resultRecordDataBrokerEnumerator = ResultRecordDataBrokerCache.GetEnumerator();
						
			while (resultRecordDataBrokerEnumerator.MoveNext())
			{
				((ResultRecordDataBrokerBase)resultRecordDataBrokerEnumerator.Value).Close(scenarioID);
			}
		}

		public abstract double[] TimeStepsInSeconds(int scenarioID);		

		public abstract void Open(int scenarioID);
				
		public abstract void Deactivate(int scenarioID);

		public abstract bool HasResults(int scenarioID);
		
		public abstract bool IsActive(int scenarioID);

        public IDomainDataSet DomainDataSet
        {
            get
            {
                return domainDataSet;
            }
        }

        public INumericalEngine NumericalEngine
        {
            get
            {
                return numericalEngine;
            }
        }

        public abstract string[] ResultPathAndFileNamesFor(string databasePathAndFileName);

        /// <summary>
        /// Retrieves the results database's run status message. This definition of this message
        /// can vary from engine to engine but in general it will contain trace or error information.
        /// For example, in the case of HAMMER or SewerCAD, the run status might contain a non-convergence
        /// message.
        /// </summary>
        public virtual IUserNotification[] GetRunUserNotificationsSummary(int scenarioID)
        {
            // The base returns an empty array, never null, so callers can enumerate it without a
            // check.
            return new IUserNotification[0];
        }

        /// <summary>
        /// Retrieves a description of time step status. Time steps can fail to run properly 
        /// for a variety of reasons depending on the engine.  In the case of HAMMER for example,
        /// it can so happen that a specific time step fails to converge.  This description
        /// is used to provide a reasonable simple way for users to find this out without having
        /// to trawl through all the pipes, tanks etc reviewing the notifications for every element
        /// they contain.
        /// </summary>
        /// <param name="scenarioID">Scenario ID to retrieve results for.</param>
        /// <param name="timeStepIndex">The time step for which notifications are being retrieved.</param>
        /// <returns>An empty array if there are no time step notifications. Otherwise user or trace notifications
        /// as appropriate.</returns>
        public virtual IUserNotification[] GetTimeStepUserNotificationsSummary(int scenarioID, int timeStepIndex)
        {
            return new IUserNotification[0];
        }

        /// <summary>
        /// Returns the notifications for the given element in the given timeStep. TimeStep
        /// is the 1-based index for the simulation results (not the 1-based hydraulic timestep).
        /// </summary>
        /// <param name="scenarioID">Scenario ID for which results are needed.</param>
        /// <param name="elementID">Element ID for which results are needed.</param>
        /// <param name="timeStepIndex"> 1-based timestep index</param>
        public virtual IUserNotification[] GetUserNotifications(int scenarioID, int elementID, int timeStepIndex)
        {
            return new IUserNotification[0];
        }

        #endregion

		#region IDisposable Members
        /// <summary>
        /// Standard dispose pattern. Derived classes release resources by overriding Dispose(bool).
        /// Once this runs, the finalizer is skipped.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This runs on the finalizer thread with disposing false. Overrides should touch other
        /// managed objects only when disposing is true.
        /// </summary>
        ~ResultDataConnectionBase()
        {
            Dispose(false);
        }
		#endregion

        /// <summary>
        /// Allows derived class to override the type of dataBroker based on engine
        /// </summary>
        protected virtual IResultRecordDataBroker NewResultRecordDataBroker(string resultRecordTypeName)
        {
            return new NullResultRecordDataBroker(this, resultRecordTypeName);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        protected virtual IResultRecordDataBroker NewStandardResultRecordDataBroker()
        {
            return new StandardResultRecordDataBroker(this);
        }

        #region Private Properties

        /// <summary>
        /// The cache is created on first access, so the constructor never allocates it.
        /// </summary>
        private IDictionary ResultRecordDataBrokerCache
        {
            get
            {
                if (resultRecordDataBrokerCache == null)
                {
                    resultRecordDataBrokerCache = new Hashtable();
                }

                return resultRecordDataBrokerCache;
            }
        }

        #endregion

        /// <summary>
        /// Returns the Flow Direction for an element.  Even though is has a default 
        /// implementation we are making it virtual so we can hide it from the user.
        /// </summary>
        public virtual LandaVioion GetLandaVioion(int elementID, int scenarioID, int timeStep)
        {
            // The base ignores its arguments and always reports FromStartNode.
            return LandaVioion.Positive;
        }

        public Syrofen.Support.Support.HmIDCollection ElementIDs(Syrofen.Support.Support.HmIDCollection domainElementTypeIDs)
        {
            HmIDCollection result = new HmIDCollection();

            // The IDs from each element type are appended in order. Duplicates are kept, and an
            // empty input gives an empty collection.
            for (int i = 0; i < domainElementTypeIDs.Count; i++)
            {
                result.AddRange(DomainDataSet.DomainElementManager(domainElementTypeIDs[i]).ElementIDs());
            }

            return result;
        }

        public virtual DateTime GetScenarioStartDateTime(int scenarioID)
        {
            return ActiveEngineLibrary.GetSimulationStartDateTime(DomainDataSet, scenarioID);
        }
    }
}
