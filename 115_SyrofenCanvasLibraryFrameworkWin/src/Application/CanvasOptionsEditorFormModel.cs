/*
 * Edits a canvas options object in place, keeping a snapshot so the edit can be undone. Begin
 * clones the live options into a memento, Cancel copies the memento back onto the live options,
 * and Apply raises ApplyClicked and then refreshes the memento from the live options, so a later
 * Cancel only goes back to the last applied state. Begin must run before Apply or Cancel, since
 * both read the memento it sets. The axis, drawing and layer editor models are built lazily from
 * parts of the same options object and are disposed in Dispose.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.EditorModel;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Application
{
    public class CanvasOptionsEditorFormModel : SyrofenFormModel
    {
        #region Class Data Members

        private ICanvasOptions m_canvasOptions;

        private AxisOptionsEditorModel m_axisEditorModel;

        private ICanvasOptions m_canvasOptionsMemento;

        private DrawingOptionsEditorModel m_drawingEditorModel;

        private CanvasLayerElementManagerTableEditorModel m_tableModelLayers;

        #endregion

        #region Constructors

        public CanvasOptionsEditorFormModel(IApplicationModel aapplicationModel, ICanvasOptions canvasOptions)
            : base("CanvasOptionsEditorFormModel", aapplicationModel)
        {
            m_canvasOptions = canvasOptions;
            // Runs before any child editor model exists, so the axis editor model built later sees
            // the options as they stand after this call.
            CanvasOptions.UpdateAxisOptions(false);
        }

        #endregion

        #region Class Event Handlers

        public event EventHandler ApplyClicked;

        #endregion

        #region Public Methods

        public override void Begin()
        {
            base.Begin();

            // The clone is the restore point for Cancel and is the object Apply refreshes; until
            // Begin runs the memento is null.
            CanvasOptionsMemento = (ICanvasOptions)CanvasOptions.Clone();
        }

        public override void Cancel()
        {
            base.Cancel();

            // Copies the snapshot onto the live object rather than swapping references, so every
            // holder of CanvasOptions, including the child editor models, sees the restored
            // values.
            CanvasOptions.CopyFrom(CanvasOptionsMemento);
        }

        public override void Ok()
        {
            base.Ok();
        }

        public void Apply()
        {
            // Subscribers run while the memento still holds the previous snapshot, and they see
            // the live options with the edits in them.
            if (ApplyClicked != null)
            {
                ApplyClicked.Invoke(this, EventArgs.Empty);
            }

            // Moves the restore point forward, so Cancel after Apply keeps what was applied.
            CanvasOptionsMemento.CopyFrom(CanvasOptions);
        }

        public override void End()
        {
            base.End();
        }

        public override void Dispose()
        {
            // Only models that were actually created through their properties are disposed;
            // nulling the fields means a later property read would build a fresh model.
            if (m_axisEditorModel != null) { m_axisEditorModel.Dispose(); }
            m_axisEditorModel = null;

            if (m_drawingEditorModel != null) { m_drawingEditorModel.Dispose(); }
            m_drawingEditorModel = null;

            if (m_tableModelLayers != null) { m_tableModelLayers.Dispose(); }
            m_tableModelLayers = null;
            
            base.Dispose();
        }

        #endregion

        #region Public Properties

        public ICanvasOptions CanvasOptions
        {
            get { return m_canvasOptions; }
        }

        public override string HelpId
        {
            get { return StandardHelpIDs.EngineeringProfilesOptionsForm; }
        }

        public AxisOptionsEditorModel AxisOptionsEditorModel
        {
            get
            {
                // Built on first read and cached, bound to the horizontal and vertical axis option
                // objects that exist at that moment.
                if (m_axisEditorModel == null)
                {
                    m_axisEditorModel = new AxisOptionsEditorModel(DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, CanvasOptions.AxisOptions.HorizontalAxisOptions, CanvasOptions.AxisOptions.VerticalAxisOptions);
                }
                return m_axisEditorModel;
            }
        }

        public DrawingOptionsEditorModel DrawingOptionsEditorModel
        {
            get
            {
                if (m_drawingEditorModel == null)
                {
                    m_drawingEditorModel = new DrawingOptionsEditorModel(DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, this.CanvasOptions.DrawingOptions);
                }
                return m_drawingEditorModel;
            }
        }

        public CanvasLayerElementManagerTableEditorModel LayersTableModel
        {
            get
            {
                if (m_tableModelLayers == null)
                {
                    // The layer manager is cast to IObjectListManager because that is the type the
                    // table editor model takes.
                    m_tableModelLayers = new CanvasLayerElementManagerTableEditorModel((Syrofen.Framework.Manager.IObjectListManager)this.CanvasOptions.LayerOptions.LayerManager, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
                }
                return m_tableModelLayers;
            }
        }

        public Syrofen.Framework.Manager.NumericPresentationManager NumericPresentationManager
        {
            // Not cached: each read goes to the project that is current at that time.
            get { return DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager; }
        }

        #endregion

        #region Private Properties

        private ICanvasOptions CanvasOptionsMemento
        {
            get { return m_canvasOptionsMemento; }
            set { m_canvasOptionsMemento = value; }
        }

        #endregion
    }
}
