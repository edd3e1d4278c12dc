/*
 * Lets the user build up a multi-element selection on a drawing by clicking single objects or by
 * dragging a rectangle or polygon, and passes each change to an IMultipleSelectEx and to the
 * drawing's own selection. HandleMouseDown first looks for one object under the cursor, checking
 * layers in the order the drawing returns them, and starts a rectangle or polygon sub-interaction
 * only when nothing is hit. The completed geometry is turned into a SelectionSetItemCollection
 * grouped by element type. That collection is then added or removed according to the current
 * SelectionMode. The IMultipleSelectEx events are subscribed in the constructor and unsubscribed
 * when the interaction completes, is cancelled or the selection is ended, and any open
 * sub-interaction is cancelled at the same time.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Win32Api;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Support;

using Syrofen.Drawing.Resources;

namespace Syrofen.Drawing
{
	/// <summary>
	/// Used to implement multi-select functionality in ModelBuilder.
	/// </summary>
	public class MultiSelectExInteraction : DrawingInteractionBase
	{
		#region Constructor(s)

		/// <summary>
		/// Short form of the constructor: it does not make the current interaction restorable and
		/// does cancel it.
		/// </summary>
		public MultiSelectExInteraction( IMultipleSelectEx multipleSelectEx, IDrawingControl drawingControl, Point startPoint )
			: this( multipleSelectEx, drawingControl, startPoint, false, true )
		{ }

		/// <summary>
		/// Keeps the IMultipleSelectEx that every later Add, Remove and mode query goes through,
		/// then subscribes to its events.
		/// </summary>
		public MultiSelectExInteraction( IMultipleSelectEx multipleSelectEx, IDrawingControl drawingControl, Point startPoint,
			bool makeCurrentInteractionRestorable, bool cancelCurrentInteraction )
			: base( drawingControl, startPoint, makeCurrentInteractionRestorable, cancelCurrentInteraction )
		{
			m_multipleSelectEx = multipleSelectEx;
			// The subscriptions made here are removed when the selection ends or this interaction completes or is cancelled.
			InitializeEvents();
		}

		protected override void DrawInteraction( IDrawingControl drawingControl, Point startPoint, Point stopPoint )
		{ 
			// We don't currently draw the interaction.
		}

		#endregion

		#region DrawingInteraction Overrides
		/// <summary>
		/// Only the left button does anything. The first visible layer that has a hit decides the
		/// result, and within that layer the first matching object in DrawingObjects order wins. A
		/// hit sends that object to HandleElementSelected; a miss starts a group selection instead.
		/// </summary>
		public override void HandleMouseDown( IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys )
		{
			if( e.Button != MouseButtons.Left )
				return;

			// Clears any drag offset and selected handle so that the click cannot move or resize
			// an existing selection.
			drawingControl.SelectionOffset = GeometryPoint.Empty;
			drawingControl.DrawingObjectSelection.SelectedHandle = null;

			// Hit tests use world coordinates, while SelectOnLayer below is given the raw pixel
			// position.
			GeometryPoint windowCoordinate = new GeometryPoint(e.X, e.Y);
			GeometryPoint worldCoordinate = drawingControl.DeviceToWorld(windowCoordinate);
			
			// Perform a pixel based pre-selection.

			ILayerDefinition[] layerDefinitions = drawingControl.Drawing.GetLayerDefinitions();

			// At most one object is ever added here, because every add is followed at once by
			// breaking out of both loops.
			ArrayList graphicDrawingObjectCandidateList = new ArrayList();
			bool breakLayerLoop = false;
			// Traverse all layers.
			for(int index = 0; index < layerDefinitions.Length; index++)
			{
				if(layerDefinitions[index].IsVisible)
				{
					int[] objectIDs = null;
					IDictionary objectSegmentMap = null;
					// Get the ids of objects whose bounding boxes contain or intersect with the location of pixel selection. 
					drawingControl.SelectOnLayer(layerDefinitions[index], e.X, e.Y, out objectIDs, out objectSegmentMap);
					// Only the keys of this table matter; values are stored as null. When
					// SelectOnLayer returns no ids the table is empty, so no object on that layer
					// can match.
					IHmIDToObjectDictionary idTable;
					if(objectIDs != null)
					{
						idTable = new HmIDToObjectHashtable(objectIDs.Length);
						for(int elementIndex = 0; elementIndex < objectIDs.Length; elementIndex++)
						{
							idTable[objectIDs[elementIndex]] = null;
						}
					}
					else
					{
						idTable = new HmIDToObjectHashtable();
					}
					IList drawingObjectList = layerDefinitions[index].DrawingObjects;
					for(int elementIndex = 0; elementIndex < drawingObjectList.Count; elementIndex++)
					{
						IDrawingObject tempDrawingObject = drawingObjectList[elementIndex] as IDrawingObject;
						// The pixel pre-selection only narrows the candidates by bounding box; the
						// exact geometric test below still has to pass.
						bool validKey = idTable.Contains(tempDrawingObject.ID);
						// Non-polygon layers use a plain containment test. Polygon layers go to
						// the branch below, which can test the edge instead of the area.
						if(validKey 
							&& layerDefinitions[index].ShapeType != ShapeType.Polygon
							&& tempDrawingObject.ContainsPoint(worldCoordinate.X, worldCoordinate.Y, drawingControl))
						{
							graphicDrawingObjectCandidateList.Add(tempDrawingObject);
							breakLayerLoop = true;
							break;
						}
						else if(validKey && layerDefinitions[index].ShapeType == ShapeType.Polygon)
						{
							#region Handle Polygon.
							bool polygonSelected = false;
							IPolygonDrawingObject polygonDrawingObject = tempDrawingObject as IPolygonDrawingObject;
							// With SelectPolygonsByEdge a click inside a polygon but away from its
							// outline misses, and the search moves on to later objects and layers.
							if(drawingControl.SelectPolygonsByEdge)
							{
								polygonSelected = polygonDrawingObject.IsPointOnEdge(worldCoordinate.X, worldCoordinate.Y, drawingControl);
							}
							else
							{
								polygonSelected = tempDrawingObject.ContainsPoint(worldCoordinate.X, worldCoordinate.Y, drawingControl);
							}
							if(polygonSelected)
							{
								graphicDrawingObjectCandidateList.Add(tempDrawingObject);
								breakLayerLoop = true;
								break;
							}
							#endregion
						}
					}

					// Stops after the first layer with a hit, so objects on later layers under the
					// same point are never considered.
					if(breakLayerLoop)
					{
						break;
					}
				}
			}
			// When breakLayerLoop is true the list always holds exactly one object, so the Count
			// check below always passes.
			if(breakLayerLoop)
			{
				// Perform a full interaction of the selected element.

				if(graphicDrawingObjectCandidateList.Count == 1)
				{
					IDrawingObject currentDrawingObject1 = (IDrawingObject)graphicDrawingObjectCandidateList[0];
					HandleElementSelected(currentDrawingObject1.ElementTypeID, currentDrawingObject1.ID);

					return;
				}
			}
			else
			{
				// Reached only when no visible layer had an object under the cursor.
				DoGroupSelect(drawingControl, e, modifierKeys);
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// A null IMultipleSelectEx or Add mode shows the add cursor; any other mode shows the
		/// remove cursor. A new CursorFactory is created on every read.
		/// </summary>
		public override Cursor Cursor
		{
			get
			{
				if( MultipleSelectEx == null || 
					MultipleSelectEx.SelectionMode == MultiPickSelectionMode.Add )
					return (new CursorFactory()).ProfileAddCursor;
				else
					return (new CursorFactory()).ProfileRemoveCursor;
			}
		}

		public override string Name
		{
			get
			{
				return "MultiSelectExInteraction";
			}
		}
		#endregion

		#region Handling of ContextMenu items
		/// <summary>
		/// Builds a new menu on each call with six items at indexes 0 to 5: Done, separator, Add,
		/// Remove, separator, and the polygon-style toggle. Add and Remove are radio items, checked
		/// to match the current SelectionMode.
		/// </summary>
		public override ContextMenu GetContextMenu( IDrawingControl drawingControl, MouseEventArgs e )
		{
			ContextMenu contextMenu = new ContextMenu();

			MenuItem menuItem = null;
			int menuItemIndex = 0;

			menuItem = new MenuItem();
			menuItem.Index = menuItemIndex++;
			menuItem.Text = TextManager.Current["profileDone"];
			menuItem.Click += new EventHandler(HandleMenuItemDone_Click);
			contextMenu.MenuItems.Add( menuItem);

			menuItem = new MenuItem();
			menuItem.Index = menuItemIndex++;
			// A MenuItem whose text is "-" is shown by Windows Forms as a separator and has no
			// click handler.
			menuItem.Text = "-";
			contextMenu.MenuItems.Add( menuItem );

			menuItem = new MenuItem();
			menuItem.Index = menuItemIndex++;
			menuItem.Text = TextManager.Current["profileAdd"];
			menuItem.Click += new EventHandler(HandleMenuItemAdd_Click);
			menuItem.RadioCheck = true;
			if( MultipleSelectEx.SelectionMode == MultiPickSelectionMode.Add )
				menuItem.Checked = true;
			contextMenu.MenuItems.Add( menuItem );

			menuItem = new MenuItem();
			menuItem.Index = menuItemIndex++;
			menuItem.Text = TextManager.Current["profileRemove"];
			menuItem.Click += new System.EventHandler(HandleMenuItemRemove_Click);
			menuItem.RadioCheck = true;
			if( MultipleSelectEx.SelectionMode == MultiPickSelectionMode.Remove )
				menuItem.Checked = true;
			contextMenu.MenuItems.Add( menuItem );

			menuItem = new MenuItem();
			menuItem.Index = menuItemIndex++;
			menuItem.Text = "-";
			contextMenu.MenuItems.Add( menuItem );

			menuItem = new MenuItem();
			menuItem.Index = menuItemIndex++;
			menuItem.Text = TextManager.Current["SelectByPolygon"];
			menuItem.Click += new System.EventHandler(HandleMenuItemPolygonSelect);
			// Checked when the style is Default, which is the style in which DoGroupSelect draws a
			// polygon rather than a rectangle.
			menuItem.Checked = MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Default;
			contextMenu.MenuItems.Add( menuItem );

			return contextMenu;
		}

		/// <summary>
		/// Flips between SinglePick and Default. Any other style value also becomes SinglePick.
		/// </summary>
		private void HandleMenuItemPolygonSelect(object sender, EventArgs e)
		{
			if(MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.SinglePick)
			{
				MultipleSelectEx.SelectionStyle = MultiSelectSelectionStyle.Default;
			}
			else
			{
				MultipleSelectEx.SelectionStyle = MultiSelectSelectionStyle.SinglePick;
			}
		}
		#endregion

		#region Methods for modifying the profile
		/// <summary>
		/// Element type ids of zero or below are ignored, and in that case no change notification
		/// is sent. For any other id the drawing is notified even when the mode matches neither
		/// case or the add or remove changed nothing.
		/// </summary>
		protected virtual void HandleElementSelected( int aelementTypeId, int aid )
		{
			if( aelementTypeId <= 0 )
				return;

			switch( MultipleSelectEx.SelectionMode )
			{
			case MultiPickSelectionMode.Add:
				HandleElementAdded( aelementTypeId, aid );
				break;
			case MultiPickSelectionMode.Remove:
				HandleElementRemoved( aelementTypeId, aid );
				break;
			}

			// Force command result updating...
			m_drawingControl.Drawing.NotifyDrawingChanged( false );
		}

		/// <summary>
		/// AddElement returns the items that actually changed, which can span several element
		/// types. Each is mirrored into the drawing's selection so that the display stays in step
		/// with IMultipleSelectEx.
		/// </summary>
		protected void HandleElementAdded( int aelementTypeId, int aid )
		{
			SelectionSetItemCollection ssitemCollection = MultipleSelectEx.AddElement(aelementTypeId, aid);

			// An empty result means nothing was added, so the user only hears a system beep;
			// MessageBeep with -1 plays the standard simple beep.
			if( ssitemCollection.Count == 0 )
			{
				User32Dll.MessageBeep( -1 );
				return;
			}
            
			for( int x = 0; x < ssitemCollection.Count; x++ )
			{
				m_drawingControl.Drawing.AddSelectionExact( ssitemCollection[x].ElementTypeId, ssitemCollection[x].Ids );
			}
		}

		/// <summary>
		/// Adds a whole grouped selection, one SelectionSetItem at a time. Progress is reported
		/// only in Default style. The form is shown only when ShouldAnimate finds at least 10,000
		/// visible objects; otherwise a NullProgressIndicator takes its place.
		/// </summary>
		protected void HandleElementsAdded( SelectionSetItemCollection ssitemCollection )
		{
			// Created in every style, but only shown when the Default-style branch below decides
			// to animate.
			IProgressIndicator progressIndicator = new ProgressIndicatorForm(true, m_drawingControl);

			if( MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Default )
			{
				if( ShouldAnimate() )
				{
					((Form)progressIndicator).Show();
					((Form)progressIndicator).Refresh();
				}
				else
				{
					progressIndicator = new NullProgressIndicator();
				}
			}

			// The same indicator is shared by every item, so each element type becomes one task
			// within a single progress run.
			for( int i = 0; i < ssitemCollection.Count; i++ )
				HandleElementsAdded( ssitemCollection[i], progressIndicator);

			if( MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Default )
				progressIndicator.Done();
		}

		/// <summary>
		/// Processes one element type. It registers a task named after the type, lets AddElements
		/// decide which ids actually change, and copies the resulting items into the drawing's
		/// selection, stepping the indicator once per resulting item.
		/// </summary>
		protected virtual void HandleElementsAdded( SelectionSetItem ssitem, IProgressIndicator indicator )
		{ 
			int elementTypeId = ssitem.ElementTypeId;

			if( elementTypeId <= 0 )
				return;

			HmIDCollection ssIds = ssitem.Ids;

			if( MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Default )
			{
				// The outer text key is filled with the localized name of the standard domain
				// element type for this item.
				indicator.AddTask( TextManager.Current["MultiSelectExInteractin_ProcessSelectionSet", TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName( ssitem.ElementTypeId )]] );
				indicator.IncrementTask();
			}

			// The returned collection can differ from ssIds, both in which ids it holds and in how
			// many items it has, so the progress range is taken from it.
			SelectionSetItemCollection ssitemCollection = MultipleSelectEx.AddElements(elementTypeId, ssIds);

			if( MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Default )
				indicator.BeginTask( ssitemCollection.Count );

			for( int x = 0; x < ssitemCollection.Count; x++ )
			{
				m_drawingControl.Drawing.AddSelectionExact( ssitemCollection[x].ElementTypeId, ssitemCollection[x].Ids );

				if( MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Default )
					indicator.IncrementStep();
			}

			if( MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Default )
				indicator.EndTask();
		}

		/// <summary>
		/// Mirror of HandleElementAdded for Remove mode: an empty result beeps, otherwise every
		/// returned item is removed from the drawing's selection.
		/// </summary>
		protected void HandleElementRemoved( int aelementTypeId, int aid )
		{
			SelectionSetItemCollection ssitemCollection = MultipleSelectEx.RemoveElement(aelementTypeId, aid);

			if( ssitemCollection.Count == 0 )
			{
				User32Dll.MessageBeep( -1 );
				return;
			}
            
			for( int x = 0; x < ssitemCollection.Count; x++ )
			{
				m_drawingControl.Drawing.RemoveSelectionExact( ssitemCollection[x].ElementTypeId, ssitemCollection[x].Ids );
			}
		}

		/// <summary>
		/// Mirror of HandleElementsAdded for Remove mode, with the same rules for showing progress.
		/// </summary>
		protected void HandleElementsRemoved( SelectionSetItemCollection ssitemCollection )
		{
			IProgressIndicator progressIndicator = new ProgressIndicatorForm(true, m_drawingControl);

			if( MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Default )
			{
				if( ShouldAnimate() )
				{
					((Form)progressIndicator).Show();
					((Form)progressIndicator).Refresh();
				}
				else
				{
					progressIndicator = new NullProgressIndicator();
				}
			}

			for( int i = 0; i < ssitemCollection.Count; i++ )
				HandleElementsRemoved( ssitemCollection[i], progressIndicator	);

			if( MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Default )
				progressIndicator.Done();
		}

		/// <summary>
		/// Mirror of the per-item add: RemoveElements decides which ids change, and each resulting
		/// item is removed from the drawing's selection.
		/// </summary>
		protected virtual void HandleElementsRemoved( SelectionSetItem ssitem, IProgressIndicator indicator )
		{
			int elementTypeId = ssitem.ElementTypeId;

			if( elementTypeId <= 0 )
				return;

			HmIDCollection ssIds = ssitem.Ids;

			if( MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Default )
			{
				indicator.AddTask( TextManager.Current["MultiSelectExInteractin_ProcessSelectionSet", TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName( ssitem.ElementTypeId )]] );
				indicator.IncrementTask();
			}

			SelectionSetItemCollection ssitemCollection = MultipleSelectEx.RemoveElements( elementTypeId, ssIds );

			if( MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Default )
				indicator.BeginTask( ssitemCollection.Count );

			for( int x = 0; x < ssitemCollection.Count; x++ )
			{
				m_drawingControl.Drawing.RemoveSelectionExact( ssitemCollection[x].ElementTypeId, ssitemCollection[x].Ids );

				if( MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Default )
					indicator.IncrementStep();
			}

			if( MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Default )
				indicator.EndTask();
		}

		/// <summary>
		/// Shared end point for rectangle and polygon selection. The collection is sent to the add
		/// or remove path according to the current mode, and the drawing is then notified.
		/// </summary>
		protected void HandleElementsSelected( SelectionSetItemCollection ssitemCollection )
		{
			switch( MultipleSelectEx.SelectionMode )
			{
			case MultiPickSelectionMode.Add:
				HandleElementsAdded( ssitemCollection );
				break;
			case MultiPickSelectionMode.Remove:
				HandleElementsRemoved( ssitemCollection );
				break;
			}

			// Force command result updating...
			m_drawingControl.Drawing.NotifyDrawingChanged( false );
		}

		protected void HandleMenuItemAdd_Click(object sender, EventArgs e)
		{
			MultipleSelectEx.SelectionMode = MultiPickSelectionMode.Add;
		}

		protected void HandleMenuItemRemove_Click(object sender, EventArgs e)
		{
			MultipleSelectEx.SelectionMode = MultiPickSelectionMode.Remove;
		}

		/// <summary>
		/// Ending the selection raises SelectionEnded, which is handled in
		/// HandleMultiplePick_SelectionEnded to finish this interaction.
		/// </summary>
		protected void HandleMenuItemDone_Click(object sender, EventArgs e)
		{
			MultipleSelectEx.EndSelection();
		}
		#endregion

		#region Interaction overrides
		/// <summary>
		/// Unsubscribes from IMultipleSelectEx and cancels any open rectangle or polygon
		/// sub-interaction, so none of their handlers run after this interaction is finished.
		/// </summary>
		protected override void HandleInteractionCompletedCore(IDrawingControl drawingControl, MouseEventArgs e)
		{
			base.HandleInteractionCompletedCore (drawingControl, e);
			DisposeEvents();
			CancelSelectionInteractions( drawingControl );
		}

		protected override void HandleInteractionCancelledCore(IDrawingControl drawingControl)
		{
			base.HandleInteractionCancelledCore (drawingControl);
			DisposeEvents();
			CancelSelectionInteractions( drawingControl );
		}
		#endregion

		#region Private utility methods
		/// <summary>
		/// Returns true if drawingObjectCount >= 10,000 - it is used to help decide 
		/// whether or not to animate group selecting.
		/// </summary>
		///<remarks>
		/// This method got a lot more complicated once we implemented layering, since
		/// we only use one instance of this class to select objects from multiple layers.
		///</remarks>
		private bool ShouldAnimate()
		{
			// Example: visible layers with 6,000 and 5,000 objects give 11,000, so the form is
			// shown; objects on a hidden layer are not counted.
			ILayerDefinition[] layerDefinitions = m_drawingControl.Drawing.GetLayerDefinitions();
			int drawingObjectCount = 0;
			for(int i = 0; i < layerDefinitions.Length; i++)
			{
				if(layerDefinitions[i].IsVisible)
				{
					// Backgroud layers usually have zero drawing objects.
					drawingObjectCount += layerDefinitions[i].DrawingObjects.Count;
				}
			}
			return drawingObjectCount >= 10000;
		}

		/// <summary>
		/// Copies the X and Y of each vertex of the finished polygon into a new array. It then
		/// selects with crossing turned off, so only objects wholly inside the polygon are picked.
		/// </summary>
		private void HandlePolygonSelectionInteractionCompleted(object sender, DrawingInteractionEventArgs e)
		{
			IList selectionPolygonVertices = (IList)e.Geometry;
			GeometryPoint[] selectionPolygon = new GeometryPoint[selectionPolygonVertices.Count];
			for(int i = 0; i < selectionPolygonVertices.Count; i++)
			{
				GeometryPoint currentVertex = (GeometryPoint)selectionPolygonVertices[i];
				selectionPolygon[i].X = currentVertex.X;
				selectionPolygon[i].Y = currentVertex.Y;
			}

			// Do selection (reference algorithm).

			SelectElements(e.DrawingControl, selectionPolygon, false);
			m_polygonSelectionInteraction = null;
		}

		private void HandlePolygonSelectionInteractionCancelled(object sender, DrawingInteractionEventArgs e)
		{
			m_polygonSelectionInteraction = null;
		}

		/// <summary>
		/// Selects the objects that fall within a dragged rectangle. The pixel rectangle supplies
		/// the layer pre-selection, and the world rectangle e.Geometry supplies the exact tests.
		/// Crossing mode is on when that world rectangle's width is negative; otherwise it is a
		/// window selection.
		/// </summary>
		private void HandleGroupSelectionInteractionCompleted(object sender, DrawingInteractionEventArgs e)
		{
			RectangleDrawingInteraction rdi = (RectangleDrawingInteraction)sender;
			GeometryRectangle rectangle = (GeometryRectangle)e.Geometry;
			Point start = rdi.StartWindowCoordinate;
			Point stop = rdi.StopWindowCoordinate;
			// Builds a normalized pixel rectangle from the two corners. Example: a start of
			// (10,40) and a stop of (110,20) give left 10, top 20, right 110, bottom 40.
			Rectangle currentWindowRectangle = Rectangle.FromLTRB(Math.Min(start.X, stop.X),
				Math.Min(start.Y, stop.Y),
				Math.Max(start.X, stop.X),
				Math.Max(start.Y, stop.Y));
			// For that example the width is 100 and the height is 20, so the center is (60,30) and
			// the half extents sent to SelectOnLayer are 50 and 10.
			int currentCenterXCoord = currentWindowRectangle.Left + (currentWindowRectangle.Width / 2);
			int currentCenterYCoord = currentWindowRectangle.Top + (currentWindowRectangle.Height / 2);

			// A width of exactly zero counts as a window selection, not a crossing one.
			bool bCrossingSelection = rectangle.Width < 0; //we need to check the width because it might be 0 and may falsely report a crossing selection
			rectangle.Width = Math.Abs( rectangle.Width);
			rectangle.Height = Math.Abs( rectangle.Height);

			//inverting the height of the rectangle for some reason. This is hack to fix a deeper problem, though.
			double swapHeight = rectangle.Height;
			// After the Abs calls, Y is moved to the rectangle's bottom and the height is made
			// negative, so the rectangle passed to the hit tests below is given from that edge.
			rectangle.Y = rectangle.Bottom;
			rectangle.Height = -swapHeight;

			SelectionSetItemCollection ssitemCollection = new SelectionSetItemCollection();

			// Traverse all layers
			ILayerDefinition[] layerDefinitions = e.DrawingControl.Drawing.GetLayerDefinitions();
			for(int i = 0; i < layerDefinitions.Length; i++)
			{
				if(layerDefinitions[i].IsVisible)
				{
					int[] objectIDs = null;
					IDictionary objectSegmentMap = null;
					// This overload pre-selects by the rectangle's center and half extents; IDs it
					// returns are turned into drawing objects below.
					e.DrawingControl.SelectOnLayer(layerDefinitions[i], currentCenterXCoord, currentCenterYCoord,
						currentWindowRectangle.Width / 2, currentWindowRectangle.Height / 2, false, out objectIDs, out objectSegmentMap);
					IDrawingObject[] drawingObjectList = layerDefinitions[i].GetDrawingObjects(objectIDs);
					// A layer with nothing in the rectangle can give back null, which is treated
					// as an empty list.
					if(drawingObjectList == null)
					{
                        drawingObjectList = new IDrawingObject[0];
                    }
					for(int j = 0; j < drawingObjectList.Length; j++)
					{
						IDrawingObject currentDrawingObject = drawingObjectList[j];
						if(currentDrawingObject != null)
						{
							// Crossing: anything that touches the rectangle is picked, and
							// polygons can be tested by their edges only. Window: an object must
							// lie wholly inside the rectangle.
							if(bCrossingSelection )
							{
								// A polygon is selected if one of its edges intersects the rectangle.
								if(currentDrawingObject is IPolygonDrawingObject && e.DrawingControl.SelectPolygonsByEdge)
								{
									if( ((IPolygonDrawingObject)currentDrawingObject).IntersectsWithEdges( rectangle, e.DrawingControl))
										AddToSelectionSet(currentDrawingObject, ref ssitemCollection);
								}
								else if(currentDrawingObject.IntersectsWith(rectangle, e.DrawingControl))
								{
									AddToSelectionSet(currentDrawingObject, ref ssitemCollection);
								}
							}
							else
							{
								if(currentDrawingObject.IsContainedBy(rectangle, e.DrawingControl))
								{
									AddToSelectionSet(currentDrawingObject, ref ssitemCollection);
								}
							}
						}
					}
				}
			}
			// An empty result changes nothing and sends no notification.
			if(ssitemCollection.Count > 0)
			{
				HandleElementsSelected(ssitemCollection);
			}
			
			// Clears the reference so that CancelSelectionInteractions does not cancel a rectangle
			// that has already finished, then restores the cursor for the current mode.
			m_groupSelectionInteraction = null;
			if(m_drawingControl != null)
			{
				((Control)m_drawingControl).Cursor = Cursor;
			}
		}
		/// <summary>
		/// A cancelled drag selects nothing; it only clears the reference and restores the mode
		/// cursor.
		/// </summary>
		private void HandleGroupSelectionInteractionCancelled(object sender, DrawingInteractionEventArgs e)
		{
			m_groupSelectionInteraction = null;
			if(m_drawingControl != null)
			{
				((Control)m_drawingControl).Cursor = Cursor;
			}
		}
		
		/// <summary>
		/// Add one drawing object to a selection set.
		/// </summary>
		private void AddToSelectionSet(IDrawingObject drawingObject, ref SelectionSetItemCollection ssitemCollection)
		{
			// Keeps one SelectionSetItem per element type. Example: (type 3, id 7), (type 5, id
			// 2), (type 3, id 9) give two items, 3:{7,9} and 5:{2}. Ids are appended without
			// checking for repeats.
			int elementTypeID = drawingObject.ElementTypeID;
			int drawingObjectID = drawingObject.ID;
			bool alreadyExisted = false;

			// Add to existing selection set item.
			for(int j = 0; j < ssitemCollection.Count; j++)
			{
				if(ssitemCollection[j].ElementTypeId == elementTypeID)
				{
					ssitemCollection[j].Ids.Add(drawingObjectID);
					alreadyExisted = true;
					break;
				}
			}
			if(!alreadyExisted)
			{
				// Add a new selection set item.
				HmIDCollection idCollection = new HmIDCollection();
				idCollection.Add(drawingObjectID);
				ssitemCollection.Add(new SelectionSetItem(elementTypeID, idCollection));
			}
		}

		/// <summary>
		/// Decide which interaction should be used to do group selection, rectangle or polygon.
		/// </summary>
		protected void DoGroupSelect(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
		{
			// SinglePick drags a rectangle; any other style draws a polygon. Whichever is started
			// is kept in a field so it can be cancelled later, and its completed and cancelled
			// events are routed back to this class.
			if(MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.SinglePick)
			{
				m_groupSelectionInteraction = new RectangleDrawingInteraction(drawingControl, new Point(e.X,e.Y), true);
				m_groupSelectionInteraction.InteractionCompleted += new DrawingInteractionEventHandler(HandleGroupSelectionInteractionCompleted);
				m_groupSelectionInteraction.InteractionCancelled += new DrawingInteractionEventHandler(HandleGroupSelectionInteractionCancelled);
			}
			else
			{
				m_polygonSelectionInteraction = new PolygonDrawingInteraction(drawingControl, new Point(e.X, e.Y), true);
				m_polygonSelectionInteraction.InteractionCompleted += new DrawingInteractionEventHandler(HandlePolygonSelectionInteractionCompleted);
				m_polygonSelectionInteraction.InteractionCancelled += new DrawingInteractionEventHandler(HandlePolygonSelectionInteractionCancelled);
			}
		}

		/// <summary>
		/// Select all objects that are contained in a polygon.
		/// </summary>
		private void SelectElements(IDrawingControl drawingControl, GeometryPoint[] selectionPolygon, bool doCrossingSelection)
		{
			// Unlike the rectangle path, there is no pixel pre-selection here: every object on
			// every visible layer is tested against the polygon, and each visible layer is one
			// progress task.
			SelectionSetItemCollection ssitemCollection = new SelectionSetItemCollection();

			ILayerDefinition[] layerDefinitions = drawingControl.Drawing.GetLayerDefinitions();
			
			IProgressIndicator progressIndicator = new ProgressIndicatorForm(true, m_drawingControl);

			if( MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Default )
			{
				if( ShouldAnimate() )
				{
					((Form)progressIndicator).Show();
					((Form)progressIndicator).Refresh();
				}
				else
				{
					progressIndicator = new NullProgressIndicator();
				}
			}

			for(int i = 0; i < layerDefinitions.Length; i++)
			{		
				if(layerDefinitions[i].IsVisible)
				{					
					IList drawingObjectList = layerDefinitions[i].DrawingObjects;

					if( MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Default )
					{
						progressIndicator.AddTask( TextManager.Current["MultiSelectExInteraction_Layer", layerDefinitions[i].Label] );
						progressIndicator.IncrementTask();
						progressIndicator.BeginTask( drawingObjectList.Count );
					}

					for(int j = 0; j < drawingObjectList.Count; j++)
					{
						IDrawingObject tempDrawingObject = (IDrawingObject)drawingObjectList[j];

						// Inactive objects are skipped unless the control displays inactive
						// topology. Only objects that are tested advance the progress step.
						if( tempDrawingObject.IsActive || drawingControl.DisplayInactiveTopology )
						{
							if(doCrossingSelection)
							{
								if( tempDrawingObject.IntersectsWith(selectionPolygon, drawingControl))
								{
									AddToSelectionSet(tempDrawingObject, ref ssitemCollection);
								}
							}
							else if(tempDrawingObject.IsContainedBy(selectionPolygon, drawingControl))
							{
								AddToSelectionSet(tempDrawingObject, ref ssitemCollection);
							}
							if( MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Default )
								progressIndicator.IncrementStep();
						}
					}

					if( MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Default )
						progressIndicator.EndTask();
				}
			}

			if( MultipleSelectEx.SelectionStyle == MultiSelectSelectionStyle.Default )
				progressIndicator.Done();

			// Only a non-empty result is passed on to the add or remove path.
			if(ssitemCollection.Count > 0)
			{
				HandleElementsSelected(ssitemCollection);
			}
		}
		#endregion

		#region Private Event Subscriptions
		/// <summary>
		/// Sets up EventHandlers for variable references that we care about.
		/// </summary>
		private void InitializeEvents()
		{
			// Must stay paired with DisposeEvents: any handler added here has to be removed there,
			// or IMultipleSelectEx keeps this interaction alive and calls it after it has
			// finished.
			MultipleSelectEx.SelectionStyleChanged += new MultiSelectSelectionStyleChangedEventHandler(HandleMultipleSelect_SelectionStyleChanged);
			MultipleSelectEx.SelectionModeChanged += new MultiPickSelectionModeChangedEventHandler(HandleMultiplePick_SelectionModeChanged);
			MultipleSelectEx.SelectionEnded += new MultiSelectExSelectionEndedEventHandler(HandleMultiplePick_SelectionEnded);
		}

		/// <summary>
		/// Disposes all EventHandlers for variable references that we care about.
		/// </summary>
		private void DisposeEvents()
		{
			// Removing a newly created delegate works because delegates compare equal when they
			// have the same target and method.
			MultipleSelectEx.SelectionStyleChanged -= new MultiSelectSelectionStyleChangedEventHandler(HandleMultipleSelect_SelectionStyleChanged);
			MultipleSelectEx.SelectionModeChanged -= new MultiPickSelectionModeChangedEventHandler(HandleMultiplePick_SelectionModeChanged);
			MultipleSelectEx.SelectionEnded -= new MultiSelectExSelectionEndedEventHandler(HandleMultiplePick_SelectionEnded);
		}
		#endregion

		#region private methods
		/// <summary>
		/// Finishes the interaction through the base completion path, using a synthetic
		/// right-button MouseEventArgs because no real mouse event is available, and then restores
		/// the drawing control.
		/// </summary>
		private void HandleInteractionCompleted()
		{
			HandleInteractionCompleted(m_drawingControl, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
			m_drawingControl.Restore();
		}
		#endregion

		#region Private Event Handlers
		private void HandleMultipleSelect_SelectionStyleChanged(object sender, MultiSelectSelectionStyleChangedEventArgs e)
		{
		}

		/// <summary>
		/// Keeps the displayed cursor in step with the Add or Remove mode, including when the mode
		/// is changed from outside this interaction.
		/// </summary>
		private void HandleMultiplePick_SelectionModeChanged(object sender, MultiPickSelectionModeChangedEventArgs e)
		{
			((Control)m_drawingControl).Cursor = Cursor;
		}

		/// <summary>
		/// Raised when Done is chosen or when EndSelection is called elsewhere; unsubscribes first
		/// and then finishes the interaction.
		/// </summary>
		private void HandleMultiplePick_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
		{
			DisposeEvents();
			HandleInteractionCompleted();
		}
		#endregion

		#region Protected Utility Methods
		/// <summary>
		/// Cancels whichever rectangle or polygon sub-interaction is still open and clears its
		/// field. When none is open it does nothing.
		/// </summary>
		private void CancelSelectionInteractions( IDrawingControl drawingControl )
		{
			if( m_groupSelectionInteraction != null )
			{
				m_groupSelectionInteraction.CancelInteraction( drawingControl );
				m_groupSelectionInteraction = null;
			}
			if(m_polygonSelectionInteraction != null)
			{
				m_polygonSelectionInteraction.CancelInteraction( drawingControl );
				m_polygonSelectionInteraction = null;
			}
		}
		#endregion

		#region Private and Protected Properties
		/// <summary>
		/// Read-only access to the IMultipleSelectEx passed to the constructor; it is never
		/// replaced afterwards.
		/// </summary>
		private IMultipleSelectEx MultipleSelectEx
		{ get{ return m_multipleSelectEx; } }
		#endregion

		#region Private Member Variables
		private IMultipleSelectEx m_multipleSelectEx = null;
		/// <summary>
		/// Only one of these two fields is set by each DoGroupSelect call. Each is cleared when its
		/// sub-interaction completes or is cancelled.
		/// </summary>
		private RectangleDrawingInteraction m_groupSelectionInteraction;
		private PolygonDrawingInteraction m_polygonSelectionInteraction;
		#endregion
	}

}
