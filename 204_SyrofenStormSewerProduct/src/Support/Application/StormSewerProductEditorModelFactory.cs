/*
 * Builds the editor models behind the storm sewer product's tables, property grids, reports, list
 * views, drawing control and default symbology, as a subclass of the storm sewer editor model
 * factory. Nearly every builder gathers the same shared services, such as the numeric presentation
 * manager, the undo manager and one or more event channels, from the current project and the
 * domain application model, so a domain project must be loaded before any of them is called. The
 * overrides catch particular element types or flag combinations and pass every other case to the
 * base factory. Table models made by GetTableEditorModel can later come back into
 * NewFlexTableEditorModel as its temporary model and be wrapped there. The symbology builder fills
 * a result list and the shared ordered root list in the same order.
 */
using System;
using System.Drawing;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewerProduct.EditorModel.Domain;
using Syrofen.StormSewerProduct.EditorModel.Domain.Polylines;
using Syrofen.StormSewerProduct.EditorModel.Domain.Points;
using Syrofen.Drawing.Control.Application;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewerProduct.EditorModel.Alternatives;
using Syrofen.StormSewer.EditorModel.Alternatives;
using Syrofen.Drawing.Domain;
using Syrofen.StormSewerProduct.EditorModel.Scenarios;
using Syrofen.StormSewerProduct.EditorModel.Scenarios.CalculationOptions;
using Syrofen.Framework.EditorModel;
using Syrofen.StormSewerProduct.EditorModel.Components.Statistics;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.EditorModel.Components.SWMM;
using Syrofen.Framework.Windows.Forms;
using Syrofen.StormSewerProduct.Application;

namespace Syrofen.StormSewerProduct.Support.Application
{
 #region Class StormSewerProductEditorModelFactory

 /// <summary>
 /// Summary description for StormSewerEditorModelFactory.
 /// </summary>
 public class StormSewerProductEditorModelFactory : Syrofen.StormSewer.Application.StormSewerEditorModelFactory
 {
  #region Constants

  private const int CIVILSTORMENGINETYPE = 1;
  #endregion

  #region Constructors

