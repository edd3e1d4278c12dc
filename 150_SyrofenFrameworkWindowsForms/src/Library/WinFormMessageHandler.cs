using Syrofen.Support.Support;
using System;
using Syrofen.Domain;
using System.Drawing.Design;

using Syrofen.Support.Library;
using Syrofen.Support.User;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Framework.Windows.Forms.Library
{
    /// <summary> Used to display messages to a user through a Windows Forms UI. </summary>
    public class WinFormMessageHandler : IMessageHandler, IMessageQuestionHandler, IStoredResponseMessageQuestionHandler
    {
        private IWin32Window m_owner;

        #region Setup and Teardown

        /// <summary> Default constructor. </summary>
        public WinFormMessageHandler()
            : this(null)
        {

        }

        /// <summary> Constructor that takes an owner for underlying dialogs. </summary>
        /// <param name="owner">Owner window for any dialogs that will be created by this class.</param>
        public WinFormMessageHandler(IWin32Window owner)
        {
            // Starts as empty rather than null so ShowWarning always has a caption product.
            ApplicationLabel = string.Empty;
            // A null owner is allowed, from the default constructor; boxes that take an owner are
            // then not parented to a form.
            m_owner = owner;
        }

        #endregion
        #region Public methods

        /// <summary> Get and set the application label that will be used </summary>
        public string ApplicationLabel { get; set; }

        /// <summary> Show a warning message. </summary>
        /// <param name="astringMessage">Message to show.</param>
        public void ShowWarning(string astringMessage)
        {
            // This goes through the ownerless overload, so the warning ignores m_owner; an empty
            // label still goes through the localized warning caption.
            MessageBoxLibrary.ShowWarning(astringMessage, string.IsNullOrEmpty(ApplicationLabel) ? string.Empty : ApplicationLabel);
        }

        /// <summary> Show a warning message with the specified caption for the message dialog. </summary>
        /// <param name="astringMessage">Message to show.</param>
        /// <param name="astringCaption">Message dialog caption.</param>
        public void ShowWarning(string astringMessage, string astringCaption)
        {
            // The caption argument becomes the product filled into the warning caption, not the
            // whole title.
            MessageBoxLibrary.ShowWarning(astringMessage, astringCaption);
        }

        /// <summary> Show a question </summary>
        /// <param name="question">The question to be asked.</param>
        /// <param name="caption">The caption for the message dialog that appears.</param>
        /// <param name="allowCancel">Set to true to allow a cancel option on the dialog.</param>
        /// <returns>Enum identifying which option was selected.</returns>
        public MessageHandlerResult ShowQuestion(string question, string caption, bool allowCancel)
        {
            DialogResult result;
            if (allowCancel)
            {
                result = MessageBoxLibrary.ShowQuestionWithCancel(m_owner, question, caption);
            }
            else
            {
                result = MessageBoxLibrary.ShowQuestion(m_owner, question, caption);
            }

            // Anything other than Yes or No, including Cancel and a closed dialog, maps to Cancel.
            switch (result)
            {
                case DialogResult.Yes:
                    return MessageHandlerResult.Yes;
                case DialogResult.No:
                    return MessageHandlerResult.No;
                default:
                    return MessageHandlerResult.Cancel;
            }
        }

        #endregion

        #region IStoredResponseMessageQuestionHandler Members

        public MessageHandlerResult ShowQuestion(PromptKey key, MessageHandlerResult defaultResult, string question, string caption, bool allowCancel)
        {
            DialogResult result;

            // The default is converted to a DialogResult because the stored response box works in
            // DialogResult values; the result is converted back below.
            DialogResult convertedDefaultResult = StoredResponseMessageBox.ConvertMessageHandlerResultToDialogResult(defaultResult);

            if (allowCancel)
            {
                result = MessageBoxLibrary.ShowStoredResponseMessageBox(key, convertedDefaultResult, m_owner, question, caption, MessageBoxButtons.YesNoCancel);
            }
            else
            {
                // Without cancel, the default Yes/No buttons of the shorter overload are used.
                result = MessageBoxLibrary.ShowStoredResponseMessageBox(key, convertedDefaultResult, m_owner, question, caption);
            }

            return StoredResponseMessageBox.ConvertDialogResultToMessageHandlerResult(result);
        }
        #endregion
    }
}
