
/*
 * Declares read-only footer content: model, company and product text, plus date and page-number
 * flags.
 */
namespace Syrofen.Reporting
{
    public interface IReportFooter
    {
        string ModelFileName { get; }
        string CompanyName { get; }
        string CompanyAddress { get; }
        string ProductName { get; }
        string ProductVersion { get; }
        bool IncludeDate { get; }
        bool IncludePageNumber { get; }
    }
}
