using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Water.Forms.EditorModel.Domain.Polygons;
using Syrofen.Water.Forms.Forms.Components.Patterns;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.Components.Patterns;
using Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls;
using Syrofen.Water.Forms.EditorModel.Support;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using Syrofen.Water.Forms.Support.Domain;

namespace Syrofen.Water.Forms.EditorModel.Domain {
    /// <summary>
    /// Abstract base class serving as a common base for element editor models within water applications.
    /// </summary>
    public abstract class WaterElementEditorModelBase : GraphicalDomainElementEditorModelBase {

        /// <summary>
        /// Element editor models built as property grids outside a prototype manager must have a
        /// ParentFormUIModel, because editing their controls goes through it; types 70, 71 and 73
        /// are exempt from that check.
        /// </summary>
        public WaterElementEditorModelBase(string aname, int aelementTypeID, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject aprojectDomain, IApplicationModel aapplicationmodel, IGraphicalParentFormUIModel parentFormUIModel)
            : base(aname, aelementTypeID, amanager, anpm, achannel, aundomanager, aprojectDomain, aapplicationmodel, parentFormUIModel) {
            ////Some elements that do not support the ControlsCollectionField are property grid editor models see TFS # 3611.
            if(this is IPropertyGridEditorModel && !(Manager is IPrototypeDomainElementManager)) {
                switch(ElementTypeID){
                    case 70:
                    case 71:
                    case 73:
                        break;
                    default:
                        // Failing here at construction surfaces the missing parent form at once
                        // rather than later, when the controls editor is opened.
                        if(ParentFormUIModel == null) {
                            throw new NullReferenceException("ParentFormUIModel is null - it cannot be null!");
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Need to extend the report fields filtering to include time-variant result summaries.
        /// </summary>
        public override IList ReportFieldDefinitions() {

            //This will include the specified time-variant field definitions.
            IncludeTimeVariantResults = HasResultsSummarySection;

            //We need to force inclusion of this otherwise it will be filtered out.
            IList toReturn = FilteredFieldDefinitions();
            // HasResultsSummarySection is read again here instead of reusing the flag, so the
            // summary section is only added when the scenario currently has results with more than
            // one time step.
            if(HasResultsSummarySection && IncludeTimeVariantResults) {
                // The summary collection is added after filtering, so the filter never gets a
                // chance to drop it.
                toReturn.Add(NewResultsSummaryCollectionFieldDefinition());
            }

            //Reset it back to true - just in case.
            IncludeTimeVariantResults = true;

            // IncludeTimeVariantResults has already been put back to true, so callers that are not
            // building a report still see time-variant fields.
            return toReturn;
        }

        /// <summary>
        /// We need to make sure that the ControlsCollectionField element does not get filtered out for
        /// the report generation. The currect design dictates that regular FieldDefinitions can only end up
        /// within a PropertyGrid. CollectionFieldDefinitions can end up within a TableDialog, PropertyGrid,
        /// or individual table cells. Because the ControlsCollection is only editable via a TableDialog, it
        /// will not be included in the Report unless we explicitly inject it here.
        /// </summary>
        public override IList FilteredFieldDefinitions() {
            // The base list is copied into a new ArrayList so that appending ControlsCollection
            // never changes the list the base class returned.
            ArrayList toReturn = new ArrayList();
            toReturn.AddRange(base.FilteredFieldDefinitions());

            //Make sure ControlsCollection appears. Kinda a hack, but it works.
            IFieldDefinition controlsCollectionFD = FieldDefinitionNamed("ControlsCollection");
            // Element types that never get ControlsCollection (see InitializeFieldDefinitions)
            // return null here, and nothing is appended for them.
            if(controlsCollectionFD != null) {
                toReturn.Add(FieldDefinitionNamed("ControlsCollection"));
            }
            return toReturn;
        }

#region Results Reporting
        /// <summary>
        /// Builds one report table section per result time step. When the EpaNet result connection
        /// is not active, it builds a single section for the first step instead.
        /// </summary>
        public virtual ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids) {

            //Path at this moment has one TimeIndex for each HmIDCollections to make life a bit easier.
            IDictionary timeStepMap = TimeStepMap(ids);

            // ElementResultsFields fills this array with one width per result field, and the two
            // are indexed together when columns are added below.
            int[] columnWidths;
            //If the results from for some reason are not available this count will be zero.
            FieldCollection resultFields = ElementResultsFields(out columnWidths);
            
            ReportSectionCollection toReturn = new ReportSectionCollection();

            IField idField = Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 5);

            int idIndex = 0;

            // When the connection is active, the length of this array sets how many sections are
            // produced.
            double[] timeStepsInSeconds = new double[0];

            IDomainDataSet model = Manager.DomainDataSet;
            INumericalEngine engine = model.NumericalEngine("EpaNetEngine");

            if(engine.ResultDataConnection.IsActive(model.ScenarioManager.ActiveScenarioID)) {
                timeStepsInSeconds = engine.ResultDataConnection.TimeStepsInSeconds(model.ScenarioManager.ActiveScenarioID);
            } else {
                // A one-element array holding 0.0 still gives exactly one section, labelled with
                // time zero.
                timeStepsInSeconds = new double[1];
            }

            for(int i = 0; i < timeStepsInSeconds.Length; i++) {
                //Reset.
                ElementIds.Clear();

                // The element id wraps back to the start of ids, so with 3 ids and 5 time steps
                // the ids used are 0,1,2,0,1.
                if(idIndex > ids.Count - 1) {
                    idIndex = 0;
                }

                //We don't use the ElementIdsProperty here on purpose because we need to 
                //directly modify the ID.
                ElementIds.Add(ids[idIndex]);
                // Position has to be recalculated after ElementIds is replaced, because the code
                // below reads ElementIds[Position].
                InitializePosition();

                idIndex++;

                ElementResultsCollectionField collectionField = new ElementResultsCollectionField();
                IElementResultsCollectionFieldListManager clfm = (IElementResultsCollectionFieldListManager)collectionField.GetValue(0);

                for(int j = 0; j < resultFields.Count; j++) {
                    clfm.AddField(resultFields[j], columnWidths[j]);
                }

                // The map is keyed by time step index. TimeStepMap has to have produced at least
                // as many entries as timeStepsInSeconds, or this cast gets null.
                HmIDCollection idCollection = (HmIDCollection)timeStepMap[i];

                for(int j = 0; j < idCollection.Count; j++) {
                    clfm.AddElementID(idCollection[j]);
                }

                int fixedIndex = i;

                // ElementResultsTableEditorModel keeps these values in statics, so they have to be
                // set before each table editor model is created, and a later section overwrites
                // them.
                ElementResultsTableEditorModel.ScenarioId = Manager.DomainDataSet.ScenarioManager.ActiveScenarioID;
                ElementResultsTableEditorModel.ParentElementID = ElementIds[Position];
                ElementResultsTableEditorModel.ScenarioManager = Manager.DomainDataSet.ScenarioManager;

                CollectionDomainFieldDefinition collectionFD = new CollectionDomainFieldDefinition(Name, typeof(ElementResultsTableEditorModel),
                    this, NumericPresentationManager, collectionField, collectionField.Name, collectionField.GetEmptyCollectionFieldListManager());

                // GetValue creates the table editor model, and its InitializeFieldDefinitions
                // reads the statics that were set just above.
                ITableEditorModel tableEditorModel = (ITableEditorModel)((IDomainFieldDefinition)collectionFD).GetValue(ElementIds[Position]);

                XtraReportCollectionSection section = new XtraReportCollectionSection(collectionFD.Name, SectionLabel(fixedIndex, timeStepsInSeconds), null, tableEditorModel);
                section.UseBorders = true;
                section.WrapTable = true;
                section.UseColumnWidthInCharacters = true;
                section.AddPageBreak = false;
                section.DisplayGroupHeader = true;
                section.UseGroupHeader = true;
                section.UseCustomFont = true;
                section.FontFamilyName = "Tahoma";
                section.FontSize = 8.25F;
                toReturn.Add(section);
            }

            return toReturn;
        }

        protected override void IntializeSupportedResultFieldDefinitions(FieldCollection aresultFieldCollection) {
            base.IntializeSupportedResultFieldDefinitions(aresultFieldCollection);
        }
#endregion

        #region Factory Method
        protected override Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel 
            NewCollectionFormModelElementInfo(CollectionDomainFieldDefinition collectionfielddefinition, CollectionDomainFieldDefinition acfdReporting, 
            string helpID, IElementEditorModel aeditormodel, IApplicationModel aapplicationmodel, int aintElementId, int aintElementTypeId) {

            return new Syrofen.Drawing.Control.Application.XtraGenericCollectionEditorFormModel(
                collectionfielddefinition.Name, aeditormodel, collectionfielddefinition, helpID, aintElementId, aintElementTypeId, acfdReporting);
        }

        ///<summary>
        ///Method used to create an appropriate field definition for a given result field.
        ///</summary>
        protected override IFieldDefinition NewResultFieldDefinition(IResultField aresultField) {
            if(aresultField.Name == "IdahoControlsResults_IsControlled") {
                return new Syrofen.Water.Forms.Support.Domain.IsControlledFieldDefinition(this, aresultField, aresultField.Name, ((IDomainField)aresultField).FieldType.DefaultValue(), Project);
            } else {
                return base.NewResultFieldDefinition(aresultField);
            }
        }
        #endregion

        /// <summary>
        /// Property grid editor models in the listed element types, and those under a prototype
        /// manager, get no ControlsCollection field; all other elements get an editable one.
        /// </summary>
        protected override void InitializeFieldDefinitions() {
            base.InitializeFieldDefinitions();

            //Add this for IPropertyGridEditorModels because their editorModel implementations (such as UnitCost, Volume, Energy) don't include it in the new version.
            if(this is IPropertyGridEditorModel && !(Manager is IPrototypeDomainElementManager)) {
                switch(ElementTypeID) {
                    case 23:
                    case 24:
                    case 26:
                    case 70:
                    case 71:
                    case 73:
                    case 300:
                    case 301:
                    case 303:
                    case 305:
                    case 306:
                    case 307:
                    case 309:
                    case 310:
                    case 321:
                        break;  //Do Nothing
                    default:
                        ControlsCollectionField controlsCollectionField = new ControlsCollectionField();
                        CollectionDomainFieldDefinition controlsCollectionFieldDefinition = new CollectionDomainFieldDefinition(controlsCollectionField.Name,
                            typeof(Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls.ControlsCollectionTableEditorModel), this, NumericPresentationManager, controlsCollectionField, controlsCollectionField.Name);
                        // The field is made editable so the TableDialog shows a button that opens
                        // the controls editor; the grid itself does not edit its value.
                        controlsCollectionFieldDefinition.ReadOnly = false;
                        ////This type of field is intended to only appear in the PropertyGrid.
                        ////But for edit commands we extend it so that TableDialog uses a button to launch the config screen for filtering controls.)
                        controlsCollectionFieldDefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditControls"], new SimpleCommand(EditControls)));
                        FieldDefinitions.Add(controlsCollectionFieldDefinition);
                        break;
                }
            }
        }

#region Result Reporting
        //This must be overridden in the case where the derived element needs to expose results,
        //otherwise an exception will be raised when trying to create a table as the collection
        //will be empty. The item needing an override will be easy to find as they will be the
        //resulting collections of zero length.

        protected virtual FieldCollection ElementResultsFields(out int[] columnWidths) {
            // With empty fields, each report table has no columns. Element types that report
            // results have to override this and return one width per field.
            columnWidths = new int[0];
            return new FieldCollection();
        }

        /// <summary>
        /// The index has to lie within timeStepsInSeconds. The time is converted from seconds into
        /// the display unit of the time formatter.
        /// </summary>
        protected virtual string SectionLabel(int index, double[] timeStepsInSeconds) {
            NumericFormatter formatter = NumericPresentationManager[StandardNumericFormatters.Time.ToString().ToLowerInvariant()];

            return TextManager.Current["ElementResultsSectionWithTime", TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(this.ElementTypeID)],
                formatter.StringFromDoubleUnit(timeStepsInSeconds[index], Unit.Seconds), formatter.DisplayUnit.Label];        
        }
#endregion

#region WaterSpecific Features
        #region HandlerMethods
        /// <summary>
        /// The choices are the support elements of type 50 whose PatternCategory equals
        /// PatternFilter, with a FixedPattern entry of id 0 placed first.
        /// </summary>
        protected virtual IList HandleGetPatternList(IFieldDefinition afd, int aintId) {
        #region DataRetrieval
            //Set. Only matters for pumps and control valves, but no harm in setting.
            ActivePatternRelatedFieldDefinition = afd;
            
            IDomainDataSet domainDataSet = Project.DomainDataSet;
            IField patternCategoryField = domainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager).SupportElementField("PatternCategory");
            IFilterContext filterContext = new FilterContext(patternCategoryField, ComparisonOperator.EqualTo, (int)PatternFilter);
            FilterContextCollection fcc = new FilterContextCollection(new IFilterContext[] { filterContext });
            HmIDCollection ids = (HmIDCollection)domainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager).SelectElementIDs(new SortContextCollection(), fcc);

