/*
 * Backs a form that creates 1D-2D links for a set of mesh generation options. The constructor only
 * stores the options, the parent form UI model, the feature manager and the layout controller. The
 * editor model and the interpolation tool are built lazily on first access, and the editor model
 * is released in Dispose. Element picking runs in three steps: NewSinglePick, then DoSinglePick,
 * which disables the application's configured views, then SelectionEnded, which enables them
 * again. Interpolate hands the work to the tool, whose node IDs, breakline points and layout type
 * are taken from the current project and options when the tool is first built.
 */
using System.Windows.Forms;

using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;

using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Support.Tools;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.StormSewerProduct.EditorModel.Components;

namespace Syrofen.StormSewerProduct.Application.Components.Mesh
{
   public class Create1D2DLinksFormModel : SyrofenFormModel
   {
        /// <summary>
        /// Created on the first read of CreateLinksEditorModel, and disposed and cleared in
        /// Dispose.
        /// </summary>
        private Create1D2DLinksEditorModel m_create1D2DLinksEditorModel;
        public Create1D2DLinksFormModel(
            IApplicationModel applicationmodel,
            StormSewerParentFormUIModelBase parentFormUIModel,
            MeshGenerationOptions meshGenerationOptions,
            IFeatureManager featureManager,
            ILayoutController layoutController)
            : base("Create1D2DLinksFormModel", applicationmodel)
        {
            m_currentElement = meshGenerationOptions;
            m_parentFormUIModel = parentFormUIModel;
            m_featureManager = featureManager;
            m_layoutController = layoutController;
        }

        /// <summary>
        /// Disposes the base first, then the editor model if one was ever created; clearing the
        /// field means a later read of CreateLinksEditorModel would build a new one.
        /// </summary>
        public override void  Dispose()
        {
            base.Dispose();

            if (m_create1D2DLinksEditorModel != null)
            {
                m_create1D2DLinksEditorModel.Dispose();
                m_create1D2DLinksEditorModel = null;
            }
        }

        /// <summary>
        /// Always returns null, so the form never receives a validation message from here.
        /// </summary>
        public string Validate()
        {
            return null;
        }

        /// <summary>
        /// Reading InterpolateTool builds the tool on first use, so it takes the project and
        /// options that are current at that moment.
        /// </summary>
        public IStatusManager Interpolate(IProgressIndicator progressIndicator)
        {
            return InterpolateTool.InterpolateNewPath(progressIndicator);
        }

        public ISinglePick NewSinglePick(string fieldName)
        {
            // Only these node-like types (base nodes, junctions, ponds and weirs) can be picked as
            // link ends.
            int[] filterElementTypes = 
                      {
                            (int)DomainElementType.BaseNodeElementManager,
                            (int)DomainElementType.Junction,
                            (int)DomainElementType.PondElementManager,
                            (int)DomainElementType.Weir
                        };

            // Passing CreateLinksEditorModel creates the editor model if it does not exist yet,
            // and ties the pick to the named field of that model.
            return new SelectionSinglePick(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, CreateLinksEditorModel, fieldName, 
                                           0, filterElementTypes);
        }

        public void DoSinglePick( ISinglePick singlePick)
        {
            // A null pick returns before StartSelection, so the views are not disabled without a
            // pick that would later re-enable them.
            if (singlePick == null)
            {
                return;
            }

            StartSelection();
            // Outside stand-alone mode the generic feature manager pick is used with a prompt. In
            // stand-alone mode the manager is cast to StandAloneFeatureManagerBase, which throws
            // InvalidCastException if it is some other type.
            if (FeatureManager.PlatformType != PlatformType.StandAlone)
            {
                FeatureManager.DoSinglePick(singlePick, false, "Select entity:");
            }
            else
            {
                ((StandAloneFeatureManagerBase)FeatureManager).DoSingleElementPick(singlePick);
            }
        }

        /// <summary>
        /// Use this method to start a selection that interferes with the normal application selection.  This will 
        /// disable any configured views of gird manager.
        /// </summary>
        public void StartSelection()
        {
            // Sends a Disable change on the application event channel with this form model as the
            // sender; EndSelection sends the matching Enable.
            this.DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.Disable);
        }

