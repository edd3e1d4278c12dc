namespace Syrofen.Framework.Support.FormControlDefinitions
{
    /// <summary>
    /// Group box whose child definitions are fixed when it is constructed.
    /// </summary>
    public class GroupBoxControlDefinition : ControlDefinition
    {
        public GroupBoxControlDefinition(string text, params IControlDefinition[] defs) : base(text)
        {
            Children = new ControlDefinitionsSet(defs);
        }

        public IControlDefinitionsSet Children { get; }
    }
}
