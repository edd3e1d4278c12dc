/*
 * Handles the profile canvas's right-click menu actions and builds its annotation table. The
 * annotation and text handlers start from the hovered text object and collect its whole canvas
 * group. They open a properties dialog, and on OK they apply the edited element either to that
 * group or, if the dialog asked for defaults to be applied everywhere, to every node or link
 * annotation. The line handlers wrap bend and closed-state edits in undoable actions run against
 * the shared UndoManager, and the enclosed-area handler only computes and shows an area. For the
 * table, GetAnnotationTableFields and GetCustomFieldsMap produce the row definitions, and
 * AddAnnotationTableCanvasObject lays out rows, station-based columns, then cells.
 */
using System;
using System.Collections.Generic;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.CanvasLibrary.Framework.Windows.Forms;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Application;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Forms;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.UndoableActions;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Application;
using Syrofen.Domain;
using System.Windows.Forms;
using System.Collections;

namespace Syrofen.StormSewer.Support.Profiling
{
	public partial class ProfileCanvasManager : IProfileCanvasManager
	{
		#region Fields

		private static readonly DrawingColor DEFAULT_FOREGROUND_COLOR = new DrawingColor( 0, 0, 0, 255 );
		
		#endregion Fields

		#region Event-Handling Methods > Annotation-related Context Menu Event Handlers

		/// <summary/>
		private void AnnotationPropertiesContextMenuItem_Clicked( int id, Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemEventArgs canvasContextMenuItemEventArgs )
		{
			// The `as` cast gives null when the hovered object is not text, so the whole handler
			// does nothing for other object types.
			ITextCanvasObject textCanvasObject = canvasContextMenuItemEventArgs.HoveredOverCanvasObject as ITextCanvasObject;

			if ( textCanvasObject != null )
			{
				// Gathered before the dialog opens: the edit applies to every text object grouped
				// with the clicked one, not only the one under the cursor.
				ITextCanvasObject[] allAnnotationTextCanvasObjects = this.Canvas.CanvasObjectGroupManager.GetAllObjectsInGroupOfType<ITextCanvasObject>( textCanvasObject );
				// The canvas object ID is mapped back to its profile element ID, because link and
				// node annotations need different editors and apply methods.
				int elementID = this.GetElementIDForCanvasObjectID( textCanvasObject.ID );
				// Captured by the anonymous delegates below, so it becomes true only if the form
				// model raises ApplyDefaultsToAllExistingAnnotation while the dialog is open.
				bool applyDefaultsToAll = false;

				// Links get the link-specific element, form model and form; every other element ID
				// takes the node path.
				if ( this.ProfileBuilder.IsLinkType( elementID ) )
				{
					// The element starts from the clicked text object's current settings; this
					// same instance goes to the form model and later to the apply call, so
					// whatever the dialog leaves in it is what gets applied.
					CanvasLinkAnnotationPropertiesElement canvasLinkAnnotationPropertiesElement = this.CreateAnnotationPropertiesElementForLink( textCanvasObject );
					CanvasLinkAnnotationPropertiesElementEditorFormModel formModel = new CanvasLinkAnnotationPropertiesElementEditorFormModel( this.DomainProject.ProjectManager.ApplicationModel, canvasLinkAnnotationPropertiesElement );
					// The delegate ignores its argument; only the fact that the event fired
					// matters. The subscription lives on this form model, which is discarded after
					// the dialog.
					formModel.ApplyDefaultsToAllExistingAnnotation += delegate( CanvasAnnotationPropertiesElement propertiesElement ) { applyDefaultsToAll = true; };
					CanvasLinkAnnotationPropertiesElementEditorForm form = new CanvasLinkAnnotationPropertiesElementEditorForm( formModel );

					// Any result other than OK applies nothing, even if the apply-to-all flag was
					// set during the dialog.
					if ( form.ShowDialog( this.CanvasDrawingControl, true ) == DialogResult.OK )
					{
						if ( applyDefaultsToAll )
						{
							// Applies to every link annotation on the canvas instead of the
							// clicked group; unlike the group path, no UndoManager is passed here.
							this.SetTextPropertiesFromAnnotationPropertiesElementForAllLinks( canvasLinkAnnotationPropertiesElement );
						}
						else
						{
							// Group path: the collected text objects are updated and the
							// UndoManager is handed over with them.
							this.SetTextPropertiesFromAnnotationPropertiesElementForLink( canvasLinkAnnotationPropertiesElement, allAnnotationTextCanvasObjects, this.UndoManager );
						}
					}
				}
				else //it's a node
				{
					// Mirrors the link branch with the node element, form model and form types.
					CanvasAnnotationPropertiesElement canvasAnnotationPropertiesElement = this.CreateAnnotationPropertiesElementForNode( textCanvasObject );
					CanvasAnnotationPropertiesElementEditorFormModel formModel = new CanvasAnnotationPropertiesElementEditorFormModel( this.DomainProject.ProjectManager.ApplicationModel, canvasAnnotationPropertiesElement );
					formModel.ApplyDefaultsToAllExistingAnnotation += delegate( CanvasAnnotationPropertiesElement propertiesElement ) { applyDefaultsToAll = true; };
					CanvasAnnotationPropertiesElementEditorForm form = new CanvasAnnotationPropertiesElementEditorForm( formModel );

					if ( form.ShowDialog( this.CanvasDrawingControl, true ) == DialogResult.OK )
					{
						if ( applyDefaultsToAll )
						{
							// Applies to every node annotation on the canvas, again without an
							// UndoManager argument.
							this.SetTextPropertiesFromAnnotationPropertiesElementForAllNodes( canvasAnnotationPropertiesElement );
						}
						else
						{
							// Only the clicked group is updated, with the UndoManager passed along
							// as in the link branch.
							this.SetTextPropertiesFromAnnotationPropertiesElementForNode( canvasAnnotationPropertiesElement, allAnnotationTextCanvasObjects, this.UndoManager );
						}
					}
				}
			}
		}

