/*
 * Tracks the active drawing tool and a one-deep restore list, so switching to a navigation tool
 * remembers the tool it replaced. The CurrentTool setter does that bookkeeping, deactivates the
 * old tool, activates the new one and raises ToolChanged, whose arguments say whether this switch
 * pushed a tool.
 */
using System.Collections;
using System;

namespace Syrofen.Drawing.Tools
{

	public class DrawingToolManager
	{
		private IDrawingTool m_currentTool = null;
		private IList m_toolRestoreList = null;
		private bool m_toolPushedToRestoreList = false;
		private ArrayList m_tools = new ArrayList();

		public event CursorChangedEventHandler CursorChanged;
		public event ToolChangedEventHandler ToolChanged;

		/// <summary>
		/// Keeps the caller's list itself, not a copy, so later changes to it show in Tools.
		/// </summary>
		public DrawingToolManager( ArrayList tools )
		{
			m_tools = tools;
		}

		/// <summary>
		/// Returns the first tool whose Name compares equal under culture-sensitive
		/// string.CompareTo, or null if none does; a null aname throws.
		/// </summary>
		public IDrawingTool ToolNamed( string aname )
		{
			for ( int i = 0; i < Tools.Count; i++ )
			{
				IDrawingTool atool = (IDrawingTool)Tools[i];
				if ( aname.CompareTo( atool.Name ) == 0 )
				{
					return atool;
				}
			}

			return null;
		}

		public ArrayList Tools
		{
			get { return m_tools; }
		}

		public IDrawingTool CurrentTool
		{
			get
			{
				return m_currentTool;
			}
			set
			{
				// Bookkeeping runs only when both tools exist; otherwise the pushed flag keeps its
				// last value. Tools match by Name, so another instance with the same name counts
				// as already active.
				if ( value != null && m_currentTool != null )
				{
					if ( m_currentTool.Name == value.Name )
					{
						return;
					}

					bool removedTemporaryTool = false;
					if ( ToolToRestore != null )
					{
						// Are we restoring a temporary tool?
						if ( ToolToRestore.Name == value.Name || value.IsNavigation == false )
						{
							// Example: with A saved while navigation tool N is active, choosing A
							// or any non-navigation tool drops A here, so a non-navigation choice
							// discards A instead of returning to it.
							PopToolRestoreList();
							removedTemporaryTool = true;
						}
					}

					if ( IsInToolRestoreList( value.Name ) )
					{
						return;
					}

					// Pushes only into an empty list, so this setter never leaves more than one
					// tool saved; switching from A to navigation tool N pushes A and reports true.
					if ( value.IsNavigation == true && !removedTemporaryTool && ToolToRestore == null )
					{
						PushToolRestoreList( m_currentTool );
					}
					else
					{
						ToolPushedToRestoreList = false;
					}
				}

				if ( m_currentTool != null )
				{
					m_currentTool.Deactivate();
				}

				m_currentTool = value;

				if ( m_currentTool != null )
				{
					m_currentTool.Activate();
				}

				// Raised after Activate, so handlers see the new tool already active.
				OnToolChanged();
			}
		}

		public void OnCursorChanged( object sender, CursorChangedEventArgs e )
		{
			if ( CursorChanged != null )
			{
				CursorChanged( sender, e );
			}
		}

		private void OnToolChanged()
		{
			if ( ToolChanged != null )
			{
				ToolChanged( this, new ToolChangedEventArgs( CurrentTool, ToolPushedToRestoreList ) );
			}
		}

		public IDrawingTool ToolToRestore
		{
			get
			{
				if ( ToolRestoreList.Count == 0 )
				{
					return null;
				}

				return (IDrawingTool)ToolRestoreList[ToolRestoreList.Count - 1];
			}
		}

		private IList ToolRestoreList
		{
			get
			{
				if ( m_toolRestoreList == null )
				{
					m_toolRestoreList = new ArrayList();
				}

				return m_toolRestoreList;
			}
		}

		private bool IsInToolRestoreList( string atoolName )
		{
			for ( int i = 0; i < ToolRestoreList.Count; i++ )
			{
				if ( (( IDrawingTool )ToolRestoreList[i]).Name == atoolName )
				{
					return true;
				}
			}

			return false;
		}

		private void PopToolRestoreList()
		{
			ToolRestoreList.RemoveAt( ToolRestoreList.Count - 1 );
		}

		private void PushToolRestoreList( IDrawingTool atool )
		{
			foreach ( IDrawingTool drawingTool in ToolRestoreList )
			{
				if ( drawingTool.Name == atool.Name )
				{
					ToolPushedToRestoreList = false;
					return;
				}
			}

			ToolRestoreList.Add( atool );
			ToolPushedToRestoreList = true;
		}

		private bool ToolPushedToRestoreList
		{
			get { return m_toolPushedToRestoreList; }
			set { m_toolPushedToRestoreList = value; }
		}
	}

	public class ToolChangedEventArgs
	{
		private IDrawingTool m_tool;
		private bool m_toolPushedToRestoreList = false;

		public ToolChangedEventArgs( IDrawingTool atool, bool atoolPushedToRestoreList )
		{
			m_tool = atool;
			m_toolPushedToRestoreList = atoolPushedToRestoreList;
		}

		public IDrawingTool Tool
		{
			get { return m_tool; }
		}

		public bool ToolPushedToRestoreList
		{
			get { return m_toolPushedToRestoreList; }
		}
	}
}
