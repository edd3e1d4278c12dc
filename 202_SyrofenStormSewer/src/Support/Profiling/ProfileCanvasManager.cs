/*
 * Builds and keeps up the drawing canvas for one storm sewer profile, picked by its profile id.
 * BuildCanvas either reuses the canvas kept in the project's canvas storage file or makes a new
 * one. It then wires in the profile builder, options, ground helper, scales, layers, events and
 * annotation, and stores cloned "last updated on" snapshots of the options. Each UpdateOn...
 * method pairs its snapshot with a fresh clone of the live state and runs the pair as an undoable
 * action through the undo manager, which ends by calling OnCanvasUpdated. GetAttributes picks grid
 * increments by the drawing-scale formatter's unit system and bounds the grid in feet. The create
 * methods add line, border and text primitives to their layers in the profile canvas container.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.CanvasLibrary.Framework.Windows.Forms;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.UndoableActions;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.Profiling
{
	public partial class ProfileCanvasManager : IProfileCanvasManager, ICanvasPrimitiveManager, ICanvasLinePrimitiveManager, ICanvasBorderPrimitiveManager, ICanvasTextPrimitiveManager, ICanvasAnnotationManager, IQueryCanvasContextMenuInfo, ICanvasDXFExportInfo, IGridAttributes, IDisposable
	{
		#region Member variables
		private Font m_font = new Font(FontFamily.GenericSansSerif, 12);
		private readonly IDomainApplicationModel m_applicationModel;
		private readonly IDomainProject m_domainProject;
		private readonly int m_profileId;
		/// <summary>
		/// The structure extents start at 10, while the ground-line and result-line vertical limits
		/// start as NaN. Any code comparing these limits must allow for NaN, since every comparison
		/// with NaN is false.
		/// </summary>
		private double m_structureHorizontalMaximum = 10, m_structureVerticalMaximum = 10, m_groundLineVerticalMinimum = Double.NaN, m_groundLineVerticalMaximum = Double.NaN, m_resultLinesVerticalMinimum = Double.NaN, m_resultLinesVerticalMaximum = Double.NaN;
		/// <summary>
		/// Looked up once in the constructor. Its display unit system decides whether GetAttributes
		/// uses the US or the SI grid increments.
		/// </summary>
		private readonly NumericFormatter m_drawingScaleNumericFormatter;
		private IUndoableActionManager m_undoManager;
		private EngineeringProfileBuilder m_profileBuilder;
		private ICanvas m_canvas;
		private ICanvasOptions m_canvasOptions;
		private GroundProfileHelper m_groundProfileHelper;
		/// <summary>
		/// m_isCanvasBuilt becomes true only at the end of BuildCanvas, so a second build releases
		/// resources first. m_wasCanvasCreated is true when no stored canvas existed for this
		/// profile id.
		/// </summary>
		private bool m_isCanvasBuilt, m_wasCanvasCreated;
		private double m_structureHorizontalMinimum, m_structureVerticalMinimum;
		private NumericFormatter m_horizontalAxisFormatter, m_verticalAxisFormatter;
		private HorizontalAxisDirectionType m_lastHorizontalAxisDirectionType;
		private ICanvasDrawingControl m_canvasDrawingControl;
		#region Member variables for CanvasAttributes
		/// <summary>
		/// Cloned snapshots of the state that was last applied. Each one becomes the "old" half of
		/// the OldAndNewPair in its UpdateOn... method, so later edits to the live options don't
		/// change it.
		/// </summary>
		private ICanvasOptions m_lastCanvasOptionsUpdatedOn;
		private GroundProfileHelper m_lastGroundProfileHelperUpdatedOn;
		private bool m_lastAnnotationTableToggleUpdateOn;
		private ICanvasAnnotationTableFieldElementManager m_lastAnnotationTableFieldElementManagerUpdateOn;
		#endregion Member variables for CanvasAttributes
		private IGroundProfileOptions m_groundProfileOptions;
		private ElementSymbologyAnnotationDefinitionManager m_annotationDefinitionManager;
		private IFeatureManager m_featureManager;
		private ICanvasAnnotationTableFieldDescriptorManager m_canvasAnnotationTableFieldDescriptorManager;
		#region Constants
		private const string LINE_PRIMITIVE_LAYER_LABEL = "Line Primitives";
		private const string BORDER_PRIMITIVE_LAYER_LABEL = "Border Primitives";
		private const string TEXT_PRIMITIVE_LAYER_LABEL = "Text Primitives";
		private const string LEADER_LINE_LAYER_LABEL = "Leader Lines";
		private const string HORIZONTAL_AXIS_LABEL_LAYER_LABEL = "Horizontal Axis Label";
		private const string VERTICAL_AXIS_LABEL_LAYER_LABEL = "Vertical Axis Label";
		/// <summary>
		/// US increments are in feet. SI increments are in meters and are converted to feet in
		/// GetAttributes before they bound the grid.
		/// </summary>
		private const double DEFAULT_HORIZONTAL_GRID_INCREMENT_FOR_US = 50;
		private const double DEFAULT_VERTICAL_GRID_INCREMENT_FOR_US = 5;
		private const double DEFAULT_HORIZONTAL_GRID_INCREMENT_FOR_SI = 25;
		private const double DEFAULT_VERTICAL_GRID_INCREMENT_FOR_SI = 1;
		private const double DEFAULT_HORIZONTAL_AXIS_LABEL_DISTANCE = 5;
		private const double DEFAULT_VERTICAL_AXIS_LABEL_DISTANCE = 50;
		private const double BASE_TEXT_HEIGHT_IN_INCHES_FOR_US = 1.2;
		private const double BASE_TEXT_HEIGHT_IN_INCHES_FOR_SI = 1.9685039;
		private const double X_VALUE_EQUALITY_TOLERANCE = 0.00001;
		private const double Y_VALUE_EQUALITY_TOLERANCE = 0.00001;
		private const double TOO_CLOSE_THRESHOLD = 0.01;
		private const double ANNOTATIONTABLE_VERTICAL_PADDING_FROM_GRID = 10;
		/// <summary>
		/// Ids that tell the context menu items apart. The values run from 0 to 9 and must stay
		/// distinct.
		/// </summary>
		private const int ANNOTATION_PROPERTIES_CONTEXT_MENU_ITEM_ID = 0;
		private const int TEXT_PRIMITIVE_PROPERTIES_CONTEXT_MENU_ITEM_ID = 1;
		private const int ADD_BEND_CONTEXT_MENU_ITEM_ID = 2;
		private const int REMOVE_BEND_CONTEXT_MENU_ITEM_ID = 3;
		private const int REMOVE_ALL_BENDS_CONTEXT_MENU_ITEM_ID = 4;
		private const int BEND_CONTEXT_MENU_ITEM_ID = 5;
		private const int LINE_PRIMITIVE_CLOSE_CONTEXT_MENU_ITEM_ID = 6;
		private const int LINE_PRIMITIVE_ENCLOSED_AREA_CONTEXT_MENU_ITEM_ID = 7;
		private const int SET_ALL_NODE_ANNOTATION_TO_DEFAULT_PROPERTIES_CONTEXT_MENU_ITEM_ID = 8;
		private const int SET_ALL_LINK_ANNOTATION_TO_DEFAULT_PROPERTIES_CONTEXT_MENU_ITEM_ID = 9;
		#endregion Constants
		#endregion Member variables

		/// <summary>
		/// Only stores its inputs and looks up the formatter by the lower-cased X2500 name. No
		/// canvas exists until BuildCanvas runs.
		/// </summary>
		public ProfileCanvasManager(IDomainApplicationModel applicationModel, IDomainProject domainProject, int profileId)
		{
			m_applicationModel = applicationModel;
			m_domainProject = domainProject;
			m_profileId = profileId;
			m_drawingScaleNumericFormatter = domainProject.NumericPresentationManager[StandardNumericFormatters.X2500.ToString().ToLowerInvariant()];
		}

		#region ICanvasManager Members
		public event EventHandler RefreshGridAttributes;
		public event EventHandler CanvasUpdated;
		public event AnnotationTableToggleOptionUpdatedDelegate AnnotationTableToggleOptionUpdated;

		public ICanvas Canvas
		{ get { return m_canvas; } }

		public int ProfileID
		{ get { return m_profileId; } }
		#endregion ICanvasManager Members

		public bool IsCanvasBuilt
		{
			get { return m_isCanvasBuilt; }
		}
		#region ICanvasManager Members
		public ICanvasDrawingControl CanvasDrawingControl
		{
			get { return m_canvasDrawingControl; }
			// The new control is stored even when it is null. When options exist, GetDrawingScales
			// runs only to get the base text height; the two scale ratios are discarded. The
			// height reaches the driver only if both the control and its driver are non-null.
			set
			{
				m_canvasDrawingControl = value;

				if (this.CanvasOptions != null)
				{
					double tempHorizontalScaleRatio, tempVerticalScaleRatio;
					//We want the baseTextHeight [for weird reason].
					double tempBaseTextHeight;
					GetDrawingScales(this.CanvasOptions, out tempHorizontalScaleRatio, out tempVerticalScaleRatio, out tempBaseTextHeight);
					if (value != null && value.CanvasDriver != null)
						value.CanvasDriver.SetBaseTextHeight(tempBaseTextHeight);
				}
			}
		}
		#endregion ICanvasManager Members

		public bool WasCanvasCreated
		{
			get { return m_wasCanvasCreated; }
		}

		public Unit StationDisplayUnit
		{
			get
			{
				// Returns null until a horizontal axis formatter is available.
				if (this.HorizontalAxisFormatter != null)
					return this.HorizontalAxisFormatter.DisplayUnit;
				else
					return null;
			}
		}

		public Unit ElevationDisplayUnit
		{
			get
			{
				// Returns null until a vertical axis formatter is available.
				if (this.VerticalAxisFormatter != null)
					return this.VerticalAxisFormatter.DisplayUnit;
				else
					return null;
			}
		}

		public NumericFormatter DrawingScaleNumericFormatter
		{
			get { return m_drawingScaleNumericFormatter; }
		}

		public void Dispose()
		{
			ReleaseResources();
		}

		/// <summary>
		/// The order of steps matters: the canvas must exist before scales, layers and events are
		/// set. m_isCanvasBuilt is set before the feature manager updates the canvas, and the
		/// snapshots are cloned only after annotation has been refreshed.
		/// </summary>
		public void BuildCanvas(ICanvasProfileSettings canvasProfileSettings, IDomainApplicationModel domainApplicationModel, IFeatureManager featureManager)
		{
			// Releases the previous build first, so a rebuild does not stack events or layers on
			// the old canvas.
			if (IsCanvasBuilt)
				ReleaseResources();

			EngineeringProfileBuilder engineeringProfileBuilder = NewProfileBuilder();
			GroundProfileHelper groundProfileHelper = new GroundProfileHelper(canvasProfileSettings.GroundProfileOptions);

			if (StormSewerProject.CanvasStorageFile.Contains(ProfileID))
			{
				m_canvas = StormSewerProject.CanvasStorageFile.CanvasFor(ProfileID);
				m_wasCanvasCreated = false;
			}
			else
			{
				m_canvas = new Canvas(ProfileID, DomainProject.NumericPresentationManager, new ProfileCanvasContainer());
				m_wasCanvasCreated = true;
			}

			// Replaced for both stored and new canvases. 1000 is the same value
			// GetLayerIDForAnnotationID adds to annotation ids.
			m_canvas.CanvasObjectGroupManager = new ProfileCanvasObjectGroupManager(m_canvas, 1000);

			m_profileBuilder = engineeringProfileBuilder;
			m_canvasOptions = canvasProfileSettings.CanvasOptions;
			m_groundProfileHelper = groundProfileHelper;
			m_groundProfileOptions = canvasProfileSettings.GroundProfileOptions;
			m_annotationDefinitionManager = canvasProfileSettings.CanvasAnnotationSettings.ElementSymbologyAnnotationDefinitionManager;
			m_featureManager = featureManager;

			//Set ScaleRatios.
			double tempHorizontalScaleRatio, tempVerticalScaleRatio, tempBaseTextHeight;
			// Only the two ratios are used here. The base text height reaches the driver through
			// the CanvasDrawingControl setter.
			GetDrawingScales(canvasProfileSettings.CanvasOptions, out tempHorizontalScaleRatio, out tempVerticalScaleRatio, out tempBaseTextHeight);

			m_canvas.SetScales(tempHorizontalScaleRatio, tempVerticalScaleRatio);

			m_canvas.SetTextHeightMultiplier(canvasProfileSettings.CanvasOptions.DrawingOptions.TextHeightMultiplier);

			AddCanvasLayers(m_canvas, canvasProfileSettings.CanvasOptions, groundProfileHelper, engineeringProfileBuilder);

			InitializeEvents();

			m_isCanvasBuilt = true;

			//Update to current color palette and active annotation.
			((Syrofen.CanvasLibrary.Framework.Windows.Forms.FeatureManager.CanvasFeatureManager)featureManager).UpdateCanvas(m_canvas);

			// A new canvas is added to the storage file and gets new axis labels. A stored canvas
			// keeps its own labels, and only their text is updated from the current formatters.
			if (WasCanvasCreated)
			{
				StormSewerProject.CanvasStorageFile.AddCanvas(m_canvas);
				AddAxisLabels(m_canvas, canvasProfileSettings.CanvasOptions);
			}
			else
			{
				UpdateHorizontalAxisLabelText();
				UpdateVerticalAxisLabelText();
			}

			RefreshAllActiveAnnotation();

			// These clones are the baseline that the first call to each UpdateOn... method treats
			// as the old state.
			LastCanvasOptionsUpdatedOn = (ICanvasOptions)m_canvasOptions.Clone();
			LastGroundProfileHelperUpdatedOn = (GroundProfileHelper)m_groundProfileHelper.Clone();
			LastAnnotationTableToggleUpdateOn = this.CanvasOptions.AnnotationTableOptions.IsAnnotationTableVisible;
			LastAnnotationTableFieldElementManagerUpdateOn = (ICanvasAnnotationTableFieldElementManager)this.CanvasAnnotationTableFieldElementManager.Clone();
			OnCanvasUpdated();

			// The canvas stays built even with no valid elements; the user only gets an
			// information message.
			if (ProfileBuilder.ValidElementIDs.Count == 0)
				MessageBoxLibrary.ShowInfo(null, TextManager.Current["NoActiveElementsInProfile"], domainApplicationModel.Description.Label);
		}

		public void UpdateOnCanvasOptions()
		{
			// Old is the last applied snapshot, new is a clone of the live options, so later edits
			// to the live object don't change what redo restores.
			OldAndNewPair<ICanvasOptions> oldAndNewPair = new OldAndNewPair<ICanvasOptions>(LastCanvasOptionsUpdatedOn, (ICanvasOptions)this.CanvasOptions.Clone());

			// The do, undo and redo handlers apply the pair. The fourth delegate calls
			// OnCanvasUpdated, and the fifth supplies the localized label for the undo list.
			GenericCallbackBasedUndoableAction<OldAndNewPair<ICanvasOptions>> updateCanvasOptionsUndoableAction = new GenericCallbackBasedUndoableAction<OldAndNewPair<ICanvasOptions>>(UpdateCanvasOptions_DoActionHandler, UpdateCanvasOptions_UndoActionHandler, UpdateCanvasOptions_RedoActionHandler, delegate
			{
				this.OnCanvasUpdated();
			}, delegate
			{
				return TextManager.Current["UpdateCanvasOptionsUndoableAction_Label"];
			}, oldAndNewPair);
			updateCanvasOptionsUndoableAction.DoAction(UndoManager);
		}

		public void UpdateOnGroundProfileOptions()
		{
			// Same pattern as UpdateOnCanvasOptions, applied to a clone of the ground profile
			// helper.
			OldAndNewPair<GroundProfileHelper> oldAndNewPair = new OldAndNewPair<GroundProfileHelper>(LastGroundProfileHelperUpdatedOn, (GroundProfileHelper)this.GroundProfileHelper.Clone());

			GenericCallbackBasedUndoableAction<OldAndNewPair<GroundProfileHelper>> updateGroundProfileOptionsUndoableAction = new GenericCallbackBasedUndoableAction<OldAndNewPair<GroundProfileHelper>>(UpdateGroundProfileOptions_DoActionHandler, UpdateGroundProfileOptions_UndoActionHandler, UpdateGroundProfileOptions_RedoActionHandler, delegate
			{
				this.OnCanvasUpdated();
			}, delegate
			{
				return TextManager.Current["UpdateGroundProfileOptionsUndoableAction_Label"];
			}, oldAndNewPair);
			updateGroundProfileOptionsUndoableAction.DoAction(UndoManager);
		}

		//Used to toggle whether or not a canvas has the Annotation Table.
		public void UpdateOnAnnotationTableToggleOption()
		{
			//Change the CanvasOption.
			this.AnnotationTableOptions.IsAnnotationTableVisible = !this.AnnotationTableOptions.IsAnnotationTableVisible;

			// The option has already been flipped, so new holds the flipped value. Old comes from
			// the last applied snapshot, not from the value read just before the flip.
			OldAndNewPair<bool> oldAndNewPair = new OldAndNewPair<bool>(LastAnnotationTableToggleUpdateOn, this.AnnotationTableOptions.IsAnnotationTableVisible);

			GenericCallbackBasedUndoableAction<OldAndNewPair<bool>> updateAnnotationTableToggleOptionUndoableAction = new GenericCallbackBasedUndoableAction<OldAndNewPair<bool>>(UpdateOnAnnotationTableToggleOption_DoActionHandler,
				UpdateOnAnnotationTableToggleOption_UndoActionHandler, UpdateOnAnnotationTableToggleOption_RedoActionHandler, delegate
				{
					this.OnCanvasUpdated();
				}, delegate
				{
					return TextManager.Current["UpdateAnnotationTableToggleOptionUndoableAction_Label"];
				}, oldAndNewPair);
			updateAnnotationTableToggleOptionUndoableAction.DoAction(UndoManager);
		}

		public void UpdateOnAnnotationTableOptions()
		{
			// The field element manager is cloned, so the live manager can keep changing without
			// changing this pair's new state.
			OldAndNewPair<ICanvasAnnotationTableFieldElementManager> oldAndNewPair = new OldAndNewPair<ICanvasAnnotationTableFieldElementManager>(LastAnnotationTableFieldElementManagerUpdateOn, (ICanvasAnnotationTableFieldElementManager)this.CanvasAnnotationTableFieldElementManager.Clone());

			GenericCallbackBasedUndoableAction<OldAndNewPair<ICanvasAnnotationTableFieldElementManager>> updateAnnotationTableOptionsUndoableAction = new GenericCallbackBasedUndoableAction<OldAndNewPair<ICanvasAnnotationTableFieldElementManager>>(UpdateOnAnnotationTableOptions_DoActionHandler,
				UpdateOnAnnotationTableOptions_UndoActionHandler, UpdateOnAnnotationTableOptions_RedoActionHandler, delegate
				{
					this.OnCanvasUpdated();
				}, delegate
				{
					return TextManager.Current["UpdateAnnotationTableOptionsUndoableAction_Label"];
				}, oldAndNewPair);
			updateAnnotationTableOptionsUndoableAction.DoAction(UndoManager);
		}

		#region Local Methods

		/// <summary>
		/// Grid limits are derived in feet, while the returned increments stay in display units. In
		/// SI, the 25 m horizontal and 1 m vertical increments become about 82.021 ft and 3.281 ft
		/// for finding the limits, but 25 and 1 are returned. In US units, 50 ft and 5 ft are used
		/// unchanged.
		/// </summary>
		public void GetAttributes(out double horizontalMinimum, out double horizontalMaximum, out double horizontalIncrement, out double verticalMinimum, out double verticalMaximum, out double verticalIncrement, out bool isInUSUnits)
		{
			//Determine whether or not we're in SI or USUnits.
			if (m_drawingScaleNumericFormatter.DisplayUnit.UnitSystem == UnitSystem.UsCustomary)
			{
				horizontalIncrement = DEFAULT_HORIZONTAL_GRID_INCREMENT_FOR_US;
				verticalIncrement = DEFAULT_VERTICAL_GRID_INCREMENT_FOR_US;
				isInUSUnits = true;
			}
			else
			{
				horizontalIncrement = DEFAULT_HORIZONTAL_GRID_INCREMENT_FOR_SI;
				verticalIncrement = DEFAULT_VERTICAL_GRID_INCREMENT_FOR_SI;
				isInUSUnits = false;
			}

			//Now convert them into the base unit so that they can be used to find the minimums
			double gridHorizontalIncrementInFeet = isInUSUnits ? horizontalIncrement : Unit.Feet.ConvertFrom(horizontalIncrement, Unit.Meters);
			double gridVerticalIncrementInFeet = isInUSUnits ? verticalIncrement : Unit.Feet.ConvertFrom(verticalIncrement, Unit.Meters);

			// Horizontal limits come from the structure extents. Vertical limits come from
			// GetGridVerticalMinimum and GetGridVerticalMaximum, each paired with its increment in
			// feet.
			horizontalMinimum = FindClosestNumberLessThanOrEqualTo(StructureHorizontalMinimum, gridHorizontalIncrementInFeet);
			horizontalMaximum = FindClosestNumberGreaterThanOrEqualTo(StructureHorizontalMaximum, gridHorizontalIncrementInFeet);
			verticalMinimum = FindClosestNumberLessThanOrEqualTo(GetGridVerticalMinimum(), gridVerticalIncrementInFeet);
			verticalMaximum = FindClosestNumberGreaterThanOrEqualTo(GetGridVerticalMaximum(), gridVerticalIncrementInFeet);
		}

		/// <summary>
		/// Each new polyline takes the next free id in the line-primitive layer. Geometry is set
		/// before the closed flag.
		/// </summary>
		public IPolylineCanvasObject CreateLinePrimitive(GeometryPoint[] points, bool isClosed)
		{
			ICanvasLayer canvasLayer = this.ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.LinePrimitives);
			IPolylineCanvasObject polyline = canvasLayer.AddCanvasObjectAs<IPolylineCanvasObject>(CanvasObjectType.PolylineCanvasObject, canvasLayer.GetNextAvailableID());
			polyline.UpdateGeometry(points);
			polyline.UpdateIsClosed(isClosed);

			return polyline;
		}

		public IRectangleCanvasObject CreateBorderPrimitive(GeometryRectangle rectangle)
		{
			// Each rectangle takes the next free id in the border-primitive layer.
			ICanvasLayer canvasLayer = this.ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.BorderPrimitives);
			IRectangleCanvasObject rectangleCanvasObject = canvasLayer.AddCanvasObjectAs<IRectangleCanvasObject>(CanvasObjectType.RectangleCanvasObject, canvasLayer.GetNextAvailableID());
			rectangleCanvasObject.UpdateGeometry(rectangle);
			return rectangleCanvasObject;
		}

		public ITextCanvasObject CreateTextPrimitive(string text, GeometryPoint point)
		{
			ICanvasLayer canvasLayer = this.ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.TextPrimitives);
			// Text is justified left and top, so the given point is its top-left anchor.
			ITextCanvasObject textCanvasObject = canvasLayer.AddCanvasObjectAs<ITextCanvasObject>(CanvasObjectType.TextCanvasObject, canvasLayer.GetNextAvailableID());
			textCanvasObject.UpdateGeometry(point);
			textCanvasObject.UpdateJustification(HorizontalJustification.Left, VerticalJustification.Top);
			textCanvasObject.UpdateText(text);
			return textCanvasObject;
		}

		#region ICanvasPrimitive Members
		/// <summary>
		/// Annotation layer ids are offset by 1000, so annotation 5 lives on layer 1005.
		/// </summary>
		public int GetLayerIDForAnnotationID(int annotationId)
		{
			return 1000 + annotationId;
		}

		/// <summary>
		/// Canvas object ids equal element ids. This method and GetElementIDForCanvasObjectID must
		/// stay exact inverses of each other.
		/// </summary>
		public int GetCanvasObjectIDForElementID(int elementId)
		{
			return elementId;
		}

		public int GetElementIDForCanvasObjectID(int canvasObjectId)
		{
			return canvasObjectId;
		}

		public HmIDCollection GetApplicableElementIDs()
		{
			// This is the same collection BuildCanvas checks for emptiness before it shows the
			// no-active-elements message.
			return this.ProfileBuilder.ValidElementIDs;
		}
		#endregion ICanvasPrimitive Members

		/// <summary>
		/// Annotation layer objects can be selected but not removed. Color, visibility and label
		/// all come from the layer manager's Annotation entry.
		/// </summary>
		public ICanvasLayer AddAnnotationLayer(int layerId)
		{
			ICanvasLayer canvasLayer = this.Canvas.AddLayer(layerId);
			canvasLayer.AreCanvasObjectsRemoveable = false;
			canvasLayer.AreCanvasObjectsSelectable = true;
			canvasLayer.Color = this.CanvasOptions.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.Annotation);
			canvasLayer.Font = this.Font;
			canvasLayer.IsVisible = this.CanvasOptions.LayerOptions.LayerManager.IsVisible(CanvasLayerType.Annotation);
			canvasLayer.Label = this.CanvasOptions.LayerOptions.LayerManager.Label(CanvasLayerType.Annotation);
			// Called only after every property is set, so the container receives the configured
			// layer.
			this.ProfileCanvasContainer.UpdateCanvasLayer(canvasLayer);
			return canvasLayer;
		}

		#endregion Local Methods
	}
}
