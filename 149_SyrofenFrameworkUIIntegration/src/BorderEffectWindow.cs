/*
 * Keeps a borderless, frameless helper window around a parent form, a little larger than it, so
 * that the helper's resizable frame lets the user resize the parent. The constructor subscribes to
 * the parent's events. Load, Move and Activated place the helper around the parent and just behind
 * it in z-order, and closing the parent closes the helper. When the user resizes the helper, its
 * Resize handler copies the new bounds, inset by the border width, back onto the parent. WndProc
 * reports the helper's edges as hit-test zones, refuses mouse activation and suppresses default
 * frame drawing, so the parent stays the active window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Syrofen.Framework.UI.Integration
{
    public class BorderEffectWindow : Form
    {
        /// <summary>
        /// Win32 window-style bits, message codes and flags under their Windows SDK names, handled
        /// in the constructor, WndProc and SetWindowPos.
        /// </summary>
        private const int WS_EX_TOOLWINDOW = 0x80;
        private const int WS_SIZEBOX = 0x40000;
        private const int WM_MOUSEACTIVATE = 0x21;
        private const int MA_NOACTIVATE = 3;
        private const int WM_EXITSIZEMOVE = 0x232;
        private const int WM_NCHITTEST = 0x84;
        private const int WM_NCCALCSIZE = 0x83;
        private const int WM_NCPAINT = 0x85;
        private const int WM_NCACTIVATE = 0x86;
        private const int SWP_NOACTIVATE = 0x10;

        /// <summary>
        /// ParentForm must be set before the other steps, because InitializeDimensions and
        /// InitializeEvents read it. Reading Handle creates the native window so the styles can be
        /// added. The tool-window style keeps the helper out of the taskbar and Alt+Tab, and the
        /// size-box style gives it a sizing frame.
        /// </summary>
        public BorderEffectWindow(Form parentForm)
        {
            ParentForm = parentForm;

            InitializeComponent();
            InitializeDimensions();
            InitializeEvents();
            
            WindowLibrary.AddExtendedWindowStyle(Handle, WS_EX_TOOLWINDOW);
            WindowLibrary.AddWindowStyle(Handle, WS_SIZEBOX);

            MakeTransparent();
            
            Show();
        }
        
        private void ParentForm_Load(object sender, EventArgs e)
        {
            UpdateBorderEffectWindowPosition();
        }
        
        private void ParentForm_Move(object sender, EventArgs e)
        {
            // While the parent is maximized the helper is left where it is rather than following
            // it.
            if (ParentForm.WindowState != FormWindowState.Maximized)
            {
                UpdateBorderEffectWindowPosition();
            }   
        }

        private void ParentForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Close();
        }
        
        private void ParentForm_Activated(object sender, EventArgs e)
        {
            UpdateBorderEffectWindowPosition();   
        }
        
        /// <summary>
        /// Runs when the user drags the helper's sizing frame. Moving the parent here can raise its
        /// Move event, which places the helper around the parent again.
        /// </summary>
        private void BorderEffectWindow_Resize(object sender, EventArgs e)
        {
            UpdateParentFormWindowPosition();
        }
        
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // Clicking the helper does not activate it, so focus stays on the parent.
                case WM_MOUSEACTIVATE:
                    m.Result = new IntPtr(MA_NOACTIVATE);
                    return;

                // After a drag-resize ends, activation goes back to the parent, then the message
                // falls through to the base handler.
                case WM_EXITSIZEMOVE:
                    ParentForm.Activate();
                    break;
                    
                // The edge zone under the cursor is turned into a hit-test code by WindowLibrary,
                // so the system offers resizing from the helper's edges.
                case WM_NCHITTEST:
                    m.Result = new IntPtr(WindowLibrary.GetNonClientHitTestConstant(GetMouseNonClientAreaPosition()));
                    return;
                
                // The NCCALCSIZE_PARAMS block is read and written back unchanged, so the proposed
                // rectangle stays the client area and no room is reserved for a standard frame.
                case WM_NCCALCSIZE:
                    if (m.WParam != IntPtr.Zero)
                    {
                        Marshal.StructureToPtr((NCCALCSIZE_PARAMS)Marshal.PtrToStructure(m.LParam, typeof(NCCALCSIZE_PARAMS)), m.LParam, false);
                    }

                    m.Result = new IntPtr(1);
                    return;

                // Swallowing the message stops the default non-client frame from being painted.
                case WM_NCPAINT:
                    m.Result = new IntPtr(0);
                    return;

                // Outside the minimized state this answers the activation change without the
                // default frame repaint; when minimized, the base handler processes it.
                case WM_NCACTIVATE:
                    if (WindowState != FormWindowState.Minimized)
                    {
                        m.Result = new IntPtr(1);
                        return;
                    }
                    break;
            }  
            
            base.WndProc(ref m);
        }
        
        /// <summary>
        /// Sets provisional bounds only; the parent's Load handler replaces them. With a border of
        /// 8 and the parent at (100,100) sized 800x600, this gives (108,108) 808x608, which Load
        /// then changes to (92,92) 816x616.
        /// </summary>
        private void InitializeDimensions()
        {
            SetBounds(
                ParentForm.Left + EnvironmentLibrary.NonClientAreaBorderWidth,
                ParentForm.Top + EnvironmentLibrary.NonClientAreaBorderWidth, 
                ParentForm.Width + EnvironmentLibrary.NonClientAreaBorderWidth,
                ParentForm.Height + EnvironmentLibrary.NonClientAreaBorderWidth,
                BoundsSpecified.All);
        }

        /// <summary>
        /// With ribbon debugging enabled, the helper keeps the designer's green background and
        /// stays visible.
        /// </summary>
        private void MakeTransparent()
        {
            if (RibbonExternalConfiguration.Instance.RibbonDebuggingEnabled)
            {
                return;
            }

            BackColor = Color.Black;
            WindowLibrary.MakeWindowTransparent(Handle, false);
        }

        private void InitializeEvents()
        {
            ParentForm.Load += new EventHandler(ParentForm_Load);
            ParentForm.Move += new EventHandler(ParentForm_Move);
            ParentForm.FormClosed += new FormClosedEventHandler(ParentForm_FormClosed);
            ParentForm.Activated += new EventHandler(ParentForm_Activated);
            Resize += new EventHandler(BorderEffectWindow_Resize);
        }

        /// <summary>
        /// Either window may already be disposed when a parent event fires. Passing the parent's
        /// handle as the insert-after window puts the helper directly below the parent in z-order,
        /// and SWP_NOACTIVATE keeps it from taking activation. The helper extends one border width
        /// past the parent on every side.
        /// </summary>
        private void UpdateBorderEffectWindowPosition()
        {
            if (IsDisposed || ParentForm.IsDisposed)
            {
                return;
            }

            Syrofen.Support.Win32Api.User32Dll.SetWindowPos(
                Handle, 
                ParentForm.Handle, 
                ParentForm.Left - EnvironmentLibrary.NonClientAreaBorderWidth, 
                ParentForm.Top - EnvironmentLibrary.NonClientAreaBorderWidth,
                ParentForm.Width + 2 * EnvironmentLibrary.NonClientAreaBorderWidth, 
                ParentForm.Height + 2 * EnvironmentLibrary.NonClientAreaBorderWidth,
                SWP_NOACTIVATE);
        }
        
        /// <summary>
        /// This is the inverse of UpdateBorderEffectWindowPosition. With a border of 8 and the
        /// helper at (92,92) sized 816x616, the parent becomes (100,100) 800x600. When the helper
        /// spans the working area's full height, there is no vertical inset: a helper at (92,0)
        /// sized 816x1040 gives the parent (100,0) 800x1040.
        /// </summary>
        private void UpdateParentFormWindowPosition()
        {
            var isFormVerticallySnapped = GetIsFormVerticallySnapped(this);

            ParentForm.SetBounds(
                Left + EnvironmentLibrary.NonClientAreaBorderWidth,
                Top + (isFormVerticallySnapped ? 0 : EnvironmentLibrary.NonClientAreaBorderWidth), 
                Width - 2 * EnvironmentLibrary.NonClientAreaBorderWidth,
                Height - (isFormVerticallySnapped ? 0 : 2 * EnvironmentLibrary.NonClientAreaBorderWidth), 
                BoundsSpecified.All);
        }

        /// <summary>
        /// True only when the top and bottom edges both lie exactly on the working area's edges.
        /// </summary>
        private bool GetIsFormVerticallySnapped(Form form)
        {
            if (GetIsFormTopEdgeSnapped(form) && GetIsFormBottomEdgeSnapped(form))
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// True as soon as any one of the four edges matches; the checks run top, right, left,
        /// bottom.
        /// </summary>
        private bool GetIsAnyFormEdgeSnapped(Form form)
        {
            if (GetIsFormTopEdgeSnapped(form))
            {
                return true;
            }
            
            if (GetIsFormRightEdgeSnapped(form))
            {
                return true;
            }

            if (GetIsFormLeftEdgeSnapped(form))
            {
                return true;
            }

            if (GetIsFormBottomEdgeSnapped(form))
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Each edge test needs exact equality with the working area of the screen that
        /// Screen.FromControl picks for the form; being one pixel off counts as not snapped.
        /// </summary>
        private bool GetIsFormTopEdgeSnapped(Form form)
        {
            var screen = Screen.FromControl(form);
            return (form.Top == screen.WorkingArea.Top);
        }
        
        private bool GetIsFormRightEdgeSnapped(Form form)
        {
            var screen = Screen.FromControl(form);
            return (form.Right == screen.WorkingArea.Right);
        }
        
        private bool GetIsFormLeftEdgeSnapped(Form form)
        {
            var screen = Screen.FromControl(form);
            return (form.Left == screen.WorkingArea.Left);
        }
        
        private bool GetIsFormBottomEdgeSnapped(Form form)
        {
            var screen = Screen.FromControl(form);
            return (form.Bottom == screen.WorkingArea.Bottom);
        }

        /// <summary>
        /// The point is in the helper's client coordinates. Corners are tested before single edges,
        /// so a point inside two strips gets the diagonal zone; with a border of 8, the point (3,3)
        /// gives TopLeft.
        /// </summary>
        private MouseNonClientAreaPosition GetMouseNonClientAreaPosition()
        {
            var point = WindowLibrary.GetClientCursorPosition(this);
            
            if (GetIsTopBorder(point) && GetIsLeftBorder(point))
            {
                return MouseNonClientAreaPosition.TopLeft;   
            }
            
            if (GetIsTopBorder(point) && GetIsRightBorder(point))
            {
                return MouseNonClientAreaPosition.TopRight;   
            }
            
            if (GetIsBottomBorder(point) && GetIsLeftBorder(point))
            {
                return MouseNonClientAreaPosition.BottomLeft;   
            }
            
            if (GetIsBottomBorder(point) && GetIsRightBorder(point))
            {
                return MouseNonClientAreaPosition.BottomRight;   
            }
            
            if (GetIsTopBorder(point))
            {
                return MouseNonClientAreaPosition.Top;   
            }
            
            if (GetIsLeftBorder(point))
            {
                return MouseNonClientAreaPosition.Left;   
            }
            
            if (GetIsRightBorder(point))
            {
                return MouseNonClientAreaPosition.Right;   
            }
            
            if (GetIsBottomBorder(point))
            {
                return MouseNonClientAreaPosition.Bottom;
            }

            return MouseNonClientAreaPosition.None;
        }
        
        private bool GetIsTopBorder(Point borderEffectWindowPosition)
        {
            return (borderEffectWindowPosition.Y <= EnvironmentLibrary.NonClientAreaBorderWidth);
        }

        /// <summary>
        /// The bottom and right strips are measured against the parent's size, not the helper's.
        /// With a border of 8 and a parent height of 600, Y of 592 or more counts as the bottom
        /// strip.
        /// </summary>
        private bool GetIsBottomBorder(Point borderEffectWindowPosition)
        {
            return (borderEffectWindowPosition.Y >= ParentForm.Height - EnvironmentLibrary.NonClientAreaBorderWidth);
        }

        private bool GetIsLeftBorder(Point borderEffectWindowPosition)
        {
            return (borderEffectWindowPosition.X <= EnvironmentLibrary.NonClientAreaBorderWidth);
        }
        
        private bool GetIsRightBorder(Point borderEffectWindowPosition)
        {
            return (borderEffectWindowPosition.X >= ParentForm.Width - EnvironmentLibrary.NonClientAreaBorderWidth);
        }
        
        /// <summary>
        /// Set once in the constructor, and read by every handler and positioning method.
        /// </summary>
        private Form ParentForm { get; set; }

        #region Windows Forms Designer generated code

        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        ///   Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();

            // BorderEffectWindow
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(128, 255, 128);
            ClientSize = new Size(284, 262);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.None;
            Name = "BorderEffectWindow";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "BorderEffectWindow";
            
            ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components;
    }
}
