using System;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Windows.Forms.Library
{
    /// <summary> 
    /// Utility functions for message boxes.
    /// </summary>
    public sealed class MessageBoxLibrary
    {
        #region Public methods

        /// <summary>
        /// Method to impliment what was StandardMessageBoxCollection.ShowInfo.
        /// </summary>
        /// <param name="aowner"></param>
        /// <param name="amessage"></param>
        /// <param name="aproduct"></param>
        /// <returns></returns>
        public static DialogResult ShowInfo(object aowner, string amessage, string aproduct)
        {
            return MessageBox.Show(aowner as IWin32Window, amessage, aproduct, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Show information in a message box with a URL to the right.
        /// </summary>
        /// <param name="aowner">The form that will parents the message box.</param>
        /// <param name="briefMessageText">Provides brief information for the user.</param>
        /// <param name="detailedMessageText">Provides supporting information for the message.</param>
        /// <param name="linkDisplayText">The text that will be displayed in the message box for the link.</param>
        /// <param name="URLString">The URL the hyperlink will send the message to on click.</param>
        /// <param name="product">The product name displayed in the Messagebox title bar.</param>
        public static void ShowInfoWithHyperlink(IWin32Window aowner, string briefMessageText, string detailedMessageText, string linkDisplayText, string URLString, string product)
        {
            HyperlinkMessageBox.ShowHyperlinkMessageBox(aowner, briefMessageText, detailedMessageText, linkDisplayText, URLString, product);
        }
        
        /// <summary>
        /// Show a yes/no to all prompt.
        /// </summary>
        /// <param name="aowner"></param>
        /// <param name="amessage"></param>
        /// <param name="aproduct"></param>
        public static void ShowYesNoToAllPrompt(IWin32Window aowner, string amessage, string aproduct)
        {
            YesNoToAllMessageForm.ShowYesNoToAllPrompt(aowner, amessage, aproduct);
        }

        /// <summary>
        /// Beeps and puts up a message box.
        /// </summary>
        /// <param name="aowner"></param>
        /// <param name="amessage">The message to be displayed.</param>
        /// <param name="aproduct">The text that will be displayed in the message box.</param>
        /// <returns></returns>
        public static DialogResult ShowWarning(object aowner, string amessage, string aproduct)
        {
            // A blank message shows no box at all and reports OK, so callers can pass an empty or
            // whitespace-only message without a separate check.
            if (amessage.IsBlank())
            {
                return DialogResult.OK;
            }

            // The product name is formatted into a localized caption rather than used directly,
            // unlike ShowInfo, which uses it as the title as is.
            string caption = TextManager.Current["hfwfl.warning.ProductProblem", aproduct];
            return MessageBox.Show(aowner as IWin32Window, amessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Beeps and puts up a message box.
        /// </summary>
        /// <param name="aowner"></param>
        /// <param name="amessage">The message to be displayed.</param>
        /// <param name="aproduct">The text that will be displayed as the caption in the message box.</param>
        /// <param name="helpFilePath">Location of help file.</param>
        /// <param name="helpTopicId">help file topic.</param>
        public static DialogResult ShowWarning(IWin32Window aowner, string amessage, string aproduct, string helpFilePath, string helpTopicId)
        {
            // As in the shorter overload, a blank message skips the dialog and returns OK without
            // touching the help file arguments.
            if (amessage.IsBlank())
            {
                return System.Windows.Forms.DialogResult.OK;
            }

            string caption = TextManager.Current["hfwfl.warning.ProductProblem", aproduct];
            // Passing 0 as the options keeps the default message box behaviour, and
            // HelpNavigator.TopicId makes the Help button open helpTopicId inside helpFilePath.
            return System.Windows.Forms.MessageBox.Show(aowner, amessage, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1, 0, helpFilePath, System.Windows.Forms.HelpNavigator.TopicId, helpTopicId);
        }

        /// <summary>
        /// Show warning message. Note this is display to warn about an application problem.
        /// Use ShowMessage to display results like model not converged.
        /// </summary>
        /// <param name="amessage">The message to be displayed.</param>
        /// <param name="aproduct">The text that will be displayed in the message box title bar.</param>
        /// <returns></returns>
        public static DialogResult ShowWarning(string amessage, string aproduct)
        {
            // This overload has no owner, so the box is not parented to any form; a blank message
            // is still swallowed and reported as OK.
            if (amessage.IsBlank())
            {
                return DialogResult.OK;
            }

            string caption = TextManager.Current["hfwfl.warning.ProductProblem", aproduct];
            return MessageBox.Show(amessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// This method confirms deletion with user via a Yes/No Prompt
        /// </summary>
        /// <param name="elementToDeleteLabel">The element to be delete.</param>
        /// <param name="aproduct">The text that will be displayed in the message box title bar.</param>
        /// <returns>The result indicating which bottom was pressed on the MessageBox</returns>
        public static DialogResult ConfirmDeletePermanentlyYesNo(string elementToDeleteLabel, string aproduct)
        {
            string caption = aproduct;
            // The product is the title as given here, with no warning caption wrapping; the prompt
            // text is localized with the element label filled in.
            return MessageBox.Show(TextManager.Current["confirmDeletePermanently", elementToDeleteLabel], caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);            
        }

        /// <summary>
        /// This method confirms deletion with user via a Yes/No Prompt
        /// </summary>
        /// <param name="aproduct">The text that will be displayed in the message box title bar.</param>
        /// <returns>The result indicating which bottom was pressed on the MessageBox</returns>
        public static DialogResult ConfirmMultipleDeletePermanently(string aproduct)
        {
            return MessageBox.Show(TextManager.Current["confirmMultipleDeletePermanently"], aproduct, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// This method confirms an action with the user with Yes/No buttons.
        /// </summary>
        /// <param name="awindow">The current window to display on.</param>
        /// <param name="astringMessage">The caption of the confirmation.</param>
        /// <param name="astringProduct">The product for the message box title bar.</param>
        /// <returns></returns>
        public static DialogResult ConfirmYesNo(IWin32Window awindow, string astringMessage, string astringProduct)
        {
            return MessageBox.Show(awindow, astringMessage, astringProduct, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// This method confirms deletion with user via an OK/Cancel Prompt
        /// </summary>
        /// <param name="elementToDeleteLabel">The element to be delete.</param>
        /// <param name="aproduct">The text that will be displayed in the message box title bar.</param>
        /// <returns>The result indicating which bottom was pressed on the MessageBox</returns>
        public static DialogResult ConfirmDeletePermanently(string elementToDeleteLabel, string aproduct)
        {
            string caption = aproduct;
            // Unlike ConfirmDeletePermanentlyYesNo, this uses OK/Cancel and a warning icon, so
            // callers must test for DialogResult.OK rather than Yes.
            return MessageBox.Show(TextManager.Current["willBeDeletedPermanently", elementToDeleteLabel], caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Displays a question to the user and asks for a Yes/No response.
        /// </summary>
        /// <param name="aquestion">Question to the user (ex. Do you want to save?)</param>
        /// <param name="acaption">Title bar of the message dialog</param>
        /// <returns>DialogResult.Yes --&gt; Yes | DialogResult.No --&gt; No</returns> 
        public static DialogResult ShowQuestion(object aowner, string aquestion, string acaption)
        {
            // Delegates with Button1, which makes Yes the default so pressing Enter answers Yes.
            return MessageBoxLibrary.ShowQuestion(aowner, aquestion, acaption, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Displays a question to the user and asks for a Yes/No response.
        /// </summary>
        /// <param name="aquestion">Question to the user (ex. Do you want to save?)</param>
        /// <param name="acaption">Title bar of the message dialog</param>
        /// <param name="adefaultButton">Which button is the default button</param>
        /// <returns></returns>
        public static DialogResult ShowQuestion(object aowner, string aquestion, string acaption, MessageBoxDefaultButton adefaultButton)
        {
            return MessageBox.Show(aowner as IWin32Window, aquestion, acaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, adefaultButton);
        }

        /// <summary>
        /// Displays a question to the user and asks for a Yes/No/Cancel response.
        /// </summary>
        /// <param name="aquestion">Question to the user (ex. Do you want to save?)</param>
        /// <param name="acaption">Title bar of the message dialog</param>
        /// <returns>DialogResult.Yes --&gt; Yes | DialogResult.No --&gt; No| DialogResult.Cancel --&gt; Cancel</returns>
        public static DialogResult ShowQuestionWithCancel(IWin32Window aowner, string aquestion, string acaption)
        {
            // Any way of dismissing without Yes or No, such as closing the box, comes back as
            // Cancel here.
            return MessageBox.Show(aowner, aquestion, acaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Displays relevant information to the user about ProjectWise.
        /// </summary>
        /// <param name="project">The name of the project that will be displayed in the title bar of the form.</param>
        public static void ShowProjectWiseInformation(IWin32Window aowner, string project)
        {
            // The link text is built by filling the localized ellipsis into the "learn more"
            // string, and the project name becomes the title bar product.
            ShowInfoWithHyperlink(aowner,
                TextManager.Current["hfwfl.ProjectWiseIsNotCurrentlyInstalledOrIsNotEnabled"],
                TextManager.Current["hfwfl.ProjectWiseIsBentleySystemsFlagShipCollaborativeServer"],
                TextManager.Current["hfwfl.LearnMoreAboutProjectWiseWithEllipsis", TextManager.Current["ellipsis"]],
                TextManager.Current["hfwfl.ProjectWiseHyperLink"],
                project);
        }

        /// <summary>
        /// The key selects which remembered answer applies; defaultResult is handed on with it, and
        /// the box defaults to Yes/No buttons.
        /// </summary>
        public static DialogResult ShowStoredResponseMessageBox(PromptKey key, DialogResult defaultResult, IWin32Window aowner, string aprompt, string acaption)
        {
            return StoredResponseMessageBox.Show(key, defaultResult, aowner, aprompt, acaption);
        }

        public static DialogResult ShowStoredResponseMessageBox(PromptKey key, DialogResult defaultResult, IWin32Window aowner, string aprompt, string acaption, MessageBoxButtons buttons)
        {
            return StoredResponseMessageBox.Show(key, defaultResult, aowner, aprompt, acaption, buttons);
        }

        public static DialogResult ShowStoredResponseMessageBox(PromptKey key, DialogResult defaultResult, IWin32Window aowner, string aprompt, string acaption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            // The icon is always Question for this overload; use the full overload to choose
            // another.
            return StoredResponseMessageBox.Show(key, defaultResult, aowner, aprompt, acaption, buttons, MessageBoxIcon.Question, defaultButton);
        }

        public static DialogResult ShowStoredResponseMessageBox(PromptKey key, DialogResult defaultResult, IWin32Window aowner, string aprompt, string acaption, MessageBoxDefaultButton defaultButton)
        {
            // Buttons are fixed to Yes/No here, so only the default button can be changed.
            return StoredResponseMessageBox.Show(key, defaultResult, aowner, aprompt, acaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton);
        }

        public static DialogResult ShowStoredResponseMessageBox(PromptKey key, DialogResult defaultResult, IWin32Window aowner, string aprompt, string acaption,
            MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, string helpFileName, string helpTopicId)
        {
            return StoredResponseMessageBox.Show(key, defaultResult, aowner, aprompt, acaption, buttons, icon, defaultButton, helpFileName, helpTopicId);
        }

        public static DialogResult ShowCONNECTStoredResponseMessageBox(PromptKey key, DialogResult defaultResult, IWin32Window aowner, string aprompt, string acaption, IGlobalUserOptions globalOptions)
        {
            return CONNECTStoredResponseMessageBox.Show(key, defaultResult, aowner, aprompt, acaption, globalOptions);
        }

        public static DialogResult ShowCONNECTStoredResponseMessageBox(PromptKey key, DialogResult defaultResult, IWin32Window aowner, string aprompt, string acaption,
            MessageBoxButtons buttons, IGlobalUserOptions globalOptions)
        {
            return CONNECTStoredResponseMessageBox.Show(key, defaultResult, aowner, aprompt, acaption, buttons, globalOptions);
        }

        public static DialogResult ShowCONNECTStoredResponseMessageBox(PromptKey key, DialogResult defaultResult, IWin32Window aowner, string aprompt, string acaption,
            MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, IGlobalUserOptions globalOptions)
        {
            return CONNECTStoredResponseMessageBox.Show(key, defaultResult, aowner, aprompt, acaption, buttons, MessageBoxIcon.Question, defaultButton, globalOptions);
        }

        public static DialogResult ShowCONNECTStoredResponseMessageBox(PromptKey key, DialogResult defaultResult, IWin32Window aowner, string aprompt, string acaption,
            MessageBoxDefaultButton defaultButton, IGlobalUserOptions globalOptions)
        {
            return CONNECTStoredResponseMessageBox.Show(key, defaultResult, aowner, aprompt, acaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton, globalOptions);
        }

        public static DialogResult ShowCONNECTStoredResponseMessageBox(PromptKey key, DialogResult defaultResult, IWin32Window aowner, string aprompt, string acaption,
            MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, string helpFileName, string helpTopicId, IGlobalUserOptions globalOptions)
        {
            // Always shows the "do not prompt again" check box; call the overload with
            // showDonotPromptAgainCheckbox to hide it.
            return ShowCONNECTStoredResponseMessageBox(key, defaultResult, aowner, aprompt, acaption, buttons, icon, defaultButton, helpFileName, helpTopicId, globalOptions, true);
        }

        public static DialogResult ShowCONNECTStoredResponseMessageBox(PromptKey key, DialogResult defaultResult, IWin32Window aowner, string aprompt, string acaption,
            MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, string helpFileName, string helpTopicId, IGlobalUserOptions globalOptions, bool showDonotPromptAgainCheckbox)
        {
            return CONNECTStoredResponseMessageBox.Show(key, defaultResult, aowner, aprompt, acaption, buttons, icon, defaultButton, helpFileName, helpTopicId, globalOptions, showDonotPromptAgainCheckbox);
        }

        #region Shortcut Methods

        /// <summary>
        /// Message box shortcuts for standard types of messages.  These will check user options for the promptkey and show the message
        /// only if the "Always Prompt Me" is checked.
        /// Otherwise these methods return DialogResult.Yes as a default.
        /// </summary>
        /// <returns></returns>
        public static DialogResult ShowDeleteConfirmationResponseMessageBox(IWin32Window aowner)
        {
            return ShowDeleteConfirmationResponseMessageBox(aowner, TextManager.Current["DeleteConfirmationPrompt"]);
        }

        public static DialogResult ShowDeleteConfirmationResponseMessageBox(IWin32Window aowner, string message)
        {
            // Delete confirmations all share PromptKey.DeleteConfirmationPrompt, so a remembered answer
            // for one applies to every message routed through here, with Yes as the default
            // result.
            return ShowStoredResponseMessageBox(PromptKey.DeleteConfirmationPrompt, DialogResult.Yes, aowner, message, TextManager.Current["deleteItemQuestionCaption"]);
        }

                /// <summary>
        /// Message box shortcuts for standard types of messages.  These will check user options for the promptkey and show the message
        /// only if the "Always Prompt Me" is checked.
        /// Otherwise these methods return DialogResult.Yes as a default.
        /// </summary>
        /// <returns></returns>
        public static DialogResult ShowDeleteUndoConfirmationResponseMessageBox(IWin32Window aowner)
        {
            // Uses the same delete prompt key as plain delete confirmation, so the two prompts
            // share one remembered answer and only the text differs.
            return ShowDeleteConfirmationResponseMessageBox(aowner, TextManager.Current["DeleteUndoConfirmationPrompt"]);
        }
                
        #endregion
        #region Show Exception methods
        /// <summary>
        /// The exception is traced, stack trace included, before the box is shown, because the
        /// dialog blocks until dismissed; the user sees only e.Message.
        /// </summary>
        public static DialogResult ShowException(object owner, Exception e, string product, object caller)
        {
            // Write exception to trace.
            TraceLibrary.WriteLine(HmTraceLevel.Release, caller, "ShowException", e);
            TraceLibrary.WriteLine(HmTraceLevel.Release, e.StackTrace);

            return ShowWarning(owner, e.Message, product);
        }
        #endregion

        #endregion

        /// <summary>
        /// Private constructor, so the class is used only through its static members.
        /// </summary>
        private MessageBoxLibrary()
        {
        }
    }
}
