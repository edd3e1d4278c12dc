/*
 * Supplies shared behaviour for canvas tools. It gives no-op defaults for activation and for mouse
 * and key input, and a cursor-change event. Its context-menu step asks a subclass for a menu and
 * installs it on the drawing control. Subclasses must supply Cursor and IsNavigation and override
 * only the input they react to.
 */
using System.Windows.Forms;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Tools
{
	public abstract class	CanvasToolBase : ICanvasTool
	{
		#region Constructors

		public	CanvasToolBase( string name )
		{
			m_name = name;
		}

		#endregion

		#region Public Events

		public event CursorChangedEventHandler	CursorChanged;

		#endregion

		#region Public Properties

		public	string	Name
		{
			get
			{
				return m_name;
			}
		}

		public abstract	Cursor	Cursor
		{
			get;
		}

		public abstract	bool	IsNavigation
		{
			get;
		}

		#endregion

		#region Public Methods

		public	virtual	void	Activate()
		{
		}

		public	virtual	void	Deactivate()
		{
		}

		public	virtual	void	CancelInteraction( ICanvasDrawingControl canvasDrawingControl )
		{
		}

		public	virtual	void	HandleMouseDown( ICanvasDrawingControl canvasDrawingControl, System.Windows.Forms.MouseEventArgs mouseArgs, Keys modifierKeys )
		{
		}

		public	virtual	void	HandleMouseMove( ICanvasDrawingControl canvasDrawingControl, System.Windows.Forms.MouseEventArgs mouseArgs, Keys modifierKeys )
		{
		}

		public	virtual	void	HandleMouseUp( ICanvasDrawingControl canvasDrawingControl, System.Windows.Forms.MouseEventArgs mouseArgs, Keys modifierKeys )
		{
		}

		/// <summary>
		/// SetContextMenu is called every time, so with the default GetContextMenu the control
		/// receives null.
		/// </summary>
		public	void	HandleMenuRequest( ICanvasDrawingControl canvasDrawingControl, System.Windows.Forms.MouseEventArgs mouseArgs )
		{
			ContextMenu menu = GetContextMenu( canvasDrawingControl, mouseArgs );
			canvasDrawingControl.SetContextMenu( menu );
		}

		public	virtual	void	HandleKeyDown( ICanvasDrawingControl canvasDrawingControl, KeyEventArgs keyArgs )
		{
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// The event carries whatever the Cursor property returns at the moment of the call, so a
		/// subclass must change that value before calling this.
		/// </summary>
		protected	void		OnCursorChanged()
		{
			if ( CursorChanged != null )
			{
				CursorChanged( this, Cursor );
			}
		}
		
		protected	virtual	ContextMenu	GetContextMenu( ICanvasDrawingControl canvasDrawingControl, System.Windows.Forms.MouseEventArgs mouseArgs )
		{
			return null;
		}

		protected	bool		IsToolPaletteSticky( ICanvasDrawingControl canvasDrawingControl )
		{
			// Control.ModifierKeys reads the keyboard as it is now, not as it was at the
			// triggering event, so Shift held when an interaction finishes counts.
			return canvasDrawingControl.StickyToolPalette || ( ( Keys.Shift & Control.ModifierKeys ) != 0 );
		}

		#endregion

		#region Private Fields

		private	string		m_name;

		#endregion
	}
}
