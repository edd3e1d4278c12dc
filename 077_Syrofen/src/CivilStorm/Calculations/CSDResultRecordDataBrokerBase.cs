using System;
using System.Collections;
using Syrofen.Calculations.Dynamic.Domain;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Support.Support;
using SyrofenDomain=Syrofen.Domain;
using SyrofenSupportSupport=Syrofen.Support.Support;

namespace Syrofen.CivilStorm.Calculations
{
	/// <summary>
	/// Hands every result query to a single FLD broker, caching it per scenario and using the base
	/// timer to clear the cache.
	/// </summary>
	public abstract class CSDResultRecordDataBrokerBase : DynamicResultRecordDataBrokerBase
	{
		private SyrofenDomain.IResultRecordDataBroker fldResultRecordDataBroker;
		private IDictionary resultRecordDataBrokerCache;

		/// <summary>
		/// Returns the results of a given field for a specified element, scenario, field and time step.
		/// </summary>
		/// <param name="elementID">Element ID to get result field for.</param>
		/// <param name="scenarioID">Scenario ID representing current scenario results.</param>
		/// <param name="fieldTypeName">Result Field Name.</param>
		/// <param name="timeStep">Time step.</param>
		/// <returns>Object value containing the result of the field possibly requested.</returns>
		public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
		{
			// Every scenario maps to the same FLD broker instance; the cache only records which
			// scenarios have been asked for.
			SyrofenDomain.IResultRecordDataBroker resultRecordDataBroker = ResultRecordDataBroker( scenarioID );

			return resultRecordDataBroker.GetValue( elementID, scenarioID, fieldTypeName, timeStep );
		}

		/// <summary>
		/// Returns the result array (over time) of a given field for a specified element, scenario and field.
		/// </summary>
		/// <param name="elementID">Element ID to get result field array for.</param>
		/// <param name="scenarioID">Scenario ID representing current scenario results.</param>
		/// <param name="fieldTypeName">Result Field Name.</param>
		/// <returns>Array of objects containing the result of the field possibly requested.</returns>
		public override Array GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
		{
			return ResultRecordDataBroker( scenarioID ).GetValuesOverTime( elementID, scenarioID, fieldTypeName );
		}

		/// <summary>
		/// Returns the results of a given field for a specified element IDs, scenario, field and time step.
		/// </summary>
		/// <param name="domainElementTypeIDs">Domain Element Type ID.</param>
		/// <param name="scenarioID">Scenario ID representing current scenario results.</param>
		/// <param name="resultFieldTypeName">Result field type name.</param>
		/// <param name="timeStep">Time step.</param>
		/// <returns>Dictionary of values (object), with one for each element specified.</returns>
		public override IDictionary GetValues( HmIDCollection domainElementTypeIDs, int scenarioID, string resultFieldTypeName, int timeStep )
		{
			return ResultRecordDataBroker( scenarioID ).GetValues( domainElementTypeIDs, scenarioID, resultFieldTypeName, timeStep );
		}

		/// <summary>
		/// Places the results of a given field for a specified element ids, scenario, field and time step in Dictionary (object).
		/// </summary>
		/// <param name="elementIDs">List of Element IDs to get result field for.</param>
		/// <param name="scenarioID">Scenario ID representing current scenario results.</param>
		/// <param name="fieldTypeName">Result Field Name.</param>
		/// <param name="timeStep">Time step.</param>
		/// <returns>Dictionary containing the results of the field possibly requested.</returns>
		public override IDictionary GetValuesForElementIDs( HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep )
		{
			return ResultRecordDataBroker( scenarioID ).GetValuesForElementIDs( elementIDs, scenarioID, fieldTypeName, timeStep );
		}

		/// <summary>
		/// Returns statistics on a specified field for a specified set of elements, scenario and field.
		/// </summary>
		/// <param name="scenarioID">Scenario ID representing current scenario results.</param>
		/// <param name="domainElementTypeIDs">List of Element IDs to get result field for.</param>
		/// <param name="fieldTypeName">Result Field Name.</param>
		/// <param name="statTypes">Statistic type.</param>
		/// <param name="timeStepIndex">Timestep index (beginning at zero).</param>
		/// <param name="filterContexts">Filter that contains a bit parser object (evaluation of single or a group of expressions/methods).</param>
		/// <returns>Array of doubles returning statistics values.</returns>
		public override double[] GetStatisticValues( int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName,
			SyrofenDomain.StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts )
		{
			return ResultRecordDataBroker( scenarioID ).GetStatisticValues( scenarioID, domainElementTypeIDs, fieldTypeName,
				statTypes, timeStepIndex, filterContexts );
		}

