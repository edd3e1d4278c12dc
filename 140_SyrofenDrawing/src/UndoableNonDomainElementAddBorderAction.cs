/*
 * An undoable action that adds a border to the drawing layer for an element type. Do creates the
 * object under the given id and sets its points. Undo removes it by id, and redo restores it by id
 * without creating it again. Each step silently does nothing when the drawing has no layer for the
 * type.
 */
using Syrofen.Drawing;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    public class UndoableNonDomainElementAddBorderAction : UndoableActionBase
    {
        ProjectBase m_project;
        IDrawing m_drawing;
        int m_elementTypeId;
        int m_id;
        GeometryPoint[] m_points;

        public UndoableNonDomainElementAddBorderAction(IProject project, IDrawing drawing, int elementTypeId, int id, GeometryPoint[] points)
        {
            m_project = project as ProjectBase;
            m_drawing = drawing;
            m_elementTypeId = elementTypeId;
            m_id = id;
            m_points = points;
        }

        
        #region UndoableActionBase implementation

        public override string Label
		{
			get
			{
				return TextManager.Current["hd.UndoableNonDomainElementAddBorderLabel"];
			}
		}
        
		protected override void DoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Adding border.");
            // The layer is looked up again on every call instead of being cached, so each step
            // works on whatever layer the drawing holds at that moment.
            ILayerDefinition layerDefinition = m_drawing.GetLayerDefinition(m_elementTypeId);
            if (layerDefinition== null)
            {
                return;
            }
            // AddDrawingObject creates the object under the given id. When the result is not a
            // border, the cast yields null and no points are set.
            IBorderDrawingObject borderDrawingObject = layerDefinition.AddDrawingObject(m_id) as IBorderDrawingObject;
            if (borderDrawingObject == null )
            {
                return;
            }
            // The points are set only on the first do. Redo depends on RestoreDrawingObject
            // bringing back the same object, points included.
            borderDrawingObject.Points = m_points;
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
        /// Redo restores rather than re-adds. The object that undo removed under m_id is brought
        /// back instead of creating a new one.
        /// </summary>
        protected override void RedoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Redo add border.");
            ILayerDefinition layerDefinition = m_drawing.GetLayerDefinition(m_elementTypeId);
            if (layerDefinition== null)
            {
                return;
            }
            layerDefinition.RestoreDrawingObject(m_id);
        }

        /// <summary>
        /// Undo removes the object by id, which pairs with the restore in redo.
        /// </summary>
        protected override void UndoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Undo add border.");      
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
