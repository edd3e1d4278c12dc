/*
 * An undoable action that sets whether a line primitive drawing object is closed. The constructor
 * records both the requested state and the object's state at that moment. Doing and redoing apply
 * the requested state, and undoing restores the recorded one. Success on the do path marks the
 * project dirty, and each step writes a debug trace naming its direction.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

using Syrofen.Drawing;
using Syrofen.Support.Library;

namespace Syrofen.Drawing
{
	public class UndoableLinePrimitiveElementUpdateClosedAction : UndoableActionBase
	{
		#region Members

		private ProjectBase m_project;
		private ILinePrimitiveDrawingObject m_linePrimitiveDrawingObject;
		private bool m_newIsClosed = false;
		/// <summary>
		/// Captured in the constructor, so undo restores the state from when the action was built,
		/// not from when it first ran.
		/// </summary>
		private bool m_oldIsClosed;

		#endregion //Members

		#region Constructor and Destructors

		public UndoableLinePrimitiveElementUpdateClosedAction(IProject project, ILinePrimitiveDrawingObject linePrimitiveDrawingObject,
		                                                   bool isClosed)
		{
			// The cast yields null when the project is not a ProjectBase, and DoSucceeded then
			// skips marking it dirty.
			m_project = project as ProjectBase;
			m_linePrimitiveDrawingObject = linePrimitiveDrawingObject;
			m_newIsClosed = isClosed;
			m_oldIsClosed = m_linePrimitiveDrawingObject.IsClosed;
		}

		#endregion //Constructors and Destructors

		#region Properties

		public override string Label
		{
			get
			{
				// The label follows the requested state: true picks the closing text, and false
				// picks the opening text.
				if (m_newIsClosed)
				{
					return TextManager.Current["hd.UndoableLinePrimitiveElementUpdateClosedLabelClosedLinePrimitive"];
				}
				return TextManager.Current["hd.UndoableLinePrimitiveElementUpdateClosedLabelOpenLinePrimitive"];
			}
		}

		#endregion //Properties

		#region Methods

		protected void UpdateClosed(bool isClosed)
		{
			m_linePrimitiveDrawingObject.IsClosed = isClosed;
		}

		#endregion //Methods

		#region Action overrides

		protected override void DoActionBasic()
		{
			if (m_newIsClosed)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Closing line primitive.");
			}
			else
			{
				TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Opening line primitive.");
			}
			UpdateClosed(m_newIsClosed);
		}

		protected override void DoSucceeded()
		{
			// The project is marked dirty only after the base success handling has run.
			base.DoSucceeded();
			if(m_project != null)
				m_project.MakeDirty();
		}

		protected override void RedoActionBasic()
		{
			if(m_newIsClosed)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Redo closing line primitive.");
			}
			else
			{
				TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Redo opening line primitive.");
			}
			UpdateClosed(m_newIsClosed);
		}

		protected override void UndoActionBasic()
		{
			if (m_newIsClosed)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Undo closing line primitive.");
			}
			else
			{
				TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Undo opening line primitive.");
			}
			// Writes the captured old state back, whatever value the new state holds.
			UpdateClosed(m_oldIsClosed);
		}

		#endregion //Action overrides
	}
}
