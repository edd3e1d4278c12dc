/*
 * Fixes the zero-based column positions of the change log table as constants, from the timestamp
 * at 0 to the user at 12, which makes thirteen columns in all.
 */
using System;

using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Log;


namespace Syrofen.Framework.ChangeLog.EditorModel
{
    public struct ChangeLogColumnOrder
    {
        public const int DateTime = 0;
        public const int ElementID = 1;    // ID
        public const int ElementTypeLabel = 2;
        public const int ElementLabel = 3;
        public const int Action = 4;
        public const int Context = 5;
        public const int FieldLabel = 6;    // Field
        public const int Value = 7;
        public const int ScenarioLabel = 8; // Scenario
        public const int AlternativeTypeLabel = 9;
        public const int AlternativeID = 10;    // Alt Id
        public const int AlternativeLabel = 11; // Alternative
        public const int User = 12;
    }
}
