namespace Syrofen.Drawing.Domain {

   using System;
   using System.Collections;
   using System.Drawing;
   using System.Windows.Forms;

   using Syrofen.Drawing.Tools;
   using Syrofen.Framework.Windows.Forms.Components;
   using Syrofen.Mapping.Support;
   using Syrofen.Support.Support;

   /// <summary>
   /// 	<para>A composite drawing tool that is capable of creating links between two node elements. One the first click it creates 
   /// or selects the node on which the link starts. It then provides a conituous drawing motion to get a polyline. When a 
   /// second click occurs it creates or selects the node on which the link ends.</para>
   /// </summary>
   public class LayoutTool : DrawingToolBase {

      /// <summary> The element type ID of pipe links. </summary>
      private const int PIPE_ELEMENT_TYPE_ID = 24;

      /// <summary> The element type ID of junction nodes. </summary>
      private const int JUNCTION_ELEMENT_TYPE_ID = 26;

      #region Member Fields 

      /// <summary> The index for tracking which NodeTool to use.  </summary>
      protected int m_nodeToolIndex;

      /// <summary> Whether creating links that start or link end.  </summary>
      protected StartOrStop m_linkStartOrStop;

      /// <summary> Whether a polyline drawing interaction has been started. </summary>
      protected bool m_interactionStarted;

      /// <summary> The list of LinkTools passed in during construction. Must have at least one item. </summary>
      protected IList m_linkTools;

      /// <summary> The index for tracking which LinkTool to use.  </summary>
      protected int m_linkToolIndex;

      /// <summary> The instance of LinkDrawingInteraction in use when interacting.  </summary>
      protected LinkDrawingInteraction m_linkDrawingInteraction;

      /// <summary> Maps a LinkTool's index to a list of NodeTools that are valid for link start placement. </summary>
      protected IDictionary m_linkToolToStartElementToolsMap;

      /// <summary> Maps a LinkTool's index to a list of NodeTools that are valid for link stop placement. </summary>
      protected IDictionary m_linkToolToStopElementToolsMap;

      /// <summary> The last link identifier created in Handle_InteractionCompleted(). Stored to smooth chained link creation. </summary>
      protected ElementIdentifier m_linkIdentifier;

      /// <summary> The starting node identifier of a new link. Stored to smooth chained link creation. </summary>
      protected ElementIdentifier m_startIdentifier;

      /// <summary> The stopping node identifier of a new link. Stored to smooth chained link creation. </summary>
      protected ElementIdentifier m_stopIdentifier;

      /// <summary> The list of link points to use across interaction completed events. </summary>
      protected IList m_tempLinkPoints;

      /// <summary> The world space point at which the current link starts. </summary>
      protected GeometryPoint m_startWorldPoint = GeometryPoint.Empty;

      /// <summary> The world space point currently being resolved to a link end element. </summary>
      protected GeometryPoint m_workingPoint = GeometryPoint.Empty;

      /// <summary> The instance of IDomainManager to use when creating and removing elements. </summary>
      private IDomainManager m_domainManager;

      #endregion

      #region Construction

      /// <summary>
      /// Initializes a new instance of the LayoutTool class.
      /// </summary>
      public LayoutTool(string name, IList linkTools, IDictionary linkToolToNodeToolsMap, IDomainManager domainManager) : this(name, linkTools, linkToolToNodeToolsMap, domainManager, string.Empty) { }

      /// <summary>
      /// Initializes a new instance of the LayoutTool class.
      /// </summary>
      public LayoutTool(string name, IList linkTools, IDictionary linkToolToNodeToolsMap, IDomainManager domainManager, string applicationLabel) : this(name, linkTools, linkToolToNodeToolsMap, linkToolToNodeToolsMap, domainManager, applicationLabel) { }

