using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Forms;
using System.Timers;
using System.Windows.Threading;
using Bentley.Collaboration.UI.Handlers;
using Bentley.Collaboration.UI.Globals;

namespace Bentley.Collaboration.UI.UIControls
{
    /// <summary>
    /// A UIElement that displays a notification window that flies up from the bottom right corner of the screen.
    /// </summary>
    public class Notification : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when the Notification Window has become hidden.
        /// </summary>
        public event EventHandler<DisplayStates> DisplayStateHidden;

        private DispatcherTimer stayOpenTimer;
        private Storyboard storyboardSlide;
        private Storyboard storyboardFade;
        private DoubleAnimation animationSlide;
        private DoubleAnimation animationFade;
        private double hiddenTop;
        private double openedTop;
        private EventHandler arrivedHidden;
        private EventHandler arrivedOpened;
        private int leftOffset;
        private DisplayStates displayState;

        private object locker = new object();

        private int openingMilliseconds = 2000; //speed to fly back up visible
        private int hidingMilliseconds = 2000; //speed to fly back down and be hidden
        private int stayOpenMilliseconds = 30000; //time to remain up after the mouse leaves the UIControl

        public Notification()
        {
            // WPF requires WindowStyle.None together with AllowsTransparency before the window is
            // shown. OnInitialized sets that style.
            this.AllowsTransparency = true;
            this.Loaded += Notification_Loaded;
            this.Closed += Notification_Closed;
            this.Deactivated += Notification_Deactivated;   
        }     

        private async void Notification_Deactivated(object sender, System.EventArgs e)
        {
            try
            {
                // Waits 100 ms after losing activation, then reactivates and re-asserts Topmost so
                // the window stays in front. This is async void, so exceptions are caught here
                // instead of reaching the dispatcher.
                await System.Threading.Tasks.Task.Delay(100);
                this.Activate();
                this.Topmost = true;
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event Notification_Deactivated () in Notification", ex);
            }
        }

        void Notification_Loaded(object sender, RoutedEventArgs e)
        {
            //flash the owning window in the taskbar
            if (ExpertAdvisorInformation.OwnerWindow != null)
                FlashWindowHelper.FlashWindow(ExpertAdvisorInformation.OwnerWindow, false, uint.MaxValue);
            
            SetInitialLocations(false); //determine locations on screen
            this.Opacity = 0.0; //initially fully transparent
            // The field starts at Opening, the first enum member, so this is a real change.
            // OnDisplayStateChanged returns early because the storyboards are not built yet.
            this.DisplayState = DisplayStates.Hidden; //set initial state
            // DispatcherTimer ticks on the UI thread, so the handler can change window state
            // directly. The timer is null until Loaded runs.
            this.stayOpenTimer = new DispatcherTimer();
            this.stayOpenTimer.Interval = TimeSpan.FromMilliseconds(stayOpenMilliseconds);
            this.stayOpenTimer.Tick += new EventHandler(stayOpenTimer_Elapsed);

            //set up animations
            this.animationSlide = new DoubleAnimation();
            this.animationFade = new DoubleAnimation();
            Storyboard.SetTargetProperty(this.animationSlide, new PropertyPath(Window.TopProperty));
            Storyboard.SetTargetProperty(this.animationFade, new PropertyPath(OpacityProperty));
            this.storyboardSlide = new Storyboard();
            this.storyboardSlide.Children.Add(this.animationSlide);
            // With HoldEnd, Top keeps the slide's end value until the storyboard is stopped. The Opened and
            // Hidden branches stop it and therefore set Top explicitly through SetInitialLocations.
            this.storyboardSlide.FillBehavior = FillBehavior.HoldEnd;
            this.storyboardFade = new Storyboard();
            this.storyboardFade.Children.Add(this.animationFade);
            this.arrivedHidden = new EventHandler(this.Storyboard_ArrivedHidden);
            this.arrivedOpened = new EventHandler(this.Storyboard_ArrivedOpened);
        }

