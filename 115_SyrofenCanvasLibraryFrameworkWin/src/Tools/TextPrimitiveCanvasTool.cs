/*
 * Places text on the canvas. A left click converts the point to world coordinates, asks for text
 * in a modal editor, and creates the primitive through an undoable action. The tool ends after
 * each click unless the palette is sticky, and it also ends on Escape or through its "Done"
 * context-menu item. Other mouse buttons and keys go to CanvasToolBase.
 */
using System.Windows.Forms;

using Syrofen.CanvasLibrary.Framework.Windows.Forms.Resources.Cursors;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.UndoableActions;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Tools
{
  /// <summary>
  /// Used to place a text primitive on the drawing canvas.
  /// </summary>
  public class TextPrimitiveCanvasTool : CanvasToolBase
  {
    /// <summary>
    /// All three collaborators come from the constructor and are used as given.
    /// </summary>
    private ICanvasTextPrimitiveManager m_canvasTextPrimitiveManager;
    private IUndoableActionManager m_undoManager;
    private System.Windows.Forms.IWin32Window m_parentWindow;

    #region Constructors

    public TextPrimitiveCanvasTool( string name, ICanvasTextPrimitiveManager canvasTextPrimitiveManager, IUndoableActionManager undoManager, IWin32Window parentWindow )
      : base( name )
    {
      m_canvasTextPrimitiveManager = canvasTextPrimitiveManager;
      m_undoManager = undoManager;
      m_parentWindow = parentWindow;
    }

    #endregion Constructors

    #region ICanvasTool Members

    public override System.Windows.Forms.Cursor Cursor
    {
      get { return CanvasCursorManager.Current.Text; }
    }

    /// <summary>
    /// False because this tool edits the drawing rather than moving the view.
    /// </summary>
    public override bool IsNavigation
    {
      get { return false; }
    }

    public override void HandleMouseDown( ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs, Keys modifierKeys )
    {
      if ( mouseArgs.Button == MouseButtons.Left )
      {
        // Window pixels are converted to world coordinates, so the text lands where clicked at any
        // zoom or pan.
        var worldPoint = canvasDrawingControl.TransformWindowToWorld( new System.Drawing.Point( mouseArgs.X, mouseArgs.Y ) );
        CreateTextPrimitive( worldPoint, canvasDrawingControl );

        // Runs even when the editor was cancelled, so a non-sticky tool ends after any left click.
        if ( IsToolPaletteSticky( canvasDrawingControl ) == false )
        {
          canvasDrawingControl.OnToolCompleted( this );
        }
      }
      else
      {
        base.HandleMouseDown( canvasDrawingControl, mouseArgs, modifierKeys );
      }
    }

    public override void HandleKeyDown( ICanvasDrawingControl canvasDrawingControl, KeyEventArgs keyArgs )
    {
      if ( keyArgs.KeyCode == Keys.Escape )
      {
        // Escape ends the tool outright; no text prompt is open at this point.
        canvasDrawingControl.OnToolCompleted( this );
      }
      else
      {
        base.HandleKeyDown( canvasDrawingControl, keyArgs );
      }
    }

    #endregion ICanvasTool Members

    #region Protected Members

    protected ICanvasTextPrimitiveManager CanvasTextPrimitiveManager
    {
      get { return m_canvasTextPrimitiveManager; }
    }

    protected IUndoableActionManager UndoManager
    {
      get { return m_undoManager; }
    }

    protected System.Windows.Forms.IWin32Window ParentWindow
    {
      get { return m_parentWindow; }
    }

    /// <summary>
    /// The menu item's Tag carries the drawing control, so the shared click handler knows which
    /// control to finish.
    /// </summary>
    protected override System.Windows.Forms.ContextMenu GetContextMenu( ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs )
    {
      var contextMenu = new ContextMenu();

      var miDone = new MenuItem();
      miDone.Text = Syrofen.Support.Support.TextManager.Current[ "canvasInteractionDone" ];
      miDone.Tag = canvasDrawingControl;
      miDone.Click += new System.EventHandler( MenuItemDone_Click );

      contextMenu.MenuItems.Add( miDone );

      return contextMenu;
    }


    #endregion Protected Members

    #region Private Members

    private void CreateTextPrimitive( Syrofen.Support.Support.GeometryPoint worldPoint, ICanvasDrawingControl canvasDrawingControl )
    {
      string primitiveText = PromptForText();
      // Null means the dialog was not confirmed. An empty string confirmed with OK still creates a
      // primitive.
      if ( primitiveText != null )
      {
        var action = new CreateTextPrimitiveUndoableAction( canvasDrawingControl, CanvasTextPrimitiveManager, primitiveText, worldPoint );
        // Creation goes through the action's DoAction with the undo manager instead of adding the
        // primitive directly.
        action.DoAction( UndoManager );
      }
    }

    private string PromptForText()
    {
      string primitiveText = null;

      var textEditorForm = new TextEditorForm( string.Empty );
      // ParentWindow is passed as the owner, so the editor is modal over it.
      if ( textEditorForm.ShowDialog( this.ParentWindow ) == DialogResult.OK )
      {
        primitiveText = textEditorForm.Text;
      }
      // A form shown with ShowDialog is not disposed when it closes, so it is disposed here after
      // Text has been read.
      textEditorForm.Dispose();

      return primitiveText;
    }

    #endregion Private Members

    #region Event Handlers

    private void MenuItemDone_Click( object sender, System.EventArgs e )
    {
      // The casts rely on the sender being the item built in GetContextMenu, with its Tag set to
      // the control.
      var menuItem = (MenuItem)sender;
      var canvasDrawingControl = (ICanvasDrawingControl)menuItem.Tag;

      canvasDrawingControl.OnToolCompleted( this );
    }


    #endregion Event Handlers
  }
}
