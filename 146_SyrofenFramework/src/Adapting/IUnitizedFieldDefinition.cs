/*
 * Extends a field definition with its display unit, that unit's label and a numeric formatter
 * editor model.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Adapting
{
    public interface IUnitizedFieldDefinition : IFieldDefinition
    {
        Unit DisplayUnit { get; }
        string DisplayUnitLabel { get; }
        NumericFormatterEditorModel NumericFormatterEditorModel();
    }
}
