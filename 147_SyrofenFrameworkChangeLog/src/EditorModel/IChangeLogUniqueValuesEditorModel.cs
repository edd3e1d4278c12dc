/*
 * Describes an element editor model that is also an IEditableObject, exposing a unique values
 * element and a factory for its list view model.
 */
using System.ComponentModel;

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.ChangeLog.Manager;


namespace Syrofen.Framework.ChangeLog.EditorModel
{
    public interface IChangeLogUniqueValuesEditorModel : IElementEditorModel, IEditableObject
    {
        UniqueValuesListViewEditorModel NewUniqueValuesListViewModel();

        IChangeLogUniqueValuesElement ChangeLogUniqueValuesElement { get; }
    }
}
