using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// Provides data for a ListView's MenuBuilding menu event.
	/// </summary>
	public class ListViewControlMenuEventArgs : EventArgs
	{
		/// <summary>
		/// Constructs an instance of ListViewControlMenuEventArgs.
		/// </summary>
		/// <param name="contextmenu">The context menu of the ListView at which the MenuBuilding event occurred.</param>
		public ListViewControlMenuEventArgs(ContextMenu contextmenu)
		{
			// MenuBuilding handlers can swap in a different menu through the setter, and the
			// raiser reads it back from this object.
			this.m_contextmenu = contextmenu;
		}

		#region Private member fields

		private ContextMenu m_contextmenu;

		#endregion

		#region Public properties

		/// <summary>
		/// Gets/sets the context menu of the ListView at which the MenuBuilding event occurred.
		/// </summary>
		public ContextMenu ContextMenu
		{
			get
			{
				return this.m_contextmenu;
			}
			set
			{
				this.m_contextmenu = value;
			}
		}
		#endregion
	}



	/// <summary>
	/// Provides data for a ListView's HeaderMenuBuilding menu event.
	/// </summary>
	public class ListViewHeaderMenuEventArgs : ListViewControlMenuEventArgs
	{
		/// <summary>
		/// Constructs an instance of ListViewHeaderMenuEventArgs.
		/// </summary>
		/// <param name="contextMenu">The context menu of the header at which the HeaderMenuBuilding event occurred.</param>
		/// <param name="columnIndex">The column index of the ListViewHeader on which the menu building event has occurred.</param>
		public ListViewHeaderMenuEventArgs(ContextMenu contextMenu, int columnIndex): base(contextMenu)
		{
			// Stored exactly as given. No range check is made against the header's columns.
			this.ColumnIndex = columnIndex;
		}

		#region Public properties

		/// <summary>
		/// Gets (read-only) the column index at which the event occurred.
		/// </summary>
		public int ColumnIndex 
		{ 
			get; 
			// The private setter fixes the index once construction is done. The menu stays
			// replaceable through the base class.
			private set; 
		}

        #endregion
    }
}
