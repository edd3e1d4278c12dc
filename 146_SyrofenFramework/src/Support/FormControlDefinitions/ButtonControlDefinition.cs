using System;

namespace Syrofen.Framework.Support.FormControlDefinitions
{
    /// <summary>
    /// Describes a button by its caption and the handler to run on click.
    /// </summary>
    public class ButtonControlDefinition : ControlDefinition
    {
        public ButtonControlDefinition(string text, Action<object, EventArgs> clickAction) : base(text)
        {
            ClickAction = clickAction;
        }

        public Action<object, EventArgs> ClickAction { get; }
    }
}
