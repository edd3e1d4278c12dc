namespace Syrofen.Framework.Support.FormControlDefinitions
{
    /// <summary>
    /// Describes a read-only piece of text shown on a form.
    /// </summary>
    public class InfoTextControlDefinition : ControlDefinition
    {
        public InfoTextControlDefinition(string text) : base(text)
        {
        }
    }
}
