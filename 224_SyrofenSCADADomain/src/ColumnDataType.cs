/*
 * Classifies a table column's data as Boolean, DateTime, Numeric, String or Unusable.
 */
using System;

namespace Syrofen.SCADA.Domain
{
    public enum ColumnDataType
    {
        Boolean,
        DateTime,
        Numeric,
        String,
        Unusable
    }
}
