/*
 * An undoable action that removes a set of drawing objects, by id, from the layer for one element
 * type. Do and redo remove every id, and undo restores every id. Objects are taken off the layer
 * rather than destroyed, so a later restore can bring them back. A successful do marks the project
 * dirty.
 */
using Syrofen.Drawing;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    public class UndoableNonDomainElementRemoveAction : UndoableActionBase
    {
        ProjectBase m_project;
        IDrawing m_drawing;
        int m_elementTypeId;
        /// <summary>
        /// Every remove and restore walks these ids in order, so restore brings back exactly the
        /// set that was removed.
        /// </summary>
        HmIDCollection m_ids;

        public UndoableNonDomainElementRemoveAction(IProject project, IDrawing drawing, int elementTypeId, HmIDCollection ids)
        {
            m_project = project as ProjectBase;
            m_drawing = drawing;
            m_elementTypeId = elementTypeId;
            m_ids = ids;
        }

        
        #region UndoableActionBase implementation

        public override string Label
		{
			get
			{
				return TextManager.Current["hd.UndoableNonDomainElementRemoveLabel"];
			}
		}
        
        protected override void DoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Removing Non-Domain Elements.");                  
            // When the drawing has no layer for the element type, nothing is removed, and redo and
            // undo do nothing too.
            ILayerDefinition layerDefinition = m_drawing.GetLayerDefinition(m_elementTypeId);
            if (layerDefinition == null)
            {
                return;
            }
            
            for (int i=0; i<m_ids.Count; ++i)
            {
                // don't physically dispose the object.
                layerDefinition.RemoveDrawingObject(m_ids[i]);
            }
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
        /// Redo repeats the same removal loop as do.
        /// </summary>
        protected override void RedoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Redo remove non-domain element.");
            ILayerDefinition layerDefinition = m_drawing.GetLayerDefinition(m_elementTypeId);
            if (layerDefinition == null)
            {
                return;
            }
            for (int i=0; i<m_ids.Count; ++i)
            {
                layerDefinition.RemoveDrawingObject(m_ids[i]);
            }
        }

        /// <summary>
        /// Undo restores each id in the order it was removed. This depends on the earlier removal
        /// having kept each object available for restoring.
        /// </summary>
        protected override void UndoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Undo remove non-domain element.");      
            ILayerDefinition layerDefinition = m_drawing.GetLayerDefinition(m_elementTypeId);
            if (layerDefinition == null)
            {
                return;
            }
            for (int i=0; i<m_ids.Count; ++i)
            {
                layerDefinition.RestoreDrawingObject(m_ids[i]);
            }
        }

        #endregion
    }
}