		/// <summary/>
		private void SetAllNodeAnnotationToDefaultPropertiesContextMenuItem_Clicked( int id, Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemEventArgs canvasContextMenuItemEventArgs )
		{
			// A form model with a blank element is built here only to read any stored defaults; no
			// dialog is shown.
			CanvasAnnotationPropertiesElementEditorFormModel model = new CanvasAnnotationPropertiesElementEditorFormModel( this.DomainApplicationModel, new CanvasAnnotationPropertiesElement() );
			CanvasAnnotationPropertiesElement canvasAnnotationPropertiesElement = model.ReadDefaultsIfAvailable();

			// Null means no stored defaults were available, so built-in node defaults are created
			// instead.
			if ( canvasAnnotationPropertiesElement == null )
			{
				canvasAnnotationPropertiesElement = this.CreateNewDefaultAnnotationPropertiesElementForNodes();
			}

			// No dialog is shown: every node annotation is reset straight away to the stored or
			// built-in defaults.
			this.SetTextPropertiesFromAnnotationPropertiesElementForAllNodes( canvasAnnotationPropertiesElement );
		}

		/// <summary/>
		private void SetAllLinkAnnotationToDefaultPropertiesContextMenuItem_Clicked( int id, Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemEventArgs canvasContextMenuItemEventArgs )
		{
			CanvasLinkAnnotationPropertiesElementEditorFormModel model = new CanvasLinkAnnotationPropertiesElementEditorFormModel( this.DomainApplicationModel, new CanvasLinkAnnotationPropertiesElement() );
			// The `as` cast also yields null when the stored defaults are not a link element, so
			// that case falls back to built-in link defaults as well.
			CanvasLinkAnnotationPropertiesElement canvasLinkAnnotationPropertiesElement = model.ReadDefaultsIfAvailable() as CanvasLinkAnnotationPropertiesElement;

			if ( canvasLinkAnnotationPropertiesElement == null )
			{
				// Built-in link defaults are used whenever no link-type element was read.
				canvasLinkAnnotationPropertiesElement = this.CreateNewDefaultAnnotationPropertiesElementForLinks();
			}

			this.SetTextPropertiesFromAnnotationPropertiesElementForAllLinks( canvasLinkAnnotationPropertiesElement );
		}
		
