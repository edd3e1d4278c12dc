namespace Syrofen.Framework.Support.FormControlDefinitions
{
    public class FieldControlDefinition : ControlDefinition
    {
        public FieldControlDefinition(string text) : base(text)
        {
        }
    }
}
