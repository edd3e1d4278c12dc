// Stand-in for the enums of DevExpress.XtraReports.UI: band kinds, page breaks, vertical anchors,
// group union, multi-column mode, report units, rich text formats and WinForms control drawing.
namespace DevExpress.XtraReports.UI
{
    public enum BandKind
    {
        TopMargin,
        ReportHeader,
        PageHeader,
        GroupHeader,
        Detail,
        GroupFooter,
        ReportFooter,
        PageFooter,
        BottomMargin
    }

    public enum PageBreak
    {
        None,
        BeforeBand,
        AfterBand
    }

    public enum VerticalAnchorStyles
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        Both = 3
    }

    public enum GroupUnion
    {
        None,
        WholePage,
        WithFirstDetail
    }

    public enum MultiColumnMode
    {
        None,
        UseColumnCount,
        UseColumnWidth
    }

    public enum ReportUnit
    {
        HundredthsOfAnInch,
        TenthsOfAMillimeter
    }

    public enum XRRichTextStreamType
    {
        RtfText,
        PlainText,
        HtmlText
    }

    public enum WinControlDrawMethod
    {
        DrawToBitmap,
        DrawToImage
    }
}
