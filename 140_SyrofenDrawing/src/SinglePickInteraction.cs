/*
 * Picks exactly one element for an ISinglePick by clicking. A left press checks the selection's
 * handles whose owner has a positive ElementTypeID, then searches objects on visible layers. A hit
 * is passed to the pick, together with the click's physical coordinate when the pick accepts an
 * offset. Success completes the interaction; a miss or a rejected pick only beeps and leaves it
 * active. The context menu's single item cancels, which also cancels the pick.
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
	/// Summary description for SinglePickInteraction.
	/// </summary>
	public class SinglePickInteraction: DrawingInteractionBase
	{
		/// <summary>
		/// Set once in the constructor and dereferenced without null checks on every pick and on
		/// cancel.
		/// </summary>
		private ISinglePick m_singlePick;

		public SinglePickInteraction(ISinglePick asinglePick, IDrawingControl drawingControl, Point startPoint) : base(drawingControl, startPoint, false, true )
		{
			this.SinglePick = asinglePick;
		}

		#region DrawingInteractionBase Members

		public override ContextMenu GetContextMenu(IDrawingControl drawingControl, MouseEventArgs e)
		{
			ContextMenu contextMenu = new ContextMenu();
			MenuItem menuItem = null;
			int sortIndex = 0;

			menuItem = new MenuItem();
			menuItem.Index = sortIndex++;
			// The only entry is Cancel; this interaction offers no Done, because a successful pick
			// finishes it by itself.
			menuItem.Text = TextManager.Current["singleSelectionCancel"];
			menuItem.Click += new EventHandler(HandleMenuItemCancel_Click);
			contextMenu.MenuItems.Add(menuItem);

			return contextMenu;
		}

		public override Cursor Cursor
		{
			get 
			{
				CursorFactory factory = new CursorFactory();
				// Always the add cursor, since this interaction has no remove mode.
				return factory.ProfileAddCursor;
			}
		}

		/// <summary>
		/// Nothing is drawn during pointer moves.
		/// </summary>
		protected override void DrawInteraction(IDrawingControl drawingControl, Point startPoint, Point stopPoint)
		{
		}

		protected override void HandleInteractionCancelledCore(IDrawingControl drawingControl)
		{
			// The pick is told the selection was abandoned; this runs for the menu Cancel.
			SinglePick.CancelSelection();
		}

		/// <summary>
		/// Left empty, because the pick was already given its element before completion is
		/// triggered.
		/// </summary>
		protected override void HandleInteractionCompletedCore(IDrawingControl drawingControl, MouseEventArgs e)
		{
		}

		public override void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
		{

			// The selection offset and selected handle are reset for any button before the click
			// is examined.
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
					int handleCount = drawingControl.DrawingObjectSelection.GetHandles(drawingControl, out handles);
					if (handles != null)
					{
						for (int i = 0; i < handleCount; i++)
						{
							if (handles[i].ContainsPoint(drawingPoint.X, drawingPoint.Y, drawingControl))
							{
								// A handle whose owner has no positive element type is passed
								// over, and the search continues with the next handle.
								if (handles[i].Owner.ElementTypeID <= 0)
									continue;
								
								currentHandle = handles[i];
								break;
							}
						}
					}

					// if handle is not found then search current drawingobject
					ArrayList drawingObjectPickList = new ArrayList();
					// Same search order as for handles: hidden layers and layers with a
					// non-positive ElementTypeID are skipped. Non-polygon objects are tested
					// before their composite children, and polygon objects after them. The first
					// hit ends the search.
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

					// The list holds zero or one object, and the handle is used only when no layer
					// search ran.
					if(drawingObjectPickList.Count == 1)
					{
						// The world click point is passed on so an offset-aware pick can receive
						// the exact position.
						HandleElementSelected(((IDrawingObject)drawingObjectPickList[0]).ID, drawingPoint);
					}
					else if(currentHandle != null)
					{
						HandleElementSelected(currentHandle.Owner.ID, drawingPoint);
					}
					else
					{
						// An empty click beeps and the interaction keeps waiting for another
						// press.
						User32Dll.MessageBeep(-1);
					}
					break;

				case MouseButtons.Right:
					break;
			}

		}

		/// <summary>
		/// Handles the element selected stage of the single pick interaction.
		/// </summary>
		/// <param name="aid">The aid of the picked ID.</param>
		protected void HandleElementSelected(int aid, GeometryPoint apt)
		{
			bool success = false;
			// Only an ISinglePickWithOffset gets the click position, converted from world to
			// physical drawing coordinates; other picks receive just the ID.
			if ( SinglePick is ISinglePickWithOffset )
			{
				GeometryPoint realDrawingCoordinate = m_drawingControl.Drawing.ConvertWorldToPhysicalCoordinate(apt);
				success = ((ISinglePickWithOffset)SinglePick).SelectElement(aid, realDrawingCoordinate.x, realDrawingCoordinate.y);
			}
			else
			{
				success = this.SinglePick.SelectElement(aid);
			}

			// A rejected selection beeps and returns, so the interaction stays active for another
			// try.
			if (success == false)
			{
				User32Dll.MessageBeep(-1);
				return;
			}
		
			// Completion uses a synthetic right-button event at (0,0) because the pick, not a
			// mouse release, ends this interaction.
			HandleInteractionCompleted(m_drawingControl, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
		}

		private void HandleMenuItemCancel_Click(object sender, EventArgs e)
		{
			// The stored control is used because menu handlers receive no control argument.
			HandleInteractionCancelled(m_drawingControl);
		}
		#endregion

		#region Properties
		public override string Name
		{
			get { return "Single Element Pick"; }
		}

		protected ISinglePick SinglePick
		{
			get { return m_singlePick; }
			set { m_singlePick = value; }
		}
		#endregion
	}
}
