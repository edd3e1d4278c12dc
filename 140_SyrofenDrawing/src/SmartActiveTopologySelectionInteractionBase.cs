using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;

namespace Syrofen.Drawing
{
    /// <summary>
    /// Base for interactions that let the user pick elements to switch on or off for analysis;
    /// subclasses apply the result in UpdateActiveTopology when the interaction completes.
    /// </summary>
    public abstract class SmartActiveTopologySelectionInteractionBase : MultiSelectExInteraction
    {
        private IMultipleSelectEx m_multipleSelectEx;
        private ApplicationEventChannel m_applicationEventChannel;

        private RectangleDrawingInteraction m_groupSelectionInteraction;

        /// <summary>
        /// Called once on completion with the full sets gathered by MultipleSelectEx, not once per
        /// click.
        /// </summary>
        protected abstract void UpdateActiveTopology(SelectionSetItemCollection elementsToTurnOff, 
            SelectionSetItemCollection elementsToTurnOn);

        public SmartActiveTopologySelectionInteractionBase(IMultipleSelectEx amultipleSelectEx,
            IDrawingControl drawingControl, System.Drawing.Point startPoint,
            Framework.Application.ApplicationEventChannel applicationEventChannel,
            DomainSelectionEventChannel domainSelectionEventChannel)
            : base(amultipleSelectEx, drawingControl, startPoint, false, true)
        {

            MultipleSelectEx = amultipleSelectEx;
            ApplicationEventChannel = applicationEventChannel;

            // Initialize event handlers.
            InitializeEvents();

            // Save existing multiple selection set in drawing control.
            drawingControl.ClearSelection();
            // Active topology is ignored while picking so elements already switched off can still
            // be drawn and picked.
            drawingControl.IgnoreActiveTopology = true;
            // Copies the existing multiple selection into the drawing control so the user starts
            // from what was already picked.
            SelectionSetItemCollection multipleSelectSet = amultipleSelectEx.CurrentSelection();
            for (int i = 0; i < multipleSelectSet.Count; i++)
            {
                m_drawingControl.Drawing.AddSelectionExact(
                    multipleSelectSet[i].ElementTypeId,
                    multipleSelectSet[i].Ids);
            }
            
            drawingControl.Restore();

            // Notify the application to lock out other modes until this one is complete.
            ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartDrawingSelection);

            // Tell everyone what the current selection set is (because we just changed it above).
            domainSelectionEventChannel.NotifySelectionChanged(amultipleSelectEx.CurrentSelection());
        }

        #region DrawingInteraction Members

        public override Cursor Cursor
        {
            get
            {
                // A null MultipleSelectEx falls back to the add cursor, so the cursor can be read
                // before the selector is assigned.
                if (MultipleSelectEx == null || MultipleSelectEx.SelectionMode == MultiPickSelectionMode.Add)
                {
                    return (new Resources.CursorFactory()).ProfileAddCursor;
                }
                else
                {
                    return (new Resources.CursorFactory()).ProfileRemoveCursor;
                }
            }
        }

        /// <summary>
        /// Return the drawing context menu.
        /// </summary>
        /// <param name="drawingControl"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public override ContextMenu GetContextMenu(IDrawingControl drawingControl, MouseEventArgs e)
        {
            // Done, a separator, then Add and Remove as radio items; Index follows insertion order
            // through mnix.
            ContextMenu menu = new ContextMenu();
            MenuItem item = null;
            int mnix = 0;

            /// Done menu item
            item = new MenuItem();
            item.Index = mnix++;
            // Unlike Cursor, this dereferences MultipleSelectEx without a null check, so it must
            // be set before the menu is shown.
            item.Text = Syrofen.Support.Support.TextManager.Current["profileDone"];
            item.Click += new System.EventHandler(this.HandleMenuItemDone_Click);
            menu.MenuItems.Add(item);

            /// Separator
            item = new MenuItem();
            item.Index = mnix++;
            item.Text = "-";
            menu.MenuItems.Add(item);

            /// Add menu item
            item = new MenuItem();
            item.Index = mnix++;
            item.Text = Syrofen.Support.Support.TextManager.Current["profileAdd"];
            item.Click += new System.EventHandler(this.HandleMenuItemAdd_Click);
            item.RadioCheck = true;
            if (MultipleSelectEx.SelectionMode == MultiPickSelectionMode.Add)
            {
                item.Checked = true;
            }
            menu.MenuItems.Add(item);

            /// Remove menu item
            item = new MenuItem();
            item.Index = mnix++;
            item.Text = Syrofen.Support.Support.TextManager.Current["profileRemove"];
            item.Click += new System.EventHandler(this.HandleMenuItemRemove_Click);
            item.RadioCheck = true;
            if (MultipleSelectEx.SelectionMode == MultiPickSelectionMode.Remove)
            {
                item.Checked = true;
            }
            menu.MenuItems.Add(item);

            return menu;
        }