            IField labelField = domainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, 50);
            ModelingElementManagerWrapper patterns = new ModelingElementManagerWrapper(ids, domainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager), 
                true, new DictionaryEntryEx(TextManager.Current["FixedPattern"], 0),
                Project.Options.ElementIdentifierFormat);
        #endregion

            return patterns.AvailableChoices(afd, aintId);
        }

        /// <summary>
        /// The pattern editor opens as a modal dialog, with the pattern currently assigned to
        /// patternFieldName highlighted.
        /// </summary>
        protected void EditPattern(string patternFieldName) {
            PatternEditorFormModel editorFormModel = ((WaterEditorFormModelFactory)((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)ApplicationModel).EditorFormModelFactory).NewPatternEditorFormModel();
            PatternEditorForm editor = new PatternEditorForm(editorFormModel);
            int patternId = editorFormModel.GetEditPatternId(this, patternFieldName);

            editorFormModel.InitiallyHighlightedPatternId = patternId;

            Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(editor, ApplicationModel.UserInterface.OwnerWindow, true);
        }
        #region AirFlow
        protected virtual void EditAirFlowCurves() {
            ParentFormUIModel.ExecuteCommand(CommandType.AirFlowCurve);
        }
        #endregion
        protected IList GetZoneList(IFieldDefinition fd, int id) {
            IModelingElementManager collectionelementmanager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.ZoneElementManager);

            // The list of zones, support elements of type 53, starts with a "none" entry whose id
            // is 0.
            ModelingElementManagerWrapper emw = new ModelingElementManagerWrapper(collectionelementmanager,
                    true, new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], 0), Project.Options.ElementIdentifierFormat);

            return emw.AvailableChoices(fd, id);
        }

        /// <summary>
        /// Returns true if 'Specify Initial Conditions' is checked in the RENDATIA numeric engine. False if 'Specify Initial Conditions' is not checked in the RENDATIA numeric engine
        /// or if the scenario no longer contains an RENDATIA numeric engine.
        /// </summary>
        protected bool GetSpecifyInitialConditionsCalcOption() {
            string engineName = "HammerNumericalEngine";
            int calcOptionsId = ActiveScenario.CalculationOptionsID(engineName);

            // A CalculationOptionsID of zero or less means the scenario has no Hammer engine
            // options, and it is treated as not specifying initial conditions.
            if(calcOptionsId > 0) {
                IField specifyInitialConditionsField = Project.DomainDataSet.ScenarioManager.CalculationOptionsManager(engineName).CalculationOptionsField("HammerNumericalEngine_SpecifyInitialConditions");
                return (bool)specifyInitialConditionsField.GetValue(calcOptionsId);
            } else {
                return false;
            }
        }

        /// <summary>
        /// Returns true, meaning the field should be treated as read-only, whenever initial
        /// conditions are not specified.
        /// </summary>
        protected bool HandleInitialConditions(IFieldDefinition fd, int id) {
            return !GetSpecifyInitialConditionsCalcOption();
        }

        protected virtual IList HandleGetAirFlowCurvesList(IFieldDefinition afd, int aintId) {

            IDomainDataSet domainDataSet = Project.DomainDataSet;
            IField labelField = domainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, 68);
            ModelingElementManagerWrapper emw = new ModelingElementManagerWrapper(domainDataSet.SupportElementManager((int)SupportElementType.AirFlowCurveManager), true, Project.Options.ElementIdentifierFormat);

            return emw.AvailableChoices(afd, aintId);
        }

        #endregion

        #region SelectionSinglePick
        protected void DoSelectionSinglePick(string afieldName, params int[] avalidTypeIds) {
            SelectionSinglePick selectionSinglePick = new SelectionSinglePick(Manager.DomainDataSet, this, afieldName, avalidTypeIds);
            DoSelectionSinglePick(selectionSinglePick);
        }

        protected void DoSelectionSinglePick(SelectionSinglePick aselectionSinglePick) {
            Form results = new SelectFromDrawingAssistanceForm(aselectionSinglePick, 
                ParentFormUIModel.LayoutController.FeatureManager);
            // The assistance form is modeless, so the user can still click in the drawing while
            // the pick is running.
            results.Show();

            // When AutoCAD is observing, the pick goes through AutoCAD's feature manager;
            // otherwise it runs in the stand-alone drawing.
            if(ApplicationModel.Context.IsAutoCADObserving) {
                ParentFormUIModel.LayoutController.FeatureManager.DoSinglePick(aselectionSinglePick, false, TextManager.Current["SinglePickSelectionLabel"]);
            } else {
                ((StandAloneFeatureManagerBase)ParentFormUIModel.LayoutController.FeatureManager).DoSingleElementPick(aselectionSinglePick);
            }
        }
        #endregion
