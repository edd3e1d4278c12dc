/*
 * Describes a database column that holds a thematic value. It adds a flag-style ThematicColumnType
 * and the themes that use the column to the base column description.
 * ExtendedDataBuilder.SetAppearance tests the type bitwise to choose between color, texture and
 * texture-coordinate handling.
 */
using System.Collections.Generic;

using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
using Bentley.Exceptions;

namespace Bentley.EngineeringContent.Storage.Oracle.Support
{
    public sealed class ThematicColumnInfo : ECColumnInfo
    {
        private ICollection<Theme> m_themes;
        private ThematicColumnType m_thematicColumnType;

        public ICollection<Theme> Themes
        {
            get
            {
                return m_themes;
            }
        }

        public ThematicColumnType ThematicColumnType
        {
            get
            {
                return m_thematicColumnType;
            }
        }

        public ThematicColumnInfo(
            string tableName,
            string columnName,
            ECRelationalDataTypes relationalDataType,
            ECRelationalDataTypes elementType,
            string columnType,
            ThematicColumnType thematicColumnType,
            ICollection<Theme> associatedThemes)
            : base(tableName, columnName, relationalDataType, elementType, columnType)
        {
            m_themes = associatedThemes;
            m_thematicColumnType = thematicColumnType;
        }

        /// <summary>
        /// Builds an entry with null table and column names and a binary data type, carrying only
        /// the thematic type. Themes is null for such entries, so callers must allow for that.
        /// </summary>
        internal ThematicColumnInfo(
            ThematicColumnType thematicColumnType)
            : base(null, null, ECRelationalDataTypes.RELDATATYPE_Binary)
        {
            m_thematicColumnType = thematicColumnType;
            m_themes = null;
        }
    }
}
