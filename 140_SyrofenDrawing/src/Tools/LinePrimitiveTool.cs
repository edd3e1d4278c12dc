/*
 * Provides a tool for drawing line primitives on the drawing. A left click starts a
 * LinePrimitiveDrawingInteraction. Whether that interaction completes or is cancelled, its
 * collected points are turned into a line primitive through an undoable action, as long as at
 * least two points were collected. The interaction's IsClosed flag decides whether the primitive
 * is stored closed. Afterwards the tool ends itself unless the tool palette is sticky or Shift is
 * held. Escape and the "done" context menu item also end the tool.
 */
using System;
using System.Collections;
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
  /// Summary description for LinePrimitiveTool.
  /// </summary>
  public class LinePrimitiveTool : DrawingToolBase
  {
    #region Public Interface  ***********************************************>>
    // *** Constructors 
    public LinePrimitiveTool(string name) : base(name){}

    public override void HandleMouseDown(IDrawingControl drawingControl, System.Windows.Forms.MouseEventArgs e,
      System.Windows.Forms.Keys modifierKeys)
    {
      // The selection offset is reset on every mouse down, whatever button was pressed.
      drawingControl.SelectionOffset = GeometryPoint.Empty;

      switch (e.Button)
      {
        case MouseButtons.Left:
          // The interaction is not kept in a field. Its points come back through the completed and
          // cancelled events subscribed below.
          IDrawingInteraction interaction = new LinePrimitiveDrawingInteraction(drawingControl, 
            new Point(e.X, e.Y));
          interaction.InteractionCompleted += this.Handle_InteractionCompleted;
          interaction.InteractionCancelled += this.Handle_InteractionCancelled;
          break;
        case MouseButtons.Right:
          break;
      }
    }
    /// <summary>
    /// Escape ends the tool. Every other key goes to the base class handling.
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

      // The Tag carries the drawing control to HandleMenuItemDone_Click, which gets only the menu
      // item as sender.
      TaggedMenuItem menuItemDone = new TaggedMenuItem();
      menuItemDone.Text = TextManager.Current["done"];
      menuItemDone.Tag = drawingControl;
      menuItemDone.Click += this.HandleMenuItemDone_Click;
      contextMenu.MenuItems.Add(menuItemDone);

      return contextMenu;
    }
    #endregion Of Public Interface ********************************************

    #region Public Properties    ********************************************>>
    /// <summary>
    ///    Gets the Cursor used by this tool.
    /// </summary>
    /// <remarks>
    ///    <para>This property retrieves the cursor used by the this tool.</para>
    /// </remarks>
    public override System.Windows.Forms.Cursor Cursor
    {
      // A new CursorFactory is created on every read of this property.
      get { return new CursorFactory().Line; }
    }
    #endregion ************************************************** Of Public Properties

    #region Protected Operations **************************************************>>
    protected virtual void HandleMenuItemDone_Click(Object sender, System.EventArgs e)
    {
      var menuItem = (TaggedMenuItem)sender;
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
      LinePrimitiveDrawingInteraction drawingInteraction = (LinePrimitiveDrawingInteraction)sender;
      // The primitive is added first, then the offset is cleared, and only then can the tool end.
      HandleLinePrimitiveInteractionCompleted(drawingInteraction, e);
      e.DrawingControl.SelectionOffset = GeometryPoint.Empty;
      // The tool stays active while StickyToolPalette is true or Shift is held.
      if (!e.DrawingControl.StickyToolPalette && (e.DrawingControl.ModifierKeys & Keys.Shift) == 0)
      {
        e.DrawingControl.OnToolCompleted(this);
      }
    }

    void Handle_InteractionCancelled(object sender, DrawingInteractionEventArgs e)
    {
      LinePrimitiveDrawingInteraction drawingInteraction = (LinePrimitiveDrawingInteraction)sender;
      // Cancelling also runs the add step. A line with two or more points is therefore kept even
      // when the interaction is cancelled.
      HandleLinePrimitiveInteractionCompleted(drawingInteraction, e);
      e.DrawingControl.SelectionOffset = GeometryPoint.Empty;
      if (!e.DrawingControl.StickyToolPalette && ((e.DrawingControl.ModifierKeys & Keys.Shift) == 0))
      {
        e.DrawingControl.OnToolCompleted(this);
      }
    }

    protected virtual void HandleLinePrimitiveInteractionCompleted(LinePrimitiveDrawingInteraction linePrimitiveDrawingInteraction,
      DrawingInteractionEventArgs e)
    {
      // e.Geometry is read as an ArrayList of points. With zero or one point no line is created,
      // and the early return also skips Restore.
      ArrayList geometryList = (ArrayList)e.Geometry;
      if (geometryList.Count <= 1) return;
      // ArrayList.ToArray(Type) throws InvalidCastException if any element is not a GeometryPoint.
      GeometryPoint[] geometry = (GeometryPoint[])geometryList.ToArray(typeof(GeometryPoint));

      int drawingElementOrder = -3;
      // The order value -3, a new ID from LinePrimitiveDrawingObject.NextID and the interaction's
      // IsClosed flag are passed to the action together with the points.
      UndoableNonDomainElementAddLinePrimitiveAction action =
        new UndoableNonDomainElementAddLinePrimitiveAction(e.DrawingControl.Project, e.DrawingControl.Drawing,
        drawingElementOrder, LinePrimitiveDrawingObject.NextID(), geometry, linePrimitiveDrawingInteraction.IsClosed);
      action.DoAction(e.DrawingControl.Project.UndoManager);

      // Restore runs only when a line was actually added.
      e.DrawingControl.Restore();
    }
    #endregion ************************************************* Of Protected Operations
  }
}
