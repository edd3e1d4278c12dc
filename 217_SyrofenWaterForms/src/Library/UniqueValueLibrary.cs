using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Calculations.EnergyCost;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.SCADA.Domain;
using Syrofen.Water.Forms;

namespace Syrofen.Water.Forms.Library
{
	/// <summary>
	/// Static helper class; every member is static and nothing is kept between calls except the
	/// timing switch and the current timer.
	/// </summary>
	public class UniqueValueLibrary
	{
		#region Constructor

		/// <summary>
		/// The private constructor stops instances being created, so callers always use the static
		/// members.
		/// </summary>
		private UniqueValueLibrary()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Passing null for ids reads the field's values over all elements; a non-null collection
		/// limits the read to those element IDs when the field is not a domain field.
		/// </summary>
		public static HmIDCollection GetUniqueValues(
			IField field, HmIDCollection ids, IDomainDataSet domainDataSet)
		{
			return GetUniqueValuesImpl( field, ids, domainDataSet );
		}

		public static HmIDCollection GetUniqueValues(IField field, IDomainDataSet domainDataSet)
		{
			// Overload that always reads every element's value, by passing null ids to the main
			// overload.
			return GetUniqueValues( field, null, domainDataSet );
		}

		// Returns a list of DictionaryEntryExs where each key is the id and the value
		// is the id's corresponding label.
		public static IList GetChoicesFor(IField field, HmIDCollection elementIDs,
				IModelingElementManager manager,
				ElementIdentifierFormat elementIdentifierFormat,
				HmIDCollection additionalIDs, SupportElementType elementType)
		{

			// When timing is on, a fresh timer is stored in the shared static slot and writes to
			// GetChoicesFor.log in the temp folder; it is flushed, disposed and cleared again
			// before the method returns.
			if ( EnableTimings )
			{
				#region GetChoicesFor() Timing Code - Not TransRelease

				CodeTimer = new HmCodeTimer(Path.Combine(Path.GetTempPath(), "GetChoicesFor.log"));
				CodeTimer.Start();

				#endregion
			}

			// ids is a new collection built for this call, so the code below may add to it, remove
			// from it and dispose it without touching the caller's data.
			HmIDCollection ids = GetUniqueValues(field, elementIDs, manager.DomainDataSet);
			if (additionalIDs != null)
			{
				// The IDs in additionalIDs that are already in ids are removed from additionalIDs
				// itself, so the caller's collection is changed, and the rest are appended.
				// Example: ids [5,9] and additionalIDs [5,7,9] give the indices [0,2]; removing
				// index 2 and then 0 leaves [7], and ids becomes [5,9,7].
				ArrayList indicesToRemove = new ArrayList(additionalIDs.Count);
				for (int i = 0; i < additionalIDs.Count; i++)
				{
					int additionalID = additionalIDs[i];
					if (ids.Contains(additionalID))
					{
						indicesToRemove.Add(i);
					}
				}
				indicesToRemove.Sort();
				if (indicesToRemove.Count > 0)
				{
					// Removal goes from the highest index down, so removing one entry never shifts
					// an index that is still waiting to be removed.
					for (int i = indicesToRemove.Count - 1; i >= 0; i--)
					{
						additionalIDs.RemoveAt((int)indicesToRemove[i]);
					}
				}
				ids.AddRange(additionalIDs);
			}

			// An ID of 0 never becomes a choice; every 0, including duplicates, is stripped before
			// labels are built.
			while (ids.IndexOf(0) > -1)
			{
				ids.RemoveAt(ids.IndexOf(0));
			}

			// The wrapper formats each label with the requested element identifier format; its
			// LabelField is set to the generic Label field for all element types so that
			// DisplayLabel receives the raw label text.
			ModelingElementManagerWrapper wrapper = new ModelingElementManagerWrapper(ids, manager, true, null, elementIdentifierFormat);
			wrapper.LabelField = manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0);

			IList retval = new ArrayList(ids.Count);
			for (int i = 0; i < ids.Count; i++)
			{
				// IDs that no longer exist in the data set, which can come in through
				// additionalIDs, still get an entry, labelled with the localized deleted-element
				// text, so the caller's choice list keeps them.
				if (manager.DomainDataSet.Exists(ids[i]))
				{
					retval.Add(new DictionaryEntryEx(
						wrapper.DisplayLabel(ids[i], (string)wrapper.LabelField.GetValue(ids[i])),
						ids[i], DictionaryEntryExStringType.Key));
				}
				else
				{
					retval.Add(new DictionaryEntryEx(TextManager.Current["deletedElement"],
						ids[i], DictionaryEntryExStringType.Key));
				}
			}

			// Sort on the string key
			((ArrayList)retval).Sort(new StringKeyDictionaryEntryExComparer());

			// ids is disposed here because only retval, which holds its own DictionaryEntryEx
			// items, leaves the method.
			DisposeLibrary.SafeDispose(ref ids);

			if (EnableTimings)
			{
				#region GetChoicesFor() Timing Code - Not TransRelease

				// The log line records the field name and the number of choices produced, then the
				// timer is closed and the static slot reset to null.
				CodeTimer.Log("GetChoicesFor (" + field.Name + "), Count " + retval.Count);
				CodeTimer.Pause();
				CodeTimer.Flush();
				CodeTimer.Dispose();
				CodeTimer = null;

				#endregion
			}

