/*
 * Adapts a domain data set's elements, scenarios, observed data and time series into graph field
 * definitions and series models for one graph element. The selection-based Update overloads
 * rebuild or patch dictionaries keyed by element type ID, with -1 for scenarios, that map to
 * available elements, checked elements, checked fields and managers. The five-argument Update then
 * stores them in the GraphElement and drops unknown scenario IDs. SetUpFieldDefinitions gives each
 * numeric formatter an axis, and SetUpSeries builds series only for formatters that got one, so
 * the field-definition pass must run before the series pass. Subclasses supply engine names, the
 * field-definition and series factories, and the default fields.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// Summary description for DomainGraphModel.
	/// </summary>
	public abstract class DomainGraphModel : GraphModelBase
	{
		/// <summary>
		/// Extra value axes are numbered from this value upward: each new formatter gets this value
		/// plus the number of formatters already mapped. Indices must stay below 10, so at most
		/// five formatters get an axis, numbered 5 to 9.
		/// </summary>
		protected const int MAX_GRAPH_AXIS_COUNT = 5;

		/// <summary>
		/// Every lookup of elements, scenarios and managers goes through this reference, which
		/// UpdateDomainDataSet can replace.
		/// </summary>
		private IDomainDataSet domainDataSet;
		/// <summary>
		/// Holds the graph state that Update reads and writes back: selections, checked elements
		/// and fields, and chart type.
		/// </summary>
		private GraphElement graphElement;
		/// <summary>
		/// Labels of formatters that found no free axis slot; ResetExcludedAxes replaces this list
		/// at the start of each field-definition pass.
		/// </summary>
		private IList m_excludedFormattersAxisLabels;
		/// <summary>
		/// Maps formatter name to the number of checked fields using it across the checked
		/// elements; null until the first SetUpFieldDefinitions.
		/// </summary>
		private IDictionary m_NumericFormatterToNumberOccurencesMap;
		/// <summary>
		/// Cached result of GetDefaultElementTypeIdFieldCollectionMap, filled the first time Update
		/// takes the full-rebuild branch.
		/// </summary>
		private IDictionary m_DefaultElementTypeIdFieldCollectionMap;

		/// <summary>
		/// Only the excluded-axis list is created here; the two maps stay null until the update
		/// pipeline runs.
		/// </summary>
		public DomainGraphModel(IDomainDataSet domainDataSet, GraphElement graphElement, NumericPresentationManager numericPresentationManager)
			: base(numericPresentationManager)
		{
			this.domainDataSet = domainDataSet;
			this.graphElement = graphElement;
			this.m_excludedFormattersAxisLabels = new ArrayList();
		}

		#region Public Properties

		public GraphElement GraphElement
		{
			get { return graphElement; }
			set { graphElement = value; }
		}

		/// <summary>
		/// Read from the graph element on each access; the parameterless Update passes this
		/// collection to ValidateScenarioIds, which removes entries from it in place.
		/// </summary>
		public HmIDCollection ScenarioIDs
		{
			get { return graphElement.SelectedScenarioIDs; }
		}

		/// <summary>
		/// Hashtable of element ids (keys) to domain element type ids
		/// </summary>
		public IDictionary ElementIDsDictionary
		{

			get { return graphElement.SelectedElementIDsElementTypeIDs; }
		}

		/// <summary>
		/// Returns the list held at the moment of the call; ResetExcludedAxes swaps in a new list
		/// on each pass, so a reference kept across Update stops reflecting later passes.
		/// </summary>
		public IList ExcludedAxes 
		{
			get { return m_excludedFormattersAxisLabels; }
		}

		#endregion

		#region Methods used from client

		/// <summary>
		/// Builds a bottom-axis time definition for one scenario. The engine name selects the Time
		/// result field, which the DateTime formatter formats. The scenario's largest time step is
		/// also passed, and it is 0 when the calculation options have no duration field.
		/// </summary>
		public IGraphFieldDefinition NewXAxisTimeGraphFieldDefinition(IScenario scenario)
		{
			string activeNumericEngineTypeName = GetActiveNumericalEngineTypeName(scenario);

			IResultTimeVariantField resultTimeField = NewTimeField(activeNumericEngineTypeName);

			IGraphFieldDefinition graphFieldDefinition = new TimeResultUnitizedGraphFieldDefinition(AxisType.BottomAxis,
				this, resultTimeField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DateTime)],
				GetLargestTimeStep(scenario.Id));

			return graphFieldDefinition;
		}

		/// <summary>
		/// Produces a left-axis definition that uses the field type's formatter and its display
		/// unit; a field that is not unitized yields null.
		/// </summary>
		public IGraphFieldDefinition NewYAxisGraphFieldDefinition(IField field)
		{
			if (field is IUnitizedField)
			{
				IUnitizedField unitizedField = (IUnitizedField)field;

				NumericFormatter numericFormatter = NumericFormatterFor(unitizedField);

				IGraphFieldDefinition graphFieldDefinition = NewGraphFieldDefinition(AxisType.LeftAxis,
					(IUnitizedField)field, numericFormatter, numericFormatter.DisplayUnit);

				return graphFieldDefinition;
			}

			return null;
		}

		/// <summary>
		/// Packs the two definitions in x-then-y order and casts field to IUnitizedField before
		/// calling the abstract factory, so the field must be unitized.
		/// </summary>
		public IGraphSeriesModel NewGraphSeriesModel(IScenario scenario, IField field, IModelingElement modelingElement, IGraphFieldDefinition fdX, IGraphFieldDefinition fdY)
		{
			IGraphFieldDefinition[] fieldDefs = { fdX, fdY };

			return NewGraphSeriesModel(scenario, modelingElement, (IUnitizedField)field, fieldDefs);
		}

		/// <summary>
		/// Each map entry is an ArrayList whose item 0 lists element names and whose item 1 lists
		/// field names; only the first name of each list is used. Example: an entry
		/// [["A","B"],["F"]] resolves to ResultField("A","F").
		/// </summary>
		public IField GetDefaultGraphField(int elementTypeID, IDomainElementManager domainElementManager, 
			GraphDefaultsManager agraphDefaultsManager)
		{
			IDictionary typeMap = agraphDefaultsManager.ElementTypeToFieldNamesMap;

			ArrayList keyValues = (ArrayList)typeMap[elementTypeID];

			ArrayList elementNames = (ArrayList)keyValues[0];
			ArrayList fieldNames = (ArrayList)keyValues[1];

			string elementName = elementNames[0].ToString();
			string fieldName = fieldNames[0].ToString();
			

			IField defaultGraphField = domainElementManager.ResultField(elementName, fieldName);
			return defaultGraphField;
		}

		/// <summary>
		/// Public wrapper over the protected lookup; fields that are not domain fields give null.
		/// </summary>
		public NumericFormatter NewNumericFromatterFor(IUnitizedField field)
		{
			return NumericFormatterFor(field);
		}

		/// <summary>
		/// Re-runs the pipeline with the dictionaries already stored in the graph element, without
		/// recomputing the selection.
		/// </summary>
		public void Update()
		{
			Update(ScenarioIDs, graphElement.AvailableElements, graphElement.CheckedElements,
				graphElement.CheckedFields, graphElement.ElementManagers);
		}

		/// <summary>
		/// Returns the <see cref="IGraphSeriesModel"/> for the scenario. 
		/// </summary>
		/// <param name="scenarioID">Active scenario id</param>
		/// <returns>The graph series model.</returns>
		public IGraphSeriesModel GetGraphSeriesModelForScenarioID(int scenarioID)
		{
			// Returns the first scenario-based series whose ScenarioID matches. Other kinds of
			// series, such as observed or time-series data, are skipped, and null means no match.
			GraphSeriesModelCollection.IModelingElementCollectionEnumerator enumerator = GraphSeriesModels.GetEnumerator();
			while (enumerator.MoveNext())
			{
				IGraphSeriesModel model = enumerator.Current;
				if (model is ScenarioGraphSeriesModelBase && scenarioID == ((ScenarioGraphSeriesModelBase)model).ScenarioID)
				{
					return model;
				}
			}

			return null;
		}

		/// <summary>
		/// No preloaded checked elements and no previously selected IDs, so every selected element
		/// that still exists ends up checked.
		/// </summary>
		public void Update(IDictionary selectedElementIDsElementTypeIDs)
		{
			Update(selectedElementIDsElementTypeIDs, null, null);
		}

		/// <summary>
		/// selectedElementIDsElementTypeIDs maps element ID to domain element type ID. An element
		/// whose ID is in previouslySelectedElementIDs becomes available but not checked, while
		/// previouslyCheckedElements are preloaded as checked on a full rebuild.
		/// </summary>
		public void Update(IDictionary selectedElementIDsElementTypeIDs, ArrayList previouslyCheckedElements,
			HmIDCollection previouslySelectedElementIDs)
		{
			//local copies of the graph elements for the consumers of graph model adapter need to be updated nomatter the graph is updated or not.
			HmIDCollection selectedScenarioIDs = graphElement.SelectedScenarioIDs;
			IDictionary availableElements = graphElement.AvailableElements;
			IDictionary checkedElements = graphElement.CheckedElements;
			IDictionary checkedFields = graphElement.CheckedFields;
			IDictionary elementManagers = graphElement.ElementManagers;

			// Drops elements no longer in the data set from the stored dictionaries before either
			// branch reads them.
			FilterDeletedGraphElements(availableElements);
			FilterDeletedGraphElements(checkedElements);

			// On the first build the dictionaries are created from scratch. Later calls patch them
			// only when the selection changed; otherwise the stored dictionaries pass through
			// unchanged.
			if (!graphElement.Updated)
			{
				LazyInitializeDefaultFields();
				// A scatter graph with no element type yet adopts the type of whichever entry the
				// dictionary enumerates first; this relies on the selection holding at least one
				// entry.
				if (graphElement.ChartType == ChartType.Scatter && graphElement.ElementTypeId <= 0)
				{
					IDictionaryEnumerator enumerator = selectedElementIDsElementTypeIDs.GetEnumerator();
					enumerator.MoveNext();
					graphElement.ElementTypeId = (int)enumerator.Value;
				}

				graphElement.SelectedElementIDsElementTypeIDs = selectedElementIDsElementTypeIDs;

				// Fresh dictionaries replace the stored ones. They are keyed by domain element
				// type ID, with -1 reserved for scenarios.
				availableElements = new Hashtable();
				checkedElements = new Hashtable();

				if (previouslyCheckedElements != null && previouslyCheckedElements.Count > 0)
				{
					//load these elements first into the checked elements so that other time that graph is acceesed, it never comes here.
					//Do not load it calculate the checkedfields or checkedexisting elements.
					foreach (DomainElementBase domainElement in previouslyCheckedElements)
					{
						if (!checkedElements.Contains(domainElement.DomainElementTypeID))
						{
							checkedElements.Add(domainElement.DomainElementTypeID, new ArrayList());
						}

						((ArrayList)checkedElements[domainElement.DomainElementTypeID]).Add(domainElement);
					}
				}

				checkedFields = new Hashtable();
				elementManagers = new Hashtable();
				IDictionaryEnumerator enumer = selectedElementIDsElementTypeIDs.GetEnumerator();
				while (enumer.MoveNext())
				{
					int domainElementTypeID = (int)enumer.Value;
					int elementID = (int)enumer.Key;

					if (domainDataSet.Exists(elementID))
					//always validate for existence.
					{
						// An ID that is also a scenario is forced to type -1, so it follows the
						// scenario branch whatever type the caller gave.
						if (domainDataSet.ScenarioManager.Exists(elementID))
						{
							domainElementTypeID = -1;
						}

						if (domainElementTypeID > -1)
						{
							IDomainElementManager domainElementmanager = domainDataSet.DomainElementManager(domainElementTypeID);

							// checkedFields marks a type as already seen: the first element of
							// each type creates its available list, field collection and manager
							// entry together.
							if (!checkedFields.Contains(domainElementTypeID))
							{
								availableElements[domainElementTypeID] = new ArrayList();
								checkedFields[domainElementTypeID] = GetFieldCollection(domainElementmanager);
								elementManagers[domainElementTypeID] = domainElementmanager;
							}

							// The element is always added to the available list, and it is also
							// checked unless previouslySelectedElementIDs contains it.
							IModelingElement t = domainElementmanager.Element(elementID);
							((IList)availableElements[domainElementTypeID]).Add(t);

							if ((previouslySelectedElementIDs == null) || (!previouslySelectedElementIDs.Contains(t.Id)))
							{
								if (!checkedElements.Contains(domainElementTypeID))
								{
									checkedElements.Add(domainElementTypeID, new ArrayList());
								}

								((IList)checkedElements[domainElementTypeID]).Add(t);
							}
						}
						else
						{
							//a scenario
							IScenarioManager domainElementmanager = domainDataSet.ScenarioManager;

							// Scenario entries are always checked, whatever
							// previouslySelectedElementIDs holds.
							if (!checkedFields.Contains(domainElementTypeID))
							{
								availableElements[domainElementTypeID] = new ArrayList();
								checkedElements[domainElementTypeID] = new ArrayList();
								checkedFields[domainElementTypeID] = GetFieldCollection(domainElementmanager);
								elementManagers[domainElementTypeID] = domainElementmanager;
							}

							IModelingElement t = domainElementmanager.Element(elementID);
							((IList)availableElements[domainElementTypeID]).Add(t);
							((IList)checkedElements[domainElementTypeID]).Add(t);
						}
					}
				}

				// After a full rebuild the graph shows only the currently active scenario, and any
				// earlier scenario choice is discarded.
				selectedScenarioIDs = new HmIDCollection(new int[] { domainDataSet.ScenarioManager.ActiveScenarioID });
			}
			else if (graphElement.SelectedElementsUpdated)
			{
				//first delete all elements not in selectedelementidselementtypeids but in availableelements
				IDictionaryEnumerator enumer = availableElements.GetEnumerator();

				// This map actually records the elements to keep: every available element that is
				// still selected, by ID, mapped to its type. The next loop adds only the IDs not
				// found here.
				IDictionary sceneToDelete = new Hashtable();
				while (enumer.MoveNext())
				{
					int domainElementTypeID = (int)enumer.Key;
					IList domainElements = (IList)enumer.Value;
					for (int z = 0; z < domainElements.Count; z++)
					{
						int elementID = ((IModelingElement)domainElements[z]).Id;
						if (selectedElementIDsElementTypeIDs.Contains(elementID))
						{
							sceneToDelete[elementID] = domainElementTypeID;
						}
						else
						{
							// RemoveAt shifts later items down, so z is stepped back to test the
							// same index again. Example: [a,b,c] with b deselected becomes [a,c],
							// and z stays at 1 to test c. Only the available lists are pruned in
							// this branch.
							domainElements.RemoveAt(z);
							z--;
						}
					}
				}

				//add extra elements to the availableelements and checkedelements
				enumer = selectedElementIDsElementTypeIDs.GetEnumerator();
				while (enumer.MoveNext())
				{
					int domainElementTypeID = (int)enumer.Value;
					int elementID = (int)enumer.Key;

					IModelingElementManager elementManager = null;

					// Negative type IDs resolve to the scenario manager, which matches the -1 key
					// used for scenarios.
					if (domainElementTypeID > -1)
					{
						elementManager = domainDataSet.DomainElementManager(domainElementTypeID);
					}
					else
					{
						elementManager = domainDataSet.ScenarioManager;
					}

					if (!sceneToDelete.Contains(elementID))
					{
						// A type seen for the first time clears Updated, so the next Update takes
						// the full-rebuild branch and fills the empty field collection created
						// below.
						if (!availableElements.Contains(domainElementTypeID))
						{
							availableElements[domainElementTypeID] = new ArrayList();
							graphElement.Updated = false;
						}

						if (!checkedElements.Contains(domainElementTypeID))
						{
							checkedElements[domainElementTypeID] = new ArrayList();
							graphElement.Updated = false;
						}

						if (!checkedFields.Contains(domainElementTypeID))
						{
							checkedFields[domainElementTypeID] = new FieldCollection();
							graphElement.Updated = false; ////set updated to false so that the checked elements are recalculated.
						}

						if (!elementManagers.Contains(domainElementTypeID))
						{
							elementManagers[domainElementTypeID] = elementManager;
							graphElement.Updated = false; ////set updated to false so that the checked elements are recalculated.
						}

						IModelingElement modelingElement = elementManager.Element(elementID);

						((IList)availableElements[domainElementTypeID]).Add(modelingElement);
						// The same rule as the full rebuild applies: an element in
						// previouslySelectedElementIDs stays unchecked.
						if ((previouslySelectedElementIDs == null) || (!previouslySelectedElementIDs.Contains(modelingElement.Id)))
						{
							if (!checkedElements.Contains(domainElementTypeID))
							{
								checkedElements.Add(domainElementTypeID, new ArrayList());
							}

							((IList)checkedElements[domainElementTypeID]).Add(modelingElement);
						}
					}
				}
			}

			// Stored before the final overload runs; that overload stores every dictionary in the
			// graph element again through UpdateOptions.
			graphElement.CheckedElements = checkedElements;

			Update(selectedScenarioIDs, availableElements,
				checkedElements, checkedFields, elementManagers);
		}

		public virtual void Update(HmIDCollection selectedScenarioIDs, IDictionary selectedElements,
			IDictionary checkedElements, IDictionary selectedFields, IDictionary elementManagers)
		{
			// Storing comes first because later steps read checked elements, fields and scenario
			// IDs back from the graph element, not from these arguments.
			graphElement.UpdateOptions(selectedScenarioIDs, selectedElements,
				checkedElements, selectedFields, elementManagers);

			// Removes, in place, any scenario IDs that no longer exist from the collection passed
			// in.
			ValidateScenarioIds(selectedScenarioIDs, domainDataSet.ScenarioManager);

			// The returned map of formatter name to axis index decides which series SetUpSeries
			// may create.
			IDictionary numFormatterAxisMap = SetUpFieldDefinitions();

			SetUpSeries(numFormatterAxisMap);
		}

		/// <summary>
		/// Gets the simulation start date time.
		/// </summary>
		/// <param name="scenarioId"></param>
		/// <returns>System.DateTime</returns>
		/// <remarks>
		/// This method is made public to allow it to be consumed
		/// by Graph Wizard - StreamType Page; and Graph View - TimeForm.
		/// </remarks>
		public virtual DateTime GetSimulationStartDateTime(int scenarioId)
		{
			return ActiveEngineLibrary.GetSimulationStartDateTime(DomainDataSet, scenarioId);
		}

		public bool ExistsScenarioId(int ascenarioId)
		{
			return (DomainDataSet.ScenarioManager.Exists(ascenarioId));
		}

		/// <summary>
		/// Only swaps the reference; nothing is recomputed until the next Update.
		/// </summary>
		public void UpdateDomainDataSet(IDomainDataSet dds)
		{
			domainDataSet = dds;
		}

		public int GetActiveScenarioId()
		{
			return DomainDataSet.ScenarioManager.ActiveScenarioID;
		}

		/// <summary>
		/// Returns the first bottom-axis definition from the last field-definition pass, or null
		/// when there is none.
		/// </summary>
		public IGraphFieldDefinition GetTimeFieldDefinition()
		{
			for (int i = 0; i < FieldDefinitions.Length; i++)
			{
				if (FieldDefinitions[i].AxisType == AxisType.BottomAxis)
				{
					return FieldDefinitions[i];
				}
			}

			return null;
		}

		#endregion

		#region internal overidables

		protected abstract IGraphFieldDefinition NewGraphFieldDefinition(AxisType axisType, IUnitizedField field, NumericFormatter numericFormatter, Unit minYValueUnit);

		protected abstract string GetActiveNumericalEngineTypeName(IScenario scenario);

		protected abstract IGraphSeriesModel NewGraphSeriesModel(IScenario scenario, IModelingElement modelingElement, IUnitizedField field, IGraphFieldDefinition[] fieldDefs);

		protected abstract IDictionary GetDefaultElementTypeIdFieldCollectionMap();

		#endregion

		#region Overidables for the Graph Pipe

		#region Create new Graph Series Model.

		/// <summary>
		/// The series is built on the horizontal field, but its label names both fields as
		/// "horizontal - vertical".
		/// </summary>
		protected virtual IGraphSeriesModel NewScatterGraphSeriesModelForHorizontal(IScenario scenario, IModelingElement modelingElement, IUnitizedField horizontalField, IUnitizedField verticalField, IGraphFieldDefinition[] fieldDefs)
		{
			IGraphSeriesModel model = NewGraphSeriesModel(scenario, modelingElement, horizontalField, fieldDefs);
			model.SetLabel(GetGraphSeriesLabel(modelingElement.Label, scenario.Label, horizontalField.Label + " - " + verticalField.Label));
			return model;
		}

		/// <summary>
		/// Same as the horizontal variant, but the series is built on verticalField.
		/// </summary>
		protected virtual IGraphSeriesModel NewScatterGraphSeriesModelForVertical(IScenario scenario, IModelingElement modelingElement, IUnitizedField horizontalField, IUnitizedField verticalField, IGraphFieldDefinition[] fieldDefs)
		{
			IGraphSeriesModel model = NewGraphSeriesModel(scenario, modelingElement, verticalField, fieldDefs);
			model.SetLabel(GetGraphSeriesLabel(modelingElement.Label, scenario.Label, horizontalField.Label + " - " + verticalField.Label));
			return model;
		}

		#endregion

		#region Graph Series Model Label
		//o	The Scenario Name, and if shared, Element Name
		//o	The Scenario/Element name followed by the result field name
		//o	The result field name (shows that reactor contamination passed)
		//o	The Scenario name followed by the element result field name (I8/Reactor4_Contaminant)
		//o	The Element result name followed by the Scenario name (I8/Reactor4_Contaminant)
		//o	Element name followed by Scenario then follower by result field name (Agent Pipe 21, Current Demand)

		protected virtual string GetGraphSeriesLabel(string domainElementLabel, string scenarioLabel, string fieldLabel)
		{

			// Turns the graph element's label format into a composite format string. Each
			// occurrence of the element, scenario and field parameter names becomes {0}, {1} or
			// {2}, and string.Format then fills them in. Example: a format "E / S", where E and S
			// are the element and scenario parameter names, becomes "{0} / {1}" and yields "Pipe 1
			// / Base". Any other braces in the format must be doubled for string.Format to accept
			// it.
			string label = string.Empty;
			string format = GraphElement.SeriesLabelFormat;
			int indexofelementlabel = 0;
			int indexofscenariolabel = 0;
			int indexoffieldlabel = 0;

			// Each loop replaces one occurrence per pass and repeats until IndexOf returns -1, so
			// every repeat of a token is substituted.
			while (indexofelementlabel > -1)
			{
				indexofelementlabel = format.IndexOf(GraphSeriesLabelFormatParameterNames.ElementLabel);
				if (indexofelementlabel > -1)
				{
					format = format.Remove(indexofelementlabel, GraphSeriesLabelFormatParameterNames.ElementLabel.Length);
					format = format.Insert(indexofelementlabel, "{0}");
				}
			}
			while (indexofscenariolabel > -1)
			{
				indexofscenariolabel = format.IndexOf(GraphSeriesLabelFormatParameterNames.ScenarioLabel);
				if (indexofscenariolabel > -1)
				{
					format = format.Remove(indexofscenariolabel, GraphSeriesLabelFormatParameterNames.ScenarioLabel.Length);
					format = format.Insert(indexofscenariolabel, "{1}");
				}
			}
			while (indexoffieldlabel > -1)
			{
				indexoffieldlabel = format.IndexOf(GraphSeriesLabelFormatParameterNames.FieldLabel);
				if (indexoffieldlabel > -1)
				{
					format = format.Remove(indexoffieldlabel, GraphSeriesLabelFormatParameterNames.FieldLabel.Length);
					format = format.Insert(indexoffieldlabel, "{2}");
				}
			}

			label = string.Format(format, domainElementLabel, scenarioLabel, fieldLabel);

			return label;
		}

		#endregion

		#region Time Series Field Definitions

		/// <summary>
		/// Bottom-axis requests go to the time-from-start factory, which returns null unless
		/// overridden; every other axis gets a time-series data definition.
		/// </summary>
		protected virtual IGraphFieldDefinition NewTimeSeriesGraphFieldDefinition(AxisType axisType, IUnitizedField field, NumericFormatter numericFormatter, int timeSeriesId)
		{
			if (axisType == AxisType.BottomAxis)
			{
				return NewTimeSeriesTimeFromStartGraphFieldDefinition(axisType, field, numericFormatter, DomainDataSet, timeSeriesId);
			}
			else
			{
				return NewTimeSeriesDataGraphFieldDefinition(axisType, field, numericFormatter, timeSeriesId);
			}
		}

		#endregion 

		protected virtual IGraphFieldDefinition NewTimeSeriesTimeFromStartGraphFieldDefinition(AxisType axisType, IUnitizedField field, NumericFormatter numericFormatter, IDomainDataSet domainDataSet, int timeSeriesId)
		{
			return null;
		}

		protected virtual IGraphFieldDefinition NewTimeSeriesDataGraphFieldDefinition(AxisType axisType, IUnitizedField field, NumericFormatter numericFormatter, int timeSeriesId)
		{
			return new TimeSeriesDataGraphFieldDefinition(axisType, this, field, numericFormatter, timeSeriesId);
		}
		
		/// <summary>
		/// The overload with a paired value field serves the horizontal time axis of an
		/// observed-data series; the other overload serves the vertical value axis.
		/// </summary>
		protected virtual IGraphFieldDefinition NewObservedDataGraphFieldDefinition(AxisType axisType, IUnitizedField field, NumericFormatter numericFormatter, ObservedDataElement observedDataElement, IUnitizedField pairedValueField)
		{
			return new ObservedDataGraphFieldDefinition(axisType, this, field, numericFormatter, observedDataElement, pairedValueField);
		}

		protected virtual IGraphFieldDefinition NewObservedDataGraphFieldDefinition(AxisType axisType, IUnitizedField field, NumericFormatter numericFormatter, ObservedDataElement observedDataElement)
		{
			return new ObservedDataGraphFieldDefinition(axisType, this, field, numericFormatter, observedDataElement);
		}

		#endregion 
		
		#region New graph series model for observed data

		/// <summary>
		/// The identifier nests the observed element ID with the negated Y formatter ID, then pairs
		/// that twice with the graph element ID.
		/// </summary>
		protected virtual IGraphSeriesModel NewObservedDataGraphSeriesModel(IUnitizedField field, IGraphFieldDefinition[] fieldDefs, string label, ObservedDataElement observedDataElement)
		{
			IGraphSeriesModel model = new ObservedDataGraphSeriesModel(observedDataElement, label, GraphElement.ChartType, fieldDefs);

			Pair elementIDField = new Pair(observedDataElement.ID, -observedDataElement.YFormatterId);
			Pair elementIDFieldGraphID = new Pair(elementIDField, GraphElement.ID);

			model.Identifier = new Pair(elementIDFieldGraphID, GraphElement.ID);

			return model;
		}

		/// <summary>
		/// These are the model generated from the database.  
		/// </summary>
		/// <param name="field"></param>
		/// <param name="fieldDefs"></param>
		/// <param name="label"></param>
		/// <returns></returns>
		protected virtual IGraphSeriesModel NewTimeSeriesDataGraphSeriesModel(IUnitizedField field, IGraphFieldDefinition[] fieldDefs, string label)
		{
			IGraphSeriesModel model = new TimeSeriesGraphSeriesModel(label, GraphElement.ChartType, fieldDefs);

			// The field must be a GraphableUnitizedTimeSeriesDataField, or this cast fails.
			int timeSeriesId = ((GraphableUnitizedTimeSeriesDataField)field).TimeSeriesId;

			// The identifier nests field ID and time series ID, then pairs that result twice more
			// with the time series ID.
			Pair fieldIDTimeseriesID = new Pair(field.Id, timeSeriesId);

			Pair fieldIDTimeseriesIDGraphID = new Pair(fieldIDTimeseriesID, timeSeriesId);

			model.Identifier = new Pair(fieldIDTimeseriesIDGraphID, timeSeriesId);

			return model;
		}

		#endregion

		#region Convenience methods

		#region getters for isTopologyActive, fieldcollection, numeric formatter

		protected virtual bool GetIsTopologyActive(IScenario scenario, IModelingElement modelingElement)
		{
			// Defaults to true. A value is read only for a domain element in an existing scenario
			// whose type supports alternative type 3; the value is HMIActiveTopologyIsActive in
			// that scenario's type-3 alternative.
			bool isTopologyActive = true;

			if (scenario.Manager.Exists(scenario.Id) && modelingElement is IDomainElement)
			{
				IAlternativeManager alternativeManager = domainDataSet.AlternativeManager(3);

				int domainElementTypeId = domainDataSet.DomainElementTypeID(modelingElement.Id);

				IDomainElementType domainElementType = domainDataSet.DomainDataSetType().DomainElementType(domainElementTypeId);

				if (domainElementType.SupportsAlternativeType(3, true))
				{
					IAlternative alternative = (IAlternative)alternativeManager.Element(scenario.AlternativeID(3));
					IField isActiveTopologyField = alternative.AlternativeField("HMIActiveTopologyIsActive",
						((IDomainElement)modelingElement).DomainElementTypeID);

					isTopologyActive = (bool)isActiveTopologyField.GetValue(modelingElement.Id);
				}
			}

			return isTopologyActive;
		}

		protected virtual FieldCollection GetFieldCollection(IModelingElementManager elementManager)
		{
			// Resolves which fields to graph for one manager's element type. With no field names
			// selected and no observed data, it returns the stored or default collection directly.
			// Otherwise it builds a new collection from the names selected for the type, and falls
			// back to the default map when that list is empty. Scenario managers follow a similar
			// path under key -1.
			FieldCollection fields;
			IDictionary defaultFieldsMap;

			// Stored checked fields take priority; the manager-wide default map is used only
			// before any checked fields are stored.
			if (graphElement.CheckedFields == null)
			{
				defaultFieldsMap = new Hashtable();
				defaultFieldsMap = graphElement.GraphElementManager.DomainManagerSelectedFieldsMap;
			}
			else
			{
				defaultFieldsMap = graphElement.CheckedFields;
			}

			if (elementManager is IDomainElementManager)
			{
				int elementType;
				if ((graphElement.SelectedFieldNames == null) || (graphElement.SelectedFieldNames.Count == 0))
				{
					if ((graphElement.ObservedDataElementManager.Count == 0))
					{
						elementType = ((IDomainElementManager)elementManager).DomainElementType().Id;
						if (!defaultFieldsMap.Contains(elementType))
						{
							// A default found only in the manager map is copied into
							// CheckedFields, so later calls hit the stored entry.
							if (graphElement.GraphElementManager.DomainManagerSelectedFieldsMap.Contains(elementType))
							{
								fields = (FieldCollection)graphElement.GraphElementManager.DomainManagerSelectedFieldsMap[elementType];
								graphElement.CheckedFields.Add(elementType, fields);
							}
							else
							{
								fields = new FieldCollection();
							}
						}
						else
						{
							fields = (FieldCollection)defaultFieldsMap[elementType];
						}
						return fields;
					}
				}

				fields = new FieldCollection();

				// Gives an empty list, never null, when nothing is selected for this type.
				IList allFields = GetFieldNamesFromSelectionMap(GraphElement.SelectedFieldNames,
					((IDomainElementManager)elementManager).DomainElementType().Id);


				if ((allFields == null) || (allFields.Count == 0))
				{
					if (elementManager is IDomainElementManager)
					{
						elementType = ((IDomainElementManager)elementManager).DomainElementType().Id;

						// A missing default is copied in from the manager map before it is read.
						if (!defaultFieldsMap.Contains(elementType))
						{
							IList allFields2 = (IList)(graphElement.GraphElementManager.DomainManagerSelectedFieldsMap)[elementType];
							defaultFieldsMap.Add(elementType, allFields2); 
						}

						allFields = (IList)defaultFieldsMap[elementType];
					}
				}

				for (int j = 0;j < allFields.Count;j++)
				{
					IField field = null;
					// Default entries hold IField objects, while selection entries hold names.
					// Names are resolved through FieldNamed, and any that do not resolve are
					// dropped.
					if (allFields is FieldCollection)
					{
						field = ((FieldCollection)allFields)[j];
					}
					else
					{
						field = FieldNamed(elementManager, (string)allFields[j]);
					}

					if (field != null)
					{
						fields.Add(field);
					}
				}
			}
			else
			{
				if ((graphElement.SelectedFieldNames == null) || (graphElement.SelectedFieldNames.Count == 0))
				{
					if (graphElement.ObservedDataElementManager.Count == 0)
					{
						// Scenario defaults live under key -1; when none are stored the result is
						// an empty collection.
						fields = (defaultFieldsMap.Contains(-1)) ? (FieldCollection)defaultFieldsMap[-1]
							: new FieldCollection();
						return fields;
					}
				}

				fields = new FieldCollection();

				IList scenarioFields = GetFieldNamesFromSelectionMap(GraphElement.SelectedFieldNames, -1);
				for (int k = 0;k < scenarioFields.Count;k++)
				{
					IField field = null;
					field = FieldNamed(elementManager, (string)scenarioFields[k]);

					if (field != null)
					{
						fields.Add(field);
					}
				}
			}

			return fields;
		}


		protected virtual IList GetFieldNamesFromSelectionMap(IDictionary selectedFieldNames, int elementType)
		{
			// A type with no entry yields a new empty ArrayList instead of null.
			IList allFields = (IList)selectedFieldNames[elementType];
			if (allFields == null)
			{
				allFields = new ArrayList();
			}

			return allFields;
		}

		protected virtual IField FieldNamed(IModelingElementManager manager, string name)
		{
			// Search order: supported fields first, then supported result fields for domain
			// managers, then a time-series pseudo-field whose name is the DataTimeSeries_Data
			// prefix followed by a time series ID.
			FieldCollection fields = manager.SupportedFields();

			for (int i = 0;i < fields.Count;i++)
			{
				if (fields[i].Name.Equals(name))
				{
					return fields[i];
				}
			}

			if (manager is IDomainElementManager)
			{
				fields = ((IDomainElementManager)manager).SupportedResultFields();

				for (int i = 0;i < fields.Count;i++)
				{
					if (fields[i].Name.Equals(name))
					{
						return fields[i];
					}
				}
			}

			// Example: "DataTimeSeries_Data42" parses to 42. An unparsable suffix is logged and
			// becomes 0, which leads to a null result.
			if (name.StartsWith("DataTimeSeries_Data"))
			{
				int timeSeriesId;

				try
				{
					string s = name.Substring("DataTimeSeries_Data".Length);
					timeSeriesId = int.Parse(s, CultureInfo.InvariantCulture);
				}
				catch (Exception e)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Release, this, "FieldNamed", e);
					timeSeriesId = 0;
				}

				ISupportElementManager dataTimeSeriesManager = manager.DomainDataSet.SupportElementManager((int)SupportElementType.TimeSeriesElementManager);

				// Only positive IDs that exist in the time series manager produce a graphable
				// field.
				if ((timeSeriesId > 0) && dataTimeSeriesManager.Exists(timeSeriesId))
				{
					return NewAssociatedAttributeGraphableField(DomainDataSet, timeSeriesId);
				}
			}

			return null;
		}

		protected virtual NumericFormatter NumericFormatterFor(IUnitizedField field, IDomainElement element)
		{
			// The element argument is not used here, and the result depends on the field alone.
			return NumericFormatterFor(field);
		}

		protected virtual NumericFormatter NumericFormatterFor(IUnitizedField field)
		{
			NumericFormatter numericFormatter = null;

			// Only domain fields have a formatter, named by their field type. Every other field
			// gets null, and AddGraphFieldDefinitions skips such fields.
			if (field is IDomainField)
			{
				IDomainField domainField = (IDomainField)field;

				IFieldType fieldType = domainField.FieldType;

				numericFormatter = NumericPresentationManager[fieldType.NumericFormatterName];
			}

			return numericFormatter;
		}

		#endregion

		#region Graph Field definitions creation/lookup

		protected virtual void AddGraphFieldDefinitions(IModelingElement modelingElement, IDictionary fieldDefinitions, IDictionary numericFormatterAxis, FieldCollection fields)
		{
			for (int i = 0;i < fields.Count;i++)
			{
				IField field = fields[i];
				NumericFormatter numericFormatter = NumericFormatterFor((IUnitizedField)field);
				// Each formatter is handled once: it is skipped if it already has a definition or
				// an axis. Fields sharing a formatter therefore share one axis, whichever element
				// they belong to.
				if ((numericFormatter != null) && (fieldDefinitions[numericFormatter.Name] == null) && (numericFormatterAxis[numericFormatter.Name] == null))
				{
					// Example: with three formatters already mapped, the next one gets 5 + 3 = 8.
					// The sixth distinct formatter would get 10, so its label goes into
					// ExcludedAxes instead.
					int axisIndex = MAX_GRAPH_AXIS_COUNT + numericFormatterAxis.Count;

					if (axisIndex < 10)
					{
						// Time-series fields get their axis in AddTimeSeriesGraphFieldDefinitions,
						// so they take no slot here.
						if (!IsTimeSeriesField(field))
						{
							numericFormatterAxis[numericFormatter.Name] = axisIndex;

							IGraphFieldDefinition fieldDef = NewGraphFieldDefinition((AxisType)numericFormatterAxis[numericFormatter.Name], (IUnitizedField)field, numericFormatter, numericFormatter.DisplayUnit);

							fieldDefinitions[numericFormatter.Name] = fieldDef;
						}
					}
					else if (!ExcludedAxes.Contains(numericFormatter.Label))
					{
						ExcludedAxes.Add(numericFormatter.Label);
					}
				}
			}
		}

		protected void AddObservedDataGraphFieldDefinitions(IDictionary fieldDefinitions, IDictionary numericFormatterAxis)
		{
			NumericFormatter numericFormatter = null;

			// Applies the same axis rule as for domain fields to observed data shown as a series
			// line, using the Y field of its table as the axis field.
			for (int i = 0;i < GraphElement.ObservedDataElementManager.Count;i++)
			{
				ObservedDataElement observedDataElement = (ObservedDataElement)GraphElement.ObservedDataElementManager.ElementAt(i);

				if (observedDataElement.ShowSeriesLine)
				{
					numericFormatter = GetObservedDataNumericFormatter(observedDataElement);

					if (numericFormatter != null)
					{
						if ((fieldDefinitions[numericFormatter.Name] == null) && (numericFormatterAxis[numericFormatter.Name] == null))
						{
							int axisIndex = MAX_GRAPH_AXIS_COUNT + numericFormatterAxis.Count;

							if (axisIndex < 10)
							{
								ObservedDataTableElementManager observedDataTableElementManager = observedDataElement.ObservedDataTableElementManager;

								numericFormatterAxis[numericFormatter.Name] = axisIndex;

								IGraphFieldDefinition fieldDef = NewObservedDataGraphFieldDefinition((AxisType)numericFormatterAxis[numericFormatter.Name],
									observedDataTableElementManager.ObservedDataTableYField, numericFormatter, observedDataElement);

								fieldDefinitions[numericFormatter.Name] = fieldDef;
							}
							else if (!ExcludedAxes.Contains(numericFormatter.Label))
							{
								ExcludedAxes.Add(numericFormatter.Label);
							}
						}
					}
				}
			}
		}

		protected void AddTimeSeriesGraphFieldDefinitions(IDictionary fieldDefinitions, IDictionary numericFormatterAxis)
		{
			// Scatter charts, and data set types without support element type 102, get no
			// time-series axes; SetUpTimeSeriesDataSeries applies the same guard so the two passes
			// agree.
			if (GraphElement.ChartType == ChartType.Scatter || !IsTimeSeriesSupported()) 
			{
				return;
			}

			NumericFormatter timeFieldNumericFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName
				(StandardNumericFormatters.Time_Extended)];

			ISupportElementManager timeSeriesManager =
				DomainDataSet.SupportElementManager((int)SupportElementType.TimeSeriesElementManager);

			ICollectionField dataTimeSeriesField = ( ICollectionField )timeSeriesManager.SupportElementField( "DataTimeSeries" );
			IField timeSeriesDomainElementIdField= timeSeriesManager.SupportElementField( "TimeSeries_DomainElementID" );
			IField timeSeriesDomainElementTypeIdField = timeSeriesManager.SupportElementField( "TimeSeries_DomainElementType" );

			IDictionary checkedFields = GraphElement.CheckedFields;

			foreach( DictionaryEntry de in checkedFields )
			{
				FieldCollection fields = ( FieldCollection )de.Value;

				for( int i = 0; i < fields.Count; i++ )
				{
					IGraphableUnitizedTimeSeriesDataField field = fields[ i ] as IGraphableUnitizedTimeSeriesDataField;

					if( field != null && timeSeriesManager.Exists( field.TimeSeriesId ) )
					{
						// Check if element this time series is associated with is selected for graph
						object value = timeSeriesDomainElementIdField.GetValue( field.TimeSeriesId );
						object typeValue = timeSeriesDomainElementTypeIdField.GetValue( field.TimeSeriesId );
						// Values that are not ints read as 0, so a time series with no associated
						// element is always included.
						int domainElementId = value is int ? ( int )value : 0;
						int domainElementTypeId = typeValue is int ? ( int )typeValue : 0;

						if (domainElementId != 0 && domainElementTypeId != 0)
						{
							if (!GraphElement.IsElementSelected(domainElementTypeId, domainElementId))
							{
								continue;
							} 
						}

						// The field is refreshed before its formatter is read and its definition
						// is built.
						field.Refresh();

						int timeSeriesId = field.TimeSeriesId;
						ICollectionFieldListManager timeField = ( ICollectionFieldListManager )dataTimeSeriesField.GetValue( timeSeriesId );
						NumericFormatter numericFormatter = NumericFormatterFor( field );

						if( numericFormatter != null && fieldDefinitions[ numericFormatter.Name ] == null && numericFormatterAxis[ numericFormatter.Name ] == null )
						{
							int axisIndex = MAX_GRAPH_AXIS_COUNT + numericFormatterAxis.Count;

							if( axisIndex < 10 )
							{
								numericFormatterAxis[ numericFormatter.Name ] = axisIndex;

								IGraphFieldDefinition fieldDef =
									NewTimeSeriesGraphFieldDefinition(
										( AxisType )numericFormatterAxis[ numericFormatter.Name ], field, numericFormatter,
										timeSeriesId );
								fieldDefinitions[ numericFormatter.Name ] = fieldDef;
							}
							else if( !ExcludedAxes.Contains( numericFormatter.Label ) )
							{
								ExcludedAxes.Add( numericFormatter.Label );
							}
						}
					}
				}
			}
		}

		protected virtual void ResetExcludedAxes()
		{
			// Replaces the list instead of clearing it, so a previously returned ExcludedAxes
			// reference keeps the old labels.
			m_excludedFormattersAxisLabels = new ArrayList();
		}

		protected virtual IDictionary InitializeNumericFormatterToNumberOccurencesMap(IList elements)
		{
			// Counts, per formatter name, how many checked fields use it, summed over every
			// element, so a type's fields count once per element of that type. Example: two pipes
			// with the same two checked fields, using different formatters, give each formatter a
			// count of 2. Fields without a formatter are not counted.
			IDictionary numericFormatterToNumberOccurencesMap = new Hashtable();

			NumericFormatter numericFormatter;
			IField field;

			for (int iElement = 0;iElement < elements.Count;iElement++)
			{
				FieldCollection fields;

				IModelingElement modelingElement = (IModelingElement)elements[iElement];

				if (modelingElement is IDomainElement)
				{
					fields = GetCheckedFieldsFor(GraphElement, ((IDomainElement)modelingElement).DomainElementTypeID);
				}
				else
				{
					fields = GetCheckedFieldsFor(GraphElement, -1);
				}

				if (fields != null)
				{
					for (int iField = 0;iField < fields.Count;iField++)
					{
						field = fields[iField];
						numericFormatter = NumericFormatterFor((IUnitizedField)field);
						if (numericFormatter != null)
						{
							if (numericFormatterToNumberOccurencesMap.Contains(numericFormatter.Name))
							{
								int numberOccurences = (int)numericFormatterToNumberOccurencesMap[numericFormatter.Name];
								numericFormatterToNumberOccurencesMap[numericFormatter.Name] = ++numberOccurences;
							}
							else
							{
								numericFormatterToNumberOccurencesMap[numericFormatter.Name] = 1;
							}
						}
					}
				}
			}

			return numericFormatterToNumberOccurencesMap;
		}

		protected virtual IResultTimeVariantField NewTimeField(string activeEngineName)
		{
			// Looks up the given engine's Time result field in the HMIStandardResultRecord record;
			// the cast requires it to be time-variant.
			return (IResultTimeVariantField)domainDataSet.FieldManager.ResultField("Time",
				activeEngineName, "HMIStandardResultRecord");
		}

		protected virtual IDictionary SetUpFieldDefinitions()
		{
			// Builds every field definition for the current checked state. It adds one shared
			// "Time" bottom-axis entry for the active scenario, then axes for domain fields,
			// observed data and time series, in that order. That order decides which formatters
			// win the five axis slots.
			IList elements = graphElement.CheckedElementsList();

			IDictionary fieldDefinitions = new Hashtable();
			IDictionary numericFormatterAxis = new Hashtable();

			// Reset first, so only formatters excluded in this pass are reported.
			ResetExcludedAxes();

			IScenario graphScenario = (IScenario)DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID);
			string activeNumericEngineTypeName = GetActiveNumericalEngineTypeName(graphScenario);
			IResultTimeVariantField resultTimeField = NewTimeField(activeNumericEngineTypeName);

			// Recomputed on every pass from the current checked elements.
			NumericFormatterToNumberOccurencesMap = new Hashtable();
			NumericFormatterToNumberOccurencesMap = InitializeNumericFormatterToNumberOccurencesMap(elements);

			for (int i = 0;i < elements.Count;i++)
			{
				IModelingElement modelingElement = (IModelingElement)elements[i];
				FieldCollection fields;

				if (modelingElement is IDomainElement)
				{
					fields = GetCheckedFieldsFor(GraphElement, ((IDomainElement)modelingElement).DomainElementTypeID);
				}
				else
				{
					fields = GetCheckedFieldsFor(GraphElement, -1);
				}

				// The "Time" entry is added only when at least one element is checked.
				if (fieldDefinitions["Time"] == null)
				{
					fieldDefinitions["Time"] = new TimeResultUnitizedGraphFieldDefinition(AxisType.BottomAxis, this, resultTimeField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DateTime)],
						GetLargestTimeStep(graphScenario.Id));
				}

				AddGraphFieldDefinitions(modelingElement, fieldDefinitions, numericFormatterAxis, fields);
			}

			AddObservedDataGraphFieldDefinitions(fieldDefinitions, numericFormatterAxis);

			AddTimeSeriesGraphFieldDefinitions( fieldDefinitions, numericFormatterAxis );

			// The array follows Hashtable enumeration order, not insertion order; lookups such as
			// GetTimeFieldDefinition search by axis type rather than by position.
			IGraphFieldDefinition[] fieldDefs = new IGraphFieldDefinition[fieldDefinitions.Count];
			IDictionaryEnumerator enumer = fieldDefinitions.GetEnumerator();

			int j = 0;
			while (enumer.MoveNext())
			{
				IGraphFieldDefinition fieldDefinition = (IGraphFieldDefinition)enumer.Value;

				fieldDefs[j++] = fieldDefinition;
			}

			SetFieldDefinitions(fieldDefs);

			// Returned for SetUpSeries. It maps formatter names only to the axis indices 5 to 9,
			// not to the time axis.
			return numericFormatterAxis;
		}

		protected virtual void SetUpSeries(IDictionary numericFormatterAxis)
		{
			// Series are rebuilt from scratch on each pass: domain elements first, then observed
			// data, then time series.
			GraphSeriesModels.Clear();

			SetUpDomainElementSeries(numericFormatterAxis);

			SetUpObservedDataSeries(numericFormatterAxis);

			SetUpTimeSeriesDataSeries( numericFormatterAxis );
        }

		protected virtual FieldCollection GetCheckedFieldsFor(GraphElement graphElement,int elementTypeID)
		{
			// Null when the type has no entry or the entry is not a FieldCollection.
			return graphElement.CheckedFields[elementTypeID] as FieldCollection;
		}

		protected virtual void SetUpDomainElementSeries(IDictionary numericFormatterAxis)
		{
			IList elements = graphElement.CheckedElementsList();

			// With no checked elements, every series is cleared and nothing is built.
			if (elements == null || elements.Count == 0)
			{
				GraphSeriesModels.Clear();
				return;
			}

			// foreach domain element
			for (int i = 0;i < elements.Count;i++)
			{
				IModelingElement modelingElement = (IModelingElement)elements[i];

				// -1 marks a scenario element and matches the key used in the checked
				// dictionaries.
				int domainElementTypeID = 0;

				if (modelingElement is IDomainElement)
				{
					domainElementTypeID = ((IDomainElement)modelingElement).DomainElementTypeID;
				}
				else
				{
					domainElementTypeID = -1;
				}

				int activeScenarioID = domainDataSet.ScenarioManager.ActiveScenarioID;
				// An empty scenario list clears series already added for earlier elements and
				// stops.
				if ((ScenarioIDs == null) || (ScenarioIDs.Count == 0))
				{
					GraphSeriesModels.Clear();
					return;
				}

				// foreach scenario for domain element
				for (int iScenario = 0;iScenario < ScenarioIDs.Count;iScenario++)
				{
					IScenario scenario = null;

					// ID -1 resolves to whichever scenario is active now.
					if (ScenarioIDs[iScenario] == -1)
					{
						scenario = (IScenario)domainDataSet.ScenarioManager.Element(activeScenarioID);
					}
					else if (ScenarioIDs[iScenario] == activeScenarioID)
					{
						if (ScenarioIDs.Contains(-1))
						{
							// have graph active scenario, and current active scenario - skip shared
							continue;
						}
						else
						{
							scenario = (IScenario)domainDataSet.ScenarioManager.Element(activeScenarioID);
						}
					}
					else
					{
						// Scenarios deleted since they were selected are skipped.
						if (!domainDataSet.ScenarioManager.Exists(ScenarioIDs[iScenario]))
						{
							continue;
						}

						scenario = (IScenario)domainDataSet.ScenarioManager.Element(ScenarioIDs[iScenario]);
					}

					// Elements inactive in the scenario's topology get no series.
					if (GetIsTopologyActive(scenario, modelingElement))
					{
						string activeEngineForScenario = GetActiveNumericalEngineTypeName(scenario);

						IResultTimeVariantField timeField = NewTimeField(activeEngineForScenario);

						FieldCollection fields = null;

						if (modelingElement is IDomainElement)
						{
							fields = GetCheckedFieldsFor(GraphElement, ((IDomainElement)modelingElement).DomainElementTypeID);
						}
						else
						{
							fields = GetCheckedFieldsFor(GraphElement, -1);
						}

						// Scatter charts cast the element to IDomainElement, so they expect domain
						// elements here.
						if (GraphElement.ChartType == ChartType.Scatter)
						{
							PopulateScatterSeriesFields(scenario, domainElementTypeID, (IDomainElement)modelingElement, activeEngineForScenario, fields, timeField);
						}
						else
						{
							PopulateSeriesFields(scenario, domainElementTypeID, modelingElement, numericFormatterAxis, activeEngineForScenario, fields, timeField);
						}
					}
				}
			}

		}

		protected virtual void SetUpObservedDataSeries(IDictionary numericFormatterAxis)
		{
			ObservedDataElement observedDataElement = null;

			NumericFormatter numericFormatter = null;
			// Observed series appear only when their formatter received an axis in
			// AddObservedDataGraphFieldDefinitions. The horizontal definition uses the DateTime
			// formatter and pairs the time field with the value field.
			NumericFormatter dateTimeFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DateTime)];

			for (int i = 0;i < GraphElement.ObservedDataElementManager.Count;i++)
			{
				observedDataElement = (ObservedDataElement)GraphElement.ObservedDataElementManager.ElementAt(i);

				if (observedDataElement.ShowSeriesLine)
				{
					numericFormatter = GetObservedDataNumericFormatter(observedDataElement);

					if (numericFormatter != null && (numericFormatterAxis[numericFormatter.Name] != null))
					{
						ObservedDataTableElementManager observedDataTableElementManager = observedDataElement.ObservedDataTableElementManager;

						IUnitizedField timeField = observedDataTableElementManager.ObservedDataTableTimeField;
						IUnitizedField valueField = observedDataTableElementManager.ObservedDataTableYField;

						IGraphFieldDefinition horizontalFieldDef = NewObservedDataGraphFieldDefinition
							(AxisType.BottomAxis, timeField, dateTimeFormatter, observedDataElement, valueField);
						IGraphFieldDefinition verticalFieldDef = NewObservedDataGraphFieldDefinition(
							(AxisType)numericFormatterAxis[numericFormatter.Name], valueField, numericFormatter, observedDataElement);

						IGraphFieldDefinition[] fieldDefs = { horizontalFieldDef, verticalFieldDef };

						GraphSeriesModels.Add(NewObservedDataGraphSeriesModel(valueField, fieldDefs, observedDataElement.Label, observedDataElement));
					}
				}
			}
		}

		protected virtual void SetUpTimeSeriesDataSeries( IDictionary numericFormatterAxis )
		{
			if( GraphElement.ChartType == ChartType.Scatter || !IsTimeSeriesSupported() ) 
			{
				return;
			}

			NumericFormatter timeFieldNumericFormatter =
				NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Time_Extended )];

			ISupportElementManager timeSeriesManager =
				DomainDataSet.SupportElementManager((int)SupportElementType.TimeSeriesElementManager);

			ICollectionField dataTimeSeriesField = ( ICollectionField )timeSeriesManager.SupportElementField( "DataTimeSeries" );
			IField timeSeriesDomainElementIdField= timeSeriesManager.SupportElementField( "TimeSeries_DomainElementID" );
			IField timeSeriesDomainElementTypeIdField = timeSeriesManager.SupportElementField( "TimeSeries_DomainElementType" );

			IDictionary checkedFields = GraphElement.CheckedFields;

			foreach( DictionaryEntry de in checkedFields )
			{
				FieldCollection fields = ( FieldCollection )de.Value;

				for (int i = 0; i < fields.Count; i++)
				{
					IGraphableUnitizedTimeSeriesDataField field = fields[ i ] as IGraphableUnitizedTimeSeriesDataField;

					if( field != null && timeSeriesManager.Exists( field.TimeSeriesId ) )
					{
						// Check if element this time series is associated with is selected for graph
						object value = timeSeriesDomainElementIdField.GetValue( field.TimeSeriesId );
						object typeValue = timeSeriesDomainElementTypeIdField.GetValue( field.TimeSeriesId );
						int domainElementId = value is int ? ( int )value : 0;
						int domainElementTypeId = typeValue is int ? ( int )typeValue : 0;
						// The series label is the time series' own Label value.
						string label =
							( string )timeSeriesManager.ModelingElementField( "Label" )
							               .GetValue( field.TimeSeriesId ); 


						if (domainElementId != 0 && domainElementTypeId != 0)
						{
							if (!GraphElement.IsElementSelected(domainElementTypeId, domainElementId))
							{
								continue;
							} 
						}

						field.Refresh();

						int timeSeriesId = field.TimeSeriesId;

						ICollectionFieldListManager timeField = ( ICollectionFieldListManager )dataTimeSeriesField.GetValue( timeSeriesId );
						// Horizontal values come from the time-from-start column of the series'
						// data collection and are formatted with Time_Extended.
						IUnitizedField timeFromStartField = ( IUnitizedField )timeField.Field( "DataTimeSeries_TimeFromStart" );
						NumericFormatter numericFormatter = NumericFormatterFor( field );

						// Skips formatters that found no axis slot in the definition pass.
						if( numericFormatterAxis[ numericFormatter.Name ] == null )
						{
							continue;
						}

						IGraphFieldDefinition _horizontalFieldDef = NewTimeSeriesGraphFieldDefinition( AxisType.BottomAxis,
																									   timeFromStartField,
																									   timeFieldNumericFormatter, timeSeriesId );
						// The axis is read from the map after the check above; the field
						// definition pass only adds an axis while slots remain free.
						IGraphFieldDefinition _verticalFieldDef =
							NewTimeSeriesGraphFieldDefinition( 
									   ( AxisType )numericFormatterAxis[ numericFormatter.Name ],
									   field,	
									   numericFormatter,
									   timeSeriesId );

						IGraphFieldDefinition[] fieldDefs = { _horizontalFieldDef, _verticalFieldDef };

						GraphSeriesModels.Add( NewTimeSeriesDataGraphSeriesModel(field, fieldDefs, label ) );
					}
				}
			}
		}

		#endregion

		#region Series methods

		protected virtual IGraphFieldDefinition GraphFieldDefinitionNamed(string fieldName)
		{
			// Linear search by name over the definitions stored last; null when absent.
			for (int i = 0;i < FieldDefinitions.Length;i++)
			{
				IGraphFieldDefinition fieldDefinition = FieldDefinitions[i];
				if (fieldDefinition.Name == fieldName)
				{
					return fieldDefinition;
				}
			}

			return null;
		}

		protected virtual void ValidateScenarioIds(HmIDCollection scenarioIds, IScenarioManager scenarioManager)
		{
			// Removes IDs that are not existing scenarios but keeps -1 entries. Example: [-1, 4,
			// 9] with scenario 9 deleted becomes [-1, 4]; i is stepped back after each removal so
			// the shifted entry is checked too.
			HmIDCollection allScenarioIDs = scenarioManager.ElementIDs();

			for (int i = 0;i < scenarioIds.Count;i++)
			{
				if ((scenarioIds[i] > -1) && (!allScenarioIDs.Contains(scenarioIds[i])))
				{
					scenarioIds.RemoveAt(i);
					i--;
				}
			}
		}

		#endregion

		#region Protected Properties

		protected IDomainDataSet DomainDataSet
		{
			get { return domainDataSet; }
		}

		protected IDictionary NumericFormatterToNumberOccurencesMap
		{
			get { return m_NumericFormatterToNumberOccurencesMap; }
			set { m_NumericFormatterToNumberOccurencesMap = value; }
		}

		#endregion

		#region Properties

		protected abstract string NumericalEngineTypeName { get;}

		/// <summary>
		/// Decides whether GetLargestTimeStep reads a duration at all.
		/// </summary>
		protected abstract bool HasDurationField(int calculationOptionsId);

		protected abstract string DurationFieldName { get;}

		protected abstract string SimulationStartTimeFieldName { get;}

		protected abstract string SimulationStartDateFieldName { get;}

		#endregion

		#region Support Time

		protected virtual double GetLargestTimeStep(int scenarioId)
		{
			IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);

			// The engine named for the HmiScenarioResultRecord record selects the calculation
			// options. The result is the duration field's value, or 0 when those options have no
			// duration field.
			string activeEngineName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");

			int calculationOptionsId = scenario.CalculationOptionsID(activeEngineName);

			ICalculationOptionsManager calculationOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager(activeEngineName);

			if (!HasDurationField(calculationOptionsId))
			{
				return 0;
			}

			IUnitizedField durationField = (IUnitizedField)calculationOptionsManager.CalculationOptionsField(DurationFieldName);

			return (durationField.GetDoubleValue(calculationOptionsId));
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Gets the numeric formatter for the observed data.
		/// </summary>
		/// <param name="observedDataElement"></param>
		/// <returns></returns>
		private NumericFormatter GetObservedDataNumericFormatter(ObservedDataElement observedDataElement)
		{
			NumericFormatter numericFormatter = null;

			// Resolution order: the formatter named by YFormatter; otherwise the first one whose
			// ID equals YFormatterId; otherwise the first with the observed Y dimension and a name
			// equal to YFormatter, ignoring case. Null when none matches.
			string numericFormatterName = observedDataElement.YFormatter;

			if (NumericPresentationManager[numericFormatterName] == null)
			{
				IList allNumericFormatters = NumericPresentationManager.Elements();

				for (int i = 0;i < allNumericFormatters.Count;i++)
				{
					NumericFormatter tempNumericFormatter = (NumericFormatter)allNumericFormatters[i];

					if (tempNumericFormatter.NumericFormatterId == observedDataElement.YFormatterId)
					{
						numericFormatter = tempNumericFormatter;
						break;
					}
				}

				if (numericFormatter == null)
				{
					for (int i = 0;i < allNumericFormatters.Count;i++)
					{
						NumericFormatter tempNumericFormatter = (NumericFormatter)allNumericFormatters[i];

						if ((tempNumericFormatter.Dimension == Dimension.FromEnum(observedDataElement.YDimension)) &&
							(String.Compare(tempNumericFormatter.Name, observedDataElement.YFormatter, true, CultureInfo.InvariantCulture) == 0))
						{
							numericFormatter = tempNumericFormatter;
							break;
						}
					}
				}
			}
			else
			{
				numericFormatter = NumericPresentationManager[numericFormatterName];
			}
			return numericFormatter;
		}

		private void LazyInitializeDefaultFields()
		{
			// The default map is fetched from the subclass once and cached, but it is pushed to
			// the graph element manager on every call.
			if (m_DefaultElementTypeIdFieldCollectionMap == null)
			{
				m_DefaultElementTypeIdFieldCollectionMap = GetDefaultElementTypeIdFieldCollectionMap();
			}

			graphElement.GraphElementManager.UpdateDefaultFields(m_DefaultElementTypeIdFieldCollectionMap);
		}

		protected virtual void PopulateSeriesFields(IScenario scenario, int elementTypeID, IModelingElement modelingElement,
			IDictionary numericFormatterAxis, string activeEngineForScenario, FieldCollection fields, IResultTimeVariantField timeField)
		{
			for (int i = 0;i < fields.Count;i++)
			{
				IField techField = fields[i];
				IUnitizedField field = (IUnitizedField)techField;
				NumericFormatter numericFormatter = NumericFormatterFor(field);

				// Time-series fields are graphed by SetUpTimeSeriesDataSeries instead.
				if (IsTimeSeriesField(techField))
				{
					continue;
				}

				// Only formatters that received an axis get series. Each series gets its own
				// bottom-axis time definition, built with its scenario's largest time step.
				if (numericFormatterAxis[numericFormatter.Name] != null)
				{
					IGraphFieldDefinition timeFieldDef = new TimeResultUnitizedGraphFieldDefinition(AxisType.BottomAxis,
						this, timeField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DateTime)],
						GetLargestTimeStep(scenario.Id));

					IGraphFieldDefinition fieldDef = NewGraphFieldDefinition((AxisType)numericFormatterAxis[numericFormatter.Name], field, numericFormatter, numericFormatter.DisplayUnit);

					IGraphFieldDefinition[] fieldDefs = { timeFieldDef, fieldDef };

					GraphSeriesModels.Add(NewGraphSeriesModel(scenario, modelingElement, field, fieldDefs));
				}
			}
		}

	   protected virtual void PopulateScatterSeriesFields(IScenario scenario, int domainElementTypeID,
			IDomainElement domainElement, string activeEngineForScenario, FieldCollection fields, IResultTimeVariantField timeField)
		{
			// Only elements of the graph's chosen scatter type produce series.
			if(GraphElement.ElementTypeId==domainElementTypeID)
			{
				IGraphFieldDefinition timeFieldDef = new TimeResultUnitizedGraphFieldDefinition(AxisType.BottomAxis,
						this, timeField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)],
						GetLargestTimeStep(scenario.Id));

				// Uses at most the first two checked fields. The first gives the horizontal
				// series, and the second gives the vertical one, or the first again when only one
				// field is checked. Both definitions sit on the left axis and share one time
				// definition formatted with Time_Extended.
				if (fields.Count > 0)
				{
					IUnitizedField field = (IUnitizedField)fields[0];
					NumericFormatter numericFormatter = NumericFormatterFor(field);

					if (numericFormatter != null)
					{
						IGraphFieldDefinition fieldDef = NewGraphFieldDefinition(AxisType.LeftAxis, field, numericFormatter,
							numericFormatter.DisplayUnit);

						//Only one field is found and selected.
						IUnitizedField field2 = (fields.Count > 1) ? (IUnitizedField)fields[1] : (IUnitizedField)fields[0];
						NumericFormatter numericFormatter2 = NumericFormatterFor(field2);

						if (numericFormatter2 != null)
						{
							IGraphFieldDefinition fieldDef2 = NewGraphFieldDefinition(AxisType.LeftAxis, field2, numericFormatter2,
								numericFormatter2.DisplayUnit);

							IGraphFieldDefinition[] fieldDefs = { timeFieldDef, fieldDef };

							GraphSeriesModels.Add(NewScatterGraphSeriesModelForHorizontal(scenario, domainElement, field, field2, fieldDefs));


							IGraphFieldDefinition[] fieldDefs2 = { timeFieldDef, fieldDef2 };

							GraphSeriesModels.Add(NewScatterGraphSeriesModelForVertical(scenario, domainElement, field2, field2, fieldDefs2));
						}
					}
				}
			}
		}
		#endregion

		#region Timeseries methods

		private bool IsTimeSeriesSupported()
		{
			// When this is false, both time-series passes return at once.
			return domainDataSet.DomainDataSetType().SupportElementTypeExists( 102 );
		}

		private bool IsTimeSeriesField( IField field )
		{
			return field is IGraphableUnitizedTimeSeriesDataField;
		}

		private IField NewAssociatedAttributeGraphableField( IDomainDataSet dataSet, int timeSeriesId )
		{
			ISupportElementManager manager =
				dataSet.SupportElementManager((int)SupportElementType.TimeSeriesElementManager);

			// Builds the graphable field from the series' DataTimeSeries_Data column. It also uses
			// the result field named by the series' associated field and result record, looked up
			// in the manager of its associated element type.
			ICollectionField dataTimeSeries =  ( ICollectionField )manager.SupportElementField( "DataTimeSeries" );
			ICollectionFieldListManager dataTimeSeriesManager = ( ICollectionFieldListManager )dataTimeSeries.GetValue( timeSeriesId );
			IField dataField = dataTimeSeriesManager.Field( "DataTimeSeries_Data" );

			int elementTypeId = ( int )manager.SupportElementField( "TimeSeries_DomainElementType" ).GetValue( timeSeriesId );
			string associatedFieldName = ( string )manager.SupportElementField( "TimeSeries_AssociatedField" ).GetValue( timeSeriesId );
			string associatedResultRecordName = ( string )manager.SupportElementField( "TimeSeries_AssociatedResultRecord" ).GetValue( timeSeriesId );

			IDomainElementManager elementManager = dataSet.DomainElementManager( elementTypeId );
			IUnitizedField associatedField = ( IUnitizedField )elementManager.ResultField( associatedFieldName, associatedResultRecordName );

			IField rtn = new GraphableUnitizedTimeSeriesDataField( dataField, associatedField, manager, timeSeriesId );

			return rtn;
		}

		#endregion

		#endregion

		private void FilterDeletedGraphElements(IDictionary aselectedElements)
		{
		    // A null dictionary is left alone.
		    if (aselectedElements == null)
		    {
		        return;
		    }
			// Values must be ArrayLists of ModelingElementBase. Elements missing from the data set
			// are gathered first and removed after the scan, so indices stay valid while scanning;
			// the lists are changed in place.
			IDictionaryEnumerator d = aselectedElements.GetEnumerator();
			while (d.MoveNext())
			{
				ArrayList modelingElements = d.Value as ArrayList;
				ArrayList deletedElements = new ArrayList();
				for (int i = 0; i < modelingElements.Count; i++)
				{
					int id = ((ModelingElementBase)modelingElements[i]).Id;
					if (!DomainDataSet.Exists(id))
					{
						deletedElements.Add(modelingElements[i]);
					}
				}
				for (int i = 0; i < deletedElements.Count; i++)
				{
					modelingElements.Remove(deletedElements[i]);
				}
			}

		}
	}
}
