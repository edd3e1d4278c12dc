/*
 * Builds a line primitive from a mouse interaction and adds it to the canvas through the undo
 * manager. A left press starts a line interaction. When it completes, this tool reads the
 * interaction's points and closed flag, wraps them in an undoable creation action and runs it. It
 * then ends itself via OnToolCompleted unless the palette is sticky. Escape and the context menu's
 * Done entry end the tool directly.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Resources.Cursors;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Interactions;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.UndoableActions;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Tools
{
	public class	LinePrimitiveCanvasTool : CanvasToolBase
	{
		#region Constructors

		/// <summary>
		/// A null line manager makes completed lines create nothing, while the tool still completes
		/// normally.
		/// </summary>
		public	LinePrimitiveCanvasTool( string name, ICanvasLinePrimitiveManager canvasLinePrimitiveManager, IUndoableActionManager undoManager )
			: base( name )
		{
			m_canvasLinePrimitiveManager = canvasLinePrimitiveManager;
			m_undoManager = undoManager;
		}

		#endregion

		#region Public Properties

		public override Cursor	Cursor
		{
			get
			{
				return CanvasCursorManager.Current.Line;
			}
		}

		public override bool	IsNavigation
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region Public Methods

		public override	void	HandleMouseDown( ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs, Keys modifierKeys )
		{
			if ( mouseArgs.Button == MouseButtons.Left )
			{
				// The interaction can only be reached through the completion event hooked here.
				// Other buttons fall to the base handler, which does nothing.
				ICanvasInteraction<List<GeometryPoint>> canvasInteraction = new LinePrimitiveCanvasInteraction( canvasDrawingControl, new System.Drawing.Point( mouseArgs.X, mouseArgs.Y ) );
				canvasInteraction.InteractionCompleted += new CanvasInteractionEventHandler<List<GeometryPoint>>( CanvasInteraction_InteractionCompleted );
			}
			else
			{
				base.HandleMouseDown( canvasDrawingControl, mouseArgs, modifierKeys );
			}
		}

		public override	void	HandleKeyDown( ICanvasDrawingControl canvasDrawingControl, KeyEventArgs keyArgs )
		{
			if ( keyArgs.KeyCode == Keys.Escape )
			{
				// Escape ends the tool outright without creating anything.
				canvasDrawingControl.OnToolCompleted( this );
			}
			else
			{
				base.HandleKeyDown ( canvasDrawingControl, keyArgs );
			}
		}

		#endregion

		#region Protected Properties

		protected	ICanvasLinePrimitiveManager	CanvasLinePrimitiveManager
		{
			get
			{
				return m_canvasLinePrimitiveManager;
			}
		}

		protected	IUndoableActionManager		UndoManager
		{
			get
			{
				return m_undoManager;
			}
		}

		#endregion

		#region Protected Methods

		protected override	ContextMenu	GetContextMenu( ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs )
		{
			ContextMenu menu = new ContextMenu();

			MenuItem doneMenuItem = new MenuItem();
			doneMenuItem.Text = TextManager.Current[ "canvasInteractionDone" ];
			// Tag carries the control so the Click handler, which gets only the item, knows which
			// control to notify.
			doneMenuItem.Tag = canvasDrawingControl;
			doneMenuItem.Click += new EventHandler( MenuItemDone_Click );
			menu.MenuItems.Add( doneMenuItem );

			return menu;
		}

		#endregion

		#region Private Methods

		private	void	MenuItemDone_Click( object sender, System.EventArgs e )
		{
			MenuItem item = ( MenuItem )sender;
			ICanvasDrawingControl canvasDrawingControl = ( ICanvasDrawingControl )item.Tag;
			canvasDrawingControl.OnToolCompleted( this );
		}

		private	void	CanvasInteraction_InteractionCompleted( object sender, ICanvasDrawingControl canvasDrawingControl, List<GeometryPoint> geometry )
		{
			if ( CanvasLinePrimitiveManager != null )
			{
				// The cast holds because this handler is attached only to
				// LinePrimitiveCanvasInteraction instances. The points and closed flag come from
				// the interaction, not from the geometry argument.
				LinePrimitiveCanvasInteraction linePrimitiveCanvasInteraction = ( LinePrimitiveCanvasInteraction )sender;
				UndoableActionBase action = new CreateLinePrimitiveUndoableAction( canvasDrawingControl, 
											CanvasLinePrimitiveManager, 
											linePrimitiveCanvasInteraction.Points,
											linePrimitiveCanvasInteraction.IsClosed );
				action.DoAction( UndoManager );
			}

			// A sticky palette, or Shift held right now, keeps the tool active for the next line.
			if ( !IsToolPaletteSticky( canvasDrawingControl ) )
			{
				canvasDrawingControl.OnToolCompleted( this );
			}
		}

		#endregion

		#region Private Fields

		private	ICanvasLinePrimitiveManager		m_canvasLinePrimitiveManager;
		private	IUndoableActionManager			m_undoManager;

		#endregion
	}
}