        /// <summary>
        /// Use this method to end a selection that interfered with the normal application selection.  This will 
        /// enable any configured views of grid manager.
        /// </summary>
        public void EndSelection()
        {
            this.DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.Enable);
        }

        /// <summary>
        /// Called when a pick finishes, so the views disabled by StartSelection are enabled again.
        /// </summary>
        public void SelectionEnded()
        {
            EndSelection();
        }

        public MeshLinkInterpolationToolElement InterpolateTool
        {
            get
            {
                // InitializeToolElement needs a current project that is a
                // StormSewerProductProject, a layout controller derived from LayoutControllerBase,
                // and options that implement IMeshLinkGenerationOptions; otherwise its casts
                // throw.
                if (m_InterpolateTool == null)
                    InitializeToolElement(); 

                return m_InterpolateTool;
            }
        }

        public MeshGenerationOptions CurrentElement
        {
            get
            {
                return this.m_currentElement;
            }
        }

        public StormSewerParentFormUIModelBase ParentFormUIModel
        {
            get
            {
                return m_parentFormUIModel;

            }
        }

        public object OwnerWindow
        {
            get
            {
                return ApplicationModel.UserInterface.OwnerWindow;
            }
        }

        public Create1D2DLinksEditorModel CreateLinksEditorModel
        {
            get
            {
                if (m_create1D2DLinksEditorModel == null)
                {
                   m_create1D2DLinksEditorModel  = new Create1D2DLinksEditorModel(DomainApplicationModel, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, CurrentElement, ParentFormUIModel);

                }
                return m_create1D2DLinksEditorModel;
            }
        }

        public IFeatureManager FeatureManager
        {
            get
            {
                return m_featureManager;
            }
        }

        public ILayoutController LayoutController
        {
            get
            {
                return m_layoutController;
            }
        }

        #region Interpolate methods

       /// <summary>
       /// Builds a MeshLinkInterpolationCalculator bound to the same tool, reading the current
       /// breakline 3D points anew on each call.
       /// </summary>
       private InterpolationCalculatorBase NewInterpolateNewElementsCalculator(IDomainProject project,
                                                            IFeatureManager featureManager,
                                                            IDomainManager domainManager,
                                                            int activeScenarioID,
                                                            int alternativeID)
        {
            return new MeshLinkInterpolationCalculator(project,
                                                       activeScenarioID,
                                                       alternativeID,
                                                       InterpolateTool, 
                                                       featureManager,
                                                       domainManager, 
                                                       ((StormSewerProductProject)DomainApplicationModel.ProjectManager.CurrentProject).BreaklinesManager.GetAllGeometry3DPoints(false));
        }

        private MeshLinkInterpolationToolElement m_InterpolateTool;

        private MeshGenerationOptions m_currentElement;

        private StormSewerParentFormUIModelBase m_parentFormUIModel;

        private IFeatureManager m_featureManager;

        private ILayoutController m_layoutController;


        /// <summary>
        /// The domain manager comes from the layout controller. The breakline points and both node
        /// IDs are read once, when the tool is created, and are not refreshed by later reads of
        /// InterpolateTool.
        /// </summary>
        private void InitializeToolElement()
        {
            m_InterpolateTool = new MeshLinkInterpolationToolElement((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, 
                                                                     ((LayoutControllerBase)LayoutController).DomainManager , 
                                                                    (IMeshLinkGenerationOptions)CurrentElement);
            m_InterpolateTool.BreakLinePoints = ((StormSewerProductProject)DomainApplicationModel.ProjectManager.CurrentProject).BreaklinesManager.GetAllGeometry3DPoints(false);
            m_InterpolateTool.UpstreamNodeID = CurrentElement.UpstreamNodeID;
            m_InterpolateTool.DownstreamNodeID = CurrentElement.DownstreamNodeID;
            // The tool is set to work on the 1D layout (the existing path between the two nodes).
            m_InterpolateTool.LayoutType = (int)LayoutTypeEnum.FollowExistingPath;

        }
        #endregion
    }
}
