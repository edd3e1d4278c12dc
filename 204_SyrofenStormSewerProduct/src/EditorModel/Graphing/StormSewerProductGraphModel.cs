/*
 * Builds graph series and axis definitions for the checked elements of a graph across the selected
 * scenarios, always against the "IxsalioProductEngine" engine. SetUpDomainElementSeries walks
 * elements and scenarios and passes each pair to PopulateSeriesFields or
 * PopulateScatterSeriesFields, which create field definitions and series models. SCADA elements
 * are handled apart: NumericFormatterFor stores the target-element and target-attribute fields,
 * and GetTargetField, GetFormatterName and GetSCADASignalStorageUnit read them later.
 * GetSCADAHistoricalValues reads signal samples into shared x/y lists just before the SCADA series
 * model is built. The attribute map is loaded in the constructor and must exist before any target
 * lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.Scada.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Domain.Application;
using Syrofen.StormSewerProduct.Adapting.Graphing;

namespace Syrofen.StormSewerProduct.EditorModel.Graphing
{
	/// <summary>
	/// Graph model whose SCADA series take their axis formatter and storage unit from the element
	/// and attribute that each SCADA element targets.
	/// </summary>
	public class StormSewerProductGraphModel : DomainGraphModel
	{
		/// <summary>
		/// Application model given to the constructor; GetDefaultElementTypeIdFieldCollectionMap
		/// casts it to DomainApplicationModel for graph defaults and element type IDs.
		/// </summary>
		private IDomainApplicationModel m_domainApplicationModel;
		/// <summary>
		/// Seconds from simulation start of each historical signal sample, rebuilt by every
		/// GetSCADAHistoricalValues call; a SCADA series for another field receives the lists of
		/// the most recent call, or null if there was none.
		/// </summary>
		private ArrayList xValues;
		/// <summary>
		/// Sample values matching xValues index by index, in display units when a conversion
		/// applies, or NaN when no target formatter was found.
		/// </summary>
		private ArrayList yValues;

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="domainApplicationModel">The application that uses this graph model.</param>
		/// <param name="domainDataSet">The set of domain elements that provide data to the graph model.</param>
		/// <param name="graphElement">The graph.</param>
		/// <param name="numericPresentationManager">Manages the presentation of fields.</param>
		public StormSewerProductGraphModel(IDomainApplicationModel domainApplicationModel,
			IDomainDataSet domainDataSet,
			GraphElement graphElement,
			NumericPresentationManager numericPresentationManager)
			: base(domainDataSet, graphElement, numericPresentationManager)
		{
			// Starts with an empty field definition array; definitions are added later per
			// formatter.
			SetFieldDefinitions(new IGraphFieldDefinition[0]);
			m_domainApplicationModel = domainApplicationModel;
			// Loads the attribute map in the constructor because GetTargetField,
			// DoesElementTypeSupportAttribute and GetSCADASignalStorageUnit all index into it.
			InitializeAttributeFieldMap();
		}

		/// <summary>
		/// Joins the calendar day of the base date option with the time of day of the analysis
		/// start time option; a base date on day D at any hour plus a start time of 06:30:00 gives
		/// D at 06:30:00.
		/// </summary>
		public override DateTime GetSimulationStartDateTime(int scenarioId)
		{
			ICalculationOptionsManager calcOptionsManager =
				DomainDataSet.ScenarioManager.CalculationOptionsManager(NumericalEngineTypeName);

			string baseDateFieldName = ActiveEngineLibrary.GetBaseDateFieldName(DomainDataSet, scenarioId);
			string analysisStartTimeFieldName = ActiveEngineLibrary.GetStartTimeFieldName(DomainDataSet, scenarioId);

			// The engine library may return an empty name for either option; then there is nothing
			// to combine and the current clock time is returned instead.
			if (!string.IsNullOrEmpty(baseDateFieldName) && !string.IsNullOrEmpty(analysisStartTimeFieldName))
			{
				IField baseDateField = calcOptionsManager.CalculationOptionsField(baseDateFieldName);
				IField analysisStartTimeField = calcOptionsManager.CalculationOptionsField(analysisStartTimeFieldName);
				
				// The scenario gives the calculation options record ID, and both option fields are
				// read at that ID.
				IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);
				int calcOptionsID = scenario.CalculationOptionsID(NumericalEngineTypeName);
				DateTime date = (DateTime)baseDateField.GetValue(calcOptionsID);
				DateTime time = (DateTime)analysisStartTimeField.GetValue(calcOptionsID);
				// Only year, month and day come from the date value, and only hour to millisecond
				// come from the time value.
				DateTime simulationStartTime = new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute,
					time.Second, time.Millisecond);

				return simulationStartTime;
			}
			return DateTime.Now;
		}

		/// <summary>
		/// Ignores the scenario, so every scenario is plotted with the same engine name.
		/// </summary>
		protected override string GetActiveNumericalEngineTypeName(IScenario scenario)
		{
			return "IxsalioProductEngine";
		}

		/// <summary>
		/// Builds a SCADA series model for SCADA elements and a plain series model for all others,
		/// keyed by the nested pair ((element ID, element type ID), field ID), scenario ID.
		/// </summary>
		protected override IGraphSeriesModel NewGraphSeriesModel(IScenario scenario,
			IModelingElement modelingElement, IUnitizedField field, IGraphFieldDefinition[] fieldDefs)
		{
			string elementLabel = "";
			int elementID = -1;
			int domainElementTypeID = -1;

			// With no element, the label stays empty and the ID and type stay -1, so the SCADA
			// branch cannot be taken.
			if (modelingElement != null)
			{
				elementLabel = modelingElement.Label;
				elementID = modelingElement.Id;
				domainElementTypeID = ((IDomainElement)modelingElement).DomainElementTypeID;
			}

			string seriesLabel = GetGraphSeriesLabel(elementLabel, scenario.Label, field.Label);
			// Legend label uses an empty field label, so series of one element and scenario share
			// a legend text.
			string legendLabel = GetGraphSeriesLabel(elementLabel, scenario.Label, string.Empty);

			// Uses the as cast, so a result connection that is not composite is passed on to the
			// series model as null.
			ICompositeResultDataConnection crdc =
				DomainDataSet.NumericalEngine("IxsalioProductEngine").ResultDataConnection as
				ICompositeResultDataConnection;

			if (domainElementTypeID == (int)WaterDomainElementType.ScadaElement)
			{

				// Target attribute field of the SCADA element, handed to the SCADA series model
				// together with the formatter below.
				IField targetAttributeField = DomainDataSet.FieldManager.AlternativeField("TargetAttribute", "Scada",
					"ScadaElement", 0);
				// This call also refreshes TargetElementIDField and TargetAttributeField, which
				// GetSCADAHistoricalValues needs through GetFormatterName, so it must run first.
				NumericFormatter nf = NumericFormatterFor(field, (IDomainElement)modelingElement);
				// Only the historical signal value field fills xValues and yValues from the SCADA
				// reader; other SCADA fields leave them unchanged.
				if(field.Name=="ScadaElementData_SignalValueHistorical")
				{
				    GetSCADAHistoricalValues(scenario,elementID);
				}
				IGraphSeriesModel scadaSeriesModel = new StormSewerProductSCADAGraphSeriesModel(crdc, xValues, yValues, elementID, seriesLabel, legendLabel, GraphElement.ChartType, fieldDefs, scenario.Id, field,
					nf, targetAttributeField, (DomainDataSet as IDomainDataSetUnitPresentation).PresentationUnitManager);
				Pair scadaElementKey = new Pair(elementID, domainElementTypeID);
				Pair scadaFieldKey = new Pair(scadaElementKey, field.Id);
				scadaSeriesModel.Identifier = new Pair(scadaFieldKey, scenario.Id);
				return scadaSeriesModel;
			}
            
			IGraphSeriesModel seriesModel = new StormSewerProductGraphSeriesModel(crdc, elementID, seriesLabel, legendLabel,
				GraphElement.ChartType, fieldDefs, scenario.Id, field);
			Pair elementKey = new Pair(elementID, domainElementTypeID);
			Pair fieldKey = new Pair(elementKey, field.Id);
			seriesModel.Identifier = new Pair(fieldKey, scenario.Id);
			return seriesModel;
		}

		/// <summary>
		/// Chooses a result field definition for time-variant fields and a non-time-variant
		/// definition for others, and picks the legend title.
		/// </summary>
		protected override IGraphFieldDefinition NewGraphFieldDefinition(AxisType axisType,
			IUnitizedField field, NumericFormatter numericFormatter, Unit minYValueUnit)
		{
			IGraphFieldDefinition fieldDef = null;

			//General legend title
			string tempFieldLabel = field.Label;

			//Legend title with units for a specific numeric formatter
			if (NumericFormatterToNumberOccurencesMap != null && 
				(int)NumericFormatterToNumberOccurencesMap[numericFormatter.Name] > 1 &&
				GraphElement.ChartType != ChartType.XYLine)
			{
				tempFieldLabel = TextManager.Current[numericFormatter.Name.ToLower(CultureInfo.InvariantCulture)];
			}

			// Result definitions built with ScenarioIDs set get the largest duration over all of
			// them, so every scenario's series uses the same value.
			if (field is IResultTimeVariantField)
			{
				if (ScenarioIDs == null)
				{
					fieldDef = new StormSewerProductResultGraphFieldDefinition(axisType, this,
						(IResultTimeVariantField)field, numericFormatter, tempFieldLabel, minYValueUnit);
				}
				else
				{
					//Make the timestep match for all scenarios
					fieldDef = new StormSewerProductResultGraphFieldDefinition(axisType, this,
						(IResultTimeVariantField)field, numericFormatter, tempFieldLabel, minYValueUnit,
						GetLargestTimeStep(ScenarioIDs));
				}
			}
			else
			{
				fieldDef = new UnitizedNonTimeVariantGraphFieldDefinition(axisType, this, field,
					numericFormatter, tempFieldLabel);
			}

			return fieldDef;
		}

		/// <summary>
		/// Maps each domain element type ID to its default graph fields, read from the graph
		/// defaults map whose entries hold parallel lists: names at index 0 and labels at index 1.
		/// </summary>
		protected override IDictionary GetDefaultElementTypeIdFieldCollectionMap()
		{
			IDictionary map = new Hashtable();

			GraphDefaultsManager gdm = ((DomainApplicationModel)DomainApplicationModel).GraphDefaultsManager;
			IDictionary tempMap = gdm.ElementTypeToFieldNamesMap;

			HmIDCollection typeIds = ((DomainApplicationModel)DomainApplicationModel).DomainElementTypeIds;
			HmIDCollection.IHmIDCollectionEnumerator enumerator = typeIds.GetEnumerator();
			while (enumerator.MoveNext())
			{
				int key = enumerator.Current;

				ArrayList fieldList = (ArrayList)tempMap[key];
				// Element types without a defaults entry are left out of the map.
				if (fieldList != null)
				{
					ArrayList nameList = (ArrayList)fieldList[0];
					ArrayList labelList = (ArrayList)fieldList[1];

					IDomainElementManager manager = DomainDataSet.DomainElementManager(key);
					FieldCollection fields = new FieldCollection();
					for (int i = 0; i < nameList.Count; i++)
					{
						string fieldLabel = (string)labelList[i];
						string tempFieldLabel = fieldLabel.ToLower(CultureInfo.InvariantCulture);
						// The test runs on the lower-cased label: labels ending in "results" or
						// "statistics", or containing "scadaelementdata", become result fields,
						// and every other label becomes a domain element field.
						if (tempFieldLabel.EndsWith("results") || tempFieldLabel.EndsWith("statistics") ||
							tempFieldLabel.Contains("scadaelementdata"))
						{
							fields.Add(manager.ResultField((string)nameList[i], (string)labelList[i]));
						}
						else
						{
							fields.Add(manager.DomainElementField((string)nameList[i], (string)labelList[i]));
						}
					}
					map.Add(key, fields);
				}
			}
			return map;
		}

		/// <summary>
		/// Returns true when the engine library has no time analysis type field; otherwise true
		/// only when the value stored for the given options ID is EpsType.
		/// </summary>
		protected override bool HasDurationField(int calculationOptionsId)
		{
			// The field is looked up for the active scenario, while its value is read at the
			// options ID passed in.
			IField durationField = ActiveEngineLibrary.GetTimeAnalysisTypeField(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID);

			if (durationField == null)
			{
				return true;
			}

			return (EpaNetEngine_TimeAnalysisTypeEnum)durationField.GetValue(calculationOptionsId) == EpaNetEngine_TimeAnalysisTypeEnum.EpsType;
		}

		protected override IGraphFieldDefinition NewTimeSeriesTimeFromStartGraphFieldDefinition(AxisType axisType, IUnitizedField field, NumericFormatter numericFormatter, IDomainDataSet domainSet, int timeSeriesId)
		{
			// Time series definitions use this model's engine name and its start date and start
			// time field names.
			return new TimeSeriesTimeGraphFieldDefinition(axisType, this, field, numericFormatter, timeSeriesId, DomainDataSet, NumericalEngineTypeName, SimulationStartDateFieldName, SimulationStartTimeFieldName);
		}

		protected override NumericFormatter NumericFormatterFor(IUnitizedField field)
		{
			// A null element sends the lookup to the base formatter.
			return NumericFormatterFor(field, null);
		}

		/// <summary>
		/// Non-SCADA elements use the base formatter; SCADA elements take it from the field type,
		/// switching to the target field's formatter when the type names "scadavalueformatter".
		/// </summary>
		protected override NumericFormatter NumericFormatterFor(IUnitizedField field, IDomainElement element)
		{
			if (element == null || element.DomainElementTypeID != (int)WaterDomainElementType.ScadaElement)
			{ 
				return base.NumericFormatterFor(field);
			}

			// Stores the target-element and target-attribute fields as shared state;
			// GetTargetField, GetFormatterName and GetSCADASignalStorageUnit rely on these being
			// set here first.
			TargetElementIDField =
				new DomainReferenceField(DomainDataSet.FieldManager.AlternativeField("Scada_TargetElement",
																						"Scada",
																						"ScadaElement", 0) as IEditField);
			TargetAttributeField = DomainDataSet.FieldManager.AlternativeField("TargetAttribute", "Scada",
																						"ScadaElement", 0);

			NumericFormatter nf = null;
			// A field that is not an IDomainField yields a null formatter for a SCADA element, and
			// callers skip null formatters.
			if (field is IDomainField)
			{
				IDomainField did = (IDomainField)field;
				IFieldType fieldType = did.FieldType;
				nf = NumericPresentationManager[fieldType.NumericFormatterName];

				if (nf.Name == "scadavalueformatter")
				{
					string formatterName = GetFormatterName(element.Id, DomainDataSet.ScenarioManager.ActiveScenarioID);

					// An empty name means no usable target field, so the generic SCADA value
					// formatter stays.
					if (formatterName != string.Empty)
					{
						nf = NumericPresentationManager[formatterName];
					}
				}

			}
			return nf;
		}
        /// <summary>
        /// Returns the numeric formatter name of the SCADA element's target result field, or an
        /// empty string when there is none or the target is an enumerated field.
        /// </summary>
        protected string GetFormatterName(int elementID, int scenarioID)
        {
            int targetElementID;
            IField targetField = GetTargetField(elementID, scenarioID, out targetElementID);
            if(targetField!=null && ! (targetField is IEnumeratedField))
            {
                return (targetField as IDomainField).FieldType.NumericFormatterName;
            }
            return string.Empty;
        }

		/// <summary>
		/// Gives each distinct formatter of the element's fields its own axis and one field
		/// definition, so fields sharing units share an axis.
		/// </summary>
		protected override void AddGraphFieldDefinitions(IModelingElement modelingElement,
			IDictionary fieldDefinitions, IDictionary numericFormatterAxis, FieldCollection fields)
		{
			NumericFormatter nf;

			for (int j = 0; j < fields.Count; j++)
			{
				IField labelingField = fields[j];

                if (modelingElement is IDomainElement)
                {
                    nf = NumericFormatterFor((IUnitizedField)labelingField, (IDomainElement)modelingElement);
                }
                else
                {
				    nf = NumericFormatterFor((IUnitizedField)labelingField);
                }

				// Skips null formatters and formatters that already have a definition or an axis.
				if (nf != null && fieldDefinitions[nf.Name] == null && numericFormatterAxis[nf.Name] == null)
				{
					// Axis numbers start at 5 and grow with the axes already assigned: the third
					// new formatter gets 7, and a sixth would get 10 and is refused.
					int axis = 5 + numericFormatterAxis.Count;

					if (axis < 10)
					{
						//Ignore time series fields
						if (!IsTimeSeriesField(labelingField))
						{
							// Time series fields get neither an axis nor a definition, so
							// PopulateSeriesFields later skips them too.
							numericFormatterAxis[nf.Name] = axis;

							IGraphFieldDefinition gfd = NewGraphFieldDefinition((AxisType)numericFormatterAxis[nf.Name],
								//Cast to unitized field was safe in the previous statement
								(IUnitizedField)labelingField, nf, nf.DisplayUnit);
							fieldDefinitions[nf.Name] = gfd;
						}
					}
					else if (!ExcludedAxes.Contains(nf.Label))
					{
						ExcludedAxes.Add(nf.Label);
					}
				}
			}

		}

		/// <summary>
		/// Adds one series per checked field that has an axis, pairing a bottom-axis time
		/// definition with the field's value definition on its assigned axis.
		/// </summary>
		protected override void PopulateSeriesFields(IScenario scenario, int elementTypeID,
			IModelingElement modelingElement, IDictionary numericFormatterAxis,
			string activeEngineForScenario, FieldCollection fields, IResultTimeVariantField timeField)
		{	
			for (int j = 0; j < fields.Count; j++)
			{
				IField labelingField = fields[j];
				IUnitizedField field = (IUnitizedField)labelingField;

				NumericFormatter nf = NumericFormatterFor(field,(IDomainElement) modelingElement);

				//Ignore any attributes which have TimeSeries as their data type
				if (!IsTimeSeriesField(labelingField) && numericFormatterAxis[nf.Name] != null)
				{
					// The time axis uses the standard time formatter and the scenario's value from
					// GetLargestTimeStep.
					IGraphFieldDefinition timeFieldDefinition = new TimeResultUnitizedGraphFieldDefinition(AxisType.BottomAxis, this, timeField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)], GetLargestTimeStep(scenario.Id));

					IGraphFieldDefinition fieldDefinition = NewGraphFieldDefinition((AxisType)numericFormatterAxis[nf.Name],
						field, nf, nf.DisplayUnit);

					IGraphFieldDefinition[] fieldDefinitions = new IGraphFieldDefinition[] { timeFieldDefinition, fieldDefinition };


					GraphSeriesModels.Add(NewGraphSeriesModel(scenario, modelingElement, 
                        field, fieldDefinitions));

				}
			}
		}

		/// <summary>
		/// Rebuilds series for each checked element in each selected scenario, clearing all series
		/// when there are no checked elements or no scenario IDs.
		/// </summary>
		protected override void SetUpDomainElementSeries(IDictionary numericFormatterAxis)
		{
			IList elements = GraphElement.CheckedElementsList();

			if (elements == null || elements.Count == 0)
			{
				GraphSeriesModels.Clear();
				return;
			}
			// Index of the first SCADA element in the checked list; later SCADA elements on an XY
			// chart are compared with it.
			int scadaElementIndex = 0;
			bool isScadaIndexSet = false;

			for (int i = 0; i < elements.Count; i++)
			{
				IModelingElement me = (IModelingElement)elements[i];
				int type = 0;
				if (me is IDomainElement)
				{
					type = ((IDomainElement)me).DomainElementTypeID;
				}
				else
				{
					// Elements that are not domain elements use type -1, which also selects the -1
					// field collection below.
					type = -1;
				}
				if (!isScadaIndexSet)
					if (type == (int)WaterDomainElementType.ScadaElement)
					{
						scadaElementIndex = i;
						isScadaIndexSet = true;
					}
				int activeScenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
				// Tested inside the loop, so with no scenario IDs the method clears and returns at
				// the first element.
				if (ScenarioIDs == null || ScenarioIDs.Count == 0)
				{
					GraphSeriesModels.Clear();
					return;
				}
				for (int j = 0; j < ScenarioIDs.Count; j++)
				{
					IScenario scenario = null;

					// -1 stands for the active scenario.
					if (ScenarioIDs[j] == -1)
					{
						scenario = (IScenario)DomainDataSet.ScenarioManager.Element(activeScenarioID);
					}
					else if (ScenarioIDs[j] == activeScenarioID)
					{
						// Skips the active scenario's own ID when -1 is also listed; with IDs {-1,
						// 5} and scenario 5 active, scenario 5 is plotted once.
						if (ScenarioIDs.Contains(-1))
						{
							continue;
						}
						scenario = (IScenario)DomainDataSet.ScenarioManager.Element(activeScenarioID);
					}
					else if (!DomainDataSet.ScenarioManager.Exists(ScenarioIDs[j]))
					{
						continue;
					}
					else
					{
						scenario = (IScenario)DomainDataSet.ScenarioManager.Element(ScenarioIDs[j]);
					}
					// Elements not active in the scenario's topology get no series for it.
					if (GetIsTopologyActive(scenario, me))
					{
						string activeEngineForScenario =
							GetActiveNumericalEngineTypeName(scenario);

						IResultTimeVariantField timeField = NewTimeField(activeEngineForScenario);

						FieldCollection fields = null;
                        if (me is IDomainElement)
                        {
                            fields = GetCheckedFieldsFor(GraphElement, ((IDomainElement)me).DomainElementTypeID);
                        }
                        else
                        {
                            fields = GetCheckedFieldsFor(GraphElement, -1);
                        }

						// XY charts plot element fields against each other as scatter series
						// instead of against time.
						if (GraphElement.ChartType == ChartType.XYLine)
						{
							if (type != (int)WaterDomainElementType.ScadaElement)
							{
								PopulateScatterSeriesFields(scenario, type, (IDomainElement)me,
															 activeEngineForScenario, fields, timeField);
							}
							// A SCADA element is plotted only when its first field's formatter
							// instance equals that of the first checked SCADA element, so all
							// SCADA scatter series share one unit.
							if (type == (int)WaterDomainElementType.ScadaElement)
							{
								NumericFormatter nf1 = NumericFormatterFor(
									fields[0] as IUnitizedField,
									(IDomainElement)elements[scadaElementIndex]);
								NumericFormatter nf2 = NumericFormatterFor(
									fields[0] as IUnitizedField, (IDomainElement)me);
								if (nf1 == nf2)
								{
									PopulateScatterSeriesFields(scenario, type, (IDomainElement)me,
																 activeEngineForScenario, fields, timeField);
								}
							}
						}
						else
						{
							PopulateSeriesFields(scenario, type, me, numericFormatterAxis,
								 activeEngineForScenario, fields, timeField);
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds two scatter series when the graph's element type matches the given type: one built
		/// from the first and second checked fields, and one built from the second field alone,
		/// both drawn on the right axis.
		/// </summary>
		protected override void PopulateScatterSeriesFields(IScenario scenario, int domainElementTypeID,
			IDomainElement domainElement, string activeEngineForScenario, FieldCollection fields,
			IResultTimeVariantField timeField)
		{
			
			
				if (GraphElement.ElementTypeId == domainElementTypeID)
				{
					for (int j = 0; j < fields.Count; j++)
					{
						IField labelingField = fields[j];
					}

					IGraphFieldDefinition timeFieldDefinition =
					new TimeResultUnitizedGraphFieldDefinition(AxisType.BottomAxis, this, timeField,
					NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)], GetLargestTimeStep(scenario.Id));

					//Add Vertical Line Series
					if (fields.Count > 0)
					{
						IUnitizedField field0 = (IUnitizedField)fields[0];
						NumericFormatter numericFormatter = NumericFormatterFor(field0, domainElement);
						if (numericFormatter != null)
						{
							IGraphFieldDefinition defVertical0 =
								NewGraphFieldDefinition(AxisType.RightAxis, field0, numericFormatter,
								numericFormatter.DisplayUnit);

							// With a single checked field, the first field is used in both roles.
							IUnitizedField field1 = fields.Count > 1
								? (IUnitizedField)fields[1]
								: (IUnitizedField)fields[0];
							numericFormatter = NumericFormatterFor(field1, domainElement);
							if (numericFormatter != null)
							{
								IGraphFieldDefinition defVertical1 =
									NewGraphFieldDefinition(AxisType.RightAxis, field1, numericFormatter,
									numericFormatter.DisplayUnit);
								IGraphFieldDefinition[] fieldDefinitionsVertical = new IGraphFieldDefinition[]
                                    { 
                                        timeFieldDefinition,
                                        defVertical0
								    };
                            
								// The first series is built from fields 0 and 1 and uses the
								// definition of field 0.
								GraphSeriesModels.Add(NewScatterGraphSeriesModelForHorizontal(
									scenario,
									domainElement, 
									field0, field1,
									 fieldDefinitionsVertical));

								fieldDefinitionsVertical = new IGraphFieldDefinition[]
                                    { 
                                        timeFieldDefinition,
                                        defVertical1
								    };

								// The second series passes field 1 in both places and uses the
								// definition of field 1.
								GraphSeriesModels.Add(NewScatterGraphSeriesModelForVertical(
									scenario,
									domainElement,
									field1, field1,  
									fieldDefinitionsVertical));
							}

						}

					}
				}
			}

		/// <summary>
		/// Counts, per formatter name, how many checked fields across all elements use it;
		/// NewGraphFieldDefinition uses these counts to choose legend titles.
		/// </summary>
		protected override IDictionary InitializeNumericFormatterToNumberOccurencesMap(IList elements)
		{
			IDictionary dictionary = new Hashtable();

			for (int j = 0; j < elements.Count; j++)
			{
			    FieldCollection currentFields;
                // Each element contributes the checked fields of its own type, so two elements of
                // one type each sharing one field give that formatter a count of 2.
                if (elements[j] is IDomainElement)
                {
                    currentFields = GetCheckedFieldsFor(
                                    GraphElement,
                                    ((IDomainElement)elements[j]).DomainElementTypeID);
                }
                else
                {
                    currentFields = GetCheckedFieldsFor(
                                    GraphElement, -1);
                }

				if (currentFields != null)
				{
					for (int i = 0; i < currentFields.Count; i++)
					{
						IField labelingField = currentFields[i];
                        
                        NumericFormatter nf;
                        if (elements[j] is IDomainElement)
                        {
                            nf = NumericFormatterFor((IUnitizedField)labelingField, (IDomainElement)elements[j]);
                        }
                        else
                        {
                            nf = NumericFormatterFor((IUnitizedField)labelingField);
                        }
						// Null formatters are not counted.
						if (nf != null)
						{
							if (dictionary.Contains(nf.Name))
							{
								int i2 = (int)dictionary[nf.Name];
								dictionary[nf.Name] = ++i2;
							}
							else
							{
								dictionary[nf.Name] = 1;
							}
						}
					}
				}
			}
			return dictionary;
		}

		#region properties

		protected override string DurationFieldName
		{
			// Name of the duration field that the base class uses.
			get { return "EpsType_Duration"; }
		}

		protected override string NumericalEngineTypeName
		{
			get
			{
				// Same engine name as GetActiveNumericalEngineTypeName and the literal strings
				// used elsewhere in this class.
				return "IxsalioProductEngine";
			}
		}

		/// <summary>
		/// Returns the application that uses this graph model.
		/// </summary>
		protected IDomainApplicationModel DomainApplicationModel
		{
			get { return m_domainApplicationModel; }
		}

		protected override string SimulationStartDateFieldName
		{
			// Start date field name passed on to time series field definitions.
			get { return "BaseDate"; }
		}

		protected override string SimulationStartTimeFieldName
		{
			// Start time field name passed on to time series field definitions.
			get { return "AnalysisStartTime"; }
		}
		#endregion properties
	    /// <summary>
	    /// Reads the element's historical signal samples for the scenario's simulation window into
	    /// xValues and yValues, converting values into the target formatter's display unit where
	    /// possible.
	    /// </summary>
	    private void GetSCADAHistoricalValues(IScenario scenario, int elementId)
        {
            ICompositeResultDataConnection crdc =
                   (ICompositeResultDataConnection)DomainDataSet.NumericalEngine(GetActiveNumericalEngineTypeName(scenario)).ResultDataConnection;
            IResultDataConnection resultConnection = crdc.GetActiveResultDataConnection(scenario.Id);
            // Assumes the active result connection is a SCADA data connection whose reader holds a
            // ScadaAdapter; the casts throw otherwise.
            ScadaAdapter scadaAdapter=(ScadaAdapter)((IScadaDataConnection)resultConnection).GetScadaDataReader().ScadaAdapter;
            DateTime simulationStartTime = GetSimulationStartDateTime(scenario.Id);
            DateTime simulationEndTime=simulationStartTime;
            int calcOptionsId = scenario.CalculationOptionsID(NumericalEngineTypeName);
            ICalculationOptionsManager calcOptionsManager =
               DomainDataSet.ScenarioManager.CalculationOptionsManager(NumericalEngineTypeName);
            string engineName=ActiveEngineLibrary.GetActiveNumericalEngineName(DomainDataSet,scenario.Id);

            // With no duration, the end time stays equal to the start, so the reader is asked for
            // a zero-length window. The duration value is added as minutes, so 60 ends the
            // window one hour after the start.
            if (HasDurationField(calcOptionsId) && engineName != "GVFEngine")
            {
               IField simulationDurationField =
				ActiveEngineLibrary.GetSimulationDurationField(DomainDataSet, scenario.Id);
               simulationEndTime = simulationStartTime.AddMinutes((double)simulationDurationField.GetValue(calcOptionsId));
            }
             
            int tempscenarioID = ((IScenario)DomainDataSet.ScenarioManager.Element(scenario.Id)).AlternativeID(14);
            IField ScadaSignal=DomainDataSet.FieldManager.AlternativeField("Scada_SignalHistorical", 14, 23, tempscenarioID);
            // Signal ID comes from the historical signal alternative field; a null value becomes
            // signal ID 0.
            object value = ScadaSignal.GetValue(elementId);
            int? signalid;
            if (value == null)
                signalid = 0;
            else
                signalid = (int?)value;
            IEnumerable<ISignalValue> valuesSignal = scadaAdapter.GetSignalValues((int)signalid, simulationStartTime, simulationEndTime);
            // GetFormatterName and GetSCADASignalStorageUnit both rely on the target fields set
            // earlier by NumericFormatterFor.
            string formatterName = GetFormatterName(elementId, scenario.Id);
            UnitConversionManager.UnitIndex unitindex = GetSCADASignalStorageUnit(elementId,scenario.Id);
            xValues = new ArrayList();
            yValues = new ArrayList();
            IPresentationUnitsManager tempUnitManager=(DomainDataSet as IDomainDataSetUnitPresentation).PresentationUnitManager;
            foreach (ISignalValue sv in valuesSignal)
            {
                if (!string.IsNullOrEmpty(formatterName))
                {
                    // The default unit index means no storage unit was found, so the raw value is
                    // kept.
                    if (unitindex != default(UnitConversionManager.UnitIndex))
                    {
                        Unit unit = tempUnitManager.GetDisplayUnitFor(formatterName);
                        Unit storageunit = UnitConversionManager.Current.UnitAt(unitindex);
                        double y = sv.Value;
                        // Converts only when storage and display units share a dimension;
                        // otherwise the stored value is added as is.
                        if (unit.Dimension == storageunit.Dimension)
                            y = unit.ConvertFrom(y, storageunit);
                        yValues.Add(y);
                    }
                    else
                        yValues.Add(sv.Value);
                }
                else
                    yValues.Add(double.NaN);
                // X is the offset from the simulation start in seconds; a sample 90 minutes after
                // the start gives 5400, and a sample before the start gives a negative value.
                TimeSpan timespan = sv.TimeStamp.Subtract(simulationStartTime);
                xValues.Add(timespan.TotalSeconds);
            }

        }
	    /// <summary>
	    /// Finds the storage unit of the SCADA signal's data source for the target attribute,
	    /// returning the default unit index when any link is missing.
	    /// </summary>
	    private UnitConversionManager.UnitIndex GetSCADASignalStorageUnit(int elementID, int scenarioID)
        {
            UnitConversionManager.UnitIndex storageUnit = default(UnitConversionManager.UnitIndex);
            // Rebuilds the historical signal field on every call and then points it at the
            // scenario's alternative.
            HistoricalSCADASignalField =
                new DomainReferenceField(DomainDataSet.FieldManager.AlternativeField("Scada_SignalHistorical",
                                                                                        "Scada",
                                                                                        "ScadaElement", 0) as IEditField);
            int targetElementID;
            IField targetField = GetTargetField(elementID, scenarioID, out targetElementID);
            if (targetField == null)
                return default(UnitConversionManager.UnitIndex);
            if (targetElementID == 0) // Scada assigned to nothing
                return default(UnitConversionManager.UnitIndex);
            SetAlternativeID(HistoricalSCADASignalField, scenarioID);
            // TargetAttributeField was already pointed at this scenario's alternative inside
            // GetTargetField.
            int targetAttributeType = (int)TargetAttributeField.GetValue(elementID);
            ITargetAttributeFieldData targetResultDataFinder = AttributeFieldMap[targetAttributeType];
            int targetElementTypeId = DomainDataSet.DomainElementTypeID(targetElementID);
            // Enumerated targets have no unit, so the default is returned.
            if (!(targetField is IEnumeratedField))
            {
                //Determine the unit for the appropriate field
                string attributeName = targetResultDataFinder.StorageUnitFieldName;
                if (!string.IsNullOrEmpty(attributeName))
                {
                    IField datasourceField = DomainDataSet.FieldManager.SupportElementField("ScadaSignal_ScadaDatasourceID", "ScadaSignal");
                    int scadaSignalID = (int)HistoricalSCADASignalField.GetValue(elementID);
                    // Signal IDs of zero or less, or of elements that do not exist, leave the
                    // default unit.
                    if (scadaSignalID > 0)
                    {
                        if (DomainDataSet.Exists(scadaSignalID))
                        {
                            // The signal's data source ID selects the data source whose storage
                            // unit field is read.
                            int datasourceID = (int)datasourceField.GetValue(scadaSignalID);
                            IField storageUnitField = DomainDataSet.FieldManager.SupportElementField(attributeName,
                                               "ScadaDataSource");
                            storageUnit = (UnitConversionManager.UnitIndex)storageUnitField.GetValue(datasourceID);
                        }
                    }
                }
            }
            return storageUnit;
           

        }
        /// <summary>
        /// Returns the value of the scenario's simulation duration field, read in the unit index
        /// forced below, or 0.0 when the engine library returns no duration field.
        /// </summary>
        protected override double GetLargestTimeStep(int scenarioId)
        {
            int calcOptionsId = ((IScenario)DomainDataSet.ScenarioManager.Element(scenarioId)).CalculationOptionsID("IxsalioProductEngine");
            ICalculationOptionsManager calcOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");

            IUnitizedField timestepField =
                               ActiveEngineLibrary.GetSimulationDurationField(DomainDataSet, scenarioId);

            if (timestepField != null)
            {
                timestepField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)234; //The storage unit for Duration_Time is minutes so 234 is index of minute unit
                return timestepField.GetDoubleValue(calcOptionsId);

            }
            return 0.0;
        }
        /// <summary>
        /// Returns the largest value over the given scenarios, mapping -1 to the active scenario;
        /// values 60, 1440 and 120 give 1440, and an empty set gives 0.0.
        /// </summary>
        private double GetLargestTimeStep(HmIDCollection scenarioIds)
        {
            HmIDCollection.IHmIDCollectionEnumerator enumerator = scenarioIds.GetEnumerator();
            double max = 0.0;

            while (enumerator.MoveNext())
            {
                int scenarioId = enumerator.Current;
                scenarioId = scenarioId == -1 ? DomainDataSet.ScenarioManager.ActiveScenarioID : scenarioId;
                double curr = GetLargestTimeStep(scenarioId);
                if (curr > max)
                {
                    max = curr;
                }
            }
            return max;
        }
        /// <summary>
        /// Target attribute type to field data map from the SCADA element library, loaded once per
        /// model.
        /// </summary>
        private void InitializeAttributeFieldMap()
        {
            AttributeFieldMap = ScadaElementLibrary.GetTargetAttributeFieldData(DomainDataSet);
        }

        /// <summary>
        /// Resolves the result field of the element and attribute that a SCADA element targets in
        /// the scenario, or null when the attribute type is unknown or the target's element type
        /// does not support it.
        /// </summary>
        private IField GetTargetField(int elementID, int scenarioID, out int targetElementID)
        {
                IField targetField = null;

                SetAlternativeID(TargetElementIDField, scenarioID);
                SetAlternativeID(TargetAttributeField, scenarioID);

                // The out value is set before any early return, so callers can test it even when
                // null comes back.
                targetElementID = (int)TargetElementIDField.GetValue(elementID);
                int targetAttributeType = (int)TargetAttributeField.GetValue(elementID);

                if (!AttributeFieldMap.ContainsKey(targetAttributeType))
                {
                    return null;
                }
                if (!DoesElementTypeSupportAttribute(targetElementID, targetAttributeType))
                {
                    return null;
                }
                ITargetAttributeFieldData targetResultDataFinder = AttributeFieldMap[targetAttributeType];
                int targetElementTypeId = DomainDataSet.DomainElementTypeID(targetElementID);

                if (targetResultDataFinder.SupportsAttribute(targetElementTypeId))
                {
                    targetField = targetResultDataFinder.ResultFieldFor(targetElementTypeId);
                }
                
                // Has no effect when targetField is null.
                SetAlternativeID(targetField, scenarioID);
                return targetField;
        }

        /// <summary>
        /// For alternative fields, makes the field read the scenario's alternative of that field's
        /// type; other fields are left as they are.
        /// </summary>
        private void SetAlternativeID(IField field, int scenarioID)
        {
            if (field is IAlternativeField)
            {
                IScenario scenario = DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
                int tempscenarioID = scenario.AlternativeID((field as IAlternativeField).AlternativeType.Name);
                ((IAlternativeField)field).ActiveAlternativeID = tempscenarioID;
            }
        }

        /// <summary>
        /// Returns false for a positive target ID that does not exist; IDs of zero or below skip
        /// that check and go straight to the type lookup.
        /// </summary>
        private bool DoesElementTypeSupportAttribute(int targetElementID, int targetAttributeType)
        {
            if (targetElementID > 0 && !DomainDataSet.Exists(targetElementID))
            {
                return false;
            }

            int targetElementTypeId = DomainDataSet.DomainElementTypeID(targetElementID);

            //If the current targeted selection for an attribute is for a group of elements, it's likely that the number of
            //portions in the portions list box will not be equal to the number in the
            //group of target portion elements.
            //The attribute list which is populated initially may not valid for the disaggregated elements

            ITargetAttributeFieldData targetResultDataFinder = AttributeFieldMap[targetAttributeType];

            return targetResultDataFinder.SupportsAttribute(targetElementTypeId);
        }
        /// <summary>
        /// Time series fields are excluded from axes and series in AddGraphFieldDefinitions and
        /// PopulateSeriesFields.
        /// </summary>
        private bool IsTimeSeriesField(IField field)
        {
            return field is IGraphableUnitizedTimeSeriesDataField;
        }
        #region private properties

        /// <summary>
        /// Keyed by the integer target attribute type read from TargetAttributeField.
        /// </summary>
        private IDictionary<int, ITargetAttributeFieldData> AttributeFieldMap
        {
            get;
            set;
        }

        /// <summary>
        /// Set by NumericFormatterFor for SCADA elements; read by GetTargetField after being
        /// pointed at a scenario's alternative.
        /// </summary>
        private IField TargetElementIDField
        {
            get;
            set;
        }

        /// <summary>
        /// Set together with TargetElementIDField and also read by GetSCADASignalStorageUnit.
        /// </summary>
        private IField TargetAttributeField
        {
            get;
            set;
        }
        /// <summary>
        /// Rebuilt by each GetSCADASignalStorageUnit call to read the element's signal ID.
        /// </summary>
        private IField HistoricalSCADASignalField
        {
            get;
            set;
        }
        #endregion
	}
}
