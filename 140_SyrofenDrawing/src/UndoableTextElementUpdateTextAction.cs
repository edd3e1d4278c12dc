/*
 * An undoable action that replaces the text of a text drawing object. The constructor records the
 * object's current text as the old value and the given text as the new one, so it must be built
 * before the text changes. Every step sets the text and then calls Restore on the drawing control.
 */
using Syrofen.Drawing;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    public class UndoableTextElementUpdateTextAction : UndoableActionBase
    {
        ProjectBase m_project;
        IDrawingControl m_drawingControl;
        ITextDrawingObject m_textDrawingObject;
        string m_newText;
        string m_oldText;

        /// <summary>
        /// Unlike the angle and scale actions, this one reads the old value from the object and
        /// takes the new value as a parameter.
        /// </summary>
        public UndoableTextElementUpdateTextAction(IProject project, IDrawingControl drawingControl, ITextDrawingObject textDrawingObject, string text)
        {
            m_project = project as ProjectBase;
            m_drawingControl = drawingControl;
            m_textDrawingObject = textDrawingObject;
            m_newText = text;
            m_oldText = m_textDrawingObject.Text;
        }

        
        #region UndoableActionBase implementation

        public override string Label
		{
			get
			{
				return TextManager.Current["hd.UndoableTextElementUpdateTextLabel"];
			}
		}
        
        /// <summary>
        /// The text is set first and then Restore is called on the drawing control. Unlike the
        /// other actions, this one does not check whether the object still exists.
        /// </summary>
        protected void UpdateText(string text)
        {
            m_textDrawingObject.Text = text;
            m_drawingControl.Restore();
        }

		protected override void DoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Modifying text.");
            UpdateText(m_newText);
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
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Redo modify text.");
            UpdateText(m_newText);
		}

        /// <summary>
        /// Undo sets the text that was read in the constructor.
        /// </summary>
        protected override void UndoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Undo modify text.");      
            UpdateText(m_oldText);
        }

        #endregion
    }
}
