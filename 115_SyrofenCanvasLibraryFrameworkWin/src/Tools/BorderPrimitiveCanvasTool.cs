/*
 * Turns a left-button drag on the canvas into a new border primitive. A mouse press starts a
 * rectangle interaction, and its completion event comes back to this tool. The tool wraps the
 * rectangle in an undoable creation action and runs it through the undo manager. After each
 * rectangle the tool ends itself via OnToolCompleted unless the palette is sticky; Escape or the
 * context menu's single Done entry end it at any time.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Resources.Cursors;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Interactions;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.UndoableActions;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Tools
{
	public class	BorderPrimitiveCanvasTool : CanvasToolBase
	{
		#region Constructors

		/// <summary>
		/// Either argument may be null. With a null primitive manager, completed rectangles create
		/// nothing, but the tool still completes as usual.
		/// </summary>
		public	BorderPrimitiveCanvasTool( string name, ICanvasBorderPrimitiveManager canvasBorderPrimitiveManager, IUndoableActionManager undoManager )
			: base( name )
		{
			m_canvasBorderPrimitiveManager = canvasBorderPrimitiveManager;
			m_undoManager = undoManager;
		}

		#endregion

		#region Public Properties

		public override Cursor	Cursor
		{
			get
			{
				return CanvasCursorManager.Current.Border;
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
				// The interaction is not kept in a field, so the tool only hears about it again
				// through the completion event hooked below. Other buttons fall through to the
				// base handler, which does nothing.
				ICanvasInteraction<GeometryRectangle> canvasInteraction = new RectangleCanvasInteraction( canvasDrawingControl, new System.Drawing.Point( mouseArgs.X, mouseArgs.Y ), true );
				canvasInteraction.InteractionCompleted += new CanvasInteractionEventHandler<GeometryRectangle>( CanvasInteraction_InteractionCompleted );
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
				canvasDrawingControl.OnToolCompleted( this );
			}
			else
			{
				base.HandleKeyDown ( canvasDrawingControl, keyArgs );
			}
		}

		#endregion

		#region Protected Properties

		protected	ICanvasBorderPrimitiveManager	CanvasBorderPrimitiveManager
		{
			get
			{
				return m_canvasBorderPrimitiveManager;
			}
		}

		protected	IUndoableActionManager			UndoManager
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
			// The control travels in Tag because the Click handler only receives the menu item and
			// needs the control to report completion.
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

		private	void	CanvasInteraction_InteractionCompleted( object sender, ICanvasDrawingControl canvasDrawingControl,GeometryRectangle geometry )
		{
			// Without a primitive manager the rectangle is dropped, but the completion step below
			// still runs.
			if ( CanvasBorderPrimitiveManager != null )
			{
				UndoableActionBase action = new CreateBorderPrimitiveUndoableAction( canvasDrawingControl, CanvasBorderPrimitiveManager, geometry );
				action.DoAction( UndoManager );
			}

			// A sticky palette, or Shift held at the moment the interaction completes, keeps this
			// tool active for another rectangle.
			if ( !IsToolPaletteSticky( canvasDrawingControl ) )
			{
				canvasDrawingControl.OnToolCompleted( this );
			}
		}

		#endregion

		#region Private Fields

		private	ICanvasBorderPrimitiveManager	m_canvasBorderPrimitiveManager;
		private	IUndoableActionManager			m_undoManager;

		#endregion
	}
}