  /// <summary>
  /// Initializes a new instance of the <see cref="StormSewerProductEditorModelFactory"/> class.
  /// </summary>
  /// <param name="domainApplicationModel">The domain application model.</param>
  public StormSewerProductEditorModelFactory(IDomainApplicationModel domainApplicationModel)
   : this(domainApplicationModel, null)
  {
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="StormSewerProductEditorModelFactory"/> class.
  /// </summary>
  /// <param name="domainApplicationModel">The domain application model.</param>
  /// <param name="adomainmanager">The adomainmanager.</param>
  public StormSewerProductEditorModelFactory(IDomainApplicationModel domainApplicationModel, IDomainManager adomainmanager)
   :
   this(domainApplicationModel, adomainmanager, null)
  {
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="StormSewerProductEditorModelFactory"/> class.
  /// </summary>
  /// <param name="domainApplicationModel">The domain application model.</param>
  /// <param name="adomainmanager">The adomainmanager.</param>
  /// <param name="parentFormUIModel">The parent form UI model.</param>
  public StormSewerProductEditorModelFactory(IDomainApplicationModel domainApplicationModel, IDomainManager adomainmanager, StormSewerParentFormUIModelBase parentFormUIModel)
   : base(domainApplicationModel)
  {
  }

  #endregion

  #region Methods

  /// <summary>
  /// News the flex table editor model.
  /// </summary>
  /// <param name="element">The element.</param>
  /// <param name="formTitle">The form title.</param>
  /// <param name="tempEditorModel">The temp editor model.</param>
  /// <param name="elementTypeID">The element type ID.</param>
  /// <param name="flexTableDefinitionEventChannel">The flex table definition event channel.</param>
  /// <returns></returns>
  public override ITableEditorModel NewFlexTableEditorModel(FlexTableManagerElement element, string formTitle, ITableEditorModel tempEditorModel, int elementTypeID, FlexTableDefinitionEventChannel flexTableDefinitionEventChannel)
  {
   // The multi-element check comes before the node-connected check, so a temporary model built by
   // the three-argument GetTableEditorModel for the multiple-element id is always wrapped here,
   // whatever the element reports. No element manager is passed in this branch. The project is
   // handed over with an as cast, so it arrives as null if the current project is not an
   // IDomainProject.
   if (tempEditorModel is MultiElementsTableEditorModel)
   {
    // Wraps the temporary multi-element table model together with the flex table definition
    // channel, the active scenario channel and the form title. The wrapped model comes from this
    // factory's own three-argument GetTableEditorModel.
    return new MultiElementFlexTableEditorModel(
     tempEditorModel,
     element,
     DomainApplicationModel.ScenarioEventChannel,
     flexTableDefinitionEventChannel,
     null,
     formTitle,
     DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
     DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
     DomainApplicationModel.DomainElementEventChannel,
     DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);
   }
   // Reached only when the temporary model is not a multi-element model. Here the manager is
   // looked up by elementTypeID in the current project's domain data set. The project is read
   // through direct casts, which throw InvalidCastException rather than yield null when the
   // project is of another type.
   if(element.IsNodeConnectedPipeFlexTable)
    return new NodeConnectedPipeFlexTableEditorModel(
     tempEditorModel,
     element,
     DomainApplicationModel.ScenarioEventChannel,
     flexTableDefinitionEventChannel,
     ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.DomainElementManager(elementTypeID),
     formTitle,
     DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
     DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
     DomainApplicationModel.DomainElementEventChannel, (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);

   else
    return base.NewFlexTableEditorModel(element, formTitle, tempEditorModel, elementTypeID, flexTableDefinitionEventChannel);
  }

  /// <summary>
  /// News the calculation options manager tree view editor model.
  /// </summary>
  /// <returns></returns>
  public override CalculationOptionsManagerTreeViewEditorModel NewCalculationOptionsManagerTreeViewEditorModel()
  {
   // The factory passes itself as the last argument, so the tree view model holds a reference to
   // this instance. It uses the inherited Project property, read with an as cast, rather than the
   // CurrentProject property declared below.
   return new StormSewerCalculationOptionsManagerTreeViewEditorModel(
    Project as IDomainProject,
    DomainApplicationModel.ProjectManager,
    DomainApplicationModel.ModelingElementEventChannel,
    DomainApplicationModel.ScenarioEventChannel,
    this);
  }

  #region Define Standard Methods Of Factory

  /// <summary>
  /// News the calculation options property grid editor model.
  /// </summary>
  /// <param name="id">The id.</param>
  /// <returns></returns>
  public override Syrofen.Framework.Adapting.IPropertyGridEditorModel NewCalculationOptionsPropertyGridEditorModel(int id)
  {
   // Both the calculation options manager and the engine are looked up by the same name key,
   // "IxsalioProductEngine".
   ICalculationOptionsManager sewerManager = CurrentProject.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
   // The calculation options manager above and this numerical engine are both looked up under the
   // same name key in the current project's domain data set.
   INumericalEngine engine = CurrentProject.DomainDataSet.NumericalEngine("IxsalioProductEngine");
   // The engine type is reached in two steps: the engine found above names its type, and that name
   // is resolved in the data set type. If the engine lookup yields null, reading
   // NumericalEngineTypeName throws NullReferenceException before any model is built.
   INumericalEngineType type = CurrentProject.DomainDataSet.DomainDataSetType().NumericalEngineType(engine.NumericalEngineTypeName);

   // The caller's id is combined with the resolved engine type's name and id, so the grid shows
   // the options of that engine type through the options manager found by the same key.
   return new GenericStormSewerCalcOptionsPropertyGridEditorModel(
    id,
    type.Name,
    type.Id,
    sewerManager,
    CurrentProject.NumericPresentationManager,
    DomainApplicationModel.ModelingElementEventChannel,
    CurrentProject.UndoManager,
    CurrentProject);
  }

  /// <summary>
  /// News the compute center calculation options property grid editor model.
  /// </summary>
  /// <returns></returns>
  public override Syrofen.Framework.Adapting.IPropertyGridEditorModel NewComputeCenterCalculationOptionsPropertyGridEditorModel()
  {
   // Unlike NewCalculationOptionsPropertyGridEditorModel, which goes through the engine to find
   // its type name, this looks the engine type up directly with the key string as its name. The
   // type obtained here is not passed on to the model built below.
   INumericalEngineType type = CurrentDomainProject.DomainDataSet.DomainDataSetType().NumericalEngineType("IxsalioProductEngine");
   ICalculationOptionsManager sewerManager = CurrentDomainProject.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");

   // To get CalculationOptionsID of Civil Storm
   IScenario activeScenario = CurrentDomainProject.DomainDataSet.ScenarioManager.Element(CurrentDomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
   // The active scenario is fetched with an as cast, so if that element is not an IScenario the
   // variable is null and this call throws NullReferenceException. The result is the id of the
   // options set that the active scenario uses for this engine.
   int civilStormCalculaitonOptionsId = activeScenario.CalculationOptionsID("IxsalioProductEngine");

   // The model is tied to the active scenario id and that scenario's options id for the engine
   // key, so it always edits the options currently in effect rather than an options set picked by
   // the caller.
   return new ComputeCenterPropertyGridEditorModel(
    CurrentDomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID,
    civilStormCalculaitonOptionsId,
    "IxsalioProductEngine",
    5,
    sewerManager,
    CurrentDomainProject.NumericPresentationManager,
    DomainApplicationModel.ModelingElementEventChannel,
    CurrentDomainProject.UndoManager,
    CurrentDomainProject);
  }

  /// <summary>
  /// News the flex table editor model.
  /// </summary>
  /// <param name="aintElementTypeId">The aint element type id.</param>
  /// <param name="isPipeNodeFlexTable"><c>true</c> if this instance is pipe node flex table; otherwise, <c>false</c>.</param>
  /// <returns></returns>
  public override ITableEditorModel GetTableEditorModel(int aintElementTypeId, bool isPipeNodeFlexTable)
  {
   // Casting the int to DomainElementType lets the switch test named members. Any value that
   // matches none of the cases, or a matching case whose pipe-node flag is false, falls through to
   // the base implementation.
   switch ((DomainElementType)aintElementTypeId)
   {
    // Conduits are only taken over for the pipe-node flex table; a plain conduit table still comes
    // from the base factory.
    case DomainElementType.ConduitElementManager:
     // When the flag is false the code goes on to the break and then to the base call at the end
     // of the method.
     if (isPipeNodeFlexTable)
     {
      // The conduit model gets the manager for the requested type from the current project, plus
      // the parent form UI model read with an as cast, which is null when the parent form is not
      // an IGraphicalParentFormUIModel.
      return new ConduitDOTTableEditorModel(
       GetManagerByType(aintElementTypeId),
       CurrentDomainProject.NumericPresentationManager,
       DomainApplicationModel.DomainElementEventChannel,
       CurrentDomainProject.UndoManager,
       CurrentDomainProject,
       DomainApplicationModel, ParentFormUIModel as IGraphicalParentFormUIModel);
     }
     // Leaves the switch so the base factory handles a conduit table that is not a pipe-node
     // table.
     break;
    // The seven stacked labels from here down share one body, so every one of these node types
    // gets the same node-connected pipe table.
    case DomainElementType.StormInlet:
    case DomainElementType.JunctionNode:
    case DomainElementType.ManholeElementManager:
    case DomainElementType.OutfallNode:
    case DomainElementType.SpecialManhole:
    case DomainElementType.CatchBasinElementManager:
    case DomainElementType.StormSewerGroupHydraulicStructure:
     // As with conduits, node types are only taken over for the pipe-node view; otherwise they
     // fall through to the base.
     if (isPipeNodeFlexTable)
     {
      // Unlike the conduit model, this constructor also receives the element type id, so a single
      // model class can serve all seven node types listed above.
      return new NodeConnectedPipeTableEditorModel(
       aintElementTypeId,
       GetManagerByType(aintElementTypeId),
       CurrentDomainProject.NumericPresentationManager,
       DomainApplicationModel.DomainElementEventChannel,
       CurrentDomainProject.UndoManager,
       CurrentDomainProject,
       DomainApplicationModel, ParentFormUIModel as IGraphicalParentFormUIModel);

     }
     // Leaves the switch for node types whose table is not a pipe-node table, handing them to the
     // base call below.
     break;
   }

   // Reached for all element types not handled above and for handled types when
   // isPipeNodeFlexTable is false.
   return base.GetTableEditorModel(aintElementTypeId, isPipeNodeFlexTable);
  }

  /// <summary>
  /// Gets the table editor model.
  /// </summary>
  /// <param name="aintElementTypeId">The aint element type id.</param>
  /// <param name="isPipeNodeFlexTable"><c>true</c> if this instance is pipe node flex table; otherwise, <c>false</c>.</param>
  /// <param name="isExtendedPipeReportNodeFlexTable"><c>true</c> if this instance is extended pipe report node flex table; otherwise, <c>false</c>.</param>
  /// <returns></returns>
  public override ITableEditorModel GetTableEditorModel(int aintElementTypeId, bool isPipeNodeFlexTable, bool isExtendedPipeReportNodeFlexTable)
  {
   // Both conditions must hold: the multiple-element id with the extended pipe report flag false
   // goes on to the switch like any other id. This check runs before the enum cast below, so the
   // special id never reaches the switch when the flag is set.
   if (aintElementTypeId == FlexTableManagerElement.MULTIPLE_ELEMENT_TYPEID && isExtendedPipeReportNodeFlexTable)
   {
    // This multi-element model is the kind that NewFlexTableEditorModel detects and wraps in a
    // MultiElementFlexTableEditorModel. No element manager or undo manager is passed to it.
    return new MultiElementsTableEditorModel(
     CurrentDomainProject.NumericPresentationManager,
     DomainApplicationModel.DomainElementEventChannel,
     CurrentDomainProject);
   }

   // The same switch as in the two-argument overload, so conduits and the listed node types behave
   // the same way whatever the extended flag is, once the multi-element case is ruled out.
   switch ((DomainElementType)aintElementTypeId)
   {
    // Conduits are taken over here only for the pipe-node table.
    case DomainElementType.ConduitElementManager:
     // A false flag falls through to the break and then to the three-argument base call.
     if (isPipeNodeFlexTable)
     {
      // Built exactly as in the two-argument overload, from the current project's manager for this
      // type.
      return new ConduitDOTTableEditorModel(
       GetManagerByType(aintElementTypeId),
       CurrentDomainProject.NumericPresentationManager,
       DomainApplicationModel.DomainElementEventChannel,
       CurrentDomainProject.UndoManager,
       CurrentDomainProject,
       DomainApplicationModel, ParentFormUIModel as IGraphicalParentFormUIModel);
     }
     // Sends a conduit that is not a pipe-node table on to the base factory.
     break;
    // The seven stacked labels from here down share the node-connected pipe table body below.
    case DomainElementType.StormInlet:
    case DomainElementType.JunctionNode:
    case DomainElementType.ManholeElementManager:
    case DomainElementType.OutfallNode:
    case DomainElementType.SpecialManhole:
    case DomainElementType.CatchBasinElementManager:
    case DomainElementType.StormSewerGroupHydraulicStructure:
     // Only the pipe-node view of these node types is built here.
     if (isPipeNodeFlexTable)
     {
      // Receives the element type id, so one model class covers each of the node types listed
      // above.
      return new NodeConnectedPipeTableEditorModel(
       aintElementTypeId,
       GetManagerByType(aintElementTypeId),
       CurrentDomainProject.NumericPresentationManager,
       DomainApplicationModel.DomainElementEventChannel,
       CurrentDomainProject.UndoManager,
       CurrentDomainProject,
       DomainApplicationModel, ParentFormUIModel as IGraphicalParentFormUIModel);
     }
     // Node types without the pipe-node flag leave the switch and go to the base.
     break;
   }

   // The base overload that also takes the extended flag handles every case not returned above.
   return base.GetTableEditorModel(aintElementTypeId, isPipeNodeFlexTable, isExtendedPipeReportNodeFlexTable);
  }

  /// <summary>
  /// Gets the table editor model.
  /// </summary>
  /// <param name="aintElementTypeID">The aint element type ID.</param>
  /// <returns></returns>
  public override ITableEditorModel GetTableEditorModel(int aintElementTypeID)
  {
   // The cast selects the DomainElementType overload further down instead of this int overload;
   // without it the call would resolve to this same method and recurse until the stack overflowed.
   return GetTableEditorModel(((DomainElementType)aintElementTypeID));
  }

  /// <summary>
  /// Gets the alternative table editor model.
  /// </summary>
  /// <param name="elementTypeID">The element type ID.</param>
  /// <returns></returns>
  public override ITableEditorModel GetAlternativeTableEditorModel(int elementTypeID)
  {
   // The display name comes from the standard name table for the type id, and the manager comes
   // from the current project through GetManagerByType. Both the modeling element and scenario
   // channels are wired in, together with the domain element channel.
   return new GenericStormSewerDomainElementAlternativeEditorModel(
    StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementTypeID),
    elementTypeID,
    GetManagerByType(elementTypeID),
    CurrentProject.NumericPresentationManager,
    DomainApplicationModel.DomainElementEventChannel,
    CurrentProject.UndoManager,
    CurrentProject,
    ParentFormUIModel as IGraphicalParentFormUIModel,
    DomainApplicationModel.ModelingElementEventChannel,
    DomainApplicationModel.ScenarioEventChannel);
  }

  /// <summary>
  /// Gets the property grid editor model for.
  /// </summary>
  /// <param name="atypeElement">The atype element.</param>
  /// <param name="aintId">The aint id.</param>
  /// <param name="project">The project.</param>
  /// <returns></returns>
  public override IReportEditorModel PropertyGridEditorModelFor(DomainElementType atypeElement, int aintId, IProject project)
  {
   // Ids below 1 are treated as no element: 0 or -1 returns null before any manager lookup is
   // made.
   if (aintId < 1)
   {
    // Callers must expect null here rather than an exception.
    return null;
   }

   // Uses the project passed in instead of the current project, for both the manager and the
   // services. If that project is not an IDomainProject, the as cast yields null and the manager
   // lookup throws NullReferenceException.
   return new GenericStormSewerDomainElementPropertyGridEditorModel(aintId, StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)atypeElement), (int)atypeElement,
    GetManagerByType((int)atypeElement, project as IDomainProject), project.NumericPresentationManager,
    DomainApplicationModel.DomainElementEventChannel, project.UndoManager, project as IDomainProject,
    ParentFormUIModel as IGraphicalParentFormUIModel, DomainApplicationModel.ModelingElementEventChannel, DomainApplicationModel.ScenarioEventChannel);
  }

  /// <summary>
  /// Gets the property grid editor model for.
  /// </summary>
  /// <param name="atypeSupport">The atype support.</param>
  /// <param name="aintId">The aint id.</param>
  /// <returns></returns>
  public override IReportEditorModel PropertyGridEditorModelFor(SupportElementType atypeSupport, int aintId)
  {
   // This factory always returns null for support element property grids. Support element reports
   // are built by GetSupportReportEditorModelFor instead.
   return null;
  }

  /// <summary>
  /// Gets the domain report editor model for.
  /// </summary>
  /// <param name="domainElementTypeId">The domain element type id.</param>
  /// <param name="elementId">The element id.</param>
  /// <param name="project">The project.</param>
  /// <returns></returns>
  public override IReportEditorModelEx GetDomainReportEditorModelFor(int domainElementTypeId, int elementId, IProject project)
  {
   // The same lower bound as PropertyGridEditorModelFor: an element id of 0 or less returns null.
   if (elementId < 1)
   {
    // Callers must expect null rather than an exception for a missing element id.
    return null;
   }

   // The same property grid model as PropertyGridEditorModelFor, built from the given project and
   // returned through the extended report interface.
   return new GenericStormSewerDomainElementPropertyGridEditorModel(elementId, StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementTypeId), domainElementTypeId,
    GetManagerByType(domainElementTypeId, project as IDomainProject), project.NumericPresentationManager,
    DomainApplicationModel.DomainElementEventChannel, project.UndoManager, project as IDomainProject,
    ParentFormUIModel as IGraphicalParentFormUIModel, DomainApplicationModel.ModelingElementEventChannel, DomainApplicationModel.ScenarioEventChannel);
  }

