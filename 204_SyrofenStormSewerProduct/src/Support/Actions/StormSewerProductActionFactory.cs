/*
 * Creates the storm sewer product's action objects (importers, exporters, compute and validate
 * runs, editors, reports and tools), building a new instance on every call. Each factory method
 * asks the base factory for the shared query application state, typed as IQueryApplicationState or
 * IQueryGraphicalApplicationState to match what the action's constructor accepts, and passes it in
 * with the caller's arguments. Most short overloads fill in a default, such as -1, 0, null or
 * false, and forward to a fuller overload. Several methods read the active scenario ID from the
 * current project at the moment they are called. The factory also implements IMessageHandler and
 * hands itself to the GVF, GVF pressure, gutter-solve and hydrology-only compute actions as their
 * message handler, and ShowWarning shows a warning box owned by the application window.
 */
using System;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Drawing;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Drawing.Control.Support.Actions.File;
using Syrofen.Drawing.Control.Support.Actions.Reports;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Support.Actions.Analysis;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.ProjectWiseFacade;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.StormSewer.Support.Actions.Analysis.Alternatives;
using Syrofen.StormSewer.Support.Actions.Tools;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.StormSewer;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Support.Actions;
using Syrofen.Framework;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.Actions.Analysis;
using Syrofen.StormSewerProduct.Support.Actions.Analysis.Alternatives;
using Syrofen.StormSewerProduct.Support.Actions.Analysis.Calculations;
using Syrofen.StormSewerProduct.Support.Actions.Collections;
using Syrofen.StormSewerProduct.Support.Actions.Components;
using Syrofen.StormSewerProduct.Support.Actions.Components.Calculators;
using Syrofen.StormSewerProduct.Support.Actions.Components.Hydraulics;
using Syrofen.StormSewerProduct.Support.Actions.Components.Hydrology;
using Syrofen.StormSewerProduct.Support.Actions.Components.SWMM;
using Syrofen.StormSewerProduct.Support.Actions.Drawing;
using Syrofen.StormSewerProduct.Support.Actions.EditorModel.Domain;
using Syrofen.StormSewerProduct.Support.Actions.EditorModel.Scenarios.CalculationOptions;
using Syrofen.StormSewerProduct.Support.Actions.File.DGN;
using Syrofen.StormSewerProduct.Support.Actions.File.Export;
using Syrofen.StormSewerProduct.Support.File.Export.FenleLix;
using Syrofen.StormSewerProduct.Support.Actions.File.Import;
using Syrofen.StormSewerProduct.Support.Actions.File.RepositoryManagement;
using Syrofen.StormSewerProduct.Support.Actions.Graphing;
using Syrofen.StormSewerProduct.Support.Actions.Reports;
using Syrofen.StormSewerProduct.Support.Actions.Tools;
using Syrofen.StormSewerProduct.Support.Actions.Tools.Analysis;
using Syrofen.StormSewerProduct.Support.Actions.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.StormSewerProduct.Support.File.Import.LandXML;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Water.Forms.Support.Actions.Components;
using Syrofen.Water.Forms.Support.Actions.Tools;

namespace Syrofen.StormSewerProduct.Support.Actions
{
	/// <summary>
	/// Several base-factory methods are overridden here (publish, design sync, calculation summary,
	/// validate, SCADA, energy pricing, model builder, pond maker, terrain label and XML report) to
	/// return product-specific subclasses, so code holding only a StormSewerActionFactory reference
	/// still gets these variants.
	/// </summary>
	public class StormSewerProductActionFactory : StormSewerActionFactory, IMessageHandler
	{
    #region Constructor

    /// <summary>
    /// The factory keeps no fields of its own. The state given here is held by the base factory and
    /// fetched again through GetQueryApplicationState&lt;T&gt; by every method below, so all
    /// actions built by one factory share the same application state.
    /// </summary>
    public StormSewerProductActionFactory(IQueryGraphicalApplicationState queryApplicationState)
      : base(queryApplicationState)
    {
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// In this overload the action receives no file name and must get one on its own; the next
    /// overload supplies the name. The form model factory is forwarded unchanged in both.
    /// </summary>
    public StormSewerProductImportDatabaseAction GetStormSewerProductImportDatabaseAction(bool fromLocalFile, WaterEditorFormModelFactory waterFormModelFactory)
    {
      return new StormSewerProductImportDatabaseAction(
        base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), fromLocalFile, waterFormModelFactory);
    }

    /// <summary>
    /// Same action type as the overload above, with the file name added between fromLocalFile and
    /// the form model factory, matching the order the constructor expects.
    /// </summary>
    public StormSewerProductImportDatabaseAction GetStormSewerProductImportDatabaseAction(bool fromLocalFile, string fileName,
      WaterEditorFormModelFactory waterFormModelFactory)
    {
      return new StormSewerProductImportDatabaseAction(
        base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), fromLocalFile, fileName, waterFormModelFactory);
    }

    /// <summary>
    /// The parameterless form builds an action with only the application state, leaving file choice
    /// to the action. The object-based overload below falls back to this one.
    /// </summary>
    public ImportSwmm5Action GetImportSwmm5Action()
    {
      return new ImportSwmm5Action(base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
    }

    /// <summary>
    /// Takes the file name before the local-file flag, which is the reverse of the import-database
    /// overloads above.
    /// </summary>
    public ImportSwmm5Action GetImportSwmm5Action(string filename, bool fromLocalFile)
		{
			return new ImportSwmm5Action(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), filename, fromLocalFile);
		}

    /// <summary>
    /// Accepts loosely typed data, for example from a command argument. Only an object[] is
    /// unpacked, and anything else, including null, falls through to the parameterless overload.
    /// </summary>
    public ImportSwmm5Action GetImportSwmm5Action(object data)
    {
      if (data is object[])
      {
        // The array layout is fixed: element 0 must be the file name and element 1 the local-file
        // flag. Given { "a.inp", true }, this yields GetImportSwmm5Action("a.inp", true).
        Object[] dataArray = (object [])data;
        // A non-string element 0 throws InvalidCastException. A null element 0 casts to a null
        // file name without error.
        string filename = (string)dataArray[0];
        // Unboxing requires a real bool. A null element 1 throws NullReferenceException, and an
        // array shorter than two elements has already thrown IndexOutOfRangeException at this
        // point or on the line above.
        bool fromLocalFile = (bool)dataArray[1];

        return GetImportSwmm5Action(filename, fromLocalFile);
      }

      return GetImportSwmm5Action();
    }

