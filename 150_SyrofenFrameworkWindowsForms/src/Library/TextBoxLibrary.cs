using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Library
{
    public class TextBoxLibrary
    {
        /// <summary>
        /// Win32 edit control message that sets tab stops in dialog units.
        /// </summary>
        private const int EM_SETTABSTOPS = 0x00CB;

        [DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern System.IntPtr SendMessage(System.IntPtr h, int msg, int wParam, int[] lParam);

        public TextBoxLibrary()
        { }

        ///<summary>Sets the tab stops.</summary>
        ///<param name="textbox">The textbox.</param>
        ///<param name="tabstopsInDialogUnits">The tabstops in dialog units (4 = 4 spaces).</param>
        public static bool SetTabStops(TextBox textbox, int[] tabstopsInDialogUnits)
        {
            // wParam is the count of entries in the array; an empty array resets to the control's
            // default tab spacing. A nonzero return means every stop was set. Reading Handle
            // creates the control's window if it doesn't exist yet.
            return SendMessage(textbox.Handle, EM_SETTABSTOPS, tabstopsInDialogUnits.Length, tabstopsInDialogUnits).ToInt32() != 0;
        }

        ///<summary>Sets the tab stope.</summary>
        ///<param name="textbox">The textbox.</param>
        ///<param name="tabSizeInDialogUnits">The tab size in dialog units (4).</param>
        public static bool SetTabStope(TextBox textbox, int tabSizeInDialogUnits)
        {
            // A single entry sets an even tab every tabSizeInDialogUnits; for example, 16 places a
            // stop every 16 units.
            return SendMessage(textbox.Handle, EM_SETTABSTOPS, 1, new int[] { tabSizeInDialogUnits }).ToInt32() != 0;
        }
    }
}
