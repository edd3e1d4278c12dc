// Part of the DevExpress.XtraReports stand-in: lays a report out onto pages. Bands print in order
// (report header, group headers, the detail band once per data row, group footers, report
// footer); a subreport's bands flow in where it stands. Each band's controls become bricks; text
// that does not fit grows its control (and table row), pushing the controls below it down. Blocks
// that do not fit the page are split between bricks onto the next page, where the page header and
// the repeating group headers print first; the page footer closes each page.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.Native
{
    /// <summary>
    /// Build clears the pages, reads the page size, margins and usable height, and runs StartPage,
    /// RenderReport and FinishPage. It then gives each page-info brick its page number and the page
    /// count. Each RenderReport pushes a DataContext, and unsourced bindings read the current row
    /// of the control's own report, else of the innermost report with a data source. RenderBand
    /// sorts controls by top and shifts each down by the largest growth of controls ending above
    /// it. Emit places blocks at the current y. It moves a keep-together block to a new page, or
    /// else splits the block at the top of the first brick that overruns.
    /// </summary>
    public class DocumentBuilder
    {
        const float Epsilon = 0.01f;

        readonly XtraReport m_report;
        readonly List<Block> m_repeatHeaders = new List<Block>();
        readonly List<Block> m_repeatFooters = new List<Block>();
        readonly List<KeyValuePair<PageInfoTextBrick, int>> m_pageInfos = new List<KeyValuePair<PageInfoTextBrick, int>>();
        readonly List<DataContext> m_dataContexts = new List<DataContext>();
        readonly HashSet<DocumentBand> m_placedBands = new HashSet<DocumentBand>();
        PrintingSystem m_printingSystem;
        Document m_document;
        Size m_pageSize;
        Margins m_margins;
        float m_contentHeight;
        Band m_pageHeader;
        Band m_pageFooter;
        float m_footerReserve;
        PSPage m_page;
        float m_y;
        float m_contentTop;
        bool m_pageHasContent;
        bool m_stopped;

        public DocumentBuilder(XtraReport report)
        {
            m_report = report;
        }

        public void Stop()
        {
            m_stopped = true;
        }

        public void Build()
        {
            m_printingSystem = m_report.PrintingSystem;
            m_document = m_printingSystem.Document;
            m_document.Pages.Clear();
            m_document.Name = string.IsNullOrEmpty(m_report.Name) ? "Document" : m_report.Name;
            m_document.IsCreating = true;
            try
            {
                XtraPageSettings settings = m_printingSystem.PageSettings;
                Rectangle bounds = settings.Bounds;
                m_pageSize = bounds.Size;
                m_margins = new Margins(settings.Margins.Left, settings.Margins.Right, settings.Margins.Top, settings.Margins.Bottom);
                m_contentHeight = Math.Max(1f, settings.UsablePageSize.Height);
                m_pageHeader = VisibleBand(m_report, BandKind.PageHeader);
                m_pageFooter = VisibleBand(m_report, BandKind.PageFooter);
                m_footerReserve = m_pageFooter != null ? m_pageFooter.Height : 0;

                StartPage();
                RenderReport(m_report, 0f, true);
                FinishPage();

                int pageCount = m_document.Pages.Count;
                foreach (KeyValuePair<PageInfoTextBrick, int> pageInfo in m_pageInfos)
                {
                    pageInfo.Key.SetPageNumbers(pageInfo.Value + 1, pageCount);
                }
                m_printingSystem.ProgressReflector.Position = 100;
            }
            finally
            {
                m_document.IsCreating = false;
            }
            m_printingSystem.OnDocumentChanged();
        }

        static Band VisibleBand(XtraReport report, BandKind kind)
        {
            Band band = report.Bands[kind];
            return band != null && band.Visible ? band : null;
        }

        #region Reports and bands

        void RenderReport(XtraReport report, float x, bool top)
        {
            if (m_stopped || report == null)
            {
                return;
            }
            report.CurrentRowIndex = 0;
            DataContext context = new DataContext(report);
            m_dataContexts.Add(context);
            try
            {
                if (!report.RaiseBeforePrint())
                {
                    return;
                }
                List<Band> bands = report.Bands.ToList();
                List<GroupHeaderBand> groupHeaders = new List<GroupHeaderBand>();
                List<GroupFooterBand> groupFooters = new List<GroupFooterBand>();
                foreach (Band band in bands)
                {
                    if (band is GroupHeaderBand) groupHeaders.Add((GroupHeaderBand)band);
                    if (band is GroupFooterBand) groupFooters.Add((GroupFooterBand)band);
                }
                groupFooters.Reverse();

                RenderBand(report.Bands[BandKind.ReportHeader], x, null);
                if (!top)
                {
                    RenderBand(report.Bands[BandKind.PageHeader], x, null);
                }

                int repeatHeaderCount = m_repeatHeaders.Count;
                foreach (GroupHeaderBand header in groupHeaders)
                {
                    if (header.RepeatEveryPage)
                    {
                        List<Block> blocks = new List<Block>();
                        RenderBand(header, x, blocks);
                        foreach (Block block in blocks)
                        {
                            m_repeatHeaders.Add(block.Clone());
                            Emit(block);
                        }
                    }
                    else
                    {
                        RenderBand(header, x, null);
                    }
                }

                int repeatFooterCount = m_repeatFooters.Count;
                List<GroupFooterBand> plainFooters = new List<GroupFooterBand>();
                foreach (GroupFooterBand footer in groupFooters)
                {
                    if (footer.RepeatEveryPage && footer.Visible)
                    {
                        List<Block> blocks = new List<Block>();
                        RenderBand(footer, x, blocks);
                        m_repeatFooters.Add(Block.Join(blocks));
                    }
                    else
                    {
                        plainFooters.Add(footer);
                    }
                }

                DetailBand detail = report.Bands[BandKind.Detail] as DetailBand;
                if (detail != null)
                {
                    int count = context.Rows.Count > 0 ? context.Rows.Count : detail.RepeatCountOnEmptyDataSource;
                    for (int i = 0; i < count && !m_stopped; i++)
                    {
                        context.Index = i;
                        report.CurrentRowIndex = i;
                        RenderBand(detail, x, null);
                        if (top)
                        {
                            m_printingSystem.ProgressReflector.Position = (i + 1) * 100 / count;
                        }
                    }
                }

                m_repeatHeaders.RemoveRange(repeatHeaderCount, m_repeatHeaders.Count - repeatHeaderCount);
                List<Block> endingFooters = m_repeatFooters.GetRange(repeatFooterCount, m_repeatFooters.Count - repeatFooterCount);
                m_repeatFooters.RemoveRange(repeatFooterCount, m_repeatFooters.Count - repeatFooterCount);
                foreach (Block footer in endingFooters)
                {
                    Emit(footer);
                }
                foreach (GroupFooterBand footer in plainFooters)
                {
                    RenderBand(footer, x, null);
                }

                RenderBand(report.Bands[BandKind.ReportFooter], x, null);
                if (!top)
                {
                    RenderBand(report.Bands[BandKind.PageFooter], x, null);
                }
                report.RaiseAfterPrint();
            }
            finally
            {
                m_dataContexts.Remove(context);
            }
        }

        /// <summary>
        /// Prints one instance of the band at x. Its blocks go to the pages, or into sink when one
        /// is given (then subreports and page breaks in it are left out).
        /// </summary>
        void RenderBand(Band band, float x, List<Block> sink)
        {
            if (band == null || !band.Visible || m_stopped)
            {
                return;
            }
            ApplyBindings(band);
            if (!band.RaiseBeforePrint() || !band.Visible)
            {
                return;
            }
            bool pageBand = band is PageHeaderBand || band is PageFooterBand;
            if (band.PageBreak == PageBreak.BeforeBand && !pageBand && sink == null)
            {
                NewPageIfContent();
            }
            SelfGeneratedDocumentBand documentBand = new SelfGeneratedDocumentBand(band);
            List<XRControl> controls = SortedByTop(band.Controls.ToList());
            Block block = new Block(documentBand, band.KeepTogether);
            Growth growth = new Growth();
            float origin = 0;
            float total = 0;
            foreach (XRControl control in controls)
            {
                XRSubreport subreport = control as XRSubreport;
                if (subreport != null || control is XRPageBreak)
                {
                    if (sink != null || !control.Visible)
                    {
                        continue;
                    }
                    block.Height = Math.Max(block.Height, control.Top - origin + growth.ShiftAt(control.Top));
                    total += Output(block, null);
                    block = new Block(documentBand, false);
                    growth = new Growth();
                    if (subreport != null)
                    {
                        ApplyBindings(subreport);
                        if (subreport.RaiseBeforePrint() && subreport.Visible)
                        {
                            RenderReport(subreport.ReportSource, x + subreport.Left, false);
                            subreport.RaiseAfterPrint();
                        }
                        origin = subreport.Bottom;
                    }
                    else
                    {
                        ApplyBindings(control);
                        if (control.RaiseBeforePrint())
                        {
                            NewPageIfContent();
                            control.RaiseAfterPrint();
                        }
                        origin = control.Top;
                    }
                    continue;
                }
                float shift = growth.ShiftAt(control.Top);
                float top = control.Top - origin + shift;
                float height = RenderControl(control, x + control.Left, top, block.Bricks, documentBand);
                if (height >= 0)
                {
                    growth.Add(control.Bottom, shift + height - control.Height);
                    block.Height = Math.Max(block.Height, top + height);
                }
            }
            block.Height = Math.Max(block.Height, band.Height - origin + growth.ShiftAt(band.Height));
            total += Output(block, sink);
            documentBand.TotalHeight = total;
            if (band.PageBreak == PageBreak.AfterBand && !pageBand && sink == null)
            {
                NewPage();
            }
            band.RaiseAfterPrint();
        }

        float Output(Block block, List<Block> sink)
        {
            if (block.Height <= Epsilon && block.Bricks.Count == 0)
            {
                return 0f;
            }
            if (sink != null)
            {
                sink.Add(block);
            }
            else
            {
                Emit(block);
            }
            return block.Height;
        }

        static List<XRControl> SortedByTop(List<XRControl> controls)
        {
            List<KeyValuePair<int, XRControl>> ordered = new List<KeyValuePair<int, XRControl>>();
            for (int i = 0; i < controls.Count; i++)
            {
                ordered.Add(new KeyValuePair<int, XRControl>(i, controls[i]));
            }
            ordered.Sort(delegate(KeyValuePair<int, XRControl> a, KeyValuePair<int, XRControl> b)
            {
                int result = a.Value.Top.CompareTo(b.Value.Top);
                return result != 0 ? result : a.Key.CompareTo(b.Key);
            });
            List<XRControl> sorted = new List<XRControl>(controls.Count);
            foreach (KeyValuePair<int, XRControl> pair in ordered)
            {
                sorted.Add(pair.Value);
            }
            return sorted;
        }

        /// <summary>
        /// How far controls move down because controls above them grew.
        /// </summary>
        class Growth
        {
            readonly List<KeyValuePair<float, float>> m_shifts = new List<KeyValuePair<float, float>>();

            public void Add(float originalBottom, float shift)
            {
                m_shifts.Add(new KeyValuePair<float, float>(originalBottom, shift));
            }

            public float ShiftAt(float originalTop)
            {
                float shift = 0;
                foreach (KeyValuePair<float, float> pair in m_shifts)
                {
                    if (pair.Key <= originalTop + Epsilon)
                    {
                        shift = Math.Max(shift, pair.Value);
                    }
                }
                return shift;
            }
        }

        #endregion

        #region Controls

        /// <summary>
        /// Adds the bricks of the control at (x, y) and returns the height it printed at, or -1
        /// when it does not print.
        /// </summary>
        float RenderControl(XRControl control, float x, float y, List<Brick> bricks, DocumentBand documentBand)
        {
            ApplyBindings(control);
            if (!control.RaiseBeforePrint() || !control.Visible)
            {
                return -1f;
            }
            float height;
            int firstBrick = bricks.Count;
            if (control is XRTable)
            {
                height = RenderTable((XRTable)control, x, y, bricks, documentBand);
            }
            else if (control is XRPictureBox)
            {
                height = RenderPicture((XRPictureBox)control, x, y, bricks, documentBand);
            }
            else if (control is XRLine)
            {
                XRLine line = (XRLine)control;
                LineBrick brick = new LineBrick();
                SetVisualStyle(brick, line, documentBand);
                brick.Rect = new RectangleF(x, y, line.Width, line.Height);
                brick.LineWidth = line.LineWidth;
                brick.ForeColor = line.ForeColor;
                bricks.Add(brick);
                height = line.Height;
            }
            else if (control is WinControlContainer)
            {
                height = RenderWinControl((WinControlContainer)control, x, y, bricks, documentBand);
            }
            else if (control is XRLabel)
            {
                XRLabel label = (XRLabel)control;
                float designed = label.Height;
                List<Brick> children = new List<Brick>();
                float need = MeasureLabel(label, label.Width, x, y, children, documentBand);
                height = FinalHeight(label, designed, need);
                bricks.Add(NewTextBrick(label, new RectangleF(x, y, label.Width, height), documentBand));
                bricks.AddRange(children);
            }
            else if (control is XRPanel)
            {
                List<Brick> children = new List<Brick>();
                float need = RenderChildren(control, x, y, children, documentBand);
                height = Math.Max(control.Height, need);
                VisualBrick brick = new VisualBrick();
                SetVisualStyle(brick, control, documentBand);
                brick.Rect = new RectangleF(x, y, control.Width, height);
                bricks.Add(brick);
                bricks.AddRange(children);
            }
            else
            {
                height = control.Height;
            }
            // A table or a hosted control keeps its bookmark on its first brick.
            if (!string.IsNullOrEmpty(control.Bookmark) && bricks.Count > firstBrick)
            {
                VisualBrick first = bricks[firstBrick] as VisualBrick;
                if (first != null && !first.BookmarkInfo.HasBookmark)
                {
                    first.BookmarkInfo = new BookmarkInfo(control.Bookmark);
                }
            }
            control.RaiseAfterPrint();
            return height;
        }

        static float FinalHeight(XRControl control, float designed, float need)
        {
            if (need > designed && control.CanGrow)
            {
                return need;
            }
            if (need < designed && control.CanShrink)
            {
                return need;
            }
            return designed;
        }

        /// <summary>
        /// The height the label's text (and any controls inside it) needs at this width; the
        /// bricks of the inner controls go into children.
        /// </summary>
        float MeasureLabel(XRLabel label, float width, float x, float y, List<Brick> children, DocumentBand documentBand)
        {
            float need = 0;
            string text = label is XRPageInfo ? string.Format(((XRPageInfo)label).Format, 1, 1) : label.Text;
            if (!string.IsNullOrEmpty(text))
            {
                RectangleF padding = label.Padding.ToHundredths();
                float border = label.GetEffectiveBorderWidth() * GraphicsDpi.HundredthsOfAnInch / GraphicsDpi.Pixel;
                need = TextMeasurer.MeasureHeight(text, label.Font, width - padding.Left - padding.Width, label.WordWrap, label.Multiline)
                    + padding.Top + padding.Height + border;
            }
            if (label.HasControls)
            {
                need = Math.Max(need, RenderChildren(label, x, y, children, documentBand));
            }
            return need;
        }

        /// <summary>
        /// Prints the controls inside a container; returns the bottom of the lowest.
        /// </summary>
        float RenderChildren(XRControl container, float x, float y, List<Brick> bricks, DocumentBand documentBand)
        {
            float bottom = 0;
            Growth growth = new Growth();
            foreach (XRControl child in SortedByTop(container.Controls.ToList()))
            {
                if (child is XRSubreport || child is XRPageBreak)
                {
                    continue;
                }
                float shift = growth.ShiftAt(child.Top);
                float height = RenderControl(child, x + child.Left, y + child.Top + shift, bricks, documentBand);
                if (height >= 0)
                {
                    growth.Add(child.Bottom, shift + height - child.Height);
                    bottom = Math.Max(bottom, child.Top + shift + height);
                }
            }
            return bottom;
        }

        TextBrick NewTextBrick(XRLabel label, RectangleF rect, DocumentBand documentBand)
        {
            TextBrick brick;
            XRPageInfo pageInfo = label as XRPageInfo;
            if (pageInfo != null)
            {
                PageInfoTextBrick pageInfoBrick = new PageInfoTextBrick();
                pageInfoBrick.Format = pageInfo.Format;
                brick = pageInfoBrick;
            }
            else
            {
                brick = new TextBrick();
                brick.Text = label.Text;
            }
            SetVisualStyle(brick, label, documentBand);
            brick.Rect = rect;
            brick.Font = label.Font;
            brick.ForeColor = label.ForeColor;
            brick.TextAlignment = label.TextAlignment;
            brick.WordWrap = label.WordWrap;
            brick.Multiline = label.Multiline;
            return brick;
        }

        static void SetVisualStyle(VisualBrick brick, XRControl control, DocumentBand documentBand)
        {
            brick.Parent = documentBand;
            brick.BackColor = control.BackColor;
            brick.BorderColor = control.BorderColor;
            brick.Sides = control.Borders;
            brick.BorderWidth = control.BorderWidth;
            brick.Padding = control.Padding;
            if (!string.IsNullOrEmpty(control.Bookmark))
            {
                brick.BookmarkInfo = new BookmarkInfo(control.Bookmark);
            }
        }

        float RenderTable(XRTable table, float x, float y, List<Brick> bricks, DocumentBand documentBand)
        {
            float tableWidth = table.Width;
            float[] designedHeights = table.GetRowHeights();
            List<XRControl> rows = table.Controls.ToList();
            float top = y;
            for (int r = 0; r < rows.Count; r++)
            {
                XRTableRow row = rows[r] as XRTableRow;
                if (row == null)
                {
                    continue;
                }
                ApplyBindings(row);
                if (!row.RaiseBeforePrint() || !row.Visible)
                {
                    continue;
                }
                float designed = r < designedHeights.Length ? designedHeights[r] : row.Height;
                List<XRControl> cells = row.Controls.ToList();
                float[] widths = row.GetCellWidths(tableWidth);
                bool[] printed = new bool[cells.Count];
                float[] heights = new float[cells.Count];
                List<Brick>[] children = new List<Brick>[cells.Count];
                float rowHeight = 0;
                float left = x;
                for (int c = 0; c < cells.Count; c++)
                {
                    XRTableCell cell = cells[c] as XRTableCell;
                    children[c] = new List<Brick>();
                    if (cell != null)
                    {
                        ApplyBindings(cell);
                        printed[c] = cell.RaiseBeforePrint() && cell.Visible;
                    }
                    if (printed[c])
                    {
                        float need = MeasureLabel(cell, widths[c], left, top, children[c], documentBand);
                        heights[c] = FinalHeight(cell, designed, need);
                    }
                    else
                    {
                        heights[c] = designed;
                    }
                    rowHeight = Math.Max(rowHeight, heights[c]);
                    left += widths[c];
                }
                if (cells.Count == 0)
                {
                    rowHeight = designed;
                }
                left = x;
                for (int c = 0; c < cells.Count; c++)
                {
                    if (printed[c])
                    {
                        XRTableCell cell = (XRTableCell)cells[c];
                        bricks.Add(NewTextBrick(cell, new RectangleF(left, top, widths[c], rowHeight), documentBand));
                        bricks.AddRange(children[c]);
                        cell.RaiseAfterPrint();
                    }
                    left += widths[c];
                }
                row.RaiseAfterPrint();
                top += rowHeight;
            }
            return top - y;
        }

        float RenderPicture(XRPictureBox picture, float x, float y, List<Brick> bricks, DocumentBand documentBand)
        {
            ImageBrick brick = new ImageBrick();
            SetVisualStyle(brick, picture, documentBand);
            Image image = picture.Image;
            if (image != null && picture.CloneImage)
            {
                try
                {
                    image = (Image)image.Clone();
                }
                catch (Exception)
                {
                    image = picture.Image;
                }
            }
            brick.Image = image;
            brick.SizeMode = picture.Sizing;
            SizeF size = picture.Size;
            if (picture.Sizing == ImageSizeMode.AutoSize && image != null)
            {
                RectangleF padding = picture.Padding.ToHundredths();
                size = ImageBrick.GetImageSize(image);
                size = new SizeF(size.Width + padding.Left + padding.Width, size.Height + padding.Top + padding.Height);
                brick.SizeMode = ImageSizeMode.Normal;
            }
            brick.Rect = new RectangleF(x, y, size.Width, size.Height);
            bricks.Add(brick);
            return size.Height;
        }

        float RenderWinControl(WinControlContainer container, float x, float y, List<Brick> bricks, DocumentBand documentBand)
        {
            Control control = container.WinControl;
            if (control != null)
            {
                int width = Math.Max(1, (int)Math.Round(container.Width * GraphicsDpi.Pixel / GraphicsDpi.HundredthsOfAnInch));
                int height = Math.Max(1, (int)Math.Round(container.Height * GraphicsDpi.Pixel / GraphicsDpi.HundredthsOfAnInch));
                control.Size = new Size(width, height);
                Bitmap bitmap = new Bitmap(width, height);
                bitmap.SetResolution(GraphicsDpi.Pixel, GraphicsDpi.Pixel);
                control.DrawToBitmap(bitmap, new Rectangle(0, 0, width, height));
                ImageBrick brick = new ImageBrick();
                SetVisualStyle(brick, container, documentBand);
                brick.Image = bitmap;
                brick.SizeMode = ImageSizeMode.StretchImage;
                brick.Rect = new RectangleF(x, y, container.Width, container.Height);
                bricks.Add(brick);
            }
            return container.Height;
        }

        #endregion

        #region Pages

        void StartPage()
        {
            m_page = new PSPage(m_pageSize, new Margins(m_margins.Left, m_margins.Right, m_margins.Top, m_margins.Bottom));
            m_document.Pages.Add(m_page);
            m_y = 0;
            m_pageHasContent = false;
            if (m_pageHeader != null)
            {
                List<Block> blocks = new List<Block>();
                RenderBand(m_pageHeader, 0f, blocks);
                foreach (Block block in blocks)
                {
                    Place(block, m_y);
                    m_y += block.Height;
                }
            }
            foreach (Block header in m_repeatHeaders)
            {
                Block clone = header.Clone();
                Place(clone, m_y);
                m_y += clone.Height;
            }
            m_contentTop = m_y;
        }

        void FinishPage()
        {
            foreach (Block footer in m_repeatFooters)
            {
                Block clone = footer.Clone();
                Place(clone, m_y);
                m_y += clone.Height;
            }
            if (m_pageFooter != null)
            {
                List<Block> blocks = new List<Block>();
                RenderBand(m_pageFooter, 0f, blocks);
                Block footer = Block.Join(blocks);
                Place(footer, Math.Max(m_y, m_contentHeight - footer.Height));
            }
        }

        void NewPage()
        {
            FinishPage();
            StartPage();
        }

        void NewPageIfContent()
        {
            if (m_pageHasContent)
            {
                NewPage();
            }
        }

        float ContentBottom
        {
            get
            {
                float bottom = m_contentHeight - m_footerReserve;
                foreach (Block footer in m_repeatFooters)
                {
                    bottom -= footer.Height;
                }
                return bottom;
            }
        }

        /// <summary>
        /// Puts the block on the pages at the current position, moving it (or the part that does
        /// not fit, cut between bricks) onto new pages.
        /// </summary>
        void Emit(Block block)
        {
            while (true)
            {
                float bottom = ContentBottom;
                float available = bottom - m_y;
                if (block.Height <= available + Epsilon)
                {
                    Place(block, m_y);
                    m_y += block.Height;
                    m_pageHasContent = true;
                    return;
                }
                float fullPage = bottom - m_contentTop;
                if (block.KeepTogether && m_pageHasContent && block.Height <= fullPage + Epsilon)
                {
                    NewPage();
                    continue;
                }
                float split = float.MaxValue;
                foreach (Brick brick in block.Bricks)
                {
                    if (brick.Rect.Bottom > available + Epsilon)
                    {
                        split = Math.Min(split, brick.Rect.Top);
                    }
                }
                if (split == float.MaxValue)
                {
                    // Every brick fits; only empty space runs over the page.
                    Place(block, m_y);
                    m_y = bottom;
                    m_pageHasContent = true;
                    return;
                }
                if (split <= Epsilon)
                {
                    if (m_pageHasContent)
                    {
                        NewPage();
                        continue;
                    }
                    // Taller than a whole page: cut through it.
                    split = Math.Max(available, 1f);
                }
                Block first = new Block(block.DocumentBand, false);
                Block rest = new Block(block.DocumentBand, false);
                foreach (Brick brick in block.Bricks)
                {
                    if (brick.Rect.Top < split - Epsilon)
                    {
                        first.Bricks.Add(brick);
                    }
                    else
                    {
                        RectangleF rect = brick.Rect;
                        rect.Offset(0, -split);
                        brick.Rect = rect;
                        rest.Bricks.Add(brick);
                    }
                }
                first.Height = split;
                Place(first, m_y);
                m_pageHasContent = true;
                NewPage();
                if (rest.Bricks.Count == 0)
                {
                    return;
                }
                rest.Height = block.Height - split;
                block = rest;
            }
        }

        void Place(Block block, float y)
        {
            if (block.DocumentBand != null && m_placedBands.Add(block.DocumentBand))
            {
                block.DocumentBand.PageOffset = y;
            }
            int pageIndex = m_document.Pages.Count - 1;
            foreach (Brick brick in block.Bricks)
            {
                RectangleF rect = brick.Rect;
                rect.Offset(0, y);
                brick.Rect = rect;
                m_page.Bricks.Add(brick);
                PageInfoTextBrick pageInfo = brick as PageInfoTextBrick;
                if (pageInfo != null)
                {
                    m_pageInfos.Add(new KeyValuePair<PageInfoTextBrick, int>(pageInfo, pageIndex));
                }
            }
        }

        #endregion

        #region Data

        void ApplyBindings(XRControl control)
        {
            if (control.DataBindings.Count == 0)
            {
                return;
            }
            DataContext context = ContextFor(control);
            foreach (XRBinding binding in control.DataBindings)
            {
                object value = binding.DataSource != null
                    ? GetMemberValue(ItemOf(binding.DataSource, context), binding.DataMember)
                    : context == null ? null : GetColumnValue(context.Current, binding.DataMember);
                SetProperty(control, binding, value);
            }
        }

        DataContext ContextFor(XRControl control)
        {
            XtraReport report = control.Report;
            for (int i = m_dataContexts.Count - 1; i >= 0; i--)
            {
                if (m_dataContexts[i].Report == report)
                {
                    if (m_dataContexts[i].Report.DataSource != null)
                    {
                        return m_dataContexts[i];
                    }
                    break;
                }
            }
            for (int i = m_dataContexts.Count - 1; i >= 0; i--)
            {
                if (m_dataContexts[i].Report.DataSource != null)
                {
                    return m_dataContexts[i];
                }
            }
            return null;
        }

        static object ItemOf(object dataSource, DataContext context)
        {
            IList rows = DataContext.GetRows(dataSource, string.Empty);
            if (rows == null)
            {
                return dataSource;
            }
            int index = context != null ? context.Index : 0;
            return index < rows.Count ? rows[index] : null;
        }

        /// <summary>
        /// The value of a column of a data row; the member may name the table first
        /// ("Table.Column").
        /// </summary>
        static object GetColumnValue(object row, string member)
        {
            if (row == null || string.IsNullOrEmpty(member))
            {
                return null;
            }
            DataRowView rowView = row as DataRowView;
            DataRow dataRow = rowView != null ? rowView.Row : row as DataRow;
            if (dataRow != null)
            {
                string column = member;
                while (!dataRow.Table.Columns.Contains(column) && column.IndexOf('.') >= 0)
                {
                    column = column.Substring(column.IndexOf('.') + 1);
                }
                return dataRow.Table.Columns.Contains(column) ? dataRow[column] : null;
            }
            string path = member;
            while (true)
            {
                object value;
                if (TryGetPath(row, path, out value))
                {
                    return value;
                }
                int dot = path.IndexOf('.');
                if (dot < 0)
                {
                    return null;
                }
                path = path.Substring(dot + 1);
            }
        }

        static object GetMemberValue(object source, string path)
        {
            if (source is DataRowView || source is DataRow)
            {
                return GetColumnValue(source, path);
            }
            object value;
            return TryGetPath(source, path, out value) ? value : null;
        }

        static bool TryGetPath(object source, string path, out object value)
        {
            value = source;
            if (string.IsNullOrEmpty(path))
            {
                return true;
            }
            foreach (string part in path.Split('.'))
            {
                if (value == null)
                {
                    return false;
                }
                PropertyDescriptor descriptor = TypeDescriptor.GetProperties(value)[part];
                if (descriptor != null)
                {
                    value = descriptor.GetValue(value);
                    continue;
                }
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                PropertyInfo property = value.GetType().GetProperty(part, flags);
                if (property != null)
                {
                    value = property.GetValue(value, null);
                    continue;
                }
                FieldInfo field = value.GetType().GetField(part, flags);
                if (field != null)
                {
                    value = field.GetValue(value);
                    continue;
                }
                return false;
            }
            return true;
        }

        static void SetProperty(XRControl control, XRBinding binding, object value)
        {
            PropertyInfo property = control.GetType().GetProperty(binding.PropertyName, BindingFlags.Instance | BindingFlags.Public);
            if (property == null || !property.CanWrite)
            {
                return;
            }
            if (value == null || value is DBNull)
            {
                if (property.PropertyType == typeof(string))
                {
                    property.SetValue(control, string.Empty, null);
                }
                return;
            }
            Type type = property.PropertyType;
            object converted;
            if (type == typeof(string))
            {
                converted = string.IsNullOrEmpty(binding.FormatString)
                    ? Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture)
                    : string.Format(binding.FormatString.Contains("{0") ? binding.FormatString : "{0:" + binding.FormatString + "}", value);
            }
            else if (type.IsInstanceOfType(value))
            {
                converted = value;
            }
            else if (type.IsEnum)
            {
                converted = Enum.Parse(type, value.ToString());
            }
            else
            {
                converted = Convert.ChangeType(value, type, System.Globalization.CultureInfo.CurrentCulture);
            }
            property.SetValue(control, converted, null);
        }

        class DataContext
        {
            readonly XtraReport m_report;
            readonly IList m_rows;
            int m_index;

            public DataContext(XtraReport report)
            {
                m_report = report;
                m_rows = GetRows(report.DataSource, report.DataMember) ?? new ArrayList();
            }

            public XtraReport Report { get { return m_report; } }
            public IList Rows { get { return m_rows; } }
            public int Index { get { return m_index; } set { m_index = value; } }

            public object Current
            {
                get { return m_index < m_rows.Count ? m_rows[m_index] : null; }
            }

            /// <summary>
            /// The rows of a data source: a DataSet's DataMember table (else its first table), a
            /// DataTable's or DataView's rows, or a list's items; null for no list.
            /// </summary>
            public static IList GetRows(object dataSource, string dataMember)
            {
                DataSet dataSet = dataSource as DataSet;
                if (dataSet != null)
                {
                    string tableName = string.IsNullOrEmpty(dataMember) ? null : dataMember.Split('.')[0];
                    DataTable table = tableName != null && dataSet.Tables.Contains(tableName)
                        ? dataSet.Tables[tableName]
                        : (dataSet.Tables.Count > 0 ? dataSet.Tables[0] : null);
                    return table == null ? new ArrayList() : table.DefaultView;
                }
                DataTable dataTable = dataSource as DataTable;
                if (dataTable != null)
                {
                    return dataTable.DefaultView;
                }
                IListSource listSource = dataSource as IListSource;
                if (listSource != null)
                {
                    return listSource.GetList();
                }
                IList list = dataSource as IList;
                if (list != null)
                {
                    return list;
                }
                IEnumerable enumerable = dataSource as IEnumerable;
                if (enumerable != null && !(dataSource is string))
                {
                    ArrayList items = new ArrayList();
                    foreach (object item in enumerable)
                    {
                        items.Add(item);
                    }
                    return items;
                }
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Bricks printed together, placed relative to the block's top.
        /// </summary>
        class Block
        {
            readonly SelfGeneratedDocumentBand m_documentBand;
            readonly List<Brick> m_bricks = new List<Brick>();

            public Block(SelfGeneratedDocumentBand documentBand, bool keepTogether)
            {
                m_documentBand = documentBand;
                KeepTogether = keepTogether;
            }

            public SelfGeneratedDocumentBand DocumentBand { get { return m_documentBand; } }
            public List<Brick> Bricks { get { return m_bricks; } }
            public float Height;
            public bool KeepTogether;

            public Block Clone()
            {
                Block clone = new Block(m_documentBand, KeepTogether);
                clone.Height = Height;
                foreach (Brick brick in m_bricks)
                {
                    clone.m_bricks.Add((Brick)brick.Clone());
                }
                return clone;
            }

            public static Block Join(List<Block> blocks)
            {
                Block joined = new Block(blocks.Count > 0 ? blocks[0].DocumentBand : null, false);
                foreach (Block block in blocks)
                {
                    foreach (Brick brick in block.Bricks)
                    {
                        RectangleF rect = brick.Rect;
                        rect.Offset(0, joined.Height);
                        brick.Rect = rect;
                        joined.m_bricks.Add(brick);
                    }
                    joined.Height += block.Height;
                }
                return joined;
            }
        }
    }
}
