/*
 * Defines a selection of drawing objects kept in a Hashtable, with a change event, the currently
 * selected handle and its offset, and methods to add, remove, toggle, clear and query selected
 * objects by type or position.
 */
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
	/// <summary>
    /// A collection of selected drawing objects.
	/// </summary>
	public interface IDrawingObjectSelection
	{
		#region Events

        event MapSelectionChangedEventHandler MapSelectionChanged;

		#endregion

		#region Properties / Methods

		Hashtable Selection { get; }
        GeometryPoint HandleOffset { get; set; }
        IDrawingObjectHandle SelectedHandle { get; set; }

        
        /// <summary>
        /// The caller decides whether to refresh; SelectAll takes the same flag.
        /// </summary>
        void ClearSelection(bool refresh);
		void ToggleSelection(IList drawingObjects);
		void AddSelection(IList drawingObjects);
        /// <summary>
        /// The Exact variants have the same IList signatures as AddSelection and RemoveSelection,
        /// so callers choose between them by name alone.
        /// </summary>
        void AddSelectionExact(IList drawingObjects);
		void RemoveSelection(IList drawingObjects);
        void RemoveSelectionExact(IList drawingObjects);
		void SelectAll(IDrawing drawing, bool refresh, bool includeInactiveTopology);
		IList GetSelection();
        IList GetProperSelection();
        IList GetNonDomainSelection();
        IList GetProperDomainSelection();
		bool ContainsDomainDrawingObjects();

        /// <summary>
        /// Each hit test takes a point and a drawing control, like IDrawingObject.ContainsPoint,
        /// and returns a result typed for its kind of drawing object.
        /// </summary>
        IDrawingObject GetSelectedObjectAt(double x, double y, IDrawingControl drawingControl);
        INodeDrawingObject GetSelectedNodeObjectAt(double x, double y, IDrawingControl drawingControl);
        ILinkDrawingObject GetSelectedLinkObjectAt(double x, double y, IDrawingControl drawingControl);
        IPolygonDrawingObject GetSelectedPolygonObjectAt(double x, double y, IDrawingControl drawingControl);
        IDirectedNodeDrawingObject GetSelectedDirectedNodeObjectAt(double x, double y, IDrawingControl drawingControl);

        /// <summary>
        /// Handles come back through the out array alongside the int result.
        /// </summary>
        int GetHandles(IDrawingControl drawingControl, out IDrawingObjectHandle[] handles);

        bool IsAllSubDrawingObjects();
        /// <summary>
        /// The parameterless overload sits beside one that takes an includeLegends flag.
        /// </summary>
        bool IsAllSubDrawingObjects(bool includeLegends);
		#endregion
	}
}
