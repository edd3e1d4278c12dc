// Stand-in for the DevExpress print preview control: shows the pages of a printing system's
// document one under another (zoomable, scrollable), with the document map of its bookmarks on the
// left, and carries out the preview commands (print, export, zoom, page moves, document map).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraPrinting.Export;

namespace DevExpress.XtraPrinting.Preview
{
    public class PrintControl : UserControl
    {
        readonly PagesView m_pagesView;
        readonly TreeView m_documentMap;
        readonly Splitter m_splitter;
        PrintingSystem m_printingSystem;
        bool m_isMetric;

        public event EventHandler CurrentPageChanged;

        public PrintControl()
        {
            m_pagesView = new PagesView(this);
            m_pagesView.Dock = DockStyle.Fill;
            m_documentMap = new TreeView();
            m_documentMap.Dock = DockStyle.Left;
            m_documentMap.Width = 200;
            m_documentMap.HideSelection = false;
            m_documentMap.Visible = false;
            m_documentMap.AfterSelect += DocumentMap_AfterSelect;
            m_splitter = new Splitter();
            m_splitter.Dock = DockStyle.Left;
            m_splitter.Visible = false;
            Controls.Add(m_pagesView);
            Controls.Add(m_splitter);
            Controls.Add(m_documentMap);
        }

        public PrintingSystem PrintingSystem
        {
            get { return m_printingSystem; }
            set
            {
                if (m_printingSystem != null)
                {
                    m_printingSystem.DocumentChanged -= PrintingSystem_DocumentChanged;
                }
                m_printingSystem = value;
                if (m_printingSystem != null)
                {
                    m_printingSystem.DocumentChanged += PrintingSystem_DocumentChanged;
                }
                RefreshDocument();
            }
        }

        /// <summary>
        /// Whether sizes are shown in millimetres rather than inches.
        /// </summary>
        public bool IsMetric
        {
            get { return m_isMetric; }
            set { m_isMetric = value; }
        }

        public float Zoom
        {
            get { return m_pagesView.Zoom; }
            set { m_pagesView.Zoom = Math.Max(0.1f, Math.Min(5f, value)); }
        }

        public int CurrentPageIndex
        {
            get { return m_pagesView.CurrentPageIndex; }
        }

        public int PageCount
        {
            get { return m_printingSystem == null ? 0 : m_printingSystem.Document.Pages.Count; }
        }

        public bool DocumentMapVisible
        {
            get { return m_documentMap.Visible; }
            set
            {
                m_documentMap.Visible = value;
                m_splitter.Visible = value;
            }
        }

        /// <summary>
        /// Carries out a preview command; DocumentMap takes an optional bool (show or hide).
        /// </summary>
        public void ExecCommand(PrintingSystemCommand command, object[] args)
        {
            // Commands with no case below, such as PageSetup or Find, do nothing in this stub,
            // whereas the DevExpress control carries them out.
            switch (command)
            {
                case PrintingSystemCommand.DocumentMap:
                    DocumentMapVisible = (args != null && args.Length > 0 && args[0] is bool) ? (bool)args[0] : !DocumentMapVisible;
                    break;
                case PrintingSystemCommand.Print:
                    m_printingSystem.PrintDialog();
                    break;
                case PrintingSystemCommand.PrintDirect:
                    m_printingSystem.Print();
                    break;
                case PrintingSystemCommand.ZoomIn:
                    Zoom = Zoom * 1.25f;
                    break;
                case PrintingSystemCommand.ZoomOut:
                    Zoom = Zoom / 1.25f;
                    break;
                case PrintingSystemCommand.ShowFirstPage:
                    m_pagesView.ShowPage(0);
                    break;
                case PrintingSystemCommand.ShowPrevPage:
                    m_pagesView.ShowPage(CurrentPageIndex - 1);
                    break;
                case PrintingSystemCommand.ShowNextPage:
                    m_pagesView.ShowPage(CurrentPageIndex + 1);
                    break;
                case PrintingSystemCommand.ShowLastPage:
                    m_pagesView.ShowPage(PageCount - 1);
                    break;
                case PrintingSystemCommand.ExportPdf:
                case PrintingSystemCommand.ExportHtm:
                case PrintingSystemCommand.ExportRtf:
                case PrintingSystemCommand.ExportXls:
                case PrintingSystemCommand.ExportCsv:
                case PrintingSystemCommand.ExportTxt:
                case PrintingSystemCommand.ExportGraphic:
                    Export(command, args != null && args.Length > 0 ? args[0] as string : null);
                    break;
            }
        }

