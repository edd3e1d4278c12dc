/*
 * Stores the date and time display settings of a field: a DateTimeFormat choice and a custom
 * format string. Both are plain read/write values with no checks, and nothing here ties
 * CustomFormat to Format.
 */
#region Using directives

using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Framework.Adapting
    {
    /// <summary>
    /// Summary description for DateTimeFieldDefinition.
    /// </summary>
    public class DateTimeFieldDefinition : FieldDefinition, IDateTimeFieldDefinition
        {
        #region Constructors

        public DateTimeFieldDefinition(IElementEditorModel adeemb, IField aiam, string asName)
            : base(adeemb, aiam, asName) { }

        #endregion Constructors

        #region Data Members
        DateTimeFormat m_datetimeformat;
        /// <summary>
        /// Null until assigned; the setter accepts any string, including null.
        /// </summary>
        string m_stringCustomFormat;
        #endregion Data Members

        #region Public IFieldDefinition members
        public string CustomFormat
            {
            get { return m_stringCustomFormat; }
            set { m_stringCustomFormat = value; }
            } // end CustomFormat

        public DateTimeFormat Format
            {
            get { return m_datetimeformat; }
            set { m_datetimeformat = value; }
            } // end Format
        #endregion Public IFieldDefinition members
        } // end class DateTimeFieldDefinition
    } // end namespace Syrofen.Framework.Adapting
