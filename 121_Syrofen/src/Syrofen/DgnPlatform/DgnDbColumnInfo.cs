/*
 * Holds the description of one column: its name, the .NET type of its values and its unit. The
 * values are set only by the internal constructor and exposed through read-only properties.
 */
using System;
using Syrofen.Support.Units;

namespace Syrofen.DgnPlatform
{
    public class DgnDbColumnInfo
    {
        private string m_name;
        private Type m_dataType;
        private Unit m_unit;

        internal DgnDbColumnInfo(string name, Type dataType, Unit unit)
        {
            m_name        = name;
            m_dataType    = dataType;
            m_unit        = unit;
        }

        public string Name
        {
            get { return m_name; }
        }

        public Type DataType
        {
            get { return m_dataType; }
        }

        public Unit Unit
        {
            get { return m_unit; }
        }
    }
}