			return retval;
		}

		/// <summary>
		/// Returns each distinct int value of the field in the order first met; null, DBNull and
		/// non-int values are skipped. Unlike GetUniqueValuesImpl there is no check that the ID
		/// exists in the data set. The seen map stores the key of the first element carrying each
		/// value, but only its keys are ever read.
		/// </summary>
		public static HmIDCollection GetUniqueConditionActionElementIDs(IField conditionActionElementIDField,
			ISupportElementManager elementManager, SupportElementType supportElementType)
		{
			IHmIDToObjectDictionary values = (IHmIDToObjectDictionary)conditionActionElementIDField.GetValues();
			IHmIDToObjectDictionaryEnumerator en = values.GetEnumerator();
			HmIDCollection retval = new HmIDCollection(values.Count);
			IHmIDToObjectDictionary seen = new HmIDToObjectHashtable(values.Count);
			while (en.MoveNext())
			{
				if (en.Value != null && en.Value != DBNull.Value && en.Value is int &&
					!seen.Contains((int)en.Value))
				{
					retval.Add((int)en.Value);
					seen[(int)en.Value] = en.Int32Key;
				}
			}

			return retval;
		}

		#region Condition Actions/Conditions

		/// <summary>
		/// Finds the conditions linked to the elements currently selected in the project. Selected
		/// elements whose type is not in validElementTypeIDs are ignored, and a null selection
		/// gives an empty result.
		/// </summary>
		public static HmIDCollection ConditionsFromSelection(IFeatureManager featureManager,
			IDomainProject project, IField controlConditionID, 
			ISupportElementManager conditionElementManager,
			int[] validElementTypeIDs) 
		{
			// The dictionary serves as a set of allowed type IDs; Add throws if
			// validElementTypeIDs holds the same type ID twice.
			IDictionary<int, int> validTypes = new Dictionary<int, int>(validElementTypeIDs.Length);
			for (int i = 0; i < validElementTypeIDs.Length; i++)
			{
				validTypes.Add(validElementTypeIDs[i], validElementTypeIDs[i]);
			}

			ElementIdentifier[] selectedElementIdentifiers = null;
			featureManager.GetSelectedElementIdentifiers(project, out selectedElementIdentifiers);
			HmIDCollection retval = new HmIDCollection();

			if (selectedElementIdentifiers != null)
			{
				// Show only simple control rules.
				IField isCompoundField = conditionElementManager.SupportElementField("ConditionType");
				// Filtering ConditionType to 0 restricts the scan to simple conditions; compound
				// ones are added later through ConditionsWithElement.
				FilterContextCollection filterContext = new FilterContextCollection();
				filterContext.Add(isCompoundField, ComparisonOperator.EqualTo, 0);

				HmIDCollection idsInRules = new HmIDCollection();
				using (IHmIDDelayedCollection conditionIDs = conditionElementManager.SelectElementIDs(
						new SortContextCollection(), filterContext))
				{
					// Assumes ElementTypeID is type not subtype
					IField refField = conditionElementManager.SupportElementField("ElementType_Element");
					idsInRules = new HmIDCollection(conditionIDs.Count);

					IHmIDToObjectDictionary seen = new HmIDToObjectHashtable();
					// For each selected element every simple condition's reference is read, so the
					// cost grows with selected elements times simple conditions.
					for (int i = 0; i < selectedElementIdentifiers.Length; i++)
					{
						ElementIdentifier ei = selectedElementIdentifiers[i];
						if (validTypes.ContainsKey(ei.ElementTypeID))
						{
							#region Pump Station Workaround

							HmIDCollection pumpIDs = null;
							// For a pump station, the condition reference is compared with the
							// pumps that belong to the station rather than with the station ID.
							if (ei.ElementTypeID == (int)DomainElementType.PumpStationElementManager)
							{
								pumpIDs = new HmIDCollection();
								pumpIDs.AddRange(PumpIdsForStation(ei.ID, 
									conditionElementManager.DomainDataSet.FieldManager));
							}

							#endregion

							// Find Simple Condition that corresponds to element i and add 
							// it to idsInRule.
							for (int j = 0; j < conditionIDs.Count; j++)
							{
								object val = refField.GetValue(conditionIDs[j]);
								if (val != null && val is int)
								{
									int intVal = (int)val;

									#region Pump Station Workaround

									bool matches = false;
									if (ei.ElementTypeID == (int)DomainElementType.PumpStationElementManager)
									{
										if (pumpIDs.Contains(intVal))
											matches = true;
									}
									else
									{
										if (intVal == ei.ID)
											matches = true;
									}
									#endregion

									// idsInRules collects referenced element IDs, not condition
									// IDs, and seen keeps each element ID only once even when
									// several selected elements or conditions point to it.
									if (matches && !seen.Contains(intVal))
									{
										idsInRules.Add((int)val);
										seen.Add(intVal, intVal);
									}
								}
							}
						}
					}
				}

				// Create first half of list of compound conditions that could have 
				// been created from the passed in ids
				for (int i = 0; i < idsInRules.Count; i++)
				{
					// Each referenced element ID is expanded into its simple conditions and the
					// compound ones that contain them, and the results are concatenated in element
					// order.
					retval.AddRange(ConditionsWithElement(idsInRules[i], conditionElementManager));
				}
			}
			return retval;
		}

