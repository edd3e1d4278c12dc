/*
 * Defines a WinForms MenuItem subclass with no members of its own; each of its six constructors
 * passes its arguments straight to the matching base constructor.
 */
using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Components
{
	public class TaggedMenuItem : MenuItem
	{
		#region Constructors
		public TaggedMenuItem()
			: base()
		{ }
		public TaggedMenuItem(string text) :
			base(text)
		{ }

		public TaggedMenuItem(string text, EventHandler onClick)
			: base(text, onClick)
		{ }

		public TaggedMenuItem(string text, MenuItem[] items)
			: base(text, items)
		{ }

		public TaggedMenuItem(string text, EventHandler onClick, Shortcut shortcut)
			: base(text, onClick, shortcut)
		{ }

		/// <summary>
		/// The full overload hands merge type, merge order, shortcut, text, handlers and child
		/// items to the base in the same order; none are checked or stored here.
		/// </summary>
		public TaggedMenuItem(MenuMerge mergeType, int mergeOrder, Shortcut shortcut, string text, EventHandler onClick, EventHandler onPopup, EventHandler onSelect, MenuItem[] items)
			: base(mergeType, mergeOrder, shortcut, text, onClick, onPopup, onSelect, items)
		{ }
		#endregion
	}
}