        void Notification_Closed(object sender, EventArgs e)
        {
            if (ExpertAdvisorInformation.OwnerWindow != null)
            {
                FlashWindowHelper.StopFlashingWindow(ExpertAdvisorInformation.OwnerWindow);
                ExpertAdvisorInformation.OwnerWindow.Focus();
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Moves away from hiddenTop are skipped. Any other change of Top re-asserts Topmost.
            if (e.Property.Name == "Top" && (double)e.NewValue != (double)e.OldValue)
            {
                //Check if was initial move, needed because bottom is now at top for the window
                if ((double)e.OldValue != hiddenTop)
                    BringToTop();
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            //these work here instead of in the constructor because of its many dependencies like ActualWidth
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            this.ShowInTaskbar = false;
            base.OnInitialized(e);
        }

        //these methods encapsulate the behavior of each of the property variables and fire off the PropertyChanged event
        #region Properties
        public int OpeningMilliseconds { get { return this.openingMilliseconds; } set { this.openingMilliseconds = value; OnPropertyChanged("OpeningMilliseconds"); } }
        public int HidingMilliseconds { get { return this.hidingMilliseconds; } set { this.hidingMilliseconds = value; OnPropertyChanged("HidingMilliseconds"); } }
        /// <summary>
        /// Updates a running timer's interval. Before Loaded, the value is picked up when the timer
        /// is created.
        /// </summary>
        public int StayOpenMilliseconds { get { return this.stayOpenMilliseconds; } set { this.stayOpenMilliseconds = value; if (this.stayOpenTimer != null) this.stayOpenTimer.Interval = TimeSpan.FromMilliseconds(this.stayOpenMilliseconds); OnPropertyChanged("StayOpenMilliseconds"); } }
        public int LeftOffset { get { return this.leftOffset; } set { this.leftOffset = value; OnPropertyChanged("LeftOffset"); } }
        /// <summary>
        /// Only a different state triggers OnDisplayStateChanged, so assigning the current state
        /// does nothing.
        /// </summary>
        private DisplayStates DisplayState { get { return this.displayState; } set { if (value != this.displayState) { this.displayState = value; OnDisplayStateChanged(); } } }
        #endregion

        private void SetInitialLocations(bool showOpened)
        {
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle((int)this.Left, (int)this.Top, (int)this.ActualWidth, (int)this.ActualHeight);
            rect = Screen.GetWorkingArea(rect); //get display rectangle, which is actually smaller than the system
            double pixelXScale, pixelYScale;
            TransformToPixels(this, out pixelXScale, out pixelYScale);
            // The working area is in device pixels. Dividing by the DPI scale converts it to WPF
            // units. For example, a bottom edge of 1080 at scale 1.5 gives 720, so openedTop is
            // 720 - ActualHeight.
            this.Left = (rect.Right / pixelXScale) - this.ActualWidth - this.leftOffset; //offset the initial left and right positions so both are hideden
            this.hiddenTop = rect.Bottom / pixelYScale; //position just off the display
            this.openedTop = (rect.Bottom / pixelYScale) - this.ActualHeight;
            if (showOpened) this.Top = this.openedTop;
            else this.Top = this.hiddenTop;
        }

        private void TransformToPixels(Visual visual, out double pixelXScale, out double pixelYScale)
        {
            System.Windows.Media.Matrix m;
            PresentationSource pres = PresentationSource.FromVisual(visual);
            if (pres != null)
                m = pres.CompositionTarget.TransformToDevice;
            else
            {
                // A window not yet shown has no presentation source. A temporary HwndSource
                // supplies the scale and is disposed right away.
                using (HwndSource source = new HwndSource(new HwndSourceParameters()))
                    m = source.CompositionTarget.TransformToDevice;
            }
            // M11 and M22 are the horizontal and vertical scales: 1.0 at 96 DPI, 1.25 at 120 DPI.
            pixelXScale = m.M11;
            pixelYScale = m.M22;
        }

        private void BringToTop()
        {
            this.Topmost = true;
        }

        /// <summary>
        /// Fires of animations.
        /// </summary>
        /// <remarks>
        /// Sometimes the state changes are made too quick for Storyboard events to have time to fire off.
        /// That's why this method, not the Storyboards, handles the state change events after the animations are finished.
        /// You can have two animations going at once for the same object with different speeds.
        /// One moves it to target location, the other changes opacity/visibility to zero so it can't be seen
        /// while the other animation finishes.
        /// </remarks>
        private void OnDisplayStateChanged()
        {
            // Before Loaded has run, state changes are recorded but nothing animates. Notify() at
            // that point sets Opening again, which is no change, so nothing happens.
            if (storyboardSlide == null || storyboardFade == null) return;
            // Stopping removes the animated values, so the local Top and Opacity set below take
            // effect.
            storyboardSlide.Stop(this);
            storyboardFade.Stop(this);
            // Detach earlier arrival handlers so a storyboard stopped above cannot later switch
            // the state away from the one just chosen, and so handlers never pile up.
            storyboardSlide.Completed -= arrivedHidden;
            storyboardFade.Completed -= arrivedHidden;
            storyboardFade.Completed -= arrivedOpened;
            // Every state except Hidden keeps the window topmost.
            if (displayState != DisplayStates.Hidden) BringToTop();

            if (displayState == DisplayStates.Opened)
            {
                SetInitialLocations(true);
                this.Opacity = 1.0; //make sure it's full visible - this function in case anything went wrong
                // The countdown only starts when the pointer is outside. Stop then Start restarts
                // it from the full interval.
                if (!this.IsMouseOver)
                {
                    //we need to stall Notification to see mouse move over the Notification browser and stay open
                    stayOpenTimer.Stop();
                    stayOpenTimer.Start();
                }
            }

            else if (displayState == DisplayStates.Opening)
            {
                // Undoes the Hidden visibility set when the window last arrived hidden.
                this.Visibility = Visibility.Visible;
                BringToTop();
                int millseconds = CalculateMillseconds(openingMilliseconds, openedTop);
                // Assigning through the setter re-enters OnDisplayStateChanged, so a window
                // already in place goes straight to the Opened branch without animating.
                if (millseconds < 1) DisplayState = DisplayStates.Opened;
                else
                {
                    this.animationSlide.To = openedTop;
                    this.animationSlide.Duration = new Duration(new TimeSpan(0, 0, 0, 0, millseconds));

                    // The acceleration and deceleration ratios sum to 1.0, which is the most an
                    // animation accepts.
                    this.animationFade.To = 1.0;
                    this.animationFade.AccelerationRatio = 0.4;
                    this.animationFade.DecelerationRatio = 0.6;
                    // The fade runs 1000 ms longer than the slide, so its Completed event is the
                    // later one. That is why the arrival handler hangs off the fade storyboard.
                    this.animationFade.Duration = new Duration(new TimeSpan(0, 0, 0, 0, millseconds + 1000));
                    this.storyboardFade.Completed += arrivedOpened;

                    // The second argument makes the storyboard controllable. Stop(this) only acts
                    // on controllable storyboards.
                    this.storyboardSlide.Begin(this, true);
                    this.storyboardFade.Begin(this, true);
                }
            }
            else if (displayState == DisplayStates.Hiding)
            {
                int millseconds = CalculateMillseconds(hidingMilliseconds, hiddenTop);
                if (millseconds < 1) DisplayState = DisplayStates.Hidden;
                else
                {
                    this.animationSlide.To = hiddenTop;
                    this.animationSlide.Duration = new Duration(new TimeSpan(0, 0, 0, 0, millseconds));
                    this.animationFade.To = 0.0;
                    this.animationFade.AccelerationRatio = 0.4;
                    this.animationFade.DecelerationRatio = 0.6;
                    this.animationFade.Duration = new Duration(new TimeSpan(0, 0, 0, 0, millseconds + 1000));
                    this.storyboardSlide.Completed += arrivedHidden;
                    this.storyboardFade.Completed += arrivedHidden;

                    this.storyboardSlide.Begin(this, true);
                    this.storyboardFade.Begin(this, true);
                }
            }
            else if (displayState == DisplayStates.Hidden)
            {
                SetInitialLocations(false);
                this.Opacity = 0.0; //make sure window fades out completely
                this.Visibility = Visibility.Hidden;
                // Raised on every arrival at Hidden, including through ForceHidden.
                if (this.DisplayStateHidden != null)
                {
                    this.DisplayStateHidden(this, this.displayState);
                }
            }
        }

        /// <summary>
        /// Calculates millseconds for the storyboard object based on how far the Notification has to travel along the Y axis.
        /// </summary>
        /// <param name="totalMillsecondsNormally">Total milliseconds to complete the whole animation.</param>
        /// <param name="destination">Pixels to travel along the Y axis.</param>
        /// <returns>Millseconds to animate for the object.</returns>
        private int CalculateMillseconds(int totalMillsecondsNormally, double destination)
        {
            // Duration scales with the distance still to travel, as a share of the window height.
            // For example, with ActualHeight 200, Top 100 away from the target and 2000 ms total,
            // this gives 0.5 * 2000 = 1000 ms. It returns 0 when the window is already at the
            // target.
            if (this.Top == destination) return 0;
            double pixelsToTravel = Math.Abs(this.Top - destination); //how many pixels to move
            double percentDistance = (double)pixelsToTravel / this.ActualHeight; //how far must it travel to be visible or hidden
            return (int)(totalMillsecondsNormally * percentDistance);
        }

        /// <summary>
        /// Fires at the end of the visible animation which hides the Notification Window.
        /// </summary>
        protected virtual void Storyboard_ArrivedHidden(object sender, EventArgs e)
        {
            this.DisplayState = DisplayStates.Hidden;
        }

        /// <summary>
        /// Fires at the end of the visibility animation which displays the Notification Window.
        /// </summary>
        protected virtual void Storyboard_ArrivedOpened(object sender, EventArgs e)
        {
            this.DisplayState = DisplayStates.Opened;
        }

        /// <summary>
        /// Fires when the notification stay open timer expires.
        /// </summary>
        private void stayOpenTimer_Elapsed(object sender, EventArgs args)
        {
            stayOpenTimer.Stop();
            // If the pointer is still over the window, it stays Opened with the timer stopped
            // until OnMouseLeave restarts it.
            if (!this.IsMouseOver) this.DisplayState = DisplayStates.Hiding;
        }

        //the UIControl fully opens or closes if the mouse enters and leaves the window

        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            if (this.DisplayState == DisplayStates.Opened)
            {
                this.stayOpenTimer.Stop();
            }
            else if (this.DisplayState == DisplayStates.Hidden || this.DisplayState == DisplayStates.Hiding)
            {
                // Entering during Hiding reverses the motion. The opening time is shortened to the
                // remaining distance.
                this.DisplayState = DisplayStates.Opening;
            }
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            if (this.DisplayState == DisplayStates.Opened)
            {
                this.stayOpenTimer.Stop();
                this.stayOpenTimer.Start();
            }
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Opens the Notification UIControl.
        /// </summary>
        /// <remarks>This method is public to offer the developer
        /// a choice of using these methods if he doesn't want the animations to work because of
        /// certain Notification states (like if the user is currently mousing over it).</remarks>
        public void Notify()
        {
            if (this.DisplayState == DisplayStates.Opened)
            {
                this.stayOpenTimer.Stop();
                this.stayOpenTimer.Start();
            }
            else
                this.DisplayState = DisplayStates.Opening;
        }

        /// <summary>
        /// Forces the Notification Window to hide.
        /// </summary>
        /// <remarks>This method is public to offer the developer a choice of
        /// using these methods.</remarks>
        public void ForceHidden()
        {
            this.DisplayState = DisplayStates.Hidden;
        }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Occurs when properties change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fires the PropertyChanged event and passes all relevant information.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Indicates the state of the the Notification Window.
        /// </summary>
        public enum DisplayStates
        {
            Opening,
            Opened,
            Hiding,
            Hidden
        }
    }
}
