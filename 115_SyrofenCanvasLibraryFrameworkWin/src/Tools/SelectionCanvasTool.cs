/*
 * Handles picking, moving and deleting canvas objects, plus a context menu built from a pluggable
 * provider. A left or right press hit-tests the point in world coordinates and widens the hit
 * object to its whole group. That group is applied to the selection according to the modifier
 * keys. A left press on a hit also starts a drag, and its completion moves either the grabbed
 * handle or all selected objects through an undoable action. Delete removes the selection undoably
 * and Escape clears it, and each context menu item's click calls back the handler of its info
 * record.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Support;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Interactions;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.UndoableActions;
using System.Collections.Generic;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Tools
{
	public class	SelectionCanvasTool : CanvasToolBase
	{
		#region Constructors

		/// <summary>
		/// A null provider is replaced with NullQueryCanvasContextMenuInfo, so GetContextMenu can
		/// call it without a null check.
		/// </summary>
		public	SelectionCanvasTool( string name, IQueryCanvasContextMenuInfo queryCanvasContextMenuInfo, IUndoableActionManager undoManager )
			: base( name )
		{
			m_queryCanvasContextMenuInfo = ( queryCanvasContextMenuInfo == null ) ? new NullQueryCanvasContextMenuInfo() : queryCanvasContextMenuInfo;
			m_undoManager = undoManager;
		}

		#endregion

		#region Public Properties

		public override	Cursor	Cursor
		{
			get
			{
				return System.Windows.Forms.Cursors.Default;
			}
		}

		public override	bool	IsNavigation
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
			// Right presses select too but start no drag; only the left button begins a move.
			if ( ( mouseArgs.Button == MouseButtons.Left ) || ( mouseArgs.Button == MouseButtons.Right ) )
			{
				ICanvasObjectHandle canvasObjectHandle;
				ICanvasObject canvasObject = GetFirstObjectAtWindowPoint( canvasDrawingControl, new System.Drawing.Point( mouseArgs.X, mouseArgs.Y ), out canvasObjectHandle );

				if ( canvasObject != null )
				{
					// Clicking any member of a group acts on every object the group manager
					// returns for it.
					ICanvasObject[] canvasObjectGroup = GetCanvasObjectGroup( canvasDrawingControl.Canvas, canvasObject );
					SelectCanvasObjects( canvasDrawingControl, canvasObjectGroup, modifierKeys );

					if ( mouseArgs.Button == MouseButtons.Left )
					{
						// The handle found by the hit test is handed to the interaction, so
						// completion can tell a handle drag from a move of the whole selection.
						ICanvasInteraction<GeometryPoint> canvasInteraction = new CanvasObjectSelectionCanvasInteraction( canvasDrawingControl, new System.Drawing.Point( mouseArgs.X, mouseArgs.Y ), canvasObjectHandle );
						canvasInteraction.InteractionCompleted += new CanvasInteractionEventHandler<GeometryPoint>( CanvasInteraction_InteractionCompleted );
						canvasInteraction.InteractionCancelled += new CanvasInteractionEventHandler<GeometryPoint>( CanvasInteraction_InteractionCancelled );
					}
				}
				else
				{
					ClearSelectionBecauseOfHitDetectionMissIfAppropriate( canvasDrawingControl, mouseArgs, modifierKeys );
				}
			}
			else
			{
				base.HandleMouseDown( canvasDrawingControl, mouseArgs, modifierKeys );
			}
		}

		public override	void	HandleKeyDown( ICanvasDrawingControl canvasDrawingControl, KeyEventArgs keyArgs )
		{
			// Unlike the drawing tools, Escape here clears the selection and does not end the
			// tool.
			if ( keyArgs.KeyCode == Keys.Delete )
			{
				DeleteSelection( canvasDrawingControl );
			}
			else if ( keyArgs.KeyCode == Keys.Escape )
			{
				ClearSelection( canvasDrawingControl );
			}
			else
			{
				base.HandleKeyDown ( canvasDrawingControl, keyArgs );
			}
		}

		#endregion

		#region Protected Properties

		protected	IQueryCanvasContextMenuInfo	QueryCanvasContextMenuInfo
		{
			get
			{
				return m_queryCanvasContextMenuInfo;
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
			// The group passed to the provider is the current selection. The main object is
			// whatever the hit test finds at the click, and it may be null when nothing is hit.
			System.Drawing.Point windowPoint = new System.Drawing.Point( mouseArgs.X, mouseArgs.Y );
			ICanvasObjectHandle canvasObjectHandle;
			ICanvasObject mainCanvasObject = GetFirstObjectAtWindowPoint( canvasDrawingControl, windowPoint, out canvasObjectHandle );
			ICanvasObject[] groupCanvasObjects = canvasDrawingControl.Canvas.CanvasSelectionManager.GetSelectedCanvasObjects();
			GeometryPoint worldPoint = canvasDrawingControl.TransformWindowToWorld( windowPoint );

			CanvasContextMenuItemEventArgs canvasContextMenuItemEventArgs = new CanvasContextMenuItemEventArgs( canvasDrawingControl, worldPoint, groupCanvasObjects, mainCanvasObject );

			CanvasContextMenuInfo[] canvasContextMenuInfo = QueryCanvasContextMenuInfo.QueryCanvasContextMenuInfo( canvasContextMenuItemEventArgs );

			// A null result travels back through HandleMenuRequest to SetContextMenu, so no menu
			// is shown.
			if ( ( canvasContextMenuInfo == null ) || ( canvasContextMenuInfo.Length == 0 ) )
			{
				return null;
			}

			ContextMenu menu = new ContextMenu();

			for ( int index = 0 ; index < canvasContextMenuInfo.Length ; index++ )
			{
				// A record marked StartsGroup gets a separator before it, even when it is the
				// first record, so the menu may start with a separator.
				if ( canvasContextMenuInfo[ index ].StartsGroup )
				{
					menu.MenuItems.Add( "-" );
				}

				menu.MenuItems.Add( BuildMenuItem( canvasContextMenuInfo[ index ], canvasContextMenuItemEventArgs ) );
			}

			return menu;
		}

		private	void	DeleteSelection( ICanvasDrawingControl canvasDrawingControl )
		{
			ICanvasObject[] canvasObjects = canvasDrawingControl.Canvas.CanvasSelectionManager.GetSelectedCanvasObjects();

			if ( ( canvasObjects != null ) && ( canvasObjects.Length > 0 ) )
			{
				// All selected objects are removed together as one undoable action.
				UndoableActionBase undoableAction = new RemoveCanvasObjectsFromLayerUndoableAction( canvasDrawingControl, canvasObjects, false );
				undoableAction.DoAction( UndoManager );
			}
		}

		private	void	ClearSelection( ICanvasDrawingControl canvasDrawingControl )
		{
			canvasDrawingControl.Canvas.CanvasSelectionManager.ClearAllCanvasObjectsFromSelection();
			canvasDrawingControl.Redraw();
		}

		private	ICanvasObject	GetFirstObjectAtWindowPoint( ICanvasDrawingControl canvasDrawingControl, System.Drawing.Point windowPoint, out ICanvasObjectHandle canvasObjectHandle )
		{
			// The window point is converted to world coordinates before the lookup. The handle set
			// through the out parameter comes from the canvas and is passed on to the drag
			// interaction.
			GeometryPoint worldPoint = canvasDrawingControl.TransformWindowToWorld( windowPoint );
			return canvasDrawingControl.Canvas.GetFirstCanvasObjectThatContainsPoint( worldPoint, canvasDrawingControl.CanvasDriver, true, out canvasObjectHandle );
		}

		private	void			SelectCanvasObjects( ICanvasDrawingControl canvasDrawingControl, ICanvasObject[] canvasObjects, Keys modifierKeys  )
		{
			// Only the first matching modifier applies, checked in the order Control, Shift, Alt;
			// for example, Ctrl+Shift adds rather than toggles. With no modifier, the selection is
			// replaced by the given objects.
			if ( ( modifierKeys & Keys.Control ) == Keys.Control )
			{
				canvasDrawingControl.Canvas.CanvasSelectionManager.AddCanvasObjectsToSelection( canvasObjects );
			}
			else if ( ( modifierKeys & Keys.Shift ) == Keys.Shift )
			{
				canvasDrawingControl.Canvas.CanvasSelectionManager.ToggleCanvasObjectsInSelection( canvasObjects );
			}
			else if ( ( modifierKeys & Keys.Alt ) == Keys.Alt )
			{
				canvasDrawingControl.Canvas.CanvasSelectionManager.RemoveCanvasObjectsFromSelection( canvasObjects );
			}
			else
			{
				canvasDrawingControl.Canvas.CanvasSelectionManager.SetSelectionToCanvasObjects( canvasObjects );
			}

			canvasDrawingControl.Redraw();
		}

		private	void			ClearSelectionBecauseOfHitDetectionMissIfAppropriate( ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs, Keys modifierKeys  )
		{
			// A right click, or any Shift, Control or Alt combination, keeps the selection on a
			// miss, so a modified click in empty space does not lose it.
			if ( ( mouseArgs.Button == MouseButtons.Left ) && ( ( modifierKeys & ( Keys.Shift | Keys.Control | Keys.Alt ) ) == 0 ) )
			{
				ClearSelection( canvasDrawingControl );
			}
		}

		private	ICanvasObject[]	GetCanvasObjectGroup( ICanvas canvas, ICanvasObject canvasObject )
		{
			return canvas.CanvasObjectGroupManager.GetAllObjectsInGroup( canvasObject );
		}

		#endregion

		#region Private Methods

		private	void	CanvasInteraction_InteractionCompleted( object sender, ICanvasDrawingControl canvasDrawingControl, GeometryPoint geometry )
		{
			// The cast holds because this handler is attached only to
			// CanvasObjectSelectionCanvasInteraction instances.
			CanvasObjectSelectionCanvasInteraction canvasObjectSelectionCanvasInteraction = ( CanvasObjectSelectionCanvasInteraction )sender;

			// A non-null handle means a handle was grabbed, and only it moves to the geometry
			// point. Otherwise every selected object is moved using that point, and an empty
			// selection records nothing.
			if ( canvasObjectSelectionCanvasInteraction.Handle != null )
			{
				UndoableActionBase undoableAction = new MoveCanvasObjectHandleUndoableAction( canvasDrawingControl, canvasObjectSelectionCanvasInteraction.Handle, geometry, true );
				undoableAction.DoAction( UndoManager );
			}
			else
			{
				ICanvasObject[] canvasObjects = canvasDrawingControl.Canvas.CanvasSelectionManager.GetSelectedCanvasObjects();

				if ( ( canvasObjects != null ) && ( canvasObjects.Length > 0 ) )
				{
					UndoableActionBase undoableAction = new MoveCanvasObjectsUndoableAction( canvasDrawingControl, canvasObjects, geometry );
					undoableAction.DoAction( UndoManager );
				}
			}
		}

		private	void	CanvasInteraction_InteractionCancelled( object sender, ICanvasDrawingControl canvasDrawingControl, GeometryPoint geometry )
		{
			// A cancelled drag records no action; the canvas is only redrawn.
			canvasDrawingControl.Redraw();
		}

		private	MenuItem	BuildMenuItem( CanvasContextMenuInfo canvasContextMenuInfo, CanvasContextMenuItemEventArgs canvasContextMenuItemEventArgs  )
		{
			// Builds items recursively, so nested Children become submenus with the same separator
			// rule. Every item, parents included, hooks Click and shares the one event-args
			// object.
			TaggedMenuItem menuItem	= new TaggedMenuItem();
			menuItem.Text		= canvasContextMenuInfo.Label;
			menuItem.Click		+= new EventHandler( CanvasContextMenu_Click );
			menuItem.Enabled	= canvasContextMenuInfo.Enabled;
			menuItem.Checked	= canvasContextMenuInfo.Checked;
			// CanvasContextMenu_Click unpacks this pair to call the record's handler with its ID
			// and the shared args.
			menuItem.Tag		= new KeyValuePair<CanvasContextMenuInfo, CanvasContextMenuItemEventArgs>( canvasContextMenuInfo, canvasContextMenuItemEventArgs );

			if ( ( canvasContextMenuInfo.Children != null ) && ( canvasContextMenuInfo.Children.Length > 0 ) )
			{
				for ( int index = 0 ; index < canvasContextMenuInfo.Children.Length ; index++ )
				{
					if ( canvasContextMenuInfo.Children[ index ].StartsGroup )
					{
						menuItem.MenuItems.Add( "-" );
					}

					menuItem.MenuItems.Add( BuildMenuItem( canvasContextMenuInfo.Children[ index ], canvasContextMenuItemEventArgs ) );
				}
			}

			return menuItem;
		}

		private	void	CanvasContextMenu_Click( object sender, System.EventArgs e )
		{
			TaggedMenuItem menuItem	= ( TaggedMenuItem )sender;
			KeyValuePair<CanvasContextMenuInfo, CanvasContextMenuItemEventArgs> taggedPair = ( KeyValuePair<CanvasContextMenuInfo, CanvasContextMenuItemEventArgs> )menuItem.Tag;

			taggedPair.Key.ClickedHandler( taggedPair.Key.ID, taggedPair.Value );
		}

		#endregion

		#region Private Fields

		private	IQueryCanvasContextMenuInfo	m_queryCanvasContextMenuInfo;
		private	IUndoableActionManager		m_undoManager;

		#endregion
	}
}
