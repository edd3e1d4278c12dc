/*
 * Undoable action that creates a border primitive from a stored rectangle, through the border
 * primitive manager. The first do asks the manager for the object and keeps the returned instance.
 * Undo takes that same instance off its layer and redo puts it back, so no new object is created
 * after the first do. Undo and redo therefore depend on do having run first.
 */
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.UndoableActions
{
    public class CreateBorderPrimitiveUndoableAction : UndoableActionBase 
    {
        #region Constructors

        /// <summary>
        /// The constructor from this class.
        /// </summary>
        public CreateBorderPrimitiveUndoableAction(ICanvasDrawingControl canvasDrawingControl, ICanvasBorderPrimitiveManager canvasBorderPrimitiveManager, GeometryRectangle rectangle)
        {
            m_canvasDrawingControl = canvasDrawingControl;
            m_canvasBorderPrimitiveManager = canvasBorderPrimitiveManager;
            m_rectangle = rectangle;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The label shown in the Undo and Redo menu in the main UI. 
        /// </summary>
        public override string Label
        {
            get { return TextManager.Current["CreateBorderPrimitiveUndoableAction_Label"]; }
        }

        protected ICanvasDrawingControl CanvasDrawingControl
        {
            get { return m_canvasDrawingControl; }
        }

        protected ICanvasBorderPrimitiveManager CanvasBorderPrimitiveManager
        {
            get { return m_canvasBorderPrimitiveManager; }
        }

        protected GeometryRectangle Rectangle
        {
            get { return m_rectangle; }
        }

        protected IRectangleCanvasObject BorderPrimitiveObject
        {
            get { return m_borderPrimitiveObject; }
            set { m_borderPrimitiveObject = value; }
        }

        #endregion

        #region Methods

        protected override void DoActionBasic()
        {
            // The returned object is kept here and is the only reference that undo and redo use.
            BorderPrimitiveObject = CanvasBorderPrimitiveManager.CreateBorderPrimitive(Rectangle);
        }

        protected override void UndoActionBasic()
        {
            // Passes true for the argument that the remove-from-layer action fills from its
            // forceRemove flag.
            BorderPrimitiveObject.RemoveFromLayer(true);
        }

        protected override void RedoActionBasic()
        {
            // Restores the very object that undo removed instead of calling the manager again, so
            // the primitive keeps its identity across undo and redo.
            BorderPrimitiveObject.RestoreToLayer();
        }

        protected override void DoSucceeded()
        {
            base.DoSucceeded();

            // A null drawing control is allowed; the action then completes without a redraw.
            if (CanvasDrawingControl != null)
            {
                CanvasDrawingControl.Redraw();
            }
        }

        #endregion

        #region Fields

        private readonly ICanvasDrawingControl m_canvasDrawingControl;
        private readonly ICanvasBorderPrimitiveManager m_canvasBorderPrimitiveManager;
        private readonly GeometryRectangle m_rectangle;
        private IRectangleCanvasObject m_borderPrimitiveObject;

        #endregion
    }
}
