/*
 * Undoable action that inserts one bend point into a polyline, on the segment hit by a world
 * point, and takes it out again on undo. The constructor finds the segment once. Do and redo run
 * the same insertion, and undo runs the matching removal. Each of these steps first checks the
 * segment number against the current point count and leaves the polyline alone when the check
 * fails.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.UndoableActions
{
    public class AddBendToPolylineBaseUndoableAction : UndoableActionBase
    {
        #region Constructors

        public AddBendToPolylineBaseUndoableAction(ICanvasDrawingControl canvasDrawingControl, IPolylineCanvasObjectBase polylineCanvasObjectBase, GeometryPoint worldPoint, bool isClosed)
        {
            m_canvasDrawingControl = canvasDrawingControl;
            m_polylineCanvasObjectBase = polylineCanvasObjectBase;
            m_worldPoint = worldPoint;
            m_isClosed = isClosed;

            ICanvasObjectHandle dummy;
            // Only the segment number from the last out argument is kept; the handle and the
            // return value are discarded, and a negative segment number makes every later step do
            // nothing.
            polylineCanvasObjectBase.ContainsPoint(worldPoint, canvasDrawingControl.CanvasDriver, out dummy, out m_segmentNumber);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The label shown in the Undo and Redo menu in the main UI. 
        /// </summary>
        public override string Label
        {
            get { return TextManager.Current["AddBendToPolylineBaseUndoableAction_Label"]; }
        }

        protected ICanvasDrawingControl CanvasDrawingControl
        {
            get { return m_canvasDrawingControl; }
        }

        protected IPolylineCanvasObjectBase PolylineCanvasObjectBase
        {
            get { return m_polylineCanvasObjectBase; }
        }

        protected GeometryPoint WorldPoint
        {
            get { return m_worldPoint; }
        }

        protected bool IsClosed
        {
            get { return m_isClosed; }
        }

        protected int SegmentNumber
        {
            get { return m_segmentNumber; }
        }

        #endregion

        #region Methods

        protected override void DoActionBasic()
        {
            AddBendToPolylineBase();
        }

        protected override void UndoActionBasic()
        {
            RemoveBendFromPolylineBase();
        }

        protected override void RedoActionBasic()
        {
            AddBendToPolylineBase();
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
        /// Segment i joins point i and point i+1, so an open polyline with n points has n-1
        /// segments, and a closed one adds the segment from the last point back to the first, for n
        /// in all. With 4 points, segment 3 passes only when closed. The check reads the current
        /// Points on every call, so during undo it sees the array that already holds the bend.
        /// </summary>
        private bool IsSegmentNumberValid()
        {
            if (SegmentNumber < 0)
            {
                return false;
            }
            if (IsClosed)
            {
                return SegmentNumber < PolylineCanvasObjectBase.Points.Length;
            }
            return SegmentNumber < PolylineCanvasObjectBase.Points.Length - 1;
        }

        /// <summary>
        /// Builds an array one element longer: the points up to and including the segment start,
        /// then WorldPoint, then the rest. For [A,B,C] and segment 1 this gives [A,B,W,C]; for a
        /// closed [A,B,C] and segment 2 the bend lands after C, on the closing segment.
        /// </summary>
        private void AddBendToPolylineBase()
        {
            if (IsSegmentNumberValid())
            {
                GeometryPoint[] points = PolylineCanvasObjectBase.Points;
                GeometryPoint[] newPoints = new GeometryPoint[points.Length + 1];

                Array.Copy(points, 0, newPoints, 0, SegmentNumber + 1);
                newPoints[SegmentNumber + 1] = WorldPoint;
                Array.Copy(points, SegmentNumber + 1, newPoints, SegmentNumber + 2, points.Length - (SegmentNumber + 1));

                PolylineCanvasObjectBase.UpdateGeometry(newPoints);
            }
        }

        /// <summary>
        /// Drops the element right after the segment start: from [A,B,W,C] with segment 1 it copies
        /// A and B, skips index 2 and copies C, giving [A,B,C].
        /// </summary>
        private void RemoveBendFromPolylineBase()
        {
            if (IsSegmentNumberValid())
            {
                GeometryPoint[] points = PolylineCanvasObjectBase.Points;
                GeometryPoint[] newPoints = new GeometryPoint[points.Length - 1];

                Array.Copy(points, 0, newPoints, 0, SegmentNumber + 1);
                Array.Copy(points, SegmentNumber + 2, newPoints, SegmentNumber + 1, points.Length - (SegmentNumber + 2));

                PolylineCanvasObjectBase.UpdateGeometry(newPoints);
            }
        }

        #endregion

        #region Fields

        private readonly ICanvasDrawingControl m_canvasDrawingControl;
        private readonly IPolylineCanvasObjectBase m_polylineCanvasObjectBase;
        private readonly GeometryPoint m_worldPoint;
        private readonly bool m_isClosed;
        private readonly int m_segmentNumber;

        #endregion
    }
}
