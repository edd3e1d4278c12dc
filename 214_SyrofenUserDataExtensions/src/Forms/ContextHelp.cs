namespace Syrofen.UserDataExtensions.Forms
{
    /// <summary>
    /// Help topic ids of the user data extension dialogs.
    /// </summary>
    internal sealed class ContextHelp
    {
        private ContextHelp()
        {
        }

        public const string FormulaFieldEditorForm = "70002";
    }
}
