/*
 * Provides static helpers for Windows Forms control trees and for a few native ListView calls. The
 * recursive helpers (clearing, enabling, name lookup, name dumping and generic traversal) walk a
 * container's Controls collection depth first, and each visits a control before its children. Two
 * text-insertion routines put a string at the caret of a TextBox and pad it with spaces so it does
 * not run into neighbouring words; one of them reads a static AddSpace flag, which its
 * four-argument overload sets for the length of one call. The ListView helpers send LVM messages
 * through SendMessage to read group rectangles and to turn on double buffering, and reflection
 * reaches non-public members of Control and ListViewGroup.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Diagnostics;

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Framework.Windows.Forms.Library
{
	using Support = Syrofen.Support;
    /// <summary>
    /// Control/User Interface help functions.
    /// </summary>
    public sealed class ControlLibrary
    {
        /// <summary>
        /// Flag passed inside the rectangle sent with LVM_GETGROUPRECT, asking for the group's
        /// header area rather than the whole group.
        /// </summary>
        public const Int32 LVGGR_HEADER = 1;

        /// <summary>
        /// The RECT is passed by reference so the window can read the request from it and also
        /// write the result back into it; GetGroupRect depends on this two-way use.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage( IntPtr hWnd, Int32 uMsg,
           IntPtr wParam, ref RECT lParam);

        /// <summary>
        /// ListView message codes are offsets from LVM_FIRST; only the extended-style get/set pair
        /// and the group-rectangle query are used here.
        /// </summary>
        public enum LVM : Int32
        {
            LVM_FIRST = 0x1000,
            LVM_SETEXTENDEDLISTVIEWSTYLE = (LVM_FIRST + 54),
            LVM_GETEXTENDEDLISTVIEWSTYLE = (LVM_FIRST + 55),
            LVM_GETGROUPRECT = (LVM_FIRST + 98),
        }

        /// <summary>
        /// Extended ListView style bits; each value is a single bit, so they can be combined with |
        /// and tested with &amp;. EnableDoubleBuffering ORs two of them into the current style.
        /// </summary>
        public enum LVS_EX : Int32
        {
            LVS_EX_GRIDLINES = 0x00000001,
            LVS_EX_SUBITEMIMAGES = 0x00000002,
            LVS_EX_CHECKBOXES = 0x00000004,
            LVS_EX_TRACKSELECT = 0x00000008,
            LVS_EX_HEADERDRAGDROP = 0x00000010,
            LVS_EX_FULLROWSELECT = 0x00000020,      // applies to report mode only
            LVS_EX_ONECLICKACTIVATE = 0x00000040,
            LVS_EX_TWOCLICKACTIVATE = 0x00000080,
            LVS_EX_FLATSB = 0x00000100,
            LVS_EX_REGIONAL = 0x00000200,
            LVS_EX_INFOTIP = 0x00000400,            // listview does InfoTips for you
            LVS_EX_UNDERLINEHOT = 0x00000800,
            LVS_EX_UNDERLINECOLD = 0x00001000,
            LVS_EX_MULTIWORKAREAS = 0x00002000,
            LVS_EX_LABELTIP = 0x00004000,           // listview unfolds partly hidden labels if it does not have infotip text
            LVS_EX_BORDERSELECT = 0x00008000,       // border selection style instead of highlight
            LVS_EX_DOUBLEBUFFER = 0x00010000,
            LVS_EX_HIDELABELS = 0x00020000,
            LVS_EX_SINGLEROW = 0x00040000,
            LVS_EX_SNAPTOGRID = 0x00080000,         // Icons automatically snap to grid.
            LVS_EX_SIMPLESELECT = 0x00100000,       // Also changes overlay rendering to top right for icon mode.
        }
    
        // Hide the constructor as this is a static class.
        private ControlLibrary()
        {}
		
        /// <summary>
        /// A control found in the exclude table is not cleared, but its children are still visited
        /// and cleared unless they are in the table too. Contains checks the table's keys, so
        /// excluded controls must be stored as keys.
        /// </summary>
        public static void ClearControlRecursive(Control acontrolContainer, Hashtable atableExcludeList)
        {
            if (! atableExcludeList.Contains(acontrolContainer))
            {
                ClearControl(acontrolContainer);
            }
            foreach (Control lcontrol in acontrolContainer.Controls)
            {
                ClearControlRecursive(lcontrol, atableExcludeList);
            }
        }
		
        public static void ClearControlRecursive(Control acontrolContainer)
        {
            ClearControl(acontrolContainer);
            foreach (Control lcontrol in acontrolContainer.Controls)
            {
                ClearControlRecursive(lcontrol);
            }
        }

        public static void ClearControl(Control acontrol)
        {
            // Bindings and Tag are reset for every control, and then type-specific resets follow.
            // The type checks are independent ifs, so a control that matches more than one type
            // gets each matching reset.
            acontrol.DataBindings.Clear();
            acontrol.Tag = null;

            if (acontrol is ComboBox)
            {
                ComboBox lcombo = (ComboBox) acontrol;
                lcombo.DisplayMember = lcombo.ValueMember = String.Empty;
                lcombo.DataSource = null;
            }
            if (acontrol is TextBox)
            {
                ((TextBox) acontrol).Text = String.Empty;
            }
            if (acontrol is DataGrid)
            {
                ((DataGrid) acontrol).DataSource = null;
                ((DataGrid) acontrol).TableStyles.Clear();
            }
            if (acontrol is ListBox)
            {
                ((ListBox) acontrol).Items.Clear();
            }

        }
		
        /// <summary>
        /// Defaults to searching direct children only, with exact name matching.
        /// </summary>
        public static Control ControlNamed(Control acontrolContainer, string astring)
        {
            return ControlNamed(acontrolContainer, astring, false);
        }

        public static Control ControlNamed(Control acontrolContainer, string astring, bool aboolRecurse)
        {
            return ControlNamed(acontrolContainer, astring, aboolRecurse, false);
        }
		
        /// <summary>
        /// For each child in collection order, its own name is tested first; when recursing, its
        /// whole subtree is then searched before the next sibling, so the first match in
        /// depth-first order wins. With aboolSuffix, any name ending in astring matches, so
        /// "gridOrders" matches "Orders". The container's own name is never tested, and null comes
        /// back when nothing matches.
        /// </summary>
        public static Control ControlNamed(Control acontrolContainer, string astring, bool aboolRecurse, bool aboolSuffix)
        {
            foreach (Control lcontrol in acontrolContainer.Controls)
            {

                if (aboolSuffix)
                {
                    if (lcontrol.Name.EndsWith(astring))
                    {
                        return lcontrol;
                    }
                }
                else
                {
                    if (lcontrol.Name.Equals(astring))
                    {
                        return lcontrol;
                    }
                }
				
                if (aboolRecurse)
                {
                    Control ltemp;
                    if ((ltemp = ControlNamed(lcontrol, astring, true, aboolSuffix)) != null)
                    {
                        return ltemp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Writes the container's name, then the names of its direct children indented by a tab,
        /// then repeats this for each child that has children of its own, so leaf controls appear
        /// only in their parent's list.
        /// </summary>
        public static void DumpControlNames(Control acontrolContainer)
        {
            Trace.WriteLine(acontrolContainer.Name + ":");
            foreach (Control lcontrol in acontrolContainer.Controls)
            {
                Trace.WriteLine("\t" + lcontrol.Name);
            }

            foreach (Control lcontrol in acontrolContainer.Controls)
            {
                if (lcontrol.Controls.Count > 0)
                {
                    DumpControlNames(lcontrol);
                }
            }
        }

        public static void EnableAllControls(Control acontrolContainer, bool aboolEnable)
        {
            EnableAllControls(acontrolContainer, aboolEnable, true);
        }

        /// <summary>
        /// aboolincludeContainer affects only the top control; the recursive calls always pass
        /// true, so every descendant receives aboolEnable.
        /// </summary>
        public static void EnableAllControls(Control acontrolContainer, bool aboolEnable, bool aboolincludeContainer)
        {
            if (aboolincludeContainer)
            {
                acontrolContainer.Enabled = aboolEnable;
            }
            foreach (Control lcontrol in acontrolContainer.Controls)
            {
                EnableAllControls(lcontrol, aboolEnable, true);
            }
        }

        /// <summary>
        /// Uses the base SyrofenFormModel type and no constructor arguments.
        /// </summary>
        public static SyrofenFormModel NewSyrofenFormModel(string astringName, Control acontrol)
        {
            return NewSyrofenFormModel(astringName, acontrol, typeof(SyrofenFormModel), new object[0]);
        }

        /// <summary>
        /// Walks up the parent chain to the nearest SyrofenForm; returns null if the control is not
        /// on one.
        /// </summary>
        public static SyrofenFormModel NewSyrofenFormModel(string astringName, Control acontrol, Type atypeFormModel, params object[] aarrayArgs)
        {
            // The loop has an empty body: its header alone climbs the Parent links until it
            // reaches a SyrofenForm or the top of the chain.
            for (; acontrol != null  && ! (acontrol is SyrofenForm); acontrol = acontrol.Parent)
            {
            }
            if (acontrol != null)
            {
                return ((SyrofenForm) acontrol).NewFormModel(astringName, atypeFormModel, aarrayArgs);
            }
            return null;
        }

        /// <summary>
        /// Pre-order walk that stops and returns true as soon as the delegate returns true for any
        /// control. It returns false only after the delegate has returned false for the container
        /// and for every descendant. aoContext is passed unchanged to each call.
        /// </summary>
        public static bool TraverseControls(Control acontrolContainer, ControlTraversalDelegate adelegate, Object aoContext)
        {	
            if (adelegate(acontrolContainer, aoContext))
            {
                return true;
            }
            foreach (Control lcontrol in acontrolContainer.Controls)
            {
                if (TraverseControls(lcontrol, adelegate, aoContext))
                {
                    return true;
                }
            }
			
            return false;
        }

        // Add string startegically wherever the cursor has been placed
        // Id overloaded later to add param for whether or not text will 
        // be empty-spaced into the ducument
        public static void AddStringToTextBox(TextBox textBox, String astringToAppend, 
            bool focus, bool addSpace)
        {
            // AddSpace is static shared state read by the three-argument overload. It is set for
            // this call and then set back to true, the default, rather than to whatever value it
            // held before.
            AddSpace = addSpace;
            AddStringToTextBox(textBox, astringToAppend, focus);
            AddSpace = true;
        }

        // Add string startegically wherever the cursor has been placed
        // Default is to add an empty space before and after.
        public static void AddStringToTextBox(TextBox textBox, String astringToAppend, bool focus)
        {
            // When the selection is shorter than two characters, padding is added as follows. At
            // the start of non-empty text that does not begin with a space, a space goes after the
            // string. In the middle of the text, a space goes after and/or before it next to
            // non-space characters. At the end of text that does not end in a space, a space goes
            // before it. For example, "ab cd" with the caret at 1 and "X" gives " X ", so the text
            // becomes "a X b cd" and the caret moves to 4.
            int CursorIndex = textBox.SelectionStart;

            if(textBox.SelectionLength < 2)
            {
                if (CursorIndex == 0 && textBox.TextLength > 0 &&
                    !textBox.Text.StartsWith(" ") && AddSpace)
                {
                    astringToAppend += " ";
                }
                if (CursorIndex != 0 && CursorIndex != textBox.TextLength)
                {
                    if (textBox.Text.Substring(CursorIndex, 1) != " " && AddSpace)
                    {
                        astringToAppend += " ";
                    }

                    if (textBox.Text.Substring(CursorIndex - 1, 1) != " " && AddSpace)
                    {
                        astringToAppend = " " + astringToAppend;
                    }
                }
                if (CursorIndex == textBox.TextLength && textBox.TextLength > 0 
                    && !textBox.Text.EndsWith(" ") && AddSpace)
                {
                    astringToAppend = " " + astringToAppend;
                }
            }
            else
            {
                // A selection of two or more characters is deleted and replaced by the string with
                // no padding; the caret index was read before the removal, so the insertion lands
                // where the selection began.
                textBox.Text = textBox.Text.Remove(textBox.SelectionStart, 
                    textBox.SelectionLength);
            }

            textBox.Text = textBox.Text.Insert(CursorIndex, astringToAppend);
            // The caret is placed just after the inserted text, including any padding.
            CursorIndex += astringToAppend.Length;

            textBox.SelectionStart = CursorIndex;
            textBox.SelectionLength = 0;

            if (focus)
                textBox.Focus();
        }

        /// <summary>
        /// Defaults to true, so the three-argument overload pads unless the four-argument overload
        /// has switched padding off for its own call.
        /// </summary>
        private static bool m_AddSpace = true;
        private static bool AddSpace
        {
            get{ return m_AddSpace; }
            set{ m_AddSpace = value; }
        }

        /// <summary>
        /// ListViewGroup keeps its ID in a non-public instance property, so the value is read by
        /// reflection; -1 is returned when that value is not an int.
        /// </summary>
        private static int GetGroupID(ListViewGroup lvgroup)
        {
            PropertyInfo pi = typeof(ListViewGroup).GetProperty("ID", BindingFlags.NonPublic | BindingFlags.Instance);
            object o = pi.GetValue(lvgroup, null);
            if(o is int)
            {
                return (int)o;
            }
            return -1;
        }

        public static Rectangle GetGroupRect(ListView listview, ListViewGroup lvgroup)
        {
            int groupId = GetGroupID(lvgroup);
            // LVM_GETGROUPRECT reads the rectangle's top field as the flag that chooses which part
            // of the group to measure; here LVGGR_HEADER selects the header, and the other fields
            // start at zero.
            RECT rect = new RECT(0, LVGGR_HEADER, 0, 0);
            SendMessage(listview.Handle, (Int32)ControlLibrary.LVM.LVM_GETGROUPRECT, new IntPtr(groupId), ref rect);
            // The RECT filled in by the window is turned into a Rectangle through its Location and
            // Size.
            return new Rectangle(rect.Location, rect.Size);
        }

        /// <summary>
        /// Set Double Buffering for a Control.
        /// </summary>
        /// <param name="control">The control for which we enable double-buffering.</param>
        /// <param name="value">True to enable double buffering, false otherwise.</param>
        public static void SetDoubleBuffering(Control control, bool value) 
        {
            // DoubleBuffered is a protected property of Control, so it is set through reflection
            // with NonPublic | Instance binding flags; this works for any Control subclass.
            PropertyInfo pi = typeof(Control).GetProperty("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.Instance);
            pi.SetValue(control, value, null);
        }

        /// <summary>
        /// Enables doublebuffering for ListView control
        /// </summary>
        /// <param name="handle">The listview handle</param>
        public static void EnableDoubleBuffering(IntPtr handle)
        {
            // Any exception from the native calls is swallowed, and the method returns without
            // reporting it.
            try
            {
                // The current extended style is read first and the new bits are ORed in, so styles
                // already set on the ListView are kept when the value is written back.
                LVS_EX dwStyle =
                    (LVS_EX)(int)Support.Win32Api.User32Dll.SendMessage(handle,
                    (uint)LVM.LVM_GETEXTENDEDLISTVIEWSTYLE, IntPtr.Zero, 0);
                dwStyle |=
                    ControlLibrary.LVS_EX.LVS_EX_DOUBLEBUFFER |
                    ControlLibrary.LVS_EX.LVS_EX_BORDERSELECT;
                Support.Win32Api.User32Dll.SendMessage(handle,
                    (uint)LVM.LVM_SETEXTENDEDLISTVIEWSTYLE, IntPtr.Zero, (int)dwStyle);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Uses the same padding rules as AddStringToTextBox, but it always pads and always focuses
        /// the box. It returns true only when a space was appended after the string (the
        /// start-of-text or mid-text cases); a leading space alone, or a replaced selection, gives
        /// false.
        /// </summary>
        public static bool AddString(TextBox textBox, String stringToAppend)
        {
            int CursorIndex = textBox.SelectionStart;
            bool addedspace = false;

            if(textBox.SelectionLength < 2)
            {
                if (CursorIndex == 0 && textBox.TextLength > 0 &&
                    !textBox.Text.StartsWith(" "))
                {
                    stringToAppend += " ";
                    addedspace = true;
                }
                if (CursorIndex != 0 && CursorIndex != textBox.TextLength)
                {
                    if (textBox.Text.Substring(CursorIndex, 1) != " ")
                    {
                        stringToAppend += " ";
                        addedspace = true;
                    }

                    if (textBox.Text.Substring(CursorIndex - 1, 1) != " ")
                    {
                        stringToAppend = " " + stringToAppend;
                    }
                }
                if (CursorIndex == textBox.TextLength && textBox.TextLength > 0 
                    && !textBox.Text.EndsWith(" "))
                {
                    stringToAppend = " " + stringToAppend;
                }
            }
            else
            {
                textBox.Text = textBox.Text.Remove(textBox.SelectionStart, 
                    textBox.SelectionLength);
            }

            textBox.Text = textBox.Text.Insert(CursorIndex, stringToAppend);
            CursorIndex += stringToAppend.Length;

            textBox.SelectionStart = CursorIndex;
            textBox.SelectionLength = 0;
            textBox.Focus();
            return addedspace;
        }
    } 
}
