/*
 * Scenario element that keeps almost no state of its own: the active time step and increment, the
 * chosen alternative per alternative type, the calculation options per numerical engine type and
 * the active engine per result record type are all read and written through the scenario data
 * broker, keyed by this scenario's Id. The string-named overloads resolve a type name to an id and
 * call the int overloads, so an override of a virtual int overload also affects them. The only
 * in-memory state is a per-engine cache of result managers, built on first request by the abstract
 * NewResultManager.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	public abstract class ScenarioBase : TreeElementBase, IScenario
	{
		/// <summary>
		/// Result managers keyed by numerical engine type name; stays null until the ResultManagers
		/// property first creates it.
		/// </summary>
		private IDictionary resultManagers;

		// Constructor(s)

		public ScenarioBase(int id, IScenarioManager manager, Syrofen.Domain.DataObjects.IScenarioManagerDataBroker dataBroker)
			: base(id, manager, dataBroker)
		{}


		// Public properties

		public int ActiveTimeStep
		{
			// No caching: every get asks the broker, so a value set through any path for this Id
			// is seen at once.
			get { return ScenarioManagerDataBroker.ActiveTimeStep(Id); }
			set { ScenarioManagerDataBroker.ActiveTimeStep(this.Id, value); }
		}

		public int ActiveTimeIncrement
		{
			get { return ScenarioManagerDataBroker.ActiveTimeIncrement(Id); }
			set { ScenarioManagerDataBroker.ActiveTimeIncrement(this.Id, value); }
		}


		// Public methods

		public int AlternativeID(string alternativeTypeName)
		{
			// The name is resolved through the domain data set type's alternative type before the
			// int overload is called.
			int alternativeTypeID = DomainDataSet.DomainDataSetType().AlternativeType(alternativeTypeName).Id;
			return AlternativeID(alternativeTypeID);

		}

		public virtual int AlternativeID(int alternativeTypeID)
		{
			return ScenarioManagerDataBroker.GetAlternativeID(Id, alternativeTypeID);
		}

		public void AlternativeID(string alternativeTypeName, int alternativeID)
		{
			int alternativeTypeID = DomainDataSet.DomainDataSetType().AlternativeType(alternativeTypeName).Id;
			AlternativeID(alternativeTypeID, alternativeID);
		}

		public virtual void AlternativeID(int alternativeTypeID, int alternativeID)
		{
			ScenarioManagerDataBroker.SetAlternativeID(Id, alternativeTypeID, alternativeID);
		}

		public virtual bool IsAlternativeLocal(int alternativeTypeID)
		{
			return ScenarioManagerDataBroker.GetIsAlternativeLocal(Id, alternativeTypeID);
		}

		public virtual void MakeAlternativeLocal(int alternativeTypeID)
		{
			ScenarioManagerDataBroker.MakeAlternativeLocal(Id, alternativeTypeID);
		}

		public virtual void MakeAlternativeInherited(int alternativeTypeID)
		{
			// A ParentID of 0 marks a scenario with no parent, so there is nothing to inherit from
			// and the call throws with a localized message instead of reaching the broker.
			if (ParentID == 0) throw new Exception(TextManager.Current["ex_BaseScenarioMustBeLocal"]);
			ScenarioManagerDataBroker.MakeAlternativeInherited(Id, alternativeTypeID);
		}

		public virtual bool IsCalculationOptionsLocal(string numericalEngineTypeName)
		{
			return ScenarioManagerDataBroker.GetIsCalculationOptionsLocal(Id, DataConnection.NumericalEngineTypeDataBroker.GetId(numericalEngineTypeName));
		}

		public virtual void MakeCalculationOptionsLocal(string numericalEngineTypeName)
		{
			ScenarioManagerDataBroker.MakeCalculationOptionsLocal(Id, DataConnection.NumericalEngineTypeDataBroker.GetId(numericalEngineTypeName));
		}

		public virtual void MakeCalculationOptionsInherited(string numericalEngineTypeName)
		{
			// Same rule as MakeAlternativeInherited, applied to calculation options: a scenario
			// without a parent must keep its own options.
			if (ParentID == 0) throw new Exception(TextManager.Current["ex_BaseScenarioMustBeLocal"]);
			ScenarioManagerDataBroker.MakeCalculationOptionsInherited(Id, DataConnection.NumericalEngineTypeDataBroker.GetId(numericalEngineTypeName));
		}

		public int CalculationOptionsID(string numericalEngineTypeName)
		{
			// Unlike the Is/Make methods above, this resolves the engine id through the protected
			// NumericalEngineTypeDataBroker property rather than DataConnection.
			return ScenarioManagerDataBroker.GetCalculationOptionsID(Id, NumericalEngineTypeDataBroker.GetId(numericalEngineTypeName));
		}

		public void CalculationOptionsID(string numericalEngineTypeName, int calculationOptionsID)
		{
			ScenarioManagerDataBroker.SetCalculationOptionsID(Id, NumericalEngineTypeDataBroker.GetId(numericalEngineTypeName), calculationOptionsID);
		}

		public IResultManager ResultManager(string numericalEngineTypeName)
		{
			// HybridDictionary returns null for a missing key, so a first request for an engine
			// name builds the manager from that engine's result data connection; later calls
			// return the same cached instance.
			if (ResultManagers[numericalEngineTypeName] == null)
			{
				ResultManagers[numericalEngineTypeName] = NewResultManager(DomainDataSet.NumericalEngine(numericalEngineTypeName).ResultDataConnection, numericalEngineTypeName);
			}
			return ((IResultManager)(ResultManagers[numericalEngineTypeName]));
		}
		/// <summary>
		/// Derived scenarios supply the concrete result manager for an engine; called at most once
		/// per engine name while the cache entry is non-null.
		/// </summary>
		protected abstract IResultManager NewResultManager(IResultDataConnection resultDataConnection, string numericalEngineTypeName);

		public string GetActiveNumericalEngineTypeName(string resultRecordTypeName)
		{
			return ScenarioManagerDataBroker.GetActiveNumericalEngineTypeName(Id, resultRecordTypeName);
		}

		public void SetActiveNumericalEngineTypeName(string numericalEngineTypeName)
		{
			// Marks the engine active for each result record type it supports by writing its name
			// under each type's name; record types the engine does not support keep their current
			// engine, and an engine supporting none changes nothing.
			int numericalEngineTypeId = DataConnection.NumericalEngineTypeDataBroker.GetId(numericalEngineTypeName);
			HmIDCollection resultRecordTypeIDs = DataConnection.NumericalEngineTypeDataBroker.SupportedResultRecordTypeIDs(numericalEngineTypeId);

			for(int i=0; i<resultRecordTypeIDs.Count; i++)
			{
				ScenarioManagerDataBroker.SetActiveNumericalEngineTypeName(Id, DataConnection.ResultRecordTypeDataBroker.GetName(resultRecordTypeIDs[i]), numericalEngineTypeName);
			}
		}


		// Public method overrides

		public override string ToString()
		{
			// Display and string formatting show the scenario's label.
			return Label;
		}


		// Protected properties (build these up, migrating them from derived classes as needed)

		protected override int ElementTypeID
		{
			get { return 0; }
		}

		protected virtual IScenarioManager ScenarioManager
		{
			get { return (IScenarioManager)Manager; }
		}

		protected virtual Syrofen.Domain.DataObjects.IScenarioManagerDataBroker ScenarioManagerDataBroker
		{
			// Casts the broker held by the base class; every broker call in this class goes
			// through this cast.
			get { return (Syrofen.Domain.DataObjects.IScenarioManagerDataBroker)ModelingElementDataBroker; }
		}

		protected virtual Syrofen.Domain.DataObjects.INumericalEngineTypeDataBroker NumericalEngineTypeDataBroker
		{
			get { return ModelingElementDataBroker.Connection.NumericalEngineTypeDataBroker; }
		}

		protected IDictionary ResultManagers
		{
			get
			{
				// Created on first access so callers never see null.
				if(resultManagers == null)
					resultManagers = new HybridDictionary();
				return resultManagers;
			}
		}
	}
}
