using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// Result field with one value per element; every read uses time step 0.
	/// </summary>
	public abstract class ResultNonTimeVariantFieldBase : ResultFieldBase, IResultNonTimeVariantField
	{
		/// <summary>
		/// GetValue for the given elementID.
		/// OPENS THE RESULTS FILES IF THEY ARE NOT ALREADY OPEN
		/// </summary>
		public virtual object GetValue(int elementID,int scenarioID)
		{
			CheckAndOpenResults(scenarioID);
			return GetValueImpl(elementID,scenarioID);
		}
		
		/// <summary>
		/// GetValues.
		/// OPENS THE RESULTS FILES IF THEY ARE NOT ALREADY OPEN
		/// </summary>
		public virtual IDictionary GetValues(HmIDCollection domainElementTypeIDs,int scenarioID)
		{
			CheckAndOpenResults(scenarioID);
			return GetValuesImpl(domainElementTypeIDs,scenarioID);
		}

		/// <summary>
		/// Overrides the refusal in the base class by reading from the active scenario.
		/// </summary>
		public override IDictionary GetValues(HmIDCollection ids)
		{
			CheckAndOpenResults(ScenarioManager.ActiveScenarioID);
			return GetValuesForElementIDsImpl(ids,ScenarioManager.ActiveScenarioID,0);
		}

		/// <summary>
		/// Returns an array of unique values; if the field is a double, returns an array of doubles.
		/// </summary>
		public Array GetUniqueValues(int scenarioID)
		{
			return GetUniqueValues(scenarioID,ResultFieldType.SupportedDomainElementTypeIDs());
		}

		/// <summary>
		/// Returns an array of unique values; if the field is a double, returns an array of doubles.
		/// </summary>
		public Array GetUniqueValues(int scenarioID,HmIDCollection domainElementTypeIDs)
		{
			CheckAndOpenResults(scenarioID);
			return GetUniqueValuesImpl(scenarioID,domainElementTypeIDs);
		}

		public override object GetValue(int elementID)
		{
			return GetValue(elementID,ScenarioManager.ActiveScenarioID);
		}

		public override IDictionary GetValues()
		{
			return GetValues(ResultFieldType.SupportedDomainElementTypeIDs(),ScenarioManager.ActiveScenarioID);
		}

		public ResultNonTimeVariantFieldBase(IDomainDataSet domainDataSet,IFieldType fieldType,IScenarioManager scenarioManager,INumericalEngineType numericalEngineType,IResultRecordType resultRecordType,IResultRecordDataBroker resultRecordDataBroker)
			:base(domainDataSet,fieldType,scenarioManager,numericalEngineType,resultRecordType,resultRecordDataBroker)
		{
		}

		protected virtual object GetValueImpl(int elementID,int scenarioID)
		{
			return ResultRecordDataBroker.GetValue(elementID,scenarioID,Name,0);
		}

		protected virtual IDictionary GetValuesImpl(HmIDCollection domainElementTypeIDs,int scenarioID)
		{
			return ResultRecordDataBroker.GetValues(domainElementTypeIDs,scenarioID,Name,0);
		}

		/// <summary>
		/// Unique values are built from GetValues, so overrides of GetValues, such as unit
		/// conversion, shape the result.
		/// </summary>
		protected virtual Array GetUniqueValuesImpl(int scenarioID,HmIDCollection domainElementTypeIDs)
		{
			return GetUniqueValuesBasic(GetValues(domainElementTypeIDs,scenarioID));
		}
	}
}
