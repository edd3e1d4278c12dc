/*
 * Builds the models behind the storm sewer editor's forms and docking panels, using the inherited
 * DomainApplicationModel, GraphicalParentFormModel and FeatureManager. Most methods return a fresh
 * model on each call. The scenario animation options model is the exception: it is created once
 * and then reused. Several virtual hooks (profile builders, graph viewer, pond maker) return null
 * here, so callers get a real object from them only through a subclass override.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Drawing.Control.Application;
using Syrofen.StormSewer.Forms;
using Syrofen.Domain.StormSewer;
using Syrofen.Water.Forms.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Forms;
using Steema.TeeChart;
using Syrofen.StormSewer.Support.Profiling;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Application.EngineeringLibrary;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.StormSewer.Application.Contours;
using Syrofen.StormSewer.Application.Support;
using Syrofen.StormSewer.Application.Support.ExtremeFlowFactors;
using Syrofen.StormSewer.Application.Support.SWMM;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.StormSewer;
using Syrofen.Mapping.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Domain;
using Syrofen.Drawing.Tools;
using Syrofen.Drawing;
using Syrofen.Calculations.StormSewer;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Calculations.GravityDerived;


namespace Syrofen.StormSewer.Application
{
    /// <summary>
    /// Abstract factory for storm sewer form and docking-control models. It extends the water
    /// editor factory and overrides the docking-panel hooks to return storm sewer specific models.
    /// </summary>
    public abstract class StormSewerEditorFormModelFactory : WaterEditorFormModelFactory
    {
        #region Public Constructors

        public StormSewerEditorFormModelFactory( GraphicalApplicationModel aapplicationModel )
            : base( aapplicationModel )
        {
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// All parameters are ignored and the result is null in this class, so a caller that needs
        /// a chart profile builder depends on a subclass overriding this method.
        /// </summary>
        public virtual ProfileBuilder NewProfileBuilder(IDomainProject adomainProject,
                                           TChart ateeChart,
                                           ArrayList elementList,                                                                                 
                                           ProfileSettingsElementManager profileSettingsElementManager,
                                           Unit astationUnit,
                                           int astationDecimalDigits,
                                           Unit aelevationUnit,
                                           int aelevationDecimalDigits,
                                           Unit adischargeUnit,
                                           int adischargeDecimalDigits,
                                           Unit aslopeUnit,
                                           int aslopeDecimalDigits,
                                           Unit ariseUnit,
                                           int ariseDecimalDigits)
        {
            return null;
        }

        public virtual ProfileElementViewerFormModel NewProfileElementViewerFormModel( ProfileElementListViewEditorModel editorModel, StormSewerParentFormUIModelBase parentFormUIModel )
        {
            // The constructor takes the parent UI model before the editor model, the reverse of
            // this method's parameter order.
            return new ProfileElementViewerFormModel( DomainApplicationModel, parentFormUIModel, editorModel );
        }

        public virtual ProfileElementEditorFormModel NewProfileElementEditorFormModel()
        {
            // The parent form's UI model is cast to StormSewerParentFormUIModelBase, which throws
            // InvalidCastException if the parent holds another UI model type. The shortest-path
            // helper comes from a fresh call to NewProfileShortestPathHelper on each invocation.
            return new ProfileElementEditorFormModel( DomainApplicationModel, (StormSewerParentFormUIModelBase)GraphicalParentFormModel.ParentFormUIModel, NewProfileShortestPathHelper() );
        }

        public virtual StormSewerEngineeringLibraryEditorFormModel NewEngineeringLibraryEditorFormModel( bool isReadOnly, EngineeringLibraryExplorerTreeNodeType[] nodeTypes, string[] standardEngineeringLibraryTypes, bool supportsBatchLibraryImport )
        {
            // The library types are passed before the node types, which is the reverse of this
            // method's parameter order. Keep this order when changing either signature.
            return new StormSewerEngineeringLibraryEditorFormModel( DomainApplicationModel, isReadOnly, standardEngineeringLibraryTypes, nodeTypes, supportsBatchLibraryImport);
        }

        public virtual CatalogConduitListViewControlModel NewCatalogConduitManagerListViewControlModel()
        {
            // The parameterless overload delegates with 0 as the selected catalog conduit id, so
            // overriding the int overload also changes this one.
            return NewCatalogConduitManagerListViewControlModel(0);
        }

        public virtual CatalogConduitListViewControlModel NewCatalogConduitManagerListViewControlModel(int selectedCatalogConduitId)
        {
            return new CatalogConduitListViewControlModel(DomainApplicationModel, selectedCatalogConduitId);
        }

        public ExtremeFlowFactorListViewControlModel NewExtremeFlowFactorListViewControlModel()
        {
            // Passes -1 as the initial id, unlike the catalog conduit list model, which receives 0
            // through its default overload.
            return new ExtremeFlowFactorListViewControlModel(DomainApplicationModel, -1);
        }

        public virtual CatalogConduitEditorFormModel NewCatalogConduitManagerEditorFormModel()
        {
            // The factory passes itself in, so the form model can request further models from this
            // same factory, including any subclass overrides.
            return new CatalogConduitEditorFormModel(DomainApplicationModel, this, -1);
        }

        public virtual InletEditorFormModel NewInletEditorFormModel()
        {
            return new InletEditorFormModel(DomainApplicationModel, -1);
        }

        /// <summary>
        /// Wraps an already built model in a new form; the caller must create the model first, for
        /// example through NewInletEditorFormModel.
        /// </summary>
        public virtual InletEditorForm NewInletEditorForm( InletEditorFormModel formModel )
        {
            return new InletEditorForm( formModel );
        }

        public PollutantManagerEditorFormModel NewPollutantManagerEditorFormModel()
        {
            return new PollutantManagerEditorFormModel(DomainApplicationModel, -1 );
        }


        public PollutographEditorFormModel NewPollutographEditorFormModel()
        {
            return new PollutographEditorFormModel(DomainApplicationModel, -1 );
        }

        public PatternSetupEditorFormModel NewPatternSetupEditorFormModel()
        {
            // Unlike the neighbouring editor models, the pattern setup model also receives the
            // parent form's UI model.
            return new PatternSetupEditorFormModel(DomainApplicationModel, GraphicalParentFormModel.ParentFormUIModel, -1 );
        }

        public MinorLossCoefficientEditorFormModel NewMinorLossCoefficientEditorFormModel()
        {
            return new MinorLossCoefficientEditorFormModel(DomainApplicationModel, -1 );
        }

        public StormSewerPipeInventoryFormModel NewStormSewerPipeInventoryFormModel()
        {
            return new StormSewerPipeInventoryFormModel( DomainApplicationModel );
        }

        public virtual IDFStormEventsEditorFormModel NewIDFStormEventsEditorFormModel()
        {
            return new IDFStormEventsEditorFormModel(DomainApplicationModel, -1 );
        }

        public override SyrofenDockingUserControlModel NewBackgroundLayerTreeUserControlModel()
        {
            // The formatter key is lowercased with the invariant culture, so
            // "BackgroundLayer_Unit" becomes "backgroundlayer_unit" on every machine regardless of
            // locale.
            return new BackgroundLayerTreeUserControlModel( "BackgroundLayerTreeUserControlModel", 
                                                          DomainApplicationModel,
                                                          new NumericFormatter( 100, 
                                                                                "BackgroundLayer_Unit".ToLowerInvariant(),
                                                                                Unit.Feet, 
                                                                                "f", 
                                                                                0,
                                                                                Unit.Meters, 
                                                                                Unit.Feet ) );

        }

        public override SyrofenDockingUserControlModel NewDrawingNavigatorUserControlModel()
        {
            // Shares the inherited FeatureManager, as do the property grid, selection set, named
            // view and contour models below.
            return new DrawingNavigatorUserControlModel( DomainApplicationModel, FeatureManager);
        }

        /// <summary>
        /// Returns null here, so graph requests yield no viewer unless a subclass overrides this
        /// method.
        /// </summary>
        public virtual GraphViewerFormModelBase NewGraphViewerFormModel( GraphElement graphElement, GraphRequestedEventArgs eventargs)
        {
            return null;
        }

        public override SyrofenDockingUserControlModel NewGraphListViewUserControlModel()
        {
            return new GraphListViewUserControlModel( string.Empty, DomainApplicationModel);
        }

        public override SyrofenDockingUserControlModel NewProfileManagerListViewControlModel()
        {
            return new ProfileManagerListViewControlModel( GraphicalParentFormModel.ParentFormUIModel );
        }

        public override SyrofenDockingUserControlModel NewPropertyGridUserControlModel()
        {
            return new PropertyGridUserControlModel(DomainApplicationModel, FeatureManager);
        }

        /// <summary>
        /// Cache for the scenario animation options model. It is protected so subclasses can preset
        /// it or clear it to null, which forces a new model on the next request.
        /// </summary>
        protected SyrofenDockingUserControlModel ScenarioAnimationOptionsControlModel { get; set; }

        public override SyrofenDockingUserControlModel NewScenarioAnimationOptionsControlModel()
        {
            // The null-coalescing assignment creates the model on the first call and stores it, so
            // every later call returns that same instance until the property is cleared.
            return ScenarioAnimationOptionsControlModel ??
                   (ScenarioAnimationOptionsControlModel = new ScenarioAnimationOptionsControlModel(DomainApplicationModel));
        }
        

        public override SyrofenDockingUserControlModel NewSelectionSetUserControlModel()
        {
            return new SelectionSetUserControlModel(DomainApplicationModel, FeatureManager);
        }

        public override SyrofenDockingUserControlModel NewNamedViewUserControlModel()
        {
            return new NamedViewManagerUserControlModel(DomainApplicationModel, FeatureManager);
        }

        public override SyrofenDockingUserControlModel NewAerialViewUserControlModel()
        {

            // The aerial view gets its own tool manager holding exactly one tool, sized for that
            // single entry.
            ArrayList toolsList = new ArrayList( 1 );
            IDrawingTool defaultTool = new AerialViewTool( "AerialViewTool" );
            toolsList.Add( defaultTool );

            DrawingToolManager toolManager = new DrawingToolManager( toolsList );
            // The lone tool is made current before the manager is handed over, so the aerial view
            // starts with it active instead of having no current tool.
            toolManager.CurrentTool = defaultTool;

            return new AerialViewUserControlModel( DomainApplicationModel, "", toolManager );

        }

        public override SyrofenDockingUserControlModel NewContourControlModel()
        {
            // The contour model receives the inherited field-initialisation delegate, field list
            // and element-type delegate, letting the base factory decide which fields and element
            // types contours can use.
            return new StormSewerContourUserControlModel( DomainApplicationModel, FeatureManager, InitializeFieldsDelegate, InitializeFieldsList, GetContourElementTypesDelegate );
        }

        public override SyrofenFormModel NewMDIDrawingFormModel()
        {
            return new StormSewerMDIDrawingFormModel(DomainApplicationModel);
        }

        public override void ShowWarning( string astringMessage )
        {
            // Uses the application description's label as the caption. The double cast throws if
            // DomainApplicationModel is not an IApplicationModel or its Description is not
            // ILabeled.
            MessageBoxLibrary.ShowWarning( astringMessage, ((ILabeled)((IApplicationModel)DomainApplicationModel).Description).Label );
        }


        public virtual SyrofenDockingUserControlModel NewPondMakerDockingUserControlModel()
        {
            // Returns null unless a subclass supplies the pond maker panel model.
            return null;
        }

        #endregion Public Methods

        public virtual IEngineeringProfileBuilder NewEngineeringProfileBuilder( IDomainProject project, HmIDCollection elementIds, int profileId, bool ignoreUserDefinedStations )
        {
            // Returns null in this class; the element ids, profile id and station flag are used
            // only by an overriding implementation.
            return null;
        }
    }

}
