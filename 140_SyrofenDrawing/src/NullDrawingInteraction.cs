using System.Windows.Forms;

namespace Syrofen.Drawing
{
   /// <summary>
   /// Null drawing interaction
   /// </summary>
   public class NullDrawingInteraction : IDrawingInteraction, IDrawingTool
   {
      #region Constructor

      /// <summary>
      /// Constructor.
      /// </summary>
      public NullDrawingInteraction()
      {
      }

      #endregion


      #region IDrawingInteraction Members

      #region Events

      /// <summary>
      /// Raised when the drawing interaction completes.
      /// </summary>
      public event DrawingInteractionEventHandler InteractionCompleted;

      /// <summary>
      /// Raised when the drawing interaction is cancelled.
      /// </summary>
      public event DrawingInteractionEventHandler InteractionCancelled;
      #endregion
      #region Public

      /// <summary>
      /// Returns true if the drawing interaction is complete.
      /// </summary>
      public bool IsDone
      {
         // Always reports done, so a caller waiting on this interaction never waits.
         get {return true;}
      }

      /// <summary>
      /// Cancels the current drawing interaction.
      /// </summary>
      public void CancelInteraction(IDrawingControl drawingControl)
      {
      }

      #endregion

      #endregion

      #region IDrawingTool Members

      /// <summary>
      /// Raised by the tool when the cursor should change.
      /// </summary>
      public event CursorChangedEventHandler CursorChanged;
      #region Properties

      /// <summary>
      /// The cursor associated with this tool.
      /// </summary>
      public Cursor Cursor
      {
         // A null cursor means this tool asks for no cursor of its own.
         get {return null;}
      }
      #endregion
      #region Public

      /// <summary>
      /// Called each time a drawing interaction becomes active.
      /// </summary>
      public void Activate()
      {
      }

      /// <summary>
      /// Called each time a drawing interaction becomes deactive.
      /// </summary>
      public void Deactivate()
      {
      }

      /// <summary>
      /// Called by the drawing control when the mouse down event occurs
      /// </summary>
      public void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
      {
      }

      /// <summary>
      /// Called by the drawing control when the mouse move event occurs
      /// </summary>
      public void HandleMouseMove(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
      {
      }

      /// <summary>
      /// Called by the drawing control when the mouse up event occurs
      /// </summary>
      public void HandleMouseUp(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
      {
      }

      /// <summary>
      /// Called by the drawing control when the mouse down event with the right mouse button occurs
      /// </summary>
      public void HandleMenuRequest(IDrawingControl drawingControl, MouseEventArgs e)
      {
      }

      /// <summary>
      /// Handles a key down event.  This event is called on all of the tools (not only the active one).
      /// </summary>
      public void HandleKeyDown(IDrawingControl drawingControl, KeyEventArgs e)
      {
      }
      #endregion

      #endregion

      #region IDrawingTool Members

      /// <summary>
      /// Used to notify registered drawing tools of changes in a drawing's coordinate offset.
      /// </summary>
      public void HandleDrawingOffsetChanged(IDrawing drawing, DrawingOffsetChangedEventArgs e)
      {
      }

      #endregion
      #region IDrawingTool Members
      #region Properties

      /// <summary>
      /// Displays this tool's name in the drawing control's tool selection user interface.
      /// </summary>
      public string Name
      {
         // This literal is the text shown in the tool selection UI.
         get {return "Null Drawing Interaction";}
      }

      /// <summary>
      /// Some drawing tools don't want the selection to be cleared. For example, create link and create 
      /// connection decoration tools.
      /// </summary>
      public bool ClearSelectionOnFinish
      {
         // Matches the base class default, so the selection is cleared when this tool finishes.
         get {return true;}
      }

      /// <summary>
      /// Used to control how the drawing control indicicates this tool status. NavigationTools can be selected and
      /// activated while another is running.
      /// </summary>
      public bool IsNavigation
      {
         get {return false;}
      }

      #endregion

      #endregion
   }
}
