/*
 * Serves as the abstract base for line tools. A left click starts a LineDrawingInteraction, and
 * its completion is routed to the abstract Handle_InteractionCompleted. The tool shows a cross
 * cursor.
 */
using Syrofen.Framework;
using System.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.DrawingStorage;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Drawing.Resources;
using System.Drawing;

namespace Syrofen.Drawing.Tools
{
  /// <summary>
  /// Summary description for LineToolBase.
  /// </summary>
  public abstract class LineToolBase : DrawingToolBase
  {
    #region Constructors (1) 

    public LineToolBase(string name)
      : base(name)
    {
    }

    #endregion Constructors 

    #region Public Properties (1) 

    public override Cursor Cursor
    {
      get { return new CursorFactory().Cross; }
    }

    #endregion Public Properties 

    #region Public Methods (1) 

    /// <summary>
    /// Only the left button starts an interaction; every other button is ignored. Only the
    /// completed event is subscribed, so a cancelled interaction reaches no handler in this class.
    /// </summary>
    public override void HandleMouseDown(IDrawingControl drawingControl, System.Windows.Forms.MouseEventArgs e, System.Windows.Forms.Keys modifierKeys)
    {
      switch (e.Button)
      {
        case MouseButtons.Left:
          IDrawingInteraction interaction = new LineDrawingInteraction(drawingControl, new Point(e.X, e.Y));
          interaction.InteractionCompleted += Handle_InteractionCompleted;
          break;
        default:
          break;
      }
    }

    #endregion Public Methods 

    #region Protected Methods (1) 

    /// <summary>
    /// Subclasses receive the LineDrawingInteraction as sender and its points in e.Geometry.
    /// </summary>
    protected abstract void Handle_InteractionCompleted(object sender, DrawingInteractionEventArgs e);

    #endregion Protected Methods 
  }
}
