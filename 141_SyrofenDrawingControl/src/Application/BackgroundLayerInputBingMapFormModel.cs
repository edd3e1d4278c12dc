/*
 * Form model for editing a Bing Maps background layer definition and its control points. Begin
 * takes a memento of the definition, Cancel restores that memento, and Ok makes sure the virtual
 * maps are initialized before applying the changes. The control point grid model is built on first
 * use and disposed with the form. To pick a point, BeginSelection prepares one control point and
 * enables the owner window. DoSelectPointInDrawing then gives the feature manager a callback,
 * which writes the picked coordinates into the selected grid row and raises SelectionEnded. The
 * application model must implement IMappingApplicationModel, and the definition must implement
 * IBackgroundLayerVirtualMapDefinitionDataMemento.
 */
using System;
using System.Linq;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Mapping.Support;
namespace Syrofen.Drawing.Control.Application
{
    public class BackgroundLayerInputBingMapFormModel : SyrofenFormModel
    {
        Syrofen.Drawing.Control.Adapting.BackGroundLayerInputBingMapEditorModel m_backgroundLayerDefinitionEditorModel = null;

        IBackgroundLayerBingMapsDefinitionData m_layerDefinitionData = null;                

        /// <summary>
        /// Raised at the end of every point-pick callback, whether or not a valid point was picked.
        /// </summary>
        public event System.EventHandler SelectionEnded;

        /// <summary>
        /// Raised only through NotifyBingMapSettingsChanged; nothing else in this class raises it.
        /// </summary>
        public event System.EventHandler BingMapSettingsChanged;

        public BackgroundLayerInputBingMapFormModel(string astringName, IApplicationModel amodel, BackGroundLayerInputBingMapEditorModel abackgroundLayerDefinitionEditorModel, IBackgroundLayerBingMapsDefinitionData alayerDefinitionData)
            : base(astringName, amodel)
        {
            m_backgroundLayerDefinitionEditorModel = abackgroundLayerDefinitionEditorModel;
            this.m_layerDefinitionData = alayerDefinitionData;
        }

        public void NotifyBingMapSettingsChanged()
        {
            if (BingMapSettingsChanged != null)
                BingMapSettingsChanged(this, System.EventArgs.Empty);
        }
        #region Member Properties
        public override string HelpId
        {
            get
            {
                return "81590";
            }
        }

        public Syrofen.Drawing.Control.Adapting.BackGroundLayerInputBingMapEditorModel BackgroundLayerDefinitionEditorModel
        {
            get
            {
                return this.m_backgroundLayerDefinitionEditorModel;
            }
        }

        public IBackgroundLayerBingMapsDefinitionData BackgroundLayerDefinition
        {
            get { return m_layerDefinitionData; }
        }
        #endregion

        #region base methods

        
        public override void Begin()
        {
             // The snapshot is what Cancel restores. If Cancel runs without an earlier Begin, the
             // memento passed back is still null.
             m_dataMemento = ((IBackgroundLayerVirtualMapDefinitionDataMemento)BackgroundLayerDefinition).CreateBingMapMemento();
             base.Begin();
        }

        public override void Ok()
        {  
            // Initialization comes first so that ApplyChanges commits initialized virtual maps.
            InitializeVirtualMaps();
            BackgroundLayerDefinition.ApplyChanges();
            base.Ok(); 
        }

        public override void Cancel()
        {              
            ((IBackgroundLayerVirtualMapDefinitionDataMemento)BackgroundLayerDefinition).SetBingMapMemento(m_dataMemento);
            base.Cancel();
        }        

        public override void End()
        {
            base.End(); 
        }

        public override void Dispose()
        {                    	    
            if ( _controlPointTableModel != null)
                _controlPointTableModel.Dispose();
            // Clearing the field means a later read of ControlPointTableModel would build a new
            // grid model rather than return the disposed one.
            _controlPointTableModel = null;
            base.Dispose();
        }
        #endregion

        #region Control points
        public void ResetControlPoints()
        {
            BackgroundLayerDefinition.ControlPointManager.ResetControlPoints();            
            // FullRefresh makes the grid reread the reset points. Reading the property can also
            // create the grid model here.
            ControlPointTableModel.FullRefresh();
        }
        private Syrofen.Drawing.Control.Adapting.VirtualMapControlPointManagerTableModel _controlPointTableModel = null;
        public Syrofen.Drawing.Control.Adapting.VirtualMapControlPointManagerTableModel ControlPointTableModel
        {
            get
            {
                if (_controlPointTableModel == null)
                {
                    // The cast to IMappingApplicationModel throws if the model doesn't implement
                    // it. The as cast can leave featureManager null.
                    IStandAloneFeatureManager featureManager = ((IMappingApplicationModel)DomainApplicationModel).FeatureManager as IStandAloneFeatureManager;
                    _controlPointTableModel = new VirtualMapControlPointManagerTableModel("ControlPointTableModel", BackgroundLayerDefinition.ControlPointManager, CurrentNumericPresentationManager,BackgroundLayerDefinition, featureManager);
                }
                return _controlPointTableModel;
            }
        }
        #endregion

