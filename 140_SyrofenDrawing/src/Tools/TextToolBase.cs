/*
 * Serves as the abstract base for tools that place text on the drawing. Everything happens inside
 * the left mouse down, with no interaction object. The click point is converted to world
 * coordinates, and the subclass's PromptForText supplies the string. A text primitive is then
 * added through an undoable action and the control is restored. Finally the tool ends itself
 * unless the palette is sticky or Shift is held. Escape and the "done" context menu item also end
 * the tool.
 */
using System;
using System.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Drawing.Resources;
using Syrofen.Domain;

namespace Syrofen.Drawing.Tools
{
  /// <summary>
  /// Summary description for TextToolBase.
  /// </summary>
  public abstract class TextToolBase : DrawingToolBase
  {
    #region Public Interface  ***********************************************>>
    public TextToolBase(string name): base(name){}

    public override void HandleMouseDown(IDrawingControl drawingControl, System.Windows.Forms.MouseEventArgs e,
      System.Windows.Forms.Keys modifierKeys)
    {
      // The selection offset is reset on every mouse down, whatever button was pressed.
      drawingControl.SelectionOffset = GeometryPoint.Empty;

      switch (e.Button)
      {
        case MouseButtons.Left:
          GeometryPoint devicePoint = new GeometryPoint(e.X, e.Y);
          // The click is converted from device to world coordinates so the text is anchored in
          // drawing space.
          GeometryPoint worldPoint = drawingControl.DeviceToWorld(devicePoint);
          // This call runs synchronously, so the prompt, the add step and the restore have all
          // finished before the end-of-tool check below.
          HandleAddTextPrimitive(drawingControl, worldPoint);
          // The offset is cleared again after adding, in case the add step changed it.
          drawingControl.SelectionOffset = GeometryPoint.Empty;
          // The tool stays active while StickyToolPalette is true or Shift is held, so the user
          // can place several texts in a row.
          if (!drawingControl.StickyToolPalette &&
            ((drawingControl.ModifierKeys & Keys.Shift) == 0)) drawingControl.OnToolCompleted(this);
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
      get { return new CursorFactory().Text; }
    }
    #endregion ************************************************** Of Public Properties

    public override ContextMenu GetContextMenu(IDrawingControl drawingControl, MouseEventArgs e)
    {
      ContextMenu contextMenu = new ContextMenu();

      TaggedMenuItem menuItemDone = new TaggedMenuItem();
      menuItemDone.Text = TextManager.Current["done"];
      // The Tag carries the drawing control to HandleMenuItemDone_Click, which gets only the menu
      // item as sender.
      menuItemDone.Tag = drawingControl;
      menuItemDone.Click += this.HandleMenuItemDone_Click;
      contextMenu.MenuItems.Add(menuItemDone);

      return contextMenu;
    }
    #endregion Of Public Interface ********************************************

    #region Protected Operations     ********************************************>>
    /// <summary>
    /// HandleAddTextPrimitive calls this with String.Empty as the starting text. Whatever the
    /// implementation returns is stored as it is.
    /// </summary>
    protected abstract string PromptForText(IDrawingControl drawingControl, string startingText);
    protected virtual void HandleAddTextPrimitive(IDrawingControl drawingControl, GeometryPoint worldPoint)
    {
      // No check is made on the returned text before the action is built.
      string text = PromptForText(drawingControl, String.Empty);
      // The order value -2 and a new ID from TextPrimitiveDrawingObject.NextID are passed to the
      // action together with the world point and the text.
      UndoableNonDomainElementAddTextAction action = new UndoableNonDomainElementAddTextAction(drawingControl.Project, 
        drawingControl.Drawing, -2, TextPrimitiveDrawingObject.NextID(), worldPoint, text);
      action.DoAction(drawingControl.Project.UndoManager);
      // Restore runs after the text has been added through the undo manager.
      drawingControl.Restore();
    }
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
    #endregion ************************************************* Of Protected Operations
  }
}