        /// <summary>
        /// Synchronizes drawing objects in DrawingControl to that of MultipleSelectEx,
        /// depending on the current selection mode.
        /// </summary>
        /// <param name="aelementTypeId"></param>
        /// <param name="aid"></param>
        protected override void HandleElementSelected(int aelementTypeId, int aid)
        {
            // Type ids of zero or below are ignored, so a click that hits no typed element changes
            // nothing.
            if (aelementTypeId <= 0)
            {
                return;
            }

            // Any mode other than Add or Remove leaves the selection unchanged, but the drawing
            // still refreshes.
            switch (MultipleSelectEx.SelectionMode)
            {
                case MultiPickSelectionMode.Add:
                    HandleElementAdded(aelementTypeId, aid);
                    break;
                case MultiPickSelectionMode.Remove:
                    HandleElementRemoved(aelementTypeId, aid);
                    break;
            }

            m_drawingControl.Drawing.NotifyDrawingChanged(false);
        }

        /// <summary>
        /// Sync drawing control selection set to multiple select ex instance, when
        /// adding elements.
        /// </summary>
        /// <param name="ssitem"></param>
        protected virtual void HandleElementsAdded(SelectionSetItem ssitem)
        {
            // Batch form used by group selection; only the items that MultipleSelectEx reports
            // back are added to the drawing, so the two selection sets stay in step.
            int elementType = ssitem.ElementTypeId;
            if (elementType <= 0)
            {
                return;
            }

            HmIDCollection selIDCollection = ssitem.Ids;
            SelectionSetItemCollection elementsToTurnOn = MultipleSelectEx.AddElements(elementType, selIDCollection);

            for (int i = 0; i < elementsToTurnOn.Count; i++)
            {
                m_drawingControl.Drawing.AddSelectionExact(elementsToTurnOn[i].ElementTypeId,
                    elementsToTurnOn[i].Ids);
            }
        }

        /// <summary>
        /// Sync drawing control selection set to multiple select ex instance, when
        /// removing elements.
        /// </summary>
        /// <param name="ssitem"></param>
        protected virtual void HandleElementsRemoved(SelectionSetItem ssitem)
        {
            // Mirrors HandleElementsAdded; only the items that MultipleSelectEx reports as removed
            // are taken off the drawing.
            int elementType = ssitem.ElementTypeId;
            if (elementType <= 0)
            {
                return;
            }

            HmIDCollection selIDCollection = ssitem.Ids;
            SelectionSetItemCollection elementsToTurnOff = MultipleSelectEx.RemoveElements(elementType, selIDCollection);

            for (int i = 0; i < elementsToTurnOff.Count; i++)
            {
                m_drawingControl.Drawing.RemoveSelectionExact(elementsToTurnOff[i].ElementTypeId, 
                    elementsToTurnOff[i].Ids);
            }
        }

        protected override void DrawInteraction(IDrawingControl drawingControl, System.Drawing.Point startPoint, 
            System.Drawing.Point stopPoint)
        {
            // Do nothing since the drawing engine selection handles this interaction.
        }