        #region Tool Functions
        //When coming from another tab, this ensures that the VirtualMaps control points are initialzed.
        private void InitializeVirtualMaps()
        {
            if (!BackgroundLayerDefinition.VirtualMaps.IsInitialized)
                BackgroundLayerDefinition.VirtualMaps.Initialize();
        }

        #region VirtualMap Memento        
        /// <summary>
        /// Set by Begin and read by Cancel. The DataMemento property wraps the same field.
        /// </summary>
        private VirtualMapsDefinitionDataMemento m_dataMemento;

        private VirtualMapsDefinitionDataMemento DataMemento
        {
            get { return m_dataMemento; }
            set { m_dataMemento = value; }
        }
        #endregion       
                      
        #region Tool Methods

        public bool CanSelectLatitudeLongitude()
        {
            // Besides answering the question, this initializes the virtual maps and applies the
            // changes when they are not yet initialized.
            if (!BackgroundLayerDefinition.VirtualMaps.IsInitialized)
            {
                BackgroundLayerDefinition.VirtualMaps.Initialize();
                BackgroundLayerDefinition.ApplyChanges();
            }
            // True only when both the virtual maps and their provider report IsInitialized after
            // the step above.
            return BackgroundLayerDefinition != null
                && BackgroundLayerDefinition.VirtualMaps.IsInitialized
                && BackgroundLayerDefinition.VirtualMaps.VirtualMapsProvider.IsInitialized;
        }

        public void BeginSelection()
        {              
            if (!BackgroundLayerDefinition.VirtualMaps.IsInitialized)
            { 
                BackgroundLayerDefinition.VirtualMaps.Initialize();
                BackgroundLayerDefinition.ApplyChanges();
            } 
            // Limits the virtual maps to a single control point before the pick, then redraws the
            // drawing so the change shows.
            BackgroundLayerDefinition.VirtualMaps.SetNumberOfControlPoints(1);
            ((IGraphicalProject)DomainApplicationModel.ProjectManager.CurrentProject).Drawing.NotifyDrawingChanged(true);
            // The owner window is enabled so the user can click in the drawing while the form is
            // open; the pick callback disables it again.
            FormLibrary.EnableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(null, ApplicationChangeType.CheckTools);
        }
        public void DoSelectPointInDrawing(bool isLatitudeLongitude)
        {
            IStandAloneFeatureManager featureManager = ((IMappingApplicationModel)ApplicationModel).FeatureManager as IStandAloneFeatureManager;
            // The callback runs when the pick finishes. A location with NaN in X or Y counts as no
            // point: nothing is written, but the notifications, the window disable and
            // SelectionEnded still happen.
            featureManager.DoSelectPointInDrawing(delegate(GeometryPoint location)
            {
                if (!double.IsNaN(location.X) && !double.IsNaN(location.Y))
                {
                    // In latitude/longitude mode the world point is converted through the maps
                    // provider. Otherwise it is converted to a physical coordinate through the
                    // drawing.
                    if (isLatitudeLongitude)
                    {
                        double latitude, longitude;
                        BackgroundLayerDefinition.VirtualMaps.VirtualMapsProvider.GetLatLongFromWorldCoordinate(location, out latitude,out longitude);
                        ((VirtualMapControlPointElement)BackgroundLayerDefinition.ControlPointManager.Elements()[ControlPointTableModel.Position]).Latitude = latitude;
                        ((VirtualMapControlPointElement)BackgroundLayerDefinition.ControlPointManager.Elements()[ControlPointTableModel.Position]).Longitude = longitude;
                    }
                    else
                    {
                        IGraphicalProject project = DomainApplicationModel.ProjectManager.CurrentProject as IGraphicalProject;
                        GeometryPoint physicalLocation = project.Drawing.ConvertWorldToPhysicalCoordinate(location);
                        ((VirtualMapControlPointElement)BackgroundLayerDefinition.ControlPointManager.Elements()[ControlPointTableModel.Position]).X = physicalLocation.X;
                        ((VirtualMapControlPointElement)BackgroundLayerDefinition.ControlPointManager.Elements()[ControlPointTableModel.Position]).Y = physicalLocation.Y;
                    }
                    ((VirtualMapControlPointElement)BackgroundLayerDefinition.ControlPointManager.Elements()[ControlPointTableModel.Position]).Update();
                    // Update runs on the element after both coordinates are set, and the grid is
                    // then refreshed so it shows the new values.
                    ControlPointTableModel.FullRefresh();
                }
                ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(null, ApplicationChangeType.MapsZoomPan);
                // Reverses the EnableOwnerWindow call made in BeginSelection.
                FormLibrary.DisableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);

                if (SelectionEnded != null)
                    SelectionEnded(this, System.EventArgs.Empty);
                });
        }

        public BackgroundLayerBingMapKeyFormModel NewBackgroundLayerBingMapKeyFormModel()
        {
            // The key form shares this form's editor model, so both forms work on the same editor
            // state.
            return new BackgroundLayerBingMapKeyFormModel(ApplicationModel, BackgroundLayerDefinitionEditorModel);
        }

        #endregion

        #endregion
    }
}
