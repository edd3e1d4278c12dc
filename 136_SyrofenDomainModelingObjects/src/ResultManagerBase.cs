/*
 * Gives one scenario access to the results of one numerical engine. Every operation forwards to
 * the result data connection with Scenario.Id, so opening, closing, deactivating and the
 * HasResults and IsActive checks all act on that scenario's results. A result record is built in
 * three steps: the record type id is turned into its name, the connection is asked for that name's
 * record broker, and the broker is passed to the subclass's NewResultRecord factory.
 */
using System;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	public abstract class ResultManagerBase : IResultManager
	{
		private IResultDataConnection resultDataConnection;
		private IScenario scenario;
		private string numericalEngineTypeName;
		private IResultRecordTypeDataBroker resultRecordTypeDataBroker;
		
		public string NumericalEngineTypeName
		{
			get
			{
				return numericalEngineTypeName;
			}
		}

		public double[] TimeSteps(TimeUnit unit)
		{
			// Values are converted in place in the array the connection returns. After the loop
			// the local holds times in the requested unit despite its name; for minutes, 120
			// seconds becomes 2.
			double[] timeStepsInSeconds = ResultDataConnection.TimeStepsInSeconds(Scenario.Id);
			if(unit != TimeUnit.Seconds)
			{
				// Despite its name, fromUnit is the requested unit: ConvertFrom(value, Seconds)
				// turns a value in seconds into that unit.
				Unit fromUnit = Unit.FromDimensionEnum(Dimension.Time,(int)unit);
				Unit toUnit = Unit.Seconds;
				for(int i = 0; i < timeStepsInSeconds.Length; i++)
				{
					timeStepsInSeconds[i] = fromUnit.ConvertFrom(timeStepsInSeconds[i],toUnit);
				}
			}
			return timeStepsInSeconds;
		}

		public void Close()
		{
			ResultDataConnection.Close(Scenario.Id);
		}

		public void Open()
		{
			ResultDataConnection.Open(Scenario.Id);
		}

		public IResultRecord ResultRecord(int resultRecordTypeID)
		{
			return NewResultRecord(ResultDataConnection.ResultRecordDataBroker(ResultRecordTypeDataBroker.GetName(resultRecordTypeID)));
		}

		public IResultRecord ResultRecord(string resultRecordTypeName)
		{
			// Converts the name to an id here, and the id overload turns it back into a name,
			// because the connection is looked up by name.
			return ResultRecord(ResultRecordTypeDataBroker.GetId(resultRecordTypeName));
		}

		public ResultRecordCollection ResultRecords(int domainElementTypeID)
		{
			// Builds only the record types the broker lists for this domain element type; an empty
			// list gives an empty collection, with capacity preset to the count.
			HmIDCollection ids = ResultRecordTypeDataBroker.SupportedResultRecordTypeIDs(domainElementTypeID);
			ResultRecordCollection resultRecords = new ResultRecordCollection(ids.Count);
			for(int i = 0; i < ids.Count; i++)
			{
				resultRecords.Add(NewResultRecord(ResultDataConnection.ResultRecordDataBroker(ResultRecordTypeDataBroker.GetName(ids[i]))));
			}
			return resultRecords;
		}

		public void Deactivate()
		{
			ResultDataConnection.Deactivate(Scenario.Id);
		}

		public bool HasResults
		{
			get
			{
				return ResultDataConnection.HasResults(Scenario.Id);
			}
		}

		public bool IsActive
		{
			get
			{
				return ResultDataConnection.IsActive(Scenario.Id);
			}
		}

		public IScenario Scenario
		{
			get
			{
				return scenario;
			}
		}

		public ResultManagerBase(IScenario scenario,IResultDataConnection resultDataConnection,string numericalEngineTypeName,IResultRecordTypeDataBroker resultRecordTypeDataBroker)
		{
			this.resultDataConnection = resultDataConnection;
			this.scenario = scenario;
			this.resultRecordTypeDataBroker = resultRecordTypeDataBroker;
			this.numericalEngineTypeName = numericalEngineTypeName;
		}

		/// <summary>
		/// Subclass factory. The broker it receives comes from this manager's connection for the
		/// requested record type name.
		/// </summary>
		protected abstract IResultRecord NewResultRecord(IResultRecordDataBroker resultRecordDataBroker);
		
		#region Properties
		protected IResultDataConnection ResultDataConnection
		{
			get
			{
				return resultDataConnection;
			}
		}

		protected IResultRecordTypeDataBroker ResultRecordTypeDataBroker
		{
			get
			{
				return resultRecordTypeDataBroker;
			}
		}
		#endregion
	}
}