		/// <summary/>
		private void TextPrimitivePropertiesContextMenuItem_Clicked( int id, Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemEventArgs canvasContextMenuItemEventArgs )
		{
			// Non-text objects give null and the handler ends without effect.
			ITextCanvasObject textCanvasObject = canvasContextMenuItemEventArgs.HoveredOverCanvasObject as ITextCanvasObject;

			if ( textCanvasObject != null )
			{
				// True only for objects on the TextPrimitive layer; the same flag goes to the form
				// model and to the apply call so the dialog and the update agree on whether
				// direction type is involved.
				bool showProjectDirectionType = ( textCanvasObject.LayerID == ( int ) FixedLayerIDs.TextPrimitive );

				// Like the annotation handler, the update covers the clicked object's whole group.
				ITextCanvasObject[] allTextCanvasObjects = this.Canvas.CanvasObjectGroupManager.GetAllObjectsInGroupOfType<ITextCanvasObject>( textCanvasObject );


				CanvasTextPrimitivePropertiesElement canvasTextPrimitivePropertiesElement = this.CreateTextPrimitivePropertiesElement( textCanvasObject );
				CanvasTextPrimitivePropertiesElementEditorFormModel formModel = new CanvasTextPrimitivePropertiesElementEditorFormModel( this.DomainProject.ProjectManager.ApplicationModel, canvasTextPrimitivePropertiesElement, showProjectDirectionType );
				CanvasTextPrimitivePropertiesElementEditorForm form = new CanvasTextPrimitivePropertiesElementEditorForm( formModel );

				if ( form.ShowDialog( this.CanvasDrawingControl, true ) == DialogResult.OK )
				{
					// Runs only on OK; no UndoManager is passed on this path.
					this.SetTextPropertiesFromTextPrimitivePropertiesElement( canvasTextPrimitivePropertiesElement, allTextCanvasObjects, showProjectDirectionType );
				}
			}
		}

		#endregion Event-Handling Methods > Annotation-related Context Menu Event Handlers


		#region Event-Handling Methods > Line Primitive Context Menu Event Handlers

		/// <summary/>
		private void AddBendContextMenuItem_Clicked( int id, Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemEventArgs canvasContextMenuItemEventArgs )
		{
			// The direct cast assumes the hovered object is a polyline base and throws
			// InvalidCastException otherwise. The click's WorldPoint is handed to the action, and
			// the closed flag is read only from an IPolylineCanvasObject; any other polyline base
			// passes false.
			AddBendToPolylineBaseUndoableAction addBendToPolylineBaseUndoableAction = new AddBendToPolylineBaseUndoableAction( this.CanvasDrawingControl, ( IPolylineCanvasObjectBase )canvasContextMenuItemEventArgs.HoveredOverCanvasObject, canvasContextMenuItemEventArgs.WorldPoint, ( canvasContextMenuItemEventArgs.HoveredOverCanvasObject is IPolylineCanvasObject )
				? ( ( IPolylineCanvasObject )canvasContextMenuItemEventArgs.HoveredOverCanvasObject ).IsClosed
				: false );
			// Running the action through the UndoManager is what lets the added bend be undone.
			addBendToPolylineBaseUndoableAction.DoAction( this.UndoManager );
		}

		/// <summary/>
		private void RemoveBendContextMenuItem_Clicked( int id, Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemEventArgs canvasContextMenuItemEventArgs )
		{
			// The click's world point is passed with the polyline so the action can pick which
			// bend to remove; the cast carries the same polyline-base precondition.
			RemoveBendFromPolylineBaseUndoableAction removeBendFromPolylineBaseUndoableAction = new RemoveBendFromPolylineBaseUndoableAction( this.CanvasDrawingControl, ( IPolylineCanvasObjectBase )canvasContextMenuItemEventArgs.HoveredOverCanvasObject, canvasContextMenuItemEventArgs.WorldPoint );
			removeBendFromPolylineBaseUndoableAction.DoAction( this.UndoManager );
		}

		/// <summary/>
		private void RemoveAllBendsContextMenuItem_Clicked( int id, Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemEventArgs canvasContextMenuItemEventArgs )
		{
			// No point is needed because every bend on the hovered polyline base is removed at
			// once.
			RemoveAllBendsFromPolylineBaseUndoableAction removeAllBendsFromPolylineBaseUndoableAction = new RemoveAllBendsFromPolylineBaseUndoableAction( this.CanvasDrawingControl, ( IPolylineCanvasObjectBase )canvasContextMenuItemEventArgs.HoveredOverCanvasObject );
			removeAllBendsFromPolylineBaseUndoableAction.DoAction( this.UndoManager );
		}