      /// <summary>
      /// Initializes a new instance of the LayoutTool class.
      /// </summary>
      public LayoutTool(string name, IList linkTools, IDictionary linkToolToStartElementToolsMap, IDictionary linkToolToStopElementToolsMap, IDomainManager domainManager, string applicationLabel) : base(name, applicationLabel) {
         // linkTools must hold at least one LinkTool; LinkTool and LinkEndTool index it with
         // m_linkToolIndex and never check for an empty list.
         m_linkTools = linkTools;
         // When one map is given, the shorter constructors pass it for both start and stop, so
         // both ends offer the same node tools. Each map is keyed by the LinkTool object, not its
         // index, and each value must be an ArrayList.
         m_linkToolToStartElementToolsMap = linkToolToStartElementToolsMap;
         m_linkToolToStopElementToolsMap = linkToolToStopElementToolsMap;

         m_domainManager = domainManager;
      }

      #endregion

      /// <summary>
      /// Called when this tool becomes active.
      /// </summary>
      public override void Activate() {
         base.Activate();

         // Every activation starts at the first end tool for a link start, leaving bend mode (-1)
         // if it was on.
         m_nodeToolIndex = 0;
         m_linkStartOrStop = StartOrStop.Start;
      }

      /// <summary> 
      /// Activates the specified Link tool.
      /// </summary>
      public void ActivateLinkTool(string name) {
         for (int i = 0; i < m_linkTools.Count; i++) {
            LinkTool tool = (LinkTool)m_linkTools[i];
            if (name == tool.Name) {
               m_linkToolIndex = i;
               // Only a positive index is reset; -1 (bend mode) survives a change of link tool.
               if (m_nodeToolIndex > 0) {
                  m_nodeToolIndex = 0;
               }
               m_linkStartOrStop = StartOrStop.Start;
               // The cursor depends on the current link tool and end tool, so it is refreshed
               // after either changes.
               OnCursorChanged();
               break;
            }
         }
      }

      /// <summary>
      /// Called when all selected non-domain elements, and domain elements, of the same type need to be removed.
      /// </summary>
      protected override void RemoveSelection(IDrawingControl drawingControl, IDrawing drawing) {
         DomainManagerHelperLibrary.RemoveSelection(drawingControl, drawing, m_domainManager);
      }

      /// <summary>
      /// Called to determine if the drawing point during a drawing interaction represents a drawable 
      /// node and creates a new node if necessary.
      /// </summary>
      protected virtual ElementIdentifier GetLinkEndElement(IDrawingControl drawingControl, ref GeometryPoint worldPoint) {
         return GetLinkEndElement(drawingControl, ref worldPoint, null);
      }

      /// <summary>
      /// Called to determine if the drawing point during a drawing interaction represents a drawable 
      /// node and creates a new one if necessary.
      /// </summary>
      protected virtual ElementIdentifier GetLinkEndElement(IDrawingControl drawingControl, ref GeometryPoint worldPoint, ElementIdentifier existingNode) {
         ElementIdentifier existing = null;
         // In bend mode both nodes and polygons may be snapped to, whatever the current end tool
         // is.
         if (IsInBendMode || this.LinkEndTool is NodeTool) {
            // worldPoint is passed by ref, so a hit moves it onto the found node, and callers read
            // the moved point back.
            existing = drawingControl.FindNode(ref worldPoint, true);
         }
         if (existing == null) {
            if (IsInBendMode || this.LinkEndTool is PolygonElementTool) {
               // Polygons are tried only when no node was found, so a node wins where both lie
               // under the point.
               existing = drawingControl.FindPolygon(ref worldPoint);
            }
         }

         if (existing != null) {
            // A found element is reused unless it is the same one the link started on, which stops
            // a link from starting and ending on one element.
            if (existingNode == null ||
               existing.ElementTypeID != existingNode.ElementTypeID ||
               existing.ID != existingNode.ID) {

               return existing;
            }
         }

         //  determine if node morphing is allowed
         Boolean noMorph = (existing != null && existingNode != null && existing.ID == existingNode.ID);

         int id = 0;
         if (this.LinkEndTool is NodeTool) {
            NodeTool tool = (NodeTool)this.LinkEndTool;
            id = CreateNodeWithTool(tool, drawingControl, worldPoint, noMorph);
            // Reached also in bend mode when nothing was hit, so a node is still created with the
            // first end tool.
            return new ElementIdentifier(tool.ElementTypeID, id);
         }

         if (this.LinkEndTool is PolygonElementTool) {
            PolygonElementTool tool = (PolygonElementTool)this.LinkEndTool;
            id = ((PolygonElementTool)this.LinkEndTool).CreatePolygonElement(drawingControl, worldPoint);
            return new ElementIdentifier(tool.ElementTypeID, id);
         }

         // End tool lists may hold only NodeTool or PolygonElementTool instances.
         throw new NotSupportedException("Unknown link end type");
      }

