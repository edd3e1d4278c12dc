/*
 * An undoable action that adds a text object to the drawing layer for an element type. Do creates
 * the object under the given id and sets its location and text. Undo removes it by id and redo
 * restores it by id. Each step does nothing if the drawing has no layer for the type.
 */
using Syrofen.Drawing;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    public class UndoableNonDomainElementAddTextAction : UndoableActionBase
    {
        ProjectBase m_project;
        IDrawing m_drawing;
        int m_elementTypeId;
        int m_id;
        /// <summary>
        /// This is the location given to the new text object on the first do.
        /// </summary>
        GeometryPoint m_point;
        string m_text;

        public UndoableNonDomainElementAddTextAction(IProject project, IDrawing drawing, int elementTypeId, int id, GeometryPoint point, string text)
        {
            m_project = project as ProjectBase;
            m_drawing = drawing;
            m_elementTypeId = elementTypeId;
            m_id = id;
            m_point = point;
            m_text = text;
        }

        
        #region UndoableActionBase implementation

        public override string Label
		{
			get
			{
				return TextManager.Current["hd.UndoableNonDomainElementAddTextLabel"];
			}
		}
        
		/// <summary>
		/// The object is created under m_id and cast to a text object. If the layer is missing or
		/// the object is not a text object, the method returns without setting a location or text.
		/// </summary>
		protected override void DoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Adding Text.");
            ILayerDefinition layerDefinition = m_drawing.GetLayerDefinition(m_elementTypeId);
            if (layerDefinition== null)
            {
                return;
            }
            ITextDrawingObject textDrawingObject = layerDefinition.AddDrawingObject(m_id) as ITextDrawingObject;
            if (textDrawingObject == null )
            {
                return;
            }
            // The location is assigned before the text, and both are set only on this first do.
            textDrawingObject.Location = m_point;
            textDrawingObject.Text = m_text;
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
        /// Redo restores the object that undo removed, keeping the location and text set by the
        /// first do.
        /// </summary>
        protected override void RedoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Redo add text.");
            ILayerDefinition layerDefinition = m_drawing.GetLayerDefinition(m_elementTypeId);
            if (layerDefinition== null)
            {
                return;
            }
            layerDefinition.RestoreDrawingObject(m_id);
        }

        /// <summary>
        /// Undo removes the text object by id, so redo can restore it under the same id.
        /// </summary>
        protected override void UndoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Undo add text.");      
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