		/// <summary/>
		private void LinePrimitiveCloseContextMenuItem_Clicked( int id, Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemEventArgs canvasContextMenuItemEventArgs )
		{
			// This cast needs the narrower IPolylineCanvasObject, since the closed state exists
			// only on that interface.
			ToggleIsClosedForPolylineUndoableAction toggleIsClosedForPolylineUndoableAction = new ToggleIsClosedForPolylineUndoableAction( this.CanvasDrawingControl, ( IPolylineCanvasObject )canvasContextMenuItemEventArgs.HoveredOverCanvasObject );
			toggleIsClosedForPolylineUndoableAction.DoAction( this.UndoManager );
		}

		/// <summary/>
		private void LinePrimitiveEnclosedAreaContextMenuItem_Clicked( int id, Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemEventArgs canvasContextMenuItemEventArgs )
		{
			// Non-polylines give null and nothing happens.
			IPolylineCanvasObject polylineCanvasObject = canvasContextMenuItemEventArgs.HoveredOverCanvasObject as IPolylineCanvasObject;

			if ( polylineCanvasObject != null )
			{
				// A polygon area needs a closed shape with at least three vertices; anything else
				// returns silently with no dialog.
				if ( polylineCanvasObject.IsClosed && polylineCanvasObject.Points.Length >= 3 )
				{
					// One extra slot repeats the first point so the ring closes explicitly.
					// Example: 4 vertices become a 5-point array whose last entry equals the
					// first.
					GeometryPoint[] areaPoints = new GeometryPoint[ polylineCanvasObject.Points.Length + 1 ];
					Array.Copy( polylineCanvasObject.Points, 0, areaPoints, 0, polylineCanvasObject.Points.Length );
					areaPoints[ areaPoints.Length - 1 ] = areaPoints[ 0 ];

					CanvasEnclosedAreaElement ea = new CanvasEnclosedAreaElement();
					// Only the computed area is set on the element; the polyline itself is not
					// changed.
					ea.Area = MathLibrary.CalculatePolygonArea( areaPoints );

					CanvasEnclosedAreaElementEditorFormModel formModel = new CanvasEnclosedAreaElementEditorFormModel( this.DomainApplicationModel, ea );
					CanvasEnclosedAreaElementEditorForm form = new CanvasEnclosedAreaElementEditorForm( formModel );
					// The dialog only displays the area; its result is ignored and nothing on the
					// canvas is updated.
					form.ShowDialog( this.CanvasDrawingControl, true );
				}
			}
		}
		
		#endregion Event-Handling Methods > Line Primitive Context Menu Event Handlers

		#region Annotation Table-related Methods