      /// <summary>
      /// Called by the drawing control to construct a new context menu for the drawing control.
      /// </summary>
      public override ContextMenu GetContextMenu(IDrawingControl drawingControl, MouseEventArgs e) {
         ContextMenu contextMenu = new ContextMenu();

         // finish
         TaggedMenuItem menuItem;

         // Done and its separator are left out while a link is being drawn, so that state ends
         // only by cancelling or completing.
         if (!m_interactionStarted) {
            menuItem = new TaggedMenuItem();
            menuItem.Text = TextManager.Current["done"];
            menuItem.Tag = drawingControl;
            menuItem.Click += HandleMenuItemDone_Click;
            contextMenu.MenuItems.Add(menuItem);

            menuItem = new TaggedMenuItem();
            menuItem.Text = "-";
            contextMenu.MenuItems.Add(menuItem);
         }

         // link section
         if (m_linkTools.Count > 1) {
            for (int i = 0; i < m_linkTools.Count; i++) {
               IDrawingTool tool = (IDrawingTool)m_linkTools[i];
               menuItem = new TaggedMenuItem();
               // Tag holds the list index that HandleLinkToolMenuItem_Click casts back to int.
               menuItem.Tag = i;
               menuItem.Text = TextManager.Current[tool.Name];
               menuItem.Click += HandleLinkToolMenuItem_Click;
               menuItem.RadioCheck = true;
               menuItem.Checked = (m_linkToolIndex == i);
               contextMenu.MenuItems.Add(menuItem);
            }
            
            menuItem = new TaggedMenuItem();
            menuItem.Text = "-";
            contextMenu.MenuItems.Add(menuItem);
         }

         // node section
         if (m_interactionStarted) {
            menuItem = new TaggedMenuItem();
            // Tag -1 is the bend mode value of m_nodeToolIndex, which IsInBendMode tests.
            menuItem.Tag = -1;
            menuItem.Text = TextManager.Current["bend"];
            menuItem.Click += HandleNodeToolMenuItem_Click;
            menuItem.RadioCheck = true;
            menuItem.Checked = IsInBendMode;
            contextMenu.MenuItems.Add(menuItem);

            menuItem = new TaggedMenuItem();
            menuItem.Text = "-";
            contextMenu.MenuItems.Add(menuItem);
         }

         // The end tools listed follow whether the next click starts or stops a link, so they
         // match what LinkEndTool will pick.
         IDictionary linkEndToolsMap = (m_linkStartOrStop == StartOrStop.Start) ? m_linkToolToStartElementToolsMap : m_linkToolToStopElementToolsMap;
         ArrayList linkTools = (ArrayList)linkEndToolsMap[m_linkTools[m_linkToolIndex]];

         for (int i=0; i < linkTools.Count; i++) {
            IDrawingTool tool = (IDrawingTool)linkTools[i];
            menuItem = new TaggedMenuItem();
            // Tag is an index into the same list LinkEndTool indexes, so these indexes must stay
            // in step.
            menuItem.Tag = i;
            menuItem.Text = TextManager.Current[tool.Name];
            menuItem.Click += HandleNodeToolMenuItem_Click;
            menuItem.RadioCheck = true;
            menuItem.Checked = (m_nodeToolIndex == i);
            contextMenu.MenuItems.Add(menuItem);
         }

         return contextMenu;
      }