        public void ExecCommand(PrintingSystemCommand command)
        {
            ExecCommand(command, null);
        }

        /// <summary>
        /// Exports to the given file, or to one the user picks when none is given.
        /// </summary>
        void Export(PrintingSystemCommand command, string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    dialog.Filter = FilterFor(command);
                    dialog.FileName = m_printingSystem.Document.Name;
                    if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                    {
                        return;
                    }
                    filePath = dialog.FileName;
                }
            }
            switch (command)
            {
                case PrintingSystemCommand.ExportPdf: m_printingSystem.ExportToPdf(filePath); break;
                case PrintingSystemCommand.ExportHtm: m_printingSystem.ExportToHtml(filePath); break;
                case PrintingSystemCommand.ExportRtf: m_printingSystem.ExportToRtf(filePath); break;
                case PrintingSystemCommand.ExportXls: m_printingSystem.ExportToXls(filePath); break;
                case PrintingSystemCommand.ExportCsv: m_printingSystem.ExportToCsv(filePath); break;
                case PrintingSystemCommand.ExportTxt: m_printingSystem.ExportToText(filePath); break;
                case PrintingSystemCommand.ExportGraphic: m_printingSystem.ExportToImage(filePath); break;
            }
        }

        static string FilterFor(PrintingSystemCommand command)
        {
            switch (command)
            {
                case PrintingSystemCommand.ExportPdf: return "PDF Document (*.pdf)|*.pdf";
                case PrintingSystemCommand.ExportHtm: return "HTML Document (*.htm)|*.htm;*.html";
                case PrintingSystemCommand.ExportRtf: return "Rich Text Document (*.rtf)|*.rtf";
                case PrintingSystemCommand.ExportXls: return "Excel Document (*.xls)|*.xls";
                case PrintingSystemCommand.ExportCsv: return "CSV Document (*.csv)|*.csv";
                case PrintingSystemCommand.ExportTxt: return "Text Document (*.txt)|*.txt";
                default: return "PNG Image (*.png)|*.png|JPEG Image (*.jpg)|*.jpg|BMP Image (*.bmp)|*.bmp|TIFF Image (*.tif)|*.tif";
            }
        }

        void PrintingSystem_DocumentChanged(object sender, EventArgs e)
        {
            RefreshDocument();
        }

        void RefreshDocument()
        {
            m_pagesView.RefreshPages();
            m_documentMap.BeginUpdate();
            try
            {
                m_documentMap.Nodes.Clear();
                if (m_printingSystem != null)
                {
                    foreach (BrickPagePairInfo bookmark in m_printingSystem.Document.GetBookmarks())
                    {
                        TreeNode node = new TreeNode(bookmark.Brick.BookmarkInfo.Bookmark);
                        node.Tag = bookmark;
                        m_documentMap.Nodes.Add(node);
                    }
                }
            }
            finally
            {
                m_documentMap.EndUpdate();
            }
            OnCurrentPageChanged();
        }

        void DocumentMap_AfterSelect(object sender, TreeViewEventArgs e)
        {
            BrickPagePairInfo bookmark = e.Node.Tag as BrickPagePairInfo;
            if (bookmark != null)
            {
                m_pagesView.ShowPage(bookmark.PageIndex);
            }
        }

        internal void OnCurrentPageChanged()
        {
            EventHandler handler = CurrentPageChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_printingSystem != null)
            {
                m_printingSystem.DocumentChanged -= PrintingSystem_DocumentChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The scrolling surface that draws the pages.
        /// </summary>
        class PagesView : ScrollableControl
        {
            const int Gap = 12;

            readonly PrintControl m_owner;
            readonly Dictionary<int, Bitmap> m_cache = new Dictionary<int, Bitmap>();
            float m_zoom = 1f;
            int m_currentPageIndex;

            public PagesView(PrintControl owner)
            {
                m_owner = owner;
                AutoScroll = true;
                BackColor = SystemColors.AppWorkspace;
                SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            }

            public float Zoom
            {
                get { return m_zoom; }
                set
                {
                    m_zoom = value;
                    RefreshPages();
                }
            }

            public int CurrentPageIndex
            {
                get { return m_currentPageIndex; }
            }

            float Scale
            {
                get { return m_zoom * GraphicsDpi.Pixel / GraphicsDpi.HundredthsOfAnInch; }
            }

            Document Document
            {
                get { return m_owner.PrintingSystem == null ? null : m_owner.PrintingSystem.Document; }
            }

            public void RefreshPages()
            {
                ClearCache();
                int width = 0;
                int height = Gap;
                if (Document != null)
                {
                    foreach (Page page in Document.Pages)
                    {
                        Size size = PageSizeOnScreen(page);
                        width = Math.Max(width, size.Width);
                        height += size.Height + Gap;
                    }
                }
                AutoScrollMinSize = new Size(width + 2 * Gap, height);
                m_currentPageIndex = Math.Min(m_currentPageIndex, Math.Max(0, (Document == null ? 0 : Document.Pages.Count) - 1));
                Invalidate();
            }

            Size PageSizeOnScreen(Page page)
            {
                return new Size((int)Math.Ceiling(page.PageSize.Width * Scale), (int)Math.Ceiling(page.PageSize.Height * Scale));
            }

            Rectangle PageBounds(int index)
            {
                int top = Gap;
                for (int i = 0; i < index; i++)
                {
                    top += PageSizeOnScreen(Document.Pages[i]).Height + Gap;
                }
                Size size = PageSizeOnScreen(Document.Pages[index]);
                int left = Math.Max(Gap, (Math.Max(ClientSize.Width, AutoScrollMinSize.Width) - size.Width) / 2);
                return new Rectangle(left, top, size.Width, size.Height);
            }

            public void ShowPage(int index)
            {
                if (Document == null || Document.Pages.Count == 0)
                {
                    return;
                }
                index = Math.Max(0, Math.Min(Document.Pages.Count - 1, index));
                AutoScrollPosition = new Point(-AutoScrollPosition.X, PageBounds(index).Top - Gap);
                SetCurrentPage(index);
                Invalidate();
            }

            void SetCurrentPage(int index)
            {
                if (index != m_currentPageIndex)
                {
                    m_currentPageIndex = index;
                    m_owner.OnCurrentPageChanged();
                }
            }

            protected override void OnScroll(ScrollEventArgs se)
            {
                base.OnScroll(se);
                UpdateCurrentPage();
                Invalidate();
            }

            protected override void OnMouseWheel(MouseEventArgs e)
            {
                base.OnMouseWheel(e);
                UpdateCurrentPage();
                Invalidate();
            }

            void UpdateCurrentPage()
            {
                if (Document == null)
                {
                    return;
                }
                int viewTop = -AutoScrollPosition.Y;
                for (int i = 0; i < Document.Pages.Count; i++)
                {
                    if (PageBounds(i).Bottom > viewTop + Gap)
                    {
                        SetCurrentPage(i);
                        return;
                    }
                }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                if (Document == null)
                {
                    return;
                }
                Graphics graphics = e.Graphics;
                Point offset = AutoScrollPosition;
                for (int i = 0; i < Document.Pages.Count; i++)
                {
                    Rectangle bounds = PageBounds(i);
                    bounds.Offset(offset);
                    if (!bounds.IntersectsWith(e.ClipRectangle))
                    {
                        continue;
                    }
                    graphics.FillRectangle(Brushes.DimGray, bounds.Left + 3, bounds.Top + 3, bounds.Width, bounds.Height);
                    graphics.DrawImageUnscaled(GetPageImage(i), bounds.Location);
                    graphics.DrawRectangle(Pens.Black, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
                }
            }

            Bitmap GetPageImage(int index)
            {
                Bitmap bitmap;
                if (!m_cache.TryGetValue(index, out bitmap))
                {
                    bitmap = PageRenderer.Render(Document.Pages[index], GraphicsDpi.Pixel * m_zoom);
                    m_cache[index] = bitmap;
                }
                return bitmap;
            }

            void ClearCache()
            {
                foreach (Bitmap bitmap in m_cache.Values)
                {
                    bitmap.Dispose();
                }
                m_cache.Clear();
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    ClearCache();
                }
                base.Dispose(disposing);
            }
        }
    }
}
