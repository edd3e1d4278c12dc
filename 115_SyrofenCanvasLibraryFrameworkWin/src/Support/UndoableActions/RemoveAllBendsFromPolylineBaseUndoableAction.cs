/*
 * Undoable action that straightens a polyline by keeping only its first and last points. Both
 * point arrays are built in the constructor. Do and redo set the straightened array, and undo sets
 * the array read at construction, whatever the polyline holds when these steps run.
 */
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.UndoableActions
{
    public class RemoveAllBendsFromPolylineBaseUndoableAction : UndoableActionBase 
    {
        #region Constructors

        /// <summary>
        /// The constructor from this class.
        /// </summary>
        public RemoveAllBendsFromPolylineBaseUndoableAction(ICanvasDrawingControl canvasDrawingControl, IPolylineCanvasObjectBase polylineCanvasObjectBase)
        {
            m_canvasDrawingControl = canvasDrawingControl;
            m_polylineCanvasObjectBase = polylineCanvasObjectBase;

            // Taken at construction, so undo restores the geometry as it was when the action was
            // created.
            m_oldPoints = polylineCanvasObjectBase.Points;
            m_newPoints = new GeometryPoint[2];
            m_newPoints[0] = polylineCanvasObjectBase.Points[0];
            // For [A,B,C,D] the new array is [A,D]; a polyline with a single point gives [A,A].
            m_newPoints[1] = polylineCanvasObjectBase.Points[polylineCanvasObjectBase.Points.Length - 1];
        }

        #endregion
 
        #region Properties

        public override string Label
        {
            get { return TextManager.Current["RemoveAllBendsFromPolylineBaseUndoableAction_Label"]; }
        }

        protected ICanvasDrawingControl CanvasDrawingControl
        {
            get { return m_canvasDrawingControl; }
        }

        protected IPolylineCanvasObjectBase PolylineCanvasObjectBase
        {
            get { return m_polylineCanvasObjectBase; }
        }

        protected GeometryPoint[] OldPoints
        {
            get { return m_oldPoints; }
        }

        protected GeometryPoint[] NewPoints
        {
            get { return m_newPoints; }
        }

        #endregion

        #region Methods

        protected override void DoActionBasic()
        {
            SetPolylineGeometry(NewPoints);
        }

        protected override void UndoActionBasic()
        {
            SetPolylineGeometry(OldPoints);
        }

        protected override void RedoActionBasic()
        {
            SetPolylineGeometry(NewPoints);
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
        /// Every step goes through this one call, which hands the whole array to UpdateGeometry.
        /// </summary>
        private void SetPolylineGeometry(GeometryPoint[] points)
        {
            PolylineCanvasObjectBase.UpdateGeometry(points);
        }

        #endregion

        #region Fields

        private readonly ICanvasDrawingControl m_canvasDrawingControl;
        private readonly IPolylineCanvasObjectBase m_polylineCanvasObjectBase;
        private readonly GeometryPoint[] m_oldPoints;
        private readonly GeometryPoint[] m_newPoints;

        #endregion
    }
}