      /// <summary>
      /// Called when the mouse has been pressed.
      /// </summary>
      public override void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys) {

         switch (e.Button) {
            case MouseButtons.Left:
               drawingControl.SuspendDrawing();

               // Device coordinates are converted once here; the link keeps world coordinates from
               // then on.
               GeometryPoint worldPoint = drawingControl.DeviceToWorld(new GeometryPoint(e.X, e.Y));

               try {
                  m_workingPoint = worldPoint;
                  // Set to Start before resolving so LinkEndTool reads the start map, then to Stop
                  // so the cursor and menu show end tools for the link end.
                  m_linkStartOrStop = StartOrStop.Start;
                  // Passes m_workingPoint by ref so a snap to an existing node moves the point;
                  // HandleDrawingOffsetChanged can shift it in the meantime.
                  m_startIdentifier = GetLinkEndElement(drawingControl, ref m_workingPoint);
                  m_linkStartOrStop = StartOrStop.Stop;

                  worldPoint = m_workingPoint;

                  // An ID of 0 means nothing was found or created, so no link drawing begins.
                  if (m_startIdentifier.ID == 0) {
                     drawingControl.ResumeDrawing(true);
                     return;
                  }

                  // For pipes from a non-junction start, this switches the end tool to junctions
                  // before the cursor is refreshed below.
                  NodeLayoutPostProcessing();
               } catch (Exception exc) {
                  // Exceptions from resolving or creating the start node are shown as a warning
                  // and the click is ignored, with drawing resumed.
                  Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(exc.Message, this.ApplicationLabel);
                  drawingControl.ResumeDrawing(true);
                  return;
               }

               // The snapped point, not the raw click, becomes the link's first vertex.
               m_startWorldPoint = worldPoint;

               // translate the drawing space point into the device space point
               GeometryPoint deviceStartPoint = drawingControl.WorldToDevice(worldPoint);

               // The interaction starts at the snapped point put back into device space, so the
               // rubber band leaves the node and not the raw click. The cast truncates fractions.
               IDrawingInteraction interaction = NewDrawingInteraction(drawingControl, new Point((int)deviceStartPoint.X, (int)deviceStartPoint.Y));
               interaction.InteractionCompleted += Handle_InteractionCompleted;
               interaction.InteractionCancelled += Handle_InteractionCancelled;
               ((PolylineDrawingInteraction)interaction).InteractionDone += Handle_InteractionDone;

               OnCursorChanged();

               // The start node is selected so the user sees which element the link will start on.
               drawingControl.SelectElement(m_startIdentifier.ElementTypeID, m_startIdentifier.ID, true);
               drawingControl.ResumeDrawing(true);
               break;
            default:
               // Other buttons, such as right click for the context menu, go to the base class.
               base.HandleMouseDown(drawingControl, e, modifierKeys);
               break;
         }
      }

      /// <summary>
      /// Called when a key has been pressed.
      /// </summary>
      public override void HandleKeyDown(IDrawingControl drawingControl, KeyEventArgs e) {
         switch (e.KeyCode) {
            case Keys.Escape:
               // Escape ends the whole tool even while a link is being drawn.
               OnToolCompleted(drawingControl);
               break;
            default:
               base.HandleKeyDown(drawingControl, e);
               break;
         }
      }

      /// <summary>
      /// Called immediately after the drawing control changes to a new drawing offset.
      /// </summary>
      public override void HandleDrawingOffsetChanged(IDrawing drawing, DrawingOffsetChangedEventArgs e) {
         base.HandleDrawingOffsetChanged(drawing, e);

         // Stored world points are moved to the new drawing offset so the link start, the point
         // being resolved and the pending vertices stay in place.
         m_startWorldPoint = UpdateCoordinateToNewDrawingOffset(m_startWorldPoint, drawing, e.OldDrawingOffset, e.NewDrawingOffset);
         m_workingPoint = UpdateCoordinateToNewDrawingOffset(m_workingPoint, drawing, e.OldDrawingOffset, e.NewDrawingOffset);

         if (m_tempLinkPoints != null) {
            for (int i = 0; i < m_tempLinkPoints.Count; i++) {
               m_tempLinkPoints[i] = UpdateCoordinateToNewDrawingOffset((GeometryPoint)m_tempLinkPoints[i], drawing, e.OldDrawingOffset, e.NewDrawingOffset);
            }
         }
      }