#endregion

#region Properties

#region Scenario related Stuff
        protected IScenario ActiveScenario {
            get {
                IScenarioManager scenarioManager = Project.DomainDataSet.ScenarioManager;
                return (IScenario)scenarioManager.Element(scenarioManager.ActiveScenarioID);
            }
        }
        #endregion

        ///<summary>
        ///When using pressure dependent demand we need a subset of the total catalog. If there is a valve that needs the response curves this gets set appropriately.
        ///</summary>
        protected IFieldDefinition ActivePatternRelatedFieldDefinition {
            get { return m_ActivePatternRelatedFieldDefinition; }
            set { m_ActivePatternRelatedFieldDefinition = value; }
        }

        private IFieldDefinition m_ActivePatternRelatedFieldDefinition = null;
        #endregion

#region Logic Controls
        private void EditControls() {
            // A null parent is tolerated here only for editor models that are not property grids,
            // or that sit under a prototype manager; everything else throws.
            if(ParentFormUIModel != null) {
                ((Application.WaterParentFormUIModelBase)ParentFormUIModel).OpenAndFilterControls(Project, ElementTypeID, ElementId);
            } else if(ParentFormUIModel == null && this is IPropertyGridEditorModel && !(Manager is IPrototypeDomainElementManager)) {
                throw new ApplicationException("The ParentFormUIModel is null but the EditorModel requires it to be non-null to edit controls.");
            }
        }
