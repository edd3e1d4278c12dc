/*
 * An undoable action that moves a drawing object by an offset, either as a whole or by one indexed
 * point. Do and redo apply the offset, and undo applies its negation, all through MoveElement.
 * Text objects take a separate path that converts the offset for GIS-style text and shifts the
 * text's own offset too. A successful do marks the project dirty.
 */
using Syrofen.Drawing;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    public class UndoableNonDomainElementMoveAction : UndoableActionBase
    {
        ProjectBase m_project;
        IDrawingObject m_drawingObject;
        /// <summary>
        /// An index of -1 means the whole object moves. Zero or more moves the single point at that
        /// index.
        /// </summary>
        int m_index;
        GeometryPoint m_offset;

        /// <summary>
        /// This overload moves the whole object by passing -1 as the index.
        /// </summary>
        public UndoableNonDomainElementMoveAction(IProject project, IDrawingObject drawingObject, GeometryPoint offset)
            : this(project, drawingObject, -1, offset)
        {
        }

        public UndoableNonDomainElementMoveAction(IProject project, IDrawingObject drawingObject, int index, GeometryPoint offset)
        {
            m_project = project as ProjectBase;
            m_drawingObject = drawingObject;
            m_index = index;
            m_offset = offset;
        }
        
        #region UndoableActionBase implementation

        public override string Label
		{
			get
			{
				return TextManager.Current["hd.UndoableNonDomainElementMoveLabel"];
			}
		}
        
        /// <summary>
        /// The method does nothing once the object no longer exists, so undoing or redoing after a
        /// deletion is harmless.
        /// </summary>
        protected void MoveElement(GeometryPoint offset, int index)
        {
            if( !m_drawingObject.StillExists)
            {
                return;
            }
            ITextDrawingObject textDrawingObject = m_drawingObject as ITextDrawingObject;
            if( textDrawingObject != null )
            {
                GeometryPoint fieldOffset;
                // For GIS-style text, the offset is converted into a CAD distance first. The
                // converted value is then used for both calls below.
                if( textDrawingObject.IsGISStyle)
                {
                    fieldOffset = textDrawingObject.CalculateCADDistanceFromGISDistance(offset);
                }
                else
                {
                    fieldOffset = offset;
                }
                // Text applies the offset twice: to its label offset and to its position. The
                // index is ignored on this path.
                textDrawingObject.ChangeOffsetBy(fieldOffset);
                m_drawingObject.MoveBy(fieldOffset.X, fieldOffset.Y);
            }
            else
            {
                if (index >= 0)
                {
                    IBorderDrawingObject border = m_drawingObject as IBorderDrawingObject;
                    if( border != null)
                    {
                        // Smart handle updates are on only while the indexed point moves, and they
                        // are left off afterwards whatever their earlier setting was.
                        border.SmartHandleUpdatesEnabled = true;
                    }
                    m_drawingObject.MoveBy(offset.X, offset.Y, index);
                    if( border != null)
                    {
                        border.SmartHandleUpdatesEnabled = false;
                    }
                }
                else
                {
                    // With a negative index, the whole object shifts by the offset.
                    m_drawingObject.MoveBy(offset.X, offset.Y);
                }
            }
		}

		protected override void DoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Moving non-domain element.");
            MoveElement(m_offset, m_index);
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
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Redo move non-domain element.");
			MoveElement(m_offset, m_index);
		}

        protected override void UndoActionBasic()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Undo move non-domain element.");      
            // Undo applies the negated offset. For example, a move of (5, -2) is undone with (-5,
            // 2), using the same index so the same point moves back.
            GeometryPoint undoOffset = new GeometryPoint( 0 - m_offset.X, 0 - m_offset.Y);
			MoveElement(undoOffset , m_index);
        }

        #endregion
    }
}