      /// <summary> 
      /// When laying out pipes from a start node that is not a junction, switches the node tool to the 
      /// junction tool. 
      /// </summary>
      protected virtual void NodeLayoutPostProcessing() { 
         // 24 and 27 are the fixed pipe and junction type IDs set at the top of this class.
         if ((this.LinkTool.ElementTypeID == PIPE_ELEMENT_TYPE_ID) &&
             (m_startIdentifier.ElementTypeID != JUNCTION_ELEMENT_TYPE_ID)) {
            // Does nothing if the current end tool list has no junction tool; it also assumes
            // every entry is a NodeTool.
            SetNodeToolIndex(JUNCTION_ELEMENT_TYPE_ID);
         }
      }

      /// <summary>
      /// Called when creating a node to link to.
      /// </summary>
      protected virtual int CreateNodeWithTool(NodeTool nodeTool, IDrawingControl drawingControl, GeometryPoint worldPoint, bool noMorph) {
         // The link type is passed so the node tool can create a node suited to it.
         return nodeTool.CreateNode(drawingControl, worldPoint, noMorph, this.LinkTool.ElementTypeID);
      }

      /// <summary>
      /// Called to create a new link drawing interaction for drawing.
      /// </summary>
      protected virtual IDrawingInteraction NewDrawingInteraction(IDrawingControl drawingControl, Point point) {
         // Set before the interaction exists; GetContextMenu and CancelInteraction read it to tell
         // drawing from idle.
         m_interactionStarted = true;

         m_linkDrawingInteraction = new LinkDrawingInteraction(drawingControl, point, this);
         // The new interaction takes on the bend mode chosen from the menu before the click.
         m_linkDrawingInteraction.BendMode = IsInBendMode;
         return m_linkDrawingInteraction;
      }

      /// <summary>
      /// Called when the Done menu item is selected.
      /// </summary>
      protected virtual void HandleMenuItemDone_Click(object sender, EventArgs e) {
			IDrawingControl drawingControl = ((TaggedMenuItem)sender).Tag as IDrawingControl;

         OnToolCompleted(drawingControl);
      }

      /// <summary>
      /// Finalizes the tool.
      /// </summary>
      protected virtual void OnToolCompleted(IDrawingControl drawingControl) {
         drawingControl.OnToolCompleted(this);

         // After the tool ends, the last start node, which after chaining is the last end node,
         // stays selected.
         if (m_startIdentifier != null) {
            drawingControl.SelectElement(m_startIdentifier.ElementTypeID, m_startIdentifier.ID, true);
         }
      }

      /// <summary>
      /// Called when the drawing interaction has been cancelled.
      /// </summary>
      protected virtual void Handle_InteractionCancelled(object sender, DrawingInteractionEventArgs e) {
         // m_locked keeps the nested cancel raised by CancelInteraction from running this handler
         // twice.
         if (!m_locked) {
            m_locked = true;
            try {
               // A cancel resets the end tool to the first one and leaves bend mode.
               m_nodeToolIndex = 0;
               m_linkStartOrStop = StartOrStop.Start;
               OnCursorChanged();

               // The tool is not ended when the cancel came from CancelInteraction
               // (m_interactionCancelled), nor when the palette is sticky or Shift is held.
               if (!e.DrawingControl.StickyToolPalette && ((e.DrawingControl.ModifierKeys & Keys.Shift) == 0) && !m_interactionCancelled) {
                  e.DrawingControl.OnToolCompleted(this);
               }

               m_linkDrawingInteraction = null;
               m_interactionStarted = false;

               if (m_startIdentifier != null) {
                  e.DrawingControl.SelectElement(m_startIdentifier.ElementTypeID, m_startIdentifier.ID, true);
               }
            } finally {
               m_locked = false;
            }
         }
      }

