/*
 * Adds a read-only default row height to the flex grid table editor model.
 */
using Syrofen.Support.Support;

using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
    public interface IFlexGridTableEditorModelEx2 : IFlexGridTableEditorModel
    {
        int DefaultRowHeight { get; }
    }
}
