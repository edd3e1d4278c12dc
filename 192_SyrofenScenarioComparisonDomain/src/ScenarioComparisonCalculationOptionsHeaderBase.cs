using System;
using Syrofen.Domain;
using Syrofen.ScenarioComparison.Domain.DataObjects;

namespace Syrofen.ScenarioComparison.Domain
{
	/// <summary>
	/// Base implementation for <see cref="IScenarioComparisonCalculationOptionsHeader"/> that is data store agnostic.
	/// </summary>
	public abstract class ScenarioComparisonCalculationOptionsHeaderBase : IScenarioComparisonCalculationOptionsHeader
	{
		/// <summary>
		/// Call this to invalidate results that have been read from the underlying data store such that on next read from the
		/// property they are retrieved, again, from the underlying data store.
		/// </summary>
		public void InvalidateCalculationOptionsTypeResultDiffs()
		{
			// Only clears the flag; the next property read reloads every header value in one
			// broker call.
			stateInitialized = false;
		}

		protected ScenarioComparisonCalculationOptionsHeaderBase(int comparisonID,
																 string numericalEngineTypeName,
																 IScenarioComparisonResultConnectionDataBroker dataBroker,
																 IDomainDataSet domainDataSet)
		{
			this.comparisonID = comparisonID;
			this.numericalEngineTypeName = numericalEngineTypeName;
			this.dataBroker = dataBroker;
			this.domainDataSet = domainDataSet;
		}


		#region IScenarioComparisonCalculationOptionsHeader Members


		public string NumericalEngineTypeName
		{
			get { return numericalEngineTypeName; }
		}


		/// <summary>
		/// The ID of the record in the calculation options table that is being compared.
		/// </summary>
		/// <value>The calculation options ID1.</value>
		public int CalculationOptionsID1
		{
			get
			{
				InitializeState();

				return calculationOptionsID1;
			}
		}

		/// <summary>
		/// The ID of the record in the calculation options table that is being compared.
		/// </summary>
		/// <value>The calculation options ID2.</value>
		public int CalculationOptionsID2
		{
			get
			{
				InitializeState();

				return calculationOptionsID2;
			}
		}

		/// <summary>
		/// The time the comparison was computed.
		/// </summary>
		/// <value>The time stamp.</value>
		public DateTime TimeStamp
		{
			get
			{
				InitializeState();

				return timeStamp;
			}
		}

		/// <summary>
		/// The number of fields that have differences.  This only represents the number
		/// of non-collection fields with data differences, but does not include
		/// any of the collection fields or the number of top level collection records
		/// field differences.
		/// </summary>
		/// <value>The field differences count.</value>
		public int FieldDifferentCount
		{
			get
			{
				InitializeState();

				return fieldDifferentCount;
			}
		}

		#endregion


		protected IScenarioComparisonResultConnectionDataBroker ResultConnectionDataBroker
		{
			get { return dataBroker; }
		}

		protected IDomainDataSet DomainDataSet
		{
			get { return domainDataSet; }
		}


		/// <summary>
		/// Loads all four header values together on first use, so every property reflects the same
		/// stored record until the header is invalidated.
		/// </summary>
		private void InitializeState()
		{
			if (stateInitialized)
				return;

			INumericalEngineType numEngineType = DomainDataSet.DomainDataSetType().NumericalEngineType(NumericalEngineTypeName);

			ResultConnectionDataBroker.GetCalculationOptionsResultHeaderData(comparisonID, numEngineType.Id, out calculationOptionsID1, out calculationOptionsID2, out timeStamp, out fieldDifferentCount);

			stateInitialized = true;
		}

		private int comparisonID;
		private DateTime timeStamp;
		private bool stateInitialized;
		private int calculationOptionsID1;
		private int calculationOptionsID2;
		private int fieldDifferentCount;
		private string numericalEngineTypeName;
		private IDomainDataSet domainDataSet;
		private IScenarioComparisonResultConnectionDataBroker dataBroker;
	}
}
