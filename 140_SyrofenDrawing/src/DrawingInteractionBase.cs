using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
   /// <summary>
   /// Drawing interaction base
   /// </summary>
   public abstract class DrawingInteractionBase : IDrawingInteraction, IDrawingTool
   {
      #region Abstracts
      /// <summary>
      /// Called by inherited classes when the interaction needs to be drawn on the screen.
      /// </summary>
      /// <param name="drawingControl">drawingControl</param>
      /// <param name="startPoint">startPoint in device coordinates</param>
      /// <param name="stopPoint">stopPoint in device coordinates</param>
      protected abstract void DrawInteraction(IDrawingControl drawingControl, Point startPoint, Point stopPoint);

      /// <summary>
      /// Display name for this interaction
      /// </summary>
      public abstract string Name{get;}

      /// <summary>
      /// The cursor for the interaction
      /// </summary>
      public abstract System.Windows.Forms.Cursor Cursor{get;}
      #endregion

      #region Data
      #region Protected

      /// <summary>
      /// Event used to tell the drawing control when the cursor should change
      /// </summary>
      public event CursorChangedEventHandler CursorChanged;

      /// <summary>
      /// Stores the starting point
      /// </summary>
      protected Point m_startPoint;

      /// <summary>
      /// Stores the ending point.
      /// </summary>
      protected Point m_stopPoint;

      /// <summary>
      /// Geometry of the object created during the interaction.
      /// </summary>
      protected object m_geometry;

      /// <summary>
      /// Raised when the drawing interaction completes.
      /// </summary>
      public event DrawingInteractionEventHandler InteractionCompleted;

      /// <summary>
      /// Drawing control that is using this interaction
      /// </summary>
      protected IDrawingControl m_drawingControl;
      #endregion
      #region Private
      /// <summary>
      /// Saved from the constructor so PopInteraction gets the same restorable flag that
      /// PushInteraction was given.
      /// </summary>
      bool m_currentInteractionRestorable;
      /// <summary>
      /// Set only after the completion or cancellation steps have all run, so IsDone stays false
      /// while the event handlers are running.
      /// </summary>
      protected bool m_isDone;

      #endregion
      #region Events

      /// <summary>
      /// Raised when the drawing interaction is cancelled.
      /// </summary>
      public event DrawingInteractionEventHandler InteractionCancelled;
      #endregion

      #endregion
      #region Constructors

      #region Public
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="drawingControl">Drawing control that is using this interaction</param>
      /// <param name="startPoint">Starting point in device coordinates</param>
      public DrawingInteractionBase(IDrawingControl drawingControl, Point startPoint) : this(drawingControl, startPoint, false, false)
      {
      }

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="drawingControl">Drawing control that is the source of this interaction.</param>
      /// <param name="startPoint">Starting point in device coordinates</param>
      /// <param name="makeCurrentInteractionRestorable">Set to true to return to the current interaction on completion.</param>
      public DrawingInteractionBase(IDrawingControl drawingControl, Point startPoint, bool makeCurrentInteractionRestorable) : this(drawingControl, startPoint, makeCurrentInteractionRestorable, false)
      {
      }

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="drawingControl">Drawing control that is the source of this interaction.</param>
      /// <param name="startPoint">Starting point in device coordinates</param>
      /// <param name="makeCurrentInteractionRestorable">Set to true to allow this interaction to later be revived when using push/pop restore.</param>
      /// <param name="cancelCurrentInteraction">Set to true to cancel the current interaction that is
      /// on the stack before creating this one.</param>
      public DrawingInteractionBase(IDrawingControl drawingControl, Point startPoint, bool makeCurrentInteractionRestorable, bool cancelCurrentInteraction)
      {
         // StartPoint and StopPoint have to be set before PushInteraction, because pushing can
         // call back into this object.
         this.StartPoint = startPoint;
         // The int.MinValue X marks that nothing has been drawn yet, and DrawXorInteraction tests
         // for it.
         ResetStopPoint();
         // The control field is assigned only after the push, so any callback made during the push
         // sees m_drawingControl still null.
         drawingControl.PushInteraction(this, makeCurrentInteractionRestorable, cancelCurrentInteraction);
         m_drawingControl = drawingControl;
         m_currentInteractionRestorable = makeCurrentInteractionRestorable;
      }
      #endregion

      #endregion
      #region Methods
      #region Protected
      /// <summary>
      /// Property used to specify a starting point for the drawing interaction.
      /// </summary>
      protected Point StartPoint
      {
         get {return m_startPoint;}
         set {m_startPoint = value;}
      }

      /// <summary>
      /// Property used to specify an ending point for the drawing interaction.
      /// </summary>
      protected Point StopPoint
      {
         get {return m_stopPoint;}
         set {m_stopPoint = value;}
      }

      /// <summary>
      /// X = int.MinValue means no stop point yet. A real mouse position never has this X, so the
      /// first move always differs from it and triggers a draw.
      /// </summary>
      protected void ResetStopPoint()
      {
         StopPoint = new Point(int.MinValue, 0);
      }
      #endregion
      #region Private

      /// <summary>
      /// Calls OnInteractionCompleted.
      /// </summary>
      /// <param name="drawingControl">Drawing control that the interaction completed on.</param>
      /// <param name="e">Mouse event details.</param>
      protected void HandleInteractionCompleted(IDrawingControl drawingControl, MouseEventArgs e)
      {
         // The click position becomes the final stop point, so subclasses compute the geometry
         // from where the button went down and not from the last move.
         StopPoint = new Point(e.X, e.Y);
         DrawXorInteraction(drawingControl, StartPoint, StopPoint);
         // The geometry has to be built before the pop and the events, because
         // OnInteractionCompleted passes m_geometry to the handlers.
         HandleInteractionCompletedCore(drawingControl, e);
         drawingControl.PopInteraction(this, m_currentInteractionRestorable);
         // Cleanup clears the temporary polyline and redraws before the completed event fires, so
         // handlers see a canvas without the rubber band.
         CleanupInteraction(drawingControl);
         // The return value, which says whether a handler cancelled, is ignored here. The
         // interaction has already been popped by this point.
         OnInteractionCompleted(drawingControl);
         m_isDone = true;
      }

      /// <summary>
      /// Core method for doing any additional cleanup specific to an interaction.
      /// </summary>
      /// <param name="drawingControl">Drawing control this interaction was drawn on.</param>
      /// <param name="e">Mouse event details.</param>
      protected virtual void HandleInteractionCompletedCore(IDrawingControl drawingControl, MouseEventArgs e)
      {
      }

      /// <summary>
      /// Handle the interaction being cancelled.
      /// </summary>
      /// <param name="drawingControl">The drawing control.</param>
      protected void HandleInteractionCancelled(IDrawingControl drawingControl)
      {
         // Resets any selection drag offset and hides the selection rectangle, so a cancelled drag
         // leaves no moved or outlined selection behind.
         drawingControl.SelectionOffset = GeometryPoint.Empty;
         drawingControl.SelectionRectangleVisible = false;
         // Uses the last move position. If the mouse never moved, StopPoint still holds the
         // int.MinValue marker and no redraw happens.
         DrawXorInteraction(drawingControl, StartPoint, StopPoint);
         HandleInteractionCancelledCore(drawingControl);
         drawingControl.PopInteraction(this, m_currentInteractionRestorable);
         CleanupInteraction(drawingControl);
         OnInteractionCancelled(drawingControl);
         m_isDone = true;
      }

      /// <summary>
      /// Core method for doing any additional cleanup specific to an interaction.
      /// </summary>
      /// <param name="drawingControl">Drawing control this interaction was drawn on.</param>
      protected virtual void HandleInteractionCancelledCore(IDrawingControl drawingControl)
      {
      }

      /// <summary>
      /// Core method for cleaning up the interaction.  Subclasses can override this to provide additional cleanup.
      /// </summary>
      /// <param name="drawingControl">Drawing control this interaction was drawn on.</param>
      protected virtual void CleanupInteraction(IDrawingControl drawingControl)
      {
         // Setting this to null stops the control from drawing the rubber band on the Restore that
         // follows.
         drawingControl.TemporaryPolylinePoints = null;
         drawingControl.Restore();
      }

      /// <summary>
      /// Function used to raise the DrawIntection event.
      /// </summary>
      /// <param name="drawingControl">DrawingControl to pass to the event</param>
      /// <returns>Boolean, return false to cancel completing the interaction.</returns>
      protected virtual bool OnInteractionCompleted(IDrawingControl drawingControl)
      {
         if(null != InteractionCompleted)
         {
            // If not cancelled
            DrawingInteractionEventArgs e = NewDrawingInteractionEventArgs(drawingControl, m_geometry);
            // Handlers run one after another in subscription order. A handler that sets Cancelled
            // makes this method return false.
            InteractionCompleted(this,e);
            return (!e.Cancelled);
         }
         // With no subscribers the completion counts as accepted.
         return true;
      }

      /// <summary>
      /// Function used to raise the DrawIntection event.
      /// </summary>
      /// <param name="drawingControl">DrawingControl to pass to the event</param>
      protected virtual void OnInteractionCancelled(IDrawingControl drawingControl)
      {
         OnInteractionCancelled(drawingControl, null);
      }

      /// <summary>
      /// Create a new DrawingInteractionEvent args.
      /// </summary>
      /// <param name="drawingControl">Drawing control</param>
      /// <param name="geometry">Geometry</param>
      /// <returns>DrawingInteractionEventArgs for this drawinginteraction</returns>
      protected virtual DrawingInteractionEventArgs NewDrawingInteractionEventArgs(IDrawingControl drawingControl, object geometry)
      {
         // Subclasses override this to pass extra data to both the completed and cancelled events.
         return new DrawingInteractionEventArgs(drawingControl, geometry);
      }

      /// <summary>
      /// Function used to raise the DrawInteraction event.
      /// </summary>
      /// <param name="drawingControl">DrawingControl to pass to the event.</param>
      /// <param name="geometry">Optional parameter of type object to pass in the event args.</param>
      protected void OnInteractionCancelled(IDrawingControl drawingControl, object geometry)
      {
         if(null != InteractionCancelled)
         {
            InteractionCancelled(this, NewDrawingInteractionEventArgs(drawingControl, geometry));
         }
      }

      /// <summary>
      /// Notification that the cursor has changed externally.
      /// </summary>
      protected virtual void OnCursorChanged()
      {
         // If someone is listening, notify them that the cursor has changed.
         if(null != CursorChanged)
         {
            CursorChanged(this,new CursorChangedEventArgs(Cursor));
         }
      }

      /// <summary>
      /// Utility function for drawing a run line during an interaction.
      /// </summary>
      /// <param name="drawingControl">DrawingControl to draw on.</param>
      /// <param name="startPoint">Point to start the run line.</param>
      /// <param name="stopPoint">Point to stop the run line.</param>
      protected virtual void DrawXorInteraction(IDrawingControl drawingControl, Point startPoint, Point stopPoint)
      {
         // Redraws only when something may have been drawn, meaning a stop point has been set.
         if (StopPoint.X != int.MinValue)
         {
            drawingControl.Restore();
         }
      }
      #endregion
      #region Public
      /// <summary>
      /// Pushes this interaction back onto the drawing control it was created for.
      /// </summary>
      public void RestoreInteraction()
      {
         // Pushes without the restorable or cancel flags, so the control uses its own defaults for
         // those.
         m_drawingControl.PushInteraction(this);
      }
      #endregion
      #endregion

      #region IDrawingInteraction Members
      #region Events
      #endregion
      #region Properties
      /// <summary>
      /// Returns true if the drawing interaction is complete.
      /// </summary>
      public bool IsDone
      {
         get {return m_isDone;}
      }
      #endregion
      #region Public

      /// <summary>
      /// Cancels the current drawing interaction.
      /// </summary>
      public void CancelInteraction(IDrawingControl drawingControl)
      {
         HandleInteractionCancelled(drawingControl);
      }
      #endregion
      #endregion

      #region IDrawingTool Members
      #region Properties
      /// <summary>
      /// Some drawing tools don't want the selection to be cleared when they finish.
      /// </summary>
      public virtual bool ClearSelectionOnFinish
      {
         get {return true;}
      }

      /// <summary>
      /// Indicates whether this tool is a navigation tool.
      /// </summary>
      public virtual bool IsNavigation
      {
         get {return false;}
      }
      #endregion
      #region Public
      /// <summary>
      /// Process a keydown event during this interaction.  Will be called for all registered drawing tools.
      /// </summary>
      /// <param name="drawingControl">The drawing control.</param>
      /// <param name="e">Key event data.</param>
      public virtual void HandleKeyDown(IDrawingControl drawingControl, KeyEventArgs e)
      {
         switch(e.KeyCode)
         {
            case Keys.Escape:
               // Runs for every registered tool and not only the active one. That means Escape
               // cancels this interaction even while it is inactive.
               CancelInteraction(drawingControl);
               break;
         }
      }

      /// <summary>
      /// Called each time the interaction becomes active.
      /// </summary>
      public virtual void Activate()
      {
      }

      /// <summary>
      /// Called each time the interaction becomes inactive.
      /// </summary>
      public virtual void Deactivate()
      {
      }

      /// <summary>
      /// Method called when the mouse is downed on the drawing control.
      /// </summary>
      /// <param name="drawingControl">DrawingControl.</param>
      /// <param name="e">Mouse event args.</param>
      /// <param name="modifierKeys">Modifier keys down while this event occurred.</param>
      public virtual void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
      {
         // A left-button down ends the interaction at the click point. The right button is left
         // alone so that it can open the context menu.
         switch(e.Button)
         {
            case MouseButtons.Left:
               HandleInteractionCompleted(drawingControl, e);
               break;
            case MouseButtons.Right:
               break;
         }
      }

      /// <summary>
      /// Called by the drawing control when the mouse is moved across the drawingcontrol.
      /// </summary>
      /// <param name="drawingControl">DrawingControl.</param>
      /// <param name="e">Mouse event args.</param>
      /// <param name="modifierKeys">Modifier keys down while this event occurred.</param>
      public virtual void HandleMouseMove(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
      {
         Point rawStopPoint = new Point(e.X, e.Y);
         // Skips the redraw when the mouse reports the same position again.
         if (StopPoint != rawStopPoint)
         {
            StopPoint = rawStopPoint;
            DrawInteraction(drawingControl, StartPoint, StopPoint);
         }
      }

      /// <summary>
      /// Called by the drawing control when the mouse is released over the drawingcontrol.
      /// </summary>
      /// <param name="drawingControl">DrawingControl.</param>
      /// <param name="e">Mouse event args.</param>
      /// <param name="modifierKeys">Modifier keys down while this event occurred.</param>
      public virtual void HandleMouseUp(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
      {
         switch(e.Button)
         {
            case MouseButtons.Left:
               break;
            case MouseButtons.Right:
               break;
         }
      }

      /// <summary>
      /// Initiates display of the drawing control's context menu in response to a notification that the user requested a drawing tool context menu display event.
      /// </summary>
      /// <param name="drawingControl">Drawing control requesting the context menu display.</param>
      /// <param name="e">Mouse event args.</param>
      public void HandleMenuRequest(IDrawingControl drawingControl, MouseEventArgs e)
      {
         // A null result clears the control's context menu, so no menu is shown for this tool.
         ContextMenu toolContextMenu = GetContextMenu(drawingControl, e);
         ((Control)drawingControl).ContextMenu = toolContextMenu;
      }

      /// <summary>
      /// Method for getting the context menu for the currently active tool.
      /// </summary>
      /// <param name="drawingControl">DrawingControl.</param>
      /// <param name="e">Mouse event args.</param>
      /// <returns>Tool context menu if this tool implements a custom context menu or null otherwise.</returns>
      public virtual ContextMenu GetContextMenu(IDrawingControl drawingControl, MouseEventArgs e)
      {
         return null;
      }

      /// <summary>
      /// Returns the cursor for this drawing interaction.
      /// </summary>
      /// <returns>Cursor</returns>
      public virtual Cursor GetCursor()
      {
         return Cursor;
      }

      #endregion
      #region Protected
      #endregion

      #endregion

      #region IDrawingTool Members

      /// <summary>
      /// Used to notify registered drawing tools of changes in a drawing's coordinate offset.
      /// </summary>
      public virtual void HandleDrawingOffsetChanged(IDrawing drawing, DrawingOffsetChangedEventArgs e)
      {
      }

      #endregion
      #region OffsetChanged methods
      #region Protected
      #region Point Methods
      /// <summary>
      /// Convenience method for updating a point to offset to reflect a new drawing offset.
      /// </summary>
      /// <param name="point">Point to change.</param>
      /// <param name="drawing">The drawing the drawing offset change occured on.  This allows
      /// calling the method during undo and redo actions.
      /// Optional argument you can pass the old drawing.</param>
      /// <param name="oldDrawingOffset">Old drawing offset.</param>
      /// <param name="newDrawingOffset">New drawing offset.</param>
      /// <returns>Updated point if geometry is not null.</returns>
      protected GeometryPoint UpdateCoordinateToNewDrawingOffset(GeometryPoint point, IDrawing drawing, GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
      {
         // With no drawing there is nothing to convert against, and the point is returned
         // unchanged.
         if (null == drawing)
         {
            return point;
         }
         // Converts to physical coordinates using the old offset, then back to world coordinates
         // using the new one. Physical positions stay fixed while the world values shift by the
         // change in offset.
         point = drawing.ConvertWorldToPhysicalCoordinate(point, oldDrawingOffset);
         point = drawing.ConvertPhysicalToWorldCoordinate(point, newDrawingOffset);
         return point;
      }

      /// <summary>
      /// Convenience method for updating points to offset to reflect a new drawing offset.
      /// </summary>
      /// <param name="points">Points to change.</param>
      /// <param name="drawing">The drawing the drawing offset change occured on.
      /// Optional argument you can pass the old drawing.</param>
      /// <param name="oldDrawingOffset">Old drawing offset.</param>
      /// <param name="newDrawingOffset">New drawing offset.</param>
      /// <returns>Updated points if geometry is not null.</returns>
      protected GeometryPoint[] UpdateCoordinatesToNewDrawingOffset(GeometryPoint[] points, IDrawing drawing, GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
      {
         if (null == points)
         {
            return null;
         }
         if (null == drawing)
         {
            return points;
         }
         // Both converters work on the whole array. Whether the input array is modified or a new
         // one is returned depends on IDrawing.
         points = drawing.ConvertWorldToPhysicalCoordinates(points, oldDrawingOffset);
         points = drawing.ConvertPhysicalToWorldCoordinates(points, newDrawingOffset);
         return points;
      }

      /// <summary>
      /// Convenience method for updating points to offset to reflect a new drawing offset.
      /// </summary>
      /// <param name="points">Points to change.</param>
      /// <param name="drawing">The drawing the drawing offset change occured on.
      /// Optional argument you can pass the old drawing.</param>
      /// <param name="oldDrawingOffset">Old drawing offset.</param>
      /// <param name="newDrawingOffset">New drawing offset.</param>
      /// <returns>Updated points if geometry is not null.</returns>
      protected ArrayList UpdateCoordinatesToNewDrawingOffset(ArrayList points, IDrawing drawing, GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
      {
         if (null == points)
         {
            return null;
         }
         if (null == drawing)
         {
            return points;
         }
         // Builds a new list, so the caller's list is left unchanged.
         ArrayList updatedPoints = new ArrayList(points.Count);
         for (int i = 0; i < points.Count; i++)
         {
            updatedPoints.Add(UpdateCoordinateToNewDrawingOffset((GeometryPoint)points[i], drawing, oldDrawingOffset, newDrawingOffset));
         }
         return updatedPoints;
      }
      #endregion
      #region Rectangle Methods
      /// <summary>
      /// Convenience method for updating a rectangle to reflect the new drawing offset.
      /// </summary>
      /// <param name="rectangle">The rectangle.</param>
      /// <param name="drawing">The drawing the drawing offset change occured on.
      /// Optional argument you can pass the old drawing.</param>
      /// <param name="oldDrawingOffset">Old drawing offset.</param>
      /// <param name="newDrawingOffset">New drawing offset.</param>
      /// <returns>Updated rectangle if geometry is not null.</returns>
      protected GeometryRectangle UpdateRectangleToNewDrawingOffset(GeometryRectangle rectangle, IDrawing drawing, GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
      {
         if (null == drawing)
         {
            return rectangle;
         }
         // Only the corner at X, Y is converted. Width and height carry over unchanged, so this
         // assumes the conversion only translates and does not scale.
         GeometryPoint newPoint = UpdateCoordinateToNewDrawingOffset(new GeometryPoint(rectangle.X, rectangle.Y), drawing, oldDrawingOffset, newDrawingOffset);
         rectangle = new GeometryRectangle(newPoint.X, newPoint.Y, rectangle.Width, rectangle.Height);
         return rectangle;
      }
      #endregion
      #endregion
      #endregion
   }   
}
