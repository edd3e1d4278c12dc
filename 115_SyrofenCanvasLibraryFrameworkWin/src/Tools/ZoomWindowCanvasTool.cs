/*
 * Zooms to a dragged rectangle. Unlike the zoom-in and zoom-out tools, it keeps the active
 * interaction and drawing control in properties so that Deactivate can cancel a drag still in
 * progress. Completion and cancellation both clear those references, so only a live drag is ever
 * cancelled. Every completed drag goes to ZoomInWindow, with no single-click case, and the tool
 * ends afterwards unless the palette is sticky.
 */
using System;
using System.Windows.Forms;

using Syrofen.CanvasLibrary.Framework.Windows.Forms.Interactions;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Resources.Cursors;
using Syrofen.Support.Support;

using System.Drawing;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Tools
{
  public class ZoomWindowCanvasTool : CanvasToolBase
  {
    #region Constructors

    public ZoomWindowCanvasTool( string name )
      : base( name )
    {
    }

    #endregion Constructors

    #region ICanvasTool Members

    public override System.Windows.Forms.Cursor Cursor
    {
      get { return CanvasCursorManager.Current.Cross; }
    }

    public override bool IsNavigation
    {
      get { return true; }
    }

    public override void HandleMouseDown( ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs, Keys modifierKeys )
    {
      if ( mouseArgs.Button == MouseButtons.Left )
      {
        // Stored, unlike in the other zoom tools, so Deactivate can reach it.
        this.RectangleInteraction = new RectangleCanvasInteraction( canvasDrawingControl, new Point( mouseArgs.X, mouseArgs.Y ), true );
        this.RectangleInteraction.InteractionCompleted += new CanvasInteractionEventHandler<GeometryRectangle>( CanvasInteraction_InteractionCompleted );
        // Subscribed so a cancelled drag also clears the stored references.
        this.RectangleInteraction.InteractionCancelled += new CanvasInteractionEventHandler<GeometryRectangle>( CanvasInteraction_InteractionCancelled );
        // Kept with the interaction because CancelInteraction needs the control it runs on.
        this.CanvasDrawingControl = canvasDrawingControl;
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
        canvasDrawingControl.OnToolCompleted( this );
      }
      else
      {
        base.HandleKeyDown( canvasDrawingControl, keyArgs );
      }
    }

    public override void Deactivate()
    {
      base.Deactivate();

      if ( this.RectangleInteraction != null && this.CanvasDrawingControl != null )
      {
        // if the rectangle interaction isn't null, we need to cancel the interaction in the case the
        // the tool is deactivated.  This can happen when a tool, toolbar, or the menu item for the tool
        // is pressed while this tool it active.
        this.RectangleInteraction.CancelInteraction( this.CanvasDrawingControl );
        // Cleared after cancelling, so a second Deactivate finds nothing to cancel.
        this.RectangleInteraction = null;
        this.CanvasDrawingControl = null;
      }
    }

    #endregion ICanvasTool Members

    #region Protected Members

    protected override System.Windows.Forms.ContextMenu GetContextMenu( ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs )
    {
      var contextMenu = new ContextMenu();

      var miDone = new MenuItem();
      miDone.Text = Syrofen.Support.Support.TextManager.Current[ "canvasInteractionDone" ];
      miDone.Tag = canvasDrawingControl;
      miDone.Click += new EventHandler( MenuItemDone_Click );

      contextMenu.MenuItems.Add( miDone );

      return contextMenu;
    }

    #endregion Protected Members

    #region Private Members

    /// <summary>
    /// Non-null only between a left press and the completion or cancellation of that drag.
    /// </summary>
    private ICanvasInteraction<GeometryRectangle> RectangleInteraction { get; set; }
    private ICanvasDrawingControl CanvasDrawingControl { get; set; }

    private void CanvasInteraction_InteractionCompleted( object sender, ICanvasDrawingControl canvasDrawingControl, GeometryRectangle geometry )
    {
      // Corners are put in order (Left is the smaller X, Top the larger Y) whatever the drag
      // direction. A zero-size drag still goes to ZoomInWindow.
      var rectGeom = GeometryRectangle.FromLTRB( Math.Min( geometry.Left, geometry.Right ), Math.Max( geometry.Bottom, geometry.Top ), Math.Max( geometry.Left, geometry.Right ), Math.Min( geometry.Bottom, geometry.Top ) );
      canvasDrawingControl.ZoomInWindow( rectGeom.Left, rectGeom.Right, rectGeom.Bottom, rectGeom.Top );

      if ( IsToolPaletteSticky( canvasDrawingControl ) == false )
      {
        // Only a non-sticky palette ends the tool after one zoom.
        canvasDrawingControl.OnToolCompleted( this );
      }
      // The finished interaction is released so a later Deactivate does not try to cancel it.
      RectangleInteraction = null;
      CanvasDrawingControl = null;
    }

    private void CanvasInteraction_InteractionCancelled( object sender, ICanvasDrawingControl canvasDrawingControl, GeometryRectangle geometry )
    {
      // A cancelled drag leaves nothing pending, so Deactivate has nothing to cancel.
      this.RectangleInteraction = null;
      this.CanvasDrawingControl = null;
    }

    #endregion Private Members

    #region Event Handlers

    private void MenuItemDone_Click( object sender, EventArgs e )
    {
      // The Tag holds the control set in GetContextMenu, so the handler needs no stored state.
      var menuItem = (MenuItem)sender;
      var canvasDrawingControl = (ICanvasDrawingControl)menuItem.Tag;

      canvasDrawingControl.OnToolCompleted( this );
    }

    #endregion Event Handlers
  }
}
