using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// Grid column of text cells with a "..." button that runs ButtonClickHandler, the column's
	/// extra edit command. With textReadOnly the text can only be changed through the button
	/// (collection columns).
	/// </summary>
	public class DataGridViewTextButtonColumn : DataGridViewColumn
	{
		public DataGridViewTextButtonColumn(bool textReadOnly)
			: base(new DataGridViewTextButtonCell())
		{
			TextReadOnly = textReadOnly;
		}

		public bool TextReadOnly { get; set; }

		public EventHandler<TextButton.TextButtonEventArgs> ButtonClickHandler { get; set; }
	}
}
