/*
 * Result fields read their values from a scenario's stored simulation results, not from the model
 * itself. Each read first calls CheckAndOpenResults, which opens the scenario's result connection
 * on demand. It then passes the field's Name, a scenario id and a time step to the result record
 * data broker. Scenario state comes from the scenario manager, which maps an id to that scenario's
 * result manager for this field's numerical engine. The GetValues overloads that take no scenario
 * throw, so callers must pass a scenario id or use a subclass that overrides them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	public abstract class ResultFieldBase : FieldBase, IResultField
	{
		private IScenarioManager scenarioManager;
		private IResultRecordDataBroker resultRecordDataBroker;
		private INumericalEngineType numericalEngineType;
		private IResultRecordType resultRecordType;

		/// <summary>
		/// Queries the scenario's result manager for this field's engine, not the broker's
		/// connection; the cast throws InvalidCastException if the element for the id is not an
		/// IScenario.
		/// </summary>
		public virtual bool IsActive(int scenarioId)
		{
			IScenario scenario = (IScenario)ScenarioManager.Element(scenarioId);
			IResultManager result = scenario.ResultManager(NumericalEngineType.Name);
			return result.IsActive;
		}

		public virtual bool HasResults(int scenarioId)
		{
			IScenario scenario = (IScenario)ScenarioManager.Element(scenarioId);
			IResultManager result = scenario.ResultManager(NumericalEngineType.Name);
			return result.HasResults;
		}

		public INumericalEngineType NumericalEngineType
		{
			get
			{
				return numericalEngineType;
			}
		}

		public IResultRecordType ResultRecordType
		{
			get
			{
				return resultRecordType;
			}
		}

		/// <summary>
		/// Reads time step 0 only. Results are opened first if the scenario has results that are
		/// not yet active.
		/// </summary>
		public IDictionary GetValuesForElementIDs(HmIDCollection ids, int scenarioID)
		{
			CheckAndOpenResults(scenarioID);
			return GetValuesForElementIDsImpl(ids, scenarioID, 0);
		}

		public override IDictionary GetValues()
		{
			throw new NotSupportedException(TextManager.Current["ex_NotSupportedForResultFields"]);
		}

		public override IDictionary GetValues(HmIDCollection ids)
		{
			throw new NotSupportedException(TextManager.Current["ex_NotSupportedForResultFields"]);
		}

		public override object Clone()
		{
			// Builds no copy of this object: it asks the field manager for the field that has the
			// same field, engine and record type names.
			return DomainDataSet.FieldManager.ResultField(Name, NumericalEngineType.Name, ResultRecordType.Name);
		}

		public ResultFieldBase(IDomainDataSet domainDataSet, IFieldType attributeType, IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
			: base(domainDataSet, attributeType)
		{
			this.resultRecordDataBroker = resultRecordDataBroker;
			this.scenarioManager = scenarioManager;
			this.numericalEngineType = numericalEngineType;
			this.resultRecordType = resultRecordType;
		}

		protected virtual void CheckAndOpenResults(int scenarioID)
		{
			// Opens only when the scenario's results exist and are not already active. With no
			// results nothing is opened, and the read that follows still goes to the broker.
			if (!ResultDataConnection.IsActive(scenarioID) && ResultDataConnection.HasResults(scenarioID))
			{
				ResultDataConnection.Open(scenarioID);
			}
		}

		protected virtual double[] GetStatisticsImpl(int scenarioID, StatisticType[] statTypes, HmIDCollection domainElementTypeIDs, FilterContextCollection filterContexts)
		{
			// The time step is the ActiveTimeStep of the scenario manager's active scenario, while
			// the scenario id given to the broker is the scenarioID argument.
			return ResultRecordDataBroker.GetStatisticValues(scenarioID, domainElementTypeIDs, Name, statTypes, ((IScenario)ScenarioManager.Element(ScenarioManager.ActiveScenarioID)).ActiveTimeStep, filterContexts);
		}

		protected virtual IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep)
		{
			return ResultRecordDataBroker.GetValuesForElementIDs(ids, scenarioID, Name, timeStep);
		}

		#region Properties
		protected IResultDataConnection ResultDataConnection
		{
			get
			{
				return ResultRecordDataBroker.ResultDataConnection;
			}
		}

		protected IResultRecordDataBroker ResultRecordDataBroker
		{
			get
			{
				return resultRecordDataBroker;
			}
		}

		protected IScenarioManager ScenarioManager
		{
			get
			{
				return scenarioManager;
			}
		}

		protected IResultFieldType ResultFieldType
		{
			get
			{
				// A direct cast, so this throws InvalidCastException if the field's type is not a
				// result field type.
				return (IResultFieldType)FieldType;
			}
		}
		#endregion


	}
}
