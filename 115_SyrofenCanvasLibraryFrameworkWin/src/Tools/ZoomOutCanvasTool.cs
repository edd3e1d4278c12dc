/*
 * Zooms out from a left-button rectangle interaction. When the interaction completes, a release
 * with no width or no height zooms out by a fixed fraction centred on the release point, and a
 * real drag is passed to ZoomOutWindow. The tool ends afterwards unless the palette is sticky, and
 * it also ends on Escape or through "Done". Other input goes to CanvasToolBase.
 */
using System;
using System.Windows.Forms;

using Syrofen.CanvasLibrary.Framework.Windows.Forms.Interactions;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Resources.Cursors;
using Syrofen.Support.Support;

using System.Drawing;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Tools
{
  public class ZoomOutCanvasTool : CanvasToolBase
  {
    /// <summary>
    /// Fraction passed to ZoomOutAndCenterOn for a single-point zoom; its exact effect is decided
    /// by the drawing control.
    /// </summary>
    private const double ZOOM_OUT_PERCENT = 0.2;

    #region Constructors

    public ZoomOutCanvasTool( string name )
      : base( name )
    {
    }

    #endregion Constructors

    #region ICanvasTool Members

    public override System.Windows.Forms.Cursor Cursor
    {
      get { return CanvasCursorManager.Current.ZoomOut; }
    }

    public override bool IsNavigation
    {
      get { return true; }
    }

    public override void HandleMouseDown( ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs, Keys modifierKeys )
    {
      if ( mouseArgs.Button == MouseButtons.Left )
      {
        // Not kept in a field; the result arrives only through InteractionCompleted.
        var interaction = new RectangleCanvasInteraction( canvasDrawingControl, new Point( mouseArgs.X, mouseArgs.Y ), false );
        interaction.InteractionCompleted += new CanvasInteractionEventHandler<GeometryRectangle>( CanvasInteraction_InteractionCompleted );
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

    private void CanvasInteraction_InteractionCompleted( object sender, ICanvasDrawingControl canvasDrawingControl, GeometryRectangle geometry )
    {
      var interaction = (RectangleCanvasInteraction)sender;

      // Zero difference on either axis is a click or a straight-line drag. From (5, 5) to (40, 5)
      // the Y extent is 0, so it zooms out around (40, 5).
      if ( ( Math.Abs( interaction.StartPoint.X - interaction.StopPoint.X ) == 0 ) ||
           ( Math.Abs( interaction.StartPoint.Y - interaction.StopPoint.Y ) == 0 ) )
      {

        // Converts the window-pixel release point to world coordinates before centring.
        var worldPoint = canvasDrawingControl.TransformWindowToWorld( interaction.StopPoint );
        canvasDrawingControl.ZoomOutAndCenterOn( ZOOM_OUT_PERCENT, worldPoint.X, worldPoint.Y );
      }
      else
      {
        // Orders the corners regardless of drag direction: Left is the smaller X and Right the
        // larger, Top the larger Y and Bottom the smaller. Left 50, Right 10, Top 5, Bottom 30
        // becomes L 10, T 30, R 50, B 5.
        var rectGeom = GeometryRectangle.FromLTRB( Math.Min( geometry.Left, geometry.Right ), Math.Max( geometry.Bottom, geometry.Top ), Math.Max( geometry.Left, geometry.Right ), Math.Min( geometry.Bottom, geometry.Top ) );
        // The arguments go in the order Left, Right, Bottom, Top.
        canvasDrawingControl.ZoomOutWindow( rectGeom.Left, rectGeom.Right, rectGeom.Bottom, rectGeom.Top );
      }

      // Non-sticky palettes return control after one zoom.
      if ( IsToolPaletteSticky( canvasDrawingControl ) == false )
      {
        canvasDrawingControl.OnToolCompleted( this );
      }

    }

    #endregion Private Members

    #region Event Handlers

    private void MenuItemDone_Click( object sender, EventArgs e )
    {
      // The casts assume the item and Tag created in GetContextMenu.
      var menuItem = (MenuItem)sender;
      var canvasDrawingControl = (ICanvasDrawingControl)menuItem.Tag;

      canvasDrawingControl.OnToolCompleted( this );
    }

    #endregion Event Handlers
  }
}
