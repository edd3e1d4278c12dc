/*
 * Shows an incoming-call notification that starts a ringtone and plays an opening animation, and
 * hides it by stopping the ringtone and playing a closing animation. The Accept, Decline and Close
 * button handlers each hide the control first and then raise their matching event. IsOpen follows
 * the Show and Hide calls, and m_MusicPlayer holds the one ringtone player currently in use. Each
 * method catches and logs its own exceptions, so callers and button clicks never see them.
 */
using Bentley.Collaboration.RealTime;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Bentley.Collaboration.UI.Controls
{
    public partial class ConversationWindowCallPopup : UserControl
    {
        #region Properties:

            /// <summary>
            /// Holds at most one ringtone player, and is null whenever no ringtone is active,
            /// because StopRingtone disposes it and clears the field.
            /// </summary>
            MusicPlayer m_MusicPlayer;
            /// <summary>
            /// Show and Hide set this before anything else, so it changes even if the ringtone or
            /// the animation then fails.
            /// </summary>
            public bool IsOpen = false;

        #endregion Properties.

        #region Events:

            public event EventHandler<RoutedEventArgs> OnAccept;

            public event EventHandler<RoutedEventArgs> OnDecline;

            public event EventHandler<RoutedEventArgs> OnClose;

        #endregion Events.

        #region Constructors:

            public ConversationWindowCallPopup()
            {
                // Required to initialize variables
                this.InitializeComponent();
            }

        #endregion Constructors.

        #region Events Functions:

            public void Show()
            {
                try
                {
                    IsOpen = true;

                    PlayRingtone();

                    // If the storyboard key is not found, or the resource is not a Storyboard, the
                    // value is null and the exception from Begin goes to the catch below, after
                    // IsOpen and the ringtone have already changed.
                    Storyboard storyboard = TryFindResource("Storyboard_PopupOpen") as Storyboard;

                    storyboard.Begin();
                }
                catch (Exception ex) 
                {
                    Logging.OperationError("execute Show () in ConversationWindowCallPopup.", ex);
                }
            }

            public void Hide()
            {
                try
                {
                    IsOpen = false;

                    StopRingtone();

                    Storyboard storyboard = TryFindResource("Storyboard_PopupClose") as Storyboard;

                    storyboard.Begin();
                }
                catch (Exception ex)
                {
                    Logging.OperationError("execute Hide () in ConversationWindowCallPopup", ex);
                }
            }

            /// <summary>
            /// Stopping Ringtone notifications on incoming call
            /// </summary>
            void StopRingtone()
            {
                try
                {
                    if (m_MusicPlayer != null)
                    {
                        // The player is stopped before it is disposed, and the field is then
                        // cleared so that repeated Hide calls and the next PlayRingtone skip it.
                        m_MusicPlayer.Stop();

                        m_MusicPlayer.Dispose();
                        m_MusicPlayer = null;
                    }
                 }
                catch (Exception ex)
                {
                    Logging.OperationError("execute event StopRingtone () in ConversationWindowCallPopup", ex);
                }
            }

            /// <summary>
            /// Play Ringtone notifications on incoming call
            /// </summary>
            void PlayRingtone()
            {
                try
                {
                    // Stopping first means a second Show call replaces the earlier player instead
                    // of leaving it playing with no reference to stop it.
                    StopRingtone();

                    // The ringtone path is read from the user settings on every call, so a changed
                    // setting takes effect on the next incoming call.
                    m_MusicPlayer = new MusicPlayer(Globals.ExpertAdvisorSettings.UserSettings.RingtonePath);

                    m_MusicPlayer.Play();
                }
                catch (Exception ex)
                {
                    Logging.OperationError("execute event PlayRingtone () in ConversationWindowCallPopup", ex);
                }
            }

            /// <summary>
            /// Handles accepting an incoming call
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            void Accept_Click(object sender, RoutedEventArgs e)
            {
                try
                {
                    // Hiding before the event is raised means the ringtone stops and the popup
                    // closes even if a subscriber throws, and any such exception is logged by this
                    // method's catch.
                    Hide();

                    if (OnAccept != null)
                    {
                        // Subscribers receive the popup as the sender and the button's original
                        // RoutedEventArgs.
                        OnAccept(this, e);
                    }
                }
                catch (Exception ex)
                {
                    Logging.OperationError("execute event Accept_Click () in ConversationWindowCallPopup.", ex);
                }
            }

            /// <summary>
            /// Handles declining an incoming call
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            void Decline_Click(object sender, RoutedEventArgs e)
            {
                try
                {
                    Hide();

                    if (OnDecline != null)
                    {
                        OnDecline(this, e);
                    }
                }
                catch (Exception ex)
                {
                    Logging.OperationError("execute event Decline_Click () in ConversationWindowCallPopup.", ex);
                }
            }

            /// <summary>
            /// Handle closing notification
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            void Close_Click(object sender, RoutedEventArgs e)
            {
                try
                {
                    Hide();

                    if (OnClose != null)
                    {
                        OnClose(this, e);
                    }
                }
                catch (Exception ex)
                {
                    Logging.OperationError("execute event Close_Click () in ConversationWindowCallPopup.", ex);
                }
            }

        #endregion Events Functions
    }
}