    /// <summary>
    /// Takes both the file and the name of the model inside it, for extracting one model from that
    /// file.
    /// </summary>
    public ExtractDGNModelAction GetExtractDGNModelAction(string filename, string modelname)
    {
      return new ExtractDGNModelAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), filename, modelname);
    }

    /// <summary>
    /// Only the file name is given here. Picking which embedded model to use is left to the action
    /// itself.
    /// </summary>
    public SelectDGNEmbeddedModelAction GetSelectDGNEmbeddedModelAction(string filename)
    {
      return new SelectDGNEmbeddedModelAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), filename);
    }

    public OpenDGNEmbeddedModelAction GetOpenDGNEmbeddedModelAction(string filename)
		{
			return new OpenDGNEmbeddedModelAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), filename);
		}

    /// <summary>
    /// The save action works on the given DGN-aware project object rather than on a file name.
    /// </summary>
    public SaveDGNEmbeddedModelAction GetSaveDGNEmbeddedModelAction(IDGNAwareProject project)
		{
			return new SaveDGNEmbeddedModelAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), project);
		}

    /// <summary>
    /// Both flags go straight to the action. The parameterless overload below leaves them to the
    /// action's own constructor defaults instead of choosing values here.
    /// </summary>
    public ImportInRoadsAction GetImportInRoadsAction(bool createProjectIfNonEmpty, bool forceProjectWiseOnly)
		{
			return new ImportInRoadsAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), createProjectIfNonEmpty,
        forceProjectWiseOnly);
		}

		public ImportInRoadsAction GetImportInRoadsAction()
		{
			return new ImportInRoadsAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
		}

		/// <summary>
		/// The parameters object is passed through untyped, so its expected shape is set by
		/// ImportSwrAction. This factory does not inspect it.
		/// </summary>
		public ImportSwrAction GetImportSwrAction(object parameters, WaterEditorFormModelFactory waterFormModelFactory)
		{
			return new ImportSwrAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), parameters, waterFormModelFactory);
		}

		/// <summary>
		/// As with the SWR import, the parameters are forwarded unchanged without any checking
		/// here.
		/// </summary>
		public ImportStmAction GetImportStmAction(object parameters)
		{
			return new ImportStmAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), parameters);
		}

    /// <summary>
    /// This import and the two exports below take the plain IQueryApplicationState, unlike most
    /// other imports here, which take the graphical state.
    /// </summary>
    public ImportBentleyWasteWaterAction GetImportBentleyWasteWaterAction()
    {
      return new ImportBentleyWasteWaterAction(base.GetQueryApplicationState<IQueryApplicationState>());
    }

		/// <summary>
		/// Fixes createNewProjectIfNonEmpty to true and forceProjectWiseOnly to false, going by the
		/// argument order of the fuller overload below. Only the MX drainage flag is left to the
		/// caller.
		/// </summary>
		public ImportLandXMLAction<T> GetImportLandXMLAction<T>(bool isMXDrainageImport)
			where T : StormSewerProductLandXMLImport, new()
		{
			return new ImportLandXMLAction<T>(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), true, false, isMXDrainageImport);
		}

    /// <summary>
    /// T picks the LandXML import flavour. The new() constraint lets the action create its own T
    /// instance without needing one from the caller.
    /// </summary>
    public ImportLandXMLAction<T> GetImportLandXMLAction<T>(bool createNewProjectIfNonEmpty, bool forceProjectWiseOnly, bool isMXDrainageImport)
      where T : StormSewerProductLandXMLImport, new()
		{
      return new ImportLandXMLAction<T>(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), createNewProjectIfNonEmpty,
        forceProjectWiseOnly, isMXDrainageImport);
		}

    /// <summary>
    /// Leaves both project flags to ImportFenleLixAction's own constructor defaults, just as the
    /// parameterless InRoads import does.
    /// </summary>
    public ImportFenleLixAction GetFenleLixImportAction()
		{
			return new ImportFenleLixAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
		}

    public ImportFenleLixAction GetFenleLixImportAction( bool createNewProjectIfNonEmpty, bool forceProjectWiseOnly )
		{
			return new ImportFenleLixAction( base.GetQueryApplicationState<IQueryGraphicalApplicationState>(),
        createNewProjectIfNonEmpty, forceProjectWiseOnly );
		}

    public ExportSwmm5Action GetExportSwmm5Action()
    {
      return new ExportSwmm5Action(base.GetQueryApplicationState<IQueryApplicationState>());
    }

		public ExportInRoadsAction GetExportInRoadsAction()
		{
			return new ExportInRoadsAction(base.GetQueryApplicationState<IQueryApplicationState>());
		}

		/// <summary>
		/// This override names File.StormSewerPublishIModelAction with a partial namespace to keep
		/// it apart from other types of that name brought in by the using directives. The data
		/// object is passed through untyped.
		/// </summary>
		public override PublishIModelAction GetPublishIModelAction(object data)
		{
			return new File.StormSewerPublishIModelAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), data);
		}

    /// <summary>
    /// Returns the storm sewer variant of the design sync export. The createNewRepository flag is
    /// forwarded unchanged.
    /// </summary>
    public override DesignSyncExportAction GetDesignSyncExportAction(bool createNewRepository)
    {
      return new StormSewerDesignSyncExportAction(base.GetQueryApplicationState<IQueryApplicationState>(), createNewRepository);
    }

    /// <summary>
    /// This method is virtual, so a further subclass can replace the FenleLix export with its own
    /// action type.
    /// </summary>
    public virtual FenleLixExportAction GetFenleLixExportAction()
    {
      return new FenleLixExportAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
    }
    #endregion

    #region Factory Methods

    /// <summary>
    /// A plain batch run is simply the pond maker overload with isPondMaker set to false.
    /// </summary>
    public ComputeBatchRunAction GetComputeBatchRunAction( ModelingElementCollection scenarios )
    {
      return GetComputeBatchRunAction( scenarios, false );
    }

    /// <summary>
    /// The scenario collection is passed by reference and not copied, so changes made to it before
    /// the action runs are seen by the action.
    /// </summary>
    public ComputeBatchRunAction GetComputeBatchRunAction(ModelingElementCollection scenarios, bool isPondMaker)
    {
      return new ComputeBatchRunAction( base.GetQueryApplicationState<IQueryApplicationState>(), scenarios, isPondMaker);
    }

    /// <summary>
    /// A GVF pressure run gets three things: a dedicated compute-state wrapper around the shared
    /// state, this factory as its message handler, and a fresh animation options model.
    /// </summary>
    public GVFPressureComputeAction GetGVFPressureComputeScenarioAction(int activeScenarioID, bool isBatchRun)
    {
      // The wrapper is built around the plain application state and is given false as its first
      // argument. Every call creates a new wrapper, so concurrent runs do not share one.
      IQueryComputeApplicationState queryComputeApplicationState = new GVFPressureQueryComputeApplicationState(false,
        base.GetQueryApplicationState<IQueryApplicationState>());
      StormSewerProductApplicationModel stormSewerApplicationModel = base.GetQueryApplicationState<IQueryApplicationState>().QueryApplicationModel<StormSewerProductApplicationModel>();
      // The cast is unchecked. If the editor form model factory returns a model that is not an
      // IAnimationOptionsControlModel, this line throws InvalidCastException before any action is
      // built.
      IAnimationOptionsControlModel animationOptionsControlModel = (IAnimationOptionsControlModel)stormSewerApplicationModel.EditorFormModelFactory.NewScenarioAnimationOptionsControlModel();

      // Passing this as the message handler means messages raised through the handler reach this
      // factory, whose ShowWarning shows a warning box.
      return new GVFPressureComputeAction( base.GetQueryApplicationState<IQueryApplicationState>(), activeScenarioID, this,
        isBatchRun, queryComputeApplicationState, animationOptionsControlModel);
    }

    public OpenGVFPressureCalculationSummaryAction GetGVFPressureCalculationSummaryAction(int scenarioID)
    {
      return new OpenGVFPressureCalculationSummaryAction(
        base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), scenarioID);
    }

    /// <summary>
    /// Unlike the GVF factories, this overload lets the caller choose the message handler.
    /// GetDWComputeHydrologyAction below passes this factory as the handler.
    /// </summary>
    public DWComputeAction GetDWComputeAction(int activeScenarioID, IMessageHandler messageHandler, bool computeHydrologyOnly, bool isBatchRun)
    {
      return new DWComputeAction(base.GetQueryApplicationState<IQueryApplicationState>(), activeScenarioID, messageHandler,
        computeHydrologyOnly, isBatchRun);
    }

    public SWMMComputeAction GetSWMMComputeAction(int activeScenarioID, IMessageHandler messageHandler, bool isBatchRun)
    {
      return new SWMMComputeAction(base.GetQueryApplicationState<IQueryApplicationState>(), activeScenarioID, messageHandler, isBatchRun);
    }

    /// <summary>
    /// Shortcut for a hydrology-only run of the active scenario. It passes computeHydrologyOnly
    /// true, isBatchRun false and this factory as the handler.
    /// </summary>
    public DWComputeAction GetDWComputeHydrologyAction()
    {
      // Throws NullReferenceException if there is no current project, because the domain data set
      // is read directly from it.
      IDomainProject domainProject = base.GetQueryApplicationState<IQueryApplicationState>().QueryCurrentProject<IDomainProject>();
      return new DWComputeAction( base.GetQueryApplicationState<IQueryApplicationState>(),
        domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID, this, true, false);
    }

    public GVFPressureUpdateActiveTimeStepAction GetGVFPressureUpdateActiveTimeStepAction(int activeScenarioID, IAnimationOptionsControlModel controlModel)
    {
      return new GVFPressureUpdateActiveTimeStepAction(base.GetQueryApplicationState<IQueryApplicationState>(),
        activeScenarioID, controlModel);
    }

    /// <summary>
    /// Chooses the notification loader by the name of the scenario's active numerical engine. The
    /// method is virtual, so subclasses can add cases for other engines.
    /// </summary>
    public virtual LoadEngineUserNotificationsAction GetLoadUserNotificationAction(int activeScenarioID, IProgressIndicator progressIndicator, bool isBatchRun)
    {
      string activeEngineName = ActiveEngineLibrary.GetActiveNumericalEngineName(
            base.GetQueryApplicationState<IQueryApplicationState>().QueryCurrentProject<IDomainProject>().DomainDataSet, activeScenarioID);

      // The comparison is ordinal and case-sensitive. Only the exact name "GVFEngine" selects the
      // GVF loader, and every other name, including null, goes to the generic loader.
      if (activeEngineName == "GVFEngine")
      {
        // The GVF loader is not given the engine name, because its type already fixes the engine.
        return new GVFLoadEngineUserNotificationAction(
          "LoadUserNotifications", base.GetQueryApplicationState<IQueryApplicationState>(), activeScenarioID,
          progressIndicator, isBatchRun);
      }

        // The generic loader gets the engine name so that it can load that engine's notifications.
        // Both branches use the same "LoadUserNotifications" label.
        return new LoadEngineUserNotificationsAction(
          "LoadUserNotifications", base.GetQueryApplicationState<IQueryApplicationState>(), activeScenarioID,
          progressIndicator, activeEngineName, isBatchRun);
      }

    /// <summary>
    /// With no alternative ID, the editor opens with 0 as the rainfall alternative ID.
    /// beginOnAdjustmentsTab defaults to false.
    /// </summary>
    public OpenClimatologyAlternativeAction GetOpenClimatologyAlternativeAction(bool beginOnAdjustmentsTab = false)
		{
			return GetOpenClimatologyAlternativeAction( 0, beginOnAdjustmentsTab );
		}

    public OpenClimatologyAlternativeAction GetOpenClimatologyAlternativeAction(int rainfallAlternativeID, bool beginOnAdjustmentTab)
    {
      return new OpenClimatologyAlternativeAction(base.GetQueryApplicationState<IQueryApplicationState>(), rainfallAlternativeID, beginOnAdjustmentTab);
    }

    /// <summary>
    /// Reads the active scenario ID once, at this call. The action keeps that integer, so switching
    /// scenarios later does not change which scenario it computes.
    /// </summary>
    public ComputeActiveScenarioAction GetComputeActiveScenarioAction()
		{
      int scenarioID = base.GetQueryApplicationState<IQueryApplicationState>().QueryCurrentProject<IDomainProject>().DomainDataSet.
        ScenarioManager.ActiveScenarioID;

			// Goes through the int overload, so any change to how ComputeActiveScenarioAction is
			// built applies to both entry points.
			return this.GetComputeActiveScenarioAction( scenarioID );
		}

    public ComputeActiveScenarioAction GetComputeActiveScenarioAction(int scenarioID)
    {
      return new ComputeActiveScenarioAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), scenarioID);
    }

    public override OpenActiveEngineCalculationSummaryActionBase GetOpenActiveEngineCalculationSummaryAction( int scenarioID )
    {
      return new OpenActiveEngineCalculationSummaryAction( base.GetQueryApplicationState<IQueryApplicationState>(), scenarioID );
    }

    /// <summary>
    /// Same snapshot of the active scenario ID as GetComputeActiveScenarioAction. The call below is
    /// virtual and reaches the override in whichever subclass is actually running.
    /// </summary>
    public ValidateActionBase GetValidateAction()
		{
      int scenarioID = base.GetQueryApplicationState<IQueryApplicationState>().
        QueryCurrentProject<IDomainProject>().DomainDataSet.ScenarioManager.ActiveScenarioID;

			return this.GetValidateAction( scenarioID );
		}

		/// <summary>
		/// Overrides the base factory so that generic validation requests get this product's
		/// ValidateAction. The engine-specific validators follow below.
		/// </summary>
		public override ValidateActionBase GetValidateAction( int scenarioID )
		{
			return new ValidateAction( base.GetQueryApplicationState<IQueryApplicationState>(), scenarioID );
		}

		public DWValidateAction GetDWValidateAction( int scenarioID )
		{
			return new DWValidateAction( base.GetQueryApplicationState<IQueryApplicationState>(), scenarioID );
		}

    public SWMMValidateAction GetSWMMValidateAction(int scenarioID)
    {
      return new SWMMValidateAction(base.GetQueryApplicationState<IQueryApplicationState>(), scenarioID);
    }

    /// <summary>
    /// Built the same way as the GVF pressure compute action, but with the GVF engine's
    /// compute-state wrapper in place of the pressure one.
    /// </summary>
    public GVFComputeAction GetGVFComputeAction(int scenarioID, bool isBatchRun)
    {
      IQueryComputeApplicationState queryComputeApplicationState = new GVFEngineQueryComputeApplicationState(false,
        base.GetQueryApplicationState<IQueryApplicationState>());
      StormSewerProductApplicationModel stormSewerApplicationModel = base.GetQueryApplicationState<IQueryApplicationState>().QueryApplicationModel<StormSewerProductApplicationModel>();
      IAnimationOptionsControlModel animationOptionsControlModel = (IAnimationOptionsControlModel)stormSewerApplicationModel.EditorFormModelFactory.NewScenarioAnimationOptionsControlModel();

      return new GVFComputeAction( base.GetQueryApplicationState<IQueryApplicationState>(), scenarioID, this, isBatchRun,
        queryComputeApplicationState, animationOptionsControlModel );
    }

    /// <summary>
    /// Uses the GVF engine compute-state wrapper and this factory as the message handler, as the
    /// GVF compute action does, but passes no animation options model.
    /// </summary>
    public GutterSolveAfterComputeAction GetGutterSolveAfterComputeAction(int scenarioID, bool isBatchRun)
    {
      IQueryComputeApplicationState queryComputeApplicationState = new GVFEngineQueryComputeApplicationState(false,
        base.GetQueryApplicationState<IQueryApplicationState>());
      StormSewerProductApplicationModel stormSewerApplicationModel = base.GetQueryApplicationState<IQueryApplicationState>().QueryApplicationModel<StormSewerProductApplicationModel>();

      return new GutterSolveAfterComputeAction(base.GetQueryApplicationState<IQueryApplicationState>(), scenarioID, this, isBatchRun,
        queryComputeApplicationState);
    }

    /// <summary>
    /// The analysis type in options decides which action class is built. options must not be null,
    /// because its CSAAnalysisType is read first.
    /// </summary>
    public CriticalStormAnalysisAction GetCriticalStormAnalysisAction(int[] scenarioIDs, int[] conduitIDs, int[] nodeIDs,
      CriticalStormSummaryOptionsElement options)
    {
      switch (options.CSAAnalysisType)
      {
        // Only RENDATIA gets the base CriticalStormAnalysisAction.
        case CSAAnalysisType.RENDATIA:
          {
            return new CriticalStormAnalysisAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), scenarioIDs,
              conduitIDs, nodeIDs, options);
          }
        // Every other analysis type, including values added to the enum later, gets the conduit
        // analysis subclass. The caller still receives it as a CriticalStormAnalysisAction.
        default:
          {
            return new CriticalStormConduitAnalysisAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), scenarioIDs,
              conduitIDs, nodeIDs, options);
          }
      }
    }

    public CriticalStormAnalysisSelectElementsAction GetCriticalStormAnalysisSelectElementsAction()
    {
      return new CriticalStormAnalysisSelectElementsAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
    }

    public OpenCriticalStormSummaryTableAction GetOpenCriticalStormSummaryTableAction()
    {
      return new OpenCriticalStormSummaryTableAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
    }

    public CriticalSummarySelectScenariosAction GetCriticalSummarySelectScenariosAction()
    {
      return new CriticalSummarySelectScenariosAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
    }

    /// <summary>
    /// The collection field definition and element ID are forwarded, so the viewer opens on that
    /// element's gutter sections.
    /// </summary>
    public OpenGutterSectionViewerAction GetOpenGutterSectionViewerAction(CollectionDomainFieldDefinition cfd, int elementId)
    {
      return new OpenGutterSectionViewerAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(),
        cfd, elementId);
    }

    /// <summary>
    /// This and the next four factories share one shape: the editor model and domain field being
    /// edited are passed, together with the plain application state, to the matching
    /// field-definition action.
    /// </summary>
    public CreateSubareaCollectionFieldDefinitionAction GetCreateSubareaCollectionFieldDefinitionAction(
      IDomainElementEditorModel editorModel, IDomainField domainField)
    {
      return new CreateSubareaCollectionFieldDefinitionAction(base.GetQueryApplicationState<IQueryApplicationState>(),
        editorModel, domainField);
    }

    public CreateGutterSectionsCollectionFieldDefinitionAction GetCreateGutterSectionsCollectionFieldDefinitionAction(
      IDomainElementEditorModel editorModel, IDomainField domainField)
    {
      return new CreateGutterSectionsCollectionFieldDefinitionAction(base.GetQueryApplicationState<IQueryApplicationState>(),
        editorModel, domainField);
    }

    public CreateTimeAreaMethodCollectionFieldDefinitionAction GetCreateTimeAreaMethodCollectionFieldDefinitionAction(
      IDomainElementEditorModel editorModel, IDomainField domainField)
    {
      return new CreateTimeAreaMethodCollectionFieldDefinitionAction(
        base.GetQueryApplicationState<IQueryApplicationState>(), editorModel, domainField);
    }

    public CreateStandardCollectionFieldDefinitionAction GetCreateStandardCollectionFieldDefinitionAction(
      IDomainElementEditorModel editorModel, IDomainField domainField)
    {
      return new CreateStandardCollectionFieldDefinitionAction(base.GetQueryApplicationState<IQueryApplicationState>(),
        editorModel, domainField);
    }

    public CreateResultCollectionFieldDefinitionAction GetCreateResultCollectionFieldDefinitionAction(IDomainElementEditorModel editorModel, IDomainField domainField)
    {
      return new CreateResultCollectionFieldDefinitionAction(base.GetQueryApplicationState<IQueryApplicationState>(),
        editorModel, domainField);
    }

    public OpenIrregularSectionEditorAction GetOpenIrregularSectionEditorAction(IDomainElementEditorModel domainEditorModel, IDomainField domainField)
    {
      return new OpenIrregularSectionEditorAction(base.GetQueryApplicationState<IQueryApplicationState>(), domainEditorModel, domainField);
    }

    public CalculateCompositeRationalCAction GetCalculateCompositeRationalCAction(IDomainElementEditorModel editorModel, IDomainField field)
    {
      return new CalculateCompositeRationalCAction(base.GetQueryApplicationState<IQueryApplicationState>(), editorModel, field);
    }

    /// <summary>
    /// The LID controls collection action takes the same editor model and field pair as the
    /// collection field definitions above.
    /// </summary>
    public CreateLIDControlsCollectionAction GetCreateLIDControlsCollectionAction(IDomainElementEditorModel editorModel, IDomainField field)
    {
      return new CreateLIDControlsCollectionAction(base.GetQueryApplicationState<IQueryApplicationState>(), editorModel, field);
    }

    /// <summary>
    /// The parameterless editor openers from here on pass -1 as the ID to their int overloads. The
    /// pattern editor, conduit control structure and composite outlet openers pass 0 instead.
    /// </summary>
    public OpenAquifersAction GetOpenAquiferAction()
    {
      return GetOpenAquiferAction(-1);
    }

    public OpenAquifersAction GetOpenAquiferAction(int id)
    {
      return new OpenAquifersAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
    }

    /// <summary>
    /// The full namespace picks the SWMM OpenControlSetsAction over any other type of that name the
    /// using directives bring in. The same full name is needed wherever the type is written in this
    /// file.
    /// </summary>
    public Syrofen.StormSewerProduct.Support.Actions.Components.SWMM.OpenControlSetsAction GetOpenControlSetsAction()
    {
      return GetOpenControlSetsAction(-1);
    }

    public Syrofen.StormSewerProduct.Support.Actions.Components.SWMM.OpenControlSetsAction GetOpenControlSetsAction(int id)
    {
      return new Syrofen.StormSewerProduct.Support.Actions.Components.SWMM.OpenControlSetsAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
    }

    public OpenLandUseAction GetOpenLandUseAction()
    {
      return GetOpenLandUseAction(-1);
    }

    public OpenLandUseAction GetOpenLandUseAction(int id)
    {
      return new OpenLandUseAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
    }

    public OpenSnowPackAction GetOpenSnowPackAction()
    {
      return GetOpenSnowPackAction(-1);
    }

    public OpenSnowPackAction GetOpenSnowPackAction(int id)
    {
      return new OpenSnowPackAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
    }

    public OpenRTKUnitHydrographAction GetOpenSWMMRTKUnitHydrographAction()
    {
      return GetOpenSWMMRTKUnitHydrographAction(-1);
    }

    public OpenRTKUnitHydrographAction GetOpenSWMMRTKUnitHydrographAction(int id)
    {
      return new OpenRTKUnitHydrographAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
    }

    public OpenRTKTablesEditorAction GetOpenRTKTablesEditorAction()
    {
      return GetOpenRTKTablesEditorAction(-1);
    }

    public OpenRTKTablesEditorAction GetOpenRTKTablesEditorAction(int id)
    {
      return new OpenRTKTablesEditorAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
    }

    /// <summary>
    /// Passes no topology data and outlet structure ID 0, through the two-argument overload further
    /// down.
    /// </summary>
    public OpenCompositeOutletStructureEditorAction GetOpenCompositeOutletStructureEditorAction()
    {
      return GetOpenCompositeOutletStructureEditorAction(null, 0);
    }

    /// <summary>
    /// The action's constructor takes the field before the editor model, the reverse of this
    /// method's parameter order. The interface file open and save actions and the outlet structure
    /// field action below follow the same swapped order.
    /// </summary>
    public CreateSWMMFileReferenceFieldDefinitionAction GetCreateSWMMFileReferenceFieldDefinitionAction(IDomainElementEditorModel editorModel, IDomainField field)
    {
      return new CreateSWMMFileReferenceFieldDefinitionAction(base.GetQueryApplicationState<IQueryApplicationState>(), field, editorModel);
    }

    public OpenSWMMInterfaceFileAction GetOpenSwmmInterfaceFileAction(IDomainElementEditorModel editorModel, IDomainField field)
    {
      return new OpenSWMMInterfaceFileAction(base.GetQueryApplicationState<IQueryApplicationState>(), field, editorModel);
    }

    public SaveSWMMInterfaceFileAction GetSaveSwmmInterfaceFileAction(IDomainElementEditorModel editorModel,
      IDomainField field)
    {
      return new SaveSWMMInterfaceFileAction(base.GetQueryApplicationState<IQueryApplicationState>(), field, editorModel);
    }

    /// <summary>
    /// Leaves the topology data null and passes only the outlet structure ID.
    /// </summary>
    public OpenCompositeOutletStructureEditorAction GetOpenCompositeOutletStructureEditorAction(int outletStructureID)
    {
      return GetOpenCompositeOutletStructureEditorAction(null, outletStructureID);
    }

    /// <summary>
    /// This is the one overload that builds the editor. Both shorter overloads end here, so changes
    /// to construction belong in this method.
    /// </summary>
    public OpenCompositeOutletStructureEditorAction GetOpenCompositeOutletStructureEditorAction(IOutletStructureTopologyData outletStructureTopologyData,
      int outletStructureID)
    {
      return new OpenCompositeOutletStructureEditorAction(base.GetQueryApplicationState<IQueryApplicationState>(),
        outletStructureTopologyData, outletStructureID);
    }

    public OutletStructureFieldDefinitionAction GetOutletStructureFieldDefinitionAction(IDomainElementEditorModel editorModel,
      IDomainField field)
    {
      return new OutletStructureFieldDefinitionAction(base.GetQueryApplicationState<IQueryApplicationState>(), field, editorModel);
    }

    public OpenPeakFlowEstimatedStorageAction GetOpenPeakFlowEstimatedStorageAction()
    {
      return new OpenPeakFlowEstimatedStorageAction(base.GetQueryApplicationState<IQueryApplicationState>());
    }

    public OpenHydrologyEditorAction GetOpenHydrographEditorAction()
    {
      return new OpenHydrologyEditorAction(base.GetQueryApplicationState<IQueryApplicationState>());
    }

    public OpenStorageChambersAction GetOpenStorageChambersAction()
    {
      return GetOpenStorageChambersAction(-1);
    }

    public OpenStorageChambersAction GetOpenStorageChambersAction(int id)
    {
      return new OpenStorageChambersAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
    }

    /// <summary>
    /// Opens the pattern editor with element ID 0 rather than the -1 that most of the other editors
    /// use.
    /// </summary>
    public OpenStormSewerPatternEditorAction GetOpenStormSewerPatternEditorAction()
    {
      return GetOpenStormSewerPatternEditorAction(0);
    }

    public OpenStormSewerPatternEditorAction GetOpenStormSewerPatternEditorAction(int elementID)
    {
      return new OpenStormSewerPatternEditorAction(base.GetQueryApplicationState<IQueryApplicationState>(), elementID);
    }

    public OpenConduitControlStructureAction GetOpenConduitControlStructureAction()
    {
      return GetOpenConduitControlStructureAction(0);
    }

    public OpenConduitControlStructureAction GetOpenConduitControlStructureAction(int elementID)
    {
      return new OpenConduitControlStructureAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), elementID);
    }

    /// <summary>
    /// The args object is forwarded untyped, so its shape is set by the result table action.
    /// </summary>
    public OpenStormSewerEPSResultTable GetOpenStormSewerEPSResultTable(object args)
    {
      return new OpenStormSewerEPSResultTable(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), args);
    }

    /// <summary>
    /// The SCADA override returns the product's own signals action for the given element.
    /// </summary>
    public override OpenScadaSignalAction GetOpenScadaSignalAction(int elementID)
    {
      return new StormSewerProductOpenScadaSignalsAction(
        base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), elementID);
    }

    /// <summary>
    /// The energy pricing override returns StormSewerOpenEngineeringPricingAction, built from the
    /// graphical application state alone.
    /// </summary>
    public override ActionBase<bool, IQueryApplicationState> GetOpenEnergyPricingEditorAction()
    {
      return new StormSewerOpenEngineeringPricingAction(
        base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
    }

    public OpenGlobalRainfallAction GetOpenGlobalRainfallAction()
    {
      return new OpenGlobalRainfallAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
    }

    /// <summary>
    /// This overload builds the same action as the parameterless override above.
    /// </summary>
    public ActionBase<bool, IQueryApplicationState> GetOpenEnergyPricingEditorAction(int elementID)
    {
      return new StormSewerOpenEngineeringPricingAction(
        base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
    }

    /// <summary>
    /// The four roughness selectors share the SelectRoughnessValueActionBase return type, so a
    /// caller can choose among Darcy-Weisbach, Hazen-Williams, Kutter and Manning actions and then
    /// handle the result the same way.
    /// </summary>
    public SelectRoughnessValueActionBase CreateDarcyWeisbachEAction(IDomainElementEditorModel editorModel,
      IDomainField field)
    {
      return new SelectDarcyWeisbachEAction(base.GetQueryApplicationState<IQueryApplicationState>(),editorModel, field);
    }

    public SelectRoughnessValueActionBase CreateSelectHazenWilliamsCAction(IDomainElementEditorModel editorModel,
      IDomainField field)
    {
      return new SelectHazenWilliamsCAction(base.GetQueryApplicationState<IQueryApplicationState>(),editorModel, field);
    }

    public SelectRoughnessValueActionBase CreateSelectKuttersNAction(IDomainElementEditorModel editorModel,
      IDomainField field)
    {
      return new SelectKuttersNAction(base.GetQueryApplicationState<IQueryApplicationState>(),editorModel, field);
    }

    public SelectRoughnessValueActionBase CreateSelectManningsNAction(IDomainElementEditorModel editorModel,
      IDomainField field)
    {
      return new SelectManningsNAction(base.GetQueryApplicationState<IQueryApplicationState>(),editorModel, field);
    }

    /// <summary>
    /// Like the roughness selectors, the SCS CN, culvert coefficient and minor loss selectors all
    /// bind a chooser to one field of the editor model.
    /// </summary>
    public SelectSCSCNAction CreateSelectSCSCNAction(IDomainElementEditorModel editorModel, IDomainField field)
    {
      return new SelectSCSCNAction(base.GetQueryApplicationState<IQueryApplicationState>(), editorModel, field);
    }

    public SelectCulvertCoefficientsAction CreateInletDescriptionAction(IDomainElementEditorModel editorModel,
      IDomainField field)
    {
      return new SelectCulvertCoefficientsAction(base.GetQueryApplicationState<IQueryApplicationState>(), editorModel, field);
    }

    public SelectMinorLossAction CreateMinorLossAction(IDomainElementEditorModel editorModel, IDomainField field)
    {
      return new SelectMinorLossAction(base.GetQueryApplicationState<IQueryApplicationState>(), editorModel, field);
    }

    /// <summary>
    /// Here the display name comes first, before the application state, which is the reverse of
    /// most constructors in this factory.
    /// </summary>
    public OpenEQTGraphAction GetOpenEQTGraphAction( string name, int id )
		{
      return new OpenEQTGraphAction(name, base.GetQueryApplicationState<IQueryApplicationState>(), id);
		}

    /// <summary>
    /// The string is the action's label. The upstream and downstream selections each start from the
    /// given node ID.
    /// </summary>
    public SelectElementsUpstreamFromNodeAction GetUpstreamFromNodeAction(int nodeId)
    {
      return new SelectElementsUpstreamFromNodeAction("UpstreamFromNodeAction", base.GetQueryApplicationState<IQueryApplicationState>(), nodeId);
    }

    public SelectElementsDownstreamFromNodeAction GetDownstreamFromNodeAction(int nodeId)
    {
      return new SelectElementsDownstreamFromNodeAction("DownstreamFromNodeAction", base.GetQueryApplicationState<IQueryApplicationState>(), nodeId);
    }

    /// <summary>
    /// Takes the target link element type and the identifier of the link being replaced.
    /// </summary>
    public MorphLinkAction GetMorphLinkAction(int linkElementTypeID, ElementIdentifier previousLinkIdentifier)
    {
      return new MorphLinkAction("MorphLinkAction", base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), linkElementTypeID, previousLinkIdentifier);
    }

    /// <summary>
    /// Receives both the previous and the new link's managers and IDs, plus the field descriptors
    /// common to both link types.
    /// </summary>
    public PostMorphLinkAction GetPostMorphLinkAction(FieldDescriptor[] commonFieldDescriptors, IDomainElementManager previousLinkManager, IDomainElementManager newLinkManager, int previousID, int newLinkID)
    {
      return new PostMorphLinkAction("PostMorphLinkAction", base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), commonFieldDescriptors, previousLinkManager, newLinkManager, previousID, newLinkID);
    }

    /// <summary>
    /// The caller's composite undoable action is handed to the action, so the catchment updates can
    /// be grouped into an undo unit that the caller controls.
    /// </summary>
    public UpdateCatchmentsForInletsAction GetUpdateCatchmentsForInletsAction(HmIDCollection inletIds, CompositeUndoableAction compositeCatchmentUpdateAction)
    {
      return new UpdateCatchmentsForInletsAction("UpdateCatchmentsForInletsAction", base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), inletIds, compositeCatchmentUpdateAction);
    }

    /// <summary>
    /// The active terrain model setting is passed explicitly with the gutter IDs, so the action
    /// uses the DTM the caller chose.
    /// </summary>
    public UpdateGutterCrossSectionsAction GetUpdateGutterCrossSectionsAction(HmIDCollection gutterIds, DTMSettingElement activeDTM)
    {
      return new UpdateGutterCrossSectionsAction("UpdateGutterCrossSectionsAction", base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), gutterIds, activeDTM);
    }
    
    public RunBranchLabelingAction GetRunBranchLabelingAction()
    {
      return new RunBranchLabelingAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
    }

    public RunMesh2DGenerationOptionsAction GetRunMesh2DGenerationOptionsAction()
    {
      return new RunMesh2DGenerationOptionsAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
    }

    public RunMesh2DRoughnessZonesAction GetRunMesh2DRoughnessZonesAction()
    {
      return new RunMesh2DRoughnessZonesAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
    }
    
    /// <summary>
    /// The as cast gives null, without an exception, when the parent form model is not a
    /// StormSewerProductParentFormUIModel. The action then receives null.
    /// </summary>
    public RunCreate1D2DLinksAction GetCreate1D2DLinksAction(IParentFormUIModel parentFormUIModel)
    {
      return new RunCreate1D2DLinksAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), parentFormUIModel as StormSewerProductParentFormUIModel);
    }
    
    public Mesh2DColorCodingOptionsAction GetMesh2DColorCodingOptionsAction(IParentFormUIModel parentFormUIModel)
    {
      return new Mesh2DColorCodingOptionsAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
    }

    /// <summary>
    /// The graph request event arguments are forwarded as they are, so the hydrograph opens for
    /// whatever the event describes.
    /// </summary>
    public OpenHydrographAction GetOpenHydrographAction(GraphRequestedEventArgs e)
    {
      return new OpenHydrographAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), e);
    }
    
    public BatchUpdateDTMGroundEleationAction GetBatchUpdateDTMGroundEleationAction()
    {
      return new BatchUpdateDTMGroundEleationAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
    }

    public SubnetworkViewerAction GetSubnetworkViewerAction()
    {
      return new SubnetworkViewerAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
    }

    public OpenLoadBuilderAction GetOpenLoadBuilderAction(IDataSet dataSet)
    {
      return new OpenLoadBuilderAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), dataSet);
    }

    public OpenHydraulicReviewerAction GetOpenHydraulicReviewerAction()
    {
      return new OpenHydraulicReviewerAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
    }

    public OpenThiessenPolygonAction GetOpenThiessenPolygonAction(IDataTools dataTools)
    {
      return new OpenThiessenPolygonAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), dataTools);
    }

    /// <summary>
    /// The change event and the three flags (progress, filter override and refresh) are forwarded
    /// unchanged to the description update.
    /// </summary>
    public UpdateConduitDescriptionAction GetUpdateConduitDescriptionAction(DomainElementsChangedEventArgs e,
      bool showProgress, bool overrideFilter, bool refresh)
    {
      return new UpdateConduitDescriptionAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), e, showProgress,
        overrideFilter, refresh);
    }

    /// <summary>
    /// Both model builder overrides return StormSewerProductModelBuilderAction. The second one also
    /// passes the ArcGIS helper.
    /// </summary>
    public override ModelBuilderAction GetModelBuilderAction()
    {
      return  new StormSewerProductModelBuilderAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
    }

    public override ModelBuilderAction GetModelBuilderAction(ISyrofenArcGisHelper arcGisHelper)
    {
      return new StormSewerProductModelBuilderAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), arcGisHelper);
    }

    public AutoCreateProfileAction GetAutoCreateProfileAction()
		{
			return new AutoCreateProfileAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
		}

		public OpenScenarioWizardAction GetOpenScenarioWizardAction()
		{
			return new OpenScenarioWizardAction(base.GetQueryApplicationState<IQueryApplicationState>());
		}

    /// <summary>
    /// The scenario wizard instance given by the caller is handed to the builder, which then works
    /// from that wizard.
    /// </summary>
    public ScenarioBuilderAction GetScenarioBuilderAction(ScenarioWizard scenarioWizard)
    {
      return new ScenarioBuilderAction(base.GetQueryApplicationState<IQueryApplicationState>(), scenarioWizard);
    }

    public RunScenarioWizardAction GetRunScenarioWizardAction()
    {
      return new RunScenarioWizardAction(base.GetQueryApplicationState<IQueryApplicationState>());
    }

    /// <summary>
    /// The pond maker override returns the product's own pond maker action, passing the pond ID,
    /// the pond maker factory and the parent form model.
    /// </summary>
    public override OpenPondMakerAction GetOpenPondMakerAction(int pondID, IPondMakerFactory pondMakerFactory, IParentFormUIModel parentFormUIModel)
    {
      return new OpenStormSewerProductPondMakerAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), pondID, pondMakerFactory, parentFormUIModel);
    }

    public CriticalSummaryGraphScenariosAction GetCriticalSummaryGraphScenariosAction(int[] scenarioIDs)
    {
      return new CriticalSummaryGraphScenariosAction(
        base.GetQueryApplicationState<IQueryApplicationState>(), scenarioIDs);
    }

    /// <summary>
    /// ownerWindow is passed as a plain object, and isRENDATIA is forwarded for the graph action to
    /// use.
    /// </summary>
    public OpenCriticalStormSummaryGraphAction GetOpenCriticalStormSummaryGraphAction(int[] scenarioIDs, int id, string nodeLabel,
      CriticalStormSummaryOptionsElement options, object ownerWindow, bool isRENDATIA)
    {
      return new OpenCriticalStormSummaryGraphAction(
        base.GetQueryApplicationState<IQueryApplicationState>(), scenarioIDs, id, nodeLabel, options, ownerWindow, isRENDATIA);
    }

    public override ActiveTerrainModelLabelAction GetActiveTerrainModelLabelAction()
    {
      return new StormSewerProductActiveTerrainModelLabelAction(
        base.GetQueryApplicationState<IQueryGraphicalApplicationState>());
    }

    /// <summary>
    /// The options element is passed by reference, so the edit action works on the caller's
    /// CriticalStormSummaryOptionsElement instance.
    /// </summary>
    public EditCriticalStormSummaryOptionsAction GetEditCriticalStormsummaryOptions(CriticalStormSummaryOptionsElement options,
      object ownerWindow)
    {
      return new EditCriticalStormSummaryOptionsAction(base.GetQueryApplicationState<IQueryApplicationState>(), options,
        ownerWindow);
    }

    /// <summary>
    /// The inventory action is built with a fixed "OpenConduitPressurePipeInventory" label as its
    /// first argument.
    /// </summary>
    public OpenConduitPressurePipeInventory GetOpenConduitPressurePipeInventory()
    {
      IQueryApplicationState queryApplicationState = base.GetQueryApplicationState<IQueryApplicationState>();

      return new OpenConduitPressurePipeInventory("OpenConduitPressurePipeInventory",
        base.GetQueryApplicationState<IQueryApplicationState>());
    }

    public OpenDWCalculationSummaryAction GetOpenDWCalculationSummaryAction(int scenarioID)
    {
      return new OpenDWCalculationSummaryAction(base.GetQueryApplicationState<IQueryApplicationState>(), scenarioID);
    }

    public OpenSWMMCalculationSummaryAction GetOpenSWMMCalculationSummaryAction(int scenarioID)
    {
      return new OpenSWMMCalculationSummaryAction(base.GetQueryApplicationState<IQueryApplicationState>(), scenarioID);
    }

    public OpenStormSewerProjectInventoryReportAction GetOpenStormSewerProjectInventoryReportAction()
    {
      return new OpenStormSewerProjectInventoryReportAction(base.GetQueryApplicationState<IQueryApplicationState>());
    }

    public OpenDWCalculationDetailedSummaryAction GetOpenDWCalculationDetailedSummaryAction(int scenarioID)
    {
      return new OpenDWCalculationDetailedSummaryAction(base.GetQueryApplicationState<IQueryApplicationState>(), scenarioID);
    }

    public OpenElementResultsReportAction GetOpenElementResultsReportAction(ElementIdentifier[] identifiers)
    {
      return new OpenElementResultsReportAction(
        base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), identifiers);
    }

    public OpenGVFCalculationSummaryAction GetOpenGVFCalculationSummaryAction(int scenarioID)
    {
      return new OpenGVFCalculationSummaryAction(
        base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), scenarioID);
    }

    /// <summary>The HEC-22 headloss report layouts the report actions take (0 detailed, 1 summary).</summary>
    public static class HecReportIndex
    {
      public const int Detailed = 0;
      public const int Summary = 1;
    }

    /// <summary>The AASHTO headloss report layouts the report action takes (0 detailed, 1 summary).</summary>
    public static class AASHTOReportIndex
    {
      public const int Detailed = 0;
      public const int Summary = 1;
    }

    /// <summary>
    /// headlossType is forwarded with no range check here. AASHTOReportIndex names the values 0 and
    /// 1.
    /// </summary>
    public OpenOpenHeadlossAASHTOReportAction GetOpenHeadlossAASHTOReportAction(int headlossType)
    {
      return new OpenOpenHeadlossAASHTOReportAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), headlossType);
    }

    /// <summary>
    /// The HEC-22 report and the third-edition report below take the same int layout selector.
    /// HecReportIndex names the values 0 and 1.
    /// </summary>
    public OpenHeadlossHec22ReportAction GetOpenHeadlossHec22ReportAction(int headlossType)
    {
      return new OpenHeadlossHec22ReportAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), headlossType);
    }

    public OpenHeadlossHec22ThirdEditionReportAction GetOpenHeadlossHec22ThirdEditionReportAction(int headlossType)
    {
      return new OpenHeadlossHec22ThirdEditionReportAction(base.GetQueryApplicationState<IQueryGraphicalApplicationState>(), headlossType);
    }

    /// <summary>
    /// The metafile callback and the graphable element type IDs are forwarded to the product's
    /// custom report action.
    /// </summary>
    public override FeatureTrackingActionBase<bool, IQueryApplicationState> GetXMLGeneratedReportAction(GetMetafileFromBoundsCallback getMetafileFromBoundsCallback,
      HmIDCollection graphableElementTypeIDs)
    {
      return new StormSewerProductCustomReportAction(base.GetQueryApplicationState<IQueryApplicationState>(), getMetafileFromBoundsCallback,
        graphableElementTypeIDs);
    }

    /// <summary>
    /// Fetches the application model on each call rather than caching it, so the owner window and
    /// caption reflect the current application state.
    /// </summary>
    public void ShowWarning(string astringMessage)
    {
      IQueryApplicationState queryApplicationState = base.GetQueryApplicationState<IQueryApplicationState>();
      IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

      // The message box is owned by the application's window and uses the application's
      // description label as its caption.
      MessageBoxLibrary.ShowWarning(applicationModel.UserInterface.OwnerWindow, astringMessage, applicationModel.Description.Label);
    }

    #endregion
	}
}
