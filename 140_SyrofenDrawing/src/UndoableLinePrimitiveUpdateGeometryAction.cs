/*
 * An undoable action that replaces the point list of a line primitive. The constructor records the
 * object's current points as the undo state. Do and redo apply the new points, and undo puts the
 * recorded points back, all through one overridable method. A successful do marks the project
 * dirty.
 */
using Syrofen.Drawing;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    public class UndoableLinePrimitiveUpdateGeometryAction : UndoableActionBase
    {
        ProjectBase m_project;
        ILinePrimitiveDrawingObject m_drawingObject;
        GeometryPoint[] m_newPoints;
        GeometryPoint[] m_oldPoints;

        public UndoableLinePrimitiveUpdateGeometryAction(IProject project, ILinePrimitiveDrawingObject drawingObject, GeometryPoint[] newPoints)
        {
            // The "as" cast leaves m_project null for any project that is not a ProjectBase, and
            // DoSucceeded then skips MakeDirty.
            m_project = project as ProjectBase;
            m_drawingObject = drawingObject;
            m_newPoints = newPoints;
            // The old geometry is read here, so the action must be built before the object's
            // points are changed. Otherwise undo would restore the new points.
            m_oldPoints = drawingObject.Points;
        }

        
        #region UndoableActionBase implementation

        public override string Label
		{
			get
			{
				return TextManager.Current["hd.UndoableLinePrimitiveUpdateGeometryLabel"];
			}
		}

        /// <summary>
        /// Do, redo and undo all route through this method, so an override changes how the points
        /// are applied in all three directions.
        /// </summary>
        protected virtual void UpdateGeometry(ILinePrimitiveDrawingObject drawingObject, GeometryPoint[] points)
        {
            drawingObject.Points = points;
        }
        
		protected override void DoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Updating geometry.");
            UpdateGeometry(m_drawingObject, m_newPoints);
		}
        
        protected override void DoSucceeded()
		{
			base.DoSucceeded();
			if (m_project != null)
			{
				m_project.MakeDirty();
			}
		}

        protected override void RedoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Redo update geometry.");
            UpdateGeometry(m_drawingObject, m_newPoints);
		}

        protected override void UndoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Undo update geometry.");      
            UpdateGeometry(m_drawingObject, m_oldPoints);
        }

        #endregion
    }
}
