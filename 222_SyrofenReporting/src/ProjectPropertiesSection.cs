/*
 * Lists the open project's descriptive options as a details section: title, engineer, company,
 * date and notes, in that order, each under a localized label.
 */
using System.Globalization;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Reporting
{
    /// <summary>
    /// The project's title, engineer, company, date and notes.
    /// </summary>
    public class ProjectPropertiesSection : DetailsReportSectionBase
    {
        /// <summary>
        /// Passes scenario id 0; the items read project options only.
        /// </summary>
        public ProjectPropertiesSection(IDomainProject domainProject)
            : base(domainProject, 0, SectionType.ProjectProperties)
        {
        }

        public override string SectionTitle
        {
            get { return TextManager.Current["hr_Section_ProjectProperties"]; }
        }

        protected override void InitializeSectionItemsImpl()
        {
            IProjectOptions options = DomainProject.Options;
            AddSectionItem(TextManager.Current["hr_PP_Title"], options.Title);
            AddSectionItem(TextManager.Current["hr_PP_Engineer"], options.Engineer);
            AddSectionItem(TextManager.Current["hr_PP_Company"], options.Company);
            // The "d" format gives the current culture's short date pattern, without a time part.
            AddSectionItem(TextManager.Current["hr_PP_Date"], options.Date.ToString("d", CultureInfo.CurrentCulture));
            AddSectionItem(TextManager.Current["hr_PP_Notes"], options.Notes);
        }
    }
}
