namespace Syrofen.ModelBuilder.BatchImport
{
	using Syrofen.Support.User;

	/// <summary>
	/// Basic prompt automatically accepts whenever a Yes/No/ToAll Prompt comes up.
	/// </summary>
    internal class YesNoToAllMessagePrompt : IYesNoToAllPrompt
    {
		#region IYesNoToAllPrompt Members

		/// <summary>
		/// Gets or sets the default button.
		/// </summary>
		/// <remarks>Has no effect</remarks>
        public DialogYesNoToAllResult DefaultButton { get; set; }

		/// <summary>
		/// Gets or sets the message.
		/// </summary>
		/// <remarks>Has no effect</remarks>
        public string Message { get; set; }

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <remarks>Has no effect</remarks>
        public string Title { get; set; }

		/// <summary>
		/// Automatically returns DialogYesNoToAllResult.Yes when called.
		/// </summary>
		/// <returns>DialogYesNoToAllResult.Yes</returns>
        public DialogYesNoToAllResult ShowMessage()
        {
            // Answers Yes to every prompt so that unattended runs never stop. The properties set
            // beforehand are ignored.
            return DialogYesNoToAllResult.Yes;
        }

		#endregion
	}
}