		/// <summary/>
		private ITableCanvasObject AddAnnotationTableCanvasObject( ICanvasLayer annotationTableLayer, IList< IAnnotationTableField > listAnnotationTableFields, ICanvasOptions options )
		{
			// The table object is created on the given layer under the layer's next free ID.
			ITableCanvasObject tableCanvasObject = annotationTableLayer.AddCanvasObjectAs< ITableCanvasObject >( CanvasObjectType.AnnotationTableCanvasObject, annotationTableLayer.GetNextAvailableID() );
			// Cleared first so rows and columns are added to an empty table.
			tableCanvasObject.Clear();

			// Anchored at the horizontal axis minimum and the padding constant below the vertical
			// axis minimum, so the table sits under the grid's lower edge.
			tableCanvasObject.UpdateGeometryPoint( new GeometryPoint( options.AxisOptions.HorizontalAxisOptions.Minimum, options.AxisOptions.VerticalAxisOptions.Minimum - ANNOTATIONTABLE_VERTICAL_PADDING_FROM_GRID ) );

			// Field labels take their color and visibility from the AnnotationTable layer. The
			// values in the cells take theirs from the AnnotationTableText layer.
			tableCanvasObject.UpdateAnnotationLabelTextColor( options.LayerOptions.LayerManager.DrawingColor( CanvasLayerType.AnnotationTable ) );
			tableCanvasObject.UpdateAnnotationLabelTextIsVisible( options.LayerOptions.LayerManager.IsVisible( CanvasLayerType.AnnotationTable ) );
            
			tableCanvasObject.UpdateAnnotationTextColor( options.LayerOptions.LayerManager.DrawingColor( CanvasLayerType.AnnotationTableText ) );
			tableCanvasObject.UpdateAnnotationTextIsVisible( options.LayerOptions.LayerManager.IsVisible( CanvasLayerType.AnnotationTableText ) );

			// Right-to-left drawing is turned on exactly when the horizontal axis direction type
			// is RightLeft, so the table follows the axis direction.
			tableCanvasObject.UpdateShouldDrawRightToLeft( options.AxisOptions.HorizontalAxisOptions.DirectionType == (int)HorizontalAxisDirectionType.RightLeft );

			int columnCount = ProfileBuilder.ValidElementIDs.Count;
			int terminalColumnCount = ( columnCount - 1 ) / 2;
			int switchColumnWidthForHorizontalFieldLabels = terminalColumnCount + 2;

			int fieldCount = listAnnotationTableFields.Count;

			// One row per field, in list order; a field's index here is also its row index when
			// cells are added below.
			for ( int fieldCountIndex = 0; fieldCountIndex < fieldCount; fieldCountIndex++ )
			{
				TableRowCanvasObject tableRowCanvasObject = new TableRowCanvasObject();
				tableRowCanvasObject.UpdateLabel( listAnnotationTableFields[ fieldCountIndex ].DisplayLabel );
				// Row height is set from the field's multiplier, so taller fields such as
				// multi-line ones can take more space.
				tableRowCanvasObject.UpdateHeight( listAnnotationTableFields[ fieldCountIndex ].RowHeightMultiplier );
				tableCanvasObject.AddTableRowCanvasObjects( tableRowCanvasObject );
			}

			// Columns follow stations: a leading column from the axis minimum to the first
			// element's left station, one column per element, and a trailing column to the axis
			// maximum, giving N+2 columns for N elements. Example: axis 0..100 with one element at
			// stations 10..30 gives widths 10, 20, 70. With no valid elements no column is added.
			for ( int elementIDIndex = 0; elementIDIndex < ProfileBuilder.ValidElementIDs.Count; elementIDIndex++ )
			{
				int elementID = ProfileBuilder.ValidElementIDs[ elementIDIndex ];
				double structureLeftStationValue = ProfileBuilder.GetValue( ProfileFieldType.StationLeft, elementID );
				double structureRightStationValue = ProfileBuilder.GetValue( ProfileFieldType.StationRight, elementID );
				double elapsedStationValue = 0;

				TableColumnCanvasObject tableColumnCanvasObject = null;

				if ( elementIDIndex == 0 )
				{
					// Math.Abs keeps the width non-negative even when the axis minimum lies right
					// of the first station.
					elapsedStationValue = Math.Abs( structureLeftStationValue - options.AxisOptions.HorizontalAxisOptions.Minimum );

					tableColumnCanvasObject = new TableColumnCanvasObject();
					tableColumnCanvasObject.UpdateWidth( elapsedStationValue );
					tableCanvasObject.AddTableColumnCanvasObjects( tableColumnCanvasObject );
				}

				// Each element's own column spans from its left station to its right station,
				// whatever their order.
				elapsedStationValue = Math.Abs( structureRightStationValue - structureLeftStationValue );

				tableColumnCanvasObject = new TableColumnCanvasObject();
				tableColumnCanvasObject.UpdateWidth( elapsedStationValue );
				tableCanvasObject.AddTableColumnCanvasObjects( tableColumnCanvasObject );

				if ( elementIDIndex == ProfileBuilder.ValidElementIDs.Count - 1 )
				{
					// With a single element, the leading and trailing columns are both added in
					// the same pass.
					elapsedStationValue = Math.Abs( options.AxisOptions.HorizontalAxisOptions.Maximum - structureRightStationValue );

					tableColumnCanvasObject = new TableColumnCanvasObject();
					tableColumnCanvasObject.UpdateWidth( elapsedStationValue );
					tableCanvasObject.AddTableColumnCanvasObjects( tableColumnCanvasObject );
				}
			}

			// Cells are filled last, once every row and column exists.
			for ( int fieldCountIndex = 0; fieldCountIndex < fieldCount; fieldCountIndex++ )
			{
				IAnnotationTableField annotationTableField = listAnnotationTableFields[ fieldCountIndex ];

				for ( int elementIDIndex = 0; elementIDIndex < ProfileBuilder.ValidElementIDs.Count; elementIDIndex++ )
				{
					int elementID = ProfileBuilder.ValidElementIDs[ elementIDIndex ];

					// Fields that do not apply to an element leave that cell empty.
					if ( annotationTableField.IsValidElementId( elementID ) )
					{						
						IList< ITableCellDataObject > listTableCellDataObject = annotationTableField.GetValue( elementID );

                        foreach ( ITableCellDataObject tableCellDataObject in listTableCellDataObject )
                        {
                            // The column is elementIDIndex + 1 because column 0 is the leading gap
                            // column; several data objects may go into one cell.
                            tableCanvasObject.AddTableCellDataObject( fieldCountIndex, elementIDIndex + 1, tableCellDataObject );
                        }
					}
				}
			}			

			return tableCanvasObject;
		}

