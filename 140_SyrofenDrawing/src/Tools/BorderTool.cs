/*
 * Provides a tool for drawing a rectangular border on the drawing. A left click starts a
 * BorderDrawingInteraction, and when it completes, its four points are turned into an axis-aligned
 * rectangle. That rectangle is added through an undoable action on the project's undo manager, and
 * then the control is restored. After the interaction completes or is cancelled, the tool ends
 * itself unless the tool palette is sticky or Shift is held. Escape and the "done" context menu
 * item also end the tool, through the overridable OnToolCompleted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.DrawingStorage;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Drawing.Resources;

namespace Syrofen.Drawing.Tools
{
  /// <summary>
  /// Summary description for BorderTool.
  /// </summary>
  public class BorderTool : DrawingToolBase
  {
    #region Public Interface ************************************************>>
    
    // *** Constructors 
    public BorderTool(string name) : base(name) {}

    /// <summary>
    /// Each mouse down starts a fresh border. The interaction is not kept in a field: its result
    /// comes back only through the two event handlers subscribed here.
    /// </summary>
    public override void HandleMouseDown(IDrawingControl drawingControl, System.Windows.Forms.MouseEventArgs e,
      System.Windows.Forms.Keys modifierKeys)
    {
      // The selection offset is reset on every mouse down, whatever button was pressed.
      drawingControl.SelectionOffset = GeometryPoint.Empty;

      switch (e.Button)
      {
        case MouseButtons.Left:
          GeometryPoint devicePoint = new GeometryPoint(e.X, e.Y);
          GeometryPoint worldPoint = drawingControl.DeviceToWorld(devicePoint);

          IDrawingInteraction interaction = new BorderDrawingInteraction(drawingControl, new Point(e.X, e.Y));
          interaction.InteractionCompleted += Handle_InteractionCompleted;
          interaction.InteractionCancelled += Handle_InteractionCancelled;
          break;
        // The right button does nothing in this handler.
        case MouseButtons.Right:
          break;
      }
    }
    /// <summary>
    /// Escape ends the tool. Every other key falls through to the base class handling.
    /// </summary>
    public override void HandleKeyDown(IDrawingControl drawingControl, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Escape:
          OnToolCompleted(drawingControl);
          break;
        default:
          base.HandleKeyDown(drawingControl, e);
          break;
      }
    }
    public override ContextMenu GetContextMenu(IDrawingControl drawingControl, MouseEventArgs e)
    {
      ContextMenu contextMenu = new ContextMenu();

      // The drawing control is stored in the item's Tag because the click handler receives only
      // the menu item as sender, and it needs the control to end the tool on.
      TaggedMenuItem menuItemDone = new TaggedMenuItem();
      menuItemDone.Text = TextManager.Current["done"];
      menuItemDone.Tag = drawingControl;
      menuItemDone.Click += this.HandleMenuItemDone_Click;
      contextMenu.MenuItems.Add(menuItemDone);

      return contextMenu;
    }
    #endregion

    #region Public Properties ********************************************>>
    /// <summary>
    ///    Gets the Cursor used by this tool.
    /// </summary>
    /// <remarks>
    ///    <para>This property retrieves the cursor used by the this tool.</para>
    ///    <seealso cref="Syrofen.Support.User.IUserTool.Cursor"/>
    /// </remarks>
    public override System.Windows.Forms.Cursor Cursor
    {
      // A new CursorFactory is created on every read of this property.
      get { return new CursorFactory().Border; }
    }
    #endregion ************************************************** Of Public Properties

    #region Protected Operations ****************************************>>
    protected virtual void HandleMenuItemDone_Click(Object sender, System.EventArgs e)
    {
      var menuItem = (TaggedMenuItem)sender;
      // Tag holds the drawing control that GetContextMenu stored when it built this item.
      var drawingControl = menuItem.Tag as IDrawingControl;

      OnToolCompleted(drawingControl);
    }

    /// <summary>
    ///    Invokes the tool completed action based on the drawing control.
    /// </summary>
    /// <param name="drawingControl">
    ///    The drawing control used to complete the tool interaction.</param>
    /// <seealso cref="IDrawingControl.OnToolCompleted(IUserTool)"/>
    protected virtual void OnToolCompleted(IDrawingControl drawingControl)
    {
      drawingControl.OnToolCompleted(this);
    }

    void Handle_InteractionCompleted(object sender, DrawingInteractionEventArgs e)
    {
      var borderDrawingInteraction = (BorderDrawingInteraction)sender;; 
      HandleBorderInteractionCompleted(borderDrawingInteraction, e);
      e.DrawingControl.SelectionOffset = GeometryPoint.Empty;
      // The tool stays active while StickyToolPalette is true or Shift is held, so the user can
      // draw several borders in a row. For example, if the palette is not sticky and Shift is up,
      // ModifierKeys & Shift is 0 and the tool completes.
      if (!e.DrawingControl.StickyToolPalette && 
        ((e.DrawingControl.ModifierKeys & Keys.Shift) == 0)) e.DrawingControl.OnToolCompleted(this);
    }

    /// <summary>
    /// A cancelled interaction adds nothing to the drawing, but it follows the same offset reset
    /// and end-of-tool rule as a completed one.
    /// </summary>
    void Handle_InteractionCancelled(object sender, DrawingInteractionEventArgs e)
    {
      e.DrawingControl.SelectionOffset = GeometryPoint.Empty;
      if (!e.DrawingControl.StickyToolPalette &&
        ((e.DrawingControl.ModifierKeys & Keys.Shift) == 0)) e.DrawingControl.OnToolCompleted(this);
    }

    protected virtual void HandleBorderInteractionCompleted(BorderDrawingInteraction borderInteraction,
      DrawingInteractionEventArgs e)
    {
      // e.Geometry must be an array of at least four GeometryPoint values. Only the first four are
      // read.
      GeometryPoint[] borderGeometry = (GeometryPoint[])e.Geometry;
      // Taking the min and max over all four points gives the bounding box, so the corners can
      // arrive in any order and still yield the same rectangle. For example, the points (5,1),
      // (2,8), (5,8) and (2,1) give leftX 2, rightX 5, bottomY 1 and topY 8.
      double leftX = MathLibrary.Min(borderGeometry[0].X, borderGeometry[1].X, borderGeometry[2].X, borderGeometry[3].X);
      double rightX = MathLibrary.Max(borderGeometry[0].X, borderGeometry[1].X, borderGeometry[2].X, borderGeometry[3].X);
      double bottomY = MathLibrary.Min(borderGeometry[0].Y, borderGeometry[1].Y, borderGeometry[2].Y, borderGeometry[3].Y);
      double topY = MathLibrary.Max(borderGeometry[0].Y, borderGeometry[1].Y, borderGeometry[2].Y, borderGeometry[3].Y);

      // The corners are rebuilt in a fixed order: top-left, bottom-left, bottom-right, top-right,
      // with the larger Y treated as the top. For the example above, this gives (2,8), (2,1),
      // (5,1), (5,8).
      GeometryPoint[] newGeometry = new GeometryPoint[4];
      newGeometry[0] = new GeometryPoint(leftX, topY);
      newGeometry[1] = new GeometryPoint(leftX, bottomY);
      newGeometry[2] = new GeometryPoint(rightX, bottomY);
      newGeometry[3] = new GeometryPoint(rightX, topY);

      int drawingElementOrder = -1;
      // The order value -1 and a new ID from BorderDrawingObject.NextID are passed to the action
      // together with the normalized corners.
      UndoableNonDomainElementAddBorderAction action =
        new UndoableNonDomainElementAddBorderAction(e.DrawingControl.Project, e.DrawingControl.Drawing,
        drawingElementOrder, BorderDrawingObject.NextID(), newGeometry);
      // The border is added through the project's undo manager rather than written into the
      // drawing directly.
      action.DoAction(e.DrawingControl.Project.UndoManager);

      // Restore runs only after the action has added the border.
      e.DrawingControl.Restore();
    }
    #endregion ************************************************* Of Protected Operations
  }
}
