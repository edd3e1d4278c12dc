/*
 * An undoable action that adds a line primitive to the drawing layer for an element type. Do
 * creates the object under the given id, then sets its points and whether it is closed. Undo
 * removes the object by id and redo restores it by id. Every step quietly does nothing when the
 * drawing has no layer for the type.
 */
using Syrofen.Drawing;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    public class UndoableNonDomainElementAddLinePrimitiveAction : UndoableActionBase
    {
        ProjectBase m_project;
        IDrawing m_drawing;
        int m_elementTypeId;
        int m_id;
        GeometryPoint[] m_points;
        /// <summary>
        /// This flag is copied to the new object's IsClosed on the first do only.
        /// </summary>
        bool m_isClosed;

        public UndoableNonDomainElementAddLinePrimitiveAction(IProject project, IDrawing drawing, int elementTypeId, int id, GeometryPoint[] points, bool isClosed)
        {
            m_project = project as ProjectBase;
            m_drawing = drawing;
            m_elementTypeId = elementTypeId;
            m_id = id;
            m_points = points;
            m_isClosed = isClosed;
        }

        
        #region UndoableActionBase implementation

        public override string Label
		{
			get
			{
				return TextManager.Current["hd.UndoableNonDomainElementAddLinePrimitiveLabel"];
			}
		}
        
		/// <summary>
		/// There are two silent exits. The first is when the drawing has no layer for
		/// m_elementTypeId, and the second is when the object created for m_id is not a line
		/// primitive. In both cases no geometry is set.
		/// </summary>
		protected override void DoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Adding line primitive.");
            ILayerDefinition layerDefinition = m_drawing.GetLayerDefinition(m_elementTypeId);
            if (layerDefinition== null)
            {
                return;
            }
            ILinePrimitiveDrawingObject linePrimitiveDrawingObject = layerDefinition.AddDrawingObject(m_id) as ILinePrimitiveDrawingObject;
            if (linePrimitiveDrawingObject == null )
            {
                return;
            }
            // The points and the closed flag are applied only here. Redo relies on the restored
            // object still carrying them.
            linePrimitiveDrawingObject.Points = m_points;
            linePrimitiveDrawingObject.IsClosed = m_isClosed;
        }
        
        protected override void DoSucceeded()
		{
			base.DoSucceeded();
			if (m_project != null)
			{
				m_project.MakeDirty();
			}
		}

        /// <summary>
        /// Redo calls RestoreDrawingObject instead of AddDrawingObject, so the same object removed
        /// by undo comes back, not a fresh, empty one.
        /// </summary>
        protected override void RedoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Redo add line primitive.");
            ILayerDefinition layerDefinition = m_drawing.GetLayerDefinition(m_elementTypeId);
            if (layerDefinition== null)
            {
                return;
            }
            layerDefinition.RestoreDrawingObject(m_id);
        }

        /// <summary>
        /// Undo removes the object by id. The matching redo restores it under the same id.
        /// </summary>
        protected override void UndoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Undo add line primitive.");      
            ILayerDefinition layerDefinition = m_drawing.GetLayerDefinition(m_elementTypeId);
            if (layerDefinition== null)
            {
                return;
            }
            layerDefinition.RemoveDrawingObject(m_id);
        }

        #endregion
    }
}