      /// <summary>
      /// Called when the drawing interaction has been done.
      /// </summary>
      protected virtual void Handle_InteractionDone(object sender, EventArgs e) {
         // Clears only the drawing flag; the stored identifiers are kept for the next chained
         // link.
         m_interactionStarted = false;
      }

      /// <summary>
      /// Called when the drawing interaction has been completed.
      /// </summary>
      protected virtual void Handle_InteractionCompleted(object sender, DrawingInteractionEventArgs e) {
         e.DrawingControl.SuspendDrawing();

         m_tempLinkPoints = (IList)e.Geometry;

         // The last vertex is the end click; it is resolved to an end element and may snap onto an
         // existing one.
         GeometryPoint worldPoint = (GeometryPoint)m_tempLinkPoints[m_tempLinkPoints.Count-1];
         try {
            m_workingPoint = worldPoint;
            // Stop during resolution so LinkEndTool reads the stop map, then Start again for the
            // next chained link.
            m_linkStartOrStop = StartOrStop.Stop;
            // The start element is passed so a click back on it makes a new node instead of a link
            // to itself.
            m_stopIdentifier = GetLinkEndElement(e.DrawingControl, ref m_workingPoint, m_startIdentifier);
            m_linkStartOrStop = StartOrStop.Start;

            worldPoint = m_workingPoint;

            // ID 0 means no end element, so the whole interaction is cancelled and no link is
            // made.
            if (m_stopIdentifier.ID == 0) {
               ((LayoutDrawingInteraction)sender).CancelInteraction(e.DrawingControl);
               e.DrawingControl.ResumeDrawing(true);
               return;
            }

            ((LayoutDrawingInteraction)sender).SetNextStartPoint(worldPoint);
         } catch (Exception exc) {
            // A failure resolving the end is shown as a warning and cancels the interaction, so no
            // half-made link remains.
            Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(exc.Message, this.ApplicationLabel);
            ((LayoutDrawingInteraction)sender).CancelInteraction(e.DrawingControl);
            e.DrawingControl.ResumeDrawing(true);
            return;
         }

         // Both ends are replaced with the snapped world points, so the link geometry matches its
         // nodes exactly.
         m_tempLinkPoints[0] = m_startWorldPoint;
         m_tempLinkPoints[m_tempLinkPoints.Count-1] = worldPoint;

         try {
            // create link and select it
            int linkID = this.LinkTool.CreateLink(m_tempLinkPoints, m_startIdentifier, m_stopIdentifier);
            m_linkIdentifier = new ElementIdentifier(this.LinkTool.ElementTypeID, linkID);
         } catch (Exception exc) {
            // If link creation fails, the end node created above is not removed; only the
            // interaction is cancelled.
            Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(exc.Message, this.ApplicationLabel);
            ((LayoutDrawingInteraction)sender).CancelInteraction(e.DrawingControl);
            e.DrawingControl.ResumeDrawing(true);
            return;
         }

         // The end becomes the next start, so a chained link continues from where this one
         // stopped.
         m_startIdentifier = m_stopIdentifier;
         m_startWorldPoint = (GeometryPoint)m_tempLinkPoints[m_tempLinkPoints.Count-1];
         
         e.DrawingControl.SelectElement(m_stopIdentifier.ElementTypeID, m_stopIdentifier.ID, true);
         e.DrawingControl.ResumeDrawing(true);

         // Determine whether or not to do chained pipes
         if (!this.LinkTool.AllowChainedLinkCreation) {
            // Setting Cancelled on the event args stops the interaction from chaining into another
            // link.
            e.Cancelled = true; // Cancel chained pipes
            m_nodeToolIndex = 0;
         }
      }

      #region Cancel Interaction

      /// <summary> Guards against reentrant handling of a cancelled interaction. </summary>
      private bool m_locked;
      /// <summary>
      /// Set only while CancelInteraction runs, so the cancelled handler knows the cancel came from
      /// code and keeps the tool active.
      /// </summary>
      private bool m_interactionCancelled;

