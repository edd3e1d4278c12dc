/*
 * Wraps a flyout ContextMenu so it can be handed to handlers once built; the menu is fixed at
 * construction.
 */
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Application
{
	/// <summary>
	/// Summary description for QuickAttrubteSelectionFlyoutMenuBuiltEventArgs.
	/// </summary>
	public class QuickAttributeSelectionFlyoutMenuBuiltEventArgs
	{
		public QuickAttributeSelectionFlyoutMenuBuiltEventArgs(ContextMenu flyoutContextMenu)
		{
			m_flyoutContextMenu = flyoutContextMenu;
		}

		/// <summary>
		/// No setter exists, so the wrapped menu reference cannot be replaced after construction.
		/// </summary>
		public ContextMenu FlyoutContextMenu { get { return m_flyoutContextMenu; } }

		ContextMenu m_flyoutContextMenu;
	}
}
