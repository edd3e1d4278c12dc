/*
 * An undoable action that changes the scale of a point drawing object. The constructor takes the
 * object's current scale as the new value and the given scale as the old one. It therefore expects
 * the scale to have been changed already before it is built. Do and redo apply the new scale and
 * undo applies the old one, each skipped once the object no longer exists.
 */
using Syrofen.Drawing;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    public class UndoablePointElementUpdateScaleAction : UndoableActionBase
    {
        ProjectBase m_project;
        IPointDrawingObject m_drawingObject;
        GeometryPoint m_oldScale;
        GeometryPoint m_newScale;

        /// <summary>
        /// oldScale is the value the object had before the edit. The object itself must already
        /// hold the new scale when this runs.
        /// </summary>
        public UndoablePointElementUpdateScaleAction(IProject project, IPointDrawingObject drawingObject,  GeometryPoint oldScale)
        {
            m_project = project as ProjectBase;
            m_drawingObject = drawingObject;
            m_newScale = m_drawingObject.Scale;
            m_oldScale = oldScale;
        }

        
        #region UndoableActionBase implementation

        public override string Label
		{
			get
			{
				return TextManager.Current["hd.UndoableTextElementUpdateScaleLabel"];
			}
		}

        /// <summary>
        /// Scale is set only while the object still exists, so undo and redo after the object has
        /// been deleted change nothing.
        /// </summary>
        protected void UpdateScale(GeometryPoint scale)
        {
            if( !m_drawingObject.StillExists )
            {
                return;
            }
            m_drawingObject.Scale = scale;
        }

		/// <summary>
		/// Because m_newScale was read from the object, do normally sets the value the object
		/// already holds.
		/// </summary>
		protected override void DoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Modifying text scale.");
            UpdateScale(m_newScale);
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
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Redo modify text scale.");
            UpdateScale(m_newScale);
		}

        protected override void UndoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Undo modify text scale.");      
            UpdateScale(m_oldScale);
        }

        #endregion
    }
}
