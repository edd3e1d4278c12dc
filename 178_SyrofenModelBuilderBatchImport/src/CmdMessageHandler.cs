namespace Syrofen.ModelBuilder.BatchImport
{
	using System;
	using Syrofen.Framework.Windows;
	using Syrofen.Support.Support;
	using Syrofen.Support.User;

	/// <summary>
	/// Basic message handler for displaying questions and warnings from synchonization.
	/// </summary>
    internal class CmdMessageHandler : IMessageHandler, IMessageQuestionHandler
    {
		#region IMessageQuestionHandler Members

		/// <summary>
		/// Shows the question, Always returns No.
		/// </summary>
		/// <param name="question">The question.</param>
		/// <param name="caption">This parameter has no effect in this implementation.</param>
		/// <param name="allowCancel">This parameter has no effect in this implementation.</param>
		/// <returns>
		/// Always returns No.
		/// </returns>
        public MessageHandlerResult ShowQuestion(string question, string caption, bool allowCancel)
        {
            // Blocks until a line is read from the console. Whatever is typed, the answer is still
            // No.
            Console.WriteLine(question);

			Console.ReadLine();

            // Declines every synchronization question, so a batch run never takes the optional
            // path a question offers.
            return MessageHandlerResult.No;
        }

		#endregion

		#region IMessageHandler Members

		/// <summary>
		/// Shows the warning.
		/// </summary>
		/// <param name="astringMessage">The warning message.</param>
        public void ShowWarning(string astringMessage)
        {
            Console.WriteLine(astringMessage);
        }

        #endregion
    }
}
