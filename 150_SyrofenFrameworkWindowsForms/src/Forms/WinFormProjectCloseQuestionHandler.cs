/*
 * Answers the close-project question by showing CloseProjectForm modally over the stored owner
 * window and returning the result the form records.
 */
using Syrofen.ProjectWiseFacade;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Framework.Windows.Forms.Forms
{
    public class WinFormProjectCloseQuestionHandler : IProjectCloseQuestionHandler
    {
        private object m_OwnerWindow;

        public WinFormProjectCloseQuestionHandler(object ownerWindow)
        {
            m_OwnerWindow = ownerWindow;
        }

        public ProjectCloseResult ShowQuestion(string astringDocumentName)
        {
            CloseProjectForm closeProjectQuestionForm = new CloseProjectForm(astringDocumentName);
            FormLibrary.ShowDialog(closeProjectQuestionForm, m_OwnerWindow, false);
	        // Result is read before Dispose, while the form still exists.
	        ProjectCloseResult closeResult = closeProjectQuestionForm.Result;
	        closeProjectQuestionForm.Dispose();

	        return closeResult;

        }
    }
}
