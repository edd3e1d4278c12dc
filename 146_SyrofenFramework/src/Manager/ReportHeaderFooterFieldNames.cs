/*
 * Field names for the left, center and right aligned text of a report header or footer.
 */
namespace Syrofen.Framework.Manager
{
    public struct ReportHeaderFooterFieldNames
    {
        public const string LeftAlignField = "LeftAlignment";
        public const string CenterAlignField = "CenterAlignment";
        public const string RightAlignField = "RightAlignment";
    }
}