      /// <summary>
      /// Cancels any interactions in progress with the specified drawing control.
      /// </summary>
      /// <param name="drawingControl"></param>
      public override void CancelInteraction(IDrawingControl drawingControl) {
         // Only a link actually being drawn is cancelled; when idle this does nothing.
         if (m_linkDrawingInteraction != null && m_interactionStarted) { // cancels interaction in progress
            m_interactionCancelled = true;
            m_linkDrawingInteraction.CancelInteraction(drawingControl);
            m_interactionCancelled = false;
         }
      }

      #endregion

      #region Properties

      /// <summary>
      /// Gets the cursor to use when this tool is active.
      /// </summary>
      public override Cursor Cursor {
         get {
            // Bend mode (-1) shows a cross; any other index shows the current end tool's cursor.
            if (m_nodeToolIndex >= 0) {
               return LinkEndTool.Cursor;
            }
            else {
               return Cursors.Cross;
            }
         }
      }

      /// <summary>
      /// Gets the current link end tool.
      /// </summary>
      protected virtual IDrawingTool LinkEndTool {
         get {
            IDictionary linkEndToolsMap = (m_linkStartOrStop == StartOrStop.Start) ? m_linkToolToStartElementToolsMap : m_linkToolToStopElementToolsMap;
            ArrayList linkTools = (ArrayList)linkEndToolsMap[m_linkTools[m_linkToolIndex]];
            // In bend mode (-1) the first end tool is used; throws if m_nodeToolIndex is past the
            // list length.
            return (IDrawingTool)linkTools[Math.Max(m_nodeToolIndex, 0)];
         }
      }

      /// <summary>
      /// Gets the current link tool.
      /// </summary>
      protected virtual LinkTool LinkTool {
         get {
            return (LinkTool)m_linkTools[m_linkToolIndex];
         }
      }

      /// <summary>
      /// Gets whether the tool is currently in bend mode.
      /// </summary>
      protected bool IsInBendMode {
         get {
            // -1 is the value the bend menu item stores in its Tag.
            return (m_nodeToolIndex == -1);
         }
      }

      #endregion

      #region Event Handling

      /// <summary>
      /// Called when the user selects a new link tool.
      /// </summary>
      protected virtual void HandleLinkToolMenuItem_Click(object sender, EventArgs e) {
         // A new link tool can have a shorter end tool list, so a positive end tool index is reset
         // below to stay in range.
         m_linkToolIndex = (int)((TaggedMenuItem)sender).Tag;

         if (m_nodeToolIndex > 0) {
            m_nodeToolIndex = 0;
         }

         OnCursorChanged();
      }

      /// <summary>
      /// Called when the user selects a new node tool.
      /// </summary>
      protected virtual void HandleNodeToolMenuItem_Click(object sender, EventArgs e) {
         m_nodeToolIndex = (int)((TaggedMenuItem)sender).Tag;

         if (m_linkDrawingInteraction != null) {
            // Bend mode is pushed to a live interaction so the change takes effect mid-link.
            m_linkDrawingInteraction.BendMode = IsInBendMode;
         }

         OnCursorChanged();
      }

      #endregion

      /// <summary>
      /// Selects the node tool with the target element type as its tool's node type.
      /// </summary>
      /// <param name="nodeTypeID">The target element type.</param>
      private void SetNodeToolIndex(int nodeTypeID) {
         IDictionary linkEndToolsMap = (m_linkStartOrStop == StartOrStop.Start) ? m_linkToolToStartElementToolsMap : m_linkToolToStopElementToolsMap;
         ArrayList linkTools = (ArrayList)linkEndToolsMap[m_linkTools[m_linkToolIndex]];

         for (int i = 0; i < linkTools.Count; ++i) {
            NodeTool nodeTool = (NodeTool)linkTools[i];
            if (nodeTool.ElementTypeID == nodeTypeID) {
               m_nodeToolIndex = i;
               break;
            }
         }
      }
   }
}
