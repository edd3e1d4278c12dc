/*
 * A WPF message dialog that binds to itself. The XAML reads the caption, message, icon glyph and
 * colour, button texts and Cancel visibility through properties that raise PropertyChanged only
 * when a value really changes. Each of the three click handlers closes the window first and then
 * tells OnConfirmationEvent subscribers which button ended it, as a MessageWindowButtons value.
 * Exceptions from those handlers are logged rather than passed on. Dragging with the left mouse
 * button moves the window.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Bentley.Collaboration.UI.Properties;

namespace Bentley.Collaboration.UI.Windows
{
    public partial class MessageWindow : INotifyPropertyChanged
    {
        /// <summary>
        /// Values callers can assign to IconString. IconString starts null, so no glyph is set
        /// until a caller picks one.
        /// </summary>
        public const string IconExclamationMark = "\uF06A";
        public const string IconInformationMark = "\uF05A";
        public const string IconSuccessMark = "\uF00C";
        private string m_Caption;
        private string m_Message;
        private string m_IconString;
        private bool m_ShowCancelButton;
        /// <summary>
        /// Both button captions default to the localized resource strings, so callers set them only
        /// to override that text.
        /// </summary>
        private string m_OkButtonText = Properties.Resources.Ok;
        private string m_CancelButtonText = Properties.Resources.Cancel;

        public MessageWindow(string message, string caption)
        {
            InitializeComponent();
            // The window is its own binding source, so XAML bindings resolve against the
            // properties below. Setting Message and Caption next raises PropertyChanged for each
            // value that differs from the null backing field.
            DataContext = this;

            Message = message;
            Caption = caption;
        }

        public string Caption
        {
            get => m_Caption;
            set
            {
                // For strings, == compares contents, so assigning equal text raises no event and
                // causes no needless binding refresh.
                if (m_Caption == value)
                {
                    return;
                }

                m_Caption = value;
                RaisePropertyChanged("Caption");
            }
        }

        public string Message
        {
            get => m_Message;
            set
            {
                if (m_Message == value)
                {
                    return;
                }

                m_Message = value;
                RaisePropertyChanged("Message");
            }
        }

        public string IconString
        {
            get => m_IconString;
            set
            {
                if (m_IconString == value)
                {
                    return;
                }

                m_IconString = value;
                RaisePropertyChanged("IconString");
            }
        }

        public SolidColorBrush IconColor
        {
            get => m_IconColor;
            set
            {
                // For brushes, == compares references, so a new SolidColorBrush of the same colour
                // still counts as a change and raises the event.
                if (m_IconColor == value)
                {
                    return;
                }

                m_IconColor = value;
                RaisePropertyChanged("IconColor");
            }
        }

        public bool ShowCancelButton
        {
            get => m_ShowCancelButton;
            set
            {
                if (m_ShowCancelButton == value)
                {
                    return;
                }

                m_ShowCancelButton = value;
                RaisePropertyChanged("ShowCancelButton");
            }
        }

        public string OkButtonText 
        {
            get => m_OkButtonText;
            set
            {
                if (m_OkButtonText == value)
                {
                    return;
                }

                m_OkButtonText = value;
                RaisePropertyChanged("OkButtonText");
            }
        }

        public string CancelButtonText
        {
            get => m_CancelButtonText;
            set
            {
                if (m_CancelButtonText == value)
                {
                    return;
                }

                m_CancelButtonText = value;
                RaisePropertyChanged("CancelButtonText");
            }
        }

        public event EventHandler<MessageWindowButtons> OnConfirmationEvent;
        /// <summary>
        /// The icon colour defaults to OrangeRed. Like every field initializer, this runs before
        /// the constructor body, even though it is declared further down.
        /// </summary>
        private SolidColorBrush m_IconColor = new SolidColorBrush(Colors.OrangeRed);

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Close runs before the event is raised, so subscribers see a window that is
                // already closed. If a subscriber throws, the window stays closed and the
                // exception is only logged.
                Close();
                if (OnConfirmationEvent != null)
                {
                    OnConfirmationEvent(this, MessageWindowButtons.Ok);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError($"excute event {nameof(OK_Click)} () in {nameof(MessageWindow)}", ex);
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
                if (OnConfirmationEvent != null)
                {
                    OnConfirmationEvent(this, MessageWindowButtons.Cancel);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError($"excute event {nameof(Cancel_Click)} () in {nameof(MessageWindow)}", ex);
            }
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
                if (OnConfirmationEvent != null)
                {
                    OnConfirmationEvent(this, MessageWindowButtons.Close);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError($"excute event {nameof(Close_Click)} () in {nameof(MessageWindow)}", ex);
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove needs the left button to be down, so other buttons are ignored; any
                // remaining failure goes to the log.
                if (e.ChangedButton == MouseButton.Left)
                {
                    DragMove();
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError($"excute event {nameof(Window_MouseDown)} () in {nameof(MessageWindow)}", ex);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The setters pass explicit names, but a caller may leave out the argument and
        /// CallerMemberName fills in its own name. Copying the delegate first means an unsubscribe
        /// between the check and the call cannot cause a null invoke.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
