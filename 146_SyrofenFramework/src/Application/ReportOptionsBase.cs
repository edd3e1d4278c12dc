/*
 * Holds the page settings of a report (header and footer tables with their fonts, page margins and
 * an XML definition filename) and stores them as a storage element. When the global user options
 * are reportable, the constructor lets them fill in this instance. Write emits the header table,
 * the header font attributes, the footer table, the footer font attributes, the margins and
 * XMLDefinition in that order. Read consumes them in the same order, so the two methods must
 * change together. Font family names are checked on both get and set and replaced with a default
 * when invalid.
 */
using System;

using Syrofen.Support.Support;

using Syrofen.Support.Storage;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Application
{
    public abstract class ReportOptionsBase : IStorageElement, IReportOptions
    {
        /// <summary>
        /// Set only when the constructor receives reportable global options; otherwise null.
        /// </summary>
        private IReportableGlobalUserOptions m_reportableGlobalUserOptions;
        private string m_headerFontFamilyName;
        private float m_headerFontSize;
        private int m_headerFontStyle;
        private string m_footerFontFamilyName;
        private float m_footerFontSize;
        private int m_footerFontStyle;
        private double m_doubleLeftMargin;
        private double m_doubleRightMargin;
        private double m_doubleTopMargin;
        private double m_doubleBottomMargin;
        private string m_xmlDefinitionFilename;

        private const int INITIAL_HEADER_FOOTER_CAPACITY = 10;
        private const string REPORT_HEADER_TABLE_ELEMENT_MANAGER_NAME = "ReportHeaderTableElementManager";
        private const string REPORT_FOOTER_TABLE_ELEMENT_MANAGER_NAME = "ReportFooterTableElementManager";

        /// <summary>
        /// Both managers are created by field initializers, which run before the constructor body,
        /// so they already exist when LoadSettingsFromGlobal receives this instance.
        /// </summary>
        private ReportHeaderFooterTableElementManager m_headerTableElementManager
            = new ReportHeaderFooterTableElementManager(REPORT_HEADER_TABLE_ELEMENT_MANAGER_NAME, INITIAL_HEADER_FOOTER_CAPACITY);
        private ReportHeaderFooterTableElementManager m_footerTableElementManager
            = new ReportHeaderFooterTableElementManager(REPORT_FOOTER_TABLE_ELEMENT_MANAGER_NAME, INITIAL_HEADER_FOOTER_CAPACITY);

        /// <summary>
        /// Defaults come from the global options only when they implement
        /// IReportableGlobalUserOptions; otherwise the field stays null and Read falls back to the
        /// current font values.
        /// </summary>
        public ReportOptionsBase(IGlobalUserOptions userOptions)
        {
            if (userOptions is IReportableGlobalUserOptions)
            {
                m_reportableGlobalUserOptions = (IReportableGlobalUserOptions)userOptions;
                // This runs inside the base constructor, so the body of any derived constructor
                // has not yet run when the global options fill this instance.
                m_reportableGlobalUserOptions.LoadSettingsFromGlobal(this);
            }
        }

        public void PostRead()
        {
            return;
        }

        public virtual void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;

            // Advances to the next content node before the header table reads from the same
            // stream.
            xmlStream.NextContentNode();

            // aiVersion is not checked here; it is handed on to both table managers.
            this.HeaderTableElementManager.Read(astream, aiVersion);

            // A missing font attribute falls back to the global user option value, or to the
            // current value when there are none.
            IReportOptions fontDefaults = m_reportableGlobalUserOptions != null ? m_reportableGlobalUserOptions : this;
            this.HeaderFontFamilyName = xmlStream.ReadStringAttribute("HeaderFontFamilyName", fontDefaults.HeaderFontFamilyName);
            // Sizes are stored as double and narrowed back to float here, matching the widening
            // done in Write.
            this.HeaderFontSize = (float)xmlStream.ReadDoubleAttribute("HeaderFontSize", fontDefaults.HeaderFontSize);
            this.HeaderFontStyle = xmlStream.ReadIntAttribute("HeaderFontStyle", fontDefaults.HeaderFontStyle);

            this.FooterTableElementManager.Read(astream, aiVersion);

            this.FooterFontFamilyName = xmlStream.ReadStringAttribute("FooterFontFamilyName", fontDefaults.FooterFontFamilyName);
            this.FooterFontSize = (float)xmlStream.ReadDoubleAttribute("FooterFontSize", fontDefaults.FooterFontSize);
            this.FooterFontStyle = xmlStream.ReadIntAttribute("FooterFontStyle", fontDefaults.FooterFontStyle);

            // A missing margin defaults to 1.0 and a missing XMLDefinition to an empty string,
            // whatever the global options hold.
            this.LeftMargin = xmlStream.ReadDoubleAttribute("LeftMargin", 1.0);
            this.RightMargin = xmlStream.ReadDoubleAttribute("RightMargin", 1.0);
            this.TopMargin = xmlStream.ReadDoubleAttribute("TopMargin", 1.0);
            this.BottomMargin = xmlStream.ReadDoubleAttribute("BottomMargin", 1.0);
            this.XMLDefinitionFilename = xmlStream.ReadStringAttribute("XMLDefinition", string.Empty);
        }

        public virtual void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)astream;

            // The element is named by Name, "ReportOptions".
            xmlStream.WriteStartElement(Name);

            this.HeaderTableElementManager.Write(astream);

            // The attributes go to astream after the header table has written to it, in the order
            // Read expects them.
            astream.WriteAttribute("HeaderFontFamilyName", this.HeaderFontFamilyName);
            astream.WriteAttribute("HeaderFontSize", (double)this.HeaderFontSize);
            astream.WriteAttribute("HeaderFontStyle", this.HeaderFontStyle);

            this.FooterTableElementManager.Write(astream);

            astream.WriteAttribute("FooterFontFamilyName", this.FooterFontFamilyName);
            astream.WriteAttribute("FooterFontSize", (double)this.FooterFontSize);
            astream.WriteAttribute("FooterFontStyle", this.FooterFontStyle);
            
            astream.WriteAttribute("LeftMargin", this.LeftMargin);
            astream.WriteAttribute("RightMargin", this.RightMargin);
            astream.WriteAttribute("TopMargin", this.TopMargin);
            astream.WriteAttribute("BottomMargin", this.BottomMargin);
            astream.WriteAttribute("XMLDefinition", this.XMLDefinitionFilename);

            xmlStream.WriteEndElement();
        }

        #region IStorageElement Members

        /// <summary>
        /// Fixed storage identity of this element.
        /// </summary>
        public int Id
        {
            get { return (22); }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        public string Name
        {
            get { return ("ReportOptions"); }
        }

        public int Version
        {
            get { return (2); }
        }

        #endregion

        #region Properties

        public ReportHeaderFooterTableElementManager HeaderTableElementManager
        {
            get { return m_headerTableElementManager; }
            // Assignment copies the elements into the existing manager instead of replacing it, so
            // any reference to the manager obtained earlier sees the new contents.
            set { CopyTableToElementManager(value, m_headerTableElementManager); }
        }

        public string HeaderFontFamilyName
        {
            get
            {
                // An invalid stored name is overwritten in the field with the TextManager default
                // when read, so this getter can change state.
                if (IsValidFontFamily(m_headerFontFamilyName) == false)
                {
                    m_headerFontFamilyName = TextManager.Current["DefaultTextFontFamilyName"];
                }

                return m_headerFontFamilyName;
            }
            set
            {
                // Invalid names, meaning null or starting with "#", are stored as the
                // DefaultTextFontFamilyName text instead.
                if (IsValidFontFamily(value) == true)
                {
                    m_headerFontFamilyName = value;
                }
                else
                {
                    m_headerFontFamilyName = TextManager.Current["DefaultTextFontFamilyName"];
                }
            }
        }

        public float HeaderFontSize
        {
            get { return m_headerFontSize; }
            set { m_headerFontSize = value; }
        }

        public int HeaderFontStyle
        {
            get { return m_headerFontStyle; }
            set { m_headerFontStyle = value; }
        }

        public ReportHeaderFooterTableElementManager FooterTableElementManager
        {
            get { return m_footerTableElementManager; }
            set { CopyTableToElementManager(value, m_footerTableElementManager); }
        }

        /// <summary>
        /// Follows the same rules as HeaderFontFamilyName, applied to the footer field.
        /// </summary>
        public string FooterFontFamilyName
        {
            get
            {
                if (IsValidFontFamily(m_footerFontFamilyName) == false)
                {
                    m_footerFontFamilyName = TextManager.Current["DefaultTextFontFamilyName"];
                }

                return m_footerFontFamilyName;
            }
            set
            {
                if (IsValidFontFamily(value) == true)
                {
                    m_footerFontFamilyName = value;
                }
                else
                {
                    m_footerFontFamilyName = TextManager.Current["DefaultTextFontFamilyName"];
                }
            }
        }

        public float FooterFontSize
        {
            get { return m_footerFontSize; }
            set { m_footerFontSize = value; }
        }

        public int FooterFontStyle
        {
            get { return m_footerFontStyle; }
            set { m_footerFontStyle = value; }
        }

        /// <summary>
        /// Margins are kept exactly as given, with no range check; only Read supplies 1.0 for a
        /// missing attribute.
        /// </summary>
        public double LeftMargin
        {
            get { return m_doubleLeftMargin; }
            set { m_doubleLeftMargin = value; }
        }

        public double RightMargin
        {
            get { return m_doubleRightMargin; }
            set { m_doubleRightMargin = value; }
        }

        public double TopMargin
        {
            get { return m_doubleTopMargin; }
            set { m_doubleTopMargin = value; }
        }

        public double BottomMargin
        {
            get { return m_doubleBottomMargin; }
            set { m_doubleBottomMargin = value; }
        }

        public string XMLDefinitionFilename
        {
            get { return m_xmlDefinitionFilename; }
            set { m_xmlDefinitionFilename = value; }
        }

        #endregion

        /// <summary>
        /// Used to copy existing collection into element managers
        /// </summary>
        /// <param name="sourceTable">Table containing information to copy</param>
        /// <param name="targetTable">Table that will be updated</param>
        private void CopyTableToElementManager(ReportHeaderFooterTableElementManager sourceTable, ReportHeaderFooterTableElementManager targetTable)
        {
            // Copying a manager onto itself must stop here: Clear would also empty the source, and
            // the loop would then copy nothing.
            if (ReferenceEquals(sourceTable, targetTable))
            {
                return;
            }

            // Clear out target table
            targetTable.Clear();

            // Copy elements from source table into target table
            for (int i = 0; i < sourceTable.Count; ++i)
            {
                // Each element is cast to ReportHeaderFooterTableElement before Add. An element of
                // another type makes the cast throw, leaving the target only partly filled.
                targetTable.Add((ReportHeaderFooterTableElement)sourceTable.ElementAt(i));
            }
        }

        /// <summary>
        /// Accepts any non-null name that does not start with "#", including the empty string.
        /// </summary>
        private bool IsValidFontFamily(string name)
        {
            return name != null && !name.StartsWith("#");
        }
    }
}
