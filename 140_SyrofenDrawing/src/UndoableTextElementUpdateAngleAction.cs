/*
 * An undoable action that changes the angle of a text drawing object. The constructor reads the
 * object's current angle as the new value and takes the given angle as the old one, so the
 * rotation must already have been applied. Do and redo apply the new angle and undo applies the
 * old one, each skipped once the object no longer exists.
 */
using Syrofen.Drawing;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    public class UndoableTextElementUpdateAngleAction : UndoableActionBase
    {
        ProjectBase m_project;
        ITextDrawingObject m_textDrawingObject;
        double m_newAngle;
        double m_oldAngle;

        /// <summary>
        /// The angle parameter is the angle before rotation. The object must already carry the
        /// rotated angle, which becomes m_newAngle.
        /// </summary>
        public UndoableTextElementUpdateAngleAction(IProject project, ITextDrawingObject textDrawingObject, double angle)
        {
            m_project = project as ProjectBase;
            m_textDrawingObject = textDrawingObject;
            m_newAngle = m_textDrawingObject.Angle;
            m_oldAngle = angle;
        }

        
        #region UndoableActionBase implementation

        public override string Label
		{
			get
			{
				return TextManager.Current["hd.UndoabeTextElementUpdateAngleLabel"];
			}
		}

        /// <summary>
        /// The method returns without changing anything once the text object no longer exists.
        /// </summary>
        protected void UpdateAngle(double angle)
        {
            if( !m_textDrawingObject.StillExists)
            {
                return;
            }
            m_textDrawingObject.Angle = angle;
        }

		/// <summary>
		/// m_newAngle was read from the object, so the first do normally sets the angle it already
		/// has.
		/// </summary>
		protected override void DoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Rotating non-domain element.");
            UpdateAngle(m_newAngle);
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
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Redo rotate non-domain element.");
            UpdateAngle(m_newAngle);
		}

        /// <summary>
        /// Undo writes back the angle passed to the constructor.
        /// </summary>
        protected override void UndoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Undo rotate non-domain element.");      
            UpdateAngle(m_oldAngle);
        }

        #endregion
    }
}
