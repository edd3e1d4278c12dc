using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.DrawingStorage;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Tools
{
  /// <summary>
  /// Summary description for AerialViewTool.
  /// </summary>
  public class AerialViewTool : DrawingToolBase
  {
    #region Constructors  ***************************************************>>
    // *** Constructors 
    public AerialViewTool(string name) : base(name){}
    #endregion Of Constructors ************************************************

    #region Public Properties  **********************************************>>
    /// <summary>
    ///    Gets the Cursor used by this tool.
    /// </summary>
    /// <remarks>
    ///    <para>This property retrieves the cursor used by the this tool.</para>
    /// </remarks>
    public override System.Windows.Forms.Cursor Cursor
    {
      get { return Cursors.Default; }
    }
    #endregion Of Public Properties ********************************************

    #region Public Operations  ***********************************************>>
    /// <summary>
    /// Returns an empty menu, so right-clicking the overview offers nothing.
    /// </summary>
    public override ContextMenu GetContextMenu(IDrawingControl drawingControl, MouseEventArgs e)
    {
      ContextMenu contextMenu = new ContextMenu();
      return contextMenu;
    }
    public override void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
    {
      switch (e.Button)
      {
        case MouseButtons.Left:
          // With no drawing loaded there is no view to set, so the click is ignored.
          if (drawingControl.Drawing != null)
          {
            // The boolean options are passed to the rectangle interaction unchanged.
            IDrawingInteraction interaction = new RectangleDrawingInteraction(drawingControl, new Point(e.X, e.Y), false, true);
            interaction.InteractionCompleted += RectangleDrawingInteraction_InteractionCompleted;
          }
          break;
      }
    }
    #endregion Of Public Operations ********************************************

    #region Private Operations  **********************************************>>
    /// <summary>
    /// Turns the dragged rectangle into the drawing's new view window.
    /// </summary>
    void RectangleDrawingInteraction_InteractionCompleted(object sender, DrawingInteractionEventArgs e)
    {
      GeometryRectangle geometryRectangle = (GeometryRectangle)e.Geometry;

      // Fix the sign in case the interaction was calulated using the cursor point as the base point 
      geometryRectangle.Width = Math.Abs(geometryRectangle.Width);
      geometryRectangle.Height = Math.Abs(geometryRectangle.Height);

      // Switch the top and bottom since we want our rectangle to start in the upper left hand corner.
      double geometryRectHeight = geometryRectangle.Height;
      // Moves Y to the former bottom and negates the height, so Bottom and Top swap. Example:
      // Y=10, height 5 becomes Y=15, height -5.
      geometryRectangle.Y = geometryRectangle.Bottom;
      geometryRectangle.Height = -geometryRectHeight;

      // Passes the lower-left and upper-right corners as read after the flip.
      e.DrawingControl.Drawing.SetCurrentViewWindow(new GeometryPoint(geometryRectangle.Left, geometryRectangle.Bottom),
        new GeometryPoint(geometryRectangle.Right, geometryRectangle.Top));
    }
    #endregion Of Private Operations ********************************************
  }
}