		/// <summary>
		/// Like ConditionsFromSelection, but it matches every simple condition whose referenced
		/// element has type elementTypeID instead of using the current selection.
		/// </summary>
		public static HmIDCollection ConditionsOfType(int elementTypeID, IField controlConditionID, 
			ISupportElementManager conditionElementManager) 
		{
			IField isCompoundField = conditionElementManager.SupportElementField("ConditionType");
			FilterContextCollection filterContext = new FilterContextCollection();
			filterContext.Add(isCompoundField, ComparisonOperator.EqualTo, 0);

			// Get all of the simple Rule IDs that use elements of type elementTypeID
			HmIDCollection ids = new HmIDCollection();
			using (IHmIDDelayedCollection conditionIDs = conditionElementManager.SelectElementIDs(
				new SortContextCollection(), filterContext))
			{
				IField refField = conditionElementManager.SupportElementField("ElementType_Element");
				ids = new HmIDCollection(conditionIDs.Count);
				IHmIDToObjectDictionary seen = new HmIDToObjectHashtable();

				#region Pump Station Workaround

				HmIDCollection pumpIDs = null;
				// For pump stations the candidate set is every pump of every station in the data
				// set, collected once before the scan.
				if (elementTypeID == (int)DomainElementType.PumpStationElementManager)
				{
					HmIDCollection stationIDs = conditionElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.PumpStationElementManager).ElementIDs();
					pumpIDs = new HmIDCollection(stationIDs.Count);
					for (int i = 0; i < stationIDs.Count; i++)
					{
						pumpIDs.AddRange(PumpIdsForStation(stationIDs[i], 
							conditionElementManager.DomainDataSet.FieldManager));
					}
				}

				#endregion

				for (int i = 0; i < conditionIDs.Count; i++)
				{
					object val = refField.GetValue(conditionIDs[i]);
					if (val != null && val is int)
					{
						int refID = (int)val;
						bool matches = false;

						#region Pump Station Workaround

						if (elementTypeID == (int)DomainElementType.PumpStationElementManager)
						{
							if (pumpIDs.Contains(refID))
								matches = true;
						}
						else
						{	
							// For other types, the referenced element's domain type is looked up
							// and must equal elementTypeID exactly.
							int elementID = conditionElementManager.DomainDataSet.DomainElementTypeID(refID);
							if (elementID == elementTypeID)
								matches = true;
						}

						#endregion

						// As in ConditionsFromSelection, ids holds distinct referenced element
						// IDs, which ConditionsWithElement then expands.
						if (matches && !seen.Contains(refID))
						{
							ids.Add((int)val);
							seen.Add(refID, refID);
						}
					}
				}
			}

			// Get everything (both simple and compound) 
			// that refers to these simplerule ids.
			HmIDCollection retval = new HmIDCollection(ids.Count);
			for (int i = 0; i < ids.Count; i++)
			{
				retval.AddRange(ConditionsWithElement(ids[i], conditionElementManager));
			}

