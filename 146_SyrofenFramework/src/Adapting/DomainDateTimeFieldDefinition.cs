/*
 * Gives a domain field a DateTime value that always falls inside the current culture's calendar
 * range. GetValue reads the raw value through the base class and clamps it to the calendar's
 * minimum or maximum supported date. When the raw value is not a DateTime, it uses the default
 * value or the calendar minimum instead. Format and CustomFormat are plain stored settings that
 * this class never reads.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using System;
using System.Globalization;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Defines the behavior for a column that represents a Date Time.
    /// </summary>
    public class DomainDateTimeFieldDefinition : DomainFieldDefinition, IDateTimeFieldDefinition
    {
        #region Constructors

        public DomainDateTimeFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue)
            : base(aeditormodel, anattribute, aname, adefaultValue)
        {}

        public DomainDateTimeFieldDefinition(IElementEditorModel aeditormodel, FieldDelegate afieldDelegate, string aname)
            : base(aeditormodel, afieldDelegate, aname) {}
        #endregion

        #region IGridColumnDefinition Interface implementation

        /// <summary>
        /// Retrieves the value for this column for the currently selected element
        /// </summary>
        public override object GetValue(int aid)
        {
            try
            {
                // The raw value comes from the base class; the range handling below depends only
                // on whether it is a DateTime.
                object value = GetValueBasic(aid);
                // Null and non-DateTime values, such as a string, both fall to the else branch.
                if (value != null && value is DateTime)
                {
                    // In cases where the Calendar min or max value is returned,
                    // return the Calendar value again, to reset the date the
                    // Editor may have returned.
                    if ((DateTime)value <= CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime)
                    {
                        value = CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime;
                    }
                    else if ((DateTime)value >= CultureInfo.CurrentCulture.Calendar.MaxSupportedDateTime)
                    {
                        value = CultureInfo.CurrentCulture.Calendar.MaxSupportedDateTime;
                    }
                }
                else
                {
                    // The cast throws if DefaultValue is not a DateTime. That lands in the catch
                    // below, so the method returns an empty string rather than a date.
                    if (DefaultValue != null
                        && (DateTime)DefaultValue >= CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime
                        && (DateTime)DefaultValue <= CultureInfo.CurrentCulture.Calendar.MaxSupportedDateTime)
                    {
                        // Use the Default
                        value = DefaultValue;
                    }
                    else
                    {
                        // Also reached when DefaultValue lies outside the calendar range; for
                        // example, a default earlier than the minimum gives the minimum itself.
                        value = CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime;
                    }
                }
                return value;
            }
            catch (Exception e)
            {
                Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Release, this, "GetValue: <" + Name + "> ", e.Message);
                // On any failure the caller gets a string, not a DateTime, so consumers must
                // tolerate both types.
                return "";
            }
        }

        #endregion

        #region IDateTimeFieldDefinition Members
        /// <summary>
        /// Only stored and returned through Format; this class does not act on it.
        /// </summary>
        private DateTimeFormat m_formatDateTime;

        public DateTimeFormat Format
        {
            get { return m_formatDateTime; }
            set { m_formatDateTime = value; }
        }

        private string m_stringCustomFormat;

        public string CustomFormat
        {
            get { return m_stringCustomFormat; }
            set { m_stringCustomFormat = value; }
        }

        #endregion

    }
}
