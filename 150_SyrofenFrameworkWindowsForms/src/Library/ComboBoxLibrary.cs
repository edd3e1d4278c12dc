using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Windows.Forms.Library
{
	public sealed class ComboBoxLibrary
	{
		private ComboBoxLibrary()
		{}

		/// <summary>
		/// Measures the text each item shows in the list, so a DisplayMember or format applies
		/// rather than the raw object.
		/// </summary>
		public static void UpdateDropDownWidth(ComboBox comboBox) {
            IList items = comboBox.Items;

            string[] temp = new string[items.Count];
            for (int i = 0; i < items.Count; i++) {
                temp[i] = comboBox.GetItemText(items[i]);
            }
			UpdateDropDownWidth(comboBox, temp);
        }

		/// <summary>
		/// Assumes every choice is a DictionaryEntryEx and measures its key; any other element type
		/// throws an invalid cast.
		/// </summary>
		public static void UpdateDropDownWidth(ComboBox comboBox, IChoiceFieldDefinition cfd) {

			string[] temp = new string[cfd.Choices.Count];
			for (int i = 0; i < cfd.Choices.Count; i++) {
				temp[i] = ((DictionaryEntryEx)cfd.Choices[i]).Key.ToString();
			}
			UpdateDropDownWidth(comboBox, temp);
		}
		
		/// <summary>
		/// The drop-down never gets narrower than the combo box itself and never wider than the
		/// screen's working area.
		/// </summary>
		public static void UpdateDropDownWidth ( ComboBox comboBox, string[] items) {
			Point pt	= comboBox.PointToScreen ( new Point(0,0) );

			System.Drawing.Graphics graphics	= comboBox.CreateGraphics();
			float dropdown=0;

			// Find the minimum size required to display the largest item
			// Use Max Method of the Math class.
			for ( int i1 = 0 ; i1 < items.Length ; i1 ++)
			{
				dropdown = Math.Max(dropdown,
					graphics.MeasureString(items[i1], comboBox.Font).Width);
		
			} 
			// Adds a small fixed margin so the longest entry is not clipped at the edge of the
			// list.
			dropdown=dropdown+5;

			// A scroll bar appears only when there are more items than MaxDropDownItems, so only
			// then is its width added.
			int scrollBarWidth = comboBox.Items.Count > comboBox.MaxDropDownItems 
                    ? SystemInformation.VerticalScrollBarWidth : 0;

			// The width has to be an integer, therefore rounding off the value and typecasting to integer
			int iWidth =(int) decimal.Round((decimal)dropdown,0) + scrollBarWidth;

			// Space left between the combo's left edge and the right edge of the working area; for
			// example a width of 1920 with X at 1700 leaves 220 pixels.
			int iWidthFromScreenLeft = Screen.GetWorkingArea(comboBox).Width - pt.X;

			// The WorkingArea Property Returns zero if the user moves the separator in the Main
			// Form window to far right - which moves the ComboBox control to the last column
			// of the grid. In such a case the pt.X > WorkingArea.Width - Hence the width will try to
			// go negative and all this aligns all names on the left side of the combobox.

			if(iWidthFromScreenLeft <= 0)
			{
				iWidthFromScreenLeft = Screen.GetWorkingArea(comboBox).Width;
			}

			if ( iWidth > iWidthFromScreenLeft ) 
			{
				iWidth = iWidthFromScreenLeft;
			}
			if ( iWidth > comboBox.Width ) 
			{
				comboBox.DropDownWidth=iWidth;
			} 
			else 
			{
				comboBox.DropDownWidth=comboBox.Width;
			}

			// Releases the Graphics from CreateGraphics; an exception while measuring skips this
			// line.
			graphics.Dispose();
		} 
	}
}
