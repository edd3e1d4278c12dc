using System;

namespace Syrofen.ScenarioComparison.Domain.Engine
{
    /// <summary>
    /// Maps a field's data type to the comparer used to decide whether two values of that type are
    /// equal.
    /// </summary>
    public static class FieldComparerFactory
    {
        public static System.Collections.IComparer NewComparer(Syrofen.Support.Support.FieldDataType dataType)
        {
            switch (dataType)
            {
                case Syrofen.Support.Support.FieldDataType.Boolean:
                    return new BooleanFieldComparer();
                case Syrofen.Support.Support.FieldDataType.DateTime:
                    return new DateTimeComparer();
                case Syrofen.Support.Support.FieldDataType.Integer:
                case Syrofen.Support.Support.FieldDataType.Referenced:
                case Syrofen.Support.Support.FieldDataType.Enumerated:
                    // ID and enumeration values are stored as Int32, so they share the integer
                    // comparer.
                    return new IntegerFieldComparer();
                case Syrofen.Support.Support.FieldDataType.OBJECT:
                case Syrofen.Support.Support.FieldDataType.Text:
                    // Object fields are compared as text; a value that is not a String compares
                    // equal to any other non-String.
                    return new TextFieldComparer();
                case Syrofen.Support.Support.FieldDataType.Real:
                    return new RealFieldComparer();
            }
            // Collection and any other unlisted type have no comparer; collections are handled by
            // walking their sub-fields instead.
            throw new ArgumentException();
        }
    }
}
