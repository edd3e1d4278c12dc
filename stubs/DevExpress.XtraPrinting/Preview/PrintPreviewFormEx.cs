// Stand-in for DevExpress.XtraPrinting.Preview.PrintPreviewFormEx: the plain WinForms print preview
// window of a printing system: a tool bar of the visible commands (print, export, document map,
// zoom, page moves) over the print control that shows the pages.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraPrinting.Preview
{
    public class PrintPreviewFormEx : Form
    {
        readonly PrintingSystem m_printingSystem;
        readonly PrintControl m_printControl;
        /// <summary>
        /// This look and feel is created here but never applied to the form or its controls in this
        /// stub, whereas in DevExpress it sets the skin of the preview window.
        /// </summary>
        readonly UserLookAndFeel m_lookAndFeel = new UserLookAndFeel();
        readonly ToolStrip m_toolStrip;
        readonly ToolStripLabel m_pageLabel;
        readonly Dictionary<ToolStripItem, PrintingSystemCommand> m_commands = new Dictionary<ToolStripItem, PrintingSystemCommand>();

        public PrintPreviewFormEx(PrintingSystem printingSystem)
        {
            m_printingSystem = printingSystem;
            Text = "Print Preview";
            Size = new Size(900, 760);
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = true;
            KeyPreview = true;

            m_printControl = new PrintControl();
            m_printControl.Dock = DockStyle.Fill;
            m_printControl.CurrentPageChanged += delegate { UpdatePageLabel(); };

            m_toolStrip = new ToolStrip();
            m_toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            AddButton("Print...", PrintingSystemCommand.Print);
            AddButton("Quick Print", PrintingSystemCommand.PrintDirect);
            m_toolStrip.Items.Add(new ToolStripSeparator());
            ToolStripDropDownButton export = new ToolStripDropDownButton("Export To");
            AddMenuItem(export, "PDF File", PrintingSystemCommand.ExportPdf);
            AddMenuItem(export, "HTML File", PrintingSystemCommand.ExportHtm);
            AddMenuItem(export, "RTF File", PrintingSystemCommand.ExportRtf);
            AddMenuItem(export, "XLS File", PrintingSystemCommand.ExportXls);
            AddMenuItem(export, "CSV File", PrintingSystemCommand.ExportCsv);
            AddMenuItem(export, "Text File", PrintingSystemCommand.ExportTxt);
            AddMenuItem(export, "Image File", PrintingSystemCommand.ExportGraphic);
            m_toolStrip.Items.Add(export);
            m_toolStrip.Items.Add(new ToolStripSeparator());
            AddButton("Document Map", PrintingSystemCommand.DocumentMap);
            AddButton("Zoom In", PrintingSystemCommand.ZoomIn);
            AddButton("Zoom Out", PrintingSystemCommand.ZoomOut);
            m_toolStrip.Items.Add(new ToolStripSeparator());
            AddButton("|<", PrintingSystemCommand.ShowFirstPage);
            AddButton("<", PrintingSystemCommand.ShowPrevPage);
            m_pageLabel = new ToolStripLabel();
            m_toolStrip.Items.Add(m_pageLabel);
            AddButton(">", PrintingSystemCommand.ShowNextPage);
            AddButton(">|", PrintingSystemCommand.ShowLastPage);
            m_toolStrip.Items.Add(new ToolStripSeparator());
            ToolStripButton close = new ToolStripButton("Close");
            close.Click += delegate { Close(); };
            m_toolStrip.Items.Add(close);

            Controls.Add(m_printControl);
            Controls.Add(m_toolStrip);
            m_printControl.PrintingSystem = printingSystem;
            UpdateCommands();
        }

        public PrintControl PrintControl
        {
            get { return m_printControl; }
        }

        public PrintingSystem PrintingSystem
        {
            get { return m_printingSystem; }
        }

        public UserLookAndFeel LookAndFeel
        {
            get { return m_lookAndFeel; }
        }

        /// <summary>
        /// Shows or hides each tool bar command by the printing system's command visibility.
        /// </summary>
        public void UpdateCommands()
        {
            foreach (KeyValuePair<ToolStripItem, PrintingSystemCommand> command in m_commands)
            {
                command.Key.Visible = m_printingSystem.GetCommandVisibility(command.Value) != CommandVisibility.None;
            }
            UpdatePageLabel();
        }

        void AddButton(string text, PrintingSystemCommand command)
        {
            ToolStripButton button = new ToolStripButton(text);
            button.Click += delegate { m_printControl.ExecCommand(command, null); };
            m_toolStrip.Items.Add(button);
            m_commands[button] = command;
        }

        void AddMenuItem(ToolStripDropDownButton parent, string text, PrintingSystemCommand command)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            item.Click += delegate { m_printControl.ExecCommand(command, null); };
            parent.DropDownItems.Add(item);
            m_commands[item] = command;
        }

        void UpdatePageLabel()
        {
            int count = m_printControl.PageCount;
            m_pageLabel.Text = count == 0 ? "No pages" : string.Format("Page {0} of {1}", m_printControl.CurrentPageIndex + 1, count);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (!string.IsNullOrEmpty(m_printingSystem.Document.Name))
            {
                Text = m_printingSystem.Document.Name + " - Print Preview";
            }
            UpdateCommands();
        }
    }
}
