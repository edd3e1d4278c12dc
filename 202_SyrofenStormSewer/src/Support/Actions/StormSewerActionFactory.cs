/*
 * Builds the storm-sewer action objects (editors, collection editors, views, tools and reports) on
 * top of WaterActionFactory, so callers ask this factory for an action instead of constructing it.
 * Every method reads the query application state given to the constructor back through
 * GetQueryApplicationState, typed as IQueryApplicationState or IQueryGraphicalApplicationState
 * depending on what the action's constructor takes. Most element editors come as a pair: a
 * parameterless overload that forwards a fixed id to the int overload, which does the
 * construction. A few methods choose between action types, and some return null, so callers must
 * check the result before executing it.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Drawing.Control.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Support.Actions.Collections;
using Syrofen.StormSewer.Support.Actions.Components;
using Syrofen.StormSewer.Support.Actions.Views;
using Syrofen.StormSewer.Support.Actions.Tools;
using Syrofen.Drawing.Domain;
using Syrofen.Water.Forms.Support.Actions;
using Syrofen.StormSewer.Application;
using Syrofen.TerrainExtractor.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.Support.Actions.Reports;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.StormSewer.Support.Actions.Analysis.Alternatives;

namespace Syrofen.StormSewer.Support.Actions
{
    public class StormSewerActionFactory : WaterActionFactory
    {
        #region Constructors

        /// <summary>
        /// The graphical state is handed to the base class, which keeps it; all later methods get
        /// it back through GetQueryApplicationState, either as-is or viewed as the narrower
        /// IQueryApplicationState.
        /// </summary>
        public StormSewerActionFactory(IQueryGraphicalApplicationState queryApplicationState)
            : base(queryApplicationState)
        {
        }

        #endregion
        #region public Methods

        #region Analysis.Alternatives

        public OpenDesignConstraintsAlternativeAction GetOpenDesignConstraintsAlternativeAction(int alternativeID)
        {
            // The alternative id is passed through unchanged; no check is made here that it
            // exists.
            return new OpenDesignConstraintsAlternativeAction(GetQueryApplicationState<IQueryApplicationState>(), alternativeID);
        }

        public OpenHydrologyAlternativeAction GetOpenHydrologyAlternativeAction(AlternativeEditedEventArgs e)
        {
            // Takes the edit event's arguments whole rather than an id, so it can only be built in
            // response to an alternative edit.
            return new OpenHydrologyAlternativeAction(GetQueryApplicationState<IQueryApplicationState>(), e);
        }        

        #endregion

        #region Analysis.Scenarios

        /// <summary>
        /// The fully qualified type name selects the Scenarios namespace's
        /// OpenScenarioCreatorAction; onFileNew is passed straight to its constructor.
        /// </summary>
        public Syrofen.StormSewer.Support.Actions.Analysis.Scenarios.OpenScenarioCreatorAction GetOpenScenarioCreatorAction(bool onFileNew)
        {
            return new Syrofen.StormSewer.Support.Actions.Analysis.Scenarios.OpenScenarioCreatorAction(GetQueryApplicationState<IQueryApplicationState>(), onFileNew);
        }

        #endregion

        #region Collections

        /// <summary>
        /// Each collection editor action is bound to the editor model holding the elements and to
        /// the specific domain field whose collection value it edits.
        /// </summary>
        public OpenPollutantsCollectionEditorAction GetOpenPollutantsCollectionEditorAction(IDomainElementEditorModel editorModel, IDomainField field)
        {
            return new OpenPollutantsCollectionEditorAction(GetQueryApplicationState<IQueryApplicationState>(), editorModel, field);
        }

        public OpenInflowListCollectionEditorAction GetOpenInflowListCollectionEditorAction(IDomainElementEditorModel editorModel, IDomainField field)
        {
            return new OpenInflowListCollectionEditorAction(GetQueryApplicationState<IQueryApplicationState>(), editorModel, field);
        }

        public OpenSanitaryLoadsCollectionEditorAction GetOpenSanitaryLoadsCollectionEditorAction(IDomainElementEditorModel editorModel, IDomainField field)
        {
            return new OpenSanitaryLoadsCollectionEditorAction(GetQueryApplicationState<IQueryApplicationState>(), editorModel, field);
        }

        public OpenTcDataListEditorAction GetOpenTcDataListEditorAction(IDomainElementEditorModel editorModel, IDomainField field)
        {
            return new OpenTcDataListEditorAction(GetQueryApplicationState<IQueryApplicationState>(), editorModel, field);
        }

        /// <summary>
        /// Shares the collection-editor signature, so it is bound to the same editor model and
        /// field pair as the Tc data list editor.
        /// </summary>
        public CalculateCompositeTcAction GetCalculateCompositeTcAction(IDomainElementEditorModel editorModel, IDomainField field)
        {
            return new CalculateCompositeTcAction(GetQueryApplicationState<IQueryApplicationState>(), editorModel, field);
        }

        #endregion

        #region Components

        public GetStormEventsAction GetStormEventsAction()
        {
            // The parameterless form builds the action with showStatus set to false.
            return GetStormEventsAction(false);
        }

        public GetStormEventsAction GetStormEventsAction(bool showStatus)
        {
            return new GetStormEventsAction(GetQueryApplicationState<IQueryApplicationState>(), showStatus);
        }

        public OpenStormDataAction GetOpenStormDataAction()
        {
            // Forwards -1 as the id; the int overload receives it unchanged.
            return GetOpenStormDataAction(-1);
        }

        /// <summary>
        /// Virtual, and the parameterless overload routes through it, so an override changes both
        /// entry points.
        /// </summary>
        public virtual OpenStormDataAction GetOpenStormDataAction(int id)
        {
            return new OpenStormDataAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
        }

        /// <summary>
        /// Unlike most methods here, these three carry no Get prefix and take the state from the
        /// private QueryApplicationState property rather than calling GetQueryApplicationState
        /// directly.
        /// </summary>
        public OpenExtremeFlowFactorEditor OpenExtremeFlowFactorEditor(int id)
        {
            return new OpenExtremeFlowFactorEditor(QueryApplicationState, id);
        }

        public OpenExtremeFlowFactorSetupEditor OpenExtremeFlowFactorSetupEditor(int id)
        {
            return new OpenExtremeFlowFactorSetupEditor(QueryApplicationState, id);
        }

        public OpenFlowHeadlossCurveEditor OpenFlowHeadlossCurveEditor(int id)
        {
            return new OpenFlowHeadlossCurveEditor(QueryApplicationState, id);
        }

        public OpenCatalogConduitEditor GetOpenCatalogConduitEditor()
        {
            // Forwards -2, not the -1 used by the other parameterless overloads; the value reaches
            // the editor's constructor unchanged.
            return GetOpenCatalogConduitEditor(-2);
        }

        public OpenCatalogConduitEditor GetOpenCatalogConduitEditor(int elementID)
        {
            // The first argument is a name string given to the action; the conduit class editor
            // below passes a different string.
            return new OpenCatalogConduitEditor("OpenCatalogConduitEditor", QueryApplicationState, elementID);
        }

        public OpenCulvertInletCoefficientEditor GetOpenCulvertInletCoefficientEditor()
        {
            return GetOpenCulvertInletCoefficientEditor(-2);
        }

        public OpenCulvertInletCoefficientEditor GetOpenCulvertInletCoefficientEditor(int elementID)
        {
            return new OpenCulvertInletCoefficientEditor(QueryApplicationState, elementID);
        }

        public OpenCatalogConduitClassEditor GetOpenCatalogConduitClassEditor()
        {
            return GetOpenCatalogConduitClassEditor(-2);
        }

        public OpenCatalogConduitClassEditor GetOpenCatalogConduitClassEditor(int elementID)
        {            
            return new OpenCatalogConduitClassEditor("OpenCatalogConduitClassEditorAction", QueryApplicationState, elementID);
        }

        public OpenCatalogGutterEditorAction GetOpenCatalogGutterEditor()
        {
            return GetOpenCatalogGutterEditor(-1);
        }

        public OpenCatalogGutterEditorAction GetOpenCatalogGutterEditor(int id)
        {
            return new OpenCatalogGutterEditorAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
        }

        public OpenPollutantEditorAction GetOpenPollutantEditorAction()
        {
            return GetOpenPollutantEditorAction(-1);
        }

        public OpenPollutantEditorAction GetOpenPollutantEditorAction(int id)
        {
            return new OpenPollutantEditorAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
        }

        public OpenLIDControlsEditorAction GetOpenLIDControlsEditorAction()
        {
            return GetOpenLIDControlsEditorAction(-1);
        }

        public OpenLIDControlsEditorAction GetOpenLIDControlsEditorAction(int id)
        {
            return new OpenLIDControlsEditorAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
        }

        public OpenPollutographEditorAction GetOpenPollutographEditorAction()
        {
            return GetOpenPollutographEditorAction(-1);
        }

        public OpenPollutographEditorAction GetOpenPollutographEditorAction(int id)
        {
            return new OpenPollutographEditorAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
        }

        public OpenVortexEditorAction GetOpenVortexEditorAction()
        {
            return GetOpenVortexEditorAction(-1);
        }

        public OpenVortexEditorAction GetOpenVortexEditorAction(int id)
        {
            return new OpenVortexEditorAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
        }

        public OpenWeirDepthCoefficientEditorAction GetOpenWeirDepthCoefficientEditorAction()
        {
            return GetOpenWeirDepthCoefficientEditorAction(-1);
        }

        public OpenWeirDepthCoefficientEditorAction GetOpenWeirDepthCoefficientEditorAction(int id)
        {
            return new OpenWeirDepthCoefficientEditorAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
        }

        public OpenWeirSubmergenceEditorAction GetOpenWeirSubmergenceEditorAction()
        {
            return GetOpenWeirSubmergenceEditorAction(-1);
        }

        public OpenWeirSubmergenceEditorAction GetOpenWeirSubmergenceEditorAction(int id)
        {
            return new OpenWeirSubmergenceEditorAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
        }

        public OpenUnitSanitaryLoadEditorAction GetOpenUnitSanitaryLoadEditorAction()
        {
            return GetOpenUnitSanitaryLoadEditorAction(-1);
        }

        public OpenUnitSanitaryLoadEditorAction GetOpenUnitSanitaryLoadEditorAction(int id)
        {
            return new OpenUnitSanitaryLoadEditorAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
        }

        public OpenPatternSetupEditorAction GetOpenPatternSetupEditorAction()
        {
            // This default is 0, unlike the -1 and -2 used by the other parameterless overloads.
            return GetOpenPatternSetupEditorAction(0);
        }

        public OpenPatternSetupEditorAction GetOpenPatternSetupEditorAction(int id)
        {
            return new OpenPatternSetupEditorAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
        }

        public OpenInletsEditorAction GetOpenInletsEditorAction(int id)
        {
            // The id-only form fixes supportsDesign to true.
            return GetOpenInletsEditorAction(true, id);
        }

        public OpenInletsEditorAction GetOpenInletsEditorAction(bool supportsDesign)
        {
            // The design-flag form forwards -1 as the id.
            return GetOpenInletsEditorAction(supportsDesign, -1);
        }

        /// <summary>
        /// Both other overloads end here, so overriding this one method changes how every inlet
        /// editor action is built.
        /// </summary>
        public virtual OpenInletsEditorAction GetOpenInletsEditorAction(bool supportsDesign, int id)
        {
            return new OpenInletsEditorAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), supportsDesign, id);
        }

        public OpenDimensionlessUnitHydrographAction GetOpenDimensionlessUnitHydrographAction()
        {
            return GetOpenDimensionlessUnitHydrographAction(-1);
        }

        public OpenDimensionlessUnitHydrographAction GetOpenDimensionlessUnitHydrographAction(int id)
        {
            return new OpenDimensionlessUnitHydrographAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
        }

        #endregion

        #region Views

        /// <summary>
        /// Returns null unless the element is a conduit element manager or a culvert. For example,
        /// an id whose DomainElementTypeID equals (int)DomainElementType.Culvert yields an
        /// OpenCrossSectionAction; any other element type yields null, which the caller must
        /// handle.
        /// </summary>
        public ActionBase<bool, IQueryApplicationState> GetCrossSectionAction(int elementID, StormSewerParentFormUIModelBase parentFormUIModel)
        {
            // The project comes through the IQueryApplicationState view, while the application
            // model comes through the graphical property; the licensed feature set used below
            // hangs off that model.
            IDomainProject project = GetQueryApplicationState<IQueryApplicationState>().QueryCurrentProject<IDomainProject>();
            IApplicationModel appModel = QueryApplicationState.QueryApplicationModel<IApplicationModel>();

            if (project.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.ConduitElementManager ||
                project.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Culvert)
            {
                // The cross-section feature mark is recorded here, when the action is created,
                // before any caller executes it.
                appModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.CrossSection);                

                return new OpenCrossSectionAction(GetQueryApplicationState<IQueryApplicationState>(), parentFormUIModel, elementID);
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region Tools

        public UpdateConduitDescriptionsAction GetUpdateConduitDescriptionsAction(bool showProgress, bool showResult, bool overrideFilter, bool refresh)
        {
            // All four flags go straight to the action's constructor; this factory applies no
            // defaults or checks to them.
            return new UpdateConduitDescriptionsAction(QueryApplicationState, showProgress, showResult, overrideFilter, refresh);
        }

        public UpdateProfileStationDataAction GetUpdateProfileStationDataAction()
        {
            return new UpdateProfileStationDataAction(QueryApplicationState);
        }

        /// <summary>
        /// The id overload passes the element id on; the parameterless overload omits it entirely
        /// rather than supplying a fixed value.
        /// </summary>
        public UpdateProfileStationDataAction GetUpdateProfileStationDataAction(int id)
        {
            return new UpdateProfileStationDataAction(QueryApplicationState, id);
        }

        public EngineeringProfileDefaultAnnotationDefinitionsAction GetEngineeringProfileDefaultAnnotationDefinitionsAction()
        {
            return new EngineeringProfileDefaultAnnotationDefinitionsAction(QueryApplicationState);            
        }

        public OpenTRexAction GetOpenTRexAction()
        {
            // The parameterless form passes a null spatial client to the constructor.
            return GetOpenTRexAction(null);
        }

        public OpenTRexAction GetOpenTRexAction(ITRexSpatialClient client)
        {
            return new OpenTRexAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), client);
        }

        public OpenDesignStandardDefinitionsAction GetOpenDesignStandardDefinitionsAction()
        {
            return new OpenDesignStandardDefinitionsAction(GetQueryApplicationState<IQueryApplicationState>());
        }

        public ValidateDesignStandardsAction GetValidateDesignStandardsAction()
        {
            return new ValidateDesignStandardsAction(GetQueryApplicationState<IQueryApplicationState>());
        }

        /// <summary>
        /// Declared to return the IAction&lt;bool&gt; interface because it hands back one of two
        /// unrelated action types.
        /// </summary>
        public Syrofen.Framework.Support.Actions.IAction<bool> GetCreateAndshowNodeProfileAction(int elementTypeID, int elementID, bool isTempProfile)
        {
            IApplicationModel appModel = QueryApplicationState.QueryApplicationModel<IApplicationModel>();

            // The choice rests only on HmiProduct: when it is 9 or 15 the node profile action is
            // built, and any other value gets the node pressure profile action with the same
            // arguments.
            if (appModel.Description.HmiProduct == 9 ||
                appModel.Description.HmiProduct == 15)
            {
                return new CreateAndshowNodeProfileAction(
                    GetQueryApplicationState<IQueryGraphicalApplicationState>(), elementTypeID, elementID, isTempProfile);
            }
            else
            {
                return new CreateAndShowNodePressureProfile(
                    GetQueryApplicationState<IQueryGraphicalApplicationState>(), elementTypeID, elementID, isTempProfile);
            }
        }

        public CreateAndShowLinkProfileAction GetCreateAndShowLinkProfileAction(int elementTypeID, int elementID, bool isTempProfile)
        {
            // Link profiles have no product check; the same action type is always returned.
            return new CreateAndShowLinkProfileAction(
           GetQueryApplicationState<IQueryGraphicalApplicationState>(), elementTypeID, elementID, isTempProfile);
        }

        public OpenInflowControlCenterAction GetOpenInflowControlCenterAction()
        {
            return new OpenInflowControlCenterAction(GetQueryApplicationState<IQueryGraphicalApplicationState>());
        }

        public OpenSanitaryInflowControlCenterAction GetOpenSanitaryInflowControlCenterAction()
        {
            return new OpenSanitaryInflowControlCenterAction(GetQueryApplicationState<IQueryGraphicalApplicationState>());
        }

        public OpenSanitaryLoadsControlCenterAction GetOpenSanitaryLoadsControlCenterAction()
        {
            return new OpenSanitaryLoadsControlCenterAction(GetQueryApplicationState<IQueryGraphicalApplicationState>());
        }

        public Syrofen.StormSewer.Support.Actions.Tools.UpdateGutterDescriptionsAction GetUpdateGutterDescriptionsAction(int elementTypeID)
        {
            // The element-type-only form fixes filter to true.
            return GetUpdateGutterDescriptionsAction(true, elementTypeID);
        }

        public Syrofen.StormSewer.Support.Actions.Tools.UpdateGutterDescriptionsAction GetUpdateGutterDescriptionsAction(bool filter, int elementTypeID)
        {
            return new Syrofen.StormSewer.Support.Actions.Tools.UpdateGutterDescriptionsAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), filter, elementTypeID);
        }

        public virtual OpenPondMakerAction GetOpenPondMakerAction(int pondID, IPondMakerFactory pondMakerFactory, Syrofen.Framework.Application.IParentFormUIModel parentFormUIModel)
        {
            // Virtual, so a subclass can substitute its own pond maker action; the factory and
            // parent form model are passed through unchanged.
            return new OpenPondMakerAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), pondID, pondMakerFactory, parentFormUIModel);
        }

        public virtual ActiveTerrainModelLabelAction GetActiveTerrainModelLabelAction()
        {
            // Returns null at this level; only an override produces an action, so callers must
            // test for null before executing.
            return null;
        }

        #endregion

        #region Reports

        public OpenPipeInventory GetOpenPipeInventory()
        {
            // Built with the graphical state and a fixed name string.
            return new OpenPipeInventory("OpenPipeInventory", QueryApplicationState);
        }
        #endregion
        #endregion

        /// <summary>
        /// Re-resolves the graphical state on every access instead of caching it, so it always
        /// matches what the base class currently holds.
        /// </summary>
        private IQueryGraphicalApplicationState QueryApplicationState
        {
            get
            {
                return GetQueryApplicationState<IQueryGraphicalApplicationState>();
            }
        }
    }
}