  /// <summary>
  /// Gets the support report editor model for.
  /// </summary>
  /// <param name="supportElementTypeId">The support element type id.</param>
  /// <param name="elementId">The element id.</param>
  /// <returns></returns>
  public override IReportEditorModelEx GetSupportReportEditorModelFor(int supportElementTypeId, int elementId)
  {
   // Maps each support element type to its report model builder; the element id is passed along
   // unchanged except in the SWMM RTK unit hydrograph case.
   switch ((SupportElementType)supportElementTypeId)
   {
    case SupportElementType.AquifersElementManager:
     // Aquifers use the report builder defined later in this class.
     return NewAcquiferElementReportEditorModel(elementId);

    case SupportElementType.ControlSetElementManager:
     // Control sets use this class's report builder for the given id.
     return NewControlSetElementReportEditorModel(elementId);

    case SupportElementType.LandUseElementManager:
     // Land uses use this class's report builder for the given id.
     return NewLandUseElementReportEditorModel(elementId);

    case SupportElementType.PollutantElementManager:
     // The base prefix calls the base factory's implementation directly, bypassing any override of
     // it.
     return base.NewPollutantElementReportEditorModel(elementId);

    case SupportElementType.RTKSetElementManager:
     // RTK sets use this class's report builder for the given id.
     return NewRealTimeKinematicElementReportEditorModel(elementId);

    case SupportElementType.PollutographElementManager:
     // The base pollutograph builder gets null as its second argument.
     return base.NewPollutographReportEditorModel(elementId, null);

    case SupportElementType.SnowPack:
     // Snow packs use this class's report builder for the given id.
     return NewSnowPackElementReportEditorModel(elementId);

    case SupportElementType.SWMMRTKUnitHydrographSet:
     // This case ignores elementId and always builds the list view with -1.
     return NewSWMMRTKUnitHydrographListViewEditorModel(-1);

    default:
     // Any support type not listed above gets null.
     return null;
   }
  }

