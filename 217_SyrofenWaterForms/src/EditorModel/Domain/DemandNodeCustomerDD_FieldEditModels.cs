/*
 * Alternative-aware table editor models for customer demands, plus two unit-demand variants that
 * only change the column set. The alternative model keeps its own cache of fields keyed by a Pair
 * of field name and alternative type name, and a map from alternative type name to active
 * alternative ID. A field is created with the active ID known at that moment, and a later
 * SetActiveAlternativeID pushes the new ID into every cached field of that alternative type. C#
 * field initializers run before the base constructor, so both dictionaries already exist when
 * overridden methods are called during construction.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Water.Forms.EditorModel.Domain
{
	/// <summary>
	/// Inherits the demand columns and field definitions but routes every field lookup through the
	/// alternative field cache below.
	/// </summary>
	public class DemandNodeCustomerDemandAlternativeTableEditorModel : DemandNodeCustomerDemandTableEditorModel , IAlternativeTableEditorModel 
	{
		// New field dictionary to handle multiple Alt ID's.
		private IDictionary m_fieldsDictionary = new Hashtable();
		/// <summary>
		/// Maps alternative type name to active alternative ID; a name that was never set counts as
		/// 0.
		/// </summary>
		private IDictionary m_alternativeIDsDictionary = new Hashtable();
		public DemandNodeCustomerDemandAlternativeTableEditorModel(IModelingElementManager amanager, 
			NumericPresentationManager anpm, DomainElementEventChannel aeventChannelDomain, 
			UndoManager aundoManager, IDomainProject aprojectDomain, IApplicationModel aapplicationmodel, 
			IGraphicalParentFormUIModel parentFormUIModel) : 
			base(amanager, anpm, aeventChannelDomain, aundoManager, aprojectDomain, aapplicationmodel, parentFormUIModel) {}

		#region IAlternativeTableEditorModel Members

		/// <summary>
		/// Returns 0 when no ID has been set for the given type name.
		/// </summary>
		public int GetActiveAlternativeID(string alternativeTypeName)
		{
			if (m_alternativeIDsDictionary.Contains(alternativeTypeName))
			{
				return (int)m_alternativeIDsDictionary[alternativeTypeName];
			}
			return 0;
		}

		/// <param name="alternativeTypeName">Scenario/Design/Steady/Extended</param>
		public void SetActiveAlternativeID(string alternativeTypeName, int alternativeID)
		{
			// Stored first, so fields created later by DomainElementField start with this ID.
			m_alternativeIDsDictionary[alternativeTypeName] = alternativeID;
			// Need to call .ActiveAlternativeID for the given field in the field dictionary for the given alternativeTypeName.
			IDictionaryEnumerator enumerator = m_fieldsDictionary.GetEnumerator();
			while (enumerator.MoveNext())
			{
				// The key's Second is the alternative type name; for example, setting "Demand" to
				// 5 updates ("Demand_BaseFlow", "Demand") but leaves ("X", "Scenario") unchanged.
				if ((string)((Pair)enumerator.Key).Second == alternativeTypeName)
				{
					((IAlternativeField)enumerator.Value).ActiveAlternativeID = alternativeID;
				}
			}
		}

		protected override IEditField EditableDomainElementField(string fieldName, string alternativeTypeName)
		{
			// Editable fields come from the same cache; `as` yields null if the cached field is
			// not an IEditField.
			return DomainElementField(fieldName, alternativeTypeName) as IEditField;
		}

		/// <summary>
		/// Creates the dictionary entry for a specified view type, e.g. Scenario.
		/// </summary>
		protected override IField DomainElementField(string fieldName, string alternativeTypeName)
		{
			// On the client side, since ElementEditorModel ... fieldsDictionary is protectected, we has to have our own.
			Pair fieldNamePair = new Pair(fieldName, alternativeTypeName);
			// On a cache miss the field is created once and reused for later lookups of the same
			// name and type pair.
			if (!m_fieldsDictionary.Contains(fieldNamePair))
			{
				if (String.IsNullOrEmpty(alternativeTypeName))
				{
					// A null or empty type name returns a plain domain element field, which is not
					// cached and is fetched again on each call.
					return DomainElementManager.DomainElementField(fieldName);
				}
				IDomainDataSet dataSet = Manager.DomainDataSet;				
				// Resolves the type name to its alternative type ID through the data set type.
				int alternativeTypeID = dataSet.DomainDataSetType().AlternativeType(alternativeTypeName).Id;
				// Created with the current active ID for that type, or 0 if none has been set yet.
				m_fieldsDictionary[fieldNamePair] = Manager.DomainDataSet.FieldManager.AlternativeField(fieldName, alternativeTypeID, DomainElementManager.DomainElementType().Id, GetActiveAlternativeID(alternativeTypeName));
			}
			return (IField)m_fieldsDictionary[fieldNamePair];
		}

		#endregion
	}

	/// <summary>
	/// The alternative form of the unit-demand table: same columns as the non-alternative form, but
	/// the base flow column is 20 wide instead of 15.
	/// </summary>
	public class DemandNodeCustomerUnitDemandAlternativeTableEditorModel : DemandNodeCustomerDemandAlternativeTableEditorModel
	{
		public DemandNodeCustomerUnitDemandAlternativeTableEditorModel(IModelingElementManager amanager, 
			NumericPresentationManager anpm, DomainElementEventChannel aeventChannelDomain, 
			UndoManager aundoManager, IDomainProject aprojectDomain, IApplicationModel aapplicationmodel, 
			IGraphicalParentFormUIModel parentFormUIModel) : 
			base(amanager, anpm, aeventChannelDomain, aundoManager, aprojectDomain, aapplicationmodel, parentFormUIModel) {}

		/// <summary>
		/// Replaces the base demand columns rather than extending them, since
		/// base.InitializeColumnDefinitions is not called.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Demand_NumberOfLoadingUnits"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Demand_UnitDemandLoadID"), 20));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IdahoCustomerNodeData_UnitDemandBaseFlow"), 20));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Demand_UnitDemandPatternID"), 20));
		}
	}
	/// <summary>
	/// A unit-demand table without alternative handling; fields come from the inherited lookups.
	/// </summary>
	public class DemandNodeCustomerUnitDemandTableEditorModel : DemandNodeCustomerDemandTableEditorModel 
	{
		public DemandNodeCustomerUnitDemandTableEditorModel(IModelingElementManager amanager, 
			NumericPresentationManager anpm, DomainElementEventChannel aeventChannelDomain, 
			UndoManager aundoManager, IDomainProject aprojectDomain, IApplicationModel aapplicationmodel, 
			IGraphicalParentFormUIModel parentFormUIModel) : 
			base(amanager, anpm, aeventChannelDomain, aundoManager, aprojectDomain, aapplicationmodel, parentFormUIModel) { }

		/// <summary>
		/// The base flow column is 15 wide here, compared with 20 in the alternative variant.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Demand_NumberOfLoadingUnits"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Demand_UnitDemandLoadID"), 20));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IdahoCustomerNodeData_UnitDemandBaseFlow"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Demand_UnitDemandPatternID"), 20));
		}
	}
}
