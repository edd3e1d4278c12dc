/*
 * A Windows Forms menu item that keeps the IField given at construction, so code handling the item
 * can read that field back.
 */
using System.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Application
{
	/// <summary>
	/// Summary description for QuickAttributeSelectionMenuItem.
	/// </summary>
	public class QuickAttributeSelectionMenuItem: MenuItem
	{
		public QuickAttributeSelectionMenuItem(string text, IField field):
		base(text)
		{
			m_Field = field;
		}

		public IField Field { get { return m_Field; } }

		private IField m_Field;

	}
}