		/// <summary/>
		private IList< IAnnotationTableField > GetAnnotationTableFields( ICanvasOptions options )
		{
			// Only visible field elements become rows, in the order the element manager returns
			// them.
			IList< IAnnotationTableField > listAnnotationTableFields = new List< IAnnotationTableField >();
			ICanvasAnnotationTableOptions annotationTableOptions = options.AnnotationTableOptions;
			// The cast requires the domain project to be an IStormSewerProject; another project
			// type throws here.
			ICanvasProfileSettingsManager canvasProfileSettingsManager = ( ( IStormSewerProject ) this.DomainProject ).CanvasProfileSettingsManager;
			IList collection = canvasProfileSettingsManager.CanvasAnnotationTableFieldElementManager.Elements();
			// One custom-field map is built per call and shared by every generic field created
			// below.
			IDictionary<string, IField> customFieldsMap = GetCustomFieldsMap();

			foreach ( ICanvasAnnotationTableFieldElement e in collection )
			{
				if ( e.IsVisible )
				{
					// The descriptor is looked up by the element's descriptor type and field name,
					// and its FieldDescriptors drive what the generic field shows.
					ICanvasAnnotationTableFieldDescriptor canvasAnnotationTableFieldDescriptor = this.CanvasAnnotationTableFieldDescriptorManager.GetAnnotationTableFieldDescriptor( e.FieldDescriptorType, e.FieldName);
					// The element's label, row height factor and vertical flag are passed straight
					// through to the field.
					listAnnotationTableFields.Add( new AnnotationTableGenericField( this.DomainDataSet, this.DomainProject.NumericPresentationManager, e.Label, e.RowHeightFactor, e.IsVertical, canvasAnnotationTableFieldDescriptor.FieldDescriptors, customFieldsMap ) );
				}
			}

			return listAnnotationTableFields;
		}

		/// <summary/>
		private IDictionary<string,IField> GetCustomFieldsMap()
		{
			IDictionary<string,IField> customFieldsMap = new Dictionary<string,IField>();
			// Keys are fixed strings; both entries are built around the current ProfileBuilder and
			// numeric presentation manager, and the map is rebuilt on every call.
			customFieldsMap[ "ProfileFieldType.CenterStation" ] = new AnnotationTableCenterStationProfileField( this.ProfileBuilder, this.DomainProject.NumericPresentationManager );
			customFieldsMap[ "ProfileFieldType.SignedLength" ] = new AnnotationTableSignedLengthProfileField( this.ProfileBuilder, this.DomainProject.NumericPresentationManager );
			return customFieldsMap;
		}


		#endregion Annotation Table-related Methods

        #region Nested Types

        /// <summary/>
        protected enum FixedLayerIDs
        {
            /// <summary/>
            Grid = 1,

            /// <summary/>
            Crown = 2,

            /// <summary/>
            Invert = 3,

            /// <summary/>
            Structure = 4,

