/*
 * Selects drawing objects by letting the user draw a polygon on a drawing control. A left press
 * starts a polygon interaction: a fixed four-sided shape when Control is held, or a freely drawn
 * polygon otherwise. Its completion event reaches Handle_InteractionCompleted, which turns the
 * modifier keys held at that moment into an add, toggle, remove or replace mode.
 * HandlePolygonToolCompleted copies the interaction's points into an array, and SelectElements
 * tests each visible layer's objects and color-coding legend objects against it, updates the
 * control's selection and raises MapSelectionChanged before the tool reports itself finished.
 * PolygonSelectionToolWithMenuOptions swaps in an interaction that carries its own selection mode.
 */
using System;
using System.Collections;
using Syrofen.Drawing;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Drawing.Resources;

namespace Syrofen.Drawing.Tools
{
	#region PolygonSelectionTool
	public class PolygonSelectionTool : PolylineToolBase
	{
		#region Private Members
		/// <summary>
		/// Set on every left press from the Control key and read later by NewDrawingInteraction and
		/// the DefaultPolygon property, so it describes only the most recent press.
		/// </summary>
		private bool m_defaultPolygon;
		/// <summary>
		/// Chooses the test used in SelectElements: true accepts objects that intersect the
		/// polygon, false accepts only objects lying inside it.
		/// </summary>
		private bool m_doCrossingSelection;

		/// <summary>
		/// Side count handed to DefaultPolygonDrawingInteraction when Control is held at the press.
		/// </summary>
		private const int DEFAULT_NUMBER_OF_SIDES = 4;
		#endregion

		#region Events
		/// <summary>
		/// Raised once per completed polygon, after the selection has been updated, with the
		/// control's proper selection.
		/// </summary>
		public event MapSelectionChangedEventHandler MapSelectionChanged;
		#endregion
	
		#region Constructors
		public PolygonSelectionTool(string name) : base(name)
		{
		}
		#endregion

		#region IDrawingTool Overrides
		//==============================================================
        public override System.Windows.Forms.Cursor Cursor
		{
			//--------------------------------------------------------------
			get 
			{
                return System.Windows.Forms.Cursors.Default;
			}
			//--------------------------------------------------------------
		}
        //==============================================================

		//==============================================================
		public override bool ClearSelectionOnFinish
		{
			//--------------------------------------------------------------
			get 
			{
				// This tool is the one the creates a selection, so it can't
				//   clear the selection when it becomes deactivated.
				return false;
			}
			//--------------------------------------------------------------
		}
		//==============================================================

