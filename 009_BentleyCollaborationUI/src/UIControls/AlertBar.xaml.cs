/*
 * Shows a dismissible alert with a message, an icon glyph and an icon colour, using itself as the
 * binding source for its XAML. Show and Hide set IsOpen and Visibility, run the open or close
 * storyboard resources and start or stop a ten-second timer. When the timer fires, it hides the
 * bar through the dispatcher. The close command routes to the same Hide path, and each step logs
 * its exceptions instead of throwing.
 */
using Bentley.Collaboration.UI.Common;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Bentley.Collaboration.UI.UIControls
{
    /// <summary>
    /// Interaction logic for AlertBar.xaml
    /// </summary>
    public partial class AlertBar : UserControl, INotifyPropertyChanged
    {
        public const string IconRejected = "\uF26E";

        /// <summary>
        /// Show starts it and Hide stops it, so the bar hides itself 10 seconds after opening
        /// unless it was closed first.
        /// </summary>
        System.Timers.Timer m_autoHideTimer;

        private string m_Message;
        public string Message
        {
            get
            {
                return m_Message;
            }
            set
            {
                m_Message = value;
                RaisePropertyChanged("Message");
            }
        }

        private string m_IconString;
        public string IconString
        {
            get
            {
                return m_IconString;
            }
            set
            {
                m_IconString = value;
                RaisePropertyChanged("IconString");
            }
        }

        private SolidColorBrush m_IconColor;
        public SolidColorBrush IconColor
        {
            get
            {
                return m_IconColor;
            }
            set
            {
                m_IconColor = value;
                RaisePropertyChanged("IconColor");
            }
        }

        private bool m_IsOpen;
        public bool IsOpen
        {
            get
            {
                return m_IsOpen;
            }
            set
            {
                m_IsOpen = value;
                RaisePropertyChanged("IsOpen");
            }
        }

        public AlertBar()
        {
            this.InitializeComponent();
            // Bindings under root resolve against this control's own properties, so each setter
            // must raise PropertyChanged for the view to update.
            root.DataContext = this;

            this.IconColor = new SolidColorBrush(Colors.White);
            m_autoHideTimer = new System.Timers.Timer();
            // Interval is in milliseconds, so 10000 gives the ten-second auto-hide.
            m_autoHideTimer.Interval = 10000;
            m_autoHideTimer.Elapsed += AutoHideTimer_Elapsed;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            // With no subscribers the event is null, and this check avoids a
            // NullReferenceException.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public System.Windows.Input.ICommand CloseClickedCommand
        {
            // Each read builds a new RelayCommand, and the command parameter is ignored.
            get { return new RelayCommand<object>((obj) => CloseClicked()); }
        }

        public void Show()
        {
            try
            {
                IsOpen = true;

                Visibility = Visibility.Visible;
                Storyboard storyboard = TryFindResource("Storyboard_AlertOpen") as Storyboard;
                // If the resource is not found, storyboard is null and Begin throws, so the catch
                // logs it and the timer is not started.
                storyboard.Begin();
                m_autoHideTimer.Start();
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in Show method of AlertBar.", ex);
            }
        }

        public void Hide()
        {
            try
            {
                IsOpen = false;
                // Stopping here keeps a pending tick from hiding a bar that is shown again later.
                m_autoHideTimer.Stop();

                Visibility = Visibility.Collapsed;
                Storyboard storyboard = TryFindResource("Storyboard_AlertClose") as Storyboard;
                storyboard.Begin();
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in Hide method of AlertBar.", ex);
            }
        }

        private void CloseClicked()
        {
            try
            {
                this.Hide();
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in CloseClicked method of AlertBar.", ex);
            }
        }

        private void AutoHideTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Elapsed runs off the UI thread, so the Hide call is queued on the dispatcher.
                // The IsOpen check skips it if the bar was already closed.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (this.IsOpen)
                    {
                        this.Hide();
                    }
                }));
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in AutoHideTimer_Elapsed method of AlertBar.", ex);
            }
        }
    }
}
