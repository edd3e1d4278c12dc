/*
 * Implements the default pointer tool for a drawing control, covering click and rubber-band
 * selection, dragging the selection, editing bends, and a context menu whose entries act on
 * whatever lies under the cursor. HandleMouseDown hit-tests handles first, then legends, plain
 * objects, composite sub-objects, labels and polygons, layer by layer. It then either starts a
 * drag or a rectangle interaction, both of which end in Handle_InteractionCompleted.
 * GetContextMenu records the clicked world point in m_lastContextMenuWorldLocation, and every menu
 * click handler later reads that point to find its target. Operations that change the model are
 * virtual hooks, and most of them throw until a subclass overrides them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Tools
{
	/// <summary>
	/// Selection tool that keeps per-gesture state in fields between the mouse-down, context-menu
	/// and interaction callbacks. As a result it expects one gesture at a time per instance.
	/// </summary>
	public class SelectionTool : DrawingToolBase
	{
		/// <summary>
		/// World point of the most recent right-click that built a context menu. Bend, rotate,
		/// scale, edit, reverse and close handlers read it after the menu closes, and
		/// HandleDrawingOffsetChanged keeps it aligned with the drawing offset.
		/// </summary>
		private GeometryPoint m_lastContextMenuWorldLocation;
		/// <summary>
		/// Text object being rotated by the current rotation interaction. The completion and cancel
		/// handlers read it after HandleMenuItemRotate_Click sets it.
		/// </summary>
		private ITextDrawingObject m_lastRotatedTextDrawingObject;
		/// <summary>
		/// Text object being scaled by the current scale interaction. The scale completion and
		/// cancel handlers read it.
		/// </summary>
		private ITextDrawingObject m_lastScaledTextDrawingObject;
		/// <summary>
		/// Legend object being scaled by the current legend scale interaction.
		/// </summary>
		private IColorCodingLegendDrawingObject m_lastScaledLegendDrawingObject;
		/// <summary>
		/// Angle the text object had before rotation started. Completion passes this old value to
		/// SetTextObjectAngle, and cancellation rotates the object back to it.
		/// </summary>
		private double m_startAngle;
		/// <summary>
		/// Scale captured before a text or legend scale interaction starts. Both kinds of scaling
		/// share this one field, so starting either overwrites the value the other's handlers would
		/// read.
		/// </summary>
		private GeometryPoint m_startScale;
		/// <summary>
		/// Pending rubber-band interaction and the control it runs on. The two are set together in
		/// HandleMouseDown and cleared together on completion, cancellation or Deactivate.
		/// </summary>
		private RectangleDrawingInteraction m_groupSelectionInteraction;
		private IDrawingControl m_groupSelectionDrawingControl;
		/// <summary>
		/// Result of the latest mouse-down hit test. It is reset to Group on every left or right
		/// press and switched to Single once a handle or object is hit.
		/// </summary>
		protected SelectionMode m_selectionMode = SelectionMode.Group;

        /// <summary>
        /// Raised with the proper selection after a drag or rectangle ends, after a right-click
        /// selects, and with an empty list when Escape clears the selection.
        /// </summary>
        public event MapSelectionChangedEventHandler MapSelectionChanged;
		public event EventHandler PanSelected;
		public event EventHandler ZoomSelected;
		
		/// <summary>
		/// Delegates to the two-argument constructor with an empty application label.
		/// </summary>
		public SelectionTool(string name)
			: this(name, string.Empty)
		{
		}
        
		/// <summary>
		/// Starts with no context-menu point and no cached rotate or scale targets.
		/// </summary>
		public SelectionTool(string name, string applicationLabel)
			: base(name, applicationLabel)
		{
			m_lastContextMenuWorldLocation = GeometryPoint.Empty;
			m_lastRotatedTextDrawingObject = null;
			m_lastScaledTextDrawingObject = null;
			m_lastScaledLegendDrawingObject = null;
		}

		/// <summary>
		/// Returning false keeps the current selection when this tool finishes, so switching tools
		/// leaves the chosen objects selected.
		/// </summary>
		public override bool ClearSelectionOnFinish
		{
			get { return false; }
		}
		
		/// <summary>
		/// Besides the base deactivation, cancels a rubber-band drag that is still running so it
		/// does not outlive the tool.
		/// </summary>
		public override void Deactivate()
		{
			base.Deactivate();

			// The interaction is cancelled on the control it was started on, which is the one
			// stored at mouse-down. Both fields are then dropped.
			if (m_groupSelectionInteraction != null
				 && m_groupSelectionDrawingControl != null)
			{
				m_groupSelectionInteraction.CancelInteraction(m_groupSelectionDrawingControl);

				m_groupSelectionInteraction = null;
				m_groupSelectionDrawingControl = null;
			}
		}

		/// <summary>
		/// Decides what a left or right press means and starts the matching interaction. Any other
		/// button only resets the selection offset and handle. The order of checks sets priority: a
		/// handle of the current selection wins over everything. Within each visible layer, in the
		/// order GetLayerDefinitions returns them, the checks run legends, then non-polygon objects
		/// and composite parts, then polygons. The search stops at the first hit across all layers.
		/// </summary>
		public override void HandleMouseDown(
			IDrawingControl drawingControl, 
			MouseEventArgs e,
			Keys modifierKeys)
		{
			// Clearing the offset and selected handle first means a press that hits nothing leaves
			// no drag state from an earlier gesture.
			drawingControl.SelectionOffset = GeometryPoint.Empty;

			drawingControl.DrawingObjectSelection.SelectedHandle = null;

			switch (e.Button)
			{
				case MouseButtons.Left:
				case MouseButtons.Right:

					drawingControl.SelectionOffset = GeometryPoint.Empty;
					GeometryPoint devicePoint = new GeometryPoint(e.X, e.Y);
					GeometryPoint worldPoint;
					worldPoint = drawingControl.DeviceToWorld(devicePoint);

					// Group is the default. It is replaced by Single only when a handle or object
					// is found, so a click on empty space starts a rubber band.
					m_selectionMode = SelectionMode.Group;

					#region First check for handle selection...
					// Handle hits are tested only without Ctrl, Shift or Alt. A modified click
					// therefore always goes to object selection so that it can add, toggle or
					// remove objects.
					IDrawingObjectHandle selectedHandle = null;

					//Loop through all the handles
					if ((modifierKeys & Keys.Control) != Keys.Control
						 && (modifierKeys & Keys.Shift) != Keys.Shift
						 && (modifierKeys & Keys.Alt) != Keys.Alt)
					{
						IDrawingObjectHandle[] handles;
						// GetHandles reports how many entries of the out array are valid. The loop
						// uses that count rather than the array length, and stops at the first
						// handle containing the world point.
						int handleCount = drawingControl.DrawingObjectSelection.GetHandles(drawingControl, out handles);
						if(handles != null)
						{
							for (int handleIndex = 0; handleIndex < handleCount; handleIndex++)
							{
								if (handles[handleIndex].ContainsPoint(worldPoint.X, worldPoint.Y, drawingControl))
								{
									selectedHandle = handles[handleIndex];
									m_selectionMode = SelectionMode.Single;

									break;
								}
							}
						}

					}
					#endregion

					// Collects the objects the click should act on. It usually holds one object,
					// but holds a whole annotation list when a composite label extent is hit.
					System.Collections.ArrayList selectedObjects = new System.Collections.ArrayList();
					
					// A handle hit skips object hit-testing entirely, so selectedObjects stays
					// empty in that case.
					if (selectedHandle == null)
					{
						// iterate through all of the visible layers
						ILayerDefinition[] layerDefinitions = drawingControl.Drawing.GetLayerDefinitions();
						// Set by any hit below; breaks out of the object loops and then the layer
						// loop.
						bool foundSingleSelectedObject = false;
						
						for (int layerIndex = 0; layerIndex < layerDefinitions.Length; layerIndex++)
						{
							// Layers with ElementTypeID -5 and hidden layers are never hit-tested.
							if ((layerDefinitions[layerIndex].ElementTypeID != -5)
								&& (layerDefinitions[layerIndex].IsVisible))
							{
								int[] elementIDs = null;
								IDictionary compositeElementIDs = null;
								
								// SelectOnLayer works in device coordinates and returns candidate
								// element IDs, plus composite IDs grouped under keys. The exact
								// geometric tests that follow use the world point instead.
								drawingControl.SelectOnLayer(
									layerDefinitions[layerIndex], 
									e.X, 
									e.Y,
									out elementIDs,
									out compositeElementIDs);

								IHmIDToObjectDictionary elementLUT;
								// The IDs are turned into lookup tables whose values are all null,
								// so Contains acts as a set membership test. A null result becomes
								// an empty table, which makes every Contains call false without
								// extra null checks.
								if (elementIDs != null)
								{
									elementLUT = new HmIDToObjectHashtable(elementIDs.Length);
									for (int i = 0; i < elementIDs.Length; i++)
									{
										elementLUT[elementIDs[i]] = null;
									}
								}
								else
								{
									elementLUT = new HmIDToObjectHashtable();
								}

								IDictionary localeCompositeElementIDs;
								// Each composite entry gets the same treatment. Its int[] value
								// becomes a set table stored under the original key. The
								// annotation check below reads it back by AnnotationID.
								if (compositeElementIDs != null)
								{
									localeCompositeElementIDs = new Hashtable(compositeElementIDs.Count);

									IDictionaryEnumerator compIter = compositeElementIDs.GetEnumerator();
									while (compIter.MoveNext())
									{
										// A value that is not an int[] yields an empty table, so
										// nothing under that key can match.
										int[] localeCompList = compIter.Value as int[];
										
										IHmIDToObjectDictionary localSubElementLUT;
										if (localeCompList != null)
										{
											localSubElementLUT = new HmIDToObjectHashtable(localeCompList.Length);
											for (int i = 0; i < localeCompList.Length; i++)
											{
												localSubElementLUT[localeCompList[i]] = null;
											}
										}
										else
										{
											localSubElementLUT = new HmIDToObjectHashtable();
										}

										localeCompositeElementIDs[compIter.Key] = localSubElementLUT;
									}
								}
								else
								{
									localeCompositeElementIDs = new Hashtable();
								}

								#region Handle color coding legend objects separately. They should
								//  receive selection priority over other drawing objects.
								IList cclObjects = layerDefinitions[layerIndex].ColorCodingLegendDrawingObjects;
								// Visible legends that contain the point are taken before any
								// other object on the same layer. The first one found ends the
								// whole search.
								for (int index = 0; index < cclObjects.Count; index++)
								{
									IColorCodingLegendDrawingObject cclObject = (IColorCodingLegendDrawingObject)cclObjects[index];
									if (cclObject.IsVisible
										 && cclObject.ContainsPoint(worldPoint.X, worldPoint.Y, drawingControl))
									{
										selectedObjects.Add(cclObject);
										m_selectionMode = SelectionMode.Single;
										foundSingleSelectedObject = true;

										break;
									}
								}

								if (foundSingleSelectedObject)
								{
									break;
								}
								#endregion

								#region Handle annotation/map background.
								// Walks the layer's drawing objects in list order. Each one is
								// tested as a plain object, then as a composite parent, then as a
								// polygon, depending on the layer's ShapeType.
								IList layerDrawingObjects = layerDefinitions[layerIndex].DrawingObjects;
								for (int index = 0; index < layerDrawingObjects.Count; index++)
								{
									IDrawingObject finalDrawingObject = layerDrawingObjects[index] as IDrawingObject;

									// Only objects whose IDs SelectOnLayer reported go on to the
									// exact ContainsPoint test. Objects are skipped when inactive,
									// unless the control displays inactive topology.
									bool isPotentialCandidate = elementLUT.Contains(finalDrawingObject.ID);
									if (isPotentialCandidate &&
										 layerDefinitions[layerIndex].ShapeType != ShapeType.Polygon)
									{
										if (drawingControl.DisplayInactiveTopology || finalDrawingObject.IsActive)
										{
											if (finalDrawingObject.ContainsPoint(worldPoint.X, worldPoint.Y, drawingControl))
											{
												selectedObjects.Add(finalDrawingObject);
												m_selectionMode = SelectionMode.Single;
												foundSingleSelectedObject = true;

												break;
											}
										}
									}

									// Composite sub-parts and label extents are considered only
									// for unmodified clicks. This check does not depend on whether
									// the parent itself was a candidate.
									if ((modifierKeys & Keys.Control) != Keys.Control
										 && (modifierKeys & Keys.Shift) != Keys.Shift
										 && (modifierKeys & Keys.Alt) != Keys.Alt)
									{
										#region composite drawing objects
										ICompositeDrawingObject compositeDrawingObject = finalDrawingObject as ICompositeDrawingObject;
										if (compositeDrawingObject != null)
										{
											IList subDrawingObjects = compositeDrawingObject.DrawingObjects;

											// The first active, or displayable, sub-object under
											// the point is selected on its own, ahead of the
											// parent's labels.
											for (int subIndex = 0; subIndex < subDrawingObjects.Count; subIndex++)
											{
												IDrawingObject subDrawingObject = subDrawingObjects[subIndex] as IDrawingObject;

												if (drawingControl.DisplayInactiveTopology
													 || subDrawingObject.IsActive)
												{
													if (subDrawingObject.ContainsPoint(worldPoint.X, worldPoint.Y, drawingControl))
													{
														selectedObjects.Add(subDrawingObject);
														m_selectionMode = SelectionMode.Single;
														foundSingleSelectedObject = true;

														break;
													}
												}
											}

											// A sub-object hit must leave the object loop here;
											// otherwise the label checks below would run and could
											// add the annotation list as well.
											if (foundSingleSelectedObject)
											{
												break;
											}
											
											// the above code won't catch clicks on the parent label extent. we need to check those as well.
											IList annotation = compositeDrawingObject.Annotation;
											// A label counts only when its ID appears in the
											// composite table stored under its AnnotationID. Its
											// bounding box must also be more than 2 device pixels
											// in both width and height; a 1×10 pixel box, for
											// example, is ignored.
											for (int annotationIndex = 0; annotationIndex < annotation.Count; annotationIndex++)
											{
												ITextDrawingObject textDrawingObject = annotation[annotationIndex] as ITextDrawingObject;
												IHmIDToObjectDictionary localSubElementLut = null;

												if (localeCompositeElementIDs != null)
												{
													localSubElementLut = localeCompositeElementIDs[textDrawingObject.AnnotationID] as IHmIDToObjectDictionary;
												}

												bool isLocalCandidate = (localSubElementLut != null) && (localSubElementLut.Contains(textDrawingObject.ID));
												if (isLocalCandidate)
												{
													if (drawingControl.DisplayInactiveTopology
														|| textDrawingObject.IsActive)
													{
														GeometryRectangle boundingBox = textDrawingObject.GetBoundingBox(drawingControl);
														GeometryPoint boundsDeviceDimensions = drawingControl.WorldToDeviceDistance(new GeometryPoint(Math.Abs(boundingBox.Width), Math.Abs(boundingBox.Height)));

														if (boundsDeviceDimensions.X > 2 && boundsDeviceDimensions.Y > 2)//ignore label extents of zero
														{
															if (textDrawingObject.ContainsPoint(worldPoint.X, worldPoint.Y, drawingControl))
															{
																m_selectionMode = SelectionMode.Single;
																foundSingleSelectedObject = true;
															}
														}

													}
												}
											}

											// Hitting any one label selects every object in the
											// parent's Annotation list, so the whole label moves
											// as a unit.
											if (foundSingleSelectedObject)
											{
												//only update this list if we've actually selected the label, we don't want to clobber the master list with garbage.
												selectedObjects.AddRange(annotation);
											}
										}

										if (foundSingleSelectedObject)
										{
											break;
										}
										#endregion  //End composite drawing object
									}

									// Polygon layers are tested after the composite branch. With
									// SelectPolygonsByEdge set, only a point on the outline
									// counts; otherwise any point inside selects the polygon.
									if (isPotentialCandidate &&
										 layerDefinitions[layerIndex].ShapeType == ShapeType.Polygon)
									{
										if (drawingControl.DisplayInactiveTopology || finalDrawingObject.IsActive)
										{
											IPolygonDrawingObject polygonDrawingObject = finalDrawingObject as IPolygonDrawingObject;

											bool selectedObject;
											if (drawingControl.SelectPolygonsByEdge)
											{
												selectedObject = polygonDrawingObject.IsPointOnEdge(worldPoint.X, worldPoint.Y, drawingControl);
											}
											else
											{ 
												selectedObject = finalDrawingObject.ContainsPoint(worldPoint.X, worldPoint.Y, drawingControl);	
											}

											if (selectedObject)
											{
												selectedObjects.Add(finalDrawingObject);
												m_selectionMode = SelectionMode.Single;
												foundSingleSelectedObject = true;

												break;
											}
										}
									}
								}

								if (foundSingleSelectedObject)
								{
									break;
								}
								#endregion
							}
						}
					}
					#region Handle interaction depending on selection mode...
					// Holds the drag interaction for a single-object left press. It is only used
					// to attach handlers, because the interaction object itself keeps running on
					// the control.
					IDrawingInteraction drawingInteraction = null;
					switch (m_selectionMode)
					{
						case SelectionMode.Single:

							// A left press on a handle makes it the control's selected handle so
							// that the following drag reshapes through that handle. A right press
							// on a handle falls through, finds selectedObjects empty, and changes
							// nothing.
							if (selectedHandle != null && (e.Button == MouseButtons.Left))
							{
                                //Start a drawing object handle interaction
                                drawingControl.DrawingObjectSelection.SelectedHandle = selectedHandle;

                                // Mark if it's a selection set's last symbol
                                if ((selectedHandle.Owner is IBorderDrawingObject) && (drawingControl.DrawingObjectSelection.Selection.Count == 1))
                                {
                                    ((IBorderDrawingObject)selectedHandle.Owner).SmartHandleUpdatesEnabled = true;
                                }
							}
							else if (selectedObjects.Count > 0)
							{
								// Ctrl adds, Shift toggles and Alt removes the hit objects. These
								// keys are tested in that order, so Ctrl+Shift behaves as Ctrl.
								if ((modifierKeys & Keys.Control) == Keys.Control)
								{
									drawingControl.DrawingObjectSelection.AddSelection(selectedObjects);
								}
								else if ((modifierKeys & Keys.Shift) == Keys.Shift)
								{
									drawingControl.DrawingObjectSelection.ToggleSelection(selectedObjects);
								}
								else if ((modifierKeys & Keys.Alt) == Keys.Alt)
								{
									drawingControl.DrawingObjectSelection.RemoveSelection(selectedObjects);
								}
								else if (selectedObjects.Count == 1 && selectedObjects[0] is ICompositeSubDrawingObject &&
												 drawingControl.DrawingObjectSelection.GetProperSelection().Count >= 2)
								{
									//This preserves the situation where we're trying to drag our composite parent label, but accidently
									//single left mouse button clicked on one of the 1 or more other selected composite sub parts of the label.
									if (drawingControl.DrawingObjectSelection.IsAllSubDrawingObjects())
									{
                                        // A single composite part clicked while two or more
                                        // objects are selected replaces the selection only when
                                        // everything selected is a composite part. Otherwise the
                                        // existing selection is left as it is so that it can be
                                        // dragged.
                                        drawingControl.DrawingObjectSelection.ClearSelection(false);
										drawingControl.DrawingObjectSelection.AddSelection(selectedObjects);
									}
								}
								else if (!drawingControl.DrawingObjectSelection.GetProperSelection().Contains(selectedObjects[0]))
								{
									// A plain click on an object outside the proper selection
									// replaces the selection. A click on an already selected
									// object keeps the selection so that the drag moves all
									// selected objects.
									drawingControl.DrawingObjectSelection.ClearSelection(false);
									drawingControl.DrawingObjectSelection.AddSelection(selectedObjects);
								}
							}

							// A left press starts a drag whose completion moves the selection. A
							// right press instead reports the selection right away, since the
							// context menu follows rather than a drag.
							if (e.Button == MouseButtons.Left)
							{
								drawingInteraction = new DrawingObjectSelectionInteraction(drawingControl, new Point(e.X, e.Y));
								drawingInteraction.InteractionCompleted += Handle_InteractionCompleted;
								drawingInteraction.InteractionCancelled += Handle_InteractionCancelled;
								break;
							}

							OnMapSelectionChanged(drawingControl.DrawingObjectSelection.GetProperSelection());

							break;

						case SelectionMode.Group:
							// Only a left press on empty space starts a rubber band. The
							// interaction and its control are stored so that Deactivate can cancel
							// it. Its cancel handler only clears those fields and raises no
							// selection event.
							if (e.Button == MouseButtons.Left)
							{
								m_groupSelectionInteraction = new RectangleDrawingInteraction(drawingControl, e.Location);
								drawingInteraction = m_groupSelectionInteraction;

								m_groupSelectionInteraction.InteractionCompleted += Handle_InteractionCompleted;
								m_groupSelectionInteraction.InteractionCancelled += Handle_GroupSelectionInteractionCancelled;
								m_groupSelectionDrawingControl = drawingControl;

							}

							break;
					}
					#endregion
					break;
			}
		}

		public override void HandleDrawingOffsetChanged(IDrawing drawing, DrawingOffsetChangedEventArgs e)
		{
			base.HandleDrawingOffsetChanged(drawing, e);
			
			// Re-expresses the stored right-click point for the new drawing offset, so that menu
			// handlers run after the offset change still resolve the object that was clicked.
			m_lastContextMenuWorldLocation = UpdateCoordinateToNewDrawingOffset(m_lastContextMenuWorldLocation, drawing, e.OldDrawingOffset, e.NewDrawingOffset);
		}

		/// <summary>
		/// Returns the first object in the given list, in list order, whose ContainsPoint accepts
		/// the world point, or null if none does.
		/// </summary>
		protected IDrawingObject GetDrawingObject(IDrawingControl drawingControl, IList selection, GeometryPoint worldPoint)
		{
			for (int index = 0; index < selection.Count; index++)
			{
				IDrawingObject drawingObject = (IDrawingObject)selection[index];
				if (drawingObject.ContainsPoint(worldPoint.X, worldPoint.Y, drawingControl))
				{
					return drawingObject;
				}
			}

			return null;
		}

		/// <summary>
		/// Adds a Bend submenu for a polyline. Add is enabled when the click is away from any
		/// vertex handle, and Remove when it is on a handle of a polyline with more than two
		/// points. Remove All is enabled for any polyline with more than two points or a handle
		/// hit. Closed line primitives disable Remove All, and disable Remove when they have four
		/// points or fewer.
		/// </summary>
		private void ModifyContextMenuForPolyline(IDrawingControl drawingControl, IPolylineDrawingObject polylineDrawingObject,
			GeometryPoint worldPoint, ContextMenu contextMenu)
		{
			TaggedMenuItem menuitemMain;
			TaggedMenuItem menuItem;
			
			bool add = false;
			bool addEnabled = false;
			bool remove = false;
			bool removeAll = false;

			// Handles are tested only when there are more than two points. A two-point polyline
			// therefore never enables Remove and always enables Add.
			if (polylineDrawingObject.Points.Length > 2)
			{
				foreach (IDrawingObjectHandle handle in polylineDrawingObject.GetHandles())
				{
					if (handle.ContainsPoint(worldPoint.X, worldPoint.Y, drawingControl))
					{
						add = true;
						remove = true;
						removeAll = true;
						break;
					}
				}
			}

			if (!remove)
			{
				add = true;
				addEnabled = true;

				if (polylineDrawingObject.Points.Length > 2)
				{
					removeAll = true;
				}
			}

			if (polylineDrawingObject.Points.Length > 2)
			{
				removeAll = true;
			}

			if (remove)
			{
				removeAll = true;
			}

			// Worked case: a closed line primitive with four points, right-clicked on a vertex,
			// ends with addEnabled, remove and removeAll all false. The check below then
			// suppresses the Bend submenu altogether.
			if (polylineDrawingObject is ILinePrimitiveDrawingObject)
			{
				if( ((ILinePrimitiveDrawingObject)polylineDrawingObject).IsClosed)
				{
					removeAll = false;
					if (polylineDrawingObject.Points.Length <= 4)
					{
						remove = false;
					}
				}
			}
			
			// should the bend menu be added at all?
			if (addEnabled == false && remove == false && removeAll == false)
			{
				// With nothing enabled, the submenu is omitted rather than shown with every item
				// greyed out.
				add = false;
			}
 
			// Every item is tagged with the control. The click handlers recover the control from
			// the tag and the point from m_lastContextMenuWorldLocation.
			if (add)
			{
				//create "Bend>" parent menu item
				menuitemMain = new TaggedMenuItem();
				menuitemMain.Text = TextManager.Current["bend"];
				menuitemMain.Tag = drawingControl;
				menuitemMain.Enabled = true;
				contextMenu.MenuItems.Add(menuitemMain);
				
				//add "Add" menu item
				menuItem = new TaggedMenuItem();
				menuItem.Text = TextManager.Current["addBend"];
				menuItem.Tag = drawingControl;
				menuItem.Click += HandleMenuItemAddBend_Click;
				menuItem.Enabled = addEnabled;
				menuitemMain.MenuItems.Add(menuItem);

				//add "Remove" menu item
				menuItem = new TaggedMenuItem();
				menuItem.Text = TextManager.Current["removeBend"];
				menuItem.Tag = drawingControl;
				menuItem.Click += HandleMenuItemRemoveBend_Click;
				menuItem.Enabled = remove;
				menuitemMain.MenuItems.Add(menuItem);

				menuItem = new TaggedMenuItem();
				menuItem.Text = "-";
				menuItem.Tag = drawingControl;
				menuitemMain.MenuItems.Add(menuItem);

				menuItem = new TaggedMenuItem();
				menuItem.Text = TextManager.Current["removeAllBends"];
				menuItem.Tag = drawingControl;
				menuItem.Click += HandleMenuItemRemoveAllBends_Click;
				menuItem.Enabled = removeAll;
				menuitemMain.MenuItems.Add(menuItem);

				//add "-" menu item
				menuItem = new TaggedMenuItem();
				menuItem.Text = "-";
				menuItem.Tag = drawingControl;
				contextMenu.MenuItems.Add(menuItem);			
			}
		}
		
		/// <summary>
		/// Adds Close, checked when the primitive is already closed, and Enclosed Area. Both
		/// require more than two points, and Enclosed Area also requires the primitive to be
		/// closed.
		/// </summary>
		private void ModifyContextMenuForLinePrimitive(IDrawingControl drawingControl, ILinePrimitiveDrawingObject linePrimitiveDrawingObject,
			GeometryPoint worldPoint, ContextMenu contextMenu)
		{
			TaggedMenuItem menuItem;
			bool menuItemChecked;

			// get closed state
			menuItemChecked = linePrimitiveDrawingObject.IsClosed;

			// add close item
			menuItem = new TaggedMenuItem();
			menuItem.Text = TextManager.Current["close"];
			menuItem.Tag = drawingControl;
			menuItem.Click += HandleMenuItemLinePrimitiveClose_Click;
			menuItem.Enabled = linePrimitiveDrawingObject.Points.Length > 2;
			menuItem.Checked = menuItemChecked;
			contextMenu.MenuItems.Add(menuItem);

			// add show enclosed area item
			menuItem = new TaggedMenuItem();
			menuItem.Text = TextManager.Current["enclosedArea"];
			menuItem.Tag = drawingControl;
			menuItem.Click += HandleMenuItemLinePrimitiveEnclosedArea_Click;
			menuItem.Enabled = menuItemChecked && linePrimitiveDrawingObject.Points.Length > 2;
			contextMenu.MenuItems.Add(menuItem);

			//add "-" menu item
			menuItem = new TaggedMenuItem();
			menuItem.Text = "-";
			menuItem.Tag = drawingControl;
			contextMenu.MenuItems.Add(menuItem);
		}

		
		/// <summary>
		/// Adds Reconnect and, when SupportsLinkReverse allows it, Reverse. Reconnect's tag packs
		/// the control, link and click point so that the handler does not depend on the shared
		/// last-click field.
		/// </summary>
		private void ModifyContextMenuForLink(IDrawingControl drawingControl, ILinkDrawingObject linkDrawingObject,
			GeometryPoint worldPoint, ContextMenu contextMenu)
		{
			//add "-" menu item
			contextMenu.MenuItems.Add(new MenuItem("-"));

			//add "Reconnect" menu item
			TaggedMenuItem menuItem = new TaggedMenuItem();
			menuItem.Text = TextManager.Current["reconnect"];
			menuItem.Tag = new ReconnectMenuItemArgs(drawingControl, linkDrawingObject, worldPoint);
			menuItem.Click += HandleMenuItemReconnect_Click;
			contextMenu.MenuItems.Add(menuItem); 

			if (SupportsLinkReverse(linkDrawingObject))
			{
				// add reverse menu item
				menuItem = new TaggedMenuItem();
				menuItem.Text = TextManager.Current["reverse"];
				menuItem.Tag = linkDrawingObject;
				menuItem.Click += HandleMenuItemReverse_Click;
				contextMenu.MenuItems.Add(menuItem);
			}
		}
		
		/// <summary>
		/// Offers Split when a link under the click point can be split at this node. Nodes on a
		/// layer reporting HasNonConnectiveNodes get no entry.
		/// </summary>
		protected virtual void ModifyContextMenuForNode(IDrawingControl drawingControl, INodeDrawingObject nodeDrawingObject,
			GeometryPoint worldPoint, ContextMenu contextMenu)
		{
            ILayerDefinition layerDefinition = null;
            if ((drawingControl != null) && (drawingControl.Drawing != null))
            {
                layerDefinition = drawingControl.Drawing.GetLayerDefinition(
                                    nodeDrawingObject.ElementTypeID);
            }
            if ((layerDefinition != null) && layerDefinition.HasNonConnectiveNodes)
            {
                return;
            }

			ElementIdentifierCollection identifiers0;
			ElementIdentifierCollection identifiers1;
			// FindLinks returns parallel collections: the links at the point, plus two end
			// identifier collections that LinkIndexToSplit treats as start and stop. The same
			// index addresses one link in all three.
			ElementIdentifierCollection identifiers2 = drawingControl.FindLinks(worldPoint, out identifiers0, out identifiers1);
		
			int linkIndex = LinkIndexToSplit(identifiers2, identifiers0, identifiers1, nodeDrawingObject);
			if (linkIndex != -1)
			{
				//add "-" menu item
				contextMenu.MenuItems.Add(new MenuItem("-"));

				//add "Split" menu item
				TaggedMenuItem menuItem = new TaggedMenuItem();
				menuItem.Text = TextManager.Current["split"];
				// The chosen link and its two ends are captured in the tag now, so the split acts
				// on what was under the cursor when the menu opened.
				menuItem.Tag = new SplitMenuItemArgs(drawingControl, nodeDrawingObject, 
					identifiers2[linkIndex], identifiers0[linkIndex], identifiers1[linkIndex]);
				menuItem.Click += HandleMenuItemSplit_Click;
				contextMenu.MenuItems.Add(menuItem);
			}
		}
		
		/// <summary>
		/// Returns the index of the first link neither of whose ends is this node, or -1. For
		/// example, with links whose start/stop IDs are (7,9) and (3,5), and node ID 7, the result
		/// is 1.
		/// </summary>
		protected virtual int LinkIndexToSplit(ElementIdentifierCollection linkIdentifiers,
			ElementIdentifierCollection startIdentifiers, ElementIdentifierCollection stopIdentifiers,
			INodeDrawingObject nodeDrawingObject)
		{
			int returnLinkIndex = -1;
			for (int index = 0; index < linkIdentifiers.Count; index++)
			{
				if(startIdentifiers[index].ID != nodeDrawingObject.ID && stopIdentifiers[index].ID != nodeDrawingObject.ID)
				{
					returnLinkIndex = index;
					break;
				}
			}
			return returnLinkIndex;
		}

        /// <summary>
        /// Adds a Bend submenu for a polygon. A click on a vertex handle enables Remove, and a
        /// click on an edge enables Add. A click on neither adds nothing. Remove is disabled for
        /// polygons with four points or fewer, even though the submenu still appears.
        /// </summary>
        private void ModifyContextMenuForPolygon(IDrawingControl drawingControl, IPolygonDrawingObject polygonDrawingObject,
            GeometryPoint worldPoint, ContextMenu contextMenu)
        {
            TaggedMenuItem menuitemMain;
            TaggedMenuItem menuItem;
            
            bool add = false;
            bool addEnabled = false;
            bool remove = false;

            // Handles are tested only when the polygon has more than two points.
            if (polygonDrawingObject.Points.Length > 2)
            {
                foreach (IDrawingObjectHandle handle in polygonDrawingObject.GetHandles())
                {
                    if (handle.ContainsPoint(worldPoint.X, worldPoint.Y, drawingControl))
                    {
                        add = true;
                        remove = true;
                        break;
                    }
                }
            }

            if (!remove )
            {
                if (polygonDrawingObject.IsPointOnEdge(worldPoint.X, worldPoint.Y, drawingControl))
                {
                    add = true;
                    addEnabled = true;
                }
            }

            // should the bend menu be added at all?
            if (!addEnabled && !remove)
            {
                add = false;
            }

            // This runs after the decision to show the submenu. A vertex click on a four-point
            // polygon therefore shows Bend with both Add and Remove disabled.
            if (polygonDrawingObject.Points.Length <= 4)
            {
                remove = false;
            }

            if (add)
            {
                //create "Bend>" parent menu item
                menuitemMain = new TaggedMenuItem();
                menuitemMain.Text = TextManager.Current["bend"];
                menuitemMain.Tag = drawingControl;
                menuitemMain.Enabled = true;
                contextMenu.MenuItems.Add(menuitemMain);
                
                //add "Add" menu item
                menuItem = new TaggedMenuItem();
                menuItem.Text = TextManager.Current["addBend"];
                menuItem.Tag = drawingControl;
                menuItem.Click += HandleMenuItemAddBend_Click;
                menuItem.Enabled = addEnabled;
                menuitemMain.MenuItems.Add(menuItem);

                //add "Remove" menu item
                menuItem = new TaggedMenuItem();
                menuItem.Text = TextManager.Current["removeBend"];
                menuItem.Tag = drawingControl;
                menuItem.Click += HandleMenuItemRemoveBend_Click;
                menuItem.Enabled = remove;
                menuitemMain.MenuItems.Add(menuItem);

                //add "-" menu item
                menuItem = new TaggedMenuItem();
                menuItem.Text = "-";
                menuItem.Tag = drawingControl;
                contextMenu.MenuItems.Add(menuItem);			
            }
        }

		/// <summary>
		/// Asks the control's selection for the object at the world point. The context menu uses
		/// this first, before any selection change.
		/// </summary>
		protected IDrawingObject GetDrawingObject(IDrawingControl drawingControl, GeometryPoint worldPoint)
		{
			return drawingControl.DrawingObjectSelection.GetSelectedObjectAt(worldPoint.X, worldPoint.Y, drawingControl);
		}

        /// <summary>
        /// Adds Rotate and Scale for any text object. Their handlers look the object up again at
        /// the stored click point.
        /// </summary>
        private void ModifyContextMenuForText(IDrawingControl drawingControl, ITextDrawingObject textDrawingObject,
            GeometryPoint worldPoint, ContextMenu contextMenu)
        {
            TaggedMenuItem menuItem;

            //add "Rotate" menu item
            menuItem = new TaggedMenuItem();
            menuItem.Text = TextManager.Current["rotate"];
            menuItem.Tag = drawingControl;
            menuItem.Click += HandleMenuItemRotate_Click;
            menuItem.Enabled = true;
            contextMenu.MenuItems.Add(menuItem);

			//add "Scale" menu item
			menuItem = new TaggedMenuItem();
			menuItem.Text = TextManager.Current["scale"];
			menuItem.Tag = drawingControl;
			menuItem.Click += HandleMenuItemScale_Click;
			menuItem.Enabled = true;
			contextMenu.MenuItems.Add(menuItem);
        }

		/// <summary>
		/// Adds Edit Text for text primitives. GetContextMenu calls it in addition to the Rotate
		/// and Scale entries.
		/// </summary>
		private void ModifyContextMenuForTextPrimitive(IDrawingControl drawingControl, ITextDrawingObject textDrawingObject,
			GeometryPoint worldPoint, ContextMenu contextMenu)
		{
			TaggedMenuItem menuItem;

			//add "Edit Text" menu item
			menuItem = new TaggedMenuItem();
			menuItem.Text = TextManager.Current["hdt.menu.EditTextWithEllipsis"];
			menuItem.Tag = drawingControl;
			menuItem.Click += HandleMenuItemEditText_Click;
			menuItem.Enabled = true;
			contextMenu.MenuItems.Add(menuItem);
		}

        /// <summary>
        /// Adds a Scale entry for a colour coding legend. It uses a separate handler because
        /// legends scale through their own interaction.
        /// </summary>
        private void ModifyContextMenuForColorCodingLegend(IDrawingControl drawingControl, IColorCodingLegendDrawingObject legendDrawingObject,
            GeometryPoint worldPoint, ContextMenu contextMenu)
        {
            TaggedMenuItem menuItem = new TaggedMenuItem();

            menuItem = new TaggedMenuItem();
            menuItem.Text = TextManager.Current["scale"];
            menuItem.Tag = drawingControl;
            menuItem.Click += HandleMenuItemScaleLegend_Click;
            menuItem.Enabled = true;
            contextMenu.MenuItems.Add(menuItem);
        }

		/// <summary>
		/// Adds Reverse, enabled only if CanReverseDirectedNode agrees, followed by a separator.
		/// </summary>
		protected virtual void ModifyContextMenuForDirectedNode(IDrawingControl drawingControl,
			IDirectedNodeDrawingObject directedNodeDrawingObject, GeometryPoint worldPoint, ContextMenu contextMenu)
		{
            TaggedMenuItem menuItem = new TaggedMenuItem();
            menuItem.Text = TextManager.Current["reverse"];
            menuItem.Tag = drawingControl;
            menuItem.Click += HandleMenuItemReverseDirectedNode_Click;
            menuItem.Enabled = CanReverseDirectedNode(directedNodeDrawingObject);
            contextMenu.MenuItems.Add(menuItem);

			contextMenu.MenuItems.Add(new TaggedMenuItem("-"));
		}

        /// <summary>
        /// Base answer is false after calling ImplementedBySubclass. The Reverse entry stays
        /// disabled unless a subclass overrides this.
        /// </summary>
        protected virtual bool CanReverseDirectedNode(IDirectedNodeDrawingObject directedNodeDrawingObject)
        {
            ImplementedBySubclass();
            return false;
        }

		/// <summary>
		/// Builds the right-click menu for the object under the cursor. It may first change the
		/// selection to that object, then appends type-specific entries and the common Delete, Pan,
		/// Zoom and selection-set entries. The world point is stored last for the click handlers.
		/// </summary>
		public override ContextMenu GetContextMenu(IDrawingControl drawingControl, MouseEventArgs e)
		{
            ContextMenu contextMenu = new ContextMenu();

			GeometryPoint devicePoint = new GeometryPoint(e.X, e.Y);
			GeometryPoint worldPoint = drawingControl.DeviceToWorld(devicePoint);
            
            // Composite sub-objects are not auto-selected here, and their menus receive no common
            // entries below.
            IDrawingObject drawingObject = GetDrawingObject(drawingControl, worldPoint);
            if(drawingObject != null && !(drawingObject is ICompositeSubDrawingObject))
            {
                // Right-clicking an unselected object makes it the only selection, so that Delete
                // and the other common entries act on what was clicked.
                if (!drawingControl.DrawingObjectSelection.Selection.Contains(drawingObject))
				{
					drawingControl.DrawingObjectSelection.ClearSelection(false);
                    drawingControl.DrawingObjectSelection.ToggleSelection(new Object[] { drawingObject });
                }
                // The object is re-resolved against the proper selection by a ContainsPoint test,
                // so the type checks below see what the selection considers hit. This can also
                // come back null.
                drawingObject = GetDrawingObject(drawingControl, 
                    drawingControl.DrawingObjectSelection.GetProperSelection(), worldPoint);
            }

			// These checks are not exclusive. An object that is both a polyline and a line
			// primitive receives both sets of entries, and a text primitive receives both text
			// sets.
			if (drawingObject is IPolylineDrawingObject)
			{
				ModifyContextMenuForPolyline(drawingControl, (IPolylineDrawingObject)drawingObject, worldPoint, contextMenu);
			}
			if (drawingObject is ILinePrimitiveDrawingObject)
			{
				ModifyContextMenuForLinePrimitive(drawingControl, (ILinePrimitiveDrawingObject)drawingObject, worldPoint, contextMenu);
			}

            if (drawingObject is IPolygonDrawingObject)
            {
                ModifyContextMenuForPolygon(drawingControl, (IPolygonDrawingObject)drawingObject, worldPoint, contextMenu);
            }

            if (drawingObject is ITextDrawingObject)
            {
                ModifyContextMenuForText(drawingControl, (ITextDrawingObject)drawingObject, worldPoint, contextMenu);
            }

			if (drawingObject is TextPrimitiveDrawingObject)
			{
				ModifyContextMenuForTextPrimitive(drawingControl, (ITextDrawingObject)drawingObject, worldPoint, contextMenu);
			}
			
            if (drawingObject is IDirectedNodeDrawingObject)
            {
                ModifyContextMenuForDirectedNode(drawingControl, (IDirectedNodeDrawingObject)drawingObject, worldPoint, contextMenu);
            }

            if (drawingObject is IColorCodingLegendDrawingObject)
            {
                ModifyContextMenuForColorCodingLegend(drawingControl, (IColorCodingLegendDrawingObject)drawingObject, worldPoint, contextMenu);
            }

            // A null object passes this test, so a click on empty space still gets Delete, Pan,
            // Zoom and the selection-set entries.
            if (!(drawingObject is ICompositeSubDrawingObject))
            {
                //add "Delete" menu item
                TaggedMenuItem menuItem = new TaggedMenuItem();
                menuItem.Text = TextManager.Current["delete"];
                menuItem.Tag = drawingControl;
                menuItem.Click += HandleMenuItemDelete_Click;
                // Delete is enabled only when something is selected and the selection is not
                // entirely composite parts.
                menuItem.Enabled = drawingControl.DrawingObjectSelection.Selection.Count > 0 && !drawingControl.DrawingObjectSelection.IsAllSubDrawingObjects(true);
                contextMenu.MenuItems.Add(menuItem);

                //add "-" menu item
                contextMenu.MenuItems.Add(new MenuItem("-"));

                //add "Pan" menu item
                menuItem = new TaggedMenuItem();
                menuItem.Text = TextManager.Current["pan"];
                menuItem.Tag = drawingControl;
                menuItem.Click += HandleMenuItemPan_Click;
                menuItem.Enabled = true;
                contextMenu.MenuItems.Add(menuItem);

                //add "Zoom" menu item
                menuItem = new TaggedMenuItem();
                menuItem.Text = TextManager.Current["zoom"];
                menuItem.Tag = drawingControl;
                menuItem.Click += HandleMenuItemZoom_Click;
                menuItem.Enabled = true;
                contextMenu.MenuItems.Add(menuItem);

                // Add "-" menu item
                contextMenu.MenuItems.Add(new MenuItem("-"));

                // Create Selection Set menuItem
                menuItem = new TaggedMenuItem();
                menuItem.Text = TextManager.Current["createSelectionSetMenuItem"];
                menuItem.Tag = drawingControl;
                menuItem.Click += HandleMenuItemCreateSelectionSet_Click;
                // The three selection-set entries are enabled only when
                // ContainsDomainDrawingObjects reports domain objects in the selection.
                menuItem.Enabled = drawingControl.DrawingObjectSelection.ContainsDomainDrawingObjects();
                contextMenu.MenuItems.Add(menuItem);

                // add to Selection Set menuItem
                menuItem = new TaggedMenuItem();
                menuItem.Text = TextManager.Current["addToSelectionSetMenuItem"];
                menuItem.Tag = drawingControl;
                menuItem.Click += HandleMenuItemAddToSelectionSet_Click;
                menuItem.Enabled = drawingControl.DrawingObjectSelection.ContainsDomainDrawingObjects();
                contextMenu.MenuItems.Add(menuItem);

                // remove from Selection Set menuItem
                menuItem = new TaggedMenuItem();
                menuItem.Text = TextManager.Current["removeFromSelectionSetMenuItem"];
                menuItem.Tag = drawingControl;
                menuItem.Click += HandleMenuItemRemoveFromSelectionSet_Click;
                menuItem.Enabled = drawingControl.DrawingObjectSelection.ContainsDomainDrawingObjects();
                contextMenu.MenuItems.Add(menuItem);


                // Link and node entries are appended after the common block, so they appear at the
                // bottom of the menu.
                if (drawingObject is ILinkDrawingObject)
                {
                    ModifyContextMenuForLink(drawingControl, (ILinkDrawingObject)drawingObject, worldPoint, contextMenu);
                }

                if (drawingObject is INodeDrawingObject)
                {
                    ModifyContextMenuForNode(drawingControl, (INodeDrawingObject)drawingObject, worldPoint, contextMenu);
                }
            }
			
			//store the last world location
			m_lastContextMenuWorldLocation = worldPoint;
            
			return contextMenu;
		}
						
		/// <summary>
		/// Deletes through the same path as the Delete key, using the control stored in the item's
		/// tag.
		/// </summary>
		private void HandleMenuItemDelete_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			RemoveSelection((IDrawingControl)menuItem.Tag);
		}

		/// <summary>
		/// Pan and Zoom only raise events; the listener decides what happens.
		/// </summary>
		private void HandleMenuItemPan_Click(object sender, EventArgs e)
		{
			OnPanSelected();
		}
		
		private void HandleMenuItemZoom_Click(object sender, EventArgs e)
		{
			OnZoomSelected();
		}
		
		/// <summary>
		/// Converts the proper selection to an ID collection and passes it to the subclass's
		/// selection-set hook.
		/// </summary>
		private void HandleMenuItemCreateSelectionSet_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			IDrawingControl drawingControl = (IDrawingControl) menuItem.Tag;
			CreateDomainSelectionSet(CreateHmIDCollectionFromSelection(drawingControl));
		}

		/// <summary>
		/// Collects IDs in proper-selection order. The result can be empty when only non-domain
		/// composites are selected.
		/// </summary>
		private HmIDCollection CreateHmIDCollectionFromSelection(IDrawingControl adrawingControl)
		{
			HmIDCollection hmIDCollection = new HmIDCollection();
			IList selection = adrawingControl.DrawingObjectSelection.GetProperSelection();

			foreach (IDrawingObject drawingObject in selection)
			{
				if (!(drawingObject is INonDomainCompositeDrawingObject))  //this filters out all our canned composite label sub classes.
				{
					hmIDCollection.Add(drawingObject.ID);
				}
			}

			return hmIDCollection;
		}

		/// <summary>
		/// These hooks do nothing useful in the base beyond calling ImplementedBySubclass.
		/// </summary>
		protected virtual void CreateDomainSelectionSet(HmIDCollection aids)
		{
			ImplementedBySubclass();
		}

		protected virtual void AddToDomainSelectionSet(HmIDCollection aids)
		{
			ImplementedBySubclass();
		}

		protected virtual void RemoveFromSelectionSet(HmIDCollection ids)
		{ 
			ImplementedBySubclass();
		}

		private void HandleMenuItemAddToSelectionSet_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			IDrawingControl drawingControl = (IDrawingControl)menuItem.Tag;
			AddToDomainSelectionSet(CreateHmIDCollectionFromSelection(drawingControl));
		}

		private void HandleMenuItemRemoveFromSelectionSet_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			IDrawingControl drawingControl = (IDrawingControl)menuItem.Tag;
			RemoveFromSelectionSet(CreateHmIDCollectionFromSelection(drawingControl));
		}

		/// <summary>
		/// Inserts a vertex at the stored click point into the first selected polyline or polygon
		/// whose segment or edge contains that point. Only that one object is changed.
		/// </summary>
		private void HandleMenuItemAddBend_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			IDrawingControl drawingControl = menuItem.Tag as IDrawingControl;
			IList selection = drawingControl.DrawingObjectSelection.GetProperSelection();
			
			for(int index = 0; index < selection.Count; index++)
			{
				if (selection[index] is IPolylineDrawingObject)
				{
					PolylineDrawingObject polylineDrawingObject = selection[index] as PolylineDrawingObject;
					int lineSegmentIndex;
					if (polylineDrawingObject.ContainsPoint(m_lastContextMenuWorldLocation.X,
						m_lastContextMenuWorldLocation.Y, drawingControl, out lineSegmentIndex))
					{
						GeometryPoint[] points = polylineDrawingObject.Points;
						GeometryPoint[] newPoints = new GeometryPoint[points.Length + 1];
						// The new point goes after the hit segment's start vertex. For example,
						// with points [A,B,C] and segment index 1, two points are copied, P is
						// placed at index 2 and C moves to index 3, giving [A,B,P,C].
						Array.Copy(points, 0, newPoints, 0, lineSegmentIndex + 1);
						newPoints[lineSegmentIndex + 1] = new GeometryPoint(m_lastContextMenuWorldLocation.X,
							m_lastContextMenuWorldLocation.Y);
						Array.Copy(points, lineSegmentIndex + 1, newPoints, lineSegmentIndex + 2, points.Length -
							(lineSegmentIndex + 1));

						// Line primitives are updated through an undoable action here. Other
						// polylines go to UpdateLinkFeatureGeometry, which throws unless
						// overridden.
						if(polylineDrawingObject is ILinePrimitiveDrawingObject)
						{
							UpdateLinePrimitiveGeometry(drawingControl, (ILinePrimitiveDrawingObject)polylineDrawingObject, newPoints);
						}
						else
						{
							UpdateLinkFeatureGeometry(polylineDrawingObject.ElementTypeID, polylineDrawingObject.ID, newPoints);
						}
						break;
					}
				}
				else if (selection[index] is IPolygonDrawingObject)
				{
					PolygonDrawingObject polygonDrawingObject = selection[index] as PolygonDrawingObject;
					int pointIndex;
					// Polygons use the edge index from IsPointOnEdge in the same insert-after way.
					// The result goes to UpdatePolygonFeatureGeometry, which throws unless
					// overridden.
					if (polygonDrawingObject.IsPointOnEdge(m_lastContextMenuWorldLocation.X,
						m_lastContextMenuWorldLocation.Y, drawingControl, out pointIndex))
					{
						GeometryPoint[] points = polygonDrawingObject.Points;
						GeometryPoint[] newPoints = new GeometryPoint[points.Length + 1];
						Array.Copy(points, 0, newPoints, 0, pointIndex + 1);
						newPoints[pointIndex + 1] = new GeometryPoint(m_lastContextMenuWorldLocation.X,
							m_lastContextMenuWorldLocation.Y);
						Array.Copy(points, pointIndex + 1, newPoints, pointIndex + 2, points.Length -
							(pointIndex + 1));

						UpdatePolygonFeatureGeometry(polygonDrawingObject.ElementTypeID, polygonDrawingObject.ID, newPoints);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Deletes the vertex whose handle contains the stored click point, in the first selected
		/// polyline or polygon that has such a handle.
		/// </summary>
		private void HandleMenuItemRemoveBend_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			IDrawingControl drawingControl = menuItem.Tag as IDrawingControl;
			IList selection = drawingControl.DrawingObjectSelection.GetProperSelection();
			
			for(int index = 0; index < selection.Count; index++)
			{
				if (selection[index] is IPolylineDrawingObject)
				{
					PolylineDrawingObject polylineDrawingObject = selection[index] as PolylineDrawingObject;
					
					// Handles are scanned in order, and the first one containing the point decides
					// which vertex is removed.
					IDrawingObjectHandle[] handles = polylineDrawingObject.GetHandles();
					for (int handleIndex = 0; handleIndex < handles.Length; handleIndex++)
					{
						if(handles[handleIndex].ContainsPoint(m_lastContextMenuWorldLocation.X, 
							m_lastContextMenuWorldLocation.Y, drawingControl))
						{
							if(polylineDrawingObject is ILinePrimitiveDrawingObject)
							{
								// For line primitives the point to drop is the handle's own Index
								// into Points.
								int removeIndex = handles[handleIndex].Index;
								GeometryPoint[] points = (polylineDrawingObject).Points;
								GeometryPoint[] newPoints = new GeometryPoint[points.Length - 1];
								// Dropping the first point of a closed primitive shifts the rest
								// down and re-closes on the new first point. For example,
								// [A,B,C,A] becomes [B,C,A] and then [B,C,B].
								if (removeIndex == 0)
								{
									// the first point was clicked on. Need to shift everything down and readd the last point as needed
									Array.Copy(points, 1, newPoints, 0, newPoints.Length);
									if (((ILinePrimitiveDrawingObject)polylineDrawingObject).IsClosed)
									{
										newPoints[newPoints.Length - 1] = newPoints[0];
									}
								}
								else if (removeIndex == points.Length - 1)
								{
									//The last point was clicked on. Don't need to shift anything but we need to update the first point as needed
									Array.Copy(points, 0, newPoints, 0, newPoints.Length);
									// Dropping the last point of a closed primitive re-closes by
									// copying the new last point to the front. For example,
									// [A,B,C,A] becomes [A,B,C] and then [C,B,C].
									if (((ILinePrimitiveDrawingObject)polylineDrawingObject).IsClosed)
									{
										newPoints[0] = newPoints[newPoints.Length - 1];
									}
								}
								else
								{
									//Some point in the middle was clicked on. don't need to update the first/last points
									Array.Copy(points, 0, newPoints, 0, removeIndex);
									// A middle removal keeps both ends. For example, removing
									// index 1 from [A,B,C,D] gives [A,C,D].
									Array.Copy(points, removeIndex + 1, newPoints, removeIndex, newPoints.Length - removeIndex);
								}
								UpdateLinePrimitiveGeometry(drawingControl, (ILinePrimitiveDrawingObject)polylineDrawingObject, newPoints);
							}
							else
							{
								// For other polylines the handle position, not a handle Index, is
								// used, and the point removed is points[handleIndex + 1]. For
								// example, handleIndex 0 on [A,B,C,D] gives [A,C,D].
								GeometryPoint[] points = polylineDrawingObject.Points;
								GeometryPoint[] newPoints = new GeometryPoint[points.Length - 1];
								Array.Copy(points, 0, newPoints, 0, handleIndex + 1);
								Array.Copy(points, handleIndex + 2, newPoints, handleIndex + 1, points.Length -
									(handleIndex + 2));
								UpdateLinkFeatureGeometry(polylineDrawingObject.ElementTypeID, polylineDrawingObject.ID, newPoints);
							}
							break;
						}
					}
				}
				else if (selection[index] is IPolygonDrawingObject)
				{
					PolygonDrawingObject polygonDrawingObject = selection[index] as PolygonDrawingObject;
					
					IDrawingObjectHandle[] handles = polygonDrawingObject.GetHandles();
					for (int handleIndex = 0; handleIndex < handles.Length; handleIndex++)
					{
						if(handles[handleIndex].ContainsPoint(m_lastContextMenuWorldLocation.X, 
							m_lastContextMenuWorldLocation.Y, drawingControl))
						{
                            GeometryPoint[] points = polygonDrawingObject.Points;
                            GeometryPoint[] newPoints = new GeometryPoint[points.Length - 1];

                            // A handle at either end of the ring drops the shared start/end point
                            // and closes on the next one. For example, [A,B,C,D,A] becomes
                            // [B,C,D,B].
                            if ((handleIndex == 0) || (handleIndex == points.Length - 1))
                            {
                                //Before/after first point is clicked on, reconnect first and last nodes
                                Array.Copy(points, 1, newPoints, 0, points.Length - 2);
                                newPoints[newPoints.Length - 1] = newPoints[0];
                            }
                            else
                            {
                                //Delete selected middle node
                                Array.Copy(points, 0, newPoints, 0, handleIndex);
                                // A middle handle removes just that point. For example, handle 2
                                // on [A,B,C,D,A] gives [A,B,D,A].
                                Array.Copy(points, handleIndex + 1, newPoints, handleIndex, points.Length -
                                    (handleIndex + 1));
                            }

							UpdatePolygonFeatureGeometry(polygonDrawingObject.ElementTypeID, polygonDrawingObject.ID, newPoints);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Straightens polylines by keeping only their first and last points. Polygons in the
		/// selection are not touched.
		/// </summary>
		private void HandleMenuItemRemoveAllBends_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			IDrawingControl drawingControl = menuItem.Tag as IDrawingControl;
			IList selection = drawingControl.DrawingObjectSelection.GetProperSelection();

			GeometryPoint[] newPoints;

			for (int index = 0; index < selection.Count; index++)
			{
				if (selection[index] is IPolylineDrawingObject)
				{
					PolylineDrawingObject polylineDrawingObject = selection[index] as PolylineDrawingObject;

					// With exactly one selected object, that polyline is straightened wherever the
					// menu was opened, then the loop ends.
					if (selection.Count == 1)
					{
						// We don't have a point so we'll just grab the ends and call it a day
						GeometryPoint[] points = polylineDrawingObject.Points;
						newPoints = new GeometryPoint[2];
						newPoints[0] = points[0];
						newPoints[1] = points[points.Length - 1];
						if (polylineDrawingObject is ILinePrimitiveDrawingObject)
						{
							UpdateLinePrimitiveGeometry(drawingControl, (ILinePrimitiveDrawingObject)polylineDrawingObject, newPoints);
						}
						else
						{
							UpdateLinkFeatureGeometry(polylineDrawingObject.ElementTypeID, polylineDrawingObject.ID, newPoints);
						}
						break;
					}
					else if (polylineDrawingObject.Points.Length > 2
						 && polylineDrawingObject.ContainsPoint(m_lastContextMenuWorldLocation.X,
						m_lastContextMenuWorldLocation.Y, drawingControl))
					{
						// With several objects selected, only the first polyline with more than
						// two points that contains the stored click point is straightened.
						GeometryPoint[] points = polylineDrawingObject.Points;
						newPoints = new GeometryPoint[2];
						newPoints[0] = points[0];
						newPoints[1] = points[points.Length - 1];
						if (polylineDrawingObject is ILinePrimitiveDrawingObject)
						{
							UpdateLinePrimitiveGeometry(drawingControl, (ILinePrimitiveDrawingObject)polylineDrawingObject, newPoints);
						}
						else
						{
							UpdateLinkFeatureGeometry(polylineDrawingObject.ElementTypeID, polylineDrawingObject.ID, newPoints);
						}
						break;
					}
				}
			}
		}

		
		/// <summary>
		/// Starts an interactive rotation of the text object under the stored click point. It does
		/// nothing if the selection has no text object there.
		/// </summary>
		private void HandleMenuItemRotate_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			IDrawingControl drawingControl = menuItem.Tag as IDrawingControl;

			// determine the last text drawing object
			m_lastRotatedTextDrawingObject = drawingControl.DrawingObjectSelection.GetSelectedObjectAt(
				m_lastContextMenuWorldLocation.X, 
				m_lastContextMenuWorldLocation.Y, 
				drawingControl) as ITextDrawingObject;
			if (m_lastRotatedTextDrawingObject == null)
			{
				return;
			}

			// cache the start angle;
			m_startAngle = m_lastRotatedTextDrawingObject.Angle;

			// get the screen location of the text drawing object; include any drawing offset in the stored location
			GeometryPoint location = m_lastRotatedTextDrawingObject.Location;
            // The object's location plus its current drawing offset is converted to device pixels
            // and truncated to integers, giving the pivot the rotation interaction starts from.
            GeometryPoint currentOffset = m_lastRotatedTextDrawingObject.GetCurrentDrawingOffset();
            location.MoveBy(currentOffset.X, currentOffset.Y);
            
            GeometryPoint deviceLocation = drawingControl.WorldToDevice(location);
            Point startLocation = new Point((int) deviceLocation.X, (int) deviceLocation.Y);

			// create the rotation interaction
			IDrawingInteraction drawingInteraction =  new RotationDrawingInteraction(drawingControl, startLocation,
                m_lastRotatedTextDrawingObject);
            drawingInteraction.InteractionCompleted += HandleRotationInteractionCompleted;
			drawingInteraction.InteractionCancelled += HandleRotationInteractionCancelled;
        }

		/// <summary>
		/// Same flow as rotation but for scale. It captures the starting scale in the shared
		/// m_startScale field.
		/// </summary>
		private void HandleMenuItemScale_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			IDrawingControl drawingControl = menuItem.Tag as IDrawingControl;

			// determine the last text drawing object
			m_lastScaledTextDrawingObject = drawingControl.DrawingObjectSelection.GetSelectedObjectAt(
				m_lastContextMenuWorldLocation.X, 
				m_lastContextMenuWorldLocation.Y, 
				drawingControl) as ITextDrawingObject;
			if (m_lastScaledTextDrawingObject == null)
			{
				return;
			}

			// cache the start scale;
			m_startScale = m_lastScaledTextDrawingObject.Scale;

			// get the screen location of the text drawing object; include any drawing offset in the stored location
            GeometryPoint location = m_lastScaledTextDrawingObject.Location;
            // The drawing offset is added before converting to device space, as in rotation.
            GeometryPoint currentOffset = m_lastScaledTextDrawingObject.GetCurrentDrawingOffset();
            location.MoveBy(currentOffset.X, currentOffset.Y);

            GeometryPoint deviceLocation = drawingControl.WorldToDevice(location);

            Point startLocation = new Point((int) deviceLocation.X, (int) deviceLocation.Y);

			// create the scale interaction
			IDrawingInteraction drawingInteraction = new ScaleDrawingInteraction(drawingControl, startLocation, m_lastScaledTextDrawingObject);
			drawingInteraction.InteractionCompleted += HandleScaleInteractionCompleted;
			drawingInteraction.InteractionCancelled += HandleScaleInteractionCancelled;
		}

        /// <summary>
        /// Starts scaling a colour coding legend found at the stored click point. It writes the
        /// same m_startScale field used for text scaling.
        /// </summary>
        private void HandleMenuItemScaleLegend_Click(object sender, EventArgs e)
        {
            TaggedMenuItem menuItem = (TaggedMenuItem)sender;
            IDrawingControl drawingControl = menuItem.Tag as IDrawingControl;

            // determine the last legend drawing object
            m_lastScaledLegendDrawingObject = drawingControl.DrawingObjectSelection.GetSelectedObjectAt(
                m_lastContextMenuWorldLocation.X,
                m_lastContextMenuWorldLocation.Y,
                drawingControl) as IColorCodingLegendDrawingObject;
            if (m_lastScaledLegendDrawingObject == null)
            {
                return;
            }

            // cache the start scale;
            m_startScale = m_lastScaledLegendDrawingObject.Scale;

            // get the screen location of the legend drawing object
            GeometryPoint location = m_lastScaledLegendDrawingObject.Location;

            // The legend's location is converted to device space as it stands, with no drawing
            // offset added, unlike the text paths.
            GeometryPoint deviceLocation = drawingControl.WorldToDevice(location);

            Point startLocation = new Point((int)deviceLocation.X, (int)deviceLocation.Y);

            // create the scale interaction
            IDrawingInteraction drawingInteraction = new ScaleLegendDrawingInteraction(drawingControl, startLocation, m_lastScaledLegendDrawingObject);
            drawingInteraction.InteractionCompleted += HandleScaleLegendInteractionCompleted;
            drawingInteraction.InteractionCancelled += HandleScaleLegendInteractionCancelled;
        }


		/// <summary>
		/// Passes the text object found at the stored click point to EditTextPrimitive, which
		/// throws unless overridden.
		/// </summary>
		private void HandleMenuItemEditText_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			IDrawingControl drawingControl = menuItem.Tag as IDrawingControl;

			// determine the last text drawing object
			ITextDrawingObject textDrawingObject = drawingControl.DrawingObjectSelection.GetSelectedObjectAt(
				m_lastContextMenuWorldLocation.X,
				m_lastContextMenuWorldLocation.Y,
				drawingControl) as ITextDrawingObject;

			EditTextPrimitive(drawingControl, textDrawingObject);
		}
				
		/// <summary>
		/// Uses the selection's directed-node lookup at the stored point, then calls
		/// ReverseDirectedNode, which throws unless overridden.
		/// </summary>
		private void HandleMenuItemReverseDirectedNode_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			IDrawingControl drawingControl = menuItem.Tag as IDrawingControl;
			IDirectedNodeDrawingObject directedNodeDrawingObject = drawingControl.DrawingObjectSelection.GetSelectedDirectedNodeObjectAt(
				m_lastContextMenuWorldLocation.X, 
				m_lastContextMenuWorldLocation.Y, 
				drawingControl);
			
			ReverseDirectedNode(directedNodeDrawingObject);
		}
		
		/// <summary>
		/// Toggles closure of the line primitive at the stored point. The base
		/// ToggleLinePrimitiveClosed does this through an undoable action.
		/// </summary>
		private void HandleMenuItemLinePrimitiveClose_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			IDrawingControl drawingControl = menuItem.Tag as IDrawingControl;
			ILinePrimitiveDrawingObject linePrimitiveDrawingObject = drawingControl.DrawingObjectSelection.GetSelectedObjectAt(
				m_lastContextMenuWorldLocation.X, 
				m_lastContextMenuWorldLocation.Y, 
				drawingControl) as ILinePrimitiveDrawingObject;
			
			ToggleLinePrimitiveClosed(drawingControl, linePrimitiveDrawingObject);
		}

		/// <summary>
		/// Forwards the line primitive at the stored point to ShowLinePrimitiveEnclosedArea, which
		/// throws unless overridden.
		/// </summary>
		private void HandleMenuItemLinePrimitiveEnclosedArea_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			IDrawingControl drawingControl = menuItem.Tag as IDrawingControl;
			ILinePrimitiveDrawingObject linePrimitiveDrawingObject = drawingControl.DrawingObjectSelection.GetSelectedObjectAt(
				m_lastContextMenuWorldLocation.X, 
				m_lastContextMenuWorldLocation.Y, 
				drawingControl) as ILinePrimitiveDrawingObject;
			
			ShowLinePrimitiveEnclosedArea(drawingControl, linePrimitiveDrawingObject);
		}
		
		/// <summary>
		/// The interaction has already rotated the object live. The old angle is handed to
		/// SetTextObjectAngle alongside the object, which then holds the new angle, and the control
		/// is redrawn.
		/// </summary>
		private void HandleRotationInteractionCompleted(object sender, DrawingInteractionEventArgs e)
		{
			// set the angle on the text drawing object
			SetTextObjectAngle(e.DrawingControl, m_lastRotatedTextDrawingObject, m_startAngle);

			// refresh the screen
			e.DrawingControl.Restore();
		}

		/// <summary>
		/// Cancelling puts the object back at the angle captured before the interaction began.
		/// </summary>
		private void HandleRotationInteractionCancelled(object sender, DrawingInteractionEventArgs e)
		{
			// cancel the rotation
			m_lastRotatedTextDrawingObject.RotateObjectTo(m_startAngle);

			// refresh the screen
			e.DrawingControl.Restore();
		}

		/// <summary>
		/// Same pattern as rotation: the object already carries the new scale, and the captured
		/// starting scale is handed over with it.
		/// </summary>
		private void HandleScaleInteractionCompleted(object sender, DrawingInteractionEventArgs e)
		{
			// set the scale on the text drawing object
			SetTextObjectScale(e.DrawingControl, m_lastScaledTextDrawingObject, m_startScale);

			// refresh the screen
			e.DrawingControl.Restore();
		}

		/// <summary>
		/// Cancelling restores the captured starting scale.
		/// </summary>
		private void HandleScaleInteractionCancelled(object sender, DrawingInteractionEventArgs e)
		{
			// cancel the scaling
			m_lastScaledTextDrawingObject.ScaleObjectTo(m_startScale);

			// refresh the screen
			e.DrawingControl.Restore();
		}
		
		/// <summary>
		/// Hands the legend and its starting scale to SetLegendObjectScale, then redraws.
		/// </summary>
		private void HandleScaleLegendInteractionCompleted(object sender, DrawingInteractionEventArgs e)
		{
			// set the scale on the legend drawing object
			SetLegendObjectScale(e.DrawingControl, m_lastScaledLegendDrawingObject, m_startScale);

			// refresh the screen
			e.DrawingControl.Restore();
		}

		/// <summary>
		/// Legends are reverted by assigning Scale directly rather than through a scaling method.
		/// </summary>
		private void HandleScaleLegendInteractionCancelled(object sender, DrawingInteractionEventArgs e)
		{
			// cancel the scaling
			m_lastScaledLegendDrawingObject.Scale = m_startScale;

			// refresh the screen
			e.DrawingControl.Restore();
		}
		
		/// <summary>
		/// Detaches the end of the link nearer to the original click. The device position of that
		/// end's neighbouring vertex is passed as the soft anchor. For example, with points [S,M,E]
		/// and a click nearer S, the start is reconnected with M as the anchor. Nothing happens if
		/// the stored point is no longer on the link.
		/// </summary>
		private void HandleMenuItemReconnect_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			ReconnectMenuItemArgs args = (ReconnectMenuItemArgs)menuItem.Tag;
				
			PolylineDrawingObject polylineDrawingObject = args.LinkDrawingObject as PolylineDrawingObject;
			int lineSegmentIndex;
			if (polylineDrawingObject.ContainsPoint(args.WorldPoint.X, args.WorldPoint.Y, 
				args.DrawingControl, out lineSegmentIndex))
			{
				GeometryPoint[] points = polylineDrawingObject.Points;
				double startDistance = GeometryLibrary.GetDistance(points[0].X, points[0].Y, args.WorldPoint.X, args.WorldPoint.Y);
				double stopDistance = GeometryLibrary.GetDistance(points[points.Length - 1].X, 
					points[points.Length - 1].Y, args.WorldPoint.X, args.WorldPoint.Y);
				// A tie in distance goes to the stop end.
				if (startDistance < stopDistance)
				{
					GeometryPoint newAttachmentPoint = args.DrawingControl.WorldToDevice(points[1]);
					Point softAnchor = new Point((int)newAttachmentPoint.X, (int)newAttachmentPoint.Y);
					ReconnectLinkStart(args.DrawingControl, args.LinkDrawingObject, softAnchor);
				}
				else
				{
					GeometryPoint newAttachmentPoint = args.DrawingControl.WorldToDevice(points[points.Length - 2]);
					Point softAnchor = new Point((int)newAttachmentPoint.X, (int)newAttachmentPoint.Y);
					ReconnectLinkStop(args.DrawingControl, args.LinkDrawingObject, args.WorldPoint, softAnchor);
				}
			}
		}

		/// <summary>
		/// Splits the captured link at the captured node. The control is redrawn only if the args
		/// carry one.
		/// </summary>
		private void HandleMenuItemSplit_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			SplitMenuItemArgs args = (SplitMenuItemArgs)menuItem.Tag;
			ElementIdentifier nodeIdentifier = new ElementIdentifier(args.NodeDrawingObject.ElementTypeID, args.NodeDrawingObject.ID);
			SplitLink(nodeIdentifier, args.LinkIdentifier, args.StartIdentifier, args.StopIdentifier);
            if (args.DrawingControl != null)
            {
			    args.DrawingControl.Restore();
            }
		}

		/// <summary>
		/// The tag holds the link itself here, not the control.
		/// </summary>
		private void HandleMenuItemReverse_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			ILinkDrawingObject linkDrawingObject = (ILinkDrawingObject)menuItem.Tag;
			ReverseLink(linkDrawingObject);
		}
		#region Subclass overrides
		/// <summary>
		/// Subclass hooks. Each throws InvalidOperationException unless overridden, except
		/// ToggleLinePrimitiveClosed, which has a working default.
		/// </summary>
		protected virtual void ReconnectLinkStart(IDrawingControl drawingControl, ILinkDrawingObject linkDrawingObject, Point deviceAnchorPoint)
		{
			throw new InvalidOperationException("subclass must override");
		}

		protected virtual void ReconnectLinkStop(IDrawingControl drawingControl, ILinkDrawingObject linkDrawingObject,
			GeometryPoint worldPoint, Point deviceAnchorPoint)
		{
			throw new InvalidOperationException("subclass must override");
		}

		protected virtual void ReverseLink(ILinkDrawingObject linkDrawingObject)
		{
			throw new InvalidOperationException("subclass must override");
		}

		protected virtual void SplitLink(ElementIdentifier nodeIdentifier, ElementIdentifier linkIdentifier, 
			ElementIdentifier startIndentifier, ElementIdentifier stopIndentifier)
		{
			throw new InvalidOperationException("subclass must override");
		}

		protected virtual void SetTextObjectAngle(IDrawingControl drawingControl,
			ITextDrawingObject textDrawingObject, double angle)
		{
			throw new InvalidOperationException("subclass must override");
		}

		protected virtual void SetTextObjectScale(IDrawingControl drawingControl,
			ITextDrawingObject textDrawingObject,
			GeometryPoint scale)
		{
			throw new InvalidOperationException("subclass must override");
		}

		protected virtual void SetLegendObjectScale(IDrawingControl drawingControl,
			IColorCodingLegendDrawingObject legendDrawingObject,
			GeometryPoint scale)
		{
			throw new InvalidOperationException("subclass must override");
		}

		protected virtual void EditTextPrimitive(IDrawingControl drawingControl,
			ITextDrawingObject textDrawingObject)
		{
			throw new InvalidOperationException("subclass must override");
		}
		
		protected virtual void ReverseDirectedNode(IDirectedNodeDrawingObject directedNodeDrawingObject)
		{
			throw new InvalidOperationException("subclass must override");
		}
		
		/// <summary>
		/// Records the closed-state change as an undoable action with the flipped IsClosed value,
		/// then redraws.
		/// </summary>
		protected virtual void ToggleLinePrimitiveClosed(IDrawingControl drawingControl,
			ILinePrimitiveDrawingObject linePrimitiveDrawingObject)
		{
			UndoableLinePrimitiveElementUpdateClosedAction action = new UndoableLinePrimitiveElementUpdateClosedAction
				(drawingControl.Project, linePrimitiveDrawingObject, !linePrimitiveDrawingObject.IsClosed);
			action.DoAction(drawingControl.Project.UndoManager);
			drawingControl.Restore();
		}

		protected virtual void ShowLinePrimitiveEnclosedArea(IDrawingControl drawingControl,
			ILinePrimitiveDrawingObject linePrimitiveDrawingObject)
		{
			throw new InvalidOperationException("subclass must override");
		}
		#endregion
			
		/// <summary>
		/// Deletes the current selection from the drawing, clears it and redraws, showing a wait
		/// cursor meanwhile. This is shared by the Delete key and the Delete menu entry.
		/// </summary>
		private void RemoveSelection(IDrawingControl drawingControl)
		{
            Cursor.Current = Cursors.WaitCursor;
            
            if (drawingControl.DrawingObjectSelection.Selection.Count > 0)
			{
                IList selection = drawingControl.DrawingObjectSelection.GetSelection();
                // Only the first selected object is checked. If it is a composite part, nothing is
                // deleted and the cursor is restored.
                if (selection[0] is ICompositeSubDrawingObject)
                {
                    Cursor.Current = Cursors.Default;
                    return;
                }
			}
            
			// remove all selected elements from drawing 
			RemoveSelection(drawingControl, drawingControl.Drawing);
			
			// remove all elements from selection
			drawingControl.DrawingObjectSelection.ClearSelection(false);
			
			// restore drawing
			drawingControl.Restore();

            Cursor.Current = Cursors.Default;
        }

		/// <summary>
		/// Escape and Delete are handled here; every other key goes to the base tool.
		/// </summary>
		public override void HandleKeyDown(IDrawingControl drawingControl, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Escape:
					// Clearing with true differs from the false used elsewhere in this class.
					// Listeners are then told the selection is empty.
					drawingControl.DrawingObjectSelection.ClearSelection(true);
                    OnMapSelectionChanged(new ArrayList());
					break;
				case Keys.Delete:
					// Deletion is blocked while the control is in lock-down mode. The feature
					// tracking mark is recorded only when the delete actually runs.
					if (!drawingControl.InLockDownMode)
					{
						RemoveSelection(drawingControl);

						
						drawingControl.Project.ProjectManager.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditDelete);
					}
					
					break;
				default:
					base.HandleKeyDown(drawingControl, e);
					break;
			}
		}

		/// <summary>
		/// Link and polygon geometry updates throw NotImplementedException unless overridden. They
		/// are the targets of the bend operations for non-primitive shapes.
		/// </summary>
		protected virtual void UpdateLinkFeatureGeometry(int elementTypeId, int elementId, GeometryPoint[] geometry)
		{
			throw new NotImplementedException("to be implemented");
		}

		/// <summary>
		/// Applies the new points through an undoable action, assigns them to the object, and
		/// redraws.
		/// </summary>
		protected virtual void UpdateLinePrimitiveGeometry(IDrawingControl drawingControl, ILinePrimitiveDrawingObject drawingObject, 
			GeometryPoint[] geometry)
		{
			UndoableLinePrimitiveUpdateGeometryAction action = 
				new UndoableLinePrimitiveUpdateGeometryAction(drawingControl.Project, drawingObject, geometry);
			action.DoAction(drawingControl.Project.UndoManager);

			//Must update after action so you can undo
			drawingObject.Points = geometry;
			
			drawingControl.Restore();
		}

		
		protected virtual void UpdatePolygonFeatureGeometry(int elementTypeId, int elementId, GeometryPoint[] geometry)
		{
			throw new NotImplementedException("to be implemented");
		}

		/// <summary>
		/// Default allows Reverse on every link. A subclass can return false to hide the menu
		/// entry.
		/// </summary>
		protected virtual bool SupportsLinkReverse(ILinkDrawingObject linkDrawingObject)
		{
			return true;
		}
	
		/// <summary>
		/// This tool shows the default arrow cursor.
		/// </summary>
		public override Cursor Cursor
		{
			get
			{
				return Cursors.Default;
			}
		}

		/// <summary>
		/// Read-only access for subclasses that need the point where the last context menu was
		/// opened.
		/// </summary>
		protected GeometryPoint LastContextMenuWorldLocation
		{
			get { return m_lastContextMenuWorldLocation; }
		}

        #region Interaction event handling

        /// <summary>
        /// Shared completion handler for the drag and rubber-band interactions. It runs the
        /// matching completion with drawing suspended, then reports the proper selection and clears
        /// the drag offsets. The finally block resumes drawing, restores the cursor and drops the
        /// stored rubber band, even if completion throws.
        /// </summary>
        private void Handle_InteractionCompleted(object sender, DrawingInteractionEventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			e.DrawingControl.SuspendDrawing();
			
			try
			{
				//do whatever it takes to determine if we are a single obejct interaction or a group interaction.
				DrawingObjectSelectionInteraction singleDrawingObjectInteraction = sender as DrawingObjectSelectionInteraction;
				// Any sender that is not a drag interaction is treated as a rubber band. Only
				// those two interactions attach this handler.
				if (singleDrawingObjectInteraction != null)
				{
					HandleSingleSelectInteractionCompleted(singleDrawingObjectInteraction, e);
				}
				else
				{
					HandleGroupSelectInteractionCompleted((RectangleDrawingInteraction)sender, e);
				}

                // Notify anyone who cares about the new selection set
                OnMapSelectionChanged(e.DrawingControl.DrawingObjectSelection.GetProperSelection());

                // Offsets are cleared after the selection event so that listeners run before the
                // control forgets the drag displacement.
                e.DrawingControl.SelectionOffset = GeometryPoint.Empty;
                e.DrawingControl.DrawingObjectSelection.HandleOffset = GeometryPoint.Empty;
			}
			finally
			{
				e.DrawingControl.ResumeDrawing(true);

				Cursor.Current = Cursors.Default;

				m_groupSelectionInteraction = null;
				m_groupSelectionDrawingControl = null;
			}
		}

		/// <summary>
		/// Runs when a single-object drag is cancelled. It still reports the selection, because the
		/// mouse-down may already have changed it, and it clears the drag offsets.
		/// </summary>
		private void Handle_InteractionCancelled(object sender, DrawingInteractionEventArgs e)
		{
			e.DrawingControl.SuspendDrawing();
			
			try
			{
                // Notify anyone who cares about the new selection set
                OnMapSelectionChanged(e.DrawingControl.DrawingObjectSelection.GetProperSelection());

                e.DrawingControl.SelectionOffset = GeometryPoint.Empty;
                e.DrawingControl.DrawingObjectSelection.HandleOffset = GeometryPoint.Empty;
			}
			finally
			{
				e.DrawingControl.ResumeDrawing();
			}
		}

		/// <summary>
		/// Cancelling a rubber band only forgets the stored interaction; no selection event is
		/// raised.
		/// </summary>
		private void Handle_GroupSelectionInteractionCancelled(object sender, DrawingInteractionEventArgs e)
		{
			m_groupSelectionInteraction = null;
			m_groupSelectionDrawingControl = null;
		}

        /// <summary>
        /// Every selection report passes true as the second MapSelectionChangedEventArgs argument.
        /// </summary>
        private void OnMapSelectionChanged(IList selection)
        {
            if (MapSelectionChanged != null)
            {
                MapSelectionChanged(this, new MapSelectionChangedEventArgs(selection, true));
            }
        }

		private void OnPanSelected()
		{
			if (PanSelected != null)
			{
				PanSelected(this, EventArgs.Empty);
			}
		}

		private void OnZoomSelected()
		{
			if (ZoomSelected != null)
			{
				ZoomSelected(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Applies the drag's displacement to every selected object, including composite parts,
		/// because GetSelection is used rather than GetProperSelection. The control is then
		/// invalidated.
		/// </summary>
		protected virtual void HandleSingleSelectInteractionCompleted(DrawingObjectSelectionInteraction drawingObjectInteraction, DrawingInteractionEventArgs e)
		{
			// obtain the movement geometry (delta x, delta y)
			GeometryPoint geometry = (GeometryPoint)e.Geometry;

			// move the objects
			IList selection = e.DrawingControl.DrawingObjectSelection.GetSelection();
            for (int index = 0; index < selection.Count; index++)
            {
                IDrawingObject drawingObject = (IDrawingObject)selection[index];

                // e.Geometry holds the delta, not a destination. For example, a drag of (5,-2)
                // moves each object by 5 in X and -2 in Y.
                drawingObject.MoveBy(geometry.X, geometry.Y);

				// reset the selection offset; note this can happen numerous times in this loop
                e.DrawingControl.SelectionOffset = GeometryPoint.Empty;
            }
            
			// update the moved drawing object	
			e.DrawingControl.Invalidate();
		}

		/// <summary>
		/// Picks objects inside or crossing the dragged rectangle on each visible layer except -5,
		/// then merges them into the selection. The merge depends on the modifier keys held when
		/// the drag ends, which are read from the control, not from the mouse-down.
		/// </summary>
		protected virtual void HandleGroupSelectInteractionCompleted(RectangleDrawingInteraction rectangleInteraction, DrawingInteractionEventArgs e)
		{
			// obtain the world rectangle
			GeometryRectangle worldRectangle = (GeometryRectangle)e.Geometry;

			// obtain the unrotated window rectangle
			Point ptStart = rectangleInteraction.StartWindowCoordinate;
			Point ptStop = rectangleInteraction.StopWindowCoordinate;

			// The window corners can arrive in any order. They are normalized so the centre and
			// half-sizes passed to SelectOnLayer are non-negative.
			Rectangle windowRectToAdd = Rectangle.FromLTRB(
				Math.Min(ptStart.X, ptStop.X),
				Math.Min(ptStart.Y, ptStop.Y), 
				Math.Max(ptStart.X, ptStop.X),
				Math.Max(ptStart.Y, ptStop.Y));

			// Integer centre of the window rectangle. For example, corners (10,40) and (30,20)
			// give the rectangle 10..30 by 20..40 and the centre (20,30).
			int wCenter = windowRectToAdd.Left + windowRectToAdd.Width / 2;
			int hCenter = windowRectToAdd.Top + windowRectToAdd.Height / 2;

			// A negative world width selects anything intersecting the rectangle; otherwise
			// objects must lie fully inside it. Width and height are then made positive either
			// way.
			bool selectObjectsIntersecting = worldRectangle.Width < 0.0;
			worldRectangle.Width = Math.Abs(worldRectangle.Width);
			worldRectangle.Height = Math.Abs(worldRectangle.Height);

			// update the rectangle to have a negative height
			double height = worldRectangle.Height;
			// The rectangle is re-expressed with Y at its Bottom value and a negative height
			// before the geometry tests below use it.
			worldRectangle.Y = worldRectangle.Bottom;
			worldRectangle.Height = -height;

			// create an array list
			ArrayList objects = new ArrayList();

			// obtain objects in the specified rectangle
			ILayerDefinition[] layerDefinitions = e.DrawingControl.Drawing.GetLayerDefinitions();
			for (int i = 0; i < layerDefinitions.Length; i++)
			{
				if (layerDefinitions[i].ElementTypeID != -5 && layerDefinitions[i].IsVisible)
				{
					int[] elementIDs = null;
					IDictionary compositeElementIDs = null;
					// Candidates come from a device-space query around the window centre using
					// half-extents. Each candidate still has to pass an exact world-space test.
					e.DrawingControl.SelectOnLayer(
						layerDefinitions[i],
						wCenter,
						hCenter,
						windowRectToAdd.Width / 2,
						windowRectToAdd.Height / 2,
						false,
						out elementIDs,
						out compositeElementIDs);

					// list of all scenario elements
					IDrawingObject[] drawingObjects = layerDefinitions[i].GetDrawingObjects(elementIDs);
					// A null object array is treated as no objects, and null entries inside the
					// array are skipped.
					if (drawingObjects == null)
					{
						drawingObjects = new IDrawingObject[0];
					}

					for (int index = 0; index < drawingObjects.Length; index++)
					{
						IDrawingObject drawingObject = drawingObjects[index];
						if(drawingObject != null )
						{
							if (drawingObject.IsActive || e.DrawingControl.DisplayInactiveTopology)
							{
								
								// In crossing mode, polygons selected by edge need an outline
								// crossing; other objects, and polygons when that setting is off,
								// use IntersectsWith.
								if (selectObjectsIntersecting)
								{
									if (drawingObject is IPolygonDrawingObject && e.DrawingControl.SelectPolygonsByEdge)
									{
										if (((IPolygonDrawingObject)drawingObject).IntersectsWithEdges(worldRectangle, e.DrawingControl))
										{
											objects.Add(drawingObject);
										}
									}
									else if (drawingObject.IntersectsWith(worldRectangle, e.DrawingControl))
									{
										objects.Add(drawingObject);
									}
								}
								else
								{
									if (drawingObject.IsContainedBy(worldRectangle, e.DrawingControl))
									{
										objects.Add(drawingObject);
									}
								}
							}
						}
					}

                    #region Handle color coding legend object selection.

                    // Visible legends on the layer are tested with the same crossing or
                    // containment rule, independently of the IDs SelectOnLayer returned.
                    IList cclObjects = layerDefinitions[i].ColorCodingLegendDrawingObjects;
                    for (int index = 0; index < cclObjects.Count; index++)
                    {
                        IColorCodingLegendDrawingObject cclObject = (IColorCodingLegendDrawingObject)cclObjects[index];
                        if (cclObject.IsVisible)
                        {
                            if (selectObjectsIntersecting)
                            {
                                if (cclObject.IntersectsWith(worldRectangle, e.DrawingControl))
                                {
                                    objects.Add(cclObject);
                                }
                            }
                            else
                            {
                                if (cclObject.IsContainedBy(worldRectangle, e.DrawingControl))
                                {
                                    objects.Add(cclObject);
                                }
                            }
                        }
                    }
                    #endregion
                }
			}

			// determine if there are modifier keys in effect
			if ((e.DrawingControl.ModifierKeys & Keys.Control) == Keys.Control)
			{
				// add the selected objects to the selection
				e.DrawingControl.DrawingObjectSelection.AddSelection(objects);
			}
			else if ((e.DrawingControl.ModifierKeys & Keys.Shift) == Keys.Shift)
			{
				// update the selected objects
				e.DrawingControl.DrawingObjectSelection.ToggleSelection(objects);
			}
			else if ((e.DrawingControl.ModifierKeys & Keys.Alt) == Keys.Alt)
			{
				// remove the selected objects from selection
				e.DrawingControl.DrawingObjectSelection.RemoveSelection(objects);
			}
			else
			{
				// clear the current selection and replace it with new objects
				e.DrawingControl.DrawingObjectSelection.ClearSelection(false);
				// The replace branch clears the selection and then adds the new objects. Only this
				// branch calls Restore here; the other branches rely on ResumeDrawing in the
				// shared completion handler.
				e.DrawingControl.DrawingObjectSelection.AddSelection(objects);

				// restore the drawing
				e.DrawingControl.Restore();
			}
		}
			
		#endregion
    }
}
