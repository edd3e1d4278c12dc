using System;
using Syrofen.Support.Support;

using Syrofen.Domain;

namespace Syrofen.Framework.Windows.Forms.Application
{
	public delegate void QuickAttributeSelectionEndedEventHandler(object sender, QuickAttributeSelectionEventArgs e);

	public delegate void QuickAttributeSelectionFlyoutMenuBuiltEventHandler(object sender, QuickAttributeSelectionFlyoutMenuBuiltEventArgs e);

	/// <summary>
	/// The field picked from the quick attribute menu and the text of its menu item.
	/// </summary>
	public class QuickAttributeSelectionEventArgs : EventArgs
	{
		private readonly IField m_field;
		private readonly string m_text;

		public QuickAttributeSelectionEventArgs(IField afield, string atext)
		{
			m_field = afield;
			m_text = atext;
		}

		public IField Field
		{
			get { return m_field; }
		}

		public string Text
		{
			get { return m_text; }
		}
	}
}
