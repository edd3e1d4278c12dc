/*
 * Starts a pan interaction at the pointer on each left press. Nothing is applied or recorded for
 * undo when that interaction completes. Being a navigation tool, it lets the tool manager remember
 * the tool it replaced. Escape and the context menu's single Done entry end the tool.
 */
using System;
using System.Windows.Forms;

using Syrofen.CanvasLibrary.Framework.Windows.Forms.Resources.Cursors;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Interactions;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Tools
{
	public class	PanCanvasTool : CanvasToolBase
	{
		#region Constructors

		public	PanCanvasTool( string name )
			: base( name )
		{
		}

		#endregion

		#region Public Properties

		public override	Cursor	Cursor
		{
			get
			{
				return CanvasCursorManager.Current.GrabHand;
			}
		}

		/// <summary>
		/// Returning true makes CanvasToolManager push the non-navigation tool this one replaces,
		/// so that tool can be restored afterwards.
		/// </summary>
		public override	bool	IsNavigation
		{
			get
			{
				return true;
			}
		}

		#endregion

		#region Public Methods

		public override	void	HandleMouseDown( ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs, Keys modifierKeys )
		{
			if ( mouseArgs.Button == MouseButtons.Left )
			{
				// Only the left button pans; other buttons go to the base handler, which ignores
				// them.
				ICanvasInteraction<GeometryPoint> canvasInteraction = new PanCanvasInteraction( canvasDrawingControl, new System.Drawing.Point( mouseArgs.X, mouseArgs.Y ) );
				canvasInteraction.InteractionCompleted += new CanvasInteractionEventHandler<GeometryPoint>( CanvasInteraction_InteractionCompleted );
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
				// Escape ends the tool through the control without waiting for an interaction.
				canvasDrawingControl.OnToolCompleted( this );
			}
			else
			{
				base.HandleKeyDown ( canvasDrawingControl, keyArgs );
			}
		}

		#endregion

		#region Protected Methods

		protected override	ContextMenu	GetContextMenu( ICanvasDrawingControl canvasDrawingControl, MouseEventArgs mouseArgs )
		{
			ContextMenu menu = new ContextMenu();

			MenuItem doneMenuItem = new MenuItem();
			doneMenuItem.Text = TextManager.Current[ "canvasInteractionDone" ];
			// The control goes in Tag because the Click handler receives only the menu item and
			// needs the control to report completion.
			doneMenuItem.Tag  = canvasDrawingControl;
			doneMenuItem.Click += new EventHandler( MenuItemDone_Click );
			menu.MenuItems.Add( doneMenuItem );

			return menu;
		}

		#endregion
		#region Private Methods

		private	void	CanvasInteraction_InteractionCompleted( object sender, ICanvasDrawingControl canvasDrawingControl, GeometryPoint geometry )
		{
		}

		private	void	MenuItemDone_Click( object sender, System.EventArgs e )
		{
			MenuItem item = ( MenuItem )sender;
			ICanvasDrawingControl canvasDrawingControl = ( ICanvasDrawingControl )item.Tag;
			canvasDrawingControl.OnToolCompleted( this );
		}

		#endregion
	}
}
