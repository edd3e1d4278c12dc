namespace Syrofen.Drawing.Domain {

   using System;
   using System.Collections;
   using System.Drawing;
   using System.Windows.Forms;

   using Syrofen.Drawing;
   using Syrofen.Drawing.Tools;
   using Syrofen.Framework.Windows.Forms.Components;
   using Syrofen.Mapping.Support;
   using Syrofen.Support.Support;

   /// <summary>
   /// 	<para>A drawing tool that can be used to create elements that are defined by polygons in a map.</para>
   /// </summary>
   public class PolygonElementTool : PolylineToolBase {

      /// <summary>
      /// The default number of points for a new default polygon should have.  By default, the
      /// default polygon shape is a regular pentagon (has 5 sides).
      /// </summary>
      private const int DEFAULT_NUMBER_OF_SIDES = 5;

      #region Member Fields

      /// <summary> The element type ID of the elements that will be created with this tool. </summary>
      private int m_elementTypeID;

      /// <summary> The instance of IDomainManager to use when creating elements. </summary>
      private IDomainManager m_domainManager;

      /// <summary>
      /// Chosen on each left mouse press: true when Control is held, so the next interaction places
      /// a preset regular shape instead of tracing points.
      /// </summary>
      private bool m_defaultPolygon;

      /// <summary>
      /// Returned unchanged by Cursor; it can be null if the caller passed null.
      /// </summary>
      private Cursor m_cursor;

      /// <summary>
      /// When drawing a default polygon this is the number of sides a polygon will have.
      /// </summary>
      private int m_numOfSides;

      #endregion

      #region Construction

      /// <summary>
      /// Initializes a new instance of the PolygonElementTool class.
      /// </summary>
      /// <param name="name">A unique name of this tool.</param>
      /// <param name="elementTypeID">The element type ID of the elements that will be created with this tool.</param>
      /// <param name="domainManager">The instance of IDomainManager to use when creating elements.</param>
      /// <param name="cursor">The cursor that will be used with this tool.</param>
   	public PolygonElementTool(string name, int elementTypeID, IDomainManager domainManager, Cursor cursor)
         : this(name, elementTypeID, domainManager, cursor, DEFAULT_NUMBER_OF_SIDES, string.Empty) {}

      /// <summary>
      /// Initializes a new instance of the PolygonElementTool class.
      /// </summary>
      /// <param name="name">A unique name of this tool.</param>
      /// <param name="elementTypeID">The element type ID of the elements that will be created with this tool.</param>
      /// <param name="domainManager">The instance of IDomainManager to use when creating elements.</param>
      /// <param name="cursor">The cursor that will be used with this tool.</param>
      /// <param name="applicationLabel">The user friendly name of the application which is to be used when displaying 
      /// messages from this tool.</param>
      public PolygonElementTool(string name, int elementTypeID, IDomainManager domainManager, Cursor cursor, string applicationLabel)
         : this(name, elementTypeID, domainManager, cursor, DEFAULT_NUMBER_OF_SIDES, applicationLabel) {}

      /// <summary>
      /// Initializes a new instance of the PolygonElementTool class.
      /// </summary>
      /// <param name="name">A unique name of this tool.</param>
      /// <param name="elementTypeID">The element type ID of the elements that will be created with this tool.</param>
      /// <param name="domainManager">The instance of IDomainManager to use when creating elements.</param>
      /// <param name="cursor">The cursor that will be used with this tool.</param>
      /// <param name="numOfSides">The number of sides a default polygon shape should have.</param>
      /// <param name="applicationLabel">The user friendly name of the application which is to be used when displaying 
      /// messages from this tool.</param>
      public PolygonElementTool(string name, int elementTypeID, IDomainManager domainManager, Cursor cursor, int numOfSides, string applicationLabel)
         : base(name, applicationLabel) {
         // numOfSides is stored without a range check; values below three reach
         // DefaultPolygonDrawingInteraction as given.
         m_elementTypeID = elementTypeID;
         m_domainManager = domainManager;
         m_defaultPolygon = false;
         m_cursor = cursor;
         m_numOfSides = numOfSides;
      }
      #endregion

      protected IDomainManager DomainManager {
         get { return m_domainManager; }
      }

      /// <summary>
      /// Called to create a new drawing interaction for drawing.  Overriden for derived classes to supply polygon drawing.
      /// </summary>
      /// <param name="drawingControl">The drawing control for the interaction.</param>
      /// <param name="point">The point for the new interaction.</param>
      /// <returns>A new interaction for drawing polygons, PolygonDrawingInteraction or DefaultPolygonDrawingInteraction
      /// depending on the value of DefaultPolygon.</returns>
      protected override IDrawingInteraction NewDrawingInteraction(IDrawingControl drawingControl, Point point) {

			// m_defaultPolygon is set by HandleMouseDown just before this call, so the choice
			// follows the Control key of the press that started the interaction.
			if (m_defaultPolygon) {
				return new DefaultPolygonDrawingInteraction(drawingControl, point, m_numOfSides);
			} else {
				return new PolygonDrawingInteraction(drawingControl, point);
			}
      }

      /// <summary>
      /// Gets the element type ID of the elements that will be created with this tool.
      /// </summary>
      public int ElementTypeID {
         get { return m_elementTypeID; }
      }

      /// <summary>
      /// Called when all selected non-domain elements, and domain elements, of the same type need to be removed.
      /// </summary>
      protected override void RemoveSelection(IDrawingControl drawingControl, IDrawing drawing) {
         DomainManagerHelperLibrary.RemoveSelection(drawingControl, drawing, m_domainManager);
      }

      /// <summary>
      /// Called to create a new polygon element in the current scenario.
      /// </summary>
      /// <param name="geometry">A list of GeometryPoints that define the world space polygon.</param>
      /// <returns>The ID of the new polygon element.</returns>
      public int CreatePolygonElement(IList geometry) {
         // Copies X and Y into a fresh array instead of passing the list through, so the domain
         // manager gets a single ring of its own points. Each list item must be a GeometryPoint or
         // the cast throws.
         GeometryPoint[] shape = new GeometryPoint[geometry.Count];
         for (int i=0; i<geometry.Count; ++i) {
            GeometryPoint point = (GeometryPoint)geometry[i];
            shape[i].X = point.X;
            shape[i].Y = point.Y;
         }

         // The shape is wrapped as one ring in a jagged array, so a traced polygon never has holes
         // or extra parts.
         return DomainManager.CreatePolygonElement(m_elementTypeID, new GeometryPoint[][]{shape}, DomainManager.CurrentProject);
      }

      /// <summary>
      /// Called to create a new polygon element of preset shape and size (default polygon) based on given location.
      /// </summary>
      /// <param name="drawingControl">The drawing control on which the polygon is dropped.</param>
      /// <param name="centerPoint">Where on the map does the user drops the polygon/click.</param>
      /// <returns>The ID of the new polygon element.</returns>
      public int CreatePolygonElement(IDrawingControl drawingControl, GeometryPoint centerPoint) {
			// drawingControl is not used here; only the centre point and the element type reach
			// the domain manager, which sets the preset shape.
			return DomainManager.CreatePolygonElement(m_elementTypeID, centerPoint, DomainManager.CurrentProject);
      }


      /// <summary>
      /// Called when the drawing interaction has been completed.  This method calls CreatePolygonElement.
      /// </summary>
      protected override void Handle_InteractionCompleted(object sender, DrawingInteractionEventArgs e) {
         // Drawing is suspended so that creation, tool switching and selection repaint once, at
         // the ResumeDrawing below.
         e.DrawingControl.SuspendDrawing();
         try {

         int polygonID;

         // Always uses the traced geometry overload, even when the interaction was a default
         // polygon.
         polygonID = CreatePolygonElement((IList)e.Geometry);

         // The tool stays active when the palette is sticky or Shift is held, so several polygons
         // can be placed in a row.
         if (!e.DrawingControl.StickyToolPalette && ((e.DrawingControl.ModifierKeys & Keys.Shift) == 0)) {
            e.DrawingControl.OnToolCompleted(this);
         }
         // The new polygon is selected after the tool may already have completed, so the selection
         // stays on the element just made.
         e.DrawingControl.SelectElement(m_elementTypeID, polygonID, true);

         } finally {
         e.DrawingControl.ResumeDrawing(true);
         }
      }

			/// <summary>
			/// Called when the mouse has been pressed.
			/// </summary>
			/// <param name="drawingControl">The drawing control for this interaction.</param>
			/// <param name="e">The event arguments.</param>
			/// <param name="modifierKeys">The modifier keys, such as shift and control.</param>
			public override void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys) {

				switch (e.Button) {
					case MouseButtons.Left:
						if ((modifierKeys & Keys.Control) == Keys.Control) {
							// Control at press time picks a preset regular shape centred on the
							// click; without it, the polygon is traced point by point.
							m_defaultPolygon = true;
						} else {
							m_defaultPolygon = false;
						}
						IDrawingInteraction interaction = NewDrawingInteraction(drawingControl, new Point(e.X,e.Y));
						// The interaction is not stored; only its completion handler keeps it tied
						// to this tool.
						interaction.InteractionCompleted += Handle_InteractionCompleted;
						break;
				}

			}

      /// <summary>
      /// Called when a key has been pressed.
      /// </summary>
      /// <param name="drawingControl">The drawing control for this interaction.</param>
      /// <param name="e">The key event args.</param>
      public override void HandleKeyDown(IDrawingControl drawingControl, KeyEventArgs e) {
         switch (e.KeyCode) {
            case Keys.Escape:
               OnToolCompleted(drawingControl);
					// Returns early so the base class never also handles Escape.
					return; // Don't call base.HandleKeyDown
         }

         base.HandleKeyDown(drawingControl, e);
      }

      /// <summary>
      /// Called by the drawing control to construct a new context menu for the drawing control.
      /// </summary>
      /// <param name="drawingControl">The drawing control for this interaction.</param>
      /// <param name="e">The event args for the mouse event that prompted the creation of the 
      /// context menu.</param>
      /// <returns>The new context menu.</returns>
		public override ContextMenu GetContextMenu(IDrawingControl drawingControl, MouseEventArgs e) {
         ContextMenu contextMenu = new ContextMenu();

         // finish
         TaggedMenuItem menuItem = new TaggedMenuItem();
         menuItem.Text = TextManager.Current["done"];
         // The drawing control travels in Tag, so the Click handler can end the tool on the right
         // control.
         menuItem.Tag = drawingControl;
			menuItem.Click += HandleMenuItemDone_Click;
         contextMenu.MenuItems.Add(menuItem);

         return contextMenu;
      }

      /// <summary>
      /// Gets the cursor to use when this tool is active.
      /// </summary>
      public override Cursor Cursor {
         get {
				return m_cursor;
         }
      }

      #region Helper Methods

      /// <summary>
      /// Called when the Done menu item is selected.
      /// </summary>
		protected virtual void HandleMenuItemDone_Click(object sender, EventArgs e) {
			// Uses "as", so a Tag that is not an IDrawingControl gives null, which OnToolCompleted
			// dereferences.
			IDrawingControl drawingControl = ((TaggedMenuItem)sender).Tag as IDrawingControl;

         OnToolCompleted(drawingControl);
      }

      /// <summary>
      /// Finalizes the tool.
      /// </summary>
      /// <param name="drawingControl"></param>
      protected virtual void OnToolCompleted(IDrawingControl drawingControl) {
         drawingControl.OnToolCompleted(this);
      }

      #endregion
   }
}
