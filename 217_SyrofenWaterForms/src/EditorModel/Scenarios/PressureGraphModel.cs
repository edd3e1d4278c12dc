/*
 * Builds pressure-result charts and a trial list for hydraulic scenario results.
 * PressureGraphModel supplies fixed engine and field names to its DomainGraphModel base. It also
 * decides which fields are time-variant and formats series labels from a template, then creates
 * PressureGraphSeriesModel and PressureResultGraphFieldDefinition objects that carry the field,
 * label and minimum Y unit. TrialsListViewEditorModel loads rows of (time step or element index,
 * trial number, relative flow change) from the "TrialsCollection" result field into its element
 * manager and raises ItemsChanged so the view refreshes. It then serves row labels and
 * tab-separated copies from those rows, using a lazily cached time-step array that LoadTrials
 * resets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;

namespace Syrofen.Water.Forms.EditorModel.Scenarios
{
   /// <summary>
   /// PressureGraphModel - Customizes the behavior of a DomainGraphModel to satify
   /// custom requirements for a PressureGraph result chart.
   /// </summary>
   public class PressureGraphModel : DomainGraphModel
   {
      #region Fields (1) 

      // Infrastructure Stuff

      /// <summary>
      /// Domain-level abstraction of the business object that represents the application.
      /// </summary>
      private IDomainApplicationModel m_domainApplicationModel;

      #endregion Fields 

      #region Constructors (1) 

      /// <summary>
      /// Initializes a new instance of the <see cref="PressureGraphModel"/> class.
      /// </summary>
      /// <param name="domainApplicationModel">The domain application model.</param>
      /// <param name="domainDataSet">The domain data set.</param>
      /// <param name="graphElement">The graph element.</param>
      /// <param name="numericPresentationManager">The numeric presentation manager.</param>
      public PressureGraphModel(IDomainApplicationModel domainApplicationModel, 
         IDomainDataSet domainDataSet, GraphElement graphElement, 
         NumericPresentationManager numericPresentationManager) 
         : base (domainDataSet, graphElement, numericPresentationManager)
      {
         // The stored model is later cast to the concrete DomainApplicationModel in
         // GetDefaultElementTypeIdFieldCollectionMap, so passing any other IDomainApplicationModel
         // implementation makes that method throw InvalidCastException.
         m_domainApplicationModel = domainApplicationModel;
      }

      #endregion Constructors 

      #region Properties (3) 

      /// <summary>
      /// Gets the name of the simulation start date field.
      /// </summary>
      /// <value>The name of the simulation start date field.</value>
      protected override string SimulationStartDateFieldName
      {
         // The start date field and the start time field below both return an empty name, so the
         // base model is given no field name for either of them.
         get { return string.Empty; }
      }

      /// <summary>
      /// Gets the name of the simulation start time field.
      /// </summary>
      /// <value>The name of the simulation start time field.</value>
      protected override string SimulationStartTimeFieldName
      {
         get { return string.Empty; }
      }

      /// <summary>
      /// Gets the name of the duration field.
      /// </summary>
      /// <value>The name of the duration field.</value>
      protected override string DurationFieldName
      {
         // The same literal is read directly in GetLargestTimeStep, so a rename must be made in
         // both places.
         get { return "EpsType_Duration"; }
      }

      /// <summary>
      /// Gets the name of the numerical engine type.
      /// </summary>
      /// <value>The name of the numerical engine type.</value>
      protected override string NumericalEngineTypeName
      {
         // GetLargestTimeStep also hard-codes this engine name when it asks for a calculation
         // options manager, so the two must stay in step.
         get { return "EpaNetEngine"; }
      }

      /// <summary>
      /// Gets the domain application model.
      /// </summary>
      /// <value>The domain application model.</value>
      protected IDomainApplicationModel DomainApplicationModel
      {
         get { return m_domainApplicationModel; }
      }

      #endregion Properties 

      #region Methods (5) 

      // Protected Methods (5) 



      /// <summary>
      /// Gets the active numerical engine's type's result domain element type name.
      /// </summary>
      /// <param name="scenario">The scenario</param>
      /// <returns></returns>
      protected override string GetActiveNumericalEngineTypeName(IScenario scenario)
      {
         // The result record type passed here is "HMIStandardResultRecord", while HasDurationField
         // and GetLargestTimeStep resolve the engine with "HmiScenarioResultRecord", so the two
         // lookups can name different engines.
         return scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord");
      }

      /// <summary>
      /// Creates a new PressureGraphSeriesModel.
      /// </summary>
      /// <param name="scenario"></param>
      /// <param name="modelingElement"></param>
      /// <param name="field"></param>
      /// <param name="fieldDefs"></param>
      /// <returns></returns>
      protected override IGraphSeriesModel NewGraphSeriesModel(IScenario scenario, IModelingElement modelingElement, IUnitizedField field, IGraphFieldDefinition[] fieldDefs)
      {
         // When no modeling element is given, the series still gets built, with an empty element
         // label and an id of -1.
         string modelingElementLabel = "";
         int modelingElementId = -1;
         if (modelingElement != null)
         {
            modelingElementLabel = modelingElement.Label;
            modelingElementId = modelingElement.Id;
         }
         // The same template yields two labels: the full label with the field label, and a second
         // with an empty field label that is passed on as the non-unitized label. For example,
         // element "J-1", scenario "Base" and field "Pressure (psi)" fill {0}, {1} and {2} in the
         // first label, while {2} stays empty in the second.
         string seriesLabel = GetGraphSeriesLabel(modelingElementLabel, scenario.Label, field.Label);
         string nonUnitizedSeriesLabel = GetGraphSeriesLabel(modelingElementLabel, scenario.Label, string.Empty);
          // The series keeps the scenario id and the field, and takes its chart type from the
          // graph element shared by every series of this model.
          return new PressureGraphSeriesModel(modelingElementId,
             seriesLabel, nonUnitizedSeriesLabel,
            base.GraphElement.ChartType, fieldDefs, scenario.Id, field);
      }

      /// <summary>
      /// Creates a new PressureResultGraphFieldDefinition.
      /// </summary>
      /// <param name="axisType"></param>
      /// <param name="field"></param>
      /// <param name="numericFormatter"></param>
      /// <param name="minYValueUnit">The minYValueUnit.</param>
      /// <returns></returns>
      protected override IGraphFieldDefinition NewGraphFieldDefinition(AxisType axisType, IUnitizedField field, NumericFormatter numericFormatter, Unit minYValueUnit)
      {
          IGraphFieldDefinition newGraphFieldDefinition = null;
          string label = String.Empty;
          label = field.Label;
          // The count stored for this formatter's name is unboxed to int. When more than one field
          // uses the formatter and the chart type is not None, the field's own label is replaced
          // by localized text looked up by the formatter name in invariant lower case. The single
          // & evaluates both sides, so the map lookup runs even when the chart type is None.
          if (((int)NumericFormatterToNumberOccurencesMap[numericFormatter.Name] > 1) & (this.GraphElement.ChartType != Syrofen.Framework.Adapting.ChartType.None))
          {
              label = Syrofen.Support.Support.TextManager.Current[numericFormatter.Name.ToLower(System.Globalization.CultureInfo.InvariantCulture)];
          }
          // Only time-variant result fields get the pressure definition and its minimum Y unit.
          // Other fields get a plain non-time-variant definition that never receives
          // minYValueUnit.
          if (field is IResultTimeVariantField)
          {
              // The six-argument constructor is used here, so the base definition receives a
              // largest time step of 0.
              newGraphFieldDefinition = new PressureResultGraphFieldDefinition(axisType, this, (IResultTimeVariantField)field, numericFormatter, label, minYValueUnit);
          }
          else
          {
              newGraphFieldDefinition = new UnitizedNonTimeVariantGraphFieldDefinition(axisType, this, field, numericFormatter, label);
          }
          return newGraphFieldDefinition;
       }

      /// <summary>
      /// Gets the default mapping of domain element types to domain element fields.
      /// </summary>
      /// <returns></returns>
      protected override System.Collections.IDictionary GetDefaultElementTypeIdFieldCollectionMap()
      {
          // The result maps each domain element type id to a FieldCollection. A type with no entry
          // in the defaults manager is left out rather than mapped to an empty collection.
          System.Collections.IDictionary returnValue = new System.Collections.Hashtable();

          GraphDefaultsManager manager = ((Syrofen.Framework.Application.DomainApplicationModel)m_domainApplicationModel).GraphDefaultsManager;
          System.Collections.IDictionary elementTypeToFieldNamesMap = manager.ElementTypeToFieldNamesMap;
          HmIDCollection hmidCollection = ((Syrofen.Framework.Application.DomainApplicationModel)m_domainApplicationModel).DomainElementTypeIds;
          HmIDCollection.IHmIDCollectionEnumerator enumerator = hmidCollection.GetEnumerator();
          while (enumerator.MoveNext())
          {
              int domainElementTypeId = enumerator.Current;

              // Each entry is an ArrayList whose item 0 is a list of field ids and item 1 is a
              // parallel list of field names. The loop below runs over the id count, so the name
              // list must be at least as long.
              System.Collections.ArrayList elementFieldTypesAndNames = (System.Collections.ArrayList)elementTypeToFieldNamesMap[domainElementTypeId];
              if (elementFieldTypesAndNames != null)
              {
                  System.Collections.ArrayList fieldIds = (System.Collections.ArrayList)elementFieldTypesAndNames[0];
                  System.Collections.ArrayList fieldNames = (System.Collections.ArrayList)elementFieldTypesAndNames[1];
                  IDomainElementManager dem = DomainDataSet.DomainElementManager(domainElementTypeId);
                  FieldCollection fieldCollection = new FieldCollection();
                  for (int i = 0; i < fieldIds.Count; i++)
                  {
                      string fieldNameLowerCase = (string)fieldNames[i];
                      fieldNameLowerCase = fieldNameLowerCase.ToLower(System.Globalization.CultureInfo.InvariantCulture);
                      // The suffix test is case-insensitive. For example, "PressureResults"
                      // becomes "pressureresults" and is resolved through ResultField, while a
                      // name such as "Elevation" is resolved through DomainElementField.
                      if (fieldNameLowerCase.EndsWith("results") || fieldNameLowerCase.EndsWith("statistics"))
                      {
                      fieldCollection.Add(dem.ResultField((string)fieldIds[i], (string)fieldNames[i]));
                  }
                      else
                      {
                          fieldCollection.Add(dem.DomainElementField((string)fieldIds[i], (string)fieldNames[i]));
                  }
              }
                  // Hashtable.Add throws ArgumentException on a repeated key, so a type id listed
                  // twice in DomainElementTypeIds would stop the map from being built.
                  returnValue.Add(domainElementTypeId, fieldCollection);
          }
          }
          return returnValue;
      }

      /// <summary>
      /// Determines whether [has time field] [the specified calculation options id].
      /// </summary>
      /// <param name="calculationOptionsId">The calculation options id.</param>
      /// <returns></returns>
      protected override bool HasDurationField(int calculationOptionsId)
      {
         // The engine is resolved from the currently active scenario, not from the scenario that
         // owns calculationOptionsId.
         IScenario hmAnalysisScenarioPlan = DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
         ICalculationOptionsManager calOptMgr = DomainDataSet.ScenarioManager.CalculationOptionsManager(hmAnalysisScenarioPlan.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord"));
         IField durationTypeField = calOptMgr.CalculationOptionsField("TimeAnalysisType");
         // Every time analysis type other than Snapshot counts as having a duration; for example,
         // an extended period type returns true.
         return (int)durationTypeField.GetValue(calculationOptionsId) != (int)TimeAnalysisType.Snapshot;
         }

      /// <summary>
      /// Gets the graph series label.
      /// </summary>
      /// <param name="domainElementLabel">The domain element label.</param>
      /// <param name="scenarioLabel">The scenario label.</param>
      /// <param name="fieldLabel">The field label.</param>
      /// <returns></returns>
      protected override string GetGraphSeriesLabel(string domainElementLabel, string scenarioLabel, string fieldLabel)
      {
         string returnValue = string.Empty;
         
         // Each placeholder token in the graph element's template is rewritten into a
         // composite-format index: element label becomes {0}, scenario label becomes {1} and field
         // label becomes {2]. For example, a template made of the element token, " (" , the
         // scenario token and ")" becomes "{0} ({1})", which gives "J-1 (Base)".
         string seriesLabelFormat = GraphElement.SeriesLabelFormat;
         int elementLabelIndex = 0;
         int scenarioLabelIndex = 0;
         int fieldLabelIndex = 0;

         // The indexes start at 0 so that each loop runs at least once. Each pass replaces the
         // first remaining occurrence until IndexOf returns -1, so every occurrence of a token is
         // replaced.
         while (elementLabelIndex > -1)
         {
         elementLabelIndex = seriesLabelFormat.IndexOf(GraphSeriesLabelFormatParameterNames.ElementLabel);
         if (elementLabelIndex > -1)
         {
         seriesLabelFormat = seriesLabelFormat.Remove(elementLabelIndex, GraphSeriesLabelFormatParameterNames.ElementLabel.Length);
         seriesLabelFormat = seriesLabelFormat.Insert(elementLabelIndex, "{0}");
         }
         }

         while (scenarioLabelIndex > -1)
         {
         scenarioLabelIndex = seriesLabelFormat.IndexOf(GraphSeriesLabelFormatParameterNames.ScenarioLabel);
         if (scenarioLabelIndex > -1)
         {
         seriesLabelFormat = seriesLabelFormat.Remove(scenarioLabelIndex, GraphSeriesLabelFormatParameterNames.ScenarioLabel.Length);
         seriesLabelFormat = seriesLabelFormat.Insert(scenarioLabelIndex, "{1}");
         }
         }

         while (fieldLabelIndex > -1)
         {
         fieldLabelIndex = seriesLabelFormat.IndexOf(GraphSeriesLabelFormatParameterNames.FieldLabel);
         if (fieldLabelIndex > -1)
         {
         seriesLabelFormat = seriesLabelFormat.Remove(fieldLabelIndex, GraphSeriesLabelFormatParameterNames.FieldLabel.Length);
         seriesLabelFormat = seriesLabelFormat.Insert(fieldLabelIndex, "{2}");
         }
         }

         // string.Format throws FormatException if the template holds other braces that do not
         // form a valid {n} item. A token missing from the template simply leaves its argument
         // unused.
         returnValue = string.Format(seriesLabelFormat, domainElementLabel, scenarioLabel, fieldLabel);

         return returnValue;
      }

      /// <summary>
      /// Gets the largest time step (the duration) of the specified scenario.
      /// </summary>
      /// <param name="scenarioId">The scenario id.</param>
      /// <returns></returns>
      protected override double GetLargestTimeStep(int scenarioId)
      {
         IScenario scenario = DomainDataSet.ScenarioManager.Element(scenarioId) as IScenario;
         // The calculation options id is chosen by the engine that the scenario reports for
         // scenario result records, but the duration field is then read through the EpaNetEngine
         // options manager.
         int calculationOptionsId = ((IScenario)DomainDataSet.ScenarioManager.Element(scenarioId)).CalculationOptionsID(scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord"));
         ICalculationOptionsManager calculationOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
         // The field name matches DurationFieldName, and the value is returned as stored in the
         // options record for that id.
         IUnitizedField durationField = (IUnitizedField)calculationOptionsManager.CalculationOptionsField("EpsType_Duration");
         return durationField.GetDoubleValue(calculationOptionsId);
      }

      /// <summary>
      /// Gets the largest time step over the specified scenarios.
      /// </summary>
      /// <param name="scenarioIds">The scenario ids.</param>
      /// <returns></returns>
      private double GetLargestTimeStep(HmIDCollection scenarioIds)
      {
         HmIDCollection.IHmIDCollectionEnumerator enumerator = scenarioIds.GetEnumerator();
         // Starting from 0 means an empty collection returns 0, and negative durations never win.
         // For example, scenarios lasting 24 and 48 return 48.
         double largestTimeStep = 0;
         while (enumerator.MoveNext())
         {
            double timeStep = GetLargestTimeStep(enumerator.Current);
            if (timeStep > largestTimeStep)
            {
               largestTimeStep = timeStep;
            }
         }
         return largestTimeStep;
      }

      #endregion Methods 
   }

   /// <summary>
   /// PressureGraphSeriesModel - A custom GraphSeriesModel for the pressure graph.
   /// </summary>
   public class PressureGraphSeriesModel : ScenarioGraphSeriesModelBase
   {
      #region Fields (1) 

      /// <summary>
      /// This is the unitized field the series was created for, exposed read-only through Field.
      /// The ids, labels and chart type go to the base class.
      /// </summary>
      private IUnitizedField field;

      #endregion Fields 

      #region Constructors (2) 

      /// <summary>
      /// Initializes a new instance of the <see cref="PressureGraphSeriesModel"/> class.
      /// </summary>
      /// <param name="id">The id.</param>
      /// <param name="label">The label.</param>
      /// <param name="chartType">Type of the chart.</param>
      /// <param name="fieldDefinitions">The field definitions.</param>
      /// <param name="scenarioID">The scenario ID.</param>
      /// <param name="field">The field.</param>
      public PressureGraphSeriesModel(int id, string label, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions, int scenarioID, IUnitizedField field)
         : this(id, label, string.Empty, chartType, fieldDefinitions, scenarioID, field)
         {}

      /// <summary>
      /// Initializes a new instance of the <see cref="PressureGraphSeriesModel"/> class.
      /// </summary>
      /// <param name="id">The id.</param>
      /// <param name="label">The label.</param>
      /// <param name="nonUnitizedLabel">The label of the series that does not contain unit information that is always banished from the show info.</param>
      /// <param name="chartType">Type of the chart.</param>
      /// <param name="fieldDefinitions">The field definitions.</param>
      /// <param name="scenarioID">The scenario ID.</param>
      /// <param name="field">The field.</param>
      public PressureGraphSeriesModel(int id, string label, string nonUnitizedLabel, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions, int scenarioID, IUnitizedField field)
         : base(id, label, nonUnitizedLabel, chartType, fieldDefinitions, scenarioID)
         {
            // The shorter constructor routes here with an empty non-unitized label.
            this.field = field;
         }

      #endregion Constructors 

      #region Properties (1) 

      /// <summary>
      /// Gets the field.
      /// </summary>
      /// <value>The field.</value>
      public IUnitizedField Field
      {
         get { return this.field; }
      }

      #endregion Properties 
   }

   /// <summary>
   /// PressureResultGraphFieldDefinition - A custom GraphFieldDefinition for the pressure graph.
   /// </summary>
   public class PressureResultGraphFieldDefinition : ResultUnitizedTimeVariantGraphFieldDefinitionBase
   {
      #region Fields (2) 

      /// <summary>
      /// The label is chosen by PressureGraphModel.NewGraphFieldDefinition and returned unchanged
      /// by DefaultLabel.
      /// </summary>
      private string label;
      /// <summary>
      /// This unit is read only by GetMinYValue, through the MinYValueUnit property.
      /// </summary>
      private Unit minYValueUnit;

      #endregion Fields 

      #region Constructors (2) 

      /// <summary>
      /// Initializes a new instance of the <see cref="PressureResultGraphFieldDefinition"/> class.
      /// </summary>
      /// <param name="axisType">Type of the axis.</param>
      /// <param name="graphModel">The graph model.</param>
      /// <param name="field">The field.</param>
      /// <param name="numericFormatter">The numeric formatter.</param>
      /// <param name="minYValueUnit">The minimum Y value in the formatter's display unit.</param>
      /// <param name="largestTimeStep">The largest time step.</param>
      public PressureResultGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IResultTimeVariantField field, NumericFormatter numericFormatter, string label, Unit minYValueUnit, double largestTimeStep)
         : base(axisType, graphModel, field, numericFormatter, largestTimeStep)
      {
          // This overload forwards the caller's largest time step to the base, while the other
          // overload passes 0.
          this.label = label;
          this.minYValueUnit = minYValueUnit;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="PressureResultGraphFieldDefinition"/> class.
      /// </summary>
      /// <param name="axisType">Type of the axis.</param>
      /// <param name="graphModel">The graph model.</param>
      /// <param name="field">The field.</param>
      /// <param name="numericFormatter">The numeric formatter.</param>
      /// <param name="minYValueUnit">The minimum Y axis value to display.</param>
      public PressureResultGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IResultTimeVariantField field, NumericFormatter numericFormatter, string label, Unit minYValueUnit)
         : base(axisType, graphModel, field, numericFormatter, 0)
      {
          this.label = label;
          this.minYValueUnit = minYValueUnit;
      }

      #endregion Constructors 

      #region Properties (2) 

      /// <summary>
      /// Gets the min Y value.
      /// </summary>
      /// <returns>The calculcated minimum Y axis value for the pressure chart.</returns>
      public override double GetMinYValue()
      {
         // The axis minimum is a quantity of 1 in MinYValueUnit, converted by this definition's
         // numeric formatter, so changing the unit passed in from the graph model changes the
         // floor of the chart.
         return NumericFormatter.DoubleFromDoubleUnit(1, MinYValueUnit);
      }

      /// <summary>
      /// Gets the name.
      /// </summary>
      /// <value>The name.</value>
      public override string Name
      {
         // The definition is named after its field, so two definitions over the same field share a
         // name.
         get { return Field.Name; }
      }

      /// <summary>
      /// Gets the default label.
      /// </summary>
      /// <value>
      /// </value>
      protected override string DefaultLabel
      {
          get
          {
              return label;
          }
      }

      #endregion Properties 

      #region Methods (4) 
      // Protected Methods (2) 

      /// <summary>
      /// Gets the values impl.
      /// </summary>
      /// <param name="graphSeriesModel">The graph series ID.</param>
      /// <returns></returns>
      protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
      {
         // The scenario comes from the series, so one field definition can serve series from
         // several scenarios.
         int scenarioID = GetScenarioID(graphSeriesModel);
         if (Field is IResultTimeVariantField)
         {
            IResultTimeVariantField resField = (IResultTimeVariantField)Field;
            Array values = new double[0];
            // A scenario without results yields a two-element array of zeros instead of reading
            // from the field. A scenario with results yields the time series for the series'
            // element id.
            if (resField.HasResults(scenarioID))
            {
               values = resField.GetValuesOverTime(graphSeriesModel.Id, scenarioID);
            }
            else
            {
               values = new double[2];
            }
            return values;
         }
         else
         {
            IDictionary dict = null;
            try
            {
               // Any exception from GetValues is swallowed and the definition returns an empty
               // array.
               dict = Field.GetValues();
            }
            catch
            {
          return new double[0];
         }

            double[] values = new double[dict.Count];
            for (int i = 0; i < dict.Count; i++)
            {
               // Values are read by integer keys 0 to Count-1 and unboxed as double. The
               // dictionary must therefore use consecutive int keys starting at 0 and hold boxed
               // doubles; otherwise the cast throws.
               values[i] = (double)dict[i];
            }
            return values;
         }
      }

      #endregion Methods 

      #region Members. (2) 

      /// <summary>
      /// This private accessor is used only by GetMinYValue.
      /// </summary>
      private Unit MinYValueUnit
      {
         get { return minYValueUnit; }
      }

      #endregion Members.
   }

   /// <summary>
   /// A read-only list of trials. Each element-manager row is an object array of the row key (a
   /// time step index or a zero-based element id), the trial number counted from 1, and the
   /// relative flow change. Rows are shown in three columns whose order Copy relies on.
   /// </summary>
   public class TrialsListViewEditorModel : DisconnectedObjectEditorModelBase, IListViewEditorModel
   {

      /// <summary>
      /// Created lazily by ColumnDefinitions and refilled by InitializeColumnDefinitions after
      /// every clear.
      /// </summary>
      private IList m_listColumnDefinitions;
      private IDomainDataSet m_domainDataSet;
      /// <summary>
      /// A cache of untranslated time steps for the active scenario and subnetwork. LoadTrials sets
      /// it to null and the TimeSteps getter fills it on the next read.
      /// </summary>
      private double[] m_doubleTimeSteps;
      private int m_intActiveScenarioID;
      /// <summary>
      /// A value of -1 means no subnetwork. In that case LoadTrials loads nothing and TimeSteps
      /// leaves the cache null.
      /// </summary>
      private int m_intSubnetworkID;

      protected IDomainDataSet DomainDataSet
      {
         get
         {
            return m_domainDataSet;
         }
      }

      /// <summary>
      /// The engine name is resolved on every read from the stored active scenario id. Reads made
      /// early in LoadTrials therefore use the scenario from the previous load, not the one being
      /// loaded.
      /// </summary>
      protected virtual string NumericalEngineTypeName
      {
         get
         {
            return ((IScenario)DomainDataSet.ScenarioManager.Element(ActiveScenarioID)).GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
         }
      }

      public TrialsListViewEditorModel(IObjectListManager objectListManager, Syrofen.Framework.Manager.NumericPresentationManager npm, IDomainDataSet domainDataSet, int subnetworkID) :
         base("TrialsListViewEditorModel", objectListManager, npm)
      {
         // The data set must be assigned before the next line, because DomainDataSet reads this
         // field.
         this.m_domainDataSet = domainDataSet;
         this.m_intActiveScenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
         this.m_intSubnetworkID = subnetworkID;
         InitializeColumnDefinitions();
      }

      public void HandleProjectOpened(ProjectEventArgs apea)
      {
         // Rebuilding runs unconditionally on open, while a project change rebuilds only for a
         // non-null, open project.
         this.UpdateEditorModel(apea.Project);
      }

      public void HandleProjectChanged(ProjectEventArgs apea)
      {
         if (apea.Project != null && apea.Project.IsOpen)
            this.UpdateEditorModel(apea.Project);
      }

      public void HandleProjectClosed(ProjectEventArgs apea)
      {
         // Closing drops the data set and the numeric presentation manager, resets the scenario id
         // to 0 and empties definitions and rows. The subnetwork id and the time-step cache are
         // left as they were.
         m_domainDataSet = null;
         m_intActiveScenarioID = 0;
         this.SetNumericPresentationManager(null);
         this.FieldDefinitions.Clear();
         this.ColumnDefinitions.Clear();
         ((Syrofen.Water.Forms.Support.Scenarios.TrialElementManager)this.ElementManager).Clear();
         // An ItemsRemoved notification with an empty list is the refresh signal this class raises
         // after every change to its rows.
         this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, new System.Collections.ArrayList()));
      }

      /// <summary>
      /// Produces tab-separated text: a header line of column labels, then one line per row, with a
      /// tab after every cell and CRLF line ends. Progress runs one step per row between BeginTask
      /// and EndTask.
      /// </summary>
      public string Copy(Syrofen.Support.User.IProgressIndicator progressIndicator)
      {
         string compositedString = string.Empty;

         progressIndicator.IncrementTask();

         progressIndicator.BeginTask(this.Count);

         for (int j = 0; j < this.ColumnDefinitions.Count; j++)
         {
            compositedString = compositedString + ((ColumnDefinition)this.ColumnDefinitions[j]).Label + "\t";
         }
         compositedString += "\r\n";

         for (int i = 0; i < this.Count; i++)
         {
            for (int j = 0; j < this.ColumnDefinitions.Count; j++)
            {
               switch (j)
               {
                  case 0:
                     // The first column is written as the row label, which is the time-of-day text
                     // built by GetRowLabelAt rather than the raw stored index.
                     compositedString = compositedString + this.GetRowLabelAt(i) + "\t";
                     break;
                  case 2:
                     compositedString = compositedString + this.FormatRelativeFlowChange(Convert.ToDouble((string)((ColumnDefinition)this.ColumnDefinitions[j]).GetValueAt(i))) + "\t";
                     break;
                  default:
                     // Every other column is written with its value's ToString.
                     compositedString = compositedString + ((ColumnDefinition)this.ColumnDefinitions[j]).GetValueAt(i).ToString() + "\t";
                     break;
               }
            }
            compositedString += "\r\n";
            progressIndicator.IncrementStep();
         }

         progressIndicator.EndTask();
         return compositedString;
      }


      /// <summary>
      /// Rows are cleared first. If the engine's result connection does not translate time steps,
      /// the method returns with the rows empty and raises no ItemsChanged event.
      /// </summary>
      public void LoadTrials(int[] selectedIndinces, int scenarioID, int subnetworkID, Syrofen.Support.User.IProgressIndicator progressIndicator)
      {
         ((Syrofen.Water.Forms.Support.Scenarios.TrialElementManager)this.ElementManager).Clear();
         IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);

         if (!(scenario.Manager.DomainDataSet.NumericalEngine(NumericalEngineTypeName).ResultDataConnection is ITranslatingTimeStepsResultDataConnection))
         {
            return;
         }

         ((ITranslatingTimeStepsResultDataConnection)scenario.Manager.DomainDataSet.NumericalEngine(NumericalEngineTypeName).ResultDataConnection).ActiveSubnetworkID = subnetworkID;

         // The connection's ActiveSubnetworkID has already been changed by this point, even for an
         // empty selection or a subnetwork of -1.
         if (selectedIndinces.Length < 1)
         {
            this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, new System.Collections.ArrayList()));
            return;
         }
         if (subnetworkID == -1)
         {
            this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, new System.Collections.ArrayList()));
            return;
         }
         if (DomainDataSet == null)
         {
            ((Syrofen.Framework.Manager.IObjectListManager)this.ElementManager).Elements().Clear();
            this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, new System.Collections.ArrayList()));
         }

         // Clearing the cache makes TimeSteps reload for the scenario and subnetwork stored on the
         // next two lines.
         m_doubleTimeSteps = null;
         m_intActiveScenarioID = scenarioID;
         m_intSubnetworkID = subnetworkID;

         int currentTimeStep = scenario.ActiveTimeStep;
         // "TrialsCollection" is read as a result field of the engine named by
         // NumericalEngineTypeName.
         Syrofen.Support.Support.IField field = DomainDataSet.ScenarioManager.ResultField("TrialsCollection", NumericalEngineTypeName);

         bool useRepHydTimeSteps = ((ITranslatingTimeStepsResultDataConnection)scenario.Manager.DomainDataSet.NumericalEngine(NumericalEngineTypeName).ResultDataConnection).UseReportingHydraulicTimeSteps;
         bool useHydrologicTimeSteps = ((ITranslatingTimeStepsResultDataConnection)scenario.Manager.DomainDataSet.NumericalEngine(NumericalEngineTypeName).ResultDataConnection).UseHydrologicTimeSteps;
         double[] doubleTimeSteps = null;
         // Both translation flags are switched off so that GetTimeStepsForSubnetworkID returns the
         // raw time steps of the subnetwork. The finally block restores the saved flags even if
         // the read throws; for example, a connection that had UseHydrologicTimeSteps set to true
         // has it set to true again afterwards.
         try
         {
            ((ITranslatingTimeStepsResultDataConnection)scenario.Manager.DomainDataSet.NumericalEngine(NumericalEngineTypeName).ResultDataConnection).UseReportingHydraulicTimeSteps = false;
            ((ITranslatingTimeStepsResultDataConnection)scenario.Manager.DomainDataSet.NumericalEngine(NumericalEngineTypeName).ResultDataConnection).UseHydrologicTimeSteps = false;
            doubleTimeSteps = ((ITranslatingTimeStepsResultDataConnection)scenario.Manager.DomainDataSet.NumericalEngine(NumericalEngineTypeName).ResultDataConnection).GetTimeStepsForSubnetworkID(scenario.Id, subnetworkID);
         }
         finally
         {
            ((ITranslatingTimeStepsResultDataConnection)scenario.Manager.DomainDataSet.NumericalEngine(NumericalEngineTypeName).ResultDataConnection).UseReportingHydraulicTimeSteps = useRepHydTimeSteps;
            ((ITranslatingTimeStepsResultDataConnection)scenario.Manager.DomainDataSet.NumericalEngine(NumericalEngineTypeName).ResultDataConnection).UseHydrologicTimeSteps = useHydrologicTimeSteps;
         }

         progressIndicator.IncrementTask();


         int activeSubNetworkID = subnetworkID;

         // A first selected index of 0 loads every time step, and each row is keyed by its time
         // step index. Larger values load only the chosen elements.
         if (selectedIndinces[0] == 0)
         {
            #region collective
            System.Array values = ((Syrofen.Domain.IResultTimeVariantField)field).GetValuesOverTime(activeSubNetworkID, scenarioID);
            // One progress step is taken per time step. The values array must have at least as
            // many entries as there are time steps, or GetValue throws IndexOutOfRangeException.
            progressIndicator.BeginTask(doubleTimeSteps.Length);
            for (int timeStep = 0; timeStep < doubleTimeSteps.Length; timeStep++)
            {
               if (activeSubNetworkID == -1)
                  activeSubNetworkID = timeStep;

               object dictionary = values.GetValue(timeStep);
               // A time step whose value is not a collection list manager adds no rows.
               if (dictionary is ICollectionFieldListManager)
               {
                  ICollectionFieldListManager collection = (ICollectionFieldListManager)dictionary;
                  Syrofen.Domain.IUnitizedField relativeFlowChangeField = (Syrofen.Domain.IUnitizedField)collection.Field("TrialsCollection_TrialRelativeFlowChage");

                  for (int trialIndex = 0; trialIndex < collection.Count; trialIndex++)
                  {
                     // Trial numbers are counted from 1, so trialIndex 0 is stored as trial 1.
                     this.ElementManager.Add(new object[] { timeStep, trialIndex + 1, relativeFlowChangeField.GetDoubleValue(trialIndex) });
                  }
               }
               // Abort is checked after a time step's rows are added, so rows loaded before the
               // abort stay in the list.
               if (progressIndicator.IsAborted)
                  break;
               progressIndicator.IncrementStep();
            }
            #endregion
         }
         else if (selectedIndinces[0] > -1)
         {
            #region single selection
            progressIndicator.BeginTask(selectedIndinces.Length);
            HmIDCollection ids = new HmIDCollection(selectedIndinces.Length);
            for (int i = 0; i < selectedIndinces.Length; i++)
            {
               // Selected indexes are counted from 1 and converted to zero-based ids. For example,
               // a selection of {3, 5} requests ids 2 and 4, which also become the row keys.
               ids.Add(selectedIndinces[i] - 1);
            }
            // The returned dictionary is keyed by those zero-based ids, which is why the lookup
            // below subtracts 1 again.
            IDictionary values = ((Syrofen.Domain.IResultTimeVariantField)field).GetValuesForElementIDs(ids, scenarioID, subnetworkID);
            for (int i = 0; i < selectedIndinces.Length; i++)
            {
               if (activeSubNetworkID == -1)
               {
                  activeSubNetworkID = selectedIndinces[i] - 1;
               }
               object dictionary = values[selectedIndinces[i] - 1];

               if (dictionary is ICollectionFieldListManager)
               {
                  ICollectionFieldListManager collection = (ICollectionFieldListManager)dictionary;
                  Syrofen.Domain.IUnitizedField relativeFlowChangeField = (Syrofen.Domain.IUnitizedField)collection.Field("TrialsCollection_TrialRelativeFlowChage");
               
                  for (int trialIndex = 0; trialIndex < collection.Count; trialIndex++)
                  {
                     this.ElementManager.Add(new object[] { selectedIndinces[i] - 1, trialIndex + 1, relativeFlowChangeField.GetDoubleValue(trialIndex) });
                  }
               }

               if (progressIndicator.IsAborted)
                  break;
               progressIndicator.IncrementStep();
            }
            #endregion
         }

         // A task is begun only when the first selected index is not negative, so EndTask is
         // matched to it. A negative first index loads no rows but still raises the refresh event.
         if (selectedIndinces[0] > -1)
         {
            progressIndicator.EndTask();
         }
         this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, new System.Collections.ArrayList()));
      }

      private double[] TimeSteps
      {
         get
         {
            // When the cache is null and a subnetwork is set, the time steps are fetched with both
            // translation flags switched off, as in LoadTrials. A composite engine delegates to
            // the engine active for the scenario and uses that engine's connection.
            if (m_doubleTimeSteps == null)
            {
               IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(ActiveScenarioID);

               if (m_intSubnetworkID > -1)
               {
                  INumericalEngine numericalEngine = scenario.Manager.DomainDataSet.NumericalEngine(scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord"));
                  if (numericalEngine is Syrofen.Domain.ICompositeNumericalEngine)
                  {
                     INumericalEngine actualNumericalEngine = ((ICompositeNumericalEngine)numericalEngine).GetActiveNumericalEngine(ActiveScenarioID);
                     bool useHydrologicTimeSteps = ((ITranslatingTimeStepsResultDataConnection)actualNumericalEngine.ResultDataConnection).UseHydrologicTimeSteps;
                     bool useRepHydTimeSteps = ((ITranslatingTimeStepsResultDataConnection)actualNumericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps;
                     try
                     {
                        ((ITranslatingTimeStepsResultDataConnection)actualNumericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps = false;
                        ((ITranslatingTimeStepsResultDataConnection)actualNumericalEngine.ResultDataConnection).UseHydrologicTimeSteps = false;
                        m_doubleTimeSteps = ((ITranslatingTimeStepsResultDataConnection)actualNumericalEngine.ResultDataConnection).GetTimeStepsForSubnetworkID
                           (ActiveScenarioID, m_intSubnetworkID);
                     }
                     finally
                     {
                        ((ITranslatingTimeStepsResultDataConnection)actualNumericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps = useRepHydTimeSteps;
                        ((ITranslatingTimeStepsResultDataConnection)actualNumericalEngine.ResultDataConnection).UseHydrologicTimeSteps = useHydrologicTimeSteps;
                     }
                  }
                  else
                  {
                     // A plain engine's connection flags are saved and restored around the read.
                     ITranslatingTimeStepsResultDataConnection connection = (ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection;
                     bool useHydrologicTimeSteps = connection.UseHydrologicTimeSteps;
                     bool useRepHydTimeSteps = connection.UseReportingHydraulicTimeSteps;
                     try
                     {
                        connection.UseReportingHydraulicTimeSteps = false;
                        connection.UseHydrologicTimeSteps = false;
                        m_doubleTimeSteps = connection.GetTimeStepsForSubnetworkID
                           (ActiveScenarioID, m_intSubnetworkID);
                     }
                     finally
                     {
                        connection.UseReportingHydraulicTimeSteps = useRepHydTimeSteps;
                        connection.UseHydrologicTimeSteps = useHydrologicTimeSteps;
                     }
                  }
               }
            }
            return m_doubleTimeSteps;
         }
      }

      private int ActiveScenarioID
      {
         get
         {
            return m_intActiveScenarioID;
         }
      }

      /// <summary>
      /// Rows have no check boxes and no image (index 0). The setters below return false to refuse
      /// every edit.
      /// </summary>
      public bool GetCheckedAt(int aposition)
      {
         return false;
      }

      public int GetIndexOfImageAt(int aposition)
      {
         return 0;
      }

      public string GetRowLabelAt(int aindex)
      {
         Syrofen.Support.Support.IField field = this.ElementManager.SupportedFields()[0];
         // The first stored value of the row indexes the time-step array, whatever the load mode,
         // and the seconds are truncated to int before formatting. For example, a key of 3 with
         // TimeSteps[3] equal to 5400.0 gives an hours-minutes-seconds string for 5400 seconds.
         string labelString = Syrofen.Support.Library.StringLibrary.ConvertSecondsToHourMinuteSecondString((int)this.TimeSteps[(int)field.GetValue(aindex)]);
         return labelString;

      }

      public bool SetRowLabelAt(int aposition, string alabel)
      {
         return false;
      }

      public bool SetCheckedAt(int aposition, bool aboolchecked)
      {
         return false;
      }

      public bool SupportsRowLabelEditing
      {
         get
         {
            return false;
         }
      }

      public bool SupportsCheckBoxes
      {
         get
         {
            return false;
         }
      }

      public bool SupportsRowReordering
      {
         get
         {
            return false;
         }
      }

      public bool SupportsColumnReordering
      {
         get
         {
            return false;
         }
      }

      public bool SupportsSorting
      {
         get
         {
            return false;
         }
      }

      public System.Collections.IList ColumnDefinitions
      {
         get
         {
            // The list is created on first access so that the constructor's
            // InitializeColumnDefinitions can add to it.
            if (m_listColumnDefinitions == null)
            {
               m_listColumnDefinitions = new System.Collections.ArrayList(2);
            }
            return m_listColumnDefinitions;
         }
      }

      /// <summary>
      /// Column width resizing is the only Supports flag in this class that returns true.
      /// </summary>
      public bool SupportsColumnWidthResizing
      {
         get
         {
            return true;
         }
      }

      public bool SupportsColumnLabelEditing
      {
         get
         {
            return false;
         }
      }

      public bool SupportsRowHeightResizing
      {
         get
         {
            return false;
         }
      }

      protected override void InitializeFieldDefinitions()
      {
         Syrofen.Support.Support.IField field = null;

         field = this.ElementManager.SupportedFields()[0];
         // Definitions are built from the first three supported fields of the element manager, in
         // order. InitializeColumnDefinitions then looks them up by name, so these fields must
         // carry the names it uses.
         this.FieldDefinitions.Add(Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, field, field.Name));

         field = this.ElementManager.SupportedFields()[1];
         this.FieldDefinitions.Add(Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, field, field.Name));

         field = this.ElementManager.SupportedFields()[2];
         this.FieldDefinitions.Add(Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, field, field.Name));
      }

      private void InitializeColumnDefinitions()
      {
         // The column widths are 12, 10 and 20. This order gives the time step, trial and relative
         // flow change columns positions 0, 1 and 2, which the switch in Copy depends on.
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("TimeStep"), 12));
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("TrialIndex"), 10));
         ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("RelativeFlowChange"), 20));
      }

      private string FormatRelativeFlowChange(double relativeFlowChange)
      {
         // Values are treated as unitless storage values and turned into view text by the relative
         // flow change formatter taken from the current numeric presentation manager.
         Syrofen.Support.Units.NumericConversionHandler nch = new Syrofen.Support.Units.NumericConversionHandler(
            Syrofen.Support.Units.Unit.UnitlessUnit,
            NumericPresentationManager[Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.RelativeFlowChangeFormatter)]);
         return nch.ViewStringFromStorageDouble(relativeFlowChange);
      }

      private void UpdateEditorModel(IProject project)
      {

         // The definitions are cleared before the data set changes so that stale fields from the
         // previous project are not kept.
         this.FieldDefinitions.Clear();
         this.ColumnDefinitions.Clear();

         this.SetNumericPresentationManager(project.NumericPresentationManager);

         // A project that is not an IDomainProject gives null here, and the read on the next
         // statement then throws NullReferenceException.
         m_domainDataSet = (project as IDomainProject).DomainDataSet;

         m_intActiveScenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;

         // Field definitions must exist before the column definitions, because columns look them
         // up by name.
         InitializeFieldDefinitions();

         InitializeColumnDefinitions();
         this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, new System.Collections.ArrayList()));
      }

   }
}
