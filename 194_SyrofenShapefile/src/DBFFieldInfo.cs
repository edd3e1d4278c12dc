using CodeBase;
using System;

namespace Syrofen.Shapefile
{
    public class DBFFieldInfo
    {
        /// <summary>
        /// Defaults used when a Numeric or Float type is given without its own length: N(11,0) and
        /// F(19,11).
        /// </summary>
        private const int DEFAULT_INTEGER_SIZE = 11;
        private const int DEFAULT_FLOAT_SIZE = 19;
        private const int DEFAULT_FLOAT_DECIMAL_DIGITS = 11;
        private const int MAX_FIELDNAME_LENGTH = 10;
        private const int MAX_TEXT_LENGTH = 254;

        private DBFFieldType m_FieldType;
        private string m_FieldName;
        private int m_FieldLength;
        private int m_NumberOfDecimalDigits;

        public DBFFieldInfo() : this(null, DBFFieldType.Unknown)
        {
        }

        /// <summary>
        /// Initializes a new DBF field with the given name.
        /// Values of m_NumberOfDecimalDigits and m_FieldLength are set to a default value
        /// when type == Float or Numeric.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="type"></param>
        public DBFFieldInfo(string fieldName, DBFFieldType type)
        {
            this.m_FieldName = fieldName;
            if (type == DBFFieldType.Numeric)
                m_FieldLength = DEFAULT_INTEGER_SIZE;
            else if (type == DBFFieldType.Float)
            {
                m_FieldLength = DEFAULT_FLOAT_SIZE;
                m_NumberOfDecimalDigits = DEFAULT_FLOAT_DECIMAL_DIGITS;
            }
            m_FieldType = type;
        }

        /// <summary>
        /// Name of the field; beware of length and content constraints by data case type being used.
        /// </summary>
        public string FieldName
        {
            get { return m_FieldName; }
            set { m_FieldName = value; }
        }

        /// <summary>
        /// Type of the field.
        /// Default values of m_NumberOfDecimalDigits and m_FieldLength will be set
        /// when type == Float or Numeric and is set for the first time.
        /// </summary>
        public DBFFieldType FieldType
        {
            get { return m_FieldType; }
            set
            {
                m_FieldType = value;
                // Numeric gets its default length only when none is set yet; an explicit length is
                // kept.
                if (m_FieldType == DBFFieldType.Numeric && m_FieldLength <= 0)
                {
                    m_FieldLength = DEFAULT_INTEGER_SIZE;
                    return;
                }
                // Float defaults apply only when both length and decimals are unset, so a
                // length-only setting keeps zero decimals.
                if (m_FieldType == DBFFieldType.Float && m_FieldLength <= 0 && m_NumberOfDecimalDigits <= 0)
                {
                    m_FieldLength = DEFAULT_FLOAT_SIZE;
                    m_NumberOfDecimalDigits = DEFAULT_FLOAT_DECIMAL_DIGITS;
                }
            }
        }

        /// <summary>
        /// Length of the field in number of characters you can save in a field.
        /// </summary>
        public int FieldLength
        {
            get { return m_FieldLength; }
            set { m_FieldLength = value; }
        }

        /// <summary>
        /// When the field is a real/float/double/numeric data type this specfies the number of digits to show/save after 0.00
        /// </summary>
        public int NumberOfDecimalPlaces
        {
            get { return m_NumberOfDecimalDigits; }
            set { m_NumberOfDecimalDigits = value; }
        }

        /// <summary>
        /// Specfies the maximum number of characters in a field name.
        /// The constant is 10. Data that's read out that is longer than the maximum 
        /// field length is truncated.  Data that's written that's longer than the maximum 
        /// field name will be truncated.
        /// </summary>
        public static int MaxFieldNameLength
        {
            get { return MAX_FIELDNAME_LENGTH; }
        }

        /// <summary>
        /// The max number of characters that may be held/saved in a Text field in a DBASE file.
        /// </summary>
        public static int MaxTextFieldLength
        {
            get { return MAX_TEXT_LENGTH; }
        }

        /// <summary>
        /// Creates a field description from the given CodeBase field.
        /// </summary>
        /// <param name="field"></param>
        internal static DBFFieldInfo FromField4(Field4 field)
        {
            string fieldName = field.name();
            char type = field.type();
            int length = (int)field.len();
            int decimals = field.decimals();

            // Type is set in the constructor first, then length and decimals from the file replace
            // any defaults it chose.
            DBFFieldInfo fieldInfo = new DBFFieldInfo(fieldName, GetDBFFieldTypeFor(type));
            fieldInfo.FieldLength = length;
            fieldInfo.NumberOfDecimalPlaces = decimals;
            return fieldInfo;
        }

        /// <summary>
        /// Returns the DBFFieldType enum value that matches the data type specified in the code base column type parameter
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static DBFFieldType GetDBFFieldTypeFor(char type)
        {
            switch (type)
            {
                case 'F': return DBFFieldType.Float;
                case 'B': return DBFFieldType.Double;
                case 'N': return DBFFieldType.Numeric;
                case 'L': return DBFFieldType.Boolean;
                case 'D': return DBFFieldType.DateTime;
                case 'M': return DBFFieldType.Memo;
                case 'Y': return DBFFieldType.Currency;
                // Any type code not listed, including 'C', is read back as String.
                default: return DBFFieldType.Text;    // Current, Binary and OLE are all treated at text in this framework 
            }
        }

        /// <summary>
        /// Returns the Code base data type for the type assigned in this instance.
        /// </summary>
        /// <returns></returns>
        internal char GetCodeBaseFieldType()
        {
            switch (this.FieldType)
            {
                case DBFFieldType.Currency:
                    return 'Y';
                case DBFFieldType.Float:
                    return 'F';
                case DBFFieldType.Double:
                    return 'B';
                case DBFFieldType.Numeric:
                    return 'N';
                case DBFFieldType.Boolean:
                    return 'L';
                case DBFFieldType.DateTime:
                    return 'D';
                // Date and DateTime both map to 'D', so a round trip through the file always gives
                // DateTime.
                case DBFFieldType.Date:
                    return 'D';
                case DBFFieldType.Memo:
                    return 'M';
                default:
                    // Unknown and String both create a character field.
                    return 'C';
            }
        }
    }
}
