/*
 * Describes one attribute: its field data type, CLR type, type category, storage unit, default
 * value, id, category and notes, with a validater for allowed choices. Only Category and Notes can
 * be set.
 */
using Syrofen.Support.Support;
using System;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Manager
{
    public interface IAttributeDefinition : INamable, IEditLabeled
    {
        FieldDataType FieldDataType { get;}
        string Category { get; set; }
        object DefaultValue { get; }
        int Id { get; }
        string Notes { get; set; }
        Type Type { get; }
        string TypeCategory { get; }
        Unit StorageUnit { get; }
        IChoiceValidater Validater { get; }
    }
}
