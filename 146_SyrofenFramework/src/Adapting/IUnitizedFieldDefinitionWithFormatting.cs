using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Field definition that decides whether the unit label shown in the column header is
    /// displayed.
    /// </summary>
    public interface IUnitizedFieldDefinitionWithFormatting : IFieldDefinition
    {
        /// <summary>
        /// This allows the setting to show or hide the units label if a units label is present in the column header.
        /// </summary>
        bool ShowDisplayUnitText { get; }
    }
}
