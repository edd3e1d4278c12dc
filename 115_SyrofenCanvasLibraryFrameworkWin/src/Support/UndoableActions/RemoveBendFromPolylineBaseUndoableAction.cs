/*
 * Undoable action that deletes the polyline vertex whose handle lies under a world point, and puts
 * it back on undo. The constructor hit-tests once and keeps the handle. Do and redo remove the
 * point at the handle's Index, and undo inserts the handle's Location at that Index. When the hit
 * test yields no handle, every step leaves the polyline unchanged.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.UndoableActions
{
    public class RemoveBendFromPolylineBaseUndoableAction : UndoableActionBase 
    {
        #region Constructors

        /// <summary>
        /// The constructor from this class.
        /// </summary>
        public RemoveBendFromPolylineBaseUndoableAction(ICanvasDrawingControl canvasDrawingControl, IPolylineCanvasObjectBase polylineCanvasObjectBase, GeometryPoint worldPoint)
        {
            m_canvasDrawingControl = canvasDrawingControl;
            m_polylineCanvasObjectBase = polylineCanvasObjectBase;
            // Only the handle output is kept and the return value is ignored; a null handle turns
            // all later steps into no-ops.
            polylineCanvasObjectBase.ContainsPoint(worldPoint, canvasDrawingControl.CanvasDriver, out m_canvasObjectHandle);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The label shown in the Undo and Redo menu in the main UI. 
        /// </summary>
        public override string Label
        {
            get { return TextManager.Current["RemoveBendFromPolylineBaseUndoableAction_Label"]; }
        }

        protected ICanvasDrawingControl CanvasDrawingControl
        {
            get { return m_canvasDrawingControl; }
        }

        protected IPolylineCanvasObjectBase PolylineCanvasObjectBase
        {
            get { return m_polylineCanvasObjectBase; }
        }

        protected ICanvasObjectHandle CanvasObjectHandle
        {
            get { return m_canvasObjectHandle; }
        }

        #endregion

        #region Methods

        protected override void DoActionBasic()
        {
            RemoveBendFromPolylineBase();
        }

        protected override void UndoActionBasic()
        {
            AddBendToPolylineBase();
        }

        protected override void RedoActionBasic()
        {
            RemoveBendFromPolylineBase();
        }

        protected override void DoSucceeded()
        {
            base.DoSucceeded();

            if (CanvasDrawingControl != null)
            {
                CanvasDrawingControl.Redraw();
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Copies the points before Index, then the points after it, each one slot earlier. For
        /// [A,B,C,D] and Index 2 this gives [A,B,D].
        /// </summary>
        private void RemoveBendFromPolylineBase()
        {
            if (CanvasObjectHandle != null)
            {
                GeometryPoint[] points = PolylineCanvasObjectBase.Points;
                GeometryPoint[] newPoints = new GeometryPoint[points.Length - 1];

                Array.Copy(points, 0, newPoints, 0, CanvasObjectHandle.Index);
                Array.Copy(points, CanvasObjectHandle.Index + 1, newPoints, CanvasObjectHandle.Index, points.Length - (CanvasObjectHandle.Index + 1));

                PolylineCanvasObjectBase.UpdateGeometry(newPoints);
            }
        }

        /// <summary>
        /// Builds an array one element longer: the points before Index, the handle's Location at
        /// Index, then the remaining points shifted up by one. From [A,B,D] with Index 2 this gives
        /// [A,B,L,D], where L is the Location the handle reports when undo runs.
        /// </summary>
        private void AddBendToPolylineBase()
        {
            if (CanvasObjectHandle != null)
            {
                GeometryPoint[] points = PolylineCanvasObjectBase.Points;
                GeometryPoint[] newPoints = new GeometryPoint[points.Length + 1];

                Array.Copy(points, 0, newPoints, 0, CanvasObjectHandle.Index);
                newPoints[CanvasObjectHandle.Index] = CanvasObjectHandle.Location;
                Array.Copy(points, CanvasObjectHandle.Index, newPoints, CanvasObjectHandle.Index + 1, points.Length - CanvasObjectHandle.Index);

                PolylineCanvasObjectBase.UpdateGeometry(newPoints);
            }
        }

        #endregion

        #region Fields

        private readonly ICanvasDrawingControl m_canvasDrawingControl;
        private readonly IPolylineCanvasObjectBase m_polylineCanvasObjectBase;
        private readonly ICanvasObjectHandle m_canvasObjectHandle;

        #endregion
    }
}
