/*
 * Implements an editable text annotation for a whiteboard. The control starts in edit mode, and
 * handlers wired to its inner TextBox react to the keyboard and to focus. Losing focus or pressing
 * Enter leaves edit mode, and Shift+Enter inserts a line break. Escape either requests deletion,
 * when Content is empty, or leaves edit mode. Text changes are passed on through
 * OnTextChangedEvent, and deletion is only announced through OnDeleteRequestedEvent, so
 * subscribers do the actual removal; each handler catches and logs its own exceptions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Bentley.Collaboration.UI.Controls
{
    public partial class WhiteboardTextControl : ContentControl
    {
        #region Dependency Properties

        /// <summary>
        /// Defaults to false, but the constructor sets it to true, so every instance begins in edit
        /// mode.
        /// </summary>
        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(WhiteboardTextControl),
            new UIPropertyMetadata(false));

        public static readonly DependencyProperty IDProperty = DependencyProperty.Register("ID", typeof(string), typeof(WhiteboardTextControl),
            new UIPropertyMetadata(""));

        #endregion

        #region Properties

        public bool IsInEditMode
        {
            get { return (bool)GetValue(IsInEditModeProperty); }
            set { SetValue(IsInEditModeProperty, value); }
        }

        public String ID
        {
            get { return (String)GetValue(IDProperty); }
            set { SetValue(IDProperty, value); }
        }


        #endregion

        #region Events

        /// <summary>
        /// Raised with this control as sender and the TextBox's own TextChangedEventArgs, so
        /// subscribers see the control rather than the inner TextBox.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> OnTextChangedEvent;
        /// <summary>
        /// The control is passed as both sender and argument.
        /// </summary>
        public event EventHandler<WhiteboardTextControl> OnDeleteRequestedEvent;

        #endregion

        #region Constructor

        /// <summary>
        /// Each supplied style is added to this control's resources under a fixed key; a null style
        /// adds nothing for that key.
        /// </summary>
        public WhiteboardTextControl(Style annotationStyle = null, Style annotationEditorStyle = null)
        {
            this.InitializeComponent();

            this.Focusable = true;
            this.FocusVisualStyle = null;

            if (annotationStyle != null)
            {
                this.Resources.Add("STYLE_Annotation", annotationStyle);
            }

            if (annotationEditorStyle != null)
            {
                this.Resources.Add("STYLE_AnnotationEditor", annotationEditorStyle);
            }
            IsInEditMode = true;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Focuses the TextBox as soon as it loads and puts the caret at the character nearest the
        /// mouse pointer; snapToText true asks for the nearest character, and a result of -1 leaves
        /// the caret where it is.
        /// </summary>
        private void OnTextBoxLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                TextBox textBox = sender as TextBox;
                textBox.Focus();
                int characterIndex = textBox.GetCharacterIndexFromPoint(Mouse.GetPosition(textBox), true);
                if (characterIndex > -1)
                {
                    textBox.SelectionStart = characterIndex;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in OnTextBoxLoaded event of WhiteboardTextControl.", ex);
            }
        }

        private void OnTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Leaving edit mode is queued at Background priority, so it runs after the focus
                // change and any higher-priority queued work, rather than inside this event.
                Dispatcher.BeginInvoke(new Action(() => {
                    this.IsInEditMode = false;
                }), DispatcherPriority.Background);
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in OnTextBoxLostFocus event of WhiteboardTextControl.", ex);
            }
        }

        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    // Requires Shift alone; Enter with any other modifier combination falls to the
                    // else branch and ends editing.
                    if (Keyboard.Modifiers == ModifierKeys.Shift)
                    {
                        TextBox textBox = sender as TextBox;
                        // Replaces any selected text with a newline, then moves the caret to just
                        // past the inserted text.
                        textBox.SelectedText = Environment.NewLine;
                        textBox.CaretIndex = textBox.SelectionStart + textBox.SelectionLength;
                    }
                    else
                    {
                        this.IsInEditMode = false;
                    }
                }
                else if (e.Key == Key.Escape && !AttemptToDelete())
                {
                    // Reached on Escape only when AttemptToDelete found content and did not
                    // delete; an empty control instead requests deletion and stays in edit mode.
                    this.IsInEditMode = false;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in OnTextBoxKeyDown event of WhiteboardTextControl.", ex);
            }
        }

        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                OnTextChangedEvent?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in OnTextBoxTextChanged event of WhiteboardTextControl.", ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Treats the control as empty when Content is null or its string form is empty; only then
        /// does it raise the delete request, and it returns whether it did.
        /// </summary>
        private bool AttemptToDelete()
        {
            bool deleted = string.IsNullOrEmpty(this.Content?.ToString());
            if (deleted)
            {
                Delete();
            }

            return deleted;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Only raises OnDeleteRequestedEvent; with no subscriber, nothing happens.
        /// </summary>
        public void Delete()
        {
            try
            {
                OnDeleteRequestedEvent?.Invoke(this, this);
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in Delete method of WhiteboardTextControl.", ex);
            }
        }


        #endregion
    }
}