            /// <summary/>
            RENDATIA = 5,

            /// <summary/>
            EGL = 6,

            /// <summary/>
            LinePrimitive = 7,

            /// <summary/>
            BorderPrimitive = 8,

            /// <summary/>
            TextPrimitive = 9,

            /// <summary/>
            GroundElevation = 10,

            /// <summary/>
            LeaderLine = 11,

            /// <summary/>
            GridText = 12,

            /// <summary/>
            HorizontalAxisLabel = 13,

            /// <summary/>
            VerticalAxisLabel = 14,

            /// <summary/>
            Tap = 15,

            /// <summary/>
            TapSide = 16,

            /// <summary/>
            AnnotationTable = 17,

            /// <summary/>
            AnnotationBase = 1000
        }

        /// <summary/>
        private class NodeAnnotationPropertiesData
        {
            #region Private properties

            /// <summary>
            /// Holds one text object and its settings as old and new values for justification,
            /// rotation and leader line, so the before and after state of one edit travel together.
            /// </summary>
            private ITextCanvasObject m_textCanvasObject;
            private HorizontalJustification m_oldHorizontalJustification;
            private HorizontalJustification m_newHorizontalJustification;
            private VerticalJustification m_oldVerticalJustification;
            private VerticalJustification m_newVerticalJustification;
            private double m_oldRotation;
            private double m_newRotation;
            private ITextToPolylineLeaderLineCanvasObject m_oldLeaderLine;
            private ITextToPolylineLeaderLineCanvasObject m_newLeaderLine;
            private bool m_newShowLeaderLine;
            private bool m_oldShowLeaderArrow;
            private bool m_newShowLeaderArrow;

            #endregion

            #region Public Properties

            /// <summary/>
            public ITextCanvasObject TextCanvasObject
            {
                get { return m_textCanvasObject; }
                set { m_textCanvasObject = value; }
            }

            /// <summary/>
            public HorizontalJustification OldHorizontalJustification
            {
                get { return m_oldHorizontalJustification; }
                set { m_oldHorizontalJustification = value; }
            }

            /// <summary/>
            public HorizontalJustification NewHorizontalJustification
            {
                get { return m_newHorizontalJustification; }
                set { m_newHorizontalJustification = value; }
            }

            /// <summary/>
            public VerticalJustification OldVerticalJustification
            {
                get { return m_oldVerticalJustification; }
                set { m_oldVerticalJustification = value; }
            }

            /// <summary/>
            public VerticalJustification NewVerticalJustification
            {
                get { return m_newVerticalJustification; }
                set { m_newVerticalJustification = value; }
            }

            /// <summary/>
            public double OldRotation
            {
                get { return m_oldRotation; }
                set { m_oldRotation = value; }
            }

            /// <summary/>
            public double NewRotation
            {
                get { return m_newRotation; }
                set { m_newRotation = value; }
            }

            /// <summary/>
            public ITextToPolylineLeaderLineCanvasObject OldLeaderLine
            {
                get { return m_oldLeaderLine; }
                set { m_oldLeaderLine = value; }
            }

            /// <summary/>
            public ITextToPolylineLeaderLineCanvasObject NewLeaderLine
            {
                get { return m_newLeaderLine; }
                set { m_newLeaderLine = value; }
            }

            /// <summary/>
            public bool NewShowLeaderLine
            {
                get { return m_newShowLeaderLine; }
                set { m_newShowLeaderLine = value; }
            }

            /// <summary/>
            public bool OldShowLeaderArrow
            {
                get { return m_oldShowLeaderArrow; }
                set { m_oldShowLeaderArrow = value; }
            }

            /// <summary/>
            public bool NewShowLeaderArrow
            {
                get { return m_newShowLeaderArrow; }
                set { m_newShowLeaderArrow = value; }
            }

            #endregion
        }

        /// <summary/>
        private class LinkAnnotationPropertiesData : NodeAnnotationPropertiesData
        {
            #region Private properties

            /// <summary>
            /// Extends the node data with old and new values for text alignment to the pipe and for
            /// the identifier of the polyline the text belongs to.
            /// </summary>
            private bool m_oldAlignTextToPipe;
            private bool m_newAlignTextToPipe;
            private CanvasObjectIdentifier m_oldPolylineCanvasObjectIdentifier;
            private CanvasObjectIdentifier m_newPolylineCanvasObjectIdentifier;
            
