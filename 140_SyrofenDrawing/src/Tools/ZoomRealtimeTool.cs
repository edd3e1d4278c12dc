/*
 * Provides a navigation tool for zooming the view in real time. A left click starts a
 * ZoomRealtimeDrawingInteraction, and when it completes, the control's current zoom state is
 * pushed. The tool reports IsNavigation as true and ClearSelectionOnFinish as false. Its context
 * menu has a "pan" item, which raises PanSelected for subscribers, and a "done" item, which ends
 * the tool just as Escape does.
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
  /// Summary description for ZoomRealtimeTool.
  /// </summary>
  public class ZoomRealtimeTool : DrawingToolBase
  {
    #region Public Interface  ***********************************************>>

    // *** Constructors 
    public ZoomRealtimeTool(string name) : base(name){}
    // *** Public Properties
    public override bool IsNavigation
    {
      // Returns true, which marks this tool as a navigation tool for its callers.
      get { return true; }
    }
    public override bool ClearSelectionOnFinish
    {
      // Returns false, so finishing a zoom does not ask for the selection to be cleared.
      get { return false; }
    }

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
          // Only the completed event is subscribed here, so finishing a zoom drag leads to
          // Handle_InteractionCompleted.
          IDrawingInteraction interaction =
            new ZoomRealtimeDrawingInteraction(drawingControl, new Point(e.X, e.Y));
          interaction.InteractionCompleted += Handle_InteractionCompleted;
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

      // The pan item's Tag is set, but HandleMenuItemPan_Click does not read it; that handler only
      // raises PanSelected.
      TaggedMenuItem menuItemPan = new TaggedMenuItem();
      menuItemPan.Text = TextManager.Current["pan"];
      menuItemPan.Tag = drawingControl;
      menuItemPan.Click += this.HandleMenuItemPan_Click;
      contextMenu.MenuItems.Add(menuItemPan);

      // Adds a separator.
      contextMenu.MenuItems.Add(new MenuItem("-"));

      TaggedMenuItem menuItemDone = new TaggedMenuItem();
      menuItemDone.Text = TextManager.Current["done"];
      menuItemDone.Tag = drawingControl;
      menuItemDone.Click += this.HandleMenuItemDone_Click;
      contextMenu.MenuItems.Add(menuItemDone);

      return contextMenu;
    }
    #endregion

    #region Public Properties    ********************************************>>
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
      get { return new CursorFactory().ZoomRealtime; }
    }
    #endregion ************************************************** Of Public Properties

    #region Protected Operations     ********************************************>>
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

    #region Drawing Interaction Handlers   ***********************************************>>
    void Handle_InteractionCompleted(object sender, DrawingInteractionEventArgs e)
    {
      // Records on the control the view state reached by the zoom. This is done directly rather
      // than through the virtual handler below.
      e.DrawingControl.PushZoomState();
    }
    void Handle_InteractionCancelled(object sender, DrawingInteractionEventArgs e)
    {
      e.DrawingControl.PushZoomState();
    }
    protected virtual void HandleZoomRealtimeInteractionCompleted(ZoomRealtimeDrawingInteraction zoomRealtimeInteraction, 
      DrawingInteractionEventArgs e)
    {
      e.DrawingControl.PushZoomState();
    }
    #endregion ************************************** Of Drawing Interaction Handlers

    #region Context Menu Item Handlers   ***********************************************>>
    void HandleMenuItemPan_Click(object sender, System.EventArgs e)
    {
      // No tool switching happens here; the handler only raises PanSelected for subscribers.
      OnPanSelected();
    }
    void HandleMenuItemDone_Click(Object sender, System.EventArgs e)
    {
      var menuItem = (TaggedMenuItem)sender;
      // This is a hard cast, so a Tag that is not an IDrawingControl throws InvalidCastException
      // here.
      var drawingControl = (IDrawingControl)menuItem.Tag;
      OnToolCompleted(drawingControl);
    }
    #endregion ************************************** Of Context Menu Item Handlers
    #endregion ************************************************* Of Protected Operations

    #region Public Events        ********************************************>>
    /// <summary>
    /// Raised when the "pan" context menu item is clicked, with this tool as sender and
    /// EventArgs.Empty.
    /// </summary>
    public event EventHandler PanSelected;
    #endregion ************************************************** Of Public Events

    #region Private Operations   ********************************************>>
    void OnPanSelected()
    {
      // The null check avoids a NullReferenceException when nothing has subscribed.
      if (PanSelected != null) PanSelected(this, EventArgs.Empty);
    }
    #endregion ************************************************* Of Private Operations
  }
}
