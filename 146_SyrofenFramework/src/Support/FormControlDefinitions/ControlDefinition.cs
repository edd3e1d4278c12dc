namespace Syrofen.Framework.Support.FormControlDefinitions
{
    /// <summary>
    /// Base for control descriptions; holds only the display text, fixed at construction.
    /// </summary>
    public abstract class ControlDefinition : IControlDefinition
    {
        public ControlDefinition(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
