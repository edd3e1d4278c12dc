/*
 * Provides a navigation tool that moves the view by dragging. A left click starts a
 * PanDrawingInteraction, and when it completes, the control's current zoom state is pushed. The
 * tool reports IsNavigation as true and ClearSelectionOnFinish as false. Its context menu has a
 * "zoom" item, which raises ZoomSelected for subscribers, and a "done" item, which ends the tool
 * just as Escape does.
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
  /// Summary description for PanTool.
  /// </summary>
  public class PanTool : DrawingToolBase
  {
    #region Public Interface  ***********************************************>>

    // *** Constructors 
    public PanTool(string name) : base(name){}
    // *** Public Properties
    public override bool IsNavigation
		{
			// Returns true, which marks this tool as a navigation tool for its callers.
			get { return true; }
		}
    public override bool ClearSelectionOnFinish
    {
      // Returns false, so finishing a pan does not ask for the selection to be cleared.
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

          // Only the completed event is subscribed here. Finishing a drag therefore leads to
          // HandlePanInteractionCompleted.
          IDrawingInteraction interaction = new PanDrawingInteraction(drawingControl, new Point(e.X, e.Y));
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

      // The zoom item's Tag is set, but HandleMenuItemZoom_Click does not read it; that handler
      // only raises ZoomSelected.
      TaggedMenuItem menuItemZoom = new TaggedMenuItem();
      menuItemZoom.Text = TextManager.Current["zoom"];
      menuItemZoom.Tag = drawingControl;
      menuItemZoom.Click += this.HandleMenuItemZoom_Click;
      contextMenu.MenuItems.Add(menuItemZoom);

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
      get { return new CursorFactory().GrabHand; }
    }
    #endregion ************************************************** Of Public Properties

    #region Protected Operations  ********************************************>>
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
      // The sender is cast to PanDrawingInteraction and passed to a protected virtual handler,
      // which subclasses can override.
      HandlePanInteractionCompleted((PanDrawingInteraction)sender, e);
    }

    void Handle_InteractionCancelled(object sender, DrawingInteractionEventArgs e)
    {
      HandlePanInteractionCancelled((PanDrawingInteraction)sender, e);
    }

    protected virtual void HandlePanInteractionCompleted(PanDrawingInteraction panInteraction, 
      DrawingInteractionEventArgs e)
    {
      // Records on the control the view state reached by the pan.
      e.DrawingControl.PushZoomState();
    }

    protected virtual void HandlePanInteractionCancelled(PanDrawingInteraction panInteraction, 
      DrawingInteractionEventArgs e)
    {
      GeometryPoint offsetToStart = panInteraction.OffsetToStart;
      e.DrawingControl.Pan(offsetToStart.X, offsetToStart.Y, false);
    }
    #endregion ************************************** Of Drawing Interaction Handlers

    #region Context Menu Item Handlers   ***********************************************>>
    void HandleMenuItemDone_Click(Object sender, System.EventArgs e)
    {
      var menuItem = (TaggedMenuItem)sender;
      // This is a hard cast, so a Tag that is not an IDrawingControl throws InvalidCastException
      // here.
      var drawingControl = (IDrawingControl)menuItem.Tag;
      OnToolCompleted(drawingControl);
    }
    void HandleMenuItemZoom_Click(Object sender, System.EventArgs e)
    {
      OnZoomSelected();
    }
    #endregion ************************************ Of Context Menu Item Handlers
    #endregion ************************************************* Of Protected Operations

    #region Public Events        ********************************************>>
    /// <summary>
    /// Raised when the "zoom" context menu item is clicked, with this tool as sender and
    /// EventArgs.Empty.
    /// </summary>
    public event EventHandler ZoomSelected;
    #endregion *************************************************** Of Public Events

    #region Private Operations   ********************************************>>
    void OnZoomSelected()
    {
      // The null check avoids a NullReferenceException when nothing has subscribed.
      if (ZoomSelected != null) ZoomSelected(this, EventArgs.Empty);
    }
    #endregion ************************************************* Of Private Operations
  }
}
