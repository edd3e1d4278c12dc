/*
 * Zooms in from a left-button rectangle interaction. When the interaction completes, a release
 * with no width or no height zooms in by a fixed fraction centred on the release point, and a real
 * drag zooms to the dragged rectangle. The tool ends afterwards unless the palette is sticky, and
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
  public class ZoomInCanvasTool : CanvasToolBase
  {
    /// <summary>
    /// Fraction passed to ZoomInAndCenterOn for a single-point zoom; how it is applied is up to the
    /// drawing control.
    /// </summary>
    private const double ZOOM_IN_PERCENT = 0.2;

    #region Constructors

    public ZoomInCanvasTool( string name )
      : base( name )
    {
    }

    #endregion Constructors

    #region ICanvasTool Members

    public override System.Windows.Forms.Cursor Cursor
    {
      get { return CanvasCursorManager.Current.ZoomIn; }
    }

    public override bool IsNavigation
    {
      get { return true; }
    }

    public override void HandleMouseDown( ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs, Keys modifierKeys )
    {
      if ( mouseArgs.Button == MouseButtons.Left )
      {
        // The interaction is not stored; the tool learns the result only through the completion
        // event.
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

      // Zero extent on either axis counts as a click. A start of (10, 20) and a stop of (10, 80)
      // has no X difference, so it zooms on the point instead of a window.
      if ( ( Math.Abs( interaction.StartPoint.X - interaction.StopPoint.X ) == 0 ) ||
           ( Math.Abs( interaction.StartPoint.Y - interaction.StopPoint.Y ) == 0 ) )
      {

        // StopPoint is in window pixels and must be converted before centring in world space.
        var worldPoint = canvasDrawingControl.TransformWindowToWorld( interaction.StopPoint );
        canvasDrawingControl.ZoomInAndCenterOn( ZOOM_IN_PERCENT, worldPoint.X, worldPoint.Y );
      }
      else
      {
        // Normalizes the corners so the drag direction doesn't matter: Left and Right are ordered
        // min to max, and Top gets the larger Y. Left 50, Right 10, Top 5, Bottom 30 becomes L 10,
        // T 30, R 50, B 5.
        var rectGeom = GeometryRectangle.FromLTRB( Math.Min( geometry.Left, geometry.Right ), Math.Max( geometry.Bottom, geometry.Top ), Math.Max( geometry.Left, geometry.Right ), Math.Min( geometry.Bottom, geometry.Top ) );
        // Note the argument order: Left, Right, Bottom, Top.
        canvasDrawingControl.ZoomInWindow( rectGeom.Left, rectGeom.Right, rectGeom.Bottom, rectGeom.Top );
      }

      // A sticky palette keeps the tool active for another zoom.
      if ( IsToolPaletteSticky( canvasDrawingControl ) == false )
      {
        canvasDrawingControl.OnToolCompleted( this );
      }

    }

    #endregion Private Members

    #region Event Handlers

    private void MenuItemDone_Click( object sender, EventArgs e )
    {
      // The Tag set in GetContextMenu identifies which drawing control to finish.
      var menuItem = (MenuItem)sender;
      var canvasDrawingControl = (ICanvasDrawingControl)menuItem.Tag;

      canvasDrawingControl.OnToolCompleted( this );
    }

    #endregion Event Handlers
  }
}
