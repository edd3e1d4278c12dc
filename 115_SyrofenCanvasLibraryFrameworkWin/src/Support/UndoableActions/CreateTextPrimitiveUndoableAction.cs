/*
 * Undoable action that places a text primitive holding a given string at a given point, through
 * the text primitive manager. Do creates the object once and keeps the returned instance. Undo
 * removes that instance from its layer and redo restores the same instance, so undo and redo rely
 * on do having run first.
 */
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.UndoableActions
{
    public class CreateTextPrimitiveUndoableAction : UndoableActionBase 
    {
        #region Constructors

        /// <summary>
        /// The constructor from this class.
        /// </summary>
        public CreateTextPrimitiveUndoableAction(ICanvasDrawingControl canvasDrawingControl, ICanvasTextPrimitiveManager canvasTextPrimitiveManager, string text, GeometryPoint point)
        {
            m_canvasDrawingControl = canvasDrawingControl;
            m_canvasTextPrimitiveManager = canvasTextPrimitiveManager;
            m_text = text;
            // Text and point are only stored here; nothing is created until do runs.
            m_point = point;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The label shown in the Undo and Redo menu in the main UI. 
        /// </summary>
        public override string Label
        {
            get { return TextManager.Current["CreateTextPrimitiveUndoableAction_Label"]; }
        }

        protected ICanvasDrawingControl CanvasDrawingControl
        {
            get { return m_canvasDrawingControl; }
        }

        protected ICanvasTextPrimitiveManager CanvasTextPrimitiveManager
        {
            get { return m_canvasTextPrimitiveManager; }
        }

        protected string Text
        {
            get { return m_text; }
        }

        protected GeometryPoint Point
        {
            get { return m_point; }
        }

        protected ITextCanvasObject TextPrimitiveObject
        {
            get { return m_textPrimitiveObject; }
            set { m_textPrimitiveObject = value; }
        }

        #endregion

        #region Methods

        protected override void DoActionBasic()
        {
            // The created object is kept so that undo and redo act on this instance instead of
            // creating another one.
            TextPrimitiveObject = CanvasTextPrimitiveManager.CreateTextPrimitive(Text, Point);
        }

        protected override void UndoActionBasic()
        {
            // Passes true, as the other creation actions here do, when removing the primitive.
            TextPrimitiveObject.RemoveFromLayer(true);
        }

        protected override void RedoActionBasic()
        {
            // Brings back the instance removed by undo; the manager is not called again.
            TextPrimitiveObject.RestoreToLayer();
        }

        protected override void DoSucceeded()
        {
            base.DoSucceeded();

            if (CanvasDrawingControl != null)
            {
                CanvasDrawingControl.Redraw();
            }
        }

        #endregion

        #region Fields

        private readonly ICanvasDrawingControl m_canvasDrawingControl;
        private readonly ICanvasTextPrimitiveManager m_canvasTextPrimitiveManager;
        private readonly string m_text;
        private readonly GeometryPoint m_point;
        /// <summary>
        /// Stays null until DoActionBasic stores the object returned by the manager.
        /// </summary>
        private ITextCanvasObject m_textPrimitiveObject;

        #endregion
    }
}
