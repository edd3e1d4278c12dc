/*
 * Element contract: a settable Label, values read and written by field or attribute name, and an
 * ItemType string.
 */
using System;

namespace Syrofen.FenleLix
{
    public interface ISchemaElement
    {
        String Label { get; set; }

        Object GetValue(String fieldName);

        void SetElementValue(String fieldName, Object value);

        Object this[String attributeName] { get; set; }

        String ItemType { get; }
    }
}