        /// <summary>
        /// Cancels the selection, clears the drawing control selection set and then notifies the
        /// application that active topology was unlocked.
        /// </summary>
        /// <param name="drawingControl"></param>
        protected override void HandleInteractionCancelledCore(IDrawingControl drawingControl)
        {
            // Any rectangle drag in progress is dropped first so its completed handler cannot add
            // elements after the selection is cancelled.
            CancelGroupSelectionInteraction(drawingControl);

            // End the multiple element selection interaction
            this.MultipleSelectEx.CancelSelection();

            // Clear the current selection set and turn the text back on so TableDataControl refreshes.
            drawingControl.ClearSelection();
            drawingControl.IgnoreActiveTopology = false;

            // Notify the application that the selection interaction has ended, so we can release the 
            // modal mode hold.
            ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndDrawingSelection);
        }

        /// <summary>
        /// Calls to UpdateActiveTopology, clears the drawing control selection set and then notifies the
        /// application that active topology was unlocked.
        /// </summary>
        /// <param name="drawingControl"></param>
        protected override void HandleInteractionCompletedCore(IDrawingControl drawingControl, MouseEventArgs e)
        {
            // Stops a pending rectangle drag before the selection is closed, so no late group pick
            // changes the result.
            CancelGroupSelectionInteraction(drawingControl);

            // End the multiple element selection interaction
            this.MultipleSelectEx.EndSelection();

            // Update elements to turn off and on with the complete current selection set.
            UpdateActiveTopology(MultipleSelectEx.CurrentElementsToTurnOff(), MultipleSelectEx.CurrentElementsToTurnOn());

            // Clear the current selection set and turn the text back on so TableDataControl refreshes.
            drawingControl.ClearSelection();
            drawingControl.IgnoreActiveTopology = false;

            // Notify the application that the selection interaction has ended, so we can release the 
            // modal mode hold.
            ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndDrawingSelection);
        }

        public override void HandleMouseDown(IDrawingControl drawingControl, System.Windows.Forms.MouseEventArgs e,
            Keys modifierKeys)
        {
            // Only the left button picks; other buttons fall through to the base behaviour, such
            // as the context menu.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            drawingControl.SelectionOffset = GeometryPoint.Empty;
            drawingControl.DrawingObjectSelection.SelectedHandle = null;

            // Device pixels go to world units for the shape tests, while SelectOnLayer works on
            // the raw pixel X and Y.
            GeometryPoint devicePoint = new GeometryPoint(e.X, e.Y);
            GeometryPoint wp = drawingControl.DeviceToWorld(devicePoint);
            ArrayList selectionFilter = new ArrayList();

            // Perform the selection.
            ILayerDefinition[] layers = drawingControl.Drawing.GetLayerDefinitions();
            bool isFound = false;
            for (int i = 0; i < layers.Length; i++)
            {
                if (layers[i].IsVisible)
                {
                    int[] objectIDs;
                    IDictionary extendedData;
                    drawingControl.SelectOnLayer(layers[i], e.X, e.Y, out objectIDs, out extendedData);

                    // Create a hashtable using ids as the key for fast lookup.
                    IHmIDToObjectDictionary pickedIdsTable;
                    // SelectOnLayer may return null ids; an empty table then lets the object loop
                    // run without matches.
                    if (objectIDs != null)
                    {
                        pickedIdsTable = new HmIDToObjectHashtable(objectIDs.Length);
                        for (int j = 0; j < objectIDs.Length; j++)
                        {
                            pickedIdsTable[objectIDs[j]] = null;
                        }
                    }
                    else
                    {
                        pickedIdsTable = new HmIDToObjectHashtable();
                    }

                    IList drawingObjects = layers[i].DrawingObjects;
                    for (int j = 0; j < drawingObjects.Count; j++)
                    {
                        IDrawingObject drawingObject = (drawingObjects[j] as IDrawingObject);
                        bool contains = pickedIdsTable.Contains(drawingObject.ID);

                        // A candidate from SelectOnLayer is confirmed with an exact hit test
                        // against the world point.
                        if (contains == true && layers[i].ShapeType != ShapeType.Polygon &&
                            drawingObject.ContainsPoint(wp.X, wp.Y, drawingControl))
                        {
                            selectionFilter.Add(drawingObject);
                            isFound = true;
                            break;
                        }
                        else if (contains == true && layers[i].ShapeType == ShapeType.Polygon)
                        {
                            IPolygonDrawingObject polygonDrawingObject = drawingObject as IPolygonDrawingObject;
                            bool isSelected = false;
                            if (drawingControl.SelectPolygonsByEdge)
                            {
                                isSelected = polygonDrawingObject.IsPointOnEdge(wp.X, wp.Y, drawingControl);
                            }
                            else
                            {
                                isSelected = drawingObject.ContainsPoint(wp.X, wp.Y, drawingControl);
                            }

                            if (isSelected)
                            {
                                selectionFilter.Add(drawingObject);
                                isFound = true;
                                break;
                            }
                        }
                    }

                    if (isFound == true)
                    {
                        break;
                    }
                }
            }

            if (isFound == true)
            {
                // An element was clicked on, tell everyone.
                if (selectionFilter.Count == 1)
                {
                    // Get the ssitem for the drawing object and pass it on.
                    IDrawingObject drawingObject = (IDrawingObject)selectionFilter[0];
                    HandleElementSelected(drawingObject.ElementTypeID, drawingObject.ID);
                }
            }
            else
            {
                // No elements were clicked on, so instantiate an rectangle addition interaction
                // and start group pick selecting.
                DoGroupSelect(drawingControl, e, modifierKeys);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Hook up to event channel pattern events.
        /// </summary>
        private void InitializeEvents()
        {
            // SelectionEnded unsubscribes both handlers, so they are hooked once per interaction
            // and released when the selection ends.
            MultipleSelectEx.SelectionEnded += new MultiSelectExSelectionEndedEventHandler(
                HandleMultiplePick_SelectionEnded);
            MultipleSelectEx.SelectionCleared += new EventHandler(HandleMultiplePick_SelectionCleared);
        }

        /// <summary>
        /// Unhook from event channel pattern events.
        /// </summary>
        private void DisposeEvents()
        {
            // Removing a new delegate over the same method and target detaches the one added in
            // InitializeEvents.
            MultipleSelectEx.SelectionEnded -= new MultiSelectExSelectionEndedEventHandler(
                HandleMultiplePick_SelectionEnded);
            MultipleSelectEx.SelectionCleared -= new EventHandler(HandleMultiplePick_SelectionCleared);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Dispose of any event handlers setup.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleMultiplePick_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
        {
            DisposeEvents();
        }

        /// <summary>
        /// Clear the drawing control selection set.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleMultiplePick_SelectionCleared(object sender, EventArgs e)
        {
            m_drawingControl.ClearSelection();
        }

        /// <summary>
        /// Merges the object's id into the item for its element type, creating that item the first
        /// time the type is seen. Duplicate ids are not filtered here.
        /// </summary>
        private void AddToSelectionSet(IDrawingObject drawingObject, ref SelectionSetItemCollection ssitemCollection)
        {
            int elementType = drawingObject.ElementTypeID;
            int index = drawingObject.ID;
            bool isElementFound = false;

            for (int j = 0; j < ssitemCollection.Count; j++)
            {
                if (ssitemCollection[j].ElementTypeId == elementType)
                {
                    ssitemCollection[j].Ids.Add(index);
                    isElementFound = true;
                    break;
                }
            }

            if (isElementFound == false)
            {
                HmIDCollection newIdCollection = new HmIDCollection();
                newIdCollection.Add(index);
                ssitemCollection.Add(
                    new SelectionSetItem(elementType,
                        newIdCollection));
            }
        }

        /// <summary>
        /// Handles the group selection interaction complete event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleGroupSelectionInteractionCompleted(object sender, DrawingInteractionEventArgs e)
        {
            RectangleDrawingInteraction grpInteraction = (RectangleDrawingInteraction)sender;
            GeometryRectangle searchRectWorld = (GeometryRectangle)e.Geometry;
            Point startPointWin = grpInteraction.StartWindowCoordinate;
            Point stopPointWin = grpInteraction.StopWindowCoordinate;
            // The corners are normalised so width and height are never negative, whichever way the
            // user dragged.
            Rectangle searchRectWin =
                Rectangle.FromLTRB(Math.Min(startPointWin.X, stopPointWin.X),
                                   Math.Min(startPointWin.Y, stopPointWin.Y),
                                   Math.Max(startPointWin.X, stopPointWin.X),
                                   Math.Max(startPointWin.Y, stopPointWin.Y)
                                   );
            // Centre and half sizes form the search box for SelectOnLayer; for example corners
            // (10,20) and (50,60) give a centre of (30,40) with half sizes 20 and 20.
            int xCenter = searchRectWin.Left + (searchRectWin.Width / 2);
            int yCenter = searchRectWin.Top + (searchRectWin.Height / 2);

            // A negative world width means the drag went right to left, which selects everything
            // the rectangle touches; a left-to-right drag selects only what lies fully inside.
            bool isFenceSelection = false;
            if (searchRectWorld.Width < 0)
            {
                isFenceSelection = true;
            }
            searchRectWorld.Width = Math.Abs(searchRectWorld.Width);
            searchRectWorld.Height = Math.Abs(searchRectWorld.Height);

            // After taking absolute values, Y moves to the bottom edge and the height is made
            // negative, the orientation the world tests below take.
            double tempH = searchRectWorld.Height;
            searchRectWorld.Y = searchRectWorld.Bottom;
            searchRectWorld.Height = -tempH;
            
            Syrofen.Framework.Support.SelectionSetItemCollection ssitemCollection =
                new SelectionSetItemCollection();

            // Set a selection set that contains all the drawing objects
            // that are contained inside the group selection rectangle.
            ILayerDefinition[] layers = e.DrawingControl.Drawing.GetLayerDefinitions();
            for (int i = 0; i < layers.Length; i++)
            {
                if (layers[i].IsVisible)
                {
                    int[] idsOnLayer;
                    IDictionary extendedData;

                    e.DrawingControl.SelectOnLayer(layers[i],
                        xCenter, yCenter, (searchRectWin.Width / 2),
                        (searchRectWin.Height / 2), false, out idsOnLayer, out extendedData);

                    // Add selection to DrawingControl.
                    IDrawingObject[] drawingObjects = layers[i].GetDrawingObjects(idsOnLayer);
                    // GetDrawingObjects may return null, for example when a layer has no hits, so
                    // it is replaced with an empty array.
                    if (drawingObjects == null)
                    {
                        drawingObjects = new IDrawingObject[0];
                    }

                    for (int j = 0; j < drawingObjects.Length; j++)
                    {
                        IDrawingObject drawingObject = drawingObjects[j];
                        if (drawingObject != null)
                        {
                            if (isFenceSelection == true)
                            {
                                if (drawingObject is IPolygonDrawingObject &&
                                    e.DrawingControl.SelectPolygonsByEdge == true)
                                {
                                    if (((IPolygonDrawingObject)drawingObject).IntersectsWithEdges(searchRectWorld, e.DrawingControl) == true)
                                    {
                                        AddToSelectionSet(drawingObject, ref ssitemCollection);
                                    }
                                }
                                else if (drawingObject.IntersectsWith(searchRectWorld, e.DrawingControl) == true)
                                {
                                    AddToSelectionSet(drawingObject, ref ssitemCollection);
                                }
                            }
                            else if (drawingObject.IsContainedBy(searchRectWorld, e.DrawingControl) == true)
                            {
                                AddToSelectionSet(drawingObject, ref ssitemCollection);
                            }
                        }
                    }
                }
            }

            // An empty drag sends nothing, so the selection and the drawing stay as they were.
            if (ssitemCollection.Count > 0)
            {
                HandleElementsSelected(ssitemCollection);
            }

            // Clearing the field means a later cancel or completion will not try to cancel a drag
            // that has already finished.
            m_groupSelectionInteraction = null;
        }

        /// <summary>
        /// Handles the group selection interaction cancelled event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleGroupSelectionInteractionCancelled(object sender, DrawingInteractionEventArgs e)
        {
            m_groupSelectionInteraction = null;
        }

        /// <summary>
        /// Cancels the group selection interaction.
        /// </summary>
        /// <param name="drawingControl"></param>
        private void CancelGroupSelectionInteraction(IDrawingControl drawingControl)
        {
            if (m_groupSelectionInteraction != null)
            {
                m_groupSelectionInteraction.CancelInteraction(drawingControl);
                m_groupSelectionInteraction = null;
            }
        }

        #endregion

        #region Properties

        public override string Name
        {
            get
            {
                return "Smart Active Topology Selection Interaction";
            }
        }

        /// <summary>
        /// Gets and sets the m_multipleSelectEx
        /// </summary>
        protected IMultipleSelectEx MultipleSelectEx
        {
            get
            {
                return m_multipleSelectEx;
            }
            set
            {
                m_multipleSelectEx = value;
            }
        }

        protected ApplicationEventChannel ApplicationEventChannel
        {
            get
            {
                return m_applicationEventChannel;
            }
            set
            {
                m_applicationEventChannel = value;
            }
        }

        #endregion
    }
}
