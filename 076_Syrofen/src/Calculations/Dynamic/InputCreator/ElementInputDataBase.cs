/*
 * Base class for element input helpers. It keeps the scenario id, network and support input, input
 * data, the user notification list, numeric formatters and the detailed-validation flag given at
 * construction, and exposes them to subclasses through read-only protected properties. Dispose
 * releases the object references but keeps the scenario id and the flag.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	public abstract class ElementInputDataBase : IDisposable
	{
		private int scenarioId;
		private DomainNetworkElementInput networkinput;
		private SupportElementElementInput supportinput;
		private InputData inputData;
		private IList userNotificationList;
		private IDictionary numericFormatterMap;
		private bool validateDetailedData;

		public ElementInputDataBase(int scenarioId, DomainNetworkElementInput networkinput,
			SupportElementElementInput supportinput, InputData inputData, IList userNotificationList, IDictionary numericFormatterMap,
			bool validateDetailedData)
		{
			this.scenarioId = scenarioId;
			this.networkinput = networkinput;
			this.supportinput = supportinput;
			this.inputData = inputData;
			this.userNotificationList = userNotificationList;
			this.numericFormatterMap = numericFormatterMap;
			this.validateDetailedData = validateDetailedData;
		}

		/// <summary>
		/// Returns true only when the field is enabled for the active product filter and survives
		/// filtering by the active numerical engine. The engine is looked up for the data set's
		/// active scenario, not for the stored scenarioId.
		/// </summary>
		protected bool IsDomainElementFieldAvailable(IDomainDataSet domainDataSet, string fieldName, 
			string alternativeType, string domainElementType)
		{
			string activeProductFilter = domainDataSet.DomainDataSetType().ActiveProductFilter;			
			IDomainField domainfield	= domainDataSet.FieldManager.DomainElementField(fieldName, 
				alternativeType, domainElementType) as IDomainField;
			
			if (!domainfield.FieldType.GetFilteringByProduct().Contains(activeProductFilter))
				return false;

			int scenarioId					= domainDataSet.ScenarioManager.ActiveScenarioID;
			ICompositeNumericalEngine nume	= domainDataSet.NumericalEngine("IxsalioProductEngine") 
				as ICompositeNumericalEngine;
			string currentNumericalEngine	= nume.GetActiveNumericalEngine(scenarioId).NumericalEngineTypeName;

			Syrofen.Support.Support.FieldCollection fieldCollection = new Syrofen.Support.Support.FieldCollection(); 
			fieldCollection.Add(domainfield);
			fieldCollection	= Syrofen.Domain.FieldLibrary.FilterFieldsByNumericalEngineType(fieldCollection, currentNumericalEngine);
			// The collection starts with exactly one field, so a count of 1 means the field was
			// not filtered out.
			return (fieldCollection.Count == 1);
		}

		protected int ScenarioId
		{
			get { return this.scenarioId; }
		}

		protected DomainNetworkElementInput NetworkInput
		{
			get { return this.networkinput; }
		}

		protected SupportElementElementInput SupportInput
		{
			get { return this.supportinput; }
		}

		protected InputData InputData
		{
			get { return inputData; }
		}

		protected IList UserNotificationList
		{
			get { return userNotificationList; }
		}

		protected IDictionary NumericFormatterMap
		{
			get { return numericFormatterMap; }
		}

		protected bool ValidateDetailedData
		{
			get { return this.validateDetailedData; }
		}

		#region IDisposable Members

		/// <summary>
		/// Subclasses that override this should call the base method; EQTInputCreator does so
		/// before releasing its own list.
		/// </summary>
		public virtual void Dispose()
		{
			this.networkinput = null;
			this.supportinput = null;
			this.inputData = null;
			this.userNotificationList = null;
			this.numericFormatterMap = null;
		}

		#endregion
	}
}