#endregion

#region Result Reporting
        #region Time
        /// <summary>
        /// Every time step maps to the same ids collection. With no results, the map has a single
        /// entry at key 0.
        /// </summary>
        private IDictionary TimeStepMap(HmIDCollection ids) {
            double[] timeInSecondsArray = new double[1];
            IDictionary map = new Hashtable(1);

            IDomainDataSet model = Manager.DomainDataSet;
            INumericalEngine engine = model.NumericalEngine("EpaNetEngine");
            int activeId = model.ScenarioManager.ActiveScenarioID;

            if(engine.ResultDataConnection.HasResults(activeId)) {
                // The result connection is opened here so that later reads of time steps and
                // IsActive in NewElementResultsReportSection see it as open.
                if(!engine.ResultDataConnection.IsActive(activeId)) {
                    engine.ResultDataConnection.Open(activeId);
                }

                timeInSecondsArray = engine.ResultDataConnection.TimeStepsInSeconds(activeId);
                map = new Hashtable(timeInSecondsArray.Length);
                for(int i = 0; i < timeInSecondsArray.Length; i++) {
                    map.Add(i, ids);
                }
            } else {
                map.Add(0, ids);
            }

            return map;
        }
        #endregion
        #region Properties
        protected override string HasCalculationMessagesNowFieldName {
            get { return "IdahoDomainElementResults_HasCalculationMessagesNow"; }
        }

        ///<summary>
        ///At this time summaries are only shown if the scenario has been run in the past and has more than one time step.
        ///</summary>
        protected override bool HasResultsSummarySection {
            get {
                INumericalEngine engine = Manager.DomainDataSet.NumericalEngine("EpaNetEngine");
                bool toReturn = engine.ResultDataConnection.HasResults(Manager.DomainDataSet.ScenarioManager.ActiveScenarioID);

                if(toReturn) {
                    double[] timeInSecondsArray = engine.ResultDataConnection.TimeStepsInSeconds(Manager.DomainDataSet.ScenarioManager.ActiveScenarioID);
                    // A single time step gives no summary, because a summary over time needs two
                    // or more points.
                    toReturn = toReturn && timeInSecondsArray.Length > 1;
                }

                return toReturn;
            }
        }
        #endregion
#endregion

#region Virtual and Abstraction
        protected virtual PatternCategoryEnum PatternFilter {
            get {
                // Derived editors override this to narrow the pattern list; the default is the
                // first value of the enumeration.
                return default(PatternCategoryEnum);
            }
        }
#endregion

    }
}