  /// <summary>
  /// Gets the table editor model.
  /// </summary>
  /// <param name="atypeDomain">The atype domain.</param>
  /// <returns></returns>
  public override ITableEditorModel GetTableEditorModel(DomainElementType atypeDomain)
  {
   // Names the table with the standard name for the type and pulls the manager straight from the
   // current project's domain data set, the same lookup GetManagerByType performs.
   return new GenericStormSewerDomainElementTableEditorModel(
    StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)atypeDomain),
    (int)atypeDomain,
    CurrentProject.DomainDataSet.DomainElementManager((int)atypeDomain),
    CurrentProject.NumericPresentationManager,
    DomainApplicationModel.DomainElementEventChannel,
    CurrentProject.UndoManager,
    CurrentProject,
    ParentFormUIModel as IGraphicalParentFormUIModel,
    DomainApplicationModel.ModelingElementEventChannel,
    DomainApplicationModel.ScenarioEventChannel);
  }

  /// <summary>
  /// Gets the type of the manager by.
  /// </summary>
  /// <param name="aintElementType">Type of the aint element.</param>
  /// <param name="project">The project.</param>
  /// <returns></returns>
  public IModelingElementManager GetManagerByType(int aintElementType, IDomainProject project)
  {
   // Looks up the manager in the project passed in, so callers can target a project other than the
   // current one; a null project throws NullReferenceException.
   return project.DomainDataSet.DomainElementManager(aintElementType);
  }

  /// <summary>
  /// Gets the manager of the element type in the current project.
  /// </summary>
  /// <param name="aintElementType">Type of the aint element.</param>
  /// <returns></returns>
  public override IModelingElementManager GetManagerByType(int aintElementType)
  {
   // Always resolves against CurrentProject, which is null when no domain project is loaded.
   return CurrentProject.DomainDataSet.DomainElementManager(aintElementType);
  }

  /// <summary>
  /// News the GL drawing control model.
  /// </summary>
  /// <returns></returns>
  public Syrofen.Drawing.Control.Application.GLDrawingControlModelBase NewGLDrawingControlModel()
  {
   // Builds the product's drawing control model under a fixed name string, sharing this factory's
   // domain application model.
   return new StormSewerProductGLDrawingControlModel("GLDrawingControlModel", this.DomainApplicationModel);
  }

  /// <summary>
  /// News the global IDF storm events table editor model.
  /// </summary>
  /// <returns></returns>
  public virtual GlobalNoDurationStormEventsTableEditorModel NewGlobalIDFStormEventsTableEditorModel()
  {
   // The current project is read through a direct cast, which throws InvalidCastException if it is
   // not an IDomainProject.
   IDomainDataSet domainDataSet = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
   // Global storm events are kept in the rainfall runoff alternative manager, so that manager is
   // what the table edits.
   IAlternativeManager model = domainDataSet.AlternativeManager((int)AlternativeType.RainfallRunoffAlternative);
   return new GlobalIDFStormEventsTableEditorModel(
    model,
    DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
    DomainApplicationModel.ModelingElementEventChannel,
    DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
    DomainApplicationModel,
    ParentFormUIModel);
  }

  /// <summary>
  /// News the evaporation rainfall runoff system alternative editor model.
  /// </summary>
  /// <param name="id">The id.</param>
  /// <returns></returns>
  public EvaporationRainfallRunoffSystemAlternativeEditorModel NewEvaporationRainfallRunoffSystemAlternativeEditorModel(int id)
  {
   // Evaporation uses the rainfall runoff alternative type; the same type id is used for the
   // manager lookup and for the scenario's alternative lookup below.
   int alternativeTypeIDEvaporationRainfallRunoff = (int)AlternativeType.RainfallRunoffAlternative;
   // The active scenario is read with a direct cast, which throws InvalidCastException if the
   // element is not an IScenario.
   IScenario scenario = (IScenario)CurrentProject.ScenarioManager.Element(CurrentProject.ScenarioManager.ActiveScenarioID);
   // Gets the manager for rainfall runoff alternatives from the domain data set reached through
   // the scenario manager.
   IAlternativeManager manager = CurrentProject.ScenarioManager.DomainDataSet.AlternativeManager(alternativeTypeIDEvaporationRainfallRunoff);
   // Asks the active scenario which rainfall runoff alternative it uses.
   int alternativeROR = scenario.AlternativeID(alternativeTypeIDEvaporationRainfallRunoff);
   // Fetches that alternative by id through the manager, so no index position is worked out here.
   IAlternative alternative = (IAlternative)manager.Element(alternativeROR);

   // Builds an EvaporationRainfallRunoffReportEditorModel, which must convert to the declared
   // return type. Its last argument is passed as 0, while the two other builders below pass the
   // index found in their search.
   return new EvaporationRainfallRunoffReportEditorModel(alternativeROR, manager, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
    DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, alternative, DomainApplicationModel, 0);
  }

  /// <summary>
  /// News the climatology rainfall runoff system alternative editor model.
  /// </summary>
  /// <param name="rainfallAlternativeid">The rainfall alternativeid.</param>
  /// <returns></returns>
  public ClimatologyRainfallRunoffSystemAlternativeEditorModel NewClimatologyRainfallRunoffSystemAlternativeEditorModel(int rainfallAlternativeid)
  {
   // Climatology edits the same rainfall runoff alternative type that evaporation uses.
   int alternativeTypeIDClimatologyRainfallRunoff = (int)AlternativeType.RainfallRunoffAlternative;
   IScenario scenario = (IScenario)CurrentProject.ScenarioManager.Element(CurrentProject.ScenarioManager.ActiveScenarioID);
   // The manager whose elements are searched below for the requested alternative id.
   IAlternativeManager manager = CurrentProject.ScenarioManager.DomainDataSet.AlternativeManager(alternativeTypeIDClimatologyRainfallRunoff);
   IAlternative alternative = null;
   // The collection is scanned to get both the alternative and its position.
   ModelingElementCollection alternatives = manager.Elements();
   // Stays at -1, with the alternative still null, when no element has the requested id; both
   // values go to the model unchanged.
   int index = -1;
   // Linear search that stops at the first match. For ids 3, 7 and 9 and a requested id of 7,
   // index becomes 1 and the alternative is the second element.
   for (int i = 0; i < alternatives.Count; i++)
   {
    if (alternatives[i].Id == rainfallAlternativeid)
    {
     index = i;
     alternative = (IAlternative)alternatives[i];
     break;
    }
   }

   // Hands over the manager with the found alternative and its position, or null and -1 when the
   // id was not found.
   return new ClimatologyRainfallRunoffSystemAlternativeEditorModel(
    "ClimatologyRainfallRunoffSystemAlternativeEditorModel",
    manager,
    DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
    DomainApplicationModel.SupportElementEventChannel,
    DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
    alternative,
    DomainApplicationModel,
    index);
  }

  /// <summary>
  /// News the statistics single element result editor model.
  /// </summary>
  /// <param name="statsSelect">The stats select.</param>
  /// <returns></returns>
  public StatisticsSingleElementResultEditorModel NewStatisticsSingleElementResultEditorModel(StatsSelection statsSelect)
  {
   // Passes null for the second argument and the selection through unchanged, with the domain data
   // set reached through the scenario manager.
   return
    new StatisticsSingleElementResultEditorModel(
    DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
    null,
    CurrentProject.ScenarioManager.DomainDataSet,
    DomainApplicationModel.ProjectManager.CurrentProject,
    statsSelect);
  }
  #endregion

  /// <summary>
  /// News the evaporation rainfall runoff system alternative editor model.
  /// </summary>
  /// <returns></returns>
  public EvaporationRainfallRunoffSystemAlternativeEditorModel NewEvaporationRainfallRunoffSystemAlternativeEditorModel()
  {
   // This overload takes no id and uses the active scenario's rainfall runoff alternative instead
   // of one chosen by the caller.
   int alternativeTypeIDEvaporationRainfallRunoff = (int)AlternativeType.RainfallRunoffAlternative;
   // Direct cast: an active scenario element that is not an IScenario throws InvalidCastException.
   IScenario scenario = (IScenario)CurrentProject.ScenarioManager.Element(CurrentProject.ScenarioManager.ActiveScenarioID);
   // Despite its variable name this is the alternative manager, not a data set; its elements are
   // scanned below.
   IAlternativeManager domainDataSet = CurrentProject.ScenarioManager.DomainDataSet.AlternativeManager(alternativeTypeIDEvaporationRainfallRunoff);
   // The id the search below must find in the manager's elements.
   int alternativeROR = scenario.AlternativeID(alternativeTypeIDEvaporationRainfallRunoff);
   IAlternative alternative = null;
   ModelingElementCollection alternatives = domainDataSet.Elements();
   // Stays at -1 with a null alternative if the scenario's alternative id is not among the
   // manager's elements.
   int index = -1;
   // Linear search stopping at the first match, as in the climatology builder: for ids 2, 5 and 8
   // and an active alternative of 8, index becomes 2.
   for (int i = 0; i < alternatives.Count; i++)
   {
    if (alternatives[i].Id == alternativeROR)
    {
     index = i;
     alternative = (IAlternative)alternatives[i];
     break;
    }
   }
   // Unlike the overload that takes an id, this returns the system editor model itself and passes
   // the found position, not 0.
   return new EvaporationRainfallRunoffSystemAlternativeEditorModel(
    "EvaporationRainfallRunoffSystemAlternativeEditorModel",
    domainDataSet,
    DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
    DomainApplicationModel.SupportElementEventChannel,
    DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
    alternative,
    DomainApplicationModel,
    index);
  }

  /// <summary>
  /// News the aquifer element list view editor model.
  /// </summary>
  /// <param name="elementID">The element ID.</param>
  /// <returns></returns>
  public AquiferElementListViewEditorModel NewAquiferElementListViewEditorModel(int elementID)
  {
   // List view builders take the id first and then a fixed model name, while report builders take
   // the name first and put the id after the undo manager.
   return new AquiferElementListViewEditorModel(
    elementID,
    "AquiferElementListViewEditorModel",
    (int)SupportElementType.AquifersElementManager,
    CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.AquifersElementManager),
    CurrentProject.NumericPresentationManager,
    DomainApplicationModel.SupportElementEventChannel,
    CurrentProject.UndoManager,
    DomainApplicationModel);
  }

  /// <summary>
  /// News the acquifer element report editor model.
  /// </summary>
  /// <param name="id">The id.</param>
  /// <returns></returns>
  public AcquiferElementReportEditorModel NewAcquiferElementReportEditorModel(int id)
  {
   // The same support type value is used as the model's type id and as the key for the manager
   // lookup.
   return new AcquiferElementReportEditorModel(
    "AcquiferElementReportEditorModel",
    (int)SupportElementType.AquifersElementManager,
    CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.AquifersElementManager),
    CurrentProject.NumericPresentationManager,
    DomainApplicationModel.SupportElementEventChannel,
    CurrentProject.UndoManager,
    id,
    DomainApplicationModel);
  }

  /// <summary>
  /// News the snow pack element list view editor model.
  /// </summary>
  /// <param name="id">The id.</param>
  /// <returns></returns>
  public SnowPackElementListViewEditorModel NewSnowPackElementListViewEditorModel(int id)
  {
   // Snow pack list view, with the manager fetched from the current project's support element
   // managers.
   return new SnowPackElementListViewEditorModel(
    id,
    "SnowPackElementListViewEditorModel",
    (int)SupportElementType.SnowPack,
    CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.SnowPack),
    CurrentProject.NumericPresentationManager,
    DomainApplicationModel.SupportElementEventChannel,
    CurrentProject.UndoManager,
    DomainApplicationModel);
  }

  /// <summary>
  /// News the snow pack element report editor model.
  /// </summary>
  /// <param name="id">The id.</param>
  /// <returns></returns>
  public SnowPackElementReportEditorModel NewSnowPackElementReportEditorModel(int id)
  {
   // Snow pack report, with the id placed after the undo manager.
   return new SnowPackElementReportEditorModel(
    "SnowPackElementReportEditorModel",
    (int)SupportElementType.SnowPack,
    CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.SnowPack),
    CurrentProject.NumericPresentationManager,
    DomainApplicationModel.SupportElementEventChannel,
    CurrentProject.UndoManager,
    id,
    DomainApplicationModel);
  }

  /// <summary>
  /// News the land use element list view editor model.
  /// </summary>
  /// <param name="id">The id.</param>
  /// <returns></returns>
  public LandUseElementListViewEditorModel NewLandUseElementListViewEditorModel(int id)
  {
   // Land use list view, following the same argument order as the other list views.
   return new LandUseElementListViewEditorModel(
    id,
    "LandUseElementListViewEditorModel",
    (int)SupportElementType.LandUseElementManager,
    CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.LandUseElementManager),
    CurrentProject.NumericPresentationManager,
    DomainApplicationModel.SupportElementEventChannel,
    CurrentProject.UndoManager,
    DomainApplicationModel);
  }

  /// <summary>
  /// News the land use element report editor model.
  /// </summary>
  /// <param name="id">The id.</param>
  /// <returns></returns>
  public LandUseElementReportEditorModel NewLandUseElementReportEditorModel(int id)
  {
   // Land use report, reached from GetSupportReportEditorModelFor.
   return new LandUseElementReportEditorModel(
    "LandUseElementReportEditorModel",
    (int)SupportElementType.LandUseElementManager,
    CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.LandUseElementManager),
    CurrentProject.NumericPresentationManager,
    DomainApplicationModel.SupportElementEventChannel,
    CurrentProject.UndoManager,
    id,
    DomainApplicationModel);
  }

  /// <summary>
  /// News the control set element list view editor model.
  /// </summary>
  /// <returns></returns>
  public ControlSetElementListViewEditorModel NewControlSetElementListViewEditorModel()
  {
   // The control set list view is the only list view here built without an element id.
   return new ControlSetElementListViewEditorModel(
    "ControlSetElementListViewEditorModel",
    (int)SupportElementType.ControlSetElementManager,
    CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ControlSetElementManager),
    CurrentProject.NumericPresentationManager,
    DomainApplicationModel.SupportElementEventChannel,
    CurrentProject.UndoManager,
    DomainApplicationModel);
  }

  /// <summary>
  /// News the control set element report editor model.
  /// </summary>
  /// <param name="id">The id.</param>
  /// <returns></returns>
  public ControlSetElementReportEditorModel NewControlSetElementReportEditorModel(int id)
  {
   // Control set report, reached from GetSupportReportEditorModelFor.
   return new ControlSetElementReportEditorModel(
    "ControlSetElementReportEditorModel",
    (int)SupportElementType.ControlSetElementManager,
    CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ControlSetElementManager),
    CurrentProject.NumericPresentationManager,
    DomainApplicationModel.SupportElementEventChannel,
    CurrentProject.UndoManager,
    id,
    DomainApplicationModel);
  }

  /// <summary>
  /// News the real time kinematic element report editor model.
  /// </summary>
  /// <param name="id">The id.</param>
  /// <returns></returns>
  public RealTimeKinematicElementReportEditorModel NewRealTimeKinematicElementReportEditorModel(int id)
  {
   // RTK set report, reached from GetSupportReportEditorModelFor.
   return new RealTimeKinematicElementReportEditorModel(
    "RealTimeKinematicElementReportEditorModel",
    (int)SupportElementType.RTKSetElementManager,
    CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.RTKSetElementManager),
    CurrentProject.NumericPresentationManager,
    DomainApplicationModel.SupportElementEventChannel,
    CurrentProject.UndoManager,
    id,
    DomainApplicationModel);
  }

  /// <summary>
  /// News the real time kinematic element list view editor model.
  /// </summary>
  /// <param name="id">The id.</param>
  /// <returns></returns>
  public RealTimeKinematicElementListViewEditorModel NewRealTimeKinematicElementListViewEditorModel(int id)
  {
   // RTK set list view, with the id first as in the other list views.
   return new RealTimeKinematicElementListViewEditorModel(
    id,
    "RealTimeKinematicElementListViewEditorModel",
    (int)SupportElementType.RTKSetElementManager,
    CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.RTKSetElementManager),
    CurrentProject.NumericPresentationManager,
    DomainApplicationModel.SupportElementEventChannel,
    CurrentProject.UndoManager,
    DomainApplicationModel);
  }

  /// <summary>
  /// News the SWMMRTK unit hydrograph list view editor model.
  /// </summary>
  /// <param name="id">The id.</param>
  /// <returns></returns>
  public SWMMRTKUnitHydrographListViewEditorModel NewSWMMRTKUnitHydrographListViewEditorModel(int id)
  {
   // Has no name or type id argument, only the id and the SWMM RTK unit hydrograph manager;
   // GetSupportReportEditorModelFor reaches it with -1.
   return new SWMMRTKUnitHydrographListViewEditorModel(
    id,
    CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.SWMMRTKUnitHydrographSet),
    CurrentProject.NumericPresentationManager,
    DomainApplicationModel.SupportElementEventChannel,
    CurrentProject.UndoManager,
    DomainApplicationModel);
  }

  /// <summary>
  /// News the zoom center form model.
  /// </summary>
  /// <returns></returns>
  public ZoomCenterFormModel NewZoomCenterFormModel()
  {
   // The as cast passes null if the domain application model does not implement IApplicationModel.
   return new ZoomCenterFormModel(
    DomainApplicationModel as IApplicationModel);
  }

  /// <summary>
  /// News the layer definition form model.
  /// </summary>
  /// <returns></returns>
  public LayerDefinitionFormModel NewLayerDefinitionFormModel()
  {
   // Built the same way as the zoom center form model, from the application model alone.
   return new LayerDefinitionFormModel(
    DomainApplicationModel as IApplicationModel);
  }

  /// <summary>
  /// News the scenario report editor model.
  /// </summary>
  /// <param name="aintId">The aint id.</param>
  /// <returns></returns>
  public virtual IReportEditorModelEx NewScenarioReportEditorModel(int aintId)
  {
   // The explicit cast throws InvalidCastException if the inherited scenario property editor model
   // does not implement IReportEditorModelEx.
   return (IReportEditorModelEx)NewScenarioPropertyEditorModel(aintId);
  }

  /// <summary>
  /// News the default element symbology root elements.
  /// </summary>
  /// <param name="args">The args.</param>
  /// <returns></returns>
  public override IList NewDefaultElementSymbologyRootElements(params object[] args)
  {
   // The drawing style is read once from the user options and shared by every root element made
   // below.
   SymbolStyle drawingStyle = Syrofen.Mapping.Library.MappingLibrary.GetDrawingStyleFromUserOptions(DomainApplicationModel.ProjectManager.ApplicationModel);
   // args[0] must be an ElementSymbologyManagerCollection: an empty args array throws
   // IndexOutOfRangeException and another type throws InvalidCastException.
   ElementSymbologyManagerCollection symbologyManagers = (ElementSymbologyManagerCollection)args[0];
   // Gathers the root entries; each one is also appended to the collection's ordered list, so both
   // keep the same order.
   IList elementSymbologyRootElements = new ArrayList();

   // Conduit
   elementSymbologyRootElements.Add(new ElementSymbologyLinkElementType((int)DomainElementType.ConduitElementManager, symbologyManagers.ElementSymbologyLinkElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.ConduitElementManager)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Brown, drawingStyle));
   ((ElementSymbologyLinkElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]).LineWidthMultiplier = 3.0;
   // The conduit entry just added has its line width multiplier set to 3.0, the only entry given
   // one here. Each step reads back the last item of the result list and appends it to
   // OrderedRootElements, which keeps the two lists in step.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // NRCSHydrographNode
   elementSymbologyRootElements.Add(new ElementSymbologyLinkElementType((int)DomainElementType.NRCSHydrographNode, symbologyManagers.ElementSymbologyLinkElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.NRCSHydrographNode)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Blue, drawingStyle));
   // NRCS hydrograph nodes are given the link symbology type and link manager, drawn in blue.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // Channel
   elementSymbologyRootElements.Add(new ElementSymbologyLinkElementType((int)DomainElementType.ChannelElementManager, symbologyManagers.ElementSymbologyLinkElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.ChannelElementManager)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.FromArgb(255, 107, 142, 35), drawingStyle));
   // Channels are links drawn in a fully opaque colour, alpha 255 with red 107, green 142 and blue
   // 35.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // HMRUnitHydrographNode
   elementSymbologyRootElements.Add(new ElementSymbologyLinkElementType((int)DomainElementType.HMRUnitHydrographNode, symbologyManagers.ElementSymbologyLinkElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.HMRUnitHydrographNode)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Black, drawingStyle));
   // HMR unit hydrograph nodes are also built as links, drawn in black.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // MOUSEUnitHydrographNode
   elementSymbologyRootElements.Add(new ElementSymbologyLinkElementType((int)DomainElementType.MOUSEUnitHydrographNode, symbologyManagers.ElementSymbologyLinkElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.MOUSEUnitHydrographNode)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Brown, drawingStyle));
   // MOUSE unit hydrograph nodes are the fifth and last link type, drawn in brown like conduits.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // GenericHydraulicElementNode
   elementSymbologyRootElements.Add(new ElementSymbologyNodeElementType((int)DomainElementType.GenericHydraulicElementNode, symbologyManagers.ElementSymbologyNodeElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.GenericHydraulicElementNode)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Black, drawingStyle));
   // From here on, node types use the node symbology type and node manager; this first one is
   // drawn in black.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // CatchBasin
   elementSymbologyRootElements.Add(new ElementSymbologyNodeElementType((int)DomainElementType.CatchBasinElementManager, symbologyManagers.ElementSymbologyNodeElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.CatchBasinElementManager)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Black, drawingStyle));
   // Catch basins are nodes drawn in black.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // Hydrograph
   elementSymbologyRootElements.Add(new ElementSymbologyNodeElementType((int)DomainElementType.Hydrograph, symbologyManagers.ElementSymbologyNodeElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.Hydrograph)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Black, drawingStyle));
   // Hydrographs are nodes drawn in black.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // JunctionNode
   elementSymbologyRootElements.Add(new ElementSymbologyNodeElementType((int)DomainElementType.JunctionNode, symbologyManagers.ElementSymbologyNodeElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.JunctionNode)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Black, drawingStyle));
   // Junctions are nodes drawn in black.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // Manhole
   elementSymbologyRootElements.Add(new ElementSymbologyNodeElementType((int)DomainElementType.ManholeElementManager, symbologyManagers.ElementSymbologyNodeElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.ManholeElementManager)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Black, drawingStyle));
   // Manholes are nodes drawn in black.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // RetentionBasinNode
   elementSymbologyRootElements.Add(new ElementSymbologyPolygonElementType((int)DomainElementType.RetentionBasinNode, symbologyManagers.ElementSymbologyPolygonElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.RetentionBasinNode)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.FromArgb(100, 0, 100, 0), drawingStyle));
   // Retention basins are polygons; alpha 100 out of 255 makes their dark green fill partly
   // transparent.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // AgriculturalInletNode
   elementSymbologyRootElements.Add(new ElementSymbologyPolygonElementType((int)DomainElementType.AgriculturalInletNode, symbologyManagers.ElementSymbologyPolygonElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.AgriculturalInletNode)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.FromArgb(100, 190, 200, 255), drawingStyle));
   // Agricultural inlets are polygons with a light blue fill at alpha 100.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // DrainageInletNode
   elementSymbologyRootElements.Add(new ElementSymbologyPolygonElementType((int)DomainElementType.DrainageInletNode, symbologyManagers.ElementSymbologyPolygonElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.DrainageInletNode)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.FromArgb(100, 0, 0, 255), drawingStyle));
   // Drainage inlets are polygons with a blue fill at alpha 100.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // SpecialManhole
   elementSymbologyRootElements.Add(new ElementSymbologyNodeElementType((int)DomainElementType.SpecialManhole, symbologyManagers.ElementSymbologyNodeElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.SpecialManhole)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Black, drawingStyle));
   // Special manholes are nodes drawn in black.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // StormSewerGroupHydraulicStructure
   elementSymbologyRootElements.Add(new ElementSymbologyNodeElementType((int)DomainElementType.StormSewerGroupHydraulicStructure, symbologyManagers.ElementSymbologyNodeElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.StormSewerGroupHydraulicStructure)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Black, drawingStyle));
   // Grouped hydraulic structures are nodes drawn in black.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // StructureNode
   elementSymbologyRootElements.Add(new ElementSymbologyNodeElementType((int)DomainElementType.StructureNode, symbologyManagers.ElementSymbologyNodeElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.StructureNode)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Black, drawingStyle));
   // Structure nodes are drawn in black.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // StormInlet
   elementSymbologyRootElements.Add(new ElementSymbologyNodeElementType((int)DomainElementType.StormInlet, symbologyManagers.ElementSymbologyNodeElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.StormInlet)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Black, drawingStyle));
   // Storm inlets are nodes drawn in black.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // EvaporationNode
   elementSymbologyRootElements.Add(new ElementSymbologyNodeElementType((int)DomainElementType.EvaporationNode, symbologyManagers.ElementSymbologyNodeElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.EvaporationNode)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Black, drawingStyle));
   // Evaporation nodes are drawn in black.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // RainfallNode
   elementSymbologyRootElements.Add(new ElementSymbologyNodeElementType((int)DomainElementType.RainfallNode, symbologyManagers.ElementSymbologyNodeElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.RainfallNode)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Black, drawingStyle));
   // Rainfall nodes are drawn in black.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // ModeledHydrologicElementNode
   elementSymbologyRootElements.Add(new ElementSymbologyNodeElementType((int)DomainElementType.ModeledHydrologicElementNode, symbologyManagers.ElementSymbologyNodeElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.ModeledHydrologicElementNode)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Black, drawingStyle));
   // Modeled hydrologic element nodes are drawn in black.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // RouteNode
   elementSymbologyRootElements.Add(new ElementSymbologyNodeElementType((int)DomainElementType.RouteNode, symbologyManagers.ElementSymbologyNodeElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.RouteNode)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Black, drawingStyle));
   // Route nodes are drawn in black.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // Pond
   elementSymbologyRootElements.Add(new ElementSymbologyPolygonElementType((int)DomainElementType.PondElementManager, symbologyManagers.ElementSymbologyPolygonElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.PondElementManager)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.FromArgb(100, System.Drawing.Color.LightCoral), drawingStyle));
   // Ponds are polygons; FromArgb with a colour keeps LightCoral's red, green and blue and sets
   // alpha to 100.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // Wetland
   elementSymbologyRootElements.Add(new ElementSymbologyNodeElementType((int)DomainElementType.Wetland, symbologyManagers.ElementSymbologyNodeElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.Wetland)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Black, drawingStyle));
   // Wetlands use the node type, not a polygon, and are drawn in black.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // BaseflowNode
   elementSymbologyRootElements.Add(new ElementSymbologyNodeElementType((int)DomainElementType.BaseflowNode, symbologyManagers.ElementSymbologyNodeElementTypeManager,
    TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.BaseflowNode)], symbologyManagers.SymbologyDefinitionsManager, System.Drawing.Color.Black, drawingStyle));
   // Baseflow nodes are the last entry appended.
   symbologyManagers.OrderedRootElements.Add((ElementSymbologyElementType)elementSymbologyRootElements[elementSymbologyRootElements.Count - 1]);

   // The list holds 24 entries: 5 links, 15 nodes and 4 polygons. OrderedRootElements received the
   // same 24 after whatever it held before.
   return elementSymbologyRootElements;
  }

  /// <summary>
  /// Prototypes the property grid editor model for.
  /// </summary>
  /// <param name="prototypeElementId">The prototype element id.</param>
  /// <param name="prototypeElementManager">The prototype element manager.</param>
  /// <param name="domainElementTypeId">The domain element type id.</param>
  /// <param name="allowEdit">if set to <c>true</c> [allow edit].</param>
  /// <returns></returns>
  public override IPropertyGridEditorModel PrototypePropertyGridEditorModelFor(int prototypeElementId, IModelingElementManager prototypeElementManager, int domainElementTypeId, bool allowEdit)
  {
   // Builds the same kind of property grid as for a live element, but over the prototype manager
   // that was passed in, with services from the current project.
   return new GenericStormSewerDomainElementPrototypeEditorModel(prototypeElementId, StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementTypeId), domainElementTypeId, prototypeElementManager,
    CurrentProject.NumericPresentationManager, DomainApplicationModel.DomainElementEventChannel,
    CurrentProject.UndoManager, CurrentProject,
    ParentFormUIModel as IGraphicalParentFormUIModel, DomainApplicationModel.ModelingElementEventChannel, DomainApplicationModel.ScenarioEventChannel);
  }

  /// <summary>
  /// Gets the domain manager.
  /// </summary>
  /// <returns></returns>
  public IDomainManager DomainManager
  {
   // Read on every access through the inherited graphical parent form model and its layout
   // controller; nothing is cached in this class.
   get
   {
    // Throws NullReferenceException if either the graphical parent form model or its layout
    // controller is null.
    return this.GraphicalParentFormUIModel.LayoutController.DomainManager;
   }
  }

  /// <summary>
  /// Gets the current project.
  /// </summary>
  /// <value>The current project.</value>
  protected IDomainProject CurrentProject
  {
   // Every read goes back to the project manager, so it always reflects the project that is
   // current at that moment.
   get
   {
    // Yields null when no project is loaded or the current project is not an IDomainProject; most
    // builders above then throw NullReferenceException.
    return this.DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
   }
  }

  /// <summary>
  /// Shows the warning.
  /// </summary>
  /// <param name="astringMessage">The string message.</param>
  public override void ShowWarning(string astringMessage)
  {
   // A null or empty message shows nothing: ShowWarning("") returns at once without opening a box.
   if ((astringMessage != null) && (astringMessage.Length > 0))
   {
    // Shows a modal Windows Forms message box with no caption and only the default OK button.
    System.Windows.Forms.MessageBox.Show(astringMessage);
   }
  }

  #endregion
 }

 #endregion

}
