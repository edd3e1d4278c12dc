/*
 * Holds extracted ground elevations for domain elements and writes them into a physical
 * alternative. SetElevationResults replaces the stored TRexElevationResult list with the incoming
 * DemResultData items, keeping only element types whose elevation field exists on the configured
 * alternative type. InitializeFieldDefinitions exposes two pick-only choice fields, the physical
 * alternative and its parent, filled from the alternative labels. UpdateElevations writes each
 * stored elevation in feet and calls NotifyElementsChanged for each run of same-type results.
 * CreatePhysicalAlternative adds and labels a new alternative and announces it on the scenario
 * channel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.TerrainExtractor.Application;
using Syrofen.TerrainExtractor.Data.Store;
using Syrofen.TerrainExtractor.Support;
using Syrofen.Domain;
using Syrofen.Framework.Support;

namespace Syrofen.TerrainExtractor.Adapting
{
	public partial class TRexResultsEditorModel : SingleElementEditorModelBase
	{
		/// <summary>
		/// Alternative type id used by every alternative manager and scenario lookup in this class.
		/// </summary>
		private const int PhysicalAlternativeType = 4;
		/// <summary>
		/// Element type whose elevation UpdateElevations takes from a direct element field instead
		/// of an alternative field.
		/// </summary>
		private const int IdahoSpotElevationElementType = 70;

		/// <summary>
		/// Clears the manager first, so each call replaces earlier results; an empty list leaves it
		/// empty. Every item must be a DemResultData, or the cast throws.
		/// </summary>
		public void SetElevationResults(IList results)
		{
			TRexElevationResultManager resultManager = this.TRexElevationResultManager;
			resultManager.Elements().Clear();

			IDictionary hmDataIsValidStatus = new Hashtable();
			// The same empty argument array is passed to each Add call.
			object[] args = new object[] { };
			for (int i = 0; i < results.Count; i++)
			{
				DemResultData result = (DemResultData)results[i];
				if (!hmDataIsValidStatus.Contains(result.ElementType))
				{
					// Support is cached per element type, so 100 results spread over two types
					// query SupportLibrary only twice.
					hmDataIsValidStatus[result.ElementType] = SupportLibrary.DoesElementTypeSupportAlternativeField(this.DomainDataSet, result.ElementType, m_ElevationFieldName, m_ElevationFieldAlternativeType);
				}

				// Results of unsupported types are dropped without notice.
				if ((bool)hmDataIsValidStatus[result.ElementType])
				{
					TRexElevationResult resultAdd = (TRexElevationResult)resultManager.Add(args);
					resultAdd.Label = result.Label;
					resultAdd.Elevation = result.GroundElevation;
					resultAdd.ElementID = result.HmID;
					resultAdd.ElementType = result.ElementType;
				}
			}
		}

		/// <summary>
		/// Both properties forward to Element, which must be a TRexResultsData or the cast throws.
		/// </summary>
		public WriteAlternativeType WriteAlternativeType { get { return ((TRexResultsData)this.Element).WriteAlternativeType; } set { ((TRexResultsData)this.Element).WriteAlternativeType = value; } }
		public string NewPhysicalAlternativeName { set { ((TRexResultsData)this.Element).NewPhysicalAlternativeName = value; } }

		protected override void InitializeFieldDefinitions()
		{
			IAttributeDefinition attrDef;
			IField field;
			FieldDefinition fieldDef;

			// A disconnected int attribute bound by name to the element's PhysicalAlternative
			// property; the name must match ElementProperties.
			attrDef = new DisconnectedAttributeDefinition("PhysicalAlternative",
																												typeof(int), null, Unit.None, null,
																												"ht.PhysicalAlternative",
																												null, null, 0);
			field = new ObjectAttributeModel(attrDef, Element, "PhysicalAlternative");

			// Choices are DictionaryEntryEx(label, id) entries, so Key is shown and Value, the
			// alternative id, is stored; PickOnly limits input to the list.
			fieldDef = new ChoiceFieldDefinition(this, field, field.Name);
			((ChoiceFieldDefinition)fieldDef).ChoicesDelegate = new Framework.Adapting.ChoicesDelegate(this.HandleAlternativesList);
			((ChoiceFieldDefinition)fieldDef).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)fieldDef).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)fieldDef).PickOnly = true;
			FieldDefinitions.Add(fieldDef);

			// The parent list adds a first entry with id 0, the same value
			// CreatePhysicalAlternative treats as no parent.
			attrDef = new DisconnectedAttributeDefinition("PhysicalParentAlternative",
																												typeof(int), null, Unit.None, null,
																												"ht.PhysicalParentAlternative",
																												null, null, 0);
			field = new ObjectAttributeModel(attrDef, Element, "PhysicalParentAlternative");

			fieldDef = new ChoiceFieldDefinition(this, field, field.Name);
			((ChoiceFieldDefinition)fieldDef).ChoicesDelegate = new Framework.Adapting.ChoicesDelegate(this.HandleParentAlternativesList);
			((ChoiceFieldDefinition)fieldDef).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)fieldDef).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)fieldDef).PickOnly = true;
			fieldDef.ReadOnly = true;
			FieldDefinitions.Add(fieldDef);
		}

		protected override string[] ElementProperties
		{
			get
			{
				return new string[] { "PhysicalAlternative", 
				                      "PhysicalParentAlternative" };
			}
		}

		/// <summary>
		/// A parent id of 0 creates a top-level alternative; any other id creates a child of that
		/// alternative. The label is set before the notification, so listeners can already read the
		/// name.
		/// </summary>
		private int CreatePhysicalAlternative(string newAlternativeName, int parentAlternativeID)
		{
			IAlternativeManager altMgr = this.DomainDataSet.AlternativeManager(PhysicalAlternativeType);
			int newPhysicalAltID;
			if (parentAlternativeID != 0)
			{
				newPhysicalAltID = altMgr.Add(parentAlternativeID);
			}
			else
			{
				newPhysicalAltID = altMgr.Add();
			}

			IEditField labelField = (IEditField)altMgr.ModelingElementField("Label");
			labelField.SetValue(newPhysicalAltID, newAlternativeName);

			this.ScenarioEventChannel.NotifyAlternativeAdded(this, this.DomainDataSet.ScenarioManager.ActiveScenarioID, newPhysicalAltID,
																											 PhysicalAlternativeType);
			return newPhysicalAltID;
		}

		/// <summary>
		/// Sets the field's working unit to feet, so each stored Elevation is read as feet. Only
		/// consecutive results of one type share a notification: types A, A, B, A give three calls
		/// with 2, 1 and 1 ids.
		/// </summary>
		private void UpdateElevations(int alternativeIDToWriteTo, IProgressIndicator progress)
		{
			// Zero stands for no current field, so the first result of a nonzero type always
			// triggers a field lookup.
			int lastElementType = 0;
			IUnitizedField elevationField = null;
			HmIDCollection ids = new HmIDCollection();
			UnitConversionManager.UnitIndex unitIndexToWrite = UnitConversionManager.Current.UnitIndexFor(Unit.Feet);
			IList results = this.TRexElevationResultManager.Elements();
			int resultCount = results.Count;

			progress.IncrementTask();
			progress.BeginTask(resultCount);
			foreach (TRexElevationResult result in results)
			{
				// An abort stops writing, but ids already written are still reported by the call
				// after the loop.
				if (progress.IsAborted)
					break;

				if (result.ElementType != lastElementType)
				{
					// Reports the ids of the previous type before switching fields; the first call
					// gets an empty collection and does nothing.
					this.NotifyElementsChanged(lastElementType, ids, elevationField, alternativeIDToWriteTo);

					ids.Clear();
					if (result.ElementType == IdahoSpotElevationElementType)
					{
						// This field is taken without the target alternative id, unlike the branch
						// below.
						elevationField = (IUnitizedField)this.DomainDataSet.DomainElementManager(IdahoSpotElevationElementType).
																																		ModelingElementField("IdahoSpotElevation_SpotElevation");
					}
					else if (SupportLibrary.DoesElementTypeSupportAlternativeField(this.DomainDataSet, result.ElementType, m_ElevationFieldName, m_ElevationFieldAlternativeType))
					{
						elevationField = (IUnitizedField)this.DomainDataSet.FieldManager.AlternativeField(m_ElevationFieldName,
																																															m_ElevationFieldAlternativeType,
																																															result.ElementType, alternativeIDToWriteTo);
					}
					else
					{
						elevationField = null;
					}

					if (elevationField != null)
					{
						elevationField.WorkingUnitIndex = unitIndexToWrite;
						lastElementType = result.ElementType;
					}
					else
					{
						// With no field, lastElementType returns to 0, so each later result of
						// that type repeats the lookup and is skipped.
						lastElementType = 0;
					}
				}

				if (elevationField != null)
				{
					((IEditField)elevationField).SetValue(result.ElementID, result.Elevation);
					ids.Add(result.ElementID);
				}

				// Progress advances for skipped results too, keeping the step count equal to
				// resultCount.
				progress.IncrementStep();
			}
			progress.EndTask();
			// Reports the last batch, including after an abort.
			this.NotifyElementsChanged(lastElementType, ids, elevationField, alternativeIDToWriteTo);
		}

		/// <summary>
		/// Does nothing for an empty collection. Events are raised only when the written
		/// alternative is the active scenario's physical alternative; writes to other alternatives
		/// raise none. Ids are only collected while a field is set, so field is non-null here.
		/// </summary>
		private void NotifyElementsChanged(int elementType, HmIDCollection ids, IField field, int alternativeIDToWriteTo)
		{
			if (ids.Count > 0)
			{
				int activeScenarioID = this.DomainDataSet.ScenarioManager.ActiveScenarioID;
				IScenario activeScenario = (IScenario)this.DomainDataSet.ScenarioManager.Element(activeScenarioID);
				int alteredAlternativeID = activeScenario.AlternativeID(PhysicalAlternativeType);
				if (alteredAlternativeID == alternativeIDToWriteTo)
				{
					HmIDCollection fieldIDs = new HmIDCollection();
					fieldIDs.Add(field.Id);
					this.DomainEventChannel.NotifyElementsModified(elementType, ids, fieldIDs, this.Project);
				}
			}
		}

		private IList HandleParentAlternativesList(IFieldDefinition afd, int id)
		{
			IList alternatives = this.HandleAlternativesList(afd, id);
			// Inserted after sorting so the no-base entry, id 0, stays first.
			alternatives.Insert(0, new DictionaryEntryEx(TextManager.Current["ht.NoBaseAlternative"], 0));
			return alternatives;
		}

		/// <summary>
		/// Lists every alternative of the physical type as a (label, id) entry, sorted with
		/// StringKeyDictionaryEntryExComparer.
		/// </summary>
		private IList HandleAlternativesList(IFieldDefinition afd, int id)
		{
			IAlternativeManager altMgr = this.DomainDataSet.AlternativeManager(PhysicalAlternativeType);
			IField labelField = altMgr.ModelingElementField("Label");
			IHmIDToObjectDictionary altLabels = (IHmIDToObjectDictionary)labelField.GetValues();
			IHmIDToObjectDictionaryEnumerator altEnum = altLabels.GetEnumerator();
			ArrayList alternativeList = new ArrayList(altLabels.Count);

			while (altEnum.MoveNext())
			{
				alternativeList.Add(new DictionaryEntryEx(altEnum.Value, altEnum.Key));
			}

			alternativeList.Sort(new StringKeyDictionaryEntryExComparer());
			return alternativeList;
		}

		private IDomainDataSet DomainDataSet { get { return Project.DomainDataSet; } }

		private IDomainProject Project { get { return m_Project; } }

		private TRexElevationResultManager TRexElevationResultManager { get { return ((TRexResultsData)this.Element).TRexElevationResultManager; } }

		/// <summary>
		/// Both event channels come from the project manager's application model, which must be an
		/// IDomainApplicationModel.
		/// </summary>
		private DomainElementEventChannel DomainEventChannel { get { return ((IDomainApplicationModel)Project.ProjectManager.ApplicationModel).DomainElementEventChannel; } }

		private ScenarioEventChannel ScenarioEventChannel { get { return ((IDomainApplicationModel)this.Project.ProjectManager.ApplicationModel).ScenarioEventChannel; } }

		private IDomainProject m_Project;
		/// <summary>
		/// Field name and alternative type used both to check support and to fetch the field
		/// written by UpdateElevations.
		/// </summary>
		private string m_ElevationFieldName;
		private int m_ElevationFieldAlternativeType;
	}
}