            #endregion

            #region Public Properties
            
            /// <summary/>
            public bool OldAlignTextToPipe
            {
                get { return m_oldAlignTextToPipe; }
                set { m_oldAlignTextToPipe = value; }
            }

            /// <summary/>
            public bool NewAlignTextToPipe
            {
                get { return m_newAlignTextToPipe; }
                set { m_newAlignTextToPipe = value; }
            }

            /// <summary/>
            public CanvasObjectIdentifier OldPolylineCanvasObjectIdentifier
            {
                get { return m_oldPolylineCanvasObjectIdentifier; }
                set { m_oldPolylineCanvasObjectIdentifier = value; }
            }

            /// <summary/>
            public CanvasObjectIdentifier NewPolylineCanvasObjectIdentifier
            {
                get { return m_newPolylineCanvasObjectIdentifier; }
                set { m_newPolylineCanvasObjectIdentifier = value; }
            }

            #endregion
        }

        /// <summary/>
        private class TextPrimitivePropertiesData
        {
            #region Private properties

            /// <summary>
            /// Like the node data but also keeps the old and new text string, with no leader-line
            /// fields.
            /// </summary>
            private ITextCanvasObject m_textCanvasObject;
            private string m_oldText;
            private string m_newText;
            private HorizontalJustification m_oldHorizontalJustification;
            private HorizontalJustification m_newHorizontalJustification;
            private VerticalJustification m_oldVerticalJustification;
            private VerticalJustification m_newVerticalJustification;
            private double m_oldRotation;
            private double m_newRotation;

            #endregion

            #region Public Properties

            /// <summary/>
            public ITextCanvasObject TextCanvasObject
            {
                get { return m_textCanvasObject; }
                set { m_textCanvasObject = value; }
            }

            /// <summary/>
            public string OldText
            {
                get { return m_oldText; }
                set { m_oldText = value; }
            }

            /// <summary/>
            public string NewText
            {
                get { return m_newText; }
                set { m_newText = value; }
            }

            /// <summary/>
            public HorizontalJustification OldHorizontalJustification
            {
                get { return m_oldHorizontalJustification; }
                set { m_oldHorizontalJustification = value; }
            }

            /// <summary/>
            public HorizontalJustification NewHorizontalJustification
            {
                get { return m_newHorizontalJustification; }
                set { m_newHorizontalJustification = value; }
            }

            /// <summary/>
            public VerticalJustification OldVerticalJustification
            {
                get { return m_oldVerticalJustification; }
                set { m_oldVerticalJustification = value; }
            }

            /// <summary/>
            public VerticalJustification NewVerticalJustification
            {
                get { return m_newVerticalJustification; }
                set { m_newVerticalJustification = value; }
            }

            /// <summary/>
            public double OldRotation
            {
                get { return m_oldRotation; }
                set { m_oldRotation = value; }
            }

            /// <summary/>
            public double NewRotation
            {
                get { return m_newRotation; }
                set { m_newRotation = value; }
            }

            #endregion
        }

        /// <summary/>
        private class OldAndNewPair<T>
        {
            #region Private properties            

            /// <summary>
            /// Both values are set only in the constructor and exposed through getters alone, so a
            /// pair does not change after it is built.
            /// </summary>
            private T m_oldObject;
            private T m_newObject;

            #endregion

            #region Constructors

            /// <summary/>
            public OldAndNewPair( T oldObject, T newObject )
            {
                m_oldObject = oldObject;
                m_newObject = newObject;
            }

            #endregion


            #region Public Properties

            /// <summary/>
            public T OldObject
            {
                get { return m_oldObject; }
            }

            /// <summary/>
            public T NewObject
            {
                get { return m_newObject; }
            }

            #endregion
        }

        /// <summary>
        /// Values carry no explicit numbers, so they follow declaration order: All is 0 up to
        /// GroundElevation at 3.
        /// </summary>
        private enum FlipDataType
        {
            All,
            Structure,
            Result,
            GroundElevation
        }

        #endregion Nested Types
    }
}
