/*
 * Base for every section of the input file. It keeps the bracketed label and a list of field
 * definitions, and its constructor calls InitializeFields so each subclass declares its fields as
 * soon as it is built. Because that call runs inside the base constructor, a subclass's
 * InitializeFields runs before the subclass's own constructor body, with only its field
 * initializers done.
 */
using System;
using System.Collections;

namespace Syrofen.SwmmInputBuilder
{
    public abstract class SwmmInputSection : SwmmElement
    {
        #region Fields

        private IList m_Fields = new ArrayList();
        private string m_stringSectionLabel = string.Empty;
        private int _CacheRowCountThreshold = 5000;

        #endregion Fields

        #region Constructors

        public SwmmInputSection(string sectionLabel)
        {
            m_stringSectionLabel = sectionLabel;
            InitializeFields();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns only the section's header line, such as [JUNCTIONS] plus a newline; writing rows
        /// is left to subclasses.
        /// </summary>
        public override string WriteOutData()
        {
            return "[" + SectionLabel + "]\n";
        }

        protected virtual void AddField(string label)
        {
            Fields.Add(new SwmmSectionField(label, String.Empty));
        }
        protected virtual void AddField(string label, string val)
        {
            Fields.Add(new SwmmSectionField(label, val));
        }

        protected virtual void AddField(string label, string defaultval, Support.Units.Unit siUnit, Support.Units.Unit usUnit)
        {
            Fields.Add(new SwmmUnitizedSectionField(label, defaultval, usUnit, siUnit));
        }

        protected abstract void InitializeFields();

        #endregion Methods

        #region Properties

        public string SectionLabel
        {
            get { return m_stringSectionLabel; }
        }

        public int CacheRowCountThreshold
        {
            get { return _CacheRowCountThreshold; }
            set { _CacheRowCountThreshold = value; }
        }

        protected IList Fields
        {
            get { return m_Fields; }
        }

        #endregion Properties


        public const string ZERO = "0";
        public const string BLANK = "";
        public const string STAR = "*";
    }
}
