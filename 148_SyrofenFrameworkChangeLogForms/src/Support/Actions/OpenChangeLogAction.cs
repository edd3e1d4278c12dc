/*
 * Opens the project's change log window as a modeless form. Before that it records a feature-usage
 * mark and, when change tracking is switched off, asks the user whether to view the log anyway.
 * ExecuteImpl stores the owner window and product label in properties that ShowQuestion and
 * ShowWarning read later, so those handlers depend on ExecuteImpl having run first. The selection
 * and zoom collaborators given to the constructor go unchanged into ChangeLogFormModel, together
 * with the action itself, which implements the question and warning handler interfaces. The
 * confirmation goes through an injected question handler when one is given, and otherwise straight
 * to a message box.
 */
using System;
using System.Windows.Forms;
using Syrofen.Domain.DataObjects.Log;
using Syrofen.Framework.Application;
using Syrofen.Framework.ChangeLog.Application;
using Syrofen.Framework.ChangeLog.Forms.Forms;
using Syrofen.Framework.ChangeLog.Forms.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Adapting;
namespace Syrofen.Framework.ChangeLog.Forms.Support.Actions
{
    /// <summary>
    /// The bool result reports whether the window was shown (true) or the user declined to view it
    /// with tracking off (false).
    /// </summary>
    public class OpenChangeLogAction : FeatureTrackingActionBase<bool, IQueryApplicationState> , IMessageQuestionHandler, IMessageHandler
    {
        #region Construction

        /// <summary>
        /// Passes a null question handler, so ExecuteImpl falls back to a plain message box for its
        /// confirmation.
        /// </summary>
        public OpenChangeLogAction(IQueryApplicationState queryApplicationState, int elementID, 
            ISelectionSetInteraction selectionSetInteraction, ISelectedElementsProvider selectedElementsProvider, ISelectionInteraction selectionInteraction, ZoomToElementHandler zoomToDelegate)
            : this(queryApplicationState, elementID, selectionSetInteraction, selectedElementsProvider,selectionInteraction,zoomToDelegate, null)
        {
        }

        public OpenChangeLogAction(IQueryApplicationState queryApplicationState, int elementID,
            ISelectionSetInteraction selectionSetInteraction, ISelectedElementsProvider selectedElementsProvider,
            ISelectionInteraction selectionInteraction, ZoomToElementHandler zoomToDelegate, IMessageQuestionHandler messageQuestionHandler)
            : base("OpenChangeLogAction", queryApplicationState)
        {
            ElementID = elementID;
            SelectionSetInteraction = selectionSetInteraction;
            SelectedElementsProvider = selectedElementsProvider;
            SelectionInteraction = selectionInteraction;
            ZoomToDelegate = zoomToDelegate;
            MessageQuestionHandler = messageQuestionHandler;
        }
        #endregion

        #region IMessageQuestionHandler Members

         /// <summary>
         /// Translates the message box answer into a MessageHandlerResult, and any answer other
         /// than Yes, No or Cancel throws InvalidOperationException. OwnerWindow is null until
         /// ExecuteImpl has run.
         /// </summary>
         public MessageHandlerResult ShowQuestion(string question, string caption, bool allowCancel)
        {
            switch ( allowCancel ? MessageBoxLibrary.ShowQuestionWithCancel(OwnerWindow, question, caption) : MessageBoxLibrary.ShowQuestion(OwnerWindow, question, caption) )
            {
                case DialogResult.Yes:
                    return MessageHandlerResult.Yes;
                case DialogResult.No:
                    return MessageHandlerResult.No;
                case DialogResult.Cancel:
                    return MessageHandlerResult.Cancel;
                default:
                    throw new InvalidOperationException();
            }
        }

        #endregion

        #region Interface IMessageHandler

        public void ShowWarning(string astringMessage)
        {
            // ProductLabel is only set by ExecuteImpl, so before that it is null and is replaced
            // here with an empty caption.
            if (string.IsNullOrEmpty(ProductLabel))
                ProductLabel = string.Empty;
            MessageBoxLibrary.ShowWarning(astringMessage,ProductLabel);

        }

        #endregion
        #region Overrides

        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
           
            IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
             // The mark is recorded before the user is asked anything, so a declined prompt still
             // counts as use of the feature.
             applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
            OwnerWindow = applicationModel.UserInterface.OwnerWindow as IWin32Window;
            ProductLabel = applicationModel.Description.Label;

            // The prompt is skipped when tracking is on, or when a change log form for the current
            // project is already open, so bringing up an existing window never asks again.
            if (!queryApplicationState.QueryCurrentProject<IDomainProject>().DomainDataSet.ChangeTrackingEnabled
                && !ModelessFormRegistry.Current.IsFormOpen(applicationModel.ProjectManager.CurrentProject, typeof(ChangeLogForm)))
            {
                // Only an explicit No stops the action. With an injected handler, a Cancel answer
                // also lets the window open.
                if (MessageQuestionHandler != null)
                {
                    if (MessageQuestionHandler.ShowQuestion(TextManager.Current["ViewTrackedChangesWithDisabledTracking"], applicationModel.Description.Label, false) == MessageHandlerResult.No)
                        return false;
                }
                else if (MessageBoxLibrary.ShowQuestion(OwnerWindow, TextManager.Current["ViewTrackedChangesWithDisabledTracking"], applicationModel.Description.Label) == DialogResult.No)
                {
                    return false;
                }

            }
            // The wait cursor is reset by the form's Load handler, so it stays up while the form
            // and its model are being built.
            Cursor.Current = Cursors.WaitCursor;
            // The registry keys forms by project and form type, and the factory lambda builds the
            // form with a model bound to the current project.
            ModelessFormRegistry.Current.ShowForm(applicationModel.ProjectManager.CurrentProject, typeof(ChangeLogForm), () =>
                   {
                       ChangeLogForm form = new ChangeLogForm(
                           new ChangeLogFormModel(applicationModel,
                                                  applicationModel.ProjectManager.CurrentProject, this,
                                                  SelectionSetInteraction, SelectedElementsProvider, SelectionInteraction, ZoomToDelegate));
                       form.Load += (sender, e) => Cursor.Current = Cursors.Default;
                       return form;
                   }, applicationModel.UserInterface.OwnerWindow);
            return true;
        }
        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.FileChangeLog; }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Selection and zoom collaborators, handed unchanged to ChangeLogFormModel.
        /// </summary>
        ISelectionSetInteraction SelectionSetInteraction { get; set; }
        ISelectedElementsProvider SelectedElementsProvider { get; set; }
        ISelectionInteraction SelectionInteraction { get; set; }
        int ElementID { get; set; }
        IWin32Window OwnerWindow { get; set; }
        string ProductLabel { get; set; }

        ZoomToElementHandler ZoomToDelegate { get; set; }
        /// <summary>
        /// Optional; when null, ExecuteImpl asks through MessageBoxLibrary instead.
        /// </summary>
        IMessageQuestionHandler MessageQuestionHandler { get; set; }

        #endregion
    }
}
