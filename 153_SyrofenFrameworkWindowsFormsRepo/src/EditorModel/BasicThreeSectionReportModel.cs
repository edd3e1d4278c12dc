/*
 * Abstract base for report models laid out as a header, a body and a footer. The header and footer
 * controls are not stored here: they are read from the section definitions handed to the
 * constructor, while the body's field controls live in a list of this class's own that subclasses
 * may replace. Each section also carries its own row spacing. Subclasses build the page header and
 * footer controls and lay them out through the four abstract hooks.
 */
using System.Collections;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Windows.Forms.Reporting.EditorModel
{
	public abstract class BasicThreeSectionReportModel: ReportModelBase
	{
        /// <summary>
        /// Passes null for both section definitions, so no header or footer definition is attached.
        /// </summary>
        public BasicThreeSectionReportModel(IProject aproject)
            : this(aproject, null, null)
        {

		}

        /// <summary>Class Constructor.</summary>
        public BasicThreeSectionReportModel(IProject aproject, ReportSectionDefinitionBase headerSectionDefinition, ReportSectionDefinitionBase footerSectionDefinition)
            : base(aproject)
        {
            m_reportHeaderSectionDefinition = headerSectionDefinition;
            m_reportFooterSectionDefinition = footerSectionDefinition;
        }

        /// <summary>
        /// Starts as an empty list and is not tied to any section definition, unlike the title and
        /// footer lists.
        /// </summary>
        private IList m_reportFieldControls = new ArrayList();

		protected IList ReportTitleControls
		{
			// Goes straight to the header definition, so a header definition must have been
			// supplied for this to return a list.
			get { return m_reportHeaderSectionDefinition.ReportControls; }
		}


		protected IList ReportFieldControls
		{
			get { return m_reportFieldControls; }
            set { m_reportFieldControls = value; }
		}


		protected IList ReportFooterControls
		{
			get { return m_reportFooterSectionDefinition.ReportControls; }
		}

		/// <summary>
		/// Each spacing value is 0 until a subclass sets it.
		/// </summary>
		private float m_titleRowSpacing;

		protected float TitleRowSpacing
		{
			get { return m_titleRowSpacing; }
            set { m_titleRowSpacing = value; }
		}

		private float m_bodyRowSpacing;

		protected float BodyRowSpacing
		{
			get { return m_bodyRowSpacing; }
            set { m_bodyRowSpacing = value; }
		}

		private float m_footerRowSpacing;

		protected float FooterRowSpacing
		{
			get { return m_footerRowSpacing; }
            set { m_footerRowSpacing = value; }
		}

		private ReportSectionDefinitionBase m_reportHeaderSectionDefinition;

		protected ReportSectionDefinitionBase ReportHeaderDefinition
		{
			get { return m_reportHeaderSectionDefinition; }
		}

		private ReportSectionDefinitionBase m_reportFooterSectionDefinition;

		protected ReportSectionDefinitionBase ReportFooterDefinition
		{
			get { return m_reportFooterSectionDefinition; }
		}


		protected abstract void BuildPageHeaderControls();


		protected abstract void BuildPageFooterControls();


		protected abstract void LayoutPageHeader();


		protected abstract void LayoutPageFooter();
    }
}