			return retval;
		}

		/// <summary>
		/// Action counterpart of ConditionsFromSelection, using ControlActionType to pick simple
		/// actions and SimpleActionType_Element as the element reference; the same null-selection
		/// and duplicate-type rules apply.
		/// </summary>
		public static HmIDCollection ActionsFromSelection(IFeatureManager featureManager,
			IDomainProject project, IField controlActionID, 
			ISupportElementManager actionElementManager, 
			int[] validElementTypeIDs) 
		{
			IDictionary<int, int> validTypes = new Dictionary<int, int>(validElementTypeIDs.Length);
			for (int i = 0; i < validElementTypeIDs.Length; i++)
			{
				validTypes.Add(validElementTypeIDs[i], validElementTypeIDs[i]);
			}

			ElementIdentifier[] selectedElementIdentifiers = null;
			featureManager.GetSelectedElementIdentifiers(project, out selectedElementIdentifiers);
			HmIDCollection retval = new HmIDCollection();

			if (selectedElementIdentifiers != null)
			{
				// Show only simple control rules.
				IField isCompoundField = actionElementManager.SupportElementField("ControlActionType");
				FilterContextCollection filterContext = new FilterContextCollection();
				filterContext.Add(isCompoundField, ComparisonOperator.EqualTo, 0);

				HmIDCollection idsInRule = new HmIDCollection();
				using (IHmIDDelayedCollection actionIDs = actionElementManager.SelectElementIDs(
						new SortContextCollection(), filterContext))
				{
					IField refField = actionElementManager.SupportElementField("SimpleActionType_Element");
					idsInRule = new HmIDCollection(actionIDs.Count);

					IHmIDToObjectDictionary seen = new HmIDToObjectHashtable();
					for (int i = 0; i < selectedElementIdentifiers.Length; i++)
					{
						ElementIdentifier ei = selectedElementIdentifiers[i];
						if (validTypes.ContainsKey(ei.ElementTypeID))
						{
							#region Pump Station Workaround

							HmIDCollection pumpIDs = null;
							// Pump stations match actions that reference any pump whose station
							// reference is this station.
							if (ei.ElementTypeID == (int)DomainElementType.PumpStationElementManager)
							{
								pumpIDs = new HmIDCollection();
								pumpIDs.AddRange(PumpIdsForStation(ei.ID,
									actionElementManager.DomainDataSet.FieldManager));
							}

							#endregion

							// Find Simple ControlAction that corresponds to element i and add it to idsInRule.
							for (int j = 0; j < actionIDs.Count; j++)
							{
								object val = refField.GetValue(actionIDs[j]);
								if (val != null && val is int)
								{
									int intVal = (int)val;

									#region Pump Station Workaround

									bool matches = false;
									if (ei.ElementTypeID == (int)DomainElementType.PumpStationElementManager)
									{
										if (pumpIDs.Contains(intVal))
											matches = true;
									}
									else
									{
										if (intVal == ei.ID)
											matches = true;
									}

									#endregion
									// Each referenced element ID is kept once across the whole
									// selection before being expanded.
									if (matches && !seen.Contains(intVal))
									{
										idsInRule.Add((int)val);
										seen.Add(intVal, intVal);
									}
								}
							}
						}
					}
				}

				// Create first half of list of compound control actions that
				// could have been created from the passed in ids
				for (int i = 0; i < idsInRule.Count; i++)
				{
					// Each element ID is expanded into its simple actions and the compound actions
					// that contain them, and the results are concatenated.
					retval.AddRange(ActionsWithElement(idsInRule[i], actionElementManager));
				}

			}
			return retval;
		}

		/// <summary>
		/// Action counterpart of ConditionsOfType: simple actions whose referenced element has the
		/// given type, or for pump stations any pump of any station, are expanded through
		/// ActionsWithElement.
		/// </summary>
		public static HmIDCollection ActionsOfType(int elementTypeID, IField actionField, 
			ISupportElementManager actionElementManager) 
		{
			IField isCompoundField = actionElementManager.SupportElementField("ControlActionType");
			FilterContextCollection filterContext = new FilterContextCollection();
			filterContext.Add(isCompoundField, ComparisonOperator.EqualTo, 0);

			// Get all of the simple ControlAction components that are of type elementTypeID
			HmIDCollection ids = new HmIDCollection();
			using (IHmIDDelayedCollection actionIDs = actionElementManager.SelectElementIDs(
				new SortContextCollection(), filterContext))
			{
				IField refField = actionElementManager.SupportElementField("SimpleActionType_Element");
				ids = new HmIDCollection(actionIDs.Count);

				IHmIDToObjectDictionary seen = new HmIDToObjectHashtable(ids.Count);


				#region Pump Station Workaround

				HmIDCollection pumpIDs = null;
				if (elementTypeID == (int)DomainElementType.PumpStationElementManager)
				{
					// All pump station IDs are read once, and all of their pumps are gathered
					// before the actions are scanned.
					HmIDCollection stationIDs = actionElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.PumpStationElementManager).ElementIDs();
					pumpIDs = new HmIDCollection(stationIDs.Count);
					for (int i = 0; i < stationIDs.Count; i++)
					{
						pumpIDs.AddRange(PumpIdsForStation(stationIDs[i], actionElementManager.DomainDataSet.FieldManager));
					}
				}

				#endregion
				for (int i = 0; i < actionIDs.Count; i++)
				{
					object val = refField.GetValue(actionIDs[i]);
					if (val != null && val is int)
					{
						int refID = (int)val;

						#region Pump Station Workaround

						bool matches = false;
						if (elementTypeID == (int)DomainElementType.PumpStationElementManager)
						{
							if (pumpIDs.Contains(refID))
								matches = true;
						}
						else
						{
							// The referenced element's domain type must equal elementTypeID for
							// the action to count.
							int elementID = actionElementManager.DomainDataSet.DomainElementTypeID(refID);
							if (elementID == elementTypeID)
								matches = true;
						}

						#endregion

						if (matches && !seen.Contains(refID))
						{
							ids.Add(refID);
							seen.Add(refID, refID);
						}
					}
				}
			}

			// Get everything (both simple and compound) 
			// that refers to these simplerule ids.
			HmIDCollection retval = new HmIDCollection(ids.Count);
			for (int i = 0; i < ids.Count; i++)
			{
				retval.AddRange(ActionsWithElement(ids[i], actionElementManager));
			}

			return retval;
		}

		/// <summary>
		/// Returns the conditions of any kind whose reference equals id, followed by the compound
		/// conditions that FilterCompositeConditions finds for that element, with duplicates
		/// removed and the first occurrence kept.
		/// </summary>
		public static HmIDCollection ConditionsWithElement(int id, ISupportElementManager manager)
		{
			if ( EnableTimings )
			{
				#region ConditionsWithElement() Timing Code - Not TransRelease
				CodeTimer = new HmCodeTimer(Path.Combine(Path.GetTempPath(), "ConditionsWithElement.log"), "ConditionsWithElement:");
				CodeTimer.Start();
				#endregion
			}

			IField refField = manager.SupportElementField("ElementType_Element");
			// The filter is raw SQL on the reference field's name; the ID is formatted with the
			// invariant culture so digits are never localized. Example: id 42 gives "<field name>
			// IN (42)".
			string filterSQL = refField.Name + " IN (" + id.ToString(CultureInfo.InvariantCulture) + ")";
			FilterContextCollection filterContext = new FilterContextCollection();
			filterContext.AdditionalFilterSQL = filterSQL;

			// The string-to-field map tells the filter which IField the name in the SQL text
			// stands for.
			filterContext.AdditionalFilterStringToFieldsMap = new Hashtable(1);
			filterContext.AdditionalFilterStringToFieldsMap[refField.Name] = refField;

			// We know we can get back here when the number of elements
			// in element is too large for the filterContexts the developers
			// created.
			HmIDCollection simpleIDs = null;
			try
			{
				// The result is cast to HmIDCollection; an exception from the select or from the
				// cast is caught below.
				simpleIDs = (HmIDCollection)
					manager.SelectElementIDs(new SortContextCollection(), filterContext);
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, typeof(UniqueValueLibrary), 
					"ConditionsWithElement", e);
				// A failed select is traced and then treated as no simple matches; the finally
				// block turns null into an empty collection, so the code below always has a list
				// to read.
				simpleIDs = null;
			}
			finally
			{
				if (simpleIDs == null)
				{
					simpleIDs = new HmIDCollection();
				}
			}

			HmIDCollection compoundIDs = FilterCompositeConditions(id, manager);
			HmIDCollection retval = new HmIDCollection(compoundIDs.Count + simpleIDs.Count);
			// The hashtable is used only as a set; the 0.0 values are never read. Simple IDs come
			// first in the result, then compound IDs not already listed.
			IHmIDToDoubleDictionary seen = new HmIDToDoubleHashtable(compoundIDs.Count + simpleIDs.Count);
			for (int i = 0; i < simpleIDs.Count; i++)
			{
				int currentID = simpleIDs[i];
				if (!seen.Contains(currentID))
				{
					seen[currentID] = 0.0;
					retval.Add(currentID);
				}
			}

			for (int i = 0; i < compoundIDs.Count; i++)
			{
				int currentID = compoundIDs[i];
				if (!seen.Contains(currentID))
				{
					seen[currentID] = 0.0;
					retval.Add(currentID);
				}
			}

			// simpleIDs is reassigned to the merged list so that the merged list is what gets
			// returned.
			simpleIDs = retval;

			if ( EnableTimings )
			{
				#region ConditionsWithElement() Timing Code - Not TransRelease
				// The timer for this call is closed and the shared slot cleared before returning.
				CodeTimer.Pause();
				CodeTimer.Log();
				CodeTimer.Flush();
				CodeTimer.Dispose();
				CodeTimer = null;
				#endregion
			}

			return simpleIDs;
		}

		/// <summary>
		/// Action counterpart of ConditionsWithElement, using SimpleActionType_Element and
		/// FilterCompositeActions.
		/// </summary>
		public static HmIDCollection ActionsWithElement(int id, ISupportElementManager manager)
		{
			if ( EnableTimings )
			{
				#region ActionsWithElement() Timing Code - Not TransRelease
				CodeTimer = new HmCodeTimer(Path.Combine(Path.GetTempPath(), "ActionsWithElement.log"), "ActionsWithElement:");
				CodeTimer.Start();
				#endregion
			}

			IField refField = manager.SupportElementField("SimpleActionType_Element");
			string filterSQL = refField.Name + " IN (" + id.ToString(CultureInfo.InvariantCulture) + ")";
			FilterContextCollection filterContext = new FilterContextCollection();
			filterContext.AdditionalFilterSQL = filterSQL;

			filterContext.AdditionalFilterStringToFieldsMap = new Hashtable(1);
			filterContext.AdditionalFilterStringToFieldsMap[refField.Name] = refField;

			HmIDCollection simpleIDs = null;
			try
			{
				simpleIDs = (HmIDCollection)
					manager.SelectElementIDs(new SortContextCollection(), filterContext);
			}
			catch (Exception e)
			{
				// If the select or the cast throws, the assignment never completes, so simpleIDs
				// is still null and the finally block replaces it with an empty collection.
				TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, typeof(UniqueValueLibrary),
					"ActionsWithElement", e);
			}
			finally
			{
				if (simpleIDs == null)
				{
					simpleIDs = new HmIDCollection();
				}
			}

			HmIDCollection compoundIDs = FilterCompositeActions(id, manager);
			// The merge keeps simple IDs first, then compound IDs, each distinct ID once.
			HmIDCollection retval = new HmIDCollection(simpleIDs.Count + compoundIDs.Count);
			IHmIDToDoubleDictionary seen = new HmIDToDoubleHashtable(compoundIDs.Count + simpleIDs.Count);
			for (int i = 0; i < simpleIDs.Count; i++)
			{
				int currentID = simpleIDs[i];
				if (!seen.Contains(currentID))
				{
					seen[currentID] = 0.0;
					retval.Add(currentID);
				}
			}

			for (int i = 0; i < compoundIDs.Count; i++)
			{
				int currentID = compoundIDs[i];
				if (!seen.Contains(currentID))
				{
					seen[currentID] = 0.0;
					retval.Add(currentID);
				}
			}

			simpleIDs = retval;

			if ( EnableTimings )
			{
				#region ActionsWithElement() Timing Code - Not TransRelease
				CodeTimer.Pause();
				CodeTimer.Log();
				CodeTimer.Flush();
				CodeTimer.Dispose();
				CodeTimer = null;
				#endregion
			}

			return simpleIDs;
		}

		// This is incredibly hacky and brittle, but what are you going to do?
		public static HmIDCollection PumpIdsForStation(int stationID, IFieldManager fieldManager)
		{
			HmIDCollection retval;
			// The field's values map each pump's element ID to the ID of the station it belongs
			// to.
			IField relField = fieldManager.DomainElementField("Physical_PumpStation", 4, 59); //pumpStationRef
			IDictionary dict = relField.GetValues();
			retval = new HmIDCollection(dict.Count);

			// Keys whose value is the given station are collected; entries with non-int values are
			// skipped. Each key is cast to int, so the map's keys must be ints.
			foreach (DictionaryEntry pair in dict)
			{
				if (pair.Value is int && (int)pair.Value == stationID)
					retval.Add((int)pair.Key);
			}

			return retval;
		}
		#endregion

		#endregion
		#region Properties

		/// <summary>
		/// Static switch shared by all callers; it is off by default because its backing field
		/// starts as false. It affects GetChoicesFor, ConditionsWithElement and ActionsWithElement.
		/// </summary>
		public static bool EnableTimings
		{
			get { return m_boolEnableTimings; }
			set { m_boolEnableTimings = value; }
		}

		#endregion
		#region Private Methods

		private static HmIDCollection GetUniqueValuesImpl( IField field, IDomainDataSet domainDataSet )
		{
			return GetUniqueValuesImpl( field, null, domainDataSet );
		}

		/// <summary>
		/// Domain fields supply their own unique values; every other field is read as a value map
		/// keyed by element, either whole or limited to ids.
		/// </summary>
		private static HmIDCollection GetUniqueValuesImpl( IField field, HmIDCollection ids, IDomainDataSet domainDataSet)
		{
			if (field is IDomainField)
			{
				// Each unique value is converted with Convert.ToInt32, which throws if a value
				// cannot be converted to an int.
				HmIDCollection retval = new HmIDCollection(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<object>(((IDomainField)field).GetUniqueValues()), Convert.ToInt32)));
				// The loop walks backward so that RemoveAt does not shift the entries still to be
				// checked; values whose element does not exist are dropped.
				for (int i = retval.Count - 1; i > -1; i--)
				{
					if (!domainDataSet.Exists(retval[i]))
					{
						retval.RemoveAt(i);
					}
				}
				return retval;
			}

			IDictionary tmp = null;
			if (ids == null)
			{
				tmp = field.GetValues();
			}
			else
			{
				tmp = field.GetValues( ids );
			}
			// need to get the unique values.  We will only return values that can be converted to ints.
			// Thus simplifying the api of the model.
			if (tmp is IHmIDToObjectDictionary)
			{
				// ID-keyed maps are deduplicated with the existence check; other dictionaries go
				// through the generic path, which has no existence check.
				HmIDCollection retval = GetUniqueValuesImpl( (IHmIDToObjectDictionary)tmp, domainDataSet);
				return retval;
			}
			else
			{
				return GetCollectionFieldUniqueValues(tmp);
			}
		}

		/// <summary>
		/// Keeps each int value once, in the order first met, and only if the data set reports the
		/// ID as existing. Example: {1:10, 2:10, 3:"x", 4:DBNull, 5:11} with 11 missing gives [10]
		/// and one trace line for "x".
		/// </summary>
		private static HmIDCollection GetUniqueValuesImpl( IHmIDToObjectDictionary values, IDomainDataSet domainDataSet)
		{
			IHmIDToObjectDictionary seen = new HmIDToObjectHashtable( values.Count );
			IHmIDToObjectDictionaryEnumerator en = values.GetEnumerator();
			HmIDCollection retval = new HmIDCollection( seen.Count );
			while (en.MoveNext())
			{
				if (en.Value != null && en.Value != DBNull.Value && en.Value is int)
				{
					if (domainDataSet.Exists((int)en.Value) && !seen.Contains((int)en.Value))
					{
						seen[(int)en.Value] = (int)en.Value;
						retval.Add((int)en.Value);
					}
				}
				else if (en.Value != null && en.Value != DBNull.Value )
				{
					// Non-null, non-DBNull values that are not ints are written to the trace and
					// left out of the result.
					TraceLibrary.WriteLine( TraceLibrary.CurrentTraceLevel, typeof(UniqueValueLibrary), 
						"GetUniqueValuesImpl", "Value:  " + en.Value.ToString() );
				}
			}
			return retval;
		}

		/// <summary>
		/// Same first-seen deduplication of int values for any IDictionary, without the existence
		/// check and without tracing skipped values.
		/// </summary>
		private static HmIDCollection GetCollectionFieldUniqueValues( IDictionary values )
		{
			IHmIDToObjectDictionary seen = new HmIDToObjectHashtable( values.Count );
			IDictionaryEnumerator en = values.GetEnumerator();
			HmIDCollection retval = new HmIDCollection( seen.Count );
			while (en.MoveNext())
			{
				if (en.Value != null && en.Value != DBNull.Value && en.Value is int)
				{
					if (!seen.Contains((int)en.Value))
					{
						seen[(int)en.Value] = (int)en.Value;
						retval.Add((int)en.Value);
					}
				}
			}
			return retval;
		}
		
		// Returns the array of ids of rules that are compound and contain
		// a reference to the passed in element.
		private static HmIDCollection FilterCompositeConditions(
			int conditionElementID, ISupportElementManager manager) 
		{
			// Create a FilterContext to get the simple ControlActions.
			IField isCompoundField = manager.SupportElementField("ConditionType");
			// First step: select the simple conditions (ConditionType 0) whose element reference
			// is conditionElementID; the filter map covers both names used in the SQL.
			IField typeField = manager.SupportElementField("ElementType_Element");
			IDictionary filterFieldMap = new Hashtable(2);
			filterFieldMap[isCompoundField.Name] = isCompoundField;
			filterFieldMap[typeField.Name] = typeField;
			string filterSql = string.Empty;
			filterSql += isCompoundField.Name + " = 0 AND ";
			filterSql += (typeField.Name + 
				" IN (" + conditionElementID.ToString(CultureInfo.InvariantCulture) + ")");
			FilterContextCollection filterContext = new FilterContextCollection();
			filterContext.AdditionalFilterSQL = filterSql;
			filterContext.AdditionalFilterStringToFieldsMap = filterFieldMap;

			using (IHmIDDelayedCollection ids = manager.SelectElementIDs(
				new SortContextCollection(), filterContext))
			{
				if (ids.Count > 0)
				{
					// Create a filterContext based on the ids that were just returned
					// that will tell us the ids of the compound ControlActions those 
					// simple ControlActions are part of.  Since simple ControlActions
					// can be part of an unlimited number of compound ControlActions,
					// it all must start with a Simple ControlAction.  The compound
					// ControlAction could be nested in another one, hence this SQL
					// statement.
					filterSql = string.Empty;
					filterFieldMap.Clear();
					ICrossElementFieldListManager xflm = 
						manager.CrossElementFieldListManager(
							"ControlConditionCollection", new SortContextCollection(),
							new FilterContextCollection());
					IField colel = xflm.Field("ControlConditionCollection_ControlCondition");
					filterFieldMap[colel.Name] = colel;
					// Builds the IN list by writing every ID but the last with a trailing comma
					// and then the last one, which is why it needs Count > 0. Example: ids [3,8]
					// give "<name> IN (3,8)".
					filterSql += colel.Name + " IN (";
					for (int i = 0; i < ids.Count - 1; i++)
					{
						filterSql += ids[i].ToString(CultureInfo.InvariantCulture) + ",";
					}
					filterSql += ids[ids.Count - 1].ToString(CultureInfo.InvariantCulture);
					filterSql += ")";

					//Perform the select
					filterContext.Clear();
					filterContext.AdditionalFilterSQL = filterSql;
					filterContext.AdditionalFilterStringToFieldsMap = filterFieldMap;
					xflm.Reload(new SortContextCollection(), filterContext);
					// ElementID holds the owning condition of each collection entry; each owner is
					// kept once.
					IField elementIDF = xflm.Field( "ElementID" );
					IHmIDToObjectDictionary seen = new HmIDToObjectHashtable( xflm.Count );
					HmIDCollection retval = new HmIDCollection( xflm.Count );
					for (int i = 0; i < xflm.Count; i++)
					{
						int id = (int)elementIDF.GetValue( i );
						if (!seen.Contains( id ))
						{
							seen[id] = id;
							retval.Add( id );
						}
					}
					// This time we want the Compound ControlActions
					filterContext = new FilterContextCollection();
					// Last step: among those owners, only the ones with ConditionType 1 are
					// returned.
					filterContext.Add(isCompoundField, ComparisonOperator.EqualTo, 1);
					filterContext.IdsToFilter = retval;
					retval = (HmIDCollection)manager.SelectElementIDs(
						new SortContextCollection(), filterContext);
					return retval;
				}
			}
			// When no simple condition references the element, the result is an empty collection.
			return new HmIDCollection();
		}

		// Returns the array of ids of rules that are compound and contain
		// a reference to the passed in element.
		private static HmIDCollection FilterCompositeActions(
			int actionElementID, ISupportElementManager manager) 
		{
			// Create a FilterContext to get the simple ControlActions.
			IField isCompoundField = manager.SupportElementField("ControlActionType");
			// The same three steps as FilterCompositeConditions, applied to ControlActionType,
			// SimpleActionType_Element and the ActionCollection cross-element list.
			IField typeField = manager.SupportElementField("SimpleActionType_Element");
			IDictionary filterFieldMap = new Hashtable(2);
			filterFieldMap[isCompoundField.Name] = isCompoundField;
			filterFieldMap[typeField.Name] = typeField;
			string filterSql = string.Empty;
			filterSql += isCompoundField.Name + " = 0 AND ";
			filterSql += (typeField.Name + 
				" IN (" + actionElementID.ToString(CultureInfo.InvariantCulture) + ")");
			FilterContextCollection filterContext = new FilterContextCollection();
			filterContext.AdditionalFilterSQL = filterSql;
			filterContext.AdditionalFilterStringToFieldsMap = filterFieldMap;

			using (IHmIDDelayedCollection ids = manager.SelectElementIDs(
				new SortContextCollection(), filterContext))
			{
				if (ids.Count > 0)
				{
					// Create a filterContext based on the ids that were just returned
					// that will tell us the ids of the compound ControlActions those 
					// simple ControlActions are part of.  Since simple ControlActions
					// can be part of an unlimited number of compound ControlActions,
					// it all must start with a Simple ControlAction.  The compound
					// ControlAction could be nested in another one, hence this SQL
					// statement.
					filterSql = string.Empty;
					filterFieldMap.Clear();
					ICrossElementFieldListManager xflm = 
						manager.CrossElementFieldListManager(
							"ActionCollection", new SortContextCollection(),
							new FilterContextCollection());
					IField colel = xflm.Field("ActionCollection_ControlAction");
					filterFieldMap[colel.Name] = colel;
					// The IN list is built as in FilterCompositeConditions, every ID but the last
					// followed by a comma.
					filterSql += colel.Name + " IN (";
					for (int i = 0; i < ids.Count - 1; i++)
					{
						filterSql += ids[i].ToString() + ",";
					}
					filterSql += ids[ids.Count - 1].ToString();
					filterSql += ")";

					//Perform the select
					filterContext.Clear();
					filterContext.AdditionalFilterSQL = filterSql;
					filterContext.AdditionalFilterStringToFieldsMap = filterFieldMap;
					xflm.Reload(new SortContextCollection(), filterContext);
					// Each owning action ID from the collection entries is kept once, then reduced
					// to compound actions (ControlActionType 1).
					IField elementIDF = xflm.Field( "ElementID" );
					IHmIDToObjectDictionary seen = DictionaryLibrary.NewHmIDToObjectDictionary( xflm.Count );
					HmIDCollection retval = new HmIDCollection( xflm.Count );
					for (int i = 0; i < xflm.Count; i++)
					{
						int id = (int)elementIDF.GetValue( i );
						if (!seen.Contains( id ))
						{
							seen[id] = id;
							retval.Add( id );
						}
					}
					// This time we want the Compound ControlActions
					filterContext = new FilterContextCollection();
					filterContext.Add(isCompoundField, ComparisonOperator.EqualTo, 1);
					filterContext.IdsToFilter = retval;
					retval = (HmIDCollection)manager.SelectElementIDs(
						new SortContextCollection(), filterContext);
					return retval;
				}
			}
			return new HmIDCollection();
		}

		private static HmIDCollection ActionIDsForElementIDs(
			HmIDCollection ids, IHmIDToObjectDictionary simpleActions, 
			ICrossElementFieldListManager xflm, ISupportElementManager manager)
		{
			Stack stack = new Stack(ids);
			HmIDCollection retval = new HmIDCollection(manager.Count);
			IHmIDToDoubleDictionary emptyHash = new HmIDToDoubleHashtable(manager.Count);
			while (stack.Count > 0)
			{
				int id = (int)stack.Pop();
				if (!simpleActions.Contains(id) && !emptyHash.Contains(id))
				{
					retval.Add(id);
					emptyHash[id] = 0.0;
				}
				HmIDCollection referencedIDs = GetReferencedActionIDs(id, xflm);
				for (int j = 0; j < referencedIDs.Count; j++)
				{
					if (!simpleActions.Contains(id) && !emptyHash.Contains(id))
					{
						retval.Add(id);
						emptyHash[id] = 0.0;
						stack.Push(referencedIDs[j]);
					}
				}
			}
			return retval;
		}

		private static HmIDCollection GetReferencedActionIDs(int actionID, 
			ICrossElementFieldListManager xflm)
		{
			// Get the cross element field list manager
			IField elementList = xflm.Field("ActionCollection_ControlAction");
			// Create a filterContext based on the ids that were just returned
			// that will tell us the ids of the compound ControlActions those 
			// simple ControlActions are part of.  Since simple ControlActions
			// can be part of an unlimited number of compound ControlActions,
			// it all must start with a Simple ControlAction.  The compound
			// ControlAction could be nested in another one, hence this SQL
			// statement.
			FilterContextCollection filterContext = new FilterContextCollection();
			string filterSql = elementList.Name + " IN (" +
				actionID.ToString(CultureInfo.InvariantCulture) + ")";
			IDictionary filterFieldMap = new Hashtable(1);
			filterFieldMap[elementList.Name] = elementList;

			filterContext.AdditionalFilterSQL = filterSql;
			filterContext.AdditionalFilterStringToFieldsMap = filterFieldMap;

			//Perform the select
			xflm.Reload(new SortContextCollection(), filterContext);
			IField elementIDF = xflm.Field("ElementID");
			HmIDCollection retval = new HmIDCollection(xflm.Count);
			for (int i = 0; i < xflm.Count; i++)
			{
				if ((int)elementIDF.GetValue(i) != actionID)
				{
					retval.Add((int)elementIDF.GetValue(i));
				}
			}

			return retval;
		}

		#region Timing Code - Not TransRelease
		/// <summary>
		/// One static slot shared by all timed methods; each timed method creates the timer on
		/// entry and clears it to null when it finishes.
		/// </summary>
		private static HmCodeTimer CodeTimer
		{
			get { return m_codeTimer; }
			set { m_codeTimer = value; }
		}
		#endregion

		#endregion

		#region Private instance variables
		/// <summary>
		/// Backing field for EnableTimings; it starts as false, so timing is off until a caller
		/// sets it.
		/// </summary>
		private static bool m_boolEnableTimings;
		
		#region Timing Code - Not TransRelease
		/// <summary>
		/// Holds the timer for the timed call currently in progress, or null when no timed call is
		/// running.
		/// </summary>
		private static HmCodeTimer m_codeTimer;
		#endregion
		
		#endregion
	}
}
