using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Syrofen.Support.Win32Api;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// Gives a borderless main window that hosts the ribbon its window frame: the application
    /// icon (system menu) and the minimize, maximize/restore and close buttons over the ribbon's
    /// title bar, moving the window by its title bar, the sizing border window around it, the
    /// active and inactive colours, and a maximized size that keeps the task bar free. It also
    /// tells the ribbon host when the window has loaded, so the saved ribbon settings are applied.
    /// </summary>
    public class RibbonParentFormExtender : NativeWindow, ITitleBarColorInformation, ISystemMenuOpener, IQueryIsMaximized
    {
        private const double TITLE_BAR_BUTTON_SIZE_FACTOR = 0.7;
        private const int WM_NCLBUTTONDOWN = 0x00A1;

        private readonly TitleBarMinimizeButton m_minimizeButton;
        private readonly TitleBarMaximizeRestoreButton m_maximizeRestoreButton;
        private readonly TitleBarCloseButton m_closeButton;
        private readonly ApplicationIcon m_applicationIcon;
        private BorderEffectWindow m_borderEffectWindow;

        public RibbonParentFormExtender(Form parentForm, TelerikWPFRibbonHost ribbonHost, Image applicationIcon)
        {
            ParentForm = parentForm;
            RibbonHost = ribbonHost;
            IsActive = true;

            m_minimizeButton = new TitleBarMinimizeButton(MinimizeButton_Click, this, RibbonHost.ToolTip, TITLE_BAR_BUTTON_SIZE_FACTOR);
            m_maximizeRestoreButton = new TitleBarMaximizeRestoreButton(MaximizeRestoreButton_Click, this, RibbonHost.ToolTip, TITLE_BAR_BUTTON_SIZE_FACTOR, this);
            m_closeButton = new TitleBarCloseButton(CloseButton_Click, this, RibbonHost.ToolTip, TITLE_BAR_BUTTON_SIZE_FACTOR);
            m_applicationIcon = new ApplicationIcon(applicationIcon, this, ParentForm);

            foreach (Control control in new Control[] { m_applicationIcon, m_minimizeButton, m_maximizeRestoreButton, m_closeButton })
            {
                ParentForm.Controls.Add(control);
                control.BringToFront();
            }

            if (ParentForm.IsHandleCreated)
            {
                ParentForm_HandleCreated(ParentForm, EventArgs.Empty);
            }
            ParentForm.HandleCreated += ParentForm_HandleCreated;
            ParentForm.HandleDestroyed += ParentForm_HandleDestroyed;
            ParentForm.Load += ParentForm_Load;
            ParentForm.Resize += ParentForm_Resize;
            ParentForm.Activated += ParentForm_ActivationChanged;
            ParentForm.Deactivate += ParentForm_ActivationChanged;
            RibbonHost.Ribbon.Loaded += Ribbon_Loaded;
            RibbonHost.Ribbon.SizeChanged += Ribbon_SizeChanged;
        }

        #region ITitleBarColorInformation, ISystemMenuOpener, IQueryIsMaximized

        Color ITitleBarColorInformation.GetTitleBarButtonBackColor()
        {
            return RibbonHost.GetTitleBarBackColor();
        }

        Color ITitleBarColorInformation.GetTitleBarButtonForeColor()
        {
            return RibbonHost.GetTitleBarButtonForeColor(IsActive);
        }

        Color ITitleBarColorInformation.GetTitleBarButtonHighlightColor()
        {
            return RibbonHost.GetTitleBarButtonHighlightColor();
        }

        void ISystemMenuOpener.OpenSystemMenu()
        {
            WindowLibrary.OpenSystemMenu(ParentForm.Handle);
        }

        void ISystemMenuOpener.OpenSystemMenu(Point screenPosition)
        {
            WindowLibrary.OpenSystemMenu(ParentForm.Handle, screenPosition);
        }

        public bool IsMaximized
        {
            get { return ParentForm.WindowState == FormWindowState.Maximized; }
        }

        #endregion

        /// <summary>
        /// A borderless window would cover the task bar when maximized: its maximized size and
        /// place are those of the screen's working area.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WINDOWS_MESSAGES.WM_GETMINMAXINFO:
                    MINMAXINFO minMaxInfo = (MINMAXINFO)Marshal.PtrToStructure(m.LParam, typeof(MINMAXINFO));
                    Screen screen = Screen.FromHandle(m.HWnd);
                    minMaxInfo.ptMaxPosition.x = screen.WorkingArea.Left - screen.Bounds.Left;
                    minMaxInfo.ptMaxPosition.y = screen.WorkingArea.Top - screen.Bounds.Top;
                    minMaxInfo.ptMaxSize.x = screen.WorkingArea.Width;
                    minMaxInfo.ptMaxSize.y = screen.WorkingArea.Height;
                    Marshal.StructureToPtr(minMaxInfo, m.LParam, false);
                    m.Result = IntPtr.Zero;
                    return;
            }

            base.WndProc(ref m);
        }

        #region Event handlers

        private void ParentForm_HandleCreated(object sender, EventArgs e)
        {
            AssignHandle(ParentForm.Handle);
            WindowLibrary.RemoveWindowGlass(ParentForm.Handle);
        }

        private void ParentForm_HandleDestroyed(object sender, EventArgs e)
        {
            ReleaseHandle();
        }

        /// <summary>
        /// The sizing border window is made once the main window is shown; the ribbon then
        /// applies the user's saved settings (minimized, toolbar position, default commands).
        /// </summary>
        private void ParentForm_Load(object sender, EventArgs e)
        {
            if (m_borderEffectWindow == null)
            {
                m_borderEffectWindow = new BorderEffectWindow(ParentForm);
            }

            RibbonHost.AfterParentFormLoaded();
            UpdateActiveColors();
            LayoutTitleBar();
        }

        private void ParentForm_Resize(object sender, EventArgs e)
        {
            LayoutTitleBar();
            m_maximizeRestoreButton.RefreshToolTip();
            m_maximizeRestoreButton.Invalidate();
            RibbonHost.CheckControlSizes();
        }

        private void ParentForm_ActivationChanged(object sender, EventArgs e)
        {
            IsActive = Form.ActiveForm == ParentForm;
            UpdateActiveColors();
        }

        /// <summary>
        /// The title bar of the ribbon moves the window (a double click maximizes or restores it)
        /// and opens the system menu on a right click.
        /// </summary>
        private void Ribbon_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.Panel titleBar = RibbonHost.Ribbon.RibbonTitleBarPanel;
            if (titleBar == null)
            {
                return;
            }

            titleBar.MouseLeftButtonDown += TitleBar_MouseLeftButtonDown;
            titleBar.MouseRightButtonUp += TitleBar_MouseRightButtonUp;
            LayoutTitleBar();
        }

        private void Ribbon_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            LayoutTitleBar();
        }

        private void TitleBar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                MaximizeRestoreButton_Click(sender, EventArgs.Empty);
                return;
            }

            User32Dll.ReleaseCapture();
            User32Dll.SendMessage(ParentForm.Handle, WM_NCLBUTTONDOWN, new IntPtr(NCHITTEST_CONSTANTS.HTCAPTION), IntPtr.Zero);
        }

        private void TitleBar_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ((ISystemMenuOpener)this).OpenSystemMenu();
        }

        private void MinimizeButton_Click(object sender, EventArgs e)
        {
            ParentForm.WindowState = FormWindowState.Minimized;
        }

        private void MaximizeRestoreButton_Click(object sender, EventArgs e)
        {
            ParentForm.WindowState = IsMaximized ? FormWindowState.Normal : FormWindowState.Maximized;
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            ParentForm.Close();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The frame line and the title text take the active or inactive colours.
        /// </summary>
        private void UpdateActiveColors()
        {
            ParentForm.BackColor = IsActive ? RibbonHost.GetActiveFormBorderColor() : RibbonHost.GetInActiveFormBorderColor();

            if (RibbonHost.Ribbon.WindowTitle != null)
            {
                RibbonHost.Ribbon.WindowTitle.Foreground = new System.Windows.Media.SolidColorBrush(RibbonHost.GetTitleBarTextForeColor(IsActive));
            }

            foreach (Control button in new Control[] { m_minimizeButton, m_maximizeRestoreButton, m_closeButton })
            {
                button.Invalidate();
            }
        }

        /// <summary>
        /// The buttons fill the title bar's height at its right end, the icon sits at its left
        /// end, and the ribbon's title bar content is kept clear of both.
        /// </summary>
        private void LayoutTitleBar()
        {
            double scale = EnvironmentLibrary.GetSystemVerticalScalingFactor();
            System.Windows.Controls.Panel titleBar = RibbonHost.Ribbon.RibbonTitleBarPanel;
            int height = (titleBar != null && titleBar.ActualHeight > 0)
                ? Convert.ToInt32(titleBar.ActualHeight * scale)
                : SystemInformation.CaptionHeight;
            int buttonWidth = Convert.ToInt32(height * 1.5);
            int border = EnvironmentLibrary.VisibleBorderWidth;
            int padding = EnvironmentLibrary.ApplicationIconButtonPadding;

            int right = ParentForm.ClientSize.Width - border;
            foreach (Control button in new Control[] { m_closeButton, m_maximizeRestoreButton, m_minimizeButton })
            {
                right -= buttonWidth;
                button.SetBounds(right, border, buttonWidth, height);
            }

            int iconSize = Math.Min(m_applicationIcon.Image == null ? height : m_applicationIcon.Image.Height, height);
            m_applicationIcon.SetBounds(border + padding, border + (height - iconSize) / 2, iconSize, iconSize);

            if (titleBar != null)
            {
                titleBar.Margin = new System.Windows.Thickness((iconSize + 2 * padding) / scale, 0, 3 * buttonWidth / scale, 0);
            }
        }

        private Form ParentForm { get; set; }
        private TelerikWPFRibbonHost RibbonHost { get; set; }
        private bool IsActive { get; set; }

        #endregion
    }
}
