/*
 * Holds a fixed set of canvas tools, tracks the current one and switches between them. On a switch
 * it deactivates and unhooks the old tool before activating and hooking the new one. Switching to
 * a navigation tool remembers the tool it replaced on a restore stack. That entry is dropped once
 * the remembered tool or any non-navigation tool is chosen. Cursor changes from the current tool
 * are re-raised as CursorChanged, and each completed switch raises ToolChanged with a flag saying
 * whether a tool was just remembered.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Tools
{
	public class	CanvasToolManager : ICanvasToolManager
	{
		#region Constructors

		/// <summary>
		/// The array must hold at least one tool. The first tool becomes current, and since no tool
		/// was current before, nothing is pushed for restoring.
		/// </summary>
		public	CanvasToolManager( ICanvasTool[] tools )
		{
			m_tools = tools;
			SetCurrentTool( m_tools[ 0 ] );
		}

		#endregion

		#region Public Events

		public	event	CursorChangedEventHandler	CursorChanged;
		public	event	ToolChangedEventHandler		ToolChanged;

		#endregion

		#region Public Properties

		public	ICanvasTool[]	Tools
		{
			get
			{
				return m_tools;
			}
		}

		public	ICanvasTool		CurrentTool
		{
			get
			{
				return m_currentTool;
			}
		}

		public	ICanvasTool		ToolToRestore
		{
			get
			{
				return ( ToolsToRestoreStack.Count > 0 ) ? ToolsToRestoreStack.Peek() : null;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns the first tool whose name compares equal, or null when none matches.
		/// </summary>
		public	ICanvasTool		GetToolNamed( string name )
		{
			ICanvasTool returnTool = null;

			for ( int index = 0 ; index < Tools.Length ; index++ )
			{
				if ( name.CompareTo( Tools[ index ].Name ) == 0 )
				{
					returnTool = Tools[ index ];
					break;
				}
			}

			return returnTool;
		}

		public	void			SetCurrentTool( ICanvasTool canvasTool )
		{
			// Example: with Selection current and the stack empty, choosing Pan (a navigation
			// tool) pushes Selection and reports true. Choosing Selection afterwards pops it.
			// Choosing another navigation tool from Pan leaves the stack alone, because a push
			// needs an empty stack, so the stack holds at most one tool.
			bool toolPushedToRestoreStack = false;

			if ( ( canvasTool != null ) && ( CurrentTool != null ) )
			{
				// Reselecting a tool with the same name returns before any deactivation or event.
				if ( CurrentTool.Name.CompareTo( canvasTool.Name ) == 0 )
				{
					return;
				}

				bool toolRestored = false;

				if ( ToolToRestore != null )
				{
					if ( ( ToolToRestore.Name.CompareTo( canvasTool.Name ) == 0 ) || !canvasTool.IsNavigation )
					{
						ToolsToRestoreStack.Pop();
						toolRestored = true;
					}
				}

				if ( IsAToolToRestore( canvasTool ) )
				{
					return;
				}

				if ( canvasTool.IsNavigation && !toolRestored && ( ToolToRestore == null ) && !IsAToolToRestore( CurrentTool ) )
				{
					ToolsToRestoreStack.Push( CurrentTool );
					toolPushedToRestoreStack = true;
				}
			}

			// A null canvasTool skips the restore logic above, so the old tool is deactivated and
			// no tool is left current.
			if ( CurrentTool != null )
			{
				CurrentTool.Deactivate();
				UnregisterEventsForTool( CurrentTool );
			}

			m_currentTool = canvasTool;

			if ( CurrentTool != null )
			{
				CurrentTool.Activate();
				RegisterEventsForTool( CurrentTool );
			}

			OnToolChanged( CurrentTool, toolPushedToRestoreStack );
		}

		#endregion

		#region Private Properties

		private	Stack<ICanvasTool>	ToolsToRestoreStack
		{
			get
			{
				return m_toolsToRestoreStack;
			}
		}

		#endregion

		#region Private Methods

		private	void	OnCursorChanged( Cursor cursor )
		{
			if ( CursorChanged != null )
			{
				CursorChanged( this, cursor );
			}
		}

		private	void	OnToolChanged( ICanvasTool canvasTool, bool toolPushedToRestoreStack )
		{
			if ( ToolChanged != null )
			{
				ToolChanged( this, canvasTool, toolPushedToRestoreStack );
			}
		}

		private	bool	IsAToolToRestore( ICanvasTool canvasTool )
		{
			bool returnBool = false;

			foreach ( ICanvasTool toolToRestore in ToolsToRestoreStack )
			{
				if ( toolToRestore.Name.CompareTo( canvasTool.Name ) == 0 )
				{
					returnBool = true;
					break;
				}
			}

			return returnBool;
		}

		private	void	RegisterEventsForTool( ICanvasTool canvasTool )
		{
			canvasTool.CursorChanged += new CursorChangedEventHandler( CurrentTool_CursorChanged );
		}

		private	void	UnregisterEventsForTool( ICanvasTool canvasTool )
		{
			canvasTool.CursorChanged -= new CursorChangedEventHandler( CurrentTool_CursorChanged );
		}
		
		private	void	CurrentTool_CursorChanged( object sender, Cursor cursor )
		{
			OnCursorChanged( cursor );
		}

		#endregion

		#region Private Fields

		private ICanvasTool[] m_tools;
		private ICanvasTool m_currentTool;
		private Stack<ICanvasTool> m_toolsToRestoreStack = new Stack<ICanvasTool>();

		#endregion
	}
}