		//==============================================================
		public override void HandleMouseDown(IDrawingControl drawingControl, 
                                             System.Windows.Forms.MouseEventArgs e, 
                                                System.Windows.Forms.Keys modifierKeys)
		//--------------------------------------------------------------
		{
			// Only the left button starts an interaction here; the right button does nothing in
			// this handler because GetContextMenu supplies the menu separately.
			switch (e.Button)
			{
                case System.Windows.Forms.MouseButtons.Left: 
					
					//--------------------------------------------------------------
					// Start a polyline drawing interaction.
					//--------------------------------------------------------------

                if ((modifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control)
					{
						m_defaultPolygon = true;
					}
					else
					{
						m_defaultPolygon = false;
					}

					// m_defaultPolygon must be assigned before this call because
					// NewDrawingInteraction reads it; the call is virtual, so a derived tool's
					// override picks the interaction type.
					IDrawingInteraction polylineInteraction = this.NewDrawingInteraction(drawingControl, new System.Drawing.Point(e.X, e.Y));
					
					// The selection changes only through this completion handler, which is
					// virtual, so a derived class can replace how the mode is chosen.
					polylineInteraction.InteractionCompleted += new DrawingInteractionEventHandler(Handle_InteractionCompleted);

					break;
                case System.Windows.Forms.MouseButtons.Right: 
					//--------------------------------------------------------------
					// Bring up a context menu
					//--------------------------------------------------------------
					break;
                default:
					break;
			}
		}
		//==============================================================

		//==============================================================
		public override void HandleKeyDown(IDrawingControl drawingControl, System.Windows.Forms.KeyEventArgs e)
		//--------------------------------------------------------------
		{
			// Escape ends the tool at once without selecting anything; every other key is passed
			// to the base class.
			switch (e.KeyCode)
			{
                case System.Windows.Forms.Keys.Escape: 
					//--------------------------------------------------------------
					// Done
					OnToolCompleted(drawingControl);
					//--------------------------------------------------------------
					return;
                default:
					break;
			}

			base.HandleKeyDown(drawingControl, e);
		}
		//==============================================================

		//==============================================================
        public override System.Windows.Forms.ContextMenu GetContextMenu(IDrawingControl drawingControl, 
                                                                        System.Windows.Forms.MouseEventArgs e)
        //==============================================================
        {
            // The menu holds a single Done item that ends the tool.
            System.Windows.Forms.ContextMenu contextMenu = new System.Windows.Forms.ContextMenu();

			//=======================================================================
            TaggedMenuItem item = new TaggedMenuItem();
            item.Text = Syrofen.Support.Support.TextManager.Current["done"];
            // The Tag carries the drawing control so that the click handler, which receives only
            // the menu item, knows which control to finish on.
            item.Tag = drawingControl;
            item.Click += new EventHandler(HandleMenuItemDone_Click);
			contextMenu.MenuItems.Add(item);
			//=======================================================================

			return contextMenu;
		}
		//==============================================================

		#endregion

		#region Protected Methods

		//==============================================================
		protected override IDrawingInteraction NewDrawingInteraction(IDrawingControl drawingControl, System.Drawing.Point point)
		//==============================================================
		{
			// If Control was held at mouse-down, the fixed-sided default polygon is used;
			// otherwise the user draws the polygon freely.
			if (m_defaultPolygon)
			{
                return new DefaultPolygonDrawingInteraction(drawingControl, point, DEFAULT_NUMBER_OF_SIDES);
			}
			else
			{
				return new PolygonDrawingInteraction(drawingControl, point);
			}

		}
		//==============================================================

		//==============================================================
		protected override void Handle_InteractionCompleted(object sender, DrawingInteractionEventArgs e)
		//==============================================================
		{
			// The mode comes from the keys held when the polygon completes, not at mouse-down. The
			// checks run in order, so Control beats Shift and Shift beats Alt: Control plus Alt
			// gives Add, and no modifier gives AsSelected, which replaces the selection.
			PolygonSelectionMode mode = PolygonSelectionMode.AsSelected;
		
            if ((e.DrawingControl.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control)
			{
				mode = PolygonSelectionMode.Add;
			}
            else if ((e.DrawingControl.ModifierKeys & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift)
			{
				mode = PolygonSelectionMode.Toggle;
			}
            else if ((e.DrawingControl.ModifierKeys & System.Windows.Forms.Keys.Alt) == System.Windows.Forms.Keys.Alt)
			{
				mode = PolygonSelectionMode.Remove;
			}

            HandlePolygonToolCompleted( e, mode );
        }
        //==============================================================

		//==============================================================
        protected void HandlePolygonToolCompleted( DrawingInteractionEventArgs e, PolygonSelectionMode mode )
            //==============================================================
        {
            // Make into a selection array
			//=======================================================================
			IList fullGeometry = (IList)e.Geometry;
			// e.Geometry must be an IList of GeometryPoint; each point's X and Y are copied into a
			// new array of the same length, and a non-GeometryPoint entry makes the cast throw.
			GeometryPoint[] polygon = new GeometryPoint[fullGeometry.Count];
			for (int i = 0; i < fullGeometry.Count; i++)
			{
				GeometryPoint point = (GeometryPoint) fullGeometry[i];
				polygon[i].X = point.X;
				polygon[i].Y = point.Y;
			}
			//=======================================================================

			// Select the elements in the polygon
			SelectElements(e.DrawingControl, polygon, m_doCrossingSelection, mode);

			// The tool reports completion right after selecting, so it finishes after one polygon.
			OnToolCompleted(e.DrawingControl);
		}
		//==============================================================

        //=======================================================================
        protected virtual void HandleMenuItemDone_Click(object sender, EventArgs e)
        {
            // The sender is the Done item built in GetContextMenu, whose Tag holds the drawing
            // control.
            TaggedMenuItem menuItem = (TaggedMenuItem)sender;
            IDrawingControl drawingControl = menuItem.Tag as IDrawingControl;

            this.OnToolCompleted(drawingControl);
        }
        //=======================================================================

		//==============================================================
		protected virtual void OnToolCompleted(IDrawingControl drawingControl)
		//--------------------------------------------------------------
		{
			// Escape and the Done item both end the tool through this virtual method, so an
			// override can add work before the control is told.
			drawingControl.OnToolCompleted(this);
		}
		//==============================================================

		//==============================================================
		protected virtual void SelectElements(IDrawingControl drawingControl, GeometryPoint[] selectionPolygon, bool doCrossingSelection, PolygonSelectionMode mode)
		//--------------------------------------------------------------
		{
			// Select the elements within the polygon.
			//=======================================================================
			ArrayList selection = new ArrayList();

			// Hidden layers are skipped entirely, including their legend objects.
			ILayerDefinition[] layerDefinitions = drawingControl.Drawing.GetLayerDefinitions();
            for ( int i = 0; i < layerDefinitions.Length; ++i )
			{
                if ( layerDefinitions[ i ].IsVisible )
				{
                    IList layerSelection = layerDefinitions[ i ].DrawingObjects;
					for (int j = 0; j < layerSelection.Count; j++)
					{
						IDrawingObject drawingObject = (IDrawingObject)layerSelection[j];
						
						// An ordinary object is a candidate if it is active, or if the control
						// displays inactive topology.
						if (drawingObject.IsActive || drawingControl.DisplayInactiveTopology)
						{
							//--------------------------------------------------------------
							if (doCrossingSelection)
							{
								// Crossing selection accepts any object that touches the polygon.
								if (drawingObject.IntersectsWith(selectionPolygon, drawingControl))
								{
									selection.Add(drawingObject);
								}
							}
							else
							{
								// Otherwise the object must lie strictly inside the polygon.
								if (drawingObject.IsStrictlyContainedBy(selectionPolygon, drawingControl))
								{
									selection.Add(drawingObject);
								}
							}
							//--------------------------------------------------------------
						}
					}

                    // Legend objects are tested separately. They are filtered by their own
                    // visibility rather than by active state, and the non-crossing test is
                    // IsContainedBy instead of IsStrictlyContainedBy.
                    IList ccLegendDrawingObjectList = layerDefinitions[ i ].ColorCodingLegendDrawingObjects;
					
					for (int j = 0; j < ccLegendDrawingObjectList.Count; j++)
					{
						IColorCodingLegendDrawingObject drawingObject = (IColorCodingLegendDrawingObject)ccLegendDrawingObjectList[j];
						
						if (drawingObject.IsVisible)
						{
							//--------------------------------------------------------------
							if (doCrossingSelection)
							{
								if (drawingObject.IntersectsWith(selectionPolygon, drawingControl))
								{
									selection.Add(drawingObject);
								}
							}
							else
							{
								if (drawingObject.IsContainedBy(selectionPolygon, drawingControl))
								{
									selection.Add(drawingObject);
								}
							}
							//--------------------------------------------------------------
						}
					}
				}
			}

			//==============================================================
			// Do the appropriate selection based on mode (Shift: Toggle, Control: Add, Alt: Remove, default: Normal)
			if (mode == PolygonSelectionMode.Add)
			{
				// Add appends the found objects to the existing selection.
				drawingControl.DrawingObjectSelection.AddSelection(selection);
			}
			else if (mode == PolygonSelectionMode.Toggle)
			{
				drawingControl.DrawingObjectSelection.ToggleSelection(selection);
			}
			else if (mode == PolygonSelectionMode.Remove)
			{
				drawingControl.DrawingObjectSelection.RemoveSelection(selection);
			}
			else
			{
				// AsSelected replaces the selection: the old one is cleared, the found objects are
				// added and the control is restored. Only this branch calls Restore, and a polygon
				// that encloses nothing leaves nothing selected.
				drawingControl.DrawingObjectSelection.ClearSelection(false);
				drawingControl.DrawingObjectSelection.AddSelection(selection);
				drawingControl.Restore();
			}
			//=======================================================================

			this.OnMapSelectionChanged(drawingControl.DrawingObjectSelection.GetProperSelection());
		}
		//==============================================================

		//==============================================================
		protected bool DefaultPolygon
		{
			//==============================================================
			get{return m_defaultPolygon;}
			//==============================================================
		}
		//==============================================================

		#endregion
		
		#region Private Methods
		//==============================================================
		private void OnMapSelectionChanged(IList selection)
		//--------------------------------------------------------------
		{
            // With no subscribers the event is skipped; the selection itself has already been
            // updated.
            if ( MapSelectionChanged != null )
			{
				MapSelectionChanged(this, new MapSelectionChangedEventArgs(selection, true));
			}
		}
		//==============================================================
		#endregion
	}
	#endregion
	
	#region PolygonSelectionToolWithMenuOptions
	/// <summary>
	/// Differs from its base only for freely drawn polygons, which use an interaction whose own
	/// PolygonSelectionMode replaces the modifier-key logic.
	/// </summary>
	public class PolygonSelectionToolWithMenuOptions : PolygonSelectionTool
	{
		#region Constructors
		public PolygonSelectionToolWithMenuOptions(string name) : base(name)
		{
		}
		#endregion

		#region Protected Methods

		//==============================================================
		protected override IDrawingInteraction NewDrawingInteraction(IDrawingControl drawingControl, System.Drawing.Point point)
		//==============================================================
		{
			// DefaultPolygon reflects the Control key at the latest left press, so Control still
			// produces the base class's fixed-sided polygon.
			if (this.DefaultPolygon)
			{
				return base.NewDrawingInteraction (drawingControl, point);
			}
			else
			{
				return new PolygonDrawingInteractionWithMenuOptions(drawingControl, point);
			}
		}
		//==============================================================

		//==============================================================
		protected override void Handle_InteractionCompleted(object sender, DrawingInteractionEventArgs e)
		//==============================================================
		{
			// Any other interaction, such as the default polygon, falls back to choosing the mode
			// from modifier keys.
			if (!(sender is PolygonDrawingInteractionWithMenuOptions))
			{
				base.Handle_InteractionCompleted(sender, e);
				return;
			}

            // The mode is read from the interaction itself, so keys held at completion play no
            // part here.
            this.HandlePolygonToolCompleted( e, ((PolygonDrawingInteractionWithMenuOptions)sender).PolygonSelectionMode );

		}
        //==============================================================
		#endregion
	}
	#endregion
}
