/*
 * Embeds a WPF ribbon above a Windows Forms user control inside a host form and keeps the two
 * sized together. The host sits inside the parent form's visible border, with an ElementHost for
 * the ribbon on top and a panel holding the caller's UI filling the rest. Ribbon size, minimize,
 * toolbar and backstage events move the split between ribbon and panel, using cached ribbon
 * heights. Key presses are caught by a keyboard hook, queued, and fed one at a time by a
 * background thread to the ribbon's dispatcher. Construction only checks arguments and sizes the
 * host; the ribbon builder and event wiring are created in OnLoad.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Interop;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading;
using System.Runtime.InteropServices;
using Syrofen.Support.Library;
using System.Collections.Concurrent;
using System.Windows.Input;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// Owns the ribbon, the ElementHost and the panel, and is also the IRibbonServices object the
    /// rest of the program talks to; RibbonBuilder does the ribbon-specific work once the layout
    /// has run.
    /// </summary>
    public class TelerikWPFRibbonHost : UserControl, IRibbonServices
    {
        #region Public functions

        /// <summary>
        /// Picks the keyboard navigation flags from the external configuration: every flag except
        /// backstage when key tips are enabled, otherwise none.
        /// </summary>
        public TelerikWPFRibbonHost(IRibbonCallbacks ribbonCallbacks, String applicationName, Form parentForm, UserControl parentFormUI)
            : this(ribbonCallbacks, applicationName, parentForm, parentFormUI, (RibbonExternalConfiguration.Instance.RibbonKeyTipsEnabled
                                                                            ? SupportLibrary.AllKeyNavSupportFlagsExceptBackstage()
                                                                            : KeyNavSupportFlags.None))
        {
            // Nothing to do here.
        }

        /// <summary>
        /// Order matters here: the arguments are checked first, the fields are stored before
        /// InitializeHost reads ParentForm, and the queue thread starts last.
        /// </summary>
        public TelerikWPFRibbonHost(IRibbonCallbacks ribbonCallbacks, String applicationName, Form parentForm, UserControl parentFormUI, KeyNavSupportFlags keyboardNavigationSupportFlags)
        {
            #region Verify arguments

            // Each check throws before any field is assigned, and CheckParentFormUI also
            // guarantees the IParentFormUI cast below cannot produce null.
            CheckRibbonCallbacks(ribbonCallbacks);
            CheckParentForm(parentForm);
            CheckParentFormUI(parentFormUI);

            #endregion

            // Do some housekeeping in calling code before proceeding.
            (parentFormUI as IParentFormUI).ParentForm = parentForm;

            // Initialize member variables.
            RibbonCallbacks = ribbonCallbacks;
            ApplicationName = applicationName;
            ParentForm = parentForm;
            ParentFormUI = parentFormUI;
            KeyboardNavigationSupportFlags = keyboardNavigationSupportFlags;

            // InitializeComponent creates the components container that InitializeHost then hands
            // to the ToolTip, so these two calls must stay in this order.
            InitializeComponent();
            InitializeHost();
            InitializeParentFormUI();

            KeyboardHookSet = false;
            WasAnyOtherKeyPressedWhenAltDown = false;

            // The queue thread starts now, but no keys reach the queue until a hook is added by
            // BindingContextChanged or EnableHotKeys(true).
            StartKeyBoardHookQueueProcessingThread();
        }

        /// <summary>
        /// The builder clears its settings first, subscribers then react, and the builder finishes
        /// last; RibbonBuilder is only assigned during OnLoad, so this needs the control to have
        /// loaded.
        /// </summary>
        public void ResetToDefaults()
        {
            RibbonBuilder.ResetRibbonSettings();

            if (OnResetRibbonSettings != null)
            {
                OnResetRibbonSettings(this, EventArgs.Empty);
            } 

            RibbonBuilder.AfterResetRibbonSettings();
        }

        public event EventHandler<System.EventArgs> OnResetRibbonSettings;

        #endregion

        #region IRibbonServices interface

        public bool IsRibbonEnabled
        {
            get
            {
                return Ribbon.IsEnabled;
            }
            set
            {
                Ribbon.IsEnabled = value;
            }
        }

        /// <summary>
        /// Changing the backstage state through this setter also restores any windows hidden when
        /// the backstage loaded; if Backstage_Unloaded already restored them, the list is null and
        /// nothing happens.
        /// </summary>
        public bool IsBackstageOpen
        {
            get
            {
                return Ribbon.IsBackstageOpen;
            }
            set
            {
                Ribbon.IsBackstageOpen = value;
                RestoreWindows();
            }
        }

        /// <summary>
        /// The backstage is opened through the application button, so disabling that button is how
        /// the backstage is kept closed.
        /// </summary>
        public bool CanBackStageBeOpened
        {
            get
            {
                return Ribbon.IsApplicationButtonEnabled;
            }
            set
            {
                Ribbon.IsApplicationButtonEnabled = value;
            }
        }

        /// <summary>
        /// Adding is ignored when a hook is already set; removing clears the hook fields even if
        /// the unhook call fails.
        /// </summary>
        public void EnableHotKeys(bool enable)
        {
            if (enable)
            {
                AddKeyboardHook();
            }
            else
            {
                RemoveKeyboardHook();
            }
        }

        /// <summary>
        /// The queue thread posts key events to this element's dispatcher, so callers using it run
        /// on the same thread as the ribbon.
        /// </summary>
        public System.Windows.FrameworkElement DispatcherElement
        {
            get
            {
                return Ribbon;
            }
        }

        public event EventHandler<RadRoutedEventArgs> ApplicationMenuOpenStateChanged;

        public string GetDefaultCommandNameForDropDownToggleButton(string buttonName)
        {
            return RibbonBuilder.GetDefaultCommandNameForDropDownToggleButton(buttonName);
        }

        public event EventHandler<TabChangeEventArgs> RibbonTabChanged;

        #endregion

        #region Internal functions

        /// <summary>
        /// Forwards straight to RibbonBuilder, so it too needs OnLoad to have run first.
        /// </summary>
        internal void AfterParentFormLoaded()
        {
            RibbonBuilder.AfterParentFormLoaded();
        }

        /// <summary>
        /// These colour getters read the shared Windows8 palette, so they return the configured
        /// colours only after NewTheme has copied them in during OnLoad.
        /// </summary>
        internal System.Drawing.Color GetTitleBarBackColor()
        {
            return ColorLibrary.FromColor(Telerik.Windows.Controls.Windows8Palette.Palette.MainColor);
        }

        internal System.Drawing.Color GetTitleBarButtonForeColor(bool activeBorder)
        {
            if (activeBorder)
            {
                return ColorLibrary.FromColor(Telerik.Windows.Controls.Windows8Palette.Palette.AccentColor);
            }

            return ColorLibrary.FromColor(Telerik.Windows.Controls.Windows8Palette.Palette.BasicColor);
        }

        internal System.Drawing.Color GetTitleBarButtonHighlightColor()
        {
            return ColorLibrary.FromColor(Telerik.Windows.Controls.Windows8Palette.Palette.BasicColor);
        }

        /// <summary>
        /// Unlike the other getters this returns the WPF colour as is, without converting through
        /// ColorLibrary.
        /// </summary>
        internal System.Windows.Media.Color GetTitleBarTextForeColor(bool activeBorder)
        {
            if (activeBorder)
            {
                return Telerik.Windows.Controls.Windows8Palette.Palette.StrongColor;
            }

            return Telerik.Windows.Controls.Windows8Palette.Palette.BasicColor;
        }

        internal System.Drawing.Color GetActiveFormBorderColor()
        {
            return ColorLibrary.FromColor(Telerik.Windows.Controls.Windows8Palette.Palette.AccentColor);
        }

        internal System.Drawing.Color GetInActiveFormBorderColor()
        {
            return ColorLibrary.FromColor(Telerik.Windows.Controls.Windows8Palette.Palette.BasicColor);
        }

        /// <summary>
        /// The panel is oversized when it is wider than the host or when panel plus ribbon are
        /// taller; for example a 984-high host with a 150 ribbon allows a panel of at most 834, so
        /// 840 triggers the logged fix-up.
        /// </summary>
        internal void CheckControlSizes()
        {
            if ((WindowsFormsPanel.Width > this.Width) || (WindowsFormsPanel.Height + ElementHost.Height > this.Height))
            {
                Syrofen.Support.Library.TraceLibrary.WriteLine(HmTraceLevel.Release, "TelerikWPFRibbonHost::OnResize(). WindowsFormsPanel is oversized. Sizes are:");
                OutputCurrentSizesToLog();
                AttemptWindowsFormsPanelFixUp();
                Syrofen.Support.Library.TraceLibrary.WriteLine(HmTraceLevel.Release, "TelerikWPFRibbonHost::OnResize(). Fix up attempt complete. Sizes are now:");
                OutputCurrentSizesToLog();
            }
        }

        #endregion

        #region Protected overridden functions

        protected override void OnLoad(System.EventArgs e)
        {
            LayoutHostStructure();
            base.OnLoad(e);
        }

        /// <summary>
        /// Re-places the host only when its width no longer matches the parent form's inner width,
        /// then checks sizes while the panel shows, or stretches the ribbon over the whole host
        /// while the backstage hides the panel.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            int visibleBorderWidth = EnvironmentLibrary.VisibleBorderWidth;
            // With a 1000-wide form and an 8-pixel border, the host should be 984 wide; any other
            // width reruns SetRibbonHostPlacement.
            if (this.Width != ParentForm.Width - 2 * visibleBorderWidth)
            {
                SetRibbonHostPlacement();
            }

            if (WindowsFormsPanel.Visible)
            {
                CheckControlSizes();
            }
            else
            {
                ElementHost.Height = this.Height;
                ElementHost.Width = this.Width;
            }

            base.OnResize(e);
        }

        #endregion

        #region Protected functions

        /// <summary>
        /// Stopping the queue flag ends the background loop after its current pass; the hook is
        /// only removed if still set, so a FormClosed that already removed it is not repeated.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ShouldProcessKeyboardHookKeyEventQueue = false;
                if (KeyboardHookSet)
                {
                    RemoveKeyboardHook();
                }
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Creates the container that owns the ToolTip and sets font-based scaling for this
        /// control.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "TelerikWPFRibbonHost";
            ResumeLayout(false);
        }

        /// <summary>
        /// Resets the panel to the full host width and to the height left below the ribbon, e.g.
        /// 984 by 834 for a 984-high host and a 150 ribbon.
        /// </summary>
        private void AttemptWindowsFormsPanelFixUp()
        {
            Syrofen.Support.Library.TraceLibrary.WriteLine(HmTraceLevel.Release, "TelerikWPFRibbonHost::OnResize(). Attempting fix up.");

            // We don't know why the width is bigger than the container and we don't know why the height is bigger than
            // the panel size minus the ribbon height. So just reset both sizes.

            SuspendLayout();
            WindowsFormsPanel.Width = this.Width;
            WindowsFormsPanel.Height = this.Height - ElementHost.Height;
            ResumeLayout();
        }

        private void OutputCurrentSizesToLog()
        {
            Syrofen.Support.Library.TraceLibrary.WriteLine(HmTraceLevel.Release, "Width: " + this.Width.ToString());
            Syrofen.Support.Library.TraceLibrary.WriteLine(HmTraceLevel.Release, "Height: " + this.Height.ToString());
            Syrofen.Support.Library.TraceLibrary.WriteLine(HmTraceLevel.Release, "ElementHost.Width: " + ElementHost.Width.ToString());
            Syrofen.Support.Library.TraceLibrary.WriteLine(HmTraceLevel.Release, "ElementHost.Height: " + ElementHost.Height.ToString());
            Syrofen.Support.Library.TraceLibrary.WriteLine(HmTraceLevel.Release, "WindowsFormsPanel.Width: " + WindowsFormsPanel.Width.ToString());
            Syrofen.Support.Library.TraceLibrary.WriteLine(HmTraceLevel.Release, "WindowsFormsPanel.Height: " + WindowsFormsPanel.Height.ToString());
        }

        /// <summary>
        /// Clears the list after restoring so that a second call, from the setter or the unload
        /// handler, does nothing.
        /// </summary>
        private void RestoreWindows()
        {
            if (HiddenWindows != null)
            {
                WindowLibrary.RestoreWindows(HiddenWindows);
                HiddenWindows = null;
            }
        }

        /// <summary>
        /// Runs once from OnLoad; it builds the control tree, creates RibbonBuilder, lets the
        /// callbacks lay out the ribbon and only then wires events, since several handlers use
        /// RibbonBuilder.
        /// </summary>
        private void LayoutHostStructure()
        {
            SuspendLayout();

            ElementHost.Location = new Point(0, 0);
            ElementHost.Width = this.Width;
            ElementHost.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            ElementHost.Child = Ribbon;

            WindowsFormsPanel.Width = this.Width;
            WindowsFormsPanel.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;

            // Uses the cached heights, which are still zero on the first load, so the ribbon
            // starts at height 0 until Ribbon_SizeChanged reports a measured height.
            UpdateHostHeightAndPanelLocationAndHeight();

            ParentFormUI.Dock = DockStyle.Fill;
            WindowsFormsPanel.Controls.Add(ParentFormUI);
            // The panel is added before the ElementHost; both are anchored to the host so they
            // follow its resizing.
            base.Controls.Add(WindowsFormsPanel);
            base.Controls.Add(ElementHost);

            // The callbacks' LayoutRibbon runs after the builder exists and before
            // AfterRibbonLayoutComplete, which needs the laid-out ribbon.
            InitializeRibbonBuilder();
            RibbonCallbacks.LayoutRibbon();

            // Post-processing operations that require full initialization of the RibbonControl.
            RibbonBuilder.AfterRibbonLayoutComplete();

            ResumeLayout(true);

            // Force some rendering because we've manipulated sizes in the RibbonControl.
            ElementHost.HostContainer.InvalidateVisual();
            // Invoke blocks until the WPF host container has updated its layout at render
            // priority, so the sizes are settled before events are attached.
            ElementHost.HostContainer.Dispatcher.Invoke(new UpdateLayoutDelegate(ElementHost.HostContainer.UpdateLayout),
                                                        DispatcherPriority.Render,
                                                        null);

            // Do this at the very end after all manipulations are complete.
            InitializeEvents();
        }

        /// <summary>
        /// Sets the ribbon height from the cache for the current minimized state and gives the
        /// panel the rest: a 684-high host with a 150 ribbon puts the panel at y 150 with height
        /// 534.
        /// </summary>
        private void UpdateHostHeightAndPanelLocationAndHeight()
        {
            if (Ribbon.IsMinimized)
            {
                ElementHost.Height = GetMinimizedRibbonHeight();
            }
            else
            {
                ElementHost.Height = GetFullRibbonHeight();
            }

            WindowsFormsPanel.Location = new Point(0, ElementHost.Height);
            WindowsFormsPanel.Height = this.Height - ElementHost.Height;
        }

        /// <summary>
        /// Returns the cached height, or 0 when no positive height has been measured yet; the
        /// minimized version below works the same way.
        /// </summary>
        private int GetFullRibbonHeight()
        {
            if (ActualRibbonMaximizedHeight > 0) return ActualRibbonMaximizedHeight;
            return 0;
        }

        private int GetMinimizedRibbonHeight()
        {
            if (ActualRibbonMinimizedHeight > 0) return ActualRibbonMinimizedHeight;
            return 0;
        }

        /// <summary>
        /// Forces both heights to be remeasured by the next Ribbon_SizeChanged.
        /// </summary>
        private void ResetCachedRibbonHeight()
        {
            ActualRibbonMaximizedHeight = 0;
            ActualRibbonMinimizedHeight = 0;
        }

        /// <summary>
        /// Places the host in the parent form and creates the ToolTip; in debugging mode the host,
        /// ElementHost and WPF container get distinct backgrounds so their sizes can be told apart,
        /// and cross-thread checks are switched on.
        /// </summary>
        private void InitializeHost()
        {
            SetRibbonHostPlacement();

            ToolTip = new System.Windows.Forms.ToolTip(components);

            if (RibbonExternalConfiguration.Instance.RibbonDebuggingEnabled)
            {
                BackColor = System.Drawing.Color.Red;
                Control.CheckForIllegalCrossThreadCalls = true;

                // For testing host size.
                ElementHost.BackColor = System.Drawing.Color.Orange;

                // For testing RibbonView size.
                ElementHost.HostContainer.Background = new SolidColorBrush(System.Windows.Media.Colors.Green);
            }
        }

        /// <summary>
        /// The host fills the parent form minus its visible border on each side: a 1000 by 700 form
        /// with an 8-pixel border gives a host at (8, 8) sized 984 by 684.
        /// </summary>
        private void SetRibbonHostPlacement()
        {
            int visibleBorderWidth = EnvironmentLibrary.VisibleBorderWidth;
            Location = new Point(visibleBorderWidth, visibleBorderWidth);
            Width = ParentForm.Width - 2 * visibleBorderWidth;
            Height = ParentForm.Height - 2 * visibleBorderWidth;

            // Stretch out toward Bottom, Left, and Right when the parent form is resized in different directions.
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }

        private void InitializeParentFormUI()
        {
            // Keeps the embedded UI out of the tab order of the host.
            ParentFormUI.TabStop = false;
        }

        /// <summary>
        /// Called last from LayoutHostStructure; the RibbonBuilder events can only be subscribed
        /// once the builder has been created.
        /// </summary>
        private void InitializeEvents()
        {
            BindingContextChanged += new EventHandler(TelerikWPFRibbonHost_BindingContextChanged);
            Ribbon.Backstage.Loaded += new System.Windows.RoutedEventHandler(Backstage_Loaded);
            Ribbon.Backstage.Unloaded += new System.Windows.RoutedEventHandler(Backstage_Unloaded);
            Ribbon.MinimizedChanged += new EventHandler<RadRoutedEventArgs>(Ribbon_MinimizedChanged);
            Ribbon.ToolBarPositionChanged += new EventHandler<RadRoutedEventArgs>(Ribbon_ToolBarPositionChanged);
            Ribbon.SizeChanged += new System.Windows.SizeChangedEventHandler(Ribbon_SizeChanged);
            RibbonBuilder.ApplicationMenuOpenStateChanged += new EventHandler<RadRoutedEventArgs>(RibbonBuilder_ApplicationMenuOpenStateChanged);
            RibbonBuilder.RibbonTabChanged += new EventHandler<TabChangeEventArgs>(RibbonBuilder_RibbonTabChanged);

            ParentForm.FormClosed += new FormClosedEventHandler(ParentForm_FormClosed);
        }

        /// <summary>
        /// Runs on the background thread: it takes one queued key event, posts it to the ribbon's
        /// dispatcher at input priority and waits for it to finish before taking the next, so
        /// events are handled one at a time in the order they were queued.
        /// </summary>
        private void ProcessKeyBoardHookQueue()
        {
            do
            {
                KeyboardHookKeyEvent khke = null;

                if (KeyboardHookKeyEventQueue.TryDequeue(out khke))
                {
                    DispatcherOperation dispatcherOperation = Ribbon.Dispatcher.BeginInvoke(
                        new InvokeCommandDelegate(ProcessKeyboardHookKeyEvent),
                        DispatcherPriority.Input,
                        new object[] { khke });

                    // Polls every 10 ms until the dispatcher reports the operation completed or
                    // aborted.
                    while (dispatcherOperation.Status != DispatcherOperationStatus.Completed
                        && dispatcherOperation.Status != DispatcherOperationStatus.Aborted)
                    {
                        Thread.Sleep(10);
                    }
                }
                else
                {
                    // With an empty queue the thread sleeps 10 ms before looking again; the
                    // do-while tests the stop flag only after each pass.
                    Thread.Sleep(10);
                }
            } while (ShouldProcessKeyboardHookKeyEventQueue);
        }

        /// <summary>
        /// Runs on the ribbon's dispatcher thread; keys are only passed on when WindowLibrary
        /// reports the foreground window as belonging to this application for the parent form, and
        /// other event types are ignored.
        /// </summary>
        private void ProcessKeyboardHookKeyEvent(Object parameter)
        {
            KeyboardHookKeyEvent khke = parameter as KeyboardHookKeyEvent;

            if (WindowLibrary.GetIsForegroundWindowFromThisApplication(ParentForm.Handle))
            {
                switch (khke.KeyEventType)
                {
                    case KeyEventType.KeyDown:
                        {
                            HandleKeyDown(khke);
                            break;
                        }
                    case KeyEventType.SysKeyDown:
                        {
                            HandleSysKeyDown(khke);
                            break; ;
                        }
                    case KeyEventType.KeyUp:
                        {
                            HandleKeyUp(khke);
                            break;
                        }
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Runs under the same lock as AddKeyboardHook; a failed unhook is only traced, and the
        /// delegate, handle and flag are cleared either way.
        /// </summary>
        private void RemoveKeyboardHook()
        {
            lock (m_keyboardHookLockObject)
            {
                if (!Win32Library.UnhookWindowsHookEx(KeyboardHook))
                {
                    Syrofen.Support.Library.TraceLibrary.WriteLine(HmTraceLevel.Debug, "TelerikWPFRibbonHost::RemoveKeyboardHook(). Global hook removal failed.");
                }

                KeyboardProcDelegate = null;
                KeyboardHook = IntPtr.Zero;
                KeyboardHookSet = false;
            }
        }

        /// <summary>
        /// The flag check under the lock means repeated calls, such as each BindingContextChanged,
        /// install at most one hook.
        /// </summary>
        private void AddKeyboardHook()
        {
            lock (m_keyboardHookLockObject)
            {
                if (!KeyboardHookSet)
                {
                    KeyboardHookSet = true;

                    // Keep a reference to the delegate so that it isn't garbage-collected while the hook is set.
                    KeyboardProcDelegate = new Win32Library.LowLevelKeyboardProcDelegate(KeyboardHookCallback);
                    KeyboardHook = Win32Library.SetKeyboardHook(KeyboardProcDelegate);
                }
            }
        }

        /// <summary>
        /// Sets the stop flag to true before starting, so the do-while loop keeps running until
        /// Dispose or FormClosed clears it.
        /// </summary>
        private void StartKeyBoardHookQueueProcessingThread()
        {
            ShouldProcessKeyboardHookKeyEventQueue = true;

            Thread keyboardHookQueueProcessor = new Thread(new ThreadStart(ProcessKeyBoardHookQueue));
            keyboardHookQueueProcessor.SetApartmentState(ApartmentState.STA);
            keyboardHookQueueProcessor.Name = "_keyboard_queue_processor_";
            // As a background thread it does not keep the process alive after the forms close.
            keyboardHookQueueProcessor.IsBackground = true;
            keyboardHookQueueProcessor.Start();
        }

        /// <summary>
        /// Win32 keyboard hook callback: it only copies the key code and the message into the queue
        /// and always passes the key on to the next hook, so the keys also reach the application as
        /// usual.
        /// </summary>
        private IntPtr KeyboardHookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // A negative code must be passed straight to CallNextHookEx without handling.
            if (nCode < 0)
            {
                return Win32Library.CallNextHookEx(KeyboardHook, nCode, wParam, lParam);
            }
            else
            {
                Win32Library.KBDLLHOOKSTRUCT kbHookStruct = (Win32Library.KBDLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(Win32Library.KBDLLHOOKSTRUCT));

                // The virtual-key code comes from the KBDLLHOOKSTRUCT and the wParam message
                // decides the event type; the ribbon work runs later on the dispatcher, so the
                // hook returns without waiting for it.
                KeyboardHookKeyEventQueue.Enqueue(new KeyboardHookKeyEvent((int)kbHookStruct.vkCode, (int)wParam));
                return Win32Library.CallNextHookEx(KeyboardHook, nCode, wParam, lParam);
            }
        }

        /// <summary>
        /// Remembers the event when the builder handled the key and clears it otherwise.
        /// </summary>
        private void HandleKeyDown(KeyboardHookKeyEvent keyboardHookKeyEvent)
        {
            Key key = keyboardHookKeyEvent.Key;

            if (RibbonBuilder.HandleRadRibbonKeyPress(key, keyboardHookKeyEvent.ModifierKeys))
            {
                ProcessedOnKeyDown = keyboardHookKeyEvent;
            }
            else
            {
                ProcessedOnKeyDown = null;
            }
        }

        /// <summary>
        /// Does the same as HandleKeyDown, and also records that a key other than Alt was pressed
        /// while Alt was held.
        /// </summary>
        private bool HandleSysKeyDown(KeyboardHookKeyEvent keyboardHookKeyEvent)
        {
            Key key = keyboardHookKeyEvent.Key;

            if (RibbonBuilder.HandleRadRibbonKeyPress(key, keyboardHookKeyEvent.ModifierKeys))
            {
                ProcessedOnKeyDown = keyboardHookKeyEvent;
            }
            else
            {
                ProcessedOnKeyDown = null;
            }

            if ((key != Key.LeftAlt) && (key != Key.RightAlt))
            {
                WasAnyOtherKeyPressedWhenAltDown = true;
            }

            return false;
        }

        /// <summary>
        /// Alt pressed and released alone reaches the builder on key up; Alt with F pressed in
        /// between does not, because the SysKeyDown of F set the flag. Releasing either Alt key
        /// always clears the flag for the next press.
        /// </summary>
        private void HandleKeyUp(KeyboardHookKeyEvent keyboardHookKeyEvent)
        {
            Key key = keyboardHookKeyEvent.Key;

            // These only get consumed if the alt key was not holding down another key at the same time.
            if (!WasAnyOtherKeyPressedWhenAltDown)
            {
                if (((key == Key.LeftAlt) || (key == Key.RightAlt)))
                {
                    RibbonBuilder.HandleRadRibbonKeyPress(key, keyboardHookKeyEvent.ModifierKeys);
                }
            }

            if ((key == Key.LeftAlt) || (key == Key.RightAlt))
            {
                WasAnyOtherKeyPressedWhenAltDown = false;
            }
        }

        // Argument verification functions.

        private void CheckRibbonCallbacks(IRibbonCallbacks ribbonCallbacks)
        {
            // Each check names the offending parameter in the exception.
            if (ribbonCallbacks == null)
            {
                throw new ArgumentNullException("ribbonCallbacks", "ribbonCallbacks cannot be null in TelerikWPFRibbonHost.");
            }
        }

        private void CheckParentForm(Form parentForm)
        {
            if (parentForm == null)
            {
                throw new ArgumentNullException("parentForm", "parentForm cannot be null in TelerikWPFRibbonHost.");
            }
        }

        private void CheckParentFormUI(UserControl parentFormUI)
        {
            if (parentFormUI == null)
            {
                throw new ArgumentNullException("parentFormUI", "parentFormUI cannot be null in TelerikWPFRibbonHost.");
            }

            // The type test also lets the constructor cast this control to IParentFormUI.
            if (!(parentFormUI is IParentFormUI))
            {
                throw new ArgumentException("parentFormUI argument must implement IParentFormUI in TelerikWPFRibbonHost.");
            }
        }

        /// <summary>
        /// Passes the theme from NewTheme along with the stored name and keyboard flags; this
        /// replaces any earlier builder.
        /// </summary>
        private void InitializeRibbonBuilder()
        {
            RibbonBuilder = new TelerikWPFRibbonBuilder(Ribbon, RibbonCallbacks, NewTheme(), ApplicationName, KeyboardNavigationSupportFlags);
        }

        /// <summary>
        /// Writes the configured colours and font size into the shared Windows8 palette, which the
        /// title bar colour getters also read; the validation colour is fixed to red.
        /// </summary>
        private Theme NewTheme()
        {
            Windows8Theme theme = new Windows8Theme();
            Windows8Palette.Palette.AccentColor = RibbonExternalConfiguration.Instance.AccentColor;
            Windows8Palette.Palette.BasicColor = RibbonExternalConfiguration.Instance.BasicColor;
            Windows8Palette.Palette.MainColor = RibbonExternalConfiguration.Instance.MainColor;
            Windows8Palette.Palette.MarkerColor = RibbonExternalConfiguration.Instance.MarkerColor;
            Windows8Palette.Palette.StrongColor = RibbonExternalConfiguration.Instance.StrongColor;
            Windows8Palette.Palette.ValidationColor = System.Windows.Media.Colors.Red;
            Windows8Palette.Palette.BackstageHighlightColor = RibbonExternalConfiguration.Instance.BackstageHighlightColor;
            Windows8Palette.Palette.BackstageSelectedColor = RibbonExternalConfiguration.Instance.BackstageSelectedColor;
            Windows8Palette.Palette.FontSize = RibbonExternalConfiguration.Instance.FontSize;
            return theme;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// A toolbar move changes the ribbon's height, so both cached heights are dropped and the
        /// layout is redone from zero until the next size change remeasures them.
        /// </summary>
        private void Ribbon_ToolBarPositionChanged(object sender, RadRoutedEventArgs e)
        {
            ResetCachedRibbonHeight();
            UpdateHostHeightAndPanelLocationAndHeight();
        }

        private void Ribbon_MinimizedChanged(object sender, RadRoutedEventArgs e)
        {
            UpdateHostHeightAndPanelLocationAndHeight();
        }

        /// <summary>
        /// Converts the ribbon's WPF height with the system vertical scaling factor, e.g. 120 at
        /// 1.25 gives 150, and stores it as the minimized or full height only when it differs from
        /// the current ElementHost height.
        /// </summary>
        private void Ribbon_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            int ribbonHeight = Convert.ToInt32(Ribbon.RibbonRootPanel.ActualHeight * EnvironmentLibrary.GetSystemVerticalScalingFactor());
            if (ElementHost.Height != ribbonHeight)
            {
                if (Ribbon.IsMinimized)
                {
                    ActualRibbonMinimizedHeight = ribbonHeight;
                }
                else
                {
                    ActualRibbonMaximizedHeight = ribbonHeight;
                }
                UpdateHostHeightAndPanelLocationAndHeight();
            }
        }

        /// <summary>
        /// Both relays pass the builder's sender and arguments on unchanged to this host's
        /// subscribers.
        /// </summary>
        private void RibbonBuilder_ApplicationMenuOpenStateChanged(object sender, RadRoutedEventArgs e)
        {
            if (ApplicationMenuOpenStateChanged != null) ApplicationMenuOpenStateChanged(sender, e);
        }

        private void RibbonBuilder_RibbonTabChanged(object sender, TabChangeEventArgs e)
        {
            if (RibbonTabChanged != null) RibbonTabChanged(sender, e);
        }

        /// <summary>
        /// While the backstage shows, the ribbon covers the whole host, the panel is hidden and the
        /// other visible windows are hidden, their handles kept for RestoreWindows.
        /// </summary>
        private void Backstage_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ElementHost.Height = this.Height;
            WindowsFormsPanel.Visible = false;
            HiddenWindows = WindowLibrary.HideAllVisibleWindows(ParentForm.Handle);
        }

        /// <summary>
        /// Sets the full height first, then redoes the layout for the current minimized state
        /// before the hidden windows come back.
        /// </summary>
        private void Backstage_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ElementHost.Height = GetFullRibbonHeight();
            WindowsFormsPanel.Visible = true;
            UpdateHostHeightAndPanelLocationAndHeight();
            RestoreWindows();
        }

        /// <summary>
        /// Adds the hook once the control is bound, then remeasures the ribbon; passing null is
        /// fine because Ribbon_SizeChanged does not read its arguments.
        /// </summary>
        private void TelerikWPFRibbonHost_BindingContextChanged(object sender, EventArgs e)
        {
            AddKeyboardHook();

            // Resize our controls to account for the presence of the RadRibbonView, which the native size controller doesn't handle very well.
            Ribbon_SizeChanged(this, null);
        }

        /// <summary>
        /// Stops the queue thread, removes the hook, then saves the ribbon settings through the
        /// builder.
        /// </summary>
        private void ParentForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ShouldProcessKeyboardHookKeyEventQueue = false;
            RemoveKeyboardHook();
            RibbonBuilder.SaveRibbonSettings();
        }

        #endregion

        #region Private member properties

        private System.Windows.Forms.Integration.ElementHost m_elementHost;
        private System.Windows.Forms.Panel m_windowsFormsPanel;
        private Syrofen.Framework.UI.Integration.Ribbon.Controls.RadRibbonViewEx m_ribbon;
        /// <summary>
        /// Zero means the window handle has not been fetched yet.
        /// </summary>
        private IntPtr m_radRibbonWindowHandle = IntPtr.Zero;
        /// <summary>
        /// Filled by the hook callback and drained by the background thread, hence the concurrent
        /// queue.
        /// </summary>
        private ConcurrentQueue<KeyboardHookKeyEvent> m_keyboardHookKeyEventQueue;
        private System.ComponentModel.IContainer components;
        private delegate void UpdateLayoutDelegate();
        private delegate void InvokeCommandDelegate(Object parameter);
        /// <summary>
        /// Guards adding and removing the hook so the flag, handle and delegate change together.
        /// </summary>
        private Object m_keyboardHookLockObject = new Object();

        #endregion

        #region Public properties

        /// <summary>
        /// Stays null until LayoutHostStructure runs during OnLoad.
        /// </summary>
        public TelerikWPFRibbonBuilder RibbonBuilder
        {
            get;
            private set;
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// Created on first access; the ElementHost and the panel below follow the same pattern.
        /// </summary>
        internal Syrofen.Framework.UI.Integration.Ribbon.Controls.RadRibbonViewEx Ribbon
        {
            get
            {
                if (m_ribbon == null)
                {
                    m_ribbon = new Syrofen.Framework.UI.Integration.Ribbon.Controls.RadRibbonViewEx();
                }

                return m_ribbon;
            }
        }

        internal ToolTip ToolTip
        {
            get;
            set;
        }

        #endregion

        #region Private properties

        private ElementHost ElementHost
        {
            get
            {
                if (m_elementHost == null)
                {
                    m_elementHost = new ElementHost();
                }

                return m_elementHost;
            }
        }

        private Panel WindowsFormsPanel
        {
            get
            {
                if (m_windowsFormsPanel == null)
                {
                    m_windowsFormsPanel = new Panel();
                }

                return m_windowsFormsPanel;
            }
        }

        private Form ParentForm
        {
            get;
            set;
        }

        private UserControl ParentFormUI
        {
            get;
            set;
        }

        private IRibbonCallbacks RibbonCallbacks
        {
            get;
            set;
        }

        private KeyNavSupportFlags KeyboardNavigationSupportFlags
        {
            get;
            set;
        }

        private String ApplicationName
        {
            get;
            set;
        }

        /// <summary>
        /// Looks the handle up once and caches it; the ribbon must already be shown in a
        /// presentation source, since FromVisual yields null for a visual without one.
        /// </summary>
        private IntPtr RadRibbonWindowHandle
        {
            get
            {
                if (m_radRibbonWindowHandle == IntPtr.Zero)
                {
                    HwndSource hwnd = System.Windows.PresentationSource.FromVisual(Ribbon) as HwndSource;
                    m_radRibbonWindowHandle = hwnd.Handle;
                }

                return m_radRibbonWindowHandle;
            }
        }

        /// <summary>
        /// Kept while the hook is set and cleared when it is removed.
        /// </summary>
        private Win32Library.LowLevelKeyboardProcDelegate KeyboardProcDelegate
        {
            get;
            set;
        }

        private IntPtr KeyboardHook
        {
            get;
            set;
        }

        /// <summary>
        /// Set under the hook lock; Dispose reads it to decide whether a hook is still set.
        /// </summary>
        private bool KeyboardHookSet
        {
            get;
            set;
        }

        private KeyboardHookKeyEvent ProcessedOnKeyDown
        {
            get;
            set;
        }

        /// <summary>
        /// True from a non-Alt SysKeyDown until the next Alt key up.
        /// </summary>
        private bool WasAnyOtherKeyPressedWhenAltDown
        {
            get;
            set;
        }

        /// <summary>
        /// Scaled pixel height of the full and minimized ribbon; zero means not yet measured.
        /// </summary>
        private int ActualRibbonMaximizedHeight
        {
            get;
            set;
        }

        private int ActualRibbonMinimizedHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Handles hidden when the backstage loaded; null once restored.
        /// </summary>
        private IList<IntPtr> HiddenWindows
        {
            get;
            set;
        }

        private ConcurrentQueue<KeyboardHookKeyEvent> KeyboardHookKeyEventQueue
        {
            get
            {
                if (m_keyboardHookKeyEventQueue == null)
                {
                    m_keyboardHookKeyEventQueue = new ConcurrentQueue<KeyboardHookKeyEvent>();
                }

                return m_keyboardHookKeyEventQueue;
            }
        }

        /// <summary>
        /// Cleared by Dispose and FormClosed to end the queue thread's loop.
        /// </summary>
        private bool ShouldProcessKeyboardHookKeyEventQueue
        {
            get;
            set;
        }

        #endregion
    }
}