		/// <summary>
		/// Returns statistics on a specified field for a specified set of elements and scenario, using the first time step.
		/// </summary>
		/// <param name="scenarioID">Scenario ID representing current scenario results.</param>
		/// <param name="domainElementTypeIDs">List of Element IDs to get result field for.</param>
		/// <param name="fieldTypeName">Result Field Name.</param>
		/// <param name="statTypes">Statistic type.</param>
		/// <param name="filterContexts">Filter that contains a bit parser object (evaluation of single or a group of expressions/methods).</param>
		/// <returns>Array of doubles returning statistics values.</returns>
		[Obsolete( "Old override - should use new one" )]
		public double[] GetStatisticValues( int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName,
			SyrofenDomain.StatisticType[] statTypes, FilterContextCollection filterContexts )
		{
			// Uses time step index 0, the first time step.
			return ResultRecordDataBroker( scenarioID ).GetStatisticValues( scenarioID, domainElementTypeIDs, fieldTypeName,
				statTypes, 0, filterContexts );
		}

		#region Constructors

		public CSDResultRecordDataBrokerBase( SyrofenDomain.IResultDataConnection resultDataConnection,
			SyrofenDomain.IResultRecordDataBroker fldResultRecordDataBroker )
			: base( resultDataConnection, fldResultRecordDataBroker.ResultRecordTypeName )
		{
			this.fldResultRecordDataBroker = fldResultRecordDataBroker;
		}
		#endregion

		/// <summary>
		/// These give subclasses the base-class lookup, bypassing the delegation done by the
		/// overrides.
		/// </summary>
		protected IDictionary GetValuesBase( HmIDCollection domainElementTypeIDs, int scenarioID, string resultFieldTypeName, int timeStep )
		{
			return base.GetValues( domainElementTypeIDs, scenarioID, resultFieldTypeName, timeStep );
		}

		protected IDictionary GetValuesForElementIDsBase( HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep )
		{
			return base.GetValuesForElementIDs( elementIDs, scenarioID, fieldTypeName, timeStep );
		}

		protected double[] GetStatisticValuesBase( int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName,
			SyrofenDomain.StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts )
		{
			return base.GetStatisticValues( scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts );
		}

		protected SyrofenDomain.IResultRecordDataBroker ResultRecordDataBroker( int scenarioID )
		{
			// The timer is paused while the cache is read or filled, so a clear cannot happen
			// partway through the lookup.
			bool enableTimer = EnableTimer;
			EnableTimer = false;

			if ( !ResultRecordDataBrokerCache.Contains( scenarioID ) )
			{
				SyrofenDomain.IResultRecordDataBroker networkNumericalResultRecordDataBroker = FldResultRecordDataBroker;
				ResultRecordDataBrokerCache[scenarioID] = networkNumericalResultRecordDataBroker;
				// Adding a scenario restarts the timer even if it was off before, so a newly
				// filled cache always expires in time.
				enableTimer = true;
			}

			SyrofenDomain.IResultRecordDataBroker resultRecordDataBroker =
				( SyrofenDomain.IResultRecordDataBroker )ResultRecordDataBrokerCache[scenarioID];

			EnableTimer = enableTimer;

			return resultRecordDataBroker;
		}

		private SyrofenDomain.IResultRecordDataBroker FldResultRecordDataBroker
		{
			get { return fldResultRecordDataBroker; }
		}

		private IDictionary ResultRecordDataBrokerCache
		{
			get
			{
				if ( resultRecordDataBrokerCache == null )
				{
					// Hashtable is used, so a missing key reads as null rather than throwing; the
					// Contains check above keeps that case from being reached.
					resultRecordDataBrokerCache = new Hashtable();
				}
				return resultRecordDataBrokerCache;
			}
		}

		protected override void HandleTimerElapsed()
		{
			// Locks the field directly; if no lookup has happened yet the field is still null.
			lock ( resultRecordDataBrokerCache )
			{
				resultRecordDataBrokerCache.Clear();
			}
		}
	}
}
