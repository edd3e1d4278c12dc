using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.StormDerivedEngine
{
	/// <summary>
	/// Subclass of ResultDataConnectionBase for the Storm Sewer Cumulative Graph engine module.
	/// </summary>
	public class StormDerivedResultDataConnection : ResultDataConnectionBase
	{
		private bool m_boolUseCache; // Cache StormDerived Results
		private bool m_boolIsPreDev;
		private ICalculationOptionsRetriever m_CalcOptionsRetriever;
		/// <summary>
		/// Initializes a new instance of the <see cref="StormDerivedResultDataConnection"/> class.
		/// </summary>
		/// <param name="domainDataSet">The domain data set.</param>
		/// <param name="numericalEngine">The numerical engine.</param>
		public StormDerivedResultDataConnection(IDomainDataSet domainDataSet, INumericalEngine numericalEngine)
			: base(domainDataSet, numericalEngine)
		{
		}

		#region ResultDataConnectionBase Members

		/// <summary>
		/// Does not DO anything for this connection.
		/// </summary>
		/// <param name="scenarioID"></param>
		public override void Deactivate(int scenarioID) { }


		/// <summary>
		/// Has Results is overridden to indicate that results are available for each scenario.
		/// </summary>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <returns></returns>
		public override bool HasResults(int scenarioID)
		{
			// Always true, since derived results are supplied on request and no run ever has to
			// finish first.
			return true;
		}


		/// <summary>
		/// Determines whether the this Connection's Scenario Is Active.
		/// </summary>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <returns>
		/// 	<c>true</c> if the this Connection's Scenario Is Active; otherwise, <c>false</c>.
		/// </returns>
		public override bool IsActive(int scenarioID) { return true; }


		/// <summary>
		/// Does not DO anything for this connection.
		/// </summary>
		/// <param name="scenarioID"></param>
		public override void Open(int scenarioID) { }


		/// <summary>
		/// Returns an empty array.
		/// </summary>
		/// <param name="databasePathAndFileName">Full database path and filename.</param>
		/// <returns></returns>
		public override string[] ResultPathAndFileNamesFor(string databasePathAndFileName)
		{
			// Nothing is run, so there are no result files. The array is empty, never null.
			return new string[0];
		}


		/// <summary>
		/// Times the steps in seconds.
		/// </summary>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <returns></returns>
		public override double[] TimeStepsInSeconds(int scenarioID)
		{
			// Empty, never null, so callers can iterate without a null check.
			return new double[0];
		}
		#endregion

		public void StartCache()
		{
			m_boolUseCache = true;
		}

		public void EndCache()
		{
			// Clearing here keeps catchment results cached while caching was on from being reused
			// after EndCache. The cast assumes the broker for this name is a
			// DerivedCatchmentResultsDataBroker, as NewResultRecordDataBroker creates.
			m_boolUseCache = false;
			((DerivedCatchmentResultsDataBroker) this.ResultRecordDataBroker("DerivedCatchmentResults")).ClearCache();
		}

		public void SetIsPredevelopment(bool isPredev)
		{
			m_boolIsPreDev = isPredev;
		}

		#region Property implementations

		internal bool UseCache
		{
			get { return m_boolUseCache; }
		}

		internal bool IsPredevelopment
		{
			get { return m_boolIsPreDev; }
		}

		public ICalculationOptionsRetriever CalculationOptionsRetriever
		{
			get { return m_CalcOptionsRetriever; }
			set { m_CalcOptionsRetriever = value; }
		}


		#endregion

		#region ResultDataConnectionBase Members

		/// <param name="resultRecordTypeName">Name of the result record type.</param>
		/// <returns></returns>
		protected override IResultRecordDataBroker NewResultRecordDataBroker(string resultRecordTypeName)
		{
			switch (resultRecordTypeName)
			{
				case "DerivedCatchmentResults":
				{
					// The broker gets the retriever set at the time of this call. A later change
					// to CalculationOptionsRetriever is not passed on here.
					return new DerivedCatchmentResultsDataBroker(this, resultRecordTypeName, CalculationOptionsRetriever);
				}
				case "DerivedLinkResults":
				{
					return new DerivedLinkResultsDataBroker(this, resultRecordTypeName);
				}
				default:
				{
					// Any other record type gets a null broker rather than an error.
					return new NullResultRecordDataBroker(this, resultRecordTypeName);
				}
			}
		}



		#endregion

	}
}
