/*
 * Defines the contracts for an interactive Windows Forms canvas. A drawing control shows a canvas,
 * converts between window pixels and world coordinates, keeps zoom history, and passes mouse and
 * key input to the active tool. An interaction is a tool that also reports whether it is done and
 * the start and stop points of its gesture, and its typed form raises completed or cancelled
 * events carrying a geometry. A tool manager holds the current tool and a tool to restore. A
 * profile canvas manager builds a canvas from settings and brings primitive factories, annotation
 * ID mapping, context menu queries and DXF export info together behind one interface.
 */
using System;
using Syrofen.Drawing;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms
{
	/// <summary>
	/// The new cursor is passed in directly, so handlers need not read it back from the sender.
	/// </summary>
	public delegate void CursorChangedEventHandler( object sender , System.Windows.Forms.Cursor cursor );

	public delegate void CanvasDrawingControlEventHandler( ICanvasDrawingControl canvasDrawingControl );

	public delegate void ToolCompletedEventHandler( ICanvasTool canvasTool );

	/// <summary>
	/// The menu item id comes as its own argument, alongside the event arguments.
	/// </summary>
	public delegate void CanvasContextMenuItemClickedEventHandler( int id , CanvasContextMenuItemEventArgs e );

	public delegate void RedrawCanvasEventHandler( ICanvas canvas );

	public delegate void ToolChangedEventHandler( object sender , ICanvasTool canvasTool , bool toolPushedToRestoreStack );

	/// <summary>
	/// One delegate type serves both CanZoomPreviousChanged and CanZoomNextChanged, and the bool
	/// carries the new value.
	/// </summary>
	public delegate void CanZoomChangedEventHandler( ICanvasDrawingControl canvasDrawingControl , bool canZoom );

	#region ICanvasInteraction interface

	/// <summary>
	/// StartPoint and StopPoint are integer System.Drawing.Point values, the type that
	/// TransformWindowToWorld accepts.
	/// </summary>
	public interface ICanvasInteraction : ICanvasTool
	{
		bool IsDone
		{
			get;
		}

		System.Drawing.Point StartPoint
		{
			get;
		}

		System.Drawing.Point StopPoint
		{
			get;
		}
	}

	#endregion

	#region ICanvasInteraction<GeometryType> interface

	public delegate void CanvasInteractionEventHandler<GeometryType>( object sender , ICanvasDrawingControl canvasDrawingControl , GeometryType geometry );

	/// <summary>
	/// Both events share one delegate type, so a cancellation handler also receives a geometry
	/// argument.
	/// </summary>
	public interface ICanvasInteraction<GeometryType> : ICanvasInteraction , ICanvasTool
	{
		event CanvasInteractionEventHandler<GeometryType> InteractionCompleted;
		event CanvasInteractionEventHandler<GeometryType> InteractionCancelled;
	}

	#endregion

	#region ICanvasAnnotationManager

	/// <summary>
	/// Maps in both directions between element IDs and canvas object IDs, and from annotation IDs
	/// to layer IDs.
	/// </summary>
	public interface ICanvasAnnotationManager
	{
		int GetLayerIDForAnnotationID( int annotationId );
		int GetCanvasObjectIDForElementID( int elementId );
		int GetElementIDForCanvasObjectID( int canvasObjectId );
		Syrofen.Support.Support.HmIDCollection GetApplicableElementIDs();
		ICanvasLayer AddAnnotationLayer( int layerId );
		/// <summary>
		/// Takes an ICanvasLayer, the type AddAnnotationLayer returns, so a layer made there can
		/// receive annotation objects.
		/// </summary>
		ITextCanvasObject AddAnnotationObject( ICanvasLayer canvasLayer , int elementId , int canvasObjectId );
		Syrofen.Support.Support.GeometryPoint GetLocationOfBaseElement( int elementId );
	}

	#endregion

	#region IProfileCanvasManager interface

	/// <summary>
	/// Declares no members; IProfileCanvasManager lists it among its base interfaces.
	/// </summary>
	public interface ICanvasPrimitiveManager
	{
	}

	public interface ICanvasBorderPrimitiveManager
	{
		IRectangleCanvasObject CreateBorderPrimitive( Syrofen.Support.Support.GeometryRectangle rectangle );
	}

	public interface ICanvasLinePrimitiveManager
	{
		/// <summary>
		/// With isClosed set, the point list describes a closed shape rather than an open line.
		/// </summary>
		IPolylineCanvasObject CreateLinePrimitive( Syrofen.Support.Support.GeometryPoint[] points , bool isClosed );
	}

	public interface ICanvasTextPrimitiveManager
	{
		ITextCanvasObject CreateTextPrimitive( string text , Syrofen.Support.Support.GeometryPoint point );
	}

	public interface IQueryCanvasContextMenuInfo
	{
		Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo[] QueryCanvasContextMenuInfo( CanvasContextMenuItemEventArgs canvasContextMenuItemEventArgs );
	}

	/// <summary>
	/// Combines every primitive factory, the annotation ID mapping, context menu queries and DXF
	/// export info, so one implementing object answers for all of them.
	/// </summary>
	public interface IProfileCanvasManager : ICanvasPrimitiveManager , ICanvasLinePrimitiveManager , ICanvasBorderPrimitiveManager , ICanvasTextPrimitiveManager , ICanvasAnnotationManager , IQueryCanvasContextMenuInfo , ICanvasDXFExportInfo
	{
		event AnnotationTableToggleOptionUpdatedDelegate AnnotationTableToggleOptionUpdated;
		event System.EventHandler CanvasUpdated;

		int ProfileID
		{
			get;
		}

		ICanvas Canvas
		{
			get;
		}

		bool IsCanvasBuilt
		{
			get;
		}

		Syrofen.Support.Units.Unit StationDisplayUnit
		{
			get;
		}

		Syrofen.Support.Units.Unit ElevationDisplayUnit
		{
			get;
		}

		void BuildCanvas( ICanvasProfileSettings canvasProfileSettings , Syrofen.Framework.Application.IDomainApplicationModel domainApplicationModel , Syrofen.Mapping.Support.IFeatureManager featureManager );
		/// <summary>
		/// These update methods take no arguments, so the options they react to are not passed in.
		/// </summary>
		void UpdateOnCanvasOptions();
		void UpdateOnGroundProfileOptions();
		void UpdateOnAnnotationTableToggleOption();
		void UpdateOnAnnotationTableOptions();
	}

	#endregion

	#region ICanvasDrawingControl interface

	public interface ICanvasDrawingControl
	{
		event CanvasDrawingControlEventHandler ControlRedrawn;

		event CanvasDrawingControlEventHandler ViewChanged;

		event ToolCompletedEventHandler ToolCompleted;

		event CanZoomChangedEventHandler CanZoomPreviousChanged;

		event CanZoomChangedEventHandler CanZoomNextChanged;

		event EventHandler<CursorPositionChangedEventArgs> CursorPositionChanged;

		event EventHandler<CameraExtentsChangedEventArgs> CameraExtentsChanged;

		ICanvas Canvas
		{
			get;
		}

		ICanvasDriver CanvasDriver
		{
			get;
		}

		/// <summary>
		/// Read-only here, so callers can check it but not change it through this interface.
		/// </summary>
		bool FitOnResize
		{
			get;
		}

		bool AllowMouseWheelNavigation
		{
			get;
			set;
		}

		bool CanZoomPrevious
		{
			get;
		}

		bool CanZoomNext
		{
			get;
		}

		Syrofen.Support.Support.DrawingColor BackgroundColor
		{
			get;
		}

		Syrofen.Support.Support.DrawingColor ForegroundColor
		{
			get;
		}

		Syrofen.Support.Support.DrawingColor SelectionColor
		{
			get;
		}

		bool StickyToolPalette
		{
			get;
		}

		/// <summary>
		/// The rectangle methods take their edges in the order left, right, bottom, top, not the
		/// left, top, right, bottom order common elsewhere.
		/// </summary>
		void ZoomInitial();
		void ZoomExtents();

		void ZoomIn( double percent );
		void ZoomInAndCenterOn( double percent , double x , double y );
		void ZoomInWindow( double left , double right , double bottom , double top );

		void ZoomOut( double percent );
		void ZoomOutAndCenterOn( double percent , double x , double y );
		void ZoomOutWindow( double left , double right , double bottom , double top );

		void Pan( double x , double y );

		void ZoomPrevious();
		void ZoomNext();

		/// <summary>
		/// World points are GeometryPoint values while window points are integer
		/// System.Drawing.Point values, so TransformWorldToWindow cannot return a fractional pixel
		/// position.
		/// </summary>
		Syrofen.Support.Support.GeometryPoint TransformWindowToWorld( System.Drawing.Point windowPoint );
		System.Drawing.Point TransformWorldToWindow( Syrofen.Support.Support.GeometryPoint worldPoint );

		void SetContextMenu( System.Windows.Forms.ContextMenu contextMenu );

		/// <summary>
		/// One call sets whether the current interaction is kept so it can be restored and whether
		/// it is cancelled; PopInteraction's flag chooses whether to restore it.
		/// </summary>
		void PushInteraction( ICanvasInteraction canvasInteraction , bool makeCurrentInteractionRestorable , bool cancelCurrentInteraction );
		void PopInteraction( bool restoreInteraction );

		/// <summary>
		/// Drawing a shape again with XOR restores the pixels beneath it, so the same call can both
		/// show and erase these temporary outlines.
		/// </summary>
		void DrawXORSelectionRectangles( Syrofen.Support.Support.GeometryRectangle[] rectangles );
		void DrawXORPolylines( Syrofen.Support.Support.GeometryPoint[][] polylines );

		void OnToolCompleted( ICanvasTool canvasTool );
		/// <summary>
		/// Zoom state capturing is switched off and back on with this pair, while PushZoomState
		/// records a zoom state on request.
		/// </summary>
		void SuspendZoomStateCapturing();
		void ResumeZoomStateCapturing();

		void PushZoomState();

		void Redraw();

		/// <summary>
		/// The colors and the selection handle size are supplied as callbacks rather than as
		/// values, and the color properties above have no setters.
		/// </summary>
		void SetBackgroundColorDelegate( Syrofen.Support.Support.GenericGetOneObjectEventHandler<Syrofen.Support.Support.DrawingColor> backgroundColorDelegate );
		void SetForegroundColorDelegate( Syrofen.Support.Support.GenericGetOneObjectEventHandler<Syrofen.Support.Support.DrawingColor> foregroundColorDelegate );
		void SetSelectionColorDelegate( Syrofen.Support.Support.GenericGetOneObjectEventHandler<Syrofen.Support.Support.DrawingColor> selectionColorDelegate );
		void SetSelectionHandleSizeInPixelsDelegate( Syrofen.Support.Support.GenericGetOneObjectEventHandler<int> selectionHandleSizeInPixelsDelegate );
	}

	#endregion

	#region ICanvasTool interface

	/// <summary>
	/// The interface holds no drawing control; each input handler receives the control it is acting
	/// on.
	/// </summary>
	public interface ICanvasTool
	{
		event CursorChangedEventHandler CursorChanged;

		string Name
		{
			get;
		}

		System.Windows.Forms.Cursor Cursor
		{
			get;
		}

		bool IsNavigation
		{
			get;
		}

		void Activate();
		void Deactivate();
		void CancelInteraction( ICanvasDrawingControl canvasDrawingControl );
		/// <summary>
		/// Modifier keys come as a separate argument from the mouse event arguments.
		/// </summary>
		void HandleMouseDown( ICanvasDrawingControl canvasDrawingControl , System.Windows.Forms.MouseEventArgs mouseArgs , System.Windows.Forms.Keys modifierKeys );
		void HandleMouseMove( ICanvasDrawingControl canvasDrawingControl , System.Windows.Forms.MouseEventArgs mouseArgs , System.Windows.Forms.Keys modifierKeys );
		void HandleMouseUp( ICanvasDrawingControl canvasDrawingControl , System.Windows.Forms.MouseEventArgs mouseArgs , System.Windows.Forms.Keys modifierKeys );
		/// <summary>
		/// Unlike the other mouse handlers, the menu request takes no modifier keys.
		/// </summary>
		void HandleMenuRequest( ICanvasDrawingControl canvasDrawingControl , System.Windows.Forms.MouseEventArgs mouseArgs );
		void HandleKeyDown( ICanvasDrawingControl canvasDrawingControl , System.Windows.Forms.KeyEventArgs keyArgs );
	}

	#endregion

	#region ICanvasToolManager interface

	public interface ICanvasToolManager
	{
		event CursorChangedEventHandler CursorChanged;
		event ToolChangedEventHandler ToolChanged;

		/// <summary>
		/// Tools is an array of tools, alongside the single current tool and tool to restore.
		/// </summary>
		ICanvasTool[] Tools
		{
			get;
		}

		ICanvasTool CurrentTool
		{
			get;
		}

		ICanvasTool ToolToRestore
		{
			get;
		}

		/// <summary>
		/// Takes a name string, the same kind of value ICanvasTool exposes as its Name.
		/// </summary>
		ICanvasTool GetToolNamed( string name );

		void SetCurrentTool( ICanvasTool canvasTool );
	}

	#endregion
}
