/*
 * Wraps another IEditField and forwards every member to it, except that single-value reads and
 * writes translate between 0 and an empty value. SetValue stores null when given a boxed int 0,
 * GetValue reports null or DBNull as 0, and DefaultValue is 0, so callers see 0 wherever the
 * wrapped field holds nothing. The bulk SetValues and GetValues calls skip this mapping and pass
 * values through unchanged.
 */
namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
    #region Using Directives

    using System;
    using Syrofen.Support.Support;
    using System.Collections;
    using System.Data;

    #endregion

    public class PatternIdField : IEditField
    {
        #region Fields

        /// <summary>
        /// The wrapped field, stored as given by the constructor; every member reaches it through
        /// PatternField.
        /// </summary>
        private IEditField m_fieldPatternId;

        #endregion

        #region Constructors

        public PatternIdField(IEditField afieldPatternId)
        {
            m_fieldPatternId = afieldPatternId;
        }

        #endregion

        #region Implementation of IEditField

        public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value)
        {
            PatternField.SetValues(operation, value);
        }
        public void SetValue(int id, object value)
        {
            
            // Only a boxed int matches: an int 0 becomes null, while a long or double 0, or an int
            // 5, is stored unchanged.
            if (value is int && (int)value == 0)
                PatternField.SetValue(id, null);
            else
                PatternField.SetValue(id, value); 
        }

        public object GetValue(int id)
        {
            var v = PatternField.GetValue(id);
            if (v == null || v == DBNull.Value)
                return 0;
            else
                return v;
        }

        /// <summary>
        /// Returns the wrapped values as they are, so an empty entry can appear here as null or
        /// DBNull even though GetValue would report it as 0.
        /// </summary>
        public IDictionary GetValues(HmIDCollection ids)
        {
            return PatternField.GetValues(ids);
        }

        public System.Collections.IDictionary GetValues()
        {
            return PatternField.GetValues();
        }

        public object DefaultValue
        {
            get { return 0; }
        }

        #endregion

        #region Implementation of IField

        public int Id
        {
            get { return PatternField.Id; }
        }

        public string Notes
        {
            get { return PatternField.Notes; }
            set { PatternField.Notes = value; }
        }

        public string Name
        {
            get { return PatternField.Name; }
        }

        public Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get { return PatternField.FieldDataType; }
        }

        public string Label
        {
            get { return PatternField.Label; }
            set { PatternField.Label = value; }
        }

        public string Category
        {
            get { return PatternField.Category; }
            set { PatternField.Category = value; }
        }

        #endregion

        private IEditField PatternField
        {
            get
            {
                return m_fieldPatternId;
            }
        }
    }
}
