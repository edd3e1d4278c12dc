/*
 * Adds or removes elements of an IMultiplePick by clicking on the drawing. A left press hit-tests
 * the selection's handles first, then objects on visible layers. The hit ID goes to add or remove
 * according to the pick's SelectionMode, and the result is mirrored into the drawing's selection.
 * The interaction subscribes to the pick's mode and end events at construction. A mode change
 * updates the cursor; the end of selection unsubscribes and completes the interaction. Completing
 * or cancelling ends or cancels the pick, clears the selection and restores the view.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Win32Api;
using Syrofen.Drawing.Resources;

namespace Syrofen.Drawing
{
	/// <summary>
	/// Summary description for MultiPickInteraction.
	/// </summary>
	public class MultiPickInteraction: DrawingInteractionBase
	{
		/// <summary>
		/// Must be non-null at construction because the events are wired right away; only the
		/// Cursor getter checks for null.
		/// </summary>
		private IMultiplePick m_multiplePick;

		public MultiPickInteraction(IMultiplePick amultiplePick, IDrawingControl drawingControl, Point startPoint) : base(drawingControl, startPoint, false, true )
		{
			MultiplePick = amultiplePick;

			InitializeEvents();
		}

		#region DrawingInteractionBase Members

		public override Cursor Cursor
		{
			get
			{
				// A null pick or Add mode shows the add cursor, Remove shows the remove cursor,
				// and any other mode falls back to the arrow.
				if (MultiplePick == null || MultiplePick.SelectionMode == MultiPickSelectionMode.Add )
				{
					CursorFactory factory = new CursorFactory();
					return factory.ProfileAddCursor;
				}
				else if ( MultiplePick.SelectionMode == MultiPickSelectionMode.Remove )
				{
					CursorFactory factory = new CursorFactory();
					return factory.ProfileRemoveCursor;
				}
				return System.Windows.Forms.Cursors.Arrow;
			}
		}

		public override ContextMenu GetContextMenu(IDrawingControl drawingControl, MouseEventArgs e)
		{
			ContextMenu contextMenu = new ContextMenu();
			MenuItem menuItem = null;
			int sortIndex = 0;

			// The items appear in this order: Done, a separator, Add, then Remove. Add and Remove
			// are radio items, and the checked one reflects the current mode.
			menuItem = new MenuItem();
			menuItem.Index = sortIndex++;
			menuItem.Text = TextManager.Current["profileDone"];
			menuItem.Click += new EventHandler(HandleMenuItemDone_Click);
			contextMenu.MenuItems.Add(menuItem);

			menuItem = new MenuItem();
			menuItem.Index = sortIndex++;
			menuItem.Text = "-";
			contextMenu.MenuItems.Add(menuItem);

			menuItem = new MenuItem();
			menuItem.Index = sortIndex++;
			menuItem.Text = TextManager.Current["profileAdd"];
			menuItem.Click += new EventHandler(HandleMenuItemAdd_Click);
			menuItem.RadioCheck = true;
			if (MultiplePick.SelectionMode == MultiPickSelectionMode.Add)
			{
				menuItem.Checked = true;
			}
			contextMenu.MenuItems.Add(menuItem);

			menuItem = new MenuItem();
			menuItem.Index = sortIndex++;
			menuItem.Text = TextManager.Current["profileRemove"];
			menuItem.Click += new EventHandler(HandleMenuItemRemove_Click);
			menuItem.RadioCheck = true;
			if (MultiplePick.SelectionMode == MultiPickSelectionMode.Remove)
			{
				menuItem.Checked = true;
			}
			contextMenu.MenuItems.Add(menuItem);

			return contextMenu;
		}

		/// <summary>
		/// Handles the element selected stage of the multiple pick interaction.
		/// </summary>
		/// <param name="aid">The aid of the picked ID.</param>
		protected virtual void HandleElementSelected(int aid)
		{
			// Modes other than Add and Remove change nothing, but the drawing is still notified
			// below.
			switch (MultiplePick.SelectionMode)
			{
				case MultiPickSelectionMode.Add:
					HandleElementAdded(aid);
					break;
				case MultiPickSelectionMode.Remove:
					HandleElementRemoved(aid);
					break;
			}

			// This runs on every path, including after a beep for an empty result.
			m_drawingControl.Drawing.NotifyDrawingChanged(false);
		}

		protected void HandleElementAdded(int aid)
		{
			// The pick returns the IDs it resolved for the clicked element. An empty collection
			// means nothing was added, so the user hears a beep and the drawing selection stays as
			// it was.
			HmIDCollection aidsDecoded = MultiplePick.AddElement(aid);
			if (aidsDecoded.Count == 0)
			{
				User32Dll.MessageBeep(-1);
				return;
			}

			m_drawingControl.Drawing.AddSelectionExact(aidsDecoded);
		}

		protected void HandleElementRemoved(int aid)
		{
			// Mirrors the add path: an empty result beeps, otherwise exactly the returned IDs
			// leave the drawing selection.
			HmIDCollection aidsDecoded = MultiplePick.RemoveElement(aid);
			if (aidsDecoded.Count == 0)
			{
				User32Dll.MessageBeep(-1);
				return;
			}

			m_drawingControl.Drawing.RemoveSelectionExact(aidsDecoded);
		}

		protected void HandleMenuItemAdd_Click(object sender, EventArgs e)
		{
			// The cursor is not changed here; it updates when the pick raises
			// SelectionModeChanged.
			MultiplePick.SelectionMode = MultiPickSelectionMode.Add;
		}

		protected void HandleMenuItemRemove_Click(object sender, EventArgs e)
		{
			MultiplePick.SelectionMode = MultiPickSelectionMode.Remove;
		}
		#endregion

		#region DrawingInteractionBase Members

		/// <summary>
		/// Nothing is drawn while the pointer moves; feedback comes only from the selection.
		/// </summary>
		protected override void DrawInteraction(IDrawingControl drawingControl, Point startPoint, Point stopPoint)
		{
		}

		protected override void HandleInteractionCancelledCore(IDrawingControl drawingControl)
		{
			MultiplePick.CancelSelection();
			drawingControl.ClearSelection();
			drawingControl.Restore();
		}

		protected override void HandleInteractionCompletedCore(IDrawingControl drawingControl, MouseEventArgs e)
		{
			MultiplePick.EndSelection();
			drawingControl.ClearSelection();
			drawingControl.Restore();
		}

		public override void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
		{

			// The selection offset and selected handle are reset for any button before the click
			// is handled.
			drawingControl.SelectionOffset = GeometryPoint.Empty;
			drawingControl.DrawingObjectSelection.SelectedHandle = null;

			switch(e.Button)
			{
				case MouseButtons.Left:
					
					drawingControl.SelectionOffset = GeometryPoint.Empty;
					GeometryPoint devicePoint = new GeometryPoint(e.X, e.Y);
					GeometryPoint drawingPoint = drawingControl.DeviceToWorld(devicePoint);

					IDrawingObjectHandle currentHandle = null;
					IDrawingObjectHandle[] handles;
					// A handle of the current selection takes precedence; the first handle that
					// contains the point wins.
					int handleCount = drawingControl.DrawingObjectSelection.GetHandles(drawingControl, out handles);
					if (handles != null)
					{
						for (int i = 0; i < handleCount; i++)
						{
							if (handles[i].ContainsPoint(drawingPoint.X, drawingPoint.Y, drawingControl))
							{
								currentHandle = handles[i];
								break;
							}
						}
					}

					// if handle is not found then search current drawingobject
					ArrayList drawingObjectPickList = new ArrayList();
					// Layers are searched in the order returned, skipping hidden ones. In
					// non-polygon layers an object is tested before its children. In polygon
					// layers a composite's children are tested first and the object only after
					// them. The first hit ends every loop, so at most one object is picked.
					if(currentHandle == null)
					{
						ILayerDefinition[] layerDefinitions = drawingControl.Drawing.GetLayerDefinitions();
						bool objectPicked = false;
						for(int i=0; i < layerDefinitions.Length; i++)
						{
							if(layerDefinitions[i].IsVisible == true)
							{
								if (layerDefinitions[i].ElementTypeID <= 0)
									continue;

								IList drawingObjects = layerDefinitions[i].DrawingObjects;
								for(int j=0; j< drawingObjects.Count; j++)
								{
									IDrawingObject drawingObject = drawingObjects[j] as IDrawingObject;
									if(layerDefinitions[i].ShapeType != ShapeType.Polygon  && drawingObject.ContainsPoint(drawingPoint.X, drawingPoint.Y, drawingControl))
									{
										drawingObjectPickList.Add(drawingObject);
										objectPicked = true;
										break;
									}
									if(drawingObject as ICompositeDrawingObject != null)
									{
										ICompositeDrawingObject compositeDrawingObject = drawingObject as ICompositeDrawingObject;
										IList objList = compositeDrawingObject.DrawingObjects;
										for(int k=0; k< objList.Count; k++)
										{
											IDrawingObject child = objList[k] as IDrawingObject;
											if(child.ContainsPoint(drawingPoint.X, drawingPoint.Y, drawingControl))
											{
												drawingObjectPickList.Add(child);
												objectPicked = true;
												break;
											}
										}
										if(objectPicked ) break;
									}
									if(layerDefinitions[i].ShapeType  == ShapeType.Polygon  && drawingObject.ContainsPoint(drawingPoint.X, drawingPoint.Y, drawingControl))
									{
										drawingObjectPickList.Add(drawingObject);
										objectPicked = true;
										break;
									}
								}//end for j
								if(objectPicked) break;
							}
						}//end for i
					}

					// The list holds zero or one object here. A handle hit is used only when the
					// layer search did not run.
					if(drawingObjectPickList.Count == 1)
					{
						HandleElementSelected(((IDrawingObject)drawingObjectPickList[0]).ID);
					}
					else if(currentHandle != null)
					{
						HandleElementSelected(currentHandle.Owner.ID);
					}
					else
					{
						// A click that hits nothing only beeps and leaves the pick unchanged.
						User32Dll.MessageBeep(-1);
					}
					break;

				case MouseButtons.Right:
					break;
			}

		}


		protected void HandleMenuItemDone_Click(object sender, EventArgs e)
		{
			// Ending the pick raises SelectionEnded, and that handler completes the interaction.
			MultiplePick.EndSelection();
		}

		protected IMultiplePick MultiplePick
		{
			get { return m_multiplePick; }
			set { m_multiplePick = value; }
		}

		private void InitializeEvents()
		{
			MultiplePick.SelectionModeChanged += new MultiPickSelectionModeChangedEventHandler(HandleMultiplePick_SelectionModeChanged);
			MultiplePick.SelectionEnded += new MultiPickSelectionEndedEventHandler(HandleMultiplePick_SelectionEnded);
		}

		private void DisposeEvents()
		{
			// Removing a freshly created delegate works because .NET delegates compare equal when
			// they have the same target and method.
			MultiplePick.SelectionModeChanged -= new MultiPickSelectionModeChangedEventHandler(HandleMultiplePick_SelectionModeChanged);
			MultiplePick.SelectionEnded -= new MultiPickSelectionEndedEventHandler(HandleMultiplePick_SelectionEnded);
		}

		private void HandleInteractionCompleted()
		{
			// Completion uses a synthetic right-button event at (0,0), since no real mouse event
			// exists here.
			HandleInteractionCompleted(m_drawingControl, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
			m_drawingControl.Restore();
		}

		private void HandleMultiplePick_SelectionModeChanged(object sender, MultiPickSelectionModeChangedEventArgs e)
		{
			((Control)m_drawingControl).Cursor = Cursor;
		}

		private void HandleMultiplePick_SelectionEnded(object sender, MultiPickSelectionEndedEventArgs e)
		{
			// Unsubscribing first keeps later events from the pick from reaching this finished
			// interaction.
			DisposeEvents();
			HandleInteractionCompleted();
		}
		#endregion

		#region DrawingInteractionBase Members
		public override string Name
		{
			get { return "Profile Interaction"; }
		}
		#endregion
	}
}
