namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Marks a property grid model that shows a graph element (the graph manager's selection);
    /// the parent window treats such a selection as a graph rather than a domain element.
    /// </summary>
    public interface IGraphElementPropertyGridEditorModel : IPropertyGridEditorModel
    {
    }
}
