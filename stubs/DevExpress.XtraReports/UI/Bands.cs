// Stand-in for the bands of DevExpress.XtraReports.UI: the horizontal strips of a report (report,
// page and group headers and footers, detail) that hold its controls; the detail band prints once
// per data row, or RepeatCountOnEmptyDataSource times without data.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraReports.UI
{
    public abstract class Band : XRControl
    {
        int m_height = 100;
        PageBreak m_pageBreak = PageBreak.None;

        public abstract BandKind BandKind { get; }

        public override int Height
        {
            get { return m_height; }
            set { m_height = value; }
        }

        /// <summary>
        /// A band is as wide as its report's printable area.
        /// </summary>
        public override int Width
        {
            get
            {
                XtraReport report = Report;
                return report != null && report != this ? (int)report.PrintingSystem.PageSettings.UsablePageSize.Width : base.Width;
            }
            set { base.Width = value; }
        }

        public PageBreak PageBreak
        {
            get { return m_pageBreak; }
            set { m_pageBreak = value; }
        }
    }

    public class MultiColumn
    {
        MultiColumnMode m_mode = MultiColumnMode.None;
        int m_columnCount = 1;
        float m_columnWidth;

        public MultiColumnMode Mode { get { return m_mode; } set { m_mode = value; } }
        public int ColumnCount { get { return m_columnCount; } set { m_columnCount = value; } }
        public float ColumnWidth { get { return m_columnWidth; } set { m_columnWidth = value; } }
    }

    public class DetailBand : Band
    {
        int m_repeatCountOnEmptyDataSource = 1;
        bool m_keepTogetherWithDetailReports;
        readonly MultiColumn m_multiColumn = new MultiColumn();

        public override BandKind BandKind
        {
            get { return BandKind.Detail; }
        }

        /// <summary>
        /// How many times the band prints when the report has no data rows.
        /// </summary>
        public int RepeatCountOnEmptyDataSource
        {
            get { return m_repeatCountOnEmptyDataSource; }
            set { m_repeatCountOnEmptyDataSource = value; }
        }

        public bool KeepTogetherWithDetailReports
        {
            get { return m_keepTogetherWithDetailReports; }
            set { m_keepTogetherWithDetailReports = value; }
        }

        public MultiColumn MultiColumn
        {
            get { return m_multiColumn; }
        }
    }

    public abstract class GroupBand : Band
    {
        bool m_repeatEveryPage;
        int m_level;

        /// <summary>
        /// Prints the band again on every page the group runs onto.
        /// </summary>
        public bool RepeatEveryPage
        {
            get { return m_repeatEveryPage; }
            set { m_repeatEveryPage = value; }
        }

        public int Level
        {
            get { return m_level; }
            set { m_level = value; }
        }
    }

    public class GroupHeaderBand : GroupBand
    {
        GroupUnion m_groupUnion = GroupUnion.None;

        public override BandKind BandKind
        {
            get { return BandKind.GroupHeader; }
        }

        public GroupUnion GroupUnion
        {
            get { return m_groupUnion; }
            set { m_groupUnion = value; }
        }
    }

    public class GroupFooterBand : GroupBand
    {
        public override BandKind BandKind
        {
            get { return BandKind.GroupFooter; }
        }
    }

    public class PageHeaderBand : Band
    {
        public override BandKind BandKind
        {
            get { return BandKind.PageHeader; }
        }
    }

    public class PageFooterBand : Band
    {
        public override BandKind BandKind
        {
            get { return BandKind.PageFooter; }
        }
    }

    public class ReportHeaderBand : Band
    {
        public override BandKind BandKind
        {
            get { return BandKind.ReportHeader; }
        }
    }

    public class ReportFooterBand : Band
    {
        public override BandKind BandKind
        {
            get { return BandKind.ReportFooter; }
        }
    }

    public class TopMarginBand : Band
    {
        public override BandKind BandKind
        {
            get { return BandKind.TopMargin; }
        }
    }

    public class BottomMarginBand : Band
    {
        public override BandKind BandKind
        {
            get { return BandKind.BottomMargin; }
        }
    }

    public class BandCollection : IEnumerable
    {
        readonly XtraReport m_report;
        readonly List<Band> m_bands = new List<Band>();

        public BandCollection(XtraReport report)
        {
            m_report = report;
        }

        public int Count
        {
            get { return m_bands.Count; }
        }

        public Band this[int index]
        {
            get { return m_bands[index]; }
        }

        /// <summary>
        /// The first band of this kind, or null.
        /// </summary>
        public Band this[BandKind kind]
        {
            get
            {
                foreach (Band band in m_bands)
                {
                    if (band.BandKind == kind)
                    {
                        return band;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The band of this name, or null.
        /// </summary>
        public Band this[string name]
        {
            get
            {
                foreach (Band band in m_bands)
                {
                    if (band.Name == name)
                    {
                        return band;
                    }
                }
                return null;
            }
        }

        public void Add(Band band)
        {
            if (band == null || m_bands.Contains(band))
            {
                return;
            }
            m_bands.Add(band);
            band.SetParent(m_report);
        }

        public void AddRange(Band[] bands)
        {
            foreach (Band band in bands)
            {
                Add(band);
            }
        }

        public void Remove(Band band)
        {
            if (band != null && m_bands.Remove(band))
            {
                band.SetParent(null);
            }
        }

        public bool Contains(Band band)
        {
            return m_bands.Contains(band);
        }

        internal List<Band> ToList()
        {
            return new List<Band>(m_bands);
        }

        public IEnumerator GetEnumerator()
        {
            return m_bands.GetEnumerator();
        }
    }
}
